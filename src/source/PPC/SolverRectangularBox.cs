namespace FenveVo.Solvers
{
	public class SolverRectangularBox : SolverBaseControl
	{
		protected override void UserSetFieldValue(object sender, SolverFieldEventArgs e) { }
		protected override bool UserFieldValueIsValid(SolverField field, DimensionalValue newVal) { return true; }
	}
}
