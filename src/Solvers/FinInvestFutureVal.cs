/*
 * Computes the future value of an initial lump sum plus a fixed investment each period, at a
 * per-period compound rate: Future = Initial·(1+r)^n + Periodic·((1+r)^n − 1)/r. Each user edit
 * recomputes the result only when rate, periods and at least one investment are set. The data list
 * is refreshed after every edit.
 */
using System;

namespace FenveVo.Solvers
{
    public class FinInvestFutureVal : SolverBaseControl
    {
        /// <summary>
        /// Indexes 0 to 3 are inputs; 4 is the result, created with true as the last InitField
        /// argument.
        /// </summary>
        private const int fiInitial = 0;
        private const int fiPeriodic = 1;
        private const int fiInterest = 2;
        private const int fiPeriods = 3;
        private const int fiFuture = 4;

        public FinInvestFutureVal()
            : base()
        {
            SolverType = Enums.Solvers.FinInvestFutureVal;
            SchematicFiles = null;
            SpecifiedFields = null;
            InitFields(5);
            QuantityType qtCurrency = App.QuantityTypes["Currency"];
            InitField(fiInitial, "Initial Investment", "", qtCurrency, false);
            InitField(fiPeriodic, "Periodic Investment", "", qtCurrency, false);
            InitField(fiInterest, "Interest Rate (per period)", "", App.QuantityTypes["Number"], false);
            InitField(fiPeriods, "Periods", "", App.QuantityTypes["Number"], false);
            InitField(fiFuture, "Future Value", "", qtCurrency, true);
            InitControls();
        }

        #region Event Menthods

        protected override bool UserFieldValueIsValid(SolverField field, DimensionalValue newVal)
        {
            // Accepts every value; a zero factor and a factor of at most 1 are handled in the
            // calculation.
            return true;
        }

        protected override void UserSetFieldValue(object sender, SolverFieldEventArgs e)
        {
            //Future Value = Initial Investment(1 + Interest Rate)Periods + Periodic Investment[((1 + Interest Rate)Periods - 1) / Interest Rate]
            if (Fields[fiInitial].UserSet || Fields[fiPeriodic].UserSet)
            {
                if (Fields[fiInterest].UserSet && Fields[fiPeriods].UserSet)
                {
                    double futureInitial = 0;
                    double futurePeriodic = 0;
                    // The growth factor (1+r)^n takes r as a fraction: 0.05 over 2 periods gives
                    // 1.1025.
                    double fvInterestAndPeriods = Math.Pow((1 + Fields[fiInterest].DimensionalValue.SIValue), Fields[fiPeriods].DimensionalValue.SIValue);
                    if (Fields[fiInitial].UserSet)
                    {
                        // A factor of 0, as with a rate of -1 and positive periods, returns the
                        // initial amount unchanged.
                        if (fvInterestAndPeriods == 0)
                            futureInitial = (Fields[fiInitial].DimensionalValue.SIValue);
                        else
                            futureInitial = (Fields[fiInitial].DimensionalValue.SIValue) * fvInterestAndPeriods;
                    }
                    if (Fields[fiPeriodic].UserSet)
                    {
                        // A factor of at most 1, e.g. from a zero rate, uses Periodic·n instead,
                        // which avoids dividing by a zero rate: 100 over 12 periods gives 1200.
                        if (fvInterestAndPeriods <= 1)
                            futurePeriodic = Fields[fiPeriodic].DimensionalValue.SIValue * Fields[fiPeriods].DimensionalValue.SIValue;
                        else
                            futurePeriodic = (Fields[fiPeriodic].DimensionalValue.SIValue) * ((fvInterestAndPeriods - 1)) / Fields[fiInterest].DimensionalValue.SIValue;
                    }

                    // An unset investment adds 0: 1000 initial plus 100 periodic at 0.05 over 2
                    // periods gives 1102.5 + 205 = 1307.5.
                    Fields[fiFuture].SetCalculatedValue(futureInitial + futurePeriodic);
                }
            }
            // update the list
            lstData.Refresh();
        }
        #endregion
    }
    

}
