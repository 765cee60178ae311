namespace WindowsFormsDSP
{
    partial class FormViewOption
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.labelLevel = new System.Windows.Forms.Label();
            this.labelPhase = new System.Windows.Forms.Label();
            this.labelSelect = new System.Windows.Forms.Label();
            this.labelGain_ = new System.Windows.Forms.Label();
            this.labelDelay = new System.Windows.Forms.Label();
            this.labelSPhase = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelLevel
            // 
            this.labelLevel.AutoSize = true;
            this.labelLevel.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.labelLevel.Location = new System.Drawing.Point(50, 14);
            this.labelLevel.Name = "labelLevel";
            this.labelLevel.Size = new System.Drawing.Size(29, 12);
            this.labelLevel.TabIndex = 0;
            this.labelLevel.Text = "量级";
            // 
            // labelPhase
            // 
            this.labelPhase.AutoSize = true;
            this.labelPhase.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.labelPhase.Location = new System.Drawing.Point(130, 14);
            this.labelPhase.Name = "labelPhase";
            this.labelPhase.Size = new System.Drawing.Size(29, 12);
            this.labelPhase.TabIndex = 1;
            this.labelPhase.Text = "相位";
            // 
            // labelSelect
            // 
            this.labelSelect.AutoSize = true;
            this.labelSelect.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.labelSelect.Location = new System.Drawing.Point(170, 6);
            this.labelSelect.Name = "labelSelect";
            this.labelSelect.Size = new System.Drawing.Size(29, 12);
            this.labelSelect.TabIndex = 2;
            this.labelSelect.Text = "选择";
            // 
            // labelGain_
            // 
            this.labelGain_.AutoSize = true;
            this.labelGain_.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.labelGain_.Location = new System.Drawing.Point(90, 14);
            this.labelGain_.Name = "labelGain_";
            this.labelGain_.Size = new System.Drawing.Size(29, 12);
            this.labelGain_.TabIndex = 3;
            this.labelGain_.Text = "增益";
            // 
            // labelDelay
            // 
            this.labelDelay.AutoSize = true;
            this.labelDelay.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.labelDelay.Location = new System.Drawing.Point(210, 14);
            this.labelDelay.Name = "labelDelay";
            this.labelDelay.Size = new System.Drawing.Size(29, 12);
            this.labelDelay.TabIndex = 4;
            this.labelDelay.Text = "延时";
            // 
            // labelSPhase
            // 
            this.labelSPhase.AutoSize = true;
            this.labelSPhase.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.labelSPhase.Location = new System.Drawing.Point(170, 23);
            this.labelSPhase.Name = "labelSPhase";
            this.labelSPhase.Size = new System.Drawing.Size(29, 12);
            this.labelSPhase.TabIndex = 5;
            this.labelSPhase.Text = "相位";
            // 
            // FormViewOption
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(27)))), ((int)(((byte)(23)))));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(244, 42);
            this.Controls.Add(this.labelSPhase);
            this.Controls.Add(this.labelDelay);
            this.Controls.Add(this.labelGain_);
            this.Controls.Add(this.labelSelect);
            this.Controls.Add(this.labelPhase);
            this.Controls.Add(this.labelLevel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormViewOption";
            this.Text = "视图选项";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelLevel;
        private System.Windows.Forms.Label labelPhase;
        private System.Windows.Forms.Label labelSelect;
        private System.Windows.Forms.Label labelGain_;
        private System.Windows.Forms.Label labelDelay;
        private System.Windows.Forms.Label labelSPhase;
    }
}
