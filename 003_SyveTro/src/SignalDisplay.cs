/*
 * Draws a vertical level meter with a framed gradient background, a bar whose height shows
 * CurValue between MinValue and MaxValue, a peak-hold line, an optional box on top and a labelled
 * 1-2-5 scale. Setting CurValue repaints the control. When the new value exceeds the held peak, it
 * raises the peak and restarts a timer that holds the peak for DecKeep milliseconds. After the
 * hold, the timer lowers the peak by DecStep every DecTime milliseconds toward the current value.
 * OnPaint layers the frame, background, bar with peak line and scale in that order, each
 * recomputing the same vertical bounds from Topdis, EnPeak and PeakBtnHeight. GetSize fits the
 * meter into an available area.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace SyveTro
{
    public class SignalDisplay : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Smallest size GetSize returns and the reference for its ratios.
        /// </summary>
        public static Size MinSize = new Size(40, 200);
        /// <summary>
        /// Keeps the available height but limits width to MinSize.Width times a factor dd that
        /// grows with the height ratio: dd = 0.0625 * ypar + 0.9375, capped at 1.25 once ypar
        /// reaches 5. Example: MaxSize 100 x 400 gives xpar 2.5, ypar 2, dd 1.0625 and a size of 43
        /// x 400 (40 * 1.0625 + 0.5 = 43). Widths or heights below MinSize are raised to it.
        /// </summary>
        public static Size GetSize(Size MaxSize)
        {
            float a = 1.25F;//纵向放大倍数
            float b = (a - 1) / 4;
            float c = a - 5 * b;
            int width = MaxSize.Width;
            int height = MaxSize.Height;
            float xpar = (float)MaxSize.Width / (float)MinSize.Width;
            float ypar = (float)MaxSize.Height / (float)MinSize.Height;
            float dd = ypar * b + c;
            if (dd > a)
                dd = a;
            if (xpar < 1)
                width = MinSize.Width;
            if (ypar < 1)
                height = MinSize.Height;
            if (xpar > dd)
                width = (int)(MinSize.Width * dd + 0.5f);
            return new Size(width, height);
        }
        public SignalDisplay()
        {
            InitializeComponent();
            init();
        }
        private void init()
        {
            // User painting with double buffering keeps the frequent Refresh calls from CurValue
            // and the timer from flickering.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            MaxValue = 100;
            MinValue = 0;
            Topdis = 8;
            this.Margin = new Padding(10, 10, 10, 10);
            PeakBtnHeight = 10;
            this.EnPeak = true;
            DecStep = 10;
            DecTime = 250;
            DecKeep = 2000;
            Timer = new System.Windows.Forms.Timer();
            // The first tick waits the full hold time; TimerTick then switches to the faster decay
            // interval.
            Timer.Interval = DecKeep;
            Timer.Tick += new System.EventHandler(this.TimerTick);
        }

        private void TimerTick(object sender, System.EventArgs e)
        {
            // Each tick lowers the peak by DecStep until it is within DecStep of CurValue, then
            // snaps it to CurValue. With peak 90, current 40 and DecStep 10, the peak shows 80,
            // 70, 60, 50 and then 40 at 250 ms intervals. The timer stops only once the peak drops
            // below MinValue.
            Timer.Interval = DecTime;
            if (PekValue < MinValue)
                Timer.Stop();
            else
                if (PekValue > CurValue + DecStep)
                PekValue -= DecStep;
            else
                PekValue = CurValue;
            this.Refresh();
        }
        private Timer Timer;
        private float curvalue;
        private float PekValue;
        private float DecStep;
        private int DecTime;
        private int DecKeep;
        /// <summary>
        /// Turns the box above the frame on or off, and with it shifts all drawing down by
        /// PeakBtnHeight.
        /// </summary>
        public bool EnPeak;
        public int PeakBtnHeight;
        public float CurValue
        {
            get { return curvalue; }
            set
            {
                // Unchanged values do nothing, so repeated identical readings neither repaint nor
                // extend the hold.
                if (curvalue != value)
                {
                    curvalue = value;
                    // A new high restarts the hold from the beginning; lower values leave the peak
                    // to decay on the timer.
                    if (value > PekValue)
                    {
                        PekValue = value;
                        Timer.Stop();
                        Timer.Interval = DecKeep;
                        Timer.Start();
                    }
                    this.Refresh();
                }
            }
        }
        [Bindable(true),
        Category("Custom"),
        DefaultValue(100),
        Description("最大值")]
        public int MaxValue
        {
            get; set;
        }
        [Bindable(true),
        Category("Custom"),
        DefaultValue(3),
        Description("最小值")]
        public int MinValue
        {
            get;
            set;
        }
        [Bindable(true),
        Category("Custom"),
        DefaultValue(6),
        Description("控件内外围矩形与边的距离")]
        public int Topdis
        {
            get;
            set;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // Later layers draw over earlier ones, so the scale stays visible on top of the bar.
            base.OnPaint(e);
            Graphics grap = e.Graphics;
            PaintOutside(grap);
            PaintBackColor(grap);
            PaintColor(grap);
            PaintKeDu2(grap);
        }
        private void PaintOutside(Graphics grap)
        {
            Pen p = new Pen(Color.FromArgb(118, 118, 118), 1);
            int w1 = 0;
            // With EnPeak the frame starts below the box, which takes the top PeakBtnHeight pixels
            // plus the Topdis gap.
            int h1 = EnPeak ? PeakBtnHeight + Topdis : Topdis;
            int w2 = this.Size.Width - 1;
            int h2 = this.Size.Height - 1 - Topdis;
            grap.DrawLine(p, w1, h1, w2, h1);
            grap.DrawLine(p, w1, h1, w1, h2);
            grap.DrawLine(p, w1, h2, w2, h2);
            grap.DrawLine(p, w2, h1, w2, h2);
            if (EnPeak)
            {
                // The box fills red while the held peak is at or above MaxValue, and is otherwise
                // drawn as an outline.
                if (this.PekValue >= this.MaxValue)
                {
                    SolidBrush b = new SolidBrush(Color.Red);
                    grap.FillRectangle(b, 0, 0, this.Size.Width - 1, PeakBtnHeight);
                }
                else
                {
                    grap.DrawRectangle(p, 0, 0, this.Size.Width - 1, PeakBtnHeight);
                }
            }
        }
        private void PaintBackColor(Graphics grap)
        {
            Color backcolor1 = Color.FromArgb(55, 35, 31);
            Color backcolor2 = Color.FromArgb(53, 74, 53);
            int w1 = 0 + 1;
            int h1 = (EnPeak ? PeakBtnHeight + Topdis : Topdis) + 1;
            // Rectangle takes a width and height, so w2 and h2 here are sizes that keep the fill
            // one pixel inside the frame.
            int w2 = (this.Size.Width - 0) - 1 - 1;
            int h2 = (this.Size.Height - Topdis) - 1 - h1;
            Rectangle rect = new Rectangle(w1, h1, w2, h2);
            // The gradient spans the whole client area, so its colours do not depend on the inner
            // rectangle's size.
            Brush bgcolor = new System.Drawing.Drawing2D.LinearGradientBrush(this.ClientRectangle, backcolor1, backcolor2, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal);
            grap.FillRectangle(bgcolor, rect);
        }

        private void PaintKeDu(Graphics grap)
        {
            int w1 = 0;
            int h1 = EnPeak ? PeakBtnHeight + Topdis : Topdis;
            int w2 = this.Size.Width - 1;
            int h2 = this.Size.Height - 1 - Topdis;
            int h = h2 - h1 - 10;
            float max = MaxValue - MinValue;
            float step = (float)max;
            float m = 1;
            while (true)
            {
                step *= m;
                if (h <= 400)
                {
                    if (step > 600)
                        m *= 0.1f;
                    else if (step > 80)
                        m *= 0.5f;
                    else if (step < 30)
                    {
                        if (step > 8)
                            m *= 5;
                        else
                            m *= 10;
                    }
                    else
                        break;
                }
                else
                {
                    if (step > 600)
                        m *= 0.1f;
                    else if (step > 80)
                        m *= 0.5f;
                    else if (step < 30)
                    {
                        if (step > 8)
                            m *= 5;
                        else
                            m *= 10;
                    }
                    else
                        break;
                }
            }

            Color bi2 = Color.FromArgb(191, 211, 191);
            Pen pen = new Pen(bi2, 1);
            SolidBrush brush = new SolidBrush(bi2);
            PointF pos1, pos2, pos3;
            float vh = (float)h / step;
            int x1 = 4;
            int x2 = 8;
            float frac = (MinValue > 0 ? 10 : 0) - ((MinValue) * m) % 10;
            float frac2 = (MinValue > 0 ? 1 : 0) - ((MinValue) * m) % 1;
            float vmin = (MinValue + max / step * frac);
            int y0 = ((int)((float)h2 - vh * (frac2)));
            for (int i = 0; i <= step; i++)
            {
                pos1 = new PointF((float)0, (float)(y0 - i * vh));
                if (i % 10 != (int)frac)
                    pos2 = new PointF((float)(x1), (float)(y0 - i * vh));
                else
                {
                    Font font = new Font("Arial", 8);
                    pos2 = new PointF((float)(x2), (float)(y0 - i * vh));
                    pos3 = new PointF((float)(pos2.X + 2), (float)(pos2.Y - font.Height / 2));
                    if (pos3.Y > 0)//不允许数值绘制超出绘制控件区域
                    {
                        if (pos3.Y + Font.Height < this.Size.Height)//不允许数值绘制超出绘制控件区域
                        {
                            float dd = vmin + max / step * (i - (int)frac);
                            grap.DrawString(dd.ToString("F0"), font, brush, pos3);
                        }
                    }
                }
                if (pos1.Y + 0.5f > h1 && pos1.Y + 0.5f < h2)
                    grap.DrawLine(pen, pos1, pos2);
            }
        }
        /// <summary>
        /// Chooses a tick step from the 1-2-5 sequence 0.1, 0.2, 0.5, 1 … 100 (j / 3 is integer
        /// division). It takes the first step for which h exceeds five pixels per tick across the
        /// range. Example: a 200 pixel control with Topdis 8 and a 10 pixel box gives h = 173. For
        /// range 100, step 2 needs 250 pixels but step 5 needs 100, so the step is 5. If no step
        /// fits, the loop ends at 100.
        /// </summary>
        private void PaintKeDu2(Graphics grap)
        {
            int w1 = 0;
            int h1 = EnPeak ? PeakBtnHeight + Topdis : Topdis;
            int w2 = this.Size.Width - 1;
            int h2 = this.Size.Height - 1 - Topdis;
            int h = h2 - h1;
            int j = 0;
            float[] sf = new float[] { 1, 2, 5 };
            float max = MaxValue - MinValue;
            float step = 0.1f;
            for (j = 0; j < 10; j++)
            {
                step = sf[j % 3] * (float)Math.Pow(10, j / 3 - 1);
                if (h > max / step * 5)
                    break;
            }
            // vh is negative pixels per unit, so MinValue lands on h2 and MaxValue on h1; y0 is
            // where the value 0 would lie.
            float vh = ((float)h1 - (float)h2) / ((float)MaxValue - (float)MinValue);
            float y0 = h2 - (float)this.MinValue * vh;
            Color bi2 = Color.FromArgb(191, 211, 191);
            Pen pen = new Pen(bi2, 1);
            SolidBrush brush = new SolidBrush(bi2);
            PointF pos1, pos2, pos3;
            Font font = new Font("Arial", 8);

            // Tick indexes are values divided by step. Every tenth index, such as 0, 50 and 100
            // with step 5, gets a longer 8 pixel mark and a label.
            int maxpoint = (int)(MaxValue / step);
            int minpoint = (int)(MinValue / step);
            for (j = minpoint; j <= maxpoint; j++)
            {
                float value = j * step;//当前值
                int y0_ = (int)(value * vh + y0 + 0.4);
                if (j % 10 != 0)
                    pos1 = new PointF((float)4, (float)(y0_));
                else
                    pos1 = new PointF((float)8, (float)(y0_));
                pos2 = new PointF((float)0, (float)(y0_));
                // Marks are drawn only strictly inside the frame, after the +0.5 rounding.
                if (pos2.Y + 0.5f > h1 && pos2.Y + 0.5f < h2)
                    grap.DrawLine(pen, pos2, pos1);
                if (j % 10 == 0)
                {
                    pos3 = new PointF((float)(pos1.X + 2), (float)(pos1.Y - font.Height / 2));
                    if (pos3.Y > 0)//不允许数值绘制超出绘制控件区域
                    {
                        if (pos3.Y + Font.Height < this.Size.Height)//不允许数值绘制超出绘制控件区域
                            grap.DrawString(value.ToString("F0"), font, brush, pos3);
                    }
                }
            }
        }
        private void PaintColor(Graphics grap)
        {
            int w1 = 0 + 1;
            int h1 = (EnPeak ? PeakBtnHeight + Topdis : Topdis) + 1;
            int w2 = (this.Size.Width - 0) - 1 - 1;
            int h2 = (this.Size.Height - Topdis) - 2;
            Color red = Color.FromArgb(255, 192, 25, 25);
            Color yel = Color.FromArgb(255, 152, 115, 45);
            Color gre = Color.FromArgb(255, 45, 99, 45);
            // percent is CurValue clamped to the range and scaled to 0..1, and vh is the bar
            // height in pixels above h2.
            float percent = ((this.curvalue > MaxValue ? (float)MaxValue : curvalue > MinValue ? curvalue : MinValue) - MinValue) / (MaxValue - MinValue);
            int vh = (int)((h2 - h1) * (percent));
            float[] pos = null;
            Color[] colors = null;
            // Below 70% the bar is plain green; above it the top blends toward yellow, and past
            // 85% toward red.
            if (percent < 0.7f)
            {
                pos = new float[] { 0, 1 };
                colors = new Color[] { gre, gre };
            }
            else if (percent < 0.85f)
            {
                Color yg = GetColorT(gre, yel, (percent - 0.7f) / 0.15f);
                // Blend positions run from the top of the bar, so (percent - 0.7) / percent puts
                // the start of the green at level 0.7 of the whole scale. Example: percent 0.9
                // gives positions 0, 0.056, 0.222 and 1. The top colour is one third of the way
                // from yellow to red, yellow sits at level 0.85 and green runs from level 0.7
                // down.
                pos = new float[] { 0, (percent - 0.7f) / (percent), 1 };
                colors = new Color[] { yg, gre, gre };
            }
            else
            {
                Color ry = GetColorT(yel, red, (percent - 0.85f) / 0.15f);
                pos = new float[] { 0, (percent - 0.85f) / (percent), (percent - 0.7f) / (percent), 1 };
                colors = new Color[] { ry, yel, gre, gre };
            }
            System.Drawing.Drawing2D.ColorBlend cba = new System.Drawing.Drawing2D.ColorBlend();
            cba.Colors = colors;
            cba.Positions = pos;
            // rect1 is the filled bar, at least 1 pixel high. The brush rectangle rect2 reaches
            // one pixel further up and down and is at least 3 pixels high, so the gradient is
            // never built on an empty rectangle.
            Rectangle rect1 = new Rectangle(w1, (h2 + 1) - vh, w2, vh < 1 ? 1 : vh);
            Rectangle rect2 = new Rectangle(w1, (h2) - vh, w2, vh < 1 ? 3 : vh + 2);
            System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect2, Color.Transparent, Color.Transparent, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
            brush.InterpolationColors = cba;
            grap.FillRectangle(brush, rect1);
            // The peak line disappears once decay takes the peak to MinValue or below.
            if (PekValue > MinValue)
            {
                Color pink = Color.Pink;
                float dd = this.MaxValue < this.PekValue ? (float)this.MaxValue : this.PekValue;
                // The line's y is h1 plus the fraction of the range between the peak, capped at
                // MaxValue, and MaxValue, scaled to the frame height.
                vh = ((int)(((this.MaxValue - dd) / (MaxValue - MinValue)) *
                    (float)(h2 - h1))) + h1;
                rect1 = new Rectangle(w1, vh - 2, w2, vh + 2);
                brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect1, pink
                    , pink, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                grap.DrawLine(new Pen(Color.Pink, 1.5F), w1, vh, w2, vh);
            }
        }
        /// <summary>
        /// Blends two colours channel by channel, with ratio 0 giving s1 and 1 giving s2, and
        /// fractions truncated: halfway from (45, 99, 45) to (152, 115, 45) gives (98, 107, 45).
        /// </summary>
        private Color GetColorT(Color s1, Color s2, float ratio)
        {
            int R = (int)((((float)(s2.R - s1.R)) * ratio) + (float)s1.R);
            int G = (int)((((float)(s2.G - s1.G)) * ratio) + (float)s1.G);
            int B = (int)((((float)(s2.B - s1.B)) * ratio) + (float)s1.B);
            int A = (int)((((float)(s2.A - s1.A)) * ratio) + (float)s1.A);
            return Color.FromArgb(A, R, G, B);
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
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "SignalDisplay";
            this.Size = new System.Drawing.Size(40, 200);
            this.ResumeLayout(false);
        }
    }
}
