using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Text;
using System.Collections.Generic;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Internal;
using Infragistics.Shared;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// Represents a data record that was created because of group-by.
    /// </summary>
    /// <remarks>
    /// <para class="body">
    /// When data records are grouped using <see cref="Field.IsGroupBy">Field.GroupBy</see>,
    /// the <see cref="RecordManager"/> for the associated <see cref="FieldLayout"/> generates GroupByRecords. 
    /// Each GroupByRecord has a <see cref="Value"/> associated with it. This information is queriable
    /// from the client. GroupByRecords are dynamically generated and updated based on the data contents and
    /// the grouping <see cref="Field.SortOrder"/> for example. They expose read-only information; there
    /// are no properties that the user can change. To customize the UI processing, such as painting,
    /// from the client, use the GroupByRecordPresenter class in the <see cref="Record.RecordPresenters"/> collection.
    /// </para>
    /// <para class="body">
    /// GroupByRecords also display summary information. See <see cref="Field.Summaries"/>, <see cref="Field.GroupBySummaries"/>,
    /// <see cref="FieldLayout.Settings.GroupBySummaryDisplayMode"/>, <see cref="FieldLayout.PositionGroupBySummaries"/>, 
    /// <see cref="FieldLayout.Settings.GroupBySummaryPosition"/>, <see cref="SummaryResult"/>, <see cref="SummaryResultCollection"/>.
    /// </para>
    /// <seealso cref="DataRecord"/>
    /// <seealso cref="Field.IsGroupBy"/>
    /// <seealso cref="GroupByRecordPresenter"/>
    /// <seealso cref="Record.RecordPresenters"/>
    /// </remarks>
	public class GroupByRecord : Record
	{
		#region Member Variables

		private object		_commonValue;
		private Field		_field;
		private RecordCollection _records;

		// cached property for the description
		private DynamicResourceString _dynamicDesriptionString;

		private string _cachedDescriptionWithSummaries;

		#endregion // Member Variables

		#region Constructor
        
        /// <summary>
        /// Creates a GroupByRecord for the specified field.
        /// </summary>
        /// <param name="field">Field that this GroupByRecord represents a group for.</param>
        /// <param name="parentCollection">Parent collection this record is in.</param>
        /// <param name="commonValue">The value shared by the records in the group.</param>
		internal GroupByRecord(Field field, RecordCollectionBase parentCollection, object commonValue)
			: base( field.Owner, parentCollection, field.ExpandGroupByRecordsByDefaultResolved )
		{
			this._field = field;
			this._commonValue = commonValue;
        }

        /// <summary>
        /// Creates a GroupByRecord that doesn't represent any particular field but has common settings
        /// or is used as a place holder.
        /// </summary>
        /// <param name="layout">The field layout the record represents.</param>
        /// <param name="parentCollection">Parent collection this record is in.</param>
		internal GroupByRecord(FieldLayout layout, RecordCollectionBase parentCollection)
			: base( layout, parentCollection, layout.ExpandGroupByRecordsByDefaultResolved )
		{
            this._commonValue = layout;
        }
        #endregion // Constructor

		#region Base Class Overrides

		#region AssociatedField

		/// <summary>
		/// Associated field
		/// </summary>
		internal override Field AssociatedField
		{
			get { return this._field; }
        }
        #endregion //AssociatedField
    
        #region ChildRecordsInternal
        internal override RecordCollectionBase ChildRecordsInternal
        {
            get { return this.ChildRecords; }
        }
        #endregion //ChildRecordsInternal

        #region CreateRecordPresenter
        internal override RecordPresenter CreateRecordPresenter()
        {
            return new GroupByRecordPresenter();
        }
        #endregion // CreateRecordPresenter

        #region Description
        /// <summary>
        /// The description for the record
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Description
        {
            get
            {
                return this.GetDescriptionWithoutSummariesHelper();
            }
            set
            {
                base.Description = value;

                this.DirtyDescriptionWithSummaries();
            }
        }
        #endregion //Description

        #region EnsureFiltersEvaluated
        internal override void EnsureFiltersEvaluated()
        {
            if (Record.FilterState.NeverFilter != _cachedFilterState)
            {
                RecordCollectionBase parentCollection = this.ParentCollection;
                if (null != parentCollection)
                {
                    ViewableRecordCollection vc = parentCollection.ViewableRecords;

                    // if the viewable records evaluated the filters we should check whether we need to go on
                    // to evaluate the records.
                    if (null != vc && vc.EnsureFiltersEvaluated() && (_cachedFilterState & Record.FilterState.NeedsToRefilter) != 0)
                        this.ApplyFiltersHelper(true);
                }
            }
        }
        #endregion //EnsureFiltersEvaluated

        #region ApplyFiltersHelper
        internal void ApplyFiltersHelper(bool raiseNotifications)
        {
            // The evaluate would generate the filter results for the viewable records on the child collection.
            //
            RecordCollection childRecords = this.ChildRecords;
            ViewableRecordCollection vc;
            if (null != childRecords && null != (vc = childRecords.ViewableRecords) && vc.EnsureFiltersEvaluated())
            {
                #region Eager Loading
                // for collection view based grouping we load the data eagerly so that we can get the correct results as
                // all the records don't come into the view until items are requested. 
                RecordManager rm = childRecords.ParentRecordManager;
                if (null != rm &&
                    childRecords.SparseArray.Count == 0 &&
                    GroupByEvaluationMode.UseCollectionView == rm.GroupByEvaluationModeResolved &&
                    FilterEvaluationMode.Auto == rm.FilterEvaluationModeResolved)
                {
                    this.LoadVirtualData();
                }
                #endregion //Eager Loading

                bool allChildrenFilteredOut = vc.CountOfNonSpecialRecords == 0;

                this.ApplyFiltersHelper(allChildrenFilteredOut, raiseNotifications);
            }
        }

        internal void ApplyFiltersHelper(bool allChildrenFilteredOut, bool raiseNotifications)
        {
            if (RecordType.GroupByField == this.RecordType)
            {
                // The filter state only changes in logical mode when there are active filters.
                //
                #region Filter State Change Restricted to Logical Mode and Active Filters
                RecordManager rm = this.RecordManager;
                FieldLayout fl = this.FieldLayout;
                ResolvedRecordFilterCollection filters = null != rm ? rm.RecordFiltersResolved : null;
                bool hasActiveFilters = null != filters && null != fl && filters.HasActiveFilters(fl);
                FilterEvaluationMode mode = null != rm ? rm.FilterEvaluationModeResolved : FilterEvaluationMode.Auto;

                FilterState state;
                if (false == hasActiveFilters || FilterEvaluationMode.Manual == mode || FilterEvaluationMode.UseCollectionView == mode)
                    state = default(FilterState);
                else
                    state = allChildrenFilteredOut ? FilterState.FilteredOut : FilterState.FilteredIn; 
                #endregion //Filter State Change Restricted to Logical Mode and Active Filters

                this.InternalSetFilterState(state, raiseNotifications);
            }

            this.OnGroupingChanged();
        }
        #endregion //ApplyFiltersHelper
		
		#region GetAssociatedRecord

		/// <summary>
		/// When overridden returns the record from the View that is associated with the current record. Returns null if current view is a flat view.
		/// </summary>
		/// <returns>
		/// <see cref="Record"/> object that is associated with the current record. Returns null unless current view is a hierarchical view.
		/// </returns>
		/// <remarks>
		/// <para class="body">
		/// In essense, this method lets the records switch between flat view and hierarchical view. If current or the target view is flat, then this method returns null.
		/// </para>
		/// </remarks>
        /// <seealso cref="Record.SiblingIndex"/>
		/// <seealso cref="DataPresenterBase.IsFlatView"/>
		/// <seealso cref="DataPresenterBase.FlatRecords"/>
		/// <seealso cref="DataPresenterBase.ShowHierarchicalView()"/>
		/// <seealso cref="DataPresenterBase.ShowFlatView()"/>
		public override Record GetAssociatedRecord()
		{
			return this.ParentCollection.ParentRecordManager.GetAssociatedRecordInternal(this);
        }
		#endregion //GetAssociatedRecord

		#region HasChildrenInternal
		internal override bool HasChildrenInternal
		{
			get
			{
				// we always return true since we need to generate ChildRecords to find out anyway
				// so we might as well create them now in case they're asked for later
				return true;
			}
		} 
		#endregion //HasChildrenInternal
		
		#region IsStillValid
		internal override bool IsStillValid
		{
			get
			{
				// the group by field may have changed
				if (null == this.AssociatedField || false == this.AssociatedField.IsGroupBy)
					return false;

				return base.IsStillValid;
			}
		}
		#endregion //IsStillValid	

		#region RecordType

		/// <summary>
		/// Returns the static <see cref="DataPresenter.RecordType"/> for the record.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override RecordType RecordType
		{
			get 
			{
				if ( null == this._field )
					return Infragistics.Windows.DataPresenter.RecordType.GroupByFieldLayout;

				return Infragistics.Windows.DataPresenter.RecordType.GroupByField;
			}
		}
		#endregion //RecordType
		
        #region SortChildren
        internal override void SortChildren()
        {
            if ( null == this._records )
                return;

            this._records.VerifySortOrder( true );
        }

        #endregion //SortChildren	
    
		#region ToString
		/// <summary>
		/// Returns a string representation of this object.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append("GroupByRecord: ");
			sb.Append(this.Description);

			return sb.ToString();
		}
		#endregion //ToString

		#region VerifySortOrderOfChildren
		internal override void VerifySortOrderOfChildren()
		{
			if (null == this._field && this.RecordType != Infragistics.Windows.DataPresenter.RecordType.GroupByFieldLayout)
				return;

			// Only verify that the child records are in the sorted 
			// order if we have any child records
			//
			if ( false == this.HasChildrenInternal )
				return;

			this.SortChildren();
		}
		#endregion //VerifySortOrderOfChildren	
    
        #endregion // Base Class Overrides

        #region Internal Properties

        #region CommonValueInternal
        internal object CommonValueInternal
        {
            get
            {
                return this._commonValue;
            }
        }
        #endregion CommonValueInternal

        #region DynamicDesriptionString
        // cache dynamic descriptions instead of generating them on demand
        internal DynamicResourceString DynamicDesriptionString
        {
            get
            {
                return this._dynamicDesriptionString;
            }
            set
            {
                if (value != this._dynamicDesriptionString)
                {
                    this._dynamicDesriptionString = value;
                    this.RaisePropertyChangedEvent("Description");

                    this.DirtyDescriptionWithSummaries();
                }
            }
        }
        #endregion //DynamicDesriptionString
    	
		#endregion //Internal Properties	
    
		#region Public Properties

		#region ChildRecords

		/// <summary>
		/// Returns the child record collection.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RecordCollection ChildRecords
		{ 
			get
			{
				if (null == this._records )
				{
					this._records = new RecordCollection(this, this.ParentCollection.ParentRecordManager, this.FieldLayout);
				}

				return this._records;
			}
		}
	    #endregion //ChildRecords

		#region GroupByField

		/// <summary>
		/// Returns the associated field. Will return null for group-by record representing the field-layout.
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Field GroupByField 
		{ 
			get { return this._field; }
		}
	    #endregion //GroupByField

		#region DescriptionWithSummaries

		/// <summary>
		/// Gets the <see cref="Description"/> and a scope of the GroupByRecord's ChildRecords' summaries.
		/// </summary>
		/// <remarks>Only group by <see cref="Field"/>'s within this group may contribute to the scope of the GroupBy record's ChildRecords</remarks>
		public string DescriptionWithSummaries
		{
			get 
			{
				string descriptionWithSummaries = this.GetDescriptionWithSummaries();

				if ( descriptionWithSummaries != this._cachedDescriptionWithSummaries)
				{
					bool wasNull = this._cachedDescriptionWithSummaries == null;

					this._cachedDescriptionWithSummaries = descriptionWithSummaries;

					if ( wasNull == false )
						this.RaisePropertyChangedEvent("DescriptionWithSummaries");
				}

				return this._cachedDescriptionWithSummaries;
			}
		}
		#endregion //DescriptionWithSummaries
    
		#region IsFilteredOut

        /// <summary>
        /// Indicates whether this record or one of its children is exposed by the record collection.
        /// </summary>
        public bool? IsFilteredOut
        {
            get
            {
                return this.InternalIsFilteredOutNullable_Verify;
            }
        }
		#endregion //IsFilteredOut

		#region Value

		/// <summary>
		/// Value of this group-by record
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value
        {
            get
            {
                if (this._commonValue is GroupCommonValueWrapper)
                {
                    return ((GroupCommonValueWrapper)this._commonValue)._compareValue; 
                }

                GroupInfo groupInfo = this._commonValue as GroupInfo;

                if (null == groupInfo)
                    return this._commonValue;

                return groupInfo.Value;
            }
        }

		#endregion //Value

		#endregion //Public Properties
    
		#region Methods

		#region Internal Methods

		#region CreateSummaryRecord

		internal SummaryRecord CreateSummaryRecord()
		{
			return new SummaryRecord(this.FieldLayout, this.ChildRecords, SummaryDisplayAreaContext.InGroupByRecordsSummariesContext );
		} 
		#endregion // CreateSummaryRecord

		#region DirtyDescriptionWithSummaries
		internal void DirtyDescriptionWithSummaries()
		{
			this._cachedDescriptionWithSummaries = null;
			this.RaisePropertyChangedEvent("DescriptionWithSummaries");
		}
		#endregion //DirtyDescriptionWithSummaries

		#region DoesRecordMatchGroupHelper

		private bool DoesRecordMatchGroupHelper( DataRecord record, IGroupByEvaluator evaluator )
		{
			GroupByRecord groupByRecord = this;

			FieldLayout layout = this.FieldLayout;

			if ( layout != record.FieldLayout )
				return false;

			RecordType rt = this.RecordType;

			// For field layout group by's always return true
			//
			if ( rt == Infragistics.Windows.DataPresenter.RecordType.GroupByFieldLayout  )
			{
				return true;
			}

			Field field = groupByRecord._field;

			if (evaluator != null)
				return evaluator.DoesGroupContainRecord(this, record);

            IComparer comparer = field.SortComparerResolved;

			if ( null != comparer )
			{
				DataRecord dr = this.FindFirstDataRecord( );

				if ( null != dr )
				{
					return 0 == comparer.Compare(
						dr.GetCellValue(field, CellValueType.EditAsType),
						record.GetCellValue(field, CellValueType.EditAsType));
				}
			}

            object compareValue = groupByRecord.Value;
            object recordValue = record.GetCellValue( field, CellValueType.EditAsType );

			if ( null == compareValue )
				return null == recordValue;
			else if ( null == recordValue )
				return false;

			// Use the RecordsSortComparer class as that can handle things like case insensitive sorting as well using the 
			// Field's sorting settings.
			//
            return 0 == Infragistics.Windows.DataPresenter.RecordManager.RecordsSortComparer.DefaultCompare( compareValue, recordValue, 
                false, field );
		}
		#endregion //DoesRecordMatchGroupHelper

		#region DoesRecordMatchGroup

		internal bool DoesRecordMatchGroup( DataRecord record, bool recursive, IGroupByEvaluator evaluator ) 
		{
			bool ret = DoesRecordMatchGroupHelper( record, evaluator );
			
			if ( ret && recursive )
			{
				GroupByRecord parent = this.ParentRecord as GroupByRecord;	

				if ( null != parent )
				{
					return parent.DoesRecordMatchGroup( record );
				}
			}

			return ret;
		}

		internal bool DoesRecordMatchGroup( DataRecord record ) 
		{
			Field field = this._field;
			IGroupByEvaluator evaluator = field != null ? field.GroupByEvaluatorResolved : null;
			return this.DoesRecordMatchGroup(record, true, evaluator);
		}
		#endregion //DoesRecordMatchGroup

		#region FindFirstDataRecord

		internal DataRecord FindFirstDataRecord()
		{
			if ( this.ChildRecords.Count < 1 )
				return null;

			Record r = this.ChildRecords[0];

            GroupByRecord groupByRecord = r as GroupByRecord;

            if (null != groupByRecord)
                return groupByRecord.FindFirstDataRecord();

            return r as DataRecord;
		}
		#endregion //FindFirstDataRecord	

		#region GetDescriptionWithoutSummariesHelper
		private string GetDescriptionWithoutSummariesHelper()
		{
			// check to see if we have an explicit or dynamic description first
			//
			string description = base.Description;

			if (null != description && 0 < description.Length)
				return description;
			else
				if (null != this._dynamicDesriptionString)
				return this._dynamicDesriptionString.Value;

			CultureInfo cultureInfo = this.DataPresenter.DefaultConverterCulture;

			object formatParameter = null;

			GroupInfo groupInfo = this._commonValue as GroupInfo;

			switch (this.RecordType)
			{
				case Infragistics.Windows.DataPresenter.RecordType.GroupByField:
					{
						object value = this._commonValue;

						if (null != groupInfo)
						{
							// Allow the GroupByEvaluator to supply a description if returns non-null
							//
							if (string.IsNullOrEmpty(groupInfo.Description) == false)
								return groupInfo.Description;

							value = groupInfo.Value;
						}

						bool handled = false;

						if (value is GroupCommonValueWrapper)
						{
							GroupCommonValueWrapper groupCommonValueWrapper = (GroupCommonValueWrapper)value;

							// Pass the unwrapped value to the string.Format below instead of the wrapper.
							// This way the formatting will be handled better
							//
							formatParameter = value = groupCommonValueWrapper.ValueUnwrapped;
							handled = true;
						}

						if (false == handled)
						{
							// Only call CellTextConverterInfo.ConvertCellValue
							// if we have a field.
							//
							formatParameter = this._field != null 
								? CellTextConverterInfo.ConvertCellValue(value, this._field) 
								: value;
						}

						// Check for null value and use the provided caption instead
						//
						if (value == null && string.IsNullOrEmpty(formatParameter as string))
							formatParameter = DataPresenterBase.GetString("GroupByDescription_NullValue_Literal");
					}
					break;
				case Infragistics.Windows.DataPresenter.RecordType.GroupByFieldLayout:
					formatParameter = this.FieldLayout.Description;
					break;

				default:
					break;
			}

			string returnValue;

			if (null != formatParameter)
			{
				int childRecordCount;

				if (null != groupInfo)
				{
					childRecordCount = groupInfo.ChildCount;
				}
				else
				{
					ViewableRecordCollection viewableRecords = this.ChildRecords.ViewableRecords;
					childRecordCount = null != viewableRecords ? viewableRecords.CountOfNonSpecialRecords : this.ChildRecords.Count;
				}

				string format;

				if (1 == childRecordCount)
					format = global::SR.GetString("GroupByDescription_Format_OneChild");
				else
					format = global::SR.GetString("GroupByDescription_Format_NotOneChild");

				try
				{
					returnValue = string.Format(cultureInfo, format, formatParameter, childRecordCount);
				}
				catch (FormatException)
				{
					returnValue = format;
				}
			}
			else
			{
				return string.Empty;
			}

			return returnValue;
		}
		#endregion //GetDescriptionWithoutSummariesHelper

		#region GetDescriptionWithSummaries

		internal string GetDescriptionWithSummaries()
		{
			string description = Description;

			FieldLayout targetFL = this.FieldLayout;
			if (null != targetFL && GroupBySummaryDisplayMode.Text == targetFL.GroupBySummaryDisplayModeResolved)
			{
				string summariesText = this.GetSummariesText(", ");

				if (!String.IsNullOrEmpty(summariesText))
					description = description + " " + summariesText;
			}

			return description;
		}
		#endregion //GetDescriptionWithSummaries	
    
        #region GetSummaryResults

        internal IEnumerable<SummaryResult> GetSummaryResults()
		{
            RecordCollection records = this.ChildRecords;

            if (null != records)
            {
                SummaryResultCollection summaries = records.SummaryResults;
                if (null != summaries)
                    return SummaryDisplayAreaContext.InGroupByRecordsSummariesContext.Filter(summaries);
            }

			return null;
		}
		#endregion //GetSummaryResults	

		#region GetSummariesText

		internal string GetSummariesText( string separator )
		{
			IEnumerable<SummaryResult> summaryResults = this.GetSummaryResults();

			if ( null != summaryResults )
			{
				System.Text.StringBuilder sb = null;

				foreach ( SummaryResult sr in summaryResults )
				{
					string displayText = sr.DisplayText;
					Field field = sr.SourceField;

					string currentSeparator = separator;

					if ( null == sb )
					{
						sb = new System.Text.StringBuilder();
						currentSeparator = string.Empty;
					}

					// Only append to the string if we actually have a value.
					//
					if ( null != field && !string.IsNullOrEmpty( displayText ) )
					{
						sb.Append( currentSeparator );
						string fieldText = GridUtilities.ToString( field.Label, field.Name );
						sb.Append( fieldText ).Append( " " ).Append( displayText );
					}
					else if ( displayText != null )
					{
						sb.Append( currentSeparator ).Append( displayText );
					}
				}

				if (null != sb)
				{
					sb.Replace( "\r\n", " " );
					sb.Replace( '\n', ' ' );
					sb.Replace( '\r', ' ' );
					return sb.ToString();
				}
			}

			return null;
		} 
		#endregion //GetSummariesText	

		#region GetFirstDescendantDataRecord
		internal DataRecord GetFirstDescendantDataRecord()
		{
			if (this.ChildRecords.Count == 0)
				return null;

			Record r = this.ChildRecords[0];

			if (r is DataRecord)
				return r as DataRecord;

			GroupByRecord gbr = r as GroupByRecord;

			if (null != gbr)
				return gbr.GetFirstDescendantDataRecord();

			return null;
		} 
		#endregion //GetFirstDescendantDataRecord

		#region HasSummaryResults
		internal bool HasSummaryResults()
		{
			return GridUtilities.HasItems(this.GetSummaryResults());
		}
		#endregion //HasSummaryResults	

		#region InitializeCommonValue
        internal void InitializeCommonValue(object commonValue)
        {
            this._commonValue = commonValue;
        }
        #endregion //InitializeCommonValue

        #region OnGroupingChanged
		internal void OnGroupingChanged()
		{
			// When the dynamic description is used we don't need to do anything since that processing
			// will notice the changes as necessary.
			if (null == this._dynamicDesriptionString && this.HasListeners)
			{
				this.RaisePropertyChangedEvent("Description");
        
                DirtyDescriptionWithSummaries();
			}
        }
        #endregion //OnGroupingChanged

        #region ShouldDisplaySummaries
        /// <summary>
        /// Returns true if the group by record displays summaries below the group by record (see <see cref="GroupBySummaryDisplayMode.SummaryCellsAlwaysBelowDescription"/>) 
        /// and has any summaries.
        /// </summary>
        /// <param name="groupByRecord">The group by record</param>
        /// <returns>True if there are any summaries to be displayed.</returns>
        internal static bool ShouldDisplaySummaries( GroupByRecord groupByRecord )
        {
            FieldLayout fieldLayout = null != groupByRecord ? groupByRecord.FieldLayout : null;

            GroupBySummaryDisplayMode mode = null != fieldLayout 
                ? fieldLayout.GroupBySummaryDisplayModeResolved 
                : default(GroupBySummaryDisplayMode);

            bool isAvailable = GroupBySummaryDisplayMode.SummaryCellsAlwaysBelowDescription == mode;

            if (isAvailable)
                isAvailable = null != groupByRecord && groupByRecord.HasSummaryResults();

            return isAvailable;
        }
        #endregion //ShouldDisplaySummaries

		#endregion // Internal Methods

		#endregion //Methods
	}
}
