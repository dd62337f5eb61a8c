using System;
using System.Windows.Forms;
using System.Resources;
using System.Text.RegularExpressions;
using System.Collections;

namespace FenveVo {
  #region Class DimensionalMath

  /// <summary>
  /// Handles the most general math functions using DimensionalValue objects.  Multiplication and division
  /// functions handle math between values with different dimensions.
  /// </summary>
  public class DimensionalMath
  {
    /// <summary>
    /// Only static members; no instances are created.
    /// </summary>
    private DimensionalMath() {}

    /// <summary>
    /// Adds two values, which must have matching dimensions.  Care is taken in this function to handle
    /// Temperature which cannot simply be added.
    /// </summary>
    public static DimensionalValue Add(DimensionalValue a, DimensionalValue b) {
      // Both operands must have identical exponents in all ten dimensions.
      if (!DimensionsMatch(a, b)) {
        throw new InvalidOperationException("Cannot add values that have different dimensions.");
      }
      DimensionalValue result = new DimensionalValue();

      // Both SI values carry the offset of a relative scale, so it is taken off once for °C and
      // °F. 10 °C + 5 °C is 283.15 + 278.15 - 273.15 = 288.15 K, shown as 15 °C; 255.3722222222222
      // is the SI value of 0 °F.
      result.SIValue = a.SIValue + b.SIValue;
      // Without a unit, the dimensions are copied from b. With a unit, the UnitDefinition setter
      // derives them from the unit's quantity type.
      if (b.UnitDefinition == null) {
        for (int i=0; i<10; i++) {
          result.Dimensions[i] = b.Dimensions[i];
        }
      }
      else {
        result.UnitDefinition = b.UnitDefinition;
        if (b.UnitDefinition.QuantityType.Name == "Temperature") {
          switch (b.UnitDefinition.Symbol) {
            case "°C": result.SIValue -= 273.15; break;
            case "°F": result.SIValue -= 255.3722222222222; break;
          }
        }
      }
      // For ft and in, the denominator set by the UnitDefinition setter from the settings is kept.
      // Otherwise equal denominators carry over and different ones multiply, so 8 and 16 give 128.
      if (result.UnitDefinition.Symbol != "ft" && result.UnitDefinition.Symbol != "in") {
        if (a.fractionDenominator == b.fractionDenominator) {
          result.fractionDenominator = a.fractionDenominator;
        } else {
          result.fractionDenominator = a.fractionDenominator * b.fractionDenominator;
        }
      }

      return result;
    }

    /// <summary>
    /// Subtracts two values, which must have matching dimensions.  Care is taken in this function to handle
    /// Temperature which cannot simply be subtracted.
    /// </summary>
    public static DimensionalValue Subtract(DimensionalValue a, DimensionalValue b) {
      if (!DimensionsMatch(a, b)) {
        throw new InvalidOperationException("Cannot subtract values that have different dimensions.");
      }

      DimensionalValue result = new DimensionalValue();

      result.SIValue = a.SIValue - b.SIValue;
      if (b.UnitDefinition == null) {
        for (int i=0; i<10; i++) {
          result.Dimensions[i] = b.Dimensions[i];
        }
      }
      else {
        result.UnitDefinition = b.UnitDefinition;
        if (b.UnitDefinition.QuantityType.Name == "Temperature") {
          switch (b.UnitDefinition.Symbol) {
            // The offset is added back so the difference reads as a span: 15 °C - 5 °C is 288.15 -
            // 278.15 + 273.15 = 283.15 K, shown as 10 °C.
            case "°C": result.SIValue += 273.15; break;
            case "°F": result.SIValue += 255.3722222222222; break;
          }
        }
      }
      if (result.UnitDefinition.Symbol != "ft" && result.UnitDefinition.Symbol != "in") {
        if (a.fractionDenominator == b.fractionDenominator) {
          result.fractionDenominator = a.fractionDenominator;
        } else {
          result.fractionDenominator = a.fractionDenominator * b.fractionDenominator;
        }
      }
      return result;
    }

    /// <summary>
    /// Multiplies two values.  The resulting dimensions are the sum of the dimensions of the two values being multiplied.
    /// </summary>
    public static DimensionalValue Multiply(DimensionalValue a, DimensionalValue b) {

      DimensionalValue result = new DimensionalValue();

      result.SIValue = a.SIValue * b.SIValue;

      // Exponents add, so length 1 times length 1 gives length 2.
      for (int i=0; i<10; i++) {
        result.Dimensions[i] = a.Dimensions[i] + b.Dimensions[i];
      }

      QuantityType qt = GetQuantityTypeByDimensions(result.Dimensions);
      // a's unit wins when its quantity type matches the result, then b's, else the default unit
      // of that type. A plain number times feet therefore stays in feet.
      if (qt != null) {
        if (qt.Name == a.UnitDefinition.QuantityType.Name) {
          result.UnitDefinition = a.UnitDefinition;
        } else if (qt.Name == b.UnitDefinition.QuantityType.Name) {
          result.UnitDefinition = b.UnitDefinition;
        } else {
          result.UnitDefinition = App.Settings.GetDefaultUnit(qt);
        }
      } else {
        result.UnitDefinition = null;
      }

      if (result.UnitDefinition.Symbol != "ft" && result.UnitDefinition.Symbol != "in") {
        if (a.fractionDenominator == b.fractionDenominator) {
          result.fractionDenominator = a.fractionDenominator;
        } else {
          result.fractionDenominator = a.fractionDenominator * b.fractionDenominator;
        }
      }
      return result;
    }

    /// <summary>
    /// Divides two values.  The resulting dimensions are the difference of the dimensions of the two values being divided.
    /// </summary>
    public static DimensionalValue Divide(DimensionalValue a, DimensionalValue b) {

      DimensionalValue result = new DimensionalValue();
      result.SIValue = a.SIValue / b.SIValue;
      // DivisorSIValue also holds the quotient, and Divisor keeps b in its own unit. A nonzero
      // Divisor makes the formatted string track a fraction remainder.
      result.DivisorSIValue = a.SIValue / b.SIValue;

      for (int i=0; i<10; i++) {
        result.Dimensions[i] = a.Dimensions[i] - b.Dimensions[i];
      }
      result.Divisor = b.CurrentValue;

      QuantityType qt = GetQuantityTypeByDimensions(result.Dimensions);
      if (qt != null) {
        if (qt.Name == a.UnitDefinition.QuantityType.Name) {
          result.UnitDefinition = a.UnitDefinition;
        } else if (qt.Name == b.UnitDefinition.QuantityType.Name) {
          result.UnitDefinition = b.UnitDefinition;
        } else {
          result.UnitDefinition = App.Settings.GetDefaultUnit(qt);
        }
      } else {
        result.UnitDefinition = null;
      }

      if (result.UnitDefinition.Symbol != "ft" && result.UnitDefinition.Symbol != "in") {
        if (a.fractionDenominator == b.fractionDenominator) {
          result.fractionDenominator = a.fractionDenominator;
        } else if (b.CurrentValue == Math.Floor(b.CurrentValue)) {
          result.fractionDenominator = a.fractionDenominator;
        } else {
          result.fractionDenominator = a.fractionDenominator * b.fractionDenominator;
        }
      }

      return result;
    }

    public static DimensionalValue MOD(DimensionalValue a, DimensionalValue b) {
      DimensionalValue result = new DimensionalValue();
      result.UnitDefinition = a.UnitDefinition;
      if (result.UnitDefinition.Symbol != "ft" && result.UnitDefinition.Symbol != "in") {
        if (a.fractionDenominator == b.fractionDenominator) {
          result.fractionDenominator = a.fractionDenominator;
        } else {
          result.fractionDenominator = a.fractionDenominator * b.fractionDenominator;
        }
      }
      // The remainder is taken on the values in their current units, not in SI, and the result is
      // expressed in a's unit. Reset is false, so ResetValue does not run.
      result.SetValueForCurrentUnits(a.CurrentValue % b.CurrentValue, false);
      return result;
    }

    /// <summary>
    /// Inverts a value.  The dimensions of the result are the negative of the dimensions of the original.
    /// </summary>
    public static DimensionalValue Inverse(DimensionalValue a) {
      DimensionalValue result = new DimensionalValue();
      result.SIValue = 1 / a.SIValue;

      for (int i=0; i<10; i++) {
        result.Dimensions[i] = a.Dimensions[i] * -1;
      }

      result.UnitDefinition = App.Settings.GetDefaultUnit(GetQuantityTypeByDimensions(result.Dimensions));
      result.fractionDenominator = a.fractionDenominator;

      return result;
    }

    /// <summary>
    /// Raises a value (y) to the power of another value (x).  The dimensions of the result are the dimensions of y multiplied by x.
    /// </summary>
    public static DimensionalValue POW(DimensionalValue y, DimensionalValue x) {
      DimensionalValue result = new DimensionalValue();
      // The exponent is x in its current unit and scales every dimension, so area (length 2) to
      // the power 0.5 gives length 1.
      result.SIValue = Math.Pow(y.SIValue, x.CurrentValue);

      for (int i=0; i<10; i++) {
        result.Dimensions[i] = y.Dimensions[i] * ((float)x.CurrentValue);
      }

      result.UnitDefinition = App.Settings.GetDefaultUnit(GetQuantityTypeByDimensions(result.Dimensions));
      if (x.fractionDenominator == y.fractionDenominator) {
        result.fractionDenominator = x.fractionDenominator;
      } else {
        result.fractionDenominator = x.fractionDenominator * y.fractionDenominator;
      }

      return result;
    }

    /// <summary>
    /// Takes the square root of a value.  The dimensions of the result are one half of the dimensions of the original.
    /// </summary>
    public static DimensionalValue SquareRoot(DimensionalValue a) {
      DimensionalValue result = new DimensionalValue();
      result.SIValue = Math.Sqrt(a.SIValue);

      for (int i=0; i<10; i++) {
        // Halving can leave fractional exponents, such as length 0.5, which must then match a
        // listed quantity type or get one created.
        result.Dimensions[i] = a.Dimensions[i] / 2;
      }
      
      result.UnitDefinition = App.Settings.GetDefaultUnit(GetQuantityTypeByDimensions(result.Dimensions));
      result.fractionDenominator = a.fractionDenominator;

      return result;
    }

    /// <summary>
    /// Compares the dimensions of two values.
    /// </summary>
    public static bool DimensionsMatch(DimensionalValue a, DimensionalValue b) {
      for (int j=0; j<10; j++) {
        if (a.Dimensions[j] != b.Dimensions[j]) return false;
      }

      return true;
    }

    /// <summary>
    /// Returns the quantity type from a set of dimensions.
    /// </summary>
    /// <param name="dimensions">An array of 10 floats representing the dimensions</param>
    public static QuantityType GetQuantityTypeByDimensions(float[] dimensions) {
      // The first quantity type with equal dimensions wins, compared exactly as floats. With no
      // match, the type comes from CreateQuantityType.
      foreach (QuantityType qt in App.QuantityTypes) {
        bool dimsMatch = true;
        for (int j = 0; j < 10; j++) {
          if (dimensions[j] != qt.Dimensions[j]) {
            dimsMatch = false;
            break;
          }
        }
        if (dimsMatch) return qt;
      }
      return App.QuantityTypes.CreateQuantityType(dimensions);
    }

    /// <summary>
    /// Derives a unit symbol from a set of dimensions.
    /// </summary>
    public static string BuildSymbolFromDimensions(float[] dims) {
      // One dimension at +1 and another at -2 give the first symbol, "/", then the second symbol
      // followed by "^2^". All zeros give "DEC". Several numerator terms are bracketed only when
      // there is a denominator.
      int numPositiveTerms = 0;
      int numNegativeTerms = 0;
      string posString = "";
      string negString = "";
      for (int i = 0; i < 10; i++) {
        if (dims[i] > 0) {
          numPositiveTerms++;
          if (posString.Length > 0) posString += " ";
          posString += Enums.Names.GetBaseUnitSymbol((Enums.Dimensions)i);
          if (dims[i] != 1) {
            // Powers are wrapped in ^...^, the same markup ParseUnitString reads back.
            posString += "^" + dims[i] + "^";
          }
        }
        if (dims[i] < 0) {
          numNegativeTerms++;
          if (negString.Length > 0) negString += " ";
          negString += Enums.Names.GetBaseUnitSymbol((Enums.Dimensions)i);
          if (dims[i] != -1) {
            negString += "^" + Convert.ToString(-dims[i]) + "^";
          }
        }
      }

      if (numPositiveTerms == 0 && numNegativeTerms == 0) return "DEC";

      string symbol;
      if (numPositiveTerms == 0) {
        symbol = "1";
      } else if (numPositiveTerms > 1 && numNegativeTerms > 0) {
        symbol = "(" + posString + ")";
      } else {
        symbol = posString;
      }

      if (numNegativeTerms == 0) return symbol;
      symbol += "/";
      if (numNegativeTerms > 1) {
        symbol += "(" + negString + ")";
      } else {
        symbol += negString;
      }

      return symbol;
    }

    /// <summary>
    /// Returns the unit of a unit string such as "ft^2^", "m/s", "J·s" or "mol⁻¹".  A compound unit is found in the quantity
    /// type of its dimensions by its factor, or added to it.
    /// </summary>
    public static UnitDefinition GetUnitDefinition(string s) {
      if (App.UnitDefinitions.Contains(s)) return App.UnitDefinitions[s];

      // "·" separates like " ", superscripts become ^power^
      string superscripts = "⁻⁰¹²³⁴⁵⁶⁷⁸⁹";
      string t = "";
      bool inPower = false;
      foreach (char c in s) {
        int k = superscripts.IndexOf(c);
        // Each switch between plain and superscript characters inserts a ^, so a run is wrapped
        // and mapped by position to "-0123456789". "mol⁻¹" becomes "mol^-1^" and "J·s" becomes "J
        // s".
        if ((k >= 0) != inPower) {
          t += "^";
          inPower = !inPower;
        }
        t += k >= 0 ? "-0123456789"[k] : (c == '·' ? ' ' : c);
      }
      // A superscript run at the very end is closed here.
      if (inPower) t += "^";
      // The normalised form is looked up again, so "ft²" finds "ft^2^" when that symbol is
      // registered.
      if (App.UnitDefinitions.Contains(t)) return App.UnitDefinitions[t];

      float[] dims = new float[10];
      double factor = 1;
      foreach (UnitPart part in ParseUnitString(t)) {
        // Units after "/" count with negated power. Dimensions add and factors multiply, so
        // "ft^2^" has the ft factor squared.
        float power = part.IsInNumerator ? part.Power : -part.Power;
        for (int i = 0; i < 10; i++) {
          dims[i] += part.UnitDefinition.QuantityType.Dimensions[i] * power;
        }
        factor *= Math.Pow(part.UnitDefinition.Factor, power);
      }

      // a built-in unit of the same size is taken, else the string becomes a unit of its quantity type
      QuantityType qt = GetQuantityTypeByDimensions(dims);
      if (App.UnitDefinitions.Contains(t)) return App.UnitDefinitions[t];
      if (qt.IsBuiltIn) {
        foreach (UnitDefinition ud in qt.UnitDefinitions) {
          // The match is relative within 1E-9, so rounding in the factor product does not stop a
          // built-in unit being found.
          if (Math.Abs(ud.Factor / factor - 1) < 1E-9) return ud;
        }
      }
      // Otherwise the normalised string t becomes the symbol of a new unit in that quantity type.
      return qt.UnitDefinitions.CreateUnitDefinition(qt, t, factor);
    }

    private class UnitPart
    {
      public UnitDefinition UnitDefinition;
      public bool IsInNumerator;
      public float Power = 1;

      public UnitPart(UnitDefinition unitDefinition, bool isInNumerator) {
        this.UnitDefinition = unitDefinition;
        this.IsInNumerator = isInNumerator;
      }
    }

    private enum UnitStringPartType {
      Unit,Power
    }

    /// <summary>
    /// Units are separated by spaces, and "/" moves every later unit to the denominator. A ^...^
    /// pair sets the power of the unit just before it, brackets are skipped, and a "1" before "/"
    /// adds no unit. Each symbol is looked up in App.UnitDefinitions.
    /// </summary>
    private static ArrayList ParseUnitString(string s) {
      string c;
      bool parsingPower = false;
      string unitString = "";
      ArrayList parts = new ArrayList();
      bool isInNumerator = true;

      for (int i = 0; i < s.Length; i++) {
        c = s.Substring(i, 1);

        switch (c) {
          case "^":
            if (parsingPower) {
              // The closing ^ parses the collected text, for example "-1", as the power of the
              // last unit added.
              parsingPower = false;
              ((UnitPart)parts[parts.Count - 1]).Power = Convert.ToSingle(unitString);
              unitString = "";
            } else {
              parsingPower = true;
              // The opening ^ ends the unit name, so "m^2^" adds m and then sets its power to 2.
              parts.Add(new UnitPart(App.UnitDefinitions[unitString], isInNumerator));
              unitString = "";
            }
            break;
          case " ":
            if (unitString.Length > 0) {
              parts.Add(new UnitPart(App.UnitDefinitions[unitString], isInNumerator));
              unitString = "";
            }
            break;
          case "/":
            if (unitString.Length > 0) {
              if (unitString != "1") parts.Add(new UnitPart(App.UnitDefinitions[unitString], isInNumerator));
              unitString = "";
            }
            isInNumerator = false;
            break;
          case "(":
          case ")":
            break;
          default:
            unitString += c;
            break;
        }
      }
      if (unitString.Length > 0) parts.Add(new UnitPart(App.UnitDefinitions[unitString], isInNumerator));
      return parts;
    }
  }
  #endregion

  #region Class SerializableDimensionalValue

  /// <summary>
  /// Fields as filled by GetSerializableDimensionalValue: si is the SI value, ud the unit symbol or
  /// "" for none, frac the fraction denominator, dd the decimal-display flag, and currentDisplay
  /// the display text.
  /// </summary>
  public class SerializableDimensionalValue
  {
    public double si;
    public string ud;
    public int frac;
    public bool dd;
    public string currentDisplay;

    public SerializableDimensionalValue() {}
  }

  #endregion
}
