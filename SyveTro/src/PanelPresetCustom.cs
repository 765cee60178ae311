/*
 * A fixed-layout preset panel, at least 317 by 115 pixels. It paints three labelled text boxes
 * from TextText and a row of five compatibility cells from TextComp. It hosts one narrow PanelBtn
 * on the left and four PanelBtn controls along the bottom. The four Change methods compute child
 * bounds and cell rectangles: OnResize runs them with force set, and OnPaint runs them without it,
 * in which case they act only while IsSetRect is false. The RectangleB factory and the bool
 * constructor build the same layout but differ in BtnNo's colour, BorderEnable and whether a Click
 * handler is attached.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SyveTro
{
    public class PanelPresetCustom : UserControl
    {
        /// <summary>
        /// Values for the Name, Family and Version boxes, in that order. OnPaint reads indexes 0 to
        /// 2, so the array needs at least three entries.
        /// </summary>
        public string[] TextText;

        /// <summary>
        /// Captions for the five compatibility cells. OnPaint reads all five, so the array needs at
        /// least five entries, and an empty string leaves a cell blank.
        /// </summary>
        public string[] TextComp;

        private readonly static string[] LableText = new string[] { "Name", "Family", "Version" };
        private readonly static string LableComp = "Compatibility";
        private Rectangle[] RectText = new Rectangle[3];
        private Rectangle[] RectComp = new Rectangle[5];

        private PanelBtn BtnNo;

        private PanelBtn[] BtnChan = new PanelBtn[4];

        public Color CheckColor;
        public Color[] None_Color;
        public Color[] EnterColor;
        public Color[] Down_Color;
        public Color BorderColor;

        /// <summary>
        /// In this code only GetBorderPath reads this flag; when true, it pulls the path's right
        /// and bottom edges in by one pixel.
        /// </summary>
        public bool BorderEnable;

        public int Chan;

        protected bool IsSetRect;

        /// <summary>
        /// Builds the instance through the parameterless constructor and sets its fields from
        /// outside, so the buttons must be assigned before any size change triggers OnResize.
        /// </summary>
        public static PanelPresetCustom RectangleB(EventHandler handler)
        {
            PanelPresetCustom panelPresetCustom = new PanelPresetCustom();

            panelPresetCustom.BtnNo = PanelBtn.RectangleB(40, 22, UserColor.DspxPreset, null);
            panelPresetCustom.BtnChan[0] = PanelBtn.RectangleB(40, 22, UserColor.DspxPreset, null);
            panelPresetCustom.BtnChan[1] = PanelBtn.RectangleB(40, 22, UserColor.DspxPreset, null);
            panelPresetCustom.BtnChan[2] = PanelBtn.RectangleB(40, 22, UserColor.DspxPreset, null);
            panelPresetCustom.BtnChan[3] = PanelBtn.RectangleB(40, 22, UserColor.DspxPreset, null);

            panelPresetCustom.TextText = new string[] { "123456", "CUSTOM", "6.12" };
            panelPresetCustom.TextComp = new string[] { "", "", "", "", "LA12X" };

            panelPresetCustom.SuspendLayout();
            // Size is set after the buttons exist, because setting it raises OnResize, which
            // positions BtnNo and BtnChan.
            panelPresetCustom.MinimumSize = new Size(317, 115);
            panelPresetCustom.Size = new Size(317, 115);
            panelPresetCustom.Font = new Font("Courier New", 10);
            panelPresetCustom.SetStyle(ControlStyles.UserPaint, true);
            panelPresetCustom.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            panelPresetCustom.SetStyle(ControlStyles.DoubleBuffer, true);
            panelPresetCustom.BackColor = UserColor.DspxFormBack;

            panelPresetCustom.BorderColor = UserColor.DspxLpstLine;
            panelPresetCustom.ForeColor = UserColor.DspxPanlFore;
            panelPresetCustom.BorderEnable = true;

            panelPresetCustom.Margin = new Padding(0, 0, 0, 0);
            panelPresetCustom.Click += handler;
            
            panelPresetCustom.Controls.Add((Control)panelPresetCustom.BtnNo);
            panelPresetCustom.Controls.AddRange(panelPresetCustom.BtnChan);

            panelPresetCustom.ResumeLayout(false);
            return panelPresetCustom;
        }

        public PanelPresetCustom()
        {
        }

        /// <summary>
        /// Builds the same layout as RectangleB, except that BtnNo uses UserColor.DspxChanEn,
        /// BorderEnable is false and no Click handler is attached.
        /// </summary>
        public PanelPresetCustom(bool en)
        {
            BtnNo = PanelBtn.RectangleB(40,22, UserColor.DspxChanEn, null);
            BtnChan[0] = PanelBtn.RectangleB(40, 22, UserColor.DspxPreset, null);
            BtnChan[1] = PanelBtn.RectangleB(40, 22, UserColor.DspxPreset, null);
            BtnChan[2] = PanelBtn.RectangleB(40, 22, UserColor.DspxPreset, null);
            BtnChan[3] = PanelBtn.RectangleB(40, 22, UserColor.DspxPreset, null);

            TextText = new string[] { "123456", "CUSTOM", "6.12" };
            TextComp = new string[] { "", "", "", "", "LA12X" };

            this.SuspendLayout();
            this.MinimumSize = new Size(317, 115);
            this.Size = new Size(317, 115);
            this.Font = new Font("Courier New", 10);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.BackColor = UserColor.DspxFormBack;

            BorderColor = UserColor.DspxLpstLine;
            this.ForeColor = UserColor.DspxPanlFore;
            BorderEnable = false;

            this.Margin = new Padding(0, 0, 0, 0);
			this.Controls.Add((Control)BtnNo);
			this.Controls.AddRange(BtnChan);

            this.ResumeLayout(false);
        }
        /// <summary>
        /// Places BtnNo as a 20-pixel-wide strip 4 pixels in from the left and top, with 4 pixels
        /// clear at the bottom; at height 115 it is 107 pixels tall.
        /// </summary>
        protected void ChangeBtnNo(bool force)
        {
            if (force || !IsSetRect)
            {
                int width = 20;
                int height = this.Height - 4 - 4;
                int locationX = 4;
                int locationY = 4;

                BtnNo.Size = new Size(width, height);
                BtnNo.Location = new Point(locationX, locationY);
            }
        }

        /// <summary>
        /// The four buttons run along the bottom from x 30, each 28 pixels high, with their tops at
        /// Height - 36; at width 317 the spacing is (317 - 30 - 10) / 4 = 69, so they start at x
        /// 30, 99, 168 and 237.
        /// </summary>
        protected void ChangeBtnChan(bool force)
        {
            if (force || !IsSetRect)
            {
                int width = 30;
                int height = this.Height - 8;
                int spacing = (this.Width - width - 10) / 4;

                int heightx = 28;

                height -= heightx;

                this.SuspendLayout();

                BtnChan[0].Location = new Point(width, height);
                BtnChan[1].Location = new Point(width + spacing, height);
                BtnChan[2].Location = new Point(width + spacing * 2, height);
                BtnChan[3].Location = new Point(width + spacing * 3, height);
                // The first three buttons are one pixel wider than the spacing, so each overlaps
                // the next by one pixel; the last is exactly the spacing wide.
                BtnChan[0].Size = new Size(spacing + 1, heightx);
                BtnChan[1].Size = new Size(spacing + 1, heightx);
                BtnChan[2].Size = new Size(spacing + 1, heightx);
                BtnChan[3].Size = new Size(spacing, heightx);
                this.ResumeLayout(true);
                BtnChan[0].Refresh();
                BtnChan[1].Refresh();
                BtnChan[2].Refresh();
                BtnChan[3].Refresh();
            }
        }

        /// <summary>
        /// The three boxes sit at y 18 and are 20 pixels high. They start at x 30 with widths 170,
        /// 60 and 40 and 2-pixel gaps, so Family starts at 202 and Version at 264.
        /// </summary>
        protected void ChangeRectText(bool force)
        {
            if (force || !IsSetRect)
            {
                float scaleWidth = this.Width / this.MinimumSize.Width;
                float scaleHeight = this.Height / this.MinimumSize.Height;

                int locationX = 30;
                int locationY = 18;
                int height = 20;
                int widthN = 170;
                int widthF = 60;
                int widthV = 40;

                RectText[0] = new Rectangle(locationX, locationY, widthN, height);
                RectText[1] = new Rectangle(locationX + widthN + 2, locationY, widthF, height);
                RectText[2] = new Rectangle(locationX + widthN + widthF + 4, locationY, widthV, height);
            }
        }

        /// <summary>
        /// Five 25-pixel-high cells start at x 105, y 50, each 40 pixels apart. The first four are
        /// 41 pixels wide, so adjacent borders overlap, and the last ends at 105 + 160 + 40 = 305.
        /// </summary>
        protected void ChangeRectComp(bool force)
        {
            if (force || !IsSetRect)
            {
                float scaleWidth = this.Width / this.MinimumSize.Width;
                float scaleHeight = this.Height / this.MinimumSize.Height;

                int locationX = 105;
                int locationY = 50;
                int height = 25;
                int widthC = 40;

                RectComp[0] = new Rectangle(locationX, locationY, widthC + 1, height);
                RectComp[1] = new Rectangle(locationX + widthC, locationY, widthC + 1, height);
                RectComp[2] = new Rectangle(locationX + widthC * 2, locationY, widthC + 1, height);
                RectComp[3] = new Rectangle(locationX + widthC * 3, locationY, widthC + 1, height);
                RectComp[4] = new Rectangle(locationX + widthC * 4, locationY, widthC, height);
            }
        }

        /// <summary>
        /// Traces the client rectangle as four joined lines. With BorderEnable set, the far edges
        /// are at Width - 1 and Height - 1, so a 1-pixel pen stays inside the control.
        /// </summary>
        protected GraphicsPath GetBorderPath()
        {
            GraphicsPath bPath = new GraphicsPath();

            int borderLeft = 0;
            int borderTop = 0;
            int borderRight = this.ClientRectangle.Width - (BorderEnable ? 1 : 0);
            int borderBottom = this.ClientRectangle.Height - (BorderEnable ? 1 : 0);

            bPath.AddLine(borderLeft, borderTop, borderRight, borderTop);
            bPath.AddLine(borderRight, borderTop, borderRight, borderBottom);
            bPath.AddLine(borderRight, borderBottom, borderLeft, borderBottom);
            bPath.AddLine(borderLeft, borderBottom, borderLeft, borderTop);

            return bPath;
        }

        /// <summary>
        /// Every child bound and cell is recomputed with force set before base.OnResize raises the
        /// Resize event, so Resize handlers see the new layout.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            this.ChangeBtnNo(true);
            this.ChangeBtnChan(true);
            this.ChangeRectText(true);
            this.ChangeRectComp(true);
            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            SolidBrush fBrush = new SolidBrush(ForeColor);
            Font tFont = new Font("Calibri", 10.5f);
            Font lFont = new Font("Muli", 8.5f);

            this.ChangeBtnNo(false);
            this.ChangeBtnChan(false);
            this.ChangeRectText(false);
            this.ChangeRectComp(false);

            Rectangle r;
            Pen pen = new Pen(BorderColor, 1);

            // Draws two framed rectangles: the outer one is filled with BackColor, and an inner
            // one, inset by 4 pixels, is filled with UserColor.DspxPageBack. The 1-pixel pen runs
            // along Width - 1 and Height - 1, so the right and bottom lines stay visible.
            r = new Rectangle(0, 0, Width - 1, Height - 1);
            g.FillRectangle(new SolidBrush(BackColor), r);
            g.DrawRectangle(pen, r);
            r = new Rectangle(4, 4, Width - 9, Height - 9);
            g.FillRectangle(new SolidBrush(UserColor.DspxPageBack), r);
            g.DrawRectangle(pen, r);

            // Each box is refilled with BackColor over the inner page colour. Its label is centred
            // above it, with the Version label in the smaller lFont, and its value is centred
            // inside it.
            for (int i = 0; i < 3; i++)
            {
                g.FillRectangle(new SolidBrush(BackColor), RectText[i]);

                SizeF size = g.MeasureString(LableText[i], i != 2 ? Font : lFont);
                // Placing the label at the box top minus the text height plus 2 puts it just above
                // the box, overlapping it by two pixels.
                PointF point = new PointF(RectText[i].X + (RectText[i].Width - size.Width) * 0.5f, RectText[i].Y - size.Height + 2);
                g.DrawString(LableText[i], i != 2 ? Font : lFont, fBrush, point);
                
                size = g.MeasureString(TextText[i], Font);
                point = new PointF(RectText[i].X + (RectText[i].Width - size.Width) * 0.5f, RectText[i].Y + (RectText[i].Height - size.Height) * 0.5f);
                g.DrawString(TextText[i], Font, fBrush, point);
            }

            {
                int i;
                for (i = 0; i < RectComp.Length; i++)
                {
                    // Every cell uses the same gradient built from UserColor.DspxPreset.None_,
                    // fading from its first colour to its second over the upper half, whatever the
                    // cell's caption.
                    Color[] setColor = UserColor.DspxPreset.None_;
                    Color[] colorSet = new Color[] { setColor[0], setColor[1], setColor[1] };
                    float[] colorPos = new float[] { 0, 0.5f, 1 };
                    ColorBlend colorBlend = new ColorBlend();
                    colorBlend.Colors = colorSet;
                    colorBlend.Positions = colorPos;
                    LinearGradientBrush lBrush = new LinearGradientBrush(RectComp[i], Color.Transparent, Color.Transparent, LinearGradientMode.Vertical);
                    lBrush.InterpolationColors = colorBlend;
                    g.FillRectangle(lBrush, RectComp[i]);
                    g.DrawRectangle(new Pen(UserColor.DspxLpstLine), RectComp[i]);
                    SizeF size = g.MeasureString(TextComp[i], tFont);
                    PointF point = new PointF(RectComp[i].X + (RectComp[i].Width - size.Width) * 0.5f, RectComp[i].Y + 2 + (RectComp[i].Height - size.Height) * 0.5f);
                    g.DrawString(TextComp[i], tFont, fBrush, point);
                }
            }

            {
                SizeF size = g.MeasureString(LableComp, lFont);
                // The Compatibility label is right-aligned to the first cell's left edge and
                // centred vertically on that cell.
                PointF point = new PointF(RectComp[0].X - size.Width, RectComp[0].Y + (RectComp[0].Height - size.Height) * 0.5f);
                g.DrawString(LableComp, lFont, fBrush, point);
            }
        }
    }
}
