/*
 * Edits a single float through the keyboard and shows it as Format filled with tvalue times Av and
 * Unit. OnKeyDown maps Enter and Up/Down (Shift for a tenth of Step, Control for ten Steps) to an
 * opChange code. ChangeObj then works out the new value, snaps it to a step multiple, clamps it to
 * Min..Max and stores it through Value, which rewrites the text. Finally it reports Code and Value
 * through ValueChange. SetMaxMin must set the step and range first.
 */
using System.Windows.Forms;
using System;

namespace SyveTro
{
    public class TextBoxX : TextBox
    {
        public int Code { get; set; }
        public float Value
        {
            get { return tvalue; }
            set
            {
                tvalue = value;
                SetText();
            }
        }
        private float Step { get; set; }
        private float Max { get; set; }
        private float Min { get; set; }

        public float tvalue = 0;
        protected string Unit { get; set; }
        protected string Format = "{0}{1}";
        public bool DisableChange = false;

        protected float av = 1;
        /// <summary>
        /// Av is the display scale, and ap keeps its reciprocal for turning typed text back; e.g.
        /// with Av 100, a value of 0.5 shows as 50, and typing 75 stores 0.75.
        /// </summary>
        public float Av { get { return av; } set { av = value; ap = 1f / value; } }

        protected float ap = 1;

        public UionValueChange ValueChange;

        public void SetCode(int code, string format, string unit)
        {
            Code = code;
            Format = format;
            Unit = unit;
        }

        public void SetMaxMin(float max, float min, float step)
        {
            Max = max;
            Min = min;
            Step = step;
        }

        protected void SetText()
        {
            Text = string.Format(Format, tvalue * Av, Unit);
            Refresh();
        }

        protected private Change opChange = Change.NumNotChange;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            bool ok = false;
            switch (e.KeyData)
            {
                case Keys.Return: opChange = Change.NumEnter; ok = true; break;
                case Keys.Up: opChange = Change.NumAdd; ok = true; break;
                case Keys.Up | Keys.Shift: opChange = Change.NumAdd01; ok = true; break;
                case Keys.Up | Keys.Control: opChange = Change.NumAdd10; ok = true; break;
                case Keys.Down: opChange = Change.NumDec; ok = true; break;
                case Keys.Down | Keys.Shift: opChange = Change.NumDec01; ok = true; break;
                case Keys.Down | Keys.Control: opChange = Change.NumDec10; ok = true; break;
            }

            if (ok)
            {
                // With DisableChange set, the key is still consumed, but the text is reset from
                // Value and nothing changes or fires.
                if (DisableChange)
                {
                    SetText();
                    SelectAll();
                    e.Handled = true;
                    return;
                }
                ChangeObj();
                SelectAll();
                e.Handled = true;
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            SelectAll();
        }

        protected void ChangeObj()
        {
            double temp = Value;
            switch (opChange)
            {
                case Change.NumDec: temp -= Step; break;
                case Change.NumAdd: temp += Step; break;
                case Change.NumDec10: temp -= Step * 10; break;
                case Change.NumAdd10: temp += Step * 10; break;
                case Change.NumDec01: temp -= Step * 0.1f; break;
                case Change.NumAdd01: temp += Step * 0.1f; break;
                case Change.NumEnter:
                    try
                    {
                        // Strips Unit before parsing; if parsing fails, temp keeps the current
                        // Value, which is still snapped, clamped and reported.
                        temp = (float)double.Parse(string.IsNullOrWhiteSpace(Unit) ? Text : Text.Replace(Unit, "")) * ap;
                    }
                    catch { }
                    break;
            }
            if (opChange != Change.NumNotChange)
            {
                // Rounds to the nearest multiple of the step, with ties going toward zero, using a
                // tenth of Step for Shift moves. E.g. Step 0.5 and 1.3 + 0.5 = 1.8 gives 3.6
                // steps, rounded to 4, so the result is 2.0.
                double mul = ((opChange == Change.NumAdd01) || (opChange == Change.NumDec01)) ? (Step * 0.1f) : Step;
                double val = temp / mul;
                int val_i = (int)val;
                if (val - (int)val > 0.5) val_i++;
                if (val - (int)val < -0.5) val_i--;
                temp = val_i * mul;
            }
            // Clamping runs after snapping, so Max or Min is stored as is even when it is not a
            // step multiple.
            if (temp > Max) temp = Max;
            if (temp < Min) temp = Min;
            Value = (float)temp;

            ValueChange?.Invoke(Code, Value);
        }

    }
}
