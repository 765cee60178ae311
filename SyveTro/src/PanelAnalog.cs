/*
 * Fixed-size header tab with its own double-buffered painting. It fills the clip area with the
 * page background, then draws a shape with rounded top corners and a square bottom. The shape is
 * filled with the panel color and outlined in grey, and the Text is centered in it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SyveTro
{
    public class PanelAnalog : UserControl
    {
        public PanelAnalog()
        {
            this.SuspendLayout();
            this.Size = new Size(92, 30);
            this.BackColor = UserColor.DspxPanlBack;
            this.ForeColor = UserColor.DspxPanlFore;
            this.Font = new Font("微软雅黑", 10);
            this.Text = "ANALOG";
            // User paint with all painting in WM_PAINT and double buffering keeps the custom
            // drawing from flickering.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.ResumeLayout(false);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics Graph = e.Graphics;
            Graph.FillRectangle(new SolidBrush(UserColor.DspxPageBack), e.ClipRectangle);
            int YINT = 0;
            int Yf = 0;
            int FWidth = ClientRectangle.Width - 1;          //记录对话框宽度
            int FHeight = ClientRectangle.Height - 1;        //记录对话框高度
            // arc_yuan is half of sz, so the 16-pixel arc boxes meet lines that stop 8 px from
            // each corner. At width 92, FWidth is 91, the top line runs from 8 to 83, and the
            // right arc's box sits at (75, 0).
            int arc_yuan = 8;
            int sz = 16;
            GraphicsPath BPath = new GraphicsPath();
            BPath.AddLine(YINT + arc_yuan, Yf, FWidth - arc_yuan, Yf);          //左顶
            BPath.AddArc(FWidth - sz, Yf, sz, sz, 270, 90);
            BPath.AddLine(FWidth, arc_yuan, FWidth, FHeight);
            BPath.AddLine(FWidth, FHeight, YINT, FHeight);
            BPath.AddLine(YINT, FHeight, YINT, arc_yuan);
            BPath.AddArc(YINT, Yf, sz, sz, 180, 90);
            Graph.FillPath(new SolidBrush(UserColor.DspxPanlBack), BPath);
            Graph.DrawPath(new Pen(Color.FromArgb(167, 167, 167), 1), BPath);
            SolidBrush MyForeColor = new SolidBrush(this.ForeColor);
            SizeF sizeff = Graph.MeasureString(this.Text, this.Font);
            // Centers the text by splitting the leftover width and height evenly on each side.
            PointF Point_f = new PointF((this.Width - sizeff.Width) * 0.5f, (this.Height - sizeff.Height) * 0.5f);
            Graph.DrawString(this.Text, this.Font, MyForeColor, Point_f);
        }

    }
}
