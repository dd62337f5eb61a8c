/*
 * Sets up a volume estimator counted in bags for mulch. Fields and controls are built first. Then,
 * only when bag volume, cost and mass are all unset by the user, ResetDefaults seeds them and
 * refreshes the display. The totals are recomputed last.
 */
namespace FenveVo.Solvers
{
	/// <summary>
	/// Summary description for EstimatorMulch.
	/// </summary>
	public class EstimatorMulch:EstimatorVolume
	{
		public EstimatorMulch():base("Bag", "Bags")
		{
			SolverType = Enums.Solvers.EstimatorMulch;
			qtMeasurements = App.QuantityTypes["Volume"];
			InitTabsAndMeasurements(Enums.TabTypes.EstimatorVolume);
			InitControls();
			// if nothing has been set
			if (!Fields[fiUnitVolume].UserSet && !Fields[fiUnitCost].UserSet && !Fields[fiUnitMass].UserSet)
				ResetDefaults();

			UpdateCalculatedValues(); 
		}

		public override void ResetDefaults()
		{
			Fields[fiUnitVolume].SetFieldValue(new DimensionalValue(0.764554857984, App.UnitDefinitions["yd^3^"], false));
			Fields[fiUnitCost].SetFieldValue(new DimensionalValue(20, App.QuantityTypes["Currency"].DefaultSIUnitDefinition, false));
			Fields[fiUnitMass].SetFieldValue(new DimensionalValue(1360.77711, App.UnitDefinitions["ton"], false));
			Refresh();
		}	
	}
}
