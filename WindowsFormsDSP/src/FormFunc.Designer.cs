namespace WindowsFormsDSP
{
    partial class FormFunc
    {
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.CheckBox checkBoxDevice;
        private System.Windows.Forms.CheckBox checkBoxMcuHex;
        private System.Windows.Forms.CheckBox checkBoxConsole;
        private System.Windows.Forms.CheckBox checkBoxCommLog;
        private System.Windows.Forms.CheckBox checkBoxDspMult;

        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.checkBoxDevice = new System.Windows.Forms.CheckBox();
            this.checkBoxMcuHex = new System.Windows.Forms.CheckBox();
            this.checkBoxConsole = new System.Windows.Forms.CheckBox();
            this.checkBoxCommLog = new System.Windows.Forms.CheckBox();
            this.checkBoxDspMult = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.checkBoxDevice);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxMcuHex);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxConsole);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxCommLog);
            this.flowLayoutPanel1.Controls.Add(this.checkBoxDspMult);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(13, 13);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(567, 363);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // checkBoxDevice
            // 
            this.checkBoxDevice.AutoSize = true;
            this.checkBoxDevice.Location = new System.Drawing.Point(3, 3);
            this.checkBoxDevice.Name = "checkBoxDevice";
            this.checkBoxDevice.Size = new System.Drawing.Size(123, 21);
            this.checkBoxDevice.TabIndex = 0;
            this.checkBoxDevice.Text = "显示设备信息";
            this.checkBoxDevice.UseVisualStyleBackColor = true;
            // 
            // checkBoxMcuHex
            // 
            this.checkBoxMcuHex.AutoSize = true;
            this.checkBoxMcuHex.Location = new System.Drawing.Point(3, 30);
            this.checkBoxMcuHex.Name = "checkBoxMCU";
            this.checkBoxMcuHex.Size = new System.Drawing.Size(83, 21);
            this.checkBoxMcuHex.TabIndex = 1;
            this.checkBoxMcuHex.Text = "显示MCU";
            this.checkBoxMcuHex.UseVisualStyleBackColor = true;
            // 
            // checkBoxConsole
            // 
            this.checkBoxConsole.AutoSize = true;
            this.checkBoxConsole.Location = new System.Drawing.Point(3, 57);
            this.checkBoxConsole.Name = "checkBoxConsole";
            this.checkBoxConsole.Size = new System.Drawing.Size(115, 21);
            this.checkBoxConsole.TabIndex = 2;
            this.checkBoxConsole.Text = "显示Console";
            this.checkBoxConsole.UseVisualStyleBackColor = true;
            // 
            // checkBoxCommLog
            // 
            this.checkBoxCommLog.AutoSize = true;
            this.checkBoxCommLog.Location = new System.Drawing.Point(3, 84);
            this.checkBoxCommLog.Name = "checkBox1";
            this.checkBoxCommLog.Size = new System.Drawing.Size(91, 21);
            this.checkBoxCommLog.TabIndex = 3;
            this.checkBoxCommLog.Text = "显示Comm";
            this.checkBoxCommLog.UseVisualStyleBackColor = true;
            // 
            // checkBoxDspMult
            // 
            this.checkBoxDspMult.AutoSize = true;
            this.checkBoxDspMult.Location = new System.Drawing.Point(3, 111);
            this.checkBoxDspMult.Name = "checkBox2";
            this.checkBoxDspMult.Size = new System.Drawing.Size(83, 21);
            this.checkBoxDspMult.TabIndex = 4;
            this.checkBoxDspMult.Text = "显示DSP";
            this.checkBoxDspMult.UseVisualStyleBackColor = true;
            // 
            // FormFunc
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(592, 388);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Font = new System.Drawing.Font("Courier New", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.LightGray;
            this.Name = "FormFunc";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Option";
            this.Load += new System.EventHandler(this.FormLog_Load);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
