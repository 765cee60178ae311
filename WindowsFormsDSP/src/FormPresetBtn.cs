/*
 * Shows a borderless, half-transparent, topmost window that copies a button or tree node: each
 * constructor takes the source's text and size and places the window at the given point, and
 * OnPaint draws that text centered inside a one-pixel frame. The two constructors set the same
 * styles and differ only in where the color, font and size come from. MessageProcess accepts
 * messages but ignores them and returns 0.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SyveTro;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP
{
    public class FormPresetBtn : Form, IBaseMsg {
        public UserBaseMsgEvent MessageEvent;

        /// <summary>
        /// ctr must be a PanelBtn, because the first Down_Color entry becomes the background; any
        /// other control makes the cast throw.
        /// </summary>
        public FormPresetBtn(Control ctr, Point point) {
            this.SuspendLayout();
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // Scaling is off and MinimumSize is zero, so the window keeps exactly the source's
            // size, however small.
            this.AutoScaleMode = AutoScaleMode.None;
            this.AutoScaleBaseSize = new Size(1, 1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.BackColor = ((PanelBtn)ctr).Down_Color[0];
            this.ShowInTaskbar = false;
            this.AutoScroll = false;
            this.Padding = new Padding(0);
            this.AutoSize = false;
            this.Opacity = 0.5;
            this.TopMost = true;
            this.MinimumSize = new Size(0, 0);
            this.Text = ctr.Text;
            this.Font = ctr.Font;
            this.Location = point;
            this.Size = ctr.Size;
            this.ClientSize = ctr.Size;
            this.ResumeLayout(true);
            Console.WriteLine(string.Format("{0} {1}", "FormPresetBtn", ClientSize));
        }

        public FormPresetBtn(TreeNode node, Point point) {
            this.SuspendLayout();
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.AutoScaleMode = AutoScaleMode.None;
            this.AutoScaleBaseSize = new Size(1, 1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.BackColor = UserColor.DspxPreset.Down_[0];
            this.ShowInTaskbar = false;
            this.AutoScroll = false;
            this.Padding = new Padding(0);
            this.AutoSize = false;
            this.Opacity = 0.5;
            this.TopMost = true;
            this.MinimumSize = new Size(0, 0);
            this.Text = node.Text;
            this.Font = new Font("Courier New", 10);
            this.Location = point;
            // Only the size of the node's Bounds is used; the window's position comes from point.
            this.Size = node.Bounds.Size;
            this.ClientSize = node.Bounds.Size;
            this.ResumeLayout(true);
            Console.WriteLine(string.Format("{0} {1}", "FormPresetBtn", ClientSize));
        }

        protected override void OnPaint(PaintEventArgs ev) {
            Graphics g = ev.Graphics;
            g.Clear(BackColor);
            SizeF ss = g.MeasureString(this.Text, this.Font);
            // Centers the text with a small nudge right and down: a 100-pixel-wide form and
            // 40-pixel-wide text give x = 30 + 3 = 33.
            float x = (this.Width - ss.Width) * 0.5f + 3;
            float y = (this.Height - ss.Height) * 0.5f + 2;
            g.DrawString(this.Text,
                      this.Font,
                      new SolidBrush(ForeColor), x, y);
            // Width-1 and Height-1 keep the frame's right and bottom edges inside the window.
            g.DrawRectangle(new Pen(UserColor.DspxFormLine, 1), 0, 0, Width-1, Height-1);
        }
        public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg) {
            return 0;
        }
    }
}
