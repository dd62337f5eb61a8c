using System.Windows.Forms;

namespace FenveVo.Controls
{
	// This class is just a menu item with a specific record index to drive the next legal action
	public class CalcMenuItem : MenuItem
	{
		public int index;
		/// <summary>
		/// idx is stored unchecked, so negative or out-of-range values pass through.
		/// </summary>
		public CalcMenuItem(string labelText, int idx)
		{
			this.index = idx;
			this.Text = labelText;
		}
	}

}
