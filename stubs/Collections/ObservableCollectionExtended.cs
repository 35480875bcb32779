// Stand-in for the maker's Infragistics collections library: a small working replacement written from this project's callers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Infragistics.Collections
{
	/// <summary>
	/// An <see cref="ObservableCollection{T}"/> that tells derived classes about each added and removed item and can
	/// batch its change notifications between <see cref="BeginUpdate"/> and <see cref="EndUpdate"/>.
	/// </summary>
	/// <typeparam name="T">The type of the items.</typeparam>
	public class ObservableCollectionExtended<T> : ObservableCollection<T>
	{
		#region Member Variables

		private int _updateCount;
		private bool _hasPendingChanges;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new empty <see cref="ObservableCollectionExtended{T}"/>.
		/// </summary>
		public ObservableCollectionExtended()
		{
		}

		#endregion //Constructor


		#region Properties

		#region NotifyItemsChanged

		/// <summary>
		/// Returns whether <see cref="OnItemAdded"/> and <see cref="OnItemRemoved"/> are called for each item that is
		/// added or removed. A derived class that tracks its items returns true.
		/// </summary>
		protected virtual bool NotifyItemsChanged
		{
			get { return false; }
		}

		#endregion //NotifyItemsChanged

		#endregion //Properties

		#region Methods

		#region AddRange

		/// <summary>
		/// Adds the items to the end of the collection, raising one Reset notification.
		/// </summary>
		/// <param name="items">The items to add.</param>
		public void AddRange(IEnumerable<T> items)
		{
			this.InsertRange(this.Count, items);
		}

		#endregion //AddRange

		#region BeginUpdate

		/// <summary>
		/// Suspends change notifications until the matching <see cref="EndUpdate"/>. Calls may be nested.
		/// </summary>
		public void BeginUpdate()
		{
			this._updateCount++;
		}

		#endregion //BeginUpdate

		#region EndUpdate

		/// <summary>
		/// Resumes change notifications; when the outermost update ends and the collection changed, one Reset
		/// notification is raised.
		/// </summary>
		public void EndUpdate()
		{
			if (this._updateCount == 0)
				return;

			this._updateCount--;

			if (this._updateCount == 0 && this._hasPendingChanges)
			{
				this._hasPendingChanges = false;

				base.OnPropertyChanged(new PropertyChangedEventArgs("Count"));
				base.OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
				base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			}
		}

		#endregion //EndUpdate

		#region InsertRange

		/// <summary>
		/// Inserts the items at the index, in their order, raising one Reset notification.
		/// </summary>
		/// <param name="index">Where the first item goes.</param>
		/// <param name="items">The items to insert.</param>
		public void InsertRange(int index, IEnumerable<T> items)
		{
			if (null == items)
				throw new ArgumentNullException("items");

			this.BeginUpdate();

			try
			{
				foreach (T item in items)
					this.InsertItem(index++, item);
			}
			finally
			{
				this.EndUpdate();
			}
		}

		#endregion //InsertRange

		#region OnItemAdded

		/// <summary>
		/// Called after an item has been added to the collection.
		/// </summary>
		/// <param name="itemAdded">The item added.</param>
		protected virtual void OnItemAdded(T itemAdded)
		{
		}

		#endregion //OnItemAdded

		#region OnItemRemoved

		/// <summary>
		/// Called after an item has been removed from the collection.
		/// </summary>
		/// <param name="itemRemoved">The item removed.</param>
		protected virtual void OnItemRemoved(T itemRemoved)
		{
		}

		#endregion //OnItemRemoved

		#region ReInitialize

		/// <summary>
		/// Replaces the contents of the collection with the items, raising one Reset notification.
		/// </summary>
		/// <param name="items">The new contents.</param>
		public void ReInitialize(IEnumerable<T> items)
		{
			if (null == items)
				throw new ArgumentNullException("items");

			this.BeginUpdate();

			try
			{
				this.ClearItems();

				foreach (T item in items)
					this.InsertItem(this.Count, item);
			}
			finally
			{
				this.EndUpdate();
			}
		}

		#endregion //ReInitialize

		#region Base class overrides

		/// <summary>
		/// Removes all items, calling <see cref="OnItemRemoved"/> for each when <see cref="NotifyItemsChanged"/>.
		/// </summary>
		protected override void ClearItems()
		{
			List<T> removed = new List<T>(this);

			base.ClearItems();

			if (this.NotifyItemsChanged)
			{
				foreach (T item in removed)
					this.OnItemRemoved(item);
			}
		}

		/// <summary>
		/// Inserts the item and, when <see cref="NotifyItemsChanged"/>, calls <see cref="OnItemAdded"/>.
		/// </summary>
		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);

			if (this.NotifyItemsChanged)
				this.OnItemAdded(item);
		}

		/// <summary>
		/// Removes the item at the index and, when <see cref="NotifyItemsChanged"/>, calls <see cref="OnItemRemoved"/>.
		/// </summary>
		protected override void RemoveItem(int index)
		{
			T item = this[index];

			base.RemoveItem(index);

			if (this.NotifyItemsChanged)
				this.OnItemRemoved(item);
		}

		/// <summary>
		/// Replaces the item at the index, calling <see cref="OnItemRemoved"/> for the old and <see cref="OnItemAdded"/>
		/// for the new item.
		/// </summary>
		protected override void SetItem(int index, T item)
		{
			T oldItem = this[index];

			base.SetItem(index, item);

			if (this.NotifyItemsChanged)
			{
				this.OnItemRemoved(oldItem);
				this.OnItemAdded(item);
			}
		}

		/// <summary>
		/// Raises CollectionChanged unless an update is in progress, in which case one Reset is raised at its end.
		/// </summary>
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			if (this._updateCount > 0)
			{
				this._hasPendingChanges = true;
				return;
			}

			base.OnCollectionChanged(e);
		}

		/// <summary>
		/// Raises PropertyChanged unless an update is in progress.
		/// </summary>
		protected override void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (this._updateCount > 0)
			{
				this._hasPendingChanges = true;
				return;
			}

			base.OnPropertyChanged(e);
		}

		#endregion //Base class overrides

		#endregion //Methods
	}
}
