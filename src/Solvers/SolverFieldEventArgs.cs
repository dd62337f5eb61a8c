/*
 * Carries the solver field a value was entered into, plus an optional RiseFallMember, to
 * SolverFieldValueSet handlers such as UserSetFieldValue.
 */
using FenveVo.Enums;

namespace FenveVo.Solvers
{
	using System;

	// Event delegates
	public delegate void SolverFieldValueSet(object sender, SolverFieldEventArgs e);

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
