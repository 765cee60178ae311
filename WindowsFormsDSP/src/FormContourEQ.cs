/*
 * Shows two frequency-response plots for four output channels and keeps them in step with the
 * DSP's parameters: the left one draws each channel's contour-and-factor curve, the right one each
 * channel's summed filter bank. The constructors load the channel parameters into chanPara, build
 * the checkbox panel and the shared EQOPtionSum, then build both plots, each holding a SumWave
 * whose per-channel gain and phase come from a throwaway single-channel SumWave. Resizes and
 * picture-box clicks redo the layout in RechangePanel, RechangeArray, RechangeFilter and redraw;
 * PEQ_WAVE messages and SetEntity replace curve data and redraw. The four channel buttons toggle
 * the same EQOPtionSum entries that both plots read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyveTro;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP
{
    public partial class FormContourEQ : Form
    {
        private Panel Panel1;
        private Panel Panel2;
        private PictureBoxFilter pictureBoxArray;
        private PictureBoxFilter pictureBoxFiltr;
        private PanelBtn[] PanelChecks;
        private Label LabelArray;
        private Label LabelFiltr;
        protected ProductDspBase product;
        /// <summary>
        /// Four entries, indexed by channel 0 to 3. For a DSPX product this is the product's own
        /// OutPrePart array, so ChangePara writes straight into the product's parameters.
        /// </summary>
        protected OutPrePara[] chanPara;
        protected SumWave sumWaveArray, sumWaveFiltr;
        /// <summary>
        /// Passed to both sumWaveArray and sumWaveFiltr, so a channel toggled in Panel_Click
        /// changes both plots at once.
        /// </summary>
        protected EQOPtionSum EQOPtionSum;
        public UserBaseMsgEvent MessageEvent;
        private bool safe;
        private delegate void CallBackMute(EventSource es, int ch, float val);
        private delegate void ModifyPara();
        /// <summary>
        /// Matches the 914 minimum layout width used as a literal in RechangeFilter.
        /// </summary>
        private int Width_Deft = 914;
        private int MarginUp__ = 10;
        private int MarginDown = 30;
        /// <summary>
        /// Only ReDraw checks this flag; ReDrawArray and ReDrawFiltr called directly draw
        /// regardless.
        /// </summary>
        private bool enReDraw = true;
        /// <summary>
        /// Standalone form with no product: channel parameters come from SetDefaultChanPara, and
        /// AddFilter skips the sample-rate step because product is null.
        /// </summary>
        public FormContourEQ()
        {
            InitializeComponent();
            SetDefaultChanPara();
            AddPanel();
            AddArray();
            AddFilter();
            enReDraw = true;
            ReDraw();
            Show();
        }


        public FormContourEQ(ref ProductDspBase prod, Control parent)
        {
            // TopLevel must be cleared before Parent is set, since WinForms refuses to add a
            // top-level form to a control.
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            Dock = DockStyle.Fill;
            Parent = parent;
            ClientSize = parent.Size;
            Location = new Point(0, 0);

            InitializeComponent();
            product = prod;
            // Runs before AddArray and AddFilter because both read chanPara, which ParaUpdata
            // fills from the product.
            ParaUpdata();
            SuspendLayout();
            // AddPanel must come first: it creates EQOPtionSum, which the SumWave setups in
            // AddArray and AddFilter are bound to.
            AddPanel();
            AddArray();
            AddFilter();
            enReDraw = true;
            ReDraw();
            ResumeLayout(false);
            Show();
        }
        
        /// <summary>
        /// Rebinds the form to another product and rebuilds both plots' curve data without touching
        /// layout. The cast assumes a ProductDspx, and the loops assume exactly four channels.
        /// </summary>
        public void SetEntity(ProductDspBase prod)
        {
            product = prod;
            chanPara = (product as ProductDspx).paraArea.modePara.OutPrePart;
            for (int ch = 0; ch < 4; ch++)
            {
                OutPrePara para = chanPara[ch];
                SumWave sumWave_base = new SumWave();
                // A one-slot, one-channel scratch SumWave; only its channel 0 gain and phase are
                // kept.
                sumWave_base.Set(1, 1, 0, null, null);
                sumWave_base.SetWaveBase();
                sumWave_base.WaveBase.CalcGain("ArrayMorphing");
                sumWave_base.WaveFt[0].CalcGain(para.Contour, para.Factor);
                sumWave_base.CalcSumGain();
                // The computed gain and phase are copied into this channel of the displayed
                // SumWave, then CalcSumChan rebuilds that channel's curve from them.
                sumWaveArray.WaveCh[ch].FtGain_ = sumWave_base.WaveCh[0].FtGain_;
                sumWaveArray.WaveCh[ch].FtPhase = sumWave_base.WaveCh[0].FtPhase;
                sumWaveArray.WaveCh[ch].CalcSumChan();
            }
            ReDrawArray();

            for (int ch = 0; ch < 4; ch++)
            {
                OutPrePara para = chanPara[ch];
                // Slots 0 to CountFt-1 come from FtArry and the rest from FdArry. With CountFt 8
                // and CountFD 5, i runs 0 to 12 and slots 8 to 12 read FdArry[0] to FdArry[4].
                int count = para.CountFt + para.CountFD;
                SumWave sumWave_filt = new SumWave();
                sumWave_filt.Set(count, 1, 0, null, null);
                for (int i = 0; i < count; i++)
                {
                    if (
                        i < para.CountFt)
                    {
                        // Coefficients are recalculated for the product's sample rate before the
                        // filter's gain curve is sampled.
                        DspAlgorithm.CalcAB(para.FtArry[i], product.SampleRate);
                        sumWave_filt.WaveFt[i].CalcGain(para.FtArry[i]);
                    }
                    else
                    {
                        sumWave_filt.WaveFt[i].CalcGain(para.FdArry[i - para.CountFt]);
                    }
                }
                sumWave_filt.CalcSumGain();
                sumWaveFiltr.WaveCh[ch].FtGain_ = sumWave_filt.WaveCh[0].FtGain_;
                sumWaveFiltr.WaveCh[ch].FtPhase = sumWave_filt.WaveCh[0].FtPhase;
                sumWaveFiltr.WaveCh[ch].CalcSumChan();
            }
            ReDrawFiltr();
        }
        private void AddPanel()
        {
            // Thin dark divider placed between the two plots by RechangePanel.
            Panel1 = new Panel();
            Panel1.BackColor = Color.FromArgb(65, 75, 84);
            Panel1.Name = "Panel1";
            Panel1.TabIndex = 26;
            Panel1.TabStop = false;
            Controls.Add(Panel1);
            // Created with one entry per channel, matching the four PanelChecks buttons that index
            // it.
            EQOPtionSum = new EQOPtionSum(4);
            RechangePanel();
        }
        private void AddArray()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormGroup_GainDelay));
            this.pictureBoxArray = new PictureBoxFilter();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxArray)).BeginInit();
            this.pictureBoxArray.BackColor = UserColor.DspxEQBack;
            this.pictureBoxArray.BackgroundImage = (Image)(resources.GetObject("pictureBoxArray.BackgroundImage"));
            this.pictureBoxArray.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.pictureBoxArray.ForeColor = System.Drawing.Color.LightGray;
            this.pictureBoxArray.Image = (Image)(resources.GetObject("pictureBoxArray.Image"));
            this.pictureBoxArray.Location = new System.Drawing.Point(34, 54);
            this.pictureBoxArray.MinimumSize = new System.Drawing.Size(75, 152);
            this.pictureBoxArray.Name = "pictureBoxArray";
            this.pictureBoxArray.Size = new System.Drawing.Size(75, 300);
            this.pictureBoxArray.TabIndex = 25;
            // X axis spans 20 Hz to 20 kHz; the Y range is ±36 here, against ±24 for the EQ plot,
            // and axis labels are hidden.
            this.pictureBoxArray.AxisMax = 20000; this.pictureBoxArray.AxisMin = 20;
            this.pictureBoxArray.YLMax = 36; this.pictureBoxArray.YLMin = -36;
            this.pictureBoxArray.YLEn = false; this.pictureBoxArray.YREn = false;
            this.pictureBoxArray.XEn = false;
            this.pictureBoxArray.Click += new System.EventHandler(this.PictureBox_Click);
            this.Controls.Add(this.pictureBoxArray);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxArray)).EndInit();
            LabelArray = new Label();
            LabelArray.Text = "Array Morphing";
            LabelArray.AutoSize = true;
            this.Controls.Add(LabelArray);

            sumWaveArray = new SumWave(); sumWaveArray.EnSum = true;
            // The loop below fills WaveCh[0] to WaveCh[3] of this SumWave.
            sumWaveArray.Set(0, 4, -1, pictureBoxArray, null, EQOPtionSum);
            sumWaveArray.SetWaveBase();
            sumWaveArray.WaveBase.CalcGain("ArrayMorphing");
            SumWave[] sums = new SumWave[4];
            for (int ch = 0; ch < 4; ch++)
            {
                // Same per-channel build as in SetEntity, except no product is needed.
                OutPrePara para = chanPara[ch];
                SumWave sumWave_base0 = new SumWave();
                sumWave_base0.Set(1,1,0,null,null);
                sumWave_base0.SetWaveBase();
                sumWave_base0.WaveBase.CalcGain("ArrayMorphing");
                sumWave_base0.WaveFt[0].CalcGain(para.Contour, para.Factor);
                sumWave_base0.CalcSumGain();
                sumWaveArray.WaveCh[ch].FtGain_ = sumWave_base0.WaveCh[0].FtGain_;
                sumWaveArray.WaveCh[ch].FtPhase = sumWave_base0.WaveCh[0].FtPhase;
                sumWaveArray.WaveCh[ch].CalcSumChan();
                sums[ch] = sumWave_base0;
            }
            // Positions the plot and label; this relies on Panel1 and EQOPtionSum already
            // existing.
            RechangeArray();
        }
        private void AddFilter()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormGroup_GainDelay));
            this.pictureBoxFiltr = new PictureBoxFilter();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFiltr)).BeginInit();
            this.pictureBoxFiltr.BackColor = UserColor.DspxEQBack;
            this.pictureBoxFiltr.BackgroundImage = (Image)(resources.GetObject("pictureBoxFiltr.BackgroundImage"));
            this.pictureBoxFiltr.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.pictureBoxFiltr.ForeColor = System.Drawing.Color.LightGray;
            this.pictureBoxFiltr.Image = (Image)(resources.GetObject("pictureBoxFiltr.Image"));
            this.pictureBoxFiltr.Location = new System.Drawing.Point(34, 54);
            this.pictureBoxFiltr.MinimumSize = new System.Drawing.Size(75, 152);
            this.pictureBoxFiltr.Name = "pictureBoxFiltr";
            this.pictureBoxFiltr.Size = new System.Drawing.Size(75, 300);
            this.pictureBoxFiltr.TabIndex = 25;
            this.pictureBoxFiltr.AxisMax = 20000; this.pictureBoxFiltr.AxisMin = 20;
            this.pictureBoxFiltr.YLMax = 24; this.pictureBoxFiltr.YLMin = -24;
            this.pictureBoxFiltr.YLEn = true; this.pictureBoxFiltr.YREn = false;
            this.pictureBoxFiltr.XEn = true;
            this.pictureBoxFiltr.Click += new System.EventHandler(this.PictureBox_Click);
            this.Controls.Add(this.pictureBoxFiltr);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFiltr)).EndInit();
            LabelFiltr = new Label();
            LabelFiltr.Text = "EQ Section";
            LabelFiltr.AutoSize = true;
            this.Controls.Add(LabelFiltr);

            Panel2 = new Panel();
            // 360 wide to hold exactly four 90-pixel buttons placed side by side at x = 90*i.
            Panel2.Size = new Size(360, 25);
            Panel2.BackColor = BackColor;
            Panel2.Name = "Panel2";
            Panel2.TabIndex = 26;
            Panel2.TabStop = false;
            Controls.Add(Panel2);
            PanelChecks = new PanelBtn[4];
            for (int i = 0; i < 4; i++)
            {
                // Every button shares Panel_Click; Panel_Click reads the button's Chan to find the
                // channel.
                PanelBtn btn = PanelBtn.Default(i, Panel_Click);
                btn.Location = new Point(90*i,0);
                PanelChecks[i] = btn;
                Panel2.Controls.Add(btn);
            }
            // Only the outer buttons get rounded top corners, so the row reads as one tab strip.
            PanelChecks[0].RoundStyle = RoundStyle.LeftTop;
            PanelChecks[3].RoundStyle = RoundStyle.RightTop;
            PanelChecks[0].Text = "SB_A";
            PanelChecks[1].Text = "SB_B";
            PanelChecks[2].Text = "SB_C";
            PanelChecks[3].Text = "SB_D";

            sumWaveFiltr = new SumWave(); sumWaveFiltr.EnSum = true;
            sumWaveFiltr.Set(0, 4, -1, pictureBoxFiltr, null, EQOPtionSum);
            sumWaveFiltr.SetWaveBase();
            sumWaveFiltr.WaveBase.CalcGain("EQ");
            SumWave[] sums = new SumWave[4];
            for (int ch = 0; ch < 4; ch++)
            {
                OutPrePara para = chanPara[ch];
                int count = para.CountFt + para.CountFD;
                SumWave sumWave_filt2 = new SumWave();
                sumWave_filt2.Set(count, 1, 0, null, null);
                for (int i = 0; i < count; i++)
                {
                    if (
                        i < para.CountFt)
                    {
                        // Guarded because the standalone constructor leaves product null; the
                        // filters then keep their existing coefficients.
                        if (product != null) DspAlgorithm.CalcAB(para.FtArry[i], product.SampleRate);
                        sumWave_filt2.WaveFt[i].CalcGain(para.FtArry[i]);
                    }
                    else
                    {
                        sumWave_filt2.WaveFt[i].CalcGain(para.FdArry[i - para.CountFt]);
                    }
                }
                sumWave_filt2.CalcSumGain();
                sumWaveFiltr.WaveCh[ch].FtGain_ = sumWave_filt2.WaveCh[0].FtGain_;
                sumWaveFiltr.WaveCh[ch].FtPhase = sumWave_filt2.WaveCh[0].FtPhase;
                sumWaveFiltr.WaveCh[ch].CalcSumChan();
                sums[ch] = sumWave_filt2;
            }
            RechangeFilter();
        }

        private void ReDrawArray()
        {
            // Skips drawing while the plot has no drawable area, such as before the first layout.
            if (pictureBoxArray.Curve.Width <= 0 || pictureBoxArray.Curve.Height <= 0)
            {
                return;
            }
            // The bitmap is one pixel larger in each direction than the curve area; it is disposed
            // once ReDraw returns.
            Bitmap legend = new Bitmap(pictureBoxArray.Curve.Width + 1, pictureBoxArray.Curve.Height + 1);
            Graphics g = Graphics.FromImage(legend);
            g.Clear(Color.Transparent);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            sumWaveArray.DrawMage(g, -1, 0);
            pictureBoxArray.ReDraw(legend);
            g.Dispose();
            legend.Dispose();
        }
        private void ReDrawFiltr()
        {
            if (pictureBoxFiltr.Curve.Width <= 0 || pictureBoxFiltr.Curve.Height <= 0)
            {
                return;
            }
            Bitmap legend = new Bitmap(pictureBoxFiltr.Curve.Width + 1, pictureBoxFiltr.Curve.Height + 1);
            Graphics g = Graphics.FromImage(legend);
            g.Clear(Color.Transparent);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            sumWaveFiltr.DrawMage(g, -1, -1);

            pictureBoxFiltr.ReDraw(legend);
            g.Dispose();
            legend.Dispose();
        }
        private void ReDraw()
        {
            // Marshals to the UI thread when called from another thread, then runs the body there.
            if (InvokeRequired)
            {
                Invoke(new VoidFuncVoidEvent(ReDraw));
                return;
            }
            if (!enReDraw) return;
            ReDrawArray();
            ReDrawFiltr();
        }
        /// <summary>
        /// Builds four standalone channel parameter sets for use when there is no product.
        /// </summary>
        private void SetDefaultChanPara()
        {
            chanPara = new OutPrePara[4];
            for (int chan = 0; chan < 4; chan++)
            {
                OutPrePara para = new OutPrePara();
                para.GainType = GainType.GainBypass;
                para.gain.start = 1;
                para.CountFt = 8; para.FdArry = FirDescribe.Default_x5();
                para.Contour = new FilterLFContour();
                para.Factor = new FilterZoomFactor();
                para.fir = new Fir(768); para.fir.enable = 0;
                chanPara[chan] = para;
            }
        }
        /// <summary>
        /// Gives each channel a test pattern: channel chan enables filters chan and chan+4 at +6
        /// dB, so channel 2 lights the 80 Hz and 500 Hz filters; every filter it reaches gets its
        /// frequency from frefArry and q 1.732, and the contour is enabled at 180 Hz.
        /// </summary>
        private void ChangePara()
        {
            float[] kj = { 6, 3, -3, -6 };  //A:6dB B:3dB C:-3dB   D:-6dB
            float[] frefArry = {32, 50, 80, 125, 200, 320, 500, 800 };
            for (int chan = 0; chan < 4; chan++)
            {
                // Only the filters that frefArry has a frequency for are set; the rest of a longer
                // channel (CountFt 10 in a DSP-X design) keeps its values.
                for (int fid = 0; fid < Math.Min(chanPara[chan].CountFt, frefArry.Length); fid++)
                {
                    var filter = chanPara[chan].FtArry[fid];
                    if (fid == chan||fid==chan+4)
                    {
                        filter.enable = 1;filter.gain = 6;
                    }
                    filter.f0 = frefArry[fid];
                    filter.q = 1.732f;
                }
                chanPara[chan].Contour.enable = 1;
                chanPara[chan].Contour.f0 = 180;
                chanPara[chan].Contour.gain = kj[chan];
            }
        }

        /// <summary>
        /// Reloads chanPara from the product on the UI thread and reapplies ChangePara. Any
        /// DspClass other than DSPX throws.
        /// </summary>
        public void ParaUpdata()
        {
            if (this.InvokeRequired)
            {
                ModifyPara cb = new ModifyPara(ParaUpdata);
                Invoke(cb);
                return;
            }
            if (product.DspClass == DspClass.DSPX)
            {
                chanPara = (product as ProductDspx).paraArea.modePara.OutPrePart;
            }
            else
            {
                throw new Exception(string.Format("未能处理的DSP型号:{0}", product.DspClass));
            }
            ChangePara();
            ReChangeControls();
            ChangeLanguage();
        }

        private void ReChangeControls()
        {
            int Margin = 20;
            int width0 = Width / 3 - (Margin + Margin);
            int height0 = Height;
        }
        /// <summary>
        /// Places the array plot at x 7, 350 wide, filling the height between the 10-pixel top
        /// margin and the 30-pixel bottom margin, and recomputes every channel curve for the new
        /// size.
        /// </summary>
        private void RechangeArray()
        {
            int leftp = 7;
            int width = 350;
            int height = this.Height - MarginUp__ - MarginDown;
            int heightLegd = 24;
            int widthLegd = 10;
            pictureBoxArray.SuspendLayout();
            pictureBoxArray.Set(new Point(leftp, MarginUp__), new Size(width, height), new Size(widthLegd,heightLegd), new Size(widthLegd,heightLegd));
            sumWaveArray.WaveBase.CalcCurveMage();
            sumWaveArray.WaveCh[0].CalcSumChan();
            sumWaveArray.WaveCh[1].CalcSumChan();
            sumWaveArray.WaveCh[2].CalcSumChan();
            sumWaveArray.WaveCh[3].CalcSumChan();
            pictureBoxArray.ResumeLayout(false);

            // Shifts bind looser than subtraction, so this adds (350 - label width) / 2: a
            // 100-pixel label lands at x 132, centred under the plot.
            leftp += width - LabelArray.Width >> 1;
            // Centres the label vertically in the bottom margin: with Height 400 and a 20-pixel
            // label, 370 + 5 = 375.
            height = Height - MarginDown + (MarginDown - LabelArray.Height >> 1);
            LabelArray.Location = new Point(leftp, height);
        }
        private void RechangePanel()
        {
            // Sits right after the 350-wide array plot that starts at x 7, so x 357 and 10 wide.
            int lef = 7 + 350;
            int up = MarginUp__;
            int wth = 10;
            int hgt = this.Height - MarginUp__ - MarginDown;
            Panel1.Location = new Point(lef, up);
            Panel1.Size = new Size(wth, hgt);
        }
        /// <summary>
        /// Places the EQ plot from x 367 to 7 pixels short of the right edge, never narrower than a
        /// 914-wide form allows, and puts Panel2 and the label in the bottom margin.
        /// </summary>
        private void RechangeFilter()
        {
            int Right_W = 16;
            int lef = 350 + 7 + 10;
            int bottom = Height - MarginDown - 1;
            int wdt = Width > 914 ? Width : 914;
            // At Width 914 or less this gives 914 - 367 - 7 = 540.
            wdt = wdt - lef - 7;
            // Right-aligns the 360-wide button strip with the plot: with wdt 540, x = 547 and its
            // right edge is 907.
            Panel2.Location = new Point(lef + wdt - 360, bottom);
            
            int up = MarginUp__;
            int hgt = Height - up - MarginDown;
            int heightLegd = 24;
            int widthLegd = 12;
            pictureBoxFiltr.SuspendLayout();
            pictureBoxFiltr.Set(new Point(lef, 10), new Size(wdt, hgt), new Size(widthLegd+Right_W, heightLegd), new Size(widthLegd, heightLegd));
            sumWaveFiltr.WaveBase.CalcCurveMage();
            sumWaveFiltr.WaveCh[0].CalcSumChan();
            sumWaveFiltr.WaveCh[1].CalcSumChan();
            sumWaveFiltr.WaveCh[2].CalcSumChan();
            sumWaveFiltr.WaveCh[3].CalcSumChan();
            pictureBoxFiltr.ResumeLayout(false);

            // Centres the label in the space left of Panel2: with wdt 540 and an 80-pixel label,
            // 367 + (100 >> 1) = 417.
            lef += wdt - 360 - LabelFiltr.Width >> 1;
            // Uses LabelArray's height, so both labels share one baseline.
            int height = Height - MarginDown + (MarginDown - LabelArray.Height >> 1);
            LabelFiltr.Location = new Point(lef, height);
        }
        private void ChangeLanguage()
        {
        }
        #region 消息处理=======================================
        /// <summary>
        /// Handles Language and PEQ_WAVE; other message types are ignored, and the return value is
        /// always 0.
        /// </summary>
        public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            switch (cmd)
            {
                case MSG_TYPE.Language:
                    ChangeLanguage();
                    break;
                case MSG_TYPE.PEQ_WAVE:
                    ThreeValueMessage<int, int, SumWave> msg_sum = msg as ThreeValueMessage<int, int, SumWave>;
                    if (msg_sum != null)
                    {
                        // value1 picks the plot (0 array, 1 EQ); value2 and the SumWave go to
                        // SetArray or SetFiltr, then the redraw runs synchronously on the UI
                        // thread.
                        if (msg_sum.value1 == 0)
                        {
                            sumWaveArray.SetArray(msg_sum.value2, msg_sum.value3);
                            Invoke(new Action(() => { ReDrawArray(); }));
                        }
                        if (msg_sum.value1 == 1)
                        {
                            sumWaveFiltr.SetFiltr(msg_sum.value2, msg_sum.value3);
                            Invoke(new Action(() => { ReDrawFiltr(); }));
                        }
                    }
                    break;
            }
            return 0;
        }
        #endregion
        private void ChangeMute(int ch, bool val)
        {
            SetMute(EventSource.First_, ch, val ? 1 : 0);
        }
        private void SetMute(EventSource es, int ch, float val)
        {
        }
        /// <summary>
        /// Flips the safe flag and sets the button's normal, pressed and hover colours to one
        /// value, so the button looks the same in every mouse state.
        /// </summary>
        private void ButtonSafe_Click(object sender, EventArgs e)
        {
            Button bt = (Button)sender;
            safe = !safe;
            Color color = Color.FromArgb(93, 80, 57);
            if (safe) color = Color.FromArgb(198, 147, 36);
            bt.BackColor = color;
            bt.FlatAppearance.MouseDownBackColor = color;
            bt.FlatAppearance.MouseOverBackColor = color;
        }

        private void FormGeneral_FormClosed(object sender, FormClosedEventArgs e)
        {
            Console.WriteLine("{0}:{1}:FormGeneral Closed", product.io, product.id);
        }
        // 缩放适应
        private void FormGeneral_Resize(object sender, EventArgs e)
        {
            RechangePanel();
            RechangeArray();
            RechangeFilter();
            enReDraw = true;
            ReDrawArray();
            ReDrawFiltr();
        }
        private void PictureBox_Click(object sender, EventArgs e)
        {
            Console.WriteLine("PictureBox_Click");
            RechangeArray();
            RechangePanel();
            RechangeFilter();
            enReDraw = true;
            // Goes through ReDraw, so it works from any thread and honours enReDraw.
            ReDraw();
        }
        private void Panel_Click(object sender, EventArgs e)
        {
            PanelBtn panel = sender as PanelBtn;
            // Writes the button's checked state into the shared EQOPtionSum entry, then redraws
            // both plots because both read it.
            EQOPtionSum.everyone[panel.Chan].SumGain_ = panel.Checked;
            ReDrawArray();
            ReDrawFiltr();
        }
    }
}
