using System.Drawing;
using System.Windows.Forms;
using SyveTro;

namespace WindowsFormsDSP
{
    /// <summary>
    /// The "+" or "=" after a cell of a mixer row; it only shows the sum.
    /// </summary>
    public class LabelMixer : Label
    {
        public LabelMixer(string text)
        {
            this.AutoSize = true;
            this.Font = new Font("微软雅黑", 16F);
            this.ForeColor = Color.LightGray;
            this.Text = text;
        }
    }

    /// <summary>
    /// The heading button of an input column. FormMixer gets the channel back as
    /// TabIndex - TabIndexStart.
    /// </summary>
    public class ButtonInt : Button
    {
        public static readonly int TabIndexStart = 100;

        public ButtonInt(string text, int index)
        {
            this.BackColor = UserColor.BtnDefault;
            this.FlatAppearance.BorderSize = 0;
            this.FlatAppearance.MouseDownBackColor = UserColor.BtnDown;
            this.FlatAppearance.MouseOverBackColor = Color.FromArgb(76, 83, 95);
            this.FlatStyle = FlatStyle.Flat;
            this.Font = new Font("微软雅黑", 12F);
            this.Margin = new Padding(0);
            this.Size = new Size(118, 35);
            this.TabIndex = TabIndexStart + index;
            this.Text = text;
            this.UseVisualStyleBackColor = false;
        }
    }

    /// <summary>
    /// The button at the right end of an output row. FormMixer gets the channel back as
    /// TabIndex - TabIndexStart.
    /// </summary>
    public class ButtonOut : Button
    {
        public static readonly int TabIndexStart = 150;

        public ButtonOut(string text, int index)
        {
            this.BackColor = UserColor.BtnDefault;
            this.FlatAppearance.BorderSize = 0;
            this.FlatAppearance.MouseDownBackColor = UserColor.BtnDown;
            this.FlatAppearance.MouseOverBackColor = Color.FromArgb(76, 83, 95);
            this.FlatStyle = FlatStyle.Flat;
            this.Font = new Font("微软雅黑", 12F);
            this.Margin = new Padding(0);
            this.Size = new Size(118, 35);
            this.TabIndex = TabIndexStart + index;
            this.Text = text;
            this.UseVisualStyleBackColor = false;
        }
    }

    /// <summary>
    /// The mute or phase switch of a mixer cell: a check box drawn as a button (FormMixer flips
    /// Checked itself on Enter). SetColorMute and SetColorPhase show the stored state, in the
    /// colours of the PEQ pages' mute and phase buttons.
    /// </summary>
    public class ButtonMP : CheckBox
    {
        public ButtonMP()
        {
            this.Appearance = Appearance.Button;
            this.FlatAppearance.BorderSize = 0;
            this.FlatStyle = FlatStyle.Flat;
            this.Font = new Font("宋体", 10F);
            this.ForeColor = Color.LightGray;
            this.Margin = new Padding(0);
            this.Size = new Size(55, 35);
            this.TextAlign = ContentAlignment.MiddleCenter;
            this.UseVisualStyleBackColor = false;
        }

        public void SetColorMute(bool mute)
        {
            SetColor(mute, Color.FromArgb(192, 43, 45), Color.FromArgb(88, 53, 53));
        }

        public void SetColorPhase(bool phase)
        {
            SetColor(phase, Color.FromArgb(182, 186, 64), Color.FromArgb(94, 93, 70));
        }

        private void SetColor(bool on, Color onColor, Color offColor)
        {
            Color color = on ? onColor : offColor;
            this.Checked = on;
            this.BackColor = color;
            this.FlatAppearance.CheckedBackColor = color;
            this.FlatAppearance.MouseDownBackColor = color;
            this.FlatAppearance.MouseOverBackColor = color;
        }
    }

    /// <summary>
    /// One cell of the mixer matrix: gain step buttons around the gain text, and mute and phase
    /// below. FormMixer does all the handling and finds the cell and the control from TabIndex:
    /// cell i owns TabIndexStart + i * TabIndexStep and the next TabIndexStep - 1 numbers, where
    /// offset 2 is btnDec and 4 is btnInc.
    /// </summary>
    public class PanelGain : Panel
    {
        public static readonly int TabIndexStart = 300;
        public static readonly int TabIndexStep = 5;

        public ButtonMP mute;
        public ButtonMP phase;
        public ButtonChange btnDec;
        public ButtonChange btnInc;
        public TextBoxValue textbx;

        public PanelGain()
        {
            btnDec = new ButtonChange();
            btnInc = new ButtonChange();
            textbx = new TextBoxValue();
            mute = new ButtonMP();
            phase = new ButtonMP();

            btnDec.Text = "<";
            btnInc.Text = ">";
            btnInc.Location = new Point(86, 0);
            textbx.Font = new Font("宋体", 9F);
            mute.Text = "Mute";
            mute.Location = new Point(0, 40);
            phase.Text = "  0°";
            phase.Location = new Point(58, 40);

            this.Margin = new Padding(0);
            this.Size = new Size(113, 75);
            this.Controls.Add(btnDec);
            this.Controls.Add(textbx);
            this.Controls.Add(btnInc);
            this.Controls.Add(mute);
            this.Controls.Add(phase);
        }

        /// <summary>
        /// The gain text comes first in the tab order, then mute and phase; the step buttons take
        /// no tab stop.
        /// </summary>
        public void SetTabIndex(int index)
        {
            int start = TabIndexStart + index * TabIndexStep;
            this.TabIndex = start;
            textbx.TabIndex = start;
            mute.TabIndex = start + 1;
            btnDec.TabIndex = start + 2;
            phase.TabIndex = start + 3;
            btnInc.TabIndex = start + 4;
        }

        public void Set(MixerIn mi)
        {
            bool inverted = mi.phase == 1;
            textbx.Text = mi.gain.ToString("0.0") + "dB";
            mute.SetColorMute(mi.mute == 1);
            phase.SetColorPhase(inverted);
            phase.Text = inverted ? "180°" : "  0°";
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The strip behind the step buttons and the gain text, like a PanelBtnUion.
            using (SolidBrush brush = new SolidBrush(UserColor.BtnDefault))
            {
                e.Graphics.FillRectangle(brush, 0, 0, Width, 35);
            }
            base.OnPaint(e);
        }
    }
}
