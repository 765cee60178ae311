/*
 * Shows the summed EQ frequency response of four output channels on one chart and lets the user
 * pick which channels enter the sum. Filter parameters come from built-in defaults or from a DSPX
 * product's output section. For each channel, the PEQ, high/low-cut and FIR gains are computed
 * into a private SumWave, whose gain and phase are copied into that channel's slot of the shared
 * sumWaveFiltr. AddFilter must run before any layout or redraw. RechangeFilter lays out the
 * controls and ReDrawFiltr paints sumWaveFiltr onto the chart; resizes, clicks, SetEntity and
 * PEQ_WAVE messages rerun these steps.
 */
using SyveTro;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using WindowsFormsDSP.UserMessage;
using System.Drawing.Drawing2D;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Form that can also be embedded in another control; every per-channel loop here assumes
    /// chanPara holds exactly four channels.
    /// </summary>
    public class FormOutPutPEQ : Form
    {
        private Panel Panel2;
        private PictureBoxFilter pictureBoxFiltr;
        private PanelBtn[] PanelChecks;
        private Label LabelFiltr;
        /// <summary>
        /// Layout width floor: RechangeFilter lays out as if the form were at least 914 pixels
        /// wide, so on a narrower form the chart and buttons run past the right edge.
        /// </summary>
        private int Width_Deft = 914;
        private int MarginUp__ = 10;
        /// <summary>
        /// Height of the bottom band that holds the channel buttons and the label; the chart ends
        /// above it.
        /// </summary>
        private int MarginDown = 30;
        /// <summary>
        /// Checked only by ReDraw, not by ReDrawFiltr; every caller sets it to true before
        /// redrawing.
        /// </summary>
        private bool enReDraw = true;


        protected ProductDspBase product;
        protected OutPutPara[] chanPara;

        /// <summary>
        /// Chart data: WaveCh[i] holds channel i's total gain and phase, and WaveBase holds the
        /// "EQ" reference curve.
        /// </summary>
        protected SumWave sumWaveFiltr;
        /// <summary>
        /// One entry per channel; Panel_Click sets each entry's SumGain_ from its button, deciding
        /// whether that channel enters the sum.
        /// </summary>
        protected EQOPtionSum EQOPtionSum;

        public UserBaseMsgEvent MessageEvent;
        private bool safe;
        private IContainer components;
        private delegate void CallBackMute(EventSource es, int ch, float val);
        private delegate void ModifyPara();

        #region 构函,析函
        /// <summary>
        /// Standalone use with default parameters and no product, so AddFilter skips the
        /// sample-rate coefficient calculation and the FIR curve.
        /// </summary>
        public FormOutPutPEQ()
        {
            InitializeComponent();
            SetDefaultChanPara();
            AddFilter();
            enReDraw = true;
            ReDraw();
            this.Show();
        }
        /// <summary>
        /// DSPX中的 输出通道参数界面
        /// </summary>
        /// <param name="prod"></param>
        public FormOutPutPEQ(ref ProductDspBase prod, Control parent)
        {
            // Set before InitializeComponent so the form becomes a borderless child that fills the
            // given parent.
            this.TopLevel = false;                  //不以顶级窗口显示
            this.FormBorderStyle = FormBorderStyle.None;
            this.Dock = DockStyle.Fill;             //铺满窗体
            this.Parent = parent;                   //置于自定义的容器中
            this.ClientSize = parent.Size;          //窗体客户区等于装载容器客户区
            this.Location = new Point(0, 0);       //默认位置
            InitializeComponent();
            product = prod;
            // Must come before AddFilter, which reads chanPara; ParaUpdata throws for any product
            // that is not DSPX.
            ParaUpdata();

            // Layout is suspended while the chart, label and button panel are added, then resumed
            // without forcing a layout pass.
            this.SuspendLayout();
            AddFilter();
            enReDraw = true;
            ReDraw();
            this.ResumeLayout(false);
            this.Show();
        }

        /// <summary>
        /// Swaps in a new product and recomputes all four channel curves from its output section,
        /// then redraws; the product is cast to ProductDspx without checking DspClass.
        /// </summary>
        public void SetEntity(ProductDspBase prod)
        {
            product = prod;
            chanPara = ((ProductDspx)product).paraArea.modePara.OutPutPart;
            for (int i = 0; i < 4; i++)
            {
                OutPutPara chp = chanPara[i];
                // Slot count is PEQ filters, then high/low-cut filters, then one FIR slot if
                // present. For example, CountFt 8, two HL filters and a FIR give 11 slots: 0–7
                // PEQ, 8–9 HL, 10 FIR.
                int cft = chp.CountFt + chp.FtArryHL.Length + (chp.fir == null ? 0 : 1);
                SumWave swv = new SumWave();
                swv.Set(cft, 1);

                // Visits every slot, but only the first CountFt slots (the PEQ filters) are
                // computed here, each after recalculating its coefficients at the product's sample
                // rate.
                for (int j = 0; j < cft; j++)
                {
                    if (j < chp.CountFt)
                    {
                        DspAlgorithm.CalcAB(chp.FtArry[j], product.SampleRate);
                        swv.WaveFt[j].CalcGain(chp.FtArry[j]);
                    }
                }
                // Only FilterHLC2 arrays get their two slots computed; FilterHLC1 arrays get no
                // gain calculated here.
                if (!(chp.FtArryHL is FilterHLC1[]))
                {
                    FilterHLC2[] filterHLC2 = chp.FtArryHL as FilterHLC2[];
                    if (filterHLC2 != null)
                    {
                        int ftx = chp.CountFt;
                        DspAlgorithm.CalcAB(filterHLC2[0], product.SampleRate);
                        DspAlgorithm.CalcAB(filterHLC2[1], product.SampleRate);
                        swv.WaveFt[ftx + 0].CalcHLCGain(filterHLC2[0]);
                        swv.WaveFt[ftx + 1].CalcHLCGain(filterHLC2[1]);
                    }
                }
                if (chp.fir != null)
                {
                    // The FIR slot index assumes two HL entries before it, as in the 11-slot
                    // example: 8 + 2 = 10.
                    int ftx = chp.CountFt + 2;
                    swv.WaveFt[ftx].CalcGain(ref chp.fir, product.SampleRate, 1);
                }

                // Sums all slot curves into the single subset; its gain and phase become channel i
                // of the chart.
                swv.CalcSumGain();
                sumWaveFiltr.WaveCh[i].FtGain_ = swv.WaveCh[0].FtGain_;
                sumWaveFiltr.WaveCh[i].FtPhase = swv.WaveCh[0].FtPhase;
                sumWaveFiltr.WaveCh[i].CalcSumChan();
            }
            ReDrawFiltr();
        }

        /// <summary>
        /// init EQ Filter Chart
        /// </summary>
        private void AddFilter()
        {
            // The chart's background and image are loaded from the FormGroup_GainDelay resource
            // set.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormGroup_GainDelay));
            //
            // pictureBoxFiltr
            //
            this.pictureBoxFiltr = new SyveTro.PictureBoxFilter();
            System.ComponentModel.ISupportInitialize pictBFT = this.pictureBoxFiltr as System.ComponentModel.ISupportInitialize;
            pictBFT.BeginInit();
            this.pictureBoxFiltr.BackColor = UserColor.DspxEQBack;
            this.pictureBoxFiltr.BackgroundImage = (Image)(resources.GetObject("pictureBoxFiltr.BackgroundImage"));
            this.pictureBoxFiltr.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.pictureBoxFiltr.ForeColor = Color.LightGray;
            this.pictureBoxFiltr.Image = (Image)(resources.GetObject("pictureBoxFiltr.Image"));
            this.pictureBoxFiltr.Location = new Point(34, 54);
            this.pictureBoxFiltr.MinimumSize = new Size(75, 152);
            this.pictureBoxFiltr.Name = "pictureBoxFiltr";
            this.pictureBoxFiltr.Size = new Size(75, 300);
            this.pictureBoxFiltr.TabIndex = 25;
            // Frequency axis runs from 20 Hz to 20 kHz and the left gain axis from −24 to +24 dB;
            // the right axis is off.
            this.pictureBoxFiltr.AxisMax = 20000f;
            this.pictureBoxFiltr.AxisMin = 20f;
            this.pictureBoxFiltr.YLMax = 24f;
            this.pictureBoxFiltr.YLMin = -24f;
            this.pictureBoxFiltr.YLEn = true;
            this.pictureBoxFiltr.YREn = false;
            this.pictureBoxFiltr.XEn = true;
            this.pictureBoxFiltr.Click += new EventHandler(this.PictureBox_Click);

            this.Controls.Add(this.pictureBoxFiltr);
            pictBFT.EndInit();

            LabelFiltr = new Label();
            LabelFiltr.Text = "EQ Section";
            LabelFiltr.AutoSize = true;
            this.Controls.Add(LabelFiltr);

            Panel2 = new Panel();
            Panel2.Size = new Size(360, 25);
            Panel2.BackColor = this.BackColor;
            Panel2.Name = "Panel2";
            Panel2.TabIndex = 26;
            Panel2.TabStop = false;
            this.Controls.Add(Panel2);

            // Four buttons sit 90 px apart to fill the 360-px panel, rounded only at the outer
            // ends; each calls Panel_Click.
            PanelChecks = new PanelBtn[4];
            for (int i = 0; i < 4; i++)
            {
                PanelBtn btn = PanelBtn.Default(i, Panel_Click);
                btn.Location = new Point(90 * i, 0);
                PanelChecks[i] = btn;
                Panel2.Controls.Add(btn);
            }
            PanelChecks[0].RoundStyle = RoundStyle.Left;
            PanelChecks[3].RoundStyle = RoundStyle.Right;
            PanelChecks[0].Text = "SB_A";
            PanelChecks[1].Text = "SB_B";
            PanelChecks[2].Text = "SB_C";
            PanelChecks[3].Text = "SB_D";

            EQOPtionSum = new EQOPtionSum(4);
            sumWaveFiltr = new SumWave();
            sumWaveFiltr.EnSum = true;       //总体输出
            // Four channel slots draw onto pictureBoxFiltr using the per-channel options.
            sumWaveFiltr.Set(0, 4, -1, pictureBoxFiltr, option: EQOPtionSum);
            sumWaveFiltr.SetWaveBase();
            sumWaveFiltr.WaveBase.CalcGain("EQ");

            // Same per-channel computation as SetEntity, except that PEQ coefficients and the FIR
            // curve are skipped when no product is set.
            SumWave[] sumWaveOne = new SumWave[4];
            for (int i = 0; i < 4; i++)
            {
                OutPutPara chp = chanPara[i];
                int cft = chp.CountFt + (chp.FtArryHL.Length) + (chp.fir == null ? 0 : 1);
                SumWave swv = new SumWave();
                swv.Set(ftNum: cft, subsets: 1);

                for (int j = 0; j < chp.CountFt; j++)
                {
                    if (product != null) DspAlgorithm.CalcAB(chp.FtArry[j], product.SampleRate);
                    swv.WaveFt[j].CalcGain(chp.FtArry[j]);
                }
                if (!(chp.FtArryHL is FilterHLC1[]))
                {
                    FilterHLC2[] filterHLC2 = chp.FtArryHL as FilterHLC2[];
                    if (filterHLC2 != null)
                    {
                        int ftx = chp.CountFt;
                        DspAlgorithm.CalcAB(filterHLC2[0], product.SampleRate);
                        DspAlgorithm.CalcAB(filterHLC2[1], product.SampleRate);
                        swv.WaveFt[ftx + 0].CalcHLCGain(filterHLC2[0]);
                        swv.WaveFt[ftx + 1].CalcHLCGain(filterHLC2[1]);
                    }
                }
                if (chp.fir != null && product != null)
                {
                    int ftx = chp.CountFt + 2;
                    swv.WaveFt[ftx].CalcGain(ref chp.fir, product.SampleRate, 1);
                }
                swv.CalcSumGain();

                sumWaveFiltr.WaveCh[i].FtGain_ = swv.WaveCh[0].FtGain_;
                sumWaveFiltr.WaveCh[i].FtPhase = swv.WaveCh[0].FtPhase;
                sumWaveFiltr.WaveCh[i].CalcSumChan();
                sumWaveOne[i] = swv;
            }
            // Positions the chart and buttons for the current size and builds the curve images
            // before the first redraw.
            RechangeFilter();
        }
        private void ReDrawFiltr()
        {
            // Draws at the size of the chart's curve area; a zero or negative size, e.g. before
            // layout, skips the redraw.
            int width = pictureBoxFiltr.Curve.Width;
            int height = pictureBoxFiltr.Curve.Height;
            if (width <= 0 || height <= 0)
                return;

            // The bitmap is one pixel larger than the curve area in each direction; it and its
            // Graphics are disposed as soon as pictureBoxFiltr.ReDraw returns.
            Bitmap bitmap = new Bitmap(width + 1, height + 1);
            Graphics graph = Graphics.FromImage(bitmap);
            graph.Clear(Color.Transparent);
            graph.SmoothingMode = SmoothingMode.AntiAlias;
            sumWaveFiltr.DrawMage(graph);
            pictureBoxFiltr.ReDraw(bitmap);
            graph.Dispose();
            bitmap.Dispose();
        }
        private void ReDraw()
        {
            //判断此方法是否在线程上
            if (this.InvokeRequired)
            {
                // Reruns synchronously on the form's thread, so the caller waits for the redraw.
                this.Invoke(new VoidFuncVoidEvent(ReDraw));
                return;
            }
            if (!enReDraw)
                return;
            ReDrawFiltr();
        }
        #endregion

        #region Default
        /// <summary>
        /// Defaults per channel: gain bypassed, 8 PEQ slots, two FilterHLC1 filters and a disabled
        /// Fir(768).
        /// </summary>
        private void SetDefaultChanPara()
        {
            chanPara = new OutPutPara[4];
            for (int i = 0; i < 4; i++)
            {
                OutPutPara chp = new OutPutPara();
                chp.GainType = GainType.GainBypass;
                chp.gain.start = 1;
                chp.CountFt = 8;
                chp.FtArryHL = new FilterHLC1[2] { new FilterHLC1(0), new FilterHLC1(1) };
                chp.fir = new Fir(768);
                chp.fir.enable = 0;
                chanPara[i] = chp;
            }
        }
        /// <summary>
        /// Sets f0 from the table and q = 1.732 on all eight PEQ filters of every channel, and
        /// enables two of them at +6 dB: k equal to i and to 4 + i. For example, channel 2 boosts
        /// filter 2 (80 Hz) and filter 6 (500 Hz). Enable and gain on the other filters are left as
        /// they were.
        /// </summary>
        private void ChangePara()
        {
            float[] arr_freq = { 32f, 50f, 80f, 125f, 200f, 320f, 500f, 800f };
            for (int i = 0; i < 4; i++)
            {
                for (int k = 0; k < 8; k++)
                {
                    var ft = chanPara[i].FtArry[k];
                    if (k == i || k == 4 + i)
                    {
                        ft.enable = 1;
                        ft.gain = 6.0f;
                    }
                    ft.f0 = arr_freq[k];
                    ft.q = 1.732f;
                }
            }
        }
        #endregion

        #region ParaProcess
        /// <summary>
        /// Safe to call from any thread because it reruns itself on the UI thread. ChangePara then
        /// overwrites the product's f0 and q values that were just loaded.
        /// </summary>
        public void ParaUpdata()
        {
            if (this.InvokeRequired)
            {
                ModifyPara d = new ModifyPara(ParaUpdata);
                this.Invoke(d);
                return;
            }
            if (product.DspClass == DspClass.DSPX)
            {
                chanPara = ((ProductDspx)product).paraArea.modePara.OutPutPart;
            }
            else
            {
                throw new Exception(string.Format("未能处理的DSP型号:{0}", product.DspClass));
            }
            ChangePara();
            ChangeLanguage();
        }
        #endregion

        #region ChangeLanguage , Message Process

        /// <summary>
        /// Example: with Width 800 and Height 400, the width floor gives 914 and Width_Fill 890.
        /// The button panel goes to (547, 369), right-aligned, and the chart to (17, 10) at
        /// 890×360.
        /// </summary>
        private void RechangeFilter()
        {
            int x = 17;
            int y = Height - MarginDown - 1;
            int width = (Width > Width_Deft) ? Width : Width_Deft;
            int Width_Fill = width - x - 7;
            int btnWidth = 90;

            Panel2.Location = new Point(x + Width_Fill - (btnWidth * 4), y);
            y = MarginUp__;
            int Height_Fill = Height - y - MarginDown;

            this.pictureBoxFiltr.SuspendLayout();
            this.pictureBoxFiltr.Set(new Point(x, 10),
                new Size(Width_Fill, Height_Fill), new Size(16 + 12, 24), new Size(16 - 4, 24));

            sumWaveFiltr.WaveBase.CalcCurveMage();
            sumWaveFiltr.WaveCh[0].CalcSumChan();
            sumWaveFiltr.WaveCh[1].CalcSumChan();
            sumWaveFiltr.WaveCh[2].CalcSumChan();
            sumWaveFiltr.WaveCh[3].CalcSumChan();

            this.pictureBoxFiltr.ResumeLayout(false);

            // Centres the label horizontally in the space left of the buttons and vertically
            // within the bottom band.
            x += (Width_Fill - (btnWidth * 4) - LabelFiltr.Width) >> 1;
            y = Height - MarginDown + ((MarginDown - LabelFiltr.Height) >> 1);
            LabelFiltr.Location = new Point(x, y);
        }

        private void ChangeLanguage()
        {

        }
        /// <summary>
        /// Returns 0 for every message; Language calls ChangeLanguage, which does nothing.
        /// </summary>
        public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            switch (cmd)
            {
                case MSG_TYPE.Language: ChangeLanguage(); break;
                case MSG_TYPE.PEQ_WAVE:
                    ThreeValueMessage<int,int ,SumWave> twoValueMessage = msg as ThreeValueMessage<int ,int, SumWave>;
                    // Only a three-value message whose first value is 1 is applied; value2 and
                    // value3 go to SetFiltr and the chart is redrawn.
                    if (twoValueMessage != null && twoValueMessage.value1 == 1)
                    {
                        sumWaveFiltr.SetFiltr(twoValueMessage.value2, twoValueMessage.value3);
                        // Invoke runs the redraw on the form's thread and blocks until it
                        // finishes.
                        Invoke(new Action(() => { ReDrawFiltr(); }));
                    }
                    break;
            }
            return 0;
        }
        #endregion

        #region Event imp
        private void ChangeMute(int ch, bool val)
        {
            SetMute(EventSource.First_, ch, val ? 1 : 0);
        }
        private void SetMute(EventSource es, int ch, float val)
        {
        }
        /// <summary>
        /// Each click flips safe; the button turns bright gold when it becomes true and dark brown
        /// when false, including its hover and press colours.
        /// </summary>
        private void ButtonSafe_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            safe = !safe;
            Color backColor = Color.FromArgb(93, 80, 57);
            if (safe == true)
            {
                backColor = Color.FromArgb(198, 147, 36);
            }

            btn.BackColor = backColor;
            btn.FlatAppearance.MouseDownBackColor = backColor;
            btn.FlatAppearance.MouseOverBackColor = backColor;
        }
        #endregion

        #region WindowsForm imp

        private void FormGeneral_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Reads product, which the default constructor leaves unset.
            Console.WriteLine("{0}:{1}:FormGeneral Closed",product.io, product.id);
        }
        /// <summary>
        /// Re-lays out the controls, then paints directly with ReDrawFiltr rather than going
        /// through ReDraw.
        /// </summary>
        private void FormGeneral_Resize(object sender, EventArgs e)
        {
            RechangeFilter();
            enReDraw = true;
            ReDrawFiltr();
        }

        private void PictureBox_Click(object sender, EventArgs e)
        {
            Console.WriteLine("PictureBox_Click");
            RechangeFilter();
            enReDraw = true;
            ReDraw();
        }

        private void Panel_Click(object sender, EventArgs e)
        {
            PanelBtn btn = sender as PanelBtn;
            // btn.Chan indexes the options, and the button's checked state decides whether that
            // channel is included in the sum.
            EQOPtionSum.everyone[btn.Chan].SumGain_ = btn.Checked;
            ReDrawFiltr();
        }
        #endregion

        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Resize is hooked here, but its handler uses Panel2, LabelFiltr and pictureBoxFiltr,
        /// which exist only after AddFilter.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // FormOutPutPEQ
            //
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.FromArgb(230, 230, 230);
            this.Font = new Font("微软雅黑", 10F);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FormGainDelay";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Gain | Delay";
            this.FormClosed += new FormClosedEventHandler(this.FormGeneral_FormClosed);
            this.Resize += new EventHandler(this.FormGeneral_Resize);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
