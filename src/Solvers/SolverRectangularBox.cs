namespace FenveVo.Solvers
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Box solver: any three of width, depth, height, diagonal, volume and area fix the rest.
	/// SpecifiedFields holds the three latest user entries, newest first.
	/// </summary>
	public class SolverRectangularBox : SolverBaseControl
	{
		private const int fiA = 0;
		private const int fiB = 1;
		private const int fiC = 2;
		private const int fiD = 3;
		private const int fiVolume = 4;
		private const int fiArea = 5;

		public SolverRectangularBox()
		{
			SolverType = Enums.Solvers.RectangularBox;
			SchematicFiles = new string[]{"RectangularBox"};
			// -1 marks a free slot. Nothing is solved until all three slots hold a field.
			SpecifiedFields = new int[]{-1, -1, -1};

			InitFields(6);

			QuantityType lt = App.QuantityTypes["Length"];
			InitField(fiA, "Width", "A", lt, false);
			InitField(fiB, "Depth", "B", lt, false);
			InitField(fiC, "Height", "C", lt, false);
			InitField(fiD, "Diagonal Length", "D", lt, false);
			InitField(fiVolume, "Volume", "", App.QuantityTypes["Volume"], false);
			InitField(fiArea, "Area", "", App.QuantityTypes["Area"], false);

			InitControls();
		}


		protected override bool UserFieldValueIsValid(SolverField field, DimensionalValue newVal)
		{
			if(!ValidateFieldBound(field, newVal, 0, CheckOperator.GT))return false;

			//any three fields determine the box: check the three that would be specified
			int[] spec = (int[])SpecifiedFields.Clone();
			// Works on a copy, so a rejected value leaves the real list untouched. spec[1] and
			// spec[2] are the entries that would stay beside the new one.
			MoveToFront(spec, field.SolverIndex);
			if(Array.IndexOf(spec, -1) == -1 && Solve(spec, field.SolverIndex, newVal.SIValue) == null)
			{
				MessageBox.Show("'" + field.Name + "' is incompatible with the specified values of '" + Fields[spec[1]].Name + "' and '" + Fields[spec[2]].Name + "'.",
					"Invalid Value",MessageBoxButtons.OK,MessageBoxIcon.Information,MessageBoxDefaultButton.Button1);
				return false;
			}
			return true;
		}

		protected override void UserSetFieldValue(object sender, SolverFieldEventArgs e)
		{
			// Once three entries are held, the oldest is dropped and loses its user-set flag, so
			// ClearUnspecifiedFields treats it like any calculated field.
			int dropped = MoveToFront(SpecifiedFields, e.SolverField.SolverIndex);
			if(dropped != -1)Fields[dropped].UserSet = false;

			ClearUnspecifiedFields();

			if(Array.IndexOf(SpecifiedFields, -1) == -1)
			{
				double[] v = Solve(SpecifiedFields, -1, 0);
				if(v != null)
				{
					for(int i = 0; i < v.Length; i++)
						if(Array.IndexOf(SpecifiedFields, i) == -1)Fields[i].SetCalculatedValue(v[i]);
				}
			}

			lstData.Refresh();
		}

		/// <summary>
		/// Moves index i to the front of the specified list (filling a free slot or dropping the oldest).
		/// Returns the dropped field index, or -1.
		/// </summary>
		private static int MoveToFront(int[] spec, int i)
		{
			// Example: {2, 0, 1} with i = 4 gives {4, 2, 0} and returns 1. {2, 4, 1} with i = 4
			// gives {4, 2, 1} and returns -1.
			int pos = Array.IndexOf(spec, i), dropped = -1;
			if(pos == -1)pos = Array.IndexOf(spec, -1);
			if(pos == -1)
			{
				pos = spec.Length - 1;
				dropped = spec[pos];
			}
			for(; pos > 0; pos--)spec[pos] = spec[pos - 1];
			spec[0] = i;
			return dropped;
		}

		/// <summary>
		/// Solves the box from the three specified fields (newIndex takes newValue, the others their field values).
		/// Returns all six values, or null if the specified values do not describe a box.
		/// </summary>
		private double[] Solve(int[] spec, int newIndex, double newValue)
		{
			double[] v = new double[6];
			bool[] known = new bool[6];
			foreach(int j in spec)
			{
				known[j] = true;
				// A newIndex of -1 means every value comes from its field.
				v[j] = (j == newIndex) ? newValue : Fields[j].DimensionalValue.SIValue;
			}

			//product, sum and sum of squares of the known sides
			int[] u = new int[3];
			int n = 0;
			double p = 1, s = 0, q = 0;
			for(int j = fiA; j <= fiC; j++)
			{
				if(known[j])
				{
					p *= v[j];
					s += v[j];
					q += v[j]*v[j];
				}
				else u[n++] = j;
			}
			double d = v[fiD], vol = v[fiVolume], area = v[fiArea];

			// n counts the unknown sides. With n = 0 the sides stay as given and only the final
			// check runs.
			switch(n)
			{
				case 1:
					// From D^2 = a^2+b^2+c^2, V = abc and area = 2(ab + c(a+b)).
					if(known[fiD])v[u[0]] = Math.Sqrt(d*d - q);
					else if(known[fiVolume])v[u[0]] = vol/p;
					else v[u[0]] = (area/2 - p)/s;
					break;
				case 2:
				{
					//one side known: the other two from their sum and product
					double sum, prod;
					if(!known[fiArea])
					{
						prod = vol/s;
						sum = Math.Sqrt(d*d - q + 2*prod);
					}
					else if(!known[fiVolume])
					{
						// (a+b+c)^2 = D^2 + area, so the two unknown sides sum to that root minus
						// the known side.
						sum = Math.Sqrt(d*d + area) - s;
						prod = (sum*sum - (d*d - q))/2;
					}
					else
					{
						prod = vol/s;
						sum = (area/2 - prod)/s;
					}
					// The unknown sides are the roots of t^2 - sum*t + prod. A negative
					// discriminant is clamped, giving equal sides, and the final check rejects
					// them if they miss the known values.
					double root = Math.Sqrt(Math.Max(0, sum*sum - 4*prod));
					v[u[0]] = (sum + root)/2;
					v[u[1]] = (sum - root)/2;
					break;
				}
				case 3:
				{
					//sides are the roots of t^3 - sigma*t^2 + (area/2)*t - vol = 0, sigma = sqrt(d^2 + area)
					double sigma = Math.Sqrt(d*d + area);
					// Substituting t = x + sigma/3 gives x^3 + dp*x + dq = 0. Example: a unit cube
					// (D = sqrt 3, area 6, volume 1) gives sigma 3 and dp 0, so m stays 0 and
					// every side is 1.
					double dp = area/2 - sigma*sigma/3, dq = -2*Math.Pow(sigma, 3)/27 + sigma*area/6 - vol;
					double m = 0, phi = 0;
					if(dp < 0)
					{
						m = 2*Math.Sqrt(-dp/3);
						phi = Math.Acos(Math.Max(-1, Math.Min(1, 3*dq/(dp*m))))/3;
					}
					// With phi in [0, pi/3] the three cosines fall in decreasing order, so width
					// >= depth >= height.
					v[fiA] = sigma/3 + m*Math.Cos(phi);
					v[fiB] = sigma/3 + m*Math.Cos(phi - 2*Math.PI/3);
					v[fiC] = sigma/3 + m*Math.Cos(phi - 4*Math.PI/3);
					break;
				}
			}

			// This also rejects NaN from the square root of a negative number, since every
			// comparison with NaN is false.
			if(!(v[fiA] > 0 && v[fiB] > 0 && v[fiC] > 0))return null;

			double[] calc = new double[6];
			calc[fiD] = Math.Sqrt(v[fiA]*v[fiA] + v[fiB]*v[fiB] + v[fiC]*v[fiC]);
			calc[fiVolume] = v[fiA]*v[fiB]*v[fiC];
			calc[fiArea] = 2*(v[fiA]*v[fiB] + v[fiB]*v[fiC] + v[fiC]*v[fiA]);
			// A known derived value must match within a relative 1e-6. For example, a volume of 24
			// accepts anything within 0.000024.
			for(int j = fiD; j <= fiArea; j++)
			{
				if(!known[j])v[j] = calc[j];
				else if(Math.Abs(calc[j] - v[j]) > 1e-6*v[j])return null;
			}
			return v;
		}
	}
}
