using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Infragistics.Windows.Controls;
using Infragistics.Windows.DataPresenter.Internal;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Abstract base class for the collections of records that belong to a parent record or to a <see cref="RecordManager"/>.
	/// </summary>
	/// <remarks>
	/// <para class="body">The records are kept in a sparse array (<see cref="SparseArray"/>): a slot stays empty until
	/// its record is needed. The collection raises <see cref="CollectionChanged"/> and <see cref="PropertyChanged"/>
	/// when its records change, and offers the visible records in display order through <see cref="ViewableRecords"/>.</para>
	/// </remarks>
	/// <seealso cref="RecordCollection"/>
	/// <seealso cref="DataRecordCollection"/>
	/// <seealso cref="GroupByRecordCollection"/>
	/// <seealso cref="ExpandableFieldRecordCollection"/>
	public abstract class RecordCollectionBase : RecordListBase, INotifyCollectionChanged, INotifyPropertyChanged
	{
		#region Member Variables

		internal GroupsSynchronizer _groupsSynchronizer;
		internal DataRecordsSynchronizer _recordsSynchronizer;

		private static readonly object NullValueKey = new object( );

		private Record _parentRecord;
		private RecordManager _parentRecordManager;
		private FieldLayout _fieldLayout;
		private Field _groupByField;
		private RecordSparseArrayBase _sparseArray;
		private ViewableRecordCollection _viewableRecords;
		private SummaryResultCollection _summaryResults;
		private WeakReference _lastRecordList;
		private int _updateCount;
		private bool _changedDuringUpdate;
		private int _collectionVersion;
		private int _sortVersion = -1;
		private bool _isChangingRecords;

		#endregion //Member Variables

		#region Constructor

		internal RecordCollectionBase( Record parentRecord, RecordManager parentRecordManager, FieldLayout fieldLayout )
		{
			this._parentRecord = parentRecord;
			this._parentRecordManager = parentRecordManager;
			this._fieldLayout = fieldLayout;
		}

		#endregion //Constructor

		#region Events

		/// <summary>
		/// Occurs when records are added, removed or moved, or when the whole collection changes.
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged;

		/// <summary>
		/// Occurs when a property of the collection (e.g. Count) changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion //Events

		#region Properties

		#region Public Properties

		#region CollectionVersion

		/// <summary>
		/// Returns a number that changes each time the records of the collection change.
		/// </summary>
		[Browsable( false )]
		public int CollectionVersion
		{
			get { return this._collectionVersion; }
		}

		#endregion //CollectionVersion

		#region Count

		/// <summary>
		/// Returns the number of records in the collection.
		/// </summary>
		public override int Count
		{
			get { return this.SparseArray.Count; }
		}

		#endregion //Count

		#region DataPresenter

		/// <summary>
		/// Returns the <see cref="DataPresenterBase"/> that owns the records.
		/// </summary>
		public DataPresenterBase DataPresenter
		{
			get { return null != this._parentRecordManager ? this._parentRecordManager.DataPresenter : null; }
		}

		#endregion //DataPresenter

		#region FieldLayout

		/// <summary>
		/// Returns the <see cref="FieldLayout"/> of the records (null until it is known).
		/// </summary>
		public FieldLayout FieldLayout
		{
			get { return this._fieldLayout; }
		}

		#endregion //FieldLayout

		#region GroupByField

		/// <summary>
		/// Returns the field that the <see cref="GroupByRecord"/>s of this collection group by, or null if the collection
		/// holds data records or records grouped by field layout.
		/// </summary>
		public Field GroupByField
		{
			get { return this._groupByField; }
		}

		#endregion //GroupByField

		#region Indexer

		/// <summary>
		/// Returns the record at the specified index, creating it if it was not created yet.
		/// </summary>
		public override Record this[int index]
		{
			get
			{
				if ( index < 0 || index >= this.Count )
					throw new IndexOutOfRangeException( );

				return this.SparseArray.GetItem( index, true );
			}
		}

		#endregion //Indexer

		#region ParentDataRecord

		/// <summary>
		/// Returns the closest <see cref="DataRecord"/> in the parent chain of the collection (null for root records).
		/// </summary>
		public DataRecord ParentDataRecord
		{
			get
			{
				Record parent = this._parentRecord;

				while ( null != parent )
				{
					DataRecord dr = parent as DataRecord;

					if ( null != dr )
						return dr;

					parent = parent.ParentRecord;
				}

				return null;
			}
		}

		#endregion //ParentDataRecord

		#region ParentRecord

		/// <summary>
		/// Returns the record that owns the collection (null for root records).
		/// </summary>
		public Record ParentRecord
		{
			get { return this._parentRecord; }
		}

		#endregion //ParentRecord

		#region ParentRecordManager

		/// <summary>
		/// Returns the <see cref="RecordManager"/> that manages the records.
		/// </summary>
		public RecordManager ParentRecordManager
		{
			get { return this._parentRecordManager; }
		}

		#endregion //ParentRecordManager

		#region RecordsType

		/// <summary>
		/// Returns the type of the records in the collection.
		/// </summary>
		public virtual RecordType RecordsType
		{
			get
			{
				if ( null != this._groupByField )
					return RecordType.GroupByField;

				if ( this.Count > 0 )
				{
					Record first = this.SparseArray.GetItem( 0, false );

					if ( null != first )
						return first.RecordType;
				}

				return RecordType.DataRecord;
			}
		}

		#endregion //RecordsType

		#region ViewableRecords

		/// <summary>
		/// Returns the records of this collection that are shown, in display order, together with the special records
		/// (header, filter, summary and add records).
		/// </summary>
		public ViewableRecordCollection ViewableRecords
		{
			get
			{
				if ( null == this._viewableRecords )
					this._viewableRecords = new ViewableRecordCollection( this );

				return this._viewableRecords;
			}
		}

		#endregion //ViewableRecords

		#endregion //Public Properties

		#region Internal Properties

		#region IsUpdating

		internal bool IsUpdating
		{
			get { return this._updateCount > 0; }
		}

		#endregion //IsUpdating

		#region LastRecordList

		/// <summary>
		/// The <see cref="RecordListControl"/> that last displayed the records of this collection.
		/// </summary>
		internal RecordListControl LastRecordList
		{
			get { return null != this._lastRecordList ? this._lastRecordList.Target as RecordListControl : null; }
			set { this._lastRecordList = null != value ? new WeakReference( value ) : null; }
		}

		#endregion //LastRecordList

		#region SparseArray

		/// <summary>
		/// Returns the sparse array holding the records.
		/// </summary>
		internal RecordSparseArrayBase SparseArray
		{
			get
			{
				if ( null == this._sparseArray )
					this._sparseArray = this.CreateSparseArray( );

				this.OnSparseArrayAccessed( );

				return this._sparseArray;
			}
		}

		#endregion //SparseArray

		#region SummaryResultsIfAllocated

		internal SummaryResultCollection SummaryResultsIfAllocated
		{
			get { return this._summaryResults; }
		}

		#endregion //SummaryResultsIfAllocated

		#region SummaryResultsInternal

		/// <summary>
		/// Returns the summary results calculated over the records of this collection, creating them when first asked for.
		/// </summary>
		internal SummaryResultCollection SummaryResultsInternal
		{
			get
			{
				if ( null == this._summaryResults )
					this._summaryResults = new SummaryResultCollection( this );

				return this._summaryResults;
			}
		}

		#endregion //SummaryResultsInternal

		#region ViewableRecordsIfAllocated

		internal ViewableRecordCollection ViewableRecordsIfAllocated
		{
			get { return this._viewableRecords; }
		}

		#endregion //ViewableRecordsIfAllocated

		#endregion //Internal Properties

		#endregion //Properties

		#region Methods

		#region Public Methods

		#region GetEnumerator

		/// <summary>
		/// Enumerates the records, creating those not created yet.
		/// </summary>
		public override IEnumerator<Record> GetEnumerator( )
		{
			RecordSparseArrayBase sparseArray = this.SparseArray;

			for ( int i = 0; i < sparseArray.Count; i++ )
				yield return sparseArray.GetItem( i, true );
		}

		#endregion //GetEnumerator

		#region IndexOf

		/// <summary>
		/// Returns the index of the record in the collection, or -1.
		/// </summary>
		public override int IndexOf( Record record )
		{
			if ( null == record )
				return -1;

			return this.SparseArray.IndexOf( record );
		}

		#endregion //IndexOf

		#endregion //Public Methods

		#region Internal Methods

		#region AddRecord

		/// <summary>
		/// Appends a record and raises the change notifications (unless an update is in progress).
		/// </summary>
		internal void AddRecord( Record record )
		{
			this.InsertRecord( this.Count, record );
		}

		#endregion //AddRecord

		#region BeginUpdate

		/// <summary>
		/// Suspends change notifications until the matching <see cref="EndUpdate"/>.
		/// </summary>
		internal void BeginUpdate( )
		{
			this._updateCount++;

			if ( null != this._parentRecordManager )
				this._parentRecordManager.BeginUpdate( );
		}

		#endregion //BeginUpdate

		#region Clear

		/// <summary>
		/// Removes all records and raises a reset notification.
		/// </summary>
		internal void Clear( )
		{
			if ( null != this._viewableRecords )
				this._viewableRecords.ClearFixedRecords( );

			this._isChangingRecords = true;

			try
			{
				this.SparseArray.Clear( );
			}
			finally
			{
				this._isChangingRecords = false;
			}

			this.RaiseChangeEvents( true );
		}

		#endregion //Clear

		#region CreateRecordForSlot

		/// <summary>
		/// Creates the record for an empty slot of the sparse array. Returns null if the collection can not create it.
		/// </summary>
		internal virtual Record CreateRecordForSlot( int index )
		{
			return null;
		}

		#endregion //CreateRecordForSlot

		#region CreateSparseArray

		internal abstract RecordSparseArrayBase CreateSparseArray( );

		#endregion //CreateSparseArray

		#region EndUpdate

		/// <summary>
		/// Resumes change notifications suspended by <see cref="BeginUpdate"/>.
		/// </summary>
		/// <param name="raiseChangeEvents">True to raise a reset notification now if the records changed during the update.</param>
		internal void EndUpdate( bool raiseChangeEvents )
		{
			if ( this._updateCount <= 0 )
				return;

			this._updateCount--;

			if ( null != this._parentRecordManager )
				this._parentRecordManager.EndUpdate( raiseChangeEvents );

			if ( 0 == this._updateCount )
			{
				bool changed = this._changedDuringUpdate;
				this._changedDuringUpdate = false;

				if ( raiseChangeEvents && changed )
					this.RaiseChangeEvents( true );
				else if ( changed )
					this.BumpCollectionVersion( );
			}
		}

		#endregion //EndUpdate

		#region CreateSortComparer

		/// <summary>
		/// Returns a comparer that orders data records by the sort criteria of their field layout and group-by records
		/// by the GroupByComparerResolved of their field, or else by their first data record.
		/// </summary>
		internal static IComparer CreateSortComparer( )
		{
			return new GroupAwareRecordComparer( );
		}

		#endregion //CreateSortComparer

		#region GetValueKey

		/// <summary>
		/// Returns a dictionary key for a group-by value: null and DBNull share one key.
		/// </summary>
		internal static object GetValueKey( object value )
		{
			if ( null == value || value is DBNull )
				return NullValueKey;

			return value;
		}

		#endregion //GetValueKey

		#region GetGroupByFields

		/// <summary>
		/// Returns the group-by fields of the field layout, outermost first.
		/// </summary>
		internal static List<Field> GetGroupByFields( FieldLayout fieldLayout )
		{
			List<Field> fields = new List<Field>( );

			if ( null == fieldLayout )
				return fields;

			foreach ( FieldSortDescription fsd in fieldLayout.SortedFields )
			{
				if ( fsd.IsGroupBy && null != fsd.Field )
					fields.Add( fsd.Field );
			}

			return fields;
		}

		#endregion //GetGroupByFields

		#region HasAdditionalGroupByFields

		/// <summary>
		/// Returns true if the field layout groups by more fields after the specified one (after none when null).
		/// </summary>
		internal static bool HasAdditionalGroupByFields( FieldLayout fieldLayout, Field groupByField )
		{
			List<Field> fields = GetGroupByFields( fieldLayout );

			if ( null == groupByField )
				return fields.Count > 0;

			int index = fields.IndexOf( groupByField );

			return index >= 0 && index < fields.Count - 1;
		}

		#endregion //HasAdditionalGroupByFields

		#region InitializeFieldLayout

		/// <summary>
		/// Sets the field layout of the records.
		/// </summary>
		internal virtual void InitializeFieldLayout( FieldLayout fieldLayout )
		{
			if ( this._fieldLayout == fieldLayout )
				return;

			this._fieldLayout = fieldLayout;

			if ( null != this._viewableRecords )
				this._viewableRecords.DirtySpecialRecords( false );

			this.OnPropertyChanged( "FieldLayout" );
		}

		#endregion //InitializeFieldLayout

		#region InitializeGroupByField

		/// <summary>
		/// Works out which field the group-by records in this collection group by: the first group-by field of the
		/// field layout for a root collection, else the group-by field after the parent group's field.
		/// </summary>
		internal void InitializeGroupByField( )
		{
			this._groupByField = this.GetExpectedGroupByField( );
		}

		/// <summary>
		/// Sets the group-by field explicitly (null when the records are grouped by field layout).
		/// </summary>
		internal void InitializeGroupByFieldHelper( Field groupByField )
		{
			this._groupByField = groupByField;
		}

		internal Field GetExpectedGroupByField( )
		{
			FieldLayout fl = this._fieldLayout;

			if ( null == fl )
				return null;

			List<Field> groupByFields = GetGroupByFields( fl );

			GroupByRecord parentGroup = this._parentRecord as GroupByRecord;

			if ( null == parentGroup )
			{
				if ( !( this is GroupByRecordCollection ) )
					return null;

				return groupByFields.Count > 0 ? groupByFields[0] : null;
			}

			Field parentField = parentGroup.GroupByField;

			// the children of a group-by field layout record are grouped by the first field
			if ( null == parentField )
				return groupByFields.Count > 0 ? groupByFields[0] : null;

			int index = groupByFields.IndexOf( parentField );

			if ( index >= 0 && index < groupByFields.Count - 1 )
				return groupByFields[index + 1];

			return null;
		}

		#endregion //InitializeGroupByField

		#region InsertRecord

		/// <summary>
		/// Inserts a record at the specified index and raises the change notifications (unless an update is in progress).
		/// </summary>
		internal void InsertRecord( int index, Record record )
		{
			this._isChangingRecords = true;

			try
			{
				this.SparseArray.Insert( index, record );
			}
			finally
			{
				this._isChangingRecords = false;
			}

			if ( null != this._viewableRecords )
				this._viewableRecords.OnRecordAdded( record );

			this.OnCollectionChanged( NotifyCollectionChangedAction.Add, record, index );
		}

		#endregion //InsertRecord

		#region LoadFromSynchronizer

		/// <summary>
		/// Fills the collection with one data record for each item (the first load done by a synchronizer).
		/// </summary>
		internal bool LoadFromSynchronizer( IList<object> sourceItems )
		{
			RecordManager rm = this._parentRecordManager;

			if ( null == rm )
				return false;

			return rm.LoadFromSynchronizer( sourceItems, this );
		}

		#endregion //LoadFromSynchronizer

		#region OnCollectionChanged

		/// <summary>
		/// Raises <see cref="CollectionChanged"/> for a single record (or records a change if an update is in progress); the
		/// group-by record that owns the collection raises its description again, which counts its child records.
		/// </summary>
		internal void OnCollectionChanged( NotifyCollectionChangedAction action, object item, int index )
		{
			if ( this.IsUpdating )
			{
				this._changedDuringUpdate = true;
				return;
			}

			this.BumpCollectionVersion( );

			NotifyCollectionChangedEventArgs args;
			if ( action == NotifyCollectionChangedAction.Reset )
				args = new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Reset );
			else
				args = new NotifyCollectionChangedEventArgs( action, item, index );

			this.RaiseCollectionChangedHelper( args );

			GroupByRecord parentGroup = this._parentRecord as GroupByRecord;

			if ( null != parentGroup )
				parentGroup.OnGroupingChanged( );
		}

		/// <summary>
		/// Raises <see cref="CollectionChanged"/> for a record that moved (or records a change if an update is in progress).
		/// </summary>
		internal void OnCollectionChanged( NotifyCollectionChangedAction action, object item, int newIndex, int oldIndex )
		{
			if ( this.IsUpdating )
			{
				this._changedDuringUpdate = true;
				return;
			}

			this.BumpCollectionVersion( );

			this.RaiseCollectionChangedHelper( new NotifyCollectionChangedEventArgs( action, item, newIndex, oldIndex ) );
		}

		#endregion //OnCollectionChanged

		#region OnPropertyChanged

		internal void OnPropertyChanged( string propertyName )
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;

			if ( null != handler )
				handler( this, new PropertyChangedEventArgs( propertyName ) );
		}

		#endregion //OnPropertyChanged

		#region OnSparseArrayChanged

		/// <summary>
		/// Called after records were added to or removed from the sparse array. A synchronizer changes the array of the
		/// collections it keeps in step with a list directly; those changes are passed on to the listeners here.
		/// </summary>
		internal void OnSparseArrayChanged( )
		{
			if ( this._isChangingRecords )
				return;

			if ( null == this._recordsSynchronizer && null == this._groupsSynchronizer )
				return;

			this.RaiseChangeEvents( true );
		}

		#endregion //OnSparseArrayChanged

		#region OnSparseArrayAccessed

		/// <summary>
		/// Called each time the sparse array is asked for, so that a collection can create or verify its records first.
		/// </summary>
		internal virtual void OnSparseArrayAccessed( )
		{
		}

		#endregion //OnSparseArrayAccessed

		#region RaiseChangeEvents

		/// <summary>
		/// Raises a reset notification for the collection.
		/// </summary>
		/// <param name="includeViewableRecords">True to also reset the <see cref="ViewableRecords"/>.</param>
		internal void RaiseChangeEvents( bool includeViewableRecords )
		{
			if ( this.IsUpdating )
			{
				this._changedDuringUpdate = true;
				return;
			}

			this.BumpCollectionVersion( );

			this.RaiseCollectionChangedHelper( new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Reset ) );

			if ( includeViewableRecords && null != this._viewableRecords )
				this._viewableRecords.RaiseChangeEvents( true );
		}

		#endregion //RaiseChangeEvents

		#region RemoveAt

		/// <summary>
		/// Removes the record at the specified index and raises the change notifications.
		/// </summary>
		internal void RemoveAt( int index )
		{
			Record record = this.SparseArray.GetItem( index, false );

			this._isChangingRecords = true;

			try
			{
				this.SparseArray.RemoveAt( index );
			}
			finally
			{
				this._isChangingRecords = false;
			}

			if ( null != this._viewableRecords )
				this._viewableRecords.OnRecordRemoved( record );

			this.OnCollectionChanged( NotifyCollectionChangedAction.Remove, record, index );
		}

		#endregion //RemoveAt

		#region RemoveRecord

		/// <summary>
		/// Removes the record if it is in the collection and raises the change notifications.
		/// </summary>
		internal bool RemoveRecord( Record record )
		{
			int index = this.IndexOf( record );

			if ( index < 0 )
				return false;

			this.RemoveAt( index );
			return true;
		}

		#endregion //RemoveRecord

		#region VerifySortOrderHelper

		/// <summary>
		/// Sorts the records again if the sort criteria of the field layout changed since they were last sorted: data
		/// records by the sorted fields, group-by records by the GroupByComparerResolved of their field, or else by their
		/// first data record.
		/// </summary>
		/// <param name="recursive">True to also verify the child records of the group-by records.</param>
		internal void VerifySortOrderHelper( bool recursive )
		{
			FieldLayout fl = this._fieldLayout;

			if ( null == fl )
				return;

			int version = fl.SortVersion;

			if ( version != this._sortVersion )
			{
				this._sortVersion = version;

				if ( this.Count > 1 )
				{
					this.BeginUpdate( );

					try
					{
						this.SparseArray.Sort( CreateSortComparer( ) );

						if ( null != this._viewableRecords )
							this._viewableRecords.DirtyFixedRecordOrder( );
					}
					finally
					{
						this.EndUpdate( false );
					}

					this.RaiseChangeEvents( true );
				}
			}

			if ( recursive )
			{
				foreach ( object item in this.SparseArray.NonNullItems )
				{
					GroupByRecord gbr = item as GroupByRecord;

					if ( null != gbr )
						gbr.SortChildren( );
				}
			}
		}

		#endregion //VerifySortOrderHelper

		#endregion //Internal Methods

		#region Private Methods

		private void BumpCollectionVersion( )
		{
			this._collectionVersion++;

			if ( null != this._viewableRecords )
				this._viewableRecords.DirtyList( );

			this.OnPropertyChanged( "Count" );
			this.OnPropertyChanged( "Item[]" );
			this.OnPropertyChanged( "CollectionVersion" );
		}

		private void RaiseCollectionChangedHelper( NotifyCollectionChangedEventArgs args )
		{
			NotifyCollectionChangedEventHandler handler = this.CollectionChanged;

			if ( null != handler )
				handler( this, args );
		}

		#endregion //Private Methods

		#endregion //Methods

		#region GroupAwareRecordComparer

		/// <summary>
		/// Compares data records by the sort criteria of their field layout, and group-by records by the GroupByComparerResolved
		/// of their field, or else by their first data record.
		/// </summary>
		private class GroupAwareRecordComparer : IComparer
		{
			private RecordManager.RecordsSortComparer _comparer = new RecordManager.RecordsSortComparer( false );

			public int Compare( object x, object y )
			{
				if ( x == y )
					return 0;

				GroupByRecord gx = x as GroupByRecord;
				GroupByRecord gy = y as GroupByRecord;

				// records grouped by field layout keep the order of the field layouts
				if ( null != gx && null != gy && null == gx.GroupByField && null == gy.GroupByField )
					return gx.FieldLayout.Index.CompareTo( gy.FieldLayout.Index );

				// an application's comparer orders the groups of a field, in the field's group-by direction
				IComparer groupByComparer = null != gx && null != gy && null != gx.GroupByField ? gx.GroupByField.GroupByComparerResolved : null;

				if ( null != groupByComparer )
				{
					int result = groupByComparer.Compare( gx, gy );
					return SortStatus.Descending == gx.GroupByField.SortStatusGroupBy ? -result : result;
				}

				object rx = null != gx ? gx.GetFirstDescendantDataRecord( ) : x;
				object ry = null != gy ? gy.GetFirstDescendantDataRecord( ) : y;

				return ( (IComparer)this._comparer ).Compare( rx, ry );
			}
		}

		#endregion //GroupAwareRecordComparer
	}
}
