/*
 * Registers the routed events, dependency properties and resource keys assigned here, then wires
 * class-level behavior that every DataPresenterBase instance shares. The static constructor runs
 * once per application domain, before the first instance is built or any static member is read, so
 * each public static field it fills is set by the time XAML or code touches it. Read-only
 * properties follow a fixed pattern: the key is registered first, then the public property is
 * taken from that key. After the registrations it applies metadata overrides to inherited
 * framework properties and attaches class handlers for scroll and bring-into-view events. Last, it
 * installs an input hook and ignores security failures from that call.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Collections.Generic;
using Infragistics;
using Infragistics.Windows.Controls;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Internal;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Selection;
using Infragistics.Windows.Internal;
using System.Runtime.CompilerServices;
using Infragistics.Windows.DataPresenter.Calculations;
using System.Windows.Markup;
using Infragistics.Shared;
using Infragistics.Collections;
using Infragistics.Windows.Commands;
using Infragistics.Windows.Resizing;
using System.Windows.Markup.Primitives;
using System.Windows.Threading;
using Infragistics.Controls.Layouts.Primitives;
using Infragistics.Windows.Reporting;
using Infragistics.Windows.Themes;
using Infragistics.Windows.Controls.Events;
using Infragistics.Windows.DataSources;
using Infragistics.Windows.Scrolling;
using System.Windows.Automation.Peers;
using System.ComponentModel.Design;



namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Abstract base class for data presenter controls such as the <see cref="DataGrid"/>
	/// and the <see cref="XamDataPresenter"/>.
	/// </summary>
    [ContentProperty("DataItems")]
    [DesignTimeVisible(false)]
	[TemplatePart(Name = "PART_ContentSiteGrid", Type = typeof(Grid))]
	[StyleTypedProperty(Property="GroupByAreaFieldLabelStyle", StyleTargetType=typeof(GroupByAreaFieldLabel))]
	public abstract partial class DataPresenterBase : IGControlBase, IResizeHost, ISelectionHost, ICommandHost, 
		IDeferredScrollHost, IViewPanelInfo, IAutoResizeHost, IWeakEventListener, Infragistics.Controls.ISupportScrollHelper, IEmbeddedVisualPaginatorFactory, IAsyncPagingDataSourceConsumer, IComplexFocusableControl
	{

		#region Constructor

		/// <summary>
		/// Runs once, the first time the type is used. An exception escaping this body would
		/// surface as a TypeInitializationException and leave DataPresenterBase unusable for the
		/// rest of the application domain, which is why the final hook call is wrapped. WPF throws
		/// if a second routed event or dependency property with the same name is registered for the
		/// same owner type, so every name passed below must stay unique within DataPresenterBase.
		/// </summary>
		static DataPresenterBase()
		{
			// Every routed event in this block uses RoutingStrategy.Bubble. Once raised on the
			// presenter, it travels up through its ancestors, so a containing window can handle it
			// without attaching a handler to the control itself. The handler type given is what
			// AddHandler checks delegates against, and a delegate of a different type is rejected
			// with an ArgumentException.
			AssigningFieldLayoutToItemEvent = EventManager.RegisterRoutedEvent("AssigningFieldLayoutToItem", RoutingStrategy.Bubble, typeof(EventHandler<AssigningFieldLayoutToItemEventArgs>), typeof(DataPresenterBase));
			QuerySummaryResultEvent = EventManager.RegisterRoutedEvent("QuerySummaryResult", RoutingStrategy.Bubble, typeof(EventHandler<QuerySummaryResultEventArgs>), typeof(DataPresenterBase));
			// The before and after stages of an action are two independent routed events with
			// their own args types, such as CellActivating and CellActivated. The order in which
			// they are registered here has no effect on the order in which they are raised.
			CellActivatedEvent = EventManager.RegisterRoutedEvent("CellActivated", RoutingStrategy.Bubble, typeof(EventHandler<CellActivatedEventArgs>), typeof(DataPresenterBase));
			CellActivatingEvent = EventManager.RegisterRoutedEvent("CellActivating", RoutingStrategy.Bubble, typeof(EventHandler<CellActivatingEventArgs>), typeof(DataPresenterBase));
			CellChangedEvent = EventManager.RegisterRoutedEvent("CellChanged", RoutingStrategy.Bubble, typeof(EventHandler<CellChangedEventArgs>), typeof(DataPresenterBase));
			CellDeactivatingEvent = EventManager.RegisterRoutedEvent("CellDeactivating", RoutingStrategy.Bubble, typeof(EventHandler<CellDeactivatingEventArgs>), typeof(DataPresenterBase));
			CellUpdatingEvent = EventManager.RegisterRoutedEvent("CellUpdating", RoutingStrategy.Bubble, typeof(EventHandler<CellUpdatingEventArgs>), typeof(DataPresenterBase));
			CellUpdatedEvent = EventManager.RegisterRoutedEvent("CellUpdated", RoutingStrategy.Bubble, typeof(EventHandler<CellUpdatedEventArgs>), typeof(DataPresenterBase));
			ClipboardCopyingEvent = EventManager.RegisterRoutedEvent("ClipboardCopying", RoutingStrategy.Bubble, typeof(EventHandler<ClipboardCopyingEventArgs>), typeof(DataPresenterBase));
			ClipboardOperationErrorEvent = EventManager.RegisterRoutedEvent("ClipboardOperationError", RoutingStrategy.Bubble, typeof(EventHandler<ClipboardOperationErrorEventArgs>), typeof(DataPresenterBase));
			ClipboardPastingEvent = EventManager.RegisterRoutedEvent("ClipboardPasting", RoutingStrategy.Bubble, typeof(EventHandler<ClipboardPastingEventArgs>), typeof(DataPresenterBase));
			CrossFieldRecordFilterChangedEvent = EventManager.RegisterRoutedEvent("CrossFieldRecordFilterChanged", RoutingStrategy.Bubble, typeof(EventHandler<CrossFieldRecordFilterChangedEventArgs>), typeof(DataPresenterBase));
			CrossFieldRecordFilterChangingEvent = EventManager.RegisterRoutedEvent("CrossFieldRecordFilterChanging", RoutingStrategy.Bubble, typeof(EventHandler<CrossFieldRecordFilterChangingEventArgs>), typeof(DataPresenterBase));
			CustomFilterSelectionControlOpeningEvent = EventManager.RegisterRoutedEvent("CustomFilterSelectionControlOpening", RoutingStrategy.Bubble, typeof(EventHandler<CustomFilterSelectionControlOpeningEventArgs>), typeof(DataPresenterBase));
			DataErrorEvent = EventManager.RegisterRoutedEvent("DataError", RoutingStrategy.Bubble, typeof(EventHandler<DataErrorEventArgs>), typeof(DataPresenterBase));
			// DataSourceChanged is the only event in this block whose handler type is
			// RoutedPropertyChangedEventHandler<IEnumerable> rather than EventHandler<T>. Its
			// handlers therefore receive the old and new values typed as IEnumerable instead of a
			// custom args class.
			DataSourceChangedEvent = EventManager.RegisterRoutedEvent("DataSourceChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<IEnumerable>), typeof(DataPresenterBase));
			DataValueChangedEvent = EventManager.RegisterRoutedEvent("DataValueChanged", RoutingStrategy.Bubble, typeof(EventHandler<DataValueChangedEventArgs>), typeof(DataPresenterBase));
			EditModeEndedEvent = EventManager.RegisterRoutedEvent("EditModeEnded", RoutingStrategy.Bubble, typeof(EventHandler<EditModeEndedEventArgs>), typeof(DataPresenterBase));
			EditModeEndingEvent = EventManager.RegisterRoutedEvent("EditModeEnding", RoutingStrategy.Bubble, typeof(EventHandler<EditModeEndingEventArgs>), typeof(DataPresenterBase));
			EditModeStartedEvent = EventManager.RegisterRoutedEvent("EditModeStarted", RoutingStrategy.Bubble, typeof(EventHandler<EditModeStartedEventArgs>), typeof(DataPresenterBase));
			EditModeStartingEvent = EventManager.RegisterRoutedEvent("EditModeStarting", RoutingStrategy.Bubble, typeof(EventHandler<EditModeStartingEventArgs>), typeof(DataPresenterBase));
			EditModeValidationErrorEvent = EventManager.RegisterRoutedEvent("EditModeValidationError", RoutingStrategy.Bubble, typeof(EventHandler<EditModeValidationErrorEventArgs>), typeof(DataPresenterBase));
			ExecutingCommandEvent = EventManager.RegisterRoutedEvent("ExecutingCommand", RoutingStrategy.Bubble, typeof(EventHandler<ExecutingCommandEventArgs>), typeof(DataPresenterBase));
			ExecutedCommandEvent = EventManager.RegisterRoutedEvent("ExecutedCommand", RoutingStrategy.Bubble, typeof(EventHandler<ExecutedCommandEventArgs>), typeof(DataPresenterBase));
			FieldChooserOpeningEvent = EventManager.RegisterRoutedEvent("FieldChooserOpening", RoutingStrategy.Bubble, typeof(EventHandler<FieldChooserOpeningEventArgs>), typeof(DataPresenterBase));
			FieldGroupCollapsedEvent = EventManager.RegisterRoutedEvent("FieldGroupCollapsed", RoutingStrategy.Bubble, typeof(EventHandler<FieldGroupCollapsedEventArgs>), typeof(DataPresenterBase));
			FieldGroupExpandedEvent = EventManager.RegisterRoutedEvent("FieldGroupExpanded", RoutingStrategy.Bubble, typeof(EventHandler<FieldGroupExpandedEventArgs>), typeof(DataPresenterBase));
			FieldLayoutInitializingEvent = EventManager.RegisterRoutedEvent("FieldLayoutInitializing", RoutingStrategy.Bubble, typeof(EventHandler<FieldLayoutInitializingEventArgs>), typeof(DataPresenterBase));
			FieldLayoutInitializedEvent = EventManager.RegisterRoutedEvent("FieldLayoutInitialized", RoutingStrategy.Bubble, typeof(EventHandler<FieldLayoutInitializedEventArgs>), typeof(DataPresenterBase));
			FieldPositionChangedEvent = EventManager.RegisterRoutedEvent("FieldPositionChanged", RoutingStrategy.Bubble, typeof(EventHandler<FieldPositionChangedEventArgs>), typeof(DataPresenterBase));
			FieldPositionChangingEvent = EventManager.RegisterRoutedEvent("FieldPositionChanging", RoutingStrategy.Bubble, typeof(EventHandler<FieldPositionChangingEventArgs>), typeof(DataPresenterBase));
			GroupingEvent = EventManager.RegisterRoutedEvent("Grouping", RoutingStrategy.Bubble, typeof(EventHandler<GroupingEventArgs>), typeof(DataPresenterBase));
			GroupedEvent = EventManager.RegisterRoutedEvent("Grouped", RoutingStrategy.Bubble, typeof(EventHandler<GroupedEventArgs>), typeof(DataPresenterBase));
			InitializeCellValuePresenterEvent = EventManager.RegisterRoutedEvent("InitializeCellValuePresenter", RoutingStrategy.Bubble, typeof(EventHandler<InitializeCellValuePresenterEventArgs>), typeof(DataPresenterBase));
			InitializeRecordEvent = EventManager.RegisterRoutedEvent("InitializeRecord", RoutingStrategy.Bubble, typeof(EventHandler<InitializeRecordEventArgs>), typeof(DataPresenterBase));
			InitializeTemplateAddRecordEvent = EventManager.RegisterRoutedEvent("InitializeTemplateAddRecord", RoutingStrategy.Bubble, typeof(EventHandler<InitializeTemplateAddRecordEventArgs>), typeof(DataPresenterBase));
			RecordActivatedEvent = EventManager.RegisterRoutedEvent("RecordActivated", RoutingStrategy.Bubble, typeof(EventHandler<RecordActivatedEventArgs>), typeof(DataPresenterBase));
			RecordActivatingEvent = EventManager.RegisterRoutedEvent("RecordActivating", RoutingStrategy.Bubble, typeof(EventHandler<RecordActivatingEventArgs>), typeof(DataPresenterBase));
			RecordAddingEvent = EventManager.RegisterRoutedEvent("RecordAdding", RoutingStrategy.Bubble, typeof(EventHandler<RecordAddingEventArgs>), typeof(DataPresenterBase));
			RecordAddedEvent = EventManager.RegisterRoutedEvent("RecordAdded", RoutingStrategy.Bubble, typeof(EventHandler<RecordAddedEventArgs>), typeof(DataPresenterBase));
			RecordCollapsedEvent = EventManager.RegisterRoutedEvent("RecordCollapsed", RoutingStrategy.Bubble, typeof(EventHandler<RecordCollapsedEventArgs>), typeof(DataPresenterBase));
			RecordCollapsingEvent = EventManager.RegisterRoutedEvent("RecordCollapsing", RoutingStrategy.Bubble, typeof(EventHandler<RecordCollapsingEventArgs>), typeof(DataPresenterBase));
			RecordDeactivatingEvent = EventManager.RegisterRoutedEvent("RecordDeactivating", RoutingStrategy.Bubble, typeof(EventHandler<RecordDeactivatingEventArgs>), typeof(DataPresenterBase));
			RecordFilterChangedEvent = EventManager.RegisterRoutedEvent("RecordFilterChanged", RoutingStrategy.Bubble, typeof(EventHandler<RecordFilterChangedEventArgs>), typeof(DataPresenterBase));
			RecordFilterChangingEvent = EventManager.RegisterRoutedEvent("RecordFilterChanging", RoutingStrategy.Bubble, typeof(EventHandler<RecordFilterChangingEventArgs>), typeof(DataPresenterBase));
			RecordFilterDropDownItemInitializingEvent = EventManager.RegisterRoutedEvent("RecordFilterDropDownItemInitializing", RoutingStrategy.Bubble, typeof(EventHandler<RecordFilterDropDownItemInitializingEventArgs>), typeof(DataPresenterBase));
			RecordFilterDropDownOpeningEvent = EventManager.RegisterRoutedEvent("RecordFilterDropDownOpening", RoutingStrategy.Bubble, typeof(EventHandler<RecordFilterDropDownOpeningEventArgs>), typeof(DataPresenterBase));
			RecordFilterDropDownPopulatingEvent = EventManager.RegisterRoutedEvent("RecordFilterDropDownPopulating", RoutingStrategy.Bubble, typeof(EventHandler<RecordFilterDropDownPopulatingEventArgs>), typeof(DataPresenterBase));
			RecordFilterDropDownPopulatedEvent = EventManager.RegisterRoutedEvent("RecordFilterDropDownPopulated", RoutingStrategy.Bubble, typeof(EventHandler<RecordFilterDropDownPopulatedEventArgs>), typeof(DataPresenterBase));
			RecordsDeletedEvent = EventManager.RegisterRoutedEvent("RecordsDeleted", RoutingStrategy.Bubble, typeof(EventHandler<RecordsDeletedEventArgs>), typeof(DataPresenterBase));

			RecordsDeletingEvent = EventManager.RegisterRoutedEvent("RecordsDeleting", RoutingStrategy.Bubble, typeof(EventHandler<RecordsDeletingEventArgs>), typeof(DataPresenterBase));
			RecordExpandedEvent = EventManager.RegisterRoutedEvent("RecordExpanded", RoutingStrategy.Bubble, typeof(EventHandler<RecordExpandedEventArgs>), typeof(DataPresenterBase));
			RecordExpandingEvent = EventManager.RegisterRoutedEvent("RecordExpanding", RoutingStrategy.Bubble, typeof(EventHandler<RecordExpandingEventArgs>), typeof(DataPresenterBase));
			RecordFixedLocationChangedEvent = EventManager.RegisterRoutedEvent("RecordFixedLocationChanged", RoutingStrategy.Bubble, typeof(EventHandler<RecordFixedLocationChangedEventArgs>), typeof(DataPresenterBase));
			RecordFixedLocationChangingEvent = EventManager.RegisterRoutedEvent("RecordFixedLocationChanging", RoutingStrategy.Bubble, typeof(EventHandler<RecordFixedLocationChangingEventArgs>), typeof(DataPresenterBase));
			RecordsInViewChangedEvent = EventManager.RegisterRoutedEvent("RecordsInViewChanged", RoutingStrategy.Bubble, typeof(EventHandler<RecordsInViewChangedEventArgs>), typeof(DataPresenterBase));
			RecordUpdateCancelingEvent = EventManager.RegisterRoutedEvent("RecordUpdateCanceling", RoutingStrategy.Bubble, typeof(EventHandler<RecordUpdateCancelingEventArgs>), typeof(DataPresenterBase));
			RecordUpdateCanceledEvent = EventManager.RegisterRoutedEvent("RecordUpdateCanceled", RoutingStrategy.Bubble, typeof(EventHandler<RecordUpdateCanceledEventArgs>), typeof(DataPresenterBase));
			RecordUpdatingEvent = EventManager.RegisterRoutedEvent("RecordUpdating", RoutingStrategy.Bubble, typeof(EventHandler<RecordUpdatingEventArgs>), typeof(DataPresenterBase));
			RecordUpdatedEvent = EventManager.RegisterRoutedEvent("RecordUpdated", RoutingStrategy.Bubble, typeof(EventHandler<RecordUpdatedEventArgs>), typeof(DataPresenterBase));
			SelectedItemsChangedEvent = EventManager.RegisterRoutedEvent("SelectedItemsChanged", RoutingStrategy.Bubble, typeof(EventHandler<SelectedItemsChangedEventArgs>), typeof(DataPresenterBase));
			SelectedItemsChangingEvent = EventManager.RegisterRoutedEvent("SelectedItemsChanging", RoutingStrategy.Bubble, typeof(EventHandler<SelectedItemsChangingEventArgs>), typeof(DataPresenterBase));
			SortingEvent = EventManager.RegisterRoutedEvent("Sorting", RoutingStrategy.Bubble, typeof(EventHandler<SortingEventArgs>), typeof(DataPresenterBase));
			SortedEvent = EventManager.RegisterRoutedEvent("Sorted", RoutingStrategy.Bubble, typeof(EventHandler<SortedEventArgs>), typeof(DataPresenterBase));
			SummaryResultChangedEvent = EventManager.RegisterRoutedEvent("SummaryResultChanged", RoutingStrategy.Bubble, typeof(EventHandler<SummaryResultChangedEventArgs>), typeof(DataPresenterBase));
			SummarySelectionControlClosedEvent = EventManager.RegisterRoutedEvent("SummarySelectionControlClosed", RoutingStrategy.Bubble, typeof(EventHandler<SummarySelectionControlClosedEventArgs>), typeof(DataPresenterBase));
			// This is the last routed event registered by name. The theme-changed event further
			// down is not registered anew; it is added as an owner of an existing event.
			SummarySelectionControlOpeningEvent = EventManager.RegisterRoutedEvent("SummarySelectionControlOpening", RoutingStrategy.Bubble, typeof(EventHandler<SummarySelectionControlOpeningEventArgs>), typeof(DataPresenterBase));			
			// BindsTwoWayByDefault makes a Binding with no explicit Mode write changes back to its
			// source. On every set, CoerceActiveDataItem runs first, and OnActiveDataItemChanged
			// then receives the coerced value, which is not necessarily the value assigned.
			ActiveDataItemProperty = DependencyProperty.Register("ActiveDataItem", typeof(object), typeof(DataPresenterBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnActiveDataItemChanged, CoerceActiveDataItem));
			// ActiveCell and ActiveRecord both carry a coerce callback, so the value read back can
			// differ from the value assigned. Their change callbacks fire only when the effective,
			// coerced value actually changes, not on every assignment.
			ActiveCellProperty = DependencyProperty.Register("ActiveCell", typeof(Cell), typeof(DataPresenterBase), new FrameworkPropertyMetadata(null, (PropertyChangedCallback)OnActiveCellChangedCallback, OnCoerceActiveCell));
			ActiveRecordProperty = DependencyProperty.Register("ActiveRecord", typeof(Record), typeof(DataPresenterBase), new FrameworkPropertyMetadata(null, OnActiveRecordChangedCallback, OnCoerceActiveRecord));
			// Typed Nullable<bool> with a default of null, which gives three states: true, false,
			// or unset. Code that reads it has to treat null as its own case, not as false.
			AutoFitProperty = DependencyProperty.Register("AutoFit", typeof(Nullable<bool>), typeof(DataPresenterBase), new FrameworkPropertyMetadata(null, OnAutoFitChanged));
			BindToSampleDataProperty = DependencyProperty.Register("BindToSampleData", typeof(bool), typeof(DataPresenterBase), new FrameworkPropertyMetadata(KnownBoxes.FalseBox, OnBindToSampleDataChanged));
			CalculationAdapterProperty = DependencyProperty.Register("CalculationAdapter", typeof(IDataPresenterCalculationAdapter), typeof(DataPresenterBase), new FrameworkPropertyMetadata(null, OnCalculationAdapterChanged));
			// Record cells default to Recycle, while summary cells, registered further down,
			// default to PreLoad. These are separate properties with separate change callbacks, so
			// changing one does not affect the other.
			CellContainerGenerationModeProperty = DependencyProperty.Register("CellContainerGenerationMode", typeof(CellContainerGenerationMode), typeof(DataPresenterBase), new FrameworkPropertyMetadata(CellContainerGenerationMode.Recycle, OnCellContainerGenerationModeChanged));
			// ClipboardCellSeparator defaults to a tab character and ClipboardRecordSeparator to
			// Environment.NewLine, which is \r\n on Windows. None of the three clipboard
			// properties has a change or validation callback, so any string, null included, is
			// accepted without checks.
			ClipboardCellDelimiterProperty = DependencyProperty.Register("ClipboardCellDelimiter", typeof(string), typeof(DataPresenterBase), new FrameworkPropertyMetadata(string.Empty));
			ClipboardCellSeparatorProperty = DependencyProperty.Register("ClipboardCellSeparator", typeof(string), typeof(DataPresenterBase), new FrameworkPropertyMetadata("\t"));
			ClipboardRecordSeparatorProperty = DependencyProperty.Register("ClipboardRecordSeparator", typeof(string), typeof(DataPresenterBase), new FrameworkPropertyMetadata(Environment.NewLine));

			// RegisterAttached lets CurrentView be set on, and read from, any DependencyObject,
			// not only a presenter. Its metadata has no callback, so setting it triggers nothing
			// in this type.
			CurrentViewProperty = DependencyProperty.RegisterAttached("CurrentView", typeof(ViewBase), typeof(DataPresenterBase), new FrameworkPropertyMetadata(null));
			// The resource keys created here are plain static values with no property registration
			// behind them. Each pairs DataPresenterBase with a name, giving styles and templates a
			// fixed key to be looked up by.
			DataErrorContentTemplateKey = new StaticPropertyResourceKey(typeof(DataPresenterBase), "DataErrorContentTemplateKey");
			DataErrorIconStyleKey = new StaticPropertyResourceKey(typeof(DataPresenterBase), "DataErrorIconStyleKey");
			DataItemEqualityComparerProperty = DependencyProperty.Register("DataItemEqualityComparer", typeof(IEqualityComparer), typeof(DataPresenterBase), new FrameworkPropertyMetadata(null, OnDataItemEqualityComparerChanged));
			// Unlike most properties here, DataSource is registered with empty metadata. Its
			// default is null, and it has no change or coerce callback of its own.
			DataSourceProperty = DependencyProperty.Register("DataSource", typeof(IEnumerable), typeof(DataPresenterBase), new FrameworkPropertyMetadata());
            // Defaults to ReuseRecordsViaEnumerator. FrameworkPropertyMetadataOptions.None means
            // changing it does not by itself invalidate measure, arrange or render.
            DataSourceResetBehaviorProperty = DependencyProperty.Register("DataSourceResetBehavior", typeof(DataSourceResetBehavior), typeof(DataPresenterBase), new FrameworkPropertyMetadata(DataSourceResetBehavior.ReuseRecordsViaEnumerator, FrameworkPropertyMetadataOptions.None));
			// The cast binds null to a PropertyChangedCallback parameter, so no change callback is
			// attached. The value type is DropIndicatorClipBehavior?, which allows null.
			DropIndicatorClipBehaviorProperty = DependencyPropertyUtilities.Register("DropIndicatorClipBehavior", typeof(DropIndicatorClipBehavior?), typeof(DataPresenterBase), DependencyPropertyUtilities.CreateMetadata((PropertyChangedCallback)null));
			// RegisterReadOnly returns a key, and only code holding that key can call SetValue; a
			// plain SetValue on the public property throws. The next line reads the public
			// property from the key, so the two lines must stay in this order. Swapped, the code
			// would dereference a still-null key and fail type initialization.
			ExportStatusPropertyKey = DependencyProperty.RegisterReadOnly("ExportStatus", typeof(RecordExportStatus), typeof(DataPresenterBase), new FrameworkPropertyMetadata(RecordExportStatus.NotExporting, OnExportStatusChanged));
			ExportStatusProperty = ExportStatusPropertyKey.DependencyProperty;
			FieldChooserButtonStyleKey = new StaticPropertyResourceKey(typeof(DataPresenterBase), "FieldChooserButtonStyleKey");

			// Make sure an info instance is always created
			FieldLayoutSettingsProperty = DependencyProperty.Register("FieldLayoutSettings", typeof(FieldLayoutSettings), typeof(DataPresenterBase), new FrameworkPropertyMetadata(null, CoerceFieldLayoutSettings));

			// Make sure an info instance is always created for the FieldSettings also 
			FieldSettingsProperty = DependencyProperty.Register("FieldSettings", typeof(FieldSettings), typeof(DataPresenterBase), new FrameworkPropertyMetadata(null, CoerceFieldSettings));
			
			// The filter resource keys follow the same pattern as the other resource keys: no
			// callbacks, just a type-and-name pair.
			FilterCellClearButtonStyleKey = new StaticPropertyResourceKey(typeof(DataPresenterBase), "FilterCellClearButtonStyleKey");
			FilterDropDownLoadingTemplateKey = new StaticPropertyResourceKey(typeof(DataPresenterBase), "FilterDropDownLoadingTemplateKey");
			FilterRecordClearButtonStyleKey = new StaticPropertyResourceKey(typeof(DataPresenterBase), "FilterRecordClearButtonStyleKey");
			// GroupByArea and GroupByAreaMulti are separate properties, each typed to its own
			// control class and each with its own change callback. GroupByAreaMode, which defaults
			// to MultipleFieldLayoutsFull, also runs a change callback whenever it changes.
			GroupByAreaProperty = DependencyProperty.Register("GroupByArea", typeof(GroupByArea), typeof(DataPresenterBase), new FrameworkPropertyMetadata(null, OnGroupByAreaChanged));
			GroupByAreaFieldLabelStyleProperty = DependencyProperty.Register("GroupByAreaFieldLabelStyle", typeof(Style), typeof(DataPresenterBase), new FrameworkPropertyMetadata(null));
			GroupByAreaFieldLabelStyleSelectorProperty = DependencyProperty.Register("GroupByAreaFieldLabelStyleSelector", typeof(StyleSelector), typeof(DataPresenterBase), new FrameworkPropertyMetadata(null));
			GroupByAreaLocationProperty = DependencyProperty.Register("GroupByAreaLocation", typeof(GroupByAreaLocation), typeof(DataPresenterBase), new FrameworkPropertyMetadata(GroupByAreaLocation.AboveDataArea));
			GroupByAreaModeProperty = DependencyProperty.Register("GroupByAreaMode", typeof(GroupByAreaMode), typeof(DataPresenterBase), new FrameworkPropertyMetadata(GroupByAreaMode.MultipleFieldLayoutsFull, OnGroupByAreaModeChanged));
			
			
			GroupByAreaMultiProperty = DependencyProperty.Register("GroupByAreaMulti", typeof(GroupByAreaMulti), typeof(DataPresenterBase), new FrameworkPropertyMetadata(null, OnGroupByAreaMultiChanged));
			GroupByAreaStyleProperty = DependencyProperty.Register("GroupByAreaStyle", typeof(Style), typeof(DataPresenterBase), new FrameworkPropertyMetadata(null));
			// IsAsyncDataPending and IsExporting both default to false and are read-only, using
			// the same key-then-property pattern as ExportStatus. Their change callbacks run only
			// when code holding the key flips the value.
			IsAsyncDataPendingPropertyKey = DependencyProperty.RegisterReadOnly("IsAsyncDataPending", typeof(bool), typeof(DataPresenterBase), new FrameworkPropertyMetadata(KnownBoxes.FalseBox, OnIsAsyncDataPendingChanged));
			IsAsyncDataPendingProperty = IsAsyncDataPendingPropertyKey.DependencyProperty;
			IsExportingPropertyKey = DependencyProperty.RegisterReadOnly("IsExporting", typeof(bool), typeof(DataPresenterBase), new FrameworkPropertyMetadata(KnownBoxes.FalseBox, OnIsExportingChanged));
			IsExportingProperty = IsExportingPropertyKey.DependencyProperty;
			
			// IsNestedDataDisplayEnabled defaults to true and runs a change callback.
			// IsGroupByAreaExpanded defaults to false and has no callback.
			IsGroupByAreaExpandedProperty = DependencyProperty.Register("IsGroupByAreaExpanded", typeof(bool), typeof(DataPresenterBase), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));
			IsNestedDataDisplayEnabledProperty = DependencyProperty.Register("IsNestedDataDisplayEnabled", typeof(bool), typeof(DataPresenterBase), new FrameworkPropertyMetadata(KnownBoxes.TrueBox, OnIsNestedDataDisplayEnabledChanged));
			IsSynchronizedWithCurrentItemProperty = DependencyProperty.Register("IsSynchronizedWithCurrentItem", typeof(bool), typeof(DataPresenterBase), new FrameworkPropertyMetadata(KnownBoxes.FalseBox, OnIsSynchronizedWithCurrentItemChanged));
			// IsTouchSupportEnabled is registered through DependencyPropertyUtilities rather than
			// DependencyProperty.Register directly. It defaults to true and runs
			// OnIsTouchSupportEnabledChanged when its value changes.
			IsTouchSupportEnabledProperty = DependencyPropertyUtilities.Register("IsTouchSupportEnabled", typeof(bool), typeof(DataPresenterBase), DependencyPropertyUtilities.CreateMetadata(KnownBoxes.TrueBox, OnIsTouchSupportEnabledChanged));
			// IsUndoEnabled defaults to false, and UndoLimit, registered below, defaults to 0.
			// Each has its own change callback.
			IsUndoEnabledProperty = DependencyProperty.Register("IsUndoEnabled", typeof(bool), typeof(DataPresenterBase), new FrameworkPropertyMetadata(KnownBoxes.FalseBox, OnIsUndoEnabledChanged));
			RecordContainerGenerationModeProperty = DependencyProperty.Register("RecordContainerGenerationMode", typeof(ItemContainerGenerationMode), typeof(DataPresenterBase), new FrameworkPropertyMetadata(ItemContainerGenerationMode.Recycle));
			// RecordLoadMode defaults to LoadOnDemand and RecordContainerGenerationMode to
			// Recycle. Neither has a callback, so a later change is not reacted to by this
			// metadata.
			RecordLoadModeProperty = DependencyProperty.Register("RecordLoadMode", typeof(RecordLoadMode), typeof(DataPresenterBase), new FrameworkPropertyMetadata(RecordLoadMode.LoadOnDemand));
			// Records is read-only with empty metadata, so its default is null until code holding
			// RecordsPropertyKey sets it.
			RecordsPropertyKey = DependencyProperty.RegisterReadOnly("Records", typeof(RecordCollectionBase), typeof(DataPresenterBase), new FrameworkPropertyMetadata());
			RecordsProperty = RecordsPropertyKey.DependencyProperty;
			// The three record selector extent properties default to NaN and share
			// ValidateRecordSelectorExtent. WPF validates the default value at registration, so
			// that callback must accept NaN, or type initialization fails. Any later value it
			// rejects makes SetValue throw an ArgumentException.
			RecordSelectorExtentProperty = DependencyProperty.Register("RecordSelectorExtent", typeof(double), typeof(DataPresenterBase), new FrameworkPropertyMetadata(double.NaN, OnRecordSelectorExtentChanged), ValidateRecordSelectorExtent);
			RecordSelectorErrorIconExtentProperty = DependencyProperty.Register("RecordSelectorErrorIconExtent", typeof(double), typeof(DataPresenterBase), new FrameworkPropertyMetadata(double.NaN, OnRecordSelectorErrorIconExtentChanged), ValidateRecordSelectorExtent);
			RecordSelectorFixButtonExtentProperty = DependencyProperty.Register("RecordSelectorFixButtonExtent", typeof(double), typeof(DataPresenterBase), new FrameworkPropertyMetadata(double.NaN, OnRecordSelectorFixButtonExtentChanged), ValidateRecordSelectorExtent);
			// ReportView has no callback, and RecordContainerRetentionMode defaults to
			// RetainDeactivatedContainersUntilResize with a change callback.
			ReportViewProperty = DependencyProperty.Register("ReportView", typeof(ReportViewBase), typeof(DataPresenterBase), new FrameworkPropertyMetadata(null));
			RecordContainerRetentionModeProperty = DependencyProperty.Register("RecordContainerRetentionMode", typeof(RecordContainerRetentionMode), typeof(DataPresenterBase), new FrameworkPropertyMetadata(RecordContainerRetentionMode.RetainDeactivatedContainersUntilResize, OnRecordContainerRetentionModeChanged));
			ScrollBehaviorOnListChangeProperty = DependencyProperty.Register("ScrollBehaviorOnListChange", typeof(ScrollBehaviorOnListChange), typeof(DataPresenterBase), new FrameworkPropertyMetadata(ScrollBehaviorOnListChange.Default));
			// OnValidateScrollingMode is passed as the validate callback, outside the metadata.
			// WPF calls it for the default DeferredWithScrollTips at registration and for every
			// later value, and a false result makes SetValue throw an ArgumentException.
			ScrollingModeProperty = DependencyProperty.Register("ScrollingMode", typeof(ScrollingMode), typeof(DataPresenterBase), new FrameworkPropertyMetadata(ScrollingMode.DeferredWithScrollTips), OnValidateScrollingMode);
			// SelectedDataItem and SelectedDataItems bind two-way by default. For the object[]
			// property, assigning a different array instance raises OnSelectedDataItemsChanged,
			// but changing elements inside the same array does not, because the property value
			// itself is unchanged.
			SelectedDataItemProperty = DependencyProperty.Register("SelectedDataItem", typeof(object), typeof(DataPresenterBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedDataItemChanged));
			SelectedDataItemsProperty = DependencyProperty.Register("SelectedDataItems", typeof(object[]), typeof(DataPresenterBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedDataItemsChanged));
			SelectedDataItemsScopeProperty = DependencyProperty.Register("SelectedDataItemsScope", typeof(SelectedDataItemsScope), typeof(DataPresenterBase), DependencyPropertyUtilities.CreateMetadata(SelectedDataItemsScope.None));
			SortRecordsByDataTypeProperty = DependencyProperty.Register("SortRecordsByDataType", typeof(bool), typeof(DataPresenterBase), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));
			// SummaryCellContainerGenerationMode defaults to PreLoad, unlike
			// CellContainerGenerationMode, which defaults to Recycle.
			SummaryCellContainerGenerationModeProperty = DependencyProperty.Register("SummaryCellContainerGenerationMode", typeof(CellContainerGenerationMode), typeof(DataPresenterBase), new FrameworkPropertyMetadata(CellContainerGenerationMode.PreLoad, OnSummaryCellContainerGenerationModeChanged));
			SuppressAutoActivationOnRecordDeletionProperty = DependencyProperty.Register("SuppressAutoActivationOnRecordDeletion", typeof(bool), typeof(DataPresenterBase), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));
			// AddOwner reuses ThemeManager's existing property instead of registering a new one,
			// so both share one identity. The metadata given here applies only to
			// DataPresenterBase and adds OnThemeChanged for this type. ThemeChangedEvent likewise
			// reuses ThemeManager's routed event.
			ThemeProperty =  ThemeManager.ThemeProperty.AddOwner(typeof(DataPresenterBase), new FrameworkPropertyMetadata(OnThemeChanged));
			ThemeChangedEvent = ThemeManager.ThemeChangedEvent.AddOwner(typeof(DataPresenterBase));
			// UndoLimit defaults to 0, which passes GridUtilities.ValidateNonNegativeInt at
			// registration. Assigning a negative value such as -1 fails that validation and throws
			// an ArgumentException.
			UndoLimitProperty = DependencyProperty.Register("UndoLimit", typeof(int), typeof(DataPresenterBase), new FrameworkPropertyMetadata(0, OnUndoLimitChanged), GridUtilities.ValidateNonNegativeInt);
			UpdateModeProperty = DependencyProperty.Register("UpdateMode", typeof(UpdateMode), typeof(DataPresenterBase), new FrameworkPropertyMetadata(UpdateMode.OnRecordChangeOrLostFocus));
			// ViewableRecords is read-only, defaults to null, and runs OnViewableRecordsChanged
			// whenever code holding the key replaces it.
			ViewableRecordsPropertyKey = DependencyProperty.RegisterReadOnly("ViewableRecords", typeof(ViewableRecordCollection), typeof(DataPresenterBase), new FrameworkPropertyMetadata(null, OnViewableRecordsChanged));
			ViewableRecordsProperty = ViewableRecordsPropertyKey.DependencyProperty;
			
			// This attached property is registered under the name "DataPresenterBase", which
			// differs from its field name. Its metadata sets no Inherits option, so a value set on
			// one element does not flow down to descendants; it must be set on each element that
			// needs it.
			DataPresenterProperty = DependencyProperty.RegisterAttached("DataPresenterBase", typeof(DataPresenterBase), typeof(DataPresenterBase), new FrameworkPropertyMetadata(OnDataPresenterChanged));
			// DataSourceInternal is read-only and of type object, with a default of null. On every
			// set, CoerceDataSourceInternal runs before OnDataSourceInternalChanged, so the change
			// callback sees the coerced value.
			DataSourceInternalPropertyKey = DependencyProperty.RegisterReadOnly("DataSourceInternal", typeof(object), typeof(DataPresenterBase), new FrameworkPropertyMetadata(OnDataSourceInternalChanged, CoerceDataSourceInternal));
			DataSourceInternalProperty = DataSourceInternalPropertyKey.DependencyProperty;
			// The version properties from here to ScrollVersion are ints that default to 0 and
			// have no validation. RecordNumberVersion, RecordsInViewVersion and RenderVersion are
			// read-only through their keys, while the rest can be set by anyone. Bindings to any
			// of them re-evaluate whenever the number changes.
			GridMeasureVersionProperty = DependencyProperty.Register("GridMeasureVersion", typeof(int), typeof(DataPresenterBase), new FrameworkPropertyMetadata(0));
			// InternalRecords is typed IList<Record> and has empty metadata, so it is null until
			// assigned.
			InternalRecordsProperty = DependencyProperty.Register("InternalRecords", typeof(IList<Record>), typeof(DataPresenterBase), new FrameworkPropertyMetadata());
			// IsScrolling and ItemsPanel are read-only, so only code holding their keys can change
			// them.
			IsScrollingPropertyKey = DependencyProperty.RegisterReadOnly("IsScrolling", typeof(bool), typeof(DataPresenterBase), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));
			IsScrollingProperty = IsScrollingPropertyKey.DependencyProperty;
			ItemsPanelPropertyKey = DependencyProperty.RegisterReadOnly("ItemsPanel", typeof(ItemsPanelTemplate), typeof(DataPresenterBase), new FrameworkPropertyMetadata());
			ItemsPanelProperty = ItemsPanelPropertyKey.DependencyProperty;
			OverallSortVersionProperty = DependencyProperty.Register("OverallSortVersion", typeof(int), typeof(DataPresenterBase), new FrameworkPropertyMetadata(0));
			// PanelSettings is attached, so it can be set on other elements, and it has no default
			// beyond null and no callback.
			PanelSettingsProperty = DependencyProperty.RegisterAttached("PanelSettings", typeof(ListBoxPanelSettings), typeof(DataPresenterBase), new FrameworkPropertyMetadata());
			RecordNumberVersionPropertyKey = DependencyProperty.RegisterReadOnly("RecordNumberVersion", typeof(int), typeof(DataPresenterBase), new FrameworkPropertyMetadata(0));
			RecordNumberVersionProperty = RecordNumberVersionPropertyKey.DependencyProperty;
			RecordsInViewVersionPropertyKey = DependencyProperty.RegisterReadOnly("RecordsInViewVersion", typeof(int), typeof(DataPresenterBase), new FrameworkPropertyMetadata(0));
			RecordsInViewVersionProperty = RecordsInViewVersionPropertyKey.DependencyProperty;
			RenderVersionPropertyKey = DependencyProperty.RegisterReadOnly("RenderVersion", typeof(int), typeof(DataPresenterBase), new FrameworkPropertyMetadata(0));
			RenderVersionProperty = RenderVersionPropertyKey.DependencyProperty;
			ScrollableRecordCountVersionProperty = DependencyProperty.Register("ScrollableRecordCountVersion", typeof(int), typeof(DataPresenterBase), new FrameworkPropertyMetadata(0));
			// ScrollCountRecalcVersion is the only version property that has a change callback, so
			// setting it to a new value runs OnScrollCountRecalcVersionChanged. Setting the same
			// value again does not.
			ScrollCountRecalcVersionProperty = DependencyProperty.Register("ScrollCountRecalcVersion", typeof(int), typeof(DataPresenterBase), new FrameworkPropertyMetadata(0, new PropertyChangedCallback(OnScrollCountRecalcVersionChanged)));
			ScrollVersionProperty = DependencyProperty.Register("ScrollVersion", typeof(int), typeof(DataPresenterBase), new FrameworkPropertyMetadata(0));

			// Both scroll bar visibility properties are read-only and default to Auto. Outside
			// code can read them but cannot set them.
			HorizontalScrollBarVisibilityPropertyKey = DependencyProperty.RegisterReadOnly("HorizontalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(DataPresenterBase), new FrameworkPropertyMetadata(KnownBoxes.FromValue(ScrollBarVisibility.Auto)));
			HorizontalScrollBarVisibilityProperty = HorizontalScrollBarVisibilityPropertyKey.DependencyProperty;
			VerticalScrollBarVisibilityPropertyKey = DependencyProperty.RegisterReadOnly("VerticalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(DataPresenterBase), new FrameworkPropertyMetadata(KnownBoxes.FromValue(ScrollBarVisibility.Auto)));
			VerticalScrollBarVisibilityProperty = VerticalScrollBarVisibilityPropertyKey.DependencyProperty;

			// Ties the type to three resource groupings, taken from the primitives, editors and
			// data presenter generic locators, in that order.
			ThemeManager.RegisterGroupings(typeof(DataPresenterBase),
				PrimitivesResourceSet<Themes.PrimitivesGeneric.Locator>.Location.Grouping,
				EditorsResourceSet<Themes.EditorsGeneric.Locator>.Location.Grouping,
				DataPresenterResourceSet<Themes.DataPresenterGeneric.Locator>.Location.Grouping);

			

			// KeyboardNavigationMode.None for Ctrl+Tab, arrow and Tab navigation stops WPF's
			// built-in keyboard navigation from moving focus among the elements inside the
			// presenter. OverrideMetadata must run before the property's metadata for this type is
			// used, which the static constructor guarantees; a later call would throw.
			KeyboardNavigation.ControlTabNavigationProperty.OverrideMetadata(typeof(DataPresenterBase), new FrameworkPropertyMetadata(KeyboardNavigationMode.None));
			KeyboardNavigation.DirectionalNavigationProperty.OverrideMetadata(typeof(DataPresenterBase), new FrameworkPropertyMetadata(KeyboardNavigationMode.None));
			KeyboardNavigation.TabNavigationProperty.OverrideMetadata(typeof(DataPresenterBase), new FrameworkPropertyMetadata(KeyboardNavigationMode.None));

			// Registers the type with DeferredScrollService. ScrollingMode defaults to
			// DeferredWithScrollTips, and the class implements IDeferredScrollHost.
			DeferredScrollService.RegisterDeferredScrollHost(typeof(DataPresenterBase));

			// A class handler runs for every DataPresenterBase instance, before any instance
			// handler on that element. ScrollChanged bubbles, so changes from ScrollViewers inside
			// the presenter reach it too. Because handledEventsToo is not passed, events already
			// marked handled are skipped.
			EventManager.RegisterClassHandler(typeof(DataPresenterBase), ScrollViewer.ScrollChangedEvent, new RoutedEventHandler(OnScrollViewerScrollChanged));

			FocusWithinManager.RegisterType(typeof(DataPresenterBase));

			// RequestBringIntoView bubbles from descendants, so this class handler sees each
			// request raised inside a presenter that reaches it unhandled. It runs before instance
			// handlers on the presenter and before any ancestor sees the request.
			EventManager.RegisterClassHandler(typeof(DataPresenterBase), FrameworkElement.RequestBringIntoViewEvent, new RequestBringIntoViewEventHandler(OnRequestBringIntoView));

			// DataContext is inherited from the framework. This override keeps the null default
			// and adds OnDataContextChanged for this type, and WPF merges it with the base type's
			// change callbacks instead of replacing them.
			FrameworkElement.DataContextProperty.OverrideMetadata(typeof(DataPresenterBase), new FrameworkPropertyMetadata(null, OnDataContextChanged));


			// If HookPreNotifyInput throws a SecurityException, for example under restricted
			// permissions, catching it lets type initialization finish. The presenter then stays
			// usable, just without the hook. Any other exception type still escapes and fails type
			// initialization.
			try
			{
				HookPreNotifyInput();
			}
			catch (System.Security.SecurityException)
			{
				// swallow any security exceptions
			}
		}

		#endregion // Constructor
	}
}
