/*
 * Solves an oblique triangle from three entered values, using the angle sum, the law of sines, the
 * law of cosines and Heron's formula. SpecifiedFields holds up to three user-set field indices,
 * newest in slot 0, and an entry beyond three unsets the oldest. The set handler reorders that
 * list and fills the third angle when two are entered. Once all three slots are filled, it picks a
 * solving path by the first entered side and shows a message for two sides with a non-included
 * angle.
 */
using System;
using System.Windows.Forms;
using FenveVo.Enums;
using Advantage = FenveVo;

namespace FenveVo.Solvers
{
	public class SolverTriangleOblique : SolverBaseControl
	{		
		public SolverTriangleOblique()
		{
			SolverType = Advantage.Enums.Solvers.TriangleOblique;
			SchematicFiles = new string[]{"TriangleOblique"};
			SpecifiedFields = new int[]{-1,-1,-1};
			
			InitFields(7);
				QuantityType lengthQType = App.QuantityTypes["Length"];
				QuantityType angleQType = App.QuantityTypes["Angle"];
				InitField(fiA, 		"Side A", 	"A", 		lengthQType, false);
				InitField(fiB, 		"Side B", 	"B", 		lengthQType, false);
				InitField(fiC, 		"Side C", 	"C", 		lengthQType, false);
				InitField(fia, 		"Angle a", 	"a", 		angleQType, false);
				InitField(fib, 		"Angle b", 	"b", 		angleQType, false);
				InitField(fic, 		"Angle c", 	"c", 		angleQType, false);
				InitField(fiArea, 	"Area", 	"", 		App.QuantityTypes["Area"], true);
			InitControls();
		}
		
		const int fiA = 0;
		const int fiB = 1;
		const int fiC = 2;
		const int fia = 3;
		const int fib = 4;
		const int fic = 5;
		const int fiArea = 6;
		
		
		protected override bool UserFieldValueIsValid(SolverField field, DimensionalValue newVal)
		{
			int index = field.SolverIndex;
			
			if( !ValidateFieldBound(field, newVal, 0.0, CheckOperator.GT) ) return false;
			
			switch(index)
			{
				case fia:
				case fib:
				case fic:
					// Angles are held in radians as SI values, so the upper bound is pi, shown to
					// the user as 180 degrees. Together with the check above, an angle must lie
					// strictly between 0 and pi.
					if( !ValidateFieldBound(field, newVal, Math.PI, "180 degrees", CheckOperator.LT) ) return false;
					break;
			}
			
			return true;
		}
		
		protected override void UserSetFieldValue(object sender, SolverFieldEventArgs e)
		{
			int index = e.SolverField.SolverIndex;

			bool bAnglesComputed = false;
			bool bInsufficientInfo = false;
			
			// Re-entering the newest field leaves the order alone. Re-entering one already in slot
			// 1 or 2 moves it to the front without dropping anything.
			if( index != SpecifiedFields[0] )
			{
				//push back the new selection
				if( index == SpecifiedFields[1] )
				{
					SpecifiedFields[1] = SpecifiedFields[0];
					SpecifiedFields[0] = index;
				}
				else if( index == SpecifiedFields[2] )
				{
					SpecifiedFields[2] = SpecifiedFields[1];
					SpecifiedFields[1] = SpecifiedFields[0];
					SpecifiedFields[0] = index;
				}
				else
				{					
					//when the angles are changed, clear previously specified angles, if any
					if( index == fia || index == fib || index == fic )
					{
						// When a new angle arrives and the two newest entries are already angles,
						// the older of those two is unset and its slot emptied. The slide below
						// then stops at that gap, so slot 2 survives instead of being pushed out.
						if( SpecifiedFields[0] == fia || SpecifiedFields[0] == fib || SpecifiedFields[0] == fic)
						{
							if( SpecifiedFields[1] == fia || SpecifiedFields[1] == fib || SpecifiedFields[1] == fic)
							{
								Fields[SpecifiedFields[1]].UserSet = false;
								SpecifiedFields[1] = -1;							
							}
						}
					}
					
					//slide back the prev specified fields, then add the new selection to the SF list
					if( SpecifiedFields[0] != -1 )
					{
						// A full list loses its oldest entry: slot 2 is unset before the slots
						// shift down by one. For example, [C, B, A] plus a new a gives [a, C, B]
						// with A unset.
						if( SpecifiedFields[1] != -1 )
						{
							if( SpecifiedFields[2] != -1 )
							{
								Fields[SpecifiedFields[2]].UserSet = false;							
							}
							SpecifiedFields[2] = SpecifiedFields[1];
						}
						SpecifiedFields[1] = SpecifiedFields[0];
					}
					
					SpecifiedFields[0] = index;				
				}
			}

			
			ClearUnspecifiedFields();
				
			//calculate the angle at the end
			if(  Fields[fia].UserSet && Fields[fib].UserSet )
			{
				Fields[fic].SetCalculatedValue( Math.PI - Fields[fia].DimensionalValue.SIValue - Fields[fib].DimensionalValue.SIValue);
				bAnglesComputed = true;
			}
			else if(  Fields[fia].UserSet && Fields[fic].UserSet )
			{
				Fields[fib].SetCalculatedValue( Math.PI - Fields[fia].DimensionalValue.SIValue - Fields[fic].DimensionalValue.SIValue);
				bAnglesComputed = true;
			}
			else if(  Fields[fib].UserSet && Fields[fic].UserSet )
			{
				Fields[fia].SetCalculatedValue( Math.PI - Fields[fib].DimensionalValue.SIValue - Fields[fic].DimensionalValue.SIValue);
				bAnglesComputed = true;
			}
			
			//if were totally cool, run the caclulations....
			if( SpecifiedFields[0] != -1 &&  
				SpecifiedFields[1] != -1 &&  
				SpecifiedFields[2] != -1    )
			{
				// Sides are tested in the order A, B, C, so when several sides were entered the
				// first of them picks the path.
				if( Fields[fiA].UserSet )
				{
					if(bAnglesComputed)
					{
						// Law of sines from side A. With A = 10, a = 30 and b = 60 degrees, c is
						// 90 degrees, B = 10 × sin 60 / sin 30 ≈ 17.32 and C = 20.
						Fields[fiB].SetCalculatedValue(Fields[fiA].DimensionalValue.SIValue * ( Math.Sin(Fields[fib].DimensionalValue.SIValue) / Math.Sin(Fields[fia].DimensionalValue.SIValue )));
						Fields[fiC].SetCalculatedValue(Fields[fiA].DimensionalValue.SIValue * ( Math.Sin(Fields[fic].DimensionalValue.SIValue) / Math.Sin(Fields[fia].DimensionalValue.SIValue )));
						
						CalculateArea();
					}
					else if( Fields[fiB].UserSet )
					{
						if( Fields[fiC].UserSet )
						{
							// With all three sides, a and c come from the law of cosines and b
							// from the angle sum.
							Fields[fia].SetCalculatedValue(CalculateAngleBySides(Fields[fiB].DimensionalValue.SIValue, Fields[fiC].DimensionalValue.SIValue, Fields[fiA].DimensionalValue.SIValue));									
							Fields[fic].SetCalculatedValue(CalculateAngleBySides(Fields[fiA].DimensionalValue.SIValue, Fields[fiB].DimensionalValue.SIValue, Fields[fiC].DimensionalValue.SIValue));
							Fields[fib].SetCalculatedValue(Math.PI - Fields[fia].DimensionalValue.SIValue - Fields[fic].DimensionalValue.SIValue);
							
							CalculateArea();
						}
						else if( Fields[fia].UserSet || Fields[fib].UserSet )
						{
							// Two sides with an angle that is not between them is not solved here,
							// so the message below is raised instead.
							bInsufficientInfo = true;
						}
						else if( Fields[fic].UserSet)
						{
							// Sides A and B with their included angle c: C comes from the law of
							// cosines, then a from the three sides and b from the angle sum.
							Fields[fiC].SetCalculatedValue(CalculateSideByTwoSidesAndIncludedAngle(Fields[fiA].DimensionalValue.SIValue,Fields[fiB].DimensionalValue.SIValue,Fields[fic].DimensionalValue.SIValue));
							Fields[fia].SetCalculatedValue(CalculateAngleBySides(Fields[fiB].DimensionalValue.SIValue, Fields[fiC].DimensionalValue.SIValue, Fields[fiA].DimensionalValue.SIValue));
							Fields[fib].SetCalculatedValue(Math.PI - Fields[fia].DimensionalValue.SIValue - Fields[fic].DimensionalValue.SIValue);

							CalculateArea();
						}
						else if( Fields[fiArea].UserSet)
						{
							
						}						
					}
					else if( Fields[fiC].UserSet )
					{
						if( Fields[fib].UserSet )
						{
							Fields[fiB].SetCalculatedValue( CalculateSideByTwoSidesAndIncludedAngle(Fields[fiA].DimensionalValue.SIValue,Fields[fiC].DimensionalValue.SIValue,Fields[fib].DimensionalValue.SIValue));
							Fields[fia].SetCalculatedValue(CalculateAngleBySides(Fields[fiB].DimensionalValue.SIValue, Fields[fiC].DimensionalValue.SIValue, Fields[fiA].DimensionalValue.SIValue));									
							Fields[fic].SetCalculatedValue(Math.PI - Fields[fia].DimensionalValue.SIValue - Fields[fib].DimensionalValue.SIValue);
							
							CalculateArea();
						}
						else if( Fields[fia].UserSet || Fields[fic].UserSet )
						{
							bInsufficientInfo = true;
						}
						else if( Fields[fiArea].UserSet)
						{
							
						}						
					}
					else if( Fields[fiArea].UserSet)
					{
						
					}
				}
				else if( Fields[fiB].UserSet )
				{
					if(bAnglesComputed)
					{
						Fields[fiA].SetCalculatedValue( Fields[fiB].DimensionalValue.SIValue * Math.Sin( Fields[fia].DimensionalValue.SIValue ) / Math.Sin( Fields[fib].DimensionalValue.SIValue ) );
						Fields[fiC].SetCalculatedValue( Fields[fiA].DimensionalValue.SIValue * Math.Sin( Fields[fic].DimensionalValue.SIValue ) / Math.Sin( Fields[fia].DimensionalValue.SIValue ) );
						
						CalculateArea();
					}
					else if( Fields[fiC].UserSet )
					{
						if( Fields[fia].UserSet )
						{
							// Sides B and C with included angle a: A comes first, then c from the
							// sides and b from the angle sum.
							Fields[fiA].SetCalculatedValue(CalculateSideByTwoSidesAndIncludedAngle(Fields[fiB].DimensionalValue.SIValue,Fields[fiC].DimensionalValue.SIValue,Fields[fia].DimensionalValue.SIValue));
							Fields[fic].SetCalculatedValue(CalculateAngleBySides(Fields[fiA].DimensionalValue.SIValue, Fields[fiB].DimensionalValue.SIValue, Fields[fiC].DimensionalValue.SIValue));
							Fields[fib].SetCalculatedValue(Math.PI - Fields[fia].DimensionalValue.SIValue - Fields[fic].DimensionalValue.SIValue);

							CalculateArea();
						}
						else if( Fields[fib].UserSet || Fields[fic].UserSet )
						{
							bInsufficientInfo = true;
						}
						else if( Fields[fiArea].UserSet)
						{
							
						}
					}
					else if( Fields[fiArea].UserSet)
					{
						
					}
				}
				else if( Fields[fiC].UserSet )
				{
					if(bAnglesComputed)
					{
						Fields[fiA].SetCalculatedValue( Fields[fiC].DimensionalValue.SIValue * Math.Sin( Fields[fia].DimensionalValue.SIValue ) / Math.Sin( Fields[fic].DimensionalValue.SIValue ) );
						Fields[fiB].SetCalculatedValue( Fields[fiC].DimensionalValue.SIValue * Math.Sin( Fields[fib].DimensionalValue.SIValue ) / Math.Sin( Fields[fic].DimensionalValue.SIValue ) );
						
						CalculateArea();
					}
					else if( Fields[fiArea].UserSet)
					{
						
					}
				}
				else if( Fields[fiArea].UserSet)
				{
					
				}
				
				// Shown only when an entered angle is not included between the two entered sides;
				// no side or angle is computed on that path.
				if(bInsufficientInfo)
					MessageBox.Show("To calculate all values for the oblique triangle, you must specify either:\n\r- all 3 sides,\n\r- 2 sides and the angle between them, or\n\r- 1 side and any 2 angles.", "Incomplete Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				
			}
			
			lstData.Refresh();
		}
		
		/// <summary>
		/// Law of cosines solved for the angle opposite sideOpposite, in radians; sides 3 and 4
		/// with 5 opposite give acos(0) = pi/2. If the sides cannot form a triangle, the ratio
		/// leaves [-1, 1] and Math.Acos returns NaN.
		/// </summary>
		private double CalculateAngleBySides(double side1, double side2, double sideOpposite)
		{
			return Math.Acos((Math.Pow(side1, 2) + Math.Pow(side2, 2) - Math.Pow(sideOpposite, 2)) / (2 * side1 * side2));
		}
		
		/// <summary>
		/// Law of cosines for the side facing includedAngle; sides 3 and 4 at pi/2 give sqrt(9 + 16
		/// - 0) = 5.
		/// </summary>
		private double CalculateSideByTwoSidesAndIncludedAngle(double side1, double side2, double includedAngle)
		{
			return Math.Sqrt( Math.Pow(side1,2) + Math.Pow(side2,2) - (2 * side1 * side2 * Math.Cos(includedAngle)));
		}
		
		/// <summary>
		/// Heron's formula over the three side fields, so it must run after all sides are set.
		/// Sides 10, 17.32 and 20 give s ≈ 23.66 and area ≈ 86.6, which is half of 10 × 17.32.
		/// </summary>
		private void CalculateArea()
		{
			double A = Fields[fiA].DimensionalValue.SIValue;
			double B = Fields[fiB].DimensionalValue.SIValue;
			double C = Fields[fiC].DimensionalValue.SIValue;
			
			double s = (A + B + C)/2;
			
			Fields[fiArea].SetCalculatedValue( Math.Sqrt(s * (s-A) * (s-B) * (s-C)));
		}
	}
}
