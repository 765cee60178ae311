namespace WindowsFormsDSP
{
    partial class FormFirSet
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
            this.btnFIRImport = new System.Windows.Forms.Button();
            this.btnFIRExport = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.RangeTaps = new System.Windows.Forms.Label();
            this.panelFIR = new System.Windows.Forms.Panel();
            this.btnReMove = new System.Windows.Forms.Button();
            this.btnEnable = new SyveTro.ButtonCheck();
            this.cbMage = new System.Windows.Forms.ComboBox();
            this.cbTaps = new System.Windows.Forms.ComboBox();
            this.panelFir0 = new SyveTro.PanelFir2();
            this.labelPhas = new SyveTro.LabelAngle();
            this.labelRate = new SyveTro.LabelAngle();
            this.labelTaps = new SyveTro.LabelAngle();
            this.labelMagn = new SyveTro.LabelAngle();
            this.pbTaps = new SyveTro.PictureBoxFir();
            this.pbMage = new SyveTro.PictureBoxFilter();
            this.RangeMage = new System.Windows.Forms.Label();
            this.panelFIR.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTaps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMage)).BeginInit();
            this.SuspendLayout();
            // 
            // btnFIRImport
            // 
            this.btnFIRImport.BackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnFIRImport.FlatAppearance.BorderSize = 0;
            this.btnFIRImport.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btnFIRImport.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnFIRImport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFIRImport.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnFIRImport.ForeColor = System.Drawing.Color.LightGray;
            this.btnFIRImport.Location = new System.Drawing.Point(0, 0);
            this.btnFIRImport.Name = "btnFIRImport";
            this.btnFIRImport.Size = new System.Drawing.Size(100, 25);
            this.btnFIRImport.TabIndex = 64;
            this.btnFIRImport.Text = "导入";
            this.btnFIRImport.UseVisualStyleBackColor = false;
            this.btnFIRImport.Click += new System.EventHandler(this.BtnFIRImport_Click);
            // 
            // btnFIRExport
            // 
            this.btnFIRExport.BackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnFIRExport.FlatAppearance.BorderSize = 0;
            this.btnFIRExport.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btnFIRExport.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnFIRExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFIRExport.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnFIRExport.ForeColor = System.Drawing.Color.LightGray;
            this.btnFIRExport.Location = new System.Drawing.Point(120, 0);
            this.btnFIRExport.Name = "btnFIRExport";
            this.btnFIRExport.Size = new System.Drawing.Size(100, 25);
            this.btnFIRExport.TabIndex = 64;
            this.btnFIRExport.Text = "导出";
            this.btnFIRExport.UseVisualStyleBackColor = false;
            this.btnFIRExport.Click += new System.EventHandler(this.BtnFIRExport_Click);
            // 
            // btnApply
            // 
            this.btnApply.BackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnApply.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnApply.FlatAppearance.BorderSize = 0;
            this.btnApply.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnApply.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnApply.ForeColor = System.Drawing.Color.LightGray;
            this.btnApply.Location = new System.Drawing.Point(555, 0);
            this.btnApply.Margin = new System.Windows.Forms.Padding(0);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(100, 25);
            this.btnApply.TabIndex = 31;
            this.btnApply.Text = "应用";
            this.btnApply.UseVisualStyleBackColor = false;
            this.btnApply.Click += new System.EventHandler(this.BtnApply_Click);
            // 
            // RangeTaps
            // 
            this.RangeTaps.AutoSize = true;
            this.RangeTaps.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.RangeTaps.ForeColor = System.Drawing.Color.LightGray;
            this.RangeTaps.Location = new System.Drawing.Point(224, 5);
            this.RangeTaps.Name = "RangeTaps";
            this.RangeTaps.Size = new System.Drawing.Size(40, 20);
            this.RangeTaps.TabIndex = 69;
            this.RangeTaps.Text = "Taps";
            // 
            // panelFIR
            // 
            this.panelFIR.Controls.Add(this.btnReMove);
            this.panelFIR.Controls.Add(this.btnFIRImport);
            this.panelFIR.Controls.Add(this.btnFIRExport);
            this.panelFIR.Controls.Add(this.btnApply);
            this.panelFIR.Controls.Add(this.btnEnable);
            this.panelFIR.Location = new System.Drawing.Point(5, 534);
            this.panelFIR.Name = "panelFIR";
            this.panelFIR.Padding = new System.Windows.Forms.Padding(5);
            this.panelFIR.Size = new System.Drawing.Size(780, 25);
            this.panelFIR.TabIndex = 70;
            // 
            // btnReMove
            // 
            this.btnReMove.BackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnReMove.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnReMove.FlatAppearance.BorderSize = 0;
            this.btnReMove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnReMove.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnReMove.ForeColor = System.Drawing.Color.LightGray;
            this.btnReMove.Location = new System.Drawing.Point(435, 0);
            this.btnReMove.Margin = new System.Windows.Forms.Padding(0);
            this.btnReMove.Name = "btnReMove";
            this.btnReMove.Size = new System.Drawing.Size(100, 25);
            this.btnReMove.TabIndex = 65;
            this.btnReMove.Text = "移除";
            this.btnReMove.UseVisualStyleBackColor = false;
            this.btnReMove.Click += new System.EventHandler(this.BtnReMove_Click);
            // 
            // btnEnable
            // 
            this.btnEnable.BackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnEnable.Checked = false;
            this.btnEnable.CheckedColor = System.Drawing.Color.FromArgb(0, 127, 0);
            this.btnEnable.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnEnable.FlatAppearance.BorderSize = 0;
            this.btnEnable.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnEnable.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnEnable.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEnable.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnEnable.ForeColor = System.Drawing.Color.LightGray;
            this.btnEnable.Location = new System.Drawing.Point(675, 0);
            this.btnEnable.Margin = new System.Windows.Forms.Padding(0);
            this.btnEnable.Name = "btnEnable";
            this.btnEnable.Size = new System.Drawing.Size(100, 25);
            this.btnEnable.TabIndex = 49;
            this.btnEnable.Text = "启用";
            this.btnEnable.UnCheckColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnEnable.UseVisualStyleBackColor = false;
            this.btnEnable.Click += new System.EventHandler(this.BtnEnable_Click);
            // 
            // cbMage
            // 
            this.cbMage.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            this.cbMage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbMage.Font = new System.Drawing.Font("微软雅黑", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cbMage.ForeColor = System.Drawing.Color.LightGray;
            this.cbMage.FormattingEnabled = true;
            this.cbMage.Location = new System.Drawing.Point(94, 3);
            this.cbMage.Name = "cbMage";
            this.cbMage.Size = new System.Drawing.Size(110, 24);
            this.cbMage.TabIndex = 80;
            this.cbMage.Text = "+15 --- -15dB";
            // 
            // cbTaps
            // 
            this.cbTaps.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            this.cbTaps.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbTaps.Font = new System.Drawing.Font("微软雅黑", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cbTaps.ForeColor = System.Drawing.Color.LightGray;
            this.cbTaps.FormattingEnabled = true;
            this.cbTaps.Location = new System.Drawing.Point(264, 3);
            this.cbTaps.Name = "cbTaps";
            this.cbTaps.Size = new System.Drawing.Size(110, 24);
            this.cbTaps.TabIndex = 81;
            this.cbTaps.Text = "+0.01  ---  -0.01";
            // 
            // panelFir0
            // 
            this.panelFir0.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            this.panelFir0.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelFir0.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.panelFir0.Location = new System.Drawing.Point(605, 100);
            this.panelFir0.Name = "panelFir0";
            this.panelFir0.No = 0;
            this.panelFir0.Size = new System.Drawing.Size(190, 25);
            this.panelFir0.TabIndex = 79;
            // 
            // labelPhas
            // 
            this.labelPhas.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelPhas.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            this.labelPhas.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelPhas.ForeColor = System.Drawing.Color.LightGray;
            this.labelPhas.Location = new System.Drawing.Point(691, 58);
            this.labelPhas.Margin = new System.Windows.Forms.Padding(2);
            this.labelPhas.Name = "labelPhas";
            this.labelPhas.Rotate = SyveTro.RotateAngle.Angle270;
            this.labelPhas.Size = new System.Drawing.Size(18, 39);
            this.labelPhas.TabIndex = 78;
            this.labelPhas.Text = "Phase";
            // 
            // labelRate
            // 
            this.labelRate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelRate.BackColor = System.Drawing.Color.Black;
            this.labelRate.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelRate.ForeColor = System.Drawing.Color.LightGray;
            this.labelRate.Location = new System.Drawing.Point(735, 66);
            this.labelRate.Margin = new System.Windows.Forms.Padding(2);
            this.labelRate.Name = "labelRate";
            this.labelRate.Rotate = SyveTro.RotateAngle.Angle270;
            this.labelRate.Size = new System.Drawing.Size(18, 31);
            this.labelRate.TabIndex = 77;
            this.labelRate.Text = "Rate";
            // 
            // labelTaps
            // 
            this.labelTaps.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelTaps.BackColor = System.Drawing.Color.Black;
            this.labelTaps.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelTaps.ForeColor = System.Drawing.Color.LightGray;
            this.labelTaps.Location = new System.Drawing.Point(711, 65);
            this.labelTaps.Margin = new System.Windows.Forms.Padding(2);
            this.labelTaps.Name = "labelTaps";
            this.labelTaps.Rotate = SyveTro.RotateAngle.Angle270;
            this.labelTaps.Size = new System.Drawing.Size(18, 32);
            this.labelTaps.TabIndex = 76;
            this.labelTaps.Text = "Taps";
            // 
            // labelMagn
            // 
            this.labelMagn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelMagn.BackColor = System.Drawing.Color.Black;
            this.labelMagn.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelMagn.ForeColor = System.Drawing.Color.LightGray;
            this.labelMagn.Location = new System.Drawing.Point(673, 28);
            this.labelMagn.Margin = new System.Windows.Forms.Padding(2);
            this.labelMagn.Name = "labelMagn";
            this.labelMagn.Rotate = SyveTro.RotateAngle.Angle270;
            this.labelMagn.Size = new System.Drawing.Size(18, 69);
            this.labelMagn.TabIndex = 74;
            this.labelMagn.Text = "Magnitude";
            // 
            // pbTaps
            // 
            this.pbTaps.AxisAv = 0F;
            this.pbTaps.AxisMax = 25000F;
            this.pbTaps.AxisMin = 10F;
            this.pbTaps.AxisUnit = null;
            this.pbTaps.Location = new System.Drawing.Point(5, 337);
            this.pbTaps.Name = "pbTaps";
            this.pbTaps.Size = new System.Drawing.Size(600, 190);
            this.pbTaps.TabIndex = 72;
            this.pbTaps.TabStop = false;
            this.pbTaps.YLEn = false;
            this.pbTaps.YLMax = 15F;
            this.pbTaps.YLMin = -15F;
            this.pbTaps.YLUnit = null;
            this.pbTaps.YREn = false;
            this.pbTaps.YRMax = 180F;
            this.pbTaps.YRMin = -180F;
            this.pbTaps.YRUnit = null;
            // 
            // pbMage
            // 
            this.pbMage.AxisAv = 0F;
            this.pbMage.AxisMax = 25000F;
            this.pbMage.AxisMin = 10F;
            this.pbMage.AxisUnit = null;
            this.pbMage.Location = new System.Drawing.Point(5, 30);
            this.pbMage.Name = "pbMage";
            this.pbMage.Size = new System.Drawing.Size(600, 300);
            this.pbMage.TabIndex = 60;
            this.pbMage.TabStop = false;
            this.pbMage.YLEn = false;
            this.pbMage.YLMax = 15F;
            this.pbMage.YLMin = -15F;
            this.pbMage.YLUnit = null;
            this.pbMage.YREn = false;
            this.pbMage.YRMax = 180F;
            this.pbMage.YRMin = -180F;
            this.pbMage.YRUnit = null;
            this.pbMage.Boder = true;
            // 
            // RangeMage
            // 
            this.RangeMage.AutoSize = true;
            this.RangeMage.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.RangeMage.ForeColor = System.Drawing.Color.LightGray;
            this.RangeMage.Location = new System.Drawing.Point(10, 5);
            this.RangeMage.Name = "RangeMage";
            this.RangeMage.Size = new System.Drawing.Size(84, 20);
            this.RangeMage.TabIndex = 82;
            this.RangeMage.Text = "Magnitude";
            // 
            // FormFirSet
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.RangeMage);
            this.Controls.Add(this.cbTaps);
            this.Controls.Add(this.cbMage);
            this.Controls.Add(this.panelFir0);
            this.Controls.Add(this.RangeTaps);
            this.Controls.Add(this.labelPhas);
            this.Controls.Add(this.labelRate);
            this.Controls.Add(this.labelTaps);
            this.Controls.Add(this.labelMagn);
            this.Controls.Add(this.pbTaps);
            this.Controls.Add(this.panelFIR);
            this.Controls.Add(this.pbMage);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.ForeColor = System.Drawing.Color.DarkGray;
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "FormFirSet";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Tag = "";
            this.Text = "Fir Setting";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FormFilterSet_Load);
            this.ResizeBegin += new System.EventHandler(this.Form_ResizeBegin);
            this.ResizeEnd += new System.EventHandler(this.Form_ReSizeEnd);
            this.SizeChanged += new System.EventHandler(this.Form1_SizeChanged);
            this.Click += new System.EventHandler(this.FormFirSet_Click);
            this.panelFIR.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbTaps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private SyveTro.ButtonCheck btnEnable;
        private SyveTro.PictureBoxFilter pbMage;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnFIRImport;
        private System.Windows.Forms.Button btnFIRExport;
        private System.Windows.Forms.Label RangeTaps;
        private System.Windows.Forms.Panel panelFIR;
        private SyveTro.PictureBoxFir pbTaps;
        private System.Windows.Forms.Button btnReMove;
        private SyveTro.LabelAngle labelMagn;
        private SyveTro.LabelAngle labelTaps;
        private SyveTro.LabelAngle labelRate;
        private SyveTro.LabelAngle labelPhas;
        private SyveTro.PanelFir2 panelFir0;
        private System.Windows.Forms.ComboBox cbMage;
        private System.Windows.Forms.ComboBox cbTaps;
        private System.Windows.Forms.Label RangeMage;
    }
}
