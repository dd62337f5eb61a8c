/*
 * Draws a vertical list of labelled buttons as two bitmaps, a normal one and a pressed one, and
 * turns clicks on it into a row index. Each constructor calls one DrawKeypadImages overload. That
 * overload builds the rows through DrawListButtons from a fixed layout chosen by listImageName,
 * from an array of solver fields, or from a fixed layout plus repeated member rows, and the
 * control is then sized to the resulting image. OnMouseDown and OnMouseUp hit-test the y
 * coordinate through GetItemPressed, which also stores that row's rectangle in pressedRect for
 * OnPaint. ListItemPressed is raised only when the press and the release land on the same row.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using FenveVo.Enums;
using FenveVo.Solvers;

namespace FenveVo.Controls
{
	public partial class CalcListImagePad : Control 
	{
		#region Private Data Members

		/// <summary>
		/// Row pitch used for hit-testing: GetItemPressed divides y by this value, so it has to
		/// match the height of the rows drawn into the bitmaps.
		/// </summary>
		private int itemHeight = 18;
		private Image kpImage;
		private Image kpPressed;
		/// <summary>
		/// Index of the row held down by the mouse, or -1 when no press is in progress; OnPaint and
		/// OnMouseUp both branch on it being non-negative.
		/// </summary>
		private int lastItemPressed = -1;
		/// <summary>
		/// Copy of pressedRect taken at mouse down, because the GetItemPressed call in OnMouseUp
		/// overwrites pressedRect with the row under the release point.
		/// </summary>
		private Rectangle lastRect;
		/// <summary>
		/// Rectangle of the row last hit-tested by GetItemPressed, spanning the full width and one
		/// itemHeight tall.
		/// </summary>
		private Rectangle pressedRect;
		/// <summary>
		/// Starts at 120 but is replaced by the built image's width in every constructor, so
		/// pressed rectangles span the real image width.
		/// </summary>
		private int imageWidth = 120;
		public string listImageName;

		#endregion
		
		#region Public Construction and Initialization
		
		/// <summary>
		/// Builds a fixed layout picked only by ListImageName; listImageName must be set before
		/// DrawKeypadImages runs because that method switches on it.
		/// </summary>
		public CalcListImagePad(Control parent, string ListImageName)
		{
			this.Parent = parent;
			this.listImageName = ListImageName;
			DrawKeypadImages();
			// The bounds are taken from the built bitmap, so the control is exactly the size of
			// its image and every row inside it can be hit-tested.
			imageWidth = kpImage.Width;
			this.Bounds = new Rectangle(0, 0, imageWidth, kpImage.Height);
		}

		/// <summary>
		/// Builds the rows from Fields, one row per field in array order, so row n of the list
		/// corresponds to Fields[n].
		/// </summary>
		public CalcListImagePad(Control parent, string ListImageName, SolverField[] Fields)
		{
			this.Parent = parent;
			this.listImageName = ListImageName;
			DrawKeypadImages(Fields);
			imageWidth = kpImage.Width;
			this.Bounds = new Rectangle(0, 0, imageWidth, kpImage.Height);
		}

		/// <summary>
		/// Builds the fixed layout for ListImageName, followed by members groups of four rows each.
		/// </summary>
		public CalcListImagePad(Control parent, string ListImageName, int members)
		{
			this.Parent = parent;
			this.listImageName = ListImageName;
			DrawKeypadImages(members);
			imageWidth = kpImage.Width;
			this.Bounds = new Rectangle(0, 0, imageWidth, kpImage.Height);
		}

		#endregion
		
		#region Public Properties

		/// <summary>
		/// Changing this after construction changes only the hit-test arithmetic; the bitmaps are
		/// already drawn and are not redrawn.
		/// </summary>
		public int ItemHeight
		{
			get { return itemHeight; }
			set { itemHeight  = value; }
		}

		#endregion
		
		#region Overriden Methods
		
		/// <summary>
		/// While a row is held down only that row is painted, using the pressed image. Source and
		/// destination are the same pressedRect, so that slice of the pressed bitmap lands in the
		/// same place without scaling. Otherwise the whole normal image is drawn at the origin.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			//Draw the proper image.
			// If the keypad image was pressed:
			if(lastItemPressed >= 0) // Paint the pressed key image
				e.Graphics.DrawImage(kpPressed, pressedRect, pressedRect, GraphicsUnit.Pixel); //pressedRect is both params on purpose
			else
				e.Graphics.DrawImage(kpImage, 0, 0); //no bounds necessary
			base.OnPaint (e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// GetItemPressed also stores the hit row's rectangle in pressedRect, and OnPaint
			// relies on that rectangle while lastItemPressed is non-negative.
			lastItemPressed = GetItemPressed(e.Y);
			if(lastItemPressed >= 0) // If an item was pressed:
			{
				// The rectangle is cached here so that OnMouseUp can still repaint this row after
				// its own hit-test replaces pressedRect.
				lastRect = pressedRect; // cache the last location
				// Only the pressed row is invalidated, so the repaint redraws just that strip with
				// the pressed image.
				Invalidate(pressedRect); // Invalidate that old spot.
			}

			base.OnMouseDown (e);
		}
		
		/// <summary>
		/// Completes a click only when a press is in progress. Releasing over a different row, or
		/// outside the image, still clears the pressed state but raises no event.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			int newItem;

			if (lastItemPressed >= 0) 
			{
				// Re-hit-tests at the release point. For example, with itemHeight 18, a press at
				// y=40 gives row 2, a release at y=50 also gives row 2 and fires the event, and a
				// release at y=60 gives row 3 and fires nothing.
				newItem = GetItemPressed(e.Y);
				if(lastItemPressed == newItem)
				{
					ListImagePadEventArgs lpdArgs = new ListImagePadEventArgs(lastItemPressed);
					OnItemPressed(lpdArgs);
				}
				// Reset before the invalidate so that the following OnPaint takes the normal-image
				// branch and the row appears released.
				lastItemPressed = -1; // get out of mouse down mode
				// lastRect is used rather than pressedRect, because pressedRect now holds the row
				// under the release point.
				Invalidate(lastRect); // Invalidate the punched in key
			}
			base.OnMouseUp (e);
		}
		#endregion
		
		// Define the event.
		public event ListImagePadEventHandler ListItemPressed;

		// Wrap the event in a protected virtual method
		// to enable derived classes to raise the event.
		protected virtual void OnItemPressed(ListImagePadEventArgs e)
		{
			// Raise the event by using the () operator.
			if (ListItemPressed != null)
				ListItemPressed(this, e);
		}

		#region Private Methods

		// Returns the index of the item at y (items are stacked every itemHeight pixels)
		// and keeps its rectangle in pressedRect, or -1 when y is off the list.
		private int GetItemPressed(int y)
		{
			// The check is against the image height, not a row count, so any y inside the control
			// maps to a row. A y at or past the bottom, possible while the mouse is captured
			// during a drag, returns -1.
			if(y < 0 || y >= kpImage.Height)
				return -1;
			// Integer division picks the row. With itemHeight 18, y=40 gives item 2 and a
			// rectangle from y=36 to y=54.
			int item = y / itemHeight;
			pressedRect = new Rectangle(0, item * itemHeight, imageWidth, itemHeight);
			return item;
		}

		/// <summary>
		/// Each field becomes either a label row or a button row carrying the field's name,
		/// read-only flag and SolverIndex. The row count passed to DrawListButtons is
		/// sFields.Length, one per field.
		/// </summary>
		private void DrawKeypadImages(SolverField[] sFields)
		{
			DrawListButtons kp = null;
			kp = new DrawListButtons(sFields.Length, 1.0d, ListButtonType.Solver, true);
			foreach(SolverField sfld in sFields)
				if(sfld.ThisIsALabel)
					kp.DrawLabelButton(sfld.Name, sfld.SolverIndex);
				else
					kp.DrawButton("", sfld.Name, "", sfld.ReadOnly, sfld.SolverIndex);

			if (kp != null)
			{
				// Both bitmaps are read from the drawer before it is disposed; the control keeps
				// them for painting.
				this.kpImage = kp.KeypadBitmap;
				this.kpPressed = kp.KeypadPressedBitmap;
				kp.Dispose();
			}
		}

		/// <summary>
		/// Draws the base rows for listImageName, then memberCount groups of four rows. bndx starts
		/// at the number of base rows and is both the index of the next row and the count passed
		/// ahead to DrawListButtons.
		/// </summary>
		private void DrawKeypadImages(int memberCount)
		{
			DrawListButtons kp = null;
			int bndx = 0;
			// Set only in the Rafters case, where the repeated groups are labelled as jacks and
			// end with a jack length row instead of a height row.
			bool isJackSubEntry = false;

			//add the flexible members to the defined list
			switch(listImageName)
			{
				case "CircleFall":
				case "CircleRise":
				{
					bndx = 6;
					// The total row count is the base rows plus four per member. For example, 6 +
					// 2*4 = 14 rows when two members are requested.
					kp = new DrawListButtons(bndx + memberCount*4, 1.0d, ListButtonType.Solver, false);
					kp.DrawButton("R", "Radius", "", false, 0);
					kp.DrawButton("M", "Middle Ordinate", "", false, 1);
					kp.DrawButton("I", "Inner Ordinate", "", false, 2);
					kp.DrawButton("A", "Half Cord", "", false, 3);
					kp.DrawButton("", "Standard Spacing", "", false, 4);
					kp.DrawButton("", "Number of Members", "", false, 5);
					break;
				}
				case "TriangleFall":
				case "TriangleRise":
				{
					bndx = 9;
					kp = new DrawListButtons(bndx + memberCount*4, 1.0d, ListButtonType.Solver, false);
					kp.DrawButton("A", "Run", "", false, 0);
					kp.DrawButton("B", "Rise", "", false, 1);
					kp.DrawButton("C", "Slope Length", "", false, 2);
					kp.DrawButton("a", "Angle to Vertical", "", false, 3);
					kp.DrawButton("b", "Angle to Horizontal", "", false, 4);
					kp.DrawButton("", "Tangent of b", "", false, 5);
					kp.DrawButton("P", "Pitch", "(rise per 12 in)", false, 6);
					kp.DrawButton("", "Standard Spacing", "", false, 7);
					kp.DrawButton("", "Number of Members", "", false, 8);
					break;
				}
				case "Rafters":
				{
					// With 22 base rows, the first jack group takes indices 22 to 25 and the
					// second takes 26 to 29.
					bndx = 22;
					kp = new DrawListButtons(bndx + memberCount*4, 1.0d, ListButtonType.Solver, false);
					kp.DrawButton("P", "Pitch", "(rise per 12 in)", false, 0);
					kp.DrawButton("a", "Angle to Horizontal", "", false, 1);
					kp.DrawButton("", "Tangent of a", "", false, 2);
					kp.DrawButton("B", "Building Run", "", false, 3);
					kp.DrawButton("BR", "Building Rise", "", false, 4);
					kp.DrawButton("BL", "Rafter Length", "", false, 5);
					kp.DrawButton("O", "Overhang Run", "", false, 6);
					kp.DrawButton("OR", "Overhang Rise", "", false, 7);
					kp.DrawButton("OL", "Overhang Length", "", false, 8);
					kp.DrawButton("T", "Total Run", "", true, 9);
					kp.DrawButton("TR", "Total Rise", "", true, 10);
					kp.DrawButton("TL", "Total Length", "", true, 11);
					kp.DrawButton("b", "Hip Angel to End", "", false, 12);
					kp.DrawButton("HP", "Hip Rafter Pitch", "", true, 13);
					kp.DrawButton("c", "Hip Rafter Angle", "", true, 14);
					kp.DrawButton("", "Tangent of c", "", true, 15);
					kp.DrawButton("H", "Hip Run", "", true, 16);
					kp.DrawButton("HL", "Hip Length", "", true, 17);
					kp.DrawButton("HO", "Hip Overhang", "", true, 18);
					kp.DrawButton("HT", "Hip Total Length", "", true, 19);
					kp.DrawButton("", "Standard Spacing", "", false, 20);
					kp.DrawButton("", "Number of Jacks", "", false, 21);
					isJackSubEntry = true;
					break;
				}
			}

			//base structure has been built.  Add flexible members
			kp.ChangeButtonType(ListButtonType.Member);
			// Members are numbered from 1 in their labels, while row indices continue from bndx.
			for(int i=1; i<=memberCount; i++)
			{
                string memberText = (isJackSubEntry ? "Jack " : "Member ") + i;

				// Each group starts with a label row at bndx and continues with three buttons at
				// bndx+1 to bndx+3.
				kp.DrawLabelButton(memberText, bndx);
				if(!isJackSubEntry)
				{
					kp.DrawButton("S", "Space Before", "", false, bndx+1);
					kp.DrawButton("X", "Horizontal Position", "", false, bndx+2);
					kp.DrawButton("H", "Height", "", false, bndx+3);
				}
				else
				{
					kp.DrawButton("S", "Space Before", "", false, bndx+1);
					kp.DrawButton("X", "Horizontal Position", "", false, bndx+2);
                    kp.DrawButton("J", "Jack Total Length", "", false, bndx + 3);
				}
				// Advances past the four rows just drawn, so the next group starts immediately
				// after this one.
				bndx += 4;
			}

			if (kp != null)
			{
				// The bitmaps are taken before Dispose, as in the other overloads.
				this.kpImage = kp.KeypadBitmap;
				this.kpPressed = kp.KeypadPressedBitmap;
				kp.Dispose();
			}
			return;
		}

		/// <summary>
		/// Chooses a fixed layout by listImageName. In every case the count passed to
		/// DrawListButtons equals the number of rows drawn, and the indices run from 0 upward in
		/// drawing order.
		/// </summary>
		private void DrawKeypadImages()
		{
			DrawListButtons kp = null;
			switch(listImageName)
			{
				case "Memory":
				{
					#region Memory
					
					// The Memory list has one row per slot, sized by App.Settings.MemoryStackSize
					// and labelled 1 to MemoryStackSize. It uses the shorter DrawButton overload
					// that takes a single label.
					kp = new DrawListButtons(App.Settings.MemoryStackSize, 1.0d, ListButtonType.Memory, false);
					for(int i=0; i<App.Settings.MemoryStackSize; i++)
						kp.DrawButton((i+1).ToString().Trim(), false, i);
					
					#endregion
					break;
				}
				case "CircleFall":
				case "CircleRise":
				{
					#region CircleFall & CircleRise

					// These are the same six base rows that the member-count overload draws for
					// the circle cases, here without any member groups.
					kp = new DrawListButtons(6, 1.0d, ListButtonType.Solver, false);
					kp.DrawButton("R", "Radius", "", false, 0);
					kp.DrawButton("M", "Middle Ordinate", "", false, 1);
					kp.DrawButton("I", "Inner Ordinate", "", false, 2);
					kp.DrawButton("A", "Half Cord", "", false, 3);
					kp.DrawButton("", "Standard Spacing", "", false, 4);
					kp.DrawButton("", "Number of Members", "", false, 5);

					#endregion
					break;
				}
				case "Stairs":
				{
					#region Stairs

					kp = new DrawListButtons(15, 1.0d, ListButtonType.Solver, false);
					kp.DrawButton("F", "Floor to Floor", "", false, 0);
					kp.DrawButton("", "Maximum Riser", "", false, 1);
					kp.DrawButton("T", "Tread Width", "", false, 2);
					kp.DrawButton("R", "Actual Riser", "", true, 3);
					kp.DrawButton("A", "Rise", "", true, 4);
					kp.DrawButton("", "Rise Remainder", "", true, 5);
					kp.DrawButton("B", "Run", "", true, 6);
					kp.DrawButton("N", "Nose to Nose", "", true, 7);
					kp.DrawButton("S", "Slope Length", "", true, 8);
					kp.DrawButton("", "S Remainder", "", true, 9);
					kp.DrawButton("a", "Angle to Horizontal", "", true, 10);
					kp.DrawButton("", "Tangent of a", "", true, 11);
					kp.DrawButton("P", "Pitch", "(rise per 12 in)", true, 12);
					kp.DrawButton("", "Number of Risers", "", true, 13);
					kp.DrawButton("", "Number of Treads", "", true, 14);

					#endregion
					break;
				}
				case "TriangleFall":
				case "TriangleRise":
				{
					#region TriangleFall & TriangleRise

					kp = new DrawListButtons(9, 1.0d, ListButtonType.Solver, false);
					kp.DrawButton("A", "Run", "", false, 0);
					kp.DrawButton("B", "Rise", "", false, 1);
					kp.DrawButton("C", "Slope Length", "", false, 2);
					kp.DrawButton("a", "Angle to Vertical", "", false, 3);
					kp.DrawButton("b", "Angle to Horizontal", "", false, 4);
					kp.DrawButton("", "Tangent of b", "", false, 5);
					kp.DrawButton("P", "Pitch", "(rise per 12 in)", false, 6);
					kp.DrawButton("", "Standard Spacing", "", false, 7);
					kp.DrawButton("", "Number of Members", "", false, 8);

					#endregion
					break;
				}
				case "Rafters":
				{
					#region Rafters

					// These are the same 22 base rows used by the member-count overload for
					// Rafters, here without any jack groups.
					kp = new DrawListButtons(22, 1.0d, ListButtonType.Solver, false);
					kp.DrawButton("P", "Pitch", "(rise per 12 in)", false, 0);
					kp.DrawButton("a", "Angle to Horizontal", "", false, 1);
					kp.DrawButton("", "Tangent of a", "", false, 2);
					kp.DrawButton("B", "Building Run", "", false, 3);
					kp.DrawButton("BR", "Building Rise", "", false, 4);
					kp.DrawButton("BL", "Rafter Length", "", false, 5);
					kp.DrawButton("O", "Overhang Run", "", false, 6);
					kp.DrawButton("OR", "Overhang Rise", "", false, 7);
					kp.DrawButton("OL", "Overhang Length", "", false, 8);
					kp.DrawButton("T", "Total Run", "", true, 9);
					kp.DrawButton("TR", "Total Rise", "", true, 10);
					kp.DrawButton("TL", "Total Length", "", true, 11);
					kp.DrawButton("b", "Hip Angel to End", "", false, 12);
					kp.DrawButton("HP", "Hip Rafter Pitch", "", true, 13);
					kp.DrawButton("c", "Hip Rafter Angle", "", true, 14);
					kp.DrawButton("", "Tangent of c", "", true, 15);
					kp.DrawButton("H", "Hip Run", "", true, 16);
					kp.DrawButton("HL", "Hip Length", "", true, 17);
					kp.DrawButton("HO", "Hip Overhang", "", true, 18);
					kp.DrawButton("HT", "Hip Total Length", "", true, 19);
					kp.DrawButton("", "Standard Spacing", "", false, 20);
					kp.DrawButton("", "Number of Jacks", "", false, 21);

					#endregion
					break;
				}
				case "Jack":
				{
					#region Jack

					// Jack and Member each draw a single three-row group, indexed from 0, with the
					// Member button type.
					kp = new DrawListButtons(3, 1.0d, ListButtonType.Member, false);
					kp.DrawButton("S", "Space Before", "", false, 0);
					kp.DrawButton("X", "Horizontal Position", "", false, 1);
					kp.DrawButton("J", "Jack Total Length", "", false, 2);

					#endregion
					break;
				}
				case "Member":
				{
					#region Member

					kp = new DrawListButtons(3, 1.0d, ListButtonType.Member, false);
					kp.DrawButton("S", "Space Before", "", false, 0);
					kp.DrawButton("X", "Horizontal Position", "", false, 1);
					kp.DrawButton("H", "Height", "", false, 2);

					#endregion
					break;
				}
				case "Circle":
				{
					#region Circle

					kp = new DrawListButtons(11, 1.0d, ListButtonType.Solver, false);
					kp.DrawButton("R", "Radius", "", false, 0);
					kp.DrawButton("D", "Diameter", "", false, 1);
					kp.DrawButton("", "Circumference", "", false, 2);
					kp.DrawButton("", "Circle Area", "", false, 3);
					kp.DrawButton("C", "Cord", "", false, 4);
					kp.DrawButton("a", "Sector Angle", "", false, 5);
					kp.DrawButton("A", "Arc Length", "", false, 6);
					kp.DrawButton("M", "Middle Ordinate", "", false, 7);
					kp.DrawButton("I", "Inner Ordinate", "", false, 8);
					kp.DrawButton("", "Sector (Pie) Area", "", false, 9);
					kp.DrawButton("", "Segment Area", "", false, 10);

					#endregion
					break;
				}
				case "Cone":
				{
					#region Cone

					kp = new DrawListButtons(8, 1.0d, ListButtonType.Solver, false);
					kp.DrawButton("R", "Radius", "", false, 0);
					kp.DrawButton("D", "Diameter", "", false, 1);
					kp.DrawButton("H", "Height", "", false, 2);
					kp.DrawButton("L", "Side Length", "", false, 3);
					kp.DrawButton("a", "Angle with Vertical", "", false, 4);
					kp.DrawButton("", "Volume", "", false, 5);
					kp.DrawButton("", "Cone Area", "", false, 6);
					kp.DrawButton("", "Bottom Area", "", false, 7);

					#endregion
					break;
				}
				case "Cube":
				{
					#region Cube

					kp = new DrawListButtons(4, 1.0d, ListButtonType.Solver, false);
					kp.DrawButton("A", "Side Length", "", false, 0);
					kp.DrawButton("D", "Diagonal Length", "", false, 1);
					kp.DrawButton("", "Volume", "", false, 2);
					kp.DrawButton("", "Area", "", false, 3);

					#endregion
					break;
				}
				case "Cylinder":
				{
					#region Cylinder

					kp = new DrawListButtons(6, 1.0d, ListButtonType.Solver, false);
					kp.DrawButton("R", "Radius", "", false, 0);
					kp.DrawButton("D", "Diameter", "", false, 1);
					kp.DrawButton("H", "Height", "", false, 2);
					kp.DrawButton("", "Volume", "", false, 3);
					kp.DrawButton("", "Cylinder Area", "", false, 4);
					kp.DrawButton("", "One End Area", "", false, 5);

					#endregion
					break;
				}
				case "RectangularBox":
				{
					#region RectangularBox

					kp = new DrawListButtons(6, 1.0d, ListButtonType.Solver, false);
					kp.DrawButton("A", "Width", "", false, 0);
					kp.DrawButton("B", "Depth", "", false, 1);
					kp.DrawButton("C", "Height", "", false, 2);
					kp.DrawButton("D", "Diagonal Length", "", false, 3);
					kp.DrawButton("", "Volume", "", false, 4);
					kp.DrawButton("", "Area", "", false, 5);

					#endregion
					break;
				}
				case "Sphere":
				{
					#region Sphere

					kp = new DrawListButtons(4, 1.0d, ListButtonType.Solver, false);
					kp.DrawButton("R", "Radius", "", false, 0);
					kp.DrawButton("D", "Diameter", "", false, 1);
					kp.DrawButton("", "Volume", "", false, 2);
					kp.DrawButton("", "Area", "", false, 3);

					#endregion
					break;
				}
				case "TriangleOblique":
				{
					#region TriangleOblique

					kp = new DrawListButtons(7, 1.0d, ListButtonType.Solver, false);
					kp.DrawButton("A", "Side A", "", false, 0);
					kp.DrawButton("B", "Side B", "", false, 1);
					kp.DrawButton("C", "Sice C", "", false, 2);
					kp.DrawButton("a", "Angle a", "", false, 3);
					kp.DrawButton("b", "Angle b", "", false, 4);
					kp.DrawButton("c", "Angle c", "", false, 5);
					kp.DrawButton("", "Area", "", true, 6);

					#endregion
					break;
				}
				case "TriangleRight":
				{
					#region TriangleRight

					kp = new DrawListButtons(8, 1.0d, ListButtonType.Solver, false);
					kp.DrawButton("A", "Run", "", false, 0);
					kp.DrawButton("B", "Rise", "", false, 1);
					kp.DrawButton("C", "Slope Length", "", false, 2);
					kp.DrawButton("a", "Angle to Vertical", "", false, 3);
					kp.DrawButton("b", "Angle to Horizontal", "", false, 4);
					kp.DrawButton("", "Tangent of b", "", false, 5);
					kp.DrawButton("P", "Pitch", "(rise per 12 in)", false, 6);
					kp.DrawButton("", "Area", "", false, 7);

					#endregion
					break;
				}
				case "TipCalculator":
				{
					#region TipCalculator

					// The financial layouts pass true as the fourth DrawListButtons argument,
					// while the geometric solver layouts pass false.
					kp = new DrawListButtons(11, 1.0d, ListButtonType.Financial, true);
					kp.DrawButton("", "Total Bill Amount", "", false, 0);
					kp.DrawButton("", "10% Tip", "", true, 1);
					// The leading spaces are part of the drawn text and indent each total row
					// under the tip row above it.
					kp.DrawButton("", "   Total with 10% Tip", "", true, 2);
					kp.DrawButton("", "15% Tip", "", true, 3);
					kp.DrawButton("", "   Total with 15% Tip", "", true, 4);
					kp.DrawButton("", "20% Tip", "", true, 5);
					kp.DrawButton("", "   Total with 20% Tip", "", true, 6);
					kp.DrawButton("", "25% Tip", "", true, 7);
					kp.DrawButton("", "   Total with 25% Tip", "", true, 8);
					kp.DrawButton("", "30% Tip", "", true, 9);
					kp.DrawButton("", "   Total with 30% Tip", "", true, 10);

					#endregion
					break;
				}
				case "InvestmentFutureValue":
				{
					#region InvestmentFutureValue

					kp = new DrawListButtons(5, 1.0d, ListButtonType.Financial, true);
					kp.DrawButton("", "Initial Investment", "", false, 0);
					kp.DrawButton("", "Periodic Investment", "", false, 1);
					kp.DrawButton("", "Interest", "(rate per period)", false, 2);
					kp.DrawButton("", "Periods", "", false, 3);
					kp.DrawButton("", "Future Value", "", true, 4);

					#endregion
					break;
				}
				case "FinInvestRequiredOneTime":
				{
					#region FinancialInvestmentRequiredOneTime

					kp = new DrawListButtons(4, 1.0d, ListButtonType.Financial, true);
					kp.DrawButton("", "Desired Future Value", "", false, 0);
					kp.DrawButton("", "Interest", "(rate per period)", false, 1);
					kp.DrawButton("", "Periods", "", false, 2);
					kp.DrawButton("", "Required Initial Investment", "", true, 3);

					#endregion
					break;
				}
				case "FinInvestRequiredPeriodic":
				{
					#region FinancialInvestmentRequiredPeriodic

					kp = new DrawListButtons(4, 1.0d, ListButtonType.Financial, true);
					kp.DrawButton("", "Desired Future Value", "", false, 0);
					kp.DrawButton("", "Interest", "(rate per period)", false, 1);
					kp.DrawButton("", "Compound Periods", "", false, 2);
					kp.DrawButton("", "Required Periodic Investment", "", true, 3);

					#endregion
					break;
				}
				case "FinLoanGeneral":
				{
					#region FinancialLoanGeneral

					kp = new DrawListButtons(6, 1.0d, ListButtonType.Financial, true);
					kp.DrawButton("", "Loan Amount", "", false, 0);
					kp.DrawButton("", "Interest", "(rate per period)", false, 1);
					kp.DrawButton("", "Payment Periods", "", false, 2);
					kp.DrawButton("", "Payment Amount", "", false, 3);
					kp.DrawButton("", "Total Payments", "", true, 4);
					kp.DrawButton("", "Total Interest", "", true, 5);

					#endregion
					break;
				}
				case "FinLoanMonthlyPay":
				{
					#region FinancialLoanMonthlyPayment

					kp = new DrawListButtons(7, 1.0d, ListButtonType.Financial, true);
					kp.DrawButton("", "Loan Amount", "", false, 0);
					kp.DrawButton("", "Interest Rate", "(annual)", false, 1);
					kp.DrawButton("", "Term", "", false, 2);
					kp.DrawButton("", "No. of Payments", "", false, 3);
					kp.DrawButton("", "Monthly Payment", "", false, 4);
					kp.DrawButton("", "Total Payments", "", true, 5);
					kp.DrawButton("", "Total Interest", "", true, 6);

					#endregion
					break;
				}
			}

			// A name that matches no case leaves kp null, so this block is skipped and neither
			// image is assigned.
			if (kp != null)
			{
				this.kpImage = kp.KeypadBitmap;
				this.kpPressed = kp.KeypadPressedBitmap;
				kp.Dispose();
			}
			return;
		}
		#endregion
	}
}
