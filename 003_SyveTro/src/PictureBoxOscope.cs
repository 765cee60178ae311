/*
 * Base for the plot controls. It holds the outer rectangle Boxer, the inner plot area Curve, the
 * left and right scale ranges, the horizontal axis settings, and the grid-cache and composite
 * bitmaps that subclasses fill in their ReDraw. Setting any range raises ReLine so the next ReDraw
 * rebuilds the grid. Units and the YLEn/YREn switches do not raise it, so they show at the next
 * rebuild.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyveTro
{
    //结构：数据图像框 ，TextWidth左右宽度  TextHeigh底部宽度
    //左侧右侧刻度，
    public class PictureBoxOscope : PictureBox
    {
        protected Bitmap backImage;
        protected Bitmap lineImage;
        /// <summary>
        /// Raised by the range setters and cleared by the subclass once the grid has been redrawn.
        /// </summary>
        protected bool ReLine;

        private IContainer components;

        protected Rectangle boxer;
        public Rectangle Boxer
        {
            get { return boxer; }
        }
        protected Rectangle curve;
        public Rectangle Curve
        {
            get { return curve; }
        }
        protected float ylMin;
        public float YLMin
        {
            get { return ylMin; }
            set { ylMin = value; ReLine = true; }
        }
        protected float ylMax;
        public float YLMax
        {
            get { return ylMax; }
            set { ylMax = value; ReLine = true; }
        }
        protected float yrMin;
        public float YRMin
        {
            get { return yrMin; }
            set { yrMin = value; ReLine = true; }
        }
        protected float yrMax;
        public float YRMax
        {
            get { return yrMax; }
            set { yrMax = value; ReLine = true; }
        }
        public string YLUnit { set; get; }
        public string YRUnit { set; get; }
        public bool YLEn { set; get; }
        public bool YREn { set; get; }
        protected float axisMin;
        public float AxisMin
        {
            get { return axisMin; }
            set { axisMin = value; ReLine = true; }
        }
        protected float axisMax;
        public float AxisMax
        {
            get { return axisMax; }
            set { axisMax = value; ReLine = true; }
        }
        public string AxisUnit { set; get; }
        public float AxisAv { set; get; }
        /// <summary>
        /// Widths of the side label strips and the bottom label strip that Set reserves around the
        /// plot.
        /// </summary>
        protected readonly int TextWidth = 55;
        protected readonly int TextHeigh = 15;
        
        /// <summary>
        /// Geometry starts from the default Location and Size; a later Set call replaces it.
        /// </summary>
        public PictureBoxOscope()
        {
            InitializeComponent();
            Set(Location, Size);
        }

        public void Set(Point org, Size siz)
        {
            boxer = new Rectangle();
            boxer.Location = org;
            boxer.Size = siz;
            // Curve is inset by TextWidth + 5 = 60 px on both sides, by 10 px at the top, and by
            // 10 + TextHeigh at the bottom for the axis labels. For 400x300 the plot area sits at
            // (60, 10) with size 280x265.
            curve = new Rectangle();
            curve.Location = new Point(TextWidth+5, 10);
            curve.Size = new Size(siz.Width - (Curve.X << 1), siz.Height - (Curve.Y << 1) - TextHeigh);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
