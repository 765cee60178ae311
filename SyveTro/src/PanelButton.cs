/*
 * Paints a custom WinForms button with the same state model as PanelBtn but fewer options: no
 * border settings or text alignment, and the rounded outline is built inside OnPaint. Factory
 * methods set size, font, buffered user painting and colours, then attach the Click handler. Mouse
 * overrides store MouseState and repaint. A click flips the checked flag when enabled and can swap
 * Text between two captions from TextCheck. OnPaint fills the outline with the check colour or a
 * vertical gradient, always outlines it in dark grey, draws an optional channel square, then
 * centres the text left of it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace SyveTro
{
    public class PanelButton: UserControl
    {
        public Color CheckColor; //按下
        /// <summary>
        /// Each of these three arrays is read as a pair: element 0 at the top edge, element 1 from
        /// the midpoint down. Null falls back to a BackColor fill.
        /// </summary>
        public Color[] None_Color; //默认
        public Color[] EnterColor; //悬浮
        public Color[] Down_Color; //按下

        public MouseState MouseState;
        public RoundStyle RoundStyle;

        /// <summary>
        /// When true, the channel square is drawn and the text is centred only in the width left of
        /// it; Chan must then be a valid index into UserColor.Chan.
        /// </summary>
        public bool BlockEnable;
        protected bool _Checked;
        public bool Checked
        {
            get { return this._Checked; }
            set
            {
                this._Checked = value;
                this.Refresh();
            }
        }
        public bool CheckedEnable;

        public int Chan;
        /// <summary>
        /// Captions applied on click: index 0 when the new state is unchecked, 1 when checked. With
        /// fewer than two entries, Text is left as is, and setting Checked directly never changes
        /// Text.
        /// </summary>
        public String[] TextCheck;

        //外部接口
        public static PanelButton Default(int ch, EventHandler handler)
        {
            //注1：输出通道默认样式
            PanelButton obj = new PanelButton();
            // Channel preset with inline grey gradient pairs; it starts checked, so the flat
            // CheckColor shows until the first click.
            obj.SuspendLayout();
            obj.Size = new Size(90, 25);
            obj.Font = new Font("微软雅黑", 10f);
            obj.SetStyle(ControlStyles.UserPaint, true);
            obj.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            obj.SetStyle(ControlStyles.DoubleBuffer, true);

            obj.BackColor = UserColor.DspxPanlBack;
            obj.ForeColor = Color.FromArgb(248, 248, 248);

            obj.CheckColor = Color.FromArgb(51, 51, 51);
            obj.None_Color = new Color[] { Color.FromArgb(165, 165, 165), Color.FromArgb(102, 102, 102) };
            obj.EnterColor = new Color[] { Color.FromArgb(144, 144, 144), Color.FromArgb(68, 68, 68) };
            obj.Down_Color = new Color[] { Color.FromArgb(140, 140, 140), Color.FromArgb(51, 51, 51) };

            obj.BlockEnable = true;

            obj.Checked = true;
            obj.CheckedEnable = true;

            obj.Chan = ch;
            obj.Click += handler;
            obj.ResumeLayout(false);
            return obj;
        }
        /// <summary>
        /// Square w×w tile; c is the grey level for R, G and B, so it must be 0–255 or
        /// Color.FromArgb throws.
        /// </summary>
        public static PanelButton Square(int w, int c, EventHandler handler)
        {
            PanelButton obj = new PanelButton();
            obj.SuspendLayout();
            obj.Size = new Size(w, w);
            obj.Font = new Font("Verdana", 11.25f);
            obj.SetStyle(ControlStyles.UserPaint, true);
            obj.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            obj.SetStyle(ControlStyles.DoubleBuffer, true);

            obj.BackColor = Color.FromArgb(c, c, c);
            obj.ForeColor = Color.FromArgb(248, 248, 248);

            obj.CheckColor = UserColor.DspxFGQBR.Check;
            obj.None_Color = UserColor.DspxFGQBR.None_;
            obj.EnterColor = UserColor.DspxFGQBR.Enter;
            obj.Down_Color = UserColor.DspxFGQBR.Down_;

            obj.Checked = false;
            obj.CheckedEnable = true;

            obj.Click += handler;
            obj.ResumeLayout(false);
            return obj;
        }
        /// <summary>
        /// Like Square but with caller-supplied colours; transparent back colours are allowed.
        /// </summary>
        public static PanelButton SquareB(int w, int c, ColorDefault d, EventHandler handler)
        {
            PanelButton obj = new PanelButton();
            obj.SuspendLayout();
            obj.Size = new Size(w, w);
            obj.Font = new Font("微软雅黑", 12f);
            obj.SetStyle(ControlStyles.UserPaint, true);
            obj.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            obj.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            obj.SetStyle(ControlStyles.DoubleBuffer, true);

            obj.BackColor = Color.FromArgb(c, c, c);
            obj.ForeColor = Color.FromArgb(248, 248, 248);

            obj.CheckColor = d.Check;
            obj.None_Color = d.None_;
            obj.EnterColor = d.Enter;
            obj.Down_Color = d.Down_;

            obj.Checked = false;
            obj.CheckedEnable = true;

            obj.Click += handler;
            obj.ResumeLayout(false);
            return obj;
        }
        /// <summary>
        /// w×h button on a dark background with colours from d.
        /// </summary>
        public static PanelButton Rectangle(int w, int h, ColorDefault d, EventHandler handler)
        {
            PanelButton obj = new PanelButton();
            obj.SuspendLayout();
            obj.Size = new Size(w, h);
            obj.Font = new Font("微软雅黑", 8.5f);
            obj.SetStyle(ControlStyles.UserPaint, true);
            obj.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            obj.SetStyle(ControlStyles.DoubleBuffer, true);

            obj.BackColor = Color.FromArgb(26, 26, 26);
            obj.ForeColor = Color.FromArgb(248, 248, 248);

            obj.CheckColor = d.Check;
            obj.None_Color = d.None_;
            obj.EnterColor = d.Enter;
            obj.Down_Color = d.Down_;

            obj.Checked = false;
            obj.CheckedEnable = true;

            obj.Click += handler;
            obj.ResumeLayout(false);
            return obj;
        }

        //鼠标事件
        protected override void OnMouseEnter(EventArgs e)
        {
            // State is set before the base call so handlers see it, and Refresh paints the change
            // right away.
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
            // Toggling and the caption swap happen before base.OnClick, so Click handlers see the
            // new Checked value and Text.
            if (this.CheckedEnable)
            {
                this._Checked = !this._Checked;

                if (this.TextCheck != null && this.TextCheck.Length >= 2)
                {
                    this.Text = this.TextCheck[this._Checked ? 1 : 0];
                }
            }

            // After a click the state returns to None, not Enter, so resting colours show until
            // the pointer leaves and re-enters.
            this.MouseState = MouseState.None;
            base.OnClick(e);
            this.Refresh();
        }

        //正常绘制
        protected override void OnPaint(PaintEventArgs e)
        {
            System.Drawing.Graphics g = e.Graphics;
            // The background is filled only when there is no BackgroundImage, but the body path
            // below is filled in every case, covering any image inside the outline.
            if (this.BackgroundImage == null) g.FillRectangle(new SolidBrush(this.BackColor), e.ClipRectangle);

            //注1：常规输出通道按钮
            int bx = 0, by = 0;
            // Width and height always lose 1 px so the fixed outline's right and bottom strokes
            // stay inside the client area.
            int width = this.ClientRectangle.Width - 1, height = this.ClientRectangle.Height - 1;
            int half_width = width / 2, half_height = height / 2;

            //注2：绘圆角矩形
            int round = 8, diameter = round * 2;
            GraphicsPath gp = new GraphicsPath();
            // Starting at the left midpoint, each block rounds its corner with an 8 px radius when
            // the RoundStyle flag is set, otherwise it meets at the corner point.
            if ((this.RoundStyle & RoundStyle.LeftUp) == RoundStyle.LeftUp)//左上角
            {
                gp.AddLine(bx, half_height, bx, round);
                gp.AddArc(bx, by, diameter, diameter, 180, 90);
                gp.AddLine(round, by, half_width, by);
            }
            else
            {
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
            //
            if (this.Checked)
            {
                SolidBrush mBrush_t = new SolidBrush(this.CheckColor);
                g.FillPath(mBrush_t, gp);
            }
            else
            {
                Color[] color = null;
                if (this.MouseState == MouseState.None) color = this.None_Color;
                else if (this.MouseState == MouseState.Enter) color = this.EnterColor;
                else if (this.MouseState == MouseState.Down) color = this.Down_Color;

                if (color == null) g.FillPath(new SolidBrush(this.BackColor), gp);
                else
                {
                    Color[] ncs = new Color[] { color[0], color[1], color[1] };
                    float[] ncp = new float[] { 0.0f, 0.5f, 1.0f };
                    ColorBlend cb = new ColorBlend();
                    cb.Colors = ncs;
                    cb.Positions = ncp;
                    LinearGradientBrush br = new LinearGradientBrush(this.ClientRectangle, Color.Transparent, Color.Transparent, LinearGradientMode.Vertical);
                    br.InterpolationColors = cb;
                    g.FillPath(br, gp);
                }
            }
            // The outline is always drawn, in a fixed dark grey.
            g.DrawPath(new Pen(Color.FromArgb(26, 26, 26), 1f), gp);

            //注3：电极颜色状态框绘制
            if (this.BlockEnable)
            {
                // A 10×10 square 5 px from the right, vertically centred; for a 90×25 control bx =
                // 74 and top = 7.
                bx = width - 5 - 10;
                Rectangle rect = new Rectangle(bx, (height - 10) / 2, 10, 10);
                g.FillRectangle(new SolidBrush(UserColor.Chan[this.Chan]), rect);
            }

            //注3：输出绘制
            SolidBrush mBrush = new SolidBrush(this.ForeColor);
            SizeF mArea = g.MeasureString(this.Text, this.Font);
            // Text is always centred on one line with no split. If it is wider than the area, x
            // goes negative and the start is cut off: a 74 px area and 90 px text give x = −8.
            PointF mCenter = new PointF(((this.BlockEnable ? bx : width) - mArea.Width) * 0.5f, (this.Height - mArea.Height) * 0.5f);
            g.DrawString(this.Text, this.Font, mBrush, mCenter);
        }
    }
}
