namespace FenveVo.Solvers
{
	using System;

	public class SolverFieldEventArgs:EventArgs
	{
		public SolverField SolverField;
		public RiseFallMember Member;

		public SolverFieldEventArgs(SolverField solverField) 
		{
			this.SolverField = solverField; 
		}
		public SolverFieldEventArgs(SolverField solverField, RiseFallMember member)
		{
			this.SolverField = solverField; 
			Member = member;
		}
	}
}
