/*
 * Solves a circular arc from any two of its radius, middle ordinate, inner ordinate and half
 * chord. It then places a chosen number of members along the arc and works out each member's
 * spacing, position and height. An edit first passes UserFieldValueIsValid, which checks the value
 * against the other specified field. It then reaches UserSetFieldValue, which keeps the two latest
 * main entries in SpecifiedFields, derives the remaining two and calls RecalculateMembers.
 * ResetForNumberOfMembers grows or trims the member list and rebuilds Fields and the list rows,
 * with member fields after the six main ones in groups of four. In rise mode member heights climb
 * from zero to M along the half chord; in fall mode they drop from M to zero.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace FenveVo.Solvers
{
	public class SolverCircleRiseFall : SolverBaseControl
	{
		/// <summary>
		/// Solver indices of the six main fields; member rows are appended after fiMembers by
		/// ResetForNumberOfMembers.
		/// </summary>
		private const int fiR = 0;
		private const int fiM = 1;
		private const int fiI = 2;
		private const int fiA = 3;
		private const int fiSpacing = 4;
		private const int fiMembers = 5;
		/// <summary>
		/// Indices into a member's own Fields array (spacing, position along the half chord,
		/// height), not into the solver's Fields.
		/// </summary>
		private const int fiMS = 0;
		private const int fiMX = 1;
		private const int fiMH = 2;

		/// <summary>
		/// RiseFallMember objects in member order; RecalculateMembers finds a member's predecessor
		/// by MemberIndex, so list position must equal that index.
		/// </summary>
		private ArrayList members;

		private bool riseMode = true;
		
		public SolverCircleRiseFall(bool useRiseMode)
		{
			riseMode = useRiseMode;
			SchematicFiles = new String[1];
			if (riseMode)
			{
				this.SolverType = FenveVo.Enums.Solvers.CircleRise;
				this.SchematicFiles[0] = "CircleRise";
			}
			else
			{
				this.SolverType = FenveVo.Enums.Solvers.CircleFall;
				this.SchematicFiles[0] = "CircleFall";
			}
			// Slot 0 holds the most recently entered main field and slot 1 the one before it; -1
			// means empty, and nothing is derived until both slots are filled.
			SpecifiedFields = new int[] {-1,-1};
			// Only the six main fields exist at first; member fields are added when the member
			// count is set.
			InitFields(6);
			QuantityType lengthQT = App.QuantityTypes["Length"];
			InitField(fiR,"Radius","R",lengthQT,false);
			InitField(fiM,"Middle Ordinate","M",lengthQT,false);
			InitField(fiI,"Inner Ordinate","I",lengthQT,false);
			InitField(fiA,"Half Cord","A",lengthQT,false);
			InitField(fiSpacing,"Standard Spacing","",lengthQT,false);
			InitField(fiMembers,"Number of Members","",App.QuantityTypes["Number"],false);
			members = new ArrayList();
			InitControls();
		}  

		protected override bool UserFieldValueIsValid(SolverField field,DimensionalValue newVal)
		{
			int solverIndex = field.SolverIndex;
			int other = (SpecifiedFields[0]==solverIndex) ? SpecifiedFields[1] : SpecifiedFields[0];	// the specified field kept beside this one
			// Member fields get only a positivity check and are not tested against the arc.
			RiseFallMember member = RiseFallMember.Find(members, field);
			if (member!=null)
				return UserMemberFieldValueIsValid(member,field,newVal);
			// Every main field must be positive, except the member count, which may be zero.
			if (!ValidateFieldBound(field,newVal,0,(solverIndex==fiMembers)?CheckOperator.GE:CheckOperator.GT)) 
				return false;
			bool incompatible = false;
			switch ( solverIndex )
			{
				case fiR:
					switch ( other )
					{
						case fiM:	incompatible = Fields[fiM].DimensionalValue.SIValue >= newVal.SIValue;	break;
						case fiI:	incompatible = Fields[fiI].DimensionalValue.SIValue >= newVal.SIValue;	break;
						case fiA:	incompatible = Fields[fiA].DimensionalValue.SIValue > newVal.SIValue;	break;
					}
					break;
				case fiM:
					switch ( other )
					{
						case fiR:	incompatible = Fields[fiR].DimensionalValue.SIValue < newVal.SIValue;		break;
						case fiA:	incompatible = Fields[fiA].DimensionalValue.SIValue < newVal.SIValue;		break;
					}
					break;
				case fiI:
					switch ( other )
					{
						case fiR:	incompatible = Fields[fiR].DimensionalValue.SIValue <= newVal.SIValue;	break;
						case fiA:	incompatible = Fields[fiA].DimensionalValue.SIValue < newVal.SIValue;		break;
					}
					break;
				case fiA:
					switch ( other )
					{
						case fiM:									break;
						case fiI:									break;
						case fiR:	incompatible = Fields[fiR].DimensionalValue.SIValue < newVal.SIValue;		break;
					}
					break;
				case fiMembers:
					if (!ValidateFieldBound(field,newVal,100d,CheckOperator.LT)) // 100 is arbitrary
						return false;
					break;
			}
			// On a conflict the user may clear the other field; declining rejects the new value.
			if (incompatible && !PromptToClearIncompatibleField(field,Fields[other]))
				return false;		
			return true;
		}

		private bool UserMemberFieldValueIsValid(RiseFallMember member,SolverField field,DimensionalValue newVal)
		{
			if (!ValidateFieldBound(field,newVal,0,CheckOperator.GT)) 
				return false;	
			return true;
		}

		protected override void UserSetFieldValue(object sender,SolverFieldEventArgs e)
		{
			int solverIndex = e.SolverField.SolverIndex;
			// Events from a member field may arrive without Member set, so it is looked up from
			// the field.
			if (e.Member==null)
				e.Member = RiseFallMember.Find(members, e.SolverField);
			if (e.Member==null)	// main field was set
			{
				// Member count and spacing are not part of the arc solution, so they return before
				// SpecifiedFields changes.
				if (solverIndex==fiMembers)
				{
					ResetForNumberOfMembers();
					lstData.Refresh();
					return;
				}
				else if (solverIndex==fiSpacing)
				{
					// Existing members keep their own spacing unless the user answers Yes; No is
					// the default button.
					if (members.Count>0 && 
						MessageBox.Show("Do you want to reset the spacing for existing members?","Reset Spacing",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2) == DialogResult.Yes)
						ResetMemberSpacing();
					lstData.Refresh();
					return;
				}
				// Determine Fields[SpecifiedFields[0]] based on solverIndex
				// Determine SpecifiedFields[1] to be old SpecifiedFields[0] if not the new SpecifiedFields[0]
				if (solverIndex!=SpecifiedFields[0])
				{
					if (solverIndex==SpecifiedFields[1])
					{
						SpecifiedFields[1] = SpecifiedFields[0];
						SpecifiedFields[0] = solverIndex;
					}
					else
					{
						if (SpecifiedFields[0]!=-1)
						{
							if (SpecifiedFields[1]!=-1)
								Fields[SpecifiedFields[1]].UserSet = false;
							SpecifiedFields[1] = SpecifiedFields[0];
						}
						SpecifiedFields[0] = solverIndex;
					}
				}
				// Clear any other fields (including old SpecifiedFields[1])
				ClearUnspecifiedFields();
				// Calculate other two fields from two specified fields
				if (SpecifiedFields[0]!=-1 && SpecifiedFields[1]!=-1)
				{
					double T;
					if (Fields[fiR].UserSet)
					{
						if (Fields[fiM].UserSet)
						{
							Fields[fiI].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue-Fields[fiM].DimensionalValue.SIValue);
							T = 2d*Math.Acos(Fields[fiI].DimensionalValue.SIValue/Fields[fiR].DimensionalValue.SIValue);
							Fields[fiA].SetCalculatedValue(Math.Sin(T/2d)*Fields[fiR].DimensionalValue.SIValue);
						}
						else if (Fields[fiA].UserSet)
						{
							// R=10, A=6 gives half angle asin(0.6), so I=10·0.8=8 and M=2.
							T = 2d*Math.Asin(Fields[fiA].DimensionalValue.SIValue/Fields[fiR].DimensionalValue.SIValue);
							Fields[fiI].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue*Math.Cos(T/2d));
							Fields[fiM].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue-Fields[fiI].DimensionalValue.SIValue);
						}
						else
						{
							Fields[fiM].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue-Fields[fiI].DimensionalValue.SIValue);
							T = 2d*Math.Acos(Fields[fiI].DimensionalValue.SIValue/Fields[fiR].DimensionalValue.SIValue);
							Fields[fiA].SetCalculatedValue(Math.Sin(T/2d)*Fields[fiR].DimensionalValue.SIValue);
						}
					}
					else if (Fields[fiA].UserSet)
					{
						if (Fields[fiM].UserSet)
						{
							// A with M has no closed form here; the chord 2A and M go to the
							// bisection solver. For A=6, M=2 it returns about 1.287, so R=6/0.6=10
							// and I=8.
							T = Find_a_From_C_and_M(2d*Fields[fiA].DimensionalValue.SIValue,Fields[fiM].DimensionalValue.SIValue);
							Fields[fiR].SetCalculatedValue(Fields[fiA].DimensionalValue.SIValue/Math.Sin(T/2d));
							Fields[fiI].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue-Fields[fiM].DimensionalValue.SIValue);
						}
						else  // Fields[fiI].UserSet
						{
							// A=6, I=8: half angle atan(0.75), sine 0.6, so R=10 and M=2.
							T = 2d*Math.Atan(Fields[fiA].DimensionalValue.SIValue/Fields[fiI].DimensionalValue.SIValue);
							Fields[fiR].SetCalculatedValue(Fields[fiA].DimensionalValue.SIValue/Math.Sin(T/2d));
							Fields[fiM].SetCalculatedValue(Fields[fiR].DimensionalValue.SIValue-Fields[fiI].DimensionalValue.SIValue);
						}
					}
					else
					{
						// The only pair left is M and I, and R is their sum.
						Fields[fiR].SetCalculatedValue(Fields[fiM].DimensionalValue.SIValue+Fields[fiI].DimensionalValue.SIValue);
						T = 2d*Math.Acos(Fields[fiI].DimensionalValue.SIValue/Fields[fiR].DimensionalValue.SIValue);
						Fields[fiA].SetCalculatedValue(Math.Sin(T/2d)*Fields[fiR].DimensionalValue.SIValue);
					}
				}
			}
			else	// member field was set
			{
				// Within a member only the field just entered stays user-set; the other two are
				// cleared and derived again.
				foreach (SolverField field in e.Member.Fields)
					field.UserSet = field.SolverIndex == solverIndex;
				e.Member.ClearUnspecifiedFields();
				e.Member.SpecifiedField = solverIndex;
			}
			// Member positions and heights depend on the arc, so they are recomputed after any arc
			// or member edit.
			RecalculateMembers();
			// the list shows the members' fields as they are now
			for ( int i=fiMembers+1; i<Fields.Length && i<lstData.Items.Count; i++ )
				if (Fields[i].DimensionalValue!=null)
					lstData.Items[i] = Fields[i].DimensionalValue;
			lstData.Refresh();
		}

		private void RecalculateMembers()
		{
			foreach ( RiseFallMember member in members )
			{
				// double.MaxValue marks an unknown previous position. The first member starts from
				// 0, and a later one uses its predecessor's position, which this loop has already
				// updated because members go in order.
				double prevM = double.MaxValue;
				if (member.MemberIndex==0)
					prevM = 0;
				else
				{
					RiseFallMember pm = (RiseFallMember)members[member.MemberIndex-1];
					if (pm.Fields[fiMX].DimensionalValue!=null)
						prevM = pm.Fields[fiMX].DimensionalValue.SIValue;
				}
				if (member.Fields[fiMS].UserSet)
				{
					if (prevM!=double.MaxValue)
					{
						// Positions are cumulative: spacings 2 and 3 put the first two members at
						// 2 and 5.
						member.Fields[fiMX].SetCalculatedValue(prevM+member.Fields[fiMS].DimensionalValue.SIValue);
						if (SpecifiedFields[0]!=-1 && SpecifiedFields[1]!=-1)
						{
							// sqrt(R²−I²) is the half chord, so the offset from the centre line is
							// half chord minus X and the height is sqrt(R²−offset²)−I. With R=10,
							// I=8, X=2: sqrt(100−16)−8≈1.165. Fall mode uses the offset A−(A−X)=X,
							// giving sqrt(96)−8≈1.798.
							if (riseMode)
								member.Fields[fiMH].SetCalculatedValue(
									SqrtASqrMinusBSqr(Fields[fiR].DimensionalValue.SIValue,
									SqrtASqrMinusBSqr(Fields[fiR].DimensionalValue.SIValue,Fields[fiI].DimensionalValue.SIValue)
									- member.Fields[fiMX].DimensionalValue.SIValue) - Fields[fiI].DimensionalValue.SIValue);
							else
								member.Fields[fiMH].SetCalculatedValue(
									SqrtASqrMinusBSqr(Fields[fiR].DimensionalValue.SIValue,
									SqrtASqrMinusBSqr(Fields[fiR].DimensionalValue.SIValue,Fields[fiI].DimensionalValue.SIValue) 
									- (Fields[fiA].DimensionalValue.SIValue-member.Fields[fiMX].DimensionalValue.SIValue)) - Fields[fiI].DimensionalValue.SIValue);
						}
					}
				}
				else if (member.Fields[fiMX].UserSet)
				{
					// The spacing can be backed out only when the previous position is known.
					if (prevM!=double.MaxValue)
						member.Fields[fiMS].SetCalculatedValue(member.Fields[fiMX].DimensionalValue.SIValue-prevM);
					// Calculate I
					if (SpecifiedFields[0]!=-1 && SpecifiedFields[1]!=-1)
					{
						if (riseMode)
							member.Fields[fiMH].SetCalculatedValue(
								SqrtASqrMinusBSqr(Fields[fiR].DimensionalValue.SIValue,
								SqrtASqrMinusBSqr(Fields[fiR].DimensionalValue.SIValue,Fields[fiI].DimensionalValue.SIValue) 
								- member.Fields[fiMX].DimensionalValue.SIValue) - Fields[fiI].DimensionalValue.SIValue);
						else
							member.Fields[fiMH].SetCalculatedValue(
								SqrtASqrMinusBSqr(Fields[fiR].DimensionalValue.SIValue,
								SqrtASqrMinusBSqr(Fields[fiR].DimensionalValue.SIValue,Fields[fiI].DimensionalValue.SIValue) 
								- (Fields[fiA].DimensionalValue.SIValue-member.Fields[fiMX].DimensionalValue.SIValue)) - Fields[fiI].DimensionalValue.SIValue);
					}
				}
				else if (member.Fields[fiMH].UserSet && SpecifiedFields[0]!=-1 && SpecifiedFields[1]!=-1)
				{
					// Inverse of the height formula: the offset from the centre line is
					// sqrt(R²−(H+I)²). In rise mode with R=10, I=8, H≈1.165: (H+I)²≈84, offset 4,
					// X=6−4=2.
					if (riseMode)
						member.Fields[fiMX].SetCalculatedValue(
							SqrtASqrMinusBSqr(Fields[fiR].DimensionalValue.SIValue,Fields[fiI].DimensionalValue.SIValue) 
							- SqrtASqrMinusBSqr(Fields[fiR].DimensionalValue.SIValue, member.Fields[fiMH].DimensionalValue.SIValue+Fields[fiI].DimensionalValue.SIValue));
					else
						member.Fields[fiMX].SetCalculatedValue(
							Fields[fiA].DimensionalValue.SIValue 
							- SqrtASqrMinusBSqr(Fields[fiR].DimensionalValue.SIValue,Fields[fiI].DimensionalValue.SIValue) 
							+ SqrtASqrMinusBSqr(Fields[fiR].DimensionalValue.SIValue, member.Fields[fiMH].DimensionalValue.SIValue+Fields[fiI].DimensionalValue.SIValue) );
					// Spacing is derived after the position, from the predecessor's position.
					if (prevM!=double.MaxValue)
						member.Fields[fiMS].SetCalculatedValue(member.Fields[fiMX].DimensionalValue.SIValue-prevM);
				}
			}
		}

		/// <summary>
		/// Length of the leg of a right triangle with hypotenuse A and other leg B.
		/// </summary>
		private double SqrtASqrMinusBSqr(double A, double B)
		{
			return Math.Sqrt(Math.Pow(A,2d)-Math.Pow(B,2d));
		}
	
		private void ResetMemberSpacing()
		{
			// With no standard spacing there is nothing to apply.
			if (Fields[fiSpacing].DimensionalValue == null)
				return;
			DimensionalValue spacing = Fields[fiSpacing].DimensionalValue;
			foreach ( RiseFallMember member in members )
				member.Fields[fiMS].SetFieldValue(spacing,member);
		}
		
		private void ResetForNumberOfMembers()
		{
			// PushCursor and PopCursor bracket the whole rebuild.
			App.PushCursor();
			RiseFallMember member;
			int numMembers = 0;
			if (Fields[fiMembers].DimensionalValue!=null)
				numMembers = (int)Fields[fiMembers].DimensionalValue.SIValue;
			// The prompt appears only when members exist, the count changes to a non-zero value
			// and a standard spacing is set; otherwise existing spacings are kept.
			bool resetSpacing = members.Count>0 && numMembers>0 && numMembers!=members.Count && !IsFieldDVNull(Fields[fiSpacing]) &&
				MessageBox.Show("Do you want to reset the spacing for existing members?","Reset Spacing",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2) == DialogResult.Yes;
			if (numMembers>members.Count)
			{
				for ( int i=members.Count; i<numMembers; i++ )
				{
					// New members are appended with an index equal to their list position. Their
					// fields raise ValueSet into UserSetFieldValue, so member edits take the same
					// path as main fields.
					member = new RiseFallMember(i,false);
					members.Add(member);
					member.Fields[fiMS].ValueSet += new SolverFieldValueSet(UserSetFieldValue);
					member.Fields[fiMX].ValueSet += new SolverFieldValueSet(UserSetFieldValue);
					member.Fields[fiMH].ValueSet += new SolverFieldValueSet(UserSetFieldValue);
					if (!IsFieldDVNull(Fields[fiSpacing]))
						member.Fields[fiMS].SetFieldValue(Fields[fiSpacing].DimensionalValue,member);
				}
			}
			else if (numMembers<members.Count)
			{
				// Trimming from the end keeps the remaining members' indices equal to their
				// positions.
				for ( int i=members.Count-1; i>=numMembers; i-- )
				{
					member = (RiseFallMember)members[i];
					members.Remove(member);
				}
			}
			UpdateListKeyPad(members.Count);
			// Each member takes a header row plus three fields. With 3 members fieldCount is 18;
			// member 2 has its header at 10, spacing at 11, position at 12 and height at 13.
			int fieldCount = 6+members.Count*4;
			InitFields(fiMembers+1,fieldCount);
			QuantityType lengthQT = App.QuantityTypes["Length"];
			for ( int i=0; i<members.Count; i++ )
			{
				int solverIndex = 6 + i*4;
				member = (RiseFallMember)members[i];
				InitField(solverIndex,"Member "+(i+1).ToString(),"Member "+(i+1).ToString(),lengthQT,true);
				// The member's three fields are placed in the solver's Fields array right after
				// its header row.
				this.Fields[solverIndex+1] = member.Fields[fiMS];
				this.Fields[solverIndex+2] = member.Fields[fiMX];
				this.Fields[solverIndex+3] = member.Fields[fiMH];
			}
			// Rows are padded with an empty placeholder value where a field has none, so the row
			// count matches fieldCount.
			while (lstData.Items.Count<fieldCount) 
			{
				if (IsFieldDVNull(Fields[lstData.Items.Count]))
					lstData.Items.Add(new DimensionalValue(0,null,false));
				else
				    lstData.Items.Add(Fields[lstData.Items.Count].DimensionalValue);
			}
			while (lstData.Items.Count>fieldCount) 
				lstData.Items.RemoveAt(lstData.Items.Count-1);
			RecalculateMembers();
			if (resetSpacing)
				ResetMemberSpacing();
			lstData.Refresh();
			// A resize is raised so layout runs again after the row count changed.
			OnResize(new EventArgs());
			App.PopCursor();
		}

		/// <summary>
		/// Bisection on f(a)=C−2M/tan(a/4). f is very negative near zero and equals C−2M at pi, so
		/// a root lies in range when C exceeds 2M. The interval halves about 42 times before its
		/// width drops to 1e-12.
		/// </summary>
		private double Find_a_From_C_and_M(double C, double M)
		{// Numerically solves for the angle 'a' given the chord length 'C' and middle ordinate 'M':
			// C = 2*M / tan(a/4)     [which comes from C = 2*R*sin(a/2) and M = R*tan(a/4)]
			// where, the angle 'a' must be between 0 and pi; outside of this range, M will be wrong.
			double x0 = 1e-10;    // this is the minimum possible value of 'x'
			double x1 = Math.PI;  // this is the maximum possible value of 'x'
			double fx0 = Function_for_a_From_C_and_M(C, M, x0);
			do
			{
				double x = (x0+x1)/2d;    // this is the next point to be tested
				double fx = Function_for_a_From_C_and_M(C, M, x);  // value of the function, which is the goal here
				// This code works like a "binary search" routine.
				if ((fx>0 && fx0>0) || (fx<0 && fx0<0))
				{
					// The lower bound moves up while f keeps the sign it has at the lower end.
					x0 = x;
					fx0 = fx;
				}
				else
				{
					x1 = x;
				}
			}
			while (Math.Abs(x0-x1)>1e-12);   // The answer lies between 'x0' and 'x1' in the small space that remains between the points tested.
			return (x0+x1)/2d;	
		}

		private double Function_for_a_From_C_and_M(double C, double M, double a)
		{
			// Zero at the wanted angle: C=12, M=2, a≈1.287 gives tan(a/4)≈1/3, so 12−12=0.
			return C - 2d*M/Math.Tan(a/4d);
		}

		public override void Clear()
		{
			base.Clear ();
			// The member list is rebuilt from whatever count fiMembers now holds; a null count
			// removes every member.
			ResetForNumberOfMembers();
		}
	}
}
