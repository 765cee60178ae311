using System.Drawing;
using System.Windows.Forms;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Message boxes of the program, shown with System.Windows.Forms.MessageBox. The Rectangle
    /// overloads take the Bounds of the window that asks; the open form with those bounds owns the
    /// box, so the box stays in front of it. With no such form the box is shown without an owner.
    /// </summary>
    public static class MessageBoxEx
    {
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(text, caption, buttons);
        }

        public static DialogResult Show(Rectangle owner, string text, string caption)
        {
            return Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        public static DialogResult Show(Rectangle owner, string text, string caption, MessageBoxButtons buttons)
        {
            return Show(owner, text, caption, buttons, MessageBoxIcon.None);
        }

        public static DialogResult Show(Rectangle owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            Form form = FindForm(owner);
            if (form == null)
            {
                return MessageBox.Show(text, caption, buttons, icon);
            }
            return MessageBox.Show(form, text, caption, buttons, icon);
        }

        private static Form FindForm(Rectangle bounds)
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form.Visible && form.Bounds == bounds)
                {
                    return form;
                }
            }
            return null;
        }
    }
}
