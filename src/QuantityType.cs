namespace FenveVo
{
	/// <summary>The types of quantity types included in unit math. </summary>
	/// <remarks>A quantity type identifies a type of object that can be measured: length, temperature, volume, and so forth.  A quantity is an object with one or more of these qualities. For example, a temperature is a quantity.</remarks>
	public class QuantityType
	{
		/// <summary>The collection of unit definitions applicable to this quantity, each including a symbol and conversion rate to SI units.</summary>
		public UnitDefinitionsCollection UnitDefinitions;

		/// <summary>The unit that this quantity will default to if it is not specifically  set.  Defines the golden unit for conversion operations.</summary>
		public UnitDefinition DefaultSIUnitDefinition;

		/// <summary>The unit that this quantity will default to if it is not specifically  set.  Defines the golden unit for conversion operations.</summary>
		public UnitDefinition DefaultEnglishUnitDefinition;
		/// <summary>The name of this quantity type.</summary>
		public string Name = "";

		/// <summary>The dimensional arithmetic encapsulation of this quantity.  Composed of 10 floating-point values, 0-9, where each represents  
		///  a dimension, and the specific value of that dimension's use as an amount: 2 for squared, 3 for cubic, 0 for none, and e.g. 2.333 for an  
		///  odd calculation fuction on a quantity type.  Temperature is the only on-the-same-plane dimension, which engenders unusual behavior.</summary>
		public float[] Dimensions = new float[10];

		/// <summary>True if this is a built-in quantity type.  Built-in quantities are more optimized than user-defined ones.</summary>
		public bool IsBuiltIn = true;

		/// <summary>Constructor specifying Dimensions</summary>
		public QuantityType(string name, float[] dimensions)
		{
			// Create Unit Definitions Collection
			this.UnitDefinitions = new UnitDefinitionsCollection();

			// Assign Name
			this.Name = name;

			// Populate Dimensions
			this.Dimensions = dimensions;
		}

		/// <param name="dimensions">Quantity type by dimension float signature.  10-item float array 
		/// of dimensions L, M, T, I, TH, C, Mol, Ang[ular], and Comp[lex]</param>
		public QuantityType(float[] dimensions)
		{
			// Create Unit Definitions Collection
			this.UnitDefinitions = new UnitDefinitionsCollection();

			// Populate Dimensions
			this.Dimensions = dimensions;

			// Builds Name from all ten dimensions, comma-separated, so dimensions must hold at
			// least ten entries or indexing throws. For example, {1,0,-2,0,0,0,0,0,0,0} gives
			// "1,0,-2,0,0,0,0,0,0,0".
			for(int d = 0; d < 10; d++) 
			{
				// Only the last entry is written without a trailing comma.
				if (d < 9) 
				{
					Name += dimensions[d].ToString() + ",";
				}
				else
				{
					Name += dimensions[d];
				}
			}			
			
			// Types built from bare dimensions are user-defined; the named constructor keeps the
			// field's default of true.
			this.IsBuiltIn = false;

			// Registers one unit whose symbol is derived from the dimensions, with a rate of 1 to
			// SI units.
			UnitDefinitions.CreateUnitDefinition(this, DimensionalMath.BuildSymbolFromDimensions(this.Dimensions), 1d, true, true);
		}

		/// <summary>Returns the name of this quantity as a string.</summary>
		public override string ToString()
		{
			return this.Name;
		}
    
    }
}
