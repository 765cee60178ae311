namespace WindowsFormsDSP
{
    partial class FormContourEQ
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormGainDelay";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Gain | Delay";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormGeneral_FormClosed);
            this.Resize += new System.EventHandler(this.FormGeneral_Resize);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
