using FenveVo.Enums;

namespace FenveVo.Solvers
{
	// Event delegates
	public delegate void SolverFieldValueSet(object sender, SolverFieldEventArgs e);

}
