// Stand-in for the maker's Infragistics.Windows helpers library: a small working replacement written from this project's callers.
using System;
using System.Collections;

namespace Infragistics.Windows.Helpers
{
	/// <summary>
	/// An unordered set of objects (no duplicates) with fast add, remove and lookup.
	/// </summary>
	public class HashSet : ICollection
	{
		#region Member Variables

		private Hashtable _table;

		#endregion //Member Variables

		#region Constructors

		/// <summary>
		/// Initializes a new empty set that compares items with their Equals and GetHashCode.
		/// </summary>
		public HashSet()
		{
			this._table = new Hashtable();
		}

		/// <summary>
		/// Initializes a new empty set.
		/// </summary>
		/// <param name="capacity">The number of items the set can hold before it grows.</param>
		/// <param name="loadFactor">The maximum ratio of items to buckets (0.1 to 1).</param>
		/// <param name="comparer">Compares the items; null for their own Equals and GetHashCode.</param>
		public HashSet(int capacity, float loadFactor, IEqualityComparer comparer)
		{
			this._table = new Hashtable(capacity, loadFactor, comparer);
		}

		#endregion //Constructors

		#region Properties

		/// <summary>
		/// Returns the number of items.
		/// </summary>
		public int Count
		{
			get { return this._table.Count; }
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return this._table.SyncRoot; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Returns true if both sets are null, or hold the same items.
		/// </summary>
		public static bool AreEqual(HashSet x, HashSet y)
		{
			if (object.ReferenceEquals(x, y))
				return true;

			if (null == x || null == y || x.Count != y.Count)
				return false;

			foreach (object item in x)
			{
				if (!y.Contains(item))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Adds the items that are not in the set yet (null items are skipped).
		/// </summary>
		public void AddItems(IEnumerable items)
		{
			if (null == items)
				throw new ArgumentNullException("items");

			foreach (object item in items)
			{
				if (null != item)
					this.Add(item);
			}
		}

		/// <summary>
		/// Adds the item if it is not in the set yet.
		/// </summary>
		public void Add(object item)
		{
			if (null == item)
				throw new ArgumentNullException("item");

			this._table[item] = null;
		}

		/// <summary>
		/// Removes all items.
		/// </summary>
		public void Clear()
		{
			this._table.Clear();
		}

		/// <summary>
		/// Returns true if the item is in the set.
		/// </summary>
		public bool Contains(object item)
		{
			return null != item && this._table.ContainsKey(item);
		}

		/// <summary>
		/// Returns true if the item is in the set (same as <see cref="Contains"/>).
		/// </summary>
		public bool Exists(object item)
		{
			return this.Contains(item);
		}

		/// <summary>
		/// Removes the item if it is in the set.
		/// </summary>
		public void Remove(object item)
		{
			if (null != item)
				this._table.Remove(item);
		}

		/// <summary>
		/// Copies the items to the array starting at the index.
		/// </summary>
		public void CopyTo(Array array, int index)
		{
			this._table.Keys.CopyTo(array, index);
		}

		/// <summary>
		/// Returns an enumerator over the items.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return this._table.Keys.GetEnumerator();
		}

		#endregion //Methods
	}
}
