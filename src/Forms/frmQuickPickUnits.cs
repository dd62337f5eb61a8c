/*
 * Lets the user assign a quantity type and a unit to each of the calculator's unit buttons. The
 * left list holds the built-in quantity types, and choosing one refills the right list with that
 * type's unit symbols. Tapping a key on the mini units keypad stores the two selected names at
 * that button's index in settings.quickPickQTs and settings.quickPickUnits. Then it redraws the
 * keypad. Closing the form, including through Escape, saves App.Settings.
 */
using FenveVo.Controls;
using FenveVo.Enums;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenveVo.Forms
{
	public class dummyQPU{}

	public class frmQuickPickUnits : System.Windows.Forms.Form
	{
		private SuperscriptListBox quantitiesListBox;
		private SuperscriptListBox unitsListBox;
		private FenveVo.Controls.CalcImageKeypad kpUnits;
		private CalculatorSettings settings;
		/// <summary>
		/// Set while the units list is rebuilt, so a selection change raised during the rebuild
		/// does nothing.
		/// </summary>
		private bool loadingLists = false;

		public frmQuickPickUnits(CalculatorSettings AppSettings)
		{
			App.PushCursor();
			this.Closing += new System.ComponentModel.CancelEventHandler(frmQuickPickUnits_Closing);
			this.KeyPreview = true;
			this.KeyDown += new KeyEventHandler(frmQuickPickUnits_KeyDown);
			this.quantitiesListBox = new SuperscriptListBox();
			this.unitsListBox = new SuperscriptListBox();
			this.unitsListBox.ShowBorder = true;
			this.quantitiesListBox.ShowBorder = true;

			// quantities list
			this.quantitiesListBox.Location = new System.Drawing.Point(3, 30);
			this.quantitiesListBox.Size = new System.Drawing.Size(148, 160);
			// The handler is attached before LoadQTs, whose SelectedIndex=0 raises it and fills
			// the units list for the first quantity.
			this.quantitiesListBox.SelectedIndexChanged += new System.EventHandler(this.quantitiesListBox_SelectedIndexChanged);
			// units list
			this.unitsListBox.Location = new System.Drawing.Point(153, 30);
			this.unitsListBox.Size = new System.Drawing.Size(85, 160);
			
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.ClientSize = new System.Drawing.Size(240, 295);
			this.Controls.Add(unitsListBox);
			this.Controls.Add(quantitiesListBox);
			this.Text = "Unit Buttons";
			settings = AppSettings;
			LoadQTs();
			// The keypad is created only after both lists are filled, so a key press can always
			// read their selected items.
			kpUnits = new CalcImageKeypad(this, KeypadIndex.MiniUnits, 219, 37);
			kpUnits.KeypadKeyPressed += new FenveVo.Controls.ImageKeypadEventHandler(kpUnits_KeypadKeyPressed);

			this.Text = App.Title;
			App.PopCursor();
		}

		private void frmQuickPickUnits_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Saves App.Settings to the Settings file under ApplicationSettingsPath each time the
			// form closes, however it was closed.
			App.Settings.SaveSettings(App.ApplicationSettingsPath + "\\Settings");
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		private void quantitiesListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			App.KeyClick();
			if(!loadingLists)
			{
				loadingLists = true;
				unitsListBox.Items.Clear();
				// The selected quantity's list position is used directly as the index into
				// App.QuantityTypes.
				foreach(UnitDefinition unit in App.QuantityTypes[quantitiesListBox.SelectedIndex].UnitDefinitions)
					unitsListBox.Items.Add(unit.Symbol);
				// The first unit is preselected so unitsListBox.SelectedItem is set when a keypad
				// key is pressed.
				unitsListBox.SelectedIndex = 0;
				unitsListBox.Refresh();
				loadingLists = false;
				// Focus returns to the quantities list after the units list has been rebuilt.
				quantitiesListBox.Focus();
			}
		}

		private void LoadQTs()
		{
			quantitiesListBox.Items.Clear();

			// Only built-in quantity types are offered.
			foreach(QuantityType qt in App.QuantityTypes)
				if(qt.IsBuiltIn)
					quantitiesListBox.Items.Add(qt.Name);
	
			quantitiesListBox.SelectedIndex = 0;
		}

		private void kpUnits_KeypadKeyPressed(object sender, ImageKeypadEventArgs e)
		{
			// KeyNone presses are ignored; any other key command is mapped to its button slot.
			if(e.KeyCommand != KeyCommands.KeyNone)
			{
				int buttonIndex = App.GetUnitButtonIndex(e.KeyCommand);
				settings.quickPickQTs[buttonIndex] = quantitiesListBox.SelectedItem.ToString();
				settings.quickPickUnits[buttonIndex] = unitsListBox.SelectedItem.ToString();
				// The keypad is invalidated so it redraws with the new assignment.
				kpUnits.Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Image img = App.Images.GetImage("UnitsTab.gif");
			e.Graphics.DrawImage(img, 0, 219);
			// A vertical divider line beside the keypad, running from 25 pixels below its top to 2
			// above its bottom.
			using(Pen pen = new Pen(Color.Black)) e.Graphics.DrawLine(pen, 36, kpUnits.Top + 25, 36, kpUnits.Bottom - 2);

			SolidBrush sb = new SolidBrush(System.Drawing.Color.Black);
			// The two numbered instructions sit above the lists and above the keypad.
			e.Graphics.DrawString("1. Select units that you want to", App.Fonts.MemberLabel, sb, 5, 0);
			e.Graphics.DrawString("assign to a button:", App.Fonts.MemberLabel, sb, 21, 14);
			e.Graphics.DrawString("2. Tap the button to assign the", App.Fonts.MemberLabel, sb, 5, 190);
			e.Graphics.DrawString("selected units:", App.Fonts.MemberLabel, sb, 21, 204);
			sb.Dispose();
			base.OnPaint (e);
		}

		private void frmQuickPickUnits_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Escape)
				Close();
		}
	}
}
