/*
 * Unit tests drive the SyveTro WinForms controls without showing a window: protected input
 * handlers are invoked through reflection, and rendering is checked by drawing a control into a
 * bitmap and sampling pixels. The PanelBtnUion tests hook ValueChange and record the code and
 * value each step, release or typed entry reports. The drawing tests compare chosen pixels against
 * the control's colours before and after a state change.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using SyveTro;
using Xunit;

namespace AudioManage.Tests
{
    public class SyveTroTests
    {
        /// <summary>
        /// Looks up a non-public instance method whose single parameter type is exactly the runtime
        /// type of args, so passing a derived event-args type would find no overload and the Invoke
        /// call would fail on null.
        /// </summary>
        static void Raise(Control c, string method, object args) =>
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { args.GetType() }, null)
             .Invoke(c, new[] { args });

        /// <summary>
        /// Relies on the child order the panel creates: index 0 and 1 are the step buttons, index 2
        /// the text box.
        /// </summary>
        static T Child<T>(Control c, int index) where T : Control => (T)c.Controls[index];

        [Fact]
        public void PanelBtnUionReportsEachStepAndTypedValue()
        {
            var panel = new PanelBtnUion();
            panel.SetTabIndex(100, 7, "{0}");
            panel.SetMaxMin(10, 0, 0.5f);
            panel.Value = 3;
            var seen = new List<(int, float)>();
            panel.ValueChange += (code, value) => seen.Add((code, value));

            // Increment steps 3 by 0.5 to 3.5, decrement brings it back to 3, and typing 42 is
            // reported as the maximum 10.
            var inc = Child<ButtonChange>(panel, 1);
            Raise(inc, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Raise(inc, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Raise(Child<ButtonChange>(panel, 0), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));

            var box = Child<TextBoxValue>(panel, 2);
            box.Text = "42";
            Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Return));

            Assert.Equal(new[] { (7, 3.5f), (7, 3f), (7, 10f) }, seen);
        }

        [Fact]
        public void PanelBtnUionStopsStepsOnReleaseAfterChangesAreDisabled()
        {
            var panel = new PanelBtnUion();
            panel.SetTabIndex(100, 7, "{0}");
            panel.SetMaxMin(10, 0, 0.5f);
            panel.Value = 3;
            var seen = new List<float>();
            // The handler disables changes after the first report, so no further step may arrive.
            panel.ValueChange += (code, value) => { seen.Add(value); panel.DisableChange = true; };

            var inc = Child<ButtonChange>(panel, 1);
            Raise(inc, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Raise(inc, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            var wait = System.Diagnostics.Stopwatch.StartNew();
            // Pumps messages for 1.5 seconds so any timer-driven repeat would get a chance to
            // fire.
            while (wait.ElapsedMilliseconds < 1500)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }

            Assert.Equal(new[] { 3.5f }, seen);
        }

        [Fact]
        public void RoundStyleRoundsOnlyItsCorners()
        {
            var btn = PanelBtn.RectangleB(60, 30, UserColor.DspxChanEn, null);
            btn.RoundStyle = RoundStyle.RD_UP;
            btn.Checked = true;
            using (var bmp = new Bitmap(60, 30))
            {
                btn.DrawToBitmap(bmp, new Rectangle(0, 0, 60, 30));
                // Top corner pixels keep the background, while bottom corner pixels are filled
                // with the check colour.
                Assert.Equal(btn.BackColor.ToArgb(), bmp.GetPixel(1, 1).ToArgb());
                Assert.Equal(btn.BackColor.ToArgb(), bmp.GetPixel(57, 1).ToArgb());
                Assert.Equal(btn.CheckColor.ToArgb(), bmp.GetPixel(3, 26).ToArgb());
                Assert.Equal(btn.CheckColor.ToArgb(), bmp.GetPixel(56, 26).ToArgb());
            }
        }

        [Fact]
        public void FaderStripMeterIsEmptyUntilALevelArrives()
        {
            var strip = new SignalDisplayXandFader();
            using (var bmp = new Bitmap(strip.Width, strip.Height))
            {
                strip.DrawToBitmap(bmp, new Rectangle(0, 0, strip.Width, strip.Height));
                // With no level set, the sampled meter pixel shows the grey background; a level of
                // -30 turns it green.
                Assert.Equal(Color.FromArgb(187, 187, 187).ToArgb(), bmp.GetPixel(17, 420).ToArgb());
                strip.CurValue = -30;
                strip.DrawToBitmap(bmp, new Rectangle(0, 0, strip.Width, strip.Height));
                Assert.Equal(Color.FromArgb(45, 99, 45).ToArgb(), bmp.GetPixel(17, 420).ToArgb());
            }
        }
    }
}
