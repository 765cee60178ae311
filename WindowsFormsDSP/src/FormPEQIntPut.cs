/*
 * Provides the parametric EQ editor for one channel of the IntMid group, filling in FormPEQ's
 * hooks. GetSame binds fq, dest and chmax for the channel, and the init overrides then size the
 * filter button panel and the sumWave curves from fq.CountFt. Each setter follows the same path:
 * it runs itself on the form's thread, changes the filter chosen by TimeIndex, and recomputes that
 * filter's curve through GetCurve, which also sends the filter to the product. Unless the change
 * came in as a Msg, the setter then raises MessageEvent. TimeIndex is shared state: -1 means
 * nothing is selected, and values below fq.CountFt pick an IIR filter.
 */
namespace WindowsFormsDSP
{
    public class FormPEQIntPut : FormPEQ
    {
        public FormPEQIntPut(ref ProductDspBase prod, int ch)
        {
            // All three fields are set before ParaUpdata and Show, since the overrides in this
            // class index fq, sumWave and the product by chan and dest.
            product = prod;
            // MsgSource is passed to each UserMessage.P2P that this form creates.
            MsgSource = UserMessage.MsgSource.IntMidPEQ;
            chan = ch;

            ParaUpdata();
            Show();
        }
        
        #region 初始化本函数相关的东西

        //初始化一些公共的变量
        protected override void GetSame()
        {
            // fq is this channel's entry in modePara.IntPutPart, and every filter read and write
            // in this form goes through it.
            fq = modePara.IntPutPart[chan];
            dest = DestGrop.IntMid;
            chmax = modePara.CountIntMid;
            // The delay ceiling comes from the product for this group and channel, with 0 as the
            // second argument, as in every product call here.
            delay_max = ((ProductInterface)product).GetDelayMax(dest, 0, chan);
        }

        //初始化panelfilter
        protected override void InitPanelFilter()
        {
            // Creates one button per IIR filter held in fq.
            panelFilter.SetFilterNum(fq.CountFt, false, false, false);
            panelFilter.SetFilterBtn(ButtonFilter_Click, ButtonFirlter_MouseMove);
            // Button labels are filled from the last filter down to the first; ChangeBtnTextOrg
            // only labels indices below fq.CountFt.
            for (int i = panelFilter.CountBt - 1; i >= 0; i--)
            {
                ChangeBtnTextOrg(i);
            }
        }

        //初始化合成曲线
        protected override void InitSumWave()
        {
            // sumWave is built only the first time and reused on later reinitialisations.
            if (sumWave == null)
            {
                sumWave = new SumWave();
            }
            int wavechmax = fq.CountFt;
            sumWave.EnSum = true;
            sumWave.EnPolygon = true;
            // After Set, WaveCh[chan] and WaveFt[0] to WaveFt[CountFt-1] are indexed below.
            sumWave.Set(wavechmax, chmax, chan, pw, null, eo);
            sumWave.WaveCh[chan].AvGain_ = fq.gain.gain;
            sumWave.WaveCh[chan].AvDelay = fq.gain.delay;
            // Bypass is true only when fq.gain is a GainBypass with a nonzero bypass field; any
            // other gain type leaves it false.
            sumWave.Bypass = sumWave.Bypass = (fq.gain as GainBypass) == null ? false : ((fq.gain as GainBypass).bypass != 0) ? true : false;
            // Each filter gets its coefficients at the current SampleRate before its response is
            // computed, and its occupy flag is cleared.
            for (int i = 0; i < fq.CountFt; i++)
            {
                DspAlgorithm.CalcAB(fq.FtArry[i], SampleRate);
                sumWave.WaveFt[i].CalcGain(fq.FtArry[i]);
                fq.FtArry[i].occupy = false;
            }
            muteAV1.Visible = false;
            ProductDspp prod = product as ProductDspp;
            if (prod != null)
            {
                // Bit 9 of state.fault decides whether muteAV1 appears; without that bit, or for a
                // product that is not a ProductDspp, it stays hidden.
                if ((prod.state.fault & (1 << 9)) != 0)
                {
                    muteAV1.Type = 1;
                    // Both readings start at -144 until RefreshAV supplies live values.
                    muteAV1.SetSignal(-144, -144);
                    muteAV1.SetLimit(0, -85, 0, -85);
                    muteAV1.Visible = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// Updates the muteAV1 readings from the product state, but only when the product is a
        /// ProductDspp with fault bit 9 set. Raw values are scaled by 0.1, so a stored -425 shows
        /// as -42.5. Only channels 0 to 3 have state fields, and any other chan leaves the reading
        /// unchanged. Invoke runs the update on the control's thread.
        /// </summary>
        public override void RefreshAV()
        {
            ProductDspp prod = product as ProductDspp;
            if (prod == null) return;

            if ((prod.state.fault & (1 << 9)) != 0)
            {
                this.Invoke(new System.Action(() =>
                {
                    if (chan == 0) muteAV1.SetSignal(prod.state.analog1 * 0.1f, prod.state.digital1 * 0.1f);
                    if (chan == 1) muteAV1.SetSignal(prod.state.analog2 * 0.1f, prod.state.digital2 * 0.1f);
                    if (chan == 2) muteAV1.SetSignal(prod.state.analog3 * 0.1f, prod.state.digital3 * 0.1f);
                    if (chan == 3) muteAV1.SetSignal(prod.state.analog4 * 0.1f, prod.state.digital4 * 0.1f);
                }));
            }
        }

        #region 处理panelfilter拖动时引起的事件
        /// <summary>
        /// Refreshes one button's text and enabled look from its filter; indices at or beyond
        /// fq.CountFt are ignored.
        /// </summary>
        protected override void ChangeBtnTextOrg(int index)
        {
            int ftmax = fq.CountFt;

            if (index < fq.CountFt)
            {
                //按钮显示
                Filter ftremind = fq.FtArry[index];
                panelFilter.SetBtn(index, ftremind.GetBtnText(), ftremind.enable == 1);
            }
        }
        #endregion

        #region 选择了panelfilter的某个index之后发生的事件
        //当选中tiem时
        protected override void ChangeCur()
        {
            // index is negative exactly when TimeIndex points at an IIR filter: with 10 filters,
            // TimeIndex 3 gives -7 and TimeIndex 10 gives 0.
            int index = TimeIndex - fq.CountFt;

            if (TimeIndex < 0)
            {
                sumWave.cursor.Count = 0;
                return ;
            }
            if (index < 0)
            {
                Filter filttemp = fq.FtArry[TimeIndex];
                // The selected filter goes to GetOrg for the cursor; any other selection clears
                // the cursor.
                sumWave.GetOrg(ref filttemp);
            }
            else
            {
                sumWave.cursor.Count = 0;
            }
        }
        #endregion

        #region 参数的设置
        //gainbypass参数设置复位
        protected override void SetRest(EventSource es, float val)
        {
            // Each setter re-enters itself through Invoke when called off the UI thread, so its
            // body always runs on the form's thread.
            if (InvokeRequired)
            {
                DelegateFloat func = new DelegateFloat(SetRest);
                Invoke(func, new object[] { es, val });
            }
            else
            {
                // Restores the channel's gain section and mirrors it in the channel curve: average
                // gain and delay go to zero, bypass goes off, and then every gain control is
                // refreshed.
                fq.gain.Reset();
                sumWave.WaveCh[chan].AvGain_ = 0;
                sumWave.WaveCh[chan].AvDelay = 0;
                sumWave.Bypass = false;
                UpdataGain();
                UpDataDelay();
                UpdataBtnPhase();
                UpdataBtnMute();
                UpdataBtnBypass();
                ((ProductInterface)product).UpdataGain(dest, 0, chan, GainOp.OpAll__);
                // TimeIndex serves as the working index in the loop below, because WaveFt and
                // UpdataFilter are addressed through it; it is set back to -1 afterwards.
                TimeIndex = -1;
                for (int i = 0; i < fq.FtArry.Length; i++)
                {
                    // Each filter returns to disabled, code 0, f0 1000, slope 1, q 1.41 and gain
                    // 0, and is then recomputed and sent to the product one at a time.
                    Filter filttemp = fq.FtArry[i];
                    filttemp.enable = 0;
                    filttemp.code = 0;
                    filttemp.f0 = 1000;
                    filttemp.slope = 1;
                    filttemp.q = 1.41F;
                    filttemp.gain = 0;
                    ChangeBtnTextOrg(i);
                    TimeIndex = i;
                    DspAlgorithm.CalcAB(filttemp, SampleRate);
                    sumWave.WaveFt[TimeIndex].CalcGain(filttemp);
                    sumWave.WaveFt[TimeIndex].CalcCurveMage();
                    ((ProductInterface)product).UpdataFilter(dest, 0, chan, TimeIndex);
                }
                // The sum curve is computed once, after all filters are reset, not once per
                // filter.
                sumWave.CalcSum();
                TimeIndex = -1;
                // With TimeIndex at -1, the focus, cursor and delay fields all go to the
                // no-selection state before the redraw.
                panelFilter.FocusBtn(TimeIndex);
                ChangeCur();
                ChangeDel();
                ReDraw();
                // Changes that arrive marked as Msg are applied here but not sent on to other
                // views again.
                if (es != EventSource.Msg)
                {
                    // The broadcast carries chan and the incoming val.
                    UserMessage.TwoValueMessage<int, float> data = new UserMessage.TwoValueMessage<int, float>(chan, val);
                    UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
                    MessageEvent?.BeginInvoke(p2p, UserMessage.MSG_TYPE.PEQ_REST, data, null, null);
                }
                // SentWaveChan gets 0 here, as after a paste, while GetCurve passes 3.
                SentWaveChan(0);
            }
        }

        //设置使能
        protected override void SetEnab(EventSource es, float val)
        {
            if (InvokeRequired)
            {
                DelegateFloat func = new DelegateFloat(SetEnab);
                Invoke(func, new object[] { es, val });
            }
            else
            {
                // Only the lowest bit of val counts, after truncation: 1 or 3 enables, 0 or 2
                // disables, and 1.9 truncates to 1.
                byte b = (byte)((int)val & 1);
                int index = TimeIndex;
                int ftl = fq.CountFt;
                if (TimeIndex < 0)
                {
                    return;
                }
                if (TimeIndex < fq.CountFt)
                {
                    // The filter changes only for an IIR selection, but the checkbox and curve
                    // update run for any non-negative selection.
                    fq.FtArry[TimeIndex].enable = b;
                }
                btn_enable.Checked = b == 0 ? false : true;
                GetCurve();
                if (es != EventSource.Msg)
                {
                    // Selections past the IIR filters are sent as negatives: with 10 filters,
                    // TimeIndex 10 becomes -1 and 11 becomes -2, while IIR indices go out
                    // unchanged.
                    int putindex = TimeIndex < fq.CountFt ? TimeIndex : -TimeIndex - 1 + fq.CountFt;
                    UserMessage.ThreeValueMessage<int, int, float> data = new UserMessage.ThreeValueMessage<int, int, float>(chan, putindex, val);
                    UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
                    MessageEvent?.BeginInvoke(p2p, UserMessage.MSG_TYPE.PEQ_FTEN, data, null, null);
                }
            }
        }

        //设置滤波器形式
        protected override void SetCode(EventSource es, float val)
        {
            if (InvokeRequired)
            {
                DelegateFloat func = new DelegateFloat(SetCode);
                Invoke(func, new object[] { es, val });
            }
            else
            {
                int index = TimeIndex - fq.CountFt;
                if (TimeIndex < 0)
                {
                    return;
                }
                else if (index < 0)
                {
                    // val is truncated to ushort for the type code; only IIR selections accept a
                    // code, and others return before anything is redrawn.
                    fq.FtArry[TimeIndex].code =(ushort) val;
                }
                else return;
                // Limits are reloaded first because another filter type can have different ranges;
                // ChangeDel then sets the fields for that type before GetCurve recomputes.
                GetLimit();
                ChangeDel();
                GetCurve();
                if (es != EventSource.Msg)
                {
                    int putindex = TimeIndex < fq.CountFt ? TimeIndex : -TimeIndex - 1 + fq.CountFt;
                    UserMessage.ThreeValueMessage<int, int, float> data = new UserMessage.ThreeValueMessage<int, int, float>(chan, putindex, val);
                    UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
                    MessageEvent?.BeginInvoke(p2p, UserMessage.MSG_TYPE.PEQ_FTCO, data, null, null);
                }
            }
        }

        //设置频率
        protected override void SetFreq(EventSource es, float val)
        {
            if (InvokeRequired)
            {
                DelegateFloat func = new DelegateFloat(SetFreq);
                Invoke(func, new object[] { es, val });
            }
            else
            {
                int index = TimeIndex - fq.CountFt;
                if (TimeIndex < 0)
                {
                    return;
                }
                if (TimeIndex < fq.CountFt)
                {
                    Filter filttemp = fq.FtArry[TimeIndex];
                    // An unchanged frequency returns early, so nothing is redrawn or broadcast.
                    if (filttemp.f0 == val)
                    {
                        return;
                    }
                    filttemp.f0 = val;
                }
                else if (index < 2)
                {
                    FilterHLCBass filttemp = (fq as OutPutPara).FtArryHL[index];
                    if (filttemp.f0 == val)
                    {
                        return;
                    }
                    filttemp.f0 = val;
                }
                else if (index == 2)
                {
                    Fir filttemp = (fq as OutPutPara).fir;
                    if (filttemp.f0 == val)
                    {
                        return;
                    }
                    filttemp.f0 = val;
                }
                // A First_ source leaves panelFreq untouched; any other source writes the value
                // back to the panel.
                if (es != EventSource.First_)
                {
                    panelFreq.Value = val;
                }
                GetCurve();
                if (es != EventSource.Msg)
                {
                    int putindex = TimeIndex < fq.CountFt ? TimeIndex : -TimeIndex - 1 + fq.CountFt;
                    UserMessage.ThreeValueMessage<int, int, float> data = new UserMessage.ThreeValueMessage<int, int, float>(chan, putindex, val);
                    UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
                    MessageEvent?.BeginInvoke(p2p, UserMessage.MSG_TYPE.PEQ_FTF0, data, null, null);
                }
            }
        }

        //设置Q或者Slp
        protected override void SetQSlp(EventSource es, float val)
        {
            if (InvokeRequired)
            {
                DelegateFloat func = new DelegateFloat(SetQSlp);
                Invoke(func, new object[] { es, val });
            }
            else
            {
                int index = TimeIndex - fq.CountFt;
                if (TimeIndex < 0)
                {
                    return;
                }
                // Only IIR selections take this value, and an equal value returns without a redraw
                // or broadcast.
                if (index < 0)
                {
                    Filter filttemp = fq.FtArry[TimeIndex];
                    if (filttemp.SlopeOrQ == val)
                    {
                        return;
                    }
                    filttemp.SlopeOrQ = val;
                }
                else return;
                if (es != EventSource.First_)
                {
                    panelQSlp.Value = val;
                }
                GetCurve();
                if (es != EventSource.Msg)
                {
                    int putindex = TimeIndex < fq.CountFt ? TimeIndex : -TimeIndex - 1 + fq.CountFt;
                    UserMessage.ThreeValueMessage<int, int, float> data = new UserMessage.ThreeValueMessage<int, int, float>(chan, putindex, val);
                    UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
                    MessageEvent?.BeginInvoke(p2p, UserMessage.MSG_TYPE.PEQ_FTQS, data, null, null);
                }
            }
        }

        //设置gain
        protected override void SetGain(EventSource es, float val)
        {
            if (InvokeRequired)
            {
                DelegateFloat func = new DelegateFloat(SetGain);
                Invoke(func, new object[] { es, val });
            }
            else
            {
                // Clamping happens before the selection check: with a gain range of -12 to 12, a
                // request of 15 becomes 12.
                if (val > ftLimit.gain.max)
                {
                    val = ftLimit.gain.max;
                }
                if (val < ftLimit.gain.min)
                {
                    val = ftLimit.gain.min;
                }
                int index = TimeIndex - fq.CountFt;
                if (TimeIndex < 0)
                {
                    return;
                }
                if (index < 0)
                {
                    Filter filttemp = fq.FtArry[TimeIndex];
                    // The comparison uses the clamped value, so an out-of-range request whose
                    // limit is already stored does nothing.
                    if (filttemp.gain == val)
                    {
                        return;
                    }
                    filttemp.gain = val;
                }
                else return;
                if (es != EventSource.First_)
                {
                    panelGain.Value = val;
                }
                GetCurve();
                if (es != EventSource.Msg)
                {
                    int putindex = TimeIndex < fq.CountFt ? TimeIndex : -TimeIndex - 1 + fq.CountFt;
                    UserMessage.ThreeValueMessage<int, int, float> data = new UserMessage.ThreeValueMessage<int, int, float>(chan, putindex, val);
                    UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
                    MessageEvent?.BeginInvoke(p2p, UserMessage.MSG_TYPE.PEQ_FTGA, data, null, null);
                }
            }
        }
        //回放
        protected override void SetPast(EventSource es, object val)
        {
            if (InvokeRequired)
            {
                CallBackArry func = new CallBackArry(SetPast);
                Invoke(func, new object[] { es, val });
            }
            else
            {
                // Pasted data is accepted only when it is non-null and of exactly fq's runtime
                // type; anything else is dropped without a message.
                if (val == null)
                {
                    return;
                }
                if (val.GetType() != fq.GetType())
                {
                    return;
                }
                string comment;
                string keyp;
                // SetGainAndPEQ copies gain and filters into fq and returns two texts, which are
                // joined and shown in one message box when the result is non-empty.
                fq.SetGainAndPEQ(val as ChanPara, out comment, out keyp);
                {
                    keyp = comment + keyp;
                    if (!string.IsNullOrEmpty(keyp))
                    {
                        MessageBoxEx.Show(keyp);
                    }
                }
                // After the copy the form rebuilds from fq, and then the product receives the
                // whole gain section, each filter that has a button, and the FIR.
                ParaUpdata();
                SentWaveChan(0);
                ((ProductInterface)product).UpdataGain(dest, 0, chan, GainOp.OpAll__);
                // TimeIndex is the loop counter here and is reset to -1 only after the loop and
                // the mute broadcast.
                for (TimeIndex = 0; TimeIndex < panelFilter.CountBt; TimeIndex++)
                {
                    ((ProductInterface)product).UpdataFilter(dest, 0, chan, TimeIndex);
                }
                ((ProductInterface)product).UpdataFir(dest, 0, chan, 1);
                // Mute is broadcast only when isOutPara is set; unlike the setters, this path does
                // not check es.
                if (isOutPara)
                {
                    UserMessage.TwoValueMessage<int, float> data = new UserMessage.TwoValueMessage<int, float>(chan, fq.gain.mute);
                    UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
                    MessageEvent?.BeginInvoke(p2p, UserMessage.MSG_TYPE.PEQ_MUTE, data, null, null);
                }
                TimeIndex = -1;
            }
        }

        //回放
        protected override void SetPastPEQ(EventSource es, object val)
        {
            if (InvokeRequired)
            {
                CallBackArry func = new CallBackArry(SetPastPEQ);
                Invoke(func, new object[] { es, val });
            }
            else
            {
                if (val == null)
                {
                    return;
                }
                if (val.GetType() != fq.GetType())
                {
                    return;
                }
                string comment;
                string keyp;
                // Same checks as SetPast, but only the filters are copied, so neither gain nor FIR
                // is sent to the product.
                fq.SetPEQ(val as ChanPara, out comment, out keyp);
                {
                    keyp = comment + keyp;
                    if (!string.IsNullOrEmpty(keyp))
                    {
                        MessageBoxEx.Show(keyp);
                    }
                }
                ParaUpdata();
                SentWaveChan(0);
                for (TimeIndex = 0; TimeIndex < panelFilter.CountBt; TimeIndex++)
                {
                    ((ProductInterface)product).UpdataFilter(dest, 0, chan, TimeIndex);
                }
                TimeIndex = -1;
            }
        }
        #endregion

        #region 图表绘制相关
        //根据滤波器类型，来设定delayTime对话框可以显示的项目
        protected override void ChangeDel()
        {
            // No selection hides all delay fields and an IIR selection shows the IIR ones, while
            // other selections keep the current fields; the refresh runs in every case.
            if (TimeIndex < 0)
            {
                ChangeDelAllHide();
            }
            else if (TimeIndex < fq.CountFt)
            {
                ChangeDelIIR();
            }
            ChangeDelRefresh();
        }

        protected override string GetFilterName()
        {
            // The name is empty when nothing is selected or when the selection lies past the IIR
            // filters.
            string ret = "";
            if (TimeIndex < 0)
            {
                return ret;
            }
            else if (TimeIndex < fq.CountFt)
            {
                return fq.FtArry[TimeIndex].GetName();
            }
            return ret;
        }

        //设置限制
        protected override void GetLimit()
        {
            int index = TimeIndex - fq.CountFt;
            if (TimeIndex < 0)
            {
                return;
            }
            else if (index < 0)
            {
                // The selected filter fills ftLimit, which SetGain later clamps against; the
                // frequency panel gets step 0, while the Q/slope and gain panels use the limit
                // steps.
                fq.FtArry[TimeIndex].GetParaLimit(ftLimit);
            }
            else return;
            panelFreq.SetMaxMin(ftLimit.fa.max, ftLimit.fa.min, 0f);
            panelQSlp.SetMaxMin(ftLimit.sa.max, ftLimit.sa.min, ftLimit.sa.step);
            panelGain.SetMaxMin(ftLimit.gain.max, ftLimit.gain.min, ftLimit.gain.step);
        }
        //计算曲线
        protected override void GetCurve()
        {
            // The button text is refreshed first so the label matches the value just stored.
            ChangeBtnTextOrg(TimeIndex);
            int index = TimeIndex;
            int ftl = fq.CountFt;
            if (TimeIndex < 0)
            {
                return;
            }
            // For an IIR filter, the coefficients, response and magnitude curve are recomputed at
            // SampleRate before OccupyHLBtn runs; the sum, cursor, redraw and product upload run
            // for any non-negative selection.
            if (TimeIndex < fq.CountFt)
            {
                DspAlgorithm.CalcAB(fq.FtArry[TimeIndex], SampleRate);
                sumWave.WaveFt[TimeIndex].CalcGain(fq.FtArry[TimeIndex]);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
                OccupyHLBtn();
            }
            sumWave.CalcSum();
            ChangeCur();
            ReDraw();
            SentWaveChan(3);
            ((ProductInterface)product).UpdataFilter(dest, 0, chan, TimeIndex);
        }
        //移动相关
        protected override void Contr_Move(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A mouse drag edits the selected IIR filter through a ref to its array slot, and the
            // curve is recomputed and resent only when Contr_Move_IIR reports a change.
            bool changed = false;
            int index = TimeIndex - fq.CountFt;
            if (TimeIndex < 0)
            {
                return;
            }
            if (index < 0)
            {
                changed = Contr_Move_IIR(e, ref fq.FtArry[TimeIndex]);
            }
            else return;
            if (changed)
            {
                GetCurve();
            }
        }
        #endregion
    }
}
