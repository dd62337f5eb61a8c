/*
 * Area estimator that keeps a piece's length, width and coverage area consistent. It turns a list
 * of area measurements, or a user-entered total area, into statistics and then into a piece count,
 * cost and mass. UserSetFieldValue tracks the two most recently specified dimensions in
 * SpecifiedFields and then calls UpdateCalculatedValues. That method derives the missing dimension
 * first and then divides the total by the coverage area. The subclasses shown build tabs and
 * controls before the first recalculation.
 */
using System;

namespace FenveVo.Solvers
{
	/// <summary>
	/// Summary description for EstimatorLengthWidth.
	/// </summary>
	public class EstimatorLengthWidth:EstimatorBaseControl
	{
		public QuantityType qtLength = App.QuantityTypes["Length"];
		public QuantityType qtArea = App.QuantityTypes["Area"];
		public QuantityType qtCost = App.QuantityTypes["Currency"];
		public QuantityType qtMass = App.QuantityTypes["Mass"];
		public QuantityType qtNumber = App.QuantityTypes["Number"];
		public QuantityType qtVolume = App.QuantityTypes["Volume"];
		/// <summary>
		/// Indexes into Fields in InitField order. Indexes 0 to 5 can be entered by the user and 6
		/// to 13 are results. cntSettingFields of 5 matches the unit fields at 1 to 5.
		/// </summary>
		const int fiTotalArea = 0;
		public const int fiUnitLength = 1;
		public const int fiUnitWidth = 2;
		public const int fiUnitArea= 3;
		public const int fiUnitCost = 4;
		public const int fiUnitMass = 5;
		const int fiTotalUnits = 6;
		const int fiTotalCost = 7;
		const int fiTotalMass = 8;
		const int fiNumberOfValues = 9;
		const int fiMin = 10;
		const int fiMax = 11;
		const int fiRange = 12;
		const int fiAverage = 13;
		public EstimatorLengthWidth(string unitName, string unitNamePlural):base()
		{
			SchematicFiles = new String[1];
			SchematicFiles[0] = "Estimator" + unitName;
			// Two slots for the dimension fields the user specified: slot 0 holds the latest, slot
			// 1 the one before it, and -1 marks an empty slot.
			SpecifiedFields = new int[2] {-1,-1};
			InitFields(14);
			cntSettingFields = 5;
			InitField(fiTotalArea, "Total Area", "", qtArea, false);
			InitField(fiUnitLength, unitName + " Length", "", qtLength, false);
			InitField(fiUnitWidth, unitName + " Width", "", qtLength, false);
			InitField(fiUnitArea, "Coverage Area", "", qtArea, false);
			InitField(fiUnitCost, unitName + " Cost", "", qtCost, false);
			InitField(fiUnitMass, unitName + " Mass (weight)", "", qtMass, false);
			InitField(fiTotalUnits, "Total " + unitNamePlural, "", qtNumber, true);
			InitField(fiTotalCost, "Total Cost", "", qtCost, true);
			InitField(fiTotalMass, "Total Mass (weight)", "", qtMass, true);
			InitField(fiNumberOfValues, "# of measurements", "", qtNumber, true);
			InitField(fiMin, "Min Area", "", qtArea, true);
			InitField(fiMax, "Max Area", "", qtArea, true);
			InitField(fiRange, "Area Range", "", qtArea, true);
			InitField(fiAverage, "Average Area", "", qtArea, true);
		}


		#region Measurement Event Methods
		/// <summary>
		/// Rejects zero and negative values, which keeps the divisions by length, width and
		/// coverage area away from zero once a value has been entered.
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
			int iFieldIndex = e.SolverField.SolverIndex;
			// Only length, width and area use the two-slot tracking; cost, mass and total area go
			// straight to the recalculation.
			if (iFieldIndex == fiUnitLength || iFieldIndex == fiUnitWidth || iFieldIndex == fiUnitArea)
			{
				if (iFieldIndex != SpecifiedFields[0])
				{
					// Re-entering the older field swaps the slots, e.g. {width, length} becomes
					// {length, width} when length is edited.
					if (iFieldIndex == SpecifiedFields[1])
					{
						// reverse
						SpecifiedFields[1] = SpecifiedFields[0];
						SpecifiedFields[0] = iFieldIndex;
					}
					else
					{
						// A third field evicts the older one: with slots {width, length} and area
						// edited, length loses UserSet and the slots become {area, width}.
						if (SpecifiedFields[0] != -1)
						{
							if (SpecifiedFields[1] != -1)
								// turn the second one off
								Fields[SpecifiedFields[1]].UserSet = false;
							SpecifiedFields[1] = SpecifiedFields[0];
						}
						SpecifiedFields[0] = iFieldIndex;
					}
				}
				ClearUnspecifiedFields();
			}
			
			UpdateCalculatedValues();
		}

		public void UpdateUsingDVList()
		{
			Fields[fiTotalArea].SetCalculatedValue(0);
			UpdateCalculatedValues();
		}

		/// <summary>
		/// Derives the missing one of length, width and area from the two that are user set, using
		/// SI values. For example, 2 m by 0.5 m gives 1 m², and 3 m² with a length of 2 m gives a
		/// width of 1.5 m. With fewer than two set, nothing is derived.
		/// </summary>
		private void UpdateLengthWidthArea()
		{
			// 24 ft x 8 ft -> 192 SF
			// 192 sf/10 sy = 19.2 sy (totalArea/area)
      
			if (Fields[fiUnitLength].UserSet)
			{
				if (Fields[fiUnitWidth].UserSet)
					// area must be updated
					Fields[fiUnitArea].SetCalculatedValue(Fields[fiUnitLength].DimensionalValue.SIValue * Fields[fiUnitWidth].DimensionalValue.SIValue);
				else if (Fields[fiUnitArea].UserSet)
					// width must be updated
					Fields[fiUnitWidth].SetCalculatedValue(Fields[fiUnitArea].DimensionalValue.SIValue / Fields[fiUnitLength].DimensionalValue.SIValue);
			}
			else if (Fields[fiUnitWidth].UserSet)
			{
				if (Fields[fiUnitLength].UserSet)
					// area must be updated
					Fields[fiUnitArea].SetCalculatedValue(Fields[fiUnitLength].DimensionalValue.SIValue * Fields[fiUnitWidth].DimensionalValue.SIValue);
				else if (Fields[fiUnitArea].UserSet)
					// length must be updated
					Fields[fiUnitLength].SetCalculatedValue(Fields[fiUnitArea].DimensionalValue.SIValue / Fields[fiUnitWidth].DimensionalValue.SIValue);
			}
			else if (Fields[fiUnitArea].UserSet)
			{
				if (Fields[fiUnitWidth].UserSet)
					// length must be updated
					Fields[fiUnitLength].SetCalculatedValue(Fields[fiUnitArea].DimensionalValue.SIValue / Fields[fiUnitWidth].DimensionalValue.SIValue);
				else if (Fields[fiUnitLength].UserSet)
					// width must be updated
					Fields[fiUnitWidth].SetCalculatedValue(Fields[fiUnitArea].DimensionalValue.SIValue / Fields[fiUnitLength].DimensionalValue.SIValue);
			}
			// This refresh is what shows the derived values when the empty-list path in
			// UpdateCalculatedValues returns right after calling this method.
			lstData.Refresh();
		}

		// after each individual value list is updated, put stats here 
		protected override void UpdateCalculatedValues()
		{
			// perform calculations using the calculated values
			try
			{
				UpdateLengthWidthArea();
				double cntMeasurements = 1.0;
				double dblSX = 0.0;
				double dblMax = Double.MinValue;
				double dblMin = double.MaxValue;
				double averageX = 0.0;
				// A user-entered total area stands in for the list and counts as one measurement,
				// so min, max and average equal it and the range is zero.
				if (!Fields[fiTotalArea].UserSet)
				{
					cntMeasurements = lstMeasurements.Items.Count;
					// With no measurements, unspecified fields are cleared and dimensions
					// re-derived, but no statistics or totals are recomputed.
					if (cntMeasurements == 0.0)
					{
						ClearUnspecifiedFields();
						UpdateLengthWidthArea();
						return;
					}

					// e.g. 10, 20 and 30 m² give a sum of 60, min 10, max 30, range 20 and average
					// 20.
					foreach(DimensionalValue dv in lstMeasurements.Items)
					{
						dblSX += dv.SIValue;
						// max/min
						if (dv.SIValue > dblMax)
							dblMax = dv.SIValue;
						if (dv.SIValue < dblMin)
							dblMin = dv.SIValue;
					}
					Fields[fiTotalArea].SetCalculatedValue(dblSX);
					if (Fields[fiTotalArea].LastUnitDefinition != null)
						Fields[fiTotalArea].DimensionalValue.UnitDefinition = Fields[fiTotalArea].LastUnitDefinition;
				}
				else
				{
					dblSX = Fields[fiTotalArea].DimensionalValue.SIValue;
					dblMin = dblSX;
					dblMax = dblSX;
					cntMeasurements = 1;
				}

				Fields[fiNumberOfValues].SetCalculatedValue(cntMeasurements);
				Fields[fiMax].SetCalculatedValue(dblMax);
				Fields[fiMin].SetCalculatedValue(dblMin);
				Fields[fiRange].SetCalculatedValue(dblMax - dblMin);
				averageX = dblSX / cntMeasurements;
				Fields[fiAverage].SetCalculatedValue(averageX);
				// recalculate the values based on the various settings
				if (Fields[fiUnitArea].DimensionalValue != null)
				{
					// A zero or missing coverage area leaves pieces, cost and mass as they were.
					if (Fields[fiUnitArea].DimensionalValue.SIValue != 0)
					{
						double dblUnitArea = Fields[fiUnitArea].DimensionalValue.SIValue;
						// The count is fractional, not rounded up: 50 m² over 1.5 m² per piece
						// gives 33.33.
						double dblTotalUnits = dblSX / dblUnitArea;
						Fields[fiTotalUnits].SetCalculatedValue(dblTotalUnits);
						// Cost and mass scale the count only when their unit values are user set,
						// e.g. 40 pieces at 10 each cost 400.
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
				}

				// An exception above, such as a field with no value, is swallowed by the catch and
				// skips this refresh.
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
