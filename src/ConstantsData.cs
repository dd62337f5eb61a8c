/*
 * Builds the table of physical constants and formats a constant's value with its units for
 * display. InitConstants replaces Items with a new array on each call, so Items must not be read
 * before it has run. Each entry pairs a value, written as a decimal string with an optional 'E'
 * exponent, with a float uncertainty, a unit string and a group. FormatValue takes one of those
 * value strings and its unit string and produces the caret-marked text that the display draws, so
 * both sides share one notation.
 */
using System;
using FenveVo.Enums;

namespace FenveVo {
  /// <summary>
  /// The physical constants (CODATA 2018 recommended values).  Values use '.' as the decimal separator
  /// and 'E' for the exponent; units are unit strings that DimensionalMath.GetUnitDefinition reads.
  /// </summary>
  public partial class Constants
  {
    /// <summary>
    /// The array is built in full and then assigned once, so readers never see a table that is only
    /// partly filled. The order written here is the index order, and each group's entries sit
    /// together, so a group covers one contiguous run of indices. Inserting an entry in the middle
    /// shifts every later index by one, and any index kept elsewhere for a later entry would then
    /// name a different constant.
    /// </summary>
    void InitConstants() {
      // The value stays a string so that every digit written here survives until it is parsed or
      // shown. The uncertainty is a float and is 0 where the value is exact. Units use the same
      // caret markup for exponents that FormatValue emits, as in "m^3^/(kg s^2^)", and "DEC" marks
      // a dimensionless value. Several entries repeat another's numbers, for example Electron volt
      // and Elementary charge, or Atomic unit of mass and Electron mass. They are separate
      // literals, so editing one leaves the other unchanged.
      Items = new Constant[] {
        // Item 0 is a dummy: readers start at 1
        new Constant(),

        // Universal
        new Constant("Speed of light in vacuum", "299792458", 0f, "m/s", ConstantGroups.Universal),
        new Constant("Magnetic constant", "1.25663706212E-6", 1.9E-16f, "N/A^2^", ConstantGroups.Universal),
        new Constant("Electric constant", "8.8541878128E-12", 1.3E-21f, "F/m", ConstantGroups.Universal),
        new Constant("Characteristic impedance of vacuum", "376.730313668", 5.7E-8f, "Ω", ConstantGroups.Universal),
        new Constant("Newtonian constant of gravitation", "6.67430E-11", 1.5E-15f, "m^3^/(kg s^2^)", ConstantGroups.Universal),
        new Constant("Planck constant", "6.62607015E-34", 0f, "J s", ConstantGroups.Universal),
        new Constant("Reduced Planck constant", "1.054571817E-34", 0f, "J s", ConstantGroups.Universal),
        new Constant("Planck mass", "2.176434E-8", 2.4E-13f, "kg", ConstantGroups.Universal),
        new Constant("Planck temperature", "1.416784E32", 1.6E27f, "K", ConstantGroups.Universal),
        new Constant("Planck length", "1.616255E-35", 1.8E-40f, "m", ConstantGroups.Universal),

        // Electromagnetic
        new Constant("Elementary charge", "1.602176634E-19", 0f, "C", ConstantGroups.Electromagnetic),
        new Constant("Magnetic flux quantum", "2.067833848E-15", 0f, "Wb", ConstantGroups.Electromagnetic),
        new Constant("Conductance quantum", "7.748091729E-5", 0f, "S", ConstantGroups.Electromagnetic),
        new Constant("Josephson constant", "4.835978484E14", 0f, "Hz/V", ConstantGroups.Electromagnetic),
        new Constant("Von Klitzing constant", "25812.80745", 0f, "Ω", ConstantGroups.Electromagnetic),
        new Constant("Bohr magneton", "9.2740100783E-24", 2.8E-33f, "J/T", ConstantGroups.Electromagnetic),
        new Constant("Nuclear magneton", "5.0507837461E-27", 1.5E-36f, "J/T", ConstantGroups.Electromagnetic),

        // Atomic and nuclear
        new Constant("Fine-structure constant", "7.2973525693E-3", 1.1E-12f, "DEC", ConstantGroups.AtomicAndNuclear),
        new Constant("Inverse fine-structure constant", "137.035999084", 2.1E-8f, "DEC", ConstantGroups.AtomicAndNuclear),
        new Constant("Rydberg constant", "10973731.568160", 2.1E-5f, "1/m", ConstantGroups.AtomicAndNuclear),
        new Constant("Bohr radius", "5.29177210903E-11", 8.0E-21f, "m", ConstantGroups.AtomicAndNuclear),
        new Constant("Hartree energy", "4.3597447222071E-18", 8.5E-30f, "J", ConstantGroups.AtomicAndNuclear),
        new Constant("Electron mass", "9.1093837015E-31", 2.8E-40f, "kg", ConstantGroups.AtomicAndNuclear),
        new Constant("Electron charge to mass quotient", "-1.75882001076E11", 5.3E1f, "C/kg", ConstantGroups.AtomicAndNuclear),
        new Constant("Classical electron radius", "2.8179403262E-15", 1.3E-24f, "m", ConstantGroups.AtomicAndNuclear),
        new Constant("Thomson cross section", "6.6524587321E-29", 6.0E-38f, "m^2^", ConstantGroups.AtomicAndNuclear),
        new Constant("Compton wavelength", "2.42631023867E-12", 7.3E-22f, "m", ConstantGroups.AtomicAndNuclear),
        new Constant("Electron magnetic moment", "-9.2847647043E-24", 2.8E-33f, "J/T", ConstantGroups.AtomicAndNuclear),
        new Constant("Electron g factor", "-2.00231930436256", 3.5E-13f, "DEC", ConstantGroups.AtomicAndNuclear),
        new Constant("Muon mass", "1.883531627E-28", 4.2E-36f, "kg", ConstantGroups.AtomicAndNuclear),
        new Constant("Tau mass", "3.16754E-27", 2.1E-31f, "kg", ConstantGroups.AtomicAndNuclear),
        new Constant("Proton mass", "1.67262192369E-27", 5.1E-37f, "kg", ConstantGroups.AtomicAndNuclear),
        new Constant("Proton-electron mass ratio", "1836.15267343", 1.1E-7f, "DEC", ConstantGroups.AtomicAndNuclear),
        new Constant("Proton magnetic moment", "1.41060679736E-26", 6.0E-36f, "J/T", ConstantGroups.AtomicAndNuclear),
        new Constant("Proton rms charge radius", "8.414E-16", 1.9E-18f, "m", ConstantGroups.AtomicAndNuclear),
        new Constant("Neutron mass", "1.67492749804E-27", 9.5E-37f, "kg", ConstantGroups.AtomicAndNuclear),
        new Constant("Neutron magnetic moment", "-9.6623651E-27", 2.3E-33f, "J/T", ConstantGroups.AtomicAndNuclear),
        new Constant("Deuteron mass", "3.3435837724E-27", 1.0E-36f, "kg", ConstantGroups.AtomicAndNuclear),
        new Constant("Helion mass", "5.0064127796E-27", 1.5E-36f, "kg", ConstantGroups.AtomicAndNuclear),
        new Constant("Alpha particle mass", "6.6446573357E-27", 2.0E-36f, "kg", ConstantGroups.AtomicAndNuclear),

        // Physico-chemical
        new Constant("Avogadro constant", "6.02214076E23", 0f, "1/mol", ConstantGroups.PhysicoChemical),
        new Constant("Boltzmann constant", "1.380649E-23", 0f, "J/K", ConstantGroups.PhysicoChemical),
        new Constant("Molar gas constant", "8.314462618", 0f, "J/(mol K)", ConstantGroups.PhysicoChemical),
        new Constant("Faraday constant", "96485.33212", 0f, "C/mol", ConstantGroups.PhysicoChemical),
        new Constant("Atomic mass constant", "1.66053906660E-27", 5.0E-37f, "kg", ConstantGroups.PhysicoChemical),
        new Constant("Molar mass constant", "0.99999999965E-3", 3.0E-13f, "kg/mol", ConstantGroups.PhysicoChemical),
        new Constant("Molar volume of ideal gas (273.15 K, 101.325 kPa)", "22.41396954E-3", 0f, "m^3^/mol", ConstantGroups.PhysicoChemical),
        new Constant("Loschmidt constant (273.15 K, 101.325 kPa)", "2.686780111E25", 0f, "1/m^3^", ConstantGroups.PhysicoChemical),
        new Constant("Stefan-Boltzmann constant", "5.670374419E-8", 0f, "W/(m^2^ K^4^)", ConstantGroups.PhysicoChemical),
        new Constant("First radiation constant", "3.741771852E-16", 0f, "W m^2^", ConstantGroups.PhysicoChemical),
        new Constant("Second radiation constant", "1.438776877E-2", 0f, "m K", ConstantGroups.PhysicoChemical),
        new Constant("Wien wavelength displacement law constant", "2.897771955E-3", 0f, "m K", ConstantGroups.PhysicoChemical),
        new Constant("Sackur-Tetrode constant (1 K, 100 kPa)", "-1.15170753706", 4.5E-10f, "DEC", ConstantGroups.PhysicoChemical),

        // Adopted values
        new Constant("Standard acceleration of gravity", "9.80665", 0f, "m/s^2^", ConstantGroups.AdoptedValues),
        new Constant("Standard atmosphere", "101325", 0f, "Pa", ConstantGroups.AdoptedValues),
        new Constant("Standard-state pressure", "100000", 0f, "Pa", ConstantGroups.AdoptedValues),
        new Constant("Relative atomic mass of carbon 12", "12", 0f, "DEC", ConstantGroups.AdoptedValues),
        new Constant("Molar mass of carbon 12", "11.9999999958E-3", 3.6E-12f, "kg/mol", ConstantGroups.AdoptedValues),
        new Constant("Conventional value of Josephson constant", "4.835979E14", 0f, "Hz/V", ConstantGroups.AdoptedValues),
        new Constant("Conventional value of von Klitzing constant", "25812.807", 0f, "Ω", ConstantGroups.AdoptedValues),

        // Non-SI units
        new Constant("Electron volt", "1.602176634E-19", 0f, "J", ConstantGroups.NonSIUnits),
        new Constant("Unified atomic mass unit", "1.66053906660E-27", 5.0E-37f, "kg", ConstantGroups.NonSIUnits),
        new Constant("Atomic unit of charge", "1.602176634E-19", 0f, "C", ConstantGroups.NonSIUnits),
        new Constant("Atomic unit of mass", "9.1093837015E-31", 2.8E-40f, "kg", ConstantGroups.NonSIUnits),
        new Constant("Atomic unit of action", "1.054571817E-34", 0f, "J s", ConstantGroups.NonSIUnits),
        new Constant("Atomic unit of length", "5.29177210903E-11", 8.0E-21f, "m", ConstantGroups.NonSIUnits),
        new Constant("Atomic unit of energy", "4.3597447222071E-18", 8.5E-30f, "J", ConstantGroups.NonSIUnits),
        new Constant("Atomic unit of time", "2.4188843265857E-17", 4.7E-29f, "s", ConstantGroups.NonSIUnits),
        new Constant("Natural unit of time", "1.28808866819E-21", 3.9E-31f, "s", ConstantGroups.NonSIUnits),

        // Energy equivalents
        new Constant("Electron volt-kelvin relationship", "1.160451812E4", 0f, "K", ConstantGroups.EnergyEquivalents),
        new Constant("Electron volt-hertz relationship", "2.417989242E14", 0f, "Hz", ConstantGroups.EnergyEquivalents),
        new Constant("Electron volt-inverse meter relationship", "8.065543937E5", 0f, "1/m", ConstantGroups.EnergyEquivalents),
        new Constant("Electron volt-kilogram relationship", "1.782661921E-36", 0f, "kg", ConstantGroups.EnergyEquivalents),
        new Constant("Joule-kilogram relationship", "1.112650056E-17", 0f, "kg", ConstantGroups.EnergyEquivalents),
        new Constant("Joule-hertz relationship", "1.509190179E33", 0f, "Hz", ConstantGroups.EnergyEquivalents),
        new Constant("Kelvin-joule relationship", "1.380649E-23", 0f, "J", ConstantGroups.EnergyEquivalents),
        new Constant("Kelvin-hertz relationship", "2.083661912E10", 0f, "Hz", ConstantGroups.EnergyEquivalents),
        new Constant("Hertz-joule relationship", "6.62607015E-34", 0f, "J", ConstantGroups.EnergyEquivalents),
        new Constant("Atomic mass unit-joule relationship", "1.49241808560E-10", 4.5E-20f, "J", ConstantGroups.EnergyEquivalents),
        new Constant("Atomic mass unit-electron volt relationship", "9.3149410242E8", 2.8E-1f, "eV", ConstantGroups.EnergyEquivalents),
        new Constant("Hartree-electron volt relationship", "27.211386245988", 5.3E-11f, "eV", ConstantGroups.EnergyEquivalents),
        new Constant("Electron mass energy equivalent", "8.1871057769E-14", 2.5E-23f, "J", ConstantGroups.EnergyEquivalents),
        new Constant("Electron mass energy equivalent in eV", "5.1099895000E5", 1.5E-4f, "eV", ConstantGroups.EnergyEquivalents),
        new Constant("Proton mass energy equivalent in eV", "9.3827208816E8", 2.9E-1f, "eV", ConstantGroups.EnergyEquivalents),
        new Constant("Neutron mass energy equivalent in eV", "9.3956542052E8", 5.4E-1f, "eV", ConstantGroups.EnergyEquivalents),

        // X-ray values
        new Constant("Copper x unit", "1.00207697E-13", 2.8E-20f, "m", ConstantGroups.XrayValues),
        new Constant("Molybdenum x unit", "1.00209952E-13", 5.3E-20f, "m", ConstantGroups.XrayValues),
        new Constant("Angstrom star", "1.00001495E-10", 9.0E-17f, "m", ConstantGroups.XrayValues),
        new Constant("Lattice parameter of silicon", "5.431020511E-10", 8.9E-18f, "m", ConstantGroups.XrayValues),
        new Constant("Lattice spacing of ideal Si (220)", "1.920155716E-10", 3.2E-18f, "m", ConstantGroups.XrayValues),
        new Constant("Molar volume of silicon", "1.205883199E-5", 6.0E-13f, "m^3^/mol", ConstantGroups.XrayValues)
      };
    }

    /// <summary>
    /// The display form of a value with its units, as the reference lists show it: "1.6 × 10^-19^ C".
    /// </summary>
    internal static string FormatValue(string val, string units) {
      // This finds the first uppercase E only. Every value string in the table has at most one. A
      // value without an exponent, such as "299792458", gives -1 and skips the rewrite.
      int indexOfE = val.IndexOf("E");
      // A lowercase "e" would not be found, and the whole string would then pass through unchanged
      // as the mantissa.
      if (indexOfE > -1) {
        // The mantissa is kept exactly as written, including its '.', whatever the culture's
        // separator is. The exponent is normalized by parsing it as an integer: "1.602176634E-19"
        // becomes "1.602176634 × 10^-19^", "4.835978484E14" becomes "4.835978484 × 10^14^", and a
        // padded exponent such as "E+05" or "E-03" would show as 5 or -3. Text after the E that is
        // not an integer, or an E with nothing after it, makes Convert.ToInt32 throw.
        val = val.Substring(0, indexOfE) + " × 10^" + Convert.ToInt32(val.Substring(indexOfE + 1)) + "^";
      }
      // For "DEC" the units are dropped entirely, so ("137.035999084", "DEC") gives
      // "137.035999084". Any other unit string is appended after one space with its caret markup
      // untouched, so ("299792458", "m/s") gives "299792458 m/s".
      return val + (units == "DEC" ? "" : " " + units);
    }
  }
}
