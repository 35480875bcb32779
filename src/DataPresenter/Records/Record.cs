using System;
using System.Windows;
using System.Windows.Data;
using System.ComponentModel;
using Infragistics.Windows;
using Infragistics.Collections;
using System.Collections.Generic;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using Infragistics.Windows.DataPresenter.Internal;
using Infragistics.Windows.Controls;
using Infragistics.Controls.Layouts.Primitives;
using Infragistics.Windows.Selection;
using Infragistics.Windows.Automation.Peers.DataPresenter;

namespace Infragistics.Windows.DataPresenter
{
	#region Record Class

	/// <summary>
	/// Abstract base class for the records displayed within a <see cref="DataPresenterBase"/>.
	/// </summary>
	/// <remarks>
	/// <para class="body">A record belongs to a <see cref="FieldLayout"/> and is contained in a parent <see cref="RecordCollectionBase"/>.</para>
	/// </remarks>
	/// <seealso cref="DataRecord"/>
	/// <seealso cref="GroupByRecord"/>
	public abstract class Record :
	PropertyChangeNotifier,
	Infragistics.Collections.ISparseArrayMultiItem,
	Infragistics.Collections.ISparseArrayItem,
	ISelectableItem
	{
		#region Member Variables

		private FieldLayout	_fieldLayout;
		private RecordCollectionBase _parentCollection;

		//  Stuff needed by DataSource
		private bool _enabled = true;
		private string _description;

		private bool _isExpanded;

		private bool _isFixedLastReturned;

		private bool _selected;

		private WeakReference _associatedRecordPresenter;

		private Visibility _visibility;

		private Nullable<Visibility> _explicitExpansionIndicatorVisibility;

		private Visibility _expansionIndicatorVisibilityLastReturned = Visibility.Collapsed;
		private int			_index = -1;

		// support for sparse array item owner data
		internal object _sparseArrayOwnerData_Sorted;
		internal object _sparseArrayOwnerData_Unsorted;
		internal object _sparseArrayOwnerData_Grouped;

		private double _lastLayoutExtent;
		private int _lastLayoutExtentVersion;

		[Flags]
		internal enum FilterState : short
		{
			// NeedsToRefilter must have a value of 1. Other bits are used to determine the results
			// of a filter evaluation when a record has been filtered.
			//
			// -------------------------------------------------------------------------------------
			// WARNING: There are some locations where code explictly looks at the NeedsToRefilter
			// flag using BITWISE AND. This code assumes that the value of NeedsToRefilter is 1 and
			// is used as an OPTIMIZATION based on the above statement. If the value changes to 
			// something OTHER than 1 in the future, it will break the optimizations based on 
			// BITWISE AND testing for NeedsToRefilter.
			// -------------------------------------------------------------------------------------
			//

			NeedsToRefilter							= 0x0001,
			FilteredOut								= 0x0002,
			FilteredIn								= 0x0004,

			NeverFilter								= 0x0008,

			Hide									= 0x0010,  // Values 0x0010 - 0x0080 are stored as bit values indicating the state of the records
			Disable									= 0x0020,  // when they've been filtered out. These values relate to how the records are displayed.
			NoAction								= 0x0040,
			ReduceOpacity							= 0x0080,

			// This flag tells the Record that filter evaluation should be suspended.
			FilterSuspended							= 0x0100,

			// This flag is used to tell the filtering framework that it's an opportunity to evaluate filters.
			ForceFilterEvaluation					= 0x0200,

			// The bits that say a record still has to be evaluated against the filters.
			ComputationNeeded						= NeedsToRefilter | ForceFilterEvaluation,
		}

		internal const Record.FilterState FILTERED_IN_OUT_FLAGS		= Record.FilterState.FilteredOut | Record.FilterState.FilteredIn;
        internal const Record.FilterState FILTER_ACTION_FLAGS		= Record.FilterState.Hide | Record.FilterState.Disable | Record.FilterState.NoAction | Record.FilterState.ReduceOpacity;
        internal const Record.FilterState FILTER_IN_OUT_AND_ACTION_FLAGS = Record.FilterState.FilteredOut | Record.FilterState.FilteredIn | Record.FilterState.Hide | Record.FilterState.Disable | Record.FilterState.NoAction | Record.FilterState.ReduceOpacity;

		internal Record.FilterState _cachedFilterState = Record.FilterState.NeedsToRefilter;

		private RecordSeparatorVisibility _separatorVisibility;

		internal FixedRecordLocation _fixedLocation;

        // _layoutManager caches the layout manager instance used by this record.
		private FieldGridBagLayoutManager _layoutManager;

        private object _tag;

        private Nullable<bool> _isContainingCardCollapsed;
        private Nullable<bool> _shouldCollapseEmptyCells;

        private Infragistics.Windows.Internal.PropertyValueTracker _parentCollectionVersionTracker;

        private WeakReference _automationPeer;

		private FixedRecordLocationInternal		_fixedRecordLocationOverride;
        private bool _isVisibleWhenFilteredOut;
		private bool _expandedToRevealFilteredInDescendants;
		#endregion // Member Variables

		#region Constructors

		/// <summary>
		/// Initializes a new <see cref="Record"/> instance.
		/// </summary>
		/// <param name="layout"><see cref="FieldLayout"/> to which this record instance belongs.</param>
		/// <param name="parentCollection">Parent collection to which this record belongs.</param>
		protected Record( FieldLayout layout, RecordCollectionBase parentCollection )
		{
			if ( null == layout )
				throw new ArgumentNullException("layout");

			if ( null == parentCollection )
				throw new ArgumentNullException("parentCollection");

			this._fieldLayout = layout;
			this._parentCollection = parentCollection;

            // don't initialize the FieldLayout's MaxRecordManagerDepth for
            // TemplateDataRecords since they can be nested several levels below their actual ParentCollection.RecordManager
            if ( !(this is TemplateDataRecord) )
            {
                layout.MaxRecordManagerDepth = parentCollection.ParentRecordManager.NestingDepth;
            }
		}

		/// <summary>
		/// Initializes a new <see cref="Record"/> instance.
		/// </summary>
		/// <param name="layout"><see cref="FieldLayout"/> to which this record instance belongs.</param>
		/// <param name="parentCollection">Parent collection to which this record belongs.</param>
        /// <param name="isExpanded">Determines if the new record instance is to be expanded initially</param>
		internal Record( FieldLayout layout, RecordCollectionBase parentCollection, bool isExpanded )
			: this( layout, parentCollection )
		{
			this._isExpanded = isExpanded;
		}

		#endregion //Constructors	

        #region Base class overrides

        protected override void OnHasListenersChanged()
        {
            if (this.HasListeners && _index != -1 && _parentCollectionVersionTracker == null)
                _parentCollectionVersionTracker = new Infragistics.Windows.Internal.PropertyValueTracker(_parentCollection, "CollectionVersion", this.OnParentCollectionVersionChanged);
            else
                _parentCollectionVersionTracker = null;

            base.OnHasListenersChanged();
        }
        #endregion // Base class overrides

        #region Properties

        #region Public Properties

        #region RecordType

		/// <summary>
		/// Returns the type of record this is.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public abstract RecordType RecordType { get; }

		#endregion RecordType

        #region DataPresenter

		/// <summary>
		/// Returns the <see cref="DataPresenterBase"/>
		/// that contains this record instance.
		/// </summary>
		/// <seealso cref="RecordCollectionBase.DataPresenter"/>
		/// <seealso cref="Record.ParentCollection"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataPresenterBase DataPresenter
		{
			get { return _parentCollection.ParentRecordManager.DataPresenter; }
		}

		#endregion //DataPresenter

		#region Description

		/// <summary>
		/// Returns or sets the string describing the record.
		/// </summary>
		/// <remarks>
        /// <para class="body">Use this string to provide identification for information about the class.</para>
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string Description
		{
			get 
			{
				if ( null != this._description && this._description.Length > 0 )
					return this._description;

				return string.Empty;
			}
			set 
			{ 
				if ( this._description != value )
				{
					this._description = value;
					this.RaisePropertyChangedEvent("Description");
				}
			}
		}

		#endregion //Description

		#region ExpansionIndicatorVisibility

		/// <summary>
		/// Determines the visibility of the expansion indicator of the <see cref="RecordPresenter"/>.
		/// </summary>
		/// <remarks>
		/// <para class="body">If the value has not been set explicitly, it is resolved based on the type of the record, its ability to expand and its content.</para>
		/// </remarks>
		/// <seealso cref="RecordPresenter"/>
		/// <seealso cref="ExpansionIndicatorDisplayMode"/>
		/// <seealso cref="IsExpanded"/>
		public Visibility ExpansionIndicatorVisibility
		{
			get
			{
				// We need to suppress all expansion indicator visibility if we're in a report that isn't a tree view.
				DataPresenterBase dp = this.DataPresenter;

				if (dp is DataPresenterReportControl && !dp.IsTreeView)
					return Visibility.Collapsed;

				Visibility t = this.ExpansionIndicatorVisibilityHelper;

				if (t != this._expansionIndicatorVisibilityLastReturned)
				{
					this._expansionIndicatorVisibilityLastReturned = t;
					this.RaisePropertyChangedEvent("ExpansionIndicatorVisibility");
				}

				return t;
			}
			set
			{
				if (null == this._explicitExpansionIndicatorVisibility || this._explicitExpansionIndicatorVisibility.Value != value)
				{
					this._explicitExpansionIndicatorVisibility = value;

					this.RaisePropertyChangedEvent("ExpansionIndicatorVisibility");
				}
			}
		}
        #endregion //ExpansionIndicatorVisibility
        #region FieldLayout

		/// <summary>
		/// Returns the FieldLayout to which this record belongs.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FieldLayout FieldLayout
		{
			get { return this._fieldLayout; }
		}

		#endregion FieldLayout

		#region FixedLocation

		/// <summary>
		/// Gets/sets the fixed record location.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FixedRecordLocation FixedLocation
		{
			get { return this._fixedLocation; }
			set
			{
				if (this._fixedLocation != value)
				{
					if (!this.IsFixedLocationAllowed(value))
						throw new InvalidOperationException(DataPresenterBase.GetString("LE_InvalidOperationException_14", this.ToString()));

                    // Since records can be nested we need to ask our parent collection's viewable records
                    // instance to update its fixed records
                    ViewableRecordCollection parentViewableRecords = this._parentCollection != null ? this._parentCollection.ViewableRecords : null;

					_fixedRecordLocationOverride = FixedRecordLocationInternal.Default;
					this._fixedLocation = value;

                    if (parentViewableRecords != null)
                        parentViewableRecords.OnFixedStatusChanged(this);

					this.RaisePropertyChangedEvent("IsFixed");
					this.RaisePropertyChangedEvent("FixedLocation");
					CheckFixedAndExpandedStates();
				}
			}
		}

        #endregion //FixedLocation

        #region HasChildren

		/// <summary>
		/// Returns true if this instance has child records
		/// </summary>
		public virtual bool HasChildren { get { return this.HasChildrenInternal; } }

		#endregion //HasChildren

        #region Index

		/// <summary>
		/// Returns the index of the record within the parent <see cref="RecordCollectionBase"/>.
		/// </summary>
		public int Index
		{
			get 
			{
				if (null == this._parentCollection)
					return -1;

				if (this._index < 0 ||
					this._index >= this._parentCollection.Count ||
					!object.ReferenceEquals(this._parentCollection[this._index], this))
				{
                    if (this._index < 0 && this.HasListeners && _parentCollectionVersionTracker == null)
                        _parentCollectionVersionTracker = new Infragistics.Windows.Internal.PropertyValueTracker(_parentCollection, "CollectionVersion", this.OnParentCollectionVersionChanged);

					this._index = this._parentCollection.IndexOf( this );
				}

				return this._index;
			}
		}

		#endregion Index

        #region IsActive

        /// <summary>
        /// Gets or sets whether this record instance is active in the <see cref="DataPresenter"/>
        /// </summary>
        public bool IsActive
        {
            get { return this.DataPresenter.ActiveRecord == this; }
            set
            {
                if (this.IsActive != value)
                { 
                    if ( value )
						this.DataPresenter.SetActiveRecord(this, false);
                    else
						this.DataPresenter.SetActiveRecord(null, false);
                }
            }
        }

        #endregion // IsActive

        #region IsContainingCardCollapsed

        /// <summary>
		/// Gets/sets whether the card containing this record is collapsed.
		/// </summary>
		/// <remarks>
		/// <para class="body">Valid values: true, false, or null.</para>
		/// <para class="body">Set this property to true to collapse the card containing this record.</para>
		/// <para class="body">Set this property to false to expand the card containing this record.</para>
		/// <para class="body">Set this property to null to return to using the default display behavior of the current view for the card containing this record.</para>
		/// <para class="body">See Also: <see cref="IsContainingCardCollapsedResolved"/>.</para>
		/// </remarks>
		public Nullable<bool> IsContainingCardCollapsed
        {
            get
            {
                return this._isContainingCardCollapsed;
            }
            set
            {
                if ( this._isContainingCardCollapsed != value )
                {
                    this._isContainingCardCollapsed = value;
                    this.RaisePropertyChangedEvent("IsContainingCardCollapsed");
                    this.RaisePropertyChangedEvent("IsContainingCardCollapsedResolved");
                }
            }
        }
        #endregion //IsContainingCardCollapsed

        #region IsContainingCardCollapsedResolved
        
        /// <summary>
		/// Returns whether the card containing this record is currently collapsed.
		/// </summary>
		/// <remarks>
		/// <para class="body">If <see cref="IsContainingCardCollapsed"/> is set this returns its value, otherwise it returns the default of the current view.</para>
		/// <para class="body">See Also: <see cref="IsContainingCardCollapsed"/>.</para>
		/// </remarks>
		public bool IsContainingCardCollapsedResolved
        {
            get
            {
                if ( this._isContainingCardCollapsed.HasValue )
                    return this._isContainingCardCollapsed.Value;

                // Note that this could be part of a FieldLayout's settings or that of a record preset so there
                // is no guarantee that the FieldLayout is actually associated with the grid.
                return this.FieldLayout != null &&
                    this.FieldLayout.DataPresenter != null &&
                    this.FieldLayout.DataPresenter.CurrentViewInternal != null &&
                    this.FieldLayout.DataPresenter.CurrentViewInternal.DefaultShouldCollapseCards;
            }
        }
        #endregion //IsContainingCardCollapsedResolved

        #region IsEnabled

        /// <summary>
        /// Returns or sets whether this record can be interacted with.
        /// </summary>
        [Obsolete("Use IsEnabled property instead", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Enabled
        {
            get { return this.IsEnabled; }
            set { this.IsEnabled = value; }
        }

        /// <summary>
        /// Returns or sets whether this record can be interacted with.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return this._enabled;
            }
            set
            {
                if ( this._enabled != value )
                {
                    this._enabled = value;
                    this.RaisePropertyChangedEvent( "Enabled" );
                    this.RaisePropertyChangedEvent( "IsEnabled" );
                    this.RaisePropertyChangedEvent( "IsEnabledResolved");
                }
            }
        }

        /// <summary>
        /// Returns whether the <see cref="IsEnabled"/> property for this record is true and the record is not filtered out 
        /// and set to disable interaction with the record when filtered.
        /// </summary>
        public bool IsEnabledResolved
        {
            get
            {
                if ( !this._enabled )
                    return false;

                if ((this._cachedFilterState & Record.FilterState.Disable) != 0 &&
                    (this._cachedFilterState & Record.FilterState.FilteredOut) != 0)
                {
                    return false;
                }

                return true;
            }
        }

        #endregion IsEnabled

        #region IsExpanded

		/// <summary>
		/// Determines whether the <see cref="RecordPresenter"/> instance shows the nested record content
		/// </summary>
		public virtual bool IsExpanded { get { return this._isExpanded && this.CanExpand; } set { this.ExpandCollapse(value, false); } }

		#endregion //IsExpanded

        #region IsFixed

		/// <summary>
		/// Gets/sets the fixed state of this record.  
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// Setting this property to false will set the <see cref="FixedLocation"/> to <i>Scrollable</i>.
		/// Setting this property to true will set the <see cref="FixedLocation"/>, as appropriate
		/// for the current setting of <see cref="FieldLayout.AllowRecordFixing"/>, to either <i>FixedToTop</i>
		/// or <i>FixedToBottom</i>.
		/// </para>
		/// </remarks>
		/// <exception cref="System.InvalidOperationException">
		/// <i>CanFixedStatusBeChanged</i> is false - e.g. this is a <see cref="SummaryFooterRecord"/>.
		/// </exception>
		/// <seealso cref="FixedRecordLocation"/>
		/// <seealso cref="FieldLayout.AllowRecordFixing"/>
		public bool IsFixed
		{
			get 
			{
                Nullable<bool> fixedResult = null;

                if (this.DataPresenter.CurrentViewInternal.IsFixedRecordsSupported == false)
                    fixedResult = false;

                if (!fixedResult.HasValue && _fixedRecordLocationOverride != FixedRecordLocationInternal.Default)
                    fixedResult = _fixedRecordLocationOverride == FixedRecordLocationInternal.Top || _fixedRecordLocationOverride == FixedRecordLocationInternal.Bottom;

                if (!fixedResult.HasValue)
                    fixedResult = _fixedLocation != FixedRecordLocation.Scrollable;

                // We need to raise the PropertyChanged event like other properties so they can be easily bound.
                if (fixedResult != _isFixedLastReturned)
                {
                    _isFixedLastReturned = fixedResult.Value;
                    this.RaisePropertyChangedEvent("IsFixed");
                }

                return _isFixedLastReturned;
            }
			set
			{
				if ( value == ( this._fixedLocation == FixedRecordLocation.Scrollable ) )
				{
					if ( false == this.CanFixedStatusBeChanged )
						throw new InvalidOperationException(DataPresenterBase.GetString("LE_InvalidOperationException_14", this.ToString()));

					if ( null != this._fieldLayout )
					{
						FixedRecordLocation location = FixedRecordLocation.Scrollable;

						if ( value )
						{
							if ( AllowRecordFixing.Bottom == this._fieldLayout.AllowRecordFixingResolved )
								location = FixedRecordLocation.FixedToBottom;
							else
								location = FixedRecordLocation.FixedToTop;
						}

						this.FixedLocation = location;
					}
				}
			}
		}

		#endregion //IsFixed

        #region IsSelected

        /// <summary>
        /// Returns or sets whether this record instance is selected.
        /// </summary>
        /// <remarks>
        /// <para class="body">Use this property to select or determine the selection state of the current record instance in the <see cref="DataPresenterBase.SelectedItems"/>.</para>
        /// </remarks>
        /// <seealso cref="DataPresenterBase.SelectedItems"/>
        public bool IsSelected
        {
            get { return this._selected; }
            set
            {
                if (this._selected != value)
                {
                    DataPresenterBase dp = this.DataPresenter;

                    if (null != dp)
                    {
                        FieldLayout fl = this.FieldLayout;

                        if (null != fl)
                        {
                            bool singleSelect = true;

                            // Use the FieldLayout to determine the selection strategy.
                            SelectionStrategyBase strategy = fl.GetSelectionStrategyForItem(this);
                            if (strategy != null)
                                singleSelect = strategy.IsSingleSelect;

                            if (dp.ClearSelectedCells() == false)
                                return;

                            bool success = dp.InternalSelectItem( this, singleSelect, value );

                            // Set the pivot item on the dp now that the selected item has changed
                            if (success && dp.SelectedItems.Records.Count == 1)
                                ((ISelectionHost)dp).SetPivotItem(this, false);
                        }
                    }
                }
            }
        }

        #endregion IsSelected

        #region NestingDepth

		/// <summary>
		/// Returns the depth of the nesting of this record.
		/// </summary>
		/// <remarks>
		/// <para class="body">NestingDepth is 0 for a root level record, 1 for a child of a root level record, 2 for a grandchild of a root level record, etc.</para>
		/// </remarks>
		public int NestingDepth
		{
			get
			{
				int nestingDepth = 0;
				Record parentRecord = this.ParentRecord;

				while ( null != parentRecord )
				{
					nestingDepth++;
					parentRecord = parentRecord.ParentRecord;
				}

				return nestingDepth;
			}
		}

        #endregion NestingDepth

        #region ParentCollection

		/// <summary>
		///  Returns the parent collection that contains this record instance.
		/// </summary>
		/// <seealso cref="Record.ParentDataRecord"/>
		/// <seealso cref="Record.ParentRecord"/>		
		public RecordCollectionBase ParentCollection
		{
			get { return this._parentCollection; }
		}

        #endregion // ParentCollection

        #region ParentDataRecord

        /// <summary>
        /// Returns the parent data record of this record.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataRecord ParentDataRecord
		{
			get { return this._parentCollection.ParentDataRecord; }
		}

		#endregion //ParentDataRecord

        #region ParentRecord

        /// <summary>
		/// Returns the parent record.
		/// </summary>
		/// <seealso cref="Record.ParentCollection"/>
		/// <seealso cref="Record.ParentDataRecord"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Record ParentRecord
		{
			get { return this._parentCollection.ParentRecord; }
		}

        #endregion ParentRecord

        #region ShouldCollapseEmptyCells

        /// <summary>
		/// Gets/sets whether the empty cells are collapsed or not.
		/// </summary>
		/// <remarks>
		/// <para class="body">Valid values: true, false, or null.</para>
		/// <para class="body">Set this property to true to hide cells without content in the record.</para>
		/// <para class="body">Set this property to false to show cells without content in the record.</para>
		/// <para class="body">Set this property to null to return to using the default display behavior for empty cells in the record.</para>
		/// </remarks>
		public Nullable<bool> ShouldCollapseEmptyCells
        {
            get
            {
                return this._shouldCollapseEmptyCells;
            }
            set
            {
                if ( this._shouldCollapseEmptyCells != value )
                {
                    this._shouldCollapseEmptyCells = value;
                    this.RaisePropertyChangedEvent("ShouldCollapseEmptyCells");
                    this.RaisePropertyChangedEvent("ShouldCollapseEmptyCellsResolved");

                    this.BumpCellLayoutVersion();
                }
            }
        }

		/// <summary>
		/// Returns whether the empty cells are collapsed or not.
		/// </summary>
		/// <remarks>
		/// <para class="body">In this class ShouldCollapseEmptyCellsResolved always returns false.</para>
		/// </remarks>
		public virtual bool ShouldCollapseEmptyCellsResolved
        {
            get { return false; }
        }
		#endregion //ShouldCollapseEmptyCells

        #region Tag

		/// <summary>
		/// An object that contains data to be associated with the presenter.
		/// </summary>
		/// <remarks>
		/// <para class="body">This is not used by any logic within the presenter directly. It is just
		/// for users to maintain state or any other piece of data that is not provided by the 
		/// presenter easily.</para>
		/// </remarks>
		public object Tag
		{
			get { return this._tag; }
			set
			{
				if (this._tag != value)
				{
					this._tag = value;
					this.RaisePropertyChangedEvent("Tag");
				}
			}
		}
        #endregion //Tag

        #region TopLevelGroup

		/// <summary>
		/// Returns the top level <see cref="GroupByRecord"/> that contains this record.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GroupByRecord TopLevelGroup
		{
			get
			{
				Record parent = this.ParentRecord;

				if ( null == parent )
					return this as GroupByRecord;
				
				if ( parent is GroupByRecord )
					return parent.TopLevelGroup;

				return this as GroupByRecord;
			}
		}
        #endregion // TopLevelGroup

        #region UltimateParentRecord

		/// <summary>
		/// Returns the ultimate record in the parent chain for this record.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Record UltimateParentRecord
		{
			get 
			{
				Record parentRecord = this.ParentRecord;

				if ( null != parentRecord )
					return parentRecord.UltimateParentRecord;

				return this; 
			}
		}
		#endregion // UltimateParentRecord

        #region ViewableChildRecords

		/// <summary>
		/// <see cref="ViewableRecordCollection"/> containing the viewable child records.
		/// </summary>
		public ViewableRecordCollection ViewableChildRecords
		{
			get 
			{
                RecordCollectionBase childRecords = this.ChildRecordsInternal;

                if (childRecords != null)
                    return childRecords.ViewableRecords;

				return null;
			}
		}

		#endregion //ViewableChildRecords

		#region Visibility

		/// <summary>
		/// Gets/sets the <see cref="Visibility"/> of the record.
		/// </summary>
		public Visibility Visibility
		{
			get { return this._visibility; }
			set
			{
				if ( this._visibility != value )
				{
					this.ChangeVisibilityHelper( value, null );
				}
			}
		}

		#endregion //Visibility

        #region VisibilityResolved

		/// <summary>
		/// Gets the resolved visibility of the record reflecting its state in the view.
		/// </summary>
		/// <remarks>
		/// <para class="body">For filtered out records that are hidden when filtered, this property returns Collapsed unless the record is to remain visible when filtered out.</para>
		/// </remarks>
		/// <seealso cref="Visibility"/>
		public virtual Visibility VisibilityResolved
		{
			get { return this.GetVisibilityResolved( true ); }
		}

		#endregion //VisibilityResolved

        #region VisibleIndex

		/// <summary>
		/// Returns the index of the record within the parent <see cref="ViewableRecordCollection"/>.
		/// </summary>
		public int VisibleIndex
		{
			get
			{
				ViewableRecordCollection viewableRecords = this._parentCollection != null ? this._parentCollection.ViewableRecords : null;

				if (null == viewableRecords)
					return -1;

				return viewableRecords.IndexOf(this);
			}
		}

        #endregion //VisibleIndex

        #endregion //Public Properties	
    
        #region Internal Properties

        internal bool AreChildrenAfterParent
        {
            get { return this.FieldLayout.ChildRecordsDisplayOrderResolved == ChildRecordsDisplayOrder.AfterParent; }
        }

		// Returns the Field associated with this record or null
        internal virtual Field AssociatedField { get { return null; } }

        internal RecordPresenter AssociatedRecordPresenter
        {
            get
            {
                if (this._associatedRecordPresenter == null)
                    return null;

                RecordPresenter recordPresenter = Infragistics.CoreUtilities.GetWeakReferenceTargetSafe(this._associatedRecordPresenter) as RecordPresenter;

                if (recordPresenter == null || recordPresenter.Record != this)
                {
                    this._associatedRecordPresenter = null;
                    this.OnAssociatedRecordPresenterChanged();
                    return null;
                }

                return recordPresenter;
            }
            set
            {
                if (value != this.AssociatedRecordPresenter)
                {
                    if (value != null)
                    {
                        RecordAutomationPeer recordPeer = this.AutomationPeer;

                        if (recordPeer != null)
                        {
                            AutomationPeer presenterPeer = UIElementAutomationPeer.CreatePeerForElement(value);

                            if (presenterPeer != null)
                                presenterPeer.EventsSource = recordPeer;
                        }
                    }

                    if (value == null)
                        this._associatedRecordPresenter = null;
                    else
                        this._associatedRecordPresenter = value.WeakRef;

                    this.OnAssociatedRecordPresenterChanged();
                }
            }
        }

        internal RecordAutomationPeer AutomationPeer
        {
            get
            {
                if (this._automationPeer == null)
                    return null;

                return (RecordAutomationPeer)Infragistics.CoreUtilities.GetWeakReferenceTargetSafe(this._automationPeer);
            }
        }

		// Resolves the visibility of the expansion indicator.
		private Visibility ExpansionIndicatorVisibilityHelper
		{
			get
			{
				DataPresenterBase dp = this.DataPresenter;

				Nullable<Visibility> v = null;

				if (!this.CanExpand)
				{
					v = Visibility.Collapsed;
				}
				else if (this is GroupByRecord)
				{
					if (this._explicitExpansionIndicatorVisibility.HasValue)
						v = this._explicitExpansionIndicatorVisibility.Value;
					else
					{
						v = this.FieldLayout.GroupByExpansionIndicatorVisibilityResolved;

						if (v.Value == Visibility.Collapsed)
						{
							if (this.ParentRecord is GroupByRecord)
								v = Visibility.Hidden;
						}
					}
				}
				else
				{
					if (this._explicitExpansionIndicatorVisibility.HasValue)
						v = this._explicitExpansionIndicatorVisibility.Value;

                    if (!v.HasValue)
                    {
                        if (this is ExpandableFieldRecord && ((ExpandableFieldRecord)this).IsExpandedAlways)
                            v = Visibility.Collapsed;
                    }

					DataRecord dataRecord = this as DataRecord;
					ExpandableFieldRecord efr = this as ExpandableFieldRecord;

                    // Add, summary and filter records do not apply the display mode setting.
                    bool isExplicitInteractionRecord = (dataRecord != null && dataRecord.IsAddRecord) || this is SummaryRecord || this is FilterRecord;
                    
                    bool isChildOfDataRecord = this.ParentCollection.RecordsType == RecordType.DataRecord;

                    ExpansionIndicatorDisplayMode mode = ExpansionIndicatorDisplayMode.Default;

                    if (!v.HasValue && (isChildOfDataRecord || efr != null))
                    {
						mode = this.FieldLayout.ExpansionIndicatorDisplayModeResolved;

						switch (mode)
						{
							case ExpansionIndicatorDisplayMode.Always:
								v = Visibility.Visible;
								break;
							case ExpansionIndicatorDisplayMode.Never:
								v = Visibility.Collapsed;
								break;
						}
                    }

                    if (!v.HasValue)
                    {
						if (isChildOfDataRecord || efr != null)
						{
							// if nested data display is off or we don't have any expandable fields
							// just collapse the expansion indicator for the data record
							if (isChildOfDataRecord &&
								(!dp.IsNestedDataDisplayEnabled || this.FieldLayout.Fields.NotCollapsedExpandableFieldsCount == 0))
								v = Visibility.Collapsed;
							else if (isExplicitInteractionRecord)
								v = Visibility.Hidden;
							else if (mode == ExpansionIndicatorDisplayMode.CheckOnDisplay || this.IsExpanded)
								v = this.GetExpansionIndicatorVisibilityBasedOnContent();
							else
								v = Visibility.Visible;
						}
                    }

                    if (v != Visibility.Collapsed && isExplicitInteractionRecord)
                        v = Visibility.Hidden;
                }

                if (null == v)
	                v = Visibility.Visible;

				// In tree view data records get a hidden expansion indicator instead of a collapsed one.
				if (v == Visibility.Collapsed && dp.IsTreeView && this is DataRecord)
					v = Visibility.Hidden;

				return v.Value;
			}
		}

		internal virtual bool CanDelete
		{ 
			get 
			{
				return false;
			} 
		}

        internal bool CanExpand
        {
            get
            {
                DataPresenterBase dp = this.DataPresenter;

                if (null == dp)
                    return false;

                // if this is a data record we need to look at several other factors to see if 
                // we can expand - see DataPresenterBase.IsNestedDataDisplayEnabled
                if (this is DataRecord && !dp.IsNestedDataDisplayEnabled)
                    return false;

                ViewBase view = dp.CurrentViewInternal;

                if (view == null ||
                    view.SupportedDataDisplayMode == DataDisplayMode.Disabled)
                    return false;

                return true;
            }
        }

        internal virtual bool CanFixedStatusBeChanged
        {
            get { return true; }
        }

        internal virtual RecordCollectionBase ChildRecordsIfNeeded
        {
            get { return this.ChildRecordsInternal; }
        }

		internal double FarOffset { get { return this._fieldLayout.TemplateDataRecordCache.GetRecordOffset(this, false); } }

		internal FixedRecordLocationInternal FixedRecordLocationOverride { get { return _fixedRecordLocationOverride; } set { _fixedRecordLocationOverride = value; } }

        internal virtual bool HasVisibleChildren
        {
            get 
            { 
                if ( false == this.IsExpanded )
                    return false;

                ViewableRecordCollection childRecords = this.ViewableChildRecordsIfNeeded;

                if ( null == childRecords )
                    return false;

                return childRecords.Count > 0;
            }
        }

        internal virtual bool HasChildData
        {
            get { return HasVisibleChildren; }
        }

        internal bool HasCollapsedAncestor
        {
            get
            {
                Record record = this.ParentRecord;

                while ( null != record )
                {
                    if ( false == record.IsExpanded )
                        return true;

                    record = record.ParentRecord;
                }

                return false;
            }
        }

        internal bool HasFilterCriteriaBeenApplied
        {
            get
            {
                return (this._cachedFilterState & Record.FILTERED_IN_OUT_FLAGS) != 0;
            }
        }

        internal bool IsAncestorChainExpanded
        {
            get
            {
                Record parentRecord = this.ParentRecord;
                return parentRecord == null ||
                    (parentRecord.IsExpanded &&
                    parentRecord.IsAncestorChainExpanded);                                    
            }
        }

        // Only call this when we are sure that this is not a
        // record where filtering does not apply (e.g. special records)
        internal bool InternalIsFilteredOut_NoVerify { get { return this.InternalIsFilteredOutHelper(false); } }
        internal bool InternalIsFilteredOut_Verify { get { return this.InternalIsFilteredOutHelper(true); } }
        internal bool? InternalIsFilteredOutNullable_NoVerify { get { return this.InternalIsFilteredOutNullableHelper(false); } }
        internal bool? InternalIsFilteredOutNullable_Verify { get { return this.InternalIsFilteredOutNullableHelper(true); } }

		/// <summary>
		/// Returns true if this record is enabled and visible
		/// </summary>
		protected internal virtual bool IsActivatable
		{
			get 
			{
				if ( false == this.IsEnabledResolved )
					return false;

				return this.VisibilityResolved == Visibility.Visible; 
			}
		}

		/// <summary>
		/// Returns true if this instance represents a <see cref="DataRecord"/>
		/// </summary>
		public virtual bool IsDataRecord { get { return false; } }

		/// <summary>
		/// Returns true if this record is the first visible sibling directly following any special records that are positioned on top.
		/// </summary>
		internal bool IsFirstVisibleSibling
		{
			get
			{
                ViewableRecordCollection records = this.RecordManager.ViewableRecords;

				if ( null == records )
					return false;

				int index = records.IndexOf( this );

				// the first record that isn't special (in the root collection the records fixed on top come before a special
				// record on top that scrolls)
				int first = 0;
				while ( first < records.Count && records[first].IsSpecialRecord )
					first++;

				return ( index == first );
			}
		}

        internal virtual bool IsIndexValid
        {
            get 
            {
                if (this.IsSpecialRecord)
                    return true;
                else 
                    return this.Index >= 0;
            }
        }

		/// <summary>
		/// Returns true if this record is the last visible sibling that isn't positioned on the bottom.
		/// </summary>
		internal bool IsLastVisibleSibling
		{
			get
			{
                ViewableRecordCollection records = this.RecordManager.ViewableRecords;

				if ( null == records )
					return false;

				int index = records.IndexOf( this );

                return( index + 1 >= records.CountOfNonSpecialRecords + records.CountOfSpecialRecordsOnTop );
			}
		}

        internal virtual bool IsOnTopWhenFixed
        {
            get
            {
				if (FixedRecordLocationInternal.Top == _fixedRecordLocationOverride)
					return true;

				if (FixedRecordLocationInternal.Bottom == _fixedRecordLocationOverride)
					return false;

				DataRecord dr = this as DataRecord;

                if ( null != dr)
                {
                    if (dr.IsAddRecord)
                    {
                        return true;
                    }
                    else
                    {
						switch (_fixedLocation)
						{
							case FixedRecordLocation.FixedToTop:
								return true;

							case FixedRecordLocation.FixedToBottom:
								return false;

							default:
								if (null != _fieldLayout && _fieldLayout.AllowRecordFixingResolved == AllowRecordFixing.Bottom)
									return false;
								break;
						}
                    }
                }

				return true;
            }
        }
		#region IsSelectable

		/// <summary>
		/// Returns if the record can be selected.
		/// </summary>
		protected internal virtual bool IsSelectable
		{
			get
			{
				SelectionStrategyBase strategy = this.SelectionStrategyDefault;

				if (strategy == null || strategy is SelectionStrategyNone)
					return false;

				if (this.IsEnabledResolved == false)
					return false;

				return true;
			}
		}

		#endregion //IsSelectable	
    
		/// <summary>
		/// Returns whether this record is a special record.
		/// </summary>
		public virtual bool IsSpecialRecord { get { return false; } }

        /// <summary>
        /// Verifies whether this record is still properly hooked up to the grid instance. If it is not then this property returns false.
        /// </summary>
        internal virtual bool IsStillValid
        {
            get
            {
                if (!this.IsIndexValid)
                    return false;

                Record parentrecord = this.ParentRecord;
                if (parentrecord != null)
                    return parentrecord.IsStillValid;

                DataPresenterBase dp = this.DataPresenter;
                if (dp == null)
                    return false;

                RecordCollectionBase pc = this.ParentCollection;
                if (pc == null)
                    return false;

                return (pc.ParentRecordManager == dp.RecordManager);
            }
        }

        internal virtual bool IsTemplateDataRecord { get { return false; } }

		/// <summary>
		/// Gets/sets the amount of layout extent at the time of the last arrange pass. This will be 0
		/// unless the item's last layout extent was actually retrieved.
		/// </summary>
		internal double LastLayoutExtent
		{
			get 
			{ 
				// If the layout version has changed, the last layout extent is no longer valid and shouldn't
				// be used anymore.
				if ( this._fieldLayout == null || this._fieldLayout.LayoutItemVersion != _lastLayoutExtentVersion )
					return 0;

				return this._lastLayoutExtent; 
			}
			set 
			{ 
				if ( this._fieldLayout != null )
					this._lastLayoutExtentVersion = this._fieldLayout.LayoutItemVersion;

				this._lastLayoutExtent = value; 
			}
		}

		internal FrameworkElement NestedContent { get { return null; } }

		internal virtual int NestingDepthOfDataRcds
		{
            get 
            {
				DataRecord dataRecord = this.ParentDataRecord;

                if (null != dataRecord)
                    return dataRecord.NestingDepthOfDataRcds + 1;

                return 0;
			}
		}

		internal int NestingDepthOfGroupByRcds
		{
			get
			{
                GroupByRecord parentGroupByRecord = this.ParentRecord as GroupByRecord;

                if (parentGroupByRecord != null)
					return parentGroupByRecord.NestingDepthOfGroupByRcds + 1;

                return 0;
			}
		}

		internal virtual bool OccupiesScrollPosition { get { return true; } }

		/// <summary>
		/// Returns the numeric position of the record within all records of the RecordManager's
		/// sorted and groups collection regardless of scope based on its position in hierarchical view
		/// </summary>
		internal int OverallScrollPosition
		{
			get { bool dummy = false; return this.GetOverallScrollPosition(false, ref dummy); }
		}

		/// <summary>
		/// Returns a 64-bit number where the high DWORD represents the record's OverallScrollPosition
        /// and the low DWORD represents the record's index. Used for sorting records
        /// that span multiple record collections.
		/// </summary>
		internal long OverallSelectionPosition
		{
			get 
            { 
                long overallScrollPosition = this.OverallScrollPosition;

                if (overallScrollPosition < 0)
                {
                    // For sibling records which are nested inside fixed records, they are not in the ViewableRecords, but
                    // we still want to use the overall selection position for them. So if this record does not have its own
                    // scroll position, use the selection position of its parent.
                    // 
                    // Sibling : Record
                    //    - Sibling : Record (Fixed)
                    //        - Sibling : Record
                    //        - Sibling : Record
                    //    - Sibling : Record
                    Record parentRecord = this.ParentRecord;
                    if (parentRecord != null)
                    {
                        overallScrollPosition = 1 + parentRecord.OverallSelectionPosition;
                    }

                }
                else
                {
                    overallScrollPosition <<= 32;
                }

                return overallScrollPosition + this.Index;
            }
		}

        internal RecordListControl ParentRecordList
        {
            get
            {
                RecordListControl recordList = null;

                if (this.ParentCollection != null)
                {
                    recordList = this.ParentCollection.LastRecordList;

                    if (recordList == null && this.ParentCollection.ParentRecordManager != null)
                    {
                        ViewableRecordCollection viewableRecords = this.ParentCollection.ParentRecordManager.ViewableRecords;
                        if (viewableRecords != null)
                            recordList = viewableRecords.LastRecordList;
                    }

                }

                return recordList;
            }
        }

		// Object used for getting sizing info instead of using this directly. This normally returns this
		// except for headers whose size is tied to other records.
		internal virtual Record RecordForLayoutCalculations { get { return this; } }

        /// <summary>
        /// Returns the RecordManager containing this record.
        /// </summary>
		public RecordManager RecordManager
        {
            get 
            {
                RecordCollectionBase parentCollection = this._parentCollection;

                if (parentCollection == null)
                    return null;

                return parentCollection.ParentRecordManager;
            }
        }

        internal int RecordManagerNestingDepth
        {
            get
            {
                RecordManager rm = this.RecordManager;

                if (rm == null)
                    return -1;

                return rm.NestingDepth;
            }
        }

		// Single place for the logic that determines the selection strategy of an item.
		internal SelectionStrategyBase SelectionStrategyDefault
		{
			get
			{
			    // There are some places (WeakReferences), where this field layout may be null. 
			    // In that case, just return the selection strategy based on the data presenter.
			    if (this._fieldLayout == null)
			        return new SelectionStrategyNone((ISelectionHost)this.DataPresenter);
	            
			    return this._fieldLayout.GetSelectionStrategyForItem(this);
			}
		}

		internal int ScrollCountInternal
		{
			get
			{
				if ( true == this.IsSpecialRecord )
					return 0;

				if ( Visibility.Collapsed == this.VisibilityResolved )
					return 0;

				int scrollCount = 0;

				if ( this.OccupiesScrollPosition )
					scrollCount++;

				if ( this.IsExpanded &&
					 this.HasChildrenInternal )
				{
					ViewableRecordCollection viewableRecords = this.ViewableChildRecordsIfNeeded;

					if ( null != viewableRecords )
						scrollCount += viewableRecords.ScrollCount;
				}

				return scrollCount;
			}
		}

	    /// <summary>
		/// Flag used by <see cref="RecordPresenter"/> to determine if a <see cref="RecordSeparatorIndicator"/>
        /// should be shown beneath or above the <see cref="RecordPresenter"/>. 
		/// </summary>
		internal RecordSeparatorVisibility SeparatorVisibility
		{
			get { return this._separatorVisibility; }
			set 
			{
				if ( this._separatorVisibility != value )
				{
					this._separatorVisibility = value;

					this.RaisePropertyChangedEvent("SeparatorVisibility");
				}
			}
		}

        /// <summary>
		/// Returns the top-most DataRecord whether it or its parent
		/// </summary>
		internal DataRecord TopLevelDataRecord
		{
			get
			{
				DataRecord parent = this.ParentDataRecord;

				if (parent != null)
					return parent.TopLevelDataRecord;

				return this as DataRecord;
			}
		}

        // This is basically the same as TopLevelGroup, but it returns the group record still
        // in the GroupByFieldLayout.
        internal GroupByRecord TopLevelGroupByFieldRecord
        {
            get
            {
                Record parentRecord = this.ParentRecord;

                if (null == parentRecord)
                {
                    if (this.RecordType == RecordType.GroupByField)
                        return this as GroupByRecord;

                    return null;
                }

                if (parentRecord.RecordType == RecordType.GroupByField)
                    return parentRecord.TopLevelGroupByFieldRecord;

                else if (this.RecordType == RecordType.GroupByField)
                    return this as GroupByRecord;

                return null;
            }
        }

        /// <summary>
		///  Returns the scroll count of ViewableChildRecords
		/// </summary>
		internal int ViewableChildRecordScrollCount
		{
			get 
			{
				ViewableRecordCollection viewableChildRecords = this.ViewableChildRecordsIfNeeded;
				
				if ( null != viewableChildRecords )
					return viewableChildRecords.ScrollCount;

				return 0;
			}
		}

        /// <summary>
		///  Returns the viewable records of the child records returned by ChildRecordsIfNeeded or null.
		/// </summary>
        internal virtual ViewableRecordCollection ViewableChildRecordsIfNeeded
        {
            get
            {
                RecordCollectionBase childRecords = this.ChildRecordsIfNeeded;

                if (childRecords != null)
                    return childRecords.ViewableRecords;

                return null;
            }
        }

        internal Visibility VisibilityResolved_NoFiltering
        {
            get { return this._visibility; }
        }

        #endregion //Internal Properties	
        
        #region Virtual Properties
    
        internal abstract RecordCollectionBase ChildRecordsInternal { get; }

		internal abstract bool HasChildrenInternal { get; }

        #endregion //Virtual Properties

        #endregion //Properties

        #region Methods

        #region Public Methods

		#region CreateRecordPresenter

		/// <summary>
		/// Creates the <see cref="RecordPresenter"/> instance that will be used to display the record
		/// </summary>
		/// <returns>The <see cref="RecordPresenter"/> instance associated with the record for display</returns>
		internal abstract RecordPresenter CreateRecordPresenter();

		#endregion // CreateRecordPresenter

        #region GetAssociatedRecord
        public abstract Record GetAssociatedRecord();

        #endregion // GetAssociatedRecord

        #region IsAncestorOf
        /// <summary>
        /// Returns true if the specified record is a descendant of this record
        /// </summary>
        /// <param name="record">The record we are testing</param>
        /// <returns></returns>
        public bool IsAncestorOf(Record record)
        {
            if (record == this)
                return false;

            // we will terminate the loop when record is null
            while (record != null)
            {
                Record parentRecord = record.ParentRecord;
    
                if ( parentRecord == this )
                    return true;

                record = parentRecord;
            }   

            return false;
        }
		#endregion // IsAncestorOf

        #region RefreshSortPosition

        /// <summary>
        /// Updates the Record's position in sorted records
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// Calling this method on a record will force a re-evaluation of sort criteria 
		/// specified on the record and update the position of the record within its collection.
        /// </para>
        /// </remarks>
        public virtual void RefreshSortPosition()
        {
            RecordCollectionBase prevRecordCollection = this.ParentCollection;

            RecordManager recordManager = prevRecordCollection != null ? prevRecordCollection.ParentRecordManager : null;

            if (recordManager == null || recordManager.IsInReset)
                return;

            GroupByRecord oldGroupByRecord = this.ParentRecord as GroupByRecord;

            // if my value has changed, I need to be removed from my parents' child records so that I can be added to another group.
            if (oldGroupByRecord != null)
            {
                if (this is DataRecord && oldGroupByRecord.DoesRecordMatchGroup((DataRecord)this) == false)
                {
                    oldGroupByRecord.ChildRecords.ViewableRecords.RemoveRecord(this, true);

                    recordManager.Groups.ViewableRecords.InsertDataRecordInGroupBySlot((DataRecord)this);

                }

                oldGroupByRecord = this.ParentRecord as GroupByRecord;
            }

            // This will cause our PositionWithinCollection to change
            ViewableRecordCollection viewableRecordCollection = this.ParentCollection.ViewableRecords;
            if (viewableRecordCollection != null)
                viewableRecordCollection.OnRecordRefreshSortPosition(this);

            RecordCollectionBase prevParentCollection;
            RecordCollectionBase newParentCollection;

            prevParentCollection = prevRecordCollection;
            newParentCollection = this.ParentCollection;

            if (newParentCollection != prevParentCollection)
            {
                RecordManager.DirtySummaryResults(null, null, prevParentCollection, null);
                RecordManager.DirtySummaryResults(null, null, newParentCollection, null);
            }
        }

        #endregion RefreshSortPosition

        #region ResetExpansionIndicatorVisibility

		/// <summary>
		/// Resets the ExpansionIndicatorVisibility property of the record
		/// </summary>
		/// <remarks>
		/// <para class="body">Calling this method will allow the record to determine its ExpansionIndicatorVisibility.</para>
		/// </remarks>
		public void ResetExpansionIndicatorVisibility()
		{
            // Compare the new resolved value to the previous explicit value.
            // If it's different fire the notification.
            if (this._explicitExpansionIndicatorVisibility.HasValue)
            {
                Visibility oldVisibility = this._explicitExpansionIndicatorVisibility.Value;

                this._explicitExpansionIndicatorVisibility = null;

                if (oldVisibility != this.ExpansionIndicatorVisibility)
                    this.RaisePropertyChangedEvent("ExpansionIndicatorVisibility");
            }
		}

        #endregion ResetExpansionIndicatorVisibility

        #endregion //Public Methods

        #region Internal Methods

        #region BumpCellLayoutVersion

        /// <summary>
		/// Raises a change notification for the cell layout version when the record has an associated presenter.
		/// </summary>
		internal void BumpCellLayoutVersion()
		{
            if (this._associatedRecordPresenter != null)
            {
                this.RaisePropertyChangedEvent("CellLayoutVersion");
            }
		}
		#endregion //BumpCellLayoutVersion

        #region CalculateExtraOffsetInGroupBy

		/// <summary>
		/// Calculates the extra offset of the record caused by the group by levels above it.
		/// </summary>
		/// <param name="isHeader">If this record is a header</param>
		/// <returns>The extra offset in the group.</returns>
		internal double CalculateExtraOffsetInGroupBy(bool isHeader)
		{
            HeaderRecord headerRecord = this as HeaderRecord;
			if (null != headerRecord)
			{
                Record parentRecord = headerRecord.RecordForLayoutCalculations;
				if (null != parentRecord && parentRecord != this)
					return parentRecord.CalculateExtraOffsetInGroupBy( isHeader );
				else
					return 0;
			}

            if (this.FieldLayout.HasGroupBySortFields)
            {
                DataPresenterBase dp = this.DataPresenter;

                if (null == dp)
                    return 0;

                if (dp.IsReportControl)
                {
                    TabularReportView view = dp.CurrentViewInternal as TabularReportView;

                    if (null == view)
                        return 0.0;

                    double indent = view.LevelIndentation;
                    return indent * Math.Max(0, this.FieldLayout.SortedFields.CountOfGroupByFields - this.NestingDepthOfGroupByRcds);
                }

                GroupByRecord parentGroupByRecord = this.ParentRecord as GroupByRecord;
                RecordManager rm = this.RecordManager;
                bool adjustForThisRecord = false;

                if (null == parentGroupByRecord)
                {
                    if (this is FilterRecord || this is SummaryRecord || this is GroupByRecord)
                    {
                        if (null != rm && rm.Groups.Count > 0)
                        {
                            parentGroupByRecord = rm.Groups[0];
                            adjustForThisRecord = true;
                        }
                    }
                }

                if (null == parentGroupByRecord)
                    return 0.0;

                double extraOffset = this._fieldLayout.TemplateDataRecordCache.GetRecordOffset(parentGroupByRecord, true);

                int groupByCount = this.FieldLayout.SortedFields.CountOfGroupByFields;

                if (rm.HasGroups && rm.Groups[0].RecordType == RecordType.GroupByFieldLayout)
                    groupByCount++;

                if (!adjustForThisRecord)
                    groupByCount = Math.Max(0, groupByCount - this.NestingDepthOfGroupByRcds);

                extraOffset *= groupByCount;

				if ( 0 < groupByCount && this.FieldLayout.GroupByExpansionIndicatorVisibilityResolved == Visibility.Collapsed )
					extraOffset -= this._fieldLayout.TemplateDataRecordCache.GetRecordOffset(parentGroupByRecord, true);

                extraOffset += groupByCount *
                    this._fieldLayout.TemplateDataRecordCache.GetNestedContentChrome(parentGroupByRecord, true);

                // if the first record has a collapsed expansion
                // indicator then reduce by the expansion indicator size
                if (rm.Sorted.Count > 0 && !isHeader)
                {
                    Record firstSortedRecord = rm.Sorted[0];

                    if (firstSortedRecord.ExpansionIndicatorVisibility == Visibility.Collapsed)
                    {
                        if (this._fieldLayout.IsHorizontal)
                            extraOffset -= this._fieldLayout.ExpansionIndicatorSize.Height;
                        else
                            extraOffset -= this._fieldLayout.ExpansionIndicatorSize.Width;
                    }
                }

                return extraOffset;
            }

			return 0;
		}

		#endregion

		/// <summary>
		/// Calculates the flat view indent of this record.
		/// </summary>
		/// <returns>The indent amount.</returns>
		internal double CalculateFlatViewIndent()
		{
			HeaderRecord headerRecord = this as HeaderRecord;
			if (null != headerRecord)
			{
                // Header records are sized to their parent's, so use its indent
                Record parentRecord = headerRecord.RecordForLayoutCalculations;

				if (parentRecord == this || parentRecord == null)
					return 0;

				return parentRecord.CalculateFlatViewIndent();

			}

            double extraOffset = 0.0;
            Record parentRecordOfThis = this.ParentRecord;

            if (null == parentRecordOfThis)
                return extraOffset;

            // first add in the nested record offset
            extraOffset += parentRecordOfThis.FieldLayout.TemplateDataRecordCache.GetNestedContentChrome(parentRecordOfThis, true);

            FieldLayout parentFl = parentRecordOfThis.FieldLayout;

            // if the expansion indicator is not collapsed then add its size into the offset
            if (parentRecordOfThis.ExpansionIndicatorVisibility != Visibility.Collapsed)
                extraOffset += parentFl.IsHorizontal
                    ? parentFl.ExpansionIndicatorSize.Height
                    : parentFl.ExpansionIndicatorSize.Width;

            // now pick up any offset from our ancestors
            extraOffset += parentRecordOfThis.CalculateFlatViewIndent();

            return extraOffset;
		}

		/// <summary>
		/// Calculates the offset from the near edge of this record to the near edge of its content.
		/// </summary>
		/// <returns></returns>
		internal double CalculateNestedRecordContentNearOffset()
		{
            // The content of HeaderRecords is sized to their parent's, so start with the record used for layout calculations
            Record rcd = this.RecordForLayoutCalculations;

			DataPresenterBase dp = rcd.DataPresenter;
			double offset = 0;

			while ( null != rcd )
			{
				FieldLayout fl = rcd.FieldLayout;

				double ncc = fl.TemplateDataRecordCache.GetRecordOffset(rcd, true);
				Size expIndSize = fl.ExpansionIndicatorSize;
				double expSize = fl.IsHorizontal ? expIndSize.Height : expIndSize.Width;

				if ( ncc >= expSize && 
					rcd.ExpansionIndicatorVisibility == Visibility.Collapsed )
				{
					ncc -= expSize;
				}

				if ( null != dp && dp.IsFlatView )
					return ncc + this.CalculateFlatViewIndent();

				offset += ncc;

				Record parent = rcd.ParentRecord;
				if ( null != parent )
				{
					offset += rcd.ParentRecord.FieldLayout.TemplateDataRecordCache.GetNestedContentChrome(parent, true);
				}

				rcd = parent;
			}

			return offset;
		}

		/// <summary>
		/// Worker method the changes the visibility of a record.
		/// </summary>
		/// <param name="newVisibility">The new visibility or null if it should not be used.</param>
		/// <param name="newFilterState">What the new filter state should be or null if it should not be used.</param>
		internal void ChangeVisibilityHelper(Nullable<Visibility> newVisibility, Nullable<Record.FilterState> newFilterState)
		{
			RecordCollectionBase parentCol = this.ParentCollection;
			ViewableRecordCollection viewableRecords = parentCol.ViewableRecords;

			int prevIndex = -1;
			bool noCollectionNotifications = 
				null == viewableRecords || 
				false == viewableRecords.ShouldRaiseCollectionNotifications;

			Visibility prevResolved = Visibility.Visible;

			if ( false == noCollectionNotifications && null != viewableRecords )
			{
				prevResolved = this.GetVisibilityResolved(false);

				if (prevResolved != Visibility.Collapsed)
				{
					prevIndex = viewableRecords.GetIndexOf(this, false);
				}
				
			}

			if ( newVisibility != null )
				this._visibility = (Visibility)newVisibility;

			if ( null != newFilterState )
				this._cachedFilterState = (Record.FilterState)newFilterState;

			// The visibility change can change the scroll count
			this.DirtyScrollCount();

			FieldLayout fieldlayout = this._fieldLayout;

			bool summaryValueChanged = false;
			if ( null != fieldlayout &&
				Events.CalculationScope.FilteredSortedList == fieldlayout.CalculationScopeResolved )
			{
				RecordManager.DirtySummaryResults(this, null, null, null);
				summaryValueChanged = true;
			}

			if ( null != this._fieldLayout )
				this._fieldLayout.AutoSizeInfo.OnRecordVisibilityChanged(this);

			if ( false == noCollectionNotifications && null != viewableRecords )
			{
				viewableRecords.OnRecordVisibilityChanged(this, prevResolved, prevIndex);
			}

			if ( newVisibility != null )
				this.RaisePropertyChangedEvent("Visibility");

			this.RaisePropertyChangedEvent("VisibilityResolved");

			if ( summaryValueChanged )
				GridUtilities.NotifyCalcAdapter(this.DataPresenter, this, "Visibility", null);
		}

        /// <summary>
        /// Clears the cached layout of the cells associated with this record.
        /// </summary>
        internal void ClearSizeToContentManager()
        {
            this.ClearSizeToContentManager(null);
        }

        /// <summary>
        /// Clears the cached layout of the cells associated with this record.
        /// </summary>
        /// <param name="cell">The cell whose size changed.</param>
        internal void ClearSizeToContentManager(Cell cell)
		{
			if (null != this._layoutManager)
			{
				((LayoutManagerBase)this._layoutManager).InvalidateLayout();

				this.BumpCellLayoutVersion();
			}
		}

        #region CloneForExport

        /// <summary>
        /// Copies the settings from the associated record
        /// </summary>
        /// <param name="associatedRecord"></param>
        /// <param name="options"></param>
        internal virtual void CloneAssociatedRecordSettings(Record associatedRecord, IExportOptions options)
        {
            this._description = associatedRecord._description;

			this._fixedLocation = associatedRecord._fixedLocation;
            
            this._separatorVisibility = associatedRecord._separatorVisibility;
            
            this._enabled = associatedRecord._enabled;

            this._tag = associatedRecord._tag;

            this._selected = associatedRecord._selected;

            if (options != null && options.ExcludeExpandedState == false)
            {
				// Records that were only expanded to reveal their filtered in descendants
				// don't pass on their expanded state
				if (associatedRecord._expandedToRevealFilteredInDescendants == false)
					this._isExpanded = associatedRecord._isExpanded;
            }
            else
            {
                this._isExpanded = true;
            }

			if (options == null || options.ExcludeRecordVisibility == false)
				this.Visibility = associatedRecord._visibility;
			
			if (options == null || options.ExcludeRecordFilters == false)
				this._cachedFilterState = associatedRecord._cachedFilterState;

            // Copy the cell sizes of the associated record's layout manager unless the export
            // options exclude record sizing.
            if (null != associatedRecord._layoutManager &&
                options is ReportViewBase &&
                !((ReportViewBase)options).ExcludeRecordSizing)
            {
                FieldGridBagLayoutManager thisLayoutManager = this.GetLayoutManager(true);
                DataPresenterExportControlBase dpecb = this.DataPresenter as DataPresenterExportControlBase;
                if (null != dpecb)
                {
                    foreach (ILayoutItem layoutitm in ((LayoutManagerBase)associatedRecord._layoutManager).LayoutItems)
                    {
                        CellLayoutItem cellla = layoutitm as CellLayoutItem;

                        if (null != cellla)
                        {
                            FieldItem clonedfld = dpecb.GetClonedField(cellla.Field);
                            CellLayoutItem thisCella = thisLayoutManager.GetLayoutItem(clonedfld, cellla.IsLabel) as CellLayoutItem;
                            if (null != thisCella)
                            {
                                thisCella.InitializeFrom(cellla);
                            }
                        }
                    }
                }
            }
		}

        #endregion // CloneForExport

        #region DirtyFilterState

		// Called from the RecordCollection.DirtyFilterState() method - DirtyFilterState()
		internal void DirtyFilterState()
		{
			this.DirtyFilterState( true );
		}

		// Called from the RecordCollection.DirtyFilterState() method - DirtyFilterState()
		internal void DirtyFilterState( bool reevaluate)
		{
            if (Record.FilterState.NeverFilter != this._cachedFilterState
                && (this._cachedFilterState & Record.FilterState.NeedsToRefilter) == 0)
            {
                if ((this._cachedFilterState & Record.FilterState.FilterSuspended) == 0)
                    this._cachedFilterState |= Record.FilterState.NeedsToRefilter;

				if (reevaluate)
					this.InternalIsFilteredOutHelper(true);

                if ((this._cachedFilterState & Record.FilterState.Hide) != 0 &&
                    (this._cachedFilterState & Record.FilterState.NeedsToRefilter) != 0)
				    this.DirtyScrollCount();
            }
		}

        #endregion // DirtyFilterState

        #region DirtyScrollCount

        /// <summary>
        /// Dirtys the count of records occupying scroll positions for this record and its parent
        /// record chain.
        /// </summary>
        internal void DirtyScrollCount()
        {
			if ( null != this._parentCollection )
                this._parentCollection.SparseArray.NotifyItemScrollCountChanged(this);
        }

        #endregion //DirtyScrollCount

        #region EnsureAncestorsAreExpanded
        //  This routine makes the record visible when it is hidden by its collapsed ancestors.
        internal void EnsureAncestorsAreExpanded()
        {
            if (false == this.IsAncestorChainExpanded)
            {                
                Record parentRecord = this.ParentRecord;
                while (null != parentRecord)
                {
                    if (false == parentRecord._isExpanded)
                        parentRecord.IsExpanded = true;

                    parentRecord = parentRecord.ParentRecord;
                }
            }
        } 
        #endregion // EnsureAncestorsAreExpanded

        #region EnsureFilteringEvaluated
        internal virtual void EnsureFiltersEvaluated()
        {
        }

        #endregion // EnsureFilteringEvaluated

        #region ExpandCollapse

        /// <summary>
        /// Expand or collapse the record's child records.
        /// </summary>
		/// <param name="expand">True to expand the record, false to collapse it.</param>
		/// <param name="addToUndo">True if the operation should be added to the undo history.</param>
		/// <param name="calledFromTreeFiltering">Indicates that this is called while filtering a tree.</param>
		/// <returns>True if the state was changed.</returns>
        internal bool ExpandCollapse( bool expand, bool addToUndo, bool calledFromTreeFiltering = false )
		{
			if (calledFromTreeFiltering)
			{
				// This shouldn't be called on an expandable field record
				if (this.RecordType == RecordType.ExpandableFieldRecord)
					return false;

				// Keep track of whether we expanded the record so that
				// we know if we should restore its expanded state to false when we
				// are done filtering
				if (expand)
				{
					if (this.IsExpanded == false)
						this._expandedToRevealFilteredInDescendants = true;
				}
				else
				{
					if (this._expandedToRevealFilteredInDescendants)
						this._expandedToRevealFilteredInDescendants = false;
					else
					{
						// Only collapse records that were expanded by the filtering
						return false;
					}
				}
			}
			else
			{
				// if we are called with calledFromTreeFiltering false then
				// we should always reset the flag.
				this._expandedToRevealFilteredInDescendants = false;
			}

			if (expand)
				this.LoadVirtualData();

			if ( this.IsExpanded == expand ) 
			{
				this._isExpanded = expand;
				return false;
			}

			DataPresenterBase dpb = this.DataPresenter;

			if ( null == dpb )
				return false;

            return dpb.OnRecordExpandStateChanged( this, expand, addToUndo );
		}

        #endregion //ExpandCollapse

        #region FireInitializeRecord

		/// <summary>
		/// Raises the DataPresenterBase.InitializeRecord event.
		/// </summary>
		internal void FireInitializeRecord()
		{
			FireInitializeRecord(false, false);
		}

		/// <summary>
		/// Raises the DataPresenterBase.InitializeRecord event.
		/// </summary>
		/// <param name="reInitialize"></param>
		/// <param name="sortValueChanged"></param>
		internal void FireInitializeRecord(bool reInitialize, bool sortValueChanged)
		{
			if ( this is HeaderRecord )
				return;

            this.DataPresenter.RaiseInitializeRecord(this, reInitialize, sortValueChanged);

			// History entries are created for the current values of the cells whose
			// data value changed scope is set to all records.
            if (this is DataRecord && !reInitialize && this.FieldLayout != null)
			{
                List<Field> fieldsWithCustomInitializeRecord = this.FieldLayout.Fields.FieldsWithDataValueChangedScopeSetToAllRecords;
				foreach (Field field in fieldsWithCustomInitializeRecord)
				    ((DataRecord)this).Cells[field].AddDataValueChangedHistoryEntryForCurrentValue();
			}
		}

        #endregion //FireInitializeRecord

        #region FocusIfActive

        internal void FocusIfActive()
        {
            if (this.IsActive)
            {
                RecordPresenter recordPresenter = this.AssociatedRecordPresenter;
                if (recordPresenter != null)
                    recordPresenter.FocusIfAppropriate();
            }
        }

        #endregion FocusIfActive

        #region GetLayoutManager

        internal FieldGridBagLayoutManager GetLayoutManager(bool createIfNull)
        {
            if (createIfNull && this._layoutManager == null)
            {
                FieldLayout cp = this._fieldLayout;

                if (null != cp)
                {
                    this._layoutManager = cp.CellLayoutManager.Clone();
                    this._layoutManager.Record = this;
                }
            }

            if (null != this._layoutManager)
                this._layoutManager.VerifyLayout();

            return this._layoutManager;
        }

        #endregion //GetLayoutManager	

        #region GetOverallScrollPosition

        internal int GetOverallScrollPosition(bool ignoreHiddenItemState, ref bool isRecordHidden)
        {
            return this.GetOverallScrollPosition(ignoreHiddenItemState, false, ref isRecordHidden);
        }

        internal int GetOverallScrollPosition(bool ignoreHiddenItemState, bool getMinOfRecordAndFirstChild, 
            ref bool isRecordHidden)
        {
            if (null == this._parentCollection)
                return -1;

            Visibility recordVisibility = this.VisibilityResolved;

            if (!ignoreHiddenItemState && recordVisibility == Visibility.Collapsed)
                return -1;

			ViewableRecordCollection parentViewableRecords = this._parentCollection.ViewableRecords;
            if (null == parentViewableRecords)
                return -1;
            
			if ( this.IsSpecialRecord )
			{
                RecordManager rm = this.RecordManager;

                if (null == rm)
                    return -1;

				if (rm.SortedInternal == this._parentCollection ||
					rm.GroupsInternal == this._parentCollection)
				{
					// we only should return an overall position if the 
					// record is contained in the current collection
					if ( rm.CurrentInternal != this._parentCollection )
						return -1;
				}
			}

			int scrollPosition = 0;

            Record parentRecord = this.ParentRecord;

            if (null != parentRecord)
            {
                if (!parentRecord.IsExpanded || parentRecord.IsSpecialRecord)
                {
                    if (ignoreHiddenItemState)
                        isRecordHidden = true;
                    else
                        return -1;
                }

                // Get the scroll position of the first child of the parent record.
                scrollPosition = parentRecord.GetOverallScrollPosition(ignoreHiddenItemState, true, ref isRecordHidden);

                if (isRecordHidden)
                    return scrollPosition;

                if (scrollPosition < 0)
                    return -1;

                if (parentRecord.OccupiesScrollPosition == true && this.AreChildrenAfterParent == true)
                    scrollPosition++;
            }

            isRecordHidden = isRecordHidden || recordVisibility == Visibility.Collapsed;

            int parentViewableScrollPos = parentViewableRecords.GetScopedScrollIndexOfRecord(
                this, ignoreHiddenItemState, getMinOfRecordAndFirstChild);

            if (parentViewableScrollPos < 0)
                return -1;

            scrollPosition += parentViewableScrollPos;

            return scrollPosition;
        }
        #endregion // GetOverallScrollPosition

        #region GetRecordInParentChainContainedInCollection

        internal Record GetRecordInParentChainContainedInCollection(RecordCollectionBase collection)
        {
            if (this._parentCollection == collection)
                return this;

            Record parent = this.ParentRecord;

            if (null != parent)
                return parent.GetRecordInParentChainContainedInCollection(collection);

            return null;
        }

        #endregion // GetRecordInParentChainContainedInCollection

        #region GetVisibilityResolved

		internal Visibility GetVisibilityResolved(bool verifyFiltering)
		{
			if (InternalIsFilteredOutHelper(verifyFiltering) &&
				(this._cachedFilterState & Record.FilterState.Hide) != 0)
			{
                if (!this._isVisibleWhenFilteredOut)
    				return Visibility.Collapsed;

                return Visibility.Visible;
			}
			
			return this._visibility;
		}

        #endregion GetVisibilityResolved

        #region FilterStateChanged_RaiseNotificationsHelper

        private void FilterStateChanged_RaiseNotificationsHelper
            (Record.FilterState oldFilterState, Record.FilterState newFilterState, bool raiseVisibilityResolvedNotification)
        {
            if (oldFilterState != newFilterState)
            {
                bool filteredInOutFlagsChanged = 
                        (oldFilterState & Record.FILTERED_IN_OUT_FLAGS) != (newFilterState & Record.FILTERED_IN_OUT_FLAGS);

                bool filterActionFlagsChanged = 
                        (oldFilterState & Record.FILTER_ACTION_FLAGS) != (newFilterState & Record.FILTER_ACTION_FLAGS);

                bool filteredOutFlagChanged = 
                        (oldFilterState & Record.FilterState.FilteredOut) != (newFilterState & Record.FilterState.FilteredOut);

                if (raiseVisibilityResolvedNotification && (filteredOutFlagChanged || filterActionFlagsChanged))
                {
                    if ((oldFilterState & Record.FilterState.Hide) != 0 || (newFilterState & Record.FilterState.Hide) != 0)
                    {
                        this._cachedFilterState &= ~Record.FilterState.NeedsToRefilter;
                        this._cachedFilterState &= ~Record.FilterState.ForceFilterEvaluation;

                        this.ChangeVisibilityHelper(null, newFilterState);
                    }
                }

                this._cachedFilterState = newFilterState;

                if (filteredInOutFlagsChanged)
                {
                    this.RaisePropertyChangedEvent("IsFilteredOut");
                }

                if (filteredOutFlagChanged || filterActionFlagsChanged)
                {
                    if ((oldFilterState & Record.FilterState.Disable) != 0 || (newFilterState & Record.FilterState.Disable) != 0)
                    {
                        this.RaisePropertyChangedEvent("IsEnabledResolved");
                    }
                }

                if (filterActionFlagsChanged)
                {
                    this.RaisePropertyChangedEvent("FilterAction");
                }

                if (filteredOutFlagChanged)
                {
                    if (this._fieldLayout != null)
                        this._fieldLayout.AutoSizeInfo.OnRecordVisibilityChanged(this);

                    // Keep track of which DataRecords are filtered out
                    RecordManager recordManager = this.RecordManager;
                    FilteredDataItemsCollection filteredInDataItemsCollection = 
                        (recordManager != null ? recordManager.FilteredInDataItemsIfAllocated : null);

                    if ( filteredInDataItemsCollection != null && this.IsDataRecord)
                        filteredInDataItemsCollection.OnRecordFilteredOutStateChanged((DataRecord)this);
                }
            }
        }

        #endregion // FilterStateChanged_RaiseNotificationsHelper

        #region InternalSetFilterState

        // Sets the filter state calculated by the caller, adding the flag for the resolved filter action,
        // and raises the related notifications.
        internal void InternalSetFilterState(Record.FilterState newState, bool raiseVisibilityResolvedNotification)
        {
            if (Record.FilterState.NeverFilter != newState)
            {
                Record.FilterState actionState;
                RecordFilterAction filterAction = this._fieldLayout.FilterActionResolved;
                switch (filterAction)
                {
                    case RecordFilterAction.Hide:
                        actionState = Record.FilterState.Hide;
                        break;

                    case RecordFilterAction.Disable:
                        actionState = Record.FilterState.Disable;
                        break;

                    case RecordFilterAction.DoNothing:
                        actionState = Record.FilterState.NoAction;
                        break;

                    case RecordFilterAction.ReduceOpacity:
                        actionState = Record.FilterState.ReduceOpacity;
                        break;

                    default:
                        actionState = 0;
                        break;
                }

                newState |= actionState;

                if ((this._cachedFilterState & Record.FILTER_ACTION_FLAGS) == 0)
                    this._cachedFilterState |= actionState;
            }

            if (this._cachedFilterState != newState && Record.FilterState.NeverFilter != this._cachedFilterState)
            {
                this.FilterStateChanged_RaiseNotificationsHelper(this._cachedFilterState, newState, raiseVisibilityResolvedNotification);
            }
        }
        #endregion // InternalSetFilterState

        #region InitializeAutomationPeer

        internal void InitializeAutomationPeer(RecordAutomationPeer peer)
        {
            this._automationPeer = new WeakReference(peer);
        }

        #endregion // InitializeAutomationPeer

        #region InitializeParentCollection

        // Allows a record's ParentCollection to be reset without having to remove
        // and regenerate the record.
        internal void InitializeParentCollection(RecordCollectionBase parentCollection)
        {
            if (parentCollection == null)
                throw new ArgumentNullException("parentCollection");

            if (parentCollection != this._parentCollection)
            {
                this._parentCollection = parentCollection;

                this.RaisePropertyChangedEvent("ParentRecord");
            }
        }

        #endregion //InitializeParentCollection	

        #region InternalSelect

        internal void InternalSelect(bool value)
        {
            if (this._selected != value)
            {
                this._selected = value;

                this.RaiseAutomationIsSelectedChanged();

                this.RaisePropertyChangedEvent("IsSelected");
            }
        }
        #endregion // InternalSelect

        internal bool InternalIsFilteredOutHelper( bool verify)
        {
            if ( verify )
                this.EnsureFiltersEvaluated();

            return (this._cachedFilterState & Record.FilterState.FilteredOut) != 0;
        }

        internal bool? InternalIsFilteredOutNullableHelper( bool verify)
        {
            if ( verify )
                this.EnsureFiltersEvaluated();

            if ((this._cachedFilterState & Record.FilterState.FilteredOut) != 0)
            {
                return true;
            }
            else if ((this._cachedFilterState & Record.FilterState.FilteredIn) != 0)
            {
                return false;
            }

            return null;
        }

        #region InvalidateExpansionIndicatorVisibility

		/// <summary>
		/// Invalidates the ExpansionIndicatorVisibility property of the record and causes calculations to be re-evaluated
		/// </summary>
		internal void InvalidateExpansionIndicatorVisibility()
		{
			this.RaisePropertyChangedEvent("ExpansionIndicatorVisibility");
		}

        #endregion //InvalidateExpansionIndicatorVisibility	
    
        #region InvalidateHasChildren

		/// <summary>
		/// Invalidates the HasChildren property of the record
		/// </summary>
		internal void InvalidateHasChildren()
		{
			this.RaisePropertyChangedEvent("HasChildren");
		}

		#endregion //InvalidateHasChildren

        #region InvalidatePeer

		internal void InvalidatePeer()
		{
			RecordAutomationPeer peer = this.AutomationPeer;
			if ( peer != null )
				Infragistics.AutomationPeers.AutomationPeerHelper.InvalidateChildren(peer);
		}

        #endregion //InvalidatePeer	
    
        #region IsFixedLocationAllowed

        /// <summary>
        /// Returns whether the specified <see cref="FixedRecordLocation"/> is allowed as a 
        /// value for this instance's <see cref="Record.FixedLocation"/> property.
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        internal bool IsFixedLocationAllowed(FixedRecordLocation location)
        {
            // Records that shouldn't be fixable override the CanFixedStatusBeChanged property instead.
            return true;
        }

        #endregion //IsFixedLocationAllowed	
    
        #region IsSiblingOf

        internal bool IsSiblingOf(Record record)
        {
            return record != null && this._parentCollection == record._parentCollection;
        }
        #endregion // IsSiblingOf

        #region IsTrivialAncestorOf

        internal bool IsTrivialAncestorOf(Record record)
        {
            if (this == record)
                return true;

            if (null != record)
            {
                Record parent = record.ParentRecord;

                return null != parent && this.IsTrivialAncestorOf(parent);
            }

            return false;
        }
        #endregion // IsTrivialAncestorOf

        #region LoadVirtualData

        internal void LoadVirtualData()
        {
            RecordManager rm = this.RecordManager;

            GroupByRecord rcd = this as GroupByRecord;

            if (null != rm && rcd != null)
            {
                GroupInfo group = rcd.CommonValueInternal as GroupInfo;

                if (null != group)
                {
                    CollectionViewGroup cvGroup =
                        group is CollectionViewGroupInfo
                        ? ((CollectionViewGroupInfo)group).CollectionViewGroup
                        : null;

                    // Only create a synchronizer for groups that come from a collection view.
                    if (cvGroup != null)
                    {
                        if (!cvGroup.IsBottomLevel)
                            VUtils.CreateGroupByRecordsSynchronizerHelper(rm._sortedFieldsToCollectionViewSynchronizer, rcd.ChildRecords, cvGroup.Items);
                        else
                            VUtils.CreateDataRecordsSynchronizerHelper(rcd.ChildRecords, cvGroup.Items);
                    }
                }
            }
        }
        #endregion LoadVirtualData

        internal virtual void OnActiveRecordChanged()
        {
            this.RaisePropertyChangedEvent("IsActive");
        }

        #region Internal On<event>Changed methods

		internal virtual void OnAssociatedRecordPresenterChanged()
		{
		}

		// Raises notification when the active cell changed on this record.
		internal void OnActiveCellChanged()
		{
			this.RaisePropertyChangedEvent("ActiveCell");
		}

		internal void OnCellSelectionChange()
		{
		    this.RaisePropertyChangedEvent("CellSelection");
		}

        internal void OnRemoved(bool canBeReloaded)
        {
            // Reset Selected to false when records are removed from the list.
            if (this._selected)
            {
                this._selected = false;

                if (canBeReloaded)
                {
                    RecordPresenter recordPresenter = this.AssociatedRecordPresenter;

                    if (null != recordPresenter)
                    {
                        recordPresenter.OnRecordRemoved();

                        // Changing the _selected variable to false doesn't raise this
                        // automation event. 
                        this.RaiseAutomationIsSelectedChanged();
                    }
                }
            }
        }

        internal void OnViewableChildRecordsChanged()
        {
            this.RaisePropertyChangedEvent("ViewableChildRecords");

            // When this record has been cleaned up, it no longer has an automation peer.
            if (this._automationPeer != null &&
                this._automationPeer.IsAlive &&
                this._automationPeer.Target != null)
            {
                AutomationPeer peer = this._automationPeer.Target as AutomationPeer;
				if (peer != null)
				{
					var recordPeer = peer as RecordAutomationPeer;

					// Let the peer close its child records peer just before we notify that the structure has changed
					if (recordPeer != null)
						recordPeer.ClearChildRecordsPeer();

					peer.RaiseAutomationEvent(AutomationEvents.StructureChanged);
					peer.InvalidatePeer();
					peer.ResetChildrenCache();
				}
			}
		}

        internal bool RaiseAutomationSelectedChange(AutomationEvents eventId)
        {
            AutomationPeer peer = this.AutomationPeer;

            if (peer != null)
            {
                peer.RaiseAutomationEvent(eventId);
                return true;
            }

            return false;
        }

        internal void RaiseAutomationIsSelectedChanged()
        {
            AutomationPeer peer = this.AutomationPeer;

            if (null != peer)
            {
                peer.RaisePropertyChangedEvent(
                    SelectionItemPatternIdentifiers.IsSelectedProperty,
                    !this._selected, this._selected);
            }
        }

        internal void RaisePropertyChangedEventInternal(string propertyName)
        {
            this.RaisePropertyChangedEvent(propertyName);
        }
        #endregion // Internal On<Event>Changed Methods

		#region ResumeFiltering

		internal void ResumeFiltering(bool verify)
		{
			this._cachedFilterState |= Record.FilterState.NeedsToRefilter;
			this._cachedFilterState &= ~Record.FilterState.FilterSuspended;

			if (verify)
				this.InternalIsFilteredOutHelper(verify);
		}

		#endregion // ResumeFiltering

        #region SetIsExpanded
        /// <summary>
        /// Sets the record's IsExpanded property.
        /// </summary>
        /// <param name="isExpanded"></param>
        /// <param name="recordsChanged"></param>
        /// <remarks>
        /// Warning: do not set the IsExpanded property of the record. Use this method instead.
        /// </remarks>
        internal void SetIsExpanded(bool isExpanded, List<Record> recordsChanged)
        {
            this._isExpanded = isExpanded;

            if (recordsChanged != null)
                recordsChanged.Add(this);

            if (isExpanded &&
                this.ParentRecord != null &&
                this.ParentRecord._isExpanded == false)
            {
                // We need to avoid changing the expanded state of the parent record
                // if this is a record that was expanded in an effort to reveal its filtered
                // in descendants.
                if (this._expandedToRevealFilteredInDescendants == false)
                    this.ParentRecord.SetIsExpanded(isExpanded, recordsChanged);
            }
            else if (isExpanded && this._fieldLayout != null)
            {
                this._fieldLayout.AutoSizeInfo.OnRecordExpanded(this);
            }

            this.OnIsExpandedStateChanged();
        }
        #endregion //SetIsExpanded

        internal bool SetIsVisibleWhenFilteredOut(bool newValue, bool invalidateOnChange = false)
        {
            if (this._isVisibleWhenFilteredOut != newValue)
            {
                if (!invalidateOnChange)
                {
                    this._isVisibleWhenFilteredOut = newValue;
                }
                else
                {
                    bool filteredOut = this.InternalIsFilteredOut_Verify;
                    this._isVisibleWhenFilteredOut = newValue;
                    if (filteredOut)
                    {
                        this.DirtyScrollCount();
                        return true;
                    }
                }
            }

            return false;
        }

		/// <summary>
		/// This method determines whether a <see cref="RecordPresenter"/> should collapse the specified cell if the cell doesn't have data, 
		/// or doesn't have a value assigned to it (is null).
		/// </summary>
		/// <param name="field"></param>
		/// <returns>Returns false by default.</returns>
		internal virtual bool ShouldCollapseCell(FieldItem field)
		{
			return false;
		}

        internal void SuspendActiveRecordFiltering()
        {
            if ((this._cachedFilterState & Record.FilterState.NeedsToRefilter) != 0)
            {
                DataPresenterBase dataPresenter = this.DataPresenter;
                if (dataPresenter != null && dataPresenter.ActiveRecord == this)
                {
                    FieldLayout fl = this.FieldLayout;
                    if (fl != null)
                    {
                        if ((this._cachedFilterState & Record.FilterState.ForceFilterEvaluation) != 0 ||
                            fl.ReevaluateFiltersOnDataChangeResolved)
                        {
                            this._cachedFilterState ^= Record.FilterState.NeedsToRefilter;

                            this._cachedFilterState &= ~Record.FilterState.ForceFilterEvaluation;

                            dataPresenter._activeRecordWithPendingDirtyFilterState = this;
                        }
                    }
                }
            }
        }

		#region SuspendFiltering

		internal void SuspendFiltering()
		{
			this._cachedFilterState &= ~Record.FilterState.NeedsToRefilter;
			this._cachedFilterState |= Record.FilterState.FilterSuspended;
		}

		#endregion // SuspendFiltering

        #region ToggleContainingCardCollapsedState

        /// <summary>
		/// Toggles whether this record causes its containing card to be collapsed.
		/// </summary>
		internal virtual bool ToggleContainingCardCollapsedState(bool addToUndo)
		{
			return false;
		}

		/// <summary>
		/// Toggles whether this record causes its containing card to hide its empty cells.
		/// </summary>
		/// <param name="addToUndo"></param>
		/// <returns></returns>
		internal virtual bool ToggleContainingCardEmptyCellsCollapsedState(bool addToUndo)
		{
			return false;
		}

        #endregion // ToggleContainingCardCollapsedState

        #region SortChildren

        internal abstract void SortChildren();

        #endregion // SortChildren

        #region VerifySortOrderOfChildren

        /// <summary>
        /// Resorts child records whose row should be rearranged based on sort comparer on the parent
        /// record's field layout.
        /// </summary>
        internal virtual void VerifySortOrderOfChildren() {}
        #endregion // VerifySortOrderOfChildren

        #endregion //Internal Methods	
    
        #region Private Methods

		private void CheckFixedAndExpandedStates()
		{
            if (this.IsExpanded && this.FixedLocation != FixedRecordLocation.Scrollable)
            {
                DataPresenterBase dp = this.DataPresenter;

                if (null != dp &&
                    dp.IsNestedDataDisplayEnabled &&
                    // We only want to apply logic below if the view supports nested records.
                    dp.CurrentViewInternal.SupportedDataDisplayMode != DataDisplayMode.Disabled &&
                    this.HasVisibleChildren)
                {
                    IViewPanelInfo viewPanelInfo = dp;
                    if ( null == this.ParentRecord && FixedRecordLocation.FixedToTop == this.FixedLocation )
                        viewPanelInfo.OverallScrollPosition = 0;
                    else
                    {
                        Record targetKeepVisible;

                        if (FixedRecordLocation.FixedToTop == this.FixedLocation)
                            targetKeepVisible = viewPanelInfo.GetRecordAtOverallScrollPosition(Math.Min(viewPanelInfo.OverallScrollCount - 1, this.OverallScrollPosition + 1));
                        else
                            targetKeepVisible = this;

                        dp.BringRecordIntoView(targetKeepVisible);
                    }
                }
            }
		}

		private Visibility GetExpansionIndicatorVisibilityBasedOnContent()
		{
            ExpandableFieldRecord rcd = this as ExpandableFieldRecord;
            
            if (null != rcd)
            {
                return rcd.CheckHasChildData()
                    ? Visibility.Visible
                    : Visibility.Hidden;
            }
            
            ViewableRecordCollection childRecords = this.ViewableChildRecordsIfNeeded;
			int count = childRecords != null? childRecords.Count : 0;

			if ( 0 == count )
				return Visibility.Hidden;

			if ( 1 == count )
			{
                // If the only child is an ExpandableFieldRecord then the expansion indicator
                // is based on whether the ExpandableFieldRecord has any child data.
                ExpandableFieldRecord efRecord = childRecords[0] as ExpandableFieldRecord;				
                if(null != efRecord && !efRecord.CheckHasChildData())
					return Visibility.Hidden;
			}

			return Visibility.Visible;
		}

		private void OnIsExpandedStateChanged()
		{
			this.DirtyScrollCount();

			if (this.IsExpanded)
				this.VerifySortOrderOfChildren();

			if (this.FixedLocation != FixedRecordLocation.Scrollable)
			{
				ViewableRecordCollection viewableRecords = this.ParentCollection.ViewableRecordsIfAllocated;

				if (viewableRecords != null)
					viewableRecords.DirtySpecialRecords(false);
			}

			AutomationPeer peer = this.AutomationPeer;

			if (peer != null)
			{
				peer.InvalidatePeer();
				peer.RaisePropertyChangedEvent(
					ExpandCollapsePatternIdentifiers.ExpandCollapseStateProperty,
					this.IsExpanded ? ExpandCollapseState.Collapsed : ExpandCollapseState.Expanded,
					this.IsExpanded ? ExpandCollapseState.Expanded : ExpandCollapseState.Collapsed);
			}

			this.RaisePropertyChangedEvent("IsExpanded");

			// If a record gets expanded and is fixed, we need to make sure we bring it into 
			// view if it was out of view.
			this.CheckFixedAndExpandedStates();
		}

		private void OnParentCollectionVersionChanged()
		{
			this.RaisePropertyChangedEvent("Index");
			this.RaisePropertyChangedEvent("VisibleIndex");
		}

        #endregion //Private Methods

        #endregion //Methods

        #region IViewableRecord Members

        object Infragistics.Collections.ISparseArrayMultiItem.GetItemAtScrollIndex(int scrollIndex)
        {
            bool occupiesScrollPosition = this.OccupiesScrollPosition;
            bool childrenAfterParent = this.AreChildrenAfterParent;

            if (0 == scrollIndex && occupiesScrollPosition && childrenAfterParent)
                return this;

            if (occupiesScrollPosition && childrenAfterParent)
                scrollIndex--;

            bool weAreCheckingChildren = false;

            if (this.IsExpanded && this.HasChildrenInternal)
            {
                weAreCheckingChildren = true;

                ViewableRecordCollection childRecords = this.ViewableChildRecords;
                int childScrollCount = childRecords.ScrollCount;
                if ( null != childRecords && scrollIndex < childScrollCount )
                {
					Record rcd = childRecords.GetRecordAtScrollPosition(scrollIndex);
					
					// mark the rm for scroll count recalculation
					if (rcd == null && childRecords.ScrollCount < childScrollCount)
						this.DirtyScrollCount();
					
					return rcd;
                }

                scrollIndex -= childScrollCount;
            }

            if (0 == scrollIndex && occupiesScrollPosition && !childrenAfterParent)
                return this;

            if (weAreCheckingChildren)
				this.DirtyScrollCount();

            return null;
        }

        int Infragistics.Collections.ISparseArrayMultiItem.ScrollCount { get { return this.ScrollCountInternal; } }

        #endregion

        #region ISparseArrayItem Members

        object Infragistics.Collections.ISparseArrayItem.GetOwnerData(Infragistics.Collections.SparseArray context)
        {
            throw new NotSupportedException(DataPresenterBase.GetString("LE_NotSupportedException_6"));
        }

        void Infragistics.Collections.ISparseArrayItem.SetOwnerData(object ownerData, Infragistics.Collections.SparseArray context)
        {
            throw new NotSupportedException(DataPresenterBase.GetString("LE_NotSupportedException_7"));
        }

        #endregion

		#region ISelectableItem

		bool ISelectableItem.IsDraggable
		{
			get { return false; }
		}

		bool ISelectableItem.IsSelectable
		{
			get { return this.IsSelectable; }
		}

		bool ISelectableItem.IsSelected
		{
			get { return this.IsSelected; }
		}

		bool ISelectableItem.IsTabStop
		{
			get { return this.IsEnabledResolved; }
		}
		
		#endregion //ISelectableItem	
    }

	#endregion //Record Class
}
