namespace WindowsFormsDSP
{
    partial class FormCCnD
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panelAv__ = new SyveTro.PanelBtnUion();
            this.panelFadr = new SyveTro.PictureBoxFader();
            this.labelVolume = new System.Windows.Forms.Label();
            this.labelSource = new System.Windows.Forms.Label();
            this.cbSignal_ = new System.Windows.Forms.ComboBox();
            this.btnTest = new System.Windows.Forms.Button();
            this.dgvBinDing = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnChanFlag = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.panelFadr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvBinDing)).BeginInit();
            this.SuspendLayout();
            // 
            // panelAv__
            // 
            this.panelAv__.Av = 1F;
            this.panelAv__.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.panelAv__.Code = 0;
            this.panelAv__.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelAv__.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelAv__.Location = new System.Drawing.Point(73, 465);
            this.panelAv__.Margin = new System.Windows.Forms.Padding(0);
            this.panelAv__.Name = "panelAv__";
            this.panelAv__.Size = new System.Drawing.Size(113, 35);
            this.panelAv__.StepType = 0;
            this.panelAv__.TabIndex = 100;
            this.panelAv__.TabStop = false;
            this.panelAv__.Value = 0F;
            // 
            // panelFadr
            // 
            this.panelFadr.Bili = 1F;
            this.panelFadr.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelFadr.ForeColor = System.Drawing.Color.LightGray;
            this.panelFadr.Location = new System.Drawing.Point(73, 50);
            this.panelFadr.MinimumSize = new System.Drawing.Size(80, 152);
            this.panelFadr.Name = "panelFadr";
            this.panelFadr.Size = new System.Drawing.Size(113, 405);
            this.panelFadr.TabIndex = 302;
            this.panelFadr.Value = 0F;
            // 
            // labelVolume
            // 
            this.labelVolume.AutoSize = true;
            this.labelVolume.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.labelVolume.ForeColor = System.Drawing.Color.LightGray;
            this.labelVolume.Location = new System.Drawing.Point(18, 472);
            this.labelVolume.Name = "labelVolume";
            this.labelVolume.Size = new System.Drawing.Size(42, 21);
            this.labelVolume.TabIndex = 304;
            this.labelVolume.Text = "延迟";
            // 
            // labelSource
            // 
            this.labelSource.AutoSize = true;
            this.labelSource.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.labelSource.ForeColor = System.Drawing.Color.LightGray;
            this.labelSource.Location = new System.Drawing.Point(9, 514);
            this.labelSource.Name = "labelSource";
            this.labelSource.Size = new System.Drawing.Size(58, 21);
            this.labelSource.TabIndex = 305;
            this.labelSource.Text = "信号源";
            // 
            // cbSignal_
            // 
            this.cbSignal_.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(27)))), ((int)(((byte)(23)))));
            this.cbSignal_.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSignal_.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbSignal_.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cbSignal_.ForeColor = System.Drawing.Color.White;
            this.cbSignal_.FormattingEnabled = true;
            this.cbSignal_.Items.AddRange(new object[] {
            "仅模拟信号",
            "仅数字信号",
            "模拟为主 数字备份",
            "数字为主 模拟备份"});
            this.cbSignal_.Location = new System.Drawing.Point(72, 510);
            this.cbSignal_.Name = "cbSignal_";
            this.cbSignal_.Size = new System.Drawing.Size(113, 29);
            this.cbSignal_.TabIndex = 306;
            this.cbSignal_.SelectedIndexChanged += new System.EventHandler(this.CbSignal__SelectedIndexChanged);
            // 
            // btnTest
            // 
            this.btnTest.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnTest.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btnTest.FlatAppearance.BorderSize = 0;
            this.btnTest.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btnTest.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnTest.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTest.Font = new System.Drawing.Font("宋体", 16F);
            this.btnTest.ForeColor = System.Drawing.Color.LightGray;
            this.btnTest.Location = new System.Drawing.Point(72, 545);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(113, 35);
            this.btnTest.TabIndex = 307;
            this.btnTest.Text = "测试";
            this.btnTest.UseVisualStyleBackColor = false;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // dgvBinDing
            // 
            this.dgvBinDing.AllowUserToAddRows = false;
            this.dgvBinDing.AllowUserToDeleteRows = false;
            this.dgvBinDing.AllowUserToResizeColumns = false;
            this.dgvBinDing.AllowUserToResizeRows = false;
            this.dgvBinDing.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(27)))), ((int)(((byte)(23)))));
            this.dgvBinDing.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvBinDing.CausesValidation = false;
            this.dgvBinDing.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(27)))), ((int)(((byte)(23)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(27)))), ((int)(((byte)(23)))));
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.LightGray;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvBinDing.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvBinDing.ColumnHeadersHeight = 30;
            this.dgvBinDing.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvBinDing.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.ColumnChanFlag});
            this.dgvBinDing.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvBinDing.EnableHeadersVisualStyles = false;
            this.dgvBinDing.Location = new System.Drawing.Point(200, 50);
            this.dgvBinDing.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dgvBinDing.MultiSelect = false;
            this.dgvBinDing.Name = "dgvBinDing";
            this.dgvBinDing.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.NullValue = null;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvBinDing.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvBinDing.RowHeadersVisible = false;
            this.dgvBinDing.RowHeadersWidth = 100;
            this.dgvBinDing.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvBinDing.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(27)))), ((int)(((byte)(23)))));
            this.dgvBinDing.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.dgvBinDing.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.LightGray;
            this.dgvBinDing.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(27)))), ((int)(((byte)(23)))));
            this.dgvBinDing.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.LightGray;
            this.dgvBinDing.RowTemplate.Height = 30;
            this.dgvBinDing.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvBinDing.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvBinDing.ShowCellErrors = false;
            this.dgvBinDing.ShowCellToolTips = false;
            this.dgvBinDing.ShowEditingIcon = false;
            this.dgvBinDing.Size = new System.Drawing.Size(350, 550);
            this.dgvBinDing.TabIndex = 308;
            // 
            // Column1
            // 
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.White;
            this.Column1.DefaultCellStyle = dataGridViewCellStyle3;
            this.Column1.HeaderText = Resource.Num;
            this.Column1.MaxInputLength = 20;
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column1.Width = 40;
            // 
            // Column2
            // 
            this.Column2.HeaderText = Resource.NName;
            this.Column2.MaxInputLength = 50;
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column2.Width = 200;
            // 
            // ColumnChanFlag
            // 
            this.ColumnChanFlag.HeaderText = "Chan";
            this.ColumnChanFlag.Name = "ColumnChanFlag";
            this.ColumnChanFlag.ReadOnly = true;
            this.ColumnChanFlag.Width = 60;
            // 
            // FormCCnD
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(27)))), ((int)(((byte)(23)))));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(570, 590);
            this.ControlBox = false;
            this.Controls.Add(this.dgvBinDing);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.labelSource);
            this.Controls.Add(this.cbSignal_);
            this.Controls.Add(this.labelVolume);
            this.Controls.Add(this.panelAv__);
            this.Controls.Add(this.panelFadr);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(570, 580);
            this.Name = "FormCCnD";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Tag = "";
            this.Text = "s";
            this.SizeChanged += new System.EventHandler(this.Form1_SizeChanged);
            this.Click += new System.EventHandler(this.FormGroup_Click);
            ((System.ComponentModel.ISupportInitialize)(this.panelFadr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvBinDing)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private SyveTro.PanelBtnUion panelAv__;
        private SyveTro.PictureBoxFader panelFadr;
        private System.Windows.Forms.Label labelVolume;
        private System.Windows.Forms.Label labelSource;
        private System.Windows.Forms.ComboBox cbSignal_;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.DataGridView dgvBinDing;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnChanFlag;
    }
}
