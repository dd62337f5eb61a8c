/*
 * Base for the estimator solvers. It adds a two-tab view to the solver control: a measurement list
 * on tab 0, and the calculation data list with its keypad on tab 1. Measurements enter through
 * Store, persist to a per-solver text file through SaveValues and ReadValues, and can be cleared
 * one at a time or all at once. Store, Clear and data-list clears then call the subclass's
 * UpdateCalculatedValues. Subclasses call InitTabsAndMeasurements after setting SolverType,
 * because the list, tabs and file path are created there. The total field sits at
 * idxTotalFieldIndex, followed by cntSettingFields settings that a clear-all keeps.
 */
using System;

using System.Drawing;

using FenveVo.Controls;
using FenveVo.Enums;

namespace FenveVo.Solvers
{
	public abstract class EstimatorBaseControl : SolverBaseControl
	{
		/// <summary>
		/// Stored measurements, each held as a non-editable DimensionalValue that the subclasses
		/// sum.
		/// </summary>
		protected DimensionalValueListBox lstMeasurements;
		protected CalcImageTabs tabs; 
		/// <summary>
		/// The quantity type a value must have to be stored; each subclass sets it.
		/// </summary>
		protected QuantityType qtMeasurements;
		/// <summary>
		/// 0 shows the measurements, 1 shows the calculation list and keypad; it follows the tab
		/// control on mouse down.
		/// </summary>
		protected int selectedTab = 0;
		/// <summary>
		/// Index of the total field. Store resets its user flags, and Clear treats the fields after
		/// it as settings. Both subclasses put their total at 0.
		/// </summary>
		protected int idxTotalFieldIndex = 0;

		/// <summary>
		/// Number of setting fields, directly after the total, that a clear-all preserves when
		/// user-set; subclasses overwrite this.
		/// </summary>
		public int cntSettingFields = 3;

		/// <summary>
		/// Replaced by a per-solver path in InitTabsAndMeasurements.
		/// </summary>
		protected string measurementsFilePath = App.ApplicationSettingsPath + "\\" + "SolverMeasurementsData.txt";

		public EstimatorBaseControl()
		{
		}

		/// <summary>
		/// Builds the tabs and the measurement list and wires the list events to the shared
		/// handlers. It derives the save file from the bare name of SolverType plus
		/// "Measurements.txt" in the settings folder, then shows the current tab.
		/// </summary>
		protected void InitTabsAndMeasurements(TabTypes tabIndex)
		{
			tabs = new CalcImageTabs(this, tabIndex, 0, 0, 2, 120, true, 0);
			tabs.MouseDown += new System.Windows.Forms.MouseEventHandler(tabs_MouseDown);
			Controls.Add(tabs);

			lstMeasurements = new DimensionalValueListBox();
			lstMeasurements.AllowPastes = false;
			lstMeasurements.ConvertValue += new System.EventHandler(lstData_ConvertValue);
			lstMeasurements.ClearAllValues += new System.EventHandler(lstData_ClearAllValues);
			lstMeasurements.ClearValue += new System.EventHandler(lstData_ClearValues);
			// The list fills the control below the tabs.
			lstMeasurements.Bounds = new Rectangle(0, tabs.Bottom, this.Width, this.Height - tabs.Height);
			Controls.Add(lstMeasurements);
			measurementsFilePath = App.ApplicationSettingsPath + "\\" + Enums.Names.GetBareName(this.SolverType) + "Measurements.txt";
			UpdateTabs();
		}

		/// <summary>
		/// Plays the key click and switches the visible panel to the tab the control now reports;
		/// any error is ignored.
		/// </summary>
		private void tabs_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				App.KeyClick();
				selectedTab = tabs.SelectedTab;
				UpdateTabs();
			}
			catch
			{
			}
		}

		public int SelectedTab
		{
			get { return selectedTab; }
		}
		
		public DimensionalValue SelectedMeasurement
		{
			get { return (DimensionalValue)lstMeasurements.SelectedItem; }
		}

		/// <summary>
		/// Only one panel is visible at a time; a selectedTab other than 0 or 1 changes nothing.
		/// </summary>
		private void UpdateTabs()
		{
			switch (selectedTab)
			{
				case 0:
					//measurements
					lstMeasurements.Visible = true;
					
					// Errors from hiding the keypad or data list are ignored, and the measurements
					// stay shown.
					try
					{
						keyPad.Visible = false;
						lstData.Visible = false;
					}
					catch
					{
					}
					break;
				case 1:
					//calculations
					lstMeasurements.Visible = false;
					// Moves the keypad up by the rows the data list has scrolled: ItemHeight 20
					// and TopIndex 3 place it 60 above the bottom of the tabs, keeping it level
					// with the list rows.
					keyPad.Top = tabs.Bottom - (keyPad.ItemHeight * lstData.TopIndex);
					keyPad.Visible = true;
					lstData.Visible = true;
					break;
			}
		}

		/// <summary>
		/// Adds a value to the measurement list if its quantity type matches qtMeasurements;
		/// otherwise it asks the user to pick a matching unit or cancel. On success the total field
		/// goes back to being calculated, so the list drives the total, and the results are
		/// recomputed.
		/// </summary>
		public void Store(DimensionalValue dv)
		{
			bool bAddMeasurement = true;

			if (dv.UnitDefinition.QuantityType != this.qtMeasurements)
			{
				String sMessage = "Value cannot be added because its units are incompatible.";
				String sTitle = "Estimator Store Error";
				String[] sButtons = {"Change Current Value Units", "Cancel"};
				// Answer 0 opens the unit picker, and 1 cancels the store.
				switch (App.QuestionDialog(sMessage, sTitle, 0, 1, sButtons))
				{
					case 0:
						// problem so reset units
						UnitDefinition udNew = App.QuestionDialog("This command requires '" + qtMeasurements.Name + "' units. Reset units below or cancel.", "Invalid Units", qtMeasurements.UnitDefinitions);
						
						// A null pick means the user backed out, and the value is not stored.
						if (udNew == null)
						{
							bAddMeasurement = false;
							break;
						}
						else
						{
							// Applies the chosen unit to the value and redraws the main display to
							// show it.
							dv.SetUnitsForCurrentValue(udNew);
							App.MainDisplay.Invalidate();
						}
                        break;
					case 1:
						// cancel storage
						bAddMeasurement = false;
						break;
				}
			}

			if (bAddMeasurement)
			{
				dv.Editable = false;
				DimensionalValue dvNew = dv.Copy();
				dvNew.Editable = false;
				lstMeasurements.Items.Add(dvNew);
				lstMeasurements.Refresh();
				// Clearing UserSet on the total makes UpdateCalculatedValues rebuild it from the
				// list, so a typed total is dropped once a measurement is stored.
				this.Fields[this.idxTotalFieldIndex].UserSet = false;
				this.Fields[this.idxTotalFieldIndex].UserFix = false;
				this.UpdateCalculatedValues();
			}
		}

		public void UpdateMeasurementsFormats()
		{
			lstMeasurements.UpdateFormats();
			lstMeasurements.Refresh();
		}

		/// <summary>
		/// When confirmations are on, asks whether to clear the selected entry or everything;
		/// without confirmation it clears everything. Answer 0 clears one item, 1 clears all, and 2
		/// cancels. The selected tab decides whether one item means a measurement or a data-list
		/// entry.
		/// </summary>
		public override void Clear()
		{
			bool bContinueClear = true;
			bool bClearAll = false;

			if (App.Settings.ConfirmClears)
			{
				if (tabs.SelectedTab == 0)
				{
					switch (App.QuestionDialog("Select clear action.", "Confirm Clear", 0, 2, "Clear Selected Measurement", "Clear All", "Cancel"))
					{
						case 1:
							bClearAll = true;
							break;
						case 2:
							bContinueClear = false;
							break;
					}
				}
				else
				{

					switch (App.QuestionDialog("Select clear action.", "Confirm Clear", 0, 2, "Clear Selected Item", "Clear All", "Cancel"))
					{
						case 1:
							bClearAll = true;
							break;
						case 2:
							bContinueClear = false;
							break;
					}
				}
			}
			else
			{
				bClearAll = true;
			}

			if (bContinueClear)
			{
				try
				{
					// remove all fix, powers etc
					for(int idx = 0; idx < this.SpecifiedFields.Length; idx++)
					{
						this.SpecifiedFields[idx] = -1;
					}
				}
				catch
				{
				}

				this.FixField = null;

				if (tabs.SelectedTab == 0)
				{
					//measurements
					try
					{
						// Fields 1 to cntSettingFields keep their value and UserSet when user-set.
						// Every other field, the total included, becomes a zero with no unit and
						// loses UserSet. With the area solver's 4 settings, a user-set coverage,
						// volume, cost and mass survive while the total, results and statistics
						// are blanked.
						if(bClearAll)
						{
							// This clears everything including measurements and calculated values!
                            lstMeasurements.Items.Clear();
							// store setting values
							lstData.Items.Clear();
							for(int idx = 0; idx < this.Fields.Length; idx++)
							{
								DimensionalValue tmpDV = new DimensionalValue(0, null, false);

								SolverField field = this.Fields[idx];

								if(idx > this.idxTotalFieldIndex && idx <= idxTotalFieldIndex + this.cntSettingFields)
								{
									if(field.UserSet)
									{
										tmpDV = field.DimensionalValue;
									}
								}

								lstData.Items.Add(tmpDV);

								// The field's unit is remembered before its value is replaced, so
								// the total can show that unit again after the next calculation.
								if (field.DimensionalValue != null && field.DimensionalValue.UnitDefinition != null) 
								{
									field.LastUnitDefinition = field.DimensionalValue.UnitDefinition;
								}

								field.DimensionalValue = tmpDV;

								if (idx <= this.idxTotalFieldIndex || idx > idxTotalFieldIndex + this.cntSettingFields)
								{
									field.UserSet = false;
								}

								field.UserFix = false;
							}
						}
						else
						{
							// A single clear on this tab removes only the selected measurement.
							lstMeasurements.Items.Remove(lstMeasurements.SelectedItem);
						}
					}
					catch
					{
					}
				}
				else
				{
					//calc data
					if(bClearAll)
					{
						// This clears everything including measurements and calculated values!
						lstMeasurements.Items.Clear();

						// store setting values
						lstData.Items.Clear();
						for(int idx = 0; idx < this.Fields.Length; idx++)
						{
							DimensionalValue tmpDV = new DimensionalValue(0, null, false);

							SolverField field = this.Fields[idx];

							if(idx > this.idxTotalFieldIndex && idx <= idxTotalFieldIndex + this.cntSettingFields)
							{
								if(field.UserSet)
								{
									tmpDV = field.DimensionalValue;
								}
							}

							lstData.Items.Add(tmpDV);

							if (field.DimensionalValue != null && field.DimensionalValue.UnitDefinition != null) 
							{
								field.LastUnitDefinition = field.DimensionalValue.UnitDefinition;
							}

							field.DimensionalValue = tmpDV;

							if (idx <= this.idxTotalFieldIndex || idx > idxTotalFieldIndex + this.cntSettingFields)
							{
								field.UserSet = false;
							}

							field.UserFix = false;
						}
					}
					else
					{
						// On the data tab, a single clear goes to the data list's own handler.
						lstData.ClearSelectedItem();
					}
				}
				// Layout and results are refreshed after either kind of clear.
				this.ResizeSolverControls();
				this.UpdateCalculatedValues();
			}
		}

		/// <summary>
		/// After the base settings load, restores measurements from the per-solver file, reading at
		/// most 1000 lines. Each line needs at least six fields: index, quantity type name, unit
		/// symbol, value, fraction denominator and decimal flag, with the leading index ignored.
		/// Lines split on the app's data separator and fall back to commas when that yields a
		/// single field.
		/// </summary>
		public override void ReadValues()
		{
			base.ReadValues();

			string sLine;

			if (System.IO.File.Exists(this.measurementsFilePath))
			{
				System.IO.StreamReader sr;
				sr = System.IO.File.OpenText(this.measurementsFilePath);

				for (int idxMeasurement = 0; idxMeasurement < 1000; idxMeasurement++)
				{
					try
					{
						sLine = sr.ReadLine();
						if (sLine == null)
						{
							break;
						}

						string[] saTemp = sLine.Split(App.DataSeperator.ToCharArray());

						if (saTemp.Length == 1)
						{
							//backup measurements for .NET
							saTemp = sLine.Split(new char[1]{','});
						}

						//now read the components
						if (saTemp.GetUpperBound(0) >= 5)
						{
							//get the measurement quantity type
							String sQuantityTypeName = saTemp[1];

							//skip the "Other" quantity type
							if (sQuantityTypeName != "Other")
							{
								// A line with an unknown type or unit, or a number that will not
								// parse, is skipped, and reading goes on.
								try
								{
									// add to measurements list (without setting UserSet)
									lstMeasurements.Items.Add(new DimensionalValue(
										System.Convert.ToDouble(saTemp[3]),
										App.QuantityTypes[sQuantityTypeName].UnitDefinitions[saTemp[2] ],
										false,
										System.Convert.ToInt32(saTemp[4]),
										System.Convert.ToBoolean(saTemp[5])));
								}
								catch
								{
								}
							}
						}
					}
					catch
					{
						//no more lines
						break;
					}
				}
				sr.Close();
				this.lstMeasurements.Refresh();
			}
		}

		/// <summary>
		/// Rewrites the file from scratch, one line per measurement that has a unit, in the
		/// six-field order ReadValues expects. Items are marked non-editable as they are written.
		/// An exception shows a message and stops the loop; lines already written stay in the file,
		/// and the writer is still closed.
		/// </summary>
		public override void SaveValues()
		{
			base.SaveValues();

			int cntMeasurements;

			if (System.IO.File.Exists(this.measurementsFilePath))
			{
				System.IO.File.Delete(this.measurementsFilePath);
			}

			/**
			 * Write out the measurements as a file with 
			 * a line for each measurement, with 6 fields
			 * separated by the data separator.
			 **/
			System.IO.StreamWriter sw = new System.IO.StreamWriter(this.measurementsFilePath);

			//count the number of measurements in the lstMeasurements
			cntMeasurements = lstMeasurements.Items.Count;

			for (int idxMeasurement = 0; idxMeasurement < cntMeasurements; idxMeasurement++)
			{
				try
				{
					DimensionalValue dv = (DimensionalValue)lstMeasurements.Items[idxMeasurement];

					if (dv != null && dv.UnitDefinition != null)
					{

						if (dv.Editable)
						{
							dv.Editable = false;
						}

						// The value is written as SIValue, and ReadValues passes it back as the
						// first constructor argument.
						sw.WriteLine(idxMeasurement + App.DataSeperator +
									dv.UnitDefinition.QuantityType.Name + App.DataSeperator  +
									dv.UnitDefinition.Symbol + App.DataSeperator  +
									dv.SIValue + App.DataSeperator +
									dv.fractionDenominator + App.DataSeperator + 
									dv.DisplayAsDecimal);
					}
				}
				catch (Exception ex)
				{
					System.Windows.Forms.MessageBox.Show("Error Saving Estimator measurements:" + ex.Message, App.Title);
					break;
				}
			}

			sw.Close();
		}
		
		/// <summary>
		/// Writes a readable list with 1-based numbering, such as "  1: " followed by the display
		/// text, to the caller's writer. It writes nothing when the list is empty and skips any
		/// entry that fails to format.
		/// </summary>
		public void FormatAndSaveMeasurements(System.IO.StreamWriter sw)
		{
			try
			{
				if (lstMeasurements.Items.Count > 0)
				{
					sw.WriteLine("Measurements:");

					for (int idxMeasurement = 1; idxMeasurement <= lstMeasurements.Items.Count; idxMeasurement++)
					{
						try
						{
							sw.WriteLine("  " + idxMeasurement + ": " + DrawValue.CleanupDisplayText((DimensionalValue)lstMeasurements.Items[idxMeasurement - 1]));
						}
						catch
						{
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reformats both lists so they pick up format changes before the base refresh.
		/// </summary>
		public override void Refresh()
		{
			this.lstMeasurements.UpdateFormats();
			this.lstMeasurements.Refresh();
			this.lstData.UpdateFormats();
			this.lstData.Refresh();
			base.Refresh();
		}
		
		/// <summary>
		/// Keeps the tabs on top, realigns the keypad with the data list's scroll, and sizes both
		/// lists under the tabs; the data list starts at the keypad's right edge.
		/// </summary>
		override public void ResizeSolverControls()
		{
			try
			{
				tabs.BringToFront();
				keyPad.Top = tabs.Bottom - (keyPad.ItemHeight * lstData.TopIndex);

				lstMeasurements.Bounds = new Rectangle(0, tabs.Bottom, 
													this.Width, this.Height - tabs.Height);
				lstData.Bounds = new System.Drawing.Rectangle(
													keyPad.Right, 
													tabs.Bottom, 
													this.Width - keyPad.Right,
													this.Height - tabs.Height);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Uses the same offset rule as UpdateTabs, rerun whenever the keypad is repositioned.
		/// </summary>
		override public void PositionKeypad(object sender, EventArgs e)
		{
			keyPad.Top = tabs.Bottom - (keyPad.ItemHeight * lstData.TopIndex);
		}

		/// <summary>
		/// Recomputes the results after the base clears data values.
		/// </summary>
		override public void lstData_ClearValues(object sender, EventArgs e)
		{
			base.lstData_ClearValues(sender, e);
			this.UpdateCalculatedValues();
		}
		
		/// <summary>
		/// On the measurements tab, recalls the selected measurement if there is one; on any other
		/// tab it falls back to the base recall.
		/// </summary>
		public override void Recall()
		{
			switch (selectedTab)
			{
				case 0:
					DimensionalValue dv = (DimensionalValue)lstMeasurements.SelectedItem;
					if (dv != null)
					{
						App.RecallValue(dv);
					}
					break;
				default:
					base.Recall();
					break;
			}
		}

		/// <summary>
		/// Each estimator derives its result fields here; Store, Clear and data-list clears all
		/// call it.
		/// </summary>
		protected abstract void UpdateCalculatedValues();

		/// <summary>
		/// Loads the estimator's default settings.
		/// </summary>
		public abstract void ResetDefaults();

	}
}
