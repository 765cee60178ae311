using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SyveTro;

namespace WindowsFormsDSP
{
    public partial class FormSQLiteDspp
    {
        private IContainer components;
        private DataGridView dataGridView1;
        private TextBox textBoxLog;

        private ButtonCheck btnFind;
        private ButtonCheck btnAdd;
        private ButtonCheck buttonDelete;

        private TextBox textBoxKey;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnFind = new ButtonCheck();
            this.textBoxKey = new System.Windows.Forms.TextBox();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.FileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CRCA = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CRCB = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CRCC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CRCD = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.textBoxLog = new System.Windows.Forms.TextBox();
            this.btnAdd = new ButtonCheck();
            this.buttonDelete = new ButtonCheck();
            this.buttonCheck = new ButtonCheck();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnFind
            // 
            this.btnFind.BackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnFind.Checked = false;
            this.btnFind.CheckedColor = System.Drawing.Color.FromArgb(0, 127, 0);
            this.btnFind.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnFind.FlatAppearance.BorderSize = 0;
            this.btnFind.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnFind.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnFind.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFind.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnFind.ForeColor = System.Drawing.Color.LightGray;
            this.btnFind.Location = new System.Drawing.Point(240, 11);
            this.btnFind.Name = "btnFind";
            this.btnFind.Size = new System.Drawing.Size(120, 25);
            this.btnFind.TabIndex = 1;
            this.btnFind.Text = "刷新";
            this.btnFind.UnCheckColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnFind.UseVisualStyleBackColor = false;
            this.btnFind.Click += new System.EventHandler(this.BtnFind_Click);
            // 
            // textBoxKey
            // 
            this.textBoxKey.BackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.textBoxKey.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxKey.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxKey.ForeColor = System.Drawing.Color.LightGray;
            this.textBoxKey.Location = new System.Drawing.Point(13, 13);
            this.textBoxKey.Name = "textBoxKey";
            this.textBoxKey.Size = new System.Drawing.Size(200, 23);
            this.textBoxKey.TabIndex = 2;
            this.textBoxKey.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxKey_KeyDown);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowDrop = true;
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.BackgroundColor = System.Drawing.Color.FromArgb(28, 27, 23);
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView1.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Courier New", 10.5F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.LightGray;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.ColumnHeadersHeight = 30;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.FileName,
            this.CRCA,
            this.CRCB,
            this.CRCC,
            this.CRCD});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Courier New", 10.5F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.DimGray;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.EnableHeadersVisualStyles = false;
            this.dataGridView1.Location = new System.Drawing.Point(12, 50);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Courier New", 10.5F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            this.dataGridView1.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("黑体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dataGridView1.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.LightGray;
            this.dataGridView1.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.DimGray;
            this.dataGridView1.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.LightGray;
            this.dataGridView1.RowTemplate.Height = 30;
            this.dataGridView1.Size = new System.Drawing.Size(760, 400);
            this.dataGridView1.TabIndex = 3;
            this.dataGridView1.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);
            this.dataGridView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.dataGridView1_DragDrop);
            this.dataGridView1.DragEnter += new System.Windows.Forms.DragEventHandler(this.dataGridView1_DragEnter);
            // 
            // FileName
            // 
            this.FileName.HeaderText = "FileName";
            this.FileName.Name = "FileName";
            this.FileName.ReadOnly = true;
            this.FileName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.FileName.Width = 330;
            // 
            // CRCA
            // 
            this.CRCA.HeaderText = "CRCA";
            this.CRCA.Name = "CRCA";
            this.CRCA.ReadOnly = true;
            this.CRCA.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.CRCA.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CRCB
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.CRCB.DefaultCellStyle = dataGridViewCellStyle4;
            this.CRCB.HeaderText = "CRCB";
            this.CRCB.Name = "CRCB";
            this.CRCB.ReadOnly = true;
            this.CRCB.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.CRCB.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CRCC
            // 
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.CRCC.DefaultCellStyle = dataGridViewCellStyle5;
            this.CRCC.HeaderText = "CRCC";
            this.CRCC.Name = "CRCC";
            this.CRCC.ReadOnly = true;
            this.CRCC.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.CRCC.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CRCD
            // 
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.CRCD.DefaultCellStyle = dataGridViewCellStyle6;
            this.CRCD.HeaderText = "CRCD";
            this.CRCD.Name = "CRCD";
            this.CRCD.ReadOnly = true;
            this.CRCD.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.CRCD.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // textBoxLog
            // 
            this.textBoxLog.BackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.textBoxLog.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxLog.Location = new System.Drawing.Point(12, 527);
            this.textBoxLog.Name = "textBoxLog";
            this.textBoxLog.ReadOnly = true;
            this.textBoxLog.Size = new System.Drawing.Size(760, 23);
            this.textBoxLog.TabIndex = 4;
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnAdd.Checked = false;
            this.btnAdd.CheckedColor = System.Drawing.Color.FromArgb(0, 127, 0);
            this.btnAdd.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnAdd.FlatAppearance.BorderSize = 0;
            this.btnAdd.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnAdd.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAdd.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnAdd.ForeColor = System.Drawing.Color.LightGray;
            this.btnAdd.Location = new System.Drawing.Point(378, 11);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(120, 25);
            this.btnAdd.TabIndex = 5;
            this.btnAdd.Text = "添加";
            this.btnAdd.UnCheckColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.Click += new System.EventHandler(this.BtnAdd_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.BackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.buttonDelete.Checked = false;
            this.buttonDelete.CheckedColor = System.Drawing.Color.FromArgb(0, 127, 0);
            this.buttonDelete.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.buttonDelete.FlatAppearance.BorderSize = 0;
            this.buttonDelete.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.buttonDelete.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.buttonDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonDelete.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonDelete.ForeColor = System.Drawing.Color.LightGray;
            this.buttonDelete.Location = new System.Drawing.Point(519, 11);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(120, 25);
            this.buttonDelete.TabIndex = 6;
            this.buttonDelete.Text = "删除";
            this.buttonDelete.UnCheckColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.buttonDelete.UseVisualStyleBackColor = false;
            this.buttonDelete.Click += new System.EventHandler(this.ButtonDelete_Click);
            // 
            // buttonCheck
            // 
            this.buttonCheck.BackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.buttonCheck.Checked = false;
            this.buttonCheck.CheckedColor = System.Drawing.Color.FromArgb(0, 127, 0);
            this.buttonCheck.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.buttonCheck.FlatAppearance.BorderSize = 0;
            this.buttonCheck.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.buttonCheck.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.buttonCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCheck.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonCheck.ForeColor = System.Drawing.Color.LightGray;
            this.buttonCheck.Location = new System.Drawing.Point(661, 11);
            this.buttonCheck.Name = "buttonCheck";
            this.buttonCheck.Size = new System.Drawing.Size(80, 25);
            this.buttonCheck.TabIndex = 7;
            this.buttonCheck.Text = "检查";
            this.buttonCheck.UnCheckColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.buttonCheck.UseVisualStyleBackColor = false;
            this.buttonCheck.Click += new System.EventHandler(this.ButtonCheck_Click);
            // 
            // FormSQLiteDSPP
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.buttonCheck);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.textBoxLog);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.textBoxKey);
            this.Controls.Add(this.btnFind);
            this.Font = new System.Drawing.Font("Courier New", 10.5F);
            this.ForeColor = System.Drawing.Color.LightGray;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FormSQLiteDSPP";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "FormSQLiteDSPP";

            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridViewTextBoxColumn FileName;
        private System.Windows.Forms.DataGridViewTextBoxColumn CRCA;
        private System.Windows.Forms.DataGridViewTextBoxColumn CRCB;
        private System.Windows.Forms.DataGridViewTextBoxColumn CRCC;
        private System.Windows.Forms.DataGridViewTextBoxColumn CRCD;
        private ButtonCheck buttonCheck;
    }
}
