/*
 * Draws a preset-bank row as a custom-painted control: a one-based channel number in the left 55
 * pixels, a gradient text box, and a 50×20 "X" button at the right edge. The static RectangleB
 * factory builds and styles each instance and attaches the caller's handler to Click. The mouse
 * handlers hit-test the pointer against the button rectangle, update MouseState and the checked
 * flag, then repaint. OnPaint picks the button's gradient from MouseState. Both layout rectangles
 * are cached in fields, computed lazily on first use and recomputed on every resize.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace SyveTro
{
    public class PanelPresetBank : UserControl
    {
        public Color CheckColor;
        public Color[] None_Color;
        public Color[] EnterColor;
        public Color[] Down_Color;
        public Color BorderColor;

        public bool BorderEnable = false;

        /// <summary>
        /// Set only by the mouse handlers after hit tests on RectBtn. OnPaint maps None, Enter and
        /// Down to the DspxChanEn None_, Enter and Down_ color sets.
        /// </summary>
        public MouseState MouseState = MouseState.None;
        public RoundStyle RoundStyle = RoundStyle.None;

        protected bool _Checked;
        public bool CheckedEnable = false;
        /// <summary>
        /// Zero-based: OnPaint draws Chan + 1, so 0 shows as "1".
        /// </summary>
        public int Chan;
        public bool Checked
        {
            get { return _Checked; }
            // The setter repaints at once, while OnMouseClick flips _Checked directly (only when
            // CheckedEnable is true) and repaints on its own.
            set
            {
                _Checked = value;
                this.Refresh();
            }
        }

        public ContentAlignment TextAlign;

        /// <summary>
        /// Both start empty, and a zero Width is what the lazy GetRect methods treat as "not yet
        /// computed".
        /// </summary>
        protected Rectangle RectBtn = new Rectangle();
        protected Rectangle RectTxt = new Rectangle();



        //构造函数
        public static PanelPresetBank RectangleB(int w, int h, ColorDefault d, EventHandler handler)
        {
            // Layout is suspended while size, font and colors are set, then resumed without
            // forcing a layout pass.
            PanelPresetBank TempB = new PanelPresetBank();
            TempB.SuspendLayout();
            TempB.Size = new Size(w, h);
            TempB.Font = new Font("Courier New", 10);

            // SetStyle is protected and is reachable here because the factory is a member of the
            // class. User paint, all painting in WM_PAINT and double buffering let OnPaint draw
            // everything itself with less flicker.
            TempB.SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
            TempB.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
            TempB.SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);

            TempB.BackColor = UserColor.DspxFormBack;
            TempB.BorderColor = UserColor.DspxFormBack;
            TempB.CheckColor = UserColor.DspxPageLine;

            TempB.ForeColor = UserColor.DspxPanlFore; 
            // The text box gradient reads None_Color[0] and [1], so d.None_ needs at least two
            // entries.
            TempB.None_Color = d.None_;
            TempB.EnterColor = d.Enter;
            TempB.Down_Color = d.Down_;

            TempB.BorderEnable = false;
            TempB.CheckedEnable = false;
            // Assigning through the property also triggers a Refresh.
            TempB.Checked = false;

            TempB.TextAlign = ContentAlignment.MiddleCenter;
            TempB.Margin = new Padding(0);

            // Click is raised only from OnMouseClick and OnMouseDoubleClick, and only for presses
            // inside the button, because OnClick is overridden empty.
            TempB.Click += handler;
            TempB.ResumeLayout(false);
            return TempB;
        }

        //function
        protected void GetRectBtn(bool force)
        {
            // A zero width marks the cache as unset. For a 300×30 control, x = 300 - 50 - 3 = 247
            // and y = (30 - 20) / 2 = 5, giving a 50×20 button 3 pixels from the right edge,
            // vertically centred.
            if (force || RectBtn.Width == 0)
            {
                int x = this.Width - 50 - 3;
                int y = (this.Height - 20) / 2;
                this.RectBtn = new Rectangle(x, y, 50, 20);
            }
        }

        protected void GetRectTxt(bool force)
        {
            if (force || RectTxt.Width == 0)
            {
                // The box starts after the 55-pixel channel column and stops where the button
                // begins. With width 300, w = 300 - 55 - 53 = 192, so it spans 55 to 247 and abuts
                // the button.
                int x = 55;
                int w = this.Width - x - 50 - 3;
                int y = (this.Height - 20) / 2;
                this.RectTxt = new Rectangle(x, y, w, 20);
            }
        }

        //event
        protected override void OnMouseEnter(EventArgs e) {}

        protected override void OnMouseLeave(EventArgs e) {}

        /// <summary>
        /// These empty overrides keep the base class from raising MouseLeave and Click, so a click
        /// outside the button reaches no handler.
        /// </summary>
        protected override void OnClick(EventArgs e) {}

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Only the button area counts as hover, and base.OnMouseMove isn't called, so no
            // MouseMove event is raised.
            GetRectBtn(false);
            if (RectBtn.Contains(e.Location))
            {
                this.MouseState = MouseState.Enter;
            }
            else
            {
                this.MouseState = MouseState.None;
            }
            this.Refresh();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            GetRectBtn(false);
            if (RectBtn.Contains(e.Location))
            {
                this.MouseState = MouseState.Down;
                // MouseDown reaches subscribers only for presses inside the button.
                base.OnMouseDown(e);
            }
            this.Refresh();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            GetRectBtn(false);
            if (RectBtn.Contains(e.Location))
            {
                if (this.MouseState == MouseState.Down)
                {
                    // After release the pointer is still over the button, so Down falls back to
                    // Enter.
                    this.MouseState = MouseState.Enter;
                }
                if (CheckedEnable)
                {
                    // Writing the field rather than Checked means the repaint happens once, below,
                    // instead of twice.
                    _Checked = !_Checked;
                }
                base.OnClick(e);
            }
            this.Refresh();
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            // The second press of a double click arrives here instead of OnMouseClick, so it
            // toggles the checked flag again and raises Click again.
            GetRectBtn(false);
            if (RectBtn.Contains(e.Location))
            {
                if (this.MouseState == MouseState.Down)
                {
                    this.MouseState = MouseState.Enter;
                }
                if (CheckedEnable)
                {
                    _Checked = !_Checked;
                }
                base.OnClick(e);
            }
            this.Refresh();
        }
        //绘图===================================================================================
        protected System.Drawing.Drawing2D.GraphicsPath GetBorderPath()
        {
            System.Drawing.Drawing2D.GraphicsPath B = new System.Drawing.Drawing2D.GraphicsPath();
            int x = 0;
            int y = 0;
            // With a border, the right and bottom lines move in one pixel so they fall inside the
            // client area. This path is only used as a fill when no button color set applies.
            int w = this.ClientRectangle.Width - (BorderEnable ? 1 : 0);
            int h = this.ClientRectangle.Height - (BorderEnable ? 1 : 0);
            B.AddLine(x, y, w, y);
            B.AddLine(w, y, w, h);
            B.AddLine(w, h, x, h);
            B.AddLine(x, h, x, y);
            return B;
        }

        protected override void OnResize(EventArgs e)
        {
            // A forced recompute keeps both cached rectangles matched to the new size before hit
            // tests or painting use them.
            this.GetRectTxt(true);
            this.GetRectBtn(true);

            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics G = e.Graphics;
            System.Drawing.Drawing2D.GraphicsPath BorderPath = GetBorderPath();

            // Btn is the right-most pixel column and serves as the right bound when centring the
            // text.
            int Btn = this.ClientRectangle.Width - 1;
            int Ext = this.ClientRectangle.Height - 1;

            bool IsTextBlank = String.IsNullOrEmpty(this.Text);
            SolidBrush Fore = new SolidBrush(this.ForeColor);

            //背景
            G.FillRectangle(new SolidBrush(this.BackColor), e.ClipRectangle);
            //通道
            string Text1 = string.Format("{0}", Chan + 1);
            SizeF TextSize1 = G.MeasureString(Text1, this.Font);
            // This centres the channel number in the 55-pixel column. A 15-wide string in a
            // 30-high control with text height 16 lands at x = 20, y = 7.
            PointF Point1 = new PointF((55 - TextSize1.Width) * 0.5f, (this.Height - TextSize1.Height) * 0.5f);
            G.DrawString(Text1, this.Font, Fore, Point1);

            //文字          
            if (IsTextBlank)
            {
                // Blank text draws a grey bar in place of the text box, from x 55 to 3 pixels
                // short of the right edge, and no X button is drawn.
                int y = (this.Height - 20) / 2;
                G.FillRectangle(new SolidBrush(Color.FromArgb(204,204,204)), 55, y, this.Width - 55 - 3, 20);
            }
            if (!IsTextBlank)
            {
                GetRectTxt(false);
                Color[] rc = None_Color;
                // The blend puts rc[0] at the top and rc[1] at both the middle and the bottom, so
                // the upper half fades into rc[1] and the lower half is solid. The Transparent
                // endpoints are replaced by InterpolationColors.
                Color[] c = new Color[3]{ rc[0], rc[1], rc[1] };
                float[] p = new float[3] { 0f, 0.5f, 1 };
                System.Drawing.Drawing2D.ColorBlend C = new System.Drawing.Drawing2D.ColorBlend();
                C.Colors = c;
                C.Positions = p;
                System.Drawing.Drawing2D.LinearGradientBrush Brush_ = new System.Drawing.Drawing2D.LinearGradientBrush(RectTxt, Color.Transparent, Color.Transparent, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                Brush_.InterpolationColors = C;
                G.FillRectangle(Brush_, RectTxt);
                G.DrawRectangle(new Pen(UserColor.DspxLpstLine), RectTxt);
                //文字
                SizeF TextSize = G.MeasureString(this.Text, this.Font);
                // The text is centred between x 55 and Btn, the span of the text box plus the
                // button, not the box alone. Width 300 and text width 40 give 55 + (299 - 55 - 40)
                // / 2 = 157.
                PointF Point = new PointF(55f + ((float)Btn - 55f - TextSize.Width) * 0.5f, (this.Height - TextSize.Height) * 0.5f);
                G.DrawString(this.Text, this.Font, Fore, Point);
            }
            //按钮
            if (!IsTextBlank)
            {
                GetRectBtn(false);
                Color[] c = null;
                if (MouseState == MouseState.None)
                {
                    c = UserColor.DspxChanEn.None_;
                }
                if (MouseState == MouseState.Enter)
                {
                    c = UserColor.DspxChanEn.Enter;
                }
                if (MouseState == MouseState.Down)
                {
                    c = UserColor.DspxChanEn.Down_;
                }
                // c stays null only for a MouseState other than the three tested. In that case the
                // whole border path is filled with the back color instead of a button gradient.
                if (c == null)
                {
                    G.FillPath(new SolidBrush(this.BackColor), BorderPath);
                }
                else
                {
                    // This uses the same top-to-middle fade as the text box, built from the chosen
                    // state's first two colors.
                    Color[] rc = new Color[3] { c[0], c[1], c[1] };

                    float[] p = new float[3] { 0f, 0.5f, 1 };
                    System.Drawing.Drawing2D.ColorBlend C = new System.Drawing.Drawing2D.ColorBlend();
                    C.Colors = rc;
                    C.Positions = p;
                    System.Drawing.Drawing2D.LinearGradientBrush Brush_ = new System.Drawing.Drawing2D.LinearGradientBrush(RectBtn, Color.Transparent, Color.Transparent, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                    Brush_.InterpolationColors = C;
                    G.FillRectangle(Brush_, RectBtn);
                }
                G.DrawRectangle(new Pen(UserColor.DspxPanlFore), RectBtn);
                string Text = "X";
                SizeF TextSize = G.MeasureString(Text, this.Font);
                PointF Point = new PointF(RectBtn.X + ((float)RectBtn.Width - TextSize.Width) * 0.5f, (this.Height - TextSize.Height) * 0.5f);
                // Fore is reused, so its color is switched before drawing the X label.
                Fore.Color = UserColor.DspxPanlBack;
                G.DrawString(Text, this.Font, Fore, Point);
            }
            //边框
            if (BorderEnable)
            {
                Rectangle rect = new Rectangle(1, 1, this.Width - 2, this.Height - 2);
                // A 2-pixel pen centred on a rectangle inset by one pixel paints from the
                // control's outer edge inward.
                G.DrawRectangle(new Pen(Color.FromArgb(0, 136, 170), 2f), rect);
            }
        }

    }
}
