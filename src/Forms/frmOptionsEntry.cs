/*
 * Presents a fixed-size dialog that mirrors entry-related values from App.Settings into radio
 * buttons, two denominator lists and a check box, and writes each user change straight back to
 * App.Settings. The constructor builds and adds the controls, wires two Closing handlers and an
 * Escape key handler, then calls LoadSettings, which raises loadingDisplay so the change handlers
 * ignore the events its own assignments fire. On closing, form_Closing can cancel when 16-key
 * entry is combined with a denominator over 16, and frmOptionsEntry_Closing writes the settings
 * file. OnPaint draws captioned frames and help text around the controls, shifting the lower rows
 * up by offset just as InitializeComponent does.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace FenveVo.Forms
{
	
	/// <summary>
	/// This dummy class permits the form editor to
	/// load the frmOptionsEntry designer code.
	/// </summary>
	public class DummyOptionsEntryClass
	{
		public DummyOptionsEntryClass()
		{
		}
	}


	public class frmOptionsEntry : Form
	{

		private System.Windows.Forms.Panel pnlEntry;
		private System.Windows.Forms.RadioButton rdoAlgebraic;
		private System.Windows.Forms.RadioButton rdoRPN;
		private System.Windows.Forms.Panel pnlFractionMode;
		private System.Windows.Forms.RadioButton rdoConstructionClassic;
		private System.Windows.Forms.RadioButton rdoDecimalDelimiter;
		private System.Windows.Forms.ComboBox cboDenominator;
		private System.Windows.Forms.ComboBox cboOtherDenominator;
		private System.Windows.Forms.Panel pnlUnits;
		private System.Windows.Forms.RadioButton rdoEnglish;
		private System.Windows.Forms.RadioButton rdoSI;
		private System.Windows.Forms.CheckBox chkUseLastUnits;
		private System.Windows.Forms.Label lblUseLastUnits;


		/// <summary>
		/// Since Compact Framework form elements can't feather or scale, we must
		/// use absolute spacing for VGA displays. This does so by offsetting each
		/// object by an offset amount.
		/// </summary>
		private int offset =  0;

		/// <summary>
		/// True only while LoadSettings fills the controls; every change handler returns early
		/// while it is set, so loading never writes the displayed values back into App.Settings.
		/// </summary>
		private bool loadingDisplay = false;


		/// <summary>
		/// LoadSettings has to run after InitializeComponent, because it sets the values of
		/// controls that InitializeComponent creates and wires to their handlers.
		/// </summary>
		public frmOptionsEntry()
		{
			App.PushCursor();
			InitializeComponent();
			this.Text = "Entry Options";

			FormBorderStyle = FormBorderStyle.FixedDialog;
			ClientSize = new System.Drawing.Size(240, 295);
			Controls.Add(pnlEntry);
			Controls.Add(pnlFractionMode);
			Controls.Add(cboDenominator);
			Controls.Add(cboOtherDenominator);
			Controls.Add(pnlUnits);
			Controls.Add(chkUseLastUnits);
			Controls.Add(lblUseLastUnits);
			// This warning handler is added before the saving handler, so it runs first; both run
			// on every close attempt, so settings are saved even when the warning sets Cancel.
			Closing += new System.ComponentModel.CancelEventHandler(form_Closing);

			Closing += new System.ComponentModel.CancelEventHandler(frmOptionsEntry_Closing);
			// KeyPreview makes the form receive KeyDown before the focused control does, so Escape
			// closes the dialog whichever control has focus.
			KeyPreview = true;
			KeyDown += new KeyEventHandler(frmOptionsEntry_KeyDown);
			LoadSettings();
			this.Text = App.Title;
			App.PopCursor();
		}

		private void frmOptionsEntry_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Since this form is being closed, save the settings.
			App.Settings.SaveSettings(App.ApplicationSettingsPath + @"\Settings");
		}

		#region Code produced in the Visual Studio editor

		/// <summary>
		/// Rows from the inch denominator list down subtract offset from Y. It is 0 here, so they
		/// keep their designed positions, and the frames in OnPaint subtract the same amount.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlEntry = new System.Windows.Forms.Panel();
			this.rdoAlgebraic = new System.Windows.Forms.RadioButton();
			this.rdoRPN = new System.Windows.Forms.RadioButton();
			this.pnlFractionMode = new System.Windows.Forms.Panel();
			this.rdoConstructionClassic = new System.Windows.Forms.RadioButton();
			this.rdoDecimalDelimiter = new System.Windows.Forms.RadioButton();
			this.cboDenominator = new System.Windows.Forms.ComboBox();
			this.cboOtherDenominator = new System.Windows.Forms.ComboBox();
			this.pnlUnits = new System.Windows.Forms.Panel();
			this.rdoEnglish = new System.Windows.Forms.RadioButton();
			this.rdoSI = new System.Windows.Forms.RadioButton();
			this.chkUseLastUnits = new System.Windows.Forms.CheckBox();
			this.lblUseLastUnits = new System.Windows.Forms.Label();
			// 
			// pnlEntry
			// 
			this.pnlEntry.Controls.Add(this.rdoAlgebraic);
			this.pnlEntry.Controls.Add(this.rdoRPN);
			this.pnlEntry.Location = new System.Drawing.Point(4, 19);
			this.pnlEntry.Size = new System.Drawing.Size(230, 16);
			// 
			// rdoAlgebraic
			// 
			this.rdoAlgebraic.Location = new System.Drawing.Point(11, 0);
			this.rdoAlgebraic.Size = new System.Drawing.Size(75, 16);
			this.rdoAlgebraic.Text = "Algebraic";
			// 
			// rdoRPN
			// 
			this.rdoRPN.Location = new System.Drawing.Point(100, 0);
			this.rdoRPN.Size = new System.Drawing.Size(48, 16);
			this.rdoRPN.Text = "RPN";
			this.rdoRPN.CheckedChanged += new System.EventHandler(this.rdoRPN_CheckedChanged);
			// 
			// pnlFractionMode
			// 
			this.pnlFractionMode.Controls.Add(this.rdoConstructionClassic);
			this.pnlFractionMode.Controls.Add(this.rdoDecimalDelimiter);
			this.pnlFractionMode.Location = new System.Drawing.Point(4, 63);
			this.pnlFractionMode.Size = new System.Drawing.Size(230, 16);
			// 
			// rdoConstructionClassic
			// 
			this.rdoConstructionClassic.Location = new System.Drawing.Point(11, 0);
			this.rdoConstructionClassic.Size = new System.Drawing.Size(113, 16);
			this.rdoConstructionClassic.Text = "16 Key";
			// 
			// rdoDecimalDelimiter
			// 
			this.rdoDecimalDelimiter.Location = new System.Drawing.Point(124, 0);
			this.rdoDecimalDelimiter.Size = new System.Drawing.Size(110, 16);
			this.rdoDecimalDelimiter.Text = "Decimal delimiter";
			this.rdoDecimalDelimiter.CheckedChanged += new System.EventHandler(this.rdoDecimalDelimiter_CheckedChanged);
			// 
			// cboDenominator
			// 
			this.cboDenominator.Location = new System.Drawing.Point(13, 109 - offset);
			this.cboDenominator.Size = new System.Drawing.Size(62, 22);
			this.cboDenominator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDenominator.SelectedIndexChanged += new System.EventHandler(this.cboDenominator_SelectedIndexChanged);
			// 
			// cboOtherDenominator
			// 
			this.cboOtherDenominator.Location = new System.Drawing.Point(13, 159 - offset);
			this.cboOtherDenominator.Size = new System.Drawing.Size(62, 22);
			this.cboOtherDenominator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboOtherDenominator.SelectedIndexChanged += new System.EventHandler(this.cboOtherDenominator_SelectedIndexChanged);
			// 
			// pnlUnits
			// 
			this.pnlUnits.Controls.Add(this.rdoEnglish);
			this.pnlUnits.Controls.Add(this.rdoSI);
			this.pnlUnits.Location = new System.Drawing.Point(4, 209 - offset);
			this.pnlUnits.Size = new System.Drawing.Size(230, 16);
			// 
			// rdoEnglish
			// 
			this.rdoEnglish.Location = new System.Drawing.Point(11, 0);
			this.rdoEnglish.Size = new System.Drawing.Size(72, 16);
			this.rdoEnglish.Text = "English";
			this.rdoEnglish.CheckedChanged += new System.EventHandler(this.rdoEnglish_CheckedChanged);
			// 
			// rdoSI
			// 
			this.rdoSI.Location = new System.Drawing.Point(88, 0);
			this.rdoSI.Size = new System.Drawing.Size(80, 16);
			this.rdoSI.Text = "SI (metric)";
			// 
			// chkUseLastUnits
			// 
			this.chkUseLastUnits.Location = new System.Drawing.Point(13, 253 - offset);
			this.chkUseLastUnits.Size = new System.Drawing.Size(210, 21);
			this.chkUseLastUnits.Text = "Use last units displayed for newly";
			this.chkUseLastUnits.CheckStateChanged += new System.EventHandler(this.chkUseLastUnits_CheckStateChanged);
			// 
			// lblUseLastUnits
			// 
			this.lblUseLastUnits.Location = new System.Drawing.Point (34, 273 - offset);
			this.lblUseLastUnits.Size = new System.Drawing.Size (100, 16);
			this.lblUseLastUnits.Text = "entered values";
		}
		#endregion

		private void LoadSettings()
		{
			loadingDisplay = true;

			// Checking one button of a pair unchecks its partner inside the same panel, which
			// raises CheckedChanged; loadingDisplay keeps that from being stored.
			if (App.Settings.RPNMode)
				rdoRPN.Checked = true;
			else
				rdoAlgebraic.Checked = true;

			if (App.Settings.Use16KeyEntryMode)
				rdoConstructionClassic.Checked = true;
			else
				rdoDecimalDelimiter.Checked = true;

			// Populate Inch Denominator typical options.
			cboDenominator.Items.Clear();
			cboDenominator.Items.Add(2);
			cboDenominator.Items.Add(4);
			cboDenominator.Items.Add(8);
			cboDenominator.Items.Add(16);
			cboDenominator.Items.Add(32);
			cboDenominator.Items.Add(64);
			cboDenominator.Items.Add(128);
			cboDenominator.Items.Add(1000);

			int i = App.Settings.FractionDenominator;
			// Selects the entry equal to the stored value. If the stored denominator is not in the
			// list, for example 10, nothing is selected and the list shows blank.
			foreach (int val in cboDenominator.Items)
			{
				if (val == i)
					cboDenominator.SelectedItem = val;
			}

			// Populate Other Denominator typical options.
			cboOtherDenominator.Items.Clear();
			cboOtherDenominator.Items.Add(2);
			cboOtherDenominator.Items.Add(3);
			cboOtherDenominator.Items.Add(4);
			cboOtherDenominator.Items.Add(5);
			cboOtherDenominator.Items.Add(6);
			cboOtherDenominator.Items.Add(7);
			cboOtherDenominator.Items.Add(8);
			cboOtherDenominator.Items.Add(9);
			cboOtherDenominator.Items.Add(10);
			cboOtherDenominator.Items.Add(16);
			cboOtherDenominator.Items.Add(25);
			cboOtherDenominator.Items.Add(32);
			cboOtherDenominator.Items.Add(50);
			cboOtherDenominator.Items.Add(64);
			cboOtherDenominator.Items.Add(100);
			cboOtherDenominator.Items.Add(128);
			cboOtherDenominator.Items.Add(500);
			cboOtherDenominator.Items.Add(1000);

			i = App.Settings.OtherFractionDenominator;
			foreach (int val in cboOtherDenominator.Items)
			{
				if (val == i)
					cboOtherDenominator.SelectedItem = val;
			}

			if(App.Settings.UnitSystem == FenveVo.Enums.UnitSystems.English)
				rdoEnglish.Checked = true;
			else
				rdoSI.Checked = true;

			// The check box has the opposite meaning of the setting: checked means keep the last
			// units, stored as ResetUnitToDefaultOnClear = false.
			chkUseLastUnits.Checked = !App.Settings.ResetUnitToDefaultOnClear;

			loadingDisplay = false;
		}

		/// <summary>
		/// Only rdoRPN has a handler. Selecting Algebraic unchecks rdoRPN, which also fires this
		/// handler, so both choices are stored.
		/// </summary>
		private void rdoRPN_CheckedChanged(object sender, System.EventArgs e)
		{
			if (loadingDisplay)
				return;

			App.Settings.RPNMode = rdoRPN.Checked;
		}

		/// <summary>
		/// Attached only to rdoDecimalDelimiter, yet it reads rdoConstructionClassic. Clicking "16
		/// Key" unchecks the delimiter button, which fires this handler and stores true.
		/// </summary>
		private void rdoDecimalDelimiter_CheckedChanged(object sender, System.EventArgs e)
		{
			if (loadingDisplay)
				return;

			App.Settings.Use16KeyEntryMode = rdoConstructionClassic.Checked;
		}

		private void cboDenominator_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (loadingDisplay)
				return;

			// The cast holds because LoadSettings fills the list with boxed ints.
			App.Settings.FractionDenominator = (int)cboDenominator.SelectedItem;
		}

		private void cboOtherDenominator_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (loadingDisplay)
				return;

			App.Settings.OtherFractionDenominator = (int)cboOtherDenominator.SelectedItem;	
		}

		/// <summary>
		/// Covers both buttons, because choosing SI unchecks rdoEnglish and fires this handler.
		/// </summary>
		private void rdoEnglish_CheckedChanged(object sender, System.EventArgs e)
		{
			if (loadingDisplay)
				return;

			if (rdoEnglish.Checked)
				App.Settings.UnitSystem = FenveVo.Enums.UnitSystems.English;
			else
				App.Settings.UnitSystem = FenveVo.Enums.UnitSystems.SI;
		}

		private void chkUseLastUnits_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (loadingDisplay)
				return;

			App.Settings.ResetUnitToDefaultOnClear = !chkUseLastUnits.Checked;
		}

		/// <summary>
		/// Frame rectangles are placed around the control rows. For example, the "Inch Fraction
		/// Denominator" frame at Y 89 holds cboDenominator at Y 109. Any change to a control's Y
		/// must be matched here.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			App.DrawUtilities.DrawFrameWithCaption(e.Graphics, "Entry Logic",                1,    1, 238,  38);
			App.DrawUtilities.DrawFrameWithCaption(e.Graphics, "Feet-inch-fraction Entry Mode",      1,  45, 238, 38);
			App.DrawUtilities.DrawFrameWithCaption(e.Graphics, "Inch Fraction Denominator",1,  89 - offset, 238, 46);
			App.DrawUtilities.DrawFrameWithCaption(e.Graphics, "Other Fraction Denominator",1, 141 - offset, 238, 46);
			App.DrawUtilities.DrawFrameWithCaption(e.Graphics, "Default Unit System",       1, 193 - offset, 238, 38);
			App.DrawUtilities.DrawFrameWithCaption(e.Graphics, "New Value Units",       1, 237 - offset, 238, 53);

			Brush br = new SolidBrush(Color.Black);
			e.Graphics.DrawString("For example, choose 16 to", App.Fonts.Label, br, 87, 104 - offset);
			e.Graphics.DrawString("work in 16ths of an inch.", App.Fonts.Label, br, 87, 120 - offset);
			e.Graphics.DrawString("entered values", App.Fonts.Label, br, 36, 270 - offset);


			base.OnPaint (e);
		}

		private void form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Example: denominator 32 with 16-key mode shows the warning, while 16 does not.
			// Button2 makes Cancel the default, and choosing it keeps the dialog open.
			if (App.Settings.FractionDenominator > 16 && App.Settings.Use16KeyEntryMode)
			{
				if (MessageBox.Show(
					"You selected 16 key fraction entry mode with a denominator greater than 16.\n\r"
					+ "\n\r"
					+ "16 key entry mode provides no way to enter a numerator greater than 15.\n\r"
					+ "\n\r"
					+ "Click OK to continue with these settings or Cancel to change your settings.",
					"Warning",
					MessageBoxButtons.OKCancel,
					MessageBoxIcon.None,
					MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
				{
					e.Cancel = true;
				}
			}
		}

		private void frmOptionsEntry_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Close raises Closing, so Escape still goes through the denominator warning and the
			// save.
			if (e.KeyCode == Keys.Escape)
			{
				this.Close();
			}
		}

	}
}
