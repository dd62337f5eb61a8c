using System;
using System.Windows.Forms;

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
}
