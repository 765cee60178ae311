/*
 * Draws a custom-painted vertical level meter. Setting CurValue stores the level, raises the held
 * peak when the new value exceeds it, and repaints at once. A single timer handles peak hold and
 * decay. After a new peak it waits DecKeep ms, then every DecTime ms lowers PekValue by DecStep
 * toward CurValue. OnPaint builds the picture in layers: a frame with an optional clip box, a
 * gradient backdrop, a green/yellow/red bar with a pink peak line, and last a tick scale whose
 * step depends on the available height. The static GetSize scales a requested size against MinSize
 * for layout code.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SyveTro
{
    /// <summary>
    /// 竖向调谐度表
    /// </summary>
    public class SignalDisplay : UserControl
    {
        /// <summary>
        /// 默认尺寸
        /// </summary>
        public static Size MinSize = new Size(40, 200);
        /// <summary>
        /// 根据最大的空间大小，计算实际的空间大小
        /// </summary>
        /// <param name="MaxSize">最大空间</param>
        /// <returns>符合比例的最佳空间大小</returns>
        public static Size GetSize(Size MaxSize)
        {
            // ratio caps how much wider than MinSize the control may grow. DefWid and MinWid make
            // the allowed width factor rise linearly with the height factor Rh: r = 0.0625 * Rh +
            // 0.9375. So Rh = 1 gives r = 1, and Rh = 5 reaches the 1.25 cap.
            float ratio = 1.25f;//正常的大小，和缩小的大小比例不定
            float DefWid = (ratio - 1) / 4;
            float MinWid = ratio - 5 * DefWid;
            int w = MaxSize.Width;
            int h = MaxSize.Height;
            float Rw = MaxSize.Width / (float)MinSize.Width;
            float Rh = MaxSize.Height / (float)MinSize.Height;
            float r = Rh * DefWid + MinWid;//按比例伸缩
            if (r > ratio) { r = ratio; }
            if (Rw < 1) { w = MinSize.Width; }
            if (Rh < 1) { h = MinSize.Height; }
            // Width is only reduced when the width factor Rw exceeds r; height passes through
            // apart from the MinSize floor. Example: MaxSize 100x400 gives Rw = 2.5, Rh = 2 and r
            // = 1.0625, so w = (int)(40 * 1.0625 + 0.5) = 43 and the result is 43x400.
            if (Rw > r)
            {
                w = (int)(MinSize.Width * r + 0.5f);//按比例伸缩
            }
            return new Size(w, h);
        }

        private System.ComponentModel.IContainer components = null;

        #region 控件自定义属性
        /// <summary>
        /// Top of the scale; a held peak at or above it lights the clip box, and the bar is full
        /// from here on.
        /// </summary>
        [Bindable(true),
        Category("Custom"),
        Description("最大值"),
        DefaultValue(100)]
        public int MaxValue { get; set; }

        /// <summary>
        /// Bottom of the scale; it maps to the bottom frame line and is the zero point for the bar
        /// and the peak line.
        /// </summary>
        [Bindable(true),
        Category("Custom"),
        Description("最小值"),
        DefaultValue(3)]
        public int MinValue { get; set; }

        /// <summary>
        /// Pixel gap between the frame and the control's top and bottom edges; with EnPeak the peak
        /// box height is added above it.
        /// </summary>
        [Bindable(true),
        Category("Custom"),
        Description("控件内外围矩形与边的距离"),
        DefaultValue(6)]
        public int Topdis { get; set; }
        #endregion

        #region 峰值显示
        /// <summary>
        /// Peak timer; its Interval switches between DecKeep (hold after a new peak) and DecTime
        /// (decay steps).
        /// </summary>
        private System.Windows.Forms.Timer Timer;
        private float curvalue;
        /// <summary>
        /// Held peak, drawn as the pink line and compared with MaxValue for the clip box; it is
        /// public, so callers can read or reset it.
        /// </summary>
        public float PekValue;
        /// <summary>
        /// DecStep is the drop per decay tick; DecTime and DecKeep are the decay-tick and hold
        /// intervals in milliseconds.
        /// </summary>
        private float DecStep;
        private int DecTime;
        private int DecKeep;
        /// <summary>
        /// Shows the clip box at the top and pushes the frame, backdrop and bar down by
        /// PeakBtnHeight pixels.
        /// </summary>
        public bool EnPeak;//峰值显示
        public int PeakBtnHeight;
        public float CurValue
        {
            get { return curvalue; }
            set
            {
                // An unchanged value is ignored, so repeated identical updates cost no repaint. A
                // value above the held peak raises it and restarts the timer with the hold
                // interval, so each new peak stays for DecKeep ms before it decays.
                if (curvalue != value)
                {
                    curvalue = value;
                    if (value > PekValue)
                    {
                        PekValue = value;
                        Timer.Stop();
                        Timer.Interval = DecKeep;
                        Timer.Start();
                    }
                    // Refresh repaints synchronously, so each distinct value is drawn before the
                    // setter returns.
                    this.Refresh();
                }
            }
        }
        #endregion

        #region 构造
        public SignalDisplay()
        {
            // InitializeComponent runs first, so init overrides what it set (Margin 2 becomes 10).
            // init also creates the timer that the CurValue setter uses.
            InitializeComponent();
            init();
        }
        private void init()
        {
            //控件绘制自身样式
            SetStyle(ControlStyles.UserPaint, true);
            //禁止擦除背景
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            //双缓冲
            SetStyle(ControlStyles.DoubleBuffer, true);

            // These defaults give a 0..100 scale, a 2 s hold, and then drops of 10 every 250 ms.
            MaxValue = 100;
            MinValue = 0;
            Topdis = 8;
            Margin = new Padding(10, 10, 10, 10);
            PeakBtnHeight = 10;
            EnPeak = true;
            DecStep = 10;
            DecTime = 250;
            DecKeep = 2000;
            Timer = new System.Windows.Forms.Timer();
            Timer.Interval = DecKeep;
            Timer.Tick += new EventHandler(TimerTick);
        }
        private void TimerTick(object sender, EventArgs e)
        {
            // From the first tick on, the interval becomes DecTime. Example: peak 90 with CurValue
            // 40 goes 80, 70, 60, 50, then snaps to 40, since 50 is not above 40 + 10. The timer
            // keeps ticking and re-snapping to CurValue until the peak is below MinValue.
            Timer.Interval = DecTime;
            if (PekValue < MinValue)
            {
                Timer.Stop();
            }
            else if (PekValue > CurValue + DecStep)
            {
                PekValue = PekValue - DecStep;
            }
            else { PekValue = CurValue; }
            this.Refresh();
        }
        #endregion

        #region 绘制外观样式
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            // Layers are painted back to front: frame and clip box, backdrop, bar and peak line,
            // then the scale on top so its ticks stay visible over the bar.
            PaintOutside(g);
            PaintBackColor(g);
            PaintColor(g);
            PaintKeDu2(g);
        }
        private void PaintOutside(Graphics grap)
        {
            Pen pen = new Pen(Color.FromArgb(118, 118, 118), 1);
            int x = 0;
            // The frame runs from Topdis (plus the box height when EnPeak) down to Height - 1 -
            // Topdis; the other painters use the same bounds.
            int y = EnPeak ? PeakBtnHeight + Topdis : Topdis;
            int x1 = this.Size.Width - 1;
            int y1 = this.Size.Height - 1 - Topdis;
            grap.DrawLine(pen, x, y, x1, y);
            grap.DrawLine(pen, x, y, x, y1);
            grap.DrawLine(pen, x, y1, x1, y1);
            grap.DrawLine(pen, x1, y, x1, y1);
            if (EnPeak)
            {
                // Clip box: filled red while the held peak is at or above MaxValue, otherwise only
                // outlined.
                if (PekValue >= MaxValue)
                {
                    SolidBrush mBrush = new SolidBrush(Color.Red);
                    grap.FillRectangle(mBrush, 0, 0, this.Size.Width - 1, PeakBtnHeight);
                }
                else
                {
                    grap.DrawRectangle(pen, 0, 0, this.Size.Width - 1, PeakBtnHeight);
                }
            }
        }
        private void PaintBackColor(Graphics grap)
        {
            Color HColor = Color.FromArgb(55, 35, 31);
            Color LColor = Color.FromArgb(53, 74, 53);
            int x = 1;
            int y = EnPeak ? PeakBtnHeight + Topdis + 1 : Topdis + 1;
            int x1 = this.Size.Width - 2;
            int y1 = this.Size.Height - Topdis - 1;

            // The fill sits one pixel inside the frame. The gradient spans ClientRectangle rather
            // than rc, so its colours follow the position in the whole control.
            Rectangle rc = new Rectangle(x, y, x1, y1 - y);
            Brush mBrush = new LinearGradientBrush(ClientRectangle, HColor, LColor, LinearGradientMode.ForwardDiagonal);
            grap.FillRectangle(mBrush, rc);
        }
        private void PaintKeDu(Graphics grap)
        {
            int x = 0;
            int y = EnPeak ? PeakBtnHeight + Topdis : Topdis;
            int x1 = this.Size.Width - 1;
            int y1 = this.Size.Height - 1 - Topdis;

            int r = y1 - y - 10;
            float diff = MaxValue - MinValue;
            float k = diff;
            float n = 1;
            while (true)
            {
                k = k * n;
                if (r <= 400)
                {
                    if (k > 600) { n *= 0.1f; continue; }
                    if (k > 80) { n *= 0.5f; continue; }
                    if (k < 30) { if (k > 8) { n *= 5; } else { n *= 10; } continue; }
                    break;
                }
                else
                {
                    if (k > 600) { n *= 0.1f; continue; }
                    if (k > 80) { n *= 0.5f; continue; }
                    if (k < 30) { if (k > 8) { n *= 5; } else { n *= 10; } continue; }
                    break;
                }
            }
            Color mColor = Color.FromArgb(191, 211, 191);
            Pen mPen = new Pen(mColor, 1);
            SolidBrush mBrush = new SolidBrush(mColor);
            PointF p0, p2;

            float ny = (r) / k;
            int almax = 4;//10的短长度
            int overlab = 8;//标签溢出
            float ff = (MinValue > 0 ? 10 : 0) - MinValue * n % 10;
            float ff2 = (MinValue > 0 ? 1 : 0) - MinValue * n % 1;
            float ffNmber = MinValue + (diff) / k * ff;
            int Dt = (int)(y1 - ny * ff2);//第一个10刻度索引对应的坐标


            for (int i = 0; i <= k; i++)
            {
                p0 = new PointF(0, Dt - i * ny);
                if (i % 10 == (int)ff)
                {
                    p2 = new PointF(overlab, Dt - i * ny);
                    Font f = new Font("Arial", 8);
                    PointF p3 = new PointF(p2.X + 2, p2.Y - f.Height / 2);
                    if (p3.Y > 0)
                    {
                        if (p3.Y + Font.Height < this.Size.Height)
                        {
                            float A = ffNmber + (diff) / k * (i - (int)ff);
                            grap.DrawString(A.ToString("F0"), f, mBrush, p3);
                        }
                    }
                }
                else
                {
                    p2 = new PointF(almax, Dt - i * ny);
                }
                if ((p0.Y + 0.5f > y) && (p0.Y + 0.5f < y1))
                {
                    grap.DrawLine(mPen, p0, p2);
                }
            }
        }
        private void PaintKeDu2(Graphics grap)
        {
            int x = 0;
            int y = EnPeak ? PeakBtnHeight + Topdis : Topdis;
            int x1 = this.Size.Width - 1;
            int y1 = this.Size.Height - 1 - Topdis;

            int r = y1 - y;
            int i;
            float[] arr = { 1, 2, 5 };
            float diff = MaxValue - MinValue;
            float Step = 0.1f;
            // Candidate steps run 0.1, 0.2, 0.5, 1, 2, 5, 10, 20, 50, 100 (i / 3 - 1 is integer
            // division). The first step giving more than 5 pixels per step wins, and 100 is kept
            // if none does. Example: Height 200 with the box gives y = 18, y1 = 191 and r = 173;
            // for a range of 100, Step 5 needs 100 < 173, so it is chosen.
            for (i = 0; i < 10; i++)
            {
                Step = arr[i % 3] * (float)Math.Pow(10, i / 3 - 1);
                if (r > (diff / Step) * 5)
                {
                    break;
                }
            }
            // nb is pixels per unit, negative because screen y grows downward; together with b it
            // maps MinValue to y1 and MaxValue to y. Example: nb = -1.73 and b = 191, so value 50
            // lands at (int)(104.9) = 104.
            float nb = (y - (float)y1) / ((float)MaxValue - (float)MinValue);
            float b = y1 - MinValue * nb;
            Color mColor = Color.FromArgb(191, 211, 191);
            Pen mPen = new Pen(mColor, 1);
            SolidBrush mBrush = new SolidBrush(mColor);
            PointF p0, p2;
            Font f = new Font("Arial", 8);
            // j counts multiples of Step. Every tenth multiple gets an 8-pixel tick and a label,
            // the rest get 4 pixels; with Step 5 the labels are 0, 50 and 100.
            for (int j = (int)(MinValue / Step); j <= (int)(MaxValue / Step); j++)
            {
                float v = j * Step;
                int yy = (int)(v * nb + b + 0.4);
                p0 = new PointF(0, yy);
                p2 = new PointF((j % 10 != 0) ? 4 : 8, yy);
                // Only ticks strictly between the frame lines are drawn, so a tick on the bottom
                // line, such as MinValue at y1 = 191, is skipped.
                if ((p0.Y + 0.5f > y) && (p0.Y + 0.5f < y1))
                {
                    grap.DrawLine(mPen, p0, p2);
                }
                if (j % 10 == 0)
                {
                    // The label is centred on its tick and kept only if its top is past row 0 and
                    // its bottom, measured with the control's Font, fits inside the control.
                    PointF p3 = new PointF(p2.X + 2, p2.Y - f.Height / 2);
                    if (p3.Y > 0)
                    {
                        if (p3.Y + Font.Height < this.Size.Height)
                        {
                            grap.DrawString(v.ToString("F0"), f, mBrush, p3);
                        }
                    }
                }
            }
        }
        private void PaintColor(Graphics grap)
        {
            int x = 1;
            int y = EnPeak ? PeakBtnHeight + Topdis + 1 : Topdis + 1;
            int x1 = this.Size.Width - 2;
            int y1 = this.Size.Height - Topdis - 2;

            Color mColorRed = Color.FromArgb(255, 192, 25, 25);
            Color mColorYellow = Color.FromArgb(255, 152, 115, 45);
            Color mColorGreen = Color.FromArgb(255, 45, 99, 45);
            // CurValue is clamped to [MinValue, MaxValue] and scaled to k in 0..1; ss is the bar
            // height in pixels within the inner area.
            float k = (((CurValue > MaxValue) ? MaxValue : ((CurValue > MinValue) ? CurValue : MinValue)) - MinValue) / (MaxValue - MinValue);
            int ss = (int)((y1 - y) * k);
            float[] position = null;
            Color[] blendColor = null;
            // The bar stays green up to 70% of the range. Above that, its top colour blends toward
            // yellow up to 85% and then toward red. Gradient stops sit at the 70% and 85% levels,
            // measured from the bar's top.
            if (k < 0.7)
            {
                position = new float[2] { 0, 1 };
                blendColor = new Color[2] { mColorGreen, mColorGreen };
            }
            else if (k < 0.85)
            {
                Color mColor = GetColorT(mColorGreen, mColorYellow, (k - 0.7f) / 0.15f);
                // Example: k = 0.8 gives a top colour two thirds of the way from green to yellow
                // and a stop at (0.8 - 0.7) / 0.8 = 0.125. So the top eighth of the bar fades into
                // plain green at the 70% level.
                position = new float[3] { 0, (k - 0.7f) / k, 1 };
                blendColor = new Color[3] { mColor, mColorGreen, mColorGreen };
            }
            else
            {
                Color mColor = GetColorT(mColorYellow, mColorRed, (k - 0.85f) / 0.15f);
                position = new float[4] { 0, (k - 0.85f) / k, (k - 0.7f) / k, 1 };
                blendColor = new Color[4] { mColor, mColorYellow, mColorGreen, mColorGreen };
            }
            ColorBlend blend = new ColorBlend();
            blend.Colors = blendColor;
            blend.Positions = position;
            // rc is at least one pixel high, so a level at MinValue still shows a line at the
            // bottom. The brush rectangle starts one pixel above rc and ends below it, so rc lies
            // within a single gradient span.
            Rectangle rc = new Rectangle(x, y1 + 1 - ss, x1, ss < 1 ? 1 : ss);
            LinearGradientBrush mBrush = new LinearGradientBrush(new Rectangle(x, y1 - ss, x1, ss < 1 ? 3 : ss + 2), Color.Transparent, Color.Transparent, LinearGradientMode.Vertical);
            mBrush.InterpolationColors = blend;
            grap.FillRectangle(mBrush, rc);

            //峰值绘制
            if (PekValue > MinValue)
            {
                Color mColor = Color.Pink;
                // The peak is capped at MaxValue, and ss is reused as the y of the peak line.
                // Example: range 0..100, y = 19, y1 = 190 and peak 75 give (25 / 100) * 171 =
                // 42.75, truncated to 42, so the line is drawn at y = 61.
                float Pv = (MaxValue < PekValue) ? MaxValue : PekValue;
                ss = (int)(((MaxValue - Pv) / (MaxValue - MinValue)) * (y1 - y)) + y;
                rc = new Rectangle(x, ss - 2, x1, ss + 2);
                mBrush = new LinearGradientBrush(rc, mColor, mColor, LinearGradientMode.Vertical);
                grap.DrawLine(new Pen(Color.Pink, 1.5f), x, ss, x1, ss);
            }
        }
        /// <summary>
        /// Linear blend per channel, truncated toward zero: ratio 0 gives s1 and ratio 1 gives s2.
        /// Example: green (45, 99, 45) to yellow (152, 115, 45) at 0.5 gives (98, 107, 45).
        /// </summary>
        private Color GetColorT(Color s1, Color s2, float ratio)
        {
            int mA = (int)((s2.A - s1.A) * ratio + s1.A);
            int mR = (int)((s2.R - s1.R) * ratio + s1.R);
            int mG = (int)((s2.G - s1.G) * ratio + s1.G);
            int mB = (int)((s2.B - s1.B) * ratio + s1.B);
            return Color.FromArgb(mA, mR, mG, mB);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: automatic scaling is off and the size equals MinSize; init runs
        /// afterwards and overrides Margin.
        /// </summary>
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
