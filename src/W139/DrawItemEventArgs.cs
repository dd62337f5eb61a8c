using FenveVo.Controls;
using System;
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

}
