/*
 * Solves a circle and one circular arc from at most two user-entered values, working in SI units
 * with angles in radians. Each edit passes through a validation step that checks the new value
 * against the other entered value. It then passes through an update step. That step records which
 * two fields are now user-set, fills the radius, diameter, circumference and area from whichever
 * of them is known, and then derives the chord, angle, arc, ordinates and areas. The sector angle
 * is the pivot. It is found in closed form where possible, and by bisection on the interval up to
 * pi otherwise, and every other value is then built from the angle and the radius.
 */
using System;
using FenveVo;

namespace FenveVo.Solvers
{
	// Circle.
	public class SolverCircle : SolverBaseControl
	{
		// Fields
		const int fiR = 0;
		/// <summary>
		/// Each constant is both a slot in the Fields array, which InitFields sizes to 11, and a
		/// value stored in SpecifiedFields, where -1 means an empty slot; InitField takes the index
		/// explicitly, so the order of the calls below need not match these numbers.
		/// </summary>
		const int fiD = 1;
		const int fiCircum = 2;
		const int fiArea = 3;
		const int fiC = 4;
		const int fia = 5;
		const int fiA = 6;
		const int fiM = 7;
		const int fiI = 8;
		const int fiSector = 9;
		const int fiSegment = 10;

		/// <summary>
		/// Constructor
		/// </summary>
		public SolverCircle()
		{
			// Identifies this solver as the circle type to the base class.
			this.SolverType = Enums.Solvers.Circle;
			this.SchematicFiles = new string[] { "Circle" };

			// Two slots for the user-entered fields: slot 0 holds the most recently entered field
			// and slot 1 the one entered before it, with -1 for none.
			this.SpecifiedFields = new int[] { -1, -1 };
			
			// Init fields
			this.InitFields(11);

			// Quantity types are looked up by name and shared by several fields, so each field
			// gets its units from its type.
			QuantityType Length = App.QuantityTypes["Length"];
			QuantityType Angle = App.QuantityTypes["Angle"];
			QuantityType Area = App.QuantityTypes["Area"];

			InitField(fiR,    "Radius",            "R", Length, false);
			InitField(fiD,    "Diameter",          "D", Length, false);
			InitField(fiC,    "Cord",              "C", Length, false);
			InitField(fia,    "Sector Angle",      "a", Angle,  false);
			InitField(fiA,    "Arc Length",        "A", Length, false);
			InitField(fiM,    "Middle Ordinate",   "M", Length, false);
			InitField(fiI,    "Inner Ordinate",    "I", Length, false);
			// Circumference and the three area fields are given an empty symbol, unlike the
			// lettered fields above.
			InitField(fiCircum,"Circumference",     "", Length, false);
			InitField(fiArea, "Circle Area",       "", Area, false);
			InitField(fiSector, "Sector (Pie) Area",       "", Area, false);
			InitField(fiSegment, "Segment Area",     "", Area, false);

			// Runs only after every field has been initialised.
			this.InitControls();
		}

		/// <summary>
		/// Returns false to reject the edit, either because the value is not positive, or because
		/// it conflicts with the other entered value and the user declines to clear that value.
		/// </summary>
		protected override bool UserFieldValueIsValid(SolverField field, DimensionalValue newVal)
		{
			// Validates the value that the field is being changed to.

			int fieldIndex = field.SolverIndex;
			// Stays -1 when no conflicting field is found; it is only used when IncompatibleValues
			// is true, which needs a real index.
			int otherIndex = -1;
			bool IncompatibleValues = false;
			// The radius implied by the incoming value, or by the radius field, against which the
			// arc quantities are bounded.
			double R = 0.0;
			const double pi = Math.PI;

			// Validate positive only
			if (!this.ValidateFieldBound(field, newVal, 0, CheckOperator.GT)) return false;

			// Fields fall into three groups: the four radius-type fields, the angle, and the six
			// arc quantities; each group is checked differently.
			switch (fieldIndex)
			{
				// The other value is taken from whichever slot is not a radius-type field, since a
				// new radius-type entry will replace any radius-type field already entered.
				case fiR:
				case fiD:
				case fiCircum:
				case fiArea:

					// Determine other significant value
					if ((SpecifiedFields[0] == fiR) || 
						(SpecifiedFields[0] == fiD) ||
						(SpecifiedFields[0] == fiCircum) ||
						(SpecifiedFields[0] == fiArea))
						otherIndex = SpecifiedFields[1];
					else otherIndex = SpecifiedFields[0];

					// Get R
					switch (fieldIndex)
					{
						// Each radius-type input is converted to R so one set of bounds serves all
						// four. For example, D = 4 gives R = 2, circumference 2π gives R = 1, and
						// area π gives R = 1.
						case fiR: R = newVal.SIValue; break;
						case fiD: R = newVal.SIValue / 2.0; break;
						case fiCircum: R = newVal.SIValue / (2.0 * pi); break;
						case fiArea: R = Math.Sqrt(newVal.SIValue / pi); break;
					}
					
					// Check for conflicts related to R bounds
					switch (otherIndex)
					{
						// The chord must be shorter than the diameter; R = 1 with C = 2 gives 2 <=
						// 2, which is a conflict.
						case fiC:
							IncompatibleValues = (2 * R <= Fields[fiC].DimensionalValue.SIValue);
							break;
						// An arc of πR or more would need an angle of at least π, beyond the range
						// the angle field allows.
						case fiA:
							IncompatibleValues = (Fields[fiA].DimensionalValue.SIValue >= pi * R);
							break;
						// The middle ordinate must stay below the radius.
						case fiM:
							IncompatibleValues = (Fields[fiM].DimensionalValue.SIValue >= R);
							break;
						// The inner ordinate must also stay below the radius.
						case fiI:
							IncompatibleValues = (Fields[fiI].DimensionalValue.SIValue >= R);
							break;
						// A sector of πR²/2 or more is at least half the circle, which again needs
						// an angle of π or more.
						case fiSector:
							IncompatibleValues = (Fields[fiSector].DimensionalValue.SIValue >= (pi * Math.Pow(R, 2.0) / 2.0));
							break;
						// The segment is bounded by the same half-circle area; for angles below π
						// the segment is smaller than the sector.
						case fiSegment:
							IncompatibleValues = (Fields[fiSegment].DimensionalValue.SIValue >= (pi * Math.Pow(R, 2.0) / 2.0));
							break;
					}
					break;
				// The angle is only bounded above by π here and is not compared with the other
				// entered value.
				case fia:
					// Validate only valid for angles less than PI (180 degs)
					if (!this.ValidateFieldBound(field, newVal, pi, "180 degrees", CheckOperator.LT)) return false;
					break;
				default:
					// Determine other significant value
					otherIndex = (fieldIndex == SpecifiedFields[0]) ? SpecifiedFields[1] : SpecifiedFields[0];

					switch (otherIndex)
					{
						case fiR:
						case fiD:
						case fiCircum:
						case fiArea:
							// The radius field is read directly, because the update step computes
							// R whenever any of the four radius-type fields is entered.
							R = this.Fields[fiR].DimensionalValue.SIValue;
							
							// Check to see if R is compatible.
							switch (fieldIndex)
							{
								case fiC:
									IncompatibleValues = (2 * R <= newVal.SIValue);
									break;
								case fiA:
									IncompatibleValues = (newVal.SIValue >= pi * R);
									break;
								case fiM:
									IncompatibleValues = (newVal.SIValue >= R);
									break;
								case fiI:
									IncompatibleValues = (newVal.SIValue >= R);
									break;
								case fiSector:
									IncompatibleValues = (newVal.SIValue >= (pi * Math.Pow(R, 2.0) / 2.0));
									break;
								case fiSegment:
									IncompatibleValues = (newVal.SIValue >= (pi * Math.Pow(R, 2.0) / 2.0));
									break;
							} 
							break;
						// Against an entered chord only the arc and the middle ordinate are
						// compared; other pairings pass without a conflict check.
						case fiC:
							switch (fieldIndex)
							{
								case fiA:
									// An arc can never be shorter than its chord, so an arc at or
									// below the chord conflicts.
									IncompatibleValues = (newVal.SIValue <= Fields[fiC].DimensionalValue.SIValue);
									break;
								case fiM:
									// For angles up to π, M = R(1 - cos(a/2)) never exceeds C/2 =
									// R sin(a/2), and the two are equal only at π.
									IncompatibleValues = (newVal.SIValue >= (Fields[fiC].DimensionalValue.SIValue / 2.0));
									break;
							}
							break;
						case fiA:
							switch (fieldIndex)
							{
								case fiC:
									// The same rule as the arc-against-chord check, seen from the
									// chord side.
									IncompatibleValues = (newVal.SIValue >= Fields[fiA].DimensionalValue.SIValue);
									break;
								case fiM:
									// The ratio A/M = a/(1 - cos(a/2)) falls to exactly π at a
									// half circle, so M·π must stay below A.
									IncompatibleValues = ((newVal.SIValue * pi) >= Fields[fiA].DimensionalValue.SIValue);
									break;
							}
							break;
						case fiM:
							switch (fieldIndex)
							{
								case fiC:
									// Mirror of the chord and middle-ordinate rule with the roles
									// swapped.
									IncompatibleValues = (newVal.SIValue / 2.0 <= Fields[fiM].DimensionalValue.SIValue);
									break;
								case fiA:
									// Mirror of the arc and middle-ordinate rule: the arc must
									// exceed M·π.
									IncompatibleValues = (newVal.SIValue <= (Fields[fiM].DimensionalValue.SIValue * pi));
									break;
							}
							break;
					}
					break;
			}


			// If appropriate, prompt to clear the Other Value
			if (IncompatibleValues)
			{
				// Asks the user to clear the conflicting field; a false answer rejects the new
				// value.
				if (!this.PromptToClearIncompatibleField(field, this.Fields[otherIndex])) return false;
			}

			return true;
		}

		/// <summary>
		/// Runs after a value is accepted. It updates the two specified-field slots, recomputes
		/// every derived value from them, and refreshes the list. All arithmetic uses SI values, so
		/// angles are in radians.
		/// </summary>
		protected override void UserSetFieldValue(object sender, SolverFieldEventArgs e)
		{ 
			// Updates all values based on user input. 

			int fieldIndex = e.SolverField.SolverIndex;
			const double pi = Math.PI;

			// Compute updated specified fields.
			if (fieldIndex != SpecifiedFields[0])
			{
				// Re-entering the older field makes it the newest by swapping the two slots, and
				// neither field loses its user-set flag.
				if (fieldIndex == SpecifiedFields[1])
				{
					SpecifiedFields[1] = SpecifiedFields[0];
					SpecifiedFields[0] = fieldIndex;
				}
				else
				{
					// Only one of radius, diameter, circumference and area can be independent, so
					// a new one first evicts any of the four from either slot and clears its
					// user-set flag.
					if (fieldIndex == fiR || fieldIndex == fiD || fieldIndex == fiCircum || fieldIndex == fiArea)
					{
						// Make sure that R is not a specified field
						if ( (SpecifiedFields[0] == fiR) ||
							 (SpecifiedFields[0] == fiD) ||
							 (SpecifiedFields[0] == fiCircum) ||
							 (SpecifiedFields[0] == fiArea) )
						{
							Fields[SpecifiedFields[0]].UserSet = false;
							SpecifiedFields[0] = -1;
						}
						if ((SpecifiedFields[1] == fiR) ||
							 (SpecifiedFields[1] == fiD) ||
							 (SpecifiedFields[1] == fiCircum) ||
							 (SpecifiedFields[1] == fiArea))
						{
							Fields[SpecifiedFields[1]].UserSet = false;
							SpecifiedFields[1] = -1;
						}
					}
					// The previous newest field moves to slot 1, and the field it pushes out loses
					// its user-set flag. For example, slots [C, a] plus a new M become [M, C], and
					// a is no longer user-set.
					if (SpecifiedFields[0] != -1)
					{
						if (SpecifiedFields[1] != -1)	Fields[SpecifiedFields[1]].UserSet = false;
						SpecifiedFields[1] = SpecifiedFields[0];
					}
					// After a radius-type eviction, slot 0 may be -1; for example, [D, C] plus R
					// becomes [R, C].
					SpecifiedFields[0] = fieldIndex;
				}
			}

			// Clear out all unspecified fields
			this.ClearUnspecifiedFields();

			// Calculate radius values
			if (Fields[fiR].UserSet)
			{
				Fields[fiD].SetCalculatedValue(2 * Fields[fiR].DimensionalValue.SIValue);
				Fields[fiCircum].SetCalculatedValue(pi * Fields[fiD].DimensionalValue.SIValue);
				Fields[fiArea].SetCalculatedValue(pi * Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2.0));
			}
			else if (Fields[fiD].UserSet)
			{
				Fields[fiR].SetCalculatedValue(Fields[fiD].DimensionalValue.SIValue / 2.0);
				Fields[fiCircum].SetCalculatedValue(pi * Fields[fiD].DimensionalValue.SIValue);
				Fields[fiArea].SetCalculatedValue(pi * Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2.0));
			}
			else if (Fields[fiCircum].UserSet)
			{
				// Circumference goes to diameter first, then radius, then area, since each step
				// reads the one before it.
				Fields[fiD].SetCalculatedValue(Fields[fiCircum].DimensionalValue.SIValue / pi);
				Fields[fiR].SetCalculatedValue(Fields[fiD].DimensionalValue.SIValue / 2.0);
				Fields[fiArea].SetCalculatedValue(pi * Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2.0));
			}
			else if (Fields[fiArea].UserSet)
			{
				Fields[fiR].SetCalculatedValue(Math.Sqrt(Fields[fiArea].DimensionalValue.SIValue / pi));
				Fields[fiD].SetCalculatedValue(2 * Fields[fiR].DimensionalValue.SIValue);
				Fields[fiCircum].SetCalculatedValue(pi * Fields[fiD].DimensionalValue.SIValue);
			}

			// Calculate the rest of the fields
			if ((SpecifiedFields[0] != -1) && (SpecifiedFields[1] != -1))
			{
				// If one of the two entered values is radius-type, R is already known and the
				// other value picks the branch; otherwise neither is radius-type and
				// CalculateForPairs handles the pair.
				if (Fields[fiR].UserSet || Fields[fiD].UserSet || Fields[fiCircum].UserSet || Fields[fiArea].UserSet)
				{
					if (Fields[fiC].UserSet)
					{
						Fields[fia].SetCalculatedValue(2 * Math.Asin(Fields[fiC].DimensionalValue.SIValue / (2 * Fields[fiR].DimensionalValue.SIValue)));
						Fields[fiA].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Fields[fia].DimensionalValue.SIValue);
						Fields[fiSector].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * Fields[fia].DimensionalValue.SIValue / 2.0);
						Fields[fiSegment].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * (Fields[fia].DimensionalValue.SIValue - Math.Sin(Fields[fia].DimensionalValue.SIValue)) / 2.0);
						Fields[fiI].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0));
						Fields[fiM].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue - Fields[fiI].DimensionalValue.SIValue);
					}
					else if (Fields[fia].UserSet)
					{
						Fields[fiA].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Fields[fia].DimensionalValue.SIValue);
						Fields[fiSector].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * Fields[fia].DimensionalValue.SIValue / 2.0);
						Fields[fiSegment].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * (Fields[fia].DimensionalValue.SIValue - Math.Sin(Fields[fia].DimensionalValue.SIValue)) / 2.0);
						// The chord from the half-angle: C = 2R·sin(a/2).
						Fields[fiC].SetCalculatedValue(2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0) * Fields[fiR].DimensionalValue.SIValue);
						Fields[fiI].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0));
						Fields[fiM].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue - Fields[fiI].DimensionalValue.SIValue);
					}
					else if (Fields[fiA].UserSet)
					{
						// The arc length divided by the radius gives the angle directly.
						Fields[fia].SetCalculatedValue(Fields[fiA].DimensionalValue.SIValue / Fields[fiR].DimensionalValue.SIValue);
						Fields[fiSector].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * Fields[fia].DimensionalValue.SIValue / 2.0);
						Fields[fiSegment].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * (Fields[fia].DimensionalValue.SIValue - Math.Sin(Fields[fia].DimensionalValue.SIValue)) / 2.0);
						Fields[fiC].SetCalculatedValue(2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0) * Fields[fiR].DimensionalValue.SIValue);
						Fields[fiI].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0));
						Fields[fiM].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue - Fields[fiI].DimensionalValue.SIValue);
					}
					else if (Fields[fiM].UserSet)
					{
						// The inner ordinate must be found before the angle, which comes from
						// cos(a/2) = I/R.
						Fields[fiI].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue - Fields[fiM].DimensionalValue.SIValue);
						Fields[fia].SetCalculatedValue(2 * Math.Acos(Fields[fiI].DimensionalValue.SIValue / Fields[fiR].DimensionalValue.SIValue));
						Fields[fiA].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Fields[fia].DimensionalValue.SIValue);
						Fields[fiSector].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * Fields[fia].DimensionalValue.SIValue / 2.0);
						Fields[fiSegment].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * (Fields[fia].DimensionalValue.SIValue - Math.Sin(Fields[fia].DimensionalValue.SIValue)) / 2.0);
						Fields[fiC].SetCalculatedValue(2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0) * Fields[fiR].DimensionalValue.SIValue);
					}
					else if (Fields[fiI].UserSet)
					{
						Fields[fia].SetCalculatedValue(2 * Math.Acos(Fields[fiI].DimensionalValue.SIValue / Fields[fiR].DimensionalValue.SIValue));
						Fields[fiA].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Fields[fia].DimensionalValue.SIValue);
						Fields[fiSector].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * Fields[fia].DimensionalValue.SIValue / 2.0);
						Fields[fiSegment].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * (Fields[fia].DimensionalValue.SIValue - Math.Sin(Fields[fia].DimensionalValue.SIValue)) / 2.0);
						Fields[fiC].SetCalculatedValue(2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0) * Fields[fiR].DimensionalValue.SIValue);
						Fields[fiM].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue - Fields[fiI].DimensionalValue.SIValue);
					}
					else if (Fields[fiSector].UserSet)
					{
						// Sector = R²a/2, inverted for a.
						Fields[fia].SetCalculatedValue(2 * Fields[fiSector].DimensionalValue.SIValue / Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2.0));
						Fields[fiA].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Fields[fia].DimensionalValue.SIValue);
						Fields[fiSegment].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * (Fields[fia].DimensionalValue.SIValue - Math.Sin(Fields[fia].DimensionalValue.SIValue)) / 2.0);
						Fields[fiC].SetCalculatedValue(2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0) * Fields[fiR].DimensionalValue.SIValue);
						Fields[fiI].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0));
						Fields[fiM].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue - Fields[fiI].DimensionalValue.SIValue);
					}
					else if (Fields[fiSegment].UserSet)
					{
						// The segment area R²(a - sin a)/2 has no closed-form inverse for a, so
						// the angle is found by bisection.
						Fields[fia].SetCalculatedValue(Find_a_From_R_and_Segment(Fields[fiR].DimensionalValue.SIValue, Fields[fiSegment].DimensionalValue.SIValue));
						Fields[fiA].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Fields[fia].DimensionalValue.SIValue);
						Fields[fiSector].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * Fields[fia].DimensionalValue.SIValue / 2.0);
						Fields[fiC].SetCalculatedValue(2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0) * Fields[fiR].DimensionalValue.SIValue);
						Fields[fiI].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0));
						Fields[fiM].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue - Fields[fiI].DimensionalValue.SIValue);
					}
				}
				else
				{
					// Neither entered value is radius-type, so R has to be recovered from the
					// pair.
					CalculateForPairs();
				}
			}
			
			// Redisplays the list so the recomputed values appear.
			this.lstData.Refresh();			
		}

		/// <summary>
		/// Has one branch for each of the 21 unordered pairs of chord, angle, arc, middle ordinate,
		/// inner ordinate, sector and segment. Each branch first finds the angle, in closed form or
		/// by bisection, then R from one of the entered values, then the diameter group, and last
		/// the remaining arc values. Both fields of the chosen pair must have their user-set flag
		/// on.
		/// </summary>
		private void CalculateForPairs()
		{
			// Calculate for pairs

			if (Fields[fiC].UserSet && Fields[fia].UserSet)
			{
				// From C = 2R·sin(a/2); the diameter group is only filled after R exists.
				Fields[fiR].SetCalculatedValue(Fields[fiC].DimensionalValue.SIValue / (2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0)));
				CalculateDiameter_Circumference_and_Area();
				Fields[fiA].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Fields[fia].DimensionalValue.SIValue);
				Fields[fiSector].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * Fields[fia].DimensionalValue.SIValue / 2.0);
				Fields[fiSegment].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * (Fields[fia].DimensionalValue.SIValue - Math.Sin(Fields[fia].DimensionalValue.SIValue)) / 2.0);
				Fields[fiI].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0));
				Fields[fiM].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue - Fields[fiI].DimensionalValue.SIValue);
			}
			else if (Fields[fiC].UserSet && Fields[fiA].UserSet)
			{
				// The chord and the arc together fix the angle only implicitly, so the angle is
				// found by bisection before R.
				Fields[fia].SetCalculatedValue(Find_a_From_C_and_A(Fields[fiC].DimensionalValue.SIValue, Fields[fiA].DimensionalValue.SIValue));
				Fields[fiR].SetCalculatedValue(Fields[fiC].DimensionalValue.SIValue / (2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0)));
				CalculateDiameter_Circumference_and_Area();
				Fields[fiSector].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * Fields[fia].DimensionalValue.SIValue / 2.0);
				Fields[fiSegment].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * (Fields[fia].DimensionalValue.SIValue - Math.Sin(Fields[fia].DimensionalValue.SIValue)) / 2.0);
				Fields[fiI].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0));
				Fields[fiM].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue - Fields[fiI].DimensionalValue.SIValue);
			}
			else if (Fields[fiC].UserSet && Fields[fiM].UserSet)
			{
				Fields[fia].SetCalculatedValue(Find_a_From_C_and_M(Fields[fiC].DimensionalValue.SIValue, Fields[fiM].DimensionalValue.SIValue));
				Fields[fiR].SetCalculatedValue(Fields[fiC].DimensionalValue.SIValue / (2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0)));
				CalculateDiameter_Circumference_and_Area();
				Fields[fiA].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Fields[fia].DimensionalValue.SIValue);
				Fields[fiSector].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * Fields[fia].DimensionalValue.SIValue / 2.0);
				Fields[fiSegment].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * (Fields[fia].DimensionalValue.SIValue - Math.Sin(Fields[fia].DimensionalValue.SIValue)) / 2.0);
				Fields[fiI].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0));
			}
			else if (Fields[fiC].UserSet && Fields[fiI].UserSet)
			{
				// Half the chord and the inner ordinate are the legs of a right triangle, so
				// tan(a/2) = (C/2)/I. For example, C = 2 and I = 1 give a = 2·atan(1) = π/2 and R
				// = 2/(2 sin(π/4)) = √2.
				Fields[fia].SetCalculatedValue(2 * Math.Atan(Fields[fiC].DimensionalValue.SIValue / (2 * Fields[fiI].DimensionalValue.SIValue)));
				Fields[fiR].SetCalculatedValue(Fields[fiC].DimensionalValue.SIValue / (2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0)));
				CalculateDiameter_Circumference_and_Area();
				Fields[fiA].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Fields[fia].DimensionalValue.SIValue);
				Fields[fiSector].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * Fields[fia].DimensionalValue.SIValue / 2.0);
				Fields[fiSegment].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * (Fields[fia].DimensionalValue.SIValue - Math.Sin(Fields[fia].DimensionalValue.SIValue)) / 2.0);
				Fields[fiM].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue - Fields[fiI].DimensionalValue.SIValue);
			}
			else if (Fields[fiC].UserSet && Fields[fiSector].UserSet)
			{
				Fields[fia].SetCalculatedValue(Find_a_From_C_and_Sector(Fields[fiC].DimensionalValue.SIValue, Fields[fiSector].DimensionalValue.SIValue));
				Fields[fiR].SetCalculatedValue(Fields[fiC].DimensionalValue.SIValue / (2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0)));
				CalculateDiameter_Circumference_and_Area();
				Fields[fiA].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Fields[fia].DimensionalValue.SIValue);
				Fields[fiSegment].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * (Fields[fia].DimensionalValue.SIValue - Math.Sin(Fields[fia].DimensionalValue.SIValue)) / 2.0);
				Fields[fiI].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0));
				Fields[fiM].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue - Fields[fiI].DimensionalValue.SIValue);
			}
			else if (Fields[fiC].UserSet && Fields[fiSegment].UserSet)
			{
				Fields[fia].SetCalculatedValue(Find_a_From_C_and_Segment(Fields[fiC].DimensionalValue.SIValue, Fields[fiSegment].DimensionalValue.SIValue));
				Fields[fiR].SetCalculatedValue(Fields[fiC].DimensionalValue.SIValue / (2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0)));
				CalculateDiameter_Circumference_and_Area();
				Fields[fiA].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Fields[fia].DimensionalValue.SIValue);
				Fields[fiSector].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * Fields[fia].DimensionalValue.SIValue / 2.0);
				Fields[fiI].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0));
				Fields[fiM].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue - Fields[fiI].DimensionalValue.SIValue);
			}
			else if (Fields[fia].UserSet && Fields[fiA].UserSet)
			{
				// R = A/a follows from A = R·a.
				Fields[fiR].SetCalculatedValue(Fields[fiA].DimensionalValue.SIValue / Fields[fia].DimensionalValue.SIValue);
				CalculateDiameter_Circumference_and_Area();
				Fields[fiSector].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * Fields[fia].DimensionalValue.SIValue / 2.0);
				Fields[fiSegment].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * (Fields[fia].DimensionalValue.SIValue - Math.Sin(Fields[fia].DimensionalValue.SIValue)) / 2.0);
				Fields[fiC].SetCalculatedValue(2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0) * Fields[fiR].DimensionalValue.SIValue);
				Fields[fiI].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0));
				Fields[fiM].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue - Fields[fiI].DimensionalValue.SIValue);
			}
			else if (Fields[fia].UserSet && Fields[fiM].UserSet)
			{
				// From M = R(1 - cos(a/2)).
				Fields[fiR].SetCalculatedValue(Fields[fiM].DimensionalValue.SIValue / (1 - Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0)));
				CalculateDiameter_Circumference_and_Area();
				Fields[fiA].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Fields[fia].DimensionalValue.SIValue);
				Fields[fiSector].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * Fields[fia].DimensionalValue.SIValue / 2.0);
				Fields[fiSegment].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * (Fields[fia].DimensionalValue.SIValue - Math.Sin(Fields[fia].DimensionalValue.SIValue)) / 2.0);
				Fields[fiC].SetCalculatedValue(2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0) * Fields[fiR].DimensionalValue.SIValue);
				Fields[fiI].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0));
			}
			else if (Fields[fia].UserSet && Fields[fiI].UserSet)
			{
				// From I = R·cos(a/2).
				Fields[fiR].SetCalculatedValue(Fields[fiI].DimensionalValue.SIValue / Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0));
				CalculateDiameter_Circumference_and_Area();
				Fields[fiA].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Fields[fia].DimensionalValue.SIValue);
				Fields[fiSector].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * Fields[fia].DimensionalValue.SIValue / 2.0);
				Fields[fiSegment].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * (Fields[fia].DimensionalValue.SIValue - Math.Sin(Fields[fia].DimensionalValue.SIValue)) / 2.0);
				Fields[fiC].SetCalculatedValue(2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0) * Fields[fiR].DimensionalValue.SIValue);
				Fields[fiM].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue - Fields[fiI].DimensionalValue.SIValue);
			}
			else if (Fields[fia].UserSet && Fields[fiSector].UserSet)
			{
				// From Sector = R²a/2.
				Fields[fiR].SetCalculatedValue(Math.Sqrt(2 * Fields[fiSector].DimensionalValue.SIValue / Fields[fia].DimensionalValue.SIValue));
				CalculateDiameter_Circumference_and_Area();
				Fields[fiA].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Fields[fia].DimensionalValue.SIValue);
				Fields[fiSegment].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * (Fields[fia].DimensionalValue.SIValue - Math.Sin(Fields[fia].DimensionalValue.SIValue)) / 2.0);
				Fields[fiC].SetCalculatedValue(2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0) * Fields[fiR].DimensionalValue.SIValue);
				Fields[fiI].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0));
				Fields[fiM].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue - Fields[fiI].DimensionalValue.SIValue);
			}
			else if (Fields[fia].UserSet && Fields[fiSegment].UserSet)
			{
				// From Segment = R²(a - sin a)/2, with the angle term as divisor.
				Fields[fiR].SetCalculatedValue(Math.Sqrt(2 * Fields[fiSegment].DimensionalValue.SIValue / 
					(Fields[fia].DimensionalValue.SIValue - Math.Sin(Fields[fia].DimensionalValue.SIValue))));
				CalculateDiameter_Circumference_and_Area();
				Fields[fiA].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Fields[fia].DimensionalValue.SIValue);
				Fields[fiSector].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * Fields[fia].DimensionalValue.SIValue / 2.0);
				Fields[fiC].SetCalculatedValue(2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0) * Fields[fiR].DimensionalValue.SIValue);
				Fields[fiI].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0));
				Fields[fiM].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue - Fields[fiI].DimensionalValue.SIValue);
			}
			else if (Fields[fiA].UserSet && Fields[fiM].UserSet)
			{
				// The arc and the middle ordinate fix the angle only implicitly, then R comes from
				// the ordinate formula.
				Fields[fia].SetCalculatedValue(Find_a_From_A_and_M(Fields[fiA].DimensionalValue.SIValue, Fields[fiM].DimensionalValue.SIValue));
				Fields[fiR].SetCalculatedValue(Fields[fiM].DimensionalValue.SIValue / (1 - Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0)));
				CalculateDiameter_Circumference_and_Area();
				Fields[fiSector].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * Fields[fia].DimensionalValue.SIValue / 2.0);
				Fields[fiSegment].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * (Fields[fia].DimensionalValue.SIValue - Math.Sin(Fields[fia].DimensionalValue.SIValue)) / 2.0);
				Fields[fiC].SetCalculatedValue(2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0) * Fields[fiR].DimensionalValue.SIValue);
				Fields[fiI].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0));
			}
			else if (Fields[fiA].UserSet && Fields[fiI].UserSet)
			{
				Fields[fia].SetCalculatedValue(Find_a_From_A_and_I(Fields[fiA].DimensionalValue.SIValue, Fields[fiI].DimensionalValue.SIValue));
				Fields[fiR].SetCalculatedValue(Fields[fiA].DimensionalValue.SIValue / Fields[fia].DimensionalValue.SIValue);
				CalculateDiameter_Circumference_and_Area();
				Fields[fiSector].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * Fields[fia].DimensionalValue.SIValue / 2.0);
				Fields[fiSegment].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * (Fields[fia].DimensionalValue.SIValue - Math.Sin(Fields[fia].DimensionalValue.SIValue)) / 2.0);
				Fields[fiC].SetCalculatedValue(2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0) * Fields[fiR].DimensionalValue.SIValue);
				Fields[fiM].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue - Fields[fiI].DimensionalValue.SIValue);
			}
			else if (Fields[fiA].UserSet && Fields[fiSector].UserSet)
			{
				// Eliminating R = A/a from Sector = R²a/2 gives Sector = A²/(2a); for example, A =
				// π/2 and Sector = π/4 give a = π/2.
				Fields[fia].SetCalculatedValue(Math.Pow(Fields[fiA].DimensionalValue.SIValue, 2) / (2 * Fields[fiSector].DimensionalValue.SIValue));
				Fields[fiR].SetCalculatedValue(Fields[fiA].DimensionalValue.SIValue / Fields[fia].DimensionalValue.SIValue);
				CalculateDiameter_Circumference_and_Area();
				Fields[fiSegment].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * (Fields[fia].DimensionalValue.SIValue - Math.Sin(Fields[fia].DimensionalValue.SIValue)) / 2.0);
				Fields[fiC].SetCalculatedValue(2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0) * Fields[fiR].DimensionalValue.SIValue);
				Fields[fiI].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0));
				Fields[fiM].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue - Fields[fiI].DimensionalValue.SIValue);
			}
			else if (Fields[fiA].UserSet && Fields[fiSegment].UserSet)
			{
				Fields[fia].SetCalculatedValue(Find_a_From_A_and_Segment(Fields[fiA].DimensionalValue.SIValue, Fields[fiSegment].DimensionalValue.SIValue));
				Fields[fiR].SetCalculatedValue(Fields[fiA].DimensionalValue.SIValue / Fields[fia].DimensionalValue.SIValue);
				CalculateDiameter_Circumference_and_Area();
				Fields[fiSector].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * Fields[fia].DimensionalValue.SIValue / 2.0);
				Fields[fiC].SetCalculatedValue(2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0) * Fields[fiR].DimensionalValue.SIValue);
				Fields[fiI].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0));
				Fields[fiM].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue - Fields[fiI].DimensionalValue.SIValue);
			}
			else if (Fields[fiM].UserSet && Fields[fiI].UserSet)
			{
				// The two ordinates add to the radius. For example, M = 0.5 and I = 0.5 give R = 1
				// and a = 2·acos(0.5) = 2π/3; R is set before the angle, because the angle reads
				// it.
				Fields[fiR].SetCalculatedValue(Fields[fiM].DimensionalValue.SIValue + Fields[fiI].DimensionalValue.SIValue);
				CalculateDiameter_Circumference_and_Area();
				Fields[fia].SetCalculatedValue(2 * Math.Acos(Fields[fiI].DimensionalValue.SIValue / Fields[fiR].DimensionalValue.SIValue));
				Fields[fiA].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Fields[fia].DimensionalValue.SIValue);
				Fields[fiSector].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * Fields[fia].DimensionalValue.SIValue / 2.0);
				Fields[fiSegment].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * (Fields[fia].DimensionalValue.SIValue - Math.Sin(Fields[fia].DimensionalValue.SIValue)) / 2.0);
				Fields[fiC].SetCalculatedValue(2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0) * Fields[fiR].DimensionalValue.SIValue);
			}
			else if (Fields[fiM].UserSet && Fields[fiSector].UserSet)
			{
				// The angle is found by bisection, then R comes from the middle ordinate.
				Fields[fia].SetCalculatedValue(Find_a_From_M_and_Sector(Fields[fiM].DimensionalValue.SIValue, Fields[fiSector].DimensionalValue.SIValue));
				Fields[fiR].SetCalculatedValue(Fields[fiM].DimensionalValue.SIValue / (1 - Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0)));
				CalculateDiameter_Circumference_and_Area();
				Fields[fiA].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Fields[fia].DimensionalValue.SIValue);
				Fields[fiSegment].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * (Fields[fia].DimensionalValue.SIValue - Math.Sin(Fields[fia].DimensionalValue.SIValue)) / 2.0);
				Fields[fiC].SetCalculatedValue(2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0) * Fields[fiR].DimensionalValue.SIValue);
				Fields[fiI].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0));
			}
			else if (Fields[fiM].UserSet && Fields[fiSegment].UserSet)
			{
				Fields[fia].SetCalculatedValue(Find_a_From_M_and_Segment(Fields[fiM].DimensionalValue.SIValue, Fields[fiSegment].DimensionalValue.SIValue));
				Fields[fiR].SetCalculatedValue(Fields[fiM].DimensionalValue.SIValue / (1 - Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0)));
				CalculateDiameter_Circumference_and_Area();
				Fields[fiA].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Fields[fia].DimensionalValue.SIValue);
				Fields[fiSector].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * Fields[fia].DimensionalValue.SIValue / 2.0);
				Fields[fiC].SetCalculatedValue(2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0) * Fields[fiR].DimensionalValue.SIValue);
				Fields[fiI].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0));
			}
			else if (Fields[fiI].UserSet && Fields[fiSector].UserSet)
			{
				// The angle is found by bisection, then R comes from the inner ordinate.
				Fields[fia].SetCalculatedValue(Find_a_From_I_and_Sector(Fields[fiI].DimensionalValue.SIValue, Fields[fiSector].DimensionalValue.SIValue));
				Fields[fiR].SetCalculatedValue(Fields[fiI].DimensionalValue.SIValue / Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0));
				CalculateDiameter_Circumference_and_Area();
				Fields[fiA].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Fields[fia].DimensionalValue.SIValue);
				Fields[fiSegment].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * (Fields[fia].DimensionalValue.SIValue - Math.Sin(Fields[fia].DimensionalValue.SIValue)) / 2.0);
				Fields[fiC].SetCalculatedValue(2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0) * Fields[fiR].DimensionalValue.SIValue);
				Fields[fiM].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue - Fields[fiI].DimensionalValue.SIValue);
			}
			else if (Fields[fiI].UserSet && Fields[fiSegment].UserSet)
			{
				Fields[fia].SetCalculatedValue(Find_a_From_I_and_Segment(Fields[fiI].DimensionalValue.SIValue, Fields[fiSegment].DimensionalValue.SIValue));
				Fields[fiR].SetCalculatedValue(Fields[fiI].DimensionalValue.SIValue / Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0));
				CalculateDiameter_Circumference_and_Area();
				Fields[fiA].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Fields[fia].DimensionalValue.SIValue);
				Fields[fiSector].SetCalculatedValue(Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2) * Fields[fia].DimensionalValue.SIValue / 2.0);
				Fields[fiC].SetCalculatedValue(2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0) * Fields[fiR].DimensionalValue.SIValue);
				Fields[fiM].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue - Fields[fiI].DimensionalValue.SIValue);
			}
			else if (Fields[fiSector].UserSet && Fields[fiSegment].UserSet)
			{
				// Segment/Sector = 1 - sin(a)/a depends only on the angle, so the two areas fix
				// it, and R follows from the sector.
				Fields[fia].SetCalculatedValue(Find_a_From_Sector_and_Segment(Fields[fiSector].DimensionalValue.SIValue, Fields[fiSegment].DimensionalValue.SIValue));
				Fields[fiR].SetCalculatedValue(Math.Sqrt(2 * Fields[fiSector].DimensionalValue.SIValue / Fields[fia].DimensionalValue.SIValue));
				CalculateDiameter_Circumference_and_Area();
				Fields[fiA].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Fields[fia].DimensionalValue.SIValue);
				Fields[fiC].SetCalculatedValue(2 * Math.Sin(Fields[fia].DimensionalValue.SIValue / 2.0) * Fields[fiR].DimensionalValue.SIValue);
				Fields[fiI].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue * Math.Cos(Fields[fia].DimensionalValue.SIValue / 2.0));
				Fields[fiM].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue - Fields[fiI].DimensionalValue.SIValue);
			}
		}

		/// <summary>
		/// Fills the diameter, circumference and area from the radius field, so R must be set
		/// before it is called; circumference reads the diameter written just before it.
		/// </summary>
		private void CalculateDiameter_Circumference_and_Area()
		{
			const double pi = Math.PI;
			Fields[fiD].SetCalculatedValue(2 * Fields[fiR].DimensionalValue.SIValue);
			Fields[fiCircum].SetCalculatedValue(pi * Fields[fiD].DimensionalValue.SIValue);
			Fields[fiArea].SetCalculatedValue(pi * Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2.0));
		}


		// Math routines to find 'a'
		private double Find_a_From_R_and_Segment(double R, double Segment)
		{
			// The lower end stays just above zero because some residuals divide by a or by a - sin
			// a.
			double ap = 1.0E-10;
			double ab = Math.PI;
			double fap = Function_for_a_From_R_and_Segment(R, Segment, ap);

			double am;
			double fm;
			do
			{
				am = (ap + ab) / 2.0;
				fm = Function_for_a_From_R_and_Segment(R, Segment, am);

				if ((fm > 0 && fap > 0) || (fm < 0 && fap < 0))
				{
					ap = am;
					fap = fm;
				}
				else
				{
					ab = am;
				}
			} while (Math.Abs(ap - ab) > 1.0E-12);

			return (ap+ab)/2;
		}

		/// <summary>
		/// Residual of the segment formula: positive for small angles, and zero at the sought
		/// angle.
		/// </summary>
		private double Function_for_a_From_R_and_Segment(double R, double Segment, double a)
		{
			return Segment - Math.Pow(R, 2) * (a - Math.Sin(a)) / 2.0;
		}


		/// <summary>
		/// Same bisection scheme as the other angle finders, with the chord-and-arc residual.
		/// </summary>
		private double Find_a_From_C_and_A(double C, double A)
		{
			double ap = 1.0E-10;
			double ab = Math.PI;
			double fap = Function_for_a_From_C_and_A(C, A, ap);

			double am;
			double fm;
			do
			{
				am = (ap + ab) / 2.0;
				fm = Function_for_a_From_C_and_A(C, A, am);

				if ((fm > 0 && fap > 0) || (fm < 0 && fap < 0))
				{
					ap = am;
					fap = fm;
				}
				else
				{
					ab = am;
				}
			} while (Math.Abs(ap - ab) > 1.0E-12);

			return (ap + ab) / 2;
		}

		/// <summary>
		/// Substitutes R = A/a into C = 2R·sin(a/2).
		/// </summary>
		private double Function_for_a_From_C_and_A(double C, double A, double a)
		{
			return C - 2.0 * A * Math.Sin(a / 2.0) / a;
		}

		/// <summary>
		/// Same bisection scheme, with the chord-and-middle-ordinate residual.
		/// </summary>
		private double Find_a_From_C_and_M(double C, double M)
		{
			double ap = 1.0E-10;
			double ab = Math.PI;
			double fap = Function_for_a_From_C_and_M(C, M, ap);

			double am;
			double fm;
			do
			{
				am = (ap + ab) / 2.0;
				fm = Function_for_a_From_C_and_M(C, M, am);

				if ((fm > 0 && fap > 0) || (fm < 0 && fap < 0))
				{
					ap = am;
					fap = fm;
				}
				else
				{
					ab = am;
				}
			} while (Math.Abs(ap - ab) > 1.0E-12);

			return (ap + ab) / 2;
		}

		/// <summary>
		/// C/M = 2·sin(a/2)/(1 - cos(a/2)) = 2·cot(a/4), so the chord expected from M is
		/// 2M/tan(a/4).
		/// </summary>
		private double Function_for_a_From_C_and_M(double C, double M, double a)
		{
			return C - 2.0 * M / Math.Tan(a / 4.0);
		}

		/// <summary>
		/// Same bisection scheme, with the chord-and-sector residual.
		/// </summary>
		private double Find_a_From_C_and_Sector(double C, double Sector)
		{
			double ap = 1.0E-10;
			double ab = Math.PI;
			double fap = Function_for_a_From_C_and_Sector(C, Sector, ap);

			double am;
			double fm;
			do
			{
				am = (ap + ab) / 2.0;
				fm = Function_for_a_From_C_and_Sector(C, Sector, am);

				if ((fm > 0 && fap > 0) || (fm < 0 && fap < 0))
				{
					ap = am;
					fap = fm;
				}
				else
				{
					ab = am;
				}
			} while (Math.Abs(ap - ab) > 1.0E-12);

			return (ap + ab) / 2;
		}

		/// <summary>
		/// R = sqrt(2·Sector/a) from the sector formula, put into C = 2R·sin(a/2).
		/// </summary>
		private double Function_for_a_From_C_and_Sector(double C, double Sector, double a)
		{
			return C - 2.0 * Math.Sqrt(2.0 * Sector / a) * Math.Sin(a / 2.0);
		}

		/// <summary>
		/// Same bisection scheme, with the chord-and-segment residual.
		/// </summary>
		private double Find_a_From_C_and_Segment(double C, double Segment)
		{
			double ap = 1.0E-10;
			double ab = Math.PI;
			double fap = Function_for_a_From_C_and_Segment(C, Segment, ap);

			double am;
			double fm;
			do
			{
				am = (ap + ab) / 2.0;
				fm = Function_for_a_From_C_and_Segment(C, Segment, am);

				if ((fm > 0 && fap > 0) || (fm < 0 && fap < 0))
				{
					ap = am;
					fap = fm;
				}
				else
				{
					ab = am;
				}
			} while (Math.Abs(ap - ab) > 1.0E-12);

			return (ap + ab) / 2;
		}

		/// <summary>
		/// R = sqrt(2·Segment/(a - sin a)) from the segment formula, put into the chord formula.
		/// </summary>
		private double Function_for_a_From_C_and_Segment(double C, double Segment, double a)
		{
			return C - 2.0 * Math.Sqrt(2.0 * Segment / (a - Math.Sin(a))) * Math.Sin(a / 2.0);
		}

		/// <summary>
		/// Same bisection scheme, with the arc-and-middle-ordinate residual.
		/// </summary>
		private double Find_a_From_A_and_M(double A, double M)
		{
			double ap = 1.0E-10;
			double ab = Math.PI;
			double fap = Function_for_a_From_A_and_M(A, M, ap);

			double am;
			double fm;
			do
			{
				am = (ap + ab) / 2.0;
				fm = Function_for_a_From_A_and_M(A, M, am);

				if ((fm > 0 && fap > 0) || (fm < 0 && fap < 0))
				{
					ap = am;
					fap = fm;
				}
				else
				{
					ab = am;
				}
			} while (Math.Abs(ap - ab) > 1.0E-12);

			return (ap + ab) / 2;
		}

		/// <summary>
		/// R = M/(1 - cos(a/2)) put into A = R·a.
		/// </summary>
		private double Function_for_a_From_A_and_M(double A, double M, double a)
		{
			return A - M * a / (1 - Math.Cos(a / 2.0));
		}

		/// <summary>
		/// Same bisection scheme, with the arc-and-inner-ordinate residual.
		/// </summary>
		private double Find_a_From_A_and_I(double A, double I)
		{
			double ap = 1.0E-10;
			double ab = Math.PI;
			double fap = Function_for_a_From_A_and_I(A, I, ap);

			double am;
			double fm;
			do
			{
				am = (ap + ab) / 2.0;
				fm = Function_for_a_From_A_and_I(A, I, am);

				if ((fm > 0 && fap > 0) || (fm < 0 && fap < 0))
				{
					ap = am;
					fap = fm;
				}
				else
				{
					ab = am;
				}
			} while (Math.Abs(ap - ab) > 1.0E-12);

			return (ap + ab) / 2;
		}

		/// <summary>
		/// R = I/cos(a/2) put into A = R·a.
		/// </summary>
		private double Function_for_a_From_A_and_I(double A, double I, double a)
		{
			return A - I * a / Math.Cos(a / 2.0);
		}

		/// <summary>
		/// Same bisection scheme, with the arc-and-segment residual.
		/// </summary>
		private double Find_a_From_A_and_Segment(double A, double Segment)
		{
			double ap = 1.0E-10;
			double ab = Math.PI;
			double fap = Function_for_a_From_A_and_Segment(A, Segment, ap);

			double am;
			double fm;
			do
			{
				am = (ap + ab) / 2.0;
				fm = Function_for_a_From_A_and_Segment(A, Segment, am);

				if ((fm > 0 && fap > 0) || (fm < 0 && fap < 0))
				{
					ap = am;
					fap = fm;
				}
				else
				{
					ab = am;
				}
			} while (Math.Abs(ap - ab) > 1.0E-12);

			return (ap + ab) / 2;
		}

		/// <summary>
		/// R = A/a put into the segment formula.
		/// </summary>
		private double Function_for_a_From_A_and_Segment(double A, double Segment, double a)
		{
			return Segment - Math.Pow(A / a, 2) * (a - Math.Sin(a)) / 2.0;
		}


		/// <summary>
		/// Same bisection scheme, with the middle-ordinate-and-sector residual.
		/// </summary>
		private double Find_a_From_M_and_Sector(double M, double Sector)
		{
			double ap = 1.0E-10;
			double ab = Math.PI;
			double fap = Function_for_a_From_M_and_Sector(M, Sector, ap);

			double am;
			double fm;
			do
			{
				am = (ap + ab) / 2.0;
				fm = Function_for_a_From_M_and_Sector(M, Sector, am);

				if ((fm > 0 && fap > 0) || (fm < 0 && fap < 0))
				{
					ap = am;
					fap = fm;
				}
				else
				{
					ab = am;
				}
			} while (Math.Abs(ap - ab) > 1.0E-12);

			return (ap + ab) / 2;
		}

		/// <summary>
		/// R = M/(1 - cos(a/2)) put into Sector = R²a/2.
		/// </summary>
		private double Function_for_a_From_M_and_Sector(double M, double Sector, double a)
		{
			return Sector - a * Math.Pow((M / (1 - Math.Cos(a / 2.0))), 2)/2;
		}

		/// <summary>
		/// Same bisection scheme, except the bracket starts at 0.0001 instead of 1e-10, which
		/// changes the pass count only slightly.
		/// </summary>
		private double Find_a_From_M_and_Segment(double M, double Segment)
		{
			double ap = 0.0001;
			double ab = Math.PI;
			double fap = Function_for_a_From_M_and_Segment(M, Segment, ap);

			double am;
			double fm;
			do
			{
				am = (ap + ab) / 2.0;
				fm = Function_for_a_From_M_and_Segment(M, Segment, am);

				if ((fm > 0 && fap > 0) || (fm < 0 && fap < 0))
				{
					ap = am;
					fap = fm;
				}
				else
				{
					ab = am;
				}
			} while (Math.Abs(ap - ab) > 1.0E-12);

			return (ap + ab) / 2;
		}

		/// <summary>
		/// Compares M with R(1 - cos(a/2)), where R is taken from the segment formula.
		/// </summary>
		private double Function_for_a_From_M_and_Segment(double M, double Segment, double a)
		{
			return M - Math.Sqrt(2 * Segment / (a - Math.Sin(a))) * (1 - Math.Cos(a / 2.0));
		}

		/// <summary>
		/// Same bisection scheme, with the inner-ordinate-and-sector residual.
		/// </summary>
		private double Find_a_From_I_and_Sector(double I, double Sector)
		{
			double ap = 1.0E-10;
			double ab = Math.PI;
			double fap = Function_for_a_From_I_and_Sector(I, Sector, ap);

			double am;
			double fm;
			do
			{
				am = (ap + ab) / 2.0;
				fm = Function_for_a_From_I_and_Sector(I, Sector, am);

				if ((fm > 0 && fap > 0) || (fm < 0 && fap < 0))
				{
					ap = am;
					fap = fm;
				}
				else
				{
					ab = am;
				}
			} while (Math.Abs(ap - ab) > 1.0E-12);

			return (ap + ab) / 2;
		}

		private double Function_for_a_From_I_and_Sector(double I, double Sector, double a)
		{
			return I - Math.Sqrt(2.0 * Sector / a) * Math.Cos(a / 2.0);
		}

		/// <summary>
		/// Same bisection scheme, with the inner-ordinate-and-segment residual.
		/// </summary>
		private double Find_a_From_I_and_Segment(double I, double Segment)
		{
			double ap = 1.0E-10;
			double ab = Math.PI;
			double fap = Function_for_a_From_I_and_Segment(I, Segment, ap);

			double am;
			double fm;
			do
			{
				am = (ap + ab) / 2.0;
				fm = Function_for_a_From_I_and_Segment(I, Segment, am);

				if ((fm > 0 && fap > 0) || (fm < 0 && fap < 0))
				{
					ap = am;
					fap = fm;
				}
				else
				{
					ab = am;
				}
			} while (Math.Abs(ap - ab) > 1.0E-12);

			return (ap + ab) / 2;
		}

		private double Function_for_a_From_I_and_Segment(double I, double Segment, double a)
		{
			return I - Math.Sqrt(2.0 * Segment / (a - Math.Sin(a))) * Math.Cos(a / 2.0);
		}

		/// <summary>
		/// Same bisection scheme, with the residual built from the ratio of the two areas.
		/// </summary>
		private double Find_a_From_Sector_and_Segment(double Sector, double Segment)
		{
			double ap = 1.0E-10;
			double ab = Math.PI;
			double fap = Function_for_a_From_Sector_and_Segment(Sector, Segment, ap);

			double am;
			double fm;
			do
			{
				am = (ap + ab) / 2.0;
				fm = Function_for_a_From_Sector_and_Segment(Sector, Segment, am);

				if ((fm > 0 && fap > 0) || (fm < 0 && fap < 0))
				{
					ap = am;
					fap = fm;
				}
				else
				{
					ab = am;
				}
			} while (Math.Abs(ap - ab) > 1.0E-12);

			return (ap + ab) / 2;
		}

		/// <summary>
		/// Segment = Sector·(1 - sin(a)/a), since both areas share R²/2 and differ only in the
		/// angle term.
		/// </summary>
		private double Function_for_a_From_Sector_and_Segment(double Sector, double Segment, double a)
		{
			return Segment - Sector * (1 - Math.Sin(a) / a);
		}
	}
}
