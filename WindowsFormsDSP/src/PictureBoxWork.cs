/*
 * A PictureBox subclass that lays device and group tiles out on a column-major grid and paints
 * them into two bitmaps: an opaque background holding every tile, and a transparent overlay for
 * the selection frame and drag previews. A mouse press records the start point and chooses between
 * frame selection and tile moving; MouseClickUser then completes the gesture, resets MoveStatus
 * and EntityMouse, and redraws. When a single group or ProductCCnD tile is selected,
 * GroupSelectChan switches the drawing to per-tile channel boxes. Their colours come from the
 * EnabFlag, ChanFlag and OccupyFlag masks, which the UpdataEnabChan overloads recompute. Clicking
 * a box binds or unbinds that channel, either in the selected group's link list or in the alisArea
 * link tables, and changed table entries are written out through Communication.PackCCnD. Most
 * state changes end in ReDraw, which moves itself onto the UI thread first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Tiles sit in slots EntityW+EntityPad = 160 px wide and EntityH+EntityPad = 50 px tall,
    /// counted down each column first. Row r and column c give the order index c*CountRow+r, which
    /// ordering, range selection and placement all use.
    /// </summary>
    public class PictureBoxWork : PictureBox
    {
        /// <summary>
        /// Same shape as MouseEventHandler, but the sender passed is a DeviceEntity (or null)
        /// rather than this control.
        /// </summary>
        public delegate void MouseHandler(object sender, MouseEventArgs e);

        /// <summary>
        /// Raised by MouseClickUser with the tile under the release point on a right click. It is
        /// also raised on every left click with EntityMouse, which is null when the press began on
        /// empty space.
        /// </summary>
        public MouseHandler UserRightClick;
        /// <summary>
        /// Raised from EntityDoubleClick with the double-clicked tile as sender, only after any
        /// conflicting open forms have been closed with the user's consent.
        /// </summary>
        public MouseHandler UserDoubleClick;

        /// <summary>
        /// Set false by each press and true once MouseClickUser or OnMouseDoubleClick has handled
        /// the press. OnMouseUp completes the gesture itself only while this is still false.
        /// </summary>
        protected bool ClickFinished = false;
        protected bool EnterMove = false;

        /// <summary>
        /// Static, so every instance shares the same grid. A tile's rectangle is drawn one pixel
        /// smaller than these sizes (149 x 39), see EntitySetLocation.
        /// </summary>
        protected static int EntityW = 150;                                    //设备的宽度       
        protected static int EntityH = 40;                                     //设备的高度
        protected static int EntityPad = 10;                                   //设备的间隔
        /// <summary>
        /// Number of whole rows that fit in Height. It is the stride of the column-major index and
        /// the bound checked by EntityMove, and it is recomputed on every resize.
        /// </summary>
        protected int CountRow;                                             //多行，行数
        protected int CountCol;                                             //多列，列数

        /// <summary>
        /// Indexed by (int)entity.Status to colour the status bar when channel boxes are not shown.
        /// Status values above 4 get no bar.
        /// </summary>
        protected static Color[] Colors = new Color[] { Color.Black, Color.DimGray, Color.Red, Color.LimeGreen, Color.DarkViolet };

        /// <summary>
        /// Drawn, hit-tested and searched in list order. After a move it is re-sorted column-major,
        /// and EntityAdd reads its last element to find the next slot.
        /// </summary>
        protected List<DeviceEntity> listBtn = new List<DeviceEntity>();       //设备集合

        /// <summary>
        /// Assigned as BackgroundImage and reused across redraws while its size matches the
        /// control.
        /// </summary>
        protected Bitmap BackImage;                                      //设备背景图
        /// <summary>
        /// Assigned as Image, so it is painted over the background. It is cleared to transparent on
        /// every redraw.
        /// </summary>
        protected Bitmap MidlImage;                                      //设备现场图，框选框显示

        /// <summary>
        /// True while a single group or ProductCCnD tile is selected. It makes DrawEntity paint
        /// channel boxes instead of status bars, and turns an unmodified click in OnceSelect into a
        /// channel bind or unbind.
        /// </summary>
        public bool GroupSelectChan = false;                                        //按选择分组

        /// <summary>
        /// Set by each left press to MoveFrame (empty space) or MoveEntity (on a tile). It is put
        /// back to None when the gesture finishes.
        /// </summary>
        protected MoveStatus MoveStatus;                                //手册移动状态
        /// <summary>
        /// PointStar is the press point and PointStop the latest cursor position. Equal values at
        /// release mean a click without movement, and their difference is the drag offset used for
        /// the previews.
        /// </summary>
        protected Point PointStar;                                      //手册按下位置
        protected Point PointStop;                                      //手册弹起位置

        /// <summary>
        /// Tile under the current left press. It is cleared at the end of each finished gesture.
        /// </summary>
        private DeviceEntity EntityMouse;
        /// <summary>
        /// Anchor for Shift range selection. It is set by plain clicks and by channel clicks, and
        /// is never cleared.
        /// </summary>
        private DeviceEntity EntityLast;

        /// <summary>
        /// Inline rename box. It is created once on first use, added as a child control, then moved
        /// and reused for later renames.
        /// </summary>
        private TextBox TextBox;

        /// <summary>
        /// The counts use whatever size the control has when constructed. OnResize recomputes them
        /// whenever Size changes, including when EntityAdd widens the control.
        /// </summary>
        public PictureBoxWork()
        {
            CountRow = Height / (EntityH + EntityPad);
            CountCol = Width / (EntityW + EntityPad);
        }

        protected delegate void DelegateReDraw();

        /// <summary>
        /// Repaints both layers from listBtn and the current gesture state. It can be called from
        /// any thread, because it re-enters itself through Invoke on the UI thread.
        /// </summary>
        public void ReDraw()
        {
            // Invoke is synchronous, so a background caller such as EntityDel() returns only after
            // the redraw finished.
            if (InvokeRequired)
            {
                DelegateReDraw dele = new DelegateReDraw(ReDraw);
                Invoke(dele);
                return;
            }
            // The bitmap is recreated only when the control size changed. Otherwise the same
            // bitmap is cleared and drawn again.
            if (BackImage != null && BackImage.Size != Size)
            {
                BackImage.Dispose();
                BackImage = null;
            }
            if (BackImage == null)
                BackImage = new Bitmap(Width, Height);

            Pen pen;
            Graphics grap = Graphics.FromImage(BackImage);
            grap.SmoothingMode = SmoothingMode.HighSpeed;
            grap.Clear(BackColor);
            // Every tile is drawn opaque (back = true) at its stored position, in list order.
            if (listBtn != null && listBtn.Count > 0)
            {
                for (int i = 0; i < listBtn.Count; i++)
                {
                    DrawEntity(listBtn[i], grap, true);
                }
            }
            // The old background image is disposed only after it has been replaced. Once BackImage
            // is installed this branch is skipped, and the cleared and redrawn bitmap is shown by
            // the Refresh below.
            if (BackgroundImage != BackImage)
            {
                Image image = BackgroundImage;
                BackgroundImage = BackImage;
                if (image != null)
                {
                    image.Dispose();
                    image = null;
                }
            }

            if (MidlImage != null && MidlImage.Size != Size)
            {
                MidlImage.Dispose();
                MidlImage = null;
            }
            if (MidlImage == null)
                MidlImage = new Bitmap(Width, Height);

            // The overlay is cleared to transparent, so only the frame or the dragged tiles cover
            // the background.
            Graphics midl = Graphics.FromImage(MidlImage);
            midl.SmoothingMode = SmoothingMode.HighSpeed;
            midl.Clear(Color.Transparent);
            if (MoveStatus == MoveStatus.MoveFrame)
            {
                pen = new Pen(Color.Red, 1);

                // The rectangle is normalised from two corners. Example: press at (100,80) and
                // cursor at (40,120) give x=40, y=80, w=60, h=40.
                int x = PointStar.X < PointStop.X ? PointStar.X : PointStop.X;
                int y = PointStar.Y < PointStop.Y ? PointStar.Y : PointStop.Y;
                int w = PointStar.X < PointStop.X ? PointStop.X - PointStar.X : PointStar.X - PointStop.X;
                int h = PointStar.Y < PointStop.Y ? PointStop.Y - PointStar.Y : PointStar.Y - PointStop.Y;
                Rectangle rect = new Rectangle(x, y, w, h);
                midl.DrawRectangle(pen, rect);
                pen.Dispose();
            }
            // If the pressed tile is unselected, only that tile is previewed. If it is selected,
            // every selected tile is previewed. This matches the set MovedEntity moves on release.
            if (MoveStatus == MoveStatus.MoveEntity && EntityMouse != null)
            {
                List<DeviceEntity> moveLists;
                if (!EntityMouse.Select)
                {
                    moveLists = new List<DeviceEntity>();
                    moveLists.Add(EntityMouse);
                }
                else
                {
                    moveLists = listBtn.FindAll(a => a.Select);
                }
                foreach (DeviceEntity entity in moveLists)
                {
                    // back = false draws the tile half transparent and shifted by the drag offset
                    // PointStop - PointStar.
                    DrawEntity(entity, midl, false);
                }
            }
            // Same swap as for the background. The old Image is disposed after MidlImage replaces
            // it.
            if (Image != MidlImage)
            {
                Image image = Image;
                Image = MidlImage;
                if (image != null)
                {
                    image.Dispose();
                    image = null;
                }
            }
            // Refresh repaints at once, so the frame and previews follow the cursor on each mouse
            // move.
            Refresh();
        }

        /// <summary>
        /// Pixel size needed to show every slot up to the largest row and column in use. It returns
        /// one slot (160 x 50) when listBtn is empty.
        /// </summary>
        public Size SizeMax()
        {
            int row = 0, col = 0;

            foreach (DeviceEntity entity in listBtn)
            {
                if (entity.Row > row)
                    row = entity.Row;
                if (entity.Col > col)
                    col = entity.Col;
            }
            // Example: largest row 3 and largest column 2 give (160*3, 50*4) = 480 x 200. The
            // trailing padding is not included.
            return new Size((EntityW + EntityPad) * (col + 1), (EntityH + EntityPad) * (row + 1));
        }

        //大小改变
        protected override void OnResize(EventArgs e)
        {
            // Only the counts change. Existing tiles keep their stored Row, Col and Rect, but the
            // index stride col*CountRow+row now uses the new CountRow.
            base.OnResize(e);
            CountRow = Height / (EntityH + EntityPad);
            CountCol = Width / (EntityW + EntityPad);
            ReDraw();
        }

        //鼠标按下
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            ClickFinished = false;
            // Both points start at the press position, so a release without movement compares
            // equal in MouseClickUser and is treated as a click.
            PointStar = new Point(e.X, e.Y);
            PointStop = new Point(e.X, e.Y);
            // Non-left presses stop here, leaving MoveStatus and EntityMouse as the last gesture
            // left them.
            if (e.Button != MouseButtons.Left)
                return;
            // First tile in list order whose rectangle contains the press. No hit starts a frame
            // selection.
            EntityMouse = listBtn.Find(a => a.Rect.Contains(PointStar));
            MoveStatus = EntityMouse == null ? MoveStatus.MoveFrame : MoveStatus.MoveEntity;
        }

        //鼠标移动
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Runs for every move, with or without a pressed button. Outside a gesture MoveStatus
            // is None, so the overlay stays empty.
            PointStop = new Point(e.X, e.Y);
            ReDraw();
        }

        //鼠标点击
        protected override void OnMouseClick(MouseEventArgs e)
        {
            MouseClickUser(e);
        }

        //鼠标弹起
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // A release skips this when MouseClickUser or the double-click handler has already
            // handled the press.
            if (!ClickFinished)
                MouseClickUser(e);
        }

        //鼠标双击
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            // Set first, so the MouseUp that follows the double click does not run MouseClickUser
            // again. A right double click does nothing else.
            ClickFinished = true;
            switch (e.Button)
            {
                case MouseButtons.Left:
                    switch (MoveStatus)
                    {
                        case MoveStatus.MoveEntity:                                             //双击设备
                            EntityDoubleClick(e);
                            break;
                        case MoveStatus.MoveFrame:                                              //双击区域
                            // A double click on empty space acts like a single click: unmoved
                            // clears the selection, moved completes the frame.
                            if (PointStop == PointStar)
                                CancelSelectAll();
                            else
                                FrameSelect();
                            break;
                    }
                    break;
                case MouseButtons.Right:
                    break;
            }
        }


        /// <summary>
        /// Completes a gesture from the release position. Each left-button path ends in a method
        /// that resets MoveStatus and EntityMouse and redraws. The right-button path only reports
        /// the tile and leaves selection untouched.
        /// </summary>
        protected void MouseClickUser(MouseEventArgs e)
        {
            ClickFinished = true;
            PointStop = new Point(e.X, e.Y);
            switch (e.Button)
            {
                case MouseButtons.Left:
                    if (UserRightClick != null)
                        UserRightClick(EntityMouse, e);
                    switch (MoveStatus)
                    {
                        case WindowsFormsDSP.MoveStatus.MoveFrame:
                            // Empty space with no movement clears every selection. Any movement
                            // selects by frame.
                            if (PointStop == PointStar)
                            {
                                CancelSelectAll();
                                return;
                            }
                            FrameSelect();                                                  //框选框
                            return;
                        case WindowsFormsDSP.MoveStatus.MoveEntity:
                            // A tile with no movement is a click (selection or channel toggle).
                            // With movement it is a drop at the release point.
                            if (PointStop == PointStar)
                                OnceSelect();
                            else
                                MovedEntity();                                              //移动设备  
                            return;
                    }
                    return;
                case MouseButtons.Right:
                    // The tile is looked up at the release point, not the press point. A click on
                    // empty space raises nothing.
                    DeviceEntity entity = listBtn.Find(a => a.Rect.Contains(PointStop));
                    if (entity != null && UserRightClick != null)
                        UserRightClick(entity, e);
                    break;
            }
        }

        //选择目标设备
        private void FrameSelect()
        {
            // The frame replaces the selection rather than adding to it. A tile is selected if it
            // overlaps the frame at all, and every other tile is deselected.
            int x = PointStar.X < PointStop.X ? PointStar.X : PointStop.X;
            int y = PointStar.Y < PointStop.Y ? PointStar.Y : PointStop.Y;
            int w = PointStar.X < PointStop.X ? PointStop.X - PointStar.X : PointStar.X - PointStop.X;
            int h = PointStar.Y < PointStop.Y ? PointStop.Y - PointStar.Y : PointStar.Y - PointStop.Y;
            Rectangle rect = new Rectangle(x, y, w, h);
            foreach (DeviceEntity entity in listBtn)
                entity.Select = rect.IntersectsWith(entity.Rect);

            MoveStatus = MoveStatus.None;
            EntityMouse = null;
            ReDraw();
        }

        //拖动设备
        private void MovedEntity()
        {
            // Converts the release point into slot offsets from the pressed tile; C# integer
            // division truncates toward zero. Example: tile at col 1 row 2, release at (350,75):
            // (350-10)/160 = 2, so cinc = 1; (75-10)/50 = 1, so rinc = -1. A release at x = 5
            // gives (5-10)/160 = 0, not -1.
            int cinc = (PointStop.X - EntityPad) / (EntityW + EntityPad) - EntityMouse.Col;
            int rinc = (PointStop.Y - EntityPad) / (EntityH + EntityPad) - EntityMouse.Row;

            // A drop inside the tile's own slot moves nothing and only ends the gesture.
            if (rinc != 0 || cinc != 0)
            {
                List<DeviceEntity> moveLists;
                if (!EntityMouse.Select)
                {
                    moveLists = new List<DeviceEntity>();
                    moveLists.Add(EntityMouse);
                }
                else
                {
                    moveLists = listBtn.FindAll(a => a.Select);
                }

                List<DeviceEntity> lists = moveLists;
                // Each tile is moved by the same offset. EntityMove may push other selected tiles
                // first and marks every tile it moves, so the second loop clears those marks for
                // the next drag.
                foreach (DeviceEntity entity in lists)
                    EntityMove(entity, rinc, cinc);
                foreach (DeviceEntity entity in lists)
                    entity.Moved = false;
                // Restores column-major order by column, then row, so the last element is again
                // the furthest slot, which EntityAdd relies on.
                listBtn.Sort((a, b) => (a.Col.CompareTo(b.Col)) * CountRow + a.Row.CompareTo(b.Row));
            }

            MoveStatus = WindowsFormsDSP.MoveStatus.None;
            EntityMouse = null;
            ReDraw();
        }

        //设备界面打开
        private void EntityDoubleClick(MouseEventArgs e)
        {
            // The tile is found again at the double-click point. If none contains it, EntityMouse
            // keeps the tile set by the press.
            PointStar = new Point(e.X, e.Y);
            foreach (DeviceEntity entity in listBtn)
            {
                if (entity.Rect.Contains(PointStar))
                {
                    EntityMouse = entity;
                    break;
                }
            }
            if (EntityMouse != null)
            {
                // Opening anything first clears the whole selection and leaves channel mode.
                foreach (DeviceEntity entity in listBtn)
                {
                    entity.Select = false;
                }
                GroupSelectChan = false;
                MoveStatus = MoveStatus.None;
                ReDraw();

                // A ProductCCnD tile is reported to UserDoubleClick straight away.
                if (EntityMouse.Target is ProductCCnD)
                {
                    if (UserDoubleClick != null)
                        UserDoubleClick(EntityMouse, e);
                }
                else if (EntityMouse.Target is GroupBass)
                {
                    GroupBass group = EntityMouse.Target as GroupBass;
                    // Members of the group whose own form is open and not disposed. They must be
                    // closed before the group's form is opened.
                    List<LinkDevice> luids = group.link.FindAll(l => l.prod.form != null && !l.prod.form.IsDisposed);

                    //如果设备未打开，打开分组
                    if (luids.Count == 0)
                    {
                        if (UserDoubleClick != null)                                            //打开子设备界面
                            UserDoubleClick(EntityMouse, e);
                    }
                    //如果设备已打开，提示并关闭设备，打开分组
                    else
                    {
                        // The prompt lists each open member by NameDspAmpSn. Its Alias is added in
                        // parentheses unless the alias is empty or equal to AmpMode.
                        String cap = Resource.Tips;
                        String msg = Resource.OpenGroup + "\n";

                        foreach (LinkDevice luid in luids)
                        {
                            String text = string.Equals(luid.prod.Alias, luid.prod.AmpMode) || string.IsNullOrEmpty(luid.prod.Alias) ? "" : "(" + luid.prod.Alias + ")";
                            msg += string.Format("\n {0} {1}", luid.prod.NameDspAmpSn, text);
                        }
                        msg += "\n\n" + Resource.ReallyOpen;

                        // Yes disposes each member's form and the TabPage that hosts it, then
                        // opens the group. No opens nothing.
                        if (MessageBoxEx.Show(msg, cap, MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            foreach (LinkDevice luid in luids)
                            {
                                // The form's Parent is cast to TabPage, so each form is expected
                                // to be hosted in a tab page.
                                TabPage tp = (TabPage)luid.prod.form.Parent;
                                luid.prod.form.Dispose();
                                tp.Dispose();
                            }
                            if (UserDoubleClick != null)
                                UserDoubleClick(EntityMouse, e);
                        }
                    }
                }
                else if (EntityMouse.Target is ProductDspBase)
                {
                    //打开的设备所属的分组将被关闭
                    List<GroupBass> groups = new List<GroupBass>();
                    // Collects every group tile whose link list holds this device (matched by
                    // reference) and whose form is open. Opening the device closes those forms
                    // after confirmation.
                    foreach (DeviceEntity entity in listBtn)
                    {
                        GroupBass group = entity.Target as GroupBass;
                        if (group == null)
                            continue;
                        LinkDevice luid = group.link.Find(l => (object)l.prod == EntityMouse.Target);
                        if (luid != null && group.form != null && !group.form.IsDisposed)
                            groups.Add(group);
                    }

                    //如果设备未打开，打开设备
                    if (groups.Count == 0)
                    {
                        if (UserDoubleClick != null)                                            //打开子设备界面
                            UserDoubleClick(EntityMouse, e);
                    }
                    //如果设备已打开，提示并关闭，打开设备
                    else
                    {
                        String cap = Resource.Tips;
                        String msg = Resource.OpenDevice + "\n";

                        foreach (GroupBass group in groups)
                            msg += string.Format("\n {0}", group.Ident);
                        msg += "\n\n" + Resource.ReallyOpen;

                        if (MessageBoxEx.Show(msg, cap, MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            foreach (GroupBass group in groups)
                            {
                                TabPage tp = (TabPage)group.form.Parent;
                                group.form.Dispose();
                                tp.Dispose();
                            }
                            if (UserDoubleClick != null)
                                UserDoubleClick(EntityMouse, e);
                        }
                    }
                }

                // MoveStatus was already reset above, so only EntityMouse remains to clear.
                EntityMouse = null;
            }
        }

        //取消所有选择
        private void CancelSelectAll()
        {
            // Leaves channel mode as well, so DrawEntity returns to status bars.
            GroupSelectChan = false;
            foreach (DeviceEntity entity in listBtn)
                entity.Select = false;

            MoveStatus = MoveStatus.None;
            EntityMouse = null;
            ReDraw();
        }

        //单选按钮（根据修饰键选择更多设备）
        private void OnceSelect()
        {
            // Modifier keys choose the action. Shift selects a range, Ctrl toggles one tile, no
            // modifier selects one tile outside channel mode or toggles a channel inside it.
            if ((ModifierKeys & Keys.Shift) == Keys.Shift)
            {
                GroupSelectChan = false;

                // With no earlier anchor, the range is just the clicked tile.
                if (EntityLast == null)
                    EntityLast = EntityMouse;

                // Column-major indices. Example with CountRow 4: anchor at col 1 row 2 gives 6 and
                // the clicked tile at col 0 row 1 gives 1. After ordering, every tile with an
                // index from 1 to 6 is selected and all others are deselected.
                int indx1 = EntityLast.Col * CountRow + EntityLast.Row;
                int indx2 = EntityMouse.Col * CountRow + EntityMouse.Row;

                if (indx1 > indx2)
                {
                    // XOR swap of the two indices so indx1 is the smaller one.
                    int indx3 = indx1 ^ indx2;
                    indx1 ^= indx3;
                    indx2 ^= indx3;
                }

                foreach (DeviceEntity entity in listBtn)
                {
                    int indx = entity.Col * CountRow + entity.Row;
                    entity.Select = indx >= indx1 && indx <= indx2;
                }
            }
            else if ((ModifierKeys & Keys.Control) == Keys.Control)
            {
                GroupSelectChan = false;
                // Only this tile's selection flips; all other selections stay.
                EntityMouse.Select = !EntityMouse.Select;
            }
            else if (!GroupSelectChan)
            {
                // A plain click outside channel mode makes the clicked tile the only selection and
                // the new Shift anchor.
                EntityLast = EntityMouse;

                GroupSelectChan = false;
                foreach (DeviceEntity entity in ListBtn)
                    entity.Select = (object)entity == EntityMouse;

                // Selecting a group or a ProductCCnD enters channel mode and recomputes every
                // tile's masks for it. Any other tile leaves channel mode off.
                GroupBass group = EntityMouse.Target as GroupBass;
                if (group != null)
                {
                    GroupSelectChan = true;
                    UpdataEnabChan(group);
                }
                else
                {
                    ProductCCnD prod = EntityMouse.Target as ProductCCnD;
                    if (prod != null)
                    {
                        GroupSelectChan = true;
                        UpdataEnabChan(prod);
                    }
                }
            }
            else
            {
                // Channel mode: the click is read as a hit on one of the clicked tile's channel
                // boxes, or on the label of the selected tile.
                EntityLast = EntityMouse;

                if (EntityMouse.Target is ProductDspBase)
                {
                    Rectangle[] rectArray = getChanRectangle(EntityMouse.Rect);
                    bool action = false;
                    int chan = 0;

                    // A box counts only if it is within ChanCnt, enabled in EnabFlag and contains
                    // the release point. Example: ChanCnt 2 and EnabFlag 0b10, a click in box 1
                    // gives chan 1; a click in box 0 gives no action.
                    if ((EntityMouse.ChanCnt >= 1 && (EntityMouse.EnabFlag & 0x01) != 0 && rectArray[0].Contains(PointStop)))
                    {
                        action = true; chan = 0;
                    }
                    if ((EntityMouse.ChanCnt >= 2 && (EntityMouse.EnabFlag & 0x02) != 0 && rectArray[1].Contains(PointStop)))
                    {
                        action = true; chan = 1;
                    }
                    if ((EntityMouse.ChanCnt >= 3 && (EntityMouse.EnabFlag & 0x04) != 0 && rectArray[2].Contains(PointStop)))
                    {
                        action = true; chan = 2;
                    }
                    if ((EntityMouse.ChanCnt >= 4 && (EntityMouse.EnabFlag & 0x08) != 0 && rectArray[3].Contains(PointStop)))
                    {
                        action = true; chan = 3;
                    }

                    // Read before any flag changes. True means the channel is currently unbound,
                    // so the click binds it. With no box hit, chan stays 0 and nothing below runs.
                    bool chanflag = (EntityMouse.ChanFlag & (1 << chan)) == 0;

                    if (action)
                    {
                        // First selected tile in list order. In channel mode it is the group or
                        // ProductCCnD that turned the mode on.
                        DeviceEntity entity = listBtn.Find(entity1 => entity1.Select);
                        if (entity != null)
                        {
                            GroupBass group = entity.Target as GroupBass;
                            // A controller tile is a ProductDspBase too, but joins no group: its
                            // mark left from an earlier controller selection binds nothing here.
                            if (group != null && !(EntityMouse.Target is ProductCCnD))
                            {
                                // An occupied channel is bound in another group of the same type.
                                // It is taken out of there first, and the XOR clears the
                                // OccupyFlag bit, which is known to be set.
                                if ((EntityMouse.OccupyFlag & (1 << chan)) != 0)
                                {
                                    QuitGroup(EntityMouse, chan);
                                    EntityMouse.OccupyFlag ^= 1U << chan;
                                }
                                // A group with no channel parameters yet takes them from the first
                                // channel bound to it. UpdataEnabChan then enables only device
                                // channels that match them.
                                if (group.chanPara == null)
                                {
                                    // Each group type copies its matching part array and delay
                                    // destination: GroupEnv uses IntEnvPart and IntEnv, GroupInt
                                    // uses IntPutPart and IntMid, GroupPre uses OutPrePart and
                                    // OutPre, GroupOut uses OutPutPart and OutMid.
                                    GroupEnv aaGroupEnv = group as GroupEnv;
                                    if (aaGroupEnv != null)
                                    {
                                        ProductDspBase aaProductDspBase = (ProductDspBase)EntityMouse.Target;
                                        // A clone is stored, so later changes to the group's
                                        // parameters are made on the copy and not on the device's
                                        // part object.
                                        aaGroupEnv.chanPara = aaGroupEnv.envPara = aaProductDspBase.ParaArea().modePara.IntEnvPart[chan].Clone() as EnvPara;
                                        aaGroupEnv.DelayMax = aaProductDspBase.GetDelayMax(DestGrop.IntEnv, 0, chan);
                                        aaGroupEnv.MsgSource = UserMessage.MsgSource.OutPrePEQ;
                                        UpdataEnabChan(aaGroupEnv);
                                    }
                                    else
                                    {
                                        GroupInt tragejGroupInt = group as GroupInt;
                                        if (tragejGroupInt != null)
                                        {
                                            ProductDspBase prodProductDspBase = (ProductDspBase)EntityMouse.Target;
                                            tragejGroupInt.chanPara = tragejGroupInt.intPara = prodProductDspBase.ParaArea().modePara.IntPutPart[chan].Clone() as InAPara;
                                            tragejGroupInt.DelayMax = prodProductDspBase.GetDelayMax(DestGrop.IntMid, 0, chan);
                                            tragejGroupInt.MsgSource = UserMessage.MsgSource.OutPutPEQ;
                                            UpdataEnabChan(tragejGroupInt);
                                        }
                                        else
                                        {
                                            GroupPre groupPre = group as GroupPre;
                                            if (groupPre != null)
                                            {
                                                ProductDspBase prodProductDspBase = (ProductDspBase)EntityMouse.Target;
                                                groupPre.chanPara = groupPre.prePara = prodProductDspBase.ParaArea().modePara.OutPrePart[chan].Clone() as OutPrePara;
                                                groupPre.DelayMax = prodProductDspBase.GetDelayMax(DestGrop.OutPre, 0, chan);
                                                groupPre.MsgSource = UserMessage.MsgSource.OutPrePEQ;
                                                UpdataEnabChan(groupPre);
                                            }
                                            else
                                            {
                                                GroupOut groupOut = group as GroupOut;
                                                if (groupOut != null)
                                                {
                                                    ProductDspBase prodProductDspBase = (ProductDspBase)EntityMouse.Target;
                                                    groupOut.chanPara = groupOut.outPara = prodProductDspBase.ParaArea().modePara.OutPutPart[chan].Clone() as OutPutPara;
                                                    groupOut.DelayMax = prodProductDspBase.GetDelayMax(DestGrop.OutMid, 0, chan);
                                                    groupOut.MsgSource = UserMessage.MsgSource.OutPutPEQ;
                                                    UpdataEnabChan(groupOut);
                                                }
                                            }
                                        }
                                    }
                                }

                                // The bound bit is toggled before updating the link. chanflag,
                                // read earlier, says whether this click binds or unbinds.
                                EntityMouse.ChanFlag ^= 1U << chan;

                                // JoinGroup adds the bit to the selected group's link. QuitGroup
                                // clears it from the first group of that type that holds it.
                                if (chanflag)
                                    JoinGroup(EntityMouse, chan);
                                else
                                    QuitGroup(EntityMouse, chan);
                            }
                            else if (entity.Target is ProductCCnD)
                            {
                                // same holds the selected ProductCCnD and every ProductCCnD tile
                                // its link table refers to. othr holds every other ProductCCnD
                                // tile.
                                List<DeviceEntity> same = new List<DeviceEntity>();
                                List<DeviceEntity> othr = new List<DeviceEntity>();
                                Find((ProductCCnD)entity.Target, ref same, ref othr);

                                // A channel held by another set of tables is removed from them
                                // first. The byte cast still clears just this bit, since chan is
                                // at most 3.
                                if ((EntityMouse.OccupyFlag & (1 << chan)) != 0)
                                {
                                    QuitCCnDs(same, othr, EntityMouse, chan);
                                    EntityMouse.OccupyFlag ^= (byte)(1U << chan);
                                }
                                // ChanFlag flips only if JoinCCnDs reports success. On a failed
                                // resource check it has already shown a message, and the channel
                                // stays unbound.
                                if (chanflag)
                                {
                                    if (JoinCCnDs(same, othr, EntityMouse, chan))
                                        EntityMouse.ChanFlag ^= 1U << chan;
                                }
                                else
                                {
                                    QuitCCnDs(same, othr, EntityMouse, chan);
                                    EntityMouse.ChanFlag ^= 1U << chan;
                                }
                            }
                        }
                    }
                }
                else if (EntityMouse.Target is ProductCCnD)
                {
                    // Clicking the already selected tile either opens the rename box, when the
                    // click lands on its label in channel mode, or deselects it and leaves channel
                    // mode.
                    if (EntityMouse.Select)
                    {
                        Rectangle textRect = getTextRectangle(EntityMouse);
                        if (GroupSelectChan && EntityMouse.Select && textRect.Contains(PointStop))
                        {
                            System.Console.WriteLine("Edit Text");
                            // The box and its handlers are set up once. Later renames only move
                            // the box, fill it and retarget its Tag.
                            if (TextBox == null)
                            {
                                TextBox = new TextBox();
                                TextBox.TextChanged += TextBox_TextChanged;
                                TextBox.KeyDown += TextBox_KeyDown;
                                TextBox.Leave += TextBox_Leave;
                                Controls.Add(TextBox);
                            }
                            // Placed over the tile's top-left corner at the tile's width, filled
                            // with the current text, and limited to 15 characters.
                            TextBox.MaxLength = 15;
                            TextBox.TextAlign = HorizontalAlignment.Center;
                            TextBox.Tag = EntityMouse;
                            TextBox.Text = EntityMouse.Text;
                            TextBox.Width = EntityMouse.Rect.Width;
                            TextBox.Location = EntityMouse.Rect.Location;
                            TextBox.Show();
                            TextBox.Focus();
                        }
                        else
                        {
                            GroupSelectChan = false;
                            EntityMouse.Select = !EntityMouse.Select;
                        }
                    }
                    else
                    {
                        // A ProductCCnD tile has a single channel box, so only box 0 is tested and
                        // chan is always 0.
                        Rectangle[] rectArray = getChanRectangle(EntityMouse.Rect);
                        bool action = false;
                        int chan = 0;

                        if ((EntityMouse.ChanCnt >= 1 && (EntityMouse.EnabFlag & 0x01) != 0 && rectArray[0].Contains(PointStop)))
                        {
                            action = true; chan = 0;
                        }
                        bool chanflag = (EntityMouse.ChanFlag & (1 << chan)) == 0;
                        if (action)
                        {
                            // Binding only happens while the selected tile is a ProductCCnD. With
                            // a group selected, clicking a ProductCCnD box changes nothing.
                            DeviceEntity entity = listBtn.Find(entity1 => entity1.Select);
                            List<DeviceEntity> same = new List<DeviceEntity>();
                            List<DeviceEntity> othr = new List<DeviceEntity>();

                            if (entity != null && entity.Target is ProductCCnD)
                            {
                                Find((ProductCCnD)entity.Target, ref same, ref othr);
                                if ((EntityMouse.OccupyFlag & (1 << chan)) != 0)
                                {
                                    QuitCCnDs(same, othr, EntityMouse, chan);
                                    EntityMouse.OccupyFlag ^= (byte)(1U << chan);
                                }
                                if (chanflag)
                                {
                                    if (JoinCCnDs(same, othr, EntityMouse, chan))
                                        EntityMouse.ChanFlag ^= 1U << chan;
                                }
                                else
                                {
                                    QuitCCnDs(same, othr, EntityMouse, chan);
                                    EntityMouse.ChanFlag ^= 1U << chan;
                                }
                            }
                        }
                    }
                }
                else if (EntityMouse.Target is GroupBass)
                {
                    // An unselected group tile becomes the only selection. Channel mode stays on
                    // and the masks are recomputed for that group.
                    if (EntityMouse.Select)
                    {
                        Rectangle textRect = getTextRectangle(EntityMouse);
                        if (GroupSelectChan && EntityMouse.Select && textRect.Contains(PointStop))
                        {
                            System.Console.WriteLine("Edit Text");
                            if (TextBox == null)
                            {
                                TextBox = new TextBox();
                                TextBox.TextChanged += TextBox_TextChanged;
                                TextBox.KeyDown += TextBox_KeyDown;
                                TextBox.Leave += TextBox_Leave;
                                Controls.Add(TextBox);
                            }
                            TextBox.MaxLength = 15;
                            TextBox.TextAlign = HorizontalAlignment.Center;
                            TextBox.Tag = EntityMouse;
                            TextBox.Text = EntityMouse.Text;
                            TextBox.Width = EntityMouse.Rect.Width;
                            TextBox.Location = EntityMouse.Rect.Location;
                            TextBox.Show();
                            TextBox.Focus();
                        }
                        else
                        {
                            GroupSelectChan = false;
                            EntityMouse.Select = !EntityMouse.Select;
                        }
                    }
                    else
                    {
                        foreach (DeviceEntity entity in ListBtn)
                            entity.Select = (object)entity == EntityMouse;
                        UpdataEnabChan((GroupBass)EntityMouse.Target);
                    }
                }
            }

            // Every OnceSelect path ends the gesture and repaints here, including the channel bind
            // and unbind paths.
            MoveStatus = WindowsFormsDSP.MoveStatus.None;
            EntityMouse = null;
            ReDraw();
        }

        /// <summary>
        /// Picks the overload for the group's runtime type. Each result of as has a static type, so
        /// the call compiles against the specific overload rather than this one.
        /// </summary>
        private void UpdataEnabChan(GroupBass group)
        {
            GroupEnv envGroup = group as GroupEnv;
            if (envGroup != null)
            {
                UpdataEnabChan(envGroup);
            }

            GroupInt intGroup = group as GroupInt;
            if (intGroup != null)
            {
                UpdataEnabChan(intGroup);
            }

            GroupPre pregGroup = group as GroupPre;
            if (pregGroup != null)
            {
                UpdataEnabChan(pregGroup);
            }

            GroupOut outGroup = group as GroupOut;
            if (outGroup != null)
            {
                UpdataEnabChan(outGroup);
            }
        }

        private void UpdataEnabChan(GroupEnv group)
        {
            // Only non-ProductCCnD ProductDspBase tiles get new masks. groups holds every GroupEnv
            // tile, used to work out which channels other GroupEnv groups hold.
            List<DeviceEntity> groups = listBtn.FindAll(entity => entity.Target is GroupEnv);
            List<DeviceEntity> prod4300 = listBtn.FindAll(entity => (entity.Target is ProductDspBase && !(entity.Target is ProductCCnD)));
            foreach (DeviceEntity entity in prod4300)
            {
                ProductDspBase prod = entity.Target as ProductDspBase;
                if (prod != null)
                {
                    ParaAreaBass para = prod.ParaArea();
                    // A group without parameters enables every channel. Example: CountIntEnv 4
                    // gives (1<<4)-1 = 0xF. Nothing is shown as bound, and occupancy is still
                    // computed.
                    if (group.envPara == null)
                    {
                        entity.ChanCnt = para.modePara.CountIntEnv;
                        entity.EnabFlag = ((uint)(1 << para.modePara.CountIntEnv)) - 1;
                        entity.ChanFlag = 0;
                        GrouGetOccupyFlag(entity, groups);
                    }
                    else
                    {
                        // A channel is enabled only when its parameters match the group's under
                        // IsPEQSameEqualPerformance. Example: channels 0 and 2 match, so enabflag
                        // is 0b101.
                        uint enabflag = 0;
                        LinkDevice cntdevice = group.link.Find(a => (object)a.prod == (object)prod);

                        for (int i = 0; i < para.modePara.CountIntEnv; i++)
                        {
                            float delaymax = prod.GetDelayMax(DestGrop.IntEnv, 0, i);
                            if (IsPEQSameEqualPerformance(para.modePara.IntEnvPart[i], group.envPara, delaymax, group.DelayMax))
                                enabflag |= (uint)1 << i;
                        }
                        entity.ChanCnt = para.modePara.CountIntEnv;
                        entity.EnabFlag = enabflag;
                        // Bound bits come from this group's link for the device. No link means
                        // nothing is bound.
                        entity.ChanFlag = cntdevice == null ? 0 : cntdevice.chanFlag;
                        GrouGetOccupyFlag(entity, groups);
                    }
                }
            }
        }

        private void UpdataEnabChan(GroupInt group)
        {
            // Same scheme as the GroupEnv overload, using CountIntMid, IntPutPart, intPara and the
            // IntMid delay.
            List<DeviceEntity> groups = listBtn.FindAll(entity => entity.Target is GroupInt);
            List<DeviceEntity> prod4300 = listBtn.FindAll(entity => (entity.Target is ProductDspBase && !(entity.Target is ProductCCnD)));
            foreach (DeviceEntity entity in prod4300)
            {
                ProductDspBase prod = entity.Target as ProductDspBase;
                if (prod != null)
                {
                    ParaAreaBass para = prod.ParaArea();
                    if (group.intPara == null)
                    {
                        entity.ChanCnt = para.modePara.CountIntMid;
                        entity.EnabFlag = ((uint)(1 << para.modePara.CountIntMid)) - 1;
                        entity.ChanFlag = 0;
                        GrouGetOccupyFlag(entity, groups);
                    }
                    else
                    {
                        uint enabflag = 0;
                        LinkDevice cntdevice = group.link.Find(a => (object)a.prod == (object)prod);

                        for (int i = 0; i < para.modePara.CountIntMid; i++)
                        {
                            float delaymax = prod.GetDelayMax(DestGrop.IntMid, 0, i);
                            if (IsPEQSameEqualPerformance(para.modePara.IntPutPart[i], group.intPara, delaymax, group.DelayMax))
                                enabflag |= (uint)1 << i;
                        }
                        entity.ChanCnt = para.modePara.CountIntMid;
                        entity.EnabFlag = enabflag;
                        entity.ChanFlag = cntdevice == null ? 0 : cntdevice.chanFlag;
                        GrouGetOccupyFlag(entity, groups);
                    }
                }
            }
        }
        private void UpdataEnabChan(GroupPre group)
        {
            // Same scheme as the GroupEnv overload, using CountOutPre, OutPrePart, prePara and the
            // OutPre delay.
            List<DeviceEntity> groups = listBtn.FindAll(entity => entity.Target is GroupPre);
            List<DeviceEntity> prod4300 = listBtn.FindAll(entity => (entity.Target is ProductDspBase && !(entity.Target is ProductCCnD)));
            foreach (DeviceEntity entity in prod4300)
            {
                ProductDspBase prod = entity.Target as ProductDspBase;
                if (prod != null)
                {
                    ParaAreaBass para = prod.ParaArea();
                    if (group.prePara == null)
                    {
                        entity.ChanCnt = para.modePara.CountOutPre;
                        entity.EnabFlag = ((uint)(1 << para.modePara.CountOutPre)) - 1;
                        entity.ChanFlag = 0;
                        GrouGetOccupyFlag(entity, groups);
                    }
                    else
                    {
                        uint enabflag = 0;
                        LinkDevice cntdevice = group.link.Find(a => (object)a.prod == (object)prod);

                        for (int i = 0; i < para.modePara.CountOutPre; i++)
                        {
                            float delaymax = prod.GetDelayMax(DestGrop.OutPre, 0, i);
                            if (IsPEQSameEqualPerformance(para.modePara.OutPrePart[i], group.prePara, delaymax, group.DelayMax))
                                enabflag |= (uint)1 << i;
                        }
                        entity.ChanCnt = para.modePara.CountOutPre;
                        entity.EnabFlag = enabflag;
                        entity.ChanFlag = cntdevice == null ? 0 : cntdevice.chanFlag;
                        GrouGetOccupyFlag(entity, groups);
                    }
                }
            }
        }
        private void UpdataEnabChan(GroupOut group)
        {
            // Same scheme as the GroupEnv overload, using CountOutPut, OutPutPart, outPara and the
            // OutMid delay.
            List<DeviceEntity> groups = listBtn.FindAll(entity => entity.Target is GroupOut);
            List<DeviceEntity> prod4300 = listBtn.FindAll(entity => (entity.Target is ProductDspBase && !(entity.Target is ProductCCnD)));
            foreach (DeviceEntity entity in prod4300)
            {
                ProductDspBase prod = entity.Target as ProductDspBase;
                if (prod != null)
                {
                    ParaAreaBass para = prod.ParaArea();
                    if (group.outPara == null)
                    {
                        entity.ChanCnt = para.modePara.CountOutPut;
                        entity.EnabFlag = ((uint)(1 << para.modePara.CountOutPut)) - 1;
                        entity.ChanFlag = 0;
                        GrouGetOccupyFlag(entity, groups);
                    }
                    else
                    {
                        uint enabflag = 0;
                        LinkDevice cntdevice = group.link.Find(a => (object)a.prod == (object)prod);

                        for (int i = 0; i < para.modePara.CountOutPut; i++)
                        {
                            float delaymax = prod.GetDelayMax(DestGrop.OutMid, 0, i);
                            if (IsPEQSameEqualPerformance(para.modePara.OutPutPart[i], group.outPara, delaymax, group.DelayMax))
                                enabflag |= (uint)1 << i;
                        }
                        entity.ChanCnt = para.modePara.CountOutPut;
                        entity.EnabFlag = enabflag;
                        entity.ChanFlag = cntdevice == null ? 0 : cntdevice.chanFlag;
                        GrouGetOccupyFlag(entity, groups);
                    }
                }
            }
        }

        /// <summary>
        /// OccupyFlag becomes the OR of this device's channel bits over every unselected group tile
        /// in groups. Example: one group links channels 0b001 and another 0b100, giving 0b101. The
        /// cast requires a ProductDspBase target, which every caller passes.
        /// </summary>
        private void GrouGetOccupyFlag(DeviceEntity entity, List<DeviceEntity> groups)
        {
            ProductDspBase prod = (ProductDspBase)entity.Target;

            uint chan = 0;
            foreach (DeviceEntity groupentity in groups)
            {
                // The selected group is skipped, because its own channels show as bound
                // (ChanFlag), not as occupied.
                if (!groupentity.Select)
                {
                    GroupBass group = (GroupBass)groupentity.Target;

                    LinkDevice cntdevice = group.link.Find(a => (object)a.prod == (object)prod);
                    if (cntdevice != null)
                        chan |= cntdevice.chanFlag;
                }
            }
            entity.OccupyFlag = chan;
        }

        public bool IsPEQSameEqualPerformance(ChanPara a, ChanPara b, float delaymaxa, float delaymaxb)
        {
            if (a.GetType() != a.GetType())
                return false;

            // Two channels match when gain type, delay maximum and filter count are equal. For two
            // OutPutPara values, the types of the first two FtArryHL entries and the presence and
            // length of fir must also match.
            if (a.GainType != b.GainType)
                return false;

            if (delaymaxa != delaymaxb)
                return false;

            if (a.CountFt != b.CountFt)
                return false;

            // When a is an OutPutPara and b is not, the output checks are skipped and the result
            // is true.
            var outa = a as OutPutPara;
            if (outa != null)
            {
                var outb = b as OutPutPara;
                if (outb != null)
                {
                    if (outa.FtArryHL[0].GetType() != outb.FtArryHL[0].GetType())
                        return false;

                    if (outa.FtArryHL[1].GetType() != outb.FtArryHL[1].GetType())
                        return false;

                    if (outa.fir == null != (outb.fir == null))
                        return false;

                    // The null-conditional counts are both null when both fir lists are missing,
                    // so they compare equal.
                    if (outa.fir?.Count != outb.fir?.Count)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Clears the channel bit in the group of the selected group's kind that holds it (the
        /// selected group on an unbind, the other group when the channel moves) and stops there.
        /// Once the mask reaches zero, the link itself is removed.
        /// </summary>
        private void QuitGroup(DeviceEntity entity, int chan)
        {
            ProductDspBase prod = (ProductDspBase)entity.Target;
            // The group type is taken from the first selected group tile, so only groups of that
            // exact runtime type are searched, in list order.
            Type kind = listBtn.Find(a => (a.Target is GroupBass && a.Select)).Target.GetType();
            foreach (DeviceEntity groupentity in listBtn)
            {
                var group = groupentity.Target as GroupBass;
                if (group != null && group.GetType() == kind)
                {
                    LinkDevice linkdevice = group.link.Find(a => (object)a.prod == (object)prod);
                    if (linkdevice != null && (linkdevice.chanFlag & (1u << chan)) != 0)
                    {
                        linkdevice.chanFlag &= ~(1u << chan);
                        // A link with no channels left is removed from the group.
                        if (linkdevice.chanFlag == 0)
                            group.link.Remove(linkdevice);
                        return;
                    }
                }
            }
        }

        private void JoinGroup(DeviceEntity entity, int chan)
        {
            ProductDspBase prod = (ProductDspBase)entity.Target;

            // The first selected group tile in list order receives the channel.
            DeviceEntity groupentity = listBtn.Find(a => (a.Target is GroupBass && a.Select));
            GroupBass group = (GroupBass)groupentity.Target;

            LinkDevice linkdevice = group.link.Find(a => (object)a.prod == (object)prod);
            if (linkdevice == null)
                group.link.Add(linkdevice = new LinkDevice() { prod = prod });
            // A new LinkDevice is created when the device has no link yet. The bit is then ORed
            // in, so binding twice changes nothing.
            linkdevice.chanFlag |= (byte)(1 << chan);
        }

        private void Find(ProductCCnD ccnd, ref List<DeviceEntity> same, ref List<DeviceEntity> othr)
        {
            // Only ProductCCnD tiles are sorted into the two lists; other tiles are ignored.
            // Results are appended to the lists the caller passes in.
            foreach (DeviceEntity entity in listBtn)
            {
                ProductBase prod;
                if (entity.Target is ProductCCnD)
                {
                    prod = (ProductCCnD)entity.Target;
                    // A link entry matches a tile by object reference, or by mac when the entry
                    // has no prod. The mac test requires a nonzero mac, so blank entries match
                    // nothing. The ccnd's own tile always goes into same.
                    if (ccnd.alisArea.link.Find(a => ((object)a.prod == (object)prod) || (a.prod == null && a.mac == prod.mac && prod.mac != 0)) != null || (object)ccnd == (object)prod)
                        same.Add(entity);
                    else
                        othr.Add(entity);
                }
            }
        }

        private void UpdataEnabChan(ProductCCnD ccnd)
        {
            List<DeviceEntity> same = new List<DeviceEntity>();
            List<DeviceEntity> othr = new List<DeviceEntity>();

            Find(ccnd, ref same, ref othr);

            // Sets the masks every tile needs while a ProductCCnD is selected. Selected
            // ProductCCnD tiles show no boxes.
            foreach (DeviceEntity entity1 in listBtn)
            {
                ProductCCnD ccnd1 = entity1.Target as ProductCCnD;
                if (ccnd1 != null)
                {
                    if (entity1.Select)
                    {
                        entity1.ChanCnt = 0;
                        entity1.EnabFlag = 0;
                        entity1.ChanFlag = 0;
                        entity1.OccupyFlag = 0;
                    }
                    else if (same.Contains(entity1))
                    {
                        ccnd.alisArea.FindAsOnly(ccnd1);
                        // A ProductCCnD already linked with the selection shows its single box as
                        // bound.
                        entity1.ChanCnt = 1;
                        entity1.EnabFlag = 0x01;
                        entity1.ChanFlag = 0x1;
                        entity1.OccupyFlag = 0;
                    }
                    else
                    {
                        // Any other ProductCCnD shows one free box, marked occupied when
                        // CcndGetOccupyFlag finds it bound elsewhere.
                        entity1.ChanCnt = 1;
                        entity1.EnabFlag = 0x01;
                        entity1.ChanFlag = 0;
                        CcndGetOccupyFlag(entity1, same, othr);
                    }
                    continue;
                }

                ProductDspp dspp = entity1.Target as ProductDspp;
                if (dspp != null)
                {
                    // Only ProductDspp tiles with one of three AmpMode strings and Build.ver at or
                    // above a fixed value get channel boxes. All others fall through to zero
                    // masks.
                    if (dspp.AmpMode == "DA4300" || dspp.AmpMode == "DA4600" || dspp.AmpMode == "DA4800")
                    {
                        if (dspp.Build.ver >= 0x04020003)
                        {
                            ParaAreaBass para = dspp.ParaArea();
                            CCnDLinkDevice cntdevice = ccnd.alisArea.FindAsOnly(dspp);
                            entity1.ChanCnt = para.modePara.CountOutPut;
                            // Example: ChanCnt 4 gives (1<<5)-1 = 0x1F. Only the low ChanCnt bits,
                            // at most 4, are drawn or hit-tested.
                            entity1.EnabFlag = ((uint)(1 << (entity1.ChanCnt + 1))) - 1;
                            entity1.ChanFlag = cntdevice == null ? 0u : cntdevice.chanFlag;
                            CcndGetOccupyFlag(entity1, same, othr);
                            continue;
                        }
                    }
                }
                // Reached by every tile that is neither a ProductCCnD nor a ProductDspp passing
                // the checks above, which clears its boxes.
                entity1.ChanCnt = 0;
                entity1.EnabFlag = 0;
                entity1.ChanFlag = 0;
                entity1.OccupyFlag = 0;
            }
        }

        private void CcndGetOccupyFlag(DeviceEntity entity, List<DeviceEntity> same, List<DeviceEntity> othr)
        {
            // For a ProductDspp the result is the channel bits held for it by unselected
            // ProductCCnD tiles in othr. For a ProductCCnD it is a single bit.
            ProductBase prod = (ProductBase)entity.Target;

            uint chan = 0;
            ProductCCnD ccnd = prod as ProductCCnD;
            if (ccnd != null)
            {
                // Members of the selection's own set are never occupied.
                if (same.Contains(entity))
                {
                    chan = 0;
                }
                else
                {
                    // A ProductCCnD outside the set is occupied as soon as any entry in its own
                    // table has a prod or a nonzero mac.
                    foreach (CCnDLinkDevice cntdevice in ccnd.alisArea.link)
                    {
                        if (cntdevice.prod != null || cntdevice.mac != 0)
                        {
                            chan = 0x01;
                            break;
                        }
                    }
                }
            }
            else
            {
                // ORs the channel bits that each unselected ProductCCnD in othr holds for this
                // device.
                foreach (DeviceEntity entity1 in othr)
                {
                    if (!entity1.Select)
                    {
                        CCnDLinkDevice cntdevice = ((ProductCCnD)entity1.Target).alisArea.FindAsOnly(prod);
                        if (cntdevice != null)
                            chan |= cntdevice.chanFlag;
                    }
                }
            }
            entity.OccupyFlag = chan;
        }

        private void QuitCCnDs(List<DeviceEntity> same, List<DeviceEntity> othr, DeviceEntity entity, int chan)
        {
            // Removes channel chan of a device from link tables. For a DSP device every
            // ProductCCnD tile in both lists is updated. For a ProductCCnD, the tables that hold
            // it are updated and its own table is then emptied.
            ProductBase prod = (ProductBase)entity.Target;
            if (prod is ProductDspBase)
            {
                List<DeviceEntity> deletelist = new List<DeviceEntity>();
                deletelist.AddRange(same);
                deletelist.AddRange(othr);
                foreach (DeviceEntity ccdnentity in deletelist)
                {
                    ProductCCnD ProductCCnD = (ProductCCnD)ccdnentity.Target;

                    // A table with no entry for the device is logged and skipped.
                    CCnDLinkDevice cntdevice = ProductCCnD.alisArea.FindAsOrNull(prod);
                    if (cntdevice == null)
                    {
                        System.Console.WriteLine(string.Format("解绑时未能找到设备:{0} => {1}", prod.TextTwo, ProductCCnD.TextTwo));
                        continue;
                    }
                    else
                    {
                        System.Console.WriteLine(string.Format("解绑:{0} => {1}", prod.TextTwo, ProductCCnD.TextTwo));
                        //删除设备占用
                        bool bMac0 = cntdevice.mac == 0;
                        // Example: chan 2 gives ~(1<<2) = 0xFB as a byte, which clears only bit 2.
                        cntdevice.chanFlag &= (byte)~(1 << chan);
                        // An entry with no channel bits left is blanked entirely (no prod, mac 0,
                        // type 0), the state CcndGetOccupyFlag treats as empty.
                        if (cntdevice.chanFlag == 0)
                        {
                            cntdevice.prod = null;
                            cntdevice.mac = 0;
                            cntdevice.type = 0;
                            cntdevice.chanFlag = 0;
                        }

                        // The UI update is sent to every touched table. The link write only goes
                        // out when the entry had a nonzero mac before it was cleared, with bMac0
                        // taken before the change.
                        UserMessage.P2P UP = new UserMessage.P2P(UserMessage.MsgSource.WORK);
                        UserMessage.OneValueMessage<int> OM = new UserMessage.OneValueMessage<int>(2);
                        ProductCCnD.MessageProcess(UP, UserMessage.MSG_TYPE.UPDATAUI, OM);

                        int link = ProductCCnD.alisArea.link.IndexOf(cntdevice);
                        if (!bMac0)
                            Communication.PackCCnD.NewPackLink(ref ProductCCnD, link, Communication.OpCode.Writ);
                    }
                }
            }
            else if (prod is ProductCCnD)
            {
                UserMessage.P2P UP = new UserMessage.P2P(UserMessage.MsgSource.WORK);
                UserMessage.OneValueMessage<int> OM = new UserMessage.OneValueMessage<int>(2);
                // A ProductCCnD currently bound to the selection (ChanFlag nonzero) is removed
                // from the same tables. Otherwise it is removed from the othr tables that held it.
                foreach (DeviceEntity ccdnentity in entity.ChanFlag != 0 ? same : othr)
                {
                    ProductCCnD ProductCCnD = (ProductCCnD)ccdnentity.Target;

                    CCnDLinkDevice cntdevice = ProductCCnD.alisArea.FindAsOrNull(prod);
                    if (cntdevice == null)
                    {
                        System.Console.WriteLine(string.Format("解绑时未能找到设备:{0} => {1}", prod.TextTwo, ProductCCnD.TextTwo));
                        continue;
                    }
                    else
                    {
                        System.Console.WriteLine(string.Format("解绑:{0} => {1}", prod.TextTwo, ProductCCnD.TextTwo));

                        bool bMac0 = cntdevice.mac == 0;
                        cntdevice.chanFlag &= (byte)~(1 << chan);
                        if (cntdevice.chanFlag == 0)
                        {
                            cntdevice.prod = null;
                            cntdevice.mac = 0;
                            cntdevice.type = 0;
                            cntdevice.chanFlag = 0;
                        }
                        ProductCCnD.MessageProcess(UP, UserMessage.MSG_TYPE.UPDATAUI, OM);

                        int link = ProductCCnD.alisArea.link.IndexOf(cntdevice);
                        if (!bMac0)
                            Communication.PackCCnD.NewPackLink(ref ProductCCnD, link, Communication.OpCode.Writ);
                    }
                }

                // The ProductCCnD's own table is emptied slot by slot up to linkLen. Only slots
                // that had a nonzero mac are written, then its UI is updated once.
                ProductCCnD prod0 = (ProductCCnD)prod;
                for (int i = 0; i < prod0.alisArea.linkLen; i++)
                {
                    CCnDLinkDevice cntdevice = prod0.alisArea.link[i];

                    bool bMac0 = cntdevice.mac == 0;
                    cntdevice.prod = null;
                    cntdevice.mac = 0;
                    cntdevice.type = 0;
                    cntdevice.chanFlag = 0;
                    if (!bMac0)
                        Communication.PackCCnD.NewPackLink(ref prod0, i, Communication.OpCode.Writ);
                }
                prod0.MessageProcess(UP, UserMessage.MSG_TYPE.UPDATAUI, OM);
            }
            return;
        }

        private bool JoinCheck(List<DeviceEntity> same, List<DeviceEntity> othr, DeviceEntity entity, int chan)
        {
            // Passes only when every ProductCCnD in same returns a table entry for the device. An
            // empty same list passes.
            bool bGoodCheck = true;
            ProductBase prod = (ProductBase)entity.Target;
            foreach (DeviceEntity ccdnentity in same)
            {
                ProductCCnD ProductCCnD = (ProductCCnD)ccdnentity.Target;

                if (ProductCCnD.alisArea.FindAsOrNull(prod) == null)
                    return false;
            }
            return bGoodCheck;
        }

        private bool JoinCCnDs(List<DeviceEntity> same, List<DeviceEntity> othr, DeviceEntity entity, int chan)
        {
            UserMessage.P2P UP = new UserMessage.P2P(UserMessage.MsgSource.WORK);
            UserMessage.OneValueMessage<int> OM = new UserMessage.OneValueMessage<int>(2);
            ProductBase prod = (ProductBase)entity.Target;
            // Fails before any table is changed, so a refused bind leaves every table as it was.
            if (!JoinCheck(same, othr, entity, chan))           //检查资源             
            {
                MessageBoxEx.Show("控制器硬件资源不足，未能绑定！");
                return false;
            }

            // A ProductDspp is entered in every table of the same set, and its channel bit is ORed
            // in. Tables without an entry are logged and skipped, and the result is still true.
            if (prod is ProductDspp)
            {
                foreach (DeviceEntity ccdnentity in same)
                {
                    ProductCCnD ProductCCnD = (ProductCCnD)ccdnentity.Target;

                    CCnDLinkDevice cntdevice = ProductCCnD.alisArea.FindAsOrNull(prod);
                    if (cntdevice == null)
                    {
                        System.Console.WriteLine(string.Format("检查时资源充足，绑定时未能成功:{0} => {1}", prod.TextTwo, ProductCCnD.TextTwo));
                        continue;
                    }
                    else
                    {
                        System.Console.WriteLine(string.Format("绑定:{0} => {1}", prod.TextTwo, ProductCCnD.TextTwo));
                        cntdevice.mac = prod.mac;
                        cntdevice.prod = prod;

                        cntdevice.type = 0;
                        // These tests run in order and each overwrites type, so the last matching
                        // product type decides the stored value.
                        if (prod is ProductDspd) cntdevice.type = Protocol.DEVTYPE.DSPD;
                        if (prod is ProductDspp) cntdevice.type = Protocol.DEVTYPE.DSPP;
                        if (prod is ProductDspt) cntdevice.type = Protocol.DEVTYPE.DSPT;

                        cntdevice.chanFlag |= (byte)(1 << chan);

                        ProductCCnD.MessageProcess(UP, UserMessage.MSG_TYPE.UPDATAUI, OM);

                        int link = ProductCCnD.alisArea.link.IndexOf(cntdevice);
                        // The link is written only for a device with a nonzero mac, while the UI
                        // update is sent either way.
                        if (prod.mac != 0)
                            Communication.PackCCnD.NewPackLink(ref ProductCCnD, link, Communication.OpCode.Writ);
                    }
                }
                return true;
            }
            else if (prod is ProductCCnD)
            {
                // A ProductCCnD joining the set is linked both ways: each table in same gets an
                // entry for it, and its own table gets an entry for each of them.
                ProductCCnD prod0 = (ProductCCnD)prod;

                foreach (DeviceEntity ccdnentity in same)
                {
                    ProductCCnD ProductCCnD = (ProductCCnD)ccdnentity.Target;

                    CCnDLinkDevice cntdeviceA = ProductCCnD.alisArea.FindAsOrNull(prod);
                    if (cntdeviceA == null)
                    {
                        System.Console.WriteLine(string.Format("检查时资源充足，绑定时未能成功:\n{0} => {1}", prod.TextTwo, ProductCCnD.TextTwo));
                        continue;
                    }
                    else
                    {
                        System.Console.WriteLine(string.Format("绑定:\n{0} => {1}", prod.TextTwo, ProductCCnD.TextTwo));
                        cntdeviceA.prod = prod;
                        cntdeviceA.type = Protocol.DEVTYPE.CCND;
                        cntdeviceA.type = Protocol.DEVTYPE.CCND;
                        cntdeviceA.mac = prod.mac;
                        cntdeviceA.chanFlag |= (byte)(1 << chan);
                        ProductCCnD.MessageProcess(UP, UserMessage.MSG_TYPE.UPDATAUI, OM);

                        int link = ProductCCnD.alisArea.link.IndexOf(cntdeviceA);
                        if (prod.mac != 0)
                            Communication.PackCCnD.NewPackLink(ref ProductCCnD, link, Communication.OpCode.Writ);

                        // The back-link into the joining ProductCCnD's table is written only when
                        // the partner's mac is nonzero.
                        CCnDLinkDevice cntdeviceB = ((ProductCCnD)prod).alisArea.FindAsOrNull(ProductCCnD);
                        if (cntdeviceB == null)
                        {
                            System.Console.WriteLine(string.Format("检查时资源充足，绑定时未能成功:\n{0} => {1}", ProductCCnD.TextTwo, prod.TextTwo));
                            continue;
                        }
                        else
                        {
                            cntdeviceB.prod = ProductCCnD;
                            cntdeviceB.type = Protocol.DEVTYPE.CCND;
                            cntdeviceB.type = Protocol.DEVTYPE.CCND;
                            cntdeviceB.mac = ProductCCnD.mac;
                            cntdeviceB.chanFlag |= (byte)(1 << chan);
                            link = ((ProductCCnD)prod).alisArea.link.IndexOf(cntdeviceB);
                            if (cntdeviceB.mac != 0)
                                Communication.PackCCnD.NewPackLink(ref prod0, link, Communication.OpCode.Writ);
                        }
                    }
                }

                // Copies every DSPP entry, with its channel bits, from the first table in same
                // into the joining ProductCCnD, so it takes over the same device bindings. same[0]
                // exists because Find always puts the selected ProductCCnD into same.
                foreach (CCnDLinkDevice cntdevice in ((ProductCCnD)(same[0].Target)).alisArea.link)
                {
                    if (cntdevice.type == Protocol.DEVTYPE.DSPP)
                    {
                        CCnDLinkDevice cntdevice1 = prod0.alisArea.FindAsOrNull(cntdevice.prod, cntdevice.mac);
                        if (cntdevice1 == null)
                        {
                            System.Console.WriteLine(string.Format("检查时资源充足，绑定时未能成功:{0} => {1}", cntdevice.TextTwo, prod.TextTwo));
                            continue;
                        }
                        else
                        {
                            System.Console.WriteLine(string.Format("绑定:{0} => {1}", cntdevice.TextTwo, prod.TextTwo));
                            cntdevice1.mac = cntdevice.mac;
                            cntdevice1.prod = cntdevice.prod;
                            cntdevice1.type = cntdevice.type;
                            cntdevice1.chanFlag = cntdevice.chanFlag;

                            int link = prod0.alisArea.link.IndexOf(cntdevice1);
                            if (cntdevice1.mac != 0)
                                Communication.PackCCnD.NewPackLink(ref prod0, link, Communication.OpCode.Writ);
                        }
                    }
                }

                // Volume and Source are copied from the same table, and the joining ProductCCnD's
                // UI is refreshed once.
                prod0.Option.Volume = ((ProductCCnD)(same[0].Target)).Option.Volume;
                prod0.Option.Source = ((ProductCCnD)(same[0].Target)).Option.Source;
                prod0.MessageProcess(UP, UserMessage.MSG_TYPE.UPDATAUI, OM);
                return true;
            }
            // Targets that are neither ProductDspp nor ProductCCnD bind nothing, so the caller
            // leaves ChanFlag unchanged.
            return false;
        }

        private void EntityRestore(DeviceEntity entity)
        {
            // Runs for each newly added tile; targets other than ProductCCnD and ProductDspp are
            // left alone.
            ProductCCnD ccnd = entity.Target as ProductCCnD;
            if (ccnd != null)
            {
                EntityRestore(ccnd);
                return;
            }
            ProductDspp dspp = entity.Target as ProductDspp;
            if (dspp != null)
            {
                EntityRestore(dspp);
                return;
            }
        }

        public void EntityRestore(ProductCCnD ccnd)
        {
            // Virtual entities are skipped. For the rest, link entries found by mac are repointed
            // to the current objects whenever their stored reference is a different object.
            if (ccnd.EntityState == EntityState.Virtual)
                return;
            UserMessage.P2P UP = new UserMessage.P2P(UserMessage.MsgSource.WORK);
            UserMessage.OneValueMessage<int> OM = new UserMessage.OneValueMessage<int>(2);
            foreach (DeviceEntity entity in listBtn)
            {
                if (entity.Target != ccnd)
                {
                    ProductBase prod = entity.Target as ProductBase;
                    if (prod != null)
                    {
                        // Entries are looked up by mac only for products with a nonzero mac. A
                        // match is repointed to this tile's product, without a UI update.
                        if (prod.mac != 0)
                        {
                            CCnDLinkDevice cntdevice = ccnd.alisArea.FindAsOnly((prod).mac);
                            //当前CCND设备设备当中的数据被重连（但并未提交）后，连接关系多了
                            if (cntdevice != null && (object)cntdevice.prod != (object)prod)
                            {
                                cntdevice.prod = prod;
                            }
                        }
                        // In the other direction, another ProductCCnD's entry for this mac is
                        // repointed to ccnd, and ccnd's UI is updated.
                        ProductCCnD ProductCCnD = prod as ProductCCnD;
                        if (ProductCCnD != null)
                        {
                            CCnDLinkDevice cntdevice = ProductCCnD.alisArea.FindAsOnly(ccnd.mac);
                            //此CCND设备设备设备当中的数据被重连（但并未提交）后，连接关系多了
                            if (cntdevice != null && (object)cntdevice.prod != (object)ccnd)
                            {
                                cntdevice.prod = ccnd;
                                ccnd.MessageProcess(UP, UserMessage.MSG_TYPE.UPDATAUI, OM);
                            }
                        }
                    }
                }
            }
        }
        //重启后列表里第一个判断list里其他的绑定关系是否一致

        private void EntityRestore(ProductDspp dspp)
        {
            // Same repointing as the ProductCCnD overload, but only the tables of ProductCCnD
            // tiles are checked for this ProductDspp's mac.
            if (dspp.EntityState == EntityState.Virtual)
                return;

            UserMessage.P2P UP = new UserMessage.P2P(UserMessage.MsgSource.WORK);
            UserMessage.OneValueMessage<int> OM = new UserMessage.OneValueMessage<int>(2);
            foreach (DeviceEntity entity in listBtn)
            {
                if (entity.Target != dspp)
                {
                    ProductCCnD ProductCCnD = entity.Target as ProductCCnD;
                    if (ProductCCnD != null)
                    {
                        CCnDLinkDevice cntdevice = ProductCCnD.alisArea.FindAsOnly((dspp).mac);
                        //此CCND设备设备设备当中的数据被重连（但并未提交）后，连接关系多了
                        if (cntdevice != null && (object)cntdevice.prod != (object)dspp)
                        {
                            cntdevice.prod = dspp;
                            ProductCCnD.MessageProcess(UP, UserMessage.MSG_TYPE.UPDATAUI, OM);
                        }
                    }
                }
            }
        }
        //重启后，dspp绑定

        private void BindingEnable(ProductCCnD a, ProductCCnD b)
        {
            // Fills a's entry for b as a one-channel CCND binding. It returns without change when
            // either is null, when no entry is available, or when the entry already points to b.
            if (a == null || b == null)
                return;
            CCnDLinkDevice cntdevice = a.alisArea.FindAsOrNull(b);
            if (cntdevice == null)
                return;
            if ((object)cntdevice.prod == (object)b)
                return;

            // Here bMac0 holds b.mac != 0, so the write happens only for a nonzero mac.
            bool bMac0 = b.mac != 0;
            cntdevice.mac = b.mac;
            cntdevice.prod = b;
            cntdevice.type = Protocol.DEVTYPE.CCND;
            cntdevice.chanFlag = 1;

            if (bMac0)
                Communication.PackCCnD.NewPackLink(ref a, a.alisArea.link.IndexOf(cntdevice), Communication.OpCode.Writ);
        }

        private void BindingDisable(ProductCCnD a, ProductCCnD b)
        {
            if (a == null || b == null)
                return;
            // Blanks a's entry for b. bMac0 holds whether the entry had a nonzero mac before
            // blanking, and only then is the change written.
            CCnDLinkDevice cntdevice = a.alisArea.FindAsOnly(b);
            if (cntdevice == null)
                return;

            bool bMac0 = cntdevice.mac != 0;
            cntdevice.prod = null;
            cntdevice.mac = 0;
            cntdevice.type = 0;
            cntdevice.chanFlag = 0;

            if (bMac0)
                Communication.PackCCnD.NewPackLink(ref a, a.alisArea.link.IndexOf(cntdevice), Communication.OpCode.Writ);
        }

        public void BindingClear(DeviceEntity entity)
        {
            // Removes every CCND and DSPP binding from this ProductCCnD's table, including the
            // back-links in partner tables, then refreshes its UI once.
            ProductCCnD ccnd = entity.Target as ProductCCnD;
            if (ccnd == null)
                return;
            for (int i = 0; i < ccnd.alisArea.linkLen; i++)
            {
                CCnDLinkDevice cntdevice = ccnd.alisArea.link[i];
                if (cntdevice.type == Protocol.DEVTYPE.CCND)
                {
                    // The partner's entry for this ProductCCnD is cleared first. A null partner
                    // makes BindingDisable return without change.
                    BindingDisable((ProductCCnD)cntdevice.prod, ccnd);

                    bool bMac0 = cntdevice.mac != 0;
                    cntdevice.prod = null;
                    cntdevice.mac = 0;
                    cntdevice.type = 0;
                    cntdevice.chanFlag = 0;
                    if (bMac0)
                        Communication.PackCCnD.NewPackLink(ref ccnd, i, Communication.OpCode.Writ);
                }
                // The CCND branch above already set type to 0, so this test is false for an entry
                // that branch handled.
                if (cntdevice.type == Protocol.DEVTYPE.DSPP)
                {
                    bool bMac0 = cntdevice.mac != 0;
                    cntdevice.prod = null;
                    cntdevice.mac = 0;
                    cntdevice.type = 0;
                    cntdevice.chanFlag = 0;
                    if (bMac0)
                        Communication.PackCCnD.NewPackLink(ref ccnd, i, Communication.OpCode.Writ);
                }
            }

            UserMessage.P2P UP = new UserMessage.P2P(UserMessage.MsgSource.WORK);
            UserMessage.OneValueMessage<int> OM = new UserMessage.OneValueMessage<int>(2);
            ccnd.MessageProcess(UP, UserMessage.MSG_TYPE.UPDATAUI, OM);
        }

        //添加设备
        public void EntityAdd(DeviceEntity entity)
        {
            // A new tile takes the slot after the last tile in the list, not the first gap.
            // Example with CountRow 4: last at col 2 row 3 gives ident 12, so col 3 row 0.
            int ident = 0;
            if (listBtn.Count != 0)
            {
                DeviceEntity last = listBtn[listBtn.Count - 1];
                ident = last.Col * CountRow + last.Row + 1;
            }
            entity.Col = ident / CountRow;
            entity.Row = ident % CountRow;
            entity.Rect = new Rectangle(0, 0, EntityW - 1, EntityH - 1);

            // Pixel origin is (160*col+10, 50*row+10). Example: col 3 row 0 gives (490, 10).
            int x = (EntityW + EntityPad) * entity.Col + EntityPad;
            int y = (EntityH + EntityPad) * entity.Row + EntityPad;
            entity.Rect.Offset(x, y);
            // When the column lies past the visible columns, the control is widened to
            // 10+160*(col+1), for example 650 for col 3. The resize then recomputes CountCol
            // through OnResize.
            if (entity.Col >= CountCol)
            {
                x = EntityPad + (EntityW + EntityPad) * (entity.Col + 1);
                Size = new Size(x, Height);
            }
            listBtn.Add(entity);

            // Restores links that refer to this tile's product by mac before the first paint.
            EntityRestore(entity);
            ReDraw();
        }

        //移除设备
        public void EntityDel(DeviceEntity entity)
        {
            // Removes by equality; a tile that is not in the list is ignored, and the view is
            // redrawn either way.
            listBtn.Remove(entity);
            ReDraw();
        }

        //移除所有选择设备
        public void EntityDel()                              //后台线程
        {
            // Iterates backwards so RemoveAt does not shift elements that have not been visited
            // yet.
            for (int i = listBtn.Count - 1; i >= 0; i--)
            {
                if (listBtn[i].Select)
                    listBtn.RemoveAt(i);
            }
            ReDraw();
        }

        //设置设备位置
        public void EntitySetLocation(DeviceEntity entity, int r, int c)
        {
            entity.Row = r;
            entity.Col = c;
            // Sets the grid slot and pixel rectangle only. The caller is responsible for
            // redrawing.
            entity.Rect = new Rectangle(0, 0, EntityW - 1, EntityH - 1);
            int x = (EntityW + EntityPad) * entity.Col + EntityPad;
            int y = (EntityH + EntityPad) * entity.Row + EntityPad;
            entity.Rect.Offset(x, y);
        }

        //移动设备
        public void EntityMove(DeviceEntity entity, int rinc, int cinc)
        {
            // The Moved mark keeps a tile from moving twice when several selected tiles push each
            // other in one drag.
            if (entity.Moved)
                return;

            int r = entity.Row + rinc;
            int c = entity.Col + cinc;

            // A target outside the current grid leaves the tile where it is, with no error.
            if (r < 0 || r >= CountRow)
                return;
            if (c < 0 || c >= CountCol)
                return;

            // Moves into a free slot. An occupied slot is vacated only if both tiles are selected
            // and the occupant has not moved yet. Example: selected A at row 0 and B at row 1,
            // dragged down one row: B moves to row 2 if free, then A takes row 1. If B cannot
            // move, A stays too.
            DeviceEntity entity1 = listBtn.Find(a => a.Row == r && a.Col == c);
            if (entity1 == null)
            {
                EntitySetLocation(entity, r, c);
                entity.Moved = true;
                return;
            }

            if (entity.Select && entity1.Select && !entity1.Moved)
            {
                EntityMove(entity1, rinc, cinc);
                if (entity1.Row != r || entity1.Col != c)
                {
                    EntitySetLocation(entity, r, c);
                    entity.Moved = true;
                }
            }
        }

        protected void DrawEntity(DeviceEntity entity, Graphics grap, bool back)
        {
            // back = true draws opaque at the stored spot for the background layer. false draws at
            // alpha 127, offset by the drag delta, for the overlay.
            int alpha = back ? 0xff : 127;
            Brush brush;

            brush = new SolidBrush(Color.FromArgb(alpha, 0, 0, 0));
            Rectangle rect = new Rectangle(entity.Rect.X, entity.Rect.Y, entity.Rect.Width, entity.Rect.Height);
            if (!back)
                rect.Offset(new Point(PointStop.X - PointStar.X, PointStop.Y - PointStar.Y));
            grap.FillRectangle(brush, rect);
            brush.Dispose();

            if (!string.IsNullOrEmpty(entity.Text))
            {
                Color col = Color.LightGray;
                brush = new SolidBrush(Color.FromArgb(alpha, col.R, col.G, col.B));
                SizeF size = grap.MeasureString(entity.Text, Font);
                float left = rect.X + rect.Width * 0.5f - size.Width * 0.5f;
                // The label is centred in the tile minus its bottom 15 px, which are left for the
                // channel boxes or the status bar.
                float top = rect.Y + (rect.Height - 15) * 0.5f - Font.Height * 0.5f;
                grap.DrawString(entity.Text, Font, brush, left, top);
                brush.Dispose();
            }

            if (GroupSelectChan)
            {

                // Up to four boxes are drawn, limited by ChanCnt; GetBrushIndex picks each box's
                // colour.
                Rectangle[] rectArray = getChanRectangle(rect);

                SolidBrush BrushDark = new SolidBrush(Color.FromArgb(alpha, 64, 64, 64));
                SolidBrush BrushEnable = new SolidBrush(Color.FromArgb(alpha, Color.DimGray));
                SolidBrush BrushSelect = new SolidBrush(Color.FromArgb(alpha, Color.LimeGreen));
                SolidBrush BrushOccupy = new SolidBrush(Color.FromArgb(alpha, Color.DarkRed));
                SolidBrush[] BrushArray = new SolidBrush[] { BrushDark, BrushEnable, BrushSelect, BrushOccupy };

                if (entity.ChanCnt >= 1)
                    grap.FillRectangle(BrushArray[GetBrushIndex(entity, 0x01)], rectArray[0]);

                if (entity.ChanCnt >= 2)
                    grap.FillRectangle(BrushArray[GetBrushIndex(entity, 0x02)], rectArray[1]);

                if (entity.ChanCnt >= 3)
                    grap.FillRectangle(BrushArray[GetBrushIndex(entity, 0x04)], rectArray[2]);

                if (entity.ChanCnt >= 4)
                    grap.FillRectangle(BrushArray[GetBrushIndex(entity, 0x08)], rectArray[3]);

                BrushDark.Dispose();
                BrushEnable.Dispose();
                BrushSelect.Dispose();
                BrushOccupy.Dispose();
            }
            else
            {
                // Status bar 5 px high, inset 6 px from the sides and 10 px from the bottom edge.
                if ((int)entity.Status <= Colors.Length - 1)
                {
                    Color col = Colors[(int)entity.Status];
                    brush = new SolidBrush(Color.FromArgb(alpha, col.R, col.G, col.B));
                    Rectangle rectStatus = new Rectangle(rect.X + 6, rect.Y + rect.Height - 10, rect.Width - 12, 5);
                    grap.FillRectangle(brush, rectStatus);
                    brush.Dispose();
                }
            }

            // The selection outline is drawn last so it stays on top of the fill and boxes.
            if (entity.Select)
            {
                Pen pen = new Pen(Color.FromArgb(alpha, 168, 218, 252), 1);
                grap.DrawRectangle(pen, rect);
                pen.Dispose();
            }
        }

        private int GetBrushIndex(DeviceEntity entity, uint mask)
        {
            // Priority order is disabled, occupied, bound, then free. Example: EnabFlag 0b11,
            // OccupyFlag 0b01 and ChanFlag 0b11 give index 3 (dark red) for mask 1 and index 2
            // (green) for mask 2.
            if ((entity.EnabFlag & mask) == 0)
                return 0;
            else if ((entity.OccupyFlag & mask) != 0)
                return 3;
            else if ((entity.ChanFlag & mask) != 0)
                return 2;
            else
                return 1;
        }

        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            // Only echoes the text to the console; the text is committed by Enter or on Leave.
            System.Console.WriteLine(((TextBox)sender).Text);
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits the text to the group Ident or the ProductCCnD Alias1 and to the tile
            // label, then hides the box. The alias change is also written out. Form captions are
            // updated only by the Leave handler.
            if (e.KeyData == Keys.Enter)
            {
                TextBox text = (TextBox)sender;
                // Tag is read from the single TextBox field, which is the same control as sender.
                DeviceEntity entity = (DeviceEntity)TextBox.Tag;
                GroupBass group = entity.Target as GroupBass;
                if (group != null)
                {
                    group.Ident = text.Text;
                    entity.Text = text.Text;
                }
                else
                {
                    ProductCCnD ccnd = entity.Target as ProductCCnD;
                    if (ccnd != null)
                    {
                        ccnd.alisArea.Alias1 = text.Text;
                        entity.Text = text.Text;
                        Communication.PackCCnD.NewPackAlias1(ref ccnd, Communication.OpCode.Writ);
                    }
                }
                text.Hide();
            }
        }
        /// <summary>
        /// Commits the same way as Enter when focus leaves the box, and also renames the open form
        /// and the control that hosts it.
        /// </summary>
        private void TextBox_Leave(object sender, EventArgs e)
        {
            TextBox text = (TextBox)sender;
            DeviceEntity entity = (DeviceEntity)TextBox.Tag;
            GroupBass group = entity.Target as GroupBass;
            if (group != null)
            {
                group.Ident = text.Text;
                if (group.form != null && !group.form.IsDisposed)
                {
                    group.form.Text = text.Text;
                    group.form.Parent.Text = text.Text;
                }
                entity.Text = text.Text;
            }
            else
            {
                ProductCCnD ccnd = entity.Target as ProductCCnD;
                if (ccnd != null)
                {
                    ccnd.alisArea.Alias1 = text.Text;
                    if (ccnd.form != null && !ccnd.form.IsDisposed)
                    {
                        ccnd.form.Text = text.Text;
                        ccnd.form.Parent.Text = text.Text;
                    }
                    entity.Text = text.Text;
                    Communication.PackCCnD.NewPackAlias1(ref ccnd, Communication.OpCode.Writ);
                }
            }
            text.Hide();
        }

        private Rectangle[] getChanRectangle(Rectangle rect)
        {
            int pad = 5;
            // Four equal boxes share the width left after a 6 px inset on each side and three 5 px
            // gaps. Example: Rect width 149 gives w = (149-12-15)/4 = 30, so boxes start at x+6,
            // +41, +76 and +111. All four are returned whatever ChanCnt is.
            int w = (rect.Width - 12 - pad * 3) / 4;

            Rectangle rect1 = new Rectangle(rect.X + 6 + (w + pad) * 0, rect.Y + rect.Height - 15, w, 10);
            Rectangle rect2 = new Rectangle(rect.X + 6 + (w + pad) * 1, rect.Y + rect.Height - 15, w, 10);
            Rectangle rect3 = new Rectangle(rect.X + 6 + (w + pad) * 2, rect.Y + rect.Height - 15, w, 10);
            Rectangle rect4 = new Rectangle(rect.X + 6 + (w + pad) * 3, rect.Y + rect.Height - 15, w, 10);
            return new Rectangle[] { rect1, rect2, rect3, rect4 };
        }

        private Rectangle getTextRectangle(DeviceEntity entity)
        {
            // Measures with a Graphics made from BackImage, so ReDraw must have created it first.
            // The result is at least 50 x 20 and uses the same centring as the label in
            // DrawEntity.
            SizeF size = Graphics.FromImage(BackImage).MeasureString(entity.Text, Font);
            if (size.Width < 50)
                size.Width = 50;
            if (size.Height < 20)
                size.Height = 20;
            float left = entity.Rect.X + entity.Rect.Width * 0.5f - size.Width * 0.5f;
            float top = entity.Rect.Y + (entity.Rect.Height - 15) * 0.5f - Font.Height * 0.5f;
            return new Rectangle((int)left, (int)top, (int)size.Width, (int)size.Height);
        }

        /// <summary>
        /// Returns the live list, so changes made by callers affect drawing and hit-testing
        /// directly.
        /// </summary>
        public List<DeviceEntity> ListBtn { get { return listBtn; } }

    }
}
