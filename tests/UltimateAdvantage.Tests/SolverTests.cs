/*
 * Exercises the Solver tab's geometry and building solvers. Numbers are keyed through the main
 * form's key commands, field buttons and the tab's keypad are tapped, and each field is read back
 * from the solver's list in a chosen unit. Open turns off RPN mode and clear confirmations and
 * hides any panel dialog. It then picks the solver through the SolverSet menu handler and clears
 * it, so each test starts from empty fields. Key, Tap, Try and Put build on one another to enter a
 * value. V and Eq read a field by its index in the list, and Eq compares to three decimal places.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using FenveVo;
using FenveVo.Controls;
using FenveVo.Enums;
using FenveVo.Forms;
using FenveVo.Solvers;
using Xunit;

/// <summary>The geometry and building solvers of the Solver tab, driven as a user does: a value keyed into X,
/// a tap on a field's button, the keys above the list.</summary>
public class SolverTests
{
	/// <summary>
	/// Each constant names the unit button whose unit the asserts read back; a 3 keyed with Ft
	/// reads back as 3 in "ft".
	/// </summary>
	const KeyCommands In = KeyCommands.KeyUnits1, Ft2 = KeyCommands.KeyUnits2, Deg = KeyCommands.KeyUnits3, Ft = KeyCommands.KeyUnits5,
		Ft3 = KeyCommands.KeyUnits6, Meter = KeyCommands.KeyUnits13, Meter3 = KeyCommands.KeyUnits14, Num = KeyCommands.KeyUnits16;

	static frmMain Main { get { return TestApp.Main; } }
	/// <summary>
	/// Set and S are read from the fields on each use, because the Shift test sets solverControl to
	/// null and the selected solver changes with Open.
	/// </summary>
	static SolverSet Set { get { return (SolverSet)TestApp.Field(Main, "solverControl"); } }
	static SolverBaseControl S { get { return Set.SelectedSolver; } }
	static DimensionalValueListBox List { get { return (DimensionalValueListBox)TestApp.Field(S, "lstData"); } }

	/// <summary>
	/// K sends one key command to the main form, with both extra arguments 0.
	/// </summary>
	static void K(KeyCommands kc) { TestApp.Call(Main, "ProcessKeyCommand", kc, 0, 0); }

	/// <summary>Opens the Solver tab, picks the solver in its drop-down and clears it.</summary>
	static void Open(Solvers type)
	{
		TestApp.Start();
		TestApp.Run(() => {
			// RPN mode off keeps a keyed number in X, and ConfirmClears off lets Clear act without
			// asking.
			App.Settings.RPNMode = false;
			App.Settings.ConfirmClears = false;
			TestApp.Call(Main, "HidePanelDialog");
			object tabs = TestApp.Field(Main, "tabs");
			tabs.GetType().GetProperty("SelectedTab").SetValue(tabs, MainTabTypes.Solver);
			// The menu item carries the solver's display name and its index in SolverTypes.
			Set.HandleMenuItem_Click(new CalcMenuItem(Names.GetName(type), Array.IndexOf(Set.SolverTypes, type)), EventArgs.Empty);
			S.Clear();
		});
	}

	static void Key(string number, KeyCommands unit)
	{
		// ClearC first empties X. Each digit is sent as an offset from Key0, so '7' is Key0 + 7,
		// and the unit key goes last to give X its unit.
		K(KeyCommands.KeyClearC);
		foreach (char c in number.TrimStart('-'))
			K(c == '.' ? KeyCommands.KeyDecimal : KeyCommands.Key0 + (c - '0'));
		if (number.StartsWith("-"))
			K(KeyCommands.KeyToggleSign);
		K(unit);
	}

	/// <summary>
	/// Presses a field's button on the solver's keyPad by its index.
	/// </summary>
	static void Tap(int field) { TestApp.Call(TestApp.Field(S, "keyPad"), "OnItemPressed", new ListImagePadEventArgs(field)); }

	/// <summary>Keys a number into X (a leading '-': ± after the digits) with a unit button and taps the field's button;
	/// returns the text of the box that shows, or null.</summary>
	static string Try(int field, string number, KeyCommands unit)
	{
		return TestApp.RunExpectingBox(() => { Key(number, unit); Tap(field); });
	}

	static void Put(int field, string number, KeyCommands unit) { Assert.Null(Try(field, number, unit)); }

	/// <summary>What the solver's list shows in a field, in the given units (NaN when blank).</summary>
	static double V(int field, string unit)
	{
		return TestApp.Run(() => {
			DimensionalValue dv = (DimensionalValue)List.Items[field];
			// A blank field has no UnitDefinition and reads as NaN. Otherwise SIValue is divided
			// by the unit's factor, so an SIValue twice the ft factor reads 2.
			return dv.UnitDefinition == null ? double.NaN : dv.SIValue / App.UnitDefinitions[unit].Factor;
		});
	}

	/// <summary>
	/// Three decimal places means 12.566 matches 4π ≈ 12.5664.
	/// </summary>
	static void Eq(double expected, int field, string unit) { Assert.Equal(expected, V(field, unit), 3); }

	/// <summary>A key of the Solver tab's keypad (Fix, Recall, Convert, Diagram, Clear).</summary>
	static void Press(KeyCommands kc) { TestApp.Call(TestApp.Field(Main, "solverKeypad"), "OnKeypressed", new ImageKeypadEventArgs(kc, 0, 0)); }

	/// <summary>
	/// Select sets the list index and calls FieldValue_Click, so Fix, Recall, Convert and Clear act
	/// on that field.
	/// </summary>
	static void Select(int field) { TestApp.Run(() => { List.SelectedIndex = field; TestApp.Call(S, "FieldValue_Click", List, EventArgs.Empty); }); }

	[Fact]
	public void ShiftMAndShiftRBeforeTheSolverTabWasOpenedSetAndRecallAField()
	{
		TestApp.Start();
		TestApp.Run(() => {
			// as at a start where the Solver tab was never opened
			TestApp.Call(Main, "HidePanelDialog");
			// The solver control and its keypad are removed and the field nulled, so the shifted
			// key below has to build them again.
			if (Set != null) {
				Main.Controls.Remove(Set);
				Main.Controls.Remove((Control)TestApp.Field(Main, "solverKeypad"));
				typeof(frmMain).GetField("solverControl", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Main, null);
			}
			App.Settings.RPNMode = false;
			Key("3", Ft);
			// With the second argument true the key is taken as shifted. The asserts require it to
			// show the solver as a popup in the dialog panel, with the solver keypad hidden.
			TestApp.Call(Main, "ProcessKey", 77, true);
			Assert.True((bool)TestApp.Field(Main, "popupVisible"));
			Assert.Same(TestApp.Field(Main, "dialogPanel"), Set.Parent);
			Assert.False(((Control)TestApp.Field(Main, "solverKeypad")).Visible);
		});
		// Tapping field 0 stores the 3 ft from X in that field and closes the popup.
		Tap0();
		Eq(3, 0, "ft");
		TestApp.Run(() => {
			Assert.False((bool)TestApp.Field(Main, "popupVisible"));
			Key("7", Ft);
			// After 7 ft is keyed, the second shifted key and a tap on field 0 must put the
			// field's 3 ft back into X in place of the 7.
			TestApp.Call(Main, "ProcessKey", 82, true);
		});
		Tap0();
		Assert.Equal(3, App.MainDisplay.XValue.SIValue / App.UnitDefinitions["ft"].Factor, 6);
	}

	/// <summary>
	/// Taps field 0 and asserts that no box appeared.
	/// </summary>
	static void Tap0() { Assert.Null(TestApp.RunExpectingBox(() => Tap(0))); }

	[Fact]
	public void CircleFromItsRadiusFromChordAndAngleAndFromMiddleOrdinateAndSegment()
	{
		Open(Solvers.Circle);
		// A radius of 2 ft gives diameter 4, circumference 4π ≈ 12.566 and area 4π ≈ 12.566 ft².
		Put(0, "2", Ft);
		Eq(4, 1, "ft");
		Eq(12.566, 2, "ft");
		Eq(12.566, 3, "ft^2^");
		Press(KeyCommands.KeyClear);
		// Chord 2 at 60° forms an equilateral triangle with the centre. That gives radius 2, arc
		// 2π/3 ≈ 2.094 and middle ordinate 2 − √3 ≈ 0.268.
		Put(4, "2", Ft);
		Put(5, "60", Deg);
		Eq(2, 0, "ft");
		Eq(2.094, 6, "ft");
		Eq(0.268, 7, "ft");
		Press(KeyCommands.KeyClear);
		// Middle ordinate 0.267949 and segment area 2(π/3 − sin 60°) ≈ 0.362344 give back radius 2
		// and 60°.
		Put(7, ".267949", Ft);
		Put(10, ".362344", Ft2);
		Eq(2, 0, "ft");
		Eq(60, 5, "deg");
		// an arc length and a middle ordinate that fit, in either order
		Press(KeyCommands.KeyClear);
		Put(6, "2.094395", Ft);
		Put(7, ".267949", Ft);
		Eq(2, 0, "ft");
		Press(KeyCommands.KeyClear);
		Put(7, ".267949", Ft);
		Put(6, "2.094395", Ft);
		Eq(2, 0, "ft");
	}

	[Fact]
	public void ConeFromRadiusAndHeightAndFromSideAndVolume()
	{
		Open(Solvers.Cone);
		// Radius 3 and height 4 give side 5 and angle atan(3/4) ≈ 36.870°. They also give volume
		// 12π ≈ 37.699, lateral area 15π ≈ 47.124 and base 9π ≈ 28.274.
		Put(0, "3", Ft);
		Put(2, "4", Ft);
		Eq(5, 3, "ft");
		Eq(36.870, 4, "deg");
		Eq(37.699, 5, "ft^3^");
		Eq(47.124, 6, "ft^2^");
		Eq(28.274, 7, "ft^2^");
		// side and volume: the cone's angle is found below the largest cone of that side
		Press(KeyCommands.KeyClear);
		Put(3, "5", Ft);
		Put(5, "37.69911", Ft3);
		Eq(3, 0, "ft");
		Eq(4, 2, "ft");
		Assert.Equal("'Angle with Vertical' must be  less than 90 degrees.", Try(4, "120", Deg));
	}

	[Fact]
	public void CubeFromItsSideAndFromItsVolume()
	{
		Open(Solvers.Cube);
		// Side 3 in gives volume 27, diagonal 3√3 ≈ 5.196 and surface 6·9 = 54. A volume of 8 ft³
		// then gives side 2 ft.
		Put(0, "3", In);
		Eq(27, 2, "in^3^");
		Eq(5.196, 1, "in");
		Eq(54, 3, "in^2^");
		Put(2, "8", Ft3);
		Eq(2, 0, "ft");
	}

	[Fact]
	public void CylinderFromRadiusAndHeightAndFromVolumeAndArea()
	{
		Open(Solvers.Cylinder);
		// Radius 1 and height 2 give volume 2π ≈ 6.283, field 4 as 2πrh = 4π ≈ 12.566 and base π ≈
		// 3.142. Volume and field 4 alone then give radius 1 and height 2 back.
		Put(0, "1", Ft);
		Put(2, "2", Ft);
		Eq(6.283, 3, "ft^3^");
		Eq(12.566, 4, "ft^2^");
		Eq(3.142, 5, "ft^2^");
		Press(KeyCommands.KeyClear);
		Put(3, "6.283185", Ft3);
		Put(4, "12.56637", Ft2);
		Eq(1, 0, "ft");
		Eq(2, 2, "ft");
	}

	[Fact]
	public void RightTriangleFromRunAndRiseFromSlopeAndAngleAndFromRunAndArea()
	{
		Open(Solvers.TriangleRight);
		// Run 3 and rise 4 give slope 5, angles 36.870° and 53.130°, and tangent 4/3 ≈ 1.333.
		// Field 6 reads 16 in, equal to 4/3 ft, and the area is 3·4/2 = 6.
		Put(0, "3", Ft);
		Put(1, "4", Ft);
		Eq(5, 2, "ft");
		Eq(36.870, 3, "deg");
		Eq(53.130, 4, "deg");
		Eq(1.333, 5, "DEC");
		Eq(16, 6, "in");
		Eq(6, 7, "ft^2^");
		Press(KeyCommands.KeyClear);
		Put(2, "5", Ft);
		Put(4, "53.130102", Deg);
		Eq(3, 0, "ft");
		Eq(4, 1, "ft");
		Press(KeyCommands.KeyClear);
		Put(0, "3", Ft);
		Put(7, "6", Ft2);
		Eq(4, 1, "ft");
		// a tangent of a steep slope
		Press(KeyCommands.KeyClear);
		// Tangent 2 with run 3 gives rise 6.
		Put(5, "2", Num);
		Put(0, "3", Ft);
		Eq(6, 1, "ft");
		// a run or a slope length re-entered is checked against the other
		Press(KeyCommands.KeyClear);
		Put(2, "5", Ft);
		Put(0, "3", Ft);
		// With slope 5 and run 3, a run of 6 is refused. After slope 5 is set again, a slope of 2
		// against run 3 is refused too, and the rise stays 4.
		Assert.Equal("'Run' must be  less than the specified value of 'Slope Length'.", Try(0, "6", Ft));
		Put(2, "5", Ft);
		Assert.Equal("'Slope Length' must be  greater than the specified value of 'Run'.", Try(2, "2", Ft));
		Eq(4, 1, "ft");
	}

	[Fact]
	public void ObliqueTriangleFromThreeSidesTwoSidesAndTheirAngleAndASideAndTwoAngles()
	{
		Open(Solvers.TriangleOblique);
		// Sides 3, 4 and 5 give angles 36.870°, 53.130° and 90° and area 6. Sides 3 and 4 at 90°
		// give 5. Side 2 with angles 30° and 60° gives sides 1 and √3 ≈ 1.732.
		Put(0, "3", Ft);
		Put(1, "4", Ft);
		Put(2, "5", Ft);
		Eq(36.870, 3, "deg");
		Eq(53.130, 4, "deg");
		Eq(90, 5, "deg");
		Eq(6, 6, "ft^2^");
		Press(KeyCommands.KeyClear);
		Put(0, "3", Ft);
		Put(1, "4", Ft);
		Put(5, "90", Deg);
		Eq(5, 2, "ft");
		Press(KeyCommands.KeyClear);
		Put(2, "2", Ft);
		Put(3, "30", Deg);
		Put(4, "60", Deg);
		Eq(1, 0, "ft");
		Eq(1.732, 1, "ft");
	}

	[Fact]
	public void RectangularBoxFromItsSidesAndFromDiagonalVolumeAndArea()
	{
		Open(Solvers.RectangularBox);
		// A 2×3×4 box gives diagonal √29 ≈ 5.385, volume 24 and surface 2(6 + 8 + 12) = 52.
		Put(0, "2", Ft);
		Put(1, "3", Ft);
		Put(2, "4", Ft);
		Eq(5.385, 3, "ft");
		Eq(24, 4, "ft^3^");
		Eq(52, 5, "ft^2^");
		Press(KeyCommands.KeyClear);
		Put(0, "2", Ft);
		Put(1, "3", Ft);
		Put(4, "24", Ft3);
		Eq(4, 2, "ft");
		Press(KeyCommands.KeyClear);
		Put(3, "5.385165", Ft);
		Put(4, "24", Ft3);
		Put(5, "52", Ft2);
		// From diagonal, volume and area the sides may come back in any order, so they are sorted
		// and rounded to three places before comparing.
		double[] sides = { V(0, "ft"), V(1, "ft"), V(2, "ft") };
		Array.Sort(sides);
		Assert.Equal(new[] { 2.0, 3.0, 4.0 }, Array.ConvertAll(sides, x => Math.Round(x, 3)));
	}

	[Fact]
	public void SphereFromItsRadiusAndFromItsVolume()
	{
		Open(Solvers.Sphere);
		// A radius of 1 m gives volume 4π/3 ≈ 4.18879, surface 4π ≈ 12.566 and diameter 2. A
		// volume of 32π/3 ≈ 33.51032 gives radius 2.
		Put(0, "1", Meter);
		Eq(4.18879, 2, "m^3^");
		Eq(12.566, 3, "m^2^");
		Eq(2, 1, "m");
		Put(2, "33.51032", Meter3);
		Eq(2, 0, "m");
	}

	[Fact]
	public void RaftersFromPitchAndRunWithHipOverhangAndJacks()
	{
		Open(Solvers.Rafters);
		// A rise of 6 in per foot over a 12 ft run gives pitch atan(0.5) ≈ 26.565°, a total rise
		// of 6 ft and a rafter of √180 ≈ 13.416 ft. A 45° angle then gives 12√2 ≈ 16.971 and
		// √(16.971² + 6²) = 18.
		Put(0, "6", In);
		Put(3, "12", Ft);
		Eq(26.565, 1, "deg");
		Eq(6, 4, "ft");
		Eq(13.416, 5, "ft");
		Put(12, "45", Deg);
		Eq(16.971, 16, "ft");
		Eq(18, 17, "ft");
		// jacks: a space or a position tapped in the jack's own rows
		Put(21, "2", Num);
		Put(23, "2", Ft);
		Put(28, "8", Ft);
		Eq(2, 24, "ft");
		Eq(11.180, 25, "ft");
		Eq(6, 27, "ft");
		Eq(4.472, 29, "ft");
		Eq(6, 4, "ft");
		// A 1 ft overhang adds √1.25 ≈ 1.118 along the slope, so field 11 reads 13.416 + 1.118 =
		// 14.534.
		Put(6, "1", Ft);
		Eq(1.118, 8, "ft");
		Eq(14.534, 11, "ft");
		Eq(1.5, 18, "ft");
		// a clear forgets the overhang; a new number of jacks keeps their spaces unless the user resets them
		Press(KeyCommands.KeyClear);
		Put(5, "13", Ft);
		Put(3, "12", Ft);
		Put(12, "45", Deg);
		Assert.True(double.IsNaN(V(18, "ft")));
		Put(20, "2", Ft);
		Put(21, "2", Num);
		Eq(0, 23, "ft");
		Put(28, "8", Ft);
		// Changing the jack count while jacks exist asks to reset their spacing; fields 23 and 28
		// must keep 0 and 8.
		Assert.Equal("Do you want to reset the spacing for existing jacks?", Try(21, "3", Num));
		Eq(0, 23, "ft");
		Eq(8, 28, "ft");
		// the run is kept below the rafter length given before it
		Assert.Equal("'Building Run' must be  less than the specified value of 'Rafter Length'.", Try(3, "14", Ft));
	}

	[Fact]
	public void StairsFromFloorToFloorMaximumRiserAndTread()
	{
		Open(Solvers.Stairs);
		// A floor-to-floor height of 108 in with a 7.75 in maximum riser needs 14 risers, since
		// 108/7.75 ≈ 13.94 is rounded up. Each riser is then 108/14 ≈ 7.714. There are 13 treads,
		// so 13 × 10 = 130 in of run, and field 4 reads 108 − 7.714 = 100.286.
		Put(0, "108", In);
		Put(1, "7.75", In);
		Put(2, "10", In);
		Eq(14, 13, "DEC");
		Eq(13, 14, "DEC");
		Eq(7.714, 3, "in");
		Eq(100.286, 4, "in");
		Eq(130, 6, "in");
		Eq(12.630, 7, "in");
		Eq(164.187, 8, "in");
		Eq(37.648, 10, "deg");
		Eq(9.257, 12, "in");
		// a floor to floor that the maximum riser divides evenly
		Put(1, "7.2", In);
		// 108/7.2 is exactly 15.
		Eq(15, 13, "DEC");
		Eq(7.2, 3, "in");
	}

	[Fact]
	public void CircleSegmentedRiseAndFallPlaceTheirMembers()
	{
		foreach (Solvers type in new[] { Solvers.CircleRise, Solvers.CircleFall }) {
			bool rise = type == Solvers.CircleRise;
			Open(type);
			// Radius 5 with half chord 4 gives √(25 − 16) = 3 in field 2 and 5 − 3 = 2 in field 1.
			// The Rise and Fall solvers expect mirrored member values, such as 1 and 1.899 trading
			// places between fields 9 and 17.
			Put(0, "5", Ft);
			Put(3, "4", Ft);
			Eq(2, 1, "ft");
			Eq(3, 2, "ft");
			Put(4, "1", Ft);
			Put(5, "3", Num);
			Eq(2, 12, "ft");
			Eq(rise ? 1 : 1.899, 9, "ft");
			Eq(1.583, 13, "ft");
			Eq(rise ? 1.899 : 1, 17, "ft");
			// a member's height gives its position
			Put(13, "1.5", Ft);
			Eq(rise ? 1.821 : 2.179, 12, "ft");
			Eq(rise ? 0.821 : 1.179, 11, "ft");
			Eq(rise ? 2.821 : 3.179, 16, "ft");
			Put(1, "2", Ft);
			Put(2, "3", Ft);
			Eq(5, 0, "ft");
			Eq(4, 3, "ft");
			// a new number of members keeps their own values unless the user resets their spacing
			Assert.Equal("Do you want to reset the spacing for existing members?", Try(5, "4", Num));
			Eq(rise ? 1.821 : 2.179, 12, "ft");
			// a half chord beyond the radius given before it; members without a spacing are not placed
			Press(KeyCommands.KeyClear);
			Put(0, "5", Ft);
			Put(3, "4", Ft);
			// A half chord of 6 is beyond the radius of 5 and is refused.
			Assert.StartsWith("The specified value for 'Half Cord' is incompatible", Try(3, "6", Ft));
			Put(5, "2", Num);
			Assert.True(double.IsNaN(V(8, "ft")));
		}
	}

	[Fact]
	public void TriangleSegmentedRiseAndFallPlaceTheirMembers()
	{
		foreach (Solvers type in new[] { Solvers.TriangleRise, Solvers.TriangleFall }) {
			bool rise = type == Solvers.TriangleRise;
			Open(type);
			// A run of 12 with a rise of 4 gives slope √160 ≈ 12.649 and angle atan(4/12) ≈
			// 18.435°.
			Put(0, "12", Ft);
			Put(1, "4", Ft);
			Eq(12.649, 2, "ft");
			Eq(18.435, 4, "deg");
			Put(7, "3", Ft);
			Put(8, "3", Num);
			Eq(6, 15, "ft");
			Eq(rise ? 1 : 3, 12, "ft");
			Eq(rise ? 3 : 1, 20, "ft");
			Put(16, "1", Ft);
			Eq(rise ? 3 : 9, 15, "ft");
			Eq(rise ? 6 : 12, 19, "ft");
			// the tangent takes the place of the angle given before it
			Put(4, "30", Deg);
			Put(5, ".5", Num);
			Eq(26.565, 4, "deg");
			// Rise 4 over tangent 0.5 gives a run of 8.
			Eq(8, 0, "ft");
			// a run is kept below the slope length given before it; members without a spacing are not placed
			Press(KeyCommands.KeyClear);
			Put(2, "5", Ft);
			Put(0, "3", Ft);
			Assert.Equal("'Run' must be  less than the specified value of 'Slope Length'.", Try(0, "6", Ft));
			Eq(4, 1, "ft");
			Put(8, "2", Num);
			Assert.True(double.IsNaN(V(11, "ft")));
		}
	}

	[Fact]
	public void FixKeepsAFieldWhenAnotherIsSetAndAnEmptyFieldIsNotFixed()
	{
		Open(Solvers.TriangleRight);
		Put(0, "3", Ft);
		Put(1, "4", Ft);
		Select(0);
		Press(KeyCommands.KeySolverFieldFIX);
		Put(2, "10", Ft);
		// With run 3 fixed, a slope of 10 keeps the run and solves the rise as √(100 − 9) ≈ 9.539.
		Eq(3, 0, "ft");
		Eq(9.539, 1, "ft");
		TestApp.Run(() => Assert.Same(S.Fields[0], S.FixField));
		Press(KeyCommands.KeyClear);
		Select(0);
		Press(KeyCommands.KeySolverFieldFIX);
		// Field 0 is empty after Clear, so Fix leaves FixField null. A rise of 4 alone then solves
		// nothing, and field 2 stays blank.
		TestApp.Run(() => Assert.Null(S.FixField));
		Put(1, "4", Ft);
		Assert.True(double.IsNaN(V(2, "ft")));
	}

	[Fact]
	public void RecallConvertAndClearActOnTheSelectedField()
	{
		Open(Solvers.Cube);
		Put(0, "3", In);
		Select(2);
		Press(KeyCommands.KeyRecall);
		// Recall puts the selected volume, 27 in³, into X.
		Assert.Equal(27, App.MainDisplay.XValue.SIValue / App.UnitDefinitions["in^3^"].Factor, 6);
		TestApp.Run(() => {
			// Convert opens the units panel. Choosing in³ and hiding the panel changes the field's
			// unit while keeping 27.
			Press(KeyCommands.KeyConvertUnits);
			Assert.Equal(PanelDialogType.ConvertUnits, TestApp.Field(Main, "dialogType"));
			SuperscriptListBox units = (SuperscriptListBox)TestApp.Field(Main, "unitsListBox");
			units.SelectedIndex = units.Items.IndexOf("in^3^");
			TestApp.Call(Main, "HidePanelDialog");
			Assert.Equal("in^3^", ((DimensionalValue)List.Items[2]).UnitDefinition.Symbol);
			Assert.Equal(27, ((DimensionalValue)List.Items[2]).CurrentValue, 6);
		});
		Press(KeyCommands.KeyClear);
		// Clear empties all four cube fields.
		for (int i = 0; i < 4; i++)
			Assert.True(double.IsNaN(V(i, "in")));
	}

	[Fact]
	public void DiagramShowsTheSolversPictures()
	{
		Open(Solvers.Rafters);
		TestApp.RunWithForm<frmSchematic>(() => Press(KeyCommands.KeyDiagram), f => {
			string[] files = (string[])TestApp.Field(f, "fileNames");
			// The schematic lists three Rafters pictures, and each one must load as a .gif from
			// App.Images.
			Assert.Equal(new[] { "Rafters1", "Rafters2", "Rafters3" }, files);
			foreach (string file in files)
				Assert.NotNull(App.Images.GetImage(file + ".gif"));
		});
	}

	[Fact]
	public void ANegativeLengthIsRefusedWithItsMessage()
	{
		foreach (Solvers type in new[] { Solvers.Sphere, Solvers.CircleRise }) {
			Open(type);
			// A radius of −2 ft is refused and the field stays blank, for both solvers.
			Assert.Equal("'Radius' must be  greater than 0.", Try(0, "-2", Ft));
			Assert.True(double.IsNaN(V(0, "ft")));
		}
	}

	[Fact]
	public void EachSolversFieldsAreSavedInItsFileAndReadBack()
	{
		Open(Solvers.RectangularBox);
		Put(0, "2", Ft);
		Put(1, "3", Ft);
		Put(2, "4", Ft);
		Open(Solvers.TriangleRise);
		Put(0, "12", Ft);
		Put(1, "4", Ft);
		Put(8, "2", Num);
		// SaveSolvers must write one file per solver, named by its bare name with .txt in the
		// settings folder. Each solver is then cleared and read back from its file.
		TestApp.Call(Main, "SaveSolvers");
		foreach (Solvers type in new[] { Solvers.RectangularBox, Solvers.TriangleRise }) {
			TestApp.Run(() => Set.ShowSolver(type));
			Assert.True(System.IO.File.Exists(App.ApplicationSettingsPath + "\\" + Names.GetBareName(type) + ".txt"));
			TestApp.Run(() => { S.Clear(); S.ReadValues(); });
		}
		TestApp.Run(() => Set.ShowSolver(Solvers.RectangularBox));
		Eq(24, 4, "ft^3^");
		TestApp.Run(() => Set.ShowSolver(Solvers.TriangleRise));
		Eq(12.649, 2, "ft");
		// With 2 members the Triangle Rise list holds 9 + 2·4 = 17 rows.
		TestApp.Run(() => Assert.Equal(9 + 2 * 4, List.Items.Count));
	}
}
