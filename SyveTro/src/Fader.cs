/*
 * A small slider handle that paints itself as a vertical multi-stop gradient with a two-pixel
 * white bar across its middle. Its size is its MinimumSize times the Bili factor, so setting Bili
 * resizes it. OnPaint passes the Graphics to PaintColor, which derives all geometry from the
 * current Size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SyveTro
{
    /// <summary>
    /// 推子控件
    /// </summary>
    public class Fader : UserControl
    {
        private IContainer components;
        /// <summary>
        /// 放大系数
        /// </summary>
        private float bili = 1f;

        public Fader()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 放大系数设置
        /// </summary>
        [DefaultValue(1f)]
        [Bindable(true)]
        [Category("Custom"), Description("在最小Size基础上进行放大")]
        public float Bili 
        {
            get { return bili; }
            set
            {
                // Factors below 1 are ignored, leaving both factor and size unchanged; for
                // example, 0.5 has no effect.
                if (value < 1f) return;
                bili = value;
                // Adding 0.5 before the int cast rounds to nearest; with the 12x32 minimum and a
                // factor of 2.5, this gives 30x80.
                Size = new System.Drawing.Size((int)(MinimumSize.Width * bili + 0.5f),
                     (int)(MinimumSize.Height * bili + 0.5f));
                
            }
        }

        //鼠标缩放事件处理过程
        protected override void OnResize(EventArgs e)
        {
        }

        //绘制事件处理过程
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g=e.Graphics;
            PaintColor(g);
        }

        //绘制背景
        private void PaintColor(Graphics grap)
        {
            Color c2,c3,c4,c5,c6,c7,c8,c9,c10;
            c2 = Color.FromArgb(59, 73, 100);
            c3 = Color.FromArgb(118, 132, 159);
            c4 = Color.FromArgb(197, 211, 238);
            c5 = Color.FromArgb(128, 142, 169);
            c6 = Color.FromArgb(45, 59, 86);
            c7 = Color.FromArgb(123, 134, 154);
            c8 = Color.FromArgb(204, 218, 245);
            c9 = Color.FromArgb(112, 126, 153);
            c10 = Color.FromArgb(31, 45, 71);

            Color c11 = Color.FromArgb(31, 45, 71);
            // Ten stops pair one-to-one with the ten colors below; ColorBlend needs equal counts,
            // with the first position 0 and the last 1.
            float[] pos = new float[] { 0, 1 / 12.0F, 2 / 15.0F, 1 / 6.0F, 4 / 15.0F, 1 / 2.0F, 5 / 6.0F, 9 / 10.0F, 29 / 30.0F, 1 };
            Color[] cs = new Color[] { c2, c3, c4, c5, c6, c7, c8, c9, c10, c11 };

            ColorBlend blend = new ColorBlend();
            blend.Colors = cs; //渐变颜色组
            blend.Positions = pos; //渐变位置组

            // Inset by one pixel on every side, so an outer one-pixel border is left unfilled.
            Rectangle rect = new Rectangle(1, 1, Size.Width - 2, Size.Height - 2);
            Rectangle rect2 = new Rectangle(1, 1, Size.Width - 2, Size.Height - 2);
            // The two transparent end colors do not show, because the InterpolationColors assigned
            // next decide the fill.
            LinearGradientBrush lgb = new LinearGradientBrush(rect2, Color.Transparent, Color.Transparent, LinearGradientMode.Vertical);
            lgb.InterpolationColors = blend;
            grap.FillRectangle(lgb, rect);

            //绘制横线
            int lineY = Size.Height >> 1;
            Pen p1 = new Pen(Color.White, 1);
            // Two adjacent rows starting at half height form the center mark; a height of 32 gives
            // rows 16 and 17.
            grap.DrawLine(p1, 1, lineY, Size.Width - 2, lineY);
            grap.DrawLine(p1, 1, lineY + 1, Size.Width - 2, lineY + 1);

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
            this.AutoScaleMode = AutoScaleMode.Font;
            this.MinimumSize = new Size(12, 32);
            this.Size = new Size(12, 32);
        }
    }
}
