using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using FenveVo.Enums;
using FenveVo;
using FenveVo.Windows.Forms;

namespace FenveVo.Controls
{
	/// <summary>
	/// Arguments for the CalcImageDisplayEventHandler delegate.
	/// </summary>
	public class CalcImageDisplayEventArgs : EventArgs
	{
		/// <summary>
		/// The tap-sensitive region where the user pressed on the display.
		/// </summary>
		private CalcImageDisplayRegions region;

		/// <summary>
		/// The rectangle on the screen defining the tap sensitive region pressed.
		/// </summary>
		private Rectangle regionRectangle;

		/// <summary>
		/// Intializes a new instance of the CalcImageDisplayEventArgs class.
		/// </summary>
		/// <param name="r"></param>
		/// <param name="rRect"></param>
		public CalcImageDisplayEventArgs( CalcImageDisplayRegions r, Rectangle rRect): base() 
		{
			region = r;
			regionRectangle = rRect;
		}
		/// <summary>
		/// Get or set the ID of the tap sensitive region affected by this event.
		/// </summary>
		public CalcImageDisplayRegions Region
		{
			get{return region;}
			set{region = value;}
		}
		/// <summary>
		/// Get or set the regional rectangle affected by this event.
		/// </summary>
		public Rectangle RegionRectangle
		{
			get{return regionRectangle;}
			set{regionRectangle = value;}
		}
		
	}

	#region public delegates
	/// <summary>
	/// Defines the event handler delegate for the CalcImageDisplayEventHandler event.
	/// </summary>
	public delegate void CalcImageDisplayEventHandler(object sender, CalcImageDisplayEventArgs e);
	#endregion

	/// <summary>
	/// Calculator display user control.
	/// </summary>
	public partial class CalcImageDisplay : Panel
	{
		/// <summary>
		/// Stores last state of display so it can be restored after the context menu
		/// has been closed.
		/// </summary>
		private bool popupWasDisplayed = false;

		/// <summary>
		/// Identifies the graphic region on the display that has been pressed most recently.
		/// </summary>
		private CalcImageDisplayRegions lastRegionPressed = CalcImageDisplayRegions.None;
		/// <summary>
		/// Identifies the graphic region on the display that has been clicked most recently.
		/// </summary>
		private CalcImageDisplayRegions lastRegionClicked = CalcImageDisplayRegions.None;

		/// <summary>
		/// Defines the shared event handler for all convert value-related MenuItems.
		/// </summary>
		public event EventHandler ConvertValue;

		/// <summary>
		/// Brush used to draw text on the calculator display.
		/// </summary>
		private SolidBrush displayBrush = new SolidBrush(Color.Black);

		/// <summary>
		/// Brush used to draw text on the calculator display when the value is in an editable state.
		/// </summary>
		private SolidBrush displayBrushEditable = new SolidBrush(Color.Blue);

		/// <summary>
		/// DimensionalValue selected for conversion.
		/// </summary>
		public DimensionalValue dvSelected;


		/// <summary>
		/// Screen coordinates for the y-value (top) region of the image display.
		/// </summary>
		private Rectangle yValueRectangle;
		/// <summary>
		/// Screen coordinates for the x-value (bottom) region of the image display.
		/// </summary>
		private Rectangle xValueRectangle;
		/// <summary>
		/// Screen coordinates for the remainder value on the x-value (bottom) display line.
		/// </summary>
		private Rectangle remValueRectangle;
		/// <summary>
		/// Screen coordinates for the unit type (drop down) region of the image display.
		/// </summary>
		private Rectangle uDropDownRectangle;
		/// <summary>
		/// Screen coordinates for the unit type value region of the image display.
		/// </summary>
		private Rectangle uValueRectangle;
		/// <summary>
		/// Screen coordinates for the convert units region of the image display.
		/// </summary>
		private Rectangle convertButtonRectangle;
		/// <summary>
		/// Screen coordinates for the stack button region of the image display.
		/// </summary>
		private Rectangle stackRectangle;
		/// <summary>
		/// Screen coordinates for the FIS checkbox region of the image display.
		/// </summary>
		private Rectangle fisCheckRectangle;
		/// <summary>
		/// Screen coordinates for the Decimal checkbox region of the image display.
		/// </summary>
		private Rectangle decCheckRectangle;
		/// <summary>
		/// Last area of the image that was pressed.
		/// </summary>
		private Rectangle lastRegionRectangle;

		/// <summary>
		/// Dimensional value image is bound to for x-value.
		/// </summary>
		private DimensionalValue xDV;
		/// <summary>
		/// Dimensional value image is bound to for y-value.
		/// </summary>
		private DimensionalValue yDV;

		/// <summary>
		/// Bitmap used to draw the image to display a normal state.
		/// </summary>
		private Image displayImage;
		/// <summary>
		/// Bitmap used to redraw regions that were pressed.
		/// </summary>
		private Image pressedImage;
		/// <summary>
		/// Units (lower case symbol) the checkbox part of the images was last drawn for.
		/// </summary>
		private string checkboxUnits = null;

		/// <summary>
		/// Indicates that one of the tap-active regions was pressed.
		/// </summary>
		public event CalcImageDisplayEventHandler CalcDisplayPressed;
		/// <summary>
		/// Indicates that one of the tap-active regions have been clicked.
		/// </summary>
		public event CalcImageDisplayEventHandler CalcDisplayClicked;

        /// <summary>
        /// Initializes a new instance of the CalcImageDisplay class.
        /// </summary>
        /// <param name="parent"></param>
		public CalcImageDisplay( Control parent)
		{
			// InitDisplay creates the images first, so Bounds can take their 240 x 59 size.
			InitDisplay();
			// Parent is set before Bounds so the fallback size can use Parent.Width.
			Parent = parent;
			if( displayImage == null)
			{
				Bounds = new Rectangle( 0, 0, Parent.Width, 60);
			}
			else
			{
				Bounds = new Rectangle( 0, 0, displayImage.Width, displayImage.Height);
			}
			InitContextMenu();
		}

		private void InitDisplay()
		{
			// A default value gives the display something to draw before XValue is set.
			xDV = new DimensionalValue();
			DrawGraphicsFromMainDisplay();
			InitRegions();
		}

		/// <summary>
		/// Draws the two images of the main display (240 x 59, the width of the form): the normal
		/// one and the pressed one, from which pressed buttons and checked checkboxes are copied.
		/// The layout is the one InitRegions sets: stack button at the left, Y line above the
		/// X line, FIS/DEC checkboxes, unit drop down and convert button at the right.
		/// </summary>
		private void DrawGraphicsFromMainDisplay()
		{
			// Both images have the same size and layout, so any rectangle can be copied from one
			// to the other pixel for pixel.
			displayImage = new Bitmap( 240, 59);
			pressedImage = new Bitmap( 240, 59);

			Graphics graphics = Graphics.FromImage( displayImage);
			DrawDisplayImage( graphics, App.Brushes.TabBackground);
			graphics.Dispose();

			graphics = Graphics.FromImage( pressedImage);
			DrawDisplayImage( graphics, App.Brushes.TabHighlightPressed);
			graphics.Dispose();
		}

		/// <summary>
		/// Draws the static parts of one display image, its buttons filled with the given brush.
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="buttonBrush"></param>
		private void DrawDisplayImage( Graphics graphics, SolidBrush buttonBrush)
		{
			// frame and value background
			graphics.FillRectangle( App.Brushes.Black, 0, 0, 240, 59);
			graphics.FillRectangle( App.Brushes.DDBackground, 1, 1, 238, 57);
			// line between the Y and the X value
			graphics.FillRectangle( App.Brushes.Gray193, 19, 19, 154, 1);

			// stack button with the Y and X indicators
			graphics.FillRectangle( App.Brushes.Black, 2, 2, 15, 55);
			// Both images get the same shapes, and only this brush differs, which gives buttons
			// their pressed look in pressedImage.
			graphics.FillRectangle( buttonBrush, 3, 3, 13, 53);
			DrawText.DrawString( graphics, "Y", App.Fonts.Bold8, App.Brushes.Black,
				new Rectangle( 2, 2, 15, 17), FenveVo.Enums.ContentAlignment.MiddleCenter, false, false);
			DrawText.DrawString( graphics, "X", App.Fonts.Bold8, App.Brushes.Black,
				new Rectangle( 2, 20, 15, 22), FenveVo.Enums.ContentAlignment.MiddleCenter, false, false);
			graphics.FillPolygon( App.Brushes.Black, new Point[] { new Point( 6, 47), new Point( 13, 47), new Point( 9, 51)});

			// unit drop down
			graphics.FillRectangle( App.Brushes.Black, 175, 20, 63, 18);
			graphics.FillRectangle( buttonBrush, 176, 21, 61, 16);
			graphics.FillPolygon( App.Brushes.Black, new Point[] { new Point( 227, 27), new Point( 234, 27), new Point( 230, 31)});

			// convert button
			graphics.FillRectangle( App.Brushes.Black, 175, 39, 63, 18);
			graphics.FillRectangle( buttonBrush, 176, 40, 61, 16);
			DrawText.DrawString( graphics, "Convert", App.Fonts.Bold8, App.Brushes.Black,
				new Rectangle( 175, 39, 63, 18), FenveVo.Enums.ContentAlignment.MiddleCenter, false, false);
		}

		/// <summary>
		/// Sets the tap sensitive regions of the display and the rectangles the values are drawn in.
		/// </summary>
		private void InitRegions()
		{
			stackRectangle			= new Rectangle( 2, 2, 15, 55);
			yValueRectangle			= new Rectangle( 19, 2, 152, 17);
			// The remainder is drawn inside this rectangle, at its bottom left, but it has no tap
			// region of its own.
			xValueRectangle			= new Rectangle( 19, 20, 154, 37);
			// remainder: bottom left of the X line, clear of the right aligned X value
			remValueRectangle		= new Rectangle( 21, 41, 100, 16);
			// DrawDisplayImage leaves the checkbox areas empty. UpdateCheckboxPartOfImage paints
			// them into both images on the first draw.
			fisCheckRectangle		= new Rectangle( 173, 2, 33, 17);
			decCheckRectangle		= new Rectangle( 206, 2, 33, 17);
			uDropDownRectangle		= new Rectangle( 175, 20, 63, 18);
			uValueRectangle			= new Rectangle( 177, 21, 46, 16);
			convertButtonRectangle	= new Rectangle( 175, 39, 63, 18);
		}

		/// <summary>
		/// Redraws the FIS and DEC checkboxes of both images (unchecked in the normal image, checked in
		/// the pressed one) for the units of the X value: the FIS box names the non-decimal form of the
		/// units (FIS feet-inch-sixteenths, HMS, DMS or FRC fraction) and is greyed for number bases,
		/// which are always shown as they are.
		/// </summary>
		public void UpdateCheckboxPartOfImage()
		{
			string units = "";
			if( xDV != null && xDV.UnitDefinition != null)
			{
				units = xDV.UnitDefinition.Symbol.ToLower();
			}
			// checkboxUnits starts as null, which never equals a string, so the first call always
			// draws the checkboxes. Later calls redraw only when the units change.
			if( units == checkboxUnits)
			{
				return;
			}
			checkboxUnits = units;

			string fisLabel = "FRC";
			SolidBrush fisBrush = App.Brushes.Black;
			// Units not listed keep "FRC" in black, and the number bases keep "FRC" in grey.
			switch( units)
			{
				case "ft":
				case "in":
					fisLabel = "FIS";
					break;
				case "hr":
				case "min":
				case "s":
					fisLabel = "HMS";
					break;
				case "deg":
					fisLabel = "DMS";
					break;
				case "bin":
				case "oct":
				case "hex":
					fisBrush = App.Brushes.Gray159;
					break;
			}

			Graphics graphics = Graphics.FromImage( displayImage);
			DrawCheckbox( graphics, fisCheckRectangle, fisLabel, fisBrush, false);
			DrawCheckbox( graphics, decCheckRectangle, "DEC", App.Brushes.Black, false);
			graphics.Dispose();

			graphics = Graphics.FromImage( pressedImage);
			DrawCheckbox( graphics, fisCheckRectangle, fisLabel, fisBrush, true);
			DrawCheckbox( graphics, decCheckRectangle, "DEC", App.Brushes.Black, true);
			graphics.Dispose();
		}

		/// <summary>
		/// Draws a checkbox with its label into the given rectangle of an image.
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="rect"></param>
		/// <param name="label"></param>
		/// <param name="labelBrush"></param>
		/// <param name="check"></param>
		private void DrawCheckbox( Graphics graphics, Rectangle rect, string label, SolidBrush labelBrush, bool check)
		{
			graphics.FillRectangle( App.Brushes.DDBackground, rect);
			// The 9 x 9 box is centred vertically. With a height of 17 it starts 4 px down, so for
			// fisCheckRectangle at (173, 2) it lies at (175, 6).
			Rectangle box = new Rectangle( rect.Left + 2, rect.Top + (rect.Height - 9) / 2, 9, 9);
			graphics.FillRectangle( App.Brushes.Black, box);
			graphics.FillRectangle( App.Brushes.White, box.Left + 1, box.Top + 1, 7, 7);
			if( check)
			{
				Pen checkPen = new Pen( Color.Blue, 2);
				graphics.DrawLines( checkPen, new Point[] { new Point( box.Left + 2, box.Top + 4),
					new Point( box.Left + 4, box.Top + 6), new Point( box.Left + 8, box.Top + 1)});
				checkPen.Dispose();
			}
			// The label starts 11 px in, just right of the box, which ends at 2 + 9.
			DrawText.DrawString( graphics, label, App.Fonts.Bold7, labelBrush,
				new Rectangle( rect.Left + 11, rect.Top, rect.Width - 11, rect.Height),
				FenveVo.Enums.ContentAlignment.MiddleLeft, false, false);
		}

		/// <summary>
		/// Makes the specified region of the display as invalid.
		/// </summary>
		/// <param name="region"></param>
		public void InvalidateRegion( CalcImageDisplayRegions region)
		{
			switch( region)
			{
				// None repaints the whole control.
				case CalcImageDisplayRegions.None:
					Invalidate();
					break;
				case CalcImageDisplayRegions.FIS:
					Invalidate( fisCheckRectangle);
					break;
				case CalcImageDisplayRegions.DEC:
					Invalidate( decCheckRectangle);
					break;
				case CalcImageDisplayRegions.YValue:
					Invalidate( yValueRectangle);
					break;
				case CalcImageDisplayRegions.XValue:
					Invalidate( xValueRectangle);
					break;
				case CalcImageDisplayRegions.Stack:
					Invalidate( stackRectangle);
					break;
				case CalcImageDisplayRegions.UnitType:
					Invalidate( uDropDownRectangle);
					break;
				case CalcImageDisplayRegions.ConvertUnits:
					Invalidate( convertButtonRectangle);
					break;
				default:
					// nop
					break;
			}
		}
		/// <summary>
		/// Draws the image for display, using either the normal display graphic or the pressed
		/// graphic depending to reflect the last region of the display pressed by the user.
		/// </summary>
		/// <param name="graphics"></param>
		private void DrawDisplayBackground( Graphics graphics)
		{
			// While a region is pressed, only its rectangle is drawn, from pressedImage. No other
			// part of the background is drawn in that paint.
			if( lastRegionPressed != CalcImageDisplayRegions.None)
			{
				graphics.DrawImage( pressedImage, lastRegionRectangle, lastRegionRectangle, GraphicsUnit.Pixel);
			}
			else
			{
				graphics.DrawImage( displayImage, 0, 0);
			}
		}

		/// <summary>
		/// Draws the unit type, with different colors to denote edit state of the value.
		/// </summary>
		/// <param name="graphics"></param>
		private void DrawUnit( Graphics graphics)
		{
			// Brings the checkbox images in line with the current units before anything copies
			// from them. App.lastUnit is updated on every paint.
			UpdateCheckboxPartOfImage();
			if( xDV != null)
			{
				App.lastUnit = xDV.UnitDefinition;
				string unitSymbol = xDV.UnitDefinition.Symbol;
				if( xDV.Editable)
				{
					DrawText.DrawString( graphics, unitSymbol,
						App.Fonts.Bold9, displayBrushEditable,
						uValueRectangle,
						FenveVo.Enums.ContentAlignment.MiddleRight, false, false);
				}
				else
				{
					DrawText.DrawString( graphics, unitSymbol,
						App.Fonts.Bold9, displayBrush,
						uValueRectangle,
						FenveVo.Enums.ContentAlignment.MiddleRight, false, false);
				}
			}
		}

		/// <summary>
		/// Draws the X value.
		/// </summary>
		/// <param name="graphics"></param>
		private void DrawX(Graphics graphics)
		{
			UpdateCheckboxPartOfImage();
			if( xDV != null)
			{
				DrawValue.RenderDimensionalValue( xDV, xValueRectangle, graphics, false, false, true, App.Fonts.XNormal, App.Brushes.Black);
			}

			// The remainder is shown only in fraction form.
			if( xDV != null && xDV.Remainder != null && !xDV.DisplayAsDecimal)
			{
				// draw remainder min units
				DrawValue.RenderDimensionalValue( "REM: ", xDV.Remainder, remValueRectangle, graphics, false, true, false, App.Fonts.YNormal, App.Brushes.Red);
			}

		}
		/// <summary>
		/// Draws the Y value.
		/// </summary>
		/// <param name="graphics"></param>
		private void DrawY(Graphics graphics)
		{
			if( yDV != null)
			{
				DrawValue.RenderDimensionalValue( yDV, yValueRectangle, graphics, true, false, false, App.Fonts.YNormal, App.Brushes.Black);
			}
		}

		/// <summary>
		/// Draws the FIS and DEC buttons, and a differently colored checkmark on the
		/// one corresponding to the current display setting.
		/// </summary>
		/// <param name="graphics"></param>
		private void DrawChecks( Graphics graphics)
		{
			if( xDV == null)
			{
				return;
			}
			if( lastRegionPressed != CalcImageDisplayRegions.FIS || lastRegionPressed != CalcImageDisplayRegions.DEC)
			{
				// The checked box is copied from pressedImage and the other from displayImage. FIS
				// is checked in fraction form and DEC in decimal form.
				if( !xDV.DisplayAsDecimal)
				{
					graphics.DrawImage( pressedImage, fisCheckRectangle, fisCheckRectangle, GraphicsUnit.Pixel);
					graphics.DrawImage( displayImage, decCheckRectangle, decCheckRectangle, GraphicsUnit.Pixel);
				}
				else
				{
					graphics.DrawImage( pressedImage, decCheckRectangle, decCheckRectangle, GraphicsUnit.Pixel);
					graphics.DrawImage( displayImage, fisCheckRectangle, fisCheckRectangle, GraphicsUnit.Pixel);
				}
			}
			else
			{
				if( !xDV.DisplayAsDecimal)
				{
					graphics.DrawImage( displayImage, decCheckRectangle, decCheckRectangle, GraphicsUnit.Pixel);
					graphics.DrawImage( pressedImage, fisCheckRectangle, fisCheckRectangle, GraphicsUnit.Pixel);
				}
				else
				{
					graphics.DrawImage( displayImage, fisCheckRectangle, fisCheckRectangle, GraphicsUnit.Pixel);
					graphics.DrawImage( pressedImage, decCheckRectangle, decCheckRectangle, GraphicsUnit.Pixel);
				}
			}
		}

		/// <summary>
		/// Draws the entire display.
		/// </summary>
		/// <param name="graphics"></param>
		private void DrawDisplay( Graphics graphics)
		{
			// The background comes first and everything else is drawn on top of it. DrawUnit
			// refreshes the checkbox images before DrawChecks copies from them.
			DrawDisplayBackground(graphics);
			DrawUnit( graphics);
			DrawY( graphics);
			DrawX( graphics);
			DrawChecks( graphics);
		}

		/// <summary>
		/// Returns which tap region (if any) the specified point lies in.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		private CalcImageDisplayRegions GetRegion(int x, int y)
		{
			CalcImageDisplayRegions region = CalcImageDisplayRegions.None;

			// The first rectangle that contains the point wins. Contains counts the left and top
			// edges but not the right and bottom ones. Points in no rectangle, such as on the
			// frame, give None.
			if( uDropDownRectangle.Contains( x, y))
			{
				region = CalcImageDisplayRegions.UnitType;
			}
			else if( convertButtonRectangle.Contains( x, y))
			{
				region = CalcImageDisplayRegions.ConvertUnits;
			}
			else if( fisCheckRectangle.Contains( x, y))
			{
				region = CalcImageDisplayRegions.FIS;
			}
			else if( decCheckRectangle.Contains( x, y))
			{
				region = CalcImageDisplayRegions.DEC;
			}
			else if( stackRectangle.Contains( x, y))
			{
				region = CalcImageDisplayRegions.Stack;
			}
			else if( xValueRectangle.Contains( x, y))
			{
				region = CalcImageDisplayRegions.XValue;
			}
			else if( yValueRectangle.Contains( x, y))
			{
				region = CalcImageDisplayRegions.YValue;
			}
			return region;
		}

		/// <summary>
		/// Gets the rectangle associated with the specified tap-regions.
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		private Rectangle GetRegionRectangle( CalcImageDisplayRegions r)
		{
			Rectangle rect;

			switch( r)
			{
				case CalcImageDisplayRegions.FIS:
					rect = fisCheckRectangle;
					break;
				case CalcImageDisplayRegions.DEC:
					rect = decCheckRectangle;
					break;
				case CalcImageDisplayRegions.YValue:
					rect = yValueRectangle;
					break;
				case CalcImageDisplayRegions.XValue:
					rect = xValueRectangle;
					break;
				case CalcImageDisplayRegions.Stack:
					rect = stackRectangle;
					break;
				case CalcImageDisplayRegions.UnitType:
					rect = uDropDownRectangle;
					break;
				case CalcImageDisplayRegions.ConvertUnits:
					rect = convertButtonRectangle;
					break;
				case CalcImageDisplayRegions.None:
				default:
					// None and any unlisted region map to the whole control.
					rect = Bounds;
					break;
			}
			return rect;

		}

		/// <summary>
		/// Paints the display.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Drawing first lets Paint subscribers, raised by base.OnPaint, draw on top.
			DrawDisplay( e.Graphics);
			base.OnPaint (e);
		}
		/// <summary>
		/// Handles the MouseDown event of the CalcImageDisplay.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
            // Repaints once after a context menu was shown, before the new press is handled.
            ForceRedraw();
			// only respond to mouse down events if this control is focused
			int tabIndex = Parent.Controls.IndexOf(this);

			// if not already selected, do so
			bool isSelected = Parent.Controls[tabIndex].Focused;
			if( !isSelected)
			{
				isSelected = base.Focus();
			}
			// The press counts only if the control has focus at this point. If focusing failed,
			// the press is ignored.
			if( Parent.Controls[tabIndex].Focused)
			{
				lastRegionPressed = GetRegion( e.X, e.Y);
				// lastRegionClicked is kept after the mouse up resets lastRegionPressed, so the
				// context menu knows whether the Y or the X value was targeted.
				lastRegionClicked = lastRegionPressed;		// save for later context menu handling
				if( lastRegionPressed != CalcImageDisplayRegions.None)
				{
					lastRegionRectangle = GetRegionRectangle( lastRegionPressed);
					CalcImageDisplayEventArgs args = new CalcImageDisplayEventArgs( lastRegionPressed,
						lastRegionRectangle);
					OnDisplayPressed( args);
				}
			}
			base.OnMouseDown (e);
		}
		/// <summary>
		/// Handles the MouseUp event of the CalcImageDisplay.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			int tabIndex = Parent.Controls.IndexOf(this);
			if( Parent.Controls[tabIndex].Focused && lastRegionPressed != CalcImageDisplayRegions.None)
			{
				// A click needs the left button released in the same region it was pressed in.
				// Releasing elsewhere only ends the pressed look.
				if( e.Button == MouseButtons.Left && lastRegionPressed == GetRegion( e.X, e.Y))
				{
					CalcImageDisplayEventArgs args = new CalcImageDisplayEventArgs( lastRegionPressed,
						lastRegionRectangle);
					OnDisplayClicked( args);
				}
				lastRegionPressed = CalcImageDisplayRegions.None;
				// Repaints the rectangle that was pressed, now in its normal state.
				Invalidate( lastRegionRectangle);
			}
			base.OnMouseUp (e);
		}
		/// <summary>
		/// Raises the CalcDisplayPressed event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnDisplayPressed(CalcImageDisplayEventArgs e)
		{
			if( CalcDisplayPressed != null)
			{
				CalcDisplayPressed( this, e);
			}
		}

		/// <summary>
		/// Raises the CalcDisplayClicked event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnDisplayClicked(CalcImageDisplayEventArgs e)
		{
			if( CalcDisplayClicked != null)
			{
				CalcDisplayClicked( this, e);
			}
		}

		/// <summary>
		/// Gets or sets the current unit entity type from the context menu.
		/// </summary>
		public QuantityType SelectedQuantity
		{
			get{return xDV.UnitDefinition.QuantityType;}
			set
			{
				// The new quantity gets its default unit for the configured unit system.
				xDV.SetUnitsForCurrentValue( App.Settings.GetDefaultUnit( value));
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the current unit from the context menu.
		/// </summary>
		public UnitDefinition SelectedUnit
		{
			get{return xDV.UnitDefinition;}
			set
			{
				xDV.SetUnitsForCurrentValue( value);
				Invalidate();
			}
		}

		/// <summary>
		/// Sets or gets the X-Value for the display.
		/// </summary>
		public DimensionalValue XValue
		{
			get{return xDV;}
			set
			{
				// The object is stored, not copied, so later changes to it show on the next
				// repaint.
				xDV = value;
				Invalidate();
			}
		}
		/// <summary>
		/// Sets of gets the Y-Value for the display.
		/// </summary>
		public DimensionalValue YValue
		{
			get{return yDV;}
			set
			{
				yDV = value;
				Invalidate();
			}
		}

		#region Context menu methods
		
		/// <summary>
		/// Adds a context menu to this display.
		/// </summary>
		private void InitContextMenu()
		{
			ContextMenu contextMenu;
			MenuItem menuItem;
			contextMenu = new ContextMenu();

			contextMenu.Popup += new EventHandler(this.menu_Popup);

			// menu_Click turns the index of the clicked item into a MainDisplayDVContextMenuItem.
			// This order, separators included, must keep matching that enum, or every following
			// item runs the wrong action.
			menuItem = new MenuItem();
			menuItem.Text = "Copy";
			menuItem.Click += new EventHandler(this.menu_Click);
			contextMenu.MenuItems.Add(menuItem);
			menuItem = new MenuItem();
			menuItem.Text = "Paste";
			menuItem.Click += new EventHandler(this.menu_Click);
			contextMenu.MenuItems.Add(menuItem);
			menuItem = new MenuItem();
			menuItem.Text = "-";
			contextMenu.MenuItems.Add(menuItem);

			menuItem = new MenuItem();
			menuItem.Text = "Clear";
			menuItem.Click += new EventHandler(this.menu_Click);
			contextMenu.MenuItems.Add(menuItem);
			menuItem = new MenuItem();
			menuItem.Text = "-";
			contextMenu.MenuItems.Add(menuItem);

			menuItem = new MenuItem();
			menuItem.Text = "Convert";
			menuItem.Click += new EventHandler(this.menu_Click);
			contextMenu.MenuItems.Add(menuItem);
			menuItem = new MenuItem();
			menuItem.Text = "-";
			contextMenu.MenuItems.Add(menuItem);

			menuItem = new MenuItem();
			menuItem.Text = "Decimal";
			menuItem.Click += new EventHandler(this.menu_Click);
			contextMenu.MenuItems.Add(menuItem);
			menuItem = new MenuItem();
			menuItem.Text = "Fraction";
			menuItem.Click += new EventHandler(this.menu_Click);
			contextMenu.MenuItems.Add(menuItem);

			base.ContextMenu = contextMenu; 
		}
		/// <summary>
		/// Handles the Popup event of the PPCCalculator.ContextMenu. 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menu_Popup(object sender, EventArgs e)
		{
			// A right click outside the value lines, or one with no press yet, targets the X
			// value.
			if( lastRegionClicked == CalcImageDisplayRegions.None)
			{
				lastRegionClicked = CalcImageDisplayRegions.XValue;
			}
			DimensionalValue dv = null;
			if( lastRegionClicked == CalcImageDisplayRegions.YValue)
			{
				dv = yDV;
			}
			else if( lastRegionClicked == CalcImageDisplayRegions.XValue)
			{
				dv = xDV;
			}
			App.ContextMenuUtilities.UpdateMenu( base.ContextMenu, dv);
			// ForceRedraw clears the flag it tests, so it is set again here. The next mouse down
			// then repaints the display after the menu has closed.
			popupWasDisplayed = true;
			ForceRedraw();
			popupWasDisplayed = true;
		}

		/// <summary>
		/// Repaints the calc display after the context menu is closed.
		/// </summary>
		private void ForceRedraw()
		{
			if( popupWasDisplayed)
			{
				// Hides the pressed state for this one synchronous repaint so the full normal
				// image is drawn. It is then restored so a later mouse up still finds it.
				CalcImageDisplayRegions lastRegion = lastRegionPressed;
				lastRegionPressed = CalcImageDisplayRegions.None;
				Invalidate();
				this.Refresh();
				lastRegionPressed = lastRegion;
				popupWasDisplayed = false;
			}
		}
		/// <summary>
		/// Handles the Click event of the PPCCalculator.ContextMenu. 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menu_Click(object sender, EventArgs e)
		{
			DimensionalValue dv = null;
			// Regions other than the two value lines give no value, and the click then only
			// repaints.
			if( lastRegionClicked == CalcImageDisplayRegions.YValue)
			{
				dv = yDV;
			}
			else if( lastRegionClicked == CalcImageDisplayRegions.XValue)
			{
				dv = xDV;
			}

			MenuItem item = (MenuItem)sender;
			if( dv != null)
			{
				// The index counts the separators as well as the items.
				switch( (MainDisplayDVContextMenuItem)item.Parent.MenuItems.IndexOf( item))
				{
					case MainDisplayDVContextMenuItem.Copy:
						FenveVo.Windows.Forms.DataObject dObj = new FenveVo.Windows.Forms.DataObject();
						SerializableDimensionalValue sdv = dv.GetSerializableDimensionalValue();
						// Plain and Unicode text serve other applications, and the serialized
						// value lets Paste restore the full value.
						dObj.SetData( FenveVo.Windows.Forms.DataFormats.Text, sdv.currentDisplay);
						dObj.SetData( FenveVo.Windows.Forms.DataFormats.UnicodeText, sdv.currentDisplay);
						dObj.SetData( "SerializableDimensionalValue", sdv);
						FenveVo.Windows.Forms.Clipboard.SetClipboardText( sdv.currentDisplay);
						FenveVo.Windows.Forms.Clipboard.SetDataObject( dObj);
						break;
					case MainDisplayDVContextMenuItem.Paste:
						try
						{
							FenveVo.Windows.Forms.IDataObject iData = FenveVo.Windows.Forms.Clipboard.GetDataObject();
							// Only data stored as "SerializableDimensionalValue" is pasted, and
							// plain text is ignored. Any exception is shown to the user.
							if( iData.GetDataPresent( "SerializableDimensionalValue"))
							{
								SerializableDimensionalValue dropdvt = (SerializableDimensionalValue)iData.GetData( "SerializableDimensionalValue");
								dv.CopyValues( dropdvt);
							}
						}
						catch( Exception exc)
						{
							MessageBox.Show( exc.Message, App.Title);
						}
						break;
					case MainDisplayDVContextMenuItem.Clear:
						dv.ResetValue( true);
						break;
					case MainDisplayDVContextMenuItem.Convert:
						// dvSelected is set before ConvertValue is raised so handlers can read it.
						// The sender passed is the value, not this control.
						dvSelected = dv;
						if( ConvertValue != null)
						{
							ConvertValue( dv, e);
						}
						break;
					case MainDisplayDVContextMenuItem.Decimal:
						dv.DisplayAsDecimal = true;
						break;
					case MainDisplayDVContextMenuItem.Fraction:
						dv.DisplayAsDecimal = false;
						break;
					default:
						// nop
						break;
				}
			}
			// Repaints at once so the result of the chosen action shows.
			this.Refresh();
		}
		#endregion
	}

}
