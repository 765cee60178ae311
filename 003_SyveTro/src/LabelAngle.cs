/*
 * Draws a label whose text is turned in quarter steps around the control's center, and resizes the
 * control to fit that text. Setting Text or Rotate stores the value, calls ReSize, and then calls
 * Refresh. ReSize swaps width and height for the sideways angles, and Refresh makes OnPaint draw
 * the text under the new rotation.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SyveTro
{
    public partial class LabelAngle : UserControl
    {
        private string text;  // 文本
        private RotateAngle rotate; // 旋转方向

        public LabelAngle()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 文本
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Bindable(true)]
        [Category("Custom")]
        [DefaultValue("Text")]
        [Description("Text")]
        public override string Text
        {
            get { return text; }
            set
            {
                text = value;
                // ReSize runs before Refresh so the paint centers the text in the already resized
                // control.
                ReSize();
                Refresh();
            }
        }

        /// <summary>
        /// 旋转角度
        /// </summary>
        [Bindable(true)]
        [Category("Custom")]
        [DefaultValue(RotateAngle.Angle000)]
        [Description("旋转角度")]
        public RotateAngle Rotate
        {
            get { return rotate; }
            set
            {
                rotate = value;
                ReSize();
                Refresh();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Pen p = new Pen(ForeColor, 1);
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            SizeF textSize = g.MeasureString(Text, Font); // 字符串大小
            Rectangle rec = new Rectangle(0, 0, (int)textSize.Width, (int)textSize.Height);
            // Shifting by half its size centers the frame on the origin, and the translation below
            // moves that origin to the control's center, so rotation turns the text around its own
            // middle.
            rec.Offset(-rec.Width / 2, -rec.Height / 2);

            g.TranslateTransform((float)(Width * 0.5), (float)(Height * 0.5));
            // The angle in degrees is the enum's integer value times 90. The frame and the string
            // are both drawn after this call, so both are rotated.
            g.RotateTransform((int)rotate * 90);

            // A one-pixel frame in ForeColor is drawn only for the FixedSingle and Fixed3D border
            // styles.
            if (BorderStyle == BorderStyle.Fixed3D || BorderStyle == BorderStyle.FixedSingle)
            {
                g.DrawRectangle(p, rec);
            }
            g.DrawString(Text, Font, new SolidBrush(ForeColor), textSize.Width * (-0.5f), textSize.Height * (-0.5f));
            g.ResetTransform();

            g.Dispose();
            p.Dispose();
        }

        /// <summary>
        /// 重绘大小
        /// </summary>
        private void ReSize()
        {
            SizeF textSize = this.CreateGraphics().MeasureString(Text, this.Font);
            // Adding 1 after truncating leaves room for the fractional part: a 57.3 by 12.1
            // measurement gives h 58 and v 13.
            int h = (int)textSize.Width + 1;
            int v = (int)textSize.Height + 1;

            int width = 0;
            int height = 0;
            // A value outside the four cases leaves width and height at 0.
            switch (rotate)
            {
                case RotateAngle.Angle000:
                    width = h;
                    height = v;
                    break;
                case RotateAngle.Angle180:
                    width = h;
                    height = v;
                    break;
                // For quarter turns the text runs vertically, so the sides swap. With the
                // measurement above, Angle090 sizes the control 13 wide and 58 tall.
                case RotateAngle.Angle090:
                    width = v;
                    height = h;
                    break;
                case RotateAngle.Angle270:
                    width = v;
                    height = h;
                    break;
            }
            
            this.Size = new Size(width, height); 
        }
    }
}
