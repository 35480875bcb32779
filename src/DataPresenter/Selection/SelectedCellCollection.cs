using System.Collections.Generic;

namespace Infragistics.Windows.DataPresenter
{
	#region SelectedCellCollection Class

	/// <summary>
	/// The selected cells of a <see cref="DataPresenterBase"/> (see <see cref="DataPresenterBase.SelectedItemHolder"/>).
	/// </summary>
	public class SelectedCellCollection : SelectedItemCollectionBase, IEnumerable<Cell>
	{
		#region Constructor

		internal SelectedCellCollection(DataPresenterBase dataPresenter)
			: base(dataPresenter, typeof(Cell))
		{
		}

		#endregion //Constructor

		#region Indexer

		/// <summary>
		/// Returns the item at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index.</param>
		public Cell this[int index]
		{
			get { return (Cell)this.GetItem(index); }
		}

		#endregion //Indexer

		#region Methods

		/// <summary>
		/// Returns true if the item is in the collection.
		/// </summary>
		public bool Contains(Cell item)
		{
			return base.Contains(item);
		}

		/// <summary>
		/// Removes the item (it is unselected when this is the data presenter's selection).
		/// </summary>
		public bool Remove(Cell item)
		{
			return this.RemoveItem(item);
		}

		internal void InternalAdd(Cell item)
		{
			this.InternalAddItem(item);
		}

		// clearFirst: the items replace the current ones
		internal void InternalAddRange(IEnumerable<Cell> items, bool clearFirst = false)
		{
			this.InternalAddItems(items, clearFirst);
		}

		internal void InternalRemove(Cell item)
		{
			this.InternalRemoveItem(item);
		}

		internal void InternalSetList(SelectedCellCollection source)
		{
			this.InternalSetItems(source);
		}

		#endregion //Methods

		#region IEnumerable<Cell> Members

		IEnumerator<Cell> IEnumerable<Cell>.GetEnumerator()
		{
			for (int i = 0; i < this.Count; i++)
				yield return this[i];
		}

		#endregion //IEnumerable<Cell> Members
	}

	#endregion //SelectedCellCollection Class
}
