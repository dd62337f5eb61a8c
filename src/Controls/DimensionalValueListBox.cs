/*
 * Shows a list of DimensionalValue items that the control draws itself, optionally prefixed with
 * each item's 1-based position, and drives a right-click menu for copy, paste, clear, recall,
 * convert and decimal/fraction display. The menu is built once in the constructor. Before each
 * popup, menu_Popup hands the menu, the selected value and the option flags to
 * App.ContextMenuUtilities.UpdateMenu. menu_Click turns the clicked item's position into a
 * DVContextMenuItem value. The removeOnClear flag decides whether clearing deletes items or resets
 * them in place, and actions the control does not perform itself are passed out through its
 * events.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

using FenveVo.Enums;
using FenveVo.Windows.Forms;

using Clipboard = FenveVo.Windows.Forms.Clipboard;
using DataFormats = FenveVo.Windows.Forms.DataFormats;
using DataObject = FenveVo.Windows.Forms.DataObject;
using IDataObject = FenveVo.Windows.Forms.IDataObject;

namespace FenveVo.Controls
{
	/// <summary>
	/// This control is used to display and select dimensional values.  It contains context menu
	/// handling for the various context menu options that can be utilized with dimensional values.
	/// It supports drawing items with or without numbers indicating the item's position in the 
	/// dimensional value list.
	/// </summary>
	public class DimensionalValueListBox : OwnerDrawnList
	{
		/// <summary>
		/// Raised when the user selects to paste a value into the selected List Item and AllowAutoPaste is false.
		/// </summary>
		public event EventHandler PasteValue;
		/// <summary>
		/// Raised when the RecallUnits context menu item is selected and no unit definition can be recalled.
		/// </summary>
		public event EventHandler RecallUnits;
		/// <summary>
		/// Raised when ConvertValue context menu item is selected by the user.  The 
		/// dimensional value that was converted is passed in as the sender.
		/// </summary>
		public event EventHandler ConvertValue;
		/// <summary>
		/// Raised when the ClearValue context menu item is selected by the user.
		/// </summary>
		public event EventHandler ClearValue;
		/// <summary>
		/// Raised when the ClearAllValues context menu item is selected by the user.
		/// </summary>
		public event EventHandler ClearAllValues;

		/// <summary>
		/// Option flags read by drawing, clearing and the context menu; each public setter
		/// invalidates the control so a change is redrawn.
		/// </summary>
		private bool numberedList = true;
		private bool allowPastes = true;
		private bool allowAutoPaste = true;
		/// <summary>
		/// Has no property; it is only passed to UpdateMenu together with showRecallMenu and
		/// allowPastes.
		/// </summary>
		private bool showRecallUnits = true;
		private bool showRecallMenu = true;		
		private bool removeOnClear=true;

		/// <summary>
		/// This constructor is responsible for initializing the control.
		/// </summary>
		public DimensionalValueListBox() : base()
		{
			// The item height is also the divisor OnMouseDown uses to turn a click's Y coordinate
			// into a row index.
			base.ItemHeight = 18;
			base.Font = App.Fonts.Bold9;

			// menu_Click depends on the order of the items built here, so the menu must be in
			// place before any click arrives.
			InitContextMenu();
		}
		
		/// <summary>
		/// When true, clearing deletes items from the list; when false, each cleared value is
		/// reset, made read-only and loses its unit definition, but its row stays.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		public bool RemoveOnClear
		{
			get {return this.removeOnClear;}
			set {this.removeOnClear = value; this.Invalidate();}
		}

		[System.ComponentModel.DefaultValue(true)]
		public bool ShowRecallMenu
		{
			get {return this.showRecallMenu;}
			set {this.showRecallMenu = value; this.Invalidate();}
		}
		
		/// <summary>
		/// When true, Paste copies a SerializableDimensionalValue from the clipboard straight into
		/// the selected value; when false, Paste only raises PasteValue for the owner to handle.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		public bool AllowAutoPaste
		{
			get {return this.allowAutoPaste;}
			set {this.allowAutoPaste = value; this.Invalidate();}
		}

		[System.ComponentModel.DefaultValue(true)]
		public bool AllowPastes
		{
			get {return this.allowPastes;}
			set {this.allowPastes = value; this.Invalidate();}
		}

		/// <summary>
		/// When true, each row starts with its 1-based index and a colon, and the value is shifted
		/// right to make room.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		public bool NumberedList
		{
			get {return this.numberedList;}
			set {this.numberedList = value; this.Invalidate();}
		}

		/// <summary>
		/// This method clears the currently selected item from the list.
		/// </summary>
		public void ClearSelectedItem()
		{
			DimensionalValue dv = (DimensionalValue)this.SelectedItem;
			// Follows the same clearing rule as the Clear menu item but raises no ClearValue
			// event.
			if(this.removeOnClear)
				this.Items.Remove(dv);
			else
			{				
				dv.ResetValue(true);	
				dv.Editable = false;
				dv.UnitDefinition = null;
			}
			// Refresh also calls RefreshItems, so the list redraws after a removal.
			this.Refresh();
		}

		/// <summary>
		/// This method forces all dimensional values in the list to update their formatted values.
		/// </summary>
		public void UpdateFormats()
		{
			// Each item rebuilds its formatted display string; nothing is redrawn here.
			for(int i=0;i<this.BaseItems.Count;i++)
			{
				DimensionalValue dv = (DimensionalValue)this.BaseItems[i];
				dv.UpdateCurrentValueFormattedString();
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{						
			if(this.BaseItems.Count >0)
			{
				// Row under the cursor: with TopIndex 3 and ItemHeight 18, a click at Y = 40 gives
				// 3 + 40/18 = 3 + 2 = 5, using integer division.
				int curIndex = this.TopIndex + (e.Y/this.ItemHeight);
				// Clicks below the last item are ignored completely: the selection does not change
				// and the base handler does not run.
				if(curIndex > -1 && curIndex < this.BaseItems.Count)
				{
					// The selection is set before the base handler runs, so menu handlers that
					// read SelectedItem see the clicked row.
					this.SelectedIndex = curIndex;
					base.OnMouseDown (e);
				}
			}
		}
		public override void Refresh()
		{
			base.Refresh();
			this.RefreshItems();
		}
				
		/// <summary>
		/// This property return the currently selected List Item.
		/// </summary>
		public object SelectedItem
		{
			get
			{
				// Returns null instead of throwing when no row is selected or the index is past
				// the end, for example after the selected item was removed.
				if(this.SelectedIndex >-1 && this.SelectedIndex < this.BaseItems.Count)
					return this.BaseItems[this.SelectedIndex];
				else
					return null;
			}
		}
		/// <summary>
		/// This property returns a <see cref="DimensionalValue">DimensionalValue</see> list.
		/// </summary>
		public System.Collections.IList Items
		{
			// Exposes the base list directly, so changes made through Items change what is drawn;
			// every entry is cast to DimensionalValue when drawn, so only that type belongs here.
			get {return this.BaseItems;}
		}

		protected override void OnDrawItem(object sender, DrawItemEventArgs e)
		{							
			// A negative index skips all drawing but still reaches the base handler.
			if(e.Index >-1)
			{
				// fill the list item background
				if(e.Index != this.SelectedIndex || (e.State & DrawItemState.Selected)==0)																																													
					using(SolidBrush brush = new SolidBrush(this.BackColor)) e.Graphics.FillRectangle(brush, e.Bounds);																						
				else
					e.Graphics.FillRectangle(App.Brushes.SelectedItemBackground,e.Bounds);																											
								
				// rightAlign first holds the x where the number text starts, then the x where the
				// number column ends.
				int rightAlign=0;
				if(this.numberedList)
				{
					string number = (e.Index+1).ToString() + ":";
					SizeF stringSize = e.Graphics.MeasureString(number,this.Font);
					// With more than nine items the number column is widened so two-digit labels
					// fit, and the label's right edge sits at Left+31 instead of Left+17; a 12 px
					// wide label then starts at Left+19.
					if(this.BaseItems.Count >9)
						rightAlign = (int)(e.Bounds.Left + 31 - stringSize.Width);
					else										
						rightAlign = (int)(e.Bounds.Left + 17 - stringSize.Width);

					// The number is centred vertically in the row at Top + (Height -
					// textHeight)/2.
					e.Graphics.DrawString(number,this.Font,App.Brushes.ListNumbers,rightAlign,e.Bounds.Top+(e.Bounds.Height-stringSize.Height)/2);
					// The value rectangle then starts 2 px past this edge, at Left+35 or Left+21.
					if(this.BaseItems.Count > 9)
						rightAlign = e.Bounds.Left + 33;
					else
						rightAlign = e.Bounds.Left + 19;
				}
								
				DimensionalValue dv = (DimensionalValue)this.BaseItems[e.Index];
				if(this.numberedList)
				{
					// Values that are not editable are drawn in their ReadOnlyForeColor, and
					// editable ones in the control's ForeColor.
					Rectangle valueRec = new Rectangle(rightAlign+2,e.Bounds.Y,e.Bounds.Width-rightAlign,e.Bounds.Height);
					if(!dv.Editable)
						using(SolidBrush brush = new SolidBrush(dv.ReadOnlyForeColor)) DrawValue.RenderDimensionalValue(dv,valueRec,e.Graphics,true,true,false,this.Font,brush);																					
					else					
						using(SolidBrush brush = new SolidBrush(this.ForeColor)) DrawValue.RenderDimensionalValue(dv,valueRec,e.Graphics,true,true,false,this.Font,brush);																													
				}
				else
				{
					// Without numbers, the value starts at x = 2.
					Rectangle valueRec = new Rectangle(2,e.Bounds.Y,e.Bounds.Width,e.Bounds.Height);
					if(!dv.Editable)
						using(SolidBrush brush = new SolidBrush(dv.ReadOnlyForeColor)) DrawValue.RenderDimensionalValue(dv,valueRec,e.Graphics,true,true,false,this.Font,brush);																					
					else					
						using(SolidBrush brush = new SolidBrush(this.ForeColor)) DrawValue.RenderDimensionalValue(dv,valueRec,e.Graphics,true,true,false,this.Font,brush);																									
				}
				
				// The focus rectangle marks the selected row whatever the item state reports.
				if(e.Index == this.SelectedIndex)
					e.DrawFocusRectangle();
			}
	
			base.OnDrawItem (sender, e);			
		}

		/// <summary>
		/// This method initializes the Context Menu
		/// </summary>
		private void InitContextMenu()
		{
			// Items are added in a fixed order, separators included, because menu_Click casts an
			// item's index in this menu to DVContextMenuItem; inserting or moving an entry shifts
			// every index after it.
			ContextMenu cm = new ContextMenu();		
			cm.Popup += new EventHandler(this.menu_Popup);								
			MenuItem item = new MenuItem();
			item.Text = "Copy";
			item.Click += new EventHandler(this.menu_Click);			
			cm.MenuItems.Add(item);

			item = new MenuItem();
			item.Text = "Paste";
			item.Click+=new EventHandler(this.menu_Click);
			cm.MenuItems.Add(item);

			item = new MenuItem();
			item.Text = "-";			
			cm.MenuItems.Add(item);

			item = new MenuItem();
			item.Text = "Clear";
			item.Click +=new EventHandler(this.menu_Click);
			cm.MenuItems.Add(item);

			item = new MenuItem();
			item.Text = "Clear All";
			item.Click +=new EventHandler(this.menu_Click);
			cm.MenuItems.Add(item);

			item = new MenuItem();
			item.Text = "-";			
			cm.MenuItems.Add(item);

			item = new MenuItem();
			item.Text = "Recall";
			item.Click+=new EventHandler(this.menu_Click);
			cm.MenuItems.Add(item);

			item = new MenuItem();
			item.Text = "Recall Units";
			item.Click +=new EventHandler(this.menu_Click);
			cm.MenuItems.Add(item);

			item = new MenuItem();
			item.Text = "-";			
			cm.MenuItems.Add(item);

			item = new MenuItem();
			item.Text = "Convert";
			item.Click+=new EventHandler(this.menu_Click);
			cm.MenuItems.Add(item);

			item = new MenuItem();
			item.Text = "-";			
			cm.MenuItems.Add(item);

			item = new MenuItem();
			item.Text = "Decimal";
			item.Click+=new EventHandler(this.menu_Click);
			cm.MenuItems.Add(item);

			item = new MenuItem();
			item.Text = "Fraction";
			item.Click+=new EventHandler(this.menu_Click);
			cm.MenuItems.Add(item);
										
			this.ContextMenu = cm;
		}
		
		private void menu_Popup(object sender, EventArgs e)
		{
			// Before the menu opens, UpdateMenu receives the selected value, which is null when
			// nothing is selected, together with the recall, paste and recall-units flags.
			App.ContextMenuUtilities.UpdateMenu(this.ContextMenu,(DimensionalValue)this.SelectedItem,this.showRecallMenu,this.allowPastes,this.showRecallUnits);			
		}
		private void menu_Click(object sender, EventArgs e)
		{          
			// dv is null when no row is selected; in that case only Clear All and Recall Units are
			// handled.
			DimensionalValue dv = (DimensionalValue)this.SelectedItem;		
			MenuItem item = (MenuItem)sender;
			if(dv != null)
			{
				switch((DVContextMenuItem)item.Parent.MenuItems.IndexOf(item))
				{
					case DVContextMenuItem.Copy :
						// Copy puts the display text on the clipboard as plain and Unicode text,
						// and the whole serializable value under a custom format name, so a later
						// Paste can restore it exactly while other programs still get text.
						DataObject data = new DataObject();
						SerializableDimensionalValue sdv = dv.GetSerializableDimensionalValue();
						data.SetData(DataFormats.Text, sdv.currentDisplay);
						data.SetData(DataFormats.UnicodeText, sdv.currentDisplay);
						data.SetData("SerializableDimensionalValue",sdv);
						Clipboard.SetClipboardText(sdv.currentDisplay);
						Clipboard.SetDataObject(data);
						break;
					case DVContextMenuItem.Paste :
						// Auto-paste when the clipboard holds a dimensional value.
				
						if(this.allowAutoPaste) // AutoPaste
						{
							try
							{
								IDataObject ido = Clipboard.GetDataObject();
								// Clipboard contents without the custom format are ignored
								// silently, and any exception raised while reading or copying is
								// shown in a message box instead of propagating.
								if(ido.GetDataPresent("SerializableDimensionalValue"))
								{
									SerializableDimensionalValue pasteValue = (SerializableDimensionalValue)ido.GetData("SerializableDimensionalValue");
									dv.CopyValues(pasteValue);
								}
							}
							catch (Exception pasteEx)
							{
								MessageBox.Show(pasteEx.Message,App.Title);
							}
						}
						else // No autopaste, fire event.
						{
							if(this.PasteValue != null)
								this.PasteValue(this,e);
						}
						break;
					// Behaves like ClearSelectedItem but also raises ClearValue afterwards.
					case DVContextMenuItem.Clear :		
						if(this.removeOnClear)
							this.Items.Remove(dv);
						else
						{				
							dv.ResetValue(true);	
							dv.Editable = false;
							dv.UnitDefinition = null;
						}
						this.Refresh();
						if(this.ClearValue != null)
						this.ClearValue(this,e);
						break;
					case DVContextMenuItem.ClearAll :
						// Clear All does not refresh here; the Refresh at the end of menu_Click
						// redraws the list.
						if(this.removeOnClear)
							this.Items.Clear();
						else
						{
							foreach(DimensionalValue curVal in this.Items)
							{
								curVal.ResetValue(true);
								curVal.Editable = false;
								curVal.UnitDefinition = null;
							}
						}
						if(this.ClearAllValues != null)
							this.ClearAllValues(this,e);
						break;
					case DVContextMenuItem.Recall :
						App.RecallValue(dv);
						break;
					case DVContextMenuItem.RecallUnits :
						// When the value has a unit definition, the app recalls units for it;
						// otherwise the RecallUnits event lets the owner supply them.
						if(dv.UnitDefinition != null)		
							App.RecallUnits(dv);						
						else if(this.RecallUnits != null)
							this.RecallUnits(this,e);						
						break;
					case DVContextMenuItem.Convert :
						// ConvertValue is raised with the value itself as sender, not this
						// control.
						if(this.ConvertValue != null)
							this.ConvertValue(dv,e);								
						break;
					case DVContextMenuItem.Decimal :
						dv.DisplayAsDecimal = true;
						break;
					case DVContextMenuItem.Fraction :
						dv.DisplayAsDecimal = false;
						break;
					default :
						break;
				}
			}
			else
			{
				// With no selection, Clear All still acts on every item, and Recall Units always
				// raises the event because there is no unit definition to use.
				switch((DVContextMenuItem)item.Parent.MenuItems.IndexOf(item))
				{
					case DVContextMenuItem.ClearAll :
						if(this.removeOnClear)
							this.Items.Clear();
						else
						{
							foreach(DimensionalValue curVal in this.Items)
							{
								curVal.ResetValue(true);
								curVal.Editable = false;
								curVal.UnitDefinition = null;
							}
						}
						if(this.ClearAllValues != null)
							this.ClearAllValues(this,e);
						break;
					case DVContextMenuItem.RecallUnits :
						if(this.RecallUnits != null)
							this.RecallUnits(this,e);						
						break;
				}
			}
					
			// This final Refresh redraws after any action, for example a Decimal or Fraction
			// switch that changes how a value is rendered.
			this.Refresh();
		}
	}
}
