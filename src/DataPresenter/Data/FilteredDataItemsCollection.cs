using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A bindable view of the data items of a <see cref="RecordManager"/> whose records are not filtered out (and not
	/// hidden), in the order of <see cref="RecordManager.Sorted"/>.
	/// </summary>
	/// <seealso cref="RecordManager.FilteredInDataItems"/>
	public class FilteredDataItemsCollection : ICollectionView, IList
	{
		#region Member Variables

		private RecordManager _recordManager;
		private List<DataRecord> _records;
		private int _underlyingDataVersion;
		private int _collectionVersion;
		private int _filterVersion;
		private int _currentPosition = -1;
		private object _currentItem;
		private CultureInfo _culture;
		private int _deferRefreshCount;

		#endregion //Member Variables

		#region Constructor

		internal FilteredDataItemsCollection( RecordManager recordManager )
		{
			if ( null == recordManager )
				throw new ArgumentNullException( "recordManager" );

			this._recordManager = recordManager;
			this.SyncVersions( );
		}

		#endregion //Constructor

		#region Events

		/// <summary>
		/// Occurs when the filtered-in items change.
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged;

		/// <summary>
		/// Occurs after the current item changed.
		/// </summary>
		public event EventHandler CurrentChanged;

		/// <summary>
		/// Occurs before the current item changes.
		/// </summary>
		public event CurrentChangingEventHandler CurrentChanging;

		#endregion //Events

		#region Properties

		#region Public Properties

		/// <summary>
		/// Returns false: the items are filtered by the record filters of the record manager.
		/// </summary>
		public bool CanFilter
		{
			get { return false; }
		}

		/// <summary>
		/// Returns false.
		/// </summary>
		public bool CanGroup
		{
			get { return false; }
		}

		/// <summary>
		/// Returns false: the items follow the sort order of the records.
		/// </summary>
		public bool CanSort
		{
			get { return false; }
		}

		/// <summary>
		/// Returns the number of filtered-in items.
		/// </summary>
		public int Count
		{
			get { return this.Records.Count; }
		}

		/// <summary>
		/// Gets or sets the culture of the view.
		/// </summary>
		public CultureInfo Culture
		{
			get { return this._culture; }
			set { this._culture = value; }
		}

		/// <summary>
		/// Returns the current item.
		/// </summary>
		public object CurrentItem
		{
			get
			{
				this.EnsureCurrency( );
				return this._currentItem;
			}
		}

		/// <summary>
		/// Returns the position of the current item.
		/// </summary>
		public int CurrentPosition
		{
			get
			{
				this.EnsureCurrency( );
				return this._currentPosition;
			}
		}

		/// <summary>
		/// Not supported (see <see cref="CanFilter"/>).
		/// </summary>
		public Predicate<object> Filter
		{
			get { return null; }
			set { throw new NotSupportedException( ); }
		}

		/// <summary>
		/// Returns null: the view does not group.
		/// </summary>
		public System.Collections.ObjectModel.ObservableCollection<GroupDescription> GroupDescriptions
		{
			get { return null; }
		}

		/// <summary>
		/// Returns null: the view does not group.
		/// </summary>
		public System.Collections.ObjectModel.ReadOnlyObservableCollection<object> Groups
		{
			get { return null; }
		}

		/// <summary>
		/// Returns true if the current position is after the last item.
		/// </summary>
		public bool IsCurrentAfterLast
		{
			get { return this.CurrentPosition >= this.Count; }
		}

		/// <summary>
		/// Returns true if the current position is before the first item.
		/// </summary>
		public bool IsCurrentBeforeFirst
		{
			get { return this.CurrentPosition < 0; }
		}

		/// <summary>
		/// Returns true if no item is filtered in.
		/// </summary>
		public bool IsEmpty
		{
			get { return this.Count == 0; }
		}

		/// <summary>
		/// Returns the data item at the specified index.
		/// </summary>
		public object this[int index]
		{
			get { return this.Records[index].DataItem; }
			set { throw new NotSupportedException( ); }
		}

		/// <summary>
		/// Returns an empty collection: the view follows the sort order of the records.
		/// </summary>
		public SortDescriptionCollection SortDescriptions
		{
			get { return SortDescriptionCollection.Empty; }
		}

		/// <summary>
		/// Returns the data source of the record manager.
		/// </summary>
		public IEnumerable SourceCollection
		{
			get { return this._recordManager.DataSource; }
		}

		#endregion //Public Properties

		#region Private Properties

		// the filtered-in records, gathered when first needed after a change
		private List<DataRecord> Records
		{
			get
			{
				if ( null == this._records )
				{
					List<DataRecord> records = new List<DataRecord>( );

					foreach ( DataRecord record in this._recordManager.Sorted )
					{
						if ( IsIncluded( record ) )
							records.Add( record );
					}

					this._records = records;
				}

				return this._records;
			}
		}

		#endregion //Private Properties

		#endregion //Properties

		#region Methods

		#region Public Methods

		/// <summary>
		/// Returns true if the item is filtered in.
		/// </summary>
		public bool Contains( object item )
		{
			return this.IndexOf( item ) >= 0;
		}

		/// <summary>
		/// Delays refreshing the view until the returned object is disposed.
		/// </summary>
		public IDisposable DeferRefresh( )
		{
			this._deferRefreshCount++;
			return new DeferHelper( this );
		}

		/// <summary>
		/// Enumerates the filtered-in items.
		/// </summary>
		public IEnumerator GetEnumerator( )
		{
			foreach ( DataRecord record in this.Records.ToArray( ) )
				yield return record.DataItem;
		}

		/// <summary>
		/// Returns the index of the item among the filtered-in items, or -1.
		/// </summary>
		public int IndexOf( object item )
		{
			List<DataRecord> records = this.Records;

			for ( int i = 0; i < records.Count; i++ )
			{
				if ( object.Equals( records[i].DataItem, item ) )
					return i;
			}

			return -1;
		}

		/// <summary>
		/// Makes the item the current item. Returns true if it is in the view.
		/// </summary>
		public bool MoveCurrentTo( object item )
		{
			int index = this.IndexOf( item );

			return this.MoveCurrentToPosition( index ) && index >= 0;
		}

		/// <summary>
		/// Makes the first item the current item.
		/// </summary>
		public bool MoveCurrentToFirst( )
		{
			return this.MoveCurrentToPosition( 0 );
		}

		/// <summary>
		/// Makes the last item the current item.
		/// </summary>
		public bool MoveCurrentToLast( )
		{
			return this.MoveCurrentToPosition( this.Count - 1 );
		}

		/// <summary>
		/// Makes the next item the current item.
		/// </summary>
		public bool MoveCurrentToNext( )
		{
			return this.CurrentPosition < this.Count && this.MoveCurrentToPosition( this.CurrentPosition + 1 );
		}

		/// <summary>
		/// Makes the item at the position the current item (-1 or Count for before first / after last).
		/// </summary>
		public bool MoveCurrentToPosition( int position )
		{
			int count = this.Count;

			if ( position < -1 || position > count )
				throw new ArgumentOutOfRangeException( "position" );

			this.EnsureCurrency( );

			if ( position == this._currentPosition )
				return this.IsCurrentInView( );

			CurrentChangingEventArgs changing = new CurrentChangingEventArgs( true );
			CurrentChangingEventHandler changingHandler = this.CurrentChanging;

			if ( null != changingHandler )
				changingHandler( this, changing );

			if ( changing.Cancel )
				return this.IsCurrentInView( );

			this._currentPosition = position;
			this._currentItem = position >= 0 && position < count ? this[position] : null;

			EventHandler changedHandler = this.CurrentChanged;

			if ( null != changedHandler )
				changedHandler( this, EventArgs.Empty );

			return this.IsCurrentInView( );
		}

		/// <summary>
		/// Makes the previous item the current item.
		/// </summary>
		public bool MoveCurrentToPrevious( )
		{
			return this.CurrentPosition >= 0 && this.MoveCurrentToPosition( this.CurrentPosition - 1 );
		}

		/// <summary>
		/// Gathers the filtered-in items again and raises a reset notification.
		/// </summary>
		public void Refresh( )
		{
			if ( this._deferRefreshCount > 0 )
				return;

			this._records = null;
			this.SyncVersions( );

			NotifyCollectionChangedEventHandler handler = this.CollectionChanged;

			if ( null != handler )
				handler( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Reset ) );
		}

		#endregion //Public Methods

		#region Internal Methods

		/// <summary>
		/// Called when a record of the record manager was filtered in or out.
		/// </summary>
		internal void OnRecordFilteredOutStateChanged( DataRecord record )
		{
			if ( null == record || null == this._records )
				return;

			bool isIncluded = IsIncluded( record );
			bool wasIncluded = this._records.Contains( record );

			if ( isIncluded != wasIncluded )
				this.Refresh( );
		}

		/// <summary>
		/// Refreshes the view if the data, the records or the record filters changed since it was last refreshed.
		/// </summary>
		internal void VerifyVersion( )
		{
			RecordManager rm = this._recordManager;

			if ( this._underlyingDataVersion != rm.UnderlyingDataVersion ||
				this._collectionVersion != rm.SortedInternal.CollectionVersion ||
				this._filterVersion != ViewableRecordCollection.GetFilterVersion( rm.RecordFiltersResolvedIfAllocated ) )
			{
				this.Refresh( );
			}
		}

		#endregion //Internal Methods

		#region Private Methods

		private void EnsureCurrency( )
		{
			List<DataRecord> records = this.Records;

			// keep the current item when it is still in the view, else fall back to the first item
			int index = null != this._currentItem ? this.IndexOf( this._currentItem ) : -1;

			if ( index >= 0 )
				this._currentPosition = index;
			else if ( records.Count > 0 )
			{
				this._currentPosition = Math.Max( 0, Math.Min( this._currentPosition, records.Count - 1 ) );
				this._currentItem = records[this._currentPosition].DataItem;
			}
			else
			{
				this._currentPosition = -1;
				this._currentItem = null;
			}
		}

		private static bool IsIncluded( DataRecord record )
		{
			if ( null == record || record.IsAddRecord )
				return false;

			return true != record.IsFilteredOut && record.VisibilityResolved != Visibility.Collapsed;
		}

		private bool IsCurrentInView( )
		{
			return this._currentPosition >= 0 && this._currentPosition < this.Count;
		}

		private void SyncVersions( )
		{
			RecordManager rm = this._recordManager;

			this._underlyingDataVersion = rm.UnderlyingDataVersion;
			this._collectionVersion = rm.SortedInternal.CollectionVersion;
			this._filterVersion = ViewableRecordCollection.GetFilterVersion( rm.RecordFiltersResolvedIfAllocated );
		}

		#endregion //Private Methods

		#endregion //Methods

		#region IList

		bool IList.IsFixedSize
		{
			get { return true; }
		}

		bool IList.IsReadOnly
		{
			get { return true; }
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return this; }
		}

		int IList.Add( object value )
		{
			throw new NotSupportedException( );
		}

		void IList.Clear( )
		{
			throw new NotSupportedException( );
		}

		void IList.Insert( int index, object value )
		{
			throw new NotSupportedException( );
		}

		void IList.Remove( object value )
		{
			throw new NotSupportedException( );
		}

		void IList.RemoveAt( int index )
		{
			throw new NotSupportedException( );
		}

		void ICollection.CopyTo( Array array, int index )
		{
			List<DataRecord> records = this.Records;

			for ( int i = 0; i < records.Count; i++ )
				array.SetValue( records[i].DataItem, index + i );
		}

		#endregion //IList

		#region DeferHelper

		private class DeferHelper : IDisposable
		{
			private FilteredDataItemsCollection _owner;

			internal DeferHelper( FilteredDataItemsCollection owner )
			{
				this._owner = owner;
			}

			public void Dispose( )
			{
				if ( null == this._owner )
					return;

				this._owner._deferRefreshCount--;
				this._owner.Refresh( );
				this._owner = null;
			}
		}

		#endregion //DeferHelper
	}
}
