/*
 * A vertical slider that maps a float between Min and Max to the vertical position of a FaderX
 * thumb, with Max at the top. It paints in two cached layers: the groove is shown as
 * BackgroundImage and the thumb, drawn on a transparent bitmap, as Image. ReDraw rebuilds a layer
 * when it is flagged or resized. Mouse drags, Ctrl fine-drags and Up/Down keys change the value,
 * snap it to Step and report it through ValueChange with Code. Assigning Value from code only
 * moves and repaints the thumb.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SyveTro
{
    public class PictureBoxFaderX : PictureBox
    {
        /// <summary>
        /// Receives Code and the snapped new value after a drag or arrow key changes it; assigning
        /// Value does not call it.
        /// </summary>
        public delegate void ValueChangeDelegate(int code, float value);
        public ValueChangeDelegate ValueChange;

        /// <summary>
        /// Cached groove layer; once it exists, OnPaint leaves drawing to the base class.
        /// </summary>
        private Bitmap BackImage = null;
        private Bitmap MiddImage = null;

        private FaderX Fader;
        public int Code { get; set; }

        protected int ColX; //中心

        protected int LinX1;
        protected int LinX2;
        protected int LinX3;

        protected int StrX;

        protected bool suc;

        public float Max;
        public float Min;
        public float Step;

        private float value;
        /// <summary>
        /// Forces ReDraw to rebuild the groove or thumb layer even when the size is unchanged.
        /// </summary>
        private bool enReDrawBack;
        private bool enReDrawMidd;

        public PictureBoxFaderX()
        {
            // TabStop lets the control take focus so key events reach it; ChangeSub needs the
            // Fader and MinimumSize that InitializeComponent sets.
            InitializeComponent();
            this.TabStop = true;
            ChangeSub();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.ChangeSub();
            ReDraw();
        }

        //尺寸改变后重新安置各格栅位置
        protected void ChangeSub()
        {
            // Layout is skipped until MinimumSize is set; Fader is created just before that, so it
            // exists whenever the rest runs.
            if (MinimumSize.Width == 0 || MinimumSize.Height == 0) return;

            // Groove and thumb are centred on ColX; a 54 px width gives ColX 27.
            ColX = Width >> 1;
            Fader.X = ColX - (Fader.Width >> 1);
            // Positioning needs a non-empty range because SetFaderLocation divides by Max - Min.
            if (Max > Min && value >= Min)
                SetFaderLocation();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            // After ReDraw has built the cached layers, the base class paints BackgroundImage and
            // Image; the direct draw covers only the time before that.
            if (BackImage != null) return;
            Graphics g = pe.Graphics;
            DrawBack(g);
            Fader.Draw(g);
        }

        public float Value
        {
            get { return value; }
            set 
            {
                // Out-of-range values are clamped rather than rejected, and no ValueChange is
                // raised here.
                if (value > Max) value = Max;
                if (value < Min) value = Min;
                this.value = value;
                SetFaderLocation();
                enReDrawMidd = true;
                ReDraw();
            }
        }

        public void SetMaxMin(float max, float min, float step)
        {
            this.Max = max;
            this.Min = min;
            this.Step = step;
            // Only flags the groove; nothing is repositioned or repainted until the next ReDraw.
            enReDrawBack = true;
        }

        private void SetFaderLocation()
        {
            // p is 0 at Max and 1 at Min. With Max 6, Min -40 and 100 px of travel, value -17
            // gives p 0.5 and Y 50.
            float p = (Max - Value) / (Max - Min);
            Fader.Y = (int)((Height - Fader.Height) * p + 0.5f);
        }

        protected void DrawBack(Graphics backGrap)
        {
            backGrap.SmoothingMode = SmoothingMode.HighSpeed;
            backGrap.Clear(this.BackColor);
            //槽
            int w = 8;
            // The groove is 8 px wide, runs from 20 px below the top to 20 px above the bottom,
            // and is shaded left to right.
            int y1 = 20;
            int y2 = Size.Height - 20;
            Color cl = Color.FromArgb(181, 181, 181);
            Color cm = Color.FromArgb(211,211,211);
            float[] Positions = { 0.0f, 1.0f };
            Color[] Colors = { cl, cm };
            ColorBlend cb = new ColorBlend();
            cb.Colors = Colors;
            cb.Positions = Positions;
            Rectangle rc = new Rectangle(ColX - w / 2, y1, w, y2 - y1);
            LinearGradientBrush bg = new LinearGradientBrush(new Rectangle(ColX - w / 2, y1, w, y2 - y1)
                , Color.Transparent, Color.Transparent, LinearGradientMode.Horizontal); 
            bg.InterpolationColors = cb;
            backGrap.FillRectangle(bg, rc);
            // Start 180 with sweep 180 fills the upper half of a circle to round the top end; 0
            // with 180 rounds the bottom end.
            rc = new Rectangle(ColX - w / 2, y1 - w / 2, w, w);
            backGrap.FillPie(bg, rc, 180, 180);
            rc = new Rectangle(ColX - w / 2, y2 - w / 2, w, w);
            backGrap.FillPie(bg, rc, 0, 180);
            Color cl2 = Color.FromArgb(173, 173, 173); 
            Color cm2 = Color.FromArgb(191, 191, 191);
            // Light and dark edge lines run along both sides of the groove; Height - y1 equals y2.
            backGrap.DrawLine(new Pen(cl2), ColX - w / 2, y1, ColX - w / 2, this.Size.Height - y1);
            backGrap.DrawLine(new Pen(cm2), ColX + w / 2, y1, ColX + w / 2, this.Size.Height - y1);
        }

        private void DrawArrow(Graphics graphics, Point start, Point end, int arrowSize)
        {
            Pen pen = new Pen(Color.Black, 2);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // Draw the line
            graphics.DrawLine(pen, start, end);
            // Calculate the angle of the line
            double angle = Math.Atan2(end.Y - start.Y, end.X - start.X);
            // Draw the arrowhead
            Point arrowStart = end;
            Point arrowEnd1 = new Point((int)(arrowStart.X - arrowSize * Math.Sin(angle - Math.PI / 6)),
                                        (int)(arrowStart.Y - arrowSize * Math.Cos(angle - Math.PI / 6)));
            Point arrowEnd2 = new Point((int)(arrowStart.X - arrowSize * Math.Sin(angle + Math.PI / 6)),
                                        (int)(arrowStart.Y - arrowSize * Math.Cos(angle + Math.PI / 6)));
            graphics.DrawLine(pen, arrowStart, arrowEnd1);
            graphics.DrawLine(pen, arrowStart, arrowEnd2);
        }

        public void ReDraw()
        {
            // Each layer is rebuilt only when it is missing, resized or flagged, and the bitmap it
            // replaces is disposed.
            if (BackImage == null || BackImage.Size != this.Size || enReDrawBack)
            {
                enReDrawBack = false;
                BackImage = new Bitmap(this.Width, this.Height);
                Graphics g = Graphics.FromImage(BackImage);
                DrawBack(g);
                g.Dispose();
                BackgroundImage?.Dispose();
                this.BackgroundImage = BackImage;
            }


            if (MiddImage == null || MiddImage.Size != this.Size || enReDrawMidd)
            {
                enReDrawMidd = false;
                MiddImage = new Bitmap(this.Width, this.Height);
                Graphics g = Graphics.FromImage(MiddImage);
                g.SmoothingMode = SmoothingMode.HighSpeed;
                // Clearing to transparent lets the groove in BackgroundImage show around the
                // thumb.
                g.Clear(Color.Transparent);
                Fader.Draw(g);
                g.Dispose();
                Image?.Dispose();
                Image = MiddImage;
            }

            this.Refresh();
        }

        /// <summary>
        /// Drag state: Moving holds during a left-button drag on the thumb, and CtrlDown selects
        /// fine mode. CursorY, FadrY, DownY and DownV are the screen cursor Y, thumb Y, client Y
        /// and value that the drag is measured from.
        /// </summary>
        protected bool Moving;
        protected bool CtrlDown;
        protected bool CursorHide;
        protected int CursorY;
        protected int FadrY;
        protected int DownY;
        protected float DownV;

        protected override void OnMouseEnter(EventArgs e)
        {
            Fader.FaderState1 = MouseState.Enter;
            // Hover states only change how Fader draws, so only the thumb layer is rebuilt.
            enReDrawMidd = true;
            ReDraw();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Leaving the control drops fine mode even if Ctrl is still held.
            CtrlDown = false;
            Fader.FaderState1 = MouseState.None;
            enReDrawMidd = true;
            ReDraw();
        }
         
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Moving = false;
            if (e.Button != MouseButtons.Left) return;
            // Only a left press on the thumb starts a drag; presses elsewhere on the track leave
            // the value unchanged.
            if (Fader.Rectangle.Contains(e.Location))
            {
                Moving = true;
                CursorY = Cursor.Position.Y;
                FadrY = Fader.Y;
                DownY = e.Y;
                DownV = value;
                // Focus routes later Ctrl and arrow key events to this control.
                this.Focus();
                // Holding Ctrl at the press starts the drag in fine mode, with the cursor hidden
                // until mouse up or Ctrl release.
                CtrlDown = (ModifierKeys & Keys.Control) == Keys.Control;
                if (CtrlDown)
                {
                    CursorHide = true;
                    Cursor.Hide();
                }
                Console.WriteLine($"OnMouseDown CursorHide={CursorHide}");
                Fader.FaderState1 = MouseState.Down;
                enReDrawMidd = true;
                ReDraw();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!Moving) return;
            float v; 
            if (!CtrlDown)
            {
                // Coarse mode integer-divides the pixel offset by 10, so the value moves one Step
                // per 10 px; a 25 px drag down gives DownV - 2 × Step.
                v = DownV - (e.Y - DownY) / 10 * Step;
            }
            else
            {
                // Fine mode scales by range per pixel of travel divided by 5, so 5 px of cursor
                // movement equals 1 px of thumb travel.
                v = DownV - (e.Y - DownY) / 5f / (this.Height - this.Fader.Height) * (Max - Min);
            }
            // Snaps to a multiple of Step, rounding half away from zero: -3.26 with Step 0.1 gives
            // (int)(-33.1) = -33, so -3.3.
            if (v >= 0)
            {
                v = ((int)(v / Step + 0.5f)) * Step;
            }
            else
            {
                v = ((int)(v / Step - 0.5f)) * Step;
            }
            if (v > Max) v = Max;
            if (v < Min) v = Min;
            // An unchanged snapped value causes no redraw and no callback.
            if (value == v) return;
            value = v;
            SetFaderLocation();
            if (CtrlDown)
            {
                // Fine mode rebases the reference to the new thumb position and moves the hidden
                // cursor by the thumb's shift, keeping the pointer with the thumb.
                DownV = v;
                CursorY += this.Fader.Y - FadrY;
                DownY += this.Fader.Y - FadrY;
                FadrY = this.Fader.Y;
                Cursor.Position = new System.Drawing.Point(Cursor.Position.X, CursorY);
            }
            this.Fader.FaderState1 = MouseState.Move;
            enReDrawBack = true;
            enReDrawMidd = true;
            ReDraw();
            ValueChange?.Invoke(Code,v);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            Moving = false;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            Moving = false;
            // The thumb shows hover only if the button is released over it.
            Fader.FaderState1 = Fader.Rectangle.Contains(e.Location) ? MouseState.Hover : MouseState.None;
            enReDrawMidd = true;
            if (CursorHide)
            {
                CursorHide = false;
                Cursor.Show();
            }
            Console.WriteLine($"OnMouseUp CursorHide={CursorHide}");
            ReDraw();
        }

        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            // Without IsInputKey, arrow keys would be used for focus navigation and never reach
            // OnKeyDown.
            if (e.KeyCode == Keys.Up) e.IsInputKey = true;
            if (e.KeyCode == Keys.Down) e.IsInputKey = true;
            if (e.KeyCode == Keys.Left) e.IsInputKey = true;
            if (e.KeyCode == Keys.Right) e.IsInputKey = true;
            if (e.KeyCode == Keys.ShiftKey) e.IsInputKey = true;
            if (e.KeyCode == Keys.ControlKey) e.IsInputKey = true;
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            e.Handled = true;
            switch (e.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                    // An arrow key moves the thumb one pixel, clamped to 0 .. Height -
                    // Fader.Height, and the value is then derived from that pixel.
                    int y = Fader.Y;
                    if (e.KeyCode == Keys.Up) y -= 1;
                    if (e.KeyCode == Keys.Down) y += 1;
                    if (y < 0) y = 0;
                    if (y > this.Height - this.Fader.Height) y = this.Height - this.Fader.Height;
                    if (Fader.Y != y)
                    {
                        Fader.Y = y;
                        enReDrawMidd = true;
                        ReDraw();
                    }
                    // Inverse of SetFaderLocation, snapped to Step: with Max 6, Min -40 and 100 px
                    // of travel, y 50 gives -17 and n -170.
                    float v = Max - (float)y / (this.Height - this.Fader.Height) * (Max - Min);
                    int n = (int)(v / Step + (v > 0 ? 0.5f : -0.5f));
                    v = Step * n;
                    // The thumb keeps its pixel position instead of being re-placed from the
                    // snapped value.
                    if (value != v)
                    {
                        value = v;
                        ValueChange?.Invoke(Code, v);
                    }
                    break;
                case Keys.ControlKey :
                    e.Handled = true;
                    // The guard ignores key auto-repeat. During a drag, the reference is rebased
                    // to the current cursor and value, so switching to fine mode causes no jump.
                    if (!CtrlDown)
                    {
                        CtrlDown = true;
                        if (Moving)
                        {
                            CursorY = Cursor.Position.Y;
                            FadrY = Fader.Y;
                            // Converts the screen cursor to the client Y that OnMouseMove compares
                            // against.
                            DownY = PointToClient(Cursor.Position).Y;
                            DownV = value;
                        }
                        if (Moving && !CursorHide)
                        {
                            CursorHide = true;
                            Cursor.Hide();
                        }
                        Console.WriteLine($"OnKeyDown CursorHide={CursorHide}");
                    }
                    break;
            }

        }
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
            {
                e.Handled = true;
                // Releasing Ctrl returns an ongoing drag to coarse mode, measured from the last
                // rebased point.
                CtrlDown = false;
                if (CursorHide)
                {
                    CursorHide = false;
                    Cursor.Show();
                }
                Console.WriteLine($"OnKeyUp CursorHide={CursorHide}");
            }
        }

        protected override void OnClick(EventArgs e)
        {
            enReDrawBack = true;
            enReDrawMidd = true;
            ReDraw();
        }

        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            // 
            // PictureBoxFaderX
            // 
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ForeColor = System.Drawing.Color.LightGray;
            Max = 6;
            Min = -40;
            Step = 0.1f;
            this.Fader = new FaderX();
            this.MinimumSize = new System.Drawing.Size(54, 152);
            this.ResumeLayout(false);
        }
        #endregion

    }
}
