/*
 * Edits one channel of a product's IntEnv parameter block in a parametric-EQ window. It covers
 * tone filters (FtArry), shaped FIR entries (FdArry) and an optional low-cut, and all three share
 * one selection index, TimeIndex: tone filters come first, then FIR entries, then the low-cut. The
 * single-value setters marshal to the UI thread and write the chosen field. They then go through
 * GetCurve, which redraws the summed response and pushes the filter to the product, and they
 * broadcast the change unless it arrived as a message. FIR taps are computed on a background
 * worker that waits on AutoEvent, so setters that touch FIR entries return before the taps reach
 * the product.
 */
using System.Diagnostics;
using System.Management.Instrumentation;
using System.Windows.Forms;
using SyveTro;
using System.Threading;
using System;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Keeps the selection-to-array mapping used by every override: index i below CountFt is
    /// FtArry[i], CountFt+j is FdArry[j], and CountFt+CountFD is LowCut.
    /// </summary>
    public class FormPEQIntEnv : FormPEQ
    {
        /// <summary>
        /// Same object as fq, typed as EnvPara; GetSame refreshes it, so it follows whichever block
        /// modePara currently holds.
        /// </summary>
        protected EnvPara chanPara;

        /// <summary>
        /// Worker started by the constructor; it runs FirFunc for the life of the program.
        /// </summary>
        protected System.Threading.Thread thread;
        /// <summary>
        /// Starts unsignalled, so the worker stays idle until the first Set. Being auto-reset,
        /// several Sets during one computation leave one pending run, not many.
        /// </summary>
        protected System.Threading.AutoResetEvent AutoEvent = new System.Threading.AutoResetEvent(false);

        public FormPEQIntEnv(ref ProductDspBase prod, int ch)
        {
            // The product and channel must be set before ParaUpdata, which reads them when it
            // builds the view.
            product = prod;
            MsgSource = UserMessage.MsgSource.IntEnvPEQ;
            chan = ch;
            SampleRate = prod.SampleRate;
            ParaUpdata();
            Show();

            // The worker runs in an endless loop; as a background thread it ends with the program.
            thread = new System.Threading.Thread(FirFunc);
            thread.IsBackground = true;
            thread.Start();
        }

        // 取得参数表中参数地址
        protected override void GetSame()
        {
            // The cast gives null if the block is not an EnvPara, and every later use of chanPara
            // depends on it.
            chanPara = modePara.IntEnvPart[chan] as EnvPara;
            fq = modePara.IntEnvPart[chan];
            dest = DestGrop.IntEnv;
            chmax = modePara.CountIntEnv;
            // The delay limit comes from the product for this destination and channel, so it
            // depends on the device model.
            delay_max = ((ProductInterface)product).GetDelayMax(dest, 0, chan);
        }

        protected override void InitPanelFilter()
        {
            // One button per tone filter and per shaped-filter entry. The low-cut gets no slot in
            // this count; it gets the LC button, when the channel has one (a DSP-PRO has none).
            int count = chanPara.CountFt + chanPara.CountFD; ;
            // The two false arguments turn off the remaining panel options. The LowCut null check
            // decides whether the LC button exists.
            panelFilter.SetFilterNum(count, chanPara.LowCut != null, false, false);
            panelFilter.SetFilterBtn(ButtonFilter_Click, ButtonFirlter_MouseMove);
            // Fills button captions from the stored parameters. The LC button, when there, is the
            // last, at CountFt + CountFD.
            for (int index = panelFilter.CountBt - 1; index >= 0; index--)
            {
                ChangeBtnTextOrg(index);
            }
        }

        protected override void InitSumWave()
        {
            if (sumWave == null)
            {
                sumWave = new SumWave();
            }
            // Reserves two slots beyond the filters. Slot CountFt+CountFD holds the low-cut curve,
            // and the last slot is turned off by CalcSumCurrent before each sum. For example, with
            // 8 tone and 5 FIR entries the count is 15: the low-cut is at 13 and slot 14 is
            // disabled.
            int count = chanPara.CountFt + chanPara.CountFD + 1 + 1;
            sumWave.EnSum = true;
            sumWave.EnPolygon = true;
            sumWave.Set(count, chmax, chan, pw, null, eo);
            // The channel's gain and delay are shown with the curve, so they are seeded from the
            // stored gain block.
            sumWave.WaveCh[chan].AvGain_ = chanPara.gain.gain;
            sumWave.WaveCh[chan].AvDelay = chanPara.gain.delay;
            sumWave.Bypass =
            sumWave.Bypass = (chanPara.gain as GainBypass) != null ? ((chanPara.gain as GainBypass).bypass != 0) : false;

            for (int index = 0; index < chanPara.CountFt; index++)
            {
                // Coefficients are recalculated at the current SampleRate before the gain curve is
                // built from them.
                DspAlgorithm.CalcAB(chanPara.FtArry[index], SampleRate);
                sumWave.WaveFt[index].CalcGain(chanPara.FtArry[index]);
                // Clears the occupy flag on every tone filter as the view is rebuilt.
                chanPara.FtArry[index].occupy = false;
            }

            for (int index = 0; index < chanPara.CountFD; index++)
            {
                int n = chanPara.CountFt + index;
                sumWave.WaveFt[n].CalcGain(chanPara.FdArry[index]);
            }
            // FIR taps are computed once here on the UI thread. Later edits hand the work to the
            // worker through AutoEvent.
            CalcHn();

            // Runs once when a low-cut exists and not at all otherwise.
            for (int subW = 0; subW < (chanPara.LowCut == null ? 0 : 1); subW++)
            {
                int fi = chanPara.CountFt + chanPara.CountFD + subW;
                DspAlgorithm.CalcAB(chanPara.LowCut, SampleRate);
                sumWave.WaveFt[fi].CalcHLCGain(chanPara.LowCut);
            }

            // Bit 512 of the device fault word picks the meter layout. When it is clear, type 1
            // shows this channel's analog and digital levels. When it is set, channel 0 uses type
            // 2 and every other channel uses type 3, matching the two-channel display in
            // RefreshAV. Only a DSP-T has the word; other products get type 1.
            muteAV1.Type = (((product as ProductDspt)?.state.fault ?? 0) & 512) == 0 ? 1 :
                (chan == 0 ? 2 : 3);
            // Starts the meter at -144 on both signals until RefreshAV brings real readings.
            muteAV1.SetSignal(-144.0f, -144.0f);
            muteAV1.SetLimit(0, -85, 0, -85);
            muteAV1.Visible = true;

        }

        protected override void CalcSumCurrent()
        {
            // Turns off the spare last slot reserved in InitSumWave so it adds nothing to the sum.
            sumWave.WaveFt[sumWave.Count - 1].enable = false;
            sumWave.CalcSum();
        }

        public override void RefreshAV()
        {
            // Only a DSP-T reports levels, so for any other product the meter is never updated.
            if (product as ProductDspt == null)
            {
                return;
            }
            if (InvokeRequired)
            {
                // BeginInvoke queues the refresh without blocking the caller that reported the new
                // state.
                BeginInvoke(new Action(RefreshAV));
                return;
            }
            if (((product as ProductDspt).state.fault & 512) == 0)
            {
                if (chan == 0)
                {
                    // The state readings are multiplied by 0.1 before display.
                    muteAV1.SetSignal((product as ProductDspt).state.analog1 * 0.1f, (product as ProductDspt).state.digital1 * 0.1f);
                }
                if (chan == 1)
                {
                    muteAV1.SetSignal((product as ProductDspt).state.analog2 * 0.1f, (product as ProductDspt).state.digital2 * 0.1f);
                }
                if (chan == 2)
                {
                    muteAV1.SetSignal((product as ProductDspt).state.analog3 * 0.1f, (product as ProductDspt).state.digital3 * 0.1f);
                }
                if (chan == 3)
                {
                    muteAV1.SetSignal((product as ProductDspt).state.analog4 * 0.1f, (product as ProductDspt).state.digital4 * 0.1f);
                }
            }
            else
            {
                // In the two-channel layout, channel 0 shows both analog readings and channel 1
                // both digital ones. Channels 2 and 3 are left unchanged.
                if (chan == 0)
                    muteAV1.SetSignal((product as ProductDspt).state.analog1 * 0.1f, (product as ProductDspt).state.analog2 * 0.1f);
                if (chan == 1)
                    muteAV1.SetSignal((product as ProductDspt).state.digital1 * 0.1f, (product as ProductDspt).state.digital2 * 0.1f);
            }

        }

        protected override void ChangeBtnTextOrg(int index)
        {
            // n is the position past the tone filters. Each branch tests a higher range, so an
            // index beyond the low-cut slot sets no caption.
            int n = index - chanPara.CountFt;
            if (index < chanPara.CountFt)
            {
                Filter fi = chanPara.FtArry[index];
                panelFilter.SetBtn(index, fi.GetBtnText(), fi.enable == 1);
            }
            else if (n < chanPara.CountFD)
            {
                FirDescribe fi = chanPara.FdArry[n];
                panelFilter.SetBtn(index, fi.GetBtnText(), fi.enable == 1);
            }
            else if (n == chanPara.CountFD)
            {
                FilterHLC2 fi = chanPara.LowCut;
                panelFilter.SetBtn(index, fi.GetBtnText(), fi.enable == 1);
            }
        }

        protected override void ChangeCur()
        {
            int n = TimeIndex - chanPara.CountFt;
            if (TimeIndex < 0)
            {
                // With no selection, the cursor is hidden by giving it no points.
                sumWave.cursor.Count = 0;
                return;
            }
            if (n < 0)
            {
                Filter fi = chanPara.FtArry[TimeIndex];
                // GetOrg takes the selected filter so the cursor can be placed on its curve.
                sumWave.GetOrg(ref fi);
            }
            else if (n < chanPara.CountFD)
            {
                FirDescribe fi = chanPara.FdArry[n];
                sumWave.GetOrg(ref fi);
            }
            else if (n == chanPara.CountFD)
            {
                FilterHLCBass fi = chanPara.LowCut;
                sumWave.GetOrg(ref fi);
            }
            else
            {
                sumWave.cursor.Count = 0;
            }
        }

        protected override void SetRest(EventSource es, float val)
        {
            if (InvokeRequired)
            {
                DelegateFloat d = new DelegateFloat(SetRest);
                Invoke(d, new object[] { es, val });
                return;
            }

            // Resets the channel gain block first, then mirrors the zeroed gain, delay and bypass
            // into the curve and buttons. Then it sends the whole gain block to the product.
            chanPara.gain.Reset();
            sumWave.WaveCh[chan].AvGain_ = 0.0f;
            sumWave.WaveCh[chan].AvDelay = 0.0f;
            sumWave.Bypass = false;
            UpdataGain();
            UpDataDelay();
            UpdataBtnMute();
            UpdataBtnPhase();
            UpdataBtnBypass();
            ((ProductInterface)product).UpdataGain(dest, 0, chan, GainOp.OpAll__);

            TimeIndex = -1;
            int n = 0;
            // Tone filter n is reset to centre fc[n] with q 1.732, so filter 0 sits at 32 and
            // filter 3 at 125.
            float[] fc = new float[8] { 32, 50, 80, 125, 200, 320, 500, 800 };
            for (n = 0; n < chanPara.CountFt; n++)
            {
                Filter fi = chanPara.FtArry[n];
                fi.Reset();
                fi.f0 = fc[n];
                fi.q = 1.732f;
                ChangeBtnTextOrg(n);
                // TimeIndex is moved to each filter in turn because UpdataFilter sends the filter
                // at that index.
                TimeIndex = n;
                DspAlgorithm.CalcAB(fi, SampleRate);
                sumWave.WaveFt[TimeIndex].CalcGain(fi);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
                ((ProductInterface)product).UpdataFilter(dest, 0, chan, TimeIndex);
            }

            for (n = 0; n < chanPara.CountFD; n++)
            {
                TimeIndex = chanPara.CountFt + n;
                FirDescribe fi = chanPara.FdArry[n];
                fi.Reset();
                ChangeBtnTextOrg(TimeIndex);
                sumWave.WaveFt[TimeIndex].CalcGain(fi);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
                ((ProductInterface)product).UpdataFilter(dest, 0, chan, TimeIndex);
            }
            // One Set after all FIR entries are reset makes the worker recompute the taps a single
            // time.
            AutoEvent.Set();

            FilterHLC2 fif1 = chanPara.LowCut;
            if (fif1 != null)
            {
                fif1.enable = 0;
                fif1.code = 0;
                fif1.f0 = 1000.0F;
                fif1.slope = 24.0f;
                // After the FIR loop n equals CountFD, so CountFt+n is the low-cut slot. With 8
                // tone and 5 FIR entries that is 13.
                ChangeBtnTextOrg(chanPara.CountFt + n);
                TimeIndex = chanPara.CountFt + n;
                DspAlgorithm.CalcAB(fif1, SampleRate);
                sumWave.WaveFt[TimeIndex].CalcHLCGain(fif1);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
                ((ProductInterface)product).UpdataFilter(dest, 0, chan, TimeIndex);
            }

            CalcSumCurrent();
            // Ends with no selection, so the focus, cursor and detail panel are all cleared.
            TimeIndex = -1;
            panelFilter.FocusBtn(TimeIndex);
            ChangeCur();
            ChangeDel();
            ReDraw();

            // Msg marks a change that came from outside this window. Only local changes are
            // broadcast, so linked views do not echo messages back and forth.
            if (es != EventSource.Msg)
            {
                UserMessage.TwoValueMessage<int, float> msg = new UserMessage.TwoValueMessage<int, float>(chan, val);
                UserMessage.P2P d = new UserMessage.P2P(MsgSource);
                MessageEvent?.BeginInvoke(d, UserMessage.MSG_TYPE.PEQ_REST, msg, null, null);
            }
            // SentWaveChan(0) here; GetCurve sends with 3 after a single-filter change.
            SentWaveChan(0);
        }

        protected override void SetEnab(EventSource es, float val)
        {
            if (InvokeRequired)
            {
                DelegateFloat d = new DelegateFloat(SetEnab);
                Invoke(d, new object[] { es, val });
                return;
            }
            // Only bit 0 of the value is kept, so 2 turns the filter off and 3 turns it on.
            byte enb = (byte)(((int)val) & 1);
            int n = TimeIndex - chanPara.CountFt;

            if (TimeIndex < 0)
                return;
            if (TimeIndex < chanPara.CountFt)
            {
                chanPara.FtArry[TimeIndex].enable = enb;
            }
            else if (n < chanPara.CountFD)
            {
                chanPara.FdArry[n].enable = enb;
            }
            else if (n == chanPara.CountFD)
            {
                chanPara.LowCut.enable = enb;
            }
            else
            {
                return;
            }

            btn_enable.Checked = enb != 0;
            GetCurve();
            if (es != EventSource.Msg)
            {
                // Tone filters keep their own index in the message, and later entries are sent as
                // negatives. With CountFt 8, the first FIR entry (index 8) goes out as -1 and
                // index 13 as -6.
                int temp = TimeIndex < chanPara.CountFt ? TimeIndex : -TimeIndex - 1 + chanPara.CountFt;
                UserMessage.ThreeValueMessage<int, int, float> msg = new UserMessage.ThreeValueMessage<int, int, float>(chan, temp, val);
                UserMessage.P2P d = new UserMessage.P2P(MsgSource);
                MessageEvent?.BeginInvoke(d, UserMessage.MSG_TYPE.PEQ_FTEN, msg, null, null);
            }
        }

        protected override void SetCode(EventSource es, float val)
        {
            if (InvokeRequired)
            {
                DelegateFloat d = new DelegateFloat(SetCode);
                Invoke(d, new object[] { es, val });
                return;
            }
            int n = TimeIndex - chanPara.CountFt;

            if (TimeIndex < 0)
                return;
            // For a shaped-filter entry nothing is stored. The limits, detail panel and curve are
            // still refreshed, and the message is still sent.
            if (n < 0)
            {
                chanPara.FtArry[TimeIndex].code = (ushort)val;
            }
            else if (n < chanPara.CountFD)
            {

            }
            else if (n == chanPara.CountFD)
            {
                chanPara.LowCut.code = (ushort)val;
            }
            else
            {
                return;
            }
            // A new code can change the parameter ranges and the detail panel, so both are
            // refreshed before the curve.
            GetLimit();
            ChangeDel();
            GetCurve();
            if (es != EventSource.Msg)
            {
                int temp = TimeIndex < chanPara.CountFt ? TimeIndex : -TimeIndex - 1 + chanPara.CountFt;
                UserMessage.ThreeValueMessage<int, int, float> msg = new UserMessage.ThreeValueMessage<int, int, float>(chan, temp, val);
                UserMessage.P2P d = new UserMessage.P2P(MsgSource);
                MessageEvent?.BeginInvoke(d, UserMessage.MSG_TYPE.PEQ_FTCO, msg, null, null);
            }
        }

        protected override void SetFreq(EventSource es, float val)
        {
            if (InvokeRequired)
            {
                DelegateFloat d = new DelegateFloat(SetFreq);
                Invoke(d, new object[] { es, val });
                return;
            }
            int n = TimeIndex - chanPara.CountFt;

            if (TimeIndex < 0)
                return;
            if (n < 0)
            {
                Filter filter = chanPara.FtArry[TimeIndex];
                if (filter.f0 == val)
                {
                    return;
                }
                filter.f0 = val;
            }
            else if (n < chanPara.CountFD)
            {
                FirDescribe filter = chanPara.FdArry[n];
                if (filter.f0 == val)
                {
                    return;
                }
                filter.f0 = val;
            }
            else if (n == chanPara.CountFD)
            {
                FilterHLC2 filter = chanPara.LowCut;
                if (filter.f0 == val)
                {
                    return;
                }
                filter.f0 = val;
            }
            else
            {
                return;
            }
            if (es != EventSource.First_)
            {
                // The panel is updated to show the new value unless the change came from it. The
                // order matters because setting the panel may raise events again, which the
                // equality check above stops.
                panelFreq.Value = val;
            }
            GetCurve();

            if (es != EventSource.Msg)
            {
                int temp = TimeIndex < chanPara.CountFt ? TimeIndex : -TimeIndex - 1 + chanPara.CountFt;
                UserMessage.ThreeValueMessage<int, int, float> msg = new UserMessage.ThreeValueMessage<int, int, float>(chan, temp, val);
                UserMessage.P2P d = new UserMessage.P2P(MsgSource);
                MessageEvent?.BeginInvoke(d, UserMessage.MSG_TYPE.PEQ_FTF0, msg, null, null);
            }
        }

        protected override void SetQSlp(EventSource es, float val)
        {
            if (InvokeRequired)
            {
                DelegateFloat d = new DelegateFloat(SetQSlp);
                Invoke(d, new object[] { es, val });
                return;
            }
            int n = TimeIndex - chanPara.CountFt;

            if (TimeIndex < 0)
                return;
            // Tone filters store Q or slope in SlopeOrQ, the low-cut stores only slope, and FIR
            // entries return without any change.
            if (n < 0)
            {
                Filter filter = chanPara.FtArry[TimeIndex];
                if (filter.SlopeOrQ == val)
                {
                    return;
                }
                filter.SlopeOrQ = val;
            }
            else if (n < chanPara.CountFD)
            {
                return;
            }
            else if (n == chanPara.CountFD)
            {
                FilterHLC2 filter = chanPara.LowCut;
                if (filter.slope == val)
                {
                    return;
                }
                filter.slope = val;
            }
            else
            {
                return;
            }
            if (es != EventSource.First_)
            {
                panelQSlp.Value = val;
            }
            GetCurve();

            if (es != EventSource.Msg)
            {
                int temp = TimeIndex < chanPara.CountFt ? TimeIndex : -TimeIndex - 1 + chanPara.CountFt;
                UserMessage.ThreeValueMessage<int, int, float> msg = new UserMessage.ThreeValueMessage<int, int, float>(chan, temp, val);
                UserMessage.P2P d = new UserMessage.P2P(MsgSource);
                MessageEvent?.BeginInvoke(d, UserMessage.MSG_TYPE.PEQ_FTQS, msg, null, null);
            }
        }

        protected override void SetGain(EventSource es, float val)
        {
            if (InvokeRequired)
            {
                DelegateFloat d = new DelegateFloat(SetGain);
                Invoke(d, new object[] { es, val });
                return;
            }
            // Clamps to the ranges that GetLimit last loaded for the selection. The clamp runs
            // before the selection check, and the clamped value is the one broadcast.
            if (val > ftLimit.gain.max)
            {
                val = ftLimit.gain.max;
            }
            if (val < ftLimit.gain.min)
            {
                val = ftLimit.gain.min;
            }
            int n = TimeIndex - chanPara.CountFt;

            if (TimeIndex < 0)
                return;
            if (n < 0)
            {
                Filter filter = chanPara.FtArry[TimeIndex];
                if (filter.gain == val)
                {
                    return;
                }
                filter.gain = val;
            }
            else if (n < chanPara.CountFD)
            {
                FirDescribe filter = chanPara.FdArry[n];
                if (filter.gain == val)
                {
                    return;
                }
                filter.gain = val;
            }
            else
            {
                return;
            }
            if (es != EventSource.First_)
            {
                panelGain.Value = val;
            }
            GetCurve();

            if (es != EventSource.Msg)
            {
                int temp = TimeIndex < chanPara.CountFt ? TimeIndex : -TimeIndex - 1 + chanPara.CountFt;
                UserMessage.ThreeValueMessage<int, int, float> msg = new UserMessage.ThreeValueMessage<int, int, float>(chan, temp, val);
                UserMessage.P2P d = new UserMessage.P2P(MsgSource);
                MessageEvent?.BeginInvoke(d, UserMessage.MSG_TYPE.PEQ_FTGA, msg, null, null);
            }
        }

        protected override void SetPast(EventSource es, object val)
        {
            if (this.InvokeRequired)
            {
                CallBackArry d = new CallBackArry(SetPast);
                Invoke(d, new object[] { es, val });
                return;
            }
            if (val == null)
                return;
            // The exact runtime types must match, so a block of a derived or base type is rejected
            // without any message.
            if (val.GetType() != chanPara.GetType())
            {
                return;
            }

            // Both error texts are joined and shown in one box. The rest of the paste is still
            // applied even when errors are reported.
            chanPara.SetGainAndPEQ(val as ChanPara, out string errorStr1, out string errorStr2);
            errorStr2 = errorStr1 + errorStr2;
            if (!string.IsNullOrEmpty(errorStr2))
            {
                MessageBoxEx.Show(errorStr2);
            }
            // ParaUpdata rebuilds the window from the updated block before the gain and each
            // filter are sent to the device.
            ParaUpdata();
            SentWaveChan(0);
            ((ProductInterface)product).UpdataGain(dest, 0, chan, GainOp.OpAll__);
            // The field TimeIndex is the loop variable because UpdataFilter sends the filter at
            // that index. Resetting it to -1 afterwards leaves nothing selected.
            for (TimeIndex = 0; TimeIndex < panelFilter.CountBt; TimeIndex++)
            {
                ((ProductInterface)product).UpdataFilter(dest, 0, chan, TimeIndex);
            }
            TimeIndex = -1;

        }

        protected override void SetPastPEQ(EventSource es, object val)
        {
            if (this.InvokeRequired)
            {
                CallBackArry d = new CallBackArry(SetPastPEQ);
                Invoke(d, new object[] { es, val });
                return;
            }
            if (val == null)
                return;
            if (val.GetType() != chanPara.GetType())
            {
                return;
            }
            // Same flow as SetPast, but only the filters are copied, so the gain block is neither
            // changed nor sent.
            chanPara.SetPEQ(val as ChanPara, out string errorStr1, out string errorStr2);
            errorStr2 = errorStr1 + errorStr2;
            if (!string.IsNullOrEmpty(errorStr2))
            {
                MessageBoxEx.Show(errorStr2);
            }
            ParaUpdata();
            SentWaveChan(0);
            for (TimeIndex = 0; TimeIndex < panelFilter.CountBt; TimeIndex++)
            {
                ((ProductInterface)product).UpdataFilter(dest, 0, chan, TimeIndex);
            }
            TimeIndex = -1;

        }

        protected override void ChangeDel()
        {
            // Picks the detail panel for the selection: all hidden with none, the IIR panel for
            // tone filters, or the panel for the given FIR entry or low-cut.
            EnvPara l = chanPara;

            int n = TimeIndex - l.CountFt;
            if (TimeIndex < 0)
            {
                ChangeDelAllHide();
            }
            else if (TimeIndex < l.CountFt)
            {
                ChangeDelIIR();
            }
            else if (n < l.CountFD)
            {
                ChangeDelFirDescribe(l.FdArry[n]);
            }
            else if (n == l.CountFD)
            {
                ChangeDelHLC(l.LowCut);
            }

            ChangeDelRefresh();
        }

        protected override string GetFilterName()
        {
            string name = "";
            if (TimeIndex < 0)
            {
                return name;
            }
            // Only tone filters supply a name; FIR entries, the low-cut and no selection give an
            // empty string.
            if (TimeIndex < chanPara.CountFt)
            {
                return chanPara.FtArry[TimeIndex].GetName();
            }
            return name;
        }

        protected override void GetLimit()
        {
            int fn = TimeIndex - chanPara.CountFt;

            if (TimeIndex < 0)
                return;
            if (fn < 0)
            {
                // The selected filter fills ftLimit, which the panels below and SetGain's clamp
                // both read.
                chanPara.FtArry[TimeIndex].GetParaLimit(ftLimit);
            }
            else if (fn < chanPara.CountFD)
            {
                chanPara.FdArry[fn].GetParaLimit(ftLimit);
            }
            else if (fn == chanPara.CountFD)
            {
                chanPara.LowCut.GetParaLimit(ftLimit);
            }
            else
            {
                return;
            }
            // The frequency panel gets step 0, while the Q/slope and gain panels use the filter's
            // own step.
            panelFreq.SetMaxMin(ftLimit.fa.max, ftLimit.fa.min, 0);
            panelQSlp.SetMaxMin(ftLimit.sa.max, ftLimit.sa.min, ftLimit.sa.step);
            panelGain.SetMaxMin(ftLimit.gain.max, ftLimit.gain.min, ftLimit.gain.step);
        }

        protected override void GetCurve()
        {
            ChangeBtnTextOrg(TimeIndex);
            int n = TimeIndex - chanPara.CountFt;

            if (TimeIndex < 0)
                return;
            if (n < 0)
            {

                Filter f1 = chanPara.FtArry[TimeIndex];
                DspAlgorithm.CalcAB(f1, SampleRate);
                sumWave.WaveFt[TimeIndex].CalcGain(f1);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
            }
            else if (n < chanPara.CountFD)
            {
                // FIR taps are not computed here. The Set wakes the worker, which computes them
                // and then calls UpdataFir, so the taps reach the product after this method
                // returns.
                sumWave.WaveFt[TimeIndex].CalcGain(chanPara.FdArry[n]);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();
                AutoEvent.Set();
            }
            else if (n == chanPara.CountFD)
            {
                FilterHLC2 fl = chanPara.LowCut;
                // Low-cut coefficients are recalculated at SampleRate before its curve is rebuilt.
                DspAlgorithm.CalcAB(fl, SampleRate);
                sumWave.WaveFt[TimeIndex].CalcHLCGain(fl);
                sumWave.WaveFt[TimeIndex].CalcCurveMage();

            }
            else
            {
                return;
            }

            CalcSumCurrent();
            ChangeCur();
            ReDraw();
            // Redraws and shares the curve before the selected filter is sent to the product.
            SentWaveChan(3);
            ((ProductInterface)product)?.UpdataFilter(dest, 0, chan, TimeIndex);
        }

        private void FirFunc()
        {
            while (true)
            {
                // Blocks until GetCurve or SetRest signals, then computes the taps and sends them
                // through UpdataFir.
                AutoEvent.WaitOne();
                CalcHn();
                ((ProductInterface)product).UpdataFir(dest, 0, chan, 1);
                // The short pause after each send spaces out back-to-back runs when edits keep
                // arriving.
                Thread.Sleep(5);
            }
        }
        private void CalcHn()
        {
            // The tap calculation is timed and the time is logged for each run.
            Stopwatch sw = new Stopwatch();
            sw.Start();
            // Taps come from every FdArry entry at the current SampleRate and are written into
            // chanPara.fir.HnDsp.
            FirAlgorithm.CalcHn(ref chanPara.fir.HnDsp, SampleRate, chanPara.FdArry);
            sw.Stop();
            Log(string.Format("calc hn use {0} mS", sw.Elapsed.TotalMilliseconds));
            // Turns the FIR block on after taps exist; an enabled block is left as it is.
            if (chanPara.fir.enable == 0) chanPara.fir.enable = 1;
            UserMessage.TwoValueMessage<int, double[]> val = new UserMessage.TwoValueMessage<int, double[]>(SampleRate, chanPara.fir.HnDsp);
            UserMessage.P2P d = new UserMessage.P2P(MsgSource);
            // Sends the sample rate and taps as a message for display, through BeginInvoke on the
            // event delegate so this thread does not wait on listeners.
            MessageEvent?.BeginInvoke(d, UserMessage.MSG_TYPE.SHOW_FIR_HN, val, null, null);
        }

        protected override void Contr_Move(object sender, MouseEventArgs e)
        {
            bool change = false;
            int n = TimeIndex - chanPara.CountFt;

            if (TimeIndex < 0)
                return;
            else if (n < 0)
            {
                change = Contr_Move_IIR(e, ref chanPara.FtArry[TimeIndex]);
            }
            else if (n < 5)
            {
                change = Contr_Move_FirDescribe(e, ref chanPara.FdArry[n]);
            }
            else if (n == 5)
            {
                FilterHLCBass fhc = chanPara.LowCut;
                // A local copy is passed because a field cannot go by ref as the base type; it
                // holds the same object, so changes still reach LowCut.
                change = Contr_Move_HLC(e, ref fhc);
            }
            else
            {
                return;
            }
            if (change)
            {
                GetCurve();
            }
        }

        protected override void BtnImpt_Click(object sender, EventArgs e)
        {
            ImExportBinary trans = new ImExportBinary();
            // The import type is set from the channel block, with false for the second argument.
            ExportBlock.GetType(chanPara as ChanPara, false, ref trans.type);
            if (!trans.Import())
                return;
            if (trans.tag == null)
                return;
            // The bytes are decoded with !isOutPara. A null result, from a failed decode or a
            // block that is not a ChanPara, cancels the import.
            ChanPara f2 = ExportBlock.ArrayToData((byte[])trans.tag, !isOutPara) as ChanPara;
            if (f2 == null)
                return;
            // Routed through SetPast so the same type check, error box and device push apply as
            // for a paste.
            SetPast(EventSource.First_, f2);
        }

    }

}
