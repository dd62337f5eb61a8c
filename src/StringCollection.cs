using System;
using System.Collections;

namespace FenveVo
{
	/// <summary>
	/// Defines a collection object (inherites from the base .NET Collection object).  The base Collection object was decorated with
	/// methods since it is very difficult/impossible to build procedures on the base class.
	/// </summary>
	public class StringCollection : CollectionBase 
	{
		/// <summary>
		/// Gets or sets the value of the string at the given index.
		/// </summary>
		public string this[int index] 
		{
			get { return (string)(List[index]); }
			set { List[index] = value; }
		}
		/// <summary>
		/// Adds a string to the collection while returning the integer pointer of its position in the collection.
		/// </summary>
		public int Add(string value) 
		{
			// Returns the index of the new entry, which equals Count before the call.
			return( List.Add( value ) );
		}
		/// <summary>
		/// Returns the index at which the given instance of the string passed is referenced.
		/// </summary>
		public int IndexOf( string value ) 
		{
			// Returns -1 when absent. Matching uses string equality, so any equal string matches,
			// not only the same instance.
			return( List.IndexOf( value ) );
		}
		/// <summary>
		/// Inserts a instance of a string at the position given.
		/// </summary>
		public void Insert( int index, string value ) 
		{
			List.Insert( index, value );
		}
		/// <summary>
		/// Removes the first occurrence of the specified string.
		/// </summary>
		public void Remove( string value ) 
		{
			List.Remove( value );
		}
		/// <summary>
		/// Returns true if the specified string is in the collection.
		/// </summary>
		public bool Contains( string value ) 
		{
			return( List.Contains( value ) );
		}
		/// <summary>
		/// Override base class function to ensure that the value being inserted is of the type String.
		/// </summary>
		protected override void OnInsert( int index, object value )
		{
			// String is sealed, so this exact-type test is the same as an is-string test. A null
			// value throws NullReferenceException from GetType instead of ArgumentException.
			if ( value.GetType() != Type.GetType("System.String") )
				throw new ArgumentException( "value must be of type String.", "value" );
		}
		/// <summary>
		/// Override base class function to ensure that the value being removed is of the type String.
		/// </summary>
		protected override void OnRemove( int index, object value )
		{
			if ( value.GetType() != Type.GetType("System.String") )
				throw new ArgumentException( "value must be of type String.", "value" );
		}
		/// <summary>
		/// Override base class function to ensure that the value being changed is of the type String.
		/// </summary>
		protected override void OnSet( int index, object oldValue, object newValue )
		{
			if ( newValue.GetType() != Type.GetType("System.String") )
				throw new ArgumentException( "newValue must be of type String.", "newValue" );
		}
		/// <summary>
		/// Override base class function to ensure that the object being validated  of the type String.
		/// </summary>
		protected override void OnValidate( object value )
		{
			// CollectionBase runs this before every Add, Insert, Remove and set made through List.
			if ( value.GetType() != Type.GetType("System.String") )
				throw new ArgumentException("value must be of type String.");
		}
	}
}
