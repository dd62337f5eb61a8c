/*
 * Tests unit selection, conversion, unit arithmetic and the unit data against the one running
 * program started by TestApp.Start. Each test drives frmMain through its private key and click
 * handlers by reflection on the UI thread, and reads results from App.MainDisplay's X value. Enter
 * clears the stack first, so values left over from earlier tests do not carry into a test. Tests
 * that change the saved settings or the rates file restore them in finally blocks, because every
 * test shares that one program and its files.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using FenveVo;
using FenveVo.Controls;
using FenveVo.Enums;
using FenveVo.Forms;
using Xunit;

public class UnitsTests
{
	static frmMain M { get { return TestApp.Main; } }
	/// <summary>
	/// X is read on each use rather than kept, so it reflects the display's current X after every
	/// key.
	/// </summary>
	static DimensionalValue X { get { return App.MainDisplay.XValue; } }
	static UnitDefinition U(string symbol) { return App.UnitDefinitions[symbol]; }
	static void Key(KeyCommands k) { TestApp.Call(M, "ProcessKeyCommand", k, 0, 0); }
	static void KeyUp(Keys k) { TestApp.Call(M, "ProcessKeyUp", null, new KeyEventArgs(k)); }
	/// <summary>
	/// Gives the dialog keypad's text while the dialog panel is visible and an empty string
	/// otherwise, so a test can check which panel opened or that none did.
	/// </summary>
	static string Panel { get { return ((Control)TestApp.Field(M, "dialogPanel")).Visible ? ((Control)TestApp.Field(M, "dialogKeypad")).Text : ""; } }
	static SuperscriptListBox List(object form, string name) { return (SuperscriptListBox)TestApp.Field(form, name); }
	/// <summary>
	/// An item not in the list gives IndexOf -1, which only clears the selection, so a wrong name
	/// surfaces in later asserts rather than here.
	/// </summary>
	static void Pick(object form, string list, string item) { List(form, list).SelectedIndex = List(form, list).Items.IndexOf(item); }
	/// <summary>
	/// Builds an action that calls the named frmMain handler with a null sender, for
	/// TestApp.RunWithForm to start asynchronously on the UI thread.
	/// </summary>
	static Action Handler(string name) { return () => TestApp.Call(M, name, null, EventArgs.Empty); }

	/// <summary>clears the stack, keys in the digits and gives X the unit</summary>
	static void Enter(string unit, params KeyCommands[] digits)
	{
		Key(KeyCommands.KeyClearC);
		foreach (KeyCommands k in digits) Key(k);
		X.SetUnitsForCurrentValue(U(unit));
	}

	/// <summary>taps the convert area and picks the unit; returns X's new value</summary>
	static double ConvertTo(string unit)
	{
		// Picking a unit in this panel converts X at once; the panel is then hidden and the new
		// unit and value are returned.
		TestApp.Call(M, "displayMain_CalcDisplayClicked", null, new CalcImageDisplayEventArgs(CalcImageDisplayRegions.ConvertUnits, Rectangle.Empty));
		Assert.Equal("Convert Units", Panel);
		Pick(M, "unitsListBox", unit);
		TestApp.Call(M, "HidePanelDialog");
		Assert.Equal(unit, X.UnitDefinition.Symbol);
		return X.CurrentValue;
	}

	[Fact]
	public void UnitAreaAndUKeyPickAQuantityAndUnitForX()
	{
		TestApp.Start();
		TestApp.Run(() => {
			Enter("DEC", KeyCommands.Key3);
			// Unlike conversion, a unit picked from the Select Units panel relabels X, so 3 stays
			// 3 in feet.
			TestApp.Call(M, "displayMain_CalcDisplayClicked", null, new CalcImageDisplayEventArgs(CalcImageDisplayRegions.UnitType, Rectangle.Empty));
			Assert.Equal("Select Units", Panel);
			Pick(M, "quantitiesListBox", "Length");
			Pick(M, "unitsListBox", "ft");
			Assert.Equal("ft", X.UnitDefinition.Symbol);
			Assert.Equal(3, X.CurrentValue);
			TestApp.Call(M, "HidePanelDialog");
			KeyUp(Keys.U);
			Pick(M, "quantitiesListBox", "Mass");
			Pick(M, "unitsListBox", "lb");
			TestApp.Call(M, "HidePanelDialog");
			Assert.Equal("lb", X.UnitDefinition.Symbol);
			Assert.Equal(3, X.CurrentValue);
		});
	}

	[Fact]
	public void UnitButtonsAttachTheirUnitAndUnitButtonsOptionsAssignsAndSavesThem()
	{
		TestApp.Start();
		try {
			TestApp.Run(() => {
				Enter("DEC", KeyCommands.Key3);
				Key(KeyCommands.KeyUnits5);
				Assert.Equal("ft", X.UnitDefinition.Symbol);
				KeyUp(Keys.F1);
				Assert.Equal("in", X.UnitDefinition.Symbol);
				Assert.Equal(3, X.CurrentValue);
			});
			// Volume L is assigned to the KeyUnits16 button, which is index 15 in the zero-based
			// quick-pick arrays checked below.
			TestApp.RunWithForm<frmQuickPickUnits>(Handler("handleUnitButtonOptionsClick"), f => {
				Pick(f, "quantitiesListBox", "Volume");
				Pick(f, "unitsListBox", "L");
				TestApp.Call(f, "kpUnits_KeypadKeyPressed", null, new ImageKeypadEventArgs(KeyCommands.KeyUnits16, 0, 0));
				TestApp.Call(f, "OnKeyDown", new KeyEventArgs(Keys.Escape));
				Assert.False(f.Visible);
			});
			// A fresh settings object read from disk proves the assignment was saved, not only
			// held in App.Settings.
			CalculatorSettings next = new CalculatorSettings();
			next.ReadSettings(App.ApplicationSettingsPath + "\\Settings");
			Assert.Equal("Volume L", next.quickPickQTs[15] + " " + next.quickPickUnits[15]);
			TestApp.Run(() => {
				Enter("DEC", KeyCommands.Key2);
				Key(KeyCommands.KeyUnits16);
				Assert.Equal("L", X.UnitDefinition.Symbol);
				Assert.Equal(2, X.CurrentValue);
			});
		} finally {
			// Restores slot 15 to Number and DEC and saves it, even when an assertion failed.
			App.Settings.quickPickQTs[15] = "Number";
			App.Settings.quickPickUnits[15] = "DEC";
			App.Settings.SaveSettings(App.ApplicationSettingsPath + "\\Settings");
		}
	}

	[Fact]
	public void ConvertAreaAndShiftVConvertXToAnotherUnitOfItsQuantityType()
	{
		TestApp.Start();
		TestApp.Run(() => {
			Enter("ft", KeyCommands.Key3);
			// 3 ft × 0.3048 = 0.9144 m.
			Assert.Equal(0.9144, ConvertTo("m"), 12);
			Enter("°C", KeyCommands.Key1, KeyCommands.Key0, KeyCommands.Key0);
			// A temperature converts by offset as well as factor: 100 × 9/5 + 32 = 212 °F.
			Assert.Equal(212, ConvertTo("°F"), 9);
			Enter("acre", KeyCommands.Key1);
			Assert.Equal(43560, ConvertTo("ft^2^"), 9);
			Enter("gal US", KeyCommands.Key1);
			KeyUp(Keys.V | Keys.Shift);
			Assert.Equal("Convert Units", Panel);
			// only the units of X's quantity type are offered
			Assert.Equal(App.QuantityTypes["Volume"].UnitDefinitions.Count, List(M, "unitsListBox").Items.Count);
			Pick(M, "unitsListBox", "L");
			// 1 US gallon is 3.785411784 L.
			Assert.Equal(3.785411784, X.CurrentValue, 12);
			TestApp.Call(M, "HidePanelDialog");
			// nor is a quantity type of one unit converted
			M.ConvertUnitsOfValue(new DimensionalValue(1, U("Wb"), false), UnitConvertTypes.Memory);
			Assert.Equal("", Panel);
		});
	}

	[Fact]
	public void CurrencyConvertsThroughTheExchangeRatesTheProgramHolds()
	{
		TestApp.Start();
		string rates = App.ApplicationSettingsPath + "\\Rates";
		// The current rates text, or null when there is no file, is kept so the finally block can
		// restore or delete it.
		string old = File.Exists(rates) ? File.ReadAllText(rates) : null;
		try {
			// units of each currency per unit of the rates' base currency
			File.WriteAllText(rates, "rates;US Dollar,USD,1;Euro,EUR,0.8;British Pound,GBP,0.5");
			TestApp.Run(() => {
				// The currencies must be reloaded to take in the written file; the finally block
				// reloads them again after restoring it.
				App.QuantityTypes.LoadCurrencies();
				Enter("USD ($)", KeyCommands.Key1, KeyCommands.Key0);
				// With USD at 1, 10 USD is 10 × 0.8 = 8 EUR; converting those 8 EUR gives 8 / 0.8
				// × 0.5 = 5 GBP.
				Assert.Equal(8, ConvertTo("EUR (€)"), 9);
				Assert.Equal(5, ConvertTo("GBP (£)"), 9);
			});
		} finally {
			if (old == null) File.Delete(rates); else File.WriteAllText(rates, old);
			TestApp.Run(() => App.QuantityTypes.LoadCurrencies());
		}
	}

	[Fact]
	public void EntryOptionsSetTheDefaultUnitSystemAndWhetherNewValuesKeepTheLastUnits()
	{
		TestApp.Start();
		try {
			// The first pass sets SI with chkUseLastUnits unchecked; the second sets English with
			// it checked.
			foreach (bool si in new bool[] { true, false }) {
				TestApp.RunWithForm<frmOptionsEntry>(Handler("handleEntryOptionsClick"), f => {
					((RadioButton)TestApp.Field(f, si ? "rdoSI" : "rdoEnglish")).Checked = true;
					// as a tap does (Mono raises CheckStateChanged for CheckState only)
					((CheckBox)TestApp.Field(f, "chkUseLastUnits")).CheckState = si ? CheckState.Unchecked : CheckState.Checked;
					TestApp.Call(f, "OnKeyDown", new KeyEventArgs(Keys.Escape));
					Assert.False(f.Visible);
				});
				TestApp.Run(() => {
					Enter("m", KeyCommands.Key2);
					Key(KeyCommands.KeyMultiply);
					Key(KeyCommands.Key3);
					X.SetUnitsForCurrentValue(U("m"));
					Key(KeyCommands.KeyEqual);
					// 2 m × 3 m has SI value 6 and is shown in the chosen system's area unit: m^2^
					// for SI, ft^2^ for English.
					Assert.Equal(si ? "m^2^" : "ft^2^", X.UnitDefinition.Symbol);
					Assert.Equal(6, X.SIValue, 9);
					App.MainDisplay.Refresh();
					Key(KeyCommands.KeyClearC);
					// After Clear, X goes back to DEC when chkUseLastUnits is unchecked and keeps
					// ft^2^ when it is checked.
					Assert.Equal(si ? "DEC" : "ft^2^", X.UnitDefinition.Symbol);
				});
			}
		} finally {
			// Puts back English units and ResetUnitToDefaultOnClear false, and saves them.
			App.Settings.UnitSystem = UnitSystems.English;
			App.Settings.ResetUnitToDefaultOnClear = false;
			App.Settings.SaveSettings(App.ApplicationSettingsPath + "\\Settings");
		}
	}

	[Fact]
	public void UnitMathKeepsTemperatureOffsetsDerivesDimensionsAndCreatesNewQuantityTypes()
	{
		TestApp.Start();
		TestApp.Run(() => {
			// Builds a value whose number x is given in the named unit, not in SI.
			Func<double, string, DimensionalValue> v = (x, unit) => {
				DimensionalValue dv = new DimensionalValue(0, U(unit), false);
				dv.SetValueForCurrentUnits(x, false);
				return dv;
			};
			// temperatures: a scale's zero is an offset, not a factor
			Assert.Equal(15, DimensionalMath.Add(v(10, "°C"), v(5, "°C")).CurrentValue, 9);
			Assert.Equal(70, DimensionalMath.Subtract(v(100, "°F"), v(30, "°F")).CurrentValue, 9);
			DimensionalValue t = v(-40, "°C");
			// -40 °C is -40 + 273.15 = 233.15 K in SI, reads -40 in °F, and reads -40 + 459.67 =
			// 419.67 in °R.
			Assert.Equal(233.15, t.SIValue, 9);
			t.UnitDefinition = U("°F");
			Assert.Equal(-40, t.CurrentValue, 9);
			t.UnitDefinition = U("°R");
			Assert.Equal(419.67, t.CurrentValue, 9);
			// the dimensions of a product or quotient give its quantity type
			DimensionalValue area = DimensionalMath.Multiply(v(2, "m"), v(3, "m"));
			Assert.Equal("Area", area.UnitDefinition.QuantityType.Name);
			Assert.Equal(6, area.SIValue, 9);
			DimensionalValue speed = DimensionalMath.Divide(v(6, "m"), v(2, "s"));
			Assert.Equal("Speed", speed.UnitDefinition.QuantityType.Name);
			Assert.Equal(3, speed.SIValue, 9);
			// A quotient of English units stays in English units: 6 ft² / 2 ft = 3 ft.
			DimensionalValue length = DimensionalMath.Divide(v(6, "ft^2^"), v(2, "ft"));
			Assert.Equal("ft", length.UnitDefinition.Symbol);
			Assert.Equal(3, length.CurrentValue, 9);
			// dimensions no quantity type has make a new one, listed under Other, and then reuse it
			DimensionalValue mkg = DimensionalMath.Multiply(v(2, "m"), v(3, "kg"));
			Assert.False(mkg.UnitDefinition.QuantityType.IsBuiltIn);
			Assert.Equal("kg m", mkg.UnitDefinition.Symbol);
			Assert.Equal(6, mkg.CurrentValue, 9);
			// The new unit is stored under Other, and the same product in reversed order returns
			// that same instance.
			Assert.Same(mkg.UnitDefinition, App.QuantityTypes["Other"].UnitDefinitions["kg m"]);
			Assert.Same(mkg.UnitDefinition, DimensionalMath.Multiply(v(1, "kg"), v(1, "m")).UnitDefinition);
		});
	}

	[Fact]
	public void UnitsDataHoldsTheNamedUnitsAndItsFactorsAgree()
	{
		TestApp.Start();
		TestApp.Run(() => {
			foreach (QuantityType qt in App.QuantityTypes)
				if (qt.IsBuiltIn && qt.Name != "Other") {
					Assert.NotNull(qt.DefaultSIUnitDefinition);
					Assert.NotNull(qt.DefaultEnglishUnitDefinition);
				}
			CalculatorSettings s = new CalculatorSettings();
			// Each default quick-pick unit must belong to the quantity type it is paired with.
			for (int i = 0; i < CalculatorSettings.quickPickCount; i++)
				Assert.Same(App.QuantityTypes[s.quickPickQTs[i]], U(s.quickPickUnits[i]).QuantityType);
			foreach (string unit in new string[] { "yr", "hr", "ton", "gram/mol", "g/cm^3^", "acre US", "mi^2^ US", "circ mil", "ft US", "light yr", "microinch", "tonne", "fl oz" })
				Assert.True(App.UnitDefinitions.Contains(unit), unit);
			// a compound unit comes out as the unit of the same size
			string[] same = { "mi/hr", "mph", "nmi/hr", "knot", "lbf/in^2^", "psi", "slug ft/s^2^", "lbf", "kW hr", "kWh", "W s", "J",
				"V/A", "Ω", "lm/ft^2^", "fc", "rev/min", "rpm", "ft^3^/min", "cfm", "A hr", "Ah", "yd yd yd", "yd^3^" };
			// Entries come in pairs: a compound symbol, then the named unit it must resolve to,
			// such as mi/hr to mph.
			for (int i = 0; i < same.Length; i += 2)
				Assert.Equal(same[i + 1], DimensionalMath.GetUnitDefinition(same[i]).Symbol);
		});
	}
}
