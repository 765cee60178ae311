/*
 * A 184 × 30 bar with square "<" and ">" buttons at the ends, "M" and "P" buttons inside, and a
 * painted middle box that shows the panel's Text. EnableBtnMP switches the middle box colour and
 * the visibility of M and P, and Event attaches the four click handlers. ButtonNc is a flat button
 * with fixed colours and size that starts disabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyveTro
{
    public class PanelXGroup : Panel
    {
        PanelBtn btnL;
        PanelBtn btnR;
        PanelBtn btnM;
        PanelBtn btnP;
        Color ColorMid;

        public PanelXGroup()
        {
            this.Size = new Size(184, 30);
            this.BackColor = System.Drawing.Color.FromArgb(252, 252, 252);
            this.ForeColor = System.Drawing.Color.White;
            this.TabStop = false;
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            btnL = PanelBtn.SquareB(30, 252, UserColor.DspxLeftOrRight, null);
            btnR = PanelBtn.SquareB(30, 252, UserColor.DspxLeftOrRight, null);
            btnM = PanelBtn.Rectangle(25, 20, UserColor.DspxMuteOrPola, null);
            btnP = PanelBtn.Rectangle(25, 20, UserColor.DspxMuteOrPola, null);
            btnL.BackColor = System.Drawing.Color.Transparent;
            btnL.RoundStyle = RoundStyle.LeftUp;
            btnR.RoundStyle = RoundStyle.RightUp;
            btnL.CheckedEnable = false;
            btnR.CheckedEnable = false;
            btnL.Text = "<";
            btnR.Text = ">";
            btnM.Text = "M";
            btnP.Text = "P";
            btnL.Location = new System.Drawing.Point(0, 0);
            // R is flush right. P sits 10 pixels left of R, at 184 − 30 − 10 − 25 = 119, mirroring
            // M at 10 pixels right of L.
            btnR.Location = new System.Drawing.Point(this.Width - 30, 0);
            btnM.Location = new System.Drawing.Point(40, 5);
            btnP.Location = new System.Drawing.Point(this.Width - 30 - 10 - 25, 5);
            this.Controls.Add(btnL);
            this.Controls.Add(btnR);
            this.Controls.Add(btnM);
            this.Controls.Add(btnP);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int x = 30, y = 0;
            // The box spans between the end buttons: x starts at 30 and width is 184 − 61 = 123.
            // It is filled one pixel inside its dark border, with Text centred in it.
            int width = Width - 30 - 30 - 1;
            int height = Height - 1;
            g.FillRectangle(new SolidBrush(ColorMid), new Rectangle(x + 1, y + 1, width - 1, height - 1));
            g.DrawRectangle(new Pen(Color.FromArgb(26, 26, 26), 1), new Rectangle(x, y, width, height));
            SizeF size = g.MeasureString(this.Text, this.Font);
            x = (int)(x + (width - size.Width) * 0.5f);
            y = (int)((height - size.Height) * 0.5f);
            g.DrawString(this.Text, this.Font, new SolidBrush(Color.WhiteSmoke), x, y);
        }
        bool enableBtnMP;
        /// <summary>
        /// 设置中间两个按钮无效状态
        /// </summary>
        public bool EnableBtnMP
        {
            set
            {
                enableBtnMP = value;
                // ColorMid is set only here. The middle box takes the darker colour while M and P
                // are shown and the lighter one while they are hidden.
                ColorMid = value ? Color.FromArgb(48, 48, 48) : Color.FromArgb(153, 153, 153);
                btnM.Visible = value;
                btnP.Visible = value;
                this.Refresh();
            }
            get { return enableBtnMP; }
        }
        /// <summary>
        /// Handlers are added, so calling this again attaches them a second time.
        /// </summary>
        public void Event(EventHandler btnL_Click, EventHandler btnR_Click, EventHandler btnM_Click, EventHandler btnP_Click)
        {
            btnL.Click += btnL_Click;
            btnR.Click += btnR_Click;
            btnM.Click += btnM_Click;
            btnP.Click += btnP_Click;
        }
    }

    public class ButtonNc : System.Windows.Forms.Button
    {
        public ButtonNc()
        {
            this.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.BackColor = UserColor.BtnDefault;
            this.FlatAppearance.BorderSize = 0;
            this.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(56, 63, 75);
            this.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(76, 83, 95);
            this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.Location = new System.Drawing.Point(27, 0);
            this.Text = "";
            this.TabStop = false;
            this.Size = new System.Drawing.Size(59, 35);
            this.UseVisualStyleBackColor = false;
            // The button starts disabled, so the caller must enable it before it responds.
            this.Enabled = false;
        }
    }
}
