/*
 * Lets the user reorder a set of main tab types in a dialog: the list is painted by hand inside
 * itemBoxRec, one row per tab with its icon and name. A mouse click picks a row, Move Up and Move
 * Down swap that row with its neighbour and redraw at once, and EnableButtons keeps each move
 * inside the array. OK closes the dialog with DialogResult.OK, and the caller then reads the new
 * order from TabArray.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using FenveVo.Enums;

namespace FenveVo.Forms
{
    internal class DummyTabOrder
    {
    }

	public class frmTabOrder : Form
	{
        /// <summary>
        /// Pixel height of one row; row clicks and drawing both use it, so changing it keeps them
        /// in step.
        /// </summary>
        private const int itemHeight = 23;
		public MainTabTypes[] TabArray;
		/// <summary>
		/// Row of the highlighted tab; row clicks set it and the move buttons shift it.
		/// </summary>
		private int selectedIndex;
		private Button btnUp;
		private Button btnDown;
		private Rectangle itemBoxRec;

		public frmTabOrder(MainTabTypes[] tabs)
		{
			// work on a copy: the caller reads its own order after the dialog closes
			TabArray = (MainTabTypes[])tabs.Clone();
			selectedIndex = 0;
			this.Text = App.Title;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ClientSize = new Size(240, 295);
			// The box grows with the tab count: five tabs give a height of 5 * 23 = 115 pixels.
			itemBoxRec = new Rectangle(6, 20, 140, TabArray.Length * itemHeight);

			btnUp = new Button();
			btnUp.Bounds = new Rectangle(152, 20, 80, 22);
			btnUp.Font = App.Fonts.Bold8;
			btnUp.Text = "Move Up";
			btnUp.Click += new EventHandler(btnUp_Click);
			this.Controls.Add(btnUp);

			btnDown = new Button();
			btnDown.Bounds = new Rectangle(152, 48, 80, 22);
			btnDown.Font = App.Fonts.Bold8;
			btnDown.Text = "Move Down";
			btnDown.Click += new EventHandler(btnDown_Click);
			this.Controls.Add(btnDown);

			Button btnOK = new Button();
			btnOK.Bounds = new Rectangle(152, 264, 80, 22);
			btnOK.Font = App.Fonts.Bold8;
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			this.Controls.Add(btnOK);
			this.AcceptButton = btnOK;

			EnableButtons();
		}

		private void btnUp_Click(object sender, EventArgs e)
		{
			// Swap items in list with item one position up
			MainTabTypes current = TabArray[selectedIndex];
			// Index 0 never gets here, because EnableButtons disables Move Up on the first row.
			TabArray[selectedIndex] = TabArray[selectedIndex - 1];
			TabArray[selectedIndex - 1] = current;
			selectedIndex--;
			// Repaints the list straight away with a short-lived Graphics object that is disposed
			// right after.
			using(Graphics g = base.CreateGraphics()) DrawIcons(g);
			EnableButtons();
		}


		private void btnDown_Click(object sender, EventArgs e)
		{
			// Swap items in list with item one position down
			MainTabTypes current = TabArray[selectedIndex];
			TabArray[selectedIndex] = TabArray[selectedIndex + 1];
			TabArray[selectedIndex + 1] = current;
			selectedIndex++;
			using(Graphics g = base.CreateGraphics()) DrawIcons(g);
			EnableButtons();
		}


		private void EnableButtons()
		{
			// Ensure that buttons are not enabled if action is not supported.
			btnUp.Enabled = (selectedIndex != 0);
			// With a single tab, both buttons end up disabled.
			btnDown.Enabled = (selectedIndex != TabArray.Length - 1);
		}


		protected override void OnPaint(PaintEventArgs e)
		{
			App.DrawUtilities.DrawFrameWithCaption(e.Graphics, "Main Tab Order", 1, 1, 238, 240);
			DrawIcons(e.Graphics);
			base.OnPaint(e);
		}


		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);
		}


		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Ensure this is a valid event
			if (itemBoxRec.Contains(e.X, e.Y) == true)
			{
				// Compute which item is being selected from its list position
				selectedIndex = (int)Math.Floor((e.Y - itemBoxRec.Y) / (double)itemHeight);

				using(Graphics g = this.CreateGraphics()) DrawIcons(g);
				EnableButtons();
			}
			base.OnMouseDown(e);
		}


		private void DrawIcons(Graphics g)
		{
			g.FillRectangle(App.Brushes.White, itemBoxRec);

							
			if (selectedIndex > -1)
			{
				// One pixel narrower and shorter than the row, so the khaki border stays inside
				// it.
				Rectangle recItem = new Rectangle(itemBoxRec.X, itemBoxRec.Y + (selectedIndex * itemHeight), itemBoxRec.Width - 1, itemHeight - 1);
				g.FillRectangle(App.Brushes.SelectedItemBackground, recItem);
				using(Pen pen = new Pen(Color.DarkKhaki)) g.DrawRectangle(pen, recItem);
			}
							
			Bitmap image;
			for (int i=0; i<TabArray.Length; i++)
			{
				image = Names.GetMainTabBitmap(TabArray[i]);

				// Centres the icon in a 32-pixel column: a 16-pixel-wide icon is placed 8 pixels
				// in.
				Rectangle recIcon = new Rectangle(itemBoxRec.X + (32 - image.Width) / 2, itemBoxRec.Y + (i * itemHeight) + (itemHeight - image.Height) / 2, image.Width, image.Height);
				g.DrawImage(image, recIcon, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);

				// The name goes in the rest of the row, to the right of the icon column.
				Rectangle recItem = new Rectangle(itemBoxRec.X + 32, itemBoxRec.Y + (i * itemHeight), itemBoxRec.Width - 32, itemHeight);
				DrawText.DrawString(g, Names.GetName(TabArray[i]), App.Fonts.Bold9, App.Brushes.Black, recItem, FenveVo.Enums.ContentAlignment.MiddleLeft, false, false);
			}
        }
    }
}
