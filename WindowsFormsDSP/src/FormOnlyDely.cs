/*
 * Hosts per-channel delay faders inside a parent control as an embedded, borderless form. The
 * constructor configures the form, tags its messages as OnlyDelay for the OutPre group and
 * computes the horizontal scale XBili. It then builds the groups, signal displays and faders, and
 * shows the form. CreatFader makes each delay fader bound to its channel's delay value. SetEntity
 * later rebinds the faders to another product's OutPrePart values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SyveTro;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP
{
    public class FormOnlyDely : FormOnlyBase
    {
        public FormOnlyDely(ref ProductDspBase prod, Control parent)
        {
            this.SuspendLayout();

            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.FromArgb(230, 230, 230);

            // TopLevel must be false before the form can be given a Parent and embedded like a
            // control; a top-level form rejects a parent.
            this.TopLevel = false;
            this.Dock = DockStyle.Fill;
            this.Parent = parent;
            this.ClientSize = parent.Size;
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(0, 0);
            this.Font = new System.Drawing.Font("宋体", 9f);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FormGain";
            this.Text = "Gain";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormOnlyBase_FormClosed);
            this.Resize += new EventHandler(FormOnlyBase_Resize);
            this.DoubleBuffered = true;
            this.ResumeLayout(false);

            MsgSource = UserMessage.MsgSource.OnlyDelay;
            dest = DestGrop.OutPre;
            product = prod;
            ParaUpdata();
            int TXTYmargin = MarginG + MarginS + MarginF + MarginE;
            // A form narrower than Width_Deft keeps a scale of 1; a wider one scales by the ratio
            // of the two widths after the margins are subtracted, so a width equal to Width_Deft
            // also gives exactly 1.
            XBili = this.Width < Width_Deft ? 1 : (double)(this.Width - TXTYmargin) / (Width_Deft - TXTYmargin);
            AddGroups();
            AddSignal();
            AddFaders();
            this.Show();
        }
        protected override void CreatFader(ref SignalDisplayXandFader fader, int ch)
        {
            fader = new SignalDisplayXandFader();
            fader.SetCode(103, 102, 105, 106, "{0:F2}{1}", "mS");
            fader.Av = 1000;
            // The delay runs from 0 to 1 in steps of 0.00001 and is shown with two decimals and
            // the mS unit.
            fader.SetMaxMin(1f, 0f, .000010f);
            fader.Chan = ch;
            fader.Value = chanPara[ch].gain.delay;
            fader.ValueChange += ChangeObj;
            Controls.Add(fader);
        }

        public void SetEntity(ProductDspBase prod)
        {
            product = prod;
            chanPara = ((ProductDspx)product).paraArea.modePara.OutPrePart;
            // Assumes at least four entries in both Fader and chanPara, and the cast throws if
            // product is not a ProductDspx.
            for (int k = 0; k < 4; k++)
            {
                Fader[k].Value = chanPara[k].gain.delay;
                // Mute and polarity count as on only when the stored flag is 1.
                Fader[k].Mute = chanPara[k].gain.mute == 1;
                Fader[k].Pola = chanPara[k].gain.phase == 1;
            }
        }
    }
}
