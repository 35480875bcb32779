namespace Infragistics.Windows.DataPresenter
{
    #region Using directives

    using System;
    using System.Data;                              
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Markup;
    using System.Windows.Controls;
    using Infragistics.Windows.Controls;
    using System.Windows.Input;
    using Infragistics.Windows.Helpers;
    using Infragistics.Windows.Commands;
    using Infragistics.Windows.Scrolling;
    using Infragistics.Windows.Internal;
    using Infragistics.Windows.Selection;
    using Infragistics.Windows.Resizing;
    using Infragistics.Windows.Editors;
    using Infragistics.Windows.Reporting;
    using System.Windows.Threading;
    using System.ComponentModel;
    using System.Windows.Controls.Primitives;

    #endregion Using directives

    /// <summary>
    /// Abstract base class for all data presenter controls.
    /// </summary>
    public abstract partial class DataPresenterBase :    IGControlBase, 
                                                            IWeakEventListener,
                                                            ICommandHost,
                                                            ISelectionHost,
                                                            Infragistics.Windows.Resizing.IResizeHost,
                                                            IAutoResizeHost,
                                                            IDeferredScrollHost,
                                                            Infragistics.Controls.ISupportScrollHelper,
                                                            IViewPanelInfo,
                                                            IEmbeddedVisualPaginatorFactory,
                                                            Infragistics.Windows.DataSources.IAsyncPagingDataSourceConsumer,
                                                            Infragistics.IComplexFocusableControl
    {
    #region CellsInViewChangedNotifier private class

        internal partial class CellsInViewChangedNotifier : PropertyChangeNotifier
        {
            public bool HasActiveListeners
            {
                get
                {
                    return this.HasListeners;
                }
            }
        }

    #endregion // CellsInViewChangedNotifier private class

    #region ISelectionHost and ICommandHost Methods

        #region ISelectionHost members

        /// <summary>
        /// Returns an instance of SelectionStrategyBase that aggregates the selection configuration requirements of the specified selectable item.
        /// </summary>
        Infragistics.Windows.Selection.SelectionStrategyBase ISelectionHost.GetSelectionStrategyForItem(Infragistics.Windows.Selection.ISelectableItem item)
        {
            SelectionStrategyBase strategy = null;

            if (null != _selectionStrategyFilter)
            {
                strategy = _selectionStrategyFilter.GetSelectionStrategyForItem(item);

                if (null != strategy)
                    return strategy;
            }

            FieldLayout fl = DataPresenterBase.GetFieldLayoutForSelectableItem(item);

            if (null != fl)
                return fl.GetSelectionStrategyForItem(item);

            return null;
        }

        /// <summary>
        /// Returns true if the item can be included in the current selection as determined by the current selection state.
        /// </summary>
        bool ISelectionHost.IsItemSelectableWithCurrentSelection(ISelectableItem item)
        {
            if (null == item)
                return false;

            // Don't even fire the event if the item is not selectable
            if (!item.IsSelectable)
                return false;

            return this.IsItemSelectableWithCurrentSelection(item);
        }

        /// <summary>
        /// Returns true of the MaxSelectedRecords or MaxSelectedCells limit has been reached.
        /// </summary>
        bool ISelectionHost.IsMaxSelectedItemsReached(Infragistics.Windows.Selection.ISelectableItem item)
        {
            Record recordItem = item as Record;

            if (null != recordItem)
            {
                FieldLayout fl = recordItem.FieldLayout;
                if (null == fl)
                    return false;

                int maxSelectedRecords = fl.MaxSelectedRecordsResolved;
                if (null != _selectedItems && _selectedItems.HasRecords && _selectedItems.Records.Count >= maxSelectedRecords)
                    return true;
            }
            else
            {
                Cell cellItem = item as Cell;

                if (null != cellItem)
                {
                    FieldLayout fl = cellItem.Field.Owner;
                    if (null == fl)
                        return false;

                    int maxSelectedCells = fl.MaxSelectedCellsResolved;
                    if (null != _selectedItems && _selectedItems.HasCells && _selectedItems.Cells.Count >= maxSelectedCells)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Invoked when a drag gesture is detected on a field such as via a mouse/touch gesture.
        /// </summary>
        /// <param name="item">The selectable item for which the gesture was detected.</param>
        /// <param name="e">The <see cref="T:System.Windows.Input.MouseEventArgs"/> that necessitated the start of the drag.</param>
        /// <returns>True if the event performed the default processing - typically starting a drag/drop operation. Returning false lets the SelectionManager perform its default processing - such as starting a paint operation in a spreadsheet.</returns>
        /// <seealso cref="IsPaintMode"/>
        bool ISelectionHost.OnDragStart(Infragistics.Windows.Selection.ISelectableItem item, MouseEventArgs e)
        {
            if (item is Field)
            {
                Field field = (Field)item;

                // a drag is only started here when the field is not part of a multiple field selection
                SelectedFieldCollection selectedFields = this.SelectedItems.Fields;
                int count = selectedFields.Count;
                if (1 < count && selectedFields.Contains(field))
                {
                    return false;
                }

                return StartFieldDragHelper(field, e);
            }
            
            return false;
        }

        /// <summary>
        /// Invoked when a drag move is detected on a selectable item such as via a mouse move.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Input.MouseEventArgs"/> that provides access to detailed information about the drag movement.</param>
        /// <seealso cref="IsPaintMode"/>
        void ISelectionHost.OnDragMove(MouseEventArgs e)
        {
            // The FieldDragManager processes the move even during a windows drag/drop so
            // that the drag indicator and the field drag state stay in sync.
            if (_fieldDragManager != null)
            {
                // Remember the last move args so they can be used when the drag ends.
                _fieldDragManager._selectionHost_LastDragMoveEventArgs = e;

                _fieldDragManager.OnMouseMove(e);
            }
        }

        /// <summary>
        /// Invoked when a drag operation has ended, such as after a drop or if the operation has been cancelled (such as by pressing the ESCAPE key).
        /// </summary>
        /// <param name="canceled">If true, indicates that the drag operation has been cancelled.</param>
        /// <seealso cref="IsPaintMode"/>
        void ISelectionHost.OnDragEnd(bool canceled)
        {
            if (_fieldDragManager != null)
            {
                // i know we're setting this on drag move but that should be
                // the last location before the drag ends. regardless, it's
                // a context that we get from so we'll make sure we have a value
                MouseEventArgs dragEndArgs = _fieldDragManager._selectionHost_LastDragMoveEventArgs;
                _fieldDragManager.OnDragEnd(dragEndArgs, canceled || dragEndArgs == null);
            }
        }

        void ISelectionHost.OnMouseUp(MouseEventArgs e, bool preventScrollItemIntoView)
        {
            // if the preventScrollItemIntoView parameter is false
            // scroll the pendingItemToScrollIntoView as requested  
            // we do it here since the selection has completed now
            //
            if (!preventScrollItemIntoView)
            {
                ((ISelectionHost)this).ScrollPendingItemIntoView();
            }
        }

        void ISelectionHost.ScrollPendingItemIntoView()
        {
            if (_itemPendingScrollItemIntoView != null)
            {
                try
                {
                    Cell cell = _itemPendingScrollItemIntoView as Cell;
                    if (cell != null)
                    {
                        if (cell == this.ActiveCell)
                            this.BringCellIntoView(cell);
                    }
                    else
                    {
                        Record record = _itemPendingScrollItemIntoView as Record;
                        if (record != null)
                        {
                            if (record == this.ActiveRecord)
                                this.BringRecordIntoView(record);
                        }
                        else
                        {
                            Field field = _itemPendingScrollItemIntoView as Field;
                            if (field != null && field.Index >= 0)
                                this.BringFieldIntoView(field);
                        }
                    }
                }
                finally
                {
                    _itemPendingScrollItemIntoView = null;
                }
            }
        }

        /// <summary>
        /// Selects an item without snapshotting the currently selected items.
        /// </summary>
        /// <param name="item">The specified item.</param>
        /// <param name="clearExistingSelection">If specified selects the item and clears current selection.</param>
        bool ISelectionHost.SelectItem(ISelectableItem item, bool clearExistingSelection)
        {
            _snaking = false;
            return InternalSelectItem(item, clearExistingSelection, true);
        }

        /// <summary>
        /// Selects a range of items by selecting items between the pivot item or a default location and the specified item.
        /// </summary>
        bool ISelectionHost.SelectRange(Infragistics.Windows.Selection.ISelectableItem item, bool clearExistingSelection)
        {
            this.VerifyPivots();
            bool retVal = InternalSelectRange(item, clearExistingSelection, true);

            if (_snaking && null != _pivotCell)
            {
                Cell cell = item as Cell;
                ViewBase currentView = this.CurrentViewInternal;
                if (null != cell && null != currentView && _pivotCell.IsOnSameTier(cell, currentView.LogicalOrientation))
                    _snaking = false;
            }

            return retVal;
        }

        /// <summary>
        /// Pivot items are used for range selections. Sets the pivot item.
        /// </summary>
        /// <param name="item">The item to be set to the pivot item.</param>
        /// <param name="isRangeSelect">State determining if a range selection is to be performed during this operation.</param>
        void ISelectionHost.SetPivotItem(Infragistics.Windows.Selection.ISelectableItem item, bool isRangeSelect)
        {
            ISelectableItem pivotItem = ((ISelectionHost)this).GetPivotItem(item);

            _selectionPoint = null;

            if (isRangeSelect)
            {
                if (pivotItem != null)
                    return;
            }

            if (item is Cell)
            {
                this.SetPivotMember<Cell>(ref _pivotCell, item as Cell);
                this.SetPivotMember<Record>(ref _pivotRecord, null);
            }
            else
            {
                if (item is Record)
                {
                    this.SetPivotMember<Record>(ref _pivotRecord, item as Record);
                    this.SetPivotMember<Cell>(ref _pivotCell, null);
                }
                else
                {
                    if (item is Field)
                    {
                        this.SetPivotMember<Field>(ref _pivotField, item as Field);
                    }
                }
            }
        }

        /// <summary>
        /// Snapshots the area specified by the method by adding the selectable items within that area to the SelectionSnapshot collection.
        /// </summary>
        /// <param name="item">An ISelectableItem instance that is used to locate the item within the presentation hierarchy whose selected content is to be snapshot.</param>
        /// <remarks>
        /// <p class="body">The <see cref="ISelectionHost.SnapshotSelection"/> method is called by the <b>SelectionManager</b> to enable the control host attached to the <b>SelectionManager</b> to block a section of the presentation hierarchy from receiving changes in the selection state.
        /// </p>
        /// <p class="body">
        /// In the DataPresenterBase implemenation the currently selected items of the same type as the specified item are added to the SelectionSnapshot collection.
        /// </p>
        /// </remarks>
        void ISelectionHost.SnapshotSelection(ISelectableItem item)
        {
            if (item is Record)
            {
                if (this.SelectedItems.Records.Count > 0)
                    this.SelectionSnapshot.Records.InternalAddRange(this.SelectedItems.Records);

                return;
            }

            if (item is Cell)
            {
                if (this.SelectedItems.Cells.Count > 0)
                    this.SelectionSnapshot.Cells.InternalAddRange(this.SelectedItems.Cells);

                return;
            }

            if (item is Field)
            {
                if (this.SelectedItems.Fields.Count > 0)
                    this.SelectionSnapshot.Fields.InternalAddRange(this.SelectedItems.Fields);

                return;
            }
        }

        /// <summary>
        /// Translates one selectable item into another depending on specific host implemenation.
        /// </summary>
        /// <param name="item">The item to be translated.</param>
        /// <returns>The translated item.</returns>
        ISelectableItem ISelectionHost.TranslateItem(Infragistics.Windows.Selection.ISelectableItem item)
        {
            Cell cell = item as Cell;
            if (null != cell 
                && cell.Record.GetCellClickActionResolved(cell.Field) == Infragistics.Windows.DataPresenter.CellClickAction.SelectRecord)
            {
                return cell.Record;
            }

            return item;
        }


        #endregion // ISelectionHost members

        #region ICommandHost members

        /// <summary>
        /// Determines the state of the host.
        /// </summary>
        /// <param name="statesToQueryLong">The states to query as an enum value.</param>
        /// <returns>The requested host states.</returns>
        long ICommandHost.GetCurrentState(long statesToQueryLong)
        {
			States statesMask = 0;
			States statesToQuery= (States)statesToQueryLong;

            SelectedItemHolder selectedItems = this.SelectedItems;

            if (selectedItems.HasSelection)
            {
                statesMask |= States.ItemsSelected;

                if (0 != (States.DataRecordsSelected & statesToQuery)
                    && selectedItems.HasRecords
                    && selectedItems.Records[0] is DataRecord)
                    statesMask |= States.DataRecordsSelected; 

                if (0 != (States.CellsSelected & statesToQuery)
                    && selectedItems.HasCells)
                    statesMask |= States.CellsSelected;
            }

            if (0 != (States.Records & statesToQuery) 
                && this.RecordManager.ViewableRecords.Count > 0
                )
            {
                statesMask |= States.Records;
            }

            IViewPanel currentPanel = this.CurrentPanel as IViewPanel;

            Record record = this.ActiveRecord;
            if (null != record)
            {
                statesMask |= States.Record;

                DataRecord dr = record as DataRecord;


                if ((States.RecordExpandable & statesToQuery) != 0 && record.ExpansionIndicatorVisibility == Visibility.Visible)
                    statesMask |= States.RecordExpandable;

                if ((States.RecordHasPendingChanges & statesToQuery) != 0 && dr != null && dr.IsDataChanged)
                    statesMask |= States.RecordHasPendingChanges;

                if ((States.RecordExpanded & statesToQuery) != 0 && record.IsExpanded)
                    statesMask |= States.RecordExpanded;

                if ((States.GroupByRecord & statesToQuery) != 0 && record is GroupByRecord)
                    statesMask |= States.GroupByRecord;

                if ((States.ExpandableFieldRecord & statesToQuery) != 0 && record is ExpandableFieldRecord)
                    statesMask |= States.ExpandableFieldRecord;

				if ( record is FilterRecord )
                {
                    statesMask |= States.FilterRecord;

                    if ((States.FilterRecordHasActiveFilters & statesToQuery) != 0)
                    {
						if ( ((FilterRecord)record).HasActiveFilters )
							statesMask |= States.FilterRecordHasActiveFilters;
					}
				}

                if (currentPanel != null)
                {
                    if ((States.RecordFirstDisplayed & statesToQuery) != 0 && record == currentPanel.GetFirstDisplayedRecord(typeof(Record)))
                        statesMask |= States.RecordFirstDisplayed;

                    if ((States.RecordLastDisplayed & statesToQuery) != 0 && record == currentPanel.GetLastDisplayedRecord(typeof(Record)))
                        statesMask |= States.RecordLastDisplayed;

                    if ((States.RecordFirstOverall & statesToQuery) != 0 && record == currentPanel.GetFirstOverallRecord(typeof(Record)))
                        statesMask |= States.RecordFirstOverall;

                    if ((States.RecordLastOverall & statesToQuery) != 0 && record == currentPanel.GetLastOverallRecord(typeof(Record)))
                        statesMask |= States.RecordLastOverall;
                }

                Cell cell = this.ActiveCell;
                if (cell != null)
                {
                    statesMask |= States.Cell;

                    if (((States.EditorAcceptsArrowKeys | States.IsInEditMode) & statesToQuery) != 0
                        && this.EditHelper.CellValuePresenter != null )
                    {
                        if ((States.IsInEditMode & statesToQuery) != 0)
                        {
                            statesMask |= States.IsInEditMode;
                        }

                        if ((States.EditorAcceptsArrowKeys & statesToQuery) != 0)
                        {
                            if ( this.EditHelper.CellValuePresenter.AcceptsArrowKeysInEditMode )
                                statesMask |= States.EditorAcceptsArrowKeys;
                        }
                    }

                    if ( null != currentPanel )
                    {
                        if ((States.CellFirstDisplayed & statesToQuery) != 0)
                        {
                            DataRecord firstDisplayed = currentPanel.GetFirstDisplayedRecord(typeof(DataRecord)) as DataRecord;

                            if (firstDisplayed != null && firstDisplayed.IsFirstDisplayedCell(cell))
                                statesMask |= States.CellFirstDisplayed;
                        }

                        if ((States.CellLastDisplayed & statesToQuery) != 0)
                        {
                            DataRecord lastDisplayed = currentPanel.GetLastDisplayedRecord(typeof(DataRecord)) as DataRecord;

                            if (lastDisplayed != null && lastDisplayed.IsLastDisplayedCell(cell))
                                statesMask |= States.CellLastDisplayed;
                        }
                    }

                    if ((States.CellFirstOverall & statesToQuery) != 0)
                    {
                        DataRecord firstOverall = this.FirstOverallDataRecord;

                        if (firstOverall != null && firstOverall.IsFirstDisplayedCell(cell))
                            statesMask |= States.CellFirstOverall;
                    }

                    if ((States.CellLastOverall & statesToQuery) != 0)
                    {
                        DataRecord lastOverall = this.LastOverallDataRecord;

                        if (lastOverall != null && lastOverall.IsLastDisplayedCell(cell))
                            statesMask |= States.CellLastOverall;
                    }

                    if (null != dr)
                    {
                        if ((States.CellFirstInRecord & statesToQuery) != 0)
                        {
                            if (dr.IsFirstDisplayedCell(cell))
                                statesMask |= States.CellFirstInRecord;
                        }

                        if ((States.CellLastInRecord & statesToQuery) != 0)
                        {
                            if (dr.IsLastDisplayedCell(cell))
                                statesMask |= States.CellLastInRecord;
                        }
                    }

					FilterCell filterCell = cell as FilterCell;
					if ( null != filterCell )
					{
						statesMask |= States.FilterCell;

						if ( ( States.FilterCellHasActiveFilters & statesToQuery ) != 0 )
						{
							if ( filterCell.HasActiveFilters )
								statesMask |= States.FilterCellHasActiveFilters;
						}
					}
				}
            }

            if ( currentPanel != null )
            {
                ViewBase viewBase = this.CurrentViewInternal;
                if (viewBase is GridView || viewBase is CardView)
                    statesMask |= States.CanFlipOrientation;

                if (currentPanel.LayoutStyle == PanelLayoutStyle.GridViewHorizontal)
                {
                    statesMask |= States.NavigationLayoutStyleGridViewHorizontal;
                }
                else if (currentPanel.LayoutStyle == PanelLayoutStyle.GridViewVertical)
                {
                    statesMask |= States.NavigationLayoutStyleGridViewVertical;
                }
                else if ( viewBase is CardView )
                {
                    CardViewSettings cardViewSettings = ((CardView)this.CurrentViewInternal).ViewSettings;

                    if (cardViewSettings.Orientation == Orientation.Vertical)
                        statesMask |= States.NavigationLayoutStyleCardViewHorizontal;
                    else
                        statesMask |= States.NavigationLayoutStyleCardViewVertical;
                }
            }

            if ((States.IsExporting  & statesToQuery) != 0 && this.IsExporting)
                statesMask |= States.IsExporting;

            if ((States.IsExportingInitializing & statesToQuery) != 0 )
            {
                if (this.IsExporting == false && this._cachedExportStatus != RecordExportStatus.Exporting)
                    statesMask |= States.IsExportingInitializing;
            }
			
			return (long)statesMask & statesToQueryLong;
        }

        /// <summary>
        /// Determines if this instance can execute the specified commandInfo.
        /// </summary>
        /// <param name="commandInfo">The commandInfo to execute.</param>
        /// <returns>True if this command can be executed, otherwise false.</returns>
        bool ICommandHost.CanExecute(ExecuteCommandInfo commandInfo)
        {
            RoutedCommand command = commandInfo.RoutedCommand;

            if (command != null)
            {
                FixedFieldLocation? fixedFieldLocation = null;

                if (command == DataPresenterCommands.FixFieldNear)
                    fixedFieldLocation = FixedFieldLocation.FixedToNearEdge;
                else if (command == DataPresenterCommands.FixFieldFar)
                    fixedFieldLocation = FixedFieldLocation.FixedToFarEdge;
                else if (command == DataPresenterCommands.UnfixField)
                    fixedFieldLocation = FixedFieldLocation.Scrollable;
                else if (command == DataPresenterCommands.Undo)
                    return this.CanExecuteUndoCommand(commandInfo);
                else if (command == DataPresenterCommands.Redo)
                    return this.CanExecuteUndoCommand(commandInfo);
                else if (command == DataPresenterCommands.Cut)
                    return this.ClipboardOperationInfo.CanPerformOperation(ClipboardOperation.Cut);
                else if (command == DataPresenterCommands.Copy)
                    return this.ClipboardOperationInfo.CanPerformOperation(ClipboardOperation.Copy);
                else if (command == DataPresenterCommands.Paste)
                    return this.ClipboardOperationInfo.CanPerformOperation(ClipboardOperation.Paste);
                else if (command == DataPresenterCommands.ClearCellContents)
                    return this.ClipboardOperationInfo.CanPerformOperation(ClipboardOperation.ClearContents);
                else if (command == DataPresenterCommands.ToggleRecordIsExpanded)
                    return DataPresenterBase.CanToggleIsExpanded(commandInfo);
                else if (command == DataPresenterCommands.AutoSizeField)
                    return this.CanAutoSizeField(commandInfo);
                else if (command == DataPresenterCommands.ToggleCardCollapsedState)
                    return DataPresenterBase.CanToggleCardCollapsedState(commandInfo);
                else if (command == DataPresenterCommands.ToggleEmptyCardCellsCollapsedState)
                    return DataPresenterBase.CanToggleEmptyCardCellsCollapsedState(commandInfo);
                else if (command == DataPresenterCommands.FlipOrientation)
                {
                    return this.CurrentViewInternal is GridView || this.CurrentViewInternal is CardView;
                }
                else if (DataPresenterCommands.ShowCrossFieldRecordFilters == command)
                {
                    return true;
                }
                else if (DataPresenterCommands.ClearCrossFieldRecordFilters == command)
                {
                    FieldLayout fl;
                    RecordManager rm;
					GetRecordManagerFromCommandParameter( command, commandInfo.Parameter, out fl, out rm );

					if ( null != fl && null != rm )
					{
						CrossFieldRecordFilterGroup cfrf = rm.GetCrossFieldRecordFilters( fl );
						return null != cfrf;
					}

					return false;
                }

                if (fixedFieldLocation != null)
                {
                    FieldItem fi = commandInfo.Parameter as FieldItem;

                    if (null == fi)
                        return false;

					return fi.IsFixedLocationAllowed(fixedFieldLocation.Value);
                }
            }

            return command != null && command.OwnerType == typeof(DataPresenterCommands);
        }

        /// <summary>
        /// Invokes the specified commandInfo.
        /// </summary>
        /// <returns>A boolean indicating whether the command was executed.</returns>
        bool ICommandHost.Execute(ExecuteCommandInfo commandInfo)
        {
            return null != commandInfo.RoutedCommand
                && this.ExecuteCommandImpl(commandInfo, true);
        }


        #endregion // ICommandHost members

    #endregion ISelectionHost and ICommandHost Methods

    #region IDeferredScrollHost Members

      #region ScrollPanel

        /// <summary>
        /// Returns the IDeferredScrollPanel panel currently being used to display records as attached to the host.
        /// </summary>
        Infragistics.Windows.Scrolling.IDeferredScrollPanel IDeferredScrollHost.ScrollPanel
        {
            get
            {
                return this.CurrentPanel as IDeferredScrollPanel;
            }
        }

      #endregion // ScrollPanel

    #endregion // IDeferredScrollHost Members

    #region IViewPanelInfo Members

      #region OverallScrollCount

        int IViewPanelInfo.OverallScrollCount
        {
            get
            {
                if (this._cachedOverallScrollCountDirty)
                {
                    // The RecordManager will be null if we have been disconnected.
                    this._cachedOverallScrollCount = null != this.ViewableRecords ? this.ViewableRecords.ScrollCount : 0;

                    this._cachedOverallScrollCountDirty = false;
                }

                return this._cachedOverallScrollCount;
            }
        }

        #endregion //OverallScrollCount

        #region OverallScrollPosition

        int IViewPanelInfo.OverallScrollPosition
        {
            get
            {
                return Math.Max(0, Math.Min(_overallScrollPosition, ((IViewPanelInfo)this).OverallScrollCount - 1));
            }
            set
            {
                if (value != this._overallScrollPosition)
                {
                    // The interval of the IsScrolling timer depends on the size of the scroll
                    // and is capped at 350 milliseconds.
                    int delta = Math.Abs(value - this._overallScrollPosition);

                    int delay = Math.Max(Math.Min(350, delta * MAX_PENDING_ASSUMED_FILTERED_OUT_RCSDS), MAX_PENDING_ASSUMED_FILTERED_OUT_RCSDS);
                    if (null == this._isScrollingTimer)
                    {
                        this._isScrollingTimer = new DispatcherTimer(DispatcherPriority.Render, this.Dispatcher);
                        this._isScrollingTimer.Tick += new EventHandler(this.OnIsScrollingTimerTick);
                        this.SetValue( IsScrollingPropertyKey, (bool?)true);
                    }
                    else
                    {
                        if (this._isScrollingTimer.IsEnabled)
                        {
                            this._isScrollingTimer.Stop();
                        }
                        else
                        {
                            // the timer isn't running so turn IsScrolling back on
                            //
                            this.SetValue( IsScrollingPropertyKey, (bool?)true);
                        }
                    }

                    this._isScrollingTimer.Interval = TimeSpan.FromMilliseconds(delay);
                    this._isScrollingTimer.Start();

                    this._overallScrollPosition = Math.Max(0, Math.Min(value, ((IViewPanelInfo)this).OverallScrollCount - 1));

                    this.ScrollTipPosition = this._overallScrollPosition;

                    // syncronize with card view panel data area
                    if (this.CurrentPanel is CardViewPanel)
                    {
                        ((CardViewPanel)this.CurrentPanel).SetScrollPosition(_overallScrollPosition);
                    }

                    this.BumpRecordsInViewVersion();
                }
            }
        }

        bool IViewPanelInfo.IsOkToScroll()
        {
            Cell activeCell = this.ActiveCell;

            if (activeCell != null && activeCell.IsInEditMode
                && _endEditOnScrollSuspendCount == 0
                )
            {
                Record record = activeCell.Record;

                if (record != null)
                {
                    // Allow scrolling of a fixed record
                    // if the record doesn't have a parent record
                    if (!record.IsFixed || record.ParentRecord != null)
                    {
                        activeCell.EndEditMode(true, false);

                        // If the edit mode couldn't end, e.g. for a dirty data record with invalid data, then
                        // we should cancel the scroll, since otherwise we risk scrolling the record out of view,
                        // which could be fairly disconcerting to a user.
                        if (activeCell.IsInEditMode)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        #endregion // OverallScrollPosition

      #region GetOverallScrollPositionForRecord

        int IViewPanelInfo.GetOverallScrollPositionForRecord(Record record)
        {
            if (null == record)
                throw new ArgumentNullException("record");

            if (record.DataPresenter != this)
                throw new ArgumentException(DataPresenterBase.GetString("LE_ArgumentException_13"), "record");

            return record.OverallScrollPosition;
        }
      #endregion // GetOverallScrollPositionForRecord

      #region GetRecordAtOverallScrollPosition
    
        Record IViewPanelInfo.GetRecordAtOverallScrollPosition(int scrollPosition)
        {
            if ( scrollPosition < 0 )
                return null;

            int maxScrollCount = ((IViewPanelInfo)this).OverallScrollCount;
            if ( scrollPosition >= maxScrollCount )
                return null;

            return this.ViewableRecords.GetRecordAtScrollPosition(scrollPosition);
        }

      #endregion //GetRecordAtOverallScrollPosition

      #region OnRecordsInViewChanged

        void IViewPanelInfo.OnRecordsInViewChanged()
        {
            this.BumpRecordsInViewVersion();

            if (this.IsSynchronousControl)
            {
                this.NotifyAutoSizeInViewRecordsChanged();
                this.ProcessPostedRecordsInViewChanged(null);
            }
            else
            {
                // Only post when there isn't already a pending operation so that
                // postings don't get backed up while scrolling.
                //
                if ( null == this._postRecordsInViewChangedOperation )
                {
                    this.NotifyAutoSizeInViewRecordsChanged();

					// When the cells are preloaded, we don't need to update the ScrollVersion, because no new cells need to be 
					// created and this will cause less refreshes in views.
					object scrollVersion = this.CellContainerGenerationMode != CellContainerGenerationMode.PreLoad
						? this.GetValue(DataPresenterBase.ScrollVersionProperty)
						: null;

                    this._postRecordsInViewChangedOperation = this.Dispatcher.BeginInvoke( DispatcherPriority.Render,
                        new DispatcherOperationCallback( this.ProcessPostedRecordsInViewChanged ), scrollVersion );
                }
            }
        }

        private void NotifyAutoSizeInViewRecordsChanged()
        {
            if (this.FieldLayoutAutoSizeRecordsInViewCount > 0)
            {
                for (int i = 0, count = this._fieldLayouts.Count; i < count; i++)
                {
                    FieldLayout fl = this._fieldLayouts[i];

                    if (fl.IsInitialRecordLoaded)
                        fl.AutoSizeInfo.OnRecordsInViewChanged();
                }
            }
        }

        #endregion // OnRecordsInViewChanged

    #endregion // IViewPanelInfo Members

    #region IEmbeddedVisualPaginator Members

        IEmbeddedVisualPaginator IEmbeddedVisualPaginatorFactory.Create()
        {
            return new DataPresenterReportControl( this );
        }

    #endregion // IEmbeddedVisualPaginator Members

    #region IWeakEventListener Members

        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            return this.OnReceiveWeakEvent(managerType, sender, e);
        }

    #endregion //IWeakEventListener Members

    #region ISupportScrollHelper

        #region HorizontalMax

        double Infragistics.Controls.ISupportScrollHelper.HorizontalMax
        {
            get
            {
                IScrollInfo scrollInfo = this.CurrentPanel as IScrollInfo;
                if (scrollInfo != null && scrollInfo.CanHorizontallyScroll)
                {
                    return Math.Max(scrollInfo.ExtentWidth - scrollInfo.ViewportWidth, 0.0);
                }


                return 0.0;
            }
        }

        #endregion // HorizontalMax

        #region HorizontalScrollType

        Infragistics.Controls.ScrollType Infragistics.Controls.ISupportScrollHelper.HorizontalScrollType
        {
            get
            {
                ViewBase currentView = this.CurrentViewInternal;
                if (currentView.HasLogicalOrientation)
                {
                    return (currentView.LogicalOrientation == Orientation.Vertical)
                        ? Infragistics.Controls.ScrollType.Area
                        : Infragistics.Controls.ScrollType.Continuous;
                }

                return Infragistics.Controls.ScrollType.Continuous;
            }
        }

        #endregion // HorizontalScrollType

        #region HorizontalValue

        double Infragistics.Controls.ISupportScrollHelper.HorizontalValue
        {
            get
            {
                IScrollInfo scrollInfo = this.CurrentPanel as IScrollInfo;
                if (scrollInfo != null)
                    return DataPresenterBase.GetScrollValueHelper(scrollInfo.HorizontalOffset, ref _cachedHorizValue);

                return 0.0;
            }

            set
            {
                // Save the value last returned so we can compare it against it for scroll detection
                _cachedHorizValue = value;

                IScrollInfo scrollInfo = this.CurrentPanel as IScrollInfo;
                if (scrollInfo != null)
                    scrollInfo.SetHorizontalOffset(value);
            }
        }

        #endregion // HorizontalValue

        #region VerticalMax

        double Infragistics.Controls.ISupportScrollHelper.VerticalMax
        {
            get
            {
                IScrollInfo scrollInfo = this.CurrentPanel as IScrollInfo;
                if (scrollInfo != null && scrollInfo.CanVerticallyScroll)
				{
					return Math.Max(scrollInfo.ExtentHeight - scrollInfo.ViewportHeight, 0.0);
				}


				return 0.0;
            }
        }

        #endregion // VerticalMax

        #region VerticalScrollType

        Infragistics.Controls.ScrollType Infragistics.Controls.ISupportScrollHelper.VerticalScrollType
        {
            get
            {
                ViewBase currentView = this.CurrentViewInternal;
                if (currentView.HasLogicalOrientation)
                {
                    return (currentView.LogicalOrientation == Orientation.Vertical)
                        ? Infragistics.Controls.ScrollType.Continuous
                        : Infragistics.Controls.ScrollType.Area;
                }

                return Infragistics.Controls.ScrollType.Continuous;
            }
        }

        #endregion // VerticalScrollType

        #region VerticalValue

        double Infragistics.Controls.ISupportScrollHelper.VerticalValue
        {
            get
            {
                Panel panel = this.CurrentPanel;
                if (panel is IScrollInfo)
                    return GetScrollValueHelper(((IScrollInfo)panel).VerticalOffset, ref _cachedVertValue);

                return 0.0;
            }

            set
            {
				// Save the value last returned so we can compare it against it for scroll detection
				_cachedVertValue = value;

                IScrollInfo scrollInfo = this.CurrentPanel as IScrollInfo;

                if (null != scrollInfo)
                    scrollInfo.SetVerticalOffset(value);
            }
        }

        #endregion // VerticalValue

        #region GetFirstItemHeight

        double Infragistics.Controls.ISupportScrollHelper.GetFirstItemHeight()
        {
			return this.GetFirstItemExtentHelper(false);
        }

        #endregion // GetFirstItemHeight

        #region GetFirstItemWidth

        double Infragistics.Controls.ISupportScrollHelper.GetFirstItemWidth()
        {
			return this.GetFirstItemExtentHelper(true);
        }

		#endregion // GetFirstItemWidth

		#region GetScrollModeFromPoint

		Infragistics.Controls.TouchScrollMode Infragistics.Controls.ISupportScrollHelper.GetScrollModeFromPoint( Point point, UIElement elementDirectlyOver )
		{
			if ( null == elementDirectlyOver || !this.CurrentViewInternal.IsPanningModeSupported )
				return Infragistics.Controls.TouchScrollMode.NoScroll;

			ViewBase view = this.CurrentViewInternal;

			Field field = null;
			Record record = null;

            DataItemPresenter presenter = Utilities.GetAncestorFromType(elementDirectlyOver, typeof(DataItemPresenter), true, this) as DataItemPresenter;

            if (presenter != null)
            {
                CellValuePresenter cvp = presenter as CellValuePresenter;

                if (cvp != null)
                {
					if ( cvp.IsInEditMode )
						return Infragistics.Controls.TouchScrollMode.NoScroll;

					record = cvp.Record;
					field = cvp.Field;
                }
                else
                {
                    LabelPresenter lp = presenter as LabelPresenter;

                    if (lp != null && !lp.IsInGroupByArea)
                    {
						field = lp.Field;
						RecordPresenter recordPresenter = Utilities.GetAncestorFromType( lp, typeof( RecordPresenter ), true, this ) as RecordPresenter;
						if ( null != recordPresenter )
							record = recordPresenter.Record;
                    }
                }
            }
            else
            {
				RecordPresenter recordPresenter = Utilities.GetAncestorFromType( elementDirectlyOver, typeof( RecordPresenter ), true, this ) as RecordPresenter;
				if ( null != recordPresenter )
					record = recordPresenter.Record;
            }

			bool hasRecordAndFieldPanning = 
				null != record && ( record.NestingDepth > 0 || !record.IsFixed );
			bool hasFieldPanning =
				(null == field && null != record)
				 || ( null != field && !field.IsFixed );

			if ( !hasRecordAndFieldPanning && !hasFieldPanning )
				return Infragistics.Controls.TouchScrollMode.NoScroll;

			bool isVert;

			if ( view.HasLogicalOrientation )
				isVert = Orientation.Vertical == view.LogicalOrientation;
			else
			{
				isVert = ((Infragistics.Controls.ISupportScrollHelper)this).VerticalMax > 0;
				hasFieldPanning = false;
			}

			// Fixed fields area, fixed fields' cells, scrolling header and
			// record header are are scrolling of the records either horz or vert.
			//
			if ( hasRecordAndFieldPanning )
			{
				// The fixed fields' cells are scrolling in opposite orientation then
				// fields but the record area can be scrolled independent.
				//
				if ( hasFieldPanning )
					return Infragistics.Controls.TouchScrollMode.Both;
				else
					return isVert ? Infragistics.Controls.TouchScrollMode.Vertical : Infragistics.Controls.TouchScrollMode.Horizontal;
			}
			else
			{
				if ( !hasFieldPanning )
                    return Infragistics.Controls.TouchScrollMode.NoScroll;

                return isVert ? Infragistics.Controls.TouchScrollMode.Horizontal : Infragistics.Controls.TouchScrollMode.Vertical;
			}
		}

		#endregion // GetScrollModeFromPoint

		#region InvalidateScrollLayout

		void Infragistics.Controls.ISupportScrollHelper.InvalidateScrollLayout()
		{
		}

		#endregion // InvalidateScrollLayout

		#region OnPanComplete

		void Infragistics.Controls.ISupportScrollHelper.OnPanComplete()
		{
			// reset the cached vertical and horizontal scroll values
			// when we are no longer panning.
			_cachedHorizValue = null;
			_cachedVertValue= null;
		}

		#endregion // OnPanComplete

		#region OnStateChanged

		void Infragistics.Controls.ISupportScrollHelper.OnStateChanged( Infragistics.Controls.TouchState newState, Infragistics.Controls.TouchState oldState )
		{
		}

		#endregion // OnStateChanged

    #endregion // ISupportScrollHelper

    #region IPendingAsynDataRequest

		void Infragistics.Windows.DataSources.IAsyncPagingDataSourceConsumer.OnDataSourceStatusChanged(Infragistics.Windows.DataSources.AsyncPagingDataSourceStatus newStatus)
		{
			if (newStatus == Infragistics.Windows.DataSources.AsyncPagingDataSourceStatus.Success
				&& this._deferredDataSourceInternalChangeInfo != null)
				this.OnPropertyChanged(this._deferredDataSourceInternalChangeInfo.PropertyChangedEventArgs);
		}

		List<Tuple<string, Type>> Infragistics.Windows.DataSources.IAsyncPagingDataSourceConsumer.GetRequestedFieldNamesAndTypes()
		{
			FieldLayout fieldLayout = this.DefaultFieldLayout;

			if (null == fieldLayout)
				return null;

			// If not all fields are required by the data presenter then return null.
			//
			if (fieldLayout.AutoGenerateFieldsResolved)
				return null;

			List<Tuple<string, Type>> fieldNamesAndTypes = new List<Tuple<string, Type>>(fieldLayout.Fields.Count);
			foreach (Field field in fieldLayout.Fields)
			{
				if (field.BindingType != BindingType.Unbound)
					fieldNamesAndTypes.Add(new Tuple<string, Type>(field.Name, field.DataType));
			}

			return fieldNamesAndTypes;
		}

		int Infragistics.Windows.DataSources.IAsyncPagingDataSourceConsumer.GetFirstVisibleIndex()
		{
			return ((IViewPanelInfo)this).OverallScrollPosition;
		}

	#endregion // IPendingAsynDataRequest

	#region IComplexFocusableControl

		bool IComplexFocusableControl.CanTabInternally(bool previous)
		{
			return this.ExecuteCommand(previous
				? DataPresenterCommands.CellPreviousByTab
				: DataPresenterCommands.CellNextByTab);
		}

	#endregion // IComplexFocusableControl
	}
}
