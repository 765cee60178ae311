/*
 * A flat button with a Focused flag that switches its background and all flat-appearance colours
 * between UserColor.BtnFilter and UserColor.BtnDefault, so hovering or pressing never changes its
 * look.
 */
using System.Windows.Forms;
using System.Drawing;

namespace SyveTro
{
    public class ButtonFilter : Button
    {
        protected bool focus;

        public ButtonFilter()
        {
            this.BackColor = UserColor.BtnDefault;
            FlatAppearance.BorderSize = 0;
            this.FlatAppearance.BorderColor = UserColor.BtnDefault;
            this.FlatAppearance.MouseDownBackColor = UserColor.BtnDefault;
            this.FlatAppearance.MouseOverBackColor = UserColor.BtnDefault;

            this.FlatStyle = FlatStyle.Flat;
            this.ForeColor = Color.LightGray;

            this.Font = new Font("Aria", 6.25f);
            this.Size = new Size(45, 58 );
            this.TabIndex = 0;
            this.UseVisualStyleBackColor = false;
        }

        /// <summary>
        /// This property hides Control.Focused, so code that holds the button through a Control
        /// reference reads the base input-focus state instead of this flag.
        /// </summary>
        public bool Focused
        {
            get
            {
                return focus;
            }
            set
            {
                focus = value;
                Color color = value ? UserColor.BtnFilter : UserColor.BtnDefault;
                this.BackColor = color;
                this.FlatAppearance.BorderColor = color;
                this.FlatAppearance.MouseDownBackColor = color;
                this.FlatAppearance.MouseOverBackColor = color;
            }
        }
    }
}
