using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using FenveVo.Controls;
using FenveVo.Enums;

namespace FenveVo.Forms
{
	public class dummySchematic{}

	/// <summary>
	/// frmSchmeatic displays one or more pre-defined graphic file contain schematics or diagrams. The caption and a list
	/// of file names (in order of display) is passed in by the ModulesForm.
	/// </summary>
	public class frmSchematic : Form
	{
		private string[] fileNames;
		// Optional buttons to be shown if multiple graphics are loaded
		private System.Windows.Forms.Label lblPage;
		private Button btnPage1;
		private Button btnPage2;
		private Button btnPage3;
		private int currentImageIndex = 0;	// initial = 0

		public frmSchematic(string caption, string[] graphicFileNames)
		{
			InitializeComponent();
			Text = App.Title;

			fileNames = graphicFileNames;

			// If there are multiple files, add page selection buttons
			if (fileNames != null && fileNames.Length > 1)
			{
				btnPage1 = new Button();
				btnPage2 = new Button();
				btnPage3 = new Button();
				lblPage	 = new Label();

				lblPage.Location	= new Point(4, 270);
				lblPage.Size		= new Size(40, 16);
				lblPage.Text		= "Page:";

				btnPage1.Location	= new Point(40, 268);
				btnPage1.Size		= new Size(20, 20);
				btnPage1.Text		= "1";
                // Page 1 starts in the MemberLabel font because currentImageIndex starts at 0;
                // that font marks the page on display.
                btnPage1.Font = App.Fonts.MemberLabel;
				btnPage1.Click	+= new EventHandler(btnPage1_Click);
				btnPage1.BackColor	= SystemColors.Control;

				btnPage2.Location	= new Point(64, 268);
				btnPage2.Size		= new Size(20, 20);
				btnPage2.Text		= "2";
                btnPage2.Font = App.Fonts.Label;
				btnPage2.Click	+= new EventHandler(btnPage2_Click);
				btnPage2.BackColor	= SystemColors.Control;

				btnPage3.Location	= new Point(88, 268);
				btnPage3.Size		= new Size(20, 20);
				btnPage3.Text		= "3";
                btnPage3.Font = App.Fonts.Label;
				btnPage3.Click	+= new EventHandler(btnPage3_Click);
				btnPage3.BackColor	= SystemColors.Control;

				Controls.Add(btnPage3);
				Controls.Add(btnPage2);
				Controls.Add(btnPage1);
				Controls.Add(lblPage);
			}
		}


		protected override void Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}


		protected override void OnPaint(PaintEventArgs e)
		{
			if (fileNames != null && fileNames.Length > 0)
			{
				// The stored names carry no extension; ".gif" is appended here, and only the page
				// buttons change the index.
				Image img = App.Images.GetImage(fileNames[currentImageIndex] + ".gif");
				// The image is centered in the 240 x 270 area above the page row, so a 200 x 150
				// image is drawn at (20, 60).
				e.Graphics.DrawImage(img, (240 - img.Width) / 2, (270 - img.Height) / 2);

				base.OnPaint (e);
			}
		}



		#region " Windows Forms Designer generated code "

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;

            this.ClientSize = new System.Drawing.Size(240, 293);
		}
		#endregion

		private void btnPage1_Click(object sender, EventArgs e)
		{
			// Clicking the page already shown does nothing, so no repaint happens.
			if (currentImageIndex != 0)
			{
				currentImageIndex = 0;
                btnPage1.Font = App.Fonts.MemberLabel;
                btnPage2.Font = App.Fonts.Label;
                btnPage3.Font = App.Fonts.Label;
				Invalidate();
			}
		}

		private void btnPage2_Click(object sender, EventArgs e)
		{
			if (currentImageIndex != 1)
			{
				currentImageIndex = 1;
                btnPage2.Font = App.Fonts.MemberLabel;
                btnPage1.Font = App.Fonts.Label;
                btnPage3.Font = App.Fonts.Label;
				Invalidate();
			}
		}

		private void btnPage3_Click(object sender, EventArgs e)
		{
			// Page 3 is ignored unless a third file exists, which keeps currentImageIndex within
			// fileNames.
			if (currentImageIndex != 2 && fileNames.Length > 2)
			{
				currentImageIndex = 2;
                btnPage3.Font = App.Fonts.MemberLabel;
                btnPage1.Font = App.Fonts.Label;
                btnPage2.Font = App.Fonts.Label;
				Invalidate();
			}
		}
	}
}
