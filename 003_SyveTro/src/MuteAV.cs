/*
 * Shows two vertical signal meters, A on the left half and V on the right, each with a label under
 * it, and can also show a channel-number box and a mute toggle button along the bottom. OnResize
 * lays the controls out from the bottom edge upward. The button's height scales with the control's
 * width, and the meters take whatever height is left. Clicking the button flips Mute and raises
 * StatusChanged with the channel and the new state. Chan sets the number box's text and colour.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SyveTro
{
    public partial class MuteAV : UserControl
    {
        public static Size MinSize = new Size(112, 300);
        public delegate void ChangedEventHandler(int num, bool val);

        public int chan;
        /// <summary>
        /// These flags are read by OnResize and the property setters.
        /// </summary>
        private bool signalVisible;
        private bool muteVisible;
        private bool mute;

        public MuteAV()
        {
            InitializeComponent();
            btnMute.CheckedColor = UserColor.BtnMute;
            btnMute.UnCheckColor = UserColor.BtnUnMute;
            signalVisible = true;
            muteVisible = true;
        }
        protected override void OnResize(EventArgs e)
        {
            // Width compared with the 112-pixel minimum; at 224 pixels wide the ratio is 2 and the
            // button becomes 30*2 = 60 pixels high.
            float ratio = (float)Width / MinSize.Width;
            this.SuspendLayout();
            
            // Each meter may use just under half the width. The height below starts from the full
            // height and loses the button, number box, label row and top margin, so the meters
            // fill the rest.
            int w = Width / 2 - signalA.Margin.Left - signalA.Margin.Right - 5;
            int h = Height;
            h -= muteVisible ? btnMute.Margin.Bottom + (int)(btnMute.MinimumSize.Height * ratio + 0.5f) : 0;
            h -= muteVisible ? btnMute.Margin.Top + textBoxNum.Height: 0;           
            h -= labelA.Margin.Bottom + labelA.Height;
            h -= signalA.Margin.Top;
            Size s = SignalDisplay.GetSize(new Size(w, h));
            // Centres a meter in the left half; vr puts the V meter at the same offset within the
            // right half.
            int sl = Width / 4 - s.Width / 2;
            int vr = Width / 2 + sl;
            if (muteVisible) // Mute button in
            {
                if (!btnMute.Visible)
                {
                    btnMute.Visible = true;
                    textBoxNum.Visible = true;
                }
                w = Width - btnMute.Margin.Left - btnMute.Margin.Right;
                h = (int)(btnMute.MinimumSize.Height * ratio + 0.5f);
                btnMute.Size = new Size(w, h);
                // The button sits on the bottom margin; the number box is then placed directly
                // above it.
                int top = Height - (btnMute.Margin.Bottom + btnMute.Height);
                btnMute.Location = new Point(btnMute.Margin.Left, top);
                
                w = Width - textBoxNum.Margin.Left - textBoxNum.Margin.Right;
                top -= btnMute.Margin.Top + textBoxNum.Height;
                textBoxNum.Width = w;
                textBoxNum.Location = new Point(textBoxNum.Margin.Left, top);
            }
            else if (btnMute.Visible) // Mute button out
            {
                btnMute.Visible = false;
                textBoxNum.Visible = false;
            }
           
            // Each label is centred horizontally under its meter.
            int al = sl + (int)((s.Width - labelA.Width) * 0.5f);
            int vl = vr + (int)((s.Width - labelV.Width) * 0.5f);

            // Labels sit just above the number box, or above the bottom edge when the mute area is
            // hidden.
            int top2 = muteVisible ? textBoxNum.Top : Height;
            top2 -= labelA.Margin.Bottom + labelA.Height;
            labelA.Location = new Point(al, top2);
            labelV.Location = new Point(vl, top2);         
            int top3 = signalA.Margin.Top;
            signalA.Size = s;
            signalV.Size = s;
            signalA.Location = new Point(sl, top3);
            signalV.Location = new Point(vr, top3);
            this.ResumeLayout();
            this.PerformLayout();
            this.Refresh();
        }


        public void SetLimit(int aMax, int aMin, int vMax, int vMin)
        {
            signalA.MaxValue = aMax;
            signalA.MinValue = aMin;
            signalV.MaxValue = vMax;
            signalV.MinValue = vMin;
        }

        public void SetSignal(float a, float b)
        {
            signalA.CurValue = a;
            signalV.CurValue = b;
        }
        /// <summary>
        /// With a = 1.25, k = 0.25 and b = 0.75, the width may grow to 0.25*heightRatio+0.75 times
        /// 112, capped at 1.25 times. For MaxSize (400, 600) the height ratio is 2, so newratio is
        /// 1.25 and the width becomes 140, while the height stays 600.
        /// </summary>
        public static Size GetSize(Size MaxSize)
        {
            float a = 1.25f;
            float k = (a - 1) / 1;
            float b = a - 2 * k;
            int w = MaxSize.Width, h = MaxSize.Height;
            float ratiow = (float)MaxSize.Width / MinSize.Width;
            float ratioh = (float)MaxSize.Height / MinSize.Height;
            float newratio = ratioh * k + b;
            if (newratio > a) newratio = a;
            if (ratiow < 1) w = MinSize.Width;
            if (ratioh < 1) h = MinSize.Height;
            if (ratiow > newratio)
                w = (int)(MinSize.Width * newratio + 0.5f);

            return new Size(w, h);
        }

        public event ChangedEventHandler StatusChanged;
        private void BtnMute_Click(object sender, EventArgs e)
        {
            // Going through the Mute property keeps the button's checked look in step with the
            // state.
            this.Mute = !Mute;
            if (StatusChanged != null)
                StatusChanged(Chan, Mute);
        }
        [Bindable(true), Category("Custom"), DefaultValue(0)
           , Description("指定通道序号(颜色)")]
        public int Chan { get { return this.chan; }
            set
            {
                // Only channels 0 to 3 are accepted; other values are ignored. The box shows the
                // channel one-based.
                if (value < 0 || value >= 4) return;
                chan = value;                
                textBoxNum.Text = String.Format("{0}", chan+1);
                textBoxNum.BackColor = UserColor.Chan[chan];
            }
        }

        [Bindable(true), Category("Custom"), DefaultValue(true)
           , Description("显示或隐藏信号指示条")]
        public bool SignalVisible {
            get { return signalVisible; }
            set
            {
                signalVisible = value;
                signalA.Visible = value;
                signalV.Visible = value;
                labelA.Visible  = value;
                labelV.Visible  = value;
            }
        }

        [Bindable(true), Category("Custom"), DefaultValue(true)
           , Description("显示或隐藏静音按钮和TextBox")]
        public bool MuteVisible
        {
            get { return muteVisible; }
            set
            {
                // Only stores the flag; the button and box appear or disappear on the next
                // OnResize.
                muteVisible = value;
            }
        }
        public bool Mute         { get { return mute; } set { mute = value; btnMute.Checked = value; } }
        /// <summary>
        /// Write-only; sets just the button caption.
        /// </summary>
        public string Text       { set { btnMute.Text = value; } }

    }
}
