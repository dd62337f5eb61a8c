using System.Drawing.Drawing2D;
using System.Windows.Forms;
using FenveVo.Enums;

namespace FenveVo.Controls
{
	public delegate void ImageKeypadEventHandler(object sender, ImageKeypadEventArgs e);
}
