/*
 * Keeps a static table of chemical element records and turns each record into display text for a
 * reference list. Each Element holds a name, symbol, atomic number and weight, weight uncertainty
 * and footnote codes, group, state, a synthetic flag, row and column, electron configuration, and
 * melting point, boiling point and density. GetName, GetValue and GetUnits give the short text for
 * a record. GetReferenceDetails expands the record into labelled ReferenceDetail rows, matching
 * its footnote letters against the four footnote constants. Zero and negative numbers have
 * meaning: a negative atomic weight is shown in brackets, and a physical value of zero or less is
 * reported as unknown and cannot be recalled.
 */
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
		/// <summary>
		/// The private constructor stops callers from creating Elements. Everything is reached
		/// through its static members.
		/// </summary>
		private Elements()
		{
		}

		/// <summary>
		/// Footnote text for code letter 'g'. GetReferenceDetails adds it to the atomic weight
		/// notes when that letter appears in AtomicWeightFootnotes.
		/// </summary>
		public const string FootnoteG = "Geological specimens are known in which the element has an isotopic composition outside the limits for normal material.  The difference between the atomic weight of the element in such specimens and that given here may exceed the stated uncertainty.";
		/// <summary>
		/// Footnote text for code letter 'm', added to the atomic weight notes in the same way.
		/// </summary>
		public const string FootnoteM = "Modified isotopic compositions may be found in commercially available material because it has been subjected to an undisclosed or inadvertent isotopic fractionation.  Substantial deviations in atomic weight of the element from that given here can occur.";
		/// <summary>
		/// Footnote text for code letter 'r'.
		/// </summary>
		public const string FootnoteR = "Range in isotopic composition of normal terrestrial material prevents a more precise value being given; the value given should be applicable to any normal material.";
		/// <summary>
		/// Footnote text for code letter 's'. In the table, every record marked 's' stores its
		/// atomic weight as a negative number, and GetValue shows that number in brackets.
		/// </summary>
		public const string FootnoteS = "Element has no stable nuclides. Value given is the mass number of the longest-lived isotope.";

		/// <summary>
		/// After the leading blank entries, the records are sorted by name and not by atomic
		/// number. The array index therefore does not equal the atomic number: a lookup by number
		/// must search the AtomicNumber field, and code that walks the array must skip the blank
		/// entries, which have an empty Name, empty Symbol and zero values. The array is a public
		/// static field, so any caller can change or replace entries, and other readers will see
		/// the change.
		/// </summary>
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
			"","",0,0f,0f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,0,0,"",0f,0f,0f),
			new Elements.Element("Actinium","Ac",89,-227,0f,"s",ElementGroups.ActinideSeries, ElementStates.Solid,	false,6,2,"[Rn] 6d^1^ 7s^2^",3471f,1323f,10.07f),
			new Elements.Element("Aluminum","Al",13,26.9815384,0.0000003f,"",ElementGroups.OtherMetals, ElementStates.Solid,	false,2,12,"[Ne] 3s^2^ 3p^1^",2743f,933.47f,2.70f),
			new Elements.Element("Americium","Am",95,-243,0f,"s",ElementGroups.ActinideSeries, ElementStates.Solid,	true,8,8,"[Rn] 5f^7^ 7s^2^",2880f,1449f,13.67f),
			new Elements.Element("Antimony","Sb",51,121.760,0.001f,"g",ElementGroups.Other, ElementStates.Solid,	false,4,14,"[Kr] 4d^10^ 5s^2^ 5p^3^",1908f,903.78f,6.697f),
			new Elements.Element("Argon","Ar",18,39.95,0.16f,"",ElementGroups.NobleGases, ElementStates.Gas,	false,2,17,"[Ne] 3s^2^ 3p^6^",87.302f,83.81f,0.0017837f),
			new Elements.Element("Arsenic","As",33,74.921595,0.000006f,"",ElementGroups.Other, ElementStates.Solid,	false,3,14,"[Ar] 3d^10^ 4s^2^ 4p^3^",887f,1090f,5.727f),
			new Elements.Element("Astatine","At",85,-210,0f,"s",ElementGroups.Other, ElementStates.Solid,	false,5,16,"[Xe] 4f^14^ 5d^10^ 6s^2^ 6p^5^",610f,575f,0f),
			new Elements.Element("Barium","Ba",56,137.327,0.007f,"",ElementGroups.AlkalineEarthMetals, ElementStates.Solid,	false,5,1,"[Xe] 6s^2^",2118f,1000f,3.51f),
			new Elements.Element("Berkelium","Bk",97,-247,0f,"s",ElementGroups.ActinideSeries, ElementStates.Solid,	true,8,10,"[Rn] 5f^9^ 7s^2^",2900f,1259f,14.78f),
			new Elements.Element("Beryllium","Be",4,9.0121831,0.0000005f,"",ElementGroups.AlkalineEarthMetals, ElementStates.Solid,	false,1,1,"[He] 2s^2^",2742f,1560f,1.85f),
			new Elements.Element("Bismuth","Bi",83,208.98040,0.00001f,"",ElementGroups.OtherMetals, ElementStates.Solid,	false,5,14,"[Xe] 4f^14^ 5d^10^ 6s^2^ 6p^3^",1837f,544.7f,9.78f),
			new Elements.Element("Bohrium","Bh",107,-270,0f,"s",ElementGroups.TransitionMetals, ElementStates.Solid,	true,6,6,"[Rn] 5f^14^ 6d^5^ 7s^2^",0f,0f,0f),
			new Elements.Element("Boron","B",5,10.81,0.02f,"m",ElementGroups.Other, ElementStates.Solid,	false,1,12,"[He] 2s^2^ 2p^1^",4200f,2349f,2.34f),
			new Elements.Element("Bromine","Br",35,79.904,0.003f,"",ElementGroups.Nonmetals, ElementStates.Liquid,	false,3,16,"[Ar] 3d^10^ 4s^2^ 4p^5^",332.0f,265.8f,3.1028f),
			new Elements.Element("Cadmium","Cd",48,112.414,0.004f,"g",ElementGroups.TransitionMetals, ElementStates.Solid,	false,4,11,"[Kr] 4d^10^ 5s^2^",1040f,594.22f,8.65f),
			new Elements.Element("Calcium","Ca",20,40.078,0.004f,"g",ElementGroups.AlkalineEarthMetals, ElementStates.Solid,	false,3,1,"[Ar] 4s^2^",1757f,1115f,1.55f),
			new Elements.Element("Californium","Cf",98,-251,0f,"s",ElementGroups.ActinideSeries, ElementStates.Solid,	true,8,11,"[Rn] 5f^10^ 7s^2^",1743f,1173f,15.1f),
			new Elements.Element("Carbon","C",6,12.011,0.002f,"",ElementGroups.Nonmetals, ElementStates.Solid,	false,1,13,"[He] 2s^2^ 2p^2^",4098f,3823f,2.267f),
			new Elements.Element("Cerium","Ce",58,140.116,0.001f,"g",ElementGroups.LanthanideSeries, ElementStates.Solid,	false,7,3,"[Xe] 4f^1^ 5d^1^ 6s^2^",3716f,1068f,6.770f),
			new Elements.Element("Cesium","Cs",55,132.90545196,0.00000006f,"",ElementGroups.AlkaliMetals, ElementStates.Solid,	false,5,0,"[Xe] 6s^1^",944f,301.7f,1.93f),
			new Elements.Element("Chlorine","Cl",17,35.45,0.01f,"m",ElementGroups.Nonmetals, ElementStates.Gas,	false,2,16,"[Ne] 3s^2^ 3p^5^",239.11f,171.6f,0.003214f),
			new Elements.Element("Chromium","Cr",24,51.9961,0.0006f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,3,5,"[Ar] 3d^5^ 4s^1^",2944f,2180f,7.15f),
			new Elements.Element("Cobalt","Co",27,58.933194,0.000003f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,3,8,"[Ar] 3d^7^ 4s^2^",3200f,1768f,8.90f),
			new Elements.Element("Copernicium","Cn",112,-285,0f,"s",ElementGroups.TransitionMetals, ElementStates.Solid,	true,6,11,"[Rn] 5f^14^ 6d^10^ 7s^2^",0f,0f,0f),
			new Elements.Element("Copper","Cu",29,63.546,0.003f,"r",ElementGroups.TransitionMetals, ElementStates.Solid,	false,3,10,"[Ar] 3d^10^ 4s^1^",2835f,1357.77f,8.96f),
			new Elements.Element("Curium","Cm",96,-247,0f,"s",ElementGroups.ActinideSeries, ElementStates.Solid,	true,8,9,"[Rn] 5f^7^ 6d^1^ 7s^2^",3383f,1613f,13.51f),
			new Elements.Element("Darmstadtium","Ds",110,-281,0f,"s",ElementGroups.TransitionMetals, ElementStates.Solid,	true,6,9,"[Rn] 5f^14^ 6d^8^ 7s^2^",0f,0f,0f),
			new Elements.Element("Dubnium","Db",105,-268,0f,"s",ElementGroups.TransitionMetals, ElementStates.Solid,	true,6,4,"[Rn] 5f^14^ 6d^3^ 7s^2^",0f,0f,0f),
			new Elements.Element("Dysprosium","Dy",66,162.500,0.001f,"g",ElementGroups.LanthanideSeries, ElementStates.Solid,	false,7,11,"[Xe] 4f^10^ 6s^2^",2840f,1680f,8.540f),
			new Elements.Element("Einsteinium","Es",99,-252,0f,"s",ElementGroups.ActinideSeries, ElementStates.Solid,	true,8,12,"[Rn] 5f^11^ 7s^2^",1269f,1133f,8.84f),
			new Elements.Element("Erbium","Er",68,167.259,0.003f,"g",ElementGroups.LanthanideSeries, ElementStates.Solid,	false,7,13,"[Xe] 4f^12^ 6s^2^",3141f,1802f,9.066f),
			new Elements.Element("Europium","Eu",63,151.964,0.001f,"g",ElementGroups.LanthanideSeries, ElementStates.Solid,	false,7,8,"[Xe] 4f^7^ 6s^2^",1802f,1099f,5.264f),
			new Elements.Element("Fermium","Fm",100,-257,0f,"s",ElementGroups.ActinideSeries, ElementStates.Solid,	true,8,13,"[Rn] 5f^12^ 7s^2^",0f,1800f,0f),
			new Elements.Element("Flerovium","Fl",114,-289,0f,"s",ElementGroups.OtherMetals, ElementStates.Solid,	true,6,13,"[Rn] 5f^14^ 6d^10^ 7s^2^ 7p^2^",0f,0f,0f),
			new Elements.Element("Fluorine","F",9,18.998403162,0.000000005f,"",ElementGroups.Nonmetals, ElementStates.Gas,	false,1,16,"[He] 2s^2^ 2p^5^",85.03f,53.48f,0.001696f),
			new Elements.Element("Francium","Fr",87,-223,0f,"s",ElementGroups.AlkaliMetals, ElementStates.Solid,	false,6,0,"[Rn] 7s^1^",950f,300f,0f),
			new Elements.Element("Gadolinium","Gd",64,157.25,0.03f,"g",ElementGroups.LanthanideSeries, ElementStates.Solid,	false,7,9,"[Xe] 4f^7^ 5d^1^ 6s^2^",3546f,1585f,7.90f),
			new Elements.Element("Gallium","Ga",31,69.723,0.001f,"",ElementGroups.OtherMetals, ElementStates.Solid,	false,3,12,"[Ar] 3d^10^ 4s^2^ 4p^1^",2673f,302.9146f,5.91f),
			new Elements.Element("Germanium","Ge",32,72.630,0.008f,"",ElementGroups.Other, ElementStates.Solid,	false,3,13,"[Ar] 3d^10^ 4s^2^ 4p^2^",3106f,1211.40f,5.323f),
			new Elements.Element("Gold","Au",79,196.966570,0.000004f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,5,10,"[Xe] 4f^14^ 5d^10^ 6s^1^",3243f,1337.33f,19.3f),
			new Elements.Element("Hafnium","Hf",72,178.486,0.006f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,5,3,"[Xe] 4f^14^ 5d^2^ 6s^2^",4876f,2506f,13.31f),
			new Elements.Element("Hassium","Hs",108,-269,0f,"s",ElementGroups.TransitionMetals, ElementStates.Solid,	true,6,7,"[Rn] 5f^14^ 6d^6^ 7s^2^",0f,0f,0f),
			new Elements.Element("Helium","He",2,4.002602,0.000002f,"gr",ElementGroups.NobleGases, ElementStates.Gas,	false,0,17,"1s^2^",4.222f,0f,0.0001785f),
			new Elements.Element("Holmium","Ho",67,164.930329,0.000005f,"",ElementGroups.LanthanideSeries, ElementStates.Solid,	false,7,12,"[Xe] 4f^11^ 6s^2^",2873f,1734f,8.79f),
			new Elements.Element("Hydrogen","H",1,1.008,0.0002f,"m",ElementGroups.Nonmetals, ElementStates.Gas,	false,0,0,"1s^1^",20.271f,13.99f,0.00008988f),
			new Elements.Element("Indium","In",49,114.818,0.001f,"",ElementGroups.OtherMetals, ElementStates.Solid,	false,4,12,"[Kr] 4d^10^ 5s^2^ 5p^1^",2345f,429.75f,7.31f),
			new Elements.Element("Iodine","I",53,126.90447,0.00003f,"",ElementGroups.Nonmetals, ElementStates.Solid,	false,4,16,"[Kr] 4d^10^ 5s^2^ 5p^5^",457.4f,386.85f,4.933f),
			new Elements.Element("Iridium","Ir",77,192.217,0.002f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,5,8,"[Xe] 4f^14^ 5d^7^ 6s^2^",4403f,2719f,22.56f),
			new Elements.Element("Iron","Fe",26,55.845,0.002f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,3,7,"[Ar] 3d^6^ 4s^2^",3134f,1811f,7.874f),
			new Elements.Element("Krypton","Kr",36,83.798,0.002f,"gm",ElementGroups.NobleGases, ElementStates.Gas,	false,3,17,"[Ar] 3d^10^ 4s^2^ 4p^6^",119.93f,115.78f,0.003749f),
			new Elements.Element("Lanthanum","La",57,138.90547,0.00007f,"g",ElementGroups.LanthanideSeries, ElementStates.Solid,	false,5,2,"[Xe] 5d^1^ 6s^2^",3737f,1193f,6.162f),
			new Elements.Element("Lawrencium","Lr",103,-266,0f,"s",ElementGroups.ActinideSeries, ElementStates.Solid,	true,8,16,"[Rn] 5f^14^ 7s^2^ 7p^1^",0f,1900f,0f),
			new Elements.Element("Lead","Pb",82,207.2,1.1f,"",ElementGroups.OtherMetals, ElementStates.Solid,	false,5,13,"[Xe] 4f^14^ 5d^10^ 6s^2^ 6p^2^",2022f,600.61f,11.34f),
			new Elements.Element("Lithium","Li",3,6.94,0.06f,"m",ElementGroups.AlkaliMetals, ElementStates.Solid,	false,1,0,"[He] 2s^1^",1603f,453.65f,0.534f),
			new Elements.Element("Livermorium","Lv",116,-293,0f,"s",ElementGroups.OtherMetals, ElementStates.Solid,	true,6,15,"[Rn] 5f^14^ 6d^10^ 7s^2^ 7p^4^",0f,0f,0f),
			new Elements.Element("Lutetium","Lu",71,174.9668,0.0001f,"g",ElementGroups.LanthanideSeries, ElementStates.Solid,	false,7,16,"[Xe] 4f^14^ 5d^1^ 6s^2^",3675f,1925f,9.841f),
			new Elements.Element("Magnesium","Mg",12,24.305,0.002f,"",ElementGroups.AlkalineEarthMetals, ElementStates.Solid,	false,2,1,"[Ne] 3s^2^",1363f,923f,1.738f),
			new Elements.Element("Manganese","Mn",25,54.938043,0.000002f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,3,6,"[Ar] 3d^5^ 4s^2^",2334f,1519f,7.21f),
			new Elements.Element("Meitnerium","Mt",109,-278,0f,"s",ElementGroups.TransitionMetals, ElementStates.Solid,	true,6,8,"[Rn] 5f^14^ 6d^7^ 7s^2^",0f,0f,0f),
			new Elements.Element("Mendelevium","Md",101,-258,0f,"s",ElementGroups.ActinideSeries, ElementStates.Solid,	true,8,14,"[Rn] 5f^13^ 7s^2^",0f,1100f,0f),
			new Elements.Element("Mercury","Hg",80,200.592,0.003f,"",ElementGroups.TransitionMetals, ElementStates.Liquid,	false,5,11,"[Xe] 4f^14^ 5d^10^ 6s^2^",629.88f,234.321f,13.534f),
			new Elements.Element("Molybdenum","Mo",42,95.95,0.01f,"g",ElementGroups.TransitionMetals, ElementStates.Solid,	false,4,5,"[Kr] 4d^5^ 5s^1^",4912f,2896f,10.28f),
			new Elements.Element("Moscovium","Mc",115,-290,0f,"s",ElementGroups.OtherMetals, ElementStates.Solid,	true,6,14,"[Rn] 5f^14^ 6d^10^ 7s^2^ 7p^3^",0f,0f,0f),
			new Elements.Element("Neodymium","Nd",60,144.242,0.003f,"g",ElementGroups.LanthanideSeries, ElementStates.Solid,	false,7,5,"[Xe] 4f^4^ 6s^2^",3347f,1297f,7.01f),
			new Elements.Element("Neon","Ne",10,20.1797,0.0006f,"gm",ElementGroups.NobleGases, ElementStates.Gas,	false,1,17,"[He] 2s^2^ 2p^6^",27.104f,24.56f,0.0009002f),
			new Elements.Element("Neptunium","Np",93,-237,0f,"s",ElementGroups.ActinideSeries, ElementStates.Solid,	true,8,6,"[Rn] 5f^4^ 6d^1^ 7s^2^",4447f,912f,20.45f),
			new Elements.Element("Nickel","Ni",28,58.6934,0.0004f,"r",ElementGroups.TransitionMetals, ElementStates.Solid,	false,3,9,"[Ar] 3d^8^ 4s^2^",3003f,1728f,8.908f),
			new Elements.Element("Nihonium","Nh",113,-286,0f,"s",ElementGroups.OtherMetals, ElementStates.Solid,	true,6,12,"[Rn] 5f^14^ 6d^10^ 7s^2^ 7p^1^",0f,0f,0f),
			new Elements.Element("Niobium","Nb",41,92.90637,0.00001f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,4,4,"[Kr] 4d^4^ 5s^1^",5017f,2750f,8.57f),
			new Elements.Element("Nitrogen","N",7,14.007,0.001f,"",ElementGroups.Nonmetals, ElementStates.Gas,	false,1,14,"[He] 2s^2^ 2p^3^",77.355f,63.15f,0.0012506f),
			new Elements.Element("Nobelium","No",102,-259,0f,"s",ElementGroups.ActinideSeries, ElementStates.Solid,	true,8,15,"[Rn] 5f^14^ 7s^2^",0f,1100f,0f),
			new Elements.Element("Oganesson","Og",118,-294,0f,"s",ElementGroups.NobleGases, ElementStates.Gas,	true,6,17,"[Rn] 5f^14^ 6d^10^ 7s^2^ 7p^6^",0f,0f,0f),
			new Elements.Element("Osmium","Os",76,190.23,0.03f,"g",ElementGroups.TransitionMetals, ElementStates.Solid,	false,5,7,"[Xe] 4f^14^ 5d^6^ 6s^2^",5285f,3306f,22.59f),
			new Elements.Element("Oxygen","O",8,15.999,0.001f,"",ElementGroups.Nonmetals, ElementStates.Gas,	false,1,15,"[He] 2s^2^ 2p^4^",90.188f,54.36f,0.001429f),
			new Elements.Element("Palladium","Pd",46,106.42,0.01f,"g",ElementGroups.TransitionMetals, ElementStates.Solid,	false,4,9,"[Kr] 4d^10^",3236f,1828.05f,12.023f),
			new Elements.Element("Phosphorus","P",15,30.973761998,0.000000005f,"",ElementGroups.Nonmetals, ElementStates.Solid,	false,2,14,"[Ne] 3s^2^ 3p^3^",553.7f,317.3f,1.823f),
			new Elements.Element("Platinum","Pt",78,195.084,0.009f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,5,9,"[Xe] 4f^14^ 5d^9^ 6s^1^",4098f,2041.4f,21.45f),
			new Elements.Element("Plutonium","Pu",94,-244,0f,"s",ElementGroups.ActinideSeries, ElementStates.Solid,	true,8,7,"[Rn] 5f^6^ 7s^2^",3505f,912.5f,19.816f),
			new Elements.Element("Polonium","Po",84,-209,0f,"s",ElementGroups.Other, ElementStates.Solid,	false,5,15,"[Xe] 4f^14^ 5d^10^ 6s^2^ 6p^4^",1235f,527f,9.196f),
			new Elements.Element("Potassium","K",19,39.0983,0.0001f,"",ElementGroups.AlkaliMetals, ElementStates.Solid,	false,3,0,"[Ar] 4s^1^",1032f,336.7f,0.862f),
			new Elements.Element("Praseodymium","Pr",59,140.90766,0.00001f,"",ElementGroups.LanthanideSeries, ElementStates.Solid,	false,7,4,"[Xe] 4f^3^ 6s^2^",3403f,1208f,6.77f),
			new Elements.Element("Promethium","Pm",61,-145,0f,"s",ElementGroups.LanthanideSeries, ElementStates.Solid,	true,7,6,"[Xe] 4f^5^ 6s^2^",3273f,1315f,7.26f),
			new Elements.Element("Protactinium","Pa",91,231.03588,0.00001f,"",ElementGroups.ActinideSeries, ElementStates.Solid,	false,8,4,"[Rn] 5f^2^ 6d^1^ 7s^2^",4300f,1841f,15.37f),
			new Elements.Element("Radium","Ra",88,-226,0f,"s",ElementGroups.AlkalineEarthMetals, ElementStates.Solid,	false,6,1,"[Rn] 7s^2^",2010f,973f,5.5f),
			new Elements.Element("Radon","Rn",86,-222,0f,"s",ElementGroups.NobleGases, ElementStates.Gas,	false,5,17,"[Xe] 4f^14^ 5d^10^ 6s^2^ 6p^6^",211.5f,202f,0.00973f),
			new Elements.Element("Rhenium","Re",75,186.207,0.001f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,5,6,"[Xe] 4f^14^ 5d^5^ 6s^2^",5869f,3459f,21.02f),
			new Elements.Element("Rhodium","Rh",45,102.90549,0.00002f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,4,8,"[Kr] 4d^8^ 5s^1^",3968f,2237f,12.41f),
			new Elements.Element("Roentgenium","Rg",111,-282,0f,"s",ElementGroups.TransitionMetals, ElementStates.Solid,	true,6,10,"[Rn] 5f^14^ 6d^9^ 7s^2^",0f,0f,0f),
			new Elements.Element("Rubidium","Rb",37,85.4678,0.0003f,"g",ElementGroups.AlkaliMetals, ElementStates.Solid,	false,4,0,"[Kr] 5s^1^",961f,312.45f,1.532f),
			new Elements.Element("Ruthenium","Ru",44,101.07,0.02f,"g",ElementGroups.TransitionMetals, ElementStates.Solid,	false,4,7,"[Kr] 4d^7^ 5s^1^",4423f,2607f,12.45f),
			new Elements.Element("Rutherfordium","Rf",104,-267,0f,"s",ElementGroups.TransitionMetals, ElementStates.Solid,	true,6,3,"[Rn] 5f^14^ 6d^2^ 7s^2^",0f,0f,0f),
			new Elements.Element("Samarium","Sm",62,150.36,0.02f,"g",ElementGroups.LanthanideSeries, ElementStates.Solid,	false,7,7,"[Xe] 4f^6^ 6s^2^",2173f,1345f,7.52f),
			new Elements.Element("Scandium","Sc",21,44.955907,0.000004f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,3,2,"[Ar] 3d^1^ 4s^2^",3109f,1814f,2.985f),
			new Elements.Element("Seaborgium","Sg",106,-269,0f,"s",ElementGroups.TransitionMetals, ElementStates.Solid,	true,6,5,"[Rn] 5f^14^ 6d^4^ 7s^2^",0f,0f,0f),
			new Elements.Element("Selenium","Se",34,78.971,0.008f,"r",ElementGroups.Nonmetals, ElementStates.Solid,	false,3,15,"[Ar] 3d^10^ 4s^2^ 4p^4^",958f,494f,4.81f),
			new Elements.Element("Silicon","Si",14,28.085,0.001f,"",ElementGroups.Other, ElementStates.Solid,	false,2,13,"[Ne] 3s^2^ 3p^2^",3538f,1687f,2.329f),
			new Elements.Element("Silver","Ag",47,107.8682,0.0002f,"g",ElementGroups.TransitionMetals, ElementStates.Solid,	false,4,10,"[Kr] 4d^10^ 5s^1^",2435f,1234.93f,10.49f),
			new Elements.Element("Sodium","Na",11,22.98976928,0.00000002f,"",ElementGroups.AlkaliMetals, ElementStates.Solid,	false,2,0,"[Ne] 3s^1^",1156.09f,370.944f,0.968f),
			new Elements.Element("Strontium","Sr",38,87.62,0.01f,"gr",ElementGroups.AlkalineEarthMetals, ElementStates.Solid,	false,4,1,"[Kr] 5s^2^",1650f,1050f,2.64f),
			new Elements.Element("Sulfur","S",16,32.06,0.02f,"",ElementGroups.Nonmetals, ElementStates.Solid,	false,2,15,"[Ne] 3s^2^ 3p^4^",717.8f,388.36f,2.07f),
			new Elements.Element("Tantalum","Ta",73,180.94788,0.00002f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,5,4,"[Xe] 4f^14^ 5d^3^ 6s^2^",5731f,3290f,16.69f),
			new Elements.Element("Technetium","Tc",43,-98,0f,"s",ElementGroups.TransitionMetals, ElementStates.Solid,	true,4,6,"[Kr] 4d^5^ 5s^2^",4538f,2430f,11f),
			new Elements.Element("Tellurium","Te",52,127.60,0.03f,"g",ElementGroups.Other, ElementStates.Solid,	false,4,15,"[Kr] 4d^10^ 5s^2^ 5p^4^",1261f,722.66f,6.24f),
			new Elements.Element("Tennessine","Ts",117,-294,0f,"s",ElementGroups.Other, ElementStates.Solid,	true,6,16,"[Rn] 5f^14^ 6d^10^ 7s^2^ 7p^5^",0f,0f,0f),
			new Elements.Element("Terbium","Tb",65,158.925354,0.000008f,"",ElementGroups.LanthanideSeries, ElementStates.Solid,	false,7,10,"[Xe] 4f^9^ 6s^2^",3396f,1629f,8.23f),
			new Elements.Element("Thallium","Tl",81,204.38,0.01f,"",ElementGroups.OtherMetals, ElementStates.Solid,	false,5,12,"[Xe] 4f^14^ 5d^10^ 6s^2^ 6p^1^",1746f,577f,11.85f),
			new Elements.Element("Thorium","Th",90,232.0377,0.0004f,"g",ElementGroups.ActinideSeries, ElementStates.Solid,	false,8,3,"[Rn] 6d^2^ 7s^2^",5061f,2023f,11.7f),
			new Elements.Element("Thulium","Tm",69,168.934219,0.000005f,"",ElementGroups.LanthanideSeries, ElementStates.Solid,	false,7,14,"[Xe] 4f^13^ 6s^2^",2223f,1818f,9.32f),
			new Elements.Element("Tin","Sn",50,118.710,0.007f,"g",ElementGroups.OtherMetals, ElementStates.Solid,	false,4,13,"[Kr] 4d^10^ 5s^2^ 5p^2^",2875f,505.08f,7.287f),
			new Elements.Element("Titanium","Ti",22,47.867,0.001f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,3,3,"[Ar] 3d^2^ 4s^2^",3560f,1941f,4.506f),
			new Elements.Element("Tungsten","W",74,183.84,0.01f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,5,5,"[Xe] 4f^14^ 5d^4^ 6s^2^",5828f,3695f,19.25f),
			new Elements.Element("Uranium","U",92,238.02891,0.00003f,"gm",ElementGroups.ActinideSeries, ElementStates.Solid,	false,8,5,"[Rn] 5f^3^ 6d^1^ 7s^2^",4404f,1405.3f,19.1f),
			new Elements.Element("Vanadium","V",23,50.9415,0.0001f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,3,4,"[Ar] 3d^3^ 4s^2^",3680f,2183f,6.0f),
			new Elements.Element("Xenon","Xe",54,131.293,0.006f,"gm",ElementGroups.NobleGases, ElementStates.Gas,	false,4,17,"[Kr] 4d^10^ 5s^2^ 5p^6^",165.051f,161.4f,0.005894f),
			new Elements.Element("Ytterbium","Yb",70,173.045,0.010f,"g",ElementGroups.LanthanideSeries, ElementStates.Solid,	false,7,15,"[Xe] 4f^14^ 6s^2^",1469f,1097f,6.90f),
			new Elements.Element("Yttrium","Y",39,88.905838,0.000002f,"",ElementGroups.TransitionMetals, ElementStates.Solid,	false,4,2,"[Kr] 4d^1^ 5s^2^",3203f,1799f,4.472f),
			new Elements.Element("Zinc","Zn",30,65.38,0.02f,"r",ElementGroups.TransitionMetals, ElementStates.Solid,	false,3,11,"[Ar] 3d^10^ 4s^2^",1180f,692.68f,7.14f),
			new Elements.Element("Zirconium","Zr",40,91.222,0.003f,"g",ElementGroups.TransitionMetals, ElementStates.Solid,	false,4,3,"[Kr] 4d^2^ 5s^2^",4650f,2128f,6.52f)
		};


		#region Element

		/// <summary>
		/// One element record, kept as a struct. Reading an entry from Items into a local variable
		/// copies it, so changes to that copy do not reach the table. Missing data is stored as
		/// zero.
		/// </summary>
		public struct Element : IReferenceItem
		{
			// display functions
			public string Name;
			/// <summary>
			/// Short symbol, shown in GetName and in the Symbol detail row. It is empty in blank
			/// entries.
			/// </summary>
			public string Symbol;

			// data
			public byte AtomicNumber;
			/// <summary>
			/// A positive value is the standard atomic weight in gram/mol. A negative value, such
			/// as -227 for Actinium, marks a whole number that GetValue shows as "[227]".
			/// </summary>
			public double AtomicWeight;
			/// <summary>
			/// Uncertainty of the atomic weight in the same unit. Zero means none is given: the
			/// Uncertainty row then reads "None given" and cannot be recalled.
			/// </summary>
			public float AtomicWeightUncertainty;
			/// <summary>
			/// Zero or more code letters, such as "gm" for Krypton. Only 'g', 'm', 'r' and 's' have
			/// footnote text. Any other letter is ignored when notes are built.
			/// </summary>
			public string AtomicWeightFootnotes;
			/// <summary>
			/// Passed to Names.GetName to make the text of the Group row.
			/// </summary>
			public ElementGroups ElementGroup;
			/// <summary>
			/// Passed to Names.GetName to make the text of the State row.
			/// </summary>
			public ElementStates ElementState;
			/// <summary>
			/// Shown as "Yes" or "No" in the Synthetic row.
			/// </summary>
			public bool IsSynthetic;

			/// <summary>
			/// Row and column are stored for each record. Blank entries set both to zero. The
			/// methods of this struct do not read them.
			/// </summary>
			public byte Row;
			public byte Column;
			/// <summary>
			/// Uses caret pairs around raised text, such as "[Ne] 3s^2^ 3p^1^". This is the same
			/// markup that DrawValue sends to DrawText for layout.
			/// </summary>
			public string ElectronConfiguration;

			// scientific values
			public float BoilingPoint;
			/// <summary>
			/// Melting point in kelvin. Zero or less means unknown: Helium stores 0 and its row
			/// reads "Unknown".
			/// </summary>
			public float MeltingPoint;
			/// <summary>
			/// Density in g/cm^3^. Zero or less means unknown, as with Astatine and the heavy
			/// synthetic elements.
			/// </summary>
			public float Density;

			/// <summary>
			/// The arguments are in the same order as the columns of the Items table, and each
			/// value is stored without change. Integer literals in the table, such as 89, fit the
			/// byte parameters as constants.
			/// </summary>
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
				// Example: Iron gives "Iron  [26  Fe]", with two spaces at each gap. A blank entry
				// gives "  [0  ]".
				return this.Name + "  [" + this.AtomicNumber + "  " + this.Symbol + "]";
			}

			public string GetValue()
			{
				// Written as "not less than zero", so zero and NaN also take the first branch, and
				// a blank entry returns "0". The text uses double.ToString, so the current culture
				// sets the decimal mark. Americium's -243 returns "[243]".
				if(!(this.AtomicWeight < 0))
					return this.AtomicWeight.ToString();
				else
					return "[" + -this.AtomicWeight + "]";
			}

			public string GetUnits()
			{
				// Every element gives the same unit. The Weight and Uncertainty rows reuse it.
				return "gram/mol";
			}

			/// <summary>
			/// Builds the detail rows in a fixed order: name, symbol, number, weight, uncertainty,
			/// group, state, synthetic flag, configuration, melting point, boiling point and
			/// density. Each row's key is the element name plus a suffix. Name, symbol, group,
			/// state, synthetic flag and configuration can never be recalled. Number and weight
			/// always can, and the other numeric rows can only when their value is greater than
			/// zero.
			/// </summary>
			public ReferenceDetail[] GetReferenceDetails()
			{
				// The footnotes of the atomic weight
				string notes = "";
				// Letters are read in stored order, so "gm" gives "(g) …" first, then two spaces,
				// then "(m) …". An empty code string leaves notes empty.
				foreach(char c in this.AtomicWeightFootnotes)
				{
					string note = "";
					switch(c)
					{
						case 'g': note = FootnoteG; break;
						case 'm': note = FootnoteM; break;
						case 'r': note = FootnoteR; break;
						case 's': note = FootnoteS; break;
					}
					// The two-space separator goes only between notes, never before the first one.
					if(note.Length > 0)
						notes += (notes.Length > 0 ? "  " : "") + "(" + c + ") " + note;
				}

				// The bracketed form for negative weights is used both in the displayed text and
				// as the recall value.
				string weight = GetValue();
				// These strings, produced in the current culture, are both put in the displayed
				// text and stored as the recall value, so the same formatting appears in both
				// places.
				string uncertainty = this.AtomicWeightUncertainty.ToString();
				string melting = this.MeltingPoint.ToString();
				string boiling = this.BoilingPoint.ToString();
				string density = this.Density.ToString();

				// Each property with its value and unit; the ones with a value can be recalled
				return new ReferenceDetail[]
				{
					new ReferenceDetail(this.Name, "Name:", this.Name, false, "", "", this, ""),
					new ReferenceDetail(this.Name + " symbol", "Symbol:", this.Symbol, false, "", "", this, ""),
					new ReferenceDetail(this.Name + " atomic number", "Number:", this.AtomicNumber.ToString(), true, this.AtomicNumber.ToString(), "DEC", this, ""),
					new ReferenceDetail(this.Name + " atomic weight", "Weight:", weight + " " + GetUnits(), true, weight, GetUnits(), this, notes),
					new ReferenceDetail(this.Name + " weight uncertainty", "Uncertainty:", this.AtomicWeightUncertainty > 0 ? Constants.FormatValue(uncertainty, GetUnits()) : "None given", this.AtomicWeightUncertainty > 0, uncertainty, GetUnits(), this, ""),
					new ReferenceDetail(this.Name + " group", "Group:", Names.GetName(this.ElementGroup), false, "", "", this, ""),
					new ReferenceDetail(this.Name + " state", "State:", Names.GetName(this.ElementState), false, "", "", this, ""),
					new ReferenceDetail(this.Name + " synthetic", "Synthetic:", this.IsSynthetic ? "Yes" : "No", false, "", "", this, ""),
					new ReferenceDetail(this.Name + " configuration", "Configuration:", this.ElectronConfiguration, false, "", "", this, ""),
					new ReferenceDetail(this.Name + " melting point", "Melting point:", this.MeltingPoint > 0 ? melting + " K" : "Unknown", this.MeltingPoint > 0, melting, "K", this, ""),
					new ReferenceDetail(this.Name + " boiling point", "Boiling point:", this.BoilingPoint > 0 ? boiling + " K" : "Unknown", this.BoilingPoint > 0, boiling, "K", this, ""),
					new ReferenceDetail(this.Name + " density", "Density:", this.Density > 0 ? Constants.FormatValue(density, "g/cm^3^") : "Unknown", this.Density > 0, density, "g/cm^3^", this, "")
				};
			}
		}
		#endregion
	}
}
