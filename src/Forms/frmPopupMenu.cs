/*
 * Shows a borderless popup list of icon-and-caption rows and reports which row the user picked.
 * The caller adds rows with AddMenuItem, then calls Init to size the form at 20 pixels per row;
 * DrawMenu paints every row and highlights the one at SelectedIndex. After the form closes the
 * caller reads SelectedIndex and Canceled: a click or Enter on a highlighted row clears Canceled,
 * while Escape sets it. The first paint clears loading, so keys and focus loss are ignored until
 * the menu has been drawn. The closing flag stops a focus loss during closing from calling Close
 * again.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenveVo.Enums;
using ContentAlignment = FenveVo.Enums.ContentAlignment;

namespace FenveVo.Forms
{
	internal class DummyPopupMenuClass
	{
		public DummyPopupMenuClass()
		{
		}
	}

	internal class frmPopupMenu : System.Windows.Forms.Form
	{
		/// <summary>
		/// Pixel height of each row; Init, OnMouseDown and DrawMenu all use it, so row i always
		/// spans i*20 to i*20+20.
		/// </summary>
		private const int itemHeight = 20;
		private struct MenuItem
		{
			public System.Drawing.Bitmap IconBitmap;
			public string Caption;
			public MenuItem(System.Drawing.Bitmap icon, string caption)
			{
				IconBitmap = icon;
				Caption = caption;
			}
		}

		ArrayList menuItems;

		/// <summary>
		/// SelectedIndex is -1 while no row is highlighted; Canceled starts true, so a menu
		/// dismissed by losing focus reports a cancel.
		/// </summary>
		public int SelectedIndex = -1;
		public bool Canceled = true;
		public bool loading = true;
		private bool closing = false;
		public int IconColWidth;

		public frmPopupMenu()
		{
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			menuItems = new ArrayList();
		}

		public void AddMenuItem(Bitmap icon, string caption)
		{
			menuItems.Add(new MenuItem(icon, caption));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			DrawMenu(e.Graphics);
			base.OnPaint (e);
			// Only after the first paint do OnKeyDown and OnLostFocus react.
			loading = false;
		}

		protected override void OnLostFocus(EventArgs e)
		{
			if(!loading && !closing)
				Close();
			base.OnLostFocus (e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if(loading)
				return;

			switch(e.KeyCode)
			{
				case Keys.Enter:
					// Enter with no highlighted row closes the menu still marked as canceled.
					if(SelectedIndex > -1)
						Canceled = false;
					Close();
					break;
				case Keys.Escape:
					SelectedIndex = -1;
					Canceled = true;
					Close();
					break;
				case Keys.Up:
					// Up from no selection goes to the first row, and from the first row it wraps
					// to the last.
					if(SelectedIndex == -1)
						SelectedIndex = 0;
					else if(SelectedIndex == 0)
						SelectedIndex = menuItems.Count - 1;
					else
						SelectedIndex--;
					// The menu is repainted at once through a temporary Graphics rather than
					// waiting for a paint message.
					using(Graphics g = CreateGraphics()) DrawMenu(g);
					break;
				case Keys.Down:
					if(SelectedIndex == menuItems.Count - 1)
						SelectedIndex = 0;
					else
						SelectedIndex++;
					using(Graphics g = CreateGraphics()) DrawMenu(g);
					break;
				case Keys.Right:
					break;
			}
			base.OnKeyDown (e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// The row comes from the click height, e.g. Y=45 gives floor(45/20)=2, the third row.
			SelectedIndex = (int)Math.Floor((double)e.Y / itemHeight);
			Canceled = false;
			Close();
			base.OnMouseDown (e);
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// The first Closing sets the flag, so later Closing calls and OnLostFocus no longer
			// act.
			if(closing)
				return;
			closing = true;
			base.OnClosing (e);
		}

		/// <summary>
		/// Call this after every AddMenuItem, because Height is taken from the current item count,
		/// e.g. 5 items give 100 pixels.
		/// </summary>
		public void Init(int iconColWidth, int width)
		{
			IconColWidth = iconColWidth;
			this.Height = menuItems.Count * itemHeight;
			this.Width = width;
		}

		private void DrawMenu(Graphics g)
		{
			// Order matters: background, then the highlight, then icons and captions over it, then
			// the border last so nothing covers it.
			g.FillRectangle(App.Brushes.White, ClientRectangle);
			if(SelectedIndex > -1)
			{
				Rectangle r = new Rectangle(0, SelectedIndex * itemHeight, ClientRectangle.Width, itemHeight);
				g.FillRectangle(App.Brushes.SelectedItemBackground, r);
				r = new Rectangle(1, SelectedIndex * itemHeight, ClientRectangle.Width - 3, itemHeight);
				using(Pen pen = new Pen(Color.DarkKhaki)) g.DrawRectangle(pen, r);
			}

			MenuItem item;
			Rectangle drawRect;

			for(int i = 0; i < menuItems.Count; i++)
			{
				item = (MenuItem)menuItems[i];
				// The icon is centred in the icon column and in its row, e.g. a 24-pixel column
				// and a 16-pixel icon in row i give x=4, y=i*20+2.
				drawRect = new Rectangle(
					(IconColWidth - item.IconBitmap.Width) / 2, 
					(i * itemHeight) + ((itemHeight - item.IconBitmap.Height) / 2),
					item.IconBitmap.Width, 
					item.IconBitmap.Height);
                g.DrawImage(item.IconBitmap, drawRect, 0, 0, item.IconBitmap.Width, 
					item.IconBitmap.Height, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);

				// The caption fills the rest of the row to the right of the icon column.
				drawRect = new Rectangle(IconColWidth + 1, (i * itemHeight), Width - IconColWidth - 1, itemHeight);
				DrawText.DrawString(g, item.Caption, App.Fonts.Regular8, App.Brushes.Black, drawRect, ContentAlignment.MiddleLeft, false, false);
			}
			using(Pen pen = new Pen(Color.Black)) g.DrawRectangle(pen, new Rectangle(0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - 1));
		}
	}
}
