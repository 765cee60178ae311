/*
 * A plot with a linear horizontal axis whose range, grid density and unit come from the base-class
 * properties, plus left and right scales with configurable units. ReDraw works like
 * PictureBoxFilter's. The grid bitmap is cached and rebuilt when ReLine is set or the size
 * changes, then copied on each call. The caller's curve bitmap is drawn onto the copy at Curve's
 * top-left corner, the copy is installed as BackgroundImage, and the control is moved and sized to
 * Boxer.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace SyveTro
{
    //结构：数据图像框 ，TextWidth左右宽度  TextHeigh底部宽度
    //左侧右侧刻度，
    public class PictureBoxFir : PictureBoxOscope
    {
        public PictureBoxFir()
        {
            // Defaults: left scale -1..1, right scale -180..180, horizontal axis 0..10.
            ylMin = -1f;
            ylMax = 1f;
            yrMin = -180f;
            yrMax = 180f;
            axisMin = 0;
            axisMax = 10;
        }
        //绘制曲线
        public void ReDraw(Bitmap curveImage)
        {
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
                Graphics g = Graphics.FromImage(lineImage);
                g.Clear(this.BackColor);
                float[] vector = new float[5] { 0f, 0.25f, 0.5f, 0.75f, 1f };
                Color[] color = new Color[5];
                color[0] = Color.FromArgb(28, 27, 23);
                color[1] = Color.FromArgb(49, 49, 47);
                color[2] = Color.FromArgb(35, 35, 35);
                color[3] = Color.FromArgb(49, 49, 47);
                color[4] = Color.FromArgb(28, 27, 23);

                ColorBlend myBlend = new ColorBlend();
                myBlend.Colors = color;
                myBlend.Positions = vector;
                Rectangle rectangle1 = Curve;
                LinearGradientBrush linear1 = new LinearGradientBrush(rectangle1,
                                                                      Color.Transparent,
                                                                      Color.Transparent,
                                                                      LinearGradientMode.Vertical);
                linear1.InterpolationColors = myBlend;

                g.FillRectangle(linear1, rectangle1);
                linear1.Dispose();

                //画坐标
                int x1, y1, x2, y2;

                Pen pen1 = new Pen(Color.FromArgb(76, 76, 76), 1.0f);
                x1 = 0;
                y1 = 0;
                x2 = Boxer.Width - 1;
                y2 = Boxer.Height - 1;
                g.DrawLine(pen1, x1, y1, x2, y1);
                g.DrawLine(pen1, x1, y1, x1, y2);
                g.DrawLine(pen1, x2, y2, x2, y1);
                g.DrawLine(pen1, x2, y2, x1, y2);

                //左侧坐标刻度
                x1 = Curve.Left - (YLEn ? 5 : 0);
                y1 = Curve.Top;
                x2 = Curve.Right + (YREn ? 5 : 0);
                y2 = Curve.Bottom;
                int widthY = Curve.Height;
                int AxisY = 10;
                float valueY;
                SizeF rectF;
                PointF pointF;
                SolidBrush brushStr = new SolidBrush(Color.Gray);
                Font fontStr = new Font("宋体", 9.0f, FontStyle.Regular, GraphicsUnit.Point, 134);
                for (int i = 0; i <= AxisY; i++)
                {
                    g.DrawLine(pen1, x1, y1 + widthY * i / AxisY, x2, y1 + widthY * i / AxisY);
                    if (YLEn)
                    {
                        // Eleven left labels from YLMax down to YLMin, with up to three decimals
                        // and YLUnit appended; for -1..1 they step by 0.2.
                        valueY = YLMax - (YLMax - YLMin) * i / AxisY;
                        string valueStr = string.Format("{0:0.###}{1}", valueY, YLUnit);
                        rectF = g.MeasureString(valueStr, fontStr);
                        pointF = new PointF(TextWidth - rectF.Width, Curve.Top + widthY * i / AxisY - rectF.Height * 0.5f);
                        g.DrawString(valueStr, fontStr, brushStr, pointF);
                    }
                    if (YREn)
                    {
                        // Right labels are truncated to integers before YRUnit is appended.
                        valueY = (int)(YRMax - (YRMax - YRMin) * i / AxisY);
                        string valueStr = string.Format("{0}{1}", valueY, YRUnit);
                        rectF = g.MeasureString(valueStr, fontStr);
                        pointF = new PointF(Boxer.Width - TextWidth, Curve.Top + widthY * i / AxisY - rectF.Height * 0.5f);
                        g.DrawString(valueStr, fontStr, brushStr, pointF);
                    }
                }

                //底部刻度
                x1 = Curve.Left;
                y1 = Curve.Top;
                x2 = Curve.Right;
                y2 = Curve.Bottom;
                g.DrawLine(pen1, x1, y1, x1, y2);
                g.DrawLine(pen1, x2, y1, x2, y2);

                int widthX = Curve.Width;
                // AxisAv is the number of vertical grid lines per axis unit. The loop runs over
                // the integers from AxisMin*AxisAv to AxisMax*AxisAv and divides back; for 0..10
                // with AxisAv = 2 this gives 21 lines at 0, 0.5, ..., 10.
                int minXAxis = (int)(AxisMin * AxisAv);
                int maxXAxis = (int)(AxisMax * AxisAv);
                for (int i = minXAxis; i <= maxXAxis; i++)
                {
                    valueY = (float)i / AxisAv;
                    // Linear mapping of the tick value onto the plot width. Its label is centred
                    // under the line in the TextHeigh strip at the bottom.
                    int xPos = x1 + (int)((valueY - AxisMin) / (AxisMax - AxisMin) * Curve.Width + 0.5);
                    g.DrawLine(pen1, xPos, y1, xPos, y2);
                    string valueStr = string.Format("{0}{1}", valueY, AxisUnit);
                    rectF = g.MeasureString(valueStr, fontStr);
                    xPos = (int)(xPos - rectF.Width * 0.5);
                    pointF = new PointF(xPos, Boxer.Height - TextHeigh);
                    g.DrawString(valueStr, fontStr, brushStr, pointF);
                }
                pen1.Dispose();
            }
            // A fresh copy of the grid is made on each call, keeping the cache clean for the next
            // curve. The old BackgroundImage is disposed only after the new one is installed.
            backImage = lineImage.Clone() as Bitmap;
            Graphics gg = Graphics.FromImage(backImage);
            gg.SmoothingMode = SmoothingMode.HighSpeed;
            gg.DrawImage(curveImage, Curve.Left, Curve.Top);
            gg.Dispose();

            if (this.BackgroundImage != backImage)
            {
                Image tmpImg = this.BackgroundImage;
                this.BackgroundImage = backImage;
                if (tmpImg != null)
                {
                    tmpImg.Dispose();
                }
            }
            // Moves and sizes the control to Boxer.
            if (this.Location != Boxer.Location)
            {
                this.Location = Boxer.Location;
            }
            if (this.Size != Boxer.Size)
            {
                this.Size = Boxer.Size;
            }
            this.Refresh();
        }
    }
}
