namespace FenveVo.Forms
{
	public class DummyDefaultDecimalDisplayClass
	{
		public DummyDefaultDecimalDisplayClass() { }
	}
}
