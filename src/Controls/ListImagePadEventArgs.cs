/*
 * Carries the index of a chosen list item to ListImagePadEventHandler subscribers; the index is
 * settable, so handlers can change it after construction.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using FenveVo.Enums;

namespace FenveVo.Controls
{
	/// <summary>
	/// Summary description for ListImagePadEventArgs.
	/// </summary>
	public class ListImagePadEventArgs:EventArgs
	{
		int selectedListItem;

		public ListImagePadEventArgs(int idx)
		{
			selectedListItem = idx;
		}

		public int SelectedListItem
		{
			get{return selectedListItem;}
			set{selectedListItem = value;}

		}
	}

	public delegate void ListImagePadEventHandler(object sender, ListImagePadEventArgs e);
}
