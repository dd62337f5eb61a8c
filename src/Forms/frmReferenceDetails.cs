/*
 * Shows a scrollable page of reference details, each with a caption, a value, optional notes and,
 * when recallable, a recall button. Pressing that button hands the detail back to the calling
 * References control. On the first paint, DrawPage renders the whole page once into a fixed 226 by
 * 1000 bitmap. It records each recall button's rectangle in page coordinates and returns the
 * height used. OnPaint then copies the bitmap shifted by scrollOffsetY, which vScroll_ValueChanged
 * sets to zero or a negative value as the bar moves. A mouse down shows the pressed button image,
 * and a mouse up over the same button recalls its detail.
 */
using FenveVo.Controls;
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using FenveVo.Enums;
using ContentAlignment = FenveVo.Enums.ContentAlignment;
using ReferenceDetail = FenveVo.Controls.References.ReferenceDetail;

namespace FenveVo.Forms
{
	public class DummyReferenceDetailsClass{}

	public class frmReferenceDetails : System.Windows.Forms.Form
	{
		/// <summary>
		/// Links a recall button's rectangle, in page coordinates, to the detail it recalls.
		/// </summary>
		private struct RecallButton
		{
			public Rectangle Bounds;
			public ReferenceDetail ReferenceDetail;
			public RecallButton(Rectangle bounds, ReferenceDetail referenceDetail)
			{
				Bounds = bounds;
				ReferenceDetail = referenceDetail;
			}
		}

		private const int scrollWidth = 13;
		private ReferenceDetail[] details;
		private Bitmap rclBtn;
		private Bitmap rclBtnPressed;
		private ArrayList recallButtons;
		/// <summary>
		/// Index into recallButtons of the button pressed by the last mouse down, or -1.
		/// </summary>
		private int lastRecallButtonIndex = -1;
		private References callingControl;
		/// <summary>
		/// Zero or negative: how far the page is drawn above the top of the client area.
		/// </summary>
		private int scrollOffsetY = 0;
		private System.Windows.Forms.VScrollBar vScroll;
		private int pageHeight;
		/// <summary>
		/// Null until the first paint builds the page; Dispose releases it.
		/// </summary>
		private Bitmap pageBitmap;

		#region Constructor
		public frmReferenceDetails(References parent, ReferenceDetail[] referenceDetails, 
			Bitmap recallButton, Bitmap recallButtonPressed)
		{
			callingControl = parent;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.ClientSize = new Size(240, 295);
			this.Text = "Reference Details";
			this.KeyPreview = true;
			this.KeyDown += new KeyEventHandler(frmReferenceDetails_KeyDown);
			details = referenceDetails;
			rclBtn = recallButton;
			rclBtnPressed = recallButtonPressed;
		}

		#endregion

		protected override void OnPaint(PaintEventArgs e)
		{
			// The page and scroll bar are built on the first paint, and this check keeps that from
			// happening again.
			if(pageBitmap == null)
			{
				App.PushCursor();
				pageHeight = DrawPage();
				vScroll = new VScrollBar();
				vScroll.Minimum = 0;
				vScroll.Value = 0;
				vScroll.LargeChange = 20;
				vScroll.SmallChange = 10;
				// With Maximum 125 and LargeChange 20 the highest reachable value is 125-20+1=106,
				// the divisor used in vScroll_ValueChanged.
				vScroll.Maximum = 125;
				vScroll.Bounds = new Rectangle(ClientSize.Width - scrollWidth, 0, scrollWidth, ClientSize.Height);
				vScroll.Visible = true;
				vScroll.ValueChanged += new EventHandler(this.vScroll_ValueChanged);
				this.Controls.Add(vScroll);
				// A page shorter than the client area needs no scrolling, so the bar is disabled.
				if(pageHeight < this.ClientSize.Height)
					vScroll.Enabled = false;
				App.PopCursor();
			}
			e.Graphics.DrawImage(pageBitmap, 1, scrollOffsetY);
			base.OnPaint (e);
		}

		private int DrawPage()
		{
			pageBitmap = new Bitmap(226, 1000);
			Graphics g = Graphics.FromImage(pageBitmap);
			g.FillRectangle(App.Brushes.White, 
				new Rectangle(0, 0, pageBitmap.Width, pageBitmap.Height));

			// The widest caption sets the label column, so every value starts at the same x.
			int labelWidth = 0;
			SizeF size;
			for(int i = 0; i < details.Length; i++)
			{
				size = g.MeasureString(details[i].Caption, App.Fonts.Regular8);
				if(size.Width > labelWidth)
					labelWidth = (int)size.Width;
			}

			int yOffset = 0;
			// Pages with fewer than three details get a 4-pixel top margin.
			if(details.Length < 3)
				yOffset += 4;
			recallButtons = new ArrayList();
		
			RecallButton btn;
			Rectangle r;	

			// space for the scroll bar
			int totalWidth = this.ClientSize.Width - labelWidth;
			// Values get the client width minus the label column and the scroll bar, e.g.
			// 240-60-13=167.
			totalWidth = totalWidth - scrollWidth;

			float lineSize;

			for (int i = 0; i < details.Length; i++)
			{
				lineSize = 0;

				if(details[i].IsRecallable)
					yOffset += 2;

				g.DrawString(details[i].Caption, App.Fonts.Regular8, App.Brushes.Black, 0, yOffset);
				
				// rect used by DrawString to wrap value text
				r = new Rectangle(labelWidth, yOffset, totalWidth, 12);
				lineSize = DrawText.DrawString(g, details[i].Text, App.Fonts.Bold8, 
					App.Brushes.Black, r, ContentAlignment.TopLeft, true, true);
				// Each line is 12 pixels, so text taller than one line pushes later rows down by
				// the extra height.
				if(lineSize > 12)
					yOffset += (int)lineSize - 12;

				// if there is a recall button, either place it immediately after the value, or right
				// justify it to the text box, depending on where there is available space
				if(details[i].IsRecallable)
				{
					size = g.MeasureString(details[i].Text, App.Fonts.Bold8);
					// If the value, the button and a 4-pixel gap don't fit, the button goes 14
					// pixels lower at the start of the value column; otherwise it follows the
					// value after 2 pixels.
					if(size.Width + rclBtn.Width + 4 > totalWidth)
					{
						yOffset += 14;
						btn = new RecallButton(new Rectangle(labelWidth + 2, yOffset, rclBtn.Width, rclBtn.Height), details[i]);
						recallButtons.Add(btn);
						g.DrawImage(rclBtn, labelWidth + 2, yOffset);
					}
					else
					{
						btn = new RecallButton(new Rectangle(labelWidth + (int)size.Width + 2, yOffset, rclBtn.Width, rclBtn.Height), details[i]);
						recallButtons.Add(btn);
						g.DrawImage(rclBtn, labelWidth + (int)size.Width + 2, yOffset);
					}
					yOffset += 2;
				}

				// notes
				if(details[i].Notes.Length > 0)
				{
					// Notes start 13 pixels below the value row.
					yOffset += 13;
					r = new Rectangle(labelWidth, yOffset, totalWidth, 12);
					lineSize = DrawText.DrawString(g, details[i].Notes, App.Fonts.Regular8, App.Brushes.Black, r, ContentAlignment.TopLeft, true, true);
					if(lineSize > 12)
						yOffset += (int)lineSize - 12;
				}

				// Each detail ends with one 12-pixel line plus a 5-pixel gap.
				yOffset += 12 + 5;
			}
			g.Dispose();
			// The final offset is the page's used height, which sets the scroll range.
			return yOffset;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			lastRecallButtonIndex = GetRecallButton(e.X, e.Y);
			if(lastRecallButtonIndex != -1)
				RepaintButton((RecallButton)recallButtons[lastRecallButtonIndex], true);
			base.OnMouseDown (e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if(lastRecallButtonIndex != -1)
			{
				if(lastRecallButtonIndex == GetRecallButton(e.X, e.Y))
					ProcessRecall((RecallButton)recallButtons[lastRecallButtonIndex]);
				RepaintButton((RecallButton)recallButtons[lastRecallButtonIndex], false);
				lastRecallButtonIndex = -1;
			}
			base.OnMouseUp (e);
		}

		private int GetRecallButton(int x, int y)
		{
			foreach(RecallButton btn in recallButtons)
				if(btn.Bounds.Contains(x + 1, y - scrollOffsetY))
					return recallButtons.IndexOf(btn);
			return -1;
		}

		private void RepaintButton(RecallButton btn, bool pressed)
		{
			Graphics g = this.CreateGraphics();
			Rectangle dest 
				= new Rectangle(btn.Bounds.X + 1, btn.Bounds.Y + scrollOffsetY, 
				btn.Bounds.Width, btn.Bounds.Height);
			if(pressed)
				g.DrawImage(rclBtnPressed, dest, new Rectangle(0, 0, 
					rclBtnPressed.Width, rclBtnPressed.Height), GraphicsUnit.Pixel);
			else
				g.DrawImage(rclBtn, dest, new Rectangle(0, 0, rclBtn.Width, 
					rclBtn.Height), GraphicsUnit.Pixel);
			g.Dispose();
		}

		private void ProcessRecall(RecallButton btn)
		{
			App.KeyClick();

			callingControl.Recall(btn.ReferenceDetail, true);
		}

		protected virtual void vScroll_ValueChanged(object sender, System.EventArgs e)
		{
			// The offset runs from 0 down to ClientSize.Height-pageHeight, e.g. client 295 and
			// page 495 with Value 53 give 53*(-200)/106=-100, and Value 106 gives -200.
			scrollOffsetY = (vScroll.Value * (ClientSize.Height - pageHeight)) / (vScroll.Maximum - vScroll.LargeChange + 1);
			this.Invalidate();
		}

		protected override void Dispose(bool disposing)
		{
			// The page bitmap is created by this form, so it is released here.
			if(disposing && pageBitmap != null)
				pageBitmap.Dispose();
			base.Dispose(disposing);
		}

		private void frmReferenceDetails_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Escape)
				Close();
		}
	}
}
