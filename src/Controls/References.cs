/*
 * A reference panel with three tabs (elements, constants and recent), a group dropdown, and
 * Details and Recall buttons that are copied from two pre-drawn bitmap strips. A tab change or a
 * new group choice runs UpdateTabs and the group handlers, which show one list or the periodic
 * table and refill it through LoadElements or LoadConstants. A mouse press is matched to a button
 * region, and a release in that same region toggles a dropdown or runs Details or Recall. Those
 * two methods pick the selected IReferenceItem for the current tab. Recall turns the item's value
 * into a DimensionalValue, passes it to App, and adds the item to the front of a recent list of at
 * most 20 entries, which FormatAndSave writes out.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Globalization;
using FenveVo;
using FenveVo.Forms;
using FenveVo.Enums;

namespace FenveVo.Controls
{
	public class References : Control
	{
		private ReferenceValueListBox lstConstants;
		private ReferenceValueListBox lstRecent;
		private ReferenceValueListBox lstElements;
		private SuperscriptListBox cboConstantGroups;
		private SuperscriptListBox cboElementGroups;
		private PeriodicTable periodicTable;
		private CalcImageTabs tabs;
		/// <summary>
		/// Holds a copy of tabs.SelectedTab: 0 is elements, 1 is constants, 2 is recent. The
		/// painting and click code read this copy.
		/// </summary>
		private int selectedTab;
		private Constants constants;
		private ElementGroups selectedElementGroup;
		private ConstantGroups selectedConstantGroup;
		/// <summary>
		/// Hit rectangles in control coordinates. Each one's X and width also give the column span
		/// to copy from the button strips, whose rows start at 0.
		/// </summary>
		private Rectangle recDropdown;
		private Rectangle recRecall;
		private Rectangle recDetails;
		/// <summary>
		/// Two strips, 240 pixels wide and one button high, with the buttons in their normal state
		/// and in their pressed state. DrawImages builds them once in the constructor.
		/// </summary>
		private Bitmap buttonImage;
		private Bitmap buttonImagePressed;
		/// <summary>
		/// Set when the mouse goes down and reset to None on mouse up, so a click counts only when
		/// the press and the release land in the same region.
		/// </summary>
		private MouseRegions lastMouseRegion;
		/// <summary>
		/// Built once, on the first AllNumeric load. Slot n holds the index in Elements.Items of
		/// the element with atomic number n, and 255 marks an empty slot.
		/// </summary>
		private byte[] elementNumericList;

		public References()
		{
			constants = new Constants();

			// Tabs: Elements, Constants, Recent
			tabs = new CalcImageTabs(this, TabTypes.References, 0, 0, 3, 57, true, 0);
			tabs.MouseDown += new MouseEventHandler(tabs_MouseDown);
			// recDropdown below depends on tabs.Bottom, so the tabs must exist first.
			Controls.Add(tabs);

			// The group dropdown and the Details and Recall buttons under the tabs
			recDropdown = new Rectangle(0, tabs.Bottom + 1, 135, 17);
			// Worked layout: the dropdown covers x 0 to 135, Details starts at 138 and Recall at
			// 189. Recall's right edge is at 238, which fits inside the 240-pixel strips.
			recDetails = new Rectangle(recDropdown.Right + 3, recDropdown.Top, 49, recDropdown.Height);
			recRecall = new Rectangle(recDetails.Right + 2, recDropdown.Top, 49, recDropdown.Height);
			// Must run after the three rectangles are set, because the strips are drawn from them.
			DrawImages();

			// The lists and the periodic table below them (OnResize sizes them)
			lstElements = new ReferenceValueListBox();
			// All three lists and the periodic table share this spot; visibility decides which one
			// shows, and OnResize sets their sizes.
			lstElements.Location = new Point(0, recDropdown.Bottom + 1);
			Controls.Add(lstElements);

			lstConstants = new ReferenceValueListBox();
			lstConstants.Location = new Point(0, recDropdown.Bottom + 1);
			Controls.Add(lstConstants);

			lstRecent = new ReferenceValueListBox();
			lstRecent.Location = new Point(0, recDropdown.Bottom + 1);
			Controls.Add(lstRecent);

			periodicTable = new PeriodicTable(Elements.Items);
			periodicTable.Location = new Point(0, recDropdown.Bottom + 1);
			Controls.Add(periodicTable);

			// The dropdown lists of the groups
			cboConstantGroups = new SuperscriptListBox();
			cboConstantGroups.ShowBorder = true;
			cboConstantGroups.Visible = false;
			cboConstantGroups.SelectedIndexChanged += new EventHandler(cboConstantGroups_SelectedIndexChanged);
			// When the group list loses focus or gets Enter or Escape, the current choice is
			// committed and the list is hidden.
			cboConstantGroups.LostFocus += new EventHandler(DropdownList_LostFocus);
			cboConstantGroups.KeyDown += new KeyEventHandler(DropDownList_KeyDown);
			Controls.Add(cboConstantGroups);

			cboElementGroups = new SuperscriptListBox();
			cboElementGroups.ShowBorder = true;
			cboElementGroups.Visible = false;
			cboElementGroups.SelectedIndexChanged += new EventHandler(cboElementGroups_SelectedIndexChanged);
			cboElementGroups.LostFocus += new EventHandler(DropdownList_LostFocus);
			cboElementGroups.KeyDown += new KeyEventHandler(DropDownList_KeyDown);
			Controls.Add(cboElementGroups);

			BackColor = Color.White;

			LoadConstantGroups();
			LoadElementGroups();

			selectedTab = tabs.SelectedTab;
			// Shows the controls for the starting tab and loads its group.
			UpdateTabs();
		}

		public void Recall()
		{
			// A dispatch on the tab: each case recalls the current selection, or does nothing if
			// there is none.
			switch (tabs.SelectedTab)
			{
				case 1:
					if (lstConstants.SelectedIndex >= 0)
					{
						Recall((IReferenceItem)lstConstants.SelectedItem, true);
					}
					break;
				case 0:
					// With the periodic table shown, the selection comes from the table, not from
					// lstElements.
					if (selectedElementGroup == Enums.ElementGroups.PeriodicTable)
					{
						Recall(periodicTable.SelectedElement, true);
					}
					else if (lstElements.SelectedIndex >= 0)
					{
						Recall((IReferenceItem)lstElements.SelectedItem, true);
					}
					break;
				case 2:
					if (lstRecent.SelectedIndex >= 0)
					{
						// Recalling from the recent tab passes false, so the order of the recent
						// list stays as it is.
						Recall((IReferenceItem)lstRecent.SelectedItem, false);
					}
					break;
			}
		}
		public void Recall(IReferenceItem referenceItem, bool addToRecent)
		{
			// Convert the constant value to a DimensionalValue object
			UnitDefinition ud = DimensionalMath.GetUnitDefinition(referenceItem.GetUnits());
			// A zero value in the item's units, so that SetValueForCurrentUnits below reads the
			// number in those units.
			DimensionalValue dv = new DimensionalValue(0.0, ud, false, 0, true);
			string val = referenceItem.GetValue();
			val = val.Replace("[", "");
			val = val.Replace("]", "");
			val = val.Replace(App.NumberDecimalSeparator, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);	// the constants carry the program's decimal separator: read them in the current one
			dv.SetValueForCurrentUnits(Convert.ToDouble(val), false);

			// Give the recalled constant to the app to put in the display and perform rounding and such
			App.RecallValue(dv);

			if (addToRecent)
			{
				// The value is passed to App before this check, so recalling the item that is
				// already at the top still recalls it; it just isn't added a second time.
				if (lstRecent.Items.Count > 0 && referenceItem.Equals(lstRecent.Items[0]))
					return;

				// Add it to the list of recent constants
				lstRecent.Items.Insert(0, referenceItem);

				// Keep the list a max of 20 long
				if (lstRecent.Items.Count > 20)
				{
					// After the insert, a 21st entry can only be at index 20, so the oldest one is
					// dropped.
					lstRecent.Items.RemoveAt(20);
				}

				// Refresh the list
				lstRecent.Refresh();
			}
		}
		public void Details()
		{
			switch (tabs.SelectedTab)
			{
				case 1:
					if (lstConstants.SelectedIndex >= 0)
					{
						Details((IReferenceItem)lstConstants.SelectedItem);
					}
					break;
				case 0:
					if (selectedElementGroup == Enums.ElementGroups.PeriodicTable)
					{
						Details(periodicTable.SelectedElement);
					}
					else if (lstElements.SelectedIndex >= 0)
					{
						Details((IReferenceItem)lstElements.SelectedItem);
					}
					break;
				case 2:
					if (lstRecent.SelectedIndex >= 0)
					{
						Details((IReferenceItem)lstRecent.SelectedItem);
					}
					break;
			}

		}
		/// <summary>
		/// Opens a modal details dialog for the item and gives it two images of the Recall button,
		/// cut from the button strips.
		/// </summary>
		public void Details(IReferenceItem referenceItem)
		{
			// Get all of the details
			ReferenceDetail[] referenceDetails = referenceItem.GetReferenceDetails();

			// Draw an up-state background for the forms recall button since it is pressed (keyboard bitmap will be down)
			Bitmap recallUp = new Bitmap(recRecall.Width, recRecall.Height);
			Graphics g = Graphics.FromImage(recallUp);
			// Copies the Recall column of the normal strip; the source Y is 0 because the strip
			// holds just the button row.
			g.DrawImage(buttonImage, new Rectangle(0, 0, recRecall.Width, recRecall.Height), new Rectangle(recRecall.X, 0, recRecall.Width, recRecall.Height), GraphicsUnit.Pixel);
			g.Dispose();

			// Draw a down-state background for the forms recall button since it is not pressed (keyboard bitmap will be up)
			Bitmap recallDown = new Bitmap(recRecall.Width, recRecall.Height);
			g = Graphics.FromImage(recallDown);
			g.DrawImage(buttonImagePressed, new Rectangle(0, 0, recRecall.Width, recRecall.Height), new Rectangle(recRecall.X, 0, recRecall.Width, recRecall.Height), GraphicsUnit.Pixel);
			g.Dispose();

			// Launch the details form
			frmReferenceDetails details = new frmReferenceDetails(this, referenceDetails, recallUp, recallDown);
			// ShowDialog blocks, so the dialog and both bitmaps can be disposed right after it
			// returns.
			details.ShowDialog();
			details.Dispose();
			recallUp.Dispose();
			recallDown.Dispose();
		}
		/// <summary>
		/// Makes the selected tab's view visible and hides the rest, then redraws the dropdown
		/// label. The recent tab gets a blank label.
		/// </summary>
		private void UpdateTabs()
		{
			switch (selectedTab)
			{
				// Elements
				case 0:
					lstConstants.Visible = false;
					lstRecent.Visible = false;
					// This does not set the element list or the table visible; the group handler
					// shows whichever one the current element group calls for, and refills the
					// list if needed.
					cboElementGroups_SelectedIndexChanged(this, new EventArgs());
					break;

				// Constants
				case 1:
					lstElements.Visible = false;
					periodicTable.Visible = false;
					lstRecent.Visible = false;
					lstConstants.Visible = true;
					// Reloads the constants for the selected group each time this tab is shown.
					cboConstantGroups_SelectedIndexChanged(this, new EventArgs());
					break;

				// Recent
				case 2:
				// Any unexpected tab index is treated like the recent tab.
				default:
					lstConstants.Visible = false;
					lstElements.Visible = false;
					periodicTable.Visible = false;
					lstRecent.Visible = true;
					break;
			}

			// Change the dropdown label
			RepaintRegion(MouseRegions.Dropdown, false);
		}
		/// <summary>
		/// The combo position equals the ConstantGroups value.
		/// cboConstantGroups_SelectedIndexChanged relies on this when it casts SelectedIndex back
		/// to the enum.
		/// </summary>
		private void LoadConstantGroups()
		{
			// Fill in the combo box
			for (int i = 0; i < 9; i++)
				cboConstantGroups.Items.Add(Enums.Names.GetName((ConstantGroups)i));

			cboConstantGroups.SelectedIndex = 0;
		}
		/// <summary>
		/// Same rule as for constants: the combo position is the ElementGroups value for each of
		/// the 12 entries.
		/// </summary>
		private void LoadElementGroups()
		{
			// Fill in the combo box
			for (int i = 0; i < 12; i++)
				cboElementGroups.Items.Add(Enums.Names.GetName((ElementGroups)i));

			cboElementGroups.SelectedIndex = 0;
		}
		private void LoadConstants()
		{
			// Bracketed with PopCursor at the end, around the refill.
			App.PushCursor();

			// Fill in the list box
			Constants.Constant[] constants = this.constants.Items;
			lstConstants.Items.Clear();

			if (selectedConstantGroup == ConstantGroups.All)
			{
				// Start at 1 because the first array item is null
				for (int i = 1; i < constants.Length; i++)
					lstConstants.Items.Add(constants[i]);
			}
			else
			{
				// Start at 1 because the first array item is null
				for (int i = 1; i < constants.Length; i++)
				{
					// Only constants whose Group matches the chosen group are added; the list
					// order follows the array.
					if (constants[i].Group == selectedConstantGroup)
					{
						lstConstants.Items.Add(constants[i]);
					}
				}
			}

			// Select the first item
			if (lstConstants.Items.Count > 0)
				lstConstants.SelectedIndex = 0;

			// Refresh the list
			lstConstants.Refresh();

			// Runs on every path, including when no constants match.
			App.PopCursor();
		}
		private void LoadElements()
		{
			App.PushCursor();

			// Fill in the list box
			Elements.Element[] elements = Elements.Items;
			lstElements.Items.Clear();

			// Do the work depending on the selected element group
			switch (selectedElementGroup)
			{
				// The periodic table group also fills the hidden list, in array order, with only
				// the entries that have a positive atomic number.
				case ElementGroups.PeriodicTable:
				case ElementGroups.AllAlpha:
					for (int i = 0; i < elements.Length; i++)
					{
						// Skip the null elements
						if (elements[i].AtomicNumber > 0)
							lstElements.Items.Add(elements[i]);
					}
					break;
				case ElementGroups.AllNumeric:
					
					// Only calculate this once
					if (elementNumericList == null)
					{
						// Slot n of the 120 slots stands for atomic number n. The byte cast below
						// means an element index can be at most 254, since 255 marks an empty
						// slot. For example, if elements[5] has atomic number 1, slot 1 holds 5
						// and that element is listed first.
						elementNumericList = new byte[120];
				
						for (int i = 0; i < elementNumericList.Length; i++)
							elementNumericList[i] = 255;

						// Start at one (array item 0 is null)
						for (int i = 1; i < elements.Length; i++)
							elementNumericList[elements[i].AtomicNumber] = (byte)i;
					}

					// Add the items to the list box in the numeric order (number 0 is the null elements)
					for (int i = 1; i < elementNumericList.Length; i++)
					{
						// Empty slots are skipped, so numbers with no element leave no gap in the
						// list.
						if (elementNumericList[i] < 255)
							lstElements.Items.Add(elements[elementNumericList[i]]);
					}

					break;
				case ElementGroups.AlkaliMetals:
				case ElementGroups.AlkalineEarthMetals:
				case ElementGroups.TransitionMetals:
				case ElementGroups.LanthanideSeries:
				case ElementGroups.ActinideSeries:
				case ElementGroups.OtherMetals:
				case ElementGroups.Nonmetals:
				case ElementGroups.NobleGases:
				case ElementGroups.Other:
					for (int i = 0; i < elements.Length; i++)
					{
						// Each family group lists only its matching elements; the AtomicNumber
						// check leaves out the placeholder entry.
						if (elements[i].ElementGroup == selectedElementGroup && elements[i].AtomicNumber > 0)
						{
							lstElements.Items.Add(elements[i]);
						}
					}
					break;
			}

			// Select the first item
			if (lstElements.Items.Count > 0)
				lstElements.SelectedIndex = 0;

			// Refresh the list
			lstElements.Refresh();

			App.PopCursor();
		}
		
		// Event Handlers ///////////////////////////////////////////
		private void tabs_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Reads the tab that was just selected and swaps the view.
			App.KeyClick();
			
			selectedTab = tabs.SelectedTab;
			UpdateTabs();
		}
		private void cboConstantGroups_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The cast relies on LoadConstantGroups adding the groups in enum order. UpdateTabs
			// also calls this handler, so switching to the constants tab reloads the list.
			selectedConstantGroup = (ConstantGroups)cboConstantGroups.SelectedIndex;
			LoadConstants();

			// Repaint
			RepaintRegion(MouseRegions.Dropdown, false);

			// Done
			cboConstantGroups.Visible = false;
		}
		private void cboElementGroups_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			selectedElementGroup = (ElementGroups)cboElementGroups.SelectedIndex;
			// The periodic table view shows the table without refilling the hidden list.
			if (selectedElementGroup != ElementGroups.PeriodicTable)
			{
				periodicTable.Visible = false;
				lstElements.Visible = true;
				LoadElements();
			}
			else
			{
				lstElements.Visible = false;
				periodicTable.Visible = true;
			}

			// Repaint
			RepaintRegion(MouseRegions.Dropdown, false);

			// Done
			cboElementGroups.Visible = false;
		}
		/// <summary>
		/// Losing focus counts as a choice: the group now selected is applied, and then the list is
		/// closed.
		/// </summary>
		private void DropdownList_LostFocus(object sender, System.EventArgs e)
		{
			if (cboConstantGroups.Visible)
			{
				cboConstantGroups_SelectedIndexChanged(this, new EventArgs());
				cboConstantGroups.Visible = false;
			}

			if (cboElementGroups.Visible)
			{
				cboElementGroups_SelectedIndexChanged(this, new EventArgs());
				cboElementGroups.Visible = false;
			}
		}

		// Overrides ////////////////////////////////////////////////
		protected override void OnResize(EventArgs e)
		{
			// Resize the list
			lstConstants.Size = new Size(Width, Height - lstConstants.Top - 1);
			lstRecent.Size = lstConstants.Size;
			lstElements.Size = lstConstants.Size;
			// The list tops are at tabs.Bottom + 1 + 17 + 1, which is tabs.Bottom + 19, so this
			// height takes the table exactly to the bottom edge.
			periodicTable.Size = new Size(Width, Height - tabs.Bottom - 19);
			
			base.OnResize(e);
		}

		// Mouse Handling ///////////////////////////////////////////////////////////

		protected override void OnPaint(PaintEventArgs e)
		{
			// Refresh the dropdown label
			Rectangle destRec = new Rectangle(0, recDropdown.Top, buttonImage.Width, buttonImage.Height);
			Rectangle srcRec = new Rectangle(0, 0, buttonImage.Width, buttonImage.Height);
			// Draws the whole normal strip at the button row; RepaintRegion then draws the label,
			// or blanks the dropdown on the recent tab.
			e.Graphics.DrawImage(buttonImage, destRec, srcRec, GraphicsUnit.Pixel);

			RepaintRegion(MouseRegions.Dropdown, false);

			base.OnPaint (e);
		}
		enum MouseRegions
		{
			None = 0,
			Dropdown,
			Details,
			Recall
		}
		/// <summary>
		/// A press on a region draws it pressed until the mouse is released. A press anywhere else
		/// closes both group lists.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Find out where the user pressed
			lastMouseRegion = GetMouseRegion(e.X, e.Y);
			
			if (lastMouseRegion != MouseRegions.None)
			{
				// Draw it pressed
				RepaintRegion(lastMouseRegion, true);
			}
			else
			{
				cboConstantGroups.Visible = false;
				if (cboElementGroups != null)
					cboElementGroups.Visible = false;
			}

			base.OnMouseDown (e);
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (lastMouseRegion != MouseRegions.None)
			{
				// Releasing outside the region that was pressed cancels the click, but the button
				// is still drawn back up.
				if (lastMouseRegion == GetMouseRegion(e.X, e.Y))
				{
					ProcessRegionClick(lastMouseRegion);
				}

				RepaintRegion(lastMouseRegion, false);
				lastMouseRegion = MouseRegions.None;
			}
		
			base.OnMouseUp (e);
		}
		MouseRegions GetMouseRegion(int x, int y)
		{
			// The bounds include both edges, so X + Width still hits. The gaps of 3 and 2 pixels
			// keep the three regions apart.
			if (recDropdown.X <= x && recDropdown.X + recDropdown.Width >= x && recDropdown.Y <= y && recDropdown.Y + recDropdown.Height >= y)
			{
				return MouseRegions.Dropdown;
			}
			else if (recDetails.X <= x && recDetails.X + recDetails.Width >= x && recDetails.Y <= y && recDetails.Y + recDetails.Height >= y)
			{
				return MouseRegions.Details;
			}
			else if (recRecall.X <= x && recRecall.X + recRecall.Width >= x && recRecall.Y <= y && recRecall.Y + recRecall.Height >= y)
			{
				return MouseRegions.Recall;
			}

			return MouseRegions.None;
		}
		void ProcessRegionClick(MouseRegions mouseRegion)
		{
			// Key click
			App.KeyClick();

			switch (mouseRegion)
			{
				// On the recent tab a dropdown click only plays the key click.
				case MouseRegions.Dropdown:
					// Switch what we display in the dropdown and combobox depending on what tab the user is currently on
					if (selectedTab == 1)
					{
						// Show the combo if it isn't visible
						if (!cboConstantGroups.Visible)
						{
							// The open list sits just below the dropdown, is 2 pixels wider than
							// it, and runs to the bottom of the control.
							cboConstantGroups.Bounds = new Rectangle(recDropdown.X, recDropdown.Bottom, recDropdown.Width + 2, Height - recDropdown.Bottom);
							
							cboConstantGroups.BringToFront();
							cboConstantGroups.Visible = true;
							// It takes focus so that a later LostFocus closes it.
							cboConstantGroups.Focus();
						}
						else
						{
							cboConstantGroups.Visible = false;
						}
					}
					else if (selectedTab == 0)
					{
						// Show the combo if it isn't visible
						if (!cboElementGroups.Visible)
						{
							cboElementGroups.Bounds = new Rectangle(recDropdown.X, recDropdown.Bottom, recDropdown.Width + 2, Height - recDropdown.Bottom);

							cboElementGroups.BringToFront();
							cboElementGroups.Visible = true;
							cboElementGroups.Focus();
						}
						else
						{
							cboElementGroups.Visible = false;
						}
					}
					break;
				case MouseRegions.Details:
					Details();
					break;
				case MouseRegions.Recall:
					Recall();
					break;
			}
		}
		/// <summary>
		/// Draws the normal strip first, then copies it into the pressed strip and redraws the
		/// Details and Recall buttons there with a pressed fill and gray captions. On the dropdown,
		/// the pressed strip gets a black arrow area with a white arrow. One button image,
		/// buttonPiece, is drawn once for each state and pasted onto both button spots.
		/// </summary>
		void DrawImages()
		{
			// Create the button image
			int width = 240;
			int height = recDropdown.Height;
			buttonImage = new Bitmap(width, height);
			Graphics g = Graphics.FromImage(buttonImage);

			SolidBrush forecolor = new SolidBrush(Color.FromArgb(159, 159, 159));
			SolidBrush shadow = new SolidBrush(Color.FromArgb(193, 193, 193));
			SolidBrush activeTab = new SolidBrush(Color.FromArgb(235, 185, 130));
			SolidBrush selectedList = new SolidBrush(Color.FromArgb(246, 248, 255));

			g.FillRectangle(App.Brushes.White, 0, 0, width, height);

			// Draw the dropdown button
			g.FillRectangle(shadow, recDropdown.X, 0, recDropdown.Width, recDropdown.Height);
			g.FillRectangle(selectedList, recDropdown.X + 1, 1, recDropdown.Width - 12, recDropdown.Height - 2);
			g.FillRectangle(selectedList, recDropdown.X + recDropdown.Width - 10, 1, 9, recDropdown.Height - 2);
			Bitmap ddb = App.Images.ArrowDDBlack;
			g.DrawImage(ddb, new Rectangle(recDropdown.X + recDropdown.Width - 8, (recDropdown.Height - ddb.Height) / 2 + 1, ddb.Width, ddb.Height), 0, 0, ddb.Width, ddb.Height, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);

			// Create the detail-recall buttons
			Bitmap buttonPiece = new Bitmap(recRecall.Width, recRecall.Height);
			Graphics temp = Graphics.FromImage(buttonPiece);
			
			// Draw the frame of the button
			temp.FillRectangle(App.Brushes.Black, 0, 0, recRecall.Width, recRecall.Height);
			temp.FillRectangle(activeTab, 1, 1, recRecall.Width - 2, recRecall.Height - 2);

			// Round the corners of the buttons
			Bitmap cornerTopLeft, cornerTopRight, cornerBottomRight, cornerBottomLeft;
			App.DrawUtilities.GetButtonCorners(out cornerTopLeft, out cornerTopRight, out cornerBottomRight, out cornerBottomLeft, App.Brushes.White, false);
			// Each corner is a 5 by 5 image laid over a corner of the framed button.
			temp.DrawImage(cornerTopLeft, new Rectangle(0, 0, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			temp.DrawImage(cornerTopRight, new Rectangle(recRecall.Width - 5, 0, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			temp.DrawImage(cornerBottomRight, new Rectangle(recRecall.Width - 5, recRecall.Height - 5, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			temp.DrawImage(cornerBottomLeft, new Rectangle(0, recRecall.Height - 5, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);

			// Draw the part onto the appropriate button onto the button holders
			g.DrawImage(buttonPiece, new Rectangle(recDetails.X, 0, recDetails.Width, recDetails.Height), 0, 0, buttonPiece.Width, buttonPiece.Height, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			g.DrawImage(buttonPiece, new Rectangle(recRecall.X, 0, recRecall.Width, recRecall.Height), 0, 0, buttonPiece.Width, buttonPiece.Height, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			Font regular8 = App.Fonts.Regular8;
			string	text	= "Recall";
			SizeF size	= g.MeasureString(text, regular8);
			// Centered in the button: for example, a caption 30 pixels wide in the 49-pixel Recall
			// button starts at 189 + 9.5.
			g.DrawString(text, regular8, App.Brushes.Black, recRecall.X + (recRecall.Width - size.Width) / 2, (recRecall.Height - size.Height) / 2);

			text	= "Details";
			size	= g.MeasureString(text, regular8);
			g.DrawString(text, regular8, App.Brushes.Black, recDetails.X + (recDetails.Width - size.Width) / 2, (recDetails.Height - size.Height) / 2);

			// This copy already holds the normal dropdown and captions; the code below only paints
			// over the parts that differ.
			buttonImagePressed = new Bitmap(buttonImage);
			g.Dispose();
			g = Graphics.FromImage(buttonImagePressed);
			
			// Draw the frame of the button
			temp.FillRectangle(App.Brushes.Black, 0, 0, recRecall.Width, recRecall.Height);
			SolidBrush pressedTab = new SolidBrush(Color.FromArgb(250, 250, 230));
			temp.FillRectangle(pressedTab, 1, 1, recRecall.Width - 2, recRecall.Height - 2);
			pressedTab.Dispose();

			// Round the corners of the buttons
			temp.DrawImage(cornerTopLeft, new Rectangle(0, 0, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			temp.DrawImage(cornerTopRight, new Rectangle(recRecall.Width - 5, 0, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			temp.DrawImage(cornerBottomRight, new Rectangle(recRecall.Width - 5, recRecall.Height - 5, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			temp.DrawImage(cornerBottomLeft, new Rectangle(0, recRecall.Height - 5, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			temp.Dispose();

			// Draw the part onto the appropriate button onto the button holders
			g.DrawImage(buttonPiece, new Rectangle(recDetails.X, 0, recDetails.Width, recDetails.Height), 0, 0, buttonPiece.Width, buttonPiece.Height, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			g.DrawImage(buttonPiece, new Rectangle(recRecall.X, 0, recRecall.Width, recRecall.Height), 0, 0, buttonPiece.Width, buttonPiece.Height, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			buttonPiece.Dispose();
			
			// Redraw the dropdown background 
			g.FillRectangle(App.Brushes.Black, recDropdown.X + recDropdown.Width - 10, 1, 9, recDropdown.Height - 2);		
			Bitmap ddbPressed = App.Images.ArrowDDWhite;
			g.DrawImage(ddbPressed, new Rectangle(recDropdown.X + recDropdown.Width - 8, (recDropdown.Height - ddbPressed.Height) / 2 + 1, ddbPressed.Width, ddbPressed.Height), 0, 0, ddbPressed.Width, ddbPressed.Height, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);

			text	= "Recall";
			size	= g.MeasureString(text, regular8);
			g.DrawString(text, regular8, forecolor, recRecall.X + (recRecall.Width - size.Width) / 2, (recRecall.Height - size.Height) / 2);

			text	= "Details";
			size	= g.MeasureString(text, regular8);
			g.DrawString(text, regular8, forecolor, recDetails.X + (recDetails.Width - size.Width) / 2, (recDetails.Height - size.Height) / 2);
			
			g.Dispose();

			forecolor.Dispose();
			shadow.Dispose();
			activeTab.Dispose();
			selectedList.Dispose();
		}
		/// <summary>
		/// Paints one button straight onto the control, outside the paint cycle, by copying its
		/// column from the normal or pressed strip. For the dropdown it also draws the label. An
		/// unknown region invalidates the whole control.
		/// </summary>
		void RepaintRegion(MouseRegions mouseRegion, bool pressed)
		{
			// Get the area of the region
			Rectangle r;
			switch (mouseRegion)
			{
				case MouseRegions.Dropdown:
					r = recDropdown;
					break;
				case MouseRegions.Details:
					r = recDetails;
					break;
				case MouseRegions.Recall:
					r = recRecall;
					break;
				default:
					Invalidate();
					return;
			}

			// Get ready to draw
			Graphics g = CreateGraphics();

			// Draw the button depending if we are up or down
			if (mouseRegion == MouseRegions.Dropdown && selectedTab== 2)
			{
				// The recent tab has no groups, so the dropdown area is cleared to white.
				g.FillRectangle(App.Brushes.White, recDropdown);
			}
			else
			{
				Rectangle srcrec = new Rectangle(r.X, 0, r.Width, r.Height);
				if (pressed)
					g.DrawImage(buttonImagePressed, r, srcrec, GraphicsUnit.Pixel);
				else
					g.DrawImage(buttonImage, r, srcrec, GraphicsUnit.Pixel);
			}

			// Draw the actual text
			if (mouseRegion == MouseRegions.Dropdown)
			{
				RepaintDropdownText(g);
			}

			g.Dispose();

		}
		/// <summary>
		/// The label is the text of the selected group for the elements or constants tab. On other
		/// tabs, or when no group is selected, nothing is drawn.
		/// </summary>
		void RepaintDropdownText(Graphics g)
		{
			string selectedtext = "";
			if (selectedTab == 1)
			{
				if (cboConstantGroups.SelectedIndex > -1)
				{
					selectedtext = cboConstantGroups.SelectedItem.ToString();
				}
			}
			else if (selectedTab == 0)
			{
				if (cboElementGroups.SelectedIndex > -1)
				{
					selectedtext = cboElementGroups.SelectedItem.ToString();
				}
			}
			// Fill in the combo if the user has a selected item
			if (selectedtext.Length > 0)
			{
				// Draw the currently selected constant group
				SizeF size = g.MeasureString(selectedtext, App.Fonts.Regular8);
				// The label starts 2 pixels in from the left and is centered vertically in the
				// dropdown.
				g.DrawString(selectedtext, App.Fonts.Regular8, App.Brushes.Black, recDropdown.X + 2, recDropdown.Y + ((recDropdown.Height - size.Height) / 2));
			}
		}
		/// <summary>
		/// Writes the recent list as "Recent:" followed by one line per entry, numbered from 1, for
		/// example "  1: name - value units". An empty list writes nothing.
		/// </summary>
		public void FormatAndSave(StreamWriter sw)
		{
			try	// All exceptions in this method are unimportant
			{
				if (lstRecent.Items.Count > 0)
				{
					sw.WriteLine("Recent:");
					for (int i = 1; i <= lstRecent.Items.Count; i++)
					{
						// Each entry has its own try block, so one failing entry doesn't stop the
						// ones after it.
						try
						{
							IReferenceItem	item	= (IReferenceItem)lstRecent.Items[i - 1];
							sw.WriteLine("  " + i.ToString() + ": " + item.GetName() + " - " + item.GetValue() + " " + item.GetUnits());
						}
						catch
						{
						}
					}
				}
			}
			catch
			{
			}
		}
		
		// This gets the enter and ESC key presses for the combo and tries to close out of it
		private void DropDownList_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Enter:
				case Keys.Escape:
					// Enter and Escape both keep the group now selected: the handler reloads for
					// it and hides the list.
					if (cboConstantGroups.Visible)
						cboConstantGroups_SelectedIndexChanged(this, new EventArgs());
					if (cboElementGroups.Visible)
						cboElementGroups_SelectedIndexChanged(this, new EventArgs());
					break;
			}
		}
	
		/// <summary>
		/// A single line of reference detail that can itself be recalled through IReferenceItem.
		/// GetName returns LongName, not Caption.
		/// </summary>
		public struct ReferenceDetail : IReferenceItem
		{
			// Public
			public string LongName;
			public string Caption;
			public string Text;
			public bool IsRecallable;
			public string Value;
			public string Units;
			public string Notes;

			private IReferenceItem Parent;

			public ReferenceDetail(string longName, string caption, string text, bool isRecallable, string val, string units, IReferenceItem parent, string notes)
			{
				LongName = longName;
				Caption = caption;
				Text = text;
				IsRecallable = isRecallable;
				Value = val;
				Units = units;
				Parent = parent;
				Notes = notes;
			}

			// IReferenceItem Members
			public string GetName()
			{
				return LongName;
			}
			public string GetValue()
			{
				return Value;
			}
			public string GetUnits()
			{
				return Units;
			}
			public ReferenceDetail[] GetReferenceDetails()
			{
				// Opening details for a detail shows its parent's details again, so this needs a
				// non-null parent.
				return Parent.GetReferenceDetails();
			}
		}
		/// <summary>
		/// Anything that can be listed, recalled or shown in details. Recall parses GetValue as a
		/// number, and GetUnits must be a unit string that DimensionalMath can resolve.
		/// </summary>
		public interface IReferenceItem
		{
			string GetName();
			string GetValue();
			string GetUnits();
			ReferenceDetail[] GetReferenceDetails();
		}
	}
}
