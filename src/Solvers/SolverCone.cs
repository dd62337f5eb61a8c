/*
 * Solves a right circular cone from any two independent user-entered measurements. The radius,
 * diameter and bottom area count as one measurement, because each fixes the base radius.
 * UserFieldValueIsValid runs first. It rejects non-positive values and angles of 90 degrees or
 * more, and it checks the new value against the other entered field. UserSetFieldValue then
 * records the field in the two-slot SpecifiedFields list and fills in the radius, diameter and
 * bottom area. Once two slots are filled, it derives every other field. Every formula works in SI
 * units read from Fields, and it reads the radius only through Fields[fiR].
 */
namespace FenveVo.Solvers
{
	using System;
	using Microsoft.WindowsCE.Forms;
	using System.Windows.Forms;

	public class SolverCone : SolverBaseControl
	{
		/// <summary>
		/// Indices into Fields, also stored in SpecifiedFields. Since -1 marks an empty slot there,
		/// no index may be -1.
		/// </summary>
		private const int fiR = 0;
		private const int fiD = 1; 
		private const int fiH = 2;
		private const int fiL = 3;
		/// <summary>
		/// The half-angle between the cone's axis and its side, held in radians. For example, R = 3
		/// and H = 4 give atan(0.75), about 0.6435.
		/// </summary>
		private const int fia = 4;
		private const int fiVolume = 5;
		private const int fiConeArea = 6;
		private const int fiBottomArea = 7;

		public SolverCone()
		{
			SolverType = Enums.Solvers.Cone;
			SchematicFiles = new string[]{"Cone"};
			// Slot [0] holds the most recently entered field and slot [1] the one entered before
			// it. Slot [1] drops out when a third field arrives.
			SpecifiedFields = new int[]{-1, -1};

			InitFields(8);
			QuantityType lengthType = App.QuantityTypes["Length"], areaType = App.QuantityTypes["Area"];

			InitField(fiR, "Radius", "R", lengthType, false);
			InitField(fiD, "Diameter", "D", lengthType, false);
			InitField(fiH, "Height", "H", lengthType, false);
			InitField(fiL, "Side Length", "L", lengthType, false);
			InitField(fia, "Angle with Vertical", "a", App.QuantityTypes["Angle"], false);
			InitField(fiVolume, "Volume", "", App.QuantityTypes["Volume"], false);
			InitField(fiConeArea, "Cone Area", "", areaType, false);
			InitField(fiBottomArea, "Bottom Area", "", areaType, false);

			InitControls();
		}

		/// <summary>
		/// Checks a new value for the given field against the other field it will be paired with,
		/// using the geometric limits L &gt; R, L &gt; H, and pi*R^2 &lt; cone area &lt; pi*L^2. If
		/// the pair cannot form a cone, it asks the user to clear the other field. It returns false
		/// only when a bound fails or the user declines.
		/// </summary>
		protected override bool UserFieldValueIsValid(SolverField field, DimensionalValue newVal)
		{
			int i = field.SolverIndex, specIndex = -1;
			bool bad = false;
			double val = 0;

			if(!ValidateFieldBound(field, newVal, 0, CheckOperator.GT))return false;

			switch(i)
			{
				case fia:
					// An angle of pi/2 would make the cone flat, with H = R/tan(a) equal to 0, so
					// the bound is written in radians and labelled in degrees.
					if(!ValidateFieldBound(field, newVal, 90 * Math.PI/180, "90 degrees", CheckOperator.LT))return false;
					break;
				case fiR:
				case fiD:
				case fiBottomArea:
					// A new radius-group value replaces any radius-group field already entered.
					// Its partner is therefore the slot that does not hold R, D or bottom area.
					specIndex = (SpecifiedFields[0] == fiR || SpecifiedFields[0] == fiD || SpecifiedFields[0] == fiBottomArea) ? SpecifiedFields[1] : SpecifiedFields[0];
					switch(i)
					{
						// Each radius-group entry is turned into a radius for comparison. For
						// example, D = 6 gives 3, and a bottom area of 28.27 gives sqrt(28.27/pi),
						// which is 3.
						case fiR: val = newVal.SIValue; break;
						case fiD: val = newVal.SIValue/2.0; break;
						case fiBottomArea: 
							val = Math.Sqrt(newVal.SIValue/Math.PI);
							break;
					}
					switch(specIndex)
					{
						// The side is the hypotenuse of R and H, so it must be longer than the
						// radius.
						case fiL: bad = (Fields[fiL].DimensionalValue.SIValue <= val); break;
						// The lateral area pi*R*L must exceed pi*R^2 because L > R. For R = 3, the
						// cone area must exceed about 28.27.
						case fiConeArea: bad = (Fields[fiConeArea].DimensionalValue.SIValue <= Math.PI*Math.Pow(val, 2)); break;
					}
					break;
				default:
					// If the field sits in a slot, its partner is the other slot. Otherwise the
					// partner is slot [0], which UserSetFieldValue shifts into slot [1] beside the
					// new entry.
					specIndex = (i == SpecifiedFields[0]) ? SpecifiedFields[1] : SpecifiedFields[0];
					switch(specIndex)
					{
						case fiR: 
						case fiD: 
						case fiBottomArea:
							// Fields[fiR] holds the radius whichever of R, D or bottom area was
							// entered, because UserSetFieldValue derives R from the other two.
							val = Fields[fiR].DimensionalValue.SIValue;
							switch(i)
							{
								case fiL: bad = (newVal.SIValue <= val); break;
								case fiConeArea: bad = (newVal.SIValue <= Math.PI*Math.Pow(val, 2)); break;
							}
							break;
						case fiH:
							// The side length must exceed the height, for the same hypotenuse
							// reason.
							if(i == fiL)bad = (newVal.SIValue <= Fields[fiH].DimensionalValue.SIValue);
							break;
						case fiL: 
							if(i == fiH)bad = (newVal.SIValue >= Fields[fiL].DimensionalValue.SIValue);
							// Because R < L, the lateral area pi*R*L stays below pi*L^2.
							if(i == fiConeArea)bad = (newVal.SIValue >= Math.PI*Math.Pow(Fields[fiL].DimensionalValue.SIValue, 2));
							break;
						case fiVolume:
							// Volume and cone area cannot be paired, since UserSetFieldValue has
							// no solution for that pair and throws.
							bad = (i == fiConeArea);
							break;
						case fiConeArea: 
							// A new side length L must give pi*L^2 greater than the cone area
							// already entered.
							bad = (i == fiVolume) || (i == fiL && Math.PI*Math.Pow(newVal.SIValue, 2) <= Fields[fiConeArea].DimensionalValue.SIValue); 
							break;
					}
					break;
			}

			// bad is only set after specIndex names a real field. Declining the prompt rejects the
			// new value and leaves both fields as they were.
			if(bad && !PromptToClearIncompatibleField(field, Fields[specIndex])) return false;
			return true;
		}

		/// <summary>
		/// Handles an accepted user entry. It updates SpecifiedFields so that at most two fields
		/// keep UserSet, completes the radius group, and then picks a branch by which fields are
		/// user-set to compute the rest. It tests the radius group first, then H, L and a. This
		/// order means each unordered pair is handled by exactly one branch.
		/// </summary>
		protected override void UserSetFieldValue(object sender, SolverFieldEventArgs e)
		{
			int i = e.SolverField.SolverIndex; 

			// Entering the newest field again leaves the slots unchanged and just recomputes.
			if(i != SpecifiedFields[0])
			{
				if(i == SpecifiedFields[1])
				{
					// Re-entering the older field swaps the slots so that it becomes the newest.
					SpecifiedFields[1] = SpecifiedFields[0];
					SpecifiedFields[0] = i;
				}
				else
				{
					// Two radius-group fields describe the same dimension. An earlier one is
					// therefore unmarked and removed so the new one does not pair with it.
					if(i == fiR || i == fiD || i == fiBottomArea)
					{
						if(SpecifiedFields[0] == fiR || SpecifiedFields[0] == fiD || SpecifiedFields[0] == fiBottomArea)
						{
							Fields[SpecifiedFields[0]].UserSet = false;
							SpecifiedFields[0] = -1;
						}
						if(SpecifiedFields[1] == fiR || SpecifiedFields[1] == fiD || SpecifiedFields[1] == fiBottomArea)
						{
							Fields[SpecifiedFields[1]].UserSet = false;
							SpecifiedFields[1] = -1;
						}
					}

					// The previous newest field moves to slot [1]. Any field pushed out of slot
					// [1] loses UserSet, so only the two fields in the slots stay user-set.
					if(SpecifiedFields[0] != -1)
					{
						if(SpecifiedFields[1] != -1)Fields[SpecifiedFields[1]].UserSet = false;
						SpecifiedFields[1] = SpecifiedFields[0];
					}
					SpecifiedFields[0] = i;
				}
			}

			// This runs after the slots settle and before any value is recomputed.
			ClearUnspecifiedFields();

			//Set up the ancillary fields
			if(Fields[fiR].UserSet)
			{
				// The radius, diameter and bottom area are completed first, so every later formula
				// can read Fields[fiR] alone.
				Calculate_D_and_BottomArea();
			}
			else if(Fields[fiD].UserSet)
			{
				Fields[fiR].SetCalculatedValue(Fields[fiD].DimensionalValue.SIValue/2.0);
				Fields[fiBottomArea].SetCalculatedValue(Math.PI*Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2));
			}
			else if(Fields[fiBottomArea].UserSet)
			{
				Fields[fiR].SetCalculatedValue(Math.Sqrt(Fields[fiBottomArea].DimensionalValue.SIValue/Math.PI));
				Fields[fiD].SetCalculatedValue(2 * Fields[fiR].DimensionalValue.SIValue);
			}

			// With only one slot filled, only the radius group is derived, and the other fields
			// keep whatever the clear step left.
			if(SpecifiedFields[0] != -1 && SpecifiedFields[1] != -1)
			{
				if(Fields[fiR].UserSet || Fields[fiD].UserSet || Fields[fiBottomArea].UserSet)
				{
					if(Fields[fiH].UserSet)
					{
						// Worked example: R = 3 and H = 4 give L = 5, a of about 0.6435, volume
						// 12*pi (about 37.70) and cone area 15*pi (about 47.12).
						Fields[fiL].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) + Math.Pow(Fields[fiH].DimensionalValue.SIValue, 2)));
						Fields[fia].SetCalculatedValue(Math.Atan(Fields[fiR].DimensionalValue.SIValue/Fields[fiH].DimensionalValue.SIValue));
						Fields[fiVolume].SetCalculatedValue(Math.PI*Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2)*Fields[fiH].DimensionalValue.SIValue/3.0);
						Fields[fiConeArea].SetCalculatedValue(Math.PI*Fields[fiR].DimensionalValue.SIValue*Fields[fiL].DimensionalValue.SIValue);
					}
					else if(Fields[fiL].UserSet)
					{
						Fields[fiH].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiL].DimensionalValue.SIValue, 2) - Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2)));
						Fields[fia].SetCalculatedValue(Math.Atan(Fields[fiR].DimensionalValue.SIValue/Fields[fiH].DimensionalValue.SIValue));
						Fields[fiVolume].SetCalculatedValue(Math.PI*Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2)*Fields[fiH].DimensionalValue.SIValue/3.0);
						Fields[fiConeArea].SetCalculatedValue(Math.PI*Fields[fiR].DimensionalValue.SIValue*Fields[fiL].DimensionalValue.SIValue);
					}
					else if(Fields[fia].UserSet)
					{
						// H = R/tan(a). For R = 3 and a = atan(0.75), H = 4.
						Fields[fiH].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue/Math.Tan(Fields[fia].DimensionalValue.SIValue));
						Fields[fiL].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) + Math.Pow(Fields[fiH].DimensionalValue.SIValue, 2)));
						Fields[fiVolume].SetCalculatedValue(Math.PI*Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2)*Fields[fiH].DimensionalValue.SIValue/3.0);
						Fields[fiConeArea].SetCalculatedValue(Math.PI*Fields[fiR].DimensionalValue.SIValue*Fields[fiL].DimensionalValue.SIValue);
					}
					else if(Fields[fiVolume].UserSet)
					{
						// Solves V = pi*R^2*H/3 for the height. For V = 12*pi and R = 3, H =
						// 36*pi/(9*pi) = 4.
						Fields[fiH].SetCalculatedValue(3*Fields[fiVolume].DimensionalValue.SIValue/(Math.PI*Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2)));
						Fields[fia].SetCalculatedValue(Math.Atan(Fields[fiR].DimensionalValue.SIValue/Fields[fiH].DimensionalValue.SIValue));
						Fields[fiL].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) + Math.Pow(Fields[fiH].DimensionalValue.SIValue, 2)));
						Fields[fiConeArea].SetCalculatedValue(Math.PI*Fields[fiR].DimensionalValue.SIValue*Fields[fiL].DimensionalValue.SIValue);
					}
					else if(Fields[fiConeArea].UserSet)
					{
						// Solves cone area = pi*R*L for the side. The validation keeps L > R, so
						// the square root for H below stays real.
						Fields[fiL].SetCalculatedValue(Fields[fiConeArea].DimensionalValue.SIValue/(Math.PI*Fields[fiR].DimensionalValue.SIValue));
						Fields[fiH].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiL].DimensionalValue.SIValue, 2) - Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2)));
						Fields[fia].SetCalculatedValue(Math.Atan(Fields[fiR].DimensionalValue.SIValue/Fields[fiH].DimensionalValue.SIValue));
						Fields[fiVolume].SetCalculatedValue(Math.PI*Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2)*Fields[fiH].DimensionalValue.SIValue/3.0);
					}
				}
				else if(Fields[fiH].UserSet)
				{
					if(Fields[fiL].UserSet)
					{
						// Pythagoras with the side as hypotenuse: L = 5 and H = 4 give R = 3.
						Fields[fiR].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiL].DimensionalValue.SIValue, 2) - Math.Pow(Fields[fiH].DimensionalValue.SIValue, 2)));
						Calculate_D_and_BottomArea();
						Fields[fia].SetCalculatedValue(Math.Atan(Fields[fiR].DimensionalValue.SIValue/Fields[fiH].DimensionalValue.SIValue));
						Fields[fiVolume].SetCalculatedValue(Math.PI*Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2)*Fields[fiH].DimensionalValue.SIValue/3.0);
						Fields[fiConeArea].SetCalculatedValue(Math.PI*Fields[fiR].DimensionalValue.SIValue*Fields[fiL].DimensionalValue.SIValue);
					}
					else if(Fields[fia].UserSet)
					{
						Fields[fiR].SetCalculatedValue(Fields[fiH].DimensionalValue.SIValue*Math.Tan(Fields[fia].DimensionalValue.SIValue));
						Calculate_D_and_BottomArea();
						Fields[fiL].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) + Math.Pow(Fields[fiH].DimensionalValue.SIValue, 2)));
						Fields[fiVolume].SetCalculatedValue(Math.PI*Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2)*Fields[fiH].DimensionalValue.SIValue/3.0);
						Fields[fiConeArea].SetCalculatedValue(Math.PI*Fields[fiR].DimensionalValue.SIValue*Fields[fiL].DimensionalValue.SIValue);
					}
					else if(Fields[fiVolume].UserSet)
					{
						Fields[fiR].SetCalculatedValue(Math.Sqrt(3*Fields[fiVolume].DimensionalValue.SIValue/(Math.PI*Fields[fiH].DimensionalValue.SIValue)));
						Calculate_D_and_BottomArea();
						Fields[fia].SetCalculatedValue(Math.Atan(Fields[fiR].DimensionalValue.SIValue/Fields[fiH].DimensionalValue.SIValue));
						Fields[fiL].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) + Math.Pow(Fields[fiH].DimensionalValue.SIValue, 2)));
						Fields[fiConeArea].SetCalculatedValue(Math.PI*Fields[fiR].DimensionalValue.SIValue*Fields[fiL].DimensionalValue.SIValue);
					}
					else if(Fields[fiConeArea].UserSet)
					{
						// The angle has no closed form from cone area and height, so it is found
						// by bisection. The radius and the rest then follow from the angle.
						Fields[fia].SetCalculatedValue(Find_a_From_ConeArea_and_H(Fields[fiConeArea].DimensionalValue.SIValue, Fields[fiH].DimensionalValue.SIValue));
						Fields[fiR].SetCalculatedValue(Fields[fiH].DimensionalValue.SIValue*Math.Tan(Fields[fia].DimensionalValue.SIValue));
						Calculate_D_and_BottomArea();
						Fields[fiL].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) + Math.Pow(Fields[fiH].DimensionalValue.SIValue, 2)));
						Fields[fiVolume].SetCalculatedValue(Math.PI*Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2)*Fields[fiH].DimensionalValue.SIValue/3.0);
					}
				}
				else if(Fields[fiL].UserSet)
				{
					if(Fields[fia].UserSet)
					{
						Fields[fiR].SetCalculatedValue(Fields[fiL].DimensionalValue.SIValue*Math.Sin(Fields[fia].DimensionalValue.SIValue));
						Calculate_D_and_BottomArea();
						Fields[fiH].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiL].DimensionalValue.SIValue, 2) - Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2)));
						Fields[fiVolume].SetCalculatedValue(Math.PI*Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2)*Fields[fiH].DimensionalValue.SIValue/3.0);
						Fields[fiConeArea].SetCalculatedValue(Math.PI*Fields[fiR].DimensionalValue.SIValue*Fields[fiL].DimensionalValue.SIValue);
					}
					else if(Fields[fiVolume].UserSet)
					{
						// The angle has no closed form from volume and side length either, so it
						// is found by bisection before the radius.
						Fields[fia].SetCalculatedValue(Find_a_From_Volume_and_L(Fields[fiVolume].DimensionalValue.SIValue, Fields[fiL].DimensionalValue.SIValue));
						Fields[fiR].SetCalculatedValue(Fields[fiL].DimensionalValue.SIValue*Math.Sin(Fields[fia].DimensionalValue.SIValue));
						Calculate_D_and_BottomArea();
						Fields[fiH].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiL].DimensionalValue.SIValue, 2) - Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2)));
						Fields[fiConeArea].SetCalculatedValue(Math.PI*Fields[fiR].DimensionalValue.SIValue*Fields[fiL].DimensionalValue.SIValue);
					}
					else if(Fields[fiConeArea].UserSet)
					{
						// Since R = L*sin(a), cone area = pi*L^2*sin(a), so a =
						// asin(area/(pi*L^2)). For 15*pi and L = 5 this gives asin(0.6), about
						// 0.6435. The validation keeps the argument below 1.
						Fields[fia].SetCalculatedValue(Math.Asin(Fields[fiConeArea].DimensionalValue.SIValue/(Math.PI*Math.Pow(Fields[fiL].DimensionalValue.SIValue, 2))));
						Fields[fiR].SetCalculatedValue(Fields[fiL].DimensionalValue.SIValue*Math.Sin(Fields[fia].DimensionalValue.SIValue));
						Calculate_D_and_BottomArea();
						Fields[fiH].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiL].DimensionalValue.SIValue, 2) - Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2)));
						Fields[fiVolume].SetCalculatedValue(Math.PI*Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2)*Fields[fiH].DimensionalValue.SIValue/3.0);
					}
				}
				else if(Fields[fia].UserSet)
				{
					if(Fields[fiVolume].UserSet)
					{
						// From V = pi*R^3/(3*tan(a)), R is the cube root of 3*V*tan(a)/pi. For V =
						// 12*pi and tan(a) = 0.75 this gives cbrt(27) = 3.
						Fields[fiR].SetCalculatedValue(Math.Pow(3*Fields[fiVolume].DimensionalValue.SIValue*Math.Tan(Fields[fia].DimensionalValue.SIValue)/Math.PI, (double)1/3));
						Calculate_D_and_BottomArea();
						Fields[fiH].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue/Math.Tan(Fields[fia].DimensionalValue.SIValue));
						Fields[fiL].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) + Math.Pow(Fields[fiH].DimensionalValue.SIValue, 2)));
						Fields[fiConeArea].SetCalculatedValue(Math.PI*Fields[fiR].DimensionalValue.SIValue*Fields[fiL].DimensionalValue.SIValue);
					}
					else if(Fields[fiConeArea].UserSet)
					{
						// With L = R/sin(a), cone area = pi*R^2/sin(a), so R =
						// sqrt(area*sin(a)/pi). For 15*pi and sin(a) = 0.6 this gives R = 3.
						Fields[fiR].SetCalculatedValue(Math.Sqrt(Fields[fiConeArea].DimensionalValue.SIValue*Math.Sin(Fields[fia].DimensionalValue.SIValue)/Math.PI));
						Calculate_D_and_BottomArea();
						Fields[fiH].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue/Math.Tan(Fields[fia].DimensionalValue.SIValue));
						Fields[fiL].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) + Math.Pow(Fields[fiH].DimensionalValue.SIValue, 2)));
						Fields[fiVolume].SetCalculatedValue(Math.PI*Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2)*Fields[fiH].DimensionalValue.SIValue/3.0);
					}
				}
				else if(Fields[fiVolume].UserSet && Fields[fiConeArea].UserSet)
				{
					// Volume and lateral area together do not fix the cone's shape. The validation
					// prompts to clear one of them before this point is normally reached.
					throw new Exception("Other dimensions indeterminate when Volume and Cone Area are specified.");
				}
			}
			// Redraws the list after the computed fields have changed.
			lstData.Refresh();
		}

		/// <summary>
		/// Derives the diameter and bottom area from Fields[fiR], so it must run after R has been
		/// set.
		/// </summary>
		private void Calculate_D_and_BottomArea()
		{
			Fields[fiD].SetCalculatedValue(2 * Fields[fiR].DimensionalValue.SIValue);
			Fields[fiBottomArea].SetCalculatedValue(Math.PI*Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2));
		}

		/// <summary>
		/// Bisection starts at a tiny positive angle, which avoids a zero residual at a = 0. While
		/// the interval is wider than tol, it moves whichever end shares the midpoint's residual
		/// sign, keeping the sign change inside the interval. Example: H = 4 and cone area 15*pi
		/// need tan(a)/cos(a) = 0.9375, which gives about 0.6435.
		/// </summary>
		private double Find_a_From_ConeArea_and_H(double ConeArea, double H)
		{
			//Solves equation ConeArea = PI*H^2*Tan(a) / Cos(a)
			const double tol = 1e-12;
			double a1 = 1e-10, a2 = Math.PI, result1;

			result1 = Function_for_a_From_ConeArea_and_H(ConeArea, H, a1);
			do
			{
				double aMid = (a1 + a2)/2.0;
				double mid_res = Function_for_a_From_ConeArea_and_H(ConeArea, H, aMid);

				if((mid_res > 0 && result1 > 0) || (mid_res < 0 && result1 < 0))
				{
					a1 = aMid;
					result1 = mid_res;
				}
				else a2 = aMid;
			}
			while(Math.Abs(a1 - a2) > tol);
			return (a1 + a2)/2.0;
		}

		/// <summary>
		/// The residual is positive while the cone area for angle a is still below the target.
		/// </summary>
		private double Function_for_a_From_ConeArea_and_H(double ConeArea, double H, double a)
		{
			// From equation: ConeArea = PI*H^2*Tan(a) / Cos(a)
			return ConeArea - Math.PI*Math.Pow(H, 2)*Math.Tan(a)/Math.Cos(a);
		}

		/// <summary>
		/// Uses the same bisection scheme with the upper end capped. Example: L = 5 and V = 12*pi
		/// need sin(a)^2*cos(a) = 0.288, which gives a of about 0.6435, below atan(sqrt(2)) of
		/// about 0.9553.
		/// </summary>
		private double Find_a_From_Volume_and_L(double Volume, double L)
		{
			//Solves equation Volume = PI*(L*Sin(a))^3 / (3*Tan(a))
			//the volume grows with a up to the largest cone of side L, at Tan(a) = Sqrt(2): search below it
			const double tol = 1e-12;
			double a1 = 1e-10, a2 = Math.Atan(Math.Sqrt(2)), result1;

			result1 = Function_for_a_From_Volume_and_L(Volume, L, a1);
			do
			{
				double aMid = (a1 + a2)/2.0;
				double mid_res = Function_for_a_From_Volume_and_L(Volume, L, aMid);

				if((mid_res > 0 && result1 > 0) || (mid_res < 0 && result1 < 0))
				{
					a1 = aMid;
					result1 = mid_res;
				}
				else a2 = aMid;
			}
			while(Math.Abs(a1 - a2) > tol);
			return (a1 + a2)/2.0;
		}

		/// <summary>
		/// The residual is positive while the volume for angle a is still below the target.
		/// </summary>
		private double Function_for_a_From_Volume_and_L(double Volume, double L, double a)
		{
			// From equation: Volume = PI*(L*Sin(a))^3 / (3*Tan(a))
			return Volume - Math.PI*Math.Pow(L*Math.Sin(a), 3)/(3.0*Math.Tan(a));
		}
	}
}
