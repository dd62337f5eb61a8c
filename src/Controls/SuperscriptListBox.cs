/*
 * Owner-drawn list box that draws each item from its ToString text. Text containing '^' or '|'
 * goes through DrawText.DrawString; other text is drawn directly, centred vertically. Items and
 * SelectedItem expose BaseItems.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using FenveVo.Enums;

namespace FenveVo.Controls
{
	/// <summary>
	/// Summary description for SuperscriptListBox.
	/// </summary>
	public class SuperscriptListBox : OwnerDrawnList
	{
		/// <summary>
		/// Any of these characters in an item's text sends it through DrawText instead of plain
		/// DrawString.
		/// </summary>
		private static char[] charsSuperSub = { '^', '|' };

		// Constructor
		public SuperscriptListBox() {
			ItemHeight = 14;
			Font = App.Fonts.Regular8;
		}

		public object SelectedItem {
			// Returns null when SelectedIndex is negative, meaning nothing is selected.
			get { if( SelectedIndex >= 0 ) return BaseItems[SelectedIndex]; else return null; }
			}

		public IList Items {
			get { return BaseItems; }
			}

		// Refresh()
		public override void Refresh() {
			base.Refresh();
			RefreshItems();
		}

		protected override void OnDrawItem(object sender, DrawItemEventArgs e) {
			if( e.Index > -1 ) {
				// The highlight is drawn only when the item is the selected index and the draw
				// state also flags it as selected; otherwise the row is filled with BackColor.
				if( e.Index != SelectedIndex || (e.State & DrawItemState.Selected) == 0 ) {
					SolidBrush brush = new SolidBrush(BackColor);
					e.Graphics.FillRectangle(brush, e.Bounds);
					brush.Dispose();
				} else {
					e.Graphics.FillRectangle(App.Brushes.SelectedItemBackground, e.Bounds);
				}
				String s = BaseItems[e.Index].ToString();
				if( s.IndexOfAny(charsSuperSub) > -1 ) {
					DrawText.DrawString(e.Graphics, s, Font, App.Brushes.Black, new Rectangle(e.Bounds.X + 2, e.Bounds.Y, e.Bounds.Width - 2, e.Bounds.Height), FenveVo.Enums.ContentAlignment.TopLeft, false, true);
				} else {
					SizeF sizef = e.Graphics.MeasureString(s, Font);
					// Centres the text vertically. For example, a 14 px row with 12 px text gives
					// a 1 px offset.
					e.Graphics.DrawString(s, Font, App.Brushes.Black, e.Bounds.Left + 2, e.Bounds.Y + ((e.Bounds.Height - sizef.Height) / 2));
				}
				if( e.Index == SelectedIndex ) {
					e.DrawFocusRectangle();
				}
			}

			base.OnDrawItem (sender, e);
		}

	}
}
