using System.Collections.Generic;

namespace Infragistics.Windows.DataPresenter
{
	#region SelectedRecordCollection Class

	/// <summary>
	/// The selected records of a <see cref="DataPresenterBase"/> (see <see cref="DataPresenterBase.SelectedItemHolder"/>).
	/// </summary>
	public class SelectedRecordCollection : SelectedItemCollectionBase, IEnumerable<Record>
	{
		#region Constructor

		internal SelectedRecordCollection(DataPresenterBase dataPresenter)
			: base(dataPresenter, typeof(Record))
		{
		}

		#endregion //Constructor

		#region Indexer

		/// <summary>
		/// Returns the item at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index.</param>
		public Record this[int index]
		{
			get { return (Record)this.GetItem(index); }
		}

		#endregion //Indexer

		#region Methods

		/// <summary>
		/// Returns true if the item is in the collection.
		/// </summary>
		public bool Contains(Record item)
		{
			return base.Contains(item);
		}

		/// <summary>
		/// Removes the item (it is unselected when this is the data presenter's selection).
		/// </summary>
		public bool Remove(Record item)
		{
			return this.RemoveItem(item);
		}

		/// <summary>
		/// Returns the items in an array.
		/// </summary>
		public Record[] ToArray()
		{
			Record[] items = new Record[this.Count];

			for (int i = 0; i < items.Length; i++)
				items[i] = this[i];

			return items;
		}

		internal void InternalAdd(Record item)
		{
			this.InternalAddItem(item);
		}

		// clearFirst: the items replace the current ones
		internal void InternalAddRange(IEnumerable<Record> items, bool clearFirst = false)
		{
			this.InternalAddItems(items, clearFirst);
		}

		internal void InternalInsert(int index, Record item)
		{
			this.InternalInsertItem(index, item);
		}

		internal void InternalRemove(Record item)
		{
			this.InternalRemoveItem(item);
		}

		internal void InternalSetList(SelectedRecordCollection source)
		{
			this.InternalSetItems(source);
		}

		#endregion //Methods

		#region IEnumerable<Record> Members

		IEnumerator<Record> IEnumerable<Record>.GetEnumerator()
		{
			for (int i = 0; i < this.Count; i++)
				yield return this[i];
		}

		#endregion //IEnumerable<Record> Members
	}

	#endregion //SelectedRecordCollection Class
}
