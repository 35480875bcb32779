using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Runtime.CompilerServices;
using Infragistics.Windows;
using Infragistics.Windows.Commands;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Automation.Peers;

using Infragistics.Windows.Controls;
using Infragistics.Controls;
using System.Text;
using Infragistics.Windows.Virtualization;
using Infragistics.Windows.Scrolling;
using Infragistics.Windows.Resizing;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Reporting;

using Thickness = System.Windows.Thickness;

using Orientation = System.Windows.Controls.Orientation;
using Infragistics.Windows.Selection;
using Infragistics.Windows.DataSources;

namespace Infragistics.Windows.DataPresenter
{
	#region DataPresenterBase Class
  
	/// <summary>
	/// The abstract base class for all DataPresenter controls.
	/// </summary>
	public abstract partial class DataPresenterBase : IGControlBase, IResizeHost, ISelectionHost, ICommandHost, IDeferredScrollHost, IViewPanelInfo, IAutoResizeHost, IWeakEventListener, ISupportScrollHelper, IEmbeddedVisualPaginatorFactory, IAsyncPagingDataSourceConsumer, Infragistics.IComplexFocusableControl
	{
        private double GetFirstItemExtentHelper(bool isWidth)
        {
            ViewBase view = this.CurrentViewInternal;

            // if the view doesn't support panning then there is no point in tracking
            // the first item extent
            if (!view.IsPanningModeSupported || false == view.HasLogicalOrientation)
                return DEFAULT_RECORD_HEIGHT;

            if (isWidth)
            {
                if (view.LogicalOrientation == Orientation.Vertical)
                    return DEFAULT_RECORD_HEIGHT;
            }
            else
            {
                if (view.LogicalOrientation == Orientation.Horizontal)
                    return DEFAULT_RECORD_HEIGHT;
            }

            IViewPanel viewPanel = this.CurrentPanel as IViewPanel;

            if (viewPanel == null)
                return DEFAULT_RECORD_HEIGHT;

            // Get the actual size from the first visible record. Note we use the actual size
            // of the record. This is to prevent small increments in the pan distance, which
            // can cause an unnecessary LayoutUpdated loop.
            Record firstVisibleRecord = viewPanel.GetFirstDisplayedRecord( typeof( DataRecord ) );
            if ( firstVisibleRecord == null )
            {
                firstVisibleRecord = viewPanel.GetFirstDisplayedRecord( typeof( Record ) );
                if ( firstVisibleRecord == null )
                    return DEFAULT_RECORD_HEIGHT;
            }

            RecordPresenter rp = firstVisibleRecord.AssociatedRecordPresenter;

            if ( rp == null )
            {
                return isWidth
                    ? this._previousFirstItemWidth
                    : this._previousFirstItemHeight;
            }

            double size = isWidth
                ? rp.ActualWidth
                : rp.ActualHeight;

            // if the size is zero then it hasn't been rendered yet since otherwise it would
            // have a non-zero actual size. in that case we'll use the desired size as the
            // size of the record presenter so it doesn't appear as if the record presenter
            // has no height
            if (size == 0d)
            {
                size = isWidth
                    ? rp.DesiredSize.Width
                    : rp.DesiredSize.Height;
            }

            // very small sizes are replaced by the default record height
            if (size < 10d)
                size = DEFAULT_RECORD_HEIGHT;

            if (isWidth)
                _previousFirstItemWidth = size;
            else
                _previousFirstItemHeight = size;

            return size;
        }

        private void GetGroupByAndDataAreaRows( ref int groupByAreaRow, ref int dataAreaRow )
        {
            if ( this.GroupByAreaLocation == GroupByAreaLocation.BelowDataArea )
            {
                groupByAreaRow = 1;
                dataAreaRow = 0;
            }
            else
            {
                groupByAreaRow = 0;
                dataAreaRow = 1;
            }
        }
        
        private Cell GetNavigationTargetCell( Cell currentCell, PanelNavigationDirection navigationDirection, ISelectionHost selectionHost, bool shiftKeyDown, bool ctlKeyDown, PanelSiblingNavigationStyle siblingNavigationStyle )
		{
            if ( null == currentCell )
				throw new ArgumentNullException( "currentRecord" );

            if ( null == selectionHost )
				throw new ArgumentNullException( "selectionHost" );

            Infragistics.Windows.Selection.SelectionStrategyBase ss = selectionHost.GetSelectionStrategyForItem( currentCell );

			if ( null == ss )
				throw new InvalidOperationException( DataPresenterBase.GetString( "LE_InvalidOperationException_4" ) );

			GridFieldMap map;

			FieldLayout fl = currentCell.Record.FieldLayout;

			if ( fl.UseCellPresenters ) 
			{
				map = fl.StyleGenerator.GridFieldMap;
			}
			else 
			{
				map = currentCell.Record.FieldLayout.TemplateDataRecordCache.CellFieldMap;
			}

            Cell newCell = map.GetNavigationTargetCell( currentCell, navigationDirection, CurrentPanel as IViewPanel, selectionHost, shiftKeyDown, ctlKeyDown, siblingNavigationStyle );

			if ( null != newCell && ss.CanItemBeNavigatedTo( newCell, shiftKeyDown, ctlKeyDown ) )
				return newCell;

			return null;
		}
        
		
		private Cell GetNearestCompatibleCell( ISelectableItem item, Point pt )
		{
			this.VerifyPivots( );

            if ( null == this._pivotCell )
                return null;

            if ( false == ( item is Cell ) )
                return null;

            Record record;
            FieldItem field;

            this.GetNearestCompatibleField( item, pt, this._pivotCell.Field, this._pivotCell.Record, true, null, out record, out field );

			if ( false == ( record is DataRecord ) || false == ( field is Field ) )
				return null;
			
			if (record is HeaderRecord)
				return null;

			return ( ( DataRecord )record ).Cells[ field as Field ];
		}

		private FieldItem GetNearestCompatibleField( ISelectableItem item, Point pt, RecordPresenter rp )
		{
			this.VerifyPivots();

			if (null == _pivotField)
				return null;

			if ( false == ( item is Field ) )
				return null;

            Record record;
            FieldItem field;
			Record nullRecord = null;

			if (false == this.GetNearestCompatibleField( item, pt, _pivotField, nullRecord, false, rp, out record, out field )
                && false == this.GetNearestCompatibleField( item, pt, _pivotField, nullRecord, true, rp, out record, out field ))
				return null;

			return field;
		}
		
		private bool GetNearestCompatibleField( ISelectableItem item, Point pt, Field pivotField, Record pivotRecord, bool cells, RecordPresenter rp, out Record nearestRecord, out FieldItem nearestField )
		{
            nearestField = null;
            nearestRecord = null;

			this.VerifyPivots();

            if ( null == pivotField )
                return false;

            DataRecordPresenter drp = rp as DataRecordPresenter ?? this.GetNearestCompatibleRecordPresenter( item, pt ) as DataRecordPresenter;
			
			VirtualizingDataRecordCellPanel drccp = GridUtilities.GetCellPanel( drp, cells == false );

            if ( null == drccp )
                return false;

			Rect bounds = drccp.GetInViewRect();

            if ( bounds.IsEmpty )
                return false;

			
			Point pt2 = this.TransformToDescendant( drccp ).Transform( pt );

            // adjust the point so its withing the bounds of the panel.
            if ( pt2.X < bounds.X )
				pt2.X = bounds.X;
			else if ( pt2.X >= bounds.Right )
				pt2.X = bounds.Right - 1;

			if ( pt2.Y < bounds.Y )
				pt2.Y = bounds.Y;
			else if ( pt2.Y >= bounds.Bottom )
				pt2.Y = bounds.Bottom - 1;

            nearestField = drccp.GetNearestCompatibleField( item, pt2, pivotField, pivotRecord );
            
			if ( null != nearestField )
            {
                nearestRecord = drp.Record;
            }

			return (null != nearestField);
		}
		
		private RecordPresenter GetNearestCompatibleRecordPresenter( ISelectableItem item, Point pt )
		{
			this.VerifyPivots();

			RecordPresenter rp = null;
			Record pivotRecord = _pivotRecord;

			if ( item is Cell )
			{
				if ( null != this._pivotCell )
					pivotRecord = this._pivotCell.Record;
			}
			else if ( item is Field && null != this._pivotField )
			{
                if (this._pivotField.Owner != null)
				    rp = Utilities.GetAncestorFromType( this._pivotField.Owner.LastSelectableItemLabel, typeof( RecordPresenter ), true, this ) as RecordPresenter;

				if ( null != rp )
				{
					pivotRecord = rp.Record;

					if ( pivotRecord is HeaderRecord )
						pivotRecord = ( ( HeaderRecord )pivotRecord ).AttachedToRecord;
				}
            }

			if ( item is Field )
				return pivotRecord != null ? pivotRecord.AssociatedRecordPresenter : null;

			if ( pivotRecord == null )
				return null;

			FieldLayout fl = pivotRecord.FieldLayout;

            IViewPanelInfo viewPanelInfo = this;
            ViewBase curView = this.CurrentViewInternal;

            if ( false == curView.HasLogicalOrientation )
                return null;

            double minDistance = double.NaN;
            double distance;

			RecordPresenter closestRecord = null;
			
			List<RecordPresenter> list = GetRecordPresentersInView(true, true, true, true);

            // when the view doesn't support cross level selection only records of the same
            // field layout and nesting depth as the pivot record are considered
            bool requireSameLayout = false == this.CurrentViewInternal.IsCrossLevelSelectionSupported;

			foreach (RecordPresenter rpTest in list)
			{
				Record record = rpTest.Record;

				// only want to send clicks on cells to records of the same type
				if (null == record || record.RecordType != pivotRecord.RecordType)
					continue;

				if (requireSameLayout && !(record.FieldLayout == pivotRecord.FieldLayout && record.NestingDepth == pivotRecord.NestingDepth))
					continue;

				rp = rpTest;
                
                Point topLeft = rp.TranslatePoint( new Point( 0, 0 ), this );
                Point bottomRight = rp.TranslatePoint( new Point( rp.ActualWidth, rp.ActualHeight ), this );

                // determines if the pivotRecord is a horizontal record
                if ( curView.LogicalOrientation == Orientation.Vertical )
                {
                    if ( pt.Y >= topLeft.Y && pt.Y <= bottomRight.Y )
                        return rp;

                    if ( pt.Y < topLeft.Y )
                        distance = topLeft.Y - pt.Y;
                    else
                        distance = pt.Y - bottomRight.Y;
                }
                // this must be a vertical record
                else
                {
                    if ( pt.X >= topLeft.X && pt.X <= bottomRight.X )
                        return rp;

                    if ( pt.X < topLeft.X )
                        distance = topLeft.X - pt.X;
                    else
                        distance = pt.X - bottomRight.X;
                }

                // determine which is closer (or if this is the first record)
                if ( double.IsNaN( minDistance ) || distance < minDistance )
                {
                    minDistance = distance;
                    closestRecord = rp;
                }
            }

			// click was outside any record
            return closestRecord;
		}

        private void GetRecordManagerFromCommandParameter( RoutedCommand command, object commandParameter, out FieldLayout fieldLayout, out RecordManager rm )
        {
			// if it is null then use the default layout
            if (commandParameter == null)
            {
                fieldLayout = this.DefaultFieldLayout;
                rm = this.RecordManager;
            }
            else
            {
                fieldLayout = null;
                rm = null;

                if ( commandParameter is Record )
                {
                    Record record = commandParameter as Record;

                    // use the record to which a header record is attached
                    if ( record is HeaderRecord )
                    {
                        HeaderRecord header = record as HeaderRecord;
						
                        if ( header.AttachedToRecord != null )
                            record = header.AttachedToRecord;
                    }

                    fieldLayout = record.FieldLayout;
                    rm = record.ParentCollection.ParentRecordManager;
                }
                else if ( commandParameter is RecordManager )
                {
                    rm = commandParameter as RecordManager;
                    fieldLayout = rm.FieldLayout;
                }
                else if (commandParameter is FieldLayout)
                {
                    fieldLayout = commandParameter as FieldLayout;

                    if (fieldLayout.DataPresenter == this)
                        rm = this.RecordManager;
                    else
                        GridUtilities.LogDebuggerError(string.Format("Command: '{0}' - command paramter invalid field layout: {1}", command, commandParameter));
                }
                else
                    GridUtilities.LogDebuggerError(string.Format("Command: '{0}' - Unrecognized command paramter: {1}", command, commandParameter));
            }
        }

		private static Record GetRecord( ExecuteCommandInfo commandInfo )
		{
			Record record = commandInfo.Parameter as Record;

			if (null == record && commandInfo.Parameter == null)
			{
				// if a command didn't have a parameter determine the record from the object that was clicked on
				DependencyObject source = commandInfo.OriginalSource as DependencyObject;

				if ( source != null )
				{
					RecordPresenter rp = source as RecordPresenter ?? Utilities.GetAncestorFromType( source, typeof( RecordPresenter ), true ) as RecordPresenter;

					if ( rp != null )
						record = rp.Record;
				}
			}
			return record;
		}

        private SelectedRecordCollection GetRecordsForSelection( bool select, RangeSelectionEvaluator evaluator )
		{
			SelectedRecordCollection list = new SelectedRecordCollection( this );

			Record pivotRecord = evaluator.PivotRecord;
			Record endOfRangeRecord = evaluator.EndOfRangeRecord;

			long overallPosEnd = endOfRangeRecord.OverallSelectionPosition;
			long overallPosStart = pivotRecord.OverallSelectionPosition;

			FieldLayout fl = pivotRecord.FieldLayout;
			int nestingDepth = pivotRecord.NestingDepth;

			bool crossLevelSupported = this.CurrentViewInternal.IsCrossLevelSelectionSupported;

			if (overallPosEnd != overallPosStart && select)
			{
                IEnumerator enumerator;
                switch (this.SelectionDepthMode)
                {
                    default:
                    case SelectionDepthMode.Single:
                        enumerator = new RecordSelectionEnumerator(endOfRangeRecord, pivotRecord, overallPosEnd > overallPosStart);
                        break;

                    case SelectionDepthMode.VisibleOnly:
                        enumerator = this.GetCrossLevelVisibleRecordsInRange(endOfRangeRecord, pivotRecord).GetEnumerator();
                        break;
                    case SelectionDepthMode.All:
                        enumerator = this.GetCrossLevelRecordsInRange(endOfRangeRecord, pivotRecord, overallPosEnd > overallPosStart).GetEnumerator();
                        break;
                }

			    while (enumerator.MoveNext())
			    {
			        Record record = enumerator.Current as Record;

			        if (record != null)
			        {
                        if (!crossLevelSupported && (record.FieldLayout != fl || record.NestingDepth != nestingDepth))
                            continue;

				        if (((ISelectableItem)record).IsSelectable && record.VisibilityResolved == Visibility.Visible)
                            list.InternalAdd( record );
			        }
                }
			}

            if ( select || evaluator.IsRangeOfCells )
            {
                if ( pivotRecord.IsSelectable )
				    list.InternalInsert( 0, pivotRecord );
            }

			return list;
		}
		
		
		
		private static double GetScrollValueHelper(double actualValue, ref double ?cachedValue)
		{
			if (cachedValue.HasValue)
				return cachedValue.Value;

			return actualValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void HookPreNotifyInput()
		{
			InputManager.Current.PreNotifyInput += OnPreNotifyInput;
		}

		private void InitializeRecordManagerDataSource()
        {
            // only initialize once the content site grid has been presented or the
            // data source has been initialized already
            if ( _contentSiteGrid == null && !_isRecordManagerDataSourceInitialized)
                return;

            VerifyRecordManagerDataSource();
            InitializeItemsPanel();
        }
        
		private ItemsPanelTemplate InitializeRecordListControlPanel( RecordListControl rlc, Type panelType )
		{
			ItemsPanelTemplate template = new ItemsPanelTemplate();
			FrameworkElementFactory factory = new FrameworkElementFactory( panelType );
			template.VisualTree = factory;

			factory.SetBinding( DataPresenterProperty,  Utilities.CreateBindingObject( string.Empty, BindingMode.OneTime, this ) );
			factory.SetBinding( CurrentViewProperty, Utilities.CreateBindingObject( string.Empty, BindingMode.OneTime, CurrentViewInternal ) );

			// put the content pane in the second row since the groupbyarea will be in the first
			Grid.SetRow( rlc, 1 );

			Style style = this.GetRecordListControlStyle( DefaultFieldLayout );

			if (null != style)
				rlc.Style = style;

			int count = ViewableRecords != null ? this.RecordManager.ViewableRecords.Count : 0;

			if (false == this.IsExportControl)
			{
				VerifyInternalRecords();
				rlc.SetBinding( ItemsControl.ItemsSourceProperty, Utilities.CreateBindingObject( InternalRecordsProperty, BindingMode.OneWay, this ) );
			}

			ReplaceDataAreaContent( rlc );

			return template;
		}
		
		
        


		internal void OnChildRecordsDisplayOrderChanged()
		{
            this.BumpScrollCountRecalcVersion();
            UpdateScrollBarVisibility();

		}
        
        

		private void InitializeSpacingOnResizeController()
        {
            if ( null != _resizeController )
            {
                ViewBase curView = this.CurrentViewInternal;

                if (null != curView)
                {
                    this._resizeController.InterItemSpacingX = curView.InterRecordSpacingX;
                    this._resizeController.InterItemSpacingY = curView.InterRecordSpacingY;
                }
            }
        }
		
		
        private void ApplyAsyncCommand(AsyncPageCommand apc)
        {
            // if another command is pending don't bother...
            if (apc != _asyncCommand)
                return;

            _asyncCommand = null;

            // only process the command if the control is on screen
            if (this.IsLoaded && this.IsVisible)
            {
                // do we need to scroll backward one page?
                bool up = apc.Command == DataPresenterCommands.RecordPageAbove
                    || apc.Command == DataPresenterCommands.RecordPageLeft;

                this.SelectFirstOrLastDisplayedRecord(up, false, false);
            }
        }

		#region OnCurrentViewStateChanged
		/// <summary>
		/// Called when the current view raises the StateChanged event.
		/// </summary>
		/// <param name="sender">The current view.</param>
		/// <param name="e">The <see cref="ViewStateChangedEventArgs"/>.</param>
		internal void OnCurrentViewStateChanged( object sender, ViewStateChangedEventArgs e )
		{
			switch (e.Action)
			{
				case ViewStateChangedAction.InvalidateArrange:
					this.InvalidateArrange();
					break;
				case ViewStateChangedAction.InvalidateFieldLayouts:
					this.BumpScrollCountRecalcVersion();
					this.OnFormatSettingsInvalidated();
                    this.InitializeSpacingOnResizeController();
					break;
				case ViewStateChangedAction.InvalidateMeasure:
					this.InvalidateMeasure();

					if (null != this.CurrentPanel)
						this.CurrentPanel.InvalidateMeasure();

                    this.InitializeSpacingOnResizeController();
					break;
				case ViewStateChangedAction.InvalidateRender:
					this.InvalidateVisual();

                    this.InitializeSpacingOnResizeController();
					break;
			}

			// for all change we need to update the scrollbar visibility
			// as the record properties may have changed.
			this.UpdateScrollBarVisibility();
		}
		#endregion //OnCurrentViewStateChanged

		private static void OnDataContextChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			DataPresenterBase dp = target as DataPresenterBase;

			int count = null != dp._fieldLayouts ? dp._fieldLayouts.Count : 0;

			for (int i = 0; i < count; i++)
			{
				FieldLayout fl = dp._fieldLayouts[i];

				if (fl.DataPresenter != dp || false == fl.AreFieldsInitialized)
					continue;

				GridUtilities.SetCurrentValueIfSourceDefault(fl, FrameworkElement.DataContextProperty, e.NewValue);
			}

			if (dp._x_FieldLayoutSettings != null && dp._x_FieldLayoutSettings.HasFieldBinding)
				dp._x_FieldLayoutSettings.SetCurrentValue(FrameworkElement.DataContextProperty, e.NewValue);
			if (dp._x_FieldSettings != null && dp._x_FieldSettings.HasFieldBinding)
				dp._x_FieldSettings.SetCurrentValue(FrameworkElement.DataContextProperty, e.NewValue);
		}

        private void OnDynamicResourceChanged( string propName )
        {
            if ( propName == "RecordNumberSeparator" )
            {
                this.BumpRecordNumberVersionAsync();
            }
        }
		
		private void OnInvalidateGeneratedStyles()
		{
			if (this._invalidateGeneratedStylesPending)
			{
                this.InvalidateGeneratedStyles(true, false, this._invalidateTemplatesWithPendingGeneratedStyles != false);

				this._invalidateGeneratedStylesPending = false;
			}
		}

        private void OnLayoutUpdated()
        {
            Queue<RecordPresenter> queue = this._recordsPendingNestedContentInitialization;

            if ( queue != null )
            {
                // reset the queue before processing so records added during processing
                // are queued anew
                this._recordsPendingNestedContentInitialization = null;

                while ( queue.Count > 0 )
                {
                    RecordPresenter rp = queue.Dequeue();

                    if ( rp.IsVisible )
                        rp.InitializeNestedDataContent();
                }

                // If we are using a RecyclingItemsPanel, check to see if we should remove deactivated containers
                // after this LayoutUpdated pass.
                RecyclingItemsPanel itemsPanel = this.CurrentPanel as RecyclingItemsPanel;
                if ( itemsPanel != null )
                {
                    bool removeDeactivatedContainers = false;

                    switch ( this._cachedRecordContainerRetentionMode )
                    {
                        case RecordContainerRetentionMode.RetainDeactivatedContainersUntilResize:

                            // If the view doesn't have a logical orientation, we will clear the deactivated containers,
                            // AFTER the next LayoutUpdated pass if the last extent changed in that pass.
                            ViewBase view = this.CurrentViewInternal;
                            if ( view.HasLogicalOrientation == false )
                                break;

                            double currentScrollDimensionExtent = view.LogicalOrientation == Orientation.Vertical
                                ? this.ActualHeight
                                : this.ActualWidth;

                            if ( currentScrollDimensionExtent < this._lastScrollDimensionExtent )
                                removeDeactivatedContainers = true;

                            this._lastScrollDimensionExtent = currentScrollDimensionExtent;

                            break;

                        case RecordContainerRetentionMode.RetainDeactivatedContainers:
                        case RecordContainerRetentionMode.RetainDeactivatedContainersPermanently:

                            // We don't want to do anything in these cases
                            break;

                        default:

                            // In all other modes we will remove the deactivated containers after the next LayoutUpdated pass.
                            removeDeactivatedContainers = true;
                            break;
                    }

                    if ( removeDeactivatedContainers )
                        itemsPanel.RemoveAllDeactivatedContainers();
                }
            }
            this.ProcessPendingAutoSizeOperations();
        }
		
		
		

		private void OnNewFieldLayoutSettings()
		{
			if (null != this._x_FieldLayoutSettings)
			{
				PropertyChangedEventManager.AddListener( this._x_FieldLayoutSettings, this, string.Empty );

				if (this._x_FieldLayoutSettings.HasFieldBinding)
					this._x_FieldLayoutSettings.SetCurrentValue(FrameworkElement.DataContextProperty, this.DataContext);
			}
		}

		private void OnNewFieldSettings()
		{
			if (null != this._x_FieldSettings)
			{
				PropertyChangedEventManager.AddListener( this._x_FieldSettings, this, string.Empty );

				if (this._x_FieldSettings.HasFieldBinding)
					this._x_FieldSettings.SetCurrentValue(FrameworkElement.DataContextProperty, this.DataContext);
			}
		}

		private static void OnPreNotifyInput(object sender, NotifyInputEventArgs e)
		{
			KeyEventArgs ke = e.StagingItem.Input as KeyEventArgs;

			if (null == ke || ke.RoutedEvent != Keyboard.PreviewKeyDownEvent)
				return;

			// only handle the event for FarEast keyboard scenarios
			if (ke.Key != Key.ImeProcessed)
				return;

			DataPresenterBase dp = Keyboard.FocusedElement as DataPresenterBase;

			if (null == dp)
				dp = Utilities.GetAncestorFromType(Keyboard.FocusedElement as DependencyObject, typeof(DataPresenterBase), true) as DataPresenterBase;

			if (null == dp)
				return;

			// only enter edit mode for particular keys
			bool processKey = true;

			switch (ke.ImeProcessedKey)
			{
				case Key.KanaMode:
				case Key.JunjaMode:
				case Key.HanjaMode:
				case Key.ImeNonConvert:
				case Key.ImeModeChange:
				case Key.OemFinish:
				case Key.OemCopy:
				case Key.OemAuto:
				case Key.OemEnlw:
				case Key.Attn:
				case Key.ExSel:
					processKey = false;
					break;
			}

			if (processKey && dp.CheckAutoEnterEditMode())
			{
				// force the layout to occur so the cell editor will be set up
				// before we process the key again
				dp.UpdateLayout();

				// record the key press
				dp._pendingImeProcessed = new List<KeyEventArgs>();

				// and process the key down at a later time
				Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, (Action)delegate
				{
					List<KeyEventArgs> pendingImeProcessed = dp._pendingImeProcessed;
					dp._pendingImeProcessed = null;

					if (pendingImeProcessed != null )
					{
						foreach (KeyEventArgs savedKeyArgs in pendingImeProcessed)
						{
							KeyEventArgs nke = new KeyEventArgs(savedKeyArgs.KeyboardDevice, savedKeyArgs.InputSource, savedKeyArgs.Timestamp, savedKeyArgs.Key == Key.ImeProcessed ? savedKeyArgs.ImeProcessedKey : savedKeyArgs.Key);
							nke.RoutedEvent = savedKeyArgs.RoutedEvent;
							nke.Source = Keyboard.FocusedElement;

							InputManager.Current.ProcessInput(nke);
						}
					}
				});
			}

			if (dp._pendingImeProcessed != null )
			{
				ke.Handled = true;
				dp._pendingImeProcessed.Add(ke);
			}
		}

		private void OnUnloaded( object sender, RoutedEventArgs e )
		{
			// when the containing page is unloaded we need to react once the control is loaded again
			Page page = Utilities.GetAncestorFromType(this, typeof(Page), true) as Page;

			if (null != page && false == page.IsLoaded)
			{
				this.Unloaded -= new RoutedEventHandler(this.OnUnloaded);
				this.Loaded += new RoutedEventHandler(this.OnLoaded);
			}

			if (null != this._isScrollingTimer && this._isScrollingTimer.IsEnabled)
				this.ProcessIsScrollingTimerTick();
		}

		private void OnLoaded( object sender, RoutedEventArgs e )
		{
			this.Loaded -= new RoutedEventHandler(this.OnLoaded);
			this.Unloaded += new RoutedEventHandler(this.OnUnloaded);
			this.RefreshFieldLayout();
		}

		private object OnPerformFieldAutoSize( object parameter )
		{
			this.ProcessPendingAutoSizeOperations();

			return null;
		}
		
		private void OnProcessSortCriteria(FieldLayout fieldLayout)
        {
            if ( ( this._currentRecordListControl == null && ( false == this.IsExportControl || this.IsReportControl ) ) || this._recordManager == null )
                return;

            int version = 0;
            if (DefaultFieldLayout != null &&
                DefaultFieldLayout.HasSortedFields)
            {
                // get the current groupbyversion for the layout  
                version = DefaultFieldLayout.SortedFields.GroupbyVersion;
            }
            // always bump the version so any cached position data is reset too
            BumpOverallSortVersion();
            if (version != this._groupbyVersion)
            {
                this._groupbyVersion = version;

                // make sure the vertical position is back to the top
                ((IViewPanelInfo)this).OverallScrollPosition = 0;

                if (false == this._recordManager.IsInReset)
                    this._recordManager.VerifySort();
            }
            else
            {
                if (false == this._recordManager.IsInReset)
					this._recordManager.VerifySort();
            }

		}
		#region OnRequestBringIntoView
		private static void OnRequestBringIntoView( object sender, RequestBringIntoViewEventArgs e )
		{
			if (e.OriginalSource != sender)
				return;

			if (false == e.TargetRect.IsEmpty)
				return;

			DataPresenterBase dp = sender as DataPresenterBase;

			if (dp._previewMouseDownArgs != null)
			{
				Point pt = dp._previewMouseDownArgs.GetPosition(dp);

				// once we've consumed the position kill that data so any subsequent requests
				// have to do the much more expensive hittest
				dp._previewMouseDownArgs = null;

				DependencyObject target1 = dp.InputHitTest(pt) as DependencyObject;

				if (null != target1)
				{
					// skip over content elements such as runs in text blocks
					while (target1 is ContentElement)
						target1 = LogicalTreeHelper.GetParent(target1);

					// the first focusable item along the hittest path is used as a fallback
					DependencyObject fallbackItem = null;

					// walk up the ancestors till we find an item we care about or the data presenter itself.
					while (null != target1)
					{
						if (
							target1 is CellValuePresenter
							|| target1 is LabelPresenter
							|| target1 is FieldGroupLabelPresenter
							|| target1 is CellPresenterBase
							|| target1 is RecordCellAreaBase
							|| target1 is RecordPresenter
							|| target1 is GroupByAreaBase
							|| target1.Equals(dp)
							)
							break;

						if (fallbackItem == null)
						{
							IInputElement element = target1 as IInputElement;
							if (element != null && element.Focusable)
								fallbackItem = target1;
						}
						
						target1 = Utilities.GetParent(target1, false);
					}

					// If we didn't find one of the specific item types then use the fallback element.
					if (target1 == null)
						target1 = fallbackItem;

					UIElement targetElement = target1 as UIElement;

					if (targetElement != null && targetElement != dp)
					{
						GeneralTransform transform = targetElement.TransformToAncestor(dp);

						if (null != transform)
						{
							// The intersection of the target rect should be done using the dp area
							// now that we have the mouseDown target. This should prevent the
							// request from trumping the mouse down.
							Rect rect = transform.TransformBounds(new Rect(targetElement.RenderSize));
							rect.Intersect(new Rect(dp.RenderSize));

							if (false == rect.IsEmpty)
								((FrameworkElement)sender).BringIntoView(rect);
						}
					}
				}

				e.Handled = true;
			}
		}
		#endregion //OnRequestBringIntoView

		private static void OnScrollViewerScrollChanged(object sender, RoutedEventArgs e)
		{
			DataPresenterBase dp = sender as DataPresenterBase;

			if ( dp != null )
			{
				// scrolling within a record list control may influence the arrangement
				ScrollViewer sv = e.OriginalSource as ScrollViewer;
				if (null != sv && sv.TemplatedParent is RecordListControl)
					dp.InvalidateArrange();

                // reset the cached versions of the scrollbar attached properties
                dp.ScrollVersion++;
			}
		}
		
		private void OnIsScrollingTimerTick(object sender, EventArgs e)
		{
			this.ProcessIsScrollingTimerTick();
		}

		private void ProcessIsScrollingTimerTick()
		{
			this._isScrollingTimer.Stop();
			this.SetValue(IsScrollingPropertyKey, KnownBoxes.FalseBox);
		}
		
		
		
	}
	#endregion //DataPresenterBase Class
}
