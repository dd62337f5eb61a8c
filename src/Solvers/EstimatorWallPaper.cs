/*
 * Sets up an area estimator counted in rolls, with roll coverage derived from length times width.
 * Defaults are applied only when length, width, cost, mass and coverage area are all unset by the
 * user. ResetDefaults seeds length, width, cost and mass but not the area itself. Totals are
 * recomputed last.
 */
namespace FenveVo.Solvers
{
	/// <summary>
	/// Summary description for EstimatorWallPaper.
	/// </summary>
	public class EstimatorWallPaper:EstimatorLengthWidth
	{
		public EstimatorWallPaper():base("Roll", "Rolls")
		{
			SolverType = Enums.Solvers.EstimatorWallPaper;
			qtMeasurements = App.QuantityTypes["Area"];
			InitTabsAndMeasurements(Enums.TabTypes.EstimatorArea);
			InitControls();
			// if nothing has been set
			if (!Fields[fiUnitLength].UserSet 
				&& !Fields[fiUnitWidth].UserSet 
				&& !Fields[fiUnitCost].UserSet 
				&& !Fields[fiUnitMass].UserSet 
				&& !Fields[fiUnitArea].UserSet 
				)
				ResetDefaults();

			UpdateCalculatedValues(); 
		}

		public override void ResetDefaults()
		{
			Fields[fiUnitLength].SetFieldValue(new DimensionalValue(8.534400, App.UnitDefinitions["ft"], false));
			Fields[fiUnitWidth].SetFieldValue(new DimensionalValue(0.6096, App.UnitDefinitions["in"], false));
			Fields[fiUnitCost].SetFieldValue(new DimensionalValue(25, App.QuantityTypes["Currency"].DefaultSIUnitDefinition, false));
			Fields[fiUnitMass].SetFieldValue(new DimensionalValue(1, App.UnitDefinitions["kg"], false));
			Refresh();
		}
	}
}
