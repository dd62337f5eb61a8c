using System.Windows.Forms;
using FenveVo;
using Xunit;

public class StartTests
{
	[Fact]
	public void ProgramStartsUnregisteredAndEvaluateLeavesTheCalculator()
	{
		TestApp.Start();
		Assert.True(TestApp.RegisterPanelShown);
		TestApp.Run(() => {
			Assert.Null(TestApp.Field(TestApp.Main, "calcRegister"));
			Assert.True(TestApp.Main.Visible);
			Assert.True(((Control)TestApp.Field(TestApp.Main, "displayMain")).Visible);
			Assert.True(((Control)TestApp.Field(TestApp.Main, "mainKeypad")).Visible);
			Assert.True(App.EvaluationDaysRemaining > 0);
		});
	}
}
