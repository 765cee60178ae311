/*
 * Splits the record's FileName at its last dot and lets the part before the dot be edited. On OK,
 * the trimmed text is joined back to the kept extension in the same record object.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WindowsFormsDSP.SQLite.Dspp;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Renames one record of the DSP-PRO/DSP-T preset store. The record's FileName is what names
    /// its scheme mode (for example "DSPT 2IN-4OUT 2024.05.21.schme", looked up by FormSchme), so
    /// the mode text is edited and the extension, which tells scheme, preset and environment
    /// apart, is kept. OK changes the record; the caller stores it.
    /// </summary>
    public class FormSchmeModeDspp : Form
    {
        private PresetRecordDspp record;
        private string extension;
        private Label labelName;
        private TextBox textBoxName;
        private Label labelExt;
        private Button btnOK;
        private Button btnCancel;

        public FormSchmeModeDspp(ref PresetRecordDspp record)
        {
            InitializeComponent();
            this.record = record;
            Text = Resource.Schme;
            labelName.Text = Resource.NName;
            btnOK.Text = Resource.OK;
            btnCancel.Text = Resource.Cancel;
            // A double-click on a row whose name is not in the store gives no record.
            string name = record == null ? "" : (record.FileName ?? "");
            int dot = name.LastIndexOf('.');
            // E.g. "Mode A.schme" gives "Mode A" and ".schme"; a name without a dot is edited
            // whole with an empty extension, and "a.b.c" keeps only ".c".
            extension = dot < 0 ? "" : name.Substring(dot);
            textBoxName.Text = name.Substring(0, name.Length - extension.Length);
            labelExt.Text = extension;
            // Without a record, OK stays disabled and only Cancel closes the dialog.
            btnOK.Enabled = record != null;
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            string name = textBoxName.Text.Trim();
            // A name that trims to empty is refused and the box keeps focus; leading and trailing
            // spaces are dropped before saving.
            if (name.Length == 0)
            {
                textBoxName.Focus();
                return;
            }
            record.FileName = name + extension;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            labelName = new Label();
            textBoxName = new TextBox();
            labelExt = new Label();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // labelName
            // 
            labelName.AutoSize = true;
            labelName.ForeColor = SystemColors.ButtonFace;
            labelName.Location = new Point(12, 24);
            labelName.Name = "labelName";
            labelName.Text = "名称";
            // 
            // textBoxName
            // 
            textBoxName.BackColor = Color.FromArgb(76, 83, 90);
            textBoxName.BorderStyle = BorderStyle.FixedSingle;
            textBoxName.Font = new Font("微软雅黑", 9F);
            textBoxName.ForeColor = Color.LightGray;
            textBoxName.Location = new Point(70, 20);
            textBoxName.Name = "textBoxName";
            textBoxName.Size = new Size(300, 23);
            textBoxName.TabIndex = 0;
            // 
            // labelExt
            // 
            labelExt.AutoSize = true;
            labelExt.ForeColor = SystemColors.ButtonFace;
            labelExt.Location = new Point(374, 24);
            labelExt.Name = "labelExt";
            // 
            // btnOK
            // 
            btnOK.BackColor = Color.FromArgb(76, 83, 90);
            btnOK.FlatAppearance.BorderSize = 0;
            btnOK.FlatStyle = FlatStyle.Flat;
            btnOK.ForeColor = Color.LightGray;
            btnOK.Location = new Point(140, 65);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 25);
            btnOK.TabIndex = 1;
            btnOK.Text = "确定";
            btnOK.UseVisualStyleBackColor = false;
            btnOK.Click += new EventHandler(BtnOK_Click);
            // 
            // btnCancel
            // 
            btnCancel.BackColor = Color.FromArgb(76, 83, 90);
            btnCancel.FlatAppearance.BorderSize = 0;
            btnCancel.FlatStyle = FlatStyle.Flat;
            btnCancel.ForeColor = Color.LightGray;
            btnCancel.Location = new Point(240, 65);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 25);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "取消";
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += new EventHandler(BtnCancel_Click);
            // 
            // FormSchmeModeDspp
            // 
            AcceptButton = btnOK;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.FromArgb(28, 27, 23);
            CancelButton = btnCancel;
            ClientSize = new Size(455, 105);
            Controls.Add(labelName);
            Controls.Add(textBoxName);
            Controls.Add(labelExt);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormSchmeModeDspp";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "方案";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
