/*
 * Lets the user edit one output channel's processing: its gain and delay, a bank of parametric
 * filters, two high/low-cut filters and an optional FIR filter. Each change goes through the same
 * chain: the control sets a value on the channel parameters, the filter's response curve and the
 * summed curve are recalculated, the graph is redrawn, and the product is told to send the changed
 * part to the device. Every filter gets one position in a single button index. The shared
 * TimeIndex holds the selected position, and -1 means nothing is selected. Unless a change came in
 * as a message, it is also broadcast to linked views.
 */
using SyveTro;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WindowsFormsDSP.UserMessage;
namespace WindowsFormsDSP
{
    public class FormPEQOutPut : FormPEQ
    {
        /// <summary>
        /// Parameters of the output channel being edited, taken from modePara.OutPutPart[chan] in
        /// GetSame. Its CountFt sets the index layout: positions 0..CountFt-1 are FtArry, CountFt
        /// and CountFt+1 are FtArryHL[0] and [1], and CountFt+2 is fir.
        /// </summary>
        protected OutPutPara chanPara;
        #region 初始化
        /// <summary>
        /// Stores the product and channel and tags outgoing messages as OutPutPEQ, then runs
        /// ParaUpdata to build the view before showing the form.
        /// </summary>
        public FormPEQOutPut(ref ProductDspBase prod, int ch)
        {
            product = prod;
            MsgSource = MsgSource.OutPutPEQ;
            chan = ch;
            ParaUpdata();
            Show();
        }
        /// <summary>
        /// Points the base form's shared fields at this output channel: the same OutPutPart entry
        /// becomes both chanPara and fq, dest becomes OutMid and chmax becomes the output count.
        /// The delay limit is then read from the product for this channel.
        /// </summary>
        protected override void GetSame()
        {
            chanPara = modePara.OutPutPart[chan];
            fq = modePara.OutPutPart[chan];
            dest = DestGrop.OutMid;
            chmax = modePara.CountOutPut;
            isOutPara = true;
            delay_max = product.GetDelayMax(dest, 0, chan);
        }
        /// <summary>
        /// Sizes the button panel to the filter count and adds an extra button only when the
        /// channel has a FIR. It then wires click and drag handlers and writes each button's text
        /// and enabled look, walking from the last button to the first.
        /// </summary>
        protected override void InitPanelFilter()
        {
            bool fir = chanPara.fir != null;
            panelFilter.SetFilterNum(chanPara.CountFt, true, true, fir);
            panelFilter.SetFilterBtn(new ButtonFilterClick(ButtonFilter_Click),
                                     new ButtonFilterMoved(ButtonFirlter_MouseMove));

            for (int index = panelFilter.CountBt - 1; index >= 0; index--)
            {
                ChangeBtnTextOrg(index);
            }
        }
        /// <summary>
        /// Builds all the curves for the channel. One curve is made per parametric filter, one per
        /// cut filter and one for the FIR. The gain, delay and bypass come from the channel's gain
        /// block. The section at the end sets the current and voltage meter limits and hides the
        /// meter on channels the wiring scheme does not use.
        /// </summary>
        protected override void InitSumWave()
        {
            var chaPara = chanPara; 
            //输出级的波形比较简单，可以在这里分控件
            if (sumWave == null)
                sumWave = new SumWave();
            bool NeedFir = chaPara.fir != null;
            // Example: 10 parametric filters plus a FIR gives 10 + 2 + 1 = 13 curves. Without a
            // FIR it gives 12.
            int caseCount = chaPara.CountFt + 2 + (NeedFir ? 1 : 0);//滤波器+HLC*2+Fir
            sumWave.EnSum = true;
            sumWave.EnPolygon = true;
            sumWave.Set(caseCount, chmax, chan, pw, null, eo);

            //增益
            sumWave.WaveCh[chan].AvGain_ = chaPara.gain.gain;
            sumWave.WaveCh[chan].AvDelay = chaPara.gain.delay;
            // Bypass is only true when the gain block is the bypass-capable type and its bypass
            // byte is nonzero. Any other gain type counts as not bypassed.
            sumWave.Bypass = chaPara.gain is GainBypass
                                        && ((GainBypass)chaPara.gain).bypass != 0;
            //滤波器
            for (int i = 0; i < chaPara.CountFt; i++)
            {
                // Each parametric filter gets fresh coefficients at the current sample rate before
                // its curve is computed. Its occupy flag is cleared here and is only set again
                // below when a FilterHLC1 cut filter uses that slot.
                Filter ft = chaPara.FtArry[i];
                DspAlgorithm.CalcAB(ft, SampleRate);
                sumWave.WaveFt[i].CalcGain(ft);
                ft.occupy = false;
            }
            int firstHL = chaPara.CountFt;
            // A FilterHLC1 cut filter works through slots of the parametric array: CalcAB takes
            // FtArry by ref, and the curve is computed from FtArry and the summed wave together.
            if (chaPara.FtArryHL is FilterHLC1[] PC1)
            {
                DspAlgorithm.CalcAB(PC1[0], ref chanPara.FtArry, SampleRate);
                DspAlgorithm.CalcAB(PC1[1], ref chanPara.FtArry, SampleRate);
                sumWave.WaveFt[firstHL + 0].CalcHLCGain(PC1[0], chanPara.FtArry, ref sumWave);
                sumWave.WaveFt[firstHL + 1].CalcHLCGain(PC1[1], chanPara.FtArry, ref sumWave);
                // Collects the up-to-eight parametric slots that the two FilterHLC1 filters name
                // in occupy1..occupy4.
                List<int> used = new List<int>()
                    {(int)PC1[0].occupy1,(int)PC1[0].occupy2,(int)PC1[0].occupy3,(int)PC1[0].occupy4,
                    (int)PC1[1].occupy1,(int)PC1[1].occupy2,(int)PC1[1].occupy3,(int)PC1[1].occupy4};
                // 0xFF marks an unused occupy entry and is dropped. Distinct removes a slot that
                // both cut filters name, so it is counted once.
                used.RemoveAll((b) => { return b == 0xFF; });
                used = used.Distinct().ToList();
                // A parametric filter is marked occupied exactly when some cut filter names its
                // index, and its button gets the inverse of that flag. Example: if slots 3 and
                // 0xFF are named, only filter 3 is marked.
                for (int index = 0; index < chaPara.CountFt; index++)
                {
                    bool come = used.Contains(index);
                    chanPara.FtArry[index].occupy = come;
                    panelFilter.SetBtn(index, !come);
                }
                OccupyHLBtn();
            }
            else if (chaPara.FtArryHL is FilterHLC2[] PC2)
            {
                DspAlgorithm.CalcAB(PC2[0], SampleRate);
                DspAlgorithm.CalcAB(PC2[1], SampleRate);
                sumWave.WaveFt[firstHL + 0].CalcHLCGain(PC2[0]);
                sumWave.WaveFt[firstHL + 1].CalcHLCGain(PC2[1]);
            }

            // The FIR curve sits right after the two cut filters, at CountFt + 2.
            if (chaPara.fir != null)
            {
                firstHL = chanPara.CountFt;
                //Fir.CalcGain是自卷积，根据Fir系数每次生成波形，很耗时，置换为独立计算
                sumWave.WaveFt[firstHL + 2].CalcGain(
                    ref chaPara.fir, SampleRate, 1);
            }

            //引脚颜色区分
            int limit_cu = (int)product.limits[0].MaxPeakCurr, limit_vo = (int)product.limits[0].MaxPeakVolt;
            bool isvisi = true;
            // The scheme string sets the meter limits. "1xPBTL" and "2xPTL" double the current
            // limit. "2xBTL" hides the meter on channel 1 and "2xSE+1xBTL" on channel 2. "4xSE"
            // hides channels 2 and 3 only on ProductDspd. Any other scheme leaves the limits and
            // visibility as read.
            switch (product.SchmeMode) {
                case "1xPBTL": limit_cu *= 2; break;
                case "2xBTL": if (chan == 1) isvisi = false; break;
                case "2xPTL": limit_cu *= 2; break;
                case "2xSE+1xBTL": if (chan == 2) isvisi = false; break;
                case "4xSE": bool visable = !(product is ProductDspd);
                    if (chan == 2) isvisi = visable;
                    if (chan == 3) isvisi = visable; break;
            }
            // The limits are applied even when the meter is then hidden.
            muteAV1.SetLimit(limit_cu, 1, limit_vo, 2);
            muteAV1.Visible = isvisi;
        }
        #endregion
        #region 数字量
        /// <summary>
        /// Pushes the latest peak current and voltage for this channel into the meter. Calls from
        /// other threads are posted back to the UI thread with BeginInvoke and do not wait.
        /// </summary>
        public override void RefreshAV()
        {
            if (InvokeRequired)
            {
                // BeginInvoke queues the call and returns at once, so a worker thread reading
                // device state is not held up by the UI.
                BeginInvoke(new Action(RefreshAV));
                return;
            }
            switch (product.DspClass)
            {
                case DspClass.DSPD:
                    ProductDspd prod1 = (ProductDspd)product;
                    if (isOutPara)
                    {
                        // DSPD state has readings for two channels only, scaled by 0.1; a raw 123
                        // shows as 12.3. Channels above 1 get no update.
                        if (chan == 0) muteAV1.SetSignal(prod1.state.iout1 * 0.1f, prod1.state.vout1 * 0.1f);
                        if (chan == 1) muteAV1.SetSignal(prod1.state.iout2 * 0.1f, prod1.state.vout2 * 0.1f);
                    }
                    break;
                case DspClass.DSPP:
                    ProductDspp prod2 = (ProductDspp)product;
                    if (isOutPara)
                    {
                        // DSPP state has fields for four channels, each scaled by 0.1 in the same
                        // way.
                        if (chan == 0) muteAV1.SetSignal(prod2.state.iPeak1 * 0.1f, prod2.state.vPeak1 * 0.1f);
                        if (chan == 1) muteAV1.SetSignal(prod2.state.iPeak2 * 0.1f, prod2.state.vPeak2 * 0.1f);
                        if (chan == 2) muteAV1.SetSignal(prod2.state.iPeak3 * 0.1f, prod2.state.vPeak3 * 0.1f);
                        if (chan == 3) muteAV1.SetSignal(prod2.state.iPeak4 * 0.1f, prod2.state.vPeak4 * 0.1f);
                    }
                    break;
                case DspClass.DSPT:
                    ProductDspt prod4 = (ProductDspt)product;
                    if (isOutPara)
                    {
                        // DSPT readings are indexed by channel and passed on without scaling.
                        muteAV1.SetSignal(prod4.peak.peaks[chan].i, prod4.peak.peaks[chan].v);
                    }
                    break;
                // An unknown product class only writes a line to the console, and the meter keeps
                // its last values.
                default: Console.WriteLine("FormGeneral.RefreshAV() as {0}", product.DspClass); break;
            }
        }
        #endregion
        #region 改变按钮效果
        /// <summary>
        /// Sets one button's text and enabled look from the filter at that index: parametric, cut
        /// filter (CountFt and CountFt+1) or FIR (CountFt+2). Indexes above CountFt+2 change
        /// nothing.
        /// </summary>
        protected override void ChangeBtnTextOrg(int index)
        {
            int indexOfHL = index - chanPara.CountFt;
            if (index < chanPara.CountFt)
            {
                Filter ft = chanPara.FtArry[index];
                panelFilter.SetBtn(index, ft.GetBtnText(), ft.enable == 1);
            }
            else if(indexOfHL<2)
            {
                FilterHLCBass ft = chanPara.FtArryHL[indexOfHL];
                panelFilter.SetBtn(index, ft.GetBtnText(), ft.enable == 1);
            }
            else if(indexOfHL == 2)
            {
                Fir ft = chanPara.fir;
                panelFilter.SetBtn(index, ft.GetBtnText(), ft.enable == 1);
            }
        }
        /// <summary>
        /// Gives the graph a draggable cursor only for a selected parametric or cut filter. With no
        /// selection, or with the FIR selected, the cursor count is set to zero.
        /// </summary>
        protected override void ChangeCur()
        {
            int indexOfHL = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0 )
            {
                sumWave.cursor.Count = 0;
            }
            else if(TimeIndex < chanPara.CountFt)
            {
                Filter ft = chanPara.FtArry[TimeIndex];
                sumWave.GetOrg(ref ft);
            }
            else if (indexOfHL < 2)
            {
                FilterHLCBass ft = chanPara.FtArryHL[indexOfHL];
                sumWave.GetOrg(ref ft);
            }
            else
            {
                sumWave.cursor.Count = 0;
            }
        }
        #endregion
        #region 控件改变参数（控件->通道参数数组->生成波形->图像显示-》发送给下位机）
        /// <summary>
        /// Puts the whole channel back to defaults and sends every part to the device. Cross-thread
        /// calls are run synchronously with Invoke, so the reset is finished before the caller goes
        /// on.
        /// </summary>
        protected override void SetRest(EventSource es,float val)
        {
            if (InvokeRequired)
            {
                DelegateFloat fp = new DelegateFloat(SetRest);
                Invoke(fp, es, val); return;
            }
            ///增益
            chanPara.gain.Reset();
            sumWave.WaveCh[chan].AvGain_ = 0;
            sumWave.WaveCh[chan].AvDelay = 0;
            sumWave.Bypass = false;
            UpdataGain();
            UpDataDelay();
            UpdataBtnPhase();
            UpdataBtnMute();
            UpdataBtnBypass();
            //发送通道矩阵值
            product.UpdataGain(dest, 0, chan, GainOp.OpAll__);
            //滤波器
            TimeIndex = -1;
            //iir滤波器
            for (int index = 0; index < 2; index++)
            {
                // Each cut filter goes back to disabled, code 0, 1000 Hz and a slope of 24.
                // TimeIndex is moved to its position so that the curve and the device update land
                // on that filter.
                FilterHLCBass ft = chanPara.FtArryHL[index];
                ft.enable = 0;
                ft.code = 0;
                ft.f0 = 1000;
                ft.slope = 24;
                ChangeBtnTextOrg(chanPara.CountFt + index);
                TimeIndex = chanPara.CountFt + index;
                // For a FilterHLC1, OccupyManage runs before CalcAB so that the slots it borrows
                // in FtArry are settled before coefficients are written into them. OccupyBtn then
                // refreshes the parametric buttons.
                if (ft is FilterHLC1 ftHLC1)
                {
                    DspAlgorithm.OccupyManage(ref ftHLC1, ref chanPara.FtArry);
                    DspAlgorithm.CalcAB(ftHLC1, ref chanPara.FtArry, SampleRate);
                    sumWave.WaveFt[TimeIndex].CalcHLCGain(ftHLC1, chanPara.FtArry, ref sumWave);
                    sumWave.WaveFt[TimeIndex].CalcCurveMage();
                    product.UpdataFilter(dest, 0, chan, TimeIndex);
                    OccupyBtn();
                }
                else if (ft is FilterHLC2 ftHLC2)
                {
                    DspAlgorithm.CalcAB(ftHLC2, SampleRate);
                    sumWave.WaveFt[TimeIndex].CalcHLCGain(ftHLC2);
                    sumWave.WaveFt[TimeIndex].CalcCurveMage();
                    product.UpdataFilter(dest, 0, chan, TimeIndex);
                }
            }
            //参数滤波器
            for (int index = 0; index < chanPara.CountFt; index++)
            {
                // Each parametric filter is reset, recalculated and sent on its own, with
                // TimeIndex moved to its position for the curve and the send.
                Filter ft = chanPara.FtArry[index];
                ft.Reset();
                ChangeBtnTextOrg(index);
                TimeIndex = index;
                DspAlgorithm.CalcAB(ft, SampleRate);
                sumWave.WaveFt[TimeIndex].CalcGain(ft);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
                product.UpdataFilter(dest, 0, chan, TimeIndex);
            }
            //Fir滤波器
            if (chanPara.fir != null)
            {
                // The FIR enable state is read before Reset. The FIR curve is only recalculated if
                // it was enabled, but the reset FIR is always sent.
                bool VisibleOld = false; ;
                if (chanPara.fir.enable != 0)
                    VisibleOld = true;
                chanPara.fir.Reset();
                ChangeBtnTextOrg(chanPara.CountFt + 2);
                TimeIndex = chanPara.FtArry.Length + 2;
                if (VisibleOld)
                {
                    sumWave.WaveFt[TimeIndex].CalcGain(ref chanPara.fir, SampleRate, 1);
                    sumWave.WaveFt[TimeIndex].CalcCurveMage();
                }
                product.UpdataFir(dest, 0, chan, 1);
            }
            // The sum curve is rebuilt once after every part has been reset. The selection is then
            // cleared (TimeIndex -1), and the cursor, edit panel and graph are refreshed with
            // nothing selected.
            sumWave.CalcSum();
            TimeIndex = -1;
            panelFilter.FocusBtn(TimeIndex);
            ChangeCur();
            ChangeDel();
            ReDraw();
            // A Msg event came from a peer, so it is not sent out again; this prevents a reset
            // loop between linked views.
            if (es != EventSource.Msg)
            {
                // Peers receive the channel and the original value with a PEQ_REST message, which
                // starts the same reset on their side.
                TwoValueMessage<int, float> action = new TwoValueMessage<int, float>(chan, val);
                P2P peer = new P2P(MsgSource);
                MessageEvent?.BeginInvoke(peer, MSG_TYPE.PEQ_REST, action, null, null);
            }
            SentWaveChan(0);

        }
        /// <summary>
        /// Pastes a copied channel's gain and filters into this channel, then rebuilds the view and
        /// resends gain, every filter button index and the FIR. A null value, or one whose runtime
        /// type differs from this channel's parameter type, is ignored.
        /// </summary>
        protected override void SetPast(EventSource es, object val)
        {
            if (InvokeRequired)
            {
                CallBackArry cb = new CallBackArry(SetPast);
                Invoke(cb, es, val);
                return;
            }
            //控件已经接收到新参数，操作控件改变波形check
            if (val == null)
                return;
            if (val.GetType() != chanPara.GetType())
                return;
            // SetGainAndPEQ reports two error texts. They are joined and shown in one box, but the
            // paste still carries on and the view is rebuilt.
            chanPara.SetGainAndPEQ(val as ChanPara,out string errT,out string errC);
            errC = errT + errC;
            if (!string.IsNullOrEmpty(errC))
                MessageBoxEx.Show(errC);
            ParaUpdata();
            
            SentWaveChan(0);
            product.UpdataGain(dest, 0, chan, GainOp.OpAll__);
            // TimeIndex serves as the loop counter because UpdataFilter sends the filter at the
            // given index. It is set back to -1 once the loop is done.
            for (TimeIndex = 0; TimeIndex < panelFilter.CountBt; TimeIndex++)
            {
                product.UpdataFilter(dest, 0, chan, TimeIndex);
            }
            product.UpdataFir(dest, 0, chan, 1);
            // Only the pasted mute state is broadcast, and this happens for every event source,
            // including Msg.
            TwoValueMessage<int, float> action = new TwoValueMessage<int, float>(chan, chanPara.gain.mute);
            P2P peer = new P2P(MsgSource);
            MessageEvent?.BeginInvoke(peer, MSG_TYPE.PEQ_MUTE, action, null, null);
            TimeIndex = -1;
            
        }
        /// <summary>
        /// Same as SetPast but copies only the filters: the gain is neither pasted nor resent, and
        /// nothing is broadcast to peers.
        /// </summary>
        protected override void SetPastPEQ(EventSource es, object val)
        {
            if (InvokeRequired)
            {
                CallBackArry cb = new CallBackArry(SetPastPEQ);
                Invoke(cb, es, val);
                return;
            }
            //控件已经接收到新参数，操作控件改变波形check
            if (val == null)
                return;
            if (val.GetType() != chanPara.GetType())
                return;
            chanPara.SetPEQ(val as ChanPara, out string errT, out string errC);
            errC = errT + errC;
            if (!string.IsNullOrEmpty(errC))
                MessageBoxEx.Show(errC);
            ParaUpdata();
            SentWaveChan(0);
            for (TimeIndex = 0; TimeIndex < panelFilter.CountBt; TimeIndex++)
            {
                product.UpdataFilter(dest, 0, chan, TimeIndex);
            }
            product.UpdataFir(dest, 0, chan, 1);
            TimeIndex = -1;
        }
        /// <summary>
        /// Turns the selected filter on or off. Nothing happens when no filter is selected.
        /// </summary>
        protected override void SetEnab(EventSource es, float val)
        {
            if (InvokeRequired)
            {
                DelegateFloat fp = new DelegateFloat(SetEnab);
                Invoke(fp, es, val); return;
            }
            // Only the lowest bit of the integer value counts: 3.0 turns the filter on and 2.0
            // turns it off.
            byte use = (byte)((int)val & 1);
            int indexOfHL = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                return;
            }
            else if (TimeIndex < chanPara.CountFt)
                chanPara.FtArry[TimeIndex].enable = use;
            else if (indexOfHL < 2)
            {
                FilterHLCBass ft = chanPara.FtArryHL[indexOfHL];
                ft.enable = use;
            }
            else if (indexOfHL == 2)
            {
                chanPara.fir.enable = use;
                // Only the FIR is sent here, with argument 0. The other filter types are sent
                // later by GetCurve through UpdataFilter.
                product.UpdataFir(dest, 0, chan, 0);
            }
            btn_enable.Checked = use != 0;
            GetCurve();
            if (es != EventSource.Msg)
            {
                // Peers get parametric filters by their own index and the other filters as
                // negative numbers. Example with CountFt = 10: position 10 is sent as -1, 11 as -2
                // and the FIR at 12 as -3.
                int index = TimeIndex < chanPara.CountFt ? TimeIndex : (-TimeIndex) - 1 + chanPara.CountFt;
                ThreeValueMessage<int, int, float> action = new ThreeValueMessage<int, int, float>(chan, index, val);
                P2P peer = new P2P(MsgSource);
                MessageEvent?.BeginInvoke(peer, MSG_TYPE.PEQ_FTEN, action, null, null);
            }
        }
        /// <summary>
        /// Changes the selected filter's type code. The limits and the visible edit fields depend
        /// on the type, so GetLimit and ChangeDel run before the curve is recalculated.
        /// </summary>
        protected override void SetCode(EventSource es, float val)
        {
            if (InvokeRequired)
            {
                DelegateFloat fp = new DelegateFloat(SetCode);
                Invoke(fp, es, val); return;
            }
            int indexOfHL = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                return;
            }
            else if (TimeIndex < chanPara.CountFt)
                chanPara.FtArry[TimeIndex].code = (ushort)val;
            else if (indexOfHL < 2)
            {
                FilterHLCBass ft = chanPara.FtArryHL[indexOfHL];
                ft.code = (ushort)val;
            }
            else if (indexOfHL == 2)
            {
                // The FIR code is stored as an FIRcode value instead of a ushort.
                chanPara.fir.code = (FIRcode)(int)val;
            }
            GetLimit();
            ChangeDel();
            GetCurve();
            if (es != EventSource.Msg)
            {
                int index = TimeIndex < chanPara.CountFt ? TimeIndex : (-TimeIndex) - 1 + chanPara.CountFt;
                ThreeValueMessage<int, int, float> action = new ThreeValueMessage<int, int, float>(chan, index, val);
                P2P peer = new P2P(MsgSource);
                MessageEvent?.BeginInvoke(peer, MSG_TYPE.PEQ_FTCO, action, null, null);
            }
        }
        /// <summary>
        /// Sets the centre or corner frequency of the selected filter. The FIR has a frequency as
        /// well.
        /// </summary>
        protected override void SetFreq(EventSource es, float val)
        {
            if (InvokeRequired)
            {
                DelegateFloat fp = new DelegateFloat(SetFreq);
                Invoke(fp, es, val); return;
            }
            int indexOfHL = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                return;
            }
            else if (TimeIndex < chanPara.CountFt)
            {
                Filter ft = chanPara.FtArry[TimeIndex];
                // An unchanged value returns early. This stops an echoed value from recalculating,
                // resending and broadcasting again.
                if (ft.f0 == val)
                    return;
                ft.f0 = val;
            }
            else if (indexOfHL < 2)
            {
                FilterHLCBass ft = chanPara.FtArryHL[indexOfHL];
                if (ft.f0 == val)
                    return;
                ft.f0 = val;
            }
            else if (indexOfHL == 2)
            {
                Fir ft = chanPara.fir;
                if (ft.f0 == val)
                    return;
                ft.f0 = val;
            }
            // With source First_ the frequency panel is not written back; any other source updates
            // the panel to the new value.
            if (es != EventSource.First_) panelFreq.Value = val;
            GetCurve();
            if (es != EventSource.Msg)
            {
                int index = TimeIndex < chanPara.CountFt ? TimeIndex : (-TimeIndex) - 1 + chanPara.CountFt;
                ThreeValueMessage<int, int, float> action = new ThreeValueMessage<int, int, float>(chan, index, val);
                P2P peer = new P2P(MsgSource);
                MessageEvent?.BeginInvoke(peer, MSG_TYPE.PEQ_FTF0, action, null, null);
            }
        }
        /// <summary>
        /// Sets Q or slope. Parametric filters take the value as SlopeOrQ, cut filters take it as a
        /// slope, and the FIR ignores it.
        /// </summary>
        protected override void SetQSlp(EventSource es, float val)
        {
            if (InvokeRequired)
            {
                DelegateFloat fp = new DelegateFloat(SetQSlp);
                Invoke(fp, es, val); return;
            }
            int indexOfHL = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                return;
            }
            else if (indexOfHL < 0)
            {
                Filter ft = chanPara.FtArry[TimeIndex];
                if (ft.SlopeOrQ == val)
                    return;
                ft.SlopeOrQ = val;
            }
            else if (indexOfHL < 2)
            {
                FilterHLCBass ft = chanPara.FtArryHL[indexOfHL];
                // A cut filter's slope is snapped by CheckHLPSlope before the comparison. The
                // snapped value is what gets stored, shown on the panel and broadcast.
                val = CheckHLPSlope(val);
                if (ft.slope == val)
                    return;
                ft.slope = val;
            }
            else
            {
                return;
            }
            if (es != EventSource.First_) panelQSlp.Value = val;
            GetCurve();
            if (es != EventSource.Msg)
            {
                int index = TimeIndex < chanPara.CountFt ? TimeIndex : (-TimeIndex) - 1 + chanPara.CountFt;
                ThreeValueMessage<int, int, float> action = new ThreeValueMessage<int, int, float>(chan, index, val);
                P2P peer = new P2P(MsgSource);
                MessageEvent?.BeginInvoke(peer, MSG_TYPE.PEQ_FTQS, action, null, null);
            }
        }
        /// <summary>
        /// Sets the gain of the selected filter. Only parametric filters have a gain; a cut filter
        /// or the FIR leaves the method without a change.
        /// </summary>
        protected override void SetGain(EventSource es, float val)
        {
            if (InvokeRequired)
            {
                DelegateFloat fp = new DelegateFloat(SetGain);
                Invoke(fp, es, val); return;
            }
            // The value is clamped to the current filter's limits before anything else. Example:
            // with a maximum of 12, an input of 15 becomes 12.
            if (val > ftLimit.gain.max) val = ftLimit.gain.max;
            if (val < ftLimit.gain.min) val = ftLimit.gain.min;
            int indexOfHL = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                return;
            }
            else if (indexOfHL < 0)
            {
                Filter ft = chanPara.FtArry[TimeIndex];
                if (ft.gain == val)
                    return;
                ft.gain = val;
            }
            else
            {
                return;
            }
            if (es != EventSource.First_) panelGain.Value = val;
            GetCurve();
            if (es != EventSource.Msg)
            {
                int index = TimeIndex < chanPara.CountFt ? TimeIndex : (-TimeIndex) - 1 + chanPara.CountFt;
                ThreeValueMessage<int, int, float> action = new ThreeValueMessage<int, int, float>(chan, index, val);
                P2P peer = new P2P(MsgSource);
                MessageEvent?.BeginInvoke(peer, MSG_TYPE.PEQ_FTGA, action, null, null);
            }
        }
        /// <summary>
        /// Loads new FIR coefficients into the existing HnDsp array. The FIR curve is recalculated
        /// at TimeIndex and the FIR is sent to the device.
        /// </summary>
        protected override void SetFirHn(EventSource es, double[] val)
        {
            if (InvokeRequired)
            {
                CallBackDoubleArry cb = new CallBackDoubleArry(SetFirHn);
                Invoke(cb, es, val);return;
            }
            Fir fir = chanPara.fir;
            // An array of the wrong length is ignored without any message.
            if (val.Length != fir.HnDsp.Length)
                return;
            Array.Copy(val, fir.HnDsp, val.Length);
            // The curve is computed at TimeIndex, so the FIR button has to be the selected one
            // when this runs.
            sumWave.WaveFt[TimeIndex].CalcGain(ref chanPara.fir, SampleRate, 1);
            sumWave.WaveFt[TimeIndex].CalcCurveMage();
            sumWave.CalcSum();
            product.UpdataFir(dest, 0, chan, 1);
            ReDraw();

            if (es != EventSource.Msg)
            {
                int index = TimeIndex < chanPara.CountFt ? TimeIndex : (-TimeIndex) - 1 + chanPara.CountFt;
                ThreeValueMessage<int, int, double[]> action = new ThreeValueMessage<int, int, double[]>(chan, index, val);
                // The sender is named as OutPutPEQ here and not through MsgSource.
                P2P peer = new P2P(MsgSource.OutPutPEQ);
                MessageEvent?.BeginInvoke(peer, MSG_TYPE.PEQ_FTRC, action, null, null);
            }
        }
        #endregion
        #region 参数更新保存
        /// <summary>
        /// Shows the edit fields that suit the selected filter type, or hides them all when nothing
        /// is selected. The panel is refreshed afterwards in every case.
        /// </summary>
        protected override void ChangeDel()
        {
            var chaPara = chanPara;
            int indexOfHL = TimeIndex - chaPara.CountFt;
            if (TimeIndex < 0 )
            {
                ChangeDelAllHide();
            }
            else if(indexOfHL<0)
            {
                ChangeDelIIR();
            }
            else if (indexOfHL < 2)
            {
                ChangeDelHLC(chaPara.FtArryHL[indexOfHL]);
            }
            else if (indexOfHL == 2)
            {
                ChangeDelFir(chaPara.fir);
            }
            ChangeDelRefresh();
        }
        /// <summary>
        /// Returns the selected filter's name. With no selection, or with the FIR selected, it
        /// returns an empty string.
        /// </summary>
        protected override string GetFilterName()
        {
            string missRet = "";
            var ftArry = chanPara; int indexOfHL = TimeIndex - ftArry.CountFt;
            if (TimeIndex < 0)
            {
                return missRet;
            }
            else if (indexOfHL < 0)
            {
                Filter ft = ftArry.FtArry[TimeIndex];
                return ft.GetName();
            }
            else if (indexOfHL < 2)
            {
                FilterHLCBass ft = ftArry.FtArryHL[TimeIndex - chanPara.CountFt];
                return ft.GetName();
            }
            else return missRet;
        }
        /// <summary>
        /// Copies the selected filter's value ranges into ftLimit and applies them to the
        /// frequency, Q/slope and gain panels. With no selection, or with the FIR selected, the
        /// panels keep their old ranges.
        /// </summary>
        protected override void GetLimit()
        {
            int indexOfHL = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                return;
            }
            else if (indexOfHL < 0)
            {
                chanPara.FtArry[TimeIndex].GetParaLimit(ftLimit);
            }
            else if (indexOfHL<2)
            {
                FilterHLCBass ft = chanPara.FtArryHL[indexOfHL];
                ft.GetParaLimit(ftLimit);
                // For a cut filter, the slope maximum is capped at CheckHLPSlope(48). The stored
                // slope is snapped too, so it fits the new range.
                ftLimit.sa.max = CheckHLPSlope(48);
                ft.slope = CheckHLPSlope(ft.slope);
            }
            else
                return;
            panelFreq.SetMaxMin(ftLimit.fa.max, ftLimit.fa.min);
            panelQSlp.SetMaxMin(ftLimit.sa.max, ftLimit.sa.min, ftLimit.sa.step);
            panelGain.SetMaxMin(ftLimit.gain.max, ftLimit.gain.min, ftLimit.gain.step);

        }
        /// <summary>
        /// Recalculates the selected filter's curve and the sum, then redraws, sends the wave and
        /// sends that filter to the device. Every Set method calls this after it has changed a
        /// value.
        /// </summary>
        protected override void GetCurve()
        {
            ChangeBtnTextOrg(TimeIndex);
            int indexOfHL = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                return;
            }
            else if (indexOfHL < 0)
            {
                Filter ft = chanPara.FtArry[TimeIndex];
                DspAlgorithm.CalcAB(ft, SampleRate);
                sumWave.WaveFt[TimeIndex].CalcGain(ft);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
                // After a parametric filter changes, the cut filter buttons are refreshed through
                // OccupyHLBtn.
                OccupyHLBtn();
            }
            else if (indexOfHL < 2)
            {
                if (chanPara.FtArryHL[indexOfHL] is FilterHLC1 ft)
                {
                    // For a FilterHLC1, slots are reassigned before coefficients are written into
                    // FtArry. Both the parametric and the cut filter buttons are then refreshed,
                    // because slot availability may have changed.
                    DspAlgorithm.OccupyManage(ref ft, ref chanPara.FtArry);
                    DspAlgorithm.CalcAB(ft, ref chanPara.FtArry, SampleRate);
                    sumWave.WaveFt[TimeIndex].CalcHLCGain(ft, chanPara.FtArry, ref sumWave);
                    sumWave.WaveFt[TimeIndex].CalcCurveMage();
                    OccupyBtn();
                    OccupyHLBtn();
                }
                else if (chanPara.FtArryHL[indexOfHL] is FilterHLC2 ft2)
                {
                    DspAlgorithm.CalcAB(ft2, SampleRate);
                    sumWave.WaveFt[TimeIndex].CalcHLCGain(ft2);
                    sumWave.WaveFt[TimeIndex].CalcCurveMage();
                }
            }
            else if (indexOfHL == 2)
            {
                //Fir.CalcGain是自卷积，根据Fir系数每次生成波形，很耗时，置换为独立计算
                sumWave.WaveFt[TimeIndex].CalcGain(ref chanPara.fir, SampleRate, 1);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
            }
            sumWave.CalcSum();
            ChangeCur();
            ReDraw();
            // SentWaveChan gets 3 here, where reset and paste pass 0.
            SentWaveChan(3);
            product.UpdataFilter(dest, 0, chan, TimeIndex);
        }
        #endregion 参数更新保存
        #region 鼠标按键和滚轮（交互值与控件值是倒序的，需要注意）
        /// <summary>
        /// Handles dragging on the graph for the selected parametric or cut filter. No selection,
        /// or the FIR, ignores the move.
        /// </summary>
        protected override void Contr_Move(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            bool GetDataTags = false;
            int indexOfHL = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                return;
            }
            else if(indexOfHL<0)
            {
                GetDataTags = Contr_Move_IIR(e, ref chanPara.FtArry[TimeIndex]);
            }
            else if (indexOfHL < 2)
            {
                FilterHLCBass ft = chanPara.FtArryHL[indexOfHL];
                GetDataTags = Contr_Move_HLC(e, ref ft);
            }
            else
            {
                return;
            }
            //鼠标点击按键后，非必要的完整GetCurve
            if (GetDataTags)
            {
                // The drag helpers report whether a value actually changed. The full recalculation
                // and send run only in that case.
                GetCurve();
            }
        }
        #endregion
    }
}
