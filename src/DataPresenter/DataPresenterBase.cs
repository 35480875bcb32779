using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Infragistics.Windows.Automation.Peers.DataPresenter;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Controls;
using System.Globalization;
using Infragistics.Windows.Resizing;
using Infragistics.Windows.Selection;
using Infragistics.Windows.Commands;
using Infragistics.Windows.Scrolling;
using Infragistics.Windows.Reporting;
using Infragistics.Windows.DataSources;
using Infragistics.Controls;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Base class for both the <see cref="XamDataPresenter"/> and the <see cref="XamDataGrid"/>
	/// </summary>
	/// <remarks>
	/// <para class="body">The <b>DataPresenterBase</b> class is the base class for both the <see cref="XamDataPresenter"/>
	/// and the <see cref="XamDataGrid"/>. 
	/// </para>
	/// <para clas="note"><b>Note: </b>this class is marked abstract to indicate that it can only be instantiated 
	/// indirectly via one of its derived classes.</para>
	/// </remarks>
	public abstract partial class DataPresenterBase : IGControlBase,
		Infragistics.Windows.Resizing.IResizeHost,
		Infragistics.Windows.Selection.ISelectionHost,
		Infragistics.Windows.Commands.ICommandHost,
		Infragistics.Windows.Scrolling.IDeferredScrollHost,
		IViewPanelInfo,
		Infragistics.Windows.Resizing.IAutoResizeHost,
		System.Windows.IWeakEventListener
		,ISupportScrollHelper
		, IEmbeddedVisualPaginatorFactory
		, IAsyncPagingDataSourceConsumer
		, IComplexFocusableControl
	{
		#region Member Variables

		/// <summary>
		/// Backing list returned by LogicalChildren, and the only source of this control's logical
		/// children.
		/// </summary>
		private List<object> _logicalChildren = new List<object>();
        private double _previousFirstItemWidth = 20;
        private double _previousFirstItemHeight = 20;

        internal bool _cachedOverallScrollCountDirty = true;

        private int _allRecordsAutoSizeMaxDepth = -1;
        /// <summary>
        /// Starts as NaN, which compares unequal to every value, including itself.
        /// </summary>
        private double _cachedRecordSelectorExtent = Double.NaN;
		private double _cachedRecordSelectorFixButtonExtent = Double.NaN;
		private double _cachedRecordSelectorErrorIconExtent = Double.NaN;
		private double _fastestScrollOffset = 3d;
		internal readonly CellsInViewChangedNotifier _cellsInViewChangeNotifier = new CellsInViewChangedNotifier();
		#endregion Member Variables

		#region Constructor /Destructors 

		/// <summary>
		/// Initializes a new instance of the <see cref="DataPresenterBase"/> class.
		/// </summary>
		/// <remarks>
		/// <para class="body">The <b>DataPresenterBase</b> class is the base class for both the <see cref="XamDataPresenter"/>
		/// and the <see cref="XamDataGrid"/>.</para>
		/// <para class="note"><b>Note: </b>this class is marked abstract to indicate that it can only be instantiated
		/// indirectly via one of its derived classes.</para>
		/// </remarks>
		protected DataPresenterBase()
		{
			// True for any type other than exactly XamDataGrid or XamDataPresenter, including a
			// subclass of either.
			_isDerived = typeof(XamDataGrid) != base.GetType() && typeof(XamDataPresenter) != base.GetType();
			
			// These caches take the registered default for this type's metadata, so a per-type
			// default override is picked up before any local value exists.
			_cachedAutoFit = (bool?)AutoFitProperty.GetMetadata(this).DefaultValue;
			_cachedIsNestedDataDisplayEnabled = (bool)IsNestedDataDisplayEnabledProperty.GetMetadata(this).DefaultValue;
			_cachedCellContainerGenerationMode = (CellContainerGenerationMode)CellContainerGenerationModeProperty.GetMetadata(this).DefaultValue;

			// GetValue here yields the effective value at construction, which is the default
			// because nothing has been set yet.
			_cachedIsUndoEnabled = (bool)this.GetValue(IsUndoEnabledProperty);

			this.InitializeDataItemEqualityComparerResolved();

			this.Unloaded += new RoutedEventHandler(OnUnloaded);

			// The GroupByArea, a supporting object of the DataPresenter not attached
			// to the visual tree directly, has to be included in the logical tree so it gets styles and
			// its data context from the source. This is resolved by overriding the LogicalChildren.
			//
			this.SetValue(DataPresenterBase.GroupByAreaProperty, new GroupByArea(this));

			_fixedScrollHelper = new FixedAreaScrollHelper(this);

			// Records whether an Application existed when the control was built.
			_hadApplicationCurrent = Application.Current != null;

			// Enable manipulations to work on gestures. This is really only needed for 
			// non-XamDataGrids. We set this to true to ensure that manipulations will be 
			// sent to the derived non-grid class which will locate the DataPresenterBase 
			// object and invoke its ProcessManipulationDelta method.
			this.SetCurrentValue(UIElement.IsManipulationEnabledProperty, KnownBoxes.TrueBox);

			this._scrollHelper = new TouchScrollHelper(this, this);

			this._cachedRecordContainerRetentionMode = (RecordContainerRetentionMode)RecordContainerRetentionModeProperty.GetMetadata(this).DefaultValue;

			// the resize controller watches the mouse from the start: field edge drags, double-click autosize, record resizing
			_ = ((IResizeHost)this).Controller;
		}

		#endregion Constructor /Destructors 

		#region Base class overrides
		#region Commands

		/// <summary>
		/// Returns the commands associated with this DataPresenterBase instance.
		/// </summary>
		protected internal override CommandsBase Commands
		{
			// All instances share one command set.
			get { return DataPresenterCommands.Instance; }

		}

		#endregion //Commands

		
		/// <summary>
		/// Measures control prior to its layout update
		/// </summary>
		protected override Size MeasureOverride(Size constraint)
		{
            // The measure version is bumped only when the constraint differs from the last one.
            // Repeated measures at the same size keep the version.
            if (constraint != this._lastMeasureSize)
            {
                this._lastMeasureSize = constraint;
				this.BumpGridMeasureVersion();
            }

			return base.MeasureOverride(constraint);
		}

		/// <summary>
		/// This method executes every time the control's template is applied, typically every time an instance of the control is created.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// The ContentSiteGrid has to be verified because the template may have been changed and the content
			// may be given to some other element now.
			// verify the content site grid here.
			this.VerifyContentSiteGrid();

			base.OnApplyTemplate();
        }

		#region VisualChildrenCount

		/// <summary>
		/// Returns the number of visual children: the template's root and, during a deferred resize, the resizer bar.
		/// </summary>
		protected override int VisualChildrenCount
		{
			get { return base.VisualChildrenCount + (null != this._resizerBar ? 1 : 0); }
		}

		#endregion //VisualChildrenCount

		#region GetVisualChild

		/// <summary>
		/// Returns the visual child at the index: the resizer bar comes after the template's root, so it is drawn over it.
		/// </summary>
		protected override System.Windows.Media.Visual GetVisualChild(int index)
		{
			// The resizer bar takes the index right after the base children, so it is the last
			// child and is rendered on top. Every other index goes to the base.
			if (null != this._resizerBar && index == base.VisualChildrenCount)
				return this._resizerBar;

			return base.GetVisualChild(index);
		}

		#endregion //GetVisualChild

		#region OnCreateAutomationPeer
		/// <summary>
		/// Creates DataPresenterBaseAutomationPeer for this control.
		/// </summary>
		/// <returns>AutomationPeer for this DataPresenterBase.</returns>
		protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
		{
			return new DataPresenterBaseAutomationPeer(this);
		}
		#endregion //OnCreateAutomationPeer

		/// <summary>
		/// Called when the control is initialized.
		/// </summary>
		/// <param name="e">Provides information about the event.</param>
		protected override void OnInitialized(EventArgs e)
		{
			// The group-by area is added to the logical tree only while it has no logical parent,
			// so a second initialization does not add it again.
			if (null != this._groupByArea && null == this._groupByArea.Parent)
			{
				InternalAddLogicalChild(this._groupByArea);
			}

			base.OnInitialized(e);

			// Field and field layout settings are not coerced in the designer.
			if (false == DesignerProperties.GetIsInDesignMode(this))
			{
				this.CoerceValue(FieldLayoutSettingsProperty);
				this.CoerceValue(FieldSettingsProperty);
			}

			// ViewableRecords is published after base initialization, when the record manager
			// exists.
			this.SetValue(DataPresenterBase.ViewableRecordsPropertyKey, this.RecordManager.ViewableRecords);

			// Pending selected data items are applied only once a data source exists. Otherwise
			// they wait for the DataSourceInternal change.
			if (null != this._pendingSelectedDataItemsOperation && null != this.DataSource)
				this.ProcessPendingSelectedDataItems();

			// At this point we should have contructed either the initial field layout and possibly the initial
			// FieldSettings so we can determine the initial active record.
			//
			this.RecordManager.SetActiveRecordFromCurrentItem();

			GridUtilities.NotifyCalcAdapter(this, this, "Initialized", null);
		}

		// We need to override the LogicalChildren and return our list
		/// <summary>
		/// Gets an enumerator to the logical children.
		/// </summary>
		protected override IEnumerator LogicalChildren
		{
			get
			{
				return _logicalChildren.GetEnumerator();
			}
		}

		/// <summary>
		/// Called when a key has been pressed.
		/// </summary>
		/// <param name="e">An instance of KeyEventArgs</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Speed up PageUp/Down finger nav
			ModifierKeys modifiers = Keyboard.Modifiers;
			// Key.Next and Key.Prior are PageDown and PageUp.
			bool isForFingerNav =	e.Key == Key.Next || e.Key == Key.Prior || 
									e.Key == Key.Down || e.Key == Key.Up;

			if (isForFingerNav)
			{
				// Swallow an auto-repeated PageUp/PageDown/Up/Down when it is the same key with
				// the same modifiers as the last one handled and arrives within 35 ms of that
				// press. For example, a press recorded at tick 1000 blocks a repeat at tick 1020
				// (1000 + 35 = 1035 > 1020), while a repeat at tick 1040 is processed.
				if (_lastKeyDownInfo != null &&
					_lastKeyDownInfo.Key == e.Key &&
					_lastKeyDownInfo.Modifiers == modifiers &&
					(_lastKeyDownInfo.TickCount + 35) > Environment.TickCount)
				{
					e.Handled = true;
					return;
				}
			}

			// The flag is true only for the duration of the base key handling.
			_isInPageUpDown = isForFingerNav;

			base.OnKeyDown(e);

			_isInPageUpDown = false;

			if (isForFingerNav)
			{
				if (_lastKeyDownInfo == null)
				{
					_lastKeyDownInfo = new KeyDownInfo(e.Key, modifiers);
				}
				else
				{
					_lastKeyDownInfo.Key = e.Key;
					_lastKeyDownInfo.Modifiers = modifiers;
					_lastKeyDownInfo.TickCount = Environment.TickCount;
				}
			}
		}

		/// <summary>
		/// Called when a key has been released.
		/// </summary>
		/// <param name="e">An instance of KeyEventArgs</param>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			// Releasing any key drops the throttle record, so only held-down repeats are throttled
			// and a fresh press of the same key is always processed.
			this._lastKeyDownInfo = null;
			base.OnKeyUp(e);
		}

		/// <summary>
		/// Called when the CaptureElement has lost mouse capture
		/// </summary>
		protected override void OnLostMouseCapture(MouseEventArgs e)
		{
			base.OnLostMouseCapture(e);

			if (_fieldDragManager != null)
			{
				// A selection strategy is looked up only when a Field is being dragged. For any
				// other drag object, OnDragEnd is always called.
				SelectionStrategyBase selectionStrategy = _fieldDragManager.DragField is Field
						? ((Infragistics.Windows.Selection.ISelectionHost)this).GetSelectionStrategyForItem(_fieldDragManager.DragField as Field)
						: null;

				// OnLostMouseCapture is called (because of some odd mouse behaviors) even when the strategy is trying to 
				// release the mouse capture. This is to ensure that the OnDragEnd is not called in this scenario because it
				// results in an unwanted movement of the field because the _fieldDragManager is reset (to null) by the selection
				// strategy even before the mouse button event that activated the release is completely processed.
				if (selectionStrategy == null || selectionStrategy.IsReleasingMouseCapture == false)
				{
					this._fieldDragManager.OnDragEnd(e, true);
				}
			}
		}

		/// <summary>
		/// Called when the mouse is moved over the element.
		/// </summary>
		/// <param name="e">Provides data about the event.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if ( _fieldDragManager != null )
				_fieldDragManager.OnMouseMove( e );
		}

		/// <summary>
		/// Called when the left mouse button is released over the element.
		/// </summary>
		/// <param name="e">Provides data about the event.</param>
		protected override void OnMouseLeftButtonUp( MouseButtonEventArgs e )
		{
			if ( _fieldDragManager != null )
			{
				_fieldDragManager.OnDragEnd(e, false);
				// Capture is released after the drag has ended, so the lost-capture handler that
				// follows sees the finished drag.
				this.ReleaseMouseCapture();
			}

			base.OnMouseLeftButtonUp(e);
		}

		/// <summary>
		/// PreviewKeyDown event override. Called before the KeyDown event occurs.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreviewKeyDown( KeyEventArgs e )
		{
			switch( e.Key )
			{
				case Key.Back:
				case Key.Space:
					// Character keys should not enter edit mode when Ctrl or Alt is pressed
					if (0 == (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Alt)))
						CheckAutoEnterEditMode();
					break;

				case Key.Left:
				case Key.Up:
				case Key.Right:
				case Key.Down:
					if ( false == e.Handled )
					{
						// Both bits are queried together, so the result equals IsInEditMode alone
						// only when a cell is editing and its editor does not take arrow keys. In
						// that case the grid's commands handle the arrow. Otherwise the key falls
						// through to the base call, which lets an editor that accepts arrows keep
						// them.
						long currentState = ((ICommandHost)this).GetCurrentState( (long)(States.IsInEditMode | States.EditorAcceptsArrowKeys) );

						if ( currentState != (long)States.IsInEditMode )
							break;

						Commands.ProcessKeyboardInput( e, this );
						e.Handled = true;
						return;
					}
					break;
			}

			base.OnPreviewKeyDown( e );
		}

		
		/// <summary>
		/// OnPreviewLostKeyboardFocus event override. Called before the PreviewLostKeyboardFocus occur.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			DependencyObject newFocus = e.NewFocus as DependencyObject;

			if (newFocus != null)
			{
				Cell activeCell = this.ActiveCell;

				if (null != activeCell && activeCell.IsInEditMode)
				{
					// Check to see if the control has gained focus.
					DependencyObject thisFocusScope = FocusManager.GetFocusScope(this);
					DependencyObject newFocusScope = FocusManager.GetFocusScope(newFocus);

					// Make sure focus isn't moving to or from a different focus scope.
					// Also, don't worry about when focus is going to the data presenter.
					if (thisFocusScope == newFocusScope &&
						newFocus != this &&
						Utilities.IsDescendantOf(this, newFocus) == false)
					{
						this._processingPreviewLostKeyoardFocus = true;
						try
						{
							// A failed end of edit mode marks the focus change as handled, which
							// keeps focus inside the control so the invalid value stays in edit.
							// The flag is reset in finally so a throwing EndEditMode cannot leave
							// it set.
							if (false == this.EndEditMode(true, !this.IsVisible))
							{
								e.Handled = true;
							}
						}
						finally
						{
							this._processingPreviewLostKeyoardFocus = false;
						}
					}
				}
			}

			base.OnPreviewLostKeyboardFocus(e);
		}

		/// <summary>
		/// This method is similar to the OnMouseLeftButtonDown, except it does not get called preempted by childern.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			// Save and restore the previous args rather than clearing them, so a nested preview
			// mouse-down raised during the base call does not lose the outer one.
			// _previewMouseDownArgs is only set for the duration of the base call.
			MouseButtonEventArgs orig_previewMouseDownArgs = this._previewMouseDownArgs;
			this._previewMouseDownArgs = e;
			try
			{
				base.OnPreviewMouseLeftButtonDown(e);
			}
			finally
			{
				this._previewMouseDownArgs = orig_previewMouseDownArgs;
			}
		}

		/// <summary>
		/// This method is similar to the base's OnPreviewTextInput, except it does not get called preempted by childern.
		/// </summary>
		/// <param name="e">An instance of the TextCompositionEventArgs</param>
		protected override void OnPreviewTextInput(TextCompositionEventArgs e)
		{
			string text = e.Text;
			CellValuePresenter cvp = CheckAutoEnterEditMode() ? this.EditHelper.CellValuePresenter : null;

			// the editor's text box takes the focus after edit mode starts: the typed text replaces the cell's text in it
			// then (only once edit mode started, else the text would start the same round again)
			if (null != cvp && !string.IsNullOrEmpty(text))
			{
				e.Handled = true;
				// Background priority runs after higher-priority dispatcher work such as layout
				// and Loaded. This gives the editor's text box a chance to exist and take focus
				// before the text is replayed into it.
				this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(delegate
				{
					cvp.FocusIfAppropriate(true);
					TextCompositionManager.StartComposition(new TextComposition(InputManager.Current, Keyboard.FocusedElement, text));
				}));
			}

			base.OnPreviewTextInput(e);
		}

		/// <summary>
		/// Invoked when an unhandled <see cref="E:System.Windows.UIElement.SizeChanged"/> event is raised.
		/// </summary>
		/// <param name="info">Details of the old and new size involved in the change.</param>
		protected override void OnRenderSizeChanged(SizeChangedInfo info)
		{
			base.OnRenderSizeChanged(info);

			// Every render size change bumps the render version, even when only one dimension
			// changed.
			this.BumpRenderVersion();
		}


		#endregion Base class overrides

		#region OnPropertyChanged
		/// <summary>
		/// Called when a dependency property changes.
		/// </summary>
		/// <param name="e">Provides data about changes to the dependsncy properties.</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			DependencyProperty prop = e.Property;
			// A change to SortRecordsByDataType only needs a resort, so no other handling follows.
			if (prop == SortRecordsByDataTypeProperty)
			{
				// When the value of the SortRecordsByDataType has changed we need 
				// to bump the sort version so that we can resort the records if
				// we are currently sorted by a numeric column.
				this.BumpSortVersion();

				return;
			}

			if (e.Property == DataPresenterBase.DataSourceProperty)
			{
				// When the data source changes we register as a consumer of the new 
				// datasource if it is an IAsyncPagingDataSource.
				//
				IAsyncPagingDataSource newDataSource = e.NewValue as IAsyncPagingDataSource;

				// An async paging source that has not started yet is not handed on. The change is
				// stored and the control registers as consumer, and DataSourceInternal is left
				// unchanged until the source is ready.
				if (newDataSource != null && newDataSource.Status == AsyncPagingDataSourceStatus.Uninitialized)
				{
					if (e.NewValue != e.OldValue)
					{
						// Record the change so it can be processed once the async data source is ready.
						this._deferredDataSourceInternalChangeInfo = new DataSourceInternalChangeInfo(e);

						// Indicate that the data source is not ready to enumerate the items collection.
						this.IsAsyncDataPending = true;
						newDataSource.RegisterConsumer(this);
					}
				}
				else
				{
					bool isDeferred = false;

					System.Nullable<bool> needsVerifyPanels = null;
					if (e.NewValue != e.OldValue)
					{
						// Record if we were in a deferred async change mode as this impacts how we
						// consume/release the data sources.
						isDeferred = this._deferredDataSourceInternalChangeInfo != null;
						this._deferredDataSourceInternalChangeInfo = null;

						IAsyncPagingDataSource oldDataSource = e.OldValue as IAsyncPagingDataSource;
						if (null != oldDataSource)
						{
							oldDataSource.UnregisterConsumer(this);
							if (this._asyncDataPendingWatcher != null)
							{
								this._asyncDataPendingWatcher.Dispose();
								this._asyncDataPendingWatcher = null;
							}

							// Let the behavior reset based on the new data source.
							//
							this.CoerceValue(DataSourceResetBehaviorProperty);
						}

						// If we are asynchronously loading a new data source we may have already registered if
						// we treat new async data sources in a deferred manner.
						//
						if (false == isDeferred && null != newDataSource)
							newDataSource.RegisterConsumer(this);

						// When the datasource is first set we want to initialize the behavior.
						// 
						if (null != newDataSource)
						{
							ValueSource valueSource = DependencyPropertyHelper.GetValueSource(this, DataSourceResetBehaviorProperty);

							// Only a DataSourceResetBehavior that still has its default value
							// source is replaced. A value set locally, by style or by binding is
							// kept.
							if (valueSource.BaseValueSource == BaseValueSource.Default)
							{
								this.SetCurrentValue(DataSourceResetBehaviorProperty, DataSourceResetBehavior.DiscardExistingRecords);
							}
						}

						// newDataSource and oldDataSource are only non-null for async paging
						// sources, so the group-by area location is re-verified only when such a
						// source is added or removed.
						if (null != newDataSource || null != oldDataSource)
							needsVerifyPanels = true;
					}

					// DataSourceInternal is set here on every non-deferred path, so its change
					// handler below does the actual rebinding of records.
					this.SetValue(DataPresenterBase.DataSourceInternalPropertyKey, e.NewValue);
					this.RaiseDataSourceChanged(new RoutedPropertyChangedEventArgs<System.Collections.IEnumerable>(e.OldValue as System.Collections.IEnumerable, e.NewValue as System.Collections.IEnumerable));

					if (needsVerifyPanels == true)
					{
						this.VerifyGroupByAreaLocation();
					}
				}
			}
			else if (prop == DataPresenterBase.DataSourceInternalProperty)
			{
				if (null != this._activeCell && this._activeCell.IsInEditMode)
				{
					// We need to notify the filter editor as it will need to perform an operation
					// if its cached filter is a reference to the item in the collecion which is going
					// to be removed (e.g. binding list).
					//
					FilterCellValuePresenter fcvp = this._activeCell.AssociatedCellValuePresenterInternal as FilterCellValuePresenter;
					if (null != fcvp)
						fcvp.OnDataSourceChanging();
				}

				// The data source may not be changed while exporting.
				// 
				if (this.IsExporting && !this.SuppressExportingDataSourceException)
					throw new InvalidOperationException(GetString("LE_SetDataSourceDuringExport"));

				// If both DataItems and DataSource on the grid have been assigned a non-null value
				// then throw an exception.
				// 
				if (null != e.NewValue && null != this._dataItems && this._dataItems.Count > 0 && e.NewValue != this._dataItems)
					throw new InvalidOperationException(GetString("LE_InvalidOperationException_7"));

				FieldLayout oldDefaultFL = null;
				if (null != e.OldValue)
				{
					oldDefaultFL = this.DefaultFieldLayout;
					// The previous default field layout loses its default flag unless it is
					// _defaultLayout, which keeps its flag across data sources.
					if (null != oldDefaultFL && oldDefaultFL != this._defaultLayout)
						oldDefaultFL.IsDefault = false;

					this._dataSourceHasBeenCleared = true;
				}

				// The order matters: undo history and field layouts are reset before the record
				// manager is rebound to the new source.
				this.ClearUndoHistory();

				this.FieldLayouts.OnDataSourceChanged();

				// Reset flag that lets us know whether to remeasure grid
				//
				_fieldLayoutAutoSizeViewableCount = 0;

				// -1 is the reset value for the max auto-size depth and is restored on every data
				// source change.
				_allRecordsAutoSizeMaxDepth = -1;
				this.ResetAllRecordsAutoSizeMaxDepth();

				// If there were any selected items before the data source was reset, then fire 
				// the SelectedItemsChanged. When the grid is reset and records are recreated, the
				// selection is lost.
				// 
				Type selectionType = null;
				// The selection type is taken before clearing, with cells first, then records,
				// then fields. Only that one type is reported in SelectedItemsChanged below.
				if (null != e.OldValue)
				{
					SelectedItemHolder selectedItems = this.SelectedItems;
					if (selectedItems.HasCells)
						selectionType = typeof(Cell);
					else if (selectedItems.HasRecords)
						selectionType = typeof(Record);
					else if (selectedItems.HasFields)
						selectionType = typeof(Field);

					selectedItems.InternalClearSelection(true, true, true, true);
				}

				this.InitializeRecordManagerDataSource();

				// Configure/clear the default field layout.
				// 
				if ( this._dataSourceHasBeenCleared && this.RecordManager.Unsorted.Count > 0 )
				{
					DataRecord firstRecord = this.RecordManager.Unsorted[0];
					if ( null != firstRecord && !this.IsTreeView )
						firstRecord.FieldLayout.IsDefault = true;

					this.BumpGroupByAreaStyleVersion();
					this._dataSourceHasBeenCleared = false;
				}

				if ( this._dataSourceHasBeenCleared && this.RecordManager.Unsorted.Count == 0 )
					this.DefaultFieldLayout = null;
				
				// When the data source changes, re-process sort criteria.
				//
				if ( null != this.DefaultFieldLayout )
					this.OnProcessSortCriteria( this.DefaultFieldLayout );

				// The cached root child list wrappers are dropped unless the new source is those
				// wrappers themselves.
				if ( null != this._dataSourceRootChildListWrappers && e.NewValue != this._dataSourceRootChildListWrappers )
					this._dataSourceRootChildListWrappers = null;

				// We need to reset this too for when the data item is removed
				//
				if (null != this._pendingActiveDataItem && null != e.NewValue)
				{
					object pendingActiveDataItem = this._pendingActiveDataItem;
					this._pendingActiveDataItem = null;
					this.SynchDataItemValue(pendingActiveDataItem);
				}
				else if (null != e.OldValue)
				{
					this.EndEditMode(false, false);
					this.ClearActiveRecord(true);
				}

				// SelectedItemsChanged is raised only if something had been selected before the
				// change and nothing is selected after it.
				if (null != this._pendingSelectedDataItemsOperation && null != e.NewValue)
					this.ProcessPendingSelectedDataItems();
				else if (selectionType != null && false == this.SelectedItems.HasSelection)
					this.RaiseSelectedItemsChanged(new SelectedItemsChangedEventArgs(selectionType)); // pass in the selection type 
			}
			else if (prop == DataPresenterBase.GroupByAreaLocationProperty)
			{
				this.VerifyGroupByAreaLocation();
				return;
			}
			else if (prop == DataPresenterBase.GroupByAreaStyleProperty)
			{
				this.SetGroupByAreaStyle();
				return;
			}
			else if (prop == GroupByAreaFieldLabelStyleProperty ||
				prop == GroupByAreaFieldLabelStyleSelectorProperty)
			{
				this.BumpGroupByAreaStyleVersion();
				return;
			}
			else if (prop == DataPresenterBase.FieldSettingsProperty)
			{
				#region FieldSettings

				// The listener on the old settings object is removed before the field is replaced,
				// so the old object's PropertyChanged no longer reaches this control.
				if (null != this._x_FieldSettings)
					System.ComponentModel.PropertyChangedEventManager.RemoveListener(this._x_FieldSettings, this, string.Empty);

				this._x_FieldSettings = e.NewValue as FieldSettings;

				if (null != this._x_FieldSettings)
					this.OnNewFieldSettings();

				// A null value is coerced again, so the property's coercion decides which settings
				// object is used.
				if (null == this._x_FieldSettings)
					this.CoerceValue(FieldSettingsProperty);

				this.InvalidateGeneratedStylesAsync(true);
				#endregion //FieldSettings
			}
			else if (prop == DataPresenterBase.FieldLayoutSettingsProperty)
			{
				#region FieldLayoutSettings
				if (null != this._x_FieldLayoutSettings)
					System.ComponentModel.PropertyChangedEventManager.RemoveListener(this._x_FieldLayoutSettings, this, string.Empty);

				this._x_FieldLayoutSettings = e.NewValue as FieldLayoutSettings;

				if (null != this._x_FieldLayoutSettings)
					OnNewFieldLayoutSettings();

				if (null == this._x_FieldLayoutSettings)
					this.CoerceValue(FieldLayoutSettingsProperty);

				this.InvalidateGeneratedStylesAsync(true);
				#endregion //FieldLayoutSettings
			}
			else if (prop == CurrentViewProperty)
			{
				if (null != this._rootRecordListControl)
				{
					System.Windows.Automation.Peers.AutomationPeer peer = System.Windows.Automation.Peers.UIElementAutomationPeer.FromElement(this._rootRecordListControl);

					if (null != peer)
					{
						peer.InvalidatePeer();
						Infragistics.AutomationPeers.AutomationPeerHelper.InvalidateChildren(peer);
					}
				}
			}
			else if (e.Property == Infragistics.Windows.Helpers.FocusWithinManager.IsFocusWithinProperty)
			{
				// Notify when the isfocuswithin is modified.
				//
				this.OnIsFocusWithinChanged((bool)e.NewValue);
			}
			else if (e.Property == LanguageProperty)
			{
				// Clearing the cached converter cultures makes them resolve again from the new
				// Language.
				this._defaultConverterCulture = null;
				this._defaultConverterUICulture = null;

				if (this.IsInitialized)
				{
					foreach (FieldLayout fieldLayout in this.FieldLayouts)
					{
						if (fieldLayout.IsInitialized && fieldLayout.IsInitialRecordLoaded)
						{
							foreach (Field field in fieldLayout.Fields)
							{
								// Only fields owned by this layout are visited, so a field listed
								// by another layout is not handled twice.
								if (field.Owner != fieldLayout)
									continue;

								CultureInfo culture = field.ConverterCultureResolved;
							}
						}
					}
				}

				FieldLayout defaultFL = this.DefaultFieldLayout;

				// Sort versions are bumped and the records resorted only when a default field
				// layout exists, since culture-sensitive sorting then has records to reorder.
				if (null != defaultFL)
				{
					this.FieldLayouts.BumpSortVersions();
					this.RecordManager.VerifySort();
					this.InvalidateMeasure();

					if (this.CurrentPanel != null)
						this.CurrentPanel.InvalidateMeasure();
				}
			}
			else if (e.Property == UIElement.VisibilityProperty)
			{
				// we want to invalidate the current panel if its visibility went from hidden
				// to visible and we weren't visible.
				if (null != this.CurrentPanel && (Visibility)e.OldValue == Visibility.Hidden && (Visibility)e.NewValue == Visibility.Visible)
				{
					this.CurrentPanel.InvalidateMeasure();
					this.CurrentPanel.InvalidateArrange();
					this.CurrentPanel.UpdateLayout();
				}
			}
			else if (e.Property == Control.TemplateProperty)
			{
				// any pending calls to OnInvalidateGeneratedStyles will be ignored
				// because the template has changed meaning that the template parts
				// no longer exist. invoke the OnInvalidateGeneratedStyles to see if
				// there is a pending operation and if so recreate the styles.
				if (this._invalidateGeneratedStylesPending == true)
				{
					OnInvalidateGeneratedStyles();
				}
			}
		}
		#endregion //OnPropertyChanged

		#region PerformFocusOnPreviewMouseLeftButtonDown

		/// <summary>
		/// Invoked when the left mouse button is pressed to give focus to the control.
		/// </summary>
		/// <param name="args">Provides data about the event.</param>
		internal override void PerformFocusOnPreviewMouseLeftButtonDown(MouseButtonEventArgs args)
		{
			base.PerformFocusOnPreviewMouseLeftButtonDown(args);

			// If the focus could not be moved into the control then mark the event as handled.
			if (!args.Handled &&
				!this.IsKeyboardFocusWithin &&
				!this.IsFocused &&
				!(bool)this.GetValue(Infragistics.Windows.Helpers.FocusWithinManager.IsFocusWithinProperty) &&
				!Utilities.IsDescendantOf(this, Keyboard.FocusedElement as DependencyObject, true))
			{
				args.Handled = true;
			}
		}

		#endregion //PerformFocusOnPreviewMouseLeftButtonDown

		#region OnAssigningFieldLayoutToItem

		/// <summary>
		/// Invoked when field layout is about to be assigned to a record. This is typically used if you want to override automatic layout decision.
		/// </summary>
		/// <param name="args">An 'AssigningFieldLayoutToItemEventArgs' with information about where the operation occurred.</param>
		/// <remarks>
		/// <p class="body">The AssigningFieldLayoutToItem event will occur immediately before an automatic unmanaged field-layout would
		/// be created as part of populating the 'Records' collections. It will not occur if the data source is managed by a field layout
		/// resolver or if the field layouts would just be some existing field layout on the XamDataGrid (e.g. field layouts for the auto-generated
		/// fields defined for an HeaderLayout or the backing field layouts for NestedDataTemplates that have no actual nested data).</p>
		/// <p class="body">The DataItem can be used to help determine if you want a particular field layout assigned to basically 
		/// the same structure as the specified DataItem. If an untyped DataSet is used, the DataItemTypeName will be set. Where a 
		/// field layout resolver would normally be invoked, the TableName is provided if available (typically only available on the 
		/// child auto-generated field layout and not the root).</p>
		/// <p class="body">You have the option of leaving the PopulatedFieldLayout set to null in which case 
		/// the default behavior will be invoked treating the FieldLayout as unmanaged. If you set the PopulatedFieldLayout
		/// to some other field layout, that field layout will be treated as what would have been resolved by the FieldLayoutResolver.
		/// </p>
		/// </remarks>
		/// <seealso cref="FieldLayoutResolver"/>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs.ParentField"/>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs.DataItemTypeName"/>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs.TableName"/>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs.ParentRecord"/>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs.PopulatedFieldLayout"/>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs.DataItem"/>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs.FieldLayout"/>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs.TargetRecordType"/>
		protected virtual void OnAssigningFieldLayoutToItem( AssigningFieldLayoutToItemEventArgs args )
		{
			this.RaiseEventHelper( args );

			// The direct event is raised after the routed event with the same args, so direct
			// handlers see any changes made by routed handlers.
			if (this.AssigningFieldLayoutToItemDirect != null)
				this.AssigningFieldLayoutToItemDirect(this, args);

		}

		internal void RaiseAssigningFieldLayoutToItem( AssigningFieldLayoutToItemEventArgs args )
		{
			// RoutedEvent and Source must be set before raising, because RaiseEventHelper routes
			// the args as they are.
			args.RoutedEvent = DataPresenterBase.AssigningFieldLayoutToItemEvent;
			args.Source = this;
			this.OnAssigningFieldLayoutToItem( args );
		}

		/// <summary>
		/// Occurs when field layout is about to be assigned to a data item. This is typically used if you want to override automatic layout decision.
		/// </summary>
		/// <remarks>
		/// <p class="body">The AssigningFieldLayoutToItem event will occur immediately before an automatic unmanaged field-layout would
		/// be created as part of populating the 'Records' collections. It will not occur if the data source is managed by a field layout
		/// resolver or if the field layouts would just be some existing field layout on the XamDataGrid (e.g. field layouts for the auto-generated
		/// fields defined for an HeaderLayout or the backing field layouts for NestedDataTemplates that have no actual nested data).</p>
		/// <p class="body">The DataItem can be used to help determine if you want a particular field layout assigned to basically 
		/// the same structure as the specified DataItem. If an untyped DataSet is used, the DataItemTypeName will be set. Where a 
		/// field layout resolver would normally be invoked, the TableName is provided if available (typically only available on the 
		/// child auto-generated field layout and not the root).</p>
		/// <p class="body">You have the option of leaving the PopulatedFieldLayout set to null in which case 
		/// the default behavior will be invoked treating the FieldLayout as unmanaged. If you set the PopulatedFieldLayout
		/// to some other field layout, that field layout will be treated as what would have been resolved by the FieldLayoutResolver.
		/// </p>
		/// </remarks>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs"/>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs.ParentField"/>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs.DataItemTypeName"/>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs.TableName"/>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs.ParentRecord"/>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs.PopulatedFieldLayout"/>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs.DataItem"/>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs.FieldLayout"/>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs.TargetRecordType"/>
		public event EventHandler<AssigningFieldLayoutToItemEventArgs> AssigningFieldLayoutToItem
		{
			add	{ base.AddHandler( DataPresenterBase.AssigningFieldLayoutToItemEvent, value ); }
			remove	{ base.RemoveHandler( DataPresenterBase.AssigningFieldLayoutToItemEvent, value ); }
		}

		/// <summary>
		/// Occurs when field layout is about to be assigned to a data item. This is typically used if you want to override automatic layout decision.
		/// </summary>
		/// <remarks>
		/// <p class="body">The AssigningFieldLayoutToItem event will occur immediately before an automatic unmanaged field-layout would
		/// be created as part of populating the 'Records' collections. It will not occur if the data source is managed by a field layout
		/// resolver or if the field layouts would just be some existing field layout on the XamDataGrid (e.g. field layouts for the auto-generated
		/// fields defined for an HeaderLayout or the backing field layouts for NestedDataTemplates that have no actual nested data).</p>
		/// <p class="body">The DataItem can be used to help determine if you want a particular field layout assigned to basically 
		/// the same structure as the specified DataItem. If an untyped DataSet is used, the DataItemTypeName will be set. Where a 
		/// field layout resolver would normally be invoked, the TableName is provided if available (typically only available on the 
		/// child auto-generated field layout and not the root).</p>
		/// <p class="body">You have the option of leaving the PopulatedFieldLayout set to null in which case 
		/// the default behavior will be invoked treating the FieldLayout as unmanaged. If you set the PopulatedFieldLayout
		/// to some other field layout, that field layout will be treated as what would have been resolved by the FieldLayoutResolver.
		/// </p>
		/// </remarks>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs"/>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs.ParentField"/>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs.DataItemTypeName"/>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs.TableName"/>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs.ParentRecord"/>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs.PopulatedFieldLayout"/>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs.DataItem"/>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs.FieldLayout"/>
		/// <seealso cref="AssigningFieldLayoutToItemEventArgs.TargetRecordType"/>
		public event EventHandler<AssigningFieldLayoutToItemEventArgs> AssigningFieldLayoutToItemDirect;

		#endregion //OnAssigningFieldLayoutToItem

		#region OnQuerySummaryResult

		/// <summary>
		/// Invoked when a new summary result is required to be displayed. This is typically used to calculate an alternate result using the results from the SummaryCalculated event.
		/// </summary>
		/// <param name="args">Event arguments.</param>
		protected virtual void OnQuerySummaryResult( QuerySummaryResultEventArgs args )
		{
			this.RaiseEventHelper( args );
		}

		internal void RaiseQuerySummaryResult( QuerySummaryResultEventArgs args )
		{
			args.RoutedEvent = DataPresenterBase.QuerySummaryResultEvent;
			args.Source = this;
			this.OnQuerySummaryResult( args );
		}

		/// <summary>
		/// Occurs when a new summary result is required to be displayed. This is typically used to calculate an alternate result using the results from the SummaryCalculated event.
		/// </summary>
		public event EventHandler<QuerySummaryResultEventArgs> QuerySummaryResult
		{
			add	{ base.AddHandler( DataPresenterBase.QuerySummaryResultEvent, value ); }
			remove	{ base.RemoveHandler( DataPresenterBase.QuerySummaryResultEvent, value ); }
		}

		#endregion //OnQuerySummaryResult

		#region CellActivated

		/// <summary>
		/// Raised when a cell is activated.
		/// </summary>
		/// <param name="args">Event arguments.</param>
		protected virtual void OnCellActivated( CellActivatedEventArgs args )
		{
			this.RaiseEventHelper( args );

			if (this.CellActivatedDirect != null)
				this.CellActivatedDirect(this, args);

		}

		internal void RaiseCellActivated( CellActivatedEventArgs args )
		{
			args.RoutedEvent = DataPresenterBase.CellActivatedEvent;
			args.Source = this;
			this.OnCellActivated( args );
		}

		/// <summary>
		/// Occurs when a cell is activated.
		/// </summary>
		public event EventHandler<CellActivatedEventArgs> CellActivated
		{
			add	{ base.AddHandler( DataPresenterBase.CellActivatedEvent, value ); }
			remove	{ base.RemoveHandler( DataPresenterBase.CellActivatedEvent, value ); }
		}

		/// <summary>
		/// Occurs when a cell is activated.
		/// </summary>
		public event EventHandler<CellActivatedEventArgs> CellActivatedDirect;

		#endregion // CellActivated

		#region CellActivating

		/// <summary>
		/// Raised when a cell is being activated.
		/// </summary>
		/// <param name="args">Event arguments.</param>
		protected virtual void OnCellActivating( CellActivatingEventArgs args )
		{
			this.RaiseEventHelper( args );

			if (this.CellActivatingDirect != null)
				this.CellActivatingDirect(this, args);

		}

		internal void RaiseCellActivating( CellActivatingEventArgs args )
		{
			args.RoutedEvent = DataPresenterBase.CellActivatingEvent;
			args.Source = this;
			this.OnCellActivating( args );
		}

		/// <summary>
		/// Occurs when a cell is being activated.
		/// </summary>
		public event EventHandler<CellActivatingEventArgs> CellActivating
		{
			add	{ base.AddHandler( DataPresenterBase.CellActivatingEvent, value ); }
			remove	{ base.RemoveHandler( DataPresenterBase.CellActivatingEvent, value ); }
		}

		/// <summary>
		/// Occurs when a cell is being activated.
		/// </summary>
		public event EventHandler<CellActivatingEventArgs> CellActivatingDirect;

		#endregion // CellActivating

		#region CellChanged

		/// <summary>
		/// Raised when a cell changes its state. This event only occurs when a cell has been "Updated" or its UpdateMode property is OnLostFocus.
		/// </summary>
		/// <param name="args">Event arguments.</param>
		protected virtual void OnCellChanged(CellChangedEventArgs args)
		{
			RaiseEventHelper(args);
		}
	
		internal void RaiseCellChanged(CellChangedEventArgs args)
		{
			args.RoutedEvent = DataPresenterBase.CellChangedEvent;
			args.Source = this;
			this.OnCellChanged(args);
		}
	
		/// <summary>
		/// Occurs when a cell changes its state. This event only occurs when a cell has been "Updated" or its UpdateMode property is OnLostFocus.
		/// </summary>
		public event EventHandler<CellChangedEventArgs> CellChanged 
		{ 
			add { base.AddHandler(DataPresenterBase.CellChangedEvent, value); } 
			remove { base.RemoveHandler(DataPresenterBase.CellChangedEvent, value); } 
		}

		#endregion // CellChanged

		#region CellDeactivating

		/// <summary>
		/// Raised when a cell is being deactivated.
		/// </summary>
		/// <param name="args">Event arguments.</param>
		protected virtual void OnCellDeactivating( CellDeactivatingEventArgs args )
		{
			this.RaiseEventHelper( args );

			if (this.CellDeactivatingDirect != null)
				this.CellDeactivatingDirect(this, args);

		}

		internal void RaiseCellDeactivating( CellDeactivatingEventArgs args )
		{
			args.RoutedEvent = DataPresenterBase.CellDeactivatingEvent;
			args.Source = this;
			this.OnCellDeactivating( args );
		}

		/// <summary>
		/// Occurs when a cell is being deactivated.
		/// </summary>
		public event EventHandler<CellDeactivatingEventArgs> CellDeactivating
		{
			add	{ base.AddHandler( DataPresenterBase.CellDeactivatingEvent, value ); }
			remove	{ base.RemoveHandler( DataPresenterBase.CellDeactivatingEvent, value ); }
		}

		/// <summary>
		/// Occurs when a cell is being deactivated.
		/// </summary>
		public event EventHandler<CellDeactivatingEventArgs> CellDeactivatingDirect;

		#endregion // CellDeactivating

		#region CellsInViewChanged

		/// <summary>
		/// Occurs when the cells in view have changed.
		/// </summary>
		/// <seealso cref="CellsInViewChangedEventArgs"/>
		public event EventHandler<CellsInViewChangedEventArgs> CellsInViewChanged
		{
			add
			{
				// CellsInViewChanged is a plain delegate, not a routed event, so handlers are
				// called directly and do not bubble.
				this._cellsInViewChangedEventHandler += value;
			}
			remove 
			{
				this._cellsInViewChangedEventHandler -= value;
			}
		}

		internal void RaiseCellsInViewChanged(CellsInViewChangedEventArgs eventArgs)
		{
			// We don't want to defer the event if its raised from the datapresenter when removed from the
			// visual tree. We don't get notified via the visual parent changed in this case.
			//
			if (this.IsLoaded)
				this._cellsInViewChangeNotifier.OnCellsInViewChanged();

			if (this._cellsInViewChangedEventHandler != null)
			{
				this._cellsInViewChangedEventHandler(this, eventArgs);
			}
		}

		#endregion // CellsInViewChanged

		#region CellUpdating

		/// <summary>
		/// Raised when a cell is about to be updated. This event only occurs when a cell is bound to a DataItem, InEditMode and the UpdateMode is OnLostFocus.
		/// </summary>
		/// <param name="args">Event arguments.</param>
		protected virtual void OnCellUpdating(CellUpdatingEventArgs args)
		{
			RaiseEventHelper(args);
		}
	
		internal void RaiseCellUpdating(CellUpdatingEventArgs args)
		{
			args.RoutedEvent = DataPresenterBase.CellUpdatingEvent;
			args.Source = this;
			this.OnCellUpdating(args);
		}
	
		/// <summary>
		/// Occurs when a cell is about to be updated. This event only occurs when a cell is bound to a DataItem, InEditMode and the UpdateMode is OnLostFocus.
		/// </summary>
		public event EventHandler<CellUpdatingEventArgs> CellUpdating 
		{ 
			add { base.AddHandler(DataPresenterBase.CellUpdatingEvent, value); } 
			remove { base.RemoveHandler(DataPresenterBase.CellUpdatingEvent, value); } 
		}

		#endregion // CellUpdating

		#region CellUpdated

		/// <summary>
		/// Raised when a cell is updated. This event only occurs when a cell is bound to a DataItem, InEditMode and the UpdateMode is OnLostFocus.
		/// </summary>
		/// <param name="args">Event arguments.</param>
		protected virtual void OnCellUpdated(CellUpdatedEventArgs args)
		{
			RaiseEventHelper(args);
		}
	
		internal void RaiseCellUpdated(CellUpdatedEventArgs args)
		{
			args.RoutedEvent = DataPresenterBase.CellUpdatedEvent;
			args.Source = this;
			this.OnCellUpdated(args);
		}
	
		/// <summary>
		/// Occurs when a cell is updated. This event only occurs when a cell is bound to a DataItem, InEditMode and the UpdateMode is OnLostFocus.
		/// </summary>
		public event EventHandler<CellUpdatedEventArgs> CellUpdated 
		{ 
			add { base.AddHandler(DataPresenterBase.CellUpdatedEvent, value); } 
			remove { base.RemoveHandler(DataPresenterBase.CellUpdatedEvent, value); } 
		}

		#endregion // CellUpdated

		#region ClipboardCopying

		/// <summary>
		/// Raised when data is being copied to the clipboard.
		/// </summary>
		/// <param name="args">Event arguments.</param>
		protected virtual void OnClipboardCopying(ClipboardCopyingEventArgs args)
		{
			RaiseEventHelper(args);
		}
	
		internal void RaiseClipboardCopying(ClipboardCopyingEventArgs args)
		{
			args.RoutedEvent = DataPresenterBase.ClipboardCopyingEvent;
			args.Source = this;
			this.OnClipboardCopying(args);
		}
	
		/// <summary>
		/// Occurs when data is being copied to the clipboard.
		/// </summary>
		public event EventHandler<ClipboardCopyingEventArgs> ClipboardCopying 
		{ 
			add { base.AddHandler(DataPresenterBase.ClipboardCopyingEvent, value); } 
			remove { base.RemoveHandler(DataPresenterBase.ClipboardCopyingEvent, value); } 
		}

		#endregion // ClipboardCopying

		#region ClipboardOperationError

		/// <summary>
		/// Raised when an error occurs during a clipboard operation. 
		/// </summary>
		/// <param name="args">Event arguments.</param>
		protected virtual void OnClipboardOperationError(ClipboardOperationErrorEventArgs args)
		{
			RaiseEventHelper(args);
		}
	
		internal void RaiseClipboardOperationError(ClipboardOperationErrorEventArgs args)
		{
			args.RoutedEvent = DataPresenterBase.ClipboardOperationErrorEvent;
			args.Source = this;
			this.OnClipboardOperationError(args);
		}

		#endregion // ClipboardOperationError
	}
}
