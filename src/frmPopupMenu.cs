using System.Windows.Forms;
using AdvantageUtilities;
using AdvantageUtilities.Enums;
using FenveVo.Helpers;

namespace FenveVo.Forms
{
	internal class DummyPopupMenuClass
	{
		public DummyPopupMenuClass()
		{
		}
	}
}
