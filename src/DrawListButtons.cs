namespace FenveVo
{
	using System;
	using System.Drawing;
	using FenveVo.Enums;

	/// <summary>
	/// DrawListButtons creates a pair of vertical lists of menu buttons, just like a calculator keypad
	/// just specify how many buttons you need to start with and then add them with the DrawButton method
	/// supported lists include Financial (3 lines of text) and Memory (2 lines of text)	
	/// </summary>
	public class DrawListButtons : System.IDisposable
	{
		/// <summary>
		/// Buttons are stacked vertically, one per row. Each row is 18 units tall: a 1-unit gap, a
		/// 16-unit button, then another 1-unit gap.
		/// </summary>
		private Bitmap kp, kpp;
		private System.Drawing.Graphics g, gp;
		private SolidBrush brushBlk, brushFG, brushBG, brushBGReadOnly;
		private Font font, fontSmall;
		private Bitmap corner1, corner2, corner3, corner4;
		private double sf;
		/// <summary>
		/// These start as unscaled units; the constructor replaces them with scaled pixel values.
		/// </summary>
		private int btnHeight=16, btnWidth=117;
		private bool noSymbols;

		public DrawListButtons(int buttonCount, double scalefactor, ListButtonType listButtonType, bool noSymbols)
		{
			//size the canvas based on the nubmer of buttons we'll be adding and the font height
			if (listButtonType==ListButtonType.Memory) btnWidth = 23;
			// btnWidth must be narrowed for Memory lists before this line. Five rows give 119x90
			// by default and 25x90 for Memory.
			int bitmapWidth = btnWidth+2;	//width of button plus 2 pixels
			int bitmapHeight = buttonCount*(1+btnHeight+1);
			sf = scalefactor;
			if (sf!=1)
			{
				// Each value is scaled and truncated on its own, so at sf 1.5 btnHeight becomes 24
				// and five rows become 135 pixels tall.
				bitmapWidth = (int)(sf*bitmapWidth);
				bitmapHeight = (int)(sf*bitmapHeight);
				btnWidth = (int)(sf*btnWidth);
				btnHeight = (int)(sf*btnHeight);
			}
			kp = new Bitmap(bitmapWidth, bitmapHeight);
			g = Graphics.FromImage(kp);
			kpp = new Bitmap(bitmapWidth, bitmapHeight);
			gp = Graphics.FromImage(kpp);
			g.FillRectangle(App.Brushes.White, 0, 0, bitmapWidth, bitmapHeight);
			gp.FillRectangle(App.Brushes.White, 0, 0, bitmapWidth, bitmapHeight);

			// The corners are made against white to match the white canvas filled just above.
			App.DrawUtilities.GetButtonCorners(out corner1, out corner2, out corner3, out corner4, App.Brushes.White, false);
			FontStyle style;
			if (listButtonType==ListButtonType.Memory)
				style = FontStyle.Bold;			//memory buttonlists have just 2 lines of text at 8 point
			else
				style = FontStyle.Regular;		//member/financial buttonlists have 3 lines of text at 8 point

			if (sf==1)
			{
				font = new Font("Tahoma", 8, style);
				fontSmall = new Font("Tahoma", 7, style);
			}
			else
			{
				// At sf 2 these give 12.5 and 11 point.
				font = new Font("Tahoma", (float)(4.5+4*sf), style);
				fontSmall = new Font("Tahoma", (float)(3+4*sf), style);
			}

			switch (listButtonType)
			{
				// Memory uses the shared App.Brushes.Black as its foreground, so that brush is
				// never disposed here. Only Financial and the default case create brushBGReadOnly,
				// which readOnly buttons need.
				case ListButtonType.Memory:
					brushFG = App.Brushes.Black;
					brushBG = new SolidBrush(Color.FromArgb(0, 255, 0));	//green
					break;
				case ListButtonType.Member:
					brushFG = new SolidBrush(Color.FromArgb(39, 39, 103));	//navy blue
					brushBG = new SolidBrush(Color.FromArgb(229, 229, 161));//cream
					break;
				case ListButtonType.Financial:
					brushFG = new SolidBrush(Color.Black);		//black text
					brushBG = new SolidBrush(Color.FromArgb(198, 179, 104));	//cream/mud color
					brushBGReadOnly = new SolidBrush(Color.FromArgb(218, 209, 173));	//pale cream/mud color
					break;
				default:
					brushFG = new SolidBrush(Color.Yellow);
					brushBG = new SolidBrush(Color.Blue);
					brushBGReadOnly = new SolidBrush(Color.FromArgb(140, 140, 255));
					break;
			}
			brushBlk = App.Brushes.Black;
			this.noSymbols = noSymbols;
		}


		#region IDisposable Members

		public void Dispose()
		{
			if (g!=null) g.Dispose();
			if (gp!=null) gp.Dispose();
			if (corner1!=null) corner1.Dispose();
			if (corner2!=null) corner2.Dispose();
			if (corner3!=null) corner3.Dispose();
			if (corner4!=null) corner4.Dispose();
			if (font!=null) font.Dispose();
			if (fontSmall!=null) fontSmall.Dispose();
			if (brushFG!=null && brushFG!=App.Brushes.Black) brushFG.Dispose();
			if (brushBG!=null) brushBG.Dispose();
			if (brushBGReadOnly!=null) brushBGReadOnly.Dispose();
		}

		#endregion

		/// <summary>
		/// Only fonts and colours change. The bitmaps and btnWidth keep the size chosen at
		/// construction, so switching to or from Memory does not resize the buttons. Old brushes
		/// are disposed before being replaced, except the shared black one.
		/// </summary>
		public void ChangeButtonType(ListButtonType listButtonType)
		{
			FontStyle style;
			if (listButtonType==ListButtonType.Memory)
				style = FontStyle.Bold;			//memory buttonlists have just 2 lines of text at 8 point
			else
				style = FontStyle.Regular;		//member/financial buttonlists have 3 lines of text at 8 point

			font.Dispose();
			fontSmall.Dispose();
			if (brushFG!=App.Brushes.Black) brushFG.Dispose();
			brushBG.Dispose();
			if (sf==1)
			{
				font = new Font("Tahoma", 8, style);
				fontSmall = new Font("Tahoma", 7, style);
			}
			else
			{
				font = new Font("Tahoma", (float)(4.5+4*sf), style);
				fontSmall = new Font("Tahoma", (float)(3+4*sf), style);
			}

			switch (listButtonType)
			{
				case ListButtonType.Memory:
					brushFG = App.Brushes.Black;
					brushBG = new SolidBrush(Color.FromArgb(0, 255, 0));	//green
					break;
				case ListButtonType.Member:
					brushFG = new SolidBrush(Color.FromArgb(39, 39, 103));	//navy blue
					brushBG = new SolidBrush(Color.FromArgb(229, 229, 161));//cream
					break;
				case ListButtonType.Financial:
					brushFG = new SolidBrush(Color.Black);		//black text
					brushBG = new SolidBrush(Color.FromArgb(198, 179, 104));	//cream/mud color
					if (brushBGReadOnly!=null) brushBGReadOnly.Dispose();
					brushBGReadOnly = new SolidBrush(Color.FromArgb(218, 209, 173));	//pale cream/mud color
					break;
				default:
					brushFG = new SolidBrush(Color.Yellow);
					brushBG = new SolidBrush(Color.Blue);
					if (brushBGReadOnly!=null) brushBGReadOnly.Dispose();
					brushBGReadOnly = new SolidBrush(Color.FromArgb(140, 140, 255));
					break;
			}
			brushBlk = App.Brushes.Black;
		}

		/// <summary>
		/// Draw the "keypad" style buttons on their own bitmaps with 3 lines of text.  like a good little keypad the green bitmap indicates
		/// "on" or "up" and the yellow keypad indicates "off" or "down"
		/// </summary>
		/// <param name="symbol">symbol is bold, on the left (or none)</param>
		/// <param name="label">label is a normal title in the center</param>
		/// <param name="small">small has a small body to the right (or null)</param>
		/// <param name="readOnly">is this a read-only button</param>
		/// <param name="index">item number 0-10</param>
		public void DrawButton(string symbol, string label, string small, bool readOnly, int index)
		{
			int leftMargin = 1;
			// The 16 is the unscaled button height and must match the initial btnHeight, so that
			// rows line up with the bitmap height set in the constructor. An index at or beyond
			// buttonCount lands below the bitmap and is clipped.
			int topMargin = 1 + index*(1+16+1);

			if (sf!=1)
			{
				leftMargin = (int)(sf*leftMargin);
				topMargin = (int)(sf*topMargin);
			}

			//black border
			g.FillRectangle(brushBlk, leftMargin, topMargin, btnWidth, btnHeight);
			gp.FillRectangle(brushBlk, leftMargin, topMargin, btnWidth, btnHeight);
			//button interior
			if (readOnly)
				g.FillRectangle(brushBGReadOnly, leftMargin+1, topMargin+1, btnWidth-2, btnHeight-2);
			else
				g.FillRectangle(brushBG, leftMargin+1, topMargin+1, btnWidth-2, btnHeight-2);
			// The pressed bitmap swaps colours: its interior uses the text brush and its text uses
			// the interior brush.
			gp.FillRectangle(brushFG, leftMargin+1, topMargin+1, btnWidth-2, btnHeight-2);
			//round off the corners
			g.DrawImage(corner1, new Rectangle(leftMargin, topMargin, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			g.DrawImage(corner2, new Rectangle(leftMargin+btnWidth-5, topMargin, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			g.DrawImage(corner3, new Rectangle(leftMargin+btnWidth-5, topMargin+btnHeight-5, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			g.DrawImage(corner4, new Rectangle(leftMargin, topMargin+btnHeight-5, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			gp.DrawImage(corner1, new Rectangle(leftMargin, topMargin, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			gp.DrawImage(corner2, new Rectangle(leftMargin+btnWidth-5, topMargin, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			gp.DrawImage(corner3, new Rectangle(leftMargin+btnWidth-5, topMargin+btnHeight-5, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			gp.DrawImage(corner4, new Rectangle(leftMargin, topMargin+btnHeight-5, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);

			// This is the width of the symbol column. noSymbols collapses it to 0 so the label
			// starts at x 4. When noSymbols is false, symbol must not be null.
			int width = (int)(16*sf);
			int top = 0;
			if (noSymbols)
			{
				width = 0;
			}
			else if (symbol.Length>0)
			{
				//symbol goes first and to the left
				SizeF measure = g.MeasureString(symbol, font);
				// Vertical centring: with btnHeight 16 and text 13 high, top is topMargin + 1 +
				// 1.5, truncated to topMargin + 2.
				top = (int)(topMargin+1+(btnHeight-measure.Height)/2);
				// The symbol is centred in its column: a 10-wide symbol in a 16-wide column starts
				// at x 6.
				int left = (int)(3+Math.Ceiling((width-measure.Width)/2));	//center it in the left
				g.DrawString(symbol, font, brushFG, left, top);
				gp.DrawString(symbol, font, brushBG, left, top);
			}
			//then the label
			SizeF labelMeasure = g.MeasureString(label, font);
			// A non-zero top means a symbol was drawn, so the label reuses its row. Otherwise the
			// label is centred on its own height.
			if (top==0) top = (int)(topMargin+1+(btnHeight-labelMeasure.Height)/2);
			g.DrawString(label, font, brushFG, width+4, top);
			gp.DrawString(label, font, brushBG, width+4, top);
			//then the small text
			if (small!=null)
			{
				// The small text starts where the label's measured width ends and is centred on
				// its own, shorter height.
				int left = (int)(width+4+labelMeasure.Width);
				SizeF smallMeasure = g.MeasureString(small, fontSmall);
				top = (int)(topMargin+1+(btnHeight-smallMeasure.Height)/2);
				g.DrawString(small, fontSmall, brushFG, left, top);
				gp.DrawString(small, fontSmall, brushBG, left, top);
			}
		}

		/// <summary>
		/// Draw the row "keypad" styled label with no rounded corners or outside border, just center the text
		/// </summary>
		/// <param name="text"></param>
		/// <param name="index"></param>
		public void DrawLabelButton(string text, int index)
		{
			int leftMargin = 1;
			int topMargin = 1 + index*(1+16+1);

			if (sf!=1)
			{
				leftMargin = (int)(sf*leftMargin);
				topMargin = (int)(sf*topMargin);
			}

			//then the center label - black text centered within the button
			SizeF labelMeasure = g.MeasureString(text, font);
			// No fill or border is drawn, so the text lands on whatever is already there. It is
			// black on both bitmaps, so the label looks the same when pressed.
			int top = (int)(topMargin+1+(btnHeight-labelMeasure.Height)/2);
			int left = (int)(leftMargin+1+(btnWidth-labelMeasure.Width)/2);	//center it
			g.DrawString(text, font, brushBlk, left, top);
			gp.DrawString(text, font, brushBlk, left, top);
		}

		/// <summary>
		/// Draw the row "keypad" styled text in yellow/green, with the body color text just in the center, no symbol, no small label
		/// </summary>
		/// <param name="text"></param>
		/// <param name="readOnly"></param>
		/// <param name="index"></param>
		public void DrawButton(string text, bool readOnly, int index)
		{
			int leftMargin = 1;
			int topMargin = 1 + index*(1+16+1);

			if (sf!=1)
			{
				leftMargin = (int)(sf*leftMargin);
				topMargin = (int)(sf*topMargin);
			}

			//black border
			g.FillRectangle(brushBlk, leftMargin, topMargin, btnWidth, btnHeight);
			gp.FillRectangle(brushBlk, leftMargin, topMargin, btnWidth, btnHeight);
			//button interior
			if (readOnly)
				g.FillRectangle(brushBGReadOnly, leftMargin+1, topMargin+1, btnWidth-2, btnHeight-2);
			else
				g.FillRectangle(brushBG, leftMargin+1, topMargin+1, btnWidth-2, btnHeight-2);
			gp.FillRectangle(brushFG, leftMargin+1, topMargin+1, btnWidth-2, btnHeight-2);
			//round off the corners
			g.DrawImage(corner1, new Rectangle(leftMargin, topMargin, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			g.DrawImage(corner2, new Rectangle(leftMargin+btnWidth-5, topMargin, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			g.DrawImage(corner3, new Rectangle(leftMargin+btnWidth-5, topMargin+btnHeight-5, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			g.DrawImage(corner4, new Rectangle(leftMargin, topMargin+btnHeight-5, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			gp.DrawImage(corner1, new Rectangle(leftMargin, topMargin, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			gp.DrawImage(corner2, new Rectangle(leftMargin+btnWidth-5, topMargin, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			gp.DrawImage(corner3, new Rectangle(leftMargin+btnWidth-5, topMargin+btnHeight-5, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			gp.DrawImage(corner4, new Rectangle(leftMargin, topMargin+btnHeight-5, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);

			//then the center label - yellow/green text centered within the button
			SizeF labelMeasure = g.MeasureString(text, font);
			int top = (int)(topMargin+1+(btnHeight-labelMeasure.Height)/2);
			// The text is centred inside the one-pixel outline.
			int left = (int)(leftMargin+1+(btnWidth-labelMeasure.Width)/2);	//center it
			g.DrawString(text, font, brushFG, left, top);
			gp.DrawString(text, font, brushBG, left, top);
		}

		public Bitmap KeypadBitmap
		{
			get{return kp;}
		}

		public Bitmap KeypadPressedBitmap
		{
			get{return kpp;}
		}
	}
}
