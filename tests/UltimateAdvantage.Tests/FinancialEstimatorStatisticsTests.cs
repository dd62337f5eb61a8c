using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FenveVo;
using FenveVo.Controls;
using FenveVo.Enums;
using FenveVo.Forms;
using FenveVo.Solvers;
using Xunit;

/// <summary>The Financial, Estimator and Statistics tabs, driven as a user does: X typed and given units, keypad keys, field taps.</summary>
public class FinancialEstimatorStatisticsTests
{
	static frmMain M { get { return TestApp.Main; } }
	static UnitDefinition Currency { get { return App.QuantityTypes["Currency"].DefaultSIUnitDefinition; } }

	static void Tab(MainTabTypes t)
	{
		// Without this, the clear keys would ask for a confirmation that no one answers (see the
		// Confirm Statistics Clear test).
		App.Settings.ConfirmClears = false;
		object tabs = TestApp.Field(M, "tabs");
		tabs.GetType().GetProperty("SelectedTab").SetValue(tabs, t);
	}

	/// <summary>Types the number into X and gives it the units ("cur": the default currency).</summary>
	static void X(string number, string units)
	{
		// Clear X first so the digits start a new value instead of adding to the last one.
		TestApp.Call(M, "ProcessKeyCommand", KeyCommands.KeyClearC, 0, 0);
		foreach (char c in number)
			TestApp.Call(M, "ProcessKey", c == '.' ? 190 : (int)c, false);
		App.MainDisplay.XValue.SetUnitsForCurrentValue(units == "cur" ? Currency : App.UnitDefinitions[units]);
	}

	static void Press(string keypad, KeyCommands kc) { TestApp.Call(TestApp.Field(M, keypad), "OnKeypressed", new ImageKeypadEventArgs(kc, 0, 0)); }

	/// <summary>Picks the solver from the menu of the tab's solver set.</summary>
	static SolverBaseControl Pick(string set, FenveVo.Enums.Solvers t)
	{
		SolverSet s = (SolverSet)TestApp.Field(M, set);
		// The menu item carries the position of t in SolverTypes, and the set picks its solver by
		// that position.
		s.HandleMenuItem_Click(new CalcMenuItem("", Array.IndexOf(s.SolverTypes, t)), EventArgs.Empty);
		return s.SelectedSolver;
	}

	/// <summary>X into the solver's field (a tap on the field's pad button).</summary>
	static void Enter(SolverBaseControl s, int field, string number, string units)
	{
		X(number, units);
		TestApp.Call(s, "keyPad_ListItemPressed", null, new ListImagePadEventArgs(field));
	}

	/// <summary>Financial solver, cleared, then "number units" into its fields in turn.</summary>
	static SolverBaseControl Solve(FenveVo.Enums.Solvers t, params string[] inputs)
	{
		Tab(MainTabTypes.Financial);
		SolverBaseControl s = Pick("financialControl", t);
		Press("financialKeypad", KeyCommands.KeyClear);
		for (int i = 0; i < inputs.Length; i++)
			Enter(s, i, inputs[i].Split(' ')[0], inputs[i].Split(' ')[1]);
		return s;
	}

	/// <summary>
	/// SI value, so a percent field reads as a fraction: 1 % gives 0.01.
	/// </summary>
	static double V(SolverBaseControl s, int field) { return s.Fields[field].DimensionalValue.SIValue; }

	static EstimatorBaseControl Estimator(FenveVo.Enums.Solvers t)
	{
		Tab(MainTabTypes.Estimator);
		EstimatorBaseControl s = (EstimatorBaseControl)Pick("estimatorControl", t);
		Press("estimatorKeypad", KeyCommands.KeyClear);
		// Default refills the settings fields, such as the paint coverage of 350 ft^2 a gallon.
		Press("estimatorKeypad", KeyCommands.KeyDefault);
		return s;
	}

	static DimensionalValueListBox List(object o, string name) { return (DimensionalValueListBox)TestApp.Field(o, name); }

	/// <summary>A tap on the sub-tab of an estimator or of the statistics control.</summary>
	static void SubTab(Control c, int tab)
	{
		object tabs = TestApp.Field(c, "tabs");
		tabs.GetType().GetProperty("SelectedTab").SetValue(tabs, tab);
		// GetMethod with NonPublic does not find private methods declared in a base class, so
		// estimators look on EstimatorBaseControl itself.
		Type owner = c is EstimatorBaseControl ? typeof(EstimatorBaseControl) : c.GetType();
		owner.GetMethod("tabs_MouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { tabs, null });
	}

	static void PickUnit(string symbol)
	{
		SuperscriptListBox units = (SuperscriptListBox)TestApp.Field(M, "unitsListBox");
		// An unknown symbol gives IndexOf -1, which selects nothing.
		units.SelectedIndex = units.Items.IndexOf(symbol);
	}

	[Fact]
	public void TipOfABillOf80GivesTheTipsAndTotalsAt10To30Percent()
	{
		TestApp.Start();
		SolverBaseControl s = TestApp.Run(() => Solve(FenveVo.Enums.Solvers.TipCalculator));
		// 80 typed without units: the bill asks for currency units
		int cur = TestApp.Run(() => Currency.QuantityType.UnitDefinitions.Cast<UnitDefinition>().ToList().IndexOf(Currency));
		Assert.Equal("Reset Units|", TestApp.RunAnswering(() => Enter(s, 0, "80", "DEC"), cur));
		TestApp.Run(() => {
			// Tip and total pairs sit in fields 1-2, 3-4 and so on up to 9-10; at 15 % the tip is
			// 12 and the total 92.
			for (int percent = 10, f = 1; percent <= 30; percent += 5, f += 2) {
				Assert.Equal(0.8 * percent, V(s, f), 9);
				Assert.Equal(80 + 0.8 * percent, V(s, f + 1), 9);
				Assert.Equal("Currency", s.Fields[f].DimensionalValue.UnitDefinition.QuantityType.Name);
			}
		});
	}

	[Fact]
	public void InvestmentFutureValueCompoundsInitialAndPeriodicInvestments()
	{
		TestApp.Start();
		// 1000·1.05^10 = 1628.89, plus 100·(1.05^10 − 1)/0.05 = 1257.79, gives 2886.68.
		TestApp.Run(() => Assert.Equal(2886.68, V(Solve(FenveVo.Enums.Solvers.FinInvestFutureVal, "1000 cur", "100 cur", "5 %", "10 DEC"), 4), 2));
	}

	[Fact]
	public void RequiredOneTimeInvestmentDiscountsTheFutureValueAndWithoutInterestIsIt()
	{
		TestApp.Start();
		TestApp.Run(() => {
			SolverBaseControl s = Solve(FenveVo.Enums.Solvers.FinInvestRequiredOneTime, "1000 cur", "5 %", "10 DEC");
			// 1000 / 1.05^10 = 613.91.
			Assert.Equal(613.91, V(s, 3), 2);
			Enter(s, 1, "0", "%");
			Assert.Equal(1000, V(s, 3), 9);
		});
	}

	[Fact]
	public void RequiredPeriodicInvestmentReachesTheFutureValue()
	{
		TestApp.Start();
		// 1000·0.05 / (1.05^10 − 1) = 79.50.
		TestApp.Run(() => Assert.Equal(79.50, V(Solve(FenveVo.Enums.Solvers.FinInvestRequiredPeriodic, "1000 cur", "5 %", "10 DEC"), 3), 2));
	}

	[Fact]
	public void LoanGeneralGivesThePaymentOrTheLoanAndTheTotals()
	{
		TestApp.Start();
		TestApp.Run(() => {
			SolverBaseControl s = Solve(FenveVo.Enums.Solvers.FinLoanGeneral, "1000 cur", "1 %", "12 DEC");
			// Payment 1000·0.01 / (1 − 1.01^-12) = 88.85; 12 payments make 1066.19, of which 66.19
			// is interest.
			Assert.Equal(88.85, V(s, 3), 2);
			Assert.Equal(1066.19, V(s, 4), 2);
			Assert.Equal(66.19, V(s, 5), 2);
			Enter(s, 3, "100", "cur");
			// A payment of 100 gives the loan 100·(1 − 1.01^-12)/0.01 = 1125.51.
			Assert.Equal(1125.51, V(s, 0), 2);
		});
	}

	[Fact]
	public void LoanOf100000At6PercentOver30YearsPays599Point55AMonth()
	{
		TestApp.Start();
		TestApp.Run(() => {
			SolverBaseControl s = Solve(FenveVo.Enums.Solvers.FinLoanMonthlyPay, "100000 cur", "6 %", "30 yr");
			// 30 years become 360 monthly payments at 0.5 % each.
			Assert.Equal(360, V(s, 3));
			Assert.Equal(599.55, V(s, 4), 2);
		});
	}

	[Fact]
	public void FinancialRecallConvertAndClear()
	{
		TestApp.Start();
		TestApp.Run(() => {
			SolverBaseControl s = Solve(FenveVo.Enums.Solvers.FinLoanGeneral, "1000 cur", "1 %", "12 DEC");
			List(s, "lstData").SelectedIndex = 3;
			// The click on the selected field makes it the one Recall and Convert act on.
			TestApp.Call(s, "FieldValue_Click", null, EventArgs.Empty);
			Press("financialKeypad", KeyCommands.KeyRecall);
			Assert.Equal(V(s, 3), App.MainDisplay.XValue.SIValue);
			List(s, "lstData").SelectedIndex = 1;
			TestApp.Call(s, "FieldValue_Click", null, EventArgs.Empty);
			Press("financialKeypad", KeyCommands.KeyConvertUnits);
			PickUnit("DEC");
			Assert.Equal("DEC", s.Fields[1].DimensionalValue.UnitDefinition.Symbol);
			Assert.Equal(0.01, V(s, 1));
			Press("financialKeypad", KeyCommands.KeyClear);
			Assert.All(s.Fields, f => Assert.Null(f.DimensionalValue.UnitDefinition));
			Press("financialKeypad", KeyCommands.KeyConvertUnits);	// an empty field has nothing to convert
			Assert.False((bool)TestApp.Field(M, "popupVisible"));
		});
	}

	[Fact]
	public void FinancialTabShowsTheDefaultCurrencySymbol()
	{
		TestApp.Start();
		TestApp.Run(() => {
			string code = App.Settings.DefaultCurrencyCode;
			try {
				App.Settings.DefaultCurrencyCode = "USD";
				App.Images.DrawFinancialTabSymbol();
				Bitmap b = App.Images.Financial;
				bool ink = false;
				for (int x = 0; x < b.Width; x++)
					for (int y = 0; y < b.Height; y++)
						ink |= b.GetPixel(x, y).ToArgb() == Color.FromArgb(0, 120, 0).ToArgb();
				Assert.True(ink);
			}
			finally {
				// Restored and redrawn so later tests see the original tab image.
				App.Settings.DefaultCurrencyCode = code;
				App.Images.DrawFinancialTabSymbol();
			}
		});
	}

	[Fact]
	public void EachEstimatorStoresMeasurementsAndCalculatesUnitsCostMassAndTheirStatistics()
	{
		TestApp.Start();
		TestApp.Run(() => {
			Tab(MainTabTypes.Estimator);
			foreach (FenveVo.Enums.Solvers t in ((SolverSet)TestApp.Field(M, "estimatorControl")).SolverTypes) {
				EstimatorBaseControl s = Estimator(t);
				QuantityType qt = (QuantityType)TestApp.Field(s, "qtMeasurements");
				string unit = qt.Name == "Length" ? "ft" : qt.Name == "Area" ? "ft^2^" : "yd^3^";
				X("10", unit);
				Press("estimatorKeypad", KeyCommands.KeyStore);
				X("20", unit);
				// 83 is the key code of S, which stores like the Store key.
				TestApp.Call(M, "ProcessKey", 83, false);	// S
				// The expected SI values are the typed numbers times this Factor.
				double u = App.UnitDefinitions[unit].Factor;
				Func<Func<SolverField, bool>, double> F = p => s.Fields.First(p).DimensionalValue.SIValue;
				// The tolerance is relative, so an expected 0 would have to match exactly.
				Action<double, double> Near = (expected, actual) => Assert.True(Math.Abs(expected - actual) <= 1e-9 * Math.Abs(expected), t + ": " + expected + " != " + actual);
				Near(30 * u, V(s, 0));
				Near(2, F(f => f.Name == "# of measurements"));
				Near(10 * u, F(f => f.Name.StartsWith("Min")));
				Near(20 * u, F(f => f.Name.StartsWith("Max")));
				Near(10 * u, F(f => f.Name.EndsWith("Range")));
				Near(15 * u, F(f => f.Name.StartsWith("Average")));
				// The first editable field after the total that takes the measurement quantity:
				// the amount one unit covers.
				SolverField per = s.Fields.Skip(1).First(f => !f.ReadOnly && f.RequiredQuantityType == qt);
				if (per.DimensionalValue.UnitDefinition == null)
					continue;	// general volume has no defaults
				double units = 30 * u / per.DimensionalValue.SIValue;
				if (t == FenveVo.Enums.Solvers.EstimatorStuds)
					units = Math.Ceiling(units) + 1;
				Near(units, F(f => f.ReadOnly && f.RequiredQuantityType.Name == "Number" && f.Name.StartsWith("Total")));
				// Cost and mass are the unit count times the price and the mass of one unit.
				Near(units * F(f => !f.ReadOnly && f.RequiredQuantityType == Currency.QuantityType), F(f => f.ReadOnly && f.RequiredQuantityType == Currency.QuantityType));
				Near(units * F(f => !f.ReadOnly && f.RequiredQuantityType.Name == "Mass"), F(f => f.ReadOnly && f.RequiredQuantityType.Name == "Mass"));
			}
		});
	}

	[Fact]
	public void StudsRoundTheSpacesUpAndAddOneAtTheEnd()
	{
		TestApp.Start();
		TestApp.Run(() => {
			EstimatorBaseControl s = Estimator(FenveVo.Enums.Solvers.EstimatorStuds);
			X("8", "ft");	// 6 spaces of 16"
			Press("estimatorKeypad", KeyCommands.KeyStore);
			// 6 spaces plus the end stud make 7.
			Assert.Equal(7, V(s, 4));
			X("2.5", "ft");	// 10.5 ft: 7.875 spaces
			Press("estimatorKeypad", KeyCommands.KeyStore);
			// 7.875 spaces round up to 8, and the end stud makes 9.
			Assert.Equal(9, V(s, 4));
			Assert.Equal(18, V(s, 5));
		});
	}

	[Fact]
	public void EstimatorCalculationsTabTakesSettingsAndDefaultsRestoreThem()
	{
		TestApp.Start();
		TestApp.Run(() => {
			EstimatorBaseControl s = Estimator(FenveVo.Enums.Solvers.EstimatorPaint);
			X("700", "ft^2^");
			Press("estimatorKeypad", KeyCommands.KeyStore);
			Assert.Equal(2, V(s, 5), 9);	// 350 ft^2 a gallon
			SubTab(s, 1);
			Assert.True(List(s, "lstData").Visible);
			Assert.False(List(s, "lstMeasurements").Visible);
			Enter(s, 1, "175", "ft^2^");
			// At 175 ft^2 a gallon, 700 ft^2 needs 4.
			Assert.Equal(4, V(s, 5), 9);
			Assert.Equal(100, V(s, 7), 9);
			Press("estimatorKeypad", KeyCommands.KeyDefault);
			Assert.Equal(2, V(s, 5), 9);
			SubTab(s, 0);
		});
	}

	[Fact]
	public void EstimatorAsksToChangeTheUnitsOfAMeasurementOfAnotherQuantity()
	{
		TestApp.Start();
		EstimatorBaseControl s = TestApp.Run(() => Estimator(FenveVo.Enums.Solvers.EstimatorPlywood));
		Action store = () => { X("3", "kg"); Press("estimatorKeypad", KeyCommands.KeyStore); };
		// Answer 1 declines, and nothing is stored.
		Assert.Equal("Estimator Store Error|", TestApp.RunAnswering(store, 1));
		Assert.Equal(0, TestApp.Run(() => List(s, "lstMeasurements").Items.Count));
		int ft2 = TestApp.Run(() => App.QuantityTypes["Area"].UnitDefinitions.Cast<UnitDefinition>().ToList().FindIndex(u => u.Symbol == "ft^2^"));
		// Answer 0, then ft^2 picked: the number 3 is kept in the new units.
		Assert.Equal("Estimator Store Error|Invalid Units|", TestApp.RunAnswering(store, 0, ft2));
		TestApp.Run(() => {
			DimensionalValue m = (DimensionalValue)List(s, "lstMeasurements").Items[0];
			Assert.Equal("ft^2^", m.UnitDefinition.Symbol);
			Assert.Equal(3, m.CurrentValue, 9);
		});
	}

	[Fact]
	public void EstimatorConvertChangesTheSelectedMeasurementAndWithNoneSelectedNothing()
	{
		TestApp.Start();
		TestApp.Run(() => {
			EstimatorBaseControl s = Estimator(FenveVo.Enums.Solvers.EstimatorPaint);
			X("700", "ft^2^");
			Press("estimatorKeypad", KeyCommands.KeyStore);
			SubTab(s, 1);
			List(s, "lstData").SelectedIndex = 0;	// a tap on Total Area
			TestApp.Call(s, "FieldValue_Click", null, EventArgs.Empty);
			SubTab(s, 0);
			DimensionalValue m = (DimensionalValue)List(s, "lstMeasurements").Items[0];
			// With -1 nothing is selected, so the convert must leave the measurement in ft^2.
			foreach (int selected in new[] { -1, 0 }) {
				List(s, "lstMeasurements").SelectedIndex = selected;
				Press("estimatorKeypad", KeyCommands.KeyConvertUnits);
				PickUnit("m^2^");
				TestApp.Call(M, "HidePanelDialog");
				Assert.Equal(selected < 0 ? "ft^2^" : "m^2^", m.UnitDefinition.Symbol);
			}
		});
	}

	[Fact]
	public void EstimatorMeasurementsAndSettingsAreKeptAcrossStarts()
	{
		TestApp.Start();
		TestApp.Run(() => {
			EstimatorBaseControl s = Estimator(FenveVo.Enums.Solvers.EstimatorRock);
			foreach (string v in new[] { "2", "4" }) {
				X(v, "yd^3^");
				Press("estimatorKeypad", KeyCommands.KeyStore);
			}
			Enter(s, 2, "30", "cur");
			M.SaveEstimators();	// as on closing
			// A new instance reads what SaveEstimators wrote.
			using (EstimatorRock next = new EstimatorRock()) {	// as on the next start
				Assert.Equal(new[] { V(s, 8), V(s, 9) }, List(next, "lstMeasurements").Items.Cast<DimensionalValue>().Select(d => d.SIValue));
				Assert.Equal(30, V(next, 2), 9);
				Assert.Equal(180, V(next, 5), 9);
			}
		});
	}

	static object Stats()
	{
		Tab(MainTabTypes.Statistics);
		Press("statisticsKeypad", KeyCommands.KeyClear);
		return TestApp.Field(M, "statisticsControl");
	}

	static void Store(params string[] values)
	{
		foreach (string v in values) {
			X(v, "DEC");
			TestApp.Call(M, "ProcessKeyCommand", KeyCommands.KeyStatisticsStore, 0, 0);	// Σ+
		}
	}

	/// <summary>
	/// A result without units (no mode, for one) reads as NaN.
	/// </summary>
	static double[] Results(object stats) { return List(stats, "lstResults").Items.Cast<DimensionalValue>().Select(d => d.UnitDefinition == null ? double.NaN : d.SIValue).ToArray(); }

	[Fact]
	public void StatisticsStoresValuesAndGivesTheResults()
	{
		TestApp.Start();
		TestApp.Run(() => {
			object st = Stats();
			Store("2", "4", "4", "4", "5");
			X("5", "DEC");
			Press("statisticsKeypad", KeyCommands.KeyStore);
			X("7", "DEC");
			TestApp.Call(M, "ProcessKey", 83, false);	// S
			Store("9");
			// Values 2,4,4,4,5,5,7,9: count 8, min 2, max 9, range 7, sum 40, mean 5, geometric
			// mean of the product 201600, median 4.5, mode 4, mean absolute deviation 12/8,
			// squared deviations 32, sample variance 32/7 and its root, population variance 32/8
			// and its root 2.
			double[] expected = { 8, 2, 9, 7, 40, 5, Math.Pow(201600, 1 / 8d), 4.5, 4, 1.5, 32, 32 / 7d, Math.Sqrt(32 / 7d), 4, 2 };
			double[] r = Results(st);
			for (int i = 0; i < expected.Length; i++)
				Assert.Equal(expected[i], r[i], 9);

			// a zero among the values makes the geometric mean zero
			Stats();
			Store("4", "0", "2");
			Assert.Equal(0, Results(st)[6]);
		});
	}

	[Fact]
	public void StatisticsRulesMedianModeAndSampleAgainstPopulationVariance()
	{
		TestApp.Start();
		object st = TestApp.Run(() => {
			object o = Stats();
			Store("1", "2", "6");
			double[] r = Results(o);
			Assert.Equal(2, r[7]);			// median of an odd count
			Assert.True(double.IsNaN(r[8]));	// no repeated value, no mode
			Assert.Equal(7, r[11], 9);		// sample variance: 14 / (3 - 1)
			Assert.Equal(14 / 3d, r[13], 9);	// population variance: 14 / 3
			// 1 and 6 now occur twice each, and 1 was stored first.
			Store("6", "1");
			r = Results(o);
			Assert.Equal(2, r[7]);
			Assert.Equal(1, r[8]);			// the first of the most repeated
			return o;
		});
		// a value of other units, the question closed unanswered, is not stored
		Assert.Equal("Statistics Store Error|", TestApp.RunAnswering(() => { X("3", "ft"); TestApp.Call(M, "ProcessKeyCommand", KeyCommands.KeyStatisticsStore, 0, 0); }));
		// Still the five values stored before.
		Assert.Equal(5, TestApp.Run(() => List(st, "lstData").Items.Count));
	}

	[Fact]
	public void StatisticsRecallConvertAndClear()
	{
		TestApp.Start();
		object st = TestApp.Run(() => Stats());
		TestApp.Run(() => {
			Store("12", "24");
			List(st, "lstData").SelectedIndex = 1;
			Press("statisticsKeypad", KeyCommands.KeyRecall);
			Assert.Equal(24, App.MainDisplay.XValue.SIValue);
			Press("statisticsKeypad", KeyCommands.KeyConvertUnits);
			PickUnit("%");
			Assert.Equal("%", ((DimensionalValue)List(st, "lstData").Items[1]).UnitDefinition.Symbol);
			SubTab((Control)st, 1);
			List(st, "lstResults").SelectedIndex = 5;
			Press("statisticsKeypad", KeyCommands.KeyRecall);
			// Mean of 12 and 24; the conversion to % leaves the SI value as it was.
			Assert.Equal(18, App.MainDisplay.XValue.SIValue);
			SubTab((Control)st, 0);
			App.Settings.ConfirmClears = true;
		});
		// With confirmation on, answer 0 leaves only 12 of the values 12 and 24.
		Assert.Equal("Confirm Statistics Clear|", TestApp.RunAnswering(() => Press("statisticsKeypad", KeyCommands.KeyClear), 0));
		TestApp.Run(() => {
			Assert.Equal(new[] { 12d }, List(st, "lstData").Items.Cast<DimensionalValue>().Select(d => d.SIValue));
			App.Settings.ConfirmClears = false;
			Press("statisticsKeypad", KeyCommands.KeyClear);
			Assert.Empty(List(st, "lstData").Items);
		});
	}

	[Fact]
	public void StatisticsDataIsKeptInStatisticsTxtAcrossStarts()
	{
		TestApp.Start();
		TestApp.Run(() => {
			FenveVo.Controls.Statistics st = (FenveVo.Controls.Statistics)Stats();
			Store("1.5", "3");
			string file = (string)TestApp.Field(M, "statisicsDataFile");
			st.SaveData(file);	// as on closing
			using (FenveVo.Controls.Statistics next = new FenveVo.Controls.Statistics()) {
				next.ReadData(file);	// as on the next start
				Assert.Equal(new[] { 1.5, 3 }, List(next, "lstData").Items.Cast<DimensionalValue>().Select(d => d.SIValue));
				Assert.All(List(next, "lstData").Items.Cast<DimensionalValue>(), d => Assert.Equal("DEC", d.UnitDefinition.Symbol));
				// 1.5 and 3: count 2, min 1.5, max 3, range 1.5, sum 4.5.
				Assert.Equal(new[] { 2d, 1.5, 3, 1.5, 4.5 }, Results(next).Take(5));
			}
		});
	}
}
