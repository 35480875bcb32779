using System.Collections.Generic;

namespace Infragistics.Windows.DataPresenter
{
	#region SelectedFieldCollection Class

	/// <summary>
	/// The selected fields of a <see cref="DataPresenterBase"/> (see <see cref="DataPresenterBase.SelectedItemHolder"/>).
	/// </summary>
	public class SelectedFieldCollection : SelectedItemCollectionBase, IEnumerable<Field>
	{
		#region Constructor

		internal SelectedFieldCollection(DataPresenterBase dataPresenter)
			: base(dataPresenter, typeof(Field))
		{
		}

		#endregion //Constructor

		#region Indexer

		/// <summary>
		/// Returns the item at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index.</param>
		public Field this[int index]
		{
			get { return (Field)this.GetItem(index); }
		}

		#endregion //Indexer

		#region Methods

		/// <summary>
		/// Returns true if the item is in the collection.
		/// </summary>
		public bool Contains(Field item)
		{
			return base.Contains(item);
		}

		/// <summary>
		/// Returns the index of the item, or -1.
		/// </summary>
		public int IndexOf(Field item)
		{
			return this.IndexOfItem(item);
		}

		/// <summary>
		/// Removes the item (it is unselected when this is the data presenter's selection).
		/// </summary>
		public bool Remove(Field item)
		{
			return this.RemoveItem(item);
		}

		internal void InternalAdd(Field item)
		{
			this.InternalAddItem(item);
		}

		// clearFirst: the items replace the current ones
		internal void InternalAddRange(IEnumerable<Field> items, bool clearFirst = false)
		{
			this.InternalAddItems(items, clearFirst);
		}

		internal void InternalSetList(SelectedFieldCollection source)
		{
			this.InternalSetItems(source);
		}

		#endregion //Methods

		#region IEnumerable<Field> Members

		IEnumerator<Field> IEnumerable<Field>.GetEnumerator()
		{
			for (int i = 0; i < this.Count; i++)
				yield return this[i];
		}

		#endregion //IEnumerable<Field> Members
	}

	#endregion //SelectedFieldCollection Class
}
