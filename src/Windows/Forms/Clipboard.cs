using System.Collections;

namespace FenveVo.Windows.Forms
{
	/// <summary>
	/// Clipboard for dimensional values.  The text goes to the system clipboard; the data object
	/// (which also holds the SerializableDimensionalValue) is kept within the program and is handed
	/// back as long as the system clipboard still holds its text.
	/// </summary>
	public class Clipboard
	{
		private static IDataObject dataObject;

		public static void SetClipboardText(string text)
		{
			System.Windows.Forms.Clipboard.SetText(text);
		}

		public static void SetDataObject(object data)
		{
			// An argument that is not an IDataObject throws InvalidCastException here, and the
			// kept object stays as it was.
			dataObject = (IDataObject)data;
		}

		public static IDataObject GetDataObject()
		{
			string text = System.Windows.Forms.Clipboard.ContainsText() ? System.Windows.Forms.Clipboard.GetText() : null;
			// The kept object is handed back only while the system clipboard holds exactly its
			// Text; after any other copy, a new object with just that text is returned, or with
			// nothing if there is none.
			if(dataObject != null && text != null && text == (string)dataObject.GetData(DataFormats.Text))
				return dataObject;

			DataObject data = new DataObject();
			if(text != null)
			{
				data.SetData(DataFormats.Text, text);
				data.SetData(DataFormats.UnicodeText, text);
			}
			return data;
		}
	}

	public class DataObject : IDataObject
	{
		private Hashtable data = new Hashtable();

		public object GetData(string format)
		{
			return data[format];
		}

		public bool GetDataPresent(string format)
		{
			return data.ContainsKey(format);
		}

		public void SetData(string format, object data)
		{
			this.data[format] = data;
		}
	}

	public class DataFormats
	{
		public static readonly string Text = "Text";
		public static readonly string UnicodeText = "UnicodeText";
	}
}
