/*
 * Group box that replaces the standard painting: it clears to the back color and strokes a 2-pixel
 * rounded outline in BorderColor. base.OnPaint is never called, so the standard frame and the
 * caption text are not painted. The designer container is created in InitializeComponent and
 * disposed with the control.
 */
using System.Windows.Forms;
using System.Drawing;

namespace SyveTro
{
    public class GroupBoxEx : GroupBox
    {
        private System.ComponentModel.IContainer components;

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("边框颜色")]
        [System.ComponentModel.Category("自定义分组")]
        public Color BorderColor
        {
            get
            {
                return _BorderColor;
            }
            set
            {
                // The setter does not invalidate, so a new color appears only on the next repaint.
                _BorderColor = value;
            }
        }
        private Color _BorderColor = Color.Gray;
        public GroupBoxEx()
        {
            InitializeComponent();
        }

        public GroupBoxEx(System.ComponentModel.IContainer container)
        {
            // Registering with the container lets the container dispose this control along with
            // its other components.
            container.Add(this);
            InitializeComponent();
        }

        protected override void OnPaint(PaintEventArgs e)
        {

            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            e.Graphics.Clear(this.BackColor);

            Pen pen = new Pen(_BorderColor, 2);

            // With a 2-pixel pen, insetting the path by 1 keeps the stroke inside the control's
            // client area.
            e.Graphics.DrawPath(pen, GetRoundedRectPath(new RectangleF(1, 1, this.Width - 2, this.Height - 2), 10));
        }
        /// <summary>
        /// 绘制圆角的矩形路径
        /// </summary>
        /// <param name="rect">矩形</param>
        /// <param name="diameter">圆角的直径</param>
        /// <returns>矩形路径</returns>
        public static System.Drawing.Drawing2D.GraphicsPath GetRoundedRectPath(RectangleF rect, int diameter)
        {
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            float left = rect.Left;
            float top = rect.Top;
            float right = rect.Right - diameter;
            float click = rect.Bottom - diameter;
            path.AddArc(left, top, diameter, diameter, 180, 90);
            path.AddArc(right, top, diameter, diameter, 270, 90);
            path.AddArc(right, click, diameter, diameter, 0, 90);
            path.AddArc(left, click, diameter, diameter, 90, 90);
            path.CloseAllFigures();
            return path;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
