/*
 * Hosts the editing window for one output-pre channel, where a single button index selects one of
 * four filter kinds in the channel parameters: IIR filters, FIR describe filters, an optional
 * contour and an optional factor, in that order. Edits arrive through the Set* overrides, are
 * moved onto the UI thread, and are written into the selected filter; GetCurve then recomputes
 * that filter's curve, redraws it and sends the slot to the group. Changes that affect FIR
 * coefficients set an AutoResetEvent. A background thread waits on it, recomputes the coefficients
 * with CalcHn and sends them with UpdataFir. TimeIndex holds the selected slot, and -1 means none.
 */
using System.Windows.Forms;
using System.Threading;
using SyveTro;
using System.Diagnostics;

namespace WindowsFormsDSP
{
    #region OutPre窗口
    /// <summary>
    /// Every method below uses the same slot layout. With CountFt = 8 and CountFD = 2, slots 0-7
    /// are FtArry, 8-9 are FdArry[0..1], 10 is Contour and 11 is Factor. Each method computes n =
    /// index - CountFt and branches on n &lt; 0, n &lt; CountFD, n == CountFD and n == CountFD + 1.
    /// </summary>
    public class FormGroupOutPre : FormGroup
    {
        #region 成员

        /// <summary>
        /// Same object as the base-class reference passed to the constructor, cast to GroupPre so
        /// its pre-specific members can be reached.
        /// </summary>
        protected GroupPre group;
        /// <summary>
        /// The group's prePara; every filter read and write in this window goes through it.
        /// </summary>
        protected OutPrePara chanPara;

        /// <summary>
        /// Runs FirFunc for the life of the window.
        /// </summary>
        protected Thread thread;
        /// <summary>
        /// Auto-reset, so each Set releases one wait. Several Sets made before the worker wakes
        /// collapse into a single recomputation.
        /// </summary>
        protected AutoResetEvent AutoEvent = new AutoResetEvent(false);
        /// <summary>
        /// Written on the UI thread when the form closes and read by the worker loop; volatile so
        /// the worker sees the new value.
        /// </summary>
        private volatile bool firStop = false;

        #endregion


        #region 构造函数

        /// <summary>
        /// The argument must really be a GroupPre, otherwise the explicit cast throws
        /// InvalidCastException.
        /// </summary>
        public FormGroupOutPre(ref GroupBass group)
        {
            fm = group;
            this.group = (GroupPre)group;
            dest = DestGrop.OutPre;
            MsgSource = group.MsgSource;
            this.Text = group.Ident;

            fn = this.group.chanPara;
            chanPara = this.group.prePara;

            // Runs after chanPara is assigned, because the refresh reads the channel parameters.
            ParaUpdata();

            Show();

            // The worker starts last, after the form is shown and the close handler is attached.
            thread = new Thread(FirFunc);
            // A background thread, so its pending wait on AutoEvent does not keep the process
            // alive.
            thread.IsBackground = true;
            // The flag is set before the event is released, so the woken worker sees firStop and
            // leaves the loop instead of recomputing.
            FormClosed += (s, e) => { firStop = true; AutoEvent.Set(); };
            thread.Start();
        }

        #endregion




        #region 初始化

        protected override void InitPanelFilter()
        {
            //Txt的滤波器数量
            int countText = chanPara.CountFt + chanPara.CountFD + (chanPara.Contour == null ? 0 : 1) + (chanPara.Factor == null ? 0 : 1);


            btnStore.Visible = true;
            // Contour and Factor each add a button only when present. For example, 8 IIR, 2 FD, a
            // contour and a null factor give 11 buttons.
            panelFilter.SetFilterNum(countText, false, false, false);
            panelFilter.SetFilterBtn(ButtonFilter_Click, ButtonFirlter_MouseMove);


            // Buttons are labelled from last to first, each taking its text and enabled state from
            // the filter in that slot.
            for (int n = panelFilter.CountBt - 1; n >= 0; n--)
            {
                ChangeBtnTextOrg(n);
            }
        }

        protected override void InitSumWave()
        {
            if (sumWave == null)
                sumWave = new SumWave();

            // Always reserves two trailing waves for Contour and Factor, whether or not they
            // exist, so wave indices line up with the slot layout.
            int num = chanPara.CountFt + chanPara.CountFD + 1 + 1;


            //曲线算法
            sumWave.EnSum = true;
            sumWave.EnPolygon = true;
            sumWave.Set(num, 1, chan, pw, null, eo);

            // Channel gain and delay are copied into the channel wave so the summed curve includes
            // them.
            sumWave.WaveCh[chan].AvGain_ = chanPara.gain.gain;
            sumWave.WaveCh[chan].AvDelay = chanPara.gain.delay;
            // Bypass holds only when the gain object is a GainBypass with a non-zero bypass field;
            // any other gain type clears it.
            sumWave.Bypass = sumWave.Bypass = chanPara.gain is GainBypass && ((GainBypass)chanPara.gain).bypass != 0;
            int index = 0;
            // Coefficients are computed at the current sample rate before each IIR wave computes
            // its gain.
            for (int n = 0; n < chanPara.CountFt; n++)
            {
                DspAlgorithm.CalcAB(chanPara.FtArry[n], SampleRate);
                sumWave.WaveFt[index + n].CalcGain(chanPara.FtArry[n]);

                chanPara.FtArry[index + n].occupy = false;
            }

            // FD waves start directly after the IIR slots.
            index = chanPara.CountFt;
            for (int n = 0; n < chanPara.CountFD; n++)
                sumWave.WaveFt[index + n].CalcGain(chanPara.FdArry[n]);

            // Contour takes the slot after the FD filters and Factor the one after that. A null
            // entry leaves its wave untouched.
            index = chanPara.CountFt + chanPara.CountFD;
            if (chanPara.Contour != null)
                sumWave.WaveFt[index].CalcGain(chanPara.Contour);
            if (chanPara.Factor != null)
                sumWave.WaveFt[index + 1].CalcGain(chanPara.Factor);


            //计算Hn
            if (chanPara.fir != null)
                CalcHn();
        }

        #endregion



        #region 数据更新

        /// <summary>
        /// Accepts pasted parameters only when their runtime type equals chanPara's; null or any
        /// other type is ignored.
        /// </summary>
        protected override void SetPast(EventSource es, object val)
        {
            //执行完Form.SetPast()后的操作
            if (InvokeRequired)
            {
                // Re-enters itself on the UI thread and returns, so everything below runs on the
                // control's thread.
                CallBackArry d = new CallBackArry(SetPast);
                Invoke(d, es, val);
                return;
            }


            //初始化
            if (val == null) return;

            //获取参数失败
            if (val.GetType() != chanPara.GetType()) return;


            //处理
            string text1, text2;
            // Both messages are joined and shown once, and only when the result is non-empty.
            chanPara.SetGainAndPEQ((ChanPara)val, out text1, out text2);
            text2 = text1 + text2;
            if (!string.IsNullOrEmpty(text2)) MessageBoxEx.Show(text2);

            ParaUpdata();
            // Sends the gain, then every filter slot to the group. TimeIndex walks from 0 to
            // CountBt - 1, so each slot is sent as if it were selected.
            group.UpdataGain(dest, 0, chan, GainOp.OpAll__);

            TimeIndex = 0;
            while (TimeIndex < panelFilter.CountBt)
            {
                group.UpdataFilter(dest, 0, chan, TimeIndex);
                ++TimeIndex;
            }

            // Wakes the worker so the FIR coefficients follow the pasted FD filters.
            AutoEvent.Set();

            // Leaves no filter selected once the sweep is done.
            TimeIndex = -1;
        }

        /// <summary>
        /// Same flow as SetPast, but copies only the PEQ part and does not wake the FIR worker.
        /// </summary>
        protected override void SetPastPEQ(EventSource es, object val)
        {
            //执行完Form.SetPastPEQ()后的操作
            if (InvokeRequired)
            {
                CallBackArry d = new CallBackArry(SetPastPEQ);
                Invoke(d, es, val);
                return;
            }


            //初始化
            if (val == null) return;

            //获取参数失败
            if (val.GetType() != chanPara.GetType()) return;


            //处理
            string text1, text2;
            chanPara.SetPEQ((ChanPara)val, out text1, out text2);
            text2 = text1 + text2;
            if (!string.IsNullOrEmpty(text2)) MessageBoxEx.Show(text2);

            ParaUpdata();
            group.UpdataGain(dest, 0, chan, GainOp.OpAll__);

            TimeIndex = 0;
            while (TimeIndex < panelFilter.CountBt)
            {
                group.UpdataFilter(dest, 0, chan, TimeIndex);
                ++TimeIndex;
            }

            TimeIndex = -1;
        }

        /// <summary>
        /// Restores defaults. Gain, delay and bypass are reset first; then every filter slot is
        /// reset, recomputed and sent to the group in slot order.
        /// </summary>
        protected override void SetRest(EventSource es, float val)
        {
            //执行完Form.SetRest()后的操作
            if (InvokeRequired)
            {
                DelegateFloat d = new DelegateFloat(SetRest);
                Invoke(d, es, val);
                return;
            }


            chanPara.gain.Reset();
            sumWave.WaveCh[chan].AvGain_ = 0;
            sumWave.WaveCh[chan].AvDelay = 0;
            sumWave.Bypass = false;


            UpdataGain();
            UpDataDelay();
            UpdataBtnMute();
            UpdataBtnPhase();
            ChangeBtnBypass();
            group.UpdataGain(dest, 0, chan, GainOp.OpAll__);



            TimeIndex = -1;
            int n = 0;
            int w = 0;
            // Default centre frequencies indexed by FtArry position, so FtArry[3] gets 125 Hz, and
            // every IIR filter gets a Q of 1.732.
            int[] fa = new int[8] { 32, 50, 80, 125, 200, 320, 500, 800 };
            //当前滤波器
            for (n = 0; n < chanPara.FtArry.Length; n++)
            {
                Filter fw = chanPara.FtArry[n];
                fw.Reset();
                fw.f0 = (float)(fa[n]);
                fw.q = 1.732f;
                ChangeBtnTextOrg(n);
                TimeIndex = n;
                // Coefficients are refreshed before the wave gain, in the same order used in
                // InitSumWave and GetCurve.
                DspAlgorithm.CalcAB(fw, SampleRate);
                sumWave.WaveFt[TimeIndex].CalcGain(fw);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
                group.UpdataFilter(dest, 0, chan, TimeIndex);
            }


            //DS滤波器
            for (n = 0; n < chanPara.CountFD; n++)
            {
                // FD slots are offset by CountFt, so FdArry[1] is slot 9 when CountFt is 8.
                TimeIndex = chanPara.CountFt + n;
                FirDescribe ft = chanPara.FdArry[n];
                ft.Reset();
                ChangeBtnTextOrg(TimeIndex);
                sumWave.WaveFt[TimeIndex].CalcGain(ft);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
                group.UpdataFilter(dest, 0, chan, TimeIndex);
            }


            //Contour/Factor
            {
                // The null-conditional resets skip an absent Contour or Factor; each slot is
                // updated only when its filter exists.
                chanPara.Contour?.Reset();
                chanPara.Factor?.Reset();
                n = chanPara.CountFt + chanPara.CountFD;
                if (chanPara.Contour != null)
                {
                    TimeIndex = n;
                    ChangeBtnTextOrg(n);
                    sumWave.WaveFt[n].CalcGain(chanPara.Contour);
                    sumWave.WaveFt[n].CalcCurveMage();
                    group.UpdataFilter(dest, 0, chan, n);
                }
                if (chanPara.Factor != null)
                {
                    TimeIndex = n + 1;
                    ChangeBtnTextOrg(n + 1);
                    sumWave.WaveFt[n + 1].CalcGain(chanPara.Factor);
                    sumWave.WaveFt[n + 1].CalcCurveMage();
                    group.UpdataFilter(dest, 0, chan, n + 1);
                }
            }




            // Wakes the FIR worker once the FD filters are reset, then rebuilds the summed curve
            // from every wave.
            AutoEvent.Set();
            sumWave.CalcSum();

            // Clears the selection, so the cursor, parameter panels and drawing show the overall
            // response.
            TimeIndex = -1;
            panelFilter.FocusBtn(TimeIndex);
            ChangeCur();
            ChangeDel();
            ReDraw();
        }

        /// <summary>
        /// Keeps only bit 0 of the value, so 1 and 3 enable and 2 disables. The bit goes to the
        /// selected slot; nothing happens when there is no selection or the index is past Factor.
        /// </summary>
        protected override void SetEnab(EventSource es, float val)
        {
            //执行完Form.SetEnab()后的操作
            if (InvokeRequired)
            {
                DelegateFloat d = new DelegateFloat(SetEnab);
                Invoke(d, es, val);
                return;
            }

            byte val_ = (byte)((int)val & 0x01);
            int n = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0) return;
            if (n < 0)
                chanPara.FtArry[TimeIndex].enable = val_;
            else if (n < chanPara.CountFD)
                chanPara.FdArry[n].enable = val_;
            else if (n == chanPara.CountFD)
                chanPara.Contour.enable = val_;
            else if (n == chanPara.CountFD + 1)
                chanPara.Factor.enable = val_;
            else
                return;

            // The checkbox mirrors the stored flag, then GetCurve relabels the button and
            // recomputes the response.
            btn_enable.Checked = val_ != 0;

            GetCurve();
        }

        /// <summary>
        /// Only IIR slots take a code; for FD, Contour or Factor the call does nothing. The float
        /// is converted to ushort.
        /// </summary>
        protected override void SetCode(EventSource es, float val)
        {
            //执行完Form.SetCode()后的操作
            if (InvokeRequired)
            {
                DelegateFloat d = new DelegateFloat(SetCode);
                Invoke(d, es, val);
                return;
            }


            int n = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0) return;
            if (n < 0)
                chanPara.FtArry[TimeIndex].code = (ushort)val;
            else
                return;

            // After the code changes, the limits are reloaded into the panels and the parameter
            // display is rebuilt before the curve is recomputed.
            GetLimit();
            ChangeDel();
            GetCurve();
        }

        /// <summary>
        /// Writes f0 of the selected IIR, FD or Contour filter; Factor and out-of-range slots are
        /// ignored. An unchanged value returns early, so no redraw or group update follows.
        /// </summary>
        protected override void SetFreq(EventSource es, float val)
        {
            //执行完Form.SetFreq()后的操作
            if (InvokeRequired)
            {
                DelegateFloat d = new DelegateFloat(SetFreq);
                Invoke(d, es, val);
                return;
            }


            int n = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0) return;

            if (n < 0)
            {
                Filter fw = chanPara.FtArry[TimeIndex];
                if (fw.f0 == val) return;
                fw.f0 = val;
            }
            else if (n < chanPara.CountFD)
            {
                FirDescribe ft = chanPara.FdArry[n];
                if (ft.f0 == val) return;
                ft.f0 = val;
            }
            else if (n == chanPara.CountFD)
            {
                FilterLFContour ft = chanPara.Contour;
                if (ft.f0 == val) return;
                ft.f0 = val;
            }
            else if (n == chanPara.CountFD + 1)
                return;
            else
                return;

            // When the source is First_, panelFreq is left as is; any other source pushes the new
            // value into the panel.
            if (es != EventSource.First_) panelFreq.Value = val;


            //数据更新
            GetCurve();
        }

        /// <summary>
        /// Slope or Q applies only to IIR slots; an equal value returns without recomputing.
        /// </summary>
        protected override void SetQSlp(EventSource es, float val)
        {
            //执行完Form.SetQSlp()后的操作
            if (InvokeRequired)
            {
                DelegateFloat d = new DelegateFloat(SetQSlp);
                Invoke(d, es, val);
                return;
            }


            int n = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0) return;

            if (n < 0)
            {
                Filter fw = chanPara.FtArry[TimeIndex];
                if (fw.SlopeOrQ == val) return;
                fw.SlopeOrQ = val;
            }
            else
                return;
            if (es != EventSource.First_) panelQSlp.Value = val;


            //数据更新
            GetCurve();
        }

        /// <summary>
        /// Clamps the value into the selected filter's limits from the last GetLimit call before
        /// using it. With a max of 12, a request of 15 becomes 12.
        /// </summary>
        protected override void SetGain(EventSource es, float val)
        {
            //执行完Form.SetGain()后的操作
            if (InvokeRequired)
            {
                DelegateFloat d = new DelegateFloat(SetGain);
                Invoke(d, es, val);
                return;
            }


            if (val > ftLimit.gain.max) val = ftLimit.gain.max;
            if (val < ftLimit.gain.min) val = ftLimit.gain.min;

            int n = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0) return;
            if (n < 0)
            {
                Filter fw = chanPara.FtArry[TimeIndex];
                if (fw.gain == val) return;
                fw.gain = val;
            }
            else if (n < chanPara.CountFD)
            {
                FirDescribe ft = chanPara.FdArry[n];
                if (ft.gain == val) return;
                ft.gain = val;
            }
            else if (n == chanPara.CountFD)
            {
                FilterLFContour ft = chanPara.Contour;
                if (ft.gain == val) return;
                ft.gain = val;
            }
            else if (n == chanPara.CountFD + 1)
            {
                FilterZoomFactor ft = chanPara.Factor;
                if (ft.gain == val) return;
                ft.gain = val;
            }
            else
                return;

            // Syncs the panel under the same First_ rule as SetFreq.
            if (es != EventSource.First_) panelGain.Value = val;

            GetCurve();
        }


        /// <summary>
        /// Blocks until AutoEvent is set and exits once firStop is set. Rounds where the channel
        /// has no FIR are skipped; otherwise the coefficients are recomputed and sent with
        /// UpdataFir. The 5 ms sleep spaces out consecutive sends.
        /// </summary>
        protected void FirFunc()
        {
            while (!firStop)
            {
                AutoEvent.WaitOne();
                if (firStop) break;
                if (chanPara.fir == null) continue;

                CalcHn();
                group.UpdataFir(dest, 0, chan, 1);
                Thread.Sleep(5);
            }
        }

        /// <summary>
        /// Fills chanPara.fir.HnDsp from the FD filters at the current sample rate and turns the
        /// FIR on if it was off. Runs on the worker thread and also from InitSumWave on the UI
        /// thread; both callers check first that fir is not null.
        /// </summary>
        protected void CalcHn()
        {
            int ncos = sumWave.Count;

            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            FirAlgorithm.CalcHn(ref chanPara.fir.HnDsp, SampleRate, chanPara.FdArry);
            stopwatch.Stop();

            if (chanPara.fir.enable == 0) chanPara.fir.enable = 1;
        }

        #endregion


        #region 图形控件

        /// <summary>
        /// Chooses the parameter-panel layout for the selected slot's type. With no selection or an
        /// index past Factor, all controls are hidden; the panel is refreshed in every case.
        /// </summary>
        protected override void ChangeDel()
        {
            int n = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
                ChangeDelAllHide();
            else if (n < 0)
                //IIR
                ChangeDelIIR();

            else if (n < chanPara.CountFD)
                ChangeDelFirDescribe(chanPara.FdArry[n]);

            else if (n == chanPara.CountFD)
                ChangeDelContour(chanPara.Contour);

            else if (n == chanPara.CountFD + 1)
                ChangeDelFactor(chanPara.Factor);

            else
                ChangeDelAllHide();


            ChangeDelRefresh();
        }

        /// <summary>
        /// Returns a name only for IIR slots; all other slots and no selection give an empty
        /// string.
        /// </summary>
        protected override string GetFilterName()
        {
            string tp = "";
            if (TimeIndex < 0) return tp;

            //IIR
            if (TimeIndex < chanPara.CountFt)
                return chanPara.FtArry[TimeIndex].GetName();


            return tp;
        }

        /// <summary>
        /// Sets a button's text and checked state from the filter at index. Negative indexes and
        /// indexes past Factor leave the buttons unchanged, and a button shows enabled only when
        /// enable is exactly 1.
        /// </summary>
        protected override void ChangeBtnTextOrg(int index)
        {
            int n = index - chanPara.CountFt;
            if (index < 0) return;
            if (n < 0)
            {
                Filter ft = chanPara.FtArry[index];
                panelFilter.SetBtn(index, ft.GetBtnText(), ft.enable == 1);
            }
            else if (n < chanPara.CountFD)
            {
                FirDescribe ft = chanPara.FdArry[n];
                panelFilter.SetBtn(index, ft.GetBtnText(), ft.enable == 1);
            }

            else if (n == chanPara.CountFD)
            {
                FilterLFContour ft = chanPara.Contour;
                panelFilter.SetBtn(index, ft.GetBtnText(), ft.enable == 1);
            }
            else if (n == chanPara.CountFD + 1)
            {
                FilterZoomFactor ft = chanPara.Factor;
                panelFilter.SetBtn(index, ft.GetBtnText(), ft.enable == 1);
            }

        }

        /// <summary>
        /// Loads the selected filter's handle positions into the sum-wave cursor through GetOrg.
        /// With no selection or an invalid slot, the cursor count is set to 0 so no handle is
        /// drawn.
        /// </summary>
        protected override void ChangeCur()
        {
            int n = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                sumWave.cursor.Count = 0;
            }
            else if (n < 0)
            {
                //IIR
                Filter fw = chanPara.FtArry[TimeIndex];
                sumWave.GetOrg(ref fw);
            }
            else if (n < chanPara.CountFD)
            {
                //Fir Describe
                FirDescribe ft = chanPara.FdArry[n];
                sumWave.GetOrg(ref ft);
            }
            else if (n == chanPara.CountFD)
            {
                FilterLFContour ft = chanPara.Contour;
                sumWave.GetOrg(ref ft);
            }
            else if (n == chanPara.CountFD + 1)
            {
                FilterZoomFactor ft = chanPara.Factor;
                sumWave.GetOrg(ref ft);
            }
            else
            {
                sumWave.cursor.Count = 0;
            }
        }
        #endregion




        /// <summary>
        /// Fills ftLimit from the selected filter and applies it to the three value panels. No
        /// selection or an invalid slot leaves ftLimit and the panels as they were.
        /// </summary>
        protected override void GetLimit()
        {
            int n = TimeIndex - chanPara.CountFt;

            if (TimeIndex < 0)
                return;

            //IIR
            if (n < 0)
                chanPara.FtArry[TimeIndex].GetParaLimit(ftLimit);

            //FIR Describe
            else if (n < chanPara.CountFD)
                chanPara.FdArry[n].GetParaLimit(ftLimit);

            else if (n == chanPara.CountFD)
                chanPara.Contour.GetParaLimit(ftLimit);

            else if (n == chanPara.CountFD + 1)
                chanPara.Factor.GetParaLimit(ftLimit);
            else
                return;

            // The frequency panel gets step 0, while the Q/slope and gain panels use the steps
            // from the limits.
            panelFreq.SetMaxMin(ftLimit.fa.max, ftLimit.fa.min, 0);
            panelQSlp.SetMaxMin(ftLimit.sa.max, ftLimit.sa.min, ftLimit.sa.step);
            panelGain.SetMaxMin(ftLimit.gain.max, ftLimit.gain.min, ftLimit.gain.step);
        }

        /// <summary>
        /// Recompute step after every edit: relabels the button, updates the selected wave, then
        /// rebuilds the sum, cursor and drawing and sends that slot to the group. No selection or
        /// an invalid slot stops after relabelling.
        /// </summary>
        protected override void GetCurve()
        {
            ChangeBtnTextOrg(TimeIndex);
            int n = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
                return;

            //IIR
            if (n < 0)
            {
                Filter fw = chanPara.FtArry[TimeIndex];
                // IIR coefficients are refreshed before CalcGain, as in InitSumWave.
                DspAlgorithm.CalcAB(fw, SampleRate);
                sumWave.WaveFt[TimeIndex].CalcGain(fw);
            }
            //FIR Describe
            else if (n < chanPara.CountFD)
            {
                sumWave.WaveFt[TimeIndex].CalcGain(chanPara.FdArry[n]);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
                // FD and Factor changes wake the FIR worker; Contour changes do not.
                AutoEvent.Set();
            }

            else if (n == chanPara.CountFD)
            {
                sumWave.WaveFt[TimeIndex].CalcGain(chanPara.Contour);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
            }

            else if (n == chanPara.CountFD + 1)
            {
                sumWave.WaveFt[TimeIndex].CalcGain(chanPara.Factor);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
                AutoEvent.Set();
            }
            else
                return;

            sumWave.WaveFt[TimeIndex].CalcCurveMage();
            sumWave.CalcSum();
            ChangeCur();
            ReDraw();
            group.UpdataFilter(dest, 0, chan, TimeIndex);
        }

        /// <summary>
        /// Mouse drags on the graph edit only IIR, Contour and Factor slots; FD slots and no
        /// selection are ignored. The helper reports whether the filter changed, and GetCurve runs
        /// only then.
        /// </summary>
        protected override void Contr_Move(object sender, MouseEventArgs e)
        {
            bool mod = false;
            int n = TimeIndex - chanPara.CountFt;

            if (TimeIndex < 0)
                return;
            //IIR
            else if (n < 0)
                mod = Contr_Move_IIR(e, ref chanPara.FtArry[TimeIndex]);

            else if (n == chanPara.CountFD)
                mod = Contr_Move_Contour(e, ref chanPara.Contour);

            else if (n == chanPara.CountFD + 1)
                mod = Contr_Move_Factor(e, ref chanPara.Factor);
            else
                return;


            if (mod) GetCurve();
        }

    }
    #endregion
}
