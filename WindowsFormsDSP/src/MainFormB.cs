/*
 * Builds a borderless main window for a DSP workspace: a hand-made title bar with menus and window
 * buttons, a vertical tool column, a split area with the device canvas above and a device editor
 * below, and a bottom panel of channel buttons. Layout is manual: each SizeChanged calls
 * ChangeLocation, which recomputes every region from the form's width and height, and title
 * dragging plus edge hit-testing take the place of a native frame. ChanageMode switches between
 * Setup, Tuning and Live and decides which tool buttons, bottom labels and channel buttons show.
 * Channel buttons open one FormSelector popup at a time, tracked in formSelector and ControlForce.
 * Picks come back through BtnClick handlers or MessageProcess, which rewrite button texts in
 * PanelCheckS.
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
    /// Implements IBaseMsg through MessageProcess, which the loader, preset selector and device
    /// editor receive as their MessageEvent handler.
    /// </summary>
    public class MainFormB : Form, IBaseMsg
    {
        //TitleButton
        private PanelBtn btnOnline_;
        private PanelBtn btnSession;
        private PanelBtn btnApp____;
        //Button
        private PanelBtnImage btnIcon_;
        private PanelBtnImage btnMax__;
        private PanelBtnImage btnMin__;
        private PanelBtnImage btnClose;
        //ButtonTool
        private PanelBtnImage toolAddAmp;
        private PanelBtnImage toolAddP1_;
        private PanelBtnImage toolAddGrp;
        private PanelBtnImage toolAddLoc;
        private PanelBtnImage toolDelete;
        private PanelBtnImage toolCopy__;
        private PanelBtnImage toolPaste_;
        private PanelBtnImage toolSelect;
        private PanelBtnImage toolIdenti;
        private PanelBtnImage toolDsiLoc;
        private PanelBtnImage toolStandb;
        private PanelBtnImage toolM1____;
        private PanelBtnImage toolAutocl;
        private PanelBtnImage toolRTA___;
        private PanelBtnImage toolInfo__;
        private PanelBtnImage toolMaster;
        /// <summary>
        /// Setup, Tuning and Live switches in the bottom panel; ChanageMode sets Checked on the one
        /// matching the new mode and clears the other two.
        /// </summary>
        private PanelCheck_V2 toolSetup_;
        private PanelCheck_V2 toolTuning;
        private PanelCheck_V2 toolLive__;
        //Control:Preset,Output,Temperature
        private List<PanelBtn> PanelCheckS;
        //Form:Loader,Selector/Editor
        private Form formLoader;
        /// <summary>
        /// Holds at most one open selector popup; the click handlers only create a new one while
        /// this is null, and FormT_FormClosed nulls it whenever a child form closes.
        /// </summary>
        private Form formSelector;
        //(MY):Message Event
        public UserMessage.UserBaseMsgEvent MessageEvent;
        //Resize and move
        private bool isResizing;
        /// <summary>
        /// Edge or corner under the pointer, set by FormX_MouseMove while not resizing; None means
        /// a mouse press starts no resize.
        /// </summary>
        private AnchorStyles ReSizeAnchor;
        protected bool isMoving;
        /// <summary>
        /// Shared by two gestures: title dragging stores panel-relative coordinates here and edge
        /// resizing stores screen coordinates; each press overwrites it.
        /// </summary>
        protected Point startPoint;
        /// <summary>
        /// Form location and client size when the resize began; every move applies the total cursor
        /// offset to this, not to the current bounds.
        /// </summary>
        protected Rectangle startRect;
        //Menu delegates
        private EventHandler[] Delegate_Icon;
        private EventHandler[] Delegate_Session;
        private EventHandler[] Delegate_Line;
        private EventHandler[] Delegate_Bottom;
        /// <summary>
        /// The button whose menu or selector is open; Control_Checked_Clear unchecks it and forgets
        /// it.
        /// </summary>
        private Control ControlForce;
        /// <summary>
        /// True while the channel buttons are in panelBottom.Controls; it stops ChanageButton
        /// adding or removing them twice and makes ChanageLocation_Button skip layout.
        /// </summary>
        private bool PanelBottom_ButtonEnable;
        //Designer
        private System.ComponentModel.IContainer components;
        private Panel panelTitle;
        private FlowLayoutPanel panelTool;
        private PictureBoxWorkB pictureBox;
        private SplitContainer splitContainer;
        private SyveTro.PanelBottom panelBottom;


        /// <summary>
        /// Assigns the shared icons first, because init_PanelTitle turns PublicVar.Icon_Sma into a
        /// bitmap and FormX_Load reads Icon_Big.
        /// </summary>
        public MainFormB()
        {
            PublicVar.Icon_Big = Properties.Resources.M_256;
            PublicVar.Icon_Sma = Properties.Resources.M_32;

            InitializeComponent();
            // Double-buffered painting done only in WM_PAINT, with a full repaint on resize, so
            // OnPaint's inset border is redrawn at the new size.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            // Equal to the designer ClientSize; since the form has no border, Size and ClientSize
            // match, and FormX_MouseMove clamps left and top drags to this minimum.
            this.MinimumSize = new Size(1024, 728);

            init();
        }

        /// <summary>
        /// Same setup as the default constructor but without assigning the PublicVar icons, so
        /// init_PanelTitle and FormX_Load use whatever icons are already stored there.
        /// </summary>
        public MainFormB(string txt)
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.MinimumSize = new Size(1024, 728);

            init();
        }

        /// <summary>
        /// Callback for child forms: FIND goes on to the canvas, LOAD rewrites the preset button
        /// PanelCheckS[3], other commands are ignored, and the result is always 0.
        /// </summary>
        public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            switch (cmd)
            {
                case MSG_TYPE.FIND:
                    pictureBox.MessageProcess(p, cmd, msg);
                    break;
                case MSG_TYPE.LOAD:
                    // A one-value message keeps the first four characters and replaces the rest:
                    // "001:SB18_60" with value "ABC" becomes "001:ABC".
                    var one = msg as OneValueMessage<string>;
                    if (one != null)
                    {
                        PanelCheckS[3].Text = PanelCheckS[3].Text.Substring(0, 4) + one.value;
                        PanelCheckS[3].Refresh();
                    }
                    // A two-value message rebuilds the whole text with a three-digit number:
                    // value1 7 and value2 "X" give "007:X". A message matching neither cast
                    // changes nothing.
                    var two = msg as TwoValueMessage<int, string>;
                    if (two != null)
                    {
                        PanelCheckS[3].Text = string.Format("{0:D3}:{1}", two.value1, two.value2);
                        PanelCheckS[3].Refresh();
                    }
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Builds the code-made controls. init_Delegate must run before init_PanelBottom, which
        /// reads Delegate_Bottom by index, and PanelCheckS must exist before init_PanelBottom fills
        /// it.
        /// </summary>
        private void init()
        {
            PanelCheckS = new List<PanelBtn>();

            this.SuspendLayout();
            // The editor pane starts hidden; FormShow opens it when the canvas asks for an editor.
            splitContainer.Panel2Collapsed = true;
            //MasterVolume
            toolMaster                 = PanelBtnImage.SquareC(ToolBtn_MouseDown, ToolMaster_Click, "Master");
            toolMaster.DrawImage       += toolMaster.Speaker;
            toolMaster.CheckedEnable    = true;
            toolMaster.Left             = 8;
            toolMaster.MouseDown       += ToolBtn_MouseDown;
            this.Controls.Add(toolMaster);

            //InitTitle
            init_Delegate();
            init_PanelTitle();
            init_PanelTool();
            init_PanelBottom();
            //UserControlEvent
            pictureBox.FormShow      += new PictureBoxWorkB.FormShowHandler(FormShow);
            pictureBox.FormHide      += new PictureBoxWorkB.FormHideHandler(FormHide);
            pictureBox.MouseDown     += ToolBtn_MouseDown;
            splitContainer.MouseDown += ToolBtn_MouseDown;
            //Show
            splitContainer.BringToFront();
            this.ResumeLayout(true);
            //
            Activated += FormX_Activated;
            Deactivate += FormX_Deactivate;
        }

        /// <summary>
        /// Session, Online and App buttons sit side by side from x 50 using their widths 188 and
        /// 88; the window buttons sit 34 px apart at the right and ChanageLocation_PanelTitle moves
        /// them on resize.
        /// </summary>
        private void init_PanelTitle()
        {
            btnSession = PanelBtn.Rectangle(188, 32, UserColor.DspxFGQBR, BtnSession_Click);
            btnOnline_ = PanelBtn.Rectangle(88, 32, UserColor.DspxFGQBR, BtnOnline__Click);
            btnApp____ = PanelBtn.Rectangle(368, 32, UserColor.DspxFGQBR, BtnApp_____Click);
            //
            btnSession.Location = new Point(50, 0);
            btnSession.Name = "btnSession";
            btnSession.Text = "Session:" + "*";
            btnSession.CheckedEnable = false;
            btnSession.MouseDown += ToolBtn_MouseDown;
            //
            btnOnline_.Location = new Point(50+188, 0);	
            btnOnline_.Name = "btnOnline";
            btnOnline_.Text = "Online";
            btnOnline_.CheckedEnable = false;
            btnOnline_.MouseDown += ToolBtn_MouseDown;
            //
            btnApp____.Location = new Point(50+188+88, 0);
            btnApp____.Name = "btnApp";
            btnApp____.Text = "AudioManage";
            btnApp____.CheckedEnable = false;
            btnApp____.MouseDown += ToolBtn_MouseDown;

            btnIcon_ = PanelBtnImage.Square32(ToolBtn_MouseDown, BtnIcon_Click, "btnIcon");
            btnMin__ = PanelBtnImage.Square32(ToolBtn_MouseDown, BtnMin_Click, "btnMin");
            btnMax__ = PanelBtnImage.Square32(ToolBtn_MouseDown, BtnMax_Click, "btnMax");
            btnClose = PanelBtnImage.Square32(ToolBtn_MouseDown, BtnClose_Click, "btnClose");

            btnIcon_.DrawImage = btnIcon_.Icon;
            btnMin__.DrawImage = btnMin__.Min;
            btnMax__.DrawImage = btnMax__.Max;
            btnClose.DrawImage = btnClose.Close;
            // On the maximize button, Checked marks the restored state; BtnMax_Click flips it on
            // each toggle.
            btnMax__.Checked = true;

            // The icon button shows the small application icon, zoomed to fit its square.
            btnIcon_.BackgroundImage = PublicVar.Icon_Sma.ToBitmap();
            btnIcon_.BackgroundImageLayout = ImageLayout.Zoom;

            btnIcon_.Location = new Point(7, 0);
            // Starting right-hand positions for a 1004-wide title panel, the same values
            // ChanageLocation_PanelTitle computes for a 1024-wide form.
            btnMin__.Location = new Point(904, 0);
            btnMax__.Location = new Point(938, 0);
            btnClose.Location = new Point(972, 0);
            panelTitle.SuspendLayout();

            panelTitle.Controls.Add(btnApp____);
            panelTitle.Controls.Add(btnOnline_);
            panelTitle.Controls.Add(btnSession);
            panelTitle.Controls.Add(btnIcon_);
            panelTitle.Controls.Add(btnMax__);
            panelTitle.Controls.Add(btnMin__);
            panelTitle.Controls.Add(btnClose);
            panelTitle.ResumeLayout(true);
        }

        /// <summary>
        /// Creates the fifteen tool buttons in the top-down flow panel; the order they are added is
        /// their stacking order, and PanelTool_Visible later hides some per mode.
        /// </summary>
        private void init_PanelTool()
        {
            //Buttons
            toolAddAmp = PanelBtnImage.SquareC(ToolBtn_MouseDown, ToolAddAmp_Click, "Add Amp");
            toolAddP1_ = PanelBtnImage.SquareC(ToolBtn_MouseDown, ToolAddP1__Click, "Add P1");
            toolAddGrp = PanelBtnImage.SquareC(ToolBtn_MouseDown, ToolAddGrp_Click, "AddGroup");
            toolAddLoc = PanelBtnImage.SquareC(ToolBtn_MouseDown, ToolAddLoc_Click, "Add Loc.");
            toolDelete = PanelBtnImage.SquareC(ToolBtn_MouseDown, ToolDelete_Click, "Delete");
            toolCopy__ = PanelBtnImage.SquareC(ToolBtn_MouseDown, ToolCopy___Click, "Copy");
            toolPaste_ = PanelBtnImage.SquareC(ToolBtn_MouseDown, ToolPaste__Click, "Paste");
            toolSelect = PanelBtnImage.SquareC(ToolBtn_MouseDown, ToolSelect_Click, "Select all");
            toolIdenti = PanelBtnImage.SquareC(ToolBtn_MouseDown, ToolIdenti_Click, "Identify");
            toolDsiLoc = PanelBtnImage.SquareC(ToolBtn_MouseDown, ToolDsiLoc_Click, "Disp.Lock");
            toolStandb = PanelBtnImage.SquareC(ToolBtn_MouseDown, ToolStandb_Click, "Standby");
            toolM1____ = PanelBtnImage.SquareC(ToolBtn_MouseDown, ToolM1_____Click, "M1");
            toolAutocl = PanelBtnImage.SquareC(ToolBtn_MouseDown, ToolAutocl_Click, "Autoclimate");
            toolRTA___ = PanelBtnImage.SquareC(ToolBtn_MouseDown, ToolRTA____Click, "RTA");
            toolInfo__ = PanelBtnImage.SquareC(ToolBtn_MouseDown, ToolInfo___Click, "Info");
            //Image with delegate
            toolAddAmp.DrawImage = toolAddAmp.Amp;
            toolAddP1_.DrawImage = toolAddP1_.P1;
            toolAddGrp.DrawImage = toolAddGrp.Group;
            toolAddLoc.DrawImage = toolAddLoc.Loc;
            toolDelete.DrawImage = toolDelete.Delete;
            toolCopy__.DrawImage = toolCopy__.Copy;
            toolPaste_.DrawImage = toolPaste_.Paste;
            toolSelect.DrawImage = toolSelect.Select;
            toolIdenti.DrawImage = toolIdenti.Identify;
            toolDsiLoc.DrawImage = toolDsiLoc.Lock;
            toolStandb.DrawImage = toolStandb.Stsndby;
            toolM1____.DrawImage = toolM1____.M1;
            toolAutocl.DrawImage = toolAutocl.Autoclimate;
            toolRTA___.DrawImage = toolRTA___.RTA;
            toolInfo__.DrawImage = toolInfo__.Info;
            //ToolButton
            toolIdenti.Disable = true;
            toolDsiLoc.Disable = true;
            toolStandb.Disable = true;
            //
            panelTool.SuspendLayout();
            panelTool.Controls.Add(toolAddAmp);
            panelTool.Controls.Add(toolAddP1_);
            panelTool.Controls.Add(toolAddGrp);
            panelTool.Controls.Add(toolAddLoc);
            panelTool.Controls.Add(toolDelete);
            panelTool.Controls.Add(toolCopy__);
            panelTool.Controls.Add(toolPaste_);
            panelTool.Controls.Add(toolSelect);
            panelTool.Controls.Add(toolIdenti);
            panelTool.Controls.Add(toolDsiLoc);
            panelTool.Controls.Add(toolStandb);
            panelTool.Controls.Add(toolM1____);
            panelTool.Controls.Add(toolAutocl);
            panelTool.Controls.Add(toolRTA___);
            panelTool.Controls.Add(toolInfo__);
            panelTool.ResumeLayout(false);
        }

        /// <summary>
        /// Creates the three mode switches and the thirteen channel buttons, which stay out of the
        /// panel until ChanageButton adds them.
        /// </summary>
        private void init_PanelBottom()
        {
            //DSP
            toolSetup_ = PanelCheck_V2.RectangleB(UserColor.DspxToolBotm, ToolSetup__Click);
            toolTuning = PanelCheck_V2.RectangleB(UserColor.DspxToolBotm, ToolTuning_Click);
            toolLive__ = PanelCheck_V2.RectangleB(UserColor.DspxToolBotm, ToolLive___Click);
            //Image
            toolSetup_.ImageA = Properties.Resources.LA_SetupA;
            toolTuning.ImageA = Properties.Resources.LA_TuningA;
            toolLive__.ImageA = Properties.Resources.LA_LiveA;
            toolSetup_.ImageB = Properties.Resources.LA_SetupB;
            toolTuning.ImageB = Properties.Resources.LA_TuningB;
            toolLive__.ImageB = Properties.Resources.LA_LiveB;

            toolSetup_.Text = "Setup";
            toolTuning.Text = "Tuning";
            toolLive__.Text = "Live";
            toolSetup_.Checked = true;

            // With the designer height of 80 this gives top 20 for the three mode switches, placed
            // 50 px apart from the left edge.
            int top = panelBottom.Height - 15 - 45;
            toolSetup_.Location = new Point(0, top);
            toolTuning.Location = new Point(50, top);
            toolLive__.Location = new Point(100, top);

            panelBottom.SuspendLayout();
            panelBottom.Font = new Font("Verdana", 8.5f);
            panelBottom.Controls.Add(toolSetup_);
            panelBottom.Controls.Add(toolTuning);
            panelBottom.Controls.Add(toolLive__);
            panelBottom.ResumeLayout(true);
            panelBottom.MouseDown += PanelBottom_MouseDown;
            //Button
            for (int i = 0; i < PanelBottom_ButtonWidth.Length; i++)
            {
                // One button per width entry; its text and click delegate come from the parallel
                // arrays at the same index, so all three need 13 entries. Chan numbers the buttons
                // 1 to 13, and BtnRouting_Click turns a channel back into a PanelCheckS index with
                // Chan - 1.
                var p = PanelBtn.Rectangle(PanelBottom_ButtonWidth[i], 32, UserColor.DspxChanEn, BottomBtn_MouseDown, Delegate_Bottom[i]);
                    p.Text = PanelBottom_ButtonText[i];
                    p.LostFocus += BottomBtn_LostFocus;
                    p.Chan = i+1;
                // Only collected here; ChanageButton adds them to panelBottom in Setup mode.
                PanelCheckS.Add(p);
            }
        }

        /// <summary>
        /// Runs on each SizeChanged and on Load. The container is laid out before the tool column
        /// because ChanageLocation_PanelTool centres it against the split area's new top and
        /// height.
        /// </summary>
        private void ChangeLocation()
        {
            ChanageLocation_PanelTitle();
            ChanageLocation_PanelContainer();
            ChanageLocation_PanelTool();
            ChanageLocation_PanelBottom();
            this.Refresh();
        }

        private void ChanageLocation_PanelTitle()
        {
            // Holds the title width despite its name: form width less 10 px on each side, 1004 for
            // a 1024-wide form.
            int top = this.Width - 20;
            panelTitle.Width = top;
            //
            btnMin__.Left = top - 100;
            btnMax__.Left = top - 100 + 34;
            btnClose.Left = top - 100 + 34 + 34;
            //
            btnMin__.Refresh();
            btnMax__.Refresh();
            btnClose.Refresh();
        }

        private void ChanageLocation_PanelTool()
        {
            // Centres the tool column in the split area less a 45 px strip: with split height 585
            // and column height 500, top = 50 + (585 - 45 - 500) / 2 = 70.
            panelTool.Top = splitContainer.Top + (splitContainer.Height - 45 - panelTool.Height) / 2;
            //
            toolMaster.Top = this.Height - 88 - 5 - 45;
            //
            panelTool.Refresh();
            toolMaster.Refresh();
        }

        private void ChanageLocation_PanelContainer()
        {
            // Leaves 60 px for the tool column and 10 at the right, 954 for a 1024-wide form;
            // height subtracts the 50 px top band, 88 px bottom band and 5 px, giving 585 for
            // height 728.
            int width  = this.Width  - 60 - 10;
            int height = this.Height - 50 - 88 - 5;

            // h is the editor pane height to keep; with the pane open the area grows by 20 px, the
            // same extra that ChangeSplitContainer adds.
            int h = (splitContainer.Panel2Collapsed) ? 0 : splitContainer.Panel2.Height;
            if (!splitContainer.Panel2Collapsed)
            {
                height += 20;
            }

            splitContainer.Size = new Size(width, height);
            //Set Panel2
            if (!splitContainer.Panel2Collapsed)
            {
                // Puts the splitter where Panel2 keeps height h: height 605, h 554 and splitter
                // width 8 give distance 43, and it never drops below Panel1MinSize.
                int isty = height - h - splitContainer.SplitterWidth;
                if (isty < splitContainer.Panel1MinSize) isty = splitContainer.Panel1MinSize;
                splitContainer.SplitterDistance = isty;

                // Controls[0] is the editor form FormShow added; it gets the full width and the
                // kept pane height.
                var form = splitContainer.Panel2.Controls[0] as Form;
                if (form != null)
                {
                    form.Location = new Point(0, 0);
                    form.Size = new Size(width, h);
                    Console.WriteLine(string.Format("form.Size={0}", form.Size));
                }
            }
            splitContainer.Refresh();
            //设置pictureBox大小
            pictureBox.Size = splitContainer.Panel1.ClientSize;
            pictureBox.Refresh();
            //
            if (formLoader != null)
            {
                formLoader.SuspendLayout();
                formLoader.Size = new Size(this.Width - 10 - 6, this.Height - 50 - 90);
                formLoader.ResumeLayout(true);
            }
        }

        private void ChanageLocation_PanelBottom()
        {
            // Keeps 10 px margins; Top = Height - 88 gives 640 at height 728, the designer
            // location. The channel buttons are laid out again because the panel width changed.
            int width  = this.Width - 10 - 10;
            int height = 80;

            panelBottom.Top = this.Height - 88;
            panelBottom.Size = new Size(width, height);

            panelBottom.Refresh();

            ChanageLocation_Button();
        }

        //Event
        private void FormX_MouseEnter(Object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A press on the bare form closes any selector and unchecks the active button; a resize
        /// starts only if the last mouse move found the pointer on an edge or corner.
        /// </summary>
        private void FormX_MouseDown(Object sender, MouseEventArgs e)
        {
            Control_Checked_Clear();
            FormT_Close();
            if (ReSizeAnchor != AnchorStyles.None)
            {
                isResizing = true;
                // Taken in screen coordinates, because a left or top resize moves the form and
                // client coordinates would shift along with it.
                startPoint = System.Windows.Forms.Cursor.Position;
                startRect = new Rectangle(this.Location, this.ClientSize);
            }
        }

        /// <summary>
        /// Two roles: while not resizing it hit-tests the pointer and sets ReSizeAnchor and the
        /// cursor; while resizing it rebuilds the bounds from startRect and the cursor's total
        /// offset.
        /// </summary>
        private void FormX_MouseMove(Object sender, MouseEventArgs e)
        {
            if (!isResizing)
            {
                int border = 5; // 边缘响应范围（单位：像素）
                int cornerSize = 20; // 角落范围（单位：像素）
                // The 20 px corner zones are tested before the 5 px edge bands, so a point such as
                // (3, 3) picks the diagonal Top|Left resize rather than Left.
                int clienWidth  = this.ClientSize.Width;                
                int clienHeight = this.ClientSize.Height;

                // 判断鼠标是否在边缘范围内
                // 四角
                if (e.X < cornerSize && e.Y < cornerSize)
                {
                    ReSizeAnchor = AnchorStyles.Top | AnchorStyles.Left;
                    this.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
                }
                else if (e.X > clienWidth - cornerSize && e.Y > clienHeight - cornerSize)
                {
                    ReSizeAnchor = AnchorStyles.Bottom | AnchorStyles.Right;
                    this.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
                }
                else if (e.X < cornerSize && e.Y > clienHeight - cornerSize)
                {
                    ReSizeAnchor = AnchorStyles.Bottom | AnchorStyles.Left;
                    this.Cursor = System.Windows.Forms.Cursors.SizeNESW; ;
                }
                else if (e.X > clienWidth - cornerSize && e.Y < cornerSize)
                {
                    ReSizeAnchor = AnchorStyles.Top | AnchorStyles.Right;
                    this.Cursor = System.Windows.Forms.Cursors.SizeNESW; ;
                }
             // 左右上下边
                else if (e.X < border)
                {
                    ReSizeAnchor = AnchorStyles.Left;
                    this.Cursor = System.Windows.Forms.Cursors.SizeWE;
                }
                else if (e.X > clienWidth - border)
                {
                    ReSizeAnchor = AnchorStyles.Right;
                    this.Cursor = System.Windows.Forms.Cursors.SizeWE;
                }
                else if (e.Y < border)
                {
                    ReSizeAnchor = AnchorStyles.Top;
                    this.Cursor = System.Windows.Forms.Cursors.SizeNS;
                }
                else if (e.Y > clienHeight - border)
                {
                    ReSizeAnchor = AnchorStyles.Bottom;
                    this.Cursor = System.Windows.Forms.Cursors.SizeNS;
                }
                else
                {
                    // Resets only when the cursor is not already the default, so ordinary moves
                    // over the client area skip the reassignment.
                    if(this.Cursor != Cursors.Default)
                    { 
                        ReSizeAnchor = AnchorStyles.None;
                        this.Cursor = System.Windows.Forms.Cursors.Default;
                    }
                }
            }
            else
            {
                // 计算鼠标移动的距离
                Point movedPosition = System.Windows.Forms.Cursor.Position;
                // Offset since the press, so each move recomputes from the start instead of adding
                // up small steps.
                int deltaX = movedPosition.X - startPoint.X;
                int deltaY = movedPosition.Y - startPoint.Y;

                // 根据方向调整窗体大小
                Rectangle newRect = startRect;
                // Left and top drags move the origin by the same amount the size shrinks, keeping
                // the opposite edge fixed, and clamp at MinimumSize. Example: start x 100, width
                // 1100, deltaX 100 gives 1000 < 1024, so x = 100 + 76 = 176 and width 1024, right
                // edge still at 1200.
                if ((ReSizeAnchor & AnchorStyles.Left) !=0)
                {
                    if (newRect.Width - deltaX >= this.MinimumSize.Width)
                    {
                        newRect.Width -= deltaX;
                        newRect.X += deltaX;
                    }
                    else
                    {
                        newRect.X = (newRect.X) + (newRect.Width - MinimumSize.Width);
                        newRect.Width = this.MinimumSize.Width;
                    }
                }
                if ((ReSizeAnchor & AnchorStyles.Top) != 0)
                {
                    if (newRect.Height - deltaY >= this.MinimumSize.Height)
                    {
                        newRect.Height -= deltaY;
                        newRect.Y += deltaY;
                    }
                    else
                    {
                        newRect.Y = (newRect.Y) + (newRect.Height - MinimumSize.Height);
                        newRect.Height = this.MinimumSize.Height;
                    }
                }
                // Right and bottom drags change only the size; the origin stays put.
                if ((ReSizeAnchor & AnchorStyles.Right) != 0)
                {
                    newRect.Width += deltaX;
                }
                if ((ReSizeAnchor & AnchorStyles.Bottom) != 0)
                {
                    newRect.Height += deltaY;
                }
                // 更新窗体大小和位置
                this.Location = newRect.Location;
                this.Size = newRect.Size;
            }
        }

        /// <summary>
        /// Ends the resize; ReSizeAnchor stays until the next move hit-tests again.
        /// </summary>
        private void FormX_MouseUp(object sender, MouseEventArgs e)
        {
            isResizing = false;
        }

        private void FormX_MouseLeave(object sender, EventArgs e)
        {
                this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Queued with BeginInvoke, so the size change and then the move run later on the form's UI
        /// thread.
        /// </summary>
        private void SmoothResizeAndMove(Form form, Size targetSize, Point targetLocation)
        {
            // 先调整窗体大小
            form.BeginInvoke(new Action(() =>
            {
                // This Graphics is disposed as the using block ends, before the size and location
                // are set.
                using (Graphics g = Graphics.FromHwnd(form.Handle))
                {
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                }

                // 设置窗体大小
                form.Size = targetSize;

                // 移动窗体位置
                form.Location = targetLocation;
            }));
        }


        private void FormX_Resize(Object sender, EventArgs e)
        {
            
        }
        /// <summary>
        /// Each size change, including maximize and restore, runs the manual layout again.
        /// </summary>
        private void FormX_SizeChanged(Object sender, EventArgs e)
        {
            ChangeLocation();
        }

        private void FormX_Enter(Object sender, EventArgs e)
        {
            
        }

        private void FormX_Leave(Object sender, EventArgs e)
        {
            
        }

        private void FormX_GotFoucs(Object sender, EventArgs e)
        {
            
        }

        private void FormX_LostFoucs(Object sender, EventArgs e)
        {
          
        }

        private void FormX_Activated(Object sender, EventArgs e)
        {
            
        }

        private void FormX_Deactivate(Object sender, EventArgs e)
        {

        }

        private void FormX_Load(Object sender, EventArgs e)
        {
            this.Icon = PublicVar.Icon_Big;
            // The first layout: SizeChanged, which places the Master button, has not fired yet.
            ChangeLocation();

            // Forces the first mode switch; because Mode starts at -1, ChanageMode(0) runs in full
            // and builds the Setup tool column, labels and channel buttons.
            ToolSetup__Click(toolSetup_, new EventArgs());
        }

        /// <summary>
        /// Clears the background, then draws a 1 px light grey frame inset 3 px from each side, the
        /// only border the borderless form draws.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // 清除背景
            e.Graphics.Clear(this.BackColor);

            // 绘制边框
            e.Graphics.DrawRectangle(new Pen(Color.FromArgb(230, 230, 230), 1f), new Rectangle(3, 3, this.ClientRectangle.Width - 6, this.ClientRectangle.Height - 6));


            base.OnPaint(e);
        }

        //PanelTitle
        private void PanelTitle_MouseDown(Object sender, MouseEventArgs e)
        {
            // Pressing the title closes any open popup before the drag starts.
            Control_Checked_Clear();
            FormT_Close();

            isMoving   = true;
            // Relative to panelTitle, which moves with the form, so the grab offset stays valid
            // for the whole drag.
            startPoint = e.Location;
        }

        private void PanelTitle_MouseMove(Object sender, MouseEventArgs e)
        {
            // Adds how far the pointer has drifted from the grab point inside the title, so the
            // grabbed spot follows the cursor.
            if (isMoving)
            {
                // 计算窗体移动的偏移量
                this.Location = new Point(this.Location.X + e.Location.X - startPoint.X, this.Location.Y + e.Location.Y - startPoint.Y);
            }
        }

        private void PanelTitle_MouseUp(object sender, MouseEventArgs e)
        {
            isMoving = false;
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }
        
        private void PanelTitle_MouseClick(object sender, MouseEventArgs e)
        {
        }

        private void PanelTitle_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click toggles maximize; the bounds are set to the current screen's working
            // area before maximizing.
            if (WindowState == FormWindowState.Maximized)
            {
                WindowState = FormWindowState.Normal;
                //
                this.Refresh();
            }
            else if(WindowState == FormWindowState.Normal)
            {
                SetMaximizedBounds();
                WindowState = FormWindowState.Maximized;
                //
                this.Refresh();
            }            
        }
        //Menu
        readonly static string[] Menu_Icon    = { "Unit Matcher", "Preset Loader", "Custom Preset Builder", "Preset Bank Builder", "Load Checker", "Firmware Updater", "Utilities", "Options", "Help" };
        /// <summary>
        /// Menu texts are paired with the Delegate_* entries by index in init_Delegate, so changing
        /// one array means changing its partner.
        /// </summary>
        readonly static string[] Menu_Session = { "New", "Load", "Synchronize Zoning Groups", "Save", "Save As", "Optimize Session", "Export w/o measurements" };
        readonly static string[] Menu_Line    = { "OffLine", "OnLine", "Show Mode" };

        /// <summary>
        /// Delegate_Bottom has 13 handlers, one per channel button; Btn06 to Btn09 all lead to the
        /// same routing popup.
        /// </summary>
        private void init_Delegate()
        {
            Delegate_Icon    = new EventHandler[] { Menu_Matcher_Click, Menu_Loader_Click, Menu_Custom_Click, Menu_Bank_Click, Menu_Load_Click, Menu_Firmware_Click, Menu_Utilities_Click, Menu_Options_Click, Menu_Help_Click };
            Delegate_Session = new EventHandler[] { Menu_Session_New_Click, Menu_Session_Load_Click, Menu_Session_Group_Click, Menu_Session_Save_Click, Menu_Session_SaveAs_Click, Menu_Session_Option_Click, Menu_Session_Export_Click };
            Delegate_Line    = new EventHandler[] { Menu_OffLine_Click, Menu_OnLine_Click, Menu_ShowMode_Click };
            Delegate_Bottom  = new EventHandler[] { Btn01_Type_Click,Btn02_Mode_Click,Btn03_IP_Click,Btn04_Preset_Click, Btn05_Input_Click,
                                                    Btn06_Click,Btn07_Click,Btn08_Click,Btn09_Click,Btn10_Click,Btn11_Click,Btn12_Click,Btn13_Status_Click
            };
        }
        //Loader,Scan,Udpate,Matcher
        private void FormLoader_Close()
        {
            // Removes and disposes a previous loader, so only one is attached to the form.
            if (formLoader != null)
            {
                this.Controls.Remove(formLoader);
                formLoader.Dispose(); formLoader = null;
            }
        }
       
        private void Menu_Matcher_Click(Object sender, EventArgs e)
        {
        }

        private void Menu_Loader_Click(Object sender, EventArgs e)
        {
            // The clicked menu item's text is passed to FormLoader; sender must be a
            // ToolStripMenuItem.
            string text = (sender as ToolStripMenuItem).Text;
            //
            string preset = this.PanelCheckS[3].Text.Substring(4);
            //
            FormLoader_Close();
            var loader = new FormLoader(this, 2, text);
            loader.FormClosed        += FormT_FormClosed;
            // LOAD messages from the loader come back through MessageProcess and update the preset
            // button.
            loader.MessageEvent += new UserBaseMsgEvent(MessageProcess);
            loader.Show();
            loader.SetUnitPreset(0, preset);
            loader.BringToFront();
            formLoader = loader;
            // The canvas and tools are hidden while a loader is shown; FormT_FormClosed shows them
            // again when it closes.
            splitContainer.Visible = false;
            panelTool.Visible = false;
        }

        private void Menu_Custom_Click(Object sender, EventArgs e)
        {
            // Same flow as Menu_Loader_Click with argument 3 and no preset.
            string text = (sender as ToolStripMenuItem).Text;
            //
            FormLoader_Close();
            var loader = new FormLoader(this, 3, text);
            loader.FormClosed        += FormT_FormClosed;
            loader.MessageEvent += new UserBaseMsgEvent(MessageProcess);
            loader.Show();
            loader.BringToFront();
            formLoader = loader;
            splitContainer.Visible = false;
            panelTool.Visible = false;
        }

        private void Menu_Bank_Click(Object sender, EventArgs e)
        {
            // Same flow with argument 4 and no preset.
            string text = (sender as ToolStripMenuItem).Text;
            //
            FormLoader_Close();
            var loader = new FormLoader(this, 4, text);
            loader.FormClosed        += FormT_FormClosed;
            loader.MessageEvent += new UserBaseMsgEvent(MessageProcess);
            loader.Show();
            loader.BringToFront();
            formLoader = loader;
            splitContainer.Visible = false;
            panelTool.Visible = false;
        }

        private void Menu_Load_Click(Object sender, EventArgs e)
        {

        }

        private void Menu_Firmware_Click(Object sender, EventArgs e)
        {

        }

        private void Menu_Utilities_Click(Object sender, EventArgs e)
        {

        }

        private void Menu_Options_Click(Object sender, EventArgs e)
        {

        }

        private void Menu_Help_Click(Object sender, EventArgs e)
        {

        }

        private void Menu_Session_New_Click(Object sender, EventArgs e)
        {

        }


        private void Menu_Session_Load_Click(Object sender, EventArgs e)
        {

        }

        private void Menu_Session_Group_Click(Object sender, EventArgs e)
        {

        }
        private void Menu_Session_Save_Click(Object sender, EventArgs e)
        {

        }
        private void Menu_Session_SaveAs_Click(Object sender, EventArgs e)
        {

        }
        private void Menu_Session_Option_Click(Object sender, EventArgs e)
        {

        }

        private void Menu_Session_Export_Click(Object sender, EventArgs e)
        {

        }

        private void Menu_OffLine_Click(Object sender, EventArgs e)
        {

        }

        private void Menu_OnLine_Click(Object sender, EventArgs e)
        {

        }

        private void Menu_ShowMode_Click(Object sender, EventArgs e)
        {

        }

        private void Menu_Log_Click(Object sender, EventArgs e)
        {

        }
        //ContextMenuStrip
        private void Control_Checked_Clear()
        {
            // ControlForce may be a PanelBtn or a PanelBtnImage; whichever cast matches is
            // unchecked, then the field is cleared so a second call does nothing.
            if (ControlForce as PanelBtn != null)
            {
                (ControlForce as PanelBtn).Checked = false;
            }

            if (ControlForce as PanelBtnImage != null)
            {
                (ControlForce as PanelBtnImage).Checked = false;
            }               

            ControlForce = null;
        }

        private void ContextMenuStrip_VisibleChanged(object sender ,EventArgs e)
        {
            // Shared hide handler for menus that set ControlForce; it unchecks the button that
            // opened them.
            Control_Checked_Clear();
        }
        //Title
        private void BtnIcon_Click(Object sender, EventArgs e)
        {
            // Stays checked while its menu is open.
            btnIcon_.Checked = true;

            // The menu origin is the button's bottom-left in form coordinates: title panel
            // location plus button location plus button height.
            var p = new Point(0,0);
            p.Offset(panelTitle.Location);
            p.Offset(btnIcon_.Location);
            p.Offset(0, btnIcon_.Height);
        
            var strip = new ContextMenuStrip();
            for (int i = 0; i < Menu_Icon.Length; i++)
            {
                strip.Items.Add(Menu_Icon[i],null, Delegate_Icon[i]);
            }
            ControlForce = btnIcon_;
            strip.Show(this, p);
            // Attached after Show, so it catches the menu's later hide and unchecks the icon
            // button through ControlForce.
            strip.VisibleChanged += ContextMenuStrip_VisibleChanged;
        }

        /// <summary>
        /// Same placement as the icon menu, but it neither checks the button nor sets ControlForce.
        /// </summary>
        private void BtnSession_Click(Object sender, EventArgs e)
        {
            var p = new Point(0, 0);
            p.Offset(panelTitle.Location);
            p.Offset(btnSession.Location);
            p.Offset(0, btnSession.Height);
            //
            var strip = new ContextMenuStrip();
            for (int i = 0; i < Menu_Session.Length; i++)
            {
                strip.Items.Add(Menu_Session[i],null, Delegate_Session[i]);
            }
            strip.Show(this, p);
        }

        private void BtnOnline__Click(Object sender, EventArgs e)
        {
            var p = new Point(0, 0);
            p.Offset(panelTitle.Location);
            p.Offset(btnOnline_.Location);
            p.Offset(0, btnOnline_.Height);
            //
            var strip = new ContextMenuStrip();
            for (int i = 0; i < Menu_Line.Length; i++)
            {
                strip.Items.Add(Menu_Line[i], null, Delegate_Line[i]);
            }
            strip.Show(this, p);
        }

        private void BtnApp_____Click(Object sender,EventArgs e)
        {
            // Focuses the form and logs its focus state to the console.
            this.Focus();
            Console.WriteLine(string.Format("{0} CanFocus={1} Focused={2}","BtnApp_____Click",this.CanFocus,this.Focused));
        }

        /// <summary>
        /// Run before maximizing, so the borderless window takes the working-area size of the
        /// screen it is on, which leaves out the taskbar.
        /// </summary>
        private void SetMaximizedBounds()
        {
            // 获取当前窗体所在的屏幕
            Screen screen = Screen.FromControl(this);

            // 获取该屏幕的工作区域
            Rectangle workingArea = screen.WorkingArea;

            // 设置窗体最大化时的最大尺寸
            this.MaximizedBounds = new Rectangle(0, 0, workingArea.Width, workingArea.Height);
        }

        private void BtnMin_Click(Object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        private void BtnMax_Click(Object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Maximized)
            {
                // Checked means restored, matching the state set in init_PanelTitle.
                btnMax__.Checked = true;

                WindowState = FormWindowState.Normal;
            }
            else
            {
                SetMaximizedBounds();

                btnMax__.Checked = false;

                WindowState = FormWindowState.Maximized;
            }
            this.Refresh();
        }

        private void BtnClose_Click(Object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The settings are kept on closing, as the style-0 window keeps them.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            PublicVar.Save();
            base.OnFormClosed(e);
        }
        
        

        //Toolbtn
        private void ToolBtn_MouseDown(Object sender, MouseEventArgs e)
        {
            // Shared by title, tool and canvas presses: any press there closes an open selector
            // and unchecks the button that owns it.
            Control_Checked_Clear();
            FormT_Close();
        }

        //PanelTool
        private void ToolAddAmp_Click(Object sender, EventArgs e)
        {
            // Builds a virtual DSP-X device from two files named from PublicVar.Path_Dspx__ and
            // adds it to the canvas. A file whose length differs from the expected area size
            // leaves its buffer null, which still goes to ProductDspx.Create; any exception, such
            // as a missing file, is shown in a message box.
            try
            {
                byte[] area_Schme = null;
                byte[] area_Param = null;
                //Seting
                {
                    string pathScheme = PublicVar.Path_Dspx__ + ".schme";
                    //
                    System.IO.FileStream dataFile;
                    System.IO.BinaryReader binReader;
                    //Scheme
                    dataFile = new System.IO.FileStream(pathScheme, System.IO.FileMode.Open);
                    binReader = new System.IO.BinaryReader(dataFile);
                    //
                    var info = new System.IO.FileInfo(pathScheme);
                    // The length comes from FileInfo; the bytes are read only on an exact match
                    // with DspxSchmeArea.Size.
                    long length = info.Length;
                    //
                    if (length == DspxSchmeArea.Size)
                    {
                        area_Schme = binReader.ReadBytes((int)length);
                    }
                    //
                    binReader.Close(); binReader.Dispose();
                    dataFile.Close() ; dataFile.Dispose();
                }

                {
                    string pathParam = PublicVar.Path_Dspx__ + ".preset";
                    //
                    System.IO.FileStream dataFile;
                    System.IO.BinaryReader binReader;
                    //Param
                    dataFile = new System.IO.FileStream(pathParam, System.IO.FileMode.Open);
                    binReader = new System.IO.BinaryReader(dataFile);
                    //
                    var info = new System.IO.FileInfo(pathParam);
                    long length = info.Length;
                    //
                    if (length == DspxParaArea.Size)
                    {
                        area_Param = binReader.ReadBytes((int)length);
                    }
                    //
                    binReader.Close(); binReader.Dispose();
                    dataFile.Close() ; dataFile.Dispose();
                }

                //Creater
                string text = "DSP-X";
                string nick = "LA4X";
                // Uses the version of the last entry in McuApps.DSPX.
                string vers = McuApps.DSPX[McuApps.DSPX.Count-1].ver;
                //
                string error;//Existed
                var target = ProductDspx.Create(text,nick, area_Schme,area_Param, vers, out error);
                // Create reports problems through error; the device is added only when error is
                // null or empty.
                if (string.IsNullOrEmpty(error))
                {
                    //
                    var entity = new DeviceEntity();
                        entity.Status = DeviceEntityStatus.Virtual;
                        //
                        entity.Target = target;
                        entity.Text = target.TextTwo;
                        //
                    pictureBox.EntityAdd(entity);
                }
                else
                {
                    MessageBoxEx.Show(error);
                }
            }
            catch (Exception ex)
            {

                MessageBoxEx.Show(ex.Message);
            }     
        }

        private void ToolAddP1__Click(Object sender, EventArgs e)
        {
        }

        private void ToolAddGrp_Click(Object sender, EventArgs e)
        {
            // Named from the current GroupBass count, so "Group 0" when that count is 0.
            var target = new GroupPre_and_Out();
                target.Ident = "Group " + GroupBass.Count; ;
            //
            var entity = new DeviceEntity();
            entity.Target = target;
            entity.Text = target.Ident;
            //
            entity.Status = DeviceEntityStatus.Virtual;
            //Add
            pictureBox.EntityAdd(entity);
        }

        private void ToolAddLoc_Click(Object sender, EventArgs e)
        {

        }

        private void ToolDelete_Click(Object sender, EventArgs e)
        {

        }

        private void ToolCopy___Click(Object sender, EventArgs e)
        {

        }

        private void ToolPaste__Click(Object sender, EventArgs e)
        {

        }

        private void ToolSelect_Click(Object sender, EventArgs e)
        {

        }

        private void ToolIdenti_Click(Object sender, EventArgs e)
        {

        }

        private void ToolDsiLoc_Click(Object sender, EventArgs e)
        {

        }

        private void ToolStandb_Click(Object sender, EventArgs e)
        {

        }

        private void ToolM1_____Click(Object sender, EventArgs e)
        {

        }

        private void ToolAutocl_Click(Object sender, EventArgs e)
        {

        }

        private void ToolRTA____Click(Object sender, EventArgs e)
        {

        }

        private void ToolInfo___Click(Object sender, EventArgs e)
        {

        }

        private void ToolMaster_Click(Object sender, EventArgs e)
        {

        }

        //PanelBottom
        private void PanelBottom_MouseDown(Object sender, MouseEventArgs e)
        {
            Control_Checked_Clear();
            FormT_Close();
        }

        /// <summary>
        /// Puts a translucent 100×100 panel on the canvas 150 px (its height plus 50) above the
        /// point given by the bottom panel's and the active button's locations; ControlForce must
        /// be set first.
        /// </summary>
        private void Btn01_Click_Control(Object sender, EventArgs e)
        {
            var us = new UserControl();
                us.BackColor = Color.FromArgb(128, 64, 64, 64);
                us.Size = new Size(100, 100);
            var p = new Point(0, 0);
                p.Offset(panelBottom.Location);
                p.Offset(ControlForce.Location);
                p.Offset(0, -us.Height-50);
            //
            us.Location = p;
            this.pictureBox.Controls.Add(us);
            us.BringToFront();

            us.Click += Menu_Type_Click;
        }

        /// <summary>
        /// The strip's Height is read after a first Show, and the second Show places it with its
        /// bottom edge at the button's top.
        /// </summary>
        private void Btn01_Click_Menu(Object sender, EventArgs e)
        {
            ControlForce = sender as Control;
            //Form ContextMenu
            var strip = new ContextMenuStrip();
            strip.Items.Add("LA4X", null,Menu_Type_Click);
            strip.Items.Add("LA12X",null, Menu_Type_Click);
            strip.Show();
            //Location
            var p = new Point(0,0);
            p.Offset(panelBottom.Location);
            p.Offset(ControlForce.Location);
            p.Offset(0,-strip.Height);
            //Show
            strip.Show(this,p);
            //VisibleChanged
            strip.VisibleChanged += ContextMenuStrip_VisibleChanged;
        }

        private void Menu_Type_Click(Object sender, EventArgs e)
        {
            Console.WriteLine((sender as ToolStripItem).Text);
        }
        
        private void Menu_Routing_Click(Object sender, EventArgs e)
        {
            Console.WriteLine((sender as ToolStripItem).Text);
        }

        /// <summary>
        /// Shared close handler for selectors and loaders; it always drops formSelector and
        /// unchecks the active button, and only a closing FormLoader brings back the canvas and
        /// tool column.
        /// </summary>
        private void FormT_FormClosed(Object sender, FormClosedEventArgs e)
        {
            formSelector = null;
            Control_Checked_Clear();
            //Handle By Mine
            if (sender is FormLoader)
            {
                splitContainer.Visible = true;
                panelTool.Visible = true;
            }
        }

        /// <summary>
        /// Disposes the open selector, if any, and clears the field; most presses outside the
        /// selector call this.
        /// </summary>
        private void FormT_Close()
        {
            if (formSelector != null)
            {
                formSelector.Dispose();
                formSelector = null;
            }
        }

        private void BottomBtn_MouseDown(Object sender, MouseEventArgs e)
        {
            // A press on a different button unchecks the one active before.
            if (ControlForce != sender) Control_Checked_Clear();
            //
            if (formSelector != null && (formSelector as FormSelector).Chan != (sender as PanelBtn).Chan)
            { 
                // A selector for another channel is closed and nulled, so the click handler, which
                // only creates a selector while formSelector is null, can open one for this
                // button.
                formSelector.Close();		
                formSelector = null;
            }
        }

        private void BottomBtn_LostFocus(Object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Toggle: once the button is checked it opens a selector for its channel anchored at the
        /// middle of the button's top edge; once unchecked it disposes the selector. Picks arrive
        /// in BtnType_Click.
        /// </summary>
        private void Btn01_Type_Click(Object sender, EventArgs e)
        {
            if ((sender as PanelBtn).Checked)
            {
                ControlForce = sender as Control;
                //
                if (formSelector == null)
                {
                    // Anchor point in form coordinates: bottom panel location plus button location
                    // plus half the button width.
                    var p = new Point(0, 0);
                        p.Offset(panelBottom.Location);
                        p.Offset(ControlForce.Location);
                        p.Offset(ControlForce.Width/2, 0);
                    //
                    FormSelector form = new FormSelector(this,p, (sender as PanelBtn).Chan);
                    form.FormClosed += FormT_FormClosed;
                    form.BtnClick   += BtnType_Click;
                    // Starts the selector from the button's current type text.
                    form.SetType((sender as PanelBtn).Text);
                    form.Show();
                    form.BringToFront();
                    formSelector = form;
                }
            }
            else
            {
                formSelector.Dispose();
                formSelector = null;
                ControlForce = null;
            }
        }

        /// <summary>
        /// Same popup as Btn01_Type_Click, without a pick handler or starting value.
        /// </summary>
        private void Btn02_Mode_Click(Object sender, EventArgs e)
        {
            if ((sender as PanelBtn).Checked)
            {
                ControlForce = sender as Control;
                //
                if (formSelector == null)
                {
                    var p = new Point(0, 0);
                    p.Offset(panelBottom.Location);
                    p.Offset(ControlForce.Location);
                    p.Offset(ControlForce.Width / 2, 0);
                    //
                    FormSelector form = new FormSelector(this,p, (sender as PanelBtn).Chan);
                    form.FormClosed += FormT_FormClosed;
                    form.Show();
                    form.BringToFront();
                    formSelector = form;
                }
            }
            else
            {
                formSelector.Dispose();
                formSelector = null;
                ControlForce = null;
            }
        }

        /// <summary>
        /// Picks arrive in BtnIP_Click; unchecking closes rather than disposes, which raises
        /// FormT_FormClosed.
        /// </summary>
        private void Btn03_IP_Click(Object sender, EventArgs e)
        {
            if ((sender as PanelBtn).Checked)
            {
                ControlForce = sender as Control;
                //
                if (formSelector == null)
                {
                    var p = new Point(0, 0);
                    p.Offset(panelBottom.Location);
                    p.Offset(ControlForce.Location);
                    p.Offset(ControlForce.Width / 2, 0);
                    //
                    FormSelector form = new FormSelector(this,p, (sender as PanelBtn).Chan);
                    form.FormClosed += FormT_FormClosed;
                    form.BtnClick   += BtnIP_Click;
                    form.Show();
                    form.BringToFront();
                    formSelector = form;
                }
            }
            else
            {
                formSelector.Close();
                formSelector = null;
                ControlForce = null;
            }
        }

        private void Btn04_Preset_Click(Object sender, EventArgs e)
        {
            var btn = (sender as PanelBtn);
            if (btn.Checked)
            {
                ControlForce = sender as Control;
                //preset 001:Sexy Beast
                if (formSelector == null)
                {
                    // Button text without its prefix: "001:SB18_60" gives "SB18_60".
                    string text = btn.Text.Substring(4);
                    //Location
                    var p = new Point(0, 0);
                        p.Offset(panelBottom.Location);
                        p.Offset(ControlForce.Location);
                        p.Offset(ControlForce.Width / 2, 0);
                    //
                    FormSelector form = new FormSelector(this,p, (sender as PanelBtn).Chan);
                    form.FormClosed += FormT_FormClosed;
                    // Preset picks come back as messages to MessageProcess, not through BtnClick.
                    form.MessageEvent += new UserBaseMsgEvent(MessageProcess);
                    {
                        form.Chan = btn.Chan;//HackMany
                    }
                    form.Show();
                    // SetPreset is called after Show.
                    form.SetPreset(text);
                    form.BringToFront();
                    //
                    formSelector = form;
                }
            }
            else
            {
                formSelector.Close();
                formSelector = null;
                ControlForce = null;
            }
        }

        /// <summary>
        /// Only records or clears the active button; no selector is opened.
        /// </summary>
        private void Btn05_Input_Click(Object sender, EventArgs e)
        {
            if ((sender as PanelBtn).Checked)
            {
                ControlForce = sender as Control;

            }
            else
            {
                formSelector = null;
                ControlForce = null;
            }
        }

        /// <summary>
        /// Shared by buttons 6 to 9; the selector carries the pressed button's channel, which the
        /// two-argument overload uses to find the button to rewrite.
        /// </summary>
        private void BtnRouting_Click(object sender)
        {
            if ((sender as PanelBtn).Checked)
            {
                ControlForce = sender as Control;
                //
                if (formSelector == null)
                {
                    var p = new Point(0,0);
                    p.Offset(panelBottom.Location);
                    p.Offset(ControlForce.Location);
                    p.Offset(ControlForce.Width / 2, 0);
                    //
                    FormSelector form = new FormSelector(this,p, (sender as PanelBtn).Chan);
                    form.FormClosed += FormT_FormClosed;
                    // Binds the two-argument BtnRouting_Click overload, the one whose parameters
                    // fit the event.
                    form.BtnClick   += BtnRouting_Click;
                    form.Show();
                    form.BringToFront();
                    formSelector = form;
                }
            }
            else
            {
                formSelector.Dispose();
                formSelector = null;
                ControlForce = null;
            }
        }

        private void Btn06_Click(Object sender, EventArgs e)
        {
            BtnRouting_Click(sender);
        }
        
        private void Btn07_Click(Object sender, EventArgs e)
        {
            BtnRouting_Click(sender);
        }

        private void Btn08_Click(Object sender, EventArgs e)
        {
            BtnRouting_Click(sender);
        }

        private void Btn09_Click(Object sender, EventArgs e)
        {
            BtnRouting_Click(sender);
        }

        /// <summary>
        /// Buttons 10 to 12 never stay checked; a click only clears the check.
        /// </summary>
        private void Btn10_Click(Object sender, EventArgs e)
        {
            (sender as PanelBtn).Checked = false;
        }

        private void Btn11_Click(Object sender, EventArgs e)
        {
            (sender as PanelBtn).Checked = false;
        }

        private void Btn12_Click(Object sender, EventArgs e)
        {
            (sender as PanelBtn).Checked = false;
        }

        /// <summary>
        /// Same popup pattern as Btn02_Mode_Click.
        /// </summary>
        private void Btn13_Status_Click(Object sender, EventArgs e)
        {
            if ((sender as PanelBtn).Checked)
            {
                ControlForce = sender as Control;
                //
                if (formSelector == null)
                {
                    var p = new Point(0, 0);
                    p.Offset(panelBottom.Location);
                    p.Offset(ControlForce.Location);
                    p.Offset(ControlForce.Width / 2, 0);
                    //
                    FormSelector form = new FormSelector(this,p, (sender as PanelBtn).Chan);
                    form.FormClosed += FormT_FormClosed;
                    form.Show();
                    form.BringToFront();
                    formSelector = form;
                }
            }
            else
            {
                formSelector.Dispose();
                formSelector = null;
                ControlForce = null;
            }
        }

        /// <summary>
        /// sender is the button clicked in the selector; its text becomes the type button's text.
        /// </summary>
        private void BtnType_Click(Object sender, EventArgs e)
        {
            PanelCheckS[0].Text = (sender as PanelBtn).Text;
            PanelCheckS[0].Refresh();
        }

        /// <summary>
        /// The chosen button's Chan number, not its text, becomes the IP button's text.
        /// </summary>
        private void BtnIP_Click(Object sender, EventArgs e)
        {
            PanelCheckS[2].Text = (sender as PanelBtn).Chan.ToString();
            PanelCheckS[2].Refresh();
        }

        /// <summary>
        /// Keeps the four-character prefix and appends the pick: "001:SB18_60" with pick "X" gives
        /// "001:X".
        /// </summary>
        private void BtnPreset_Click(Object sender, EventArgs e)
        {
            //001:Sexy Beast
            PanelCheckS[3].Text = PanelCheckS[3].Text.Substring(0, 4) + (sender as PanelBtn).Text;
            PanelCheckS[3].Refresh();
        }

        private void BtnRouting_Click(Object sender, EventArgs e)
        {
            // The selector's channel, 6 to 9 for routing, gives index 5 to 8; the button keeps its
            // first three characters, "SB_" from "SB_A", and gains the sample chosen by the
            // clicked button's Chan.
            int i = (formSelector as FormSelector).Chan - 1;
            PanelCheckS[i].Text = PanelCheckS[i].Text.Substring(0,3) + FormSelector.RoutingSample[(sender as PanelBtn).Chan];
            PanelCheckS[i].Refresh();
        }

        /// <summary>
        /// Adds or removes all channel buttons as one block, only on a real state change, then
        /// refreshes the mode switches and panel either way.
        /// </summary>
        private void ChanageButton(bool En)
        {
            if (En == true && PanelBottom_ButtonEnable == false)
            {
                PanelBottom_ButtonEnable = true;
                //
                panelBottom.Controls.AddRange(PanelCheckS.ToArray());
                //
                ChanageLocation_Button();
            }
            else if (En == false && PanelBottom_ButtonEnable == true)
            {
                // Removing them one by one leaves PanelCheckS intact for the next enable.
                foreach (var btn in this.PanelCheckS)
                {
                    this.panelBottom.Controls.Remove(btn);
                }
                PanelBottom_ButtonEnable = false;
            }
            //Others
            toolSetup_.Refresh();
            toolTuning.Refresh();
            toolLive__.Refresh();
            panelBottom.Refresh();
        }

        /// <summary>
        /// Scales the 13 designed widths, which sum to 792, across the panel width left after a 200
        /// px label area and 12 px of border. At width 1004 the ratio is (1004 - 212) / 792 = 1.0,
        /// so widths stay as designed and the row ends at 992; at 1300 the ratio is about 1.374 and
        /// a 72 px button becomes 99.
        /// </summary>
        private void ChanageLocation_Button()
        {
            if (!PanelBottom_ButtonEnable)
            {
                return;
            }

            int width = panelBottom.Width;
            int left = 200;
            //control border left+right
            int comp = 12;

            double rotio = (width-left-comp) / 792.0;

            for (int i = 0; i < PanelCheckS.Count; i++)
            {
                // Adding 0.5 before truncation rounds to nearest; left adds up the rounded widths,
                // so the row can end a few pixels away from the exact scaled total.
                width = (int)(PanelBottom_ButtonWidth[i] * rotio + 0.5);

                PanelCheckS[i].Width = width;
                PanelCheckS[i].Left  = left;
                PanelCheckS[i].Refresh();

                left += width;
            }
        }

        /// <summary>
        /// Mode 0 (Setup) shows the editing tools, 1 (Tuning) keeps only copy and paste of those,
        /// and 2 (Live) adds RTA; Info always shows, M1 and Autoclimate never.
        /// </summary>
        private void PanelTool_Visible(int mode)
        {
            //Setup_Tuning 
            toolAddAmp.Visible = (mode == 0);
            toolAddP1_.Visible = (mode == 0);
            toolAddGrp.Visible = (mode == 0);
            toolAddLoc.Visible = (mode == 0);
            toolDelete.Visible = (mode == 0);

            toolCopy__.Visible = (mode == 0 || mode == 1);
            toolPaste_.Visible = (mode == 0 || mode == 1);

            toolSelect.Visible = (mode == 0);
            toolIdenti.Visible = (mode == 0);
            toolDsiLoc.Visible = (mode == 0);
            toolStandb.Visible = (mode == 0);

            toolM1____.Visible = (false);
            toolAutocl.Visible = (false);

            toolRTA___.Visible = (mode == 2);

            toolInfo__.Visible = (true);
        }

        /// <summary>
        /// Sums the heights of visible tool buttons only, so the column shrinks to its content and
        /// can be recentred.
        /// </summary>
        private int GetPanelTool_Height()
        {
            int height = 0;
            foreach (Control item in panelTool.Controls)
            {
                if (item.Visible == true)
                {
                    height += item.Height;
                }
            }
            return height;
        }

        /// <summary>
        /// Bottom panel labels per mode, given to panelBottom.Text by ChanageMode.
        /// </summary>
        private readonly string[] LabelTextasSetup  = { "Type", "Mode", "IP", "Preset/CFG", "InputMode", "Output", "Routing", "Family", "PresetVersion", "Firmware", "Status" };
        private readonly string[] LabelTextasTuning = { "Preset/CFG", "Input", "Mute", "Polarity", "Autofilter", "Contour EQ", "Resources", "Status" };
        private readonly string[] LabelTextasLive   = { "Preset/CFG", "Input", "Output", "Mute", "Unit Temperature", "Mains Voltage", "Status"};
        //0=LA12X   ,1=NORMAL,2=IP
        //3=001:SB18,4=4Chan.,5=Routing
        private readonly string[] PanelBottom_ButtonText = { "LA12X", "NORMAL", "4", "001:SB18_60", "ANALOG\nANALOG", "SB_A", "SB_A", "SB_A", "SB_A", "SB18", "6.12", "---","Virtual" };
        /// <summary>
        /// Same order as the texts; the sum, 792, is the divisor in ChanageLocation_Button.
        /// </summary>
        private int[]             PanelBottom_ButtonWidth = {     72,      72,   72,            72,              72,   36,   36,   36,    36,    72,     72,   72,     72 };

        /// <summary>
        /// Current mode; -1 until the first ChanageMode, so that first call is never skipped as a
        /// repeat.
        /// </summary>
        private int Mode = -1;
        private object LockObject = new object();
        //Setup,Tuning,Live
        private void ChanageMode(int mode)
        {
            // Same mode again: nothing to do.
            if (Mode==mode)
            {
                return;
            }
            //Clear
            this.pictureBox.Mode(Mode, false);

            // The canvas has already been told to leave the old mode before Mode is overwritten;
            // on the first call that old value is -1.
            Mode = mode;
            //
            toolSetup_.Checked = (mode == 0);
            toolTuning.Checked = (mode == 1);
            toolLive__.Checked = (mode == 2);
            //
            panelTool.SuspendLayout();
            // The column height follows the visible buttons and is recentred with the same formula
            // as ChanageLocation_PanelTool.
            PanelTool_Visible(mode);
            panelTool.Height = GetPanelTool_Height();
            panelTool.Top = splitContainer.Top + (splitContainer.Height - 45 - panelTool.Height) / 2;
            panelTool.ResumeLayout(true);

            //
            pictureBox.Mode(mode,true);
            // A mode change collapses the editor pane but keeps the editor form; FormShow reopens
            // the pane and reuses it.
            splitContainer.Panel1Collapsed = false;
            splitContainer.Panel2Collapsed = true;
            ChanageLocation_PanelContainer();//ChanageFormLocation
            if (mode == 0)
            {
                panelBottom.Text = LabelTextasSetup;
            }
            if (mode == 1)
            { 
                panelBottom.Text = LabelTextasTuning;      
            }
            if (mode == 2)
            {
                panelBottom.Text = LabelTextasLive;
            }

            //Tunning ContourEQ,resources
            if (mode == 1) 
            { 
                // Only in Tuning is panelBottom.Value set, to 3.
                panelBottom.Value = 3; 
            }

            // The channel buttons are present only in Setup.
            ChanageButton(mode == 0);
        }

        private void ToolSetup__Click(Object sender, EventArgs e)
        {
                this.ChanageMode(0);
        }
        
        private void ToolTuning_Click(Object sender, EventArgs e)
        {
                this.ChanageMode(1);
        }
        
        private void ToolLive___Click(Object sender, EventArgs e)
        {
                this.ChanageMode(2);
        }

        /// <summary>
        /// Opens the editor pane with the area 20 px taller and keeps the splitter between
        /// Panel1MinSize and the lowest position that still leaves Panel2MinSize: at height 728, hi
        /// is 605 and the splitter stays between 20 and 605 - 562 = 43. The upper limit is applied
        /// last, so it wins if the two cross.
        /// </summary>
        private void ChangeSplitContainer()
        {
            int hi = this.Height - 50 - 88 - 5 + 20;
            //限制
            splitContainer.Height = hi;
            splitContainer.Panel2Collapsed = false;

            int a = splitContainer.Panel1MinSize;
            int b = hi - (splitContainer.Panel2MinSize + splitContainer.SplitterWidth);
            int c = splitContainer.SplitterDistance;
            //
            if (c < a)
            {
                c = a;
            }
            if (c > b)
            {
                c = b;
            }
            // Writes back only when clamping changed the value.
            if (c != splitContainer.SplitterDistance)
            {
                splitContainer.SplitterDistance = c;
            }
        }

        /// <summary>
        /// The single embedded editor: created by the first FormShow, reused while it exists,
        /// disposed by FormHide.
        /// </summary>
        FormDSPX form = null;
        /// <summary>
        /// Handles two target kinds, a ProductDspBase device and a group whose outPara is set;
        /// anything else is ignored. The first call opens the pane and builds the editor at the
        /// pane's size; later calls reopen the pane if a mode change collapsed it, fit the editor
        /// to it and swap in the new device or group.
        /// </summary>
        private void FormShow(DeviceEntity entity)
        {
            int width = this.Width;

            if (entity.Target is ProductDspBase product)
            {
                if (form == null)
                {

                    // Timing trace around the editor's creation.
                    var datetime = DateTime.Now;
                    Console.WriteLine(string.Format("{0} {1}{2}","FormShow",datetime.ToString("hh:mm:ss."),datetime.Millisecond));

                    //
                    ChangeSplitContainer();
                    //
                    int wi = splitContainer.Width;
                    // Panel2's height after ChangeSplitContainer becomes the editor's first
                    // height.
                    int hi = splitContainer.Panel2.Height;
                    //
                    form = new FormDSPX(ref product, new Size(wi, hi), false);
                    //
                    form.Parent      = splitContainer.Panel2;
                    form.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                    form.MessageEvent += new UserBaseMsgEvent(MessageProcess);
                    splitContainer.Panel2.Controls.Add(form);
                    form.Show();

                    datetime = DateTime.Now;
                    Console.WriteLine(string.Format("{0} {1}{2}", "FormShow",datetime.ToString("hh:mm:ss."),datetime.Millisecond));
                }
                else
                {
                    //
                    if (splitContainer.Panel2Collapsed)
                    {
                        ChangeSplitContainer();
                        
                        if(form.Size != splitContainer.Panel2.Size)
                        {
                            form.Size = splitContainer.Panel2.Size;
                        }
                        form.SetEntity(product);
                        
                    }
                    else
                    {
                        form.SetEntity(product);
                    }
                }
            }
            else if (entity.Target is GroupPre_and_Out group && group.outPara != null)
            {
                if (form == null)
                {
                    //
                    ChangeSplitContainer();
                    //
                    int wi = splitContainer.Width;
                    int hi = splitContainer.Panel2.Height;
                    //
                    form = new FormDSPX(ref group, new Size(wi, hi), false);
                    //
                    form.Parent = splitContainer.Panel2;
                    form.Location = new Point(0, 0);
                    form.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                    form.MessageEvent += new UserBaseMsgEvent(MessageProcess);
                    splitContainer.Panel2.Controls.Add(form);
                    form.Show();

                    Console.WriteLine(string.Format("splitContainer.SplitterDistance={0}",splitContainer.SplitterDistance));
                }
                else
                {
                    //
                    if (splitContainer.Panel2Collapsed)
                    {
                        ChangeSplitContainer();
                        if (form.Size != splitContainer.Panel2.Size)
                        {
                            form.Size = splitContainer.Panel2.Size;
                        }
                        form.SetGroup(group);
                    }
                    else
                    {
                        form.SetGroup(group);
                    }
                }
            }
        }

        /// <summary>
        /// Collapses the pane, returns the split area to its height without the extra 20 px, and
        /// disposes the editor so the next FormShow builds a new one.
        /// </summary>
        private void FormHide()
        {
            splitContainer.Panel2Collapsed = true;
            splitContainer.Height = this.Height - 50 - 88 - 5 + 0;

            if (form != null)
            {
                splitContainer.Panel2.Controls.Remove(form);
                form.Dispose();
                form = null;
            }
        }

        /// <summary>
        /// Keeps an embedded editor form filling Panel2 when the splitter is dragged.
        /// </summary>
        private void SplitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (splitContainer.Panel2.Controls.Count > 0)
            {
                var f = splitContainer.Panel2.Controls[0] as Form;
                if (f != null)
                {
                    f.Size = splitContainer.Panel2.Size;
                }
            }
        }

        /// <summary>
        /// Disposes the designer components before the base Form disposes itself and its child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout for a 1024×728 client area: title at (10, 8), tool column at (8, 50),
        /// split area at (60, 50) with Panel2 fixed and at least 554 high, bottom panel at (10,
        /// 640). The ChangeLocation methods give the same numbers at that size, so a change on one
        /// side needs the matching change on the other.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFormB));
            panelTitle = new System.Windows.Forms.Panel();
            panelTool = new System.Windows.Forms.FlowLayoutPanel();
            pictureBox = new PictureBoxWorkB();
            splitContainer = new System.Windows.Forms.SplitContainer();
            panelBottom = new SyveTro.PanelBottom();
            ((System.ComponentModel.ISupportInitialize)pictureBox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitContainer).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.SuspendLayout();
            SuspendLayout();
            // 
            // panelTitle
            // 
            panelTitle.Location = new Point(10, 8);
            panelTitle.Name = "panelTitle";
            panelTitle.Size = new Size(1004, 32);
            panelTitle.TabIndex = 0;
            panelTitle.MouseClick += PanelTitle_MouseClick;
            panelTitle.MouseDoubleClick += PanelTitle_MouseDoubleClick;
            panelTitle.MouseDown += PanelTitle_MouseDown;
            panelTitle.MouseMove += PanelTitle_MouseMove;
            panelTitle.MouseUp += PanelTitle_MouseUp;

            // 
            // panelTool
            // 
            panelTool.Anchor = AnchorStyles.Left;
            panelTool.FlowDirection = FlowDirection.TopDown;
            panelTool.Font = new Font("微软雅黑", 7.5F, FontStyle.Regular, GraphicsUnit.Point, 134);
            panelTool.Location = new Point(8, 50);
            panelTool.Margin = new Padding(0);
            panelTool.Name = "panelTool";
            panelTool.Size = new Size(47, 570);
            panelTool.TabIndex = 2;
            // 
            // pictureBox
            // 
            pictureBox.BackColor = Color.FromArgb(204, 204, 204);
            pictureBox.BackgroundImage = (Image)resources.GetObject("pictureBox.BackgroundImage");
            pictureBox.Dock = DockStyle.Fill;
            pictureBox.Image = (Image)resources.GetObject("pictureBox.Image");
            pictureBox.Location = new Point(0, 0);
            pictureBox.Name = "pictureBox";
            pictureBox.Size = new Size(954, 21);
            pictureBox.TabIndex = 3;
            pictureBox.TabStop = false;
            // 
            // splitContainer
            // 
            splitContainer.FixedPanel = FixedPanel.Panel2;
            splitContainer.Location = new Point(60, 50);
            splitContainer.Margin = new Padding(0);
            splitContainer.Name = "splitContainer";
            splitContainer.Orientation = Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            splitContainer.Panel1.Controls.Add(pictureBox);
            splitContainer.Panel1MinSize = 20;
            splitContainer.Panel2MinSize = 554;
            splitContainer.Size = new Size(954, 585);
            splitContainer.SplitterDistance = 21;
            splitContainer.SplitterWidth = 8;
            splitContainer.TabIndex = 4;
            splitContainer.SplitterMoved += SplitContainer_SplitterMoved;
            // 
            // panelBottom
            // 
            panelBottom.Location = new Point(10, 640);
            panelBottom.Name = "panelBottom";
            panelBottom.Size = new Size(1004, 80);
            panelBottom.TabIndex = 5;
            // 
            // AutoScaleDimensions
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.FromArgb(252, 252, 252);
            ClientSize = new Size(1024, 728);
            Controls.Add(panelBottom);
            Controls.Add(splitContainer);
            Controls.Add(panelTool);
            Controls.Add(panelTitle);
            FormBorderStyle = FormBorderStyle.None;
            Name = "MainFormB";
            Text = "FormX";
            Load += FormX_Load;
            SizeChanged += FormX_SizeChanged;
            MouseDown += FormX_MouseDown;
            MouseEnter += FormX_MouseEnter;
            MouseLeave += FormX_MouseLeave;
            MouseMove += FormX_MouseMove;
            MouseUp += FormX_MouseUp;
            Resize += FormX_Resize;
            ((System.ComponentModel.ISupportInitialize)pictureBox).EndInit();
            splitContainer.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer).EndInit();
            splitContainer.ResumeLayout(false);
            ResumeLayout(false);

        }
    }
}
