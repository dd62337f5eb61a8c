/*
 * Solves a circular cylinder from two independent user entries. The radius, diameter and one-end
 * area count as one measurement. UserSetFieldValue keeps the last two entered fields in
 * SpecifiedFields and completes the radius group. Once both slots are filled, it derives the
 * remaining fields through the end area and diameter. Every formula uses SI values from Fields.
 */
namespace FenveVo.Solvers
{
	using System;
	using Microsoft.WindowsCE.Forms;
	using System.Windows.Forms;

	public class SolverCylinder : SolverBaseControl
	{
		private const int fiR = 0;
		private const int fiD = 1;
		private const int fiH = 2;
		private const int fiVolume = 3;
		private const int fiCylArea = 4;
		private const int fiEndArea = 5;

		public SolverCylinder()
		{
			SolverType = Enums.Solvers.Cylinder;
			SchematicFiles = new string[]{"Cylinder"};
			// Slot [0] is the newest entered field and slot [1] the previous one, with -1 marking
			// an empty slot.
			SpecifiedFields = new int[]{-1, -1};

			InitFields(6);
			QuantityType lt = App.QuantityTypes["Length"];

			InitField(fiR, "Radius", "R", lt, false);
			InitField(fiD, "Diameter", "D", lt, false);
			InitField(fiH, "Height", "H", lt, false);
			InitField(fiVolume, "Volume", "", App.QuantityTypes["Volume"], false);
			InitField(fiCylArea, "Cylinder Area", "", App.QuantityTypes["Area"], false);
			InitField(fiEndArea, "One End Area", "", App.QuantityTypes["Area"], false);

			InitControls();
		}


		/// <summary>
		/// The only check is that the value is positive. No pairing limits are enforced here.
		/// </summary>
		protected override bool UserFieldValueIsValid(SolverField field, DimensionalValue newVal)
		{
			if(!ValidateFieldBound(field, newVal, 0, CheckOperator.GT))return false;
			return true;
		}

		protected override void UserSetFieldValue(object sender, SolverFieldEventArgs e)
		{
			int i = e.SolverField.SolverIndex; 

			if(i != SpecifiedFields[0])
			{
				if(i == SpecifiedFields[1])
				{
					SpecifiedFields[1] = SpecifiedFields[0];
					SpecifiedFields[0] = i;
				}
				else
				{
					// R, D and end area all fix the radius, so a new one removes and unmarks any
					// earlier one before the slots shift.
					if(i == fiR || i == fiD || i == fiEndArea)
					{
						if(SpecifiedFields[0] == fiR || SpecifiedFields[0] == fiD || SpecifiedFields[0] == fiEndArea)
						{
							Fields[SpecifiedFields[0]].UserSet = false;
							SpecifiedFields[0] = -1;
						}
						if(SpecifiedFields[1] == fiR || SpecifiedFields[1] == fiD || SpecifiedFields[1] == fiEndArea)
						{
							Fields[SpecifiedFields[1]].UserSet = false;
							SpecifiedFields[1] = -1;
						}
					}

					if(SpecifiedFields[0] != -1)
					{
						if(SpecifiedFields[1] != -1)Fields[SpecifiedFields[1]].UserSet = false;
						SpecifiedFields[1] = SpecifiedFields[0];
					}
					SpecifiedFields[0] = i;
				}
			}

			ClearUnspecifiedFields();

			//Set up the ancillary fields
			if(Fields[fiR].UserSet)
			{
				Calculate_D_and_EndArea();
			}
			else if(Fields[fiD].UserSet)
			{
				Fields[fiR].SetCalculatedValue(Fields[fiD].DimensionalValue.SIValue/2.0);
				Fields[fiEndArea].SetCalculatedValue(Math.PI*Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2));
			}
			else if(Fields[fiEndArea].UserSet)
			{
				Fields[fiR].SetCalculatedValue(Math.Sqrt(Fields[fiEndArea].DimensionalValue.SIValue/Math.PI));
				Fields[fiD].SetCalculatedValue(2 * Fields[fiR].DimensionalValue.SIValue);
			}

			// Nothing beyond the radius group is computed until two independent fields are set.
			if(SpecifiedFields[0] != -1 && SpecifiedFields[1] != -1)
			{
				if(Fields[fiR].UserSet || Fields[fiD].UserSet || Fields[fiEndArea].UserSet)
				{
					if(Fields[fiH].UserSet)
					{
						// Volume = H * end area and lateral area = pi*D*H. For R = 2 and H = 5
						// these give 20*pi each.
						Fields[fiVolume].SetCalculatedValue(Fields[fiH].DimensionalValue.SIValue*Fields[fiEndArea].DimensionalValue.SIValue);
						Fields[fiCylArea].SetCalculatedValue(Math.PI*Fields[fiD].DimensionalValue.SIValue*Fields[fiH].DimensionalValue.SIValue);
					}
					else if(Fields[fiVolume].UserSet)
					{
						Fields[fiH].SetCalculatedValue(Fields[fiVolume].DimensionalValue.SIValue/Fields[fiEndArea].DimensionalValue.SIValue);
						Fields[fiCylArea].SetCalculatedValue(Math.PI*Fields[fiD].DimensionalValue.SIValue*Fields[fiH].DimensionalValue.SIValue);
					}
					else if(Fields[fiCylArea].UserSet)
					{
						Fields[fiH].SetCalculatedValue(Fields[fiCylArea].DimensionalValue.SIValue/(Math.PI*Fields[fiD].DimensionalValue.SIValue));
						Fields[fiVolume].SetCalculatedValue(Fields[fiH].DimensionalValue.SIValue*Fields[fiEndArea].DimensionalValue.SIValue);
					}
				}
				else if(Fields[fiH].UserSet)
				{
					if(Fields[fiVolume].UserSet)
					{
						Fields[fiEndArea].SetCalculatedValue(Fields[fiVolume].DimensionalValue.SIValue/Fields[fiH].DimensionalValue.SIValue);
						Fields[fiR].SetCalculatedValue(Math.Sqrt(Fields[fiEndArea].DimensionalValue.SIValue/Math.PI));
						Fields[fiD].SetCalculatedValue(2*Fields[fiR].DimensionalValue.SIValue);
						Fields[fiCylArea].SetCalculatedValue(Math.PI*Fields[fiD].DimensionalValue.SIValue*Fields[fiH].DimensionalValue.SIValue);
					}
					else if(Fields[fiCylArea].UserSet)
					{
						// The lateral area pi*D*H is solved for the diameter, and the radius and
						// end area follow from it.
						Fields[fiD].SetCalculatedValue(Fields[fiCylArea].DimensionalValue.SIValue/(Math.PI*Fields[fiH].DimensionalValue.SIValue));
						Fields[fiR].SetCalculatedValue(Fields[fiD].DimensionalValue.SIValue/2);
						Fields[fiEndArea].SetCalculatedValue(Math.PI*Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2));
						Fields[fiVolume].SetCalculatedValue(Fields[fiH].DimensionalValue.SIValue*Fields[fiEndArea].DimensionalValue.SIValue);
					}
				}
				else
				{
					// This branch is reached only when neither the radius group nor H is set, so
					// the pair is volume and lateral area. Volume/lateral area = R/2, so R =
					// 2*V/area. For V = 20*pi and area = 20*pi this gives R = 2.
					Fields[fiR].SetCalculatedValue(2*Fields[fiVolume].DimensionalValue.SIValue/Fields[fiCylArea].DimensionalValue.SIValue);
					Calculate_D_and_EndArea();
					Fields[fiH].SetCalculatedValue(Fields[fiCylArea].DimensionalValue.SIValue/(Math.PI*Fields[fiD].DimensionalValue.SIValue));
				}
			}
			lstData.Refresh();
		}

		/// <summary>
		/// Must follow any change to Fields[fiR], because the diameter and end area read it.
		/// </summary>
		private void Calculate_D_and_EndArea()
		{
			Fields[fiD].SetCalculatedValue(2 * Fields[fiR].DimensionalValue.SIValue);
			Fields[fiEndArea].SetCalculatedValue(Math.PI*Math.Pow(Fields[fiR].DimensionalValue.SIValue, 2));
		}
	}
}
