/*
 * Grid that stops Return from moving to the next row. On key-down, Return is only marked handled.
 * Dialog-key processing then copies the text of an open text-box editor into the current cell, and
 * reports Return as consumed whether or not a cell is being edited.
 */
using System;
using System.Windows.Forms;

namespace SyveTro
{
    public class DataGridViewCustom : DataGridView
    {
        public DataGridViewCustom()
        {
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                e.Handled = true;
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Return)
            {
                TextBox tb = this.EditingControl as TextBox;
                if (tb != null)
                {
                    tb.SelectAll();
                    // object.Equals also compares type, so a cell holding the int 5 and an editor
                    // showing "5" count as different, and the string is written into the cell.
                    if (!object.Equals(CurrentCell.Value, tb.Text))
                    {
                        CurrentCell.Value = tb.Text;
                    }
                }
                return true;
            }
            else
            {
                return base.ProcessDialogKey(keyData);
            }
        }
    }
}
