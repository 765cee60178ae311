/*
 * Builds a DSP scheme and a matching parameter set from a design XML export, and moves both to and
 * from binary files. Analysis looks up module addresses under the IC 1 node and records each as a
 * FuncRecord in the scheme's function list. It then gives a new parameter set the same list, and
 * the scheme's dacrc as its shcrc. Both areas are held in form fields. The import buttons and file
 * drops replace them, and the name boxes edit them. A changed name rebuilds the byte arrays that
 * export writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using SOLLATIA;
using WindowsFormsDSP.Communication;

namespace WindowsFormsDSP
{
    /// <summary>
    /// Form that analyses a DSP design export into a scheme and a parameter set, shows both with
    /// editable names, and exports or imports them. Files can also be dropped onto it.
    /// </summary>
    public class FormPresetDspx : Form
    {
        /// <summary>
        /// Both areas stay null until an analysis or an import succeeds. Exports and name edits
        /// work on whichever pair is currently held.
        /// </summary>
        DspxSchmeArea schmeArea;
        /// <summary>
        /// After an analysis or a parameter import, its funcList refers to the same list object as
        /// the scheme held at that moment. Importing or dropping a new scheme later does not
        /// reattach it, so the two can then refer to different lists.
        /// </summary>
        DspxParaArea paraArea;

        /// <summary>
        /// Folder part with a trailing separator, and the bare file name. Set by the file dialog or
        /// by dropping an .xml file.
        /// </summary>
        string strFilePath;
        /// <summary>
        /// Analysis loads strFilePath + strFileName. While neither is set, the concatenation gives
        /// an empty path, XmlDocument.Load throws, and the handler only logs the exception message.
        /// </summary>
        string strFileName;

        #region Windows Form 设计器生成的代码

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Shared log for every handler. Analysis clears it first, while the import, export and
        /// drop paths append to it without clearing.
        /// </summary>
        private RichTextBox richTextBoxMessage;
        private Button btnAnalysis;
        /// <summary>
        /// Shows schmeArea.ToString(). DisplaySchmeArea and each scheme-name Leave handler refresh
        /// it.
        /// </summary>
        private RichTextBox rtbSch;
        /// <summary>
        /// Filled by the file dialog and by a dropped .xml file. While it is not empty, its text
        /// becomes the dialog's InitialDirectory.
        /// </summary>
        private TextBox textBoxFileXml;
        private Button btnSelect;
        private Label label1;
        private Button btnExport;
        private Button btnLog;
        private Button buttonSee;
        private Button btnEnvComp;
        private Label label4;
        /// <summary>
        /// Edits schmeArea.name0. Its Leave handler truncates the text to
        /// DsppSchmeTable.name0.length before storing it.
        /// </summary>
        private TextBox tbSchVer;
        private Label label5;
        private TextBox tbSchName1;
        private Label label6;
        private TextBox tbSchName2;
        private Label label7;
        private TextBox tbSchName3;
        /// <summary>
        /// Set only by the .preset drop branch, to the dropped file's full path.
        /// </summary>
        private TextBox textBox1;
        private Button button1;
        private Button button2;
        private TabControl tabControl1;
        /// <summary>
        /// Both TabPageChEQ pages sit in tabControl1, with the scheme page first at index 0 and the
        /// parameter page at index 1.
        /// </summary>
        private TabPageChEQ pageSch;
        private TabPageChEQ pagePara;
        private Label label2;
        private TextBox tbParaVer;
        private TextBox tbParaName1;
        private Label label3;
        private Label label8;
        private TextBox tbParaName2;
        private TextBox tbParaName3;
        private Label label9;
        /// <summary>
        /// Shows the parameter set. DisplayParaArea writes it with a header line, and the Leave
        /// handlers write it without one.
        /// </summary>
        private RichTextBox rtbPara;
        private Button btnInvComp;

        /// <summary>
        /// Only builds the controls. Both areas and both file-path fields stay null until a handler
        /// sets them.
        /// </summary>
        public FormPresetDspx()
        {
            InitializeComponent();
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components is released only on an explicit dispose and only if it exists. The base
            // call runs in every case afterwards.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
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
            this.richTextBoxMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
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
            this.btnLog.Click += new System.EventHandler(this.BtnLog_Click);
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
            this.rtbSch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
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
            this.rtbPara.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbPara.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.rtbPara.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbPara.ForeColor = System.Drawing.Color.LightGray;
            this.rtbPara.Location = new System.Drawing.Point(9, 65);
            this.rtbPara.Name = "rtbPara";
            this.rtbPara.Size = new System.Drawing.Size(737, 312);
            this.rtbPara.TabIndex = 29;
            this.rtbPara.Text = "";
            // 
            // FormPresetDspt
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
            this.Name = "FormPresetDspt";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "预设 DSP-T";
            this.Load += new System.EventHandler(this.FormPresetDsp4X_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(FormPresetDspt_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(FormPresetDspt_DragEnter);
            this.tabControl1.ResumeLayout(false);
            this.pageSch.ResumeLayout(false);
            this.pageSch.PerformLayout();
            this.pagePara.ResumeLayout(false);
            this.pagePara.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private void FormPresetDsp4X_Load(object sender, EventArgs e)
        {
            // Takes the window icon from the shared PublicVar.Icon_Big when the form loads.
            this.Icon = PublicVar.Icon_Big;
        }

        /// <summary>
        /// Picks an XML file and stores it as a folder plus a name. Analysis does not start; the
        /// user runs it with the analysis button.
        /// </summary>
        private void BtnSelect_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            // XML files are listed first, with an all-files fallback. Any file can be chosen, and
            // only the later XmlDocument.Load decides whether it parses.
            ofd.Filter = "xml文件(*.xml)|*.xml|所有文件|*.*";
            // The stored default folder is used only when the path box is empty.
            if (String.IsNullOrEmpty(this.textBoxFileXml.Text))
            {
                ofd.InitialDirectory = PublicVar.Path_DspXml;
            }
            else
            {
                // After a selection the box holds the full file path, and that text is handed to
                // the dialog as its start directory.
                ofd.InitialDirectory = this.textBoxFileXml.Text;
            }
            ofd.ValidateNames = true;
            ofd.CheckPathExists = true;
            // With CheckFileExists and CheckPathExists set, the dialog returns OK only for a file
            // that exists at selection time.
            ofd.CheckFileExists = true;
            // With RestoreDirectory false, the dialog does not put the process's current directory
            // back after it closes.
            ofd.RestoreDirectory = false;

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // SafeFileName is the name without its folder. The next line relies on that to cut
                // the folder out of FileName by length.
                strFileName = ofd.SafeFileName;
                // Strips the file name off the full path and keeps the trailing separator. For
                // example, "C:\dsp\a.xml" minus "a.xml" gives "C:\dsp\". Analysis concatenates the
                // two parts again.
                strFilePath = ofd.FileName.Remove(ofd.FileName.Length - strFileName.Length, strFileName.Length);
                // The folder is kept for the next file dialog.
                PublicVar.Path_DspXml = strFilePath;
                // The drop handler fills this box in the same way, with the full path.
                this.textBoxFileXml.Text = ofd.FileName;
            }
        }

        private void BtnEnvComp_Click(object sender, EventArgs e)
        {

        }

        private void BtnInvComp_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Rebuilds the scheme on each call. Records are added in a fixed order: input calibration
        /// gain, delay and readback for 8 channels, 4 input selects, the mixer, then output
        /// pre-processing and output groups for 4 channels each. Output readback, limiters, tone
        /// gain and tone follow. When every module is found this gives 8+8+8+4+1+24+24+4+16+1+1 =
        /// 99 records. Each missing module is logged and skipped, so the list can be shorter.
        /// </summary>
        private void BtnAnalysis_Click(object sender, EventArgs e)
        {
            // Each analysis starts with an empty message log.
            this.richTextBoxMessage.Clear();

            // The scheme is replaced before the file is loaded. A load failure or a missing IC
            // node therefore leaves the form holding this new, unfilled scheme, while paraArea
            // keeps the previous set.
            this.schmeArea = new DspxSchmeArea();

            FuncRecord record;

            XmlNode nodeIc;
            // path always holds the last lookup, so the catch and the not-found messages can name
            // it.
            string path = "";
            // addr and unit are out parameters, refilled by each Find call. A record is built only
            // after a call returns true, so values from a failed call are never stored.
            ushort addr;
            ushort unit;

            // A new document for each analysis, so nothing from a previously loaded file is kept.
            XmlDocument doc = new XmlDocument();
            try
            {
                // The file is loaded from the two stored fields, not from the path text box. Text
                // typed into the box is not used here.
                doc.Load(strFilePath + strFileName);
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, with no trailing line break, unlike the
                // other log lines.
                this.richTextBoxMessage.AppendText(ex.Message);
                return;
            }

            // Takes the first IC element anywhere in the document whose Name child is exactly 'IC
            // 1'. Every module lookup below is relative to this node.
            nodeIc = doc.DocumentElement.SelectSingleNode("//IC[Name='IC 1']");
            if (nodeIc == null)
            {
                this.richTextBoxMessage.AppendText("未找到节点 IC\n");
                return;
            }

            // Records are appended in the order of the lookups below. The list starts empty for
            // this analysis.
            schmeArea.funcList.list.Clear();

            // A missing PartNumber makes SelectSingleNode return null, so InnerText throws. The
            // catch logs the path and analysis continues.
            try
            {
                path = "PartNumber";
                string pn = nodeIc.SelectSingleNode(path).InnerText;
            }
            catch
            {
                this.richTextBoxMessage.AppendText("未找到节点:" + path + "\n");
            }

            // Channel indices are 1-based in both the cell names and the records.
            for (int i = 1; i <= 8; i++)
            {
                // For i = 3 the path is
                // Module[CellName='Calibration.CalibrationGain3']/Algorithm/Address, relative to
                // the IC node.
                path = "Module[CellName='Calibration.CalibrationGain" + i + "']/Algorithm/Address";
                if (AnalysisADSP.FindAddr(nodeIc, path, out addr))
                {
                    // Plain address lookups store 0 as the unit. Only the lookups that report a
                    // unit pass it on.
                    record = new FuncRecord(FuncName.CalibrationLevel, i, addr, 0);
                    schmeArea.funcList.list.Add(record);
                }
                else
                {
                    this.richTextBoxMessage.AppendText("未找到节点:" + path + "\n");
                }
            }

            for (int i = 1; i <= 8; i++)
            {
                // Delay, PEQ, FIR and NxM lookups pass the Algorithm node rather than its Address
                // child, and their Find methods return both addr and unit.
                path = "Module[CellName='Calibration.CalibrationDelay" + i + "']/Algorithm";
                if (AnalysisADSP.FindDelay(nodeIc, path, out addr, out unit))
                {
                    record = new FuncRecord(FuncName.CalibrationDelay, i, addr, unit);
                    schmeArea.funcList.list.Add(record);
                    // A delay with Unit 0 is still added. It is only flagged in the message box.
                    if (unit ==0)
                    {
                        this.richTextBoxMessage.AppendText("添加输入补偿延时Unit=0\n");
                    }
                }
                else
                {
                    this.richTextBoxMessage.AppendText("未找到节点:" + path + "\n");
                }
            }

            for (int i = 1; i <= 8; i++)
            {
                // The readback cells carry a 'Block Main.' prefix that the calibration cells lack.
                // XPath compares the name exactly, so the prefix must match the export.
                path = "Module[CellName='Block Main.Calibration.RTA" + i + "']/Algorithm/Address";
                if (AnalysisADSP.FindAddr(nodeIc, path, out addr))
                {
                    record = new FuncRecord(FuncName.ReadBackEQInt, i, addr, 0);
                    schmeArea.funcList.list.Add(record);
                }
                else
                {
                    this.richTextBoxMessage.AppendText("未找到节点:" + path + "\n");
                }
            }

            // Input selects that are not found are skipped without a log line, unlike every other
            // group.
            for (int i = 1; i <= 4; i++)
            {
                // For i = 2 the cell name is InSelect2.SignalSelect.
                path = "Module[CellName='InSelect" + i + ".SignalSelect']/Algorithm/Address";
                if (AnalysisADSP.FindAddr(nodeIc, path, out addr))
                {
                    record = new FuncRecord(FuncName.SignalSelect, i, addr, 0);
                    schmeArea.funcList.list.Add(record);
                }
            }

            path = "Module[CellName='NxM Mixer1']/Algorithm";
            if (AnalysisADSP.FindNxM(nodeIc, path, out addr, out unit))
            {
                // The mixer is a single module, so it is recorded with index 0. Channel records
                // use indices from 1.
                record = new FuncRecord(FuncName.MixerNxM, 0, addr, unit);
                schmeArea.funcList.list.Add(record);
            }
            else
            {
                this.richTextBoxMessage.AppendText("未找到节点:MixerNxM NxM Linear1\n");
            }

            // Each bare block below sets the channel count again. Its loops run channels 1 through
            // 4.
            uint chEQNumb;
            {
                // Comparing the int i with the uint count promotes both to long, so the loops run
                // i = 1, 2, 3, 4 without a cast.
                chEQNumb = 4;

                for (int i = 1; i <= chEQNumb; i++)
                {
                    // For i = 4 the cell name is EQOutPre.Gain4.
                    path = "Module[CellName='EQOutPre.Gain" + i + "']/Algorithm/Address";
                    if (AnalysisADSP.FindAddr(nodeIc, path, out addr))
                    {
                        record = new FuncRecord(FuncName.OutPreGain, i, addr, 0);
                        schmeArea.funcList.list.Add(record);
                    }
                    else
                    {
                        this.richTextBoxMessage.AppendText("未找到节点:" + path + "\n");
                    }
                }

                for (int i = 1; i <= chEQNumb; i++)
                {
                    path = "Module[CellName='EQOutPre.Delay" + i + "']/Algorithm";
                    if (AnalysisADSP.FindDelay(nodeIc, path, out addr, out unit))
                    {
                        record = new FuncRecord(FuncName.OutPreDelay, i, addr, unit);
                        schmeArea.funcList.list.Add(record);
                        // Only the input and pre-processing delays flag Unit 0 in the log. The
                        // output delays in the next block are added without that check.
                        if (unit == 0)
                        {
                            this.richTextBoxMessage.AppendText("添加输出均衡器(预处理)延时Unit=0\n");
                        }
                    }
                    else
                    {
                        this.richTextBoxMessage.AppendText("未找到节点:" + path + "\n");
                    }
                }

                for (int i = 1; i <= chEQNumb; i++)
                {
                    path = "Module[CellName='EQOutPre.PEQCut" + i + "']/Algorithm";
                    // PEQCut and PEQ both go through FindPEQ, but they are stored under different
                    // FuncName values. Only the cell name tells them apart.
                    if (AnalysisADSP.FindPEQ(nodeIc, path, out addr, out unit))
                    {
                        record = new FuncRecord(FuncName.OutPrePEQCut, i, addr, unit);
                        schmeArea.funcList.list.Add(record);
                    }
                    else
                    {
                        this.richTextBoxMessage.AppendText("未找到节点:" + path + "\n");
                    }
                }

                for (int i = 1; i <= chEQNumb; i++)
                {
                    path = "Module[CellName='EQOutPre.PEQ" + i + "']/Algorithm";
                    if (AnalysisADSP.FindPEQ(nodeIc, path, out addr, out unit))
                    {
                        record = new FuncRecord(FuncName.OutPrePEQ, i, addr, unit);
                        schmeArea.funcList.list.Add(record);
                    }
                    else
                    {
                        this.richTextBoxMessage.AppendText("未找到节点:" + path + "\n");
                    }
                }

                for (int i = 1; i <= chEQNumb; i++)
                {
                    path = "Module[CellName='EQOutPre.FIR" + i + "']/Algorithm";
                    // FIR cells are read with FindFIR, which also reports a unit that is stored in
                    // the record.
                    if (AnalysisADSP.FindFIR(nodeIc, path, out addr, out unit))
                    {
                        record = new FuncRecord(FuncName.OutPreFIR, i, addr, unit);
                        schmeArea.funcList.list.Add(record);
                    }
                    else
                    {
                        this.richTextBoxMessage.AppendText("未找到节点:" + path + "\n");
                    }
                }

                for (int i = 1; i <= chEQNumb; i++)
                {
                    // The export spells these cells 'ByPass'. XPath matching is case-sensitive, so
                    // 'Bypass' would not be found.
                    path = "Module[CellName='EQOutPre.ByPass" + i + "']/Algorithm/Address";
                    if (AnalysisADSP.FindAddr(nodeIc, path, out addr))
                    {
                        record = new FuncRecord(FuncName.OutPreBypass, i, addr, 0);
                        schmeArea.funcList.list.Add(record);
                    }
                    else
                    {
                        this.richTextBoxMessage.AppendText("未找到节点:" + path + "\n");
                    }
                }
            }
            {
                chEQNumb = 4;

                for (int i = 1; i <= chEQNumb; i++)
                {
                    // Runs the same six lookups as the pre-processing block, but on the EQOut
                    // cells, and stores each under its Output FuncName.
                    path = "Module[CellName='EQOut.Gain" + i + "']/Algorithm/Address";
                    if (AnalysisADSP.FindAddr(nodeIc, path, out addr))
                    {
                        record = new FuncRecord(FuncName.OutputGain, i, addr, 0);
                        schmeArea.funcList.list.Add(record);
                    }
                    else
                    {
                        this.richTextBoxMessage.AppendText("未找到节点:" + path + "\n");
                    }
                }

                for (int i = 1; i <= chEQNumb; i++)
                {
                    path = "Module[CellName='EQOut.Delay" + i + "']/Algorithm";
                    if (AnalysisADSP.FindDelay(nodeIc, path, out addr, out unit))
                    {
                        record = new FuncRecord(FuncName.OutputDelay, i, addr, unit);
                        schmeArea.funcList.list.Add(record);
                    }
                    else
                    {
                        this.richTextBoxMessage.AppendText("未找到节点:" + path + "\n");
                    }
                }

                for (int i = 1; i <= chEQNumb; i++)
                {
                    path = "Module[CellName='EQOut.PEQCut" + i + "']/Algorithm";
                    if (AnalysisADSP.FindPEQ(nodeIc, path, out addr, out unit))
                    {
                        record = new FuncRecord(FuncName.OutputPEQCut, i, addr, unit);
                        schmeArea.funcList.list.Add(record);
                    }
                    else
                    {
                        this.richTextBoxMessage.AppendText("未找到节点:" + path + "\n");
                    }
                }

                for (int i = 1; i <= chEQNumb; i++)
                {
                    path = "Module[CellName='EQOut.PEQ" + i + "']/Algorithm";
                    if (AnalysisADSP.FindPEQ(nodeIc, path, out addr, out unit))
                    {
                        record = new FuncRecord(FuncName.OutputPEQ, i, addr, unit);
                        schmeArea.funcList.list.Add(record);
                    }
                    else
                    {
                        this.richTextBoxMessage.AppendText("未找到节点:" + path + "\n");
                    }
                }

                for (int i = 1; i <= chEQNumb; i++)
                {
                    path = "Module[CellName='EQOut.FIR" + i + "']/Algorithm";
                    if (AnalysisADSP.FindFIR(nodeIc, path, out addr, out unit))
                    {
                        record = new FuncRecord(FuncName.OutputFIR, i, addr, unit);
                        schmeArea.funcList.list.Add(record);
                    }
                    else
                    {
                        this.richTextBoxMessage.AppendText("未找到节点:" + path + "\n");
                    }
                }

                for (int i = 1; i <= chEQNumb; i++)
                {
                    path = "Module[CellName='EQOut.ByPass" + i + "']/Algorithm/Address";
                    if (AnalysisADSP.FindAddr(nodeIc, path, out addr))
                    {
                        record = new FuncRecord(FuncName.OutputBypass, i, addr, 0);
                        schmeArea.funcList.list.Add(record);
                    }
                    else
                    {
                        this.richTextBoxMessage.AppendText("未找到节点:" + path + "\n");
                    }
                }
            }
            {
                chEQNumb = 4;

                for (int i = 1; i <= chEQNumb; i++)
                {
                    // For i = 4 the cell name is Block Main.EQOut.RTA4, with the same prefix as
                    // the input readback cells.
                    path = "Module[CellName='Block Main.EQOut.RTA" + i + "']/Algorithm/Address";
                    if (AnalysisADSP.FindAddr(nodeIc, path, out addr))
                    {
                        record = new FuncRecord(FuncName.ReadBackEQOut, i, addr, 0);
                        schmeArea.funcList.list.Add(record);
                    }
                    else
                    {
                        this.richTextBoxMessage.AppendText("未找到节点:" + path + "\n");
                    }
                }
            }
            {
                chEQNumb = 4;

                for (int i = 1; i <= chEQNumb; i++)
                {
                    // The channel number appears twice in the cell name. For example, i = 2 gives
                    // "Limit2.PeakCompressor2".
                    path = "Module[CellName='Limit" + i + ".PeakCompressor" + i + "']/Algorithm/Address";
                    if (AnalysisADSP.FindAddr(nodeIc, path, out addr))
                    {
                        record = new FuncRecord(FuncName.PeakCompress, i, addr, 0);
                        schmeArea.funcList.list.Add(record);
                    }
                    else
                    {
                        this.richTextBoxMessage.AppendText("未找到节点:" + path + "\n");
                    }
                }

                for (int i = 1; i <= chEQNumb; i++)
                {
                    // For i = 1 the cell name is Limit1.PeakLimitR1.
                    path = "Module[CellName='Limit" + i + ".PeakLimitR" + i + "']/Algorithm/Address";
                    if (AnalysisADSP.FindAddr(nodeIc, path, out addr))
                    {
                        record = new FuncRecord(FuncName.PeakLimiterPowerR, i, addr, 0);
                        schmeArea.funcList.list.Add(record);
                    }
                    else
                    {
                        this.richTextBoxMessage.AppendText("未找到节点:" + path + "\n");
                    }
                }

                for (int i = 1; i <= chEQNumb; i++)
                {
                    // For i = 3 the cell name is Limit3.RmsCompressor3.
                    path = "Module[CellName='Limit" + i + ".RmsCompressor" + i + "']/Algorithm/Address";
                    if (AnalysisADSP.FindAddr(nodeIc, path, out addr))
                    {
                        record = new FuncRecord(FuncName.RmsCompress0C, i, addr, 0);
                        schmeArea.funcList.list.Add(record);
                    }
                    else
                    {
                        this.richTextBoxMessage.AppendText("未找到节点:" + path + "\n");
                    }
                }

                for (int i = 1; i <= chEQNumb; i++)
                {
                    path = "Module[CellName='Limit" + i + ".RmsLimitR" + i + "']/Algorithm/Address";
                    if (AnalysisADSP.FindAddr(nodeIc, path, out addr))
                    {
                        record = new FuncRecord(FuncName.RmsLimiterPowerR, i, addr, 0);
                        schmeArea.funcList.list.Add(record);
                    }
                    else
                    {
                        this.richTextBoxMessage.AppendText("未找到节点:" + path + "\n");
                    }
                }
            }
            {
                // ToneGain and Tone are single modules, so both are recorded with index 0, like
                // the mixer.
                path = "Module[CellName='ToneGain']/Algorithm/Address";
                if (AnalysisADSP.FindAddr(nodeIc, path, out addr))
                {
                    // The pre-increment means the stored address is one past the ToneGain module's
                    // Address node. For example, an Address of 100 is recorded as 101.
                    record = new FuncRecord(FuncName.SourceGain, 0, ++addr, 0);
                    schmeArea.funcList.list.Add(record);
                }
                else
                {
                    this.richTextBoxMessage.AppendText("未找到节点:" + path + "\n");
                }
            }
            {
                path = "Module[CellName='Tone']/Algorithm/Address";
                if (AnalysisADSP.FindAddr(nodeIc, path, out addr))
                {
                    // Tone keeps its Address value as read, unlike ToneGain above.
                    record = new FuncRecord(FuncName.SourceTone, 0, addr, 0);
                    schmeArea.funcList.list.Add(record);
                }
                else
                {
                    this.richTextBoxMessage.AppendText("未找到节点:" + path + "\n");
                }
            }

            // Identifiers are set after all records are collected.
            schmeArea.SetIdent();

            // A new parameter set is made on each analysis. Its SetIdent runs before the scheme's
            // list is attached.
            this.paraArea = new DspxParaArea();
            paraArea.SetIdent();
            // The para area shares the scheme's list object rather than a copy. InitFromAddrList
            // must run after this assignment, so it works from the addresses just collected.
            this.paraArea.funcList = this.schmeArea.funcList;
            this.paraArea.InitFromAddrList();

            // The scheme array is rebuilt before dacrc is read, and the para array is rebuilt
            // after shcrc is set. This order links the parameter set to the scheme exactly as it
            // is now.
            this.schmeArea.UpDataToArry();
            this.paraArea.shcrc = this.schmeArea.dacrc;
            this.paraArea.UpDataToArry();

            // The displays refresh after both arrays are rebuilt, so the text reflects the areas
            // as they will be exported.
            this.DisplaySchmeArea();
            this.DisplayParaArea();
            this.DisplayUserArea();

            this.richTextBoxMessage.AppendText("文件分析已完成\n");
            // Keeps the completion line in view after a long run of not-found lines.
            this.richTextBoxMessage.ScrollToCaret();
        }

        #region 查看

        /// <summary>
        /// Writes the held scheme and parameter set through ImExportBinary, as binary arrays plus
        /// their text forms, starting in the last scheme folder.
        /// </summary>
        public void BtnExportSchmeAndPara_Click(object sender, EventArgs e)
        {
            // Nothing is exported until both a scheme and a parameter set exist, either from
            // analysis or from import.
            if (this.schmeArea == null || this.paraArea == null)
            {
                return;
            }

            // Both arrays are rebuilt so edits made since the last update reach the exported
            // bytes.
            this.schmeArea.UpDataToArry();
            this.paraArea.UpDataToArry();

            // The text exports use CRLF line endings.
            string strPresetSch = this.schmeArea.ToString().Replace("\n", "\r\n");
            string strParaArea = this.paraArea.ToString().Replace("\n", "\r\n");

            ImExportBinary imEx = new ImExportBinary();
            imEx.path = PublicVar.Path_Schme_;
            // The arrays passed here come from the same rebuild as the text strings, so the binary
            // and text outputs describe the same state.
            imEx.ExportSchmeAndPara(this.schmeArea.arry, this.paraArea.arry, strPresetSch, strParaArea);

            // Remembers the folder chosen during export for the next import or export.
            PublicVar.Path_Schme_ = imEx.path;
            // imEx.message is appended without checking any result.
            this.richTextBoxMessage.AppendText(imEx.message);
        }

        /// <summary>
        /// Wired to button2, which starts hidden.
        /// </summary>
        private void BtnExportPara_Click(object sender, EventArgs e)
        {
            // Returns silently when no parameter set is held. This export does not need a scheme.
            if (this.paraArea == null) return;
            this.paraArea.UpDataToArry();

            ImExportBinary imEx = new ImExportBinary();
            // The bytes and text are handed over through imEx.tag and imEx.txt before ExportPara
            // is called.
            imEx.tag = this.paraArea.arry;
            imEx.txt = this.paraArea.ToString().Replace("\n", "\r\n");
            imEx.path = PublicVar.Path_Schme_;
            // Unlike the combined export, the folder imEx ends with is not saved back to
            // PublicVar.Path_Schme_.
            imEx.ExportPara();

            this.richTextBoxMessage.AppendText(imEx.message);
        }

        private void BtnSeeSchme_Click(object sender, EventArgs e)
        {
            ImExportBinary imEx = new ImExportBinary();
            // The import starts from the last scheme folder stored in PublicVar.
            imEx.path = PublicVar.Path_Schme_;
            ImExResult rst = imEx.ImportSchme();
            // The import message is shown before the result is checked, so every outcome is
            // reported.
            this.richTextBoxMessage.AppendText(imEx.message);
            if (rst == ImExResult.正确)
            {
                // The import folder is remembered only when the import succeeded.
                PublicVar.Path_Schme_ = imEx.path;

                // This local shadows the field until ArryToData accepts it below.
                DspxSchmeArea schmeArea = new DspxSchmeArea();
                // Copies exactly DspxSchmeArea.Size bytes. Array.Copy throws if the imported array
                // is shorter.
                Array.Copy((byte[])imEx.tag, schmeArea.arry, DspxSchmeArea.Size);
                // ArryToData returns null on success. Only then is the form's scheme replaced, so
                // a failed import keeps the previous scheme.
                string mes = schmeArea.ArryToData();
                if (mes == null)
                {
                    this.schmeArea = schmeArea;
                    DisplaySchmeArea();
                }
                else
                {
                    this.richTextBoxMessage.AppendText(mes);
                }
            }
        }

        private void BtnSeePara_Click(object sender, EventArgs e)
        {
            ImExportBinary imEx = new ImExportBinary();
            imEx.path = PublicVar.Path_Schme_;
            ImExResult rst = imEx.ImportPara();
            this.richTextBoxMessage.AppendText(imEx.message);
            // The type-error result returns early. Any result other than 正确 falls through and
            // changes nothing.
            if (rst == ImExResult.类型错误)
            {
                return;
            }
            else if (rst == ImExResult.正确)
            {
                // Reads the scheme CRC stored in the preset bytes at the shcrc offset, using the
                // machine's byte order.
                ushort shcrc = BitConverter.ToUInt16((byte[])imEx.tag, DsppParaTable.shcrc.addres);
                // Here a preset is accepted only if its scheme CRC matches the loaded scheme. If
                // it does not match, or no scheme is loaded, nothing changes beyond the import
                // message. Unlike a dropped preset, no scheme lookup is done.
                if (this.schmeArea != null && this.schmeArea.dacrc == shcrc)
                {
                    DspxParaArea paraArea = new DspxParaArea();
                    // Copies DspxParaArea.Size bytes from the start of the imported array. A
                    // shorter array makes BlockCopy throw, and this handler has no catch.
                    Buffer.BlockCopy((byte[])imEx.tag, 0, paraArea.arry, 0, DspxParaArea.Size);
                    // The new set shares the held scheme's list, wired the same way as in
                    // analysis.
                    paraArea.funcList = this.schmeArea.funcList;
                    paraArea.InitFromAddrList();
                    string mes = paraArea.ArryToData();

                    // The parameter set is replaced even when ArryToData reports a problem. Any
                    // message it returns is shown afterwards.
                    this.paraArea = paraArea;
                    this.DisplayParaArea();

                    if (!string.IsNullOrEmpty(mes))
                    {
                        this.richTextBoxMessage.AppendText(mes);
                    }
                }
            }
        }

        private void BtnLog_Click(object sender, EventArgs e)
        {

        }

        #endregion

        #region 显示
        /// <summary>
        /// Refreshes the scheme text and its four name boxes. Does nothing while no scheme is held.
        /// </summary>
        private void DisplaySchmeArea()
        {
            if (this.schmeArea != null)
            {
                // Name boxes are refreshed from the held scheme. Any text typed but not yet
                // committed by a Leave is overwritten.
                this.rtbSch.Text = this.schmeArea.ToString();

                // name0 appears in the Ver box, and its Leave handler writes the truncated text
                // back to name0.
                this.tbSchVer.Text = this.schmeArea.name0;
                this.tbSchName1.Text = this.schmeArea.name1;
                this.tbSchName2.Text = this.schmeArea.name2;
                this.tbSchName3.Text = this.schmeArea.name3;
            }
        }
        /// <summary>
        /// Refreshes the parameter text and its four name boxes. Does nothing while no parameter
        /// set is held.
        /// </summary>
        private void DisplayParaArea()
        {
            if (this.paraArea != null)
            {
                string str = "";
                // Only this display adds the "ParaArea:" header. The Leave handlers refresh the
                // box without it.
                str += "ParaArea:\n" + this.paraArea.ToString() + "\n";
                this.rtbPara.Text = str;

                // Parameter names fill their own four boxes, independent of the scheme boxes.
                this.tbParaVer.Text = this.paraArea.name0;
                this.tbParaName1.Text = this.paraArea.name1;
                this.tbParaName2.Text = this.paraArea.name2;
                this.tbParaName3.Text = this.paraArea.name3;
            }
        }
        private void DisplayUserArea()
        {

        }
        #endregion

        #region 显示面板改变
        private void TB_sch_Ver_Leave(object sender, EventArgs e)
        {
            // sender is cast without a check, so this handler works only when attached to a
            // TextBox.
            TextBox tb = (TextBox)sender;
            // Truncates the entry to the field length from the table. For example, with a length
            // of 10, a 14-character entry keeps its first 10 characters. The truncated text is
            // written back so the box shows what will be stored.
            int size = tb.Text.Length < DsppSchmeTable.name0.length ? tb.Text.Length : DsppSchmeTable.name0.length;
            string str = tb.Text.Substring(0, size);
            this.tbSchVer.Text = str;

            // Unchanged text returns before the array rebuild and the CRC update.
            if (this.schmeArea == null || string.Equals(str, this.schmeArea.name0))
            {
                return;
            }

            // The field takes the truncated text, so the stored name is at most name0.length
            // characters.
            this.schmeArea.name0 = str;
            this.schmeArea.UpDataToArry();

            this.rtbSch.Text = this.schmeArea.ToString();

            // A name change rebuilds the scheme array, so the parameter set takes the new dacrc
            // and rebuilds too. This keeps the parameter set pointing at the scheme that is
            // displayed.
            if (this.paraArea == null)
            {
                return;
            }
            // Without this assignment, paraArea.shcrc would keep the previous dacrc, and export
            // would pair the parameter set with a scheme that no longer matches.
            this.paraArea.shcrc = this.schmeArea.dacrc;
            this.paraArea.UpDataToArry();
            this.rtbPara.Text = this.paraArea.ToString();
        }

        /// <summary>
        /// Same steps as TB_sch_Ver_Leave, but for name1 and its table length.
        /// </summary>
        private void TB_sch_Name1_Leave(object sender, EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            // With an empty box, size is 0 and the name becomes the empty string. That counts as a
            // change whenever the old name was not empty.
            int size = tb.Text.Length < DsppSchmeTable.name1.length ? tb.Text.Length : DsppSchmeTable.name1.length;
            string str = tb.Text.Substring(0, size);
            this.tbSchName1.Text = str;

            // string.Equals treats an empty text and a null old name as different, so in that case
            // the arrays are rebuilt.
            if (this.schmeArea == null || string.Equals(str, this.schmeArea.name1))
            {
                return;
            }

            this.schmeArea.name1 = str;
            this.schmeArea.UpDataToArry();

            this.rtbSch.Text = this.schmeArea.ToString();

            if (this.paraArea == null)
            {
                return;
            }
            this.paraArea.shcrc = this.schmeArea.dacrc;
            this.paraArea.UpDataToArry();
            this.rtbPara.Text = this.paraArea.ToString();
        }

        /// <summary>
        /// Same steps as TB_sch_Ver_Leave, but for name2 and its table length.
        /// </summary>
        private void TB_sch_Name2_Leave(object sender, EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            int size = tb.Text.Length < DsppSchmeTable.name2.length ? tb.Text.Length : DsppSchmeTable.name2.length;
            string str = tb.Text.Substring(0, size);
            this.tbSchName2.Text = str;

            if (this.schmeArea == null || string.Equals(str, this.schmeArea.name2))
            {
                return;
            }

            this.schmeArea.name2 = str;
            this.schmeArea.UpDataToArry();

            this.rtbSch.Text = this.schmeArea.ToString();

            if (this.paraArea == null)
            {
                return;
            }
            this.paraArea.shcrc = this.schmeArea.dacrc;
            this.paraArea.UpDataToArry();
            this.rtbPara.Text = this.paraArea.ToString();
        }

        /// <summary>
        /// Same steps as TB_sch_Ver_Leave, but for name3 and its table length.
        /// </summary>
        private void TB_sch_Name3_Leave(object sender, EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            int size = tb.Text.Length < DsppSchmeTable.name3.length ? tb.Text.Length : DsppSchmeTable.name3.length;
            string str = tb.Text.Substring(0, size);
            this.tbSchName3.Text = str;

            if (this.schmeArea == null || string.Equals(str, this.schmeArea.name3))
            {
                return;
            }

            this.schmeArea.name3 = str;
            this.schmeArea.UpDataToArry();

            this.rtbSch.Text = this.schmeArea.ToString();

            if (this.paraArea == null)
            {
                return;
            }
            this.paraArea.shcrc = this.schmeArea.dacrc;
            this.paraArea.UpDataToArry();
            this.rtbPara.Text = this.paraArea.ToString();
        }

        private void TB_para_Ver_Leave(object sender, EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            // The parameter name limits are also taken from DsppSchmeTable.
            int size = tb.Text.Length < DsppSchmeTable.name0.length ? tb.Text.Length : DsppSchmeTable.name0.length;
            string str = tb.Text.Substring(0, size);
            // The truncated text is written back even when no parameter set is held.
            this.tbParaVer.Text = str;

            if (this.paraArea == null || string.Equals(str, this.paraArea.name0))
            {
                return;
            }

            // Parameter-set names change only the para array. The scheme and its CRC are
            // untouched.
            this.paraArea.name0 = str;
            this.paraArea.UpDataToArry();

            this.rtbPara.Text = this.paraArea.ToString();
        }

        /// <summary>
        /// Same steps as TB_para_Ver_Leave, but for name1. The scheme is left alone.
        /// </summary>
        private void TB_para_Name1_Leave(object sender, EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            int size = tb.Text.Length < DsppSchmeTable.name1.length ? tb.Text.Length : DsppSchmeTable.name1.length;
            string str = tb.Text.Substring(0, size);
            this.tbParaName1.Text = str;

            if (this.paraArea == null || string.Equals(str, this.paraArea.name1))
            {
                return;
            }

            this.paraArea.name1 = str;
            this.paraArea.UpDataToArry();

            this.rtbPara.Text = this.paraArea.ToString();
        }

        /// <summary>
        /// Same steps as TB_para_Ver_Leave, but for name2.
        /// </summary>
        private void TB_para_Name2_Leave(object sender, EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            int size = tb.Text.Length < DsppSchmeTable.name2.length ? tb.Text.Length : DsppSchmeTable.name2.length;
            string str = tb.Text.Substring(0, size);
            this.tbParaName2.Text = str;

            if (this.paraArea == null || string.Equals(str, this.paraArea.name2))
            {
                return;
            }

            this.paraArea.name2 = str;
            this.paraArea.UpDataToArry();

            this.rtbPara.Text = this.paraArea.ToString();
        }

        private void TB_para_Name3_Leave(object sender, EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            // For example, with a name3 length of 8, entering "ABCDEFGHIJ" leaves "ABCDEFGH" in
            // the box and in paraArea.name3.
            int size = tb.Text.Length < DsppSchmeTable.name3.length ? tb.Text.Length : DsppSchmeTable.name3.length;
            string str = tb.Text.Substring(0, size);
            this.tbParaName3.Text = str;

            if (this.paraArea == null || string.Equals(str, this.paraArea.name3))
            {
                return;
            }

            this.paraArea.name3 = str;
            this.paraArea.UpDataToArry();

            this.rtbPara.Text = this.paraArea.ToString();
        }

        #endregion

        #region 拖动文件进入
        private void FormPresetDspt_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // Only the first dropped file is handled.
                string strFile = ((Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(0).ToString();
                // Splits at the last directory separator, so strPath keeps the trailing separator in the
                // same form as strFilePath. Without one, i is -1, the path is empty and
                // the name is the whole string.
                int i = strFile.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                // For C:\dsp\a.xml the last separator is at index 6, so strPath is "C:\dsp\" and
                // strName is "a.xml".
                string strPath = strFile.Substring(0, i + 1);
                string strName = strFile.Substring(i + 1);
                // The check is a substring test, so "a.xml.bak" is treated as XML. The .xml check
                // comes first, so a name containing both .xml and .schme goes to analysis.
                if (strName.Contains(".xml"))
                {
                    strFileName = strName;
                    strFilePath = strPath;
                    this.textBoxFileXml.Text = strFile;
                    // Calls the analysis handler directly. That handler does not read its sender
                    // or event arguments.
                    this.BtnAnalysis_Click(null, null);
                }
                else if (strName.Contains(".schme"))
                {
                    ImExportBinary imEx = new ImExportBinary();
                    ImExResult rst = imEx.ImportSchme(strPath, strName);
                    this.richTextBoxMessage.AppendText(imEx.message);
                    if (rst == ImExResult.正确)
                    {
                        // Same acceptance rule as the scheme import button: the form's scheme is
                        // replaced only when ArryToData returns null.
                        PublicVar.Path_Schme_ = imEx.path;

                        DspxSchmeArea schmeArea = new DspxSchmeArea();
                        // As with the button import, Array.Copy throws on a short array. Here the
                        // catch below turns that into a message box.
                        Array.Copy((byte[])imEx.tag, schmeArea.arry, DspxSchmeArea.Size);
                        string mes = schmeArea.ArryToData();
                        if (mes == null)
                        {
                            this.schmeArea = schmeArea;
                            DisplaySchmeArea();
                        }
                        else
                        {
                            this.richTextBoxMessage.AppendText(mes);
                        }
                    }
                }
                else if (strName.Contains(".preset"))
                {
                    // The preset path is shown in the second path box. The XML path box is left as
                    // it was.
                    this.textBox1.Text = strFile;
                    ImExportBinary imEx = new ImExportBinary();
                    ImExResult rst = imEx.ImportPara(strPath, strName);
                    this.richTextBoxMessage.AppendText(imEx.message);
                    if (rst == ImExResult.类型错误)
                    {
                        return;
                    }
                    else if (rst == ImExResult.正确)
                    {
                        // Reads the two bytes at DsppParaTable.shcrc.addres as the scheme CRC. An
                        // array ending before addres + 2 throws into the catch.
                        ushort shcrc = BitConverter.ToUInt16((byte[])imEx.tag, DsppParaTable.shcrc.addres);
                        // If no scheme is loaded, or the loaded one has a different CRC, a scheme
                        // is looked up by the preset's CRC. Only if that lookup fails is the
                        // import cancelled.
                        if (this.schmeArea == null || this.schmeArea.dacrc != shcrc)
                        {
                            // FindSchme is given the CRC and null. A null result means no matching
                            // scheme, which cancels the import.
                            byte[] array = PresetOpearDspp.FindSchme(shcrc, null);
                            if (array == null)
                            {
                                // X4 writes the CRC as four uppercase hex digits with zero
                                // padding. For example, 0x00FF appears as "(00FF)".
                                this.richTextBoxMessage.AppendText(string.Format("未找到匹配的方案({0:X4})，导入取消\n", shcrc));
                                return;
                            }
                            else
                            {
                                if (schmeArea == null)
                                {
                                    // A new scheme is created only when none is held. Otherwise
                                    // the held scheme object is overwritten in place.
                                    this.schmeArea = new DspxSchmeArea();
                                }
                                // The scheme is rebuilt from the looked-up bytes whatever
                                // ArryToData returns. The parameter set below then uses this
                                // scheme's function list.
                                Array.Copy(array, this.schmeArea.arry, DspxSchmeArea.Size);
                                this.schmeArea.ArryToData();
                            }
                        }

                        {
                            DspxParaArea paraArea = new DspxParaArea();
                            // Copies the preset bytes before the function list is attached.
                            // InitFromAddrList runs before ArryToData, as in the button import.
                            Buffer.BlockCopy((byte[])imEx.tag, 0, paraArea.arry, 0, DsppParaArea.Size);
                            // Shares the list of whichever scheme is now held, whether it was
                            // already loaded or just looked up.
                            paraArea.funcList = this.schmeArea.funcList;
                            paraArea.InitFromAddrList();
                            string mes = paraArea.ArryToData();

                            // The held set is replaced even if ArryToData reported a problem, as
                            // in the button import.
                            this.paraArea = paraArea;
                            this.DisplayParaArea();

                            if (!string.IsNullOrEmpty(mes))
                            {
                                this.richTextBoxMessage.AppendText(mes);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception raised while handling a drop is shown in a message box instead of
                // ending the handler's caller.
                MessageBoxEx.Show(ex.Message);
            }
        }

        private void FormPresetDspt_DragEnter(object sender, DragEventArgs e)
        {
            // DragEnter sets the drop effect. With the effect left at None, DragDrop does not
            // fire.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Any file drop is accepted here. The file type is checked only when the file is
                // dropped.
                e.Effect = DragDropEffects.All;
            }
            else
            {
                // Non-file data such as dragged text gets no effect, so it cannot be dropped.
                e.Effect = DragDropEffects.None;
            }
        }
        #endregion
    }
}
