/*
 * Works out an amortised loan from per-period figures: given the interest rate, the number of
 * periods and either the loan amount or the payment, it computes the other one and then the total
 * paid and the total interest. Entering the loan clears the user flag on the payment, and entering
 * the payment clears it on the loan, so only one of the two is ever an input. Nothing is computed
 * until the rate, the periods and one of those two fields are set. Results go into fields through
 * SetCalculatedValue, and the list is refreshed at the end.
 */
namespace FenveVo.Solvers
{
	using System;

	public class FinLoanGeneral : SolverBaseControl
	{
		// interest = 0 : p = l / periods
		// interest = /0 : terms = /0 : p = l * i * (1 + i) ^ t / ((1 + i) ^ t - 1)

		private const int fiLoan = 0;						// The amount of loan
		private const int fiInterest = 1;					// The interest rate per period (as percent)
		private const int fiPeriods = 2;						// The number of periods to pay off the loan
		private const int fiPayment = 3;						// The payment amount (if unspecified, calculated)
		/// <summary>
		/// Both totals are read-only outputs, written only after the loan or the payment has been
		/// resolved.
		/// </summary>
		private const int fiTotalPayments = 4;			// The full amount of money to be paid back
		private const int fiTotalInterest = 5;			// The total amount of interest paid back

		public FinLoanGeneral()
		{
			SolverType = Enums.Solvers.FinLoanGeneral;

			SchematicFiles = null;
			SpecifiedFields = null;

			InitFields(6);

			QuantityType qtCurrency = App.QuantityTypes["Currency"];

			InitField(fiLoan, "Loan Amount", "", qtCurrency, false);
			InitField(fiInterest, "Interest Rate (per period)", "", App.QuantityTypes["Number"], false);
			InitField(fiPeriods, "Periods", "", App.QuantityTypes["Number"], false);
			InitField(fiPayment, "Payment Amount", "", qtCurrency, false);
			InitField(fiTotalPayments, "Total Payments", "", qtCurrency, true);
			InitField(fiTotalInterest, "Total Interest", "", qtCurrency, true);

			InitControls();
		}

		protected override bool UserFieldValueIsValid(SolverField field, DimensionalValue newVal)
		{
			return true;
		}

		protected override void UserSetFieldValue(object sender, SolverFieldEventArgs e)
		{
			int fieldIndex;

			// Loan and payment are inverses of each other, so the one the user did not just enter
			// loses its UserSet flag and becomes the result.
			fieldIndex = e.SolverField.SolverIndex;
			if (fieldIndex == fiLoan)
				Fields[fiPayment].UserSet = false;
			else if (fieldIndex == fiPayment)
				Fields[fiLoan].UserSet = false;

			// This runs after the flag changes so that the field that was just demoted is treated
			// as unspecified too.
			ClearUnspecifiedFields();

			double termsFactor;

			// (1 + i)^t is shared by both directions of the formula. It equals 1 exactly when the
			// rate or the period count is zero, which would make the division below zero over
			// zero.
			termsFactor = Math.Pow(1 + Fields[fiInterest].DimensionalValue.SIValue, Fields[fiPeriods].DimensionalValue.SIValue);

			if (Fields[fiLoan].UserSet || Fields[fiPayment].UserSet)
			{
				if (Fields[fiInterest].UserSet && Fields[fiPeriods].UserSet)
				{
					if (Fields[fiLoan].UserSet)
					{
						// Example: a loan of 1000 at an SIValue of 0.01 over 12 periods gives a
						// factor of about 1.1268 and a payment of about 88.85. That makes total
						// payments about 1066.19 and total interest about 66.19. With no interest
						// the loan is split evenly, and with zero periods the whole loan is one
						// payment.
						if (termsFactor != 1)
							Fields[fiPayment].SetCalculatedValue(Fields[fiLoan].DimensionalValue.SIValue * Fields[fiInterest].DimensionalValue.SIValue * termsFactor / (termsFactor - 1));
						else if (Fields[fiPeriods].DimensionalValue.SIValue == 0)
							Fields[fiPayment].SetCalculatedValue(Fields[fiLoan].DimensionalValue.SIValue);
						else
							Fields[fiPayment].SetCalculatedValue(Fields[fiLoan].DimensionalValue.SIValue / Fields[fiPeriods].DimensionalValue.SIValue);

						Fields[fiTotalPayments].SetCalculatedValue(Fields[fiPayment].DimensionalValue.SIValue * Fields[fiPeriods].DimensionalValue.SIValue);
						Fields[fiTotalInterest].SetCalculatedValue(Fields[fiTotalPayments].DimensionalValue.SIValue - Fields[fiLoan].DimensionalValue.SIValue);
					}
					else
					{
						// This is the inverse of the payment formula. When the factor is 1, the
						// loan is the payment times the periods, which gives 0 if the periods are
						// 0.
						if (termsFactor != 1)
							Fields[fiLoan].SetCalculatedValue(Fields[fiPayment].DimensionalValue.SIValue * (termsFactor - 1) / (Fields[fiInterest].DimensionalValue.SIValue * termsFactor));
						else
							Fields[fiLoan].SetCalculatedValue(Fields[fiPayment].DimensionalValue.SIValue * Fields[fiPeriods].DimensionalValue.SIValue);

						Fields[fiTotalPayments].SetCalculatedValue(Fields[fiPayment].DimensionalValue.SIValue * Fields[fiPeriods].DimensionalValue.SIValue);
						Fields[fiTotalInterest].SetCalculatedValue(Fields[fiTotalPayments].DimensionalValue.SIValue - Fields[fiLoan].DimensionalValue.SIValue);
					}
				}
			}

			lstData.Refresh();
		}
	}
}
