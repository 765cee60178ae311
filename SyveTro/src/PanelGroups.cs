/*
 * Panel with the same double-buffered setup, drawn as a plain 1-pixel dark grey frame. Text is
 * centered horizontally within a 45-pixel band at the top.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SyveTro
{
    public class PanelGroups : UserControl
    {
        public PanelGroups()
        {
            this.SuspendLayout();
            this.Size = new Size(304, 489);
            this.BackColor = UserColor.DspxPanlBack;
            this.ForeColor = UserColor.DspxPanlFore;
            this.Font = new Font("微软雅黑", 10);
            this.Text = "Contributing Groups";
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
            // Subtracting 1 keeps the right and bottom frame lines inside the client area.
            int FWidth = ClientRectangle.Width - 1;          //记录对话框宽度
            int FHeight = ClientRectangle.Height - 1;        //记录对话框高度
            GraphicsPath BPath = new GraphicsPath();
            BPath.AddLine(YINT, Yf, FWidth, Yf);          //左顶
            BPath.AddLine(FWidth, Yf, FWidth, FHeight);
            BPath.AddLine(FWidth, FHeight, YINT, FHeight);
            BPath.AddLine(YINT, FHeight, YINT, Yf);
            Graph.DrawPath(new Pen(Color.FromArgb(102, 102, 102), 1), BPath);
            SolidBrush MyForeColor = new SolidBrush(this.ForeColor);
            SizeF sizeff = Graph.MeasureString(this.Text, this.Font);
            // Vertical centering uses the fixed 45-pixel header band, not the control height: text
            // 19 px high lands at Y = 13.
            PointF Point_f = new PointF((this.Width - sizeff.Width) * 0.5f, (45 - sizeff.Height) * 0.5f);
            Graph.DrawString(this.Text, this.Font, MyForeColor, Point_f);
        }

    }
}
