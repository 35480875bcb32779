using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Infragistics.Collections;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.DataPresenter.Internal;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Resizing;
using Infragistics.Shared;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Selection;

namespace Infragistics.Windows.DataPresenter
{
	public partial class DataPresenterBase
	{
		#region Member Variables

		internal Cell _activeCell;
		internal Record _activeRecord;
		internal Record _activeRecordWithPendingDirtyFilterState;
		private System.Collections.Generic.HashSet<DataRecord> _assumedFilteredOutRecords;
		private List<DataRecord> _assumedFilteredOutRecordsPending;
		private Queue<DataRecord> _assumedFilteredOutRecordsQueue;
		private DispatcherTimer _assumedFilteredOutTimer;
		internal DispatcherOperation _asyncChangePending;
		private AsyncDataPendingWatcher _asyncDataPendingWatcher;
		private bool _bypassScrollIntoView;
		internal bool? _cachedAutoFit;
		internal CellContainerGenerationMode _cachedCellContainerGenerationMode;
		internal RecordExportStatus _cachedExportStatus;
		internal bool? _cachedInitializeRecordEventSuppressed;
		internal bool _cachedIsNestedDataDisplayEnabled;
		internal bool _cachedIsUndoEnabled;
		internal Cell _cachedLastActiveCell;
		private int _cachedOverallScrollCount;
		internal RecordContainerRetentionMode _cachedRecordContainerRetentionMode;
		internal int _cachedScrollCountRecalcVersion;
		internal Calculations.IDataPresenterCalculationAdapterInternal _calculationAdapter;
		internal Cell _cellInEditModeBeingDeactivated;
		private EventHandler<CellsInViewChangedEventArgs> _cellsInViewChangedEventHandler;
		internal bool _clearingActiveCell;
		private UIElement _contentSiteDataAreaContent;
		private Grid _contentSiteGrid;
		private RecordListControl _currentRecordListControl;
		private Grid _dataAreaGrid;
		internal DataItemsCollection _dataItems;
		private bool _dataSourceHasBeenCleared;
		internal ObservableCollection<EnumerableObjectWrapper> _dataSourceRootChildListWrappers;
		private IEnumerable _dataSourceRootList;
		private DataSourceRootListChangeListener _dataSourceRootListChangeListener;
		private CultureInfo _defaultConverterCulture;
		private CultureInfo _defaultConverterUICulture;
		private FieldLayout _defaultLayout;
		private DataSourceInternalChangeInfo _deferredDataSourceInternalChangeInfo;
		private List<DataRecord> _deletedRecordsPendingSelection;
		private int _endEditOnScrollSuspendCount;
		private FieldDragManager _fieldDragManager;
		private int _fieldLayoutAutoSizeAllRecordsCount;
		internal FieldLayoutCollection _fieldLayouts;
		private List<FieldLayout> _fieldLayoutsAutoSizePending;
		private bool _forceClearActiveRecord;
		internal GroupByArea _groupByArea;
		internal GroupByAreaMulti _groupByAreaMulti;
		private int _groupbyVersion;
		private bool _haveAnyTemplatesBeenGenerated;
		internal DataPresenterHistory _history;
		private Record _initializeRecordSuspendedFor;
		private List<Record> _initializeRecordSuspendedFor_List;
		private bool _invalidateGeneratedStylesPending;
		private bool? _invalidateTemplatesWithPendingGeneratedStyles;
		private bool _isDerived;
		internal bool _isExporting;
		private DispatcherTimer _isScrollingTimer;
		internal bool _isSettingSelectedDataItems;
		internal object _itemPendingScrollItemIntoView;
		private ItemsPanelTemplate _itemsPanel;
		private KeyDownInfo _lastKeyDownInfo;
		private Size _lastMeasureSize;
		private double _lastScrollDimensionExtent;
		internal DependencyProperty _lastSelectedDataItemPropertySet;
		internal List<VisibleDataBlock.VisibleDataBlockCache> _lastVisibleDataBlocks;
		private System.Collections.Generic.HashSet<GridUtilities.MethodDelegate> _layoutUpdatedCallbacks;
		private WeakList<RecordManager> _nonRootCurrencyTrackingManagers;
		internal int _overallScrollPosition;
		private object _pendingActiveDataItem;
		private DispatcherOperation _pendingFieldAutoSize;
		private DispatcherOperation _pendingFilterCriteriaChanged;
		internal List<KeyEventArgs> _pendingImeProcessed;
		private bool _pendingRaiseCellsInViewChangedAsyncHelperHandler;
		private object _pendingSelectedDataItemsOperation;
		private Cell _pivotCell;
		private Field _pivotField;
		private Record _pivotRecord;
		private DispatcherOperation _postRecordsInViewChangedOperation;
		internal MouseButtonEventArgs _previewMouseDownArgs;
		private WeakReference _previousSelectedRecord;
		private bool _processingFieldAutoSize;
		private bool _processingPreviewLostKeyoardFocus;
		internal RecordManager _recordManager;
		private object _recordOrCellBeingActivated;
		private Queue<RecordPresenter> _recordsPendingNestedContentInitialization;
		private WeakList<FieldChooser> _registeredFieldChoosers;
		private ResizeController _resizeController;
		private FrameworkElement _resizerBar;
		private RecordListControl _rootRecordListControl;
		internal TouchScrollHelper _scrollHelper;
		private SelectedItemHolder _selectedItems;
		private SuppressedEventsCollection _suppressedEvents;
		internal ResourceDictionary _themeRegistered_DP_ResourceSet;
		internal GridUtilities.TreeViewFilterManager _treeFilterManager;
		private Type _typeBeingSelected;
		private bool _wasAssumedFilteredOutTimerStarted;
		internal FieldLayoutSettings _x_FieldLayoutSettings;
		internal FieldSettings _x_FieldSettings;

		#endregion //Member Variables

		#region Member Variables (pieces)

		// Order and render bookkeeping
		private int _alternateIndexOrderVersion;
		private int _renderVersion;
		private int _commandsBeingExecuted;
		private DispatcherOperation _bumpRecordNumberVersionPending;
		private DispatcherOperation _bumpScrollCountOperation;

		// Paging, scrolling and selection
		private AsyncPageCommand _asyncCommand;
		private bool _isInPageUpDown;
		private double? _cachedHorizValue;
		private double? _cachedVertValue;
		private FixedAreaScrollHelper _fixedScrollHelper;
		private Point? _selectionPoint;
		private bool _snaking;
		private SelectedItemHolder _selectionSnapshot;
		private Type _selectedItemsChangePending;
		private ISelectionStrategyFilter _selectionStrategyFilter;

		// Editing, clipboard, export and customizations
		private Cell _cellRaisedDataValueChanged;
		private ClipboardOperationInfo _clipboardOperationInfo;
		private CustomizationsManager _customizationsManager;
		private EditModeHelper _editHelper;
		private ExportHelper _exportHelper;
		private bool _isLoadingCustomizations;
		private DataRecord _recordWhoseChangesAreBeingDiscarded;
		private bool _suppressExportingDataSourceException;

		// View and data source
		private ViewBase _currentViewInternal;
		private ViewBase.EventProxy _viewEventProxy;
		private IEqualityComparer<object> _dataItemEqualityComparerResolved;
		private bool _hadApplicationCurrent;
		private bool _initialResizeIsPending;
		private bool _isRecordManagerDataSourceInitialized;
		private int _fieldLayoutAutoSizeRecordsInViewCount;
		private int _fieldLayoutAutoSizeViewableCount;

		// Filtering of records whose unbound formula cells are not all set yet
		private DataRecord _lastTimerRecordProcessed;
		private bool _repopulateFilterDropDown;

		// Records and field chooser
		private RecordPresenter _pendingActiveRecordPresenter;
		private DynamicResourceString _recordNumberSeparator;
		private DynamicResourceTracker _recordNumberSeparatorTracker;
		private ToolWindow _retainedFieldChooserWindow;

		// Style selectors created on first use
		private StyleSelector _internalCellPresenterStyleSelector;
		private StyleSelector _internalCellValuePresenterStyleSelector;
		private StyleSelector _internalEditorStyleSelector;
		private StyleSelector _internalExpandedCellStyleSelector;
		private StyleSelector _internalHeaderLabelAreaStyleSelector;
		private StyleSelector _internalHeaderPrefixAreaStyleSelector;
		private StyleSelector _internalHeaderPresenterStyleSelector;
		private StyleSelector _internalLabelPresenterStyleSelector;
		private StyleSelector _internalMergedCellPresenterStyleSelector;
		private StyleSelector _internalRecordCellAreaStyleSelector;
		private StyleSelector _internalRecordSelectorNumberStyleSelector;
		private StyleSelector _internalRecordSelectorStyleSelector;
		private StyleSelector _internalRecordStyleSelector;

		// The extent used for a record when none is displayed yet, and for records smaller than 10 pixels.
		internal const double DEFAULT_RECORD_HEIGHT = 20d;

		#endregion //Member Variables (pieces)

		#region Static Fields

		/// <summary>
		/// Identifies the <see cref="ActiveCell"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ActiveCellProperty;
		/// <summary>
		/// Identifies the <see cref="ActiveDataItem"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ActiveDataItemProperty;
		/// <summary>
		/// Identifies the <see cref="ActiveRecord"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ActiveRecordProperty;
		/// <summary>
		/// Identifies the <see cref="AutoFit"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AutoFitProperty;
		/// <summary>
		/// Identifies the <see cref="BindToSampleData"/> dependency property
		/// </summary>
		public static readonly DependencyProperty BindToSampleDataProperty;
		/// <summary>
		/// Identifies the <see cref="CalculationAdapter"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CalculationAdapterProperty;
		/// <summary>
		/// Identifies the <see cref="CellContainerGenerationMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CellContainerGenerationModeProperty;
		/// <summary>
		/// Identifies the <see cref="ClipboardCellDelimiter"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ClipboardCellDelimiterProperty;
		/// <summary>
		/// Identifies the <see cref="ClipboardCellSeparator"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ClipboardCellSeparatorProperty;
		/// <summary>
		/// Identifies the <see cref="ClipboardRecordSeparator"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ClipboardRecordSeparatorProperty;
		/// <summary>
		/// Identifies the <see cref="CurrentView"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CurrentViewProperty;
		/// <summary>
		/// Identifies the <see cref="DataItemEqualityComparer"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DataItemEqualityComparerProperty;
		/// <summary>
		/// Identifies the <see cref="DataPresenter"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DataPresenterProperty;
		internal static readonly DependencyProperty DataSourceInternalProperty;
		/// <summary>
		/// Identifies the <see cref="DataSource"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DataSourceProperty;
		/// <summary>
		/// Identifies the <see cref="DataSourceResetBehavior"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DataSourceResetBehaviorProperty;
		/// <summary>
		/// Identifies the <see cref="DropIndicatorClipBehavior"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DropIndicatorClipBehaviorProperty;
		/// <summary>
		/// Identifies the <see cref="ExportStatus"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ExportStatusProperty;
		/// <summary>
		/// Identifies the <see cref="FieldLayoutSettings"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FieldLayoutSettingsProperty;
		/// <summary>
		/// Identifies the <see cref="FieldSettings"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FieldSettingsProperty;
		internal static readonly DependencyProperty GridMeasureVersionProperty;
		/// <summary>
		/// Identifies the <see cref="GroupByAreaFieldLabelStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty GroupByAreaFieldLabelStyleProperty;
		/// <summary>
		/// Identifies the <see cref="GroupByAreaFieldLabelStyleSelector"/> dependency property
		/// </summary>
		public static readonly DependencyProperty GroupByAreaFieldLabelStyleSelectorProperty;
		/// <summary>
		/// Identifies the <see cref="GroupByAreaLocation"/> dependency property
		/// </summary>
		public static readonly DependencyProperty GroupByAreaLocationProperty;
		/// <summary>
		/// Identifies the <see cref="GroupByAreaMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty GroupByAreaModeProperty;
		/// <summary>
		/// Identifies the <see cref="GroupByAreaMulti"/> dependency property
		/// </summary>
		public static readonly DependencyProperty GroupByAreaMultiProperty;
		/// <summary>
		/// Identifies the <see cref="GroupByArea"/> dependency property
		/// </summary>
		public static readonly DependencyProperty GroupByAreaProperty;
		/// <summary>
		/// Identifies the <see cref="GroupByAreaStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty GroupByAreaStyleProperty;
		private static readonly DependencyProperty HorizontalScrollBarVisibilityProperty;
		internal static readonly DependencyProperty InternalRecordsProperty;
		/// <summary>
		/// Identifies the <see cref="IsAsyncDataPending"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsAsyncDataPendingProperty;
		/// <summary>
		/// Identifies the <see cref="IsExporting"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsExportingProperty;
		/// <summary>
		/// Identifies the <see cref="IsGroupByAreaExpanded"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsGroupByAreaExpandedProperty;
		/// <summary>
		/// Identifies the <see cref="IsNestedDataDisplayEnabled"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsNestedDataDisplayEnabledProperty;
		internal static readonly DependencyProperty IsScrollingProperty;
		/// <summary>
		/// Identifies the <see cref="IsSynchronizedWithCurrentItem"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsSynchronizedWithCurrentItemProperty;
		/// <summary>
		/// Identifies the <see cref="IsTouchSupportEnabled"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsTouchSupportEnabledProperty;
		/// <summary>
		/// Identifies the <see cref="IsUndoEnabled"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsUndoEnabledProperty;
		internal static readonly DependencyProperty ItemsPanelProperty;
		internal static readonly DependencyProperty OverallSortVersionProperty;
		internal static readonly DependencyProperty PanelSettingsProperty;
		/// <summary>
		/// Identifies the <see cref="RecordContainerGenerationMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RecordContainerGenerationModeProperty;
		/// <summary>
		/// Identifies the <see cref="RecordContainerRetentionMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RecordContainerRetentionModeProperty;
		/// <summary>
		/// Identifies the <see cref="RecordLoadMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RecordLoadModeProperty;
		internal static readonly DependencyProperty RecordNumberVersionProperty;
		/// <summary>
		/// Identifies the <see cref="RecordSelectorErrorIconExtent"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RecordSelectorErrorIconExtentProperty;
		/// <summary>
		/// Identifies the <see cref="RecordSelectorExtent"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RecordSelectorExtentProperty;
		/// <summary>
		/// Identifies the <see cref="RecordSelectorFixButtonExtent"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RecordSelectorFixButtonExtentProperty;
		internal static readonly DependencyProperty RecordsInViewVersionProperty;
		/// <summary>
		/// Identifies the <see cref="Records"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RecordsProperty;
		internal static readonly DependencyProperty RenderVersionProperty;
		/// <summary>
		/// Identifies the <see cref="ReportView"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ReportViewProperty;
		/// <summary>
		/// Identifies the <see cref="ScrollBehaviorOnListChange"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ScrollBehaviorOnListChangeProperty;
		internal static readonly DependencyProperty ScrollCountRecalcVersionProperty;
		internal static readonly DependencyProperty ScrollVersionProperty;
		internal static readonly DependencyProperty ScrollableRecordCountVersionProperty;
		/// <summary>
		/// Identifies the <see cref="ScrollingMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ScrollingModeProperty;
		/// <summary>
		/// Identifies the <see cref="SelectedDataItem"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SelectedDataItemProperty;
		/// <summary>
		/// Identifies the <see cref="SelectedDataItems"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SelectedDataItemsProperty;
		/// <summary>
		/// Identifies the <see cref="SelectedDataItemsScope"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SelectedDataItemsScopeProperty;
		/// <summary>
		/// Identifies the <see cref="SortRecordsByDataType"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SortRecordsByDataTypeProperty;
		/// <summary>
		/// Identifies the <see cref="SummaryCellContainerGenerationMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SummaryCellContainerGenerationModeProperty;
		/// <summary>
		/// Identifies the <see cref="SuppressAutoActivationOnRecordDeletion"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SuppressAutoActivationOnRecordDeletionProperty;
		/// <summary>
		/// Identifies the <see cref="Theme"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ThemeProperty;
		/// <summary>
		/// Identifies the <see cref="UndoLimit"/> dependency property
		/// </summary>
		public static readonly DependencyProperty UndoLimitProperty;
		/// <summary>
		/// Identifies the <see cref="UpdateMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty UpdateModeProperty;
		private static readonly DependencyProperty VerticalScrollBarVisibilityProperty;
		/// <summary>
		/// Identifies the <see cref="ViewableRecords"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ViewableRecordsProperty;
		internal static readonly DependencyPropertyKey DataSourceInternalPropertyKey;
		internal static readonly DependencyPropertyKey ExportStatusPropertyKey;
		internal static readonly DependencyPropertyKey HorizontalScrollBarVisibilityPropertyKey;
		internal static readonly DependencyPropertyKey IsAsyncDataPendingPropertyKey;
		internal static readonly DependencyPropertyKey IsExportingPropertyKey;
		internal static readonly DependencyPropertyKey IsScrollingPropertyKey;
		internal static readonly DependencyPropertyKey ItemsPanelPropertyKey;
		internal static readonly DependencyPropertyKey RecordNumberVersionPropertyKey;
		internal static readonly DependencyPropertyKey RecordsInViewVersionPropertyKey;
		internal static readonly DependencyPropertyKey RecordsPropertyKey;
		internal static readonly DependencyPropertyKey RenderVersionPropertyKey;
		internal static readonly DependencyPropertyKey VerticalScrollBarVisibilityPropertyKey;
		internal static readonly DependencyPropertyKey ViewableRecordsPropertyKey;
		/// <summary>
		/// Event ID for the <see cref="AssigningFieldLayoutToItem"/> routed event
		/// </summary>
		public static readonly RoutedEvent AssigningFieldLayoutToItemEvent;
		/// <summary>
		/// Event ID for the <see cref="CellActivated"/> routed event
		/// </summary>
		public static readonly RoutedEvent CellActivatedEvent;
		/// <summary>
		/// Event ID for the <see cref="CellActivating"/> routed event
		/// </summary>
		public static readonly RoutedEvent CellActivatingEvent;
		/// <summary>
		/// Event ID for the <see cref="CellChanged"/> routed event
		/// </summary>
		public static readonly RoutedEvent CellChangedEvent;
		/// <summary>
		/// Event ID for the <see cref="CellDeactivating"/> routed event
		/// </summary>
		public static readonly RoutedEvent CellDeactivatingEvent;
		/// <summary>
		/// Event ID for the <see cref="CellUpdated"/> routed event
		/// </summary>
		public static readonly RoutedEvent CellUpdatedEvent;
		/// <summary>
		/// Event ID for the <see cref="CellUpdating"/> routed event
		/// </summary>
		public static readonly RoutedEvent CellUpdatingEvent;
		/// <summary>
		/// Event ID for the <see cref="ClipboardCopying"/> routed event
		/// </summary>
		public static readonly RoutedEvent ClipboardCopyingEvent;
		/// <summary>
		/// Event ID for the <see cref="ClipboardOperationError"/> routed event
		/// </summary>
		public static readonly RoutedEvent ClipboardOperationErrorEvent;
		/// <summary>
		/// Event ID for the <see cref="ClipboardPasting"/> routed event
		/// </summary>
		public static readonly RoutedEvent ClipboardPastingEvent;
		/// <summary>
		/// Event ID for the <see cref="CrossFieldRecordFilterChanged"/> routed event
		/// </summary>
		public static readonly RoutedEvent CrossFieldRecordFilterChangedEvent;
		/// <summary>
		/// Event ID for the <see cref="CrossFieldRecordFilterChanging"/> routed event
		/// </summary>
		public static readonly RoutedEvent CrossFieldRecordFilterChangingEvent;
		/// <summary>
		/// Event ID for the <see cref="CustomFilterSelectionControlOpening"/> routed event
		/// </summary>
		public static readonly RoutedEvent CustomFilterSelectionControlOpeningEvent;
		/// <summary>
		/// Event ID for the <see cref="DataError"/> routed event
		/// </summary>
		public static readonly RoutedEvent DataErrorEvent;
		/// <summary>
		/// Event ID for the <see cref="DataSourceChanged"/> routed event
		/// </summary>
		public static readonly RoutedEvent DataSourceChangedEvent;
		/// <summary>
		/// Event ID for the <see cref="DataValueChanged"/> routed event
		/// </summary>
		public static readonly RoutedEvent DataValueChangedEvent;
		/// <summary>
		/// Event ID for the <see cref="EditModeEnded"/> routed event
		/// </summary>
		public static readonly RoutedEvent EditModeEndedEvent;
		/// <summary>
		/// Event ID for the <see cref="EditModeEnding"/> routed event
		/// </summary>
		public static readonly RoutedEvent EditModeEndingEvent;
		/// <summary>
		/// Event ID for the <see cref="EditModeStarted"/> routed event
		/// </summary>
		public static readonly RoutedEvent EditModeStartedEvent;
		/// <summary>
		/// Event ID for the <see cref="EditModeStarting"/> routed event
		/// </summary>
		public static readonly RoutedEvent EditModeStartingEvent;
		/// <summary>
		/// Event ID for the <see cref="EditModeValidationError"/> routed event
		/// </summary>
		public static readonly RoutedEvent EditModeValidationErrorEvent;
		/// <summary>
		/// Event ID for the <see cref="ExecutedCommand"/> routed event
		/// </summary>
		public static readonly RoutedEvent ExecutedCommandEvent;
		/// <summary>
		/// Event ID for the <see cref="ExecutingCommand"/> routed event
		/// </summary>
		public static readonly RoutedEvent ExecutingCommandEvent;
		/// <summary>
		/// Event ID for the <see cref="FieldChooserOpening"/> routed event
		/// </summary>
		public static readonly RoutedEvent FieldChooserOpeningEvent;
		/// <summary>
		/// Event ID for the <see cref="FieldGroupCollapsed"/> routed event
		/// </summary>
		public static readonly RoutedEvent FieldGroupCollapsedEvent;
		/// <summary>
		/// Event ID for the <see cref="FieldGroupExpanded"/> routed event
		/// </summary>
		public static readonly RoutedEvent FieldGroupExpandedEvent;
		/// <summary>
		/// Event ID for the <see cref="FieldLayoutInitialized"/> routed event
		/// </summary>
		public static readonly RoutedEvent FieldLayoutInitializedEvent;
		/// <summary>
		/// Event ID for the <see cref="FieldLayoutInitializing"/> routed event
		/// </summary>
		public static readonly RoutedEvent FieldLayoutInitializingEvent;
		/// <summary>
		/// Event ID for the <see cref="FieldPositionChanged"/> routed event
		/// </summary>
		public static readonly RoutedEvent FieldPositionChangedEvent;
		/// <summary>
		/// Event ID for the <see cref="FieldPositionChanging"/> routed event
		/// </summary>
		public static readonly RoutedEvent FieldPositionChangingEvent;
		/// <summary>
		/// Event ID for the <see cref="Grouped"/> routed event
		/// </summary>
		public static readonly RoutedEvent GroupedEvent;
		/// <summary>
		/// Event ID for the <see cref="Grouping"/> routed event
		/// </summary>
		public static readonly RoutedEvent GroupingEvent;
		/// <summary>
		/// Event ID for the <see cref="InitializeCellValuePresenter"/> routed event
		/// </summary>
		public static readonly RoutedEvent InitializeCellValuePresenterEvent;
		/// <summary>
		/// Event ID for the <see cref="InitializeRecord"/> routed event
		/// </summary>
		public static readonly RoutedEvent InitializeRecordEvent;
		/// <summary>
		/// Event ID for the <see cref="InitializeTemplateAddRecord"/> routed event
		/// </summary>
		public static readonly RoutedEvent InitializeTemplateAddRecordEvent;
		/// <summary>
		/// Event ID for the <see cref="QuerySummaryResult"/> routed event
		/// </summary>
		public static readonly RoutedEvent QuerySummaryResultEvent;
		/// <summary>
		/// Event ID for the <see cref="RecordActivated"/> routed event
		/// </summary>
		public static readonly RoutedEvent RecordActivatedEvent;
		/// <summary>
		/// Event ID for the <see cref="RecordActivating"/> routed event
		/// </summary>
		public static readonly RoutedEvent RecordActivatingEvent;
		/// <summary>
		/// Event ID for the <see cref="RecordAdded"/> routed event
		/// </summary>
		public static readonly RoutedEvent RecordAddedEvent;
		/// <summary>
		/// Event ID for the <see cref="RecordAdding"/> routed event
		/// </summary>
		public static readonly RoutedEvent RecordAddingEvent;
		/// <summary>
		/// Event ID for the <see cref="RecordCollapsed"/> routed event
		/// </summary>
		public static readonly RoutedEvent RecordCollapsedEvent;
		/// <summary>
		/// Event ID for the <see cref="RecordCollapsing"/> routed event
		/// </summary>
		public static readonly RoutedEvent RecordCollapsingEvent;
		/// <summary>
		/// Event ID for the <see cref="RecordDeactivating"/> routed event
		/// </summary>
		public static readonly RoutedEvent RecordDeactivatingEvent;
		/// <summary>
		/// Event ID for the <see cref="RecordExpanded"/> routed event
		/// </summary>
		public static readonly RoutedEvent RecordExpandedEvent;
		/// <summary>
		/// Event ID for the <see cref="RecordExpanding"/> routed event
		/// </summary>
		public static readonly RoutedEvent RecordExpandingEvent;
		/// <summary>
		/// Event ID for the <see cref="RecordFilterChanged"/> routed event
		/// </summary>
		public static readonly RoutedEvent RecordFilterChangedEvent;
		/// <summary>
		/// Event ID for the <see cref="RecordFilterChanging"/> routed event
		/// </summary>
		public static readonly RoutedEvent RecordFilterChangingEvent;
		/// <summary>
		/// Event ID for the <see cref="RecordFilterDropDownItemInitializing"/> routed event
		/// </summary>
		public static readonly RoutedEvent RecordFilterDropDownItemInitializingEvent;
		/// <summary>
		/// Event ID for the <see cref="RecordFilterDropDownOpening"/> routed event
		/// </summary>
		public static readonly RoutedEvent RecordFilterDropDownOpeningEvent;
		/// <summary>
		/// Event ID for the <see cref="RecordFilterDropDownPopulated"/> routed event
		/// </summary>
		public static readonly RoutedEvent RecordFilterDropDownPopulatedEvent;
		/// <summary>
		/// Event ID for the <see cref="RecordFilterDropDownPopulating"/> routed event
		/// </summary>
		public static readonly RoutedEvent RecordFilterDropDownPopulatingEvent;
		/// <summary>
		/// Event ID for the <see cref="RecordFixedLocationChanged"/> routed event
		/// </summary>
		public static readonly RoutedEvent RecordFixedLocationChangedEvent;
		/// <summary>
		/// Event ID for the <see cref="RecordFixedLocationChanging"/> routed event
		/// </summary>
		public static readonly RoutedEvent RecordFixedLocationChangingEvent;
		/// <summary>
		/// Event ID for the <see cref="RecordUpdateCanceled"/> routed event
		/// </summary>
		public static readonly RoutedEvent RecordUpdateCanceledEvent;
		/// <summary>
		/// Event ID for the <see cref="RecordUpdateCanceling"/> routed event
		/// </summary>
		public static readonly RoutedEvent RecordUpdateCancelingEvent;
		/// <summary>
		/// Event ID for the <see cref="RecordUpdated"/> routed event
		/// </summary>
		public static readonly RoutedEvent RecordUpdatedEvent;
		/// <summary>
		/// Event ID for the <see cref="RecordUpdating"/> routed event
		/// </summary>
		public static readonly RoutedEvent RecordUpdatingEvent;
		/// <summary>
		/// Event ID for the <see cref="RecordsDeleted"/> routed event
		/// </summary>
		public static readonly RoutedEvent RecordsDeletedEvent;
		/// <summary>
		/// Event ID for the <see cref="RecordsDeleting"/> routed event
		/// </summary>
		public static readonly RoutedEvent RecordsDeletingEvent;
		/// <summary>
		/// Event ID for the <see cref="RecordsInViewChanged"/> routed event
		/// </summary>
		public static readonly RoutedEvent RecordsInViewChangedEvent;
		/// <summary>
		/// Event ID for the <see cref="SelectedItemsChanged"/> routed event
		/// </summary>
		public static readonly RoutedEvent SelectedItemsChangedEvent;
		/// <summary>
		/// Event ID for the <see cref="SelectedItemsChanging"/> routed event
		/// </summary>
		public static readonly RoutedEvent SelectedItemsChangingEvent;
		/// <summary>
		/// Event ID for the <see cref="Sorted"/> routed event
		/// </summary>
		public static readonly RoutedEvent SortedEvent;
		/// <summary>
		/// Event ID for the <see cref="Sorting"/> routed event
		/// </summary>
		public static readonly RoutedEvent SortingEvent;
		/// <summary>
		/// Event ID for the <see cref="SummaryResultChanged"/> routed event
		/// </summary>
		public static readonly RoutedEvent SummaryResultChangedEvent;
		/// <summary>
		/// Event ID for the <see cref="SummarySelectionControlClosed"/> routed event
		/// </summary>
		public static readonly RoutedEvent SummarySelectionControlClosedEvent;
		/// <summary>
		/// Event ID for the <see cref="SummarySelectionControlOpening"/> routed event
		/// </summary>
		public static readonly RoutedEvent SummarySelectionControlOpeningEvent;
		/// <summary>
		/// Event ID for the <see cref="ThemeChanged"/> routed event
		/// </summary>
		public static readonly RoutedEvent ThemeChangedEvent;

		/// <summary>
		/// The key that identifies the resource named DataErrorContentTemplateKey.
		/// </summary>
		public static readonly ResourceKey DataErrorContentTemplateKey;
		/// <summary>
		/// The key that identifies the resource named DataErrorIconStyleKey.
		/// </summary>
		public static readonly ResourceKey DataErrorIconStyleKey;
		/// <summary>
		/// The key that identifies the resource named FieldChooserButtonStyleKey.
		/// </summary>
		public static readonly ResourceKey FieldChooserButtonStyleKey;
		/// <summary>
		/// The key that identifies the resource named FilterCellClearButtonStyleKey.
		/// </summary>
		public static readonly ResourceKey FilterCellClearButtonStyleKey;
		/// <summary>
		/// The key that identifies the resource named FilterDropDownLoadingTemplateKey.
		/// </summary>
		public static readonly ResourceKey FilterDropDownLoadingTemplateKey;
		/// <summary>
		/// The key that identifies the resource named FilterRecordClearButtonStyleKey.
		/// </summary>
		public static readonly ResourceKey FilterRecordClearButtonStyleKey;

		// The most records whose assumed filtered-out state is verified in one pass.
		internal const int MAX_PENDING_ASSUMED_FILTERED_OUT_RCSDS = 50;

		#endregion //Static Fields
	}
}
