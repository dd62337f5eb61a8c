using FenveVo.Controls;
using System.Windows.Forms;
using FenveVo.Enums;

namespace FenveVo.Forms
{
	public class dummySchematic{}
}
