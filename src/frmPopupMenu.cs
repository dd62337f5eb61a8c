using System.Windows.Forms;

namespace FenveVo.Forms
{
	internal class DummyPopupMenuClass
	{
		public DummyPopupMenuClass()
		{
		}
	}
}
