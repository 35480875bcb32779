using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Infragistics.Windows.Selection;

namespace Infragistics.Windows.DataPresenter
{
	#region SelectedItemCollectionBase Class

	/// <summary>
	/// Base class for the collections of selected records, fields and cells of a <see cref="DataPresenterBase"/>.
	/// </summary>
	/// <remarks>
	/// <para class="body">The collection of the data presenter's own <see cref="DataPresenterBase.SelectedItems"/> is
	/// its live selection: removing an item from it through the public methods unselects the item. The internal
	/// methods only maintain the list (the data presenter sets the items' selection states itself).</para>
	/// </remarks>
	public abstract class SelectedItemCollectionBase : ICollection, INotifyCollectionChanged
	{
		#region Member Variables

		private DataPresenterBase _dataPresenter;
		private Type _itemType;
		private DataPresenterBase.SelectedItemHolder _owner;
		private List<ISelectableItem> _items = new List<ISelectableItem>();
		private HashSet<ISelectableItem> _lookup = new HashSet<ISelectableItem>();
		private int _updateCount;
		private bool _isDirty;

		#endregion //Member Variables

		#region Constructor

		internal SelectedItemCollectionBase(DataPresenterBase dataPresenter, Type itemType)
		{
			this._dataPresenter = dataPresenter;
			this._itemType = itemType;
		}

		#endregion //Constructor

		#region Events

		/// <summary>
		/// Occurs when the collection changes.
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged;

		#endregion //Events

		#region Properties

		#region Count

		/// <summary>
		/// Returns the number of items in the collection.
		/// </summary>
		public int Count
		{
			get { return this._items.Count; }
		}

		#endregion //Count

		#region IsLive

		// true for the collections of the data presenter's own SelectedItems
		private bool IsLive
		{
			get { return null != this._owner && null != this._dataPresenter && this._owner == this._dataPresenter.SelectedItems; }
		}

		#endregion //IsLive

		#region Owner

		internal DataPresenterBase.SelectedItemHolder Owner
		{
			get { return this._owner; }
		}

		#endregion //Owner

		#endregion //Properties

		#region Methods

		#region Public Methods

		/// <summary>
		/// Removes all items (they are unselected when this is the data presenter's selection).
		/// </summary>
		public void Clear()
		{
			if (this._items.Count == 0)
				return;

			this.InternalClear(this.IsLive);
			this.OnSelectionChanged();
		}

		/// <summary>
		/// Removes the item at the specified index (it is unselected when this is the data presenter's selection).
		/// </summary>
		/// <param name="index">The zero-based index of the item.</param>
		public void RemoveAt(int index)
		{
			this.RemoveItem(this._items[index]);
		}

		#endregion //Public Methods

		#region Internal Methods

		#region BeginUpdate/EndUpdate

		internal void BeginUpdate()
		{
			this._updateCount++;
		}

		internal void EndUpdate()
		{
			if (this._updateCount > 0)
				this._updateCount--;

			if (this._updateCount == 0 && this._isDirty)
				this.NotifyChanged();
		}

		#endregion //BeginUpdate/EndUpdate

		internal bool Contains(ISelectableItem item)
		{
			return null != item && this._lookup.Contains(item);
		}

		internal void Initialize(DataPresenterBase.SelectedItemHolder owner)
		{
			this._owner = owner;
		}

		internal ISelectableItem GetItem(int index)
		{
			return this._items[index];
		}

		internal int IndexOfItem(ISelectableItem item)
		{
			return this.Contains(item) ? this._items.IndexOf(item) : -1;
		}

		internal void InternalAddItem(ISelectableItem item)
		{
			if (null != item && this._lookup.Add(item))
			{
				this._items.Add(item);
				this.NotifyChanged();
			}
		}

		internal void InternalAddItems(IEnumerable items, bool clearFirst)
		{
			this.BeginUpdate();

			try
			{
				if (clearFirst)
					this.InternalClear(false);

				foreach (ISelectableItem item in items)
					this.InternalAddItem(item);
			}
			finally
			{
				this.EndUpdate();
			}
		}

		/// <summary>
		/// Removes all items; with <paramref name="resetItemSelectionStates"/> the items are unselected.
		/// </summary>
		internal void InternalClear(bool resetItemSelectionStates = false)
		{
			if (this._items.Count == 0)
				return;

			ISelectableItem[] items = this._items.ToArray();

			this._items.Clear();
			this._lookup.Clear();

			if (resetItemSelectionStates)
			{
				foreach (ISelectableItem item in items)
					Unselect(item);
			}

			this.NotifyChanged();
		}

		// inserts the item at the index (an item already in the collection is moved there)
		internal void InternalInsertItem(int index, ISelectableItem item)
		{
			if (null == item)
				return;

			if (!this._lookup.Add(item))
				this._items.Remove(item);

			this._items.Insert(Math.Min(index, this._items.Count), item);
			this.NotifyChanged();
		}

		internal bool InternalRemoveItem(ISelectableItem item)
		{
			if (null == item || !this._lookup.Remove(item))
				return false;

			this._items.Remove(item);

			if (this.IsLive)
				Unselect(item);

			this.NotifyChanged();
			return true;
		}

		// replaces the items with those of the other collection
		internal void InternalSetItems(SelectedItemCollectionBase source)
		{
			// a holder may share this very collection
			if (source == this)
				return;

			this._items.Clear();
			this._lookup.Clear();

			if (null != source)
			{
				this._items.AddRange(source._items);
				this._lookup.UnionWith(source._items);
			}

			this.NotifyChanged();
		}

		internal bool RemoveItem(ISelectableItem item)
		{
			bool removed = this.InternalRemoveItem(item);

			if (removed)
				this.OnSelectionChanged();

			return removed;
		}

		#endregion //Internal Methods

		#region Private Methods

		private void NotifyChanged()
		{
			if (this._updateCount > 0)
			{
				this._isDirty = true;
				return;
			}

			this._isDirty = false;

			NotifyCollectionChangedEventHandler handler = this.CollectionChanged;

			if (null != handler)
				handler(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}

		// the data presenter raises its SelectedItemsChanged event when its own selection was changed through the public methods
		private void OnSelectionChanged()
		{
			if (this.IsLive)
				this._dataPresenter.RaiseSelectedItemsChangedAsync(this._itemType);
		}

		private static void Unselect(ISelectableItem item)
		{
			if (item is Record)
				((Record)item).InternalSelect(false);
			else if (item is Cell)
				((Cell)item).InternalSelect(false);
			else if (item is Field)
				((Field)item).InternalSelect(false);
		}

		#endregion //Private Methods

		#endregion //Methods

		#region ICollection Members

		void ICollection.CopyTo(Array array, int index)
		{
			((ICollection)this._items).CopyTo(array, index);
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return ((ICollection)this._items).SyncRoot; }
		}

		/// <summary>
		/// Returns an enumerator over the items.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return this._items.GetEnumerator();
		}

		#endregion //ICollection Members
	}

	#endregion //SelectedItemCollectionBase Class
}
