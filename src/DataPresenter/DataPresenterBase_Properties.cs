using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Selection;
using Infragistics.Shared;
using Infragistics.Windows.Commands;
using Infragistics.Windows.Virtualization;
using System.Globalization;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Editors.Events;
using System.Windows.Automation.Peers;
using Infragistics.Windows.Automation.Peers.DataPresenter;
using System.Collections;
using System.Collections.Generic;
using Infragistics.Windows.Scrolling;
using System.Windows.Media.Media3D;
using Infragistics.Windows.Resizing;
using System.Windows.Threading;
using Infragistics.Windows.Themes;
using Infragistics.Windows.Reporting;
using System.ComponentModel.Design;
using Infragistics.Windows.Themes.Internal;
using System.Windows.Markup;
using Infragistics.Windows.DataSources;
using Infragistics.Windows.Editors;
using Infragistics.Controls;
using System.Reflection;
using System.Data;
using System.Windows.Interop;
using System.Windows.Automation;
using Infragistics.Windows.DataPresenter.Internal;
using System.Windows.Controls.Primitives;
using Infragistics.Windows.DataPresenter.Events;
using System.Xml;

namespace Infragistics.Windows.DataPresenter
{
    #region DataPresenterBase Class

    /// <summary>
    /// Base class for controls that display data from a data source.
    /// </summary>
    /// <remarks>
    /// <para class="body">This class provides the core object model and functionality used by data presenter controls in order to display and edit data from a data source.</para>
    /// </remarks>
	public abstract partial class  DataPresenterBase : 
        IGControlBase, 
        IResizeHost,
        ISelectionHost,
        ICommandHost,
        IDeferredScrollHost,
        IViewPanelInfo,
        IAutoResizeHost,
        IWeakEventListener,
        ISupportScrollHelper,
        IEmbeddedVisualPaginatorFactory,
        DataSources.IAsyncPagingDataSourceConsumer,
        IComplexFocusableControl
    { 
        #region Public Properties

        #region ReportView

        /// <summary>
        /// Gets or sets the report view settings used by the data presenter.
        /// </summary>
        /// <seealso cref="DataPresenterBase.ReportView"/>
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public ReportViewBase ReportView
        {
            get { return (ReportViewBase)this.GetValue(DataPresenterBase.ReportViewProperty); }
            set { this.SetValue(DataPresenterBase.ReportViewProperty, value); }
        }

        #endregion //ReportView

        #region RecordContainerRetentionMode

        private static void OnRecordContainerRetentionModeChanged(DependencyObject target,
            DependencyPropertyChangedEventArgs e)
        {
            DataPresenterBase dp = target as DataPresenterBase;

            if (dp != null)
            {
                RecordContainerRetentionMode oldMode = dp._cachedRecordContainerRetentionMode;

                dp._cachedRecordContainerRetentionMode = (RecordContainerRetentionMode)e.NewValue;

                if ((oldMode == RecordContainerRetentionMode.RetainDeactivatedContainersPermanently ||
                    dp._cachedRecordContainerRetentionMode == RecordContainerRetentionMode.DiscardDeactivatedContainers)
                    &&
                    dp.CurrentPanel is RecyclingItemsPanel)
                {
                    ((RecyclingItemsPanel)dp.CurrentPanel).RemoveAllDeactivatedContainers();
                }
            }

        }

        /// <summary>
        /// Determines how the container object for a record that has been deactivated because it has scrolled out of view will be handled.
        /// </summary>
        /// <seealso cref="DataPresenterBase.RecordContainerRetentionModeProperty"/> 
        /// <seealso cref="RecordContainerRetentionMode"/>
        public RecordContainerRetentionMode RecordContainerRetentionMode
        {
            get
            {
                return (RecordContainerRetentionMode)this.GetValue(DataPresenterBase.RecordContainerRetentionModeProperty);
            }
            set { this.SetValue(DataPresenterBase.RecordContainerRetentionModeProperty, value); }
        }

        #endregion RecordContainerRetentionMode

        #region ScrollBehaviorOnListChange
        
        /// <summary>
        /// Determines the scroll position behavior when records are added or removed before the current records in view.
        /// </summary>
        [Description("Determines the scroll position behavior when records are added or removed before the current records in view.")]
        [Category("Behavior")]
        public ScrollBehaviorOnListChange ScrollBehaviorOnListChange
        {
            get
            {
                return (ScrollBehaviorOnListChange)this.GetValue(DataPresenterBase.ScrollBehaviorOnListChangeProperty);
            }
            set
            {
                this.SetValue(DataPresenterBase.ScrollBehaviorOnListChangeProperty, value);
            }
        }

		#endregion //ScrollBehaviorOnListChange

        #region ScrollInfo
        /// <summary>
        /// The IScrollInfo object that represents the scrolling extent of the root record list.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Windows.Controls.Primitives.IScrollInfo ScrollInfo
        {
            get
            {
                if (null != _rootRecordListControl)
                    return _rootRecordListControl.ScrollInfo;

                return null;
            }
        }

        #endregion //ScrollInfo

        #region ScrollingMode

        private static bool OnValidateScrollingMode(object value)
        {
            if (Enum.IsDefined(typeof(ScrollingMode), value) == false)
                throw new System.ArgumentException();

            return true;
        }

        /// <summary>
        /// Determines how the control scrolls its records.
        /// </summary>
        /// <seealso cref="DataPresenterBase.ScrollingModeProperty"/>
        /// <seealso cref="Infragistics.Windows.DataPresenter.ScrollingMode"/>
        public ScrollingMode ScrollingMode
        {
            get
            {
                return (ScrollingMode)this.GetValue(DataPresenterBase.ScrollingModeProperty);
            }
            set
            {
                this.SetValue(DataPresenterBase.ScrollingModeProperty, value);
            }
        }

        /// <summary>
        /// Method is used to determine if serialization code should serialize the ScrollingMode property. Returns true if the value is different than the default value, false otherwise.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeScrollingMode()
        {
            return DependencyProperty.UnsetValue != this.ReadLocalValue(DataPresenterBase.ScrollingModeProperty);
        }

        /// <summary>
        /// Method used to reset the actual property value (default, unset behavior). This will not reset the Default local value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetScrollingMode()
        {
            this.ClearValue(DataPresenterBase.ScrollingModeProperty);
        }

        #endregion //ScrollingMode

		#region SelectedDataItem
		/// <summary>
		/// Called when the SelectedDataItem property is changed.
		/// </summary>
		/// <param name="target">The dependency object being targeted for the change</param>
		/// <param name="e">Contains the current and previous values of the property.</param>
		/// <seealso cref="DataPresenterBase.SelectedDataItem"/>
		private static void OnSelectedDataItemChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
            DataPresenterBase dp = target as DataPresenterBase;

            if (dp != null && dp._isSettingSelectedDataItems == false)
            {
				try 
				{
					dp._lastSelectedDataItemPropertySet = DataPresenterBase.SelectedDataItemProperty;
					dp.SetSelectedDataItemsExternal( e.NewValue != null ? new object[] { e.NewValue } : null );
				}
				finally
				{
					dp._lastSelectedDataItemPropertySet = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the selected data item.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable( false )]
		public object SelectedDataItem
		{
			get
			{
				return this.GetValue( DataPresenterBase.SelectedDataItemProperty );
			}
			set
			{
				this.SetValue( DataPresenterBase.SelectedDataItemProperty, value );
			}
		}
		#endregion //SelectedDataItem

		#region SelectedDataItems

        private static void OnSelectedDataItemsChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            DataPresenterBase dp = target as DataPresenterBase;

            if ( null != dp && false == dp._isSettingSelectedDataItems )
            {
				try
				{
					dp._lastSelectedDataItemPropertySet = DataPresenterBase.SelectedDataItemsProperty;
					dp.SetSelectedDataItemsExternal( e.NewValue as object[] );
				}
				finally
				{
					dp._lastSelectedDataItemPropertySet = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the selected data items.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable( false )]
		public object[] SelectedDataItems
		{
			get
			{
				return ( object[] )this.GetValue( DataPresenterBase.SelectedDataItemsProperty );
			}
			set
			{
				this.SetValue( DataPresenterBase.SelectedDataItemsProperty, value );
			}
		}
		#endregion // SelectedDataItems

		#region SelectedDataItemsScope

		/// <summary>
		/// Specifies which data items are considered part of the SelectedDataItems collection.
		/// </summary>
		public SelectedDataItemsScope SelectedDataItemsScope
		{
			get
			{
				return ( SelectedDataItemsScope )this.GetValue( DataPresenterBase.SelectedDataItemsScopeProperty );
			}
			set
			{
				this.SetValue( DataPresenterBase.SelectedDataItemsScopeProperty, value );
			}
		}

		#endregion // SelectedDataItemsScope

        #region SelectedItems

		/// <summary>
		/// Holds onto a collection that maintains synchronization between the selected records and the
		/// selected data items collection. It also provides notifications on changes to the selection.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		public SelectedItemHolder SelectedItems
		{
			get
			{
				if ( null == _selectedItems )
					_selectedItems = new SelectedItemHolder( this );

				return _selectedItems;
			}
		}

		#region SelectionStrategyFilter

		/// <summary>
		/// An interface that allows one to customize how rows become selected.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		internal ISelectionStrategyFilter SelectionStrategyFilter
		{
			get
			{
				return _selectionStrategyFilter;
			}
			set
			{
				_selectionStrategyFilter = value;
			}
		}

		#endregion // SelectionStrategyFilter

		#endregion // SelectedItems

        #region SortRecordsByDataType

        /// <summary>
        /// Determines whether to use data type of the values to compare records when sorting.
        /// </summary>
        [Bindable(true)]
        [DefaultValue(false)]
        public bool SortRecordsByDataType
        {
            get
            {
                return (bool)this.GetValue(SortRecordsByDataTypeProperty);
            }
            set
            {
                this.SetValue(SortRecordsByDataTypeProperty, value);
            }
        }

        #endregion //SortRecordsByDataType

        #region SummaryCellContainerGenerationMode

        private static void OnSummaryCellContainerGenerationModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Invalidate the record presenter styles.
            // 
			((DataPresenterBase)d).InvalidateGeneratedStyles(true, false);
        }

        /// <summary>
        /// Determines how the cell containers of summary records are generated.
        /// </summary>
		/// <seealso cref="DataPresenterBase.SummaryCellContainerGenerationModeProperty"/>
		/// <seealso cref="CellContainerGenerationMode"/>
        public CellContainerGenerationMode SummaryCellContainerGenerationMode
        {
            get
            {
                return (CellContainerGenerationMode)this.GetValue(SummaryCellContainerGenerationModeProperty);
            }
            set
            {
                this.SetValue(SummaryCellContainerGenerationModeProperty, value);
            }
        }
        #endregion //SummaryCellContainerGenerationMode

        #region SuppressAutoActivationOnRecordDeletion

        /// <summary>
        /// Specifies if a newly selected record should be activated when the active record is deleted.
        /// </summary>
        public bool SuppressAutoActivationOnRecordDeletion
        {
            get
            {
                return (bool)this.GetValue(SuppressAutoActivationOnRecordDeletionProperty);
            }
            set
            {
                this.SetValue(SuppressAutoActivationOnRecordDeletionProperty, value);
            }
        }
        #endregion //SuppressAutoActivationOnRecordDeletion

        #region SuppressedEvents

        /// <summary>
        /// Returns a collection of RoutedEvents (wrapped in RoutedEventWrapper objects) that should not be raised on the DataPresenter.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ObservableCollection<RoutedEventWrapper> SuppressedEvents
        {
            get
            {
                if (_suppressedEvents == null)
                    _suppressedEvents = new SuppressedEventsCollection(this);

                return _suppressedEvents.Collection;
            }
        }
        #endregion //SuppressedEvents

        #region Theme

        private static void OnThemeChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            DataPresenterBase dp = target as DataPresenterBase;

            string theme = (string)e.NewValue;
            if (theme != null && theme.Length > 0)
            {
                dp._themeRegistered_DP_ResourceSet =
                    ThemeManager.GetResourceSet( theme, DataPresenterResourceSet<DataPresenterGeneric.Locator>.Location.Grouping );
            }
            else
            {
                dp._themeRegistered_DP_ResourceSet = null;
            }

            dp.ClearPendingActiveRecordPresenter();

            // Clear the cached styles that are maintained per data presenter.
            //
            dp.ClearStyleCache();
            
            // Make sure that we clear the merged cells. Otherwise they will still be using stale styles
            //
            dp.ClearMergedCells();

            dp.FieldLayouts.BumpLayoutVersions();
            
            dp.InvalidateMeasure();

            if (dp.IsInitialized)
                dp.UpdateLayout();

            if (null != dp.CurrentPanel)
            {
                dp.CurrentPanel.InvalidateMeasure();
            }

            dp.OnThemeChanged((string)e.OldValue, (string)e.NewValue);
        }

        /// <summary>
        /// Gets or sets the name of the theme used by the control.
        /// </summary>
        /// <seealso cref="DataPresenterBase.ThemeProperty"/>
        /// <seealso cref="DataPresenterBase.ThemeChanged"/>
        [Bindable(true)]
        [DefaultValue(null)]
        [TypeConverter(typeof(DataPresenterThemeTypeConverter))]
        public string Theme
        {
            get
            {
                return (string)this.GetValue(DataPresenterBase.ThemeProperty);
            }
            set
            {
                this.SetValue(DataPresenterBase.ThemeProperty, value);
            }
        }

        #region OnThemeChanged

        /// <summary>
        /// Called when the Theme property of the control is changed, raises the ThemeChanged event.
        /// </summary>
        /// <param name="previousValue">The previous value of the control's Theme property.</param>
        /// <param name="currentValue">The current value of the control's Theme property.</param>
        /// <seealso cref="DataPresenterBase.Theme"/>
        /// <seealso cref="DataPresenterBase.ThemeChanged"/>
        protected virtual
            void OnThemeChanged(string previousValue, string currentValue)
        {
            RoutedPropertyChangedEventArgs<string> e = new RoutedPropertyChangedEventArgs<string>(previousValue, currentValue);
            e.RoutedEvent = DataPresenterBase.ThemeChangedEvent;
            e.Source = this;
            this.RaiseEventHelper(e);
        }
        #endregion //OnThemeChanged

        #region ThemeChanged

        /// <summary>
        /// Event raised when the Theme property is changed.
        /// </summary>
        /// <seealso cref="DataPresenterBase.Theme"/>
        public event RoutedPropertyChangedEventHandler<string> ThemeChanged
        {
            add
            {
                base.AddHandler(DataPresenterBase.ThemeChangedEvent, value);
            }
            remove
            {
                base.RemoveHandler(DataPresenterBase.ThemeChangedEvent, value);
            }
        }
        #endregion //ThemeChanged

        #endregion //Theme

		#region UndoLimit

        private static void OnUndoLimitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DataPresenterBase dp = (DataPresenterBase)d;

            // If the history manager is created, update it's undo limit
            if (dp._history != null)
                dp._history.UndoLimit = (int)e.NewValue;
        }
        /// <summary>
        /// Determines the maximum number of entries that can be stored in the history.
        /// </summary>
        /// <seealso cref="DataPresenterBase.UndoLimit"/>
        /// <seealso cref="Infragistics.Windows.DataPresenter.DataPresenterHistory"/>
        [Bindable(true)]
        public int UndoLimit
        {
            get
            {
                return (int)this.GetValue(DataPresenterBase.UndoLimitProperty);
            }
            set
            {
                this.SetValue(DataPresenterBase.UndoLimitProperty, value);
            }
        }

        #endregion //UndoLimit

        #region UpdateMode

        /// <summary>
        /// Determines the update mode used by data presenters that have cells that allow editing.
        /// </summary>
        [Bindable(true)]
        [DefaultValue(UpdateMode.OnRecordChangeOrLostFocus)]
        public UpdateMode UpdateMode
        {
            get
            {
                return (UpdateMode)this.GetValue(DataPresenterBase.UpdateModeProperty);
            }
            set
            {
                this.SetValue(DataPresenterBase.UpdateModeProperty, value);
            }
        }
        #endregion //UpdateMode

        #region ViewableRecords

        private static void OnViewableRecordsChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
        {
            DataPresenterBase dp = target as DataPresenterBase;
            if ( null != dp )
            {
                ViewableRecordCollection oldVal = e.OldValue as ViewableRecordCollection;
                if ( null != oldVal )
                    oldVal.PropertyChanged -= dp.OnViewableRecordsPropertyChanged;

                ViewableRecordCollection newVal = e.NewValue as ViewableRecordCollection;
                if ( null != newVal )
                {
                    newVal.PropertyChanged += dp.OnViewableRecordsPropertyChanged;
                    dp._cachedOverallScrollCountDirty = true;
                }
                else
                {
                    dp._cachedOverallScrollCountDirty = true;
                    dp._overallScrollPosition = 0;
                }
            }
        }

        private void OnViewableRecordsPropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            if ( "ScrollCount" == e.PropertyName )
            {
                _cachedOverallScrollCountDirty = true;

                if ( this.IsSynchronousControl )
                    this.BumpScrollableRecordCountVersion( );
                else
                {
                    if ( null == _bumpScrollCountOperation )
                        _bumpScrollCountOperation = this.Dispatcher.BeginInvoke( 
                            DispatcherPriority.Input, new GridUtilities.MethodDelegate( this.BumpScrollableRecordCountVersion ) );
                }
            }
        }

        /// <summary>
        /// An ordered collection of records (ordered by the desired index) that have been activated for viewing.
        /// </summary>
        [Bindable(true)]
        [ReadOnly(true)]
        [Browsable(false)]
        public ViewableRecordCollection ViewableRecords
        {
            get
            {
                ViewableRecordCollection val = (ViewableRecordCollection)this.GetValue( DataPresenterBase.ViewableRecordsProperty );
                if ( null == val )
                {
                    val = this.RecordManager.ViewableRecords;
                    this.SetValue( DataPresenterBase.ViewableRecordsPropertyKey, val );
                }

                // If the datapresenter wasn't completely initialized then the record manager
                // might not have the data source bound to it. Use the VerifyRecordManagerDataSource 
                // method which checks to see if the record manager's data source is in sync with 
                // what we expect as well as initializes the record manager if it is needed.
                // 
                if ( !_isRecordManagerDataSourceInitialized )
                    this.VerifyRecordManagerDataSource( );
                
                return val;
            }
        }

        #endregion //ViewableRecords

        #endregion //Public Properties


        #region Internal Properties

        internal int AllRecordsAutoSizeMaxDepth
        {
            get
            {
                if ( _allRecordsAutoSizeMaxDepth < -1 )
                {
                    _allRecordsAutoSizeMaxDepth = -1;

                    foreach ( FieldLayout fl in _fieldLayouts )
                    {
                        if ( fl.AutoSizeInfo.HasAllRecordFields )
                            _allRecordsAutoSizeMaxDepth = Math.Max( _allRecordsAutoSizeMaxDepth, fl.MaxRecordManagerDepth );
                    }
                }

                return _allRecordsAutoSizeMaxDepth;
            }
        }

        internal Infragistics.Windows.DataSources.IAsyncPagingDataSource AsyncPagingDataSource
        {
            get { return this.DataSourceInternal as Infragistics.Windows.DataSources.IAsyncPagingDataSource; }
        }

		/// <summary>
		/// Returns the version number of the order in which the records are listed.
		/// </summary>
		internal int AlternateIndexOrderVersion
		{
			get { return _alternateIndexOrderVersion; }
		}

        #region ClipboardOperationInfo

        internal ClipboardOperationInfo ClipboardOperationInfo
        {
            get
            {
                if ( null == _clipboardOperationInfo )
                    _clipboardOperationInfo = new ClipboardOperationInfo( this );

                return _clipboardOperationInfo;
            }
        }

        #endregion //ClipboardOperationInfo

        #region CommandsBeingExecuted

        internal int CommandsBeingExecuted
        {
            get { return _commandsBeingExecuted; }
        }

        #endregion //CommandsBeingExecuted

        #region CommandsInternal

        internal CommandsBase CommandsInternal
        {
            get { return this.Commands; }
        }

        #endregion //CommandsInternal

        #region CurrentRecordListControl

        internal RecordListControl CurrentRecordListControl
        {
            get
            {
                if (null == _currentRecordListControl)
                {
                    this.InitializeRecordManagerDataSource();
                }
                else
                {
                    System.Windows.Controls.Grid parentAsGrid = _currentRecordListControl.Parent as System.Windows.Controls.Grid;

                    // Always re-add the rootlist to the container grid since the items
                    // host can show/hide it when doing a measurement
                    if (parentAsGrid != null && parentAsGrid != this._dataAreaGrid)
                    {
                        parentAsGrid.Children.Remove(_currentRecordListControl);
                    }
                }

                return _currentRecordListControl;
            }
        }

        #endregion //CurrentRecordListControl

        #region CurrentPanel

        internal System.Windows.Controls.Panel CurrentPanel
        {
            get
            {
                
                if ( null != _currentRecordListControl )
                    return VerifyCurrentPanel( );

                return null;
            }
        }

        #endregion //CurrentPanel

        #region CurrentViewInternal

        internal ViewBase CurrentViewInternal
        {
            get
            {
                return _currentViewInternal;
            }

            set
            {
                if ( value == _currentViewInternal )
                    return;

                bool notifyCurrentViewChange = null != _currentViewInternal;

                // Listen to the view events and make sure that changes to grouping and custom sorting are handled even when
                // this is not the current view.
                // 
                if ( null != _viewEventProxy )
                {
                    _viewEventProxy.Dispose( );
                    _viewEventProxy = null;
                }

                _currentViewInternal = value;

                if ( null != value )
                    _viewEventProxy = new ViewBase.EventProxy( value, this );

                if ( notifyCurrentViewChange )
                {
                    this.EditHelper.EndEditMode( false, true );

                    _itemsPanel = null;

                    UpdateScrollBarVisibility( );
                    this.ClearItemsHost( );
                    this.InvalidateFormatSettings( );
                    this.ResetItemsPanel( );

                    this.InitializeItemsPanel( );

                    // Reset the FieldLayout to null when the view changes. This way
                    // it will pick up the field layout appropriate for the new view.
                    if (this.DefaultFieldLayout != null)
                        this.DefaultFieldLayout.SetFieldLayoutInfo(null, false, false, null, null);
                }

                FieldLayoutCollection allFieldLayouts = this.FieldLayoutsIfAllocated;
                if (allFieldLayouts != null)
                {
                    foreach (FieldLayout fl in allFieldLayouts)
                        fl.OnCurrentViewChanged(false);
                }

                this.VerifyGroupByAreaLocation();

                if ( null != _treeFilterManager && !this.IsTreeView )
                {
                    _treeFilterManager.Stop( );
                    _treeFilterManager = null;

                    // We need to clear the cached records since records for filtered out parents were cached
                    // in flat mode but not in tree mode.
                    this.RecordManager.ClearCachedRecordsAndReset( );
                }

                this.InitializeSpacingOnResizeController( );

				this.VerifyDataSourceWithView( );
            }
        }

		#endregion // CurrentViewInternal

		#region CustomizationsManager

		internal CustomizationsManager CustomizationsManager
		{
			get
			{
				if ( null == _customizationsManager )
					_customizationsManager = new CustomizationsManager( this );

				return _customizationsManager;
			}
		}

        #endregion //CustomizationsManager
			
		#region DataPresenter

		private static void OnDataPresenterChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
		{

		}

		internal static DataPresenterBase GetDataPresenter( DependencyObject d )
		{
			return (DataPresenterBase)d.GetValue( DataPresenterBase.DataPresenterProperty );
		}

		internal static void SetDataPresenter( DependencyObject d, DataPresenterBase value )
		{
			d.SetValue( DataPresenterBase.DataPresenterProperty, value );
		}

		#endregion //DataPresenter

		#region DataSourceInternal

		private static void OnDataSourceInternalChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
		{
			DataPresenterBase dp = target as DataPresenterBase;
			if ( null != dp )
				dp.VerifyDataSourceWithView( );
		}

		private static object CoerceDataSourceInternal( DependencyObject target, object value )
		{
			DataPresenterBase dp = target as DataPresenterBase;
			if ( null == dp )
				return value;

			IListSource listSource = value as IListSource;
            if ( null != listSource )
                value = listSource.GetList();

            IEnumerable dataSource = value as IEnumerable;

            if ( null == dataSource )
            {
                dp.UnwireDataSourceRootList( );
				return null;
            }

			IList nonGenericList = dataSource as IList;
			if ( null != nonGenericList && 1 == nonGenericList.Count )
			{
				dp.WireDataSourceRootList( nonGenericList );

				object child = nonGenericList[ 0 ];
				if ( null != child )
				{
					if ( child is IEnumerable )
                    {
						// If the data source contains only one element which is a collection (an enumerable) object 
						// then assume that that's the desired data source object.
						//
						if ( false == ( child is string ) && ! ( child is System.Xml.XmlNode ) )
							return child;
					}
					else
					{
						// If there's only one item in the data source, check to see if the list is a typed list 
						// and if so check to see if all of its properties are enumerables.
						//
						ITypedList childTypedList = nonGenericList as ITypedList;
						if ( null != childTypedList )
						{
							PropertyDescriptorCollection childListProperties = childTypedList.GetItemProperties( null );
							if ( null != childListProperties )
							{
								int childTypedListPropertiesCount = childListProperties.Count;
								if ( 0 == childTypedListPropertiesCount )
									// This is just an empty list.
									return childTypedList;

								bool allEnumerables = true;
								for ( int i = 0; i < childTypedListPropertiesCount; i++ )
								{
									Type propertyType = childListProperties[i].PropertyType;

									if ( typeof( string ) == propertyType || typeof( System.Xml.XmlNode ) == propertyType
										|| ! typeof( IEnumerable ).IsAssignableFrom( propertyType ) )
									{
										allEnumerables = false;
										break;
									}
								}

								if ( allEnumerables )
								{
									// If there's only one property then get it's value and use that as the data source.
									if ( 1 == childTypedListPropertiesCount )
										return childListProperties[ 0 ].GetValue( child );

									// Otherwise use the collections returned by the properties as the data source,
									// each wrapped in an EnumerableObjectWrapper.
									// 
									List<EnumerableObjectWrapper> prevEnumerableWrappers = null;
									int numPrevEnumerableWrappers = 0;
									if ( null == dp._dataSourceRootChildListWrappers )
									{
										dp._dataSourceRootChildListWrappers = new ObservableCollection<EnumerableObjectWrapper>( );
									}
									else if ( dp._dataSourceRootChildListWrappers.Count > 0 )
									{
										prevEnumerableWrappers = new List<EnumerableObjectWrapper>( dp._dataSourceRootChildListWrappers ); 
										numPrevEnumerableWrappers = prevEnumerableWrappers.Count;
									}

									for ( int i = 0; i < childTypedListPropertiesCount; i++ )
									{
										PropertyDescriptor childListProperty = childListProperties[i];

										IEnumerable ie = childListProperty.GetValue( child ) as IEnumerable;

										if ( null != prevEnumerableWrappers && prevEnumerableWrappers.Count > 0 )
										{
											DataView ieAsDataView = ie as DataView;

											bool found = false;
											for ( int j = 0; j < prevEnumerableWrappers.Count; j++ )
											{
												object prevItems = prevEnumerableWrappers[j].Items;

												DataView prevItemsAsDataView = prevItems as DataView;

												if ( ie == prevItems || ( null != prevItemsAsDataView && prevItemsAsDataView.Equals( ieAsDataView ) ) )
												{
													found = true;
													prevEnumerableWrappers.RemoveAt( j );
													break;
												}
											}

											if ( found )
												continue;
										}

										if ( null != ie )
											dp._dataSourceRootChildListWrappers.Add( new EnumerableObjectWrapper( ie, childListProperty.Name ) );
									}

									if ( null != prevEnumerableWrappers && prevEnumerableWrappers.Count > 0 )
									{
										for ( int i = 0; i < prevEnumerableWrappers.Count; i++ )
										{
											EnumerableObjectWrapper wrapper = prevEnumerableWrappers[i];
											for ( int j = 0; j < numPrevEnumerableWrappers; j++ )
											{
												if ( wrapper == dp._dataSourceRootChildListWrappers[j] )
												{
													dp._dataSourceRootChildListWrappers.RemoveAt(j);
													break;
												}
											}
										}
									}

									// Make sure that the positions match up with the order of the properties.
									//
									if  ( childTypedListPropertiesCount == dp._dataSourceRootChildListWrappers.Count )
									{
										for ( int i = 0; i < childTypedListPropertiesCount; i++ )
										{
											PropertyDescriptor childListProperty = childListProperties[i];
											IEnumerable ie = childListProperty.GetValue( child ) as IEnumerable;

											DataView ieAsDataView = ie as DataView;

											object childListWrapperItems = dp._dataSourceRootChildListWrappers[i].Items;
											
											DataView childListWrapperItemsAsDataView = childListWrapperItems as DataView;

											if ( ie != childListWrapperItems )
											{
												if ( null == ieAsDataView || ! ieAsDataView.Equals( childListWrapperItemsAsDataView ) )
												{
													bool found = false;
													for ( int j = i + 1; j < childTypedListPropertiesCount; j++ )
													{
														EnumerableObjectWrapper wrapper = dp._dataSourceRootChildListWrappers[j];
														object wrapperItems = wrapper.Items;

														DataView wrapperItemsAsDataView = wrapperItems as DataView;

														if ( ie == wrapperItems || ( null != ieAsDataView && ieAsDataView.Equals( wrapperItemsAsDataView ) ) )
														{
															dp._dataSourceRootChildListWrappers.RemoveAt( j );
															dp._dataSourceRootChildListWrappers.Insert( i, wrapper );
															found = true;
															break;
														}
													}
												}
											}
										}
									}

									return dp._dataSourceRootChildListWrappers;
								}
							}
						}
					}
				}
			}

			return dataSource;
		}

		internal object DataSourceInternal
		{
			get
			{
				return this.GetValue( DataPresenterBase.DataSourceInternalProperty );
			}
		}

		#endregion //DataSourceInternal

		#region DefaultConverterCulture

		internal CultureInfo DefaultConverterCulture
		{
			get
			{
				if ( null == _defaultConverterCulture )
					_defaultConverterCulture = Utilities.GetNonNeutralCulture( this );

				return _defaultConverterCulture;
			}
		}

		#endregion //DefaultConverterCulture

		#region DefaultConverterUICulture

		internal CultureInfo DefaultConverterUICulture
		{
			get
			{
				if ( null == _defaultConverterUICulture )
					_defaultConverterUICulture = Utilities.GetNonNeutralCulture( this, CultureInfo.CurrentUICulture );

				return _defaultConverterUICulture;
			}
		}

		#endregion //DefaultConverterUICulture

		#region CellRaisedDataValueChanged

		/// <summary>
		/// The Cell obect that raised the data value changed event when TriggerDataValueChanged was invoked.
		/// </summary>
		internal Cell CellRaisedDataValueChanged
		{
			get { return _cellRaisedDataValueChanged; }
			set { _cellRaisedDataValueChanged = value; }
		}
		#endregion  //CellRaisedDataValueChanged

		#region EditHelper

		internal EditModeHelper EditHelper
		{
			get
			{
				if ( null == _editHelper )
					_editHelper = new EditModeHelper( this );

				return _editHelper;
			}
		}

		#endregion EditHelper

		#region ExportHelper

		internal ExportHelper ExportHelper
		{
			get
			{
				if (_exportHelper == null)
					_exportHelper = new ExportHelper(this);

				return _exportHelper;
			}
		}

		#endregion ExportHelper 

		#region FieldLayoutsAutoSizeInfo

		#region HasAutoFitAllRecordFields

		internal bool HasAutoSizeAllRecordFields
		{
			get { return _fieldLayoutAutoSizeAllRecordsCount > 0; }
		}

		#endregion //HasAutoFitAllRecordFields	
    
		#region FieldLayoutAutoSizeRecordsInViewCount

		internal int FieldLayoutAutoSizeRecordsInViewCount
		{
			get { return _fieldLayoutAutoSizeRecordsInViewCount; }
			set { _fieldLayoutAutoSizeRecordsInViewCount = value; }
		} 

		#endregion //FieldLayoutAutoSizeRecordsInViewCount

		#region FieldLayoutAutoSizeVisibleCount

		internal int FieldLayoutAutoSizeViewableCount
		{
			get { return _fieldLayoutAutoSizeViewableCount; }
			set { _fieldLayoutAutoSizeViewableCount = value; }
		} 

		#endregion //FieldLayoutAutoSizeVisibleCount	

		#endregion //FieldLayoutsAutoSizeInfo	
    
		#region HasFieldLayoutSettings

		internal bool HasFieldLayoutSettings
		{
			get { return null != _x_FieldLayoutSettings; }
		}

		#endregion //HasFieldLayoutSettings	
    
		#region HasFieldLayouts

		internal bool HasFieldLayouts
		{
			get { return _fieldLayouts != null; }
		}

		#endregion //HasFieldLayouts

		#region HasFieldSettings

		internal bool HasFieldSettings
		{
			get { return null != _x_FieldSettings; }
		}

		#endregion //HasFieldSettings	
    
		#region GridMeasureVersion

		private void BumpGridMeasureVersion()
		{
			int gridMeasureVersion = (int)this.GetValue( DataPresenterBase.GridMeasureVersionProperty );
			this.SetValue( DataPresenterBase.GridMeasureVersionProperty, gridMeasureVersion + 1 );
		}

		#endregion //GridMeasureVersion	

		#region History

		internal DataPresenterHistory History
		{
			get
			{
				if ( _history == null )
					_history = new DataPresenterHistory( this );

				return _history;
			}
		}

		#endregion //History

		#region InternalCellPresenterStyleSelector

		internal StyleSelector InternalCellPresenterStyleSelector
		{
			get
			{
				if ( null == _internalCellPresenterStyleSelector )
					_internalCellPresenterStyleSelector = new DPCellPresenterStyleSelector( this );

				return _internalCellPresenterStyleSelector;
			}
		}

		#endregion // InternalCellPresenterStyleSelector

		#region InternalCellValuePresenterStyleSelector

		internal StyleSelector InternalCellValuePresenterStyleSelector
		{
			get
			{
				if ( null == _internalCellValuePresenterStyleSelector )
					_internalCellValuePresenterStyleSelector = new DPCellValuePresenterStyleSelector( this );

				return _internalCellValuePresenterStyleSelector;
			}
		}

		#endregion // InternalCellValuePresenterStyleSelector

		#region InternalEditorStyleSelector

		internal StyleSelector InternalEditorStyleSelector
		{
			get
			{
				if ( null == _internalEditorStyleSelector )
					_internalEditorStyleSelector = new DPEditorStyleSelector( this );

				return _internalEditorStyleSelector;
			}
		}

		#endregion // InternalEditorStyleSelector

		#region InternalExpandedCellStyleSelector

		internal StyleSelector InternalExpandedCellStyleSelector
		{
			get
			{
				if ( null == _internalExpandedCellStyleSelector )
					_internalExpandedCellStyleSelector = new DPExpandedCellStyleSelector( this );

				return _internalExpandedCellStyleSelector;
			}
		}

		#endregion // InternalExpandedCellStyleSelector

		#region InternalHeaderPresenterStyleSelector

		internal StyleSelector InternalHeaderPresenterStyleSelector
		{
			get
			{
				if ( null == _internalHeaderPresenterStyleSelector )
					_internalHeaderPresenterStyleSelector = new DPHeaderPresenterStyleSelector( this );

				return _internalHeaderPresenterStyleSelector;
			}
		}

		#endregion // InternalHeaderPresenterStyleSelector

		#region InternalHeaderLabelAreaStyleSelector

		internal StyleSelector InternalHeaderLabelAreaStyleSelector
		{
			get
			{
				if ( null == _internalHeaderLabelAreaStyleSelector )
					_internalHeaderLabelAreaStyleSelector = new DPHeaderLabelAreaStyleSelector( this );

				return _internalHeaderLabelAreaStyleSelector;
			}
		}

		#endregion // InternalHeaderLabelAreaStyleSelector

		#region InternalHeaderPrefixAreaStyleSelector

		internal StyleSelector InternalHeaderPrefixAreaStyleSelector
		{
			get
			{
				if ( null == _internalHeaderPrefixAreaStyleSelector )
					_internalHeaderPrefixAreaStyleSelector = new DPHeaderPrefixAreaStyleSelector( this );

				return _internalHeaderPrefixAreaStyleSelector;
			}
		}

		#endregion // InternalHeaderPrefixAreaStyleSelector

		#region InternalMergedCellPresenterStyleSelector

		internal StyleSelector InternalMergedCellPresenterStyleSelector
		{
			get
			{
				if ( null == _internalMergedCellPresenterStyleSelector )
					_internalMergedCellPresenterStyleSelector = new DPMergedCellPresenterStyleSelector( this );

				return _internalMergedCellPresenterStyleSelector;
			}
		}

		#endregion // InternalMergedCellPresenterStyleSelector

		#region InternalLabelPresenterStyleSelector

		internal StyleSelector InternalLabelPresenterStyleSelector
		{
			get
			{
				if ( null == _internalLabelPresenterStyleSelector )
					_internalLabelPresenterStyleSelector = new DPLabelPresenterStyleSelector( this );

				return _internalLabelPresenterStyleSelector;
			}
		}

		#endregion // InternalLabelPresenterStyleSelector

		#region InternalRecordCellAreaStyleSelector

		internal StyleSelector InternalRecordCellAreaStyleSelector
		{
			get
			{
				if ( null == _internalRecordCellAreaStyleSelector )
					_internalRecordCellAreaStyleSelector = new DPRecordCellAreaStyleSelector( this );

				return _internalRecordCellAreaStyleSelector;
			}
		}

		#endregion // InternalRecordCellAreaStyleSelector

		#region InternalRecordStyleSelector

		internal StyleSelector InternalRecordStyleSelector
		{
			get
			{
				if ( null == _internalRecordStyleSelector )
					_internalRecordStyleSelector = new DPRecordPresenterStyleSelector( this );

				return _internalRecordStyleSelector;
			}
		}

		#endregion // InternalRecordStyleSelector

		#region InternalRecordSelectorStyleSelector

		internal StyleSelector InternalRecordSelectorStyleSelector
		{
			get
			{
				if ( null == _internalRecordSelectorStyleSelector )
					_internalRecordSelectorStyleSelector = new DPRecordSelectorStyleSelector( this );

				return _internalRecordSelectorStyleSelector;
			}
		}

		#endregion // InternalRecordSelectorStyleSelector

		#endregion //Internal Properties
	}

	#endregion //DataPresenterBase Class	
}
