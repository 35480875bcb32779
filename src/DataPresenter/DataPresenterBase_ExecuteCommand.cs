/*
 * Runs one routed command against the data presenter and reports whether it was handled. The
 * method first checks that the command's minimum state is present. It can then raise a cancelable
 * executing event, read Shift, Ctrl and Tab from the keyboard, and pick one branch of an if/else
 * chain keyed on the command's identity; FlipOrientation and ClearCrossFieldRecordFilters are
 * tested as separate ifs ahead of that chain. The branches cover editing, committing and
 * discarding changes, record and cell navigation and paging, filtering, fixing fields and records,
 * undo/redo, clipboard and card toggles. A nesting counter brackets the dispatch, and a few
 * branches call an ExecuteCommandImpl overload with events turned off.
 */
namespace Infragistics.Windows.DataPresenter
{
    [System.Windows.TemplatePart(Name = "PART_ContentSiteGrid", Type = typeof(global::System.Windows.Controls.Grid))]
    [System.Windows.StyleTypedProperty(Property = "GroupByAreaFieldLabelStyle", StyleTargetType = typeof(GroupByAreaFieldLabel))]
    public abstract partial class DataPresenterBase : Infragistics.Windows.Controls.IGControlBase, 
        Infragistics.Windows.Resizing.IResizeHost, 
        Infragistics.Windows.Selection.ISelectionHost,
        Infragistics.Windows.Commands.ICommandHost, 
        Infragistics.Windows.Scrolling.IDeferredScrollHost, 
        IViewPanelInfo, 
        Infragistics.Windows.Resizing.IAutoResizeHost, 
        System.Windows.IWeakEventListener,
        Infragistics.Controls.ISupportScrollHelper,
        Infragistics.Windows.Reporting.IEmbeddedVisualPaginatorFactory, 
        Infragistics.Windows.DataSources.IAsyncPagingDataSourceConsumer,
        Infragistics.IComplexFocusableControl
    {
        #region ExecuteCommandImpl Method

        /// <summary>
        /// Returns true when the command did something. When raiseEvents is false, neither the
        /// ExecutingCommand nor the ExecutedCommand event is raised. The nested paging and tab
        /// re-execution calls below rely on this by passing false.
        /// </summary>
        private bool ExecuteCommandImpl(Infragistics.Windows.Commands.ExecuteCommandInfo commandInfo, bool raiseEvents)
        {
            System.Windows.Input.RoutedCommand command = commandInfo.RoutedCommand;
            object commandParameter = commandInfo.Parameter;

			// The command is read from commandInfo, yet the exception still names it "command".
			// The null check runs before any event or state query.
			if (command == null)
				throw new System.ArgumentNullException("command");

			// Commands whose minimum state is not present return false at once. No executing event
			// is raised and the counter is not touched.
			if (false == Infragistics.Windows.Commands.Commands<DataPresenterBase>.IsMinimumStatePresentForCommand(this, command))
				return false;

            if (raiseEvents)
            {
                Infragistics.Windows.Controls.Events.ExecutingCommandEventArgs executingArgs = new Infragistics.Windows.Controls.Events.ExecutingCommandEventArgs(command, commandParameter);

                // RaiseExecutingCommand returns false when a handler cancelled. In that case the
                // method returns before any modifier keys are read or the counter is changed.
                bool proceed = this.RaiseExecutingCommand(executingArgs);

                // if the command was canceled then stop processing it
                if (!proceed)
				{
					// When the executing command event is canceled, the command counts as handled
					// unless key routing should continue.
					// 
					return !executingArgs.ContinueKeyRouting;
				}
            }

			// Becomes null when CurrentPanel does not implement IViewPanel. The record-step,
			// record-page, cell-step and cell-page branches test it before use.
			IViewPanel panel = CurrentPanel as IViewPanel;
			// The modifier state is sampled once here. Later branches may lower extendSelection or
			// toggleSelection locally, for example for RecordPrevious, Shift+Tab, or a record
			// fallback during cell paging.
			bool extendSelection = (System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Shift) != 0;
			bool toggleSelection = (System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) != 0;
			// Keyboard.Modifiers doesnt contain the tab when shift+tab is pressed
			//
			bool isTabKeyDown = System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.Tab);

			// Counts commands in progress, including nested ones. It is raised before any branch
			// runs and lowered just before the executed event.
			_commandsBeingExecuted++;

            // Stays false for any command no branch recognizes. Such commands therefore return
            // false and raise no executed event.
            bool success = false;

            // process the command...
            if (command == DataPresenterCommands.FlipOrientation)
            {
                // In a card view only the orientation toggles. In a grid view every field layout
                // first flips its field positions, and then the orientation toggles. Because this
                // is a standalone if, control still enters the else-if chain below, which has no
                // branch for FlipOrientation.
                CardView cview = CurrentViewInternal as CardView;

                if (cview != null)
                {
                    cview.ViewSettings.Orientation = cview.ViewSettings.Orientation == System.Windows.Controls.Orientation.Horizontal ? System.Windows.Controls.Orientation.Vertical : System.Windows.Controls.Orientation.Horizontal;
                    success = true;
                }
                else
                {
                    GridView gview = CurrentViewInternal as GridView;

                    if (gview != null)
                    {
                        foreach (FieldLayout fl in this.FieldLayouts)
                            fl.FlipFieldPositions();

                        gview.ViewSettings.Orientation = gview.ViewSettings.Orientation == System.Windows.Controls.Orientation.Horizontal ? System.Windows.Controls.Orientation.Vertical : System.Windows.Controls.Orientation.Horizontal;

                        success = true;
                    }
                }
            }

            if (DataPresenterCommands.ClearCrossFieldRecordFilters == command)
            {
                // get the layout and/or recordmanager from the parameter
                FieldLayout fl;
                RecordManager recordsManager;
                // Resolves the field layout and record manager from the command parameter. Filters
                // are cleared only when both are found, and success is left as it was.
                this.GetRecordManagerFromCommandParameter(command, commandParameter, out fl, out recordsManager);

                if (null != recordsManager && null != fl)
                    recordsManager.SetCrossFieldRecordFilters(fl, null, true);
            }


            if (command == DataPresenterCommands.ClearAllSelected)
            {
                // Success comes directly from ClearAllSelected.
                success = this.ClearAllSelected();
            }
            else if (command == DataPresenterCommands.DeleteSelectedDataRecords)
            {
                success = this.DeleteSelectedRecords(true);
            }
            else if (DataPresenterCommands.CollapseRecord == command || DataPresenterCommands.ExpandRecord == command)
            {
                // Uses the same call for both commands. The first argument is true only for
                // ExpandRecord, so CollapseRecord passes false. Nothing happens without an active
                // record.
                if (null != this.ActiveRecord)
                    success = this.ActiveRecord.ExpandCollapse(DataPresenterCommands.ExpandRecord == command, true, false);
            }
            else if (command == DataPresenterCommands.StartEditMode)
            {
                if (null != this.ActiveCell)
                {
                    // Edit mode can start only through the cell's value presenter. If the active
                    // cell has none, success stays false.
                    CellValuePresenter cvp = this.ActiveCell.AssociatedCellValuePresenter;
                    if (null != cvp)
                        success = cvp.StartEditMode();
                }
            }
            else if (command == DataPresenterCommands.EndEditModeAndAcceptChanges || command == DataPresenterCommands.EndEditModeAndDiscardChanges || command == DataPresenterCommands.EndEditModeAndCommitRecord)
            {
                // AcceptChanges and CommitRecord both end the cell's edit with true.
                // DiscardChanges ends it with false. Every case reports success once an active
                // cell exists.
                Cell activeCell = this.ActiveCell;

                if (null != activeCell)
                {
                    if (command == DataPresenterCommands.EndEditModeAndAcceptChanges || DataPresenterCommands.EndEditModeAndCommitRecord == command)
                    {
                        activeCell.EndEditMode(true);

                        // also commit the changes to the record after accepting the cell changes
                        // 
                        if (DataPresenterCommands.EndEditModeAndCommitRecord == command)
                        {
                            DataRecord record = activeCell.Record;

                            // The record is committed only if it has changes and the cell actually
                            // left edit mode. If EndEditMode(true) leaves the cell editing, the
                            // record is not committed, but success is still true.
                            if (record.IsDataChanged && !activeCell.IsInEditMode)
                                this.CommitChangesToRecord(record);
                        }

                        success = true;
                    }
                    else
                    {
                        activeCell.EndEditMode(false);
                        success = true;
                    }
                }
            }
            else if (DataPresenterCommands.CommitChangesToActiveRecord == command)
            {
                DataRecord record = this.ActiveRecord as DataRecord;

                if (null != record)
                {
                    // Success is judged after the commit by whether changes remain. For example, a
                    // record still marked IsDataChanged after CommitChangesToRecord yields false.
                    this.CommitChangesToRecord(record);
                    // We should only return success if we committed successfully.
                    //
                    success = !record.IsDataChanged;
                }
            }
            else if (DataPresenterCommands.CommitChangesToAllRecords == command)
            {
                // The first argument is false here and true in the discard-all branch below; it is
                // the only difference between the two calls. Success is true even without a record
                // manager.
                if (null != _recordManager)
                    _recordManager.UpdateRecordsWithPendingChanges(false, true);

                success = true;
            }
            else if (DataPresenterCommands.DiscardChangesToActiveRecord == command)
            {
                DataRecord record = this.ActiveRecord as DataRecord;

                if (null != record)
                {
                    // The field holds the record only while CancelUpdate runs and is reset to null
                    // straight after. Other code can therefore tell that this record's changes are
                    // being discarded.
                    _recordWhoseChangesAreBeingDiscarded = record;

                    // CancelUpdate is skipped when there is nothing to discard. The success test
                    // below then sees IsDataChanged already false and reports true.
                    if (record.IsDataChanged)
                        record.CancelUpdate();

                    _recordWhoseChangesAreBeingDiscarded = null;

                    // We should only return success if we cancelled properly.
                    //
                    success = !record.IsDataChanged;
                }
            }
            else if (DataPresenterCommands.DiscardChangesToAllRecords == command)
            {
				// The record manager is in charge of discarding the pending changes.
				//
				if ( null != _recordManager )
					this._recordManager.UpdateRecordsWithPendingChanges( true, true );

				success = true;
            }
            else if ( command == DataPresenterCommands.RecordAbove || command == DataPresenterCommands.RecordBelow
				|| command == DataPresenterCommands.RecordLeft || command == DataPresenterCommands.RecordRight
				|| command == DataPresenterCommands.RecordNext || command == DataPresenterCommands.RecordPrevious )
            {
                if (null != panel)
                {
                    // Above, Below, Left and Right map straight to directions. RecordNext and
                    // RecordPrevious depend on the panel layout. GridViewVertical gives Down and
                    // Up, GridViewHorizontal gives Right and Left, and Custom gives NextDataItem
                    // and PreviousDataItem. For example, RecordNext in a horizontal grid moves
                    // Right.
                    PanelNavigationDirection navDir =
                        DataPresenterCommands.RecordAbove == command
                            ? PanelNavigationDirection.Up
                            : DataPresenterCommands.RecordBelow == command
                                ? PanelNavigationDirection.Down
                                : DataPresenterCommands.RecordLeft == command
                                    ? PanelNavigationDirection.Left
                                    : (DataPresenterCommands.RecordRight == command)
                                     ? PanelNavigationDirection.Right
                                     : ((DataPresenterCommands.RecordNext == command && PanelLayoutStyle.GridViewVertical == panel.LayoutStyle)
                                            ? PanelNavigationDirection.Down :
                                         (DataPresenterCommands.RecordNext == command && PanelLayoutStyle.GridViewHorizontal == panel.LayoutStyle)
                                            ? PanelNavigationDirection.Right :
                                         (DataPresenterCommands.RecordPrevious == command && PanelLayoutStyle.GridViewVertical == panel.LayoutStyle)
                                            ? PanelNavigationDirection.Up :
                                         (DataPresenterCommands.RecordPrevious == command && PanelLayoutStyle.GridViewHorizontal == panel.LayoutStyle)
                                            ? PanelNavigationDirection.Left :
                                         (DataPresenterCommands.RecordNext == command && PanelLayoutStyle.Custom == panel.LayoutStyle)
                                            ? PanelNavigationDirection.NextDataItem :
                                         (DataPresenterCommands.RecordPrevious == command && PanelLayoutStyle.Custom == panel.LayoutStyle)
                                            ? PanelNavigationDirection.PreviousDataItem :
                                         PanelNavigationDirection.PreviousDataItem);
                    // The active record, the modifier flags and the sibling style go to the panel,
                    // which picks the target. When no target comes back, selection and scrolling
                    // are left alone.
                    Record target = panel.GetNavigationTargetRecord( this.ActiveRecord, navDir, this, extendSelection,
                                                                    toggleSelection,
                                                                    PanelSiblingNavigationStyle.AcrossParentsNoWrap,
																	// Pass through the expected record type so that group by
																	// records can be selected with the keyboard.
																	typeof( Record ) );

                    if (null != target)
                    {
                        // Use the selection strategy for the target.
                        //
                        Infragistics.Windows.Selection.SelectionStrategyBase selStrategy = ((Infragistics.Windows.Selection.ISelectionHost)this).GetSelectionStrategyForItem(target);
                        if (null != selStrategy)
                        {
							// RecordPrevious never extends the selection, even with Shift held.
							if (DataPresenterCommands.RecordPrevious == command)
								extendSelection = false;

							// If there is no pivot and we want to extend the selection from the active record,
							// we need to set the pivot record so that the selection is extended properly.
							//
							this.VerifyPivots();

							// When extending with a multi-select strategy and no pivot record
							// after VerifyPivots, the current active data record becomes the
							// pivot. This applies only if that record is not a special record. The
							// cell pivot is cleared, so the range is anchored on records from
							// where navigation began.
							if (extendSelection && null == _pivotRecord && selStrategy.IsMultiSelect)
							{
								DataRecord activeDataRecord = this.ActiveRecord as DataRecord;

								if (null != activeDataRecord && false == activeDataRecord.IsSpecialRecord)
								{
									this.SetPivotMember(ref _pivotRecord, activeDataRecord);
									this.SetPivotMember<Cell>(ref _pivotCell, null);
								}
							}

                            // Success here depends only on a strategy existing, not on the return
                            // value of SelectItemViaKeyboard.
                            selStrategy.SelectItemViaKeyboard(target, extendSelection, toggleSelection, false);
                            success = true;
                        }

                        // The target is brought into view even when no selection strategy was
                        // found.
                        this.BringRecordIntoView(target);

                        // Focus moves to the target only when keyboard focus is already inside the
                        // presenter. This keeps programmatic navigation from pulling focus in.
                        if (target != null && this.IsKeyboardFocusWithin)
                            target.FocusIfActive();
                    }

                    // The four directional commands report success whenever a panel exists, even
                    // with no target. RecordNext and RecordPrevious report false when no target is
                    // found or no strategy exists.
                    if ( DataPresenterCommands.RecordAbove == command || DataPresenterCommands.RecordBelow == command
                        || DataPresenterCommands.RecordLeft == command || DataPresenterCommands.RecordRight == command )
                    {
                        success = true;
                    }
                }
            }
            else if (command == DataPresenterCommands.RecordFirstDisplayed || command == DataPresenterCommands.RecordLastDisplayed
                || command == DataPresenterCommands.RecordFirstOverall || command == DataPresenterCommands.RecordLastOverall)
            {
                // navigate...
                System.Type recordType = extendSelection ? typeof(DataRecord) : typeof(Record);
                // With Shift held, only data records can be targets, so a range extension ends on
                // a data record. Otherwise any Record type qualifies.
                Record rec = DataPresenterCommands.RecordFirstDisplayed == command
                                ? panel.GetFirstDisplayedRecord(recordType)
                                : DataPresenterCommands.RecordLastDisplayed == command
                                    ? panel.GetLastDisplayedRecord(recordType)
                                    : DataPresenterCommands.RecordFirstOverall == command
                                        ? panel.GetFirstOverallRecord(recordType)
                                        : panel.GetLastOverallRecord(recordType);

				// Use the selection strategy for the target.
				//
				Infragistics.Windows.Selection.SelectionStrategyBase selStrategy = ((Infragistics.Windows.Selection.ISelectionHost)this).GetSelectionStrategyForItem(rec);
				// Selection, scrolling and success all depend on a strategy being found for the
				// record.
				if (null != selStrategy)
				{		
					selStrategy.SelectItemViaKeyboard(rec, extendSelection, toggleSelection, false);

					if (command == DataPresenterCommands.RecordFirstOverall || command == DataPresenterCommands.RecordLastOverall)
					{
						// Pending generated-style work is flushed and layout is updated first.
						// This way the overall first or last record has current positions before
						// it is scrolled to.
						if (this._invalidateGeneratedStylesPending)
							this.OnInvalidateGeneratedStyles();

						this.UpdateLayout();

						// Bring the record into view.
						//  
						if (rec.IsFixed)
						{
							// A fixed record is pinned in place, so scrolling to it moves nothing.
							// The nearest scrollable record is used instead. For example, with
							// Count 10, 2 fixed on top and 1 on bottom, RecordFirstOverall uses
							// index 2 and RecordLastOverall uses index 10 - (1 + 1) = 8. The Count
							// test requires at least one scrollable record.
							ViewableRecordCollection viewableRecords = rec.ParentCollection.ViewableRecords;
							if (null != viewableRecords && viewableRecords.Count > viewableRecords.CountOfFixedRecordsOnBottom + viewableRecords.CountOfFixedRecordsOnTop)
							{
								if (command == DataPresenterCommands.RecordFirstOverall)
									rec = viewableRecords[viewableRecords.CountOfFixedRecordsOnTop];
								else
									rec = viewableRecords[viewableRecords.Count - (viewableRecords.CountOfFixedRecordsOnBottom + 1)];
							}
						}

						if ( null != rec )
							panel.EnsureRecordIsVisible( rec );
					}
					
					// Only the overall commands scroll. The displayed variants already target a
					// visible record.
					success = true;
				}

				// Focus follows the same rule as record stepping. It happens even if no selection
				// strategy was found.
				if (rec != null && this.IsKeyboardFocusWithin)
					rec.FocusIfActive();
			}
			else if (DataPresenterCommands.RecordPageAbove == command || DataPresenterCommands.RecordPageBelow == command
				|| DataPresenterCommands.RecordPageLeft == command || DataPresenterCommands.RecordPageRight == command)
			{
                if (null != panel)
                {
					// Only the RecordFirstDisplayed and RecordLastDisplayed bits are queried. They
					// tell whether the active record already sits on the edge the page command
					// moves toward.
					States dpState = (States)((Infragistics.Windows.Commands.ICommandHost)this).GetCurrentState((long)(States.RecordFirstDisplayed | States.RecordLastDisplayed));
					bool movedToEdgeRecord = false;

                    // The first PageDown or PageRight only moves to the last displayed record,
                    // through a nested call with events off; only a later press scrolls. For
                    // example, with the active record mid-screen, one PageDown reaches the bottom
                    // visible record, and the next PageDown scrolls a page.
                    if (DataPresenterCommands.RecordPageBelow == command || DataPresenterCommands.RecordPageRight == command)
                    {
						// Activate the last displayed record first if it isn't already.
						// 
						if ( (dpState & States.RecordLastDisplayed) == 0 )
						{
							success = this.ExecuteCommandImpl( DataPresenterCommands.RecordLastDisplayed, null, false );
							movedToEdgeRecord = true;
						}
                    }
                    else if (DataPresenterCommands.RecordPageAbove == command || DataPresenterCommands.RecordPageLeft == command)
                    {
						// Activate the first displayed record first if it isn't already.
						// 
						if ( (dpState & States.RecordFirstDisplayed) == 0 )
						{
							success = this.ExecuteCommandImpl( DataPresenterCommands.RecordFirstDisplayed, null, false );
							movedToEdgeRecord = true;
						}
                    }

					// This point is reached only when the active record is already on the edge, so
					// the panel scrolls one page in the command's direction.
					if ( !movedToEdgeRecord )
					{
						if (DataPresenterCommands.RecordPageAbove == command)
							panel.Scroll(PanelNavigationScrollType.PageAbove);
						else if (DataPresenterCommands.RecordPageBelow == command)
							panel.Scroll(PanelNavigationScrollType.PageBelow);
						else if (DataPresenterCommands.RecordPageLeft == command)
							panel.Scroll(PanelNavigationScrollType.PageLeft);
						else
							panel.Scroll(PanelNavigationScrollType.PageRight);

						// Forces the panel to remeasure at its new scroll offset.
						this.CurrentPanel.InvalidateMeasure();

						// Do the page scrolling asynchronously when the shift/control keys are not down.
						// 
						if ( ! extendSelection && ! toggleSelection && _isInPageUpDown )
						{
							if ( null == _asyncCommand )
								_asyncCommand = new AsyncPageCommand( this );

							_asyncCommand.Command = command;
						}
						else
						{
							if ( null != _asyncCommand )
							{
								_asyncCommand.Detach( );
								_asyncCommand = null;
							}

							this.CurrentPanel.UpdateLayout( );

							// Select the first or last displayed record depending on the command.
							// 
							this.SelectFirstOrLastDisplayedRecord( command == DataPresenterCommands.RecordPageAbove || command == DataPresenterCommands.RecordPageLeft, extendSelection, toggleSelection );
						}

						// Reports success whenever scrolling was done, whichever selection path
						// was taken.
						success = true;
					}
                }
            }
            else if (command == DataPresenterCommands.CellAbove || command == DataPresenterCommands.CellBelow 
                || command == DataPresenterCommands.CellLeft || command == DataPresenterCommands.CellRight
                || command == DataPresenterCommands.CellNext || command == DataPresenterCommands.CellPrevious ||
                command == DataPresenterCommands.CellNextByTab || command == DataPresenterCommands.CellPreviousByTab )
            {
                // In right-to-left flow, CellLeft and CellRight are swapped so the arrow keys
                // follow what is on screen. The swapped command is also what the rest of this
                // branch and any re-execution see.
                if (this.FlowDirection == System.Windows.FlowDirection.RightToLeft)
                {
                    if (command == DataPresenterCommands.CellRight)
                        command = DataPresenterCommands.CellLeft;
                    else if (command == DataPresenterCommands.CellLeft)
                        command = DataPresenterCommands.CellRight;
                }

                if (null != panel)
                {
                    Cell activeCell = this.ActiveCell;

                    // This is read before the selection changes. The tab edit-mode rule further
                    // down needs to know whether the previously active cell was editing.
                    bool activeCellInEditMode = null != activeCell && activeCell.IsInEditMode;

                    // The Tab variants map to the same NextDataItem and PreviousDataItem
                    // directions as CellNext and CellPrevious.
                    PanelNavigationDirection navDir =
                                            DataPresenterCommands.CellAbove == command
                                             ? PanelNavigationDirection.Up
                                             : DataPresenterCommands.CellBelow == command
                                                ? PanelNavigationDirection.Down
                                                : DataPresenterCommands.CellLeft == command
                                                    ? PanelNavigationDirection.Left
                                                    : DataPresenterCommands.CellRight == command
                                                     ? PanelNavigationDirection.Right
                                                     : (DataPresenterCommands.CellNext == command || DataPresenterCommands.CellNextByTab == command)
                                                        ? PanelNavigationDirection.NextDataItem
                                                        : (DataPresenterCommands.CellPrevious == command || DataPresenterCommands.CellPreviousByTab == command)
                                                            ? PanelNavigationDirection.PreviousDataItem
                                                            : PanelNavigationDirection.NextDataItem;

					// Cell navigation always uses AcrossParentsNoWrap. The Shift+Tab case on the
					// next lines only lowers extendSelection when the Tab key is physically down.
					PanelSiblingNavigationStyle siblingNavStyle = PanelSiblingNavigationStyle.AcrossParentsNoWrap;

					// If the cell was selected with shift+tab, we should not extend the selection.
					if (isTabKeyDown && DataPresenterCommands.CellPreviousByTab == command)
						extendSelection = false;

					Cell target = this.GetNavigationTargetCell(activeCell, navDir, this, extendSelection, toggleSelection,
                                                               siblingNavStyle);

					// Marks that success came from the nested tab re-execution. Otherwise success
					// is decided at the end of this branch as "target found or Tab not held".
					// Arrow keys at an edge report handled, while Tab with nowhere to go reports
					// unhandled.
					bool reexecuted = false;

                    if (null != target)
                    {
                        // Use the selection strategy for the target.
                        //
                        Infragistics.Windows.Selection.SelectionStrategyBase selStrategy = ((Infragistics.Windows.Selection.ISelectionHost)this).GetSelectionStrategyForItem(target);
                        if (null != selStrategy)
                        {
							// Setup the pivot before the selection changes.
							// 
							if ( extendSelection && null == _pivotCell && null != activeCell && selStrategy.IsMultiSelect )
							{
								// When Shift-extending with no cell pivot, the previously active
								// cell becomes the pivot and the record pivot is cleared. This
								// happens before the selection changes, so the range is anchored
								// where it started.
								this.SetPivotMember<Record>( ref _pivotRecord, null );
								this.SetPivotMember<Cell>( ref _pivotCell, activeCell );
							}

                            if (extendSelection && null != _pivotCell)
                            {
                                // _snaking is only ever set to true here and never cleared in this
                                // method. It is set when the pivot and active cell share a tier
                                // and the move runs across the logical orientation. That means
                                // Left/Right when the orientation is Vertical, and Above/Below
                                // otherwise.
                                ViewBase view = this.CurrentViewInternal;
                                if ( null != view )
                                {
                                    System.Windows.Controls.Orientation logicalOrientation = view.LogicalOrientation;
                                    if ( _pivotCell.IsOnSameTier( activeCell, logicalOrientation ) )
                                    {
                                        if ( System.Windows.Controls.Orientation.Vertical == logicalOrientation )
                                        {
                                            if ( command == DataPresenterCommands.CellLeft || command == DataPresenterCommands.CellRight )
                                                _snaking = true;
                                        }
                                        else if ( command == DataPresenterCommands.CellAbove || command == DataPresenterCommands.CellBelow )
                                        {
                                            _snaking = true;
                                        }
                                    }
                                }
                            }

                            // The cell is scrolled into view only when SelectItemViaKeyboard
                            // reports that it selected the target.
                            if ( selStrategy.SelectItemViaKeyboard( target, extendSelection, toggleSelection, false ) )
                                BringCellIntoView(target);

							if ((command == DataPresenterCommands.CellPreviousByTab
								|| command == DataPresenterCommands.CellNextByTab)
								&& target.IsEditingAllowed
								&& target.IsActive)
							{
								// This applies only to Tab moves onto an editable cell that became
								// active. EnterEditModeIfAllowed always starts editing. SelectCell
								// and SelectRecord start editing only if the previous cell was
								// editing, and other click actions never do. The public
								// ExecuteCommand is used, so StartEditMode goes through the normal
								// command path.
								bool startEditMode = false;
								switch (target.Record.GetCellClickActionResolved(target.Field))
								{
									case CellClickAction.EnterEditModeIfAllowed:
										startEditMode = true;
										break;
									// If the previously active cell was in edit mode then
									// start edit mode on the new cell as well
									//
									case CellClickAction.SelectCell:
									case CellClickAction.SelectRecord:
										startEditMode = activeCellInEditMode;
										break;
								}

                                if (startEditMode)
                                    this.ExecuteCommand(DataPresenterCommands.StartEditMode);
							}
                        }
                        else
                        {
                            // Without a strategy the target is still scrolled into view and
                            // focused, but success relies on the final rule.
                            BringCellIntoView(target);
                        }

                        if (this.IsKeyboardFocusWithin)
                            target.FocusIfActive();
                    }
                    else
                    {
                        FieldLayout fl = activeCell.Field.Owner;

                        // This handles Tab with no next cell while on an add-new record located at
                        // the bottom. The record is committed and the same command is run again
                        // with events off, so navigation continues against the committed record.
                        // This happens only when events were requested, which keeps the nested
                        // call from repeating it.
                        if ((isTabKeyDown && DataPresenterCommands.CellNextByTab == command &&
                            activeCell != null && activeCell.Record.IsAddRecord) &&
                            raiseEvents &&
                            fl != null && fl.AddNewRecordLocationResolved == AddNewRecordLocation.OnBottom)
                        {
							this.CommitChangesToRecord(activeCell.Record);

                            success = ExecuteCommandImpl(command, commandParameter, false);
                            reexecuted = true;
                        }
                    }

                    // if the command was handled then we should return true
					if (!reexecuted)
						success = null != target || !isTabKeyDown;
                }
            }
            else if (command == DataPresenterCommands.CellFirstDisplayed || command == DataPresenterCommands.CellLastDisplayed
                || command == DataPresenterCommands.CellFirstOverall || command == DataPresenterCommands.CellLastOverall 
                || command == DataPresenterCommands.CellFirstInRecord || command == DataPresenterCommands.CellLastInRecord)
            {
                // The source record depends on the command. Displayed variants ask the panel for a
                // DataRecord, overall variants use the presenter's first and last data record, and
                // in-record variants use the active record if it is a DataRecord.
                DataRecord dataRec = null;

                // get the records we'll be navigating in...
                //
                if (command == DataPresenterCommands.CellFirstDisplayed)
                    dataRec = panel.GetFirstDisplayedRecord(typeof(DataRecord)) as DataRecord;
                else if (command == DataPresenterCommands.CellLastDisplayed)
                    dataRec = panel.GetLastDisplayedRecord(typeof(DataRecord)) as DataRecord;
                else if (command == DataPresenterCommands.CellFirstOverall)
                    dataRec = this.FirstOverallDataRecord;
                else if (command == DataPresenterCommands.CellLastOverall)
                    dataRec = this.LastOverallDataRecord;
                else if (command == DataPresenterCommands.CellFirstInRecord || command == DataPresenterCommands.CellLastInRecord )
                    dataRec = this.ActiveRecord as DataRecord;

                if (null != dataRec)
                {
                    // get the cells we'll be navigating in...
                    //
                    Cell cell = null;

                    // Every "First" command uses the record's first displayed cell, and every
                    // "Last" command uses its last displayed cell.
                    if ( command == DataPresenterCommands.CellFirstDisplayed 
                        || command == DataPresenterCommands.CellFirstOverall 
                        || command == DataPresenterCommands.CellFirstInRecord)
                        cell = dataRec.FirstDisplayedCell;
                    else
                        cell = dataRec.LastDisplayedCell;

                    if (null != cell)
                    {
                        // Use the selection strategy for the target.
                        //
                        Infragistics.Windows.Selection.SelectionStrategyBase selStrategy = ((Infragistics.Windows.Selection.ISelectionHost)this).GetSelectionStrategyForItem(cell);
                        if (null != selStrategy)
                        {
                            selStrategy.SelectItemViaKeyboard(cell, extendSelection, toggleSelection, false);
							// Update the layout so that the newly active cell is brought into view 
							// based on the current layout.
							// 
							this.UpdateLayout( );

							// Make sure the record is in view before bringing the cell into view since
							// BringCellIntoView only works when the record is already displayed.
							// 
							if ( command == DataPresenterCommands.CellFirstOverall || command == DataPresenterCommands.CellLastOverall )
								panel.EnsureRecordIsVisible( dataRec );

                            // bring the selected data into view...
                            //
                            BringCellIntoView(cell);

                            // return true to indicate that the command was handled
                            success = true;
                        }

                        // Focus moves even when no selection strategy was found. Success, however,
                        // requires one.
                        if (this.IsKeyboardFocusWithin)
                            cell.FocusIfActive();
                    }
                }
            }
            else if (command == DataPresenterCommands.CellPageAbove || command == DataPresenterCommands.CellPageBelow
                || command == DataPresenterCommands.CellPageLeft || command == DataPresenterCommands.CellPageRight)
            {
                Cell activeCell = this.ActiveCell;
                // Cell paging needs an active cell, a panel, and the active record brought into
                // view. The layout is then updated so the cell itself can be made visible.
                if (null != activeCell && null != panel && panel.EnsureRecordIsVisible(activeCell.Record))
                { 
                    this.UpdateLayout();

                    if (panel.EnsureCellIsVisible(activeCell))
                    {
                        // PageLeft and PageRight page horizontally; PageRight and PageBelow page
                        // forward. For example, PageAbove is vertical and backward.
                        bool horzCommand = DataPresenterCommands.CellPageRight == command || DataPresenterCommands.CellPageLeft == command;
                        bool pageForwardCommand = DataPresenterCommands.CellPageRight == command || DataPresenterCommands.CellPageBelow == command;

                        this.UpdateLayout();

                        System.Collections.Generic.List<RecordPresenter> oldPresenters = new System.Collections.Generic.List<RecordPresenter>();
                        // Collects the DataRecord presenters now in view into oldPresenters. The
                        // two axis flags are passed as horzCommand and its negation. This list is
                        // the reference that later scroll results are compared against.
                        GetRecordPresentersInViewHelper(this, this.CurrentPanel, oldPresenters, true, horzCommand, horzCommand == false, true, typeof(DataRecord), true, true);

                        // determine the index of the active record's presenter within the list
                        int presenterIndex = -1;

                        // If the active record has no presenter in the list, presenterIndex stays
                        // -1 and the command does nothing.
                        for (int i = 0; i < oldPresenters.Count; i++)
                        {
                            DataRecordPresenter drp = oldPresenters[i] as DataRecordPresenter;

                            if (null != drp && drp.Record == activeCell.Record)
                            {
                                presenterIndex = i;
                                break;
                            }
                        }

                        if (presenterIndex >= 0)
                        {
                            System.Windows.Rect cvpRect;

                            // The active cell's bounds are taken in the presenter's coordinates,
                            // or Empty without a value presenter. They are used later to find the
                            // cell in the new record that lines up with it.
                            CellValuePresenter cvp = activeCell.AssociatedCellValuePresenter;
                            if (null != cvp)
                                cvpRect = new System.Windows.Rect(cvp.TranslatePoint(new System.Windows.Point(0d, 0d), this), new System.Windows.Size(cvp.ActualWidth, cvp.ActualHeight));
                            else
                                cvpRect = System.Windows.Rect.Empty;

                            bool beyondRange = false;
                            PanelNavigationScrollType scrollType = PanelNavigationScrollType.PageAbove;

                            if (pageForwardCommand)
                            {
                                // Scrolling is needed only when the active record is already on
                                // the edge in the paging direction. For example, with 5 presenters
                                // and the active one at index 4, PageBelow scrolls. At index 2, no
                                // scroll happens, and the last presenter in view becomes the
                                // target.
                                if (presenterIndex >= oldPresenters.Count - 1)
                                {
                                    beyondRange = true;
                                    scrollType = horzCommand ? PanelNavigationScrollType.PageRight : PanelNavigationScrollType.PageBelow;
                                }
                            }
                            else
                            {
                                if (presenterIndex < 1)
                                {
                                    beyondRange = true;
                                    scrollType = horzCommand ? PanelNavigationScrollType.PageLeft : PanelNavigationScrollType.PageAbove;
                                }
                            }

                            // try to keep scrolling until the list of presenters has changed
                            RecordPresenter realCurrentFirstPresenter = null;
                            System.Collections.Generic.List<RecordPresenter> prevlist = new System.Collections.Generic.List<RecordPresenter>(oldPresenters);

                            int numAttempts = 0;
                            // The panel scrolls at most twice. After each scroll the presenters
                            // are re-collected. If the count and first presenter match the
                            // previous list, scrolling made no progress and the loop stops; if
                            // that list was empty, the active cell is cleared. If the first
                            // presenter differs from the original list, a candidate is chosen, and
                            // the loop stops once it belongs to a different record than the active
                            // one.
                            while (beyondRange && numAttempts < 2)
                            {
                                realCurrentFirstPresenter = null;

                                panel.Scroll(scrollType);
                                numAttempts++;

                                this.UpdateLayout();

                                System.Collections.Generic.List<RecordPresenter> currPresenters = new System.Collections.Generic.List<RecordPresenter>();
                                GetRecordPresentersInViewHelper(this, this.CurrentPanel, currPresenters, true, horzCommand, horzCommand == false, true, typeof(DataRecord), true, false);

                                if (prevlist.Count == currPresenters.Count)
                                {
                                    bool fromBegin = false;

                                    if (currPresenters.Count > 0)
                                        fromBegin = prevlist[0] != currPresenters[0];

                                    if (!fromBegin)
                                    {
                                        if (0 == prevlist.Count)
                                        {
                                            // clear out the activecell and we're basically done with the page cell scrolling
                                            this.ClearActiveCell();
                                            // Re-reads the active cell after clearing, usually
                                            // leaving it null. The target-cell lookup below is
                                            // then skipped.
                                            activeCell = this.ActiveCell;
                                        }

                                        break;
                                    }
                                }

                                if (currPresenters.Count > 0 && currPresenters[0] != oldPresenters[0])
                                {
                                    if (pageForwardCommand)
                                    {
                                        // use the presenter in the last index if we scrolled forward
                                        realCurrentFirstPresenter = currPresenters[currPresenters.Count - 1];
                                    }
                                    else
                                    {
                                        // use the parallel index or the last index
                                        realCurrentFirstPresenter = currPresenters[System.Math.Min(presenterIndex, currPresenters.Count - 1)];
                                    }

                                    if (realCurrentFirstPresenter.Record != activeCell.Record)
                                        break;
                                }

                                // set the current list of presenters as the previous list for the next iteration
                                prevlist = new System.Collections.Generic.List<RecordPresenter>(currPresenters);
                            }

                            // When scrolling chose nothing, the edge presenter of the original
                            // list is used. This covers both the no-scroll case and a scroll that
                            // made no progress. For example, PageBelow with the active record
                            // already last and nothing more to scroll picks that same last
                            // presenter.
                            if (null == realCurrentFirstPresenter)
                            {
                                if (pageForwardCommand)
                                    realCurrentFirstPresenter = oldPresenters[oldPresenters.Count - 1];
                                else
                                    realCurrentFirstPresenter = oldPresenters[0];
                            }

                            if (null != realCurrentFirstPresenter)
                            {
                                DataRecordPresenter drp = realCurrentFirstPresenter as DataRecordPresenter;
                                Cell targetCell = null;

                                if (null != drp && null != activeCell)
                                {
                                    // When the new record shares the active cell's field layout,
                                    // the same field's cell is taken. Otherwise the closest cell
                                    // is found geometrically.
                                    if (drp.FieldLayout == activeCell.Field.Owner)
                                        targetCell = drp.DataRecord.Cells[activeCell.Field];
                                    else
                                    {
                                        // Use the cell value presenters on the data record presenter to determine the 
                                        // closest one.
                                        //
                                        CellValuePresenter[] cvps = drp.GetChildCellValuePresenters( );
                                        if ( null != cvps && cvps.Length > 0 )
                                        {
                                            bool onFirst = true;
                                            bool prevOnFirst = true;
                                            for ( int i = 0; i < cvps.Length; i++ )
                                            {
                                                cvp = cvps[i];

                                                // Each candidate is projected onto the active cell's
                                                // band. Horizontal paging copies the active cell's Y
                                                // and Height, so only X overlap counts. Vertical
                                                // paging copies X and Width, so only Y overlap
                                                // counts. The first candidate that overlaps wins.
                                                System.Windows.Rect candidateRect = new System.Windows.Rect(cvp.TranslatePoint(new System.Windows.Point(0d, 0d), this), new System.Windows.Size(cvp.ActualWidth, cvp.ActualHeight));
                                                if ( horzCommand )
                                                {
                                                    candidateRect.Y = cvpRect.Y;
                                                    candidateRect.Height = cvpRect.Height;
                                                }
                                                else
                                                {
                                                    candidateRect.X = cvpRect.X;
                                                    candidateRect.Width = cvpRect.Width;
                                                }

                                                if ( candidateRect.IntersectsWith( cvpRect ) )
                                                {
                                                    targetCell = cvp.Cell;
                                                    break;
                                                }

                                                // onFirst records whether the active cell starts
                                                // before this candidate. The candidate where that
                                                // answer flips between neighbors is taken. For
                                                // example, with the active cell at X 100, candidates
                                                // at X 0 and 60 give false, and one at 200 gives
                                                // true, so the candidate at 200 is picked.
                                                if ( horzCommand )
                                                    onFirst = cvpRect.Left < candidateRect.Left;
                                                else
                                                    onFirst = cvpRect.Top < candidateRect.Top;

                                                if ( i > 0 && onFirst != prevOnFirst )
                                                {
                                                    targetCell = cvp.Cell;
                                                    break;
                                                }

                                                prevOnFirst = onFirst;
                                            }

                                            // If no overlap and no flip is found, the answer for
                                            // the last candidate decides. True means the active
                                            // cell lies before every candidate and the first one
                                            // is taken; false means the last one is taken.
                                            if ( null == targetCell )
                                            {
                                                if ( prevOnFirst )
                                                    targetCell = cvps[0].Cell;
                                                else
                                                    targetCell = cvps[cvps.Length - 1].Cell;
                                            }
                                        }
                                    }
                                }

                                Infragistics.Windows.Selection.ISelectableItem selItem;

                                // Without a matching cell the record itself is selected. Extend
                                // and toggle are turned off so the record replaces the selection.
                                if ( null != targetCell )
                                    selItem = targetCell;
                                else
                                {
                                    selItem = realCurrentFirstPresenter.Record;
                                    extendSelection = false;
                                    toggleSelection = false;
                                }

                                if ( null != selItem )
                                {
                                    Infragistics.Windows.Selection.SelectionStrategyBase selStrategy = ((Infragistics.Windows.Selection.ISelectionHost)this).GetSelectionStrategyForItem(selItem);
                                    if ( null != selStrategy )
                                        selStrategy.SelectItemViaKeyboard( selItem, extendSelection, toggleSelection, false );

                                    // The chosen record is made active if selecting did not
                                    // already do so. It is then brought into view before a final
                                    // layout pass.
                                    if (!realCurrentFirstPresenter.Record.IsActive)
                                        this.ActiveRecord = realCurrentFirstPresenter.Record;

                                    if (null != targetCell)
                                        panel.EnsureCellIsVisible(targetCell);
                                    else if (null != realCurrentFirstPresenter.Record)
                                        panel.EnsureRecordIsVisible(realCurrentFirstPresenter.Record);

                                    this.UpdateLayout( );
                                }

                                // Reports success once a presenter was chosen, even if no
                                // selectable item or strategy was found.
                                success = true;
                            }
                        }
                    }
                }
			}
			// Added support for toggling selection state of the active cell with ctrl+space
			//
			else if (command == DataPresenterCommands.ToggleActiveCellSelectionState)
			{
				// Toggling needs a selectable active cell and a strategy that allows single or
				// multiple selection. The last argument, true, lets SelectItemViaKeyboard flip an
				// already selected cell.
				Cell cell = this.ActiveCell;

				if (null != cell)
				{
					// Verify that the item can be selected and that its stategy supports selection
					// before getting the selection state.
					//
					if (((Infragistics.Windows.Selection.ISelectableItem)cell).IsSelectable)
					{
						Infragistics.Windows.Selection.SelectionStrategyBase selStrategy = ((Infragistics.Windows.Selection.ISelectionHost)this).GetSelectionStrategyForItem(cell);
						if (null != selStrategy && (selStrategy.IsMultiSelect || selStrategy.IsSingleSelect))
						{
							// SelectItemViaKeyboard will determine if the cell
							// needs to get toggled if selected.
							bool wasSelected = cell.IsSelected;

							selStrategy.SelectItemViaKeyboard(cell, extendSelection, toggleSelection, true);

							// Only return true if we toggled the item
							success = wasSelected != cell.IsSelected;
						}
					}
				}
			}
			else if (command == DataPresenterCommands.ToggleActiveRecordSelectionState)
			{
				Record record = this.ActiveRecord;

				if (null != record)
				{
					// Verify that the item can be selected and that its stategy supports selection
					// before getting the selection state.
					//
					if (((Infragistics.Windows.Selection.ISelectableItem)record).IsSelectable)
					{
						Infragistics.Windows.Selection.SelectionStrategyBase selStrategy = ((Infragistics.Windows.Selection.ISelectionHost)this).GetSelectionStrategyForItem(record);
						if (null != selStrategy && (selStrategy.IsMultiSelect || selStrategy.IsSingleSelect))
						{
							// SelectItemViaKeyboard will determine if the record
							// needs to get toggled if selected. If there is an active cell 
							// it is cleared prior to toggling the record.
							//
							bool wasSelected = record.IsSelected;

							// The active cell is cleared before the record is toggled. If clearing
							// leaves another cell active, the record is not toggled and success
							// stays false.
							if (null != this.ActiveCell)
								this.ActiveCell = null;

							// clearing the active cell may have activated another cell
							// in which case the record is not toggled
							if (null == this.ActiveCell)
							{
								selStrategy.SelectItemViaKeyboard(record, extendSelection, toggleSelection, true);

								// Only return true if we toggled the item 
								success = wasSelected != record.IsSelected;
							}
						}
					}
				}
			}
			else if (command == DataPresenterCommands.ClearActiveCellFilters ||
				     command == DataPresenterCommands.ToggleFilterOperatorDropDown)
			{
				// The filter cell is resolved in this order. First a FilterCell parameter. Then a
				// Field parameter, which is mapped to the active filter record's cell when layouts
				// match. Then a FilterCellValuePresenter parameter's cell. Finally the active
				// cell, if it is a FilterCell.
				FilterCell filterCell = commandParameter as FilterCell;

				if (filterCell == null)
				{
					Field field = commandParameter as Field;
					if (field != null)
					{
						FilterRecord activeFilterRecord = this.ActiveRecord as FilterRecord;
						if (activeFilterRecord != null && field.Owner == activeFilterRecord.FieldLayout)
							filterCell = activeFilterRecord.Cells[field];
					}
					else
					{
						FilterCellValuePresenter activeFilterCellValuePresenter = commandParameter as FilterCellValuePresenter;
						if (activeFilterCellValuePresenter != null)
							filterCell = activeFilterCellValuePresenter.Cell as FilterCell;
					}
				}

				if (filterCell == null)
					filterCell = this.ActiveCell as FilterCell;

				// Proceeds if the filter cell is already editing. Otherwise it proceeds only if
				// EndEditMode(true, false) on the current edit succeeds.
				if (filterCell != null && (filterCell.IsInEditMode || EndEditMode(true, false)))
				{
					if (command == DataPresenterCommands.ClearActiveCellFilters)
					{
						filterCell.ClearActiveFilters(true);
						success = true;
					}
					else if (command == DataPresenterCommands.ToggleFilterOperatorDropDown)
					{
						// The cell is brought into view and layout updated first, so its value
						// presenter exists before the drop-down state is read. The drop-down
						// toggles only when the field's operator is Visible.
						this.BringCellIntoView(filterCell);

						this.UpdateLayout();

						FilterCellValuePresenter filterCellValuePresenter = filterCell.AssociatedCellValuePresenter as FilterCellValuePresenter;
						if (filterCellValuePresenter != null && filterCellValuePresenter.Field != null && filterCellValuePresenter.Field.FilterOperatorVisibilityResolved == System.Windows.Visibility.Visible)
						{
							filterCellValuePresenter.IsOperatorDropDownOpen = !filterCellValuePresenter.IsOperatorDropDownOpen;
							success = true;
						}
					}
				}
			}
			else if (command == DataPresenterCommands.ClearActiveRecordCellFilters)
			{
				// The filter record comes from a FilterRecord parameter, then from a
				// RecordPresenter parameter's record, and finally from the active record.
				FilterRecord filterRecord = commandParameter as FilterRecord;

				if (filterRecord == null)
				{
					RecordPresenter recordPresenter = commandParameter as RecordPresenter;

					if (recordPresenter != null)
						filterRecord = recordPresenter.Record as FilterRecord;
				}

				if (filterRecord == null)
					filterRecord = this.ActiveRecord as FilterRecord;

				if (filterRecord != null)
				{
					filterRecord.ClearActiveFilters(true);
					success = true;
				}
			}
			else if (command == DataPresenterCommands.FixFieldFar ||
				     command == DataPresenterCommands.FixFieldNear ||
				     command == DataPresenterCommands.UnfixField)
			{
				// Needs a FieldItem parameter. FixFieldNear maps to the near edge, FixFieldFar to
				// the far edge, and UnfixField to Scrollable. Nothing happens if the item is
				// already there or that location is not allowed.
				FieldItem item = commandParameter as FieldItem;

				if (item != null)
				{
					FixedFieldLocation fieldLocation;

					if (command == DataPresenterCommands.FixFieldNear)
						fieldLocation = FixedFieldLocation.FixedToNearEdge;
					else if (command == DataPresenterCommands.FixFieldFar)
						fieldLocation = FixedFieldLocation.FixedToFarEdge;
					else
						fieldLocation = FixedFieldLocation.Scrollable;

					if (item.FixedLocation != fieldLocation && item.IsFixedLocationAllowed(fieldLocation))
					{
						// A move to Scrollable is reported as FromUnfix; any fixed location is
						// reported as FromFix.
						FieldPositionChangeReason reason = fieldLocation == FixedFieldLocation.Scrollable ? FieldPositionChangeReason.FromUnfix : FieldPositionChangeReason.FromFix;

						Events.FieldPositionChangingEventArgs args = new Infragistics.Windows.DataPresenter.Events.FieldPositionChangingEventArgs(item, reason);
						this.RaiseFieldPositionChanging(args);

						if (false == args.Cancel)
						{
							if (this.IsUndoEnabled)
							{
								// The undo action is built before SetFixedLocation, so it captures
								// the layout info and the field's previous location.
								FieldPositionAction action = new FieldPositionAction(
									new FieldItem[] { item },
									item.Owner.GetFieldLayoutInfo(true, true),
									FieldPositionAction.GetUndoReason(reason),
									item.FixedLocation);

								this.History.AddUndoActionInternal(action);
							}

							// The changed event is raised only after the location is set and the
							// generated styles are invalidated, so handlers see the new ordering.
							item.SetFixedLocation(fieldLocation);

							// Since the ordering may change, discard cache
							//
							if (null != item.Owner)
								item.Owner.InvalidateGeneratedStyles(false, false);

							success = true;

							// Raise the FieldPositionChanged event after setting the fixed location.
							//
							this.RaiseFieldPositionChanged(
								new Infragistics.Windows.DataPresenter.Events.FieldPositionChangedEventArgs(
									item, reason));
						}
					}
				}
			}
			else if (command == DataPresenterCommands.FixRecordTop ||
					 command == DataPresenterCommands.FixRecordBottom ||
					 command == DataPresenterCommands.UnfixRecord)
			{
				// Needs a Record parameter. Whether fixing is allowed is left to
				// IsFixedLocationAllowed. An unchanged or disallowed location does nothing.
				Record record = commandParameter as Record;

				// we should not be responsible for checking the setting of the allowfixedrecords
				if (record != null)
				{
					FixedRecordLocation fixedRecordLocation;

					if (command == DataPresenterCommands.FixRecordTop)
						fixedRecordLocation = FixedRecordLocation.FixedToTop;
					else if (command == DataPresenterCommands.FixRecordBottom)
						fixedRecordLocation = FixedRecordLocation.FixedToBottom;
					else
						fixedRecordLocation = FixedRecordLocation.Scrollable;

					if (record.FixedLocation != fixedRecordLocation && record.IsFixedLocationAllowed(fixedRecordLocation))
					{
						Events.RecordFixedLocationChangingEventArgs args = new Infragistics.Windows.DataPresenter.Events.RecordFixedLocationChangingEventArgs(record, fixedRecordLocation);
						this.RaiseRecordFixedLocationChanging(args);

						if (false == args.Cancel)
						{
							if (this.IsUndoEnabled)
							{
								// The undo action is created before the assignment below, so it
								// keeps the record's previous fixed location.
								RecordFixedStateAction action = new RecordFixedStateAction(
									new Record[] { record }, record.FixedLocation);

								this.History.AddUndoActionInternal(action);
							}

							record.FixedLocation = fixedRecordLocation;

							success = true;
							this.RaiseRecordFixedLocationChanged(new Events.RecordFixedLocationChangedEventArgs(record));
						}
					}
				}
			}
			else if (command == DataPresenterCommands.Undo || command == DataPresenterCommands.Redo )
            {
                // Returns false when there is no history. The argument is true for Undo and false
                // for Redo.
                success = null != _history && _history.PerformUndoRedo( DataPresenterCommands.Undo == command );
            }
			else if (command == DataPresenterCommands.Cut || command == DataPresenterCommands.Copy
					|| command == DataPresenterCommands.Paste || command == DataPresenterCommands.ClearCellContents )
			{
				// Cut, Copy, Paste and ClearCellContents all go to the clipboard helper with the
				// command itself, and its result is the success value.
				success = this.ClipboardOperationInfo.PerformOperation( command );
			}
			else if (command == DataPresenterCommands.ToggleFieldGroupIsCollapsed)
			{
				// The group is resolved from commandInfo. Success is true whenever a group is
				// found.
				FieldGroup group = GetFieldGroup(commandInfo);
				if (group != null)
				{
					this.ToggleFieldGroupIsCollapsed(group, true);
					success = true;
				}
			}
			else if (command == DataPresenterCommands.ToggleRecordIsExpanded)
			{
				Record record = GetRecord(commandInfo);
				if (record != null)
				{
					// Toggles by asking for the opposite of the current IsExpanded. Success comes
					// from ExpandCollapse.
					success = record.ExpandCollapse(!record.IsExpanded, true, false);
				}
			}
			else if (command == DataPresenterCommands.AutoSizeField)
			{
				// Added auto-sizing support
				// 
				Field field = commandInfo.Parameter as Field;
				if (null != field)
				{
					// Auto-sizes using the field's resolved options and scope. Success is true for
					// any Field parameter.
					field.PerformAutoSize(field.AutoSizeOptionsResolved, field.AutoSizeScopeResolved, true);
					success = true;
				}
			}
			else if (DataPresenterCommands.ShowCrossFieldRecordFilters == command)
            {
                // get the layout and/or recordmanager from the parameter
                FieldLayout fl;
                RecordManager recordsManager;
                this.GetRecordManagerFromCommandParameter(command, commandParameter, out fl, out recordsManager);
				// The chooser is shown even when recordsManager is null, as long as a layout was
				// found. Success stays unchanged.
				if (null != fl)
					fl.ShowCustomFilterSelectionControl( recordsManager );
            }
            else if (DataPresenterCommands.ShowFieldChooser == command)
            {
                FieldLayout fl = commandParameter as FieldLayout;
                // A null or non-FieldLayout parameter is passed through as null. Success stays
                // unchanged.
                this.ShowFieldChooser(fl, true, true);
            }
            else if (command == DataPresenterCommands.ToggleCardCollapsedState)
            {
                Record record = GetRecord(commandInfo);
                if (record != null)
                {
                    // Both card toggles resolve the record from commandInfo. Their success comes
                    // from the record's toggle call.
                    success = record.ToggleContainingCardCollapsedState(true);
                }
            }
            else if (command == DataPresenterCommands.ToggleEmptyCardCellsCollapsedState)
            {
                Record record = GetRecord(commandInfo);
                if (record != null)
                {
                    success = record.ToggleContainingCardEmptyCellsCollapsedState(true);
                }
            }
            else if (command == DataPresenterCommands.CancelExport)
            {
                // cancel export support
                success = this.ExportHelper.CancelExport( this );
            }
			
			// Lowered before the executed event, so handlers run with the count back at its level
			// before this call.
			_commandsBeingExecuted--;

            // raise the CommandExecuted event
            // we will not raise this event for commands we didnt handle so that
            // it can filter past the base datapresenter handling. (ie. it was
            // handled by the routed commands we added)
            if (raiseEvents && success)
                this.RaiseExecutedCommand(new Infragistics.Windows.Controls.Events.ExecutedCommandEventArgs(command, commandParameter));

            // For canceled executing events, the earlier return instead reports
            // !ContinueKeyRouting.
            return success;
        } 
        #endregion //ExecuteCommandImpl
    }

}
