/*
 * Holds one named quantity of a solver form, with flags for whether the user entered it, pinned
 * it, or the solver computed it. SetFieldValue and FixFieldValue mark the field as user-set,
 * recolor it and raise ValueSet so the owning solver can recompute. SetCalculatedValue writes
 * solver results without raising the event and clears the user flag. Each path creates the
 * DimensionalValue on first use, non-editable.
 */
using System.Windows.Forms;
using System.Drawing;

using Enums = FenveVo.Enums;


namespace FenveVo.Solvers
{
	public class SolverField
	{
		public string Name;
		public string Symbol;
		public DimensionalValue DimensionalValue;
		public UnitDefinition LastUnitDefinition;

		public QuantityType RequiredQuantityType;

		public bool ReadOnly;
		public bool UserSet = false;
		public bool UserFix = false;
		public bool ThisIsALabel = false;

		public int SolverIndex = -1;

		public event SolverFieldValueSet ValueSet;

		public SolverField(int fieldIndex, string name, string symbol, QuantityType requiredQuantityType, bool readOnly)
		{
			SolverIndex = fieldIndex;
			Name = name;
			Symbol = symbol;

			RequiredQuantityType = requiredQuantityType;

			ReadOnly = readOnly;
		}

		/// <summary>
		/// Toggles the pin only when a value exists; pinning also counts as a user entry, so
		/// listeners are notified as for a new value.
		/// </summary>
		public void FixFieldValue() {
			if (DimensionalValue != null) {
				UserSet = true;
				UserFix = !UserFix;
				SetCaptionLabelColor();

				SolverFieldEventArgs e = new SolverFieldEventArgs(this);
				OnValueSet(e);
			}
		}

		public void SetFieldValue(DimensionalValue selectedValue) {
			if (DimensionalValue == null) {
				DimensionalValue = new DimensionalValue();
				DimensionalValue.Editable = false;
			}
			DimensionalValue.CopyValues(selectedValue);
			UserSet = true;
			SetCaptionLabelColor();

			SolverFieldEventArgs e = new SolverFieldEventArgs(this);
			OnValueSet(e);
		}

		/// <summary>
		/// Copies only the unit and SI value, and passes the jack member in the event so the solver
		/// knows which member changed; denominators above 1000 switch the display to decimal.
		/// </summary>
		public void SetFieldValue(DimensionalValue selectedValue, RiseFallMember member) {
			if (DimensionalValue == null) {
				DimensionalValue = new DimensionalValue();
				DimensionalValue.Editable = false;
			}
			DimensionalValue.UnitDefinition = selectedValue.UnitDefinition;
			DimensionalValue.SIValue = selectedValue.SIValue;
			if (DimensionalValue.fractionDenominator > 1000) {
				DimensionalValue.DisplayAsDecimal = true;
			}
			UserSet = true;
			SetCaptionLabelColor();

			SolverFieldEventArgs e = new SolverFieldEventArgs(this, member);
			OnValueSet(e);
		}

		/// <summary>
		/// The unit stays the last one used, or the current one, when its quantity type matches the
		/// required type; otherwise the English or SI default is used, per the application setting.
		/// </summary>
		public void SetCalculatedValue(double siValue) {
			if (DimensionalValue == null) {
				DimensionalValue = new DimensionalValue();
				DimensionalValue.Editable = false;
			}
			DimensionalValue.SIValue = siValue;
			if (DimensionalValue.fractionDenominator > 1000) {
				DimensionalValue.DisplayAsDecimal = true;
			}

			bool unitSet = true;

			if (LastUnitDefinition != null) {
				// Minimize changes from last calculation
				int theFraction = DimensionalValue.fractionDenominator;
				// The denominator is read before the unit swap and put back after it, so the
				// fraction chosen for the new SI value survives.
				DimensionalValue.UnitDefinition = LastUnitDefinition;
				DimensionalValue.fractionDenominator = theFraction;
			}

			if (DimensionalValue.UnitDefinition != null && 
				RequiredQuantityType.Name == DimensionalValue.UnitDefinition.QuantityType.Name) {
				unitSet = false;
			}
			if (!unitSet) {
				// Retain last unit of measure
			} else if (App.Settings.UnitSystem == Enums.UnitSystems.English) {
				 DimensionalValue.UnitDefinition = RequiredQuantityType.DefaultEnglishUnitDefinition;
			} else {
				DimensionalValue.UnitDefinition = RequiredQuantityType.DefaultSIUnitDefinition;
			}
			UserSet = false;
			SetCaptionLabelColor();
		}

		/// <summary>
		/// Red means user-set and pinned, blue user-set, black calculated; callers create
		/// DimensionalValue first.
		/// </summary>
		private void SetCaptionLabelColor() {
			if (UserSet) {
				if (UserFix) {
					DimensionalValue.ReadOnlyForeColor = Color.Red;
				} else {
					DimensionalValue.ReadOnlyForeColor = Color.Blue;
				}
			} else {
				DimensionalValue.ReadOnlyForeColor = Color.Black;
			}
		}

		public void RefreshDisplay() {
			if (DimensionalValue != null) {
				switch (DimensionalValue.UnitDefinition.Symbol) {
					case "ft" :
					case "in" :
					case "deg" :
						break;
				}
			}
		}

		protected virtual void OnValueSet(SolverFieldEventArgs e)		// virtual method
		{
			if (ValueSet != null) ValueSet(this, e);		// call event
		}


	}
}
