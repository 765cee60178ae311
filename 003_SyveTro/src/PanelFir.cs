/*
 * Two small clickable panels each show a rate label, a name label and three check boxes. Clicks on
 * either label are forwarded as the panel's own Click, so the callback passed to Set fires from
 * the panel or its labels. The panels differ in layout, width and how the name is set, and both
 * pick their text colour from UserColor.Chan by number.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyveTro
{
    public class PanelFir2 : Panel
    {
        Label labelName;
        Label labelRate;

        CheckBox cbMage;
        CheckBox cbPhas;
        CheckBox cbTaps;

        public PanelFir2()
        {
            InitializeComponent();
        }

        int no;
        public int No
        {
            get { return no; }
            set
            {
                no = value;

                // The number wraps around the colour table: 10 with a four-entry table picks entry
                // 2.
                Color c = UserColor.Chan[no % UserColor.Chan.Length];
                this.ForeColor = c;
                labelName.ForeColor = c;
                labelRate.ForeColor = c;
            }
        }

        public float Rate;
        public void Set(string text, float rate, EventHandler callback)
        {
            this.Text = text;
            Rate = rate;
            labelName.Text = text;
            labelRate.Text = $"{rate}KHz";
            // Each call adds the callback again, so calling Set twice makes one click run it
            // twice.
            this.Click += callback;
            cbMage.Checked = true;
            cbPhas.Checked = false;
            cbTaps.Checked = true;
            cbMage.Enabled = false;
            cbPhas.Enabled = false;
            cbTaps.Enabled = false;
        }

        private void Label_Click(object sender, EventArgs e)
        {
            this.OnClick(e);
        }

        private void InitializeComponent()
        {
            cbMage = new CheckBox();
            cbPhas = new CheckBox();
            cbTaps = new CheckBox();
            labelName = new Label();
            labelRate = new Label();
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
            this.labelName.Click += Label_Click;
            // 
            // labelRate
            // 
            this.labelRate.AutoSize = true;
            this.labelRate.Location = new System.Drawing.Point(2, 4);
            this.labelRate.Name = "labelRate";
            this.labelRate.Size = new System.Drawing.Size(45, 17);
            this.labelRate.TabIndex = 0;
            this.labelRate.Text = "48KHz";
            this.labelRate.Click += Label_Click;
            // 
            // PanelFir
            // 
            this.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            this.Controls.Add(this.cbMage);
            this.Controls.Add(this.cbPhas);
            this.Controls.Add(this.cbTaps);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.labelRate);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ForeColor = System.Drawing.Color.LightGray;
            this.Name = "panelFir";
            this.Size = new System.Drawing.Size(190, 25);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    public class PanelFir1 : Panel
    {
        Label labelName;
        Label labelRate;

        CheckBox cbMage;
        CheckBox cbPhas;
        CheckBox cbTaps;

        public PanelFir1()
        {
            InitializeComponent();
        }

        public int No;
        public float Rate;
        public void Set(int no, float rate, EventHandler callback)
        {
            this.No = no;
            Rate = rate;
            // D2 pads to two digits, so no 3 shows "Taps 03".
            labelName.Text = string.Format("Taps {0:D2}", no);
            labelRate.Text = $"{rate}KHz";
            Color c = UserColor.Chan[no % UserColor.Chan.Length];
            this.ForeColor = c;
            labelName.ForeColor = c;
            labelRate.ForeColor = c;
            this.Click += callback;
        }

        public void SetName(string txt)
        {
            labelName.Text = txt;
        }

        private void Label_Click(object sender, EventArgs e)
        {
            this.OnClick(e);
        }

        private void InitializeComponent()
        {
            cbMage = new CheckBox();
            cbPhas = new CheckBox();
            cbTaps = new CheckBox();
            labelName = new Label();
            labelRate = new Label();
            this.SuspendLayout();
            // 
            // cbMage
            // 
            this.cbMage.AutoSize = true;
            this.cbMage.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbMage.Location = new System.Drawing.Point(70, 5);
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
            this.cbPhas.Location = new System.Drawing.Point(90, 5);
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
            this.cbTaps.Location = new System.Drawing.Point(110, 5);
            this.cbTaps.Name = "cbTaps";
            this.cbTaps.Size = new System.Drawing.Size(15, 14);
            this.cbTaps.TabIndex = 0;
            this.cbTaps.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbTaps.UseVisualStyleBackColor = true;
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(2, 4);
            this.labelName.Name = "labelNo";
            this.labelName.Size = new System.Drawing.Size(36, 17);
            this.labelName.TabIndex = 0;
            this.labelName.Text = "Taps";
            this.labelName.Click += Label_Click;
            // 
            // labelRate
            // 
            this.labelRate.AutoSize = true;
            this.labelRate.Location = new System.Drawing.Point(130, 4);
            this.labelRate.Name = "labelRate";
            this.labelRate.Size = new System.Drawing.Size(45, 17);
            this.labelRate.TabIndex = 0;
            this.labelRate.Text = "48KHz";
            this.labelRate.Click += Label_Click;
            // 
            // PanelFir
            // 
            this.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            this.Controls.Add(this.cbMage);
            this.Controls.Add(this.cbPhas);
            this.Controls.Add(this.cbTaps);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.labelRate);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ForeColor = System.Drawing.Color.LightGray;
            this.Name = "panelFir";
            this.Size = new System.Drawing.Size(180, 25);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
