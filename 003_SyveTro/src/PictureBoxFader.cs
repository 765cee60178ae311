/*
 * A vertical fader drawn on a PictureBox. It has a ruler with ticks and labels, a centre track,
 * and a gradient knob that the user drags with the left mouse button or nudges with the Up and
 * Down keys. ChangeSub turns the control size into a layout: knob size, track, tick columns and
 * label column. CreatFader renders the knob bitmap. ReDraw composes a cached ruler bitmap as
 * BackgroundImage and a transparent knob layer as Image. SetFaderLocation maps the value to
 * Fader.Y, while the mouse and key handlers map Fader.Y back to a value rounded to Step and report
 * it through ValueChange together with Code.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace SyveTro
{
    public class PictureBoxFader : PictureBox
    {
        #region 数据定义
        /// <summary>
        /// Callback signature: receives the control's Code and the new value after a user-driven
        /// change.
        /// </summary>
        public delegate void ValueChangeDelegate(int code, float value);
        /// <summary>
        /// Invoked only from the drag and key handlers; the Value setter never raises it.
        /// </summary>
        public ValueChangeDelegate ValueChange;
        //背景
        private Bitmap BackImage;
        //中间
        private Bitmap MidlImage;
        //滑子
        private Bitmap FaderImage;
        //滑子位置大小
        private Rectangle Fader;

        /// <summary>
        /// Passed back unchanged as the first argument of ValueChange, so one handler can tell
        /// several faders apart.
        /// </summary>
        public int Code;
        #region 滑动尺标尺参数
        //滑竿图和左右标尺位置
        protected int ColX;
        /// <summary>
        /// Ruler columns set by ChangeSub. Ticks end at LinX3, long ticks start at LinX1, short
        /// ones start at LinX2, and StrX is where label text begins.
        /// </summary>
        protected int LinX1;
        protected int LinX2;
        protected int LinX3;
        protected int StrX;
        protected bool suc;
        #endregion
        #region 滑动尺数值
        //最大值和最小值
        public float Max;
        /// <summary>
        /// The value range. SetFaderLocation and the drag mapping divide by Max - Min, and
        /// ChangeSub only places the knob when Max &gt; Min.
        /// </summary>
        public float Min;
        //调节粒度
        public float Step;
        //上一个数值
        private float value;
        /// <summary>
        /// Values printed as labels beside the ruler, with Unit appended. When set, the ruler
        /// switches to one tick per whole unit.
        /// </summary>
        private float[] ShowValue;
        /// <summary>
        /// Two fixed labels for the top and bottom of the track, set by the second SetMaxMin
        /// overload.
        /// </summary>
        private string[] ShowText;
        private string Unit;
        #endregion

        /// <summary>
        /// Extra scale factor applied on top of the size ratio in ChangeSub. 110/93 is integer
        /// division, so it starts as 1.
        /// </summary>
        private float bili =(110/93);
        /// <summary>
        /// Setting it re-runs the layout but does not repaint; ReDraw is needed to show the change.
        /// </summary>
        public float Bili
        {
            get { return bili; }
            set
            {
                bili = value; ChangeSub();
            }
        }
        #region 滑块移动参数
        //移动标记
        protected bool Moving = false;
        //光标起点
        protected int PointStar;
        //图形起点
        protected int FaderY;
        #endregion
        private IContainer components;
        #endregion
        /// <summary>
        /// InitializeComponent must run first: it sets MinimumSize, which ChangeSub needs to be
        /// non-zero, plus the default range -40..6 with Step 0.1. TabStop lets the fader receive
        /// keyboard focus.
        /// </summary>
        public PictureBoxFader()
        {
            InitializeComponent();
            this.TabStop = true;
            ChangeSub();
            this.Refresh();
        }
        /// <summary>
        /// 大小改变调整参数
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            // Layout is recomputed on every resize. Repainting through ReDraw happens only once
            // the cached bitmap mode is in use.
            base.OnResize(e);
            ChangeSub();
            if (BackImage != null)
            {
                ReDraw();
            }
        }
        /// <summary>
        /// Derives the whole layout from the smaller of the width and height ratios to MinimumSize,
        /// so the knob keeps its proportions. Example: 160x304 against 80x152 gives bc = 2, a 24x64
        /// knob, an 18 px ruler, and knob tops ranging from 0 to 240.
        /// </summary>
        protected void ChangeSub()
        {
            // Without a minimum size there is no reference to scale against, so the layout is left
            // unchanged.
            if (this.MinimumSize.Width == 0 || this.MinimumSize.Height == 0)
            {
                return;
            }
            float bcx = (float)this.Width / (float)this.MinimumSize.Width;
            float bcy = (float)this.Height / (float)this.MinimumSize.Height;
            float bc = (bcx < bcy ? bcx : bcy) * Bili;
            //滑块大小起始位置
            this.Fader.Width = (int)(12 * bc + 0.5);
            this.Fader.Height = (int)(32 * bc + 0.5);
            int Par = (int)(9 * bc);
            //文字占宽度估计
            SizeF Str = this.CreateGraphics().MeasureString("00000", this.Font);
            //内部图形宽位置
            int PicW = (int)(this.Fader.Width + 2 + Par + 2 + Str.Width);

            int wx = (this.Width - PicW) >> 1;//居中
            //滑块位置
            this.Fader.X = wx;
            //中间条位置
            ColX = this.Fader.X + (this.Fader.Width >> 1) - 2;
            //标尺左侧起始位置
            LinX1 = wx + this.Fader.Width + 2;
            // Short ticks start 4*bc px right of LinX1, so they are shorter than long ones, which
            // start at LinX1.
            LinX3 = LinX1 + Par;
            LinX2 = LinX1 + ((int)(4 * bc));
            StrX = LinX3 + 2;
            // The knob bitmap is rebuilt only when its size has changed.
            CreatFader();
            // Skipped until a valid range exists, because SetFaderLocation divides by Max - Min.
            if (Max > Min && value >= Min)
            {
                SetFaderLocation();
            }
        }
        /// <summary>
        /// 控件绘制
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            // BackImage stays null until ReDraw is first called, and until then ruler and knob are
            // painted directly on each paint. Afterwards the control shows the bitmaps that ReDraw
            // installed as BackgroundImage and Image.
            if (BackImage == null)
            {
                Graphics graph = pe.Graphics;
                DrawBack(graph);
                DrawFader(graph);
            }
        }


        /// <summary>
        /// Clamps to [Min, Max], moves the knob to match, and repaints if bitmap mode is active.
        /// After a drag, reading it returns the Step-rounded value the drag produced.
        /// </summary>
        public float Value
        {
            get { return value; }
            set
            {
                if (value > Max)
                {
                    value = Max;
                }
                if (value < Min)
                {
                    value = Min;
                }
                this.value = value;
                //数值改变调整滑块位置
                SetFaderLocation();
                if (BackImage != null)
                {
                    ReDraw();
                }
            }
        }
        /// <summary>
        /// 设置最大最小值
        /// </summary>
        /// <param name="max"></param>
        /// <param name="min"></param>
        /// <param name="step"></param>
        /// <param name="value"></param>
        public void SetMaxMin(float max, float min, float step, float[] value, string unit)
        {
            // Only stores the settings and does not lay out or repaint. The ruler cached by ReDraw
            // is rebuilt only when the control size changes.
            Max = max;
            Min = min;
            Step = step;
            ShowValue = value;
            Unit = unit;
        }
        /// <summary>
        /// Uses fixed text at the two ends. ShowValue is left as it was, so labels from the other
        /// overload still draw.
        /// </summary>
        public void SetMaxMin(float max, float min, float step, string smax, string smin)
        {
            Max = max;
            Min = min;
            Step = step;
            ShowText = new string[] { smax, smin };
        }
        /// <summary>
        /// 设置滑块位置
        /// </summary>
        private void SetFaderLocation()
        {
            // hb is the share of the range lying above the value: Max puts the knob top at 0, and
            // Min puts it at Height - Fader.Height. With range -40..6 and 120 px of travel, value
            // -17 gives hb = 0.5 and Fader.Y = 60.
            float hb = (Max - Value) / (Max - Min);
            Fader.Y = (int)((this.Height - this.Fader.Height) * hb + 0.5f);
        }

        //绘制控件背景
        protected void DrawBack(Graphics backGrap)
        {
            // The track spans from half a knob height below the top to half a knob height above
            // the bottom, so each tick lines up with the knob's centre line when the knob sits at
            // that value.
            Pen pen = new Pen(Color.FromArgb(240, 237, 224), 1.0f);

            SolidBrush brush1 = new SolidBrush(Color.DarkGray);
            // A 4 px track centred under the knob.
            backGrap.FillRectangle(brush1, new Rectangle(ColX, 0, 4, this.Size.Height));
            //刻度
            if (ShowValue == null)
            {
                // Default ruler: 40 equal divisions, with every fifth tick drawn long from LinX1.
                int AxisY = 40;
                for (int i = 0; i <= AxisY; i++)
                {
                    int hPos = i % 5 == 0 ? LinX1 : LinX2;
                    int wPos = (this.Fader.Height >> 1) + (this.Size.Height - this.Fader.Height) * i / AxisY;
                    backGrap.DrawLine(pen, hPos, wPos, LinX3, wPos);
                }
            }
            else
            {
                // With label values set, one tick is drawn per whole unit from Max down to Min.
                // Max, Min and multiples of 5 get long ticks; with -40..6 that is 47 ticks.
                for (float j = Max; j >= Min; j--)
                {
                    int hPos = j == Max || j == Min || j % 5 == 0 ? LinX1 : LinX2;
                    int wPos = (int)((this.Fader.Height >> 1) + ((float)Max - j) / (Max - Min) * (this.Size.Height - this.Fader.Height));
                    backGrap.DrawLine(pen, hPos, wPos, LinX3, wPos);
                }
            }

            SolidBrush brush = new SolidBrush(Color.FromArgb(240, 237, 224));
            int i1 = 0;

            // Labels outside [Min, Max] are skipped. The -10 lifts each label so its text sits
            // around its tick line.
            if (Max > Min && ShowValue != null)
            {
                do
                {
                    if ((ShowValue[i1] > Max) || (ShowValue[i1] < Min))
                    {
                        i1++;
                        continue;
                    }
                    int wPos = (int)(((this.Fader.Height >> 1) - 10) + ((double)Max - ShowValue[i1]) / (Max - Min) * (this.Size.Height - this.Fader.Height));
                    backGrap.DrawString(ShowValue[i1].ToString() + Unit, Font, brush, StrX, wPos);
                    i1++;
                }
                while (i1 < ShowValue.Length);
            }
            if (ShowText != null)
            {
                // ShowText[0] goes at the Max end at the top, and ShowText[1] at the Min end at
                // the bottom.
                int wPos1 = (this.Fader.Height >> 1) - 10;
                int wPos2 = this.Height - (this.Fader.Height >> 1) - 10;
                backGrap.DrawString(ShowText[0], Font, brush, StrX, wPos1);
                backGrap.DrawString(ShowText[1], Font, brush, StrX, wPos2);
            }


        }
        //绘制滑块
        protected void CreatFader()
        {
            // Reuses the existing knob bitmap while its size is unchanged.
            if (FaderImage != null && FaderImage.Size == this.Fader.Size)
            {
                return;
            }
            FaderImage = new Bitmap(this.Fader.Width, this.Fader.Height);
            Graphics MidGrap = Graphics.FromImage(FaderImage);
            MidGrap.SmoothingMode = SmoothingMode.HighSpeed;
            MidGrap.Clear(Color.Transparent);
            //背景
            Color c1 = Color.FromArgb(59, 73, 100);
            Color c2 = Color.FromArgb(118, 132, 159);
            Color c3 = Color.FromArgb(197, 211, 238);
            Color c4 = Color.FromArgb(128, 142, 169);
            Color c5 = Color.FromArgb(45, 59, 86);
            Color c6 = Color.FromArgb(123, 134, 154);
            Color c7 = Color.FromArgb(204, 218, 245);
            Color c8 = Color.FromArgb(112, 126, 153);
            Color c9 = Color.FromArgb(31, 45, 71);
            Color c10 = Color.FromArgb(31, 45, 71);
            // Gradient stop positions as fractions of the knob height, paired one-to-one with the
            // ten colours. The first is 0 and the last 1, as ColorBlend requires.
            float d1 = 0 / 12;
            float d2 = 1 / 12f;
            float d3 = 1.6f / 12f;
            float d4 = 2 / 12f;
            float d5 = 3.2f / 12f;
            float d6 = 6 / 12f;
            float d7 = 10 / 12f;
            float d8 = 10.8f / 12f;
            float d9 = 11.6f / 12f;
            float dA = 12 / 12f;
            float[] vector = { d1, d2, d3, d4, d5, d6, d7, d8, d9, dA };
            Color[] color = { c1, c2, c3, c4, c5, c6, c7, c8, c9, c10 };

            ColorBlend myBlend = new ColorBlend();
            myBlend.Colors = color;
            myBlend.Positions = vector;
            // Inset by 1 px on each side, leaving a transparent border around the knob.
            Rectangle rectangle = new Rectangle(1, 1, this.Fader.Width - 2, this.Fader.Height - 2);
            LinearGradientBrush linear = new LinearGradientBrush(new Rectangle(1, 1, this.Fader.Width - 2, this.Fader.Height - 2),
                                                                  Color.Transparent,
                                                                  Color.Transparent,
                                                                  LinearGradientMode.Vertical);
            linear.InterpolationColors = myBlend;

            MidGrap.FillRectangle(linear, rectangle);
            linear.Dispose();
            //滑块中线
            int xCenter1 = 2;
            int xCenter2 = this.Fader.Width - 3;
            // Two white lines at half height mark the knob's centre, the point that lines up with
            // the ruler ticks.
            int yCenter = this.Fader.Height >> 1;
            Pen pen = new Pen(Color.White, 1.0f);
            MidGrap.DrawLine(pen, xCenter1, yCenter, xCenter2, yCenter);
            MidGrap.DrawLine(pen, xCenter1, yCenter + 1, xCenter2, yCenter + 1);

            pen.Dispose();
        }
        //滑块绘制
        protected void DrawFader(Graphics mideGrap)
        {
            // Nothing is drawn before CreatFader has produced a knob bitmap.
            if (FaderImage == null)
            {
                return;
            }
            mideGrap.DrawImage(FaderImage, this.Fader);
        }
        /// <summary>
        /// 重绘控件
        /// </summary>
        public void ReDraw()
        {
            // Builds two layers. The ruler is drawn once into BackImage and kept until the size
            // changes. MidlImage is a transparent layer holding only the knob, cleared and redrawn
            // on every call. Range or label changes therefore reach the ruler only after a resize.
            bool IsBackDraw = false;
            //检查图像
            if (BackImage == null || BackImage.Size != this.Size)
            {
                BackImage = new Bitmap(this.Width, this.Height);
                IsBackDraw = true;
            }

            if (IsBackDraw)
            {
                IsBackDraw = false;
                Graphics backGrap = Graphics.FromImage(BackImage);
                backGrap.SmoothingMode = SmoothingMode.HighSpeed;
                backGrap.Clear(this.BackColor);
                DrawBack(backGrap);
            }
            // The new bitmap is swapped in before the old one is disposed, and only when they
            // differ, so the image in use is never disposed.
            if (this.BackgroundImage != BackImage)
            {
                Image temp = this.BackgroundImage;
                this.BackgroundImage = BackImage;
                if (temp != null)
                {
                    temp.Dispose(); temp = null;
                }
            }

            if (MidlImage == null || MidlImage.Size != this.Size)
            {
                MidlImage = new Bitmap(this.Width, this.Height);
            }
            // The knob layer is rebuilt on every call, so moving the knob costs one clear and one
            // DrawImage.
            Graphics mideGrap = Graphics.FromImage(MidlImage);
            mideGrap.SmoothingMode = SmoothingMode.HighSpeed;
            mideGrap.Clear(Color.Transparent);
            DrawFader(mideGrap);
            mideGrap.Dispose();
            if (this.Image != MidlImage)
            {
                Image temp = this.Image;
                this.Image = MidlImage;
                if (temp != null)
                {
                    temp.Dispose(); temp = null;
                }
            }
            // Refresh repaints immediately instead of waiting for the next paint message.
            this.Refresh();
        }
        /// <summary>
        /// 控制滑块移动
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A drag starts only on a left press inside the knob. PointStar and FaderY record
            // where the cursor and knob were, so OnMouseMove can apply the cursor's offset.
            Moving = false;

            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            PointStar = e.Y;
            if (this.Fader.Contains(e.Location))
            {
                Moving = true;
                FaderY = this.Fader.Y;
                // Taking focus lets the arrow keys adjust this fader after it has been clicked.
                this.Focus();
                this.Select();
            }
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!Moving)
            {
                return;
            }
            // New knob top is the start position plus the cursor movement, clamped to the travel
            // 0..Height - Fader.Height.
            int fy = FaderY + e.Y - PointStar;
            if (fy < 0)
            {
                fy = 0;
            }
            if (fy > this.Height - this.Fader.Height)
            {
                fy = this.Height - this.Fader.Height;
            }
            if (this.Fader.Y != fy)
            {
                this.Fader.Y = fy;
                this.ReDraw();
            }
            // Inverse of SetFaderLocation, then rounded to the nearest multiple of Step with
            // halves away from zero. With range -40..6, travel 120 and fy = 30: 6 - 0.25*46 =
            // -5.5, divided by 0.1 gives -55, -55.5 truncates to -55, and the result is -5.5.
            float fValue = Max - (float)fy / (float)(this.Height - this.Fader.Height) * (Max - Min);

            int subF = (int)(fValue / Step + (fValue > 0 ? 0.5f : -0.5f));
            fValue = Step * subF;
            // The field is set directly, so the knob stays where the cursor put it rather than
            // snapping to Step. The event fires only when the rounded value changes.
            if (value != fValue)
            {
                value = fValue;
                if (ValueChange != null)
                {
                    ValueChange(Code, fValue);
                }
            }
        }
        protected override void OnMouseClick(MouseEventArgs e)
        {
            // Both a click and a button release end the drag.
            Moving = false;
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            Moving = false;
        }
        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            // Every key is marked handled. Up and Down move the knob one pixel, and other keys
            // leave it in place. The value is then recomputed and rounded as in OnMouseMove, and
            // the event fires only if the result differs.
            e.Handled = true;
            int fy = this.Fader.Y;
            switch (e.KeyCode)
            {
                case Keys.Up:
                    fy--; break;
                case Keys.Down:
                    fy++; break;
            }
            if (fy < 0)
            {
                fy = 0;
            }
            if (fy > this.Height - this.Fader.Height)
            {
                fy = this.Height - this.Fader.Height;
            }
            if (this.Fader.Y != fy)
            {
                this.Fader.Y = fy;
                this.ReDraw();
            }
            float fValue = Max - (float)fy / (float)(this.Height - this.Fader.Height) * (Max - Min);

            int subF = (int)(fValue / Step + (fValue > 0 ? 0.5f : -0.5f));
            fValue = Step * subF;
            if (value != fValue)
            {
                value = fValue;
                if (ValueChange != null)
                {
                    ValueChange(Code, fValue);
                }
            }
        }
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            // Claims the arrow keys as input keys so they reach OnKeyDown instead of moving focus.
            // Left and Right are claimed as well, and OnKeyDown leaves the knob in place for them.
            if (e.KeyCode == Keys.Up)
            {
                e.IsInputKey = true;
            }
            if (e.KeyCode == Keys.Down)
            {
                e.IsInputKey = true;
            }
            if (e.KeyCode == Keys.Left)
            {
                e.IsInputKey = true;
            }
            if (e.KeyCode == Keys.Right)
            {
                e.IsInputKey = true;
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Defaults: the 80x152 minimum size is the reference ChangeSub scales against, the range
        /// is -40..6 with Step 0.1, and the knob is 12x32, matching bc = 1.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            this.SuspendLayout();
            this.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.ForeColor = Color.LightGray;
            this.MinimumSize = new Size(80, 152);
            Max = 6f;
            Min = -40f;
            Step = 0.1f;
            this.Fader = new Rectangle(9, 120, 12, 32);
            this.ResumeLayout(false);
        }
    }
}
