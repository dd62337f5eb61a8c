namespace FenveVo.Solvers
{
	public class SolverStairs : SolverBaseControl
	{
		protected override void UserSetFieldValue(object sender, SolverFieldEventArgs e) { }
		protected override bool UserFieldValueIsValid(SolverField field, DimensionalValue newVal) { return true; }
	}
}
