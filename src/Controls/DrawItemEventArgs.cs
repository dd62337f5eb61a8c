using FenveVo.Controls;
using System;
using System.Drawing;
namespace FenveVo.Controls
{
	/// <summary>
	/// States for drawing a ListButton item.
	/// Values are different from .NET Framework for ListButton.
	/// </summary>
	[Flags]
	public enum DrawItemState
	{
		None=0,
		Selected=1,
		Disabled=4,
		Focus=16,
	}

	/// <summary>
	/// Event delegate for drawing listButton items.
	/// Cannot use .NET Framework equivalents because they are sealed.
	/// </summary>
	public delegate void DrawItemEventHandler(object sender,DrawItemEventArgs e);

	/// <summary>
	/// Data for drawing one OwnerDrawnList item.
	/// </summary>
	public class DrawItemEventArgs : EventArgs
	{
		public DrawItemEventArgs(Graphics graphics, Rectangle bounds, int index, DrawItemState state)
		{
			Graphics = graphics;
			Bounds = bounds;
			Index = index;
			State = state;
		}

		public Graphics Graphics { get; private set; }
		public Rectangle Bounds { get; private set; }
		public int Index { get; private set; }
		public DrawItemState State { get; private set; }

		/// <summary>
		/// Draws a dotted rectangle just inside the item's bounds.
		/// </summary>
		public void DrawFocusRectangle()
		{
			using(Pen pen = new Pen(Color.Black))
			{
				pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
				Graphics.DrawRectangle(pen, Bounds.X, Bounds.Y, Bounds.Width - 1, Bounds.Height - 1);
			}
		}
	}
}
