/*
 * Solves a cube from any single measurement. After the shared positivity check, each entry
 * recomputes the other three fields from the side length A. The side length is used directly, or
 * derived first when another field was entered. No record of earlier entries is kept, so each new
 * value fully replaces the previous solution.
 */
namespace FenveVo.Solvers
{
	using System;
	using Microsoft.WindowsCE.Forms;
	using System.Windows.Forms;

	public class SolverCube : SolverBaseControl
	{
		private const int fiA = 0;
		private const int fiD = 1;
		private const int fiVolume = 2;
		private const int fiArea = 3;

		public SolverCube()
		{
			SolverType = Enums.Solvers.Cube;
			SchematicFiles = new string[]{"Cube"};

			InitFields(4);

			QuantityType lt = App.QuantityTypes["Length"];
			InitField(fiA, "Side Length", "A", lt, false);
			InitField(fiD, "Diagonal Length", "D", lt, false);
			InitField(fiVolume, "Volume", "", App.QuantityTypes["Volume"], false);
			InitField(fiArea, "Area", "", App.QuantityTypes["Area"], false);

			InitControls();
		}


		/// <summary>
		/// Every cube measurement only needs to be positive, because any positive value fixes a
		/// cube.
		/// </summary>
		protected override bool UserFieldValueIsValid(SolverField field, DimensionalValue newVal)
		{
			if(!ValidateFieldBound(field, newVal, 0, CheckOperator.GT))return false;
			return true;
		}

		/// <summary>
		/// Derives the side first when needed, then the rest. For example, A = 2 gives D =
		/// sqrt(12), about 3.464, volume 8 and area 24.
		/// </summary>
		protected override void UserSetFieldValue(object sender, SolverFieldEventArgs e)
		{
			switch(e.SolverField.SolverIndex)
			{
				case fiA:
					Fields[fiD].SetCalculatedValue(Math.Sqrt(3*Math.Pow(Fields[fiA].DimensionalValue.SIValue, 2)));
					Fields[fiVolume].SetCalculatedValue(Math.Pow(Fields[fiA].DimensionalValue.SIValue, 3));
					Fields[fiArea].SetCalculatedValue(6*Math.Pow(Fields[fiA].DimensionalValue.SIValue, 2));
					break;
				case fiD:
					Fields[fiA].SetCalculatedValue(Math.Sqrt(Math.Pow(Fields[fiD].DimensionalValue.SIValue, 2)/3));
					Fields[fiVolume].SetCalculatedValue(Math.Pow(Fields[fiA].DimensionalValue.SIValue, 3));
					Fields[fiArea].SetCalculatedValue(6*Math.Pow(Fields[fiA].DimensionalValue.SIValue, 2));
					break;
				case fiVolume:
					Fields[fiA].SetCalculatedValue(Math.Pow(Fields[fiVolume].DimensionalValue.SIValue, (double) 1/3));
					Fields[fiD].SetCalculatedValue(Math.Sqrt(3*Math.Pow(Fields[fiA].DimensionalValue.SIValue, 2)));
					Fields[fiArea].SetCalculatedValue(6*Math.Pow(Fields[fiA].DimensionalValue.SIValue, 2));
					break;
				case fiArea:
					// Six square faces give area = 6*A^2, so an area of 24 gives A = 2.
					Fields[fiA].SetCalculatedValue(Math.Sqrt(Fields[fiArea].DimensionalValue.SIValue/6));
					Fields[fiD].SetCalculatedValue(Math.Sqrt(3*Math.Pow(Fields[fiA].DimensionalValue.SIValue, 2)));
					Fields[fiVolume].SetCalculatedValue(Math.Pow(Fields[fiA].DimensionalValue.SIValue, 3));
					break;
			}

			lstData.Refresh();
		}
	}
}
