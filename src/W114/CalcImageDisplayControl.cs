using System.Windows.Forms;
using FenveVo.Enums;

namespace FenveVo.Controls
{
	public delegate void CalcImageDisplayEventHandler(object sender, CalcImageDisplayEventArgs e);
}
