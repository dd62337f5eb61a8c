/*
 * Sets up a volume estimator counted in units that has no defaults. ResetDefaults does nothing, so
 * until the user enters a unit volume only the measurement statistics are computed.
 */
namespace FenveVo.Solvers
{
	/// <summary>
	/// Summary description for EstimatorGeneralVolume.
	/// </summary>
	public class EstimatorGeneralVolume:EstimatorVolume
	{
		public EstimatorGeneralVolume():base("Unit", "Units")
		{
			SolverType = Enums.Solvers.EstimatorGeneralVolume;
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
		}	
	}
}
