/*
 * Draws one channel strip: a vertical level meter with a peak-hold line, a fader and a numeric box
 * that mirror each other, and mute and polarity buttons. Callers push levels through CurValue. Its
 * setter raises the held peak and restarts a timer that holds the peak and then lets it fall.
 * Fader, text box and button changes all leave through ValueChange, tagged with the codes from
 * SetCode and with Chan. ChangeSub derives the meter rectangles and child positions from the
 * current size, and it relies on InitializeComponent having set MinimumSize first.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System;
using System.ComponentModel.Design;

namespace SyveTro
{
    // 信号量显示控件;
    public class SignalDisplayXandFader : UserControl
    {
        const float MaxRatio = 1.25f;// 设备缩放的倍数;
        const float RatioKg = (MaxRatio - 1) / 4;// 放大系数;
        /// <summary>
        /// With MaxRatio 1.25, RatioKg is 0.0625 and MinRatio is 0.9375, so the width factor in
        /// GetSize is 1.0 at the default height and reaches the 1.25 cap at five times that height.
        /// </summary>
        const float MinRatio = MaxRatio - 5 * RatioKg;// 缩小系数;

        /// <summary>
        /// 状态改变时的委托
        /// </summary>
        /// <param name="code">控件编号</param>
        /// <param name="chan">通道</param>
        /// <param name="value">状态值</param>
        public delegate void ValueChangeDelegate(int code, int chan, float value);
        /// <summary>
        /// 默认大小;
        /// </summary>
        public static Size MinSize = new Size(92, 488);
        /// <summary>
        /// 控件在缩放后的大小
        /// </summary>
        public static Size GetSize(Size MaxSize)
        {
            // The width limit follows from the height: a wide target only widens the strip as far
            // as the height-based factor allows.
            int width = MaxSize.Width, height = MaxSize.Height;
            float WidthRatio = (float)MaxSize.Width / MinSize.Width;
            float HeightRatio = (float)MaxSize.Height / MinSize.Height;
            // For example, MaxSize 200x976 gives HeightRatio 2, so Ratio is 2*0.0625+0.9375 =
            // 1.0625.
            float Ratio = HeightRatio * RatioKg + MinRatio;
            if (Ratio > MaxRatio) Ratio = MaxRatio;
            // A size below MinSize on either axis is first raised back to MinSize on that axis.
            if (WidthRatio < 1.0) width = MinSize.Width;
            if (HeightRatio < 1.0) height = MinSize.Height;
            // Continuing the example, WidthRatio 200/92 ≈ 2.17 exceeds 1.0625, so width becomes
            // (int)(92*1.0625+0.5) = 98 and the result is 98x976.
            if (WidthRatio > Ratio)
            {
                width =(int)(MinSize.Width * Ratio + 0.5);
            }
            return new Size(width, height);
        }
        /// <summary>
        /// Set by OnMouseEnter and OnMouseLeave; each change is followed by a repaint.
        /// </summary>
        public MouseState MouseState;
        /// <summary>
        /// Peak1, Peak2, Signl and Lower are rebuilt by ChangeSub on every resize and read by the
        /// paint methods.
        /// </summary>
        protected Rectangle Peak1;
        protected Rectangle Peak2;
        protected Rectangle Signl;
        protected Rectangle Lower;
        protected PictureBoxFaderX PictBox;
        protected TextBoxX TextBox;
        protected PanelBtn BtnMute;
        protected PanelBtn BtnPola;
        /// <summary>
        /// Drives the peak hold: the first tick comes after DecKeep, and later ticks come every
        /// DecTime.
        /// </summary>
        Timer Timer;
        /// <summary>
        /// 当前值
        /// </summary>
        float curvalue =0.0f;
        /// <summary>
        /// 保持的最大值
        /// </summary>
        public float PekValue = 0.0f;
        /// <summary>
        /// 衰减步长
        /// </summary>
        float DecStep = 0.0f;
        /// <summary>
        /// 衰减时间
        /// </summary>
        int DecTime = 0;
        /// <summary>
        /// 保持时间
        /// </summary>
        int DecKeep = 0;
        /// <summary>
        /// These flags decide whether PaintKeDu draws the Peak1, Peak2 and Lower boxes; the Signl
        /// column is always drawn.
        /// </summary>
        public bool EnPeak1;
        public bool EnPeak2;
        public bool EnLower;
        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool Selected=false;

        
        /// <summary>
        /// 声道
        /// </summary>
        public int Chan;
        /// <summary>
        /// Sent as the code argument of ValueChange when the mute or polarity button is clicked.
        /// </summary>
        int Code_mute;
        int Code_pola;
        /// <summary>
        /// Receives every change from the text box, the fader and both buttons, as (code, Chan,
        /// value).
        /// </summary>
        public ValueChangeDelegate ValueChange;
        public int PeakBtnHeight;

        public SignalDisplayXandFader()
        {
            // InitializeComponent must run first so that MinimumSize is already set when init ends
            // with ChangeSub; otherwise ChangeSub would return without laying anything out.
            InitializeComponent();
            init();
        }
        void init()
        {
            // Together these styles make OnPaint draw the whole control into an off-screen buffer,
            // so the frequent Refresh calls from level updates do not flicker.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);

            // This is the meter's own range. It is separate from the fader and text box range that
            // SetMaxMin sets.
            MaxValue = 0.0f;//最大值;
            MinValue = -60f;//最小值;
            // The meter starts empty; the level shows once CurValue is set.
            curvalue = MinValue;
            PekValue = MinValue;
            Topdis = 8;
            this.Margin = new Padding(10, 10, 10, 10);
            this.AutoSize = false;
            PeakBtnHeight = 10;

            EnPeak1 = true;
            EnPeak2 = true;
            EnLower = true;

            // A peak is held for 2000 ms and then falls 10 units every 250 ms. A peak 30 units
            // above the level (for example -6 over -36) becomes -16, then -26, and snaps to -36 on
            // the third tick, 2.5 s after the hold began.
            DecStep = 10.0f;
            DecTime = 250;
            DecKeep = 2000;

            Timer = new Timer();
            Timer.Interval = DecKeep;
            Timer.Tick += TimerTick;

            TextBox = new TextBoxX();
            TextBox.TextAlign = HorizontalAlignment.Center;
            TextBox.Size = new Size(54, 18);
            TextBox.Location = new Point(32, 10);
            // The text box and the fader both feed ChangeObj, which keeps them in step.
            TextBox.ValueChange += this.ChangeObj;
            this.Controls.Add(TextBox);

            PictBox = new PictureBoxFaderX();
            PictBox.Location = new Point(44, 38);
            PictBox.BackColor = this.BackColor;
            PictBox.ValueChange += new PictureBoxFaderX.ValueChangeDelegate(this.ChangeObj);
            this.Controls.Add(PictBox);

            BtnMute = PanelBtn.SquareB(25, BackColor.R, UserColor.DspxMuteOrPola, new EventHandler(BtnMute_Click));
            BtnMute.Font = new Font("微软雅黑", 8.5f);
            BtnMute.Location=new Point(5,8);
            BtnMute.Text = "M";
            this.Controls.Add(BtnMute);

            BtnPola = PanelBtn.SquareB(25, BackColor.R, UserColor.DspxMuteOrPola, new EventHandler(BtnPola_Click));
            BtnPola.Font = new Font("Verdana", 11.25f);
            // Anchored to the bottom edge from the current height; ChangeSub repeats this after
            // every resize.
            BtnPola.Location = new Point(5, this.Height - 8 - BtnPola.Height);
            BtnPola.Text = "+";
            BtnPola.TextCheck = new string[] { "+","-"};
            this.Controls.Add(BtnPola);

            // Runs last because it positions children that only exist from this point on.
            ChangeSub();//根据自己当前大小调整子控件大小;
        }
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The meter rectangles move with the size, so the refresh repaints them at their new
            // places.
            ChangeSub();
            Refresh();
        }
        /// <summary>
        /// 根据自己的大小计算子空间的大小
        /// </summary>
        protected void ChangeSub()
        {
            // OnResize already fires while InitializeComponent sets Size, before init creates the
            // children. BtnPola is the last child created, so this check skips layout until all of
            // them exist.
            if (BtnPola == null) return;
            if (this.MinimumSize.Width == 0 || this.MinimumSize.Height == 0) return;
            int w0 = 10, w1 = 15;
            // At the default 488-pixel height, Signl spans y 58 to 436 (height 378) and Lower sits
            // at y 438 to 447.
            Peak1 = new Rectangle(w0, 35, w1, 9);
            Peak2 = new Rectangle(w0, 44, w1, 9);
            Signl = new Rectangle(w0, 58, w1, Height - 52 - 58);
            Lower = new Rectangle(w0, Signl.Bottom + 2, w1, 9);

            // Centres the 54-pixel fader column in the space right of x = 26; at width 92 this
            // gives 26 + 6 = 32, the same X that init uses.
            w0 = 26 + (Width - 26 - 54) / 2;
            TextBox.Location = new Point(w0, 10);
            TextBox.Font = new Font("微软雅黑", 7f);
            PictBox.Location = new Point(w0, 40);
            // At height 488 the fader is 410 pixels tall and ends at y 450, leaving room below for
            // the label drawn by PaintBackColor.
            PictBox.Size = new Size(54, Height - 38 - 40);
            PictBox.BackColor = UserColor.DspxPanlBack;

            BtnPola.Location = new Point(5, this.Height - 8 - BtnPola.Height);
        }
        private void TimerTick(Object sender, EventArgs e)
        {
            // The first tick arrives after the DecKeep hold; switching to DecTime makes every
            // later tick a decay step.
            Timer.Interval = DecTime;
            // The timer stops only once the peak is below MinValue. Otherwise it keeps ticking and
            // holds the peak at CurValue.
            if (PekValue < MinValue)
            {
                Timer.Stop();
            }
            else if (PekValue > CurValue + DecStep)
            {
                // The peak steps down only while it stays more than one step above the level; the
                // last step snaps it onto CurValue so it never falls below the level.
                PekValue-= DecStep;
            }
            else
            {
                PekValue = CurValue;
            }
            Refresh();
        }
        /// <summary>
        /// 指示的信号大小
        /// </summary>
        public float CurValue
        {
            set
            {
                // Repeating the same value causes neither a repaint nor a change to the peak.
                if (curvalue != value)
                {
                    curvalue = value;
                    // A new high restarts the full hold: stopping and setting Interval back to
                    // DecKeep discards any decay in progress.
                    if (value > PekValue)
                    {
                        PekValue = value;
                        Timer.Stop();
                        Timer.Interval = DecKeep;
                        Timer.Start();
                    }
                    Refresh();
                }
            }
            get {
                return curvalue;
            }
        }
        /// <summary>
        /// 最大值
        /// </summary>
        [Bindable(true)]
        [Category("Custom"), Description("最大值"), DefaultValue(0.0f)]
        public float MaxValue { get; set; }
        /// <summary>
        /// 最小值
        /// </summary>
        [Bindable(true)]
        [Category("Custom"), Description("最小值"), DefaultValue(-60.0f)]
        public float MinValue { get; set; }
        /// <summary>
        /// 控件内外围矩形与边的距离
        /// </summary>
        [Bindable(true)]
        [Category("Custom"), Description("控件内外围矩形与边的距离"), DefaultValue(6)]
        public int Topdis { get; set; }
        /// <summary>
        /// Stores nothing locally; reads and writes pass straight to the text box.
        /// </summary>
        public float Av
        {
            set
            {
                TextBox.Av = value;
            }
            get
            {
                return TextBox.Av;
            }
        }
        /// <summary>
        /// 设置编码信息
        /// </summary>
        /// <param name="code_textbox">数值编码</param>
        /// <param name="code_fader">推子编码</param>
        /// <param name="code_mute">静音编码</param>
        /// <param name="code_pola">相位编码</param>
        /// <param name="format">数值格式</param>
        /// <param name="unit">数值单位</param>
        public void SetCode(int code_textbox, int code_fader, int code_mute, int code_pola, string format, string unit)
        {
            // The codes let ChangeObj tell which child raised a change, and let ValueChange
            // listeners tell which control it came from.
            TextBox.SetCode(code_textbox, format,unit);
            PictBox.Code = code_fader;
            Code_mute = code_mute;
            Code_pola = code_pola;
        }
        /// <summary>
        /// 设置数值的最大和最小值
        /// </summary>
        public void SetMaxMin(float max, float min, float step)
        {
            // The fader and text box share one range and step. The meter's MaxValue and MinValue
            // are not changed here.
            TextBox.SetMaxMin(max, min,step);
            PictBox.SetMaxMin(max, min, step);
        }
        /// <summary>
        /// 指定的数值
        /// </summary>
        public float Value
        {
            set
            {
                // Writes both children so they show the same number; the getter reads the text
                // box.
                TextBox.Value = value;
                PictBox.Value = value;
            }
            get
            {
                return TextBox.Value;
            }
        }
        /// <summary>
        /// 静音
        /// </summary>
        public bool Mute
        {
            set
            {
                BtnMute.Checked = value;
            }
            get
            {
                return BtnMute.Checked;
            }
        }
        /// <summary>
        /// 相位
        /// </summary>
        public bool Pola
        {
            set
            {
                BtnPola.Checked = value;
            }
            get
            {
                return BtnPola.Checked;
            }
        }
        protected void ChangeObj(int code, float value)
        {
            // The two checks are independent. If both children share a code, each gets updated,
            // and the event is forwarded even when the code matches neither.
            if (code == TextBox.Code)
            {
                PictBox.Value = value;
            }
            if (code == PictBox.Code)
            {
                TextBox.Value = value;
            }
            ValueChange?.Invoke(code, Chan, value);
        }
        protected void BtnMute_Click(object sender, EventArgs e)
        {
            // Reports the button's Checked state at click time as 1 or 0, under Code_mute.
            ValueChange?.Invoke(Code_mute, Chan, BtnMute.Checked ? 1:0);
        }
        protected void BtnPola_Click(object sender, EventArgs e)
        {
            ValueChange?.Invoke(Code_pola, Chan, BtnPola.Checked ? 1 : 0);
        }
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            MouseState = MouseState.Enter;
            Refresh();
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            MouseState = MouseState.None;
            Refresh();
        }
        protected override void OnClick(EventArgs e)
        {
            // Toggled before base.OnClick so Click subscribers already see the new Selected state;
            // PaintBackColor draws the highlight border from it.
            Selected = !Selected;
            base.OnClick(e);
            Refresh();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // Order matters: each later step paints over the earlier ones, so the level bar and
            // peak line end up on top of the scale.
            base.OnPaint(e);
            Graphics grap = e.Graphics;
            PaintBackColor(grap);
            PaintKeDu(grap);
            PaintColor(grap);
        }

        private void PaintOutside(Graphics grap)
        {
            Pen pen = new Pen(Color.FromArgb(118, 118, 118), 1.0f);

            int x0 = 0;
            int y0 = EnPeak1 ? PeakBtnHeight + Topdis : Topdis;
            int x1 = this.Size.Width - 1;
            int y1 = this.Size.Height - 1 - Topdis;
            grap.DrawLine(pen, x0, y0, x1, y0);
            grap.DrawLine(pen, x0, y0, x0, y1);
            grap.DrawLine(pen, x0, y1, x1, y1);
            grap.DrawLine(pen, x1, y0, x1, y1);

            if (EnPeak1)
            {
                if (PekValue >= MaxValue)
                {
                    SolidBrush b = new SolidBrush(Color.Red);
                    grap.FillRectangle(b, 0, 0, this.Size.Width - 1, PeakBtnHeight);
                }
                else
                {
                    grap.DrawRectangle(pen, 0, 0, this.Size.Width - 1, PeakBtnHeight);
                }
            }
        }
        private void PaintBackColor(Graphics grap)
        {
            // The page colour stays visible only in the corners outside the rounded panel path
            // drawn next.
            grap.FillRectangle(new SolidBrush(UserColor.DspxPageBack), this.ClientRectangle);

            int x0 = 0, y0 = 0;
            int x1 = this.ClientRectangle.Width - 1;
            int y1 = this.ClientRectangle.Height - 1;
            // d is the corner radius and d2d the arc diameter, so each corner is a quarter circle
            // with radius 8 joined to the straight edges.
            int d = 8;
            int d2d = 16;
            GraphicsPath path = new GraphicsPath();
            path.AddLine(x0 + d, y0, x1 - d, y0);//add top
            path.AddArc(x1 - d2d, y0, d2d, d2d, 270, 90);//add rt
            path.AddLine(x1, d, x1, y1 - d);//add right
            path.AddArc(x1 - d2d, y1 - d2d, d2d, d2d, 0, 90);//add rb
            path.AddLine(x1 - d, y1, d, y1);//add bottom
            path.AddArc(x0, y1 - d2d, d2d, d2d, 90, 90);//add bl
            path.AddLine(x0, y1 - d, x0, d);//add left;
            path.AddArc(x0, y0, d2d, d2d, 180, 90);//add lt
            grap.FillPath(new SolidBrush(UserColor.DspxPanlBack), path);
            grap.DrawPath(new Pen(Color.FromArgb(167, 167, 167), 1.0f), path);

            SolidBrush solid = new SolidBrush(Color.FromArgb(60, 60, 60));
            SizeF fsiz = grap.MeasureString(this.Text, this.Font);
            // Centres the control's Text under the fader column, 10 pixels above the bottom edge.
            PointF point = new PointF(PictBox.Location.X + (PictBox.Size.Width - fsiz.Width) * 0.5f, this.Height - fsiz.Height - 10);
            grap.DrawString(this.Text, this.Font, solid, point);

            if (Selected)
            {
                Pen pen = new Pen(Color.FromArgb(0,137,171),3);
                // The 3-pixel pen is centred on a rectangle inset by 1, so the highlight stays
                // inside the client area.
                Rectangle rect = new Rectangle(1,1, this.Width-3, this.Height - 3);
                grap.DrawRectangle(pen, rect);
            }
        }

        /// <summary>
        /// 绘制刻度
        /// </summary>
        private void PaintKeDu(Graphics grap)
        {
            SolidBrush backbrush = new SolidBrush(Color.FromArgb(240, 255, 255));
            SolidBrush datbrush = new SolidBrush(Color.FromArgb(187, 187, 187));
            Pen       pen     = new Pen(Color.FromArgb(136, 136, 136), 1.0f);
            if (EnPeak1)
            {
                grap.FillRectangle(datbrush, Peak1);
                grap.DrawRectangle(pen, Peak1.X, Peak1.Y, Peak1.Width - 1, Peak1.Height);    
            }
            if (EnPeak2)
            {
                grap.FillRectangle(datbrush, Peak2);
                grap.DrawRectangle(pen, Peak2.X, Peak2.Y, Peak2.Width - 1, Peak2.Height);    
            }
            if (EnLower)
            {
                grap.FillRectangle(datbrush, Lower);
                grap.DrawRectangle(pen, Lower.X, Lower.Y, Lower.Width - 1, Lower.Height);
            }
            grap.FillRectangle(datbrush, Signl);
            pen = new Pen(Color.FromArgb(208, 211, 214), 1.0f);
            // One scale line per 6 units of range below zero: MinValue -60 gives 10 lines. For
            // MinValue above -6, s0 is 0 or negative, so the loop draws nothing and never divides
            // by s0.
            int s0 = (int)(-MinValue / 6);
            for (int i = 0; i < s0; i++)
            {
                // Lines are evenly spaced from the top of Signl; with 10 lines and height 378 they
                // fall every 37.8 pixels.
                int y = Signl.Y + (Signl.Height * i) / s0;
                grap.DrawLine(pen, Signl.X, y, Signl.Right - 1, y);
                Font font = new Font("Arial", 8);
                // Labels read 0, 6, 12 and so on, counting down from the top line; MaxValue is not
                // used.
                SizeF sz = grap.MeasureString((6 * i).ToString(), font);
                PointF pf = new PointF(Signl.X + (Signl.Width - sz.Width) * 0.5f, y + 1);
                grap.DrawString((6 * i).ToString(), font, backbrush, pf);
            }
        }
        void PaintKeDu2(Graphics grap)
        {
            int X0 = 0;
            int Y0 = EnPeak1 ? PeakBtnHeight + Topdis : Topdis;
            int X1 = this.Size.Width - 1;
            int Y1 = this.Size.Height - 1 - Topdis;
            int H = Y1 - Y0;

            int i;
            float[] noms = new float[] { 1, 2, 5 };
            float range = MaxValue - MinValue;
            float step=0.1f;
            for (i = 0; i < 10; i++)
            {
                step = noms[i % 3] * (float)Math.Pow( 10.0, i / 3 - 1);
                if (H > range / step * 5)
                {
                    break;
                }
            }

            float ratio = ((float)Y0 - Y1) / ((float)MaxValue - MinValue);
            float jing = Y1 - MinValue * ratio;

            Color color = Color.FromArgb(191, 211, 191);
            Pen pen = new Pen(color, 1f);
            SolidBrush sbate = new SolidBrush(color);
            PointF P0, P1, pot;
            Font font = new Font("Arial", 8);
            int i1 =(int)( MaxValue / step),i0= (int)(MinValue / step);
            for (i = i0; i <= i1; i++)
            {
                float value = i * step;
                int y = (int)(value * ratio + jing + 0.4);
                P0 = new PointF(0, y);
                P1 = new PointF(i % 10 != 0 ? 4 : 8, y);
                if (((int)P0.Y + 0.5) > Y0 && (P0.Y + 0.5) < Y1)
                {
                    grap.DrawLine(pen, P0, P1);
                }
                if (i % 10 == 0)
                {
                    pot = new PointF(P1.X+2, P1.Y - font.Height / 2);
                    if (pot.Y > 0)
                    {
                        if (pot.Y + this.Font.Height < this.Size.Height)
                        {
                            grap.DrawString(value.ToString("F0"), font, sbate, pot);
                        }
                    }
                }
            }
        }

        private void PaintColor(Graphics grap)
        {
            int x = Signl.X, y0 = Signl.Y;
            int x1 = Signl.Width;
            // y1 is the last pixel row inside Signl, so the bar grows upward from there.
            int y1 = Signl.Bottom - 1;
            Color red = Color.FromArgb(255, 192, 25, 25);
            Color gol = Color.FromArgb(255, 152, 115, 45);
            Color col = Color.FromArgb(255, 45, 99, 45);
            // CurValue is clamped into MinValue..MaxValue, which keeps ratio between 0 and 1.
            float v = CurValue > MaxValue ? MaxValue : CurValue > MinValue ? CurValue : MinValue;
            float ratio = (v - MinValue) / (MaxValue - MinValue);
            // ry0 is the bar height in pixels. For the default layout, a level of -6 on -60..0
            // gives ratio 0.9 and (int)(377*0.9) = 339.
            int ry0 = (int)((float)(y1 - y0) * ratio);
            float[] poss = null;
            Color[] colors = null;
            // On the default -60..0 range, 0.70 and 0.85 fall at -18 and -9. Below 0.70 the bar is
            // plain green, and ratio is never a divisor there, so a zero level is fine.
            if (ratio < 0.70f)
            {
                poss = new float[] { 0, 1.0f };
                colors = new Color[] { col, col };
            }
            else if (ratio < 0.85f)
            {
                Color gc = GetColorT(col, gol, (ratio - 0.7f) / (0.15f));
                // Positions run from the bar top (0) down to its base (1). At ratio 0.8, the part
                // above the 0.70 mark is 0.1/0.8 = 0.125 of the bar, fading from a colour two
                // thirds of the way to gold into green.
                poss = new float[] { 0, (ratio - 0.7f) / ratio, 1 };
                colors = new Color[] { gc, col, col };
            }
            else
            {
                Color rc = GetColorT(gol, red, (ratio - 0.85f) / (0.15f));
                // At ratio 1.0 the stops are red at the top, gold at 0.15, green at 0.3 and green
                // to the base.
                poss = new float[] { 0, (ratio - 0.85f) / ratio, (ratio - 0.7f) / ratio, 1 };
                colors = new Color[] { rc, gol, col, col };
            }
            ColorBlend cb = new ColorBlend();
            cb.Colors = colors;
            cb.Positions = poss;
            // Height is at least 1, so even at the minimum level a one-pixel green line shows at
            // the bottom.
            Rectangle rect = new Rectangle(x, y1 + 1 - ry0, x1, ry0 < 1 ? 1 : ry0);
            // The brush rectangle starts one pixel above the fill and is never thinner than 3
            // pixels, so it is not empty when the level is at the minimum.
            LinearGradientBrush lb = new LinearGradientBrush(new Rectangle(x, y1 - ry0, x1, ry0 < 1 ? 3 : ry0 + 2),
                Color.Transparent, Color.Transparent, LinearGradientMode.Vertical);
            lb.InterpolationColors = cb;
            grap.FillRectangle(lb, rect);

            // The peak line is drawn only while the held peak is above MinValue, so an idle meter
            // shows no line.
            if (PekValue > MinValue)
            {
                Color p0 =Color.Pink;
                float v0 = MaxValue < PekValue ? MaxValue : PekValue;
                // Measured down from the top: on -60..0, a peak of -6 with y0 58 and y1 435 gives
                // 58 + (int)(0.1*377) = 95.
                ry0 = ((int)((MaxValue - v0) / (MaxValue - MinValue) * (y1 - y0))) + y0;
                rect = new Rectangle(x, ry0 - 2, x1, ry0 + 2);
                lb= new LinearGradientBrush(rect, p0,p0, LinearGradientMode.Vertical);
                grap.DrawLine(new Pen(Color.Pink, 1.5f), x, ry0, x + x1 - 1, ry0);
            }
        }
        private Color GetColorT(Color s1, Color s2, float ratio)
        {
            int a, r, g, b;
            // Each channel is interpolated linearly and truncated: ratio 0 gives s1 and ratio 1
            // gives s2. Callers pass values between 0 and 1, so the results stay valid ARGB. Green
            // (45,99,45) to gold (152,115,45) at 0.5 gives (98,107,45).
            a = (int)((s2.A - s1.A) * ratio + s1.A);
            r = (int)((s2.R - s1.R) * ratio + s1.R);
            g = (int)((s2.G - s1.G) * ratio + s1.G);
            b = (int)((s2.B - s1.B) * ratio + s1.B);
            return Color.FromArgb(a, r, g, b);
        }
        #region 组件设计器生成的代码

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary> 
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here; the fonts, brushes and pens created
            // while painting are not tracked by it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SignalDisplayX
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = false;
            this.BackColor = UserColor.DspxPanlBack;
            this.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "SignalDisplayX";
            this.MinimumSize = SignalDisplayXandFader.MinSize;
            this.Size = SignalDisplayXandFader.MinSize;
            this.ResumeLayout(false);
        }

        #endregion

        #endregion
    }

}
