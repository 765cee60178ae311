/*
 * Label that draws its text turned in quarter steps about its center. It resizes itself to the
 * measured text, swapping width and height when the text stands upright. Setting Text or Rotate
 * first re-measures and resizes, then repaints. A frame is drawn around the text only when
 * BorderStyle is FixedSingle or Fixed3D.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace SyveTro
{
    public class LabelAngle : System.Windows.Forms.UserControl
    {
        
        public LabelAngle()
        {
            InitializeComponent();
        }

        [Bindable(true), Category("Custom"), System.ComponentModel.Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
                    DefaultValue("Text"), Description("Text"), EditorBrowsable(EditorBrowsableState.Always)]
        public override string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
                // Resizing before Refresh means the repaint centers the text in the new size.
                ReSize();
                this.Refresh();
            }
        }

        [Bindable(true), Category("Custom")
        , DefaultValue(RotateAngle.Angle000), Description("旋转角度")]
        public RotateAngle Rotate
        {
            get
            {
                return this.rotate;
            }
            set
            {
                this.rotate = value;
                ReSize();
                this.Refresh();
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            using (Pen pen =new Pen( this.ForeColor ,1))
            {

                Graphics g = e.Graphics;
                g.Clear(this.BackColor);
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                SizeF sizef= g.MeasureString(Text, Font);
                Rectangle rect = new Rectangle(0, 0, (int)sizef.Width, (int)sizef.Height);
                // Offsets the rectangle so it is centered on the origin, which the transform below
                // moves to the control's center.
                rect.Offset(-rect.Width / 2, -rect.Height / 2);

                g.TranslateTransform(this.Width * 0.5f, this.Height * 0.5f);
                // The enum's integer value times 90 gives the angle in degrees. Because the
                // translation is applied first, the rotation turns about the control's center.
                g.RotateTransform((int)rotate * 90);
                if (BorderStyle==System.Windows.Forms.BorderStyle.FixedSingle ||
                    BorderStyle==System.Windows.Forms.BorderStyle.Fixed3D)
                {
                    g.DrawRectangle(pen, rect);
                }
                g.DrawString(Text,Font,new SolidBrush(ForeColor),
                    sizef.Width * -0.5f,sizef.Height * -0.5f);
                g.ResetTransform();
                g.Dispose();
            }
        }

        

        private void ReSize()
        {
            // Measures on a temporary Graphics because this runs outside painting. Example: text
            // measuring 60x18 gives 61x19 after truncation plus one. At 90 or 270 degrees the
            // control becomes 19 wide and 61 high.
            SizeF sizef = this.CreateGraphics().MeasureString(Text, Font);
            int caption_width = (int)sizef.Width + 1;
            int caption_height = (int)sizef.Height + 1;
            int ctrl_width=0;
            int ctrl_height=0;
            switch (rotate)
            {
                case RotateAngle.Angle000:
                case RotateAngle.Angle180:
                    ctrl_width=caption_width;
                    ctrl_height=caption_height;
                    break;
                case RotateAngle.Angle090:
                case RotateAngle.Angle270:
                    ctrl_width=caption_height;
                    ctrl_height=caption_width;
                    break;
            }
            Size = new Size(ctrl_width,ctrl_height);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // LabelAngle
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Black;
            this.ForeColor = System.Drawing.Color.DarkGray;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "LabelAngle";
            this.Size = new Size(100, 25);
            this.ResumeLayout(false);

        }

        // Empty until Text is set: the designer sets Rotate first, and Mono's MeasureString
        // throws on a null string where the .NET Framework measures nothing.
        private string text = "";
        private RotateAngle rotate;
        private System.ComponentModel.IContainer components;
    }
}
