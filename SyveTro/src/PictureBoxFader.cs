/*
 * Draws a vertical slider (fader) on a PictureBox. A thumb bitmap sits at a Y position mapped
 * linearly from Value, with Max at the top and Min at the bottom. ChangeSub lays everything out
 * from the control's size relative to MinimumSize times Bili, and DrawBack paints the track, ticks
 * and labels. Until ReDraw first runs, OnPaint draws straight to the screen; afterwards the scale
 * is cached in BackImage as BackgroundImage and the thumb in MidlImage as Image. Dragging with the
 * left button, or pressing Up/Down, moves the thumb, snaps the value to a multiple of Step and
 * raises ValueChange with Code.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace SyveTro
{
	/// <summary>
	/// PictureBoxFader 的摘要说明。
	/// </summary>
	public class PictureBoxFader : PictureBox
	{
		/// <summary>
		/// Cached scale bitmap. Once it is non-null, OnPaint stops drawing directly, and Value and
		/// OnResize go through ReDraw instead.
		/// </summary>
		private Bitmap BackImage=null;
		/// <summary>
		/// Full-size transparent layer holding only the thumb, assigned to Image so it is painted
		/// over the cached scale.
		/// </summary>
		private Bitmap MidlImage=null;
		/// <summary>
		/// Thumb bitmap; CreatFader rebuilds it only when Fader's size differs from it.
		/// </summary>
		private Bitmap FaderImage=null;

		/// <summary>
		/// Extra factor multiplied into the size-derived scale in ChangeSub, so setting Bili
		/// re-lays the control out.
		/// </summary>
		private float bili = 1;
		/// <summary>
		/// Thumb rectangle in control coordinates: X and size come from ChangeSub, Y from
		/// SetFaderLocation or OnKeyDown.
		/// </summary>
		private Rectangle Fader;
		/// <summary>
		/// Passed as the first argument of ValueChange so one handler can tell several faders
		/// apart.
		/// </summary>
		public int Code;
		/// <summary>
		/// ColX is the left edge of the 4-pixel track, LinX1/LinX2 are the starts of long/short
		/// ticks, LinX3 is where ticks end, StrX is where labels start.
		/// </summary>
		protected int ColX;
		protected int LinX1;
		protected int LinX2;
		protected int LinX3;
		protected int StrX;
		protected bool suc=false;

		public float Max = 6;
		public float Min = -40;
		public float Step = 0.1f;
		private float value = 1;
		/// <summary>
		/// The Av setter keeps ap as the reciprocal of av.
		/// </summary>
		private float av=1,ap=1;
		/// <summary>
		/// ShowValue labels are drawn with Unit at their scale position; ShowText holds the top and
		/// bottom labels.
		/// </summary>
		private float[] ShowValue=null;
		private string[] ShowText=null;
		private string Unit;
		/// <summary>
		/// Forces ReDraw to repaint BackImage even when the size is unchanged; SetMaxMin sets it.
		/// </summary>
		private bool ReDrawBack=true;
		private System.ComponentModel.IContainer components;

		public PictureBoxFader()
		{
			// Runs first so MinimumSize is non-zero; otherwise ChangeSub would return without
			// laying anything out.
			InitializeComponent();
			TabStop=true;
			ChangeSub();
			this.Refresh();
		}
		
		public float Bili
		{
			get{return bili;
			}set
			 {
				bili=value;
				ChangeSub();
			}
		}
		protected override void OnResize (EventArgs e)
		{
			base.OnResize (e);
			ChangeSub();
			if(BackImage!=null)
			{
				ReDraw();
			}
		}

		/// <summary>
		/// Example: 160x304 with MinimumSize 80x152 and Bili 1 gives bi=2, a 24x64 thumb and
		/// 18-pixel ticks. With "00000" 40 wide, w=86, Fader.X=37, ColX=47, LinX1=63, LinX2=71,
		/// LinX3=81, StrX=83.
		/// </summary>
		protected void ChangeSub ()
		{
            if (this.MinimumSize.Width == 0 || this.MinimumSize.Height == 0) return;
			float x =(float)this.Width / (float)this.MinimumSize.Width ;
			float y =(float)this.Height/ (float)this.MinimumSize.Height;
			// Uses the smaller ratio so the thumb keeps its 12:32 shape when the control is
			// stretched in one direction only.
			float bi = (x<y ? x : y)*Bili;
			Fader.Width =(int)(12*bi+0.5);
			Fader.Height =(int)(32*bi+0.5);
			int lin1=(int)(9*bi);
			SizeF size = this.CreateGraphics().MeasureString("00000", Font);
			int w =(int)(Fader.Width +2+lin1+2+size.Width);
			int x2=(Width-w)>>1;
			Fader.X=x2;
			ColX=Fader.X+(Fader.Width>>1)-2;
			LinX1=x2+Fader.Width+2;
			LinX3=LinX1+lin1;
			LinX2=LinX1+(int)(4*bi);
			StrX=LinX3+2;
			CreatFader();
			// The thumb is only positioned when the range is non-empty, which avoids dividing by
			// zero in SetFaderLocation.
			if(Max>Min&&value>=Min)
			{
				SetFaderLocation();
			}
		}

		protected override void  OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);
			if (BackImage ==null)
			{
				Graphics gra=pe.Graphics;
				DrawBack(gra);
				DrawFader(gra);
			}
		}
		/// <summary>
		/// The setter clamps to [Min, Max] but neither snaps to Step nor raises ValueChange; only
		/// mouse and key input do.
		/// </summary>
		public float Value
		{
			set
			{
				if(value>Max) value=Max;
				if(value<Min) value=Min;
				this.value=value;
				SetFaderLocation();
				if(BackImage!=null)
				{
					ReDraw();
				}
			}
			get
			{
				return value;
			}
		}
		public float Av
		{
			set
			{
				av=value;
				ap=1/value;
			}
			get{ return av;}
		}
		/// <summary>
		/// Only stores the settings and marks the scale dirty; a later ReDraw is what makes them
		/// visible.
		/// </summary>
		public void SetMaxMin(float max,float min,float step,float[] value,string unit)
		{
			this.Max =max;
			this.Min =min;
			this.Step =step;
			this.ShowValue =value;
			this.ReDrawBack =true;
			this.Unit =unit;
		}
		public void SetMaxMin(float max,float min,float step,string smax,string smin)
		{
			Max =max;
			Min =min;
			Step =step;
			this.ShowText =new string[]{smax,smin};
			ReDrawBack =true;
		}
		/// <summary>
		/// Maps Max to Y=0 and Min to Height-Fader.Height. Example: Max 6, Min -40, Value -17 gives
		/// 0.5, so with Height 152 and thumb height 32, Y=60.
		/// </summary>
		private void SetFaderLocation()
		{
			float tmp=(Max-Value)/(Max-Min);
			Fader.Y =(int)((Height-Fader.Height)*tmp+0.5f);
		}
		/// <summary>
		/// Ticks start half a thumb height down, so each tick lines up with the thumb's centre line
		/// when the thumb is at that value.
		/// </summary>
		protected void DrawBack(Graphics backGrap)
		{
			Pen pen=new Pen(Color.FromArgb(240,237,224),1);
			SolidBrush doll,doll5;
			int x,y,y1,linCnt;

			doll5=new SolidBrush(Color.DarkGray);
			backGrap.FillRectangle(doll5,new Rectangle(ColX,0,4,Size.Height));

			// Without ShowValue it draws 41 evenly spaced ticks, with every fifth one long.
			if(this.ShowValue==null)
			{
				linCnt=40;
				for(int n=0;n<=linCnt;n++)
				{
					x=(n%5==0?LinX1:LinX2);
					y=(Fader.Height>>1)+(Size.Height-Fader.Height)*n/linCnt;
					backGrap.DrawLine(pen,x,y,LinX3,y);
				}
			}
			else
			{
				// With ShowValue it draws one tick per whole unit down from Max; ticks at Max, Min
				// and multiples of 5 are long.
				for(float i=Max;i>=Min;i--)
				{
					x=(i==Max || i==Min ||(i%5)==0?LinX1:LinX2);
					y=(int)((Fader.Height>>1)+(Max-i)/(Max-Min)*(Size.Height-Fader.Height));
					backGrap.DrawLine(pen,x,y,LinX3,y);
				}
			}
			doll=new SolidBrush(Color.FromArgb(240,237,224));
			for(int i=0;(Max>Min)&&ShowValue!=null&&i<ShowValue.Length;i++)
			{
				if(ShowValue[i]>Max||ShowValue[i]<Min)
				{continue;}
				// Raises the text 10 pixels from its tick so the label sits roughly centred on it.
				y=(int)((Fader.Height>>1)-10+(Max-ShowValue[i])/(Max-Min)*(Size.Height-Fader.Height));
				backGrap.DrawString(ShowValue[i].ToString()+Unit,Font,doll,StrX,y);
			}
			if(ShowText!=null)
			{
				y=(Fader.Height>>1)-10;
				y1=Height-(Fader.Height>>1)-10;
				backGrap.DrawString(ShowText[0],Font,doll,StrX,y);
				backGrap.DrawString(ShowText[1],Font,doll,StrX,y1);
			}
		}

		/// <summary>
		/// Paints the thumb as a vertical ten-stop gradient, with a two-pixel white line across the
		/// middle marking its centre.
		/// </summary>
		protected void CreatFader()
		{
			
			if(FaderImage==null || FaderImage.Size!=Fader.Size)
			{
				FaderImage=new Bitmap(Fader.Width,Fader.Height);
				Pen pen;
				Graphics gra=Graphics.FromImage(FaderImage);
				gra.SmoothingMode=SmoothingMode.HighSpeed;
				gra.Clear(Color.Transparent);
				
				Color c1=Color.FromArgb(59,73,100);
				Color c2=Color.FromArgb(118,132,159);
				Color c3=Color.FromArgb(197,211,238);
				Color c4=Color.FromArgb(128,142,169);
				Color c5=Color.FromArgb(45,59,86);
				Color c6=Color.FromArgb(123,134,154);
				Color c7=Color.FromArgb(204,218,245);
				Color c8=Color.FromArgb(112,126,153);
				Color c9=Color.FromArgb(31,45,71);
				Color c10=Color.FromArgb(31,45,71);
				float [] flo=new float[10]{0,1.0f/12,1.0f/7.5f,1/6f,1.0f/3.75f,0.5f,5.0f/6,0.9f,0.96666664f,1};
				Color [] col=new Color[10]{c1,c2,c3,c4,c5,c6,c7,c8,c9,c10};
				ColorBlend cb=new ColorBlend();
				cb.Colors=col;
				cb.Positions=flo;
				Rectangle rect=new Rectangle ( 1, 1 , Fader.Width-2 , Fader.Height-2 );
				LinearGradientBrush bru=new LinearGradientBrush (new Rectangle ( 1, 1 , Fader.Width-2 , Fader.Height-2 ), Color.Transparent, Color.Transparent, LinearGradientMode.Vertical);
				bru.InterpolationColors =cb;
				gra.FillRectangle (bru, rect);
				bru.Dispose ();
				int x1=2;
				int x2=Fader.Width-3;
				int y=Fader.Height>>1;
				pen=new Pen(Color.White,1);
				gra.DrawLine(pen,x1,y,x2,y);
				gra.DrawLine(pen,x1,y+1,x2,y+1);
				pen.Dispose();
			}
		}
		protected void DrawFader(Graphics mideGrap)
		{
			if(FaderImage==null)return;
			mideGrap.DrawImage(FaderImage,Fader);
		}
	
		/// <summary>
		/// Rebuilds the scale only when the size changed or ReDrawBack is set, but always redraws
		/// the thumb layer. A bitmap is disposed only after the control has been switched to its
		/// replacement.
		/// </summary>
		public void ReDraw()
		{
			bool newback=false;
			if(BackImage==null || BackImage.Size!=Size)
			{
				BackImage=new Bitmap(Width,Height);
				newback=true;
			}
			if(newback ||ReDrawBack)
			{
				ReDrawBack=false;
				newback=false;
				Graphics gra=Graphics.FromImage(BackImage);
				gra.SmoothingMode=SmoothingMode.HighSpeed;
				gra.Clear(BackColor);
				DrawBack(gra);
			}
			if(BackgroundImage!=BackImage)
			{
				Image img=BackgroundImage;
				BackgroundImage=BackImage;
				if(img!=null)
				{img.Dispose();img=null;}
			}
			if(MidlImage==null || MidlImage.Size!=Size)
			{
				MidlImage=new Bitmap(Width,Height);
			}
			Graphics gr=Graphics.FromImage(MidlImage);
			gr.SmoothingMode=SmoothingMode.HighSpeed;
			// Cleared to transparent so the scale in BackgroundImage shows around the thumb.
			gr.Clear(Color.Transparent);
			DrawFader(gr);
			gr.Dispose();
			if(Image!=MidlImage)
			{
				Image img=Image;
				Image=MidlImage;
				if(img!=null)
				{img.Dispose();img=null;}
			}
			Refresh();
		}
		protected bool Moving=false;
		protected int PointStar=0;
		protected int FaderY=0;
        public delegate void ValueChangeDelegate(int code, float value);
        public PictureBoxFader.ValueChangeDelegate ValueChange;

		/// <summary>
		/// A drag only starts when the press lands on the thumb; the starting mouse Y and thumb Y
		/// are kept as the drag origin.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			Moving=false;
			if(e.Button!=MouseButtons.Left)return;
			PointStar=e.Y;
			if(Fader.Contains(e.Location))
			{
				Moving=true;
				FaderY=Fader.Y;
				Focus();
				Select();
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if(!Moving)return;
			// Thumb Y follows the mouse offset from the press point, clamped to the track.
			int tmp=FaderY+e.Y-PointStar;
			if(tmp<0)tmp=0;
			if(tmp>Height-Fader.Height)tmp=Height-Fader.Height;
			float a=Max-(float)tmp/(float)(Height-Fader.Height)*(Max-Min);
			// The cast truncates toward zero, so adding ±0.5 rounds half away from zero. Example:
			// -216.5 becomes -216, giving a=-21.6.
			int i=(int)(a/Step+((a>0)?0.5f:-0.5f));
			a=Step*i;
			if(value!=a)
			{
				value=a;
				SetFaderLocation();
				ReDraw();
				if(ValueChange!=null){ValueChange(Code,a);}
			}
		}
		protected override void OnMouseClick(MouseEventArgs e)
		{
			Moving=false;
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			Moving=false;
		}
		/// <summary>
		/// Each key press moves the thumb one pixel. Other keys leave the position as it is, but
		/// the value is still recomputed and snapped from it.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			e.Handled=true;
			int tmp=Fader.Y;
			switch(e.KeyCode)
			{
				case Keys.Up:
					tmp-=1;
					break;
				case Keys.Down:
					tmp+=1;
					break;
			}
			if(tmp<0)tmp=0;
			if(tmp>Height-Fader.Height)tmp=Height-Fader.Height;
			if(Fader.Y!=tmp)
			{
				Fader.Y=tmp;
				ReDraw();
			}
			float a=Max-(float)tmp/(float)(Height-Fader.Height)*(Max-Min);
			int i=(int)(a/Step+((a>0)?0.5f:-0.5f));
			a=Step*i;
			if(value!=a)
			{
				value=a;
				if(ValueChange!=null){ValueChange(Code,a);}
			}
		}
		/// <summary>
		/// Marks the arrow keys as input keys so they reach OnKeyDown instead of moving focus; only
		/// Up and Down change the value there.
		/// </summary>
		protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
		{
			if(e.KeyCode==Keys.Up)
			{
				e.IsInputKey=true;
			}
			if(e.KeyCode==Keys.Down)
			{
				e.IsInputKey=true;
			}
			if(e.KeyCode==Keys.Left)
			{
				e.IsInputKey=true;
			}
			if(e.KeyCode==Keys.Right)
			{
				e.IsInputKey=true;
			}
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
		/// <summary>
		/// MinimumSize 80x152 is the base that ChangeSub scales against; the 12x32 thumb matches
		/// its sizes at a scale of 1.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.SuspendLayout();
			this.Font=new System.Drawing.Font("微软雅黑", 9, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.ForeColor = System.Drawing.Color.LightGray;
			this.MinimumSize = new Size(80,152);
			this.Max = 6;
			this.Min = -40;
			this.Step = 0.1F;
			this.Fader = new System.Drawing.Rectangle(9, 120, 12, 32);
			this.ResumeLayout(false);
		}
	}
}
