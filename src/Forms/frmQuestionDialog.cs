/*
 * Shows a borderless 240 by 280 dialog with a caption, a wrapped question and a set of buttons,
 * and leaves the chosen button's index in ButtonIndex. The constructor lays out the buttons,
 * either three per row for the unit layout or one wide column. If they reach past 280 pixels, it
 * lays them out again, narrower, beside a scroll bar. Question and buttons are then rendered once
 * into the image bitmap. OnPaint copies a 260-pixel window of that bitmap at scrollOffsetY, while
 * RepaintButton draws single buttons straight to the screen for the pressed and default looks. A
 * press and release on one button, Enter for the default or Escape for cancel sets ButtonIndex and
 * closes; Tab and Shift+Tab move the default.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using FenveVo.Enums;
using ContentAlignment = FenveVo.Enums.ContentAlignment;

namespace FenveVo.Forms
{
	public class dummyQuestionsDialog{}

	public class frmQuestionDialog : System.Windows.Forms.Form
	{
		private struct DialogButton
		{
			public Rectangle Bounds;
			public int Index;
			public string Text;
		}
		private const int maxRows = 9;
		/// <summary>
		/// This width is taken off the client width when the layout needs a scroll bar.
		/// </summary>
		private const int scrollbarWidth = 13;
		private DialogButton[] dialogButtons;
		private int defaultButtonIndex;
		private int cancelButtonIndex;
		private string caption;
		private string question;
		private int clientWidth;
		/// <summary>
		/// Vertical pixel offset into image; GetButton adds it and RepaintButton subtracts it to
		/// map between bitmap and screen rows.
		/// </summary>
		private int scrollOffsetY;
		private bool useScroll;
		private System.Windows.Forms.VScrollBar vScroll;
		public int ButtonIndex;
		private bool unitButtonLayout;
		private Bitmap buttonImage;
		private Bitmap buttonImagePressed;
		private Bitmap buttonImageDefault;
		private Bitmap image;
		private Bitmap captionBarImage;
		private int totalHeight;
		/// <summary>
		/// Index of the button under the last mouse down, or -1 when none is pressed.
		/// </summary>
		private int lastButtonIndex;

		public frmQuestionDialog(string question, string caption, int defaultIndex, int cancelIndex, bool unitButtonLayout, string[] buttons)
		{
			this.question = question;
			this.caption = caption;
			this.defaultButtonIndex = defaultIndex;
			this.cancelButtonIndex = cancelIndex;
			this.unitButtonLayout = unitButtonLayout;
			// Starting from the cancel index means closing without a choice reports cancel.
			this.ButtonIndex = cancelIndex;
			this.lastButtonIndex = -1;
			this.Text = caption;
			this.FormBorderStyle = FormBorderStyle.None;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size(240, 280);
			this.KeyPreview = true;
			this.KeyDown += new KeyEventHandler(frmQuestionDialog_KeyDown);

			// unit symbols: a grid of small buttons; answers: a column of wide buttons
			int columns = unitButtonLayout ? 3 : 1;
			int buttonHeight = unitButtonLayout ? 20 : 22;
			int spacing = unitButtonLayout ? 4 : 6;
			int buttonWidth = 0;
			// The 1 by 1 scratch bitmap only supplies a Graphics for measuring the question before
			// the form is shown.
			Bitmap scratch = new Bitmap(1, 1);
			Graphics g = Graphics.FromImage(scratch);
			dialogButtons = new DialogButton[buttons.Length];
			// lay out without a scroll bar; if the buttons do not fit, again beside one
			for(int pass = 0; pass < 2; pass++)
			{
				// On the second pass useScroll is true, so the layout narrows by the scroll bar's
				// width.
				clientWidth = useScroll ? this.Width - scrollbarWidth : this.Width;
				// Unit buttons share the width left after 10-pixel side margins and the gaps, e.g.
				// (240-20-2*4)/3=70; a single-column button is 40 narrower than the client area,
				// e.g. 200.
				buttonWidth = unitButtonLayout ? (clientWidth - 20 - (columns - 1) * spacing) / columns : clientWidth - 40;
				// Buttons start 12 pixels below the question, whose height comes from
				// DrawText.DrawString, with the question placed 25 pixels down below the caption
				// bar.
				int top = 25 + (int)DrawText.DrawString(g, question, App.Fonts.Regular9, App.Brushes.White,
					new Rectangle(10, 25, clientWidth - 20, this.Height - 10), ContentAlignment.TopLeft, true, true) + 12;
				// This centres the grid, e.g. one 200-pixel column gives left=(240-200)/2=20.
				int left = (clientWidth - columns * buttonWidth - (columns - 1) * spacing) / 2;
				for(int i = 0; i < buttons.Length; i++)
				{
					dialogButtons[i].Index = i;
					dialogButtons[i].Text = buttons[i];
					// Button i goes to column i%columns and row i/columns, e.g. unit button 4
					// lands in column 1, row 1.
					dialogButtons[i].Bounds = new Rectangle(left + (i % columns) * (buttonWidth + spacing),
						top + (i / columns) * (buttonHeight + spacing), buttonWidth, buttonHeight);
				}
				// Content height is the last button's bottom plus a 10-pixel margin; buttons must
				// hold at least one entry for this index.
				totalHeight = dialogButtons[buttons.Length - 1].Bounds.Bottom + 10;
				// Stop once the buttons fit in 280 pixels or the scroll pass is done.
				if(useScroll || totalHeight <= 280)
					break;
				useScroll = true;
			}
			g.Dispose();
			scratch.Dispose();
			// The height is at least 280 so the bitmap covers the area OnPaint copies.
			if(totalHeight < 280)
				totalHeight = 280;

			buttonImage = App.DrawUtilities.GetButtonImage(buttonWidth, buttonHeight, App.Brushes.TabBackground, App.Brushes.White, false);
			buttonImagePressed = App.DrawUtilities.GetButtonImage(buttonWidth, buttonHeight, App.Brushes.TabHighlightPressed, App.Brushes.White, false);
			// The default marker is a black outline on a transparent bitmap 2 pixels smaller than
			// a button, drawn over the normal button image.
			buttonImageDefault = new Bitmap(buttonWidth - 2, buttonHeight - 2);
			g = Graphics.FromImage(buttonImageDefault);
			g.FillRectangle(App.Brushes.Transparent, 0, 0, buttonImageDefault.Width, buttonImageDefault.Height);
			g.DrawRectangle(new Pen(Color.Black), 1, 1, buttonImageDefault.Width - 3, buttonImageDefault.Height - 3);
			g.Dispose();

			if(useScroll)
			{
				vScroll = new VScrollBar();
				// The bar sits just right of the content, below the 18-pixel caption bar, and is
				// 260 tall to match the visible window.
				vScroll.Bounds = new Rectangle(clientWidth - 1, 18, scrollbarWidth, 260);
				vScroll.Minimum = 0;
				vScroll.Maximum = 100;
				vScroll.LargeChange = 24;
				vScroll.SmallChange = 4;
				vScroll.ValueChanged += new EventHandler(vScroll_ValueChanged);
				this.Controls.Add(vScroll);
			}

			// DrawImage needs buttonImage, which is created above, so it must run last.
			DrawImage();
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			App.DrawUtilities.DrawFrameWithCaption(e.Graphics, caption, 0, 0, this.Width, this.Height, 16, true);
			// A copy of the top 18-pixel caption strip, made on the first paint; RepaintButton
			// uses it to cover button parts scrolled under the caption.
			if(captionBarImage == null)
			{
				captionBarImage = new Bitmap(this.Width, 18);
				Graphics g = Graphics.FromImage(captionBarImage);
				App.DrawUtilities.DrawFrameWithCaption(g, caption, 0, 0, this.Width, this.Height, 16, true);
				g.Dispose();
			}
			// Source row scrollOffsetY+18 lands at screen row 18, so an unscrolled bitmap lines up
			// with its own coordinates.
			e.Graphics.DrawImage(image, new Rectangle(1, 18, clientWidth - 2, 260), 0, scrollOffsetY + 18,
				clientWidth - 2, 260, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			// The bitmap holds only plain buttons, so the default marker is drawn on the screen
			// after it.
			RepaintButton(defaultButtonIndex, false);
			base.OnPaint (e);
		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			// Clicks on the caption bar are ignored.
			if(e.Y < 18)
				return;
			lastButtonIndex = GetButton(e.X, e.Y);
			if(lastButtonIndex != -1)
				RepaintButton(lastButtonIndex, true);
			base.OnMouseDown (e);
		}

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			if(lastButtonIndex != -1)
			{
				// Only a release over the same button that was pressed chooses it; any other
				// release just restores the button's look.
				if(lastButtonIndex == GetButton(e.X, e.Y))
				{
					ButtonIndex = lastButtonIndex;
					Close();
				}
				RepaintButton(lastButtonIndex, false);
				lastButtonIndex = -1;
			}
			base.OnMouseUp (e);
		}

		private int GetButton(int x, int y)
		{
			// Converts a screen row into a bitmap row before hit testing against the stored
			// bounds.
			y += scrollOffsetY;
			for(int i = 0; i < dialogButtons.Length; i++)
				if(dialogButtons[i].Bounds.Contains(x, y))
					return i;
			return -1;
		}

		private void RepaintButton(int buttonIndex, bool pressed)
		{
			Graphics g = this.CreateGraphics();
			DialogButton btn = dialogButtons[buttonIndex];
			int y = btn.Bounds.Y - scrollOffsetY;
			int yEnd = y + btn.Bounds.Height;
			// A button that ends above row 18 is fully hidden under the caption bar, so nothing is
			// drawn.
			if(yEnd < 18)
			{
				g.Dispose();
				return;
			}

			Rectangle dest = 
				new Rectangle(btn.Bounds.X + 1, y, btn.Bounds.Width, btn.Bounds.Height);
			if(pressed)
				g.DrawImage(buttonImagePressed, dest.X, dest.Y);
			else
			{
				g.DrawImage(buttonImage, dest.X, dest.Y);
				if(buttonIndex == this.defaultButtonIndex)
					g.DrawImage(buttonImageDefault, new Rectangle(dest.X + 1, dest.Y + 1, buttonImageDefault.Width, buttonImageDefault.Height), 
						0, 0, buttonImageDefault.Width, buttonImageDefault.Height, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
			}

			DrawText.DrawString(g, btn.Text, App.Fonts.Bold8, 
				App.Brushes.Black, dest, ContentAlignment.MiddleCenter, false, true);

			if(y < 18)
				g.DrawImage(captionBarImage, 0, 0);
			g.Dispose();
		}

		private void frmQuestionDialog_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Enter:
					ButtonIndex = defaultButtonIndex;
					Close();
					break;
				case Keys.Escape:
					ButtonIndex = cancelButtonIndex;
					Close();
					break;
				case Keys.Tab:
					int oldDef = defaultButtonIndex;
					// Tab moves the default forward and Shift+Tab backward, wrapping at both ends;
					// the old default is repainted first to erase its marker.
					if(e.Shift)
					{
						if(defaultButtonIndex == 0)
							defaultButtonIndex = dialogButtons.Length - 1;
						else
							defaultButtonIndex--;
					}
					else
					{
						if(defaultButtonIndex == dialogButtons.Length - 1)
							defaultButtonIndex = 0;
						else
							defaultButtonIndex++;
					}
					RepaintButton(oldDef, false);
					RepaintButton(defaultButtonIndex, false);
					break;
			}
		}

		protected virtual void vScroll_ValueChanged(object sender, System.EventArgs e)
		{
			// The 0 to 100 scroll value maps onto the hidden height, e.g. totalHeight 380 hides
			// 100 pixels, and Value 50 gives 50*100*0.013=65.
			scrollOffsetY = (int)(vScroll.Value * (totalHeight - 280) * .013);
			base.Invalidate();
		}

		private void DrawImage()
		{
			// The bitmap is laid out in the same coordinates as dialogButtons, with every button
			// in its normal state and no default marker.
			image = new Bitmap(clientWidth, totalHeight);
			Graphics g = Graphics.FromImage(image);
			g.FillRectangle(App.Brushes.White, 0, 0, clientWidth, totalHeight);
			DrawText.DrawString(g, question, App.Fonts.Regular9, App.Brushes.Black,
				new Rectangle(10, 25, clientWidth - 20, Height - 10), ContentAlignment.TopLeft, true, true);
			for(int i = 0; i < dialogButtons.Length; i++)
			{
				g.DrawImage(buttonImage, dialogButtons[i].Bounds.X, dialogButtons[i].Bounds.Y);
				DrawText.DrawString(g, dialogButtons[i].Text, App.Fonts.Bold8, 
					App.Brushes.Black, dialogButtons[i].Bounds, ContentAlignment.MiddleCenter, false, true);
			}
			g.Dispose();
		}
	}
}
