namespace WindowsFormsDSP
{
    partial class FormGeneral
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnSafe = new System.Windows.Forms.Button();
            this.muteAV1 = new SyveTro.MuteAV();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.groupBox1.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.groupBox1.Location = new System.Drawing.Point(645, 25);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(154, 100);
            this.groupBox1.TabIndex = 20;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "平均负载";
            this.groupBox1.Visible = false;
            // 
            // btnSafe
            // 
            this.btnSafe.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(93)))), ((int)(((byte)(80)))), ((int)(((byte)(57)))));
            this.btnSafe.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(93)))), ((int)(((byte)(80)))), ((int)(((byte)(57)))));
            this.btnSafe.FlatAppearance.BorderSize = 0;
            this.btnSafe.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(93)))), ((int)(((byte)(80)))), ((int)(((byte)(57)))));
            this.btnSafe.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(93)))), ((int)(((byte)(80)))), ((int)(((byte)(57)))));
            this.btnSafe.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSafe.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSafe.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btnSafe.Location = new System.Drawing.Point(645, 135);
            this.btnSafe.Margin = new System.Windows.Forms.Padding(9, 4, 9, 10);
            this.btnSafe.Name = "btnSafe";
            this.btnSafe.Size = new System.Drawing.Size(154, 25);
            this.btnSafe.TabIndex = 21;
            this.btnSafe.Text = "安全";
            this.btnSafe.UseVisualStyleBackColor = false;
            this.btnSafe.Visible = false;
            this.btnSafe.Click += new System.EventHandler(this.ButtonSafe_Click);
            // 
            // muteAV1
            // 
            this.muteAV1.AutoSize = true;
            this.muteAV1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(27)))), ((int)(((byte)(23)))));
            this.muteAV1.Chan = 0;
            this.muteAV1.Location = new System.Drawing.Point(25, 25);
            this.muteAV1.Margin = new System.Windows.Forms.Padding(10);
            this.muteAV1.Mute = false;
            this.muteAV1.Name = "muteAV1";
            this.muteAV1.Size = new System.Drawing.Size(112, 300);
            this.muteAV1.TabIndex = 24;
            // 
            // FormGeneral
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(27)))), ((int)(((byte)(23)))));
            this.ClientSize = new System.Drawing.Size(814, 602);
            this.Controls.Add(this.muteAV1);
            this.Controls.Add(this.btnSafe);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("宋体", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormGeneral";
            this.Text = "Goble";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormGeneral_FormClosed);
            this.Resize += new System.EventHandler(this.FormGeneral_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnSafe;
        private SyveTro.MuteAV muteAV1;

        private delegate void ModifyPara();
    }
}
