/*
 * An owner-drawn label that fills its background with SelectedBackColor or BackColor, then draws a
 * DimensionalValue taken from LabelData, or Text when there is none, and adds a black border while
 * selected. LabelData may hold a DimensionalValue or a SolverField, whose DimensionalValue is
 * used. Setting Selected, SelectedBackColor or Text repaints the label; setting LabelData does
 * not.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenveVo.Solvers;

namespace FenveVo.Controls
{
	/// <summary>
	/// Summary description for CalcLabel.
	/// </summary>
	public class CalcLabel : Control
	{
		Font NormalFont;
		Font LittleFont;
		SolidBrush displayBrush;
		Pen displayPen;

		bool selected=false;
		Color selectedBackColor = Color.LemonChiffon;
		

		object labelData;
		int ctlIndex;


		/// <summary>
		/// Uses the caller's fonts; the other constructor takes them from App.Fonts.
		/// </summary>
		public CalcLabel(Control parent,int x,int y,int width,int height,Font nf, Font lf)
		{			
			
			this.Parent= parent;
			this.Width=width;
			this.Height=height;
			
			this.Bounds = new System.Drawing.Rectangle(x,y,this.Width,this.Height);

			NormalFont = nf;
			LittleFont = lf;
			displayPen = new Pen(Color.Black);
		}
		public CalcLabel(Control parent,int x,int y,int width,int height)
		{			
			
			this.Parent= parent;
			this.Width=width;
			this.Height=height;
			
			this.Bounds = new System.Drawing.Rectangle(x,y,this.Width,this.Height);

			NormalFont = App.Fonts.Label;
			LittleFont = App.Fonts.LabelSuper;
			displayPen = new Pen(Color.Black);
		}
		
		
		public Color SelectedBackColor
		{
			get 
			{
				return selectedBackColor;
			}
			set 
			{
				selectedBackColor=value;
				this.Invalidate();
			}
		}
		
		public bool Selected
		{
			get 
			{
				return selected;
			}
			set
			{
				selected=value;
				this.Invalidate();
			}
		}
		public object LabelData
		{
			get
			{
				return labelData;
			}
			set
			{
				// No repaint happens here, so new data shows only after something else invalidates
				// the label.
				labelData=value;
			}
		}

		public int Index
		{
			get{return ctlIndex;}
			set{ctlIndex=value;}
		}

		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
				
				this.Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (this.selected)			
				using (SolidBrush b = new SolidBrush(selectedBackColor)) e.Graphics.FillRectangle(b,0,0,this.Width-1,this.Height-1);
			else
				using (SolidBrush b = new SolidBrush(this.BackColor)) e.Graphics.FillRectangle(b,0,0,this.Width-1,this.Height-1);

			// The brush is rebuilt on each paint so a changed ForeColor takes effect; the previous
			// one is disposed first.
			if (this.displayBrush != null)
				this.displayBrush.Dispose();
			this.displayBrush =new SolidBrush(this.ForeColor);

			DimensionalValue dv;
            SolverField sf;

			try
			{
				// A null LabelData casts to a null DimensionalValue and falls through to drawing
				// Text; a SolverField fails this cast and is handled in the catch.
				dv = (DimensionalValue) this.labelData;
			}
			catch
			{
				sf = (SolverField) this.labelData;

                dv = sf.DimensionalValue;
			}

			// A one-pixel inset keeps the content inside the selection border.
			Rectangle r = new Rectangle(1,1,this.Width-2,this.Height-2);

			if (dv != null)
			{
				DrawValue.RenderDimensionalValue(dv,r,e.Graphics,true,true,false,NormalFont,displayBrush);
			}
			else
			{
				DrawText.DrawString(e.Graphics,
						            this.Text,
						            NormalFont,
						            displayBrush,
						            r,
									FenveVo.Enums.ContentAlignment.MiddleLeft,
						            false,
						            false);
			}

			if (this.Selected)
			{
				e.Graphics.DrawRectangle(this.displayPen,0,0,this.Width-1,this.Height-1);
			}

			base.OnPaint (e);
		}
	}
}
