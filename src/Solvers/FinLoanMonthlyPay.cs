/*
 * Solves a loan with monthly payments from an annual interest rate. The term (a time) and the
 * number of payments are kept in step with each other, one month per payment. Just as with the
 * loan and the payment, entering one of the pair clears the user flag on the other. The months are
 * worked out first, whenever a term or a count is known. After that, with the rate and the loan or
 * the payment set, the same amortisation formulas as the per-period solver give the missing
 * amount, the total paid and the total interest.
 */
namespace FenveVo.Solvers
{
	using System;

	public class FinLoanMonthlyPay : SolverBaseControl
	{
		private const int fiLoan = 0;				// The amount of my loan
		private const int fiInterest = 1;			// The annual interest
		private const int fiTerm = 2;				// The time I'm going to have this loan out (specified either in number OR in time...the other is computed off of this)
		/// <summary>
		/// This is an output when the term is entered and an input otherwise.
		/// </summary>
		private const int fiPeriods = 3;				// Number of payments
		private const int fiPayment = 4;				// Amount of each payment to be paid back (if unspecified, can be calculated from the others)
		private const int fiTotalPayments = 5;		// Full amount of money to be paid back
		private const int fiTotalInterest = 6;		// The total amount of interest I'm to pay back

		public FinLoanMonthlyPay()
		{
			SolverType = Enums.Solvers.FinLoanMonthlyPay;

			SchematicFiles = null;
			SpecifiedFields = null;

			InitFields(7);

			QuantityType qtCurrency = App.QuantityTypes["Currency"];

			InitField(fiLoan, "Loan Amount", "", qtCurrency, false);
			InitField(fiInterest, "Interest Rate (annual)", "", App.QuantityTypes["Number"], false);
			InitField(fiTerm, "Term", "", App.QuantityTypes["Time"], false);
			InitField(fiPeriods, "No. of Payments", "", App.QuantityTypes["Number"], false);
			InitField(fiPayment, "Monthly Payment", "", qtCurrency, false);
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

			fieldIndex = e.SolverField.SolverIndex;
			if (fieldIndex == fiLoan)
				Fields[fiPayment].UserSet = false;
			else if (fieldIndex == fiPayment)
				Fields[fiLoan].UserSet = false;

			// The term and the number of payments describe the same duration, so only the field
			// entered last stays user-specified.
			if (fieldIndex == fiTerm)
				Fields[fiPeriods].UserSet = false;
			else if (fieldIndex == fiPeriods)
				Fields[fiTerm].UserSet = false;

			ClearUnspecifiedFields();

			if (Fields[fiTerm].UserSet || Fields[fiPeriods].UserSet)
			{
				// A month is taken as a twelfth of the "yr" unit factor. Convert.ToInt32 rounds to
				// the nearest whole number, so a 2.5-year term gives 30 payments. In the other
				// direction the term is the payment count times one month, with no rounding.
				if (Fields[fiTerm].UserSet)
					Fields[fiPeriods].SetCalculatedValue(Convert.ToInt32(Fields[fiTerm].DimensionalValue.SIValue / (App.UnitDefinitions["yr"].Factor / 12)));
				else
					Fields[fiTerm].SetCalculatedValue(Fields[fiPeriods].DimensionalValue.SIValue * (App.UnitDefinitions["yr"].Factor / 12));
			}

			if (Fields[fiLoan].UserSet || Fields[fiPayment].UserSet)
			{
				if (Fields[fiInterest].UserSet)
				{
					if (Fields[fiTerm].UserSet || Fields[fiPeriods].UserSet)
					{
						double interest;
						double termsFactor;

						// The annual rate is divided by 12 to get a monthly rate, so 0.06 becomes
						// 0.005. The factor then uses the payment count, which is whole when it
						// was derived from a term.
						interest = Fields[fiInterest].DimensionalValue.SIValue / 12;
						termsFactor = Math.Pow(1 + interest, Fields[fiPeriods].DimensionalValue.SIValue);

						if (Fields[fiLoan].UserSet)
						{
							// Example: 200000 at 0.06 over 360 payments gives a factor of about
							// 6.0226, a payment of about 1199.10 and total payments of about
							// 431676. With no interest the loan is split evenly, and with zero
							// payments the whole loan is one payment.
							if (termsFactor != 1)
								Fields[fiPayment].SetCalculatedValue(Fields[fiLoan].DimensionalValue.SIValue * interest * termsFactor / (termsFactor - 1));
							else if (Fields[fiPeriods].DimensionalValue.SIValue == 0)
								Fields[fiPayment].SetCalculatedValue(Fields[fiLoan].DimensionalValue.SIValue);
							else
								Fields[fiPayment].SetCalculatedValue(Fields[fiLoan].DimensionalValue.SIValue / Fields[fiPeriods].DimensionalValue.SIValue);

							Fields[fiTotalPayments].SetCalculatedValue(Fields[fiPayment].DimensionalValue.SIValue * Fields[fiPeriods].DimensionalValue.SIValue);
							Fields[fiTotalInterest].SetCalculatedValue(Fields[fiTotalPayments].DimensionalValue.SIValue - Fields[fiLoan].DimensionalValue.SIValue);
						}
						else
						{
							// This is the inverse of the payment formula. With zero payments the
							// loan equals the payment, and with no interest it is the payment
							// times the count.
							if (termsFactor != 1)
								Fields[fiLoan].SetCalculatedValue(Fields[fiPayment].DimensionalValue.SIValue * (termsFactor - 1) / (interest * termsFactor));
							else if (Fields[fiPeriods].DimensionalValue.SIValue == 0)
								Fields[fiLoan].SetCalculatedValue(Fields[fiPayment].DimensionalValue.SIValue);
							else
								Fields[fiLoan].SetCalculatedValue(Fields[fiPayment].DimensionalValue.SIValue * Fields[fiPeriods].DimensionalValue.SIValue);

							// The totals use the payment whether it was entered or computed, so
							// the interest is whatever exceeds the loan.
							Fields[fiTotalPayments].SetCalculatedValue(Fields[fiPayment].DimensionalValue.SIValue * Fields[fiPeriods].DimensionalValue.SIValue);
							Fields[fiTotalInterest].SetCalculatedValue(Fields[fiTotalPayments].DimensionalValue.SIValue - Fields[fiLoan].DimensionalValue.SIValue);
						}
					}
				}
			}

			lstData.Refresh();
		}
	}
}
