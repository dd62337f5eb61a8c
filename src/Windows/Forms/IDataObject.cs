namespace FenveVo.Windows.Forms
{
	#region Enumerations
	/// <summary>
	/// Clipboard formats supported by IDataObject.
	/// </summary>
	internal enum ClipboardFormats
	{
		/// <summary>
		/// Text format.
		/// </summary>
		Text				= 1,
		/// <summary>
		/// Bitmap format.
		/// </summary>
		Bitmap				= 2,
		/// <summary>
		/// Format describing a symbolic link.
		/// </summary>
		SymbolicLink		= 4,
		/// <summary>
		/// Dif format.
		/// </summary>
		Dif					= 5,
		/// <summary>
		/// Tiff format.
		/// </summary>
		Tiff				= 6,
		/// <summary>
		/// OEM Text format.
		/// </summary>
		OemText				= 7,
		/// <summary>
		/// Device independent bitmap format.
		/// </summary>
		Dib					= 8,
		/// <summary>
		/// Palette format.
		/// </summary>
		Palette				= 9,
		/// <summary>
		/// Pen data format.
		/// </summary>
		PenData				= 10,
		/// <summary>
		/// Resource Interchange File Format (RIFF) data. Every member has an explicit number, and 3
		/// is never assigned, so the values are not a contiguous range. Give a new member its own
		/// explicit value rather than relying on implicit numbering, since an implicit value takes
		/// the previous member's value plus one and could collide with an existing member.
		/// </summary>
		Riff				= 11,
		/// <summary>
		/// Wave audio format.
		/// </summary>
		WaveAudio			= 12,
		/// <summary>
		/// Unicode text format.
		/// </summary>
		UnicodeText			= 13,
		/// <summary>
		/// A Dimensional Value class stored in the clipboard.
		/// </summary>
		SerializableDimensionalValue = 14
	}
	#endregion

	/// <summary>
	/// <para>Provides a data transfer mechanism for transferring data from one place to another. This mechanism includes drag-and-drop,
	/// as well as cut, copy, and paste operations.</para>
	/// <para>This interface is an alternative to the System.Runtime.InteropServices.ComTypes.IDataObject interface.</para>
	/// </summary>
	public interface IDataObject
	{
		/// <overload>
		/// <para>Gets data associated with a specified format in this data object.</para>
		/// <para>This method overloads the IDataObject.GetData() and Clipboard.GetData() methods.</para>
		/// </overload>
		/// <summary>
		/// <para>Gets data in a specified format from the data object using a string.</para>
		/// <para>This method overloads the Clipboard.GetData() method.</para>
		/// </summary>
		/// <param name="format">The format of data to retrieve.</param>
		/// <returns>The data associated with the specified data type.</returns>
		object GetData(string format);

		/// <summary>
		/// <para>Reports whether data associated with a specified data format is available.</para>
		/// <para>This method overloads the IDataObject.GetDataPresent() and Clipboard.GetDataPresent() methods.</para>
		/// </summary>
		/// <param name="format">The format to check for.</param>
		/// <returns>True if data in the specified format or a format that can be converted
		/// to the specified format is in this data object, false if it is not.</returns>
		bool GetDataPresent(string format);

		/// <summary>
		/// <para>Sets the specified data and its associated format into this data object using a specified format name.</para>
		/// <para>This method overloads the DataObject.SetData() method.</para>
		/// </summary>
		/// <param name="format">The data format name using one
		/// of the DataFormats format names.</param>
		/// <param name="data">The data to store in this data object.</param>
		void SetData(string format, object data);
	}
}
