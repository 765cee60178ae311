using System.Drawing;
using System.Windows.Forms;

namespace WindowsFormsDSP
{
    partial class FormPresetDspd
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RichTextBox richTextBoxMessage;
        private System.Windows.Forms.Button btnAnalysis;
        private System.Windows.Forms.RichTextBox richTextBox2;
        private System.Windows.Forms.TextBox textBoxFileXml;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnLog;
        private System.Windows.Forms.Button buttonSee;
        private System.Windows.Forms.Button buttonOPenData;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxVer;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxName1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBoxName2;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBoxName3;
        private ComboBox cbDevice;
        private ComboBox cbDSP;
        private Label label2;
        private Label labelDSP;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.richTextBoxMessage = new System.Windows.Forms.RichTextBox();
            this.btnAnalysis = new System.Windows.Forms.Button();
            this.richTextBox2 = new System.Windows.Forms.RichTextBox();
            this.textBoxFileXml = new System.Windows.Forms.TextBox();
            this.btnSelect = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnLog = new System.Windows.Forms.Button();
            this.buttonSee = new System.Windows.Forms.Button();
            this.buttonOPenData = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxVer = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxName1 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxName2 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxName3 = new System.Windows.Forms.TextBox();
            this.cbDevice = new System.Windows.Forms.ComboBox();
            this.cbDSP = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.labelDSP = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // richTextBoxMeg
            // 
            this.richTextBoxMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.richTextBoxMessage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.richTextBoxMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBoxMessage.ForeColor = System.Drawing.Color.LightGray;
            this.richTextBoxMessage.Location = new System.Drawing.Point(12, 500);
            this.richTextBoxMessage.Name = "richTextBoxMeg";
            this.richTextBoxMessage.ReadOnly = true;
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
            this.btnAnalysis.Location = new System.Drawing.Point(578, 0);
            this.btnAnalysis.Name = "btnAnalysis";
            this.btnAnalysis.Size = new System.Drawing.Size(75, 23);
            this.btnAnalysis.TabIndex = 4;
            this.btnAnalysis.Text = "分析文件";
            this.btnAnalysis.UseVisualStyleBackColor = false;
            this.btnAnalysis.Click += new System.EventHandler(this.BtnAnalysis_Click);
            // 
            // richTextBox2
            // 
            this.richTextBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.richTextBox2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.richTextBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox2.ForeColor = System.Drawing.Color.LightGray;
            this.richTextBox2.Location = new System.Drawing.Point(12, 151);
            this.richTextBox2.Name = "richTextBox2";
            this.richTextBox2.Size = new System.Drawing.Size(760, 343);
            this.richTextBox2.TabIndex = 5;
            this.richTextBox2.Text = "";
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
            this.btnSelect.Location = new System.Drawing.Point(497, 0);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(75, 23);
            this.btnSelect.TabIndex = 7;
            this.btnSelect.Text = "选择文件";
            this.btnSelect.UseVisualStyleBackColor = false;
            this.btnSelect.Click += new System.EventHandler(this.BtnSelect_Click);
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox1.ForeColor = System.Drawing.Color.LightGray;
            this.textBox1.Location = new System.Drawing.Point(64, 27);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(427, 21);
            this.textBox1.TabIndex = 8;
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
            this.btnExport.Location = new System.Drawing.Point(659, 27);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 13;
            this.btnExport.Text = "导出预设";
            this.btnExport.UseVisualStyleBackColor = false;
            this.btnExport.Click += new System.EventHandler(this.BtnExport_Click);
            // 
            // btnLog
            // 
            this.btnLog.BackColor = System.Drawing.Color.DimGray;
            this.btnLog.FlatAppearance.BorderSize = 0;
            this.btnLog.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLog.ForeColor = System.Drawing.Color.LightGray;
            this.btnLog.Location = new System.Drawing.Point(659, 0);
            this.btnLog.Name = "btnLog";
            this.btnLog.Size = new System.Drawing.Size(75, 23);
            this.btnLog.TabIndex = 16;
            this.btnLog.Text = "打开日志";
            this.btnLog.UseVisualStyleBackColor = false;
            // 
            // buttonSee
            // 
            this.buttonSee.BackColor = System.Drawing.Color.DimGray;
            this.buttonSee.FlatAppearance.BorderSize = 0;
            this.buttonSee.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSee.ForeColor = System.Drawing.Color.LightGray;
            this.buttonSee.Location = new System.Drawing.Point(578, 27);
            this.buttonSee.Name = "buttonSee";
            this.buttonSee.Size = new System.Drawing.Size(75, 23);
            this.buttonSee.TabIndex = 17;
            this.buttonSee.Text = "查看预设";
            this.buttonSee.UseVisualStyleBackColor = false;
            this.buttonSee.Click += new System.EventHandler(this.ButtonSee_Click);
            // 
            // buttonOPenData
            // 
            this.buttonOPenData.BackColor = System.Drawing.Color.DimGray;
            this.buttonOPenData.FlatAppearance.BorderSize = 0;
            this.buttonOPenData.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonOPenData.ForeColor = System.Drawing.Color.LightGray;
            this.buttonOPenData.Location = new System.Drawing.Point(497, 27);
            this.buttonOPenData.Name = "buttonOPenData";
            this.buttonOPenData.Size = new System.Drawing.Size(75, 23);
            this.buttonOPenData.TabIndex = 18;
            this.buttonOPenData.Text = "打开文件";
            this.buttonOPenData.UseVisualStyleBackColor = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.ForeColor = System.Drawing.Color.LightGray;
            this.label4.Location = new System.Drawing.Point(10, 87);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(23, 12);
            this.label4.TabIndex = 22;
            this.label4.Text = "Ver";
            // 
            // textBoxVer
            // 
            this.textBoxVer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.textBoxVer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxVer.ForeColor = System.Drawing.Color.LightGray;
            this.textBoxVer.Location = new System.Drawing.Point(63, 83);
            this.textBoxVer.Name = "textBoxVer";
            this.textBoxVer.Size = new System.Drawing.Size(249, 21);
            this.textBoxVer.TabIndex = 21;
            this.textBoxVer.Leave += new System.EventHandler(this.TextBoxVer_Leave);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.ForeColor = System.Drawing.Color.LightGray;
            this.label5.Location = new System.Drawing.Point(335, 87);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(35, 12);
            this.label5.TabIndex = 24;
            this.label5.Text = "Name1";
            // 
            // textBoxName1
            // 
            this.textBoxName1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.textBoxName1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxName1.ForeColor = System.Drawing.Color.LightGray;
            this.textBoxName1.Location = new System.Drawing.Point(379, 83);
            this.textBoxName1.Name = "textBoxName1";
            this.textBoxName1.Size = new System.Drawing.Size(355, 21);
            this.textBoxName1.TabIndex = 23;
            this.textBoxName1.Leave += new System.EventHandler(this.TextBoxName1_Leave);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label6.ForeColor = System.Drawing.Color.LightGray;
            this.label6.Location = new System.Drawing.Point(10, 118);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(35, 12);
            this.label6.TabIndex = 26;
            this.label6.Text = "Name2";
            // 
            // textBoxName2
            // 
            this.textBoxName2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.textBoxName2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxName2.ForeColor = System.Drawing.Color.LightGray;
            this.textBoxName2.Location = new System.Drawing.Point(63, 114);
            this.textBoxName2.Name = "textBoxName2";
            this.textBoxName2.Size = new System.Drawing.Size(249, 21);
            this.textBoxName2.TabIndex = 25;
            this.textBoxName2.Leave += new System.EventHandler(this.TextBoxName2_Leave);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label7.ForeColor = System.Drawing.Color.LightGray;
            this.label7.Location = new System.Drawing.Point(335, 118);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(35, 12);
            this.label7.TabIndex = 28;
            this.label7.Text = "Name3";
            // 
            // textBoxName3
            // 
            this.textBoxName3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.textBoxName3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxName3.ForeColor = System.Drawing.Color.LightGray;
            this.textBoxName3.Location = new System.Drawing.Point(379, 114);
            this.textBoxName3.Name = "textBoxName3";
            this.textBoxName3.Size = new System.Drawing.Size(355, 21);
            this.textBoxName3.TabIndex = 27;
            this.textBoxName3.Leave += new System.EventHandler(this.TextBoxName3_Leave);
            // 
            // cbDevice
            // 
            this.cbDevice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.cbDevice.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbDevice.ForeColor = System.Drawing.Color.LightGray;
            this.cbDevice.FormattingEnabled = true;
            this.cbDevice.Items.AddRange(new object[] {
            "DigiMod3004PFC2",
            "DigiMod3004PFC4",
            "LiteMod",
            "LiteMod HV",
            "LiteMod 4HC",
            "M50QH"});
            this.cbDevice.Location = new System.Drawing.Point(379, 54);
            this.cbDevice.Name = "cbDevice";
            this.cbDevice.Size = new System.Drawing.Size(129, 20);
            this.cbDevice.TabIndex = 44;
            this.cbDevice.Text = "LiteMod";
            // 
            // cbDSP
            // 
            this.cbDSP.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.cbDSP.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbDSP.ForeColor = System.Drawing.Color.LightGray;
            this.cbDSP.FormattingEnabled = true;
            this.cbDSP.Items.AddRange(new object[] {
            "DSP-D",
            "DSP-L",
            "DSP-Mini",
            "DSP-PRO"});
            this.cbDSP.Location = new System.Drawing.Point(64, 54);
            this.cbDSP.Name = "cbDSP";
            this.cbDSP.Size = new System.Drawing.Size(80, 20);
            this.cbDSP.TabIndex = 43;
            this.cbDSP.Text = "DSP-L";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.LightGray;
            this.label2.Location = new System.Drawing.Point(328, 58);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 47;
            this.label2.Text = "Device";
            // 
            // labelDSP
            // 
            this.labelDSP.AutoSize = true;
            this.labelDSP.ForeColor = System.Drawing.Color.LightGray;
            this.labelDSP.Location = new System.Drawing.Point(11, 58);
            this.labelDSP.Name = "labelDSP";
            this.labelDSP.Size = new System.Drawing.Size(23, 12);
            this.labelDSP.TabIndex = 46;
            this.labelDSP.Text = "DSP";
            // 
            // FormPresetDspd
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(63)))));
            this.ClientSize = new System.Drawing.Size(784, 631);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labelDSP);
            this.Controls.Add(this.cbDevice);
            this.Controls.Add(this.cbDSP);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.textBoxName3);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.textBoxName2);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.textBoxName1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBoxVer);
            this.Controls.Add(this.buttonOPenData);
            this.Controls.Add(this.buttonSee);
            this.Controls.Add(this.btnLog);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.textBoxFileXml);
            this.Controls.Add(this.richTextBox2);
            this.Controls.Add(this.btnAnalysis);
            this.Controls.Add(this.richTextBoxMessage);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "FormPresetDspd";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "预设 DSP-D";
            this.Load += new System.EventHandler(this.FormPresetDspd_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.FormPresetDspd_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.FormPresetDspd_DragEnter);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
