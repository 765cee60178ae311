/*
 * A numeric spin control made of a decrement button, an increment button and a text box, holding a
 * float Value that it shows scaled by Av with an optional unit. Button presses, arrow keys, Return
 * and the mouse wheel each set opChange and then call ChangeObj. ChangeObj computes a new value
 * using either linear steps or a logarithmic position scale, clamps it to Min and Max, stores it
 * and raises ValueChange with Code. Holding a button repeats the step through one timer shared by
 * all instances, which fires faster the longer the button is held.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace SyveTro{

    public class PanelBtnUion : UserControl
    {
        public static readonly int TabIndexStart = 100;
        public static readonly int TabIndexStep = 3;

        /// <summary>
        /// These fields are static, so every instance shares one repeat timer. The intervals are in
        /// milliseconds.
        /// </summary>
        private static System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        private static int timer1st = 1000,
                           timer2nd = 100,
                           timer3rd = 25;
        private ButtonChange btnDec;
        private ButtonChange btnInc;
        private TextBoxValue textbx;
        /// <summary>
        /// The last requested operation. Each handler sets it before calling ChangeObj, and
        /// repeated timer ticks reuse it.
        /// </summary>
        private Change opChange;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// 0 gives linear steps snapped to Step; any other value uses the logarithmic scale in
        /// ChangeObj.
        /// </summary>
        public int StepType { get; set; }
        public int Code { get; set;}
        /// <summary>
        /// When true, buttons, wheel and keys leave Value unchanged, and the Return and arrow keys
        /// only redraw the text.
        /// </summary>
        public bool DisableChange;

        public float Value { get => tvalue;
            set
            {
                tvalue = value;
                SetText();
            }
        }
        /// <summary>
        /// Display scale: the text shows the stored value times Av, and ap keeps the reciprocal so
        /// parsed text converts back. With Av 1000, a stored 0.002 shows as 2, and typing 2 stores
        /// 0.002.
        /// </summary>
        public float Av
        {
            get => av;
            set
            {
                av = value;
                ap = 1 / value;
            }
        }

        void SetText()
        {
            // {0} gets the scaled value and {1} the unit, which is blank while the text box has
            // focus so the user edits a bare number.
            textbx.Text = string.Format(Format, tvalue * Av, UnitEn ? Unit : "");
            Refresh();
        }

        public float tvalue;
        float Step { get; set; }
        /// <summary>
        /// Max and Min start at 0, so until SetMaxMin is called ChangeObj clamps every result to 0.
        /// </summary>
        float Max { get; set; }
        float Min { get; set; }
        string Unit { get; set; }
        string Format = "{0}{1}";
        private float av = 1;
        private float ap = 1;

        bool UnitEn = true;

        public PanelBtnUion()
        {
            InitializeComponent();
            TabStop = false;
            BackColor = UserColor.BtnDefault;
            Font = new Font("宋体", 9, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));

            btnDec = new ButtonChange();
            btnInc = new ButtonChange();
            textbx = new TextBoxValue();

            btnDec.Text = "<";
            btnInc.Text = ">";
            btnInc.Location = new Point(86, 0);
            Controls.Add(btnDec);
            Controls.Add(btnInc);
            Controls.Add(textbx);

            btnDec.MouseDown += new MouseEventHandler(Btn_MouseDown);
            btnDec.MouseUp += new MouseEventHandler(Btn_MouseUp);
            btnDec.MouseLeave += new EventHandler(Btn_MouseLeave);
            btnInc.MouseDown += new MouseEventHandler(Btn_MouseDown);
            btnInc.MouseUp += new MouseEventHandler(Btn_MouseUp);
            btnInc.MouseLeave += new EventHandler(Btn_MouseLeave);
            textbx.Enter += new EventHandler(TextBox_Enter);
            textbx.KeyDown += new KeyEventHandler(TextBox_KeyDown);
            textbx.Leave += new EventHandler(TextBox_Leave);
            textbx.MouseWheel += new MouseEventHandler(TextBox_MouseWheel);

            StepType = 0;
        }

        public void SetTabIndex(int index, int code, string format)
        {
            SetTabIndex(index, code, format, "");
        }
        /// <summary>
        /// The children take tab indexes 0 to 2, and Btn_MouseDown tells the buttons apart by
        /// TabIndex 1 and 2, so the two must stay in step. New Format and Unit values show only at
        /// the next SetText.
        /// </summary>
        public void SetTabIndex(int index, int code, string format, string unit)
        {
            TabIndex = index;
            Code = code;
            Format = format;
            Unit = unit;
            textbx.TabIndex = 0;
            btnDec.TabIndex = 1;
            btnInc.TabIndex = 2;
        }

        public void SetMaxMin(float max, float min)
        {
            Max = max; Min = min;
        }
        public void SetMaxMin(float max, float min, float step)
        {
            Max = max; Min = min; Step = step;
        }

        private void Btn_MouseDown(object sender, MouseEventArgs e)
        {
            ButtonChange btn = (ButtonChange)sender;
            if (DisableChange)
                return;
            // The Tick handler is attached on each press and removed on release or leave. Removal
            // with a new delegate matches because it binds the same instance and method. ChangeObj
            // at the end gives an immediate step, and repeats begin after timer1st.
            timer.Tick += new EventHandler(Timer_Tick);
            timer.Interval = timer1st;
            timer.Enabled = true;
            timerCount = 0;
            switch(btn.TabIndex)
            {
                case 1:
                    opChange = Change.NumDec;
                    break;
                case 2:
                    opChange = Change.NumAdd;
                    break;
            }

            ChangeObj();
        }

        private void Btn_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing or leaving the button both stop the shared timer, so auto-repeat ends
            // however the press ends.
            timer.Enabled = false;
            timer.Tick -= new EventHandler(Timer_Tick);
        }

        private void Btn_MouseLeave(object sender, EventArgs e)
        {
            timer.Enabled = false;
            timer.Tick -= new EventHandler(Timer_Tick);
        }

        private void TextBox_Enter(object sender, EventArgs e)
        {
            TextBox tx = (TextBox)sender;
            if (DisableChange)
                return;
            UnitEn = false;
            SetText();
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBoxValue tx = (TextBoxValue)sender;
            bool _changed = false;
            // KeyData includes modifiers, so Ctrl+Up matches only NumAdd10, not plain Up. Unlisted
            // keys pass through to the text box.
            switch (e.KeyData)
            {
                case Keys.Return:
                    opChange = Change.NumEnter;
                    _changed = true;
                    break;
                case Keys.Up:
                    opChange = Change.NumAdd;
                    _changed = true;
                    break;
                case Keys.Down:
                    opChange= Change.NumDec;
                    _changed = true;
                    break;
                case Keys.Control | Keys.Up:
                    opChange = Change.NumAdd10;
                    _changed = true;
                    break;
                case Keys.Control | Keys.Down:
                    opChange = Change.NumDec10;
                    _changed = true;
                    break;
                case Keys.Shift | Keys.Up:
                    opChange = Change.NumAdd01;
                    _changed = true;
                    break;
                case Keys.Shift | Keys.Down:
                    opChange = Change.NumDec01;
                    _changed = true;
                    break;
            }
            if (_changed)
            {
                // Locked: rewrite the text from the stored value, discarding anything typed.
                if (DisableChange)
                {
                    SetText();
                    tx.SelectAll();
                    e.Handled = true;
                    return;
                }
                ChangeObj();
                tx.SelectAll();
                e.Handled = true;
            }
        }

        private void TextBox_Leave(object sender, EventArgs e)
        {
            // Leaving rewrites the text from the stored Value, so typed text not committed with
            // Return is dropped. ValueChange then reports the stored value.
            UnitEn = true;
            SetText();
            if(!DisableChange)
            {
                opChange = Change.NumEnter;
                ValueChange?.Invoke(Code, Value);
            }
        }

        private void TextBox_MouseWheel(object sender, MouseEventArgs e)
        {
            if (DisableChange)
                return;
            // ModifierKeys is compared exactly, so Shift+Ctrl falls through to a plain step.
            if (ModifierKeys == Keys.Shift)
                opChange = e.Delta > 0 ? Change.NumAdd01 : Change.NumDec01;
            else if (ModifierKeys == Keys.Control)
                opChange = e.Delta > 0 ? Change.NumAdd10 : Change.NumDec10;
            else
                opChange = e.Delta > 0 ? Change.NumAdd : Change.NumDec;
            ChangeObj();
        }

        private int timerCount = 0;
        private void Timer_Tick(object sender, EventArgs e)
        {
            timerCount++;
            // The first tick after 1000 ms switches to 100 ms. The count then climbs, and on the
            // 11th tick at 100 ms it switches to 25 ms, which stays because 25 is below timer2nd.
            if (timer.Interval >= timer1st)
            {
                timerCount = 0;
                timer.Interval = timer2nd;
            }
            if(timer.Interval >= timer2nd && timerCount > 10)
            {
                timerCount = 0;
                timer.Interval = timer3rd;
            }
            ChangeObj();
        }
        private void ChangeObj()
        {
            // The value is worked in double and cast back to float only after clamping.
            double value = Value;
            if (StepType == 0)
            {
                switch (opChange)
                {
                    case Change.NumDec: value -= Step; break;
                    case Change.NumAdd: value += Step; break;
                    case Change.NumDec10: value -= Step * 10; break;
                    case Change.NumAdd10: value += Step * 10; break;
                    case Change.NumDec01: value -= Step * 0.1f; break;
                    case Change.NumAdd01: value += Step * 0.1f; break;
                    case Change.NumEnter:
                        try
                        {
                            // The unit is stripped and the number is divided back by Av via ap. If
                            // parsing fails, the exception is swallowed and value keeps the
                            // current Value.
                            value = double.Parse(string.IsNullOrWhiteSpace(Unit) ? textbx.Text : textbx.Text.Replace(Unit, "")) * ap;
                        }
                        catch { }
                        break;
                }
                if (opChange != Change.NumEnter)
                {
                    // The result is rounded to the nearest multiple of Step, or of Step*0.1 for
                    // the fine variants. With Step 0.5 and value 1.3+0.5=1.8: a=3.6, b=3, the
                    // fraction 0.6 gives b=4, so the value is 2.0.
                    double unitvalue = opChange == Change.NumAdd01 || opChange == Change.NumDec01 ? Step * 0.1f : Step;
                    double a = value / unitvalue;
                    int b = (int)a;
                    if ((a - (int)a) > 0.5)
                        b++;
                    // A cast truncates toward zero, so negatives need their own test. For a=-3.6,
                    // b=-3 becomes -4. An exact .5 stays truncated.
                    if ((a - (int)a) < -0.5)
                        b--;
                    value = b * unitvalue;
                }
            }
            else
            {
                // Log mode treats the value as an index on a logarithmic grid starting at 10.
                // currvalue is the value rounded to an integer, used below to force a minimum
                // move.
                double currvalue = (int)(value + 0.5);
                double val = Math.Log10(value) - 1;
                // This is the log distance from 10 to 20014 split into 1053 equal positions, about
                // 0.0031352 each. The fine variants use a tenth of that.
                double per = (Math.Log10(20014) - Math.Log10(10)) / 1053;
                per *= opChange == Change.NumAdd01 || opChange == Change.NumDec01 ? 0.1 : 1;
                // Worked example for 1000: val=2, position=round(637.9)=638. NumAdd moves to 639,
                // giving 10^3.0034, about 1007.8, truncated to 1007.
                int position = (int)(val / per + 0.5);
                switch (opChange)
                {
                    case Change.NumDec:
                        position -= 1;
                        value = (int)(Math.Pow(10, 1 + per * position) + 0.05);
                        // Near 10 a grid step rounds to no change: 10 to position 1 gives about
                        // 10.07, which becomes 10. These checks force at least a 1 (or 10) integer
                        // move, so 10 becomes 11.
                        if (value > currvalue - 1)
                            value = currvalue - 1;
                        break;
                    case Change.NumAdd:
                        position += 1;
                        value = (int)(Math.Pow(10, 1 + per * position) + 0.05);
                        if (value < currvalue + 1)
                            value = currvalue + 1;
                        break;
                    case Change.NumDec10:
                        position -= 10;
                        value = (int)(Math.Pow(10, 1 + per * position) + 0.05);
                        if (value > currvalue - 10)
                            value = currvalue - 10;
                        break;
                    case Change.NumAdd10:
                        position += 10;
                        value = (int)(Math.Pow(10, 1 + per * position) + 0.05);
                        if (value < currvalue + 10)
                            value = currvalue + 10;
                        break;
                    case Change.NumDec01:
                        // The fine variants work in tenths: currvalue is rounded to 0.1, and the
                        // result moves by at least 0.1 or to the grid point rounded to 0.1.
                        currvalue = (int)(value * 10 + 0.5) * 0.1;
                        position -= 1;
                        value = Math.Pow(10, 1 + per * position);
                        if (value < currvalue - 0.1) {
                            value = (int)(value * 10 + 0.5) * 0.1;
                        } else {
                            value = currvalue - 0.1;
                        }
                        break;
                    case Change.NumAdd01:
                        currvalue = (int)(value * 10 + 0.5) * 0.1;
                        position += 1;
                        value = Math.Pow(10, 1 + per * position);
                        if (value > currvalue + 0.1) {
                            value = (int)(value * 10 + 0.5) * 0.1;
                        } else {
                            value = currvalue + 0.1;
                        }
                        break;
                    case Change.NumEnter:
                        try
                        {
                            value = double.Parse(string.IsNullOrWhiteSpace(Unit) ? textbx.Text : textbx.Text.Replace(Unit, "")) * ap;
                        } catch { }
                        break;
                }
            }
            // Max is applied before Min, so if Min exceeds Max the result is Min.
            if (value > Max)
                value = Max;
            if (value < Min)
                value = Min;
            Value = (float)value;
            // Every committed change fires ValueChange, even when clamping left the value
            // unchanged.
            ValueChange?.Invoke(Code, Value);
        }

        /// <summary>
        /// The receiver gets this control's Code and the new Value.
        /// </summary>
        public UionValueChange ValueChange;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Transparent;
            ForeColor = SystemColors.ControlLightLight;
            Margin = new Padding(0);
            Name = "PanelBtnUion";
            Size = new Size(113, 35);
            ResumeLayout(false);
        }
    }
}
