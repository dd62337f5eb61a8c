using System;
using FenveVo.Enums;
using static FenveVo.Controls.References;

namespace FenveVo
{
	/// <summary>
	/// Complete element data
	/// </summary>
	public class Elements
	{
		private Elements()
		{
		}

		public const string FootnoteG = "Geological specimens are known in which the element has an isotopic composition outside the limits for normal material.  The difference between the atomic weight of the element in such specimens and that given here may exceed the stated uncertainty.";
		public const string FootnoteM = "Modified isotopic compositions may be found in commercially available material because it has been subjected to an undisclosed or inadvertent isotopic fractionation.  Substantial deviations in atomic weight of the element from that given here can occur.";
		public const string FootnoteR = "Range in isotopic composition of normal terrestrial material prevents a more precise value being given; the value given should be applicable to any normal material.";
		public const string FootnoteS = "Element has no stable nuclides. Value given is the mass number of the longest-lived isotope.";

		public static Element[] Items =
			new Element[]{
			//fill remaining width with null elements
			new Elements.Element(
			"","",0,0f,0f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,0,0,"",0f,0f,0f),
			new Elements.Element(
			"","",0,0f,0f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,0,0,"",0f,0f,0f),
			new Elements.Element(
			"","",0,0f,0f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,0,0,"",0f,0f,0f),
			new Elements.Element(
			"","",0,0f,0f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,0,0,"",0f,0f,0f),
			new Elements.Element(
			"","",0,0f,0f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,0,0,"",0f,0f,0f),
			new Elements.Element(
			"","",0,0f,0f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,0,0,"",0f,0f,0f),
			new Elements.Element(
			"","",0,0f,0f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,0,0,"",0f,0f,0f),
			new Elements.Element(
			"","",0,0f,0f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,0,0,"",0f,0f,0f),
			new Elements.Element(
			"","",0,0f,0f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,0,0,"",0f,0f,0f),
			new Elements.Element(
			"","",0,0f,0f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,0,0,"",0f,0f,0f),
			new Elements.Element(
			"","",0,0f,0f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,0,0,"",0f,0f,0f),
			new Elements.Element(
			"","",0,0f,0f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,0,0,"",0f,0f,0f),
			new Elements.Element(
			"","",0,0f,0f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,0,0,"",0f,0f,0f),
			new Elements.Element(
			"","",0,0f,0f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,0,0,"",0f,0f,0f),
			new Elements.Element(
			"","",0,0f,0f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,0,0,"",0f,0f,0f)
		};


		#region Element

		public struct Element : IReferenceItem
		{
			// display functions
			public string Name;
			public string Symbol;

			// data
			public byte AtomicNumber;
			public double AtomicWeight;
			public float AtomicWeightUncertainty;
			public string AtomicWeightFootnotes;
			public ElementGroups ElementGroup;
			public ElementStates ElementState;
			public bool IsSynthetic;

			public byte Row;
			public byte Column;
			public string ElectronConfiguration;

			// scientific values
			public float BoilingPoint;
			public float MeltingPoint;
			public float Density;

			public Element(string name, string symbol, byte atomicNumber, double atomicWeight, 
				float atomicWeightUncertainty, string atomicWeightFootnotes, ElementGroups elementGroup,
				ElementStates elementState, bool isSynthetic, byte row, byte column, string electronConfiguration,
				float boilingPoint, float meltingPoint, float density)
			{
				this.Name = name;
				this.Symbol = symbol;
				this.AtomicNumber = atomicNumber;
				this.AtomicWeight = atomicWeight;
				this.AtomicWeightUncertainty = atomicWeightUncertainty;
				this.AtomicWeightFootnotes = atomicWeightFootnotes;
				this.ElementGroup = elementGroup;
				this.ElementState = elementState;
				this.IsSynthetic = isSynthetic;
				this.Row = row;
				this.Column = column;
				this.ElectronConfiguration = electronConfiguration;
				this.BoilingPoint = boilingPoint;
				this.MeltingPoint = meltingPoint;
				this.Density = density;
			}

			public string GetName()
			{
				return this.Name + "  [" + this.AtomicNumber + "  " + this.Symbol + "]";
			}

			public string GetValue()
			{
				if(!(this.AtomicWeight < 0))
					return this.AtomicWeight.ToString();
				else
					return "[" + -this.AtomicWeight + "]";
			}

			public string GetUnits()
			{
				return "gram/mol";
			}

			public ReferenceDetail[] GetReferenceDetails()
			{
				return null;
			}
		}
		#endregion
	}
}
