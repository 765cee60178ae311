namespace WindowsFormsDSP
{
    partial class FormPresetDspp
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
            this.richTextBoxMessage = new System.Windows.Forms.RichTextBox();
            this.btnAnalysis = new System.Windows.Forms.Button();
            this.textBoxFileXml = new System.Windows.Forms.TextBox();
            this.btnSelect = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnLog = new System.Windows.Forms.Button();
            this.buttonSee = new System.Windows.Forms.Button();
            this.btnEnvComp = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.btnInvComp = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.pageSch = new TabPageChEQ();
            this.label4 = new System.Windows.Forms.Label();
            this.tbSchVer = new System.Windows.Forms.TextBox();
            this.tbSchName1 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.tbSchName2 = new System.Windows.Forms.TextBox();
            this.tbSchName3 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.rtbSch = new System.Windows.Forms.RichTextBox();
            this.pagePara = new TabPageChEQ();
            this.label2 = new System.Windows.Forms.Label();
            this.tbParaVer = new System.Windows.Forms.TextBox();
            this.tbParaName1 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.tbParaName2 = new System.Windows.Forms.TextBox();
            this.tbParaName3 = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.rtbPara = new System.Windows.Forms.RichTextBox();
            this.tabControl1.SuspendLayout();
            this.pageSch.SuspendLayout();
            this.pagePara.SuspendLayout();
            this.SuspendLayout();
            // 
            // richTextBoxMessage
            // 
            this.richTextBoxMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.richTextBoxMessage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.richTextBoxMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBoxMessage.ForeColor = System.Drawing.Color.LightGray;
            this.richTextBoxMessage.Location = new System.Drawing.Point(12, 500);
            this.richTextBoxMessage.Name = "richTextBoxMessage";
            this.richTextBoxMessage.Size = new System.Drawing.Size(760, 119);
            this.richTextBoxMessage.TabIndex = 3;
            this.richTextBoxMessage.Text = "";
            // 
            // btnAnalysis
            // 
            this.btnAnalysis.BackColor = System.Drawing.Color.DimGray;
            this.btnAnalysis.FlatAppearance.BorderSize = 0;
            this.btnAnalysis.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAnalysis.ForeColor = System.Drawing.Color.LightGray;
            this.btnAnalysis.Location = new System.Drawing.Point(578, 2);
            this.btnAnalysis.Name = "btnAnalysis";
            this.btnAnalysis.Size = new System.Drawing.Size(75, 23);
            this.btnAnalysis.TabIndex = 4;
            this.btnAnalysis.Text = "分析文件";
            this.btnAnalysis.UseVisualStyleBackColor = false;
            this.btnAnalysis.Click += new System.EventHandler(this.BtnAnalysis_Click);
            // 
            // textBoxFileXml
            // 
            this.textBoxFileXml.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.textBoxFileXml.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxFileXml.ForeColor = System.Drawing.Color.LightGray;
            this.textBoxFileXml.Location = new System.Drawing.Point(64, 2);
            this.textBoxFileXml.Name = "textBoxFileXml";
            this.textBoxFileXml.Size = new System.Drawing.Size(427, 21);
            this.textBoxFileXml.TabIndex = 6;
            // 
            // btnSelect
            // 
            this.btnSelect.BackColor = System.Drawing.Color.DimGray;
            this.btnSelect.FlatAppearance.BorderSize = 0;
            this.btnSelect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSelect.ForeColor = System.Drawing.Color.LightGray;
            this.btnSelect.Location = new System.Drawing.Point(497, 2);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(75, 23);
            this.btnSelect.TabIndex = 7;
            this.btnSelect.Text = "选择文件";
            this.btnSelect.UseVisualStyleBackColor = false;
            this.btnSelect.Click += new System.EventHandler(this.BtnSelect_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.LightGray;
            this.label1.Location = new System.Drawing.Point(10, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 10;
            this.label1.Text = "路    径";
            // 
            // btnExport
            // 
            this.btnExport.BackColor = System.Drawing.Color.DimGray;
            this.btnExport.FlatAppearance.BorderSize = 0;
            this.btnExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExport.ForeColor = System.Drawing.Color.LightGray;
            this.btnExport.Location = new System.Drawing.Point(659, 29);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 13;
            this.btnExport.Text = "导出";
            this.btnExport.UseVisualStyleBackColor = false;
            this.btnExport.Click += new System.EventHandler(this.BtnExportSchmeAndPara_Click);
            // 
            // btnLog
            // 
            this.btnLog.BackColor = System.Drawing.Color.DimGray;
            this.btnLog.FlatAppearance.BorderSize = 0;
            this.btnLog.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLog.ForeColor = System.Drawing.Color.LightGray;
            this.btnLog.Location = new System.Drawing.Point(659, 2);
            this.btnLog.Name = "btnLog";
            this.btnLog.Size = new System.Drawing.Size(75, 23);
            this.btnLog.TabIndex = 16;
            this.btnLog.Text = "打开日志";
            this.btnLog.UseVisualStyleBackColor = false;
            this.btnLog.Click += new System.EventHandler(this.btnLog_Click);
            // 
            // buttonSee
            // 
            this.buttonSee.BackColor = System.Drawing.Color.DimGray;
            this.buttonSee.FlatAppearance.BorderSize = 0;
            this.buttonSee.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSee.ForeColor = System.Drawing.Color.LightGray;
            this.buttonSee.Location = new System.Drawing.Point(578, 29);
            this.buttonSee.Name = "buttonSee";
            this.buttonSee.Size = new System.Drawing.Size(75, 23);
            this.buttonSee.TabIndex = 17;
            this.buttonSee.Text = "查看方案";
            this.buttonSee.UseVisualStyleBackColor = false;
            this.buttonSee.Click += new System.EventHandler(this.BtnSeeSchme_Click);
            // 
            // btnEnvComp
            // 
            this.btnEnvComp.BackColor = System.Drawing.Color.DimGray;
            this.btnEnvComp.FlatAppearance.BorderSize = 0;
            this.btnEnvComp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEnvComp.ForeColor = System.Drawing.Color.LightGray;
            this.btnEnvComp.Location = new System.Drawing.Point(497, 29);
            this.btnEnvComp.Name = "btnEnvComp";
            this.btnEnvComp.Size = new System.Drawing.Size(75, 23);
            this.btnEnvComp.TabIndex = 18;
            this.btnEnvComp.Text = "压缩";
            this.btnEnvComp.UseVisualStyleBackColor = false;
            this.btnEnvComp.Click += new System.EventHandler(this.BtnEnvComp_Click);
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox1.ForeColor = System.Drawing.Color.LightGray;
            this.textBox1.Location = new System.Drawing.Point(64, 27);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(427, 21);
            this.textBox1.TabIndex = 30;
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.DimGray;
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.ForeColor = System.Drawing.Color.LightGray;
            this.button1.Location = new System.Drawing.Point(578, 56);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 31;
            this.button1.Text = "查看参数";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.BtnSeePara_Click);
            // 
            // button2
            // 
            this.button2.BackColor = System.Drawing.Color.DimGray;
            this.button2.FlatAppearance.BorderSize = 0;
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button2.ForeColor = System.Drawing.Color.LightGray;
            this.button2.Location = new System.Drawing.Point(659, 56);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 32;
            this.button2.Text = "导出参数";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Visible = false;
            this.button2.Click += new System.EventHandler(this.BtnExportPara_Click);
            // 
            // btnInvComp
            // 
            this.btnInvComp.BackColor = System.Drawing.Color.DimGray;
            this.btnInvComp.FlatAppearance.BorderSize = 0;
            this.btnInvComp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnInvComp.ForeColor = System.Drawing.Color.LightGray;
            this.btnInvComp.Location = new System.Drawing.Point(497, 56);
            this.btnInvComp.Name = "btnInvComp";
            this.btnInvComp.Size = new System.Drawing.Size(75, 23);
            this.btnInvComp.TabIndex = 34;
            this.btnInvComp.Text = "解压";
            this.btnInvComp.UseVisualStyleBackColor = false;
            this.btnInvComp.Click += new System.EventHandler(this.BtnInvComp_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.pageSch);
            this.tabControl1.Controls.Add(this.pagePara);
            this.tabControl1.Location = new System.Drawing.Point(12, 83);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(760, 411);
            this.tabControl1.TabIndex = 33;
            // 
            // pageSch
            // 
            this.pageSch.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.pageSch.Controls.Add(this.label4);
            this.pageSch.Controls.Add(this.tbSchVer);
            this.pageSch.Controls.Add(this.tbSchName1);
            this.pageSch.Controls.Add(this.label5);
            this.pageSch.Controls.Add(this.label7);
            this.pageSch.Controls.Add(this.tbSchName2);
            this.pageSch.Controls.Add(this.tbSchName3);
            this.pageSch.Controls.Add(this.label6);
            this.pageSch.Controls.Add(this.rtbSch);
            this.pageSch.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(27)))), ((int)(((byte)(23)))));
            this.pageSch.Location = new System.Drawing.Point(4, 22);
            this.pageSch.Name = "pageSch";
            this.pageSch.Padding = new System.Windows.Forms.Padding(3);
            this.pageSch.Size = new System.Drawing.Size(752, 385);
            this.pageSch.TabIndex = 0;
            this.pageSch.Text = "方案";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.ForeColor = System.Drawing.Color.LightGray;
            this.label4.Location = new System.Drawing.Point(7, 11);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(23, 12);
            this.label4.TabIndex = 22;
            this.label4.Text = "Ver";
            // 
            // tbSchVer
            // 
            this.tbSchVer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.tbSchVer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbSchVer.ForeColor = System.Drawing.Color.LightGray;
            this.tbSchVer.Location = new System.Drawing.Point(60, 7);
            this.tbSchVer.Name = "tbSchVer";
            this.tbSchVer.Size = new System.Drawing.Size(229, 21);
            this.tbSchVer.TabIndex = 21;
            this.tbSchVer.Leave += new System.EventHandler(this.TB_sch_Ver_Leave);
            // 
            // tbSchName1
            // 
            this.tbSchName1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.tbSchName1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbSchName1.ForeColor = System.Drawing.Color.LightGray;
            this.tbSchName1.Location = new System.Drawing.Point(353, 7);
            this.tbSchName1.Name = "tbSchName1";
            this.tbSchName1.Size = new System.Drawing.Size(355, 21);
            this.tbSchName1.TabIndex = 23;
            this.tbSchName1.Leave += new System.EventHandler(this.TB_sch_Name1_Leave);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.ForeColor = System.Drawing.Color.LightGray;
            this.label5.Location = new System.Drawing.Point(309, 11);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(35, 12);
            this.label5.TabIndex = 24;
            this.label5.Text = "Name1";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label7.ForeColor = System.Drawing.Color.LightGray;
            this.label7.Location = new System.Drawing.Point(309, 42);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(35, 12);
            this.label7.TabIndex = 28;
            this.label7.Text = "Name3";
            // 
            // tbSchName2
            // 
            this.tbSchName2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.tbSchName2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbSchName2.ForeColor = System.Drawing.Color.LightGray;
            this.tbSchName2.Location = new System.Drawing.Point(60, 38);
            this.tbSchName2.Name = "tbSchName2";
            this.tbSchName2.Size = new System.Drawing.Size(229, 21);
            this.tbSchName2.TabIndex = 25;
            this.tbSchName2.Leave += new System.EventHandler(this.TB_sch_Name2_Leave);
            // 
            // tbSchName3
            // 
            this.tbSchName3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.tbSchName3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbSchName3.ForeColor = System.Drawing.Color.LightGray;
            this.tbSchName3.Location = new System.Drawing.Point(353, 38);
            this.tbSchName3.Name = "tbSchName3";
            this.tbSchName3.Size = new System.Drawing.Size(355, 21);
            this.tbSchName3.TabIndex = 27;
            this.tbSchName3.Leave += new System.EventHandler(this.TB_sch_Name3_Leave);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label6.ForeColor = System.Drawing.Color.LightGray;
            this.label6.Location = new System.Drawing.Point(7, 42);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(35, 12);
            this.label6.TabIndex = 26;
            this.label6.Text = "Name2";
            // 
            // rtbSch
            // 
            this.rtbSch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbSch.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.rtbSch.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbSch.ForeColor = System.Drawing.Color.LightGray;
            this.rtbSch.Location = new System.Drawing.Point(9, 65);
            this.rtbSch.Name = "rtbSch";
            this.rtbSch.Size = new System.Drawing.Size(737, 312);
            this.rtbSch.TabIndex = 5;
            this.rtbSch.Text = "";
            // 
            // pagePara
            // 
            this.pagePara.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.pagePara.Controls.Add(this.label2);
            this.pagePara.Controls.Add(this.tbParaVer);
            this.pagePara.Controls.Add(this.tbParaName1);
            this.pagePara.Controls.Add(this.label3);
            this.pagePara.Controls.Add(this.label8);
            this.pagePara.Controls.Add(this.tbParaName2);
            this.pagePara.Controls.Add(this.tbParaName3);
            this.pagePara.Controls.Add(this.label9);
            this.pagePara.Controls.Add(this.rtbPara);
            this.pagePara.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(27)))), ((int)(((byte)(23)))));
            this.pagePara.Location = new System.Drawing.Point(4, 22);
            this.pagePara.Name = "pagePara";
            this.pagePara.Padding = new System.Windows.Forms.Padding(3);
            this.pagePara.Size = new System.Drawing.Size(752, 385);
            this.pagePara.TabIndex = 1;
            this.pagePara.Text = "参数";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.LightGray;
            this.label2.Location = new System.Drawing.Point(7, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(23, 12);
            this.label2.TabIndex = 31;
            this.label2.Text = "Ver";
            // 
            // tbParaVer
            // 
            this.tbParaVer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.tbParaVer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbParaVer.ForeColor = System.Drawing.Color.LightGray;
            this.tbParaVer.Location = new System.Drawing.Point(60, 7);
            this.tbParaVer.Name = "tbParaVer";
            this.tbParaVer.Size = new System.Drawing.Size(229, 21);
            this.tbParaVer.TabIndex = 30;
            this.tbParaVer.Leave += new System.EventHandler(this.TB_para_Ver_Leave);
            // 
            // tbParaName1
            // 
            this.tbParaName1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.tbParaName1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbParaName1.ForeColor = System.Drawing.Color.LightGray;
            this.tbParaName1.Location = new System.Drawing.Point(353, 7);
            this.tbParaName1.Name = "tbParaName1";
            this.tbParaName1.Size = new System.Drawing.Size(355, 21);
            this.tbParaName1.TabIndex = 32;
            this.tbParaName1.Leave += new System.EventHandler(this.TB_para_Name1_Leave);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.LightGray;
            this.label3.Location = new System.Drawing.Point(309, 11);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 12);
            this.label3.TabIndex = 33;
            this.label3.Text = "Name1";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label8.ForeColor = System.Drawing.Color.LightGray;
            this.label8.Location = new System.Drawing.Point(309, 42);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(35, 12);
            this.label8.TabIndex = 37;
            this.label8.Text = "Name3";
            // 
            // tbParaName2
            // 
            this.tbParaName2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.tbParaName2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbParaName2.ForeColor = System.Drawing.Color.LightGray;
            this.tbParaName2.Location = new System.Drawing.Point(60, 38);
            this.tbParaName2.Name = "tbParaName2";
            this.tbParaName2.Size = new System.Drawing.Size(229, 21);
            this.tbParaName2.TabIndex = 34;
            this.tbParaName2.Leave += new System.EventHandler(this.TB_para_Name2_Leave);
            // 
            // tbParaName3
            // 
            this.tbParaName3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.tbParaName3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbParaName3.ForeColor = System.Drawing.Color.LightGray;
            this.tbParaName3.Location = new System.Drawing.Point(353, 38);
            this.tbParaName3.Name = "tbParaName3";
            this.tbParaName3.Size = new System.Drawing.Size(355, 21);
            this.tbParaName3.TabIndex = 36;
            this.tbParaName3.Leave += new System.EventHandler(this.TB_para_Name3_Leave);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label9.ForeColor = System.Drawing.Color.LightGray;
            this.label9.Location = new System.Drawing.Point(7, 42);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(35, 12);
            this.label9.TabIndex = 35;
            this.label9.Text = "Name2";
            // 
            // rtbPara
            // 
            this.rtbPara.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbPara.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.rtbPara.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbPara.ForeColor = System.Drawing.Color.LightGray;
            this.rtbPara.Location = new System.Drawing.Point(9, 65);
            this.rtbPara.Name = "rtbPara";
            this.rtbPara.Size = new System.Drawing.Size(737, 312);
            this.rtbPara.TabIndex = 29;
            this.rtbPara.Text = "";
            // 
            // FormPresetDspp
            // 
            this.AllowDrop = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.ClientSize = new System.Drawing.Size(784, 631);
            this.Controls.Add(this.btnInvComp);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.btnEnvComp);
            this.Controls.Add(this.buttonSee);
            this.Controls.Add(this.btnLog);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.textBoxFileXml);
            this.Controls.Add(this.btnAnalysis);
            this.Controls.Add(this.richTextBoxMessage);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "FormPresetDspp";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "预设 DSP-PRO";
            this.Load += new System.EventHandler(this.FormPresetDspp_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.FormPresetDspp_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.FormPresetDspp_DragEnter);
            this.tabControl1.ResumeLayout(false);
            this.pageSch.ResumeLayout(false);
            this.pageSch.PerformLayout();
            this.pagePara.ResumeLayout(false);
            this.pagePara.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RichTextBox richTextBoxMessage;
        private System.Windows.Forms.Button btnAnalysis;
        private System.Windows.Forms.RichTextBox rtbSch;
        private System.Windows.Forms.TextBox textBoxFileXml;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnLog;
        private System.Windows.Forms.Button buttonSee;
        private System.Windows.Forms.Button btnEnvComp;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbSchVer;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbSchName1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbSchName2;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbSchName3;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.TabControl tabControl1;
        private TabPageChEQ pageSch;
        private TabPageChEQ pagePara;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbParaVer;
        private System.Windows.Forms.TextBox tbParaName1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbParaName2;
        private System.Windows.Forms.TextBox tbParaName3;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.RichTextBox rtbPara;
        private System.Windows.Forms.Button btnInvComp;
    }
}
