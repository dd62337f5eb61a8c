using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace FenveVo
{
	/// <summary>
	/// keyed, ordered collection of quantity types, in load order (the built-in ones, then those created by unit math)
	/// </summary>
	public class QuantityTypesCollection : IEnumerable
	{
		private ArrayList list = new ArrayList();
		private Hashtable hashTable = new Hashtable();

		public QuantityType this[string key] { get { return (QuantityType)hashTable[key]; } }
		public QuantityType this[int index] { get { return (QuantityType)list[index]; } }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }

		private void Add(QuantityType qt)
		{
			list.Add(qt);
			hashTable.Add(qt.Name, qt);
		}

		/// <summary>
		/// Creates a user quantity type for dimensions that no quantity type has.  Its one unit is also listed under "Other".
		/// </summary>
		public QuantityType CreateQuantityType(float[] dimensions)
		{
			QuantityType qt = new QuantityType((float[])dimensions.Clone());
			Add(qt);
			this["Other"].UnitDefinitions.Add(qt.DefaultSIUnitDefinition, qt.DefaultSIUnitDefinition.Symbol);
			return qt;
		}

		/// <summary>
		/// Loads the built-in quantity types and units from the embedded Units.txt, then the currencies.
		/// A line "#Name TAB 10 dimensions" starts a quantity type; each line "symbol TAB factor to SI [TAB flags]" after it
		/// is one of its units, flags holding S for the default SI unit and E for the default English unit.
		/// </summary>
		public void LoadUnitsData()
		{
			StreamReader reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenveVo.Units.txt"));
			QuantityType qt = null;
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				if (line.Length == 0)
					continue;
				string[] parts = line.Split('\t');
				if (line[0] == '#')
				{
					float[] dimensions = new float[10];
					for (int d = 0; d < 10; d++)
						dimensions[d] = Convert.ToSingle(parts[d + 1], CultureInfo.InvariantCulture);
					qt = new QuantityType(parts[0].Substring(1), dimensions);
					Add(qt);
				}
				else
				{
					string flags = parts.Length > 2 ? parts[2] : "";
					qt.UnitDefinitions.CreateUnitDefinition(qt, parts[0], Convert.ToDouble(parts[1], CultureInfo.InvariantCulture),
						flags.IndexOf('S') >= 0, flags.IndexOf('E') >= 0);
				}
			}
			reader.Close();
			LoadCurrencies();
		}

		/// <summary>
		/// Builds the Currency units from the Rates file (units of each currency per unit of the rates' base currency),
		/// keeping the default currency as the unit of factor 1.  Without a Rates file only the default currency exists.
		/// </summary>
		public void LoadCurrencies()
		{
			QuantityType qt = this["Currency"];
			if (File.Exists(App.ApplicationSettingsPath + @"\Rates"))
			{
				DataTable rates = App.LoadExchangeRateList();
				foreach (DataRow row in rates.Rows)
				{
					if (row[2].ToString().Length == 0)
						continue;
					string symbol = App.FormatCurrencySymbolWithCode(row[1].ToString());
					double factor = 1 / Convert.ToDouble(row[2].ToString(), CultureInfo.InvariantCulture);
					if (qt.UnitDefinitions.Contains(symbol))
						qt.UnitDefinitions[symbol].Factor = factor;
					else
						qt.UnitDefinitions.CreateUnitDefinition(qt, symbol, factor);
				}
			}
			string defaultSymbol = App.FormatCurrencySymbolWithCode(App.Settings.DefaultCurrencyCode);
			if (!qt.UnitDefinitions.Contains(defaultSymbol))
				qt.UnitDefinitions.CreateUnitDefinition(qt, defaultSymbol, 1d);
			ResetDefaultCurrency(qt.UnitDefinitions[defaultSymbol]);
		}

		/// <summary>
		/// Makes the unit the default currency (SI and English) and rescales the currency factors to it.
		/// </summary>
		public void ResetDefaultCurrency(UnitDefinition unit)
		{
			double factor = unit.Factor;
			foreach (UnitDefinition ud in unit.QuantityType.UnitDefinitions)
				ud.Factor /= factor;
			unit.QuantityType.DefaultSIUnitDefinition = unit;
			unit.QuantityType.DefaultEnglishUnitDefinition = unit;
		}
	}
}
