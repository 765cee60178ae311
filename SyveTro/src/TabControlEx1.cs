/*
 * Draws a tab control entirely by hand. The constructor switches on user painting, so each repaint
 * runs OnPaint. OnPaint first replays the parent's painting underneath and fills the client area
 * with _backColor. It then draws every tab in index order, and lays border strips and a separator
 * line along the page last. Each tab comes from an open three-sided path that GetPath builds from
 * GetTabRect and Alignment; the path is filled in the selected or normal header color, outlined in
 * _borderColor, and overlaid with text and an optional ImageList image. The painting methods read
 * the color fields anew on each repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace SyveTro
{
    public class TabControlEx1 : TabControl
    {
        /// <summary>
        /// Fill color painted over the whole client area by PaintTransparentBackground; the
        /// BackColor property reads and writes this field rather than the base control's color.
        /// </summary>
        private Color _backColor = Color.FromArgb(28, 27, 23);

        #region Attributes

        /// <summary>
        /// Pen color for every tab outline and brush color for the page border strips in
        /// PaintTheTabPageBorder.
        /// </summary>
        private Color _borderColor = Color.DarkGray;
        /// <summary>
        /// Fill for tabs other than the selected one; PaintTabBackground picks between this and
        /// _headSelectedBackColor by comparing the tab index with SelectedIndex.
        /// </summary>
        private Color _headerBackColor = Color.FromArgb(96, 96, 96);
        private Color _headSelectedBackColor = Color.FromArgb(28, 27, 23);
        private Color _headSelectedBorderColor = Color.DarkGray;

        #endregion Attributes

        #region Constructor

        public TabControlEx1()
        {
            // Styles are set here, before the first paint, so OnPaint rather than the system draws
            // the control from the start.
            SetStyles();
        }

        #endregion Constructor

        #region Styles

        private void SetStyles()
        {
            // UserPaint makes the control raise OnPaint instead of letting the system draw it,
            // AllPaintingInWmPaint with the double-buffer flags renders into an off-screen buffer,
            // and ResizeRedraw repaints the whole control on every size change.
            base.SetStyle(ControlStyles.UserPaint |
                          ControlStyles.ResizeRedraw |
                          ControlStyles.SupportsTransparentBackColor |
                          ControlStyles.AllPaintingInWmPaint |
                          ControlStyles.DoubleBuffer |
                          ControlStyles.OptimizedDoubleBuffer, true);
            // Applies the changed style bits to the window that already exists.
            base.UpdateStyles();
        }

        #endregion Styles

        #region Properties

        /// <summary>
        /// Overridden so the getter returns _backColor instead of the inherited color;
        /// Invalidate(true) repaints the child tab pages as well as the control.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(typeof(Color), "28, 27, 23")]
        public override Color BackColor
        {
            get { return _backColor; }
            set
            {
                _backColor = value;
                Invalidate(true);
            }
        }

        [Browsable(true), DefaultValue(typeof(Color), "Color.DarkGray"), Description("TabContorl边框色")]
        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;
                Invalidate(true);
            }
        }

        [DefaultValue(typeof(Color), "96, 96, 96"), Description("选项卡默认背景颜色")]
        public Color HeaderBackColor
        {
            get { return _headerBackColor; }
            set
            {
                // There is no Invalidate here, unlike BorderColor, so a new header color appears
                // only at the next repaint; the two setters below behave the same way.
                _headerBackColor = value;
            }
        }

        [DefaultValue(typeof(Color), "28, 27, 23"), Description("选项卡选中背景颜色")]
        public Color HeadSelectedBackColor
        {
            get { return _headSelectedBackColor; }
            set
            {
                _headSelectedBackColor = value;
            }
        }

        [DefaultValue(typeof(Color), "Color.DarkGray"), Description("选项卡选中边框颜色")]
        public Color HeadSelectedBorderColor
        {
            get { return _headSelectedBorderColor; }
            set
            {
                _headSelectedBorderColor = value;
            }
        }

        #endregion Properties

        #region Paint

        /// <summary>
        /// Replaces the default background erase with the parent-copying fill that OnPaint also
        /// performs.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (DesignMode)
            {
                PaintTransparentBackground(e.Graphics, ClientRectangle);
            }
            else
            {
                PaintTransparentBackground(e.Graphics, ClientRectangle);
            }
        }

        /// <summary>
        /// Paints what lies behind the control: with a parent, the parent's background and paint
        /// handlers are replayed into this Graphics and the area is then filled with _backColor;
        /// without one, a vertical system-color gradient is used.
        /// </summary>
        protected void PaintTransparentBackground(Graphics g, Rectangle clipRect)
        {
            //背景继承父级的背景特效
            if (Parent != null)
            {
                // Moves the rectangle into the parent's coordinates, because the parent's handlers
                // draw in their own space; e.g. client rectangle (0,0,200,100) at Location (10,20)
                // becomes (10,20,200,100).
                clipRect.Offset(Location);
                PaintEventArgs e = new PaintEventArgs(g, clipRect);
                GraphicsState state = g.Save();
                g.SmoothingMode = SmoothingMode.HighSpeed;
                try
                {
                    // Shifts the origin back by Location, so whatever the parent draws at (10,20)
                    // lands at this control's (0,0).
                    g.TranslateTransform((float)-Location.X, (float)-Location.Y);
                    InvokePaintBackground(Parent, e);
                    InvokePaint(Parent, e);
                }
                finally
                {
                    // Runs even if a parent handler throws, so the saved transform and smoothing
                    // mode are restored before the fill.
                    g.Restore(state);
                    // Returns the rectangle to client coordinates, e.g. (10,20,200,100) back to
                    // (0,0,200,100).
                    clipRect.Offset(-Location.X, -Location.Y);
                    using (SolidBrush brush = new SolidBrush(_backColor))
                    {
                        // Grows the fill by one pixel on every side, (0,0,200,100) to
                        // (-1,-1,202,102), so the edge pixels are covered; this solid fill lies
                        // over what the parent drew.
                        clipRect.Inflate(1, 1);
                        g.FillRectangle(brush, clipRect);
                    }
                }
            }
            else
            {//背景渐变色
                // Uses this.Bounds, which is in parent coordinates, as both the gradient area and
                // the fill area.
                LinearGradientBrush brush = new LinearGradientBrush(this.Bounds, SystemColors.ControlLightLight,
                    SystemColors.ControlLight, LinearGradientMode.Vertical);
                g.FillRectangle(brush, this.Bounds);
                brush.Dispose();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Order matters because each later step paints over the earlier ones: the tabs cover
            // the background, and the page strips and separator go on last.
            base.OnPaint(e);
            PaintTransparentBackground(e.Graphics, ClientRectangle);//绘制继承父级的背景特效
            PaintAllTheTabs(e);
            PaintTheTabPageBorder(e);
        }

        private void PaintAllTheTabs(PaintEventArgs e)
        {
            // With no tabs nothing is drawn; tabs are drawn in index order, so where neighbouring
            // tabs overlap, the higher index lands on top.
            if (TabCount > 0)
            {
                for (int i = 0; i < TabCount; ++i)
                    PaintTab(e, i);
            }
        }

        /// <summary>
        /// 绘制单个选项卡
        /// </summary>
        /// <param name="e"></param>
        private void PaintTab(PaintEventArgs e, int index)
        {
            // One path serves both the fill and the outline, so the border lines sit exactly on
            // the filled shape's edges.
            GraphicsPath path = GetPath(index);

            PaintTabBackground(e.Graphics, index, path);
            PaintTabBorder(e.Graphics, index, path);
            // Text is drawn before the image, so an image that overlaps long text covers it.
            PaintTabText(e.Graphics, index);
            PaintTabImage(e.Graphics, index);
        }

        /// <summary>
        /// 绘制选项卡的背景色
        /// </summary>
        private void PaintTabBackground(Graphics graph, int index, GraphicsPath path)
        {
            // Only the tab whose index equals SelectedIndex gets the selected fill; with
            // SelectedIndex -1, every tab uses the normal header color.
            Brush mbrush = new SolidBrush((index == SelectedIndex) ? _headSelectedBackColor : _headerBackColor);
            graph.FillPath(mbrush, path);
            mbrush.Dispose();
        }

        /// <summary>
        /// 绘制选项卡的边框
        /// </summary>
        private void PaintTabBorder(Graphics graph, int index, GraphicsPath path)
        {
            Pen pen = new Pen(_borderColor);

            // Every tab, selected or not, is outlined in _borderColor.
            graph.DrawPath(pen, path);
            pen.Dispose();
        }

        private void PaintTabImage(Graphics g, int index)
        {
            Image img = null;
            // An ImageIndex of 0 or more takes precedence over ImageKey, and with no ImageList no
            // image is drawn.
            if (TabPages[index].ImageIndex > -1 && ImageList != null)
            {
                img = ImageList.Images[TabPages[index].ImageIndex];
            }
            else if (TabPages[index].ImageKey.Trim().Length > 0 && ImageList != null)
            {
                img = ImageList.Images[TabPages[index].ImageKey];
            }

            if (img != null)
            {
                Rectangle rect = GetTabRect(index);
                // The image is a square with side equal to the tab height minus 2. Its left edge
                // is the tab's right edge minus its height minus 4, and its top is fixed at 4.
                // E.g. tab rect (0,2,80,20) gives an 18x18 image at (56,4).
                g.DrawImage(img, rect.Right - rect.Height - 4, 4, rect.Height - 2, rect.Height - 2);
            }
        }

        private void PaintTabText_old(Graphics graph, int index)
        {
            Rectangle mtabRect = GetTabRect(index);
            string str = TabPages[index].Text;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Center;
            format.Trimming = StringTrimming.EllipsisCharacter;
            Brush mbrush = null;

            if (!TabPages[index].Enabled)
            {
                mbrush = System.Drawing.SystemBrushes.ControlDark;
            }
            else
            {
                mbrush = System.Drawing.SystemBrushes.ControlText;
            }

            //绘制选项卡标题
            Font myfont = this.Font;
            if (index == SelectedIndex)
            {
                myfont = new Font(this.Font, FontStyle.Bold);
            }

            graph.DrawString(str, myfont, mbrush, mtabRect, format);
        }

        /// <summary>
        /// 绘制选项卡页面的边框
        /// </summary>
        private void PaintTheTabPageBorder(PaintEventArgs p)
        {
            //判断tabControl的控件边界矩形
            Rectangle mrect = this.ClientRectangle;
            // A zero-size rectangle at the client origin stands in for the selected tab until
            // GetTabRect supplies the real one; it stays so when nothing is selected.
            Rectangle mselectTableRect = new Rectangle(mrect.Left, mrect.Top, 0, 0);
            // Any exception from GetTabRect is swallowed, leaving the default rectangle.
            try
            {
                if (SelectedIndex >= 0)
                {
                    mselectTableRect = GetTabRect(SelectedIndex);
                }
            }
            catch (Exception)
            {
            }

            //声明画笔，绘制控件边框
            Pen pen = new Pen(BorderColor, 1);
            Pen wpen = new Pen(BackColor, 1);
            SolidBrush backBrush = new SolidBrush(BackColor);
            SolidBrush borderColor = new SolidBrush(BorderColor);
            // p1 and p4 are the ends of the separator between the tab strip and the page, and p5
            // and p6 are the page's far corners; the separator is drawn from p1 to p4 after the
            // switch.
            Point p1 = default(Point), p2 = default(Point), p3 = default(Point), p4 = default(Point), p5 = default(Point), p6 = default(Point);

            //根据选项卡标题的对齐位置设置边框各边的坐标
            switch (Alignment)
            {
                // Tabs on top: the separator lies ItemSize.Height + 3 below the top. E.g. a
                // 200x100 client area with ItemSize.Height 20 gives a line from (0,23) to
                // (200,23), plus 4-pixel strips in BorderColor at (0,96,200,4), (196,23,4,77) and
                // (0,23,4,77).
                case TabAlignment.Top:
                    //左
                    p1.X = mrect.Left;
                    p1.Y = mrect.Top + ItemSize.Height + 3;
                    //选中左
                    p2.X = mselectTableRect.Left + 1;
                    p2.Y = mrect.Top + ItemSize.Height + 3;
                    //选中右
                    p3.X = mselectTableRect.Right;
                    p3.Y = mrect.Top + ItemSize.Height + 3;
                    //右
                    p4.X = mrect.Right;
                    p4.Y = mrect.Top + ItemSize.Height + 3;
                    //右下
                    p5.X = mrect.Right;
                    p5.Y = mrect.Bottom;
                    //左下
                    p6.X = mrect.Left;
                    p6.Y = mrect.Bottom;
                    //消除下边框
                    p.Graphics.FillRectangle(borderColor, p6.X, p6.Y - 4, p5.X - p6.X, 4);
                    //消除右边框
                    p.Graphics.FillRectangle(borderColor, p4.X - 4, p4.Y, 4, p5.Y - p4.Y);
                    //消除左边框
                    p.Graphics.FillRectangle(borderColor, p1.X, p1.Y, 4, p6.Y - p1.Y);
                    break;
                // This mirrors the top case: the separator sits ItemSize.Height + 3 above the
                // bottom, and the strips cover the left, right and top edges of the page above it.
                case TabAlignment.Bottom:
                    //左
                    p1.X = mrect.Left;
                    p1.Y = mrect.Bottom - ItemSize.Height - 3;
                    //选中左
                    p2.X = mselectTableRect.Left;
                    p2.Y = mrect.Bottom - ItemSize.Height - 3;
                    //选中右
                    p3.X = mselectTableRect.Right;
                    p3.Y = mrect.Bottom - ItemSize.Height - 3;
                    //右
                    p4.X = mrect.Right;
                    p4.Y = mrect.Bottom - ItemSize.Height - 3;
                    //右下
                    p5.X = mrect.Right;
                    p5.Y = mrect.Top;
                    //左下
                    p6.X = mrect.Left;
                    p6.Y = mrect.Top;
                    //消除左边框
                    p.Graphics.FillRectangle(borderColor, p6.X, p6.Y, 4, p1.Y - p6.Y);
                    //消除右边框
                    p.Graphics.FillRectangle(borderColor, p5.X - 4, p5.Y, 4, p4.Y - p5.Y);
                    //消除上边框
                    p.Graphics.FillRectangle(borderColor, p6.X, p6.Y, p5.X - p6.X, 4);
                    break;
                // For side tabs, ItemSize.Height acts as the strip's horizontal width, so the
                // separator is a vertical line at that distance plus 3 from the left edge; strips
                // cover the top, bottom and right page edges.
                case TabAlignment.Left:
                    //左
                    p1.X = mrect.Left + ItemSize.Height + 3;
                    p1.Y = mrect.Top;
                    //选中左
                    p2.X = mrect.Left + ItemSize.Height + 3;
                    p2.Y = mselectTableRect.Top;
                    //选中右
                    p3.X = mrect.Left + ItemSize.Height + 3;
                    p3.Y = mselectTableRect.Bottom;
                    //右
                    p4.X = mrect.Left + ItemSize.Height + 3;
                    p4.Y = mrect.Bottom;
                    //右下
                    p5.X = mrect.Right;
                    p5.Y = mrect.Bottom;
                    //左下
                    p6.X = mrect.Right;
                    p6.Y = mrect.Top;
                    //消除上边框
                    p.Graphics.FillRectangle(borderColor, p1.X, p1.Y, p6.X - p1.X, 4);
                    //消除下边框
                    p.Graphics.FillRectangle(borderColor, p4.X, p4.Y - 4, p5.X - p4.X, 4);
                    //消除右边框
                    p.Graphics.FillRectangle(borderColor, p6.X - 4, p6.Y, 4, p5.Y - p6.Y);
                    break;
                // Same as the left case, but the separator is measured from the right edge and the
                // strips go on the top, bottom and left.
                case TabAlignment.Right:
                    //左
                    p1.X = mrect.Right - ItemSize.Height - 3;
                    p1.Y = mrect.Top;
                    //选中左
                    p2.X = mrect.Right - ItemSize.Height - 3;
                    p2.Y = mselectTableRect.Top;
                    //选中右
                    p3.X = mrect.Right - ItemSize.Height - 3;
                    p3.Y = mselectTableRect.Bottom;
                    //右
                    p4.X = mrect.Right - ItemSize.Height - 3;
                    p4.Y = mrect.Bottom;
                    //右下
                    p5.X = mrect.Left;
                    p5.Y = mrect.Bottom;
                    //左下
                    p6.X = mrect.Left;
                    p6.Y = mrect.Top;
                    //消除上边框
                    p.Graphics.FillRectangle(borderColor, p6.X, p6.Y, p1.X - p6.X, 4);
                    //消除下边框
                    p.Graphics.FillRectangle(borderColor, p5.X, p5.Y - 4, p4.X - p5.X, 4);
                    //消除左边框
                    p.Graphics.FillRectangle(borderColor, p6.X, p6.Y, 4, p5.Y - p6.Y);
                    break;
            }
            //绘制选项卡与页面之间的分隔线
            p.Graphics.DrawLine(pen, p1, p4);
        }

        /// <summary>
        /// （本方法为实现选项卡特效的核心方法之一：绘制选项卡的背景色和边框）
        /// </summary>
        private void PaintTheSelectedTab(PaintEventArgs e)
        {
            PaintTab(e, SelectedIndex);
        }

        //为了绘制选项卡的背景和边框
        //返回当前选项卡的边框矩形路径
        private GraphicsPath GetPath(int index)
        {
            //选项卡背景色矩形的工具，取得到此类对象就能绘制出选项卡的背景色
            GraphicsPath path = new GraphicsPath();
            path.Reset();//清除路径
            Rectangle recttable;
            // If GetTabRect throws for the index, the empty path is returned, and the fill and
            // outline draw nothing for that tab.
            try
            {
                recttable = GetTabRect(index);//取得选项卡矩形区域
            }
            catch
            {
                return path;
            }
            int x1, x2, y1, y2;//选项卡的上左右下边框线条坐标
            switch (Alignment)//选项卡的标签位置：上下左右
            {
                // Top tabs: the path runs up the left side, across the top and down the right
                // side, leaving the side toward the page open so no line is drawn there; FillPath
                // still fills the figure as if it were closed.
                case TabAlignment.Top:
                    x1 = recttable.Left;
                    x2 = recttable.Right;
                    y1 = recttable.Top;
                    // Adding one to the bottom makes the tab's sides extend one pixel below its
                    // rectangle.
                    y2 = recttable.Bottom + 1;
                    path.AddLine(x1, y2, x1, y1);
                    path.AddLine(x1, y1, x2, y1);
                    path.AddLine(x2, y1, x2, y2);
                    break;
                // Bottom tabs leave their top side open, the one facing the page above.
                case TabAlignment.Bottom:
                    x1 = recttable.Left;
                    x2 = recttable.Right;
                    y1 = recttable.Top;
                    y2 = recttable.Bottom + 1;
                    path.AddLine(x2, y1, x2, y2);
                    path.AddLine(x2, y2, x1, y2);
                    path.AddLine(x1, y2, x1, y1);
                    break;
                // Left tabs leave their right side open, and x2 adds a pixel toward the page.
                case TabAlignment.Left:
                    x1 = recttable.Left;
                    x2 = recttable.Right + 1;
                    y1 = recttable.Top;
                    y2 = recttable.Bottom;
                    path.AddLine(x2, y2, x1, y2);
                    path.AddLine(x1, y2, x1, y1);
                    path.AddLine(x1, y1, x2, y1);
                    break;
                // Right tabs leave their left side open, and x1 moves a pixel toward the page.
                case TabAlignment.Right:
                    x1 = recttable.Left - 1;
                    x2 = recttable.Right;
                    y1 = recttable.Top;
                    y2 = recttable.Bottom;
                    path.AddLine(x1, y1, x2, y1);
                    path.AddLine(x2, y1, x2, y2);
                    path.AddLine(x2, y2, x1, y2);
                    break;
            }
            return path;
        }

        /// <summary>
        /// 绘制选项卡文本
        /// </summary>
        protected void PaintTabText(Graphics g, int index)
        {
            // The tab rectangle is shrunk and the text is centered inside it, limited to the
            // rectangle when it does not fit.
            Rectangle recttable = GetTabRect(index);
            Brush mbrush;
            //选项卡背景色笔刷
            Brush selBrush;
            // Both branches end with a Gainsboro brush, so the text is the same color whether or
            // not the tab is selected.
            if (SelectedIndex == index)
            {
                mbrush = new SolidBrush(Color.FromArgb(96, 96, 96));
                mbrush = new SolidBrush(Color.Gainsboro);
            }
            else
            {
                //选项卡背景色刷
                selBrush = new SolidBrush(Color.FromArgb(28, 27, 23));
                //选项卡文字色刷
                mbrush = new SolidBrush(Color.Gainsboro);
            }
            string tabHeadTitle = TabPages[index].Text;
            Rectangle textBound;
            SizeF textSize = g.MeasureString(tabHeadTitle, this.Font);
            // Rounds the measured size to the nearest whole pixel by adding 0.5 and truncating,
            // e.g. 49.6 becomes 50.
            int textWidth = (int)(textSize.Width + 0.5);
            int textHeight = (int)(textSize.Height + 0.5);

            switch (Alignment)
            {
                case TabAlignment.Top:
                case TabAlignment.Bottom:
                    // Trims 3 pixels from each side and 1 from the top and bottom, e.g. an 86x22
                    // tab becomes 80x20.
                    recttable.Inflate(-2, 0);
                    recttable.Inflate(-1, -1);

                    // Shifting right by 1 halves the spare space, which centers the text; e.g. in
                    // an 80x20 area a 50x15 text starts 15 right and 2 down. Text wider or taller
                    // than the area starts at its edge.
                    int left = recttable.X + (recttable.Width > textWidth ? (recttable.Width - textWidth) >> 1 : 0); //居中显示
                    int top = recttable.Y + (recttable.Height > textHeight ? (recttable.Height - textHeight) >> 1 : 0);
                    // When the text fits, the box gets one extra pixel of width, 51 in that
                    // example; otherwise the box takes the rectangle's width.
                    int width = (recttable.Width > textWidth ? (textWidth + 1) : recttable.Width);
                    int height = recttable.Height > textHeight ? textHeight : recttable.Height;
                    textBound = new Rectangle(left, top, width, height);
                    g.DrawString(tabHeadTitle, this.Font, mbrush, (RectangleF)textBound);

                    break;
                case TabAlignment.Left:
                case TabAlignment.Right:

                    // Side tabs: 3 pixels come off the top and bottom, and 1 off each side.
                    recttable.Inflate(0, -2);
                    recttable.Inflate(-1, -1);
                    // The text runs vertically, so its measured width is compared with the
                    // rectangle's height and its measured height with the rectangle's width.
                    left = recttable.X + (recttable.Width > textHeight ? (recttable.Width - textHeight) >> 1 : 0); //居中显示
                    top = recttable.Y + (recttable.Height > textWidth ? (recttable.Height - textWidth) >> 1 : 0);
                    width = (recttable.Width > textHeight ? textHeight : recttable.Width);
                    height = recttable.Height > textWidth ? (textWidth + 1) : (recttable.Height);
                    textBound = new Rectangle(left, top, width, height);
                    StringFormat verticalString = new StringFormat();
                    // DirectionVertical turns the text to run top to bottom inside the tall,
                    // narrow box.
                    verticalString.FormatFlags = StringFormatFlags.DirectionVertical;
                    g.DrawString(tabHeadTitle, this.Font, mbrush, (RectangleF)textBound, verticalString);

                    break;
            }
        }
        #endregion Paint
    }
}
