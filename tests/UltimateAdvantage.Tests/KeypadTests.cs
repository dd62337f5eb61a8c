/*
 * Drives the calculator's main form through its private key, panel and dialog handlers, reached by
 * name through TestApp, and checks X's value and display text after each sequence of keys. Every
 * test first resets to algebraic entry with an empty stack and plain-number units through Clear,
 * or only restarts TestApp when it calls the math classes directly. Helpers turn typed strings
 * into key commands, pick units on the Select Units panel and set choices in option dialogs.
 * Several tests change a shared display or entry setting and put it back in a finally block so
 * later tests start from the same state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenveVo;
using FenveVo.Controls;
using FenveVo.Enums;
using FenveVo.Forms;
using Xunit;

/// <summary>The calculator jobs of the Keypad tab, driven through frmMain's key handling.</summary>
public class KeypadTests
{
	static frmMain M { get { return TestApp.Main; } }
	/// <summary>
	/// Read fresh from the main display on every use, so it always follows the value the last key
	/// left in X.
	/// </summary>
	static DimensionalValue X { get { return App.MainDisplay.XValue; } }
	/// <summary>
	/// X's text after DrawValue's cleanup, in the form the assertions compare, such as "12.5×10^3
	/// DEC".
	/// </summary>
	static string XText { get { return DrawValue.CleanupDisplayText(X); } }

	/// <summary>
	/// Sends each command, in the given order, to frmMain's ProcessKeyCommand with two trailing
	/// zero arguments.
	/// </summary>
	static void K(params KeyCommands[] kcs)
	{
		foreach (KeyCommands kc in kcs)
			TestApp.Call(M, "ProcessKeyCommand", kc, 0, 0);
	}

	/// <summary>
	/// Takes a raw key code plus the shift state, as ProcessKey receives them, so it exercises the
	/// keyboard mapping rather than the keypad commands.
	/// </summary>
	static void Key(int keyValue, bool shift) { TestApp.Call(M, "ProcessKey", keyValue, shift); }

	/// <summary>Types a number on the keypad: digits and '.', a leading '-' is ± after the digits.</summary>
	static void Type(string number)
	{
		// Relies on Key0 to Key9 being consecutive in KeyCommands, so '7' gives Key0 + 7; the
		// string may hold only digits, '.', and one leading '-'.
		foreach (char c in number.TrimStart('-'))
			K(c == '.' ? KeyCommands.KeyDecimal : KeyCommands.Key0 + (c - '0'));
		// The sign key comes after the digits because ± acts on the number already entered: "-2.5"
		// becomes 2 . 5 ±.
		if (number.StartsWith("-"))
			K(KeyCommands.KeyToggleSign);
	}

	/// <summary>Picks the units of X on the display's Select Units panel.</summary>
	static void Units(string quantity, string symbol)
	{
		// Opens the Select Units panel for X; the list selections below are what change X's units,
		// and HidePanelDialog closes the panel.
		TestApp.Call(M, "SelectUnitsForDisplayMain");
		SuperscriptListBox q = (SuperscriptListBox)TestApp.Field(M, "quantitiesListBox");
		SuperscriptListBox u = (SuperscriptListBox)TestApp.Field(M, "unitsListBox");
		// The quantity is selected before the unit symbol; a name missing from a list makes
		// IndexOf return -1.
		q.SelectedIndex = q.Items.IndexOf(quantity);
		u.SelectedIndex = u.Items.IndexOf(symbol);
		TestApp.Call(M, "HidePanelDialog");
	}

	/// <summary>Algebraic entry, empty stack, new values in DEC (the units last shown).</summary>
	static void Clear()
	{
		TestApp.Start();
		TestApp.Run(() => {
			App.Settings.RPNMode = false;
			// KeyClearC empties the stack and X, and KeyUnits16 then sets the plain-number DEC
			// units that later typed values take.
			K(KeyCommands.KeyClearC, KeyCommands.KeyUnits16);
			App.MainDisplay.Refresh();
		});
	}

	[Fact]
	public void NumberEntryFromTheKeyboard()
	{
		Clear();
		TestApp.Run(() => {
			// Windows key codes: 49 and 50 are '1' and '2', 190 is the period key, and 53 is '5'.
			Key(49, false); Key(50, false); Key(190, false); Key(53, false);	// 12.5
			Key(69, false); Key(51, false);										// EEX 3
			Assert.Equal("12.5×10^3 DEC", XText);
			// Key code 71 toggles the exponent's sign, so 12.5×10^3 becomes 12.5×10^-3 = 0.0125.
			Key(71, false);														// ± on the exponent
			Assert.Equal(0.0125, X.SIValue, 12);
			// Backspace removes the exponent digit, leaving the mantissa 12.5.
			Key(8, false);														// backspace
			Assert.Equal(12.5, X.SIValue, 12);
			Key(27, false);														// Esc: CE
			Assert.Equal(0, App.stackValues.Count);
			// Key code 55 is '7' and 107 is numpad '+'; shift+Delete then acts as C, clearing the
			// pending 7 + 2 entirely, so both the stack and X end empty.
			Key(55, false); Key(107, false); Key(50, false);					// 7 + 2
			Key(46, true);														// shift Delete: C
			Assert.Equal(0, App.stackValues.Count);
			Assert.Equal(0, X.SIValue);
		});
	}

	[Fact]
	public void NumberBasesSwitchTheKeypadAndTakeOnlyTheirDigits()
	{
		Clear();
		TestApp.Run(() => {
			CalcImageKeypad pad = (CalcImageKeypad)TestApp.Field(M, "mainKeypad");
			// 255 is typed in DEC and then switched to HEX, where it shows as FF and the keypad
			// switches to hex digits.
			Type("255");
			Units("Number", "HEX");
			Assert.Equal(Bases.Hex, pad.CurrentBase);
			Assert.Equal("FF HEX", XText);
			// Key code 65 is A, appended as a hex digit: FF then A gives 0xFFA = 4090.
			Key(65, false);		// A
			Assert.Equal(0xFFA, X.SIValue);
			K(KeyCommands.KeyClearC);
			Units("Number", "BIN");
			Assert.Equal(Bases.Bin, pad.CurrentBase);
			// In binary only 0 and 1 are taken: of 1 2 0 9 1, the 2 and the 9 are dropped, leaving
			// 101 = 5.
			K(KeyCommands.Key1, KeyCommands.Key2, KeyCommands.Key0, KeyCommands.Key9, KeyCommands.Key1);
			Assert.Equal("101 BIN", XText);
			// Switching to octal keeps the value 5 and only changes how it is shown.
			Units("Number", "OCT");
			Assert.Equal("5 OCT", XText);
			// 8 is not an octal digit and is dropped; 7 is appended, giving 5×8 + 7 = 47.
			K(KeyCommands.Key8, KeyCommands.Key7);
			Assert.Equal(5 * 8 + 7, X.SIValue);
			Units("Number", "DEC");
			Assert.Equal(Bases.Dec, pad.CurrentBase);
		});
	}

	[Fact]
	public void FeetInchesEnteredWith16Keys()
	{
		Clear();
		DecimalDisplay("rbFeetOther");		// feet and inches shown as feet, inches and a fraction
		try {
			TestApp.Run(() => {
				// With 16-key entry on, choosing feet makes the keypad switch to its 16-key
				// layout, so Key11 enters eleven inches in a single key.
				App.Settings.Use16KeyEntryMode = true;
				K(KeyCommands.KeyUnits5);	// ft
				Assert.True(((CalcImageKeypad)TestApp.Field(M, "mainKeypad")).Use16Keys);
				// The keys are read as feet, inches and sixteenths: 5 + (11 + 3/16)/12 ≈ 5.9323
				// ft.
				K(KeyCommands.Key5, KeyCommands.Key11, KeyCommands.Key3, KeyCommands.KeyEqual);	// 5 ft 11 3/16 in
				Assert.Equal("5' 11-3/16\"", XText);
				Assert.Equal(5 + (11 + 3 / 16d) / 12, X.CurrentValue, 12);
				// The same entry is left unfinished, with no =, so that the option change below
				// happens in the middle of an entry.
				K(KeyCommands.KeyClearC, KeyCommands.KeyUnits5, KeyCommands.Key5, KeyCommands.Key11, KeyCommands.Key3);
			});
			// the decimal delimiter entry chosen while 5 11 3 is being keyed in
			TestApp.RunWithForm<frmOptionsEntry>(() => TestApp.Call(M, "ShowEntryOptionsDialog"),
				f => ((RadioButton)TestApp.Field(f, "rdoDecimalDelimiter")).Checked = true);
			TestApp.Run(() => {
				// The in-progress display is unchanged by the delimiter option; backspace then
				// drops the 3 sixteenths, leaving 5 ft 11 in = 5 + 11/12 ft.
				Assert.Equal("5' 11-3/16\"", XText);
				K(KeyCommands.KeyBackspace);
				Assert.Equal(5 + 11 / 12d, X.CurrentValue, 12);
			});
		}
		finally {
			DecimalDisplay("rbFeetDecimal");
		}
	}

	/// <summary>Picks a choice of the Default Decimal Display dialog.</summary>
	static void DecimalDisplay(string choice)
	{
		// The first action opens the dialog and the second checks the radio button whose field
		// name is choice.
		TestApp.RunWithForm<frmDefaultDecimalDisplay>(() => TestApp.Call(M, "ShowDefaultDecimalDisplayDialog"),
			f => ((RadioButton)TestApp.Field(f, choice)).Checked = true);
	}

	[Fact]
	public void ArithmeticWithUnits()
	{
		Clear();
		TestApp.Run(() => {
			// 3 ft + 12 in = 4 ft; SIValue is in metres, so it is divided by 0.3048 to compare the
			// result in feet.
			Type("3"); K(KeyCommands.KeyUnits5, KeyCommands.KeyAdd);			// 3 ft +
			Type("12"); K(KeyCommands.KeyUnits1, KeyCommands.KeyEqual);			// 12 in =
			Assert.Equal(4, X.SIValue / 0.3048, 9);
			K(KeyCommands.KeyClearC);
			// ft × ft yields an area, shown as 12.0000 ft^2.
			Type("3"); K(KeyCommands.KeyUnits5, KeyCommands.KeyMultiply);
			Type("4"); K(KeyCommands.KeyUnits5, KeyCommands.KeyEqual);
			Assert.Equal("12.0000 ft^2", XText);
			K(KeyCommands.KeyClearC);
			Type("10"); K(KeyCommands.KeyUnits13, KeyCommands.KeyDivide);		// 10 m ÷
			// 10 m ÷ 2 s gives a Speed quantity of 5, in SI metres per second.
			Type("2"); Units("Time", "s"); K(KeyCommands.KeyEqual);
			Assert.Equal("Speed", X.UnitDefinition.QuantityType.Name);
			Assert.Equal(5, X.SIValue, 12);
			K(KeyCommands.KeyClearC);
			// Adding a length to a mass mixes dimensions, so the = below shows a message box
			// instead of computing a result.
			Type("3"); K(KeyCommands.KeyUnits5, KeyCommands.KeyAdd);
			Type("2"); K(KeyCommands.KeyUnits11);								// 2 lb
		});
		// RunExpectingBox returns the box's text; X still holds the 2 lb that was just entered.
		Assert.Equal("Cannot add values that have different dimensions.", TestApp.RunExpectingBox(() => K(KeyCommands.KeyEqual)));
		TestApp.Run(() => {
			Assert.Equal("2.0000 lb", XText);
			K(KeyCommands.KeyClearC);
			// Arithmetic still works after the error: 1 ft + 1 ft = 2.0000 ft.
			Type("1"); K(KeyCommands.KeyUnits5, KeyCommands.KeyAdd); Type("1"); K(KeyCommands.KeyUnits5, KeyCommands.KeyEqual);
			Assert.Equal("2.0000 ft", XText);
			K(KeyCommands.KeyClearC, KeyCommands.KeyUnits16);
			// -1 ÷ 0 in plain numbers; the test only requires a negative result, not an error box.
			Type("-1"); K(KeyCommands.KeyDivide); Type("0"); K(KeyCommands.KeyEqual);
			Assert.True(X.SIValue < 0);
		});
	}

	[Fact]
	public void RpnModeFromTheEntryOptions()
	{
		Clear();
		TestApp.RunWithForm<frmOptionsEntry>(() => TestApp.Call(M, "ShowEntryOptionsDialog"),
			f => ((RadioButton)TestApp.Field(f, "rdoRPN")).Checked = true);
		try {
			TestApp.Run(() => {
				Assert.True(App.Settings.RPNMode);
				K(KeyCommands.KeyClearC, KeyCommands.KeyUnits16);
				// RPN entry: 3 Enter 4 + gives 7.
				Type("3"); K(KeyCommands.KeyEnter); Type("4"); K(KeyCommands.KeyAdd);
				Assert.Equal(7, X.SIValue);
				// 7 Y^X 2 = 49: the stack value 7 is the base and the new X, 2, is the exponent.
				Type("2"); K(KeyCommands.KeyYToTheXPower);
				Assert.Equal(49, X.SIValue, 9);
				// 49 MOD 6 = 1, and afterwards one value remains on the stack.
				Type("6"); K(KeyCommands.KeyMOD);
				Assert.Equal(1, X.SIValue, 9);
				Assert.Equal(1, App.stackValues.Count);
				// 5 Enter 3 MOD = 2 confirms the operand order: Y mod X.
				Type("5"); K(KeyCommands.KeyEnter); Type("3"); K(KeyCommands.KeyMOD);
				Assert.Equal(2, X.SIValue, 9);
			});
		}
		finally {
			TestApp.RunWithForm<frmOptionsEntry>(() => TestApp.Call(M, "ShowEntryOptionsDialog"),
				f => ((RadioButton)TestApp.Field(f, "rdoAlgebraic")).Checked = true);
		}
	}

	[Fact]
	public void OneValueMathsOnX()
	{
		Clear();
		// Each case holds the key, the number typed and the expected result, checked to within
		// 1e-6; every case starts from a cleared X in DEC.
		object[][] cases = {
			new object[] { KeyCommands.KeySquare, "2.5", 6.25 }, new object[] { KeyCommands.KeySquareRoot, "6.25", 2.5 },
			new object[] { KeyCommands.KeyInverse, "4", 0.25 }, new object[] { KeyCommands.Key2X, "6", 12.0 },
			new object[] { KeyCommands.Key3X, "6", 18.0 }, new object[] { KeyCommands.KeyXDividedBy2, "6", 3.0 },
			new object[] { KeyCommands.KeyXDividedBy3, "6", 2.0 }, new object[] { KeyCommands.KeyFloor, "-2.5", -3.0 },
			new object[] { KeyCommands.KeyCeiling, "2.5", 3.0 }, new object[] { KeyCommands.KeyTruncate, "-2.5", -2.0 },
			new object[] { KeyCommands.KeyPercent, "50", 0.5 }, new object[] { KeyCommands.KeyLog, "100", 2.0 },
			new object[] { KeyCommands.Key10ToTheXPower, "2", 100.0 }, new object[] { KeyCommands.KeyLn, "1", 0.0 },
			new object[] { KeyCommands.KeyEToTheXPower, "1", Math.E }, new object[] { KeyCommands.KeyFactorial, "5", 120.0 },
			new object[] { KeyCommands.KeyGamma, "4.5", 11.6317284 }, new object[] { KeyCommands.KeyERF, "0.5", 0.5204999 },
			new object[] { KeyCommands.KeyJ0, "1", 0.7651977 }, new object[] { KeyCommands.KeyY0, "1", 0.0882570 },
			new object[] { KeyCommands.KeyI0, "1", 1.2660659 }, new object[] { KeyCommands.KeyK0, "1", 0.4210244 },
			new object[] { KeyCommands.KeyJ1, "1", 0.4400506 }, new object[] { KeyCommands.KeyY1, "1", -0.7812128 },
			new object[] { KeyCommands.KeyI1, "1", 0.5651591 }, new object[] { KeyCommands.KeyK1, "1", 0.6019072 },
		};
		TestApp.Run(() => {
			foreach (object[] c in cases) {
				K(KeyCommands.KeyClearC, KeyCommands.KeyUnits16);
				Type((string)c[1]);
				K((KeyCommands)c[0]);
				Assert.True(Math.Abs(X.SIValue - (double)c[2]) < 1e-6, c[0] + " " + c[1] + " gave " + X.SIValue);
			}
			// trigonometry on angles: sin 30 deg, the inverse gives degrees, hyperbolic ones on radians
			K(KeyCommands.KeyClearC); Type("30"); K(KeyCommands.KeyUnits3, KeyCommands.KeySIN);
			// With X in degrees, sin 30 = 0.5; likewise cos 60 = 0.5 and tan 45 = 1 below.
			Assert.Equal(0.5, X.SIValue, 12);
			K(KeyCommands.KeyClearC); Type("60"); K(KeyCommands.KeyUnits3, KeyCommands.KeyCOS);
			Assert.Equal(0.5, X.SIValue, 12);
			K(KeyCommands.KeyClearC); Type("45"); K(KeyCommands.KeyUnits3, KeyCommands.KeyTAN);
			Assert.Equal(1, X.SIValue, 12);
			K(KeyCommands.KeyClearC); Type("1"); K(KeyCommands.KeyUnits7, KeyCommands.KeyTANH);
			Assert.Equal(Math.Tanh(1), X.SIValue, 12);
			K(KeyCommands.KeyClearC, KeyCommands.KeyUnits16); Type("0.5"); K(KeyCommands.KeyACOS);
			Assert.Equal("60.0000 deg", XText);
			K(KeyCommands.KeyClearC, KeyCommands.KeyUnits16); Type("1"); K(KeyCommands.KeyASINH);
			Assert.Equal(Math.Log(1 + Math.Sqrt(2)), X.SIValue, 12);
			// PI replaces X exactly, and RND must give a value in the inclusive range 0 to 1.
			K(KeyCommands.KeyClearC, KeyCommands.KeyUnits16, KeyCommands.KeyPI);
			Assert.Equal(Math.PI, X.SIValue);
			K(KeyCommands.KeyRND);
			Assert.InRange(X.SIValue, 0, 1);
		});
	}

	[Fact]
	public void AngleCommandOnANumberAsksForUnitsAndCancelKeepsX()
	{
		Clear();
		TestApp.Run(() => Type("30"));
		// the box closed without an answer (Esc) cancels
		Assert.Equal("Angle Required|", TestApp.RunAnswering(() => K(KeyCommands.KeySIN)));
		TestApp.Run(() => Assert.Equal("30 DEC", XText));
		// Answer 0 picks the first choice, which converts X to degrees, so sin then gives 0.5.
		Assert.Equal("Angle Required|", TestApp.RunAnswering(() => K(KeyCommands.KeySIN), 0));	// Change X to deg
		TestApp.Run(() => Assert.Equal(0.5, X.SIValue, 12));
	}

	[Fact]
	public void RightClickOnTheDisplayIsNoTapButALeftTapTogglesEditing()
	{
		Clear();
		TestApp.Run(() => {
			// 12 + 3 = leaves X as a finished result that is not editable.
			Type("12"); K(KeyCommands.KeyAdd); Type("3"); K(KeyCommands.KeyEqual);
			// The right button goes first and must not toggle editing, so Editable is still false
			// before the left down/up pair, which then makes X editable.
			foreach (MouseButtons b in new[] { MouseButtons.Right, MouseButtons.Left }) {
				Assert.False(X.Editable);
				MouseEventArgs e = new MouseEventArgs(b, 1, 100, 40, 0);	// on X
				TestApp.Call(App.MainDisplay, "OnMouseDown", e);
				TestApp.Call(App.MainDisplay, "OnMouseUp", e);
			}
			Assert.True(X.Editable);
		});
	}

	[Fact]
	public void StackSwapRollDownAndMenu()
	{
		Clear();
		TestApp.Run(() => {
			// In algebraic mode, 1 + 2 leaves 1 on the stack as Y and 2 in X; swap exchanges them.
			Type("1"); K(KeyCommands.KeyAdd); Type("2"); K(KeyCommands.KeySwapXandY);
			Assert.Equal("1.0000 DEC", XText);
			Assert.Equal("2.0000 DEC", DrawValue.CleanupDisplayText(App.MainDisplay.YValue));
			// Rolling the two-value stack down brings 2 back into X.
			K(KeyCommands.KeyRollStackDown);
			Assert.Equal("2.0000 DEC", XText);
		});
		// A click on the stack region opens cmnuStack; RunWithMenu returns its item texts joined
		// by '|'.
		Assert.Equal("1.0000 DEC|2.0000 DEC|", TestApp.RunWithMenu(() => TestApp.Call(M, "displayMain_CalcDisplayClicked",
			App.MainDisplay, new CalcImageDisplayEventArgs(CalcImageDisplayRegions.Stack, new Rectangle(0, 0, 10, 10))),
			() => (Menu)TestApp.Field(M, "cmnuStack")));
	}

	[Fact]
	public void StackIsSavedAtExitAndReadAtStart()
	{
		Clear();
		TestApp.Run(() => {
			try {
				App.Settings.RPNMode = true;
				K(KeyCommands.KeyClearC, KeyCommands.KeyUnits16);
				// Five plain numbers and then 5.27 ft are each pushed with Enter, giving six stack
				// values.
				foreach (string n in new string[] { "1", "2", "3", "4", "5" }) {
					Type(n); K(KeyCommands.KeyEnter);
				}
				Type("5.27"); K(KeyCommands.KeyUnits5, KeyCommands.KeyEnter);
				// 5.27 ft is 5 ft 3.24 in; in sixteenths, 3.24 in rounds to 52/16, which reduces
				// to 3-1/4 and is shown as 5' 3-1/4".
				TestApp.Call(M, "ToggleFIS");		// X in feet, inches and a fraction
				Assert.Equal(6, App.stackValues.Count);
				TestApp.Call(M, "SaveStack");		// as frmMain_Closing does
				string saved = "";
				foreach (DimensionalValue dv in App.stackValues) saved += DrawValue.CleanupDisplayText(dv) + "|";
				K(KeyCommands.KeyClearC);
				TestApp.Call(M, "ReadStack");		// as frmMain's constructor does
				string read = "";
				foreach (DimensionalValue dv in App.stackValues) read += DrawValue.CleanupDisplayText(dv) + "|";
				// Comparing display text checks that both units and display form survive the round
				// trip, not only the numbers.
				Assert.Equal(saved, read);
				Assert.Equal("5' 3-1/4\"", XText);
			}
			finally {
				App.Settings.RPNMode = false;
			}
		});
	}

	[Fact]
	public void DecimalAndFractionDisplays()
	{
		Clear();
		// Each FIS tap changes X's display form: 5.27 ft becomes feet and inches, 30.5 deg becomes
		// 30.30.0 D.M.S, and 2.5 hr becomes 2:30:0.
		DisplayClick(() => {
			Type("5.27"); K(KeyCommands.KeyUnits5, KeyCommands.KeyEqual);
		}, "5' 3-1/4\"");
		DisplayClick(() => {
			K(KeyCommands.KeyClearC); Type("30.5"); K(KeyCommands.KeyUnits3, KeyCommands.KeyEqual);
		}, "30.30.0 D.M.S");
		DisplayClick(() => {
			K(KeyCommands.KeyClearC); Type("2.5"); Units("Time", "hr"); K(KeyCommands.KeyEqual);
		}, "2:30:0 H:M:S");
	}

	/// <summary>Runs the entry, then taps the display's FIS box and checks X's text.</summary>
	static void DisplayClick(Action entry, string expected)
	{
		TestApp.Run(() => {
			entry();
			TestApp.Call(M, "displayMain_CalcDisplayClicked", App.MainDisplay,
				new CalcImageDisplayEventArgs(CalcImageDisplayRegions.FIS, Rectangle.Empty));
			Assert.Equal(expected, XText);
		});
	}

	[Fact]
	public void DimensionRules()
	{
		TestApp.Start();
		TestApp.Run(() => {
			UnitDefinitionsCollection u = App.UnitDefinitions;
			// Values are given in SI units: 0.9144 m is 3 ft, and 283.15 K and 278.15 K are 10 °C
			// and 5 °C.
			DimensionalValue ft = new DimensionalValue(0.9144, u["ft"], false), lb = new DimensionalValue(1, u["lb"], false);
			// Length and mass have different dimensions, so both Add and Subtract throw.
			Assert.Throws<InvalidOperationException>(() => DimensionalMath.Add(ft, lb));
			Assert.Throws<InvalidOperationException>(() => DimensionalMath.Subtract(lb, ft));
			DimensionalValue c10 = new DimensionalValue(283.15, u["°C"], false), c5 = new DimensionalValue(278.15, u["°C"], false);
			// The results read in °C are 10 + 5 = 15 and 10 − 5 = 5.
			Assert.Equal(15, DimensionalMath.Add(c10, c5).CurrentValue, 9);
			Assert.Equal(5, DimensionalMath.Subtract(c10, c5).CurrentValue, 9);
			DimensionalValue area = DimensionalMath.Multiply(ft, ft);
			Assert.Equal("Area", area.UnitDefinition.QuantityType.Name);
			Assert.Equal("Length", DimensionalMath.SquareRoot(area).UnitDefinition.QuantityType.Name);
			Assert.Equal("Length", DimensionalMath.Divide(area, ft).UnitDefinition.QuantityType.Name);
			// ft ÷ ft cancels every dimension, leaving a Number.
			Assert.Equal("Number", DimensionalMath.Divide(ft, ft).UnitDefinition.QuantityType.Name);
			// Inverting ft turns the exponent at index 1 into -1.
			Assert.Equal(-1f, DimensionalMath.Inverse(ft).Dimensions[1]);
		});
	}

	[Fact]
	public void FormatsAndParsingOfEntries()
	{
		TestApp.Start();
		TestApp.Run(() => {
			// den is passed by ref and can be changed by these calls; the last assert reads its
			// final value.
			int den = 16;
			Assert.Equal("5.3.1.4", MathSpecial.ConvertDoubleToDisplayString(5.27, "ft", "Length", false, false, ref den));
			Assert.Equal("-5.3.1.4", MathSpecial.ConvertDoubleToDisplayString(-5.27, "ft", "Length", false, false, ref den));
			// 5.999 ft is 5 ft 11.988 in; 0.988 in rounds to 16/16, which carries up to 6 ft 0 in
			// with a zero numerator.
			Assert.Equal("6.0.0.16", MathSpecial.ConvertDoubleToDisplayString(5.999, "ft", "Length", false, false, ref den));
			Assert.Equal("30.15.30", MathSpecial.ConvertDoubleToDisplayString(30 + 15.5 / 60, "deg", "Angle", false, false, ref den));
			// 30.99999 deg is 30° 59' 59.964"; the seconds round to 60 and carry all the way up to
			// 31.0.0.
			Assert.Equal("31.0.0", MathSpecial.ConvertDoubleToDisplayString(30.99999, "deg", "Angle", false, false, ref den));
			Assert.Equal("2.30.0", MathSpecial.ConvertDoubleToDisplayString(2.5, "hr", "Time", false, false, ref den));
			Assert.Equal("FF", MathSpecial.ConvertDoubleToDisplayString(255, "HEX", "Number", true, false, ref den));
			// Parsing reverses the format: 5.3.4 is 5 ft 3 in 4/16 = 5 + 3.25/12 ft.
			Assert.Equal(5 + 3.25 / 12, MathSpecial.ConvertDisplayStringToDouble("5.3.4", "ft", false, ref den, false), 12);
			// "5B3" parses as 5 ft 11 3/16 in, matching the 16-key entry tested above.
			Assert.Equal(5 + (11 + 3 / 16d) / 12, MathSpecial.ConvertDisplayStringToDouble("5B3", "ft", false, ref den, true), 12);
			Assert.Equal(30.5, MathSpecial.ConvertDisplayStringToDouble("30.30", "deg", false, ref den, true), 12);
			// X marks the exponent: -12.5 × 10^-3 = -0.0125.
			Assert.Equal(-0.0125, MathSpecial.ConvertDisplayStringToDouble("-12.5X-3", "DEC", true, ref den, true), 12);
			Assert.Equal(255, MathSpecial.ConvertDisplayStringToDouble("FF", "HEX", true, ref den, true));
			// 3.1.2 in is 3 1/2 in = 3.5, and the typed denominator 2 is written back into den.
			Assert.Equal(3.5, MathSpecial.ConvertDisplayStringToDouble("3.1.2", "in", false, ref den, true), 12);
			Assert.Equal(2, den);	// a denominator typed during entry becomes the value's own
		});
	}
}
