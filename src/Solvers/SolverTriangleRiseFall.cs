/*
 * Interactive solver for a right triangle (run, rise, slope length and its angles) with a row of
 * members placed along the run, in rise or fall orientation. UserSetFieldValue keeps the two most
 * recently entered main fields in SpecifiedFields, derives the whole angle family from whichever
 * angle-type field is set, then solves the remaining sides from the pair. ResetForNumberOfMembers
 * creates or drops member rows when the count changes. RecalculateMembers walks the members in
 * order so each one's position builds on the previous member's.
 */
using System;
using System.Windows.Forms;

namespace FenveVo.Solvers
{
    public class SolverTriangleRiseFall : SolverBaseControl  
    {
        #region Fields
        /// <summary>
        /// Indexes of the nine fixed fields in Fields; member rows start right after fiMembers, at
        /// 9.
        /// </summary>
        private const int fiA = 0;
        private const int fiB = 1;
        private const int fiC = 2;
        private const int fia = 3;
        private const int fib = 4;
        private const int fiTan = 5;
        private const int fiPitch = 6;
        private const int fiSpacing = 7;
        private const int fiMembers = 8;

        // fixed fields for members
        private const int fiMS = 0;
        /// <summary>
        /// These index a member's own three fields, not Fields; in Fields a member i's S, X and H
        /// sit at 9 + 4i + 1, + 2 and + 3.
        /// </summary>
        private const int fiMX = 1;
        private const int fiMH = 2;

        /// <summary>
        /// RiseFallMember objects in position order; each MemberIndex equals its list position
        /// because members are appended with their index and removed only from the end, which
        /// RecalculateMembers relies on to find the previous member.
        /// </summary>
        private System.Collections.ArrayList members;

        #endregion

        #region Constructors

        /// <summary>
        /// Chooses which end of the run is high: in rise mode a member's height grows with X, in
        /// fall mode it is taken from A - X.
        /// </summary>
        private bool riseMode = true;

        /// <summary>
        /// Sets up the nine fixed fields and an empty member list; member rows come later from
        /// ResetForNumberOfMembers. InitControls is called only after every fixed field exists.
        /// </summary>
        public SolverTriangleRiseFall(bool useRiseMode) 
        {
            riseMode = useRiseMode;

            this.SchematicFiles = new string[1];
            if (riseMode)
            {
                this.SolverType = FenveVo.Enums.Solvers.TriangleRise;
                this.SchematicFiles[0] = "TriangleRise";
            }
            else
            {
                this.SolverType = FenveVo.Enums.Solvers.TriangleFall;
                this.SchematicFiles[0] = "TriangleFall";
            }

            // No field is specified yet; -1 marks an empty slot, and slot 0 holds the newer entry.
            this.SpecifiedFields = new int[] { -1, -1 };

            this.InitFields(fiMembers + 1);
            QuantityType lengthType = App.QuantityTypes["Length"];
            QuantityType angleType = App.QuantityTypes["Angle"];
            InitField(fiA, "Run", "A", lengthType, false);
            InitField(fiB, "Rise", "B", lengthType, false);
            InitField(fiC, "Slope Length", "C", lengthType, false);
            InitField(fia, "Angle to Vertical", "a", angleType, false);
            InitField(fib, "Angle to Horizontal", "b", angleType, false);
            InitField(fiTan, "Tangent of b", "", App.QuantityTypes["Number"], false);

            InitField(fiPitch, "Pitch", "", lengthType, false);
            InitField(fiSpacing, "Standard Spacing", "", lengthType, false);
            InitField(fiMembers, "Number of Members", "", App.QuantityTypes["Number"], false);

            members = new System.Collections.ArrayList();

            this.InitControls();
        }

        #endregion

        #region Control Overrides

        /// <summary>
        /// Returns false to reject a value. Member fields only need to be positive; fixed fields
        /// must be positive, except the member count, which may be zero. Side lengths are checked
        /// against the partner field so the slope stays longest: with C = 5 specified, entering A =
        /// 6 fails, since B would be the square root of a negative number.
        /// </summary>
        protected override bool UserFieldValueIsValid(SolverField field, DimensionalValue newVal)
        {
            int sIndex = field.SolverIndex;
            int other = SpecifiedFields[0] == sIndex ? SpecifiedFields[1] : SpecifiedFields[0];   // the specified field kept beside this one

            RiseFallMember member = RiseFallMember.Find(members, field);
            if (member != null)
                return UserMemberFieldValueIsValid(member, field, newVal);

            if (!ValidateFieldBound(field, newVal, 0, sIndex == fiMembers ? CheckOperator.GE : CheckOperator.GT))
                return false;

            switch (sIndex)
            {
                case fiA:
                case fiB:
                    // Compared only when C is the partner; beside an angle-type partner any
                    // positive length is accepted.
                    if (other == fiC && !ValidateFieldBound(field, newVal, Fields[fiC].DimensionalValue.SIValue, "the specified value of '" + Fields[fiC].Name + "'", CheckOperator.LT))
                        return false;
                    break;
                case fiC:
                    if (other == fiA && !ValidateFieldBound(field, newVal, Fields[fiA].DimensionalValue.SIValue, "the specified value of '" + Fields[fiA].Name + "'", CheckOperator.GT))
                        return false;
                    if (other == fiB && !ValidateFieldBound(field, newVal, Fields[fiB].DimensionalValue.SIValue, "the specified value of '" + Fields[fiB].Name + "'", CheckOperator.GT))
                        return false;
                    break;
                case fiMembers:
                    // The count stays below 100, which also bounds the list at 9 + 4 × 99 = 405
                    // rows.
                    if (!ValidateFieldBound(field, newVal, 100, CheckOperator.LT))
                        return false;
                    break;
                case fia:
                case fib:
                    // Angles are held in radians; at 90 degrees the tangent is unbounded and the
                    // triangle degenerate.
                    if (!ValidateFieldBound(field, newVal, Math.PI / 2, "90 degrees", CheckOperator.LT))
                        return false;
                    break;
            }
            return true;
        }

        /// <summary>
        /// Spacing, position and height of a member share one rule, strictly positive; the member
        /// argument is not consulted.
        /// </summary>
        private bool UserMemberFieldValueIsValid(RiseFallMember member, SolverField field, DimensionalValue newVal)
        {
            if (!ValidateFieldBound(field, newVal, 0, CheckOperator.GT))
                return false;
            return true;
        }

        /// <summary>
        /// Handles a stored value for a fixed field or a member field. Member count and standard
        /// spacing respace or rebuild the member rows and return without touching SpecifiedFields;
        /// every other fixed field updates the specified pair and recomputes the triangle, and
        /// then, like a member edit, ends with RecalculateMembers and a list refresh.
        /// </summary>
        protected override void UserSetFieldValue(object sender, SolverFieldEventArgs e)
        {
            int sIndex = e.SolverField.SolverIndex;
            // When the sender left Member empty the owning member is looked up; still null
            // afterward means a fixed field.
            if (e.Member == null)
                e.Member = RiseFallMember.Find(members, e.SolverField);

            if (e.Member == null)
            {
                if (sIndex == fiMembers)
                {
                    this.ResetForNumberOfMembers();
                    this.lstData.Refresh();
                    return;
                }
                else if (sIndex == fiSpacing)
                {
                    // Offered only when members exist; the dialog defaults to No, so existing
                    // spacings are kept unless the user opts in.
                    if (members.Count > 0 && MessageBox.Show("Do you want to reset the spacing for existing members?", "Reset Spacing", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        this.ResetMemberSpacing();
                    this.lstData.Refresh();
                    return;
                }

                // Keeps the pair of most recent fixed entries: re-entering slot 0 changes nothing,
                // re-entering slot 1 swaps the two, and a new field pushes slot 0 into slot 1
                // while the old slot 1 loses UserSet.
                if (sIndex != this.SpecifiedFields[0])
                {
                    if (sIndex == this.SpecifiedFields[1])
                    {
                        this.SpecifiedFields[1] = this.SpecifiedFields[0];
                        this.SpecifiedFields[0] = sIndex;
                    }
                    else
                    {
                        // The angle to vertical, angle to horizontal, tangent and pitch all fix
                        // the same angle, so only one may be in the pair; any of them already
                        // there is dropped first. Example: pair [b, A] and the user enters a,
                        // giving [a, A] rather than [a, b].
                        if (sIndex == fia || sIndex == fib || sIndex == fiPitch || sIndex == fiTan)
                        {
                            if (SpecifiedFields[0] == fia || SpecifiedFields[0] == fib || SpecifiedFields[0] == fiPitch || SpecifiedFields[0] == fiTan)
                            {
                                this.Fields[this.SpecifiedFields[0]].UserSet = false;
                                this.SpecifiedFields[0] = -1;
                            }
                            if (SpecifiedFields[1] == fia || SpecifiedFields[1] == fib || SpecifiedFields[1] == fiPitch || SpecifiedFields[1] == fiTan)
                            {
                                this.Fields[this.SpecifiedFields[1]].UserSet = false;
                                this.SpecifiedFields[1] = -1;
                            }
                        }
                        if (this.SpecifiedFields[0] != -1)
                        {
                            if (this.SpecifiedFields[1] != -1)
                                this.Fields[this.SpecifiedFields[1]].UserSet = false;
                            this.SpecifiedFields[1] = this.SpecifiedFields[0];
                        }
                        this.SpecifiedFields[0] = sIndex;
                    }
                }
                this.ClearUnspecifiedFields();

                // Derives the angle family from whichever of its fields is user set, ahead of the
                // side calculations below, which read b. Example: b = 45 degrees gives a = 45
                // degrees, tangent 1 and pitch 0.3048 × 1 = 0.3048.
                if (Fields[fia].UserSet)
                {
                    Fields[fib].SetCalculatedValue(Math.PI / 2 - Fields[fia].DimensionalValue.SIValue);
                    Fields[fiTan].SetCalculatedValue(Math.Tan(Fields[fib].DimensionalValue.SIValue));
                    Fields[fiPitch].SetCalculatedValue(0.3048 * Math.Tan(Fields[fib].DimensionalValue.SIValue));
                }
                else if (Fields[fib].UserSet)
                {
                    Fields[fiTan].SetCalculatedValue(Math.Tan(Fields[fib].DimensionalValue.SIValue));
                    Fields[fia].SetCalculatedValue(Math.PI / 2 - Fields[fib].DimensionalValue.SIValue);
                    Fields[fiPitch].SetCalculatedValue(0.3048 * Math.Tan(Fields[fib].DimensionalValue.SIValue));
                }
                else if (Fields[fiTan].UserSet)
                {
                    Fields[fib].SetCalculatedValue(Math.Atan(Fields[fiTan].DimensionalValue.SIValue));
                    Fields[fia].SetCalculatedValue(Math.PI / 2 - Fields[fib].DimensionalValue.SIValue);
                    Fields[fiPitch].SetCalculatedValue(0.3048 * Math.Tan(Fields[fib].DimensionalValue.SIValue));
                }
                else if (Fields[fiPitch].UserSet)
                {
                    // Pitch is turned back into the angle: b = atan(pitch / 0.3048), so pitch
                    // 0.3048 gives 45 degrees.
                    Fields[fib].SetCalculatedValue(Math.Atan(Fields[fiPitch].DimensionalValue.SIValue / 0.3048 ));
                    Fields[fiTan].SetCalculatedValue(Math.Tan(Fields[fib].DimensionalValue.SIValue));
                    Fields[fia].SetCalculatedValue(Math.PI / 2 - Fields[fib].DimensionalValue.SIValue);
                }

                // With two entries the triangle is solved; cases are tried in the order A, B, C,
                // so the first length found is paired with either a second length or the angle
                // derived above.
                if (this.SpecifiedFields[0] != -1 && this.SpecifiedFields[1] != -1)
                {
                    if (this.Fields[fiA].UserSet)
                    {
                        if (this.Fields[fiB].UserSet)
                        {
                            // Example: A = 4 and B = 3 give C = 5, b = atan(0.75) ≈ 36.87 degrees,
                            // tangent 0.75 and pitch 0.2286.
                            this.Fields[fiC].SetCalculatedValue(Math.Sqrt(Math.Pow(this.Fields[fiA].DimensionalValue.SIValue, 2) + Math.Pow(this.Fields[fiB].DimensionalValue.SIValue, 2)));
                            this.Fields[fib].SetCalculatedValue(Math.Atan(this.Fields[fiB].DimensionalValue.SIValue / this.Fields[fiA].DimensionalValue.SIValue));
                            Fields[fiTan].SetCalculatedValue(Math.Tan(Fields[fib].DimensionalValue.SIValue));
                            this.Fields[fia].SetCalculatedValue(Math.PI / 2 - Fields[fib].DimensionalValue.SIValue);
                            this.Fields[fiPitch].SetCalculatedValue(0.3048 * this.Fields[fiB].DimensionalValue.SIValue / this.Fields[fiA].DimensionalValue.SIValue);
                        }
                        else if (this.Fields[fiC].UserSet)
                        {
                            // Validation keeps C greater than A when both are specified, so the
                            // root is of a positive number: C = 5, A = 4 gives B = 3.
                            this.Fields[fiB].SetCalculatedValue(Math.Sqrt(Math.Pow(this.Fields[fiC].DimensionalValue.SIValue, 2) - Math.Pow(this.Fields[fiA].DimensionalValue.SIValue, 2)));
                            this.Fields[fib].SetCalculatedValue(Math.Atan(this.Fields[fiB].DimensionalValue.SIValue / this.Fields[fiA].DimensionalValue.SIValue));
                            Fields[fiTan].SetCalculatedValue(Math.Tan(Fields[fib].DimensionalValue.SIValue));
                            this.Fields[fia].SetCalculatedValue(Math.PI / 2 - Fields[fib].DimensionalValue.SIValue);
                            this.Fields[fiPitch].SetCalculatedValue(0.3048 * this.Fields[fiB].DimensionalValue.SIValue / this.Fields[fiA].DimensionalValue.SIValue);
                        }
                        else
                        {
                            // The partner is angle-type, so b was already set above: A = 4 at 45
                            // degrees gives B = 4 and C ≈ 5.657.
                            this.Fields[fiB].SetCalculatedValue(this.Fields[fiA].DimensionalValue.SIValue * Math.Tan(Fields[fib].DimensionalValue.SIValue));
                            this.Fields[fiC].SetCalculatedValue(Math.Sqrt(Math.Pow(this.Fields[fiA].DimensionalValue.SIValue, 2) + Math.Pow(this.Fields[fiB].DimensionalValue.SIValue, 2)));
                        }
                    }
                    else if (this.Fields[fiB].UserSet)
                    {
                        if (this.Fields[fiC].UserSet)
                        {
                            this.Fields[fiA].SetCalculatedValue(Math.Sqrt(Math.Pow(this.Fields[fiC].DimensionalValue.SIValue, 2) - Math.Pow(this.Fields[fiB].DimensionalValue.SIValue, 2)));
                            this.Fields[fib].SetCalculatedValue(Math.Atan(this.Fields[fiB].DimensionalValue.SIValue / this.Fields[fiA].DimensionalValue.SIValue));
                            Fields[fiTan].SetCalculatedValue(Math.Tan(Fields[fib].DimensionalValue.SIValue));
                            this.Fields[fia].SetCalculatedValue(Math.PI / 2 - Fields[fib].DimensionalValue.SIValue);
                            this.Fields[fiPitch].SetCalculatedValue(0.3048 * this.Fields[fiB].DimensionalValue.SIValue / this.Fields[fiA].DimensionalValue.SIValue);
                        }
                        else
                        {
                            // Rise over the tangent: B = 3 at 45 degrees gives A = 3.
                            this.Fields[fiA].SetCalculatedValue(this.Fields[fiB].DimensionalValue.SIValue / Math.Tan(Fields[fib].DimensionalValue.SIValue));
                            this.Fields[fiC].SetCalculatedValue(Math.Sqrt(Math.Pow(this.Fields[fiA].DimensionalValue.SIValue, 2) + Math.Pow(this.Fields[fiB].DimensionalValue.SIValue, 2)));
                        }
                    }
                    else if (this.Fields[fiC].UserSet)
                    {
                        // Slope with angle: C = 2 at 30 degrees gives A ≈ 1.732 and B = 1.
                        this.Fields[fiA].SetCalculatedValue(this.Fields[fiC].DimensionalValue.SIValue * Math.Cos(Fields[fib].DimensionalValue.SIValue));
                        this.Fields[fiB].SetCalculatedValue(this.Fields[fiC].DimensionalValue.SIValue * Math.Sin(Fields[fib].DimensionalValue.SIValue));
                    }
                    else
                        throw new Exception("Other dimensions indeterminate when angle and area are specified.");
                }
            }
            else
            {
                // A member edit makes only the edited one of its three fields user set; the other
                // two are left for RecalculateMembers to fill.
                for (int i = 0; i < 3; i++)
                {
                    SolverField f = e.Member.Fields[i];
                    f.UserSet = (f.SolverIndex == sIndex);
                }
                e.Member.ClearUnspecifiedFields();
                e.Member.SpecifiedField = sIndex;
            }

            // Runs after both kinds of edit, since a triangle change alters b and A, which member
            // heights and fall-mode positions depend on.
            this.RecalculateMembers();
            // the list shows the members' fields as they are now
            for (int i = fiMembers + 1; i < Fields.Length && i < lstData.Items.Count; i++)
                if (Fields[i].DimensionalValue != null)
                    lstData.Items[i] = Fields[i].DimensionalValue;
            this.lstData.Refresh();

        }

        /// <summary>
        /// Walks members in list order so a previous member's X is already final when read. prevX
        /// is 0 for the first member, the previous X when known, and otherwise double.MaxValue as
        /// an unknown marker that blocks any result needing it. Whichever of S, X or H is user set
        /// drives the other two. Example in rise mode at 45 degrees with S = 0.5 each: member 0
        /// gets X = 0.5, H = 0.5; member 1 gets X = 1.0, H = 1.0.
        /// </summary>
        private void RecalculateMembers()
        {
            for (int i = 0; i < members.Count; i++)
            {
                RiseFallMember member = (RiseFallMember)members[i];
                double prevX = double.MaxValue;
                if (member.MemberIndex == 0)
                    prevX = 0;
                else
                {
                    RiseFallMember previous = (RiseFallMember)members[member.MemberIndex - 1];
                    if (previous.Fields[fiMX].DimensionalValue != null)
                        prevX = previous.Fields[fiMX].DimensionalValue.SIValue;
                }
                if (member.Fields[fiMS].UserSet)
                {
                    if (prevX != double.MaxValue)
                    {
                        member.Fields[fiMX].SetCalculatedValue(prevX + member.Fields[fiMS].DimensionalValue.SIValue);
                        if (Fields[fib].DimensionalValue != null)
                        {
                            // Fall mode measures height from the far end of the run and so also
                            // needs A: with A = 2, X = 0.5 and 45 degrees, H = 1.5.
                            if (riseMode)
                                member.Fields[fiMH].SetCalculatedValue(member.Fields[fiMX].DimensionalValue.SIValue * Math.Tan(Fields[fib].DimensionalValue.SIValue));
                            else if (Fields[fiA].DimensionalValue != null)
                                member.Fields[fiMH].SetCalculatedValue((Fields[fiA].DimensionalValue.SIValue - member.Fields[fiMX].DimensionalValue.SIValue) * Math.Tan(Fields[fib].DimensionalValue.SIValue));
                        }

                    }
                }
                else if (member.Fields[fiMX].UserSet)
                {
                    // A directly entered X does not depend on the previous member; only its S
                    // needs prevX.
                    if (prevX != double.MaxValue)
                        member.Fields[fiMS].SetCalculatedValue(member.Fields[fiMX].DimensionalValue.SIValue - prevX);
                    if (Fields[fib].DimensionalValue != null)
                    {
                        if (riseMode)
                            member.Fields[fiMH].SetCalculatedValue(member.Fields[fiMX].DimensionalValue.SIValue * Math.Tan(Fields[fib].DimensionalValue.SIValue));
                        else if (Fields[fiA].DimensionalValue != null)
                            member.Fields[fiMH].SetCalculatedValue((Fields[fiA].DimensionalValue.SIValue - member.Fields[fiMX].DimensionalValue.SIValue) * Math.Tan(Fields[fib].DimensionalValue.SIValue));
                    }
                }
                else if (member.Fields[fiMH].UserSet && Fields[fib].DimensionalValue != null)
                {
                    // Height is turned back into a position along the run, which can only happen
                    // once the angle is known.
                    if (riseMode)
                        member.Fields[fiMX].SetCalculatedValue(member.Fields[fiMH].DimensionalValue.SIValue / Math.Tan(Fields[fib].DimensionalValue.SIValue));
                    else if (Fields[fiA].DimensionalValue != null)
                        member.Fields[fiMX].SetCalculatedValue(Fields[fiA].DimensionalValue.SIValue - member.Fields[fiMH].DimensionalValue.SIValue / Math.Tan(Fields[fib].DimensionalValue.SIValue));
                    if (prevX != double.MaxValue)
                    {
                        member.Fields[fiMS].SetCalculatedValue(member.Fields[fiMX].DimensionalValue.SIValue - prevX);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the standard spacing into every member's S through SetFieldValue; does nothing
        /// when no standard spacing is set.
        /// </summary>
        private void ResetMemberSpacing()
        {
            if (Fields[fiSpacing].DimensionalValue == null)
                return;
            DimensionalValue dv = Fields[fiSpacing].DimensionalValue;
            for (int i = 0; i < members.Count; i++)
            {
                RiseFallMember member = (RiseFallMember)members[i];
                member.Fields[fiMS].SetFieldValue(dv, member);
            }
        }

        /// <summary>
        /// Makes the member rows match the member-count field: appends or removes members at the
        /// end, rebuilds Fields and the list past the fixed fields, then recalculates. A missing
        /// count counts as zero, and the SI value is truncated to int, so 3.7 gives 3 members.
        /// </summary>
        private void ResetForNumberOfMembers()
        {
            App.PushCursor();
            RiseFallMember member;

            int count = 0;
            if (Fields[fiMembers].DimensionalValue != null)
                count = (int)Fields[fiMembers].DimensionalValue.SIValue;
            // Asked before members change, and only when it matters: members exist, the count
            // really changes and a standard spacing is set; short-circuit order keeps the dialog
            // hidden otherwise.
            bool resetSpacing = members.Count > 0 && count > 0 && count != members.Count && !IsFieldDVNull(Fields[fiSpacing]) && MessageBox.Show("Do you want to reset the spacing for existing members?", "Reset Spacing", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
            if (count > members.Count)
            {
                for (int i = members.Count; i < count; i++)
                {
                    // New members take their list position as index and route their three fields'
                    // ValueSet to UserSetFieldValue, so later member edits take its member path;
                    // they start with the standard spacing when one is set.
                    member = new RiseFallMember(i, false);
                    members.Add(member);
                    member.Fields[fiMS].ValueSet += new SolverFieldValueSet(UserSetFieldValue);
                    member.Fields[fiMX].ValueSet += new SolverFieldValueSet(UserSetFieldValue);
                    member.Fields[fiMH].ValueSet += new SolverFieldValueSet(UserSetFieldValue);
                    if (!IsFieldDVNull(Fields[fiSpacing]))
                        member.Fields[fiMS].SetFieldValue(Fields[fiSpacing].DimensionalValue, member);
                }
            }
            else if (count < members.Count)
            {
                // Removing from the end keeps the remaining MemberIndex values equal to their
                // positions.
                for (int i = members.Count - 1; i >= count; i--)
                {
                    member = (RiseFallMember)members[i];
                    members.Remove(member);
                }
            }
            this.UpdateListKeyPad(members.Count);

            // Each member takes four rows after the nine fixed ones, a header row then its S, X
            // and H fields. Example: 2 members give 17 rows, the second member at rows 13 to 16.
            int total = 9 + members.Count * 4;
            this.InitFields(fiMembers + 1, total);
            QuantityType lengthType = App.QuantityTypes["Length"];
            for (int i = 0; i < members.Count; i++)
            {
                int j = 9 + (i * 4);
                member = (RiseFallMember)members[i];
                InitField(j, "Member " + (i + 1), "Member " + (i + 1), lengthType, true);
                // The rows after the header hold the member's S, X and H fields in the order of
                // fiMS, fiMX and fiMH.
                Fields[j + 1] = member.Fields[fiMS];
                Fields[j + 2] = member.Fields[fiMX];
                Fields[j + 3] = member.Fields[fiMH];
            }

            // The list is grown with a zero placeholder for each row whose field has no value yet,
            // or trimmed from the end, until its item count equals total.
            while (lstData.Items.Count < total)
            {
                if (IsFieldDVNull(Fields[lstData.Items.Count]))
                    lstData.Items.Add(new DimensionalValue(0, null, false));
                else
                    lstData.Items.Add(Fields[lstData.Items.Count].DimensionalValue);
            }
            while (lstData.Items.Count > total)
                lstData.Items.RemoveAt(lstData.Items.Count - 1);

            // Recalculation runs before the optional spacing reset, which then overwrites each
            // member's S with the standard spacing.
            this.RecalculateMembers();
            if (resetSpacing)
                this.ResetMemberSpacing();
            this.lstData.Refresh();
            // The row count may have changed, so the layout is redone as after a resize.
            this.OnResize(new EventArgs());

            App.PopCursor();
        }

        /// <summary>
        /// After the base clear, member rows are rebuilt to match whatever member count the fields
        /// then hold.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            this.ResetForNumberOfMembers();
        }

        #endregion
    }
}
