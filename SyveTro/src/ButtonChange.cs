using System.Drawing;
using System.Windows.Forms;

namespace SyveTro
{
    /// <summary>
    /// The flat step button ("&lt;" or "&gt;") at either end of a value control, 27 x 35.
    /// </summary>
    public class ButtonChange : Button
    {
        public ButtonChange()
        {
            this.BackColor = UserColor.BtnDefault;
            this.FlatAppearance.BorderSize = 0;
            this.FlatAppearance.MouseDownBackColor = Color.FromArgb(56, 63, 75);
            this.FlatAppearance.MouseOverBackColor = Color.FromArgb(76, 83, 95);
            this.FlatStyle = FlatStyle.Flat;
            this.ForeColor = SystemColors.ControlLightLight;
            this.Location = new Point(0, 0);
            this.Margin = new Padding(0);
            this.Size = new Size(27, 35);
            this.TabStop = false;
            this.UseVisualStyleBackColor = false;
        }
    }
}
