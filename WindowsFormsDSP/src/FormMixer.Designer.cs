namespace WindowsFormsDSP
{
    partial class FormMixer
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        private void InitializeComponent()
        {
            this.btnOn = new SyveTro.ButtonChange();
            this.btnStyle = new SyveTro.ButtonChange();
            this.btn1 = new SyveTro.ButtonChange();
            this.btn2 = new SyveTro.ButtonChange();
            this.btn3 = new SyveTro.ButtonChange();
            this.btn4 = new SyveTro.ButtonChange();
            this.btnOff = new SyveTro.ButtonChange();
            this.BtnN = new SyveTro.ButtonChange();
            this.panelRoute = new System.Windows.Forms.Panel();
            this.labelCCnD = new System.Windows.Forms.Label();
            this.panelRoute.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOn
            // 
            this.btnOn.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnOn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(90)))));
            this.btnOn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnOn.FlatAppearance.BorderSize = 0;
            this.btnOn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btnOn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnOn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOn.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnOn.ForeColor = System.Drawing.Color.LightGray;
            this.btnOn.Location = new System.Drawing.Point(60, 1);
            this.btnOn.Margin = new System.Windows.Forms.Padding(0);
            this.btnOn.Name = "btnOn";
            this.btnOn.Size = new System.Drawing.Size(50, 35);
            this.btnOn.TabIndex = 1001;
            this.btnOn.TabStop = false;
            this.btnOn.Text = "ON";
            this.btnOn.UseVisualStyleBackColor = false;
            this.btnOn.Click += new System.EventHandler(this.Btn_Click);
            // 
            // btnStyle
            // 
            this.btnStyle.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(90)))));
            this.btnStyle.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnStyle.FlatAppearance.BorderSize = 0;
            this.btnStyle.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btnStyle.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnStyle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnStyle.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnStyle.ForeColor = System.Drawing.Color.LightGray;
            this.btnStyle.Location = new System.Drawing.Point(0, 1);
            this.btnStyle.Margin = new System.Windows.Forms.Padding(0);
            this.btnStyle.Name = "btnStyle";
            this.btnStyle.Size = new System.Drawing.Size(50, 35);
            this.btnStyle.TabIndex = 1000;
            this.btnStyle.TabStop = false;
            this.btnStyle.Text = "简洁";
            this.btnStyle.UseVisualStyleBackColor = false;
            this.btnStyle.Click += new System.EventHandler(this.btnStyle_Click);
            // 
            // btn1
            // 
            this.btn1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btn1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(90)))));
            this.btn1.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btn1.FlatAppearance.BorderSize = 0;
            this.btn1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btn1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btn1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn1.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn1.ForeColor = System.Drawing.Color.LightGray;
            this.btn1.Location = new System.Drawing.Point(0, 46);
            this.btn1.Margin = new System.Windows.Forms.Padding(0);
            this.btn1.Name = "btn1";
            this.btn1.Size = new System.Drawing.Size(50, 35);
            this.btn1.TabIndex = 1004;
            this.btn1.TabStop = false;
            this.btn1.Text = "1";
            this.btn1.UseVisualStyleBackColor = false;
            this.btn1.Click += new System.EventHandler(this.Btn_Click);
            // 
            // btn2
            // 
            this.btn2.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btn2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(90)))));
            this.btn2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btn2.FlatAppearance.BorderSize = 0;
            this.btn2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btn2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btn2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn2.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn2.ForeColor = System.Drawing.Color.LightGray;
            this.btn2.Location = new System.Drawing.Point(60, 46);
            this.btn2.Margin = new System.Windows.Forms.Padding(0);
            this.btn2.Name = "btn2";
            this.btn2.Size = new System.Drawing.Size(50, 35);
            this.btn2.TabIndex = 1005;
            this.btn2.TabStop = false;
            this.btn2.Text = "2";
            this.btn2.UseVisualStyleBackColor = false;
            this.btn2.Click += new System.EventHandler(this.Btn_Click);
            // 
            // btn3
            // 
            this.btn3.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btn3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(90)))));
            this.btn3.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btn3.FlatAppearance.BorderSize = 0;
            this.btn3.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btn3.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btn3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn3.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn3.ForeColor = System.Drawing.Color.LightGray;
            this.btn3.Location = new System.Drawing.Point(120, 46);
            this.btn3.Margin = new System.Windows.Forms.Padding(0);
            this.btn3.Name = "btn3";
            this.btn3.Size = new System.Drawing.Size(50, 35);
            this.btn3.TabIndex = 1006;
            this.btn3.TabStop = false;
            this.btn3.Text = "3";
            this.btn3.UseVisualStyleBackColor = false;
            this.btn3.Click += new System.EventHandler(this.Btn_Click);
            // 
            // btn4
            // 
            this.btn4.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btn4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(90)))));
            this.btn4.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btn4.FlatAppearance.BorderSize = 0;
            this.btn4.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btn4.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btn4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn4.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn4.ForeColor = System.Drawing.Color.LightGray;
            this.btn4.Location = new System.Drawing.Point(180, 46);
            this.btn4.Margin = new System.Windows.Forms.Padding(0);
            this.btn4.Name = "btn4";
            this.btn4.Size = new System.Drawing.Size(50, 35);
            this.btn4.TabIndex = 1007;
            this.btn4.TabStop = false;
            this.btn4.Text = "4";
            this.btn4.UseVisualStyleBackColor = false;
            this.btn4.Click += new System.EventHandler(this.Btn_Click);
            // 
            // btnOff
            // 
            this.btnOff.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnOff.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(90)))));
            this.btnOff.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnOff.FlatAppearance.BorderSize = 0;
            this.btnOff.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.btnOff.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.btnOff.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOff.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnOff.ForeColor = System.Drawing.Color.LightGray;
            this.btnOff.Location = new System.Drawing.Point(120, 1);
            this.btnOff.Margin = new System.Windows.Forms.Padding(0);
            this.btnOff.Name = "btnOff";
            this.btnOff.Size = new System.Drawing.Size(50, 35);
            this.btnOff.TabIndex = 1002;
            this.btnOff.TabStop = false;
            this.btnOff.Text = "OFF";
            this.btnOff.UseVisualStyleBackColor = false;
            this.btnOff.Click += new System.EventHandler(this.Btn_Click);
            // 
            // BtnN
            // 
            this.BtnN.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.BtnN.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(90)))));
            this.BtnN.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.BtnN.FlatAppearance.BorderSize = 0;
            this.BtnN.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(63)))), ((int)(((byte)(75)))));
            this.BtnN.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(83)))), ((int)(((byte)(85)))));
            this.BtnN.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnN.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.BtnN.ForeColor = System.Drawing.Color.LightGray;
            this.BtnN.Location = new System.Drawing.Point(180, 0);
            this.BtnN.Margin = new System.Windows.Forms.Padding(0);
            this.BtnN.Name = "BtnN";
            this.BtnN.Size = new System.Drawing.Size(50, 35);
            this.BtnN.TabIndex = 1003;
            this.BtnN.TabStop = false;
            this.BtnN.Text = "N";
            this.BtnN.UseVisualStyleBackColor = false;
            this.BtnN.Click += new System.EventHandler(this.Btn_Click);
            // 
            // panelRoute
            // 
            this.panelRoute.Controls.Add(this.btn4);
            this.panelRoute.Controls.Add(this.BtnN);
            this.panelRoute.Controls.Add(this.btnOn);
            this.panelRoute.Controls.Add(this.btnOff);
            this.panelRoute.Controls.Add(this.btnStyle);
            this.panelRoute.Controls.Add(this.btn1);
            this.panelRoute.Controls.Add(this.btn3);
            this.panelRoute.Controls.Add(this.btn2);
            this.panelRoute.Location = new System.Drawing.Point(700, 134);
            this.panelRoute.Name = "panelRoute";
            this.panelRoute.Size = new System.Drawing.Size(230, 80);
            this.panelRoute.TabIndex = 1008;
            // 
            // labelCCnD
            // 
            this.labelCCnD.AutoSize = true;
            this.labelCCnD.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.labelCCnD.ForeColor = System.Drawing.Color.LightGray;
            this.labelCCnD.Location = new System.Drawing.Point(12, 605);
            this.labelCCnD.Name = "labelCCnD";
            this.labelCCnD.Size = new System.Drawing.Size(230, 21);
            this.labelCCnD.TabIndex = 1009;
            this.labelCCnD.Text = "启用CCnD功能时信号路由失效";
            this.labelCCnD.Visible = false;
            // 
            // FormMixer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(27)))), ((int)(((byte)(23)))));
            this.ClientSize = new System.Drawing.Size(1037, 635);
            this.Controls.Add(this.labelCCnD);
            this.Controls.Add(this.panelRoute);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimumSize = new System.Drawing.Size(1000, 580);
            this.Name = "FormMixer";
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.SizeChanged += new System.EventHandler(this.FormMixer_SizeChanged);
            this.panelRoute.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private SyveTro.ButtonChange btnOn;
        private SyveTro.ButtonChange btnStyle;
        private SyveTro.ButtonChange btn1;
        private SyveTro.ButtonChange btn2;
        private SyveTro.ButtonChange btn3;
        private SyveTro.ButtonChange btn4;
        private SyveTro.ButtonChange btnOff;
        private SyveTro.ButtonChange BtnN;
        private System.Windows.Forms.Panel panelRoute;
        private System.Windows.Forms.Label labelCCnD;
    }
}
