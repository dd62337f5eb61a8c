using System;
using System.Collections;

namespace FenveVo
{
	public class QuantityTypesCollection : IEnumerable
	{
		public QuantityType this[string key] { get { throw new NotImplementedException(); } }
		public QuantityType this[int index] { get { throw new NotImplementedException(); } }
		public IEnumerator GetEnumerator() { throw new NotImplementedException(); }
		public QuantityType CreateQuantityType(float[] dimensions) { throw new NotImplementedException(); }
		public void LoadUnitsData() { }
		public void LoadCurrencies() { }
		public void ResetDefaultCurrency(UnitDefinition unit) { }
	}
}
