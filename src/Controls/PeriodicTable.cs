/*
 * Draws a periodic table grid of 9 rows by 18 columns, with a legend, into one bitmap at
 * construction. Painting then copies that bitmap to the control, shifted by the scroll offsets.
 * The cells array maps each grid position to an index into the elements array, and 0xff marks an
 * empty cell. The selection is a row and column that SetFocusToCell updates and highlights. Mouse
 * clicks and each paint route through SetFocusToCell. The scroll bars change only the offsets, and
 * the offsets feed both the paint and the highlight drawing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using static FenveVo.Elements;

#pragma warning disable 1591

namespace FenveVo.Controls
{
	public class PeriodicTable : Control
	{
		const byte rows = 9;
		const byte cols = 18;
		/// <summary>
		/// Each cell is 41 px wide: an 18 px area for the atomic number on the left and a 23 px
		/// area for the symbol on the right.
		/// </summary>
		const int colWidth = 41;
		const int colWidthLeft = 18;
		const int colWidthRight = 23;
		const int rowHeight = 16;
		const int scrollWidth = 13;

		Element[] elements;
		byte[,] cells;
		Bitmap tableImage;
		VScrollBar vScroll;
		HScrollBar hScroll;
		byte selectedRow = 0;
		byte selectedCol = 0;
		bool vScrollOn = false;
		int scrollOffsetX = 0;
		int scrollOffsetY = 0;

		public PeriodicTable(Element[] elements)
		{
			this.elements = elements;

			cells = new byte[rows,cols];
			for(byte y = 0; y < rows; y++)
			for(byte x = 0; x < cols; x++)
				cells[y,x] = 0xff;

			for(byte i = 0; i < elements.Length; i++)
			{
				// An element's index is stored as a byte at its own row and column, so any
				// position not filled here stays 0xff.
				cells[elements[i].Row,elements[i].Column] = i;
			}
			
			DrawTableImage();
			
			// Horizontal Scroll Bar
			hScroll = new HScrollBar();
			// Uses the size at construction time; OnResize moves the bar and sets its width again
			// on every resize.
			hScroll.Bounds = new Rectangle(0,Height - scrollWidth,Width, scrollWidth);
			hScroll.Minimum = 0;
			hScroll.Value = 0;
			hScroll.LargeChange = 20;
			hScroll.SmallChange = 10;
			hScroll.ValueChanged += new EventHandler(hScroll_ValueChanged);
			Controls.Add(hScroll);
		}

		public Element SelectedElement
		{
			// The selection starts at row 0, column 0, so cell (0,0) must hold an element.
			// SetFocusToCell only ever moves the selection onto occupied cells.
			get { return elements[cells[selectedRow,selectedCol]]; }
		}

		protected override void OnResize(EventArgs e)
		{
			hScroll.Top = Height - scrollWidth;
			hScroll.Width = Width;

			// The bottom 13 px belong to the horizontal bar, so the table needs vertical scrolling
			// when the remaining height is below the 144 px image height (16 × 9).
			vScrollOn = ((Height - scrollWidth) < tableImage.Height);
			if(vScrollOn)
			{
				if(vScroll == null)
				{
					// Vertical Scroll Bar
					vScroll = new VScrollBar();
					vScroll.Minimum = 0;
					vScroll.Value = 0;
					vScroll.LargeChange = 20;
					vScroll.SmallChange = 10;
					vScroll.Bounds = new Rectangle(Width - scrollWidth,0,
							scrollWidth, Height - scrollWidth);
					vScroll.Visible = true;
					vScroll.ValueChanged += new EventHandler(vScroll_ValueChanged);
					Controls.Add(vScroll);
				}
				else
				{
					vScroll.Height = Height - scrollWidth;
					// Setting Value to 0 raises ValueChanged when it changes, which sets the
					// vertical offset back to 0.
					vScroll.Value = 0;
					vScroll.Visible = true;
				}

				vScroll.Left = Width - scrollWidth;
			}
			else
			{
				if(vScroll != null)
				{
					vScroll.Value = 0;
					vScroll.Visible = false;
				}
			}

			base.OnResize(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.DrawImage(tableImage,0 - scrollOffsetX,0 - scrollOffsetY);
			base.OnPaint (e);
			// Called with the current selection, so no old cell is restored and only the highlight
			// is drawn over the fresh image.
			SetFocusToCell(selectedRow, selectedCol, e.Graphics);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Graphics g = CreateGraphics();
			// Maps the click into image coordinates. For example, a click at (100, 20) with no
			// scroll gives column 100 / 41 = 2 and row 20 / 16 = 1.
			SetFocusToCell((byte) ((e.Y + scrollOffsetY) / rowHeight),
					(byte) ((e.X + scrollOffsetX) / colWidth), g);
			g.Dispose();
			Focus();
			base.OnMouseDown (e);
		}

		#region Scroll Events
		protected virtual void hScroll_ValueChanged(object sender, EventArgs e)
		{
			if(vScrollOn)
			{
				// The default Maximum is 100 and LargeChange is 20, so the highest reachable value
				// is 81. Since 81 × 0.0124 ≈ 1.004, the end of the bar shows about the whole
				// hidden width. When the vertical bar is shown, it covers 13 px on the right, so
				// the range grows by that amount.
				scrollOffsetX = (int) (hScroll.Value *
						(tableImage.Width - Width + scrollWidth) * 0.0124);
			}
			else
			{
				scrollOffsetX = (int) (hScroll.Value *
						(tableImage.Width - Width) * 0.0124);
			}

			Invalidate();
		}

		protected virtual void vScroll_ValueChanged(object sender, EventArgs e)
		{
			// At the highest reachable value of 81, 81 × 0.013 ≈ 1.05 times the hidden height,
			// which includes the 13 px taken by the horizontal bar.
			scrollOffsetY = (int) (vScroll.Value *
					(tableImage.Height - Height + scrollWidth) * 0.013);
			
			Invalidate();
		}
		#endregion

		#region Drawing
		private void DrawTableImage()
		{
			tableImage = new Bitmap(739,rowHeight * rows);
			Graphics g = Graphics.FromImage(tableImage);
			g.FillRectangle(App.Brushes.White,0,0,tableImage.Width,tableImage.Height);

			Rectangle r;
			// The first brush uses the color of the element at (0,0). Later cells replace the
			// brush only when their group color differs from it.
			Element e = elements[cells[0,0]];
			SolidBrush brush = new SolidBrush(Enums.Names.BackgroundColor(e.ElementGroup));

			SizeF sz;
			byte x,y;

			for(y = 0; y < rows; y++)
			for(x = 0; x < cols; x++)
			{
				if(cells[y,x] < 0xff) // non-empty
				{
					e = elements[cells[y,x]];
					// Cells are inset by 1 px on the top and left, which leaves the white
					// background as grid lines between them.
					r = new Rectangle(x * colWidth + 1, y * rowHeight + 1,
						colWidth - 1, rowHeight - 1);
					if(brush.Color != Enums.Names.BackgroundColor(e.ElementGroup))
					{
						brush.Dispose();
						brush = new SolidBrush(Enums.Names.BackgroundColor(e.ElementGroup));
					}

					g.FillRectangle(brush,r);

					sz = g.MeasureString(e.AtomicNumber.ToString(),App.Fonts.Regular7);
					g.DrawString(e.AtomicNumber.ToString(),App.Fonts.Regular7,App.Brushes.Black,
						r.Left + (colWidthLeft - sz.Width) / 2, r.Top + 1 + (r.Height - sz.Height) / 2);

					sz = g.MeasureString(e.Symbol,App.Fonts.Bold8);
					g.DrawString(e.Symbol,App.Fonts.Bold8,Enums.Names.ForegroundColorBrush(e.ElementState),
						r.Left + colWidthLeft + (colWidthRight - sz.Width) / 2, r.Top + (r.Height - sz.Height) / 2);
				}
			}
			brush.Dispose();

			const int legendWidth = 105;
			int top = 4;
			int left = legendWidth + 1;
			// Groups 3 to 11 go in three columns of three entries, starting at x = 106, 211 and
			// 316 and at y = 4, 18 and 32. The column breaks after 5 and after 8, and the states
			// legend goes in a fourth column at x = 421.
			for(int i = 3; i <= 11; i++)
			{
				brush = new SolidBrush(Enums.Names.BackgroundColor((Enums.ElementGroups) i));
				g.FillRectangle(brush,left,top,10,10);
				brush.Dispose();

				g.DrawString(Enums.Names.GetName((Enums.ElementGroups) i),App.Fonts.Regular7,
					App.Brushes.Black,left + 11,top);

				if(i == 5 || i == 8)
				{
					top = 4;
					left += legendWidth;
				}
				else
					top += 14;
			}

			top = 4;
			left += legendWidth;

			g.DrawString("Solid",App.Fonts.Bold75, Enums.Names.ForegroundColorBrush(
				Enums.ElementStates.Solid), left, top);
			top += 14;
			g.DrawString("Liquid",App.Fonts.Bold75, Enums.Names.ForegroundColorBrush(
				Enums.ElementStates.Liquid), left, top);
			top += 14;
			g.DrawString("Gas",App.Fonts.Bold75, Enums.Names.ForegroundColorBrush(
				Enums.ElementStates.Gas), left, top);

			g.Dispose();
		}

		private void SetFocusToCell(byte row, byte col, Graphics g)
		{
			// Clicks past the grid are clamped to the last row or column. A position on an empty
			// cell leaves the selection unchanged.
			if(row > (rows - 1)) row = (byte) (rows - 1);
			if(col > (cols - 1)) col = (byte) (cols - 1);

			if(cells[row,col] == 0xff) return;	// Cell doesn't exist

			if(row != selectedRow || col != selectedCol)
			{
				// Copies the old cell's clean pixels from the bitmap back over its highlight
				// before a new cell is framed.
				Rectangle target = new Rectangle(selectedCol * colWidth - scrollOffsetX,
					selectedRow * rowHeight - scrollOffsetY, colWidth + 1, rowHeight + 1);
				Rectangle source = new Rectangle(selectedCol * colWidth,
					selectedRow * rowHeight, colWidth + 1, rowHeight + 1);

				g.DrawImage(tableImage,target,source,GraphicsUnit.Pixel);
			}

			Rectangle r = new Rectangle(col * colWidth - scrollOffsetX,
					row * rowHeight - scrollOffsetY, colWidth + 1, rowHeight + 1);
			// Fills a black frame, then copies the cell back inset by 2 px so that only a 2 px
			// black border stays visible.
			g.FillRectangle(App.Brushes.Black,r);
			r = new Rectangle(r.Left + 2, r.Top + 2, r.Width - 4, r.Height - 4);
			g.DrawImage(tableImage,r,new Rectangle(col * colWidth + 2, row * rowHeight + 2,
				colWidth - 3, rowHeight - 3), GraphicsUnit.Pixel);

			selectedRow = row;
			selectedCol = col;
		}
		#endregion
	}
}
