/*
 * Holds a physical quantity as an SI value plus a unit definition, and keeps two texts in step
 * with it: an edit string for keypad entry and a formatted string for read-only display. Changing
 * the SI value, unit, edit mode or decimal mode recomputes currentValue (the number in the current
 * unit) through UpdateCurrentValue, which rebuilds only the string that editable selects. Keypad
 * input goes through AppendDigit and RemoveDigit, which change the edit string, parse it with
 * MathSpecial.ConvertDisplayStringToDouble and store the result through SetValueForCurrentUnits,
 * which raises ValueChanged. Fraction display depends on fractionDenominator, and a division
 * remainder can be carried in a child instance.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;

namespace FenveVo
{
    /// <summary>
    /// The number, its unit and its display texts form one state: change them through the setters
    /// and Update methods, so that siValue, currentValue and the active string stay consistent.
    /// </summary>
    public class DimensionalValue
    {

		/// <summary>
		/// A null unit means the value is shown in base units built from the dimensions. Otherwise
		/// siValue = currentValue * Factor, except for Temperature units, which use fixed offsets.
		/// </summary>
		private UnitDefinition unitDefinition;
		/// <summary>
		/// Created by UpdateCurrentValueFormattedString when a division leaves more than half a
		/// fraction step out of the fractional display. SetValueForCurrentUnits adds its
		/// CurrentValue back while the display is not decimal.
		/// </summary>
		private DimensionalValue numeratorRemainder;
    
        public System.Drawing.Color ReadOnlyForeColor = System.Drawing.Color.Black;

        /// <summary>
        /// Starts at zero in the default unit, then may move to App.lastUnit.
        /// SetUnitsForCurrentValue returns early when the unit is unchanged, so re-applying the
        /// default unit does nothing. For °C the value becomes 273.15, which is 0 °C.
        /// </summary>
        public DimensionalValue() {
            // Copy builds through this constructor, so every copy gets its own key.
            key = App.Settings.GetUniqueKey();
            currentValueEditString = "0";
            currentValueFormattedString = "0";
            unitDefinition = App.Settings.GetDefaultUnit();
            // Must run before anything reads dimensions, such as BuildBaseUnitsFromDimensions.
            UpdateDimensions();
			displayAsDecimal = App.Settings.GetInitDecimalDisplayForNewDV(unitDefinition.Symbol);
			if (App.Settings.ResetUnitToDefaultOnClear) {
				SetUnitsForCurrentValue(App.Settings.GetDefaultUnit());
			} else {
				if (App.lastUnit != null) {
					SetUnitsForCurrentValue(App.lastUnit);
				} else {
					SetUnitsForCurrentValue(App.Settings.GetDefaultUnit());
				}
			}
        }

        /// <summary>
        /// Empty strings plus editable being set before siValue mean UpdateCurrentValue builds the
        /// right text for the chosen mode. displayAsDecimal keeps its field default of false, and
        /// fractionDenominator keeps its initializer value.
        /// </summary>
        public DimensionalValue(double si, UnitDefinition ud, bool edit) {
            key = App.Settings.GetUniqueKey();
            currentValueEditString = "";
            currentValueFormattedString = "";
            unitDefinition = ud;
            UpdateDimensions();
            editable = edit;
            siValue = si;
            // Converts siValue into currentValue and builds the edit or formatted string. It does
            // not raise ValueChanged, and no handler could be attached yet anyway.
            UpdateCurrentValue();
        }

        /// <summary>
        /// Same as the previous constructor, but the caller chooses the fraction denominator and
        /// the decimal mode. Both are set before UpdateCurrentValue formats the value with them.
        /// </summary>
        public DimensionalValue(double si, UnitDefinition ud, bool edit, int frac, bool dd) {
            key = App.Settings.GetUniqueKey();
            currentValueEditString = "";
            currentValueFormattedString = "";
            unitDefinition = ud;
            UpdateDimensions();
			displayAsDecimal = dd;
			fractionDenominator = frac;
            editable = edit;
            siValue = si;
            UpdateCurrentValue();
        }

		/// <summary>
		/// Snapshots the value for storage: SI number, unit symbol ("" when there is no unit),
		/// denominator, decimal flag and display text. Any exception is swallowed, so a partly
		/// filled object can be returned. CopyValues(SerializableDimensionalValue) reads it back.
		/// </summary>
		public SerializableDimensionalValue GetSerializableDimensionalValue() {
			SerializableDimensionalValue sdv = new SerializableDimensionalValue();
			try{
				sdv.si = this.siValue;
				if (this.unitDefinition != null) {
					sdv.ud = this.unitDefinition.Symbol;
				} else {
					sdv.ud = "";
				}
				sdv.frac = this.fractionDenominator;
				sdv.dd = this.displayAsDecimal;
                sdv.currentDisplay = DrawValue.CleanupDisplayText(this);
			} catch {}
			return sdv;
		}
        /// <summary>
        /// Returns the raw SI number when there is no unit. bin, oct and hex return the edit or
        /// formatted string, regenerating it when empty. Editable delimited values are padded by
        /// MathSpecial to a fixed number of separator groups.
        /// </summary>
        public override string ToString()
        {
            string retVal = "";
            if (unitDefinition == null) {
                return siValue.ToString();
            }
            // Must run before a string is picked, because it may switch a read-only value with a
            // denominator above 1000 to decimal and rebuild its formatted text.
            ResetFractionDisplay();
            switch (unitDefinition.Symbol.ToLower()) {
                // The goto chain sends bin and oct into the hex branch, so all three share one
                // path.
                case "bin":
                    goto case "oct";
                case "oct":
                    goto case "hex";
                case "hex":
                    if (editable) {
                        if (currentValueEditString == "") {
                            UpdateCurrentValueEditString();
                        }
                        retVal = currentValueEditString;
                    } else {
                        if (currentValueFormattedString == "") {
                            UpdateCurrentValueFormattedString();
                        }
                        retVal = currentValueFormattedString;
                    }
                    break;
                default:
                    // In edit mode with decimal display the edit string is used as is. The
                    // non-decimal branch below completes it to the group count the unit expects.
                    if (editable) {
                        if (displayAsDecimal) {
                            if (currentValueEditString == "") {
                                UpdateCurrentValueEditString();
                            }
                            retVal = currentValueEditString;

                        } else {
                            int numDigitsAfterDecimal = 2;
                            //make the exceptions get longer strings
                            if (unitDefinition.Symbol.ToLower() == "ft" || unitDefinition.Symbol.ToLower() == "hr" || unitDefinition.Symbol.ToLower() == "deg") {
                                // ft, hr and deg get three groups after the first number. Example:
                                // hr with milliseconds turned off drops to 2.
                                numDigitsAfterDecimal = 3;

                                // The 16-key branch uses Complete16MethodString with three groups,
                                // and the millisecond settings do not reduce them there.
                                if (MathSpecial.NeedToUse16KeyMethod(editable, displayAsDecimal, unitDefinition.Symbol)) {
                                    retVal = MathSpecial.Complete16MethodString(currentValueEditString, numDigitsAfterDecimal);
                                } else {
                                    if (unitDefinition.Symbol.ToLower() == "hr" && !App.Settings.DisplayMillisecondsOnTimeValues) {
                                        numDigitsAfterDecimal -= 1;
                                    }
                                    if (unitDefinition.Symbol.ToLower() == "deg" && !App.Settings.DisplayMillisecondsOnDegreesValues) {
                                        numDigitsAfterDecimal -= 1;
                                    }
                                    retVal = MathSpecial.CompleteDecimalDelimitedString(currentValueEditString, numDigitsAfterDecimal);
                                }
                            } else if (unitDefinition.Symbol == "s") {
                                // Seconds allow one group, or none when milliseconds are hidden.
                                // This test compares the symbol exactly, not lower-cased.
                                numDigitsAfterDecimal = 1;
                                if (!App.Settings.DisplayMillisecondsOnTimeValues) {
                                    numDigitsAfterDecimal -= 1;
                                }
                                retVal = MathSpecial.CompleteDecimalDelimitedString(currentValueEditString, numDigitsAfterDecimal);
                            } else {
                                // All other units get two groups. min with milliseconds hidden
                                // drops to one.
                                numDigitsAfterDecimal = 2;
                                if (unitDefinition.Symbol.ToLower() == "min" && !App.Settings.DisplayMillisecondsOnTimeValues) {
                                    numDigitsAfterDecimal -= 1;
                                }
                                retVal = MathSpecial.CompleteDecimalDelimitedString(currentValueEditString, numDigitsAfterDecimal);
                            }
                        }
                    } else {
                        // Read-only values use the formatted text, regenerated only when empty. A
                        // stale but non-empty string is returned unchanged.
                        if (currentValueFormattedString == "") {
                            UpdateCurrentValueFormattedString();
                        }
                        retVal = currentValueFormattedString;
                    }
                    break;
            }
            return retVal;
        }


        //Events
		private EventHandler valueChanged;

		/// <summary>
		/// Subscribing and unsubscribing both lock the instance, so they run one at a time.
		/// </summary>
		public event EventHandler ValueChanged
		{
			add
			{
				lock (this)
				{
					valueChanged += value;
				}
			}

			remove
			{
				lock (this)
				{
					valueChanged -= value;
				}
			}
		}

		/// <summary>
		/// Raised with this instance as sender by the SIValue, UnitDefinition and Editable setters
		/// and by SetValueForCurrentUnits.
		/// </summary>
		protected virtual void OnChange(EventArgs e )
		{ 
			//Invocation list will be different per object instance
			if( valueChanged != null )
				valueChanged(this,e);
		}

        /// <summary>
        /// One-shot flag: ResetFractionDisplay clears it the first time it forces decimal display,
        /// and nothing in the class sets it back to true, so that switch happens at most once per
        /// instance.
        /// </summary>
        bool resetFractionDisplay = true;

		//Accessor
		private double siValue = 0;
		/// <summary>
		/// Ten exponents copied from the quantity type. BuildBaseUnitsFromDimensions reads only the
		/// first nine.
		/// </summary>
		private float[] dimensions = new float[10];
		/// <summary>
		/// True while the edit string holds an exponent marker. Signs, separators and zeros then
		/// apply to the part after the "X".
		/// </summary>
		private bool appendAfterExp = false;
		/// <summary>
		/// Chooses which text is maintained: the edit string when true, the formatted string when
		/// false. The other text is not refreshed.
		/// </summary>
		private bool editable = true;
		private string key = "";
	    private bool isOnTape = false;
        /// <summary>
        /// Keypad text. After each edit it is parsed back to a number, so it is the source of the
        /// value while editing.
        /// </summary>
        private string currentValueEditString = "";
        private string currentUnitString = "";
        private string currentValueFormattedString = "";
        /// <summary>
        /// The value in the current unit: siValue / Factor, or the temperature offset formulas.
        /// </summary>
        private double currentValue = 0.0;
        /// <summary>
        /// Count of entered digits. AppendDigit refuses digit keys once it reaches 12.
        /// UpdateCurrentValueEditString sets it to the string length, less the exponent marker and
        /// any separators or signs after the first character.
        /// </summary>
        private int numberOfDigits = 0;

        /// <summary>
        /// A nonzero divisor turns on remainder tracking in UpdateCurrentValueFormattedString. The
        /// difference the fractional display drops is multiplied by this value.
        /// </summary>
        private double divisor = 0.0;
        /// <summary>
        /// Settable from outside and reset to zero by ClearRemainder.
        /// </summary>
        private double divisorSIValue = 0.0;

        public string Key {
            get { return key; }
            set { key = value; }
        }

	    /// <summary>
	    /// Unit label for the display. In delimited mode deg, hr, min and s become group labels
	    /// such as "H:M:S". unitDefinition is dereferenced, so it must not be null here.
	    /// </summary>
	    public string UnitSymbol
	    {
		    get
		    {
                //if display as decimal, show the unitDef.Symbol
                if (displayAsDecimal) {
                    return unitDefinition.Symbol;
                } else {
                    string retVal = "";
                    switch (unitDefinition.Symbol.ToLower()) {
                        case "deg":
                            retVal = "D.M.S";
                            break;
                        case "hr":
                            retVal = "H:M:S";
                            break;
                        case "min":
                            retVal = "M:S";
                            break;
                        case "s":
                            retVal = "S";
                            break;
                        default:
                            retVal = unitDefinition.Symbol;
                            break;
                    }
                    return retVal;
                }
		    }
	    }
        /// <summary>
        /// Number of separator groups in the edit string, or a fixed 2 or 3 in 16-key mode (3 while
        /// a denominator is being typed). It is 0 for empty or read-only text. Example: "12.30.5"
        /// gives 2.
        /// </summary>
        public int EditPosition {
            get {
                int retVal = 0;
                if (currentValueEditString != "") {
                    if (editable) {
                        if (MathSpecial.NeedToUse16KeyMethod(editable, displayAsDecimal, unitDefinition.Symbol)) {
                            if (editFraction) {
                                retVal = 3;
                            } else {
                                retVal = 2;
                            }
                        } else {
                            int cur = 0;
                            do {
                                // The search starts at index 1, so a separator at index 0 is not
                                // counted.
                                cur = currentValueEditString.IndexOf(App.NumberDecimalSeparator, cur + 1);
                                if (cur > 0) {
                                    retVal += 1;
                                }
                            } while (cur > 0);
                        }
                    }
                }
                return retVal;
            }
        }
        public string CurrentUnitString {
            get { return currentUnitString; }
        }
        /// <summary>
        /// Returns the edit string, not the formatted one.
        /// </summary>
        public string CurrentValueString {
            get { return currentValueEditString; }
        }
        public string CurrentValueFormattedString {
            get { return currentValueFormattedString; }
        }
        public double CurrentValue {
            get { return currentValue; }
        }

        public DimensionalValue Remainder {
            get { return numeratorRemainder; }
            set { this.numeratorRemainder = value; }
        }

		public double Divisor
		{
			get { return divisor; }
			set { this.divisor = value; }
		}

		public double DivisorSIValue
		{
			get { return divisorSIValue; }
			set { this.divisorSIValue = value; }
		}

        /// <summary>
        /// Commits any denominator being typed, rebuilds the text for the new mode and raises
        /// ValueChanged even if the value did not change.
        /// </summary>
        public bool Editable {
            get { return editable; }
            set {
                // Without this, a half-typed denominator would be lost on the mode switch.
                if (editFraction) {
                    FinishEditingFractionDenominator();
                }
                this.editable = value;
                if (!editable) {
                UpdateCurrentValueFormattedString();
                } else {
                    UpdateCurrentValueEditString();
                }
				// Runs after the string rebuild so a denominator above 1000 can still force
				// decimal display once.
				ResetFractionDisplay();
                OnChange(new EventArgs());
            }
        }

        /// <summary>
        /// Always leaves the value read-only. Editable is set false before the change, so the old
        /// mode's text is finished, and again after it, so the formatted text is rebuilt in the new
        /// mode. Callers that need editing set Editable to true afterwards, as Copy does.
        /// </summary>
        public bool DisplayAsDecimal {
            get { return displayAsDecimal; }
            set {
                if (editFraction) {
                    FinishEditingFractionDenominator();
                }
                if (editable) {
                    Editable = false;
                }
                this.displayAsDecimal = value;
                Editable = false;
            }
        }

        public bool IsOnTape {
            get { return isOnTape; }
            set { this.isOnTape = value; }
        }

	    /// <summary>
	    /// UpdateCurrentValue turns NaN into 0 and infinities into double.MaxValue or MinValue. The
	    /// getter can therefore return something other than what was set.
	    /// </summary>
	    public double SIValue
	    {
			get 
			{ 
				return siValue;
			}
		    set 
			{
				siValue = value;
				UpdateCurrentValue();
				OnChange(new EventArgs());
			}
	    }

	    public float[] Dimensions
	    {
		    get { return dimensions; }
			set { dimensions = value; }
	    }
        /// <summary>
        /// Overwrites the existing array in place instead of replacing it, so outside references to
        /// Dimensions see the new exponents. Zeros mean dimensionless.
        /// </summary>
        private void UpdateDimensions() {
            if (unitDefinition == null) {
                for (int i = 0; i < 10; i++) {
                    dimensions[i] = 0;
                }
            } else {
                for (int i = 0; i < 10; i++) {
                    dimensions[i] = unitDefinition.QuantityType.Dimensions[i];
                }
            }
        }


        #region Properties
        /// <summary>
        /// Keeps siValue and converts currentValue, so the physical quantity stays the same while
        /// the shown number changes. Example: siValue 2000 with Factor 1000 shows 2.
        /// SetUnitsForCurrentValue does the opposite.
        /// </summary>
        public UnitDefinition UnitDefinition {
            get { return unitDefinition; }
            set {
                unitDefinition = value;
                UpdateDimensions();
                if (unitDefinition != null) {
                    // This checks the old denominator, before UpdateFractionDenominator below
                    // resets it to the unit default.
                    if (fractionDenominator > 1000) {
                        displayAsDecimal = true;
                    } else {
                        displayAsDecimal = App.Settings.GetInitDecimalDisplayForNewDV(unitDefinition.Symbol);
                    }
                }
                // With a null unit the dimensions are zero, so BuildBaseUnitsFromDimensions
                // returns "DEC" and the unit string becomes "".
                UpdateCurrentUnitsString();
                UpdateFractionDenominator();
                UpdateCurrentValue();
                OnChange(new EventArgs());
            }
        }
        #endregion

        //Make a copy of this DV.
        //New instance with new key and copy of Dimensions array
        //but same SI value if copyValue is true (default)
        public DimensionalValue Copy() {
            // Copies with the value. The copy is editable and has a new key.
            return Copy(true);
        }
        /// <summary>
        /// Builds through the default constructor (fresh key and dimensions array), then applies
        /// this unit, mode and denominator. The denominator is assigned after the unit setter has
        /// reset it. Divisor and remainder are not copied.
        /// </summary>
        public DimensionalValue Copy(bool copyValue) {
            DimensionalValue retVal = new DimensionalValue();
            retVal.UnitDefinition = this.unitDefinition;
            // This setter leaves the copy read-only. Editable is turned back on below.
            retVal.DisplayAsDecimal = this.displayAsDecimal;
            retVal.fractionDenominator = this.fractionDenominator;

            //if value is really a representation of a fraction, just display with decimal
            if (retVal.fractionDenominator > 1000) {
                // Denominators above 1000 are shown as decimals rather than fractions.
                retVal.DisplayAsDecimal = true;
            }
            // Rebuilds the edit string before the value is assigned. Setting SIValue afterwards
            // rebuilds it again with the copied value.
            retVal.Editable = true;
            if (copyValue) {
                // When copyValue is false, the copy keeps whatever value the default constructor
                // and the unit assignment produced.
                retVal.SIValue = this.siValue;
            }
            return retVal;
        }

        //for copying into a "button" DV
        public void CopyValues(DimensionalValue sourceDV) {
            // Fills a read-only display copy without touching its key and without raising
            // ValueChanged. Unit symbols and dimensions are refreshed only when the unit reference
            // differs. The remainder object is shared, not cloned.
            this.editable = false;
            this.siValue = sourceDV.SIValue;
            this.divisor = sourceDV.Divisor;
            this.numeratorRemainder = sourceDV.Remainder;
            //leave the key alone for "button" DVs
            if (this.unitDefinition != sourceDV.unitDefinition) {
                // Assigned directly rather than through the UnitDefinition property, so the value,
                // decimal mode and denominator are not reset.
                this.unitDefinition = sourceDV.unitDefinition;
                UpdateDimensions();
                UpdateCurrentUnitsString();
            }
            this.displayAsDecimal = sourceDV.DisplayAsDecimal;
            this.fractionDenominator = sourceDV.fractionDenominator;
            // Denominators above 1000 force decimal display, as in Copy.
            if (this.fractionDenominator > 1000) {
                this.displayAsDecimal = true;
            }
            // Builds the formatted text, since editable was set false above.
            UpdateCurrentValue();
        }
		/// <summary>
		/// Restores a snapshot from GetSerializableDimensionalValue and leaves the value read-only.
		/// An empty symbol keeps the current unit. Otherwise the unit is looked up by symbol in
		/// App.UnitDefinitions. No ValueChanged is raised.
		/// </summary>
		public void CopyValues(SerializableDimensionalValue sdv) {
			this.editable = false;
			this.siValue = sdv.si;
			if (sdv.ud != "") {
				this.unitDefinition = App.UnitDefinitions[sdv.ud];
                UpdateDimensions();
                UpdateCurrentUnitsString();
			}
			this.displayAsDecimal = sdv.dd;
			this.fractionDenominator = sdv.frac;
			if (this.fractionDenominator > 1000) {
				this.displayAsDecimal = true;
			}
			UpdateCurrentValue();
		}


        /// <summary>
        /// Passed by reference into MathSpecial conversions, which may change it. Values above 1000
        /// are treated as not a usable fraction and force decimal display.
        /// </summary>
        public int fractionDenominator = App.Settings.OtherFractionDenominator;

        /// <summary>
        /// Switches a read-only, non-decimal value with a denominator above 1000 to decimal at most
        /// once, then rebuilds its formatted text. The nested UpdateCurrentValueFormattedString
        /// calls this method again, but the flag has already been cleared.
        /// </summary>
        void ResetFractionDisplay() {
            if (resetFractionDisplay && fractionDenominator > 1000 && (!displayAsDecimal) && (!editable)) {
                resetFractionDisplay = false;
                this.displayAsDecimal = true;
                UpdateCurrentValueFormattedString();
            }
        }
        /// <summary>
        /// Derives currentValue from siValue, clamps unusable SI values, then rebuilds only the
        /// active text. It does not raise ValueChanged.
        /// </summary>
        void UpdateCurrentValue() {
            //Set the current value in our units

            //first, if NaN or Infinity, then recalculate
            if (double.IsNaN(siValue)) {
                // NaN becomes zero, so every later conversion works on a finite or infinite
                // number.
                siValue = 0;
            }

            if (siValue.ToString() == "NaN") {
                siValue = 0;
            }

            if (unitDefinition == null) {
                currentValue = siValue;
            } else if (unitDefinition.QuantityType.Name == "Temperature") {
                // siValue is in kelvin here. Example: siValue 273.15 gives 0 °C, and 273.15 * 9/5
                // - 459.67 gives 32 °F.
                switch (unitDefinition.Symbol) {
                    case "°C":
                        currentValue = siValue - 273.15;
                        break;
                    case "°R":
                        currentValue = siValue * 9.0 / 5.0;
                        break;
                    case "°F":
                        currentValue = siValue * 9.0 / 5.0 - 459.67;
                        // Rounding can leave a tiny residue near 0 °F. For example, ResetValue's
                        // 255.3722222222222 K lands within 1E-13 of zero, and this snaps it to
                        // exactly 0.
                        if (Math.Abs(currentValue) < 1E-13) {
                            currentValue = 0;
                        }
                        break;
                    default:
                        currentValue = siValue;
                        break;
                }
            } else if (double.IsPositiveInfinity(siValue)) {
                // Positive infinity is replaced by the largest double. With a negative Factor,
                // currentValue is clamped and siValue derived from it; otherwise siValue is
                // clamped and currentValue derived.
                if (unitDefinition.Factor < 0) {
                    currentValue = double.MaxValue;
                    siValue = currentValue * unitDefinition.Factor;
                } else {
                    this.siValue = double.MaxValue;
                    currentValue = siValue / unitDefinition.Factor;
                }
            } else if (double.IsNegativeInfinity(siValue)) {
                // Negative infinity is handled the same way with double.MinValue.
                if (unitDefinition.Factor < 0) {
                    this.currentValue = double.MinValue;
                    siValue = currentValue * unitDefinition.Factor;
                } else {
                    this.siValue = double.MinValue;
                    currentValue = siValue / unitDefinition.Factor;
                }
            } else {
                // Plain scale conversion. Example: siValue 2500 with Factor 1000 gives 2.5.
                currentValue = siValue / unitDefinition.Factor;
            }

            // Only one text is refreshed. The other stays stale until its own update runs or
            // ToString finds it empty.
            if (editable) {
                UpdateCurrentValueEditString();
            } else {
                UpdateCurrentValueFormattedString();
            }

            ResetFractionDisplay();
        }

        //needs a strong ref to the quantityType
        public void UpdateCurrentValueFormattedString() {
            // Formats currentValue for read-only display. When a divisor is set and the display is
            // fractional, the text is parsed back, and the lost difference times the divisor
            // becomes numeratorRemainder if it exceeds half a fraction step.
            string symbol = "";
            string quantityName = "";
            if (unitDefinition != null) {
                symbol = unitDefinition.Symbol;
                quantityName = unitDefinition.QuantityType.Name;
            }
            string retVal = MathSpecial.ConvertDoubleToDisplayString(currentValue, symbol, quantityName, displayAsDecimal, false, ref fractionDenominator);
            // Only non-decimal display can drop part of the value through fraction rounding, so
            // decimal display skips this.
            if (divisor != 0 && !displayAsDecimal) {
                double check = MathSpecial.ConvertDisplayStringToDouble(retVal, symbol, false, ref fractionDenominator, editable);
                if (check != currentValue) {
                    // Example: if the text parses back to 1 while currentValue is 1.1, and the
                    // divisor is 3, the numerator is 0.3.
                    double numerator = (currentValue - check) * divisor;
                    double threshold = 0;
                    switch (symbol) {
                        case "ft":
                            // For ft the step is measured in inches: a denominator of 16 gives
                            // 1/(16*2*12) = 1/384. Other units use 1/(16*2) = 1/32.
                            threshold = 1.0 / (this.fractionDenominator * 2 * 12);
                            break;
                        default:
                            threshold = 1.0 / (this.fractionDenominator * 2);
                            break;
                    }
                    if (Math.Abs(numerator) > threshold) {
                        // Copy(false) starts without a remainder, so the child does not add
                        // another one into its own value.
                        numeratorRemainder = this.Copy(false);
                        // Doubles the precision, but never below the unit default. Example: 4
                        // becomes 8, which is raised to a default of 16; 16 becomes 32 and stays.
                        numeratorRemainder.fractionDenominator = numeratorRemainder.fractionDenominator * 2;
                        if (numeratorRemainder.fractionDenominator < this.GetDefaultFractionDenominator()) {
                            numeratorRemainder.fractionDenominator = this.GetDefaultFractionDenominator();
                        }
                        // reset=true runs ResetValue on the child, so its divisor is zero and it
                        // cannot chain further remainders.
                        numeratorRemainder.SetValueForCurrentUnits(numerator, true);
                        numeratorRemainder.DisplayAsDecimal = false;
                        numeratorRemainder.Editable = false;
                    }
                }
            }
            // Stored only after the remainder check, which parses retVal rather than this field.
            currentValueFormattedString = retVal;
            ResetFractionDisplay();
        }
        /// <summary>
        /// Formats currentValue for editing, trims the result into keypad form, then recounts
        /// numberOfDigits and resets appendAfterExp to match the new text.
        /// </summary>
        private void UpdateCurrentValueEditString() {
            string symbol = "";
            string quantityName = "";
            if (unitDefinition != null) {
                symbol = unitDefinition.Symbol;
                quantityName = unitDefinition.QuantityType.Name;
            }
            //convert and reformat from gross metric to display output
			string retVal = MathSpecial.ConvertDoubleToDisplayString(currentValue, symbol, quantityName, displayAsDecimal, true, ref fractionDenominator);
            // bin, oct and hex strings are kept exactly as formatted.
            switch (symbol.ToLower()) {
                case "oct":
                    goto case "hex";
                case "bin":
                    goto case "hex";
                case "hex":
                    //special case for the number display type
                    break;
                default:
                    if (displayAsDecimal) {
                        if (retVal.IndexOf("X") > 0) {
                        } else {
                            if (Convert.ToDouble(retVal) == 0) {
                                retVal = "0";
                            }
                        }
                    } else {
                        // Delimited text: the last group is compared with the values that mean "no
                        // fraction", "0", "000" or the unit's default denominator.
                        string[] pieces = retVal.Split(App.NumberDecimalSeparator.ToCharArray());
                        string strFrac = pieces[pieces.Length - 1];
                        string defaultFraction = GetDefaultFractionDenominator().ToString();
                        // Example: "5.0.0" drops its last group to give "5.0". Then, outside
                        // 16-key mode, the second-to-last "0" goes too, giving "5".
                        if (strFrac == "0" || strFrac == "000" || strFrac == defaultFraction) {
                            //exact match, nice value...get rid of it
                            retVal = retVal.Substring(0, retVal.Length - (strFrac.Length + 1));
                            if (!MathSpecial.NeedToUse16KeyMethod(editable, displayAsDecimal, symbol)) {
                                if (pieces.Length > 2) {
                                    strFrac = pieces[pieces.Length - 2];
                                    if (strFrac == "0" || strFrac == "000") {
                                        retVal = retVal.Substring(0, retVal.Length - (strFrac.Length + 1));
                                        // A third trailing "0" group is removed only when there
                                        // were at least four groups.
                                        if (retVal.Length > 2 && pieces.Length > 3) {
                                            strFrac = pieces[pieces.Length - 3];
                                            if (strFrac == "0") {
                                                retVal = retVal.Substring(0, retVal.Length - (strFrac.Length + 1));
                                            }
                                        }
                                    }
                                }
                            } else {
                                // In 16-key mode, separators are removed and leading zeros
                                // stripped instead.
                                retVal = retVal.Replace(App.NumberDecimalSeparator, "");
                                if (retVal.Length > 0) {
                                    // If every character is "0", the string ends empty and becomes
                                    // "0" below.
                                    while (retVal.Substring(0, 1) == "0") {
                                        if (retVal.Length > 1) {
                                            retVal = retVal.Substring(1);
                                        } else {
                                            retVal = retVal.Substring(1);
                                            break;
                                        }
                                    }
                                }
                            }
                        } else {
                            //no changes needed
                        }
                        // An edit string is never left empty.
                        if (retVal == "") {
                            retVal = "0";
                        }
                    }
                    break;
            }
			// Decimal text loses trailing zeros after the separator, such as "2.500" becoming
			// "2.5".
			if (displayAsDecimal) {
				retVal = RemoveZerosAfterDecimal(retVal);
			}
            numberOfDigits = retVal.Length;
            currentValueEditString = retVal;
            // "E" or "X" after the first character marks an exponent and is not counted as a
            // digit. hex is excluded because "E" is a hex digit there.
            if (symbol.ToLower() != "hex") {
                if (retVal.IndexOf("E") > 0 || retVal.IndexOf("X") > 0) {
                    this.numberOfDigits -= 1;
                    appendAfterExp = true;
                } else {
                    appendAfterExp = false;
                }
            } else {
                appendAfterExp = false;
            }

            // Separators after index 0 are not digits.
            int cur = retVal.IndexOf(App.NumberDecimalSeparator);
            while (cur > 0) {
                //fix for problem with dec sep doubling up in editString (weird)
                this.numberOfDigits -= 1;
                cur = retVal.IndexOf(App.NumberDecimalSeparator, cur + 1);
            }
            // Only signs after index 0, such as an exponent sign, are subtracted. A leading minus
            // stays in the count.
            cur = retVal.IndexOf(App.NegativeSign);
            while (cur > 0) {
                this.numberOfDigits -= 1;
                cur = retVal.IndexOf(App.NegativeSign, cur + 1);
            }

            ResetFractionDisplay();
        }
        /// <summary>
        /// Trims trailing "0"s and then the separator itself, and only when a separator appears
        /// after index 0. Examples: "12.500" gives "12.5", "12.000" gives "12", and "100" is
        /// untouched.
        /// </summary>
        string RemoveZerosAfterDecimal(string source) {
            string retVal = source;
            if (retVal.IndexOf(App.NumberDecimalSeparator) > 0) {
                bool removeDecimal = false;
                // The loop stops right after removing a separator, or when one character is left.
                while (retVal.Substring(retVal.Length - 1, 1) == "0" || retVal.Substring(retVal.Length - 1, 1) == App.NumberDecimalSeparator) {
                    removeDecimal = retVal.Substring(retVal.Length - 1, 1) == App.NumberDecimalSeparator;
                    retVal = retVal.Substring(0, retVal.Length - 1);
                    if (removeDecimal || retVal.Length == 1) {
                        break;
                    }
                }
            }
            return retVal;

        }


        /// <summary>
        /// A null unit shows base units from the dimensions; non-decimal degrees show "DMS". "DEC"
        /// becomes an empty label.
        /// </summary>
        void UpdateCurrentUnitsString() {
            if (unitDefinition == null) {
                currentUnitString = BuildBaseUnitsFromDimensions();
            } else if (unitDefinition.Symbol == "deg" && !displayAsDecimal) {
                //special case for dms
                currentUnitString = "DMS";
            } else {
                currentUnitString = unitDefinition.Symbol;
            }
            if (currentUnitString == "DEC") {
                currentUnitString = "";
            }
        }
        /// <summary>
        /// Builds a unit label from the first nine exponents. Positive exponents form the numerator
        /// and negative ones the denominator; powers other than ±1 are wrapped in carets, and
        /// multiple items are put in parentheses.
        /// </summary>
        string BuildBaseUnitsFromDimensions() {
            double numeratorItems = 0;
            double denominatorItems = 0;
            string numerator = "";
            string denominator = "";
            // Example: exponents A=1, B=2 and C=-1 give "(A B^2^ )/C". Only C=-2 gives "1/C^-2^".
            for (int i = 0; i < 9; i++) {
                if (dimensions[i] > 0) {
                    numeratorItems += 1;
                    if (numerator.Length > 0) {
                        numerator += " ";
                    }
                    numerator += Enums.Names.GetBaseUnitSymbol((Enums.Dimensions)i);
                    if (dimensions[i] == 1) {
                        numerator += "";
                    } else {
                        numerator += "^" + dimensions[i].ToString() + "^ ";
                    }
                }
                if (dimensions[i] < 0) {
                    denominatorItems += 1;
                    if (denominator.Length > 0) {
                        denominator += " ";
                    }
                    denominator += Enums.Names.GetBaseUnitSymbol((Enums.Dimensions)i);
                    if (dimensions[i] == -1) {
                        denominator += "";
                    } else {
                        denominator += "^" + dimensions[i].ToString() + "^";
                    }
                }
            }
            // Returns "DEC" when all nine exponents are zero, which UpdateCurrentUnitsString turns
            // into an empty label.
            if (numeratorItems == 0 && denominatorItems == 0) {
                return "DEC";
            } else {
                string working = "";
                if (numeratorItems == 0) {
                    working = "1";
                } else if (numeratorItems > 1) {
                    working = "(" + numerator + ")";
                } else {
                    working = numerator;
                }

                if (denominatorItems == 0) {
                    return working;
                } else {
                    working += "/";
                    if (denominatorItems > 1) {
                        working += "(" + denominator + ")";
                    } else {
                        working += denominator;
                    }
                    return working;
                }
            }
        }


        //Return the DV to zero (but retain the unit selection).
        public void ResetValue(bool thisIsAClearAction) {
            // Zeroes the value and editing state directly, so no ValueChanged is raised on this
            // path. The temperature branch below goes through SIValue and does raise it.
            this.editable = true;
            this.appendAfterExp = false;
            this.currentValueEditString = "0";
            this.numberOfDigits = 0;
            this.editFraction = false;
            this.fractionDigits = "";
            this.ClearRemainder();
            this.currentValue = 0;
            this.siValue = 0;
            // The switch to DEC happens only for an explicit clear, and only when settings ask for
            // it. It comes before the temperature check, so a switched value gets no offset.
            if (App.Settings.ResetUnitToDefaultOnClear) {
                if (thisIsAClearAction) {
                    SetUnitsForCurrentValue(App.QuantityTypes["Number"].UnitDefinitions["DEC"]);
                }
            }
            if (this.unitDefinition != null) {
                if (this.unitDefinition.QuantityType.Name == "Temperature") {
                    switch (unitDefinition.Symbol) {
                        case "°F":
                            // Zero on the Fahrenheit scale in kelvin, so the display reads 0 °F
                            // rather than the kelvin zero.
                            this.SIValue = 255.3722222222222;
                            break;
                        case "°C":
                            // Kelvin for 0 °C. °R and K need no change, because zero maps to zero
                            // for them.
                            this.SIValue = 273.15;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the shown number and reinterprets it in the new unit, recomputing siValue.
        /// Example: currentValue 5 with a new Factor of 1000 gives siValue 5000. It does nothing
        /// when the unit reference is unchanged and raises no event.
        /// </summary>
        public void SetUnitsForCurrentValue(UnitDefinition newUD) {
            if (this.unitDefinition != newUD) {
                this.unitDefinition = newUD;
                this.UpdateDimensions();
                // The decimal mode is reset to the settings default for the new symbol.
                this.displayAsDecimal = App.Settings.GetInitDecimalDisplayForNewDV(newUD.Symbol);
                if (newUD != null) {
                    if (newUD.QuantityType.Name == "Temperature") {
                        switch (newUD.Symbol) {
                            case "°C":
                                // Inverse of the temperature conversions in UpdateCurrentValue: 0
                                // °C gives 273.15.
                                siValue = currentValue + 273.15;
                                break;
                            case "°R":
                                siValue = currentValue * 5.0 / 9.0;
                                break;
                            case "°F":
                                siValue = (currentValue + 459.67) * 5.0 / 9.0;
                                // Any result below 1E-13, negative ones included, is stored as 0.
                                if (siValue < 1E-13) {
                                    siValue = 0;
                                }
                                break;
                            default:
                                siValue = currentValue;
                                break;
                        }

                    } else {
                        siValue = currentValue * newUD.Factor;
                    }
                }
                // The denominator goes back to the unit default. currentValue is unchanged, so
                // only the active text is rebuilt.
                this.UpdateCurrentUnitsString();
                this.UpdateFractionDenominator();
                if (!this.editable) {
                    UpdateCurrentValueFormattedString();
                } else {
                    UpdateCurrentValueEditString();
                }
            }
        }

        /// <summary>
        /// ft and in use FractionDenominator; every other unit, and no unit, uses
        /// OtherFractionDenominator.
        /// </summary>
        public int GetDefaultFractionDenominator() {
            if (unitDefinition != null) {
                switch (unitDefinition.Symbol.ToLower()) {
                    case "ft":
                        return App.Settings.FractionDenominator;
                    case "in":
                        return App.Settings.FractionDenominator;
                    default:
                        return App.Settings.OtherFractionDenominator;
                }
            } else {
                return App.Settings.OtherFractionDenominator;
            }
        }

        /// <summary>
        /// Same mapping as GetDefaultFractionDenominator, but it overwrites any typed or copied
        /// denominator.
        /// </summary>
        public void UpdateFractionDenominator() {
            if (unitDefinition != null) {
                switch (unitDefinition.Symbol.ToLower()) {
                    case "ft":
                        this.fractionDenominator = App.Settings.FractionDenominator;
                        break;
                    case "in":
                        this.fractionDenominator = App.Settings.FractionDenominator;
                        break;
                    default:
                        this.fractionDenominator = App.Settings.OtherFractionDenominator;
                        break;
                }
            } else {
                this.fractionDenominator = App.Settings.OtherFractionDenominator;
            }
        }

        //set the siValue for the current units
        public void SetValueForCurrentUnits(double val, bool reset) {
            // Stores a value given in the current unit. While a fraction is shown, the remainder's
            // value is added first. Example: val 3 with a remainder of 0.25 stores 3.25.
            if (this.numeratorRemainder != null && !displayAsDecimal) {
                val += this.numeratorRemainder.CurrentValue;
            }
            // Reset clears the remainder and editing state after the addition above, so the
            // remainder is used once.
            if (reset) {
                ResetValue(false);
            }
            if (unitDefinition == null) {
                siValue = val;
            } else if (unitDefinition.QuantityType.Name == "Temperature") {
                switch (unitDefinition.Symbol) {
                    case "°C":
                        siValue = val + 273.15;
                        break;
                    case "°R":
                        siValue = val * 5.0 / 9.0;
                        break;
                    case "°F":
                        siValue = (val + 459.67) * 5.0 / 9.0;
                        if (siValue < 1E-13) {
                            siValue = 0;
                        }
                        break;
                    default:
                        siValue = val;
                        break;
                }
            } else {
                // currentValue is assigned the given value directly below, without the NaN and
                // infinity clamping of UpdateCurrentValue.
                siValue = val * unitDefinition.Factor;
            }
            currentValue = val;
            // Without reset the texts are left alone, because callers such as AppendDigit already
            // hold the edit string the value came from. With reset, ResetValue has cleared the
            // divisor, so no new remainder is formed here.
            if (reset) {
                UpdateCurrentValueEditString();
                UpdateCurrentValueFormattedString();
            }
            // Raised on every call, even when the value is unchanged.
            OnChange(new EventArgs());
        }

        /// <summary>
        /// A zero divisor stops UpdateCurrentValueFormattedString from creating new remainders.
        /// </summary>
        public void ClearRemainder() {
            this.divisor = 0;
            this.divisorSIValue = 0;
            this.numeratorRemainder = null;
        }

        /// <summary>
        /// Applies one key to an editable value. Digits 0-9 and A-F, "X" for an exponent, the
        /// separator and the negative sign are accepted. The edit string is then parsed and stored
        /// through SetValueForCurrentUnits, which raises ValueChanged.
        /// </summary>
        public void AppendDigit(string digit) {
            if (this.Editable) {
                bool nth = MathSpecial.NeedToUse16KeyMethod(this.Editable, this.DisplayAsDecimal, this.unitDefinition.Symbol);
                // Any keystroke discards an earlier division remainder.
                this.ClearRemainder();
                string checkForExp = this.currentValueEditString;
                bool adjustFraction = false;
                // While a denominator is being typed in 16-key mode, keys edit fractionDigits
                // instead of the edit string.
                if (this.editFraction) {
                    if (nth) {
                        checkForExp = fractionDigits;
                        adjustFraction = true;
                    }
                }
                StringBuilder editString = new StringBuilder(checkForExp);
                int ePosition = checkForExp.IndexOf("X");

                // Culture-specific separator and sign are mapped to fixed tokens so the switch
                // below does not depend on the culture.
                if (digit == App.NumberDecimalSeparator) {
                    digit = "DECIMAL";
                }
                if (digit == App.NegativeSign) {
                    digit = "NEGATIVE";
                }

                switch (digit) {
                    // Toggles the leading minus or, after the exponent marker, the minus right
                    // after "X". If nothing follows "X", a minus is appended.
                    case "NEGATIVE":
                        digit = App.NegativeSign;
                        if (!appendAfterExp) {
                            if (editString[0].ToString() != App.NegativeSign) {
                                editString.Insert(0, App.NegativeSign);
                            } else {
                                editString.Remove(0, 1);
                            }
                        } else {
                            if (editString.Length > (ePosition + 1)) {
                                if (editString[ePosition + 1].ToString() != App.NegativeSign) {
                                    editString.Insert(ePosition + 1, App.NegativeSign);
                                } else {
                                    editString.Remove(ePosition + 1, 1);
                                }
                            } else {
                                editString.Append(App.NegativeSign);
                            }
                        }
                        break;
                    case "X":
                        // Exponents are only allowed once per string, in decimal display, outside
                        // 16-key mode, and not for bin, oct or hex.
                        if (!this.appendAfterExp && !nth) {
                            switch (this.unitDefinition.Symbol.ToLower()) {
                                case "bin":
                                    break;
                                case "oct":
                                    break;
                                case "hex":
                                    break;
                                default:
                                    if (this.DisplayAsDecimal) {
                                        // Ensures a digit comes before "X": with nothing counted,
                                        // a "1" is appended; a lone counted "0" is replaced by
                                        // "1". Example: "5" becomes "5X".
                                        if (this.numberOfDigits == 0) {
                                            editString.Append("1");
                                            numberOfDigits += 1;
                                        } else if (editString.Length == 1) {
                                            if (editString[0].ToString() == "0") {
                                                editString[0] = Convert.ToChar("1");
                                                numberOfDigits = 1;
                                            }
                                        }
                                        this.appendAfterExp = true;
                                        editString.Append("X");
                                        numberOfDigits += 1;
                                    }
                                    break;
                            }
                        }
                        break;
                    case "DECIMAL":
                        // In 16-key mode the separator key starts and ends denominator entry
                        // instead of adding a separator.
                        if (nth) {
                            if (!editFraction) {
                                StartEditingFractionDenominator();
                            } else {
                                FinishEditingFractionDenominator();
                            }
                        } else {
                            digit = App.NumberDecimalSeparator;
                            if (!this.appendAfterExp) {
                                int chars = 0;
                                // chars is the number of separators the unit permits. bin, oct and
                                // hex allow 0; s allows 1 (0 when delimited with milliseconds
                                // hidden). hr, deg and ft allow 1 in decimal and 3 when delimited,
                                // minus one for hidden milliseconds. Others allow 1, or 2 when
                                // delimited (min with hidden milliseconds drops back to 1).
                                switch (this.unitDefinition.Symbol.ToLower()) {
                                    case "bin":
                                    case "oct":
                                    case "hex":
                                        break;
                                    case "s":
                                        chars += 1;
                                        if (!this.DisplayAsDecimal && !App.Settings.DisplayMillisecondsOnTimeValues) {
                                            chars -= 1;
                                        }
                                        break;
                                    case "hr":
                                    case "deg":
                                    case "ft":
                                        chars += 1;
                                        if (!this.DisplayAsDecimal) {
                                            chars += 2;
                                            if (this.unitDefinition.Symbol.ToLower() == "hr" && !App.Settings.DisplayMillisecondsOnTimeValues) {
                                                chars -= 1;
                                            }
                                            if (this.unitDefinition.Symbol.ToLower() == "deg" && !App.Settings.DisplayMillisecondsOnDegreesValues) {
                                                chars -= 1;
                                            }
                                        }
                                        break;
                                    default:
                                        chars += 1;
                                        if (!this.DisplayAsDecimal) {
                                            chars += 1;
                                            if (this.unitDefinition.Symbol.ToLower() == "min" && !App.Settings.DisplayMillisecondsOnTimeValues) {
                                                chars -= 1;
                                            }
                                        }
                                        break;
                                }
                                // Counts the separators already present: "1.2" splits into two
                                // pieces, giving 1.
                                int numDigits = checkForExp.Split(App.NumberDecimalSeparator.ToCharArray()).Length - 1;
                                if (chars > numDigits) {
                                    if (this.numberOfDigits > 0) {
                                        // Two separators in a row get a "0" between them, so no
                                        // group is empty.
                                        if (editString[editString.Length - 1].ToString() == App.NumberDecimalSeparator) {
                                            editString.Append("0");
                                            numberOfDigits += 1;
                                        }
                                        editString.Append(App.NumberDecimalSeparator);
                                    } else {
                                        // With no digits counted, an empty string gets a leading
                                        // "0" before the separator.
                                        if (editString.Length == 0) {
                                            editString.Append("0");
                                        }
                                        this.numberOfDigits += 1;
                                        editString.Append(App.NumberDecimalSeparator);
                                    }
                                }
                            } else {
                                // Inside an exponent, one separator is allowed. An empty exponent
                                // gets "0" first.
                                string exp = checkForExp.Substring(ePosition + 1);
                                if (exp.Length > 0) {
                                    if (exp.IndexOf(App.NumberDecimalSeparator) < 0) {
                                        editString.Append(App.NumberDecimalSeparator);
                                    }
                                } else {
                                    editString.Append("0");
                                    numberOfDigits += 1;
                                    editString.Append(App.NumberDecimalSeparator);
                                }
                            }
                        }
                        break;
                    case "0":
                        if (this.numberOfDigits < 12) {
                            // Blocks leading zeros. A zero is appended to an empty string, after a
                            // separator, or when the text does not start with "0". In an exponent,
                            // it is appended only when the exponent is non-empty and does not
                            // start with "0".
                            if (!this.appendAfterExp) {
                                if (editString.Length == 0) {
                                    editString.Append(digit);
                                    this.numberOfDigits = 1;
                                } else if (checkForExp.IndexOf(App.NumberDecimalSeparator) > 0
                                    || editString[0].ToString() != "0") {
                                    editString.Append(digit);
                                    numberOfDigits += 1;
                                }
                            } else {
                                string exp = checkForExp.Substring(ePosition + 1);
                                if (exp.Length > 0) {
                                    if (exp.Substring(0, 1) != "0") {
                                        editString.Append(digit);
                                        numberOfDigits += 1;
                                    }
                                }
                            }
                        }
                        break;
                    // A lone "0" is replaced rather than extended. "1" is valid in every base.
                    case "1":
                        if (this.numberOfDigits < 12) {
                            if (editString.Length == 1) {
                                if (editString[0].ToString() == "0") {
                                    editString.Remove(0, 1);
                                    this.numberOfDigits = 0;
                                }
                            }
                            editString.Append(digit);
                            numberOfDigits += 1;
                        }
                        break;
                    case "2":
                    case "3":
                    case "4":
                    case "5":
                    case "6":
                    case "7":
                        // 2 to 7 are refused for the upper-case "BIN" symbol.
                        if (this.numberOfDigits < 12 && unitDefinition.Symbol != "BIN") { // Bin and Dec or Hex and Dec will not allow this
                            if (editString.Length == 1) {
                                if (editString[0].ToString() == "0") {
                                    editString.Remove(0, 1);
                                    this.numberOfDigits = 0;
                                }
                            }
                            editString.Append(digit);
                            numberOfDigits += 1;
                        }
                        break;
                    case "8":
                    case "9":
                        // 8 and 9 are refused for bin and oct, compared case-insensitively.
                        if (this.numberOfDigits < 12 && unitDefinition.Symbol.ToLower() != "bin" && unitDefinition.Symbol.ToLower() != "oct") { // Bin and Dec or Hex and Dec will not allow this
                            if (editString.Length == 1) {
                                if (editString[0].ToString() == "0") {
                                    editString.Remove(0, 1);
                                    this.numberOfDigits = 0;
                                }
                            }
                            editString.Append(digit);
                            numberOfDigits += 1;
                        }
                        break;
                    case "A":
                    case "B":
                    case "C":
                    case "D":
                    case "E":
                    case "F":
                        if (this.numberOfDigits < 12) {
                            // Letters are accepted only for hex, or in 16-key mode, where they
                            // stand for denominators 10 to 15.
                            if (nth || unitDefinition.Symbol.ToLower() == "hex") {
                                if (editString.Length == 1) {
                                    if (editString[0].ToString() == "0") {
                                        editString.Remove(0, 1);
                                        this.numberOfDigits = 0;
                                    }
                                }
                                editString.Append(digit);
                                numberOfDigits += 1;
                            }
                        }
                        break;
                }
                // While a denominator is being typed, the edit string is unchanged, so the parse
                // below reuses it with the current denominator.
                if (adjustFraction) {
                    fractionDigits = editString.ToString();
                } else {
                    currentValueEditString = editString.ToString();
                }
                // fractionDenominator is passed by reference, so parsing may update it.
                SetValueForCurrentUnits(MathSpecial.ConvertDisplayStringToDouble(currentValueEditString, unitDefinition.Symbol, displayAsDecimal, ref fractionDenominator, editable), false);
            }
        }

		/// <summary>
		/// True between the two separator presses of 16-key denominator entry.
		/// </summary>
		private bool editFraction = false;
        /// <summary>
        /// Keys typed for the denominator. A to F stand for 10 to 15.
        /// </summary>
        public string fractionDigits = "";
		/// <summary>
		/// False means delimited or fractional display.
		/// </summary>
		bool displayAsDecimal = false;

        /// <summary>
        /// Backspace for an editable value. During denominator entry it removes the last key, or
        /// ends entry when none are left. Otherwise it drops the last character of the edit string;
        /// the value is then reparsed and ValueChanged raised.
        /// </summary>
        public void RemoveDigit() {
            if (this.Editable) {
                this.ClearRemainder();
                if (this.editFraction) {
                    if (this.fractionDigits.Length == 0) {
                        FinishEditingFractionDenominator();
                    } else {
                        this.fractionDigits = this.fractionDigits.Substring(0, this.fractionDigits.Length - 1);
                    }
                } else {
                    //Convert the current string to a StringBuilder and remove the last character
                    //then set the updated display
                    string checkForExp = this.currentValueEditString;
                    StringBuilder editString = new StringBuilder(checkForExp);
                    int ePosition = checkForExp.IndexOf("X");
                    string lastChar = editString[editString.Length - 1].ToString();
                    // Separators and signs were never counted as digits, and removing "X" leaves
                    // exponent mode.
                    if (lastChar != App.NumberDecimalSeparator && lastChar != App.NegativeSign) {
                        switch (lastChar) {
                            case "X":
                                appendAfterExp = false;
                                break;
                            default:
                                numberOfDigits -= 1;
                                break;
                        }
                    }
                    editString.Remove(editString.Length - 1, 1);
                    this.currentValueEditString = editString.ToString();
                    // Deleting the last character leaves "0", not an empty string.
                    if (this.currentValueEditString == "") {
                        this.currentValueEditString = "0";
                    }
                }
                SetValueForCurrentUnits(MathSpecial.ConvertDisplayStringToDouble(currentValueEditString, unitDefinition.Symbol, displayAsDecimal, ref fractionDenominator, editable), false);
            }
        }

        /// <summary>
        /// Turns the typed keys into a denominator by writing each letter as its two-digit number
        /// and reading the result in decimal. Examples: "16" gives 16, "A" gives 10, and "1A" gives
        /// 110.
        /// </summary>
        void FinishEditingFractionDenominator() {
            if (this.editFraction) {
                try {
                    if (this.fractionDigits.Length > 0) {
                        string df = fractionDigits;
                        df = df.Replace("A", "10");
                        df = df.Replace("B", "11");
                        df = df.Replace("C", "12");
                        df = df.Replace("D", "13");
                        df = df.Replace("E", "14");
                        df = df.Replace("F", "15");
                        string base10String = "";
                        foreach (char c in df.ToCharArray()) {
                            base10String += c;
                        }
                        // Text too large for Int32 throws and falls back to the unit default
                        // below.
                        this.fractionDenominator = Convert.ToInt32(base10String);
                    } else {
                        this.fractionDenominator = GetDefaultFractionDenominator();
                    }
                } catch {
                    // Unparsable input also gets the unit's default denominator.
                    this.fractionDenominator = GetDefaultFractionDenominator();
                }
                this.editFraction = false;
                this.fractionDigits = "";
                // Reparses the unchanged edit string so the value reflects the new denominator.
                SetValueForCurrentUnits(MathSpecial.ConvertDisplayStringToDouble(currentValueEditString, unitDefinition.Symbol, displayAsDecimal, ref fractionDenominator, editable), false);
            }
        }

        /// <summary>
        /// Calling it again while entry is active keeps the keys already typed.
        /// </summary>
        void StartEditingFractionDenominator() {
            if (!editFraction) {
                this.editFraction = true;
                this.fractionDigits = "";
            }
        }

        public bool EditingFraction {
            get { return editFraction; }
        }
        /// <summary>
        /// Shows the typed denominator keys with the same letter substitution as
        /// FinishEditingFractionDenominator, without parsing them.
        /// </summary>
        public string FractionString {
            get {
                string df = fractionDigits;
                df = df.Replace("A", "10");
                df = df.Replace("B", "11");
                df = df.Replace("C", "12");
                df = df.Replace("D", "13");
                df = df.Replace("E", "14");
                df = df.Replace("F", "15");
                return df;
            }
        }
    } 
}
