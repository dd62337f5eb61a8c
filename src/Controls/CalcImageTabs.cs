/*
 * A tab strip drawn from two prebuilt bitmaps, chosen by TabTypes through DrawTabs: the whole
 * unpressed strip is painted, then the selected tab's cell is copied over it from the pressed
 * bitmap. Tabs are equal cells laid side by side horizontally or stacked vertically, so a tab's
 * rectangle and a click's tab index both come from multiplying or dividing by the cell size.
 * Changing the selection, through SelectedTab or a focused mouse click, repaints only the old and
 * new cells.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenveVo.Solvers;
using FenveVo.Enums;

namespace FenveVo.Controls
{
	/// <summary>
	/// Summary description for dummyImageTabs.
	/// </summary>
	public class dummyImageTabs
	{
		public dummyImageTabs()
		{
		}
	}
	/// <summary>
	/// Summary description for a customized tab control.
	/// </summary>
	public class CalcImageTabs : Control
	{		
		int selectedTab=0;
		TabTypes tabsID;
		Bitmap displayImage;
		/// <summary>
		/// Read with the same rectangle as source and destination, so its tabs must sit at the same
		/// pixel positions as in displayImage.
		/// </summary>
		Bitmap pressedImage;
		int imageWidth,imageHeight;		
		
		int tabWidth;
		int tabHeight;
		
		int tabCount;
		bool horizontalLayout;


		/// <summary>
		/// Use this to create tabs that are in a sub control.
		/// </summary>
		public CalcImageTabs(Control parent,TabTypes initialTabsID,int left,int top,int numberOfTabs,int sizeOfTab,bool hortzontal,int selected)
		{
            // tabsID must be set before DrawTabImages, which switches on it; the images must exist
            // before their size sets the control's bounds.
            tabsID = initialTabsID;
			selectedTab = selected;
			this.Parent = parent;
			DrawTabImages();
			
			imageWidth = displayImage.Width;
			imageHeight = displayImage.Height;
			this.Bounds = new System.Drawing.Rectangle(left,top,imageWidth,imageHeight);
			tabCount = numberOfTabs;

			horizontalLayout = hortzontal;
			// Horizontal cells span the full image height; vertical cells span the full image
			// width.
			if (hortzontal)
			{
				tabWidth = sizeOfTab;
				tabHeight = this.imageHeight;
			}
			else
			{
				tabWidth = imageWidth;
				tabHeight = sizeOfTab;

			}
		}
		public int SelectedTab
		{
			get
			{
				return selectedTab;
			}
			set
			{			
				// Invalidating the old cell before the change and the new cell after lets the next
				// paint restore the plain look there and show the pressed look here.
				if (selectedTab != value)
				{
					if (horizontalLayout)
						Invalidate(new Rectangle(selectedTab*tabWidth,0,tabWidth,tabHeight));
					else
						Invalidate(new Rectangle(0,selectedTab*tabHeight,tabWidth,tabHeight));

					selectedTab=value;

					
					if (horizontalLayout)
						Invalidate(new Rectangle(selectedTab*tabWidth,0,tabWidth,tabHeight));
					else
						Invalidate(new Rectangle(0,selectedTab*tabHeight,tabWidth,tabHeight));
				}
			}
		}
		public bool HorizontalLayout
		{
			get{return horizontalLayout;}
			set{horizontalLayout=value;}
		}
		public int TabWidth
		{
			get{return tabWidth;}
			set{tabWidth=value;}
		}
		public int TabHeight
		{
			get{return tabHeight;}
			set{tabHeight=value;}
		}
		public int TabCount
		{
			get{return tabCount;}
			set{tabCount=value;}
		}
		/// <summary>
		/// Paint the control.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Example: horizontal, tabWidth 50, selectedTab 2 copies pixels 100 to 149 across from
			// pressedImage.
			Rectangle r = new Rectangle(0,0,imageWidth,imageHeight);
			e.Graphics.DrawImage(displayImage,r,r,GraphicsUnit.Pixel);
			if (horizontalLayout)
				r = new Rectangle(selectedTab*tabWidth,0,tabWidth,tabHeight);
			else
				r = new Rectangle(0,selectedTab*tabHeight,tabWidth,tabHeight);
			e.Graphics.DrawImage(pressedImage,r,r,GraphicsUnit.Pixel);

			base.OnPaint (e);
		}
		private int GetTabPressed(int x,int y)
		{
			if (horizontalLayout)
				return x / tabWidth;			
			else
				return y / tabHeight;			
		}
		/// <summary>
		/// Handle mouse down events.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// The control checks its focus through the parent's Controls collection and asks for
			// focus if it lacks it.
			int i = this.Parent.Controls.IndexOf(this);
			
			bool x = Parent.Controls[i].Focused;
			if (!x)
				x=this.Focus();

			// Selection changes, and base.OnMouseDown runs, only when focus was obtained.
			if (Parent.Controls[i].Focused)
			{
				int p = GetTabPressed(e.X,e.Y);
				// Clicks past the last tab or on the current tab change nothing.
				if (p!=selectedTab && p >= 0 && p < tabCount)
				{
					if (horizontalLayout)
						Invalidate(new Rectangle(selectedTab*tabWidth,0,tabWidth,tabHeight));
					else
						Invalidate(new Rectangle(0,selectedTab*tabHeight,tabWidth,tabHeight));


					selectedTab=p;

					if (horizontalLayout)
						Invalidate(new Rectangle(selectedTab*tabWidth,0,tabWidth,tabHeight));
					else
						Invalidate(new Rectangle(0,selectedTab*tabHeight,tabWidth,tabHeight));
				}				
				
				base.OnMouseDown (e);

			}

		}

		
		void DrawTabImages()
		{
			// Main and Mini have their own drawers; every other TabTypes value is passed on to
			// DrawTopTabs.
			switch (tabsID)
			{
				case TabTypes.Main:					
					DrawTabs.DrawMainTabs(out displayImage,out pressedImage);
					break;

				case TabTypes.Mini:					
					DrawTabs.DrawMiniTabs(out displayImage,out pressedImage);
					break;

				default:					
					DrawTabs.DrawTopTabs(out displayImage,out pressedImage,tabsID);
					break;
			}
		}
		

	}
}
