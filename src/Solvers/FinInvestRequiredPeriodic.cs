namespace FenveVo.Solvers
{
	using System;

	public class FinInvestRequiredPeriodic : SolverBaseControl
	{
		// interest = 0 : p = f / periods
		// interest = /0 : terms = 0 : p = f
		// interest = /0 : terms = /0 : p = f * i / (1 + i)^t - 1

		private const int fiFuture = 0;				// The desired amount of money in my account in the future
		private const int fiInterest = 1;			// The interest I'm getting per period (as a percent)
		private const int fiPeriods = 2;				// Periods the deposits/payments continue for
		private const int fiPeriodic = 3;				// The deposit (amount, if negative) or payment (if positive) I'm going to make every period

		public FinInvestRequiredPeriodic()
		{
			SolverType = Enums.Solvers.FinInvestRequiredPeriodic;

			SchematicFiles = null;
			SpecifiedFields = null;

			InitFields(4);

			QuantityType qtCurrency = App.QuantityTypes["Currency"];

			InitField(fiFuture, "Desired Future Value", "", qtCurrency, false);
			InitField(fiInterest, "Interest Rate (per period)", "", App.QuantityTypes["Number"], false);
			InitField(fiPeriods, "Periods", "", App.QuantityTypes["Number"], false);
			InitField(fiPeriodic, "Required Periodic Investment", "", qtCurrency, true);

			InitControls();
		}

		protected override bool UserFieldValueIsValid(SolverField field, DimensionalValue newVal)
		{
			return true;
		}

		/// <summary>
		/// Sinking-fund payment: p = f * i / ((1 + i)^t - 1), computed only when all three inputs
		/// are set; the list is refreshed either way.
		/// </summary>
		protected override void UserSetFieldValue(object sender, SolverFieldEventArgs e)
		{
			if (Fields[fiFuture].UserSet)
			{
				if (Fields[fiInterest].UserSet && Fields[fiPeriods].UserSet)
				{
					// With zero interest the formula divides by zero, so the future value is
					// spread evenly: 1000 over 4 periods gives 250.
					if (Fields[fiInterest].DimensionalValue.SIValue == 0d)
					{
						if (Fields[fiPeriods].DimensionalValue.SIValue == 0d)
						{
							Fields[fiPeriodic].SetCalculatedValue(Fields[fiFuture].DimensionalValue.SIValue);
						}
						else
						{
							Fields[fiPeriodic].SetCalculatedValue(Fields[fiFuture].DimensionalValue.SIValue / Fields[fiPeriods].DimensionalValue.SIValue);
						}
					}
					else if (Fields[fiPeriods].DimensionalValue.SIValue == 0d)
					{
						Fields[fiPeriodic].SetCalculatedValue(Fields[fiFuture].DimensionalValue.SIValue);
					}
					else
					{
						// Example: 1000 at 0.05 over 2 periods gives 50 / 0.1025 ≈ 487.80.
						Fields[fiPeriodic].SetCalculatedValue(Fields[fiFuture].DimensionalValue.SIValue *
							Fields[fiInterest].DimensionalValue.SIValue /
							(Math.Pow(1d + Fields[fiInterest].DimensionalValue.SIValue, Fields[fiPeriods].DimensionalValue.SIValue) - 1d));
					}
				}
			}

			lstData.Refresh();
		}
	}
}
