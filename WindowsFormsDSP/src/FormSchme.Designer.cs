namespace WindowsFormsDSP
{
    partial class FormSchme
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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.labelIn4 = new System.Windows.Forms.Label();
            this.labelIn3 = new System.Windows.Forms.Label();
            this.labelIn2 = new System.Windows.Forms.Label();
            this.labelIn1 = new System.Windows.Forms.Label();
            this.labelNoise = new System.Windows.Forms.Label();
            this.labelSignal = new System.Windows.Forms.Label();
            this.cbSignal = new System.Windows.Forms.ComboBox();
            this.btnLock = new System.Windows.Forms.Button();
            this.pbuNoise = new SyveTro.PanelBtnUion();
            this.panelLock = new System.Windows.Forms.Panel();
            this.comboBoxModeOut = new System.Windows.Forms.ComboBox();
            this.btnLink = new System.Windows.Forms.Button();
            this.comboBoxModeInt = new System.Windows.Forms.ComboBox();
            this.panelLock.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelIn4
            // 
            this.labelIn4.AutoSize = true;
            this.labelIn4.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelIn4.ForeColor = System.Drawing.Color.LightGray;
            this.labelIn4.Location = new System.Drawing.Point(12, 353);
            this.labelIn4.Name = "labelIn4";
            this.labelIn4.Size = new System.Drawing.Size(83, 21);
            this.labelIn4.TabIndex = 62;
            this.labelIn4.Text = "输入信号4";
            // 
            // labelIn3
            // 
            this.labelIn3.AutoSize = true;
            this.labelIn3.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelIn3.ForeColor = System.Drawing.Color.LightGray;
            this.labelIn3.Location = new System.Drawing.Point(12, 254);
            this.labelIn3.Name = "labelIn3";
            this.labelIn3.Size = new System.Drawing.Size(83, 21);
            this.labelIn3.TabIndex = 61;
            this.labelIn3.Text = "输入信号3";
            // 
            // labelIn2
            // 
            this.labelIn2.AutoSize = true;
            this.labelIn2.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelIn2.ForeColor = System.Drawing.Color.LightGray;
            this.labelIn2.Location = new System.Drawing.Point(12, 166);
            this.labelIn2.Name = "labelIn2";
            this.labelIn2.Size = new System.Drawing.Size(83, 21);
            this.labelIn2.TabIndex = 60;
            this.labelIn2.Text = "输入信号2";
            // 
            // labelIn1
            // 
            this.labelIn1.AutoSize = true;
            this.labelIn1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelIn1.ForeColor = System.Drawing.Color.LightGray;
            this.labelIn1.Location = new System.Drawing.Point(12, 67);
            this.labelIn1.Name = "labelIn1";
            this.labelIn1.Size = new System.Drawing.Size(83, 21);
            this.labelIn1.TabIndex = 59;
            this.labelIn1.Text = "输入信号1";
            // 
            // labelNoise
            // 
            this.labelNoise.AutoSize = true;
            this.labelNoise.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelNoise.ForeColor = System.Drawing.Color.LightGray;
            this.labelNoise.Location = new System.Drawing.Point(366, 12);
            this.labelNoise.Name = "labelNoise";
            this.labelNoise.Size = new System.Drawing.Size(74, 21);
            this.labelNoise.TabIndex = 69;
            this.labelNoise.Text = "噪声阀值";
            this.labelNoise.Visible = false;
            // 
            // labelSignal
            // 
            this.labelSignal.AutoSize = true;
            this.labelSignal.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.labelSignal.ForeColor = System.Drawing.Color.LightGray;
            this.labelSignal.Location = new System.Drawing.Point(61, 12);
            this.labelSignal.Name = "labelSignal";
            this.labelSignal.Size = new System.Drawing.Size(58, 21);
            this.labelSignal.TabIndex = 70;
            this.labelSignal.Text = "信号源";
            this.labelSignal.Visible = false;
            // 
            // cbSignal
            // 
            this.cbSignal.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(27)))), ((int)(((byte)(23)))));
            this.cbSignal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSignal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbSignal.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cbSignal.ForeColor = System.Drawing.Color.White;
            this.cbSignal.FormattingEnabled = true;
            this.cbSignal.Items.AddRange(new object[] {
            "仅模拟信号",
            "仅数字信号",
            "模拟为主 数字备份",
            "数字为主 模拟备份"});
            this.cbSignal.Location = new System.Drawing.Point(124, 9);
            this.cbSignal.Name = "cbSignal";
            this.cbSignal.Size = new System.Drawing.Size(157, 29);
            this.cbSignal.TabIndex = 71;
            this.cbSignal.Visible = false;
            // 
            // btnLock
            // 
            this.btnLock.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(90)))));
            this.btnLock.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnLock.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLock.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnLock.ForeColor = System.Drawing.Color.LightGray;
            this.btnLock.Location = new System.Drawing.Point(585, 6);
            this.btnLock.Name = "btnLock";
            this.btnLock.Size = new System.Drawing.Size(100, 35);
            this.btnLock.TabIndex = 74;
            this.btnLock.Text = "锁定 解锁";
            this.btnLock.UseVisualStyleBackColor = false;
            this.btnLock.Click += new System.EventHandler(this.BtnLock_Click);
            // 
            // pbuNoise
            // 
            this.pbuNoise.Av = 1F;
            this.pbuNoise.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.pbuNoise.Code = 0;
            this.pbuNoise.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pbuNoise.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.pbuNoise.Location = new System.Drawing.Point(445, 6);
            this.pbuNoise.Margin = new System.Windows.Forms.Padding(0);
            this.pbuNoise.Name = "pbuNoise";
            this.pbuNoise.Size = new System.Drawing.Size(113, 35);
            this.pbuNoise.StepType = 0;
            this.pbuNoise.TabIndex = 68;
            this.pbuNoise.TabStop = false;
            this.pbuNoise.Value = 0F;
            this.pbuNoise.Visible = false;
            // 
            // panelLock
            // 
            this.panelLock.Controls.Add(this.comboBoxModeOut);
            this.panelLock.Controls.Add(this.btnLink);
            this.panelLock.Controls.Add(this.labelSignal);
            this.panelLock.Controls.Add(this.btnLock);
            this.panelLock.Controls.Add(this.pbuNoise);
            this.panelLock.Controls.Add(this.cbSignal);
            this.panelLock.Controls.Add(this.labelNoise);
            this.panelLock.Location = new System.Drawing.Point(108, 550);
            this.panelLock.Name = "panelLock";
            this.panelLock.Size = new System.Drawing.Size(880, 45);
            this.panelLock.TabIndex = 75;
            // 
            // comboBoxModeOut
            // 
            this.comboBoxModeOut.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(27)))), ((int)(((byte)(23)))));
            this.comboBoxModeOut.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxModeOut.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboBoxModeOut.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.comboBoxModeOut.ForeColor = System.Drawing.Color.White;
            this.comboBoxModeOut.FormattingEnabled = true;
            this.comboBoxModeOut.Location = new System.Drawing.Point(710, 9);
            this.comboBoxModeOut.Name = "comboBoxModeOut";
            this.comboBoxModeOut.Size = new System.Drawing.Size(157, 29);
            this.comboBoxModeOut.TabIndex = 76;
            this.comboBoxModeOut.Visible = false;
            this.comboBoxModeOut.SelectedIndexChanged += new System.EventHandler(this.ComboBoxModeOut_SelectedIndexChanged);
            // 
            // btnLink
            // 
            this.btnLink.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(90)))));
            this.btnLink.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(95)))));
            this.btnLink.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLink.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnLink.ForeColor = System.Drawing.Color.LightGray;
            this.btnLink.Location = new System.Drawing.Point(710, 6);
            this.btnLink.Name = "btnLink";
            this.btnLink.Size = new System.Drawing.Size(100, 35);
            this.btnLink.TabIndex = 75;
            this.btnLink.Text = "联调分组";
            this.btnLink.UseVisualStyleBackColor = false;
            this.btnLink.Visible = false;
            this.btnLink.Click += new System.EventHandler(this.BtnLink_Click);
            // 
            // comboBoxModeInt
            // 
            this.comboBoxModeInt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(27)))), ((int)(((byte)(23)))));
            this.comboBoxModeInt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxModeInt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboBoxModeInt.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.comboBoxModeInt.ForeColor = System.Drawing.Color.White;
            this.comboBoxModeInt.FormattingEnabled = true;
            this.comboBoxModeInt.Location = new System.Drawing.Point(818, 515);
            this.comboBoxModeInt.Name = "comboBoxModeInt";
            this.comboBoxModeInt.Size = new System.Drawing.Size(157, 29);
            this.comboBoxModeInt.TabIndex = 77;
            this.comboBoxModeInt.Visible = false;
            // 
            // FormSchme
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(27)))), ((int)(((byte)(23)))));
            this.ClientSize = new System.Drawing.Size(1037, 635);
            this.Controls.Add(this.comboBoxModeInt);
            this.Controls.Add(this.panelLock);
            this.Controls.Add(this.labelIn4);
            this.Controls.Add(this.labelIn3);
            this.Controls.Add(this.labelIn2);
            this.Controls.Add(this.labelIn1);
            this.Font = new System.Drawing.Font("Trebuchet MS", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ForeColor = System.Drawing.Color.LightGray;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(1000, 580);
            this.Name = "FormSchme";
            this.Text = "Goble";
            this.SizeChanged += new System.EventHandler(this.FormSchme_SizeChanged);
            this.panelLock.ResumeLayout(false);
            this.panelLock.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelIn4;
        private System.Windows.Forms.Label labelIn3;
        private System.Windows.Forms.Label labelIn2;
        private System.Windows.Forms.Label labelIn1;
        private SyveTro.PanelBtnUion pbuNoise;
        private System.Windows.Forms.Label labelNoise;
        private System.Windows.Forms.Label labelSignal;
        private System.Windows.Forms.ComboBox cbSignal;
        private System.Windows.Forms.Button btnLock;
        private System.Windows.Forms.Panel panelLock;
        private System.Windows.Forms.Button btnLink;
        private System.Windows.Forms.ComboBox comboBoxModeOut;
        private System.Windows.Forms.ComboBox comboBoxModeInt;
    }
}
