/*
 * Shows one meter-and-mute control (SyveTro.MuteAV) per output channel of a DSP product and keeps
 * it in step with the product's output parameters and live peak readings. ParaUpdata picks the
 * output array for the product class and grows or shrinks the mutes list to match it. It then sets
 * each channel's limits and signal visibility from the scheme mode, lays the controls out and
 * applies the localized text. Mute changes come in two directions through SetMute: messages update
 * the controls, and user clicks are sent out through MessageEvent. RefreshAV and ParaUpdata move
 * themselves onto the UI thread before touching controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP
{
    public partial class FormGeneral : Form
    {
        #region 公共量
        /// <summary>
        /// Product whose parameters, limits and live state feed every method here; the product
        /// class and scheme mode decide how many channels are used and how they are scaled.
        /// </summary>
        private ProductDspBase product;
        /// <summary>
        /// Outbound channel for mute changes made by the user; when null, a toggled mute changes
        /// only the control.
        /// </summary>
        public UserBaseMsgEvent MessageEvent;
        #endregion
        #region 放音量
        /// <summary>
        /// Index in this list is the channel number used by SetMute, SetMuteAV and RefreshAV;
        /// muteAV1 from the designer is always the first entry.
        /// </summary>
        private List<SyveTro.MuteAV> mutes = new List<SyveTro.MuteAV>();
        /// <summary>
        /// Flipped by the safe button; its value sets the button colour.
        /// </summary>
        private bool safe = false;
        #endregion
        #region 构造

        /// <summary>
        /// TopLevel is cleared before Show so the form can be embedded as a child control filling
        /// its host. ParaUpdata runs here, so the product must already hold output parameters.
        /// </summary>
        public FormGeneral(ref ProductDspBase prod)
        {
            this.Location = new Point(0,0);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Dock = DockStyle.Fill;
            this.TopLevel = false;
            InitializeComponent();
            mutes.Add(muteAV1);
            this.product = prod;
            this.ParaUpdata();
            this.Show();
        }
        #endregion

        public void ParaUpdata()
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks until the UI thread has rebuilt the controls, so callers see the
                // updated state when this returns.
                ModifyPara mp = ParaUpdata;
                this.Invoke(mp);
                return;
            }
            OutPutPara[] op = null;
            // Each product class keeps its own parameter area type, so the cast must match
            // DspClass; an unknown class throws rather than leaving op null.
            switch (product.DspClass)
            {
                case DspClass.DSPD:
                    op = ((ProductDspd)product).paraArea.modePara.OutPutPart;
                    break;
                case DspClass.DSPP:
                    op = ((ProductDspp)product).paraArea.modePara.OutPutPart;
                    break;
                case DspClass.DSPT:
                    op = ((ProductDspt)product).paraArea.modePara.OutPutPart;
                    break;
                case DspClass.DSPX:
                    op = ((ProductDspx)product).paraArea.modePara.OutPutPart;
                    break;
                default:
                    throw new Exception(string.Format("未能处理的DSP型号:{0}", product.DspClass));
            }

            // Brings the number of meter controls to exactly one per output; surplus controls are
            // taken from the end, which keeps muteAV1 at index 0.
            while (mutes.Count < op.Length)
            {
                SyveTro.MuteAV ma = new SyveTro.MuteAV();
                this.Controls.Add(ma);
                mutes.Add(ma);
            }
            while (mutes.Count > op.Length)
            {
                SyveTro.MuteAV ma = mutes[mutes.Count - 1];
                this.Controls.Remove(ma);
                mutes.RemoveAt(mutes.Count - 1);
            }
            // Limits come from channel 0 only and are shared by all channels in the switch below.
            int a, b;
            a = (int)product.limits[0].MaxPeakCurr; b = (int)product.limits[0].MaxPeakVolt;
            // Bridged or paralleled modes double the current or voltage limit. For example, a 20 A
            // channel-0 limit gives a 40 A scale in 1xPBTL. An unlisted mode leaves the controls
            // unconfigured.
            switch (product.SchmeMode)
            {
                case "1xPBTL":
                    this.SetMuteAV(0, op[0].gain.mute, a * 2, b, true);
                    break;
                case "1xBTL":
                    this.SetMuteAV(0, op[0].gain.mute, a, b, true);
                    break;
                case "2xBTL":
                    this.SetMuteAV(0, op[0].gain.mute, a, b, true);
                    this.SetMuteAV(1, op[1].gain.mute, a, b, false);
                    break;
                case "2xPTL":
                    this.SetMuteAV(0, op[0].gain.mute, a * 2, b, true);
                    this.SetMuteAV(1, op[1].gain.mute, a * 2, b, true);
                    break;
                case "2xSE":
                    this.SetMuteAV(0, op[0].gain.mute, a, b, true);
                    this.SetMuteAV(1, op[1].gain.mute, a, b, true);
                    break;
                case "2xSE+1xBTL":
                    this.SetMuteAV(0, op[0].gain.mute, a, b, true);
                    this.SetMuteAV(1, op[1].gain.mute, a, b, true);
                    this.SetMuteAV(2, op[2].gain.mute,a, b*2, false);
                    break;
                case "4xSE":
                    // On DSPD products, channels 2 and 3 get no signal display, because RefreshAV
                    // never feeds them there.
                    bool visiable = !(product is ProductDspd);
                    this.SetMuteAV(0, op[0].gain.mute, a, b, true);
                    this.SetMuteAV(1, op[1].gain.mute, a, b, true);
                    this.SetMuteAV(2, op[2].gain.mute, a, b, visiable);
                    this.SetMuteAV(3, op[3].gain.mute, a, b, visiable);
                    break;
            }
            this.ReChangeControls();
            this.ChangeLanguage();
        }

        public void UpOutMode()
        {
            // Only DSPT products carry an output-mode code; for others this does nothing.
            ProductDspt pds = product as ProductDspt;
            if (pds == null) return;
            OutMode.Code mode = pds.paraArea.modePara.outMode.Code;
            OutPutPara[] op = pds.paraArea.modePara.OutPutPart;
            // Flag maps the mode code to a channel bitmask: bit i set shows channel i. For
            // example, a mask of 0b0011 shows channels 0 and 1. The loop assumes at least four
            // controls, outputs and limits.
            uint Channel = OutMode.Flag[(int)mode];
            for (int i = 0; i < 4; i++)
            {
                bool v = (Channel & (1 << i)) != 0;
                mutes[i].Visible = v;
                var l = product.limits[i];
                SetMuteAV(i, op[i].gain.mute, (int)l.MaxPeakCurr, (int)l.MaxPeakVolt, true);
            }
        }

        private void SetMuteAV(int chan, byte m, int a, int v, bool visible)
        {
            SyveTro.MuteAV pm = mutes[chan];
            pm.Margin = new Padding(10);
            pm.Chan = chan;
            pm.SignalVisible = visible;
            // Sets the current limit a and the voltage limit v on the meter scale.
            pm.SetLimit(a, 1, v, 2);

            // Removing the handler before adding it keeps exactly one subscription, even though
            // ParaUpdata and UpOutMode call this repeatedly.
            pm.StatusChanged -= new SyveTro.MuteAV.ChangedEventHandler(ChangeMute);
            pm.StatusChanged += new SyveTro.MuteAV.ChangedEventHandler(ChangeMute);
            // Uses the Msg source, so the stored mute value is only shown and is not echoed back
            // out.
            SetMute(EventSource.Msg, chan, m);
        }

        private void ReChangeControls()
        {
            int baseX = 20;
            // Splits the form width into one more slot than there are meters, for the side panel,
            // then subtracts margins; the result is floored at 124. For example, at a width of 814
            // with two meters: 814/3 - 40 = 231.
            int weith = this.Width / (mutes.Count + 1) - (baseX + baseX);
            int height = this.Height - 50;
            if (weith < 124)
                weith = 124;
            Size size = SyveTro.MuteAV.GetSize(new Size(weith, height));
            int myX = 0;
            for (int i = 0; i < mutes.Count; i++)
            {
                SyveTro.MuteAV mavo = mutes[i];
                mavo.Size = size;
                // Meters sit side by side from x = 10, each advanced by its width plus a 20 px
                // gap.
                myX = baseX / 2 + ((mavo.Width + baseX) * i);
                mavo.Location = new Point(myX, 25);
            }
            // The hidden group box and the safe button go into the column after the last meter.
            myX = baseX / 2 + ((this.muteAV1.Width + baseX) * mutes.Count);
            this.groupBox1.Location = new Point(myX, 25);
            this.btnSafe.Location = new Point(myX, 135);
        }

        private void ChangeLanguage()
        {
            foreach (SyveTro.MuteAV m in mutes)
            {
                m.Text = Resource.Mute;
            }
        }
        public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            switch (cmd)
            {
                case MSG_TYPE.Language:
                    this.ChangeLanguage();
                    break;
                case MSG_TYPE.PEQ_MUTE:
                    // Other payload types for PEQ_MUTE are ignored.
                    if (msg is TwoValueMessage<int, float>)
                    {
                        var m = msg as TwoValueMessage<int, float>;
                        SetMute(EventSource.Msg, m.value1, m.value2);
                    }
                    break;
            }
            return 0;
        }

        public void RefreshAV()
        {
            //控件事件在非UI线程中救出问题
            if (this.InvokeRequired)
            {
                // BeginInvoke does not wait, so the caller is not held up by the UI thread.
                this.BeginInvoke(new Action(RefreshAV));
                return;
            }

            switch (product.DspClass)
            {
                case DspClass.DSPD:
                    ProductDspd pd = (ProductDspd)product;
                    short iPeak, vPeak;
                    switch (product.SchmeMode)
                    {
                        case "1xPBTL":
                            // Bridged outputs show the larger of the two physical channels on one
                            // meter. Readings are in tenths: a raw value of 123 gives 12.3, and
                            // doubled values such as 1xPBTL current 50 give 10.0.
                            vPeak = pd.state.vout1 > pd.state.vout2 ? pd.state.vout1 : pd.state.vout2;
                            iPeak = pd.state.iout1 > pd.state.iout2 ? pd.state.iout1 : pd.state.iout2;
                            mutes[0].SetSignal(iPeak * 2 / 10f, vPeak * 2 / 10f);
                            break;
                        case "1xBTL":
                            vPeak = pd.state.vout1 > pd.state.vout2 ? pd.state.vout1 : pd.state.vout2;
                            iPeak = pd.state.iout1 > pd.state.iout2 ? pd.state.iout1 : pd.state.iout2;
                            mutes[0].SetSignal(iPeak / 10f, vPeak * 2 / 10f);
                            break;
                        case "2xBTL":
                            vPeak = pd.state.vout1 > pd.state.vout2 ? pd.state.vout1 : pd.state.vout2;
                            iPeak = pd.state.iout1 > pd.state.iout2 ? pd.state.iout1 : pd.state.iout2;
                            mutes[0].SetSignal(iPeak / 10f, vPeak * 2 / 10f);
                            break;
                        case "2xPTL":
                            mutes[0].SetSignal(pd.state.iout1 * 2 / 10f, pd.state.vout1 / 10f);
                            mutes[1].SetSignal(pd.state.iout2 * 2 / 10f, pd.state.vout2 / 10f);
                            break;
                        case "2xSE":
                        case "2xSE+1xBTL":
                            mutes[0].SetSignal(pd.state.iout1 / 10f, pd.state.vout1 / 10f);
                            mutes[1].SetSignal(pd.state.iout2 / 10f, pd.state.vout2 / 10f);
                            break;
                        default:
                            break;
                    }
                    break;
                case DspClass.DSPP:
                    ProductDspp pp = (ProductDspp)product;
                    mutes[0].SetSignal(pp.state.iPeak1 / 10f, pp.state.vPeak1 / 10f);
                    mutes[1].SetSignal(pp.state.iPeak2 / 10f, pp.state.vPeak2 / 10f);
                    mutes[2].SetSignal(pp.state.iPeak3 / 10f, pp.state.vPeak3 / 10f);
                    mutes[3].SetSignal(pp.state.iPeak4 / 10f, pp.state.vPeak4 / 10f);
                    break;
                case DspClass.DSPT:
                    ProductDspt pt = (ProductDspt)product;
                    // DSPT peaks are passed to SetSignal without division.
                    mutes[0].SetSignal(pt.peak.peaks[0].i, pt.peak.peaks[0].v);
                    mutes[1].SetSignal(pt.peak.peaks[1].i, pt.peak.peaks[1].v);
                    mutes[2].SetSignal(pt.peak.peaks[2].i, pt.peak.peaks[2].v);
                    mutes[3].SetSignal(pt.peak.peaks[3].i, pt.peak.peaks[3].v);
                    break;
                default:
                    Console.WriteLine("FormGeneral.RefreshAV() as {0}", product.DspClass);
                    break;
            }
        }

        private void ChangeMute(int ch, bool val)
        {
            // Uses the First_ source so a user click is sent out through MessageEvent rather than
            // written back to the control.
            SetMute(EventSource.First_, ch, val ? 1 : 0);
        }

        private delegate void CallBackMute(EventSource es, int ch, float val);
        private void SetMute(EventSource es, int ch, float val)
        {
            if (this.InvokeRequired)
            {
                CallBackMute cbm = this.SetMute;
                this.Invoke(cbm, es, ch, val);
            }
            else
            {
                // Channel numbers outside the current list of meters are dropped silently.
                if (ch < 0) return;
                if (ch >= mutes.Count) return;
                // A Msg source comes from the device side and only updates the control. Any other
                // source comes from a user click and is raised asynchronously as a PEQ_MUTE
                // message, value 1 or 0.
                if (es == EventSource.Msg)
                {
                    var buu = mutes[ch];
                    buu.Mute = val == 0 ? false : true;
                }
                else
                {
                    TwoValueMessage<int, float> ctrlMsg = new TwoValueMessage<int, float>(ch, val);
                    if (MessageEvent != null)
                        MessageEvent.BeginInvoke(new P2P(MsgSource.General), MSG_TYPE.PEQ_MUTE, ctrlMsg, null, null);
                }
            }
        }

        private void ButtonSafe_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            safe = !safe;
            Color c = Color.FromArgb(93, 80, 57);
            if (safe) c = Color.FromArgb(198, 147, 36);
            // All three colours are set to the same value, so hovering over or pressing the button
            // does not change its look.
            btn.BackColor = c;
            btn.FlatAppearance.MouseDownBackColor = c;
            btn.FlatAppearance.MouseOverBackColor = c;
        }

        private void FormGeneral_FormClosed(object sender, FormClosedEventArgs e)
        {
            Console.WriteLine("{0}:{1}:FormGeneral Closed", product.io, product.id);
        }

        private void FormGeneral_Resize(object sender, EventArgs e)
        {
            ReChangeControls();
        }
    }
}
