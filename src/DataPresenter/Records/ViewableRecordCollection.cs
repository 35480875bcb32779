using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using Infragistics.Collections;
using Infragistics.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The records of a <see cref="RecordCollectionBase"/> that a view shows, in display order.
	/// </summary>
	/// <remarks>
	/// <para class="body">Filtered-out records whose filter action hides them and collapsed records are left out. The
	/// special records (header, filter, add and summary records) are placed on top or at the bottom, records fixed to
	/// the top or bottom follow/precede them, and the scrollable records come in between in the order of the underlying
	/// collection. The collection raises <see cref="CollectionChanged"/> for the panels that show it.</para>
	/// </remarks>
	public class ViewableRecordCollection : RecordListBase, INotifyCollectionChanged, INotifyPropertyChanged
	{
		#region Member Variables

		private RecordCollectionBase _records;

		// display order; null when it has to be built again
		private List<Record> _list;
		private int[] _scrollPositions;
		private int _countOfSpecialRecordsOnTop;
		private int _countOfSpecialRecordsOnBottom;
		private int _countOfFixedRecordsOnTop;
		private int _countOfFixedRecordsOnBottom;
		private int _countOfNonSpecialRecords;

		// special records
		private List<Record> _specialRecordsOnTop;
		private List<Record> _specialRecordsOnBottom;
		private FieldLayout _specialRecordsFieldLayout;
		private int _specialRecordsVersion = -1;
		private HeaderRecord _headerRecord;
		private FilterRecord _filterRecord;
		private SummaryRecord _summaryRecord;

		// data records fixed to the top and bottom, in the order they were fixed
		private List<Record> _fixedRecordsOnTop = new List<Record>( );
		private List<Record> _fixedRecordsOnBottom = new List<Record>( );
		private bool _fixedRecordOrderDirty;

		private List<DataRecord> _recordsInsertedAtTop;

		private int _filterVersion = int.MinValue;
		private ResolvedRecordFilterCollection _filterVersionSource;
		private bool _isEvaluatingFilters;
		private bool _scrollCountDirtiedWhileEvaluating;
		private bool _isBuildingList;

		private WeakReference _lastRecordList;

		#endregion //Member Variables

		#region Constructor

		internal ViewableRecordCollection( RecordCollectionBase records )
		{
			if ( null == records )
				throw new ArgumentNullException( "records" );

			this._records = records;
		}

		#endregion //Constructor

		#region Events

		/// <summary>
		/// Occurs when the viewable records change.
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged;

		/// <summary>
		/// Occurs when a property (Count, ScrollCount, ...) changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion //Events

		#region Properties

		#region Public Properties

		#region Count

		/// <summary>
		/// Returns the number of viewable records, special records included.
		/// </summary>
		public override int Count
		{
			get { return this.EnsureList( true ).Count; }
		}

		#endregion //Count

		#region CountOfFixedRecordsOnBottom

		/// <summary>
		/// Returns the number of records at the end of the collection that are fixed to the bottom.
		/// </summary>
		public int CountOfFixedRecordsOnBottom
		{
			get
			{
				this.EnsureList( true );
				return this._countOfFixedRecordsOnBottom;
			}
		}

		#endregion //CountOfFixedRecordsOnBottom

		#region CountOfFixedRecordsOnTop

		/// <summary>
		/// Returns the number of records at the start of the collection that are fixed to the top.
		/// </summary>
		public int CountOfFixedRecordsOnTop
		{
			get
			{
				this.EnsureList( true );
				return this._countOfFixedRecordsOnTop;
			}
		}

		#endregion //CountOfFixedRecordsOnTop

		#region CountOfNonSpecialRecords

		/// <summary>
		/// Returns the number of viewable records that are not special records.
		/// </summary>
		public int CountOfNonSpecialRecords
		{
			get
			{
				this.EnsureList( true );
				return this._countOfNonSpecialRecords;
			}
		}

		#endregion //CountOfNonSpecialRecords

		#region CountOfSpecialRecordsOnTop

		/// <summary>
		/// Returns the number of special records placed before the other records.
		/// </summary>
		public int CountOfSpecialRecordsOnTop
		{
			get
			{
				this.EnsureList( true );
				return this._countOfSpecialRecordsOnTop;
			}
		}

		#endregion //CountOfSpecialRecordsOnTop

		#region Indexer

		/// <summary>
		/// Returns the viewable record at the specified index.
		/// </summary>
		public override Record this[int index]
		{
			get { return this.EnsureList( true )[index]; }
		}

		#endregion //Indexer

		#region ScrollCount

		/// <summary>
		/// Returns the number of scroll positions the viewable records occupy, expanded descendants included.
		/// </summary>
		public int ScrollCount
		{
			get
			{
				int[] positions = this.EnsureScrollPositions( );
				return positions[positions.Length - 1];
			}
		}

		#endregion //ScrollCount

		#endregion //Public Properties

		#region Internal Properties

		#region LastRecordList

		/// <summary>
		/// The <see cref="RecordListControl"/> that last displayed these records.
		/// </summary>
		internal RecordListControl LastRecordList
		{
			get { return null != this._lastRecordList ? this._lastRecordList.Target as RecordListControl : null; }
			set
			{
				this._lastRecordList = null != value ? new WeakReference( value ) : null;
				this._records.LastRecordList = value;
			}
		}

		#endregion //LastRecordList

		#region RecordCollectionSparseArray

		/// <summary>
		/// Returns the sparse array of the underlying record collection.
		/// </summary>
		internal MainRecordSparseArray RecordCollectionSparseArray
		{
			get { return this._records.SparseArray as MainRecordSparseArray; }
		}

		#endregion //RecordCollectionSparseArray

		#region RecordsInsertedAtTop

		/// <summary>
		/// The records added through an add record on top; they stay right below the special records until the
		/// cache is cleared (e.g. by sorting again).
		/// </summary>
		internal List<DataRecord> RecordsInsertedAtTop
		{
			get
			{
				if ( null == this._recordsInsertedAtTop )
					this._recordsInsertedAtTop = new List<DataRecord>( );

				return this._recordsInsertedAtTop;
			}
		}

		#endregion //RecordsInsertedAtTop

		#region ShouldRaiseCollectionNotifications

		/// <summary>
		/// Returns true if the records should raise change notifications through this collection.
		/// </summary>
		internal bool ShouldRaiseCollectionNotifications
		{
			// while the filters are evaluated one reset is raised at the end instead of a notification per record
			get { return null != this.CollectionChanged && !this._isEvaluatingFilters; }
		}

		#endregion //ShouldRaiseCollectionNotifications

		#region IsEvaluatingFilters

		/// <summary>
		/// Returns true while the record filters are being evaluated for the records of the collection.
		/// </summary>
		internal bool IsEvaluatingFilters
		{
			get { return this._isEvaluatingFilters; }
		}

		#endregion //IsEvaluatingFilters

		#endregion //Internal Properties

		#region Private Properties

		private RecordManager RecordManager
		{
			get { return this._records.ParentRecordManager; }
		}

		#endregion //Private Properties

		#endregion //Properties

		#region Methods

		#region Public Methods

		#region GetEnumerator

		/// <summary>
		/// Enumerates the viewable records in display order.
		/// </summary>
		public override IEnumerator<Record> GetEnumerator( )
		{
			return new List<Record>( this.EnsureList( true ) ).GetEnumerator( );
		}

		#endregion //GetEnumerator

		#region IndexOf

		/// <summary>
		/// Returns the index of the record among the viewable records, or -1.
		/// </summary>
		public override int IndexOf( Record record )
		{
			return this.GetIndexOf( record, true );
		}

		#endregion //IndexOf

		#endregion //Public Methods

		#region Internal Methods

		#region ClearCachedRecordsOnTop

		/// <summary>
		/// Forgets the records that were added on top so that they take their sorted place.
		/// </summary>
		internal void ClearCachedRecordsOnTop( )
		{
			if ( null != this._recordsInsertedAtTop && this._recordsInsertedAtTop.Count > 0 )
			{
				this._recordsInsertedAtTop.Clear( );
				this.DirtyList( );
			}
		}

		#endregion //ClearCachedRecordsOnTop

		#region ClearFixedRecords

		/// <summary>
		/// Empties the lists of records fixed to the top and bottom.
		/// </summary>
		internal void ClearFixedRecords( )
		{
			if ( this._fixedRecordsOnTop.Count == 0 && this._fixedRecordsOnBottom.Count == 0 )
				return;

			this._fixedRecordsOnTop.Clear( );
			this._fixedRecordsOnBottom.Clear( );
			this.DirtyList( );
		}

		#endregion //ClearFixedRecords

		#region DirtyFixedRecordOrder

		/// <summary>
		/// Marks the order of the fixed records as dirty so that it follows the sort order again.
		/// </summary>
		internal void DirtyFixedRecordOrder( )
		{
			this._fixedRecordOrderDirty = true;
			this.DirtyList( );
		}

		#endregion //DirtyFixedRecordOrder

		#region DirtyList

		/// <summary>
		/// Marks the display order as dirty; it is built again when next asked for.
		/// </summary>
		internal void DirtyList( )
		{
			if ( this._isBuildingList )
				return;

			this._list = null;
			this._scrollPositions = null;
		}

		#endregion //DirtyList

		#region DirtySpecialRecords

		/// <summary>
		/// Marks the special records as dirty so that they are worked out again, and notifies the listeners.
		/// </summary>
		/// <param name="suppressNotification">True to not raise a reset notification.</param>
		internal void DirtySpecialRecords( bool suppressNotification )
		{
			this._specialRecordsOnTop = null;
			this._specialRecordsOnBottom = null;
			this.DirtyList( );

			if ( !suppressNotification )
				this.RaiseChangeEvents( false );
		}

		#endregion //DirtySpecialRecords

		#region EnsureFiltersEvaluated

		/// <summary>
		/// Evaluates the record filters for the records of the collection that need it. Returns false if the
		/// filters could not be evaluated now (e.g. while they are being evaluated).
		/// </summary>
		internal bool EnsureFiltersEvaluated( )
		{
			if ( this._isEvaluatingFilters )
				return false;

			RecordManager rm = this.RecordManager;

			if ( null == rm )
				return false;

			this._isEvaluatingFilters = true;
			bool anyChanged = false;

			try
			{
				ResolvedRecordFilterCollection filters = rm.RecordFiltersResolved;
				int version = GetFilterVersion( filters );
				bool refilterAll = filters != this._filterVersionSource || version != this._filterVersion;

				this._filterVersionSource = filters;
				this._filterVersion = version;

				FilterEvaluationMode mode = rm.FilterEvaluationModeResolved;

				// with UseCollectionView the data source's collection view filters the items by the criteria; it is told
				// after the evaluation, since it then resets the records
				ICollectionView view = refilterAll && FilterEvaluationMode.UseCollectionView == mode && this._records == rm.CurrentInternal
					? VUtils.GetCollectionView( rm ) : null;

				if ( null != view && view.CanFilter )
				{
					rm.DataPresenter.Dispatcher.BeginInvoke( DispatcherPriority.Normal, new GridUtilities.MethodDelegate( delegate
					{
						if ( null != rm.FieldLayout && filters.HasActiveFilters( rm.FieldLayout ) )
							view.Filter = delegate( object item ) { return DoesItemMeetFilters( rm, item ); };
						else if ( null != view.Filter )
							view.Refresh( );
					} ) );
				}

				// a snapshot: setting filter states raises notifications that may change the records
				foreach ( Record record in this._records.SparseArray.ToArray( false ) )
				{
					if ( record.IsSpecialRecord )
						continue;

					Record.FilterState state = record._cachedFilterState;

					if ( ( state & Record.FilterState.NeverFilter ) != 0 || ( state & Record.FilterState.FilterSuspended ) != 0 )
						continue;

					if ( refilterAll )
						record._cachedFilterState |= Record.FilterState.NeedsToRefilter;
					else if ( ( state & Record.FilterState.NeedsToRefilter ) == 0 )
						continue;

					Record.FilterState before = record._cachedFilterState & ~Record.FilterState.NeedsToRefilter;

					record._cachedFilterState &= ~Record.FilterState.NeedsToRefilter;

					GroupByRecord gbr = record as GroupByRecord;

					if ( null != gbr )
						gbr.ApplyFiltersHelper( true );
					else
					{
						DataRecord dr = record as DataRecord;

						if ( null == dr )
							continue;

						Record.FilterState newState = 0;
						FieldLayout fl = dr.FieldLayout;

						if ( null != filters && null != fl && filters.HasActiveFilters( fl ) &&
							FilterEvaluationMode.Manual != mode && FilterEvaluationMode.UseCollectionView != mode )
						{
							newState = DoesRecordMeetFilters( rm, dr, null ) ? Record.FilterState.FilteredIn : Record.FilterState.FilteredOut;
						}

						dr.InternalSetFilterState( newState, true );
					}

					// only a record that got filtered in or out changes what is shown
					if ( ( record._cachedFilterState & Record.FilterState.FilteredOut ) != ( before & Record.FilterState.FilteredOut ) )
						anyChanged = true;
				}

				if ( anyChanged )
					this.DirtyList( );
			}
			finally
			{
				this._isEvaluatingFilters = false;
			}

			if ( this._scrollCountDirtiedWhileEvaluating )
			{
				this._scrollCountDirtiedWhileEvaluating = false;

				Record parentRecord = this._records.ParentRecord;

				if ( null != parentRecord )
					parentRecord.DirtyScrollCount( );

				this.OnScrollCountDirtied( );
			}

			if ( anyChanged && null != this.CollectionChanged )
				this.RaiseChangeEvents( false );

			return true;
		}

		#endregion //EnsureFiltersEvaluated

		#region GetIndexOf

		/// <summary>
		/// Returns the index of the record among the viewable records, or -1.
		/// </summary>
		/// <param name="record">The record.</param>
		/// <param name="verifyFiltering">True to evaluate pending record filters before building the display order.</param>
		internal int GetIndexOf( Record record, bool verifyFiltering )
		{
			if ( null == record )
				return -1;

			return this.EnsureList( verifyFiltering ).IndexOf( record );
		}

		#endregion //GetIndexOf

		#region GetRecordAtScrollPosition

		/// <summary>
		/// Returns the record at the specified scroll position, where an expanded record is followed (or preceded)
		/// by the scroll positions of its descendants.
		/// </summary>
		internal Record GetRecordAtScrollPosition( int scrollPosition )
		{
			int[] positions = this.EnsureScrollPositions( );
			List<Record> list = this._list;

			if ( scrollPosition < 0 || scrollPosition >= positions[positions.Length - 1] )
				return null;

			int lo = 0, hi = list.Count - 1;

			while ( lo < hi )
			{
				int mid = ( lo + hi + 1 ) / 2;

				if ( positions[mid] <= scrollPosition )
					lo = mid;
				else
					hi = mid - 1;
			}

			while ( lo < list.Count - 1 && positions[lo + 1] <= scrollPosition )
				lo++;

			Record record = list[lo];
			int offset = scrollPosition - positions[lo];

			if ( record.IsSpecialRecord )
				return 0 == offset ? record : null;

			return ( (ISparseArrayMultiItem)record ).GetItemAtScrollIndex( offset ) as Record;
		}

		#endregion //GetRecordAtScrollPosition

		#region GetScopedScrollIndexOfRecord

		/// <summary>
		/// Returns the scroll position of the record relative to the start of this collection, or -1.
		/// </summary>
		/// <param name="record">A record of this collection.</param>
		/// <param name="ignoreHiddenItemState">True to return the position a hidden record would have.</param>
		/// <param name="getMinOfRecordAndFirstChild">True to return the first position of the record and its
		/// descendants even when the descendants come before the record.</param>
		internal int GetScopedScrollIndexOfRecord( Record record, bool ignoreHiddenItemState, bool getMinOfRecordAndFirstChild )
		{
			if ( null == record )
				return -1;

			int[] positions = this.EnsureScrollPositions( );
			List<Record> list = this._list;
			int index = list.IndexOf( record );

			if ( index < 0 )
			{
				if ( !ignoreHiddenItemState )
					return -1;

				// a hidden record takes the position of the next viewable record that follows it in the collection
				int recordIndex = this._records.IndexOf( record );

				if ( recordIndex < 0 )
					return -1;

				RecordSparseArrayBase sparseArray = this._records.SparseArray;

				for ( int i = recordIndex + 1; i < sparseArray.Count; i++ )
				{
					Record next = sparseArray.GetItem( i, false );
					int nextIndex = null != next ? list.IndexOf( next ) : -1;

					if ( nextIndex >= 0 )
						return positions[nextIndex];
				}

				// none follows: it would come after the scrollable records
				return positions[Math.Max( 0, list.Count - this._countOfFixedRecordsOnBottom - this._countOfSpecialRecordsOnBottom )];
			}

			int position = positions[index];

			if ( !getMinOfRecordAndFirstChild && !record.IsSpecialRecord && record.OccupiesScrollPosition && !record.AreChildrenAfterParent )
				position += Math.Max( 0, ( positions[index + 1] - positions[index] ) - 1 );

			return position;
		}

		#endregion //GetScopedScrollIndexOfRecord

		#region GetSortedIndexFromUnsortedIndex

		/// <summary>
		/// Returns the index in this (sorted) collection that corresponds to the index of a record in the unsorted
		/// records of the record manager.
		/// </summary>
		internal int GetSortedIndexFromUnsortedIndex( int unsortedIndex )
		{
			RecordManager rm = this.RecordManager;
			RecordSparseArrayBase sorted = this._records.SparseArray;

			if ( null == rm )
				return Math.Max( 0, Math.Min( unsortedIndex, sorted.Count ) );

			DataRecordCollection unsorted = rm.UnsortedInternalVerify;

			if ( null != unsorted && unsortedIndex >= 0 && unsortedIndex < unsorted.SparseArray.Count )
			{
				Record record = unsorted.SparseArray.GetItem( unsortedIndex, false );

				if ( null != record )
				{
					int index = sorted.IndexOf( record );

					if ( index >= 0 )
						return index;
				}
			}

			// records not created yet keep the order of the data source
			return Math.Max( 0, Math.Min( unsortedIndex, sorted.Count ) );
		}

		#endregion //GetSortedIndexFromUnsortedIndex

		#region GetSpecialRecord

		/// <summary>
		/// Returns the special record of the specified type shown in this collection, or null.
		/// </summary>
		internal Record GetSpecialRecord( RecordType recordType )
		{
			this.EnsureSpecialRecords( );

			foreach ( List<Record> records in new List<Record>[] { this._specialRecordsOnTop, this._specialRecordsOnBottom } )
			{
				foreach ( Record record in records )
				{
					if ( record.RecordType == recordType )
						return record;
				}
			}

			return null;
		}

		#endregion //GetSpecialRecord

		#region InsertDataRecordInGroupBySlot

		/// <summary>
		/// Puts a data record into the group-by record it belongs to, creating the group (and nested groups) if needed.
		/// </summary>
		internal void InsertDataRecordInGroupBySlot( DataRecord record )
		{
			if ( null == record )
				return;

			RecordCollectionBase records = this._records;
			Field field = records.GroupByField;

			if ( null == field )
			{
				// group-by field layout records, or the data records themselves
				if ( records.RecordsType == RecordType.GroupByFieldLayout || records is GroupByRecordCollection )
				{
					foreach ( object item in records.SparseArray.NonNullItems )
					{
						GroupByRecord layoutGroup = item as GroupByRecord;

						if ( null != layoutGroup && layoutGroup.FieldLayout == record.FieldLayout )
						{
							layoutGroup.ChildRecords.ViewableRecords.InsertDataRecordInGroupBySlot( record );
							return;
						}
					}

					GroupByRecord newLayoutGroup = new GroupByRecord( record.FieldLayout, records );
					records.AddRecord( newLayoutGroup );
					newLayoutGroup.ChildRecords.ViewableRecords.InsertDataRecordInGroupBySlot( record );
					newLayoutGroup.FireInitializeRecord( );
					return;
				}

				if ( records.IndexOf( record ) >= 0 )
					return;

				record.InitializeParentCollection( records );
				records.InsertRecord( this.GetSortedInsertIndex( record ), record );
				RecordManager.DirtySummaryResults( null, null, records, null );
				return;
			}

			IGroupByEvaluator evaluator = field.GroupByEvaluatorResolved;

			foreach ( object item in records.SparseArray.NonNullItems )
			{
				GroupByRecord group = item as GroupByRecord;

				if ( null != group && group.DoesRecordMatchGroup( record, false, evaluator ) )
				{
					group.ChildRecords.ViewableRecords.InsertDataRecordInGroupBySlot( record );
					return;
				}
			}

			GroupByRecord newGroup = new GroupByRecord( field, records, GroupByEvaluatorFactory.GetCommonValue( evaluator, record.GetCellValue( field, CellValueType.EditAsType ) ) );
			newGroup.ChildRecords.ViewableRecords.InsertDataRecordInGroupBySlot( record );
			records.InsertRecord( this.GetSortedInsertIndex( newGroup ), newGroup );
			newGroup.FireInitializeRecord( );
		}

		#endregion //InsertDataRecordInGroupBySlot

		#region MoveRecord

		/// <summary>
		/// Moves a record of the underlying collection from one index to another and notifies the listeners.
		/// </summary>
		internal void MoveRecord( Record record, int newIndex, int oldIndex )
		{
			RecordSparseArrayBase sparseArray = this._records.SparseArray;

			if ( oldIndex < 0 || oldIndex >= sparseArray.Count || newIndex < 0 || newIndex >= sparseArray.Count )
				return;

			int oldViewableIndex = null != record ? this.IndexOf( record ) : -1;

			object item = sparseArray[oldIndex];
			sparseArray.RemoveAt( oldIndex );
			sparseArray.Insert( newIndex, item );

			this.DirtyList( );

			this._records.OnCollectionChanged( NotifyCollectionChangedAction.Move, item, newIndex, oldIndex );

			int newViewableIndex = null != record ? this.IndexOf( record ) : -1;

			if ( oldViewableIndex >= 0 && newViewableIndex >= 0 )
			{
				if ( oldViewableIndex != newViewableIndex )
					this.NotifyCollectionChanged( new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Move, record, newViewableIndex, oldViewableIndex ) );
			}
			else if ( oldViewableIndex >= 0 || newViewableIndex >= 0 )
				this.RaiseChangeEvents( false );
		}

		#endregion //MoveRecord

		#region OnFixedStatusChanged

		/// <summary>
		/// Moves the record to or from the lists of fixed records after its <see cref="Record.FixedLocation"/> changed.
		/// </summary>
		internal void OnFixedStatusChanged( Record record )
		{
			if ( null == record )
				return;

			this._fixedRecordsOnTop.Remove( record );
			this._fixedRecordsOnBottom.Remove( record );

			if ( !record.IsSpecialRecord )
			{
				if ( record.FixedLocation == FixedRecordLocation.FixedToTop )
					this._fixedRecordsOnTop.Add( record );
				else if ( record.FixedLocation == FixedRecordLocation.FixedToBottom )
					this._fixedRecordsOnBottom.Add( record );
			}

			this._fixedRecordOrderDirty = true;
			this.DirtyList( );
			this.RaiseChangeEvents( false );
		}

		#endregion //OnFixedStatusChanged

		#region OnRecordAdded

		/// <summary>
		/// Called by the underlying collection after a record was inserted into it.
		/// </summary>
		internal void OnRecordAdded( Record record )
		{
			this.DirtyList( );

			if ( null == record || this._records.IsUpdating || !this.ShouldRaiseCollectionNotifications )
				return;

			if ( record.FixedLocation == FixedRecordLocation.FixedToTop && !this._fixedRecordsOnTop.Contains( record ) )
				this._fixedRecordsOnTop.Add( record );
			else if ( record.FixedLocation == FixedRecordLocation.FixedToBottom && !this._fixedRecordsOnBottom.Contains( record ) )
				this._fixedRecordsOnBottom.Add( record );

			int index = this.GetIndexOf( record, false );

			if ( index >= 0 )
				this.NotifyCollectionChanged( new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Add, record, index ) );
		}

		#endregion //OnRecordAdded

		#region OnRecordRefreshSortPosition

		/// <summary>
		/// Moves the record to the place its sort values give it and notifies the listeners.
		/// </summary>
		internal void OnRecordRefreshSortPosition( Record record )
		{
			RecordSparseArrayBase sparseArray = this._records.SparseArray;
			int oldIndex = sparseArray.IndexOf( record );

			if ( oldIndex < 0 )
				return;

			// without sort criteria data records keep the order of the data source
			FieldLayout fl = record.FieldLayout;

			if ( !( record is GroupByRecord ) && ( null == fl || !fl.HasSortedFields ) )
				return;

			// remove it first so that the search does not compare the record with itself
			object item = sparseArray[oldIndex];
			int oldViewableIndex = this.GetIndexOf( record, false );
			sparseArray.RemoveAt( oldIndex );

			int newIndex = this.GetSortedInsertIndex( record );
			sparseArray.Insert( newIndex, item );

			this.DirtyList( );

			if ( newIndex == oldIndex )
				return;

			this._records.OnCollectionChanged( NotifyCollectionChangedAction.Move, item, newIndex, oldIndex );

			int newViewableIndex = this.GetIndexOf( record, false );

			if ( oldViewableIndex >= 0 && newViewableIndex >= 0 && oldViewableIndex != newViewableIndex )
				this.NotifyCollectionChanged( new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Move, record, newViewableIndex, oldViewableIndex ) );
		}

		#endregion //OnRecordRefreshSortPosition

		#region OnRecordRemoved

		/// <summary>
		/// Called by the underlying collection after a record was removed from it.
		/// </summary>
		internal void OnRecordRemoved( Record record )
		{
			if ( null != record )
			{
				this._fixedRecordsOnTop.Remove( record );
				this._fixedRecordsOnBottom.Remove( record );

				DataRecord dr = record as DataRecord;

				if ( null != dr && null != this._recordsInsertedAtTop )
					this._recordsInsertedAtTop.Remove( dr );
			}

			this.DirtyList( );
		}

		#endregion //OnRecordRemoved

		#region OnRecordVisibilityChanged

		/// <summary>
		/// Notifies the listeners after the resolved visibility of a record changed.
		/// </summary>
		/// <param name="record">The record.</param>
		/// <param name="prevVisibility">Its resolved visibility before the change.</param>
		/// <param name="prevIndex">Its viewable index before the change, or -1.</param>
		internal void OnRecordVisibilityChanged( Record record, Visibility prevVisibility, int prevIndex )
		{
			this.DirtyList( );

			int newIndex = this.GetIndexOf( record, false );

			if ( prevIndex < 0 && newIndex < 0 )
				return;

			NotifyCollectionChangedEventArgs args;

			if ( prevIndex < 0 )
				args = new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Add, record, newIndex );
			else if ( newIndex < 0 )
				args = new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Remove, record, prevIndex );
			else if ( newIndex != prevIndex )
				args = new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Move, record, newIndex, prevIndex );
			else
				return;

			this.NotifyCollectionChanged( args );
		}

		#endregion //OnRecordVisibilityChanged

		#region OnScrollCountDirtied

		/// <summary>
		/// Called when the scroll count of a record of the collection may have changed.
		/// </summary>
		internal void OnScrollCountDirtied( )
		{
			// records created while the display order is built do not change what the listeners were told
			if ( this._isBuildingList )
				return;

			this.DirtyList( );

			// while the filters are evaluated the change is reported once at the end
			if ( this._isEvaluatingFilters )
			{
				this._scrollCountDirtiedWhileEvaluating = true;
				return;
			}

			RecordManager rm = this.RecordManager;

			if ( null != rm && null != rm._beginUpdateInfo )
			{
				rm._beginUpdateInfo._scrollCountDirtied = true;
				return;
			}

			this.OnScrollCountDirtiedHelper( );
		}

		/// <summary>
		/// Raises the property change notification for <see cref="ScrollCount"/>.
		/// </summary>
		internal void OnScrollCountDirtiedHelper( )
		{
			this._scrollPositions = null;
			this.RaisePropertyChangedEvent( "ScrollCount" );
		}

		#endregion //OnScrollCountDirtied

		#region RaiseChangeEvents

		/// <summary>
		/// Builds the display order again and raises a reset notification.
		/// </summary>
		/// <param name="dirtySpecialRecords">True to also work out the special records again.</param>
		internal void RaiseChangeEvents( bool dirtySpecialRecords )
		{
			if ( dirtySpecialRecords )
			{
				this._specialRecordsOnTop = null;
				this._specialRecordsOnBottom = null;
			}

			this.DirtyList( );

			this.NotifyCollectionChanged( new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Reset ) );
		}

		#endregion //RaiseChangeEvents

		#region RaiseCollectionChanged

		/// <summary>
		/// Raises <see cref="CollectionChanged"/> and the related property notifications now.
		/// </summary>
		internal void RaiseCollectionChanged( NotifyCollectionChangedEventArgs args )
		{
			if ( NotifyCollectionChangedAction.Reset == args.Action )
				this.DirtyList( );

			NotifyCollectionChangedEventHandler handler = this.CollectionChanged;

			if ( null != handler )
				handler( this, args );

			this.RaisePropertyChangedEvent( "Count" );
			this.RaisePropertyChangedEvent( "Item[]" );
		}

		#endregion //RaiseCollectionChanged

		#region RaisePropertyChangedEvent

		/// <summary>
		/// Raises <see cref="PropertyChanged"/>.
		/// </summary>
		internal void RaisePropertyChangedEvent( string propertyName )
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;

			if ( null != handler )
				handler( this, new PropertyChangedEventArgs( propertyName ) );
		}

		#endregion //RaisePropertyChangedEvent

		#region RefreshSortOrderOfFixedRecords

		/// <summary>
		/// Orders the fixed records again (by the sort order when the field layout asks for it) and notifies the listeners.
		/// </summary>
		internal void RefreshSortOrderOfFixedRecords( )
		{
			this._fixedRecordOrderDirty = true;
			this.RaiseChangeEvents( false );
		}

		#endregion //RefreshSortOrderOfFixedRecords

		#region RemoveRecord

		/// <summary>
		/// Removes the record from the underlying collection.
		/// </summary>
		/// <param name="record">The record to remove.</param>
		/// <param name="notifyListeners">True to raise the change notifications.</param>
		internal void RemoveRecord( Record record, bool notifyListeners )
		{
			int index = this._records.IndexOf( record );

			if ( index < 0 )
				return;

			this.RemoveRecordAt( index, record, notifyListeners );
		}

		#endregion //RemoveRecord

		#region RemoveRecordAtUnsortedIndex

		/// <summary>
		/// Removes the slot of a record that was never created, given its index in the unsorted records (such slots
		/// are still in data source order).
		/// </summary>
		internal void RemoveRecordAtUnsortedIndex( int unsortedIndex, bool notifyListeners )
		{
			RecordSparseArrayBase sparseArray = this._records.SparseArray;

			if ( unsortedIndex < 0 || unsortedIndex >= sparseArray.Count )
				return;

			int index = unsortedIndex;

			if ( null != sparseArray[index] )
			{
				// the slot moved because of sorting: remove the nearest empty slot instead
				index = -1;

				for ( int i = 0; i < sparseArray.Count; i++ )
				{
					if ( null == sparseArray[i] )
					{
						index = i;
						break;
					}
				}

				if ( index < 0 )
					return;
			}

			this.RemoveRecordAt( index, null, notifyListeners );
		}

		#endregion //RemoveRecordAtUnsortedIndex

		#region VerifyFixedRecordLists

		/// <summary>
		/// Makes the lists of fixed records match the records of the collection and their fixed locations.
		/// </summary>
		internal void VerifyFixedRecordLists( )
		{
			RecordSparseArrayBase sparseArray = this._records.SparseArray;

			this._fixedRecordsOnTop.RemoveAll( r => r.FixedLocation != FixedRecordLocation.FixedToTop || !sparseArray.Contains( r ) );
			this._fixedRecordsOnBottom.RemoveAll( r => r.FixedLocation != FixedRecordLocation.FixedToBottom || !sparseArray.Contains( r ) );

			foreach ( object item in sparseArray.NonNullItems )
			{
				Record record = (Record)item;

				if ( record.IsSpecialRecord )
					continue;

				if ( record.FixedLocation == FixedRecordLocation.FixedToTop && !this._fixedRecordsOnTop.Contains( record ) )
					this._fixedRecordsOnTop.Add( record );
				else if ( record.FixedLocation == FixedRecordLocation.FixedToBottom && !this._fixedRecordsOnBottom.Contains( record ) )
					this._fixedRecordsOnBottom.Add( record );
			}

			this.DirtyList( );
		}

		#endregion //VerifyFixedRecordLists

		#endregion //Internal Methods

		#region Private Methods

		#region DoesRecordMeetFilters

		// True if the record meets the record filters (but that of the skipped field, if any) and the cross-field filters of
		// its field layout (see MeetsFilters).
		internal static bool DoesRecordMeetFilters( RecordManager rm, DataRecord record, Field skippedField )
		{
			return MeetsFilters( rm, record.FieldLayout, record, skippedField,
				delegate( RecordFilter filter ) { return filter.MeetsCriteria( record ); },
				delegate( Field field ) { return record.GetCellValue( field, CellValueType.EditAsType ); } );
		}

		#endregion //DoesRecordMeetFilters

		#region DoesItemMeetFilters

		// With FilterEvaluationMode.UseCollectionView: true if the data item meets the criteria of the record manager's field
		// layout, with the values read from the item as its record reads them (the filters of fields that the item has no
		// property for take no part).
		private static bool DoesItemMeetFilters( RecordManager rm, object item )
		{
			FieldLayout fl = rm.FieldLayout;
			FieldLayout.LayoutPropertyDescriptorProvider provider = null != fl && null != rm.GetRecordFiltersResolved( fl )
				? fl.GetProvider( item, rm.DataSource ) : null;

			if ( null == provider )
				return true;

			Func<Field, object> getValue = delegate( Field field )
			{
				FieldLayout.FieldDescriptor descriptor = provider.GetFieldDescriptor( field );

				return null != descriptor && null != descriptor.PropertyDescriptor ? descriptor.PropertyDescriptor.GetValue( item ) : DependencyProperty.UnsetValue;
			};

			return MeetsFilters( rm, fl, item, null, delegate( RecordFilter filter )
				{
					object value = getValue( filter.Field );

					return DependencyProperty.UnsetValue == value ? (bool?)null : filter.Conditions.IsMet( value );
				}, getValue );
		}

		#endregion //DoesItemMeetFilters

		#region MeetsFilters

		// True if the item (a record, or a data item) meets the record filters of the field layout (but that of the skipped
		// field, if any), combined by its RecordFiltersLogicalOperator (with Or, meeting one filter with conditions is
		// enough), and its cross-field filters. meetsFilter tells whether the item meets a filter with conditions (null: the
		// filter takes no part); getValue gives the item's value of a field (UnsetValue: it has none).
		private static bool MeetsFilters( RecordManager rm, FieldLayout fl, object item, Field skippedField,
			Func<RecordFilter, bool?> meetsFilter, Func<Field, object> getValue )
		{
			RecordFilterCollection recordFilters = rm.GetRecordFiltersResolved( fl );

			if ( null != recordFilters )
			{
				bool isOr = LogicalOperator.Or == fl.RecordFiltersLogicalOperatorResolved;
				bool orFailed = false;

				foreach ( RecordFilter filter in recordFilters )
				{
					bool? isMet = null != filter && null != filter.Field && filter.Field != skippedField && filter.HasConditions
						&& filter.Field.Owner == fl ? meetsFilter( filter ) : null;

					if ( null == isMet )
						continue;

					if ( !isOr )
					{
						if ( !isMet.Value )
							return false;
					}
					else
					{
						orFailed = !isMet.Value;

						if ( isMet.Value )
							break;
					}
				}

				if ( orFailed )
					return false;
			}

			CrossFieldRecordFilterGroup crossFieldFilters = rm.GetCrossFieldRecordFilters( fl );

			return null == crossFieldFilters || crossFieldFilters.Filters.Count == 0 ||
				crossFieldFilters.MeetsCriteria( item, delegate( object x, Field field, ComparisonCondition condition )
				{
					object value = null != field && null != condition ? getValue( field ) : DependencyProperty.UnsetValue;

					return DependencyProperty.UnsetValue == value || condition.IsMet( value );
				} );
		}

		#endregion //MeetsFilters

		#region EnsureList

		// Builds the display order if it is dirty.
		private List<Record> EnsureList( bool verifyFiltering )
		{
			List<Record> list = this._list;

			if ( null != list )
			{
				// a bump of the field layout's special records version rebuilds the list with its special records
				FieldLayout specialRecordsFieldLayout = this._records.FieldLayout;

				if ( null == specialRecordsFieldLayout || specialRecordsFieldLayout.SpecialRecordsVersion == this._specialRecordsVersion )
					return list;

				this.DirtyList( );
			}

			if ( this._isBuildingList )
				return new List<Record>( );

			if ( verifyFiltering )
			{
				// create the records first so that the filters are evaluated for all of them
				RecordSparseArrayBase records = this._records.SparseArray;

				this._isBuildingList = true;

				try
				{
					for ( int i = 0; i < records.Count; i++ )
						records.GetItem( i, true );
				}
				finally
				{
					this._isBuildingList = false;
				}

				this.EnsureFiltersEvaluated( );

				if ( null != this._list )
					return this._list;
			}

			this._isBuildingList = true;

			try
			{
				this.EnsureSpecialRecords( );

				list = new List<Record>( );

				RecordSparseArrayBase sparseArray = this._records.SparseArray;
				FieldLayout fl = this._records.FieldLayout;

				if ( this._fixedRecordOrderDirty )
				{
					this._fixedRecordOrderDirty = false;

					if ( null != fl && fl.FixedRecordSortOrderResolved == FixedRecordSortOrder.Sorted )
					{
						Comparison<Record> bySortPosition = ( x, y ) => sparseArray.IndexOf( x ).CompareTo( sparseArray.IndexOf( y ) );
						this._fixedRecordsOnTop.Sort( bySortPosition );
						this._fixedRecordsOnBottom.Sort( bySortPosition );
					}
				}

				// special records on top: the fixed ones first
				int fixedSpecialOnTop = 0;
				int specialOnTop = 0;

				foreach ( bool fixedPass in new bool[] { true, false } )
				{
					foreach ( Record special in this._specialRecordsOnTop )
					{
						if ( IsSpecialRecordFixed( special ) != fixedPass || !IsViewable( special ) )
							continue;

						list.Add( special );
						specialOnTop++;

						if ( fixedPass )
							fixedSpecialOnTop++;
					}
				}

				System.Collections.Generic.HashSet<Record> placed = new System.Collections.Generic.HashSet<Record>( );

				// records fixed on top: in the root collection (whose header is fixed and comes first) right after the fixed
				// special records on top, so that they stay fixed while a special record on top scrolls; elsewhere after the
				// special records, below the header
				int fixedDataStart = null == this._records.ParentRecord ? fixedSpecialOnTop : specialOnTop;
				int fixedDataOnTop = 0;

				foreach ( Record record in this._fixedRecordsOnTop )
				{
					if ( sparseArray.Contains( record ) && IsViewable( record ) && placed.Add( record ) )
					{
						list.Insert( fixedDataStart + fixedDataOnTop, record );
						fixedDataOnTop++;
					}
				}

				int nonSpecial = fixedDataOnTop;

				// records added on top stay right below the records fixed on top (a pending add record stays with the special records)
				if ( null != this._recordsInsertedAtTop )
				{
					for ( int i = this._recordsInsertedAtTop.Count - 1; i >= 0; i-- )
					{
						DataRecord record = this._recordsInsertedAtTop[i];

						if ( record.FixedLocation != FixedRecordLocation.Scrollable || record.IsSpecialRecord || !sparseArray.Contains( record ) )
							continue;

						if ( IsViewable( record ) && placed.Add( record ) )
						{
							list.Add( record );
							nonSpecial++;
						}
					}
				}

				foreach ( Record record in this._fixedRecordsOnBottom )
					placed.Add( record );

				// scrollable records in the order of the underlying collection
				for ( int i = 0; i < sparseArray.Count; i++ )
				{
					Record record = sparseArray.GetItem( i, true );

					if ( null == record || record.IsSpecialRecord || placed.Contains( record ) )
						continue;

					if ( record.FixedLocation != FixedRecordLocation.Scrollable && this.TryAddToFixedList( record ) )
					{
						if ( record.FixedLocation == FixedRecordLocation.FixedToTop && IsViewable( record ) )
						{
							// fixed after the list above was built: put it after the others fixed on top
							list.Insert( fixedDataStart + fixedDataOnTop, record );
							fixedDataOnTop++;
							nonSpecial++;
						}

						continue;
					}

					if ( !IsViewable( record ) )
						continue;

					list.Add( record );
					nonSpecial++;
				}

				// records fixed on the bottom
				int fixedDataOnBottom = 0;

				foreach ( Record record in this._fixedRecordsOnBottom )
				{
					if ( sparseArray.Contains( record ) && IsViewable( record ) )
					{
						list.Add( record );
						fixedDataOnBottom++;
						nonSpecial++;
					}
				}

				// special records on the bottom: those that scroll before the records fixed on the bottom, the fixed ones last,
				// so that all the fixed records are at the edge
				int fixedSpecialOnBottom = 0;
				int specialOnBottom = 0;

				foreach ( bool fixedPass in new bool[] { false, true } )
				{
					foreach ( Record special in this._specialRecordsOnBottom )
					{
						if ( IsSpecialRecordFixed( special ) != fixedPass || !IsViewable( special ) )
							continue;

						list.Insert( fixedPass ? list.Count : list.Count - fixedDataOnBottom, special );
						specialOnBottom++;

						if ( fixedPass )
							fixedSpecialOnBottom++;
					}
				}

				this._countOfSpecialRecordsOnTop = specialOnTop;
				this._countOfSpecialRecordsOnBottom = specialOnBottom;
				this._countOfNonSpecialRecords = nonSpecial;

				// the fixed records on top are only fixed as a block starting at the edge
				this._countOfFixedRecordsOnTop = fixedSpecialOnTop + ( fixedSpecialOnTop == fixedDataStart ? fixedDataOnTop : 0 );
				this._countOfFixedRecordsOnBottom = fixedSpecialOnBottom + fixedDataOnBottom;

				this._list = list;
				this._scrollPositions = null;
			}
			finally
			{
				this._isBuildingList = false;
			}

			return list;
		}

		#endregion //EnsureList

		#region EnsureScrollPositions

		// Returns the scroll position of each viewable record and, at the end, the total.
		private int[] EnsureScrollPositions( )
		{
			List<Record> list = this.EnsureList( true );
			int[] positions = this._scrollPositions;

			if ( null != positions && positions.Length == list.Count + 1 )
				return positions;

			positions = new int[list.Count + 1];
			int total = 0;

			for ( int i = 0; i < list.Count; i++ )
			{
				positions[i] = total;

				Record record = list[i];

				// a special record occupies one position, other records their own and their descendants'
				total += record.IsSpecialRecord ? 1 : Math.Max( 0, ( (ISparseArrayMultiItem)record ).ScrollCount );
			}

			positions[list.Count] = total;
			this._scrollPositions = positions;

			return positions;
		}

		#endregion //EnsureScrollPositions

		#region EnsureSpecialRecords

		// Works out which special records the collection shows and where.
		private void EnsureSpecialRecords( )
		{
			RecordCollectionBase records = this._records;
			FieldLayout fl = records.FieldLayout;

			// the templates decide whether the labels go in a separate header
			if ( null != fl )
				fl.VerifyStyleGeneratorTemplates( );

			int version = null != fl ? fl.SpecialRecordsVersion : 0;

			if ( null != this._specialRecordsOnTop && fl == this._specialRecordsFieldLayout && version == this._specialRecordsVersion )
				return;

			if ( fl != this._specialRecordsFieldLayout )
			{
				this._headerRecord = null;
				this._filterRecord = null;
				this._summaryRecord = null;
			}

			this._specialRecordsFieldLayout = fl;
			this._specialRecordsVersion = version;

			List<Record> top = new List<Record>( );
			List<Record> bottom = new List<Record>( );

			this._specialRecordsOnTop = top;
			this._specialRecordsOnBottom = bottom;

			RecordManager rm = records.ParentRecordManager;

			if ( null == fl || null == rm || records is ExpandableFieldRecordCollection )
				return;

			GroupByRecord parentGroup = records.ParentRecord as GroupByRecord;
			bool holdsDataRecords = null == records.GroupByField && !( records is GroupByRecordCollection );
			bool isRootOfRecordManager = null == parentGroup;

			#region Header record

			bool showHeader = false;

			if ( fl.HasSeparateHeader )
			{
				// with groups the header goes either on top of the groups or above the data records of each group
				bool withDataRecords = fl.HeaderPlacementInGroupByResolved == HeaderPlacementInGroupBy.WithDataRecords;

				if ( holdsDataRecords )
					showHeader = isRootOfRecordManager || withDataRecords;
				else
					showHeader = isRootOfRecordManager && !withDataRecords;
			}

			if ( showHeader )
			{
				if ( null == this._headerRecord )
					this._headerRecord = new HeaderRecord( fl, records );

				this._headerRecord.FixedRecordLocationOverride = null == records.ParentRecord
					? FixedRecordLocationInternal.Top
					: FixedRecordLocationInternal.Default;

				top.Add( this._headerRecord );
			}

			#endregion //Header record

			#region Filter record

			if ( isRootOfRecordManager && fl.FilterUITypeResolved == FilterUIType.FilterRecord && IsFilteringAllowed( fl ) )
			{
				if ( null == this._filterRecord )
					this._filterRecord = new FilterRecord( fl, records );

				FilterRecordLocation location = fl.FilterRecordLocationResolved;
				bool onBottom = location == FilterRecordLocation.OnBottom || location == FilterRecordLocation.OnBottomFixed;
				bool isFixed = location == FilterRecordLocation.OnTopFixed || location == FilterRecordLocation.OnBottomFixed;

				this._filterRecord.FixedRecordLocationOverride = isFixed
					? ( onBottom ? FixedRecordLocationInternal.Bottom : FixedRecordLocationInternal.Top )
					: FixedRecordLocationInternal.Default;

				if ( onBottom )
					bottom.Add( this._filterRecord );
				else
					top.Add( this._filterRecord );
			}

			#endregion //Filter record

			#region Add record

			if ( records == rm.SortedInternal && !rm.HasGroups )
			{
				AddNewRecordLocation location = rm.AddNewRecordLocation;
				DataRecord addRecord = AddNewRecordLocation.Default != location ? rm.CurrentAddRecord : null;

				if ( null != addRecord )
				{
					bool onBottom = location == AddNewRecordLocation.OnBottom || location == AddNewRecordLocation.OnBottomFixed;
					bool isFixed = location == AddNewRecordLocation.OnTopFixed || location == AddNewRecordLocation.OnBottomFixed;

					addRecord.FixedRecordLocationOverride = isFixed
						? ( onBottom ? FixedRecordLocationInternal.Bottom : FixedRecordLocationInternal.Top )
						: FixedRecordLocationInternal.Default;

					if ( onBottom )
						bottom.Insert( 0, addRecord );
					else
						top.Add( addRecord );
				}
			}

			#endregion //Add record

			#region Summary record

			// the summaries of the top level records (over all of them, through their groups) and of each group's data records,
			// in a view that shows summary records
			ViewBase view = null != rm.DataPresenter ? rm.DataPresenter.CurrentViewInternal : null;

			if ( ( isRootOfRecordManager || holdsDataRecords ) && ( null == view || view.IsSummaryRecordSupported ) )
			{
				SummaryDefinitionCollection summaries = fl.SummaryDefinitionsIfAllocated;

				if ( null != summaries && summaries.Count > 0 )
				{
					if ( null == this._summaryRecord )
						this._summaryRecord = isRootOfRecordManager
							? new SummaryRecord( fl, records, SummaryDisplayAreaContext.TopLevelSummariesContext )
							: parentGroup.CreateSummaryRecord( );

					// only where its context keeps a result (its fields' SummaryDisplayAreaResolved include its area)
					if ( GridUtilities.HasItems( this._summaryRecord.SummaryResults ) )
						bottom.Add( this._summaryRecord );
				}
			}

			#endregion //Summary record
		}

		#endregion //EnsureSpecialRecords

		#region GetFilterVersion

		internal static int GetFilterVersion( ResolvedRecordFilterCollection filters )
		{
			if ( null == filters )
				return 0;

			object value = filters.GetValue( ResolvedRecordFilterCollection.VersionProperty );

			return value is int ? (int)value : 0;
		}

		#endregion //GetFilterVersion

		#region GetSortedInsertIndex

		// Returns the index at which the record keeps the underlying collection sorted.
		private int GetSortedInsertIndex( Record record )
		{
			RecordSparseArrayBase sparseArray = this._records.SparseArray;
			int count = sparseArray.Count;
			FieldLayout fl = this._records.FieldLayout ?? record.FieldLayout;

			if ( null == fl || !fl.HasSortedFields && !( record is GroupByRecord ) )
				return count;

			IComparer comparer = RecordCollectionBase.CreateSortComparer( );
			int lo = 0, hi = count;

			while ( lo < hi )
			{
				int mid = ( lo + hi ) / 2;
				Record other = sparseArray.GetItem( mid, true );

				if ( null != other && comparer.Compare( other, record ) <= 0 )
					lo = mid + 1;
				else
					hi = mid;
			}

			return lo;
		}

		#endregion //GetSortedInsertIndex

		#region IsFilteringAllowed

		private static bool IsFilteringAllowed( FieldLayout fl )
		{
			foreach ( Field field in fl.Fields )
			{
				if ( field.AllowRecordFilteringResolved )
					return true;
			}

			return false;
		}

		#endregion //IsFilteringAllowed

		#region IsSpecialRecordFixed

		private static bool IsSpecialRecordFixed( Record record )
		{
			FixedRecordLocationInternal location = record.FixedRecordLocationOverride;

			return location == FixedRecordLocationInternal.Top || location == FixedRecordLocationInternal.Bottom;
		}

		#endregion //IsSpecialRecordFixed

		#region IsViewable

		private static bool IsViewable( Record record )
		{
			return record.GetVisibilityResolved( false ) != Visibility.Collapsed;
		}

		#endregion //IsViewable

		#region NotifyCollectionChanged

		// Raises the notification now or, while the record manager is updating, queues it.
		private void NotifyCollectionChanged( NotifyCollectionChangedEventArgs args )
		{
			RecordManager rm = this.RecordManager;

			if ( null != rm && null != rm._beginUpdateInfo )
			{
				rm._beginUpdateInfo.EnqueNotification( this, args );
				return;
			}

			this.RaiseCollectionChanged( args );
		}

		#endregion //NotifyCollectionChanged

		#region RemoveRecordAt

		private void RemoveRecordAt( int index, Record record, bool notifyListeners )
		{
			int viewableIndex = null != record ? this.GetIndexOf( record, false ) : -1;

			if ( notifyListeners )
				this._records.RemoveAt( index );
			else
			{
				this._records.SparseArray.RemoveAt( index );
				this.OnRecordRemoved( record );
			}

			this.DirtyList( );

			if ( notifyListeners && viewableIndex >= 0 )
				this.NotifyCollectionChanged( new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Remove, record, viewableIndex ) );
		}

		#endregion //RemoveRecordAt

		#region TryAddToFixedList

		// Adds a fixed data record found in the collection to the matching fixed list; true if it is fixed.
		private bool TryAddToFixedList( Record record )
		{
			if ( record.FixedLocation == FixedRecordLocation.FixedToTop )
			{
				if ( !this._fixedRecordsOnTop.Contains( record ) )
					this._fixedRecordsOnTop.Add( record );

				return true;
			}

			if ( record.FixedLocation == FixedRecordLocation.FixedToBottom )
			{
				// the records fixed on the bottom are added after the scrollable ones
				if ( !this._fixedRecordsOnBottom.Contains( record ) )
					this._fixedRecordsOnBottom.Add( record );

				return true;
			}

			return false;
		}

		#endregion //TryAddToFixedList

		#endregion //Private Methods

		#endregion //Methods
	}
}
