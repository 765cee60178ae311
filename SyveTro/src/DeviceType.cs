/*
 * User control that paints a flat background and one line of text at one of nine alignment
 * positions. Mouse enter and leave toggle a hover flag and repaint at once, and the background
 * darkens while the pointer is over the control. Setting Text or TextAlign also repaints at once.
 * InitializeComponent sets the starting look: a dark grey background, light gray text, a 153x30
 * size and middle-left alignment.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SyveTro
{
    public class DeviceType : UserControl
    {
        protected String _text;
        protected ContentAlignment _text_Align;
        /// <summary>
        /// True between a mouse-enter and the next mouse-leave; OnPaint reads it to choose the
        /// darker background.
        /// </summary>
        bool _mouse = false;

        public DeviceType()
        {
            InitializeComponent();
            Refresh();

        }

        #region 属性
        /// <summary>
        /// 显示按钮的文本
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("与控件关联的文本")]
        [System.ComponentModel.Category("自定义分组")]
        public override String Text
        {
            // Reads and writes only the private field; the setter never passes the value to
            // base.Text.
            get { return _text; }
            set
            {
                _text = value;
                Refresh();
            }
        }
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("将在控件上显示的文本的对齐方式")]
        [System.ComponentModel.Category("自定义分组")]
        public ContentAlignment TextAlign
        {
            get { return _text_Align; }
            set
            {
                _text_Align = value;
                Refresh();
            }
        }
        #endregion
        protected override void OnPaint(PaintEventArgs e)
        {
            float light_n = 1;
            if (_mouse)
            {
                // Each color channel is scaled by 0.85 and truncated by the byte cast. The default
                // (76,83,90) becomes (64,70,76).
                light_n = 0.85f;
            }

            // FromArgb with three components gives an opaque color, so any transparency in
            // BackColor is lost while the pointer hovers.
            Color light_color = Color.FromArgb((byte)(BackColor.R * (light_n)), (byte)(BackColor.G * (light_n)), (byte)(BackColor.B * (light_n)));
            Brush MyBrush = new SolidBrush(_mouse ? light_color : BackColor);
            e.Graphics.FillRectangle(MyBrush, this.ClientRectangle);


            //显示文字
            if (Text != null && Text != "")
            {
                // Margin in pixels kept between the text and whichever edges the alignment pushes
                // it against.
                const int x = 5;
                float PonitX = 0;
                float PonitY = 0;
                SizeF sizeff = e.Graphics.MeasureString(Text, Font);
                // The switch covers all nine alignments; any other value leaves the text at (0,0).
                // For example, MiddleCenter on a 153-wide control with 40-wide text gives X = (153
                // - 40) * 0.5 = 56.5.
                switch (TextAlign)
                {
                    case ContentAlignment.BottomCenter:
                        PonitX = (Width - sizeff.Width) * 0.5f;
                        PonitY = Height - sizeff.Height - x;
                        break;
                    case ContentAlignment.BottomLeft:
                        PonitX = x;
                        PonitY = Height - sizeff.Height - x;
                        break;
                    case ContentAlignment.BottomRight:
                        PonitX = Width - sizeff.Width - x;
                        PonitY = Height - sizeff.Height - x;
                        break;
                    case ContentAlignment.MiddleCenter:
                        PonitX = (Width - sizeff.Width) * 0.5f;
                        PonitY = (Height - sizeff.Height) * 0.5f;
                        break;
                    case ContentAlignment.MiddleLeft:
                        PonitX = x;
                        PonitY = (Height - sizeff.Height) * 0.5f;
                        break;
                    case ContentAlignment.MiddleRight:
                        PonitX = Width - sizeff.Width - x;
                        PonitY = (Height - sizeff.Height) * 0.5f;
                        break;
                    case ContentAlignment.TopCenter:
                        PonitX = (Width - sizeff.Width) * 0.5f;
                        PonitY = x;
                        break;
                    case ContentAlignment.TopLeft:
                        PonitX = x;
                        PonitY = x;
                        break;
                    case ContentAlignment.TopRight:
                        PonitX = Width - sizeff.Width - x;
                        PonitY = x;
                        break;
                }
                MyBrush = new SolidBrush(ForeColor);
                e.Graphics.DrawString(Text, Font, MyBrush, PonitX, PonitY);
            }
        }


        protected override void OnMouseEnter(EventArgs e)
        {
            _mouse = true;
            base.OnMouseEnter(e);
            // Refresh redraws immediately, so the hover shade follows the flag without waiting for
            // a later paint.
            this.Refresh();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _mouse = false;
            base.OnMouseLeave(e);
            this.Refresh();
        }


        #region 组件设计器生成的代码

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

            // Disposes the designer container only when called from Dispose() and only if one was
            // created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// TextAlign is set through its property, so this step also triggers a Refresh.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DeviceType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(76, 83, 90);
            this.ForeColor = Color.LightGray;
            this.Margin = new System.Windows.Forms.Padding(7, 5, 7, 5);
            TextAlign = ContentAlignment.MiddleLeft;
            this.Font = new System.Drawing.Font("楷体", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            
            this.Name = "DeviceType";
            this.Size = new System.Drawing.Size(153, 30);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
