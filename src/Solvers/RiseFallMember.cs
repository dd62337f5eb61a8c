namespace FenveVo.Solvers
{
	/// <summary>
	/// Three length fields for one Rise &amp; Fall member. Unlike SolverBaseControl.InitField, the
	/// InitField here hooks no ValueSet handler, so setting a value triggers no recalculation.
	/// </summary>
	public class RiseFallMember
	{
		private const int fiS = 0;                    // Space below the element (total level below the added element)
		private const int fiX = 1;                    // Horizontal distance of the element from the bearing point OR centerline of stairs from left
		private const int fiH = 2;                    // Overall height of the element

		public SolverField[] Fields;

		public SolverField ActiveField;

		internal int MemberIndex;
		/// <summary>
		/// Clear resets this to -1.
		/// </summary>
		public int SpecifiedField = -1;	// Set to the index of the specified field, -1 if none are specified

		public RiseFallMember(int memberIndex, bool IsJack)
		{
			// This class can be used by Rise & Fall for either the stud, OR for the jack

			MemberIndex = memberIndex;

			QuantityType qtLength = App.QuantityTypes["Length"];

			Fields= new SolverField[3];

			InitField(fiS, "Space Before", "R", qtLength, false);
			InitField(fiX, "Horizontal Position", "D", qtLength, false);

			if (IsJack)
				InitField(fiH, "Jack Total Length", "J", qtLength, false);
			else
				InitField(fiH, "Height", "C", qtLength, false);
		}

		protected void InitField(int fieldIndex, string name, string symbol, QuantityType requiredQuantityType, bool readOnly)
		{
			SolverField field;

			field = new SolverField(fieldIndex, name, symbol, requiredQuantityType, readOnly);

			field.SolverIndex = fieldIndex;

			Fields[fieldIndex] = field;
		}

		/// <summary>
		/// The main display gets a copy, so editing it leaves this field unchanged. A nonzero X
		/// value moves to Y first; a zero X clears Y.
		/// </summary>
		public void Recall()
		{
			// Load this into the main display...copy, so we aren't dealing with the same instance
			// as the calculator uses
			if (ActiveField != null)
			{
				DimensionalValue oldVal;
				oldVal = ActiveField.DimensionalValue;
				if (oldVal != null)
				{
					DimensionalValue newVal = new DimensionalValue();

					newVal.UnitDefinition = oldVal.UnitDefinition;
					newVal.DisplayAsDecimal = oldVal.DisplayAsDecimal;
					newVal.fractionDenominator = oldVal.fractionDenominator;
					newVal.SIValue = oldVal.SIValue;
					newVal.Editable = true;

					App.MainDisplay.XValue.Editable = false;

					if (App.MainDisplay.XValue.SIValue == 0)
						App.MainDisplay.YValue = null;
					else
						App.MainDisplay.YValue = App.MainDisplay.XValue;
					App.MainDisplay.XValue = newVal;
					App.MainDisplay.XValue.Editable = false;

					App.AddValue(newVal);
				}
			}
		}

		public void Clear()
		{
			SolverField field;

			SpecifiedField = -1;

			// The bound of three matches the size of Fields. The unit is remembered before the
			// value is dropped, so it can be offered again later.
			for (int fieldIndex = 0; fieldIndex < 3; fieldIndex++)
			{
				field = Fields[fieldIndex];
				if (field.DimensionalValue != null && field.DimensionalValue.UnitDefinition != null)
					field.LastUnitDefinition = field.DimensionalValue.UnitDefinition;
				field.DimensionalValue = null;
				field.UserSet = false;
			}
		}

		public void ClearUnspecifiedFields()
		{
			foreach (SolverField fld in Fields)
			{
				if (!fld.UserSet)
				{
					if (fld.DimensionalValue != null && fld.DimensionalValue.UnitDefinition != null)
						fld.LastUnitDefinition = fld.DimensionalValue.UnitDefinition;

					DimensionalValue blankDimValue;

					// Unlike Clear, unset fields get a blank zero value with no unit rather than
					// null.
					blankDimValue = new DimensionalValue(0d, null, false);

					fld.DimensionalValue = blankDimValue;
				}
			}
		}

		/// <summary>
		/// The member of members that holds a field tapped in a solver's list, or null for the solver's own fields.
		/// </summary>
		public static RiseFallMember Find(System.Collections.ArrayList members, SolverField field)
		{
			// The first member whose array holds this field is the one returned.
			foreach (RiseFallMember member in members)
				if (System.Array.IndexOf(member.Fields, field) >= 0)
					return member;
			return null;
		}
	}
}
