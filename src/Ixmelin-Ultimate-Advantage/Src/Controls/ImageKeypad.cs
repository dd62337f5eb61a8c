using System;
using System.Windows.Forms;
using FenveVo;
using FenveVo.Enums;

namespace FenveVo.Controls
{
	/// <summary>
	/// Encapsulates a single keypad button by associating the button's bitmap
	/// region coordinates with its CalcFunctionID. All KeypadButton
	/// structs in the ImageKeypad's keypadColumn struct array combine to define
	/// its behavior.
	/// </summary>
	public struct KeypadButton
	{
		/// <summary>
		/// Top corner of button within image.
		/// </summary>
		public int top;
		/// <summary>
		/// Bottom corner of button within image.
		/// </summary>
		public int bottom;
		/// <summary>
		/// Identifies CALC function executed when this button is pressed.
		/// </summary>
		public KeyCommands keyID;

		/// <summary>
		/// Assigns values to this KeypadButton struct's variables.
		/// </summary>
		/// <param name="t"></param>
		/// <param name="b"></param>
		/// <param name="k"></param>
		public void InitButton( int t, int b, KeyCommands k)
		{
			top = t;
			bottom = b;
			keyID = k;
		}
	}


	/// <summary>
	/// Combines multiple KeypadButton structs along with an integer
	/// defining the column's horizontal extent, whole region.
	/// The ImageKeypad's keypadColumn struct array combines to define
	/// its behavior.
	/// </summary>
	public struct KeypadColumn
	{
		/// <summary>
		/// Left edge of column.
		/// </summary>
		public int left;
		/// <summary>
		/// Right edge of column.
		/// </summary>
		public int right;
		/// <summary>
		/// Array of buttons in this column.
		/// </summary>
		public KeypadButton[] Buttons;

		/// <summary>
		/// Assigns values to this KeypadColumn struct's variables.
		/// </summary>
		/// <param name="l"></param>
		/// <param name="r"></param>
		/// <param name="buttonCount"></param>
		public void InitColumn( int l, int r, int buttonCount)
		{
			left = l;
			right = r;
			Buttons = new KeypadButton[buttonCount];
		}

	}

	/// <summary>
	/// Arguments for the ImageKeypadEventHandler delegate.
	/// </summary>
	public class ImageKeypadEventArgs : EventArgs
	{
		private KeyCommands keyCommand;
		/// <summary>
		/// Top coordinate of the button that has been pressed.
		/// </summary>
		public int Top;
		/// <summary>
		/// Left coordinate of the button that has been pressed.
		/// </summary>
		public int Left;

		/// <summary>
		/// Intializes a new instance of the ImageKeypadEventArgs class.
		/// </summary>
		/// <param name="kc"></param>
		public ImageKeypadEventArgs( KeyCommands kc, int x, int y): base() 
		{
			keyCommand = kc;
			Top = y;
			Left = x;
		}
		/// <summary>
		/// Get or sets the ID of the key pressed.
		/// </summary>
		public KeyCommands KeyCommand
		{
			get{return keyCommand;}
			set{keyCommand = value;}
		}
	}
}
