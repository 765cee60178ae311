/*
 * Hosts per-channel gain faders inside a parent control as an embedded, borderless form. It is set
 * up the same way as the delay form but tags its messages as OnlyGain. Each fader edits the gain
 * field of its OutPre channel. SetEntity swaps in another product and refreshes gain, mute and
 * polarity on the first four faders.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SyveTro;
using WindowsFormsDSP.UserMessage;
using SOLLATIA;

namespace WindowsFormsDSP
{
    public class FormOnlyGain : FormOnlyBase
    {
        public FormOnlyGain(ref ProductDspBase prod, Control parent)
        {
            // Layout is suspended while the properties are set, and ResumeLayout(false) resumes it
            // without forcing an immediate layout pass.
            this.SuspendLayout();

            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.FromArgb(230, 230, 230);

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
            this.Resize+=new EventHandler(FormOnlyBase_Resize);
            this.DoubleBuffered = true;
            this.ResumeLayout(false);

            MsgSource = UserMessage.MsgSource.OnlyGain;
            dest = DestGrop.OutPre;
            product = prod; 
            ParaUpdata();
            int TXTYmargin = MarginG + MarginS + MarginF + MarginE;
            // For example, with Width_Deft 1000 and margins totalling 200, a width of 1400 gives
            // (1400-200)/(1000-200) = 1.5, while any width below 1000 stays at 1.
            XBili = this.Width < Width_Deft ? 1 : (double)(this.Width - TXTYmargin) / (Width_Deft - TXTYmargin);
            AddGroups(); 
            AddSignal();
            AddFaders();     
            this.Show();
        }       
        protected override void CreatFader(ref SignalDisplayXandFader fader, int ch)
        {
            fader = new SignalDisplayXandFader();
            fader.SetCode(100, 101, 105, 106, "{0:F1}{1}", "dB");
            // The gain runs from -60 to +15 dB in 0.1 steps and is displayed with one decimal.
            fader.SetMaxMin(15, -60, 0.1f);
            fader.Chan = ch;fader.Value = chanPara[ch].gain.gain; 
            // Each value change on the fader is routed to ChangeObj.
            fader.ValueChange += ChangeObj;
            Controls.Add(fader);
        }

        public void SetEntity(ProductDspBase prod)
        {
            product = prod;
            chanPara = ((ProductDspx)product).paraArea.modePara.OutPrePart;
            for (int k = 0; k < 4; k++)
            {
                // Mute and polarity are on only when the stored flag equals 1; any other value
                // reads as off.
                Fader[k].Value = chanPara[k].gain.gain;
                Fader[k].Mute = chanPara[k].gain.mute == 1;
                Fader[k].Pola = chanPara[k].gain.phase == 1;
            }
        }
    }
}
