/*
 * Edits one channel's filter set for the IntEnv destination. The set is a bank of IIR filters, a
 * list of FIR descriptors and an optional LowCut filter, each shown as a button and a curve on a
 * frequency response graph. Every per-filter handler maps the selected button index TimeIndex onto
 * one of those three arrays and changes the parameter; GetCurve then recalculates that curve and
 * the sum, redraws, and sends the filter through group. FIR taps are not computed in the handlers:
 * they set AutoEvent, and a background thread running FirFunc recomputes the taps from all
 * descriptors and sends them. TimeIndex -1 means no filter is selected, and the handlers return
 * early then.
 */
using System;
using System.Windows.Forms;
using SOLLATIA;
using SyveTro;



namespace WindowsFormsDSP {
    public class FormGroupIntEnv : FormGroup {
        /// <summary>
        /// The group passed to the constructor, typed as GroupEnv; gain, filter and FIR data go to
        /// the device through it.
        /// </summary>
        protected GroupEnv group;
        /// <summary>
        /// The parameter set being edited; its FtArry, FdArry and LowCut supply the filter buttons
        /// in that order.
        /// </summary>
        protected EnvPara chanPara;
        /// <summary>
        /// Runs FirFunc for the life of the form; it is a background thread, so it does not keep
        /// the process alive.
        /// </summary>
        protected System.Threading.Thread thread;
        /// <summary>
        /// Starts unsignalled; each Set wakes FirFunc once, and several Sets made before it waits
        /// again collapse into one wake-up.
        /// </summary>
        protected System.Threading.AutoResetEvent AutoEvent =  new System.Threading.AutoResetEvent(false);
  

        /// <summary>
        /// Throws an InvalidCastException if group is not a GroupEnv. fn takes the group's
        /// chanPara, while this.chanPara takes envPara.
        /// </summary>
        public FormGroupIntEnv(ref GroupBass group) {
            fm = group;
            this.group = (GroupEnv)group;
            dest = DestGrop.IntEnv;
            MsgSource = group.MsgSource;
            this.Text = group.Ident;
            this.fn = this.group.chanPara;
            this.chanPara = this.group.envPara;

            ParaUpdata();
            this.Show();

            // The thread is started last, after chanPara is assigned, because FirFunc reads
            // chanPara through CalcHn.
            thread = new System.Threading.Thread(FirFunc);
            thread.IsBackground = true;
            thread.Start();
        }

 


        //继承的函数
        protected override void InitPanelFilter() {//初始化左下角的panelFilter
            // The store button is hidden on this form; the panel gets CountFt + CountFD filter
            // buttons plus a flag telling whether LowCut exists.
            this.btnStore.Visible = false;

            this.panelFilter.SetFilterNum(this.chanPara.CountFt + this.chanPara.CountFD, this.chanPara.LowCut != null,false,false);
            this.panelFilter.SetFilterBtn(ButtonFilter_Click, ButtonFirlter_MouseMove);

            // Fills each button's text and enabled state from its filter, walking from the last
            // index down to 0.
            for (int i = this.panelFilter.CountBt - 1; i >= 0; i--) {
                ChangeBtnTextOrg(i);
            }
        }

        protected override void InitSumWave() {//初始化频率响应图
            if (sumWave == null) {
                sumWave = new SumWave();
            }

            Int32 count = this.chanPara.CountFt + this.chanPara.CountFD + 1 + 1;//前面是滤波器，后面是HLC和gain两条曲线
            this.sumWave.EnSum = true;
            this.sumWave.EnPolygon = true; ;
            this.sumWave.Set(count, 1, chan,pw,null,eo);

            // The channel curve takes its average gain and delay from the gain block of chanPara.
            this.sumWave.WaveCh[this.chan].AvGain_ = this.chanPara.gain.gain;
            this.sumWave.WaveCh[this.chan].AvDelay = this.chanPara.gain.delay;

            // Bypass is true only when gain is a GainBypass whose bypass field is non-zero; any
            // other gain type gives false.
            this.sumWave.Bypass = this.sumWave.Bypass = (this.chanPara.gain as GainBypass) != null && (this.chanPara.gain as GainBypass).bypass != 0;

            // Each IIR filter has its coefficients recalculated at SampleRate before its response
            // curve is computed, and its occupy flag is cleared.
            for (int i = 0; i < this.chanPara.CountFt; i++) {
                DspAlgorithm.CalcAB(this.chanPara.FtArry[i], SampleRate);
                this.sumWave.WaveFt[i].CalcGain(this.chanPara.FtArry[i]);
                this.chanPara.FtArry[i].occupy = false;
            }

            for (int i = 0; i < this.chanPara.CountFD; i++) {
                // Descriptor i draws into curve slot CountFt + i, matching its button index.
                Int32 WaveFtIndex = this.chanPara.CountFt + i;
                this.sumWave.WaveFt[WaveFtIndex].CalcGain(this.chanPara.FdArry[i]);
            }
            // At start-up the FIR taps are computed here on the calling thread; later
            // recalculations go through FirFunc.
            this.CalcHn();

            if (this.chanPara.LowCut != null) {
                // LowCut takes the slot right after the descriptors, CountFt + CountFD.
                Int32 WaveFtIndex = this.chanPara.CountFt + this.chanPara.CountFD;
                DspAlgorithm.CalcAB(this.chanPara.LowCut, SampleRate);
                this.sumWave.WaveFt[WaveFtIndex].CalcHLCGain(this.chanPara.LowCut);
            }
        }

        protected override void SetPast(EventSource es, Object val) {
            // Calls from other threads are re-posted to the UI thread with Invoke and this call
            // returns, so the rest runs only on the UI thread.
            if (this.InvokeRequired) {
                CallBackArry d = new CallBackArry(this.SetPast);
                this.Invoke(d, es, val);
                return;
            }

            if (val == null) {//如果没有过去数据
                return;
            }
            // Pasted data is ignored unless its runtime type is exactly that of chanPara.
            if (val.GetType() != this.chanPara.GetType()) {
                return;
            }

            String res1, res2;
            // SetGainAndPEQ reports two message strings; they are joined and shown in one box only
            // when something was reported.
            this.chanPara.SetGainAndPEQ(val as ChanPara, out res1, out res2);
            res2 = res1 + res2;
            if (!String.IsNullOrEmpty(res2)) {
                MessageBoxEx.Show(res2);
            }


            ParaUpdata();
            // After the controls are refreshed, the full gain block is sent, and then every filter
            // slot.
            group.UpdataGain(dest, 0, chan, GainOp.OpAll__);

            // TimeIndex doubles as the loop counter from 0 to CountBt - 1, so it is set back to -1
            // afterwards to leave no filter selected.
            TimeIndex = 0;//更新滤波器固件数据
            while (TimeIndex < this.panelFilter.CountBt) {
                group.UpdataFilter(dest, 0, chan, TimeIndex);
                TimeIndex++;
            }

            // Wakes FirFunc so the FIR taps are rebuilt from the pasted descriptors and sent.
            AutoEvent.Set();
            TimeIndex = -1;
        }


        protected override void SetPastPEQ(EventSource es, Object val) {
            if (this.InvokeRequired) {
                CallBackArry d = new CallBackArry(this.SetPastPEQ);
                this.Invoke(d, es, val);
                return;
            }

            if (val == null) {//如果没有过去数据
                return;
            }
            if (val.GetType() != this.chanPara.GetType()) {
                return;
            }

            String res1, res2;
            // Same steps as SetPast except that the copy goes through SetPEQ and FirFunc is not
            // woken.
            this.chanPara.SetPEQ(val as ChanPara, out res1, out res2);
            res2 = res1 + res2;
            if (!String.IsNullOrEmpty(res2)) {
                MessageBoxEx.Show(res2);
            }

            ParaUpdata();
            group.UpdataGain(dest, 0, chan, GainOp.OpAll__);

            TimeIndex = 0;//更新滤波器固件数据
            while (TimeIndex < this.panelFilter.CountBt) {
                group.UpdataFilter(dest, 0, chan, TimeIndex);
                TimeIndex++;
            }

            TimeIndex = -1;
        }

        protected override void SetRest(EventSource es, float val) {
            if (this.InvokeRequired) {
                DelegateFloat d = new DelegateFloat(this.SetRest);
                this.Invoke(d, es, val);
                return;
            }

            // Resets the gain block and its controls and sends it, then resets every filter slot
            // and sends each one in turn, and finally clears the selection.
            this.chanPara.gain.Reset();
            this.sumWave.WaveCh[chan].AvGain_ = 0;
            this.sumWave.WaveCh[chan].AvDelay = 0;
            this.sumWave.Bypass = false;

            this.UpdataGain();
            this.UpDataDelay();
            this.UpdataBtnMute();
            this.UpdataBtnPhase();
            this.ChangeBtnBypass();

            group.UpdataGain(dest, 0, chan, GainOp.OpAll__);

            TimeIndex = -1;
            int i = 0;
            // IIR filter i is reset to centre frequency fa[i] and Q 1.732; for example, filter 3
            // gets 125.
            float[] fa = { 32, 50, 80, 125, 200, 320, 500, 800 };
            for (i = 0; i < this.chanPara.FtArry.Length; i++) {
                Filter ft = this.chanPara.FtArry[i];
                ft.Reset();
                ft.f0 = fa[i];
                ft.q = 1.732F;

                this.ChangeBtnTextOrg(i);
                // TimeIndex follows i so the curve calls and UpdataFilter address this slot.
                TimeIndex = i;
                DspAlgorithm.CalcAB(ft, SampleRate);
                this.sumWave.WaveFt[TimeIndex].CalcGain(ft);
                this.sumWave.WaveFt[TimeIndex].CalcCurveMage();
                group.UpdataFilter(dest, 0, chan, TimeIndex);
            }

            for (i = 0; i < this.chanPara.CountFD; i++) {
                // Descriptor slots continue after the IIR filters at CountFt + i.
                TimeIndex = this.chanPara.CountFt + i;

                FirDescribe fd = this.chanPara.FdArry[i];
                fd.Reset();

                this.ChangeBtnTextOrg(TimeIndex);
                this.sumWave.WaveFt[TimeIndex].CalcGain(fd);
                this.sumWave.WaveFt[TimeIndex].CalcCurveMage();
                group.UpdataFilter(dest, 0, chan, TimeIndex);
            }


            // A single wake of FirFunc after all descriptors are reset rebuilds the taps once.
            AutoEvent.Set();


            FilterHLC2 hlc = this.chanPara.LowCut;
            if (hlc != null) {
                hlc.enable = 0;
                hlc.code = 0;
                hlc.f0 = 1000;
                hlc.slope = 24;

                // After the descriptor loop i equals CountFD, so CountFt + i is the LowCut slot;
                // with 8 filters and 2 descriptors that is slot 10.
                this.ChangeBtnTextOrg(this.chanPara.CountFt + i);
                TimeIndex = this.chanPara.CountFt + i;

                DspAlgorithm.CalcAB(hlc, SampleRate);

                this.sumWave.WaveFt[TimeIndex].CalcHLCGain(hlc);
                this.sumWave.WaveFt[TimeIndex].CalcCurveMage();
                group.UpdataFilter(dest, 0, chan, TimeIndex);
            }

            // The summed response is rebuilt once, after every slot is reset.
            this.sumWave.CalcSum();

            // With TimeIndex -1, ChangeCur sets the cursor count to 0 and ChangeDel hides the
            // delay line.
            TimeIndex = -1;
            this.panelFilter.FocusBtn(TimeIndex);
            this.ChangeCur();
            this.ChangeDel();
            this.ReDraw();
        }

        protected override void SetEnab(EventSource es, float val) {
            if (this.InvokeRequired) {
                DelegateFloat d = new DelegateFloat(this.SetEnab);
                this.Invoke(d, es, val);
                return;

            }

            // Only the lowest bit is kept, so 1.0 and 3.0 enable and 0.0 and 2.0 disable.
            byte EnabValue = (byte)((Int32)val & 1);
            // Index counts from the first descriptor. With CountFt 8 and CountFD 2, TimeIndex 5
            // gives -3 (FtArry[5]), 9 gives 1 (FdArry[1]) and 10 gives 2, equal to CountFD, which
            // is LowCut.
            Int32 Index = TimeIndex - this.chanPara.CountFt;

            if (TimeIndex < 0) {
                return;
            }
            if (Index < 0) {
                this.chanPara.FtArry[TimeIndex].enable = EnabValue;
            } else if (Index < this.chanPara.CountFD) {
                this.chanPara.FdArry[Index].enable = EnabValue;
            } else if (Index == this.chanPara.CountFD) {
                this.chanPara.LowCut.enable = EnabValue;
            } else {
                return;
            }

            // The checkbox follows the new value, and GetCurve redraws and sends the filter.
            this.btn_enable.Checked = EnabValue != 0;

            this.GetCurve();
        }
        protected override void SetCode(EventSource es, float val) {
            if (this.InvokeRequired) {
                DelegateFloat d = new DelegateFloat(this.SetCode);
                this.Invoke(d, es, val);
                return;

            }

            // For a descriptor the branch changes nothing, but the limits, delay line and curve
            // below are still refreshed.
            Int32 Index = TimeIndex - this.chanPara.CountFt;
            if (TimeIndex < 0) {
                return;
            }

            if (Index < 0) {
                this.chanPara.FtArry[TimeIndex].code = (UInt16)val;
            } else if (Index < this.chanPara.CountFD) {
            } else if (Index == this.chanPara.CountFD) {
                this.chanPara.LowCut.code = (UInt16)val;
            } else {
                return;
            }

            // GetLimit loads the ranges for the selected filter into the three panels before the
            // delay line and curve are refreshed.
            this.GetLimit();
            this.ChangeDel();
            this.GetCurve();
        }
        protected override void SetFreq(EventSource es, float val) {
            if (this.InvokeRequired) {
                DelegateFloat d = new DelegateFloat(this.SetFreq);
                this.Invoke(d, es, val);
                return;
            }


            Int32 Index = TimeIndex - this.chanPara.CountFt;
            if (TimeIndex < 0) {
                return;
            }
            if (Index < 0) {
                Filter ft = this.chanPara.FtArry[TimeIndex];
                // An unchanged frequency returns at once, skipping the redraw and the device
                // update.
                if (ft.f0 == val) {
                    return;
                }
                ft.f0 = val;
            } else if (Index < this.chanPara.CountFD) {
                FirDescribe fd = this.chanPara.FdArry[Index];
                if (fd.f0 == val) {
                    return;
                }
                fd.f0 = val;
            } else if (Index == this.chanPara.CountFD) {
                FilterHLC2 hlc = this.chanPara.LowCut;
                if (hlc.f0 == val) {
                    return;
                }
                hlc.f0 = val;
            } else {
                return;
            }

            // Unless the event source is First_, the frequency panel is set to the new value.
            if (es != EventSource.First_) {
                this.panelFreq.Value = val;
            }
            this.GetCurve();
        }
        protected override void SetQSlp(EventSource es, float val) {
            if (this.InvokeRequired) {
                DelegateFloat d = new DelegateFloat(this.SetQSlp);
                this.Invoke(d, es, val);
                return;
            }

            Int32 Index = TimeIndex - this.chanPara.CountFt;
            if (TimeIndex < 0) {
                return;
            }
            if (Index < 0) {
                Filter ft = this.chanPara.FtArry[TimeIndex];
                if (ft.SlopeOrQ == val) {
                    return;
                }
                ft.SlopeOrQ = val;
            } else if (Index < this.chanPara.CountFD) {
                // Descriptors take no Q or slope here, so this returns without redrawing.
                return;
            } else if (Index == this.chanPara.CountFD) {
                FilterHLC2 hlc = this.chanPara.LowCut;
                if (hlc.slope == val) {
                    return;
                }

                hlc.slope = val;
            } else {
                return;
            }

            if (es != EventSource.First_) {
                this.panelQSlp.Value = val;
            }
            this.GetCurve();
        }
        protected override void SetGain(EventSource es, float val) {
            if (this.InvokeRequired) {
                DelegateFloat d = new DelegateFloat(this.SetGain);
                this.Invoke(d, es, val);
                return;
            }

            // The value is clamped to the current ftLimit gain range first; with max 12, a request
            // of 15 becomes 12.
            if (val > this.ftLimit.gain.max) {
                val = this.ftLimit.gain.max;
            }
            if (val < this.ftLimit.gain.min) {
                val = this.ftLimit.gain.min;
            }

            Int32 Index = TimeIndex - this.chanPara.CountFt;
            if (TimeIndex < 0) {
                return;
            }
            if (Index < 0) {
                Filter ft = this.chanPara.FtArry[TimeIndex];
                if (ft.gain == val) {
                    return;
                }
                ft.gain = val;
            } else if (Index < this.chanPara.CountFD) {
                FirDescribe fd = this.chanPara.FdArry[Index];
                if (fd.gain == val) {
                    return;
                }
                fd.gain = val;
            } else {
                return;
            }


            if (es != EventSource.First_) {
                this.panelGain.Value = val;
            }
            this.GetCurve();

        }


        /// <summary>
        /// Loops on the background thread. Each wake recomputes the taps from every descriptor and
        /// sends the FIR block, then sleeps 5 ms before waiting again, so any Sets made meanwhile
        /// lead to one more pass.
        /// </summary>
        protected void FirFunc() {
            while (true) {
                AutoEvent.WaitOne();
                this.CalcHn();
                group.UpdataFir(dest, 0, chan, 1);           
                System.Threading.Thread.Sleep(5);

            }
        }
        /// <summary>
        /// Builds chanPara.fir.HnDsp from all of FdArry at SampleRate and turns the FIR block on if
        /// it was off. It runs on the calling thread from InitSumWave and on the background thread
        /// from FirFunc.
        /// </summary>
        protected void CalcHn() {
            int cnt = this.sumWave.Count;

            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();

            FirAlgorithm.CalcHn( ref this.chanPara.fir.HnDsp, SampleRate, this.chanPara.FdArry);

            sw.Stop();
            if (this.chanPara.fir.enable == 0) {
                this.chanPara.fir.enable = 1;
            }
        }


        //根据panelFilter.TimeIndex改变fn,fnDes;刷新lineDelay;延迟不是发给设备的！
        protected override void ChangeDel() {
            Int32 Index = TimeIndex - this.chanPara.CountFt;
            if (TimeIndex < 0) {
                ChangeDelAllHide();
            } else if (Index < 0) {
                ChangeDelIIR();
            } else if (Index < this.chanPara.CountFD) {
                ChangeDelFirDescribe(this.chanPara.FdArry[Index]);
            } else if (Index == this.chanPara.CountFD) {
                ChangeDelHLC(this.chanPara.LowCut);
            } else {
                ChangeDelAllHide();
            }

            ChangeDelRefresh();
        }

        //根据panelFilter.TimeIndex刷新FL
        //IIR，Text="Filter_1",FIR描述，Text="Filter_50",Text="LowCut" 三种情况
        protected override void ChangeBtnTextOrg(int index) {
            // Each button shows its filter's text and is marked enabled only when enable is
            // exactly 1; negative or out-of-range indexes leave the buttons alone.
            Int32 Index = index - this.chanPara.CountFt;
            if (index < 0) {

            } else if (Index < 0) {
                Filter ft = this.chanPara.FtArry[index];
                this.panelFilter.SetBtn(index, ft.GetBtnText(), ft.enable == 1);
            } else if (Index < this.chanPara.CountFD) {
                FirDescribe fd = this.chanPara.FdArry[Index];
                this.panelFilter.SetBtn(index, fd.GetBtnText(), fd.enable == 1);
            } else if (Index == this.chanPara.CountFD) {
                FilterHLC2 hlc = this.chanPara.LowCut;
                this.panelFilter.SetBtn(index, hlc.GetBtnText(), hlc.enable == 1);
            } else {

            }
        }

        //根据panelFilter.TimeIndex获取滤波器名称
        protected override String GetFilterName() {
            String str = "";
            if (TimeIndex < 0) {
                return str;
            }

            // Only IIR filters yield a name; descriptors and LowCut get an empty string.
            if (TimeIndex < this.chanPara.CountFt) {
                return str = this.chanPara.FtArry[TimeIndex].GetName();
            }

            return str;
        }

        //根据panelFilter.TimeIndex改变sumWave的cursorOrg,cursorOld,cursorNow,改变widget里的LableFilterNum;但没有设置EnCursor!
        protected override void ChangeCur() {
            // A cursor count of 0 removes the graph's control points when nothing is selected, or
            // when the index is past LowCut.
            Int32 Index = TimeIndex - this.chanPara.CountFt;
            if (TimeIndex < 0) {
                this.sumWave.cursor.Count = 0;
                return;
            } else if (Index < 0) {
                Filter ft = this.chanPara.FtArry[TimeIndex];
                this.sumWave.GetOrg(ref ft);
            } else if (Index < this.chanPara.CountFD) {
                FirDescribe fd = this.chanPara.FdArry[Index];
                this.sumWave.GetOrg(ref fd);
            } else if (Index == this.chanPara.CountFD) {
                // LowCut is held in a FilterHLCBass local so it can be passed by ref to GetOrg.
                FilterHLCBass hlc = this.chanPara.LowCut;
                this.sumWave.GetOrg(ref hlc);
            } else {
                this.sumWave.cursor.Count = 0;
                return;
            }
        }

        //根据panelFilter.TimeIndex改变ftLimit
        protected override void GetLimit() {
            Int32 Index = TimeIndex - this.chanPara.CountFt;
            if (TimeIndex < 0) {
                return;
            } else if (Index < 0) {
                this.chanPara.FtArry[TimeIndex].GetParaLimit(this.ftLimit);
            } else if (Index < this.chanPara.CountFD) {
                this.chanPara.FdArry[Index].GetParaLimit(this.ftLimit);
            } else if (Index == this.chanPara.CountFD) {
                this.chanPara.LowCut.GetParaLimit(this.ftLimit);
            } else {
                return;
            }

            // The frequency range is set with step 0, while Q/slope and gain use the steps from
            // ftLimit.
            this.panelFreq.SetMaxMin(this.ftLimit.fa.max, this.ftLimit.fa.min,0);
            this.panelQSlp.SetMaxMin(this.ftLimit.sa.max, this.ftLimit.sa.min, this.ftLimit.sa.step);
            this.panelGain.SetMaxMin(this.ftLimit.gain.max, this.ftLimit.gain.min, this.ftLimit.gain.step);
        }



        //获取ft,fd的滤波器响应图和频率响应曲线
        protected override void GetCurve() {
            // The button text is refreshed first, before the index check, so it reflects the
            // latest values.
            ChangeBtnTextOrg(TimeIndex);

            Int32 Index = TimeIndex - this.chanPara.CountFt;
            if (TimeIndex < 0) {
                return;
            }
            if (Index < 0) {
                Filter ft = this.chanPara.FtArry[TimeIndex];
                DspAlgorithm.CalcAB(ft, SampleRate);
                this.sumWave.WaveFt[TimeIndex].CalcGain(ft);
            } else if (Index < this.chanPara.CountFD) {
                // Descriptor curves need no coefficient calculation; instead the FIR thread is
                // woken to rebuild the taps.
                this.sumWave.WaveFt[TimeIndex].CalcGain(this.chanPara.FdArry[Index]);
                this.sumWave.WaveFt[TimeIndex].CalcCurveMage();
                this.AutoEvent.Set();
            } else if (Index == this.chanPara.CountFD) {
                FilterHLC2 hlc = this.chanPara.LowCut;
                DspAlgorithm.CalcAB(hlc, SampleRate);
               
                this.sumWave.WaveFt[TimeIndex].CalcHLCGain(hlc);
                this.sumWave.WaveFt[TimeIndex].CalcCurveMage();
            } else {
                return;

            }

            // After the branch, the slot's curve and the sum are recomputed, the cursor and graph
            // are refreshed, and finally the slot is sent to the device.
            this.sumWave.WaveFt[TimeIndex].CalcCurveMage();
            this.sumWave.CalcSum();

            this.ChangeCur();
            this.ReDraw();
            group.UpdataFilter(dest, 0, chan, TimeIndex);
        }

        //滤波器图像上移动控制点
        protected override void Contr_Move(object sender, MouseEventArgs e) {
            Boolean res = false;
            Int32 Index = TimeIndex - this.chanPara.CountFt;
            if (TimeIndex < 0) {
                return;
            } else if (Index < 0) {
                // Each Contr_Move_ helper returns true when the drag changed the filter, and only
                // then does GetCurve run.
                res = Contr_Move_IIR(e, ref this.chanPara.FtArry[TimeIndex]);
            } else if (Index < this.chanPara.CountFD) {
                res = Contr_Move_FirDescribe(e, ref this.chanPara.FdArry[Index]);
            } else if (Index == this.chanPara.CountFD) {
                FilterHLCBass hlc = this.chanPara.LowCut;
                res = Contr_Move_HLC(e, ref hlc);
            } else {
                return;
            }

            if (res) {
                GetCurve();
            }
        }
    }
}
