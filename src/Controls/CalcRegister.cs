/*
 * Shows a fixed-size white panel that asks for a serial number and offers Evaluate, Register and
 * Cancel buttons. Each button first records its choice in RegisterDialogResult and then raises
 * ButtonClick. A listener therefore reads both the choice and the code, raw or cleaned, from the
 * panel inside its handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenveVo.Enums;

namespace FenveVo.Controls
{
	/// <summary>
	/// Registration panel shown over the main form while the program is unregistered.
	/// </summary>
	public class CalcRegister : Control
	{
		/// <summary>
		/// All three buttons raise this one event. Subscribers tell the buttons apart by
		/// RegisterDialogResult, because the EventArgs passed on are only the button's own click
		/// arguments.
		/// </summary>
		public event EventHandler ButtonClick;

		private Label lblInfo;
		private Label lblCode;
		private TextBox txtCode;
		private Button btnEvaluate;
		private Button btnRegister;
		private Button btnCancel;
		/// <summary>
		/// This stays Cancel until a button is pressed, so a panel dismissed any other way reports
		/// Cancel.
		/// </summary>
		private RegisterDialogResult registerDialogResult = RegisterDialogResult.Cancel;

		public CalcRegister()
		{
			this.Bounds = new Rectangle(0, 0, 240, 294);
			this.BackColor = Color.White;

			lblInfo = new Label();
			lblInfo.Bounds = new Rectangle(6, 20, 228, 76);
			lblInfo.Font = App.Fonts.Regular9;
			// A count of zero or less switches to the ended message. A count of 1 reads "1 day
			// remaining" and 3 reads "3 days remaining". The Evaluate button is added in both
			// cases; only this text changes.
			if(App.EvaluationDaysRemaining > 0)
				lblInfo.Text = "Enter your serial number and tap Register, or tap Evaluate to use " + App.Title +
					" in evaluation mode (" + App.EvaluationDaysRemaining.ToString() + " day" + (App.EvaluationDaysRemaining == 1 ? "" : "s") + " remaining).";
			else
				lblInfo.Text = "The evaluation period of " + App.Title + " has ended. Enter your serial number and tap Register.";
			Controls.Add(lblInfo);

			lblCode = new Label();
			lblCode.Bounds = new Rectangle(6, 98, 228, 16);
			lblCode.Font = App.Fonts.Bold8;
			lblCode.Text = "Serial number:";
			Controls.Add(lblCode);

			txtCode = new TextBox();
			txtCode.Bounds = new Rectangle(6, 116, 228, 20);
			txtCode.Font = App.Fonts.Regular9;
			txtCode.KeyUp += new KeyEventHandler(txtCode_KeyUp);
			Controls.Add(txtCode);

			btnEvaluate = new Button();
			btnEvaluate.Bounds = new Rectangle(6, 144, 72, 22);
			btnEvaluate.Font = App.Fonts.Bold8;
			btnEvaluate.Text = "Evaluate";
			btnEvaluate.Click += new EventHandler(btnEvaluate_Click);
			Controls.Add(btnEvaluate);

			btnRegister = new Button();
			btnRegister.Bounds = new Rectangle(84, 144, 72, 22);
			btnRegister.Font = App.Fonts.Bold8;
			btnRegister.Text = "Register";
			btnRegister.Click += new EventHandler(btnRegister_Click);
			Controls.Add(btnRegister);

			btnCancel = new Button();
			btnCancel.Bounds = new Rectangle(162, 144, 72, 22);
			btnCancel.Font = App.Fonts.Bold8;
			btnCancel.Text = "Cancel";
			btnCancel.Click += new EventHandler(btnCancel_Click);
			Controls.Add(btnCancel);
		}

		/// <summary>
		/// The code as entered.
		/// </summary>
		public string RegistrationCode
		{
			get { return txtCode.Text; }
			set { txtCode.Text = value; }
		}

		/// <summary>
		/// The code as Registration decodes it: letters and digits only, upper case.
		/// </summary>
		public string CleanedRegistrationCode
		{
			get
			{
				// Every character that is not a letter or digit is dropped, and the rest are
				// upper-cased: "ab-12 cd" gives "AB12CD", and an empty field gives "".
				string code = "";
				foreach(char c in txtCode.Text)
					if(char.IsLetterOrDigit(c))
						code += char.ToUpper(c);
				return code;
			}
		}

		public RegisterDialogResult RegisterDialogResult
		{
			get { return registerDialogResult; }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			App.DrawUtilities.DrawFrameWithCaption(e.Graphics, "Register " + App.Title, 0, 0, Width, Height);
			base.OnPaint(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			// Focus given to the panel moves straight on to the field, so typing goes into the
			// code at once.
			txtCode.Focus();
		}

		// keys typed in the field reach the handlers of the panel (Escape closes the program)
		private void txtCode_KeyUp(object sender, KeyEventArgs e)
		{
			OnKeyUp(e);
		}

		private void btnEvaluate_Click(object sender, EventArgs e)
		{
			FireButtonClick(RegisterDialogResult.Evaluate, e);
		}

		private void btnRegister_Click(object sender, EventArgs e)
		{
			FireButtonClick(RegisterDialogResult.Register, e);
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			FireButtonClick(RegisterDialogResult.Cancel, e);
		}

		private void FireButtonClick(RegisterDialogResult result, EventArgs e)
		{
			// The choice is stored before the event is raised so that handlers read the new value
			// rather than the previous one.
			registerDialogResult = result;
			if(ButtonClick != null)
				ButtonClick(this, e);
		}
	}
}
