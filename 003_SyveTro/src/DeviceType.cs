/*
 * Draws a flat user control that fills its client area with BackColor, darkens that color to 85
 * percent while the mouse is over it, and draws Text in ForeColor at one of nine ContentAlignment
 * positions. The Text and TextAlign setters and the mouse enter and leave handlers change the
 * stored state and then call Refresh. Refresh makes OnPaint run at once, reading _mouse, _text and
 * _text_Align to draw the new picture.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyveTro
{
    public partial class DeviceType : UserControl
    {
        //文本
        protected String _text = null;
        //文本的对齐方式
        protected ContentAlignment _text_Align = ContentAlignment.MiddleCenter;

        //鼠标状态（在控件内为true，否则为false）
        private Boolean _mouse = false;

        //构造函数
        public DeviceType()
        {
            // Refresh after the designer setup paints straight away with the designer's BackColor;
            // _text is still null here, so only the background is drawn.
            InitializeComponent();
            Refresh();
        }

        #region 属性

        /// <summary>
        /// 文本
        /// </summary>
        [Browsable(true)]
        [Description("与控件关联的文本")]
        [Category("自定义分组")]
        public override String Text
        {
            // The value lives only in _text; the base control's text is not set by this property.
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                // Refresh invalidates and repaints immediately, so a new string shows without
                // waiting for the next paint cycle.
                Refresh();
            }
        }

        /// <summary>
        /// 文本的对齐方式
        /// </summary>
        [Browsable(true)]
        [Description("将在控件上显示的文本的对齐方式")]
        [Category("自定义分组")]
        public ContentAlignment TextAlign
        {
            get
            {
                return _text_Align;
            }
            set
            {
                _text_Align = value;
                // Repainting makes OnPaint recompute the text position for the new alignment.
                Refresh();
            }
        }

        #endregion

        //绘图
        protected override void OnPaint(PaintEventArgs e)
        {
            //颜色比率
            Single color_ratio = 1.0F;
            // Hovering dims the background; otherwise the ratio stays 1 and the brush uses
            // BackColor directly.
            if (_mouse == true)
            {
                // Each channel is multiplied by this ratio and truncated by the Byte cast, so the
                // designer's color 76,83,90 becomes 64,70,76 while hovered. FromArgb with three
                // values gives an opaque color, so BackColor's alpha is not carried over.
                color_ratio = 0.85F;
            }

            //按照颜色比率获取基本颜色的新颜色
            Color c = Color.FromArgb((Byte)(BackColor.R * color_ratio), (Byte)(BackColor.G * color_ratio), (Byte)(BackColor.B * color_ratio));

            //定义画笔
            Brush b = new SolidBrush(_mouse ? c : BackColor);

            //画背景矩形
            e.Graphics.FillRectangle(b, this.ClientRectangle);

            //文本不为空
            if (Text != null && Text != "")
            {
                //边距
                Int32 Margin = 5;

                //存文字位置的XY坐标
                Single x = 0.0F;
                Single y = 0.0F;

                //存文字大小的宽高
                SizeF s = e.Graphics.MeasureString(Text, Font);

                //根据“文本的对齐方式”属性来计算文本的位置
                switch (TextAlign)
                {
                    // Edge-aligned text sits Margin (a local 5 pixels, not the control's Margin
                    // property) from the border, and centered axes get half the free space. For
                    // the default 153 by 30 size and a string measured at 40 by 12, MiddleCenter
                    // gives x 56.5 and y 9. Text larger than the control gives negative offsets
                    // and is clipped. A value outside the nine cases leaves the text at 0,0.
                    case ContentAlignment.BottomCenter:
                        x = (Width - s.Width) * 0.5F;
                        y = (Height - s.Height) - Margin;
                        break;
                    case ContentAlignment.BottomLeft:
                        x = Margin;
                        y = (Height - s.Height) - Margin;
                        break;
                    case ContentAlignment.BottomRight:
                        x = (Width - s.Width) - Margin;
                        y = (Height - s.Height) - Margin;
                        break;
                    case ContentAlignment.MiddleCenter:
                        x = (Width - s.Width) * 0.5F;
                        y = (Height - s.Height) * 0.5F;
                        break;
                    case ContentAlignment.MiddleLeft:
                        x = Margin;
                        y = (Height - s.Height) * 0.5F;
                        break;
                    case ContentAlignment.MiddleRight:
                        x = (Width - s.Width) - Margin;
                        y = (Height - s.Height) * 0.5F;
                        break;
                    case ContentAlignment.TopCenter:
                        x = (Width - s.Width) * 0.5F;
                        y = Margin;
                        break;
                    case ContentAlignment.TopLeft:
                        x = Margin;
                        y = Margin;
                        break;
                    case ContentAlignment.TopRight:
                        x = (Width - s.Width) - Margin;
                        y = Margin;
                        break;
                }

                //重新定义画笔
                b = new SolidBrush(ForeColor);

                //绘制文本
                e.Graphics.DrawString(Text, Font, b, x, y);
            }
        }

        //鼠标进入
        protected override void OnMouseEnter(EventArgs e)
        {
            //鼠标状态
            _mouse = true;

            //调用父对象方法
            base.OnMouseEnter(e);

            //重绘
            Refresh();
        }

        //鼠标离开
        protected override void OnMouseLeave(EventArgs e)
        {
            //鼠标状态
            _mouse = false;

            //调用父对象方法
            base.OnMouseLeave(e);

            //重绘
            Refresh();
        }
    }
}
