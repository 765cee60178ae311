/*
 * Hosts the morphing filter page, which edits two parameter sets on one channel: the LF Contour
 * (frequency and gain) and the Zoom Factor (one value shown as a ratio). Edits come from the
 * three-row grid or from dragging cursors on the plot pw. They are marshalled to the UI thread,
 * clamped to ftLimit, and written into chanPara for the set chosen by TimeIndex (0 Contour, 1
 * Factor, -1 none). GetCurve then recomputes and redraws the curves and sends the wave. Changes to
 * the Factor, and resets, signal AutoEvent so the background FirFunc thread recomputes the FIR
 * coefficients and pushes them to the group. chanPara is shared by both threads, and only the
 * constructor that takes a group starts that thread.
 */
#pragma warning disable SA1600, CA2211

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Morphing 滤波器参数页面。
    /// </summary>
    public class FormGroup_Morphing : FormGroup_FilterBase
    {
        /// <summary>
        /// FIR计算线程。
        /// </summary>
        protected System.Threading.Thread thread;

        /// <summary>
        /// 线程单次执行控制器。
        /// </summary>
        protected System.Threading.AutoResetEvent AutoEvent = new System.Threading.AutoResetEvent(false);

        /// <summary>
        /// 实例化对象。
        /// </summary>
        public FormGroup_Morphing()
        {
            // With TopLevel off, the form can be hosted as a child control and fill its container
            // instead of opening as its own window.
            TopLevel = false;
            Location = new Point(0, 0);
            ClientSize = new Size(1010, 590);
            FormBorderStyle = FormBorderStyle.None;
            this.Dock = DockStyle.Fill;
            InitializeComponent();

            // Routes the plot's mouse events to the inherited handlers, the same hookup the other
            // constructor performs.
            pw.MouseDown += this.Contr_MouseDown;
            pw.MouseMove += this.Contr_MouseMove;
            pw.MouseUp += this.Contr_MouseUp;
            pw.YLEn = false;
            pw.YREn = false;
            // -1 means no parameter set is selected, so SetFreq, SetGain, SetEnab and Contr_Move
            // do nothing until a column or cursor is picked.
            TimeIndex = -1;
            enReDraw = true;
            ReDraw();
            Show();
        }

        /// <summary>
        /// 实例化对象。
        /// </summary>
        /// <param name="g">联动组号。</param>
        /// <param name="parent">父控件。</param>
        public FormGroup_Morphing(ref GroupPre_and_Out g, Control parent)
        {
            TopLevel = false;
            // The size is copied from the host before InitializeComponent, so the first layout
            // pass starts at the host's size rather than a fixed one.
            this.Parent = parent;
            ClientSize = parent.Size;
            FormBorderStyle = FormBorderStyle.None;
            this.Dock = DockStyle.Fill;
            Location = new Point(0, 0);
            InitializeComponent();

            pw.MouseDown += this.Contr_MouseDown;
            pw.MouseMove += this.Contr_MouseMove;
            pw.MouseUp += this.Contr_MouseUp;
            // Fixes the left axis range at -36 to 36, a span of 72, even though YLEn is switched
            // off just below.
            pw.YLMax = 36;
            pw.YLMin = -36;
            pw.YLEn = false;
            pw.YREn = false;
            // MsgSource tags every P2P message this page sends, including PAST_REQUEST, PEQ_REST,
            // SHOW_FIR_HN, COPY and PAST.
            MsgSource = UserMessage.MsgSource.Array;
            // group is assigned before ParaUpdata and the first ReDraw run, so both see the group
            // that was passed in.
            this.group = g;
            ParaUpdata();

            enReDraw = true;
            ReDraw();
            Show();

            // The thread sleeps in FirFunc until AutoEvent is set. Because it is a background
            // thread, it does not keep the process alive when the UI closes.
            thread = new System.Threading.Thread(this.FirFunc);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 设置联动组号。
        /// </summary>
        /// <param name="g">联动组号。</param>
        public void SetGroup(GroupPre_and_Out g)
        {
            // chanPara is switched to the group's prePara and both grid columns are refreshed from
            // it. The curves and FIR coefficients are not recomputed here.
            group = g;
            chanPara = group.prePara;
            ChangeDelContour();
            ChangeDelFactor();
        }

        /// <summary>
        /// 根据窗体尺寸 调整控件位置。
        /// </summary>
        protected override void ControlUpdata()
        {
            // Layout touches controls, so a call from another thread is re-run on the UI thread
            // through Invoke and the original call returns.
            if (this.InvokeRequired)
            {
                CallBackPara cp = ControlUpdata;
                this.Invoke(cp);
                return;
            }

            // 控件规格
            Size sz1 = new Size(33, 30);
            Size sz2 = new Size(21, 20);

            // 间距 控件高度
            int x0 = 5;
            int y0 = 5;
            // y1 is the height of the strip above the plot that holds the grid. The plot starts at
            // y1 and gets the rest of the height minus a 5 px bottom margin, so a 1010x590 client
            // gives a 1010x495 plot at (0, 90).
            int y1 = 90;

            // 调整控件位置
            pw.Set(new Point(0, y1), ClientSize - new Size(0, 5 + y1), sz1, sz2);
            btnF.Location = new Point(x0, 130);
            btnG.Location = new Point(x0, 155);
            btnQ.Location = new Point(x0, 180);
            btnBypass.Location = new Point(x0, 230);
            // The reset button stays anchored 20 px above the plot's bottom edge, wherever the
            // plot ends after resizing.
            btnReset.Location = new Point(x0, pw.Bottom - 20 - btnReset.Height);

            // The F/G/Q, export and view buttons are hidden because this page is edited only
            // through the grid and the plot.
            btnF.Visible = false;
            btnG.Visible = false;
            btnQ.Visible = false;
            // The label is placed at the plot's vertical middle, since >>1 halves the height. For
            // a 495 px plot that gives y = 90 + 247 = 337. It is then restyled as an "SPL" caption
            // on the plot background.
            labelDelay.Location = new Point(x0, y1 + (pw.Height >> 1));
            labelDelay.BackColor = pw.BackColor;
            labelDelay.ForeColor = Color.FromArgb(0x4C, 0x4C, 0x4C);
            labelDelay.Text = "SPL";
            labelDelay.Font = new System.Drawing.Font("微软雅黑", 8);
            btnExpt.Visible = false;
            btnViewSet.Visible = false;
            btnViewOption.Visible = false;

            // Limits are only reloaded while a set is selected. With -1, ftLimit keeps whatever
            // GetLimit last filled.
            if (TimeIndex >= 0)
            {
                GetLimit();
            }

            // Centres the grid horizontally and vertically inside the 90 px strip. With a width of
            // 1010 and a grid width of 362, x is (1010 - 362) / 2 = 324.
            x0 = (ClientSize.Width - dgvFilter.Width) / 2;
            y0 = (y1 - dgvFilter.Height) / 2;
            dgvFilter.Location = new Point(x0, y0);


            // Each wave's magnitude curve is recomputed for the new plot size first. Then the
            // current channel is summed, then the other channels, then the cursors are placed, and
            // only then is the plot drawn. Each step uses the results of the one before it.
            sumWave.WaveBase.CalcCurveMage();
            for (int i = 0; i < sumWave.WaveFt.Count; i++)
            {
                sumWave.WaveFt[i].CalcCurveMage();
            }

            CalcSumCurrent();
            CalcSumOther();
            ChangeCur();
            ReDraw();
        }

        /// <summary>
        /// 设置相似系数判断当前页面命令是否来自联动命令。
        /// </summary>
        protected override void GetSame()
        {
        }

        /// <summary>
        /// 初始化波形控制对象。
        /// </summary>
        protected override void InitSumWave()
        {
            // sumWave is created only once, but it is reconfigured on every call. WaveFt[0] is the
            // single filter wave, and its gain is built from both the Contour and the Factor.
            if (sumWave == null)
            {
                sumWave = new SumWave();
            }

            sumWave.EnSum = true;
            sumWave.EnPolygon = false;
            sumWave.Set(1, chmax, chan, pw, null, eo);
            sumWave.SetWaveBase();
            sumWave.WaveBase.CalcGain("ArrayMorphing");
            sumWave.WaveFt[0].CalcGain(chanPara.Contour, chanPara.Factor);
        }

        /// <summary>
        /// 计算显示曲线叠加值。
        /// </summary>
        protected override void CalcSumCurrent()//计算叠加曲线
        {
            sumWave.CalcSum();
        }

        /// <summary>
        /// 更新其他通道 叠加曲线。
        /// </summary>
        protected override void CalcSumOther()
        {
            // 重新计算其他通道的Wave
            for (int i = 0; i < sumWave.WaveCh.Count; i++)
            {
                // The current channel is skipped here because CalcSumCurrent already sums it
                // through sumWave.CalcSum.
                if (i == chan)
                {
                    continue;
                }

                sumWave.WaveCh[i].CalcSumChan();
            }
        }

        /// <summary>
        /// 向其他页面请求历史记忆参数(由PAM_Contol.GroupBorad to  ProductBoard to CardGrid to ProductGrid to call  CardPage  FormGroup)。
        /// </summary>
        /// <returns>历史记忆参数副本拷贝。</returns>
        private object GetPast()
        {
            // Sends PAST_REQUEST with an empty holder through a synchronous delegate call, so any
            // subscriber must fill val.value before Invoke returns. If there is no subscriber, or
            // none fills it, the result is null.
            UserMessage.P2P p2p = new UserMessage.P2P(this.MsgSource);
            UserMessage.OneValueMessage<object> val = new UserMessage.OneValueMessage<object>(null);
            MessageEvent?.Invoke(p2p, UserMessage.MSG_TYPE.PAST_REQUEST, val);
            return val.value;
        }

        /// <summary>
        /// 恢复Filter 参数初值。
        /// </summary>
        /// <param name="es">事件来源。</param>
        /// <param name="val">Filter数量。</param>
        protected override void SetRest(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                // Marshals to the UI thread, because the reset rewrites grid cells and redraws the
                // plot.
                DelegateFloat df = SetRest;
                Invoke(df, es, val);
                return;
            }

            // The order is: bypass off, the button updated, the group gain refreshed, then each
            // parameter set reset followed by a refresh of its grid column. The columns are
            // refreshed before the curves are recomputed.
            sumWave.Bypass = false;
            UpdataBtnBypass();
            group.UpdataGain(dest, 0, chan, GainOp.OpAll__);
            TimeIndex = -1;
            chanPara.Contour.Reset();
            ChangeDelContour();
            chanPara.Factor.Reset();
            ChangeDelFactor();

            // Wakes the FIR thread so the coefficients are rebuilt from the reset parameters. A
            // reset does not go through GetCurve, which only signals when the Factor is selected.
            this.AutoEvent.Set();
            sumWave.WaveFt[0].CalcGain(chanPara.Contour, chanPara.Factor);
            CalcSumCurrent();
            TimeIndex = -1;
            ChangeCur();
            ReDraw();

            // Only a reset that starts on this page (First_) is broadcast as PEQ_REST with the
            // channel and count. The delegate's BeginInvoke call does not wait for the receivers.
            if (es == EventSource.First_)
            {
                var v = new UserMessage.TwoValueMessage<int, float>(chan, val);
                var p = new UserMessage.P2P(this.MsgSource);
                MessageEvent?.BeginInvoke(p, UserMessage.MSG_TYPE.PEQ_REST, v, null, null);
            }

            // The channel wave is sent last, after the curves reflect the reset values.
            SentWaveChan();
        }

        /// <summary>
        /// 设置FIR是否直通 。
        /// </summary>
        /// <param name="es">事件来源。</param>
        /// <param name="val">0—直通，1—滤波。</param>
        protected override void SetEnab(EventSource es, float val)
        {
            uint e1;
            if (this.InvokeRequired)
            {
                DelegateFloat df = SetEnab;
                Invoke(df, es, val);
                return;
            }

            // Keeps only the lowest bit of the integer value, so 1 and 3 give 1 while 0 and 2 give
            // 0. The flag goes to whichever set TimeIndex selects, and nothing happens with no
            // selection.
            e1 = (uint)((int)val & 1);
            if (TimeIndex == 0)
            {
                chanPara.Contour.enable = (byte)e1;
            }
            else if (TimeIndex == 1)
            {
                chanPara.Factor.enable = (byte)e1;
            }
            else
            {
                return;
            }

            // GetCurve redraws and, when the Factor is selected, also wakes the FIR thread.
            GetCurve();
        }

        /// <summary>
        /// 设置Filter 系数 code 弃用。
        /// </summary>
        /// <param name="es">事件来源。</param>
        /// <param name="val">Filter 系数 code 。</param>
        protected override void SetCode(EventSource es, float val)
        {
        }

        /// <summary>
        /// 设置PEQ  f。
        /// </summary>
        /// <param name="es">事件来源。</param>
        /// <param name="val">FIR f。</param>
        protected override void SetFreq(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat df = SetFreq;
                Invoke(df, es, val);
                return;
            }

            // Only the Contour has a frequency, so calls made while the Factor is selected are
            // ignored. An unchanged value returns early, which skips the redraw and resend.
            if (TimeIndex == 0)
            {
                var t = chanPara.Contour;
                if (t.f0 == val)
                {
                    return;
                }

                t.f0 = val;
            }
            else
            {
                return;
            }

            GetCurve();
        }

        /// <summary>
        /// 设置FIR  slope 弃用。
        /// </summary>
        /// <param name="es">事件来源。</param>
        /// <param name="val">FIR值x 3。</param>
        protected override void SetQSlp(EventSource es, float val)
        {
        }

        /// <summary>
        /// 设置Filter Gain 。
        /// </summary>
        /// <param name="es">事件来源。</param>
        /// <param name="val">FIR g。</param>
        protected override void SetGain(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat df = SetGain;
                Invoke(df, es, val);
                return;
            }

            // The value is clamped before the selection check, so ftLimit must already hold the
            // selected set's limits from GetLimit. For example, with a gain maximum of 12, an
            // input of 15 is stored as 12.
            if (val > ftLimit.gain.max)
            {
                val = ftLimit.gain.max;
            }

            if (val < ftLimit.gain.min)
            {
                val = ftLimit.gain.min;
            }

            // With no set selected, the clamped value is discarded.
            if (TimeIndex < 0)
            {
                return;
            }

            if (TimeIndex == 0)
            {
                var t = chanPara.Contour;
                if (t.gain == val)
                {
                    return;
                }

                t.gain = val;
            }
            else if (TimeIndex == 1)
            {
                var t = chanPara.Factor;
                if (t.gain == val)
                {
                    return;
                }

                t.gain = val;
            }
            else
            {
                return;
            }

            GetCurve();
        }

        /// <summary>
        /// 设置指定Filter Hn 系数表。
        /// </summary>
        /// <param name="es">事件来源。</param>
        /// <param name="val">FIR系数hn。</param>
        protected override void SetFirHn(EventSource es, double[] val)
        {
        }

        /// <summary>
        /// 在组态界面中载入新参数场景。
        /// </summary>
        /// <param name="es">事件来源。</param>
        /// <param name="val">模块参数。</param>
        protected override void SetPast(EventSource es, object val)
        {
            if (this.InvokeRequired)
            {
                CallBackArry cb = this.SetPast;
                Invoke(cb, es, val);
                return;
            }

            // The incoming object must have exactly chanPara's runtime type. GetType equality also
            // rejects subclasses, and a mismatch returns silently.
            if (val == null)
            {
                return;
            }

            var v = val.GetType();
            var s = chanPara.GetType();
            if (v != s)
            {
                return;
            }

            // The two warning strings from SetGainAndPEQ are joined and shown in a single box only
            // when at least one is non-empty.
            chanPara.SetGainAndPEQ(val as ChanPara, out string ts1, out string ts2);
            var ts0 = ts1 + ts2;
            if (!string.IsNullOrEmpty(ts0))
            {
                MessageBoxEx.Show(ts0);
            }

            // After loading, the grid is refreshed, the wave is sent, and the group's gain and FIR
            // data are updated. The selection is cleared last, so the cursors start with nothing
            // selected.
            ParaUpdata();
            SentWaveChan();
            group.UpdataGain(dest, 0, chan, GainOp.OpAll__);
            group.UpdataFir(dest, 0, chan, 1);

            TimeIndex = -1;
        }

        /// <summary>
        /// 在组态界面中载入参数（FIR）。
        /// </summary>
        /// <param name="es">事件来源。</param>
        /// <param name="val">模块参数。</param>
        protected override void SetPastPEQ(EventSource es, object val)
        {
            if (this.InvokeRequired)
            {
                CallBackArry cb = this.SetPastPEQ;
                Invoke(cb, es, val);
                return;
            }

            if (val == null)
            {
                return;
            }

            var v = val.GetType();
            var s = chanPara.GetType();
            if (v != s)
            {
                return;
            }

            // Same flow as SetPast, except that only the PEQ part is copied, so the group's gain
            // is not updated.
            chanPara.SetPEQ(val as ChanPara, out string ts1, out string ts2);
            var ts = ts1 + ts2;
            if (!string.IsNullOrEmpty(ts))
            {
                MessageBoxEx.Show(ts);
            }

            ParaUpdata();
            SentWaveChan();
            group.UpdataFir(dest, 0, chan, 1);

            TimeIndex = -1;
        }

        /// <summary>
        /// 初始化 DataGridView 设置表格初值。
        /// </summary>
        protected override void DgvFilter_Init()
        {
            // One shared style is used for all new columns. It is editable only by code (see
            // BeginEdit in DgvFilter_CellClick), and selected cells keep the normal colours, so
            // the selection does not show.
            DataGridViewCellStyle cs = new DataGridViewCellStyle();
            cs.Alignment = DataGridViewContentAlignment.MiddleCenter;
            cs.Font = new System.Drawing.Font("微软雅黑", 9);
            cs.BackColor = SyveTro.UserColor.DspxPageBack;
            cs.ForeColor = Color.Black;
            cs.SelectionBackColor = SyveTro.UserColor.DspxPageBack;
            cs.SelectionForeColor = Color.Black;
            cs.WrapMode = DataGridViewTriState.True;

            dgvFilter.EditMode = DataGridViewEditMode.EditProgrammatically;
            // Columns and rows are added only when missing, so calling this again keeps a 3x3 grid
            // instead of growing it.
            while (dgvFilter.Columns.Count < 3)
            {
                dgvFilter.Columns.AddRange(
                    new DataGridViewColumn[]
                    {
                            new DataGridViewTextBoxColumn()
                            {
                                DefaultCellStyle = cs,
                                Resizable = DataGridViewTriState.False,
                                SortMode = DataGridViewColumnSortMode.NotSortable,
                                Width = 120,
                            },
                    });
            }

            if (dgvFilter.Rows.Count == 0)
            {
                dgvFilter.Rows.Add(3);
            }

            // Column 0 holds the row captions. Row 0 of columns 1 and 2 holds the read-only set
            // names, which DgvFilter_CellClick uses as enable toggles.
            dgvFilter.Rows[0].Cells[0].Value = "";
            dgvFilter.Rows[1].Cells[0].Value = "FREQ/RATIO";
            dgvFilter.Rows[2].Cells[0].Value = "Gain";
            dgvFilter.Columns[0].Width = 120;
            dgvFilter.Columns[0].DefaultCellStyle.Font = new System.Drawing.Font("微软雅黑", 9);
            dgvFilter.Columns[0].DefaultCellStyle.BackColor = SyveTro.UserColor.DspxPageBack;
            dgvFilter.Columns[0].DefaultCellStyle.ForeColor = Color.Black;
            dgvFilter.Columns[0].DefaultCellStyle.SelectionBackColor = SyveTro.UserColor.DspxPageBack;
            dgvFilter.Columns[0].DefaultCellStyle.SelectionForeColor = Color.Black;

            dgvFilter.Rows[0].Cells[1].Value = "LF Contour";
            dgvFilter.Rows[0].Cells[1].ReadOnly = true;
            dgvFilter.Rows[0].Cells[1].Style.ForeColor = dgvFilter.Rows[0].Cells[1].Style.SelectionForeColor = Color.LightGray;
            ChangeDelContour();

            dgvFilter.Rows[0].Cells[2].Value = "Zoom Factor";
            dgvFilter.Rows[0].Cells[2].ReadOnly = true;
            dgvFilter.Rows[0].Cells[2].Style.ForeColor = dgvFilter.Rows[0].Cells[2].Style.SelectionForeColor = Color.LightGray;

            // The Factor has only one value, which sits in the FREQ/RATIO row, so its Gain cell is
            // kept blank and read-only.
            dgvFilter.Rows[2].Cells[2].ReadOnly = true;
            dgvFilter.Rows[2].Cells[2].Value = "";
            ChangeDelFactor();

            // The width is three 120 px columns plus 2 px of border (362). The height is three
            // rows plus 2 px.
            dgvFilter.Width = 362;
            dgvFilter.Height = dgvFilter.RowTemplate.Height * 3 + 2;

            // Handlers are removed before being added, so repeated initialisation never attaches
            // them twice. Removing a handler that is not attached does nothing.
            dgvFilter.KeyDown -= this.DgvFilter_KeyDown;
            dgvFilter.CellClick -= this.DgvFilter_CellClick;
            dgvFilter.CellValueChanged -= this.DgvFilter_CellValueChanged;
            dgvFilter.EditingControlShowing -= this.DgvFilter_EditingControlShowing;

            dgvFilter.KeyDown += this.DgvFilter_KeyDown;
            dgvFilter.CellClick += DgvFilter_CellClick;
            dgvFilter.CellValueChanged += this.DgvFilter_CellValueChanged;
            dgvFilter.EditingControlShowing += this.DgvFilter_EditingControlShowing;

            // Until InitEnd is true, ChangeDelContour and ChangeDelFactor only detach
            // CellValueChanged. That is why the value writes earlier in this method did not reach
            // the setters.
            InitEnd = true;
        }

        /// <summary>
        /// 点击 DataGridView 响应点击。
        /// </summary>
        /// <param name="sender">对象。</param>
        /// <param name="e">事件。</param>
        protected void DgvFilter_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Column 0 is the caption column. Columns 1 and 2 map to filter index 0 (Contour) and
            // 1 (Factor), and SetIndex runs before SetEnab, which reads TimeIndex.
            if (e.ColumnIndex <= 0)
            {
                return;
            }

            SetIndex(EventSource.First_, e.ColumnIndex - 1);
            if (e.RowIndex == 0)
            {
                int val = 0;
                if (e.ColumnIndex == 1)
                {
                    // The toggle is the current flag XOR 1, so 1 becomes 0 and 0 becomes 1. The
                    // cell is painted at once: 0x66 grey means off and 0x33 means on.
                    val = chanPara.Contour.enable ^ 1;
                    dgvFilter.Rows[0].Cells[1].Style.BackColor = dgvFilter.Rows[0].Cells[1].Style.SelectionBackColor = val == 0 ? Color.FromArgb(0x66, 0x66, 0x66) : Color.FromArgb(0x33, 0x33, 0x33);
                }

                if (e.ColumnIndex == 2)
                {
                    val = chanPara.Factor.enable ^ 1;
                    dgvFilter.Rows[0].Cells[2].Style.BackColor = dgvFilter.Rows[0].Cells[2].Style.SelectionBackColor = val == 0 ? Color.FromArgb(0x66, 0x66, 0x66) : Color.FromArgb(0x33, 0x33, 0x33);
                }

                SetEnab(EventSource.First_, val);
                return;
            }

            // With EditProgrammatically, this call is the only way a value cell enters edit mode.
            dgvFilter.BeginEdit(true);
        }

        /// <summary>
        /// 响应 DataGridView 单元格值改变。
        /// </summary>
        /// <param name="sender">对象。</param>
        /// <param name="e">事件。</param>
        protected void DgvFilter_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            float v = 0;
            bool b = false;
            // Row 0 (names and toggles) and column 0 (captions) carry no values.
            if (e.RowIndex <= 0)
            {
                return;
            }

            if (e.ColumnIndex <= 0)
            {
                return;
            }

            TextBox tb;
            tb = dgvFilter.EditingControl as TextBox;
            // If the text does not parse, the cell falls back to the stored value. A parsed value
            // outside its limits is clamped. Either way b is set so the editor's text gets
            // rewritten.
            bool b1 = float.TryParse(dgvFilter.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), out v);
            if (e.ColumnIndex == 1 && e.RowIndex == 1)  // f
            {
                if (b1 == false)
                {
                    b = true;
                    v = chanPara.Contour.f0;
                }
                else
                {
                    // For example, with a frequency maximum of 500, typing 800 sets v to 500,
                    // calls SetFreq with 500, and writes "500" back into the editor.
                    if (v < ftLimit.fa.min)
                    {
                        b = true;
                        v = ftLimit.fa.min;
                    }

                    if (v > ftLimit.fa.max)
                    {
                        b = true;
                        v = ftLimit.fa.max;
                    }

                    // SetFreq is called only when the value really changes. It acts only while the
                    // Contour is selected, which DgvFilter_CellClick ensured before opening the
                    // editor.
                    if (v != chanPara.Contour.f0) // f
                    {
                        SetFreq(EventSource.First_, v);
                    }
                }

                if (b)
                {
                    if (tb != null)
                    {
                        tb.Text = string.Format("{0}", v);
                        tb.SelectAll();
                    }
                }
            }
            else if (e.ColumnIndex == 1 && e.RowIndex == 2)  // g
            {
                if (b1 == false)
                {
                    b = true;
                    v = chanPara.Contour.gain;
                }
                else
                {
                    if (v < ftLimit.gain.min)
                    {
                        b = true;
                        v = ftLimit.gain.min;
                    }

                    if (v > ftLimit.gain.max)
                    {
                        b = true;
                        v = ftLimit.gain.max;
                    }

                    if (v != chanPara.Contour.gain) // g
                    {
                        SetGain(EventSource.First_, v);
                    }
                }

                if (b)
                {
                    if (tb != null)
                    {
                        // The rewritten Contour gain uses one decimal, matching how
                        // ChangeDelContour displays it.
                        tb.Text = string.Format("{0:F1}", v);
                        tb.SelectAll();
                    }
                }
            }
            else
            {
                // Every remaining cell lands here. Since the Factor's Gain cell is read-only, in
                // practice this is the Factor value in row 1, which is written through SetGain
                // while TimeIndex is 1.
                if (b1 == false)
                {
                    b = true;
                    v = chanPara.Factor.gain;
                }
                else
                {
                    if (v < ftLimit.gain.min)
                    {
                        b = true;
                        v = ftLimit.gain.min;
                    }

                    if (v > ftLimit.gain.max)
                    {
                        b = true;
                        v = ftLimit.gain.max;
                    }

                    if (v != chanPara.Factor.gain) // g
                    {
                        SetGain(EventSource.First_, v);
                    }
                }

                if (b)
                {
                    if (tb != null)
                    {
                        // The Factor value is shown with two decimals, for example 1.5 as "1.50",
                        // matching ChangeDelFactor.
                        tb.Text = string.Format("{0:F2}", v);
                        tb.SelectAll();
                    }
                }
            }
        }

        /// <summary>
        /// 响应 DataGridView 结束编辑单元格事件。
        /// </summary>
        /// <param name="sender">对象。</param>
        /// <param name="e">事件。</param>
        protected void DgvFilter_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// 更改 Filter 选择参数。
        /// </summary>
        protected override void ChangeDelContour()
        {
            int index = 1;
            // The handler is detached while the cells are written, so these programmatic changes
            // do not loop back into the setters. It is re-attached only after initialisation has
            // finished.
            dgvFilter.CellValueChanged -= DgvFilter_CellValueChanged;
            dgvFilter.Rows[0].Cells[index].Style.BackColor = dgvFilter.Rows[0].Cells[index].Style.SelectionBackColor = chanPara.Contour.enable == 0 ? Color.FromArgb(0x66, 0x66, 0x66) : Color.FromArgb(0x33, 0x33, 0x33);
            dgvFilter.Rows[1].Cells[index].Value = chanPara.Contour.f0.ToString() ?? "";
            // The gain is shown with one decimal, for example -6.04 as "-6.0". f0 uses the default
            // float text.
            dgvFilter.Rows[2].Cells[index].Value = string.Format("{0:F1}", chanPara.Contour.gain);

            // If the cell is currently being edited, the edit box is updated too, because the box
            // keeps its own text and would otherwise commit a stale value. While the constructor
            // fills the grid no cell is current yet under Mono, which makes the first cell current
            // only once the grid is shown.
            if (dgvFilter.CurrentCell?.ColumnIndex == index)
            {
                TextBox v = dgvFilter.EditingControl as TextBox;
                if (v != null)
                {
                    if (dgvFilter.CurrentCell.RowIndex == 1)  // f
                    {
                        v.Text = chanPara.Contour.f0.ToString() ?? "";
                    }

                    if (dgvFilter.CurrentCell.RowIndex == 2)  // g
                    {
                        v.Text = string.Format("{0:F1}", chanPara.Contour.gain);
                    }

                    v.SelectAll();
                }
            }

            if (InitEnd)
            {
                dgvFilter.CellValueChanged += DgvFilter_CellValueChanged;
            }
        }

        /// <summary>
        /// 更改 factor 选择参数。
        /// </summary>
        protected override void ChangeDelFactor()
        {
            int index = 2;
            // Same pattern as ChangeDelContour for column 2. Only row 1 holds a value, namely
            // Factor.gain with two decimals.
            dgvFilter.CellValueChanged -= DgvFilter_CellValueChanged;
            dgvFilter.Rows[0].Cells[index].Style.BackColor = dgvFilter.Rows[0].Cells[index].Style.SelectionBackColor = chanPara.Factor.enable == 0 ? Color.FromArgb(0x66, 0x66, 0x66) : Color.FromArgb(0x33, 0x33, 0x33);
            dgvFilter.Rows[1].Cells[index].Value = string.Format("{0:F2}", chanPara.Factor.gain);

            if (dgvFilter.CurrentCell?.ColumnIndex == index)
            {
                TextBox v = dgvFilter.EditingControl as TextBox;
                if (v != null)
                {
                    if (dgvFilter.CurrentCell.RowIndex == 1)  // g
                    {
                        v.Text = string.Format("{0:F2}", chanPara.Factor.gain);
                    }

                    v.SelectAll();
                }
            }

            if (InitEnd)
            {
                dgvFilter.CellValueChanged += DgvFilter_CellValueChanged;
            }
        }

        /// <summary>
        /// 初始化fir 黄色标志曲线。
        /// </summary>
        protected override void ChangeCur()
        {
            // Passes both sets by reference, together with WaveFt[0]'s gain lookup, so the cursor
            // markers are positioned on the combined filter curve.
            sumWave.GetOrg(ref chanPara.Contour, ref chanPara.Factor, sumWave.WaveFt[0].GetGainAtLnF);
        }

        /// <summary>
        /// 设置 DataGridView  Filter 限制条件。
        /// </summary>
        protected override void GetLimit()
        {
            // The set selected by TimeIndex writes its own limits into ftLimit. With -1, the
            // previous limits remain.
            if (TimeIndex == 0)
            {
                chanPara.Contour.GetParaLimit(ftLimit);
            }

            if (TimeIndex == 1)
            {
                chanPara.Factor.GetParaLimit(ftLimit);
            }
        }

        /// <summary>
        /// 计算波形曲线集合，重新绘制曲线。
        /// </summary>
        protected override void GetCurve()
        {
            // Only the Factor feeds the FIR design (FirAlgorithm.CalcHn).
            if (TimeIndex == 1) this.AutoEvent.Set();
            // The order is: recompute the filter wave, sum the channel, place the cursors, redraw,
            // then send the wave. Each step uses the result of the one before it.
            sumWave.WaveFt[0].CalcGain(chanPara.Contour, chanPara.Factor);
            sumWave.CalcSum();
            ChangeCur();
            ReDraw();
            SentWaveChan();
        }

        /// <summary>
        /// FIR计算 线程函数。
        /// </summary>
        protected void FirFunc()
        {
            while (true)
            {
                // AutoResetEvent releases one wait per signal and then resets. Several Set calls
                // before the wait collapse into a single run, and a Set that arrives during a run
                // leaves one more run pending.
                AutoEvent.WaitOne();
                CalcHn();
                // Runs on this background thread, not on the UI thread.
                group.UpdataFir(dest, 0, chan, 1);
                // The 25 ms pause limits how often coefficients are recomputed during fast drags.
                System.Threading.Thread.Sleep(25);
            }
        }

        /// <summary>
        /// FIR计算 FIR对象FIR系数。
        /// </summary>
        private void CalcHn()
        {
            // The computation is timed with wall-clock time. TimeSpan.Milliseconds is the 0 to 999
            // millisecond component, not the total duration.
            var tStart = System.DateTime.Now;

            // The coefficients are written into chanPara.fir.HnDsp from SampleRate and the current
            // chanPara.
            FirAlgorithm.CalcHn(ref chanPara.fir.HnDsp, SampleRate, chanPara);

            var tEnd = System.DateTime.Now;
            var tFir = (tEnd - tStart).Milliseconds;
            // After the first computation the FIR stage is switched on, and later runs leave the
            // flag unchanged.
            if (chanPara.fir.enable == 0)
            {
                chanPara.fir.enable = 1;
            }

            Console.WriteLine(string.Format("CalcHn use {0} mS", tFir));

            // Sends SampleRate and the coefficient array as SHOW_FIR_HN. The delegate's
            // BeginInvoke call does not wait for the receivers.
            var v = new UserMessage.TwoValueMessage<int, double[]>(SampleRate, chanPara.fir.HnDsp);
            var p = new UserMessage.P2P(MsgSource);
            MessageEvent?.BeginInvoke(p, UserMessage.MSG_TYPE.SHOW_FIR_HN, v, null, null);
        }

        /// <summary>
        /// 鼠标定位到滤波参数。
        /// </summary>
        /// <param name="sender">对象。</param>
        /// <param name="e">事件。</param>
        protected override void Contor_LeftMouseDown(object sender, MouseEventArgs e)
        {
            int v;

            // When a cursor is hit, cursor numbers up to 4 select the Contour (0) and higher
            // numbers select the Factor (1). For example, cursor 3 gives 0 and cursor 5 gives 1.
            // Limits are reloaded only when the selection changes.
            if (sumWave.Cursor_MouseDown_FindCursor(e) == true)
            {
                v = sumWave.Number <= 4 ? 0 : 1;
                if (this.TimeIndex != v)
                {
                    this.TimeIndex = v;
                    GetLimit();
                }

                ReDraw();
                return;
            }

            // If no cursor is hit, the click is tested against the filter curves, and -1 means
            // nothing was hit.
            var v1 = sumWave.Cursor_MouseDown_FindFt(e);
            if (v1 == -1)
            {
                return;
            }

            SetIndex(EventSource.First_, v1);
        }

        /// <summary>
        /// 鼠标移动重绘曲线。
        /// </summary>
        /// <param name="sender">对象。</param>
        /// <param name="e">事件。</param>
        protected override void Contr_Move(object sender, MouseEventArgs e)
        {
            // Drags are ignored until a set is selected. The set is passed by reference so the
            // helper edits it in place, and a redraw happens only when the helper reports a
            // change.
            bool b = false;
            if (TimeIndex < 0)
            {
                return;
            }

            if (TimeIndex == 0)
            {
                b = Contr_Move_Contour(e, ref chanPara.Contour);
            }
            else if (TimeIndex == 1)
            {
                b = Contr_Move_Factor(e, ref chanPara.Factor);
            }
            else
            {
                return;
            }

            if (b)
            {
                GetCurve();
            }
        }

        /// <summary>
        /// 导出 当前通道参数。
        /// </summary>
        /// <param name="sender">对象。</param>
        /// <param name="e">事件。</param>
        private void BtnExpt_Click(object sender, EventArgs e)
        {
            byte[] v = null;
            ImExportBinary ei = new ImExportBinary();
            // ExportBlock fills both the byte array and the export type for this channel. The
            // bytes become the export tag before Export runs.
            ExportBlock.GetBytes(chanPara, chan, false, ref v, ref ei.type);
            ei.tag = v;
            ei.Export();
        }

        /// <summary>
        /// 导入 当前通道参数。
        /// </summary>
        /// <param name="sender">对象。</param>
        /// <param name="e">事件。</param>
        protected override void BtnImpt_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 复制当前通道参数。
        /// </summary>
        /// <param name="sender">对象。</param>
        /// <param name="e">事件。</param>
        private void BtnCopy_Click(object sender, EventArgs e)
        {
            UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
            // Sends a Clone of chanPara with the COPY message, through a synchronous delegate
            // call.
            MessageEvent?.Invoke(p2p, UserMessage.MSG_TYPE.COPY, new UserMessage.OneValueMessage<object>(chanPara.Clone()));
        }

        /// <summary>
        /// 粘贴通道参数。
        /// </summary>
        /// <param name="sender">对象。</param>
        /// <param name="e">事件。</param>
        private void BtnPast_Click(object sender, EventArgs e)
        {
            UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
            UserMessage.OneValueMessage<int> val = new UserMessage.OneValueMessage<int>(chan);
            // The PAST message carries only this page's channel number, not any parameter data.
            MessageEvent?.Invoke(p2p, UserMessage.MSG_TYPE.PAST, val);
        }
    }
}
