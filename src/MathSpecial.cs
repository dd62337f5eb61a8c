/*
 * Converts between doubles and the text the keypad edits and displays, and supplies the keypad's
 * special functions. ConvertDoubleToDisplayString and ConvertDisplayStringToDouble are inverse
 * paths chosen by the unit symbol. Bin, oct and hex units become integer text in that radix, and
 * decimal or unitless values go through FormatDecimal. Degree and time units become sexagesimal
 * fields, while ft and other units become whole, inch and fraction fields. fractionDenominator is
 * passed by ref on both paths, so a denominator typed during entry becomes the value's own and is
 * reused on display. The lazily created random generator is the only static state.
 */
using System;
using System.Globalization;

namespace FenveVo
{
	/// <summary>
	/// Display and entry forms of values, and the special functions of the keypad.
	/// Non decimal forms are decimal delimited (App.NumberDecimalSeparator between the parts), DrawValue renders them:
	/// ft "feet.inches.numerator.denominator", in and other units "whole.numerator.denominator",
	/// deg and hr "D.M.S[.mmm]", min "M.S[.mmm]", s "S[.mmm]"; decimals use "X" before the exponent.
	/// 16 key ft entry is "feet inch numerator": the last key is the numerator, the one before it the inches (hex digits).
	/// </summary>
	public static class MathSpecial
	{
		const string HexDigits = "0123456789ABCDEF";
		static RandomNumbers random;

		public static bool NeedToUse16KeyMethod(bool editable, bool displayAsDecimal, string unitSymbol) {
			// The unit is compared case-insensitively, so "FT" qualifies. A value that is not
			// editable, is shown as a decimal, or has any other unit keeps ordinary entry.
			return App.Settings.Use16KeyEntryMode && editable && !displayAsDecimal && unitSymbol.ToLower() == "ft";
		}

		// same test as the keypad: the keys stay 16 for a ft result that is not being edited
		public static bool NeedToUse16KeyMethod(DimensionalValue dv) {
			return NeedToUse16KeyMethod(true, dv.DisplayAsDecimal, dv.UnitDefinition.Symbol);
		}

		// "534" -> "5.3.4.0" (the "0" denominator stands for the value's own fractionDenominator)
		public static string Complete16MethodString(string editString, int delimiters) {
			if (editString.IndexOf(App.NumberDecimalSeparator) < 0) {
				editString = string.Join(App.NumberDecimalSeparator, Split16(editString));
			}
			return CompleteDecimalDelimitedString(editString, delimiters);
		}

		// pads a decimal delimited edit string to delimiters + 1 parts: "5.3" -> "5.3.0.0"
		public static string CompleteDecimalDelimitedString(string editString, int delimiters) {
			string[] parts = editString.Split(App.NumberDecimalSeparator.ToCharArray());
			string retVal = "";
			for (int i = 0; i < Math.Max(parts.Length, delimiters + 1); i++) {
				string part = i < parts.Length ? parts[i] : "";
				retVal += (i > 0 ? App.NumberDecimalSeparator : "") + (part == "" ? "0" : part);
			}
			return retVal;
		}

		public static string ConvertDoubleToDisplayString(double value, string unitSymbol, string quantityName, bool displayAsDecimal, bool editMode, ref int fractionDenominator) {
			string unit = unitSymbol.ToLower(), sep = App.NumberDecimalSeparator;
			int radix = Radix(unit);
			if (radix != 10) {
				// Only the whole part is shown, because the cast to long truncates the fraction.
				// The sign appears only from -1 down, so in hex -0.5 shows "0" and -26 shows
				// "-1A".
				return (value <= -1 ? App.NegativeSign : "") + Convert.ToString((long)Math.Abs(value), radix).ToUpper();
			}
			if (displayAsDecimal || unit == "") {
				return FormatDecimal(value, quantityName, editMode);
			}
			double a = Math.Abs(value);
			// A stored denominator of zero or less would divide by zero in the fraction arithmetic
			// below, so it is raised to 1.
			int den = Math.Max(1, fractionDenominator);
			string retVal;
			switch (unit) {
				case "deg":
				case "hr":
				case "min":
				case "s":
					bool ms = unit == "deg" ? App.Settings.DisplayMillisecondsOnDegreesValues : App.Settings.DisplayMillisecondsOnTimeValues;
					int fields = SexagesimalFields(unit);
					// The smallest shown field, seconds or milliseconds, is counted as one integer
					// and rounded once, so carries flow upward. For 12.5125 deg with milliseconds
					// off and 3 fields, t is 45045: 45045 % 60 gives 45, 750 % 60 gives 30, and 12
					// is left, so the result is "12.30.45". Only the leading field can exceed 59.
					double t = Math.Round(a * Math.Pow(60, fields - 1) * (ms ? 1000 : 1));
					// a is replaced by the rounded count so that the sign test at the end sees
					// whether anything nonzero survived rounding.
					a = t;
					retVal = "";
					if (ms) {
						retVal = sep + (t % 1000).ToString("000");
						t = Math.Floor(t / 1000);
					}
					for (int i = 1; i < fields; i++) {
						retVal = sep + (t % 60).ToString("0") + retVal;
						t = Math.Floor(t / 60);
					}
					retVal = t.ToString("0") + retVal;
					break;
				case "ft":
					double units = Math.Round(a * 12 * den);
					a = units;
					double feet = Math.Floor(units / (12 * den));
					units -= feet * 12 * den;
					double inches = Math.Floor(units / den);
					retVal = feet.ToString("0") + sep;
					// editMode is passed as the editable flag, so the single-key form is used only
					// while editing. Inches and numerator become one hex digit each and the
					// denominator is written "0": 5 ft 10 3/16 in with den 16 shows "5.A.3.0".
					if (NeedToUse16KeyMethod(editMode, false, unitSymbol)) {
						// single keys for inches and numerator, the denominator is the value's own
						retVal += Hex(inches) + sep + Hex(units - inches * den) + sep + "0";
					} else {
						retVal += inches.ToString("0") + sep + Fraction(units - inches * den, den, editMode);
					}
					break;
				default:
					units = Math.Round(a * den);
					a = units;
					double whole = Math.Floor(units / den);
					// For 2.75 with den 4, units is 11 and whole is 2, which gives "2.3.4" before
					// any reduction by Fraction.
					retVal = whole.ToString("0") + sep + Fraction(units - whole * den, den, editMode);
					break;
			}
			// At this point a holds the rounded count, so a negative value that rounds to nothing,
			// such as -0.0001 ft at den 16, shows without a minus sign.
			return (value < 0 && a > 0 ? App.NegativeSign : "") + retVal;
		}

		public static double ConvertDisplayStringToDouble(string displayString, string unitSymbol, bool displayAsDecimal, ref int fractionDenominator, bool editable) {
			string unit = unitSymbol.ToLower(), sep = App.NumberDecimalSeparator;
			// A sign is recognized only at the start. Every occurrence is then stripped before the
			// fields are parsed.
			bool negative = displayString.IndexOf(App.NegativeSign) == 0;
			int radix = Radix(unit);
			if (radix == 10 && (displayAsDecimal || unit == "")) {
				// "1.23X-5" gives 1.23 × 10^-5, and text without an X is a plain number. Num
				// parses with the current culture, so the separator must be that culture's.
				string[] mantissaExponent = displayString.Split('X');
				double retVal = Num(mantissaExponent[0]);
				return mantissaExponent.Length > 1 ? retVal * Math.Pow(10, Num(mantissaExponent[1])) : retVal;
			}
			string s = displayString.Replace(App.NegativeSign, "");
			double r = 0;
			if (radix != 10) {
				// Only digits of that radix parse. "1A" in hex gives 26, and an empty string gives
				// 0.
				r = s == "" ? 0 : Convert.ToInt64(s, radix);
			} else {
				string[] p = (NeedToUse16KeyMethod(editable, false, unitSymbol) && s.IndexOf(sep) < 0) ? Split16(s) : s.Split(sep.ToCharArray());
				switch (unit) {
					case "deg":
					case "hr":
					case "min":
					case "s":
						int fields = SexagesimalFields(unit);
						for (int i = 0; i < fields; i++) {
							r = r * 60 + Part(p, i);
						}
						if (p.Length > fields) {
							r += Num("0" + sep + p[fields]);
						}
						r /= Math.Pow(60, fields - 1);
						break;
					case "ft":
						r = Part(p, 0) + (Part(p, 1) + Part(p, 2) / Denominator(p, 3, ref fractionDenominator, editable)) / 12;
						break;
					default:
						r = Part(p, 0) + Part(p, 1) / Denominator(p, 2, ref fractionDenominator, editable);
						break;
				}
			}
			return negative ? -r : r;
		}

		#region display helpers
		static int Radix(string unit) {
			switch (unit) {
				case "bin":
					return 2;
				case "oct":
					return 8;
				case "hex":
					return 16;
				default:
					return 10;
			}
		}

		static int SexagesimalFields(string unit) {
			return unit == "s" ? 1 : unit == "min" ? 2 : 3;
		}

		// decimal places or significant figures; beyond the threshold (or where nothing would show) mantissa "X" exponent
		static string FormatDecimal(double value, string quantityName, bool editMode) {
			bool places = App.Settings.PrecisionMethod == Enums.DisplayPrecisionMethods.DecimalPlaces;
			// In decimal-places mode a Currency quantity always gets 2 places, whatever the
			// setting says.
			int digits = places ? (quantityName == "Currency" ? 2 : App.Settings.PrecisionDecimalPlaces) : App.Settings.PrecisionSigFigs;
			int threshold = places ? App.Settings.PrecisionDecimalThreshold : App.Settings.PrecisionSigFigThreshold;
			double a = Math.Abs(value);
			if (a == 0) {
				// This turns a negative zero into plain zero, so no minus sign is formatted for
				// it.
				value = 0;
			}
			int exponent = a == 0 ? 0 : (int)Math.Floor(Math.Log10(a));
			// With significant figures, 9.996 at 3 digits rounds to 10.0. Raising the exponent to
			// 1 makes places2 equal 3 - 1 - 1 = 1, which shows "10.0" instead of "10.00" with an
			// extra figure.
			if (!places && a != 0 && Math.Round(a / Math.Pow(10, exponent), digits - 1) >= 10) {
				exponent += 1;
			}
			// Scientific form is used when the exponent reaches the threshold. It is also used, in
			// places mode, when the value rounds to zero, or in sig-fig mode when the exponent
			// falls below -threshold. With 3 sig figs and threshold 4, 0.000012345 gives
			// "1.23X-5". With 2 places, 0.001 rounds to 0 and gives "1.00X-3".
			if (a != 0 && (exponent >= threshold || (places ? Math.Round(a, digits) == 0 : exponent < -threshold))) {
				int decimals = places ? digits : digits - 1;
				double mantissa = value / Math.Pow(10, exponent);
				// Rounding can push the mantissa to 10. With 2 decimals, 9.999 would print
				// "10.00", so it becomes 0.9999 with the exponent raised by one, which prints
				// "1.00".
				if (Math.Round(Math.Abs(mantissa), decimals) >= 10) {
					mantissa /= 10;
					exponent += 1;
				}
				string m = mantissa.ToString(decimals > 0 ? "0." + new string('0', decimals) : "0");
				// While editing, trailing zeros and a bare separator are cut, so "1.00X-3" becomes
				// "1X-3" and "2.50X4" becomes "2.5X4".
				if (editMode && m.IndexOf(App.NumberDecimalSeparator) > 0) {
					m = m.TrimEnd('0');
					if (m.EndsWith(App.NumberDecimalSeparator)) {
						m = m.Substring(0, m.Length - App.NumberDecimalSeparator.Length);
					}
				}
				return m + "X" + exponent.ToString();
			}
			if (!places && exponent - digits + 1 > 0) {
				// Figures below the last significant one are zeroed. For 123456 at 3 figures the
				// scale is 1000, which gives 123000 with places2 of 0.
				double scale = Math.Pow(10, exponent - digits + 1);
				value = Math.Round(value / scale) * scale;
			}
			int places2 = places ? digits : Math.Max(0, digits - 1 - exponent);
			return value.ToString((editMode ? "0" : App.NumberFormatString) + (places2 > 0 ? "." + new string('0', places2) : ""));
		}

		// "numerator.denominator"; the display reduces it when the settings ask for least common denominators
		static string Fraction(double numerator, int den, bool editMode) {
			// When not editing, 8/16 reduces by Gcd 8 to "1.2". A numerator of 0 is skipped, which
			// keeps "0.16" rather than reducing by Gcd(0, 16) = 16. Editing keeps the denominator,
			// so the typed form reads back unchanged.
			if (!editMode && App.Settings.UseLCD && numerator > 0) {
				int g = Gcd((int)numerator, den);
				numerator /= g;
				den /= g;
			}
			return numerator.ToString("0") + App.NumberDecimalSeparator + den.ToString();
		}

		static int Gcd(int a, int b) {
			// This is Euclid's algorithm: Gcd(8, 16) calls Gcd(16, 8), which calls Gcd(8, 0),
			// which returns 8.
			return b == 0 ? a : Gcd(b, a % b);
		}

		static string Hex(double digit) {
			// A numerator of 16 or more, possible when den exceeds 16, comes back as decimal text
			// of more than one character.
			return digit < 16 ? HexDigits[(int)digit].ToString() : digit.ToString("0");
		}

		// 16 key entry "[-]feet inch numerator" -> { "[-]feet", "inch", "numerator" }, inch and numerator are single keys
		static string[] Split16(string editString) {
			string sign = editString.IndexOf(App.NegativeSign) == 0 ? App.NegativeSign : "";
			// Padding to three characters makes "34" read as 0 feet 3 inches 4.
			string s = editString.Substring(sign.Length).PadLeft(3, '0');
			string feet = "";
			foreach (char c in s.Substring(0, s.Length - 2)) {
				// Each feet key is mapped through HexDigits and its index appended as decimal
				// text. "1A3" gives feet "1", inch 10 and numerator 3, while "A03" gives feet
				// "10".
				feet += HexDigits.IndexOf(c).ToString();
			}
			// Leading zeros are trimmed so that an empty feet part becomes "0", keeping the sign:
			// "-72" gives { "-0", "7", "2" }.
			feet = feet.TrimStart('0');
			return new string[] { sign + (feet == "" ? "0" : feet), HexDigits.IndexOf(s[s.Length - 2]).ToString(), HexDigits.IndexOf(s[s.Length - 1]).ToString() };
		}

		static double Num(string s) {
			// An empty part or a lone minus sign counts as 0, so partly typed entries such as "5."
			// or "-" still parse.
			if (s == "" || s == App.NegativeSign) {
				return 0;
			}
			return double.Parse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture);
		}

		static double Part(string[] parts, int index) {
			return index < parts.Length ? Num(parts[index]) : 0;
		}

		// a denominator typed during entry becomes the value's own; missing or 0 means the value's own
		static int Denominator(string[] parts, int index, ref int fractionDenominator, bool editable) {
			int den = (int)Part(parts, index);
			if (den > 0 && editable) {
				fractionDenominator = den;
			}
			return Math.Max(1, den > 0 ? den : fractionDenominator);
		}
		#endregion

		#region special functions
		static double Poly(double x, params double[] c) {
			double r = 0;
			// This is Horner's rule with coefficients in ascending order of power. Poly(x, 1, 2,
			// 3) starts at 3, then computes 3x + 2, then (3x + 2)x + 1, which is 1 + 2x + 3x².
			for (int i = c.Length - 1; i >= 0; i--) {
				r = r * x + c[i];
			}
			return r;
		}

		// Lanczos approximation (g = 7, n = 9), reflection below 1/2
		public static double Gamma(double x) {
			if (x < 0.5) {
				// By the reflection Γ(x) = π / (sin(πx) Γ(1 - x)), the series below only ever sees
				// arguments of at least 0.5.
				return Math.PI / (Math.Sin(Math.PI * x) * Gamma(1 - x));
			}
			double[] p = { 0.99999999999980993, 676.5203681218851, -1259.1392167224028, 771.32342877765313, -176.61502916214059,
				12.507343278686905, -0.13857109526572012, 9.9843695780195716e-6, 1.5056327351493116e-7 };
			x -= 1;
			double a = p[0], t = x + 7.5;
			for (int i = 1; i < 9; i++) {
				a += p[i] / (x + i);
			}
			// t^(x+0.5) is taken as w × w, with exp(-t) multiplied into one half. This keeps the
			// intermediate products smaller than t^(x+0.5) on its own, which would overflow a
			// double at a smaller x.
			double w = Math.Pow(t, (x + 0.5) / 2);
			return Math.Sqrt(2 * Math.PI) * w * (w * Math.Exp(-t)) * a;
		}

		// Taylor series below 2.5, continued fraction of erfc above
		public static double ErrorFunction(double x) {
			double a = Math.Abs(x), r;
			if (a < 2.5) {
				double term = a, sum = a;
				// term holds (-1)^n a^(2n+1) / n! and is divided by 2n + 1 as it is added. The
				// loop stops once a term falls below 1e-17 of the running sum.
				for (int n = 1; Math.Abs(term) > 1e-17 * sum; n++) {
					term *= -a * a / n;
					sum += term / (2 * n + 1);
				}
				r = 2 / Math.Sqrt(Math.PI) * sum;
			} else {
				double f = 0;
				// The continued fraction for erfc is evaluated from its 60th level back to the
				// first, and erf is 1 - erfc. The sign is restored at the end because erf is odd.
				for (int n = 60; n > 0; n--) {
					f = n / 2.0 / (a + f);
				}
				r = 1 - Math.Exp(-a * a) / Math.Sqrt(Math.PI) / (a + f);
			}
			return x < 0 ? -r : r;
		}

		// Bessel functions: Abramowitz & Stegun 9.4.1-9.4.6 and 9.8.1-9.8.8
		public static double BesselJ0(double x) {
			double a = Math.Abs(x);
			// Up to 3 the function is a polynomial in (x/3)². Beyond 3 it is an amplitude F0 times
			// the cosine of a phase Theta0, both polynomials in 3/x. J0 is even, so only |x| is
			// used.
			if (a <= 3) {
				return Poly(a * a / 9, 1, -2.2499997, 1.2656208, -0.3163866, 0.0444479, -0.0039444, 0.0002100);
			}
			return F0(a) * Math.Cos(Theta0(a)) / Math.Sqrt(a);
		}

		public static double BesselY0(double x) {
			// Y0, Y1, K0 and K1 take x unchanged. For x of 0 or less, Math.Log returns negative
			// infinity or NaN, so the result is not finite.
			if (x <= 3) {
				return 2 / Math.PI * Math.Log(x / 2) * BesselJ0(x)
					+ Poly(x * x / 9, 0.36746691, 0.60559366, -0.74350384, 0.25300117, -0.04261214, 0.00427916, -0.00024846);
			}
			return F0(x) * Math.Sin(Theta0(x)) / Math.Sqrt(x);
		}

		public static double BesselJ1(double x) {
			double a = Math.Abs(x), r;
			if (a <= 3) {
				r = a * Poly(a * a / 9, 0.5, -0.56249985, 0.21093573, -0.03954289, 0.00443319, -0.00031761, 0.00001109);
			} else {
				r = F1(a) * Math.Cos(Theta1(a)) / Math.Sqrt(a);
			}
			return x < 0 ? -r : r;
		}

		public static double BesselY1(double x) {
			if (x <= 3) {
				return 2 / Math.PI * Math.Log(x / 2) * BesselJ1(x)
					+ Poly(x * x / 9, -0.6366198, 0.2212091, 2.1682709, -1.3164827, 0.3123951, -0.0400976, 0.0027873) / x;
			}
			return F1(x) * Math.Sin(Theta1(x)) / Math.Sqrt(x);
		}

		static double F0(double x) {
			return Poly(3 / x, 0.79788456, -0.00000077, -0.00552740, -0.00009512, 0.00137237, -0.00072805, 0.00014476);
		}

		static double Theta0(double x) {
			return x + Poly(3 / x, -0.78539816, -0.04166397, -0.00003954, 0.00262573, -0.00054125, -0.00029333, 0.00013558);
		}

		static double F1(double x) {
			return Poly(3 / x, 0.79788456, 0.00000156, 0.01659667, 0.00017105, -0.00249511, 0.00113653, -0.00020033);
		}

		static double Theta1(double x) {
			return x + Poly(3 / x, -2.35619449, 0.12499612, 0.00005650, -0.00637879, 0.00074348, 0.00079824, -0.00029166);
		}

		public static double BesselI0(double x) {
			double a = Math.Abs(x);
			// 14.0625 is 3.75², so the small-argument polynomial is in (x/3.75)². Above that
			// point, the polynomial in 3.75/x is scaled by exp(a)/√a.
			if (a < 3.75) {
				return Poly(a * a / 14.0625, 1, 3.5156229, 3.0899424, 1.2067492, 0.2659732, 0.0360768, 0.0045813);
			}
			return Math.Exp(a) / Math.Sqrt(a) * Poly(3.75 / a, 0.39894228, 0.01328592, 0.00225319, -0.00157565, 0.00916281,
				-0.02057706, 0.02635537, -0.01647633, 0.00392377);
		}

		public static double BesselI1(double x) {
			double a = Math.Abs(x), r;
			if (a < 3.75) {
				r = a * Poly(a * a / 14.0625, 0.5, 0.87890594, 0.51498869, 0.15084934, 0.02658733, 0.00301532, 0.00032411);
			} else {
				r = Math.Exp(a) / Math.Sqrt(a) * Poly(3.75 / a, 0.39894228, -0.03988024, -0.00362018, 0.00163801, -0.01031555,
					0.02282967, -0.02895312, 0.01787654, -0.00420059);
			}
			return x < 0 ? -r : r;
		}

		public static double BesselK0(double x) {
			// Up to 2 the function uses a polynomial in (x/2)² plus the log term. Above 2, the
			// polynomial in 2/x is scaled by exp(-x)/√x.
			if (x <= 2) {
				return -Math.Log(x / 2) * BesselI0(x)
					+ Poly(x * x / 4, -0.57721566, 0.42278420, 0.23069756, 0.03488590, 0.00262698, 0.00010750, 0.00000740);
			}
			return Math.Exp(-x) / Math.Sqrt(x) * Poly(2 / x, 1.25331414, -0.07832358, 0.02189568, -0.01062446, 0.00587872, -0.00251540, 0.00053208);
		}

		public static double BesselK1(double x) {
			if (x <= 2) {
				return Math.Log(x / 2) * BesselI1(x)
					+ Poly(x * x / 4, 1, 0.15443144, -0.67278579, -0.18156897, -0.01919402, -0.00110404, -0.00004686) / x;
			}
			return Math.Exp(-x) / Math.Sqrt(x) * Poly(2 / x, 1.25331414, 0.23498619, -0.03655620, 0.01504268, -0.00780353, 0.00325614, -0.00068245);
		}

		// uniform in [0, 1), seeded from the clock on first use
		public static double RND() {
			if (random == null) {
				random = new RandomNumbers();
				// The first call creates the generator and seeds it with a negative number taken
				// from the low 16 bits of the tick count, between -1 and -65536. Later calls
				// continue that sequence without reseeding.
				return random.UniformRandomNumber(-1 - (Environment.TickCount & 0xFFFF));
			}
			return random.UniformRandomNumber();
		}

		public static double SinH(double x) {
			return Math.Sinh(x);
		}

		public static double CosH(double x) {
			return Math.Cosh(x);
		}

		public static double TanH(double x) {
			return Math.Tanh(x);
		}

		public static double AsinH(double x) {
			// Working on |x| and restoring the sign avoids a + √(a² + 1) cancelling to almost
			// nothing when x is large and negative.
			double a = Math.Abs(x), r = Math.Log(a + Math.Sqrt(a * a + 1));
			return x < 0 ? -r : r;
		}

		public static double AcosH(double x) {
			// The result is real only for x ≥ 1. Below 1, Math.Sqrt of a negative number gives
			// NaN.
			return Math.Log(x + Math.Sqrt(x * x - 1));
		}

		public static double AtanH(double x) {
			// The result is finite only for |x| < 1. At x = 1 the quotient is infinite, and at x =
			// -1 the logarithm of zero is negative infinity.
			return 0.5 * Math.Log((1 + x) / (1 - x));
		}
		#endregion
	}
}
