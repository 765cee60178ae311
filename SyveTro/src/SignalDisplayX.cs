/*
 * Draws a vertical channel strip: a rounded panel with a centred caption at the bottom, two peak
 * boxes, and a level column gridded every 6 units down from 0 to MinValue. OnResize recomputes the
 * three rectangles through ChangeSub, and OnPaint draws into them after filling the panel.
 * Hovering sets MouseState, which leaves the panel unfilled. A click flips Selected, which adds a
 * blue border. Each of these changes repaints at once. CurValue and the timer keep a held peak by
 * the same hold-and-decay rules as the level meter, repainting on each change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SyveTro
{
    /// <summary>
    /// 竖向信号灯
    /// </summary>
    public class SignalDisplayX : UserControl
    {
        /// <summary>
        /// 默认尺寸
        /// </summary>
        public static Size MinSize = new Size(46, 488);
        /// <summary>
        /// 根据最大的空间大小，计算实际的空间大小
        /// </summary>
        /// <param name="MaxSize">最大空间</param>
        /// <returns>符合比例的最佳空间大小</returns>
        public static Size GetSize(Size MaxSize)
        {
            // Same rule as for the level meter: the allowed width factor is r = 0.0625 * Rh +
            // 0.9375, capped at 1.25.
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
            // Example: MaxSize 60x600 gives Rw = 1.30, Rh = 1.23 and r = 1.014, so w = (int)(46 *
            // 1.014 + 0.5) = 47 and the result is 47x600.
            if (Rw > r)
            {
                w = (int)(MinSize.Width * r + 0.5f);//按比例伸缩
            }
            return new Size(w, h);
        }

        private System.ComponentModel.IContainer components = null;

        #region 定义控件外观和行为：MinSize 
        /// <summary>
        /// Set by OnMouseEnter and OnMouseLeave; PaintBackColor fills the panel only when it is
        /// None.
        /// </summary>
        public MouseState MouseState; //控件的鼠标状态 
        #endregion

        #region 控件自定义属性
        [Bindable(true),
        Category("Custom"),
        Description("最大值"),
        DefaultValue(0f)]
        public float MaxValue { get; set; }

        /// <summary>
        /// PaintKeDu uses it to count grid rows: one row per 6 units below zero, so -60 gives 10
        /// rows labelled 0 to 54.
        /// </summary>
        [Bindable(true),
        Category("Custom"),
        Description("最小值"),
        DefaultValue(-60f)]
        public float MinValue { get; set; }

        [Bindable(true),
        Category("Custom"),
        Description("控件内外围矩形与边的距离"),
        DefaultValue(6)]
        public int Topdis { get; set; }
        #endregion

        /// <summary>
        /// These rectangles are filled in by ChangeSub and stay empty until a resize passes its
        /// guard.
        /// </summary>
        protected Rectangle Peak1;//峰值显示
        protected Rectangle Peak2;//峰值显示
        protected Rectangle Signl;//电平显示

        #region 峰值显示
        /// <summary>
        /// Peak timer; its Interval switches between DecKeep (hold after a new peak) and DecTime
        /// (decay steps).
        /// </summary>
        private System.Windows.Forms.Timer Timer;
        private float curvalue;
        /// <summary>
        /// Held peak. The setter raises it, TimerTick lowers it, and it is public so callers can
        /// read or reset it.
        /// </summary>
        public float PekValue;
        private float DecStep;
        private int DecTime;
        private int DecKeep;
        public bool EnPeak1;//峰值背景显示
        public bool EnPeak2;//峰值显示
        public bool Selected;//选择指示
        public int PeakBtnHeight;
        public float CurValue
        {
            get { return curvalue; }
            set
            {
                // An unchanged value is ignored, so there is no repaint. A value above the held
                // peak raises it and restarts the timer with the hold interval, so the peak holds
                // for DecKeep ms before decaying.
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
                    this.Refresh();
                }
            }
        }
        #endregion

        #region 构造
        public SignalDisplayX()
        {
            // InitializeComponent sets MinimumSize before Size, so the resizes it causes already
            // pass ChangeSub's guard and lay out the rectangles. init then overrides Margin and
            // creates the timer that CurValue needs.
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

            // Defaults: a -60..0 range, which gives ten grid rows, and a 2 s hold followed by
            // drops of 10 every 250 ms.
            MaxValue = 0;
            MinValue = -60;
            Topdis = 8;
            Margin = new Padding(10, 10, 10, 10);
            PeakBtnHeight = 10;
            EnPeak1 = true;
            EnPeak2 = true;
            DecStep = 10;
            DecTime = 250;
            DecKeep = 2000;
            Timer = new System.Windows.Forms.Timer();
            Timer.Interval = DecKeep;
            Timer.Tick += new EventHandler(TimerTick);
        }
        #endregion

        #region 事件
        /// <summary>
        /// 尺寸变化时，重新计算子区域的大小
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            // Layout is recomputed before Refresh, because painting reads Peak1, Peak2 and Signl.
            base.OnResize(e);
            ChangeSub();//区域变化
            Refresh();//刷新
        }
        /// <summary>
        /// 确定控件内子控件的区域
        /// </summary>
        protected void ChangeSub()
        {
            // Nothing is laid out while either MinimumSize dimension is zero; InitializeComponent
            // sets it to MinSize (46x488).
            if (this.MinimumSize.Width == 0 || this.MinimumSize.Height == 0)
            {
                return;
            }
            int sw = 15;
            // The column is 15 pixels wide and centred: Width 46 gives left = 31 >> 1 = 15. Peak1
            // covers rows 35 to 43 and Peak2 rows 44 to 52. Signl starts at 58 and ends 52 pixels
            // above the bottom, leaving room for the caption; Height 488 gives Signl.Height = 378.
            int left = (this.Width - sw) >> 1;
            //峰值
            Peak1 = new Rectangle(left, 35, sw, 9);
            Peak2 = new Rectangle(left, 44, sw, 9);
            Signl = new Rectangle(left, 58, sw, this.Height - 52 - 58);
        }
        private void TimerTick(object sender, EventArgs e)
        {
            // From the first tick on, the interval becomes DecTime. Example: peak -10 with
            // CurValue -40 goes -20, -30, then snaps to -40. Ticks continue until the peak is
            // below MinValue.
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

        /// <summary>
        /// 鼠标进入和离开事件
        /// </summary>
        /// <param name="e">参数</param>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // In the Enter state the panel fill is skipped, so only the outline shows over the
            // page colour.
            MouseState = MouseState.Enter;
            Refresh();
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            MouseState = MouseState.None;
            Refresh();
        }
        /// <summary>
        /// 按钮按下时，状态样式改变
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClick(EventArgs e)
        {
            // Selected flips before base.OnClick raises Click, so Click handlers already see the
            // new state.
            Selected = !Selected;
            base.OnClick(e);
            Refresh();
        }
        #endregion

        #region 绘制外观样式
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            // The background goes first, then the boxes and grid on top of it.
            PaintBackColor(g);
            PaintKeDu(g);
        }
        private void PaintOutside(Graphics grap)
        {
            Pen pen = new Pen(Color.FromArgb(118, 118, 118), 1);
            int x = 0;
            int y = EnPeak1 ? PeakBtnHeight + Topdis : Topdis;
            int x1 = this.Size.Width - 1;
            int y1 = this.Size.Height - 1 - Topdis;
            grap.DrawLine(pen, x, y, x1, y);
            grap.DrawLine(pen, x, y, x, y1);
            grap.DrawLine(pen, x, y1, x1, y1);
            grap.DrawLine(pen, x1, y, x1, y1);
            if (EnPeak1)
            {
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
            // The whole client area gets the page colour first, so it shows outside the rounded
            // corners.
            grap.FillRectangle(new SolidBrush(UserColor.DspxPageBack), this.ClientRectangle);
            int x = 0;
            int y = 0;
            int x1 = this.ClientRectangle.Width - 1;
            int y1 = this.ClientRectangle.Height - 1;

            // Straight edges stop 8 pixels short of each corner, and each arc is drawn in a
            // 16-pixel box (an 8-pixel radius). So the arcs meet the line ends and form one closed
            // outline.
            int TlDis = 8;
            int TlRad = 16;
            GraphicsPath str = new GraphicsPath();
            str.AddLine(x + TlDis, y, x1 - TlDis, y);//T
            str.AddArc(x1 - TlRad, y, TlRad, TlRad, 270, 90);//右上角
            str.AddLine(x1, TlDis, x1, y1 - TlDis);//RH
            str.AddArc(x1 - TlRad, y1 - TlRad, TlRad, TlRad, 0, 90);//右下角
            str.AddLine(x1 - TlDis, y1, TlDis, y1);//B
            str.AddArc(x, y1 - TlRad, TlRad, TlRad, 90, 90);//左下角
            str.AddLine(x, y1 - TlDis, x, TlDis);//LH
            str.AddArc(x, y, TlRad, TlRad, 180, 90);//左上角

            if (MouseState == MouseState.None)
            {
                grap.FillPath(new SolidBrush(UserColor.DspxPanlBack), str);
            }
            grap.DrawPath(new Pen(Color.FromArgb(167, 167, 167), 1), str);

            SolidBrush mBrush = new SolidBrush(Color.FromArgb(60, 60, 60));
            // The caption Text is centred horizontally, with its bottom 10 pixels above the
            // control's bottom, in the space left below Signl.
            SizeF sf = grap.MeasureString(Text, Font);
            PointF pf = new PointF((Width - sf.Width) * 0.5f, Height - sf.Height - 10);
            grap.DrawString(Text, Font, mBrush, pf);

            if (Selected)
            {
                // Selection border: a 3-pixel pen on a rectangle inset by one pixel.
                Pen pen1 = new Pen(Color.FromArgb(0, 137, 171), 3);
                Rectangle rc = new Rectangle(1, 1, Width - 3, Height - 3);
                grap.DrawRectangle(pen1, rc);
            }
        }
        private void PaintKeDu(Graphics grap)
        {
            SolidBrush mBrush = new SolidBrush(Color.FromArgb(240, 255, 255));
            SolidBrush mBrush2 = new SolidBrush(Color.FromArgb(187, 187, 187));
            Pen pen = new Pen(Color.FromArgb(136, 136, 136), 1);
            // Each box is drawn only when enabled. Outlines use Width - 1 but the full Height, so
            // Peak1's bottom edge lands on row 44, the top row of Peak2.
            if (EnPeak1)
            {
                grap.FillRectangle(mBrush2, Peak1);
                grap.DrawRectangle(pen, Peak1.X, Peak1.Y, Peak1.Width - 1, Peak1.Height);
            }
            if (EnPeak2)
            {
                grap.FillRectangle(mBrush2, Peak2);
                grap.DrawRectangle(pen, Peak2.X, Peak2.Y, Peak2.Width - 1, Peak2.Height);
            }
            grap.FillRectangle(mBrush2, Signl);

            pen = new Pen(Color.FromArgb(208, 211, 214), 1);
            // d = (int)(-MinValue / 6) rows; a MinValue above -6 gives d = 0 and no grid. Rows sit
            // at Signl.Height * i / d using integer division, so with height 378 and d = 10, row 1
            // is at 58 + 37 = 95.
            int d = (int)(-MinValue / 6);
            for (int i = 0; i < d; i++)
            {
                int y = Signl.Y + Signl.Height * i / d;
                grap.DrawLine(pen, Signl.X, y, Signl.Right - 1, y);

                Font f = new Font("Arial", 8);
                // Each row gets the label 6 * i, centred in the column just below its line: 0 at
                // the top, then 6, 12 and on to 54 when d = 10.
                SizeF size = grap.MeasureString((6 * i).ToString(), f);
                PointF p = new PointF(Signl.X + (Signl.Width - size.Width) * 0.5f, y + 1);
                grap.DrawString((6 * i).ToString(), f, mBrush, p);
            }
        }
        private void PaintKeDu2(Graphics grap)
        {
            int x = 0;
            int y = EnPeak1 ? PeakBtnHeight + Topdis : Topdis;
            int x1 = this.Size.Width - 1;
            int y1 = this.Size.Height - 1 - Topdis;

            int r = y1 - y;
            int i;
            float[] arr = { 1, 2, 5 };
            float diff = MaxValue - MinValue;
            float Step = 0.1f;
            for (i = 0; i < 10; i++)
            {
                Step = arr[i % 3] * (float)Math.Pow(10, i / 3 - 1);
                if (r > (diff / Step) * 5)
                {
                    break;
                }
            }
            float nb = (y - (float)y1) / ((float)MaxValue - MinValue);
            float b = y1 - MinValue * nb;
            Color mColor = Color.FromArgb(191, 211, 191);
            Pen mPen = new Pen(mColor, 1);
            SolidBrush mBrush = new SolidBrush(mColor);
            PointF p0, p2;
            Font f = new Font("Arial", 8);
            for (int j = (int)(MinValue / Step); j <= (int)(MaxValue / Step); j++)
            {
                float v = j * Step;
                int yy = (int)(v * nb + b + 0.4);
                p0 = new PointF(0, yy);
                p2 = new PointF((j % 10 != 0) ? 4 : 8, yy);
                if ((p0.Y + 0.5f > y) && (p0.Y + 0.5f < y1))
                {
                    grap.DrawLine(mPen, p0, p2);
                }
                if (j % 10 == 0)
                {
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
            int y = EnPeak1 ? PeakBtnHeight + Topdis + 1 : Topdis + 1;
            int x1 = this.Size.Width - 2;
            int y1 = this.Size.Height - Topdis - 2;

            Color mColorRed = Color.FromArgb(255, 192, 25, 25);
            Color mColorYellow = Color.FromArgb(255, 152, 115, 45);
            Color mColorGreen = Color.FromArgb(255, 45, 99, 45);
            float k = (((CurValue > MaxValue) ? MaxValue : ((CurValue > MinValue) ? CurValue : MinValue)) - MinValue) / (MaxValue - MinValue);
            int ss = (int)((y1 - y) * k);
            float[] position = null;
            Color[] blendColor = null;
            if (k < 0.7)
            {
                position = new float[2] { 0, 1 };
                blendColor = new Color[2] { mColorGreen, mColorGreen };
            }
            else if (k < 0.85)
            {
                Color mColor = GetColorT(mColorGreen, mColorYellow, (k - 0.7f) / 0.15f);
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
            Rectangle rc = new Rectangle(x, y1 + 1 - ss, x1, ss < 1 ? 1 : ss);
            LinearGradientBrush mBrush = new LinearGradientBrush(new Rectangle(x, y1 - ss, x1, ss < 1 ? 3 : ss + 2), Color.Transparent, Color.Transparent, LinearGradientMode.Vertical);
            mBrush.InterpolationColors = blend;
            grap.FillRectangle(mBrush, rc);

            //峰值绘制
            if (PekValue > MinValue)
            {
                Color mColor = Color.Pink;
                float Pv = (MaxValue < PekValue) ? MaxValue : PekValue;
                ss = (int)(((MaxValue - Pv) / (MaxValue - MinValue)) * (y1 - y)) + y;
                rc = new Rectangle(x, ss - 2, x1, ss + 2);
                mBrush = new LinearGradientBrush(rc, mColor, mColor, LinearGradientMode.Vertical);
                grap.DrawLine(new Pen(Color.Pink, 1.5f), x, ss, x1, ss);
            }
        }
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
        /// Sets the caption Font and makes MinSize both the minimum and the starting size.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "SignalDisplayX";
            this.MinimumSize = MinSize;
            this.Size = MinSize;
            this.ResumeLayout(false);
        }
    }
}
