/*
 * Draws the main screen's tab strip as two cached bitmaps, one with every tab unselected and one
 * with every tab selected, and paints the selected tab by copying its rectangle from the second
 * over the first. The constructor reads the tab order from a Tabs file under the settings path and
 * falls back to a default list; SaveTabOrder writes the order back. At most maxVisibleTabs tabs
 * are shown. When there are more, the right end of the last visible tab opens a popup that lists
 * that tab and the hidden ones, and choosing one swaps it into the last slot. Selection changes
 * raise SelectedIndexChanged.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
using FenveVo;
using FenveVo.Forms;
using FenveVo.Controls;
using FenveVo.Enums;

using System.IO;

using TabAlignment = FenveVo.Enums.TabAlignment;

namespace FenveVo.Controls
{
	internal class DummyMainTabs
	{
		public DummyMainTabs()
		{
		}
	}

	/// <summary>
	/// Tab strip of the main screen.  Tabs that don't fit are offered in a popup menu.
	/// </summary>
	internal class MainTabs : Control
	{
		/// <summary>
		/// Each tab cell is 29×21 px; the popup area adds 14 px to the last visible tab, making it
		/// 43 px wide, which matches the width OnPaint copies for that tab.
		/// </summary>
		private const byte tabWidth = 29;
		private const byte tabHeight = 21;
		private const byte popWidth = 14;
		
		// This is where you affect the max visible tabs
		private const byte maxVisibleTabs = 6;

		#region | Properties / Members |
		
  		/// <summary>
  		/// Holds every tab in display order; the first visibleTabCount entries are drawn and the
  		/// rest are reached through the popup.
  		/// </summary>
  		private MainTabTypes[] tabTypes;
		public MainTabTypes SelectedTab
		{
			get
			{
				return this.tabTypes[this.selectedTabIndex];
			}
			set
			{
				// Setting a tab that is not in tabTypes changes nothing and raises no event;
				// setting the tab that is already selected still invalidates and raises
				// SelectedIndexChanged.
				for(int i = 0; i < this.tabTypes.Length; i++)
					if(this.tabTypes[i] == value)
					{
						this.selectedTabIndex = (byte)i;
						this.Invalidate();
						this.OnSelectedIndexChanged(new EventArgs());
						break;
					}
			}
		}

		// Member Variables
		private Bitmap bitmap;
		/// <summary>
		/// Has the same layout as bitmap but with every tab in its selected style; OnPaint copies
		/// only the selected tab's rectangle from it.
		/// </summary>
		private Bitmap bitmapSelected;
		private byte selectedTabIndex =0;
		private byte visibleTabCount;
		/// <summary>
		/// The clickable width: the number of visible tabs times 29, plus 14 for the popup area
		/// when the tabs overflow.
		/// </summary>
		private short visibleWidth;
		private frmPopupMenu popupMenuForm;
        
		#endregion

		#region | Constructor |

		internal MainTabs()
		{
			// The default order is set first so that tabTypes.Length says how many lines to read
			// from the file.
			this.SetDefaultTabOrder();

			bool tabOrderLoaded = true;
			StreamReader sr = null;
			try
			{
				// Open Stream
				sr = new System.IO.StreamReader(App.ApplicationSettingsPath + "\\Tabs");
					
				// Read Stream
				string curLine;				
				// Each line holds one tab's integer value; a short file or any read or parse error
				// discards the partial result and restores the default order.
				for(int i = 0; i < this.tabTypes.Length; i++)
				{
					curLine = sr.ReadLine();
					if(curLine == null)
					{
						tabOrderLoaded = false;
						break;
					}
					this.tabTypes[i] = (MainTabTypes)Convert.ToInt32(curLine);
				}
			}
			catch
			{
				tabOrderLoaded = false;
			}
			finally
			{
				// Clear Stream
				if(sr != null)
					sr.Close();
			}
			
			if(!tabOrderLoaded)
				this.SetDefaultTabOrder();

			// With the default nine tabs, visibleTabCount is 6 and visibleWidth is 6*29 + 14 =
			// 188.
			if(this.tabTypes.Length <= maxVisibleTabs)
			{
				this.visibleTabCount = (byte)this.tabTypes.Length;
				this.visibleWidth = (short)(this.visibleTabCount * tabWidth);
			}
			else
			{
				this.visibleTabCount = maxVisibleTabs;
				this.visibleWidth = (short)(this.visibleTabCount * tabWidth + popWidth);
			}
		}

		#endregion

		#region | Public Methods |

		private void SetDefaultTabOrder() {
		    this.tabTypes = new MainTabTypes[] {
				//Answer FIRST TAB
				MainTabTypes.Keypad,
				MainTabTypes.Solver,
				MainTabTypes.Estimator,
				MainTabTypes.Statistics,
				MainTabTypes.Memory,
				MainTabTypes.Timers,
				MainTabTypes.Reference,
				MainTabTypes.Financial,
				MainTabTypes.Tape
				};
			}

		/// <summary>
		/// Writes one integer per line, in the order the constructor reads them back, after
		/// deleting any old file.
		/// </summary>
		public void SaveTabOrder()
		{
			
			StreamWriter sw;

			string storeFilePath = App.ApplicationSettingsPath + "\\Tabs";

			// Check if file exists
			if(File.Exists(storeFilePath)) File.Delete(storeFilePath);

			// Write file
			sw = new System.IO.StreamWriter(storeFilePath);
			for(int i = 0; i < this.tabTypes.Length; i++)
				sw.WriteLine(((int)this.tabTypes[i]).ToString());
			sw.Close();
		}

		public void ShowTabOrderDialog()
		{
			frmTabOrder tabOrdForm = new frmTabOrder(this.tabTypes);
			tabOrdForm.ShowDialog();

			// The selected tab's type is remembered so the selection follows that tab to its new
			// position.
			MainTabTypes curTabType = this.tabTypes[this.selectedTabIndex];			

			this.tabTypes = tabOrdForm.TabArray;
			// The bitmaps are redrawn because the icons are drawn into them by position.
			this.DrawTabImages();
			this.Invalidate();

			// Assigning SelectedTab finds the tab's new index and raises SelectedIndexChanged.
			this.SelectedTab = curTabType;

			tabOrdForm.Dispose();
		}

		public void RedrawTabImages()
		{
			this.DrawTabImages();
			this.Invalidate();

		}
		#endregion

		#region | Overriden Methods |
		protected override void OnPaint(PaintEventArgs e)
		{
			// The bitmaps are built on the first paint, at the control's size at that moment.
			if(this.bitmap == null)
				this.DrawTabImages();
			
			e.Graphics.DrawImage(this.bitmap,0,0);

			Rectangle tabRec;
			// The last visible tab includes the popup area, so 43 px are copied for it; selected
			// index 5 copies x = 145 to 188.
			if(this.selectedTabIndex == (this.visibleTabCount - 1))
				tabRec = new Rectangle(this.selectedTabIndex * tabWidth,0,43,tabHeight);
			else
				tabRec = new Rectangle(this.selectedTabIndex * tabWidth,0,tabWidth,tabHeight);
			e.Graphics.DrawImage(this.bitmapSelected,tabRec,tabRec,GraphicsUnit.Pixel);
			
			base.OnPaint (e);
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Clicks to the right of visibleWidth hit nothing.
			if(e.X > this.visibleWidth)
				return;

			// Tab under the cursor: x = 180 gives floor(180/29) = 6, which equals visibleTabCount
			// in the overflow case and opens the popup.
			byte xIndex = (byte)Math.Floor((double)e.X/tabWidth);
			if(xIndex == this.visibleTabCount)
			{
				// Popup Menu
				App.KeyClick();

				// Init Popup Menu
				this.popupMenuForm = new frmPopupMenu();
				this.popupMenuForm.Closing += new System.ComponentModel.CancelEventHandler(this.popupMenuForm_Closing);
				// The popup starts at index visibleTabCount - 1, so popup item 0 is the tab
				// currently in the last visible slot.
				for(int i = this.visibleTabCount - 1; i < this.tabTypes.Length; i++)
					this.popupMenuForm.AddMenuItem(Names.GetMainTabBitmap(tabTypes[i]), Names.GetName(tabTypes[i]));
				this.popupMenuForm.Init(29,85);
				
				Rectangle screenLocation = this.Parent.RectangleToScreen(this.Bounds);
				// The popup is placed directly above the strip, with its left edge 1 px inside the
				// last visible tab.
				this.popupMenuForm.Location = new Point(screenLocation.Left + (this.visibleTabCount - 1) * tabWidth + 1, screenLocation.Top - this.popupMenuForm.Height);

				// Show Popup Menu
				this.popupMenuForm.Show();
				
			}
			else
			{
				// Tab Selection																
				App.KeyClick();

				// Same tab was clicked....
				if(xIndex == this.selectedTabIndex)
					return;
				
				// New Tab was clicked...
				this.selectedTabIndex = xIndex;
				this.Invalidate();
				this.OnSelectedIndexChanged(new EventArgs());
			}

			base.OnMouseDown (e);
		}
		private void popupMenuForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(!popupMenuForm.Canceled && this.popupMenuForm.SelectedIndex >= 0)
			{
				// A popup index maps back by adding visibleTabCount - 1; with six visible tabs,
				// popup item 2 is tabTypes[7], which swaps with tabTypes[5] and becomes selected.
				int index = this.visibleTabCount + popupMenuForm.SelectedIndex - 1;
				MainTabTypes tempTabType = this.tabTypes[index];
				this.tabTypes[index] = this.tabTypes[this.visibleTabCount - 1];
				this.tabTypes[this.visibleTabCount - 1] = tempTabType;
				this.selectedTabIndex = (byte)(this.visibleTabCount - 1);

				// The bitmaps are rebuilt because the icon in the last slot changed.
				this.DrawTabImages();
				this.Invalidate();
				this.OnSelectedIndexChanged(new EventArgs());
      
			}

			popupMenuForm.Dispose();
		}
		#endregion

		#region | Events |
		public event System.EventHandler SelectedIndexChanged;
		protected virtual void OnSelectedIndexChanged(EventArgs e)
		{
			if(SelectedIndexChanged != null)
				SelectedIndexChanged(this, e);
		}
		#endregion

		#region | Private Methods |
		/// <summary>
		/// Rebuilds both bitmaps at the control's current size. It first draws the unselected strip
		/// with a black top line and, on overflow, the widened last tab with a small upward
		/// triangle near its right end. It then draws the same layout in the selected style, and
		/// finally each visible tab's icon, centred in its cell, on both bitmaps.
		/// </summary>
		private void DrawTabImages()
		{			
			// Main Bitmaps
			if(this.bitmap != null)
				this.bitmap.Dispose();
			if(this.bitmapSelected != null)
				this.bitmapSelected.Dispose();
			this.bitmap = new Bitmap(this.Width,this.Height);
			Graphics g = Graphics.FromImage(this.bitmap);
			this.bitmapSelected = new Bitmap(this.Width,this.Height);
			Graphics sg = Graphics.FromImage(this.bitmapSelected);

			// Draw Tabs
			Bitmap tempBitmap =  DrawTabs.DrawSingleTab(tabWidth,tabHeight,TabAlignment.Bottom ,App.Brushes.White,false);			
			g.FillRectangle(App.Brushes.White,0,0,this.Width,this.Height);
			Rectangle source = new Rectangle(0,1,tabWidth,tabHeight-1);
			Rectangle destination;			
			// On overflow, a copy of the tab is drawn 14 px further right first and the visible
			// tabs are drawn over it, so the last tab appears 43 px wide.
			if(this.tabTypes.Length > this.visibleTabCount)
			{
				destination = new Rectangle((this.visibleTabCount - 1) * tabWidth + popWidth,1,tabWidth,tabHeight-1);
				g.DrawImage(tempBitmap,destination,source,GraphicsUnit.Pixel);				
			}
			for(int i = 0; i < this.visibleTabCount; i++)
			{
				destination = new Rectangle(i * tabWidth,1,tabWidth,tabHeight-1);
				g.DrawImage(tempBitmap,destination,source,GraphicsUnit.Pixel);				
			}
			g.FillRectangle(App.Brushes.Black,0,0,this.Width,1);

			if(this.tabTypes.Length > this.visibleTabCount)
			{
				// Small patches of the tab image are copied onto the right edge of the last
				// regular cell, at x = 6*29 - 2 = 172 with six visible tabs, which lies inside the
				// widened last tab.
				source = new Rectangle(3,3,2,2);
				destination = new Rectangle(this.visibleTabCount * tabWidth-2,1,2,2);
				g.DrawImage(tempBitmap,destination,source,GraphicsUnit.Pixel);				
				destination = new Rectangle(this.visibleTabCount * tabWidth-2,17,2,2);
				g.DrawImage(tempBitmap,destination,source,GraphicsUnit.Pixel);
			
				source = new Rectangle(3,19,2,1);
				destination = new Rectangle(this.visibleTabCount * tabWidth-2,19,2,1);
				g.DrawImage(tempBitmap,destination,source,GraphicsUnit.Pixel);				

				Pen tempPen = new Pen(Color.Black);
			
				// The triangle is placed relative to visibleWidth; with 188 its apex pixel is at
				// (180, 8), and the rows below it are 3, 5 and 7 px wide.
				this.bitmap.SetPixel(visibleWidth - 8, 8, Color.Black);
				g.DrawLine(tempPen,visibleWidth - 9, 9, visibleWidth - 7, 9);
				g.DrawLine(tempPen,visibleWidth - 10, 10, visibleWidth - 6, 10);
				g.DrawLine(tempPen,visibleWidth - 11, 11, visibleWidth - 5, 11);
				tempPen.Dispose();
			}

			tempBitmap.Dispose();
			tempBitmap =  DrawTabs.DrawSingleTab(tabWidth,tabHeight,TabAlignment.Bottom,App.Brushes.White,true);			
			sg.FillRectangle(App.Brushes.White,0,0,visibleWidth,tabHeight);
			sg.FillRectangle(App.Brushes.Black,0,0,visibleWidth,1);
								
			// The selected-style tab uses its full height from row 0, while the unselected copies
			// skip the image's top row and start at y = 1, below the black line.
			source = new Rectangle(0,0,tabWidth,tabHeight);
			if(this.tabTypes.Length > this.visibleTabCount)
			{
				destination = new Rectangle((this.visibleTabCount - 1) * tabWidth + popWidth,0,tabWidth,tabHeight);
				sg.DrawImage(tempBitmap,destination,source,GraphicsUnit.Pixel);				
			}
			
			for(int i = 0; i < this.visibleTabCount; i++)
			{
				destination = new Rectangle(i * tabWidth,0,tabWidth,tabHeight);
				sg.DrawImage(tempBitmap,destination,source,GraphicsUnit.Pixel);				
			}

			if(this.tabTypes.Length > this.visibleTabCount)
			{
				source = new Rectangle(5,3,2,2);
				destination = new Rectangle(this.visibleTabCount * tabWidth-2,0,2,2);
				sg.DrawImage(tempBitmap,destination,source,GraphicsUnit.Pixel);				
				source = new Rectangle(5,16,5,5);
				destination = new Rectangle(this.visibleTabCount * tabWidth-3,16,5,5);
				sg.DrawImage(tempBitmap,destination,source,GraphicsUnit.Pixel);

				Pen tempPen = new Pen(Color.Black);

				this.bitmapSelected.SetPixel(visibleWidth - 8, 8, Color.Black);
				sg.DrawLine(tempPen,visibleWidth - 9, 9, visibleWidth - 7, 9);
				sg.DrawLine(tempPen,visibleWidth - 10, 10, visibleWidth - 6, 10);
				sg.DrawLine(tempPen,visibleWidth - 11, 11, visibleWidth - 5, 11);
				tempPen.Dispose();
			}
			tempBitmap.Dispose();

			// Draw Icons...  Loop thru each visible tab and draw its icon....
			Bitmap tempIcon ;
			int iconTop_inc, iconLeft_inc;
			for(int j = 0; j < this.visibleTabCount; j++)
			{
				tempIcon = Names.GetMainTabBitmap(this.tabTypes[j]);
				// Icons are centred: for a 16×16 icon, top = (21 - 16 - 1)/2 = 2 and left = j*29 +
				// 6 + 1; the division is integer before Math.Ceiling, so an odd remainder rounds
				// down.
				iconTop_inc = (tabHeight - tempIcon.Height -1) / 2;
				iconLeft_inc = (int)(j * tabWidth + Math.Ceiling((double)((tabWidth - tempIcon.Width) / 2)) + 1);
				// The icon goes on both bitmaps so the selected tab copied in OnPaint keeps its
				// icon.
				g.DrawImage(tempIcon,new Rectangle(iconLeft_inc,iconTop_inc,tempIcon.Width,tempIcon.Height),0,0,tempIcon.Width,tempIcon.Height,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
				sg.DrawImage(tempIcon,new Rectangle(iconLeft_inc,iconTop_inc,tempIcon.Width,tempIcon.Height),0,0,tempIcon.Width,tempIcon.Height,GraphicsUnit.Pixel,App.ImageAttributes.Transparent);
			}			
      
			// Dispose
			g.Dispose();
			sg.Dispose();
		}
		#endregion
	}
}
