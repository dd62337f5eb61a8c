/*
 * An owner-drawn list that shows each reference item in two rows: its name in the control font on
 * top, and its value with units in a smaller font below. The items sit in the base class's
 * BaseItems list, which Items and SelectedItem expose. Refresh also calls RefreshItems so that a
 * changed list gets repainted.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace FenveVo.Controls
{
	public class ReferenceValueListBox : OwnerDrawnList
	{
		public ReferenceValueListBox() : base()
		{
			// OnDrawItem splits this height in half, so each of the two text rows gets 14 pixels.
			ItemHeight = 28;
			Font = App.Fonts.Bold8;
		}
		public object SelectedItem
		{
			get
			{
				if (SelectedIndex >= 0)
				{
					return BaseItems[SelectedIndex];
				}

				return null;
			}
		}
		public System.Collections.IList Items
		{
			get
			{
				return base.BaseItems;
			}
		}
		public override void Refresh()
		{
			base.Refresh ();

			RefreshItems();
		}
		protected override void OnDrawItem(object sender, DrawItemEventArgs e)
		{
			// An index of -1 paints nothing here, but the event still reaches the base class.
			if (e.Index > -1)
			{
				// Draw the background and the focus rectangle
				if (e.Index == SelectedIndex && (e.State & DrawItemState.Selected) != 0)
				{
					e.Graphics.FillRectangle(App.Brushes.SelectedItemBackground, e.Bounds);
				}
				else
				{
					SolidBrush brush = new SolidBrush(BackColor);
					e.Graphics.FillRectangle(brush, e.Bounds);
					brush.Dispose();
				}

				// Get the item we are drawing and draw it
				References.IReferenceItem item = (References.IReferenceItem)BaseItems[e.Index];

				// Draw the name at the top
				Rectangle textRectangle = new Rectangle(e.Bounds.X + 1, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height / 2);
				// The cast above needs every entry in BaseItems to implement IReferenceItem.
				string text = item.GetName();
				DrawText.DrawString(e.Graphics, text, Font, App.Brushes.Black, textRectangle, Enums.ContentAlignment.TopLeft, false, false);
				
				// Draw the value at the bottom
				string valStr = item.GetValue();
				string units = item.GetUnits();

				// Look for exponential numbers and handle them
				int indexOfE = valStr.IndexOf("E");
				if (indexOfE > -1)
				{
					// The exponent goes between carets. For example, "1.6E-19" with units "C"
					// becomes "1.6 × 10^-19^ C". The units "DEC" add no suffix.
					text = valStr.Substring(0, indexOfE) + " × 10^" + valStr.Substring(indexOfE + 1, valStr.Length - indexOfE - 1) + "^" + (units == "DEC" ? "" : " " + units);
				}
				else
				{
					text = valStr + (units == "DEC" ? "" : " " + units);
				}

				// Moves down one half-height to the second row.
				textRectangle.Y += textRectangle.Height;
				DrawText.DrawString(e.Graphics, text, App.Fonts.Regular8, App.Brushes.ListNumbers, textRectangle, Enums.ContentAlignment.TopLeft, false, false);
			
				// Draw the focus rectangle
				if (e.Index == SelectedIndex)
				{
					e.DrawFocusRectangle();
				}
			}

			base.OnDrawItem (sender, e);
		}
	}
}
