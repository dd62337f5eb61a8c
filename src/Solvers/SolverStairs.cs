namespace FenveVo.Solvers
{
	using System;
	using System.Windows.Forms;

	public class SolverStairs : SolverBaseControl
	{
		private const int fiF = 0;
		private const int fiMaxRiser = 1;
		private const int fiT = 2;
		private const int fiR = 3;
		private const int fiA = 4;
		private const int fiRiseRemainder = 5;
		private const int fiB = 6;
		private const int fiN = 7;
		private const int fiS = 8;
		private const int fiSRemainder = 9;
		private const int fia = 10;
		private const int fiTana = 11;
		private const int fiP = 12;
		private const int fiRisers = 13;
		private const int fiTreads = 14;

		public SolverStairs()
		{
			SolverType = Enums.Solvers.Stairs;
			SchematicFiles = new string[]{"Stairs"};

			InitFields(15);

			QuantityType lt = App.QuantityTypes["Length"];
			QuantityType nt = App.QuantityTypes["Number"];
			InitField(fiF, "Floor to Floor", "F", lt, false);
			InitField(fiMaxRiser, "Maximum Riser", "", lt, false);
			InitField(fiT, "Tread Width", "T", lt, false);
			InitField(fiR, "Actual Riser", "R", lt, true);
			InitField(fiA, "Rise", "A", lt, true);
			InitField(fiRiseRemainder, "Rise Remainder", "", lt, true);
			InitField(fiB, "Run", "B", lt, true);
			InitField(fiN, "Nose to Nose", "N", lt, true);
			InitField(fiS, "Slope Length", "S", lt, true);
			InitField(fiSRemainder, "S Remainder", "", lt, true);
			InitField(fia, "Angle to Horizontal", "a", App.QuantityTypes["Angle"], true);
			InitField(fiTana, "Tangent of a", "", nt, true);
			InitField(fiP, "Pitch", "P", lt, true);
			InitField(fiRisers, "Number of Risers", "", nt, true);
			InitField(fiTreads, "Number of Treads", "", nt, true);

			InitControls();
		}


		protected override bool UserFieldValueIsValid(SolverField field, DimensionalValue newVal)
		{
			if(!ValidateFieldBound(field, newVal, 0, CheckOperator.GT))return false;
			return true;
		}

		protected override void UserSetFieldValue(object sender, SolverFieldEventArgs e)
		{
			ClearUnspecifiedFields();

			// Nothing is calculated until both floor to floor and maximum riser are entered. Tread
			// width only adds the run-related values.
			if(Fields[fiF].UserSet && Fields[fiMaxRiser].UserSet)
			{
				//the fewest equal risers not higher than the maximum; one tread less than risers (the top floor is the last step)
				double risers = Math.Ceiling(Fields[fiF].DimensionalValue.SIValue/Fields[fiMaxRiser].DimensionalValue.SIValue - 1e-9);
				double treads = risers - 1;
				double r = Fields[fiF].DimensionalValue.SIValue/risers;

				Fields[fiRisers].SetCalculatedValue(risers);
				Fields[fiTreads].SetCalculatedValue(treads);
				Fields[fiR].SetCalculatedValue(r);

				//A, B and S: the nosing line from the first tread to the top floor
				//remainders: what is left when the displayed riser / nose to nose is stepped off once per tread
				Fields[fiA].SetCalculatedValue(treads*r);
				Fields[fiRiseRemainder].SetCalculatedValue(treads*(r - DisplayedSIValue(Fields[fiR])));

				if(Fields[fiT].UserSet)
				{
					double t = Fields[fiT].DimensionalValue.SIValue;
					double n = Math.Sqrt(r*r + t*t);

					Fields[fiB].SetCalculatedValue(treads*t);
					Fields[fiN].SetCalculatedValue(n);
					Fields[fiS].SetCalculatedValue(treads*n);
					Fields[fiSRemainder].SetCalculatedValue(treads*(n - DisplayedSIValue(Fields[fiN])));
					Fields[fia].SetCalculatedValue(Math.Atan(r/t));
					Fields[fiTana].SetCalculatedValue(r/t);
					// Pitch is the rise over one foot (0.3048 m) of run, kept as a length. t > 0
					// by validation, so r/t is finite.
					Fields[fiP].SetCalculatedValue(0.3048*r/t);
				}
			}

			lstData.Refresh();
		}

		/// <summary>
		/// The field's value as shown when it is displayed as a fraction (rounded to its fraction denominator).
		/// </summary>
		private double DisplayedSIValue(SolverField field)
		{
			DimensionalValue dv = field.DimensionalValue;
			// Decimal display is not rounded here.
			if(dv.DisplayAsDecimal)return dv.SIValue;
			// The step is one fraction unit in the displayed unit. In feet it becomes
			// 1/denominator of an inch, e.g. denominator 16 gives 1/192 ft.
			double step = 1.0/dv.fractionDenominator;
			if(dv.UnitDefinition.Symbol == "ft")step /= 12;
			// Rounds in the displayed unit, then multiplies by the unit's Factor to return to SI.
			return Math.Round(dv.CurrentValue/step)*step*dv.UnitDefinition.Factor;
		}
	}
}
