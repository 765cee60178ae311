/*
 * Editing control for grid text cells that catches the Return key: it shows a message box and
 * reports the key as handled, and passes every other key to the base processing.
 */
using System.Windows.Forms;

namespace SyveTro
{
    public class CustomDataGridViewTextBoxEditingControl : DataGridViewTextBoxEditingControl

    {

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Return)
            {
                MessageBox.Show("Enter key was pressed while editing cell.");
                return true;
            }
            else
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }
    }
}
