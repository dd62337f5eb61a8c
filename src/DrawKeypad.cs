/*
 * Renders a keypad into two bitmaps of the same size at once: one for the normal state and one for
 * the pressed state, so a caller can show either image and swap them when a key is pressed. The
 * constructor sizes both images by the scale factor, paints the background, creates the fonts
 * through FontBold and fetches the corner images. Each DrawButton overload then scales its
 * coordinates by the same factor and paints the same shape onto both surfaces, using the caller's
 * colors on the normal image and the pressed brushes on the other. Callers read the finished
 * images from KeypadBitmap and KeypadPressedBitmap.
 */
using System;
using System.Drawing;
using FenveVo.Enums;

namespace FenveVo
{
	/// <summary>
	/// Summary description for DrawKeypad.
	/// </summary>
	public class DrawKeypad: IDisposable
	{
		/// <summary>
		/// kp is the normal-state image and kpp the pressed-state image; g and gp draw onto them,
		/// and every drawing step is repeated on both so the key positions in the two images stay
		/// identical.
		/// </summary>
		private Bitmap kp;
		private Bitmap kpp;
		private Graphics g;
		private Graphics gp;
		private SolidBrush brushFG;
		private SolidBrush brushBG;
		
		private Font font;
		private Font fontLarge;
		
		private Bitmap corner1;
		private Bitmap corner2;
		private Bitmap corner3;
		private Bitmap corner4;
		
		char[] charsSuperSub = { '^', '|' };

		SolidBrush brushPressedFG;
		SolidBrush brushPressedBG;

		private bool fontBold;
		
		/// <summary>
		/// Scale factor applied to every incoming coordinate and size; a value of exactly 1 skips
		/// the multiplication and selects the fixed font sizes.
		/// </summary>
		double sf;
		
		public DrawKeypad(int width, int height, double scalefactor, Color background, Color pressedFg, Color pressedBg, bool addMiniTabBorder, int topBarHeight, Color topBarColor){	
			sf=scalefactor;
			if (sf != 1){
				// Inside checked, a double-to-int cast throws OverflowException when the scaled
				// value exceeds the int range; the cast truncates, so sf 1.5 and width 33 give 49.
				checked{
					width = (int)(sf * width);
					height = (int)(sf * height);
				}
			}
			
			kp=new Bitmap(width,height);
			g=Graphics.FromImage(kp);

			kpp = new Bitmap(width,height);
			gp=Graphics.FromImage(kpp);
			
			brushPressedFG = new SolidBrush(pressedFg);
			brushPressedBG = new SolidBrush(pressedBg);
			
			brushFG = new SolidBrush(background);	
			// White fill, then black over height-1, then the background inset at y 1 with width-1
			// and height-3 leave a black top row, a black right column, a black row at height-2
			// and a white bottom row; for height 20 the background covers rows 1 to 17.
			if(addMiniTabBorder){
				g.FillRectangle(App.Brushes.White,0,0,width,height);
				gp.FillRectangle(App.Brushes.White,0,0,width,height);
				
				g.FillRectangle(App.Brushes.Black,0,0,width,height-1);
				gp.FillRectangle(App.Brushes.Black,0,0,width,height-1);
				
				checked{
					g.FillRectangle(brushFG,0,1,width-1,height-3);
				}
				checked{
					gp.FillRectangle(brushFG,0,1,width-1,height-3);
				}
			}
			else{
				g.FillRectangle(brushFG, 0, 0, width, height);
				gp.FillRectangle(brushFG, 0, 0, width, height);	
				// topBarHeight is used as given, without the sf scaling applied to width and
				// height.
				if (topBarHeight > 0)
				{
					brushBG = new SolidBrush(topBarColor);
					g.FillRectangle(brushBG, 0, 0, width, topBarHeight);
					gp.FillRectangle(brushBG, 0, 0, width, topBarHeight);
					brushBG.Dispose();
				}
			}
			
			// Setting FontBold here creates font and fontLarge, which the caption overload of
			// DrawButton needs before any text is drawn.
			this.FontBold = true;
			
			// The corner images are requested with the background brush, so brushFG may only be
			// disposed after this call; the field is later reassigned to a new foreground brush on
			// each caption draw.
			App.DrawUtilities.GetButtonCorners(out corner1, out corner2, out corner3, out corner4, brushFG, false);
			
			brushFG.Dispose();

		}

		/// <summary>
		/// Releases both Graphics objects and the four corner images; the two keypad bitmaps
		/// returned by the properties are not disposed here.
		/// </summary>
		public void Dispose()
		{
			if (g!=null)
				g.Dispose();
			if (gp!=null)
				gp.Dispose();
			if(corner1!=null)
				corner1.Dispose();
			if(corner2!=null)
				corner2.Dispose();
			if(corner3!=null)
				corner3.Dispose();
			if(corner4!=null)
				corner4.Dispose();
		}
		
		/// <summary>
		/// Draws a framed button with a centered caption: the whole rectangle is filled black, then
		/// refilled one pixel inside so a 1-pixel black border remains, then the four 5x5 corner
		/// images are drawn over the corners.
		/// </summary>
		public void DrawButton(string caption, int x, int y, int width, int height, Color foreground, Color background, bool useLargeFont){
			if (sf != 1)
			{
				checked
				{
					x = (int)(sf * x);
					y = (int)(sf * y);
					width = (int)(sf * width);
					height = (int)(sf * height);
				}
			}
		
			checked
			{
				g.FillRectangle(App.Brushes.Black, x, y, width, height);
				gp.FillRectangle(App.Brushes.Black, x, y, width, height);
	
				// The normal image gets the caller's background, while the pressed image always
				// gets the shared pressed background brush set in the constructor.
				brushBG = new SolidBrush(background);
				g.FillRectangle(brushBG,x+1,y+1,width-2,height-2);
				brushBG.Dispose();
				gp.FillRectangle(brushPressedBG, x + 1, y + 1, width - 2, height - 2);
				
				g.DrawImage(corner1, new Rectangle(x,y,5,5),0,0,5,5,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
				g.DrawImage(corner2, new Rectangle(x + width-5,y,5,5),0,0,5,5,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
				g.DrawImage(corner3, new Rectangle(x + width-5,y+height-5,5,5),0,0,5,5,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
				g.DrawImage(corner4, new Rectangle(x,y+height-5,5,5),0,0,5,5,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
				
				gp.DrawImage(corner1, new Rectangle(x,y,5,5),0,0,5,5,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
				gp.DrawImage(corner2, new Rectangle(x + width-5,y,5,5),0,0,5,5,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
				gp.DrawImage(corner3, new Rectangle(x + width-5,y+height-5,5,5),0,0,5,5,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
				gp.DrawImage(corner4, new Rectangle(x,y+height-5,5,5),0,0,5,5,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
			}
			// The caption is drawn in the caller's foreground on the normal image and in the
			// pressed foreground brush on the pressed image.
			brushFG = new SolidBrush(foreground);
			if (useLargeFont)
			{
				checked
				{
					// The large-font rectangle is shifted one pixel right and one pixel up
					// relative to the button.
					var rectangle = new Rectangle(x + 1, y - 1, width, height);
					DrawText.DrawString(g, caption, fontLarge, brushFG,
					                    rectangle, Enums.ContentAlignment.MiddleCenter, false, true);
					DrawText.DrawString(gp, caption, fontLarge, brushPressedFG, 
					                    rectangle, Enums.ContentAlignment.MiddleCenter, false, true);
				}
			}
			else
			{
				var rectangle = new Rectangle(x, y, width, height);
				DrawText.DrawString(g, caption, font, brushFG, 
				                    rectangle, Enums.ContentAlignment.MiddleCenter, false, true);
				DrawText.DrawString(gp, caption, font, brushPressedFG, 
				                    rectangle, Enums.ContentAlignment.MiddleCenter, false, true);
			}
			brushFG.Dispose();
		}

		/// <summary>
		/// Draws the same frame as the caption overload and centers an icon in it; the icon images
		/// are drawn at their own pixel size, not scaled by sf.
		/// </summary>
		public void DrawButton(Bitmap icon, Bitmap iconPressed, int x, int y, int width, int height, Color foreground, Color background){
			if (sf != 1)
			{
				checked
				{
					x = (int)(sf * x);
					y = (int)(sf * y);
					width = (int)(sf * width);
					height = (int)(sf * height);
				}
			}
			checked
			{
				g.FillRectangle(App.Brushes.Black, x, y, width, height);
				gp.FillRectangle(App.Brushes.Black, x, y, width, height);
	
				brushBG = new SolidBrush(background);
				g.FillRectangle(brushBG,x+1,y+1,width-2,height-2);
				brushBG.Dispose();
				gp.FillRectangle(brushPressedBG, x + 1, y + 1, width - 2, height - 2);
				
				g.DrawImage(corner1, new Rectangle(x,y,5,5),0,0,5,5,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
				g.DrawImage(corner2, new Rectangle(x + width-5,y,5,5),0,0,5,5,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
				g.DrawImage(corner3, new Rectangle(x + width-5,y+height-5,5,5),0,0,5,5,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
				g.DrawImage(corner4, new Rectangle(x,y+height-5,5,5),0,0,5,5,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
				
				gp.DrawImage(corner1, new Rectangle(x,y,5,5),0,0,5,5,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
				gp.DrawImage(corner2, new Rectangle(x + width-5,y,5,5),0,0,5,5,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
				gp.DrawImage(corner3, new Rectangle(x + width-5,y+height-5,5,5),0,0,5,5,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
				gp.DrawImage(corner4, new Rectangle(x,y+height-5,5,5),0,0,5,5,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
				
				// Centering uses integer division: width 40 and an icon 16 wide give an offset of
				// 12; an icon wider than the button gets a negative offset and extends past the
				// frame.
				g.DrawImage(icon, new Rectangle(x + (width - icon.Width) / 2, 
				                                y+ (height - icon.Height) / 2, 
				                                icon.Width, icon.Height), 0, 0, 
				            icon.Width, icon.Height, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
				gp.DrawImage(iconPressed, new Rectangle(x + (width - iconPressed.Width) / 2, 
				                                y+ (height - iconPressed.Height) / 2, 
				                                iconPressed.Width, iconPressed.Height), 0, 0, 
				            iconPressed.Width, iconPressed.Height, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			}
		}

		/// <summary>
		/// Places the two icons without a frame at the scaled x and y, at their own unscaled size;
		/// both images share the same top-left corner.
		/// </summary>
		public void DrawButton(Bitmap icon, Bitmap iconPressed, int x, int y)
		{
			if (sf != 1)
			{
				checked
				{
					x = (int)(sf * x);
					y = (int)(sf * y);
				}
			}
			
			g.DrawImage(icon, new Rectangle(x , y,
			                                icon.Width, icon.Height), 0, 0, 
			            icon.Width, icon.Height, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			gp.DrawImage(iconPressed, new Rectangle(x , y, 
			                                iconPressed.Width, iconPressed.Height), 0, 0, 
			            iconPressed.Width, iconPressed.Height, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
		}
		
		/// <summary>
		/// Draws only the framed button with the border, fill and corners of the other overloads,
		/// and no caption or icon.
		/// </summary>
		public void DrawButton(int x, int y, int width, int height, Color background){
			if (sf != 1)
			{
				checked
				{
					x = (int)(sf * x);
					y = (int)(sf * y);
					width = (int)(sf * width);
					height = (int)(sf * height);
				}
			}
			
			checked
			{
				g.FillRectangle(App.Brushes.Black, x, y, width, height);
				gp.FillRectangle(App.Brushes.Black, x, y, width, height);
	
				brushBG = new SolidBrush(background);
				g.FillRectangle(brushBG,x+1,y+1,width-2,height-2);
				brushBG.Dispose();
				gp.FillRectangle(brushPressedBG, x + 1, y + 1, width - 2, height - 2);
				
				g.DrawImage(corner1, new Rectangle(x,y,5,5),0,0,5,5,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
				g.DrawImage(corner2, new Rectangle(x + width-5,y,5,5),0,0,5,5,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
				g.DrawImage(corner3, new Rectangle(x + width-5,y+height-5,5,5),0,0,5,5,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
				g.DrawImage(corner4, new Rectangle(x,y+height-5,5,5),0,0,5,5,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
				
				gp.DrawImage(corner1, new Rectangle(x,y,5,5),0,0,5,5,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
				gp.DrawImage(corner2, new Rectangle(x + width-5,y,5,5),0,0,5,5,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
				gp.DrawImage(corner3, new Rectangle(x + width-5,y+height-5,5,5),0,0,5,5,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
				gp.DrawImage(corner4, new Rectangle(x,y+height-5,5,5),0,0,5,5,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
			}
		}
		
		/// <summary>
		/// The normal-state keypad image that all draw calls have painted into.
		/// </summary>
		public Bitmap KeypadBitmap{
			get {return kp;}
		}
		
		/// <summary>
		/// The pressed-state keypad image, laid out identically to KeypadBitmap.
		/// </summary>
		public Bitmap KeypadPressedBitmap{
			get {return kpp;}
		}
		
		/// <summary>
		/// Each set rebuilds both fonts: Tahoma 8 and 14 when sf is 1, otherwise 2+6*sf and
		/// 4+10*sf, so sf 2 gives 14 and 24.
		/// </summary>
		public bool FontBold{
			get {return fontBold;}
			set {
				fontBold=value;
				FontStyle fs;
				if(fontBold) {
					fs = FontStyle.Bold;
				} else {
					fs= FontStyle.Regular;
				}			
				if(sf==1) {
					font = new Font("Tahoma", 8, fs);
					fontLarge = new Font("Tahoma", 14, fs);
				} else {
					font = new Font("Tahoma", (float)(2+6*sf),fs);
					fontLarge = new Font("Tahoma", (float)(4+10*sf), fs);
				}
			}
		}
	}
}
