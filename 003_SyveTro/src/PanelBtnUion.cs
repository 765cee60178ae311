/*
 * Provides a numeric spin editor made of a decrement button, a text box and an increment button.
 * It keeps a float in internal units and shows it multiplied by Av, with a format string and a
 * unit. Button presses, arrow keys, the mouse wheel and the Return key each set the pending
 * operation in opChange and then call ChangeObj. ChangeObj computes the new value, clamps it to
 * Min and Max, stores it through Value and raises ValueChange with Code. Holding a button repeats
 * the change through one timer shared by every instance, and the repeat speeds up the longer it
 * runs. SetTabIndex and SetMaxMin must be called before use, since button handling depends on the
 * tab indexes they assign and clamping depends on the bounds.
 */
using System;
using System.Windows.Forms;


namespace SyveTro
{
    public class PanelBtnUion : UserControl
    {
        private ButtonChange btnDec, btnInc;
        private TextBoxValue textbx;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Identifier passed back through ValueChange so one handler can tell several editors
        /// apart.
        /// </summary>
        public int Code
        {
            get;
            set;
        }

        /// <summary>
        /// Stored value in internal units; the number shown is this times Av.
        /// </summary>
        public float tvalue;
        public float Value
        {
            get { return tvalue; }
            // Every assignment rewrites the text box, including the assignments made by ChangeObj.
            set
            {
                tvalue = value;
                SetText();
            }
        }

        private string Format = "{0}{1}";
        private float av = 1;//整数值转按钮值
        private float ap = 1;//按钮值转整数值
        public float Av
        {
            get { return av; }
            // Keeping ap as the reciprocal lets typed text be converted back: with Av = 1000 a
            // stored 0.5 shows as 500, and typing 250 stores 0.25. A zero Av gives an infinite ap
            // under float division.
            set
            {
                av = value;
                ap = 1 / value;
            }
        }

        /// <summary>
        /// Cleared while the text box has focus so the user edits the bare number, and set again on
        /// leaving.
        /// </summary>
        private bool UnitEn = true;
        private void SetText()
        {
            // Format receives the scaled value as {0} and the unit, or an empty string, as {1}.
            textbx.Text = string.Format(Format, tvalue * Av, UnitEn ? Unit : "");
            this.Refresh();
        }
        public static readonly int TabIndexStart = 100;
        public static readonly int TabIndexStep = 3;
        public int StepType { get; set; }
        /// <summary>
        /// Static, so every instance shares one auto-repeat timer and its Tick subscription.
        /// </summary>
        private static Timer timer = new Timer();
        /// <summary>
        /// Auto-repeat intervals in milliseconds: the wait before repeating starts, then the early
        /// repeat rate, then the fast rate.
        /// </summary>
        private static int timer1st = 1000, timer2nd = 100, timer3rd = 25;
        private float Step { get; set; }
        private float Max { get; set; }
        private float Min { get; set; }
        /// <summary>
        /// Text appended after the number for display and stripped again before parsing.
        /// </summary>
        private string Unit { get; set; }
        public PanelBtnUion()
        {
            InitializeComponent();
            this.TabStop = false;
            this.BackColor = UserColor.BtnDefault;
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            btnDec = new ButtonChange();
            btnInc = new ButtonChange();
            textbx = new TextBoxValue();
            btnDec.Text = "<";
            btnInc.Text = ">";
            btnInc.Location = new System.Drawing.Point(86, 0);
            this.Controls.Add(btnDec);
            this.Controls.Add(btnInc);
            this.Controls.Add(textbx);

            btnDec.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Btn_MouseDown);
            btnDec.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Btn_MouseUp);
            btnDec.MouseLeave += new System.EventHandler(this.Btn_MouseLeave);

            btnInc.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Btn_MouseDown);
            btnInc.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Btn_MouseUp);
            btnInc.MouseLeave += new System.EventHandler(this.Btn_MouseLeave);

            textbx.Enter += new System.EventHandler(this.TextBox_Enter);
            textbx.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
            textbx.Leave += new System.EventHandler(this.TextBox_Leave);
            textbx.MouseWheel += new MouseEventHandler(this.TextBox_MouseWheel);
            // Zero selects linear stepping in ChangeObj; any other value selects the logarithmic
            // grid.
            StepType = 0;
        }
        /// <summary>
        /// The child tab indexes set here are what Btn_MouseDown reads to tell the decrement button
        /// (1) from the increment button (2).
        /// </summary>
        public void SetTabIndex(int index, int code, string format, string unit)
        {
            this.TabIndex = index;
            Code = code;
            Format = format;
            Unit = unit;
            textbx.TabIndex = 0;
            btnDec.TabIndex = 1;
            btnInc.TabIndex = 2;
        }
        /// <summary>
        /// Until this is called, Max, Min and Step are all 0, so every change clamps to 0.
        /// </summary>
        public void SetMaxMin(float max, float min, float step)
        {
            Max = max; Min = min;
            Step = step;
        }
        private void Btn_MouseDown(object sender, MouseEventArgs e)
        {
            Button ob = (Button)sender;
            // The handler is added on each press and removed on release or leave, so the shared
            // timer only drives the control being pressed.
            timer.Tick += Timer_Tick;
            timer.Interval = timer1st;
            timer.Enabled = true;
            timerCount = 0;
            // Any other tab index leaves opChange as it was from the previous operation.
            switch (ob.TabIndex)
            {
                case 1:
                    opChange = Change.NumDec;
                    break;
                case 2:
                    opChange = Change.NumAdd;
                    break;
            }
            // The first step is applied at once; repeats come later from Timer_Tick.
            ChangeObj();
        }
        private void Btn_MouseUp(object sender, MouseEventArgs e)
        {
            timer.Enabled = false;
            timer.Tick -= Timer_Tick;
        }
        private void Btn_MouseLeave(object sender, EventArgs e)
        {
            timer.Enabled = false;
            timer.Tick -= Timer_Tick;
        }
        private void TextBox_Enter(object sender, EventArgs e)
        {
            TextBox ob = (TextBox)sender;
            // Redraws without the unit and selects everything, so typing replaces the whole
            // number.
            UnitEn = false;
            SetText();
            ob.SelectAll();
        }
        private void TextBox_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            TextBoxValue ob = (TextBoxValue)sender;
            bool chanenable = false;
            // KeyData includes modifiers, so Ctrl+Up matches only the Control | Up case and not
            // plain Up. Other combinations leave opChange unchanged and skip ChangeObj.
            switch (e.KeyData)
            {
                case Keys.Return:
                    opChange = Change.NumEnter;
                    chanenable = true;
                    break;
                case Keys.Up:
                    opChange = Change.NumAdd;
                    chanenable = true;
                    break;
                case Keys.Down:
                    opChange = Change.NumDec;
                    chanenable = true;
                    break;
                case Keys.Control | Keys.Up:
                    opChange = Change.NumAdd10;
                    chanenable = true;
                    break;
                case Keys.Control | Keys.Down:
                    opChange = Change.NumDec10;
                    chanenable = true;
                    break;
                case Keys.Shift | Keys.Up:
                    opChange = Change.NumAdd01;
                    chanenable = true;
                    break;
                case Keys.Shift | Keys.Down:
                    opChange = Change.NumDec01;
                    chanenable = true;
                    break;
            }
            if (chanenable)
            {
                ChangeObj();
                ob.SelectAll();
            }
            // Every key is marked handled, not only the mapped ones.
            e.Handled = true;
        }
        private void TextBox_Leave(object sender, EventArgs e)
        {
            TextBox ob = (TextBox)sender;
            UnitEn = true;
            // Restoring the display from the stored value discards text that was typed but not
            // confirmed with Return.
            SetText();
            opChange = Change.NumEnter;
            // Handlers are notified on every focus loss, even when the value did not change.
            if (ValueChange != null)
                ValueChange(Code, Value);
        }
        private void TextBox_MouseWheel(object sender, MouseEventArgs e)
        {
            // ModifierKeys must equal Shift or Control alone; with both held, or with neither, the
            // wheel uses the normal step.
            if (ModifierKeys == Keys.Shift)
                opChange = (e.Delta > 0) ? Change.NumAdd01 : Change.NumDec01;
            else if (ModifierKeys == Keys.Control)
                opChange = (e.Delta > 0) ? Change.NumAdd10 : Change.NumDec10;
            else
                opChange = (e.Delta > 0) ? Change.NumAdd : Change.NumDec;
            ChangeObj();
        }
        private void Timer_Tick(object sender, EventArgs e)
        {
            // With the intervals above, the first tick comes after 1000 ms and switches to 100 ms
            // with the count reset. The eleventh 100 ms tick makes timerCount exceed 10 and
            // switches to 25 ms, after which neither condition holds again. Every tick applies one
            // step.
            timerCount++;
            if (timer.Interval >= timer1st)
            {
                timerCount = 0;
                timer.Interval = timer2nd;
            }
            if (timer.Interval >= timer2nd && timerCount > 10)
            {
                timerCount = 0;
                timer.Interval = timer3rd;
            }
            ChangeObj();
        }

        /// <summary>
        /// Invoked with Code and the new Value after each change and on focus loss; it may be null.
        /// </summary>
        public UionValueChange ValueChange;
        private Change opChange;
        private int timerCount = 0;
        private void ChangeObj()
        {
            // Works in double and narrows to float only when storing, so the rounding below is
            // done in double.
            double value = Value;
            if (StepType == 0)
            {
                switch (opChange)
                {
                    case Change.NumDec:
                        value -= Step;
                        break;
                    case Change.NumAdd:
                        value += Step;
                        break;
                    case Change.NumDec10:
                        value -= Step * 10;
                        break;
                    case Change.NumAdd10:
                        value += Step * 10;
                        break;
                    case Change.NumDec01:
                        value -= Step * 0.1f;
                        break;
                    case Change.NumAdd01:
                        value += Step * 0.1f;
                        break;
                    case Change.NumEnter:
                        try
                        {
                            // The unit text is removed before parsing, and the parsed number is
                            // scaled back by ap. If parsing throws, value keeps the current Value.
                            // Entered values are not snapped to the step grid.
                            value = ((float)double.Parse(string.IsNullOrEmpty(Unit) ? textbx.Text : textbx.Text.Replace(Unit, ""))) * ap;
                        }
                        catch
                        { }
                        break;
                }
                // Snaps the result to a multiple of the step used. Fractions above 0.5 round away
                // from zero and exactly 0.5 is truncated: with Step 0.5 and a value of 1.2, adding
                // gives 1.7, n = 3.4, num = 3 and the result is 1.5. The tenfold operations still
                // snap to Step.
                if (opChange != Change.NumEnter)
                {
                    double _step = opChange == Change.NumDec01 || opChange == Change.NumAdd01 ? Step * 0.1f : Step;
                    double n = value / _step;
                    int num = (int)n;
                    if (n - (int)n > 0.5)
                        num += 1;
                    if (n - (int)n < -0.5)
                        num += -1;
                    value = num * _step;
                }
            }
            else
            {
                // Places values on a geometric grid. The grid position point is the rounded
                // (log10(value) - 1) / per, and each step moves point and takes 10^(1 + per *
                // point). This mode needs a positive value for the logarithm.
                double current = (int)(value + 0.5f);
                double decade = Math.Log10(value) - 1;
                double per = (Math.Log10(20014) - Math.Log10(10)) / (3 * 351);
                // Fine operations use a grid ten times denser.
                per *= (opChange == Change.NumDec01 || opChange == Change.NumAdd01) ? 0.1 : 1;
                int point = (int)((decade / per) + 0.5);
                switch (opChange)
                {
                    case Change.NumDec:
                        point--;
                        // Whole-number steps truncate the grid value and force a change of at
                        // least 1, or 10 for the tenfold cases. At 100, point is 319; point 320
                        // gives about 100.75, which truncates to 100. That is below 101, so the
                        // result is 101.
                        value = (int)(Math.Pow(10, 1 + per * point) + 0.05);
                        if (value > current - 1)
                            value = (current - 1);
                        break;
                    case Change.NumAdd:
                        point++;
                        value = (int)(Math.Pow(10, 1 + per * point) + 0.05);
                        if (value < current + 1)
                            value = (current + 1);
                        break;
                    case Change.NumDec10:
                        point -= 10;
                        value = (int)(Math.Pow(10, 1 + per * point) + 0.05);
                        if (value > current - 10)
                            value = (current - 10);
                        break;
                    case Change.NumAdd10:
                        point += 10;
                        value = (int)(Math.Pow(10, 1 + per * point) + 0.05);
                        if (value < current + 10)
                            value = (current + 10);
                        break;
                    case Change.NumDec01:
                        // Fine steps work in tenths: the grid value is rounded to one decimal when
                        // it moves further than 0.1, otherwise the value moves by exactly 0.1.
                        current = (int)(value * 10 + 0.5) * 0.1;
                        point -= 1;
                        value = Math.Pow(10, 1 + per * point);
                        if (value < current - 0.1)
                            value = (int)(value * 10 + 0.5) * 0.1;
                        else
                            value = current - 0.1;
                        break;
                    case Change.NumAdd01:
                        current = (int)(value * 10 + 0.5) * 0.1;
                        point += 1;
                        value = Math.Pow(10, 1 + per * point);
                        if (value > current + 0.1)
                            value = (int)(value * 10 + 0.5) * 0.1;
                        else
                            value = current + 0.1;
                        break;
                    case Change.NumEnter:
                        try
                        {
                            value = ((float)double.Parse(string.IsNullOrEmpty(Unit) ? textbx.Text : textbx.Text.Replace(Unit, ""))) * ap;
                        }
                        catch
                        { }
                        break;
                }
            }
            // Clamping runs in every mode, including typed input. Max is checked first, so if Min
            // exceeds Max the result is Min.
            if (value > Max)
            {
                value = Max;
            }

            if (value < Min)
            {
                value = Min;
            }
            // Storing through Value redraws the text before handlers are notified.
            Value = (float)value;
            if (ValueChange != null)
                ValueChange(Code, Value);
        }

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
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "PanelBtnUion";
            this.Size = new System.Drawing.Size(113, 35);
            this.ResumeLayout(false);
        }
    }
}
