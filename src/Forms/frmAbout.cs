/*
 * About dialog that draws everything in OnPaint. It draws the picture and the centred version
 * text, then checks the registration. When the registration is invalid or the type is Demo, it
 * shows the evaluation days left; otherwise it shows the license number and a thank-you.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace FenveVo.Forms
{
	public class dummyAbout
	{
		public dummyAbout() { }
	}

	/// <summary>
	/// Summary description for frmAbout.
	/// </summary>
	public class frmAbout : System.Windows.Forms.Form
	{
		public frmAbout() {
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			Text = "About " + App.Title;
			ClientSize = new System.Drawing.Size(240, 293);
			Text = App.Title;
		}

		// Dispose()
		protected override void Dispose( bool disposing ) {
			base.Dispose( disposing );
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
			// Any drawing error is swallowed, so base.OnPaint still runs.
			try {
				// Draw about picture
				try {
					// If the picture can't be loaded or drawn, only the picture is skipped.
					Image about = App.Images.GetImage("AboutUltimate.gif");
					e.Graphics.DrawImage(about, 0, 0);
				} catch {}

				// Draw version number
				String text = App.ProductVersion();
				SolidBrush textBrush = new SolidBrush(Color.DarkRed);
				SizeF sz = e.Graphics.MeasureString(text, App.Fonts.MemberLabel);
				// Centred across the fixed 240 px client width. For example, text 100 wide starts
				// at x = 70.
				e.Graphics.DrawString(text, App.Fonts.MemberLabel, textBrush, (240f - sz.Width) / 2f, 157f);
				textBrush.Dispose();

				Registration registration = new Registration();
				// Validation runs on every paint, so while it fails the message box appears each
				// time the form repaints.
				bool result = registration.ValidateRegistration();
				if( !result ) {
					System.Windows.Forms.MessageBox.Show(App.Title + " encountered an error reading your registration information.\r\nPlease enter your serial number again.\n\rIf you continue to receive this message, contact technical support.", 
						"Registration Error");
				}

				// An invalid registration also shows the evaluation text, the same as Demo.
				if( (!result) || (App.RegistrationType == Enums.RegistrationType.Demo) ) {
					// "day" only when exactly 1 day remains; 0 or 2 give "days".
					text = "Evaluation period ends in " + App.EvaluationDaysRemaining.ToString() + ((App.EvaluationDaysRemaining == 1)? " day." : " days.");
					textBrush = new SolidBrush(Color.Blue);
					sz = e.Graphics.MeasureString(text, this.Font);
					e.Graphics.DrawString(text, this.Font, textBrush, (240f - sz.Width) / 2f, 180f);

					text = "Please register at:";
					sz = e.Graphics.MeasureString(text, this.Font);
					e.Graphics.DrawString(text, this.Font, textBrush, (240f - sz.Width) / 2f, 196f);

					text = "www.pocketgear.com";
					sz = e.Graphics.MeasureString(text, this.Font);
					e.Graphics.DrawString(text, this.Font, textBrush, (240f - sz.Width) / 2f, 212f);
				} else {
					// Registered: three black lines at the same heights as the evaluation text.
					textBrush = new SolidBrush(Color.Black);
					text = "Registered Version";
					sz = e.Graphics.MeasureString(text, this.Font);
					e.Graphics.DrawString(text, this.Font, textBrush, (240f - sz.Width) / 2f, 180f);

					text = "License Number: " + App.SerialNumber;
					sz = e.Graphics.MeasureString(text, this.Font);
					e.Graphics.DrawString(text, this.Font, textBrush, (240f - sz.Width) / 2f, 196f);

					text = "Thank you for using " + App.Title + ".";
					sz = e.Graphics.MeasureString(text, this.Font);
					e.Graphics.DrawString(text, this.Font, textBrush, (240f - sz.Width) / 2f, 212f);
				}
			} catch {}

			base.OnPaint (e);
		}
	}
}
