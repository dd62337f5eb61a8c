/*
 * Solves a right triangle (run A, rise B and slope length C, its two acute angles, the tangent of
 * b, a pitch and the area) from any two entered values. SpecifiedFields keeps the two most
 * recently entered field indices, newest first, and entering a third unsets the oldest. Angle a,
 * angle b, the tangent and the pitch all describe one angle, so the set handler keeps at most one
 * of them specified. Validation keeps lengths positive, angles below pi/2, the slope longer than a
 * specified leg, and area apart from the slope and the angle entries. After the angle group is
 * filled from whichever angle field is set, the sides are solved once two fields are specified.
 */
using System;
using System.Windows.Forms;
using FenveVo.Enums;
using Advantage = FenveVo;

namespace FenveVo.Solvers
{
	public class SolverTriangleRight : SolverBaseControl
	{
		public SolverTriangleRight()
		{
			SolverType = Advantage.Enums.Solvers.TriangleRight;
			SchematicFiles = new string[]{"TriangleRight"};
			SpecifiedFields = new int[]{-1,-1};
			
			InitFields(8);
				QuantityType lengthQType = App.QuantityTypes["Length"];
				QuantityType angleQType = App.QuantityTypes["Angle"];
				InitField(fiA, 		"Run", 			"A", 		lengthQType, false);
				InitField(fiB, 		"Rise", 		"B", 		lengthQType, false);
				InitField(fiC, 		"Slope Length",	"C", 		lengthQType, false);
				InitField(fia, 		"Angle to Vertical", "a", 		angleQType, false);
				InitField(fib, 		"Angle to Horizontal", "b", 		angleQType, false);
				InitField(fiTan, 	"Tangent of b", "", App.QuantityTypes["Number"], false);
				// Pitch uses the length quantity type. The handler sets it to 0.3048 times tan b,
				// which is the rise over a run of 0.3048 SI units.
				InitField(fiPitch, 	"Pitch", "", 		lengthQType, false);
				InitField(fiArea, 	"Area", "", App.QuantityTypes["Area"], false);				
			InitControls();
		}

		const int fiA = 0;
		const int fiB = 1;
		const int fiC = 2;
		const int fia = 3;
		const int fib = 4;
		const int fiTan = 5;
		const int fiPitch = 6;
		const int fiArea = 7;
		
		
		protected override bool UserFieldValueIsValid(SolverField field, DimensionalValue newVal)
		{
			int index = field.SolverIndex, other;
			
			if(index == fiA || index == fiB || index == fiC || index == fiArea)
			{
				if( !ValidateFieldBound(field, newVal, 0.0, CheckOperator.GT) ) return false;
				switch(index)
				{
					case fiC:
						//check for and remove previously specified dim's
						if( ! CheckForAndRemoveSpecifiedField(field, Fields[fiArea], 0) ) return false;
						
						//the field that stays specified with this one
						other = (index == SpecifiedFields[0]) ? SpecifiedFields[1] : SpecifiedFields[0];
						// other is the field that will stay specified next to this one: if this
						// field is already newest, its partner is slot 1; otherwise the current
						// slot 0 moves down beside it. The slope must then exceed that leg, so C =
						// 5 is rejected beside A = 6.
						if( other==fiA && !ValidateFieldBound(field, newVal, Fields[fiA].DimensionalValue.SIValue, "the specified value of '" + Fields[fiA].Name + "'", CheckOperator.GT) ) return false;
						if( other==fiB && !ValidateFieldBound(field, newVal, Fields[fiB].DimensionalValue.SIValue, "the specified value of '" + Fields[fiB].Name + "'", CheckOperator.GT) ) return false;
						break;
						
					case fiArea:
						// Area cannot be specified with the slope length or any angle field, so
						// each one is checked and removed. A false result from
						// CheckForAndRemoveSpecifiedField rejects the entry.
						if( ! CheckForAndRemoveSpecifiedField(field, Fields[fiC], 0) ) return false;
						if( ! CheckForAndRemoveSpecifiedField(field, Fields[fia], 0) ) return false;
						if( ! CheckForAndRemoveSpecifiedField(field, Fields[fib], 0) ) return false;
						if( ! CheckForAndRemoveSpecifiedField(field, Fields[fiPitch], 0) ) return false;
						if( ! CheckForAndRemoveSpecifiedField(field, Fields[fiTan], 0) ) return false;

						if( ! CheckForAndRemoveSpecifiedField(field, Fields[fiC], 0) ) return false;
						if( ! CheckForAndRemoveSpecifiedField(field, Fields[fia], 0) ) return false;
						if( ! CheckForAndRemoveSpecifiedField(field, Fields[fib], 0) ) return false;
						if( ! CheckForAndRemoveSpecifiedField(field, Fields[fiPitch], 0) ) return false;
						if( ! CheckForAndRemoveSpecifiedField(field, Fields[fiTan], 0) ) return false;
						break;
						
					case fiA:
					case fiB:
						other = (index == SpecifiedFields[0]) ? SpecifiedFields[1] : SpecifiedFields[0];
						// A leg must stay shorter than a specified slope length, mirroring the
						// check on C.
						if( other==fiC && !ValidateFieldBound(field, newVal, Fields[fiC].DimensionalValue.SIValue, "the specified value of '" + Fields[fiC].Name + "'", CheckOperator.LT) ) return false;	
						break;
						
				}	
			}
			else
			{
				if( !ValidateFieldBound(field, newVal, 0.0, CheckOperator.GT) ) return false;
				// Only the two angles have a pi/2 (90 degree) ceiling; the tangent and the pitch
				// need only be above zero.
				if( (index == fia || index == fib) && !ValidateFieldBound(field, newVal, Math.PI/2, "90 degrees", CheckOperator.LT) ) return false;
				
				switch(index)
				{
					case fia:
					case fib:
					case fiTan:
					case fiPitch:
						// Any angle-group entry removes a specified area, the reverse of the area
						// case above.
						if( ! CheckForAndRemoveSpecifiedField(field, Fields[fiArea], 0) ) return false;
						break;	
				}
			}

			return true;
		}
		
		protected override void UserSetFieldValue(object sender, SolverFieldEventArgs e)
		{
			int index = e.SolverField.SolverIndex;
			
			// Re-entering the newest field changes nothing; re-entering the older one swaps the
			// two slots.
			if( index != SpecifiedFields[0] )
			{
				//push back the new selection
				if( index == SpecifiedFields[1] )
				{
					SpecifiedFields[1] = SpecifiedFields[0];
					SpecifiedFields[0] = index;
				}
				else
				{	
					//when the angles are changed, clear previously specified angles, if any
					switch(index)
					{
						case fia:
						case fib:
						case fiTan:
						case fiPitch:
							// All four angle fields describe the same angle, so an older one in
							// either slot is unset and its slot emptied before the new one is
							// added.
							if( SpecifiedFields[0]==fia || SpecifiedFields[0]==fib || SpecifiedFields[0]==fiTan || SpecifiedFields[0]==fiPitch)
							{
								Fields[SpecifiedFields[0]].UserSet = false;							
								SpecifiedFields[0] = -1;							
							}
							if( SpecifiedFields[1]==fia || SpecifiedFields[1]==fib || SpecifiedFields[1]==fiTan || SpecifiedFields[1]==fiPitch)
							{
								Fields[SpecifiedFields[1]].UserSet = false;							
								SpecifiedFields[1] = -1;							
							}
							break;
					}
					
					//slide back the prev specified fields, then add the new selection to the SF list
					if( SpecifiedFields[0] != -1 )
					{
						// A full pair drops its older entry: slot 1 is unset, slot 0 moves down,
						// and the new index goes first. For example, [B, A] plus C gives [C, B]
						// with A unset.
						if( SpecifiedFields[1] != -1 )
						{
							Fields[SpecifiedFields[1]].UserSet = false;							
						}
						SpecifiedFields[1] = SpecifiedFields[0];
					}
					
					SpecifiedFields[0] = index;
				}
			}		
			
			ClearUnspecifiedFields();
			// The angle group is filled from whichever angle field is set, checked in the order a,
			// b, tangent, pitch. For a = 30 degrees, b is 60 degrees, the tangent about 1.732 and
			// the pitch about 0.528.
			if(Fields[fia].UserSet) //angle specified
			{
				Fields[fib].SetCalculatedValue(Math.PI/2 - Fields[fia].DimensionalValue.SIValue);
				Fields[fiTan].SetCalculatedValue(Math.Tan(Fields[fib].DimensionalValue.SIValue));
				Fields[fiPitch].SetCalculatedValue(0.3048 * Math.Tan(Fields[fib].DimensionalValue.SIValue));
			}
			else if(Fields[fib].UserSet) //angle specified
			{
				Fields[fiTan].SetCalculatedValue(Math.Tan(Fields[fib].DimensionalValue.SIValue));
				Fields[fia].SetCalculatedValue(Math.PI/2 - Fields[fib].DimensionalValue.SIValue);
				Fields[fiPitch].SetCalculatedValue(0.3048 * Math.Tan(Fields[fib].DimensionalValue.SIValue));
			}
			else if(Fields[fiTan].UserSet) //angle specified
			{
				Fields[fib].SetCalculatedValue(Math.Atan(Fields[fiTan].DimensionalValue.SIValue));
				Fields[fia].SetCalculatedValue(Math.PI/2 - Fields[fib].DimensionalValue.SIValue);
				Fields[fiPitch].SetCalculatedValue(0.3048 * Math.Tan(Fields[fib].DimensionalValue.SIValue));
			}
			else if(Fields[fiPitch].UserSet) //angle specified
			{
				// Pitch divided by 0.3048 gives back the tangent, so the angle is its arctangent.
				Fields[fib].SetCalculatedValue(Math.Atan(Fields[fiPitch].DimensionalValue.SIValue/0.3048));
				Fields[fiTan].SetCalculatedValue(Math.Tan(Fields[fib].DimensionalValue.SIValue));
				Fields[fia].SetCalculatedValue(Math.PI/2 - Fields[fib].DimensionalValue.SIValue);
			}
			
			// Sides are solved only with two specified fields, and the case is chosen by which
			// side is set, tested as A, then B, then C.
			if(SpecifiedFields[0] != -1 && SpecifiedFields[1] != -1)
			{
				if( Fields[fiA].UserSet )
				{
					if( Fields[fiB].UserSet )
					{
						// Run and rise: for A = 4 and B = 3, the code gives C = 5, b = atan(0.75)
						// ≈ 0.6435 rad, tangent 0.75, pitch 0.2286 and area 6.
						Fields[fiC].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiA].DimensionalValue.SIValue,2) + Math.Pow(Fields[fiB].DimensionalValue.SIValue,2)));
						Fields[fib].SetCalculatedValue(Math.Atan(Fields[fiB].DimensionalValue.SIValue/Fields[fiA].DimensionalValue.SIValue ));
						Fields[fiTan].SetCalculatedValue(Math.Tan(Fields[fib].DimensionalValue.SIValue));
						Fields[fia].SetCalculatedValue(Math.PI/2 - Fields[fib].DimensionalValue.SIValue);
						Fields[fiPitch].SetCalculatedValue(0.3048 * Fields[fiB].DimensionalValue.SIValue/Fields[fiA].DimensionalValue.SIValue);
						Fields[fiArea].SetCalculatedValue(Fields[fiA].DimensionalValue.SIValue * Fields[fiB].DimensionalValue.SIValue/2);
					}
					else if( Fields[fiC].UserSet )
					{
						// Validation holds C above a specified A, so the value under the root is
						// positive; C = 5 and A = 4 give B = 3.
						Fields[fiB].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiC].DimensionalValue.SIValue,2) - Math.Pow(Fields[fiA].DimensionalValue.SIValue,2)));
						Fields[fib].SetCalculatedValue(Math.Atan(Fields[fiB].DimensionalValue.SIValue/Fields[fiA].DimensionalValue.SIValue ));
						Fields[fiTan].SetCalculatedValue(Math.Tan(Fields[fib].DimensionalValue.SIValue));
						Fields[fia].SetCalculatedValue(Math.PI/2 - Fields[fib].DimensionalValue.SIValue);
						Fields[fiPitch].SetCalculatedValue(0.3048 * Fields[fiB].DimensionalValue.SIValue/Fields[fiA].DimensionalValue.SIValue);
						Fields[fiArea].SetCalculatedValue(Fields[fiA].DimensionalValue.SIValue * Fields[fiB].DimensionalValue.SIValue/2);
					}
					else if( Fields[fiArea].UserSet )
					{
						// From area = A × B / 2, B = 2 × area / A; an area of 6 with A = 4 gives B
						// = 3.
						Fields[fiB].SetCalculatedValue(2*Fields[fiArea].DimensionalValue.SIValue/Fields[fiA].DimensionalValue.SIValue);
						Fields[fiC].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiA].DimensionalValue.SIValue,2) + Math.Pow(Fields[fiB].DimensionalValue.SIValue,2)));
						Fields[fib].SetCalculatedValue(Math.Atan(Fields[fiB].DimensionalValue.SIValue/Fields[fiA].DimensionalValue.SIValue ));
						Fields[fiTan].SetCalculatedValue(Math.Tan(Fields[fib].DimensionalValue.SIValue));
						Fields[fia].SetCalculatedValue(Math.PI/2 - Fields[fib].DimensionalValue.SIValue);
						Fields[fiPitch].SetCalculatedValue(0.3048 * Fields[fiB].DimensionalValue.SIValue/Fields[fiA].DimensionalValue.SIValue);
					}
					else
					{
						// The remaining case is the run with an angle field, which has already
						// filled b, so B = A × tan b.
						Fields[fiB].SetCalculatedValue(Fields[fiA].DimensionalValue.SIValue * Math.Tan(Fields[fib].DimensionalValue.SIValue));
						Fields[fiC].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiA].DimensionalValue.SIValue,2) + Math.Pow(Fields[fiB].DimensionalValue.SIValue,2)));
						Fields[fiArea].SetCalculatedValue(Fields[fiA].DimensionalValue.SIValue * Fields[fiB].DimensionalValue.SIValue/2);
					}
				}
				else if( Fields[fiB].UserSet )
				{
					if( Fields[fiC].UserSet )
					{
						Fields[fiA].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiC].DimensionalValue.SIValue,2) - Math.Pow(Fields[fiB].DimensionalValue.SIValue,2)));
						Fields[fib].SetCalculatedValue(Math.Atan(Fields[fiB].DimensionalValue.SIValue/Fields[fiA].DimensionalValue.SIValue ));
						Fields[fiTan].SetCalculatedValue(Math.Tan(Fields[fib].DimensionalValue.SIValue));
						Fields[fia].SetCalculatedValue(Math.PI/2 - Fields[fib].DimensionalValue.SIValue);
						Fields[fiPitch].SetCalculatedValue(0.3048 * Fields[fiB].DimensionalValue.SIValue/Fields[fiA].DimensionalValue.SIValue);
						Fields[fiArea].SetCalculatedValue(Fields[fiA].DimensionalValue.SIValue * Fields[fiB].DimensionalValue.SIValue/2);
					}
					else if( Fields[fiArea].UserSet)
					{
						Fields[fiA].SetCalculatedValue(2*Fields[fiArea].DimensionalValue.SIValue/Fields[fiB].DimensionalValue.SIValue);
						Fields[fiC].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiA].DimensionalValue.SIValue,2) + Math.Pow(Fields[fiB].DimensionalValue.SIValue,2)));
						Fields[fib].SetCalculatedValue(Math.Atan(Fields[fiB].DimensionalValue.SIValue/Fields[fiA].DimensionalValue.SIValue ));
						Fields[fiTan].SetCalculatedValue(Math.Tan(Fields[fib].DimensionalValue.SIValue));
						Fields[fia].SetCalculatedValue(Math.PI/2 - Fields[fib].DimensionalValue.SIValue);
						Fields[fiPitch].SetCalculatedValue(0.3048 * Fields[fiB].DimensionalValue.SIValue/Fields[fiA].DimensionalValue.SIValue);
					}
					else
					{
						// Rise with an angle uses A = B / tan b, so B = 3 at tan b = 0.75 gives A
						// = 4.
						Fields[fiA].SetCalculatedValue(Fields[fiB].DimensionalValue.SIValue / Math.Tan(Fields[fib].DimensionalValue.SIValue));
						Fields[fiC].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiA].DimensionalValue.SIValue,2) + Math.Pow(Fields[fiB].DimensionalValue.SIValue,2)));
						Fields[fiArea].SetCalculatedValue(Fields[fiA].DimensionalValue.SIValue * Fields[fiB].DimensionalValue.SIValue/2);
					}				
				}
				else if( Fields[fiC].UserSet )
				{
					// Slope length with area is not solved here; the handler throws instead of
					// computing.
					if( Fields[fiArea].UserSet )
						throw new Exception("Other dimensions indeterminate when slope length and area are specified.");
					else
					{
						// Slope length with an angle uses A = C cos b and B = C sin b; C = 5 with
						// tan b = 0.75 gives A = 4 and B = 3.
						Fields[fiA].SetCalculatedValue(Fields[fiC].DimensionalValue.SIValue * Math.Cos(Fields[fib].DimensionalValue.SIValue));
						Fields[fiB].SetCalculatedValue(Fields[fiC].DimensionalValue.SIValue * Math.Sin(Fields[fib].DimensionalValue.SIValue));
						Fields[fiArea].SetCalculatedValue(Fields[fiA].DimensionalValue.SIValue * Fields[fiB].DimensionalValue.SIValue/2);
					}
				}
				else
				{
					// With two specified fields and no side entered, the handler throws rather
					// than computing.
					throw new Exception("Other dimensions indeterminate when angle and area are specified.");
				}
			}
			
			lstData.Refresh();
		}
	}
}
