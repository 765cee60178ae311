/*
 * Shows one or more FIR filters as magnitude-response and impulse-response (taps) plots. From here
 * the user can import more coefficient sets, select, reset or remove a filter, and send the
 * selected filter's coefficients or an enable flag out through MessageEvent. Firs, PanelFirs and
 * sumWave.WaveFt are parallel lists where index i is the same filter, and TimeIndex holds the
 * selected index. Each constructor sets Taps and SampleRate, then FormInit builds filter 0, sets
 * the plot ranges and calls ParaUpdata, which computes gains and hands off to ControlUpdata for
 * layout, curve calculation and drawing. MessageProcess takes language changes and new
 * coefficients for filter 0 from outside.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SyveTro;
using SOLLATIA;

namespace WindowsFormsDSP
{
    public partial class FormFirSet : Form
    {
        /// <summary>
        /// Half-ranges in dB for the magnitude axis; combo item i sets the axis to ±DefaultMage[i],
        /// so index 2 gives ±45 dB.
        /// </summary>
        private static readonly float[] DefaultMage = new float[] { 15, 30, 45, 60, 80 };
        /// <summary>
        /// Half-ranges for the taps plot's vertical axis; the default index 4 gives ±1.0, the same
        /// range FormInit sets.
        /// </summary>
        private static readonly float[] DefaultTaps = new float[] { 0.01f, 0.05f, 0.1f, 0.5f, 1.0f };

        /// <summary>
        /// Coefficient count of filter 0; it also fixes the time axis length, e.g. 384 taps at
        /// 48000 Hz span 8 ms.
        /// </summary>
        private int Taps;
        private int SampleRate;

        /// <summary>
        /// Firs, PanelFirs and sumWave.WaveFt must be added to and removed from together so index i
        /// in each names the same filter.
        /// </summary>
        private List<Fir> Firs;
        private List<PanelFir2> PanelFirs;
        /// <summary>
        /// Selected filter index, or -1 for none; it is bounds-checked before use as an index and
        /// passed to the drawing calls.
        /// </summary>
        private int TimeIndex = -1;

        public SumWave sumWave;
        private int chan;
        /// <summary>
        /// Cleared between ResizeBegin and ResizeEnd so the magnitude plot is not redrawn during a
        /// drag; only ReDrawMage checks it.
        /// </summary>
        private bool enReDraw = true;

        /// <summary>
        /// Outbound message delegate; every raise is guarded by a null check, so the form runs
        /// without a listener.
        /// </summary>
        public UserMessage.UserBaseMsgEvent MessageEvent;

        FormWindowState state;

        /// <summary>
        /// Opens with 384 taps at 48 kHz and null coefficients for filter 0.
        /// </summary>
        public FormFirSet()
        {
            InitializeComponent();
            Taps = 384;

            SampleRate = 48000;
            FormInit(null);
        }

        /// <summary>
        /// Taps and SampleRate must be set before FormInit, which sizes the Fir and the time axis
        /// from them.
        /// </summary>
        public FormFirSet(double[] hn, int taps, int rate)
        {
            InitializeComponent();
            Taps = taps;
            SampleRate = rate;
            FormInit(hn);
        }
        //窗体初始化
        private void FormFilterSet_Load(object sender, EventArgs e)
        {
            this.Icon = PublicVar.Icon_Big;

            ChangeLanguage();

            btnFIRExport.Visible = false;

            // Runs after the constructor's FormInit, so sumWave already exists when the combo
            // boxes are filled.
            SetComboBox();
        }
        //重置初始化
        private void FormFirSet_Click(object sender, EventArgs e)
        {
            // Moves focus to a label so neither combo box nor any button keeps it.
            RangeMage.Focus();

            // TimeIndex may be -1, so the old highlight is only cleared when it is a valid index.
            if (TimeIndex >= 0 && TimeIndex < PanelFirs.Count)
            {
                PanelFirs[TimeIndex].BackColor = Color.FromArgb(28, 27, 23);
            }

            // With nothing selected, Apply and Remove are disabled until a panel is clicked again.
            btnReMove.Enabled = false;
            btnApply.Enabled = false;

            TimeIndex = -1;

            // Both plots are redrawn with TimeIndex -1.
            ReDrawMage();
            ReDrawTaps();
        }

        private void FormInit(double[] hn)
        {
            //初始化FirBase对象
            Fir firX = new Fir(Taps);
            // Reset is done before SetHnDsp, so the filter starts from its reset state before hn
            // is loaded.
            firX.Reset();
            firX.SetHnDsp(hn);
            firX.enable = 1;

            // Firs is rebuilt on each call, so index 0 is always the constructor's filter.
            Firs = new List<Fir>();
            Firs.Add(firX);

            // The designer's panelFir0 becomes entry 0 with No 0; the rate is shown in whole kHz,
            // e.g. 44100 / 1000 = 44.
            if (PanelFirs == null)
            {
                panelFir0.Set("Custom", SampleRate / 1000, PanelFir_Click, this.PanelFirCheckBox_Click);
                panelFir0.No = 0;

                PanelFirs = new List<PanelFir2>();
                PanelFirs.Add(panelFir0);
            }

            TimeIndex = -1;

            //---------PictureBox初始化------------
            pbMage.YLMax = 15;
            pbMage.YLMin = -15;
            pbMage.YLEn = true;
            pbMage.YREn = true;

            pbTaps.YLMax = 1;
            pbTaps.YLMin = -1;
            pbTaps.YLEn = true;
            pbTaps.YREn = false;
            pbTaps.AxisMin = 0;
            // Time axis in milliseconds; the float literal keeps the fraction, e.g. 400 * 1000 /
            // 48000 = 8.33 rather than 8.
            pbTaps.AxisMax = Taps * 1000f / SampleRate;
            pbTaps.AxisAv = 1;
            pbTaps.AxisUnit = "mS";

            // Runs after both plot ranges are set, because the curves are computed against them.
            this.ParaUpdata();

            btnApply.Enabled = false;
            btnReMove.Enabled = false;

        }
        //update the UI language
        private void ChangeLanguage()
        {
            // Each label and combo box is placed from the Right edge of the one before it, since
            // translated text changes the width of the AutoSize labels.
            this.RangeMage.Text = Resource.Magnitude;
            RangeMage.Left = 10;
            cbMage.Left = RangeMage.Right + cbMage.Margin.Left;

            this.RangeTaps.Text = Resource.Taps;
            RangeTaps.Left = cbMage.Right + RangeTaps.Margin.Left;
            cbTaps.Left = RangeTaps.Right + cbTaps.Margin.Left;

            this.labelMagn.Text = Resource.Magnitude;
            this.labelPhas.Text = Resource.Phase;
            this.labelTaps.Text = Resource.Taps;
            this.labelRate.Text = Resource.Rate;
            // The rotated headers are bottom-aligned at y = 97, so longer text grows upward and
            // stays clear of the panel list that starts at y = 100.
            int labelTop = 97;
            this.labelMagn.Top = labelTop - labelMagn.Height;
            this.labelPhas.Top = labelTop - labelPhas.Height;
            this.labelTaps.Top = labelTop - labelTaps.Height;
            this.labelRate.Top = labelTop - labelRate.Height;

            this.btnFIRImport.Text = Resource.OpImport;
            this.btnFIRExport.Text = Resource.OpExport;
            this.btnReMove.Text = Resource.ReMove;

            this.btnApply.Text = Resource.Apply;
            this.btnEnable.Text = Resource.Enabled;

        }

        //受委托框架回调的函数
        public int MessageProcess(UserMessage.P2P p, UserMessage.MSG_TYPE cmd, UserMessage.BaseMessage msg)
        {
            // Returns 0 for every message type, handled or not.
            switch (cmd)
            {
                case UserMessage.MSG_TYPE.Language:
                    // A language message can arrive after the form has been closed.
                    if (!this.IsDisposed)
                    {
                        ChangeLanguage();
                    }
                    break;

                case UserMessage.MSG_TYPE.SHOW_FIR_HN:
                    {
                        // value1 is the sample rate and value2 the coefficients; the as-cast drops
                        // payloads of any other type.
                        UserMessage.TwoValueMessage<int, double[]> m =
                            msg as UserMessage.TwoValueMessage<int, double[]>;

                        if (m != null)
                        {
                            SetHn(m.value1, m.value2);
                        }
                        break;
                    }
            }

            return 0;
        }

        public void ParaUpdata()
        {
            // Called from other threads, so it re-runs itself on the UI thread and waits for it to
            // finish.
            if (this.InvokeRequired)
            {
                Action fun = ParaUpdata;
                Invoke(fun);
                return;
            }

            // sumWave is created once; Set is called on every update with the current filter count
            // and both plot controls.
            if (this.sumWave == null)
            {
                sumWave = new SumWave();
            }

            sumWave.Set(Firs.Count, 1, 0, pbMage, pbTaps, null);
            sumWave.EnSum = false;
            sumWave.EnPolygon = false;
            sumWave.EnColor = true;

            // Each filter's gain is recomputed with gain and taps curves shown and phase hidden.
            for (int i = 0; i < Firs.Count; i++)
            {
                Fir firX = Firs[i];
                sumWave.WaveFt[i].CalcGain(ref firX, SampleRate, 1);
                sumWave.WaveFt[i].enable_gain = true;
                sumWave.WaveFt[i].enable_phas = false;
                sumWave.WaveFt[i].enable_taps = true;
            }

            ControlUpdata();
        }

        //控件位置及大小
        public void ControlUpdata()
        {
            if (this.InvokeRequired)
            {
                Action fun = ControlUpdata;
                Invoke(fun);
                return;
            }
            int w, h1, h2, xp, yp;

            //下方面板
            int bottompanelh = 30;
            // The button panel sits 2 px above the client bottom and the plots end 2 px above it;
            // a 562 px client with a 25 px panel gives fbottom 535, then 533, and tempHhit 503.
            int fbottom = this.ClientSize.Height - panelFIR.Height - 2;
            panelFIR.Location = new Point(5, fbottom);
            fbottom -= 2;//Pic上移两个像素

            int tempHhit = fbottom - bottompanelh;

            

            //画布高度
            w = this.ClientSize.Width - 5 - 5 - 200;
            // The free height is split 300:492 and 190:492; 503 gives h1 = 306 and h2 = 194, and
            // the taps plot is anchored to the bottom at 533 - 194 = 339.
            h1 = tempHhit * 300 / 492;
            pbMage.Set(new Point(5, bottompanelh), new Size(w, h1));

            w = this.ClientSize.Width - 5 - 5 - 200;
            h2 = tempHhit * 190 / 492;
            pbTaps.Set(new Point(5, fbottom - h2), new Size(w, h2));

            // Filter panels stack 25 px apart from y = 100 in index order, so panel i's Top
            // depends on its list position.
            xp = this.ClientSize.Width - 200;

            for (int i = 0; i < PanelFirs.Count; i++)
            {
                PanelFirs[i].Location = new Point(xp, 100 + 25 * i);
            }

            // The rotated column headers sit at fixed offsets from the panel column so they line
            // up over its checkboxes.
            labelMagn.Left = xp + 47;
            labelPhas.Left = xp + 47 + 20;
            labelTaps.Left = xp + 47 + 40;
            labelRate.Left = xp + 47 - 20;

            // Curves are recomputed only after both plots have been resized.
            for (int i = 0; i < Firs.Count; i++)
            {
                Fir firX = Firs[i];
                sumWave.WaveFt[i].CalcCurveTaps(ref firX, SampleRate);
                sumWave.WaveFt[i].CalcCurveMage();
            }

            ReDrawMage();
            ReDrawTaps();


        }

        /// <summary>
        /// Replaces only filter 0; the curves are computed on the calling thread and only the
        /// redraw is marshalled.
        /// </summary>
        public void SetHn(int samplerate, double[] hn)
        {
            if (this.IsDisposed)
            {
                return;
            }

            if (SampleRate != samplerate)
                SampleRate = samplerate;

            Fir firX = Firs[0];
            // When the length changes, Taps and the Fir's Count are updated before SetHnDsp loads
            // the new array.
            if (this.Taps != hn.Length)
            {
                this.Taps = hn.Length;
                firX.Count = (int)hn.Length;
            }

            firX.SetHnDsp(hn);
            sumWave.WaveFt[0].CalcGain(ref firX, SampleRate, 1);
            sumWave.WaveFt[0].CalcCurveTaps(ref firX, SampleRate);
            sumWave.WaveFt[0].CalcCurveMage();

            // Invoke is called even on the UI thread, where it runs the action at once.
            this.Invoke(new Action(()=>{
                PanelFirs[0].SetRate(SampleRate);
                ReDrawMage();
                ReDrawTaps();
            }));
        }

        private delegate void CallBackPara();

        private delegate void CallBackParaInt(int ch);

        private delegate void CallBackParaDoubleArry(int samplerate, double[] hn);

        //获得频率响应曲线
        private void ReDrawMage()
        {
            if (this.InvokeRequired)
            {
                CallBackPara fun = ReDrawMage;
                Invoke(fun);
                return;
            }

            // Skipped while a resize drag is under way; ResizeEnd redraws.
            if (!enReDraw) return;

            // The bitmap is one pixel larger than the curve area on each axis and is disposed
            // right after ReDraw returns.
            Bitmap img = new Bitmap(pbMage.Curve.Width + 1, pbMage.Curve.Height + 1);
            Graphics g = Graphics.FromImage(img);

            sumWave.DrawMageFir(g, this.TimeIndex, chan);

            pbMage.ReDraw(img);
            g.Dispose();
            img.Dispose();
        }

        private void Draw(int ch)
        {
            if (this.InvokeRequired)
            {
                CallBackParaInt fun = Draw;
                Invoke(fun, ch);
                return;
            }
            this.ReDrawMage();
        }

        private void ReDrawTaps()
        {
            if (this.InvokeRequired)
            {
                CallBackPara fun = ReDrawTaps;
                Invoke(fun);
                return;
            }

            // Sized from the curve width and the whole control height.
            Bitmap img = new Bitmap(pbTaps.Curve.Width + 1, pbTaps.Height + 1);
            Graphics g = Graphics.FromImage(img);

            sumWave.DrawTaps(g, TimeIndex);

            pbTaps.ReDraw(img);
            g.Dispose();
            img.Dispose();
        }

        //测试离散傅里叶变换DFT
        private void Test_DFFT(Fir fir)
        {
            // Prints a DFT round trip of a filter's coefficients, removing and then restoring a
            // linear phase, to the console for checking.
            int N = fir.Count;
            Complex[] h = new Complex[N];
            Complex[] H = new Complex[N];
            Complex[] hA = new Complex[N];
            Complex[] ph = new Complex[N];
            double k, tmp;

            for (int n = 0; n < N; n++)
            {
                h[n] = new Complex(fir.HnCac[n], 0);
                H[n] = new Complex(0, 0);
                hA[n] = new Complex(0, 0);
            }

            FirAlgorithm.DFT(h, H, N, 1);

            // Delay in seconds used for the linear phase; N = 384 at 48000 Hz gives 191 / 48000,
            // about 3.98 ms.
            k = (N / 2 - 1) / (double)SampleRate;

            tmp = 0;
            for (int n = 0; n < N; n++)
            {
                // As used below, each polar value holds the magnitude in Real and the angle in
                // Imag.
                ph[n] = H[n].ToPolar();
            }
            for (int n = 0; n < N; n++)
            {
                // Bin n has frequency n / N * SampleRate; subtracting -2π·f·k adds back the phase
                // a delay of k takes off, leaving the residual phase.
                tmp = ph[n].Imag - -2 * Math.PI * (n / (double)N * SampleRate) * k;

                //相位取余
                tmp %= 2 * Math.PI;
                // The % operator keeps the sign, so values can still fall outside ±π and are
                // folded back into that range.
                if (tmp > Math.PI)
                    tmp -= 2 * Math.PI;
                if (tmp < -Math.PI)
                    tmp += 2 * Math.PI;

                ph[n].Imag = tmp;
            }

            for (int n = 0; n < N; n++)
            {
                // Puts the linear phase back before the inverse DFT, so hA should match h if the
                // round trip holds.
                tmp = ph[n].Imag + -2 * Math.PI * (n / (double)N * SampleRate) * k;

                //相位取余
                tmp %= 2 * Math.PI;
                if (tmp > Math.PI)
                    tmp -= 2 * Math.PI;
                if (tmp < -Math.PI)
                    tmp += 2 * Math.PI;

                H[n] = new Complex(ph[n].Real, tmp).ToCartesian();
            }

            // Called with 1 to go to the spectrum earlier and with -1 here to come back.
            FirAlgorithm.DFT(H, hA, N, -1);

            for (int n = 0; n < N; n++)
            {
                Console.WriteLine("{0:D3}: {{{1}}} {{{2}}} {{{3}}}", n, h[n].ToString("F5"), ph[n].ToString("F5"), hA[n].ToString("F5"));
            }

            for (int n = 0; n < N; n++)
            {
                Console.WriteLine("{0:F8}, ", ph[n].Imag);
            }
        }

        //选中FIR滤波器面板
        private void PanelFir_Click(object sender, EventArgs e)
        {
            // panel.No is used directly as the list index, which is why removal renumbers the
            // later panels.
            PanelFir2 panel = (PanelFir2)sender;

            if (TimeIndex >= 0 && TimeIndex < PanelFirs.Count)
            {
                PanelFirs[TimeIndex].BackColor = Color.FromArgb(28, 27, 23);
            }

            TimeIndex = panel.No;
            PanelFirs[TimeIndex].BackColor = Color.FromArgb(0x40, 0x40, 0x40);
            ReDrawMage();
            ReDrawTaps();

            btnApply.Enabled = true;
            btnReMove.Enabled = true;
        }

        //面板使能开关
        private void PanelFirCheckBox_Click(object sender, CheckArgs e)
        {
            // e.No is the filter index; Index 0 and 1 switch the gain and phase curves on the
            // magnitude plot, and 2 switches the taps curve.
            switch (e.Index)
            {
                case 0:
                    sumWave.WaveFt[e.No].enable_gain = e.Checked;
                    ReDrawMage();
                    break;
                case 1:
                    sumWave.WaveFt[e.No].enable_phas = e.Checked;
                    ReDrawMage();
                    break;
                case 2:
                    sumWave.WaveFt[e.No].enable_taps = e.Checked;
                    ReDrawTaps();
                    break;
            }
        }

        //导入滤波器
        private void BtnFIRImport_Click(object sender, EventArgs e)
        {
            // Copies are passed by ref so the import can replace them with the file's values; rate
            // is later shown on the new panel.
            int rate = SampleRate;
            int tap = Taps;

            ImExportBinary Im = new ImExportBinary();
            ImExResult res = Im.ImportFIR(ref tap, ref rate);

            switch (res)
            {
                case ImExResult.Err:
                    MessageBoxEx.Show(Im.message);
                    break;
                case ImExResult.OK:
                    {
                        // Coefficients are rounded to 24 fractional bits, e.g. 0.1 · 2^24 =
                        // 1677721.6, plus 0.5 truncates to 1677722, which stores about 0.10000002.
                        int h = (int)(1 << 24);

                        double[] hn = (double[])Im.tag;
                        // Longer sets are rejected; shorter ones are copied from the end, so the
                        // last coefficient lands in the last slot and the leading slots keep what
                        // the new Fir holds.
                        if (hn.Length > Taps)
                        {
                            MessageBoxEx.Show(String.Format("抽头太多\nTaps = {0}", hn.Length), "提示", MessageBoxButtons.OK);
                            return;
                        }

                        int m;
                        Fir firX = new Fir(Taps);

                        for (int n = 0; n < hn.Length; n++)
                        {
                            m = (int)(hn[hn.Length - 1 - n] * h + 0.5);
                            firX.HnDsp[firX.Count - 1 - n] = (float)(m / (double)h);
                        }
                        firX.enable = 1;

                        Firs.Add(firX);

                        if (TimeIndex >= 0 && TimeIndex < PanelFirs.Count)
                        {
                            PanelFirs[TimeIndex].BackColor = Color.FromArgb(28, 27, 23);
                        }

                        // The new entry's index is the list count taken before Add, so it matches
                        // the Fir just appended to Firs.
                        TimeIndex = sumWave.WaveFt.Count;
                        sumWave.WaveFt.Add(new WaveFltr(pbMage, pbTaps));
                        
                        sumWave.WaveFt[TimeIndex].CalcGain(ref firX, SampleRate, 1);
                        sumWave.WaveFt[TimeIndex].CalcCurveTaps(ref firX, SampleRate);
                        sumWave.WaveFt[TimeIndex].CalcCurveMage();
                        sumWave.WaveFt[TimeIndex].enable_gain = true;
                        sumWave.WaveFt[TimeIndex].enable_phas = false;
                        sumWave.WaveFt[TimeIndex].enable_taps = true;

                        ReDrawMage();
                        ReDrawTaps();

                        PanelFir2 panel = new PanelFir2();
                        // The panel is labelled with the file name up to its last dot, and its
                        // rate in whole kHz.
                        panel.Set(Im.name.Substring(0, Im.name.LastIndexOf(".")), rate / 1000, PanelFir_Click, this.PanelFirCheckBox_Click);
                        panel.No = PanelFirs.Count;
                        // Placed at the next 25 px slot and shown highlighted, because TimeIndex
                        // now points at it.
                        panel.Location = new Point(ClientRectangle.Width - 200, 100 + 25 * PanelFirs.Count);
                        panel.BackColor = Color.FromArgb(0x40, 0x40, 0x40);

                        PanelFirs.Add(panel);

                        this.Controls.Add(panel);

                        break;
                    }

            }

        }

        //导出滤波器
        private void BtnFIRExport_Click(object sender, EventArgs e)
        {

        }

        //删除滤波器
        private void BtnReMove_Click(object sender, EventArgs e)
        {
            // Index 0 stays valid here, because it takes the reset branch below.
            if (TimeIndex < 0 || TimeIndex >= Firs.Count)
            {
                MessageBoxEx.Show(this.Bounds, "请选择一个FIR滤波器.", Resource.Tips);
                return;
            }

            // Filter 0 is never removed, only reset after confirmation, and its curves are
            // recomputed so the plots follow.
            if (TimeIndex == 0)
            {


                if (DialogResult.OK == MessageBoxEx.Show(this.Bounds, "第一个FIR滤波器不能移除.\n只能复位.\n确定要复位吗?", Resource.Tips, MessageBoxButtons.OKCancel))
                {
                    Fir firX = Firs[0];
                    firX.Reset();
                    firX.enable = 1;

                    sumWave.WaveFt[TimeIndex].CalcGain(ref firX, SampleRate, 1);
                    sumWave.WaveFt[TimeIndex].CalcCurveTaps(ref firX, SampleRate);
                    sumWave.WaveFt[TimeIndex].CalcCurveMage();

                    ReDrawMage();
                    ReDrawTaps();
                }
            }
            else
            {
                // The same index is removed from all three lists; later panels then have their No
                // lowered and move up 25 px, so No keeps matching the list position.
                int index = TimeIndex;

                PanelFir2 panel = PanelFirs[index];

                this.Controls.Remove(panel);

                PanelFirs.RemoveAt(index);
                Firs.RemoveAt(index);
                sumWave.WaveFt.RemoveAt(index);

                for (int i = index; i < PanelFirs.Count; i++)
                {
                    PanelFirs[i].No -= 1;
                    PanelFirs[i].Top -= 25;
                }

                // The panel is disposed only after it has been taken out of Controls.
                panel.Dispose();
                panel = null;

                this.TimeIndex = -1;

                ReDrawMage();
                ReDrawTaps();

                btnApply.Enabled = false;
                btnReMove.Enabled = false;
            }
        }

        //应用
        private void BtnApply_Click(object sender, EventArgs e)
        {
            if (TimeIndex < 0 || TimeIndex >= Firs.Count)
            {
                MessageBoxEx.Show(this.Bounds, "请选择一个FIR滤波器抽头!", Resource.Tips);
                return;
            }

            // HnDsp is widened into a double array of the filter's Count, and Count elements are
            // copied.
            int size = Firs[TimeIndex].Count;
            double[] vs = new double[size];

            Array.Copy(Firs[TimeIndex].HnDsp, vs, size);

            UserMessage.P2P p2p = new UserMessage.P2P(UserMessage.MsgSource.FirSetting);
            UserMessage.ThreeValueMessage<int, int, double[]> msg = new UserMessage.ThreeValueMessage<int, int, double[]>(0, -3, vs);

            if (this.MessageEvent != null)
            {
                // Sent synchronously as PEQ_FTRC with the values 0 and -3 ahead of the
                // coefficients.
                this.MessageEvent(p2p, UserMessage.MSG_TYPE.PEQ_FTRC, msg);
            }
        }

        //启用滤波器
        private void BtnEnable_Click(object sender, EventArgs e)
        {
            ButtonCheck btn = (ButtonCheck)sender;
            // The button is toggled before the message, so the message carries the new state as
            // 1.0 or 0.0.
            btn.Checked = !btn.Checked;

            UserMessage.P2P p2p = new UserMessage.P2P(UserMessage.MsgSource.FirSetting);
            UserMessage.ThreeValueMessage<int, int, float> msg = new UserMessage.ThreeValueMessage<int, int, float>(0, -3, btn.Checked ? 1.0f : 0.0f);

            if (this.MessageEvent != null)
            {
                // Raised asynchronously with BeginInvoke, so the click handler does not wait for
                // listeners.
                this.MessageEvent.BeginInvoke(p2p, UserMessage.MSG_TYPE.PEQ_FTEN, msg, null, null);
            }

        }

        //设置ComboBox属性值
        private void SetComboBox()
        {
            List<string> items = new List<string>();

            // The handlers are detached while the items and starting index are set, so filling the
            // lists triggers no recalculation.
            items.Clear(); //清空  
            for (int i = 0; i < DefaultMage.Length; i++)
            {
                // Produces items such as "+15 --- -15dB".
                items.Add(String.Format("+{0} --- -{0}dB", DefaultMage[i]));
            }

            this.cbMage.SelectedIndexChanged -= CbMage_SelectedIndexChanged;
            cbMage.Items.Clear();
            cbMage.Items.AddRange(items.ToArray());                  //往Item里添加数据  
            cbMage.SelectedIndex = 0;                           //设初始值  
            this.cbMage.SelectedIndexChanged += CbMage_SelectedIndexChanged;
            items.Clear(); //清空  

            for (int i = 0; i < DefaultTaps.Length; i++)
            {
                // Two decimals give items such as "+0.01 --- -0.01".
                items.Add(String.Format("+{0:F2} --- -{0:F2}", DefaultTaps[i]));
            }

            this.cbTaps.SelectedIndexChanged -= CbTaps_SelectedIndexChanged;
            cbTaps.Items.Clear();
            cbTaps.Items.AddRange(items.ToArray());
            cbTaps.SelectedIndex = 4;
            this.cbTaps.SelectedIndexChanged += CbTaps_SelectedIndexChanged;
        }

        //幅频响应选择框 事件
        private void CbMage_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox ComBox = ((ComboBox)sender);
            // The range is symmetric, and all magnitude curves are recomputed before the redraw
            // because the axis changed.
            float max = DefaultMage[ComBox.SelectedIndex];
            pbMage.YLMax = max;
            pbMage.YLMin = -(max);
            sumWave.CalcAllCurveMage();
            ReDrawMage();
        }

        //冲激响应选择框 事件
        private void CbTaps_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox ComBox = ((ComboBox)sender);
            float max = DefaultTaps[ComBox.SelectedIndex];
            pbTaps.YLMax = max;
            pbTaps.YLMin = -(max);
            // The taps curves are recomputed from every filter and the current rate after the axis
            // change.
            sumWave.CalcAllCurveTaps(Firs, SampleRate);
            ReDrawTaps();
        }

        public void Form_ResizeBegin(object sender, System.EventArgs e)
        {
            // ResizeEnd turns this back on and lays out once.
            enReDraw = false;
        }
        //重绘控件位置
        public void Form_ReSizeEnd(object sender, System.EventArgs e)
        {
            labelMagn.Focus();
            enReDraw = true;
            ControlUpdata();
        }

        public void Form1_SizeChanged(object sender, System.EventArgs e)
        {
            // Maximized and normal states set enReDraw and lay out again; minimized only records
            // the state.
            if (this.WindowState == FormWindowState.Maximized)
            {
                this.state = this.WindowState;

                enReDraw = true;
                ControlUpdata();

            }
            else if (this.WindowState == FormWindowState.Minimized)
            {
                this.state = this.WindowState;
            }
            else
            {
                this.state = FormWindowState.Normal;

                enReDraw = true;
                ControlUpdata();
            }
        }
    }
}
