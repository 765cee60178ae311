/*
 * Paints a custom WinForms button from its own state fields instead of the standard button look.
 * Static factory methods build preset instances: size, font, double-buffered user painting, a
 * colour set and the starting Checked state. They then attach the caller's handlers. Mouse
 * overrides store the pointer state in MouseState, and clicks flip the checked flag when
 * CheckedEnable is set; each override then calls Refresh so OnPaint redraws at once. OnPaint fills
 * the outline from GetBorderPath with the check colour or a vertical gradient chosen by
 * MouseState, then draws border, channel square and text. PanelCheck_V2 keeps the click handling
 * but paints one of two images.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace SyveTro
{
    /// <summary>
    /// All appearance fields are public and are read only inside OnPaint, so assigning one takes
    /// effect on the next repaint; only the Checked setter repaints by itself.
    /// </summary>
    public class PanelBtn: UserControl
    {
        /// <summary>
        /// Solid fill used whenever Checked is true; it overrides the hover and press colours.
        /// </summary>
        public Color CheckColor; //按下
        /// <summary>
        /// Each of these three arrays is read as a pair: element 0 is the colour at the top edge,
        /// element 1 fills from the vertical midpoint down. A non-null array needs at least two
        /// elements, while null makes OnPaint fill the body with BackColor instead.
        /// </summary>
        public Color[] None_Color; //默认
        public Color[] EnterColor; //悬浮
        public Color[] Down_Color; //按下
        public Color BorderColor;
        /// <summary>
        /// Besides drawing the outline, BorderEnable shrinks the path by 1 px in GetBorderPath so
        /// the 1 px right and bottom strokes land inside the client area.
        /// </summary>
        public bool BorderEnable;

        /// <summary>
        /// Set by the mouse overrides; while unchecked it picks which colour pair OnPaint uses.
        /// </summary>
        public MouseState MouseState;
        /// <summary>
        /// Tested corner by corner in GetBorderPath: each set flag rounds that corner with an 8 px
        /// radius, and every other corner stays square.
        /// </summary>
        public RoundStyle RoundStyle;

        /// <summary>
        /// When true, OnPaint draws the channel colour square at the right and the default text
        /// layout uses only the width left of it.
        /// </summary>
        public bool BlockEnable;
        protected bool _Checked;
        /// <summary>
        /// The setter repaints immediately; OnClick writes _Checked directly and repaints once
        /// itself after handlers run.
        /// </summary>
        public bool Checked
        {
            get { return this._Checked; }
            set
            {
                this._Checked = value;
                this.Refresh();
            }
        }
        /// <summary>
        /// When false, clicks never flip Checked; it then changes only through the property.
        /// </summary>
        public bool CheckedEnable;

        /// <summary>
        /// Index into UserColor.Chan for the square; it must be a valid index whenever BlockEnable
        /// is true, because OnPaint reads that element on every repaint.
        /// </summary>
        public int Chan;
        public String[] TextCheck;
        /// <summary>
        /// Only MiddleLeft and BottomCenter get their own layout in OnPaint; every other value uses
        /// centred text with the two-line fallback.
        /// </summary>
        public ContentAlignment TextAlign;

        //外部接口
        public static PanelBtn Default(int ch, EventHandler handler)
        {
            //注1：输出通道默认样式
            ColorDefault cd = UserColor.DspxChanEn;
            // Preset for a channel entry: 90×25, colours from UserColor.DspxChanEn, channel square
            // on, starting checked, with ch choosing the square's colour.
            PanelBtn obj = new PanelBtn();
            // SuspendLayout and ResumeLayout(false) bracket the property changes so layout is not
            // recalculated for each one; passing false does not force a layout pass at the end.
            obj.SuspendLayout();
            obj.Size = new Size(90, 25);
            obj.Font = new Font("微软雅黑", 10f);
            // UserPaint with AllPaintingInWmPaint and DoubleBuffer makes OnPaint draw everything
            // into an off-screen buffer, which avoids flicker from the frequent synchronous
            // Refresh calls.
            obj.SetStyle(ControlStyles.UserPaint, true);
            obj.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            obj.SetStyle(ControlStyles.DoubleBuffer, true);

            obj.BackColor = UserColor.DspxPageBack;
            obj.BorderColor = Color.FromArgb(26, 26, 26);
            obj.ForeColor = Color.FromArgb(248, 248, 248);

            obj.CheckColor = cd.Check;
            obj.None_Color = cd.None_;
            obj.EnterColor = cd.Enter;
            obj.Down_Color = cd.Down_;

            obj.BlockEnable = true;
            obj.BorderEnable = true;

            obj.Checked = true;
            obj.CheckedEnable = true;
            obj.TextAlign = ContentAlignment.MiddleCenter;

            obj.Chan = ch;
            // Click is raised by base.OnClick after _Checked has already been flipped, so the
            // handler reads the new state.
            obj.Click += handler;
            obj.ResumeLayout(false);
            return obj;
        }
        /// <summary>
        /// Square w×w tile; c is used as the R, G and B of the background, so it must be 0–255 or
        /// Color.FromArgb throws. BlockEnable keeps its default false, so no channel square is
        /// drawn.
        /// </summary>
        public static PanelBtn Square(int w, int c, EventHandler handler)
        {
            PanelBtn obj = new PanelBtn();
            obj.SuspendLayout();
            obj.Size = new Size(w, w);
            obj.Font = new Font("Verdana", 11.25f);
            obj.SetStyle(ControlStyles.UserPaint, true);
            obj.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            obj.SetStyle(ControlStyles.DoubleBuffer, true);

            obj.BackColor = Color.FromArgb(c, c, c);
            obj.BorderColor = Color.FromArgb(26, 26, 26);
            obj.ForeColor = Color.FromArgb(248, 248, 248);

            obj.CheckColor = UserColor.DspxFGQBR.Check;
            obj.None_Color = UserColor.DspxFGQBR.None_;
            obj.EnterColor = UserColor.DspxFGQBR.Enter;
            obj.Down_Color = UserColor.DspxFGQBR.Down_;

            obj.BorderEnable = true;

            obj.Checked = false;
            obj.CheckedEnable = true;
            obj.TextAlign = ContentAlignment.MiddleCenter;

            obj.Click += handler;
            obj.ResumeLayout(false);
            return obj;
        }
        /// <summary>
        /// Like Square but with a caller-supplied colour set; it also enables
        /// SupportsTransparentBackColor, so a BackColor with alpha is accepted.
        /// </summary>
        public static PanelBtn SquareB(int w, int c, ColorDefault d, EventHandler handler)
        {
            PanelBtn obj = new PanelBtn();
            obj.SuspendLayout();
            obj.Size = new Size(w, w);
            obj.Font = new Font("微软雅黑", 12f);
            obj.SetStyle(ControlStyles.UserPaint, true);
            obj.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            obj.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            obj.SetStyle(ControlStyles.DoubleBuffer, true);

            obj.BackColor = Color.FromArgb(c, c, c);
            obj.BorderColor = Color.FromArgb(26, 26, 26);
            obj.ForeColor = Color.FromArgb(248, 248, 248);

            obj.CheckColor = d.Check;
            obj.None_Color = d.None_;
            obj.EnterColor = d.Enter;
            obj.Down_Color = d.Down_;

            obj.BorderEnable = true;

            obj.Checked = false;
            obj.CheckedEnable = true;
            obj.TextAlign = ContentAlignment.MiddleCenter;

            obj.Click += handler;
            obj.ResumeLayout(false);
            return obj;
        }
        /// <summary>
        /// Fixed 45×45 tool tile with zero margin and padding. CheckColor equals BackColor and
        /// CheckedEnable is false, so clicks never toggle and the hover and press gradients are the
        /// only feedback; text sits at the bottom with no border.
        /// </summary>
        public static PanelBtn SquareC(EventHandler handler)
        {
            ColorDefault d = UserColor.DspxToolLeft;
            PanelBtn obj = new PanelBtn();
            obj.SuspendLayout();
            obj.Size = new Size(45, 45);
            obj.Margin = new Padding(0);
            obj.Padding = new Padding(0);
            obj.Font = new Font("Calibri", 7.5f);
            obj.SetStyle(ControlStyles.UserPaint, true);
            obj.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            obj.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            obj.SetStyle(ControlStyles.DoubleBuffer, true);

            obj.BackColor = Color.FromArgb(252, 252, 252);
            obj.BorderColor = Color.FromArgb(252, 252, 252);
            obj.ForeColor = Color.FromArgb(48, 48, 48);

            obj.CheckColor = Color.FromArgb(252, 252, 252);
            obj.None_Color = d.None_;
            obj.EnterColor = d.Enter;
            obj.Down_Color = d.Down_;

            obj.BorderEnable = false;

            obj.Checked = false;
            obj.CheckedEnable = false;
            obj.TextAlign = ContentAlignment.BottomCenter;

            obj.Click += handler;
            obj.ResumeLayout(false);
            return obj;
        }
        /// <summary>
        /// w×h button on a dark background with colours from d, starting unchecked.
        /// </summary>
        public static PanelBtn Rectangle(int w, int h, ColorDefault d, EventHandler handler)
        {
            PanelBtn obj = new PanelBtn();
            obj.SuspendLayout();
            obj.Size = new Size(w, h);
            obj.Font = new Font("微软雅黑", 8.5f);
            obj.SetStyle(ControlStyles.UserPaint, true);
            obj.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            obj.SetStyle(ControlStyles.DoubleBuffer, true);

            obj.BackColor = Color.FromArgb(26, 26, 26);
            obj.BorderColor = Color.FromArgb(26, 26, 26);
            obj.ForeColor = Color.FromArgb(248, 248, 248);

            obj.CheckColor = d.Check;
            obj.None_Color = d.None_;
            obj.EnterColor = d.Enter;
            obj.Down_Color = d.Down_;

            obj.BorderEnable = true;

            obj.Checked = false;
            obj.CheckedEnable = true;
            obj.TextAlign = ContentAlignment.MiddleCenter;

            obj.Click += handler;
            obj.ResumeLayout(false);
            return obj;
        }
        /// <summary>
        /// Same as the other Rectangle overload, but it also attaches downer to MouseDown.
        /// OnMouseDown sets MouseState to Down before the base call raises that event and repaints
        /// only after downer returns.
        /// </summary>
        public static PanelBtn Rectangle(int w, int h, ColorDefault d, MouseEventHandler downer, EventHandler handler)
        {
            PanelBtn obj = new PanelBtn();
            obj.SuspendLayout();
            obj.Size = new Size(w, h);
            obj.Font = new Font("微软雅黑", 8.5f);
            obj.SetStyle(ControlStyles.UserPaint, true);
            obj.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            obj.SetStyle(ControlStyles.DoubleBuffer, true);

            obj.BackColor = Color.FromArgb(26, 26, 26);
            obj.BorderColor = Color.FromArgb(26, 26, 26);
            obj.ForeColor = Color.FromArgb(248, 248, 248);

            obj.CheckColor = d.Check;
            obj.None_Color = d.None_;
            obj.EnterColor = d.Enter;
            obj.Down_Color = d.Down_;

            obj.BorderEnable = true;

            obj.Checked = false;
            obj.CheckedEnable = true;
            obj.TextAlign = ContentAlignment.MiddleCenter;

            obj.MouseDown += downer;
            obj.Click += handler;
            obj.ResumeLayout(false);
            return obj;
        }
        /// <summary>
        /// Variant with a monospaced font and the form's background colour.
        /// </summary>
        public static PanelBtn RectangleB(int w, int h, ColorDefault d, EventHandler handler)
        {
            PanelBtn obj = new PanelBtn();
            obj.SuspendLayout();
            obj.Size = new Size(w, h);
            obj.Font = new Font("Courier New", 10f);
            obj.SetStyle(ControlStyles.UserPaint, true);
            obj.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            obj.SetStyle(ControlStyles.DoubleBuffer, true);

            obj.BackColor = UserColor.DspxFormBack;
            obj.BorderColor = Color.FromArgb(26, 26, 26);
            obj.ForeColor = Color.FromArgb(248, 248, 248);

            obj.CheckColor = d.Check;
            obj.None_Color = d.None_;
            obj.EnterColor = d.Enter;
            obj.Down_Color = d.Down_;

            obj.BorderEnable = true;

            obj.Checked = false;
            obj.CheckedEnable = true;
            obj.TextAlign = ContentAlignment.MiddleCenter;

            obj.Click += handler;
            obj.ResumeLayout(false);
            return obj;
        }

        //鼠标事件
        protected override void OnMouseEnter(EventArgs e)
        {
            // State is set before the base call so event handlers already see it, and Refresh
            // follows so the change is painted synchronously instead of waiting for an
            // invalidation.
            this.MouseState = MouseState.Enter;
            base.OnMouseEnter(e);
            this.Refresh();
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            this.MouseState = MouseState.None;
            base.OnMouseLeave(e);
            this.Refresh();
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.MouseState = MouseState.Down;
            base.OnMouseDown(e);
            this.Refresh();
        }
        protected override void OnClick(EventArgs e)
        {
            // The pointer is still over the control when Click fires, so a pressed state drops
            // back to Enter (hover colours) rather than None.
            if (this.MouseState == MouseState.Down) this.MouseState = MouseState.Enter; 
            // Flips the backing field rather than the property, so the setter's Refresh does not
            // paint before handlers run.
            if (this.CheckedEnable) this._Checked = !this._Checked;
            base.OnClick(e);
            this.Refresh();
        }
        /// <summary>
        /// Applies the same toggle as OnClick but calls base.OnClick, so a double-click raises
        /// Click subscribers again rather than DoubleClick subscribers.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            if (this.MouseState == MouseState.Down) this.MouseState = MouseState.Enter; 
            if (this.CheckedEnable) this._Checked = !this._Checked;
            base.OnClick(e);
            this.Refresh();
        }

        //生成按键区域
        protected GraphicsPath GetBorderPath()
        {
            // Builds a closed outline clockwise from the middle of the left edge. Each of the four
            // blocks runs from one edge midpoint, around a corner, to the next midpoint, so every
            // corner can be rounded on its own. Example with border on a 90×25 control: width 89,
            // height 24, midpoints 44 and 12. The caller owns the returned path.
            GraphicsPath gp = new GraphicsPath();
            int bx = 0, by = 0;
            int width = this.ClientRectangle.Width - (this.BorderEnable ? 1 : 0);
            int height = this.ClientRectangle.Height - (this.BorderEnable ? 1 : 0);
            int half_width = width / 2, half_height = height / 2;

            //注2：绘圆角矩形
            int round = 8, diameter = round * 2;
            // Arc angles are GDI+ degrees clockwise from the positive x axis: top-left sweeps
            // 180→270, top-right 270→360, bottom-right 0→90, bottom-left 90→180, each inside a
            // 16×16 box.
            if ((this.RoundStyle & RoundStyle.LeftUp) == RoundStyle.LeftUp)//左上角
            {
                gp.AddLine(bx, half_height, bx, round);
                gp.AddArc(bx, by, diameter, diameter, 180, 90);
                gp.AddLine(round, by, half_width, by);
            }
            else
            {
                // A square corner is two straight segments meeting at the corner point, keeping
                // the same midpoint-to-midpoint order as the rounded branch.
                gp.AddLine(bx, half_height, bx, by);
                gp.AddLine(bx, by, half_width, by);
            }
            if ((this.RoundStyle & RoundStyle.RightUp) == RoundStyle.RightUp)//右上角
            {
                gp.AddLine(half_width, by, width - round, by);
                gp.AddArc(width - diameter, by, diameter, diameter, 270, 90);
                gp.AddLine(width, round, width, half_height);
            }
            else
            {
                gp.AddLine(half_width, by, width, by);
                gp.AddLine(width, by, width, half_height);
            }
            if ((this.RoundStyle & RoundStyle.RightDown) == RoundStyle.RightDown)//右下角
            {
                gp.AddLine(width, half_height, width, height - round);
                gp.AddArc(width - diameter, height - diameter, diameter, diameter, 0, 90);
                gp.AddLine(width - round, height, half_width, height);
            }
            else
            {
                gp.AddLine(width, half_height, width, height);
                gp.AddLine(width, height, half_width, height);
            }
            if ((this.RoundStyle & RoundStyle.LeftDown) == RoundStyle.LeftDown)//左下角
            {
                gp.AddLine(half_width, height, round, height);
                gp.AddArc(bx, height - diameter, diameter, diameter, 90, 90);
                gp.AddLine(bx, height - round, bx, half_height);
            }
            else
            {
                gp.AddLine(half_width, height, bx, height);
                gp.AddLine(bx, height, bx, half_height);
            }
            return gp;
        }

        //正常绘制
        protected override void OnPaint(PaintEventArgs e)
        {
            // Drawing order is background, body, border, channel square, then text, so each later
            // item paints over the earlier ones. width and height here are always client size
            // minus 1, whatever BorderEnable is.
            System.Drawing.Graphics g = e.Graphics;
            GraphicsPath gp = this.GetBorderPath();
            int bx = 0;
            int width = this.ClientRectangle.Width - 1, height = this.ClientRectangle.Height - 1;

            //注3：控件颜色绘制
            if (this.BackgroundImage == null)
            {
                // Only the clip rectangle is filled with BackColor; that colour is what shows
                // outside rounded corners.
                g.FillRectangle(new SolidBrush(this.BackColor), e.ClipRectangle);

                // Checked takes priority over MouseState: a checked button shows CheckColor even
                // while hovered or pressed.
                if (this.Checked)
                {
                    SolidBrush mBrush_t = new SolidBrush(this.CheckColor);
                    g.FillPath(mBrush_t, gp);
                }
                else
                {
                    Color[] color = null;
                    // A MouseState other than these three leaves color null, which takes the
                    // BackColor fill below.
                    if (this.MouseState == MouseState.None) color = this.None_Color;
                    else if (this.MouseState == MouseState.Enter) color = this.EnterColor;
                    else if (this.MouseState == MouseState.Down) color = this.Down_Color;

                    if (color == null) g.FillPath(new SolidBrush(this.BackColor), gp);
                    else
                    {
                        // Stops 0, 0.5 and 1 with colours c0, c1, c1 fade c0 into c1 over the
                        // upper half and keep c1 solid below. On a 25 px high control, c1 is
                        // reached at about y = 12.5.
                        Color[] ncs = new Color[] { color[0], color[1], color[1] };
                        float[] ncp = new float[] { 0.0f, 0.5f, 1.0f };
                        ColorBlend cb = new ColorBlend();
                        cb.Colors = ncs;
                        cb.Positions = ncp;
                        // The brush spans ClientRectangle rather than the path bounds; its two
                        // Transparent end colours are replaced by InterpolationColors.
                        LinearGradientBrush br = new LinearGradientBrush(this.ClientRectangle, Color.Transparent, Color.Transparent, LinearGradientMode.Vertical);
                        br.InterpolationColors = cb;
                        g.FillPath(br, gp);
                    }
                }

                //绘制边框
                if (this.BorderEnable) g.DrawPath(new Pen(this.BorderColor, 1f), gp);

                //注4：电极颜色状态框绘制
                if (this.BlockEnable)
                {
                    // A 10×10 square with a 5 px gap on the right, vertically centred. For width
                    // 89 and height 24: bx = 74 and top = 7. bx then serves as the right limit of
                    // the text area.
                    bx = width - 5 - 10;
                    Rectangle rect = new Rectangle(bx, (height - 10) / 2, 10, 10);
                    g.FillRectangle(new SolidBrush(UserColor.Chan[this.Chan]), rect);
                }

                //注5：输出绘制
                if (!string.IsNullOrEmpty(this.Text))
                {
                    // Text is measured with MeasureString, and every layout places the top-left
                    // corner of that measured box.
                    SolidBrush mBrush = new SolidBrush(this.ForeColor);
                    SizeF mArea = g.MeasureString(this.Text, this.Font);
                    PointF mCenter = new PointF();
                    switch (this.TextAlign)
                    {
                        case ContentAlignment.MiddleLeft:
                            // MiddleLeft: 5 px from the left edge, centred on the full Height.
                            mCenter = new PointF(5, (this.Height - mArea.Height) * 0.5f);
                            g.DrawString(this.Text, this.Font, mBrush, mCenter);
                            break;
                        case ContentAlignment.BottomCenter:
                            // BottomCenter: centred across width, with the bottom of the measured
                            // box on the bottom edge.
                            mCenter = new PointF((width - mArea.Width) * 0.5f, this.Height - mArea.Height);
                            g.DrawString(this.Text, this.Font, mBrush, mCenter);
                            break;
                        default:
                            // The available width becomes the area left of the channel square when
                            // BlockEnable is true.
                            width = this.BlockEnable ? bx : width;
                            if (width > mArea.Width)
                            {
                                mCenter = new PointF(((this.BlockEnable ? bx : width) - mArea.Width) * 0.5f, (this.Height - mArea.Height) * 0.5f);
                                g.DrawString(this.Text, this.Font, mBrush, mCenter);
                            }
                            else
                            {
                                int st = this.Text.Length / 2;
                                String tx_line_1 = this.Text.Substring(0, st);
                                String tx_line_2 = this.Text.Substring(st, this.Text.Length - st);
                                SizeF m1Area = g.MeasureString(tx_line_1, this.Font);
                                SizeF m2Area = g.MeasureString(tx_line_2, this.Font);
                                g.DrawString(tx_line_1, this.Font, mBrush, (width - m1Area.Width) * 0.5f, (this.Height - m1Area.Height * 2) * 0.5f + 2);
                                g.DrawString(tx_line_2, this.Font, mBrush, (width - m2Area.Width) * 0.5f, (this.Height - m2Area.Height * 2) * 0.5f - 2 + m2Area.Height);
                            }
                            break;
                    }
                }
            }
            else if (this.Checked)
            {
                // Used only with a background image while checked. A horizontal overlay fades from
                // half-transparent light grey at the left edge to fully transparent by one third
                // of the width, then a light outline is drawn. Unchecked with an image, this
                // method draws nothing.
                byte px = 180;
                Color[] color = { Color.FromArgb(128, px, px, px), Color.FromArgb(0, px, px, px), Color.FromArgb(0, 0, 0, 0) };
                float[] site = { 0.0f, 0.33f, 1.0f };
                ColorBlend cb = new ColorBlend();
                cb.Colors = color;
                cb.Positions = site;
                LinearGradientBrush br = new LinearGradientBrush(this.ClientRectangle, Color.Transparent, Color.Transparent, LinearGradientMode.Horizontal);
                br.InterpolationColors = cb;
                g.FillPath(br, gp);
                g.DrawPath(new Pen(Color.FromArgb(221, 221, 221), 1f), gp);
            }
        }
    }

    /// <summary>
    /// Image toggle tile: it keeps PanelBtn's mouse and click handling but paints only BackColor,
    /// one of two images and bottom-centred text.
    /// </summary>
    public class PanelCheck_V2 : PanelBtn
    {
        /// <summary>
        /// ImageA is shown while unchecked, ImageB while checked; a null image leaves just the
        /// cleared background.
        /// </summary>
        public Image ImageA;
        public Image ImageB;

        //外部接口
        public static PanelCheck_V2 RectangleB(ColorDefault d, EventHandler handler)
        {
            // 50×60 tile. CheckedEnable is false, so clicks do not swap the image; the caller sets
            // Checked through the property, which also repaints.
            PanelCheck_V2 obj = new PanelCheck_V2();
            obj.SuspendLayout();
            obj.Size = new Size(50, 60);
            obj.Margin = new Padding(0);
            obj.Padding = new Padding(0);
            obj.Font = new Font("Verdana", 8.5f);
            obj.SetStyle(ControlStyles.UserPaint, true);
            obj.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            obj.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            obj.SetStyle(ControlStyles.DoubleBuffer, true);

            obj.BackColor = Color.FromArgb(252, 252, 252);
            obj.BorderColor = Color.FromArgb(252, 252, 252);
            obj.ForeColor = Color.FromArgb(48, 48, 48);

            obj.CheckColor = d.Check;
            obj.None_Color = d.None_;
            obj.EnterColor = d.Enter;
            obj.Down_Color = d.Down_;

            obj.BorderEnable = false;

            obj.Checked = false;
            obj.CheckedEnable = false;

            obj.Click += handler;
            obj.ResumeLayout(false);
            return obj;
        }

        //正常绘制
        protected override void OnPaint(PaintEventArgs e)
        {
            int width = this.ClientRectangle.Width - 1;
            Graphics g = e.Graphics;
            // Clears the whole surface, so no rounded outline or colour set is used here.
            g.Clear(this.BackColor);
            
            Image img = this.Checked ? this.ImageB : this.ImageA;
            // The image is drawn at the origin at its own size, not scaled to the control.
            if (img != null) g.DrawImage(img, 0, 0);

            //注3：输出绘制
            if (!string.IsNullOrEmpty(this.Text))
            {
                SolidBrush mBrush = new SolidBrush(this.ForeColor);
                SizeF mArea = g.MeasureString(this.Text, this.Font);
                // Text is centred horizontally with its measured box resting on the bottom edge,
                // over the image.
                PointF mCenter = new PointF((width - mArea.Width) * 0.5f, this.Height - mArea.Height);
                g.DrawString(this.Text, this.Font, mBrush, mCenter);
            }
        }
    }
}
