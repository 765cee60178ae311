/*
 * Provides a rounded-rectangle path helper and a self-painted toggle button. ButtonRect fills
 * itself with a vertical gradient taken from the Colors table by ColorIndex and the current
 * MouseState, or with solid CheckedColor when checked, then draws a grey border and centred text.
 * Mouse enter, leave and down update MouseState and repaint. A click flips the checked state and
 * swaps the caption before raising Click, so Click handlers see the new state.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace SyveTro
{
    public class UserDrawing
    {
        //生成圆角矩形路径(参数分别为区域，矩形边框与区域边沿的偏移量，圆角弧度);
        public static System.Drawing.Drawing2D.GraphicsPath DrawRoundRect(Rectangle rect, int dec, int radius)
        {
            System.Drawing.Drawing2D.GraphicsPath pPath = new System.Drawing.Drawing2D.GraphicsPath();
            int l, t, r, b;

            // Each corner arc sits in a box radius pixels wide, so radius acts as the arc's
            // diameter, and the right and bottom arcs start at the far edge minus radius minus
            // twice dec; for rect 0,0,100,50 with dec 2 and radius 10 this gives l=2, t=2, r=86,
            // b=36.
            l = rect.Left + dec;
            r = rect.Right - radius - (dec << 1);
            t = rect.Top + dec;
            b = rect.Bottom - radius - (dec << 1);

            // The arcs are added clockwise from the top-left corner, and GraphicsPath joins
            // consecutive arcs with straight edges; CloseAllFigures adds the last edge.
            pPath.AddArc(l, t, radius, radius, 180, 90);
            pPath.AddArc(r, t, radius, radius, 270, 90);
            pPath.AddArc(r, b, radius, radius, 0, 90);
            pPath.AddArc(l, b, radius, radius, 90, 90);

            pPath.CloseAllFigures();
            return pPath;
        }
    }

    public class ButtonRect : Button
    {
        /// <summary>
        /// Indexed as [ColorIndex, (int)MouseState, end]: two palettes, each with three mouse-state
        /// rows, and a top and bottom gradient colour in each row, so ColorIndex must be 0 or 1.
        /// </summary>
        public static readonly Color[, ,] Colors = new Color[ ,, ]
        {
            {
                { Color.FromArgb(171,171,171), Color.FromArgb(102,102,102) },
                { Color.FromArgb(152,152,152), Color.FromArgb( 68, 68, 68) },
                { Color.FromArgb(144,144,144), Color.FromArgb( 51, 51, 51) }
            },
            {
                { Color.FromArgb(206,206,206), Color.FromArgb(172,172,172) },
                { Color.FromArgb(172,172,172), Color.FromArgb(114,114,114) },
                { Color.FromArgb(155,155,155), Color.FromArgb( 86, 86, 86) }
            }
        };

        protected MouseState MouseState;

        private Color _CheckedColor;
        /// <summary>
        /// Text colour used in place of ForeColor while the button is checked. The constructor does
        /// not set it.
        /// </summary>
        public Color CheckedForeColor;
        [Browsable(true), Description("Checked颜色"), Category("自定义分组")]
        public Color CheckedColor
        {
            get
            {
                return _CheckedColor;
            }
            set
            {
                _CheckedColor = value;
                this.Refresh();
            }
        }
        private bool _Checked = false;
        [Browsable(true), Description("Checked状态"), Category("自定义分组")]
        public bool Checked
        {
            get
            {
                return _Checked;
            }
            set
            {
                _Checked = value;
                this.Refresh();
            }
        }
        public int ColorIndex = 0;
        public string[] TextCheck;
        public ButtonRect()
        {
            this.Font = new Font("Aria", 6.25f);
            this.Size = new Size(23, 23);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            Rectangle ClientRect = this.ClientRectangle;
            // 绘制按钮的渐变背景
            if (!_Checked)
            {
                // Positions 0.5 and 1 both use the bottom colour, so the gradient runs from top to
                // bottom colour over the upper half and stays flat below it.
                float[] colorPos = new float[] { 0, 0.5f, 1 };
                Color[] colorSet = new Color[] { 
                    Colors[ColorIndex, (int)MouseState, 0], 
                    Colors[ColorIndex, (int)MouseState, 1],
                    Colors[ColorIndex, (int)MouseState, 1] };
                System.Drawing.Drawing2D.ColorBlend colorBlend = new System.Drawing.Drawing2D.ColorBlend();
                colorBlend.Colors = colorSet;
                colorBlend.Positions = colorPos;
                Brush brush;
                // InterpolationColors replaces the two Transparent end colours; the constructor
                // only supplies the rectangle and the vertical direction.
                System.Drawing.Drawing2D.LinearGradientBrush lgb = new System.Drawing.Drawing2D.LinearGradientBrush(
                    ClientRect, Color.Transparent, Color.Transparent,
                    System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                lgb.InterpolationColors = colorBlend;
                g.FillRectangle(brush = lgb, ClientRect);
                brush.Dispose();
            }
            else
            {
                g.FillRectangle(new SolidBrush(CheckedColor), ClientRect);
            }

            //绘制按钮边框
            g.DrawRectangle(new Pen(Color.FromArgb(105, 105, 105), 1), ClientRect.X, ClientRect.Y, ClientRect.Width - 1, ClientRect.Height - 1);
            //绘制按钮的文字
            SizeF size = g.MeasureString(this.Text, this.Font);
            // The text is centred by measuring it in the control's Font, then drawn in
            // CheckedForeColor while checked.
            Color color = _Checked ? CheckedForeColor : this.ForeColor;
            g.DrawString(this.Text, this.Font, new SolidBrush(color),
                (this.Width - size.Width) * 0.5f, (this.Height - size.Height) * 0.5f);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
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
            // A press selects the third colour row, which stays until OnClick or OnMouseLeave sets
            // MouseState back to None.
            this.MouseState = MouseState.Down;
            base.OnMouseDown(e);
            this.Refresh();
        }

        protected override void OnClick(EventArgs e)
        {
            Console.WriteLine(string.Format("ButtonRect.OnClick(){0}", Font));
            // MouseState goes back to None rather than Enter, so after a click the resting colours
            // show while the pointer is still over the button, until the pointer leaves and enters
            // again.
            this.MouseState = MouseState.None;
            _Checked = !_Checked;
            if (null != TextCheck && TextCheck.Length >= 2)
            {
                this.Text = TextCheck[_Checked ? 1 : 0];
            }
            base.OnClick(e);
            this.Refresh();
        }
    }
}
