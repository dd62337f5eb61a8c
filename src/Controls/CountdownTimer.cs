using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenveVo.Controls
{
	public class CountdownTimer : Control
	{
		public CountdownTimer(Rectangle bounds, string label) { }
		public void UpdateFormats() { }
	}
}
