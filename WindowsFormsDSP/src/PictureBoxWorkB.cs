/*
 * Lays out device, controller and group tiles on a column-major grid inside a picture box. It
 * draws them in two bitmap layers and turns mouse and keyboard input into selection, dragging,
 * renaming and channel binding. Tiles live in listBtn, where EntityAdd or EntitySetLocation set
 * their Row, Col and Rect. ReDraw then paints the opaque tiles into BackgroundImage, and the
 * selection frame or drag ghost into Image. Mode attaches one of three mouse handler sets: in mode
 * 0 the press records PointStar and EntityMouse, moves track PointStop, and the release funnels
 * into one click handler. Picking a group or controller tile sets GroupSelectChan, after which
 * clicks on a device's channel slots bind or unbind it through group link lists or controller link
 * tables, with write packets sent for changed controller entries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace WindowsFormsDSP
{
    /// <summary>
    /// The tile list, mouse mode and channel-view state belong to each instance, while the cell
    /// pitch and status colours are static and shared by every instance.
    /// </summary>
    public class PictureBoxWorkB : PictureBox,WindowsFormsDSP.UserMessage.IBaseMsg
    {
        /// <summary>
        /// Cell pitch in pixels: a cell is EntityW+EntityPad wide and EntityH+EntityPad high, so
        /// with pad 0 a cell is 120 by 30, and a tile Rect is 119 by 29.
        /// </summary>
        static protected int EntityW = 120;
        static protected int EntityH = 30;
        /// <summary>
        /// Static, so the constructor's reset to 0 applies to all instances; every grid calculation
        /// divides by EntityW+EntityPad or EntityH+EntityPad.
        /// </summary>
        static protected int EntityPad = 0;
        protected delegate void DelegateReDraw();
        /// <summary>
        /// Indexed by (int)entity.Status in DrawEntity; only status values 0 to 4 have a colour,
        /// and larger values draw no status bar.
        /// </summary>
        static protected Color[] Colors = new Color[] { Color.Black, Color.DimGray, Color.Red, Color.LimeGreen, Color.DarkViolet };

        /// <summary>
        /// Row and column capacity come from the size at construction and are recomputed by
        /// OnResize; EntityAdd divides by CountRow, so the control must be at least
        /// EntityH+EntityPad pixels high before tiles are added.
        /// </summary>
        public PictureBoxWorkB()
        {
            EntityPad = 0;
            listBtn = new List<DeviceEntity>();
            CountRow = Height / (EntityH + EntityPad);
            CountCol = Width / (EntityW + EntityPad);
        }

        public WindowsFormsDSP.UserMessage.UserBaseMsgEvent MessageEvent;

        /// <summary>
        /// Acts only on FIND; every other command falls through, and the return value is 0 in all
        /// cases.
        /// </summary>
        public int MessageProcess(WindowsFormsDSP.UserMessage.P2P p, WindowsFormsDSP.UserMessage.MSG_TYPE cmd, WindowsFormsDSP.UserMessage.BaseMessage msg)
        {
            switch (cmd)
            {
                case UserMessage.MSG_TYPE.FIND:
                    // The message carries the direction in value1 (0 steps backwards, anything
                    // else forwards) and the wanted kind in value2 (0 for ProductDspx, 1 for
                    // GroupBass); the found Target is written back into value3.
                    var msgf = msg as UserMessage.ThreeValueMessage<int, int, object>;
                    if (msgf != null)
                    {
                        // The search starts one step away from the current EntityMouse and wraps
                        // at both ends: with 5 tiles and the current one at index 4, a forward
                        // step goes to 0 and a backward step to 3.
                        int index_l = ListBtn.Count - 1;
                        int index_c = ListBtn.IndexOf(EntityMouse);
                        int index = index_c;
                        if (msgf.value1 == 0) index = index == 0 ? index_l : index - 1;
                        else index = index == index_l ? 0 : index + 1;
                        DeviceEntity entity = null;
                        // The loop ends when the index comes back to index_c, so the current tile
                        // itself is never tested: with 5 tiles, index_c 2 and a forward search,
                        // indices 3, 4, 0 and 1 are checked.
                        do
                        {
                            entity = ListBtn[index];
                            // && binds tighter than ||, so this reads (value2 is 0 and Target is
                            // ProductDspx) or (value2 is 1 and Target is GroupBass).
                            if (msgf.value2 == 0 && entity.Target is ProductDspx || msgf.value2 == 1 && entity.Target is GroupBass)
                            {
                                // The first match moves the single focus: the old EntityMouse
                                // loses Select, the new tile gains it, and the grid is repainted
                                // before the loop is left.
                                msgf.value3 = entity.Target;
                                EntityMouse.Select = false;
                                EntityMouse = entity;
                                EntityMouse.Select = true;
                                ReDraw();
                                break;
                            }
                            if (msgf.value1 == 0) index = index == 0 ? index_l : index - 1;
                            else index = index == index_l ? 0 : index + 1;
                        } while (index != index_c);
                    }
                    break;
                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Attaches or detaches one set of five mouse handlers. Mode 0 gives select, frame and
        /// drag, mode 1 gives single selection with FormShow/FormHide, and the mode 2 handlers do
        /// nothing. Enabling twice adds each handler twice, so enable and disable calls must pair.
        /// For any mode value, including unknown ones, the selection is cleared and the grid
        /// repainted at the end.
        /// </summary>
        public void Mode(int mode, bool en)
        {
            switch (mode)
            {
                case 0:
                    if (en)
                    {
                        this.MouseDown += Mode0_MouseDown;
                        this.MouseMove += Mode0_MouseMove;
                        this.MouseUp += Mode0_MouseUp;
                        this.MouseClick += Mode0_MouseClick;
                        this.MouseDoubleClick += Mode0_MouseDoubleClick;
                    }
                    else
                    {
                        this.MouseDown -= Mode0_MouseDown;
                        this.MouseMove -= Mode0_MouseMove;
                        this.MouseUp -= Mode0_MouseUp;
                        this.MouseClick -= Mode0_MouseClick;
                        this.MouseDoubleClick -= Mode0_MouseDoubleClick;
                    }
                    break;
                case 1:
                    if (en)
                    {
                        this.MouseDown += Mode1_MouseDown;
                        this.MouseMove += Mode1_MouseMove;
                        this.MouseUp += Mode1_MouseUp;
                        this.MouseClick += Mode1_MouseClick;
                        this.MouseDoubleClick += Mode1_MouseDoubleClick;
                    }
                    else
                    {
                        this.MouseDown -= Mode1_MouseDown;
                        this.MouseMove -= Mode1_MouseMove;
                        this.MouseUp -= Mode1_MouseUp;
                        this.MouseClick -= Mode1_MouseClick;
                        this.MouseDoubleClick -= Mode1_MouseDoubleClick;
                    }
                    break;
                case 2:
                    if (en)
                    {
                        this.MouseDown += Mode2_MouseDown;
                        this.MouseMove += Mode2_MouseMove;
                        this.MouseUp += Mode2_MouseUp;
                        this.MouseClick += Mode2_MouseClick;
                        this.MouseDoubleClick += Mode2_MouseDoubleClick;
                    }
                    else
                    {
                        this.MouseDown -= Mode2_MouseDown;
                        this.MouseMove -= Mode2_MouseMove;
                        this.MouseUp -= Mode2_MouseUp;
                        this.MouseClick -= Mode2_MouseClick;
                        this.MouseDoubleClick -= Mode2_MouseDoubleClick;
                    }
                    break;
                default:
                    break;
            }
            CancelSelectAll();
        }

        /// <summary>
        /// Set false on each mode-0 press and true once the click logic has run, so MouseUp runs
        /// that logic itself only when no click handler has done so yet.
        /// </summary>
        protected bool ClickFinished;
        protected bool EnterMove;

        /// <summary>
        /// Grid capacity in cells, from the control size divided by the cell pitch; cells are
        /// numbered column-major as Col*CountRow+Row.
        /// </summary>
        protected int CountRow;
        protected int CountCol;

        /// <summary>
        /// Tiles in drawing order. MovedEntity re-sorts it column-major, and EntityAdd places a new
        /// tile after the last entry, so this order decides where the next tile lands.
        /// </summary>
        protected List<DeviceEntity> listBtn;
        public List<DeviceEntity> ListBtn
        {
            get { return listBtn; }
        }

        /// <summary>
        /// BackImage holds the opaque tiles and is shown as BackgroundImage; MidlImage is a
        /// transparent layer shown as Image for the selection frame and the drag ghost. ReDraw
        /// recreates each only when its size differs from the control.
        /// </summary>
        protected Bitmap BackImage;
        protected Bitmap MidlImage;

        /// <summary>
        /// True while the grid is in channel-slot view after a group or controller tile was picked.
        /// DrawEntity then draws slots instead of status bars, and OnceSelect treats clicks on
        /// device tiles as bind or unbind.
        /// </summary>
        public bool GroupSelectChan;

        /// <summary>
        /// MoveFrame when the press began on empty space, MoveEntity when it began on a tile, and
        /// None once the click has been handled.
        /// </summary>
        protected WindowsFormsDSP.MoveStatus MoveStatus;

        /// <summary>
        /// Press point and latest pointer point in control coordinates; their difference is the
        /// drag offset, and their equality tells a click from a drag.
        /// </summary>
        protected Point PointStar;
        protected Point PointStop;

        #region Event Handler

        public delegate void MouseHandler(object sender, MouseEventArgs e);

        private void ClearAllHandlers(ref EventHandler @event)
        {
        }

        /// <summary>
        /// Rebuilds both layers from scratch on every call. A call from another thread is passed to
        /// the UI thread with Invoke, which waits until the repaint is done.
        /// </summary>
        public void ReDraw()
        {
            if (InvokeRequired)
            {
                DelegateReDraw d = new DelegateReDraw(ReDraw);
                Invoke(d);//主线程调用刷新代理
                return;
            }

            // A bitmap of the old size is disposed so the layer always matches the control; after
            // a resize from 600x150 to 720x150, a new 720x150 bitmap is made.
            if (BackImage != null && BackImage.Size != Size)
            {
                BackImage.Dispose();
                BackImage = null;
            }

            if (BackImage == null) BackImage = new Bitmap(Width, Height);

            Graphics graph = Graphics.FromImage(BackImage);
            graph.SmoothingMode = SmoothingMode.HighSpeed;

            graph.Clear(this.BackColor);
            Pen p = new Pen(Color.FromArgb(48, 48, 48), 1);
            // The border uses Width-1 and Height-1 because DrawRectangle draws one pixel past the
            // given width and height.
            graph.DrawRectangle(p, new Rectangle(0, 0, Width - 1, Height - 1));
            p.Dispose();

            if (listBtn != null && listBtn.Count > 0)
            {
                for (int i = 0; i < listBtn.Count; i++)
                {
                    DrawEntity(listBtn[i], graph, true);
                }
            }


            // The previous background is disposed only after the new one is assigned, so the
            // control never shows a disposed bitmap; when BackImage is already the background,
            // nothing is swapped.
            if (this.BackgroundImage != BackImage)
            {
                Image t = BackgroundImage;
                this.BackgroundImage = BackImage;
                if (t != null)
                {
                    t.Dispose();
                    t = null;
                }
            }



            if (MidlImage != null && MidlImage.Size != Size)
            {
                MidlImage.Dispose();
                MidlImage = null;
            }

            if (MidlImage == null) MidlImage = new Bitmap(Width, Height);

            graph = Graphics.FromImage(MidlImage);
            graph.SmoothingMode = SmoothingMode.HighSpeed;

            // The mid layer starts fully transparent so that only the frame or the ghost tiles
            // cover the background.
            graph.Clear(Color.Transparent);

            //框选框
            if (MoveStatus == WindowsFormsDSP.MoveStatus.MoveFrame)
            {
                p = new Pen(Color.Red, 1);
                // The corners are normalised so that dragging up or left still gives a positive
                // rectangle: start (50,80) and stop (20,100) give x 20, y 80, width 30, height 20.
                int x1 = PointStar.X < PointStop.X ? PointStar.X : PointStop.X;
                int y1 = PointStar.Y < PointStop.Y ? PointStar.Y : PointStop.Y;
                int width = PointStar.X < PointStop.X ? PointStop.X - PointStar.X : PointStar.X - PointStop.X;
                int height = PointStar.Y < PointStop.Y ? PointStop.Y - PointStar.Y : PointStar.Y - PointStop.Y;
                Rectangle rect = new Rectangle(x1, y1, width, height);
                graph.DrawRectangle(p, rect);
                p.Dispose();
            }


            if (MoveStatus == WindowsFormsDSP.MoveStatus.MoveEntity && EntityMouse != null)
            {
                List<DeviceEntity> list;
                // An unselected tile is dragged alone, while a selected tile drags the whole
                // selection; this matches how MovedEntity chooses which tiles to move.
                if (!EntityMouse.Select)
                {
                    list = new List<DeviceEntity>();
                    list.Add(EntityMouse);
                }
                else
                {
                    list = listBtn.FindAll(a => a.Select);
                }
                foreach (DeviceEntity entity in list)
                {
                    DrawEntity(entity, graph, false);
                }
            }

            if (Image != MidlImage)
            {
                Image t = Image;
                Image = MidlImage;
                if (t != null)
                {
                    t.Dispose();
                    t = null;
                }
            }

            // Refresh invalidates the control and repaints it at once, so the new layers are
            // visible before the method returns.
            Refresh();//重制Picturebox
        }

        /// <summary>
        /// Pixel extent needed to show the farthest row and column in use: a largest Col of 3 and
        /// Row of 4 give 480 by 150, and an empty list still yields one cell, 120 by 30.
        /// </summary>
        public Size SizeMax()
        {
            int r = 0;
            int c = 0;
            foreach (DeviceEntity entity in listBtn)
            {
                if (entity.Row  > r) r = entity.Row;
                if (entity.Col > c) c = entity.Col;
            }
            return new Size((EntityW + EntityPad) * (c + 1), (EntityH + EntityPad) * (r + 1));
        }

        /// <summary>
        /// Capacity is recomputed from the new size before the repaint. Tiles already placed keep
        /// their Row and Col even if they now lie beyond the capacity.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            CountRow = Height / (EntityH + EntityPad);
            CountCol = Width / (EntityW + EntityPad);

            ReDraw();
        }

        /// <summary>
        /// Delete removes every selected tile. FindAll returns a separate list, so removals from
        /// listBtn do not disturb the loop, and each EntityDel call repaints. base.OnKeyDown is not
        /// called, so KeyDown subscribers are not raised by this override.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                List<DeviceEntity> entitys = ListBtn.FindAll((a) => a.Select);
                foreach (DeviceEntity del in entitys)
                {
                    EntityDel(del);
                }
            }
        }
        #endregion

        #region Event Handler

        /// <summary>
        /// Focus is taken so that Delete key presses reach OnKeyDown. The first tile whose Rect
        /// holds the point becomes EntityMouse, and that decides between dragging a tile and
        /// drawing a selection frame.
        /// </summary>
        protected void Mode0_MouseDown(object sender, MouseEventArgs e)
        {
            Console.WriteLine(string.Format("PicturnBoxWorkB.{0} {1} {2}", "Mode0_MouseDown", e.X, e.Y));

            this.Focus();
            
            ClickFinished = false;

            PointStar = new Point(e.X, e.Y);
            PointStop = new Point(e.X, e.Y);
            EntityMouse = listBtn.Find(a => a.Rect.Contains(PointStar));
            MoveStatus = EntityMouse == null ? WindowsFormsDSP.MoveStatus.MoveFrame : WindowsFormsDSP.MoveStatus.MoveEntity;
        }

        /// <summary>
        /// PointStop follows the pointer on every move, with or without a pressed button, and the
        /// layers are repainted so the frame or ghost tracks it.
        /// </summary>
        protected void Mode0_MouseMove(object sender, MouseEventArgs e)
        {
            Console.WriteLine(string.Format("PicturnBoxWorkB.{0} {1} {2}", "Mode0_MouseMove", e.X, e.Y));
            PointStop = new Point(e.X, e.Y);
            ReDraw();
        }

        protected void Mode0_MouseUp(object sender, MouseEventArgs e)
        {
            // This runs the click logic once per press. The later MouseClick handler then finds
            // MoveStatus None, because every branch of Mode0_MouseClick resets it, and does
            // nothing.
            if (ClickFinished == false) Mode0_MouseClick(sender, e);
        }

        /// <summary>
        /// Chooses the action by press kind and whether the pointer moved. An unmoved press on
        /// empty space clears the selection, and a drag on empty space frame-selects. An unmoved
        /// press on a tile runs OnceSelect, and a drag moves the tile or the selection.
        /// </summary>
        protected void Mode0_MouseClick(object sender, MouseEventArgs e)
        {
            ClickFinished = true;
            switch (MoveStatus)
            {
                case WindowsFormsDSP.MoveStatus.MoveFrame:
                    if (PointStop == PointStar) CancelSelectAll();
                    else FrameSelect();
                    break;
                case WindowsFormsDSP.MoveStatus.MoveEntity:
                    if (PointStop == PointStar) OnceSelect();
                    else MovedEntity();
                    break;
                case MoveStatus.None:
                    break;
                default:
                    break;
            }
        }

        protected void Mode0_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Console.WriteLine(string.Format("PicturnBoxWorkB.{0} {1} {2}", "Mode0_MouseDoubleClick", e.X, e.Y));
            
        }

        protected void Mode1_MouseDown(object sender, MouseEventArgs e)
        {

        }

        protected void Mode1_MouseMove(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Selects only the tile under the pointer and repaints, then raises FormShow with that
        /// tile; a release over empty space deselects all tiles and raises FormHide.
        /// </summary>
        protected void Mode1_MouseUp(object sender, MouseEventArgs e)
        {
            EntityMouse = SelectOnce(e);
            ReDraw(); 
            if (EntityMouse != null) FormShow?.Invoke(EntityMouse);
            else FormHide?.Invoke();
        }

        protected void Mode1_MouseClick(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// FormShow and FormHide are raised only from mode 1 releases.
        /// </summary>
        public delegate void FormShowHandler(DeviceEntity entity);
        public delegate void FormHideHandler();
        public event FormShowHandler FormShow;
        public event FormHideHandler FormHide;
        protected void Mode1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        protected void Mode2_MouseDown(object sender, MouseEventArgs e)
        {

        }

        protected void Mode2_MouseMove(object sender,MouseEventArgs e)
        {

        }

        protected void Mode2_MouseUp(object sender, MouseEventArgs e)
        {
            
        }

        protected void Mode2_MouseClick(object sender, MouseEventArgs e)
        {
        }

        protected void Mode2_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Handles double clicks in every mode, because it is an override rather than a Mode
        /// handler. base.OnMouseDoubleClick is not called, so handlers attached to
        /// MouseDoubleClick, including those that Mode adds, are not raised through it.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            Console.WriteLine(string.Format("PicturnBoxWork.MouseDoubleClick {0} {1} {2} {3}",
                e.Button, e.X, e.Y, e.Clicks));

            // Marks the press as handled, so the MouseUp that follows this press does not run
            // Mode0_MouseClick.
            ClickFinished = true;

            switch (e.Button)
            {
                case MouseButtons.Left:
                    {
                        switch (MoveStatus)
                        {
                            case MoveStatus.MoveFrame:
                                if (PointStop == PointStar) CancelSelectAll();
                                else FrameSelect();
                                break;
                            case MoveStatus.MoveEntity:
                                // A left double click on a tile opens it through
                                // EntityDoubleClick; right double clicks do nothing.
                                EntityDoubleClick(e);
                                break;
                        }
                    }
                    break;
                case MouseButtons.Right:
                    break;
            }
        }

        /// <summary>
        /// Both delegates receive the DeviceEntity as sender, not this control.
        /// </summary>
        public MouseHandler UserRightClick;
        public MouseHandler UserDoubleClick;
        /// <summary>
        /// A button-keyed click dispatcher. A left click raises UserRightClick with EntityMouse and
        /// then runs the same frame, select or move logic as Mode0_MouseClick. A right click raises
        /// UserRightClick only when a tile lies under the pointer.
        /// </summary>
        protected void MouseClickUser(MouseEventArgs e)
        {
            ClickFinished = true;
            PointStop = new Point(e.X, e.Y);

            switch (e.Button)
            {
                case MouseButtons.Left:
                    {
                        UserRightClick?.Invoke(EntityMouse, e);
                        switch (MoveStatus)
                        {
                            case MoveStatus.MoveFrame:
                                if (PointStop == PointStar) CancelSelectAll();
                                else FrameSelect();
                                break;
                            case MoveStatus.MoveEntity:
                                if (PointStop == PointStar) OnceSelect();
                                else MovedEntity();
                                break;
                        }
                    }
                    break;
                case MouseButtons.Right:
                    {
                        DeviceEntity entity = listBtn.Find(a => a.Rect.Contains(PointStop));
                        if (entity != null) UserRightClick?.Invoke(entity, e);
                    }
                    break;
            }
        }

        /// <summary>
        /// Every tile's selection is recomputed from scratch: a tile is selected when its Rect
        /// overlaps the frame at all, not only when it lies fully inside, and deselected otherwise.
        /// </summary>
        private void FrameSelect()
        {
            int x1 = PointStar.X < PointStop.X ? PointStar.X : PointStop.X;
            int y1 = PointStar.Y < PointStop.Y ? PointStar.Y : PointStop.Y;
            int width = PointStar.X < PointStop.X ? PointStop.X - PointStar.X : PointStar.X - PointStop.X;
            int height = PointStar.Y < PointStop.Y ? PointStop.Y - PointStar.Y : PointStar.Y - PointStop.Y;
            Rectangle rect = new Rectangle(x1, y1, width, height);
            foreach (DeviceEntity entity in listBtn)
            {
                entity.Select = rect.IntersectsWith(entity.Rect);
            }
            this.MoveStatus = WindowsFormsDSP.MoveStatus.None;
            EntityMouse = null;

            ReDraw();
        }

        /// <summary>
        /// Turns the drop point into a target cell and shifts the dragged tile by the same row and
        /// column offset; when the dragged tile is selected, the whole selection is shifted.
        /// </summary>
        private void MovedEntity()
        {
            // Integer division by the cell pitch gives the drop cell: a drop at (250,70) lands in
            // column 2, row 2, so a tile at row 0, column 1 moves by 2 rows and 1 column. The
            // division truncates toward zero, so a drop just left of or above the control counts
            // as column or row 0.
            int showx = (PointStop.X - EntityPad) / (EntityW + EntityPad);
            int showy = (PointStop.Y - EntityPad) / (EntityH + EntityPad);

            int rowinc = showy - EntityMouse.Row;
            int colinc = showx - EntityMouse.Col;

            if (rowinc != 0 || colinc != 0)
            {
                List<DeviceEntity> list;
                if (!EntityMouse.Select)
                {
                    list = new List<DeviceEntity>();
                    list.Add(EntityMouse);
                }
                else
                {
                    list = listBtn.FindAll(a => a.Select);
                }

                // Each move goes through EntityMove, which refuses cells outside the grid and
                // pushes selected neighbours ahead. Tiles that cannot move keep their cell while
                // the others still move.
                foreach (DeviceEntity entity in list)
                {
                    EntityMove(entity, rowinc, colinc);
                }
                // Moved stops a tile from moving twice within one drag and must be cleared here,
                // or the next drag would skip these tiles.
                foreach (DeviceEntity entity in list) entity.Moved = false;

                // Restores column-major order so that the last entry is again the highest cell for
                // EntityAdd. int.CompareTo returns -1, 0 or 1, so with CountRow of at least 2 the
                // column sign outweighs the row sign: column 1 against column 2 gives -CountRow
                // plus at most 1, which stays negative.
                listBtn.Sort((a, b) => a.Col.CompareTo(b.Col) * CountRow + a.Row.CompareTo(b.Row));
            }
            this.MoveStatus = WindowsFormsDSP.MoveStatus.None;
            EntityMouse = null;
            
            ReDraw();
        }

        /// <summary>
        /// Opens the double-clicked tile. Selection and channel view are cleared first. For a group
        /// or device, UserDoubleClick is raised only after any conflicting open forms have been
        /// closed with the user's consent.
        /// </summary>
        private void EntityDoubleClick(MouseEventArgs e)
        {
            PointStar = new Point(e.X, e.Y);
            // The first tile that contains the point becomes EntityMouse; if none contains it,
            // EntityMouse keeps the tile recorded by the press.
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
                foreach (DeviceEntity entity in listBtn) entity.Select = false;
                GroupSelectChan = false;
                MoveStatus = WindowsFormsDSP.MoveStatus.None;
                ReDraw();

                if (EntityMouse.Target is ProductCCnD)
                {//打开CCnD
                    UserDoubleClick?.Invoke(EntityMouse, e);
                }
                else if (EntityMouse.Target is GroupBass group)
                {//打开设备组
                    // Member devices whose form is open and not disposed block opening the group;
                    // when there are none, the group opens at once.
                    List<LinkDevice> list = group.link.FindAll(l => l.prod.form != null && !l.prod.form.IsDisposed);
                    if (list.Count == 0)
                    {
                        UserDoubleClick?.Invoke(EntityMouse, e);
                    }
                    else
                    {
                        string t = Resource.Tips;
                        string s = Resource.OpenGroup + "\n";
                        foreach (LinkDevice l in list)
                        {
                            // The alias is shown in parentheses unless it is empty or equal to
                            // AmpMode, so a device named only by its mode shows just NameDspAmpSn.
                            string alias = string.Equals(l.prod.Alias, l.prod.AmpMode) || string.IsNullOrEmpty(l.prod.Alias) ? "" : "(" + l.prod.Alias + ")";
                            s += string.Format("\n {0} {1}", l.prod.NameDspAmpSn, alias);
                        }
                        s += "\n\n" + Resource.ReallyOpen;
                        // Only on Yes are the blocking forms disposed together with their parent
                        // tab pages, and then the group is opened. The parents must be TabPage
                        // instances. On No, everything stays open and nothing new is opened.
                        if (MessageBoxEx.Show(s, t, MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            foreach (LinkDevice l in list)
                            {
                                var tabp = l.prod.form.Parent as TabPage;
                                l.prod.form.Dispose();
                                tabp.Dispose();
                            }
                            UserDoubleClick?.Invoke(EntityMouse, e);
                        }
                    }
                }
                else if  (EntityMouse.Target is ProductDspBase prod)
                {
                    // Collects every group tile whose link list holds this device and whose form
                    // is open; these are offered for closing before the device window opens.
                    List<GroupBass> list = new List<GroupBass>();
                    foreach (DeviceEntity entity in listBtn)
                    {
                        if (entity.Target is GroupBass g && g.link.Find(l => l.prod == EntityMouse.Target) != null && g.form != null && !g.form.IsDisposed)
                        {
                            list.Add(g);
                        }
                    }

                    if (list.Count == 0)
                    {
                        UserDoubleClick?.Invoke(EntityMouse, e);
                    }
                    else
                    {
                        string t = Resource.Tips;
                        string s = Resource.OpenDevice + "\n";
                        foreach (GroupBass l in list)
                        {
                            s += string.Format("\n {0}", l.Ident);
                        }
                        s += "\n\n" + Resource.ReallyOpen;
                        if (MessageBoxEx.Show(s, t, MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            foreach (GroupBass l in list)
                            {
                                var tabp = l.form.Parent as TabPage;
                                l.form.Dispose();
                                tabp.Dispose();
                            }
                            UserDoubleClick?.Invoke(EntityMouse, e);
                        }
                    }
                }

                // EntityMouse is cleared for every target type once the double click was handled,
                // even when the user declined.
                EntityMouse = null;
            }
        }

        #endregion

        /// <summary>
        /// Returns to the neutral state: channel view off, no tile selected, no pending press or
        /// drag, followed by a repaint.
        /// </summary>
        private void CancelSelectAll()
        {
            GroupSelectChan = false;
            foreach (DeviceEntity entity in listBtn) entity.Select = false;
            this.MoveStatus = WindowsFormsDSP.MoveStatus.None;
            EntityMouse = null;
            ReDraw();
        }

        /// <summary>
        /// Sets Select on exactly the tiles that contain the point and clears it on all others; if
        /// tiles overlap, the last matching one in list order is returned.
        /// </summary>
        private DeviceEntity SelectOnce(MouseEventArgs e)
        {
            DeviceEntity rt = null;
            foreach (DeviceEntity entity in ListBtn)
            {
                entity.Select = entity.Rect.Contains(e.Location);
                if (entity.Select) rt = entity;
            }
            return rt;
        }

        /// <summary>
        /// Tile under the current press, also used as the starting point of FIND searches; each
        /// click action clears it when done.
        /// </summary>
        private DeviceEntity EntityMouse;
        /// <summary>
        /// Anchor of Shift range selection, set by plain clicks and by clicks in channel view.
        /// </summary>
        private DeviceEntity EntityLast;

        private TextBox TextBox;
        /// <summary>
        /// Handles an unmoved click on EntityMouse. Shift selects a range, and Ctrl toggles one
        /// tile. A plain click outside channel view selects one tile and may enter channel view. A
        /// click in channel view binds or unbinds a channel slot or starts a rename. The method
        /// always ends by resetting MoveStatus and EntityMouse and repainting.
        /// </summary>
        private void OnceSelect()
        {
            if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
            {//Shift加选通道
                GroupSelectChan = false;
                // Without an earlier anchor, the clicked tile is its own anchor, so the range is
                // just that tile.
                if (EntityLast == null) EntityLast = EntityMouse;
                // Positions are compared in column-major order. With CountRow 5, an anchor at
                // column 0, row 3 is 3, and a click at column 1, row 1 is 6. Tiles 3 through 6 are
                // then selected and all others deselected.
                int last = EntityLast.Col * CountRow + EntityLast.Row;
                int curr = EntityMouse.Col * CountRow + EntityMouse.Row;

                if (last > curr)
                {
                    // XOR swap of last and curr, so that last holds the smaller bound.
                    int temp = (last ^ curr);
                    last ^= temp;
                    curr ^= temp;
                }

                foreach (DeviceEntity entity in listBtn)
                {
                    int next = entity.Col * CountRow + entity.Row;
                    entity.Select = (next >= last) && !(next > curr);
                }
            }
            else if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
            {//Ctrl 选择一个
                GroupSelectChan = false;
                // Ctrl toggles only the clicked tile and also leaves channel view.
                EntityMouse.Select = !EntityMouse.Select;
            }
            else if (!GroupSelectChan)
            {//准备开始
                // A plain click makes the clicked tile the only selection and the new anchor.
                EntityLast = EntityMouse;
                GroupSelectChan = false;
                foreach (DeviceEntity entity in ListBtn) entity.Select = entity == EntityMouse;

                // Picking a group or controller tile enters channel view and fills every tile's
                // slot counts and flags relative to that tile; picking any other tile leaves
                // channel view off.
                if (EntityMouse.Target is GroupPre_and_Out groupPre_and_Out)
                {//输出组
                    GroupSelectChan = true;
                    UpdataEnabChan(groupPre_and_Out);
                }
                else if (EntityMouse.Target is ProductCCnD productCCnD)
                {//控制器
                    GroupSelectChan = true;
                    UpdataEnabChan(productCCnD);
                }
            }
            else
            {
                // In channel view, the selected tile is the group or controller being edited, and
                // EntityMouse is the tile that was clicked; the clicked tile also becomes the
                // Shift anchor.
                EntityLast = EntityMouse;
                var prod = EntityMouse.Target as ProductDspBase;
                if (prod != null)
                {
                    // A slot counts only if the tile has that many channels, its EnabFlag bit is
                    // set and PointStop lies inside it. Slots do not overlap, so at most one
                    // matches; with no match, changed stays false and nothing is bound.
                    Rectangle[] chanRect = getChanRectangle(EntityMouse.Rect);
                    //响应鼠标活动的通道
                    bool changed = false;
                    int chan = 0;
                    if (EntityMouse.ChanCnt >= 1 && (EntityMouse.EnabFlag & 0x01) != 0 && chanRect[0].Contains(PointStop))
                    {
                        changed = true;
                        chan = 0;
                    }
                    if (EntityMouse.ChanCnt >= 2 && (EntityMouse.EnabFlag & 0x02) != 0 && chanRect[1].Contains(PointStop))
                    {
                        changed = true;
                        chan = 1;
                    }
                    if (EntityMouse.ChanCnt >= 3 && (EntityMouse.EnabFlag & 0x04) != 0 && chanRect[2].Contains(PointStop))
                    {
                        changed = true;
                        chan = 2;
                    }
                    if (EntityMouse.ChanCnt >= 4 && (EntityMouse.EnabFlag & 0x08) != 0 && chanRect[3].Contains(PointStop))
                    {
                        changed = true;
                        chan = 3;
                    }
                    // joinFlag is true when the slot is currently unbound, so the click binds;
                    // otherwise it unbinds. It is read before the bit is flipped below.
                    bool joinFlag = (EntityMouse.ChanFlag & (1 << chan)) == 0;//单击是绑定还是解绑
                    if (changed)
                    {//响应窗口通道
                        DeviceEntity select = listBtn.Find(entity => entity.Select);
                        if (select != null)
                        {
                            // A controller tile is a ProductDspBase too, but joins no group.
                            if (select.Target is GroupPre_and_Out groupPre_and_Out && !(EntityMouse.Target is ProductCCnD))
                            {//输出组
                                // A slot marked occupied is first released through QuitGroup, and
                                // its occupied bit is cleared before the new binding is made.
                                if ((EntityMouse.OccupyFlag & (1 << chan)) != 0)
                                {//把设备从设备组中退出
                                    QuitGroup(EntityMouse, chan);
                                    EntityMouse.OccupyFlag &= ~(1u << chan);
                                }
                                // An empty group takes the clicked device's output channel as its
                                // template. The pre and output parameters are cloned, its maximum
                                // delay is copied, and the slot flags of all devices are
                                // recomputed, so only matching channels stay selectable.
                                if (groupPre_and_Out.outPara == null)
                                {//组控制为空，绑定选中设备对应通道均衡到组控制上
                                    ProductDspBase dspx = EntityMouse.Target as ProductDspBase;
                                    groupPre_and_Out.prePara = ((ProductInterface)dspx).ParaArea().modePara.OutPrePart[chan].Clone() as OutPrePara;
                                    groupPre_and_Out.outPara = ((ProductInterface)dspx).ParaArea().modePara.OutPutPart[chan].Clone() as OutPutPara;
                                    groupPre_and_Out.DelayMax = ((ProductInterface)dspx).GetDelayMax(DestGrop.OutMid, 0, chan);
                                    groupPre_and_Out.MsgSource = UserMessage.MsgSource.OutPutPEQ;
                                    UpdataEnabChan(groupPre_and_Out);
                                }
                                // The slot bit is flipped first and the group link is then changed
                                // to match; chan 2 flips mask 0x04.
                                EntityMouse.ChanFlag ^= 1u << chan;
                                if (joinFlag) JoinGroup(EntityMouse, chan);
                                else QuitGroup(EntityMouse, chan);
                            }
                            else if (select.Target is ProductCCnD ccnd)
                            {//控制器
                                List<DeviceEntity> same = new List<DeviceEntity>();
                                List<DeviceEntity> othr = new List<DeviceEntity>();
                                // same receives the selected controller and every controller in
                                // its link table; othr receives all remaining controllers.
                                Find((ProductCCnD)select.Target, ref same, ref othr);

                                if ((EntityMouse.OccupyFlag & (1 << chan)) != 0)
                                {//把设备从控制器中退出
                                    QuitCCnDs(same, othr, EntityMouse, chan);
                                    EntityMouse.OccupyFlag &= ~(1u << chan);
                                }
                                // Binding flips the slot bit only when JoinCCnDs succeeded, while
                                // unbinding always flips it.
                                if (joinFlag)
                                {
                                    if (JoinCCnDs(same, othr, EntityMouse, chan)) EntityMouse.ChanFlag ^= 1u << chan;
                                }
                                else
                                {
                                    QuitCCnDs(same, othr, EntityMouse, chan);
                                    EntityMouse.ChanFlag ^= 1u << chan;
                                }
                            }
                        }
                    }
                }
                else if (EntityMouse.Target is ProductCCnD)
                {//控制器
                    // On a selected controller in channel view, a click in the text area opens the
                    // inline editor; any other click on it toggles its selection and leaves
                    // channel view.
                    if (EntityMouse.Select)
                    {
                        Rectangle rct = getTextRectangle(EntityMouse);
                        if (GroupSelectChan && EntityMouse.Select && rct.Contains(PointStop))
                        {
                            Console.WriteLine("Edit Text");
                            // The editor is created once, wired to its handlers and added to this
                            // control's children, then reused for every later rename.
                            if (TextBox == null)
                            {
                                TextBox = new TextBox();
                                TextBox.TextChanged += TextBox_TextChanged;
                                TextBox.KeyDown += TextBox_KeyDown;
                                TextBox.Leave += TextBox_Leave;
                                this.Controls.Add(TextBox);
                            }
                            // Each time, it is placed over the tile at the tile's width with the
                            // current text, limited to 15 characters, and focused so typing goes
                            // straight into it. Tag tells the commit handlers which tile to
                            // rename.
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
                        // An unselected controller shows a single slot; clicking it links or
                        // unlinks that controller with the selected controller.
                        Rectangle[] chanRect = getChanRectangle(EntityMouse.Rect);
                        //响应鼠标活动的通道
                        bool changed = false;
                        int chan = 0;
                        if (EntityMouse.ChanCnt >= 1 && (EntityMouse.EnabFlag & 0x01) != 0 && chanRect[0].Contains(PointStop))
                        {
                            changed = true;
                            chan = 0;
                        }
                        bool joinFlag = (EntityMouse.ChanFlag & (1 << chan)) == 0;//单击是绑定还是解绑
                        if (changed)
                        {//响应窗口通道
                            DeviceEntity select = listBtn.Find(entity => entity.Select);
                            List<DeviceEntity> same = new List<DeviceEntity>();
                            List<DeviceEntity> othr = new List<DeviceEntity>();
                            if (select != null && select.Target is ProductCCnD)
                            {//控制器
                                Find((ProductCCnD)select.Target, ref same, ref othr);
                                if ((EntityMouse.OccupyFlag & (1 << chan)) != 0)
                                {//把设备从控制器中退出
                                    QuitCCnDs(same, othr, EntityMouse, chan);
                                    EntityMouse.OccupyFlag &= ~(1u << chan);
                                }
                                if (joinFlag)
                                {
                                    if (JoinCCnDs(same, othr, EntityMouse, chan)) EntityMouse.ChanFlag ^= 1u << chan;
                                }
                                else
                                {
                                    QuitCCnDs(same, othr, EntityMouse, chan);
                                    EntityMouse.ChanFlag ^= 1u << chan;
                                }
                            }
                        }
                    }
                }
                else if (EntityMouse.Target is GroupBass)
                {//设备组
                    // The selected group tile can be renamed the same way as a controller.
                    // Clicking an unselected group selects it alone and recomputes device slots
                    // against it while channel view stays on.
                    if (EntityMouse.Select)
                    {
                        Rectangle rct = getTextRectangle(EntityMouse);
                        if (GroupSelectChan && EntityMouse.Select && rct.Contains(PointStop))
                        {
                            Console.WriteLine("Edit Text");
                            if (TextBox == null)
                            {
                                TextBox = new TextBox();
                                TextBox.TextChanged += TextBox_TextChanged;
                                TextBox.KeyDown += TextBox_KeyDown;
                                TextBox.Leave += TextBox_Leave;
                                this.Controls.Add(TextBox);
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
                    {//选择设备组通道
                        foreach (DeviceEntity entity in ListBtn) entity.Select = entity == EntityMouse;
                        UpdataEnabChan(EntityMouse.Target as GroupPre_and_Out);
                    }
                }
            }
            this.MoveStatus = WindowsFormsDSP.MoveStatus.None;
            EntityMouse = null;
            ReDraw();
        }

        /// <summary>
        /// Fills ChanCnt, EnabFlag, ChanFlag and OccupyFlag of every device tile, controllers
        /// excluded, for binding to this group; all other tiles keep their values.
        /// </summary>
        private void UpdataEnabChan(GroupPre_and_Out group)
        {
            List<DeviceEntity> groups = listBtn.FindAll((entity) => entity.Target is GroupBass);

            List<DeviceEntity> entitys = listBtn.FindAll((entity) => entity.Target is ProductDspBase && !(entity.Target is ProductCCnD));
            foreach (DeviceEntity entity in entitys)
            {
                object obj = entity.Target;
                ProductDspBase prod = obj as ProductDspBase;
                if (prod != null)
                {
                    ParaAreaBass paraArea = ((ProductInterface)prod).ParaArea();
                    // Without a template, every output channel is selectable: 4 outputs give
                    // EnabFlag (1<<4)-1 = 0x0F, and no channel is shown as bound.
                    if (group.outPara == null)
                    {
                        entity.ChanCnt = paraArea.modePara.CountOutPut;
                        entity.EnabFlag = (1u << paraArea.modePara.CountOutPut) - 1u;
                        entity.ChanFlag = 0;
                        GrouGetOccupyFlag(entity, groups);
                    }
                    else
                    {
                        // With a template, channel i is enabled only if its output parameters and
                        // maximum delay match the group's according to IsPEQSameEqualPerformance;
                        // if channels 0 and 2 match, EnableFlag is 0x05. ChanFlag comes from this
                        // device's link in the group, or is 0 when there is none.
                        uint EnableFlag = 0;
                        LinkDevice linkDevice = group.link.Find(a => a.prod == prod);
                        for (int i = 0; i < paraArea.modePara.CountOutPut; i++)
                        {
                            float prep = ((ProductInterface)prod).GetDelayMax(DestGrop.OutMid, 0, i);
                            if (IsPEQSameEqualPerformance(paraArea.modePara.OutPutPart[i], group.outPara, prep, group.DelayMax))
                            {
                                EnableFlag |= 1u << i;
                            }
                        }
                        entity.ChanCnt = paraArea.modePara.CountOutPut;
                        entity.EnabFlag = EnableFlag;
                        entity.ChanFlag = linkDevice == null ? 0u : linkDevice.chanFlag;
                        GrouGetOccupyFlag(entity, groups);
                    }
                }
            }
        }

        /// <summary>
        /// Marks channels held by groups other than the selected one. The chanFlag of this device's
        /// link in each unselected group tile is ORed in, so 0x03 in one group and 0x04 in another
        /// give 0x07.
        /// </summary>
        private void GrouGetOccupyFlag(DeviceEntity entity, List<DeviceEntity> grops)
        {
            ProductDspBase dspx = entity.Target as ProductDspBase;
            uint OccupyFlag = 0;
            foreach (var group in grops)
            {
                if (group.Select) continue;
                var linkDevice = (group.Target as GroupBass).link.Find(a => a.prod == dspx);
                if (linkDevice != null) OccupyFlag |= linkDevice.chanFlag;
            }
            entity.OccupyFlag = OccupyFlag;
        }

        /// <summary>
        /// Two channels count as matching only when runtime type, GainType, CountFt and the two
        /// given maximum delays are equal; the delays are compared with exact float equality. For
        /// two OutPutPara values, the runtime types of the first two FtArryHL entries and the
        /// presence and length of fir must also agree.
        /// </summary>
        public bool IsPEQSameEqualPerformance(ChanPara a , ChanPara b, float delaymaxa, float delaymaxb)
        {
            if (a.GetType() != b.GetType()) return false;//类型不同

            if (a.GainType != b.GainType) return false;

            if (delaymaxa != delaymaxb) return false;

            if (a.CountFt != b.CountFt) return false;

            var c = a as OutPutPara;
            if (c != null)
            {
                var d = b as OutPutPara;
                if (d != null)
                {
                    if (c.FtArryHL[0].GetType() != d.FtArryHL[0].GetType()) return false;
                   if (c.FtArryHL[1].GetType() != d.FtArryHL[1].GetType()) return false;
                    if ((c.fir == null) != (d.fir == null)) return false;
                    if (c.fir?.Count != d.fir?.Count) return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Clears one channel bit of the device in the group link lists: chan 2 turns a chanFlag of
        /// 0x06 into 0x02.
        /// </summary>
        private void QuitGroup(DeviceEntity entity, int chan)
        {
            ProductDspBase dspx = entity.Target as ProductDspBase;
            foreach (DeviceEntity temp in listBtn)
            {
                GroupBass group = temp.Target as GroupBass;
                if (group != null) 
                {
                    // Only the first group holding this channel of the device is updated, then the
                    // loop stops. A link left with no channels is removed from the group.
                    var linkDevice = group.link.Find(a => a.prod == dspx); //把窗口从设备组中退出
                    if (linkDevice != null && (linkDevice.chanFlag & (1u << chan)) != 0)
                    {
                        linkDevice.chanFlag &= ~(1u << chan);
                        if (linkDevice.chanFlag == 0)
                        {
                            group.link.Remove(linkDevice);
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds the channel to the selected group tile's link for this device, creating the link
        /// when absent; a selected group tile must exist. chan 3 sets bit 0x08, and bits already
        /// set remain.
        /// </summary>
        private void JoinGroup(DeviceEntity entity,int chan)
        {
            ProductDspBase dspx = entity.Target as ProductDspBase;
            GroupBass group = listBtn.Find(a => a.Target is GroupBass && a.Select).Target as GroupBass;//绑定选中的设备组
            var link = group.link.Find(a => a.prod == dspx);
            if (link == null)
            {
                link = new LinkDevice
                {
                    prod = dspx
                };
                group.link.Add(link);
            }
            link.chanFlag |= (byte)(1 << chan);
        }

        /// <summary>
        /// Sorts every controller tile into same or othr relative to ccnd. A controller goes into
        /// same when ccnd's table points at it, when an entry without a resolved prod carries its
        /// nonzero mac, or when it is ccnd itself. Non-controller tiles go into neither list, and
        /// both lists are appended to, not cleared.
        /// </summary>
        private void Find(ProductCCnD ccnd, ref List<DeviceEntity> same, ref List<DeviceEntity> othr)
        {
            foreach (DeviceEntity temp in listBtn)
            {
                if (temp.Target is ProductCCnD)
                {//找到所有的控制器
                    ProductBase prod = (ProductCCnD)temp.Target;
                    if (ccnd.alisArea.link.Find(a => a.prod == prod || a.prod == null && a.mac == prod.mac && prod.mac != 0) != null || ccnd == prod) same.Add(temp);
                    else othr.Add(temp);
                }
            }
        }

        /// <summary>
        /// Fills slot data of every tile for binding to ccnd. The selected controller shows no
        /// slots, and linked controllers show one bound slot. Other controllers show one unbound
        /// slot with occupancy, qualifying devices show one slot per output, and all other tiles
        /// show none.
        /// </summary>
        private void UpdataEnabChan(ProductCCnD ccnd)
        {
            //找出当前控制器所有的设备
            List<DeviceEntity> same = new List<DeviceEntity>();
            List<DeviceEntity> othr = new List<DeviceEntity>();
            Find(ccnd, ref same, ref othr);

            foreach (DeviceEntity entity in listBtn)
            {
                var target = entity.Target as ProductCCnD;
                if (target != null)
                {//遍历控制器
                    if (entity.Select)
                    {
                        entity.ChanCnt = 0;
                        entity.EnabFlag = 0;
                        entity.ChanFlag = 0;
                        entity.OccupyFlag = 0;
                    }
                    else if (same.Contains(entity))
                    {
                        ccnd.alisArea.FindAsOnly(target);
                        entity.ChanCnt = 1;
                        entity.EnabFlag = 0x01;
                        entity.ChanFlag = 0x01;
                        entity.OccupyFlag = 0x00;
                    }
                    else
                    {
                        entity.ChanCnt = 1;
                        entity.EnabFlag = 0x01;
                        entity.ChanFlag = 0x00;
                        CcndGetOccupyFlag(entity, same, othr);
                    }
                }
                else
                {
                    var dspp = entity.Target as ProductDspp;
                    // Only devices whose AmpMode is one of the three listed strings and whose
                    // build version is at least the given constant get slots for controller
                    // binding.
                    if (dspp != null && (dspp.AmpMode == "DA4300" || dspp.AmpMode == "DA4600" || dspp.AmpMode == "DA4800") && dspp.Build.ver >= 0x04020003)
                    {
                        ParaAreaBass paraArea = ((ProductInterface)dspp).ParaArea();
                        var link = ccnd.alisArea.FindAsOnly(dspp);
                        entity.ChanCnt = paraArea.modePara.CountOutPut;
                        // Here EnabFlag sets ChanCnt+1 low bits: 4 outputs give (1<<5)-1 = 0x1F.
                        entity.EnabFlag = (1u << (entity.ChanCnt + 1)) - 1;
                        entity.ChanFlag = (uint)(link == null ? 0 : link.chanFlag);
                        CcndGetOccupyFlag(entity, same, othr);
                    }
                    else
                    {
                        entity.ChanCnt = 0;
                        entity.EnabFlag = 0;
                        entity.ChanFlag = 0;
                        entity.OccupyFlag = 0;
                    }
                }
            }
        }

        /// <summary>
        /// For a controller tile, the result is 0 when it is linked to the selected controller.
        /// Otherwise it is 1 if any entry of its own table holds a prod or a nonzero mac. For a
        /// device, the result is the OR of the chanFlag values of its entries in each unselected
        /// controller of othr.
        /// </summary>
        private void CcndGetOccupyFlag(DeviceEntity entity, List<DeviceEntity> same, List<DeviceEntity> othr)
        {
            ProductBase prod = entity.Target as ProductBase;
            uint OccupyFlag = 0;

            var tempccnd = prod as ProductCCnD;
            if (tempccnd != null)
            {//当前选中的是一个控制器
                if (same.Contains(entity)) OccupyFlag = 0;//和当前选中的一样，解绑时能找到绑定的设备
                else
                {
                    foreach (CCnDLinkDevice temp in tempccnd.alisArea.link)//太多了，只要查有没有被占用
                    {
                        if (temp.prod != null || temp.mac != 0)
                        {
                            OccupyFlag = 1;
                            break;
                        }
                    }
                }

                entity.OccupyFlag = OccupyFlag;
            }
            else
            {
                foreach (DeviceEntity temp in othr)
                {
                    if (temp.Select) continue;
                    var ccndLink = (temp.Target as ProductCCnD).alisArea.FindAsOnly(prod);
                    if (ccndLink != null) OccupyFlag |= ccndLink.chanFlag;
                }
                entity.OccupyFlag = OccupyFlag;
            }
        }

        /// <summary>
        /// Removes a channel binding from controller link tables and sends each changed entry
        /// through PackCCnD.NewPackLink, addressed by the entry's index.
        /// </summary>
        private void QuitCCnDs(List<DeviceEntity> same, List<DeviceEntity> othr, DeviceEntity entity, int chan)
        {
            ProductBase prod = entity.Target as ProductBase;

            // A device is unbound from every controller in same and othr: its entry loses the
            // channel bit, and an entry left with no channels is wiped completely.
            if (prod is ProductDspBase)
            {//解绑DSPX
                List<DeviceEntity> tempList = new List<DeviceEntity>();
                tempList.AddRange(same);
                tempList.AddRange(othr);
                foreach (DeviceEntity temp in tempList)
                {
                    ProductCCnD ccnd = (ProductCCnD)temp.Target;
                    var ccndLink = ccnd.alisArea.FindAsOrNull(prod);
                    if (ccndLink == null)
                    {
                        Console.WriteLine(string.Format("解绑时未能找到设备:{0} => {1}", prod.TextTwo, ccnd.TextTwo));
                        continue;
                    }
                    else
                    {
                        Console.WriteLine(string.Format("解绑:{0} => {1}", prod.TextTwo, ccnd.TextTwo));

                        //找到该设备IP
                        bool changed = ccndLink.mac == 0 ? false : true;

                        //先把设备IP从控制器IP列表中删除
                        ccndLink.chanFlag &= (byte)~(1 << chan);
                        // changed was read before this wipe, so an entry that had a nonzero mac
                        // still gets a write packet after its fields are zeroed, while entries
                        // that never had one are not sent.
                        if (ccndLink.chanFlag == 0)
                        {
                            ccndLink.prod = null;
                            ccndLink.mac = 0;
                            ccndLink.type = 0;
                            ccndLink.chanFlag = 0;
                        }

                        //更改控制界面的绑定
                        UserMessage.P2P memberp2p =
                            new UserMessage.P2P(UserMessage.MsgSource.WORK);
                        UserMessage.OneValueMessage<int> membermsg =
                            new UserMessage.OneValueMessage<int>(2);//刷MEMBER
                        // The controller's UI is refreshed with UPDATAUI and value 2 before the
                        // packet for the entry's index is built.
                        ccnd.MessageProcess(memberp2p, UserMessage.MSG_TYPE.UPDATAUI, membermsg);

                        int index = ccnd.alisArea.link.IndexOf(ccndLink);

                        if(changed) Communication.PackCCnD.NewPackLink(ref ccnd, index, Communication.OpCode.Writ);//停止绑定
                    }
                }
            }
            else if (prod is ProductCCnD temp)
            {//解绑CCnD
                UserMessage.P2P memberp2p =
                    new UserMessage.P2P(UserMessage.MsgSource.WORK);
                UserMessage.OneValueMessage<int> membermsg =
                    new UserMessage.OneValueMessage<int>(2);//刷MEMBER

                // A controller being unbound walks same when its own slot was bound and othr
                // otherwise, clearing the channel in each controller's entry for it.
                foreach (DeviceEntity tempd in (entity.ChanFlag != 0 ? same : othr))
                {
                    ProductCCnD ccnd = (ProductCCnD)tempd.Target;
                    var ccndLink = ccnd.alisArea.FindAsOrNull(prod);
                    if (ccndLink == null)
                    {
                        Console.WriteLine(string.Format("解绑时未能找到设备:{0} => {1}", prod.TextTwo, ccnd.TextTwo));
                        continue;
                    }
                    else
                    {
                        Console.WriteLine(string.Format("解绑:{0} => {1}", prod.TextTwo, ccnd.TextTwo));

                        //找到该设备IP
                        bool changed = ccndLink.mac == 0 ? false : true;

                        //先把设备IP从控制器IP列表中删除
                        ccndLink.chanFlag &= (byte)~(1 << chan);
                        if (ccndLink.chanFlag == 0)
                        {
                            ccndLink.prod = null;
                            ccndLink.mac = 0;
                            ccndLink.type = 0;
                            ccndLink.chanFlag = 0;
                        }
                        //更改控制界面的绑定
                        ccnd.MessageProcess(memberp2p, UserMessage.MSG_TYPE.UPDATAUI, membermsg);
                        int index = ccnd.alisArea.link.IndexOf(ccndLink);
                        if (changed) Communication.PackCCnD.NewPackLink(ref ccnd, index, Communication.OpCode.Writ);//停止绑定
                    }
                }
                //找到所有绑定当前控制器的设备清除绑定
                for (int i = 0; i < temp.alisArea.linkLen; i++)
                {
                    // Then every entry of the unbound controller's own table, up to linkLen, is
                    // wiped, and those that had a mac are written; its UI is refreshed last.
                    CCnDLinkDevice ccndLink = temp.alisArea.link[i];
                    bool changed = ccndLink.mac == 0 ? false : true;
                    ccndLink.prod = null;
                    ccndLink.mac = 0;
                    ccndLink.type = 0;
                    ccndLink.chanFlag = 0;
                    if (changed) Communication.PackCCnD.NewPackLink(ref temp, i, Communication.OpCode.Writ);//停止绑定
                }

                temp.MessageProcess(memberp2p, UserMessage.MSG_TYPE.UPDATAUI, membermsg);//更新控制界面
            }
        }

        /// <summary>
        /// Returns false as soon as any controller in same yields no entry for prod from
        /// FindAsOrNull, and true otherwise.
        /// </summary>
        private bool JoinCheck(List<DeviceEntity> same, List<DeviceEntity> othr, DeviceEntity entity, int chan)
        {
            bool rt = true;
            ProductBase prod = entity.Target as ProductBase;

            foreach (DeviceEntity temp in same)
            {
                ProductCCnD ccnd = (ProductCCnD)temp.Target;
                var ccndLink = ccnd.alisArea.FindAsOrNull(prod);
                if (ccndLink == null)
                {
                    return false;
                }
            }
            return rt;
        }

        /// <summary>
        /// Binds a device or controller to every controller in same once JoinCheck passes. On
        /// failure, it shows a message box and returns false, so the caller leaves the slot
        /// unbound. Only ProductDspp devices and controllers are handled; any other target returns
        /// false.
        /// </summary>
        private bool JoinCCnDs(List<DeviceEntity> same, List<DeviceEntity> othr, DeviceEntity entity, int chan)
        {
            UserMessage.P2P memberp2p =
                new UserMessage.P2P(UserMessage.MsgSource.WORK);
            UserMessage.OneValueMessage<int> membermsg =
                new UserMessage.OneValueMessage<int>(2);//刷MEMBER

            ProductBase prod = entity.Target as ProductBase;

            //绑定前检查资源
            if (!JoinCheck(same, othr, entity, chan))
            {
                MessageBoxEx.Show("控制器硬件资源不足，未能绑定！");
                return false;
            }


            if (prod is ProductDspp)
            {//绑定DSPX
                foreach (DeviceEntity temp in same)
                {
                    ProductCCnD ccnd = (ProductCCnD)temp.Target;
                    var ccndLink = ccnd.alisArea.FindAsOrNull(prod);
                    if (ccndLink == null)
                    {
                        Console.WriteLine(string.Format("检查时资源充足，绑定时未能成功:{0} => {1}", prod.TextTwo, ccnd.TextTwo));
                        continue;
                    }
                    else
                    {
                        Console.WriteLine(string.Format("绑定:{0} => {1}", prod.TextTwo, ccnd.TextTwo));
                        // Each entry receives the device's mac, object and a type code; the type
                        // checks run one after another, so the last test that matches decides the
                        // code.
                        ccndLink.mac = prod.mac;
                        ccndLink.prod = prod;
                        ccndLink.type = 0;
                        if (prod is ProductDspd) ccndLink.type = 74;
                        if (prod is ProductDspp) ccndLink.type = 75;
                        if (prod is ProductDspt) ccndLink.type = 76;
                        ccndLink.chanFlag |= (byte)(1 << chan);

                        ccnd.MessageProcess(memberp2p, UserMessage.MSG_TYPE.UPDATAUI, membermsg);

                        int index = ccnd.alisArea.link.IndexOf(ccndLink);

                        // A write packet for the entry's index is sent only when the stored mac is
                        // nonzero.
                        if (ccndLink.mac != 0) Communication.PackCCnD.NewPackLink(ref ccnd, index, Communication.OpCode.Writ);//开始绑定
                    }
                }
                return true;
            }
            else if (prod is ProductCCnD ccnd_s)
            {//绑定CCND
                // A controller is linked in both directions: each controller in same gets an entry
                // for it, and it gets an entry for each of them, and each side is written when its
                // mac is nonzero.
                foreach (DeviceEntity temp in same)
                {
                    ProductCCnD ccnd = (ProductCCnD)temp.Target;
                    var ccndLink = ccnd.alisArea.FindAsOrNull(prod);
                    if (ccndLink == null)
                    {
                        Console.WriteLine(string.Format("检查时资源充足，绑定时未能成功:\n{0} => {1}", prod.TextTwo, ccnd.TextTwo));
                        continue;
                    }
                    else
                    {
                        Console.WriteLine(string.Format("绑定:\n{0} => {1}", prod.TextTwo, ccnd.TextTwo));

                        ccndLink.prod = prod;
                        ccndLink.type = 0;
                        ccndLink.type = 77;
                        ccndLink.mac = prod.mac;
                        ccndLink.chanFlag |= (byte)(1 << chan);
                        ccnd.MessageProcess(memberp2p, UserMessage.MSG_TYPE.UPDATAUI, membermsg);

                        int index = ccnd.alisArea.link.IndexOf(ccndLink);
                        if (ccndLink.mac != 0) Communication.PackCCnD.NewPackLink(ref ccnd, index, Communication.OpCode.Writ);//开始绑定


                        // The reverse entry lives in the new controller's own table; if none can
                        // be had, that pair is logged and the loop moves on.
                        ccndLink = ccnd_s.alisArea.FindAsOrNull(ccnd);
                        if (ccndLink == null)
                        {
                            Console.WriteLine(string.Format("检查时资源充足，绑定时未能成功:\n{0} => {1}", ccnd.TextTwo, ccnd_s.TextTwo));
                            continue;
                        }
                        else
                        {
                            ccndLink.prod = ccnd;
                            ccndLink.type = 0;
                            ccndLink.type = 77;
                            ccndLink.mac = ccnd.mac;
                            ccndLink.chanFlag |= (byte)(1 << chan);

                            index = ccnd_s.alisArea.link.IndexOf(ccndLink);
                            if (ccndLink.mac != 0) Communication.PackCCnD.NewPackLink(ref ccnd_s, index, Communication.OpCode.Writ);//开始绑定
                        }
                    }
                }

                //扩展IP，指示该控制器绑定了哪些设备
                foreach (CCnDLinkDevice tempLink in ((ProductCCnD)same[0].Target).alisArea.link)
                {
                    // The new controller then copies every type 75 entry of the first controller
                    // in same, including its chanFlag, so both hold the same device entries.
                    if (tempLink.type == 75)
                    {
                        var ccndLink = ccnd_s.alisArea.FindAsOrNull(tempLink.prod, tempLink.mac);
                        if (ccndLink == null)
                        {
                            Console.WriteLine(string.Format("检查时资源充足，绑定时未能成功:{0} => {1}", tempLink.TextTwo, prod.TextTwo));
                            continue;
                        }
                        else
                        {
                            Console.WriteLine(string.Format("绑定:{0} => {1}", tempLink.TextTwo, prod.TextTwo));

                            ccndLink.mac = tempLink.mac;
                            ccndLink.prod = tempLink.prod;
                            ccndLink.type = tempLink.type;
                            ccndLink.chanFlag = tempLink.chanFlag;
                            var index = ccnd_s.alisArea.link.IndexOf(ccndLink);
                            if (ccndLink.mac != 0) Communication.PackCCnD.NewPackLink(ref ccnd_s, index, Communication.OpCode.Writ);//开始绑定
                        }
                    }
                }

                // Volume and Source are copied from that same first controller before the new
                // controller's UI is refreshed.
                ccnd_s.Option.Volume = ((ProductCCnD)same[0].Target).Option.Volume;
                ccnd_s.Option.Source = ((ProductCCnD)same[0].Target).Option.Source;


                ccnd_s.MessageProcess(memberp2p, UserMessage.MSG_TYPE.UPDATAUI, membermsg);//更新控制界面

                // Returns true even when some entries could not be obtained; those are only logged
                // to the console.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Dispatches by target type; tiles that are neither a controller nor a ProductDspp are
        /// left unchanged.
        /// </summary>
        private void EntityRestore(DeviceEntity entity)
        {
            {
                var ccnd = entity.Target as ProductCCnD;
                if (ccnd != null)
                {
                    EntityRestore(ccnd);
                    return;
                }
            }

            {
                var dspp = entity.Target as ProductDspp;
                if (dspp != null)
                {
                    EntityRestore(dspp);
                    return;
                }
            }
        }

        /// <summary>
        /// For a non-virtual controller, re-points link entries matched by mac to the live objects
        /// on the grid, in both directions. Entries in ccnd's own table are pointed at each other
        /// tile's product that has a nonzero mac. Entries for ccnd in other controllers' tables are
        /// pointed at ccnd, and ccnd's UI is refreshed.
        /// </summary>
        public void EntityRestore(ProductCCnD ccnd)
        {
            if (ccnd.EntityState == EntityState.Virtual) return;
            UserMessage.P2P memberp2p = new UserMessage.P2P(UserMessage.MsgSource.WORK);
            UserMessage.OneValueMessage<int> membermsg = new UserMessage.OneValueMessage<int>(2);//刷MEMBER
            foreach (DeviceEntity entity in listBtn)
            {
                if (entity.Target == ccnd) continue;
                ProductBase p = entity.Target as ProductBase;
                if (p != null)
                {
                    if (p.mac != 0)
                    {
                        var d = ccnd.alisArea.FindAsOnly(p.mac);
                        if (d != null && d.prod != p) d.prod = p;
                    }
                    var prod = p as ProductCCnD;
                    if (prod != null)
                    {
                        var d = prod.alisArea.FindAsOnly(ccnd.mac);
                        if (d != null && d.prod != ccnd)
                        {
                            d.prod = ccnd;
                            ccnd.MessageProcess(memberp2p, UserMessage.MSG_TYPE.UPDATAUI, membermsg);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For a non-virtual ProductDspp, every controller whose table has an entry with this mac
        /// gets that entry pointed at the object, and its UI is refreshed.
        /// </summary>
        private void EntityRestore(ProductDspp dspp)
        {
            if (dspp.EntityState == EntityState.Virtual) return;
            UserMessage.P2P memberp2p = new UserMessage.P2P(UserMessage.MsgSource.WORK);
            UserMessage.OneValueMessage<int> membermsg = new UserMessage.OneValueMessage<int>(2);//刷MEMBER
            foreach (DeviceEntity entity in listBtn)
            {
                if (entity.Target == dspp) continue;
                ProductCCnD prod = entity.Target as ProductCCnD;
                if (prod != null)
                {
                    var link = prod.alisArea.FindAsOnly(dspp.mac);
                    if (link != null && link.prod != dspp)
                    {
                        link.prod = dspp;
                        prod.MessageProcess(memberp2p, UserMessage.MSG_TYPE.UPDATAUI, membermsg);
                    }
                }
            }
        }

        /// <summary>
        /// Points a's entry for b at b, with type 77 and a single channel, and writes it when b has
        /// a nonzero mac. Nothing changes when a or b is null, when no entry is returned, or when
        /// the entry already points at b.
        /// </summary>
        private void BindingEnable(ProductCCnD a, ProductCCnD b)
        {
            if (a == null || b == null) return;
            CCnDLinkDevice link = a.alisArea.FindAsOrNull(b);
            if (link == null) return;
            if (link.prod == b) return;
            bool changed = b.mac != 0;
            link.mac = b.mac;
            link.prod = b;
            link.type = 77;
            link.chanFlag = 1;
            if (changed) Communication.PackCCnD.NewPackLink(ref a, a.alisArea.link.IndexOf(link), Communication.OpCode.Writ);//开始绑定
        }

        /// <summary>
        /// Wipes a's entry for b and writes it when it had a nonzero mac; a null controller or a
        /// missing entry leaves everything unchanged.
        /// </summary>
        private void BindingDisable(ProductCCnD a, ProductCCnD b)
        {
            if (a == null || b == null) return;
            CCnDLinkDevice link = a.alisArea.FindAsOnly(b);
            if (link == null) return;
            bool changed = link.mac == 0 ? false : true;
            link.prod = null;
            link.mac = 0;
            link.type = 0;
            link.chanFlag = 0;
            if (changed) Communication.PackCCnD.NewPackLink(ref a, a.alisArea.link.IndexOf(link), Communication.OpCode.Writ);//停止绑定
        }

        /// <summary>
        /// Clears the type 77 and type 75 entries of a controller's table, writes each one that had
        /// a mac, and finally refreshes the controller UI; non-controller tiles are ignored.
        /// </summary>
        public void BindingClear(DeviceEntity entity)
        {
            ProductCCnD prod = entity.Target as ProductCCnD;
            if (prod == null) return;

            for (int i = 0; i < prod.alisArea.linkLen; i++)
            {
                var link = prod.alisArea.link[i];
                if (link.type == 77)
                {//需要与列表中数据一致
                    // The reverse link in the other controller is removed before link.prod is
                    // nulled, because BindingDisable is given link.prod.
                    BindingDisable(link.prod as ProductCCnD, prod);
                    bool changed = link.mac == 0 ? false : true;
                    link.prod = null;
                    link.mac = 0;
                    link.type = 0;
                    link.chanFlag = 0;
                    if (changed) Communication.PackCCnD.NewPackLink(ref prod, i, Communication.OpCode.Writ);//停止绑定
                }

                if (link.type == 75)
                {//需要与列表中数据一致
                    bool changed = link.mac == 0 ? false : true;
                    link.prod = null;
                    link.mac = 0;
                    link.type = 0;
                    link.chanFlag = 0;
                    if (changed) Communication.PackCCnD.NewPackLink(ref prod, i, Communication.OpCode.Writ);//停止绑定
                }
            }

            UserMessage.P2P memberp2p = new UserMessage.P2P(UserMessage.MsgSource.WORK);
            UserMessage.OneValueMessage<int> membermsg = new UserMessage.OneValueMessage<int>(2);//刷MEMBER
            prod.MessageProcess(memberp2p, UserMessage.MSG_TYPE.UPDATAUI, membermsg);
        }

        /// <summary>
        /// Places the tile in the cell after the last tile in list order and widens the control
        /// when that cell lies beyond the current columns.
        /// </summary>
        public void EntityAdd(DeviceEntity entity)
        {
            int index = 0;
            if (listBtn.Count != 0)
            {
                DeviceEntity entitylast = listBtn[listBtn.Count - 1];
                // With CountRow 5 and the last tile at column 1, row 4, index is 10, which becomes
                // column 2, row 0; an empty list starts at column 0, row 0.
                index = entitylast.Col * CountRow + entitylast.Row + 1;
            }
            entity.Col = index / CountRow;
            entity.Row = index % CountRow;
            // The Rect is one pixel smaller than the cell, 119 by 29, and is then shifted to the
            // cell origin, here (240, 0).
            entity.Rect = new Rectangle(0, 0, EntityW - 1, EntityH - 1);
            int x = (EntityW + EntityPad) * entity.Col;
            int y = (EntityH + EntityPad) * entity.Row;
            entity.Rect.Offset(x, y);

            // The width grows to hold the new column: column 5 gives 0 + 120*6 = 720 pixels, and
            // setting Size goes through OnResize, which recomputes CountCol.
            if (entity.Col >= CountCol)
            {
                x = EntityPad + (EntityW + EntityPad) * (entity.Col + 1);
                this.Size = new Size(x, this.Height);
            }

            listBtn.Add(entity);

            // Link entries in other tiles are matched to the new tile's object before the repaint.
            EntityRestore(entity);//将有链接关系的设备址对号入座
            ReDraw();
        }

        public void EntityDel(DeviceEntity entity)
        {
            // Removes only this tile from the list and repaints; link tables of other tiles are
            // not touched here.
            listBtn.Remove(entity);
            ReDraw();
        }

        /// <summary>
        /// Removes every selected tile, walking backwards so RemoveAt does not shift the indices
        /// still to be visited.
        /// </summary>
        public void EntityDel()
        {
            for (int i = listBtn.Count - 1; i >= 0; i--)
            {
                if (listBtn[i].Select)
                {
                    listBtn.RemoveAt(i);
                }
            }
            ReDraw();
        }

        /// <summary>
        /// Sets the cell and recomputes Rect without checking bounds or occupancy and without
        /// repainting; EntityMove does those checks before calling it.
        /// </summary>
        public void EntitySetLocation(DeviceEntity entity, int r, int c)
        {
            entity.Row = r;
            entity.Col = c;
            entity.Rect = new Rectangle(0, 0, EntityW - 1, EntityH - 1);
            int x = (EntityW + EntityPad) * entity.Col;
            int y = (EntityH + EntityPad) * entity.Row;
            entity.Rect.Offset(x, y);
        }

        /// <summary>
        /// Moves a tile by the offset if the target cell is inside the grid and free. If another
        /// selected, not yet moved tile holds the cell, that tile is moved first and this one
        /// follows only if the cell was freed. Example: in one column, with selected A at row 0 and
        /// B at row 1 moved down one, B goes to row 2 and A to row 1. If row 2 is beyond CountRow,
        /// neither moves.
        /// </summary>
        public void EntityMove(DeviceEntity entity, int rinc, int cinc)
        {
            if (entity.Moved) return;

            int row = entity.Row + rinc;
            int col = entity.Col + cinc;
            if (row < 0 || row >= CountRow) return;
            if (col < 0 || col >= CountCol) return;
            DeviceEntity e = listBtn.Find(a => a.Row == row && a.Col == col);
            if (e == null)
            {
                EntitySetLocation(entity, row, col);
                entity.Moved = true;
            }
            else if (entity.Select && e.Select && !e.Moved)
            {
                EntityMove(e, rinc, cinc);
                if (e.Row != row || e.Col != col)
                {
                    EntitySetLocation(entity, row, col);
                    entity.Moved = true;
                }
            }
        }

        /// <summary>
        /// Draws one tile: opaque on the back layer, or half transparent and shifted by the drag
        /// offset on the mid layer.
        /// </summary>
        protected void DrawEntity(DeviceEntity entity, Graphics grap, bool back)
        {
            int alpha = back ? 255 : 127;

            Pen p = new Pen(Color.FromArgb(48, 48, 48), 1);
            Brush b = new SolidBrush(Color.FromArgb(alpha, 153, 153, 153));

            Rectangle rect = entity.Rect;

            if (!back) rect.Offset(new Point(PointStop.X - PointStar.X, PointStop.Y - PointStar.Y));

            grap.FillRectangle(b, rect);
            grap.DrawRectangle(p, rect);
            b.Dispose();
            p.Dispose();

            if (!string.IsNullOrEmpty(entity.Text))
            {
                Color color = Color.LightGray;
                b = new SolidBrush(Color.FromArgb(alpha, color.R, color.G, color.B));
                SizeF size = grap.MeasureString(entity.Text, this.Font);
                float x = rect.X + rect.Width * 0.5f - size.Width * 0.5f;
                // Text is centred horizontally, and vertically within the tile minus its bottom 10
                // pixels, which hold the status bar or channel slots.
                float y = rect.Y + (rect.Height - 10) * 0.5f - this.Font.Height * 0.5f;
                grap.DrawString(entity.Text, this.Font, b, x, y);
                b.Dispose();
            }

            if (GroupSelectChan)
            {
                Rectangle[] chanRect = getChanRectangle(rect);

                SolidBrush[] bl = new SolidBrush[]
                {
                    new SolidBrush(Color.FromArgb(alpha, Color.FromArgb(64, 64, 64))),
                    new SolidBrush(Color.FromArgb(alpha, Color.DimGray)),
                    new SolidBrush(Color.FromArgb(alpha, Color.LimeGreen)),
                    new SolidBrush(Color.FromArgb(alpha, Color.DarkRed))
                };
                // Slot colours come from GetBrushIndex; only the first ChanCnt of the four slots
                // are painted.
                if (entity.ChanCnt >= 1) grap.FillRectangle(bl[GetBrushIndex(entity, 0x01)], chanRect[0]);
                if (entity.ChanCnt >= 2) grap.FillRectangle(bl[GetBrushIndex(entity, 0x02)], chanRect[1]);
                if (entity.ChanCnt >= 3) grap.FillRectangle(bl[GetBrushIndex(entity, 0x04)], chanRect[2]);
                if (entity.ChanCnt >= 4) grap.FillRectangle(bl[GetBrushIndex(entity, 0x08)], chanRect[3]);
                bl[0].Dispose();
                bl[1].Dispose();
                bl[2].Dispose();
                bl[3].Dispose();
            }
            else
            {
                if ((int)entity.Status < 5)
                {
                    Color color = Colors[(int)entity.Status];
                    b = new SolidBrush(Color.FromArgb(alpha, color.R, color.G, color.B));
                    // The status bar spans the tile minus 6 pixels on each side, 5 pixels tall and
                    // 10 pixels above the bottom: for a 119 by 29 tile, that is 107 by 5 at offset
                    // (6, 19).
                    Rectangle rectR = new Rectangle(rect.X + 6, rect.Y + rect.Height - 10, rect.Width - 12, 5);
                    grap.FillRectangle(b, rectR);
                    b.Dispose();
                }
            }

            // Selected tiles get a light blue outline drawn over the tile's normal border.
            if (entity.Select)
            {
                p = new Pen(Color.FromArgb(alpha, Color.FromArgb(168, 218, 252)), 1);
                grap.DrawRectangle(p, rect);
                p.Dispose();
            }
        }

        /// <summary>
        /// Picks the slot brush by priority: disabled 0, occupied by another binding 3, bound 2,
        /// free 1. A disabled slot stays dark grey even when it is also occupied or bound.
        /// </summary>
        private int GetBrushIndex(DeviceEntity entity, uint mask)
        {
            if ((entity.EnabFlag & mask) == 0) return 0;
            if ((entity.OccupyFlag & mask) != 0) return 3;
            if ((entity.ChanFlag & mask) != 0) return 2;
            return 1;
        }
        #region TextBox
        private void TextBox_TextChanged(Object sender, EventArgs e)
        {
            Console.WriteLine(((TextBox)sender).Text);
        }

        /// <summary>
        /// Enter commits the text: a group tile stores it as Ident, and a controller tile stores it
        /// as Alias1 and sends an alias packet. Either way the tile text changes and the editor is
        /// hidden; other keys only edit.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Enter)
            {
                TextBox textBox = (TextBox)sender;
                DeviceEntity entity = (DeviceEntity)TextBox.Tag;

                {
                    GroupBass group = entity.Target as GroupBass;
                    if (group != null)
                    {
                        group.Ident = textBox.Text;
                        entity.Text = textBox.Text;
                    }
                    else
                    {
                        ProductCCnD prod = entity.Target as ProductCCnD;
                        if (prod != null)
                        {
                            prod.alisArea.Alias1 = textBox.Text;
                            entity.Text = textBox.Text;
                            Communication.PackCCnD.NewPackAlias1(ref prod, Communication.OpCode.Writ);
                        }
                    }
                    
                }
                textBox.Hide();
            }
        }

        /// <summary>
        /// Losing focus commits the text the same way as Enter. It also retitles the tile's open
        /// form and that form's parent when the form exists and is not disposed.
        /// </summary>
        private void TextBox_Leave(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            DeviceEntity entity = (DeviceEntity)TextBox.Tag;
            {
                GroupBass group = entity.Target as GroupBass;
                if (group != null)
                {
                    group.Ident = textBox.Text;
                    if (group.form != null && group.form.IsDisposed == false)
                    {
                        group.form.Text = textBox.Text;
                        group.form.Parent.Text = textBox.Text;
                    }
                    entity.Text = textBox.Text;
                }
                else
                {
                    ProductCCnD prod = entity.Target as ProductCCnD;
                    if (prod != null)
                    {
                        prod.alisArea.Alias1 = textBox.Text;
                        if (prod.form != null && prod.form.IsDisposed == false)
                        {
                            prod.form.Text = textBox.Text;
                            prod.form.Parent.Text = textBox.Text;
                        }
                        entity.Text = textBox.Text;
                        Communication.PackCCnD.NewPackAlias1(ref prod, Communication.OpCode.Writ);
                    }
                }
                
            }
            
            textBox.Hide();
        }
        #endregion
        /// <summary>
        /// Splits the bottom of the tile into four equal slots with 5-pixel gaps and 6-pixel
        /// margins. A 119-wide tile gives slot width (119-12-15)/4 = 23 at x offsets 6, 34, 62 and
        /// 90, each 10 pixels high and starting 15 pixels above the bottom.
        /// </summary>
        private Rectangle[] getChanRectangle(Rectangle rect)
        {
            int pad = 5;
            int width = (rect.Width - 12 - pad * 3) / 4;
            Rectangle rect1 = new Rectangle(rect.X + 6 + width * 0, rect.Y + rect.Height - 15, width, 10);
            Rectangle rect2 = new Rectangle(rect.X + 6 + (width + pad) * 1, rect.Y + rect.Height - 15, width, 10);
            Rectangle rect3 = new Rectangle(rect.X + 6 + (width + pad) * 2, rect.Y + rect.Height - 15, width, 10);
            Rectangle rect4 = new Rectangle(rect.X + 6 + (width + pad) * 3, rect.Y + rect.Height - 15, width, 10);
            return new Rectangle[] { rect1, rect2, rect3, rect4 };
        }

        /// <summary>
        /// Hit area for starting a rename: the measured text size, at least 50 by 20, centred on
        /// the tile. Measuring uses a Graphics on BackImage, so ReDraw must have created that
        /// bitmap first. For a 29-pixel-high tile, the top is Rect.Y + 7 minus half the font
        /// height.
        /// </summary>
        private Rectangle getTextRectangle(DeviceEntity entity)
        {
            Graphics graph = Graphics.FromImage(BackImage);
            SizeF size = graph.MeasureString(entity.Text, this.Font);
            if (size.Width < 50) size.Width = 50;
            if (size.Height < 20) size.Height = 20;
            float x = entity.Rect.X + entity.Rect.Width * 0.5f - size.Width * 0.5f;
            float y = entity.Rect.Y + (entity.Rect.Height - 15) * 0.5f - this.Font.Height * 0.5f;
            return new Rectangle((int)x, (int)y, (int)size.Width, (int)size.Height);
        }
    }
}
