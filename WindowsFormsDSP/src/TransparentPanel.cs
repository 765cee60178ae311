using System.Drawing;
using System.Windows.Forms;

namespace WindowsFormsDSP
{
    /// <summary>
    /// A panel that lays a dark veil over what is behind it and writes its Text in the middle, as
    /// the busy overlay of a device page. Opacity is the veil's alpha, 0 (clear) to 255 (solid).
    /// </summary>
    public class TransparentPanel : Panel
    {
        private int opacity = 128;

        public TransparentPanel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint |
                     ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.BackColor = Color.Transparent;
            this.ForeColor = Color.LightGray;
        }

        public int Opacity
        {
            get
            {
                return opacity;
            }
            set
            {
                opacity = value < 0 ? 0 : (value > 255 ? 255 : value);
                Invalidate();
            }
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (SolidBrush veil = new SolidBrush(Color.FromArgb(opacity, 28, 27, 23)))
            {
                e.Graphics.FillRectangle(veil, ClientRectangle);
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            base.OnPaint(e);
        }
    }
}
