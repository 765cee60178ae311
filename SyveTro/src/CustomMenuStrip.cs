/*
 * Provides a menu bar and a context menu that both draw through a renderer built from a theme
 * color. Setting ThemeColor on either one replaces the whole renderer, because the renderer keeps
 * its own copy of the color from construction. The renderer gives drop-downs a rounded,
 * gradient-filled window region. Top-level menu items get fills with rounded top corners, colored
 * by their selected and checked state. Selected drop-down items get a horizontal gradient that
 * fades out, and separators are drawn as a fading line. Borders and the image margin are not
 * painted.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SyveTro
{
    public class CustomMenuStrip:MenuStrip
    {
        public CustomMenuStrip()
        {
            // Field initializers run before the constructor body, so the renderer starts with Gray
            // even though the field is declared below.
            this.Renderer = new CustomProfessionalRenderer(_themeColor);
        }
        private Color _themeColor = Color.Gray;
        public Color ThemeColor
        {
            get => _themeColor;
            set
            {
                _themeColor = value;
                // The renderer holds its own Color value, so a new renderer is needed for the
                // change to show.
                this.Renderer = new CustomProfessionalRenderer(_themeColor);
            }
        }
    }
    public class RightMenu : ContextMenuStrip
    {
        private Color _themeColor = Color.Gray;
        public Color ThemeColor
        {
            get => _themeColor;
            set
            {
                _themeColor = value;
                this.Renderer = new CustomProfessionalRenderer(_themeColor);
            }
        }
        public RightMenu() { 
            this.Font = new Font("微软雅黑", 10);
            this.Renderer = new CustomProfessionalRenderer(_themeColor);
        }
        /// <summary>
        /// Items.Add(string) appends the new item at the end, so the handler is attached to the
        /// last item in the collection.
        /// </summary>
        public void Add(string name,EventHandler click)
        {
            this.Items.Add(name);
            this.Items[this.Items.Count - 1].Click += click;
        }
        
    }
    public class CustomProfessionalRenderer : ToolStripProfessionalRenderer
    {

        Color _color = Color.Red;
        public CustomProfessionalRenderer()
        {

        }
        public CustomProfessionalRenderer(Color color)
        {
            _color = color;
        }

        /// <summary>
        /// The radius argument is used as the size of each arc's bounding box, so the corner curves
        /// have half that radius. For rect (0,0,100,40) and radius 10, the arcs sit in 10x10 boxes
        /// at (0,0), (90,0), (90,30) and (0,30), and CloseAllFigures joins them with straight
        /// edges.
        /// </summary>
        public static GraphicsPath GetRoundedRectPath(Rectangle rect, int radius)
        {
            GraphicsPath path = new GraphicsPath();
            int left = rect.Left;
            int top = rect.Top;
            int right = rect.Right - radius;
            int click = rect.Bottom - radius;
            path.AddArc(left, top, radius, radius, 180, 90);
            path.AddArc(right, top, radius, radius, 270, 90);
            path.AddArc(right, click, radius, radius, 0, 90);
            path.AddArc(left, click, radius, radius, 90, 90);
            path.CloseAllFigures();
            return path;
        }
        /// <summary>
        /// Only the top corners are arcs. After the top-right arc, straight lines run to the
        /// bottom-right corner (rect.Right, rect.Bottom) and then to the bottom-left corner, and
        /// CloseAllFigures draws the left edge back up to the first arc.
        /// </summary>
        public static GraphicsPath GetTopRoundedRectPath(Rectangle rect, int radius)
        {
            GraphicsPath path = new GraphicsPath();
            int left = rect.Left;
            int top = rect.Top;
            int right = rect.Right - radius;
            int click = rect.Bottom;

            int arc_left = rect.Right;
            int arc_top = rect.Bottom;
            path.AddArc(left, top, radius, radius, 180, 90);
            path.AddArc(right, top, radius, radius, 270, 90);
            path.AddLines(new PointF[]{
                new Point(arc_left,arc_top),
                new Point(left,arc_top)
            });
            path.CloseAllFigures();
            return path;
        }

        /// <summary>
        /// The brush runs vertically over the strip's full height, from opaque white at the top to
        /// the theme color at alpha 150 at the bottom.
        /// </summary>
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            ToolStrip toolStrip = e.ToolStrip; //此参数用来判断是菜单窗口，菜单项中的菜单条，菜单项中的菜单下拉
            Graphics g = e.Graphics;
            Rectangle rect = e.AffectedBounds;

            LinearGradientBrush brus = new LinearGradientBrush(new Point(0, 0), new Point(0, toolStrip.Height),
                                Color.FromArgb(255, Color.White), Color.FromArgb(150, _color));


            // Top-level menu bars get no painted background; their items paint their own fills in
            // OnRenderMenuItemBackground.
            if (toolStrip is MenuStrip)
            {
                return;
            }
            if (toolStrip is ToolStripDropDown)
            {
                int radius = 10;
                GraphicsPath path = new GraphicsPath();
                Rectangle rectangle = new Rectangle(Point.Empty, toolStrip.Size);
                Rectangle rectangle2 = new Rectangle(rectangle.Location, new Size(radius, radius));
                // The path opens with a straight edge from (0,0), so the top-left corner stays
                // square. rectangle2 is a radius-sized box moved from corner to corner, and each
                // arc continues from where the previous segment ended.
                path.AddLine(0, 0, 10, 0);
                // top right arc  
                rectangle2.X = rectangle.Right - radius;
                path.AddArc(rectangle2, 270, 90);

                // bottom right arc  
                rectangle2.Y = rectangle.Bottom - radius;
                path.AddArc(rectangle2, 0, 90);

                // bottom left arc 
                rectangle2.X = rectangle.Left;
                path.AddArc(rectangle2, 90, 90);

                path.CloseFigure();

                // Assigning the Region clips the drop-down window itself to this shape, so the
                // cut-off corners become see-through instead of just being painted over.
                toolStrip.Region = new Region(path);

                g.FillPath(brus, path);
                return;
            }
            base.OnRenderToolStripBackground(e);
        }
        /// <summary>
        /// Left empty so that no border line is drawn around any tool strip.
        /// </summary>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }
        protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
        {

            // Submenu arrows take the theme color; the base call then draws them.
            e.ArrowColor = _color;//箭头颜色
            base.OnRenderArrow(e);
        }
        /// <summary>
        /// Top-level items get a state-colored fill with rounded top corners. In drop-downs, only
        /// the selected item is painted. Any other strip falls back to the base renderer.
        /// </summary>
        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            Graphics g = e.Graphics;
            ToolStripItem mItem = e.Item;
            ToolStrip stip = e.ToolStrip;
            if (stip is MenuStrip)
            {

                //菜单条上菜单项的颜色
                SolidBrush lumen = new SolidBrush(Color.FromArgb(255, Color.White)); //内框高亮颜色
                Color bg = Color.Black;//背景色
                ToolStripMenuItem menuItem = e.Item as ToolStripMenuItem;
                // The four checks cover every selected/checked combination: selected and checked
                // gives Gold, checked only gives Orange, selected only gives DimGray, and neither
                // gives Black.
                if (menuItem.Selected & menuItem.Checked) { bg = Color.Gold; }
                if (!menuItem.Selected & menuItem.Checked) { bg = Color.Orange; }
                if (menuItem.Selected & !menuItem.Checked) { bg = Color.DimGray; }
                if (!menuItem.Selected & !menuItem.Checked) { bg = Color.Black; }
                // Checked items sit on gold or orange, so their text switches to black; all other
                // items use white.
                menuItem.ForeColor = menuItem.Checked ? Color.Black : Color.White;//文字颜色

                LinearGradientBrush brus = new LinearGradientBrush(new Point(0, 0), new Point(0, mItem.Height),
                                Color.FromArgb(255, bg), Color.FromArgb(192, bg));
                if (brus != null)
                {
                    // The shape is one pixel smaller than the item so the 1-pixel outline drawn
                    // over it stays inside the item's bounds.
                    GraphicsPath path = GetTopRoundedRectPath(new Rectangle(0, 0, menuItem.Width - 1, menuItem.Height - 1), 10);


                    g.FillPath(brus, path);
                    // The outline uses the same base color at alpha 192 (255 - 63).
                    g.DrawPath(new Pen(Color.FromArgb(255 - 63, bg), 1), path);
                }
                return;

            }
            if (stip is ToolStripDropDown)
            {//菜单项中的下拉菜单上的菜单项颜色

                g.SmoothingMode = SmoothingMode.HighQuality;
                // Horizontal gradient from the theme color at alpha 200 at the left to fully
                // transparent at the item's right edge. Unselected items are left unpainted, so
                // the drop-down background shows through.
                LinearGradientBrush brus = new LinearGradientBrush(new Point(0, 0), new Point(mItem.Width, 0),
                                Color.FromArgb(200, _color), Color.FromArgb(0, Color.White));
                if (mItem.Selected)
                {
                    var path = GetRoundedRectPath(new Rectangle(0, 0, mItem.Width, mItem.Height), 10);
                    g.FillPath(brus, path);
                }

                return;
            }
            base.OnRenderMenuItemBackground(e);
        }

        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {

            Graphics g = e.Graphics;
            LinearGradientBrush brus = new LinearGradientBrush(new Point(0, 0), new Point(e.Item.Width, 0),
                    _color, Color.FromArgb(0, _color));
            // A 1-pixel line at the item's vertical middle that starts 3 px in from the left and
            // fades from the theme color to transparent.
            g.FillRectangle(brus, new Rectangle(3, e.Item.Height / 2, e.Item.Width, 1));
        }
        /// <summary>
        /// Left empty so that no image-margin strip is drawn at the left of drop-downs.
        /// </summary>
        protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
        {
        }
    }
}
