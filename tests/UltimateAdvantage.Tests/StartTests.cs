using Xunit;

public class StartTests
{
	[Fact]
	public void ProgramStartsUnregisteredAndEvaluateLeavesTheCalculator()
	{
		TestApp.Start();
		Assert.True(TestApp.RegisterPanelShown);
		Assert.True(TestApp.CalculatorShown);
	}
}
