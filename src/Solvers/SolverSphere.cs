namespace FenveVo.Solvers
{
	using System;
	using System.Windows.Forms;

	public class SolverSphere : SolverBaseControl
	{
		private const int fiR = 0;
		private const int fiD = 1;
		private const int fiVolume = 2;
		private const int fiArea = 3;

		public SolverSphere()
		{
			SolverType = Enums.Solvers.Sphere;
			SchematicFiles = new string[]{"Sphere"};

			InitFields(4);

			QuantityType lt = App.QuantityTypes["Length"];
			InitField(fiR, "Radius", "R", lt, false);
			InitField(fiD, "Diameter", "D", lt, false);
			InitField(fiVolume, "Volume", "", App.QuantityTypes["Volume"], false);
			InitField(fiArea, "Area", "", App.QuantityTypes["Area"], false);

			InitControls();
		}


		protected override bool UserFieldValueIsValid(SolverField field, DimensionalValue newVal)
		{
			if(!ValidateFieldBound(field, newVal, 0, CheckOperator.GT))return false;
			return true;
		}

		protected override void UserSetFieldValue(object sender, SolverFieldEventArgs e)
		{
			switch(e.SolverField.SolverIndex)
			{
				// The radius already holds the entered value.
				case fiR:
					break;
				case fiD:
					Fields[fiR].SetCalculatedValue(Fields[fiD].DimensionalValue.SIValue/2.0);
					break;
				case fiVolume:
					// The (double) cast keeps 1/3 from being integer division, which would give 0.
					// Example: a volume of 4*pi/3 gives radius 1.
					Fields[fiR].SetCalculatedValue(Math.Pow(3*Fields[fiVolume].DimensionalValue.SIValue/(4*Math.PI), (double) 1/3));
					break;
				case fiArea:
					Fields[fiR].SetCalculatedValue(Math.Sqrt(Fields[fiArea].DimensionalValue.SIValue/(4*Math.PI)));
					break;
			}

			// Every other quantity derives from the radius. The entered field is skipped so its
			// value is not overwritten.
			double r = Fields[fiR].DimensionalValue.SIValue;
			if(e.SolverField.SolverIndex != fiD)Fields[fiD].SetCalculatedValue(2*r);
			if(e.SolverField.SolverIndex != fiVolume)Fields[fiVolume].SetCalculatedValue(4*Math.PI*Math.Pow(r, 3)/3);
			if(e.SolverField.SolverIndex != fiArea)Fields[fiArea].SetCalculatedValue(4*Math.PI*Math.Pow(r, 2));

			lstData.Refresh();
		}
	}
}
