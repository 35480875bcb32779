// Stand-in for the maker's Infragistics collections library: a small working replacement written from this project's callers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Collections
{
	/// <summary>
	/// A list that references its items weakly: items that are garbage collected drop out of the list.
	/// </summary>
	/// <typeparam name="T">The type of the items.</typeparam>
	public class WeakList<T> : IEnumerable<T> where T : class
	{
		#region Member Variables

		private List<WeakReference> _list = new List<WeakReference>();

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new empty <see cref="WeakList{T}"/>.
		/// </summary>
		public WeakList()
		{
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the number of items that are still alive.
		/// </summary>
		public int Count
		{
			get
			{
				this.Compact();
				return this._list.Count;
			}
		}

		#endregion //Properties

		#region Methods

		#region Add

		/// <summary>
		/// Adds the item.
		/// </summary>
		public void Add(T item)
		{
			if (null == item)
				throw new ArgumentNullException("item");

			this._list.Add(new WeakReference(item));
		}

		#endregion //Add

		#region AddRange

		/// <summary>
		/// Adds the items that are alive.
		/// </summary>
		public void AddRange(IEnumerable<T> items)
		{
			if (null == items)
				throw new ArgumentNullException("items");

			// take a snapshot first in case the items are this list
			List<T> toAdd = new List<T>(items);

			foreach (T item in toAdd)
			{
				if (null != item)
					this.Add(item);
			}
		}

		#endregion //AddRange

		#region Clear

		/// <summary>
		/// Removes all items.
		/// </summary>
		public void Clear()
		{
			this._list.Clear();
		}

		#endregion //Clear

		#region Compact

		/// <summary>
		/// Removes the entries whose items were collected.
		/// </summary>
		private void Compact()
		{
			this._list.RemoveAll(wr => null == CoreUtilities.GetWeakReferenceTargetSafe(wr));
		}

		#endregion //Compact

		#region Contains

		/// <summary>
		/// Returns true if the item is in the list.
		/// </summary>
		public bool Contains(T item)
		{
			return this.IndexOf(item) >= 0;
		}

		#endregion //Contains

		#region GetEnumerator

		/// <summary>
		/// Enumerates the items that are alive.
		/// </summary>
		public IEnumerator<T> GetEnumerator()
		{
			// enumerate a snapshot so that the list may be changed while enumerating
			WeakReference[] snapshot = this._list.ToArray();
			bool hasCollected = false;

			foreach (WeakReference wr in snapshot)
			{
				T item = CoreUtilities.GetWeakReferenceTargetSafe(wr) as T;

				if (null == item)
					hasCollected = true;
				else
					yield return item;
			}

			if (hasCollected)
				this.Compact();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion //GetEnumerator

		#region IndexOf

		private int IndexOf(T item)
		{
			if (null == item)
				return -1;

			for (int i = 0; i < this._list.Count; i++)
			{
				if (object.ReferenceEquals(CoreUtilities.GetWeakReferenceTargetSafe(this._list[i]), item))
					return i;
			}

			return -1;
		}

		#endregion //IndexOf

		#region Remove

		/// <summary>
		/// Removes the item; returns false if it was not in the list.
		/// </summary>
		public bool Remove(T item)
		{
			int index = this.IndexOf(item);

			if (index < 0)
				return false;

			this._list.RemoveAt(index);
			this.Compact();
			return true;
		}

		#endregion //Remove

		#endregion //Methods
	}
}
