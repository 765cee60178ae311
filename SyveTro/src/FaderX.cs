/*
 * Describes one fader knob: its location, plus a size shared by every instance through a static
 * field. Draw paints the knob onto a caller-supplied Graphics. It clears to transparent, fills a
 * vertical four-stop gradient chosen by FaderState1, outlines it, and draws a white center line.
 * In the Move state it also draws two vertical bars just outside the knob. The constructor sets
 * the shared size to 32x48 the first time it finds either dimension zero.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SyveTro
{
    public class FaderX
    {
        /// <summary>
        /// Static, so the Width and Height setters on any instance resize every knob.
        /// </summary>
        public static Size Size;
        public System.Drawing.Point Location;
        public System.Drawing.Rectangle Rectangle
        {
            get { return new System.Drawing.Rectangle(Location, Size); }
        }
        public int X
        {
            get { return Location.X; }
            // Location is a field, not a property, so this assignment changes the stored point in
            // place.
            set { Location.X = value; }
        }
        public int Y
        {
            get { return Location.Y; }
            set { Location.Y = value; }
        }
        public int Width
        {
            get { return Size.Width; }
            set { Size.Width = value; }
        }
        public int Height
        {
            get { return Size.Height; }
            set { Size.Height = value; }
        }
        public MouseState FaderState0;
        /// <summary>
        /// Its integer value selects a row of Colors, so it has to fall in the range 0 to 3.
        /// </summary>
        public MouseState FaderState1;//滑块的当前绘制状态
        public void Draw(System.Drawing.Graphics fadeGrap)
        {
            fadeGrap.SmoothingMode = SmoothingMode.HighSpeed;
            // Clear wipes the whole Graphics, not just the knob's rectangle, so the surface passed
            // in should hold only this knob.
            fadeGrap.Clear(Color.Transparent);

            Pen pen;

            Color color0 = Colors[(int)FaderState1, 0];//上
            Color color1 = Colors[(int)FaderState1, 1];//中
            // The outer color sits at the top and bottom edges, and the middle color is flat
            // between 25% and 75%. For the 46-pixel inner height, that flat band runs from Y+12.5
            // to Y+35.5.
            float[] positions = { 0.0f, 0.25f, 0.75f, 1.0f };
            //position 参数确定每种颜色在渐变中的位置  

            Color[] colors = { color0, color1, color1,color0 };
            //colors 参数表示一个颜色数组  

            ColorBlend cBlend = new ColorBlend();
            cBlend.Colors = colors;
            cBlend.Positions = positions;
            // Inset by 1 on each side: the default 32x48 knob gives a 30x46 rectangle at (X+1,
            // Y+1).
            Rectangle rectangle = new Rectangle(X + 1, Y + 1, Size.Width - 2, Size.Height - 2);
            LinearGradientBrush linGrBrush = new LinearGradientBrush(new Rectangle(X + 1, Y + 1, Size.Width - 2, Size.Height - 2),
                Color.Transparent, Color.Transparent, LinearGradientMode.Vertical);
            //它决定渐变时的方向  
            //Vertical 从上向下  

            linGrBrush.InterpolationColors = cBlend;
            //调色板调用中内插颜色色谱值  
            fadeGrap.FillRectangle(linGrBrush, rectangle);

            //描绘矩形边框
            fadeGrap.DrawRectangle(new Pen(Color.FromArgb(34, 34, 34), 1), rectangle);
            linGrBrush.Dispose();
            int SL = X + 2;//刻度左端形值
            int SR = X + Size.Width - 2;//刻度右端里值
            // Height >> 1 is half the height: 48 puts the line at Y+24, running from X+4 to X+28.
            int SM = Y + (Size.Height >> 1);//刻度中址
            pen = new Pen(Color.White, 1);
            fadeGrap.DrawLine(pen, SL + 2, SM, SR - 2, SM);
            pen.Dispose();
            if (FaderState1 == MouseState.Move)
            {
                // The third column holds the bar color, and only the last row has a visible one.
                // The bars are 4 px wide, at 9 px left of X and 9 px right of X+Width.
                pen = new Pen(Colors[(int)FaderState1, 2], 4);
                fadeGrap.DrawLine(pen, Rectangle.Left - 9, Y+1, Rectangle.Left - 9, Rectangle.Bottom-1);
                fadeGrap.DrawLine(pen, Rectangle.Right + 9, Y+1, Rectangle.Right + 9, Rectangle.Bottom-1);
                pen.Dispose();
            }
        }
        public static void Create()
        {
            // Sets the shared size for all instances; the constructor calls this only while a
            // dimension is still zero.
            Size = new Size(32, 48);
        }
        public FaderX()
        {
            if (Size.Width == 0 || Size.Height == 0)
            {
                Create();
            }
            Location = new Point(0, 0);

        }
        private static Color[,] Colors = {
            {
                Color.FromArgb(167,167,167),
                Color.FromArgb(102,102,102),
                Color.Transparent
            },
            {
                Color.FromArgb(146,146,146),
                Color.FromArgb(68,68,68),
                Color.Transparent
            },
            {
                Color.FromArgb(141,141,141),
                Color.FromArgb(51,51,51),
                Color.Transparent
            },
            {
                Color.FromArgb(182,182,109),
                Color.FromArgb(127, 127, 0),
                Color.FromArgb(170, 170, 0)
            }
        };

    }
}
