using System;
using System.Collections.Generic;

namespace FenveVo.Enums
{
	#region Enumeration Definitions

	/// <summary>
	/// Used as index into MiniTabs.
	/// </summary>
	public enum CalcMiniTabIndexes
	{
		/// <summary>
		/// Values 0 to 3 serve as indices, so the declaration order must match the MiniTabs order.
		/// </summary>
		Units,
		Math,
		Math2,
		Minikeypad
	}
	/// <summary>
	/// Keypad indices.
	/// </summary>
	public enum KeypadIndex
	{
		/// <summary>
		/// Keypad_BasicMath1
		/// </summary>
		Math1 = 1,
		/// <summary>
		/// Keypad_BasicMath2
		/// </summary>
		Math2 = 2,
		/// <summary>
		/// Values are explicit and start at 1, so 0 is not a named keypad and default(KeypadIndex)
		/// matches no member.
		/// </summary>
		Solver = 3,
		Memory = 4,
		Tape = 5,
		TabsOptionsHelp = 6,
		PopupDialog = 7,
		/// <summary>
		/// Statistics keypad
		/// </summary>
		Statistics = 8,
		CountdownTimer = 9,
		Stopwatch = 10,
		Timers = 11,
		References = 12,
		Estimator = 13,
		/// <summary>
		/// Keypad_MainKeypadwithTabs
		/// </summary>
		MainKeypadWithTabs = 14,
		/// <summary>
		/// Keypad_Minikeypad_Units
		/// </summary>
		MiniUnits = 15,
		/// <summary>
		/// Keypad_Minikeypad_Math
		/// </summary>
		MiniMath = 16,
		/// <summary>
		/// Keypad_Minikeypad
		/// </summary>
		TabMini = 17,
		/// <summary>
		/// Keypad_Financial
		/// </summary>
		Financial= 18
	}

	/// <summary>
	/// Solver sets.
	/// </summary>
	public enum SolverSetTypes
	{
		Solvers,
		Financial,
		Estimator,
	}

	/// <summary>
	/// Registration status of application.
	/// </summary>
	public enum RegistrationType
	{
		/// <summary>
		/// No serial number stored on device.
		/// </summary>
		Demo,
		/// <summary>
		/// Serial number stored on device.
		/// </summary>
		Registered,
	}

	/// <summary>
	/// Dimensions for different unit types.  For future versions.
	/// </summary>
	public enum Dimensions
	{
		/// <summary>
		/// Kilograms, pounds
		/// </summary>
		Mass,
		/// <summary>
		/// Metres, feet
		/// </summary>
		Length,
		/// <summary>
		/// Celsius, Fahrenheit, Kelvin, Rankine
		/// </summary>
		Temperature,
		/// <summary>
		/// Moles, pound moles
		/// </summary>
		SubstanceAmount,
		/// <summary>
		/// Amperes
		/// </summary>
		ElectricCurrent,
		/// <summary>
		/// Candela
		/// </summary>
		LuminousIntensity,
		/// <summary>
		/// Radians, degrees
		/// </summary>
		PlaneAngle,
		/// <summary>
		/// Steredians
		/// </summary>
		SolidAngle,
		/// <summary>
		/// Seconds
		/// </summary>
		Time,
		/// <summary>
		/// US Dollars, Canadian Dollars, Euros, Yen, etc.
		/// </summary>
		Currency
	}

	/// <summary>
	/// Unit systems for system units.
	/// </summary>
	public enum UnitSystems
	{
		SI,
		English
	}

	/// <summary>
	/// Selection method for precision.
	/// </summary>
	public enum DisplayPrecisionMethods
	{
		DecimalPlaces,
		SignificantFigures
	}

	/// <summary>
	/// Button types in list button.
	/// </summary>
	public enum ListButtonType
	{
		Solver,
		Member,
		Memory,
		Financial,
		Settings
	}

	/// <summary>
	/// Main tab types.
	/// </summary>
	public enum MainTabTypes
	{
		Keypad,
		Solver,
		Tape,
		Memory,
		Statistics,
		Timers,
		Reference,
		Estimator,
		Financial
	}

	/// <summary>
	/// Contents aligment for items.
	/// </summary>
	public enum ContentAlignment
	{
		/// <summary>
		/// Shares its name and member names with System.Drawing.ContentAlignment. A file that
		/// imports both namespaces must qualify the name.
		/// </summary>
		BottomCenter,
		BottomLeft,
		BottomRight,
		MiddleCenter,
		MiddleLeft,
		MiddleRight,
		TopCenter,
		TopLeft,
		TopRight
	}

	/// <summary>
	/// Areas of display to paint.
	/// </summary>
	public enum CalcImageDisplayRegions
	{
		/// <summary>
		/// Blank
		/// </summary>
		None,
		/// <summary>
		/// First image solver.
		/// </summary>
		FIS,
		/// <summary>
		/// Main decimal display.
		/// </summary>
		DEC,
		/// <summary>
		/// Display of Y value.
		/// </summary>
		YValue,
		/// <summary>
		/// Display of X value.
		/// </summary>
		XValue,
		/// <summary>
		/// Y, X, and shift indicators.
		/// </summary>
		Stack,
		/// <summary>
		/// Display of unit type.
		/// </summary>
		UnitType,
		/// <summary>
		/// Convert symbol for units.
		/// </summary>
		ConvertUnits
	}

	/// <summary>
	/// Unit convert types.
	/// </summary>
	public enum UnitConvertTypes
	{
		MainDisplay,
		MainDisplayPopup,
		Label,
		Solver,
		Estimator,
		Financial,
		Statistics,
		Timers,
		Tape,
		Memory
	}

	/// <summary>
	/// Element groups used for periodic table.
	/// </summary>
	public enum ElementGroups
	{
		/// <summary>
		/// The first three values name whole-table views, not the group of an element. No entry in
		/// Elements.Items uses them.
		/// </summary>
		PeriodicTable,
		AllAlpha,
		AllNumeric,
		AlkaliMetals,
		AlkalineEarthMetals,
		TransitionMetals,
		LanthanideSeries,
		ActinideSeries,
		OtherMetals,
		Nonmetals,
		NobleGases,
		Other
	}

	public enum ElementStates
	{
		Solid,
		Liquid,
		Gas
	}

	public enum PanelDialogType
	{
		SolverFields,
		Memory,
		SelectUnits,
		ConvertUnits
	}

	/// <summary>
	/// Definitions for tabs.
	/// </summary>
	public enum TabAlignment
	{
		Top,
		Left,
		Bottom
	}

	/// <summary>
	/// Tab types.
	/// </summary>
	public enum TabTypes
	{
		/// <summary>
		/// Values are explicit and 2 is unused, so a cast from 2 yields an unnamed value.
		/// </summary>
		Main = 1,
		Mini = 3,
		Statistics = 4,
		Timers = 5,
		References = 6,
		EstimatorLength = 7,
		EstimatorArea = 8,
		EstimatorVolume = 9
	}

	/// <summary>
	/// Bases.
	/// </summary>
	public enum Bases
	{
		/// <summary>
		/// Declaration order gives Bin 0 through Hex 3. These values are not the radixes 2, 8, 10
		/// and 16.
		/// </summary>
		Bin,
		Oct,
		Dec,
		Hex
	}

	/// <summary>
	/// Constant display types.
	/// </summary>
	public enum ConstantGroups
	{
		All,
		AdoptedValues,
		AtomicAndNuclear,
		Electromagnetic,
		EnergyEquivalents,
		NonSIUnits,
		PhysicoChemical,
		Universal,
		XrayValues
	}

	/// <summary>
	/// Types of estimate (housing) items.
	/// </summary>
	public enum EstimateWhatTypes
	{
		All,
		MaterialsByLength,
		MaterialsByArea,
		MaterialsByVolume,
		Roll,
		RollsSheets,
		PaintStain,
		Concrete,
		Studs,
		BricksBlocks,
		None
	}
	/// <summary>
	/// 62 = OK/Solve button.
	/// 63 = None/Undefined.
	/// </summary>
	public enum KeyCommands
	{
		/// <summary>
		/// Values are implicit, so Key0 to Key15 equal their digit values and KeyOK and KeyNone
		/// land on 62 and 63 as the summary says. Inserting a member anywhere before them shifts
		/// both, so new commands go at the end.
		/// </summary>
		Key0,
		Key1,
		Key2,
		Key3,
		Key4,
		Key5,
		Key6,
		Key7,
		Key8,
		Key9,
		Key10,
		Key11,
		Key12,
		Key13,
		Key14,
		Key15,
		KeyDecimal,
		KeyMultiply,
		KeyDivide,
		KeyAdd,
		KeySubtract,
		KeyEqual,
		KeyEnter,
		KeySquare,
		KeySquareRoot,
		KeyYToTheXPower,
		KeyLog,
		Key10ToTheXPower,
		KeyLn,
		KeyEToTheXPower,
		KeyInverse,
		KeyFactorial,
		KeySIN,
		KeyCOS,
		KeyTAN,
		KeyASIN,
		KeyACOS,
		KeyATAN,
		KeyToggleSign,
		KeyEEX,
		KeySwapXandY,
		KeyRollStackDown,
		KeyPercent,
		KeyPI,
		KeyMemory,
		KeyMemoryPlus,
		KeyMemorySubtract,
		KeyRecall,
		KeyStore,
		KeyClearC,
		KeyCE,
		KeyBackspace,
		KeyClear,
		KeyConvertUnits,
		KeyToggleKeypad,
		KeyPickSolver,
		KeySolverFieldFIX,
		KeySolverSet,
		KeySolverRecall,
		KeyDiagram,
		KeySettings,
		KeyHelp,
		KeyOK,
		KeyNone,
		KeyEstArea,
		KeyEstThickness,
		KeyEstVolume,
		KeyEstUnitMass,
		KeyEstTotalMass,
		KeyEstUnitCost,
		KeyEstTotalCost,
		KeyEstMassBasisDD,
		KeyEstCostBasisDD,
		KeyUnits1,
		KeyUnits2,
		KeyUnits3,
		KeyUnits4,
		KeyUnits5,
		KeyUnits6,
		KeyUnits7,
		KeyUnits8,
		KeyUnits9,
		KeyUnits10,
		KeyUnits11,
		KeyUnits12,
		KeyUnits13,
		KeyUnits14,
		KeyUnits15,
		KeyUnits16,
		KeySINH,
		KeyCOSH,
		KeyTANH,
		KeyASINH,
		KeyACOSH,
		KeyATANH,
		Key2X,
		Key3X,
		KeyXDividedBy2,
		KeyXDividedBy3,
		KeyFloor,
		KeyCeiling,
		KeyTruncate,
		KeyMOD,
		KeyGamma,
		KeyERF,
		KeyRND,
		KeyJ0,
		KeyY0,
		KeyI0,
		KeyK0,
		KeyJ1,
		KeyY1,
		KeyI1,
		KeyK1,
		KeyA,
		KeyB,
		KeyC,
		KeyD,
		KeyE,
		KeyF,
		KeyTimerSet,
		KeyTimerStart,
		KeyTimerStop,
		KeyTimerReset,
		KeyTimerLap,
		KeyStatisticsStore,
		KeyEstimatorStore,
		KeyDefault,
	}

	public enum DVContextMenuItem
	{
		/// <summary>
		/// Values follow declaration order with the separators counted, so inserting or removing an
		/// item shifts every later value.
		/// </summary>
		Copy,
		Paste,
		Seperator1,
		Clear,
		ClearAll,
		Seperator2,
		Recall,
		RecallUnits,
		Seperator3,
		Convert,
		Seperator5,
		Decimal,
		Fraction,
	}

	public enum MainDisplayDVContextMenuItem
	{
		/// <summary>
		/// Separators count toward the values here too, so Convert is 5 and Fraction is 8.
		/// </summary>
		Copy,
		Paste,
		Seperator1,
		Clear,
		Seperator2,
		Convert,
		Seperator3,
		Decimal,
		Fraction,
	}

	public enum RegisterDialogResult
	{
		Cancel,
		Evaluate,
		Register
	}

	public enum QuestionActions
	{
		Yes,
		No,
		Cancel
	}

	public enum TimersTabs
	{
		Stopwatch,
		Countdown
	}

	/// <summary>
	/// Solver shape items.
	/// </summary>
	public enum Solvers
	{
		/// <summary>
		/// None is 0, so default(Solvers) means no solver.
		/// </summary>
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
		/// <summary>
		/// Count sentinel, equal to 41: the number of members before it, None included. It must
		/// stay last, and new solvers go above it.
		/// </summary>
		LastSolverIndexPlus1
	}
	#endregion
}
