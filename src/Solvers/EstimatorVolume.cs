/*
 * Volume estimator that turns a list of volume measurements, or a single user-entered total
 * volume, into statistics and then into a unit count, cost and mass. Every user edit goes to
 * UpdateCalculatedValues. It sums the measurements, writes count, min, max, range and average, and
 * divides the total by the unit volume. The subclasses shown create tabs and controls before the
 * first recalculation.
 */
using System;

namespace FenveVo.Solvers
{
	/// <summary>
	/// Summary description for EstimatorVolume.
	/// </summary>
	public class EstimatorVolume:EstimatorBaseControl
	{
		public QuantityType qtVolume = App.QuantityTypes["Volume"];
		public QuantityType qtCost = App.QuantityTypes["Currency"];
		public QuantityType qtMass = App.QuantityTypes["Mass"];
		public QuantityType qtNumber = App.QuantityTypes["Number"];
		/// <summary>
		/// Indexes into Fields in InitField order. Indexes 0 to 3 can be entered by the user and 4
		/// to 11 are results. cntSettingFields of 3 matches the unit fields at 1 to 3.
		/// </summary>
		const int fiTotalVolume = 0;
		public const int fiUnitVolume = 1;
		public const int fiUnitCost = 2;
		public const int fiUnitMass = 3;
		const int fiTotalUnits = 4;
		const int fiTotalCost = 5;
		const int fiTotalMass = 6;
		const int fiNumberOfValues = 7;
		const int fiMin = 8;
		const int fiMax = 9;
		const int fiRange = 10;
		const int fiAverage = 11;
		public EstimatorVolume(string unitName, string unitNamePlural):base()
		{
			SchematicFiles = new String[1];
			SchematicFiles[0] = "Estimator" + unitName;
			InitFields(12);
			cntSettingFields = 3;
			InitField(fiTotalVolume, "Total Volume", "", qtVolume, false);
			InitField(fiUnitVolume, unitName + " Volume", "", qtVolume, false);
			InitField(fiUnitCost, unitName + " Cost", "", qtCost, false);
			InitField(fiUnitMass, unitName + " Mass (weight)", "", qtMass, false);
			InitField(fiTotalUnits, "Total " + unitNamePlural, "", qtNumber, true);
			InitField(fiTotalCost, "Total Cost", "", qtCost, true);
			InitField(fiTotalMass, "Total Mass (weight)", "", qtMass, true);
			InitField(fiNumberOfValues, "# of measurements", "", qtNumber, true);
			InitField(fiMin, "Min Volume", "", qtVolume, true);
			InitField(fiMax, "Max Volume", "", qtVolume, true);
			InitField(fiRange, "Volume Range", "", qtVolume, true);
			InitField(fiAverage, "Average Volume", "", qtVolume, true);
		}


		#region Measurement Event Methods
		/// <summary>
		/// Rejects zero and negative values for any field passed in.
		/// </summary>
		protected override bool UserFieldValueIsValid(SolverField field, DimensionalValue newVal)
		{
			// must be greater than 0
			if (!ValidateFieldBound(field, newVal, 0, CheckOperator.GT))
				return false;
			return true;
		}

		protected override void UserSetFieldValue(object sender, SolverFieldEventArgs e)
		{
			UpdateCalculatedValues();
		}
		
		public void UpdateUsingDVList()
		{
			Fields[fiTotalVolume].SetCalculatedValue(0);
			UpdateCalculatedValues();
		}

		// after each individual value list is updated, put stats here 
		protected override void UpdateCalculatedValues()
		{
			// perform calculations using the calculated values
			try
			{
				double cntMeasurements = 1.0;
				double dblSX = 0.0;
				double dblMax = Double.MinValue;
				double dblMin = double.MaxValue;
				double averageX = 0.0;
				// A user-entered total replaces the measurement list and counts as one
				// measurement, giving a range of zero.
				if (!Fields[fiTotalVolume].UserSet)
				{
					cntMeasurements = lstMeasurements.Items.Count;
					// With no measurements, unspecified fields are cleared and the display
					// refreshed; no statistics or totals are recomputed.
					if (cntMeasurements == 0.0)
					{
						ClearUnspecifiedFields();
						lstData.Refresh();
						return;
					}

					// e.g. 2, 3 and 5 m³ give a sum of 10, min 2, max 5, range 3 and average 10/3.
					foreach(DimensionalValue dv in lstMeasurements.Items)
					{
						dblSX += dv.SIValue;
						// max/min
						if (dv.SIValue > dblMax)
							dblMax = dv.SIValue;
						if (dv.SIValue < dblMin)
							dblMin = dv.SIValue;
					}
					Fields[fiTotalVolume].SetCalculatedValue(dblSX);
					if (Fields[fiTotalVolume].LastUnitDefinition != null)
						Fields[fiTotalVolume].DimensionalValue.UnitDefinition = Fields[fiTotalVolume].LastUnitDefinition;
				}
				else
				{
					dblSX = Fields[fiTotalVolume].DimensionalValue.SIValue;
					dblMin = dblSX;
					dblMax = dblSX;
					cntMeasurements = 1;
				}

				Fields[fiNumberOfValues].SetCalculatedValue(cntMeasurements);
				Fields[fiMax].SetCalculatedValue(dblMax);
				Fields[fiMin].SetCalculatedValue(dblMin);
				Fields[fiRange].SetCalculatedValue(dblMax - dblMin);
				// cntMeasurements is at least 1 by this point, so the average cannot divide by
				// zero.
				averageX = dblSX / cntMeasurements;
				Fields[fiAverage].SetCalculatedValue(averageX);
				// recalculate the values based on the various settings
				if (Fields[fiUnitVolume].UserSet)
				{
					// The unit count needs a user-set unit volume; a zero volume is treated as 1
					// so the division below stays finite.
					double dblUnitVolume = Fields[fiUnitVolume].DimensionalValue.SIValue;
					if (dblUnitVolume == 0)
						dblUnitVolume = 1;
					// The count is fractional: 10 m³ over 0.75 m³ per unit gives 13.33, not 14.
					double dblTotalUnits = dblSX / dblUnitVolume;
					Fields[fiTotalUnits].SetCalculatedValue(dblTotalUnits);
					// Cost and mass multiply the count only when their unit values are user set,
					// e.g. 13.33 units at 20 each cost 266.67.
					if (Fields[fiUnitCost].UserSet)
					{
						double dblUnitCost = Fields[fiUnitCost].DimensionalValue.SIValue;
						Fields[fiTotalCost].SetCalculatedValue(dblTotalUnits * dblUnitCost);
					}

					if (Fields[fiUnitMass].UserSet)
					{
						double dblUnitMass = Fields[fiUnitMass].DimensionalValue.SIValue;
						Fields[fiTotalMass].SetCalculatedValue(dblTotalUnits * dblUnitMass);
					}
				}

				// An exception above, such as a field without a value, is swallowed by the catch
				// and skips this refresh.
				lstData.Refresh();
			}
			catch
			{
				// may throw errors due to missing inputs
			}
		}

		#endregion

		public override void ResetDefaults()
		{
		}
	}
}
