using System.Drawing;
using System.Windows.Forms;

namespace SyveTro
{
    /// <summary>
    /// The text box between the step buttons of a value control (59 wide, from x 27). It raises
    /// the normal KeyDown, MouseWheel, Enter and Leave events; its owner does the stepping.
    /// </summary>
    public class TextBoxValue : TextBox
    {
        public TextBoxValue()
        {
            this.BackColor = Color.FromArgb(76, 83, 95);
            this.BorderStyle = BorderStyle.None;
            this.ForeColor = SystemColors.ControlLightLight;
            this.Location = new Point(27, 9);
            this.Margin = new Padding(0);
            this.Size = new Size(59, 18);
            this.TextAlign = HorizontalAlignment.Center;
            this.WordWrap = false;
        }
    }
}
