/*
 * Solves a roof rafter: slope (pitch, angle, tangent), the building triangle of run, rise and
 * length, the overhang, totals, the hip rafter and a list of jacks. Each user edit goes through
 * UserSetFieldValue, which records the chosen inputs, clears stale values and recomputes in order:
 * slope, triangle, overhang and totals, hip, then jacks. The triangle needs two inputs, held in
 * the SpecifiedFields slots; later steps wait until both are filled. Jack rows follow the 22 main
 * fields, four per jack.
 */
using System;
using System.Windows.Forms;
using System.Collections;

using Enums = FenveVo.Enums;


namespace FenveVo.Solvers
{
	public class SolverRafters : SolverBaseControl
	{
		/// <summary>
		/// Indices into Fields for the 22 main quantities; angles are handled as SI values in
		/// radians.
		/// </summary>
		private const int fiP = 0;
		private const int fia = 1;
		private const int fiTana = 2;
		private const int fiB = 3;
		private const int fiBR = 4;
		private const int fiBL = 5;
		private const int fiO = 6;
		private const int fiOR = 7;
		private const int fiOL = 8;
		private const int fiT = 9;
		private const int fiTR = 10;
		private const int fiTL = 11;
		private const int fib = 12;
		private const int fiHP = 13;
		private const int fic = 14;
		private const int fiTanc = 15;
		private const int fiH = 16;
		private const int fiHL = 17;
		private const int fiHO = 18;
		private const int fiHT = 19;
		private const int fiSpacing = 20;
		private const int fiJacks = 21;

		/// <summary>
		/// Indices into each jack's own three fields; fiJS is added to the previous jack's fiJX,
		/// and fiJL is derived from fiJX.
		/// </summary>
		private const int fiJS = 0;
		private const int fiJX = 1;
		private const int fiJL = 2;

		/// <summary>
		/// A jack's MemberIndex is used as its list position when the previous jack is looked up.
		/// </summary>
		ArrayList members;

		/// <summary>
		/// Which of O, OR or OL the user last entered, or -1 when no overhang is given; the other
		/// two are derived from it.
		/// </summary>
		private int OverhangSpecifiedField = -1;

		public SolverRafters() {
			SolverType = Enums.Solvers.Rafters;

			SchematicFiles = new string[] { "Rafters1", "Rafters2", "Rafters3" };

			// Two slots for the most recent user inputs defining the main triangle, newest first;
			// -1 marks an empty slot.
			SpecifiedFields = new int[] { -1, -1 };

			InitFields(22);
			QuantityType qtLength = App.QuantityTypes["Length"];
			QuantityType qtAngle = App.QuantityTypes["Angle"];
			QuantityType qtNumber = App.QuantityTypes["Number"];

			InitField(fiP,	 "Pitch",						"P",	qtLength, false);
			InitField(fia,	 "Angle to Horizontal",			"a",	qtAngle, false);
			InitField(fiTana, "Tangent of a",					"",		qtNumber, false);

			InitField(fiB,	 "Building Run",				"B",	qtLength, false);
			InitField(fiBR,  "Building Rise",				"BR",	qtLength, false);
			InitField(fiBL,  "Rafter Length",				"BL",	qtLength, false);

			InitField(fiO,	 "Overhang Run",				"O",	qtLength, false);
			InitField(fiOR,  "Overhang Rise",				"OR",	qtLength, false);
			InitField(fiOL,  "Overhang Length",				"OL",	qtLength, false);

			InitField(fiT,	 "Total Run",					"T",	qtLength, false);
			InitField(fiTR,  "Total Rise",					"TR",	qtLength, false);
			InitField(fiTL,  "Total Length",				"TL",	qtLength, false);

			InitField(fib,	 "Hip Angle to End",			"b",	qtAngle, false);
			InitField(fiHP,  "Hip Rafter Pitch",			"HP",	qtLength, false);
			InitField(fic,	 "Hip Rafter Angle",			"c",	qtAngle, false);
			InitField(fiTanc, "Tangent of c",					"",		qtNumber, false);

			InitField(fiH,	 "Hip Run",						"H",	qtLength, false);
			InitField(fiHL,  "Hip Length",					"HL",	qtLength, false);
			InitField(fiHO,  "Hip Overhang",				"HO",	qtLength, false);
			InitField(fiHT,  "Hip Total Length",			"HT",	qtLength, false);

			InitField(fiSpacing, "Standard Spacing",		"",		qtLength, false);

			InitField(fiJacks, "Number of Jacks",			"",		qtNumber, false);

			members = new ArrayList();

			InitControls();
		}

		#region User Field Value Changed

		/// <summary>
		/// Jack fields only need to be positive; main fields too, except the jack count, which may
		/// be zero. Since the length is the hypotenuse, a length must exceed its paired run or
		/// rise, and a run or rise stay below a paired length; the angle stays under 90 degrees,
		/// where its tangent grows without bound.
		/// </summary>
		protected override bool UserFieldValueIsValid(SolverField field, DimensionalValue newVal) {
			int fi = field.SolverIndex;
			int other = SpecifiedFields[0] == fi ? SpecifiedFields[1] : SpecifiedFields[0];	// the specified field kept beside this one
			RiseFallMember member = RiseFallMember.Find(members, field);
			if (member != null) {
				return UserMemberFieldValueIsValid(member, field, newVal);
			}
			if (!ValidateFieldBound(field, newVal, 0.0, fi == fiJacks ? CheckOperator.GE : CheckOperator.GT)) {
				return false;
			}
			switch(fi) {
				case fiBL :
					if (other == fiB) {
						if (!ValidateFieldBound(field, newVal, Fields[fiB].DimensionalValue.SIValue, "the specified value of '" + Fields[fiB].Name + "'", CheckOperator.GT)) {
							return false;
						}
					} else if (other == fiBR) {
						if (!ValidateFieldBound(field, newVal, Fields[fiBR].DimensionalValue.SIValue, "the specified value of '" + Fields[fiBR].Name + "'", CheckOperator.GT)) {
							return false;
						}
					}
					break;
				case fiB :
				case fiBR :
					if (other == fiBL) {
						if (!ValidateFieldBound(field, newVal, Fields[fiBL].DimensionalValue.SIValue, "the specified value of '" + Fields[fiBL].Name + "'", CheckOperator.LT)) {
							return false;
						}
					}
					break;
				case fia :
					if (!ValidateFieldBound(field, newVal, Math.PI / 2, "90 degrees", CheckOperator.LT)) {
						return false;
					}
					break;
			}
			return true;
		}
		private bool UserMemberFieldValueIsValid(RiseFallMember member, SolverField field, DimensionalValue newVal) {
			if (!ValidateFieldBound(field, newVal, 0.0, CheckOperator.GT)) {
				return false;
			}
			return true;
		}

		protected override void UserSetFieldValue(object sender, SolverFieldEventArgs e) {
			int SolverIndex = e.SolverField.SolverIndex;
			if (e.Member == null) {
				e.Member = RiseFallMember.Find(members, e.SolverField);
			}
			if (e.Member == null) {
				switch(SolverIndex) {
					case fiJacks :
						// Changing the jack count rebuilds the jacks and returns without
						// recomputing geometry.
						ResetForNumberOfMembers();
						lstData.Refresh();
						return;
					case fiSpacing :
						if (members.Count > 0) {
							if (MessageBox.Show("Do you want to reset the spacing for existing jacks?", "Reset Spacing", 
								MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
								ResetMemberSpacing();
							}
						}
						lstData.Refresh();
						return;
					case fiO :
					case fiOR :
					case fiOL :
						// Only one overhang input drives the others, so choosing a different one
						// returns the previous one to calculated.
						if (SolverIndex != OverhangSpecifiedField) {
							if (OverhangSpecifiedField != -1) {
								Fields[OverhangSpecifiedField].UserSet = false;
							}
							OverhangSpecifiedField = SolverIndex;
						}
						CalculateOverhangAndTotals();
						CalculateHipDimensions();
						break;
					case fib :
						CalculateHipDimensions();
						break;
					default :
						// Re-entering the older input swaps the slots; a new input shifts the
						// newer one down and returns the input that falls out to calculated.
						if (SolverIndex != SpecifiedFields[0]) {
							if (SolverIndex == SpecifiedFields[1]) {
								SpecifiedFields[1] = SpecifiedFields[0];
								SpecifiedFields[0] = SolverIndex;
							} else {
								switch (SolverIndex) {
									// Pitch, angle and tangent describe one slope, so a new slope
									// value evicts any slope already in a slot; two slope inputs
									// would fill both slots without giving any size.
									case fiP :
									case fia :
									case fiTana :
										if (SpecifiedFields[0] == fiP || SpecifiedFields[0] == fia || SpecifiedFields[0] == fiTana) {
											Fields[SpecifiedFields[0]].UserSet = false;
											SpecifiedFields[0] = -1;
										}
										if (SpecifiedFields[1] == fiP || SpecifiedFields[1] == fia || SpecifiedFields[1] == fiTana) {
											Fields[SpecifiedFields[1]].UserSet = false;
											SpecifiedFields[1] = -1;
										}
										break;
								}
								if (SpecifiedFields[0] != -1) {
									if (SpecifiedFields[1] != -1) {
										Fields[SpecifiedFields[1]].UserSet = false;
									}
									SpecifiedFields[1] = SpecifiedFields[0];
								}
							
								SpecifiedFields[0] = SolverIndex;
							}
						}
						ClearUnspecifiedFields();

						// Solve for a dependent variable
						if (Fields[fia].UserSet) {
							// Pitch is rise per foot of run in meters: a 6-in-12 slope has tangent
							// 0.5, so pitch is 0.3048 × 0.5 = 0.1524 m, six inches.
							Fields[fiTana].SetCalculatedValue(Math.Tan(Fields[fia].DimensionalValue.SIValue));
							Fields[fiP].SetCalculatedValue(0.3048 * Fields[fiTana].DimensionalValue.SIValue);
						} else if (Fields[fiTana].UserSet) {
							Fields[fia].SetCalculatedValue(Math.Atan(Fields[fiTana].DimensionalValue.SIValue));
							Fields[fiP].SetCalculatedValue(0.3048 * Fields[fiTana].DimensionalValue.SIValue);
						} else if (Fields[fiP].UserSet) {
							Fields[fia].SetCalculatedValue(Math.Atan(Fields[fiP].DimensionalValue.SIValue / 0.3048));
							Fields[fiTana].SetCalculatedValue(Math.Tan(Fields[fia].DimensionalValue.SIValue));
						}

						// Solve for a triangle
						if (SpecifiedFields[0] != -1 && SpecifiedFields[1] != -1) {
							// Branches follow which of run, rise and length the user gave; with
							// just one, the other slot holds a slope. Run 4 and rise 3 give length
							// 5, angle atan(0.75) ≈ 36.87° and pitch 0.2286 m.
							if (Fields[fiB].UserSet) {
								if (Fields[fiBR].UserSet) {
									Fields[fiBL].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiB].DimensionalValue.SIValue, 2) + 
										Math.Pow(Fields[fiBR].DimensionalValue.SIValue, 2)));
									Fields[fia].SetCalculatedValue(Math.Atan(Fields[fiBR].DimensionalValue.SIValue / Fields[fiB].DimensionalValue.SIValue));
									Fields[fiTana].SetCalculatedValue(Math.Tan(Fields[fia].DimensionalValue.SIValue));
									Fields[fiP].SetCalculatedValue(0.3048 * Fields[fiTana].DimensionalValue.SIValue);
								} else if (Fields[fiBL].UserSet) {
									Fields[fiBR].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiBL].DimensionalValue.SIValue, 2) - 
										Math.Pow(Fields[fiB].DimensionalValue.SIValue, 2)));
									Fields[fia].SetCalculatedValue(Math.Atan(Fields[fiBR].DimensionalValue.SIValue / Fields[fiB].DimensionalValue.SIValue));
									Fields[fiTana].SetCalculatedValue(Math.Tan(Fields[fia].DimensionalValue.SIValue));
									Fields[fiP].SetCalculatedValue(0.3048 * Fields[fiTana].DimensionalValue.SIValue);
								} else {
									Fields[fiBR].SetCalculatedValue(Fields[fiB].DimensionalValue.SIValue * Math.Tan(Fields[fia].DimensionalValue.SIValue));
									Fields[fiBL].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiB].DimensionalValue.SIValue, 2) + 
										Math.Pow(Fields[fiBR].DimensionalValue.SIValue, 2)));
								}
							} else if (Fields[fiBR].UserSet) {
								if (Fields[fiBL].UserSet) {
									Fields[fiB].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiBL].DimensionalValue.SIValue, 2) -
										Math.Pow(Fields[fiBR].DimensionalValue.SIValue, 2)));
									Fields[fia].SetCalculatedValue(Math.Atan(Fields[fiBR].DimensionalValue.SIValue / Fields[fiB].DimensionalValue.SIValue));
									Fields[fiTana].SetCalculatedValue(Math.Tan(Fields[fia].DimensionalValue.SIValue));
									Fields[fiP].SetCalculatedValue(0.3048 * Fields[fiTana].DimensionalValue.SIValue);
								} else if (Fields[fia].DimensionalValue.SIValue != 0.0) {
									// A zero angle has zero tangent, so the run is derived only
									// for a nonzero angle.
									Fields[fiB].SetCalculatedValue(Fields[fiBR].DimensionalValue.SIValue / Math.Tan(Fields[fia].DimensionalValue.SIValue));
									Fields[fiBL].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiB].DimensionalValue.SIValue, 2) + 
										Math.Pow(Fields[fiBR].DimensionalValue.SIValue, 2)));
								}
							} else if (Fields[fiBL].UserSet) {
								Fields[fiB].SetCalculatedValue(Fields[fiBL].DimensionalValue.SIValue * Math.Cos(Fields[fia].DimensionalValue.SIValue));
								Fields[fiBR].SetCalculatedValue(Fields[fiBL].DimensionalValue.SIValue * Math.Sin(Fields[fia].DimensionalValue.SIValue));
							}
						}
						// Overhang, totals and hip build on the triangle just solved, so they must
						// run after it.
						CalculateOverhangAndTotals();
						CalculateHipDimensions();
						break;
				}
			} else {
				// Handle jack change
				SolverField memb;
				// Only the jack field whose index matches the edited one keeps its user flag; the
				// other two become calculated.
				for (int i = 0; i < 3; i++) {
					memb = e.Member.Fields[i];
					memb.UserSet = memb.SolverIndex == SolverIndex;
				}
				e.Member.ClearUnspecifiedFields();
				e.Member.SpecifiedField = SolverIndex;
			}

			RecalculateMembers();
			// the list shows the jacks' fields as they are now
			for (int i = fiJacks + 1; i < Fields.Length && i < lstData.Items.Count; i++) {
				if (Fields[i].DimensionalValue != null) {
					lstData.Items[i] = Fields[i].DimensionalValue;
				}
			}
			lstData.Refresh();
		}

		/// <summary>
		/// Runs only with the triangle solved and the hip angle user-set. Jack lengths fall
		/// linearly from the total rafter length at run 0 to zero at run HR, which is B plus O /
		/// tan(b) when an overhang exists. With HR 4 and total length 5, a jack at run 1 gets (1 −
		/// 1/4) × 5 = 3.75.
		/// </summary>
		private void RecalculateMembers() {
			if (SpecifiedFields[0] != -1 && SpecifiedFields[1] != -1 && Fields[fib].UserSet) {
				double totalLength = Math.Sqrt(Math.Pow(Fields[fiT].DimensionalValue.SIValue, 2) + Math.Pow(Fields[fiTR].DimensionalValue.SIValue, 2));
				double HR;
				if (OverhangSpecifiedField != -1) {
					HR = Fields[fiB].DimensionalValue.SIValue + Fields[fiO].DimensionalValue.SIValue / Math.Tan(Fields[fib].DimensionalValue.SIValue);
				} else {
					HR = Fields[fiB].DimensionalValue.SIValue;
				}

				foreach (RiseFallMember memb in members) {
					// double.MaxValue marks a previous jack with no run yet, so spacing-based
					// values are skipped; the first jack starts from zero.
					double lastRunVal = double.MaxValue;
					if (memb.MemberIndex == 0) {
						lastRunVal = 0.0;
					} else {
						// Jacks are processed in list order, so the previous jack's run is already
						// updated in this pass.
						RiseFallMember lastMemb = (RiseFallMember)members[memb.MemberIndex - 1];
						if (!IsFieldDVNull(lastMemb.Fields[fiJX])) {
							lastRunVal = lastMemb.Fields[fiJX].DimensionalValue.SIValue;
						}
					}
					if (memb.Fields[fiJS].UserSet) {
						if (lastRunVal != double.MaxValue) {
							memb.Fields[fiJX].SetCalculatedValue(lastRunVal + memb.Fields[fiJS].DimensionalValue.SIValue);
							memb.Fields[fiJL].SetCalculatedValue((1 - memb.Fields[fiJX].DimensionalValue.SIValue / HR) * totalLength);
						}
					} else if (memb.Fields[fiJX].UserSet) {
						if (lastRunVal != double.MaxValue) {
							memb.Fields[fiJS].SetCalculatedValue(memb.Fields[fiJX].DimensionalValue.SIValue - lastRunVal);
						}
						memb.Fields[fiJL].SetCalculatedValue((1 - memb.Fields[fiJX].DimensionalValue.SIValue / HR) * totalLength);
					} else if (memb.Fields[fiJL].UserSet) {
						memb.Fields[fiJX].SetCalculatedValue(HR * (1 - memb.Fields[fiJL].DimensionalValue.SIValue / totalLength));
						if (lastRunVal != double.MaxValue) {
							memb.Fields[fiJS].SetCalculatedValue(memb.Fields[fiJX].DimensionalValue.SIValue - lastRunVal);
						}
					}
				}
			}
		}

		/// <summary>
		/// With the triangle solved, the user's overhang input and the rafter angle give the other
		/// two overhang values; totals add them to the building values, or equal those values when
		/// there is no overhang.
		/// </summary>
		private void CalculateOverhangAndTotals() {
			UpdateUserSetValues();
			if (SpecifiedFields[0] != -1 && SpecifiedFields[1] != -1) {
				if (OverhangSpecifiedField != -1) {
					if (Fields[fiO].UserSet) {
						Fields[fiOR].SetCalculatedValue(Fields[fiO].DimensionalValue.SIValue * Math.Tan(Fields[fia].DimensionalValue.SIValue));
						Fields[fiOL].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiO].DimensionalValue.SIValue, 2) + Math.Pow(Fields[fiOR].DimensionalValue.SIValue, 2)));
					} else if (Fields[fiOR].UserSet) {
						Fields[fiO].SetCalculatedValue(Fields[fiOR].DimensionalValue.SIValue / Math.Tan(Fields[fia].DimensionalValue.SIValue));
						Fields[fiOL].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiO].DimensionalValue.SIValue, 2) + Math.Pow(Fields[fiOR].DimensionalValue.SIValue, 2)));
					} else if (Fields[fiOL].UserSet) {
						Fields[fiO].SetCalculatedValue(Fields[fiOL].DimensionalValue.SIValue * Math.Cos(Fields[fia].DimensionalValue.SIValue));
						Fields[fiOR].SetCalculatedValue(Fields[fiOL].DimensionalValue.SIValue * Math.Sin(Fields[fia].DimensionalValue.SIValue));
					}
					Fields[fiT].SetCalculatedValue(Fields[fiB].DimensionalValue.SIValue + Fields[fiO].DimensionalValue.SIValue);
					Fields[fiTR].SetCalculatedValue(Fields[fiBR].DimensionalValue.SIValue + Fields[fiOR].DimensionalValue.SIValue);
					Fields[fiTL].SetCalculatedValue(Fields[fiBL].DimensionalValue.SIValue + Fields[fiOL].DimensionalValue.SIValue);
				} else {
					Fields[fiT].SetCalculatedValue(Fields[fiB].DimensionalValue.SIValue);
					Fields[fiTR].SetCalculatedValue(Fields[fiBR].DimensionalValue.SIValue);
					Fields[fiTL].SetCalculatedValue(Fields[fiBL].DimensionalValue.SIValue);
				}
			}
		}
		/// <summary>
		/// Hip run is the building run over cos(b), with the same rise over that longer run. For b
		/// = 45°, run 4 and rise 3: hip run ≈ 5.657, tangent ≈ 0.530, hip length √41 ≈ 6.403.
		/// </summary>
		private void CalculateHipDimensions() {
			UpdateUserSetValues();
			if (SpecifiedFields[0] != -1 && SpecifiedFields[1] != -1 && Fields[fib].UserSet) {
				Fields[fiH].SetCalculatedValue(Fields[fiB].DimensionalValue.SIValue / Math.Cos(Fields[fib].DimensionalValue.SIValue));
				Fields[fiTanc].SetCalculatedValue(Fields[fiBR].DimensionalValue.SIValue / Fields[fiH].DimensionalValue.SIValue);
				Fields[fic].SetCalculatedValue(Math.Atan(Fields[fiTanc].DimensionalValue.SIValue));
				Fields[fiHP].SetCalculatedValue(0.3048 * Fields[fiTanc].DimensionalValue.SIValue);
				Fields[fiHL].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiH].DimensionalValue.SIValue, 2) + 
					Math.Pow(Fields[fiBR].DimensionalValue.SIValue, 2)));
				if (OverhangSpecifiedField != -1) {
					double A;
					// The overhang A uses sin(b) above 90 degrees and sin(90° − b) otherwise; the
					// hip overhang lays A along the hip slope, and the hip total adds it to the
					// hip length.
					if (Fields[fib].DimensionalValue.SIValue > Math.PI / 2) {
						A = Fields[fiO].DimensionalValue.SIValue / Math.Sin(Fields[fib].DimensionalValue.SIValue);
					} else {
						A = Fields[fiO].DimensionalValue.SIValue / Math.Sin(Math.PI / 2 - Fields[fib].DimensionalValue.SIValue);
					}
					Fields[fiHO].SetCalculatedValue(A / Math.Cos(Fields[fic].DimensionalValue.SIValue));
					Fields[fiHT].SetCalculatedValue(Fields[fiHL].DimensionalValue.SIValue + Fields[fiHO].DimensionalValue.SIValue);
				}
			}
		}

		/// <summary>
		/// Gives every jack, the first included, the standard spacing; each SetFieldValue raises
		/// ValueSet, so UserSetFieldValue reruns once per jack.
		/// </summary>
		private void ResetMemberSpacing() {
			if (IsFieldDVNull(Fields[fiSpacing])) return;
			DimensionalValue dv = Fields[fiSpacing].DimensionalValue;
			foreach (RiseFallMember memb in members) {
				memb.Fields[fiJS].SetFieldValue(dv, memb);
			}
		}

		/// <summary>
		/// The jack count's SI value is truncated to an integer, 0 when empty; the cursor push and
		/// pop bracket the rebuild.
		/// </summary>
		private void ResetForNumberOfMembers() {
			App.PushCursor();
			RiseFallMember memb;
			int numMembs = 0;
			if (!IsFieldDVNull(Fields[fiJacks])) {
				numMembs = (int)Fields[fiJacks].DimensionalValue.SIValue;
			}
			// Short-circuiting asks only when jacks exist, the count changes and a spacing is set.
			bool resetSpacing = members.Count > 0 && numMembs > 0 && numMembs != members.Count && !IsFieldDVNull(Fields[fiSpacing]) && 
				MessageBox.Show("Do you want to reset the spacing for existing jacks?", "Reset Spacing", 
				MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
			if (numMembs > members.Count) {
				for (int i = members.Count; i < numMembs; i++) {
					// New jacks report edits to UserSetFieldValue; with a spacing set, the first
					// jack gets 0 in the spacing's unit and each later one the standard spacing.
					memb = new RiseFallMember(i, true);
					members.Add(memb);
					memb.Fields[fiJS].ValueSet += new SolverFieldValueSet(UserSetFieldValue);
					memb.Fields[fiJX].ValueSet += new SolverFieldValueSet(UserSetFieldValue);
					memb.Fields[fiJL].ValueSet += new SolverFieldValueSet(UserSetFieldValue);
					if (!IsFieldDVNull(Fields[fiSpacing])) {
						if (memb.MemberIndex == 0) {
							DimensionalValue dv = new DimensionalValue();
							dv.SIValue = 0.0;
							dv.UnitDefinition = Fields[fiSpacing].DimensionalValue.UnitDefinition;
							memb.Fields[fiJS].SetFieldValue(dv, memb);
						} else {
							memb.Fields[fiJS].SetFieldValue(Fields[fiSpacing].DimensionalValue, memb);
						}
					}
				}
			} else if (numMembs < members.Count) {
				// Removing from the end keeps the remaining jacks' list positions equal to their
				// MemberIndex.
				for (int i = members.Count - 1; i >= numMembs; i--) {
					memb = (RiseFallMember)members[i];
					members.Remove(memb);				
				}
			}
			UpdateListKeyPad(members.Count);

			// Each jack takes four rows after the main fields: a label row then its three fields.
			// With 2 jacks loopStop is 30, and jack 2 fills rows 26–29.
			int loopStop = 22 + (members.Count * 4);
			InitFields(22, loopStop);
			QuantityType qtLength = App.QuantityTypes["Length"];
			for (int i = 0; i < members.Count; i++) {
				int fieldIndex = 22 + i * 4;
				memb = (RiseFallMember)members[i];
				InitField(fieldIndex, "Member " + (i + 1).ToString(), "Member " + (i + 1).ToString(), qtLength, true, true);
				// These rows hold the member's own SolverField objects, so list edits change the
				// jack directly.
				Fields[fieldIndex + 1] = memb.Fields[fiJS];
				Fields[fieldIndex + 2] = memb.Fields[fiJX];
				Fields[fieldIndex + 3] = memb.Fields[fiJL];
			}

			// Pads the list to one item per row, with a placeholder where a field has no value,
			// then trims rows left by removed jacks.
			while (lstData.Items.Count < loopStop) {
				if (IsFieldDVNull(Fields[lstData.Items.Count])) {
					lstData.Items.Add(new DimensionalValue(0.0, null, false));
				} else {
					lstData.Items.Add(Fields[lstData.Items.Count].DimensionalValue);
				}
			}
			while (lstData.Items.Count > loopStop) {
				lstData.Items.RemoveAt(lstData.Items.Count - 1);
			}

			RecalculateMembers();
			if (resetSpacing) {
				ResetMemberSpacing();
			}

			lstData.Refresh();
			OnResize(new EventArgs());
			App.PopCursor();
		}

		/// <summary>
		/// Keeps the overhang choice only if its field is still user-set after the base clear, then
		/// rebuilds the jack rows.
		/// </summary>
		public override void Clear() {
			base.Clear();
			if (OverhangSpecifiedField != -1 && !Fields[OverhangSpecifiedField].UserSet) {
				OverhangSpecifiedField = -1;
			}
			ResetForNumberOfMembers();
		}

		#endregion
	}
}
