/*
 * A frequency-response plot with a logarithmic frequency axis from 10 Hz to 25 kHz, a left scale
 * in dB and a right scale in degrees. ReDraw caches the gradient plot area, frame, grid and labels
 * in lineImage, rebuilding them when ReLine is set or the size changes. On each call it then
 * copies the cache, draws the caller's curve bitmap at its own size from Curve's top-left corner,
 * and installs the copy as BackgroundImage. Finally the control is moved and sized to Boxer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace SyveTro
{
    //结构：数据图像框 ，TextWidth左右宽度  TextHeigh底部宽度
    //左侧右侧刻度，
    public class PictureBoxFilter : PictureBoxOscope
    {
        public static readonly int xnum = 1084;
        public static readonly int FrequStar = 10;
        public static readonly int FrequStop = 25034;
        #region 频率定义
        /// <summary>
        /// Frequencies that get text labels on the bottom axis, filled by FrequSet.
        /// </summary>
        List<float> Frequ = new List<float>();
        /// <summary>
        /// Grid-line frequencies: 1 to 9 times each decade, up to 20000. Entries outside the axis
        /// range are skipped when drawing.
        /// </summary>
        private readonly int[] freqAxis = new int[]{10,20,30,40,50,60,70,80,90,
                                                        100,200,300,400,500,600,700,800,900,
                                                        1000,2000,3000,4000,5000,6000,7000,8000,9000,
                                                        10000,20000};
        #endregion
        public PictureBoxFilter()
        {
            // Starts with -15..15 dB, -180..180 degrees and a 10..25000 Hz axis. FrequSet runs
            // only here, so later AxisMin or AxisMax changes move the grid but not the label list.
            ylMin = -15f;
            ylMax = 15f;
            yrMin = -180f;
            yrMax = 180f;
            axisMin = 10;
            axisMax = 25000;
            FrequSet();
        }
        //绘制曲线
        public void ReDraw(Bitmap curveImage)
        {
            // ReLine is raised whenever the cache bitmap is created or replaced, so the grid gets
            // drawn into the fresh bitmap.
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
                // Vertical gradient, dark at top and bottom and lighter towards the middle,
                // filling only the plot area.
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
                // Frame around the whole control area.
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
                        // Eleven labels run from YLMax down to YLMin, stepping by 3 dB for
                        // -15..15. They are right-aligned against TextWidth and vertically centred
                        // on their line.
                        valueY = YLMax - (YLMax - YLMin) * i / AxisY;
                        string valueStr = string.Format("{0:0.##}dB", valueY);
                        rectF = g.MeasureString(valueStr, fontStr);
                        pointF = new PointF(TextWidth - rectF.Width, Curve.Top + Curve.Height * i / AxisY - rectF.Height * 0.5f);
                        g.DrawString(valueStr, fontStr, brushStr, pointF);
                    }
                    if (YREn)
                    {
                        // Degree labels are truncated to whole numbers; for -180..180 they step by
                        // 36.
                        valueY = (int)(YRMax - (YRMax - YRMin) * i / AxisY);
                        string valueStr = string.Format("{0}°", valueY);
                        rectF = g.MeasureString(valueStr, fontStr);
                        pointF = new PointF(Boxer.Width - TextWidth, Curve.Top + Curve.Height * i / AxisY - rectF.Height * 0.5f);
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

                // x is linear in log10(f): x = Curve.Left + (log f - log min) / (log max - log
                // min) * width. For 1000 Hz on 10..25000 this is (3 - 1) / 3.398, about 0.59 of
                // the width.
                double Xmin = Math.Log10(axisMin);
                double Xmax = Math.Log10(axisMax);
                for (int j = 0; j < freqAxis.Length; j++)
                {
                    int fAxis = freqAxis[j];
                    if (fAxis < axisMin || fAxis > axisMax)
                    {
                        continue;
                    }
                    double fTmp = Math.Log10((double)fAxis);
                    int xPos = x1 + (int)((fTmp - Xmin) / (Xmax - Xmin) * Curve.Width + 0.5);
                    // Some lines, including the decades 10, 100, 1000 and 10000, extend 5 px below
                    // the plot as major ticks.
                    g.DrawLine(pen1, xPos, y1, xPos, fAxis == 10 || fAxis == 100 || fAxis == 1000 || fAxis == 10000 || j == 0 || j == (Frequ.Count - 1) ? y2+5 : y2);
                }
                pen1.Dispose();

                for (int j = 0; j < Frequ.Count; j++)
                {
                    // Labels use the same log mapping, centred on their frequency. Values of 1000
                    // and above are shown in KHz, so 25000 reads 25KHz.
                    string valueStr = Frequ[j] < 1000 ? string.Format("{0}Hz", Frequ[j]) : string.Format("{0}KHz", Frequ[j] / 1000);
                    SizeF rectFf = g.MeasureString(valueStr, fontStr);
                    double fTmp = Math.Log10(Frequ[j]);
                    int xPos = (int)(x1 + ((fTmp - Xmin) / (Xmax - Xmin) * Curve.Width + 0.5) - rectFf.Width * 0.5);
                    PointF pointFf = new Point(xPos, Boxer.Height - TextHeigh);
                    g.DrawString(valueStr, fontStr, brushStr, pointFf);
                }
            }
            // A fresh copy of the cached grid is made on every call, so the curve never paints
            // into the cache. The previous BackgroundImage is disposed after the swap.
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
            // The control is moved and resized to Boxer, the geometry passed to Set.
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

        //频率分度
        void FrequSet()
        {
            Frequ.Clear();
            // Labels are AxisMin, each power of ten above it up to AxisMax, and AxisMax itself
            // when 15 times it exceeds the power of ten where the loop stopped. For 10..25000 this
            // gives 10, 100, 1000, 10000; r ends at 100000, and 375000 > 100000 adds 25000.
            int r = 10;
            Frequ.Add(axisMin);
            for (; r <= axisMax; r *= 10)
            {
                if (r > axisMin)
                {
                    Frequ.Add(r);
                }
            }
            if ((float)axisMax * 15 > (float)r)
            {
                Frequ.Add((float)axisMax);
            }
        }
    }
}
