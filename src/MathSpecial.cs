using System;

namespace FenveVo
{
	public static class MathSpecial
	{
		public static bool NeedToUse16KeyMethod(bool a, bool b, string s) { throw new NotImplementedException(); }
		public static bool NeedToUse16KeyMethod(DimensionalValue v) { throw new NotImplementedException(); }
		public static string Complete16MethodString(string s, int i) { throw new NotImplementedException(); }
		public static string CompleteDecimalDelimitedString(string s, int i) { throw new NotImplementedException(); }
		public static string ConvertDoubleToDisplayString(double d, string a, string b, bool c, bool e, ref int f) { throw new NotImplementedException(); }
		public static double ConvertDisplayStringToDouble(string s, string a, bool b, ref int c, bool d) { throw new NotImplementedException(); }
		public static double Gamma(double x) { throw new NotImplementedException(); }
		public static double ErrorFunction(double x) { throw new NotImplementedException(); }
		public static double BesselJ0(double x) { throw new NotImplementedException(); }
		public static double BesselY0(double x) { throw new NotImplementedException(); }
		public static double BesselI0(double x) { throw new NotImplementedException(); }
		public static double BesselK0(double x) { throw new NotImplementedException(); }
		public static double BesselJ1(double x) { throw new NotImplementedException(); }
		public static double BesselY1(double x) { throw new NotImplementedException(); }
		public static double BesselI1(double x) { throw new NotImplementedException(); }
		public static double BesselK1(double x) { throw new NotImplementedException(); }
		public static double RND() { throw new NotImplementedException(); }
		public static double SinH(double x) { throw new NotImplementedException(); }
		public static double CosH(double x) { throw new NotImplementedException(); }
		public static double TanH(double x) { throw new NotImplementedException(); }
		public static double AsinH(double x) { throw new NotImplementedException(); }
		public static double AcosH(double x) { throw new NotImplementedException(); }
		public static double AtanH(double x) { throw new NotImplementedException(); }
	}
}
