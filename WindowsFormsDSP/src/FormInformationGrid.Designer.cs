namespace WindowsFormsDSP
{
    partial class FormInformationGrid
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox cbErase;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.CheckBox cbPreset;
        private System.Windows.Forms.Button btnAllSelect;
        private System.Windows.Forms.Button btnAllReset;
        private System.Windows.Forms.NumericUpDown numSn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnSelect;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnText;
        private System.Windows.Forms.DataGridViewButtonColumn ColumnOp1;
        private System.Windows.Forms.DataGridViewButtonColumn ColumnOp2;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            this.cbErase = new System.Windows.Forms.CheckBox();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.cbPreset = new System.Windows.Forms.CheckBox();
            this.btnAllSelect = new System.Windows.Forms.Button();
            this.btnAllReset = new System.Windows.Forms.Button();
            this.numSn = new System.Windows.Forms.NumericUpDown();
            this.ColumnSelect = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnOp1 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.ColumnOp2 = new System.Windows.Forms.DataGridViewButtonColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSn)).BeginInit();
            this.SuspendLayout();
            // 
            // cbErase
            // 
            this.cbErase.AutoSize = true;
            this.cbErase.ForeColor = System.Drawing.Color.White;
            this.cbErase.Location = new System.Drawing.Point(90, 12);
            this.cbErase.Name = "cbErase";
            this.cbErase.Size = new System.Drawing.Size(75, 21);
            this.cbErase.TabIndex = 3;
            this.cbErase.Text = "擦除预设";
            this.cbErase.UseVisualStyleBackColor = true;
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.BackgroundColor = System.Drawing.Color.Black;
            this.dataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.dataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.DarkGray;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView.ColumnHeadersHeight = 30;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnSelect,
            this.ColumnName,
            this.ColumnText,
            this.ColumnOp1,
            this.ColumnOp2});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.DarkGray;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView.EnableHeadersVisualStyles = false;
            this.dataGridView.Location = new System.Drawing.Point(10, 38);
            this.dataGridView.Name = "dataGridView";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.DarkGray;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView.RowHeadersVisible = false;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.DarkGray;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.Blue;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Gainsboro;
            this.dataGridView.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridView.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.Black;
            this.dataGridView.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.DarkGray;
            this.dataGridView.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.Black;
            this.dataGridView.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.DarkGray;
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dataGridView.ShowCellToolTips = false;
            this.dataGridView.Size = new System.Drawing.Size(448, 310);
            this.dataGridView.TabIndex = 18;
            this.dataGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView1_CellContentClick);
            // 
            // cbPreset
            // 
            this.cbPreset.AutoSize = true;
            this.cbPreset.Checked = true;
            this.cbPreset.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbPreset.ForeColor = System.Drawing.Color.White;
            this.cbPreset.Location = new System.Drawing.Point(12, 13);
            this.cbPreset.Name = "cbPreset";
            this.cbPreset.Size = new System.Drawing.Size(75, 21);
            this.cbPreset.TabIndex = 19;
            this.cbPreset.Text = "预设使能";
            this.cbPreset.UseVisualStyleBackColor = true;
            // 
            // btnAllSelect
            // 
            this.btnAllSelect.BackColor = System.Drawing.Color.Red;
            this.btnAllSelect.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.btnAllSelect.FlatAppearance.BorderSize = 0;
            this.btnAllSelect.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnAllSelect.ForeColor = System.Drawing.Color.Black;
            this.btnAllSelect.Location = new System.Drawing.Point(197, 9);
            this.btnAllSelect.Name = "btnAllSelect";
            this.btnAllSelect.Size = new System.Drawing.Size(55, 22);
            this.btnAllSelect.TabIndex = 36;
            this.btnAllSelect.Text = "全部选中";
            this.btnAllSelect.UseVisualStyleBackColor = false;
            this.btnAllSelect.Click += new System.EventHandler(this.BtnAllSelect_Click);
            // 
            // btnAllReset
            // 
            this.btnAllReset.BackColor = System.Drawing.Color.Red;
            this.btnAllReset.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.btnAllReset.FlatAppearance.BorderSize = 0;
            this.btnAllReset.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnAllReset.ForeColor = System.Drawing.Color.Black;
            this.btnAllReset.Location = new System.Drawing.Point(268, 9);
            this.btnAllReset.Name = "btnAllReset";
            this.btnAllReset.Size = new System.Drawing.Size(55, 22);
            this.btnAllReset.TabIndex = 37;
            this.btnAllReset.Text = "全部复位";
            this.btnAllReset.UseVisualStyleBackColor = false;
            this.btnAllReset.Click += new System.EventHandler(this.BtnAllReset_Click);
            // 
            // numSn
            // 
            this.numSn.BackColor = System.Drawing.Color.Black;
            this.numSn.ForeColor = System.Drawing.Color.White;
            this.numSn.Location = new System.Drawing.Point(342, 9);
            this.numSn.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.numSn.Name = "numSn";
            this.numSn.Size = new System.Drawing.Size(91, 23);
            this.numSn.TabIndex = 38;
            this.numSn.ValueChanged += new System.EventHandler(this.NumSn_ValueChanged);
            // 
            // ColumnSelect
            // 
            this.ColumnSelect.HeaderText = "";
            this.ColumnSelect.Name = "ColumnSelect";
            this.ColumnSelect.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnSelect.Width = 25;
            // 
            // ColumnName
            // 
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.Black;
            this.ColumnName.DefaultCellStyle = dataGridViewCellStyle5;
            this.ColumnName.HeaderText = "项目";
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColumnName.Width = 50;
            // 
            // ColumnText
            // 
            this.ColumnText.HeaderText = "名称";
            this.ColumnText.Name = "ColumnText";
            this.ColumnText.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColumnText.Width = 250;
            // 
            // ColumnOp1
            // 
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle6.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.Color.Blue;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.Color.White;
            this.ColumnOp1.DefaultCellStyle = dataGridViewCellStyle6;
            this.ColumnOp1.HeaderText = "操作";
            this.ColumnOp1.Name = "ColumnOp1";
            this.ColumnOp1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnOp1.Width = 50;
            // 
            // ColumnOp2
            // 
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle7.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle7.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.Color.Blue;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.Color.White;
            this.ColumnOp2.DefaultCellStyle = dataGridViewCellStyle7;
            this.ColumnOp2.HeaderText = "操作";
            this.ColumnOp2.Name = "ColumnOp2";
            this.ColumnOp2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnOp2.Width = 50;
            // 
            // FormInformationGrid
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(470, 360);
            this.ControlBox = false;
            this.Controls.Add(this.numSn);
            this.Controls.Add(this.btnAllReset);
            this.Controls.Add(this.btnAllSelect);
            this.Controls.Add(this.cbPreset);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.cbErase);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimizeBox = false;
            this.Name = "FormInformationGrid";
            this.Text = "FormInformation";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSn)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
