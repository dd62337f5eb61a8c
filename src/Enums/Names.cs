/*
 * Static lookups that turn enum values into display names, compact names, base unit symbols,
 * colours, brushes and tab bitmaps. Each method is a single switch. Values with no case fall to a
 * default: an empty string, White, the Black brush, "Solid", "None", or a new 2x2 bitmap.
 */
using System;
using System.Drawing;

namespace FenveVo.Enums
{
	/// <summary>
	/// Summary description for Names.
	/// </summary>
	public class Names
	{   
		// Dummy constructor so that class can't be instantiated
		private Names() { }

		/// <summary>
		/// Gets the solver name.
		/// </summary>
		public static string GetName(Solvers solver) {
			// Display title for a solver. A value not listed returns "".
			switch( solver ) {
				case Solvers.CircleFall:
					return "Circle - Segmented Fall";
				case Solvers.CircleRise:
					return "Circle - Segmented Rise";
				case Solvers.Rafters:
					return "Rafters";
				case Solvers.Stairs:
					return "Stairs";
				case Solvers.TriangleFall:
					return "Triangle - Segmented Fall";
				case Solvers.TriangleRise:
					return "Triangle - Segmented Rise";
				case Solvers.Circle:
					return "Circle";
				case Solvers.Cone:
					return "Cone";
				case Solvers.Cube:
					return "Cube";
				case Solvers.Cylinder:
					return "Cylinder";
				case Solvers.RectangularBox:
					return "Rectangular Box";
				case Solvers.Sphere:
					return "Sphere";
				case Solvers.TriangleRight:
					return "Triangle - Right";
				case Solvers.TriangleOblique:
					return "Triangle - Oblique";
				case Solvers.TipCalculator:
					return "Tip Calculator";
				case Solvers.FinInvestFutureVal:
					return "Investment - Future Value";
				case Solvers.FinInvestRequiredOneTime:
					return "Investment - Required One-time";
				case Solvers.FinInvestRequiredPeriodic:
					return "Investment - Required Periodic";
				case Solvers.FinLoanGeneral:
					return "Loan - General";
				case Solvers.FinLoanMonthlyPay:
					return "Loan - Monthly Payments";
				case Solvers.EstimatorRoll:
					return "Roll (wire, etc...)";
				case Solvers.EstimatorTrim:
					return "Board / Trim";
				case Solvers.EstimatorStuds:
					return "Studs";
				case Solvers.EstimatorGeneralLength:
					return "General Units By Length";
				case Solvers.EstimatorWallPaper:
					return "Wallpaper";
				case Solvers.EstimatorDrywall:
					return "Drywall";
				case Solvers.EstimatorPlywood:
					return "Plywood";
				case Solvers.EstimatorGeneralLengthWidth:
					// The doubled ampersand shows as one "&" in controls that treat "&" as a
					// mnemonic prefix; elsewhere both characters show.
					return "General Units By Length && Width";
				case Solvers.EstimatorPrimer:
					return "Primer";
				case Solvers.EstimatorPaint:
					return "Paint";
				case Solvers.EstimatorStain:
					return "Stain";
				case Solvers.EstimatorGeneralArea:
					return "General Units By Area";
				case Solvers.EstimatorConcrete:
					return "Concrete";
				case Solvers.EstimatorRock:
					return "Rock / Gravel";
				case Solvers.EstimatorMulch:
					return "Mulch";
				case Solvers.EstimatorGeneralVolume:
					return "General Units By Volume";
				case Solvers.EstimatorBricks:
					return "Bricks";
				case Solvers.EstimatorBlocks:
					return "Blocks";
				case Solvers.EstimatorCarpet:
					return "Carpet";
				case Solvers.EstimatorTile:
					return "Tile";
				default:
					return "";
			} // switch
		}

		/// <summary>
		/// Compact name with no spaces or punctuation. It doesn't always match the enum member:
		/// EstimatorTrim gives "Board" and FinInvestFutureVal gives "InvestmentFutureValue", while
		/// the other financial solvers keep their enum names.
		/// </summary>
		public static string GetBareName(Solvers solver) {
			switch( solver ) {
				case Solvers.CircleFall:
					return "CircleFall";
				case Solvers.CircleRise:
					return "CircleRise";
				case Solvers.Stairs:
					return "Stairs";
				case Solvers.TriangleFall:
					return "TriangleFall";
				case Solvers.TriangleRise:
					return "TriangleRise";
				case Solvers.Rafters:
					return "Rafters";
				case Solvers.Circle:
					return "Circle";
				case Solvers.Cone:
					return "Cone";
				case Solvers.Cube:
					return "Cube";
				case Solvers.Cylinder:
					return "Cylinder";
				case Solvers.RectangularBox:
					return "RectangularBox";
				case Solvers.Sphere:
					return "Sphere";
				case Solvers.TriangleOblique:
					return "TriangleOblique";
				case Solvers.TriangleRight:
					return "TriangleRight";
				case Solvers.TipCalculator:
					return "TipCalculator";
				case Solvers.FinInvestFutureVal:
					return "InvestmentFutureValue";
				case Solvers.FinInvestRequiredOneTime:
					return "FinInvestRequiredOneTime";
				case Solvers.FinInvestRequiredPeriodic:
					return "FinInvestRequiredPeriodic";
				case Solvers.FinLoanGeneral:
					return "FinLoanGeneral";
				case Solvers.FinLoanMonthlyPay:
					return "FinLoanMonthlyPay";
				case Solvers.EstimatorRoll:
					return "Roll";
				case Solvers.EstimatorTrim:
					return "Board";
				case Solvers.EstimatorStuds:
					return "Studs";
				case Solvers.EstimatorGeneralLength:
					return "GeneralLength";
				case Solvers.EstimatorWallPaper:
					return "Wallpaper";
				case Solvers.EstimatorDrywall:
					return "Drywall";
				case Solvers.EstimatorPlywood:
					return "Plywood";
				case Solvers.EstimatorGeneralLengthWidth:
					return "GeneralLengthWidth";
				case Solvers.EstimatorPrimer:
					return "Primer";
				case Solvers.EstimatorPaint:
					return "Paint";
				case Solvers.EstimatorStain:
					return "Stain";
				case Solvers.EstimatorGeneralArea:
					return "GeneralArea";
				case Solvers.EstimatorConcrete:
					return "Concrete";
				case Solvers.EstimatorRock:
					return "Rock";
				case Solvers.EstimatorMulch:
					return "Mulch";
				case Solvers.EstimatorGeneralVolume:
					return "GeneralVolume";
				case Solvers.EstimatorBricks:
					return "Bricks";
				case Solvers.EstimatorBlocks:
					return "Blocks";
				case Solvers.EstimatorCarpet:
					return "Carpet";
				case Solvers.EstimatorTile:
					return "Tile";
				default:
					return "";
			} // switch
		}

		/// <summary>
		/// Gets the dimension name.
		/// </summary>
		public static string GetName(FenveVo.Enums.Dimensions dimension) {
			// Currency has no case here, so it returns "".
			switch( dimension ) {
				case Dimensions.Mass:
					return "Mass";
				case Dimensions.Length:
					return "Length";
				case Dimensions.Temperature:
					return "Temperature";
				case Dimensions.SubstanceAmount:
					return "Substance Amount";
				case Dimensions.ElectricCurrent:
					return "Electric Current";
				case Dimensions.LuminousIntensity:
					return "Luminous Intensity";
				case Dimensions.PlaneAngle:
					return "Plane Angle";
				case Dimensions.SolidAngle:
					return "Solid Angle";
				case Dimensions.Time:
					return "Time";
				default:
					return "";
			} // switch
		}

		/// <summary>
		/// Gets the symbol for the base unit of the specified dimension.
		/// </summary>
		/// <remarks>This function works for the basic SI dimensions as well as for currency.</remarks>
		public static string GetBaseUnitSymbol(Dimensions dimension) {
			// Symbol of the SI base unit for each base dimension.
			switch( dimension ) {
				case Dimensions.Mass:
					return "kg";
				case Dimensions.Length:
					return "m";
				case Dimensions.Temperature:
					return "K";
				case Dimensions.SubstanceAmount:
					return "mol";
				case Dimensions.ElectricCurrent:
					return "A";
				case Dimensions.LuminousIntensity:
					return "cd";
				case Dimensions.PlaneAngle:
					return "rad";
				case Dimensions.SolidAngle:
					return "sr";
				case Dimensions.Time:
					return "s";
				case Dimensions.Currency:
					// Built on every call from the current default currency code in settings, so
					// it follows changes to that setting.
					return App.FormatCurrencySymbolWithCode(App.Settings.DefaultCurrencyCode);
				default:
					return "";
			} // switch
		}

		/// <summary>
		/// Label for a constant group, including the All filter.
		/// </summary>
		public static string GetName(ConstantGroups constantGroup) {
			switch( constantGroup ) {
				case ConstantGroups.All:
					return "All";
				case ConstantGroups.AdoptedValues:
					return "Adopted values";
				case ConstantGroups.AtomicAndNuclear:
					return "Atomic and nuclear";
				case ConstantGroups.Electromagnetic:
					return "Electromagnetic";
				case ConstantGroups.EnergyEquivalents:
					return "Energy equivalents";
				case ConstantGroups.NonSIUnits:
					return "Non-SI units";
				case ConstantGroups.PhysicoChemical:
					return "Physico-chemical";
				case ConstantGroups.Universal:
					return "Universal";
				case ConstantGroups.XrayValues:
					return "X-ray values";
				default:
					return "";
			}
		}

		/// <summary>
		/// PeriodicTable, AllAlpha and AllNumeric are listing choices that sit beside the chemical
		/// groups.
		/// </summary>
		public static string GetName(ElementGroups elementGroup) {
			switch( elementGroup ) {
				case ElementGroups.PeriodicTable:
					return "Periodic Table";
				case ElementGroups.AllAlpha:
					return "All (alphabetical)";
				case ElementGroups.AllNumeric:
					return "All (by atomic number)";
				case ElementGroups.AlkaliMetals:
					return "Alkali metals";
				case ElementGroups.AlkalineEarthMetals:
					return "Alkaline earth metals";
				case ElementGroups.TransitionMetals:
					return "Transition metals";
				case ElementGroups.LanthanideSeries:
					return "Lanthanide series";
				case ElementGroups.ActinideSeries:
					return "Actinide series";
				case ElementGroups.OtherMetals:
					return "Other metals";
				case ElementGroups.Nonmetals:
					return "Nonmetals";
				case ElementGroups.NobleGases:
					return "Noble gases";
				case ElementGroups.Other:
					return "Other nonmetals";
				default:
					return "";
			} // switch
		}

		/// <summary>
		/// Gets the background color of the specified element group.
		/// </summary>
		public static Color BackgroundColor(ElementGroups elementGroup) {
			// Only the chemical groups have a colour. The listing choices and any unlisted value
			// get White.
			switch( elementGroup ) {
				case ElementGroups.AlkaliMetals:
					return Color.Orange;
				case ElementGroups.AlkalineEarthMetals:
					return Color.Yellow;
				case ElementGroups.TransitionMetals:
					return Color.Violet;
				case ElementGroups.LanthanideSeries:
					return Color.PeachPuff;
				case ElementGroups.ActinideSeries:
					return Color.PaleVioletRed;
				case ElementGroups.OtherMetals:
					return Color.MediumAquamarine;
				case ElementGroups.Nonmetals:
					return Color.Lime;
				case ElementGroups.NobleGases:
					return Color.LightSteelBlue;
				case ElementGroups.Other:
					return Color.Khaki;
				default:
					return Color.White;
			} // switch
		}


		/// <summary>
		/// Liquid gets CaptionBlue and Gas gets Red. Every other state, Solid included, gets Black.
		/// </summary>
		public static SolidBrush ForegroundColorBrush(ElementStates elementState) {
			switch( elementState ) {
				case ElementStates.Liquid:
					return App.Brushes.CaptionBlue;
				case ElementStates.Gas:
					return App.Brushes.Red;
				default:
					return App.Brushes.Black;
			}
		}

		/// <summary>
		/// Any value other than Liquid or Gas reads as "Solid".
		/// </summary>
		public static string GetName(ElementStates elementState) {
			switch( elementState ) {
				case ElementStates.Liquid:
					return "Liquid";
				case ElementStates.Gas:
					return "Gas";
				default:
					return "Solid";
			}
		}


		/// <summary>
		/// Statistics maps to the Sigma image and Reference to Book. An unlisted tab gets a new 2x2
		/// bitmap on each call.
		/// </summary>
		public static Bitmap GetMainTabBitmap(MainTabTypes mainTabType) {
			switch( mainTabType ) {
				case MainTabTypes.Keypad:
					return App.Images.Keypad;
				case MainTabTypes.Solver:
					return App.Images.Solver;
				case MainTabTypes.Estimator:
					return App.Images.Estimator;
				case MainTabTypes.Tape:
					return App.Images.Tape;
				case MainTabTypes.Memory:
					return App.Images.Memory;
				case MainTabTypes.Statistics:
					return App.Images.Sigma;
				case MainTabTypes.Timers:
					return App.Images.Timer;
				case MainTabTypes.Reference:
					return App.Images.Book;
				case MainTabTypes.Financial:
					return App.Images.Financial;
				default:
					return new Bitmap(2, 2);
			}
		}

		/// <summary>
		/// An unlisted tab is named "None".
		/// </summary>
		public static string GetName(MainTabTypes mainTabType) {
			switch( mainTabType ) {
				case MainTabTypes.Keypad:
					return "Main Keypad";
				case MainTabTypes.Solver:
					return "Solvers";
				case MainTabTypes.Estimator:
					return "Estimator";
				case MainTabTypes.Tape:
					return "Tape";
				case MainTabTypes.Memory:
					return "Memory";
				case MainTabTypes.Statistics:
					return "Statistics";
				case MainTabTypes.Timers:
					return "Timers";
				case MainTabTypes.Reference:
					return "References";
				case MainTabTypes.Financial:
					return "Financial";
				default:
					return "None";
			}
		}
	}
}
