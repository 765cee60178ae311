/*
 * Builds a 113×35 stepper strip holding a "<" button, a value text box, a disabled flat middle
 * button and a ">" button. Callers set its tab order with SetTabIndex and attach all input
 * handlers in one Event call. Both arrows share the same mouse handlers, so a handler must check
 * the sender to tell them apart.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace SyveTro
{
    internal class PanelBtnUionOld : Panel
    {
        readonly ButtonNc btnNc;
        public ButtonChange btnDown;
        public ButtonChange btnUp;
        public TextBoxValue tbox;

        public static readonly int TabIndexStart = 10;
        public static readonly int TabIndexStep = 3;

        public PanelBtnUionOld()
        {
            this.Size = new Size(113, 35);
            this.TabStop = false;
            btnNc = new ButtonNc();
            btnDown = new ButtonChange();
            btnUp = new ButtonChange();
            tbox = new TextBoxValue();
            btnDown.Text = "<";
            btnUp.Text = ">";
            // 86 is where ButtonNc ends (x 27 plus width 59), so the right arrow starts at the
            // middle button's right edge.
            btnUp.Location = new Point(86, 0);
            this.Controls.Add(btnDown);
            this.Controls.Add(btnUp);
            this.Controls.Add(tbox);
            this.Controls.Add(btnNc);
        }

        public void SetTabIndex(int i)
        {
            // Each panel claims three consecutive indices starting at 10. Panel 2 gives the text
            // box 16 and the arrows 17 and 18, so neighbouring panels never interleave.
            int k = TabIndexStart + TabIndexStep * i;
            tbox.TabIndex = k;
            btnDown.TabIndex = k + 1;
            btnUp.TabIndex = k + 2;
        }

        /// <summary>
        /// The parameter names shadow the fields, so the fields are reached through this. Each call
        /// only adds handlers, so calling it twice makes each event run its handler twice.
        /// </summary>
        public void Event(MouseEventHandler btnDown,
            MouseEventHandler btnUp,
            EventHandler btnLeave,
            EventHandler Tbox_Enter,
            EventHandler Tbox_Click,
            KeyEventHandler Tbox_KeyDown,
            EventHandler Tbox_Leave)
        {
            this.btnDown.MouseDown += btnDown;
            this.btnDown.MouseUp += btnUp;
            this.btnDown.MouseLeave += btnLeave;

            this.btnUp.MouseDown += btnDown;
            this.btnUp.MouseUp += btnUp;
            this.btnUp.MouseLeave += btnLeave;

            tbox.Enter += Tbox_Enter;
            tbox.Click += Tbox_Click;
            tbox.KeyDown += Tbox_KeyDown;
            tbox.Leave += Tbox_Leave;
        }
    }

    public class ButtonNc : Button
    {
        public ButtonNc()
        {
            this.Anchor = AnchorStyles.Bottom;
            this.BackColor = UserColor.BtnDefault;
            this.FlatAppearance.BorderSize = 0;
            this.FlatAppearance.MouseDownBackColor = Color.FromArgb(56, 63, 75);
            this.FlatAppearance.MouseOverBackColor = Color.FromArgb(76, 83, 95);
            this.FlatStyle = FlatStyle.Flat;
            this.ForeColor = SystemColors.ControlLightLight;
            this.Location = new Point(27, 0);
            this.Text = "";
            this.TabStop = false;
            this.Size = new Size(59, 35);
            this.UseVisualStyleBackColor = false;
            this.Enabled = false;
        }
    }
}
