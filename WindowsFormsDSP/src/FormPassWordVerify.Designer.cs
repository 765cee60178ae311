namespace WindowsFormsDSP
{
    partial class FormPassWordVerify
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
            this.btnYes = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();
            this.textBox = new System.Windows.Forms.TextBox();
            this.LabelCaps = new System.Windows.Forms.Label();
            this.btnEye = new System.Windows.Forms.Button();
            this.LabelEror = new System.Windows.Forms.Label();
            this.cbEye = new System.Windows.Forms.CheckBox();
            this.LabelTips = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnYes
            // 
            this.btnYes.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(90)))));
            this.btnYes.FlatAppearance.BorderSize = 0;
            this.btnYes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnYes.ForeColor = System.Drawing.Color.LightGray;
            this.btnYes.Location = new System.Drawing.Point(68, 170);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(75, 25);
            this.btnYes.TabIndex = 35;
            this.btnYes.Text = "确定";
            this.btnYes.UseVisualStyleBackColor = false;
            this.btnYes.Click += new System.EventHandler(this.BtnYes_Click);
            // 
            // btnNo
            // 
            this.btnNo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(90)))));
            this.btnNo.FlatAppearance.BorderSize = 0;
            this.btnNo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNo.ForeColor = System.Drawing.Color.LightGray;
            this.btnNo.Location = new System.Drawing.Point(191, 170);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(75, 25);
            this.btnNo.TabIndex = 36;
            this.btnNo.Text = "取消";
            this.btnNo.UseVisualStyleBackColor = false;
            this.btnNo.Click += new System.EventHandler(this.BtnNo_Click);
            // 
            // textBox
            // 
            this.textBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(90)))));
            this.textBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox.CausesValidation = false;
            this.textBox.ForeColor = System.Drawing.Color.LightGray;
            this.textBox.Location = new System.Drawing.Point(111, 76);
            this.textBox.MaxLength = 50;
            this.textBox.Name = "textBox";
            this.textBox.PasswordChar = '*';
            this.textBox.Size = new System.Drawing.Size(120, 26);
            this.textBox.TabIndex = 37;
            this.textBox.WordWrap = false;
            this.textBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
            this.textBox.Leave += new System.EventHandler(this.TextBox_Leave);
            // 
            // LabelCaps
            // 
            this.LabelCaps.AutoSize = true;
            this.LabelCaps.ForeColor = System.Drawing.Color.YellowGreen;
            this.LabelCaps.Location = new System.Drawing.Point(33, 81);
            this.LabelCaps.Name = "LabelCaps";
            this.LabelCaps.Size = new System.Drawing.Size(72, 16);
            this.LabelCaps.TabIndex = 41;
            this.LabelCaps.Text = "大写锁定";
            this.LabelCaps.Visible = false;
            // 
            // btnEye
            // 
            this.btnEye.BackgroundImage = global::WindowsFormsDSP.Properties.Resources.眼睛1;
            this.btnEye.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnEye.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btnEye.FlatAppearance.BorderSize = 0;
            this.btnEye.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEye.ForeColor = System.Drawing.Color.Black;
            this.btnEye.Location = new System.Drawing.Point(282, 125);
            this.btnEye.Name = "btnEye";
            this.btnEye.Size = new System.Drawing.Size(40, 40);
            this.btnEye.TabIndex = 48;
            this.btnEye.UseVisualStyleBackColor = true;
            this.btnEye.Visible = false;
            // 
            // LabelEror
            // 
            this.LabelEror.AutoSize = true;
            this.LabelEror.ForeColor = System.Drawing.Color.Red;
            this.LabelEror.Location = new System.Drawing.Point(73, 134);
            this.LabelEror.Name = "LabelEror";
            this.LabelEror.Size = new System.Drawing.Size(168, 16);
            this.LabelEror.TabIndex = 50;
            this.LabelEror.Text = "密码错误，请重新输入";
            this.LabelEror.Visible = false;
            // 
            // cbEye
            // 
            this.cbEye.AutoSize = true;
            this.cbEye.Location = new System.Drawing.Point(239, 82);
            this.cbEye.Name = "cbEye";
            this.cbEye.Size = new System.Drawing.Size(15, 14);
            this.cbEye.TabIndex = 51;
            this.cbEye.UseVisualStyleBackColor = true;
            this.cbEye.CheckedChanged += new System.EventHandler(this.CbEye_CheckedChanged);
            // 
            // LabelTips
            // 
            this.LabelTips.AutoSize = true;
            this.LabelTips.ForeColor = System.Drawing.Color.LightGray;
            this.LabelTips.Location = new System.Drawing.Point(12, 9);
            this.LabelTips.Name = "LabelTips";
            this.LabelTips.Size = new System.Drawing.Size(40, 32);
            this.LabelTips.TabIndex = 53;
            this.LabelTips.Text = "Tips\r\nTips";
            this.LabelTips.Visible = false;
            // 
            // FormPassWordVerify
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(334, 212);
            this.Controls.Add(this.LabelTips);
            this.Controls.Add(this.cbEye);
            this.Controls.Add(this.LabelEror);
            this.Controls.Add(this.btnEye);
            this.Controls.Add(this.LabelCaps);
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnYes);
            this.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ForeColor = System.Drawing.Color.DarkGray;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPassWordVerify";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "验证密码";
            this.Load += new System.EventHandler(this.FormPassWord_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormPassWordVerify_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button btnYes;
        private System.Windows.Forms.Button btnNo;
        private System.Windows.Forms.TextBox textBox;
        private System.Windows.Forms.Label LabelCaps;
        private System.Windows.Forms.Button btnEye;
        private System.Windows.Forms.Label LabelEror;
        private System.Windows.Forms.CheckBox cbEye;
        private System.Windows.Forms.Label LabelTips;
    }
}
