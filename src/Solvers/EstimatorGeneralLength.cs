/*
 * Sets up a length estimator counted in units, typing its measurements with the length quantity
 * type held in qtLength. Once the fields and controls exist, default unit length, cost and mass
 * are written only if the user has set none of them. The totals are then recomputed.
 */
namespace FenveVo.Solvers
{
	/// <summary>
	/// Summary description for EstimatorGeneralLength.
	/// </summary>
	public class EstimatorGeneralLength:EstimatorLength
	{
		public EstimatorGeneralLength()
			: base("Unit", "Units")
		{
			SolverType = Enums.Solvers.EstimatorGeneralLength;
			qtMeasurements = qtLength;
			InitTabsAndMeasurements(Enums.TabTypes.EstimatorLength);
			InitControls();
			// if nothing has been set
			if (!Fields[fiUnitLength].UserSet && !Fields[fiUnitCost].UserSet && !Fields[fiUnitMass].UserSet)
				ResetDefaults();

			UpdateCalculatedValues(); 
		}

		public override void ResetDefaults()
		{
			Fields[fiUnitLength].SetFieldValue(new DimensionalValue(2.438400, App.UnitDefinitions["ft"], false));
			Fields[fiUnitCost].SetFieldValue(new DimensionalValue(2, App.QuantityTypes["Currency"].DefaultSIUnitDefinition, false));
			Fields[fiUnitMass].SetFieldValue(new DimensionalValue(0.90718474, App.UnitDefinitions["lb"], false));
			Refresh();
		}
	}
}
