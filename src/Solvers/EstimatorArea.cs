/*
 * Estimates material for an area job. The user stores area measurements, and the solver sums them
 * and reports count, min, max, range and average. When a per-container coverage area is set, it
 * also derives the number of containers and, from per-container cost, mass and volume, their
 * totals. Every field lives in one Fields array addressed by the fi constants, and a field's
 * UserSet flag decides whether the code reads it as input or overwrites it as a result. Each
 * subclass sets its solver type and measurement quantity, builds its tabs and list, fills defaults
 * and runs one calculation.
 */
using System;
using System.Windows.Forms;

using FenveVo.Controls;
using FenveVo.Enums;

namespace FenveVo.Solvers
{
    // Area - Primer, paint, stain, brick, blocks
	public class EstimatorArea : EstimatorBaseControl
	{
                                                //Settings:
		private const int fiTotalArea = 0;      // also last measurement
		/// <summary>
		/// Indices 1 to 4 form the settings block that a clear-all keeps when user-set;
		/// cntSettingFields = 4 in the constructor marks this span after the total at index 0.
		/// </summary>
		public const int fiUnitArea = 1;        // user area coverage
		public const int fiUnitVolume = 2;      // user container volume
		public const int fiUnitCost = 3;        // user container cost
		public const int fiUnitMass = 4;        // user container mass
		/// <summary>
		/// Indices 5 to 8 are results derived from the total and the unit settings, and they are
		/// written only when a unit coverage area is user-set.
		/// </summary>
		public const int fiTotalUnits = 5;      // calc # of containers
		public const int fiTotalVolume = 6;     // calc measurement volume
		private const int fiTotalCost = 7;      // calc measurement cost
		private const int fiTotalMass = 8;      // calc measurement mass
		//								    	
		private const int fiNumberOfValues = 9; // # of measurements
		/// <summary>
		/// Statistics over the measurement list; with a user-set total they all describe that one
		/// value.
		/// </summary>
		private const int fiMin = 10;			// min of measurements
		private const int fiMax = 11;			// max of measurements
		private const int fiRange = 12;			// max - min
		private const int fiAverage = 13;		// ave of measurements
		
        /// <summary>
        /// These lookups run as field initializers, before the constructor body, so InitField below
        /// can already use them.
        /// </summary>
        public QuantityType qtArea = App.QuantityTypes["Area"];
		public QuantityType qtCost = App.QuantityTypes["Currency"];
		public QuantityType qtMass = App.QuantityTypes["Mass"];
		public QuantityType qtNumber = App.QuantityTypes["Number"];
		public QuantityType qtVolume = App.QuantityTypes["Volume"];
        /// <summary>
        /// Builds the 14 fields in index order. The last InitField argument is false for the five
        /// inputs (indices 0 to 4) and true for every field from index 5 on.
        /// </summary>
        public EstimatorArea(string unitName, string unitNamePlural)
		{
			// One schematic is named from unitName, so the block estimator passing "Block" gets
			// "EstimatorBlock".
			SchematicFiles = new string[1];
			SchematicFiles[0] = "Estimator" + unitName;
            InitFields(14);

		    // Tells Clear that fields 1 through 4 are settings to keep; the base default of 3
		    // would cover only 1 to 3 and blank the mass setting at index 4.
		    this.cntSettingFields = 4;
            
		    this.InitField(fiTotalArea, "Total Area", "", qtArea, false);
		    this.InitField(fiUnitArea, "Unit Coverage Area", "", qtArea, false);
		    this.InitField(fiUnitVolume, "Container Volume", "", qtVolume, false);
		    this.InitField(fiUnitCost, "Cost", "", qtCost, false);
		    this.InitField(fiUnitMass, "Mass (weight)", "", qtMass, false);
		    this.InitField(fiTotalUnits, "Total Containers", "", this.qtNumber, true);
		    this.InitField(fiTotalVolume, "Total Volume", "", qtVolume, true);
		    this.InitField(fiTotalCost, "Total Cost", "", qtCost, true);
		    this.InitField(fiTotalMass, "Total Mass (weight)", "", qtMass, true);
		    this.InitField(fiNumberOfValues, "# of measurements", "", this.qtNumber, true);
		    this.InitField(fiMin, "Min Area", "", qtArea, true);
		    this.InitField(fiMax, "Max Area", "", qtArea, true);
		    this.InitField(fiRange, "Area Range", "", qtArea, true);
		    this.InitField(fiAverage, "Average Area", "", qtArea, true);
        }
        /// <summary>
        /// Applies one bound check against zero, with operator GT, to every user-editable field of
        /// this solver; a value that fails it is refused.
        /// </summary>
        protected override bool UserFieldValueIsValid(SolverField field, DimensionalValue newVal)
        {
            if (!this.ValidateFieldBound(field, newVal, 0, CheckOperator.GT))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Any user edit of any field triggers a full recalculation.
        /// </summary>
        protected override void UserSetFieldValue(object sender, SolverFieldEventArgs e)
        {
            this.UpdateCalculatedValues();
        }

        /// <summary>
        /// Puts a calculated zero into the total area and then recomputes everything from the
        /// current flags and list.
        /// </summary>
        public void UpdateUsingDVList()
        {
            this.Fields[fiTotalArea].SetCalculatedValue(0);
            this.UpdateCalculatedValues();
        }
        
        /// <summary>
        /// Chooses the source of the total: unless the user typed a total, it is the sum of the
        /// stored measurements; otherwise the typed total counts as one measurement. Example:
        /// stored values of 10, 20 and 30 give total 60, count 3, min 10, max 30, range 20 and
        /// average 20. All arithmetic uses SIValue. Any exception ends the pass silently, leaving
        /// the fields as written so far.
        /// </summary>
        protected override void UpdateCalculatedValues()
		{
			try
			{
                double dbCount = 1;
                double dbTotalMeasurementValue = 0;
                // Starting sentinels, so the first measurement replaces both the max and the min.
                double dbMaxMeasurement = double.MinValue;
                double dbMinMeasurement = double.MaxValue;
                double dbAveMeasurement = 0;

				// A total that is not UserSet is a result to rebuild from the list.
				if (!this.Fields[fiTotalArea].UserSet)
				{
                    //calculate using measurements list
                    dbCount = lstMeasurements.Items.Count;

                    //make sure at least one value, else return
                    if (dbCount == 0)
					{
						// With no measurements nothing can be computed; the results are blanked,
						// and returning here also keeps the average from dividing by a zero count.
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

                    //set total area to the sum of the measurements
                    this.Fields[fiTotalArea].SetCalculatedValue(dbTotalMeasurementValue);

                    // Restores the unit that Clear recorded for the total before replacing its
                    // value, so the new sum is shown in that earlier unit.
                    if(this.Fields[fiTotalArea].LastUnitDefinition != null)
                        this.Fields[fiTotalArea].DimensionalValue.UnitDefinition = this.Fields[fiTotalArea].LastUnitDefinition;
                }
				else
				{
					//use the user-set total area
                    dbTotalMeasurementValue = this.Fields[fiTotalArea].DimensionalValue.SIValue;
					// A typed total is treated as a single measurement: min = max = total, range
					// 0, count 1, average = total.
					dbMinMeasurement = dbTotalMeasurementValue;
					dbMaxMeasurement = dbTotalMeasurementValue;
					dbCount = 1;
				}

                this.Fields[fiNumberOfValues].SetCalculatedValue(dbCount);

                this.Fields[fiMax].SetCalculatedValue(dbMaxMeasurement);
                this.Fields[fiMin].SetCalculatedValue(dbMinMeasurement);
                this.Fields[fiRange].SetCalculatedValue(dbMaxMeasurement - dbMinMeasurement);
                // dbCount is at least 1 here, because the list branch returned on zero and the
                // user branch sets 1.
                dbAveMeasurement = dbTotalMeasurementValue / dbCount;
                this.Fields[fiAverage].SetCalculatedValue(dbAveMeasurement);
				
				//calc containers
				{
					double dbUnitArea, dbUnits, dbCost, dbMass, dbVolume;
									
					// Container totals need a user-set coverage; without it, the fields from index
					// 5 on are not written in this pass.
					if (this.Fields[fiUnitArea].UserSet)
					{
                        dbUnitArea = this.Fields[fiUnitArea].DimensionalValue.SIValue;
						if (dbUnitArea == 0)
						{
						    // Only a held zero reaches this line; the container count then equals
						    // the total area.
						    dbUnitArea = 1;	// avoid div by zero
						}

                        // The count stays fractional: 60 over a coverage of 8 gives 7.5
                        // containers.
                        dbUnits = dbTotalMeasurementValue / dbUnitArea;

						this.Fields[fiTotalUnits].SetCalculatedValue(dbUnits);

						//calc other settings
						if (this.Fields[fiUnitCost].UserSet)
						{
                            // Each extra total is the per-container value times the fractional
                            // count: 7.5 containers at 25 each cost 187.5. Each total needs its
                            // own setting to be user-set.
                            dbCost = this.Fields[fiUnitCost].DimensionalValue.SIValue;
							this.Fields[fiTotalCost].SetCalculatedValue(dbUnits * dbCost);
						}
						if (this.Fields[fiUnitMass].UserSet)
						{
                            dbMass = this.Fields[fiUnitMass].DimensionalValue.SIValue;
							this.Fields[fiTotalMass].SetCalculatedValue(dbUnits * dbMass);
						}
						if (this.Fields[fiUnitVolume].UserSet)
						{
                            dbVolume = this.Fields[fiUnitVolume].DimensionalValue.SIValue;
							this.Fields[fiTotalVolume].SetCalculatedValue(dbUnits * dbVolume);
						}
					}
					// Redraws the data list once, after all fields are written.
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
	/// Primer estimator, with defaults for coverage, container volume, cost and mass.
	/// </summary>
	public class EstimatorPrimer : EstimatorArea
	{
		public EstimatorPrimer() : base("Primer", "Primer")
		{
			// SolverType must be set before InitTabsAndMeasurements, which names the saved
			// measurements file after it.
			this.SolverType = Enums.Solvers.EstimatorPrimer;
			// Store converts or refuses any value whose quantity type differs from this one.
			qtMeasurements = App.QuantityTypes["Area"];
				
			this.InitTabsAndMeasurements(TabTypes.EstimatorArea);
			this.InitControls();
			// Defaults load only when none of coverage, cost and mass is user-set, so a solver
			// that already holds any one of them keeps all its values.
			if (!this.Fields[fiUnitArea].UserSet && !this.Fields[fiUnitCost].UserSet && !this.Fields[fiUnitMass].UserSet)
			{
				this.ResetDefaults();
			}
			// One pass, so the result fields match the starting settings.
			this.UpdateCalculatedValues();
		}

		public override void ResetDefaults()
		{
			// Writes each setting with SetFieldValue, pairing a number with a display unit, and
			// ends with Refresh to reformat both lists.
			this.Fields[fiUnitArea].SetFieldValue(new DimensionalValue(32.516064, App.UnitDefinitions["ft^2^"], false));
			this.Fields[fiUnitVolume].SetFieldValue(new DimensionalValue(0.003785411784, App.UnitDefinitions["gal US"], false));
			this.Fields[fiUnitCost].SetFieldValue(new DimensionalValue(25, App.QuantityTypes["Currency"].DefaultSIUnitDefinition, false));
			this.Fields[fiUnitMass].SetFieldValue(new DimensionalValue(5.44310844, App.UnitDefinitions["lb"], false));

            // Also records US gallons as the volume field's last unit definition.
            this.Fields[fiUnitVolume].LastUnitDefinition = this.qtVolume.UnitDefinitions["gal US"];
            this.Refresh();
        }
    }

	/// <summary>
	/// Paint estimator; its constructor and defaults match the primer's, step for step.
	/// </summary>
	public class EstimatorPaint : EstimatorArea
	{
		public EstimatorPaint() : base("Paint", "Paint")
		{
			this.SolverType = Enums.Solvers.EstimatorPaint;
			qtMeasurements = App.QuantityTypes["Area"];
				
			this.InitTabsAndMeasurements(TabTypes.EstimatorArea);
			this.InitControls();
			if (!this.Fields[fiUnitArea].UserSet && !this.Fields[fiUnitCost].UserSet && !this.Fields[fiUnitMass].UserSet)
			{
				this.ResetDefaults();
			}
			this.UpdateCalculatedValues();
		}

	    public override void ResetDefaults()
	    {
	        this.Fields[fiUnitArea].SetFieldValue(new DimensionalValue(32.516064, App.UnitDefinitions["ft^2^"], false));
	        this.Fields[fiUnitVolume].SetFieldValue(new DimensionalValue(0.003785411784, App.UnitDefinitions["gal US"], false));
	        this.Fields[fiUnitCost].SetFieldValue(new DimensionalValue(25, App.QuantityTypes["Currency"].DefaultSIUnitDefinition, false));
	        this.Fields[fiUnitMass].SetFieldValue(new DimensionalValue(5.44310844, App.UnitDefinitions["lb"], false));

            this.Fields[fiUnitVolume].LastUnitDefinition = this.qtVolume.UnitDefinitions["gal US"];
            this.Refresh();
	    }
	}

	/// <summary>
	/// Stain estimator; its defaults set no container volume and only record US gallons as that
	/// field's last unit.
	/// </summary>
	public class EstimatorStain : EstimatorArea
	{
		public EstimatorStain() : base("Stain", "Stain")
		{
            this.SolverType = Enums.Solvers.EstimatorStain;
            qtMeasurements = App.QuantityTypes["Area"];
				
			this.InitTabsAndMeasurements(TabTypes.EstimatorArea);
			this.InitControls();
			if (!this.Fields[fiUnitArea].UserSet && !this.Fields[fiUnitCost].UserSet && !this.Fields[fiUnitMass].UserSet)
			{
				this.ResetDefaults();
			}
			this.UpdateCalculatedValues();
		}

        public override void ResetDefaults()
        {
            this.Fields[fiUnitArea].SetFieldValue(new DimensionalValue(32.516064, App.UnitDefinitions["ft^2^"], false));
            //no volume to reset (in base)
            this.Fields[fiUnitCost].SetFieldValue(new DimensionalValue(25, App.QuantityTypes["Currency"].DefaultSIUnitDefinition, false));
            this.Fields[fiUnitMass].SetFieldValue(new DimensionalValue(5.44310844, App.UnitDefinitions["lb"], false));

            this.Fields[fiUnitVolume].LastUnitDefinition = this.qtVolume.UnitDefinitions["gal US"];
            this.Refresh();
        }
    }

	/// <summary>
	/// General area estimator for any kind of unit, with the same defaults as stain.
	/// </summary>
	public class EstimatorGeneralArea : EstimatorArea
	{
		public EstimatorGeneralArea() : base("Unit", "Units")
		{
            this.SolverType = Enums.Solvers.EstimatorGeneralArea;
            qtMeasurements = App.QuantityTypes["Area"];
				
			this.InitTabsAndMeasurements(TabTypes.EstimatorArea);
			this.InitControls();
			if (!this.Fields[fiUnitArea].UserSet && !this.Fields[fiUnitCost].UserSet && !this.Fields[fiUnitMass].UserSet)
			{
				this.ResetDefaults();
			}
			this.UpdateCalculatedValues();
		}

        public override void ResetDefaults()
        {
            this.Fields[fiUnitArea].SetFieldValue(new DimensionalValue(32.516064, App.UnitDefinitions["ft^2^"], false));
            //no volume to reset (in base)
            this.Fields[fiUnitCost].SetFieldValue(new DimensionalValue(25, App.QuantityTypes["Currency"].DefaultSIUnitDefinition, false));
            this.Fields[fiUnitMass].SetFieldValue(new DimensionalValue(5.44310844, App.UnitDefinitions["lb"], false));

            this.Fields[fiUnitVolume].LastUnitDefinition = this.qtVolume.UnitDefinitions["gal US"];
            this.Refresh();
        }
    }

    /// <summary>
    /// Block estimator: coverage is the area of a single block, and the count field is relabelled
    /// to total blocks.
    /// </summary>
    public class EstimatorBlocks : EstimatorArea
	{
		public EstimatorBlocks() : base("Block", "Blocks")
		{
            this.SolverType = Enums.Solvers.EstimatorBlocks;
            qtMeasurements = App.QuantityTypes["Area"];
				
			this.InitTabsAndMeasurements(TabTypes.EstimatorArea);

			//override some settings names
			this.Fields[fiUnitArea].Name = "Single Block Area";
			this.Fields[fiTotalUnits].Name = "Total Blocks";

			this.InitControls();
			if (!this.Fields[fiUnitArea].UserSet && !this.Fields[fiUnitCost].UserSet && !this.Fields[fiUnitMass].UserSet)
			{
				this.ResetDefaults();
			}
			this.UpdateCalculatedValues();
		}

        public override void ResetDefaults()
        {
            // Sets coverage, cost and mass only; no last unit is recorded for volume.
            this.Fields[fiUnitArea].SetFieldValue(new DimensionalValue(0.08258048, App.UnitDefinitions["in^2^"], false));
            
            //no volume to reset (in base)
            
            this.Fields[fiUnitCost].SetFieldValue(new DimensionalValue(10, App.QuantityTypes["Currency"].DefaultSIUnitDefinition, false));
            this.Fields[fiUnitMass].SetFieldValue(new DimensionalValue(25, App.UnitDefinitions["kg"], false));
            this.Refresh();
        }
    }

    /// <summary>
    /// Brick estimator; like blocks, except that only the count field is relabelled.
    /// </summary>
    public class EstimatorBricks : EstimatorArea
	{
		public EstimatorBricks() : base("Brick", "Bricks")
		{
            this.SolverType = Enums.Solvers.EstimatorBricks;
            qtMeasurements = App.QuantityTypes["Area"];
				
			this.InitTabsAndMeasurements(TabTypes.EstimatorArea);

			//override some settings names
			this.Fields[fiTotalUnits].Name = "Total Brick";

			this.InitControls();
			if (!this.Fields[fiUnitArea].UserSet && !this.Fields[fiUnitCost].UserSet && !this.Fields[fiUnitMass].UserSet)
			{
				this.ResetDefaults();
			}
			this.UpdateCalculatedValues();
		}

        public override void ResetDefaults()
        {
            this.Fields[fiUnitArea].SetFieldValue(new DimensionalValue(0.013548359999999999, App.UnitDefinitions["in^2^"], false));
            
            //no volume to reset (in base)
            
            this.Fields[fiUnitCost].SetFieldValue(new DimensionalValue(8, App.QuantityTypes["Currency"].DefaultSIUnitDefinition, false));
            this.Fields[fiUnitMass].SetFieldValue(new DimensionalValue(5, App.UnitDefinitions["kg"], false));
            this.Refresh();
        }
    }
}
