/*
 * Edits one channel's IIR filter bank for the IntMid destination, with each filter shown as a
 * button and a curve on the frequency response graph. Handlers read the selected button index
 * TimeIndex and change the matching FtArry entry; GetCurve then recalculates that curve and the
 * sum, redraws, and sends the filter through group. Indexes at or past CountFt are treated like no
 * selection, and TimeIndex -1 means nothing is selected. Calls from other threads are re-posted to
 * the UI thread before any state changes.
 */
using System;
using System.Windows.Forms;
using SOLLATIA;
using SyveTro;



namespace WindowsFormsDSP {
    public class FormGroupIntPut : FormGroup {
        /// <summary>
        /// The constructor's group typed as GroupInt; gain, filter and FIR updates are sent through
        /// it.
        /// </summary>
        protected GroupInt group;
        /// <summary>
        /// The parameter set edited here; only its FtArry filters get buttons and curves.
        /// </summary>
        protected InAPara chanPara;
  

        /// <summary>
        /// Throws an InvalidCastException if group is not a GroupInt. fn takes the group's
        /// chanPara, while this.chanPara takes intPara.
        /// </summary>
        public FormGroupIntPut(ref GroupBass group) {
            fm = group;
            this.group = (GroupInt)group;
            dest = DestGrop.IntMid;
            MsgSource = group.MsgSource;
            this.Text = group.Ident;
            this.fn = this.group.chanPara;
            this.chanPara = this.group.intPara;

            ParaUpdata();
            this.Show();
        }




        //继承的函数
        protected override void InitPanelFilter() {//初始化左下角的panelFilter
            // The store button is shown on this form, and the panel gets exactly CountFt buttons
            // with every extra flag off.
            this.btnStore.Visible = true;

            this.panelFilter.SetFilterNum(this.chanPara.CountFt, false, false, false);
            this.panelFilter.SetFilterBtn(ButtonFilter_Click, ButtonFirlter_MouseMove);

            // Each button's text and enabled state come from its filter, from the last index down
            // to 0.
            for (int i = this.panelFilter.CountBt - 1; i >= 0; i--) {
                ChangeBtnTextOrg(i);
            }
        }

        protected override void InitSumWave() {//初始化频率响应图
            if (sumWave == null) {
                sumWave = new SumWave();
            }

            // One curve per IIR filter, with no descriptor or LowCut slots.
            Int32 count = this.chanPara.CountFt;
            this.sumWave.EnSum = true;
            this.sumWave.EnPolygon = true; ;
            this.sumWave.Set(count, 1, chan,pw,null,eo);

            this.sumWave.WaveCh[this.chan].AvGain_ = this.chanPara.gain.gain;
            this.sumWave.WaveCh[this.chan].AvDelay = this.chanPara.gain.delay;

            // Bypass is on only when gain is a GainBypass with a non-zero bypass field.
            this.sumWave.Bypass = this.sumWave.Bypass = (this.chanPara.gain as GainBypass) != null && (this.chanPara.gain as GainBypass).bypass != 0;

            // Coefficients are recalculated at SampleRate before each response curve, and occupy
            // is cleared.
            for (int i = 0; i < this.chanPara.CountFt; i++) {
                DspAlgorithm.CalcAB(this.chanPara.FtArry[i], SampleRate);
                this.sumWave.WaveFt[i].CalcGain(this.chanPara.FtArry[i]);
                this.chanPara.FtArry[i].occupy = false;
            }
        }

        protected override void SetPast(EventSource es, Object val) {
            // Calls from other threads are re-posted with Invoke, and this call returns.
            if (this.InvokeRequired) {
                CallBackArry d = new CallBackArry(this.SetPast);
                this.Invoke(d, es, val);
                return;
            }

            if (val == null) {//如果没有过去数据
                return;
            }
            // Pasted data is applied only when its runtime type matches chanPara exactly.
            if (val.GetType() != this.chanPara.GetType()) {
                return;
            }

            String res1, res2;
            // The two messages from SetGainAndPEQ are joined and shown together only if either is
            // non-empty.
            this.chanPara.SetGainAndPEQ(val as ChanPara, out res1, out res2);
            res2 = res1 + res2;
            if (!String.IsNullOrEmpty(res2)) {
                MessageBoxEx.Show(res2);
            }


            ParaUpdata();
            group.UpdataGain(dest, 0, chan, GainOp.OpAll__);

            // TimeIndex doubles as the loop counter over every button while each filter is sent,
            // and is set back to -1 so no filter stays selected.
            TimeIndex = 0;//更新滤波器固件数据
            while (TimeIndex < this.panelFilter.CountBt) {
                group.UpdataFilter(dest, 0, chan, TimeIndex);
                TimeIndex++;
            }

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
            // Same steps as SetPast except that the copy goes through SetPEQ and the FIR block is
            // sent once after the filters.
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

            group.UpdataFir(dest, 0, chan, 1);
            TimeIndex = -1;
        }

        protected override void SetRest(EventSource es, float val) {
            if (this.InvokeRequired) {
                DelegateFloat d = new DelegateFloat(this.SetRest);
                this.Invoke(d, es, val);
                return;
            }

            // Resets the gain block and its controls and sends it, then resets each filter to its
            // own defaults, redraws it and sends it.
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
            for (i = 0; i < this.chanPara.CountFt; i++) {
                Filter ft = this.chanPara.FtArry[i];
                ft.Reset();

                this.ChangeBtnTextOrg(i);
                // TimeIndex follows i so the curve calls and UpdataFilter address this slot.
                TimeIndex = i;
                DspAlgorithm.CalcAB(ft, SampleRate);
                this.sumWave.WaveFt[TimeIndex].CalcGain(ft);
                this.sumWave.WaveFt[TimeIndex].CalcCurveMage();
                group.UpdataFilter(dest, 0, chan, TimeIndex);
            }

            // The sum is rebuilt once after all filters are reset; TimeIndex -1 then empties the
            // cursor and hides the delay line.
            this.sumWave.CalcSum();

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

            // Only the lowest bit is kept: 1.0 and 3.0 enable, 0.0 and 2.0 disable.
            byte EnabValue = (byte)((Int32)val & 1);
            // Index is negative exactly when TimeIndex names an IIR filter; with CountFt 8,
            // TimeIndex 7 gives -1 and 8 gives 0, which returns.
            Int32 Index = TimeIndex - this.chanPara.CountFt;

            if (TimeIndex < 0) {
                return;
            }
            if (Index < 0) {
                this.chanPara.FtArry[TimeIndex].enable = EnabValue;
            } else {
                return;
            }

            this.btn_enable.Checked = EnabValue != 0;

            this.GetCurve();
        }
        protected override void SetCode(EventSource es, float val) {
            if (this.InvokeRequired) {
                DelegateFloat d = new DelegateFloat(this.SetCode);
                this.Invoke(d, es, val);
                return;

            }

            Int32 Index = TimeIndex - this.chanPara.CountFt;
            if (TimeIndex < 0) {
                return;
            }

            if (Index < 0) {
                this.chanPara.FtArry[TimeIndex].code = (UInt16)val;
            } else {
                return;
            }

            // After the code changes, GetLimit loads the new ranges into the panels, then the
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
                // An unchanged frequency returns without redrawing or sending.
                if (ft.f0 == val) {
                    return;
                }
                ft.f0 = val;
            } else {
                return;
            }

            // The frequency panel is updated unless the event source is First_.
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
                // An unchanged Q or slope returns early; otherwise the Q/slope panel follows
                // unless the source is First_.
                if (ft.SlopeOrQ == val) {
                    return;
                }
                ft.SlopeOrQ = val;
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

            // The gain is clamped to ftLimit first; with min -12, a request of -20 becomes -12.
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
            } else {
                return;
            }


            if (es != EventSource.First_) {
                this.panelGain.Value = val;
            }
            this.GetCurve();

        }


        //根据panelFilter.TimeIndex改变fn,fnDes;刷新lineDelay;延迟不是发给设备的！
        protected override void ChangeDel() {
            Int32 Index = TimeIndex - this.chanPara.CountFt;
            if (TimeIndex < 0) {
                ChangeDelAllHide();
            } else if (Index < 0) {
                ChangeDelIIR();
            } else {
                // Indexes past the filter bank hide the delay line, as when nothing is selected.
                ChangeDelAllHide();
            }

            ChangeDelRefresh();
        }

        //根据panelFilter.TimeIndex获取滤波器名称
        protected override String GetFilterName() {
            String str = "";
            Int32 Index = TimeIndex - this.chanPara.CountFt;
            if (TimeIndex < 0) {
                return str;
            }

            // A name comes only from an IIR filter; other indexes yield an empty string.
            if (Index < 0) {
                str = this.chanPara.FtArry[TimeIndex].GetName();
            }

            return str;
        }

        //根据panelFilter.TimeIndex刷新FL
        protected override void ChangeBtnTextOrg(int index) {
            Int32 Index = index - this.chanPara.CountFt;
            if (index < 0) {

            } else if (Index < 0) {
                // The button is marked enabled only when enable is exactly 1.
                Filter ft = this.chanPara.FtArry[index];
                this.panelFilter.SetBtn(index, ft.GetBtnText(), ft.enable == 1);
            }
        }

        //根据panelFilter.TimeIndex改变sumWave的cursorOrg,cursorOld,cursorNow,改变widget里的LableFilterNum;但没有设置EnCursor!
        protected override void ChangeCur() {
            Int32 Index = TimeIndex - this.chanPara.CountFt;
            if (TimeIndex < 0) {
                // A cursor count of 0 removes the control points when no filter is selected.
                this.sumWave.cursor.Count = 0;
                return;
            } else if (Index < 0) {
                Filter ft = this.chanPara.FtArry[TimeIndex];
                this.sumWave.GetOrg(ref ft);
            } else {
                this.sumWave.cursor.Count = 0;
                return;
            }
        }

        //根据panelFilter.TimeIndex改变ftLimit
        protected override void GetLimit() {
            if (TimeIndex < 0) {
                return;
            } 
            Int32 Index = TimeIndex - this.chanPara.CountFt;
             if (Index < 0) {
                this.chanPara.FtArry[TimeIndex].GetParaLimit(this.ftLimit);
            } else {
                return;
            }

            // Frequency uses step 0, while Q/slope and gain use the steps from ftLimit.
            this.panelFreq.SetMaxMin(this.ftLimit.fa.max, this.ftLimit.fa.min,0);
            this.panelQSlp.SetMaxMin(this.ftLimit.sa.max, this.ftLimit.sa.min, this.ftLimit.sa.step);
            this.panelGain.SetMaxMin(this.ftLimit.gain.max, this.ftLimit.gain.min, this.ftLimit.gain.step);
        }



        //获取ft,fd的滤波器响应图和频率响应曲线
        protected override void GetCurve() {
            // The button text is refreshed before the index check.
            ChangeBtnTextOrg(TimeIndex);

            Int32 Index = TimeIndex - this.chanPara.CountFt;
            if (TimeIndex < 0) {
                return;
            }
            if (Index < 0) {
                // Coefficients are recalculated at SampleRate before the gain curve; then the slot
                // curve and the sum are rebuilt, the graph is redrawn and the filter is sent.
                Filter ft = this.chanPara.FtArry[TimeIndex];
                DspAlgorithm.CalcAB(ft, SampleRate);
                this.sumWave.WaveFt[TimeIndex].CalcGain(ft);
            } else {
                return;

            }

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
                // Contr_Move_IIR returns true when the drag changed the filter, and only then does
                // GetCurve run.
                res = Contr_Move_IIR(e, ref this.chanPara.FtArry[TimeIndex]);
            } else {
                return;
            }

            if (res) {
                GetCurve();
            }
        }
    }
}
