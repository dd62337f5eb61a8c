namespace FenveVo.Windows.Forms
{
	public class Clipboard
	{
		public static void SetClipboardText(string text) { }
		public static void SetDataObject(object data) { }
		public static IDataObject GetDataObject() { return null; }
	}
	public class DataObject : IDataObject
	{
		public object GetData(string format) { return null; }
		public bool GetDataPresent(string format) { return false; }
		public void SetData(string format, object data) { }
	}
	public class DataFormats
	{
		public static readonly string Text = "Text";
		public static readonly string UnicodeText = "UnicodeText";
	}
}
