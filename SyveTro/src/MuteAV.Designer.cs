namespace SyveTro
{
    partial class MuteAV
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

        private void InitializeComponent()
        {
            this.labelA = new System.Windows.Forms.Label();
            this.labelV = new System.Windows.Forms.Label();
            this.textBoxNum = new System.Windows.Forms.TextBox();
            this.btnMute = new ButtonCheck();
            this.signalV = new SignalDisplay();
            this.signalA = new SignalDisplay();
            this.SuspendLayout();
            // 
            // labelA
            // 
            this.labelA.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelA.AutoSize = true;
            this.labelA.Font = new System.Drawing.Font("Georgia", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.labelA.ForeColor = System.Drawing.Color.LightGray;
            this.labelA.Location = new System.Drawing.Point(14, 212);
            this.labelA.Margin = new System.Windows.Forms.Padding(2, 10, 2, 2);
            this.labelA.Name = "labelA";
            this.labelA.Size = new System.Drawing.Size(25, 24);
            this.labelA.TabIndex = 5;
            this.labelA.Text = "A";
            // 
            // labelV
            // 
            this.labelV.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelV.AutoSize = true;
            this.labelV.Font = new System.Drawing.Font("Georgia", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.labelV.ForeColor = System.Drawing.Color.LightGray;
            this.labelV.Location = new System.Drawing.Point(72, 212);
            this.labelV.Margin = new System.Windows.Forms.Padding(2, 10, 2, 2);
            this.labelV.Name = "labelV";
            this.labelV.Size = new System.Drawing.Size(25, 24);
            this.labelV.TabIndex = 6;
            this.labelV.Text = "V";
            // 
            // textBoxNum
            // 
            this.textBoxNum.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.textBoxNum.BackColor = System.Drawing.Color.CornflowerBlue;
            this.textBoxNum.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxNum.Enabled = false;
            this.textBoxNum.Font = new System.Drawing.Font("Arial", 12.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            this.textBoxNum.ForeColor = System.Drawing.Color.LightGray;
            this.textBoxNum.Location = new System.Drawing.Point(2, 238);
            this.textBoxNum.Margin = new System.Windows.Forms.Padding(2, 10, 2, 2);
            this.textBoxNum.Name = "textBoxNum";
            this.textBoxNum.ReadOnly = true;
            this.textBoxNum.Size = new System.Drawing.Size(108, 20);
            this.textBoxNum.TabIndex = 7;
            this.textBoxNum.TabStop = false;
            this.textBoxNum.Text = "1";
            this.textBoxNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btnMute
            // 
            this.btnMute.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnMute.BackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnMute.Checked = false;
            this.btnMute.CheckedColor = System.Drawing.Color.FromArgb(0, 127, 0);
            this.btnMute.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnMute.FlatAppearance.BorderSize = 0;
            this.btnMute.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnMute.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnMute.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMute.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            this.btnMute.ForeColor = System.Drawing.Color.LightGray;
            this.btnMute.Location = new System.Drawing.Point(2, 268);
            this.btnMute.Margin = new System.Windows.Forms.Padding(2, 10, 2, 2);
            this.btnMute.MinimumSize = new System.Drawing.Size(108, 30);
            this.btnMute.Name = "btnMute";
            this.btnMute.Size = new System.Drawing.Size(108, 30);
            this.btnMute.TabIndex = 8;
            this.btnMute.Text = "静音";
            this.btnMute.UnCheckColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnMute.UseVisualStyleBackColor = false;
            this.btnMute.Click += new System.EventHandler(this.BtnMute_Click);
            // 
            // signalV
            // 
            this.signalV.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.signalV.AutoSize = true;
            this.signalV.CurValue = 0F;
            this.signalV.Location = new System.Drawing.Point(64, 2);
            this.signalV.Margin = new System.Windows.Forms.Padding(2);
            this.signalV.MinValue = 0;
            this.signalV.Name = "signalV";
            this.signalV.Size = new System.Drawing.Size(40, 200);
            this.signalV.TabIndex = 4;
            this.signalV.TabStop = false;
            this.signalV.Topdis = 8;
            // 
            // signalA
            // 
            this.signalA.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.signalA.AutoSize = true;
            this.signalA.CurValue = 0F;
            this.signalA.Location = new System.Drawing.Point(8, 2);
            this.signalA.Margin = new System.Windows.Forms.Padding(2);
            this.signalA.MinValue = 0;
            this.signalA.Name = "signalA";
            this.signalA.Size = new System.Drawing.Size(40, 200);
            this.signalA.TabIndex = 3;
            this.signalA.TabStop = false;
            this.signalA.Topdis = 8;
            // 
            // MuteAV
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            this.Controls.Add(this.labelV);
            this.Controls.Add(this.labelA);
            this.Controls.Add(this.textBoxNum);
            this.Controls.Add(this.btnMute);
            this.Controls.Add(this.signalV);
            this.Controls.Add(this.signalA);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "MuteAV";
            this.Size = new System.Drawing.Size(112, 300);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private SignalDisplay signalA;
        private SignalDisplay signalV;
        private System.Windows.Forms.Label labelA;
        private System.Windows.Forms.TextBox textBoxNum;
        private ButtonCheck btnMute;
        private System.Windows.Forms.Label labelV;
    }
}
