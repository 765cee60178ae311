/*
 * Edits the parametric EQ of one output-pre channel. A row of filter buttons maps onto slots in a
 * fixed order: IIR filters first, then FIR descriptors, then an optional contour and an optional
 * factor. The selected slot (TimeIndex) picks which object in chanPara each per-parameter setter
 * changes. After a change, the slot's curve in sumWave is recomputed, the summed response is
 * redrawn and the slot is pushed to the product. Unless the change arrived as EventSource.Msg, it
 * is also broadcast through MessageEvent. Changes that feed the FIR coefficients signal AutoEvent,
 * which wakes the background thread started by the constructor to rebuild them with CalcHn.
 */
using System;
using System.Windows.Forms;
using System.Threading;
namespace WindowsFormsDSP
{
    public class FormPEQOutPre : FormPEQ
    {
        /// <summary>
        /// Parameters of the edited channel, bound in GetSame to modePara.OutPrePart[chan]; every
        /// slot lookup below indexes into its FtArry, FdArry, Contour and Factor.
        /// </summary>
        protected OutPrePara chanPara;
        protected Thread thread;
        /// <summary>
        /// Auto-reset signal from the UI side to the FirFunc worker; several Set calls made before
        /// the worker wakes cause only one rebuild.
        /// </summary>
        protected AutoResetEvent AutoEvent = new AutoResetEvent(false);

        /// <summary>
        /// Stores product, channel and sample rate, loads the parameters with ParaUpdata and shows
        /// the form. The worker is started last and is a background thread, so it does not keep the
        /// process alive.
        /// </summary>
        public FormPEQOutPre(ref ProductDspBase prod, int ch)
        {
            product = prod;
            MsgSource = UserMessage.MsgSource.OutPrePEQ;
            chan = ch;
            SampleRate = prod.SampleRate;
            ParaUpdata();
            this.Show();
            thread = new Thread(new ThreadStart(FirFunc));
            thread.IsBackground = true;
            thread.Start();
        }
        /// <summary>
        /// Binds the form to output-pre channel chan: chanPara and fq both refer to
        /// modePara.OutPrePart[chan], and the delay limit is asked of the product for this
        /// destination and channel.
        /// </summary>
        protected override void GetSame()
        {
            chanPara = modePara.OutPrePart[chan];
            fq = modePara.OutPrePart[chan];
            dest = DestGrop.OutPre;
            chmax = modePara.CountOutPre;
            isOutPara = true;
            delay_max = product.GetDelayMax(dest, 0, chan);
        }
        protected override void InitPanelFilter()
        {
            Fir fir = chanPara.fir;
            // One button per IIR filter and per FIR descriptor, plus one each for a contour and a
            // factor when present; e.g. 8 IIR, 2 FIR, a contour and no factor give 11 buttons.
            int count = chanPara.CountFt + chanPara.CountFD + (chanPara.Contour == null ? 0 : 1) + (chanPara.Factor == null ? 0 : 1);
            panelFilter.SetFilterNum(count);
            panelFilter.SetFilterBtn(new SyveTro.ButtonFilterClick(ButtonFilter_Click), new SyveTro.ButtonFilterMoved(ButtonFirlter_MouseMove));
            for (int index = panelFilter.CountBt - 1; index >= 0; index--)//按钮初始化
            {
                ChangeBtnTextOrg(index);
            }
        }
        protected override void InitSumWave()
        {
            // The SumWave object is created only the first time and reused when the form is
            // re-initialised.
            if (sumWave == null)
            {
                sumWave = new SumWave();
            }
            int index;
            // Uses the same slot count as InitPanelFilter, so wave slot n matches button n.
            int count = chanPara.CountFt + chanPara.CountFD + (chanPara.Contour == null ? 0 : 1) + (chanPara.Factor == null ? 0 : 1);
            sumWave.EnSum = true;
            sumWave.EnPolygon = true;
            sumWave.Set(count, chmax, chan, pw, null, eo);
            sumWave.WaveCh[chan].AvGain_ = chanPara.gain.gain;
            sumWave.WaveCh[chan].AvDelay = chanPara.gain.delay;
            // Bypass is shown only when the gain object is a GainBypass whose bypass flag is
            // nonzero; any other gain type is drawn as not bypassed.
            sumWave.Bypass = chanPara.gain is GainBypass && ((GainBypass)chanPara.gain).bypass != 0;

            for (index = 0; index < chanPara.CountFt; index++)//IIR滤波
            {
                // IIR curves are drawn from biquad coefficients, so CalcAB must run at the current
                // sample rate before CalcGain reads them.
                DspAlgorithm.CalcAB(chanPara.FtArry[index], SampleRate);
                sumWave.WaveFt[index].CalcGain(chanPara.FtArry[index]);
            }
            for (index = 0; index < chanPara.CountFD; index++)//FIR滤波
            {
                // FIR descriptor i sits after all IIR slots, at wave slot CountFt + i.
                int a_2 = chanPara.CountFt + index;
                sumWave.WaveFt[a_2].CalcGain(chanPara.FdArry[index]);
            }
            // First slot after the FIR descriptors: the contour goes here, and the factor goes one
            // past it.
            index = chanPara.CountFt + chanPara.CountFD;
            if (chanPara.Contour != null)//Contour 函数
            {
                sumWave.WaveFt[index].CalcGain(chanPara.Contour);
            }
            if (chanPara.Factor != null)//Factor
            {
                sumWave.WaveFt[index + 1].CalcGain(chanPara.Factor);
            }
            if (chanPara.fir != null)
            {
                // Here the coefficients are rebuilt synchronously on the calling thread, not
                // through the worker.
                CalcHn();
            }
            muteAV1.Type = 1;
            // Both meter readings start at -144 until RefreshAV supplies device values.
            muteAV1.SetSignal(-144, -144);
            muteAV1.SetLimit(0, -85, 0, -85);
            muteAV1.Visible = true;
        }
        /// <summary>
        /// Only a ProductDspx supplies meter state. Calls from other threads are queued with
        /// BeginInvoke, which does not wait. Channels 0 to 3 read their own analog and digital
        /// fields, scaled by 0.1 (a raw -200 shows as -20.0). Any other channel leaves the meter
        /// unchanged.
        /// </summary>
        public override void RefreshAV()
        {
            if (!(product is ProductDspx)) { return; }

            if (InvokeRequired)
            {
                BeginInvoke(new Action(RefreshAV));
                return;
            }
            if (chan == 0) { muteAV1.SetSignal(((ProductDspx)product).state.analog1 * 0.1f, ((ProductDspx)product).state.digital1 * 0.1f); }
            if (chan == 1) { muteAV1.SetSignal(((ProductDspx)product).state.analog2 * 0.1f, ((ProductDspx)product).state.digital2 * 0.1f); }
            if (chan == 2) { muteAV1.SetSignal(((ProductDspx)product).state.analog3 * 0.1f, ((ProductDspx)product).state.digital3 * 0.1f); }
            if (chan == 3) { muteAV1.SetSignal(((ProductDspx)product).state.analog4 * 0.1f, ((ProductDspx)product).state.digital4 * 0.1f); }
        }
        /// <summary>
        /// Maps a button index to its slot. With CountFt 8 and CountFD 2, index 3 is IIR 3, index 9
        /// gives a_2 = 1 and FdArry[1], 10 is the contour and 11 the factor. The button shows as
        /// enabled only when enable equals 1.
        /// </summary>
        protected override void ChangeBtnTextOrg(int index)
        {
            int a_2 = index - chanPara.CountFt;
            if (index < chanPara.CountFt)//IIR
            {
                Filter iir = chanPara.FtArry[index];
                panelFilter.SetBtn(index, iir.GetBtnText(), iir.enable == 1);
            }
            else if (a_2 < chanPara.CountFD)//FIR
            {
                FirDescribe fir = chanPara.FdArry[a_2];
                panelFilter.SetBtn(index, fir.GetBtnText(), fir.enable == 1);
            }
            else if (a_2 == chanPara.CountFD)//Contour
            {
                FilterLFContour lfc = chanPara.Contour;
                panelFilter.SetBtn(index, lfc.GetBtnText(), lfc.enable == 1);
            }
            else if (a_2 == chanPara.CountFD + 1)//Factor
            {
                FilterZoomFactor zmF = chanPara.Factor;
                panelFilter.SetBtn(index, zmF.GetBtnText(), zmF.enable == 1);
            }
        }

        /// <summary>
        /// Positions the drag cursor on the selected slot's object. With nothing selected, or an
        /// index past every slot, the cursor is cleared by setting its Count to 0.
        /// </summary>
        protected override void ChangeCur()
        {
            int a = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                sumWave.cursor.Count = 0;
            }
            else if (a < 0)
            {
                Filter iir = chanPara.FtArry[TimeIndex];
                sumWave.GetOrg(ref iir);
            }
            else if (a < chanPara.CountFD)
            {
                FirDescribe fir = chanPara.FdArry[a];
                sumWave.GetOrg(ref fir);
            }
            else if (a == chanPara.CountFD)
            {
                FilterLFContour lfc = chanPara.Contour;
                sumWave.GetOrg(ref lfc);
            }
            else if (a == chanPara.CountFD + 1)
            {
                FilterZoomFactor zmF = chanPara.Factor;
                sumWave.GetOrg(ref zmF);
            }
            else
            {
                sumWave.cursor.Count = 0;
            }

        }
        /// <summary>
        /// Resets the whole channel to defaults. Off the UI thread it re-enters through Invoke,
        /// which waits for completion. Gain is reset first and pushed as one OpAll__ update, then
        /// every slot is reset, recomputed and pushed one by one.
        /// </summary>
        protected override void SetRest(EventSource es, float val)
        {
            if (InvokeRequired)
            {
                DelegateFloat del = new DelegateFloat(SetRest);
                Invoke(del, new object[] { es, val });
                return;
            }
            chanPara.gain.Reset();
            // The drawn channel gain, delay and bypass are cleared to match the reset gain before
            // the gain, delay, phase, mute and bypass controls are refreshed.
            sumWave.WaveCh[chan].AvGain_ = 0;
            sumWave.WaveCh[chan].AvDelay = 0;
            sumWave.Bypass = false;
            UpdataGain();
            UpDataDelay();
            UpdataBtnPhase();
            UpdataBtnMute();
            UpdataBtnBypass();
            product.UpdataGain(dest, 0, chan, GainOp.OpAll__);
            TimeIndex = -1;

            int index = 0;
            // IIR slot n is reset to the nth entry of this table with q 1.732; e.g. slot 3 gets
            // 125 Hz. The table holds eight entries.
            float[] fav = { 32, 50, 80, 125, 200, 320, 500, 800 };
            for (; index < chanPara.CountFt; index++)//IIR滤波
            {
                Filter iir = chanPara.FtArry[index];
                iir.Reset();
                iir.f0 = fav[index];
                // f0 and q are written after Reset, so they replace whatever defaults Reset put
                // there.
                iir.q = 1.732f;
                ChangeBtnTextOrg(index);
                // TimeIndex tracks the slot being reset so the wave-slot calls use it; it is set
                // back to -1 once all slots are done.
                TimeIndex = index;
                DspAlgorithm.CalcAB(iir, SampleRate);
                sumWave.WaveFt[TimeIndex].CalcGain(iir);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
                product.UpdataFilter(dest, 0, chan, TimeIndex);
            }
            for (index = 0; index < chanPara.CountFD; index++)//FIR滤波
            {
                TimeIndex = chanPara.CountFt + index;
                FirDescribe fir = chanPara.FdArry[index];
                fir.Reset();
                ChangeBtnTextOrg(TimeIndex);
                sumWave.WaveFt[TimeIndex].CalcGain(fir);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
                product.UpdataFilter(dest, 0, chan, TimeIndex);
            }
            // Contour and Factor are reset only when they exist on this channel, as in InitSumWave.
            chanPara.Contour?.Reset();
            chanPara.Factor?.Reset();
            index = chanPara.CountFt + chanPara.CountFD;
            if (chanPara.Contour != null)
            {
                TimeIndex = index;
                ChangeBtnTextOrg(index);
                sumWave.WaveFt[index].CalcGain(chanPara.Contour);
                sumWave.WaveFt[index].CalcCurveMage();
                product.UpdataFilter(dest, 0, chan, index);
            }
            if (chanPara.Factor != null)
            {
                TimeIndex = index + 1;
                ChangeBtnTextOrg(index + 1);
                sumWave.WaveFt[index + 1].CalcGain(chanPara.Factor);
                sumWave.WaveFt[index + 1].CalcCurveMage();
                product.UpdataFilter(dest, 0, chan, index + 1);
            }
            // The worker thread is woken once after all FIR descriptors, the contour and the
            // factor are reset, so the coefficients are rebuilt once.
            AutoEvent.Set();
            // After the reset nothing is selected: the cursor is cleared, the edit panels are
            // hidden and the plot is redrawn.
            CalcSumCurrent();
            TimeIndex = -1;
            panelFilter.FocusBtn(TimeIndex);
            ChangeCur();
            ChangeDel();
            ReDraw();
            // Msg marks a change that came from another view. It is applied here without being
            // echoed back, which stops message loops between open views.
            if (es != EventSource.Msg)
            {
                UserMessage.TwoValueMessage<int, float> tm = new UserMessage.TwoValueMessage<int, float>(chan, val);
                UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
                MessageEvent?.BeginInvoke(p2p, UserMessage.MSG_TYPE.PEQ_REST, tm, null, null);
            }
            SentWaveChan(0);
        }
        /// <summary>
        /// Pastes a whole channel, gain and PEQ together. Off the UI thread it re-enters through
        /// Invoke.
        /// </summary>
        protected override void SetPast(EventSource es, object val)
        {
            if (InvokeRequired)
            {
                CallBackArry del = new CallBackArry(SetPast);
                Invoke(del, new object[] { es, val });
                return;
            }
            if (val == null) { return; }
            // Only an object of exactly the same runtime type as chanPara is accepted; null or any
            // other type is ignored without a message.
            if (val.GetType() != chanPara.GetType()) { return; }
            chanPara.SetGainAndPEQ(val as ChanPara, out string msg, out string msgAds);
            // Both warning texts from SetGainAndPEQ are joined and shown in one box only when the
            // result is non-empty.
            msgAds = msg + msgAds;
            if (!string.IsNullOrEmpty(msgAds)) { MessageBoxEx.Show(msgAds); }
            ParaUpdata();
            SentWaveChan(0);
            product.UpdataGain(dest, 0, chan, GainOp.OpAll__);
            // TimeIndex doubles as the loop counter so every button slot is pushed to the product;
            // it is reset to -1 at the end.
            for (TimeIndex = 0; TimeIndex < panelFilter.CountBt; TimeIndex++)
            {
                product.UpdataFilter(dest, 0, chan, TimeIndex);
            }
            product.UpdataFir(dest, 0, chan, 1);
            // The pasted mute state is broadcast as PEQ_MUTE whatever es is, unlike the
            // per-parameter setters.
            UserMessage.TwoValueMessage<int, float> tm = new UserMessage.TwoValueMessage<int, float>(chan, chanPara.gain.mute);
            UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
            MessageEvent?.BeginInvoke(p2p, UserMessage.MSG_TYPE.PEQ_MUTE, tm, null, null);
            TimeIndex = -1;
        }
        /// <summary>
        /// Same as SetPast but applies only the PEQ part through SetPEQ. Gain is not pushed and no
        /// message is broadcast.
        /// </summary>
        protected override void SetPastPEQ(EventSource es, object val)
        {
            if (InvokeRequired)
            {
                CallBackArry del = new CallBackArry(SetPastPEQ);
                Invoke(del, new object[] { es, val });
                return;
            }
            if (val == null) { return; }
            if (val.GetType() != chanPara.GetType()) { return; }
            chanPara.SetPEQ(val as ChanPara, out string msg, out string msgAds);
            msgAds = msg + msgAds;
            if (!string.IsNullOrEmpty(msgAds)) { MessageBoxEx.Show(msgAds); }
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
        /// Sets the enable flag of the selected slot. Nothing happens with no selection or an index
        /// past every slot.
        /// </summary>
        protected override void SetEnab(EventSource es, float val)
        {
            if (InvokeRequired)
            {
                DelegateFloat del = new DelegateFloat(SetEnab);
                Invoke(del, new object[] { es, val });
                return;
            }
            // Only the lowest bit of the integer part counts: 1.0 and 3.0 enable, 0.0 and 2.0
            // disable.
            byte any = (byte)((int)val & 1);
            int a = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                return;
            }
            if (TimeIndex < chanPara.CountFt)
            {
                chanPara.FtArry[TimeIndex].enable = any;
            }
            else if (a < chanPara.CountFD)
            {
                chanPara.FdArry[a].enable = any;
            }
            else if (a == chanPara.CountFD)
            {
                chanPara.Contour.enable = any;
            }
            else if (a == chanPara.CountFD + 1)
            {
                chanPara.Factor.enable = any;
            }
            else
            {
                return;
            }
            btn_enable.Checked = any != 0;
            GetCurve();
            if (es != EventSource.Msg)
            {
                // Slot encoding for messages: an IIR slot sends its own index, any other slot k =
                // TimeIndex - CountFt sends -(k + 1). With CountFt 8, TimeIndex 8 sends -1 and
                // TimeIndex 9 sends -2.
                int fg = TimeIndex < chanPara.CountFt ? TimeIndex : -TimeIndex - 1 + chanPara.CountFt;
                UserMessage.ThreeValueMessage<int, int, float> tm = new UserMessage.ThreeValueMessage<int, int, float>(chan, fg, val);
                UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
                MessageEvent?.BeginInvoke(p2p, UserMessage.MSG_TYPE.PEQ_FTEN, tm, null, null);
            }
        }
        /// <summary>
        /// Sets the filter code, which applies to IIR slots only; any other selection returns
        /// without change. The value is truncated to ushort.
        /// </summary>
        protected override void SetCode(EventSource es, float val)
        {
            if (InvokeRequired)
            {
                DelegateFloat del = new DelegateFloat(SetCode);
                Invoke(del, new object[] { es, val });
                return;
            }
            int a = TimeIndex;
            int a_2 = TimeIndex - chanPara.CountFt;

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

            // Limits and the edit panel are refreshed before the curve, since the slot's limits
            // are read back from the filter after its code changes.
            GetLimit();
            ChangeDel();
            GetCurve();
            if (es != EventSource.Msg)
            {
                int fg = TimeIndex < chanPara.CountFt ? TimeIndex : -TimeIndex - 1 + chanPara.CountFt;
                UserMessage.ThreeValueMessage<int, int, float> tm = new UserMessage.ThreeValueMessage<int, int, float>(chan, fg, val);
                UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
                MessageEvent?.BeginInvoke(p2p, UserMessage.MSG_TYPE.PEQ_FTCO, tm, null, null);
            }
        }
        /// <summary>
        /// Sets the centre frequency of an IIR filter, FIR descriptor or contour. A factor slot has
        /// no frequency and returns unchanged.
        /// </summary>
        protected override void SetFreq(EventSource es, float val)
        {
            if (InvokeRequired)
            {
                DelegateFloat del = new DelegateFloat(SetFreq);
                Invoke(del, new object[] { es, val });
                return;
            }
            int a = TimeIndex;
            int a_2 = TimeIndex - chanPara.CountFt;

            if (TimeIndex < 0)
            {
                return;
            }
            else if (TimeIndex < chanPara.CountFt)
            {
                Filter iir = chanPara.FtArry[TimeIndex];
                // An unchanged value returns early, so no curve work and no broadcast happen.
                if (iir.f0 == val) { return; }
                iir.f0 = val;
            }
            else if (a_2 < chanPara.CountFD)
            {
                FirDescribe fir = chanPara.FdArry[a_2];
                if (fir.f0 == val) { return; }
                fir.f0 = val;
            }
            else if (a_2 == chanPara.CountFD)
            {
                // The contour is written without an equality check, so an equal value still
                // recomputes and broadcasts.
                chanPara.Contour.f0 = val;
            }
            else if (a_2 == chanPara.CountFD + 1)
            {
                return;
            }
            else
            {
                return;
            }
            // When es is First_, panelFreq is not written back; for any other source the panel is
            // set to the new value.
            if (es != EventSource.First_) { panelFreq.Value = val; }
            GetCurve();
            if (es != EventSource.Msg)
            {
                int fg = TimeIndex < chanPara.CountFt ? TimeIndex : -TimeIndex - 1 + chanPara.CountFt;
                UserMessage.ThreeValueMessage<int, int, float> tm = new UserMessage.ThreeValueMessage<int, int, float>(chan, fg, val);
                UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
                MessageEvent?.BeginInvoke(p2p, UserMessage.MSG_TYPE.PEQ_FTF0, tm, null, null);
            }
        }
        /// <summary>
        /// Sets Q or slope, which applies to IIR slots only; an unchanged value or any other slot
        /// returns early.
        /// </summary>
        protected override void SetQSlp(EventSource es, float val)
        {
            if (InvokeRequired)
            {
                DelegateFloat del = new DelegateFloat(SetQSlp);
                Invoke(del, new object[] { es, val });
                return;
            }
            int a = TimeIndex;
            int a_2 = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                return;
            }
            else if (a_2 < 0)
            {
                Filter iir = chanPara.FtArry[TimeIndex];
                if (iir.SlopeOrQ == val) { return; }
                iir.SlopeOrQ = val;
            }
            else
            {
                return;
            }
            if (es != EventSource.First_) { panelQSlp.Value = val; }
            GetCurve();
            if (es != EventSource.Msg)
            {
                int fg = TimeIndex < chanPara.CountFt ? TimeIndex : -TimeIndex - 1 + chanPara.CountFt;
                UserMessage.ThreeValueMessage<int, int, float> tm = new UserMessage.ThreeValueMessage<int, int, float>(chan, fg, val);
                UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
                MessageEvent?.BeginInvoke(p2p, UserMessage.MSG_TYPE.PEQ_FTQS, tm, null, null);
            }
        }
        /// <summary>
        /// Sets the gain of the selected slot of any kind. The value is first clamped to ftLimit
        /// from the last GetLimit; with a max of 12, 15 becomes 12.
        /// </summary>
        protected override void SetGain(EventSource es, float val)
        {
            if (InvokeRequired)
            {
                DelegateFloat del = new DelegateFloat(SetGain);
                Invoke(del, new object[] { es, val });
                return;
            }
            if (val > ftLimit.gain.max) { val = ftLimit.gain.max; }
            if (val < ftLimit.gain.min) { val = ftLimit.gain.min; }
            int a = TimeIndex;
            int a_2 = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                return;
            }
            else if (a_2 < 0)
            {
                Filter iir = chanPara.FtArry[TimeIndex];
                if (iir.gain == val) { return; }
                iir.gain = val;
            }
            else if (a_2 < chanPara.CountFD)
            {
                FirDescribe fir = chanPara.FdArry[a_2];
                if (fir.gain == val) { return; }
                fir.gain = val;
            }
            else if (a_2 == chanPara.CountFD)
            {
                FilterLFContour lfc = chanPara.Contour;
                if (lfc.gain == val) { return; }
                lfc.gain = val;
            }
            else if (a_2 == chanPara.CountFD + 1)
            {
                FilterZoomFactor zmF = chanPara.Factor;
                if (zmF.gain == val) { return; }
                zmF.gain = val;
            }
            else
            {
                return;
            }
            if (es != EventSource.First_) { panelGain.Value = val; }
            GetCurve();
            if (es != EventSource.Msg)
            {
                int fg = TimeIndex < chanPara.CountFt ? TimeIndex : -TimeIndex - 1 + chanPara.CountFt;
                UserMessage.ThreeValueMessage<int, int, float> tm = new UserMessage.ThreeValueMessage<int, int, float>(chan, fg, val);
                UserMessage.P2P p2p = new UserMessage.P2P(MsgSource);
                MessageEvent?.BeginInvoke(p2p, UserMessage.MSG_TYPE.PEQ_FTGA, tm, null, null);
            }
        }

        /// <summary>
        /// Applies externally computed FIR coefficients. Off the UI thread it re-enters through
        /// Invoke.
        /// </summary>
        protected override void SetFirHn(EventSource es, double[] val)
        {
            if (InvokeRequired)
            {
                CallBackDoubleArry del = new CallBackDoubleArry(SetFirHn);
                Invoke(del, new object[] { es, val });
                return;
            }
            Fir fir = chanPara.fir;
            // An array of a different length from HnDsp is ignored; otherwise it is copied element
            // by element into the existing array.
            if (val.Length != fir.HnDsp.Length) { return; }
            Array.Copy(val, fir.HnDsp, val.Length);
            // TimeIndex is used as the curve slot for the whole FIR response here. With no slot
            // selected, the slot curve is left as it is.
            if (TimeIndex >= 0)
            {
                sumWave.WaveFt[TimeIndex].CalcGain(ref chanPara.fir, SampleRate, 1);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
            }
            // The summed curve is rebuilt and the coefficients are pushed even when no slot is
            // selected.
            sumWave.CalcSum();
            product.UpdataFir(dest, 0, chan, 1);
            ReDraw();
            if (es != EventSource.Msg)
            {
                int fg = TimeIndex < chanPara.CountFt ? TimeIndex : -TimeIndex - 1 + chanPara.CountFt;
                UserMessage.ThreeValueMessage<int, int, double[]> tm = new UserMessage.ThreeValueMessage<int, int, double[]>(chan, fg, val);
                UserMessage.P2P p2p = new UserMessage.P2P(UserMessage.MsgSource.OutPutPEQ);
                MessageEvent?.BeginInvoke(p2p, UserMessage.MSG_TYPE.PEQ_FTRC, tm, null, null);
            }
        }

        /// <summary>
        /// Shows the edit panel that fits the selected slot kind, or hides all of them with no
        /// selection or an index past every slot; the panel refresh always runs last.
        /// </summary>
        protected override void ChangeDel()
        {
            int a = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                ChangeDelAllHide();
            }
            else if (a < 0)
            {
                ChangeDelIIR();
            }
            else if (a < chanPara.CountFD)
            {
                ChangeDelFirDescribe(chanPara.FdArry[a]);
            }
            else if (a == chanPara.CountFD)
            {
                ChangeDelContour(chanPara.Contour);
            }
            else if (a == chanPara.CountFD + 1)
            {
                ChangeDelFactor(chanPara.Factor);
            }
            else
            {
                ChangeDelAllHide();
            }
            ChangeDelRefresh();
        }
        /// <summary>
        /// Only IIR filters have a name here; any other slot or no selection gives an empty string.
        /// </summary>
        protected override string GetFilterName()
        {
            string curtn = "";
            if (TimeIndex < 0) { return curtn; }

            if (TimeIndex < chanPara.CountFt)
            {
                return chanPara.FtArry[TimeIndex].GetName();
            }
            return curtn;
        }

        /// <summary>
        /// Copies the selected slot's limits into ftLimit and applies them to the three value
        /// panels. With no selection or an index past every slot, the panels keep their previous
        /// ranges.
        /// </summary>
        protected override void GetLimit()
        {
            int index = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0) { return; }
            if (index < 0)//IIR
            {
                chanPara.FtArry[TimeIndex].GetParaLimit(ftLimit);
            }
            else if (index < chanPara.CountFD)//FIR
            {
                chanPara.FdArry[index].GetParaLimit(ftLimit);
            }
            else if (index == chanPara.CountFD)//连续函数 Contour
            {
                chanPara.Contour.GetParaLimit(ftLimit);
            }
            else if (index == chanPara.CountFD + 1)//连续函数 Factor
            {
                chanPara.Factor.GetParaLimit(ftLimit);
            }
            else { return; }
            // The frequency panel always gets a step of 0, while Q/slope and gain take their step
            // from the limits.
            panelFreq.SetMaxMin(ftLimit.fa.max, ftLimit.fa.min, 0);
            panelQSlp.SetMaxMin(ftLimit.sa.max, ftLimit.sa.min, ftLimit.sa.step);
            panelGain.SetMaxMin(ftLimit.gain.max, ftLimit.gain.min, ftLimit.gain.step);
        }
        /// <summary>
        /// Recomputes the selected slot after an edit. IIR slots need new coefficients first. The
        /// sum, cursor and plot are then refreshed and the slot is pushed to the product.
        /// </summary>
        protected override void GetCurve()
        {
            ChangeBtnTextOrg(TimeIndex);
            int a = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                return;
            }
            if (a < 0)//IIR
            {
                Filter iir = chanPara.FtArry[TimeIndex];

                DspAlgorithm.CalcAB(iir, SampleRate);
                sumWave.WaveFt[TimeIndex].CalcGain(iir);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
            }
            else if (a < chanPara.CountFD)//FIR
            {

                sumWave.WaveFt[TimeIndex].CalcGain(chanPara.FdArry[a]);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
                // FIR descriptors feed the FIR coefficients, so the worker is woken to rebuild
                // them off the UI thread.
                AutoEvent.Set();

            }
            else if (a == chanPara.CountFD)//Contour
            {

                // Contour changes update the curve and the filter slot but do not wake the FIR
                // worker.
                sumWave.WaveFt[TimeIndex].CalcGain(chanPara.Contour);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();

            }
            else if (a == chanPara.CountFD + 1)//Factor
            {

                sumWave.WaveFt[TimeIndex].CalcGain(chanPara.Factor);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
                // Factor changes do wake the FIR worker.
                AutoEvent.Set();


            }
            else
            {
                return;
            }

            // Reached only after a slot was recomputed; every unmatched case returned above.
            sumWave.CalcSum();
            ChangeCur();
            ReDraw();
            SentWaveChan(3);

            product.UpdataFilter(dest, 0, chan, TimeIndex);
        }

        /// <summary>
        /// Worker loop that never exits. Each wake-up rebuilds the coefficients and pushes them.
        /// Because AutoEvent is auto-reset, signals that arrive during a rebuild leave it set, so
        /// exactly one more rebuild follows.
        /// </summary>
        private void FirFunc()
        {
            while (true)
            {
                AutoEvent.WaitOne();
                CalcHn();
                product.UpdataFir(dest, 0, chan, 1);
                // The 25 ms pause spaces out rebuilds while a control is being dragged and
                // AutoEvent is signalled repeatedly.
                Thread.Sleep(25);
            }
        }

        /// <summary>
        /// Rebuilds the FIR coefficients in place from the whole channel at the current sample
        /// rate, then broadcasts them as SHOW_FIR_HN. It runs on the worker thread, or on the
        /// caller's thread from InitSumWave.
        /// </summary>
        private void CalcHn()
        {
            int count = sumWave.Count;
            DateTime dt0 = DateTime.Now;
            FirAlgorithm.CalcHn(ref chanPara.fir.HnDsp, SampleRate, chanPara);
            DateTime dt1 = DateTime.Now;
            // A freshly computed FIR is switched on if it was off, and left as it is if already
            // on.
            if (chanPara.fir.enable == 0) { chanPara.fir.enable = 1; }
            DateTime dt2 = DateTime.Now;
            // Timing goes only to the console. c2 covers just the enable step, not a gain
            // computation.
            int c1 = (dt1 - dt0).Milliseconds;
            int c2 = (dt2 - dt1).Milliseconds;
            Console.WriteLine(string.Format("CalcHn use {0} mS, Gain use {1} mS", c1, c2));
            int a = TimeIndex;
            // The message carries the sample rate together with the coefficient array so a viewer
            // can scale its display.
            UserMessage.TwoValueMessage<int, double[]> tm2 = new UserMessage.TwoValueMessage<int, double[]>(SampleRate, chanPara.fir.HnDsp);
            UserMessage.P2P p2p2 = new UserMessage.P2P(MsgSource);
            MessageEvent?.BeginInvoke(p2p2, UserMessage.MSG_TYPE.SHOW_FIR_HN, tm2, null, null);
        }
        private void CalcHnMage()
        {
            int count = sumWave.Count;
            DateTime dt0 = DateTime.Now;

        }
        /// <summary>
        /// Mouse drag on the plot. The selected slot's object is passed by ref to the mover for its
        /// kind.
        /// </summary>
        protected override void Contr_Move(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            bool op = false;
            int a = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0) { return; }
            if (a < 0)//IIR
            {
                op = Contr_Move_IIR(e, ref chanPara.FtArry[TimeIndex]);
            }
            else if (a < chanPara.CountFD)//FIR
            {
                op = Contr_Move_FirDescribe(e, ref chanPara.FdArry[a]);
            }
            else if (a == chanPara.CountFD)//Contour
            {
                op = Contr_Move_Contour(e, ref chanPara.Contour);
            }
            else if (a == chanPara.CountFD + 1)//Factor
            {
                op = Contr_Move_Factor(e, ref chanPara.Factor);
            }
            else { return; }
            // The curve is recomputed only when the mover reports a change, so idle mouse moves
            // cost nothing.
            if (op) { GetCurve(); }
        }
    }
}
