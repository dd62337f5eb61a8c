/*
 * Presents a fixed dialog of option groups that choose how feet and inches, hours-minutes-seconds,
 * degrees, plain numbers and other values are shown, each as Decimal or an alternative form, plus
 * millisecond toggles for time and degree values. The constructor builds the controls in code,
 * copies the current App.Settings values into them under the loadingDisplay guard, and wires
 * Escape to close the form. After that, each change event writes straight back to the matching
 * App.Settings property, so settings change live while the dialog is open. Closing the form, by
 * any route, persists App.Settings to the Settings file under the application settings path.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FenveVo.Forms
{
	/// <summary>
	/// Declares nothing but a constructor that does no work; the form class below does not depend
	/// on it.
	/// </summary>
	public class DummyDefaultDecimalDisplayClass
	{
		public DummyDefaultDecimalDisplayClass() { }
	}

	/// <summary>
	/// Its panels act as radio groups, because WinForms makes radio buttons in the same container
	/// mutually exclusive, so each Decimal/other pair must stay in its own panel.
	/// </summary>
	public class frmDefaultDecimalDisplay : System.Windows.Forms.Form
	{
        private System.Windows.Forms.RadioButton rbFeetDecimal;
        private Panel panFeet;
        private RadioButton rbFeetOther;
        private Panel panHours;
        private RadioButton rbHoursOther;
        private RadioButton rbHoursDecimal;
        private Panel panDegrees;
        private RadioButton rbDegreesOther;
        private RadioButton rbDegreesDecimal;
        private Panel panOther;
        private RadioButton rbOtherOther;
        private RadioButton rbOtherDecimal;
        private Panel panNumber;
        private RadioButton rbNumberOther;
        private RadioButton rbNumberDecimal;
        private CheckBox chkHoursShowMS;
        private CheckBox chkDegreesShowMS;

        /// <summary>
        /// True only while LoadSettings pushes stored values into the controls; every change
        /// handler tests it so that these programmatic check changes are not written back to
        /// App.Settings.
        /// </summary>
        private bool loadingDisplay = false;


        /// <summary>
        /// Order matters: controls must exist before LoadSettings touches them. KeyPreview lets the
        /// form see Escape even when a radio button or check box has focus.
        /// </summary>
        public frmDefaultDecimalDisplay()
		{
            App.PushCursor();
            LoadControls();
            this.Closing += new CancelEventHandler(frmDefaultDecimalDisplay_Closing);
            this.KeyPreview = true;
            this.KeyDown += new KeyEventHandler(frmDefaultDecimalDisplay_KeyDown);
            LoadSettings();
            this.Text = App.Title;
            App.PopCursor();
		}


        /// <summary>
        /// Runs on every close, including Escape, and saves the whole App.Settings object whether
        /// or not anything changed; the handlers have already updated the in-memory values.
        /// </summary>
        private void frmDefaultDecimalDisplay_Closing(object sender, CancelEventArgs e)
        {
            App.Settings.SaveSettings(App.ApplicationSettingsPath + "\\Settings");
        }



        /// <summary>
        /// Builds and positions all controls by hand. Each Decimal button and its partner share one
        /// CheckedChanged handler, and each panel sits inside a captioned frame drawn by OnPaint:
        /// for example panFeet at y 17 lies in the frame starting at y 1, and panHours at 69 in the
        /// one at 53.
        /// </summary>
        private void LoadControls()
        {
            this.panFeet = new System.Windows.Forms.Panel();
            this.rbFeetDecimal = new System.Windows.Forms.RadioButton();
            this.rbFeetOther = new System.Windows.Forms.RadioButton();
            this.panHours = new System.Windows.Forms.Panel();
            this.rbHoursOther = new System.Windows.Forms.RadioButton();
            this.rbHoursDecimal = new System.Windows.Forms.RadioButton();
            this.panDegrees = new System.Windows.Forms.Panel();
            this.rbDegreesOther = new System.Windows.Forms.RadioButton();
            this.rbDegreesDecimal = new System.Windows.Forms.RadioButton();
            this.panOther = new System.Windows.Forms.Panel();
            this.rbOtherOther = new System.Windows.Forms.RadioButton();
            this.rbOtherDecimal = new System.Windows.Forms.RadioButton();
            this.panNumber = new System.Windows.Forms.Panel();
            this.rbNumberOther = new System.Windows.Forms.RadioButton();
            this.rbNumberDecimal = new System.Windows.Forms.RadioButton();
            this.chkHoursShowMS = new System.Windows.Forms.CheckBox();
            this.chkDegreesShowMS = new System.Windows.Forms.CheckBox();
            // 
            // panFeet
            // 
            this.panFeet.Controls.Add(this.rbFeetOther);
            this.panFeet.Controls.Add(this.rbFeetDecimal);
            this.panFeet.Location = new System.Drawing.Point(3, 17);
            this.panFeet.Size = new System.Drawing.Size(224, 32);
            // 
            // rbFeetDecimal
            // 
            this.rbFeetDecimal.Location = new System.Drawing.Point(8, 8);
            this.rbFeetDecimal.Size = new System.Drawing.Size(84, 16);
            this.rbFeetDecimal.Text = "Decimal";
            this.rbFeetDecimal.CheckedChanged += new System.EventHandler(this.rbFeetDecimal_CheckedChanged);
            // 
            // rbFeetOther
            // 
            this.rbFeetOther.Location = new System.Drawing.Point(80, 8);
            this.rbFeetOther.Size = new System.Drawing.Size(116, 16);
            this.rbFeetOther.Text = "Feet Inch Fraction";
            this.rbFeetOther.CheckedChanged += new System.EventHandler(this.rbFeetDecimal_CheckedChanged);
            // 
            // panHours
            // 
            this.panHours.Controls.Add(this.chkHoursShowMS);
            this.panHours.Controls.Add(this.rbHoursOther);
            this.panHours.Controls.Add(this.rbHoursDecimal);
            this.panHours.Location = new System.Drawing.Point(3, 69);
            this.panHours.Size = new System.Drawing.Size(224, 40);
            // 
            // rbHoursOther
            // 
            this.rbHoursOther.Location = new System.Drawing.Point(80, 8);
            this.rbHoursOther.Size = new System.Drawing.Size(112, 16);
            this.rbHoursOther.Text = "H.M.S";
            this.rbHoursOther.CheckedChanged += new System.EventHandler(this.rbHoursDecimal_CheckedChanged);
            // 
            // rbHoursDecimal
            // 
            this.rbHoursDecimal.Location = new System.Drawing.Point(8, 8);
            this.rbHoursDecimal.Size = new System.Drawing.Size(84, 16);
            this.rbHoursDecimal.Text = "Decimal";
            this.rbHoursDecimal.CheckedChanged += new System.EventHandler(this.rbHoursDecimal_CheckedChanged);
            // 
            // panDegrees
            // 
            this.panDegrees.Controls.Add(this.chkDegreesShowMS);
            this.panDegrees.Controls.Add(this.rbDegreesOther);
            this.panDegrees.Controls.Add(this.rbDegreesDecimal);
            this.panDegrees.Location = new System.Drawing.Point(3, 128);
            this.panDegrees.Size = new System.Drawing.Size(224, 40);
            // 
            // rbDegreesOther
            // 
            this.rbDegreesOther.Location = new System.Drawing.Point(80, 8);
            this.rbDegreesOther.Size = new System.Drawing.Size(116, 16);
            this.rbDegreesOther.Text = "D.M.S";
            this.rbDegreesOther.CheckedChanged += new System.EventHandler(this.rbDegreesDecimal_CheckedChanged);
            // 
            // rbDegreesDecimal
            // 
            this.rbDegreesDecimal.Location = new System.Drawing.Point(8, 8);
            this.rbDegreesDecimal.Size = new System.Drawing.Size(84, 16);
            this.rbDegreesDecimal.Text = "Decimal";
            this.rbDegreesDecimal.CheckedChanged += new System.EventHandler(this.rbDegreesDecimal_CheckedChanged);
            // 
            // panOther
            // 
            this.panOther.Controls.Add(this.rbOtherOther);
            this.panOther.Controls.Add(this.rbOtherDecimal);
            this.panOther.Location = new System.Drawing.Point(3, 240);
            this.panOther.Size = new System.Drawing.Size(224, 32);
            // 
            // rbOtherOther
            // 
            this.rbOtherOther.Location = new System.Drawing.Point(80, 8);
            this.rbOtherOther.Size = new System.Drawing.Size(116, 16);
            this.rbOtherOther.Text = "Fraction";
            this.rbOtherOther.CheckedChanged += new System.EventHandler(this.rbOtherDecimal_CheckedChanged);
            // 
            // rbOtherDecimal
            // 
            this.rbOtherDecimal.Location = new System.Drawing.Point(8, 8);
            this.rbOtherDecimal.Size = new System.Drawing.Size(84, 16);
            this.rbOtherDecimal.Text = "Decimal";
            this.rbOtherDecimal.CheckedChanged += new System.EventHandler(this.rbOtherDecimal_CheckedChanged);
            // 
            // panNumber
            // 
            this.panNumber.Controls.Add(this.rbNumberOther);
            this.panNumber.Controls.Add(this.rbNumberDecimal);
            // panNumber is placed at y 187, above panOther at 240, matching the frame order in
            // OnPaint (Decimal (Scalar) at 172, Other Values at 224) rather than the order the
            // panels are created.
            this.panNumber.Location = new System.Drawing.Point(3, 187);
            this.panNumber.Size = new System.Drawing.Size(224, 32);
            // 
            // rbNumberOther
            // 
            this.rbNumberOther.Location = new System.Drawing.Point(80, 8);
            this.rbNumberOther.Size = new System.Drawing.Size(116, 16);
            this.rbNumberOther.Text = "Fraction";
            this.rbNumberOther.CheckedChanged += new System.EventHandler(this.rbNumberDecimal_CheckedChanged);
            // 
            // rbNumberDecimal
            // 
            this.rbNumberDecimal.Location = new System.Drawing.Point(8, 8);
            this.rbNumberDecimal.Size = new System.Drawing.Size(84, 16);
            this.rbNumberDecimal.Text = "Decimal";
            this.rbNumberDecimal.CheckedChanged += new System.EventHandler(this.rbNumberDecimal_CheckedChanged);
            // 
            // chkHoursShowMS
            // 
            this.chkHoursShowMS.Location = new System.Drawing.Point(96, 24);
            this.chkHoursShowMS.Size = new System.Drawing.Size(120, 16);
            this.chkHoursShowMS.Text = "Show milliseconds";
            this.chkHoursShowMS.CheckStateChanged += new System.EventHandler(this.chkHoursShowMS_CheckStateChanged);
            // 
            // chkDegreesShowMS
            // 
            this.chkDegreesShowMS.Location = new System.Drawing.Point(96, 24);
            this.chkDegreesShowMS.Size = new System.Drawing.Size(120, 16);
            this.chkDegreesShowMS.Text = "Show milliseconds";
            this.chkDegreesShowMS.CheckStateChanged += new System.EventHandler(this.chkDegreesShowMS_CheckStateChanged);
            // 
            // frmDefaultDecimalDisplay
            // 
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            // A height of 295 leaves room for the five frames OnPaint draws, the lowest of which
            // ends at y 224 + 50 = 274.
            this.ClientSize = new System.Drawing.Size(240, 295);
            this.Controls.Add(this.panNumber);
            this.Controls.Add(this.panOther);
            this.Controls.Add(this.panDegrees);
            this.Controls.Add(this.panHours);
            this.Controls.Add(this.panFeet);
        }




        /// <summary>
        /// Copies each stored boolean into the controls. Setting a radio button's Checked raises
        /// CheckedChanged on it and on the partner it unchecks, and setting the check boxes raises
        /// CheckStateChanged; loadingDisplay stays true for the whole method so none of these
        /// events writes back. One button per pair ends up checked: true selects the Decimal
        /// button, false selects the alternative.
        /// </summary>
        private void LoadSettings()
        {
            loadingDisplay = true;

            this.chkDegreesShowMS.Checked = App.Settings.DisplayMillisecondsOnDegreesValues;
            this.chkHoursShowMS.Checked = App.Settings.DisplayMillisecondsOnTimeValues;

            if (App.Settings.DisplayFeetInchesAsDecimal)
                this.rbFeetDecimal.Checked = true;
            else
                this.rbFeetOther.Checked = true;

            if (App.Settings.DisplayHoursMinsSecsAsDecimal)
                this.rbHoursDecimal.Checked = true;
            else
                this.rbHoursOther.Checked = true;

            if (App.Settings.DisplayDegreesAsDecimal)
                this.rbDegreesDecimal.Checked = true;
            else
                this.rbDegreesOther.Checked = true;

            if (App.Settings.DisplayNumbersAsDecimal)
                this.rbNumberDecimal.Checked = true;
            else
                this.rbNumberOther.Checked = true;

            if (App.Settings.DisplayOtherUnitsAsDecimal)
                this.rbOtherDecimal.Checked = true;
            else
                this.rbOtherOther.Checked = true;

            // Cleared only at the end; if it stayed true, user changes would no longer reach
            // App.Settings.
            loadingDisplay = false;
        }


        /// <summary>
        /// Shared by both feet buttons, so a single click fires it twice (one button unchecks, the
        /// other checks). It reads rbFeetDecimal rather than the sender, so both calls store the
        /// same value: choosing Feet Inch Fraction stores false twice.
        /// </summary>
        private void rbFeetDecimal_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!loadingDisplay)
                App.Settings.DisplayFeetInchesAsDecimal = this.rbFeetDecimal.Checked;
        }

        /// <summary>
        /// Same pattern as the feet handler: the stored flag is whether the Decimal button is
        /// checked, regardless of which button raised the event.
        /// </summary>
        private void rbHoursDecimal_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!loadingDisplay)
                App.Settings.DisplayHoursMinsSecsAsDecimal = this.rbHoursDecimal.Checked;
        }



        /// <summary>
        /// An unchecked Decimal button means D.M.S is selected, stored as false.
        /// </summary>
        private void rbDegreesDecimal_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!loadingDisplay)
                App.Settings.DisplayDegreesAsDecimal = this.rbDegreesDecimal.Checked;
        }


        /// <summary>
        /// Backs the Decimal (Scalar) group; selecting Fraction stores false.
        /// </summary>
        private void rbNumberDecimal_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!loadingDisplay)
                App.Settings.DisplayNumbersAsDecimal = this.rbNumberDecimal.Checked;
        }

        /// <summary>
        /// Backs the Other Values group; selecting Fraction stores false.
        /// </summary>
        private void rbOtherDecimal_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!loadingDisplay)
                App.Settings.DisplayOtherUnitsAsDecimal = this.rbOtherDecimal.Checked;
        }

        /// <summary>
        /// CheckStateChanged is raised when Checked changes, so this also fires from LoadSettings,
        /// where the guard stops it.
        /// </summary>
        private void chkHoursShowMS_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (!loadingDisplay)
                App.Settings.DisplayMillisecondsOnTimeValues = this.chkHoursShowMS.Checked;
        }

        /// <summary>
        /// Independent of the degrees radio choice; the flag is stored even while Decimal is
        /// selected.
        /// </summary>
        private void chkDegreesShowMS_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (!loadingDisplay)
                App.Settings.DisplayMillisecondsOnDegreesValues = this.chkDegreesShowMS.Checked;
        }




        /// <summary>
        /// Draws the five captioned frames behind the panels on each repaint; their y offsets and
        /// heights are tied to the panel Locations in LoadControls, so moving one means moving the
        /// other.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            App.DrawUtilities.DrawFrameWithCaption(e.Graphics, "Feet and Inches Default Display", 1, 1, 238, 50);
            App.DrawUtilities.DrawFrameWithCaption(e.Graphics, "Hours, Minutes, and Seconds", 1, 53, 238, 58);
            App.DrawUtilities.DrawFrameWithCaption(e.Graphics, "Degrees Default Display", 1, 112, 238, 58);
            App.DrawUtilities.DrawFrameWithCaption(e.Graphics, "Decimal (Scalar) Default Display", 1, 172, 238, 50);
            App.DrawUtilities.DrawFrameWithCaption(e.Graphics, "Other Values Default Display", 1, 224, 238, 50);
            base.OnPaint(e);
        }

        /// <summary>
        /// Only Escape is handled; closing here still raises Closing, so settings are saved.
        /// </summary>
        private void frmDefaultDecimalDisplay_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Escape)
                this.Close();
        }

	}
}
