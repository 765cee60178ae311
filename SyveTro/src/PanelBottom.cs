/*
 * A double-buffered panel that draws a stepped horizontal slider: a gradient track, tick marks at
 * the inner steps, a five-sided handle at the current Value, and a label from Text under each
 * step. Painting stores the track rectangle and the handle path, and the mouse handlers hit-test
 * against these stored values from the last paint. Pressing on the handle starts a drag that
 * OnMouseMove follows until the mouse button is released. Pressing elsewhere near the track moves
 * Value to the nearest step.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace SyveTro
{
    public class PanelBottom : Panel
    {
        /// <summary>
        /// Step labels, one per step. This field hides Control.Text, and its length sets the step
        /// count. An empty entry leaves that step without a label.
        /// </summary>
        public string[] Text;
        /// <summary>
        /// Current step index, where 0 is the leftmost step. Assigning it directly does not repaint
        /// the panel.
        /// </summary>
        public int Value;

        private GraphicsPath SliderPath;
        private Rectangle TrackRectangle;

        protected bool SliderMoved;

        public PanelBottom()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.Clear(BackColor);

            // The track starts 240 pixels in from the left, leaves 50 pixels on the right, and is
            // 10 pixels high at y 45; on a 600-wide panel it runs from x 240 to 550.
            Rectangle trackRectangle = new Rectangle(
                240, 45,
                ClientRectangle.Width - 240 - 50, 10);
            TrackRectangle = trackRectangle;

            int width_bg;
            int width_slider;
            int height_slider;

            width_slider = 5;
            height_slider = 10;
            GraphicsPath slider = new GraphicsPath();
            slider.AddLine(trackRectangle.Left + width_slider, trackRectangle.Y, trackRectangle.Right - height_slider, trackRectangle.Y);
            slider.AddArc(trackRectangle.Right - height_slider, trackRectangle.Y, height_slider, height_slider, 270, 180);
            slider.AddLine(trackRectangle.Right - height_slider, trackRectangle.Bottom, trackRectangle.Left + width_slider, trackRectangle.Bottom);
            slider.AddArc(trackRectangle.Left, trackRectangle.Y, height_slider, height_slider, 90, 180);

            byte grayLt = 181;
            byte grayDk = 211;
            Color[] colorSet = new Color[] { Color.FromArgb(grayLt, grayLt, grayLt), Color.FromArgb(grayDk, grayDk, grayDk) };
            float[] colorPos = new float[] { 0, 1 };
            ColorBlend colorBlend = new ColorBlend();
            colorBlend.Colors = colorSet;
            colorBlend.Positions = colorPos;
            LinearGradientBrush brush = new LinearGradientBrush(trackRectangle, colorSet[0], colorSet[1], LinearGradientMode.Vertical);
            brush.InterpolationColors = colorBlend;

            g.FillPath(brush, slider);
            g.DrawPath(new Pen(Color.FromArgb(200, 200, 200), 1), slider);

            // last is the number of intervals. With fewer than two labels it is forced to 2, so
            // the handle still has a scale to sit on.
            int last = Text is null || Text.Length < 2 ? 2 : Text.Length - 1;
            if (null != Text && Text.Length > 2)
            {
                SolidBrush bgBrush = new SolidBrush(Color.FromArgb(170, 170, 170));

                // Ticks are drawn only at the inner steps. With 5 labels, last is 4, so ticks fall
                // at one quarter, one half and three quarters of the track width, each shifted 1
                // pixel left and 3 pixels wide.
                for (int i = 1; i < last; i++)
                {
                    width_bg = trackRectangle.X - 1 + trackRectangle.Width * i / last;
                    g.FillRectangle(bgBrush, width_bg, trackRectangle.Y, 3, 10);
                }
            }

            {
                SolidBrush slider_hr = new SolidBrush(Color.FromArgb(107, 107, 107));
                // The handle centre is the track X plus Value/last of the track width, with the
                // multiplication done before the integer division; a 310-wide track with last 4
                // and Value 1 gives 240 + 77 = 317.
                width_bg = trackRectangle.X + trackRectangle.Width * Value / last;

                // The same GraphicsPath is reset and reused for the handle, so SliderPath ends up
                // holding only the handle shape that OnMouseDown hit-tests.
                slider.Reset();
                slider.AddLine(width_bg - 7, trackRectangle.Y - 5, width_bg + 7, trackRectangle.Y - 5);
                slider.AddLine(width_bg + 7, trackRectangle.Y - 5, width_bg + 7, trackRectangle.Bottom);
                slider.AddLine(width_bg + 7, trackRectangle.Bottom, width_bg, trackRectangle.Bottom + 7);
                slider.AddLine(width_bg, trackRectangle.Bottom + 7, width_bg - 7, trackRectangle.Bottom);
                slider.AddLine(width_bg - 7, trackRectangle.Bottom, width_bg - 7, trackRectangle.Y - 5);

                g.FillPath(slider_hr, slider);
                g.DrawPath(new Pen(Color.FromArgb(22, 22, 22), 1), slider);
                SliderPath = slider;
                if (null != Text && Text.Length != 0)
                {
                    for (int i = 0; i < Text.Length; i++)
                    {
                        if (string.IsNullOrEmpty(Text[i]))
                            continue;

                        SolidBrush foreBrush = new SolidBrush(ForeColor);
                        SizeF size = g.MeasureString(Text[i], Font);
                        width_bg = trackRectangle.X + trackRectangle.Width * i / last;
                        PointF pointf = new PointF(width_bg - size.Width * 0.5f, this.Height - size.Height);
                        g.DrawString(Text[i], Font, foreBrush, pointf);
                    }
                }
            }
        }

        /// <summary>
        /// Edges count as inside, so a point on Right or Bottom is accepted, unlike
        /// Rectangle.Contains.
        /// </summary>
        private bool IsPointInRect(Point p, Rectangle r)
        {
            if (p.X < r.Left)
                return false;
            if (p.X > r.Right)
                return false;
            if (p.Y < r.Top)
                return false;
            if (p.Y > r.Bottom)
                return false;
            return true;
        }

        private bool IsPointInPath(Point p, GraphicsPath path)
        {
            Region r = new Region();
            r.MakeEmpty();
            r.Union(path);   //这一步，将GraphicsPath加入到Region中去

            //使用Region.IsVisible()判断鼠标点是否在区域中
            if (r.IsVisible(p))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //While the slider is held, moving the mouse over the panel makes
        //the slider follow the mouse to the nearest step.
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (SliderMoved)
            {
                Rectangle r = TrackRectangle;
                int last = Text.Length - 1;
                // Adding half a step width before the integer division rounds to the nearest step;
                // a 310-wide track with last 4 has 77-pixel steps, so e.X 280 gives (40 + 38) / 77
                // = 1.
                int value = (e.X - r.X + r.Width / last / 2) / (r.Width / last);
                // Clamping keeps a drag past either end on the first or last step.
                if (value < 0) value = 0;
                if (value > last) value = last;
                if (value != Value)
                {
                    Console.WriteLine(string.Format("PanelBottom.Value={0}", value));
                    Value = value;
                    Refresh();
                }
            }
        }

        //Pressing on the slider grabs it; pressing elsewhere near the track
        //moves the slider to the nearest step.
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Rectangle r = TrackRectangle;
            // The press zone extends the track 7 pixels left and 8 pixels right, and reaches 7
            // pixels above it and 25 below, so presses just under the track also move the handle.
            Rectangle h = new Rectangle(r.X - 7, r.Y - 7, r.Width + 15, r.Height + 7 + 25);

            // The handle is tested first, so pressing on it starts a drag without changing Value.
            if (IsPointInPath(e.Location, SliderPath))
            {
                SliderMoved = true;
            }
            else if (IsPointInRect(e.Location, h))
            {
                int last = Text.Length - 1;
                // This uses the same nearest-step rounding and clamping as OnMouseMove.
                int value = (e.X - r.X + r.Width / last / 2) / (r.Width / last);
                if (value < 0) value = 0;
                if (value > last) value = last;
                if (value != Value)
                {
                    Console.WriteLine(string.Format("PanelBottom.Value={0}", value));
                    Value = value;
                    Refresh();
                }
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Ends any drag, so OnMouseMove stops following the pointer.
            SliderMoved = false;
        }

        /// <summary>
        /// The empty override skips the base handler, so the MouseClick event is not raised for
        /// this panel.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
        }
    }
}
