namespace WindowsFormsDSP
{
    partial class FormPEQ
    {
        protected System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listBox_code = new System.Windows.Forms.ListBox();
            this.btnExpt = new System.Windows.Forms.Button();
            this.btnImpt = new System.Windows.Forms.Button();
            this.labelDelay = new System.Windows.Forms.Label();
            this.btnViewOption = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnCopy = new System.Windows.Forms.Button();
            this.btnPast = new System.Windows.Forms.Button();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.btnLink4 = new SyveTro.ButtonCheck();
            this.btnViewSet = new System.Windows.Forms.Button();
            this.btnLink2 = new SyveTro.ButtonCheck();
            this.btnLink3 = new SyveTro.ButtonCheck();
            this.btnLink1 = new SyveTro.ButtonCheck();
            this.btnBypass = new SyveTro.ButtonCheck();
            this.btnMute = new SyveTro.ButtonCheck();
            this.btnPhase = new SyveTro.ButtonCheck();
            this.panelAv__ = new SyveTro.PanelBtnUion();
            this.panelDelM = new SyveTro.PanelBtnUion();
            this.panelDelS = new SyveTro.PanelBtnUion();
            this.muteAV1 = new SyveTro.MuteAV();
            this.panelFadr = new SyveTro.PictureBoxFader();
            this.panelFilter = new SyveTro.PanelFilter();
            this.groupBoxDel = new SyveTro.GroupBoxEx(this.components);
            this.btn_enable = new SyveTro.ButtonCheck();
            this.btnFIRImpt = new System.Windows.Forms.Button();
            this.btnFIRExpt = new System.Windows.Forms.Button();
            this.labelQVal = new System.Windows.Forms.Label();
            this.labelGain = new System.Windows.Forms.Label();
            this.labelSlop = new System.Windows.Forms.Label();
            this.labelType = new System.Windows.Forms.Label();
            this.labelFreq = new System.Windows.Forms.Label();
            this.panelQSlp = new SyveTro.PanelBtnUion();
            this.panelGain = new SyveTro.PanelBtnUion();
            this.panelFreq = new SyveTro.PanelBtnUion();
            this.btn_fcode = new System.Windows.Forms.Button();
            this.pw = new SyveTro.PictureBoxFilter();
            this.panelLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelFadr)).BeginInit();
            this.groupBoxDel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pw)).BeginInit();
            this.SuspendLayout();
            // 
            // listBox_code
            // 
            this.listBox_code.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.listBox_code.BackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.listBox_code.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listBox_code.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.listBox_code.ForeColor = System.Drawing.Color.LightGray;
            this.listBox_code.FormattingEnabled = true;
            this.listBox_code.ItemHeight = 19;
            this.listBox_code.Items.AddRange(new object[] {
            "AllPass",
            "BandPass",
            "BandStop",
            "HighPass",
            "HighShelving",
            "LowPass",
            "LowShelving",
            "Peaking"});
            this.listBox_code.Location = new System.Drawing.Point(435, 367);
            this.listBox_code.Name = "listBox_code";
            this.listBox_code.Size = new System.Drawing.Size(110, 152);
            this.listBox_code.TabIndex = 10;
            this.listBox_code.Visible = false;
            this.listBox_code.SelectedIndexChanged += new System.EventHandler(this.ListBox_fcode_SelectedIndexChanged);
            this.listBox_code.MouseLeave += new System.EventHandler(this.ListBox_focde_MouseLeave);
            // 
            // btnExpt
            // 
            this.btnExpt.BackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnExpt.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btnExpt.FlatAppearance.BorderSize = 0;
            this.btnExpt.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btnExpt.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnExpt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExpt.Font = new System.Drawing.Font("微软雅黑", 11.25F);
            this.btnExpt.ForeColor = System.Drawing.Color.LightGray;
            this.btnExpt.Location = new System.Drawing.Point(122, 189);
            this.btnExpt.Margin = new System.Windows.Forms.Padding(0);
            this.btnExpt.Name = "btnExpt";
            this.btnExpt.Size = new System.Drawing.Size(113, 26);
            this.btnExpt.TabIndex = 113;
            this.btnExpt.Text = "导出";
            this.btnExpt.UseVisualStyleBackColor = false;
            this.btnExpt.Click += new System.EventHandler(this.BtnExpt_Click);
            // 
            // btnImpt
            // 
            this.btnImpt.BackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnImpt.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btnImpt.FlatAppearance.BorderSize = 0;
            this.btnImpt.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btnImpt.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnImpt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnImpt.Font = new System.Drawing.Font("微软雅黑", 11.25F);
            this.btnImpt.ForeColor = System.Drawing.Color.LightGray;
            this.btnImpt.Location = new System.Drawing.Point(122, 156);
            this.btnImpt.Margin = new System.Windows.Forms.Padding(0);
            this.btnImpt.Name = "btnImpt";
            this.btnImpt.Size = new System.Drawing.Size(113, 26);
            this.btnImpt.TabIndex = 111;
            this.btnImpt.Text = "导入";
            this.btnImpt.UseVisualStyleBackColor = false;
            this.btnImpt.Click += new System.EventHandler(this.BtnImpt_Click);
            // 
            // labelDelay
            // 
            this.labelDelay.AutoSize = true;
            this.labelDelay.Font = new System.Drawing.Font("微软雅黑", 11.25F);
            this.labelDelay.ForeColor = System.Drawing.Color.LightGray;
            this.labelDelay.Location = new System.Drawing.Point(161, 2);
            this.labelDelay.Name = "labelDelay";
            this.labelDelay.Size = new System.Drawing.Size(39, 20);
            this.labelDelay.TabIndex = 59;
            this.labelDelay.Text = "延迟";
            // 
            // btnViewOption
            // 
            this.btnViewOption.BackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnViewOption.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btnViewOption.FlatAppearance.BorderSize = 0;
            this.btnViewOption.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btnViewOption.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnViewOption.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnViewOption.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnViewOption.ForeColor = System.Drawing.Color.LightGray;
            this.btnViewOption.Location = new System.Drawing.Point(122, 222);
            this.btnViewOption.Margin = new System.Windows.Forms.Padding(0);
            this.btnViewOption.Name = "btnViewOption";
            this.btnViewOption.Size = new System.Drawing.Size(113, 26);
            this.btnViewOption.TabIndex = 115;
            this.btnViewOption.Text = "视图选项";
            this.btnViewOption.UseVisualStyleBackColor = false;
            this.btnViewOption.Click += new System.EventHandler(this.BtnViewOption_Click);
            // 
            // btnReset
            // 
            this.btnReset.BackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnReset.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btnReset.FlatAppearance.BorderSize = 0;
            this.btnReset.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btnReset.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnReset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnReset.Font = new System.Drawing.Font("宋体", 16F);
            this.btnReset.ForeColor = System.Drawing.Color.LightGray;
            this.btnReset.Location = new System.Drawing.Point(2, 114);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(113, 35);
            this.btnReset.TabIndex = 105;
            this.btnReset.Text = "复位";
            this.btnReset.UseVisualStyleBackColor = false;
            this.btnReset.Click += new System.EventHandler(this.BtnReset_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.BackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnCopy.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btnCopy.FlatAppearance.BorderSize = 0;
            this.btnCopy.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btnCopy.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnCopy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCopy.Font = new System.Drawing.Font("微软雅黑", 11.25F);
            this.btnCopy.ForeColor = System.Drawing.Color.LightGray;
            this.btnCopy.Location = new System.Drawing.Point(2, 156);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(113, 26);
            this.btnCopy.TabIndex = 110;
            this.btnCopy.Text = "复制";
            this.btnCopy.UseVisualStyleBackColor = false;
            this.btnCopy.Click += new System.EventHandler(this.BtnCopy_Click);
            // 
            // btnPast
            // 
            this.btnPast.BackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnPast.Enabled = false;
            this.btnPast.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btnPast.FlatAppearance.BorderSize = 0;
            this.btnPast.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btnPast.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnPast.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPast.Font = new System.Drawing.Font("微软雅黑", 11.25F);
            this.btnPast.ForeColor = System.Drawing.Color.LightGray;
            this.btnPast.Location = new System.Drawing.Point(2, 189);
            this.btnPast.Name = "btnPast";
            this.btnPast.Size = new System.Drawing.Size(113, 26);
            this.btnPast.TabIndex = 112;
            this.btnPast.Text = "粘贴";
            this.btnPast.UseVisualStyleBackColor = false;
            this.btnPast.Click += new System.EventHandler(this.BtnPast_Click);
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.btnLink4);
            this.panelLeft.Controls.Add(this.btnViewSet);
            this.panelLeft.Controls.Add(this.btnLink2);
            this.panelLeft.Controls.Add(this.btnViewOption);
            this.panelLeft.Controls.Add(this.btnLink3);
            this.panelLeft.Controls.Add(this.btnPast);
            this.panelLeft.Controls.Add(this.btnLink1);
            this.panelLeft.Controls.Add(this.btnCopy);
            this.panelLeft.Controls.Add(this.btnExpt);
            this.panelLeft.Controls.Add(this.btnBypass);
            this.panelLeft.Controls.Add(this.btnMute);
            this.panelLeft.Controls.Add(this.btnReset);
            this.panelLeft.Controls.Add(this.btnPhase);
            this.panelLeft.Controls.Add(this.btnImpt);
            this.panelLeft.Controls.Add(this.panelAv__);
            this.panelLeft.Controls.Add(this.panelDelM);
            this.panelLeft.Controls.Add(this.panelDelS);
            this.panelLeft.Controls.Add(this.labelDelay);
            this.panelLeft.Location = new System.Drawing.Point(5, 280);
            this.panelLeft.Margin = new System.Windows.Forms.Padding(0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(240, 282);
            this.panelLeft.TabIndex = 301;
            // 
            // btnLink4
            // 
            this.btnLink4.BackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink4.Checked = false;
            this.btnLink4.CheckedColor = System.Drawing.Color.FromArgb(0, 127, 0);
            this.btnLink4.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink4.FlatAppearance.BorderSize = 0;
            this.btnLink4.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink4.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLink4.Font = new System.Drawing.Font("微软雅黑", 9.25F);
            this.btnLink4.ForeColor = System.Drawing.Color.LightGray;
            this.btnLink4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnLink4.Location = new System.Drawing.Point(185, 254);
            this.btnLink4.Margin = new System.Windows.Forms.Padding(5);
            this.btnLink4.Name = "btnLink4";
            this.btnLink4.Size = new System.Drawing.Size(50, 25);
            this.btnLink4.TabIndex = 123;
            this.btnLink4.TabStop = false;
            this.btnLink4.Text = "CH4";
            this.btnLink4.UnCheckColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink4.UseVisualStyleBackColor = false;
            this.btnLink4.Click += new System.EventHandler(this.BtnLink1_Click);
            // 
            // btnViewSet
            // 
            this.btnViewSet.BackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnViewSet.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btnViewSet.FlatAppearance.BorderSize = 0;
            this.btnViewSet.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btnViewSet.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnViewSet.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnViewSet.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnViewSet.ForeColor = System.Drawing.Color.LightGray;
            this.btnViewSet.Location = new System.Drawing.Point(1, 222);
            this.btnViewSet.Margin = new System.Windows.Forms.Padding(0);
            this.btnViewSet.Name = "btnViewSet";
            this.btnViewSet.Size = new System.Drawing.Size(113, 26);
            this.btnViewSet.TabIndex = 114;
            this.btnViewSet.Text = "视图设置";
            this.btnViewSet.UseVisualStyleBackColor = false;
            this.btnViewSet.Click += new System.EventHandler(this.BtnViewSet_Click);
            // 
            // btnLink2
            // 
            this.btnLink2.BackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink2.Checked = false;
            this.btnLink2.CheckedColor = System.Drawing.Color.FromArgb(0, 127, 0);
            this.btnLink2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink2.FlatAppearance.BorderSize = 0;
            this.btnLink2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLink2.Font = new System.Drawing.Font("微软雅黑", 9.25F);
            this.btnLink2.ForeColor = System.Drawing.Color.LightGray;
            this.btnLink2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnLink2.Location = new System.Drawing.Point(63, 254);
            this.btnLink2.Margin = new System.Windows.Forms.Padding(5);
            this.btnLink2.Name = "btnLink2";
            this.btnLink2.Size = new System.Drawing.Size(50, 25);
            this.btnLink2.TabIndex = 121;
            this.btnLink2.TabStop = false;
            this.btnLink2.Text = "CH2";
            this.btnLink2.UnCheckColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink2.UseVisualStyleBackColor = false;
            this.btnLink2.Click += new System.EventHandler(this.BtnLink1_Click);
            // 
            // btnLink3
            // 
            this.btnLink3.BackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink3.Checked = false;
            this.btnLink3.CheckedColor = System.Drawing.Color.FromArgb(0, 127, 0);
            this.btnLink3.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink3.FlatAppearance.BorderSize = 0;
            this.btnLink3.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink3.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLink3.Font = new System.Drawing.Font("微软雅黑", 9.25F);
            this.btnLink3.ForeColor = System.Drawing.Color.LightGray;
            this.btnLink3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnLink3.Location = new System.Drawing.Point(124, 254);
            this.btnLink3.Margin = new System.Windows.Forms.Padding(5);
            this.btnLink3.Name = "btnLink3";
            this.btnLink3.Size = new System.Drawing.Size(50, 25);
            this.btnLink3.TabIndex = 122;
            this.btnLink3.TabStop = false;
            this.btnLink3.Text = "CH3";
            this.btnLink3.UnCheckColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink3.UseVisualStyleBackColor = false;
            this.btnLink3.Click += new System.EventHandler(this.BtnLink1_Click);
            // 
            // btnLink1
            // 
            this.btnLink1.BackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink1.Checked = false;
            this.btnLink1.CheckedColor = System.Drawing.Color.FromArgb(0, 127, 0);
            this.btnLink1.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink1.FlatAppearance.BorderSize = 0;
            this.btnLink1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLink1.Font = new System.Drawing.Font("微软雅黑", 9.25F);
            this.btnLink1.ForeColor = System.Drawing.Color.LightGray;
            this.btnLink1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnLink1.Location = new System.Drawing.Point(2, 254);
            this.btnLink1.Margin = new System.Windows.Forms.Padding(5);
            this.btnLink1.Name = "btnLink1";
            this.btnLink1.Size = new System.Drawing.Size(50, 25);
            this.btnLink1.TabIndex = 120;
            this.btnLink1.TabStop = false;
            this.btnLink1.Text = "CH1";
            this.btnLink1.UnCheckColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.btnLink1.UseMnemonic = false;
            this.btnLink1.UseVisualStyleBackColor = false;
            this.btnLink1.Click += new System.EventHandler(this.BtnLink1_Click);
            // 
            // btnBypass
            // 
            this.btnBypass.BackColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.btnBypass.Checked = false;
            this.btnBypass.CheckedColor = System.Drawing.Color.FromArgb(0, 127, 0);
            this.btnBypass.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.btnBypass.FlatAppearance.BorderSize = 0;
            this.btnBypass.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.btnBypass.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.btnBypass.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBypass.Font = new System.Drawing.Font("宋体", 16F);
            this.btnBypass.ForeColor = System.Drawing.Color.LightGray;
            this.btnBypass.Location = new System.Drawing.Point(122, 114);
            this.btnBypass.Name = "btnBypass";
            this.btnBypass.Size = new System.Drawing.Size(113, 35);
            this.btnBypass.TabIndex = 106;
            this.btnBypass.Text = "ByPass";
            this.btnBypass.UnCheckColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.btnBypass.UseVisualStyleBackColor = false;
            this.btnBypass.Click += new System.EventHandler(this.BtnBypass_Click);
            // 
            // btnMute
            // 
            this.btnMute.BackColor = System.Drawing.Color.FromArgb(88, 53, 53);
            this.btnMute.Checked = false;
            this.btnMute.CheckedColor = System.Drawing.Color.FromArgb(192, 43, 45);
            this.btnMute.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(88, 53, 53);
            this.btnMute.FlatAppearance.BorderSize = 0;
            this.btnMute.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(88, 53, 53);
            this.btnMute.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(88, 53, 53);
            this.btnMute.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMute.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnMute.ForeColor = System.Drawing.Color.LightGray;
            this.btnMute.Location = new System.Drawing.Point(2, 71);
            this.btnMute.Name = "btnMute";
            this.btnMute.Size = new System.Drawing.Size(55, 35);
            this.btnMute.TabIndex = 102;
            this.btnMute.Text = "静音";
            this.btnMute.UnCheckColor = System.Drawing.Color.FromArgb(88, 53, 53);
            this.btnMute.UseVisualStyleBackColor = false;
            this.btnMute.Click += new System.EventHandler(this.ButtonMute_Click);
            // 
            // btnPhase
            // 
            this.btnPhase.BackColor = System.Drawing.Color.FromArgb(94, 93, 70);
            this.btnPhase.Checked = false;
            this.btnPhase.CheckedColor = System.Drawing.Color.FromArgb(182, 186, 64);
            this.btnPhase.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(94, 93, 70);
            this.btnPhase.FlatAppearance.BorderSize = 0;
            this.btnPhase.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(94, 93, 70);
            this.btnPhase.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(94, 93, 70);
            this.btnPhase.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPhase.Font = new System.Drawing.Font("宋体", 16F);
            this.btnPhase.ForeColor = System.Drawing.Color.LightGray;
            this.btnPhase.Location = new System.Drawing.Point(60, 71);
            this.btnPhase.Name = "btnPhase";
            this.btnPhase.Size = new System.Drawing.Size(55, 35);
            this.btnPhase.TabIndex = 103;
            this.btnPhase.Text = "Φ";
            this.btnPhase.UnCheckColor = System.Drawing.Color.FromArgb(94, 93, 70);
            this.btnPhase.UseVisualStyleBackColor = false;
            this.btnPhase.Click += new System.EventHandler(this.ButtonPhase_Click);
            // 
            // panelAv__
            // 
            this.panelAv__.Av = 1F;
            this.panelAv__.BackColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.panelAv__.Code = 0;
            this.panelAv__.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelAv__.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelAv__.Location = new System.Drawing.Point(2, 27);
            this.panelAv__.Margin = new System.Windows.Forms.Padding(0);
            this.panelAv__.Name = "panelAv__";
            this.panelAv__.Size = new System.Drawing.Size(113, 35);
            this.panelAv__.StepType = 0;
            this.panelAv__.TabIndex = 100;
            this.panelAv__.TabStop = false;
            this.panelAv__.Value = 0F;
            // 
            // panelDelM
            // 
            this.panelDelM.Av = 1F;
            this.panelDelM.BackColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.panelDelM.Code = 0;
            this.panelDelM.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelDelM.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelDelM.Location = new System.Drawing.Point(122, 71);
            this.panelDelM.Margin = new System.Windows.Forms.Padding(0);
            this.panelDelM.Name = "panelDelM";
            this.panelDelM.Size = new System.Drawing.Size(113, 35);
            this.panelDelM.StepType = 0;
            this.panelDelM.TabIndex = 104;
            this.panelDelM.TabStop = false;
            this.panelDelM.Value = 0F;
            // 
            // panelDelS
            // 
            this.panelDelS.Av = 1F;
            this.panelDelS.BackColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.panelDelS.Code = 0;
            this.panelDelS.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelDelS.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelDelS.Location = new System.Drawing.Point(122, 27);
            this.panelDelS.Margin = new System.Windows.Forms.Padding(0);
            this.panelDelS.Name = "panelDelS";
            this.panelDelS.Size = new System.Drawing.Size(113, 35);
            this.panelDelS.StepType = 0;
            this.panelDelS.TabIndex = 104;
            this.panelDelS.TabStop = false;
            this.panelDelS.Value = 0F;
            // 
            // muteAV1
            // 
            this.muteAV1.AutoSize = true;
            this.muteAV1.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            this.muteAV1.Chan = 0;
            this.muteAV1.Location = new System.Drawing.Point(125, 2);
            this.muteAV1.Margin = new System.Windows.Forms.Padding(0);
            this.muteAV1.Mute = false;
            this.muteAV1.MuteVisible = false;
            this.muteAV1.Name = "muteAV1";
            this.muteAV1.Size = new System.Drawing.Size(112, 300);
            this.muteAV1.TabIndex = 303;
            this.muteAV1.TabStop = false;
            // 
            // panelFadr
            // 
            this.panelFadr.Bili = 1F;
            this.panelFadr.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelFadr.ForeColor = System.Drawing.Color.LightGray;
            this.panelFadr.Location = new System.Drawing.Point(7, 12);
            this.panelFadr.MinimumSize = new System.Drawing.Size(80, 152);
            this.panelFadr.Name = "panelFadr";
            this.panelFadr.Size = new System.Drawing.Size(113, 263);
            this.panelFadr.TabIndex = 302;
            this.panelFadr.Value = 0F;
            // 
            // panelFilter
            // 
            this.panelFilter.Location = new System.Drawing.Point(250, 415);
            this.panelFilter.Name = "panelFilter";
            this.panelFilter.Size = new System.Drawing.Size(750, 72);
            this.panelFilter.TabIndex = 200;
            // 
            // groupBoxDel
            // 
            this.groupBoxDel.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            this.groupBoxDel.BorderColor = System.Drawing.Color.Gray;
            this.groupBoxDel.Controls.Add(this.btn_enable);
            this.groupBoxDel.Controls.Add(this.btnFIRImpt);
            this.groupBoxDel.Controls.Add(this.btnFIRExpt);
            this.groupBoxDel.Controls.Add(this.labelQVal);
            this.groupBoxDel.Controls.Add(this.labelGain);
            this.groupBoxDel.Controls.Add(this.labelSlop);
            this.groupBoxDel.Controls.Add(this.labelType);
            this.groupBoxDel.Controls.Add(this.labelFreq);
            this.groupBoxDel.Controls.Add(this.panelQSlp);
            this.groupBoxDel.Controls.Add(this.panelGain);
            this.groupBoxDel.Controls.Add(this.panelFreq);
            this.groupBoxDel.Controls.Add(this.btn_fcode);
            this.groupBoxDel.Location = new System.Drawing.Point(250, 490);
            this.groupBoxDel.Name = "groupBoxDel";
            this.groupBoxDel.Size = new System.Drawing.Size(750, 70);
            this.groupBoxDel.TabIndex = 300;
            this.groupBoxDel.TabStop = false;
            // 
            // btn_enable
            // 
            this.btn_enable.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btn_enable.BackColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.btn_enable.Checked = false;
            this.btn_enable.CheckedColor = System.Drawing.Color.FromArgb(0, 127, 0);
            this.btn_enable.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.btn_enable.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.btn_enable.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.btn_enable.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_enable.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_enable.ForeColor = System.Drawing.Color.LightGray;
            this.btn_enable.Location = new System.Drawing.Point(55, 29);
            this.btn_enable.Name = "btn_enable";
            this.btn_enable.Size = new System.Drawing.Size(110, 35);
            this.btn_enable.TabIndex = 20;
            this.btn_enable.UnCheckColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.btn_enable.UseVisualStyleBackColor = false;
            this.btn_enable.Visible = false;
            this.btn_enable.Click += new System.EventHandler(this.Btn_enable_Click);
            // 
            // btnFIRImpt
            // 
            this.btnFIRImpt.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnFIRImpt.BackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnFIRImpt.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnFIRImpt.FlatAppearance.BorderSize = 0;
            this.btnFIRImpt.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btnFIRImpt.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnFIRImpt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFIRImpt.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnFIRImpt.ForeColor = System.Drawing.Color.LightGray;
            this.btnFIRImpt.Location = new System.Drawing.Point(445, 29);
            this.btnFIRImpt.Name = "btnFIRImpt";
            this.btnFIRImpt.Size = new System.Drawing.Size(110, 35);
            this.btnFIRImpt.TabIndex = 64;
            this.btnFIRImpt.Text = "FIR 导入";
            this.btnFIRImpt.UseVisualStyleBackColor = false;
            this.btnFIRImpt.Visible = false;
            this.btnFIRImpt.Click += new System.EventHandler(this.BtnFirSetting_Click);
            // 
            // btnFIRExpt
            // 
            this.btnFIRExpt.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnFIRExpt.BackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnFIRExpt.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnFIRExpt.FlatAppearance.BorderSize = 0;
            this.btnFIRExpt.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btnFIRExpt.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btnFIRExpt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFIRExpt.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnFIRExpt.ForeColor = System.Drawing.Color.LightGray;
            this.btnFIRExpt.Location = new System.Drawing.Point(575, 29);
            this.btnFIRExpt.Name = "btnFIRExpt";
            this.btnFIRExpt.Size = new System.Drawing.Size(110, 35);
            this.btnFIRExpt.TabIndex = 64;
            this.btnFIRExpt.Text = "FIR 导出";
            this.btnFIRExpt.UseVisualStyleBackColor = false;
            this.btnFIRExpt.Visible = false;
            this.btnFIRExpt.Click += new System.EventHandler(this.BtnFIRExport_Click);
            // 
            // labelQVal
            // 
            this.labelQVal.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.labelQVal.AutoSize = true;
            this.labelQVal.ForeColor = System.Drawing.Color.LightGray;
            this.labelQVal.Location = new System.Drawing.Point(492, 8);
            this.labelQVal.Name = "labelQVal";
            this.labelQVal.Size = new System.Drawing.Size(30, 17);
            this.labelQVal.TabIndex = 48;
            this.labelQVal.Text = "Q值";
            this.labelQVal.Visible = false;
            // 
            // labelGain
            // 
            this.labelGain.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.labelGain.AutoSize = true;
            this.labelGain.ForeColor = System.Drawing.Color.LightGray;
            this.labelGain.Location = new System.Drawing.Point(607, 8);
            this.labelGain.Name = "labelGain";
            this.labelGain.Size = new System.Drawing.Size(52, 17);
            this.labelGain.TabIndex = 47;
            this.labelGain.Text = "增益 dB";
            this.labelGain.Visible = false;
            // 
            // labelSlop
            // 
            this.labelSlop.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.labelSlop.AutoSize = true;
            this.labelSlop.ForeColor = System.Drawing.Color.LightGray;
            this.labelSlop.Location = new System.Drawing.Point(475, 8);
            this.labelSlop.Name = "labelSlop";
            this.labelSlop.Size = new System.Drawing.Size(54, 17);
            this.labelSlop.TabIndex = 46;
            this.labelSlop.Text = "斜率 oct";
            this.labelSlop.Visible = false;
            // 
            // labelType
            // 
            this.labelType.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.labelType.AutoSize = true;
            this.labelType.ForeColor = System.Drawing.Color.LightGray;
            this.labelType.Location = new System.Drawing.Point(227, 8);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(32, 17);
            this.labelType.TabIndex = 44;
            this.labelType.Text = "类型";
            this.labelType.Visible = false;
            // 
            // labelFreq
            // 
            this.labelFreq.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.labelFreq.AutoSize = true;
            this.labelFreq.ForeColor = System.Drawing.Color.LightGray;
            this.labelFreq.Location = new System.Drawing.Point(357, 8);
            this.labelFreq.Name = "labelFreq";
            this.labelFreq.Size = new System.Drawing.Size(32, 17);
            this.labelFreq.TabIndex = 45;
            this.labelFreq.Text = "频率";
            this.labelFreq.Visible = false;
            // 
            // panelQSlp
            // 
            this.panelQSlp.Av = 1F;
            this.panelQSlp.BackColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.panelQSlp.Code = 0;
            this.panelQSlp.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelQSlp.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelQSlp.Location = new System.Drawing.Point(445, 29);
            this.panelQSlp.Margin = new System.Windows.Forms.Padding(0);
            this.panelQSlp.Name = "panelQSlp";
            this.panelQSlp.Size = new System.Drawing.Size(113, 35);
            this.panelQSlp.StepType = 0;
            this.panelQSlp.TabIndex = 301;
            this.panelQSlp.TabStop = false;
            this.panelQSlp.Value = 0F;
            // 
            // panelGain
            // 
            this.panelGain.Av = 1F;
            this.panelGain.BackColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.panelGain.Code = 0;
            this.panelGain.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelGain.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelGain.Location = new System.Drawing.Point(575, 29);
            this.panelGain.Margin = new System.Windows.Forms.Padding(0);
            this.panelGain.Name = "panelGain";
            this.panelGain.Size = new System.Drawing.Size(113, 35);
            this.panelGain.StepType = 0;
            this.panelGain.TabIndex = 302;
            this.panelGain.TabStop = false;
            this.panelGain.Value = 0F;
            // 
            // panelFreq
            // 
            this.panelFreq.Av = 1F;
            this.panelFreq.BackColor = System.Drawing.Color.FromArgb(76, 83, 85);
            this.panelFreq.Code = 0;
            this.panelFreq.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelFreq.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelFreq.Location = new System.Drawing.Point(315, 29);
            this.panelFreq.Margin = new System.Windows.Forms.Padding(0);
            this.panelFreq.Name = "panelFreq";
            this.panelFreq.Size = new System.Drawing.Size(113, 35);
            this.panelFreq.StepType = 0;
            this.panelFreq.TabIndex = 300;
            this.panelFreq.TabStop = false;
            this.panelFreq.Value = 0F;
            // 
            // btn_fcode
            // 
            this.btn_fcode.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btn_fcode.BackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btn_fcode.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btn_fcode.FlatAppearance.BorderSize = 0;
            this.btn_fcode.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.btn_fcode.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.btn_fcode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_fcode.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.btn_fcode.ForeColor = System.Drawing.Color.LightGray;
            this.btn_fcode.Location = new System.Drawing.Point(185, 29);
            this.btn_fcode.Name = "btn_fcode";
            this.btn_fcode.Size = new System.Drawing.Size(110, 35);
            this.btn_fcode.TabIndex = 21;
            this.btn_fcode.Text = "Peaking";
            this.btn_fcode.UseVisualStyleBackColor = false;
            this.btn_fcode.Visible = false;
            this.btn_fcode.Click += new System.EventHandler(this.Btn_code_Click);
            // 
            // pw
            // 
            this.pw.AxisMax = 25000F;
            this.pw.AxisMin = 10F;
            this.pw.YLMax = 15F;
            this.pw.YLMin = -15F;
            this.pw.YLUnit = "dB";
            this.pw.YRUnit = "°";
            this.pw.Location = new System.Drawing.Point(250, 12);
            this.pw.Name = "pw";
            this.pw.YRMax = 180F;
            this.pw.YRMin = -180F;
            this.pw.Size = new System.Drawing.Size(748, 400);
            this.pw.TabIndex = 60;
            this.pw.TabStop = false;
            this.pw.Boder = true;
            // 
            // FormPEQ
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(1010, 590);
            this.ControlBox = false;
            this.Controls.Add(this.muteAV1);
            this.Controls.Add(this.panelFadr);
            this.Controls.Add(this.listBox_code);
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.panelFilter);
            this.Controls.Add(this.groupBoxDel);
            this.Controls.Add(this.pw);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(1000, 580);
            this.Name = "FormPEQ";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Tag = "";
            this.Text = "s";
            this.SizeChanged += new System.EventHandler(this.Form1_SizeChanged);
            this.Click += new System.EventHandler(this.FormPEQ_Click);
            this.panelLeft.ResumeLayout(false);
            this.panelLeft.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelFadr)).EndInit();
            this.groupBoxDel.ResumeLayout(false);
            this.groupBoxDel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pw)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected SyveTro.GroupBoxEx groupBoxDel;
        protected System.Windows.Forms.ListBox listBox_code;
        protected SyveTro.ButtonCheck btn_enable;
        protected System.Windows.Forms.Button btn_fcode;
        protected SyveTro.PanelBtnUion panelFreq;
        protected SyveTro.PanelBtnUion panelGain;
        protected SyveTro.PanelBtnUion panelQSlp;
        protected System.Windows.Forms.Label labelType;
        protected System.Windows.Forms.Label labelFreq;
        protected System.Windows.Forms.Label labelSlop;
        protected System.Windows.Forms.Label labelGain;
        protected System.Windows.Forms.Label labelQVal;
        protected System.Windows.Forms.Button btnImpt;
        protected System.Windows.Forms.Label labelDelay;
        protected SyveTro.PictureBoxFilter pw;
        protected System.Windows.Forms.Button btnExpt;
        protected SyveTro.ButtonCheck btnMute;
        protected SyveTro.ButtonCheck btnPhase;
        protected SyveTro.PanelBtnUion panelDelS;
        protected SyveTro.PanelBtnUion panelDelM;
        protected SyveTro.PanelBtnUion panelAv__;
        protected System.Windows.Forms.Button btnViewOption;
        protected System.Windows.Forms.Button btnFIRImpt;
        protected System.Windows.Forms.Button btnFIRExpt;
        protected System.Windows.Forms.Button btnReset;
        protected SyveTro.ButtonCheck btnBypass;
        protected System.Windows.Forms.Button btnCopy;
        protected System.Windows.Forms.Button btnPast;
        protected SyveTro.PanelFilter panelFilter;
        protected System.Windows.Forms.Panel panelLeft;
        protected SyveTro.PictureBoxFader panelFadr;
        protected SyveTro.ButtonCheck btnLink4;
        protected SyveTro.ButtonCheck btnLink3;
        protected SyveTro.ButtonCheck btnLink2;
        protected SyveTro.ButtonCheck btnLink1;
        protected System.Windows.Forms.Button btnViewSet;
        protected SyveTro.MuteAV muteAV1;
    }
}
