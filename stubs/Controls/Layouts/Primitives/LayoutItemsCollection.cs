// Stand-in for the maker's InfragisticsWPF library (layout primitives): a small working replacement written from this project's callers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Controls.Layouts.Primitives
{
	/// <summary>
	/// The items of a <see cref="LayoutManagerBase"/>, in order, each with its layout constraint.
	/// Changing the collection invalidates the owner's layout.
	/// </summary>
	public class LayoutItemsCollection : IEnumerable<ILayoutItem>
	{
		#region Member Variables

		private LayoutManagerBase _owner;
		private List<ILayoutItem> _items = new List<ILayoutItem>();
		private Dictionary<ILayoutItem, object> _constraints = new Dictionary<ILayoutItem, object>();

		#endregion //Member Variables

		#region Constructor

		internal LayoutItemsCollection(LayoutManagerBase owner)
		{
			this._owner = owner;
		}

		#endregion //Constructor

		#region Methods

		/// <summary>
		/// Adds the item with its constraint, or replaces the constraint of an item already in the collection.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="constraint">Its constraint (e.g. an <see cref="IGridBagConstraint"/>).</param>
		public void Add(ILayoutItem item, object constraint)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			if (!this._constraints.ContainsKey(item))
				this._items.Add(item);

			this._constraints[item] = constraint;
			this.OnChanged();
		}

		/// <summary>
		/// Removes all items.
		/// </summary>
		public void Clear()
		{
			if (this._items.Count == 0)
				return;

			this._items.Clear();
			this._constraints.Clear();
			this.OnChanged();
		}

		/// <summary>
		/// Returns the constraint the item was added with, or null if it is not in the collection.
		/// </summary>
		/// <param name="item">The item.</param>
		public object GetConstraint(ILayoutItem item)
		{
			object constraint;

			if (item != null && this._constraints.TryGetValue(item, out constraint))
				return constraint;

			return null;
		}

		/// <summary>
		/// Returns an enumerator over the items in order.
		/// </summary>
		public IEnumerator<ILayoutItem> GetEnumerator()
		{
			return this._items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this._items.GetEnumerator();
		}

		private void OnChanged()
		{
			if (this._owner != null)
				this._owner.InvalidateLayout();
		}

		#endregion //Methods
	}
}
