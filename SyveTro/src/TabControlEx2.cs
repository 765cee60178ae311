/*
 * Draws a TabControl entirely by hand: it turns on user painting with double buffering, and on
 * each paint covers the client area with the parent's rendering overlaid by the back color. It
 * then draws every tab header as an open three-sided outline filled with the normal or selected
 * header color, writes each caption centered (rotated for side tabs) and adds an optional
 * ImageList image. Last it outlines the page area, leaving a gap under the selected header. The
 * color properties keep their values in private fields that the painting methods read directly, so
 * the order background, headers, page border decides what ends up on top.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SyveTro
{
    public class TabControlEx2 : TabControl
    {
        public TabControlEx2()
        {
            this.SetStyles();
        }
        /// <summary>
        /// UserPaint hands all drawing to OnPaint and OnPaintBackground, AllPaintingInWmPaint folds
        /// background erasing into the paint message to cut flicker, and ResizeRedraw repaints the
        /// whole control whenever its size changes.
        /// </summary>
        private void SetStyles()
        {
            this.SetStyle(
                ControlStyles.UserPaint |


                ControlStyles.ResizeRedraw |
                ControlStyles.SupportsTransparentBackColor |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer |
                ControlStyles.OptimizedDoubleBuffer, true);

            // Applies the changed style bits to a window handle that may already exist; without it
            // the flags could take effect only later.
            this.UpdateStyles();
        }

        #region 预留属性 赋值重绘
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(typeof(Color), "28, 27, 23")]
        public override Color BackColor
        {
            // The value is held only in _backColor, which PaintTransparentBackground reads;
            // base.BackColor is not updated. Invalidate(true) also repaints the child tab pages.
            get { return _backColor; }
            set
            {
                _backColor = value;
                this.Invalidate(true);
            }
        }

        [Browsable(true)]
        [DefaultValue(typeof(Color), "Color.DarkGray")]
        [Description("TabContorl边框色")]
        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;
                this.Invalidate(true);
            }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(typeof(Color), "220, 220, 220")]
        public override Color ForeColor //指选项文本颜色
        {
            // Every caption is drawn in this color, selected or not, by PaintTabText.
            get { return _foreColor; }
            set
            {
                _foreColor = value;
                this.Invalidate(true);
            }
        }


        [DefaultValue(typeof(Color), "96, 96, 96")]
        [Description("选项卡默认背景颜色")]
        public Color HeaderBackColor
        {
            // Read by PaintTabBackground for every tab that is not selected; the setter does not
            // invalidate, so a new color appears at the next repaint.
            get { return _headerBackColor; ; }
            set
            {
                _headerBackColor = value;
            }
        }


        [DefaultValue(typeof(Color), "28, 27, 23")]
        [Description("选项卡选中背景颜色")]
        public Color HeadSelectedBackColor
        {
            // Fill color of the header whose index equals SelectedIndex; like HeaderBackColor it
            // shows up at the next repaint.
            get { return _headSelectedBackColor; ; }
            set
            {
                _headSelectedBackColor = value;
            }
        }

        [DefaultValue(typeof(Color), "Color.DarkGray")]
        [Description("选项卡选中边框颜色")]
        public Color HeadSelectedBorderColor
        {
            get { return _headSelectedBorderColor; ; }
            set
            {
                _headSelectedBorderColor = value;
            }
        }
        #endregion


        #region 背景及边框

        /// <summary>
        /// 绘制背景 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Both branches paint the same way, and base.OnPaintBackground is never called, so the
            // system background is not drawn under the custom one.
            if (this.DesignMode)
            {
                PaintTransparentBackground(e.Graphics, this.ClientRectangle);
                return;
            }
            PaintTransparentBackground(e.Graphics, this.ClientRectangle);


        }

        /// <summary>
        /// 绘制透明背景
        /// </summary>
        protected void PaintTransparentBackground(Graphics g, Rectangle clipRect)
        {
            // With a parent, the parent's background and foreground are painted into this
            // control's Graphics with the origin shifted by -Location. For a control at (10, 20),
            // the client rectangle (0, 0, w, h) becomes (10, 20, w, h) in parent coordinates, and
            // the translation maps it back to (0, 0).
            if (this.Parent != null)
            {
                // Rectangle is a struct, so this offset changes only the local copy, not
                // ClientRectangle.
                clipRect.Offset(this.Location);
                PaintEventArgs pe = new PaintEventArgs(g, clipRect);
                // Saving here and restoring in the finally block keeps the translation and
                // smoothing mode from leaking into the tab drawing, even if the parent's painting
                // throws.
                GraphicsState state = g.Save();
                g.SmoothingMode = SmoothingMode.HighSpeed;
                try
                {
                    g.TranslateTransform(-this.Location.X, -this.Location.Y);
                    //背景
                    this.InvokePaintBackground(this.Parent, pe);
                    this.InvokePaint(this.Parent, pe);
                }
                finally
                {
                    g.Restore(state);
                    // Undoes the earlier offset so clipRect is in client coordinates again before
                    // the fill.
                    clipRect.Offset(-this.Location.X, -this.Location.Y);
                    using (SolidBrush br = new SolidBrush(_backColor))
                    {
                        // Grows the rectangle by one pixel on every side: (0, 0, 200, 100) becomes
                        // (-1, -1, 202, 102), so edge pixels are covered too. The parent's
                        // rendering shows through only as far as _backColor is transparent.
                        clipRect.Inflate(1, 1);
                        g.FillRectangle(br, clipRect);
                    }
                }
            }
            else
            {
                //背景
                LinearGradientBrush br = new LinearGradientBrush(this.Bounds,
                    SystemColors.ControlLightLight, SystemColors.ControlLight, LinearGradientMode.Vertical);
                // Without a parent there is nothing to copy, so a vertical gradient in system
                // colors is painted instead.
                g.FillRectangle(br, this.Bounds);
                br.Dispose();
            }
        }

        #endregion 背景及边框

        protected override void OnPaint(PaintEventArgs e)
        {
            // The Paint event is raised here, before the custom drawing, so anything a handler
            // draws is then painted over by the background fill.
            base.OnPaint(e);
            //背景
            this.PaintTransparentBackground(e.Graphics, this.ClientRectangle);
            //所有选项卡
            this.PaintAllTheTabs(e);
            //内容部分边框
            this.PaintTheTabPageBorder(e);
        }

        #region 画所有选项卡、画单个选项部分信息如文本、边框、背景

        private void PaintAllTheTabs(PaintEventArgs e)
        {
            if (this.TabCount > 0)
            {
                // Tabs are drawn in index order, so where neighboring outlines share pixels the
                // later tab's edge wins.
                for (int i = 0; i < this.TabCount; i++)
                {
                    this.PaintTab(e, i);        // 画单个选项
                }
            }
        }


        /// <summary>
        /// 画单个选项部分信息如文本、边框、背景
        /// </summary>
        /// <param name="e"></param>
        /// <param name="index"></param>
        private void PaintTab(PaintEventArgs e, int index)
        {
            // One path serves both the fill and the outline, so the two always match. Background,
            // border, text and image are painted in that order, leaving the image on top.
            GraphicsPath path = GetPath(index);  // 返回选项卡头部的GraphicsPath
            PaintTabBackground(e.Graphics, index, path);    //选项卡头部背景
            PaintTabBorder(e.Graphics, index, path);        //选样卡头部边框
            PaintTabText(e.Graphics, index);
            PaintTabImage(e.Graphics, index);
        }

        /// <summary>
        /// 选项卡头部背景
        /// </summary>
        /// <param name="graph"></param>
        /// <param name="index"></param>
        /// <param name="path"></param>
        private void PaintTabBackground(Graphics graph, int index, GraphicsPath path)
        {
            // When SelectedIndex is -1, no header matches, so all tabs use the normal header
            // color.
            Brush br = new SolidBrush(index == this.SelectedIndex
                ? this._headSelectedBackColor : this._headerBackColor);
            graph.FillPath(br, path);
            br.Dispose();
        }

        /// <summary>
        /// 选样卡头部边框
        /// </summary>
        /// <param name="graph"></param>
        /// <param name="index"></param>
        /// <param name="path"></param>
        private void PaintTabBorder(Graphics graph, int index, GraphicsPath path)
        {
            // Every header outline uses BorderColor, including the selected one.
            Pen p = new Pen(this.BorderColor, 1.0f);
            graph.DrawPath(p, path);
            p.Dispose();
        }

        /// <summary>
        /// 选项卡图片
        /// </summary>
        /// <param name="g"></param>
        /// <param name="index"></param>
        private void PaintTabImage(Graphics g, int index)
        {
            Image img = null;
            // An image index above -1 wins over an image key; both need an ImageList set,
            // otherwise no image is drawn.
            if (this.TabPages[index].ImageIndex > -1 && this.ImageList != null)
            {
                img = this.ImageList.Images[this.TabPages[index].ImageIndex];
            }
            else if (this.TabPages[index].ImageKey.Trim().Length > 0 && this.ImageList != null)
            {
                img = this.ImageList.Images[this.TabPages[index].ImageKey];
            }

            if (img != null)
            {
                Rectangle r = this.GetTabRect(index);
                // Draws a square of side r.Height - 2 at the right end of the tab. For a tab
                // ending at x = 120 with height 20, the image sits at x = 96 and is 18x18. Its y
                // is fixed at 4 in client coordinates and does not follow r.Top.
                g.DrawImage(img, r.Right - r.Height - 4, 4, r.Height - 2, r.Height - 2);
            }
        }

        /// <summary>
        /// 为选项卡设置标题文本
        /// </summary>
        /// <param name="graph"></param>
        /// <param name="index"></param>
        private void PaintTabText_old(Graphics graph, int index)
        {
            // Draws the caption left-aligned and vertically centered with ellipsis trimming, in
            // bold for the selected tab and in ControlDark for a disabled page.
            Rectangle tabCaptionArea = GetTabRect(index);
            string tabCaption = this.TabPages[index].Text;
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Center;
            sf.Trimming = StringTrimming.EllipsisCharacter;

            Brush brush = null;
            if (!this.TabPages[index].Enabled)
            {
                brush = SystemBrushes.ControlDark;
            }
            else
            {
                brush = SystemBrushes.ControlText;
            }

            Font f = this.Font;
            if (index == SelectedIndex)
            {
                f = new Font(this.Font, FontStyle.Bold);
            }
            graph.DrawString(tabCaption, f, brush: brush, layoutRectangle: tabCaptionArea, format: sf);
        }

        /// <summary>
        /// 给内容部分画边框
        /// </summary>
        /// <param name="p"></param>
        private void PaintTheTabPageBorder(PaintEventArgs p)
        {
            // Builds six points around the page area: a and d are the inner corners next to the
            // header strip, b and c are the ends of the selected header, and e and f are the far
            // corners. Lines a-b and c-d are drawn in BorderColor and b-c in DspxPageBack, so the
            // selected header appears open into the page. Three-pixel strips are also filled just
            // inside the three other edges.
            Rectangle area = this.ClientRectangle;
            // With no selection a zero-size rectangle at the top-left is used, so b and c fall
            // near the corner and the gap almost vanishes.
            Rectangle r = ((this.SelectedIndex == -1) ? new Rectangle(area.Left, area.Top, 0, 0)
                : this.GetTabRect(this.SelectedIndex));
            Pen pen = new Pen(this.BorderColor, 1.0f);//选项卡头边框的笔
            Pen pen1 = new Pen(UserColor.DspxPageBack, 1.0f);
            SolidBrush br = new SolidBrush(UserColor.DspxPageBack);

            Point a = new Point();//左上角
            Point b = new Point();//选中选项卡头左上角
            Point c = new Point();//选中选项卡头右上角
            Point d = new Point();//右上角
            Point e = new Point();//右下角
            Point f = new Point();//左下角

            switch (this.Alignment)
            {
                case TabAlignment.Top:
                    a.X = area.Left;
                    // The page edge sits ItemSize.Height + 3 below the top: with ItemSize.Height
                    // 24 and area.Top 0, the line runs at y = 27.
                    a.Y = area.Top + this.ItemSize.Height + 3;

                    b.X = r.Left + 1;
                    b.Y = area.Top + this.ItemSize.Height + 3;

                    c.X = r.Right;
                    c.Y = area.Top + this.ItemSize.Height + 3;

                    d.X = area.Right - 1;
                    d.Y = area.Top + this.ItemSize.Height + 3;

                    e.X = area.Right - 1;
                    e.Y = area.Bottom - 1;

                    f.X = area.Left;
                    f.Y = area.Bottom - 1;

                    // Left, right and bottom strips are three pixels thick and stop one pixel
                    // short of the outline. With a.Y 27 and f.Y 199, the left strip spans y 28 to
                    // 197, a height of 170.
                    p.Graphics.FillRectangle(brush: br, x: a.X + 1, y: a.Y + 1, width: 3, height: f.Y - a.Y - 2);
                    p.Graphics.FillRectangle(br, d.X - 3, d.Y + 1, 3, e.Y - d.Y - 2);
                    p.Graphics.FillRectangle(br, f.X + 1, f.Y - 3, e.X - f.X - 2, 3);
                    break;
                case TabAlignment.Bottom:
                    a.X = area.Left;
                    // The extra -1 pulls the edge one pixel up from the bottom: with area.Bottom
                    // 200 and ItemSize.Height 24, it lies at y = 172.
                    a.Y = area.Bottom - this.ItemSize.Height - 3 - 1;

                    b.X = r.Left;
                    b.Y = area.Bottom - this.ItemSize.Height - 3 - 1;

                    c.X = r.Right;
                    c.Y = area.Bottom - this.ItemSize.Height - 3 - 1;

                    d.X = area.Right - 1;
                    d.Y = area.Bottom - this.ItemSize.Height - 3 - 1;

                    f.X = area.Left;
                    f.Y = area.Top;

                    e.X = area.Right - 1;
                    e.Y = area.Top;

                    p.Graphics.FillRectangle(br, f.X + 1, f.Y + 1, 3, a.Y - f.Y - 2);
                    p.Graphics.FillRectangle(br, e.X - 3, e.Y + 1, 3, d.Y - e.Y - 2);
                    p.Graphics.FillRectangle(br, f.X + 1, f.Y + 1, e.X - f.X - 2, 3);
                    break;
                case TabAlignment.Left:
                    // For side tabs the header strip is vertical, so ItemSize.Height is used as
                    // its horizontal extent.
                    a.X = area.Left + this.ItemSize.Height + 3;
                    a.Y = area.Top;

                    b.X = area.Left + this.ItemSize.Height + 3;
                    b.Y = r.Top;

                    c.X = area.Left + this.ItemSize.Height + 3;
                    c.Y = r.Bottom;

                    d.X = area.Left + this.ItemSize.Height + 3;
                    d.Y = area.Bottom - 1;

                    e.X = area.Right - 1;
                    e.Y = area.Bottom - 1;

                    f.X = area.Right - 1;
                    f.Y = area.Top;

                    p.Graphics.FillRectangle(br, a.X + 1, a.Y + 1, f.X - a.X - 2, 3);
                    p.Graphics.FillRectangle(br, d.X + 1, d.Y - 3, e.X - d.X - 2, 3);
                    p.Graphics.FillRectangle(br, f.X - 3, f.Y + 1, 3, e.Y - f.Y - 2);
                    break;
                case TabAlignment.Right:
                    a.X = area.Right - this.ItemSize.Height - 3 - 1;
                    a.Y = area.Top;

                    b.X = area.Right - this.ItemSize.Height - 3 - 1;
                    b.Y = r.Top;

                    c.X = area.Right - this.ItemSize.Height - 3 - 1;
                    c.Y = r.Bottom;

                    d.X = area.Right - this.ItemSize.Height - 3 - 1;
                    d.Y = area.Bottom - 1;

                    e.X = area.Left;
                    e.Y = area.Bottom - 1;

                    f.X = area.Left;
                    f.Y = area.Top;
                    p.Graphics.FillRectangle(br, f.X + 1, f.Y + 1, a.X - f.X - 2, 3);
                    p.Graphics.FillRectangle(br, e.X + 1, e.Y - 3, d.X - e.X - 2, 3);
                    p.Graphics.FillRectangle(br, f.X + 1, f.Y + 1, 3, e.Y - f.Y - 2);
                    break;
            }

            // The b-c segment uses the page color instead of the border pen, which makes the gap
            // below the selected header. The remaining five segments close the outline.
            p.Graphics.DrawLine(pen, a, b);
            p.Graphics.DrawLine(pen1, b, c);
            p.Graphics.DrawLine(pen, c, d);
            p.Graphics.DrawLine(pen, f, e);
            p.Graphics.DrawLine(pen, a, f);
            p.Graphics.DrawLine(pen, d, e);
        }

        /// <summary>
        /// 在四个方向对GraphicsPath定位
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private GraphicsPath GetPath(int index)
        {
            // Returns an open path with three sides of the header; the side facing the page is
            // left out. FillPath closes it implicitly for the fill, but DrawPath leaves that side
            // unstroked.
            GraphicsPath path = new GraphicsPath();
            path.Reset();

            Rectangle r = this.GetTabRect(index);// 获取选项卡位置
            int x, x1, y, y1; //定位，获取选项卡四角位置
            //根据设置的方向得出StripButton的四角位置
            switch (this.Alignment)
            {
                case TabAlignment.Top:
                    x = r.Left;
                    x1 = r.Right;
                    y = r.Top;
                    // Extends the sides one pixel past the tab rectangle toward the page: for r =
                    // (2, 2, 80, 24) the path runs (2, 27) to (2, 2) to (82, 2) to (82, 27).
                    y1 = r.Bottom + 1;
                    path.AddLine(x, y1, x, y);
                    path.AddLine(x, y, x1, y);
                    path.AddLine(x1, y, x1, y1);
                    break;
                case TabAlignment.Bottom:
                    x = r.Left;
                    x1 = r.Right;
                    // Mirrors the Top case: the sides start one pixel above r.Top and the open
                    // edge faces upward toward the page.
                    y = r.Top - 1;
                    y1 = r.Bottom;
                    path.AddLine(x1, y, x1, y1);
                    path.AddLine(x1, y1, x, y1);
                    path.AddLine(x, y1, x, y);
                    break;
                case TabAlignment.Left:
                    x = r.Left;
                    x1 = r.Right + 1;
                    y = r.Top;
                    y1 = r.Bottom;
                    path.AddLine(x1, y1, x, y1);
                    path.AddLine(x, y1, x, y);
                    path.AddLine(x, y, x1, y);
                    break;
                case TabAlignment.Right:
                    x = r.Left - 1;
                    x1 = r.Right;
                    y = r.Top;
                    y1 = r.Bottom;
                    path.AddLine(x, y, x1, y);
                    path.AddLine(x1, y, x1, y1);
                    path.AddLine(x1, y1, x, y1);
                    break;
            }
            return path;
        }

        /// <summary>
        /// 获取并设置选项卡标题文本及颜色
        /// </summary>
        /// <param name="g"></param>
        /// <param name="index"></param>
        protected void PaintTabText(Graphics g, int index)
        {
            Rectangle r = this.GetTabRect(index);
            Brush br;

            if (this.SelectedIndex == index)
            {
                br = new SolidBrush(ForeColor);
            }
            else
            {
                br = new SolidBrush(ForeColor);
            }

            string title = this.TabPages[index].Text;

            //在默认的TabControl控件中，当一个标签页被选中时，字体是会加粗的，
            //这会导致但标题栏的标签数目大于一页的宽度时出现闪烁现象（有的标签页隐藏，再被选中时又出现）
            //故采用下面代码生成字体

            //取消对选项卡文本字体大小的更改
            SizeF sizeText = g.MeasureString(title, this.Font);
            // Adding .5 before truncating rounds the non-negative measured size to the nearest
            // whole pixel.
            int textWidth = (int)(sizeText.Width + .5f);
            int textHeight = (int)(sizeText.Height + .5f);

            switch (this.Alignment)
            {
                case TabAlignment.Top:
                case TabAlignment.Bottom:
                    // Shrinks the area by 3 pixels on the left and right and 1 on the top and
                    // bottom: a width of 80 becomes 74 and a height of 24 becomes 22.
                    r.Inflate(-2, 0);
                    r.Inflate(-1, -1);

                    // Centers the text with a halving shift. At r.X 5, width 74 and text width 40,
                    // x = 5 + 17 = 22. When the text is wider than the area, it starts at the left
                    // edge and its width is clipped to r.Width.
                    int x = r.X + (r.Width <= textWidth ? 0 : (r.Width - textWidth) >> 1);
                    int y = r.Y + (r.Height <= textHeight ? 0 : (r.Height - textHeight) >> 1);
                    int width = (r.Width <= textWidth ? r.Width : textWidth + 1);
                    int height = (r.Height <= textHeight ? r.Height : textHeight);
                    Rectangle r2 = new Rectangle(x, y, width, height);

                    g.DrawString(title, this.Font, br, r2);
                    break;
                case TabAlignment.Left:
                case TabAlignment.Right:
                    r.Inflate(0, -2);
                    r.Inflate(-1, -1);

                    // Text runs top-to-bottom on side tabs, so the measured height is fitted to
                    // the tab's width and the measured width to its height.
                    int x2 = r.X + (r.Width <= textHeight ? 0 : (r.Width - textHeight) >> 1);
                    int y2 = r.Y + (r.Height <= textWidth ? 0 : (r.Height - textWidth) >> 1);
                    int width2 = (r.Width <= textHeight ? r.Width : textHeight);
                    int height2 = (r.Height <= textWidth ? r.Height : textWidth + 1);
                    Rectangle r3 = new Rectangle(x2, y2, width2, height2);

                    StringFormat sf = new StringFormat();
                    // DirectionVertical rotates the glyphs so the caption reads downward within
                    // r3.
                    sf.FormatFlags = StringFormatFlags.DirectionVertical;
                    g.DrawString(title, this.Font, br, r3, sf);
                    break;
            }
        }

        #endregion


        /// <summary>
        /// Starting colors; the painting methods read these fields directly rather than through the
        /// properties.
        /// </summary>
        private Color _backColor = Color.FromArgb(28, 27, 23);
        private Color _borderColor = Color.DarkGray;
        private Color _foreColor = Color.DarkGray;
        private Color _headerBackColor = Color.FromArgb(96, 96, 96);
        private Color _headSelectedBackColor = Color.FromArgb(28, 27, 23);
        private Color _headSelectedBorderColor = Color.DarkGray;
    }
}
