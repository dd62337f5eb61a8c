using System.Windows.Forms;
using FenveVo.Enums;

namespace FenveVo.Controls
{
}
