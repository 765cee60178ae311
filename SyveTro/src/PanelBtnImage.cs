/*
 * Implements a user-painted WinForms button whose face colour follows the pointer and whose glyph
 * is drawn by a pluggable delegate. Two static factories build 32x32 or 47x45 instances, take
 * colours from UserColor.DspxToolLeft and attach the caller's MouseDown and Click handlers. The
 * mouse overrides record MouseState and repaint, and a click toggles the checked flag when
 * CheckedEnable is set. OnPaint fills the face, calls DrawImage with that face colour, then
 * centres Text along the bottom edge. Most glyph methods render into a transparent 30-pixel
 * bitmap, tint it by the enabled, Disable and checked state, cut details in the passed background
 * colour, and centre it above a 15-pixel caption band.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace SyveTro
{
	public class PanelBtnImage : UserControl
	{
		/// <summary>
		/// Any glyph method below fits this signature. g is the control's paint surface and back is
		/// the face colour OnPaint just filled. Glyphs paint "holes" in back, so they stay
		/// consistent with the hover and pressed colours.
		/// </summary>
		public delegate void EventDrawImage(System.Drawing.Graphics g, System.Drawing.Color back);

		/// <summary>
		/// Face colours for the None, Enter and Down pointer states, read by OnPaint. The factories
		/// copy them from the first entry of each DspxToolLeft array.
		/// </summary>
		public System.Drawing.Color None_Color;
		public System.Drawing.Color EnterColor;
		public System.Drawing.Color Down_Color;
		/// <summary>
		/// Inside this class it is written only by the enter, leave and down overrides, so after a
		/// press it stays Down until OnMouseLeave resets it to None.
		/// </summary>
		public MouseState MouseState;
		protected bool _Checked;

		/// <summary>
		/// When false, clicks leave _Checked unchanged. The flag can then change only through the
		/// Checked setter.
		/// </summary>
		public bool CheckedEnable;
		/// <summary>
		/// An application-level disable that is separate from Enabled. Wherever the code tests
		/// either one, the result is the same: BackColor face, grey glyph tint and no toggling.
		/// </summary>
		public bool Disable;
		/// <summary>
		/// Called by OnPaint after the face fill. When it is null, only the face and caption are
		/// drawn.
		/// </summary>
		public PanelBtnImage.EventDrawImage DrawImage;

		public bool Checked
		{
			get { return _Checked; }
			// Setting the value repaints at once, even if it has not changed, so code can change
			// the state and see it without a separate Refresh call.
			set
			{
				_Checked = value;
				Refresh();
			}
		}

		/// <summary>
		/// Builds a 32x32 button with no visible caption. txt goes into Name, not Text, and OnPaint
		/// draws a caption only when Text is non-empty. SetStyle is protected, but this static
		/// member of the same class may call it on the new instance.
		/// </summary>
		public static PanelBtnImage Square32(MouseEventHandler downer,EventHandler handler,string txt)
		{
			ColorDefault _DspxToolLeft = UserColor.DspxToolLeft;
		    var o = new PanelBtnImage();
			// Layout stays suspended while size, padding and font are set. ResumeLayout(false)
			// then returns without forcing a layout pass.
			o.SuspendLayout();
			o.Size = new Size(32,32);
			o.Margin = new Padding(0);
			o.Padding = new Padding(0);
			o.Font = new Font("Verdana",7);
			// UserPaint with AllPaintingInWmPaint routes all drawing through OnPaint, and
			// DoubleBuffer stops the fill-then-glyph sequence from flickering on each Refresh.
			o.SetStyle(ControlStyles.UserPaint,true);
			o.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			o.SetStyle(ControlStyles.AllPaintingInWmPaint , true);
			o.SetStyle(ControlStyles.DoubleBuffer, true);

            o.BackColor = Color.FromArgb(0xFC,0xFC,0xFC);
			o.ForeColor = Color.FromArgb(0x30,0x30,0x30);
            o.None_Color = _DspxToolLeft.None_[0];
            o.EnterColor = _DspxToolLeft.Enter[0];
            o.Down_Color = _DspxToolLeft.Down_[0];
            o.Checked = false;
			o.CheckedEnable = false;
			o.Name = txt;
			o.MouseDown += downer;
			o.Click += handler;
			o.ResumeLayout(false);
			return o;
		}
		/// <summary>
		/// Same setup as Square32, with two differences: the size is 47x45 and txt becomes Text.
		/// OnPaint draws it as a caption in the bottom band that the glyph methods keep free by
		/// centring within Height - 15.
		/// </summary>
		public static PanelBtnImage SquareC(MouseEventHandler downer,EventHandler handler,string txt)
		{
			ColorDefault _DspxToolLeft = UserColor.DspxToolLeft;
		    var o = new PanelBtnImage();
			o.SuspendLayout();
			o.Size = new Size(47,45);
			o.Margin = new Padding(0);
			o.Padding = new Padding(0);
			o.Font = new Font("Verdana",7);
			o.SetStyle(ControlStyles.UserPaint,true);
			o.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			o.SetStyle(ControlStyles.AllPaintingInWmPaint , true);
			o.SetStyle(ControlStyles.DoubleBuffer, true);

            o.BackColor = Color.FromArgb(0xFC,0xFC,0xFC);
			o.ForeColor = Color.FromArgb(0x30,0x30,0x30);
            o.None_Color = _DspxToolLeft.None_[0];
            o.EnterColor = _DspxToolLeft.Enter[0];
            o.Down_Color = _DspxToolLeft.Down_[0];
            o.Checked = false;
			o.CheckedEnable = false;
			o.Text = txt;
			o.MouseDown += downer;
			o.Click += handler;
			o.ResumeLayout(false);
			return o;
		}
		/// <summary>
		/// All three pointer overrides set the state before raising the base event, then call
		/// Refresh. Handlers and the repaint therefore both see the new state.
		/// </summary>
		protected override void OnMouseEnter(EventArgs e)
		{
			MouseState = MouseState.Enter;
			base.OnMouseEnter(e);
			Refresh();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			MouseState = MouseState.None;
			base.OnMouseLeave(e);
			Refresh();
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			MouseState = MouseState.Down;
			base.OnMouseDown(e);
			Refresh();
		}
		/// <summary>
		/// Toggles the private field, not the Checked property, so there is one repaint, after
		/// base.OnClick. Click handlers attached by the factories already read the new _Checked
		/// value.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			if (Enabled && !Disable && CheckedEnable) _Checked = !_Checked;
			base.OnClick(e);
			Refresh();
		}
		/// <summary>
		/// Applies the same toggle rule as OnClick and raises Click through base.OnClick, so a
		/// double click runs the Click handlers again.
		/// </summary>
		protected override void OnDoubleClick(EventArgs e)
		{
			if (Enabled && !Disable && CheckedEnable) _Checked = !_Checked;
			base.OnClick(e);
			Refresh();
		}
		/// <summary>
		/// Overlays a translucent dark tint on a chamfered outline of the client area. Alpha is 0
		/// at rest and 100 while Down. Enter or checked sets 50, and because that test comes last
		/// it wins even over Down. For a 32x32 client area the path runs (5,0)-(27,0),
		/// (32,5)-(32,27) and so on. GraphicsPath joins each line's end to the next line's start,
		/// which cuts every corner by 5 pixels.
		/// </summary>
		public void Icon(System.Drawing.Graphics g, System.Drawing.Color back)
		{
			System.Drawing.Color color = System.Drawing.Color.FromArgb(0, 0, 0, 0);
			if (MouseState == MouseState.Down) color = System.Drawing.Color.FromArgb(100, 50, 50, 50);
			if (MouseState == MouseState.Enter || _Checked) color = System.Drawing.Color.FromArgb(50, 50, 50, 50);
			System.Drawing.Rectangle clientRectangle = ClientRectangle;
			System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
			int num = 5;
			graphicsPath.AddLine(clientRectangle.X + num, clientRectangle.Y, clientRectangle.Right - num, clientRectangle.Y);
			graphicsPath.AddLine(clientRectangle.Right, clientRectangle.Y + num, clientRectangle.Right, clientRectangle.Bottom - num);
			graphicsPath.AddLine(clientRectangle.Right - num, clientRectangle.Bottom, clientRectangle.X + num, clientRectangle.Bottom);
			graphicsPath.AddLine(clientRectangle.X, clientRectangle.Bottom - num, clientRectangle.X, clientRectangle.Y + num);
            g.FillPath(new System.Drawing.SolidBrush(color), graphicsPath);
		}
		/// <summary>
		/// Draws a 3-pixel bar from (8,26) to (24,26) in fixed coordinates, which sit near the
		/// bottom of a 32x32 button. The grey is 0x4E when enabled and 0x96 otherwise.
		/// </summary>
		public void Min(System.Drawing.Graphics g, System.Drawing.Color back)
		{
			byte t = Enabled && !Disable ? (byte)0x4E : (byte)0x96;
			System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(t, t, t), 1f);
			pen.Width = 3f;
		    g.SmoothingMode = SmoothingMode.AntiAlias;
            g.DrawLine(pen, 8, 26, 24, 26);
		}
		/// <summary>
		/// The colour is fixed and does not react to Enabled or Disable. pen is the 3-pixel dark
		/// edge and pen2 the 1-pixel light outline.
		/// </summary>
		public void Max(System.Drawing.Graphics g, System.Drawing.Color back)
		{
			byte t = 0x4E;
			byte b = 0xC0;
			System.Drawing.Color color = System.Drawing.Color.FromArgb(t, t, t);
			System.Drawing.Color color2 = System.Drawing.Color.FromArgb(b, b, b);
			System.Drawing.Pen pen = new System.Drawing.Pen(color, 1f);
			System.Drawing.Pen pen2 = new System.Drawing.Pen(color2, 1f);
			// Checked form: one rounded rectangle spanning x 7..25 and y 9..23, with corner arcs
			// of diameter 4 (radius 2) joined by straight sides, plus a thick top edge.
			if (_Checked)
			{
				float num = 2f;
				float num2 = num + num;
				float num3 = 7f;
				float num4 = 25f;
				float num5 = 9f;
				float num6 = 23f;
				pen.Width = 3f;
				pen2.Width = 1f;
				System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
				graphicsPath.AddLine(num3 + num, num5, num4 - num, num5);
				graphicsPath.AddArc(num4 - num2, num5, num2, num2, 270f, 90f);
				graphicsPath.AddLine(num4, num5 + num, num4, num6 - num);
				graphicsPath.AddArc(num4 - num2, num6 - num2, num2, num2, 0f, 90f);
				graphicsPath.AddLine(num4 - num, num6, num3 + num, num6);
				graphicsPath.AddArc(num3, num6 - num2, num2, num2, 90f, 90f);
				graphicsPath.AddLine(num3, num6 - num, num3, num5 + num);
				graphicsPath.AddArc(num3, num5, num2, num2, 180f, 90f);
				g.DrawPath(pen2, graphicsPath);
				g.DrawLine(pen, num3, num5, num4 + 1f, num5);
				return;
			}
			// Unchecked form: two 16x12 rectangles, each with a thick top edge. The second is
			// shifted by (-6,+6), to (4,13), and filled with back first, so it covers the part of
			// the first rectangle it overlaps.
			pen.Width = 3f;
			System.Drawing.Rectangle rect = new System.Drawing.Rectangle(10, 7, 16, 12);
			g.DrawRectangle(pen2, rect);
			g.DrawLine(pen, rect.X, rect.Y + 1, rect.Right, rect.Y + 1);
			rect.X -= 6; rect.Y += 6;
			g.FillRectangle(new System.Drawing.SolidBrush(back), rect);
			g.DrawRectangle(pen2, rect);
			g.DrawLine(pen, rect.X, rect.Y + 1, rect.Right, rect.Y + 1);
		}
		public void Close(System.Drawing.Graphics g, System.Drawing.Color back)
		{
			byte t = Enabled && !Disable ? (byte)0x30 : (byte)0x96;
			System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(t, t, t), 1f);
			// Centres a cross with arms reaching 6 pixels from the middle. For 32x32, c = 16, so x
			// runs 10..22, and m = 16, so y runs 10..22.
			int c = Width / 2, l = c - 6, r = c + 6;
			int m = Height / 2, u = m - 6, d = m + 6;
			pen.Width = 3f;
		    g.SmoothingMode = SmoothingMode.AntiAlias;
            g.DrawLine(pen, l, u, r, d);
			g.DrawLine(pen, l, d, r, u);
		}
		/// <summary>
		/// Every glyph from here on picks grey 0x30 when usable and 0x96 otherwise, then replaces
		/// it with one fixed colour while _Checked is true, except RTA, which keeps grey.
		/// </summary>
		public void Amp(System.Drawing.Graphics g, System.Drawing.Color back)
		{
			byte t = Enabled && !Disable ? (byte)0x30 : (byte)0x96;
			System.Drawing.Color color = System.Drawing.Color.FromArgb(t, t, t);
			if (_Checked) color = System.Drawing.Color.FromArgb(0xc3, 0x1a, 0x00);
			System.Drawing.Pen pen = new System.Drawing.Pen(color, 1f);
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color);
			System.Drawing.Bitmap _map = new System.Drawing.Bitmap(30, 30);
			System.Drawing.Graphics m = System.Drawing.Graphics.FromImage(_map);
			m.Clear(System.Drawing.Color.Transparent);
			m.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			System.Drawing.Rectangle rc = new System.Drawing.Rectangle(2, 9, 26, 12);
			int hr = 8; int r = hr + hr;
			int cx = 18;
			int cy = 10;
			System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
			gp.AddArc(cx - hr, cy, r, r, 270, 90);
			gp.AddLine(24, 19, 18, 19);
			gp.AddLine(18, 19, 18, 10);
			// The region starts as the bar rectangle. XOR with the quarter-disc path removes the
			// quarter disc where they overlap and adds the part outside the bar. A second XOR
			// toggles a 2x2 square. Clipping to this region makes the fill and outline show the
			// bar with those cut-outs.
			System.Drawing.Region rg = new System.Drawing.Region(rc);
			rg.Xor(gp);
			rg.Xor(new System.Drawing.Rectangle(25, 10, 2, 2));
			m.Clip = rg;
			m.FillRectangle(brush, rc);
			m.DrawRectangle(pen, rc);

			// Centres the 30x30 bitmap horizontally and within Height - 15 vertically, leaving the
			// bottom 15 pixels for the caption. For SquareC (47x45): x = (47-30)/2 = 8 and y =
			// (45-15-30)/2 = 0.
			System.Drawing.Rectangle rcc = new System.Drawing.Rectangle((Width - _map.Width) / 2, (Height - 15 - _map.Height) / 2, _map.Width, _map.Height);
			g.DrawImage(_map, rcc);
		}
		public void P1(System.Drawing.Graphics g, System.Drawing.Color back)
		{
			byte t = Enabled && !Disable ? (byte)0x30 : (byte)0x96;
			System.Drawing.Color color = System.Drawing.Color.FromArgb(t, t, t);
			if (_Checked) color = System.Drawing.Color.FromArgb(0xc3, 0x1a, 0x00);
			System.Drawing.Pen pen = new System.Drawing.Pen(color, 1f);
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color);
			System.Drawing.Bitmap _map = new System.Drawing.Bitmap(30, 30);
			System.Drawing.Graphics m = System.Drawing.Graphics.FromImage(_map);
			m.Clear(System.Drawing.Color.Transparent);
			m.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			System.Drawing.Rectangle rc = new System.Drawing.Rectangle(2, 9, 26, 12);
			m.FillRectangle(brush, rc);
			m.DrawRectangle(pen, rc);
			// Same bar as Amp, but here the quarter disc is painted over it in back, not clipped
			// out. The cut-out shows the face colour rather than transparency.
			brush.Color = back; pen.Color = back;
			System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
			int hr = 8; int r = hr + hr;
			int cx = 18; int xr = cx + hr;
			int cy = 11; int yr = cy + hr;
			gp.AddArc(cx - hr, cy, r, r, 270, 90);
			gp.AddLine(xr, yr, cx, yr);
			gp.AddLine(cx, yr, cx, cy);
			m.FillPath(brush, gp);
			m.DrawPath(pen, gp);
			m.DrawRectangle(pen, new System.Drawing.Rectangle(26, 10, 1, 1));
			// The letter is drawn with brush, which now holds back, so it appears as a gap in the
			// bar.
			m.DrawString("P", new System.Drawing.Font("Cordia New", 16, FontStyle.Bold), brush, 0, 3);
			System.Drawing.Rectangle rcc = new System.Drawing.Rectangle((Width - _map.Width) / 2, (Height - 15 - _map.Height) / 2, _map.Width, _map.Height);
			g.DrawImage(_map, rcc);
		}
		/// <summary>
		/// Builds a narrower 22-pixel bar with the same back-coloured quarter cut-out. Two
		/// back-coloured lines run one pixel outside its top and left edges, so each stacked copy
		/// gets a visible border against the one beneath.
		/// </summary>
		public void Group(System.Drawing.Graphics g, System.Drawing.Color back)
		{
			byte t = Enabled && !Disable ? (byte)0x30 : (byte)0x96;
			System.Drawing.Color color = System.Drawing.Color.FromArgb(t, t, t);
			if (_Checked) color = System.Drawing.Color.FromArgb(0xc3, 0x1a, 0x00);
			System.Drawing.Pen pen = new System.Drawing.Pen(color, 1f);
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color);
			System.Drawing.Bitmap _map = new System.Drawing.Bitmap(30, 30);
			System.Drawing.Graphics m = System.Drawing.Graphics.FromImage(_map);
			m.Clear(System.Drawing.Color.Transparent);
			m.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			System.Drawing.Rectangle rc = new System.Drawing.Rectangle(2, 9, 22, 12);
			m.FillRectangle(brush, rc);
			m.DrawRectangle(pen, rc);
			brush.Color = back; pen.Color = back;
			System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
			int hr = 8; int r = hr + hr;
			int cx = 14; int xr = cx + hr;
			int cy = 11; int yr = cy + hr;
			gp.AddArc(cx - hr, cy, r, r, 270, 90);
			gp.AddLine(xr, yr, cx, yr);
			gp.AddLine(cx, yr, cx, cy);
			m.FillPath(brush, gp);
			m.DrawPath(pen, gp);
			m.DrawRectangle(pen, new System.Drawing.Rectangle(22, 10, 1, 1));
			m.DrawLine(pen, rc.X - 1, rc.Y - 1, rc.X - 1, rc.Bottom);
			m.DrawLine(pen, rc.X - 1, rc.Y - 1, rc.Right, rc.Y - 1);
			// Three copies are stamped at offsets -3, 0 and +3 on both axes around the usual
			// centre. Each later copy covers the earlier one, and its back-coloured border
			// separates them.
			int x = (Width - _map.Width) / 2 - 3;
			int y = (Height - 15 - _map.Height) / 2 - 3;
			g.DrawImage(_map, new System.Drawing.Rectangle(x, y, _map.Width, _map.Height));
			g.DrawImage(_map, new System.Drawing.Rectangle(x + 3, y + 3, _map.Width, _map.Height));
			g.DrawImage(_map, new System.Drawing.Rectangle(x + 6, y + 6, _map.Width, _map.Height));
		}
		/// <summary>
		/// Outer shape: a 270-degree arc of radius 7 around (15,13), starting at 135 degrees. Two
		/// lines meet at the point (15,26) and close a tapered bottom. An inner disc of radius 4 in
		/// back is painted on top to make the hole.
		/// </summary>
		public void Loc(System.Drawing.Graphics g, System.Drawing.Color back)
		{
			byte t = Enabled && !Disable ? (byte)0x30 : (byte)0x96;
			System.Drawing.Color color = System.Drawing.Color.FromArgb(t, t, t);
			if (_Checked) color = System.Drawing.Color.FromArgb(0xc3, 0x1a, 0x00);
			System.Drawing.Pen pen = new System.Drawing.Pen(color, 1f);
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color);
			System.Drawing.Bitmap _map = new System.Drawing.Bitmap(30, 30);
			System.Drawing.Graphics m = System.Drawing.Graphics.FromImage(_map);
			m.Clear(System.Drawing.Color.Transparent);
			m.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			int hrX = 7; int hrY = 7;
			int cx = 15; int xr = cx;
			int cy = 13; int yr = cy + 13;
			System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
			gp.AddArc(cx - hrX, cy - hrY, hrX + hrX, hrY + hrY, 135, 270);
			gp.AddLine(cx + hrX, cy + 2, xr, yr);
			gp.AddLine(xr, yr, cx - hrX, cy + 2);
			m.FillPath(brush, gp);
			hrX = 4; hrY = 4;
			brush.Color = back;
			// Reset clears the outer figure so that only the inner circle is filled in the second
			// FillPath.
			gp.Reset();
			gp.AddArc(cx - hrX, cy - hrY, hrX + hrX, hrY + hrY, 0, 360);
			m.FillPath(brush, gp);

			System.Drawing.Rectangle rc = new System.Drawing.Rectangle((Width - _map.Width) / 2, (Height - 15 - _map.Height) / 2, _map.Width, _map.Height);
			g.DrawImage(_map, rc);
		}
		/// <summary>
		/// Draws a small 8x8 cross at the top left, then a five-point sheet with a clipped
		/// top-right corner at x 13..28 and y 9..27.
		/// </summary>
		public void Delete(System.Drawing.Graphics g, System.Drawing.Color back)
		{
			byte t = Enabled && !Disable ? (byte)0x30 : (byte)0x96;
			System.Drawing.Color color = System.Drawing.Color.FromArgb(t, t, t);
			if (_Checked) color = System.Drawing.Color.FromArgb(0xc3, 0x1a, 0x00);
			System.Drawing.Pen pen = new System.Drawing.Pen(color, 1f);
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color);
			System.Drawing.Bitmap _map = new System.Drawing.Bitmap(30, 30);
			System.Drawing.Graphics m = System.Drawing.Graphics.FromImage(_map);
			m.Clear(System.Drawing.Color.Transparent);
			m.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			int l, r, u, d;
			l = 3; r = l + 8;
			u = 6; d = u + 8;
			pen.Width = 2f;
			m.DrawLine(pen, l, u, r, d);
			m.DrawLine(pen, l, d, r, u);
			l = 13; r = l + 15;
			u = 9; d = u + 18;
			System.Drawing.Point[] ps = new Point[] { new Point(l, u), new Point(r - 4, u), new Point(r, u + 4), new Point(r, d), new Point(l, d) };
			m.FillPolygon(brush, ps);
			m.DrawPolygon(pen, ps);
			// Moves the coordinates to the clipped corner: l = 28-5 = 23, r = 26, u = 11, d = 15.
			// The two back-coloured 1-pixel lines then draw the fold as an L from (23,11) down to
			// (23,15) and across to (26,15).
			l = r - 5; r -= 2; u += 2; d = u + 4;
			pen.Color = back;
			pen.Width = 1f;
			m.DrawLine(pen, l, u, l, d);
			m.DrawLine(pen, l, d, r, d);
			System.Drawing.Rectangle rc = new System.Drawing.Rectangle((Width - _map.Width) / 2, (Height - 15 - _map.Height) / 2, _map.Width, _map.Height);
			g.DrawImage(_map, rc);
		}
		/// <summary>
		/// Same clipped-corner sheet at y 6..24, with a back-coloured border one pixel outside its
		/// top and left edges. Of the two copies, the second lands at (+9,+8) and the border
		/// separates it from the first. The x base is shifted by -9 to keep the pair roughly
		/// centred.
		/// </summary>
		public void Copy(System.Drawing.Graphics g, System.Drawing.Color back)
		{
			byte t = Enabled && !Disable ? (byte)0x30 : (byte)0x96;
			System.Drawing.Color color = System.Drawing.Color.FromArgb(t, t, t);
			if (_Checked) color = System.Drawing.Color.FromArgb(0xc3, 0x1a, 0x00);
			System.Drawing.Pen pen = new System.Drawing.Pen(color, 1f);
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color);
			System.Drawing.Bitmap _map = new System.Drawing.Bitmap(30, 30);
			System.Drawing.Graphics m = System.Drawing.Graphics.FromImage(_map);
			m.Clear(System.Drawing.Color.Transparent);
			m.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			int l, r, u, d;
			l = 13; r = l + 15;
			u = 6; d = u + 18;
			System.Drawing.Point[] ps = new Point[] { new Point(l, u), new Point(r - 4, u), new Point(r, u + 4), new Point(r, d), new Point(l, d) };
			m.FillPolygon(brush, ps);
			m.DrawPolygon(pen, ps);
			pen.Color = back;
			pen.Width = 1f;
			m.DrawLine(pen, l - 1, u - 1, r, u - 1);
			m.DrawLine(pen, l - 1, u - 1, l - 1, d);
			l = r - 5; r -= 2; u += 2; d = u + 4;
			m.DrawLine(pen, l, u, l, d);
			m.DrawLine(pen, l, d, r, d);
			int x = (Width - _map.Width) / 2 - 9;
			int y = (Height - 15 - _map.Height) / 2 - 3;
			g.DrawImage(_map, x, y, _map.Width, _map.Height);
			g.DrawImage(_map, x + 9, y + 8, _map.Width, _map.Height);
		}
		/// <summary>
		/// Smoothing is still off when the square outline and the two short top lines are drawn, so
		/// they render without anti-aliasing. It is switched on only before the sheet polygon.
		/// </summary>
		public void Paste(System.Drawing.Graphics g, System.Drawing.Color back)
		{
			byte t = Enabled && !Disable ? (byte)0x30 : (byte)0x96;
			System.Drawing.Color color = System.Drawing.Color.FromArgb(t, t, t);
			if (_Checked) color = System.Drawing.Color.FromArgb(0xc3, 0x1a, 0x00);
			System.Drawing.Pen pen = new System.Drawing.Pen(color, 1f);
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color);
			System.Drawing.Bitmap _map = new System.Drawing.Bitmap(30, 30);
			System.Drawing.Graphics m = System.Drawing.Graphics.FromImage(_map);
			m.Clear(System.Drawing.Color.Transparent);

			pen.Width = 2f;
			int l, r, u, d;
			l = 5; r = l + 16;
			u = 3; d = u + 16;
			// A 16x16 outline at (5,3). The lines above it run 10..16 at y=1 and 12..14 at y=0,
			// forming a stepped tab on its top edge.
			m.DrawRectangle(pen, l, u, 16, 16);
			pen.Width = 1f;
			m.DrawLine(pen, l + 5, u - 2, r - 5, u - 2);
			m.DrawLine(pen, l + 7, u - 3, r - 7, u - 3);
			pen.Width = 1f;
			l = 13; r = l + 15;
			u = 6; d = u + 18;
			System.Drawing.Point[] ps = new Point[] { new Point(l, u), new Point(r - 4, u), new Point(r, u + 4), new Point(r, d), new Point(l, d) };
			m.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			m.FillPolygon(brush, ps);
			m.DrawPolygon(pen, ps);
			pen.Color = back;
			pen.Width = 1f;
			m.DrawLine(pen, l - 1, u - 1, r, u - 1);
			m.DrawLine(pen, l - 1, u - 1, l - 1, d);
			l = r - 5; r -= 2; u += 2; d = u + 4;
			m.DrawLine(pen, l, u, l, d);
			m.DrawLine(pen, l, d, r, d);
			// Shifted 5 pixels below the usual centre. The tab above starts at y=0 inside the
			// bitmap and extends the figure upward.
			int x = (Width - _map.Width) / 2;
			int y = (Height - 15 - _map.Height) / 2 + 5;
			g.DrawImage(_map, x, y, _map.Width, _map.Height);
		}
		/// <summary>
		/// Two 16x16 outlines at (3,3) and (7,7). The second is filled with back first so it hides
		/// the overlapped edges of the first. A clipped-corner sheet at x 12..27 and y 10..28 with
		/// its own back-coloured border is laid over both.
		/// </summary>
		public void Select(System.Drawing.Graphics g, System.Drawing.Color back)
		{
			byte t = Enabled && !Disable ? (byte)0x30 : (byte)0x96;
			System.Drawing.Color color = System.Drawing.Color.FromArgb(t, t, t);
			if (_Checked) color = System.Drawing.Color.FromArgb(0xc3, 0x1a, 0x00);
			System.Drawing.Pen pen = new System.Drawing.Pen(color, 1f);
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color);
			System.Drawing.SolidBrush backBrush = new System.Drawing.SolidBrush(back);
			System.Drawing.Bitmap _map = new System.Drawing.Bitmap(30, 30);
			System.Drawing.Graphics m = System.Drawing.Graphics.FromImage(_map);
			m.Clear(System.Drawing.Color.Transparent);

			pen.Width = 2f;
			int l, r, u, d;
			l = 3; r = l + 4;
			u = 3; d = u + 4;
			m.DrawRectangle(pen, l, u, 16, 16);
			m.FillRectangle(backBrush, r, d, 16, 16);
			m.DrawRectangle(pen, r, d, 16, 16);
			pen.Width = 1f;
			l = 12; r = l + 15;
			u = 10; d = u + 18;
			System.Drawing.Point[] ps = new Point[] { new Point(l, u), new Point(r - 4, u), new Point(r, u + 4), new Point(r, d), new Point(l, d) };
			m.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			m.FillPolygon(brush, ps);
			m.DrawPolygon(pen, ps);
			pen.Color = back;
			pen.Width = 1f;
			m.DrawLine(pen, l - 1, u - 1, r, u - 1);
			m.DrawLine(pen, l - 1, u - 1, l - 1, d);
			l = r - 5; r -= 2; u += 2; d = u + 4;
			m.DrawLine(pen, l, u, l, d);
			m.DrawLine(pen, l, d, r, d);
			int x = (Width - _map.Width) / 2;
			int y = (Height - 15 - _map.Height) / 2 + 5;
			g.DrawImage(_map, x, y, _map.Width, _map.Height);
		}
		public void Identify(System.Drawing.Graphics g, System.Drawing.Color back)
		{
			byte t = Enabled && !Disable ? (byte)0x30 : (byte)0x96;
			System.Drawing.Color color = System.Drawing.Color.FromArgb(t, t, t);
			if (_Checked) color = System.Drawing.Color.FromArgb(0xc3, 0x1a, 0x00);
			System.Drawing.Pen pen = new System.Drawing.Pen(color, 1f);
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color);
			System.Drawing.Bitmap _map = new System.Drawing.Bitmap(30, 30);
			System.Drawing.Graphics m = System.Drawing.Graphics.FromImage(_map);
			m.Clear(System.Drawing.Color.Transparent);
			m.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			// Star centred at (14,15) with outer radius 13, so its top tip sits at y = 2 and the
			// points stay inside the 30x30 bitmap.
			PointF[] points = CalculateStarPoints(new Point(14, 15), 13);
			m.FillPolygon(brush, points);
			m.DrawPolygon(pen, points);
			System.Drawing.Rectangle rc = new System.Drawing.Rectangle((Width - _map.Width) / 2, (Height - 15 - _map.Height) / 2, _map.Width, _map.Height);
			g.DrawImage(_map, rc);
		}
		/// <summary>
		/// Returns 10 vertices spaced 36 degrees (PI*0.2) apart, starting at -90 degrees, which is
		/// straight up because y grows downward. Even indices lie on radius and odd ones on
		/// 0.45*radius. For centre (14,15) and radius 13: i=0 gives (14,2). i=1 is at -54 degrees
		/// with inner radius 5.85, giving about (17.44,10.27).
		/// </summary>
		private PointF[] CalculateStarPoints(Point center, int radius)
		{
			double angle = Math.PI * 0.2;

			PointF[] starPoints = new PointF[10];
			for (int i = 0; i < 10; i++)
			{
				double theta = -Math.PI / 2 + i * angle;
				float pointX = (float)(center.X + (i % 2 == 0 ? radius : radius * 0.45) * Math.Cos(theta));
				float pointY = (float)(center.Y + (i % 2 == 0 ? radius : radius * 0.45) * Math.Sin(theta));
				starPoints[i] = new PointF(pointX, pointY);
			}

			return starPoints;
		}
		public void Lock(System.Drawing.Graphics g, System.Drawing.Color back)
		{
			byte t = Enabled && !Disable ? (byte)0x30 : (byte)0x96;
			System.Drawing.Color color = System.Drawing.Color.FromArgb(t, t, t);
			if (_Checked) color = System.Drawing.Color.FromArgb(0xc3, 0x1a, 0x00);
			System.Drawing.Pen pen = new System.Drawing.Pen(color, 2f);
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color);
			System.Drawing.Bitmap _map = new System.Drawing.Bitmap(30, 30);
			System.Drawing.Graphics m = System.Drawing.Graphics.FromImage(_map);
			m.Clear(System.Drawing.Color.Transparent);
			System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
			// The upper path is a 180-degree arc of radius 4 centred at (15,7), with straight legs
			// down to y = 13. It is stroked with the 2-pixel pen.
			int cx = 15; int cy = 7; int r = 4; int d = r + r;
			gp.AddLine(cx - r, cy + r + 2, cx - r, cy);
			gp.AddArc(cx - r, cy - r, d, d, 180, 180);
			gp.AddLine(cx + r, cy, cx + r, cy + r + 2);
			m.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			m.DrawPath(pen, gp);

			r = 8; d = r + r;
			// Anti-aliasing is turned off so the filled block gets hard edges. The block spans x
			// 7..23 (width 17) and y 13..28.
			m.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
			m.FillRectangle(brush, new System.Drawing.Rectangle(cx - r, cy + r - 2, d + 1, d));
			pen.Color = back;
			pen.Width = 3f;
			// cy becomes 7 + 8 + 4 = 19. A small ring of radius 2 at (15,19) and a 3-pixel stem
			// down to y = 27 are drawn in back, cut into the block.
			cy += r + 4;
			r = 2; d = 4;
			m.DrawArc(pen, cx - r, cy - r, d, d, 0, 360);
			m.DrawLine(pen, cx, cy, cx, cy + 8);

			System.Drawing.Rectangle rc = new System.Drawing.Rectangle((Width - _map.Width) / 2, (Height - 15 - _map.Height) / 2, _map.Width, _map.Height);
			g.DrawImage(_map, rc);
		}

		public void Stsndby(System.Drawing.Graphics g, System.Drawing.Color back)
		{
			byte t = Enabled && !Disable ? (byte)0x30 : (byte)0x96;
			System.Drawing.Color color = System.Drawing.Color.FromArgb(t, t, t);
			if (_Checked) color = System.Drawing.Color.FromArgb(0xc3, 0x1a, 0x00);
			System.Drawing.Pen pen = new System.Drawing.Pen(color, 1f);
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color);
			System.Drawing.Bitmap _map = new System.Drawing.Bitmap(30, 30);
			System.Drawing.Graphics img = System.Drawing.Graphics.FromImage(_map);
			img.Clear(System.Drawing.Color.Transparent);
			img.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			int cx, cy, r, d;
			System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
			// Two arcs are added to one path. GraphicsPath links the end of the first arc to the
			// start of the second with a straight segment, and FillPath closes the figure. The
			// outline afterwards is a full circle of radius 11 at (15,15), the second arc's
			// circle.
			cx = 18; cy = 12; r = 10; d = r + r;
			gp.AddArc(cx - r, cy - r, d, d, 35, 200);
			cx = 15; cy = 15; r = 11; d = r + r;
			gp.AddArc(cx - r, cy - r, d, d, 280, 70);
			img.FillPath(brush, gp);
			pen.Width = 2f;
			img.DrawArc(pen, cx - r, cy - r, d, d, 0, 360);
			System.Drawing.Rectangle rc = new System.Drawing.Rectangle((Width - _map.Width) / 2, (Height - 15 - _map.Height) / 2, _map.Width, _map.Height);
			g.DrawImage(_map, rc);
		}
		public void RTA(System.Drawing.Graphics g, System.Drawing.Color back)
		{
			byte t = Enabled && !Disable ? (byte)0x30 : (byte)0x96;
			// The (byte) cast keeps only the low 8 bits. Enabled: 0x30 * 3 = 144. Disabled: 0x96 *
			// 3 = 450, which wraps to 194.
			byte o = (byte)(t + t + t);
			System.Drawing.Color color = System.Drawing.Color.FromArgb(t, t, t);
			System.Drawing.Color color2 = System.Drawing.Color.FromArgb(o, o, o);
			System.Drawing.Pen pen = new System.Drawing.Pen(color, 2f);
			System.Drawing.Pen pen2 = new System.Drawing.Pen(color2, 2f);
			System.Drawing.Bitmap _map = new System.Drawing.Bitmap(32, 30);
			System.Drawing.Graphics m = System.Drawing.Graphics.FromImage(_map);
			m.Clear(System.Drawing.Color.Transparent);
			// Eight pairs of vertical 2-pixel bars rise from y = 29 to each ys height. A lighter
			// bar sits at i*4 and a darker one at i*4+2, so the last dark bar ends at x = 30.
			int[] ys = new int[8] { 16, 12, 7, 9, 12, 15, 18, 22 };
			for (int i = 0; i < ys.Length; i++)
			{
				m.DrawLine(pen2, i * 4, ys[i], i * 4, 29);
				m.DrawLine(pen, i * 4 + 2, ys[i], i * 4 + 2, 29);
			}
			// The bitmap is 32 pixels wide but is drawn into a 30x30 rectangle, so DrawImage
			// scales it horizontally to fit.
			System.Drawing.Rectangle rc = new System.Drawing.Rectangle((Width - 30) / 2, (Height - 15 - 30) / 2, 30, 30);
			g.DrawImage(_map, rc);
		}
		public void M1(System.Drawing.Graphics g, System.Drawing.Color back)
		{
			byte t = Enabled && !Disable ? (byte)0x30 : (byte)0x96;
			System.Drawing.Color color = System.Drawing.Color.FromArgb(t, t, t);
			if (_Checked) color = System.Drawing.Color.FromArgb(0xc3, 0x1a, 0x00);
			System.Drawing.Pen pen = new System.Drawing.Pen(color, 1f);
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color);
			System.Drawing.Bitmap _map = new System.Drawing.Bitmap(30, 30);
			System.Drawing.Graphics m = System.Drawing.Graphics.FromImage(_map);
			m.Clear(System.Drawing.Color.Transparent);
			m.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			// Fills a single quadrilateral: a 5-pixel top edge from (2,11) to (7,11), widening to
			// a vertical right edge from (14,5) to (14,24).
			System.Drawing.Point[] ps = new System.Drawing.Point[] { new System.Drawing.Point(2, 11), new System.Drawing.Point(7, 11), new System.Drawing.Point(14, 5), new System.Drawing.Point(14, 24) };
			m.FillPolygon(brush, ps);

			System.Drawing.Rectangle rc = new System.Drawing.Rectangle((Width - _map.Width) / 2, (Height - 15 - _map.Height) / 2, _map.Width, _map.Height);
			g.DrawImage(_map, rc);
		}
		public void Autoclimate(System.Drawing.Graphics g, System.Drawing.Color back)
		{
			byte t = Enabled && !Disable ? (byte)0x30 : (byte)0x96;
			System.Drawing.Color color = System.Drawing.Color.FromArgb(t, t, t);
			if (_Checked) color = System.Drawing.Color.FromArgb(0xc3, 0x1a, 0x00);
			System.Drawing.Pen pen = new System.Drawing.Pen(color, 1f);
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color);
			System.Drawing.Bitmap _map = new System.Drawing.Bitmap(30, 30);
			System.Drawing.Graphics m = System.Drawing.Graphics.FromImage(_map);
			m.Clear(System.Drawing.Color.Transparent);
			m.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			System.Drawing.Point[] ps = new System.Drawing.Point[] { new System.Drawing.Point(2, 11), new System.Drawing.Point(7, 11), new System.Drawing.Point(14, 5), new System.Drawing.Point(14, 24) };
			m.FillPolygon(brush, ps);

			System.Drawing.Rectangle rc = new System.Drawing.Rectangle((Width - _map.Width) / 2, (Height - 15 - _map.Height) / 2, _map.Width, _map.Height);
			g.DrawImage(_map, rc);
		}
		public void Info(System.Drawing.Graphics g, System.Drawing.Color back)
		{
			byte t = Enabled && !Disable ? (byte)0x30 : (byte)0x96;
			System.Drawing.Color color = System.Drawing.Color.FromArgb(t, t, t);
			if (_Checked) color = System.Drawing.Color.FromArgb(0xc3, 0x1a, 0x00);
			System.Drawing.Pen pen = new System.Drawing.Pen(color, 1f);
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color);
			System.Drawing.SolidBrush backBrush = new System.Drawing.SolidBrush(back);
			System.Drawing.Bitmap _map = new System.Drawing.Bitmap(30, 30);
			System.Drawing.Graphics m = System.Drawing.Graphics.FromImage(_map);
			m.Clear(System.Drawing.Color.Transparent);
			// Fills a 23x23 square at (3,3) in the tint colour. The glyph letter is drawn in back
			// on top of it, so it shows through in the face colour.
			m.FillRectangle(brush, 3, 3, 23, 23);
			pen.Color = back; pen.Width = 2f;
			m.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			m.DrawString("i", new System.Drawing.Font("Constantia", 15, FontStyle.Bold | FontStyle.Italic), backBrush, 8, 3);

			System.Drawing.Rectangle rc = new System.Drawing.Rectangle((Width - _map.Width) / 2, (Height - 15 - _map.Height) / 2, _map.Width, _map.Height);
			g.DrawImage(_map, rc);
		}
		public void Speaker(System.Drawing.Graphics g, System.Drawing.Color back)
		{
			byte t = Enabled && !Disable ? (byte)0x30 : (byte)0x96;
			System.Drawing.Color color = System.Drawing.Color.FromArgb(t, t, t);
			if (_Checked) color = System.Drawing.Color.FromArgb(0xc3, 0x1a, 0x00);
			System.Drawing.Pen pen = new System.Drawing.Pen(color, 1f);
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color);
			System.Drawing.Bitmap _map = new System.Drawing.Bitmap(30, 30);
			System.Drawing.Graphics m = System.Drawing.Graphics.FromImage(_map);
			m.Clear(System.Drawing.Color.Transparent);
			m.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			// The six points form a base block from x 2..7 and y 11..18, flaring to a right edge
			// at x = 14 running from y 5 to 24.
			System.Drawing.Point[] ps = new Point[] { new Point(2, 11), new Point(7, 11), new Point(14, 5), new Point(14, 24), new Point(7, 18), new Point(2, 18) };
			m.FillPolygon(brush, ps);
			// Checked: a 3-pixel 10x10 cross from (17,10) to (27,20). Unchecked: two 100-degree
			// arcs from 310 to 50 degrees, radii 9 and 13, both centred at (12,15) and opening to
			// the right of the shape.
			if (_Checked)
			{
				pen.Width = 3f;
				int x = 17;
				int x2 = x + 10;
				int y = 10;
				int y2 = y + 10;
				m.DrawLine(pen, x, y, x2, y2);
				m.DrawLine(pen, x, y2, x2, y);
			}
			else
			{
				pen.Width = 2f;
				int r, d;
				r = 9; d = r + r;
				m.DrawArc(pen, 15 - r - 3, 15 - r, d, d, 310, 100);
				r = 13; d = r + r;
				m.DrawArc(pen, 15 - r - 3, 15 - r, d, d, 310, 100);
			}
			System.Drawing.Rectangle rc = new System.Drawing.Rectangle((Width - _map.Width) / 2, (Height - 15 - _map.Height) / 2, _map.Width, _map.Height);
			g.DrawImage(_map, rc);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			System.Drawing.Graphics g = e.Graphics;
			// x uses Width - 1 so that the caption's centring in this inner width puts it one
			// pixel further left. The added +1 below shifts it back.
			int x = this.ClientRectangle.Width - 1, y = this.ClientRectangle.Height;
			System.Drawing.Color col = BackColor;
			// Picks the face colour from MouseState. Disabled in either sense overrides the
			// pointer colour with BackColor.
			if (MouseState == MouseState.None) col = None_Color;
			if (MouseState == MouseState.Enter) col = EnterColor;
			if (MouseState == MouseState.Down) col = Down_Color;
			if (!Enabled || Disable) col = BackColor;
			// With a BackgroundImage, the base class paints it and col is not filled. Without one,
			// only the invalidated clip area is filled with col.
			if (this.BackgroundImage != null)
			{
				base.OnPaint(e);
			}
			else
			{
				g.FillRectangle(new System.Drawing.SolidBrush(col), e.ClipRectangle);
			}
			// col is passed on so that glyph methods can paint cut-outs in exactly the face colour
			// just used.
			if (DrawImage != null) DrawImage(g, col);
			if (!string.IsNullOrEmpty(this.Text))
			{
				byte t = Enabled && !Disable ? (byte)0x30 : (byte)0x96;
				System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(t, t, t));
				System.Drawing.SizeF siz = g.MeasureString(this.Text, this.Font);

				// Centres the caption horizontally and puts its bottom 2 pixels above the
				// control's bottom edge. For Width 47 and a 20-pixel-wide string, x = (46-20)/2 +
				// 1 = 14.
				System.Drawing.PointF pf = new System.Drawing.PointF((float)((x - siz.Width) / 2.0) + 1, this.Height - 2 - siz.Height);
				g.DrawString(this.Text, this.Font, brush, pf);
			}
		}
	}
}
