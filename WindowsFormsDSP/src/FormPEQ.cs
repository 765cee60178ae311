/*
 * Drives an embedded parametric EQ editor for one channel: it shows and edits the channel's gain,
 * delay, mute, phase and bypass, and the filter picked by TimeIndex, draws the summed response
 * curves and keeps other views in step through MessageEvent. Every setter follows the same path:
 * marshal to the UI thread, write this.fq, update sumWave and the controls the change did not come
 * from, push the change to the product, then rebroadcast unless it arrived as a message. Incoming
 * MSG_TYPE commands reach the same setters through MessageProcess with EventSource.Msg, which
 * stops them being echoed back. ParaUpdata must run before any setter or drawing, because it fills
 * modePara, eo and the panel ranges and triggers the layout pass. TimeIndex is shared by
 * selection, drawing, limits and the paste loops, and -1 means no filter is selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using SOLLATIA;
using SyveTro;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP
{
    //负数表示第一级高通低通
    public partial class FormPEQ : Form, IBaseMsg
    {
        /// <summary>
        /// Only Form1_SizeChanged sets this again; when false, ReDraw returns without touching pw.
        /// </summary>
        protected bool enReDraw = true;
        protected ProductDspBase product;
        protected MsgSource MsgSource;
        protected DestGrop dest;
        protected bool isOutPara;               //输出参数界面
        protected ModePara modePara;
        protected ChanPara fq;                  //当前被编辑的参数，PEQ_OUT、PEQ_INP、PEQ_MID
        /// <summary>
        /// Filled from product.SampleRate in ParaUpdata and passed by ref to the FIR import, which
        /// may overwrite it.
        /// </summary>
        protected int SampleRate;
        public EQOPtionSum eo;
        public SumWave sumWave;
        protected int chan;
        /// <summary>
        /// Upper bound for both delay panels; it is applied in ParaUpdata, so it must hold its
        /// final value before that call.
        /// </summary>
        protected float delay_max=0;
        public UserBaseMsgEvent MessageEvent;
        /// <summary>
        /// Shared by every Cursor_Move call and by CheckHLPSlope, whose slope rounding uses
        /// ftLimit.sa.step.
        /// </summary>
        protected FilterLimit ftLimit = new FilterLimit();
        /// <summary>
        /// Selected filter slot in local numbering: 0..CountFt-1 for the regular filters, then
        /// CountFt and CountFt+1, then CountFt+2; -1 means nothing is selected and keeps GetLimit
        /// from running in ControlUpdata.
        /// </summary>
        protected int TimeIndex = -1;
        /// <summary>
        /// Channel count used for the link buttons: btnLink1 and btnLink2 appear from 2 channels,
        /// btnLink3 from 3 and btnLink4 from 4.
        /// </summary>
        protected int chmax = 1;
        protected FormFirSet formFirSet;

        private FormViewSet formViewSet;
        private FormViewOption formViewOption;

        public void _init()
        {
            // TopLevel is turned off so the form can be hosted inside another control instead of
            // opening as its own window.
            this.Location = new System.Drawing.Point(0, 0);
            this.TopLevel = false;

            // Must run before the handler wiring below, since pw and the panels are created here.
            this.InitializeComponent();

            this.pw.MouseDown += this.Contr_MouseDown;
            this.pw.MouseMove += this.Contr_MouseMove;
            this.pw.MouseUp += this.Contr_MouseUp;

            this.pw.YLEn = true;
            this.pw.YREn = true;
            // Each panel gets a display format and unit; the second number is the code that
            // ChangeObj later receives from that panel's ValueChange.
            this.panelAv__.SetTabIndex(100, 100, "{0:0.#}{1}", "dB");
            this.panelDelS.SetTabIndex(101, 103, "{0:0.##}{1}", "mS");
            this.panelDelM.SetTabIndex(104, 104, "{0}{1}", "m");
            this.panelFreq.SetTabIndex(300, 200, "{0}", null);
            this.panelQSlp.SetTabIndex(301, 201, "{0}", null);
            this.panelGain.SetTabIndex(302, 202, "{0}", null);
            // Fader code 101 pairs with panelAv__'s 100, so ChangeObj can tell the two gain
            // controls apart.
            this.panelFadr.Code = 101;

            // Every value control reports through ChangeObj, which sends the value to the matching
            // setter with a source tag.
            this.panelFadr.ValueChange += this.ChangeObj;
            this.panelAv__.ValueChange += this.ChangeObj;
            this.panelDelS.ValueChange += this.ChangeObj;
            this.panelDelM.ValueChange += this.ChangeObj;
            this.panelFreq.ValueChange += this.ChangeObj;
            this.panelQSlp.ValueChange += this.ChangeObj;
            this.panelGain.ValueChange += this.ChangeObj;
            this.panelFreq.StepType = 1;
            this.TimeIndex = -1;
        }

        public FormPEQ()
        {
            this._init();
        }

        /// <summary>
        /// Empty here; ParaUpdata calls it after modePara is chosen and before the link buttons, eo
        /// and the panels are set up.
        /// </summary>
        protected virtual void GetSame()
        { }

        protected virtual void InitPanelFilter()
        { }

        protected virtual void InitSumWave()
        { }

        /// <summary>
        /// Recomputes the combined curve in sumWave, which ControlUpdata calls before CalcSumOther
        /// and before redrawing.
        /// </summary>
        protected virtual void CalcSumCurrent()
        {
            this.sumWave.CalcSum();
        }

        /// <summary>
        /// Recomputes every channel sum except the one being edited; ControlUpdata and the
        /// view-range handler call it after the per-filter curves are rebuilt.
        /// </summary>
        protected virtual void CalcSumOther()
        {
            for (int ch = 0; ch < this.sumWave.WaveCh.Count; ch++)
            {
                if (ch != this.chan)
                {
                    this.sumWave.WaveCh[ch].CalcSumChan();
                }
            }
        }

        //计算曲线和画，将所有类的曲线加起来
        public void ParaUpdata()
        {
            // Can be reached from message handlers on other threads, so it re-enters itself on the
            // UI thread through Invoke and does no work on the calling thread.
            if (this.InvokeRequired)
            {
                CallBackPara call = new CallBackPara(this.ParaUpdata);
                this.Invoke(call);
                return;
            }

            // Cleared here on every refresh.
            this.isOutPara = false;
            this.SampleRate = this.product.SampleRate;

            // Each supported product class exposes modePara through its own paraArea; any other
            // DspClass throws, so the form cannot be refreshed for an unknown model.
            switch (this.product.DspClass)
            {
                case DspClass.DSPD:
                    this.modePara = (this.product as ProductDspd).paraArea.modePara;
                    break;
                case DspClass.DSPP:
                    this.modePara = (this.product as ProductDspp).paraArea.modePara;
                    break;
                case DspClass.DSPT:
                    this.modePara = (this.product as ProductDspt).paraArea.modePara;
                    break;
                case DspClass.DSPX:
                    this.modePara = (this.product as ProductDspx).paraArea.modePara;
                    break;
                default:
                    throw new Exception(string.Format("未能处理的DSP型号:{0}", this.product.DspClass));
            }

            this.GetSame();

            // Link buttons are only offered on the mid/input PEQ and output PEQ pages of non-DSPT
            // products; on every other page and product all four are hidden.
            if ((this.MsgSource == MsgSource.IntMidPEQ) || (this.MsgSource == MsgSource.OutPutPEQ))
            {
                if (!(this.product is ProductDspt))
                {
                    this.btnLink1.Visible = this.chmax >= 2;
                    this.btnLink2.Visible = this.chmax >= 2;
                    this.btnLink3.Visible = this.chmax >= 3;
                    this.btnLink4.Visible = this.chmax >= 4;
                    // Sets the Checked state of the link buttons from the current link group
                    // before the page is shown.
                    this.BtnLink_Set();
                }
                else
                {
                    this.btnLink1.Visible = false;
                    this.btnLink2.Visible = false;
                    this.btnLink3.Visible = false;
                    this.btnLink4.Visible = false;
                }
            }
            else
            {
                this.btnLink1.Visible = false;
                this.btnLink2.Visible = false;
                this.btnLink3.Visible = false;
                this.btnLink4.Visible = false;
            }

            // An existing eo is reused and only re-targeted with Set, so view options survive
            // repeated refreshes.
            this.eo = eo == null ? new EQOPtionSum() : eo;
            this.eo.Set(this.chmax, this.chan);

            // The fader and panelAv__ share the same 6 to -40 range with 0.1 steps; the array
            // gives the fader's tick labels.
            this.panelFadr.SetMaxMin(6, -40, 0.1f, new float[] { 6, 0, -5, -10, -15, -20, -25, -30, -35, -40 }, "dB");
            this.panelAv__.SetMaxMin(6, -40, 0.1f);
            // Both delay panels use the same 0..delay_max range with a 0.00001 step; only their Av
            // factors differ.
            this.panelDelS.SetMaxMin(this.delay_max, 0, 0.00001f);
            this.panelDelM.SetMaxMin(this.delay_max, 0, 0.00001f);
            this.panelDelS.Av = 1000;
            this.panelDelM.Av = 343;

            // Order matters: controls are filled from this.fq, the filter panel and sumWave are
            // built, and only then does ControlUpdata lay out and compute the curves that need
            // them.
            UpdataGain();
            UpDataDelay();
            UpdataBtnPhase();
            UpdataBtnMute();
            UpdataBtnBypass();
            InitPanelFilter();
            InitSumWave();
            ControlUpdata();
            ChangeLanguage();
            // Asks the host for the current clipboard object; Paste is enabled only when it has
            // exactly the same runtime type as this.fq.
            object v = GetPast();
            btnPast.Enabled = v != null && v.GetType() == this.fq.GetType();
        }

        private void ControlUpdata()
        {
            if (this.InvokeRequired)
            {
                CallBackPara call = new CallBackPara(this.ControlUpdata);
                this.Invoke(call);
                return;
            }

            // Vertical space left above panelLeft, less the 5 px top inset, a 10 px gap and the 4
            // px bottom margin. With a 590 px form and panelLeft 282 px high, height = 590 - 282 -
            // 5 - 10 - 4 = 289.
            int r = 10;
            int height = this.Height - this.panelLeft.Height - 5 - r - 4;
            this.panelFadr.Bili = 1.25f;
            this.panelFadr.Location = new System.Drawing.Point(8, 5);
            this.panelFadr.Size = new System.Drawing.Size(113, height);
            this.panelFadr.ReDraw();

            this.muteAV1.Location = new System.Drawing.Point(127, 5);
            this.muteAV1.Size = new System.Drawing.Size(112, height);

            // panelLeft is pinned 4 px above the form's bottom edge, below the fader and meter.
            this.panelLeft.Location = new System.Drawing.Point(5, this.Height - this.panelLeft.Height - 4);
            // The graph keeps its top-left at (250, 5) and shrinks by 260 x 160; at the designer
            // size of 1010 x 590 this gives 750 x 430.
            this.pw.Set(new Point(250, 5), this.Size - new Size(260, 160));

            // Axis limits depend on the selected filter, so they are only fetched when one is
            // selected.
            if (this.TimeIndex >= 0)
            {
                this.GetLimit();
            }

            // Centres panelFilter under pw.Boxer and stacks it directly above groupBoxDel, margins
            // included. With Boxer.X = 300, Boxer.Width = 600 and a 750 px panel, x = 300 + 300 -
            // 375 = 225.
            int x = this.pw.Boxer.X + this.pw.Boxer.Width / 2 - this.panelFilter.Size.Width / 2;
            int y = this.Height 
                - this.groupBoxDel.Height 
                - this.groupBoxDel.Margin.Top 
                - this.groupBoxDel.Margin.Bottom
                - this.panelFilter.Height
                - this.panelFilter.Margin.Top
                - this.panelFilter.Margin.Bottom;

            this.panelFilter.Location = new Point(x, y);

            // Same centring for groupBoxDel, written with shifts; it sits flush with the form's
            // bottom edge.
            x = this.pw.Boxer.X + (this.pw.Boxer.Width >> 1) - (this.groupBoxDel.Size.Width >> 1);
            y = this.Height 
                - this.groupBoxDel.Height 
                - this.groupBoxDel.Margin.Top 
                - this.groupBoxDel.Margin.Bottom;

            this.groupBoxDel.Location = new Point(x, y);

            // The graph size may have changed, so every filter curve is recalculated before the
            // sums and the redraw use them.
            for (int i = 0; i < this.sumWave.WaveFt.Count; i++)
            {
                this.sumWave.WaveFt[i].CalcCurveMage();
            }

            this.CalcSumCurrent();
            this.CalcSumOther();
            this.ChangeDel();
            this.ChangeCur();
            this.ReDraw();
        }

        public void UpOutMode()
        {
            // Only DSPT products have per-channel limits; for any other product nothing changes.
            ProductDspt dspt = this.product as ProductDspt;

            if (dspt == null)
            {
                return;
            }

            ChannelLimit cl = dspt.limits[this.chan];
            // Feeds the meter the peak current and peak voltage limits of this channel, truncated
            // to int.
            this.muteAV1.SetLimit((int)(cl.MaxPeakCurr), 1, (int)(cl.MaxPeakVolt), 2);
        }

        private object GetPast()
        {
            // Synchronous request: a handler on MessageEvent is expected to fill msg.value; with
            // no handler or no clipboard data the result stays null.
            P2P p = new P2P(this.MsgSource);
            OneValueMessage<object> msg = new OneValueMessage<object>(null);
            this.MessageEvent?.Invoke(p, MSG_TYPE.PAST_REQUEST, msg);
            return msg.value;
        }

        private void ChangeLanguage()
        {
            this.labelDelay.Text = Resource.Delay;
            this.btnMute.Text = Resource.Mute;
            this.btnReset.Text = Resource.Reset;
            this.btnExpt.Text = Resource.OpExport;
            this.btnImpt.Text = Resource.OpImport;
            this.btnCopy.Text = Resource.OpCopy;
            this.btnPast.Text = Resource.OpPaste;
            this.btnViewSet.Text = Resource.ViewSet;
            this.btnViewOption.Text = Resource.ViewOption;

            // The enable button shows one of these two texts; Checked is then assigned to itself
            // so ButtonCheck's Checked setter runs again with the new texts.
            this.btn_enable.TextArray = new string[] { Resource.Disable, Resource.Enabled };
            this.btn_enable.Checked = this.btn_enable.Checked;
            this.btn_fcode.Text = this.GetFilterName();
            this.btnFIRImpt.Text = "FIR " + Resource.Setting;
            this.labelType.Text = Resource.Type;
            this.labelFreq.Text = Resource.Frequency + " Hz";
            this.labelGain.Text = Resource.Gain + " dB";
            this.labelQVal.Text = Resource.QValue;
            this.labelSlop.Text = Resource.Slope;

            // Each caption is centred over its control. For labelFreq over panelFreq (Left 315,
            // width 113) with a 32 px label: 315 + ((113 - 32) >> 1) = 355.
            this.labelType.Left = this.btn_fcode.Left + ((this.btn_fcode.Width - this.labelType.Width) >> 1);
            this.labelFreq.Left = this.panelFreq.Left + ((this.panelFreq.Width - this.labelFreq.Width) >> 1);
            this.labelGain.Left = this.panelGain.Left + ((this.panelGain.Width - this.labelGain.Width) >> 1);
            this.labelQVal.Left = this.panelQSlp.Left + ((this.panelQSlp.Width - this.labelQVal.Width) >> 1);
            // labelQVal and labelSlop share one position over panelQSlp; which of them is visible
            // depends on the filter type.
            this.labelSlop.Left = this.panelQSlp.Left + ((this.panelQSlp.Width - this.labelSlop.Width) >> 1);

            // The English mute text gets a smaller font than the default 14.25 pt.
            this.btnMute.Font = new Font("宋体", this.btnMute.Text == "Mute" ? 10 : 14.25F);

            // Open child windows are also told to switch language.
            this.formViewSet?.MessageProcess(null, MSG_TYPE.Language, null);
            this.formViewOption?.MessageProcess(null, MSG_TYPE.Language, null);
            this.formFirSet?.MessageProcess(null, MSG_TYPE.Language, null);
        }

        public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            int index;
            // Entry point for commands from other views and child forms; every branch returns 0.
            switch (cmd)
            {
                case MSG_TYPE.Language:
                    this.ChangeLanguage();
                    break;
                case MSG_TYPE.VIEW_SET_PARA:
                    {
                        OneValueMessage<ViewSetPara> viewmsg = msg as OneValueMessage<ViewSetPara>;

                        if (viewmsg != null)
                        {
                            // View ranges travel both ways: a message addressed to Main is passed
                            // on through MessageEvent, and one coming from Main is applied to pw's
                            // axes.
                            if (p.dest == MsgSource.Main)
                            {
                                this.MessageEvent(p, cmd, msg);
                            }
                            else if (p.source == MsgSource.Main)
                            {
                                ViewSetPara vp = viewmsg.value;
                                this.pw.YLMax = vp.Gain_Max;
                                this.pw.YLMin = vp.Gain_Min;
                                this.pw.YRMax = vp.PhaseMax;
                                this.pw.YRMin = vp.PhaseMin;
                                this.pw.AxisMax = vp.FrequMax;
                                this.pw.AxisMin = vp.FrequMin;
                                // New axis ranges invalidate all curve images, so limits, curves
                                // and other channels' sums are all rebuilt before drawing.
                                this.GetLimit();
                                this.sumWave.CalcAllCurveMage();
                                this.CalcSumOther();
                                this.ChangeCur();
                                this.ReDraw();
                            }
                        }
                    }
                    break;
                case MSG_TYPE.COPY:
                    // Paste is enabled only when the copied object has exactly this.fq's runtime
                    // type; a missing or wrongly typed message lands in the catch and leaves Paste
                    // disabled.
                    if (p.source == MsgSource.Main)
                    {
                        bool en = false;
                        try
                        {
                            if ((msg as OneValueMessage<object>).value.GetType() == this.fq.GetType())
                            {
                                en = true;
                            }
                        }
                        catch
                        {

                        }

                        this.SetBtnPast(en);
                    }
                    break;
                case MSG_TYPE.PAST:
                    try
                    {
                        // The catch also absorbs a message that is not a OneValueMessage<object>,
                        // leaving the parameters unchanged.
                        this.SetPast(EventSource.Msg, (msg as OneValueMessage<object>).value);
                    }
                    catch
                    { }                    
                    break;
                case MSG_TYPE.PAST_PEQ:
                    try
                    {
                        this.SetPastPEQ(EventSource.Msg, (msg as OneValueMessage<object>).value);
                    }
                    catch
                    { }                    
                    break;
                case MSG_TYPE.LINK_GROUP:
                    OneValueMessage<int> m = msg as OneValueMessage<int>;

                    if (m != null)
                    {
                        // Link changes made by this channel are already shown by BtnLink1_Click,
                        // so only other channels' notifications refresh the buttons.
                        if (m.value != this.chan)
                        {
                            this.BtnLink_Set();
                        }
                    }
                    break;
                case MSG_TYPE.UPDATAUI:
                    // Full refresh followed by a full wave broadcast (cmd 0) so other views redraw
                    // this channel.
                    this.ParaUpdata();
                    this.SentWaveChan(0);
                    break;
                case MSG_TYPE.PEQ_REST:
                case MSG_TYPE.PEQ_AV__:
                case MSG_TYPE.PEQ_MUTE:
                case MSG_TYPE.PEQ_POLA:
                case MSG_TYPE.PEQ_DELY:
                case MSG_TYPE.PEQ_PASS:
                case MSG_TYPE.PEQ_INDE:
                    // These commands carry the channel in value1 and the value in value2; other
                    // payload types are ignored.
                    if (msg is TwoValueMessage<int, float>)
                    {
                        TwoValueMessage<int, float> m2 = msg as TwoValueMessage<int, float>;

                        if (cmd == MSG_TYPE.PEQ_AV__)
                        {
                            this.SetAv__(EventSource.Msg, m2.value2);
                        }
                        if (cmd == MSG_TYPE.PEQ_DELY)
                        {
                            this.SetDely(EventSource.Msg, m2.value2);
                        }
                        if (cmd == MSG_TYPE.PEQ_MUTE)
                        {
                            this.SetMute(EventSource.Msg, m2.value2);
                        }
                        if (cmd == MSG_TYPE.PEQ_POLA)
                        {
                            this.SetPhas(EventSource.Msg, m2.value2);
                        }
                        if (cmd == MSG_TYPE.PEQ_PASS)
                        {
                            this.SetPass(EventSource.Msg, m2.value2);
                        }
                        if (cmd == MSG_TYPE.PEQ_REST)
                        {
                            this.SetRest(EventSource.Msg, m2.value2);
                        }
                        if (cmd == MSG_TYPE.PEQ_INDE)
                        {
                            // Wire index to local slot: non-negative values are used as they are,
                            // negatives map after the regular filters. With CountFt = 10: -1 gives
                            // 10, -2 gives 11, -3 gives 12.
                            int i3 = (int)m2.value2;
                            int index1 = i3 < 0 ? this.fq.CountFt + (-i3 - 1) : i3;

                            // Slot CountFt+2 is only selectable when the output parameters carry a
                            // FIR; the TimeIndex check avoids reselecting, and so redrawing, the
                            // current slot.
                            if (index1 != (this.fq.CountFt + 2))
                            {
                                if (index1 != this.TimeIndex)
                                {
                                    this.SetIndex(EventSource.Msg, index1);
                                }
                            }
                            else if ((this.fq as OutPutPara).fir != null)
                            {
                                if (index1 != this.TimeIndex)
                                {
                                    this.SetIndex(EventSource.Msg, index1);
                                }
                            }
                        }
                    }
                    break;
                case MSG_TYPE.PEQ_FTEN:
                case MSG_TYPE.PEQ_FTCO:
                case MSG_TYPE.PEQ_FTF0:
                case MSG_TYPE.PEQ_FTQS:
                case MSG_TYPE.PEQ_FTGA:
                    if (msg is ThreeValueMessage<int, int, float>)
                    {
                        ThreeValueMessage<int, int, float> m3 = msg as ThreeValueMessage<int, int, float>;

                        if (m3.value2 < this.fq.CountFt)
                        {
                            // Negative wire indices, meaning the extra slots, are only accepted
                            // while isOutPara is true.
                            if ((m3.value2 >= 0) || this.isOutPara)
                            {
                                index = m3.value2 < 0 ? this.fq.CountFt + (-m3.value2 - 1) : (int)m3.value2;

                                // The selection is moved to the targeted filter first, so the
                                // setter below edits that filter and not the previously selected
                                // one.
                                if (index != this.fq.CountFt + 2 || (this.fq as OutPutPara).fir != null)
                                {
                                    if (index != this.TimeIndex)
                                    {
                                        this.SetIndex(EventSource.Msg, index);
                                    }

                                    if (cmd == MSG_TYPE.PEQ_FTEN)
                                    {
                                        // Enable changes from the FIR settings window are tagged
                                        // Second so the setter can treat them differently from
                                        // plain messages.
                                        this.SetEnab(p.source == MsgSource.FirSetting ? EventSource.Second : EventSource.Msg, m3.value3);
                                    }
                                    if (cmd == MSG_TYPE.PEQ_FTCO)
                                    {
                                        this.SetCode(EventSource.Msg, m3.value3);
                                    }
                                    if (cmd == MSG_TYPE.PEQ_FTF0)
                                    {
                                        this.SetFreq(EventSource.Msg, m3.value3);
                                    }
                                    if (cmd == MSG_TYPE.PEQ_FTQS)
                                    {
                                        this.SetQSlp(EventSource.Msg, m3.value3);
                                    }
                                    if (cmd == MSG_TYPE.PEQ_FTGA)
                                    {
                                        this.SetGain(EventSource.Msg, m3.value3);
                                    }
                                }
                            }
                        }
                    }
                    break;
                case MSG_TYPE.PEQ_FTRC:
                    {
                        ThreeValueMessage<int, int, Double[]> m3 = msg as ThreeValueMessage<int, int, Double[]>;

                        if (m3 != null)
                        {
                            if (m3.value2 < this.fq.CountFt)
                            {
                                if ((m3.value2 >= 0) || this.isOutPara)
                                {
                                    index = m3.value2 < 0 ? this.fq.CountFt + (-m3.value2 - 1) : (int)m3.value2;

                                    // FIR coefficients are only applied to slot CountFt+2 and only
                                    // when a FIR exists.
                                    if (index == this.fq.CountFt + 2 && (this.fq as OutPutPara).fir != null)
                                    {
                                        if (index != this.TimeIndex)
                                        {
                                            this.SetIndex(EventSource.Msg, index);
                                        }

                                        this.SetFirHn(p.source == MsgSource.FirSetting ? EventSource.Second : EventSource.Msg, m3.value3);
                                    }
                                }
                            }
                        }
                    }
                    break;
                case MSG_TYPE.PEQ_WAVE:
                    if (this.InvokeRequired)
                    {
                        // Marshals the whole call onto the UI thread and returns its result.
                        return (int)this.Invoke(new Func<P2P, MSG_TYPE, BaseMessage, int>(this.MessageProcess), p, cmd, msg);
                    }
                    if (msg is ThreeValueMessage<int, int, WaveChan>)
                    {
                        ThreeValueMessage<int, int, WaveChan> m3 = (ThreeValueMessage<int, int, WaveChan>)msg;

                        // Waves for this channel are ignored because sumWave already holds them
                        // locally.
                        if (this.chan != m3.value1)
                        {
                            // value2 is the SentWaveChan code: 0 all data, 1 gain, 2 delay, 3
                            // filter gain and phase.
                            if (m3.value2 == 0)
                            {
                                this.sumWave.SetAll(m3.value1, m3.value3.AvGain_, m3.value3.AvDelay, m3.value3.FtGain_, m3.value3.FtPhase);
                            }

                            if (1 == m3.value2)
                            {
                                this.sumWave.SetAvGain_(m3.value1, m3.value3.AvGain_);
                            }

                            if (2 == m3.value2)
                            {
                                this.sumWave.SetAvDelay(m3.value1, m3.value3.AvDelay);
                            }

                            if (3 == m3.value2)
                            {
                                this.sumWave.SetWaveFt(m3.value1, m3.value3.FtGain_, m3.value3.FtPhase);
                            }

                            this.ReDraw();
                        }
                    }
                    break;
                case MSG_TYPE.FIND:
                    break;
                case MSG_TYPE.MCUEN:
                    break;
                case MSG_TYPE.PAGE_JUMP:
                    break;
                case MSG_TYPE.SCH_MODE:
                    break;
                case MSG_TYPE.PEQ_GAIN:
                    break;
                default:
                    break;
            }

            return 0;
        }

        public virtual void RefreshAV()
        {

        }

        protected void ReDraw()
        {
            if (this.InvokeRequired)
            {
                CallBackPara call = new CallBackPara(this.ReDraw);
                this.Invoke(call);
                return;
            }

            // Also checked after the Invoke hop, so a call on any thread does nothing while redraw
            // is off.
            if (this.enReDraw == false) return;

            // The bitmap is one pixel larger than pw.Curve in each direction so drawing at the
            // right and bottom edges stays inside it.
            Bitmap bmap = new Bitmap(this.pw.Curve.Width + 1, this.pw.Curve.Height + 1);
            Graphics g = Graphics.FromImage(bmap);
            this.sumWave.DrawMage(g, this.TimeIndex, this.chan);
            // The bitmap is disposed right after this call, so pw.ReDraw has to finish with it
            // during the call.
            this.pw.ReDraw(bmap);
            g.Dispose();
            bmap.Dispose();
        }

        protected void Draw(int ch)
        {
            if (this.InvokeRequired)
            {
                CallBackParaInt call = new CallBackParaInt(this.Draw);
                this.Invoke(call, ch);
                return;
            }

            // Recomputes one channel's sum; FormViewOption receives this method as its redraw
            // callback.
            this.sumWave.WaveCh[ch].CalcSumChan();
            this.ReDraw();
        }

        //外部对象变动
        protected void ChangeObj(int code, float value)
        {
            // Codes match the second SetTabIndex argument and panelFadr.Code set in _init; the
            // source tag tells the setter which twin control already shows the value.
            int type = code;
            if (code == 100) this.SetAv__(EventSource.First_, value);

            if (type == 101) this.SetAv__(EventSource.Second, value);

            if (type == 103) this.SetDely(EventSource.First_, value);

            if (type == 104) this.SetDely(EventSource.Second, value);

            if (type == 200) this.SetFreq(EventSource.First_, value);

            if (type == 202) this.SetGain(EventSource.First_, value);

            if (type == 201) this.SetQSlp(EventSource.First_, value);
        }

        //内部对象变动
        protected void SetAv__(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat call = new DelegateFloat(this.SetAv__);
                this.Invoke(call, es, val);
                return;
            }

            // An equal value stops here without redrawing, updating the product or rebroadcasting,
            // which ends echo loops between views.
            if (this.fq.gain.gain == val) return;

            this.fq.gain.gain = val;
            this.sumWave.SetAvGain_(this.chan, val);

            // First_ means panelAv__ produced the value and Second means the fader did, so only
            // the other one is written; a message writes both.
            if (es != EventSource.First_)
            {
                this.panelAv__.Value = val;
            }

            if (es != EventSource.Second)
            {
                this.panelFadr.Value = val;
            }

            this.ReDraw();//画图
            // Device update comes after the redraw; GainOp selects which part of the gain block is
            // sent.
            this.product.UpdataGain(this.dest, 0, this.chan, GainOp.OpGain_);

            // Local changes are rebroadcast; changes that arrived as messages are not, so they do
            // not bounce back.
            if (es != EventSource.Msg)//本界面变动
            {
                TwoValueMessage<int, float> m = new TwoValueMessage<int, float>(this.chan, val);
                P2P p = new P2P(this.MsgSource);
                // BeginInvoke on the delegate runs subscribers asynchronously on a thread-pool
                // thread, so handlers that touch controls must marshal, as this class's setters
                // do.
                this.MessageEvent?.BeginInvoke(p, MSG_TYPE.PEQ_AV__, m, null, null);
            }

            this.SentWaveChan(1);
        }

        //内部对象变动
        protected void SetDely(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat call = new DelegateFloat(this.SetDely);
                this.Invoke(call, es, val);
                return;
            }

            // Same echo guard and twin-control rule as SetAv__: panelDelS counts as First_ and
            // panelDelM as Second.
            if (this.fq.gain.delay == val) return;
            this.fq.gain.delay = val;
            this.sumWave.SetAvDelay(this.chan, val);

            if (es != EventSource.First_)
            {
                this.panelDelS.Value = val;
            }

            if (es != EventSource.Second)
            {
                this.panelDelM.Value = val;
            }

            this.ReDraw();

            this.product.UpdataGain(this.dest, 0, this.chan, GainOp.OpDelay);
            if (es != EventSource.Msg)//本界面变动
            {
                TwoValueMessage<int, float> m = new TwoValueMessage<int, float>(this.chan, val);
                P2P p = new P2P(this.MsgSource);
                this.MessageEvent?.BeginInvoke(p, MSG_TYPE.PEQ_DELY, m, null, null);
            }

            this.SentWaveChan(2);
        }

        protected void SetMute(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat call = new DelegateFloat(this.SetMute);
                this.Invoke(call, es, val);
                return;
            }

            // The float is truncated to a byte; UpdataBtnMute treats only 1 as muted. There is no
            // equality guard, so repeated values are sent to the device again.
            this.fq.gain.mute = (byte)val;
            this.UpdataBtnMute();
            this.product.UpdataGain(this.dest, 0, this.chan, GainOp.OpMute_);

            if (es != EventSource.Msg)//本界面变动
            {
                TwoValueMessage<int, float> m = new TwoValueMessage<int, float>(this.chan, val);
                P2P p = new P2P(this.MsgSource);
                this.MessageEvent?.BeginInvoke(p, MSG_TYPE.PEQ_MUTE, m, null, null);
            }
        }

        protected void SetPhas(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat call = new DelegateFloat(this.SetPhas);
                this.Invoke(call, es, val);
                return;
            }

            // Stored as a byte; UpdataBtnPhase treats only 1 as inverted. Phase and mute do not
            // redraw the curve.
            this.fq.gain.phase = (byte)val;
            this.UpdataBtnPhase();
            this.product.UpdataGain(this.dest, 0, this.chan, GainOp.OpPhase);

            if (es != EventSource.Msg)//本界面变动
            {
                TwoValueMessage<int, float> m = new TwoValueMessage<int, float>(this.chan, val);
                P2P p = new P2P(this.MsgSource);
                this.MessageEvent?.BeginInvoke(p, MSG_TYPE.PEQ_POLA, m, null, null);
            }
        }

        protected void SetPass(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat call = new DelegateFloat(this.SetPass);
                this.Invoke(call, es, val);
                return;
            }

            (this.fq.gain as GainBypass).bypass = (byte)val;
            // Bypass also switches sumWave's mode, so the graph is redrawn and other views get a
            // cmd 3 wave update.
            this.sumWave.Bypass = val != 0;
            this.UpdataBtnBypass();
            this.product.UpdataGain(this.dest, 0, this.chan, GainOp.OpBypass);
            this.ReDraw();

            if (es != EventSource.Msg)//本界面变动
            {
                TwoValueMessage<int, float> m = new TwoValueMessage<int, float>(this.chan, val);
                P2P p = new P2P(this.MsgSource);
                this.MessageEvent?.BeginInvoke(p, MSG_TYPE.PEQ_PASS, m, null, null);
            }

            this.SentWaveChan(3);
        }

        protected virtual void SetRest(EventSource es, float val)
        {
        }

        protected void SetIndex(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat call = new DelegateFloat(this.SetIndex);
                this.Invoke(call, es, val);
                return;
            }

            // Selecting a slot refreshes limits, the detail row and curves in that order, so
            // ChangeDel and ChangeCur see the new TimeIndex.
            this.TimeIndex = (int)val;
            this.panelFilter.FocusBtn((int)val);
            this.GetLimit();
            this.ChangeDel();
            this.ChangeCur();
            this.ReDraw();
            if (es != EventSource.Msg)//本界面变动
            {
                // Local slot back to wire index, the inverse of the mapping in MessageProcess.
                // With CountFt = 10, slot 11 is sent as -11 - 1 + 10 = -2.
                int index = this.TimeIndex < this.fq.CountFt ? this.TimeIndex : -this.TimeIndex - 1 + this.fq.CountFt;
                TwoValueMessage<int, float> m = new TwoValueMessage<int, float>(this.chan, index);
                P2P p = new P2P(this.MsgSource);
                this.MessageEvent?.BeginInvoke(p, MSG_TYPE.PEQ_INDE, m, null, null);
            }
        }

        protected virtual void SetEnab(EventSource es, float val)
        { }

        protected virtual void SetCode(EventSource es, float val)
        { }

        protected virtual void SetFreq(EventSource es, float val)
        { }

        protected virtual void SetQSlp(EventSource es, float val)
        { }

        protected virtual void SetGain(EventSource es, float val)
        { }

        protected virtual void SetFirHn(EventSource es, double[] val)
        { }

        protected void SetBtnPast(bool en)
        {
            if (this.InvokeRequired)
            {
                CallBackBool call = new CallBackBool(this.SetBtnPast);
                this.Invoke(call, en);
                return;
            }

            this.btnPast.Enabled = en;
        }

        protected delegate void CallBackDoubleArry(EventSource es, Double[] val);
        protected delegate void CallBackFloatArry(EventSource es, float[] val);

        protected virtual void SetPast(EventSource es, object val)
        {
            if (this.InvokeRequired)
            {
                CallBackArry call = new CallBackArry(this.SetPast);
                this.Invoke(call, es, val);
                return;
            }

            if (val == null)
            {
                return;
            }

            // Only an object of exactly the same runtime type as this.fq is accepted; anything
            // else is silently ignored.
            if (val.GetType() != this.fq.GetType())
            {
                return;
            }

            string s1, s2;
            // Both out strings are joined and shown if non-empty, so any text returned by
            // SetGainAndPEQ is reported in one box.
            this.fq.SetGainAndPEQ(val as ChanPara,out s1,out s2);
            s2 = s1 + s2;


            if (!String.IsNullOrEmpty(s2))
            {
                MessageBoxEx.Show(s2);
            }

            // Refreshes the whole page from the pasted values and sends the full wave before any
            // device writes.
            this.ParaUpdata();
            this.SentWaveChan(0);
            this.product.UpdataGain(this.dest, 0, this.chan, GainOp.OpAll__);

            // TimeIndex is reused as the loop counter to push every filter button's slot to the
            // device, so the selection is lost and set to -1 at the end.
            this.TimeIndex = 0;

            while (this.TimeIndex < this.panelFilter.CountBt)
            {
                this.product.UpdataFilter(this.dest, 0, this.chan, this.TimeIndex);
                this.TimeIndex++;
            }

            this.product.UpdataFir(this.dest, 0, this.chan, 1);

            // On output pages the mute state is rebroadcast, since the gain block was replaced as
            // well.
            if (this.isOutPara)
            {
                TwoValueMessage<int, float> m = new TwoValueMessage<int, float>(this.chan, this.fq.gain.mute);
                P2P p = new P2P(this.MsgSource);
                this.MessageEvent?.BeginInvoke(p, MSG_TYPE.PEQ_MUTE, m, null, null);
            }

            this.TimeIndex = -1;
        }

        protected virtual void SetPastPEQ(EventSource es, object val)
        {
            if (this.InvokeRequired)
            {
                CallBackArry call = new CallBackArry(this.SetPastPEQ);
                this.Invoke(call, es, val);
                return;
            }

            if (val == null)
            {
                return;
            }

            if (val.GetType() != this.fq.GetType())
            {
                return;
            }

            string s1, s2;
            // Like SetPast but replaces only the PEQ part: no gain update to the device and no
            // mute broadcast.
            this.fq.SetPEQ(val as ChanPara, out s1, out s2);
            s2 = s1 + s2;

            if (!String.IsNullOrEmpty(s2))
            {
                MessageBoxEx.Show(s2);
            }

            this.ParaUpdata();
            this.SentWaveChan(0);

            this.TimeIndex = 0;

            // Same TimeIndex-as-counter loop as SetPast; it ends with no filter selected.
            while (this.TimeIndex < this.panelFilter.CountBt)
            {
                this.product.UpdataFilter(this.dest, 0, this.chan, this.TimeIndex);
                this.TimeIndex++;
            }

            this.product.UpdataFir(this.dest, 0, this.chan, 1);

            this.TimeIndex = -1;
        }

        /// <summary>
        /// 根据参数力更新增益和音量
        /// </summary>
        protected void UpdataGain()
        {
            this.panelFadr.Value = this.fq.gain.gain;
            this.panelAv__.Value = this.fq.gain.gain;
        }

        /// <summary>
        /// 根据参数里更新延迟
        /// </summary>
        protected void UpDataDelay()
        {
            this.panelDelS.Value = this.fq.gain.delay;
            this.panelDelM.Value = this.fq.gain.delay;
        }

        protected void UpdataBtnPhase()
        {
            this.btnPhase.Checked = this.fq.gain.phase == 1;
        }

        public void UpdataBtnMute()
        {
            this.btnMute.Checked = this.fq.gain.mute == 1;
        }

        protected void ButtonPhase_Click(object sender, EventArgs e)
        {
            // The new value is the inverse of Checked as read in the handler; UpdataBtnPhase then
            // sets Checked from the stored value.
            this.SetPhas(EventSource.First_, ((ButtonCheck)sender).Checked ? 0 : 1);
        }

        protected void ButtonMute_Click(object sender, EventArgs e)
        {
            this.SetMute(EventSource.First_, ((ButtonCheck)sender).Checked ? 0 : 1);
        }

        protected void BtnBypass_Click(object sender, EventArgs e)
        {
            this.SetPass(EventSource.First_, ((ButtonCheck)sender).Checked ? 0 : 1);
        }

        protected void UpdataBtnBypass()
        {
            ButtonCheck bc = this.btnBypass;
            // Only gain blocks of type GainBypass have a bypass flag; for any other type the
            // button is disabled and its Checked state is left alone.
            GainBypass gm = this.fq.gain as GainBypass;

            if (gm != null)
            {
                bc.Checked = gm.bypass == 1;
                bc.Enabled = true;
            }
            else
            {
                bc.Enabled = false;
                return;
            }
        }

        protected void BtnReset_Click(object sender, EventArgs e)
        {
            // SetRest is empty here, so Reset has no effect unless it is overridden.
            this.SetRest(EventSource.First_, 1);
        }

        protected void ChangeDelAllHide()
        {
            this.btn_enable.Hide();
            this.btn_fcode.Hide();
            this.btnFIRImpt.Hide();
            this.btnFIRExpt.Hide();
            this.panelFreq.Hide();
            this.panelQSlp.Hide();
            this.panelGain.Hide();
            this.labelType.Hide();
            this.labelFreq.Hide();
            this.labelSlop.Hide();
            this.labelQVal.Hide();
            this.labelGain.Hide();
        }

        protected void ChangeDelIIR()
        {
            this.btn_enable.Show();
            this.btn_fcode.Show();
            this.btnFIRImpt.Hide();
            this.btnFIRExpt.Hide();
            this.panelFreq.Show();
            this.panelQSlp.Show();
            this.labelType.Show();
            this.labelFreq.Show();

            // Reads fq.FtArry directly, so it is only valid while TimeIndex is below CountFt.
            Filter filter = this.fq.FtArry[this.TimeIndex];
            // Filters that use slope show the slope caption, the others the Q caption, over the
            // same panelQSlp; gain controls appear only for filter types that use gain.
            this.labelSlop.Visible = filter.IsUseSlop();
            this.labelQVal.Visible = !filter.IsUseSlop();
            this.panelGain.Visible = filter.IsUseGain();
            this.labelGain.Visible = filter.IsUseGain();

            this.btn_enable.Checked = filter.enable == 1;
            this.btn_fcode.Text = filter.GetName();
            this.panelFreq.Value = filter.f0;
            this.panelQSlp.Value = filter.SlopeOrQ;
            this.panelGain.Value = filter.gain;
        }

        /// <summary>
        /// High/low-cut filters show type, frequency and slope but never gain.
        /// </summary>
        protected void ChangeDelHLC(FilterHLCBass filter)
        {
            this.btn_enable.Show();
            this.btn_fcode.Show();
            this.btnFIRImpt.Hide();
            this.btnFIRExpt.Hide();
            this.panelFreq.Show();
            this.panelQSlp.Show();
            this.panelGain.Hide();
            this.labelType.Show();
            this.labelFreq.Show();
            this.labelSlop.Show();
            this.labelQVal.Hide();
            this.labelGain.Hide();

            this.btn_enable.Checked = filter.enable == 1;
            this.btn_fcode.Text = filter.GetName();
            this.panelFreq.Value = filter.f0;
            this.panelQSlp.Value = filter.slope;
        }

        /// <summary>
        /// The FIR slot shows only the enable button and the FIR button; all parameter panels are
        /// hidden.
        /// </summary>
        protected void ChangeDelFir(Fir filter)
        {
            this.btnFIRImpt.Show();
            this.btnFIRExpt.Hide();
            this.btn_enable.Show();
            this.btn_fcode.Hide();
            this.panelFreq.Hide();
            this.panelQSlp.Hide();
            this.panelGain.Hide();
            this.labelType.Hide();
            this.labelFreq.Hide();
            this.labelSlop.Hide();
            this.labelQVal.Hide();
            this.labelGain.Hide();
            this.btn_enable.Checked = filter.enable == 1;
        }

        protected void ChangeDelFirDescribe(FirDescribe filter)
        {
            this.btnFIRImpt.Hide();
            this.btnFIRExpt.Hide();
            this.btn_enable.Show();
            this.btn_fcode.Hide();
            this.panelFreq.Hide();
            this.panelQSlp.Hide();
            this.panelGain.Show();
            this.labelType.Hide();
            this.labelFreq.Hide();
            this.labelSlop.Hide();
            this.labelQVal.Hide();
            this.labelGain.Show();
            this.btn_enable.Checked = filter.enable == 1;
            this.panelGain.Value = filter.gain;
        }

        protected void ChangeDelContour(FilterLFContour filter)
        {
            this.btnFIRImpt.Hide();
            this.btnFIRExpt.Hide();
            this.btn_enable.Show();
            this.btn_fcode.Hide();
            this.panelFreq.Show();
            this.panelQSlp.Hide();
            this.panelGain.Show();
            this.labelType.Hide();
            this.labelFreq.Show();
            this.labelSlop.Hide();
            this.labelQVal.Hide();
            this.labelGain.Show();
            this.btn_enable.Checked = filter.enable == 1;
            this.panelFreq.Value = filter.f0;
            this.panelGain.Value = filter.gain;
        }

        protected void ChangeDelFactor(FilterZoomFactor filter)
        {
            this.btnFIRImpt.Hide();
            this.btnFIRExpt.Hide();
            this.btn_enable.Show();
            this.btn_fcode.Hide();
            this.panelFreq.Hide();
            this.panelQSlp.Hide();
            this.panelGain.Show();
            this.labelType.Hide();
            this.labelFreq.Hide();
            this.labelSlop.Hide();
            this.labelQVal.Hide();
            this.labelGain.Show();
            this.btn_enable.Checked = filter.enable == 1;
            this.panelGain.Value = filter.gain;
        }

        protected void ChangeDelRefresh()
        {
            this.btn_enable.Refresh();
            this.btn_fcode.Refresh();
            this.panelFreq.Refresh();
            this.panelQSlp.Refresh();
            this.panelGain.Refresh();
            this.labelType.Refresh();
            this.labelFreq.Refresh();
            this.labelSlop.Refresh();
            this.labelQVal.Refresh();
            this.labelGain.Refresh();
        }

        /// <summary>
        /// Empty here; SetIndex and ControlUpdata call it to switch the detail row to the selected
        /// filter.
        /// </summary>
        protected virtual void ChangeDel()
        { }

        protected virtual string GetFilterName()
        {
            return "";
        }

        protected virtual void ChangeBtnTextOrg(int no)
        {
        }

        protected virtual void ChangeCur()
        {
        }

        //占用低切高切按键
        protected void OccupyHLBtn()
        {
            // Occupation only applies to output parameters with a non-empty FtArryHL whose first
            // element is not FilterHLC2; otherwise nothing changes.
            OutPutPara opp = this.fq as OutPutPara;
            if(opp==null)
            {
                return;
            }
            if(opp.FtArryHL==null)
            {
                return;
            }
            if (opp.FtArryHL.Length == 0)
            {
                return;
            }
            if (opp.FtArryHL[0] is FilterHLC2)
            {
                return;
            }

            int hlstart = this.fq.CountFt;
            // With no free regular filter left, any of the two cut buttons whose wave is disabled
            // gets false from SetBtn; while free slots exist both get true.
            if (DspAlgorithm.GetSpaceCount(this.fq.FtArry) == 0)
            {
                if (this.sumWave.WaveFt[hlstart].enable == false)
                {
                    this.panelFilter.SetBtn(hlstart, false);
                }
                if (this.sumWave.WaveFt[hlstart + 1].enable == false)
                {
                    this.panelFilter.SetBtn(hlstart + 1, false);
                }
            }
            else
            {
                this.panelFilter.SetBtn(hlstart, true);
                this.panelFilter.SetBtn(hlstart + 1, true);
            }
        }

        protected void OccupyBtn()
        {
            OutPutPara opp = this.fq as OutPutPara;
            if (opp == null)
            {
                return;
            }
            if (opp.FtArryHL == null)
            {
                return;
            }
            if (opp.FtArryHL.Length==0)
            {
                return;
            }
            if(opp.FtArryHL[0] is FilterHLC2)
            {
                return;
            }

            for (int i = 0; i < this.fq.CountFt; i++)
            {
                // Each regular filter button gets the inverse of that filter's occupy flag.
                this.panelFilter.SetBtn(i, !this.fq.FtArry[i].occupy);
            }
        }

        //高低切滤波器可用斜率
        protected float CheckHLPSlope(float slope)
        {
            // Slope adjustment has the same preconditions as OccupyHLBtn; otherwise the slope is
            // returned unchanged.
            OutPutPara opp = this.fq as OutPutPara;
            if (opp == null)
            {
                return slope;
            }
            if (opp.FtArryHL == null)
            {
                return slope;
            }
            if (opp.FtArryHL.Length==0)
            {
                return slope;
            }
            if (opp.FtArryHL[0] is FilterHLC2)
            {
                return slope;
            }

            // Clamped to 6..48 before the count check.
            if (slope>48)
            {
                slope = 48;
            }

            if (slope<6)
            {
                slope = 6;
            }

            int fad = this.TimeIndex - this.fq.CountFt; //0或1
            // Filters available to this cut = those it already occupies plus the free slots in
            // FtArry.
            int cot =opp.FtArryHL[fad].GetOccupyCount() + DspAlgorithm.GetSpaceCount(this.fq.FtArry);
            // Rounds to the nearest multiple of 12 with integer division: slope 24 gives (24 + 6)
            // / 12 = 2, slope 30 gives 3.
            int bot = (int)(slope + 6) / 12; //需要的滤波器数量

            // Too few filters caps the slope: with cot = 1 a request of 24 becomes 12. Otherwise a
            // slope not on ftLimit.sa.step is snapped; with step 12, 30 becomes 36.
            if (cot<bot)
            {
                slope = cot * 12;
            }
            else if((int)slope % (int)ftLimit.sa.step!=0)
            {
                slope = bot * 12;
            }

            return slope;
        }

        //根据this.TimeIndex获取X，Y轴的范围
        protected virtual void GetLimit()
        {

        }

        protected virtual void GetCurve()
        {
        }

        //发送波形数据
        //cmd=0、表示发送一个通道所有数据
        //cmd=1,表示发送一个增益值
        //cmd=2,表示发送一个延迟值
        //cmd=3,表示发送一个Pass值
        protected void SentWaveChan(int cmd)
        {
            // Sends the whole WaveChan of this channel with the code; receivers in PEQ_WAVE choose
            // what to copy from it by that code.
            ThreeValueMessage<int, int, WaveChan> msg = new ThreeValueMessage<int, int, WaveChan>(this.chan, cmd, this.sumWave.WaveCh[this.chan]);
            P2P p = new P2P(this.MsgSource);
            this.MessageEvent?.BeginInvoke(p, MSG_TYPE.PEQ_WAVE, msg, null, null);
        }

        protected void ButtonFilter_Click(int index)
        {
            // Focus moves to a label so no value control keeps keyboard focus after a filter is
            // picked.
            this.labelDelay.Focus();

            this.SetIndex(EventSource.First_, index);
        }

        protected void ButtonFirlter_MouseMove(int index, bool en)
        {
            // Mouse-over enable changes are tagged Second, unlike clicks on btn_enable, which use
            // First_.
            this.SetEnab(EventSource.Second, en ? 1 : 0);
        }

        protected void Btn_enable_Click(object sender, EventArgs e)
        {
            this.SetEnab(EventSource.First_, (this.btn_enable.Checked ? 0 : 1));
        }

        //选择滤波器种类
        protected void Btn_code_Click(object sender, EventArgs e)
        {
            object[] txts=null;

            // The offered types depend on the slot: all eight for regular filters, three cut
            // families for the two slots after them on output pages, four types for slot
            // CountFt+2; any other slot shows no list.
            if (this.TimeIndex < this.fq.CountFt)
            {
                txts = new object[]
                {
                    FilterName.GetName(FilterCode.Low_____X),
                    FilterName.GetName(FilterCode.Peaking_),
                    FilterName.GetName(FilterCode.HiShelve),
                    FilterName.GetName(FilterCode.LoShelve),
                    FilterName.GetName(FilterCode.BandStop),
                    FilterName.GetName(FilterCode.BandPass),
                    FilterName.GetName(FilterCode.High____X),
                    FilterName.GetName(FilterCode.AllPass_),
                };
            }
            else if ((this.TimeIndex < this.fq.CountFt + 2) && (this.fq is OutPutPara))
            {
                txts = new object[]
                {
                    FilterName.GetHLCName(FilterHLCCode.Bessel__),
                    FilterName.GetHLCName(FilterHLCCode.Bworth_X),
                    FilterName.GetHLCName(FilterHLCCode.Linkwitz),
                };
            }
            else if (this.TimeIndex == this.fq.CountFt + 2 && (this.fq is OutPutPara))
            {
                txts = new object[]
                {
                    FilterName.GetName(FilterCode.Peaking_),
                    FilterName.GetName(FilterCode.HiShelve),
                    FilterName.GetName(FilterCode.LoShelve),
                    FilterName.GetName(FilterCode.BandPass),
                };
            }
            else
            {
                return;
            }
            this.listBox_code.Items.Clear();
            this.listBox_code.Items.AddRange(txts);

            // The list grows to fit its items: 8 items at 19 px give 152 px, 3 give 57 px.
            int h = this.listBox_code.ItemHeight * this.listBox_code.Items.Count;
            this.listBox_code.Size = new Size(110, h);
            // Bottom edge ends 28 px below groupBoxDel's top, just at the top of btn_fcode, so the
            // list opens upward over the graph.
            this.listBox_code.Location = new Point(this.groupBoxDel.Location.X + this.btn_fcode.Location.X, this.groupBoxDel.Location.Y - h+28);
            this.listBox_code.Show();
            this.listBox_code.BringToFront();
        }

        protected void BtnFIRImport_Click(object sender, EventArgs e)
        {
            // Only runs on output pages that carry a FIR.
            if (!(this.isOutPara && (this.fq as OutPutPara).fir != null))
            {
                return;
            }

            Fir fir = (this.fq as OutPutPara).fir;

            int n = fir.Count;
            ImExportBinary ieb = new ImExportBinary();
            // n and SampleRate are passed by ref, so the import can change the form's SampleRate.
            ImExResult r = ieb.ImportFIR(ref n, ref this.SampleRate);

            if (r == ImExResult.Failed)
            {
                MessageBoxEx.Show(ieb.message);
            }
            else if (r == ImExResult.Cancel)
            {

            }
            else
            {
                // Each coefficient is scaled by 2^24, offset by 0.5, truncated and scaled back,
                // quantising it to steps of 2^-24; 0.1 becomes 1677722 / 16777216, about
                // 0.10000002.
                double times = Math.Pow(2, 24);
                double[] val = (double[])ieb.tag;
                double[] a = new double[fir.Count];
                for (int i = 0; i < val.Length; i++)
                {
                    // Copies right-aligned: with fir.Count 4 and 2 imported values, val[1] goes to
                    // a[3] and val[0] to a[2], and a[0] and a[1] stay 0.
                    int i1 = val.Length - 1 - i;
                    int i2 = a.Length - 1 - i;
                    int data = (int)(val[i1] * times + 0.5);
                    a[i2] = (float)(data / times);
                }
                this.SetFirHn(EventSource.First_, a);
            }
        }

        protected void BtnFIRExport_Click(object sender, EventArgs e)
        {
            Double[] val = (this.fq as OutPutPara).fir.HnDsp;
            ImExportBinary ieb = new ImExportBinary();
            ieb.tag = val;
            ieb.ExportFIR(this.SampleRate);
        }

        protected void BtnFirSetting_Click(object sender, EventArgs e)
        {
            // The settings window is created once and reused until disposed; its messages come
            // back through MessageProcess, where FirSetting sources are tagged Second.
            if (this.formFirSet == null || this.formFirSet.IsDisposed)
            {
                Fir fir = (this.fq as OutPutPara).fir;
                this.formFirSet = new FormFirSet(fir.HnDsp, fir.Count, this.SampleRate);
                this.formFirSet.MessageEvent += this.MessageProcess;
            }

            Form f = this.TopLevelControl as Form;
            // Centres the window over the top-level form before showing it as its own top-level
            // window.
            int x = f.Location.X + ((f.Width - this.formFirSet.Width) >> 1);
            int y = f.Location.Y + ((f.Height - this.formFirSet.Height) >> 1);
            this.formFirSet.Location = new Point(x, y);
            this.formFirSet.TopLevel = true;
            this.formFirSet.Show();
            this.formFirSet.BringToFront();
        }

        //滤波器选择
        protected void ListBox_fcode_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListBox lb = (ListBox)sender;
            // A negative index means no selection and is ignored.
            if (lb.SelectedIndex < 0) return;
            this.btn_fcode.Focus();
            // The list is hidden before SetCode runs, so the detail row is not covered while it
            // updates.
            lb.Hide();
            lb.Refresh();

            if (this.TimeIndex < 0)
            {
                return;
            }

            float t=0;
            string n = this.listBox_code.Text;

            // Maps the chosen name back to a code with the same slot rules as Btn_code_Click; if
            // no rule matches, t stays 0.
            if (this.TimeIndex < this.fq.CountFt)
            {
                t = (int)FilterName.NameToCode(n);
            }
            else if ((this.TimeIndex < this.fq.CountFt + 2) && (this.fq is OutPutPara))
            {
                t = (int)FilterName.NameToHLCCode(n);
            }
            else if (this.TimeIndex == this.fq.CountFt + 2 && (this.fq is OutPutPara))
            {
                t = (int)FilterName.NameToCode(n);
            }

            this.SetCode(EventSource.First_, t);
        }

        protected void ListBox_focde_MouseLeave(object sender, EventArgs e)
        {
            ListBox lb = (ListBox)sender;
            this.btn_fcode.Focus();
            lb.Hide();
            lb.Refresh();
        }

        protected void Contr_MouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    // A hit on a graph cursor takes priority; only when none is hit is a filter
                    // handle searched, and -1 means none.
                    if (this.sumWave.Cursor_MouseDown_FindCursor(e))
                    {
                        this.ReDraw();
                        return;
                    }

                    int index = this.sumWave.Cursor_MouseDown_FindFt(e);

                    if (index == -1)
                    {
                        return;
                    }

                    this.labelDelay.Focus();

                    this.SetIndex(EventSource.First_, index);
                    
                    break;
                case MouseButtons.Right:
                    // Builds the menu position in form coordinates by adding pw's offset to the
                    // mouse point.
                    Point eLoc=new Point(0,0);
                    eLoc.Offset(e.Location);
                    eLoc.Offset(this.pw.Location);

                    RightMenu menu = new RightMenu();
                    menu.Add(Resource.OpCopy, this.Menu_Click);
                    menu.Add(Resource.OpPaste, this.Menu_Click);
                    P2P p = new P2P(this.MsgSource);
                    OneValueMessage<object> msg = new OneValueMessage<object>(null);
                    this.MessageEvent?.Invoke(p, MSG_TYPE.PAST_REQUEST, msg);
                    // Paste is enabled under the same exact-type rule as btnPast.
                    menu.Items[1].Enabled = msg.value!=null && this.fq.GetType() == msg.value.GetType();
                    menu.Show(this, eLoc);
                    break;
            }
        }

        protected void Contr_MouseUp(object sender, MouseEventArgs e)
        {
            // The release point is applied as a last move before the cursor is let go.
            this.Contr_Move(sender, e);
            this.sumWave.Cursor_MouseUp();
            this.ReDraw();
        }

        protected void Contr_MouseMove(object sender, MouseEventArgs e)
        {
            this.Contr_Move(sender, e);
        }

        protected virtual void Contr_Move(object sender, MouseEventArgs e)
        {
        }

        protected bool Contr_Move_IIR(MouseEventArgs e, ref Filter filter)
        {
            // Returns true when the drag changed the filter; only then are the panels refreshed
            // and the three values sent.
            bool r = this.sumWave.Cursor_Move(ref filter, this.ftLimit, e);
            if (r == true)
            {
                this.panelFreq.Value = filter.f0;
                this.panelGain.Value = filter.gain;
                this.panelQSlp.Value = filter.SlopeOrQ;
                // Encoded with the same wire mapping as SetIndex; these messages go out with
                // Invoke, so handlers run before the method returns.
                int index = this.TimeIndex < this.fq.CountFt ? this.TimeIndex : -this.TimeIndex - 1 + this.fq.CountFt;

                P2P p = new P2P(this.MsgSource);
                ThreeValueMessage<int, int, float> msg = new ThreeValueMessage<int, int, float>(this.chan, index, filter.f0);
                this.MessageEvent?.Invoke(p, MSG_TYPE.PEQ_FTF0, msg);

                msg = new ThreeValueMessage<int, int, float>(this.chan, index, filter.gain);
                this.MessageEvent?.Invoke(p, MSG_TYPE.PEQ_FTGA, msg);

                msg = new ThreeValueMessage<int, int, float>(this.chan, index, filter.SlopeOrQ);
                this.MessageEvent?.Invoke(p, MSG_TYPE.PEQ_FTQS, msg);
            }

            return r;
        }

        protected bool Contr_Move_HLC(MouseEventArgs e, ref FilterHLCBass filter)
        {
            bool r = this.sumWave.Cursor_Move(ref filter, this.ftLimit, e);

            if (r == true)
            {
                this.panelFreq.Value = filter.f0;
                ThreeValueMessage<int, int, float> msg;
                int index = this.TimeIndex < this.fq.CountFt ? this.TimeIndex : -this.TimeIndex - 1 + this.fq.CountFt;
                msg = new ThreeValueMessage<int, int, float>(this.chan, index, filter.f0);

                P2P p = new P2P(this.MsgSource);
                this.MessageEvent?.Invoke(p, MSG_TYPE.PEQ_FTF0, msg);
            }

            return r;
        }

        protected bool Contr_Move_FirDescribe(MouseEventArgs e, ref FirDescribe filter)
        {
            bool r = this.sumWave.Cursor_Move(ref filter, this.ftLimit, e);

            if (r == true)
            {
                this.panelGain.Value = filter.gain;
                // Unlike the IIR and cut handlers, the raw TimeIndex is sent without wire
                // encoding.
                int index = this.TimeIndex;

                P2P p = new P2P(this.MsgSource);
                ThreeValueMessage<int, int, float> msg = new ThreeValueMessage<int, int, float>(this.chan, index, filter.gain);
                this.MessageEvent?.Invoke(p, MSG_TYPE.PEQ_FTGA, msg);
            }

            return r;
        }

        protected bool Contr_Move_Contour(MouseEventArgs e, ref FilterLFContour filter)
        {
            bool r = this.sumWave.Cursor_Move(ref filter, this.ftLimit, e);

            if (r == true)
            {
                this.panelFreq.Value = filter.f0;
                this.panelGain.Value = filter.gain;
                int index = this.TimeIndex;

                P2P p = new P2P(this.MsgSource);
                this.MessageEvent?.Invoke(p, MSG_TYPE.PEQ_FTF0, new ThreeValueMessage<int, int, float>(this.chan, index, filter.f0));
                ThreeValueMessage<int, int, float> msg = new ThreeValueMessage<int, int, float>(this.chan, index, filter.gain);
                this.MessageEvent?.Invoke(p, MSG_TYPE.PEQ_FTGA, msg);
            }

            return r;
        }

        protected bool Contr_Move_Factor(MouseEventArgs e, ref FilterZoomFactor filter)
        {
            bool r = this.sumWave.Cursor_Move(ref filter, this.ftLimit, e);

            if (r == true)
            {
                this.panelGain.Value = filter.gain;
                int index = this.TimeIndex;

                P2P p = new P2P(this.MsgSource);
                ThreeValueMessage<int, int, float> msg = new ThreeValueMessage<int, int, float>(this.chan, index, filter.gain);
                this.MessageEvent?.Invoke(p, MSG_TYPE.PEQ_FTGA, msg);
            }

            return r;
        }

        protected void Menu_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem m = (ToolStripMenuItem)sender;
            P2P p = new P2P(this.MsgSource);

            // Items are identified by comparing their text with the current resource strings.
            if (m.Text == Resource.OpCopy)
            {
                var a = this.fq.Clone() as ChanPara;
                this.MessageEvent?.Invoke(p, MSG_TYPE.COPY, new OneValueMessage<object>(a));
            }
            else if (m.Text == Resource.OpPaste)
            {
                // Menu paste asks the host with PAST_PEQ, while btnPast asks with PAST.
                OneValueMessage<int> msg = new OneValueMessage<int>(this.chan);
                this.MessageEvent?.Invoke(p, MSG_TYPE.PAST_PEQ, msg);
            }
        }

        //主界面Size改变事件
        protected void Form1_SizeChanged(object sender, EventArgs e)
        {
            // Redraw is turned back on before laying out, so ControlUpdata ends with a visible
            // drawing.
            this.enReDraw = true;

            this.ControlUpdata();
        }

        private void BtnExpt_Click(object sender, EventArgs e)
        {
            byte[] data = null;
            ImExportBinary ieb = new ImExportBinary();
            // GetBytes fills both the byte block and the file type the exporter uses.
            ExportBlock.GetBytes(this.fq, this.chan, false, ref data, ref ieb.type);
            ieb.tag = data;
            ieb.Export();
        }

        protected virtual void BtnImpt_Click(object sender, EventArgs e)
        {
            ImExportBinary ibe = new ImExportBinary();
            // The expected file type is set before Import, which returns false when nothing is
            // imported.
            ExportBlock.GetType(this.fq, false, ref ibe.type);

            if (!ibe.Import())
            {
                return;
            }

            if (ibe.tag == null)
            {
                return;
            }

            // ArrayToData gets true on non-output pages; a null result stops the import.
            ChanPara para = ExportBlock.ArrayToData((byte[])ibe.tag, !this.isOutPara);

            if (para == null)
            {
                return;
            }

            P2P p = new P2P(this.MsgSource);
            TwoValueMessage<int, ChanPara> msg = new TwoValueMessage<int, ChanPara>(this.chan, para);
            // The imported data is sent to the host with the channel number rather than applied
            // here.
            this.MessageEvent?.Invoke(p, MSG_TYPE.IMPORT, msg);
        }

        private void BtnCopy_Click(object sender, EventArgs e)
        {
            // A clone is sent so later edits on this page do not change the copied data.
            OneValueMessage<object> msg = new OneValueMessage<object>(this.fq.Clone());
            P2P p = new P2P(this.MsgSource);
            this.MessageEvent?.Invoke(p, MSG_TYPE.COPY, msg);
        }

        private void BtnPast_Click(object sender, EventArgs e)
        {
            P2P p = new P2P(this.MsgSource);
            OneValueMessage<int> msg = new OneValueMessage<int>(this.chan);

            this.MessageEvent?.Invoke(p, MSG_TYPE.PAST, msg);
        }

        private void BtnViewSet_Click(object sender, EventArgs e)
        {
            if (this.formViewSet == null || this.formViewSet.IsDisposed)
            {
                this.formViewSet = new FormViewSet();
            }
            // Centres the dialog over the top-level control and seeds it with pw's current ranges
            // truncated to int.
            int x = this.TopLevelControl.Location.X + ((this.TopLevelControl.Width - this.formViewSet.Width) >> 1);
            int y = this.TopLevelControl.Location.Y + ((this.TopLevelControl.Height - this.formViewSet.Height) >> 1);
            this.formViewSet.Location = new Point(x, y);
            this.formViewSet.TopMost = true;

            ViewSetPara vp = new ViewSetPara();
            vp.Gain_Max = (int)this.pw.YLMax;
            vp.Gain_Min = (int)this.pw.YLMin;
            vp.PhaseMax = (int)this.pw.YRMax;
            vp.PhaseMin = (int)this.pw.YRMin;
            vp.FrequMax = (int)this.pw.AxisMax;
            vp.FrequMin = (int)this.pw.AxisMin;
            OneValueMessage<ViewSetPara> viewmsg = new OneValueMessage<ViewSetPara>(vp);
            this.formViewSet.MessageProcess(null, MSG_TYPE.VIEW_SET_PARA, viewmsg);
            // Its replies come back through MessageProcess, whose VIEW_SET_PARA branches forward
            // requests to Main and apply ranges sent from Main.
            this.formViewSet.MessageEvent = this.MessageProcess;

            this.formViewSet.Show();
        }

        private void BtnViewOption_Click(object sender, EventArgs e)
        {
            if (this.formViewOption == null || this.formViewOption.IsDisposed)
            {
                // Created once with eo and Draw, then shown as a child of this form at x 8 with
                // its bottom near y 591.
                this.formViewOption = new FormViewOption(this.eo, this.Draw);
            }
            this.formViewOption.Location = new Point(8, 591 - this.formViewOption.Size.Height);
            this.formViewOption.TopLevel = false;
            this.formViewOption.Parent = this;
            this.formViewOption.BringToFront();
            this.formViewOption.Show();
        }

        private void FormViewOptionLeave(object sender, EventArgs e)
        {
            this.formViewOption.Dispose();
            this.formViewOption = null;
        }

        private void BtnLink1_Click(object sender, EventArgs e)
        {
            ButtonCheck bc = (ButtonCheck)sender;
            bool b = bc.Checked;
            Console.WriteLine("{0}.Checked={1}",bc.Name,b);

            // Link buttons have TabIndex 120 to 123, so this gives channels 0 to 3.
            int ch = bc.TabIndex - 120;

            if (ch == this.chan)
            {
                return;
            }

            // On output pages with three outputs, channel 2 cannot be linked either way.
            if ((this.isOutPara && this.modePara.CountOutPut == 3))
            {
                if ((ch == 2) || this.chan == 2)
                {
                    return;
                }
            }

            // Linking (the button not yet checked) asks for confirmation: channel ch+1's
            // parameters will be discarded and replaced by a copy of the current channel's.
            if (!b)
            {
                string txt = string.Format("是否确定将通道{1}与通道{0}关联?\n通道{1}的参数将被丢弃,无法找回。\n通道{0}的参数将复制到通道{1}。", this.chan + 1, ch + 1);

                DialogResult re = MessageBoxEx.Show((this.TopLevelControl as Form).Bounds, txt, Resource.Tips, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                if (re != DialogResult.OK)
                {
                    return;
                }
            }

            // Link state is changed on the product first, then the buttons are re-read from it, so
            // bc.Checked below reflects the resulting group.
            this.product.Link.Change(this.dest, !b, this.chan, ch);
            this.BtnLink_Set();

            bool linked = bc.Checked;
            P2P p = new P2P(this.MsgSource);
            OneValueMessage<int> msg1 = new OneValueMessage<int>(this.chan);
            this.MessageEvent?.Invoke(p, MSG_TYPE.LINK_GROUP, msg1);

            // A new link copies a clone of this channel's parameters to channel ch through the
            // product.
            if (linked)
            {
                FourValueMessage<DestGrop, int, int, object> msg = new FourValueMessage<DestGrop, int, int, object>(
                    this.dest, 0, ch, this.fq.Clone());
                this.product.MessageProcess(p, MSG_TYPE.PAST_PEQPAGE, msg);
            }
        }

        private void BtnLink_Set()
        {
            // A button is checked only if the group has more than one member and contains its
            // channel: group {1} leaves all unchecked, {0, 2} checks btnLink1 and btnLink3.
            int[] ca = this.product.Link.GetGroup(this.dest, this.chan);
            this.btnLink1.Checked = ca.Length > 1 && ca.Contains(0);
            this.btnLink2.Checked = ca.Length > 1 && ca.Contains(1);
            this.btnLink3.Checked = ca.Length > 1 && ca.Contains(2);
            this.btnLink4.Checked = ca.Length > 1 && ca.Contains(3);
        }

        private void FormPEQ_Click(object sender, EventArgs e)
        {
            this.labelDelay.Focus();
        }

        protected virtual void Log(string txt)
        {
        }

        private delegate void CallBackPara();
        private delegate void CallBackParaInt(int ch);
    }
}
