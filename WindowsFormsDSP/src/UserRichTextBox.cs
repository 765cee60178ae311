/*
 * A RichTextBox with an arrow cursor that drops a fixed set of window messages before they reach
 * the base control.
 */
using System.Windows.Forms;

namespace WindowsFormsDSP {
    public class UserRichTextBox:RichTextBox {
        public UserRichTextBox() {
            this.Cursor = Cursors.Arrow;
        }

        protected override CreateParams CreateParams {
            get {
                return base.CreateParams;
            }
        }

        protected override void WndProc(ref Message m) {
            // Listed messages are swallowed; all others go to base.WndProc.
            if (m.Msg == 0x0007 || m.Msg == 0x201 || m.Msg == 0x202 || m.Msg == 0x203 || m.Msg == 0x204 || m.Msg == 0x205 || m.Msg == 0x206 || m.Msg == 0x100 || m.Msg == 0x101) {
         }
            else {
                base.WndProc(ref m);
            }
        }
   
    }
}
