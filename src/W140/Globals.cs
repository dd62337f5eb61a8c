namespace FenveVo.Enums
{
	#region Constant/Enumeration Definitions

	/// <summary>
	/// Solver shape items.
	/// </summary>
	public enum Solvers
	{
		None,
		Circle,
		CircleFall,
		CircleRise,
		Cone,
		Cube,
		Cylinder,
		Rafters,
		RectangularBox,
		Sphere,
		Stairs,
		TriangleOblique,
		TriangleRight,
		TriangleFall,
		TriangleRise,
		TipCalculator,
		FinInvestFutureVal,
		FinInvestRequiredOneTime,
		FinInvestRequiredPeriodic,
		FinLoanGeneral,
		FinLoanMonthlyPay,
		EstimatorRoll,
		EstimatorTrim,
		EstimatorStuds,
		EstimatorGeneralLength,
		EstimatorWallPaper,
		EstimatorDrywall,
		EstimatorPlywood,
		EstimatorGeneralLengthWidth,
		EstimatorPrimer,
		EstimatorPaint,
		EstimatorStain,
		EstimatorGeneralArea,
		EstimatorConcrete,
		EstimatorRock,
		EstimatorMulch,
		EstimatorGeneralVolume,
		EstimatorBricks,
		EstimatorBlocks,
		EstimatorCarpet,
		EstimatorTile,
		LastSolverIndexPlus1
	}
	#endregion
}
