/*
 * Keeps DataRecord wrappers in step with a data source, which may be a plain enumerable, an IList,
 * an IBindingList, an IListSource or an ICollectionView, and presents them as an unsorted
 * collection, a sorted collection and a group-by collection. SetDataSource and
 * VerifyListSourceToUse choose the list to index into and hook its change events through weak
 * event managers. ReceiveWeakEvent passes those events to OnChangeNotification, which handles them
 * on the UI thread or queues them from other threads. The add, remove, move and reset handlers
 * then update the record collections, and VerifySort rebuilds the sorted order and the groups from
 * the field layouts' sort and group-by versions. BeginUpdate and EndUpdate hold back
 * viewable-collection notifications, and the manager also keeps the active record and the
 * collection view's current item in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Threading;

using Infragistics.Collections;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.DataPresenter.Calculations;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Provides an abstraction above a DataPresenter that hides differences among implementation 
	/// of data sources.
	/// </summary>
	public class RecordManager : PropertyChangeNotifier, System.Windows.IWeakEventListener
	{
		#region Nested Data Structures

		/// <summary>
		/// Holds the state of one BeginUpdate/EndUpdate batch. BeginUpdate creates it lazily, and
		/// EndUpdate drops it when the nesting count returns to zero and then replays what was
		/// queued.
		/// </summary>
		internal class BeginUpdateInformation
		{
			private RecordManager   _recordManager;
			/// <summary>
			/// Nesting depth of BeginUpdate calls; queued notifications are replayed only when
			/// EndUpdate brings this back to zero.
			/// </summary>
			internal int		_beginUpdateCount = 0;
			/// <summary>
			/// Viewable collections that get one RaiseChangeEvents(true) reset at the end instead
			/// of their individual queued notifications.
			/// </summary>
			private HashSet			        _pendingResetVRCs;
			private List<PendingNotificationInfo> _pendingNotificationList;
			/// <summary>
			/// Set when any EndUpdate in the batch asks for it; the final EndUpdate then bumps the
			/// manager's scroll count version and dirties the sparse array's scroll count.
			/// </summary>
			internal bool			_dirtyScrollCount = false;
			/// <summary>
			/// When set, ProcessPendingNotifications calls OnScrollCountDirtiedHelper on the
			/// current viewable collection, unless that collection already received a reset.
			/// </summary>
			internal bool			_scrollCountDirtied = false;

			internal BeginUpdateInformation(RecordManager recordManager)
			{
				_recordManager = recordManager;
			}

			/// <summary>
			/// Returns/ensures the HashSet of VRCs that need a Reset after the BeginUpdate completes.
			/// </summary>
			private HashSet PendingResetVRCs
			{
				get
				{
					if (null == this._pendingResetVRCs)
						this._pendingResetVRCs = new HashSet();

					return this._pendingResetVRCs;
				}
			}

			/// <summary>
			/// Returns/ensures the list of notifications to be processed at the end of the update
			/// </summary>
			private List<PendingNotificationInfo> PendingNotificationList
			{
				get
				{
					if (null == this._pendingNotificationList)
						this._pendingNotificationList = new List<PendingNotificationInfo>();

					return this._pendingNotificationList;
				}
			}

			#region Nested Data Structures

			private class PendingNotificationInfo
			{
				internal ViewableRecordCollection _vrc;
				internal EventArgs _eventArgs;

				internal PendingNotificationInfo(ViewableRecordCollection vrc, EventArgs eventArgs)
				{
					_vrc = vrc;
					_eventArgs = eventArgs;
				}
			}

			#endregion //Nested Data Structures

			/// <summary>
			/// Appends the notification in arrival order. A collection-changed Reset also adds the
			/// collection to the reset set, so every other notification queued for it is skipped
			/// during replay.
			/// </summary>
			internal void EnqueNotification(ViewableRecordCollection vrc, EventArgs eventArgs)
			{
				if (eventArgs is NotifyCollectionChangedEventArgs)
				{
					if (System.Collections.Specialized.NotifyCollectionChangedAction.Reset == ((NotifyCollectionChangedEventArgs)eventArgs).Action)
						this.PendingResetVRCs.Add(vrc);
				}

				this.PendingNotificationList.Add(new PendingNotificationInfo(vrc, eventArgs));
			}

			/// <summary>
			/// True only when a reset has been marked for this collection; false when no reset set
			/// was ever allocated.
			/// </summary>
			internal bool HasPendingResetNotification(ViewableRecordCollection vrc)
			{
				return null != _pendingResetVRCs && _pendingResetVRCs.Exists(vrc);
			}

			/// <summary>
			/// Replays in three passes. The first marks any collection with two or more queued
			/// notifications for a reset. The second raises the remaining single notifications. The
			/// third resets every marked collection. Example: collection A has an Add and a Remove
			/// queued and collection B has one PropertyChanged, so B raises its property change and
			/// A gets one reset.
			/// </summary>
			internal void ProcessPendingNotifications()
			{
				// Captured before replaying so the final scroll-count call reaches the collection
				// that is current at this moment.
				ViewableRecordCollection vrcCurrent = this._recordManager.ViewableRecords;
				bool vrcResetNotificationForCurrent = false;

				// Read through the field, not the property, so an empty batch does not allocate a
				// list.
				List<PendingNotificationInfo> pendingNotifications = this._pendingNotificationList;

				if (null != pendingNotifications && pendingNotifications.Count > 0)
				{
					// loop over all the notifications to see if there are any VRCs that have multiple notifications.
					// if so we add these to the list of VRCs will will have to get a reset notification
					HashSet vrcs = new HashSet();
					for (int i = 0, count = pendingNotifications.Count; i < count; i++)
					{
						PendingNotificationInfo pni = pendingNotifications[i];

						// The second sighting of a collection is enough to switch it to a reset.
						if (vrcs.Exists(pni._vrc))
							this.PendingResetVRCs.Add(pni._vrc);
						else
							vrcs.Add(pni._vrc);
					}

					// raise all the notifications. If one of the notifications is for a VRC for which
					// we've decided we'll issue a reset instread, add that VRC's reset notification
					// to the list for issuing later
					for (int i = 0, count = pendingNotifications.Count; i < count; i++)
					{
						PendingNotificationInfo pni = pendingNotifications[i];

						// Collections marked for reset skip their individual notifications,
						// because the reset below replaces them.
						if (null != this._pendingResetVRCs && this._pendingResetVRCs.Exists(pni._vrc))
							continue;	// skip notifications to VRCs that we'll get reset notifications for later

						if (pni._eventArgs is NotifyCollectionChangedEventArgs)
							pni._vrc.RaiseCollectionChanged((NotifyCollectionChangedEventArgs)pni._eventArgs);
						else
						{
							// Event args that are neither collection nor property changes cannot
							// be replayed, so the collection joins the reset set; the reset loop
							// below runs after this one, so it is still handled.
							if (pni._eventArgs is PropertyChangedEventArgs)
								pni._vrc.RaisePropertyChangedEvent(((PropertyChangedEventArgs)pni._eventArgs).PropertyName);
							else
								this.PendingResetVRCs.Add(pni._vrc);
						}
					}

					// raise the notifications for VRCs with multiple notifications
					if (null != this._pendingResetVRCs)
					{
						foreach (ViewableRecordCollection vrc in this._pendingResetVRCs)
						{
							// Dirtying the scroll count before the reset lets the collection
							// recompute its scroll extent. A reset on the current collection is
							// remembered so it does not also get the separate scroll-count call
							// below.
							MainRecordSparseArray sparseArray = vrc.RecordCollectionSparseArray;
							if (null != sparseArray)
							{
								sparseArray.DirtyScrollCount();

								if (vrc == vrcCurrent)
									vrcResetNotificationForCurrent = true;
							}
							vrc.RaiseChangeEvents(true);
						}
					}
				}

				if (null != vrcCurrent)
				{
					// Gives the current collection its scroll-count update when none of its
					// notifications became a reset.
					if (this._scrollCountDirtied && !vrcResetNotificationForCurrent)
						vrcCurrent.OnScrollCountDirtiedHelper();
				}
			}
		}

		#endregion Nested Data Structures

		#region Member Variables

		private DataPresenterBase		_dataPresenter;				// A strong reference to this is okay since the DataPresenter instance will go away after this RecordManager instance is gone
		private ExpandableFieldRecord	_parentRecord;				// Existance of this parameter differentiates this particular RecordManager as either a parent data source (no record exists) or a child data source (record exists backing it) Data Source Object
		/// <summary>
		/// Records in data-source order. _sortedRecords holds the same records in sort order, and
		/// _groups holds group-by records when grouping applies.
		/// </summary>
		private DataRecordCollection	_unsortedRecords;
		private DataRecordCollection	_sortedRecords;
		private	GroupByRecordCollection _groups;

		private IEnumerable			_sourceItems;		// The value of the DataSource property for this RecordManager.  This is the container (e.g. IList, DataView) used for enumerating the underlying data items
		private IEnumerable			_underlyingSourceItems; // This value is the same as _sourceItems unless the _sourceItems was a CollectionViewSource, in which case this variable will point to the CollectionViewSource's source
		private IBindingList		_bindingList;		// Non-null when _sourceObject is an IBindingList
		private IList				_list;				// Non-null when _sourceObject (the DataSource object) is an IList so we can provide list-based services without care of source list type.
		/// <summary>
		/// The view used for currency sync and for sorting or grouping through the view; set by
		/// SetDataSource.
		/// </summary>
		private ICollectionView		_collectionView;

		private FieldLayout			_fieldLayout;
		private Field				_field;
		private bool				_hasSourceBeenSetAtLeastOnce;
		private bool				_hasMultipleFieldLayouts;
		/// <summary>
		/// Non-null while a reset posted to the dispatcher is waiting; several getters call
		/// OnSourceCollectionReset early when it is set so that their indexes are current.
		/// </summary>
		private DispatcherOperation	_resetOperationPending;
		/// <summary>
		/// Pending Send-priority call to OnSortGroupByVersionChanged, posted at most once by
		/// TrackSortGroupVersionNumberChanges.
		/// </summary>
		private DispatcherOperation	_trackSortGroupOperationPending;
		/// <summary>
		/// Pending dispatcher call to CleanupUnusedSortGroupByVersionTrackers, posted at most once
		/// after a reset.
		/// </summary>
		private DispatcherOperation	_cleanupTrackersOperationPending;
		private ITypedList			_typedList;
		/// <summary>
		/// Set by VerifySort only when the records were sorted here rather than by the collection
		/// view.
		/// </summary>
		private bool				_isSorted;

		/// <summary>
		/// Watches the resolved filters' Version on root, non-export managers and calls the
		/// presenter's OnRootFilterCriteriaChanged.
		/// </summary>
		private Infragistics.Windows.Internal.PropertyValueTracker _filterVersionTracker;

		// boolean to keep track of needing to call DirtySortOrder on the _unsortedRecords
		private bool				_unsortedRecordsDirty;

		// Flag to track the first Reset which indicates when to start removing deleted records
		// rather than just marking as deleted.
		private bool				_firstResetProcessed;

		/// <summary>
		/// True while AddNew runs, so the add or reset notification raised by the source reuses the
		/// current add record instead of creating a new one.
		/// </summary>
		private bool				_inAddNew;
		/// <summary>
		/// Clamped offset for an on-top add record, cached at the start of AddNew for
		/// OnSourceCollectionAddOrRemove to read; set back to 0 when AddNew ends.
		/// </summary>
		private int _newRecordOnTopOffset;

		/// <summary>
		/// 0 for the root manager, and the parent record's nesting depth plus 1 for child managers.
		/// </summary>
		private int _nestingDepth;

		/// <summary>
		/// Internal member for scrolling support
		/// </summary>
		private int	_scrollCountVersion;

		/// <summary>
		/// Non-null only between the first BeginUpdate and the matching final EndUpdate; IsUpdating
		/// reports this.
		/// </summary>
		internal BeginUpdateInformation _beginUpdateInfo;

		/// <summary>
		/// Starts at 1 and is read or written only through FieldAutoSizeVersion.
		/// </summary>
		int _fieldAutoSizeVersion = 1;

		/// <summary>
		/// Created or disposed by SortViaCollectionViewHelper when the field layout asks for
		/// sorting or grouping through the collection view.
		/// </summary>
		internal SortedFieldsToCollectionViewSynchronizer _sortedFieldsToCollectionViewSynchronizer;

		/// <summary>
		/// Dispatcher call to OnDelayedChange, posted once for queued notifications and cleared
		/// when the queue drains.
		/// </summary>
		private DispatcherOperation _asyncChangePending;
		/// <summary>
		/// Notifications from non-UI threads, written under this list's SyncRoot lock.
		/// </summary>
		private ArrayList _asyncChangeList = new ArrayList();
		/// <summary>
		/// De-duplicated notifications moved out of _asyncChangeList that still have to be
		/// processed on the UI thread; a reset sets this and its set to null.
		/// </summary>
		private List<ChangeNotification> _processAsyncChangeList;
		/// <summary>
		/// Mirrors _processAsyncChangeList for duplicate checks, using
		/// ChangeNotification.EqualityComparer.
		/// </summary>
		private HashSet _processAsyncChangeListSet;
		/// <summary>
		/// Export-only map from this manager's records to the matching records of the source
		/// presenter, rebuilt when the export's ReportVersion changes.
		/// </summary>
		private Dictionary<Record, Record> _associatedRecordMap;
		private RecordManager _associatedRecordManager;
		/// <summary>
		/// ReportVersion seen when the associated manager and map were last built.
		/// </summary>
		private int _reportVersion;
		/// <summary>
		/// Re-entrancy guard for ProcessQueuedChangeNotifications.
		/// </summary>
		private bool _inProcessQueuedChangs;

		// A dictionary to handle looking up DataRecords by DataItem 
		private Infragistics.Collections.WeakDictionary<object, DataRecord> _collectionViewGroupDataRecordMap;
		/// <summary>
		/// Comparer the map was built with; a different comparer forces a full rebuild, and a
		/// non-null value also tells OnDataRecordCreated to add new records to the map.
		/// </summary>
		private IEqualityComparer<object> _collectionViewMapComparer;

		private RecordFilterCollection _recordFilters;
		private ResolvedRecordFilterCollection _recordFiltersResolved;
		/// <summary>
		/// Cross-field filters kept per field layout on this manager; used only when the layout's
		/// filter scope does not resolve to AllRecords.
		/// </summary>
		private Dictionary<FieldLayout, CrossFieldRecordFilterGroup> _crossFieldRecordFilterMap;

		/// <summary>
		/// One tracker per field layout seen among the records; GetSortGroupByVersionStatus reads
		/// them to decide whether a re-sort is needed.
		/// </summary>
		private Infragistics.Collections.WeakDictionary< FieldLayout, SortGroupVersionTracker > _sortGroupByVersionTrackers = 
			new Infragistics.Collections.WeakDictionary< FieldLayout, SortGroupVersionTracker >(true, true);

		/// <summary>
		/// Lazily created by FilteredInDataItems; other code checks it through
		/// FilteredInDataItemsIfAllocated without creating it.
		/// </summary>
		private FilteredDataItemsCollection _filteredInDataItems;

		/// <summary>
		/// Set when a child manager receives its first non-null source; the next VerifySort clears
		/// it instead of calling BumpSortOperationVersionAsync.
		/// </summary>
		private bool _isInitializingDataSource;

		// collection changed notification hook.  It will be null if the SourceObject doesn't implement INotifyCollectionChanged
		private System.Collections.Specialized.INotifyCollectionChanged _notifyCollectionChangedHooked;

		/// <summary>
		/// Cached group-by and template records per field, used by
		/// GetExternalGroupingTemplateRecords and cleared after a reset if their layout no longer
		/// matches.
		/// </summary>
		private Infragistics.Collections.WeakDictionary<Field, Tuple<GroupByRecord, DataRecord>> _extendedGroupingMap;
		/// <summary>
		/// Property descriptor provider of the first record when a template was last built; reused
		/// when no records exist.
		/// </summary>
		private FieldLayout.LayoutPropertyDescriptorProvider _lastTemplateProvider;

		/// <summary>
		/// True during OnSourceCollectionReset; a nested reset is logged.
		/// </summary>
		private bool _isInReset;
		/// <summary>
		/// The record inside CommitRecord; OnSourceCollectionItemMoved uses it so that a committed
		/// add record keeps its place.
		/// </summary>
		private DataRecord _recordBeingCommitted;
		/// <summary>
		/// Incremented by BumpUnderlyingDataVersion on each structural change, with an
		/// UnderlyingDataVersion property change raised.
		/// </summary>
		private int _underlyingDataVersion;
		private DataRecord _currentAddRecord;
		/// <summary>
		/// The record inside DeleteRecord; while set, RemoveRecordHelper does not choose a new
		/// active record.
		/// </summary>
		private DataRecord _recordBeingDeleted;
		/// <summary>
		/// Cell values typed into the add record keyed by Field;
		/// InitializeAddRecordCellValuesFromCache applies them.
		/// </summary>
		private System.Collections.Specialized.HybridDictionary _addRecordCellDataDictionary;

		/// <summary>
		/// The view's group-by support as last seen by VerifySort; a change forces a full re-sort.
		/// </summary>
		private bool _isGroupBySupported;
		private EditableCollectionViewProxy _editableCollectionView;
		private CollectionViewWrapper _collectionViewWrapper;

		// Added for better performance when dealing with large numbers of records.
		private bool _dataSourceRaisesCellValueChangeEvents;

		// Added support for DataSources that do not have any items in them.
		private bool _canGetPropertiesFromDataSourceWithoutItems;

		/// <summary>
		/// Guards the two currency-sync directions so that moving the view's current item does not
		/// re-enter through its CurrentChanged event.
		/// </summary>
		private bool _isSynchronizingWithCurrentItem;
		/// <summary>
		/// Item type that AddNew can create with Activator (or string) when there is no binding
		/// list or editable view; set by VerifyListSourceToUse.
		/// </summary>
		private Type _typeWithPublicCtor;
		/// <summary>
		/// Set when the item type is a known type; DoesTypeSupportEditInList then requires a
		/// writable list.
		/// </summary>
		private bool _typeIsKnownType;

		// When returning fields from GetTypeProperties on a datasource like DataSet we need to preserve the fields
		// in the order the underlying data provider returns them.
		private FieldLayout.LayoutPropertyDescriptorProvider _typedListDefaultProvider;

		#endregion // Member Variables

		#region Constructor

		/// <summary>
		/// _fieldLayout is still null here, so both record collections start with no layout until
		/// InitializeFieldLayout assigns one. A reset is posted unless the field is not expandable
		/// by default.
		/// </summary>
		internal RecordManager(DataPresenterBase dataPresenter, ExpandableFieldRecord parentRecord, Field field)
		{
			this._dataPresenter = dataPresenter;
			this._field = field;

			if (null != parentRecord)
			{
				this._parentRecord = parentRecord;
				this._nestingDepth = parentRecord.RecordManagerNestingDepth + 1;
			}

			// The trailing flag separates the sorted collection (false) from the unsorted one
			// (true).
			this._sortedRecords = new DataRecordCollection(this._parentRecord, this, this._fieldLayout, false);
			this._unsortedRecords = new DataRecordCollection(this._parentRecord, this, this._fieldLayout, true);

			this._asyncChangeList = new ArrayList();

			// A non-expandable child field gets no initial reset; VerifySort also returns early
			// for such managers.
			if (null == field || field.IsExpandableByDefault)
				this.PostDelayedReset();
		}
		#endregion //Constructor	
	
		#region Properties

		#region Public Properties

		#region Current

		/// <summary>
		/// Returns the current record collection based on the sort/group state
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RecordCollectionBase Current
		{
			// Grouped records win when any groups exist; both getters run VerifyRootDataSource, so
			// reading this on a root manager may make the presenter assign its source.
			get
			{
				if (this.HasGroups)
					return this.Groups;

				return this.Sorted;
			}
		}

		#endregion //Current

		#region CurrentAddRecord

		/// <summary>
		/// Gets the <see cref="DataRecord"/> that represents an uncommitted item
		/// to which new values can be added.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataRecord CurrentAddRecord
		{
			// Lazily creates a DataRecord with no data item and index -1 as the add record. It
			// returns null when the location resolves to Default or no data source is set, and
			// keeps returning the cached instance until PrepareForNewCurrentAddRecord or a source
			// change clears it.
			get
			{
				// get the appropriate add record
				AddNewRecordLocation addRecordLocation = this.AddNewRecordLocation;

				// Return null early if we know the add record will not be visible
				if (addRecordLocation == AddNewRecordLocation.Default)
					return null;

				if (null == this._currentAddRecord && this.DataSource != null)
				{
					bool dummy;
					this._currentAddRecord = DataRecord.Create(this._sortedRecords, null, true, -1, out dummy);
				}

				return this._currentAddRecord;
			}
		}

		#endregion //CurrentAddRecord

		#region DataPresenter

		/// <summary>
		/// Returns the DataPrsenter element
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataPresenterBase DataPresenter
		{
			get { return this._dataPresenter; }
		}

		#endregion //DataPresenter

		#region DataSourceAllowsAddNew

		/// <summary>
		/// Returns true of the datasource allows items to be added.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DataSourceAllowsAddNew
		{
			// Both checks must pass; DoesTypeSupportEditInList rejects known item types whose list
			// is missing or read-only.
			get
			{
				return this.AllowsAddNewCore && this.DoesTypeSupportEditInList();
			}
		}

		#endregion //DataSourceAllowsAddNew

		#region DataSourceAllowsDelete

		/// <summary>
		/// Returns true if the datasource allows items to be deleted.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DataSourceAllowsDelete
		{
			// Checked in order: the editable collection view, then the binding list, then the
			// plain IList. Example: an array is an IList with IsFixedSize true, so deletion is
			// refused.
			get
			{
				if ( null != this._editableCollectionView )
					return this._editableCollectionView.CanRemove;

				IBindingList bindingList = this.BindingList;

				if (null != bindingList)
					return bindingList.AllowRemove;

				return null != this._list && (!this._list.IsReadOnly && !this._list.IsFixedSize);
			}
		}

		#endregion //DataSourceAllowsDelete

		#region DataSourceAllowsEdit

		/// <summary>
		/// Returns true if the items of the datasource can be edited.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DataSourceAllowsEdit
		{
			// A binding list decides on its own; otherwise only the item-type check applies, so a
			// plain enumerable of an unknown type counts as editable.
			get
			{
				IBindingList bindingList = this.BindingList;
				if (null != bindingList)
					return bindingList.AllowEdit;

				return this.DoesTypeSupportEditInList();
			}
		}

		#endregion //DataSourceAllowsEdit	
	
		#region FilteredInDataItems

		/// <summary>
		/// Returns an <see cref="ICollectionView"/> for the data source for the RecordManager.  This collection is bindable and
		/// includes the needed logic to filter the items.
		/// </summary>
		/// <seealso cref="RecordManager.GetFilteredInDataRecords"/>
		/// <seealso cref="FilteredDataItemsCollection"/>
		public System.ComponentModel.ICollectionView FilteredInDataItems
		{
			// The first access creates the collection; later accesses call VerifyVersion so it
			// matches the current filters before it is returned.
			get
			{
				if (this._filteredInDataItems == null)
					this._filteredInDataItems = new FilteredDataItemsCollection(this);
				else
					this._filteredInDataItems.VerifyVersion();

				return this._filteredInDataItems;
			}
		}

		internal FilteredDataItemsCollection FilteredInDataItemsIfAllocated
		{
			get { return this._filteredInDataItems; }
		}
		#endregion //FilteredInDataItems

		#region Groups

		/// <summary>
		/// Returns the collection of <see cref="GroupByRecord"/> objects based on the sort and 
		/// group state as well as the applied filter.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GroupByRecordCollection Groups
		{
			// Creates the group collection on first access and re-pushes the current field layout
			// if it changed since, so the collection never keeps a stale layout.
			get
			{
				// verify we have a datasource (if this is a root RecordManager)
				this.VerifyRootDataSource();

				// ensure we have a group record collection
				if (null == this._groups)
					this._groups = new GroupByRecordCollection(this.ParentRecord, this, this._fieldLayout);
				else if (null != this._fieldLayout && this._fieldLayout != this._groups.FieldLayout)
					this._groups.InitializeFieldLayout(this._fieldLayout);

				return this._groups;
			}
		}

		#endregion //Groups

		#region HasGroups

		/// <summary>
		/// Returns a boolean indicating whether any records are grouped.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasGroups
		{
			// Does not allocate the group collection, unlike Groups.
			get { return null != this._groups && this._groups.Count > 0; }
		}

		#endregion //HasGroups	
    
		#region Field

		/// <summary>
		/// Returns the field whose values are represented by the records of this manager.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Field Field
		{
			get { return this._field; }
		}

		#endregion //Field	
    
		#region HasMultipleFieldLayouts

		/// <summary>
		/// Determines whether the active data records have more than one fieldlayout object.
		/// </summary>
		/// <value>
		/// Returns true if there is more than one FieldLayout object and False if there is just one.
		/// </value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasMultipleFieldLayouts
		{
			get { return this._hasMultipleFieldLayouts; }
			// Raises HasMultipleFieldLayouts only on an actual change.
			private set
			{
				if (value != this._hasMultipleFieldLayouts)
				{
					this._hasMultipleFieldLayouts = value;
					this.OnPropertyChanged("HasMultipleFieldLayouts");
				}
			}
		}

		#endregion //HasMultipleFieldLayouts	

		#region IsSorted

		/// <summary>
		/// Returns a boolean indicating whether the records are sorted.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsSorted
		{
			get { return this._isSorted; }
		}

		#endregion //IsSorted
    
		#region ParentRecord

		/// <summary>
		/// Returns the parent record.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ExpandableFieldRecord ParentRecord
		{
			get { return this._parentRecord; }
		}

		#endregion //ParentRecord	

		#region ParentDataRecord

		/// <summary>
		/// Returns the parent data record.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataRecord ParentDataRecord
		{
			// Root managers have no parent record, so this is null for them.
			get
			{
				if ( this._parentRecord != null )
					return this._parentRecord.ParentDataRecord;

				return null;
			}
		}

		#endregion //ParentDataRecord	
    
		#region RecordFilters

		/// <summary>
		/// Returns the <see cref="RecordFilterCollection"/> that defines the filter conditions for this record collection.
		/// </summary>
		/// <seealso cref="RecordFilterCollection"/> 
		/// <seealso cref="ShouldSerializeRecordFilters"/>
		/// <seealso cref="ResetRecordFilters"/>
		[Bindable(true)]
		public RecordFilterCollection RecordFilters
		{
			// Created on first access, so reading it on a manager that has never filtered
			// allocates a collection.
			get
			{
				if ( this._recordFilters == null )
					this._recordFilters = new RecordFilterCollection( this );

				return this._recordFilters;
			}
		}

		/// <summary>
		/// Lets internal code check filters without allocating them.
		/// </summary>
		internal RecordFilterCollection RecordFiltersIfAllocated { get { return this._recordFilters; } }

		/// <summary>
		/// Returns true if the <see cref="RecordFilters"/> have been modified from their orignal state.
		/// </summary>
		/// <seealso cref="RecordFilters"/>
		/// <seealso cref="ResetRecordFilters"/>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeRecordFilters()
		{
			// False when the collection was never created.
			return null != this._recordFilters && this._recordFilters.ShouldSerialize();
		}

		/// <summary>
		/// Resets the <see cref="RecordFilters"/> to their intitial values.
		/// </summary>
		/// <seealso cref="RecordFilters"/>
		/// <seealso cref="ShouldSerializeRecordFilters"/>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetRecordFilters()
		{
			// Clearing leaves the collection allocated.
			if ( null != this._recordFilters )
				this._recordFilters.Clear();
		}

		#endregion //RecordFilters
		
		#region Sorted

		/// <summary>
		/// Returns the collection of records that are sorted based on the sort order.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataRecordCollection Sorted
		{
			// Ensures a root manager has its data source before returning the sorted records.
			get 
			{	
				// verify we have a datasource (if this is a root RecordManager)
				this.VerifyRootDataSource(); 

				return this._sortedRecords; 
			}
		}

		#endregion //Sorted	
    
		#region SourceItems

		/// <summary>
		/// Returns the value of the SourceItems property, the underlying sourve of data for this RecordManager.
		/// </summary>
		public System.Collections.IEnumerable SourceItems
		{
			get { return this._sourceItems; }
		}

		#endregion //SourceItems	
    
		#region Unsorted

		/// <summary>
		/// Returns the collection of records based on the order of items in 
		/// the DataSource property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IList<DataRecord> Unsorted
		{
			// Returns the unsorted collection after VerifyRootDataSource.
			get { return this.UnsortedInternalVerify; }
		}
		#endregion //Unsorted

		#endregion //Public Properties

		#region Internal Properties

		#region AssociatedRecordManager

		/// <summary>
		/// Used only when the presenter is an export control. The root manager maps to the source
		/// presenter's root manager, and a child manager maps to the child manager of its parent
		/// record's associated expandable record. The result is cached until ReportVersion changes.
		/// </summary>
		internal RecordManager AssociatedRecordManager
		{
			get
			{
				DataPresenterExportControlBase exportDP = this._dataPresenter as DataPresenterExportControlBase;

				if ( null == exportDP )
					return null;

				// A new report version drops the cached manager so it is looked up again.
				if ( exportDP.ReportVersion != this._reportVersion )
				{
					this._reportVersion = exportDP.ReportVersion;
					this._associatedRecordManager = null;
				}


				if ( null == this._associatedRecordManager )
				{
					if ( null == this._parentRecord )
						this._associatedRecordManager = exportDP.SourceDataPresenter.RecordManager;
					else
					{
						ExpandableFieldRecord parentRecord = _parentRecord.GetAssociatedRecord() as ExpandableFieldRecord;
						// Returns null without caching, so the lookup is retried on the next call.
						if ( null == parentRecord )
							return null;

						// ChildRecordManagerIfNeeded may create the source's child manager.
						this._associatedRecordManager = parentRecord.ChildRecordManagerIfNeeded;
					}
				}

				return this._associatedRecordManager;
			}
		}
		#endregion Associated Record Manager

		#region FieldAutoSizeVersion

		internal int FieldAutoSizeVersion
		{
			get { return this._fieldAutoSizeVersion; }
			set { this._fieldAutoSizeVersion = value; }
		}
		#endregion //FieldAutoSizeVersion

		#region BeginUpdateInfo

		internal BeginUpdateInformation BeginUpdateInfo
		{
			get
			{
				return this._beginUpdateInfo;
			}
		}
		#endregion //BeginUpdateInfo

		#region BindingList

		internal IBindingList BindingList
		{
			get { return this._bindingList; }
		}

		#endregion //BindingList	
    
		#region CanGetPropertiesFromDataSourceWithoutItems

		internal bool CanGetPropertiesFromDataSourceWithoutItems
		{
			get { return _canGetPropertiesFromDataSourceWithoutItems; }
		}

		#endregion // CanGetPropertiesFromDataSourceWithoutItems

		#region CanResurrectDeletedRecords

		internal bool CanResurrectDeletedRecords
		{
			get { return null != this._collectionViewGroupDataRecordMap; }
		}

		#endregion // CanResurrectDeletedRecords

		#region CollectionViewSourceCollection

		internal IEnumerable CollectionViewSourceCollection
		{
			get
			{
				return null == _collectionView ? null : _collectionView.SourceCollection;
			}
		}
		#endregion //CollectionViewSourceCollection	
    
		#region CurrentAddRecordInternal

		internal DataRecord CurrentAddRecordInternal
		{
			get { return this._currentAddRecord; }
		}

		#endregion //CurrentAddRecordInternal

		#region CurrentInternal

		internal RecordCollectionBase CurrentInternal
		{
			get
			{
				if (this.HasGroups)
					return this._groups;

				return this._sortedRecords;
			}
		}
		#endregion //CurrentInternal	

		#region DataItemComparer

		/// <summary>
		/// Falls back to reference equality when there is no presenter.
		/// </summary>
		internal IEqualityComparer<object> DataItemComparer
		{
			get
			{
				if ( null == this._dataPresenter )
				{
					return ReferenceEqualityComparer.Instance;
				}

				return this._dataPresenter.DataItemEqualityComparerResolved;
			}
		}
		#endregion //DataItemComparer	
    
		#region DataSource

		internal IEnumerable DataSource
		{
			get
			{
				return this._sourceItems;
			}
			// Also reassigns when the same wrapper now points at a different underlying source.
			// Only the first assignment posts a delayed reset; later ones reset synchronously.
			set
			{
				if (value != this._sourceItems || Infragistics.Windows.Internal.DataBindingUtilities.GetUnderlyingItemSource(value) != this._underlyingSourceItems)
					this.SetDataSource(value, !this._hasSourceBeenSetAtLeastOnce);
			}
		}

		/// <summary>
		/// Switches to a new source: unhooks currency events, drops the add record, resolves
		/// IListSource and collection views, picks the list to use, then resets the records, posted
		/// or immediate.
		/// </summary>
		private void SetDataSource(IEnumerable currentValue, bool postReset)
		{
			IEnumerable oldValue = _sourceItems;

			// Marks a child manager's first non-null source so the following VerifySort does not
			// bump the sort operation version.
			if (null == oldValue && null != currentValue && null != this._parentRecord)
				this._isInitializingDataSource = true;

			// Only the root manager listens to collection view currency.
			if (_collectionView != null && _parentRecord == null)
			{
				this.UnwireCollectionViewEvents();
			}

			this.ClearAddRecordOnDataSourceChange();

			// Reset the flag indicate we should remove deleted records
			this._firstResetProcessed = false;

			// Resetting this flag makes the first Reset notification from the new source be posted
			// rather than processed at once.
			this._sourceItems = currentValue;
			// An IListSource is replaced by the list it returns, but the underlying source below
			// is computed from the original value.
			if (_sourceItems is IListSource)
				this._sourceItems = ((IListSource)_sourceItems).GetList();
			_underlyingSourceItems = Infragistics.Windows.Internal.DataBindingUtilities.GetUnderlyingItemSource(currentValue);

			this._hasSourceBeenSetAtLeastOnce = true;
			// A view factory, such as a CollectionViewSource, contributes its default view.
			if (currentValue is ICollectionViewFactory)
				this._collectionView = CollectionViewSource.GetDefaultView(currentValue);
			else
			{
				_collectionView = currentValue as ICollectionView;

				// A root presenter synchronized with the current item needs a view to track
				// currency, so a default view is fetched even for a plain list.
				if (_collectionView == null && currentValue != null && this._parentRecord == null &&
					this._dataPresenter.IsSynchronizedWithCurrentItem)
				{
					_collectionView = CollectionViewSource.GetDefaultView(currentValue);
				}
			}

			if (null != _collectionView && null == _parentRecord)
			{
				this.WireCollectionViewEvents();
			}

			// Must follow the view choice, since the list, binding list and event hooks depend on
			// _collectionView.
			this.VerifyListSourceToUse();

			// The viewable records may be null in some cases, so it must be verified.
			if (null != this.ViewableRecords)
				this.ViewableRecords.DirtySpecialRecords(false);

			// The delayed path lets several property changes during initialization cause one
			// reset.
			if (postReset)
				this.PostDelayedReset();
			else
				this.OnSourceCollectionReset();

			// A root manager that replaced a non-null source scrolls back to the top.
			if (null != oldValue && oldValue != _sourceItems && this._parentRecord == null)
				((IViewPanelInfo)this._dataPresenter).OverallScrollPosition = 0;
		}

		/// <summary>
		/// False unless VerifyListSourceToUse found a binding list that raises item-changed events
		/// and no extended collection view.
		/// </summary>
		internal bool DataSourceRaisesCellValueChangeEvents
		{
			get { return this._dataSourceRaisesCellValueChangeEvents; }
		}
		#endregion //DataSource	
    
		#region EditableCollectionView

		internal EditableCollectionViewProxy EditableCollectionView
		{
			get { return this._editableCollectionView; }
		}
		#endregion //EditableCollectionView

		#region FieldLayout

		internal FieldLayout FieldLayout { get { return this._fieldLayout; } }

		#endregion //FieldLayout	

		#region FilterEvaluationModeResolved

		internal FilterEvaluationMode FilterEvaluationModeResolved
		{
			get
			{
				return null != this._fieldLayout ? this._fieldLayout.FilterEvaluationModeResolved : FilterEvaluationMode.Auto;
			}
		}
		#endregion //FilterEvaluationModeResolved	

		/// <summary>
		/// Returns null unless the source is a valid ICollectionView whose runtime type implements
		/// the editable-view interface found by reflection. An existing proxy over the same view is
		/// reused, so repeated verification keeps the same object.
		/// </summary>
		internal static EditableCollectionViewProxy GetEditableCollectionViewProxy( object source, EditableCollectionViewProxy existingProxy )
		{
			ICollectionView view = source as ICollectionView;

			if ( null == view )
				return null;

			if ( !CollectionViewExtendedProxyBase.IsCollectionViewValid( view ) )
				return null;

			if ( null == EditableCollectionViewProxy.IEditableCollectionViewType )
				return null;

			if ( !EditableCollectionViewProxy.IEditableCollectionViewType.IsAssignableFrom( source.GetType( ) ) )
				return null;

			if ( null != existingProxy && existingProxy.View == view )
				return existingProxy;

			return new EditableCollectionViewProxy( view );
		}

		#region GroupByEvaluationModeResolved

		internal GroupByEvaluationMode GroupByEvaluationModeResolved
		{
			get
			{
				return null != this._fieldLayout ? this._fieldLayout.GroupByEvaluationModeResolvedDefault : GroupByEvaluationMode.Auto;
			}
		}
		#endregion //GroupByEvaluationModeResolved	
    
		#region GroupsInternal

		internal GroupByRecordCollection GroupsInternal
		{
			get
			{
				return this._groups;
			}
		}
		#endregion //GroupsInternal

		#region HasCrossFieldFilters

		internal bool HasCrossFieldFilters
		{
			get { return _crossFieldRecordFilterMap != null && _crossFieldRecordFilterMap.Count > 0; }
		}

		#endregion HasCrossFieldFilters	

		#region IsAddRecordOnTop

		/// <summary>
		/// Returns true if the add record has been established to be visible at the top of the data records.
		/// </summary>
		internal bool IsAddRecordOnTop
		{
			// True for OnTop and OnTopFixed; AddNewRecordLocation already maps fixed locations to
			// non-fixed ones when the view lacks fixed records.
			get
			{
				AddNewRecordLocation location = this.AddNewRecordLocation;

				if (location == AddNewRecordLocation.OnTop ||
					location == AddNewRecordLocation.OnTopFixed)
					return true;

				return false;
			}
		}
		#endregion //IsAddRecordOnTop

		#region IsInActiveRecordChain

		/// <summary>
		/// Starts at the active data record, or the parent data record of a non-data active record,
		/// and walks up the parent data records looking for one owned by this manager.
		/// </summary>
		internal bool IsInActiveRecordChain
		{
			get
			{
				// get either the active dataRecord or its ancestor.
				Record record = this.DataPresenter.ActiveRecord;
				DataRecord dataRecord = null == record ? null : 
						record.RecordType == RecordType.DataRecord ? record as DataRecord : record.ParentDataRecord;

				while (null != dataRecord)
				{
					// if the record manager we are rooted in one of the datarecords then return true.
					if (this == dataRecord.RecordManager)
						return true;

					// otherwise, set the record to the parent dataRecord
					dataRecord = dataRecord.ParentDataRecord;
				}
				
				// return false otherwise.
				return false;
			}
		}
		#endregion //IsInActiveRecordChain

		internal bool IsInBulkOperation { get; set; }

		#region IsInReset

		internal bool IsInReset
		{
			get { return this._isInReset; }
		}

		#endregion // IsInReset		
	
		#region IsCurrentAddRecordAllocated

		internal bool IsCurrentAddRecordAllocated
		{
			get { return null != this._currentAddRecord; }
		}
		#endregion //IsCurrentAddRecordAllocated

		#region IsCollectionView

		internal bool IsCollectionView 
		{ 
			get { return null != this._collectionView; }
		}
		#endregion //IsCollectionView

		#region IsCollectionViewSynchingInProgress

		internal bool IsCollectionViewSynchingInProgress
		{
			get
			{
				SortedFieldsToCollectionViewSynchronizer synchronizer = this._sortedFieldsToCollectionViewSynchronizer;
				return null != synchronizer ? synchronizer.IsCollectionViewSynchingInProgress : false;
			}
		}

		#endregion //IsCollectionViewSynchingInProgress

		#region IsInVerifySort

		/// <summary>
		/// True during the code region of the VerifySort method
		/// </summary>
		internal bool IsInVerifySort { get; private set; }

		#endregion IsInVerifySort

		#region IsObservable

		internal bool IsObservable
		{
			get { return null != this._notifyCollectionChangedHooked || null != this._bindingList; }
		}
		#endregion //IsObservable

		#region IsRootManager

		internal bool IsRootManager
		{
			get { return null == this._parentRecord; }
		}
		#endregion //IsRootManager	
    
		#region IsStillValid

		/// <summary>
		/// A root manager is valid while the presenter still points to it; a child manager is valid
		/// while its parent record is valid.
		/// </summary>
		internal bool IsStillValid
		{
			get
			{
				if (null == this._parentRecord)
					return null != this._dataPresenter && null != this._dataPresenter.RecordManager && this._dataPresenter.RecordManager == this;

				return this._parentRecord.IsStillValid;
			}
		}
		#endregion //IsStillValid	
    
		#region IsUpdating

		internal bool IsUpdating
		{
			get { return null != _beginUpdateInfo; }
		}
		#endregion //IsUpdating

		#region List

		internal IList List
		{
			get
			{
				return this._list;
			}
		}
		#endregion //List

		#region NestingDepth

		internal int NestingDepth
		{
			get { return this._nestingDepth; }
		}
		#endregion //NestingDepth	

		#region RecordFiltersResolved

		internal ResolvedRecordFilterCollection RecordFiltersResolved
		{
			get
			{
				// Created lazily. Root managers of a non-export presenter also watch its Version
				// property so the presenter hears about root filter changes.
				if ( null == this._recordFiltersResolved )
				{
					this._recordFiltersResolved = new ResolvedRecordFilterCollection( this );

					if ( null == this._parentRecord && !_dataPresenter.IsExportControl )
					{
						this._filterVersionTracker = new Infragistics.Windows.Internal.PropertyValueTracker( this._recordFiltersResolved,
							ResolvedRecordFilterCollection.VersionProperty, delegate( )
							{
								this._dataPresenter.OnRootFilterCriteriaChanged( );
							}, false );
					}
				}

				return _recordFiltersResolved;
			}
		}

		internal ResolvedRecordFilterCollection RecordFiltersResolvedIfAllocated { get { return _recordFiltersResolved; } }

		#endregion //RecordFiltersResolved

		#region ScrollCountVersion

		internal int ScrollCountVersion
		{
			// Sum of this manager's version and the presenter's cached recalculation version, so a
			// bump in either changes the result. Example: local 3 and presenter 5 give 8.
			get 
			{ 
				DataPresenterBase dp = this.DataPresenter;
				return this._scrollCountVersion + ( null != dp ? dp._cachedScrollCountRecalcVersion : 0 ); 
			}
		}
		#endregion //ScrollCountVersion	
    
		#region SortedInternal

		internal DataRecordCollection SortedInternal
		{
			get { return this._sortedRecords; }
		}
		#endregion //SortedInternal	
    
		#region SortEvaluationModeResolved

		internal SortEvaluationMode SortEvaluationModeResolved
		{
			get
			{
				return null != this._fieldLayout ? this._fieldLayout.SortEvaluationModeResolvedDefault : SortEvaluationMode.Auto;
			}
		}
		#endregion //SortEvaluationModeResolved

		#region SummaryEvaluationModeResolved

		internal SummaryEvaluationMode SummaryEvaluationModeResolved
		{
			get
			{
				return this._fieldLayout == null ?
					SummaryEvaluationMode.Auto : this._fieldLayout.SummaryEvaluationModeResolved;
			}
		}
		#endregion //SummaryEvaluationModeResolved

		#region TypedList

		internal ITypedList TypedList
		{
			get { return this._typedList; }
		}

		#endregion //TypedList	
    
		#region UnderlyingDataVersion
		internal int UnderlyingDataVersion
		{
			get { return this._underlyingDataVersion; }
		}
		#endregion //UnderlyingDataVersion

		#region UnsortedInternalVerify

		internal DataRecordCollection UnsortedInternalVerify
		{
			get 
			{ 
				// verify we have a datasource (if this is a root RecordManager)
				this.VerifyRootDataSource(); 

				return this._unsortedRecords; 
			}
		}
		#endregion //UnsortedInternalVerify	
    
		#region ViewableRecords

		internal ViewableRecordCollection ViewableRecords
		{
			// Only initialize the group by or sorted record collections if needed.
			get
			{
				// Uses the group collection's viewable records when grouped, otherwise the sorted
				// collection's.
				if (this.HasGroups)
					return this.Groups.ViewableRecords;

				return this._sortedRecords.ViewableRecords;
			}
		}
		#endregion //ViewableRecords

		#endregion //Internal Properties

		#region Private Properties

		#region ActiveDataRecordUnsortedIndex

		/// <summary>
		/// Unsorted index of this manager's record in the active record's ancestry, or -1 when the
		/// active record is not under this manager.
		/// </summary>
		private int ActiveDataRecordUnsortedIndex
		{
			get
			{
				// The root case compares top-level data records.
				if (null == _parentRecord)
					return RootActiveDataRecordUnsortedIndex;

				Record activeRecord = this._dataPresenter.ActiveRecord;

				if (null == activeRecord)
					return -1;

				// Walks up until it finds the data record whose parent record is this manager's
				// parent record, which is the record that lives in this manager.
				DataRecord dataRecord = activeRecord.RecordType == RecordType.DataRecord ? activeRecord as DataRecord : activeRecord.ParentDataRecord;

				// examine each record in the active record's parent heirarchy to find the
				// one who's parent record equals this instance's _parentRecord member.
				//
				while (null != dataRecord && dataRecord.ParentRecord != this._parentRecord)
					dataRecord = dataRecord.ParentDataRecord;

				if (null == dataRecord)
					return -1;

				// Force a reset to occur if one is pending
				if (null != this._resetOperationPending)
					this.OnSourceCollectionReset();

				// Any pending reset is run first so the index refers to the current records.
				return this._unsortedRecords.IndexOf(dataRecord);
			}
		}
		#endregion //ActiveDataRecordUnsortedIndex

		#region CollectionViewCurrentPosition

		private int CollectionViewCurrentPosition
		{
			// The wrapper is preferred because, when one exists, the records are built from it.
			get
			{
				if ( null != this._collectionViewWrapper )
					return this._collectionViewWrapper.CurrentPosition;

				if ( null != this._collectionView )
					return this._collectionView.CurrentPosition;

				return -1;
			}
		} 
		#endregion //CollectionViewCurrentPosition

		#region IsInSyncWithCurrentPosition

		private bool IsInSyncWithCurrentPosition
		{
			get
			{
				// Not synchronizing counts as out of sync.
				if (this._dataPresenter == null ||
					this._collectionView == null ||
					!this._dataPresenter.IsInitialized ||
					!this._dataPresenter.IsSynchronizedWithCurrentItem)
					return false;

				// Force a reset to occur if one is pending
				if (null != this._resetOperationPending)
					this.OnSourceCollectionReset();

				int activePosition = this.ActiveDataRecordUnsortedIndex;

				int currentPosition = this.CollectionViewCurrentPosition;

				// A position below zero, or one past the last record, is treated as the new-item
				// placeholder. Example: with 10 records, position 10 counts as the placeholder.
				bool currentPositionIsNewItemPlaceholder = currentPosition < 0 || currentPosition == _unsortedRecords.Count;

				// With no active record this manager owns, the pair is in sync only if the view is
				// also on no item.
				if ( activePosition < 0 )
				{
					return currentPositionIsNewItemPlaceholder;
				}
				else
				{
					// With an active record, the placeholder position is in sync only if the
					// current add record is allocated and is an add record.
					if (currentPositionIsNewItemPlaceholder)
					{
						// Verify we have a current add record if we are in the new item placeholder position.
						return activePosition < 0 || (null != _currentAddRecord && _currentAddRecord.IsAddRecord);
					}

					return currentPosition == activePosition;
				}
			}
		} 
		#endregion //IsInSyncWithCurrentPosition

		#region AllowsAddNewCore

		/// <summary>
		/// Order: the editable collection view, then a creatable item type over an IList with no
		/// binding list (writable and growable list needed), then the binding list's own check.
		/// </summary>
		private bool AllowsAddNewCore
		{
			get
			{
				if ( null != this._editableCollectionView )
					return this._editableCollectionView.CanAddNew;

				if ( null == this._bindingList && null != this._typeWithPublicCtor && null != this._list )
					return !this._list.IsReadOnly && !this._list.IsFixedSize;

				return DoesBindingListSupportAddNew( this.BindingList, this._canGetPropertiesFromDataSourceWithoutItems );
			}
		}
		#endregion //AllowsAddNewCore		
	
		#region IsResetPending

		internal bool IsResetPending
		{
			get { return this._resetOperationPending != null; }
		}
		#endregion //IsResetPending	

		#region RecordsInsertedAtTop

		/// <summary>
		/// Records added above the on-top add record; kept by the viewable collection.
		/// </summary>
		private List<DataRecord> RecordsInsertedAtTop
		{
			get { return this.ViewableRecords.RecordsInsertedAtTop; }
		}
		#endregion //RecordsInsertedAtTop		

		#region RootActiveDataRecordUnsortedIndex

		/// <summary>
		/// Unsorted index of the active record's top-level data record, or -1.
		/// </summary>
		private int RootActiveDataRecordUnsortedIndex
		{
			get
			{
				Record activeRecord = this._dataPresenter.ActiveRecord;
				
				DataRecord topLevelDataRecord =
					null != activeRecord ? activeRecord.TopLevelDataRecord : null;

				// Force a reset to occur if one is pending
				if (null != this._resetOperationPending)
					this.OnSourceCollectionReset();

				return topLevelDataRecord != null ? this._unsortedRecords.IndexOf(topLevelDataRecord) : -1;
			}
		}
		#endregion //RootActiveDataRecordUnsortedIndex

		#region TreatUpdatesAsResets

		/// <summary>
		/// A view that is not backed by an IList gives no stable indexes, so its add, remove, move
		/// and replace notifications are handled as full resets.
		/// </summary>
		private bool TreatUpdatesAsResets
		{
			get
			{
				if (null != this._collectionView && null == this._list)
					return true;

				return false;
			}
		}
		#endregion //TreatUpdatesAsResets		

		#endregion //Private Properties

		#endregion //Properties

		#region Methods

		#region Public Methods

		#region CommitAddRecord

		/// <summary>
		/// Commits the pending values of the add record.
		/// </summary>
		public void CommitAddRecord()
		{
			// A template add record first pushes its edited values through OnEditValueChanged so
			// that Update has a data item to commit.
			DataRecord addRecord = this.CurrentAddRecord;

			if (null != addRecord)
			{
				if (addRecord.IsAddRecordTemplate)
					addRecord.OnEditValueChanged(true, false);

				addRecord.Update();
			}
		}
		#endregion //CommitAddRecord

		#region GetCrossFieldRecordFilters

		/// <summary>
		/// Returns the cross field record filters for the specified field layout.
		/// </summary>
		public CrossFieldRecordFilterGroup GetCrossFieldRecordFilters( FieldLayout fieldLayout )
		{
			// Filters scoped to AllRecords live on the field layout itself; otherwise they come
			// from this manager's map, which gives null when nothing was set for the layout.
			GridUtilities.ValidateNotNull( fieldLayout, "fieldLayout" );
			
			if ( this.RecordFiltersResolved.GetRecordFilterScopeResolved( fieldLayout ) == RecordFilterScope.AllRecords )
				return fieldLayout.CrossFieldRecordFilters;

			if ( null == this._crossFieldRecordFilterMap )
				return null;

			CrossFieldRecordFilterGroup filters;
			this._crossFieldRecordFilterMap.TryGetValue( fieldLayout, out filters );

			return filters;
		}
		#endregion //GetCrossFieldRecordFilters

		#region GetFilteredInDataRecords

		/// <summary>
		/// Returns a filtered collection of <see cref="DataRecord"><c>DataRecord</c></see> instances that are included
		/// based on the criteria defined by the <see cref="RecordFilters"/>.
		/// </summary>
		/// <remarks>
		/// <p class="note"><b>Note: </b>The enumerable returned from this method is evaluated lazily
		/// meaning that the list will dynamically update when records are added/removed/modified.</p>
		/// </remarks>
		/// <seealso cref="RecordManager.RecordFilters"/>
		/// <seealso cref="RecordManager.FilteredInDataItems"/>
		/// <seealso cref="RecordManager.GetFilteredOutDataRecords()"/>
		public IEnumerable<DataRecord> GetFilteredInDataRecords( )
		{
			// Lazily filtered: records pass when they are visible and filtered in.
			if (this._filteredInDataItems != null)
				this._filteredInDataItems.VerifyVersion();

			GridUtilities.IMeetsCriteria meetsCriteria =
				new GridUtilities.MeetsCriteriaChain( new GridUtilities.MeetsCriteria_RecordVisible( ),
					new GridUtilities.MeetsCriteria_FilteredInRecords( ), false );

			return GridUtilities.Filter< DataRecord >( this.Sorted, meetsCriteria );
		}
		#endregion //GetFilteredInDataRecords

		#region GetFilteredOutDataRecords

		/// <summary>
		/// Returns a filtered collection of <see cref="DataRecord"><c>DataRecord</c></see> instances that are NOT included
		/// based on the criteria defined by the <see cref="RecordFilters"/>.
		/// </summary>
		/// <remarks>
		/// <p class="note"><b>Note: </b>The enumerable returned from this method is evaluated lazily
		/// meaning that the list will dynamically update when records are added/removed/modified.</p>
		/// </remarks>
		/// <seealso cref="RecordManager.RecordFilters"/>
		/// <seealso cref="RecordManager.FilteredInDataItems"/>
		/// <seealso cref="RecordManager.GetFilteredInDataRecords()"/>
		public IEnumerable<DataRecord> GetFilteredOutDataRecords( )
		{
			// Complement of the filtered-in test only; visibility is not checked here, unlike
			// GetFilteredInDataRecords.
			GridUtilities.IMeetsCriteria meetsCriteria = new GridUtilities.MeetsCriteria_FilteredInRecords( );
			meetsCriteria = new GridUtilities.MeetsCriteriaComplement( meetsCriteria );

			return GridUtilities.Filter<DataRecord>( this.Sorted, meetsCriteria );
		} 
		#endregion //GetFilteredOutDataRecords	
    
		#region GetRecordFiltersResolved

		/// <summary>
		/// Returns the resolved record filters for the specified field layout.
		/// </summary>
		public RecordFilterCollection GetRecordFiltersResolved( FieldLayout fieldLayout )
		{
			return this.RecordFiltersResolved.GetRecordFilters( fieldLayout, true );
		}
		#endregion //GetRecordFiltersResolved

		#region ResetDataValueHistory

		/// <summary>
		/// Clears the data value history of the records.
		/// </summary>
		public void ResetDataValueHistory( bool recursive )
		{
			// Only allocated records are visited; unallocated sparse slots have no history.
			foreach ( DataRecord dataRecord in this._unsortedRecords.SparseArray.NonNullItems )
				dataRecord.ResetDataValueHistory( recursive );
		} 
		#endregion //ResetDataValueHistory	

		#region SetCrossFieldRecordFilters

		/// <summary>
		/// Sets the cross field record filters for the specified field layout.
		/// </summary>
		public bool SetCrossFieldRecordFilters( FieldLayout fieldLayout, CrossFieldRecordFilterGroup filters, bool addToUndo = false )
		{
			// With addToUndo and undo enabled, the change is wrapped in an undo action and
			// performed through the history. Otherwise a cancellable Changing event is raised, the
			// filters are stored, and a Changed event follows from the finally block on every path
			// after the cancel check, including early returns.
			GridUtilities.ValidateNotNull( fieldLayout, "fieldLayout" );

			if ( null != filters )
				filters.InitializeFieldLayout( fieldLayout );

			if ( addToUndo && null != this._dataPresenter && this._dataPresenter.IsUndoEnabled )
			{
				CrossFieldRecordFiltersAction action = new CrossFieldRecordFiltersAction( 
					filters, fieldLayout, this, this._dataPresenter );

				return this.DataPresenter.History.PerformAction( action, null );
			}
			else
			{
				if ( this._dataPresenter.IsInitialized )
				{
					Events.CrossFieldRecordFilterChangingEventArgs e = new Events.CrossFieldRecordFilterChangingEventArgs( filters, this );
					this._dataPresenter.RaiseCrossFieldRecordFilterChanging( e );

					if ( e.Cancel )
						return false;
				}

				try
				{
					// AllRecords scope stores the filters on the field layout and returns; the map
					// is not touched.
					if ( this.RecordFiltersResolved.GetRecordFilterScopeResolved( fieldLayout ) == RecordFilterScope.AllRecords )
					{
						fieldLayout.CrossFieldRecordFilters = filters;
						return true;
					}

					// Clearing filters that were never set needs no map.
					if ( null == _crossFieldRecordFilterMap )
					{
						if ( null == filters )
							return true;

						_crossFieldRecordFilterMap = new Dictionary<FieldLayout, CrossFieldRecordFilterGroup>( );
					}

					CrossFieldRecordFilterGroup oldValue;

					// Moves the weak Version listener from the old group to the new one so that
					// edits inside the group re-filter records through ReceiveWeakEvent.
					if ( this._crossFieldRecordFilterMap.TryGetValue( fieldLayout, out oldValue ) && null != oldValue )
						System.ComponentModel.PropertyChangedEventManager.RemoveListener( oldValue, this, "Version" );

					this._crossFieldRecordFilterMap[fieldLayout] = filters;

					if ( null != filters )
					{
						filters.InitializeFieldLayout( fieldLayout );
						System.ComponentModel.PropertyChangedEventManager.AddListener( filters, this, "Version" );
					}

					// Bumping the resolved version makes the records evaluate their filters again.
					if ( this._dataPresenter.IsInitialized )
						this.RecordFiltersResolved.BumpVersion( );

					return true;
				}
				finally
				{
					if ( this._dataPresenter.IsInitialized )
					{
						var e = new Events.CrossFieldRecordFilterChangedEventArgs( filters, this );
						_dataPresenter.RaiseCrossFieldRecordFilterChanged( e );
					}
				}
			}
		} 
		#endregion //SetCrossFieldRecordFilters

		#endregion //Public Methods

		#region Internal Methods

		#region AddNew
		/// <summary>
		/// Adds with no on-top offset.
		/// </summary>
		internal object AddNew()
		{
			return this.AddNew(0);
		}

		/// <summary>
		/// Creates a new item in the source and returns it, or null when adding is not allowed or
		/// construction fails. The notification the source raises during the call is handled with
		/// _inAddNew set, so the current add record becomes the record for the new item.
		/// </summary>
		internal object AddNew(int recordOnTopOffset)
		{
			// return null if we don't have a proper datasource
			IBindingList bindingList = this.BindingList;

			// EditableCollectionView doesn't necessarily provide checks for AddNew in this manner.
			if ( null == _editableCollectionView )
			{
				// An editable collection view is asked directly, without these guards.
				if ( null != bindingList )
				{
					if ( !bindingList.AllowNew )
						return null;
				}
				else
				{
					if ( !this.DataSourceAllowsAddNew )
						return null;
				}
			}

			this._inAddNew = true;

			try
			{
				DataRecord existingAddRecord = this.CurrentAddRecord;

				bool isOnTop = this.IsAddRecordOnTop;

				// if the record is on top then verify the offset passed in
				int index = 0;

				if (isOnTop)
				{
					// verify that the offset passed in is within range
					List<DataRecord> recordsInsertedAtTop = this.RecordsInsertedAtTop;
					// Clamps the requested offset to the records already inserted at the top.
					// Example: with 2 records there, an offset of 5 becomes 2 and -1 becomes 0.
					index = Math.Max(0, Math.Min(recordsInsertedAtTop.Count, recordOnTopOffset));
				}
				
				this._newRecordOnTopOffset = index;

				object newItem;
				if ( null != _editableCollectionView )
					newItem = _editableCollectionView.AddNew( );
				else if ( null != bindingList )
					newItem = bindingList.AddNew( );
				else
				{
					// Without a binding list or editable view, the item is built by reflection;
					// string has no parameterless constructor, so string.Empty is used.
					try
					{
						if ( typeof( string ) == this._typeWithPublicCtor )
							newItem = string.Empty;
						else
							newItem = Activator.CreateInstance( this._typeWithPublicCtor );
					}
					catch ( Exception ex )
					{
						// A failed construction is reported as a RecordAdd data error and nothing
						// is added.
						this._dataPresenter.RaiseDataError( (DataRecord)null,
							null != this._parentRecord ? this._parentRecord.Field : null, ex,
							DataErrorOperation.RecordAdd,
							DataPresenterBase.GetString( "DataErrorUnableToCreateInstance", this._typeWithPublicCtor, ex.InnerException ) );

						return null;
					}

					// A plain IList may not raise notifications, so if its count has grown past
					// the record count an Add notification is synthesized here.
					int newItemIdx = this._list.Add( newItem );

					if ( this._list.Count > this._unsortedRecords.Count )
						this.OnSourceCollectionAddOrRemove( new NotifyCollectionChangedEventArgs( System.Collections.Specialized.NotifyCollectionChangedAction.Add, new List<object> { newItem }, newItemIdx ) );
				}

				// Check if the add record is on top and add the new record to it's local list
				if (this.IsAddRecordOnTop)
				{
					// The record that served as the add record is remembered as inserted at the
					// top so later moves do not re-sort it.
					this.RecordsInsertedAtTop.Add(existingAddRecord);
				}

				// return the object we created
				return newItem;
			}
			finally
			{
				// clear the flag that tracks we are inside an AddNew
				this._newRecordOnTopOffset = 0;
				// Cleared in finally so an exception does not leave later notifications treated as
				// part of an add.
				this._inAddNew = false;
			}
		}
		#endregion //AddNew

		#region AddNewRecordLocation

		/// <summary>
		/// Resolves where the add record shows: Default when adding is not possible, the view does
		/// not support it, or records are grouped. Reading it may initialize the field layout as a
		/// side effect.
		/// </summary>
		internal AddNewRecordLocation AddNewRecordLocation
		{
			get
			{
				// exit early depending on whether we can support addnew
				if (!this.DataSourceAllowsAddNew)
					return AddNewRecordLocation.Default;

				DataPresenterBase dataPresenter = this.DataPresenter;

				if (null == dataPresenter)
					return AddNewRecordLocation.Default;

				ViewBase view = dataPresenter.CurrentViewInternal;

				// A view that cannot host an add record disables it here.
				if (null == view || !view.IsAddNewRecordSupported)
					return AddNewRecordLocation.Default;

				// Exit if we are grouping
				if (this.HasGroups)
					return AddNewRecordLocation.Default;

				// Exit if we are grouping
				if (null != this._fieldLayout && this._fieldLayout.HasGroupBySortFields)
					return AddNewRecordLocation.Default;

				// If we don't have a fieldlayout then initialize one from the underlying typedlist
				if (null == this._fieldLayout)
				{
					// Without records there is no field layout yet, so the default layout for the
					// source is assigned and its fields are initialized from the source itself.
					RecordCollectionBase parentCollection = this._parentRecord != null ? this._parentRecord.ChildRecords : null;
					this.InitializeFieldLayout(dataPresenter.FieldLayouts.GetDefaultLayoutForItem(null, this._sourceItems, parentCollection));

					if (null != this._fieldLayout)
					{
						if (!this._fieldLayout.AreFieldsInitialized)
							this._fieldLayout.InitializeFields(null, this._sourceItems, parentCollection);
					}
				}

				if (null != this._fieldLayout && this._fieldLayout.AllowAddNewResolved)
				{
					AddNewRecordLocation location = this._fieldLayout.AddNewRecordLocationResolved;

					// Adjust the location if the view doesn't support fixed records
					if (!view.IsFixedRecordsSupported)
					{
						// Views without fixed-record support demote fixed locations to their
						// scrolling counterparts.
						if (location == AddNewRecordLocation.OnTopFixed)
							location = AddNewRecordLocation.OnTop;
						else
							if (location == AddNewRecordLocation.OnBottomFixed)
								location = AddNewRecordLocation.OnBottom;
					}

					return location;
				}

				return AddNewRecordLocation.Default;
			}
		}
		#endregion //AddNewRecordLocation

		#region BeginUpdate

		/// <summary>
		/// Creates the batch state on the first call and increments its count; each call needs a
		/// matching EndUpdate.
		/// </summary>
		internal void BeginUpdate()
		{
			if (null == this._beginUpdateInfo)
				this._beginUpdateInfo = new BeginUpdateInformation(this);

			this._beginUpdateInfo._beginUpdateCount++;
		}
		#endregion //BeginUpdate	
    
		#region Clear

		internal void Clear()
		{
			this.Clear(true, true);
		}

		/// <summary>
		/// With notifyListeners false only the sparse arrays are cleared and no events are raised,
		/// which lets a reset rebuild silently. With clearGroups false the groups are kept.
		/// </summary>
		private void Clear(bool notifyListeners, bool clearGroups)
		{
			// Cached records on top and fixed records refer to the records being removed, so they
			// are dropped first.
			this.ClearCachedRecordsOnTop();

			this.ViewableRecords.ClearFixedRecords();

				if ( this._unsortedRecords.Count > 0 )
				{
					if (notifyListeners)
					{
						this._unsortedRecords.Clear();
						this.RaisePropertyChangedEvent("Unsorted");
					}
					else
						this._unsortedRecords.SparseArray.Clear();
				}

				if (this._sortedRecords != null && this._sortedRecords.Count > 0)
				{
					if (notifyListeners)
					{
						this._sortedRecords.Clear();
						this.RaisePropertyChangedEvent("Sorted");
					}
					else
						this._sortedRecords.SparseArray.Clear();
				}

				if ( clearGroups && this._groups != null && this._groups.Count > 0 )
				{
					if (notifyListeners)
					{
						this._groups.Clear();
						this.RaisePropertyChangedEvent("Groups");
					}
					else
						this._groups.SparseArray.Clear();
				}
		}
		#endregion //Clear

		#region ClearAddRecordCellData

		internal void ClearAddRecordCellData()
		{
			if (null != this._addRecordCellDataDictionary)
				this._addRecordCellDataDictionary.Clear();
		}
		#endregion //ClearAddRecordCellData

		#region ClearCachedRecordsAndReset

		internal void ClearCachedRecordsAndReset()
		{
			this.Clear();
			this.OnSourceCollectionReset();
		}
		#endregion //ClearCachedRecordsAndReset	

		#region ClearFilters

		/// <summary>
		/// Clears this manager's filters as requested, then recurses into every allocated child
		/// manager of the allocated records.
		/// </summary>
		internal void ClearFilters( bool clearFieldSpecificFilters, bool clearCrossFieldFilters )
		{
			if ( clearFieldSpecificFilters )
				ResetRecordFilters( );

			// Clear the cross field filters
			// 
			if ( clearCrossFieldFilters && null != this._crossFieldRecordFilterMap && this._crossFieldRecordFilterMap.Count > 0 )
			{
				// Dropping the map removes every cross-field filter at once; the resolved version
				// is bumped so records re-filter.
				this._crossFieldRecordFilterMap = null;

				if ( null != this._recordFiltersResolved )
					this._recordFiltersResolved.BumpVersion( );
			}

			if ( null == this._unsortedRecords )
				return;


			// Go through all the childern and call this recrusively
			// 
			foreach ( object item in this._unsortedRecords.SparseArray.NonNullItems )
			{
				DataRecord dr = item as DataRecord;
				if ( null == dr )
					continue;

				ExpandableFieldRecordCollection records = dr.ChildRecordsIfAllocated;
				if ( null != records )
				{
					foreach ( object childItem in records.SparseArray.NonNullItems )
					{
						ExpandableFieldRecord efr = childItem as ExpandableFieldRecord;
						RecordManager recordManager = null != efr ? efr.ChildRecordManagerIfAllocated : null;
						if ( null != recordManager )
							recordManager.ClearFilters( clearFieldSpecificFilters, clearCrossFieldFilters );
					}
				}
			}
		} 
		#endregion // ClearFilters	

		/// <summary>
		/// Export-only: replaces the map with clones of the source manager's groups, keyed by the
		/// export's cloned layouts; layouts without a clone are left out.
		/// </summary>
		internal void CloneCrossFieldFilters( RecordManager associatedRm )
		{
			this._crossFieldRecordFilterMap = new Dictionary<FieldLayout, CrossFieldRecordFilterGroup>( );

			DataPresenterExportControlBase dp = this.DataPresenter as DataPresenterExportControlBase;
			if ( null == dp )
				return;

			foreach ( var kv in associatedRm._crossFieldRecordFilterMap )
			{
				FieldLayout clonedFl = dp.GetClonedFieldLayout( kv.Key );
				if ( null != clonedFl )
					this._crossFieldRecordFilterMap[clonedFl] = null != kv.Value ? kv.Value.Clone( true ) as CrossFieldRecordFilterGroup : null;
			}
		}

		#region CommitRecord

		/// <summary>
		/// Ends the edit on the data item. With an editable collection view it commits the pending
		/// add or the pending edit of this item. Otherwise it calls IEditableObject.EndEdit when an
		/// edit began, and for an add record calls ICancelAddNew.EndNew. _recordBeingCommitted is
		/// set for the duration and cleared in finally.
		/// </summary>
		internal bool CommitRecord(DataRecord record)
		{
			// Reset the UpdateFailed flag.
			record.IsDataChangedSinceLastCommitAttempt = false;

			this._recordBeingCommitted = record;

			// Cache if this is the add record so the ado behavior is preserved of clearing the
			// new item prior to calling EndNew.
			bool wasEditAddNewCalled = record.IsAddRecord;

			try
			{
				if ( null != this._editableCollectionView )
				{
					// Only the item the view is currently adding or editing is committed, so
					// committing a different record does not finish an unrelated edit.
					if ( this._editableCollectionView.IsAddingNew &&
						GridUtilities.AreEqual( this.EditableCollectionView.CurrentAddItem, record.DataItem ) )
					{
						this._editableCollectionView.CommitNew( );
					}
					else if ( this._editableCollectionView.IsEditingItem &&
						GridUtilities.AreEqual( this._editableCollectionView.CurrentEditItem, record.DataItem ) )
					{
						this._editableCollectionView.CommitEdit( );
					}
				}
				else
				{
					IEditableObject ieo = record.DataItem as IEditableObject;

					if (ieo != null)
					{
						if (wasEditAddNewCalled || record.WasBeginEditCalled)
							ieo.EndEdit();
					}

					if (wasEditAddNewCalled)
					{
						IList list = this.List;
						ICancelAddNew canceler = list as ICancelAddNew;

						if (null != canceler)
						{
							// An index outside the list means the new item was already discarded,
							// so EndNew is skipped.
							int index = record.DataItemIndex;

							// Stop the end new if the record has been discarded.
							//
							if (index < 0 || index >= list.Count)
								return true;

							canceler.EndNew(index);
						}
					}
				}

				return true;
			}
			finally
			{
				this._recordBeingCommitted = null;
			}
		}
		#endregion //CommitRecord	

		#region ContainsFieldLayout

		internal bool ContainsFieldLayout(FieldLayout fl)
		{
			if (this._fieldLayout == fl)
				return true;

			// True for the manager's own layout or any layout a sort/group tracker was created
			// for.
			return null != this._sortGroupByVersionTrackers && this._sortGroupByVersionTrackers.ContainsKey(fl);
		}
		#endregion //ContainsFieldLayout

		#region DeleteRecord

		/// <summary>
		/// Removes the record's item from the source and its record from the collections, reporting
		/// failures as a RecordDelete data error. Add records only have their pending changes
		/// cancelled.
		/// </summary>
		internal void DeleteRecord(DataRecord record)
		{
			if (null == this.DataPresenter || !this.DataSourceAllowsDelete)
				return;

			// Records owned by another manager are ignored.
			if (record.ParentCollection.ParentRecordManager != this)
				return;

			// Leaves edit mode on the record first so an open editor does not refer to a removed
			// record.
			Cell activeCell = this.DataPresenter.ActiveCell;
			if (null != activeCell && record == activeCell.Record && activeCell.IsInEditMode)
				activeCell.EndEditMode(true, true);

			try
			{
				this._recordBeingDeleted = record;

				if (record.IsDataChanged)
					record.CancelUpdate();

				if (record.IsAddRecord)
					return;

				int index = record.DataItemIndex;

				// Tries the record's DataItemIndex first and checks that the item there still
				// matches; otherwise searches the list with IndexOf.
				if (index >= 0 && index < this._list.Count && GridUtilities.AreEqual(this._list[index], record.DataItem))
					this._list.RemoveAt(index);
				else
				{
					index = -1;

					if (null != record.DataItem)
					{
						index = this._list.IndexOf(record.DataItem);

						if (index >= 0)
							this._list.RemoveAt(index);
					}
				}

				// if the list didn't notify us then remove the record ourselves
				if (index >= 0 && !record.IsDeleted)
				{
					// A list that raised a removal notification has already marked the record
					// deleted; otherwise the record is removed here.
					int unsortedIndex = this._unsortedRecords.IndexOf(record);

					if (unsortedIndex >= 0)
						this.RemoveRecordHelper(unsortedIndex);
				}
			}
			catch (Exception ex)
			{
				this.DataPresenter.RaiseDataError(record, (Field)null, ex, DataErrorOperation.RecordDelete,
					DataPresenterBase.GetString("DataErrorDeleteRecordUnableToDelete", ex.Message));
			}
			finally
			{
				this._recordBeingDeleted = null;
			}
		}
		#endregion //DeleteRecord

		#region DirtySummaryResults

		/// <summary>
		/// Marks summaries stale after a data change: from the given collection up through every
		/// ancestor collection, or, with no collection, by bumping the field layout's summary data
		/// version. Skipped while the synchronizer is writing sort state into the collection view.
		/// </summary>
		internal static void DirtySummaryResults(Record recordContext, Field fieldContext, RecordCollectionBase recordsContext, RecordManager recordManagerContext)
		{
			if (null != recordManagerContext && null != recordManagerContext._sortedFieldsToCollectionViewSynchronizer &&
				recordManagerContext._sortedFieldsToCollectionViewSynchronizer.IsUpdatingCollectionView)
				return;

			if (null != recordContext && null == recordsContext)
				recordsContext = recordContext.ParentCollection;

			if (null != recordsContext)
			{
				// dirty the summaries of the collection and all its ancestor collections
				RecordCollectionBase records = recordsContext;
				while (null != records)
				{
					SummaryResultCollection summaryResults = records.SummaryResultsIfAllocated;
					if (null != summaryResults)
						summaryResults.DirtyAffectedSummariesAsync(fieldContext, recordsContext.FieldLayout);

					Record parentRecord = records.ParentRecord;
					records = null != parentRecord ? parentRecord.ParentCollection : null;
				}

				return;
			}

			// Reached only when no collection could be found, so the whole layout's summaries are
			// flagged.
			FieldLayout fieldLayout = GridUtilities.GetFieldLayout(recordContext, fieldContext, recordsContext, recordManagerContext);
			SummaryDefinitionCollection summaryDefinitions = null != fieldLayout ? fieldLayout.SummaryDefinitionsIfAllocated : null;
			if (null != summaryDefinitions)
				summaryDefinitions.BumpDataVersion();
		}
		#endregion //DirtySummaryResults

		#region DoesBindingListSupportAddNew

		/// <summary>
		/// Adding needs a binding list that allows new items and some way to learn the item schema.
		/// Without schema access an empty list returns false, since no item is available to read
		/// properties from.
		/// </summary>
		internal static bool DoesBindingListSupportAddNew(IBindingList bindingList, bool canGetPropertiesFromDataSourceWithoutItems)
		{
			if (null == bindingList)
				return false;

			if (!bindingList.AllowNew)
				return false;

			if (canGetPropertiesFromDataSourceWithoutItems)
				return true;

			return bindingList.Count > 0;
		}
		#endregion //DoesBindingListSupportAddNew

		#region EndUpdate

		/// <summary>
		/// Decrements the batch count; at zero it bumps the scroll count version if any caller
		/// asked for it, drops the batch and replays queued notifications. A call with no batch
		/// open is ignored.
		/// </summary>
		internal void EndUpdate(bool dirtyScrollCount)
		{
			BeginUpdateInformation updateInfo = this._beginUpdateInfo;

			if (null == updateInfo)
				return;

			if (dirtyScrollCount)
				updateInfo._dirtyScrollCount = true;

			updateInfo._beginUpdateCount--;

			if (updateInfo._beginUpdateCount == 0)
			{
				if (updateInfo._dirtyScrollCount)
				{
					this._scrollCountVersion++;

					ViewableRecordCollection viewableRecords = this.ViewableRecords;
					MainRecordSparseArray sparseArray = null != viewableRecords ? viewableRecords.RecordCollectionSparseArray : null;

					if (null != sparseArray)
						sparseArray.DirtyScrollCount();
				}

				// Cleared before replay so IsUpdating is already false while the queued
				// notifications are raised.
				this._beginUpdateInfo = null;

				updateInfo.ProcessPendingNotifications();
			}
		}
		#endregion //EndUpdate

		#region GetExternalGroupingTemplateRecords

		/// <summary>
		/// Returns a reusable group-by record, plus a template data record through dr, for grouping
		/// done outside the control. Entries are cached per field; a cached entry has its common
		/// value replaced and its description cleared. dr is null when no provider matching the
		/// field's layout is known.
		/// </summary>
		internal GroupByRecord GetExternalGroupingTemplateRecords(Field field, object dataItem, object commonValue, out DataRecord dr)
		{
			if (null == this._extendedGroupingMap)
				this._extendedGroupingMap = new Infragistics.Collections.WeakDictionary<Field, Tuple<GroupByRecord, DataRecord>>(true, false);

			Tuple<GroupByRecord, DataRecord> entry;
			GroupByRecord groupByRecord;

			if (!this._extendedGroupingMap.TryGetValue(field, out entry))
			{
				groupByRecord = new GroupByRecord(field, this.Groups, commonValue);

				// The first record's provider is remembered so a template can still be built after
				// the records are gone.
				DataRecord firstRecord = this._unsortedRecords.Count == 0 ? null : this._unsortedRecords.SparseArray.GetItem(0, true) as DataRecord;

				if (null != firstRecord)
					this._lastTemplateProvider = firstRecord.PropertyDescriptorProvider;

				if (null != this._lastTemplateProvider && this._lastTemplateProvider.FieldLayout == field.Owner)
					dr = new DataRecord(field.Owner, this.Sorted, this._lastTemplateProvider);
				else
					dr = null;

				this._extendedGroupingMap[field] = Tuple.Create(groupByRecord, dr);
			}
			else
			{
				groupByRecord = entry.Item1;
				dr = entry.Item2;
				groupByRecord.InitializeCommonValue(commonValue);
				groupByRecord.DynamicDesriptionString = null;
			}

			if (null != dr)
				dr.SetDataItemForExternalGroupingTemplate(dataItem);

			return groupByRecord;
		}
		#endregion //GetExternalGroupingTemplateRecords

		#region GetAddRecordCellData

		internal object GetAddRecordCellData(Field field)
		{
			if (null != this._addRecordCellDataDictionary &&
				this._addRecordCellDataDictionary.Count > 0 &&
				this._addRecordCellDataDictionary.Contains(field))
				return this._addRecordCellDataDictionary[field];

			return null;
		}
		#endregion //GetAddRecordCellData

		#region GetAssociatedRecordInternal

		/// <summary>
		/// Export-only: finds the source presenter's record that matches this one. The map is built
		/// once per report version by pairing unsorted records by position, which needs equal
		/// record counts, then adding matching group-by records.
		/// </summary>
		internal Record GetAssociatedRecordInternal(Record record)
		{
			DataPresenterExportControlBase exportDP = this._dataPresenter as DataPresenterExportControlBase;

			if (null == exportDP)
				return null;

			if (exportDP.ReportVersion != this._reportVersion)
				this._associatedRecordMap = null;

			if (null == this._associatedRecordMap)
			{
				// Capacity is 1.5 times the record count to leave room for group records. Example:
				// 100 records give 150.
				this._associatedRecordMap = new Dictionary<Record, Record>((int)(this._unsortedRecords.Count * 1.5));

				RecordManager associatedRm = this.AssociatedRecordManager;

				if (null == associatedRm)
					return null;

				int count = this._unsortedRecords.Count;

				// Makes the source presenter's root manager current before its records are read.
				if (null == this._parentRecord && associatedRm.DataSource != associatedRm.DataPresenter.DataSourceInternal)
					associatedRm.DataPresenter.VerifyRecordManagerDataSource();

				if (associatedRm.IsResetPending)
					associatedRm.OnSourceCollectionReset();

				if (associatedRm._unsortedRecords.Count == 0)
					return null;

				if (count != associatedRm._unsortedRecords.Count)
					return null;

				// Records are paired by unsorted index.
				for (int i = 0; i < count; i++)
					this._associatedRecordMap[this._unsortedRecords[i]] = associatedRm._unsortedRecords[i];

				// Both sides are sorted and grouped before their group records are paired.
				this.VerifySort();
				associatedRm.VerifySort();

				if (this.HasGroups && associatedRm.HasGroups)
					this.MapAssociatedGroupByRecords(this.Groups, associatedRm.Groups);

				// the records and groups whose InitializeRecord came before the map had them take the source's state now
				foreach (KeyValuePair<Record, Record> pair in this._associatedRecordMap)
					pair.Key.CloneAssociatedRecordSettings(pair.Value, exportDP.ExportOptions);
			}

			Record associatedRecord;
			// Returns null when the record has no entry.
			this._associatedRecordMap.TryGetValue(record, out associatedRecord);
			return associatedRecord;
		}
		#endregion //GetAssociatedRecordInternal

		#region InitializeAddRecordCellValuesFromCache

		/// <summary>
		/// Copies cached add-record values onto the current add record. Values for fields of this
		/// record's layout are applied. Values for fields of another layout are discarded when that
		/// layout belongs to this presenter or has no owner, and otherwise kept.
		/// </summary>
		internal void InitializeAddRecordCellValuesFromCache(DataRecord addRecord)
		{
			if (this._currentAddRecord != addRecord ||
				null == this._addRecordCellDataDictionary ||
				this._addRecordCellDataDictionary.Count == 0)
				return;

			// copy the entries since we may remove some of them below
			List<DictionaryEntry> entries = new List<DictionaryEntry>(this._addRecordCellDataDictionary.Count);

			foreach (DictionaryEntry entry in this._addRecordCellDataDictionary)
				entries.Add(entry);

			FieldLayout fieldLayout = addRecord.FieldLayout;

			foreach (DictionaryEntry entry in entries)
			{
				Field field = (Field)entry.Key;
				FieldLayout owner = null != field ? field.Owner : null;

				if (null == owner || owner != fieldLayout)
				{
					if (null == owner || this._dataPresenter.FieldLayouts.Contains(owner))
						this._addRecordCellDataDictionary.Remove(field);
				}
				else
					addRecord.SetCellValue(field, entry.Value, false);
			}
		}
		#endregion //InitializeAddRecordCellValuesFromCache

		#region IsFieldUsedinFilterCriteria

		/// <summary>
		/// Checks field-specific filters first and falls back to the cross-field filters of the
		/// field's layout.
		/// </summary>
		internal bool IsFieldUsedinFilterCriteria(Field field)
		{
			if (null != this._recordFiltersResolved && this._recordFiltersResolved.HasActiveFilter(field))
				return true;

			if (!this.HasCrossFieldFilters)
				return false;

			CrossFieldRecordFilterGroup filters = this.GetCrossFieldRecordFilters(field.Owner);

			if (null == filters)
				return false;

			return filters.IsFieldUsedinFilterCriteria(field);
		}
		#endregion //IsFieldUsedinFilterCriteria

		#region IsFixedRecord

		/// <summary>
		/// Only the current add record in a fixed location counts here.
		/// </summary>
		internal bool IsFixedRecord(Record record)
		{
			AddNewRecordLocation location = this.AddNewRecordLocation;

			return (location == AddNewRecordLocation.OnTopFixed || location == AddNewRecordLocation.OnBottomFixed) &&
				this._currentAddRecord == record;
		}
		#endregion //IsFixedRecord

		#region LoadFromSynchronizer

		/// <summary>
		/// Rebuilds a collection from the synchronizer's ordered items, creating or reusing a
		/// record per item with its position as the index, then compacts the sparse array.
		/// </summary>
		internal bool LoadFromSynchronizer(IList<object> sourceItems, RecordCollectionBase parentCollection)
		{
			parentCollection.BeginUpdate();

			RecordSparseArrayBase sparseArray = parentCollection.SparseArray;
			sparseArray.Clear();

			int count = sourceItems.Count;
			sparseArray.Expand(count);

			for (int i = 0; i < count; i++)
			{
				object item = sourceItems[i];
				bool created;
				DataRecord record = DataRecord.Create(parentCollection, item, false, i, out created);
				sparseArray[i] = record;
			}

			sparseArray.Compact();

			// Notifications are held back while the synchronizer is still writing to the
			// collection view.
			parentCollection.EndUpdate(!this.IsCollectionViewSynchingInProgress);

			return true;
		}
		#endregion //LoadFromSynchronizer

		#region OnCellValueChangeNotification

		internal void OnCellValueChangeNotification(DataRecord record, PropertyChangedEventArgs e)
		{
			this.OnChangeNotification(record, e, false, true);
		}
		#endregion //OnCellValueChangeNotification

		#region OnDataChanged

		/// <summary>
		/// Fans one data change out, in order, to summaries, filters, the calculation adapter and
		/// field auto-sizing; changes with no resolvable field layout are ignored.
		/// </summary>
		internal void OnDataChanged(DataChangeType dataChangeType, DataRecord recordContext, Field fieldContext)
		{
			FieldLayout fl = GridUtilities.GetFieldLayout(recordContext, fieldContext, null, this);

			if (null == fl)
				return;

			DirtySummaryResults(recordContext, fieldContext, null, this);

			this.OnDataChanged_DirtyFiltersHelper(dataChangeType, fl, recordContext, fieldContext);

			this.NotifyCalcAdapterHelper(dataChangeType, recordContext, fieldContext);

			fl.AutoSizeInfo.OnDataChanged(dataChangeType, recordContext, fieldContext, this);
		}

		/// <summary>
		/// Decides whether a change re-filters everything (bump the resolved version), re-filters
		/// one record, or waits until the active record is deactivated. Example: with
		/// AllowActiveRecordToBeFiltered false, editing the active filtered-in record defers its
		/// re-evaluation.
		/// </summary>
		internal void OnDataChanged_DirtyFiltersHelper(DataChangeType dataChangeType, FieldLayout fl, DataRecord recordContext, Field fieldContext)
		{
			ResolvedRecordFilterCollection resolvedFilters = this._recordFiltersResolved;

			if (null == resolvedFilters)
				return;

			bool bumpVersion = false;

			// A reset re-filters everything, except while the synchronizer is pushing sort state
			// into the collection view.
			if (DataChangeType.Reset == dataChangeType)
			{
				if (null == this._sortedFieldsToCollectionViewSynchronizer || !this._sortedFieldsToCollectionViewSynchronizer.IsUpdatingCollectionView)
					bumpVersion = true;
			}
			else if (null != recordContext && (recordContext._cachedFilterState & Record.FilterState.ForceFilterEvaluation) != 0 ||
				fl.ReevaluateFiltersOnDataChangeResolved)
			{
				// Reached when the record is flagged for forced evaluation or the layout
				// re-evaluates filters on data changes; && binds tighter than || in that
				// condition.
				if (DataChangeType.CellDataChange == dataChangeType || DataChangeType.RecordDataChange == dataChangeType)
				{
					DataPresenterBase dp = this.DataPresenter;
					Record activeRecord = null != dp ? dp.ActiveRecordInternal : null;
					Cell activeCell = null != dp ? dp.ActiveCell : null;
					bool isEditing = null != activeCell && activeCell.IsInEditMode && activeCell != dp._cellInEditModeBeingDeactivated;
					bool allowActiveRecordToBeFiltered = fl.AllowActiveRecordToBeFilteredResolved;

					// With AllowActiveRecordToBeFiltered, editing counts only once the cell holds
					// a changed value.
					if (isEditing & allowActiveRecordToBeFiltered)
						isEditing = activeCell.IsDataChanged;

					bool deferredForActiveRecord = false;

					// defer dirtying the filter state of the active record until it is deactivated
					if (null != recordContext && activeRecord == recordContext &&
						recordContext.IsFilteredOut == false &&
						(!allowActiveRecordToBeFiltered || isEditing))
					{
						// Only one record waits at a time; an earlier different one is dirtied
						// now.
						Record pendingRecord = dp._activeRecordWithPendingDirtyFilterState;

						if (null != pendingRecord && pendingRecord != activeRecord)
							pendingRecord.DirtyFilterState();

						dp._activeRecordWithPendingDirtyFilterState = recordContext;
						deferredForActiveRecord = true;
					}

					if (!deferredForActiveRecord)
					{
						// Criteria that depend on all values, such as ones comparing against other
						// records, force a full re-filter.
						if (resolvedFilters.DoesFilterCriteriaUseAllValues(fieldContext, recordContext))
							bumpVersion = true;

						if (!bumpVersion && null != recordContext && recordContext.HasFilterCriteriaBeenApplied)
						{
							bool wasFilteredIn = (recordContext._cachedFilterState & Record.FilterState.FilteredIn) != 0;

							recordContext.DirtyFilterState();

							if (allowActiveRecordToBeFiltered & wasFilteredIn && activeRecord == recordContext)
							{
								// After the current change completes, the active record is checked
								// again at Send priority and its active cell is cleared if it has
								// become filtered out.
								dp.Dispatcher.BeginInvoke(new Action(delegate()
								{
									if (dp.ActiveRecord == recordContext)
									{
										recordContext.DirtyFilterState();

										if ((recordContext._cachedFilterState & Record.FilterState.FilteredOut) != 0)
											dp.ClearActiveCell();
									}
								}), DispatcherPriority.Send);
							}
						}
					}
				}
				else if (DataChangeType.AddRecord == dataChangeType && fl.ReevaluateFiltersOnRecordsAddedResolved ||
					DataChangeType.RemoveRecord == dataChangeType)
				{
					if (resolvedFilters.DoesFilterCriteriaUseAllValues(fieldContext, recordContext))
						bumpVersion = true;
				}
			}

			// Without re-evaluation on add, new records are marked filtered in without computing
			// the filters.
			if (DataChangeType.AddRecord == dataChangeType && !fl.ReevaluateFiltersOnRecordsAddedResolved)
			{
				recordContext._cachedFilterState &= ~Record.FilterState.ComputationNeeded;
				recordContext._cachedFilterState |= Record.FilterState.FilteredIn;
			}

			if (bumpVersion)
				resolvedFilters.BumpVersion();
		}
		#endregion //OnDataChanged

		#region OnDataItemRemoved

		/// <summary>
		/// If the list and record counts already match, the removal was handled by a collection
		/// notification and nothing is done.
		/// </summary>
		internal void OnDataItemRemoved(DataRecord rcd, object dataItem)
		{
			if (this._list.Count == this._unsortedRecords.Count)
				return;

			int index = this._unsortedRecords.SparseArray.IndexOf(rcd);

			if (index >= 0)
				this.RemoveAt(index);
		}
		#endregion //OnDataItemRemoved

		#region OnIsNestedDataDisplayEnabledChanged

		internal void OnIsNestedDataDisplayEnabledChanged()
		{
			if (null != this._currentAddRecord)
				this._currentAddRecord.OnIsNestedDataDisplayEnabledChanged();

			if (this._unsortedRecords.Count == 0)
				return;

			foreach (DataRecord dataRecord in this._unsortedRecords.SparseArray.NonNullItems)
				dataRecord.OnIsNestedDataDisplayEnabledChanged();
		}
		#endregion //OnIsNestedDataDisplayEnabledChanged

		#region OnIsSynchronizedWithCurrentItemSet

		/// <summary>
		/// A source assigned before synchronization was enabled is set again so SetDataSource can
		/// obtain a default collection view.
		/// </summary>
		internal void OnIsSynchronizedWithCurrentItemSet()
		{
			if (null == this._collectionView && null != this._sourceItems)
				this.SetDataSource(this._sourceItems, !this._hasSourceBeenSetAtLeastOnce);

			this.SetActiveRecordFromCurrentItem();
		}
		#endregion //OnIsSynchronizedWithCurrentItemSet

		#region PrepareForNewCurrentAddRecord

		/// <summary>
		/// Drops the add record and its cached cell values; the next CurrentAddRecord read creates
		/// a fresh one.
		/// </summary>
		internal void PrepareForNewCurrentAddRecord()
		{
			this._currentAddRecord = null;

			if (null != this._addRecordCellDataDictionary)
				this._addRecordCellDataDictionary.Clear();

			this.BumpUnderlyingDataVersion();

			if (null != this._sortedRecords)
				this._sortedRecords.ViewableRecords.DirtySpecialRecords(false);
		}
		#endregion //PrepareForNewCurrentAddRecord

		#region ProcessQueuedChangeNotifications

		/// <summary>
		/// Runs queued cross-thread notifications on the UI thread. They are moved under the lock
		/// into a de-duplicated list, then processed; when called from the dispatcher, processing
		/// stops after about 50 ms, and the remainder is posted again.
		/// </summary>
		internal void ProcessQueuedChangeNotifications(bool calledFromDelayedChange)
		{
			this._dataPresenter.VerifyAccess();

			// Processing a notification can lead back here, so nested calls return at once.
			if (this._inProcessQueuedChangs)
				return;

			this._inProcessQueuedChangs = true;

			try
			{
				lock (this._asyncChangeList.SyncRoot)
				{
					ArrayList asyncChangeList = this._asyncChangeList;

					if (null == this._processAsyncChangeList)
					{
						this._processAsyncChangeList = new List<ChangeNotification>(asyncChangeList.Count);
						this._processAsyncChangeListSet = new HashSet(asyncChangeList.Count, 0.8f, new ChangeNotification.EqualityComparer());
					}

					// only queue up unique notifications
					for (int i = 0, count = asyncChangeList.Count; i < count; i++)
					{
						// Duplicates already waiting are dropped, so repeated changes to one
						// property produce one refresh.
						ChangeNotification notification = asyncChangeList[i] as ChangeNotification;

						if (!this._processAsyncChangeListSet.Contains(notification))
						{
							this._processAsyncChangeList.Add(notification);
							this._processAsyncChangeListSet.Add(notification);
						}
					}

					asyncChangeList.Clear();
				}

				if (null != this._processAsyncChangeList)
				{
					List<ChangeNotification> list = this._processAsyncChangeList;
					DateTime start = DateTime.Now;
					int lastProcessed = -1;

					for (int i = 0; i < list.Count; i++)
					{
						// a reset may have cleared the pending notifications
						if (null == this._processAsyncChangeListSet)
							break;

						ChangeNotification notification = list[i];
						lastProcessed = i;
						this._processAsyncChangeListSet.Remove(notification);
						// Removed from the set before processing so the same change arriving again
						// is queued anew.
						this.ProcessChangeNotification(notification.Sender, notification.EventArgs);

						// when processing asynchronously, don't hold the ui thread for too long
						if (calledFromDelayedChange && i % 50 == 0)
						{
							// The elapsed time is checked at i = 0, 50, 100 and so on.
							if ((DateTime.Now - start).TotalMilliseconds > 50d)
								break;
						}
					}

					// Drops the processed prefix. Example: with 120 items and a break after i =
					// 100, 101 are removed and 19 remain for the next posted call.
					if (list.Count > lastProcessed)
						list.RemoveRange(0, 1 + lastProcessed);
				}
			}
			finally
			{
				// Posts another pass at Input priority while work remains in either list.
				if (null != this._processAsyncChangeList && this._processAsyncChangeList.Count > 0 ||
					GridUtilities.GetSyncLockedCount(this._asyncChangeList) > 0)
					this._asyncChangePending = this._dataPresenter.Dispatcher.BeginInvoke(DispatcherPriority.Input, new GridUtilities.MethodDelegate(this.OnDelayedChange));
				else
					this._asyncChangePending = null;

				this._inProcessQueuedChangs = false;
			}
		}
		#endregion //ProcessQueuedChangeNotifications

		#region RaiseCurrentChangedHelper

		internal void RaiseCurrentChangedHelper()
		{
			this.RaisePropertyChangedEvent("Current");
		}
		#endregion //RaiseCurrentChangedHelper

		#region RemoveAt

		internal void RemoveAt(int index)
		{
			this.RemoveAt(index, true);
		}

		/// <summary>
		/// Removes the record at an unsorted index from the unsorted collection, the sorted
		/// viewable records and, when grouped locally, its group. An unallocated slot is removed by
		/// index instead.
		/// </summary>
		private void RemoveAt(int index, bool notifyListeners)
		{
			DataRecord record = this._unsortedRecords.SparseArray.GetItem(index, false) as DataRecord;

			if (this._unsortedRecords.Count > 0)
			{
				if (notifyListeners)
				{
					if (null != record)
						this._unsortedRecords.RemoveRecord(record);
					else
						this._unsortedRecords.RemoveAt(index);

					this.RaisePropertyChangedEvent("Unsorted");
				}
				else
					this._unsortedRecords.SparseArray.RemoveAt(index);
			}

			if (null != this._sortedRecords && this._sortedRecords.Count > 0)
			{
				if (null != record)
					this._sortedRecords.ViewableRecords.RemoveRecord(record, notifyListeners);
				else
					this._sortedRecords.ViewableRecords.RemoveRecordAtUnsortedIndex(index, notifyListeners);
			}

			// Groups built by the collection view are not updated here.
			if (null != this._groups && this._groups.Count > 0 &&
				GroupByEvaluationMode.UseCollectionView != this.GroupByEvaluationModeResolved &&
				null != record)
			{
				GroupByRecord parentGroup = record.ParentRecord as GroupByRecord;

				if (null != parentGroup)
					parentGroup.ChildRecords.ViewableRecords.RemoveRecord(record, notifyListeners);
			}
		}
		#endregion //RemoveAt

		#region ReselectRecordAtSortedIndex

		/// <summary>
		/// Picks a new active record after the active one was removed: the record now at the same
		/// sorted index or the last one, then the last activatable viewable record, then nearby
		/// records by scroll position from the parent record. Nothing is activated when the
		/// presenter suppresses it.
		/// </summary>
		internal void ReselectRecordAtSortedIndex(int index)
		{
			if (this._dataPresenter.SuppressAutoActivationOnRecordDeletion)
				return;

			DataPresenterBase dp = this.DataPresenter;
			int count = this._sortedRecords.Count;
			Record record = null;

			if (index >= 0 && index < count)
				record = this._sortedRecords[index];
			else if (count > 0)
				record = this._sortedRecords[count - 1];

			if (null != record && record.IsActivatable)
			{
				dp.ActiveRecord = record;
				return;
			}

			if (null == record)
			{
				ViewableRecordCollection viewableRecords = this._sortedRecords.ViewableRecords;

				for (int i = viewableRecords.Count - 1; i >= 0; i--)
				{
					record = viewableRecords[i];

					if (record.IsActivatable)
					{
						dp.ActiveRecord = record;
						return;
					}
				}

				record = null;
			}

			if (null == record)
				record = this._parentRecord;

			if (null != record)
			{
				bool dummy = false;
				// Searches from the parent record's scroll position, preferring data records and
				// then accepting any activatable record.
				int scrollPosition = record.GetOverallScrollPosition(true, ref dummy);

				record = GetActivatableRecordFromScrollPos(dp, scrollPosition, true);

				if (null != record && record.IsActivatable)
				{
					dp.ActiveRecord = record;
					return;
				}

				record = GetActivatableRecordFromScrollPos(dp, scrollPosition, false);

				if (null != record && record.IsActivatable)
				{
					dp.ActiveRecord = record;
					return;
				}
			}
		}
		#endregion //ReselectRecordAtSortedIndex

		#region SetAddRecordCellData

		/// <summary>
		/// Adds or overwrites the cached value for the field.
		/// </summary>
		internal void SetAddRecordCellData(Field field, object newValue)
		{
			if (null == this._addRecordCellDataDictionary)
				this._addRecordCellDataDictionary = new HybridDictionary();

			if (this._addRecordCellDataDictionary.Contains(field))
				this._addRecordCellDataDictionary[field] = newValue;
			else
				this._addRecordCellDataDictionary.Add(field, newValue);
		}
		#endregion //SetAddRecordCellData

		#region SetActiveRecordFromCurrentItem

		internal void SetActiveRecordFromCurrentItem()
		{
			this.SetActiveRecordFromCurrentItem(false);
		}

		/// <summary>
		/// Moves the active record to the view's current item. Child managers react only to
		/// CurrentChanged events and only while they hold the active record.
		/// </summary>
		private void SetActiveRecordFromCurrentItem(bool calledFromCurrentItemChanged)
		{
			if (null == this._dataPresenter ||
				null == this._collectionView ||
				!this._dataPresenter.IsInitialized ||
				!this._dataPresenter.IsSynchronizedWithCurrentItem)
				return;

			if (null != this._parentRecord)
			{
				if (!calledFromCurrentItemChanged || !this.IsInActiveRecordChain)
					return;
			}

			if (this._isSynchronizingWithCurrentItem)
				return;

			this._isSynchronizingWithCurrentItem = true;

			DataRecord dr = null;

			try
			{
				// Force a reset to occur if one is pending
				if (null != this._resetOperationPending)
					this.OnSourceCollectionReset();

				// A pending reset is run first so the current position maps to the right record.
				if (!this.SetActiveRecordFromCurrentItemHelper(out dr))
					return;
			}
			finally
			{
				this._isSynchronizingWithCurrentItem = false;
			}

			Record activeRecord = this._dataPresenter.ActiveRecord;

			// If the active record matches the current item, or lies beneath it, the item is
			// brought into view unless scroll behavior preserves records in view.
			if (dr == activeRecord || (null != dr && null != activeRecord && dr.IsAncestorOf(activeRecord)))
			{
				if (null != dr && this._dataPresenter.ScrollBehaviorOnListChange != ScrollBehaviorOnListChange.PreserveRecordsInView)
					this._dataPresenter.BringRecordIntoView(dr);
			}
			else
			{
				// Otherwise the active record could not follow the view, so the view is moved back
				// to the active record; from the event handler this is posted at Send priority.
				if (calledFromCurrentItemChanged)
					this._dataPresenter.Dispatcher.BeginInvoke(DispatcherPriority.Send, new BoolReturnMethodDelegate(this.SetCurrentItemFromActiveRecord));
				else
					this.SetCurrentItemFromActiveRecord();
			}
		}

		/// <summary>
		/// Maps the view's current position to an unsorted record and activates it when needed;
		/// returns false when nothing changed.
		/// </summary>
		private bool SetActiveRecordFromCurrentItemHelper(out DataRecord dr)
		{
			dr = null;

			int currentPosition = this.CollectionViewCurrentPosition;

			// Out of range, such as the placeholder, moves activation from a non-add data record
			// to the parent data record, or to none for the root manager.
			if (currentPosition < 0 || currentPosition >= this._unsortedRecords.Count)
			{
				DataRecord activeDataRecord = this._dataPresenter.ActiveRecord as DataRecord;

				if (null != activeDataRecord && !activeDataRecord.IsAddRecord)
				{
					this._dataPresenter.ActiveRecord = null != this._parentRecord ? this._parentRecord.ParentDataRecord : null;
					return true;
				}

				return false;
			}

			if (currentPosition > this._unsortedRecords.Count)
				return false;

			dr = this._unsortedRecords[currentPosition];

			Record activeRecord = this._dataPresenter.ActiveRecord;

			// An active descendant of the record is left active.
			if (null == activeRecord || (dr != activeRecord && !dr.IsAncestorOf(activeRecord)))
				this._dataPresenter.ActiveRecord = dr;

			return true;
		}
		#endregion //SetActiveRecordFromCurrentItem

		#region SetCurrentItemFromActiveRecord

		/// <summary>
		/// Moves the view's current item to the active record's unsorted index. Returns false only
		/// when the view would not take that position and the active record was moved to the view's
		/// item instead.
		/// </summary>
		internal bool SetCurrentItemFromActiveRecord()
		{
			if (null == this._dataPresenter ||
				null == this._collectionView ||
				!this._dataPresenter.IsInitialized ||
				!this._dataPresenter.IsSynchronizedWithCurrentItem)
				return true;

			if (this._isSynchronizingWithCurrentItem)
				return true;

			this._isSynchronizingWithCurrentItem = true;

			try
			{
				int activePosition = this.ActiveDataRecordUnsortedIndex;

				if (null != this._collectionViewWrapper)
					this._collectionViewWrapper.MoveCurrentToPosition(activePosition);
				else
					this._collectionView.MoveCurrentToPosition(activePosition);

				// if the collection view didn't accept the position then sync the active record back
				if (!this.IsInSyncWithCurrentPosition)
				{
					DataRecord dr;
					this.SetActiveRecordFromCurrentItemHelper(out dr);
					return false;
				}

				return true;
			}
			finally
			{
				this._isSynchronizingWithCurrentItem = false;
			}
		}
		#endregion //SetCurrentItemFromActiveRecord

		#region TrackSortGroupVersionNumberChanges

		/// <summary>
		/// Returns the tracker for a layout, creating it on first use. The first new tracker for a
		/// sorted layout posts a Send-priority VerifySort so the new layout's sort is applied.
		/// </summary>
		internal SortGroupVersionTracker TrackSortGroupVersionNumberChanges(FieldLayout fl)
		{
			SortGroupVersionTracker tracker;

			if (this._sortGroupByVersionTrackers.TryGetValue(fl, out tracker))
				return tracker;

			tracker = new SortGroupVersionTracker(this, fl);
			this._sortGroupByVersionTrackers.Add(fl, tracker);

			if (null == this._trackSortGroupOperationPending && null != this._dataPresenter && fl.HasSortedFields)
				this._trackSortGroupOperationPending = this._dataPresenter.Dispatcher.BeginInvoke(
					DispatcherPriority.Send, new GridUtilities.MethodDelegate(this.OnSortGroupByVersionChanged));

			return tracker;
		}
		#endregion //TrackSortGroupVersionNumberChanges

		#region UnwireCollectionViewEvents

		internal void UnwireCollectionViewEvents()
		{
			if (this._collectionView != null)
			{
				System.ComponentModel.CurrentChangingEventManager.RemoveListener(_collectionView, this);
				System.ComponentModel.CurrentChangedEventManager.RemoveListener(this._collectionView, this);
			}
		}
		#endregion //UnwireCollectionViewEvents

		#region UnwireAllEvents

		/// <summary>
		/// Unhooks every event this manager listens to, so a source that outlives the manager stops
		/// calling it.
		/// </summary>
		internal void UnwireAllEvents()
		{
			UnwireCollectionViewEvents();

			if (_notifyCollectionChangedHooked != null)
			{
				CollectionChangedEventManager.RemoveListener(this._notifyCollectionChangedHooked, this);
				this._notifyCollectionChangedHooked = null;
			}

			if (this._bindingList != null)
			{
				BindingListChangedEventManager.RemoveListener(this._bindingList, this);
				this._bindingList = null;
			}

			if (null != this._fieldLayout)
				PropertyChangedEventManager.RemoveListener(this._fieldLayout, this, String.Empty);
		}
		#endregion //UnwireAllEvents
        
		#region UpdateRecordsWithPendingChanges

		/// <summary>
		/// Commits or discards pending edits on the add record, if it has a data item, and on each
		/// allocated sorted record.
		/// </summary>
		internal void UpdateRecordsWithPendingChanges(bool discardChanges, bool recursive)
		{
			if (null != this._currentAddRecord)
			{
				if ( null != this._currentAddRecord.DataItem )
					this._currentAddRecord.ProcessPendingChanges(discardChanges, false);
			}

			foreach (DataRecord dataRecord in this.Sorted.SparseArray.NonNullItems)
			{
				dataRecord.ProcessPendingChanges(discardChanges, recursive);
			}
		}
		#endregion //UpdateRecordsWithPendingChanges	

		#region VerifyCollectionViewGroupDataRecordMap

		/// <summary>
		/// Looks up a record kept for an item when sorting or grouping runs through the collection
		/// view; null when no map exists.
		/// </summary>
		internal DataRecord GetPreviouslyCachedDataRecord( object dataItem )
		{
			if ( null == this._collectionViewGroupDataRecordMap )
				return null;

			object key = DataRecord.GetObjectForRecordComparision( dataItem );
			if ( null == key )
				return null;

			DataRecord record;
			_collectionViewGroupDataRecordMap.TryGetValue( key, out record );
			return record;
		}

		/// <summary>
		/// Data records whose parent was the disposed group are moved back to the sorted collection
		/// so they can be reused; nested groups are handled recursively.
		/// </summary>
		internal void OnGroupyByRecordDisposed( GroupByRecord gbr )
		{
			if ( null == this._collectionViewGroupDataRecordMap )
				return;

			RecordCollection collection = gbr.ChildRecordsInternal as RecordCollection;
			if ( null != collection && collection.Count > 0 )
			{
				foreach ( Record r in collection )
				{
					DataRecord dr = r as DataRecord;
					if ( null != dr )
					{
						if ( dr.ParentCollection == collection )
							dr.InitializeParentCollection( this._sortedRecords );
					}
					else
					{
						GroupByRecord subGb = r as GroupByRecord;
						if ( null != subGb )
							this.OnGroupyByRecordDisposed( subGb );
					}
				}
			}
		}

		/// <summary>
		/// The map exists only when there is a collection view and it sorts or groups. A new
		/// comparer rebuilds the map from both collections; otherwise weak entries are compacted.
		/// </summary>
		internal void VerifyCollectionViewGroupDataRecordMap()
		{
			// only when we're using the collection view to do sorting or grouping do we need to
			// keep a map for looking up previous data records
			if ( null == this._collectionView || 
				( SortEvaluationMode.UseCollectionView != SortEvaluationModeResolved && GroupByEvaluationMode.UseCollectionView != this.GroupByEvaluationModeResolved ) )
			{
				this._collectionViewGroupDataRecordMap = null;
				this._collectionViewMapComparer = null;
				return;
			}

			IEqualityComparer<object> dataItemComparer = this.DataItemComparer;

			// if the map is null (first time we verify it), or if the comparer has changed, we have to reset the whole map
			if ( null == this._collectionViewGroupDataRecordMap || dataItemComparer != this._collectionViewMapComparer )
			{
				this._collectionViewMapComparer = dataItemComparer;
				this._collectionViewGroupDataRecordMap = new Infragistics.Collections.WeakDictionary<object, DataRecord>( true, true, dataItemComparer );
				LoadCollectionViewMapHelper(this._unsortedRecords);
				LoadCollectionViewMapHelper(this._sortedRecords);
			}
			else
			{
				// compact it since we are based on weak references
				this._collectionViewGroupDataRecordMap.Compact(true);
			}
		}
		#endregion // VerifyCollectionViewGroupDataRecordMap

		#region VerifySort

		/// <summary>
		/// Brings the sorted collection and the groups up to date with the field layouts' sort and
		/// group-by versions, sorting manually or through the collection view. Returns false when
		/// nothing was done and true when the collections were rebuilt and notifications raised.
		/// </summary>
		internal bool VerifySort()
		{
			// VerifySort can be reached again from the notifications it raises, so nested calls
			// return false.
			if (this.IsInVerifySort)
				return false;

			// Non-expandable child fields have no records to sort.
			if (null != this._field && !this._field.IsExpandableByDefault)
				return false;

			bool groupsAlreadyVerified = false;
			bool isGroupBySupported = false;

			if (null != this.DataPresenter)
			{
				// Queued cross-thread notifications are applied first so sorting sees current
				// data.
				this.ProcessQueuedChangeNotifications(false);

				ViewBase view = this.DataPresenter.CurrentViewInternal;
				isGroupBySupported = null != view && view.IsGroupBySupported;
			}

			bool hadGroups = this.HasGroups;

			// A change in the view's group-by support forces a full pass; losing support only
			// matters when groups exist.
			if (this._isGroupBySupported != isGroupBySupported)
			{
				if (!isGroupBySupported)
				{
					if (this.HasGroups)
						this._unsortedRecordsDirty = true;
				}
				else
					this._unsortedRecordsDirty = true;

				this._isGroupBySupported = isGroupBySupported;
			}

			SortGroupVersionStatus sortGroupByStatus = this.GetSortGroupByVersionStatus();

			if (this._unsortedRecordsDirty)
				this._unsortedRecordsDirty = false;
			else if (null != this._fieldLayout)
			{
				// Fast path: nothing changed, so only the collection view map is refreshed.
				if (!sortGroupByStatus.IsSortVersionChanged && !sortGroupByStatus.IsGroupByVersionChanged)
				{
					this.VerifyCollectionViewGroupDataRecordMap();
					return false;
				}

				// When only the sort changed while grouped, the existing groups re-sort their
				// contents, and regrouping is skipped below.
				if (this.HasGroups && !sortGroupByStatus.IsGroupByVersionChanged)
				{
					this.SyncSortGroupByVersions();

					if (null == this._parentRecord || this._parentRecord.IsExpanded)
						this.Groups.VerifySortOrder(true);

					groupsAlreadyVerified = true;
				}
			}

			bool wasSorted = this._isSorted;

			this.IsInVerifySort = true;

			DataPresenterExportControlBase exportDP = this.DataPresenter as DataPresenterExportControlBase;
			bool associatedRecordMapCreated = false;

			// When the export skips InitializeRecord, cell settings of layouts with unbound fields
			// are copied from the source presenter's records before sorting.
			if (null != exportDP && null == this._associatedRecordMap && exportDP.BypassInitializeRecordEvent && this._unsortedRecords.Count > 0)
			{
				RecordManager associatedRm = this.AssociatedRecordManager;

				bool skipCloning = null == associatedRm ||
					!associatedRm.HasMultipleFieldLayouts && null != associatedRm._fieldLayout && !associatedRm._fieldLayout.HasUnboundFieldsWithoutBindings;

				if (!skipCloning)
				{
					foreach (DataRecord record in this._unsortedRecords)
					{
						if (null != record && record.FieldLayout.HasUnboundFieldsWithoutBindings)
						{
							DataRecord associatedRecord = record.GetAssociatedRecord() as DataRecord;
							record.CloneAssociatedCellSettings(associatedRecord);
						}
					}
				}

				associatedRecordMapCreated = null != this._associatedRecordMap;
			}

			bool clearGroups = true;
			bool notifyCurrentChanged = true;
			FieldLayout firstFieldLayout = null;

			// The first unsorted record supplies the layout used for sorting.
			if (this._sortedRecords.Count > 0)
			{
				try
				{
					firstFieldLayout = this._unsortedRecords[0].FieldLayout;
				}
				catch (IndexOutOfRangeException)
				{
				}
			}

			if (null != firstFieldLayout && this._sortedRecords.Count > 0)
			{
				sortGroupByStatus = this.GetSortGroupByVersionStatus();

				this._isSorted = false;

				this.InitializeFieldLayout(firstFieldLayout);

				// Sorting runs when the presenter sorts by data type or any tracked layout has
				// sort fields.
				bool needsSort = this.DataPresenter.SortRecordsByDataType || sortGroupByStatus.HasSortFields;
				bool sortedViaCollectionView = false;
				bool groupedViaCollectionView = false;
				bool collectionViewSynchronized = false;

				if (needsSort)
				{
					// The collection view is asked to sort and group first; manual sorting runs
					// only for what it did not handle.
					this.SortViaCollectionViewHelper(out sortedViaCollectionView, out groupedViaCollectionView);
					collectionViewSynchronized = true;

					if (!sortedViaCollectionView)
					{
						if (!groupedViaCollectionView || this._sortedFieldsToCollectionViewSynchronizer.HasNonGroupBySortFields)
						{
							// Manual evaluation mode leaves the records in their current order.
							if (SortEvaluationMode.Manual != this.SortEvaluationModeResolved)
							{
								this._isSorted = true;
								this._sortedRecords.BeginUpdate();

								bool hasMultipleFieldLayouts;

								try
								{
									// Copies every record, including unallocated slots, sorts the
									// copy and replaces the sorted array with it.
									Record[] records = this._unsortedRecords.SparseArray.ToArray(true);

									this.SortHelper(records, sortGroupByStatus.HasGroupByFields, out hasMultipleFieldLayouts, true);

									this._sortedRecords.SparseArray.Clear();
									this._sortedRecords.SparseArray.AddRange(records);

									if (!sortGroupByStatus.HasGroupByFields)
										this._sortedRecords.ViewableRecords.VerifyFixedRecordLists();
								}
								finally
								{
									this._sortedRecords.EndUpdate(false);
								}

								this.HasMultipleFieldLayouts = hasMultipleFieldLayouts;
							}
						}
					}

					sortGroupByStatus = this.GetSortGroupByVersionStatus();
				}
				else
				{
					// restore the original order if we were previously sorted
					if (wasSorted && this._sortedRecords.SparseArray.Count > 1)
					{
						this._sortedRecords.BeginUpdate();

						try
						{
							this._sortedRecords.SparseArray.Sort((IComparer)new RecordsSortComparer(true));
						}
						finally
						{
							if (null != this._fieldLayout && this._fieldLayout.FixedRecordSortOrderResolved == FixedRecordSortOrder.Sorted)
								this._sortedRecords.ViewableRecords.DirtyFixedRecordOrder();

							this._sortedRecords.EndUpdate(false);
						}
					}

					this._isSorted = false;
				}

				// Grouping runs when the view supports it and there are group-by fields, or
				// several layouts while sorting by data type.
				if (groupsAlreadyVerified)
					clearGroups = false;
				else if (this._isGroupBySupported &&
					(this._hasMultipleFieldLayouts && this.DataPresenter.SortRecordsByDataType || sortGroupByStatus.HasGroupByFields))
				{
					// a copy maps its records again once its new groups are built (the first one's InitializeRecord does)
					if (associatedRecordMapCreated || null != exportDP)
						this._associatedRecordMap = null;

					if (!collectionViewSynchronized)
					{
						this.SortViaCollectionViewHelper(out sortedViaCollectionView, out groupedViaCollectionView);
						collectionViewSynchronized = true;
					}

					if (!groupedViaCollectionView)
					{
						DataRecord[] records = this._sortedRecords.SparseArray.ToArray(true, typeof(DataRecord)) as DataRecord[];

						// Records not sorted above are sorted here, since groups need them in
						// order.
						if (!this._isSorted)
						{
							bool dummy;
							this.SortHelper(records, true, out dummy, !wasSorted);
						}

						this.Groups.CreateGroupByRecordsHelper(records);

						this.RaisePropertyChangedEvent("Current");
						this.NotifyCalcAdapterHelper(DataChangeType.RecordManagerCurrentChanged, null, null);
						// Current was already announced with the new groups, so it is not
						// announced again below.
						notifyCurrentChanged = false;

						this.Groups.RaiseChangeEvents(true);
					}

					clearGroups = false;
				}
			}
			else
				this._isSorted = false;

			// Trackers take the layouts' versions now so the next call sees no change.
			this.SyncSortGroupByVersions();

			// Leaving grouping re-parents every record to the sorted collection before the groups
			// are cleared.
			if (clearGroups && null != this._groups && this._groups.Count > 0)
			{
				foreach (Record record in this._sortedRecords.SparseArray.NonNullItems)
					record.InitializeParentCollection(this._sortedRecords);

				this._groups.Clear();
				this._groups.RaiseChangeEvents(true);
			}

			this.IsInVerifySort = false;

			ViewableRecordCollection viewableRecords = this.ViewableRecords;
			if (null != viewableRecords)
				viewableRecords.DirtySpecialRecords(false);

			SummaryResultCollection summaryResults = null != this._sortedRecords ? this._sortedRecords.SummaryResultsIfAllocated : null;
			if (null != summaryResults)
				summaryResults.RefreshSummariesAffectedBySort();

			this.RaisePropertyChangedEvent("Current");
			this.RaisePropertyChangedEvent("Sorted");

			if (null != this._parentRecord)
				this._parentRecord.OnViewableChildRecordsChanged();

			if (null != this._sortedRecords)
				this._sortedRecords.RaiseChangeEvents(true);

			// The first sort after a child source is initialized does not bump the sort operation
			// version.
			if (this._isInitializingDataSource)
				this._isInitializingDataSource = false;
			else if (null != this._fieldLayout)
				this._fieldLayout.BumpSortOperationVersionAsync();

			if (notifyCurrentChanged)
				this.NotifyCalcAdapterHelper(DataChangeType.RecordManagerCurrentChanged, null, null);

			if (null == this._parentRecord)
				this._dataPresenter.BumpRecordNumberVersion();

			this.VerifyCollectionViewGroupDataRecordMap();

			bool hasGroups = this.HasGroups;

			// Moving between grouped and ungrouped changes which collection summarizes, so that
			// collection's summaries are dirtied.
			if (hadGroups != hasGroups)
			{
				if (hasGroups)
					DirtySummaryResults(null, null, this._groups, null);
				else
					DirtySummaryResults(null, null, this._sortedRecords, null);
			}

			return true;
		}
		#endregion //VerifySort

		#region WireCollectionViewEvents

		internal void WireCollectionViewEvents()
		{
			if (null != this._collectionView)
			{
				System.ComponentModel.CurrentChangingEventManager.AddListener(this._collectionView, this);
				System.ComponentModel.CurrentChangedEventManager.AddListener(this._collectionView, this);
			}
		}
		#endregion //WireCollectionViewEvents

		#region NotifyCalcAdapterHelper

		/// <summary>
		/// Forwards a data change to the calculation adapter, if one is attached, as a property
		/// change with a fixed name per change type.
		/// </summary>
		internal void NotifyCalcAdapterHelper(DataChangeType dataChangeType, DataRecord recordContext, Field fieldContext)
		{
			DataPresenterBase dp = this._dataPresenter;
			IDataPresenterCalculationAdapterInternal calcAdapter = null != dp ? dp._calculationAdapter : null;

			if (null == calcAdapter)
				return;

			ITypedPropertyChangeListener<object, string> listener = calcAdapter;

			switch (dataChangeType)
			{
				case DataChangeType.CellDataChange:
					listener.OnPropertyValueChanged(recordContext, "CellValue", fieldContext);
					break;
				case DataChangeType.RecordDataChange:
					listener.OnPropertyValueChanged(recordContext, "Record", null);
					break;
				case DataChangeType.AddRecord:
					listener.OnPropertyValueChanged(recordContext, "Add", null);
					break;
				case DataChangeType.RemoveRecord:
					listener.OnPropertyValueChanged(recordContext, "Remove", null);
					break;
				case DataChangeType.ItemMoved:
					listener.OnPropertyValueChanged(this.Current, "ItemMoved", null);
					break;
				case DataChangeType.Reset:
					listener.OnPropertyValueChanged(this.Current, "Reset", null);
					break;
				case DataChangeType.RecordManagerCurrentChanged:
					listener.OnPropertyValueChanged(this, "Current", this.Current);
					break;
			}
		}
		#endregion //NotifyCalcAdapterHelper

		#region OnDataRecordCreated

		/// <summary>
		/// Called for each new record: the first record's layout becomes the manager's, a different
		/// one sets HasMultipleFieldLayouts, the record is added to the collection view map when
		/// one exists, and the presenter hears about root records.
		/// </summary>
		internal void OnDataRecordCreated(DataRecord dr)
		{
			FieldLayout fl = dr.FieldLayout;

			if (null == this._fieldLayout)
				this.InitializeFieldLayout(fl);
			else
				if (fl != this._fieldLayout)
					this.HasMultipleFieldLayouts = true;

			if ( null != this._collectionViewMapComparer )
			{
				object dataItem = dr.DataItemForComparison;

				if ( null != dataItem )
					this._collectionViewGroupDataRecordMap[ dataItem ] = dr;
			}

			if ( null == this._parentRecord )
				this._dataPresenter.OnRootDataRecordCreated( dr );
		}
		#endregion //OnDataRecordCreated	
    
		#region OnDelayedReset

		/// <summary>
		/// Runs the posted reset if it has not already been run early.
		/// </summary>
		internal void OnDelayedReset()
		{
			if (this.IsResetPending)
			{
				this.OnSourceCollectionReset();
			}
		}
		#endregion //OnDelayedReset

		#region OnSourceCollectionReset

		/// <summary>
		/// Rebuilds the records from the source: counts the items, then either confirms the
		/// existing records already match item for item, or rebuilds both arrays reusing records
		/// whose items are still present. After that it re-sorts, fixes the selection and active
		/// record, raises notifications, and restores the scroll position where possible.
		/// </summary>
		internal void OnSourceCollectionReset()
		{
			// A nested reset only logs to the debugger; it is still processed.
			if (_isInReset && _sourceItems != null)
			{
				GridUtilities.LogDebuggerError(string.Format("DataSource reset notification received recursively. DataSource should not send a change notifcation during a reset, DataSource: {0}{1}", _sourceItems, Environment.NewLine));
			}

			bool wasSorted = false;
			bool hadMultipleFieldLayouts = false;

			// Cache off the records in view to try to preserve the scroll position
			Record[] oldRecordsInView = null;

			// Lock the _asyncChangeList to avoid synchronization issues with
			// notifications delivered on a different thread.
			lock (_asyncChangeList.SyncRoot)
			{
				// Track the fact that we are inside a reset to prevent recursion issues 
				this._isInReset = true;
				// The async list's lock keeps cross-thread producers out while the records are
				// rebuilt.
				DataPresenterBase dp = this.DataPresenter;

				FieldLayout oldFieldLayout = this.FieldLayout;
				
				try
				{
					// Queued notifications refer to the old state, so they are discarded.
					this._asyncChangePending = null;
					this._asyncChangeList.Clear();
					this._processAsyncChangeList = null;
					this._processAsyncChangeListSet = null;

					// This reset runs now, so a posted one is no longer needed.
					this._resetOperationPending = null;

					// A null source items is treated as no data.
					if ( this._sourceItems == null )
					{
						this.Clear();
						this.ClearCachedRecordsOnTop();

						this.HasMultipleFieldLayouts = false;
						this.OnDataChanged(DataChangeType.Reset, null, null);

						return;
					}

					// A null source empties everything and returns; the finally block still clears
					// _isInReset.
					this.BumpUnderlyingDataVersion();

					int oldRecordCount = this._unsortedRecords.Count;

					// now get the records before the change if needed
					if (oldRecordCount > 0 &&
						this._parentRecord == null &&
						this._dataPresenter.ScrollBehaviorOnListChange == ScrollBehaviorOnListChange.PreserveRecordsInView)
					{
						// Root managers that preserve records in view remember what was visible so
						// the scroll position can be restored afterwards.
						oldRecordsInView = this._dataPresenter.GetRecordsInView(true, true, true, false);
					}

					// The layout is cleared so it is taken from the records again.
					this.InitializeFieldLayout(null);

					int oldIndex;
					bool recordsHaveSameOrder = false;

					// Enumerates the IList when available, otherwise the collection view,
					// otherwise the raw source.
					IEnumerable listToUse = this._list;
					if (listToUse == null)
					{
						// Take the active collection view into acount.
						if (this._collectionView != null)
							listToUse = this._collectionView;
						else
							listToUse = this._sourceItems;
					}

					ICollection listAsCollection = _list;

					int newCount = 0;

					// An enumerable is counted item by item, skipping XmlComment nodes. An
					// enumeration failure is reported as a data error and the source is treated as
					// empty.
					if ( null != listAsCollection )
						newCount = listAsCollection.Count;
					else
					{
						// XmlComments in the list are ignored when determining its count.
						try
						{
							foreach ( object item in listToUse )
							{
								if ( !( item is System.Xml.XmlComment ) )
									newCount++;
							}
						}
						catch ( Exception ex )
						{
							dp.RaiseDataError( null, null != this._parentRecord ? this._parentRecord.Field : null, ex,
								DataErrorOperation.RecordDelete, null, true );
							newCount = 0;
							listToUse = new GridUtilities.EmptyEnumerable<object>();
						}
					}

					// Records whose cell values must be refreshed after the reset
					List<DataRecord> recordsModified = newCount > 0 && _unsortedRecords.Count > 0 ? new List<DataRecord>( Math.Min( 100, _unsortedRecords.Count ) ) : null;

					// Set the flag indicate we have done the first reset
					this._firstResetProcessed = true;

					// Without a presenter, records are reused by enumeration.
					DataSourceResetBehavior dataSourceResetBehavior = (null != dp ? dp.DataSourceResetBehavior : DataSourceResetBehavior.ReuseRecordsViaEnumerator);		

					// only initialize the records if the records are preloaded or if this is an IEnumerable
					bool initializeRecords = ( null != dp && RecordLoadMode.PreloadRecords == dp.RecordLoadMode ) 
						                      || null == _list;

					bool sameOrderHasMultipleFieldLayouts = false;
					FieldLayout firstFieldLayout = null;

					// Same-order check: with equal counts, every allocated record must still hold
					// the item at its position. Example: items [a, b, c] against records for [a,
					// b, c] keep every record; [a, c, b] fails at the second item and forces a
					// rebuild.
					if (DataSourceResetBehavior.ReuseRecordsViaEnumerator == dataSourceResetBehavior &&
						null != listToUse &&
						this._unsortedRecords.Count == newCount)
					{
						recordsHaveSameOrder = true;

						bool allRecordsAllocated = true;
						oldIndex = 0;

						var comparer = DataItemComparer;

						foreach ( object item in listToUse )
						{
							if ( item is System.Xml.XmlComment == false )
							{
								DataRecord record = ( DataRecord )this._unsortedRecords.SparseArray.GetItem( oldIndex, false );

								if ( null != record )
								{
									if (!record.IsDataItemEqual(item, comparer))
									{
										recordsHaveSameOrder = false;
										break;
									}

									if (null == firstFieldLayout)
										firstFieldLayout = record.FieldLayout;
									else
										if (firstFieldLayout != record.FieldLayout)
											sameOrderHasMultipleFieldLayouts = true;
								}
								else
									allRecordsAllocated = false;

								// The number of records should only be incremented if an XmlComment was not encountered.
								++oldIndex;
							}
						}

						// When every record must be loaded, an unallocated slot also forces a
						// rebuild.
						if (initializeRecords && false == allRecordsAllocated)
							recordsHaveSameOrder = false;
					}

					// Paired with EndUpdate below so the viewable collections receive one set of
					// notifications.
					this.BeginUpdate();

					if (null != firstFieldLayout)
					{
						this.InitializeFieldLayout(firstFieldLayout);
						hadMultipleFieldLayouts = sameOrderHasMultipleFieldLayouts;
					}

					// Rebuild path; the presenter's alternate index order version is bumped first.
					if (false == recordsHaveSameOrder)
					{
						if ( null != this._dataPresenter )
							this._dataPresenter.BumpAlternateIndexOrderVersion( );

						RecordSparseArrayBase sparseSourceArray = this._unsortedRecords.SparseArray;
						RecordSparseArrayBase sparseSortedArray = this._sortedRecords.SparseArray;

						Record prevActiveRecord = dp != null ? dp.ActiveRecordInternal : null;
						bool activeRecordWasInResetCollection = prevActiveRecord != null ? sparseSourceArray.Contains(prevActiveRecord) : false;

						ICollection<DataRecord> recordsToRemove;
						bool recordsToRemoveValid;
						int reusedRecordCount = 0;

						// IndexOf path, used for IList sources when the reset behavior reuses
						// records by IndexOf or discards them.
						if (_list != null &&
							(DataSourceResetBehavior.ReuseRecordsViaIndexOf == dataSourceResetBehavior ||
							DataSourceResetBehavior.DiscardExistingRecords == dataSourceResetBehavior))
						{
							IList newCollection = _list;

							// we will call RemoveRecord in Clear below which
							// calls this method so cache the collection to iterate since...
							List<DataRecord> oldUnsortedRecords = GridUtilities.ToList<DataRecord>(
								this._unsortedRecords.SparseArray.NonNullItems, false);

							// ... the above enumeration will "blow up" if we change the collection while enumerating it.
							// We will clear the collection without notifying listeners since we will rebuild
							// the collection in the child methods.
							this.Clear(false, false);

							sparseSourceArray.Expand(newCount);
							sparseSortedArray.Expand(newCount);

							// If we are discarding the existing records then skip this step
							if (DataSourceResetBehavior.DiscardExistingRecords != dataSourceResetBehavior)
							{
								// Each old record whose item is still present moves to the item's
								// new index; clearing its slot in the copy leaves only records to
								// discard.
								int j = oldUnsortedRecords.Count;
								for (oldIndex = 0; oldIndex < j; oldIndex++)
								{
									DataRecord record = oldUnsortedRecords[oldIndex];
									object item = record != null ? record.DataItemInternal : null;

									int index = item != null ? newCollection.IndexOf(item) : -1;

									if (index >= 0)
									{
										sparseSourceArray[index] = record;
										sparseSortedArray[index] = record;
										record.InitializeDataItem(item, index);
										record.FieldLayout.OnDataRecordLoaded();

										if (null == _fieldLayout)
											this.InitializeFieldLayout(record.FieldLayout);
										else
											if (_fieldLayout != record.FieldLayout)
												hadMultipleFieldLayouts = true;

										// clear the reference in the old array to avoid retrieving the same
										// record multiple times.
										oldUnsortedRecords[oldIndex] = null;

										reusedRecordCount++;

										if ( null != recordsModified && null != record.AssociatedRecordPresenter )
											recordsModified.Add( record );
									}
								}
							}

							// preserve the position of the add record
							if (this._inAddNew && null != this._currentAddRecord)
							{
								// During AddNew, the add record fills the last slot if nothing
								// else did.
								if (newCount > 0 && null == this._unsortedRecords[newCount - 1])
									this._unsortedRecords[newCount - 1] = this._currentAddRecord;
							}

							if (reusedRecordCount > 0)
								Infragistics.CoreUtilities.RemoveAll(oldUnsortedRecords, null);

							recordsToRemove = oldUnsortedRecords;
							recordsToRemoveValid = true;

							// Slots still empty get new records when records are preloaded.
							if (initializeRecords)
							{
								for (oldIndex = 0; oldIndex < newCount; oldIndex++)
								{
									if (null == sparseSourceArray[oldIndex])
									{
										object item = newCollection[oldIndex];
										bool created;
										DataRecord record = DataRecord.Create(this._sortedRecords, item, false, oldIndex, out created);

										if (record.FieldLayout != this._fieldLayout)
											hadMultipleFieldLayouts = true;

										sparseSourceArray[oldIndex] = record;
										sparseSortedArray[oldIndex] = record;
										record.FireInitializeRecord();
									}
								}
							}
						}
						else
						{
							// Reuse the existing records if possible. To do this we will setup a hashtable
							// that stores all the existing records keyed by their underlying data item.
							RecordManager.DataRecordHolder drh;

							// Hashtable path: old records are keyed by their item through
							// DataRecordHolder and the data item comparer, so reuse costs one
							// lookup per new item.
							System.Collections.Hashtable oldItemMap = null;
							int oldCount = 0;
							int oldMapCount = 0;

							var comparer = DataItemComparer;

							if ( this._unsortedRecords.Count > 0 )
							{
								oldItemMap = new System.Collections.Hashtable( this._unsortedRecords.Count, .9f );

								foreach ( DataRecord record in this._unsortedRecords.SparseArray.NonNullItems )
								{
									oldCount++;

									drh = new RecordManager.DataRecordHolder( record, record.DataItemForComparison, comparer );

									oldItemMap[drh] = drh;
								}

								oldMapCount = oldItemMap.Count;
							}

							// We will clear the collection without notifying listeners since we will rebuild
							// the collection below.
							this.Clear(false, false);

							int index = 0;

							sparseSourceArray.Expand(newCount);
							sparseSortedArray.Expand(newCount);

							if (initializeRecords || oldItemMap != null || this._inAddNew)
							{
								bool usedCurrentAddRecord = false;
								foreach (object item in listToUse)
								{
									if (item is System.Xml.XmlComment)
										continue;

									if (item != null)
									{
										drh = null;

										// A matched entry is removed so two equal items take two
										// distinct old records, in order.
										if ( null != oldItemMap && oldItemMap.Count > 0 && DataSourceResetBehavior.DiscardExistingRecords != dataSourceResetBehavior )
										{
											drh = (RecordManager.DataRecordHolder) oldItemMap[new RecordManager.DataRecordHolder( DataRecord.GetObjectForRecordComparision( item ), comparer )];

											// we have to remove the item because someone might have two
											// structurally identical items/records. 
											if (drh != null)
												oldItemMap.Remove(drh);
										}

										// record we will insert into the list
										DataRecord record = null;

										if (null == drh)
										{
											// Check if the current add record should be used for this data item.
											if (newCount == index + 1 &&
												this._inAddNew &&
												false == usedCurrentAddRecord &&
												null != this._currentAddRecord)
											{
												record = this._currentAddRecord;
												usedCurrentAddRecord = true;
											}
											else if (!initializeRecords)
											{
												// When records load lazily, unmatched items keep an
												// empty slot; once no old records remain, the
												// enumeration stops.
												if (null != oldItemMap && oldItemMap.Count == 0)
													break;

												index++;
												continue;
											}
										}

										if ( null != drh )
										{
											record = drh.record;

											record.InitializeDataItem(item, index);

											reusedRecordCount++;

											record.FieldLayout.OnDataRecordLoaded();
											
											if ( recordsModified != null && null != record.AssociatedRecordPresenter )
												recordsModified.Add( record );
										}
										else if ( record == null )
										{
											bool created;
											record = DataRecord.Create( this._sortedRecords, item, false, index, out created );
										}

										if (null == _fieldLayout)
											this.InitializeFieldLayout(record.FieldLayout);
										else
											if (_fieldLayout != record.FieldLayout)
												hadMultipleFieldLayouts = true;

										sparseSourceArray[index] = record;
										sparseSortedArray[index] = record;

										// Only new records raise InitializeRecord; reused ones
										// were initialized before.
										if ( null == drh )
											record.FireInitializeRecord( );
									}

									index++;
								}
							}

							// Equal items collapse into one hashtable entry, so the leftover list
							// misses records and selection is then rescanned. Example: 5 records
							// with two equal items give 4 entries, so the list is not used.
							recordsToRemoveValid = oldMapCount == oldCount;

							if (null != oldItemMap)
							{
								recordsToRemove = GridUtilities.GetConvertedCollection<DataRecordHolder, DataRecord>( oldItemMap.Values, oldItemMap.Count, delegate( DataRecordHolder holder )
								{
									return holder.record;
								} );
							}
							else
								recordsToRemove = new GridUtilities.EnumeratorCollection<DataRecord>( new GridUtilities.EmptyEnumerable<DataRecord>( ), 0 );
						}

						// If the active record was in this collection and is gone, edit mode ends
						// and activation is cleared.
						if ( null != prevActiveRecord & activeRecordWasInResetCollection && false == sparseSourceArray.Contains( prevActiveRecord ) )
						{
							dp.EndEditMode(false, false);
							dp.ClearActiveRecord( true );
						}

						// When no record was reused on the root manager, the whole selection is
						// cleared; otherwise selections are trimmed.
						if ( null != dp )
						{
							// if we didn't reuse any records then clear all selections
							if (reusedRecordCount == 0 &&
								this._dataPresenter.RecordManager == this)
								this._dataPresenter.SelectedItems.InternalClearSelection(true, true, false, true);
							else
								UpdateSelectedItems( this._dataPresenter, recordsToRemoveValid ? recordsToRemove : null );
						}
					}
					else if ( null != recordsModified )
					{
						// Same-order path: records stay, so only layout checks and refresh
						// candidates are collected.
						foreach (DataRecord record in this._unsortedRecords.SparseArray.NonNullItems)
						{
							if (record == null)
								continue;

							if (null != this._fieldLayout && this._fieldLayout != record.FieldLayout)
								hadMultipleFieldLayouts = true;

							if ( record.AssociatedRecordPresenter != null )
								recordsModified.Add( record );

							record.FieldLayout.OnDataRecordLoaded();
						}
					}

					this._unsortedRecordsDirty = true;

					// With no records, the default layout for the source is used, or the old root
					// layout when it still fits the source, so an empty grid still shows fields.
					if (this._unsortedRecords.Count == 0)
					{
						hadMultipleFieldLayouts = false;

						RecordCollectionBase parentCollection = null != this._parentRecord ? this._parentRecord.ChildRecords : null;
						FieldLayout fl = _dataPresenter.FieldLayouts.GetDefaultLayoutForItem(null, _underlyingSourceItems, parentCollection);

						// keep using the old field layout if it is still compatible with the data source
						if ( null != oldFieldLayout && null == this._parentRecord &&
							oldFieldLayout.AreFieldsInitialized && oldFieldLayout.Index >= 0 &&
							oldFieldLayout.IsListObjectCompatible( null, _underlyingSourceItems, true, null, null, true ) )
						{
							fl = oldFieldLayout;
						}

						if (null != fl)
						{
							if (!fl.AreFieldsInitialized)
								fl.InitializeFields(null, _underlyingSourceItems, parentCollection);

							this.InitializeFieldLayout(fl);
						}
					}

					// Clean up the trackers asynchronously so we don't do a cleanup if we're simply
					// going through a bind.
					if ( null != this._dataPresenter && !_dataPresenter.IsSynchronousControl )
					{
						// Unused trackers are cleaned up later on the dispatcher, and right away
						// for synchronous controls.
						if ( null == this._cleanupTrackersOperationPending )
							this._cleanupTrackersOperationPending = this._dataPresenter.Dispatcher.BeginInvoke(
								DispatcherPriority.Send, new GridUtilities.MethodDelegate( this.CleanupUnusedSortGroupByVersionTrackers ) );
					}
					else
					{
						this.CleanupUnusedSortGroupByVersionTrackers();
					}

					this.HasMultipleFieldLayouts = hadMultipleFieldLayouts;

					// Sorting runs inside the update so its notifications are batched too.
					wasSorted = this.VerifySort();

					this.OnDataChanged(DataChangeType.Reset, null, null);

					// The scroll count is dirtied only when the records were rebuilt.
					this.EndUpdate( ! recordsHaveSameOrder );

					// Refresh the cell values after we have ended the update above 
					if ( null != recordsModified)
					{
						// Visible reused records refresh their cell values once the batch has
						// ended.
						int count = recordsModified.Count;
						for (int i = 0; i < count; i++)
						{
							DataRecord record = recordsModified[i];

							if ( null != record.AssociatedRecordPresenter )
								record.RefreshCellValues( false, false, true, true );
						}
					}
				}
				finally
				{
					this._isInReset = false;
				}
			}

			// Cached external grouping templates from another layout are dropped.
			if ( null != _extendedGroupingMap )
			{
				foreach ( var tuple in _extendedGroupingMap.Values )
				{
					if ( tuple.Item1.FieldLayout != this.FieldLayout )
					{
						_extendedGroupingMap.Clear();
						break;
					}
				}
			}

			this.RaisePropertyChangedEvent("Unsorted");
			this.RaisePropertyChangedEvent("Sorted");
			this.RaisePropertyChangedEvent("Groups");
			this.RaisePropertyChangedEvent("Current");

			this._unsortedRecords.RaiseChangeEvents(true);

			// VerifySort already raised the sorted collection's events when it returned true.
			if (!wasSorted)
				this._sortedRecords.RaiseChangeEvents(true);

			// A second Reset data change follows the collection notifications.
			this.OnDataChanged(DataChangeType.Reset, null, null);

			this.SetActiveRecordFromCurrentItem();

			if ( this.IsRootManager )
			{
				IViewPanelInternal panel = this.DataPresenter.CurrentPanel as IViewPanelInternal;
				
				if ( null != panel )
					panel.OnRootDataSourceReset();
			}

			// Reset the scroll position to try to put a record in view that wasn't removed.
			if (null != oldRecordsInView && 
				oldRecordsInView.Length > 0 &&
				this._unsortedRecords.Count > 0)
			{
				// Scrolls to the first remembered record that is still valid and not fixed.
				int count = oldRecordsInView.Length;

				// look for a visible record that wasn't removed.
				for (int i = 0; i < count; i++)
				{
					Record plainRecord = oldRecordsInView[i];

					if (plainRecord != null && 
						plainRecord.IsStillValid && 
						false == plainRecord.IsFixed)
					{
						int overallActiveRecordScrollPosition = plainRecord.OverallScrollPosition;

						if (overallActiveRecordScrollPosition >= 0)
						{
							((IViewPanelInfo)this._dataPresenter).OverallScrollPosition = overallActiveRecordScrollPosition;
							break;
						}
					}
				}
			}
			
			// Synchronize the data item value in case the active record had been discarded
			if (null == this._parentRecord)
				this._dataPresenter.SynchDataItemValue();
		}
		#endregion //OnSourceCollectionReset	

		#endregion //Internal Methods

		#region Private Methods

		#region BumpUnderlyingDataVersion

		/// <summary>
		/// Every structural change goes through here so that observers of UnderlyingDataVersion see
		/// it.
		/// </summary>
		private void BumpUnderlyingDataVersion()
		{
			this._underlyingDataVersion++;
			this.RaisePropertyChangedEvent("UnderlyingDataVersion");
		}
		#endregion // BumpUnderlyingDataVersion

		#region CleanupUnusedSortGroupByVersionTrackers

		// Deferred so we don't clean up until the presenter is finished with the Measure phase
		// which can signal a data change which starts a reset process.
		private void CleanupUnusedSortGroupByVersionTrackers()
		{
			// Drops trackers for layouts no record uses any more. When grouping and something was
			// removed, the remaining trackers are dirtied and VerifySort regroups.
			this._cleanupTrackersOperationPending = null;

			// if there are no unsorted records then just clear the tracker collection and exit
			if (this._unsortedRecords.Count == 0)
			{
				this._sortGroupByVersionTrackers.Clear();
				return;
			}

			SortGroupVersionStatus sortGroupByStatus = GetSortGroupByVersionStatus();

			int oldSortSize = this._sortGroupByVersionTrackers.Count;

			Dictionary<FieldLayout, FieldLayout> validFieldLayouts = new Dictionary<FieldLayout, FieldLayout>();

			FieldLayout lastUnsortedFieldLayout = null;
			foreach ( Record unsortedRecord in this._unsortedRecords.SparseArray.NonNullItems )
			{
				FieldLayout unsortedFieldLayout = unsortedRecord.FieldLayout;
				// Consecutive records with one layout are checked once; a single tracker whose
				// layout is still in use ends the scan early.
				if ( unsortedFieldLayout != lastUnsortedFieldLayout )
				{
					// In that case there isn't any point in going through the rest of
					// the collection.
					//
					if ( oldSortSize == 1 && this._sortGroupByVersionTrackers.ContainsKey( unsortedFieldLayout ) )
						return;

					lastUnsortedFieldLayout = unsortedFieldLayout;

					if ( ! validFieldLayouts.ContainsKey( unsortedFieldLayout ) )
						validFieldLayouts.Add( unsortedFieldLayout, unsortedFieldLayout );
				}
			}

			List<FieldLayout> keysToRemove = new List<FieldLayout>( this._sortGroupByVersionTrackers.Keys );
			bool removed = false;
			foreach ( FieldLayout fl in keysToRemove )
			{
				if ( !validFieldLayouts.ContainsKey( fl ) )
				{
					this._sortGroupByVersionTrackers.Remove( fl );
					removed = true;
				}
			}

			if ( removed && sortGroupByStatus.HasGroupByFields )
			{
				// If there are any additional valid tracker entries then
				// dirty all the version numbers so we can update the
				// group recordcollections
				if (this._sortGroupByVersionTrackers.Count > 0)
				{
					foreach ( SortGroupVersionTracker tracker in this._sortGroupByVersionTrackers.Values )
					{
						tracker.DirtyVersionNumbers();
					}
				}

				this.VerifySort();
			}
		}
		#endregion //CleanupUnusedSortGroupByVersionTrackers

		#region ClearAddRecordOnDataSourceChange

		/// <summary>
		/// Drops the add record and dirties the special records so the viewable collection stops
		/// showing it.
		/// </summary>
		private void ClearAddRecordOnDataSourceChange()
		{
			if ( null != _currentAddRecord )
			{
				ViewableRecordCollection viewableRecords = this._sortedRecords.ViewableRecords;
				DataRecord oldAddRecord = _currentAddRecord;
				_currentAddRecord = null;

				if ( null != viewableRecords )
					viewableRecords.DirtySpecialRecords( false );
			}
		}

		#endregion // ClearAddRecordOnDataSourceChange

		#region ClearCachedRecordsOnTop

		private void ClearCachedRecordsOnTop()
		{
			ViewableRecordCollection cvr = this._sortedRecords.ViewableRecords;

			if (null != cvr)
				cvr.ClearCachedRecordsOnTop();
		}
		#endregion //ClearCachedRecordsOnTop
		
		#region DoesTypeSupportEditInList

		/// <summary>
		/// Known item types need a writable list to be edited or added; other types pass.
		/// </summary>
		private bool DoesTypeSupportEditInList()
		{
			if (_typeIsKnownType)
			{
				if (this._list == null || this._list.IsReadOnly)
					return false;
			}

			return true;
		}

		#endregion // DoesTypeSupportEditInList

		#region GetActivatableRecordFromScrollPos

		/// <summary>
		/// Returns the first activatable record at or after scrollpos, then searching backward
		/// before it; dataRecordsOnly limits matches to data records. Example: scrollpos 5 with 8
		/// positions tries 5, 6, 7, then 4 down to 0.
		/// </summary>
		private static Record GetActivatableRecordFromScrollPos( DataPresenterBase dp, int scrollpos, bool dataRecordsOnly )
		{
			IViewPanelInfo panelInfo = dp;
			Record record = null;

			// search forward
			if ( scrollpos >= 0 )
			{
				for ( int pos = scrollpos; pos < panelInfo.OverallScrollCount; pos++ )
				{
					record = panelInfo.GetRecordAtOverallScrollPosition( pos );
					if ( null != record )
					{
						if ( !dataRecordsOnly || RecordType.DataRecord == record.RecordType )
						{
							if (record.IsActivatable)
								return record;
						}
					}
				}
			}

			scrollpos--;

			// search backward
			if ( scrollpos >= 0 )
			{
				for ( int pos = scrollpos; pos >= 0; pos-- )
				{
					record = panelInfo.GetRecordAtOverallScrollPosition( pos );
					if ( null != record )
					{
						if ( !dataRecordsOnly || RecordType.DataRecord == record.RecordType )
						{
							if (record.IsActivatable)
								return record;
						}
					}
				}
			}

			return null;
		}
		#endregion // GetActivatableRecordFromScrollPos

		#region GetPropertyDescriptorProvider

		/// <summary>
		/// The first allocated record's provider, or the provider built from the typed list when
		/// there are no records.
		/// </summary>
		private FieldLayout.LayoutPropertyDescriptorProvider GetPropertyDescriptorProvider()
		{
			if ( this._unsortedRecords != null && this._unsortedRecords.Count > 0 )
			{
				DataRecord record = null;
				foreach ( object r in this._unsortedRecords.SparseArray.NonNullItems )
				{
					record = r as DataRecord; 
					break;
				}

				if ( record != null )
					return record.PropertyDescriptorProvider;
			}

			return this._typedListDefaultProvider;
		}
		#endregion // GetPropertyDescriptorProvider

		#region GetSortGroupByVersionStatus

		/// <summary>
		/// Combines all trackers: a version mismatch in any tracker marks a change, and any layout
		/// with sort or group-by fields sets the corresponding flag.
		/// </summary>
		private SortGroupVersionStatus GetSortGroupByVersionStatus()
		{
			// Record if we have either a sort or group by field in any of the trackers
			bool isSortVersionChanged = false, isGroupByVersionChanged = false;
			bool hasSortFields = false, hasGroupByFields = false;

			if ( null != this._sortGroupByVersionTrackers &&
				this._sortGroupByVersionTrackers.Count > 0 )
			{
				foreach ( SortGroupVersionTracker tracker in this._sortGroupByVersionTrackers.Values )
				{
					if ( null != tracker )
					{
						FieldLayout fieldLayout = tracker.FieldLayout;

						if ( false == isSortVersionChanged 
							&& tracker.SortVersion != fieldLayout.SortVersion )
							isSortVersionChanged = true;
							
						if ( false == isGroupByVersionChanged 
							&& tracker.GroupByVersion != fieldLayout.GroupByVersion  )
							isGroupByVersionChanged = true;

						if ( ! hasSortFields && fieldLayout.HasSortedFields )
							hasSortFields = true;

						if ( ! hasGroupByFields && fieldLayout.HasGroupBySortFields )
							hasGroupByFields = true;
					}
				}
			}

			return new SortGroupVersionStatus( isSortVersionChanged, isGroupByVersionChanged, hasSortFields, hasGroupByFields );
		}

		#endregion //GetSortGroupByVersionStatus

		#region InitializeFieldLayout

		/// <summary>
		/// Swaps the manager's layout: moves the weak PropertyChanged listener, pushes the layout
		/// into every collection, dirties the special records, re-syncs the collection view's sort,
		/// and tells the resolved filters. Passing the same layout does nothing.
		/// </summary>
		private void InitializeFieldLayout(FieldLayout fl)
		{
			if (fl != this._fieldLayout)
			{
				if (this._fieldLayout != null)
					System.ComponentModel.PropertyChangedEventManager.RemoveListener(this.FieldLayout, this, string.Empty);

				this._fieldLayout = fl;

				if (this._fieldLayout != null)
					System.ComponentModel.PropertyChangedEventManager.AddListener(this.FieldLayout, this, string.Empty);

				this._unsortedRecords.InitializeFieldLayout(this._fieldLayout);
				this._sortedRecords.InitializeFieldLayout(this._fieldLayout);

				if (this._groups != null)
					this._groups.InitializeFieldLayout(this._fieldLayout);

				// The viewable records may be null in some cases, so it must be verified.
				ViewableRecordCollection viewableRecords = this.ViewableRecords;
				if (null != viewableRecords)
					viewableRecords.DirtySpecialRecords(false);

				bool sortedViaCollectionView, groupedViaCollectionView;
				this.SortViaCollectionViewHelper( out sortedViaCollectionView, out groupedViaCollectionView );

				if( null != this._recordFiltersResolved && null != this._fieldLayout )
					this._recordFiltersResolved.OnFieldLayoutAdded( this._fieldLayout );
			}
		}
		#endregion // InitializeFieldLayout

		#region InsertRecord

		/// <summary>
		/// Inserts into both arrays at their own indexes; when grouped locally, the record also
		/// goes into its group slot.
		/// </summary>
		private void InsertRecord(int index, int sortedIndex, DataRecord record, bool notifyListeners)
		{
			if (notifyListeners)
			{
				this._unsortedRecords.InsertRecord(index, record);
				this._sortedRecords.InsertRecord(sortedIndex, record);
				this.RaisePropertyChangedEvent("Unsorted");
			}
			else
			{
				this._unsortedRecords.SparseArray.Insert(index, record);
				this._sortedRecords.SparseArray.Insert(sortedIndex, record);
			}

			if (null != this._groups && this._groups.Count > 0 &&
				GroupByEvaluationMode.UseCollectionView != this.GroupByEvaluationModeResolved)
				this._groups.ViewableRecords.InsertDataRecordInGroupBySlot(record);
		}
		#endregion //InsertRecord

		#region LoadCollectionViewMapHelper

		/// <summary>
		/// Adds every allocated record with a comparison key to the collection view map.
		/// </summary>
		private void LoadCollectionViewMapHelper(DataRecordCollection collection)
		{
			if (collection.Count == 0)
				return;

			foreach (object item in collection.SparseArray.NonNullItems)
			{
				DataRecord dr = item as DataRecord;

				if (null != dr)
				{
					object dataItem = dr.DataItemForComparison;

					if (null != dataItem)
						this._collectionViewGroupDataRecordMap[dataItem] = dr;
				}
			}
		}
		#endregion //LoadCollectionViewMapHelper

		#region MapAssociatedGroupByRecords

		/// <summary>
		/// Pairs group records of this export with the source's by their value key, at the same
		/// group-by level, then recurses into matched children while both sides have more group-by
		/// fields below.
		/// </summary>
		private void MapAssociatedGroupByRecords( RecordCollectionBase collection, RecordCollectionBase associatedCollection )
		{
			if ( null == collection || collection.Count == 0 || 
				null == associatedCollection || associatedCollection.Count == 0 )
				return;

			DataPresenterExportControlBase exportDP = this.DataPresenter as DataPresenterExportControlBase;

			// Groups must be by the same field; for exports the source field must clone to this
			// one.
			Field groupByField = collection.GroupByField;

			if ( null != groupByField )
			{
				if ( null == associatedCollection.GroupByField )
					return;

				if ( groupByField.Name != associatedCollection.GroupByField.Name )
					return;
				
				if ( null != exportDP && exportDP.GetClonedField( associatedCollection.GroupByField ) != groupByField )
					return;
			}
			else
			{
				if ( null != associatedCollection.GroupByField )
					return;

				// Groups by layout have no group-by field, but both sides must start with group
				// records.
				if ( ! ( collection[ 0 ] is GroupByRecord ) || ! ( associatedCollection[ 0 ] is GroupByRecord ) )
					return;
			}

			Dictionary<object, GroupByRecord> collectionValues = new Dictionary<object, GroupByRecord>( collection.Count );
			foreach ( Record collectionRecord in collection )
			{
				GroupByRecord collectionGroupByRecord = collectionRecord as GroupByRecord;
				if ( null != collectionGroupByRecord )
					collectionValues[ RecordCollectionBase.GetValueKey( collectionGroupByRecord.Value ) ] = collectionGroupByRecord;
			}

			Dictionary< GroupByRecord, GroupByRecord > map = new Dictionary<GroupByRecord, GroupByRecord>( collection.Count + 10 );
			foreach ( Record associatedCollectionRecord in associatedCollection )
			{
				GroupByRecord associatedCollectionGroupByRecord = associatedCollectionRecord as GroupByRecord;
				if ( null != associatedCollectionGroupByRecord )
				{
					object value = RecordCollectionBase.GetValueKey( associatedCollectionGroupByRecord.Value );

					// When grouping by field layouts we need to map to the correct field layout. The
					// export control holds those mappings.
					//
					if (associatedCollectionGroupByRecord.RecordType == RecordType.GroupByFieldLayout)
					{
						// Groups by layout hold a layout as their value, so the source layout is
						// translated to its export clone before matching.
						FieldLayout associatedFL = value as FieldLayout;

						if (null != associatedFL && null != exportDP)
							value = exportDP.GetClonedFieldLayout(associatedFL);
					}

					GroupByRecord collectionGroupByRecord;
					if ( collectionValues.TryGetValue( value, out collectionGroupByRecord ) )
						map.Add( collectionGroupByRecord, associatedCollectionGroupByRecord );
				}
			}

			bool shouldJoinGroupBysLater = RecordCollectionBase.HasAdditionalGroupByFields( collection.FieldLayout, collection.GroupByField )
				&& RecordCollectionBase.HasAdditionalGroupByFields( associatedCollection.FieldLayout, associatedCollection.GroupByField );

			foreach ( KeyValuePair< GroupByRecord, GroupByRecord > kv in map )
			{
				this._associatedRecordMap.Add( kv.Key, kv.Value );

				if ( shouldJoinGroupBysLater )
					this.MapAssociatedGroupByRecords( kv.Key.ChildRecords, kv.Value.ChildRecords );
			}
		}
		#endregion // MapAssociatedGroupByRecords

		#region OnBindingListChanged

		/// <summary>
		/// Translates IBindingList notifications into the collection-changed handlers. Add, delete
		/// and move events run the posted reset instead of being applied when a reset is pending,
		/// since its indexes no longer describe the records.
		/// </summary>
		private void OnBindingListChanged(object sender, ListChangedEventArgs e)
		{
			IList list = sender as IList;

			if (list != this._sourceItems && list != this._bindingList)
				return;

			switch (e.ListChangedType)
			{
				case ListChangedType.ItemAdded:
					if (this.IsResetPending)
					{
						this.OnSourceCollectionReset();
						return;
					}

					this.OnSourceCollectionAddOrRemove(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, list[e.NewIndex], e.NewIndex));
					break;

				case ListChangedType.ItemDeleted:
					if (this.IsResetPending)
					{
						this.OnSourceCollectionReset();
						return;
					}

					// The item is already gone from the list, so the args carry the record at that
					// index.
					this.OnSourceCollectionAddOrRemove(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, (object)this._unsortedRecords.SparseArray.GetItem(e.NewIndex, false), e.NewIndex));
					break;

				case ListChangedType.ItemChanged:
				{
					int index = e.NewIndex;
					DataRecord record = null;

					if (index >= 0 && index < this._unsortedRecords.Count)
						record = this._unsortedRecords.SparseArray.GetItem(index, false) as DataRecord;

					if (null != record)
					{
						// A null property descriptor means the whole item changed, so the record
						// rebinds to the item and refreshes every cell.
						if (null == e.PropertyDescriptor)
						{
							if (null != list && list.Count > index)
								record.InitializeDataItem(list[index], index);

							record.RefreshCellValues(true, true);
							this.OnDataChanged(DataChangeType.RecordDataChange, record, null);
						}
						else
						{
							RecordPresenter presenter = record.AssociatedRecordPresenter;
							record.RefreshCellValue(e.PropertyDescriptor.Name, true, null != presenter && presenter.IsDeactivated);
						}
					}
					break;
				}

				case ListChangedType.ItemMoved:
					if (this.IsResetPending)
					{
						this.OnSourceCollectionReset();
						return;
					}

					this.OnSourceCollectionItemMoved(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, (object)this._unsortedRecords[e.OldIndex], e.NewIndex, e.OldIndex));
					break;

				case ListChangedType.PropertyDescriptorAdded:
				case ListChangedType.PropertyDescriptorDeleted:
				case ListChangedType.PropertyDescriptorChanged:
				{
					// Schema changes are passed to the presenter's field layouts with the provider
					// currently in use.
					FieldLayout.LayoutPropertyDescriptorProvider provider = this.GetPropertyDescriptorProvider();

					if (null != provider && null != provider.FieldLayout.DataPresenter)
						provider.FieldLayout.DataPresenter.FieldLayouts.OnListMetaDataChanged(e, provider.Provider);
					break;
				}

				case ListChangedType.Reset:
					// The first Reset after a source change is posted, so several notifications
					// during setup cause one rebuild.
					if (this._firstResetProcessed)
						this.OnSourceCollectionReset();
					else
						this.PostDelayedReset();
					break;
			}
		}
		#endregion //OnBindingListChanged

		#region OnChangeNotification

		/// <summary>
		/// Entry point for every change event. UI-thread events are processed after flushing the
		/// queue; other threads may only report property or item changes, which are queued and
		/// posted once. Resets are processed at once, and queued changes dropped, unless they are
		/// collection resets from a source whose binding list also notifies.
		/// </summary>
		private void OnChangeNotification(object sender, object eventArgs, bool isReset, bool isCellChangeNotification)
		{
			// Exit early if a synchronous bind
			if (this._dataPresenter.IsSynchronousControl)
				return;

			// Exit early if we aren't valid any more. This may happen if the underlying source items are still
			// raising change notifications even after we have been released as a binding source.
			if (!isCellChangeNotification && !this.IsStillValid)
			{
				// A manager that is no longer valid unhooks itself instead of processing.
				this.UnwireAllEvents();
				return;
			}			

			// In the case of a reset we don't want to delay processing of the reset since
			// the pending notifications would be made obsolete by it.
			if (isReset)
			{
				if (!(eventArgs is NotifyCollectionChangedEventArgs) ||
					null == this._bindingList ||
					!this._bindingList.SupportsChangeNotification)
				{
					// remove any pending calls to process the notifications.
					lock (_asyncChangeList.SyncRoot)
					{
						_asyncChangePending = null;
						_asyncChangeList.Clear();
						_processAsyncChangeList = null;
						_processAsyncChangeListSet = null;

						if (_dataPresenter.CheckAccess())
						{
							this.ProcessChangeNotification(sender, eventArgs);
							return;
						}
					}
				}
			} 

			// If the event is coming from another thread, then delay the
			// call and post the delayed call only once (until ProcessQueuedChangeNotifications is
			// called)
			// 
			if (_dataPresenter.CheckAccess())
			{
				// process any queued notifications before processing this one
				this.ProcessQueuedChangeNotifications(false);

				this.ProcessChangeNotification(sender, eventArgs);
			}
			else
			{
				// Only property changes and ListChangedType.ItemChanged are supported
				// on a non-ui thread.
				// 
				if ( ! ( eventArgs is PropertyChangedEventArgs ) )
				{
					// Other notification types cannot be applied from a worker thread.
					ListChangedEventArgs listArgs = eventArgs as ListChangedEventArgs;
					if ( null == listArgs || listArgs.ListChangedType != ListChangedType.ItemChanged )
						throw new NotSupportedException( DataPresenterBase.GetString("LE_NotSupportedException_14") );
				}

				lock (_asyncChangeList.SyncRoot)
				{
					this._asyncChangeList.Add(new ChangeNotification(sender, eventArgs));

					// Only one dispatcher call is posted while the queue is non-empty.
					if (null == _asyncChangePending)
						this._asyncChangePending = _dataPresenter.Dispatcher.BeginInvoke(DispatcherPriority.Input, new GridUtilities.MethodDelegate(this.OnDelayedChange));
				}
			}
		}
		#endregion //OnChangeNotification

		#region OnCollectionViewCurrentChanged

		private void OnCollectionViewCurrentChanged(object sender, EventArgs e)
		{
			this.SetActiveRecordFromCurrentItem(true);
		}
		#endregion //OnCollectionViewCurrentChanged

		#region OnCollectionViewCurrentChanging

		/// <summary>
		/// Before the view's current item changes, ends editing on a non-add cell; if the edit
		/// cannot end and the change is cancellable, the change is cancelled.
		/// </summary>
		private void OnCollectionViewCurrentChanging(object sender, CurrentChangingEventArgs e)
		{
			if (this._isSynchronizingWithCurrentItem)
				return;

			if (this._dataPresenter == null ||
				this._collectionView == null ||
				!this._dataPresenter.IsInitialized ||
				!this._dataPresenter.IsSynchronizedWithCurrentItem)
				return;

			// Out-of-sync currency changes are not reflected in the grid, so editing is not
			// interrupted.
			if (!this.IsInSyncWithCurrentPosition)
				return;

			Cell cellInEditMode = this._dataPresenter.ActiveCell;
			if ( cellInEditMode != null && 
				cellInEditMode.IsInEditMode && 
				!cellInEditMode.Record.IsAddRecord )
			{
				cellInEditMode.EndEditMode( true, !e.IsCancelable );

				// If the edit is still happening, then cancel the current changing event.
				// 
				if ( cellInEditMode.IsInEditMode && e.IsCancelable )
					e.Cancel = true;
			}
		}
		#endregion //OnCollectionViewCurrentChanging

		#region OnDelayedChange

		private void OnDelayedChange()
		{
			this.ProcessQueuedChangeNotifications( true );
		}
		#endregion //OnDelayedChange

		#region OnFieldLayoutPropertyChanged

		/// <summary>
		/// Reacts to field layout changes: posts a VerifySort for child managers after sort or
		/// group-by changes, dirties the special records, and re-hooks records when bound fields
		/// change. SortOperationVersion changes are ignored.
		/// </summary>
		private void OnFieldLayoutPropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			if ( e.PropertyName == "SortOperationVersion" )
				return;

			if ( !IsStillValid )
			{
				// Grouped or child managers may still be in use, so their unhooking is posted at
				// Render priority and rechecked first.
				if ( this.HasGroups || null != this._parentRecord )
				{
					// Delay the unwiring since this record manager may still be used.
					Dispatcher.CurrentDispatcher.BeginInvoke( new Action( delegate
					{
						if ( !this.IsStillValid )
							this.UnwireAllEvents( );
					}
					), DispatcherPriority.Render );
				}
				else
				{
					this.UnwireAllEvents();
					return;
				}
			}

			switch ( e.PropertyName )
			{
				case "GroupByVersion":
				case "SortVersion":
					if ( null != this._dataPresenter && null != this._parentRecord && !_dataPresenter.IsSynchronousControl )
						this._dataPresenter.Dispatcher.BeginInvoke( DispatcherPriority.Render, new VerifySortDelegate( this.VerifySort ) );
					break;
				case "SpecialRecordsVersion":
					if ( null != this.ViewableRecords )
						this.ViewableRecords.DirtySpecialRecords( false );
					break;
				case "HasBoundFields":
					if ( false == this.DataSourceRaisesCellValueChangeEvents )
					{
						foreach ( DataRecord record in this._unsortedRecords.SparseArray.NonNullItems )
							record.VerifyHookedINPC( );
					}
					break;
			}
		}
		#endregion //OnFieldLayoutPropertyChanged	

		#region OnSourceCollectionAddOrRemove

		/// <summary>
		/// Applies add or remove notifications at a start index. A missing index posts a reset.
		/// Adds reuse the current add record during AddNew and insert records at the matching
		/// sorted index.
		/// </summary>
		private void OnSourceCollectionAddOrRemove( NotifyCollectionChangedEventArgs e )
		{
			// exit early if we don't have a source items
			if (this._sourceItems == null)
				return;

			IList translationList = null;
			int startingOriginalIndex = -1;
			bool isAddingToReadOnlyList = false;

			if ( e.NewItems != null )
			{
				translationList = e.NewItems;
				startingOriginalIndex = e.NewStartingIndex;
				// True when the change is not at the end of the list. For an add, the start index
				// lies inside the current records; for a remove, records remain after the removed
				// range. Example: 10 records with an add at 3 gives true, and an add at 10 gives
				// false.
				isAddingToReadOnlyList = this._unsortedRecords != null &&
					this._unsortedRecords.Count > startingOriginalIndex;
			}
			else if ( e.OldItems != null )
			{
				translationList = e.OldItems;
				startingOriginalIndex = e.OldStartingIndex;
				isAddingToReadOnlyList = this._unsortedRecords != null &&
					this._unsortedRecords.Count > startingOriginalIndex + translationList.Count;
			}

			if ( startingOriginalIndex < 0 )
			{
				this.PostDelayedReset( );
				return;
			}

			if ( isAddingToReadOnlyList && null == this._parentRecord && null != this._dataPresenter )
				this._dataPresenter.BumpAlternateIndexOrderVersion( );

			foreach ( object item in translationList )
			{
				DataRecord record = null;
				int newSortedIndex = startingOriginalIndex;

				if ( e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove )
				{
					// Each removal shifts the following records down, so every item of a
					// multi-item removal uses the same index.
					this.RemoveRecordHelper( startingOriginalIndex );
				}
				else
				{
					if (translationList.Count == 1)
					{
						if (this._inAddNew)
						{
							// the new data item belongs to the current add record
							record = this.CurrentAddRecord;

							// If the record is visible on top we need to use the offset cached at the start
							// of AddNew.
							if (this.IsAddRecordOnTop)
								newSortedIndex = this._newRecordOnTopOffset;
						}
						else
						{
							// Outside AddNew, the record goes where its unsorted neighbour sits in
							// sorted order.
							newSortedIndex = this._sortedRecords.ViewableRecords.GetSortedIndexFromUnsortedIndex(startingOriginalIndex);

							IList list = this.List;

							// Equal counts mean the item is already represented, for example by a
							// committed add record, so only that record is updated and no record
							// is inserted.
							if (list != null && this._unsortedRecords.SparseArray.Count == list.Count)
							{
								record = this.CurrentAddRecord;

								if (null != record)
								{
									if (record.IsDataItemEqual(item, this.DataItemComparer))
										record.InitializeDataItem(item, startingOriginalIndex);

									this.BumpUnderlyingDataVersion();

									this._recordBeingCommitted = null;

									this.OnDataChanged( DataChangeType.AddRecord, record, null );

									return;
								}

								// The record may already exist so just refresh its cell values.
								if (startingOriginalIndex >= 0 && startingOriginalIndex < this._unsortedRecords.Count)
								{
									record = this._unsortedRecords[startingOriginalIndex];

									if (null != record && null != record.AssociatedRecordPresenter)
										record.RefreshCellValues(false, true);
								}

								return;
							}
							else
								record = null;
						}
					}

					// if the Unsorted collection hasn't even been loaded and we don't
					// yet have any cached data, just treat this as a full reset
					if (this._unsortedRecords.Count == 0 && false == this._inAddNew && 
						this.GroupByEvaluationModeResolved != GroupByEvaluationMode.UseCollectionView &&
						this.FilterEvaluationModeResolved != FilterEvaluationMode.UseCollectionView &&
						this.SortEvaluationModeResolved != SortEvaluationMode.UseCollectionView )
					{
						// Nothing is loaded yet and nothing is delegated to the collection view,
						// so a full reset builds everything.
						this.OnSourceCollectionReset();

						if ( this._unsortedRecords.Count == 1  && this._unsortedRecords[0] != null )
							this.NotifyCalcAdapterHelper( DataChangeType.AddRecord, this._unsortedRecords[0], null );
						
						return;
					}

					if (record == null)
					{
						bool created;
						record = DataRecord.Create(this._sortedRecords, item, false, startingOriginalIndex, out created);
					}

					// Layouts that do not re-evaluate filters on add show new records as filtered
					// in.
					if (this._fieldLayout != null && !this._fieldLayout.ReevaluateFiltersOnRecordsAddedResolved)
					{
						record._cachedFilterState &= ~Record.FilterState.ComputationNeeded;
						record._cachedFilterState |= Record.FilterState.FilteredIn;
					}

					this.InsertRecord(startingOriginalIndex, newSortedIndex, record, true);

					record.DirtyScrollCount();

					this.BumpUnderlyingDataVersion();

					record.FireInitializeRecord();

					// Consecutive items of a multi-item add go to consecutive indexes.
					startingOriginalIndex++;

					this.OnDataChanged( DataChangeType.AddRecord, record, null );

					// We need to check if the record is fixed and update the scroll position
					// if needed.
					//
					if (this._dataPresenter.ScrollBehaviorOnListChange == ScrollBehaviorOnListChange.PreserveRecordsInView &&
						false == record.IsFixed)
					{
						// Preserving records in view: an insert at or above the top record shifts
						// the scroll position down by the new record's scroll count. Example: top
						// at 40 and one record inserted at 10 give 41.
						System.Windows.Controls.Primitives.IScrollInfo scrollInfo = this._dataPresenter.ScrollInfo;

						if (null != scrollInfo)
						{
							ViewBase current = this._dataPresenter.CurrentViewInternal;
							bool hasScrollBarOrientation = current.HasLogicalOrientation && current.LogicalOrientation == System.Windows.Controls.Orientation.Horizontal;

							if ( ( hasScrollBarOrientation && scrollInfo.ExtentWidth > scrollInfo.ViewportWidth )
								||
								( false == hasScrollBarOrientation && scrollInfo.ExtentHeight > scrollInfo.ViewportHeight ) )
							{
								int scrollCount = record.ScrollCountInternal;
								IViewPanelInfo panelInfo = this._dataPresenter;

								if (scrollCount > 0 &&
									record.OverallScrollPosition <= panelInfo.OverallScrollPosition)
								{
									panelInfo.OverallScrollPosition = panelInfo.OverallScrollPosition + scrollCount;
								}
							}
						}
					}
				}
			}
		}
		#endregion //OnSourceCollectionAddOrRemove

		#region OnSourceCollectionItemMoved

		/// <summary>
		/// Moves a record within the unsorted array, moves it in the sorted view when the
		/// data-source order is shown, and raises a Move on the unsorted collection. Out-of-range
		/// indexes are ignored.
		/// </summary>
		private void OnSourceCollectionItemMoved( NotifyCollectionChangedEventArgs e )
		{
			int newIndex = e.NewStartingIndex;
			int oldIndex = e.OldStartingIndex;

			if (newIndex < 0 || newIndex > this._unsortedRecords.Count - 1)
				return;

			if (oldIndex < 0 || oldIndex > this._unsortedRecords.Count - 1)
				return;

			int oldSortedIndex = _sortedRecords.ViewableRecords.GetSortedIndexFromUnsortedIndex(oldIndex);
			int newSortedIndex = _sortedRecords.ViewableRecords.GetSortedIndexFromUnsortedIndex(newIndex);

			Record record = this._unsortedRecords.SparseArray.GetItem(oldIndex, false);
			this._unsortedRecords.SparseArray.RemoveAt(oldIndex);
			this._unsortedRecords.SparseArray.Insert(newIndex, record);

			// Sorted views keep their own order, so moves only change data-source order.
			bool dirtySort = !this._isSorted;

			// A committed add record or a record inserted at the top keeps its on-screen place.
			if (record is DataRecord)
			{
				// The sort order is being controlled by the user, so as items get moved, they 
				// should not get resorted
				if (record == this._recordBeingCommitted && ((DataRecord)record).IsAddRecord)
					dirtySort = false;
				else
				{
					IList<DataRecord> recordsInsertedAtTop = this.RecordsInsertedAtTop;

					if (recordsInsertedAtTop != null &&
						recordsInsertedAtTop.Contains(record as DataRecord))
						dirtySort = false;
				}
			}

			// We only need to move the record if needed.
			//
			if (dirtySort && newSortedIndex != oldSortedIndex)
				_sortedRecords.ViewableRecords.MoveRecord(record, newSortedIndex, oldSortedIndex);

			this.BumpUnderlyingDataVersion();

			// We need to move the item in the underlying collection too so the indexes
			// of other items are maintained properly.
			//
			this._unsortedRecords.OnCollectionChanged(NotifyCollectionChangedAction.Move, _unsortedRecords[newIndex], newIndex, oldIndex);

			this.OnDataChanged(DataChangeType.ItemMoved, record as DataRecord, null);
		}

		#endregion //OnSourceCollectionItemMoved

		#region OnSourceCollectionChanged

		/// <summary>
		/// Dispatches collection-changed notifications. After the first reset, a Reset from a
		/// collection view that has switched its source, or whose list source changed, sets the
		/// data source again. Sources whose binding list already notifies are ignored, since both
		/// kinds of event arrive for each change.
		/// </summary>
		private void OnSourceCollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
		{
			if ( this._firstResetProcessed )
			{
				// If the collection view source has changed after a reset notification, we should set the data source again.
				if (e.Action == NotifyCollectionChangedAction.Reset && this._collectionView != null)
				{
					if (this._collectionView.SourceCollection != this._underlyingSourceItems)
					{
						this.SetDataSource(this._collectionView, false);
						return;
					}
					else if (this.VerifyListSourceToUse())
					{
						this.SetDataSource(this._collectionView, false);
						return;
					}
				}

				// If the data source supports change notifications, then ignore the collection changed notifications
				// because they and the binding list changed notifications usually come in pairs.
				if ( null != this._bindingList && this._bindingList.SupportsChangeNotification )
					return;
			}

			switch ( e.Action )
			{
				case System.Collections.Specialized.NotifyCollectionChangedAction.Move:

					if ( this.IsResetPending || this.TreatUpdatesAsResets )
					{
						this.OnSourceCollectionReset();
					}
					else
						this.OnSourceCollectionItemMoved( e );
					break;
				case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:

					// A same-sized replace rebinds the records in place and raises
					// InitializeRecord again; any other replace resets.
					if (e.OldItems != null && e.NewItems != null)
					{
						if (this.IsResetPending || this.TreatUpdatesAsResets)
							this.OnSourceCollectionReset();
						else
						{
							int index = e.OldStartingIndex;

							if (index >= 0 &&
								e.NewItems != null &&
								e.OldItems != null &&
								e.NewItems.Count == e.OldItems.Count)
							{
								int count = e.OldItems.Count;
								for (int i = 0; i < count; i++)
								{
									DataRecord record = this._unsortedRecords.SparseArray.GetItem(index + i, false) as DataRecord;

									if (record != null)
									{
										object item = e.NewItems[i];
										record.InitializeDataItem(item, index + i);
										record.FireInitializeRecord(true, true);
									}
								}
							}
							else
								this.OnSourceCollectionReset();
						}
					}
						
					break;
				case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:

					if (this._firstResetProcessed)
						this.OnSourceCollectionReset();
					else
						this.PostDelayedReset();
					break;
				case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
				case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:

					if ( this.IsResetPending || this.TreatUpdatesAsResets )
					{
						this.OnSourceCollectionReset();
						break;
					}
					this.OnSourceCollectionAddOrRemove( e );
					break;
			}			
		}
		#endregion //OnSourceCollectionChanged

		#region OnSortGroupByVersionChanged

		private void OnSortGroupByVersionChanged()
		{
			this._trackSortGroupOperationPending = null;

			this.VerifySort();
		}
		#endregion //OnSortGroupByVersionChanged

		#region PostDelayedReset

		/// <summary>
		/// Resets right away when there are no records or no source, so the layout and add record
		/// become available at once; otherwise posts one reset at DataBind priority, or resets now
		/// for synchronous controls.
		/// </summary>
		private void PostDelayedReset()
		{
			// If we don't have any unsorted records then do a reset immediately. This will
			// allow the DataPresenter to initialize its fieldlayout and will allow the CurrentAddRecord
			// to be properly exposed to the user.
			if (this._unsortedRecords.Count == 0 || this._sourceItems == null )
			{
				this.OnSourceCollectionReset();
			}
			else
			{
				if (!this.IsResetPending)
				{
					if (null != this._dataPresenter)
					{
						if (this._dataPresenter.IsSynchronousControl)
						{
							this.OnSourceCollectionReset();
						}
						else
						{
							this._resetOperationPending = this._dataPresenter.Dispatcher.BeginInvoke(
								DispatcherPriority.DataBind, new GridUtilities.MethodDelegate(this.OnDelayedReset));
						}
					}
					else
						this.OnSourceCollectionReset();
				}
			}
		}
		#endregion //PostDelayedReset	
    
		#region ProcessChangeNotification

		/// <summary>
		/// Routes a notification by its args type: property changes refresh one cell or a whole
		/// record, and collection and list changes go to their handlers.
		/// </summary>
		private void ProcessChangeNotification(object sender, object eventArgs)
		{
			PropertyChangedEventArgs args = eventArgs as PropertyChangedEventArgs;

			if (args != null)
			{
				DataRecord rcd = sender as DataRecord;
				if (rcd != null && rcd.IsDeleted == false)
				{
					if (String.IsNullOrEmpty(args.PropertyName))
					{
						rcd.RefreshCellValues(true, true);
						this.OnDataChanged(DataChangeType.RecordDataChange, rcd, null);
					}
					else
					{
						RecordPresenter presenter = rcd.AssociatedRecordPresenter;
						rcd.RefreshCellValue(args.PropertyName, true, null != presenter && presenter.IsDeactivated);
					}
				}
				return;
			}

			NotifyCollectionChangedEventArgs args2 = eventArgs as NotifyCollectionChangedEventArgs;
			if (args2 != null)
			{
				this.OnSourceCollectionChanged(sender, (NotifyCollectionChangedEventArgs)eventArgs);
				return;
			}

			ListChangedEventArgs args3 = eventArgs as ListChangedEventArgs;
			if (args3 != null)
			{
				this.OnBindingListChanged(sender, (ListChangedEventArgs)eventArgs);
				return;
			}
		}
		#endregion //ProcessChangeNotification		
	
		#region RemoveRecordHelper

		/// <summary>
		/// Removes the record at an unsorted index and cleans up after it: ends editing and records
		/// the sort index if it was active, keeps the scroll position, removes it or its cells from
		/// the selection, marks it deleted, then picks a new active record unless a delete is in
		/// progress or records may be resurrected.
		/// </summary>
		private void RemoveRecordHelper(int index)
		{
			bool shouldMoveActiveRecord = false;

			int dereferencedIndex = -1;
			DataRecord dr = _unsortedRecords.SparseArray.GetItem(index, false) as DataRecord;
			if ((dr != null) && dr.IsActive)
			{
				dereferencedIndex = dr.SortIndex;

				Cell cellInEditMode = _dataPresenter.ActiveCell;
				if ( cellInEditMode != null && cellInEditMode.IsInEditMode )
					cellInEditMode.EndEditMode( false, true );
			}

			bool recordSelected = false;
			bool recordsCellsSelected = false;

			if ( dr != null )
			{
				// Don't compute scroll counts for fixed records.
				if ( _dataPresenter.ScrollBehaviorOnListChange == ScrollBehaviorOnListChange.PreserveRecordsInView
					&& ! dr.IsFixed )
				{
					// Removing a record above the top of the view scrolls up by its scroll count
					// so the visible records stay put.
					int scrollCount = dr.ScrollCountInternal;
					IViewPanelInfo panelInfo = this._dataPresenter;

					if (scrollCount > 0 &&
						dr.OverallScrollPosition <= panelInfo.OverallScrollPosition)
					{
						panelInfo.OverallScrollPosition = panelInfo.OverallScrollPosition - scrollCount;
					}
				}

				if ( dr.IsSelected )
				{
					recordSelected = true;
					// Selection updates are held until the removal is finished, then released at
					// the end.
					this._dataPresenter.SelectedItems.Records.BeginUpdate( );
					this._dataPresenter.SelectedItems.Records.Remove( dr );

					this._dataPresenter.RaiseSelectedItemsChangedAsync( typeof( Record ) );
				}
				else
				{
					SelectedCellCollection cells = this._dataPresenter.SelectedItems.Cells;
					int count = cells.Count;
					bool cellsRemoved = false;
					for ( int i = count - 1; i >= 0; i-- )
					{
						Cell cell = cells[i];
						if ( null != cell && cell.Record == dr )
						{
							if ( !recordsCellsSelected )
							{
								cells.BeginUpdate( );
								recordsCellsSelected = true;
							}

							cells.RemoveAt( i );
							cellsRemoved = true;
						}
					}

					if ( cellsRemoved )
						this._dataPresenter.RaiseSelectedItemsChangedAsync( typeof( Cell ) );
				}
			}

			this.RemoveAt(index, true);
		
			if (dr != null)
			{
				// Get the isActive flag before we call InternalSetIsDeleted because that
				// method may clear the IsActive flag in the record
				bool wasActive = dr.IsActive;

				// Add records are not marked deleted.
				if (!dr.IsAddRecord)
				{
					dr.InternalSetIsDeleted();
					dr.DirtyScrollCount();
				}
				if (wasActive && !dr.IsAddRecord)
				{
					shouldMoveActiveRecord = true;
					this._dataPresenter.ActiveRecord = null;
				}
			}

			this.BumpUnderlyingDataVersion();

			// An editable collection view cannot change an add record's item, so the record is
			// emptied and a new add record is prepared.
			if ( dr != null && dr.IsAddRecord && null != this._editableCollectionView )
			{
				// EditableCollectionView doesn't support data item changes.
				// 
				dr.SetDataItemHelper( null );
				dr.InternalSetDataChanged( false, false );
				PrepareForNewCurrentAddRecord( );
			}

			if ( null != dr )
				dr.OnRemoved( null != this._collectionViewGroupDataRecordMap);
			
			this.OnDataChanged(DataChangeType.RemoveRecord, dr, null);

			if (recordSelected)
				this._dataPresenter.SelectedItems.Records.EndUpdate();

			if (recordsCellsSelected)
				this._dataPresenter.SelectedItems.Cells.EndUpdate();

			if ( shouldMoveActiveRecord && null == this._recordBeingDeleted )
			{
				// records may be resurrected after the reset completes so only reselect
				// when there are no cached records
				if ( null == this._collectionViewGroupDataRecordMap || this._collectionViewGroupDataRecordMap.Count == 0 )
				{
					this.ReselectRecordAtSortedIndex(dereferencedIndex);
				}
			}
		}
		#endregion //RemoveRecordHelper

		#region SortByFieldLayout

		// Groups the records so that records with the same field layout are contiguous and
		// returns the end index (exclusive) of each segment.
		private void SortByFieldLayout(Record[] records, out int[] segments)
		{
			// Groups the records so that records with one layout are contiguous and returns each
			// group's end index (exclusive). Example: layouts [A, B, A, C, B] become [A, A, B, B,
			// C] with segments [2, 4, 5].
			int index = 0;
			List<int> segmentList = new List<int>(4);

			while (index < records.Length)
			{
				FieldLayout fieldLayout = records[index].FieldLayout;
				index++;

				for (int i = index; i < records.Length; i++)
				{
					Record record = records[i];

					if (fieldLayout == record.FieldLayout)
					{
						if (i != index)
						{
							records[i] = records[index];
							records[index] = record;
						}

						index++;
					}
				}

				segmentList.Add(index);
			}

			segments = segmentList.ToArray();
		}
		#endregion //SortByFieldLayout

		#region SortHelper

		/// <summary>
		/// Sorts each layout segment with a merge sort and that layout's comparer. Fixed records
		/// are then moved into place unless grouping, or sorting by data type with several layouts,
		/// handles them.
		/// </summary>
		private void SortHelper(Record[] records, bool hasGroupByFields, out bool hasMultipleFieldLayouts, bool areRecordsInUnsortedOrder)
		{
			int[] segments;
			this.SortByFieldLayout(records, out segments);

			hasMultipleFieldLayouts = segments.Length > 1;

			Record[] buffer = new Record[records.Length];

			for (int i = 0; i < segments.Length; i++)
			{
				int start = i > 0 ? segments[i - 1] : 0;
				int end = segments[i] - 1;
				FieldLayout fieldLayout = records[start].FieldLayout;

				SameFieldRecordsSortComparer comparer = new SameFieldRecordsSortComparer(fieldLayout, 1 + end - start, areRecordsInUnsortedOrder);
				Infragistics.CoreUtilities.SortMergeGeneric<Record>(records, buffer, comparer, start, end);

				// The comparer cached sort values on the records; they are cleared so the next
				// sort reads fresh values.
				foreach (DataRecord record in buffer)
					record._cachedSortCellInfo = null;
			}

			bool skipFixedRecords = hasGroupByFields || hasMultipleFieldLayouts && this._dataPresenter.SortRecordsByDataType;

			if (!skipFixedRecords)
			{
				GridUtilities.MoveFixedRecords(records);

				if (null != this._fieldLayout && this._fieldLayout.FixedRecordSortOrderResolved == FixedRecordSortOrder.Sorted)
				{
					ViewableRecordCollection viewableRecords = this.ViewableRecords;

					if (null != viewableRecords)
						viewableRecords.RefreshSortOrderOfFixedRecords();
				}
			}
		}
		#endregion //SortHelper

		#region SortViaCollectionViewHelper

		/// <summary>
		/// Keeps the synchronizer in step with the layout and evaluation modes, then reports
		/// whether the view handled sorting and grouping. The synchronizer is disposed when the
		/// layout changed or neither mode uses the collection view.
		/// </summary>
		private void SortViaCollectionViewHelper( out bool sortedViaCollectionView, out bool groupedViaCollectionView )
		{
			sortedViaCollectionView = groupedViaCollectionView = false;

			bool wantSortViaCollectionView = SortEvaluationMode.UseCollectionView == this.SortEvaluationModeResolved;
			bool wantGroupByViaCollectionView = GroupByEvaluationMode.UseCollectionView == this.GroupByEvaluationModeResolved;

			if ( null != this._sortedFieldsToCollectionViewSynchronizer &&
				null != this._fieldLayout )
			{
				if ( this._fieldLayout != this._sortedFieldsToCollectionViewSynchronizer._fieldLayout || ( !wantSortViaCollectionView && !wantGroupByViaCollectionView ) )
				{
					this._sortedFieldsToCollectionViewSynchronizer.Dispose();
					this._sortedFieldsToCollectionViewSynchronizer = null;
				}
			}

			if ( wantSortViaCollectionView || wantGroupByViaCollectionView )
			{
				if ( null == this._sortedFieldsToCollectionViewSynchronizer )
				{
					this._sortedFieldsToCollectionViewSynchronizer = SortedFieldsToCollectionViewSynchronizer.CreateHelper( this );
				}

				// Export controls pass false for the optional flag; other presenters pass null.
				this._sortedFieldsToCollectionViewSynchronizer.Synchronize( true, ( this.DataPresenter.IsExportControl ) ? false as bool? : null );

				sortedViaCollectionView = wantSortViaCollectionView
					&& null != this._sortedFieldsToCollectionViewSynchronizer && this._sortedFieldsToCollectionViewSynchronizer.HasNonGroupBySortFields;

				groupedViaCollectionView = wantGroupByViaCollectionView &&
					null != this._sortedFieldsToCollectionViewSynchronizer && this._sortedFieldsToCollectionViewSynchronizer.HasGroupByFields;
			}
		}
		#endregion // SortViaCollectionViewHelper

		#region SyncSortGroupByVersions

		private void SyncSortGroupByVersions()
		{
			if (null != this._sortGroupByVersionTrackers &&
				this._sortGroupByVersionTrackers.Count > 0)
			{
				foreach (SortGroupVersionTracker tracker in this._sortGroupByVersionTrackers.Values)
				{
					if (null != tracker)
					{
						tracker.SyncVersionNumbers(); 
					}
				}
			}
		}
		#endregion //SyncSortGroupByVersions

		#region UpdateSelectedItems

		/// <summary>
		/// Trims selected records or cells after a reset. When the selection is larger than a
		/// threshold, only the discarded records' items are unselected; otherwise the selection is
		/// rebuilt from items still valid. The threshold is the discarded count for records and
		/// five times it for cells. Example: 3 discarded and 20 selected cells give a threshold of
		/// 15, so only the discarded ones are unselected.
		/// </summary>
		private static void UpdateSelectedItems(DataPresenterBase dp, ICollection<DataRecord> discardedRecords)
		{
			if (null == dp)
				return;

			DataPresenterBase.SelectedItemHolder selected = dp.SelectedItems;
			bool hasRecords = selected.HasRecords;

			if (!hasRecords && !selected.HasCells)
				return;

			int discardedCount = null != discardedRecords ? discardedRecords.Count : 0;
			int threshold = hasRecords ? discardedCount : discardedCount * 5;
			int selectedCount = hasRecords ? selected.Records.Count : selected.Cells.Count;

			// if there are fewer discarded records than selected items just unselect the discarded ones
			if (null != discardedRecords && selectedCount > threshold)
			{
				SelectedItemCollectionBase collection;

				if (hasRecords)
					collection = selected.Records;
				else
					collection = selected.Cells;

				collection.BeginUpdate();

				try
				{
					foreach (DataRecord record in discardedRecords)
						UnselectItems(!hasRecords, record, selected);
				}
				finally
				{
					collection.EndUpdate();
				}

				return;
			}

			if (hasRecords)
			{
				List<Record> validRecords = new List<Record>();

				foreach (Record record in selected.Records)
				{
					if (record.IsStillValid)
						validRecords.Add(record);
				}

				if (validRecords.Count == 0)
				{
					dp.SelectedItems.InternalClearSelection(true, true, false, false);
					return;
				}

				dp.SelectedItems.Records.InternalAddRange(validRecords, true);
				return;
			}

			List<Cell> validCells = new List<Cell>();
			DataRecord lastRecord = null;
			bool isLastRecordValid = false;

			foreach (Cell cell in selected.Cells)
			{
				DataRecord record = cell.Record;

				// Cells are often grouped by record, so each record's validity is read once per
				// run.
				if (record != lastRecord)
				{
					lastRecord = record;
					isLastRecordValid = record.IsStillValid;
				}

				if (isLastRecordValid)
					validCells.Add(cell);
			}

			if (validCells.Count == 0)
			{
				dp.SelectedItems.InternalClearSelection(true, true, false, false);
				return;
			}

			dp.SelectedItems.Cells.InternalAddRange(validCells, true);
		}
		#endregion //UpdateSelectedItems

		#region UnselectItems

		/// <summary>
		/// Unselects a record, or its cells when cells is true, and then every allocated child
		/// record recursively.
		/// </summary>
		private static void UnselectItems(bool cells, Record record, DataPresenterBase.SelectedItemHolder selected)
		{
			if (cells)
			{
				DataRecord dataRecord = record as DataRecord;

				if (null != dataRecord)
				{
					FieldCollection fields = dataRecord.FieldLayout.Fields;

					for (int i = 0, count = fields.Count; i < count; i++)
					{
						Cell cell = dataRecord.GetCellIfAllocated(fields[i]);

						if (null != cell && cell.IsSelected)
							selected.Cells.InternalRemove(cell);
					}
				}
			}
			else if (record.IsSelected)
				selected.Records.InternalRemove(record);

			if (record.HasChildrenInternal)
			{
				foreach (Record child in record.ChildRecordsInternal.SparseArray.NonNullItems)
					UnselectItems(cells, child, selected);
			}
		}
		#endregion //UnselectItems

		#region VerifyListSourceToUse

		// Computes whether anything changed.
		private bool VerifyListSourceToUse()
		{
			// If the SourceObject is an IList, then use it as our generic list object, otherwise null it
			IList list = null;

			// If the SourceObject is an IBindingList, remember it
			IBindingList bindingList = null;

			// Chooses the IList to index into, the binding list to listen to, and the wrapper for
			// extended collection views, then hooks change events. Returns false when all of these
			// are unchanged.
			CollectionViewWrapper collectionViewWrapper = null;
			EditableCollectionViewProxy editableCollectionView = GetEditableCollectionViewProxy( this._collectionView, this._editableCollectionView );
			bool collectionViewExtendedUsed = null != editableCollectionView;
			ICollectionViewExtended collectionViewExtended = CollectionViewExtendedProxyBase.CreateProxy( this._collectionView );

			if ( !collectionViewExtendedUsed )
			{
				// If the collection view has any filtering or sorting then don't use the underlying list,
				// because the records need to correspond to collection view's view.
				// 
				if ( ( null != this._collectionView && ( ( this._collectionView.CanFilter && null != this._collectionView.Filter )
					|| ( this._collectionView.CanSort && this._collectionView.SortDescriptions.Count > 0 ) ) )
					|| this._underlyingSourceItems is System.Windows.Data.CompositeCollection )
				{
					list = null;

					if (this._underlyingSourceItems is System.Windows.Data.CompositeCollection)
						collectionViewExtendedUsed = true;
				}
				else
				{
					// Use the underlying source items as we'll want to listen
					// to its notifications directly.
					//
					list = this._underlyingSourceItems as IList;
					// Otherwise the underlying list is used directly, so its own notifications are
					// heard.
					bindingList = this._underlyingSourceItems as IBindingList;

					if ( null == list )
						list = _collectionView as IList;
				}
			}

			if ( collectionViewExtendedUsed )
			{
				// An equivalent wrapper with the same proxy is kept so records stay bound to it.
				if ( null != _collectionViewWrapper && _collectionViewWrapper.View.IsEquivalent( collectionViewExtended )
					&& this._collectionViewWrapper.EditableCollectionViewProxy == editableCollectionView )
					collectionViewWrapper = _collectionViewWrapper;
				else
					collectionViewWrapper = new CollectionViewWrapper( collectionViewExtended, editableCollectionView );

				list = collectionViewWrapper;
			}

			// The wrapper is hooked when present, otherwise the source itself if it notifies.
			INotifyCollectionChanged notifyCollectionChangedHookObject = collectionViewWrapper ?? this._sourceItems as INotifyCollectionChanged;

			// if everything is the same, we're done
			if (list == this._list && 
				bindingList == this._bindingList && 
				editableCollectionView == this._editableCollectionView &&
				collectionViewWrapper == this._collectionViewWrapper &&
				notifyCollectionChangedHookObject == this._notifyCollectionChangedHooked )
			{
				// If the data source doesn't allow add new then clear the Add Record
				if (!this.DataSourceAllowsAddNew)
				{
					this.ClearAddRecordOnDataSourceChange();
				}

				// With nothing changed, only the add record is re-checked.
				return false;
			}

			// cache off the new list                                  
			this._typeWithPublicCtor = null;
			this._list = list;
			this._editableCollectionView = editableCollectionView;
			this._collectionViewWrapper = collectionViewWrapper;
			this._dataSourceRaisesCellValueChangeEvents = false;

			// set our cached IBindingList interface
			if (bindingList != this._bindingList)
			{
				if (this._bindingList != null)
					BindingListChangedEventManager.RemoveListener(this._bindingList, this);

				this._bindingList = bindingList;

				if (this._bindingList != null)
				{
					// Sources that raise item-changed events let records skip per-item
					// INotifyPropertyChanged hooks.
					IRaiseItemChangedEvents itermChangedEvents = this._underlyingSourceItems as IRaiseItemChangedEvents;

					if ( null == collectionViewExtended )
						this._dataSourceRaisesCellValueChangeEvents = null == itermChangedEvents || itermChangedEvents.RaisesItemChangedEvents;

					BindingListChangedEventManager.AddListener(this._bindingList, this);
				}
			}

			// unwire the event handler on the old one to avoid getting double notifications
			if (this._notifyCollectionChangedHooked != notifyCollectionChangedHookObject)
			{
				if (null != this._notifyCollectionChangedHooked)
				{
					CollectionChangedEventManager.RemoveListener(this._notifyCollectionChangedHooked, this);
				}

				// hook up the event handler
				if (null != notifyCollectionChangedHookObject)
				{
					CollectionChangedEventManager.AddListener(notifyCollectionChangedHookObject, this);
				}

				this._notifyCollectionChangedHooked = notifyCollectionChangedHookObject;
			}

			this._typedList = null;
			this._typeIsKnownType = false;

			Type itemType = null;

			if (null == this._underlyingSourceItems)
				this._canGetPropertiesFromDataSourceWithoutItems = false;
			else
			{
				// Reads a typed list or an item type so fields can be built even without items.
				this._typedList = Infragistics.Windows.Internal.PropertyDescriptorProvider.GetTypedListFromContainingList(this._underlyingSourceItems, ref itemType);
				this._canGetPropertiesFromDataSourceWithoutItems = null != this._typedList || null != itemType;

				if (null != itemType && !itemType.IsAbstract)
				{
					this._typeIsKnownType = Infragistics.CoreUtilities.IsKnownType(itemType);

					// Primitives, string, and types with a public parameterless constructor can be
					// created by AddNew.
					if (itemType.IsPrimitive ||
						itemType == typeof(string) ||
						null != itemType.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.CreateInstance, null, Type.EmptyTypes, null))
						this._typeWithPublicCtor = itemType;
				}
			}

			// Root managers register the typed list's structure with the presenter's layouts;
			// child managers do not.
			if ( null == this._parentRecord && null != this._dataPresenter )
				this._typedListDefaultProvider = this._dataPresenter.FieldLayouts.InitializeFieldLayoutStructureFromTypedList( this._typedList );
			else
				this._typedListDefaultProvider = null;

			// If the data source doesn't allow add new then clear the Add Record
			if (!this.DataSourceAllowsAddNew)
			{
				this.ClearAddRecordOnDataSourceChange();
			}

			return true;
		}
		#endregion //VerifyListSourceToUse

		#region VerifyRootDataSource

		/// <summary>
		/// Root managers with no source ask the presenter to assign one; child managers return at
		/// once.
		/// </summary>
		private void VerifyRootDataSource()
		{
			// if we aren't a root then just return
			if (null != this._parentRecord || null == this._dataPresenter)
				return;

			// if we don't have a source object set then ask the presenter to verify it
			if ( null == this.DataSource )
				this._dataPresenter.VerifyRecordManagerDataSource();
		}
		#endregion //VerifyRootDataSource

		#endregion //Private Methods

		#endregion //Methods

		#region System.Windows.IWeakEventListener Members

		/// <summary>
		/// Dispatches weak events by manager type. Version changes of cross-field filters re-filter
		/// the records, and other property changes are treated as field layout changes. Returns
		/// false for args of an unexpected type.
		/// </summary>
		bool System.Windows.IWeakEventListener.ReceiveWeakEvent( Type managerType, object sender, EventArgs e )
		{
			if ( managerType == typeof( System.ComponentModel.CurrentChangedEventManager ) )
			{
				this.OnCollectionViewCurrentChanged( sender, e );
				return true;
			}

			if ( managerType == typeof( System.ComponentModel.CurrentChangingEventManager ) )
			{
				if ( e is CurrentChangingEventArgs )
				{
					this.OnCollectionViewCurrentChanging( sender, (CurrentChangingEventArgs)e );
					return true;
				}

				return false;
			}

			if ( managerType == typeof( System.Collections.Specialized.CollectionChangedEventManager ) )
			{
				if ( e is NotifyCollectionChangedEventArgs )
				{
					bool resetNotification = ((NotifyCollectionChangedEventArgs)e).Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset;

					this.OnChangeNotification( sender, e, resetNotification, false );
					return true;
				}

				return false;
			}

			if ( managerType == typeof( Helpers.BindingListChangedEventManager ) )
			{
				if ( e is ListChangedEventArgs )
				{
					this.OnChangeNotification( sender, e, ((ListChangedEventArgs)e).ListChangedType == ListChangedType.Reset, false );

					return true;
				}

				return false;
			}

			if ( managerType == typeof( PropertyChangedEventManager ) )
			{
				if ( e is PropertyChangedEventArgs )
				{
					CrossFieldRecordFilterBase filter = sender as CrossFieldRecordFilterBase;

					if ( filter != null )
					{
						if ( ( (PropertyChangedEventArgs)e ).PropertyName == "Version" )
							this.RecordFiltersResolved.BumpVersion( );

						return true;
					}

					this.OnFieldLayoutPropertyChanged( sender, e as PropertyChangedEventArgs );

					return true;
				}
			}

			return false;
		}

		#endregion

		#region RecordsSortComparer

		/// <summary>
		/// Orders records for a full sort: fixed-to-top records first and fixed-to-bottom last,
		/// null records placed by the first sort direction, and different layouts ordered by layout
		/// Index. With originalUnsortedOrder true only DataItemIndex is compared.
		/// </summary>
		internal class RecordsSortComparer : IComparer, IComparer<Record>
		{
			private bool _originalUnsortedOrder;
			private Dictionary<Field, IGroupByEvaluator> _groupByEvaluators;
			private Dictionary<Field, CellTextConverterInfo> _cellTextConverters = new Dictionary<Field, CellTextConverterInfo>();
			private Dictionary<FieldLayout, SameFieldRecordsSortComparer> _sameFieldRecordComparers = new Dictionary<FieldLayout, SameFieldRecordsSortComparer>();

			internal RecordsSortComparer(bool originalUnsortedOrder)
			{
				this._originalUnsortedOrder = originalUnsortedOrder;
			}

			/// <summary>
			/// Caches each field's group-by evaluator for the comparer's lifetime.
			/// </summary>
			private IGroupByEvaluator GetGroupByEvaluator(Field field)
			{
				IGroupByEvaluator evaluator = null;

				if (null == this._groupByEvaluators)
					this._groupByEvaluators = new Dictionary<Field, IGroupByEvaluator>();
				else
				{
					this._groupByEvaluators.TryGetValue(field, out evaluator);

					if (null != evaluator)
						return evaluator;
				}

				evaluator = field.GroupByEvaluatorResolved;

				if (null != evaluator)
					this._groupByEvaluators.Add(field, evaluator);

				return evaluator;
			}

			internal static int DefaultCompare(object x, object y, Field field)
			{
				return DefaultCompare(x, y, true, field);
			}

			internal static int DefaultCompare(object x, object y, bool duringSort, Field field)
			{
				return DefaultCompare(x, y, duringSort, null != field && FieldSortComparisonType.CaseInsensitive == field.SortComparisonTypeResolved);
			}

			internal static int DefaultCompare(object x, object y, bool duringSort, bool caseInSensitive)
			{
				return SameFieldRecordsSortComparer.DefaultCompare(x, y, duringSort, caseInSensitive);
			}

			int IComparer.Compare(object x, object y)
			{
				DataRecord recordX = x as DataRecord;
				DataRecord recordY = y as DataRecord;

				// Distinct records never compare equal: ties fall back to DataItemIndex and give
				// -1 or 1.
				if (recordX == recordY)
					return 0;

				FixedRecordLocation locationX = null != recordX ? recordX.FixedLocation : FixedRecordLocation.Scrollable;
				FixedRecordLocation locationY = null != recordY ? recordY.FixedLocation : FixedRecordLocation.Scrollable;

				// fixed records go before/after the scrollable ones
				if (locationX != FixedRecordLocation.Scrollable || locationY != FixedRecordLocation.Scrollable)
				{
					// Mixed fixed locations decide the order before any values are compared.
					if (locationX != locationY)
					{
						if (locationX == FixedRecordLocation.FixedToTop)
							return -1;

						if (locationX == FixedRecordLocation.FixedToBottom)
							return 1;

						if (locationY == FixedRecordLocation.FixedToTop)
							return 1;

						return -1;
					}
				}

				if (null == recordX || null == recordY)
				{
					if (null != recordX)
					{
						FieldLayout flX = recordX.FieldLayout;

						if (flX.HasSortedFields && flX.SortedFields[0].Direction == ListSortDirection.Descending)
							return 1;

						return -1;
					}

					if (null != recordY)
					{
						FieldLayout flY = recordY.FieldLayout;

						if (flY.HasSortedFields && flY.SortedFields[0].Direction == ListSortDirection.Descending)
							return -1;

						return 1;
					}
				}

				int result = 0;

				if (!this._originalUnsortedOrder)
				{
					FieldLayout fieldLayoutX = recordX.FieldLayout;
					FieldLayout fieldLayoutY = recordY.FieldLayout;

					if (fieldLayoutX != fieldLayoutY)
						return fieldLayoutX.Index >= fieldLayoutY.Index ? 1 : -1;

					SameFieldRecordsSortComparer comparer;

					if (!this._sameFieldRecordComparers.TryGetValue(fieldLayoutX, out comparer))
					{
						// One comparer per layout is created lazily and reused across comparisons.
						comparer = new SameFieldRecordsSortComparer(fieldLayoutX, 0, true);
						this._sameFieldRecordComparers[fieldLayoutX] = comparer;
					}

					if (null != comparer)
						result = comparer.Compare(recordX, recordY);
				}

				if (result == 0)
					result = recordX.DataItemIndex < recordY.DataItemIndex ? -1 : 1;

				return result;
			}

			public int Compare(Record x, Record y)
			{
				return ((IComparer)this).Compare(x, y);
			}
		}

		#endregion //RecordsSortComparer

		#region SameFieldRecordsSortComparer

		/// <summary>
		/// Compares records of one layout by its sort descriptions. Group-by fields compare by
		/// their group evaluator first, and ties return 0 unless the records were not in
		/// data-source order, in which case DataItemIndex decides.
		/// </summary>
		internal class SameFieldRecordsSortComparer : IComparer, IComparer<Record>
		{
			private int _recordsBeingSortedCount;
			private FieldLayout _fieldLayout;
			private FieldSortInfo[] _sortedFields;
			private bool _areRecordsInUnsortedOrder;
			private static Dictionary<Type, int> g_typeOrderTable;

			internal SameFieldRecordsSortComparer(FieldLayout fieldLayout, int recordsBeingSortedCount, bool areRecordsInUnsortedOrder)
			{
				this._fieldLayout = fieldLayout;
				this._recordsBeingSortedCount = recordsBeingSortedCount;
				this._areRecordsInUnsortedOrder = areRecordsInUnsortedOrder;

				// Builds one FieldSortInfo per valid sort description. A group-by field whose
				// evaluator groups by something other than value or text gets an extra value sort
				// appended, unless the field is already sorted. A later plain sort of a field
				// already grouped by value is dropped.
				FieldSortDescriptionCollection sortedFields = fieldLayout.SortedFields;
				List<FieldSortInfo> infos = new List<FieldSortInfo>();
				List<Field> groupByFieldsSortedByValue = new List<Field>();
				int skipped = 0;

				for (int i = 0; i < sortedFields.Count; i++)
				{
					FieldSortDescription sortDescription = sortedFields[i];
					Field field = null != sortDescription ? sortDescription.Field : null;

					if (null == field || null == sortDescription.Field || !sortDescription.Field.IsValid)
					{
						skipped++;
						continue;
					}

					FieldSortInfo info = new FieldSortInfo(sortDescription, sortDescription.IsGroupBy, this, fieldLayout);
					// Inserts at the position after skipped entries so infos keeps the sort
					// description order.
					infos.Insert(i - skipped, info);

					if (sortDescription.IsGroupBy)
					{
						// when the groups are not evaluated by value/text the records also
						// need to be sorted by the field value
						bool needsValueSort;

						if (null != info._comparer)
							needsValueSort = info._groupByEvaluatorSortComparer != info._comparer;
						else
							needsValueSort = !(info._groupByEvaluator is GroupByEvaluatorFactory.CellTextEvaluator) &&
								!(info._groupByEvaluator is GroupByEvaluatorFactory.ValueEvaluator);

						if (needsValueSort)
						{
							if (!sortedFields.Contains(sortDescription.Field, false))
								infos.Add(new FieldSortInfo(sortDescription, false, this, fieldLayout));
						}
						else
							groupByFieldsSortedByValue.Add(sortDescription.Field);
					}
					else if (groupByFieldsSortedByValue.Contains(sortDescription.Field))
					{
						// A null placeholder keeps later indexes aligned; placeholders are removed
						// below.
						infos[i - skipped] = null;
						skipped++;
					}
				}

				this._sortedFields = infos.ToArray();

				if (skipped > 0)
					this._sortedFields = GridUtilities.RemoveAll<FieldSortInfo>(this._sortedFields, null);

				// Each info learns its position so CellInfoMulti can find the matching cached
				// cell.
				for (int i = 0; i < this._sortedFields.Length; i++)
					this._sortedFields[i].InitializeIndex(i);
			}

			/// <summary>
			/// Ranks common value types in a fixed order so mixed types compare consistently; -2
			/// means one of the types is not ranked. Example: int ranks 7 and double 13, so an int
			/// sorts before a double.
			/// </summary>
			private static int CompareTypeHelper(Type x, Type y)
			{
				Dictionary<Type, int> table = g_typeOrderTable;

				if (null == table)
				{
					Type[] types = new Type[]
					{
						typeof(string), typeof(char), typeof(bool), typeof(sbyte), typeof(byte),
						typeof(short), typeof(ushort), typeof(int), typeof(uint), typeof(long),
						typeof(ulong), typeof(decimal), typeof(float), typeof(double), typeof(DayOfWeek),
						typeof(DateTime), typeof(System.Drawing.Color), typeof(System.Windows.Media.Color)
					};

					table = new Dictionary<Type, int>(types.Length);

					for (int i = 0; i < types.Length; i++)
						table.Add(types[i], i);

					g_typeOrderTable = table;
				}

				int xOrder, yOrder;

				if (table.TryGetValue(x, out xOrder) && table.TryGetValue(y, out yOrder))
				{
					if (xOrder < yOrder)
						return -1;

					if (xOrder > yOrder)
						return 1;

					return 0;
				}

				// the types are not comparable by their order
				return -2;
			}

			/// <summary>
			/// One field gets a plain CellInfo; several fields share a CellInfoMulti per record.
			/// </summary>
			private CellInfo CreateCellInfo(DataRecord record)
			{
				if (this._sortedFields.Length == 1)
					return new CellInfo(record, this._sortedFields[0]);

				return new CellInfoMulti(record, this._sortedFields);
			}

			private static int CompareStringHelper(string xxStr, string yyStr, bool caseInSensitive)
			{
				return string.Compare(xxStr, yyStr, caseInSensitive, System.Globalization.CultureInfo.CurrentCulture);
			}

			/// <summary>
			/// Compares two values: strings by culture, null and DBNull lowest, mixed ranked types
			/// by rank, then IComparable, DayOfWeek, and System.Drawing.Color by ARGB. Outside
			/// sorting, uncomparable values return 0 when equal and -2 otherwise; during sorting
			/// they compare by their ToString text.
			/// </summary>
			internal static int DefaultCompare(object x, object y, bool duringSort, bool caseInSensitive)
			{
				string xStr = x as string;
				string yStr = y as string;

				if (null != xStr && null != yStr)
					return CompareStringHelper(xStr, yStr, caseInSensitive);

				if (null == x || DBNull.Value == x)
				{
					if (null == y || DBNull.Value == y)
						return 0;

					return -1;
				}

				if (null == y || DBNull.Value == y)
					return 1;

				Type xType = x.GetType();
				Type yType = y.GetType();

				if (xType != yType)
				{
					int typeResult = CompareTypeHelper(xType, yType);

					if (-2 != typeResult)
						return typeResult;
				}

				IComparable comparable = x as IComparable;

				if (null != comparable)
					return comparable.CompareTo(y);

				if (xType == yType)
				{
					int result = 0;

					if (xType == typeof(DayOfWeek))
					{
						if ((int)(DayOfWeek)x < (int)(DayOfWeek)y)
							result = -1;
						else if ((int)(DayOfWeek)x > (int)(DayOfWeek)y)
							result = 1;

						return result;
					}

					if (xType == typeof(System.Drawing.Color))
					{
						int xArgb = ((System.Drawing.Color)x).ToArgb();
						int yArgb = ((System.Drawing.Color)y).ToArgb();

						if (xArgb < yArgb)
							result = -1;
						else if (xArgb > yArgb)
							result = 1;

						return result;
					}
				}

				if (!duringSort)
					return x.Equals(y) ? 0 : -2;

				return CompareStringHelper(x.ToString(), y.ToString(), caseInSensitive);
			}

			int IComparer.Compare(object x, object y)
			{
				return this.CompareHelper(x as DataRecord, y as DataRecord);
			}

			private int CompareHelper(DataRecord recordX, DataRecord recordY)
			{
				if (recordX == recordY)
					return 0;

				FieldSortInfo[] sortedFields = this._sortedFields;

				// A null record goes first in ascending order and last in descending order,
				// according to the first sort field's direction.
				if (null == recordX || null == recordY)
				{
					int nullResult = null != recordX ? 1 : -1;

					if (sortedFields.Length != 0)
						return nullResult * sortedFields[0]._direction;
				}

				int result = 0;
				CellInfo cellInfoX = null;
				CellInfo cellInfoY = null;

				for (int i = 0; i < sortedFields.Length; i++)
				{
					FieldSortInfo info = sortedFields[i];
					Field field = info._field;
					IComparer groupByComparer = null;

					// In the grouping pass, the group evaluator's comparer decides the order
					// unless the field has its own comparer and groups by value or text.
					if (info._firstGroupByPass && info._isGroupBy)
					{
						groupByComparer = info._groupByEvaluatorSortComparer;

						if (null != info._comparer)
						{
							if (info._groupByEvaluator is GroupByEvaluatorFactory.CellTextEvaluator ||
								info._groupByEvaluator is GroupByEvaluatorFactory.ValueEvaluator)
								groupByComparer = null;
						}
					}

					cellInfoX = info.GetCachedCellInfoX(recordX);
					cellInfoY = info.GetCachedCellInfoY(recordY);

					if (null != groupByComparer)
					{
						IComparer<CellInfo> cellInfoComparer = groupByComparer as IComparer<CellInfo>;

						if (null != cellInfoComparer)
							result = cellInfoComparer.Compare(cellInfoX, cellInfoY);
						else
							result = groupByComparer.Compare(recordX.Cells[field], recordY.Cells[field]);
					}
					else
					{
						IComparer comparer = info._comparer;

						if (null != comparer)
							result = comparer.Compare(cellInfoX._value, cellInfoY._value);
						else
						{
							object valueX = cellInfoX.GetCompareValue();
							object valueY = cellInfoY.GetCompareValue();
							result = DefaultCompare(valueX, valueY, true, FieldSortComparisonType.CaseInsensitive == info._comparisonType);
						}
					}

					// Direction is 1 or -1. Example: result 1 with a descending field returns -1.
					if (result != 0)
						return result * info._direction;
				}

				// keep the original order of equal records
				if (result == 0 && !this._areRecordsInUnsortedOrder)
				{
					int indexX = null != cellInfoX ? cellInfoX.DataItemIndex : recordX.DataItemIndex;
					int indexY = null != cellInfoY ? cellInfoY.DataItemIndex : recordY.DataItemIndex;
					result = indexX < indexY ? -1 : 1;
				}

				return result;
			}

			public int Compare(Record x, Record y)
			{
				return this.CompareHelper(x as DataRecord, y as DataRecord);
			}

			#region CellInfo

			/// <summary>
			/// Per-record sort value for one field, converted to the field's edit-as type when that
			/// differs from the data type, with its display text and compare value computed on
			/// demand.
			/// </summary>
			internal class CellInfo
			{
				internal DataRecord _record;
				internal object _value;
				private object _cachedCompareValue;
				internal readonly FieldSortInfo _fieldSortInfo;
				private string _text;
				private int _dataItemIndex = -1;

				internal CellInfo(DataRecord record, FieldSortInfo info)
				{
					this._record = record;
					this._fieldSortInfo = info;

					object value = record.GetCellValue(info._field, true);

					if (info._editAsTypeUnderlying != info._dataTypeUnderlying && null != value && !(value is DBNull))
						this._value = Infragistics.CoreUtilities.ConvertDataValue(value, info._editAsTypeUnderlying, info._converterCultureResolved, null);
					else
						this._value = value;
				}

				internal int DataItemIndex
				{
					get
					{
						// The stored index is reused only when it is greater than zero; otherwise
						// the record is read again.
						if (this._dataItemIndex > 0)
							return this._dataItemIndex;

						return this._dataItemIndex = this._record.DataItemIndex;
					}
				}

				internal string GetCellText()
				{
					if (null == this._text)
						this._text = this._fieldSortInfo._cellTextConverter.ConvertCellValue(this._value);

					return this._text;
				}

				internal virtual CellInfo GetCellInfo(FieldSortInfo fieldInfo)
				{
					return this;
				}

				internal object GetCompareValue()
				{
					if (null != this._cachedCompareValue)
						return this._cachedCompareValue;

					// Fields that sort by text compare their converted text instead of the raw
					// value.
					if (!this._fieldSortInfo._cellTextConverter_SortByText)
						this._cachedCompareValue = this._value;
					else
						this._cachedCompareValue = this.GetCellText();

					return this._cachedCompareValue;
				}
			}

			/// <summary>
			/// Holds the first field's value in the base class and one CellInfo per remaining sort
			/// field, indexed by FieldSortInfo._index.
			/// </summary>
			private class CellInfoMulti : CellInfo
			{
				private CellInfo[] _otherCellInfos;

				internal CellInfoMulti(DataRecord record, FieldSortInfo[] fieldSortInfos)
					: base(record, fieldSortInfos[0])
				{
					int count = fieldSortInfos.Length - 1;
					this._otherCellInfos = new CellInfo[count];

					for (int i = 0; i < count; i++)
						this._otherCellInfos[i] = new CellInfo(record, fieldSortInfos[i + 1]);
				}

				internal override CellInfo GetCellInfo(FieldSortInfo fieldInfo)
				{
					if (fieldInfo._index == 0)
						return this;

					return this._otherCellInfos[fieldInfo._index - 1];
				}
			}

			#endregion //CellInfo

			#region FieldSortInfo

			/// <summary>
			/// Per-field sort settings resolved once from the field: comparer, group evaluator,
			/// direction (1 or -1), comparison type, types and culture for conversion, and the text
			/// converter.
			/// </summary>
			internal class FieldSortInfo
			{
				internal FieldSortDescription _fieldSortDescription;
				internal Field _field;
				internal IComparer _comparer;
				internal IGroupByEvaluator _groupByEvaluator;
				internal IComparer _groupByEvaluatorSortComparer;
				internal int _direction;
				internal FieldSortComparisonType _comparisonType;
				internal bool _isGroupBy;
				/// <summary>
				/// Cell info cache used only when there is no owner comparer.
				/// </summary>
				internal Dictionary<Record, CellInfo> _cellInfo;
				internal Type _dataTypeUnderlying;
				internal Type _editAsTypeUnderlying;
				internal System.Globalization.CultureInfo _converterCultureResolved;
				internal CellTextConverterInfo _cellTextConverter;
				internal bool _cellTextConverter_SortByText;
				/// <summary>
				/// True for the pass that orders group-by fields by their group evaluator.
				/// </summary>
				internal bool _firstGroupByPass;
				/// <summary>
				/// Last CellInfo per comparison side, so repeated comparisons with the same record
				/// skip the lookup.
				/// </summary>
				private CellInfo _lastInfoX;
				private CellInfo _lastInfoY;
				internal int _index;
				private readonly SameFieldRecordsSortComparer _owner;

				/// <summary>
				/// Without an owner comparer, cell infos are cached in this object's own
				/// dictionary.
				/// </summary>
				internal FieldSortInfo(Field field)
				{
					FieldSortDescription sortDescription = new FieldSortDescription();
					sortDescription.Field = field;
					this.Initialize(sortDescription, false, null, field.Owner);
				}

				internal FieldSortInfo(FieldSortDescription fieldSortDescription, bool firstGroupByPass, SameFieldRecordsSortComparer comparerInfo, FieldLayout fieldLayout)
				{
					this._owner = comparerInfo;
					this.Initialize(fieldSortDescription, firstGroupByPass, comparerInfo, fieldLayout);
				}

				private void Initialize(FieldSortDescription fieldSortDescription, bool firstGroupByPass, SameFieldRecordsSortComparer comparerInfo, FieldLayout fieldLayout)
				{
					Field field = fieldSortDescription.Field;

					// A sort description whose field cannot be resolved throws with the field name
					// and layout description.
					if (null == field)
						throw new ArgumentException(DataPresenterBase.GetString("LE_NotSupportedException_8", fieldSortDescription.FieldName, fieldLayout.Description), "FieldName");

					this._firstGroupByPass = firstGroupByPass;
					this._fieldSortDescription = fieldSortDescription;
					this._field = field;
					this._comparer = field.SortComparerResolved;
					this._groupByEvaluator = field.GroupByEvaluatorResolved;
					this._groupByEvaluatorSortComparer = null != this._groupByEvaluator ? this._groupByEvaluator.SortComparer : null;
					this._direction = ListSortDirection.Descending == fieldSortDescription.Direction ? -1 : 1;
					this._comparisonType = field.SortComparisonTypeResolved;
					this._isGroupBy = field.IsGroupBy;
					this._dataTypeUnderlying = field.DataTypeUnderlying;
					this._editAsTypeUnderlying = Infragistics.CoreUtilities.GetUnderlyingType(field.EditAsTypeResolved);
					this._converterCultureResolved = field.ConverterCultureResolved;

					// without an owner the cell infos are cached here instead of on the records
					if (null == this._owner)
					{
						// Capacity is the number of records being sorted, or 10 when unknown, but
						// at least 2.
						int capacity = Math.Max(2, null != comparerInfo && comparerInfo._recordsBeingSortedCount > 0 ? comparerInfo._recordsBeingSortedCount : 10);
						this._cellInfo = new Dictionary<Record, CellInfo>(capacity, new ReferenceEqualityComparer<Record>());
					}

					this._cellTextConverter = CellTextConverterInfo.GetCachedConverter(field);
					this._cellTextConverter_SortByText = this._cellTextConverter.SortByText;
				}

				internal void InitializeIndex(int index)
				{
					this._index = index;
				}

				internal CellInfo GetCellInfo(DataRecord record)
				{
					if (null == this._owner)
					{
						CellInfo info;

						if (!this._cellInfo.TryGetValue(record, out info))
							this._cellInfo[record] = info = new CellInfo(record, this);

						return info;
					}

					// With an owner comparer, the record carries one cached CellInfo for all
					// fields; it is rebuilt when it belongs to another comparer.
					if (null == record._cachedSortCellInfo || record._cachedSortCellInfo._fieldSortInfo._owner != this._owner)
						record._cachedSortCellInfo = this._owner.CreateCellInfo(record);

					return record._cachedSortCellInfo.GetCellInfo(this);
				}

				internal CellInfo GetCachedCellInfoX(DataRecord record)
				{
					CellInfo info = this._lastInfoX;

					if (null != info && info._record == record)
						return info;

					info = this.GetCellInfo(record);
					this._lastInfoX = info;
					return info;
				}

				internal CellInfo GetCachedCellInfoY(DataRecord record)
				{
					CellInfo info = this._lastInfoY;

					if (null != info && info._record == record)
						return info;

					info = this.GetCellInfo(record);
					this._lastInfoY = info;
					return info;
				}

				/// <summary>
				/// Same conversion as CellInfo, without caching.
				/// </summary>
				internal object GetCellValueAsEditAsType(DataRecord record)
				{
					object value = record.GetCellValue(this._field, true);

					if (this._editAsTypeUnderlying != this._dataTypeUnderlying && null != value && !(value is DBNull))
						value = Infragistics.CoreUtilities.ConvertDataValue(value, this._editAsTypeUnderlying, this._converterCultureResolved, null);

					return value;
				}
			}

			#endregion //FieldSortInfo

			#region ReferenceEqualityComparer

			/// <summary>
			/// Equality by identity, so records overriding Equals still get separate cache entries.
			/// </summary>
			private class ReferenceEqualityComparer<T> : IEqualityComparer<T>
			{
				public bool Equals(T x, T y)
				{
					return (object)x == (object)y;
				}

				public int GetHashCode(T obj)
				{
					return obj.GetHashCode();
				}
			}

			#endregion //ReferenceEqualityComparer
		}

		#endregion //SameFieldRecordsSortComparer

		#region DataRecordHolder

		/// <summary>
		/// Hashtable key for reusing records during a reset; equality and hash go through the data
		/// item comparer, and lookup-only holders have no record.
		/// </summary>
		private class DataRecordHolder
		{
			private IEqualityComparer<object> comparer;
			internal object comparisionListObject;
			internal DataRecord record;

			internal DataRecordHolder(DataRecord record, object comparisionListObject, IEqualityComparer<object> comparer)
				: this(comparisionListObject, comparer)
			{
				this.record = record;
			}

			internal DataRecordHolder(object comparisionListObject, IEqualityComparer<object> comparer)
			{
				this.comparisionListObject = comparisionListObject;
				this.comparer = comparer;
			}

			public override int GetHashCode()
			{
				return this.comparer.GetHashCode(this.comparisionListObject);
			}

			public override bool Equals(object o)
			{
				DataRecordHolder other = o as DataRecordHolder;
				return null != other && this.comparer.Equals(other.comparisionListObject, this.comparisionListObject);
			}
		}

		#endregion //DataRecordHolder

		#region ChangeNotification

		/// <summary>
		/// A change notification queued from a non-UI thread, holding the sender and the event
		/// args.
		/// </summary>
		private sealed class ChangeNotification
		{
			internal object Sender;
			internal object EventArgs;

			internal ChangeNotification(object sender, object eventArgs)
			{
				this.Sender = sender;
				this.EventArgs = eventArgs;
			}

			/// <summary>
			/// Treats two PropertyChanged notifications as duplicates when sender and property name
			/// match, and two ItemChanged list notifications when index and property name match,
			/// whatever their sender. Other notifications never match. GetHashCode uses the same
			/// fields so duplicates meet in the hash set.
			/// </summary>
			internal sealed class EqualityComparer : IEqualityComparer
			{
				#region IEqualityComparer Members

				// Handle events that don't have Sender or don't have PropertyChangedEventArgs.
				// 
				private static string GetPropertyName( PropertyDescriptor pd )
				{
					if ( null == pd )
						return null;

					return pd.Name;
				}

				private static int GetHashCodeHelper( object s )
				{
					return null != s ? s.GetHashCode( ) : 0;
				}

				bool IEqualityComparer.Equals( object x, object y )
				{
					ChangeNotification xcn = x as ChangeNotification;
					ChangeNotification ycn = y as ChangeNotification;

					if ( null != xcn && null != ycn )
					{
						PropertyChangedEventArgs xpea = xcn.EventArgs as PropertyChangedEventArgs;
						if ( null != xpea )
						{
							PropertyChangedEventArgs ypea = ycn.EventArgs as PropertyChangedEventArgs;

							if ( null != xpea && null != ypea
								&& xcn.Sender == ycn.Sender
								&& xpea.PropertyName == ypea.PropertyName )
								return true;
						}
						else
						{
							ListChangedEventArgs xlcea = xcn.EventArgs as ListChangedEventArgs;
							if ( null != xlcea )
							{
								ListChangedEventArgs ylcea = ycn.EventArgs as ListChangedEventArgs;
								if ( null != xlcea && null != ylcea &&
									xlcea.NewIndex == ylcea.NewIndex && GetPropertyName( xlcea.PropertyDescriptor ) == GetPropertyName( ylcea.PropertyDescriptor )
									&& ListChangedType.ItemChanged == xlcea.ListChangedType && ListChangedType.ItemChanged == ylcea.ListChangedType )
									return true;
							}
						}
					}

					return false;
				}

				int IEqualityComparer.GetHashCode( object obj )
				{
					ChangeNotification xcn = obj as ChangeNotification;

					if ( null != xcn )
					{
						PropertyChangedEventArgs xpea = xcn.EventArgs as PropertyChangedEventArgs;
						if ( null != xpea )
						{
							return GetHashCodeHelper( xcn.Sender ) ^ GetHashCodeHelper( xpea.PropertyName );
						}
						else
						{
							ListChangedEventArgs xlcea = xcn.EventArgs as ListChangedEventArgs;
							if ( null != xlcea )
								return xlcea.NewIndex.GetHashCode( ) ^ GetHashCodeHelper( GetPropertyName( xlcea.PropertyDescriptor ) );
						}
					}
					// Unmatched kinds share hash 0 but never compare equal, so each is kept.
					return 0;
				}
				#endregion
			}
		}

		#endregion //ChangeNotification

		#region SortGroupVersionStatus

		/// <summary>
		/// Snapshot returned by GetSortGroupByVersionStatus: whether any tracked sort or group-by
		/// version changed and whether any layout has sort or group-by fields.
		/// </summary>
		private struct SortGroupVersionStatus
		{
			private bool _isSortVersionChanged;
			private bool _isGroupByVersionChanged;
			private bool _hasSortFields;
			private bool _hasGroupByFields;

			internal SortGroupVersionStatus(bool isSortVersionChanged, bool isGroupByVersionChanged, bool hasSortFields, bool hasGroupByFields)
			{
				this._hasGroupByFields = hasGroupByFields;
				this._hasSortFields = hasSortFields;
				this._isGroupByVersionChanged = isGroupByVersionChanged;
				this._isSortVersionChanged = isSortVersionChanged;
			}

			internal bool HasSortFields
			{
				get { return this._hasSortFields; }
			}

			internal bool HasGroupByFields
			{
				get { return this._hasGroupByFields; }
			}

			internal bool IsSortVersionChanged
			{
				get { return this._isSortVersionChanged; }
			}

			internal bool IsGroupByVersionChanged
			{
				get { return this._isGroupByVersionChanged; }
			}
		}

		#endregion //SortGroupVersionStatus

		#region SortGroupVersionTracker

		/// <summary>
		/// Stores the sort and group-by versions of one layout as of the last VerifySort, and
		/// through two property trackers calls OnSortGroupByVersionChanged when either version
		/// changes.
		/// </summary>
		internal class SortGroupVersionTracker
		{
			private Infragistics.Windows.Internal.PropertyValueTracker _sortVersionTracker;
			private Infragistics.Windows.Internal.PropertyValueTracker _groupByVersionTracker;
			private int _sortVersion;
			private int _groupByVersion;
			private FieldLayout _fl;

			internal SortGroupVersionTracker(RecordManager rm, FieldLayout fl)
			{
				this._fl = fl;
				this._sortVersionTracker = new Infragistics.Windows.Internal.PropertyValueTracker(fl, "SortVersion",
					new Infragistics.Windows.Internal.PropertyValueTracker.PropertyValueChangedHandler(rm.OnSortGroupByVersionChanged), true);
				this._groupByVersionTracker = new Infragistics.Windows.Internal.PropertyValueTracker(fl, "GroupByVersion",
					new Infragistics.Windows.Internal.PropertyValueTracker.PropertyValueChangedHandler(rm.OnSortGroupByVersionChanged), true);
			}

			internal FieldLayout FieldLayout
			{
				get { return this._fl; }
			}

			internal int GroupByVersion
			{
				get { return this._groupByVersion; }
			}

			internal int SortVersion
			{
				get { return this._sortVersion; }
			}

			/// <summary>
			/// Decrementing makes both versions differ from the layout's, so the next VerifySort
			/// treats them as changed.
			/// </summary>
			internal void DirtyVersionNumbers()
			{
				this._sortVersion--;
				this._groupByVersion--;
			}

			/// <summary>
			/// Copies the layout's current versions, so no change is reported until they move
			/// again.
			/// </summary>
			internal void SyncVersionNumbers()
			{
				this._sortVersion = this._fl.SortVersion;
				this._groupByVersion = this._fl.GroupByVersion;
			}
		}

		#endregion //SortGroupVersionTracker

		#region Delegates

		/// <summary>
		/// Lets SetCurrentItemFromActiveRecord be posted to the dispatcher.
		/// </summary>
		private delegate bool BoolReturnMethodDelegate();

		/// <summary>
		/// Lets VerifySort be posted to the dispatcher from OnFieldLayoutPropertyChanged.
		/// </summary>
		internal delegate bool VerifySortDelegate();

		#endregion //Delegates
	}
}
