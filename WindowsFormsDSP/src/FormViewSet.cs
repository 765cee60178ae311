/*
 * Six numeric boxes, built in code, hold the maximum and minimum of the gain, phase and frequency
 * axes. A VIEW_SET_PARA message fills them, with each value clamped to its box's range. OK checks
 * that every maximum is above its minimum; if so, it raises the six values through MessageEvent
 * and closes. A Language message relabels the captions and buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Edits the axis ranges of a response plot: gain (left axis, dB), phase (right axis, degrees)
    /// and frequency (Hz). The page that opens it passes the current ranges in as VIEW_SET_PARA;
    /// OK sends the edited ranges back as VIEW_SET_PARA addressed to Main, which hands them to
    /// every page.
    /// </summary>
    public class FormViewSet : Form
    {
        /// <summary>
        /// Raised only by a valid OK; without a handler, OK just closes.
        /// </summary>
        public UserBaseMsgEvent MessageEvent;

        private Label labelGain;
        private Label labelPhase;
        private Label labelFrequ;
        private NumericUpDown numGainMax;
        private NumericUpDown numGainMin;
        private NumericUpDown numPhaseMax;
        private NumericUpDown numPhaseMin;
        private NumericUpDown numFrequMax;
        private NumericUpDown numFrequMin;
        private Button btnOK;
        private Button btnCancel;

        public FormViewSet()
        {
            InitializeComponent();
            ChangeLanguage();
        }

        public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            switch (cmd)
            {
                case MSG_TYPE.Language:
                    ChangeLanguage();
                    break;
                case MSG_TYPE.VIEW_SET_PARA:
                    OneValueMessage<ViewSetPara> view = msg as OneValueMessage<ViewSetPara>;
                    // A message without a value leaves the boxes as they were.
                    if (view != null && view.value != null)
                    {
                        SetValue(numGainMax, view.value.Gain_Max);
                        SetValue(numGainMin, view.value.Gain_Min);
                        SetValue(numPhaseMax, view.value.PhaseMax);
                        SetValue(numPhaseMin, view.value.PhaseMin);
                        SetValue(numFrequMax, view.value.FrequMax);
                        SetValue(numFrequMin, view.value.FrequMin);
                    }
                    break;
            }
            return 0;
        }

        private static void SetValue(NumericUpDown num, int value)
        {
            // NumericUpDown rejects values outside Minimum..Maximum, so the value is clamped
            // first; e.g. a gain of 120 shows as 100, and a frequency of 0 shows as 1.
            num.Value = Math.Max(num.Minimum, Math.Min(num.Maximum, value));
        }

        private void ChangeLanguage()
        {
            Text = Resource.ViewSet;
            // Units are appended to the translated word, so the resources hold only the axis
            // names.
            labelGain.Text = Resource.Gain + " dB";
            labelPhase.Text = Resource.Phase + " °";
            labelFrequ.Text = Resource.Frequency + " Hz";
            btnOK.Text = Resource.OK;
            btnCancel.Text = Resource.Cancel;
        }

        /// <summary>
        /// A range whose maximum is not above its minimum cannot be drawn, so its caption turns
        /// red and nothing is sent until it is put right.
        /// </summary>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            // The test is strictly greater, so an equal maximum and minimum fail too; a caption
            // goes back to its normal colour once its range is valid again.
            bool gain = numGainMax.Value > numGainMin.Value;
            bool phase = numPhaseMax.Value > numPhaseMin.Value;
            bool frequ = numFrequMax.Value > numFrequMin.Value;
            labelGain.ForeColor = gain ? SystemColors.ButtonFace : Color.Red;
            labelPhase.ForeColor = phase ? SystemColors.ButtonFace : Color.Red;
            labelFrequ.ForeColor = frequ ? SystemColors.ButtonFace : Color.Red;
            if (!gain || !phase || !frequ)
            {
                return;
            }
            ViewSetPara para = new ViewSetPara
            {
                Gain_Max = (int)numGainMax.Value,
                Gain_Min = (int)numGainMin.Value,
                PhaseMax = (int)numPhaseMax.Value,
                PhaseMin = (int)numPhaseMin.Value,
                FrequMax = (int)numFrequMax.Value,
                FrequMin = (int)numFrequMin.Value,
            };
            P2P p = new P2P(MsgSource.ViewSet);
            p.dest = MsgSource.Main;
            MessageEvent?.Invoke(p, MSG_TYPE.VIEW_SET_PARA, new OneValueMessage<ViewSetPara>(para));
            // No DialogResult is set here or on Cancel, so the caller learns of changes only
            // through the message.
            Close();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// A new box starts at value 0, and setting Minimum raises the value to it, so the
        /// frequency boxes start at 1 until a VIEW_SET_PARA arrives.
        /// </summary>
        private NumericUpDown NewNumeric(int x, int y, int min, int max, int tabIndex)
        {
            NumericUpDown num = new NumericUpDown();
            num.BackColor = Color.FromArgb(76, 83, 90);
            num.BorderStyle = BorderStyle.FixedSingle;
            num.ForeColor = Color.LightGray;
            num.Location = new Point(x, y);
            num.Maximum = max;
            num.Minimum = min;
            num.Size = new Size(70, 21);
            // Tab indexes run 0..5 across each max/min pair, row by row, before OK at 6 and Cancel
            // at 7.
            num.TabIndex = tabIndex;
            num.TextAlign = HorizontalAlignment.Center;
            Controls.Add(num);
            return num;
        }

        private Label NewLabel(int x, int y, string text)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.ForeColor = SystemColors.ButtonFace;
            label.Location = new Point(x, y);
            label.Text = text;
            Controls.Add(label);
            return label;
        }

        private Button NewButton(int x, int y, int tabIndex)
        {
            Button btn = new Button();
            btn.BackColor = Color.FromArgb(76, 83, 90);
            btn.FlatAppearance.BorderSize = 0;
            btn.FlatStyle = FlatStyle.Flat;
            btn.ForeColor = Color.LightGray;
            btn.Location = new Point(x, y);
            btn.Size = new Size(75, 25);
            btn.TabIndex = tabIndex;
            btn.UseVisualStyleBackColor = false;
            Controls.Add(btn);
            return btn;
        }

        /// <summary>
        /// The New* helpers create the controls and add each one to the form themselves, so no
        /// Controls.Add calls are needed here.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            NewLabel(110, 12, "Max");
            NewLabel(190, 12, "Min");
            labelGain = NewLabel(10, 40, "增益 dB");
            labelPhase = NewLabel(10, 70, "相位 °");
            labelFrequ = NewLabel(10, 100, "频率 Hz");
            // Gain in dB, phase in degrees; the frequency axis is logarithmic, so it starts at 1 Hz.
            numGainMax = NewNumeric(100, 37, -100, 100, 0);
            numGainMin = NewNumeric(180, 37, -100, 100, 1);
            numPhaseMax = NewNumeric(100, 67, -720, 720, 2);
            numPhaseMin = NewNumeric(180, 67, -720, 720, 3);
            numFrequMax = NewNumeric(100, 97, 1, 96000, 4);
            numFrequMin = NewNumeric(180, 97, 1, 96000, 5);
            btnOK = NewButton(60, 135, 6);
            btnOK.Text = "确定";
            btnOK.Click += new EventHandler(BtnOK_Click);
            btnCancel = NewButton(150, 135, 7);
            btnCancel.Text = "取消";
            btnCancel.Click += new EventHandler(BtnCancel_Click);

            AcceptButton = btnOK;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.FromArgb(28, 27, 23);
            ClientSize = new Size(265, 172);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormViewSet";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "视图设置";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
