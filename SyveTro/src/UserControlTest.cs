/*
 * A fixed layout that hosts a single PanelBtnUion child at a set position, size and colors, with
 * no behavior beyond construction and disposal.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyveTro
{
    public class UserControlTest : UserControl
    {
        private IContainer components;
        private PanelBtnUion userControl11;

        public UserControlTest()
        {
            InitializeComponent();
            
        }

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
            this.userControl11 = new PanelBtnUion();
            this.SuspendLayout();
            this.userControl11.BackColor = Color.FromArgb(76, 83, 85);
            this.userControl11.ForeColor = Color.FromArgb(76, 83, 85);
            this.userControl11.Location = new Point(27, 48);
            this.userControl11.Margin = new Padding(0);
            this.userControl11.Name = "userControl11";
            this.userControl11.Size = new Size(113, 35);
            this.userControl11.TabIndex = 0;
            this.userControl11.TabStop = false;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.userControl11);
            this.Name = "UserControlTest";
            this.Size = new Size(377, 227);
            this.ResumeLayout(false);

        }
    }
}
