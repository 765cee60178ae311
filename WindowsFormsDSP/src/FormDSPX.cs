/*
 * Hosts the editor for either one device or one device group, never both: setting one clears the
 * other, and ClearPages rebuilds the tab buttons and page slots when the mode changes. pages,
 * process and sources are parallel arrays indexed by page number, which is also each button's
 * Chan. ShowPage builds a page on its first show and wires its MessageEvent to PageMessage.
 * PageMessage answers clipboard reads at once on the calling thread, moves everything else onto
 * the UI thread, relays it to the other pages through Forward and passes it on to MessageEvent.
 * shown keeps the open tab when a new device or group of the same kind is set.
 */
using SyveTro;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP
{
    /// <summary>
    /// The DSP-X editor that MainFormB puts into its lower panel: a row of page buttons over one
    /// page area. A device shows Gain, Delay, output PEQ and Contour EQ; a group shows Gain/Delay,
    /// Morphing and EQ. The pages are built on first show and kept; their messages are passed
    /// between them and on to MessageEvent.
    /// </summary>
    public class FormDSPX : Form
    {
        /// <summary>
        /// Gets the page messages not consumed here, after the other pages have seen them;
        /// PAGE_JUMP, PAST, PAST_PEQ and clipboard reads stop in PageMessage.
        /// </summary>
        public UserBaseMsgEvent MessageEvent;

        /// <summary>
        /// Titles in page-index order; the case numbers in SetEntity, SetGroup and the two Create
        /// methods must follow the same order.
        /// </summary>
        private static readonly string[] PageDevice = { "Gain", "Delay", "PEQ", "Contour EQ" };
        private static readonly string[] PageGroup = { "Gain/Delay", "Morphing", "EQ" };

        private ProductDspBase product;
        private GroupPre_and_Out group;
        /// <summary>
        /// The block last copied on one of the pages, handed out again on paste.
        /// </summary>
        private object clip;
        /// <summary>
        /// pages, process and sources are sized together in ClearPages; a slot stays null until its
        /// page is built.
        /// </summary>
        private Form[] pages = new Form[0];
        private UserBaseMsgEvent[] process = new UserBaseMsgEvent[0];
        private MsgSource[] sources = new MsgSource[0];
        private readonly List<PanelBtn> buttons = new List<PanelBtn>();
        /// <summary>
        /// -1 means no page shown yet; ClearPages resets it, so a mode change opens page 0.
        /// </summary>
        private int shown = -1;

        private FlowLayoutPanel panelTab;
        private Panel panelPage;

        public FormDSPX(ref ProductDspBase prod, Size size, bool topLevel)
        {
            Init(size, topLevel);
            SetEntity(prod);
        }

        public FormDSPX(ref GroupPre_and_Out g, Size size, bool topLevel)
        {
            Init(size, topLevel);
            SetGroup(g);
        }

        private void Init(Size size, bool topLevel)
        {
            // TopLevel goes first: MainFormB sets Parent to its split panel right after this.
            TopLevel = topLevel;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = UserColor.DspxPageBack;
            Location = new Point(0, 0);
            Size = size;

            panelTab = new FlowLayoutPanel();
            panelTab.Dock = DockStyle.Top;
            panelTab.Height = 34;
            panelTab.Padding = new Padding(2);
            panelTab.BackColor = Color.FromArgb(26, 26, 26);

            panelPage = new Panel();
            panelPage.Dock = DockStyle.Fill;
            panelPage.BackColor = UserColor.DspxPageBack;

            // Docking lays out the last-added control first, so panelTab takes the top strip and
            // panelPage fills what is left.
            Controls.Add(panelPage);
            Controls.Add(panelTab);
        }

        /// <summary>
        /// Shows a device. Pages already built take the new device; the first show builds Gain.
        /// </summary>
        public void SetEntity(ProductDspBase prod)
        {
            // Rebuilds on the first call or when coming from group mode; otherwise the built pages
            // are kept and pointed at the new device. Example: with PEQ open, a second SetEntity
            // keeps shown at 2 and reshows PEQ.
            if (group != null || pages.Length != PageDevice.Length)
            {
                group = null;
                ClearPages(PageDevice);
            }
            product = prod;
            // Pages not built yet are skipped; they read product when ShowPage builds them.
            for (int i = 0; i < pages.Length; i++)
            {
                if (pages[i] == null)
                {
                    continue;
                }
                switch (i)
                {
                    case 0: ((FormOnlyGain)pages[i]).SetEntity(prod); break;
                    case 1: ((FormOnlyDely)pages[i]).SetEntity(prod); break;
                    case 2: ((FormOutPutPEQ)pages[i]).SetEntity(prod); break;
                    case 3: ((FormContourEQ)pages[i]).SetEntity(prod); break;
                }
            }
            ShowPage(shown < 0 ? 0 : shown);
        }

        /// <summary>
        /// Shows a group of devices the same way, first with Gain/Delay.
        /// </summary>
        public void SetGroup(GroupPre_and_Out g)
        {
            // Mirror of SetEntity: group mode takes the three group pages and drops product.
            if (product != null || pages.Length != PageGroup.Length)
            {
                product = null;
                ClearPages(PageGroup);
            }
            group = g;
            for (int i = 0; i < pages.Length; i++)
            {
                if (pages[i] == null)
                {
                    continue;
                }
                switch (i)
                {
                    case 0: ((FormGroup_GainDelay)pages[i]).SetGroup(g); break;
                    case 1: ((FormGroup_Morphing)pages[i]).SetGroup(g); break;
                    case 2: ((FormGroup_EQ)pages[i]).SetGroup(g); break;
                }
            }
            ShowPage(shown < 0 ? 0 : shown);
        }

        private void ClearPages(string[] texts)
        {
            foreach (Form form in pages)
            {
                if (form != null)
                {
                    // Removing each page before Dispose and then replacing the arrays leaves no
                    // old page to receive forwarded messages.
                    panelPage.Controls.Remove(form);
                    form.Dispose();
                }
            }
            foreach (PanelBtn btn in buttons)
            {
                panelTab.Controls.Remove(btn);
                btn.Dispose();
            }
            buttons.Clear();
            pages = new Form[texts.Length];
            process = new UserBaseMsgEvent[texts.Length];
            sources = new MsgSource[texts.Length];
            shown = -1;
            for (int i = 0; i < texts.Length; i++)
            {
                PanelBtn btn = PanelBtn.Rectangle(110, 28, UserColor.DspxFGQBR, BtnPage_Click);
                btn.Text = texts[i];
                // Chan carries the page index back through BtnPage_Click to ShowPage.
                btn.Chan = i;
                buttons.Add(btn);
                panelTab.Controls.Add(btn);
            }
        }

        private void BtnPage_Click(object sender, EventArgs e)
        {
            ShowPage(((PanelBtn)sender).Chan);
        }

        /// <summary>
        /// Builds page i on its first show, then brings it up and checks its button alone.
        /// </summary>
        private void ShowPage(int i)
        {
            // An index out of range is ignored, e.g. a PAGE_JUMP of 3 while only the three group
            // pages exist.
            if (i < 0 || i >= pages.Length)
            {
                return;
            }
            if (pages[i] == null)
            {
                // With neither a device nor a group set, the slot stays null; the buttons still
                // switch and shown is updated.
                if (product != null)
                {
                    CreateDevicePage(i);
                }
                else if (group != null)
                {
                    CreateGroupPage(i);
                }
            }
            for (int k = 0; k < pages.Length; k++)
            {
                if (pages[k] != null)
                {
                    // Hidden pages stay alive, so each one keeps its state until ClearPages.
                    pages[k].Visible = k == i;
                }
                buttons[k].Checked = k == i;
            }
            pages[i]?.BringToFront();
            shown = i;
        }

        private void CreateDevicePage(int i)
        {
            switch (i)
            {
                case 0:
                    FormOnlyGain gain = new FormOnlyGain(ref product, panelPage);
                    // The constructor sets the fader values only; SetEntity also shows mute and
                    // polarity.
                    gain.SetEntity(product);
                    gain.MessageEvent = PageMessage;
                    // The source stored here lets PAST reach this page and lets Forward skip it
                    // when it is the sender.
                    Keep(i, gain, gain.MessageProcess, MsgSource.OnlyGain);
                    break;
                case 1:
                    FormOnlyDely dely = new FormOnlyDely(ref product, panelPage);
                    dely.SetEntity(product);
                    dely.MessageEvent = PageMessage;
                    Keep(i, dely, dely.MessageProcess, MsgSource.OnlyDelay);
                    break;
                case 2:
                    FormOutPutPEQ peq = new FormOutPutPEQ(ref product, panelPage);
                    peq.MessageEvent = PageMessage;
                    Keep(i, peq, peq.MessageProcess, MsgSource.OutPutPEQ);
                    break;
                case 3:
                    FormContourEQ contour = new FormContourEQ(ref product, panelPage);
                    contour.MessageEvent = PageMessage;
                    // Messages whose source is OutPrePEQ are treated as coming from the Contour EQ
                    // page.
                    Keep(i, contour, contour.MessageProcess, MsgSource.OutPrePEQ);
                    break;
            }
        }

        private void CreateGroupPage(int i)
        {
            switch (i)
            {
                case 0:
                    FormGroup_GainDelay gainDelay = new FormGroup_GainDelay(ref group, panelPage);
                    gainDelay.MessageEvent = PageMessage;
                    Keep(i, gainDelay, gainDelay.MessageProcess, MsgSource.GainDelay);
                    break;
                case 1:
                    FormGroup_Morphing morphing = new FormGroup_Morphing(ref group, panelPage);
                    morphing.MessageEvent = PageMessage;
                    // In group mode Array stands for the Morphing page and Filtr for the EQ page.
                    Keep(i, morphing, morphing.MessageProcess, MsgSource.Array);
                    break;
                case 2:
                    FormGroup_EQ eq = new FormGroup_EQ(ref group, panelPage);
                    eq.MessageEvent = PageMessage;
                    Keep(i, eq, eq.MessageProcess, MsgSource.Filtr);
                    break;
            }
        }

        private void Keep(int i, Form form, UserBaseMsgEvent proc, MsgSource source)
        {
            pages[i] = form;
            process[i] = proc;
            sources[i] = source;
        }

        /// <summary>
        /// Messages from the pages. Copy and paste are served here; a page switch (PAGE_JUMP from
        /// Gain/Delay: 1 Morphing, 2 EQ) changes the page; everything else goes to the other built
        /// pages and then on to MessageEvent.
        /// </summary>
        private int PageMessage(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            // The page reads the answer right after its call returns.
            if (cmd == MSG_TYPE.PAST_REQUEST || (cmd == MSG_TYPE.PAST && msg is OneValueMessage<object>))
            {
                // A PAST that carries a OneValueMessage<object> reads the clip; a PAST with any
                // other message falls through to the case below. The clip is null until something
                // is copied.
                OneValueMessage<object> request = msg as OneValueMessage<object>;
                if (request != null)
                {
                    request.value = clip;
                }
                return 0;
            }
            // BeginInvoke needs a window handle, so before the handle exists or after disposal the
            // message is dropped and MessageEvent does not see it.
            if (IsDisposed || !IsHandleCreated)
            {
                return 0;
            }
            if (InvokeRequired)
            {
                // Posted again on the UI thread, where it takes the full path; the caller gets 0
                // right away.
                BeginInvoke(new UserBaseMsgEvent(PageMessage), p, cmd, msg);
                return 0;
            }
            // Null as the sender's source makes Forward skip no page.
            MsgSource source = p == null ? MsgSource.Null : p.source;
            switch (cmd)
            {
                // Consumed here: neither the other pages nor MessageEvent see a page switch.
                // Example: Gain/Delay sends 2 and the EQ page is built on that first jump.
                case MSG_TYPE.PAGE_JUMP:
                    OneValueMessage<int> jump = msg as OneValueMessage<int>;
                    if (jump != null)
                    {
                        ShowPage(jump.value);
                    }
                    return 0;
                case MSG_TYPE.COPY:
                    OneValueMessage<object> copy = msg as OneValueMessage<object>;
                    // A message that is not a OneValueMessage<object> clears the clip. Every built
                    // page, the sender included, then gets a COPY from Main carrying the clip.
                    clip = copy?.value;
                    Forward(new P2P(MsgSource.Main), cmd, new OneValueMessage<object>(clip), MsgSource.Null);
                    break;
                case MSG_TYPE.PAST:
                case MSG_TYPE.PAST_PEQ:
                    // The page sends its channel and takes the block back in the same message type.
                    for (int i = 0; i < pages.Length; i++)
                    {
                        // Only pages registered under the sender's source get the clip, so a
                        // source that matches no page reaches none.
                        if (pages[i] != null && sources[i] == source)
                        {
                            process[i]?.Invoke(new P2P(MsgSource.Main), cmd, new OneValueMessage<object>(clip));
                        }
                    }
                    return 0;
                case MSG_TYPE.VIEW_SET_PARA:
                    // Forwarded to all pages only when addressed to Main; otherwise the pages skip
                    // it, yet MessageEvent below still gets it.
                    if (p != null && p.dest == MsgSource.Main)
                    {
                        Forward(new P2P(MsgSource.Main), cmd, msg, MsgSource.Null);
                    }
                    break;
                default:
                    // Every built page except those sharing the sender's source gets the message.
                    Forward(p, cmd, msg, source);
                    break;
            }
            MessageEvent?.Invoke(p, cmd, msg);
            return 0;
        }

        /// <summary>
        /// except set to Null means no page is skipped; disposed pages are passed over.
        /// </summary>
        private void Forward(P2P p, MSG_TYPE cmd, BaseMessage msg, MsgSource except)
        {
            for (int i = 0; i < pages.Length; i++)
            {
                if (pages[i] != null && !pages[i].IsDisposed && (except == MsgSource.Null || sources[i] != except))
                {
                    process[i]?.Invoke(p, cmd, msg);
                }
            }
        }
    }
}
