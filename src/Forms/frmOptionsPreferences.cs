/*
 * Presents a fixed-size dialog for display preferences: the precision method with its
 * decimal-place or significant-figure values, fraction reduction, showing zero inches, key click
 * and clear confirmation. The constructor adds the controls, wires saving on Closing and closing
 * on Escape, and calls LoadSettings. LoadSettings copies App.Settings into the controls while
 * loadingDisplay is set, so the change handlers do not write values back. After that, each handler
 * stores its control's value straight into App.Settings. decimalPanel and figuresPanel sit at the
 * same spot, and the precision method handler shows exactly one of them.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using FenveVo;
using Advantage = FenveVo;

namespace FenveVo.Forms
{

	/// <summary>
	/// This dummy class permits the form editor to
	/// load the frmOptionsPreferences designer code.
	/// </summary>
	public class DummyOptionsPreferencesClass
	{
		public DummyOptionsPreferencesClass()
		{
		}
	}


	public class frmOptionsPreferences : Form
	{

		private System.Windows.Forms.Panel decimalPanel;
		private System.Windows.Forms.Label lblExpThrDec;
		private System.Windows.Forms.Label lblDecimalPlaces;
		private System.Windows.Forms.NumericUpDown dpThresholdUD;
		private System.Windows.Forms.NumericUpDown dpNumberUD;
		private System.Windows.Forms.ComboBox precisionMethodCmb;
		private System.Windows.Forms.Panel figuresPanel;
		private System.Windows.Forms.Label lblExpThrSig;
		private System.Windows.Forms.Label lblSigFig;
		private System.Windows.Forms.NumericUpDown sfThresholdUD;
		private System.Windows.Forms.NumericUpDown sfNumberUD;
		private System.Windows.Forms.CheckBox chkReduceFractions;
		private System.Windows.Forms.CheckBox chkShowZero;
		private System.Windows.Forms.CheckBox chkKeyclick;
		private System.Windows.Forms.Label lblShowZero;
		private System.Windows.Forms.Label lblReduceFractions;
		private System.Windows.Forms.CheckBox chkConfirmClear;
		private System.Windows.Forms.Label lblConfirmClear;

		/// <summary>
		/// Set only during LoadSettings; every handler except the precision-method one returns
		/// early while it is true.
		/// </summary>
		private bool loadingDisplay = false;


		/// <summary>
		/// Both precision panels are added here at the same location. Their visibility is first set
		/// while LoadSettings selects the precision method.
		/// </summary>
		public frmOptionsPreferences()
		{
			App.PushCursor();
			InitializeComponent();

			FormBorderStyle = FormBorderStyle.FixedDialog;
			ClientSize = new System.Drawing.Size(240, 295);
			Controls.Add(precisionMethodCmb);
			Controls.Add(decimalPanel);
			Controls.Add(figuresPanel);

			Controls.Add(chkReduceFractions);
			Controls.Add(lblReduceFractions);
			Controls.Add(chkShowZero);
			Controls.Add(lblShowZero);
			Controls.Add(chkKeyclick);
			Controls.Add(chkConfirmClear);
			Controls.Add(lblConfirmClear);

			Closing += new System.ComponentModel.CancelEventHandler(frmOptionsPreferences_Closing);
			KeyPreview = true;
			KeyDown += new KeyEventHandler(frmOptionsPreferences_KeyDown);
			LoadSettings();
			this.Text = App.Title;
			App.PopCursor();
		}

		private void frmOptionsPreferences_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Since this form is being closed, save the settings.
			App.Settings.SaveSettings(App.ApplicationSettingsPath + @"\Settings");
		}

		#region Code produced in the Visual Studio editor

		/// <summary>
		/// The spinners limit thresholds to 4–9, decimal places to 0–9 (the default minimum) and
		/// significant figures to 1–9. Assigning a stored value outside these ranges in
		/// LoadSettings throws instead of clamping.
		/// </summary>
		private void InitializeComponent()
		{
			this.decimalPanel = new System.Windows.Forms.Panel();
			this.lblExpThrDec = new System.Windows.Forms.Label();
			this.lblDecimalPlaces = new System.Windows.Forms.Label();
			this.dpThresholdUD = new System.Windows.Forms.NumericUpDown();
			this.dpNumberUD = new System.Windows.Forms.NumericUpDown();
			this.precisionMethodCmb = new System.Windows.Forms.ComboBox();
			this.figuresPanel = new System.Windows.Forms.Panel();
			this.lblExpThrSig = new System.Windows.Forms.Label();
			this.lblSigFig = new System.Windows.Forms.Label();
			this.sfThresholdUD = new System.Windows.Forms.NumericUpDown();
			this.sfNumberUD = new System.Windows.Forms.NumericUpDown();
			this.chkReduceFractions = new System.Windows.Forms.CheckBox();
			this.chkShowZero = new System.Windows.Forms.CheckBox();
			this.chkKeyclick = new System.Windows.Forms.CheckBox();
			this.lblShowZero = new System.Windows.Forms.Label();
			this.lblReduceFractions = new System.Windows.Forms.Label();
			this.chkConfirmClear = new System.Windows.Forms.CheckBox();
			this.lblConfirmClear = new System.Windows.Forms.Label();
			// 
			// decimalPanel
			// 
			this.decimalPanel.Controls.Add(this.lblExpThrDec);
			this.decimalPanel.Controls.Add(this.lblDecimalPlaces);
			this.decimalPanel.Controls.Add(this.dpThresholdUD);
			this.decimalPanel.Controls.Add(this.dpNumberUD);
			this.decimalPanel.Location = new System.Drawing.Point(24, 40);
			this.decimalPanel.Size = new System.Drawing.Size(184, 42);
			// 
			// lblExpThrDec
			// 
			this.lblExpThrDec.Location = new System.Drawing.Point(0, 23);
			this.lblExpThrDec.Size = new System.Drawing.Size(136, 16);
			this.lblExpThrDec.Text = "Exponential Threshold:";
			// 
			// lblDecimalPlaces
			// 
			this.lblDecimalPlaces.Location = new System.Drawing.Point(0, 2);
			this.lblDecimalPlaces.Size = new System.Drawing.Size(96, 16);
			this.lblDecimalPlaces.Text = "Decimal Places:";
			// 
			// dpThresholdUD
			// 
			this.dpThresholdUD.Location = new System.Drawing.Point(136, 21);
			this.dpThresholdUD.Maximum = new decimal(new int[] {
																														 9,
																														 0,
																														 0,
																														 0});
			this.dpThresholdUD.Minimum = new decimal(new int[] {
															   4,
															   0,
															   0,
															   0});
			this.dpThresholdUD.Size = new System.Drawing.Size(40, 20);
			this.dpThresholdUD.Value = new decimal(new int[] {
															 4,
															 0,
															 0,
															 0});
			this.dpThresholdUD.ValueChanged += new System.EventHandler(this.dpThresholdUD_ValueChanged);
			// 
			// dpNumberUD
			// 
			this.dpNumberUD.Location = new System.Drawing.Point(136, 0);
			this.dpNumberUD.Maximum = new decimal(new int[] {
															9,
															0,
															0,
															0});
			this.dpNumberUD.Size = new System.Drawing.Size(40, 20);
			this.dpNumberUD.ValueChanged += new System.EventHandler(this.dpNumberUD_ValueChanged);
			// 
			// precisionMethodCmb
			// 
			this.precisionMethodCmb.Location = new System.Drawing.Point(14, 18);
			this.precisionMethodCmb.Size = new System.Drawing.Size(212, 22);
			this.precisionMethodCmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.precisionMethodCmb.SelectedIndexChanged += new System.EventHandler(this.precisionMethodCmb_SelectedIndexChanged);
			// 
			// figuresPanel
			// 
			this.figuresPanel.Controls.Add(this.lblExpThrSig);
			this.figuresPanel.Controls.Add(this.lblSigFig);
			this.figuresPanel.Controls.Add(this.sfThresholdUD);
			this.figuresPanel.Controls.Add(this.sfNumberUD);
			this.figuresPanel.Location = new System.Drawing.Point(24, 40);
			this.figuresPanel.Size = new System.Drawing.Size(184, 42);
			// 
			// lblExpThrSig
			// 
			this.lblExpThrSig.Location = new System.Drawing.Point(0, 23);
			this.lblExpThrSig.Size = new System.Drawing.Size(136, 16);
			this.lblExpThrSig.Text = "Exponential Threshold:";
			// 
			// lblSigFig
			// 
			this.lblSigFig.Location = new System.Drawing.Point(0, 2);
			this.lblSigFig.Size = new System.Drawing.Size(112, 16);
			this.lblSigFig.Text = "Significant Figures:";
			// 
			// sfThresholdUD
			// 
			this.sfThresholdUD.Location = new System.Drawing.Point(136, 21);
			this.sfThresholdUD.Maximum = new decimal(new int[] {
															   9,
															   0,
															   0,
															   0});
			this.sfThresholdUD.Minimum = new decimal(new int[] {
															   4,
															   0,
															   0,
															   0});
			this.sfThresholdUD.Size = new System.Drawing.Size(40, 20);
			this.sfThresholdUD.Value = new decimal(new int[] {
															 4,
															 0,
															 0,
															 0});
			this.sfThresholdUD.ValueChanged += new System.EventHandler(this.sfThresholdUD_ValueChanged);
			// 
			// sfNumberUD
			// 
			this.sfNumberUD.Location = new System.Drawing.Point(136, 0);
			this.sfNumberUD.Maximum = new decimal(new int[] {
															9,
															0,
															0,
															0});
			this.sfNumberUD.Minimum = new decimal(new int[] {
															1,
															0,
															0,
															0});
			this.sfNumberUD.Size = new System.Drawing.Size(40, 20);
			this.sfNumberUD.Value = new decimal(new int[] {
														  1,
														  0,
														  0,
														  0});
			this.sfNumberUD.ValueChanged += new System.EventHandler(this.sfNumberUD_ValueChanged);
			// 
			// chkReduceFractions
			// 
			this.chkReduceFractions.Location = new System.Drawing.Point(10, 105);
			this.chkReduceFractions.Size = new System.Drawing.Size(210, 16);
			this.chkReduceFractions.Text = "Reduce fractions to least common";
			this.chkReduceFractions.CheckStateChanged += new System.EventHandler(this.chkReduceFractions_CheckStateChanged);
			// 
			// lblReduceFractions
			// 
			this.lblReduceFractions.Location = new System.Drawing.Point (31, 121);
			this.lblReduceFractions.Size = new System.Drawing.Size (200, 14);
			this.lblReduceFractions.Text = "denominator (e.g., 1/4\" for 4/16\")";
			// 
			// chkShowZero
			// 
			this.chkShowZero.Location = new System.Drawing.Point(10, 157);
			this.chkShowZero.Size = new System.Drawing.Size(200, 16);
			this.chkShowZero.Text = "Show zero inches with fraction";
			this.chkShowZero.CheckStateChanged += new System.EventHandler(this.chkShowZero_CheckStateChanged);
			// 
			// lblShowZero
			// 
			this.lblShowZero.Location = new System.Drawing.Point (31, 173);
			this.lblShowZero.Size = new System.Drawing.Size (200, 14);
			this.lblShowZero.Text = "(e.g., 5'  0-3/4\" instead of 5'  3/4\")";
			// 
			// chkKeyclick
			// 
			this.chkKeyclick.Location = new System.Drawing.Point(10, 216);
			this.chkKeyclick.Size = new System.Drawing.Size(168, 16);
			this.chkKeyclick.Text = "Enable key click sound";
			this.chkKeyclick.CheckStateChanged += new System.EventHandler(this.chkKeyclick_CheckStateChanged);

			// 
			// chkConfirmClear
			// 
			this.chkConfirmClear.Location = new System.Drawing.Point(10, 261);
			this.chkConfirmClear.Size = new System.Drawing.Size(200, 16);
			this.chkConfirmClear.Text = "Confirm Before Clearing";
			this.chkConfirmClear.BackColor = Color.Transparent;
			this.chkConfirmClear.CheckStateChanged += new System.EventHandler(this.chkConfirmClear_CheckStateChanged);
			// 
			// lblConfirmClear
			// 
			this.lblConfirmClear.Location = new System.Drawing.Point (31, 277);
			this.lblConfirmClear.Size = new System.Drawing.Size (200, 14);
			this.lblConfirmClear.Text = "asks if you want to clear all.";
		}
		#endregion

		private void LoadSettings()
		{
			loadingDisplay = true;

			chkReduceFractions.Checked = App.Settings.UseLCD;
			chkShowZero.Checked = !App.Settings.RemoveZeroInches;

			precisionMethodCmb.Items.Clear();
			precisionMethodCmb.Items.Add("Fixed Decimal Places");
			precisionMethodCmb.Items.Add("Significant Figures");
			// Relies on the enum's numeric values matching the order of the two items just added.
			// The list starts with no selection, so this assignment always raises
			// SelectedIndexChanged and sets which panel is visible.
			precisionMethodCmb.SelectedIndex = (int)App.Settings.PrecisionMethod;

			dpNumberUD.Value = App.Settings.PrecisionDecimalPlaces;
			dpThresholdUD.Value = App.Settings.PrecisionDecimalThreshold;
			sfNumberUD.Value = App.Settings.PrecisionSigFigs;
			sfThresholdUD.Value = App.Settings.PrecisionSigFigThreshold;

			chkKeyclick.Checked = App.Settings.Keyclick;
			chkConfirmClear.Checked = App.Settings.ConfirmClears;

			loadingDisplay = false;
		}

		/// <summary>
		/// Unlike the other handlers, this one does not return during loading, because the panel
		/// visibility must be set then as well. While loading it shows the panel for the stored
		/// method.
		/// </summary>
		private void precisionMethodCmb_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!loadingDisplay)
			{
				App.Settings.PrecisionMethod =
					(Advantage.Enums.DisplayPrecisionMethods)precisionMethodCmb.SelectedIndex;
			}

			if (App.Settings.PrecisionMethod == Advantage.Enums.DisplayPrecisionMethods.DecimalPlaces) 
			{
				decimalPanel.Visible = true;
				figuresPanel.Visible = false;
			}
			else
			{
				decimalPanel.Visible = false;
				figuresPanel.Visible = true;
			}
		}

		private void dpNumberUD_ValueChanged(object sender, System.EventArgs e)
		{
			if (loadingDisplay)
				return;

			App.Settings.PrecisionDecimalPlaces = (int)dpNumberUD.Value;
		}

		private void dpThresholdUD_ValueChanged(object sender, System.EventArgs e)
		{
			if (loadingDisplay)
				return;

			App.Settings.PrecisionDecimalThreshold = (int)dpThresholdUD.Value;
		}

		private void sfNumberUD_ValueChanged(object sender, System.EventArgs e)
		{
			if (loadingDisplay)
				return;

			App.Settings.PrecisionSigFigs = (int)sfNumberUD.Value;
		}

		private void sfThresholdUD_ValueChanged(object sender, System.EventArgs e)
		{
			if (loadingDisplay)
				return;	

			App.Settings.PrecisionSigFigThreshold = (int)sfThresholdUD.Value;
		}

		private void chkReduceFractions_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (loadingDisplay)
				return;

			App.Settings.UseLCD = chkReduceFractions.Checked;
		}

		private void chkKeyclick_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (loadingDisplay)
				return;

			App.Settings.Keyclick = chkKeyclick.Checked;
		}

		private void chkShowZero_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (loadingDisplay)
				return;

			// Inverted, like the check box: checked means show zero inches, stored as
			// RemoveZeroInches = false.
			App.Settings.RemoveZeroInches = !chkShowZero.Checked;	
		}

		private void chkConfirmClear_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (loadingDisplay)
				return;

			App.Settings.ConfirmClears = chkConfirmClear.Checked;	
		}

		/// <summary>
		/// Each frame surrounds its controls. For example, "Reduce Inch Fractions" at Y 88 holds
		/// the check box at Y 105 and its second label line at Y 121.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			App.DrawUtilities.DrawFrameWithCaption(e.Graphics, "Display Precision Mode",        1,   1, 238,  85);
			App.DrawUtilities.DrawFrameWithCaption(e.Graphics, "Reduce Inch Fractions",      1,  88, 238,  50);
			App.DrawUtilities.DrawFrameWithCaption(e.Graphics, "Show Zero Inches Before Fractions",      1,  140, 238,  50);
			App.DrawUtilities.DrawFrameWithCaption(e.Graphics, "Key Click",       1,  192, 238,  50);
			App.DrawUtilities.DrawFrameWithCaption(e.Graphics, "Confirm Clear Dialogs",       1,  244, 238,  50);

			base.OnPaint (e);
		}

		private void frmOptionsPreferences_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Closing through Escape still raises Closing, so the settings are saved.
			if (e.KeyCode == Keys.Escape)
			{
				this.Close();
			}
		}
	}
}
