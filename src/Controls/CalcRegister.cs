using System;
using System.Windows.Forms;
using FenveVo.Enums;

namespace FenveVo.Controls
{
	public class CalcRegister : Control
	{
		public event EventHandler ButtonClick;
		public string RegistrationCode { get { throw new NotImplementedException(); } set { } }
		public string CleanedRegistrationCode { get { throw new NotImplementedException(); } }
		public RegisterDialogResult RegisterDialogResult { get { throw new NotImplementedException(); } }
	}
}
