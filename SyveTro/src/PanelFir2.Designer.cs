namespace SyveTro
{
    partial class PanelFir2
    {
        private void InitializeComponent()
        {
            this.cbMage = new System.Windows.Forms.CheckBox();
            this.cbPhas = new System.Windows.Forms.CheckBox();
            this.cbTaps = new System.Windows.Forms.CheckBox();
            this.labelName = new System.Windows.Forms.Label();
            this.labelRate = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cbMage
            // 
            this.cbMage.AutoSize = true;
            this.cbMage.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbMage.Location = new System.Drawing.Point(50, 5);
            this.cbMage.Name = "cbMage";
            this.cbMage.Size = new System.Drawing.Size(15, 14);
            this.cbMage.TabIndex = 0;
            this.cbMage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbMage.UseVisualStyleBackColor = true;
            // 
            // cbPhas
            // 
            this.cbPhas.AutoSize = true;
            this.cbPhas.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbPhas.Location = new System.Drawing.Point(70, 5);
            this.cbPhas.Name = "cbPhas";
            this.cbPhas.Size = new System.Drawing.Size(15, 14);
            this.cbPhas.TabIndex = 0;
            this.cbPhas.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbPhas.UseVisualStyleBackColor = true;
            // 
            // cbTaps
            // 
            this.cbTaps.AutoSize = true;
            this.cbTaps.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbTaps.Location = new System.Drawing.Point(90, 5);
            this.cbTaps.Name = "cbTaps";
            this.cbTaps.Size = new System.Drawing.Size(15, 14);
            this.cbTaps.TabIndex = 0;
            this.cbTaps.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbTaps.UseVisualStyleBackColor = true;
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(105, 4);
            this.labelName.Name = "labelNo";
            this.labelName.Size = new System.Drawing.Size(36, 17);
            this.labelName.TabIndex = 0;
            this.labelName.Text = "Taps";
            this.labelName.Click += new System.EventHandler(this.Label_Click);
            // 
            // labelRate
            // 
            this.labelRate.AutoSize = true;
            this.labelRate.Location = new System.Drawing.Point(2, 4);
            this.labelRate.Name = "labelRate";
            this.labelRate.Size = new System.Drawing.Size(45, 17);
            this.labelRate.TabIndex = 0;
            this.labelRate.Text = "48KHz";
            this.labelRate.Click += new System.EventHandler(this.Label_Click);
            // 
            // PanelFir2
            // 
            this.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            this.Controls.Add(this.cbMage);
            this.Controls.Add(this.cbPhas);
            this.Controls.Add(this.cbTaps);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.labelRate);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.ForeColor = System.Drawing.Color.LightGray;
            this.Name = "panelFir";
            this.Size = new System.Drawing.Size(190, 25);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label labelRate;
        private System.Windows.Forms.CheckBox cbMage;
        private System.Windows.Forms.CheckBox cbPhas;
        private System.Windows.Forms.CheckBox cbTaps;
    }
}
