namespace FenveVo
{
	/// <summary>
	/// Holds three linear congruential generators: the first two fill a 97-entry shuffle table, and
	/// the third picks which entry is returned and then refilled.
	/// </summary>
	public class RandomNumbers
	{
		//constants
		private static double M1 = 259200;
		private static double IA1 = 7141;
		private static double IC1 = 54773;
		private static double RM1 = (1.0 / M1);
		private static double M2 = 134456;
		private static double IA2 = 8121;
		private static double IC2 = 28411;
		private static double RM2 = (1.0 / M2);
		private static double M3 = 243000;
		private static double IA3 = 4561;
		private static double IC3 = 51349;

		//class vars
		private int ix1;
		private int ix2;
		private int ix3;
		private double[] r = new double[97];
		
		/// <summary>
		/// The state starts at zero, so call the seeded overload with a negative seed first;
		/// otherwise results come from the unfilled, all-zero table.
		/// </summary>
		public RandomNumbers()
		{
		}



		/// <summary>
		/// Generates a random number via a modified Fishman Marse method based off a seed
		/// </summary>
		/// <param name="seed">Generator seed</param>
		/// <returns>Uniform random number between 0 and 1</returns>
		public double UniformRandomNumber(int seed)
			{
			// Only a negative seed reseeds. Zero or a positive seed continues the current
			// sequence.
			if(seed < 0)
			{
				this.ix1 = (int)((IC1 - seed) % M1);
				this.ix1 = (int)((IA1 * this.ix1 + IC1) % M1);
				this.ix2 = (int)(this.ix1 % M2);
				this.ix1 = (int)((IA1 * this.ix1 + IC1) % M1);
				this.ix3 = (int)(this.ix1 % M3);
				for(int j=0;j<97;j++)
				{
					this.ix1 = (int)((IA1 * this.ix1 + IC1) % M1);
					this.ix2 = (int)((IA2 * this.ix2 + IC2) % M2);
					// ix1 is below M1 and ix2 * RM2 is below 1, so every entry lies in [0, 1).
					this.r[j] = (this.ix1 + this.ix2 * RM2) * RM1;
				}

			}
			return(this.UniformRandomNumber());
		}
		

		/// <summary>
		/// Generates a random number via a modified Fishman Marse method - seeded previously
		/// </summary>
		/// <returns>Uniform random number between 0 and 1</returns>
		public double UniformRandomNumber()
		{
			this.ix1 = (int)((IA1 * this.ix1 + IC1) % M1);
			this.ix2 = (int)((IA2 * this.ix2 + IC2) % M2);
			this.ix3 = (int)((IA3 * this.ix3 + IC3) % M3);
			// ix3 is in [0, M3), so j always falls in 0..96.
			int j = (int)(97 * this.ix3 / M3);
			double result = this.r[j];
			this.r[j] = (this.ix1 + this.ix2 * RM2) * RM1;
			return(result);
		}
	}
	
}
