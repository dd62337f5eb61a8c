/*
 * Sets up an area estimator counted in sheets, whose coverage area comes from sheet length and
 * width. Once the fields and controls exist, ResetDefaults seeds length, width, thickness, cost
 * and mass, but only when length, width, cost and mass are all unset by the user. Thickness plays
 * no part in that check. Totals are recomputed last.
 */
namespace FenveVo.Solvers
{
	/// <summary>
	/// Summary description for EstimatorDrywall.
	/// </summary>
	public class EstimatorDrywall:EstimatorLengthWidthThickness
	{
		public EstimatorDrywall():base("Sheet", "Sheets")
		{
			SolverType = Enums.Solvers.EstimatorDrywall;
			qtMeasurements = App.QuantityTypes["Area"];
			InitTabsAndMeasurements(Enums.TabTypes.EstimatorArea);
			InitControls();
			// if nothing has been set
			if (!Fields[fiUnitLength].UserSet && !Fields[fiUnitWidth].UserSet
				&& !Fields[fiUnitCost].UserSet && !Fields[fiUnitMass].UserSet)
				ResetDefaults();

			UpdateCalculatedValues(); 
		}

		public override void ResetDefaults()
		{
			Fields[fiUnitLength].SetFieldValue(new DimensionalValue(2.438400, App.UnitDefinitions["ft"], false));
			Fields[fiUnitWidth].SetFieldValue(new DimensionalValue(1.2192, App.UnitDefinitions["ft"], false));
			Fields[fiUnitThickness].SetFieldValue(new DimensionalValue(.0127, App.UnitDefinitions["in"], false));
			Fields[fiUnitCost].SetFieldValue(new DimensionalValue(10, App.QuantityTypes["Currency"].DefaultSIUnitDefinition, false));
			Fields[fiUnitMass].SetFieldValue(new DimensionalValue(24.675424928, App.UnitDefinitions["lb"], false));
			Refresh();
		}
	}
}
