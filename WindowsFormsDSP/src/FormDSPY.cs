/*
 * The base page for one channel of an equalizer block. It shows the channel's response curve (pw),
 * a fader and meter, the gain, delay, mute, phase and bypass controls, a row of filter buttons
 * (panelFilter) and an editor for the selected filter (groupBoxDel). Subclasses supply chanPara,
 * chan, chmax, MsgSource and dest through the empty virtual hooks, and ParaUpdata calls those
 * hooks before it lays out and draws. Each Set method writes chanPara, updates sumWave and the
 * controls, and sends the change to the product. Unless the change arrived as a message
 * (EventSource.Msg), it also posts it through MessageEvent, so FormDSP can repeat it on linked
 * pages; those pages apply it with EventSource.Msg and do not send it on again. Curves of the
 * other channels arrive as PEQ_WAVE and go into sumWave for the summed view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SyveTro;
using SOLLATIA;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP
{
    /// <summary>
    ///     DSPY显示窗体 有EQ,CF,FB,DL
    /// </summary>
    public class FormDSPY : Form, IBaseMsg
    {
        #region Protected字段

        /// <summary>
        /// product is the device object FormDSP also holds. dest names the block passed to
        /// UpdataGain, UpdataFilter and UpdataFir. MsgSource is stamped on every P2P this page
        /// sends, and FormDSP uses it to find the sender's page and block.
        /// </summary>
        protected ProductDspBase product;
        protected MsgSource MsgSource;
        protected DestGrop dest;
        protected bool isOutPara;
        protected ModePara modePara;

        /// <summary>
        /// chanPara is edited in place, and its runtime type is what copy and paste compare. chan
        /// is the 0-based channel of the page. chmax is the number of channels, which sizes eo and
        /// decides which link buttons show.
        /// </summary>
        protected ChanPara chanPara;
        protected int SampleRate;
        /// <summary>
        /// sumWave.WaveCh holds one entry per channel and is indexed by channel number.
        /// sumWave.WaveFt holds one entry per filter slot of this channel.
        /// </summary>
        public EQOPtionSum eo;
        public SumWave sumWave;
        protected int chan;
        protected float delay_max;

        public UserBaseMsgEvent MessageEvent;
        protected FormFirSet formFirSet;
        FormViewSet formViewSet;
        FormViewOption formViewOption;
        /// <summary>
        /// TimeIndex is the selected filter slot, and -1 means none. Slots 0 to CountFt-1 are
        /// FtArry filters, CountFt and CountFt+1 are the FtArryHL pair, and CountFt+2 is the FIR,
        /// as Btn_code_Click and MessageProcess read it. ftLimit is handed to every cursor drag.
        /// </summary>
        protected FilterLimit ftLimit = new FilterLimit();
        protected int TimeIndex = -1;
        protected int chmax = 1;

        /// <summary>
        /// ReDraw does nothing while this is false; Form1_SizeChanged sets it back to true.
        /// </summary>
        protected bool enReDraw = true;

        private IContainer components;
        private GroupBoxEx groupBoxDel;
        private ListBox listBox_code;
        protected ButtonCheck btn_enable;
        private Button btn_fcode;
        protected PanelBtnUion panelFreq;
        protected PanelBtnUion panelGain;
        protected PanelBtnUion panelQSlp;
        private Label labelType;
        private Label labelFreq;
        private Label labelSlop;
        private Label labelGain;
        private Label labelQVal;
        private Button btnImpt;
        private Label labelDelay;
        protected PictureBoxFilter pw;
        private Button btnExpt;
        private ButtonCheck btnMute;
        private ButtonCheck btnPhase;
        private PanelBtnUion panelDelS;
        private PanelBtnUion panelDelM;
        private PanelBtnUion panelAv__;
        private Button btnViewOption;
        private Button btnFIRImpt;
        private Button btnFIRExpt;
        private Button btnReset;
        private ButtonCheck btnBypass;
        private Button btnCopy;
        private Button btnPast;
        protected PanelFilter panelFilter;
        private Panel panelLeft;
        private PictureBoxFader panelFadr;
        private ButtonCheck btnLink4;
        private ButtonCheck btnLink3;
        private ButtonCheck btnLink2;
        private ButtonCheck btnLink1;
        private Button btnViewSet;
        protected MuteAV muteAV1;

        /// <summary>
        /// Builds the controls and ties every value panel to ChangeObj. Subclass constructors come
        /// after it, so chanPara and sumWave are still unset here.
        /// </summary>
        public void _init()
        {
            this.Location = new Point(0, 0);
            this.TopLevel = false;
            InitializeComponent();
            pw.MouseDown += Contr_MouseDown;
            pw.MouseMove += Contr_MouseMove;
            pw.MouseUp += Contr_MouseUp;
            pw.YLEn = true;
            pw.YREn = true;
            // The second number given to each panel is the code ChangeObj receives: 100 for gain,
            // 103 and 104 for the two delay panels, 200 to 202 for frequency, Q or slope, and
            // gain. panelFadr uses 101.
            panelAv__.SetTabIndex(100, 100, "{0:0.#}{1}", "dB");
            panelDelS.SetTabIndex(101, 103, "{0:0.##}{1}", "mS");
            panelDelM.SetTabIndex(104, 104, "{0}{1}", "m");
            panelFreq.SetTabIndex(300, 200, "{0}", null);
            panelQSlp.SetTabIndex(301, 201, "{0}", null);
            panelGain.SetTabIndex(302, 202, "{0}", null);
            panelFadr.Code = 101;
            panelFadr.ValueChange += ChangeObj;
            panelAv__.ValueChange += ChangeObj;
            panelDelS.ValueChange += ChangeObj;
            panelDelM.ValueChange += ChangeObj;
            panelFreq.ValueChange += ChangeObj;
            panelQSlp.ValueChange += ChangeObj;
            panelGain.ValueChange += ChangeObj;
            panelFreq.StepType = 1;
            // Starts with no filter selected, so ControlUpdata skips GetLimit until a slot is
            // chosen.
            TimeIndex = -1;
        }

        /// <summary>
        /// Only runs _init; a subclass must set the channel fields and call ParaUpdata before the
        /// page is drawn.
        /// </summary>
        public FormDSPY()
        {
            _init();
        }

        #endregion

        #region 继承类自行重写

        /// <summary>获取 Chan[] chanPara 需要遍历所有通道是否参数相同时且 int chmax = chanPara.Length;需要重写</summary>
        protected virtual void GetSame()
        {
        }

        /// <summary>初始化 特色滤波器 需要重写</summary>
        protected virtual void InitPanelFilter()
        {
        }

        /// <summary>初始化希望显示的比特色滤波器 需要重写 CalcSum </summary>
        protected virtual void InitSumWave()
        {
        }

        /// <summary>
        /// Recomputes the summed curve that includes this channel's own changes.
        /// </summary>
        protected virtual void CalcSumCurrent()
        {
            sumWave.CalcSum();
        }

        /// <summary>
        /// Recomputes the stored curve of every other channel. This channel is skipped because
        /// CalcSumCurrent already covers it.
        /// </summary>
        protected virtual void CalcSumOther()
        {
            for (var j = 0; j < sumWave.WaveCh.Count; j++)
                if (j != chan)
                    sumWave.WaveCh[j].CalcSumChan();
        }

        #endregion

        #region 继承类使用公用函数

        /// <summary>从其他控件获得参数对控件进行初始化</summary>
        public void ParaUpdata()
        {
            // Uses the synchronous Invoke, so the caller continues only after the page has been
            // rebuilt on the UI thread.
            if (InvokeRequired)
            {
                CallBackPara cb = ParaUpdata;
                Invoke(cb);
                return;
            }
            isOutPara = false;
            SampleRate = product.SampleRate;
            // Takes the mode parameters from the product's own class; any DspClass besides the
            // four listed throws.
            switch (product.DspClass)
            {
                case DspClass.DSPD:
                    modePara = ((ProductDspd) product).paraArea.modePara;
                    break;
                case DspClass.DSPP:
                    modePara = ((ProductDspp) product).paraArea.modePara;
                    break;
                case DspClass.DSPT:
                    modePara = ((ProductDspt) product).paraArea.modePara;
                    break;
                case DspClass.DSPX:
                    modePara = ((ProductDspx) product).paraArea.modePara;
                    break;
                default:
                    throw new Exception(string.Format("未能处理的DSP型号:{0}", product.DspClass));
            }

            //由Comp继承类，重写GetSame
            GetSame();

            // Link buttons show only on the IntMidPEQ and OutPutPEQ pages of products other than
            // ProductDspt, one per channel. For example, chmax 3 shows CH1 to CH3 and hides CH4.
            // GetSame must already have set chmax.
            if ((MsgSource == MsgSource.IntMidPEQ || MsgSource == MsgSource.OutPutPEQ)
                && !(product is ProductDspt))
            {
                btnLink1.Visible = chmax >= 2;
                btnLink2.Visible = chmax >= 2;
                btnLink3.Visible = chmax >= 3;
                btnLink4.Visible = chmax >= 4;
                BtnLink_Set();
            }
            else
            {
                btnLink1.Visible = false;
                btnLink2.Visible = false;
                btnLink3.Visible = false;
                btnLink4.Visible = false;
            }

            //1 -- > construct object
            eo = eo == null ? new EQOPtionSum() : eo;
            // eo is built only once and then resized to chmax, with this page's channel marked.
            eo.Set(chmax, chan);

            //2 -- > init
            panelFadr.SetMaxMin(6, -40, 0.1f, new float[] {6, 0, -5, -10, -15, -20, -25, -30, -35, -40}, "dB");
            // Both gain controls run from -40 to 6 dB in 0.1 steps. Both delay controls run from 0
            // to delay_max.
            panelAv__.SetMaxMin(6, -40, 0.1f);
            panelDelS.SetMaxMin(delay_max, 0, 0.00001f);
            panelDelM.SetMaxMin(delay_max, 0, 0.00001f);
            // The two delay panels hold one shared value and differ in Av (1000 and 343) and in
            // the unit _init gave them (mS and m).
            panelDelS.Av = 1000;
            panelDelM.Av = 343;

            //3 -- > christen
            panelFadr.Value = chanPara.gain.gain;
            // The gain and delay pairs are loaded from the same field, so each pair always shows
            // one value.
            panelAv__.Value = chanPara.gain.gain;
            panelDelS.Value = chanPara.gain.delay;
            panelDelM.Value = chanPara.gain.delay;
            UpdataBtnPhase();
            UpdataBtnMute();
            UpdataBtnBypass();

            //4 -- > 特色滤波器初始化由Filter继承类，重写InitPanelFilter
            InitPanelFilter();

            //5 -- > 由各继承类定制 使重写InitPanelFilter和InitLine 初始化线条
            InitSumWave();

            // Layout comes after InitPanelFilter and InitSumWave because it sizes and computes the
            // curves those hooks create.
            ControlUpdata();
            ChangeLanguage();

            //7 -- > 复制判断
            object chanPast = GetPast();
            // Paste is enabled only when the clip held by the main window has exactly chanPara's
            // runtime type; a null clip disables it.
            btnPast.Enabled = chanPast != null && chanPast.GetType() == chanPara.GetType();
        }

        /// <summary>对界面控件进行排版</summary>
        private void ControlUpdata()
        {
            // Places the controls from the current Height and then recomputes every curve. It runs
            // again on each resize.
            if (InvokeRequired)
            {
                CallBackPara cb = ControlUpdata;
                Invoke(cb);
                return;
            }

            int l = 10;
            int t = 5;
            //特色滤波器
            var h = Height - panelLeft.Height - 5 - 10 - 4;
            // The fader and meter fill the height above panelLeft, less 19 pixels. For example,
            // Height 590 and panelLeft 282 give h = 289, and panelLeft sits at y = 590 - 282 - 4 =
            // 304.
            panelFadr.Bili = 1.25f;
            panelFadr.Location = new Point(8, 5);
            panelFadr.Size = new Size(113, h);
            panelFadr.ReDraw();
            muteAV1.Location = new Point(127, 5);
            muteAV1.Size = new Size(112 + 0, h);
            // pw gets the full size less 260 by 160 pixels. For a 1010 by 590 form that is 750 by
            // 430, starting at x 250.
            panelLeft.Location = new Point(5, Height - panelLeft.Height - 4);

            //频率响应
            pw.Set(new Point(250, 5), Size - new Size(260, 160));

            //限制值
            if (TimeIndex >= 0)
                GetLimit();

            //固定频率组
            l = pw.Boxer.X + pw.Boxer.Width / 2 - panelFilter.Size.Width / 2;
            // The filter buttons are centred under the plot area (pw.Boxer) and stacked just above
            // groupBoxDel, which sits at the bottom edge.
            t = Height - groupBoxDel.Height - groupBoxDel.Margin.Top - groupBoxDel.Margin.Bottom
                - panelFilter.Height - panelFilter.Margin.Top - panelFilter.Margin.Bottom;
            panelFilter.Location = new Point(l, t);
            //参数组
            l = pw.Boxer.X + (pw.Boxer.Width >> 1) - (groupBoxDel.Size.Width >> 1);
            t = Height - groupBoxDel.Height - groupBoxDel.Margin.Top - groupBoxDel.Margin.Bottom;
            groupBoxDel.Location = new Point(l, t);

            // Each filter's own curve is computed first, then the sums, then the editor and
            // cursor, and finally the drawing.
            for (int i = 0; i < sumWave.WaveFt.Count; i++)
                sumWave.WaveFt[i].CalcCurveMage();
            CalcSumCurrent();
            CalcSumOther();
            ChangeDel();
            ChangeCur();
            ReDraw();
        }

        /// <summary>根据输出模式设定新的限制值</summary>
        public void UpOutMode()
        {
            // Only ProductDspt pages take limits, read from product.limits at this channel; other
            // products leave the meter as it is.
            var product = this.product as ProductDspt;
            if (product == null)
                return;
            ChannelLimit limit = product.limits[chan];
            muteAV1.SetLimit((int) limit.MaxPeakCurr, 1, (int) limit.MaxPeakVolt, 2);
        }

        object GetPast()
        {
            // PAST_REQUEST is answered synchronously: FormDSP's PageMessage passes it straight up,
            // the handler fills msg.value, and the clip is read right after the call. It stays
            // null when nobody answers.
            P2P p2p = new P2P(MsgSource);
            OneValueMessage<object> msg = new OneValueMessage<object>(null);
            if (MessageEvent != null)
                MessageEvent(p2p, MSG_TYPE.PAST_REQUEST, msg);
            return msg.value;
        }

        /// <summary>文字更新，来自DspEqOption ViewSet FirSet的消息 仅有UserControl自行更新</summary>
        void ChangeLanguage()
        {
            labelDelay.Text = Resource.Delay;
            btnMute.Text = Resource.Mute;
            btnReset.Text = Resource.Reset;
            btnExpt.Text = Resource.OpExport;
            btnImpt.Text = Resource.OpImport;
            btnCopy.Text = Resource.OpCopy;
            btnPast.Text = Resource.OpPaste;
            btnViewSet.Text = Resource.ViewSet;
            btnViewOption.Text = Resource.ViewOption;
            btn_enable.TextArray = new[] {Resource.Disable, Resource.Enabled};
            btn_enable.Checked = btn_enable.Checked;
            btn_fcode.Text = GetFilterName();
            btnFIRImpt.Text = "FIR " + Resource.Setting;
            labelType.Text = Resource.Type;
            labelFreq.Text = Resource.Frequency + " Hz";
            labelGain.Text = Resource.Gain + " dB";
            labelQVal.Text = Resource.QValue;
            labelSlop.Text = Resource.Slope;
            // Each label is centred over its control. For example, panelFreq at Left 315 and Width
            // 113 with a 32-pixel label gives 315 + (81 >> 1) = 355.
            labelType.Left = btn_fcode.Left + ((btn_fcode.Width - +labelType.Width) >> 1);
            labelFreq.Left = panelFreq.Left + ((panelFreq.Width - +labelFreq.Width) >> 1);
            labelGain.Left = panelGain.Left + ((panelGain.Width - +labelGain.Width) >> 1);
            labelQVal.Left = panelQSlp.Left + ((panelQSlp.Width - +labelQVal.Width) >> 1);
            labelSlop.Left = panelQSlp.Left + ((panelQSlp.Width - +labelSlop.Width) >> 1);

            //1 -- > mute phase
            btnMute.Font = new Font("宋体", (btnMute.Text == "Mute") ? 10f : 14.25f);

            //7 -- > set view
            if (this.formViewSet != null)
                formViewSet.MessageProcess(null, MSG_TYPE.Language, null);

            //8 -- > view option
            if (this.formViewOption != null)
                formViewOption.MessageProcess(null, MSG_TYPE.Language, null);

            //6 -- > fir
            if (this.formFirSet != null)
                formFirSet.MessageProcess(null, MSG_TYPE.Language, null);
        }

        #endregion

        #region 用户消息处理程序

        /// <summary>
        /// Handles messages from FormDSP, which come from the main window, the product or linked
        /// pages, and messages from this page's own FormViewSet and FormFirSet. Edits received here
        /// use EventSource.Msg, so they are not posted again.
        /// </summary>
        public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            int index = 0;
            switch (cmd)
            {
                case MSG_TYPE.Language:
                    ChangeLanguage();
                    break;
                case MSG_TYPE.VIEW_SET_PARA:
                    {
                        OneValueMessage<ViewSetPara> ms = msg as OneValueMessage<ViewSetPara>;
                        if (ms == null)
                            break;
                        // A view setting addressed to Main, as FormViewSet sends back through this
                        // method, is passed up. One coming from Main sets the plot axes: gain on
                        // the left scale and phase on the right. The curves are then recomputed
                        // for the new ranges.
                        if (p.dest == MsgSource.Main)
                        {
                            MessageEvent(p, cmd, msg);
                        }
                        else if (p.source == MsgSource.Main)
                        {
                            ViewSetPara viewSet = ms.value;
                            pw.YLMax = viewSet.Gain_Max;
                            pw.YLMin = viewSet.Gain_Min;
                            pw.YRMax = viewSet.PhaseMax;
                            pw.YRMin = viewSet.PhaseMin;
                            pw.AxisMax = viewSet.FrequMax;
                            pw.AxisMin = viewSet.FrequMin;
                            GetLimit();
                            sumWave.CalcAllCurveMage();
                            CalcSumOther();
                            ChangeCur();
                            ReDraw();
                        }
                    }
                    break;
                case MSG_TYPE.COPY:
                    //如果是复制消息，将value转换为object类型，之后比照类型和chanPara的类型
                    if (p.source == MsgSource.Main)
                    {
                        // The main window's new clip enables Paste when its type matches chanPara.
                        // A message of another shape or a null clip throws into the empty catch,
                        // which leaves Paste disabled.
                        bool en = false;
                        try
                        {
                            OneValueMessage<object> ms = (OneValueMessage<object>) (object) msg;
                            Type type = ms.value.GetType();
                            if (type == chanPara.GetType())
                                en = true;
                        }
                        catch
                        {
                        }
                        SetBtnPast(en);
                    }
                    break;
                case MSG_TYPE.PAST://如果是粘贴,比照收到数据的类型与chanPara的类型，适于SetPast使用
                    try
                    {
                        // PAST carries the clip FormDSP fetched, or a channel read from a file by
                        // BtnImpt_Click. SetPast applies both the gain block and the filters.
                        SetPast(EventSource.Msg, ((OneValueMessage<object>) (object) msg).value);
                    }
                    catch
                    {
                    }
                    break;
                case MSG_TYPE.PAST_PEQ:
                    //如果是粘贴,比照收到数据的类型与chanPara的类型，适于SetPastPEQ使用
                    try
                    {
                        // PAST_PEQ, sent from the right-click menu, applies the filters only,
                        // through SetPastPEQ.
                        SetPastPEQ(EventSource.Msg, ((OneValueMessage<object>) (object) msg).value);
                    }
                    catch
                    {
                    }
                    break;

                case MSG_TYPE.LINK_GROUP:
                    //1.收到其他PEQ的通道集更新
                    //2.更新Link组
                    OneValueMessage<int> ms_chan = msg as OneValueMessage<int>;
                    // Any channel number other than this page's own refreshes the link buttons.
                    // FormDSP sends -1, which matches no page, so every page refreshes.
                    if (ms_chan != null)
                        if (ms_chan.value != chan)
                            BtnLink_Set();
                    break;

                case MSG_TYPE.UPDATAUI:
                    // The product changed this channel, for example by a paste or a link copy. The
                    // page re-reads it, and the full curve (subcode 0) goes to the other pages.
                    ParaUpdata();
                    SentWaveChan(0);
                    break;
                case MSG_TYPE.PEQ_REST:
                case MSG_TYPE.PEQ_AV__:
                case MSG_TYPE.PEQ_MUTE:
                case MSG_TYPE.PEQ_POLA:
                case MSG_TYPE.PEQ_DELY:
                case MSG_TYPE.PEQ_PASS:
                case MSG_TYPE.PEQ_INDE:
                    // Each command calls the matching Set method with EventSource.Msg, so the
                    // change is shown and sent to the product but not posted again.
                    if (msg is TwoValueMessage<int, float>)
                    {
                        TwoValueMessage<int, float> ms1 = msg as TwoValueMessage<int, float>;
                        if (cmd == MSG_TYPE.PEQ_AV__)
                            SetAv__(EventSource.Msg, ms1.value2);
                        if (cmd == MSG_TYPE.PEQ_DELY)
                            SetDely(EventSource.Msg, ms1.value2);
                        if (cmd == MSG_TYPE.PEQ_MUTE)
                            SetMute(EventSource.Msg, ms1.value2);
                        if (cmd == MSG_TYPE.PEQ_POLA)
                            SetPhas(EventSource.Msg, ms1.value2);
                        if (cmd == MSG_TYPE.PEQ_PASS)
                            SetPass(EventSource.Msg, ms1.value2);
                        if (cmd == MSG_TYPE.PEQ_REST)
                            SetRest(EventSource.Msg, ms1.value2);
                        if (cmd == MSG_TYPE.PEQ_INDE)
                        {
                            // A negative index names the slots after FtArry. With CountFt 10, -1
                            // decodes to 10, -2 to 11 and -3 to 12, the FIR slot.
                            int i = (int) ms1.value2;
                            index = i < 0 ? chanPara.CountFt + (-i - 1) : i;
                            // The FIR slot is skipped when this channel has no FIR; otherwise the
                            // selection moves only if it differs.
                            if (!(index == chanPara.CountFt + 2 && ((OutPutPara) chanPara).fir == null))
                                //如果赋值位置与当前位置不同,进行赋值
                                if (index != TimeIndex)
                                    SetIndex(EventSource.Msg, index);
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
                        ThreeValueMessage<int, int, float> ms1 = msg as ThreeValueMessage<int, int, float>;
                        // Positive indices must lie inside FtArry. Negative ones, for the FtArryHL
                        // pair or the FIR, are taken only on an output page.
                        if (ms1.value2 >= chanPara.CountFt)
                            break;
                        if (ms1.value2 < 0 && !isOutPara)
                            break;

                        index = ms1.value2 < 0 ? chanPara.CountFt + (-ms1.value2 - 1) : ms1.value2;
                        if (!(index == chanPara.CountFt + 2 && ((OutPutPara) chanPara).fir == null))
                        {
                            //如果赋值位置与当前位置不同,进行赋值
                            if (index != TimeIndex)
                                SetIndex(EventSource.Msg, index);
                            // An enable from FormFirSet is handled as First_, as if this page's
                            // own button had been pressed.
                            if (cmd == MSG_TYPE.PEQ_FTEN)
                                SetEnab(p.source == MsgSource.FirSetting ? EventSource.First_ : EventSource.Msg,
                                    ms1.value3);
                            if (cmd == MSG_TYPE.PEQ_FTCO)
                                SetCode(EventSource.Msg, ms1.value3);
                            if (cmd == MSG_TYPE.PEQ_FTF0)
                                SetFreq(EventSource.Msg, ms1.value3);
                            if (cmd == MSG_TYPE.PEQ_FTQS)
                                SetQSlp(EventSource.Msg, ms1.value3);
                            if (cmd == MSG_TYPE.PEQ_FTGA)
                                SetGain(EventSource.Msg, ms1.value3);
                        }
                    }
                    break;
                case MSG_TYPE.PEQ_FTRC:
                {
                    ThreeValueMessage<int, int, double[]> ms1 = msg as ThreeValueMessage<int, int, double[]>;
                    if (ms1 == null)
                        break;
                    if (ms1.value2 >= chanPara.CountFt)
                        break;
                    if (ms1.value2 < 0 && !isOutPara)
                        break;
                    index = ms1.value2 < 0 ? chanPara.CountFt + (-ms1.value2 - 1) : ms1.value2;
                    // Coefficients are taken only for the FIR slot of a channel that has a FIR.
                    if (index == chanPara.CountFt + 2 && ((OutPutPara)chanPara).fir != null)
                    {
                        //如果赋值位置与当前位置不同,进行赋值
                        if (index != TimeIndex)
                            SetIndex(EventSource.Msg, index);
                        SetFirHn(p.source == MsgSource.FirSetting ? EventSource.First_ : EventSource.Msg, ms1.value3);
                    }
                    }
                    break;
                case MSG_TYPE.PEQ_WAVE:
                    if (msg is ThreeValueMessage<int, int, WaveChan>)
                    {
                        // Waits on the UI thread because sumWave is also read while drawing.
                        if (InvokeRequired)
                        {
                            Invoke(new Action(() => MessageProcess(p, cmd, msg)));
                            break;
                        }
                        ThreeValueMessage<int, int, WaveChan> m = (ThreeValueMessage<int, int, WaveChan>) (msg);
                        if (chan != m.value1)
                        {
                            // Subcodes follow SentWaveChan: 0 replaces the whole channel, 1 its
                            // gain, 2 its delay, and 3 its filter curve (sent after a bypass
                            // change). This page's own channel is ignored.
                            if (m.value2 == 0)
                                sumWave.SetAll(m.value1, m.value3.AvGain_, m.value3.AvDelay, m.value3.FtGain_,
                                    m.value3.FtPhase);
                            if (1 == m.value2)
                                sumWave.SetAvGain_(m.value1, m.value3.AvGain_);
                            if (2 == m.value2)
                                sumWave.SetAvDelay(m.value1, m.value3.AvDelay);
                            if (3 == m.value2)
                                sumWave.SetWaveFt(m.value1, m.value3.FtGain_, m.value3.FtPhase);
                            ReDraw();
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
            }
            return 0;
        }

        /// <summary>
        /// The base draws no levels; a page that shows meters overrides this for FormDSP.UpStatus.
        /// </summary>
        public virtual void RefreshAV()
        {
        }
        #endregion

        #region 各UserControl通道共用内部函数

        /// <summary>
        /// Draws into an off-screen bitmap one pixel larger than pw.Curve in each direction, then
        /// hands it to pw. The selected slot and channel let sumWave mark them.
        /// </summary>
        protected void ReDraw()
        {
            if (this.InvokeRequired)
            {
                CallBackPara cb = ReDraw;
                Invoke(cb);
                return;
            }
            if (!enReDraw)
                return;
            // The bitmap and its Graphics are disposed right after pw.ReDraw, so pw must not keep
            // the image.
            Bitmap img = new Bitmap(pw.Curve.Width + 1, pw.Curve.Height + 1);
            Graphics g = Graphics.FromImage(img);
            sumWave.DrawMage(g, TimeIndex, chan);
            pw.ReDraw(img);
            g.Dispose();
            img.Dispose();
        }

        /// <summary>仅限于在滤波器在其他通道更改的情况下，更新当前通道滑钮图像</summary>
        protected void Draw(int ch)
        {
            // Called by FormViewOption when the view options of channel ch change; it rebuilds
            // that channel's sum and redraws.
            if (this.InvokeRequired)
            {
                CallBackParaInt cb = Draw;
                Invoke(cb, ch);
                return;
            }
            sumWave.WaveCh[ch].CalcSumChan();
            ReDraw();
        }

        /// <summary>
        /// Routes a panel's code to its Set method. First_ and Second tell which of the two twin
        /// controls moved, so that control is not written back.
        /// </summary>
        protected void ChangeObj(int code, float value)
        {
            int index = code;
            if (index == 100)
                SetAv__(EventSource.First_, value);
            if (index == 101)
                SetAv__(EventSource.Second, value);
            if (index == 103)
                SetDely(EventSource.First_, value);
            if (index == 104)
                SetDely(EventSource.Second, value);
            if (index == 200)
                SetFreq(EventSource.First_, value);
            if (index == 202)
                SetGain(EventSource.First_, value);
            if (index == 201)
                SetQSlp(EventSource.First_, value);
        }

        /// <summary>
        /// An unchanged value returns at once, so nothing goes to the product or to other pages.
        /// </summary>
        protected void SetAv__(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat cb = SetAv__;
                Invoke(cb, es, val);
                return;
            }
            if (chanPara.gain.gain == val)
                return;
            chanPara.gain.gain = val;
            sumWave.SetAvGain_(chan, val);
            // First_ comes from panelAv__ and Second from the fader; only the other control is
            // updated. A message updates both.
            if (es != EventSource.First_)
                panelAv__.Value = val;
            if (es != EventSource.Second)
                panelFadr.Value = val;
            ReDraw();
            // The device is updated first, then linked pages are told with PEQ_AV__.
            // MessageEvent.BeginInvoke runs the handler on a thread-pool thread, and FormDSP's
            // PageMessage moves it back to its UI thread.
            product.UpdataGain(dest, 0, chan, GainOp.OpGain_);
            if (es != EventSource.Msg)
            {
                TwoValueMessage<int, float> value = new TwoValueMessage<int, float>(chan, val);
                P2P p2p = new P2P(MsgSource);
                if (MessageEvent != null)
                    MessageEvent.BeginInvoke(p2p, MSG_TYPE.PEQ_AV__, value, null, null);
            }
            // Subcode 1 tells the other pages that only this channel's gain changed.
            SentWaveChan(1);
        }

        /// <summary>
        /// Works the same way as SetAv__ for delay: First_ is panelDelS, Second is panelDelM, and
        /// subcode 2 is sent to the other pages.
        /// </summary>
        protected void SetDely(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat cb = SetDely;
                Invoke(cb, es, val);
                return;
            }
            if (chanPara.gain.delay == val)
                return;
            chanPara.gain.delay = val;
            sumWave.SetAvDelay(chan, val);
            if (es != EventSource.First_)
                panelDelS.Value = val;
            if (es != EventSource.Second)
                panelDelM.Value = val;
            ReDraw();
            product.UpdataGain(dest, 0, chan, GainOp.OpDelay);
            if (es != EventSource.Msg)
            {
                TwoValueMessage<int, float> value = new TwoValueMessage<int, float>(chan, val);
                P2P p2p = new P2P(MsgSource);
                if (MessageEvent != null)
                    MessageEvent.BeginInvoke(p2p, MSG_TYPE.PEQ_DELY, value, null, null);
            }
            SentWaveChan(2);
        }

        /// <summary>
        /// Any value is written, even an unchanged one, and is cast to a byte, so 1 means muted. On
        /// an output page FormDSP's PageMute also passes PEQ_MUTE to the linked pages and
        /// FormGeneral.
        /// </summary>
        protected void SetMute(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat cb = SetMute;
                Invoke(cb, es, val);
                return;
            }
            chanPara.gain.mute = (byte) val;
            UpdataBtnMute();
            product.UpdataGain(dest, 0, chan, GainOp.OpMute_);
            if (es != EventSource.Msg)
            {
                TwoValueMessage<int, float> value = new TwoValueMessage<int, float>(chan, val);
                P2P p2p = new P2P(MsgSource);
                if (MessageEvent != null)
                    MessageEvent.BeginInvoke(p2p, MSG_TYPE.PEQ_MUTE, value, null, null);
            }
        }

        protected void SetPhas(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat cb = SetPhas;
                Invoke(cb, es, val);
                return;
            }
            chanPara.gain.phase = (byte) val;
            UpdataBtnPhase();
            product.UpdataGain(dest, 0, chan, GainOp.OpPhase);
            if (es != EventSource.Msg)
            {
                TwoValueMessage<int, float> value = new TwoValueMessage<int, float>(chan, val);
                P2P p2p = new P2P(MsgSource);
                if (MessageEvent != null)
                    MessageEvent.BeginInvoke(p2p, MSG_TYPE.PEQ_POLA, value, null, null);
            }
        }

        /// <summary>
        /// The cast expects a GainBypass block, the only case UpdataBtnBypass enables the button
        /// for. A non-zero value switches the drawn curve to bypass.
        /// </summary>
        protected void SetPass(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat cb = SetPass;
                Invoke(cb, es, val);
                return;
            }
            ((GainBypass) chanPara.gain).bypass = (byte) val;
            sumWave.Bypass = (val == 0) ? false : true;
            UpdataBtnBypass();
            product.UpdataGain(dest, 0, chan, GainOp.OpBypass);
            ReDraw();
            if (es != EventSource.Msg)
            {
                TwoValueMessage<int, float> value = new TwoValueMessage<int, float>(chan, val);
                P2P p2p = new P2P(MsgSource);
                if (MessageEvent != null)
                    MessageEvent.BeginInvoke(p2p, MSG_TYPE.PEQ_PASS, value, null, null);
            }
            SentWaveChan(3);
        }

        protected virtual void SetRest(EventSource es, float val)
        {
        }

        /// <summary>
        /// Selects a slot, loads its limits and editor, and redraws. Unless the change came from a
        /// message, the encoded index goes out as PEQ_INDE, which FormDSP passes only to linked
        /// pages already open.
        /// </summary>
        protected void SetIndex(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat cb = SetIndex;
                Invoke(cb, es, val);
                return;
            }
            TimeIndex = (int) val;
            panelFilter.FocusBtn((int) val);
            GetLimit();
            ChangeDel();
            ChangeCur();
            ReDraw();
            if (es != EventSource.Msg)
            {
                // Slots past FtArry are sent as negative numbers: with CountFt 10, slot 12 becomes
                // -12 - 1 + 10 = -3.
                int index = TimeIndex < chanPara.CountFt ? TimeIndex : (-TimeIndex - 1 + chanPara.CountFt);
                TwoValueMessage<int, float> value = new TwoValueMessage<int, float>(chan, index);
                P2P p2p = new P2P(MsgSource);
                if (MessageEvent != null)
                    MessageEvent.BeginInvoke(p2p, MSG_TYPE.PEQ_INDE, value, null, null);
            }
        }

        protected virtual void SetEnab(EventSource es, float val)
        {
        }

        protected virtual void SetCode(EventSource es, float val)
        {
        }

        protected virtual void SetFreq(EventSource es, float val)
        {
        }

        protected virtual void SetQSlp(EventSource es, float val)
        {
        }

        protected virtual void SetGain(EventSource es, float val)
        {
        }

        protected virtual void SetFirHn(EventSource es, double[] val)
        {
        }

        /// <summary>
        /// Thread-safe setter, used when a copy from the main window arrives on another thread.
        /// </summary>
        protected void SetBtnPast(bool en)
        {
            if (this.InvokeRequired)
            {
                CallBackBool cb = SetBtnPast;
                Invoke(cb, en);
                return;
            }
            btnPast.Enabled = en;
        }

        public delegate void CallBackArry(EventSource es, object val);

        /// <summary>
        /// Replaces this channel's gain block and filters with a clip of the same type; other types
        /// and null are ignored. Every block is then written to the device.
        /// </summary>
        protected virtual void SetPast(EventSource es, object val)
        {
            if (this.InvokeRequired)
            {
                CallBackArry cb = SetPast;
                Invoke(cb, es, val);
                return;
            }
            if (val == null)
                return;
            if (val.GetType() != chanPara.GetType())
                return;

            string messageSucc;
            string messageFail;
            // Both success and failure texts from SetGainAndPEQ are joined and shown together, so
            // any text at all opens a message box.
            chanPara.SetGainAndPEQ(val as ChanPara, out messageSucc, out messageFail);
            messageFail = messageSucc + messageFail;
            if (!string.IsNullOrEmpty(messageFail))
                MessageBoxEx.Show(messageFail);

            // ParaUpdata must run before the writes so the panels and sumWave match the new
            // parameters.
            ParaUpdata();
            SentWaveChan(0);
            product.UpdataGain(dest, 0, chan, GainOp.OpAll__);
            TimeIndex = 0;
            // TimeIndex is borrowed as the loop counter so that each filter slot, 0 to CountBt-1,
            // is written to the device. It is reset to -1 afterwards, which leaves no filter
            // selected.
            while (TimeIndex < panelFilter.CountBt)
            {
                product.UpdataFilter(dest, 0, chan, TimeIndex);
                ++TimeIndex;
            }
            product.UpdataFir(dest, 0, chan, 1);
            // The new mute is reported to FormDSP, which passes it to the linked output pages and
            // FormGeneral.
            if (isOutPara)
            {
                TwoValueMessage<int, float> value = new TwoValueMessage<int, float>(chan, chanPara.gain.mute);
                if (MessageEvent != null)
                    MessageEvent.BeginInvoke(new P2P(MsgSource), MSG_TYPE.PEQ_MUTE, value, null, null);
            }
            TimeIndex = -1;
        }

        /// <summary>
        /// Like SetPast, but it copies only the filters through SetPEQ. Gain is neither copied nor
        /// written, and no mute is sent.
        /// </summary>
        protected virtual void SetPastPEQ(EventSource es, object val)
        {
            if (this.InvokeRequired)
            {
                CallBackArry cb = SetPastPEQ;
                Invoke(cb, es, val);
                return;
            }
            if (val == null)
                return;
            if (val.GetType() != chanPara.GetType())
                return;
            string messageSucc;
            string messageFail;
            chanPara.SetPEQ(val as ChanPara, out messageSucc, out messageFail);
            messageFail = messageSucc + messageFail;
            if (!string.IsNullOrEmpty(messageFail))
                MessageBoxEx.Show(messageFail);

            ParaUpdata();
            SentWaveChan(0);
            TimeIndex = 0;
            while (TimeIndex < panelFilter.CountBt)
            {
                product.UpdataFilter(dest, 0, chan, TimeIndex);
                ++TimeIndex;
            }
            product.UpdataFir(dest, 0, chan, 1);
            TimeIndex = -1;
        }

        /// <summary>更新增益两个UI控件</summary>
        protected void UpdataGain()
        {
            panelFadr.Value = chanPara.gain.gain;
            panelAv__.Value = chanPara.gain.gain;
        }

        /// <summary>更新延迟的两个UI控件</summary>
        protected void UpDataDelay()
        {
            panelDelS.Value = chanPara.gain.delay;
            panelDelM.Value = chanPara.gain.delay;
        }

        /// <summary>更新极性的UI控件</summary>
        protected void UpdataBtnPhase()
        {
            btnPhase.Checked = chanPara.gain.phase == 1;
        }

        /// <summary>更新静音的UI控件</summary>
        public void UpdataBtnMute()
        {
            btnMute.Checked = chanPara.gain.mute == 1 ? true : false;
        }

        /// <summary>响应极性UI事件控件</summary>
        protected void ButtonPhase_Click(object sender, EventArgs e)
        {
            // Sends the opposite of the button's current state: a checked phase button sends 0.
            // SetPhas then sets Checked again from the stored value.
            SetPhas(EventSource.First_, ((ButtonCheck) sender).Checked == true ? 0 : 1);
        }

        /// <summary>响应静音UI事件控件</summary>
        protected void ButtonMute_Click(object sender, EventArgs e)
        {
            SetMute(EventSource.First_, ((ButtonCheck) sender).Checked == true ? 0 : 1);
        }
        protected void BtnBypass_Click(object sender, EventArgs e)
        {
            SetPass(EventSource.First_, ((ButtonCheck)sender).Checked == true ? 0 : 1);
        }
        /// <summary>
        /// Bypass applies only to a gain block of type GainBypass; other channels keep the button
        /// disabled.
        /// </summary>
        protected void UpdataBtnBypass()
        {
            ButtonCheck btn = btnBypass;
            GainBypass modeFlt = chanPara.gain as GainBypass;
            if (modeFlt != null)
            {
                btn.Checked = modeFlt.bypass == 1;
                btn.Enabled = true;
            }
            else
            {
                btn.Enabled = false;
            }
        }
        protected void BtnReset_Click(object sender, EventArgs e)
        {
            SetRest(EventSource.First_, 1);
        }
        /// <summary>
        /// The editor layouts below each show only the fields a filter kind uses. This one hides
        /// them all.
        /// </summary>
        protected void ChangeDelAllHide()
        {
            btn_enable.Hide();
            btn_fcode.Hide();
            btnFIRImpt.Hide();
            btnFIRExpt.Hide();
            panelFreq.Hide();
            panelQSlp.Hide();
            panelGain.Hide();
            labelType.Hide();
            labelFreq.Hide();
            labelSlop.Hide();
            labelQVal.Hide();
            labelGain.Hide();
        }

        /// <summary>
        /// Only for FtArry slots, because it indexes FtArry with TimeIndex. panelQSlp stays
        /// visible, and its label switches between slope and Q.
        /// </summary>
        protected void ChangeDelIIR()
        {
            //1 -- > button 状态
            btn_enable.Show();
            btn_fcode.Show();
            btnFIRImpt.Hide();
            btnFIRExpt.Hide();

            //2 -- > panel 位置
            panelFreq.Show();
            panelQSlp.Show();

            //3 -- > label 位置
            labelType.Show();
            labelFreq.Show();

            //4 -- > Q or Slop 位置
            var filt = chanPara.FtArry[TimeIndex];
            labelSlop.Visible = filt.IsUseSlop();
            labelQVal.Visible = !filt.IsUseSlop();

            //5 -- >Gain 位置
            panelGain.Visible = filt.IsUseGain();
            labelGain.Visible = filt.IsUseGain();

            //6 -- > 赋值
            btn_enable.Checked = filt.enable == 1;
            btn_fcode.Text = filt.GetName();
            panelFreq.Value = filt.f0;
            panelQSlp.Value = filt.SlopeOrQ;
            panelGain.Value = filt.gain;
        }

        /// <summary>
        /// Crossover filters show type, frequency and slope; gain is hidden, and the slope sits in
        /// panelQSlp.
        /// </summary>
        protected void ChangeDelHLC(FilterHLCBass filter)
        {
            //1 -- > button 状态
            btn_enable.Show();
            btn_fcode.Show();
            btnFIRImpt.Hide();
            btnFIRExpt.Hide();
            //2 -- > panel 位置
            panelFreq.Show();
            panelQSlp.Show();
            panelGain.Hide();


            //4 -- > label 位置
            labelType.Show();
            labelFreq.Show();
            labelSlop.Show();
            labelQVal.Hide();
            labelGain.Hide();

            //6 -- > 赋值
            btn_enable.Checked = filter.enable == 1;
            btn_fcode.Text = filter.GetName();
            panelFreq.Value = filter.f0;
            panelQSlp.Value = filter.slope;
        }

        /// <summary>
        /// The FIR slot shows only its enable and the FIR button, which opens FormFirSet.
        /// </summary>
        protected void ChangeDelFir(Fir filter)
        {
            //1 -- > button 状态
            btnFIRImpt.Show();
            btnFIRExpt.Hide();
            btn_enable.Show();
            btn_fcode.Hide();

            //2 -- > panel 位置
            panelFreq.Hide();
            panelQSlp.Hide();
            panelGain.Hide();

            //4 -- > label 位置
            labelType.Hide();
            labelFreq.Hide();
            labelSlop.Hide();
            labelQVal.Hide();
            labelGain.Hide();

            //6 -- > 赋值
            btn_enable.Checked = filter.enable == 1;
        }

        /// <summary>
        /// Shows the enable and a gain, and no frequency.
        /// </summary>
        protected void ChangeDelFirDescribe(FirDescribe filter)
        {
            //1 -- > button 状态
            btnFIRImpt.Hide();
            btnFIRExpt.Hide();
            btn_enable.Show();
            btn_fcode.Hide();

            //2 -- > panel 位置
            panelFreq.Hide();
            panelQSlp.Hide();
            panelGain.Show();

            //4 -- > label 位置
            labelType.Hide();
            labelFreq.Hide();
            labelSlop.Hide();
            labelQVal.Hide();
            labelGain.Show();

            //6 -- > 赋值
            btn_enable.Checked = filter.enable == 1;
            panelGain.Value = filter.gain;
        }

        /// <summary>
        /// Shows the enable, frequency and gain, with no type or Q.
        /// </summary>
        protected void ChangeDelContour(FilterLFContour filter)
        {
            //1 -- > button 状态
            btnFIRImpt.Hide();
            btnFIRExpt.Hide();
            btn_enable.Show();
            btn_fcode.Hide();

            //2 -- > panel 位置
            panelFreq.Show();
            panelQSlp.Hide();
            panelGain.Show();

            //4 -- > label 位置
            labelType.Hide();
            labelFreq.Show();
            labelSlop.Hide();
            labelQVal.Hide();
            labelGain.Show();

            //6 -- > 赋值
            btn_enable.Checked = filter.enable == 1;
            panelFreq.Value = filter.f0;
            panelGain.Value = filter.gain;
        }

        /// <summary>
        /// Shows the enable and a gain only.
        /// </summary>
        protected void ChangeDelFactor(FilterZoomFactor filter)
        {
            //1 -- > button 状态
            btnFIRImpt.Hide();
            btnFIRExpt.Hide();
            btn_enable.Show();
            btn_fcode.Hide();

            //2 -- > panel 位置
            panelFreq.Hide();
            panelQSlp.Hide();
            panelGain.Show();

            //4 -- > label 位置
            labelType.Hide();
            labelFreq.Hide();
            labelSlop.Hide();
            labelQVal.Hide();
            labelGain.Show();

            //6 -- > 赋值
            btn_enable.Checked = filter.enable == 1;
            panelGain.Value = filter.gain;
        }

        /// <summary>
        /// Forces an immediate repaint of the editor fields after they were shown or hidden.
        /// </summary>
        protected void changeDelRefresh()
        {
            btn_enable.Refresh();
            btn_fcode.Refresh();
            panelFreq.Refresh();
            panelQSlp.Refresh();
            panelGain.Refresh();
            labelType.Refresh();
            labelFreq.Refresh();
            labelSlop.Refresh();
            labelQVal.Refresh();
            labelGain.Refresh();
        }

        /// <summary>需要重写.根据TimeIndex  减去chan.CountFt 得到 滤波器下标,作为赋值子函数ChangeDelIIR等参数</summary>
        protected virtual void ChangeDel()
        {
        }

        protected virtual string GetFilterName()
        {
            return "";
        }

        /// <summary>修改BUTTON的文字</summary>
        protected virtual void ChangeBtnTextOrg(int no)
        { }

        /// <summary>需要重写 更新有关滤波器UI的参数</summary>
        protected virtual void ChangeCur()
        {
        }

        /// <summary>PEQBaseChan使用,设置倒数第二个按扭为不可用</summary>
        protected void OccupyHLBtn()
        {
            // Applies only to output channels whose FtArryHL is non-empty and not FilterHLC2. With
            // no space count left in FtArry, each of the two crossover buttons whose curve is
            // disabled is turned off. Otherwise both are turned back on.
            if ((chanPara as OutPutPara) == null)
                return;
            if ((chanPara as OutPutPara).FtArryHL == null)
                return;
            if ((chanPara as OutPutPara).FtArryHL.Length == 0)
                return;
            if ((chanPara as OutPutPara).FtArryHL[0] as FilterHLC2 != null)
                return;

            int indexHLC = chanPara.CountFt;

            if (DspAlgorithm.GetSpaceCount(chanPara.FtArry) == 0)
            {
                if (sumWave.WaveFt[indexHLC].enable == false)
                    panelFilter.SetBtn(indexHLC, false);
                if (sumWave.WaveFt[indexHLC + 1].enable == false)
                    panelFilter.SetBtn(indexHLC + 1, false);
            }
            else
            {
                panelFilter.SetBtn(indexHLC, true);
                panelFilter.SetBtn(indexHLC + 1, true);
            }

        }

        /// <summary>设置滤波器按扭占用情况</summary>
        protected void OccupyBtn()
        {
            // Under the same conditions as OccupyHLBtn, turns off each FtArry button whose filter
            // is marked occupy.
            if ((chanPara as OutPutPara) == null)
                return;
            if ((chanPara as OutPutPara).FtArryHL == null)
                return;
            if ((chanPara as OutPutPara).FtArryHL.Length == 0)
                return;
            if ((chanPara as OutPutPara).FtArryHL[0] as FilterHLC2 != null)
                return;
            for (int i = 0; i < chanPara.CountFt; i++)
                panelFilter.SetBtn(i, !chanPara.FtArry[i].occupy);
        }

        /// <summary>滤波器拖动时检查占用情况 只有 非分频器可以发送PAST </summary>
        protected float CheckHLPSlope(float slope)
        {
            // Returns the slope unchanged unless the channel is an output with a non-FilterHLC2
            // FtArryHL. Otherwise it clamps the slope to 6..48 and fits it to the slots the
            // selected crossover can use.
            if ((chanPara as OutPutPara) == null)
                return slope;
            if ((chanPara as OutPutPara).FtArryHL == null)
                return slope;
            if ((chanPara as OutPutPara).FtArryHL.Length == 0)
                return slope;
            if ((chanPara as OutPutPara).FtArryHL[0] as FilterHLC2 != null)
                return slope;

            //把预设斜率变成1-4档,如果大于该挡,则提升档位
            if (slope > 48)
                slope = 48;
            if (slope < 6)
                slope = 6;

            //1 -- > index
            var indexHLC = TimeIndex - chanPara.CountFt;

            //2 -- > 当前占用数
            var occupyCount = ((OutPutPara)chanPara).FtArryHL[indexHLC].GetOccupyCount() +
                                 DspAlgorithm.GetSpaceCount(chanPara.FtArry);

            //制定滤波器坡度 
            int slopeN = ((int)slope + 6) / 12;//斜率转换成12的倍数
            //如果剩余个数小于需要的个数,则增加到剩余个数
            //如果剩余个数容许,但滤波器占用个数小于等于设定值时,容许调节
            //如果剩余个数容许,但滤波器占用个数大于设定值时,设定滤波器斜率恢复到之前状态.
            if (occupyCount < slopeN)
                slope = occupyCount * 12;
            else if (((int)slope % (int)ftLimit.sa.step) != 0)
                slope = slopeN * 12;
            // slopeN = (slope + 6) / 12, and the slots available are the crossover's occupy count
            // plus GetSpaceCount of FtArry. For example, a slope of 30 gives slopeN 3. With only 2
            // slots the result is 24. With enough slots, if 30 is not a multiple of
            // ftLimit.sa.step, it becomes 36.
            return slope;
        }

        /// <summary>需要重写.输出通道重写之,用来设置输出通道的限制值 并调整本类(输入类)对应的限制值</summary>
        protected virtual void GetLimit()
        {
        }

        /// <summary>仅输出通道PEQ使用,一次设置所有滤波器</summary>
        protected virtual void GetCurve()
        {
        }

        /// <summary>发送滤波器消息给其他通道</summary>
        protected void SentWaveChan(int cmd)
        {
            // Sends this channel's WaveChan with a subcode to the other pages of the block,
            // through FormDSP's PEQ_WAVE.
            ThreeValueMessage<int, int, WaveChan> value = new ThreeValueMessage<int, int, WaveChan>(chan, cmd,
                sumWave.WaveCh[chan]);
            P2P p2p = new P2P(MsgSource);
            if (MessageEvent != null)
                MessageEvent.BeginInvoke(p2p, MSG_TYPE.PEQ_WAVE, value, null, null);
        }

        /// <summary>
        /// Focus goes to a label first so no value panel keeps the keyboard.
        /// </summary>
        protected void ButtonFilter_Click(int index)
        {
            labelDelay.Focus();
            SetIndex(EventSource.First_, index);
        }

        /// <summary>
        /// A drag over a filter button sets that slot's enable as Second.
        /// </summary>
        protected void ButtonFirlter_MouseMove(int index, bool en)
        {
            SetEnab(EventSource.Second, en == true ? 1 : 0);
        }
        #endregion

        #region UI函数

        protected void Btn_enable_Click(object sender, EventArgs e)
        {
            // Sends the opposite of the current enable state.
            SetEnab(EventSource.First_, btn_enable.Checked == true ? 0 : 1);
        }

        protected void Btn_code_Click(object sender, EventArgs e)
        {
            // Fills the type list for the selected slot: the FtArry kinds, the crossover kinds for
            // the FtArryHL pair, or a shorter list for the FIR slot of an output. Any other slot
            // opens no list.
            object[] arry = null;
            switch (TimeIndex)
            {
                default:
                    if (TimeIndex < chanPara.CountFt)
                    {
                        arry = new object[]
                        {
                            FilterName.GetName(17),
                            FilterName.GetName(15),
                            FilterName.GetName(16),
                            FilterName.GetName(14),
                            FilterName.GetName(12),
                            FilterName.GetName(13),
                            FilterName.GetName(11),
                            FilterName.GetName(0)
                        };
                    }
                    else if (TimeIndex < chanPara.CountFt + 2 && chanPara as OutPutPara != null)
                    {
                        arry = new object[]
                        {
                            FilterName.GetHLCName(1),
                            FilterName.GetHLCName(0),
                            FilterName.GetHLCName(2)

                        };
                    }
                    else if (TimeIndex == chanPara.CountFt + 2 && chanPara as OutPutPara != null)
                    {
                        arry = new object[]
                        {
                            FilterName.GetName(15),
                            FilterName.GetName(16),
                            FilterName.GetName(14),
                            FilterName.GetName(13)
                        };
                    }
                    break;
            }
            if (arry == null)
                return;
            listBox_code.Items.Clear();
            listBox_code.Items.AddRange(arry);
            // The list is as tall as its items and ends 28 pixels into groupBoxDel, above
            // btn_fcode. For example, 8 items of 19 pixels give 152 pixels.
            var height = listBox_code.ItemHeight * listBox_code.Items.Count;
            listBox_code.Size = new Size(110, height);
            listBox_code.Location = new Point(groupBoxDel.Location.X + btn_fcode.Location.X,
                groupBoxDel.Location.Y - height + 28);
            listBox_code.Show();
            listBox_code.BringToFront();
        }

        protected void BtnFIRImport_Click(object sender, EventArgs e)
        {
            // Needs an output channel with a FIR. The import is given the FIR's length and the
            // sample rate, and returns an array of values.
            if (isOutPara == false || ((OutPutPara)chanPara).fir == null)
                return;
            var fir = ((OutPutPara)chanPara).fir;
            var count = fir.Count;
            ImExportBinary ieb = new ImExportBinary();
            ImExResult result = ieb.ImportFIR(ref count, ref SampleRate);
            switch (result)
            {
                default: return;
                case ImExResult.UserCancel: return;
                case ImExResult.Failed:
                    MessageBoxEx.Show(ieb.message);
                    return;
                case ImExResult.Success: break;
            }
            // Each value is scaled by 2^24, has 0.5 added, and is truncated to an int, so positive
            // taps land on the nearest multiple of 2^-24. For example, 0.25 stays 0.25.
            double maxFir = Math.Pow(2, 24);
            double[] values = (double[])ieb.tag;
            double[] dfir = new double[fir.Count];
            // Taps are copied from the end, so the file's last value lands in the FIR's last tap;
            // a shorter file leaves the leading taps at 0.
            for (int i, j, l = 0; l < values.Length; l++)
            {
                i = values.Length - 1 - l;
                j = dfir.Length - 1 - l;
                int val = (int)((values[i] * maxFir) + 0.5);
                dfir[j] = (float)(val / maxFir);
            }
            SetFirHn(EventSource.First_, dfir);
        }

        protected void BtnFIRExport_Click(object sender, EventArgs e)
        {
            ImExportBinary ieb = new ImExportBinary();
            // Exports the coefficients as the FIR holds them, with the page's sample rate.
            ieb.tag = ((OutPutPara)chanPara).fir.HnDsp;
            ieb.ExportFIR(SampleRate);
        }

        protected void BtnFirSetting_Click(object sender, EventArgs e)
        {
            // One FormFirSet per page, rebuilt after it has been closed. Its messages come back
            // through MessageProcess, where FirSetting is handled as First_.
            if (formFirSet == null || formFirSet.IsDisposed)
            {
                var fir = ((OutPutPara)chanPara).fir;
                formFirSet = new FormFirSet(fir.HnDsp, fir.Count, SampleRate);
                formFirSet.MessageEvent += MessageProcess;
            }
            Form fr = this.TopLevelControl as Form;
            int x = fr.Location.X + ((fr.Width - formFirSet.Width) >> 1);
            int y = fr.Location.Y + ((fr.Height - formFirSet.Height) >> 1);
            formFirSet.Location = new Point(x, y);
            formFirSet.TopLevel = true;
            formFirSet.Show();
            formFirSet.BringToFront();
        }

        protected void ListBox_fcode_SelectedIndexChanged(object sender, EventArgs e)
        {
            var lc = (ListBox)sender;
            btn_fcode.Focus();
            lc.Hide();
            lc.Refresh();
            if (TimeIndex < 0)
                return;

            // The chosen name is turned back into a code by the same slot ranges Btn_code_Click
            // used. Crossover slots use NameToHLCCode, and any other slot sends code 0.
            float code = 0;
            var text = listBox_code.Text;
            if (TimeIndex < chanPara.CountFt)
            {
                code = (int)FilterName.NameToCode(text);
            }
            else if (TimeIndex < chanPara.CountFt + 2 && chanPara as OutPutPara != null)
            {
                code = (int)FilterName.NameToHLCCode(text);
            }
            else if (TimeIndex == chanPara.CountFt + 2 && chanPara as OutPutPara != null)
            {
                code = (int)FilterName.NameToCode(text);
            }
            SetCode(EventSource.First_, code);
        }

        protected void ListBox_focde_MouseLeave(object sender, EventArgs e)
        {
            var lc = (ListBox)sender;
            btn_fcode.Focus();
            lc.Hide();
            lc.Refresh();
        }

        protected void Contr_MouseDown(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    // A left click first tries the cursor, then a filter handle; a hit on a handle
                    // selects that slot. A right click opens copy and paste.
                    if (sumWave.Cursor_MouseDown_FindCursor(e))
                    {
                        ReDraw();
                        return;
                    }
                    int index = sumWave.Cursor_MouseDown_FindFt(e);
                    if (index == -1)
                        break;
                    labelDelay.Focus();
                    SetIndex(EventSource.First_, index);
                    break;
                case MouseButtons.Right:
                    Point pt = new Point(0, 0);
                    pt.Offset(e.Location);
                    pt.Offset(pw.Location);
                    // The menu opens at the click point moved by pw.Location, in form coordinates.
                    // Paste is enabled only for a clip of chanPara's type, fetched synchronously.
                    RightMenu rm = new RightMenu();
                    rm.Add(Resource.OpCopy, Menu_Click);
                    rm.Add(Resource.OpPaste, Menu_Click);
                    P2P p2p = new P2P(MsgSource);
                    OneValueMessage<object> msg = new OneValueMessage<object>(null);
                    if (MessageEvent != null)
                        MessageEvent(p2p, MSG_TYPE.PAST_REQUEST, msg);
                    //需要根据类型禁用菜单功能
                    rm.Items[1].Enabled = msg.value != null && (chanPara.GetType() == msg.value.GetType()) ? true : false;
                    rm.Show(this, pt);
                    break;
            }
        }

        protected void Contr_MouseUp(object sender, MouseEventArgs e)
        {
            // The last move is applied before the cursor is released, so the final position is
            // kept.
            Contr_Move(sender, e);
            sumWave.Cursor_MouseUp();
            ReDraw();
        }

        protected void Contr_MouseMove(object sender, MouseEventArgs e)
        {
            Contr_Move(sender, e);
        }

        protected virtual void Contr_Move(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Moves the selected filter with the mouse. When it moved, the frequency, gain and Q or
        /// slope are each posted with the encoded slot index.
        /// </summary>
        protected bool Contr_Move_IIR(MouseEventArgs e, ref Filter filter)
        {
            var isMove = sumWave.Cursor_Move(ref filter, ftLimit, e);
            //1 -- > 判断
            if (isMove)
            {
                panelFreq.Value = filter.f0;
                panelGain.Value = filter.gain;
                panelQSlp.Value = filter.SlopeOrQ;

                int index = TimeIndex < chanPara.CountFt ? TimeIndex : (-TimeIndex - 1 + chanPara.CountFt);
                P2P p2p = new P2P(MsgSource);
                ThreeValueMessage<int, int, float> value;
                //2 -- > Freq
                value = new ThreeValueMessage<int, int, float>(chan, index, filter.f0);
                if (MessageEvent != null)
                    MessageEvent.BeginInvoke(p2p, MSG_TYPE.PEQ_FTF0, value, null, null);

                //3 -- > Gain
                value = new ThreeValueMessage<int, int, float>(chan, index, filter.gain);
                if (MessageEvent != null)
                    MessageEvent.BeginInvoke(p2p, MSG_TYPE.PEQ_FTGA, value, null, null);

                //4 -- > SlopeOrQ
                value = new ThreeValueMessage<int, int, float>(chan, index, filter.SlopeOrQ);
                if (MessageEvent != null)
                    MessageEvent.BeginInvoke(p2p, MSG_TYPE.PEQ_FTQS, value, null, null);
            }
            return isMove;
        }

        /// <summary>
        /// A crossover drag changes only the frequency, so only PEQ_FTF0 is posted.
        /// </summary>
        protected bool Contr_Move_HLC(MouseEventArgs e, ref FilterHLCBass filter)
        {
            var isMove = sumWave.Cursor_Move(ref filter, ftLimit, e);
            //1 -- > 判断
            if (isMove)
            {
                panelFreq.Value = filter.f0;

                //2 -- > Freq
                int index = TimeIndex < chanPara.CountFt ? TimeIndex : (-TimeIndex - 1 + chanPara.CountFt);
                var value = new ThreeValueMessage<int, int, float>(chan, index, filter.f0);
                P2P p2p = new P2P(MsgSource);
                if (MessageEvent != null)
                    MessageEvent.BeginInvoke(p2p, MSG_TYPE.PEQ_FTF0, value, null, null);
            }
            return isMove;
        }

        /// <summary>
        /// The drags below post only the fields they change: gain here.
        /// </summary>
        protected bool Contr_Move_FirDescribe(MouseEventArgs e, ref FirDescribe filter)
        {
            var isMove = sumWave.Cursor_Move(ref filter, ftLimit, e);
            //1 -- > 判断
            if (isMove)
            {
                panelGain.Value = filter.gain;
                //2 -- > Gain
                int index = TimeIndex < chanPara.CountFt ? TimeIndex : (-TimeIndex - 1 + chanPara.CountFt);
                P2P p2p = new P2P(MsgSource);
                ThreeValueMessage<int, int, float> value = new ThreeValueMessage<int, int, float>(chan, index, filter.gain);
                if (MessageEvent != null)
                    MessageEvent.BeginInvoke(p2p, MSG_TYPE.PEQ_FTGA, value, null, null);
            }
            return isMove;
        }

        /// <summary>
        /// Frequency and gain.
        /// </summary>
        protected bool Contr_Move_Contour(MouseEventArgs e, ref FilterLFContour filter)
        {
            var isMove = sumWave.Cursor_Move(ref filter, ftLimit, e);
            //1 -- > 判断
            if (isMove)
            {
                panelFreq.Value = filter.f0;
                panelGain.Value = filter.gain;
                //2 -- > Gain
                int index = TimeIndex < chanPara.CountFt ? TimeIndex : (-TimeIndex - 1 + chanPara.CountFt);
                P2P p2p = new P2P(MsgSource);
                ThreeValueMessage<int, int, float> valueF0 = new ThreeValueMessage<int, int, float>(chan, index, filter.f0);
                if (MessageEvent != null)
                    MessageEvent.BeginInvoke(p2p, MSG_TYPE.PEQ_FTF0, valueF0, null, null);
                ThreeValueMessage<int, int, float> value = new ThreeValueMessage<int, int, float>(chan, index, filter.gain);
                if (MessageEvent != null)
                    MessageEvent.BeginInvoke(p2p, MSG_TYPE.PEQ_FTGA, value, null, null);
            }
            return isMove;
        }

        /// <summary>
        /// Gain only.
        /// </summary>
        protected bool Contr_Move_Factor(MouseEventArgs e, ref FilterZoomFactor filter)
        {
            var isMove = sumWave.Cursor_Move(ref filter, ftLimit, e);
            //1 -- > 判断
            if (isMove)
            {
                panelGain.Value = filter.gain;
                //2 -- > Gain
                int index = TimeIndex < chanPara.CountFt ? TimeIndex : (-TimeIndex - 1 + chanPara.CountFt);
                P2P p2p = new P2P(MsgSource);
                ThreeValueMessage<int, int, float> value = new ThreeValueMessage<int, int, float>(chan, index, filter.gain);
                if (MessageEvent != null)
                    MessageEvent.BeginInvoke(p2p, MSG_TYPE.PEQ_FTGA, value, null, null);
            }
            return isMove;
        }

        /// <summary>
        /// The menu item is matched by its localized text.
        /// </summary>
        protected void Menu_Click(object sender, EventArgs e)
        {
            var tsi = (ToolStripMenuItem)sender;
            var p2p = new P2P(MsgSource);
            if (tsi.Text == Resource.OpCopy)
            {
                ChanPara msg = chanPara.Clone() as ChanPara;
                if (MessageEvent != null)
                    MessageEvent(p2p, MSG_TYPE.COPY, new OneValueMessage<object>(msg));
            }
            else  if (tsi.Text == Resource.OpPaste)
            {
                // Paste from the menu sends PAST_PEQ (filters only), while the Paste button sends
                // PAST (gain and filters).
                OneValueMessage<int> value = new OneValueMessage<int>(chan);
                if (MessageEvent != null)
                    MessageEvent(p2p, MSG_TYPE.PAST_PEQ, value);
            }
        }

        protected void Form1_SizeChanged(object sender, EventArgs e)
        {
            // Every resize lays the page out again and redraws.
            enReDraw = true;
            ControlUpdata();
        }

        private void BtnExpt_Click(object sender, EventArgs e)
        {
            // ExportBlock turns chanPara and the channel into bytes and picks the file type.
            byte[] array = null;
            ImExportBinary ieb = new ImExportBinary();
            ExportBlock.GetBytes(chanPara, chan, false, ref array, ref ieb.type);
            ieb.tag = array;
            ieb.Export();
        }

        protected virtual void BtnImpt_Click(object sender, EventArgs e)
        {
            // The file is read back into a ChanPara, of input kind unless this is an output page.
            // It is not applied here: FormDSP's PageMessage sends it back as PAST to this page,
            // where SetPast applies it.
            var ieb = new ImExportBinary();
            ExportBlock.GetType(chanPara, false, ref ieb.type);
            if (ieb.Import() == false)
                return;
            if (ieb.tag == null)
                return;
            var cp = ExportBlock.ArrayToData((byte[])ieb.tag, !isOutPara);
            if (cp == null)
                return;
            var msg = new P2P(MsgSource);
            var value = new TwoValueMessage<int, ChanPara>(chan, cp);
            if (MessageEvent != null)
                MessageEvent(msg, MSG_TYPE.IMPORT, value);
        }

        private void BtnCopy_Click(object sender, EventArgs e)
        {
            // The clip is a clone, so later edits on this page leave it unchanged.
            P2P p2p = new P2P(MsgSource);
            if (MessageEvent != null)
                MessageEvent(p2p, MSG_TYPE.COPY, new OneValueMessage<object>(chanPara.Clone()));
        }

        private void BtnPast_Click(object sender, EventArgs e)
        {
            // Only the channel is sent; FormDSP fetches the clip and returns it as PAST.
            P2P p2p = new P2P(MsgSource);
            OneValueMessage<int> value = new OneValueMessage<int>(chan);
            if (MessageEvent != null)
                MessageEvent(p2p, MSG_TYPE.PAST, value);
        }

        private void BtnViewSet_Click(object sender, EventArgs e)
        {
            // The dialog is centred on the top-level window and starts from pw's current axes.
            if (formViewSet == null || formViewSet.IsDisposed)
                formViewSet = new FormViewSet();
            int x = this.TopLevelControl.Location.X + ((this.TopLevelControl.Width - formViewSet.Width) >> 1);
            int y = this.TopLevelControl.Location.Y + ((this.TopLevelControl.Height - formViewSet.Height) >> 1);
            formViewSet.Location = new Point(x, y);
            formViewSet.TopMost = true;

            OneValueMessage<ViewSetPara> msg = new OneValueMessage<ViewSetPara>(new ViewSetPara
                            { Gain_Max = (int)pw.YLMax, Gain_Min = (int)pw.YLMin, PhaseMax = (int)pw.YRMax, PhaseMin = (int)pw.YRMin, FrequMax = (int)pw.AxisMax, FrequMin = (int)pw.AxisMin });
            formViewSet.MessageProcess(null, MSG_TYPE.VIEW_SET_PARA, msg);
            // Its replies come back through MessageProcess as VIEW_SET_PARA.
            formViewSet.MessageEvent = MessageProcess;
            formViewSet.Show();
        }

        private void BtnViewOption_Click(object sender, EventArgs e)
        {
            // A child window placed at a fixed point near the bottom left. It receives eo and
            // Draw, so its options redraw a channel here.
            if (formViewOption == null || formViewOption.IsDisposed)
                formViewOption = new FormViewOption(eo, Draw);
            formViewOption.Location = new Point(8, 591 - formViewOption.Size.Height);
            formViewOption.TopLevel = false;
            formViewOption.Parent = this;
            formViewOption.BringToFront();
            formViewOption.Show();
        }

        private void FormViewOptionLeave(object sender, EventArgs e)
        {
            formViewOption.Dispose();
            formViewOption = null;
        }

        /// <summary>通道分组设置,目前有四个按扭,三个输入,一个输出,分别为1-4</summary>
        private void BtnLink1_Click(object sender, EventArgs e)
        {
            // All four link buttons use this handler; old is the state before the click.
            var btn = (ButtonCheck)sender;
            bool old = btn.Checked;
            Console.WriteLine("{0}.Checked={1}", btn.Name, old);

            // The buttons' TabIndex values run from 120 to 123, so CH1 is channel 0 and CH4 is
            // channel 3. A page cannot link to itself.
            var indexCur = btn.TabIndex - 120;
            if (indexCur == chan)
                return;

            // On an output page in a three-output mode, channel 2 links with no channel.
            if (isOutPara && modePara.CountOutPut == 3)
                if (indexCur == 2 || chan == 2)
                    return;

            //1 -- > check
            if (!old)
            {
                // Linking first asks for confirmation, because channel indexCur+1 loses its
                // parameters and receives this channel's.
                var message = string.Format("是否确定将通道{1}与通道{0}关联?\n通道{1}的参数将被丢弃,无法找回。\n通道{0}的参数将复制到通道{1}。",
                    chan + 1, indexCur + 1);
                var message_dr = MessageBoxEx.Show(((Form)TopLevelControl).Bounds,
                message, Resource.Tips, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                if (message_dr != DialogResult.OK)
                    return;
            }

            //2 -- > 通知服务器更改
            product.Link.Change(dest, !old, chan, indexCur);
            // Link.Change adds or removes the pair in the product's link table, and BtnLink_Set
            // shows the result again.
            BtnLink_Set();

            //3 -- > 根据old,决定复制与否 True-->Setp1
            var old1 = btn.Checked;
            P2P p2p = new P2P(MsgSource);

            OneValueMessage<int> value;
            //-1 -- > 通知界面更新 Setp1
            value = new OneValueMessage<int>(chan);
            // Tells FormDSP, which sends -1 to its FormPEQ pages so that every page refreshes its
            // link buttons.
            if (MessageEvent != null)
                MessageEvent(p2p, MSG_TYPE.LINK_GROUP, value);

            //2 -- > 根据当前通道是1还是0，同步数据
            if (old1)
            {
                // If the button is now checked, the product copies a clone of this channel into
                // indexCur with PAST_PEQPAGE.
                FourValueMessage<DestGrop, int, int, object> value1 =
                    new FourValueMessage<DestGrop, int, int, object>(dest, 0, indexCur,
                        chanPara.Clone());
                product.MessageProcess(p2p, MSG_TYPE.PAST_PEQPAGE, value1);
            }
        }

        private void BtnLink_Set()
        {
            // A button is checked only when the group has more than one member and includes that
            // channel. For example, group {0, 2} checks CH1 and CH3, while a channel alone checks
            // none.
            int[] array = product.Link.GetGroup(dest, chan);
            btnLink1.Checked = array.Length > 1 && array.Contains(0);
            btnLink2.Checked = array.Length > 1 && array.Contains(1);
            btnLink3.Checked = array.Length > 1 && array.Contains(2);
            btnLink4.Checked = array.Length > 1 && array.Contains(3);
        }
        #endregion

        #region 设计生成代码

        /// <summary>
        /// A click on the empty form takes focus away from the value panels.
        /// </summary>
        private void FormPEQ_Click(object sender, EventArgs e)
        {
            labelDelay.Focus();
        }

        /// <summary>
        /// Disposes the designer's components container, then the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Creates and places the controls. The link buttons' TabIndex values 120 to 123 are read
        /// back by BtnLink1_Click. The fixed list items are replaced each time Btn_code_Click opens
        /// the list. The default axes are 10 to 25000 Hz, ±15 on the gain scale and ±180 on the
        /// phase scale.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.listBox_code = new ListBox();
            this.btnExpt = new Button();
            this.btnImpt = new Button();
            this.labelDelay = new Label();
            this.btnViewOption = new Button();
            this.btnReset = new Button();
            this.btnCopy = new Button();
            this.btnPast = new Button();
            this.panelLeft = new Panel();
            this.btnLink4 = new ButtonCheck();
            this.btnViewSet = new Button();
            this.btnLink2 = new ButtonCheck();
            this.btnLink3 = new ButtonCheck();
            this.btnLink1 = new ButtonCheck();
            this.btnBypass = new ButtonCheck();
            this.btnMute = new ButtonCheck();
            this.btnPhase = new ButtonCheck();
            this.panelAv__ = new PanelBtnUion();
            this.panelDelM = new PanelBtnUion();
            this.panelDelS = new PanelBtnUion();
            this.muteAV1 = new MuteAV();
            this.panelFadr = new PictureBoxFader();
            this.panelFilter = new PanelFilter();
            this.groupBoxDel = new GroupBoxEx(this.components);
            this.btn_enable = new ButtonCheck();
            this.btnFIRImpt = new Button();
            this.btnFIRExpt = new Button();
            this.labelQVal = new Label();
            this.labelGain = new Label();
            this.labelSlop = new Label();
            this.labelType = new Label();
            this.labelFreq = new Label();
            this.panelQSlp = new PanelBtnUion();
            this.panelGain = new PanelBtnUion();
            this.panelFreq = new PanelBtnUion();
            this.btn_fcode = new Button();
            this.pw = new PictureBoxFilter();
            this.panelLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelFadr)).BeginInit();
            this.groupBoxDel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pw)).BeginInit();
            this.SuspendLayout();
            // 
            // listBox_code
            // 
            this.listBox_code.Anchor = AnchorStyles.Bottom;
            this.listBox_code.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.listBox_code.BorderStyle = BorderStyle.None;
            this.listBox_code.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.listBox_code.ForeColor = System.Drawing.Color.LightGray;
            this.listBox_code.FormattingEnabled = true;
            this.listBox_code.ItemHeight = 19;
            this.listBox_code.Items.AddRange(new object[] {
            "AllPass",
            "BandPass",
            "BandStop",
            "HighPass",
            "HighShelving",
            "LowPass",
            "LowShelving",
            "Peaking"});
            this.listBox_code.Location = new System.Drawing.Point(435, 367);
            this.listBox_code.Name = "listBox_code";
            this.listBox_code.Size = new System.Drawing.Size(110, 152);
            this.listBox_code.TabIndex = 10;
            this.listBox_code.Visible = false;
            this.listBox_code.SelectedIndexChanged += new System.EventHandler(this.ListBox_fcode_SelectedIndexChanged);
            this.listBox_code.MouseLeave += new System.EventHandler(this.ListBox_focde_MouseLeave);
            // 
            // btnExpt
            // 
            this.btnExpt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnExpt.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btnExpt.FlatAppearance.BorderSize = 0;
            this.btnExpt.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btnExpt.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnExpt.FlatStyle = FlatStyle.Flat;
            this.btnExpt.Font = new System.Drawing.Font("微软雅黑", 11.25F);
            this.btnExpt.ForeColor = System.Drawing.Color.LightGray;
            this.btnExpt.Location = new Point(122, 189);
            this.btnExpt.Margin = new Padding(0);
            this.btnExpt.Name = "btnExpt";
            this.btnExpt.Size = new Size(113, 26);
            this.btnExpt.TabIndex = 113;
            this.btnExpt.Text = "导出";
            this.btnExpt.UseVisualStyleBackColor = false;
            this.btnExpt.Click += new EventHandler(this.BtnExpt_Click);
            // 
            // btnImpt
            // 
            this.btnImpt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnImpt.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btnImpt.FlatAppearance.BorderSize = 0;
            this.btnImpt.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btnImpt.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnImpt.FlatStyle = FlatStyle.Flat;
            this.btnImpt.Font = new System.Drawing.Font("微软雅黑", 11.25F);
            this.btnImpt.ForeColor = System.Drawing.Color.LightGray;
            this.btnImpt.Location = new Point(122, 156);
            this.btnImpt.Margin = new Padding(0);
            this.btnImpt.Name = "btnImpt";
            this.btnImpt.Size = new Size(113, 26);
            this.btnImpt.TabIndex = 111;
            this.btnImpt.Text = "导入";
            this.btnImpt.UseVisualStyleBackColor = false;
            this.btnImpt.Click += new EventHandler(this.BtnImpt_Click);
            // 
            // labelDelay
            // 
            this.labelDelay.AutoSize = true;
            this.labelDelay.Font = new System.Drawing.Font("微软雅黑", 11.25F);
            this.labelDelay.ForeColor = System.Drawing.Color.LightGray;
            this.labelDelay.Location = new Point(161, 2);
            this.labelDelay.Name = "labelDelay";
            this.labelDelay.Size = new Size(39, 20);
            this.labelDelay.TabIndex = 59;
            this.labelDelay.Text = "延迟";

            // 
            // btnViewOption
            //             
            this.btnViewOption.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnViewOption.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btnViewOption.FlatAppearance.BorderSize = 0;
            this.btnViewOption.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btnViewOption.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnViewOption.FlatStyle = FlatStyle.Flat;
            this.btnViewOption.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnViewOption.ForeColor = System.Drawing.Color.LightGray;
            this.btnViewOption.Location = new Point(122, 222);
            this.btnViewOption.Margin = new Padding(0);
            this.btnViewOption.Name = "btnViewOption";
            this.btnViewOption.Size = new Size(113, 26);
            this.btnViewOption.TabIndex = 115;
            this.btnViewOption.Text = "视图选项";
            this.btnViewOption.UseVisualStyleBackColor = false;
            this.btnViewOption.Click += new System.EventHandler(this.BtnViewOption_Click);
            // 
            // btnReset
            // 
            this.btnReset.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnReset.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btnReset.FlatAppearance.BorderSize = 0;
            this.btnReset.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btnReset.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnReset.FlatStyle = FlatStyle.Flat;
            this.btnReset.Font = new System.Drawing.Font("宋体", 16F);
            this.btnReset.ForeColor = System.Drawing.Color.LightGray;
            this.btnReset.Location = new Point(2, 114);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new Size(113, 35);
            this.btnReset.TabIndex = 105;
            this.btnReset.Text = "复位";
            this.btnReset.UseVisualStyleBackColor = false;
            this.btnReset.Click += new EventHandler(this.BtnReset_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnCopy.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btnCopy.FlatAppearance.BorderSize = 0;
            this.btnCopy.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btnCopy.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnCopy.FlatStyle = FlatStyle.Flat;
            this.btnCopy.Font = new System.Drawing.Font("微软雅黑", 11.25F);
            this.btnCopy.ForeColor = System.Drawing.Color.LightGray;
            this.btnCopy.Location = new Point(2, 156);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new Size(113, 26);
            this.btnCopy.TabIndex = 110;
            this.btnCopy.Text = "复制";
            this.btnCopy.UseVisualStyleBackColor = false;
            this.btnCopy.Click += new EventHandler(this.BtnCopy_Click);
            // 
            // btnPast
            // 
            this.btnPast.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnPast.Enabled = false;
            this.btnPast.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btnPast.FlatAppearance.BorderSize = 0;
            this.btnPast.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btnPast.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnPast.FlatStyle = FlatStyle.Flat;
            this.btnPast.Font = new System.Drawing.Font("微软雅黑", 11.25F);
            this.btnPast.ForeColor = System.Drawing.Color.LightGray;
            this.btnPast.Location = new Point(2, 189);
            this.btnPast.Name = "btnPast";
            this.btnPast.Size = new Size(113, 26);
            this.btnPast.TabIndex = 112;
            this.btnPast.Text = "粘贴";
            this.btnPast.UseVisualStyleBackColor = false;
            this.btnPast.Click += new EventHandler(this.BtnPast_Click);
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.btnLink4);
            this.panelLeft.Controls.Add(this.btnViewSet);
            this.panelLeft.Controls.Add(this.btnLink2);
            this.panelLeft.Controls.Add(this.btnViewOption);
            this.panelLeft.Controls.Add(this.btnLink3);           
            this.panelLeft.Controls.Add(this.btnPast);
            this.panelLeft.Controls.Add(this.btnLink1);
            this.panelLeft.Controls.Add(this.btnCopy);
            this.panelLeft.Controls.Add(this.btnExpt);
            this.panelLeft.Controls.Add(this.btnBypass);
            this.panelLeft.Controls.Add(this.btnMute);
            this.panelLeft.Controls.Add(this.btnReset);
            this.panelLeft.Controls.Add(this.btnPhase);
            this.panelLeft.Controls.Add(this.btnImpt);
            this.panelLeft.Controls.Add(this.panelAv__);
            this.panelLeft.Controls.Add(this.panelDelM);
            this.panelLeft.Controls.Add(this.panelDelS);
            this.panelLeft.Controls.Add(this.labelDelay);
            this.panelLeft.Location = new Point(5, 280);
            this.panelLeft.Margin = new Padding(0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new Size(240, 282);
            this.panelLeft.TabIndex = 301;
            // 
            // btnLink4
            // 
            this.btnLink4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(90)))));
            this.btnLink4.Checked = false;
            this.btnLink4.CheckedColor = System.Drawing.Color.FromArgb(0, 127, 0);
            this.btnLink4.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink4.FlatAppearance.BorderSize = 0;
            this.btnLink4.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink4.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink4.FlatStyle = FlatStyle.Flat;
            this.btnLink4.Font = new System.Drawing.Font("微软雅黑", 9.25F);
            this.btnLink4.ForeColor = System.Drawing.Color.LightGray;
            this.btnLink4.ImeMode = ImeMode.NoControl;
            this.btnLink4.Location = new Point(185, 254);
            this.btnLink4.Margin = new Padding(5);
            this.btnLink4.Name = "btnLink4";
            this.btnLink4.Size = new Size(50, 25);
            this.btnLink4.TabIndex = 123;
            this.btnLink4.TabStop = false;
            this.btnLink4.Text = "CH4";
            this.btnLink4.UnCheckColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink4.UseVisualStyleBackColor = false;
            this.btnLink4.Click += new EventHandler(this.BtnLink1_Click);
            // 
            // btnViewSet
            // 
            this.btnViewSet.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnViewSet.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btnViewSet.FlatAppearance.BorderSize = 0;
            this.btnViewSet.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btnViewSet.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnViewSet.FlatStyle = FlatStyle.Flat;
            this.btnViewSet.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnViewSet.ForeColor = System.Drawing.Color.LightGray;
            this.btnViewSet.Location = new Point(1, 222);
            this.btnViewSet.Margin = new Padding(0);
            this.btnViewSet.Name = "btnViewSet";
            this.btnViewSet.Size = new Size(113, 26);
            this.btnViewSet.TabIndex = 114;
            this.btnViewSet.Text = "视图设置";           
            this.btnViewSet.UseVisualStyleBackColor = false;
            this.btnViewSet.Click += new System.EventHandler(this.BtnViewSet_Click);
            // 
            // btnLink2
            // 
            this.btnLink2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(90)))));
            this.btnLink2.Checked = false;
            this.btnLink2.CheckedColor = System.Drawing.Color.FromArgb(0, 127, 0);
            this.btnLink2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink2.FlatAppearance.BorderSize = 0;
            this.btnLink2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink2.FlatStyle = FlatStyle.Flat;
            this.btnLink2.Font = new System.Drawing.Font("微软雅黑", 9.25F);
            this.btnLink2.ForeColor = System.Drawing.Color.LightGray;
            this.btnLink2.ImeMode = ImeMode.NoControl;
            this.btnLink2.Location = new Point(63, 254);
            this.btnLink2.Margin = new Padding(5);
            this.btnLink2.Name = "btnLink2";
            this.btnLink2.Size = new Size(50, 25);
            this.btnLink2.TabIndex = 121;
            this.btnLink2.TabStop = false;
            this.btnLink2.Text = "CH2";
            this.btnLink2.UnCheckColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink2.UseVisualStyleBackColor = false;
            this.btnLink2.Click += new EventHandler(this.BtnLink1_Click);
            // 
            // btnLink3
            // 
            this.btnLink3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(90)))));
            this.btnLink3.Checked = false;
            this.btnLink3.CheckedColor = System.Drawing.Color.FromArgb(0, 127, 0);
            this.btnLink3.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink3.FlatAppearance.BorderSize = 0;
            this.btnLink3.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink3.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink3.FlatStyle = FlatStyle.Flat;
            this.btnLink3.Font = new System.Drawing.Font("微软雅黑", 9.25F);
            this.btnLink3.ForeColor = System.Drawing.Color.LightGray;
            this.btnLink3.ImeMode = ImeMode.NoControl;
            this.btnLink3.Location = new Point(124, 254);
            this.btnLink3.Margin = new Padding(5);
            this.btnLink3.Name = "btnLink3";
            this.btnLink3.Size = new Size(50, 25);
            this.btnLink3.TabIndex = 122;
            this.btnLink3.TabStop = false;
            this.btnLink3.Text = "CH3";
            this.btnLink3.UnCheckColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink3.UseVisualStyleBackColor = false;
            this.btnLink3.Click += new EventHandler(this.BtnLink1_Click);
            // 
            // btnLink1
            // 
            this.btnLink1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(90)))));
            this.btnLink1.Checked = false;
            this.btnLink1.CheckedColor = System.Drawing.Color.FromArgb(0, 127, 0);
            this.btnLink1.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink1.FlatAppearance.BorderSize = 0;
            this.btnLink1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink1.FlatStyle = FlatStyle.Flat;
            this.btnLink1.Font = new System.Drawing.Font("微软雅黑", 9.25F);
            this.btnLink1.ForeColor = System.Drawing.Color.LightGray;
            this.btnLink1.ImeMode = ImeMode.NoControl;
            this.btnLink1.Location = new Point(2, 254);
            this.btnLink1.Margin = new Padding(5);
            this.btnLink1.Name = "btnLink1";
            this.btnLink1.Size = new Size(50, 25);
            this.btnLink1.TabIndex = 120;            
            this.btnLink1.TabStop = false;
            this.btnLink1.Text = "CH1";
            this.btnLink1.UnCheckColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink1.UseMnemonic = false;
            this.btnLink1.UseVisualStyleBackColor = false;
            this.btnLink1.Click += new System.EventHandler(this.BtnLink1_Click);
            // 
            // btnBypass
            // 
            this.btnBypass.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnBypass.Checked = false;
            this.btnBypass.CheckedColor = System.Drawing.Color.FromArgb(0, 127, 0);
            this.btnBypass.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.btnBypass.FlatAppearance.BorderSize = 0;
            this.btnBypass.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.btnBypass.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.btnBypass.FlatStyle = FlatStyle.Flat;
            this.btnBypass.Font = new System.Drawing.Font("宋体", 16F);
            this.btnBypass.ForeColor = System.Drawing.Color.LightGray;
            this.btnBypass.Location = new Point(122, 114);
            this.btnBypass.Name = "btnBypass";
            this.btnBypass.Size = new Size(113, 35);
            this.btnBypass.TabIndex = 106;
            this.btnBypass.Text = "ByPass";
            this.btnBypass.UnCheckColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.btnBypass.UseVisualStyleBackColor = false;
            this.btnBypass.Click += new EventHandler(this.BtnBypass_Click);
            // 
            // btnMute
            // 
            this.btnMute.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(53)))), ((int)(((byte)(53)))));
            this.btnMute.Checked = false;
            this.btnMute.CheckedColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(43)))), ((int)(((byte)(45)))));
            this.btnMute.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(53)))), ((int)(((byte)(53)))));
            this.btnMute.FlatAppearance.BorderSize = 0;
            this.btnMute.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(53)))), ((int)(((byte)(53)))));
            this.btnMute.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(53)))), ((int)(((byte)(53)))));
            this.btnMute.FlatStyle = FlatStyle.Flat;
            this.btnMute.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnMute.ForeColor = System.Drawing.Color.LightGray;
            this.btnMute.Location = new Point(2, 71);
            this.btnMute.Name = "btnMute";
            this.btnMute.Size = new Size(55, 35);
            this.btnMute.TabIndex = 102;
            this.btnMute.Text = "静音";
            this.btnMute.UnCheckColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(53)))), ((int)(((byte)(53)))));
            this.btnMute.UseVisualStyleBackColor = false;
            this.btnMute.Click += new EventHandler(this.ButtonMute_Click);
            // 
            // btnPhase
            // 
            this.btnPhase.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(94)))), ((int)(((byte)(93)))), ((int)(((byte)(70)))));
            this.btnPhase.Checked = false;
            this.btnPhase.CheckedColor = System.Drawing.Color.FromArgb(((int)(((byte)(182)))), ((int)(((byte)(186)))), ((int)(((byte)(64)))));
            this.btnPhase.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(94)))), ((int)(((byte)(93)))), ((int)(((byte)(70)))));
            this.btnPhase.FlatAppearance.BorderSize = 0;
            this.btnPhase.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(94)))), ((int)(((byte)(93)))), ((int)(((byte)(70)))));
            this.btnPhase.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(94)))), ((int)(((byte)(93)))), ((int)(((byte)(70)))));
            this.btnPhase.FlatStyle = FlatStyle.Flat;
            this.btnPhase.Font = new System.Drawing.Font("宋体", 16F);
            this.btnPhase.ForeColor = System.Drawing.Color.LightGray;
            this.btnPhase.Location = new Point(60, 71);
            this.btnPhase.Name = "btnPhase";
            this.btnPhase.Size = new Size(55, 35);
            this.btnPhase.TabIndex = 103;
            this.btnPhase.Text = "Φ";
            this.btnPhase.UnCheckColor = System.Drawing.Color.FromArgb(((int)(((byte)(94)))), ((int)(((byte)(93)))), ((int)(((byte)(70)))));
            this.btnPhase.UseVisualStyleBackColor = false;
            this.btnPhase.Click += new EventHandler(this.ButtonPhase_Click);
            // 
            // panelAv__
            // 
            this.panelAv__.Av = 1F;
            this.panelAv__.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.panelAv__.Code = 0;
            this.panelAv__.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelAv__.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelAv__.Location = new Point(2, 27);
            this.panelAv__.Margin = new Padding(0);
            this.panelAv__.Name = "panelAv__";
            this.panelAv__.Size = new Size(113, 35);
            this.panelAv__.StepType = 0;
            this.panelAv__.TabIndex = 100;
            this.panelAv__.TabStop = false;
            this.panelAv__.Value = 0F;
            // 
            // panelDelM
            // 
            this.panelDelM.Av = 1F;
            this.panelDelM.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.panelDelM.Code = 0;
            this.panelDelM.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelDelM.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelDelM.Location = new Point(122, 71);
            this.panelDelM.Margin = new Padding(0);
            this.panelDelM.Name = "panelDelM";
            this.panelDelM.Size = new Size(113, 35);
            this.panelDelM.StepType = 0;
            this.panelDelM.TabIndex = 104;
            this.panelDelM.TabStop = false;
            this.panelDelM.Value = 0F;
            // 
            // panelDelS
            // 
            this.panelDelS.Av = 1F;
            this.panelDelS.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.panelDelS.Code = 0;
            this.panelDelS.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelDelS.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelDelS.Location = new Point(122, 27);
            this.panelDelS.Margin = new Padding(0);
            this.panelDelS.Name = "panelDelS";
            this.panelDelS.Size = new Size(113, 35);
            this.panelDelS.StepType = 0;
            this.panelDelS.TabIndex = 104;
            this.panelDelS.TabStop = false;
            this.panelDelS.Value = 0F;
            // 
            // muteAV1
            // 
            this.muteAV1.AutoSize = true;
            this.muteAV1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(27)))), ((int)(((byte)(23)))));
            this.muteAV1.Chan = 0;
            this.muteAV1.Location = new Point(125, 2);
            this.muteAV1.Margin = new Padding(0);
            this.muteAV1.Mute = false;
            this.muteAV1.MuteVisible = false;
            this.muteAV1.Name = "muteAV1";
            this.muteAV1.Size = new Size(112, 300);
            this.muteAV1.TabIndex = 303;
            this.muteAV1.TabStop = false;
            // 
            // panelFadr
            // 
            this.panelFadr.Bili = 1F;
            this.panelFadr.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelFadr.ForeColor = System.Drawing.Color.LightGray;
            this.panelFadr.Location = new Point(7, 12);
            this.panelFadr.MinimumSize = new Size(80, 152);
            this.panelFadr.Name = "panelFadr";
            this.panelFadr.Size = new Size(113, 263);
            this.panelFadr.TabIndex = 302;
            this.panelFadr.Value = 0F;
            // 
            // panelFilter
            // 
            this.panelFilter.Location = new Point(250, 415);
            this.panelFilter.Name = "panelFilter";
            this.panelFilter.Size = new Size(750, 72);
            this.panelFilter.TabIndex = 200;
            // 
            // groupBoxDel
            // 
            this.groupBoxDel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(27)))), ((int)(((byte)(23)))));
            this.groupBoxDel.BorderColor = System.Drawing.Color.Gray;
            this.groupBoxDel.Controls.Add(this.btn_enable);
            this.groupBoxDel.Controls.Add(this.btnFIRImpt);
            this.groupBoxDel.Controls.Add(this.btnFIRExpt);
            this.groupBoxDel.Controls.Add(this.labelQVal);
            this.groupBoxDel.Controls.Add(this.labelGain);
            this.groupBoxDel.Controls.Add(this.labelSlop);
            this.groupBoxDel.Controls.Add(this.labelType);
            this.groupBoxDel.Controls.Add(this.labelFreq);
            this.groupBoxDel.Controls.Add(this.panelQSlp);
            this.groupBoxDel.Controls.Add(this.panelGain);
            this.groupBoxDel.Controls.Add(this.panelFreq);
            this.groupBoxDel.Controls.Add(this.btn_fcode);
            this.groupBoxDel.Location = new Point(250, 490);
            this.groupBoxDel.Name = "groupBoxDel";
            this.groupBoxDel.Size = new Size(750, 70);
            this.groupBoxDel.TabIndex = 300;
            this.groupBoxDel.TabStop = false;
            // 
            // btn_enable
            // 
            this.btn_enable.Anchor = AnchorStyles.Bottom;
            this.btn_enable.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btn_enable.Checked = false;
            this.btn_enable.CheckedColor = System.Drawing.Color.FromArgb(0, 127, 0);
            this.btn_enable.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.btn_enable.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.btn_enable.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.btn_enable.FlatStyle = FlatStyle.Flat;
            this.btn_enable.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_enable.ForeColor = System.Drawing.Color.LightGray;
            this.btn_enable.Location = new Point(55, 29);
            this.btn_enable.Name = "btn_enable";
            this.btn_enable.Size = new Size(110, 35);
            this.btn_enable.TabIndex = 20;
            this.btn_enable.UnCheckColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.btn_enable.UseVisualStyleBackColor = false;
            this.btn_enable.Visible = false;
            this.btn_enable.Click += new EventHandler(this.Btn_enable_Click);
            // 
            // btnFIRImpt
            // 
            this.btnFIRImpt.Anchor = AnchorStyles.Bottom;
            this.btnFIRImpt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnFIRImpt.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnFIRImpt.FlatAppearance.BorderSize = 0;
            this.btnFIRImpt.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btnFIRImpt.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnFIRImpt.FlatStyle = FlatStyle.Flat;
            this.btnFIRImpt.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnFIRImpt.ForeColor = System.Drawing.Color.LightGray;
            this.btnFIRImpt.Location = new Point(445, 29);
            this.btnFIRImpt.Name = "btnFIRImpt";
            this.btnFIRImpt.Size = new Size(110, 35);
            this.btnFIRImpt.TabIndex = 64;
            this.btnFIRImpt.Text = "FIR 导入";
            this.btnFIRImpt.UseVisualStyleBackColor = false;
            this.btnFIRImpt.Visible = false;
            this.btnFIRImpt.Click += new EventHandler(this.BtnFirSetting_Click);
            // 
            // btnFIRExpt
            // 
            this.btnFIRExpt.Anchor = AnchorStyles.Bottom;
            this.btnFIRExpt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnFIRExpt.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnFIRExpt.FlatAppearance.BorderSize = 0;
            this.btnFIRExpt.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btnFIRExpt.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnFIRExpt.FlatStyle = FlatStyle.Flat;
            this.btnFIRExpt.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnFIRExpt.ForeColor = System.Drawing.Color.LightGray;
            this.btnFIRExpt.Location = new Point(575, 29);
            this.btnFIRExpt.Name = "btnFIRExpt";
            this.btnFIRExpt.Size = new Size(110, 35);
            this.btnFIRExpt.TabIndex = 64;
            this.btnFIRExpt.Text = "FIR 导出";
            this.btnFIRExpt.UseVisualStyleBackColor = false;
            this.btnFIRExpt.Visible = false;
            this.btnFIRExpt.Click += new EventHandler(this.BtnFIRExport_Click);
            // 
            // labelQVal
            // 
            this.labelQVal.Anchor = AnchorStyles.Bottom;
            this.labelQVal.AutoSize = true;
            this.labelQVal.ForeColor = System.Drawing.Color.LightGray;
            this.labelQVal.Location = new Point(492, 8);
            this.labelQVal.Name = "labelQVal";
            this.labelQVal.Size = new Size(30, 17);
            this.labelQVal.TabIndex = 48;
            this.labelQVal.Text = "Q值";
            this.labelQVal.Visible = false;
            // 
            // labelGain
            // 
            this.labelGain.Anchor = AnchorStyles.Bottom;
            this.labelGain.AutoSize = true;
            this.labelGain.ForeColor = System.Drawing.Color.LightGray;
            this.labelGain.Location = new Point(607, 8);
            this.labelGain.Name = "labelGain";
            this.labelGain.Size = new Size(52, 17);
            this.labelGain.TabIndex = 47;
            this.labelGain.Text = "增益 dB";
            this.labelGain.Visible = false;
            // 
            // labelSlop
            // 
            this.labelSlop.Anchor = AnchorStyles.Bottom;
            this.labelSlop.AutoSize = true;
            this.labelSlop.ForeColor = System.Drawing.Color.LightGray;
            this.labelSlop.Location = new Point(475, 8);
            this.labelSlop.Name = "labelSlop";
            this.labelSlop.Size = new Size(54, 17);
            this.labelSlop.TabIndex = 46;
            this.labelSlop.Text = "斜率 oct";
            this.labelSlop.Visible = false;
            // 
            // labelType
            // 
            this.labelType.Anchor = AnchorStyles.Bottom;
            this.labelType.AutoSize = true;
            this.labelType.ForeColor = System.Drawing.Color.LightGray;
            this.labelType.Location = new Point(227, 8);
            this.labelType.Name = "labelType";
            this.labelType.Size = new Size(32, 17);
            this.labelType.TabIndex = 44;
            this.labelType.Text = "类型";
            this.labelType.Visible = false;
            // 
            // labelFreq
            // 
            this.labelFreq.Anchor = AnchorStyles.Bottom;
            this.labelFreq.AutoSize = true;
            this.labelFreq.ForeColor = System.Drawing.Color.LightGray;
            this.labelFreq.Location = new Point(357, 8);
            this.labelFreq.Name = "labelFreq";
            this.labelFreq.Size = new Size(32, 17);
            this.labelFreq.TabIndex = 45;
            this.labelFreq.Text = "频率";
            this.labelFreq.Visible = false;
            // 
            // panelQSlp
            // 
            this.panelQSlp.Av = 1F;
            this.panelQSlp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.panelQSlp.Code = 0;
            this.panelQSlp.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelQSlp.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelQSlp.Location = new Point(445, 29);
            this.panelQSlp.Margin = new Padding(0);
            this.panelQSlp.Name = "panelQSlp";
            this.panelQSlp.Size = new Size(113, 35);
            this.panelQSlp.StepType = 0;
            this.panelQSlp.TabIndex = 301;
            this.panelQSlp.TabStop = false;
            this.panelQSlp.Value = 0F;
            // 
            // panelGain
            // 
            this.panelGain.Av = 1F;
            this.panelGain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.panelGain.Code = 0;
            this.panelGain.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelGain.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelGain.Location = new Point(575, 29);
            this.panelGain.Margin = new Padding(0);
            this.panelGain.Name = "panelGain";
            this.panelGain.Size = new Size(113, 35);
            this.panelGain.StepType = 0;
            this.panelGain.TabIndex = 302;
            this.panelGain.TabStop = false;
            this.panelGain.Value = 0F;
            // 
            // panelFreq
            // 
            this.panelFreq.Av = 1F;
            this.panelFreq.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.panelFreq.Code = 0;
            this.panelFreq.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelFreq.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelFreq.Location = new Point(315, 29);
            this.panelFreq.Margin = new Padding(0);
            this.panelFreq.Name = "panelFreq";
            this.panelFreq.Size = new Size(113, 35);
            this.panelFreq.StepType = 0;
            this.panelFreq.TabIndex = 300;
            this.panelFreq.TabStop = false;
            this.panelFreq.Value = 0F;
            // 
            // btn_fcode
            // 
            this.btn_fcode.Anchor = AnchorStyles.Bottom;
            this.btn_fcode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btn_fcode.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btn_fcode.FlatAppearance.BorderSize = 0;
            this.btn_fcode.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btn_fcode.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btn_fcode.FlatStyle = FlatStyle.Flat;
            this.btn_fcode.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.btn_fcode.ForeColor = System.Drawing.Color.LightGray;
            this.btn_fcode.Location = new Point(185, 29);
            this.btn_fcode.Name = "btn_fcode";
            this.btn_fcode.Size = new Size(110, 35);
            this.btn_fcode.TabIndex = 21;
            this.btn_fcode.Text = "Peaking";
            this.btn_fcode.UseVisualStyleBackColor = false;
            this.btn_fcode.Visible = false;
            this.btn_fcode.Click += new EventHandler(this.Btn_code_Click);
            // 
            // pw
            // 
            this.pw.AxisMax = 25000F;
            this.pw.AxisMin = 10F;
            this.pw.Location = new Point(250, 12);
            this.pw.Name = "pw";
            this.pw.Size = new Size(748, 400);
            this.pw.TabIndex = 60;
            this.pw.TabStop = false;
            this.pw.YLMax = 15F;
            this.pw.YLMin = -15F;
            this.pw.YRMax = 180F;
            this.pw.YRMin = -180F;
            // 
            // FormDSPY
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.AutoValidate = AutoValidate.Disable;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(27)))), ((int)(((byte)(23)))));
            this.BackgroundImageLayout = ImageLayout.None;
            this.ClientSize = new Size(1010, 590);
            this.ControlBox = false;
            this.Controls.Add(this.muteAV1);
            this.Controls.Add(this.panelFadr);
            this.Controls.Add(this.listBox_code);
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.panelFilter);
            this.Controls.Add(this.groupBoxDel);
            this.Controls.Add(this.pw);
            this.Cursor = Cursors.Default;
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimumSize = new Size(1000, 580);
            this.Name = "FormPEQ";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Tag = "";
            this.Text = "s";
            this.SizeChanged += new System.EventHandler(this.Form1_SizeChanged);
            this.Click += new System.EventHandler(this.FormPEQ_Click);
            this.panelLeft.ResumeLayout(false);
            this.panelLeft.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelFadr)).EndInit();
            this.groupBoxDel.ResumeLayout(false);
            this.groupBoxDel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pw)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #region 定义
        protected delegate void CallBackFloatArry(EventSource es, params float[] val);
        protected delegate void CallBackDoubleArry(EventSource es, params double[] val);

        /// <summary>
        /// The thread-safe Set methods re-enter themselves through this type when called off the UI
        /// thread.
        /// </summary>
        public delegate void DelegateFloat(EventSource es, float val);

        private delegate void CallBackPara();

        private delegate void CallBackParaInt(int ch);
        #endregion
    }
}
