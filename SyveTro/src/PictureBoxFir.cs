/*
 * Draws a grid with left, right and bottom scale labels into a cached bitmap. It then overlays a
 * caller-supplied curve bitmap at the Curve rectangle and shows the result as BackgroundImage.
 * Bounds and scale values come from the PictureBoxOscope base members Boxer, Curve and the
 * YL/YR/Axis values. The grid is redrawn only when Boxer's size changes or ReLine is set.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Imaging;


namespace SyveTro
{
    public class PictureBoxFir : PictureBoxOscope
    {
        public PictureBoxFir()
        {
            this.ylMin = -1;
            this.ylMax = 1;
            this.yrMin = -180;
            this.yrMax = 180;
            this.axisMin = 0;
            this.axisMax = 10;
        }


        /// <summary>
        /// curveImage is drawn at Curve's top-left and is not disposed here.
        /// </summary>
        public void ReDraw(Bitmap curveImage)
        {
            // lineImage is the cached grid sized to Boxer; a new or resized one forces the grid to
            // be redrawn.
            if (lineImage == null)
            {
                ReLine = true;
                lineImage = new Bitmap(Boxer.Width, Boxer.Height);
            }
            if (lineImage.Size != Boxer.Size)
            {
                ReLine = true;
                lineImage.Dispose();
                lineImage = new Bitmap(Boxer.Width, Boxer.Height);
            }

            if (ReLine)
            {
                ReLine = false;
                Graphics lineGrap = Graphics.FromImage(lineImage);
                lineGrap.Clear(this.BackColor);
                //线背景
                float[] Positions = { 0.0f, 0.25f, 0.5f, 0.75f, 1.0f };
                Color[] Colors = { Color.FromArgb(28, 27, 23), Color.FromArgb(49, 49, 47)
                                 , Color.FromArgb(35, 35, 35), Color.FromArgb(49, 49, 47), Color.FromArgb(28, 27, 23)};
                ColorBlend cb = new ColorBlend();
                cb.Colors = Colors;
                cb.Positions = Positions;
                Rectangle r = this.Curve;
                LinearGradientBrush bg = new LinearGradientBrush(r, Color.Transparent, Color.Transparent, LinearGradientMode.Vertical); ;
                bg.InterpolationColors = cb;
                lineGrap.FillRectangle(bg, r);
                bg.Dispose();
                //框
                int x1, y1, x2, y2;
                Pen pen = new Pen(Color.FromArgb(76, 76, 76), 1);
                x1 = 0;
                y1 = 0;
                x2 = Boxer.Width - 1;
                y2 = Boxer.Height - 1;
                lineGrap.DrawLine(pen, x1, y1, x2, y1);
                lineGrap.DrawLine(pen, x1, y1, x1, y2);
                lineGrap.DrawLine(pen, x2, y2, x2, y1);
                lineGrap.DrawLine(pen, x2, y2, x1, y2);

                //横线
                x1 = Curve.Left - (YLEn ? 5 : 0);
                y1 = Curve.Top;
                x2 = Curve.Right + (YREn ? 5 : 0);
                y2 = Curve.Bottom;
                int h = Curve.Height;
                int dh = 10;
                SolidBrush d1 = new SolidBrush(Color.Gray);
                Font font90 = new System.Drawing.Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
                for (int i = 0; i <= dh; i++)
                {
                    lineGrap.DrawLine(pen, x1, y1 + h * i / dh, x2, y1 + h * i / dh);
                    if (YLEn)
                    {
                        // Left labels run from YLMax at the top to YLMin at the bottom with up to
                        // three decimals, right-aligned at TextWidth; for -1 to 1 the middle line
                        // reads 0.
                        float v = YLMax - (YLMax - YLMin) * i / dh;
                        string s = string.Format("{0:0.###}{1}", v, YLUnit);
                        SizeF size = lineGrap.MeasureString(s, font90);
                        PointF pos = new PointF(TextWidth - size.Width, Curve.Top + h * i / dh - size.Height * 0.5f);
                        lineGrap.DrawString(s, font90, d1, pos);

                    }
                    if (YREn)
                    {

                        // Right labels are truncated to whole numbers and start at Boxer.Width -
                        // TextWidth.
                        float v = (int)(YRMax - (YRMax - YRMin) * i / dh);
                        string s = string.Format("{0}{1}", v, YRUnit);
                        SizeF size = lineGrap.MeasureString(s, font90);
                        PointF pos = new PointF(Boxer.Width - TextWidth, Curve.Top + h * i / dh - size.Height * 0.5f);
                        lineGrap.DrawString(s, font90, d1, pos);
                    }
                }
                //竖线
                x1 = Curve.Left;
                y1 = Curve.Top;
                x2 = Curve.Right;
                y2 = Curve.Bottom;
                lineGrap.DrawLine(pen, x1, y1, x1, y2);
                lineGrap.DrawLine(pen, x2, y1, x2, y2);
                // Vertical lines sit every 1/AxisAv units between AxisMin and AxisMax, with loop
                // bounds truncated to int. For a range of 0 to 10 and AxisAv 2, that gives 21
                // lines, one every 0.5.
                int ma = (int)(AxisMin * AxisAv);
                int ll = (int)(AxisMax * AxisAv);
                for (int i = ma; i <= ll; i++)
                {
                    float v = i / AxisAv;
                    // Maps the value across Curve.Width, rounded to the nearest pixel.
                    int vx = x1 + (int)(((v - AxisMin) / (AxisMax - AxisMin) * Curve.Width) + 0.5);
                    lineGrap.DrawLine(pen, vx, y1, vx, y2);
                    string s = string.Format("{0}{1}", v, AxisUnit);
                    SizeF size = lineGrap.MeasureString(s, font90);
                    // Centres each label under its line in the bottom text band.
                    vx = (int)(vx - size.Width * 0.5);
                    PointF pos = new Point(vx, Boxer.Height - TextHeigh);
                    lineGrap.DrawString(s, font90, d1, pos);
                }
                pen.Dispose();
            }
            // Cloning keeps the cached grid free of curves for the next call.
            backImage = lineImage.Clone() as Bitmap;
            Graphics backGrag = System.Drawing.Graphics.FromImage(backImage);
            backGrag.SmoothingMode = SmoothingMode.HighSpeed;
            backGrag.DrawImage(curveImage, Curve.Left, Curve.Top);
            backGrag.Dispose();
            // The old image is disposed only after the new composite is assigned.
            if (BackgroundImage != backImage)
            {
                Image img = BackgroundImage;
                BackgroundImage = backImage;
                img?.Dispose();
            }
            // Keeps the control's bounds matched to Boxer.
            if (Location != Boxer.Location)
                Location = Boxer.Location;
            if (Size != Boxer.Size)
                this.Size = Boxer.Size;
            this.Refresh();
        }


    }
}
