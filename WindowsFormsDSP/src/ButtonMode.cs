using System.Drawing;
using System.Windows.Forms;

namespace WindowsFormsDSP
{
    /// <summary>
    /// A block button of the scheme page (100 x 60). Col is the diagram column it sits in, Chan
    /// the 1-based channel (0 for shared blocks) and Func the page it opens.
    /// </summary>
    public class ButtonMode : Button
    {
        public int Col;
        public int Chan;
        public ButtonFuncCode Func;

        public ButtonMode()
        {
            this.BackColor = Color.FromArgb(76, 83, 90);
            this.FlatAppearance.BorderColor = Color.FromArgb(76, 83, 95);
            this.FlatAppearance.MouseDownBackColor = Color.FromArgb(56, 63, 75);
            this.FlatAppearance.MouseOverBackColor = Color.FromArgb(76, 83, 95);
            this.FlatStyle = FlatStyle.Flat;
            this.Font = new Font("微软雅黑", 12F);
            this.ForeColor = Color.LightGray;
            this.Margin = new Padding(0);
            this.Size = new Size(100, 60);
            this.UseVisualStyleBackColor = false;
        }
    }

    /// <summary>
    /// The speaker button at the end of each output row; FormSchme opens the copy, paste, import
    /// and export menu on it.
    /// </summary>
    public class ButtonSpeaker : ButtonMode
    {
    }
}
