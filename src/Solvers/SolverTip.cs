/*
 * Works out tips and totals at five fixed rates (10, 15, 20, 25 and 30 percent) from one bill
 * amount. The constructor registers eleven fields whose indices are the fi constants, then builds
 * the controls. Validation accepts only a bill greater than zero. Each accepted entry reruns the
 * whole calculation from the bill's SI value and refreshes lstData.
 */
using System.Windows.Forms;
using FenveVo.Enums;
using Advantage = FenveVo;

namespace FenveVo.Solvers
{
	public class SolverTip : SolverBaseControl
	{		
		public SolverTip()
		{			
			SolverType = Advantage.Enums.Solvers.TipCalculator;
			
			SchematicFiles=null;
			SpecifiedFields = null;
			
			// Eleven slots hold the bill plus a tip and a total for each rate. The last InitField
			// argument is false only for the bill, which is the one input.
			InitFields(11);
				InitField(fiBill, "Total Bill Amount", "", 		App.QuantityTypes["Currency"], false);
				InitField(fi10Tip, "10% Tip", "", 				App.QuantityTypes["Currency"], true);
				InitField(fi10Total, "Total with 10% Tip", "", 	App.QuantityTypes["Currency"], true);
				InitField(fi15Tip, "15% Tip", "", 				App.QuantityTypes["Currency"], true);
				InitField(fi15Total, "Total with 15% Tip", "", 	App.QuantityTypes["Currency"], true);
				InitField(fi20Tip, "20% Tip", "", 				App.QuantityTypes["Currency"], true);
				InitField(fi20Total, "Total with 20% Tip", "", 	App.QuantityTypes["Currency"], true);
				InitField(fi25Tip, "25% Tip", "", 				App.QuantityTypes["Currency"], true);
				InitField(fi25Total, "Total with 25% Tip", "", 	App.QuantityTypes["Currency"], true);
				InitField(fi30Tip, "30% Tip", "", 				App.QuantityTypes["Currency"], true);
				InitField(fi30Total, "Total with 30% Tip", "", 	App.QuantityTypes["Currency"], true);
			InitControls();
		}
		
		/// <summary>
		/// Indices into Fields, matching the order of the InitField calls above.
		/// </summary>
		const int fiBill  = 0;
		const int fi10Tip = 1;
		const int fi10Total = 2;
		const int fi15Tip = 3;
		const int fi15Total = 4;
		const int fi20Tip = 5;
		const int fi20Total = 6;
		const int fi25Tip = 7;
		const int fi25Total = 8;
		const int fi30Tip = 9;
		const int fi30Total = 10;
		
		protected override bool UserFieldValueIsValid(SolverField field, DimensionalValue newVal)
		{		
			if( !ValidateFieldBound(field, newVal, 0, CheckOperator.GT) ) return false;
			
			return true;
		}
		
		protected override void UserSetFieldValue(object sender, SolverFieldEventArgs e)
		{
			ClearUnspecifiedFields();
			
			double bill = Fields[fiBill].DimensionalValue.SIValue;
			
			// Each total adds the bill to the tip just stored, so a tip must be set before its
			// total. For a bill of 40, the 15% tip is 6 and its total 46.
			Fields[fi10Tip].SetCalculatedValue(bill * 0.10);
			Fields[fi10Total].SetCalculatedValue(bill + Fields[fi10Tip].DimensionalValue.SIValue);
			
			Fields[fi15Tip].SetCalculatedValue(bill * 0.15);
			Fields[fi15Total].SetCalculatedValue(bill + Fields[fi15Tip].DimensionalValue.SIValue);
			
			Fields[fi20Tip].SetCalculatedValue(bill * 0.20);
			Fields[fi20Total].SetCalculatedValue(bill + Fields[fi20Tip].DimensionalValue.SIValue);
			
			Fields[fi25Tip].SetCalculatedValue(bill * 0.25);
			Fields[fi25Total].SetCalculatedValue(bill + Fields[fi25Tip].DimensionalValue.SIValue);
			
			Fields[fi30Tip].SetCalculatedValue(bill * 0.30);
			Fields[fi30Total].SetCalculatedValue(bill + Fields[fi30Tip].DimensionalValue.SIValue);
			
			lstData.Refresh();
		}
	}
}
