using System;
using System.Collections;

namespace FenveVo
{
    /// <summary>
    /// The definition of a unit. The unit is associated with a quantity type, displayed using symbol, and has a conversion factor into
    /// the standard unit for it's quantity type.
    /// </summary>
    public class UnitDefinition
    {
        /// <summary>
        /// Factor converts a value into the quantity type's standard unit. With a factor of 1000, a
        /// value of 2 becomes 2000.
        /// </summary>
        public UnitDefinition(QuantityType quantityType, string symbol, double factor)
        {
            QuantityType = quantityType;
            Symbol = symbol;
            Factor = factor;
        }
        
        public QuantityType QuantityType;
        public string Symbol;
        
        /// <summary>
        /// the factor that by which you multiply the original value to get it's equivalent in the default
        /// unit of the quantity type
        /// </summary>
        public double Factor;
        public override string ToString() 
        {
            return Symbol;
        }

    }

    /// <summary>
    /// keyed, ordered collection of unit definitions
    /// </summary>
    public class UnitDefinitionsCollection : System.Collections.ICollection
    {
        /// <summary>
        /// Either both ends are null and count is zero, or topNode has no previous node and
        /// bottomNode has no next node.
        /// </summary>
        Node topNode;
        Node bottomNode;
        public UnitDefinition CreateUnitDefinition(QuantityType quantityType, string symbol, double factor)
        {
            UnitDefinition ud = new UnitDefinition(quantityType, symbol, factor);
            this.Add(ud, ud.Symbol);
            App.UnitDefinitions.Add(ud, ud.Symbol);
            return ud;
        }
        public UnitDefinition CreateUnitDefinition(QuantityType quantityType, string symbol, double factor, bool isDefaultSI, bool isDefaultEnglish)
        {
            UnitDefinition u = new UnitDefinition(quantityType, symbol, factor);
            // The symbol is checked as a key before the defaults are set, so a duplicate symbol
            // throws before the quantity type changes.
            this.Add(u, u.Symbol);
            if (isDefaultSI)
            {
                quantityType.DefaultSIUnitDefinition = u;
            }
            if (isDefaultEnglish)
            {
                quantityType.DefaultEnglishUnitDefinition = u;
            }
            App.UnitDefinitions.Add(u, u.Symbol);
            return u;
        }
        #region collection interface implementation
        #region fields
        private int count = 0;
        private int modificationCount = 0;
        private Hashtable hashTable = new Hashtable();
        #endregion
        #region constructors
        public UnitDefinitionsCollection()
        {
        }
        #endregion
        #region IList Members
        public int Count { get { return count; } }
        public bool IsSynchronized { get { return false; } }
        public object SyncRoot { get { return this; } }
        public bool IsFixedSize { get { return false; } }
        public bool IsReadOnly { get { return false; } }
        public UnitDefinition this[string Key]
        {
            get { return ((Node)hashTable[Key]).UnitDefinition; }
            // The node keeps its old key, so a definition stored under a key may carry a different
            // Symbol. An unknown key yields a null node, so both accessors then throw
            // NullReferenceException.
            set { ((Node)hashTable[Key]).UnitDefinition = value; }
        }
        public UnitDefinition this[int index]
        {
            get { return FindNode(index).UnitDefinition; }
            // Writing through a position leaves the modification count unchanged, so enumerators
            // already in progress keep running.
            set { FindNode(index).UnitDefinition = value; }
        }
        /// <summary>
        /// Finds the node at <paramref name="index" />. An exception is thrown if the index is 
        /// smaller than zero or larger or equal than the count.
        /// </summary>
        /// <param name="index">The index to find.</param>
        /// <returns>The node at <paramref name="index" />.</returns>
        private Node FindNode(int index)
        {
            Node foundNode;
            if (index < 0 || index >= count)
                throw new IndexOutOfRangeException("Attempted to access index " + index + ", while the total count is " + count + ".");

            // The walk starts from the nearer end. With count 10, index 3 takes three steps from
            // the top, and index 7 takes two steps back from the bottom.
            if (index < count / 2)
            {
                foundNode = topNode;
                for (int i = 0; i < index; ++i)
                {
                    foundNode = foundNode.NextNode;
                }
            }
            else
            {
                foundNode = bottomNode;
                for (int i = count - 1; i > index; --i)
                {
                    foundNode = foundNode.PreviousNode;
                }
            }
            return foundNode;
        }
        // Adds a new <paramref name="value" /> with the key <paramref name="key" /> to the list. An exception is thrown if the key already exists.
        public void Add(UnitDefinition value, string key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key", "Key cannot be null.");
            }
            if (Contains(key))
            {
                throw new ArgumentException("List already contains the specified key.", "key");
            }

            Node node;
            // New items always go to the bottom, so enumeration and positions follow insertion
            // order. The hashtable maps each key to its node so that key lookup does not walk the
            // list.
            if (count == 0)
            {
                node = new Node(key, value, null, null);
                topNode = node;
            }
            else
            {
                node = new Node(key, value, bottomNode, null);
                bottomNode.NextNode = node;
                node.PreviousNode = bottomNode;
            }
            this.hashTable.Add(key, node);
            this.bottomNode = node;
            count++;
            modificationCount++;
        }
        // Copies the list to <paramref name="array" />, starting at the index <paramref name="index" />.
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
            if (array.Length - index < count)
            {
                throw new ArgumentException("Array is not large enough to hold all items in the list (starting at index).", "array");
            }

            // Items are written in list order, starting at index.
            int arrayIndex = index;
            foreach (UnitDefinition item in this)
            {
                array.SetValue(item, arrayIndex++);
            }
        }
        // Clears the list.
        public void Clear()
        {
            // Bumping the count makes any open enumerator fail instead of following nodes that
            // have been dropped.
            modificationCount++;
            topNode = null;
            bottomNode = null;
            count = 0;
            hashTable.Clear();
        }
        // Removes item with the key <paramref name="key" />. An exception is thrown if the key does not already exists.
        public void Remove(string key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key", "Key cannot be null.");
            }
            if (!Contains(key))
            {
                throw new ArgumentException("List does not contain the specified key.", "key");
            }
            Node foundNode = (Node)hashTable[key];
            hashTable.Remove(key);
            // Count drops first, so zero here means the removed node was the only one and both
            // ends must be cleared. Otherwise its neighbours are joined around it.
            count--;
            if (count == 0)
            {
                topNode = null;
                bottomNode = null;
            }
            else
            {
                if (foundNode.PreviousNode == null)
                {
                    topNode = foundNode.NextNode;
                }
                else
                {
                    foundNode.PreviousNode.NextNode = foundNode.NextNode;
                }
                if (foundNode.NextNode == null)
                {
                    bottomNode = foundNode.PreviousNode;
                }
                else
                {
                    foundNode.NextNode.PreviousNode = foundNode.PreviousNode;
                }
            }
            modificationCount++;
        }
        // Returns wether the list contains an item with the key <paramref name="key" />.
        public bool Contains(string key)
        {
            return hashTable.Contains(key);
        }
        #endregion
        // Returns the number of times the list has been modified.
        public int Modifications
        {
            get { return modificationCount; }
        }
        // Returns the enumerator for the list.
        public IEnumerator GetEnumerator()
        {
            return new UnitDefinitionsEnumerator(this);
        }
        /// <summary>
        /// used internally by the collection class to keep track of it's contents
        /// </summary>
        class Node
        {
            public UnitDefinition UnitDefinition;
            public string Key;
            public Node NextNode;
            public Node PreviousNode;
            public Node(string key, UnitDefinition value, Node previousNode, Node nextNode)
            {
                Key = key;
                UnitDefinition = value;
                NextNode = nextNode;
                PreviousNode = previousNode;
            }
        }
        class UnitDefinitionsEnumerator : System.Collections.IEnumerator
        {
            UnitDefinitionsCollection list;
            int validModificationCount;
            Node currentNode;
            public UnitDefinitionsEnumerator(UnitDefinitionsCollection list)
            {
                this.list = list;
                this.validModificationCount = list.Modifications;
                this.currentNode = null;
            }
            object System.Collections.IEnumerator.Current
            {
                // Reading Current before the first MoveNext, or after Reset, finds a null node and
                // throws.
                get { return currentNode.UnitDefinition; }
            }
            void System.Collections.IEnumerator.Reset()
            {
                currentNode = null;
            }
            bool System.Collections.IEnumerator.MoveNext()
            {
                bool hasNext = false;
                // Any Add, Remove or Clear since this enumerator was created fails the next
                // MoveNext. Reset does not refresh the recorded count, so resetting does not
                // recover from this.
                if (validModificationCount != list.Modifications)
                {
                    throw new SystemException("A concurrent modification occured to the collection while accessing it through it's enumerator.");
                }
                if (currentNode == null)
                {
                    currentNode = list.topNode;
                    hasNext = currentNode != null;
                }
                else if (currentNode.NextNode != null)
                {
                    currentNode = currentNode.NextNode;
                    hasNext = true;
                }
                return hasNext;
            }
        }
        #endregion
    }
}
