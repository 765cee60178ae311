/*
 * A user control for one channel that shows two level bars side by side, a read-only box with the
 * channel number, and a mute toggle button below them. OnResize lays everything out from the
 * current size and the static MinSize. The button and number box are stacked up from the bottom
 * edge, the labels sit above them, and the bars fill the remaining height, each centred in its
 * half of the width. Callers set ranges with SetLimit and feed levels with SetSignal. A button
 * click flips Mute and raises StatusChanged with the channel index.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyveTro
{
    /// <summary>
    /// 静音显示，音频模拟数字显示
    /// </summary>
    public partial class MuteAV : UserControl
    {
        #region 公开变量
        /// <summary>
        /// Base size at scale 1. GetSize and OnResize both scale against it, and the designer
        /// layout matches it.
        /// </summary>
        public static Size MinSize = new Size(112, 300);
        public int chan = 0;
        #endregion
        #region 四：一些事件
        [Bindable(true), Category("Custom"), DefaultValue(0), Description("指定通道序号(颜色)")]
        public int Chan
        {
            get { return chan; }
            set
            {
                // Only channels 0 to 3 are accepted, and other values leave the display unchanged.
                // The box shows the one-based number, so chan 2 displays 3.
                if (value < 0 || value >= 4)
                    return;
                chan = value;
                textBoxNum.Text = string.Format("{0}", chan + 1);
                textBoxNum.BackColor = UserColor.Chan[chan];
            }
        }
        [Bindable(true), Category("Custom"), DefaultValue(true), Description("显示或隐藏信号指示条")]
        public bool SignalVisible
        {
            set
            {
                // Shows or hides both bars and both labels together. This is also the only member
                // that makes labelV and signalV visible again after Type 2 has hidden them.
                signalVisible = value;
                signalA.Visible = value;
                signalV.Visible = value;
                labelA.Visible = value;
                labelV.Visible = value;
            }
            get { return signalVisible; }
        }
        [Bindable(true), Category("Custom"), DefaultValue(true), Description("显示或隐藏静音按钮和TextBox")]
        public bool MuteVisible
        {
            set
            {
                // Only the flag is stored here. OnResize reads it to show or hide the button and
                // number box and to give their height to the bars, so the change appears at the
                // next resize.
                muteVisible = value;
            }
            get { return muteVisible; }
        }
        private bool signalVisible;
        private bool muteVisible;
        /// <summary>
        /// 静音状态
        /// </summary>
        public bool Mute
        {
            set
            {
                // Setting Mute updates the button's checked look but raises no StatusChanged; only
                // a click does.
                mute = value;
                btnMute.Checked = value;
            }
            get
            {
                return mute;
            }
        }
        private bool mute;

        /// <summary>
        /// Handlers receive the zero-based channel index and the new mute state.
        /// </summary>
        public delegate void ChangedEventHandler(int num, bool val);
        public event ChangedEventHandler StatusChanged;

        public int Type
        {
            get { return type; }
            set
            {
                type = value;
                // Each type relabels the two bars. Values other than 0 to 3 are stored without
                // changing anything on screen.
                switch (value)
                {
                    default:
                        break;
                    case 0:
                        labelA.Text = "A";
                        labelV.Text = "V";
                        labelA.Font = new Font("Georgia", 15, FontStyle.Bold, GraphicsUnit.Point, 0);
                        labelV.Font = new Font("Georgia", 15, FontStyle.Bold, GraphicsUnit.Point, 0);
                        break;
                    case 1:
                        labelA.Text = "Analog";
                        labelV.Text = "Digital";
                        labelA.Font = new Font("Courier New", 8, FontStyle.Bold, GraphicsUnit.Point, 0);
                        labelV.Font = new Font("Courier New", 8, FontStyle.Bold, GraphicsUnit.Point, 0);
                        break;
                    case 2:
                        labelA.Text = "Analog";
                        labelV.Text = "Digital";
                        labelA.Font = new Font("Courier New", 8, FontStyle.Bold, GraphicsUnit.Point, 0);
                        labelV.Font = new Font("Courier New", 8, FontStyle.Bold, GraphicsUnit.Point, 0);
                        // Type 2 hides the right bar and its label, leaving only the left one.
                        labelV.Visible = false;
                        signalV.Visible = false;
                        break;
                    case 3:
                        labelA.Text = "L";
                        labelV.Text = "R";
                        labelA.Font = new Font("Georgia", 15, FontStyle.Bold, GraphicsUnit.Point, 0);
                        labelV.Font = new Font("Georgia", 15, FontStyle.Bold, GraphicsUnit.Point, 0);
                        break;
                }
            }
        }
        private int type = 0;
        /// <summary>
        /// Hides the control's Text with a setter-only property that relabels the mute button
        /// instead.
        /// </summary>
        public new string Text
        {
            set
            {
                btnMute.Text = value;
            }
        }
        #endregion
        #region 构造函数
        public MuteAV()
        {
            InitializeComponent();
            // These colours replace the ones set in the designer.
            btnMute.CheckedColor = UserColor.BtnMute;
            btnMute.UnCheckColor = UserColor.BtnUnMute;
            // The fields start false, so they are set here to match the true defaults declared on
            // the properties.
            signalVisible = true;
            muteVisible = true;
        }
        #endregion Constructor
        #region 二：公开方法
        /// <summary>
        /// Computes a size for a given area. Height fills the area but never drops below 300, and
        /// width may grow with height by at most 25%. resize2 is 0.25 and resize3 is 0.75, so the
        /// width cap is 0.25 × height ratio + 0.75, limited to 1.25. Example: for 200 × 450 the
        /// height ratio is 1.5 and the cap 1.125. The width ratio of 1.79 exceeds the cap, so the
        /// result is 126 (112 × 1.125, rounded) by 450.
        /// </summary>
        public static Size GetSize(Size MaxSize)
        {
            float resize1 = 1.25f;
            float resize2 = (resize1 - 1) / 1;
            float resize3 = resize1 - 2 * resize2;
            int width = MaxSize.Width;
            int height = MaxSize.Height;

            float resize4 = (float)MaxSize.Width / (float)MinSize.Width;
            float resize5 = (float)MaxSize.Height / (float)MinSize.Height;
            float resize6 = resize5 * resize2 + resize3;
            if (resize6 > resize1)
            {
                resize6 = resize1;
            }
            if (resize4 < 1)
            {
                width = MinSize.Width;
            }
            if (resize5 < 1)
            {
                height = MinSize.Height;
            }
            if (resize4 > resize6)
            {
                width = (int)(MinSize.Width * resize6 + 0.5f);
            }
            return new Size(width, height);
        }
        #endregion OpenMethods
        #region 三：私有方法
        protected override void OnResize(EventArgs e)
        {
            this.SuspendLayout();
            // resize scales the button height with the width: at 112 wide it is 1, and at 224 it
            // is 2, making the button 60 high.
            float resize = (float)(this.Width) / (float)MinSize.Width;
            int x, y, w, h;
            // w and h are the space one bar may use. w is half the width less the margins and 5; h
            // is the height left after the button, number box, labels and top margin. With the
            // designer sizes at 112 × 300, w = 56 − 4 − 5 = 47 and h = 300 − 32 − 30 − 26 − 2 =
            // 210.
            w = (int)(this.Width / 2 - signalA.Margin.Left - signalA.Margin.Right -5);
            h = (int)(this.Height);
            h -= muteVisible ? (btnMute.Margin.Bottom + (int)(btnMute.MinimumSize.Height * resize + 0.5f)) : 0;
            h -= muteVisible ? (btnMute.Margin.Top + textBoxNum.Height) : 0;
            h -= (labelA.Margin.Bottom + labelA.Height);
            h -= signalA.Margin.Top;
            Size size = SignalDisplay.GetSize(new Size(w, h));
            // x1 centres the left bar in the left half, and x2 puts the right bar at the same
            // offset in the right half.
            int x1 = this.Width / 4 - size.Width / 2;
            int x2 = this.Width / 2 + x1;
            if (muteVisible)
            {
                // Visibility is switched only when it differs from muteVisible.
                if (btnMute.Visible == false)
                {
                    btnMute.Visible = true;
                    textBoxNum.Visible = true;
                }

                w = (int)(this.Width - btnMute.Margin.Left - btnMute.Margin.Right);
                h = (int)(btnMute.MinimumSize.Height * resize + 0.5f);
                btnMute.Size = new Size(w, h);
                // The button is pinned to the bottom and the number box sits just above it. At 112
                // × 300 this gives y = 268 for the button and 238 for the box, the designer
                // positions.
                y = (this.Height - (btnMute.Margin.Bottom + btnMute.Height));
                btnMute.Location = new Point(btnMute.Margin.Left, y);

                w = (int)(this.Width - textBoxNum.Margin.Left - textBoxNum.Margin.Right);
                y -= (btnMute.Margin.Top + textBoxNum.Height);
                textBoxNum.Width = w;
                textBoxNum.Location = new Point(textBoxNum.Margin.Left, y);
            }
            else
            {
                if (btnMute.Visible == true)
                {
                    btnMute.Visible = false;
                    textBoxNum.Visible = false;
                }
            }
            // Labels are centred under their bars, and y here holds labelV's x. Their top sits
            // above the number box, or above the bottom edge when the box is hidden: 238 − 26 =
            // 212 at the base size.
            x = x1 + (int)((size.Width - labelA.Width) * 0.5f);
            y = x2 + (int)((size.Width - labelV.Width) * 0.5f);
            h = (muteVisible == true ? textBoxNum.Top : this.Height) - (labelA.Margin.Bottom + labelA.Height);
            labelA.Location = new Point(x, h);
            labelV.Location = new Point(y, h);
            y = (int)(signalA.Margin.Top);
            signalA.Size = size;
            signalV.Size = size;
            signalA.Location = new Point(x1, y);
            signalV.Location = new Point(x2, y);
            this.ResumeLayout();
            this.PerformLayout();
            this.Refresh();
        }

        /// <summary>
        /// Sets each bar's range and starts its peak at the new minimum.
        /// </summary>
        public void SetLimit(int aMax, int aMin, int vMax, int vMin)
        {
            signalA.MaxValue = aMax;
            signalA.MinValue = aMin;
            signalA.PekValue = aMin;
            signalV.MaxValue = vMax;
            signalV.MinValue = vMin;
            signalV.PekValue = vMin;
        }

        /// <summary>
        /// a drives the left bar and b drives the right bar.
        /// </summary>
        public void SetSignal(float a, float b)
        {
            signalA.CurValue = a;
            signalV.CurValue = b;
        }

        private void BtnMute_Click(object sender, EventArgs e)
        {
            // The Mute setter also checks the button; listeners then get the channel and the new
            // state.
            Mute = !Mute;
            StatusChanged?.Invoke(Chan, Mute);
        }
        #endregion
    }
}
