using SOLLATIA;
using SyveTro;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WindowsFormsDSP.Communication;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP
{
    /// <summary>
    /// The window of one DSP device, hosted in a tab of the main window. It holds the device's
    /// pages in tabs (scheme, outputs, status, and the channel pages the scheme and the mixer jump
    /// to), a preset bar for the product's own jobs, and the joints of the messages: pages to the
    /// product, the product's answers to the pages, links between channels, and copy, paste and
    /// view settings up to the main window.
    /// </summary>
    public class FormDSP : Form, IBaseMsg
    {
        /// <summary>
        /// One page: the block and 0-based channel it edits (None for the pages of the whole
        /// device), the parameter set it was built on, and its message entry (null for a page
        /// without one).
        /// </summary>
        private class Page
        {
            public ButtonFuncCode Func;
            public int Chan;
            public ModePara Mode;
            public Form Form;
            public UserBaseMsgEvent Process;
        }

        private ProductDspBase product;
        public UserBaseMsgEvent MessageEvent;
        private readonly List<Page> pages = new List<Page>();
        private FormSchme formSchme;
        private FormGeneral formGeneral;
        private FormInfo formInfo;
        private FormInformationGrid formGrid;
        private FormSetting formSetting;
        private bool Busy;
        /// <summary>
        /// The status read every second while the window is open, and the Leave last shown.
        /// </summary>
        private Timer timerStatus;
        private List<Pack> statusPacks;
        private bool leave;

        private Panel panelTool;
        private Label labelPreset;
        private ComboBox cbPreset;
        private Button btnLoad;
        private Button btnStore;
        private Button btnImport;
        private Button btnExport;
        private Button btnRead;
        private Button btnIdentify;
        private Button btnSetting;
        private TabControlEx2 tabControl;

        private delegate void CallBackPara();

        public FormDSP(ref ProductDspBase prod)
        {
            product = prod;
            InitializeComponent();
            Text = product.TextTwo;

            AddSchme();
            AddGeneral();
            formInfo = new FormInfo(ref product);
            AddPage(ButtonFuncCode.None, 0, formInfo, formInfo.MessageProcess);
            if (PublicVar.FactoryMode)
            {
                formGrid = new FormInformationGrid();
                formGrid.Set(PublicVar.EnMcu_Hex, GridMcu, GridSch, GridPara);
                formGrid.Set(product);
                AddPage(ButtonFuncCode.None, 0, formGrid, null);
            }
            tabControl.SelectedIndex = 0;

            UpdataPreset();
            ChangeLanguage();
            FormClosing += FormDSP_FormClosing;
            // A window disposed without Close (the group-open prompt) stops its reads too.
            Disposed += (s, e) => StopWork();
            // While the window is open the product works: its status is read every second and
            // shown (UpStatus); a device that stops answering is marked gone (Leave).
            product.Work = true;
            leave = product.Leave;
            timerStatus = new Timer();
            timerStatus.Interval = 1000;
            timerStatus.Tick += TimerStatus_Tick;
            timerStatus.Start();
            Show();
        }

        #region 页面
        private static string Number(int chan)
        {
            return " " + (chan + 1).ToString();
        }

        private string Title(Page page)
        {
            switch (page.Func)
            {
                case ButtonFuncCode.MixNM: return Resource.Mixer;
                case ButtonFuncCode.IntEnv: return Resource.IntputEqualizerUse + Number(page.Chan);
                case ButtonFuncCode.IntMid: return Resource.IntputEqualizer + Number(page.Chan);
                case ButtonFuncCode.OutPre: return Resource.OutputEqualizerPre + Number(page.Chan);
                case ButtonFuncCode.OutPut: return Resource.OutputEqualizer + Number(page.Chan);
                case ButtonFuncCode.Limiter: return Resource.Limiter + Number(page.Chan);
            }
            switch (page.Form)
            {
                case FormSchme _: return Resource.Schme;
                case FormGeneral _: return Resource.Output;
                case FormInfo _: return Resource.Status;
                default: return Resource.Device;
            }
        }

        /// <summary>
        /// Puts a page into its own tab, after the tabs already open or at index.
        /// </summary>
        private Page AddPage(ButtonFuncCode func, int chan, Form form, UserBaseMsgEvent process, int index = -1)
        {
            Page page = new Page();
            page.Func = func;
            page.Chan = chan;
            page.Mode = product.ParaArea()?.modePara;
            page.Form = form;
            page.Process = process;

            form.TopLevel = false;
            form.FormBorderStyle = FormBorderStyle.None;
            form.Dock = DockStyle.Fill;
            TabPage tab = new TabPage(Title(page));
            tab.BackColor = Color.FromArgb(28, 27, 23);
            tab.ForeColor = Color.LightGray;
            tab.Padding = new Padding(0);
            // TabControlEx2 reads ImageKey when it paints, which Mono leaves null.
            tab.ImageKey = "";

            if (index < 0)
            {
                pages.Add(page);
                tabControl.TabPages.Add(tab);
            }
            else
            {
                pages.Insert(index, page);
                tabControl.TabPages.Insert(index, tab);
            }
            // The page is docked into a tab that already has its size, so it never lays itself out
            // on an empty area.
            tab.Size = tabControl.DisplayRectangle.Size;
            tab.Controls.Add(form);
            form.Show();
            return page;
        }

        /// <summary>
        /// The scheme page, first of the tabs, for a device read (or made offline): one not read
        /// yet, or whose read found no scheme, has none until a read brings one.
        /// </summary>
        private void AddSchme()
        {
            if (formSchme != null || !(product.IsInited || product.EntityState == EntityState.Virtual))
            {
                return;
            }
            formSchme = new FormSchme(ref product);
            formSchme.jumpPage = JumpTo;
            formSchme.MessageEvent = PageMessage;
            AddPage(ButtonFuncCode.None, 0, formSchme, formSchme.MessageProcess, 0);
        }

        /// <summary>
        /// The output page, after the scheme page. It scales its meters by the device's limits,
        /// which come with its mode; a device without a scheme (no outputs) has none until a read
        /// brings one.
        /// </summary>
        private void AddGeneral()
        {
            if (formGeneral != null || product.limits == null || !(product.ParaArea()?.modePara?.OutPutPart?.Length > 0))
            {
                return;
            }
            formGeneral = new FormGeneral(ref product);
            formGeneral.MessageEvent = PageMessage;
            AddPage(ButtonFuncCode.None, 0, formGeneral, formGeneral.MessageProcess, formSchme == null ? 0 : 1);
        }

        private void ClosePage(Page page)
        {
            pages.Remove(page);
            TabPage tab = page.Form.Parent as TabPage;
            page.Form.Close();
            if (!page.Form.IsDisposed)
            {
                page.Form.Dispose();
            }
            if (tab != null)
            {
                tabControl.TabPages.Remove(tab);
                tab.Dispose();
            }
        }

        /// <summary>
        /// The page of a channel block, built on first use when create is set. Blocks the device
        /// does not have, and channels past its count, give null.
        /// </summary>
        private Page GetPage(ButtonFuncCode func, int chan, bool create)
        {
            Page page = pages.Find(a => a.Func == func && a.Func != ButtonFuncCode.None && a.Chan == chan);
            if (page != null || !create || func == ButtonFuncCode.None || chan < 0)
            {
                return page;
            }
            if (InvokeRequired)
            {
                return (Page)Invoke(new Func<Page>(() => GetPage(func, chan, true)));
            }
            ModePara mode = product.ParaArea()?.modePara;
            if (mode == null || !Fits(func, chan, mode))
            {
                return null;
            }
            switch (func)
            {
                case ButtonFuncCode.MixNM:
                    FormMixer mixer = new FormMixer(ref product);
                    mixer.jumpPage = JumpTo;
                    return AddPage(func, chan, mixer, null);
                case ButtonFuncCode.IntEnv:
                    FormPEQIntEnv intEnv = new FormPEQIntEnv(ref product, chan);
                    intEnv.MessageEvent = PageMessage;
                    return AddPage(func, chan, intEnv, intEnv.MessageProcess);
                case ButtonFuncCode.IntMid:
                    FormPEQIntPut intPut = new FormPEQIntPut(ref product, chan);
                    intPut.MessageEvent = PageMessage;
                    return AddPage(func, chan, intPut, intPut.MessageProcess);
                case ButtonFuncCode.OutPre:
                    FormPEQOutPre outPre = new FormPEQOutPre(ref product, chan);
                    outPre.MessageEvent = PageMessage;
                    return AddPage(func, chan, outPre, outPre.MessageProcess);
                case ButtonFuncCode.OutPut:
                    FormPEQOutPut outPut = new FormPEQOutPut(ref product, chan);
                    outPut.MessageEvent = PageMessage;
                    return AddPage(func, chan, outPut, outPut.MessageProcess);
                case ButtonFuncCode.Limiter:
                    FormLimit limit = new FormLimit(ref product, chan);
                    limit.MessageEvent = PageMessage;
                    return AddPage(func, chan, limit, limit.MessageProcess);
            }
            return null;
        }

        /// <summary>
        /// Whether the device has the block and channel of a page.
        /// </summary>
        private static bool Fits(ButtonFuncCode func, int chan, ModePara mode)
        {
            switch (func)
            {
                case ButtonFuncCode.MixNM: return mode.mixerNM != null;
                case ButtonFuncCode.IntEnv: return chan < mode.CountIntEnv;
                case ButtonFuncCode.IntMid: return chan < mode.CountIntMid;
                case ButtonFuncCode.OutPre: return chan < mode.CountOutPre;
                case ButtonFuncCode.OutPut:
                case ButtonFuncCode.Limiter: return chan < mode.CountOutPut;
            }
            return true;
        }

        /// <summary>
        /// jumpPage of the scheme and the mixer: opens the page of the block and channel asked for.
        /// The damping block lives on the limiter page.
        /// </summary>
        private void JumpTo(PageClass target)
        {
            ButtonFuncCode func = target.Func == ButtonFuncCode.Damp ? ButtonFuncCode.Limiter : target.Func;
            Page page = GetPage(func, target.Chan, true);
            if (page != null)
            {
                tabControl.SelectedTab = page.Form.Parent as TabPage;
            }
        }

        private Page SenderPage(P2P p, int chan)
        {
            return GetPage(FuncOf(p.source), chan, false);
        }

        private static ButtonFuncCode FuncOf(MsgSource source)
        {
            switch (source)
            {
                case MsgSource.IntEnvPEQ: return ButtonFuncCode.IntEnv;
                case MsgSource.IntMidPEQ: return ButtonFuncCode.IntMid;
                case MsgSource.OutPrePEQ: return ButtonFuncCode.OutPre;
                case MsgSource.OutPutPEQ: return ButtonFuncCode.OutPut;
                case MsgSource.Limit: return ButtonFuncCode.Limiter;
            }
            return ButtonFuncCode.None;
        }

        private static ButtonFuncCode FuncOf(DestGrop dest)
        {
            switch (dest)
            {
                case DestGrop.IntEnv: return ButtonFuncCode.IntEnv;
                case DestGrop.IntMid: return ButtonFuncCode.IntMid;
                case DestGrop.OutPre: return ButtonFuncCode.OutPre;
                case DestGrop.OutMid: return ButtonFuncCode.OutPut;
                case DestGrop.Limitr: return ButtonFuncCode.Limiter;
            }
            return ButtonFuncCode.None;
        }

        private static DestGrop DestOf(ButtonFuncCode func)
        {
            switch (func)
            {
                case ButtonFuncCode.IntEnv: return DestGrop.IntEnv;
                case ButtonFuncCode.IntMid: return DestGrop.IntMid;
                case ButtonFuncCode.OutPre: return DestGrop.OutPre;
                case ButtonFuncCode.Limiter: return DestGrop.Limitr;
            }
            return DestGrop.OutMid;
        }

        /// <summary>
        /// The channel a page message is about: value1, or the value of a one-value message.
        /// </summary>
        private static int ChanOf(BaseMessage msg)
        {
            switch (msg)
            {
                case TwoValueMessage<int, float> m: return m.value1;
                case ThreeValueMessage<int, int, float> m: return m.value1;
                case ThreeValueMessage<int, int, double[]> m: return m.value1;
                case ThreeValueMessage<int, int, WaveChan> m: return m.value1;
                case OneValueMessage<int> m: return m.value;
            }
            return -1;
        }

        /// <summary>
        /// The channels linked with chan on the device (chan alone when it is not linked).
        /// </summary>
        private int[] LinkGroup(ButtonFuncCode func, int chan)
        {
            LinkTurn link = product.Link;
            return link == null ? new int[] { chan } : link.GetGroup(DestOf(func), chan);
        }

        /// <summary>
        /// A change made on one channel's page is made on the pages of the channels linked with
        /// it; each such page applies it to its own channel. With create, a linked page not open
        /// yet is built for it.
        /// </summary>
        private void RelayLinked(P2P p, MSG_TYPE cmd, BaseMessage msg, bool create)
        {
            ButtonFuncCode func = FuncOf(p.source);
            int chan = ChanOf(msg);
            if (func == ButtonFuncCode.None || chan < 0)
            {
                return;
            }
            foreach (int ch in LinkGroup(func, chan))
            {
                if (ch != chan)
                {
                    GetPage(func, ch, create)?.Process?.Invoke(p, cmd, msg);
                }
            }
        }

        private void ToPages(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            foreach (Page page in pages.ToArray())
            {
                page.Process?.Invoke(p, cmd, msg);
            }
        }
        #endregion

        #region 消息
        /// <summary>
        /// Clip of the main window, asked for synchronously; null without one.
        /// </summary>
        private object RequestPast()
        {
            OneValueMessage<object> request = new OneValueMessage<object>(null);
            MessageEvent?.Invoke(new P2P(MsgSource.DspMain), MSG_TYPE.PAST_REQUEST, request);
            return request.value;
        }

        /// <summary>
        /// Messages from the pages. They are handled on the UI thread; PAST_REQUEST is answered at
        /// once because the page reads the answer right after its call.
        /// </summary>
        private int PageMessage(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            if (cmd == MSG_TYPE.PAST_REQUEST)
            {
                return MessageEvent?.Invoke(p, cmd, msg) ?? 0;
            }
            if (IsDisposed || !IsHandleCreated)
            {
                return 0;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new UserBaseMsgEvent(PageMessage), p, cmd, msg);
                return 0;
            }
            switch (cmd)
            {
                case MSG_TYPE.COPY:
                case MSG_TYPE.VIEW_SET_PARA:
                    MessageEvent?.Invoke(p, cmd, msg);
                    break;
                case MSG_TYPE.M_PRODUCT_IDENT:
                    // FormSetting wrote a new identity: the product tells this window, the main
                    // window updates the tile.
                    product.MessageProcess(p, cmd, msg);
                    MessageEvent?.Invoke(p, cmd, msg);
                    break;
                case MSG_TYPE.PAST:
                case MSG_TYPE.PAST_PEQ:
                    {
                        OneValueMessage<int> m = msg as OneValueMessage<int>;
                        if (m == null)
                        {
                            break;
                        }
                        object clip = RequestPast();
                        if (p.source == MsgSource.Schme)
                        {
                            // The scheme pastes a whole output channel (speaker menu).
                            if (clip is OutPutPara)
                            {
                                product.MessageProcess(p, MSG_TYPE.PAST_PEQPAGE,
                                    new FourValueMessage<DestGrop, int, int, object>(DestGrop.OutMid, 0, m.value, clip));
                            }
                        }
                        else
                        {
                            SenderPage(p, m.value)?.Process?.Invoke(p, cmd, new OneValueMessage<object>(clip));
                        }
                    }
                    break;
                case MSG_TYPE.IMPORT:
                    if (msg is TwoValueMessage<int, object> sch)
                    {
                        // An output channel read from a .bin file on the scheme page.
                        product.MessageProcess(p, MSG_TYPE.PAST_PEQPAGE,
                            new FourValueMessage<DestGrop, int, int, object>(DestGrop.OutMid, 0, sch.value1, sch.value2));
                    }
                    else if (msg is TwoValueMessage<int, ChanPara> peq)
                    {
                        SenderPage(p, peq.value1)?.Process?.Invoke(p, MSG_TYPE.PAST, new OneValueMessage<object>(peq.value2));
                    }
                    break;
                case MSG_TYPE.SCH_MODE:
                    // A new output mode changes which channels the pages show.
                    foreach (Page page in pages)
                    {
                        switch (page.Form)
                        {
                            case FormPEQ peqPage: peqPage.UpOutMode(); break;
                            case FormMixer mixer: mixer.UpOutMode(); break;
                            case FormLimit limit: limit.UpOutMode(); break;
                            case FormGeneral general: general.UpOutMode(); break;
                        }
                    }
                    break;
                case MSG_TYPE.LINK_GROUP:
                    if (msg is ThreeValueMessage<int, int, byte[]> links)
                    {
                        // The link table set in FormLink.
                        product.Link?.ArryToData(links.value3);
                    }
                    // Every channel page shows the links again; -1 is no channel of theirs.
                    foreach (Page page in pages.ToArray())
                    {
                        if (page.Form is FormPEQ)
                        {
                            page.Process?.Invoke(p, cmd, new OneValueMessage<int>(-1));
                        }
                    }
                    break;
                case MSG_TYPE.PEQ_WAVE:
                    {
                        // A channel's curve for the summed view of the other channels' pages.
                        ButtonFuncCode func = FuncOf(p.source);
                        int chan = ChanOf(msg);
                        foreach (Page page in pages.ToArray())
                        {
                            if (page.Func == func && page.Chan != chan)
                            {
                                page.Process?.Invoke(p, cmd, msg);
                            }
                        }
                    }
                    break;
                case MSG_TYPE.PEQ_INDE:
                    RelayLinked(p, cmd, msg, false);
                    break;
                case MSG_TYPE.PEQ_MUTE:
                    PageMute(p, msg as TwoValueMessage<int, float>);
                    break;
                case MSG_TYPE.PEQ_REST:
                case MSG_TYPE.PEQ_AV__:
                case MSG_TYPE.PEQ_POLA:
                case MSG_TYPE.PEQ_DELY:
                case MSG_TYPE.PEQ_PASS:
                case MSG_TYPE.PEQ_FTEN:
                case MSG_TYPE.PEQ_FTCO:
                case MSG_TYPE.PEQ_FTF0:
                case MSG_TYPE.PEQ_FTQS:
                case MSG_TYPE.PEQ_FTGA:
                case MSG_TYPE.PEQ_FTRC:
                case MSG_TYPE.LMT_PARA:
                    RelayLinked(p, cmd, msg, true);
                    break;
            }
            return 0;
        }

        /// <summary>
        /// A mute from the output page goes to the linked output pages; a mute button of FormGeneral
        /// mutes the output channel (through its page when open). FormGeneral shows the result.
        /// </summary>
        private void PageMute(P2P p, TwoValueMessage<int, float> m)
        {
            if (m == null)
            {
                return;
            }
            if (p.source != MsgSource.General)
            {
                RelayLinked(p, MSG_TYPE.PEQ_MUTE, m, true);
                if (p.source != MsgSource.OutPutPEQ)
                {
                    return;
                }
            }
            ModePara mode = product.ParaArea()?.modePara;
            foreach (int ch in LinkGroup(ButtonFuncCode.OutPut, m.value1))
            {
                if (mode == null || ch >= mode.CountOutPut)
                {
                    continue;
                }
                TwoValueMessage<int, float> one = new TwoValueMessage<int, float>(ch, m.value2);
                if (p.source == MsgSource.General)
                {
                    Page page = GetPage(ButtonFuncCode.OutPut, ch, false);
                    if (page != null)
                    {
                        page.Process?.Invoke(p, MSG_TYPE.PEQ_MUTE, one);
                    }
                    else
                    {
                        mode.OutPutPart[ch].gain.mute = (byte)m.value2;
                        product.UpdataGain(DestGrop.OutMid, 0, ch, GainOp.OpMute_);
                    }
                }
                formGeneral?.MessageProcess(p, MSG_TYPE.PEQ_MUTE, one);
            }
        }

        /// <summary>
        /// Messages from the product and from the main window.
        /// </summary>
        public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            if (IsDisposed || !IsHandleCreated)
            {
                return 0;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new UserBaseMsgEvent(MessageProcess), p, cmd, msg);
                return 0;
            }
            switch (cmd)
            {
                case MSG_TYPE.Language:
                    ChangeLanguage();
                    ToPages(p, cmd, msg);
                    if (formSetting != null && !formSetting.IsDisposed)
                    {
                        formSetting.MessageProcess(p, cmd, msg);
                    }
                    break;
                case MSG_TYPE.COPY:
                case MSG_TYPE.VIEW_SET_PARA:
                    ToPages(p, cmd, msg);
                    break;
                case MSG_TYPE.UPDATAUI:
                    {
                        // The product changed one block of one channel (paste, link copy).
                        ThreeValueMessage<DestGrop, int, int> m = msg as ThreeValueMessage<DestGrop, int, int>;
                        if (m == null)
                        {
                            break;
                        }
                        GetPage(FuncOf(m.value1), m.value3, false)?.Process?.Invoke(p, cmd, msg);
                        if (m.value1 == DestGrop.OutMid)
                        {
                            formGeneral?.ParaUpdata();
                        }
                    }
                    break;
                case MSG_TYPE.PEQ_FTEN:
                    {
                        // (enable, channel, -, filter, -) from the product, for the page of the
                        // sending block.
                        FiveValueMessage<int, int, int, int, float> m = msg as FiveValueMessage<int, int, int, int, float>;
                        if (m != null)
                        {
                            SenderPage(p, m.value2)?.Process?.Invoke(p, cmd, new ThreeValueMessage<int, int, float>(m.value2, m.value4, m.value1));
                        }
                    }
                    break;
                case MSG_TYPE.REMOTE_Sleep:
                case MSG_TYPE.REMOTE_Standby:
                    formInfo?.MessageProcess(p, cmd, msg);
                    break;
                case MSG_TYPE.M_PRODUCT_IDENT:
                    formInfo?.MessageProcess(p, cmd, msg);
                    Text = product.TextTwo;
                    if (Parent is TabPage tab)
                    {
                        tab.Text = Text;
                    }
                    break;
            }
            return 0;
        }
        #endregion

        #region 产品调用
        /// <summary>
        /// One status read at a time, none while the product is busy; a change of Leave goes to
        /// the main window's tile.
        /// </summary>
        private void TimerStatus_Tick(object sender, EventArgs e)
        {
            if (leave != product.Leave)
            {
                leave = product.Leave;
                MessageEvent?.Invoke(new P2P(MsgSource.DspMain), MSG_TYPE.PROD_LINE, new OneValueMessage<ProductBase>(product));
            }
            if (product.EntityState != EntityState.Remote || Busy
                || (statusPacks != null && statusPacks.Exists(a => a != null && a.Status != PackStatus.EndResponse)))
            {
                return;
            }
            switch (product)
            {
                case ProductDspd dspd: statusPacks = PackDspd.NewPackStatus(ref dspd); break;
                case ProductDspp dspp: statusPacks = PackDspp.NewPackStatus(ref dspp); break;
                case ProductDspt dspt: statusPacks = PackDspt.NewPackStatus(ref dspt); break;
                case ProductDspx dspx: statusPacks = PackDspx.NewPackStatus(ref dspx); break;
            }
        }

        /// <summary>
        /// A status read answered: the page in view shows the new status and levels.
        /// </summary>
        public void UpStatus()
        {
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new CallBackPara(UpStatus));
                return;
            }
            int index = tabControl.SelectedIndex;
            if (index < 0 || index >= pages.Count)
            {
                return;
            }
            switch (pages[index].Form)
            {
                case FormInfo info: info.ParaUpdata(); break;
                case FormGeneral general: general.RefreshAV(); break;
                case FormPEQ peq: peq.RefreshAV(); break;
            }
        }

        /// <summary>
        /// The product's parameters were read, loaded or imported anew. Channel pages built on a
        /// parameter set the product no longer holds, or on a channel it no longer has, are closed;
        /// the others read the product again.
        /// </summary>
        public void ParaUpdata()
        {
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new CallBackPara(ParaUpdata));
                return;
            }
            ModePara mode = product.ParaArea()?.modePara;
            AddSchme();
            AddGeneral();
            foreach (Page page in pages.ToArray())
            {
                if (page.Func != ButtonFuncCode.None && (page.Mode != mode || !Fits(page.Func, page.Chan, mode)))
                {
                    ClosePage(page);
                    continue;
                }
                switch (page.Form)
                {
                    case FormSchme schme: schme.ParaUpdata(); break;
                    case FormPEQ peq: peq.ParaUpdata(); break;
                    case FormMixer mixer: mixer.ParaUpdata(); break;
                    case FormLimit limit: limit.ParaUpdata(); break;
                    case FormGeneral general: general.ParaUpdata(); break;
                    case FormInfo info: info.ParaUpdata(); break;
                    case FormInformationGrid grid: grid.Set(product); break;
                }
            }
            Text = product.TextTwo;
            if (Parent is TabPage tab)
            {
                tab.Text = Text;
            }
            UpdataPreset();
        }

        /// <summary>
        /// Like FormGroup: while the product works the tab shows a veil instead of this window.
        /// </summary>
        public void BusyShow()
        {
            if (Busy)
            {
                return;
            }
            Busy = true;
            ShowBusy(this, true);
        }

        public void BusyHide()
        {
            if (!Busy)
            {
                return;
            }
            Busy = false;
            ShowBusy(this, false);
        }

        /// <summary>
        /// Veils or unveils the tab a device window is hosted in (the window itself is hidden
        /// meanwhile); for FormDSP and FormCCnD, from any thread.
        /// </summary>
        internal static void ShowBusy(Form form, bool busy)
        {
            if (form.IsDisposed || !form.IsHandleCreated)
            {
                return;
            }
            if (form.InvokeRequired)
            {
                form.BeginInvoke(new Action(() => ShowBusy(form, busy)));
                return;
            }
            TabPage page = form.Parent as TabPage;
            if (page == null)
            {
                return;
            }
            TransparentPanel busyPanel = null;
            foreach (Control control in page.Controls)
            {
                if (control is TransparentPanel panel)
                {
                    busyPanel = panel;
                }
            }
            if (busyPanel == null && busy)
            {
                busyPanel = new TransparentPanel
                {
                    Opacity = 225,
                    Text = "Device Busy",
                    Font = new Font("Utsaah", 100f, FontStyle.Bold),
                    Dock = DockStyle.Fill
                };
                page.Controls.Add(busyPanel);
            }
            if (busyPanel != null)
            {
                busyPanel.Visible = busy;
                if (busy)
                {
                    busyPanel.BringToFront();
                }
            }
            form.Visible = !busy;
            page.Refresh();
        }
        #endregion

        #region 预设
        /// <summary>
        /// The product's preset names and the preset it runs now.
        /// </summary>
        private string[] PresetNames(out int current, out int count)
        {
            switch (product)
            {
                case ProductDspd dspd:
                    current = dspd.state.preset;
                    count = dspd.paraName.Length;
                    return dspd.paraName;
                case ProductDspp dspp:
                    current = dspp.state.preset;
                    count = dspp.state.can_use_para_num;
                    return dspp.paraName;
                case ProductDspt dspt:
                    current = dspt.state.preset;
                    count = dspt.state.can_use_para_num;
                    return dspt.paraName;
                case ProductDspx dspx:
                    current = dspx.state.preset;
                    count = dspx.state.can_use_para_num;
                    return dspx.paraName;
            }
            current = 0;
            count = 0;
            return new string[0];
        }

        private void UpdataPreset()
        {
            string[] names = PresetNames(out int current, out int count);
            if (count <= 0 || count > names.Length)
            {
                count = names.Length;
            }
            cbPreset.Items.Clear();
            for (int i = 0; i < count; i++)
            {
                cbPreset.Items.Add(string.Format("{0:D2} {1}", i + 1, names[i]));
            }
            if (current < cbPreset.Items.Count)
            {
                cbPreset.SelectedIndex = current;
            }
            // Reading, loading and storing, identify and settings need the device answering.
            bool remote = product.EntityState == EntityState.Remote;
            btnLoad.Enabled = remote;
            btnStore.Enabled = remote;
            btnRead.Enabled = remote;
            btnIdentify.Enabled = remote;
            btnSetting.Enabled = remote;
        }

        private int Preset
        {
            get { return cbPreset.SelectedIndex < 0 ? 0 : cbPreset.SelectedIndex; }
        }

        private void BtnLoad_Click(object sender, EventArgs e)
        {
            product.MessageProcess(new P2P(MsgSource.DspMain), MSG_TYPE.LOAD, new OneValueMessage<int>(Preset));
        }

        private void BtnStore_Click(object sender, EventArgs e)
        {
            product.MessageProcess(new P2P(MsgSource.DspMain), MSG_TYPE.STORE,
                new TwoValueMessage<int, VoidFuncVoidEvent>(Preset, null));
        }

        private void BtnImport_Click(object sender, EventArgs e)
        {
            if (formGrid != null && tabControl.SelectedTab == formGrid.Parent)
            {
                // The factory page's write: GetIdent takes its identity and serial and addresses
                // the device as the scan does (ID 0), then its ticked rows are written.
                formGrid.GetIdent();
                Param param = formGrid.GetRequestIdent();
                GridRun(param, OpCode.Writ);
                if (param.requestIdent)
                {
                    PageMessage(new P2P(MsgSource.DspMain), MSG_TYPE.M_PRODUCT_IDENT, new OneValueMessage<ProductBase>(product));
                }
                return;
            }
            product.MessageProcess(new P2P(MsgSource.DspMain), MSG_TYPE.IMPORT, new OneValueMessage<int>(Preset));
            UpdataPreset();
        }

        private void BtnExport_Click(object sender, EventArgs e)
        {
            product.MessageProcess(new P2P(MsgSource.DspMain), MSG_TYPE.EXPORT, new OneValueMessage<int>(Preset));
        }

        private void BtnRead_Click(object sender, EventArgs e)
        {
            product.MessageProcess(new P2P(MsgSource.DspMain), MSG_TYPE.PROD_INIT, null);
            if (formGrid != null)
            {
                GridRun(formGrid.GetRequestAll(), OpCode.Read);
            }
        }

        private void BtnIdentify_Click(object sender, EventArgs e)
        {
            ((ProductInterface)product).Identify();
        }

        private void BtnSetting_Click(object sender, EventArgs e)
        {
            if (formSetting == null || formSetting.IsDisposed)
            {
                ProductBase prod = product;
                formSetting = new FormSetting(ref prod);
                formSetting.MessageEvent = PageMessage;
            }
            Form baseForm = (Form)TopLevelControl;
            int x = (baseForm.Width - formSetting.Width >> 1) + baseForm.Location.X;
            int y = (baseForm.Height - formSetting.Height >> 1) + baseForm.Location.Y;
            formSetting.Location = new Point(x, y);
            formSetting.ShowDialog();
            formSetting.Dispose();
        }
        #endregion

        #region 工厂页
        private void GridMcu()
        {
            ((ProductInterface)product).ImportMcu();
            formGrid.SetMcuName(product.mcu?.file);
        }

        /// <summary>
        /// A scheme file for the device: the current parameters are laid out again on it.
        /// </summary>
        private void GridSch()
        {
            ImExportBinary im = new ImExportBinary();
            im.path = PublicVar.Path_Schme_;
            if (im.ImportSchme() != ImExResult.Pass)
            {
                if (!string.IsNullOrEmpty(im.message))
                {
                    MessageBoxEx.Show(im.message);
                }
                return;
            }
            PublicVar.Path_Schme_ = im.path;
            byte[] sch = (byte[])im.tag;
            bool done = false;
            switch (product)
            {
                case ProductDspp dspp: done = dspp.Set(sch, dspp.paraArea.arry); break;
                case ProductDspt dspt: done = dspt.Set(sch, dspt.paraArea.arry); break;
                case ProductDspx dspx: done = dspx.Set(sch, dspx.paraArea.arry); break;
            }
            if (done)
            {
                formGrid.SetSchName(im.name);
                ParaUpdata();
            }
        }

        private void GridPara(int no)
        {
            product.MessageProcess(new P2P(MsgSource.DspMain), MSG_TYPE.IMPORT, new OneValueMessage<int>(no));
            formGrid.Set(product);
        }

        /// <summary>
        /// The factory page's ticked identity (Ident1, Ident2, serial, alias), key and calibration
        /// rows, read from (Read) or written to (Writ) the device by the family's packets. As in
        /// FormSetting the packs are waited for off the UI thread; a read shows them on the page.
        /// </summary>
        private void GridRun(Param param, OpCode op)
        {
            List<Pack> list = new List<Pack>();
            // The family's packs: the identity read, its write (Ident1, Ident2, serial, alias), key, calibration.
            void Add(Func<List<Pack>> readIdent, Func<IEnumerable<Pack>> writeIdent, Func<List<Pack>> key, Func<List<Pack>> calc)
            {
                if (param.requestIdent)
                {
                    list.AddRange(op == OpCode.Read ? readIdent() : writeIdent());
                }
                if (param.requestKey)
                {
                    list.AddRange(key());
                }
                if (param.requestCalc)
                {
                    list.AddRange(calc());
                }
            }
            switch (product)
            {
                case ProductDspd dspd:
                    Add(() => PackDspd.NewPackReadIdent(ref dspd),
                        () => PackDspd.NewPackWriteIdent1(ref dspd).Concat(PackDspd.NewPackWriteIdent2(ref dspd)).Concat(PackDspd.NewPackWriteSn(ref dspd)).Concat(PackDspd.NewPackAlias1(ref dspd, op)),
                        () => PackDspd.NewPackKey(ref dspd, op), () => PackDspd.NewPackCalc(ref dspd, op));
                    break;
                case ProductDspp dspp:
                    Add(() => PackDspp.NewPackReadIdent(ref dspp),
                        () => PackDspp.NewPackWriteIdent1(ref dspp).Concat(PackDspp.NewPackWriteIdent2(ref dspp)).Concat(PackDspp.NewPackWriteSn(ref dspp)).Concat(PackDspp.NewPackAlias1(ref dspp, op)),
                        () => PackDspp.NewPackKey(ref dspp, op), () => PackDspp.NewPackCalc(ref dspp, op));
                    break;
                case ProductDspt dspt:
                    Add(() => PackDspt.NewPackReadIdent(ref dspt),
                        () => PackDspt.NewPackWriteIdent1(ref dspt).Concat(PackDspt.NewPackWriteIdent2(ref dspt)).Concat(PackDspt.NewPackWriteSn(ref dspt)).Concat(PackDspt.NewPackAlias1(ref dspt, op)),
                        () => PackDspt.NewPackKey(ref dspt, op), () => PackDspt.NewPackCalc(ref dspt, op));
                    break;
            }
            WaitEnd wait = new WaitEnd();
            wait.list = list;
            wait.showMsg = GridDone;
            // WaitEnd reports the success of a thread named "Fresh" only.
            System.Threading.Thread thread = new System.Threading.Thread(wait.Wait);
            thread.Name = op == OpCode.Read ? "Fresh" : "GridWrite";
            thread.Start();
        }

        private void GridDone(string msg)
        {
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new ShowMsg(GridDone), msg);
                return;
            }
            if (msg == "Fresh is Suc.")
            {
                formGrid.Set(product);
            }
            else
            {
                MessageBoxEx.Show(msg);
            }
        }
        #endregion

        #region 界面
        private void ChangeLanguage()
        {
            labelPreset.Text = Resource.Preset;
            btnLoad.Text = Resource.LoadPreset;
            btnStore.Text = Resource.SavePreset;
            btnImport.Text = Resource.OpImport;
            btnExport.Text = Resource.OpExport;
            btnRead.Text = Resource.Read;
            btnIdentify.Text = "Identify";
            btnSetting.Text = Resource.Setting;
            for (int i = 0; i < pages.Count && i < tabControl.TabPages.Count; i++)
            {
                tabControl.TabPages[i].Text = Title(pages[i]);
            }
        }

        /// <summary>
        /// Ends the status reads: the product no longer works for this window.
        /// </summary>
        private void StopWork()
        {
            timerStatus.Stop();
            product.Work = false;
        }

        private void FormDSP_FormClosing(object sender, FormClosingEventArgs e)
        {
            StopWork();
            // The pages are child forms: they get their own closing (FormSchme closes its dialog).
            foreach (Page page in pages.ToArray())
            {
                page.Form.Close();
            }
        }

        private Button NewButton(EventHandler click)
        {
            Button btn = new Button();
            btn.AutoSize = true;
            btn.Height = 26;
            btn.Margin = new Padding(3, 4, 3, 4);
            btn.FlatStyle = FlatStyle.Flat;
            btn.FlatAppearance.BorderSize = 0;
            btn.BackColor = Color.FromArgb(76, 83, 95);
            btn.ForeColor = Color.White;
            btn.UseVisualStyleBackColor = false;
            btn.Click += click;
            return btn;
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            Location = new Point(0, 0);
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            Dock = DockStyle.Fill;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.FromArgb(28, 27, 23);
            ForeColor = Color.LightGray;
            Font = new Font("微软雅黑", 9f);
            ClientSize = new Size(1040, 680);

            labelPreset = new Label();
            labelPreset.AutoSize = true;
            labelPreset.Margin = new Padding(6, 9, 3, 3);
            cbPreset = new ComboBox();
            cbPreset.DropDownStyle = ComboBoxStyle.DropDownList;
            cbPreset.Width = 220;
            cbPreset.Margin = new Padding(3, 5, 3, 3);
            cbPreset.BackColor = Color.FromArgb(76, 83, 95);
            cbPreset.ForeColor = Color.White;
            cbPreset.FlatStyle = FlatStyle.Flat;
            btnLoad = NewButton(BtnLoad_Click);
            btnStore = NewButton(BtnStore_Click);
            btnImport = NewButton(BtnImport_Click);
            btnExport = NewButton(BtnExport_Click);
            btnRead = NewButton(BtnRead_Click);
            btnIdentify = NewButton(BtnIdentify_Click);
            btnSetting = NewButton(BtnSetting_Click);

            FlowLayoutPanel flow = new FlowLayoutPanel();
            flow.Dock = DockStyle.Fill;
            flow.WrapContents = false;
            flow.Controls.AddRange(new Control[] { labelPreset, cbPreset, btnLoad, btnStore, btnImport, btnExport, btnRead, btnIdentify, btnSetting });
            panelTool = new Panel();
            panelTool.Dock = DockStyle.Top;
            panelTool.Height = 36;
            panelTool.Controls.Add(flow);

            tabControl = new TabControlEx2();
            tabControl.Dock = DockStyle.Fill;
            tabControl.Padding = new Point(10, 4);

            Controls.Add(tabControl);
            Controls.Add(panelTool);
            Name = "FormDSP";
            ResumeLayout(false);
        }
        #endregion
    }
}
