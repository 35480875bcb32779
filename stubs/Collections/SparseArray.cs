// Stand-in for the maker's InfragisticsWPF (Infragistics.Collections): a small working replacement written from this project's callers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Collections
{
	/// <summary>
	/// A list whose slots may be empty (null) until an item is created for them. When it manages the scroll counts of its
	/// items (an <see cref="ISparseArrayMultiItem"/> occupies <see cref="ISparseArrayMultiItem.ScrollCount"/> positions),
	/// a change of them is passed to <see cref="OnScrollCountChanged"/>.
	/// </summary>
	public class SparseArray : IList
	{
		#region Member Variables

		private List<object> _items = new List<object>();
		private bool _manageScrollCounts;
		private int _version;

		#endregion //Member Variables

		#region Constructors

		/// <summary>
		/// Initializes a new <see cref="SparseArray"/>.
		/// </summary>
		/// <param name="manageItemsScrollCount">True if the items occupy scroll positions whose count may change.</param>
		public SparseArray( bool manageItemsScrollCount )
		{
			this._manageScrollCounts = manageItemsScrollCount;
		}

		#endregion //Constructors

		#region Properties

		#region Count

		/// <summary>
		/// Returns the number of slots, empty or not.
		/// </summary>
		public int Count
		{
			get { return this._items.Count; }
		}

		#endregion //Count

		#region Indexer

		/// <summary>
		/// Gets or sets the item in a slot (null for an empty slot).
		/// </summary>
		public object this[int index]
		{
			get { return this._items[index]; }
			set
			{
				object oldItem = this._items[index];

				if ( oldItem == value )
					return;

				this._items[index] = value;

				if ( null != value )
					this.SetOwnerData( value, index );

				// filling a slot does not move the other slots, so enumerations may go on
				this.OnScrollCountChanged( );
			}
		}

		#endregion //Indexer

		#region NonNullItems

		/// <summary>
		/// Enumerates the items of the non-empty slots, in order.
		/// </summary>
		public IEnumerable NonNullItems
		{
			get
			{
				int version = this._version;

				for ( int i = 0; i < this._items.Count; i++ )
				{
					if ( version != this._version )
						throw new InvalidOperationException( "The collection was modified while it was enumerated." );

					object item = this._items[i];

					if ( null != item )
						yield return item;
				}
			}
		}

		#endregion //NonNullItems

		#endregion //Properties

		#region Methods

		#region Add

		/// <summary>
		/// Appends an item and returns its index.
		/// </summary>
		public int Add( object item )
		{
			this.Insert( this._items.Count, item );
			return this._items.Count - 1;
		}

		#endregion //Add

		#region AddRange

		/// <summary>
		/// Appends the specified items.
		/// </summary>
		public void AddRange( ICollection items )
		{
			if ( null == items )
				throw new ArgumentNullException( "items" );

			int index = this._items.Count;

			foreach ( object item in items )
			{
				this._items.Add( item );

				if ( null != item )
					this.SetOwnerData( item, index );

				index++;
			}

			this.OnItemsChanged( );
		}

		#endregion //AddRange

		#region Clear

		/// <summary>
		/// Removes all slots.
		/// </summary>
		public void Clear( )
		{
			this._items.Clear( );
			this.OnItemsChanged( );
		}

		#endregion //Clear

		#region Compact

		/// <summary>
		/// Releases the unused storage of the array.
		/// </summary>
		public void Compact( )
		{
			this._items.TrimExcess( );
		}

		#endregion //Compact

		#region Contains

		/// <summary>
		/// Returns true if the item is in the array.
		/// </summary>
		public bool Contains( object item )
		{
			return this.IndexOf( item ) >= 0;
		}

		#endregion //Contains

		#region CopyTo

		/// <summary>
		/// Copies all slots to the array, starting at the specified index.
		/// </summary>
		public void CopyTo( Array array, int index )
		{
			for ( int i = 0; i < this._items.Count; i++ )
				array.SetValue( this._items[i], index + i );
		}

		#endregion //CopyTo

		#region DirtyScrollCount

		/// <summary>
		/// Marks the scroll count as dirty: when the array keeps the scroll count of its items, its owner is told through
		/// <see cref="OnScrollCountChanged"/> so that it counts the positions again.
		/// </summary>
		public void DirtyScrollCount( )
		{
			if ( this._manageScrollCounts )
				this.OnScrollCountChanged( );
		}

		#endregion //DirtyScrollCount

		#region Expand

		/// <summary>
		/// Adds empty slots at the end until the array has the specified count.
		/// </summary>
		public void Expand( int newCount )
		{
			if ( newCount <= this._items.Count )
				return;

			if ( this._items.Capacity < newCount )
				this._items.Capacity = newCount;

			while ( this._items.Count < newCount )
				this._items.Add( null );

			this.OnItemsChanged( );
		}

		#endregion //Expand

		#region GetEnumerator

		/// <summary>
		/// Enumerates all slots, including empty ones.
		/// </summary>
		public IEnumerator GetEnumerator( )
		{
			return this._items.GetEnumerator( );
		}

		#endregion //GetEnumerator

		#region GetOwnerData

		/// <summary>
		/// Returns the data this array stored on the item (see <see cref="ISparseArrayItem"/>).
		/// </summary>
		protected virtual object GetOwnerData( object item )
		{
			ISparseArrayItem sparseItem = item as ISparseArrayItem;

			return null != sparseItem ? sparseItem.GetOwnerData( this ) : null;
		}

		#endregion //GetOwnerData

		#region IndexOf

		/// <summary>
		/// Returns the index of the item, or -1 if it is not in the array.
		/// </summary>
		public int IndexOf( object item )
		{
			if ( null == item )
				return -1;

			object ownerData = this.GetOwnerData( item );

			if ( ownerData is int )
			{
				int hint = (int)ownerData;

				if ( hint >= 0 && hint < this._items.Count && object.ReferenceEquals( this._items[hint], item ) )
					return hint;
			}

			// items are found by reference (an item may define Equals by its content)
			List<object> items = this._items;

			for ( int i = 0, count = items.Count; i < count; i++ )
			{
				if ( object.ReferenceEquals( items[i], item ) )
				{
					this.SetOwnerData( item, i );
					return i;
				}
			}

			return -1;
		}

		#endregion //IndexOf

		#region Insert

		/// <summary>
		/// Inserts an item (or an empty slot when null) at the specified index.
		/// </summary>
		public void Insert( int index, object item )
		{
			this._items.Insert( index, item );

			if ( null != item )
				this.SetOwnerData( item, index );

			this.OnItemsChanged( );
		}

		#endregion //Insert

		#region NotifyItemScrollCountChanged

		/// <summary>
		/// Called when the number of scroll positions occupied by an item has changed.
		/// </summary>
		public void NotifyItemScrollCountChanged( object item )
		{
			this.DirtyScrollCount( );
		}

		#endregion //NotifyItemScrollCountChanged

		#region OnItemsChanged

		/// <summary>
		/// Called after slots were added, removed or reordered.
		/// </summary>
		protected virtual void OnItemsChanged( )
		{
			this._version++;
			this.OnScrollCountChanged( );
		}

		#endregion //OnItemsChanged

		#region OnScrollCountChanged

		/// <summary>
		/// Called when the scroll count of the array may have changed.
		/// </summary>
		protected virtual void OnScrollCountChanged( )
		{
		}

		#endregion //OnScrollCountChanged

		#region Remove

		/// <summary>
		/// Removes the item if it is in the array.
		/// </summary>
		public void Remove( object item )
		{
			int index = this.IndexOf( item );

			if ( index >= 0 )
				this.RemoveAt( index );
		}

		#endregion //Remove

		#region RemoveAt

		/// <summary>
		/// Removes the slot at the specified index.
		/// </summary>
		public void RemoveAt( int index )
		{
			this._items.RemoveAt( index );
			this.OnItemsChanged( );
		}

		#endregion //RemoveAt

		#region SetOwnerData

		/// <summary>
		/// Stores this array's data on the item (see <see cref="ISparseArrayItem"/>).
		/// </summary>
		protected virtual void SetOwnerData( object item, object ownerData )
		{
			ISparseArrayItem sparseItem = item as ISparseArrayItem;

			if ( null != sparseItem )
				sparseItem.SetOwnerData( ownerData, this );
		}

		#endregion //SetOwnerData

		#region Sort

		/// <summary>
		/// Sorts the items with a stable sort; empty slots go to the end.
		/// </summary>
		public void Sort( IComparer comparer )
		{
			if ( null == comparer )
				throw new ArgumentNullException( "comparer" );

			List<object> nonNull = new List<object>( this._items.Count );
			int nullCount = 0;

			foreach ( object item in this._items )
			{
				if ( null == item )
					nullCount++;
				else
					nonNull.Add( item );
			}

			object[] sorted = nonNull.ToArray( );
			object[] work = new object[sorted.Length];
			MergeSort( sorted, work, 0, sorted.Length, comparer );

			this._items.Clear( );

			for ( int i = 0; i < sorted.Length; i++ )
			{
				this._items.Add( sorted[i] );
				this.SetOwnerData( sorted[i], i );
			}

			for ( int i = 0; i < nullCount; i++ )
				this._items.Add( null );

			this.OnItemsChanged( );
		}

		private static void MergeSort( object[] items, object[] work, int start, int end, IComparer comparer )
		{
			if ( end - start < 2 )
				return;

			int mid = ( start + end ) / 2;
			MergeSort( items, work, start, mid, comparer );
			MergeSort( items, work, mid, end, comparer );

			int i = start, j = mid, k = start;

			while ( i < mid && j < end )
			{
				if ( comparer.Compare( items[j], items[i] ) < 0 )
					work[k++] = items[j++];
				else
					work[k++] = items[i++];
			}

			while ( i < mid )
				work[k++] = items[i++];

			while ( j < end )
				work[k++] = items[j++];

			Array.Copy( work, start, items, start, end - start );
		}

		#endregion //Sort

		#region ToArray

		/// <summary>
		/// Returns the slots as an array of the specified element type.
		/// </summary>
		/// <param name="nonNullItemsOnly">True to leave out the empty slots.</param>
		/// <param name="elementType">The element type of the returned array.</param>
		public Array ToArray( bool nonNullItemsOnly, Type elementType )
		{
			List<object> list = new List<object>( this._items.Count );

			foreach ( object item in this._items )
			{
				if ( null != item || !nonNullItemsOnly )
					list.Add( item );
			}

			Array array = Array.CreateInstance( elementType, list.Count );

			for ( int i = 0; i < list.Count; i++ )
				array.SetValue( list[i], i );

			return array;
		}

		#endregion //ToArray

		#endregion //Methods

		#region IList

		int IList.Add( object value )
		{
			return this.Add( value );
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		bool IList.IsReadOnly
		{
			get { return false; }
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return this; }
		}

		#endregion //IList
	}
}
