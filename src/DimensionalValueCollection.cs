using System;
using System.Collections;


namespace FenveVo
{
	/// <summary>
	/// This collection maintains a collection of elements.  
	/// Elements can be accessed with their key.  
	/// This structure is based on the structure experiementally proven to be the fastest way to iterate over a collection.
	/// A two way linked list was created with an associated hashmap.  The two way linked list allows for the fastest
	/// iteration - it doesn't matter how large the hashmap gets because direct access isn't used, the linked list is
	/// used to access the elements - and the hashmap is used to index the elements with their key.
	/// </summary>
	public class DimensionalValueCollection : ICollection
	{
		/// <summary>
		/// Holds instance values for each node in the collection.
		/// </summary>
		private class Node
		{
			/// <summary>
			/// The value at certain position.
			/// </summary>
			public DimensionalValue DimensionalValue;
			/// <summary>
			/// The primary key of the node.
			/// </summary>
			public string Key;
			/// <summary>
			/// Link to the next node in the collection.
			/// </summary>
			public Node NextNode;
			/// <summary>
			/// Link to the previous node in the collection.
			/// </summary>
			public Node PreviousNode;
			/// <summary>
			/// Constructor - requires the element's Key, link to the previous node in
			/// the collection, link to the next node in the collection.
			/// </summary>
			public Node(string key, DimensionalValue value, Node previousNode, Node nextNode)
			{
				Key = key;
				DimensionalValue = value;
				NextNode = nextNode;
				PreviousNode = previousNode;
			}
		}
		
		/// <summary>
		/// Link to the first node in the collection.
		/// </summary>
		Node topNode;
		/// <summary>
		/// Link to the last node in the collection.
		/// </summary>
		Node bottomNode;
		/// <summary>
		/// Stores the number of nodes in the collection.
		/// </summary>
		int count = 0;
		/// <summary>
		/// Used to store the version of the collection.  The value is incremented every time a collection is modified.  This
		/// is used to know when to throw an exception when an enumerator has become invalid.
		/// </summary>
		int modificationCount = 0;
		/// <summary>
		/// HashTable keeps track of a List of all nodes
		/// </summary>
		Hashtable hashTable = new Hashtable();

		/// <summary>
		/// Enumerator for the DimensionalValueCollection class.  Supports foreach enumeration as well as accessing the
		/// elements directly.
		/// </summary>
		private class DimensionalValueCollectionEnumerator : IEnumerator
		{
			/// <summary>
			/// Link to the collection to be enumerated.
			/// </summary>
			private DimensionalValueCollection list;
			/// <summary>
			/// Stores the version of the DimensionalValueCollection the last time the getter was
			/// called.  If it is found to be different on the next getter call, it will throw an
			/// InvalidOperationException.  Ensures that the collection is no longer enumerable when
			/// it is modified.
			/// </summary>
			private int validModificationCount;
			/// <summary>
			/// Provides access to the current position in the collection.  Is null if
			/// the MoveNext method hasn't been called.
			/// </summary>
			private Node currentNode;
            
			/// <summary>
			/// Constructor.  Specifies the collection owner of the enumerator.
			/// </summary>
			public DimensionalValueCollectionEnumerator(DimensionalValueCollection list)
			{
				this.list = list;
				// Snapshot of the version counter. Any later Add, Remove or Clear makes MoveNext
				// throw. Reset does not retake the snapshot, so a reset enumerator stays invalid
				// after a modification.
				validModificationCount = list.Modifications;
				currentNode = null;
			}

			/// <summary>
			/// Returns the current element in the list.  Here because of requiremnt from IEnumerator.
			/// </summary>
			object IEnumerator.Current
			{
				get
				{
					// Only valid after MoveNext has returned true. Before the first MoveNext, or
					// after Reset, currentNode is null.
					return currentNode.DimensionalValue;
				}
			}
			/// <summary>
			/// Sets the enumerator to it's original position - before the head of the list.
			/// </summary>
			void IEnumerator.Reset()
			{
				currentNode = null;
			}
			/// <summary>
			/// Moves the enumeration to the next element in the list.  Returns true if there is another
			/// element, false if the enumeration is at the end of the list.
			/// </summary>
			bool IEnumerator.MoveNext()
			{
				bool returnvalue = false;
				// The version check runs before any move, so a MoveNext after a modification
				// throws even when the enumeration had already reached the end.
				if (validModificationCount != list.Modifications)
				{
					throw new System.SystemException("A concurrent modification occured to the collection while accessing it through it's enumerator.");
				}
				if (currentNode == null)
				{
					// A null currentNode means "before the head". On an empty collection topNode
					// is null, so the first call returns false.
					currentNode = list.topNode;
					returnvalue = currentNode != null;
				}
				else if (currentNode.NextNode != null)
				{
					// At the last node currentNode stays where it is, so repeated calls keep
					// returning false.
					currentNode = currentNode.NextNode;
					returnvalue = true;
				}
				return returnvalue;
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public DimensionalValueCollection()
		{}
	
		/* Property Definitions for Collection class */
		/// <summary>
		/// Returns the number of entries in the collection.
		/// </summary>
		public int Count
		{
			get
			{
				return count;
			}
		}
		/// <summary>
		/// Returns true if the collection is synchronized.  Always false,
		/// required by ICollection inheritance.
		/// </summary>
		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Returns the owner of the SyncRoot - but since IsSynchronized is false,
		/// this information is useless.  Required by ICollection inheritance.
		/// </summary>
		public object SyncRoot
		{
			get
			{
				return this;
			}
		}
		/// <summary>
		/// Returns true if the collection is not resizable.  Always false.  Required by
		/// ICollection inheritance.
		/// </summary>
		public bool IsFixedSize
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Returns true if the collection is read only.  Always false.  Required by ICollection
		/// inheritance.
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// A getter and setter that gets the element with the desired primary key.
		/// </summary>
		public DimensionalValue this[string Key]
		{
			get
			{
				// Hashtable returns null for an unknown key, so an unknown key fails here with a
				// NullReferenceException.
				return ((Node)hashTable[Key]).DimensionalValue;
			}
			// The setter only replaces the value of an existing node. It never adds a key and does
			// not change modificationCount, so open enumerators stay valid.
			set
			{
				((Node)hashTable[Key]).DimensionalValue = value;
			}
		}
		/// <summary>
		/// A getter and setter that gets the element at the desired index in the collection.
		/// </summary>
		public DimensionalValue this[int index]
		{
			get
			{
				// Index access walks the list, taking up to count/2 steps per call.
				return FindNode(index).DimensionalValue;
			}
			set
			{
				FindNode(index).DimensionalValue = value;
			}
		}

		/// <summary>
		/// Helper method that returns a Node object at a certain index.  Cycles through
		/// the linked list from from the closest of the two ends of the list.
		/// </summary>
		Node FindNode(int index)
		{
			Node itempTemporaryReference;
			int i;
			// This check also rejects every index when the collection is empty.
			if ((index < 0) || (count <= index))
			{
				throw new IndexOutOfRangeException("Attempted to access index " + index + ", while the total count is " + count + ".");
			}
			// Example: with count 10, index 3 walks 3 steps from topNode. Index 5 (equal to
			// count/2) and index 7 walk 4 and 2 steps back from bottomNode.
			if (index < count/2)
			{
				itempTemporaryReference = topNode;
				for (i = 0; i < index; i++)
				{
					itempTemporaryReference = itempTemporaryReference.NextNode;
				}
			}
			else
			{
				itempTemporaryReference = bottomNode;
				for (i = count-1; i > index; i--)
				{
					itempTemporaryReference = itempTemporaryReference.PreviousNode;
				}
			}
			return itempTemporaryReference;
		}
		/// <summary>
		/// Adds an element with the specified key to the end of the collection.
		/// </summary>
		public void Add(DimensionalValue value, string key)
		{
			Node newnode;
			if (key == null)
			{
				throw new ArgumentNullException ("key", "Key cannot be null.");
			}
			// On a duplicate, the value's own Key gets the current count appended, and that
			// becomes the key. For example, Key "Width" with 3 items becomes "Width3". The passed
			// key is replaced by value.Key, not extended.
			if (Contains(key))
			{
				value.Key += count.ToString();
				key = value.Key;
			}
			// If the renamed key is also taken, nothing has been linked yet, so the throw leaves
			// the list unchanged. Only value.Key has been altered.
			if (Contains(key))
			{
				throw new ArgumentException("List already contains the specified key.", "key");
			}
			// The first node becomes both topNode and bottomNode; bottomNode is set below for both
			// branches.
			if (count == 0)
			{
				newnode = new Node(key, value, null, null);
				topNode = newnode;
			}
			else //there is at least one other element in the list
			{
				newnode = new Node(key, value, bottomNode, null);
				bottomNode.NextNode = newnode;
				newnode.PreviousNode = bottomNode;
			}
			// The hashtable and the linked list must always hold the same nodes; Remove relies on
			// finding each linked node here.
			hashTable.Add(key, newnode);
			bottomNode = newnode;
			count++;
			// Invalidates any open enumerators.
			modificationCount++;
		}
		/// <summary>
		/// Copies the element of the array to an array.  Required from inheritance.
		/// </summary>
		public void CopyTo(Array array, int index)
		{
			if (array == null)
			{
				throw new ArgumentNullException("array");
			}
			if (array.Rank != 1)
			{
				throw new ArgumentException("Cannot copy to multidimensional array.", "array");
			}
			// Example: Length 10, index 7, count 4 leaves 3 slots, fewer than 4, so this throws.
			if (array.Length - index < count)
			{
				throw new ArgumentException("Array is not large enough to hold all items in the list (starting at index).", "array");
			}
			int i = index;
			// Copies in list order using the collection's own enumerator, which throws if the
			// collection changes mid-copy.
			foreach (DimensionalValue dimensionalValue in this)
			{
				array.SetValue(dimensionalValue, i++);
			}
		}
		/// <summary>
		/// Removes all elements in the collection.
		/// </summary>
		public void Clear()
		{
			// Enumerators are invalidated even when the collection was already empty.
			modificationCount++; //indicates that there has been a modification to the collection
			topNode = null;
			bottomNode = null;
			count = 0;
			hashTable.Clear();
		}
		/// <summary>
		/// Removes the element with the specified key.
		/// </summary>
		public void Remove(string key)
		{
			// A null or unknown key is ignored silently and leaves modificationCount unchanged, so
			// enumerators stay valid.
			if (key == null)
			{
				return;
			}
			if (!Contains(key))
			{
				return;
			}
			Node nodetoremove = (Node)hashTable[key];
			hashTable.Remove(key);
			count--;
			// Removing the only node empties both ends, so neither neighbour needs relinking.
			if (count == 0)
			{
				topNode = null;
				bottomNode = null;
			}
			else
			{
				// A node with no predecessor is the head, so its successor becomes topNode.
				if (nodetoremove.PreviousNode == null)
				{
					topNode = nodetoremove.NextNode;
				}
				else
				{
					nodetoremove.PreviousNode.NextNode = nodetoremove.NextNode;
				}
				if (nodetoremove.NextNode == null)
				{
					bottomNode = nodetoremove.PreviousNode;
				}
				else
				{
					nodetoremove.NextNode.PreviousNode = nodetoremove.PreviousNode;
				}
			}
			modificationCount++; //indicates that there has been a modification to the collection
		}
		/// <summary>
		/// Returns true if the collection contains an element with the specified key.
		/// </summary>
		public bool Contains(string key)
		{
			return (hashTable.Contains(key));
		}
		/// <summary>
		/// Returns the int that represents the number of times the list has been modified.  Can be used as an indicator when
		/// a collection enumerator is invalid.
		/// </summary>
		public int Modifications
		{
			get
			{
				return modificationCount;
			}
		}
		/// <summary>
		/// Returns an IEnumerator.  Part of the inheritance required from ICollection.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return new DimensionalValueCollectionEnumerator(this);
		}
	}
}
