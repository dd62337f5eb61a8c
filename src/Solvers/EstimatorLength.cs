/*
 * Estimates linear materials. Stored length measurements are summed into a total with count, min,
 * max and average, and a user-set unit length turns that total into a number of units with
 * optional total cost and mass. It follows the area estimator's field-index scheme, with three
 * settings after the total at index 0. The stud estimator reads the unit length as a spacing and
 * rounds the count up, adding one; the roll and board estimators keep a fractional count.
 * Subclasses set their type and measurement quantity, build the tabs, apply defaults when none are
 * user-set, and calculate once.
 */
using System;
using System.Windows.Forms;

using FenveVo.Controls;
using FenveVo.Enums;

namespace FenveVo.Solvers
{
    // Length - Trim, long blocks, studs, rolls
	public class EstimatorLength : EstimatorBaseControl
	{
                                                //Settings:
		private const int fiTotalLength = 0;      // also last measurement
		/// <summary>
		/// Indices 1 to 3 are the settings Clear keeps when user-set, matching cntSettingFields =
		/// 3.
		/// </summary>
		public const int fiUnitLength = 1;        // user length unit
		public const int fiUnitCost = 2;        // user container cost
		public const int fiUnitMass = 3;        // user container mass
		/// <summary>
		/// Indices 4 to 6 are results, written only when the unit length is user-set.
		/// </summary>
		private const int fiTotalUnits = 4;      // calc # of containers
		private const int fiTotalCost = 5;      // calc measurement cost
		private const int fiTotalMass = 6;      // calc measurement mass
		//								    	
		private const int fiNumberOfValues = 7; // # of measurements
		private const int fiMin = 8;			// min of measurements
		private const int fiMax = 9;			// max of measurements
		private const int fiRange = 10;			// max - min
		private const int fiAverage = 11;		// ave of measurements
		
		public QuantityType qtLength = App.QuantityTypes["Length"];
		public QuantityType qtCost = App.QuantityTypes["Currency"];
		public QuantityType qtMass = App.QuantityTypes["Mass"];
		public QuantityType qtNumber = App.QuantityTypes["Number"];
		/// <summary>
		/// Builds 12 fields whose labels use unitName or unitNamePlural, so the roll estimator
		/// shows "Roll Length" and "Total Rolls".
		/// </summary>
		public EstimatorLength(string unitName, string unitNamePlural)
		{
			SchematicFiles = new string[1];
			SchematicFiles[0] = "Estimator" + unitName;
			InitFields(12);

			this.cntSettingFields = 3;

			this.InitField(fiTotalLength, "Total Length", "", qtLength, false);
			this.InitField(fiUnitLength, unitName + " Length", "", qtLength, false);
			this.InitField(fiUnitCost, unitName + " Cost", "", qtCost, false);
			this.InitField(fiUnitMass, unitName + " Mass (weight)", "", qtMass, false);
			this.InitField(fiTotalUnits, "Total " + unitNamePlural, "", qtNumber, true);
			this.InitField(fiTotalCost, "Total Cost", "", qtCost, true);
			this.InitField(fiTotalMass, "Total Mass (weight)", "", qtMass, true);
			this.InitField(fiNumberOfValues, "# of measurements", "", qtNumber, true);
			this.InitField(fiMin, "Min Length", "", qtLength, true);
			this.InitField(fiMax, "Max Length", "", qtLength, true);
			this.InitField(fiRange, "Length Range", "", qtLength, true);
			this.InitField(fiAverage, "Average Length", "", qtLength, true);
		}

		/// <summary>
		/// The same rule as the area estimator: every user-editable field must pass the bound check
		/// against zero with operator GT.
		/// </summary>
		protected override bool UserFieldValueIsValid(SolverField field, DimensionalValue newVal)
		{
            if (!this.ValidateFieldBound(field, newVal, 0, CheckOperator.GT))
            {
                return false;
            }
            return true;
		}

		protected override void UserSetFieldValue(object sender,
			SolverFieldEventArgs e)
		{
			this.UpdateCalculatedValues();
		}

        public void UpdateUsingDVList()
        {
            this.Fields[fiTotalLength].SetCalculatedValue(0);
            this.UpdateCalculatedValues();
        }
		
		/// <summary>
		/// The same statistics pass as the area estimator: measurements of 2, 3 and 4 give total 9,
		/// count 3, min 2, max 4, range 2 and average 3. Any exception ends the pass silently.
		/// </summary>
		protected override void UpdateCalculatedValues()
		{
			try
			{
				double dbCount = 1;
                double dbTotalMeasurementValue = 0;
                double dbMaxMeasurement = double.MinValue;
                double dbMinMeasurement = double.MaxValue;
                double dbAveMeasurement = 0;

				if (!this.Fields[fiTotalLength].UserSet)
				{
					//calculate using measurements list
					dbCount = lstMeasurements.Items.Count;

					//make sure at least one value, else return
					if (dbCount == 0)
					{
						// An empty list blanks the results, and returning here keeps the average
						// from dividing by zero.
						this.ClearUnspecifiedFields();
						this.lstData.Refresh();
						return;
					}

					foreach (DimensionalValue dvTemp in lstMeasurements.Items)
					{
					    dbTotalMeasurementValue += dvTemp.SIValue;
					    if (dvTemp.SIValue > dbMaxMeasurement)
					    {
					        dbMaxMeasurement = dvTemp.SIValue;
					    }
					    if (dvTemp.SIValue < dbMinMeasurement)
					    {
					        dbMinMeasurement = dvTemp.SIValue;
					    }
					}

					//set total length to the sum of the measurements
                    this.Fields[fiTotalLength].SetCalculatedValue(dbTotalMeasurementValue);

                    // Shows the summed total in the unit Clear recorded for it.
                    if (this.Fields[fiTotalLength].LastUnitDefinition != null)
                        this.Fields[fiTotalLength].DimensionalValue.UnitDefinition = this.Fields[fiTotalLength].LastUnitDefinition;
				}
				else
				{
					//use the user-set total length
                    dbTotalMeasurementValue = this.Fields[fiTotalLength].DimensionalValue.SIValue;
					// A typed total counts as one measurement, so the range is 0 and the average
					// equals the total.
					dbMinMeasurement = dbTotalMeasurementValue;
					dbMaxMeasurement = dbTotalMeasurementValue;
					dbCount = 1;
				}

                this.Fields[fiNumberOfValues].SetCalculatedValue(dbCount);

                this.Fields[fiMax].SetCalculatedValue(dbMaxMeasurement);
                this.Fields[fiMin].SetCalculatedValue(dbMinMeasurement);
                this.Fields[fiRange].SetCalculatedValue(dbMaxMeasurement - dbMinMeasurement);
                dbAveMeasurement = dbTotalMeasurementValue / dbCount;
                this.Fields[fiAverage].SetCalculatedValue(dbAveMeasurement);
				
				//calc units
				{
                    double dbUnitLength, dbUnits, dbCost, dbMass;
									
					if (this.Fields[fiUnitLength].UserSet)
					{
                        dbUnitLength = this.Fields[fiUnitLength].DimensionalValue.SIValue;
                        // Only a held zero reaches here, and the count then equals the total
                        // length.
                        if (dbUnitLength == 0)
						{
						    dbUnitLength = 1;	// avoid div by zero
						}

                        // Units are the total over the unit length: 9 over 2.4 gives 3.75.
                        dbUnits = dbTotalMeasurementValue / dbUnitLength;

                        if(this.SolverType == Enums.Solvers.EstimatorStuds)
                        {
                            // For studs the quotient is a count of spacings, rounded up, plus one
                            // stud to close the run. A total of 3 at spacing 0.4 gives 7.5, which
                            // rounds up to 8 and becomes 9 studs. Subtracting 1e-9 keeps a
                            // quotient that lands a hair above a whole number from rounding up to
                            // an extra spacing.
                            dbUnits = Math.Ceiling(dbUnits - 1e-9) + 1;// + 1 extra at end
                        }

						this.Fields[fiTotalUnits].SetCalculatedValue(dbUnits);

						//calc other settings
						if (this.Fields[fiUnitCost].UserSet)
						{
						    dbCost = this.Fields[fiUnitCost].DimensionalValue.SIValue;
							// Cost and mass scale with the count, which may be fractional.
							this.Fields[fiTotalCost].SetCalculatedValue(dbUnits * dbCost);
						}
						if (this.Fields[fiUnitMass].UserSet)
						{
						    dbMass = this.Fields[fiUnitMass].DimensionalValue.SIValue;
							this.Fields[fiTotalMass].SetCalculatedValue(dbUnits * dbMass);
						}
					}
					this.lstData.Refresh();
				}
			}
			catch
			{
			}
		}
			
        /// <summary>
        /// No defaults at this level; each subclass supplies its own.
        /// </summary>
        public override void ResetDefaults()
        {
        }
    }

	/// <summary>
	/// Roll estimator, with a fractional roll count and defaults for length, cost and mass.
	/// </summary>
	public class EstimatorRoll : EstimatorLength
	{
		public EstimatorRoll() : base("Roll", "Rolls")
		{
			// Set before InitTabsAndMeasurements, which names the measurements file after the
			// solver type.
			this.SolverType = Enums.Solvers.EstimatorRoll;
			// qtLength is already filled by its field initializer when this body runs, so Store
			// checks values against length.
			qtMeasurements = qtLength;
				
			this.InitTabsAndMeasurements(TabTypes.EstimatorLength);
			this.InitControls();
			// Defaults load only when none of length, cost and mass is user-set.
			if (!this.Fields[fiUnitLength].UserSet && !this.Fields[fiUnitCost].UserSet && !this.Fields[fiUnitMass].UserSet)
			{
				this.ResetDefaults();
			}
			this.UpdateCalculatedValues();
		}

        public override void ResetDefaults()
        {
             this.Fields[fiUnitLength].SetFieldValue(new DimensionalValue(91.44, App.UnitDefinitions["yd"], false));

            this.Fields[fiUnitCost].SetFieldValue(new DimensionalValue(25, App.QuantityTypes["Currency"].DefaultSIUnitDefinition, false));
            this.Fields[fiUnitMass].SetFieldValue(new DimensionalValue(15, App.UnitDefinitions["kg"], false));
            this.Refresh();
        }
    }

	public class EstimatorBoard : EstimatorLength
	{
		public EstimatorBoard() : base("Board", "Boards")
		{
			// Registers as the trim solver type, which also names this estimator's measurements
			// file.
			this.SolverType = Enums.Solvers.EstimatorTrim;
			qtMeasurements = qtLength;
				
			this.InitTabsAndMeasurements(TabTypes.EstimatorLength);
			this.InitControls();
			if (!this.Fields[fiUnitLength].UserSet && !this.Fields[fiUnitCost].UserSet && !this.Fields[fiUnitMass].UserSet)
			{
				this.ResetDefaults();
			}
			this.UpdateCalculatedValues();
		}

        public override void ResetDefaults()
        {
            this.Fields[fiUnitLength].SetFieldValue(new DimensionalValue(2.4384, App.UnitDefinitions["ft"], false));

            this.Fields[fiUnitCost].SetFieldValue(new DimensionalValue(2, App.QuantityTypes["Currency"].DefaultSIUnitDefinition, false));
            this.Fields[fiUnitMass].SetFieldValue(new DimensionalValue(0.90718474, App.UnitDefinitions["lb"], false));
            this.Refresh();
        }
    }

	/// <summary>
	/// Stud estimator: the unit length is relabelled as the spacing between studs, and
	/// UpdateCalculatedValues rounds its count up and adds one.
	/// </summary>
	public class EstimatorStuds : EstimatorLength
	{
		public EstimatorStuds() : base("Stud", "Studs")
		{
			
			this.SolverType = Enums.Solvers.EstimatorStuds;
			qtMeasurements = qtLength;
				
			this.InitTabsAndMeasurements(TabTypes.EstimatorLength);

			//override some settings names
			this.Fields[fiUnitLength].Name = "Spacing Between Studs";
			
			//init controls
			this.InitControls();

			// Defaults load only when none of spacing, cost and mass is user-set.
			if (!this.Fields[fiUnitLength].UserSet && !this.Fields[fiUnitCost].UserSet && !this.Fields[fiUnitMass].UserSet)
			{
				this.ResetDefaults();
			}

			// One pass, so the stud count matches the starting settings.
			this.UpdateCalculatedValues();
		}

        public override void ResetDefaults()
        {
            this.Fields[fiUnitLength].SetFieldValue(new DimensionalValue(0.4064, App.UnitDefinitions["in"], false));
            
            this.Fields[fiUnitCost].SetFieldValue(new DimensionalValue(2, App.QuantityTypes["Currency"].DefaultSIUnitDefinition, false));
            this.Fields[fiUnitMass].SetFieldValue(new DimensionalValue(0.90718474, App.UnitDefinitions["lb"], false));
            this.Refresh();
        }
    }
}
