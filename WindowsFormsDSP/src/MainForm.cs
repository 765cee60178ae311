/*
 * The program's main window: a tab control whose first tab holds the PictureBoxWork tile
 * workspace, with device, controller and group windows hosted in further tabs by AddPage and
 * closed by ClosePage. Messages from devices, products, hosted windows and tools arrive in
 * MessageProcess on any thread. UI work goes through RunUI, which posts to the window's thread,
 * and Broadcast then hands it to every hosted form and tool window. Scanning keeps a locked list
 * with one HelperScan per started helper; ScanEnd drops each as it finishes and resets the menu
 * when the list empties. A single clip field holds the block copied on any page, and pages read it
 * back on paste.
 */
using SyveTro;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using WindowsFormsDSP.Communication;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP
{
    /// <summary>
    /// The style-0 main window. Its first tab is the PictureBoxWork workspace with one tile per
    /// device and group; a double-click opens the device, controller or group window in a further
    /// tab (double-click a tab's title to close it). It runs the device scan, takes the messages of
    /// the devices and products, keeps the block copied on any page, passes what is sent to Main
    /// on to the open windows, and opens the tool screens.
    /// </summary>
    public class MainForm : Form, IBaseMsg
    {
        private MenuStrip menuStrip;
        private ToolStripMenuItem menuDevice;
        private ToolStripMenuItem menuScan;
        private ToolStripMenuItem menuAddGroup;
        private ToolStripMenuItem menuAddVirtual;
        private ToolStripMenuItem menuOption;
        private ToolStripMenuItem menuExit;
        private ToolStripMenuItem menuTool;
        private ToolStripMenuItem menuPresetManager;
        private ToolStripMenuItem menuFirTool;
        private ToolStripMenuItem menuFunc;
        private ToolStripMenuItem menuSQLite;
        private ToolStripMenuItem menuPresetDspd;
        private ToolStripMenuItem menuPresetDspp;
        private ToolStripMenuItem menuPresetDspx;
        /// <summary>
        /// Tab 0 is pageWork; ClosePage refuses it and the double-click handler starts at index 1,
        /// so the workspace can never be closed.
        /// </summary>
        private TabControlEx1 tabControl;
        private TabPageX pageWork;
        private Panel panelWork;
        private PictureBoxWork pictureBox;

        /// <summary>
        /// One HelperScan per helper started by StartScan; a non-empty list means a scan is
        /// running. ScanEnd changes it from scan threads, which is why StartScan, StopScan and
        /// ScanEnd take its lock.
        /// </summary>
        private readonly List<HelperScan> scans = new List<HelperScan>();
        /// <summary>
        /// Modeless tool windows from ShowTool. Each removes itself on FormClosed, so the list
        /// holds only open ones.
        /// </summary>
        private readonly List<Form> tools = new List<Form>();
        /// <summary>
        /// Hosted in a tab rather than in tools. ClosePage sets it to null when its tab closes or
        /// it is disposed, so the ?. calls skip it when it is not open.
        /// </summary>
        private FormPresetManger formPresetManger;
        /// <summary>
        /// The block last copied on any page (a ChanPara clone), handed out on paste.
        /// </summary>
        private object clip;

        public MainForm()
        {
            // MainForm_Load takes the window icon from here.
            PublicVar.Icon_Big = Properties.Resources.M_256;
            PublicVar.Icon_Sma = Properties.Resources.M_32;
            // The culture is set before InitializeComponent and ChangeLanguage so the Resource
            // texts resolve in PublicVar.Language.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(PublicVar.Language);
            FilterName.Language = PublicVar.Language;

            InitializeComponent();
            ChangeLanguage();
            // Device messages are marshalled to this window, so its handle must exist first.
            if (!IsHandleCreated)
            {
                CreateHandle();
            }
            // From here on, device messages such as PROD_NEW from a scan reach MessageProcess.
            PublicVar.devices.MessageEvent = MessageProcess;
        }

        #region 工作台
        /// <summary>
        /// Checked in order: Virtual wins over Leave, so an offline device never shows as departed;
        /// Leave wins over Inited.
        /// </summary>
        private static DeviceEntityStatus StatusOf(ProductBase prod)
        {
            if (prod.EntityState == EntityState.Virtual)
            {
                return DeviceEntityStatus.Virtual;
            }
            if (prod.Leave)
            {
                return DeviceEntityStatus.Leave;
            }
            // Until its parameters are read the device counts as busy.
            return prod.IsInited ? DeviceEntityStatus.Inited : DeviceEntityStatus.Busy;
        }

        /// <summary>
        /// Matches by reference; returns null when the target has no tile.
        /// </summary>
        private DeviceEntity FindEntity(object target)
        {
            return pictureBox.ListBtn.Find(a => a.Target == target);
        }

        /// <summary>
        /// Resizing after the add widens the workspace when the new tile falls beyond the visible
        /// columns.
        /// </summary>
        private void AddTile(object target, string text, DeviceEntityStatus status)
        {
            DeviceEntity entity = new DeviceEntity();
            entity.Target = target;
            entity.Text = text;
            entity.Status = status;
            pictureBox.EntityAdd(entity);
            PanelWork_Resize(panelWork, EventArgs.Empty);
        }

        /// <summary>
        /// Does nothing for a target without a tile, e.g. one already removed; otherwise it
        /// refreshes status and caption and redraws.
        /// </summary>
        private void UpdateTile(ProductBase prod)
        {
            DeviceEntity entity = FindEntity(prod);
            if (entity == null)
            {
                return;
            }
            entity.Status = StatusOf(prod);
            entity.Text = prod.NameDspAliasSn;
            pictureBox.ReDraw();
        }

        /// <summary>
        /// The workspace grows to the right when tiles pass the visible columns; its height follows
        /// the tab, so the grid's rows fit.
        /// </summary>
        private void PanelWork_Resize(object sender, EventArgs e)
        {
            // A tiny client area, e.g. while minimised, is skipped so the picture box is not
            // shrunk to nothing.
            Size client = panelWork.ClientSize;
            if (client.Height < 60 || client.Width < 60)
            {
                return;
            }
            // Example: a client of 1200 x 700 with SizeMax width 1500 gives a 1510 x 700 box, and
            // the panel's AutoScroll shows a horizontal bar; with SizeMax width 800 the box stays
            // 1200 wide.
            int width = Math.Max(client.Width, pictureBox.SizeMax().Width + 10);
            pictureBox.Size = new Size(width, client.Height);
        }

        private void Work_DoubleClick(object sender, MouseEventArgs e)
        {
            // A sender that is not a tile gives null, which OpenEntity ignores.
            OpenEntity(sender as DeviceEntity);
        }

        /// <summary>
        /// PictureBoxWork calls this for a right click on a tile (and for every left click).
        /// </summary>
        private void Work_RightClick(object sender, MouseEventArgs e)
        {
            DeviceEntity entity = sender as DeviceEntity;
            // Left clicks also arrive here and end at this check.
            if (e.Button != MouseButtons.Right || entity == null)
            {
                return;
            }
            // A new menu is built on each click, so its items follow the tile's current state.
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add("Open", null, (s, a) => OpenEntity(entity));
            ProductBase prod = entity.Target as ProductBase;
            if (prod != null && prod.EntityState == EntityState.Remote)
            {
                // Only remote devices get Identify and Offline; ToVirtual then turns the device
                // into an offline copy.
                menu.Items.Add("Identify", null, (s, a) => ((ProductInterface)prod).Identify());
                menu.Items.Add(Resource.Offline, null, (s, a) => ToVirtual(entity));
            }
            if (entity.Target is ProductCCnD)
            {
                menu.Items.Add(Resource.LinkGroup + " " + Resource.Reset, null, (s, a) =>
                {
                    // Only a controller tile gets this item; it clears the tile's bindings and
                    // redraws.
                    pictureBox.BindingClear(entity);
                    pictureBox.ReDraw();
                });
            }
            // A device that still answers cannot come back once its tile is gone, so only groups,
            // virtual and departed devices are removed.
            if (prod == null || prod.EntityState == EntityState.Virtual || prod.Leave)
            {
                menu.Items.Add(Resource.ReMove, null, (s, a) => RemoveEntity(entity));
            }
            // The click location is in pictureBox coordinates, so the menu opens at the pointer.
            menu.Show(pictureBox, e.Location);
        }

        /// <summary>
        /// Opens the window of a tile, or brings its open tab up: FormCCnD for a controller, the
        /// group's FormGroup, FormDSP for a device.
        /// </summary>
        private void OpenEntity(DeviceEntity entity)
        {
            if (entity == null)
            {
                return;
            }
            // Each branch first tries the window stored on the target and stores a new one back,
            // so a target has at most one open window.
            if (entity.Target is ProductCCnD ccnd)
            {
                if (ShowOpen(ccnd.form))
                {
                    return;
                }
                // The window is hooked to MessageProcess and registered with the controller before
                // its tab is shown.
                FormCCnD form = new FormCCnD(ref ccnd);
                form.MessageEvent = MessageProcess;
                ccnd.form = form;
                AddPage(form, ccnd.TextTwo);
                // 遵循先Form 再通讯: a controller not read yet is read once its window is there.
                if (ccnd.EntityState == EntityState.Remote && !ccnd.IsInited)
                {
                    ccnd.MessageProcess(new P2P(MsgSource.Main), MSG_TYPE.PROD_INIT, null);
                }
            }
            else if (entity.Target is GroupBass group)
            {
                if (ShowOpen(group.form))
                {
                    return;
                }
                // The group's parameters come with the first channel bound to it.
                if (group.chanPara == null)
                {
                    MessageBoxEx.Show(group.Ident + "\n" + Resource.NoAction, Resource.Tips, MessageBoxButtons.OK);
                    return;
                }
                // Creat may return null; then no window opens and group.form keeps its old value.
                FormGroup form = FormGroup.Creat(ref group);
                if (form == null)
                {
                    return;
                }
                form.MessageEvent = MessageProcess;
                group.form = form;
                AddPage(form, group.Ident);
            }
            else if (entity.Target is ProductDspBase prod)
            {
                if (ShowOpen(prod.form))
                {
                    return;
                }
                // A device without a scheme (blank) opens too: its identity, status and settings
                // still work; an offline one has nothing without its outputs.
                ParaAreaBass para = prod.ParaArea();
                // Example: an offline device with zero outputs gets the NoAction tip, while a
                // remote device with no scheme still opens.
                if (prod.EntityState == EntityState.Virtual && (para == null || para.modePara == null || para.modePara.CountOutPut == 0))
                {
                    MessageBoxEx.Show(prod.TextTwo + "\n" + Resource.NoAction, Resource.Tips, MessageBoxButtons.OK);
                    return;
                }
                // Same order as for a controller: window, message hook, link back to the product,
                // tab, then the read.
                FormDSP form = new FormDSP(ref prod);
                form.MessageEvent = MessageProcess;
                prod.form = form;
                AddPage(form, prod.TextTwo);
                // Not read yet (or the read failed): read it again once its window is there; the
                // tile turns green when done.
                if (prod.EntityState != EntityState.Virtual && !prod.IsInited)
                {
                    prod.MessageProcess(new P2P(MsgSource.Main), MSG_TYPE.PROD_INIT, null);
                }
            }
        }

        private void ToVirtual(DeviceEntity entity)
        {
            // The device is switched offline, marked Virtual, its tile redrawn, and the preset
            // manager told through PROD_LINE so its list follows the new state.
            ProductBase prod = (ProductBase)entity.Target;
            ((ProductInterface)prod).RemoteToVirtual();
            prod.EntityState = EntityState.Virtual;
            UpdateTile(prod);
            formPresetManger?.MessageProcess(new P2P(MsgSource.Main), MSG_TYPE.PROD_LINE, new OneValueMessage<ProductBase>(prod));
        }

        private void RemoveEntity(DeviceEntity entity)
        {
            ProductBase prod = entity.Target as ProductBase;
            GroupBass group = entity.Target as GroupBass;
            // The form's Parent is the TabPage made by AddPage; a target never opened gives null,
            // which ClosePage ignores.
            ClosePage((prod != null ? prod.form : group?.form)?.Parent as TabPage);
            // A group only loses its tile, whereas a device is also taken out of every group, of
            // PublicVar.products and of the preset manager.
            if (prod != null)
            {
                // Its channels leave every group.
                foreach (DeviceEntity other in pictureBox.ListBtn)
                {
                    (other.Target as GroupBass)?.link.RemoveAll(l => (object)l.prod == prod);
                }
                PublicVar.products.Remove(prod);
                formPresetManger?.MessageProcess(new P2P(MsgSource.Main), MSG_TYPE.M_SCAN_DELING, new OneValueMessage<ProductBase>(prod));
            }
            pictureBox.EntityDel(entity);
        }

        private void AddGroup(GroupBass group)
        {
            // Groups are numbered from GroupBass.Count, and their tiles always show the Virtual
            // status.
            group.Ident = "Group " + GroupBass.Count;
            AddTile(group, group.Ident, DeviceEntityStatus.Virtual);
        }

        /// <summary>
        /// An offline device of a kind; a new one gets the default scheme and preset of the preset
        /// store (RemoteToVirtual).
        /// </summary>
        private void AddVirtual(DspClass type)
        {
            ProductDspBase prod = ProductDspBase.ProductInit(type);
            // ProductInit can return null for a kind it does not build; then nothing is added.
            if (prod == null)
            {
                return;
            }
            ((ProductInterface)prod).RemoteToVirtual();
            prod.EntityState = EntityState.Virtual;
            // Unlike PROD_NEW, no PROD_INIT follows, as an offline device has nothing to read.
            prod.MessageEvent = MessageProcess;
            AddTile(prod, prod.NameDspAliasSn, DeviceEntityStatus.Virtual);
        }
        #endregion

        #region 标签页
        private bool ShowOpen(Form form)
        {
            // False tells the caller to build a new window, which also happens after the old one
            // has been disposed.
            if (form == null || form.IsDisposed)
            {
                return false;
            }
            TabPage page = form.Parent as TabPage;
            if (page != null)
            {
                tabControl.SelectedTab = page;
            }
            return true;
        }

        /// <summary>
        /// Hosts a window in its own tab; the windows cast their Parent to TabPage.
        /// </summary>
        private void AddPage(Form form, string text)
        {
            // The page is named after the form's type and captioned with text.
            TabPageX page = new TabPageX(form.GetType().Name, text);
            page.BackColor = Color.FromArgb(28, 27, 23);
            // TabControlEx1 reads ImageKey when it paints, which Mono leaves null.
            page.ImageKey = "";
            tabControl.TabPages.Add(page);
            // The window takes the tab's size before it is docked, so it never lays itself out on
            // an empty or too small area.
            page.Size = tabControl.DisplayRectangle.Size;
            // A Form can only be added as a child control once it is no longer top-level.
            form.TopLevel = false;
            form.Size = page.ClientSize;
            form.FormBorderStyle = FormBorderStyle.None;
            form.Dock = DockStyle.Fill;
            page.Controls.Add(form);
            form.Show();
            // The new tab comes to the front after the window is shown.
            tabControl.SelectedTab = page;
        }

        private void ClosePage(TabPage page)
        {
            if (page == null || page == pageWork)
            {
                return;
            }
            // Only the first Form in the page is closed, and it is disposed if Close left it
            // alive.
            foreach (Control control in page.Controls)
            {
                Form form = control as Form;
                if (form != null)
                {
                    form.Close();
                    if (!form.IsDisposed)
                    {
                        form.Dispose();
                    }
                    break;
                }
            }
            // Checked on every close, so a preset manager that disposed itself is also forgotten.
            if (page == formPresetManger?.Parent || formPresetManger?.IsDisposed == true)
            {
                formPresetManger = null;
            }
            tabControl.TabPages.Remove(page);
            page.Dispose();
        }

        private void TabControl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Starts at 1, so double-clicking the workspace tab does nothing.
            for (int i = 1; i < tabControl.TabCount; i++)
            {
                if (tabControl.GetTabRect(i).Contains(e.Location))
                {
                    ClosePage(tabControl.TabPages[i]);
                    return;
                }
            }
        }

        /// <summary>
        /// The open windows: the forms in the tabs and the tool windows.
        /// </summary>
        private void Broadcast(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            // Only direct children of each tab are reached; AddPage puts the hosted form there.
            foreach (TabPage page in tabControl.TabPages)
            {
                foreach (Control control in page.Controls)
                {
                    (control as IBaseMsg)?.MessageProcess(p, cmd, msg);
                }
            }
            // A snapshot, since a tool that closes while handling the message removes itself from
            // tools.
            foreach (Form form in tools.ToArray())
            {
                if (form is IBaseMsg window)
                {
                    window.MessageProcess(p, cmd, msg);
                }
                else if (form is FormOptionDef option)
                {
                    // Reached only for a FormOptionDef that is not an IBaseMsg.
                    option.MessageProcess(p, cmd, msg);
                }
            }
        }
        #endregion

        #region 扫描
        /// <summary>
        /// Starts every port and adapter and searches each for devices; found devices come back
        /// as PROD_NEW.
        /// </summary>
        private void StartScan()
        {
            lock (scans)
            {
                // A second start while scans run is ignored.
                if (scans.Count != 0)
                {
                    return;
                }
                foreach (HelperBase helper in PublicVar.devices.list)
                {
                    // A helper that is closed and fails to start is skipped; an open or newly
                    // started one gets a scan that calls ScanEnd when done.
                    if (!helper.IsOpened() && !helper.Start())
                    {
                        continue;
                    }
                    scans.Add(new HelperScan(helper, ScanEnd));
                }
                // When no helper could start, the menu keeps offering Scan.
                menuScan.Text = scans.Count == 0 ? Resource.Scan : Resource.Stop;
            }
        }

        private void StopScan()
        {
            lock (scans)
            {
                HelperScan.StopScan(scans);
            }
            // Reset here at once rather than waiting for ScanEnd.
            menuScan.Text = Resource.Scan;
        }

        /// <summary>
        /// Called on the scan's own thread when it ends.
        /// </summary>
        private void ScanEnd(HelperScan scan)
        {
            // Only the last scan to finish resets the menu, and it does so through RunUI because
            // it runs off the UI thread.
            lock (scans)
            {
                scans.Remove(scan);
                if (scans.Count != 0)
                {
                    return;
                }
            }
            RunUI(() => menuScan.Text = Resource.Scan);
        }

        private void MenuScan_Click(object sender, EventArgs e)
        {
            // The same menu item starts a scan or stops the running one.
            if (scans.Count != 0)
            {
                StopScan();
            }
            else
            {
                StartScan();
            }
        }
        #endregion

        #region 消息
        private void RunUI(Action action)
        {
            // Work arriving while the window closes, or before its handle exists, is dropped
            // without notice.
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }
            if (InvokeRequired)
            {
                // BeginInvoke does not wait, so the calling device or scan thread goes on and the
                // action runs later on the UI thread.
                BeginInvoke(action);
            }
            else
            {
                // On the UI thread the action runs at once, in order with the caller's own code.
                action();
            }
        }

        /// <summary>
        /// Messages of the devices (CommDevices), the products, the hosted windows and the tools;
        /// they come on any thread.
        /// </summary>
        public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            // Commands not listed are ignored, and the result is always 0.
            switch (cmd)
            {
                case MSG_TYPE.PAST_REQUEST:
                case MSG_TYPE.PAST:
                    // The page reads the answer as soon as its call returns.
                    OneValueMessage<object> request = msg as OneValueMessage<object>;
                    if (request != null)
                    {
                        // Both commands only hand out clip, which is null until something has been
                        // copied.
                        request.value = clip;
                    }
                    break;
                case MSG_TYPE.COPY:
                    // COPY with source Main is ignored, so the copy Broadcast sends out cannot
                    // reset clip if it comes back here.
                    if (p == null || p.source != MsgSource.Main)
                    {
                        clip = (msg as OneValueMessage<object>)?.value;
                        OneValueMessage<object> copy = new OneValueMessage<object>(clip);
                        // Every page learns what is held, to enable its paste.
                        RunUI(() => Broadcast(new P2P(MsgSource.Main), MSG_TYPE.COPY, copy));
                    }
                    break;
                case MSG_TYPE.VIEW_SET_PARA:
                    // Only parameters addressed to Main are passed on, and they go out with source
                    // Main.
                    if (p != null && p.dest == MsgSource.Main)
                    {
                        RunUI(() => Broadcast(new P2P(MsgSource.Main), MSG_TYPE.VIEW_SET_PARA, msg));
                    }
                    break;
                case MSG_TYPE.PROD_NEW:
                    {
                        ProductBase prod = (msg as OneValueMessage<ProductBase>)?.value;
                        if (prod == null)
                        {
                            break;
                        }
                        // Before the read starts, so its PROD_LINE reaches this window.
                        prod.MessageEvent = MessageProcess;
                        // Tile, preset manager and read all run in one UI-thread step, so the tile
                        // exists before the read's PROD_LINE looks for it.
                        RunUI(() =>
                        {
                            AddTile(prod, prod.NameDspAliasSn, StatusOf(prod));
                            formPresetManger?.MessageProcess(p, cmd, msg);
                            prod.MessageProcess(new P2P(MsgSource.Main), MSG_TYPE.PROD_INIT, null);
                        });
                    }
                    break;
                case MSG_TYPE.PROD_LINE:
                    {
                        ProductBase prod = (msg as OneValueMessage<ProductBase>)?.value;
                        if (prod != null)
                        {
                            RunUI(() =>
                            {
                                // StatusOf recolours the tile, e.g. Busy to Inited once the read
                                // is done.
                                UpdateTile(prod);
                                formPresetManger?.MessageProcess(p, cmd, msg);
                            });
                        }
                    }
                    break;
                case MSG_TYPE.M_PRODUCT_IDENT:
                    {
                        ProductBase prod = (msg as OneValueMessage<ProductBase>)?.value;
                        if (prod == null)
                        {
                            break;
                        }
                        RunUI(() =>
                        {
                            UpdateTile(prod);
                            formPresetManger?.MessageProcess(p, cmd, msg);
                            // A new identity read from the device also reaches its window.
                            if (p != null && p.source == MsgSource.Product)
                            {
                                prod.MessageProcess(p, cmd, msg);
                            }
                        });
                    }
                    break;
                case MSG_TYPE.SOCKET_STOP:
                    {
                        // The devices behind a stopped port or adapter are gone.
                        string address = (msg as OneValueMessage<string>)?.value;
                        RunUI(() =>
                        {
                            foreach (DeviceEntity entity in pictureBox.ListBtn)
                            {
                                ProductBase prod = entity.Target as ProductBase;
                                // Matched by the device's io string; offline devices are never
                                // marked, and a marked device becomes removable from its context
                                // menu.
                                if (prod != null && prod.EntityState == EntityState.Remote && prod.io == address)
                                {
                                    prod.Leave = true;
                                    entity.Status = StatusOf(prod);
                                }
                            }
                            pictureBox.ReDraw();
                        });
                    }
                    break;
                case MSG_TYPE.SCAN_START:
                    // StartScan returns at once if a scan is already running.
                    RunUI(StartScan);
                    break;
                case MSG_TYPE.Language:
                    RunUI(() =>
                    {
                        // Set again on the UI thread, whose culture ChangeLanguage reads.
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(PublicVar.Language);
                        ChangeLanguage();
                        Broadcast(new P2P(MsgSource.Main), MSG_TYPE.Language, msg);
                    });
                    break;
                case MSG_TYPE.FactoryMode:
                    // The code typed in the options: FormSetting and the device windows opened
                    // from now on show their factory parts.
                    PublicVar.FactoryMode = true;
                    // Both flags are set; nothing here turns them off again.
                    Communication.PublicVar.FactoryMode = true;
                    break;
                case MSG_TYPE.MCUEN:
                    // The debug switch of the options.
                    Communication.PublicVar.debug = PublicVar.Debug;
                    break;
                case MSG_TYPE.Option:
                    {
                        // A switch of FormFunc, by its TabIndex; the preset manager shows its MCU
                        // row with EnMcu_Hex.
                        OneValueMessage<int> option = msg as OneValueMessage<int>;
                        // Other option indexes are not handled here.
                        if (option != null && option.value == (int)PublicVar.TabIndexOption.EnMcu_Hex)
                        {
                            RunUI(() => formPresetManger?.MessageProcess(new P2P(MsgSource.Main), MSG_TYPE.Option,
                                new OneValueMessage<bool>(PublicVar.EnMcu_Hex)));
                        }
                    }
                    break;
                case MSG_TYPE.M_PACK_STRING:
                case MSG_TYPE.M_DEBUG_STRING:
                    // Output goes to the console only while the comm log or debug is on.
                    if (PublicVar.EnCommLog || PublicVar.Debug)
                    {
                        Console.Write((msg as OneValueMessage<string>)?.value);
                    }
                    break;
            }
            return 0;
        }
        #endregion

        #region 菜单
        /// <summary>
        /// A tool window, one of each kind; an open one comes to the front.
        /// </summary>
        private void ShowTool<T>(Func<T> create) where T : Form
        {
            // create runs only when no window of type T is open.
            Form open = tools.Find(f => f is T);
            if (open != null)
            {
                open.Activate();
                return;
            }
            T form = create();
            // Because closing removes the window, the next menu click builds a fresh one.
            form.FormClosed += (s, e) => tools.Remove((Form)s);
            tools.Add(form);
            // Shown owned by the main window.
            form.Show(this);
        }

        private void MenuOption_Click(object sender, EventArgs e)
        {
            ShowTool(() =>
            {
                FormOptionDef form = new FormOptionDef();
                form.MessageEvent = MessageProcess;
                return form;
            });
        }

        private void MenuPresetManager_Click(object sender, EventArgs e)
        {
            // The preset manager lives in a tab, not among tools, so it goes through ShowOpen and
            // AddPage.
            if (ShowOpen(formPresetManger))
            {
                return;
            }
            formPresetManger = new FormPresetManger();
            formPresetManger.MessageEvent = MessageProcess;
            AddPage(formPresetManger, Resource.PresetManager);
            // Language is sent once it is hosted so it fills its texts.
            formPresetManger.MessageProcess(new P2P(MsgSource.Main), MSG_TYPE.Language, null);
        }

        private void MenuFunc_Click(object sender, EventArgs e)
        {
            ShowTool(() =>
            {
                FormFunc form = new FormFunc();
                form.MessageEvent = MessageProcess;
                return form;
            });
        }

        private void ChangeLanguage()
        {
            Text = "AudioManage";
            menuDevice.Text = Resource.Device;
            // The scan item reflects whether a scan is running when the language changes.
            menuScan.Text = scans.Count == 0 ? Resource.Scan : Resource.Stop;
            menuAddGroup.Text = "+ " + Resource.LinkGroup;
            menuAddVirtual.Text = "+ " + Resource.Offline + " " + Resource.Device;
            menuOption.Text = Resource.Option;
            menuExit.Text = "Exit";
            menuTool.Text = "Tools";
            menuPresetManager.Text = Resource.PresetManager;
            menuFirTool.Text = "FIR";
            menuFunc.Text = "Func";
            menuSQLite.Text = "SQLite";
            menuPresetDspd.Text = Resource.Preset + " DSP-D";
            menuPresetDspp.Text = Resource.Preset + " DSP-P";
            menuPresetDspx.Text = Resource.Preset + " DSP-X";
            pageWork.Text = Resource.Device;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            Icon = PublicVar.Icon_Big;
            PanelWork_Resize(panelWork, EventArgs.Empty);
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The scan is stopped before saving.
            StopScan();
            // Saves the open ports with the settings, before they are stopped.
            PublicVar.Save();
            // Closed from the last tab down because each removal shifts the later indexes; tab 0
            // stays.
            for (int i = tabControl.TabCount - 1; i > 0; i--)
            {
                ClosePage(tabControl.TabPages[i]);
            }
            // Helpers are stopped only after the save, which records which ones were open.
            foreach (HelperBase helper in PublicVar.devices.list)
            {
                if (helper.IsOpened())
                {
                    helper.Stop();
                }
            }
        }

        /// <summary>
        /// Every menu item gets the dark colours; a null click is for items that only open a
        /// submenu.
        /// </summary>
        private static ToolStripMenuItem Item(EventHandler click)
        {
            ToolStripMenuItem item = new ToolStripMenuItem();
            item.BackColor = Color.FromArgb(28, 27, 23);
            item.ForeColor = Color.LightGray;
            if (click != null)
            {
                item.Click += click;
            }
            return item;
        }

        /// <summary>
        /// The tab control is added before the menu strip, so the fill-docked tabs take the space
        /// left under the menu.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            menuScan = Item(MenuScan_Click);
            menuAddGroup = Item(null);
            menuAddGroup.DropDownItems.Add(Item((s, e) => AddGroup(new GroupEnv())));
            menuAddGroup.DropDownItems.Add(Item((s, e) => AddGroup(new GroupInt())));
            menuAddGroup.DropDownItems.Add(Item((s, e) => AddGroup(new GroupPre())));
            menuAddGroup.DropDownItems.Add(Item((s, e) => AddGroup(new GroupOut())));
            menuAddGroup.DropDownItems[0].Text = "Env";
            menuAddGroup.DropDownItems[1].Text = "In";
            menuAddGroup.DropDownItems[2].Text = "Out Pre";
            menuAddGroup.DropDownItems[3].Text = "Out";
            menuAddVirtual = Item(null);
            menuAddVirtual.DropDownItems.Add(Item((s, e) => AddVirtual(DspClass.DSPD)));
            menuAddVirtual.DropDownItems.Add(Item((s, e) => AddVirtual(DspClass.DSPP)));
            menuAddVirtual.DropDownItems.Add(Item((s, e) => AddVirtual(DspClass.DSPT)));
            menuAddVirtual.DropDownItems.Add(Item((s, e) => AddVirtual(DspClass.CCnD)));
            menuAddVirtual.DropDownItems[0].Text = "DSP-D";
            menuAddVirtual.DropDownItems[1].Text = "DSP-P";
            menuAddVirtual.DropDownItems[2].Text = "DSP-T";
            menuAddVirtual.DropDownItems[3].Text = "CCnD";
            menuOption = Item(MenuOption_Click);
            menuExit = Item((s, e) => Close());
            menuDevice = Item(null);
            menuDevice.DropDownItems.AddRange(new ToolStripItem[] { menuScan, menuAddGroup, menuAddVirtual, menuOption, menuExit });

            menuPresetManager = Item(MenuPresetManager_Click);
            menuFirTool = Item((s, e) => ShowTool(() => new FormFirTool()));
            menuPresetDspd = Item((s, e) => ShowTool(() => new FormPresetDspd()));
            menuPresetDspp = Item((s, e) => ShowTool(() => new FormPresetDspp()));
            menuPresetDspx = Item((s, e) => ShowTool(() => new FormPresetDspx()));
            menuSQLite = Item((s, e) => ShowTool(() => new FormSQLiteDspp()));
            menuFunc = Item(MenuFunc_Click);
            menuTool = Item(null);
            menuTool.DropDownItems.AddRange(new ToolStripItem[] { menuPresetManager, menuFirTool, menuPresetDspd, menuPresetDspp, menuPresetDspx, menuSQLite, menuFunc });


            menuStrip = new MenuStrip();
            menuStrip.BackColor = Color.FromArgb(28, 27, 23);
            menuStrip.ForeColor = Color.LightGray;
            menuStrip.RenderMode = ToolStripRenderMode.System;
            menuStrip.Items.AddRange(new ToolStripItem[] { menuDevice, menuTool });

            pictureBox = new PictureBoxWork();
            pictureBox.BackColor = Color.FromArgb(64, 64, 64);
            pictureBox.Font = new Font("微软雅黑", 9f);
            pictureBox.Location = new Point(0, 0);
            pictureBox.Size = new Size(1000, 600);
            pictureBox.UserDoubleClick = Work_DoubleClick;
            pictureBox.UserRightClick = Work_RightClick;

            panelWork = new Panel();
            panelWork.Dock = DockStyle.Fill;
            panelWork.AutoScroll = true;
            panelWork.BackColor = Color.FromArgb(64, 64, 64);
            panelWork.Controls.Add(pictureBox);
            panelWork.Resize += PanelWork_Resize;

            pageWork = new TabPageX("pageWork", "");
            pageWork.BackColor = Color.FromArgb(28, 27, 23);
            pageWork.ImageKey = "";
            pageWork.Controls.Add(panelWork);

            tabControl = new TabControlEx1();
            tabControl.Dock = DockStyle.Fill;
            tabControl.Padding = new Point(10, 4);
            tabControl.TabPages.Add(pageWork);
            tabControl.MouseDoubleClick += TabControl_MouseDoubleClick;

            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.FromArgb(28, 27, 23);
            ForeColor = Color.LightGray;
            ClientSize = new Size(1280, 760);
            MinimumSize = new Size(1024, 728);
            Controls.Add(tabControl);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;
            Name = "MainForm";
            StartPosition = FormStartPosition.CenterScreen;
            Load += MainForm_Load;
            FormClosing += MainForm_FormClosing;
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
