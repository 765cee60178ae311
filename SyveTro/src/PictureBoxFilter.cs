/*
 * Draws a frequency-response plot on top of PictureBoxOscope. The background is a gradient plot
 * area with horizontal grid lines, optional left and right scale labels, and vertical lines at
 * fixed frequencies placed on a log10 scale between axisMin and axisMax, labelled from Frequ. This
 * grid is cached in lineImage and rebuilt only when ReLine is set or Boxer's size changes. Each
 * ReDraw clones the grid, draws the caller's curve bitmap at Curve's top-left, installs the result
 * as BackgroundImage and moves and resizes the control to Boxer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SyveTro
{
	/// <summary>
	/// PictureBoxFilter 的摘要说明。
	/// </summary>
	public class PictureBoxFilter : PictureBoxOscope
	{
		public static readonly int xnum=1084;
		/// <summary>
		/// Grid frequencies: 1 to 9 times each decade from 10 to 10000, then 20000.
		/// </summary>
		private static readonly int[] freqAxis=new int[]{10,20,30,40,50,60,70,80,90,100,200,300,400,500,600,700,800,900,1000,2000,3000,4000,5000,6000,7000,8000,9000,10000,20000};
        private static readonly float[] points = new float[] {0.0f, 0.25f, 0.5f, 0.75f, 1.0f};
		/// <summary>
		/// Symmetric vertical gradient that is darker at the top and bottom edges and lighter at
		/// the quarter points.
		/// </summary>
		private static readonly Color[] colors = new Color[]{Color.FromArgb(28,27,23),Color.FromArgb(49,49,47),Color.FromArgb(35,35,35),Color.FromArgb(49,49,47),Color.FromArgb(28,27,23)};

		private List<float> Frequ=new List<float>();
		public static readonly int FrequStar=10,FrequStop=25034;
		public PictureBoxFilter():base()
		{
			// The ranges must be set before FrequSet, which reads axisMin and axisMax; the base
			// AxisMin/AxisMax setters only set ReLine and do not call FrequSet.
			ylMin=-15;
			ylMax= 15;
			yrMin=-180;
			yrMax=180;
			yStep=3;
			axisMin= 10;
			axisMax=25000;
			XEn=true;
			FrequSet();
		}
		/// <summary>
		/// curveImage is drawn unscaled at Curve.Left/Top, so it should be the size of Curve.
		/// </summary>
		public void ReDraw(Bitmap curveImage)
		{
			if(lineImage==null)
			{
				ReLine=true;
				lineImage=new Bitmap(Boxer.Width,Boxer.Height);
			}
			// A size change in Boxer discards the cached grid and forces a rebuild.
			if(lineImage.Size!=Boxer.Size)
			{
				ReLine=true;
				lineImage.Dispose();
				lineImage=new Bitmap(Boxer.Width,Boxer.Height);
			}
            if (ReLine)
            {
                ReLine = false;
                #region 坐标绘制
                float ly;
                string str;
                SizeF strSiz;
                System.Drawing.PointF point;
                Graphics backGrap = Graphics.FromImage(lineImage);
                backGrap.Clear(this.BackColor);

                ColorBlend cb = new ColorBlend();
                cb.Colors = colors;
                cb.Positions = points;
                Rectangle cRect = Curve;
                LinearGradientBrush lgb = new LinearGradientBrush(cRect, Color.Transparent, Color.Transparent, LinearGradientMode.Vertical);
                lgb.InterpolationColors = cb;
                backGrap.FillRectangle(lgb, cRect);
                lgb.Dispose();

                int x1, y1, x2, y2;
                Pen pen = new Pen(Color.FromArgb(76, 76, 76), 1);
                if (Boder)
                {
                    x1 = 0;
                    y1 = 0;
                    x2 = Boxer.Width - 1;
                    y2 = Boxer.Height - 1;

                    backGrap.DrawLine(pen, x1, y1, x2, y1);
                    backGrap.DrawLine(pen, x1, y1, x1, y2);
                    backGrap.DrawLine(pen, x2, y2, x2, y1);
                    backGrap.DrawLine(pen, x2, y2, x1, y2);
                }

                x1 = Curve.Left;
                y1 = Curve.Top;
                x2 = Curve.Right;
                y2 = Curve.Bottom;
                int cHeig = Curve.Height;
                // Uses 16 rows for ±24 or ±36 (3 or 4.5 units per row) and 10 rows otherwise; the
                // default ±15 gives 3 units per row.
                int yNum = ((YLMax == 24 && YLMin == -24) || (YLMax == 36 && YLMin == -36)) ? 16 : 10;
                SolidBrush doll = new SolidBrush(Color.Gray);
                Font font = new System.Drawing.Font("宋体", 9, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));

                for (int i = 0; i <= yNum; i++)
                {
                    backGrap.DrawLine(pen, x1, y1 + cHeig * i / yNum, x2, y1 + cHeig * i / yNum);
                    if (YLEn)
                    {
                        // With ±15, row 0 is labelled 15, row 5 is labelled 0 and row 10 is
                        // labelled -15.
                        ly = YLMax - (YLMax - YLMin) * i / yNum;
                        str = string.Format("{0:0.##}{1}", ly, YLUnit);
                        strSiz = backGrap.MeasureString(str, font);
                        // Left labels are right-aligned one pixel left of the plot and centred
                        // vertically on their line.
                        point = new System.Drawing.PointF(curve.X - 1 - strSiz.Width, curve.Top + curve.Height * i / yNum - strSiz.Height * 0.5f);
                        backGrap.DrawString(str, font, doll, point);
                    }

                    if (YREn)
                    {
                        // Right-side labels are truncated to whole numbers.
                        ly = (int)(YRMax - (YRMax - YRMin) * i / yNum);
                        str = string.Format("{0}{1}", ly, YRUnit);
                        strSiz = backGrap.MeasureString(str, font);
                        point = new System.Drawing.PointF(curve.Right + 1, curve.Top + curve.Height * i / yNum - strSiz.Height * 0.5f);
                        backGrap.DrawString(str, font, doll, point);
                    }
                }

                x1 = Curve.Left;
                y1 = Curve.Top;
                x2 = Curve.Right;
                y2 = Curve.Bottom;
                backGrap.DrawLine(pen, x1, y1, x1, y2);
                backGrap.DrawLine(pen, x2, y1, x2, y2);

                // x = left + (log f - log min)/(log max - log min) * width. With 10..25000, f=1000
                // lands about 0.589 of the way across.
                double minLog = Math.Log10((double)axisMin);
                double maxLog = Math.Log10((double)axisMax);
                for (int i = 0; i < freqAxis.Length; i++)
                {
                    int f = freqAxis[i];
                    if (f < axisMin || f > axisMax)
                    { continue; }
                    double f_var = Math.Log10((double)f);
                    int x = x1 + (int)((f_var - minLog) / (maxLog - minLog) * Curve.Width + 0.5);
                    int tmp;
                    // Decade lines at 100, 1000 and 10000 extend 5 pixels below the plot as tick
                    // marks.
                    switch (f)
                    {
                        case 100:
                        case 1000:
                        case 10000:
                            tmp = y2 + 5;
                            break;
                        default:
                            tmp = (i == 0 || i == Frequ.Count - 1) ? y2 + 5 : y2;
                            break;
                    }
                    backGrap.DrawLine(pen, x, y1, x, tmp);
                }

                pen.Dispose();


                // Values of 1000 and above are divided by 1000 and shown with KHz, so 25000
                // becomes "25KHz". Each label is centred on its log position, TextHeigh above the
                // control's bottom edge.
                for (int i = 0; i < Frequ.Count; i++)
                {
                    if (!XEn) { break; }
                    if (Frequ[i] > AxisMax)
                    { continue; }
                    str = Frequ[i] < 1000 ?
                        string.Format("{0}Hz", Frequ[i]) :
                        string.Format("{0}KHz", Frequ[i] / 1000);
                    strSiz = backGrap.MeasureString(str, font);
                    int x = (int)(x1 + ((Math.Log10(Frequ[i]) - minLog) / (maxLog - minLog) * Curve.Width + 0.5) - strSiz.Width * 0.5);
                    point = new Point(x, Boxer.Height - TextHeigh);
                    backGrap.DrawString(str, font, doll, point);
                }
                #endregion
            }
			// Works on a clone so lineImage stays a clean grid for the next call.
			backImage=lineImage.Clone() as System.Drawing.Bitmap;
			Graphics gra=Graphics.FromImage(backImage);
			gra.SmoothingMode=SmoothingMode.HighSpeed;
			gra.DrawImage(curveImage,Curve.Left,Curve.Top);
			gra.Dispose();
			// The previous composite is the old BackgroundImage, so it is disposed once replaced.
			if(BackgroundImage!=backImage)
			{
				Image img=BackgroundImage;
				BackgroundImage=backImage;
				if(img!=null)
				{img.Dispose();}
			}
			if(Location!=Boxer.Location)
			{
				Location=Boxer.Location;
			}
			if(Size!=Boxer.Size)
			{
				Size=Boxer.Size;
			}
			Refresh();
		}
		/// <summary>
		/// Starts with axisMin, then adds each power of ten above it up to axisMax. After the loop
		/// f is the first power above axisMax, and axisMax is added when it exceeds a fifteenth of
		/// f. Defaults give 10, 100, 1000, 10000, 25000.
		/// </summary>
		private void FrequSet()
		{
			Frequ.Clear();
			int f=10;
			Frequ.Add(axisMin);
			while(f<=axisMax)
			{
				if(f>axisMin)
				{Frequ.Add(f);}
				f*=10;
			}
			if(axisMax*15>f)
			{Frequ.Add(axisMax);}
		}
		
	}
}
