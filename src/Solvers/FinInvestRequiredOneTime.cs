/*
 * Computes the single investment needed now to reach a desired future value, discounting it as
 * Future / (1+r)^n. The result is written only once future value, rate and periods are all user
 * set. The data list is refreshed after every edit.
 */
using System;

namespace FenveVo.Solvers
{
    public class FinInvestRequiredOneTime : SolverBaseControl
    {
        /// <summary>
        /// Indexes 0 to 2 are inputs; 3 is the result.
        /// </summary>
        private const int fiFuture = 0;
        private const int fiInterest = 1;
        private const int fiPeriods = 2;
        private const int fiInitial = 3;
        
        public FinInvestRequiredOneTime()
            : base()
        {
            SolverType = Enums.Solvers.FinInvestRequiredOneTime;
            SchematicFiles = null;
            SpecifiedFields = null;

            InitFields(4);
            QuantityType qtCurrency = App.QuantityTypes["Currency"];
            InitField(fiFuture, "Desired Future Value", "", qtCurrency, false);
            InitField(fiInterest, "Interest Rate (per period)", "", App.QuantityTypes["Number"], false);
            InitField(fiPeriods, "Compound Periods", "", App.QuantityTypes["Number"], false);
            InitField(fiInitial, "Required Initial Investment", "", qtCurrency, true);
            InitControls();
        }

        #region Event Menthods

        /// <summary>
        /// Accepts every value; a zero rate and zero periods are special-cased in
        /// UserSetFieldValue.
        /// </summary>
        protected override bool UserFieldValueIsValid(SolverField field, DimensionalValue newVal)
        {
            return true;
        }

        protected override void UserSetFieldValue(object sender, SolverFieldEventArgs e)
        {
            // Until all three inputs are set, the previous result stays. For example, 1102.5 at
            // 0.05 over 2 periods gives 1102.5 / 1.1025 = 1000.
            if (Fields[fiFuture].UserSet && Fields[fiInterest].UserSet && Fields[fiPeriods].UserSet)
            {
                // A zero rate or zero periods means no growth, so all three of these branches
                // return the future value itself.
                if (Fields[fiInterest].DimensionalValue.SIValue == 0 && Fields[fiPeriods].DimensionalValue.SIValue == 0)
                    Fields[fiInitial].SetCalculatedValue(Fields[fiFuture].DimensionalValue.SIValue);
                else if (Fields[fiInterest].DimensionalValue.SIValue == 0)
                    Fields[fiInitial].SetCalculatedValue(Fields[fiFuture].DimensionalValue.SIValue);
                else if (Fields[fiPeriods].DimensionalValue.SIValue == 0)
                    Fields[fiInitial].SetCalculatedValue(Fields[fiFuture].DimensionalValue.SIValue);
                else
                    Fields[fiInitial].SetCalculatedValue(Fields[fiFuture].DimensionalValue.SIValue / (Math.Pow((1 + Fields[fiInterest].DimensionalValue.SIValue), Fields[fiPeriods].DimensionalValue.SIValue)));
            }
            // update the list
            lstData.Refresh();
        }
        #endregion
    }

    
}
