/*
 * Base control for plots. It keeps Boxer, the control's own bounds, and Curve, the plot rectangle
 * inset by margins, together with ranges for the left Y, right Y and X axes, label units and
 * display flags. Setters for ranges and YStep set ReLine so a subclass rebuilds its cached grid on
 * its next redraw; the auto-properties do not. Set moves and resizes the control and recomputes
 * both rectangles.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SyveTro
{
	/// <summary>
	/// PictureBoxOscope 的摘要说明。
	/// </summary>
	public class PictureBoxOscope : PictureBox
	{
		/// <summary>
		/// backImage is the composite a subclass shows as BackgroundImage; lineImage caches the
		/// grid it clones from.
		/// </summary>
		protected Bitmap backImage=null;
		protected Bitmap lineImage=null;
		/// <summary>
		/// TextWidth is the left margin reserved for labels when YLEn is set; TextHeigh is the
		/// bottom margin reserved for X labels.
		/// </summary>
		protected readonly int TextWidth=55;
		protected readonly int TextHeigh=15;

		protected bool ReLine=false;

		protected Rectangle boxer=new Rectangle();
		protected Rectangle curve=new Rectangle();
		public Rectangle Boxer{get{return boxer;}}
		public Rectangle Curve{get{return curve;}}

		private System.ComponentModel.IContainer components;

		protected float ylMin;
		/// <summary>Y左最小值</summary>
		public float YLMin{get{return ylMin;} set{ylMin=value;ReLine=true;}}
		protected float ylMax;
		/// <summary>Y左最大值</summary>
		public float YLMax{get{return ylMax;} set{ylMax=value;ReLine=true;}}
		protected float yrMin;
		/// <summary>Y右最小值</summary>
		public float YRMin{get{return yrMin;} set{yrMin=value;ReLine=true;}}
		protected float yrMax;
		/// <summary>Y右最大值</summary>
		public float YRMax{get{return yrMax;} set{yrMax=value;ReLine=true;}}
		protected float axisMin;
		/// <summary>X轴最小值</summary>
		public float AxisMin{get{return axisMin;} set{axisMin=value;ReLine=true;}}
		protected float axisMax;
		/// <summary>X轴最大值</summary>
		public float AxisMax{get{return axisMax;} set{axisMax=value;ReLine=true;}}
		/// <summary>
		/// Y左位置的单位
		/// </summary>
		public string YLUnit{get; set;}
		/// <summary>
		/// Y右位置的单位
		/// </summary>
		public string YRUnit{get; set;}

		/// <summary>
		/// 是否显示左侧Y轴文字
		/// </summary>
		public bool YLEn{get; set;}

		/// <summary>
		/// 是否显示右侧Y轴文字
		/// </summary>
		public bool YREn{get; set;}
		
		/// <summary>
		/// 是否显示X轴文字
		/// </summary>
		public bool XEn{get; set;}

		public string AxisUnit{get; set;}
		public float AxisAv{get; set;}

		protected float yStep;
		/// <summary>Y轴刻度间隔</summary>
		public float YStep{get{return yStep;} set{yStep=value;ReLine=true;}}
		public bool Boder{get; set;}

		public PictureBoxOscope()
		{
			InitializeComponent();

			// YLEn is still false here, so the default left margin is 5.
			Set(this.Location, this.Size);
		}
		/// <summary>
		/// The right margin mirrors the left one. Example: 400x200 with YLEn set gives Curve at
		/// (60,10) with size 280x165 (200-20-15).
		/// </summary>
		public void Set(Point org,Size siz)
		{
			this.Location=org;
			this.Size=siz;
			boxer=new Rectangle(org,siz);
			curve=new Rectangle();
			curve.Location=new Point(this.YLEn? this.TextWidth+5 : 5,10);
			curve.Size=new Size(siz.Width-(Curve.X<<1),
				siz.Height-(Curve.Y<<1)-this.TextHeigh);
		}

		/// <summary>
		/// LeftUp supplies the left/top margins and RightDown the right/bottom ones. Example:
		/// 400x200, LeftUp 50x10, RightDown 40x25 gives Curve (50,10,310,165).
		/// </summary>
		public void Set(Point org,Size siz, Size LeftUp, Size RightDown)
		{
			this.Location=org;
			this.Size=siz;
			boxer=new Rectangle(org,siz);
			curve=new Rectangle();
			curve.Location=new Point(LeftUp.Width, LeftUp.Height);
			curve.Size=new Size(siz.Width-LeftUp.Width-RightDown.Width,
				siz.Height-LeftUp.Height-RightDown.Height);
		}
		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
