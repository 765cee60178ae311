/*
 * Runs an equalizer page for one channel inside a host control, with a five-row band grid
 * (dgvFilter) above a response plot (pw). The grid covers IIR bands in chanPara.FtArry and
 * FIR-description bands in chanPara.FdArry. Grid edits, plot drags and incoming messages all reach
 * the Set* methods, which move themselves onto the UI thread, write into chanPara and call
 * GetCurve; GetCurve rebuilds the band and sum curves, redraws and pushes the band to group.
 * Changes to FIR bands signal AutoEvent, which wakes a background thread that recomputes FIR
 * coefficients and pushes them too. TimeIndex is the shared selection that almost every method
 * reads: -1 means none, values below CountFt pick FtArry, and higher values pick FdArry[TimeIndex
 * - CountFt].
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;


namespace WindowsFormsDSP
{
    /// <summary>
    /// Grid column c (c ≥ 1) shows band c - 1. For example, with CountFt 8 and CountFD 2, columns
    /// 1–8 are IIR bands and columns 9–10 are FIR descriptions.
    /// </summary>
    public class FormGroup_EQ : FormGroup_FilterBase
    {
        /// <summary>
        /// Worker that runs FirFunc for the lifetime of the form.
        /// </summary>
        protected Thread thread;
        /// <summary>
        /// Auto-reset, so several Set calls that arrive before the worker wakes collapse into one
        /// FIR recompute, and a Set made during a recompute is kept for one more pass.
        /// </summary>
        protected AutoResetEvent AutoEvent = new AutoResetEvent(false);              //事件
        public FormGroup_EQ()
        {
        }
        /// <summary>
        /// The order matters: InitializeComponent must create pw before its mouse handlers are
        /// attached, and group must be assigned before ParaUpdata reads the parameters.
        /// </summary>
        public FormGroup_EQ(ref GroupPre_and_Out g, Control parent)
            : base()
        {
            TopLevel = false;
            Parent = parent;
            ClientSize = parent.Size;
            FormBorderStyle = FormBorderStyle.None;
            this.Dock = DockStyle.Fill;
            this.Location = new Point(0, 0);
            InitializeComponent();

            pw.MouseDown += new MouseEventHandler(Contr_MouseDown);
            pw.MouseMove += new MouseEventHandler(Contr_MouseMove);
            pw.MouseUp += new MouseEventHandler(Contr_MouseUp);

            // The left Y axis spans -24 to +24, and the right axis is turned off.
            pw.YLMax = 24;
            pw.YLMin = -24;
            pw.YLEn = true;
            pw.YREn = false;
            // MsgSource tags every message this form sends, so receivers can tell where it came
            // from.
            MsgSource = UserMessage.MsgSource.Filtr;
            group = g;
            ParaUpdata();
            enReDraw = true;
            ReDraw();
            this.Show();
            // The FIR worker starts only after the form is shown and the parameters are loaded. As
            // a background thread it does not keep the process alive, and it blocks on AutoEvent
            // until a FIR band changes or a reset happens.
            thread = new Thread(FirFunc);
            thread.IsBackground = true;
            thread.Start();
        }
        
        /// <summary>
        /// 为本通道组设置一个新的输出；
        /// </summary>
        /// <param name="g"></param>
        public void SetGroup(GroupPre_and_Out g)
        {
            // group is swapped first because chanPara is taken from group.prePara, and every later
            // step reads chanPara.
            group = g;
            chanPara = group.prePara;

            //更新各个窗口显示数值
            TimeIndex = -1;
            for (int i = 0; i < chanPara.CountFt; i++)
            {
                // ChangeDelIIR finds its column and band through TimeIndex, so TimeIndex must step
                // along with the loop.
                TimeIndex = i;
                ChangeDelIIR();
            }
            for (int i = 0; i < chanPara.CountFD; i++)
            {
                // FIR bands follow the IIR bands in the shared index space, so FdArry[i] sits at
                // TimeIndex CountFt + i.
                TimeIndex = chanPara.CountFt + i;
                ChangeDelFirDescribe();
            }
        }
        /// <summary>
        /// 根据当前窗体大小，合理调整控件大小和位置
        /// </summary>
        protected override void ControlUpdata()  ///调整控件显示窗口大小  
        {
            // Layout and curve work touch controls, so a call from a worker thread is re-run
            // synchronously on the UI thread and the worker's own call returns.
            if (this.InvokeRequired)///如果这里InvokeRequired为真，说明当前是工作者线程
            {
                CallBackPara D = new CallBackPara(ControlUpdata);
                Invoke(D);
                return;
            }
            // The top 120 px hold the grid, and the plot fills the area below.
            int H = 120;
            int Xs = 5;
            int Ys = 5;
            int Hs = H;

            // The plot starts at y = 120, and its height is the client height minus 125, which
            // leaves a 5 px strip at the bottom.
            pw.Set(new Point(0, Hs), this.ClientSize - new Size(0, 5 + Hs), new Size(63, 26), new Size(21, 20));
            labelDelay.Visible = false;
            btnF.Location = new Point(Xs, 130);
            btnG.Location = new Point(Xs, 155);
            btnQ.Location = new Point(Xs, 180);
            btnBypass.Location = new Point(Xs, 230);
            // The reset button is kept 20 px above the plot's bottom edge, so it follows resizes.
            btnReset.Location = new Point(Xs, pw.Bottom - 20 - btnReset.Height);

            btnF.Visible = false;
            btnG.Visible = false;
            btnQ.Visible = false;
            btnExpt.Visible = false;
            btnViewSet.Visible = false;
            btnViewOption.Visible = false;

            // Refreshes ftLimit for the selected band only. With nothing selected, ftLimit keeps
            // the last band's limits.
            if (TimeIndex >= 0) { GetLimit(); }
            // Centres the grid in the 120 px header. For example, client width 1000 and grid width
            // 893 give Xs = 53, and a 22 px row template gives height 112 and Ys = 4.
            Xs = (this.ClientSize.Width - dgvFilter.Width) / 2;
            Ys = (H - dgvFilter.Height) / 2;
            dgvFilter.Location = new Point(Xs, Ys);

            /////////////////////////////////////////////////////////////////////////
            //整理全部滤波器响应；
            sumWave.WaveBase.CalcCurveMage();
            // Every band curve is rebuilt before the sum, because CalcSumCurrent combines them and
            // a stale band would skew the total.
            for (int i = 0; i < sumWave.WaveFt.Count; i++)
            {
                sumWave.WaveFt[i].CalcCurveMage();
            }

            CalcSumCurrent();
            CalcSumOther();
            ChangeCur();

            ReDraw();
            // -1 sends every wave, not just one band's.
            SentWaveChan(-1);

        }

        protected override void GetSame() { }

        /// <summary>
        /// 第一次产生滤波器波形类;
        /// </summary>
        protected override void InitSumWave()
        {
            // The SumWave object is created once and then reconfigured on later calls, so
            // references held to it stay valid.
            if (sumWave == null)
            {
                sumWave = new SumWave();
            }
            sumWave.EnSum = true;
            // One band wave is set up per grid band, CountFt + CountFD in total, in the same order
            // as TimeIndex.
            sumWave.Set(chanPara.CountFt + chanPara.CountFD, chmax, chan, pw, null, eo);
            sumWave.SetWaveBase();
            sumWave.WaveBase.CalcGain("EQ");

            for (int i = 0; i < chanPara.CountFt; i++)
            {
                // IIR bands need their coefficients from CalcAB at the current SampleRate before
                // their gain curve can be taken. FIR descriptions go straight to CalcGain.
                DspAlgorithm.CalcAB(chanPara.FtArry[i], SampleRate);
                sumWave.WaveFt[i].CalcGain(chanPara.FtArry[i]);
            }
            for (int i = 0; i < chanPara.CountFD; i++)
            {
                sumWave.WaveFt[chanPara.CountFt + i].CalcGain(chanPara.FdArry[i]);
            }
        }
        /// <summary>
        /// 根据sumWave.WaveFt[..]的增益，重新计算通道总增益；
        /// </summary>
        protected override void CalcSumCurrent()
        {
            sumWave.CalcSum();
        }
        /// <summary>
        /// 计算其它通道增益，这些增益和频率有关；
        /// </summary>
        protected override void CalcSumOther()
        {
            // The current channel is skipped because CalcSumCurrent has already summed it. Only
            // the other channels' totals are rebuilt here.
            for (int i = 0; i < sumWave.WaveCh.Count; i++)
            {
                if (i != chan)
                {
                    sumWave.WaveCh[i].CalcSumChan();
                }
            }
        }
        #region 过去类之型；
        /// <summary>
        /// 向主窗口索取一个值；
        /// </summary>
        /// <returns></returns>
        private object GetPast()
        {
            // MessageEvent is invoked synchronously, so a handler can fill msg.value before it is
            // read. With no subscriber, or no answer, the result is null.
            UserMessage.P2P src = new UserMessage.P2P(MsgSource);
            UserMessage.OneValueMessage<object> msg = new UserMessage.OneValueMessage<object>(null);
            MessageEvent?.Invoke(src, UserMessage.MSG_TYPE.PAST_REQUEST, msg);
            return msg.value;
        }
        protected override void SetRest(EventSource es, float val)
        {
            if (this.InvokeRequired)///如果这里InvokeRequired为真，说明当前是工作者线程
            {
                DelegateFloat D = new DelegateFloat(SetRest);
                Invoke(D, es, val);
                return;
            }

            // A reset also clears bypass and re-sends the full gain block before the bands are
            // restored.
            sumWave.Bypass = false;
            UpdataBtnBypass();
            group.UpdataGain(dest, 0, chan, GainOp.OpAll__);

            //恢复到中性状态；
            TimeIndex = -1;
            int t;
        
            //这是复位的默认值；
            float[] org_Freq = { 32, 50, 80, 125, 200, 320, 500, 800 };

           // Each band is made current through TimeIndex because ChangeDelIIR reads it. The grid
           // is refreshed first, and then coefficients, curves and the device copy are rebuilt for
           // that band.
           for (t = 0; t < chanPara.CountFt; t++)
           {
                TimeIndex = t;
                Filter f = chanPara.FtArry[t];
                f.Reset();
                // The band at t = 2, for example, gets org_Freq[2] = 80.
                if (t < org_Freq.Length) f.f0 = org_Freq[t];
                // Every IIR band resets to the same Q together with its own frequency from
                // org_Freq; a band past its eight entries (CountFt 10 in a DSP-X design) keeps
                // the 1000 Hz of Reset.
                f.q = 1.732f;            //某某原版的设置，响应均匀；
                ChangeDelIIR();
                DspAlgorithm.CalcAB(f, SampleRate);
                sumWave.WaveFt[TimeIndex].CalcGain(f);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
                group.UpdataFilter(dest, 0, chan, TimeIndex);
            }
            // FIR descriptions go back to their own Reset values, and only the gain cell in their
            // column is redrawn.
            for (t = 0; t < chanPara.CountFD; t++)
            {
                TimeIndex = chanPara.CountFt + t;
                FirDescribe fd = chanPara.FdArry[t];
                fd.Reset();
                ChangeDelFirDescribe();
                sumWave.WaveFt[TimeIndex].CalcGain(fd);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
                group.UpdataFilter(dest, 0, chan, TimeIndex);
            }

            // One signal after the loop is enough to recompute FIR coefficients for all reset
            // bands on the worker thread.
            AutoEvent.Set();

            CalcSumCurrent();
            // Clearing the selection makes ChangeCur set the cursor count to 0, which hides the
            // cursor.
            TimeIndex = -1;
            ChangeCur();

            ReDraw();
            // A change marked Msg came from another source and is not broadcast again, which
            // keeps linked views from echoing messages back and forth. Other sources notify
            // asynchronously through BeginInvoke.
            if (es != EventSource.Msg)
            {
                UserMessage.TwoValueMessage<int, float> msg = new UserMessage.TwoValueMessage<int, float>(chan, val);
                UserMessage.P2P src = new UserMessage.P2P(MsgSource);
                MessageEvent?.BeginInvoke(src, UserMessage.MSG_TYPE.PEQ_REST, msg, null, null);

            }
            // Sends all waves, since every band changed.
            SentWaveChan(-1);
        }

        protected override void SetEnab(EventSource es, float val)
        {
            if (this.InvokeRequired)///如果这里InvokeRequired为真，说明当前是工作者线程
            {
                DelegateFloat D = new DelegateFloat(SetEnab);
                Invoke(D, es, val);
                return;
            }
            // Only the lowest bit of val is used. For example, 1 and 3 enable the band, while 0
            // and 2 disable it.
            byte b1 = (byte)((int)(val) & 1);
            // i is negative for IIR bands and is only used once TimeIndex has passed the IIR
            // range.
            int i = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                return;
            }
            else if (TimeIndex < chanPara.CountFt)
            {
                // The header cell colour is set by the caller (DgvFilter_CellClick) or by
                // ChangeDelIIR. This method changes the data and the curve.
                chanPara.FtArry[TimeIndex].enable = b1;
            }
            else if (i < chanPara.CountFD)
            {
                chanPara.FdArry[i].enable = b1;
            }
            else
            {
                return;
            }
            GetCurve();
        }

        protected override void SetCode(EventSource es, float val)
        {
            if (this.InvokeRequired)///如果这里InvokeRequired为真，说明当前是工作者线程
            {
                DelegateFloat D = new DelegateFloat(SetCode);
                Invoke(D, es, val);
                return;
            }

            // Only IIR bands carry a type code, so a FIR selection returns without any change.
            int i = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                return;
            }
            else if (TimeIndex < chanPara.CountFt)
            {
                chanPara.FtArry[TimeIndex].code = (ushort)val;
            }
            else
            {
                return;
            }
            // A new type can change the allowed ranges, so limits are refetched before the curve
            // is rebuilt.
            GetLimit();
            GetCurve();
            if (es != EventSource.Msg)
            {
                // An IIR index passes through unchanged, and a higher index is encoded as a
                // negative number. For example, TimeIndex 9 with CountFt 8 gives -2.
                int filtIndex = TimeIndex < chanPara.CountFt ? TimeIndex : -TimeIndex - 1 + chanPara.CountFt;
                UserMessage.ThreeValueMessage<int, int, float> msg = new UserMessage.ThreeValueMessage<int, int, float>(chan, filtIndex, val);
                UserMessage.P2P src = new UserMessage.P2P(MsgSource);
                MessageEvent?.BeginInvoke(src, UserMessage.MSG_TYPE.PEQ_FTCO, msg, null, null);
            }
        }

        protected override void SetFreq(EventSource es, float val)
        {
            if (this.InvokeRequired)///如果这里InvokeRequired为真，说明当前是工作者线程
            {
                DelegateFloat D = new DelegateFloat(SetFreq);
                Invoke(D, es, val);
                return;
            }

            int i = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                return;
            }
            else if (TimeIndex < chanPara.CountFt)
            {
                Filter f = chanPara.FtArry[TimeIndex];
                // An unchanged value returns early, skipping the curve rebuild and the device
                // update. This also makes a repeated call from CellEndEdit cost nothing.
                if (f.f0 == val)
                {
                    return;
                }
                f.f0 = val;
            }
            else if (i < chanPara.CountFD)
            {
                FirDescribe f = chanPara.FdArry[i];
                if (f.f0 == val)
                {
                    return;
                }
                f.f0 = val;
            }
            else
            {
                return;
            }
            GetCurve();
        }

        protected override void SetQSlp(EventSource es, float val)
        {
            if (this.InvokeRequired)///如果这里InvokeRequired为真，说明当前是工作者线程
            {
                DelegateFloat D = new DelegateFloat(SetQSlp);
                Invoke(D, es, val);
                return;
            }

            // i < 0 means an IIR band. FIR descriptions have no Q or slope, so they return.
            int i = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                return;
            }
            else if (i < 0)
            {
                Filter f = chanPara.FtArry[TimeIndex];
                if (f.SlopeOrQ == val)
                {
                    return;
                }
                f.SlopeOrQ = val;
            }
            else
            {
                return;
            }
            GetCurve();
        }
        protected override void SetGain(EventSource es, float val)
        {
            if (this.InvokeRequired)///如果这里InvokeRequired为真，说明当前是工作者线程
            {
                DelegateFloat D = new DelegateFloat(SetGain);
                Invoke(D, es, val);
                return;
            }
            // The value is clamped to the selected band's limits before the equality test. For
            // example, with a maximum of 12, both 15 and 12 become 12, and the call returns early
            // if the band already has 12.
            if (val > ftLimit.gain.max) { val = ftLimit.gain.max; }
            if (val < ftLimit.gain.min) { val = ftLimit.gain.min; }

            int i = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                return;
            }
            else if (i < 0)
            {
                Filter f = chanPara.FtArry[TimeIndex];
                if (f.gain == val)
                {
                    return;
                }
                f.gain = val;
            }
            else if (i < chanPara.CountFD)
            {
                FirDescribe f = chanPara.FdArry[i];
                if (f.gain == val)
                {
                    return;
                }
                f.gain = val;
            }
            else
            {
                return;
            }
            GetCurve();
        }
        protected override void SetFirHn(EventSource es, Double[] val)
        {
        }

        protected override void SetPast(EventSource es, object val)
        {
            if (this.InvokeRequired)///如果这里InvokeRequired为真，说明当前是工作者线程
            {
                CallBackArry D = new CallBackArry(SetPast);
                Invoke(D, es, val);
                return;
            }

            if (val == null) { return; }
            // An exact type match is required, so null or any other object type is ignored
            // silently.
            if (val.GetType() != chanPara.GetType()) { return; }
            string str1, str2;
            // The two strings returned by SetGainAndPEQ are joined and shown in one box only when
            // at least one is non-empty.
            chanPara.SetGainAndPEQ(val as ChanPara, out str1, out str2);
            str2 = str1 + str2;
            if (!string.IsNullOrEmpty(str2)) { MessageBoxEx.Show(str2); }
            ParaUpdata();
            SentWaveChan(-1);
            // After a paste, the gain block, every band and the FIR set are all pushed, because
            // any of them may differ.
            group.UpdataGain(dest, 0, chan, GainOp.OpAll__);
            // TimeIndex is used as the loop counter because group.UpdataFilter is given the band
            // index. It is reset to -1 afterwards, which leaves no band selected.
            for (TimeIndex = 0; TimeIndex < chanPara.CountFt + chanPara.CountFD; TimeIndex++)
            {
                group.UpdataFilter(dest, 0, chan, TimeIndex);
            }
            group.UpdataFir(dest, 0, chan, 1);
            TimeIndex = -1;
        }
        protected override void SetPastPEQ(EventSource es, object val)
        {
            if (this.InvokeRequired)///如果这里InvokeRequired为真，说明当前是工作者线程
            {
                CallBackArry D = new CallBackArry(SetPastPEQ);
                Invoke(D, es, val);
                return;
            }

            if (val == null) { return; }
            if (val.GetType() != chanPara.GetType()) { return; }
            string str1, str2;
            // Like SetPast, but only the PEQ part is taken, so the gain block is not re-sent.
            chanPara.SetPEQ(val as ChanPara, out str1, out str2);
            str2 = str1 + str2;
            if (!string.IsNullOrEmpty(str2)) { MessageBoxEx.Show(str2); }
            ParaUpdata();
            SentWaveChan(-1);
            for (TimeIndex = 0; TimeIndex < chanPara.CountFt + chanPara.CountFD; TimeIndex++)
            {
                group.UpdataFilter(dest, 0, chan, TimeIndex);
            }
            group.UpdataFir(dest, 0, chan, 1);
            TimeIndex = -1;
        }
        #endregion
        protected override void DgvFilter_Init()
        {
            DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
            dataGridViewCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle.Font = new Font("微软雅黑", 9F);
            dataGridViewCellStyle.BackColor = SyveTro.UserColor.DspxPageBack;
            dataGridViewCellStyle.ForeColor = Color.Black;
            dataGridViewCellStyle.SelectionBackColor = SyveTro.UserColor.DspxPageBack;
            dataGridViewCellStyle.SelectionForeColor = Color.Black;
            dataGridViewCellStyle.WrapMode = DataGridViewTriState.True;
            dgvFilter.EditMode = DataGridViewEditMode.EditProgrammatically;

            // The grid needs one label column plus one column per band. Existing columns are
            // reused, and extra ones are never removed.
            int colIndex = chanPara.CountFt + chanPara.CountFD;
            while (dgvFilter.Columns.Count < colIndex + 1)
            {
                dgvFilter.Columns.AddRange(new DataGridViewColumn[] { new DataGridViewTextBoxColumn
                {DefaultCellStyle = dataGridViewCellStyle,Resizable = DataGridViewTriState.False,SortMode = DataGridViewColumnSortMode.NotSortable,Width = 65,} });
            }
            // Rows are added only on the first call, which keeps repeated initialisation from
            // stacking rows.
            if (dgvFilter.Rows.Count == 0) { dgvFilter.Rows.Add(5); }

            dgvFilter.Rows[0].Cells[0].Value = "";
            dgvFilter.Rows[1].Cells[0].Value = "FREQ";
            dgvFilter.Rows[2].Cells[0].Value = "Gain";
            dgvFilter.Rows[3].Cells[0].Value = "Q";
            dgvFilter.Rows[4].Cells[0].Value = "TYPE";

            dgvFilter.Columns[0].DefaultCellStyle.Font = new Font("微软雅黑", 9F);
            dgvFilter.Columns[0].DefaultCellStyle.BackColor = SyveTro.UserColor.DspxPageBack;
            dgvFilter.Columns[0].DefaultCellStyle.ForeColor = Color.Black;
            dgvFilter.Columns[0].DefaultCellStyle.SelectionBackColor = SyveTro.UserColor.DspxPageBack;
            dgvFilter.Columns[0].DefaultCellStyle.SelectionForeColor = Color.Black;

            // The IIR type cells offer only these two filter names.
            object[] comboxItems = { FilterName.GetName(FilterCode.NONE_), FilterName.GetName(FilterCode.PEQ__) };
            // The loop drives TimeIndex because ChangeDelIIR and ChangeDelFirDescribe read it. It
            // exits one past the last band, which the Set*, GetCurve, GetLimit, ChangeCur and
            // Contr_Move methods treat as no selection.
            for (TimeIndex = 0; TimeIndex < chanPara.CountFt + chanPara.CountFD; TimeIndex++)
            {
                dgvFilter.Rows[0].Cells[TimeIndex + 1].ReadOnly = true;
                dgvFilter.Rows[0].Cells[TimeIndex + 1].Style.ForeColor = Color.LightGray;
                dgvFilter.Rows[0].Cells[TimeIndex + 1].Style.SelectionForeColor = Color.LightGray;

                if (TimeIndex < chanPara.CountFt)
                {
                    DataGridViewComboBoxCell cbc = new DataGridViewComboBoxCell();
                    cbc.Items.AddRange(comboxItems);
                    // The TYPE cell is replaced with a combo box, so a type change arrives as a
                    // name that DgvFilter_CellValueChanged converts back to a code.
                    dgvFilter.Rows[4].Cells[TimeIndex + 1] = cbc;
                    dgvFilter.Rows[0].Cells[TimeIndex + 1].Value = string.Format("IIR {0}", TimeIndex + 1);
                    ChangeDelIIR();
                }
                else
                {
                    // The last FIR column is labelled "AIR COMP", and the others are numbered from
                    // 1. For example, with CountFt 8 and CountFD 2, column 9 is "FIR 1" and column
                    // 10 is "AIR COMP".
                    dgvFilter.Rows[0].Cells[TimeIndex + 1].Value = ((TimeIndex + 1) == chanPara.CountFt + chanPara.CountFD) ? "AIR COMP" : string.Format("FIR {0}", TimeIndex - chanPara.CountFt + 1);
                    dgvFilter.Rows[1].Cells[TimeIndex + 1].Value = chanPara.FdArry[TimeIndex - chanPara.CountFt].f0.ToString() ?? "";
                    // A FIR frequency is written only here and is shown read-only in dark grey.
                    // ChangeDelFirDescribe never rewrites it.
                    dgvFilter.Rows[1].Cells[TimeIndex + 1].ReadOnly = true;
                    dgvFilter.Rows[1].Cells[TimeIndex + 1].Style.BackColor
                        = dgvFilter.Rows[1].Cells[TimeIndex + 1].Style.SelectionBackColor = Color.DarkGray;
                    dgvFilter.Rows[1].Cells[TimeIndex + 1].Style.ForeColor
                        = dgvFilter.Rows[1].Cells[TimeIndex + 1].Style.SelectionForeColor = Color.Black;

                    dgvFilter.Rows[3].Cells[TimeIndex + 1].ReadOnly = true;
                    dgvFilter.Rows[4].Cells[TimeIndex + 1].ReadOnly = true;

                    dgvFilter.Rows[3].Cells[TimeIndex + 1].Value = "";
                    dgvFilter.Rows[4].Cells[TimeIndex + 1].Value = "";
                    ChangeDelFirDescribe();
                }
            }

            dgvFilter.Width = 893;
            // The height fits exactly five rows plus 2 px for the border.
            dgvFilter.Height = dgvFilter.RowTemplate.Height * 5 + 2;

            // Handlers are removed before they are added, so calling Init again does not subscribe
            // them twice. Removing a handler that was never added has no effect.
            dgvFilter.KeyDown -= new KeyEventHandler(DgvFilter_KeyDown);
            dgvFilter.CellClick -= new DataGridViewCellEventHandler(DgvFilter_CellClick);
            dgvFilter.CellValueChanged -= new DataGridViewCellEventHandler(DgvFilter_CellValueChanged);
            dgvFilter.EditingControlShowing -= new DataGridViewEditingControlShowingEventHandler(DgvFilter_EditingControlShowing);
            dgvFilter.KeyDown += new KeyEventHandler(DgvFilter_KeyDown);
            dgvFilter.CellClick += new DataGridViewCellEventHandler(DgvFilter_CellClick);
            dgvFilter.CellValueChanged += new DataGridViewCellEventHandler(DgvFilter_CellValueChanged);
            dgvFilter.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(DgvFilter_EditingControlShowing);
            // Set last: until now, ChangeDelIIR and ChangeDelFirDescribe do not re-attach
            // CellValueChanged, so filling the grid cannot trigger the setters.
            InitEnd = true;
        }
        protected void DgvFilter_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header-row clicks (row -1) and the label column do nothing.
            if (e.RowIndex < 0) { return; }
            if (e.ColumnIndex <= 0) { return; } //名称列，不动作；
            // The band is selected before anything else, because SetEnab and the value setters act
            // on TimeIndex, not on the clicked column.
            SetIndex(EventSource.First_, e.ColumnIndex - 1);
            if (e.RowIndex == 0)
            {
                int nen = 0;
                if (e.ColumnIndex - 1 < chanPara.CountFt)
                {
                    int i = e.ColumnIndex - 1;
                    // Flips the stored flag. A band that was enabled (1) becomes 0 and is painted
                    // the lighter grey 102, while an enabled band shows the darker 51.
                    nen = chanPara.FtArry[i].enable ^ 1;
                    dgvFilter.Rows[0].Cells[e.ColumnIndex].Style.BackColor
                        = dgvFilter.Rows[0].Cells[e.ColumnIndex].Style.SelectionBackColor = (nen == 0) ? System.Drawing.Color.FromArgb(102, 102, 102) : System.Drawing.Color.FromArgb(51, 51, 51);
                }
                else if (e.ColumnIndex - 1 - chanPara.CountFt < chanPara.CountFD)
                {
                    int i = e.ColumnIndex - 1 - chanPara.CountFt;
                    nen = chanPara.FdArry[i].enable ^ 1;
                    dgvFilter.Rows[0].Cells[e.ColumnIndex].Style.BackColor
                        = dgvFilter.Rows[0].Cells[e.ColumnIndex].Style.SelectionBackColor = (nen == 0) ? System.Drawing.Color.FromArgb(102, 102, 102) : System.Drawing.Color.FromArgb(51, 51, 51);

                }
                SetEnab(EventSource.First_, (float)nen);
            }
            else
            {
                // Clicks on the other rows open the editor at once.
                dgvFilter.BeginEdit(true);
            }
        }

        protected void DgvFilter_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            System.Console.WriteLine(string.Format("Cell[{0},{1}] ValueChanged, Value: {2}", e.RowIndex, e.ColumnIndex,
    dgvFilter.Rows[e.RowIndex].Cells[e.ColumnIndex].FormattedValue));

            // index is used only to read the old value. The setters still act on TimeIndex, which
            // CellClick has already set to this column.
            int index = e.ColumnIndex - 1;
            if (e.ColumnIndex <= 0) { return; } //名称列，不动作；
            if (e.RowIndex <= 0) { return; }//第一行，在单击中动作；

            // This is null when the cell is not in text-edit mode (for example, the combo box
            // row), so every write to the editor is guarded.
            TextBox tb = dgvFilter.EditingControl as TextBox;
            bool isCan;
            float val;
            isCan = float.TryParse(dgvFilter.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), out val);
            bool okk = false;
            if (e.RowIndex == 1)
            {
                // The old value comes from FtArry or FdArry depending on which side of CountFt the
                // column falls.
                float valOld = (index < chanPara.CountFt) ? chanPara.FtArry[index].f0 : chanPara.FdArry[index - chanPara.CountFt].f0;
                if (!isCan)
                {
                    // Unparsable input is reverted: the editor text is set back to the stored
                    // value, and no setter is called.
                    okk = true;
                    val = valOld;
                }
                else
                {
                    // An out-of-range value is clamped and still applied. For example, with
                    // ftLimit.fa.max at 20000, typing 30000 sets 20000 and shows it in the editor.
                    if (val < ftLimit.fa.min) { okk = true; val = ftLimit.fa.min; }
                    if (val > ftLimit.fa.max) { okk = true; val = ftLimit.fa.max; }
                    // The setter runs only on a real change, so re-typing the same number does
                    // nothing.
                    if (val != valOld)
                    {
                        SetFreq(EventSource.First_, val);
                    }
                }
                if (okk)
                {
                    if (tb != null) { tb.Text = string.Format("{0}", val); tb.SelectAll(); }
                    return;
                }
            }
            else if (e.RowIndex == 2)
            {
                float valOld = (index < chanPara.CountFt) ? chanPara.FtArry[index].gain : chanPara.FdArry[index - chanPara.CountFt].gain;
                if (!isCan)
                {
                    okk = true;
                    val = valOld;
                }
                else
                {
                    if (val < ftLimit.gain.min) { okk = true; val = ftLimit.gain.min; }
                    if (val > ftLimit.gain.max) { okk = true; val = ftLimit.gain.max; }
                    if (val != valOld)
                    {
                        SetGain(EventSource.First_, val);
                    }
                }
                if (okk)
                {
                    // The gain is shown with one decimal to match the format used by ChangeDelIIR.
                    if (tb != null) { tb.Text = string.Format("{0:F1}", val); tb.SelectAll(); }
                    return;
                }
            }
            else if (e.RowIndex == 3)
            {
                // FIR columns have no Q, so the old value is 0.
                float valOld = (index < chanPara.CountFt) ? chanPara.FtArry[index].SlopeOrQ : 0;
                if (!isCan)
                {
                    // For a FIR column, unparsable text is left alone rather than rewritten,
                    // because that cell is read-only and blank.
                    okk = (index < chanPara.CountFt);
                    val = valOld;
                }
                else
                {
                    if (val < ftLimit.sa.min) { okk = true; val = ftLimit.sa.min; }
                    if (val > ftLimit.sa.max) { okk = true; val = ftLimit.sa.max; }
                    if (val != valOld)
                    {
                        SetQSlp(EventSource.First_, val);
                    }
                }
                if (okk)
                {
                    if (tb != null) { tb.Text = string.Format("{0:F2}", val); tb.SelectAll(); }
                    return;
                }
            }
            else if (e.RowIndex == 4)
            {
                if (index < chanPara.CountFt)
                {
                    // The combo box shows a name, which is mapped back to a filter code before
                    // being passed as a float.
                    float v = (int)FilterName.NameToCode(dgvFilter.Rows[e.RowIndex].Cells[e.ColumnIndex].FormattedValue.ToString());
                    SetCode(EventSource.First_, v);
                    return;
                }
            }
        }
        protected void DgvFilter_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            System.Console.WriteLine(string.Format("Cell[{0},{1}] EndEdit, Value: {2}", e.RowIndex, e.ColumnIndex, dgvFilter.Rows[e.RowIndex].Cells[e.ColumnIndex].Value));

            DataGridViewCell dgvc = dgvFilter.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (e.RowIndex <= 0) { return; } //第一行，在单击中动作；
            if (e.ColumnIndex <= 0) { return; } //名称列，不动作；
            bool isCan;
            float value;
            isCan = float.TryParse(dgvc.Value.ToString(), out value);

            
            // Each setter is re-run only when the text parses. The setters' equal-value checks
            // make a repeat of an already applied value a no-op.
            if (e.RowIndex == 1 && isCan)
            {
                SetIndex(EventSource.First_, e.ColumnIndex - 1);
                SetFreq(EventSource.First_, value);
            }
            if (e.RowIndex == 2 && isCan)
            {
                SetIndex(EventSource.First_, e.ColumnIndex - 1);
                SetGain(EventSource.First_, value);
            }
            if (e.RowIndex == 3 && isCan)
            {
                SetIndex(EventSource.First_, e.ColumnIndex - 1);
                SetQSlp(EventSource.First_, value);
            }
        }
        #region 返回改变控制值;
        protected override void ChangeDelIIR()
        {
            int t1 = TimeIndex + 1;
            Filter ft = chanPara.FtArry[TimeIndex];
            // The handler is detached while cells are written, so these programmatic writes do not
            // re-enter the setters and loop.
            dgvFilter.CellValueChanged -= new DataGridViewCellEventHandler(DgvFilter_CellValueChanged);

            // The header colour shows the enable state: 102 grey when disabled and 51 when
            // enabled.
            dgvFilter.Rows[0].Cells[t1].Style.BackColor =
                    dgvFilter.Rows[0].Cells[t1].Style.SelectionBackColor = (ft.enable == 0) ?
                    System.Drawing.Color.FromArgb(102, 102, 102) : System.Drawing.Color.FromArgb(51, 51, 51);

            dgvFilter.Rows[1].Cells[t1].Value = ft.f0.ToString() ?? "";
            dgvFilter.Rows[2].Cells[t1].Value = string.Format("{0:F1}", ft.gain);
            dgvFilter.Rows[3].Cells[t1].Value = string.Format("{0:F2}", ft.SlopeOrQ);
            dgvFilter.Rows[4].Cells[t1].Value = ft.GetName();

            // While the constructor fills the grid no cell is current yet under Mono, which makes
            // the first cell current only once the grid is shown.
            if (dgvFilter.CurrentCell?.ColumnIndex == t1)
            {
                // An open editor keeps its own text, so it is rewritten here. Otherwise the editor
                // would show the old value and put it back when editing ends.
                TextBox tb = dgvFilter.EditingControl as TextBox;
                if (tb != null)
                {
                    if (dgvFilter.CurrentCell.RowIndex == 1)
                    {
                        tb.Text = ft.f0.ToString() ?? "";
                    }
                    if (dgvFilter.CurrentCell.RowIndex == 2)
                    {
                        tb.Text = string.Format("{0:F1}", ft.gain);
                    }
                    if (dgvFilter.CurrentCell.RowIndex == 3)
                    {
                        tb.Text = string.Format("{0:F2}", ft.SlopeOrQ);
                    }
                    tb.SelectAll();
                }
            }
            // The handler is re-attached only once initialisation has finished, which keeps the
            // grid quiet while DgvFilter_Init fills it.
            if (InitEnd)
            {
                dgvFilter.CellValueChanged += new DataGridViewCellEventHandler(DgvFilter_CellValueChanged);
            }

        }
        protected override void ChangeDelFirDescribe()
        {
            int t1 = TimeIndex + 1;
            int t2 = TimeIndex - chanPara.CountFt;
            FirDescribe diff = chanPara.FdArry[t2];

            dgvFilter.CellValueChanged -= new DataGridViewCellEventHandler(DgvFilter_CellValueChanged);

            dgvFilter.Rows[0].Cells[t1].Style.BackColor =
                    dgvFilter.Rows[0].Cells[t1].Style.SelectionBackColor = (diff.enable == 0) ?
                    System.Drawing.Color.FromArgb(102, 102, 102) : System.Drawing.Color.FromArgb(51, 51, 51);

            // Only the gain and header colour change for a FIR description, and the frequency
            // stays as DgvFilter_Init wrote it.
            dgvFilter.Rows[2].Cells[t1].Value = string.Format("{0:F1}", diff.gain);
            if (dgvFilter.CurrentCell?.ColumnIndex == t1)
            {
                TextBox tb = dgvFilter.EditingControl as TextBox;
                if (tb != null)
                {
                    if (dgvFilter.CurrentCell.RowIndex == 2)
                    {
                        tb.Text = string.Format("{0:F1}", diff.gain);
                    }
                    tb.SelectAll();
                }
            }
            if (InitEnd)
            {
                dgvFilter.CellValueChanged += new DataGridViewCellEventHandler(DgvFilter_CellValueChanged);
            }

        }
        #endregion
        /// <summary>
        /// 设置增益点总响应；
        /// </summary>
        protected override void ChangeCur()
        {
            int indextemp = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                // With no valid selection, the cursor count is set to 0, which hides the plot
                // cursor.
                sumWave.cursor.Count = 0; return;
            }
            if (indextemp < 0)
            {
                Filter ft = chanPara.FtArry[TimeIndex];
                // Places the cursor at the selected band's own point on the plot.
                sumWave.GetOrg(ref ft);
            }
            else if (indextemp < chanPara.CountFD)
            {
                FirDescribe f = chanPara.FdArry[indextemp];
                sumWave.GetOrg(ref f);
            }
            else { sumWave.cursor.Count = 0; return; }
        }
        protected override void GetLimit()
        {
            int indextemp = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                return;
            }
            if (indextemp < 0)
            {
                // Loads the selected band's ranges into the shared ftLimit, which SetGain and the
                // grid handlers then clamp against.
                chanPara.FtArry[TimeIndex].GetParaLimit(ftLimit);                
            }
            else if (indextemp < chanPara.CountFD)
            {
                chanPara.FdArry[indextemp].GetParaLimit(ftLimit);
            }
            else { return; }
        }
        protected override void GetCurve()
        {
            int indextemp = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                return;
            }
            if (indextemp < 0)
            {
                // IIR path: coefficients are recomputed at SampleRate, then the band's gain and
                // curve are rebuilt in that order.
                Filter ft = chanPara.FtArry[TimeIndex];
                DspAlgorithm.CalcAB(ft, SampleRate);
                sumWave.WaveFt[TimeIndex].CalcGain(ft);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
            }
            else if (indextemp < chanPara.CountFD)
            {
                sumWave.WaveFt[TimeIndex].CalcGain(chanPara.FdArry[indextemp]);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
                // A FIR change wakes the worker, because the FIR coefficients depend on the whole
                // description set and are computed off the UI thread.
                AutoEvent.Set();
            }
            else { return; }
            // After the band, the order is: the sum, the cursor, the redraw, sending only this
            // band's wave, and finally pushing the band to group.
            sumWave.CalcSum();
            ChangeCur();
            ReDraw();
            SentWaveChan(TimeIndex);
            
            group.UpdataFilter(dest, 0, chan, TimeIndex);
        }
        #region 计算FIR;

        protected void FirFunc()
        {
            while (true)
            {
                // Blocks until a FIR band changes, then recomputes and pushes the FIR. The 25 ms
                // sleep limits how often this can run, and any Set made meanwhile keeps the event
                // signalled for one more pass.
                AutoEvent.WaitOne();
                CalcHn();
                group.UpdataFir(dest, 0, chan, 1);
                Thread.Sleep(25);
            }
        }
        private void CalcHn()
        {
            int p = sumWave.Count;
            DateTime t0 = DateTime.Now;
            // Runs on the worker thread and writes the coefficients straight into
            // chanPara.fir.HnDsp from the whole chanPara.
            FirAlgorithm.CalcHn(ref chanPara.fir.HnDsp, SampleRate, chanPara);
            DateTime t1 = DateTime.Now;
            // Newly computed coefficients switch the FIR block on if it was off.
            if (chanPara.fir.enable == 0)
            {
                chanPara.fir.enable = 1;
            }
            DateTime t2 = DateTime.Now;
            int t20 = (t1 - t0).Milliseconds;
            int t21 = (t2 - t1).Milliseconds;
            System.Console.WriteLine(string.Format("CalcHn use {0} mS, Gain use {1} mS", t20, t21));

            int c = TimeIndex;
            UserMessage.TwoValueMessage<int, Double[]> msg = new UserMessage.TwoValueMessage<int, double[]>(SampleRate, chanPara.fir.HnDsp);
            UserMessage.P2P P = new UserMessage.P2P(MsgSource);
            // Sends the sample rate and coefficient array asynchronously, so a viewer can display
            // the response without blocking the worker.
            MessageEvent?.BeginInvoke(P, UserMessage.MSG_TYPE.SHOW_FIR_HN, msg, null, null);


        }
        #endregion
        protected override void Contor_LeftMouseDown(object sender, MouseEventArgs e)
        {

            // A hit on the cursor handle takes priority and only redraws. The band selection does
            // not change.
            if (sumWave.Cursor_MouseDown_FindCursor(e))
            {
                ReDraw();
                return;
            }
            // Selects the band whose marker is under the pointer, and a result of -1 (no band hit)
            // leaves the selection unchanged.
            int p = sumWave.Cursor_MouseDown_FindFt(e);
            if (p == -1) { return; }
            SetIndex(EventSource.First_, p);
        }
        protected override void Contr_Move(object sender, MouseEventArgs e)
        {
            bool isneedrun = false;
            int indextemp = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                return;
            }
            if (indextemp < 0)
            {
                // The band is passed by ref so the drag writes straight into the parameter array.
                // The returned flag says whether anything changed.
                isneedrun = Contr_Move_IIR(e, ref chanPara.FtArry[TimeIndex]);
            }
            else if (indextemp < chanPara.CountFD)
            {
                isneedrun = Contr_Move_FirDescribe(e, ref chanPara.FdArry[indextemp]);
            }
            else { return; }
            // The curve is rebuilt and the band pushed only when the drag actually moved a value.
            if (isneedrun) { GetCurve(); }
        }


        #region 导入导出
        private void BtnExpt_Click(object sender, EventArgs e)
        {
            byte[] tag = null;
            ImExportBinary pe = new ImExportBinary();
            // Serialises this channel's parameters into tag and fills the block type, which is
            // then written by Export.
            ExportBlock.GetBytes((ChanPara)this.chanPara, chan, false, ref tag, ref pe.type);
            pe.tag = tag;
            pe.Export();

        }
        protected override void BtnImpt_Click(object sender, EventArgs e)
        {
            ImExportBinary binary = new ImExportBinary();
            // The expected block type is filled in before Import. A false result from Import ends
            // the handler.
            ExportBlock.GetType(chanPara, false, ref binary.type);
            if (!binary.Import()) { return; }
            byte[] tag = binary.tag;
        }

        #endregion
        #region 滤波器窗口所属值
        private void BtnCopy_Click(object sender, EventArgs e)
        {
            UserMessage.P2P p = new UserMessage.P2P(MsgSource);
            // Sends a clone rather than chanPara itself, so later edits on this page are not
            // carried into the copied data.
            MessageEvent?.Invoke(p, UserMessage.MSG_TYPE.COPY, new UserMessage.OneValueMessage<object>(chanPara.Clone()));
        }
        private void BtnPast_Click(object sender, EventArgs e)
        {
            UserMessage.P2P p = new UserMessage.P2P(MsgSource);
            UserMessage.OneValueMessage<int> msg = new UserMessage.OneValueMessage<int>(chan);
            // Sends only the channel number with PAST. The parameters are not passed in this
            // message.
            MessageEvent?.Invoke(p, UserMessage.MSG_TYPE.PAST, msg);
        }
        #endregion
    }

}
