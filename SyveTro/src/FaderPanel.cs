/*
 * A vertical fader whose scale is drawn into a background bitmap, with a Fader child as the handle
 * that the user drags or nudges with the Up and Down keys. SetMaxMin supplies the range, step and
 * labels, then redraws the bitmap. Handle movement is converted to a value, rounded to a multiple
 * of Step, and reported through ValueChange together with Code; the Value setter only clamps and
 * positions the handle. On resize, the handle is scaled and re-centered and the scale is redrawn.
 * Position math divides by Max - Min, so the range must be set with Max greater than Min before
 * values are used.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyveTro
{
    public class FaderPanel : UserControl
    {
        private IContainer components;
        private Fader fader;

        /// <summary>
        /// Passed back as the first argument of ValueChange, so one handler can tell panels apart.
        /// </summary>
        public int Code; //推子编码

        private float Max; //最大值
        private float Min; //最小值
        private float Step; //步长
        private float value; //当前值

        Bitmap backImag; //背景底图

        float[] ShowValue; //显示值数组
        string Unit; //单位

        string[] ShowText; //显示文本数组

        float bili = 1f;
        /// <summary>
        /// An extra multiplier applied on top of the size-derived factor in OnResize; the setter
        /// only repaints, so the handle size changes on the next resize.
        /// </summary>
        public float Bili
        {
            get { return bili; }
            set { bili = value; Refresh(); }
        }

        /// <summary>
        /// 当前值
        /// </summary>
        public float Value
        {
            get { return value; }
            set
            {
                // Clamps to [Min, Max] but does not round to Step and does not raise ValueChange.
                this.value = value;
                if (this.value > Max) this.value = Max;
                if (this.value < Min) this.value = Min;
                SetFaderLocation();
            }
        }

        public FaderPanel()
        {
            InitializeComponent();
            // Max and Min are still 0 and ShowValue is null here, so the default 41-tick scale is
            // drawn.
            ReDraw();

            fader.Show();

        }
        //设置放大系数
        protected override void OnResize(EventArgs e)
        {
            float curFamil = (float)this.Width / MinimumSize.Width;
            float curFamil2 = (float)this.Height / MinimumSize.Height;
            // Uses the smaller ratio so the handle fits both dimensions; a 160x304 panel gives 2,
            // making the handle 24x64 when Bili is 1.
            fader.Bili = (curFamil < curFamil2 ? curFamil : curFamil2) * Bili;
            // Skips positioning while no valid range has been set.
            if (Max > Min && value >= Min)
            {
                SetFaderLocation();
            }
            // Centers the handle on the groove at 15/80 of the width; at width 80 this gives 15 -
            // 6 = 9, the designer's Left.
            fader.Left = (int)(Size.Width * (15f / MinimumSize.Width)) - (fader.Width >> 1);
            ReDraw();
            Refresh();
        }

        //绘制背景画皮
        private void ReDraw()
        {
            // The previous bitmap is kept until the new one has replaced BackgroundImage, then
            // disposed at the end.
            Bitmap oldImag = backImag;
            backImag = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(backImag);
            g.Clear(BackColor);

            int x1, y;
            Pen p1 = new Pen(Color.FromArgb(240, 237, 224), 1);
            SolidBrush sb = new SolidBrush(Color.DarkGray);

            x1 = (int)(Size.Width * (15f / MinimumSize.Width));
            // The groove is 4 pixels wide, centered on x1.
            g.FillRectangle(sb, new Rectangle(x1 - 2, 0, 4, Size.Height));

            // Tick x-positions are scaled from the 80-pixel design width: long ticks start at 22,
            // short ticks at 26, and both end at 31.
            int x2 = (int)(Size.Width * (22f / MinimumSize.Width));
            int x3 = (int)(Size.Width * (26f / MinimumSize.Width));
            int x4 = (int)(Size.Width * (31f / MinimumSize.Width));

            if (ShowValue == null)
            {
                // Without ShowValue, 41 evenly spaced ticks are drawn, every fifth one long,
                // spanning the range the handle's center can reach.
                int i, h = 40;
                for (i = 0; i <= h; i++)
                {
                    x1 = i % 5 == 0 ? x2 : x3;
                    y = (fader.Height >> 1) + (Size.Height - fader.Height) * i / h;
                    g.DrawLine(p1, x1, y, x4, y);
                }
            }
            else
                for (float v = Max; v >= Min; v--)
                {
                    // Draws one tick per whole unit from Max down to Min, long at both ends and at
                    // multiples of 5; a range of 10 to -10 gives 21 ticks.
                    x1 = v == Max || v == Min || v % 5 == 0 ? x2 : x3;
                    // Max maps to half a handle height from the top and Min to half a handle
                    // height from the bottom.
                    y = (int)((fader.Height >> 1) + ((float)Max - v) / (Max - Min) * (Size.Height - fader.Height));
                    g.DrawLine(p1, x1, y, x4, y);
                }


            //绘制标值
            x1 = (int)(Size.Width * (35f / MinimumSize.Width));
            SolidBrush sb2 = new SolidBrush(Color.FromArgb(240, 237, 224));
            int i2 = 0;
            do
            {
                // These checks run before ShowValue is indexed, so a null or empty array draws
                // nothing; continue jumps to the while test, skipping values outside the range.
                if (Max <= Min || ShowValue == null || ShowValue.Length == 0)
                    break;
                if (ShowValue[i2] > Max || ShowValue[i2] < Min)
                    continue;
                // The -10 lifts the text so it sits roughly centered on its tick.
                y = (int)((fader.Height >> 1) - 10 + ((double)Max - (double)ShowValue[i2]) / (Max - Min) * (Size.Height - fader.Height));
                g.DrawString(ShowValue[i2] + Unit, Font, sb2, x1, y);
            }
            while (++i2 < ShowValue.Length);

            //绘制标值字符
            if (ShowText != null)
            {
                // The first text goes at the Max end (top) and the second at the Min end (bottom).
                x1 = (int)(Size.Width * (35f / MinimumSize.Width));
                int y1, y2;
                y1 = (fader.Height >> 1) - 10;
                y2 = Height - (fader.Height >> 1) - 10;
                g.DrawString(ShowText[0], Font, sb2, x1, y1);
                g.DrawString(ShowText[1], Font, sb2, x1, y2);
            }

            BackgroundImage = backImag;
            g.Dispose();
            p1.Dispose();
            sb.Dispose();
            sb2.Dispose();
            if (oldImag != null) oldImag.Dispose();
        }
        /// <summary>
        /// Neither overload clears the other's labels or moves the handle.
        /// </summary>
        public void SetMaxMin(float max, float min, float step, float[] value, string unit)
        {
            this.Max = max;
            this.Min = min;
            this.Step = step;
            ShowValue = value;
            Unit = unit;
            ReDraw();
        }

        public void SetMaxMin(float max, float min, float step, string smax, string smin)
        {
            this.Max = max;
            this.Min = min;
            this.Step = step;
            ShowText = new string[2] { smax, smin };
            ReDraw();
        }
        //设置推子位置
        private void SetFaderLocation()
        {
            // The fraction is 0 at Max and 1 at Min; with range 10 to 0, Value 7.5, height 152 and
            // handle 32, this gives 0.25 and Top = 30.
            float bl = (Max - Value) / (Max - Min);
            fader.Top = (int)((Height - fader.Height) * bl + 0.5f);
        }

        public delegate void ValueChangeDelegate(int code, float value);
        /// <summary>
        /// 值更改委托
        /// </summary>
        public ValueChangeDelegate ValueChange;

        private void fader_KeyDown(object sender, KeyEventArgs e)
        {
            int y = -100;
            switch (e.KeyCode)
            {
                case Keys.Up:
                    // Each key press moves the handle one pixel.
                    y = fader.Top - 1;
                    break;
                case Keys.Down:
                    y = fader.Top + 1;
                    break;
                default:
                    return;
            }

            // Keeps the handle inside the panel.
            if (y < 0) y = 0;
            if (y > Height - fader.Height) y = Height - fader.Height;

            fader.Top = y;

            // Inverse of SetFaderLocation; the handle stays at its pixel position and only value
            // is snapped.
            value = Max - (float)y / (Height - fader.Height) * (Max - Min);
            // Rounds half away from zero to a whole number of steps; 7.3 with step 0.5 gives 15.1,
            // then 15, then 7.5.
            int i = (int)(value / Step + (value > 0f ? 0.5f : -0.5f));
            value = Step * i;
            if (ValueChange != null)
                ValueChange(Code, value);
            // Marks the arrow key as consumed so it is not processed further.
            e.Handled = true;
        }

        /// <summary>
        /// Drag state: pointY is the press point in handle coordinates, and enMove holds while the
        /// button is down.
        /// </summary>
        int faderY, pointY;
        bool enMove;
        private void fader_MouseDown(object sender, MouseEventArgs e)
        {
            faderY = fader.Top;
            pointY = e.Y;
            enMove = true;
        }

        private void fader_MouseUp(object sender, MouseEventArgs e)
        {
            enMove = false;
        }

        private void fader_MouseMove(object sender, MouseEventArgs e)
        {
            if (!enMove) return;
            //移动推子
            int y = fader.Top + e.Y - pointY;

            if (y < 0) y = 0;
            if (y > Height - fader.Height) y = Height - fader.Height;

            fader.Top = y;

            //推子位置转换为值
            value = Max - (float)y / (Height - fader.Height) * (Max - Min);
            //按步长进行取整
            int i = (int)(value / Step + (value > 0f ? 0.5f : -0.5f));
            value = Step * i;
            if (ValueChange != null)
                ValueChange(Code, value);
        }//鼠标移动事件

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
            this.fader = new Fader();
            this.SuspendLayout();

            this.fader.Location = new Point(9, 120);
            this.fader.Margin = new Padding(0);
            this.fader.MinimumSize = new Size(12, 32);
            this.fader.Name = "fader";
            this.fader.Size = new Size(12, 32);
            this.fader.TabIndex = 0;
            this.fader.KeyDown += new KeyEventHandler(this.fader_KeyDown);
            this.fader.MouseDown += new MouseEventHandler(this.fader_MouseDown);
            this.fader.MouseMove += new MouseEventHandler(this.fader_MouseMove);
            this.fader.MouseUp += new MouseEventHandler(this.fader_MouseUp);
            this.AutoScaleDimensions = new SizeF(7F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.fader);
            this.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.ForeColor = Color.LightGray;
            this.MinimumSize = new Size(80, 152);
            this.Name = "FaderPanel";
            this.Size = new Size(80, 152);
            this.ResumeLayout(false);

        }
    }
}
