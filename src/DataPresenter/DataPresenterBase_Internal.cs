/*
 * Internal helpers of the data presenter that keep its interactive state consistent. They track
 * auto-size passes, commit or refocus on focus changes, and run record expand or collapse with
 * cancelable events and optional undo. Cross-thread and repeated notifications (root collection,
 * tree filter, layout callbacks, nested content) are merged into one dispatcher operation or one
 * LayoutUpdated pass. Cell and record activation share the _activeCell/_activeRecord fields and
 * the _recordOrCellBeingActivated marker, re-enter each other and keep collection-view currency in
 * step with the active record chain. Suspension of InitializeRecord and end-edit-on-scroll use
 * nested stacks and counters, so suspend and resume calls must pair.
 */
using Infragistics;
using Infragistics.Collections;
using Infragistics.Windows;
using Infragistics.Windows.Controls.Events;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Editors.Events;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Reporting;
using Infragistics.Windows.Scrolling;
using Infragistics.Windows.Selection;
using Infragistics.Windows.Themes;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;



namespace Infragistics.Windows.DataPresenter
{
	public abstract partial class DataPresenterBase
	{
		#region Internal Methods

		#region OnAutoSizeAllRecordsChanged
		/// <summary>
		/// Keeps a count of field layouts that auto-size over all records, and the deepest record
		/// manager depth among them. Adding a layout can only raise the depth; for example a cached
		/// depth of 1 and a layout depth of 3 gives 3. Removing a layout resets the depth instead
		/// of recomputing it from the layouts that remain.
		/// </summary>
		internal void OnAutoSizeAllRecordsChanged(FieldLayout fl, bool hasAllRecords)
		{			
			// Each true call must be matched by a false call for the same layout, or the count
			// drifts.
			this._fieldLayoutAutoSizeAllRecordsCount += hasAllRecords ? 1 : -1;

			if (hasAllRecords == false)
			{
				this.ResetAllRecordsAutoSizeMaxDepth();
				return;
			}

			this._allRecordsAutoSizeMaxDepth = Math.Max(this._allRecordsAutoSizeMaxDepth, fl.MaxRecordManagerDepth);
		}
		#endregion //OnAutoSizeAllRecordsChanged

		#region OnAutoSizePending
		/// <summary>
		/// The layout is appended without a duplicate check. One async auto-size pass is scheduled
		/// only when none is pending and none is running, so a burst of requests is served by a
		/// single pass.
		/// </summary>
		internal void OnAutoSizePending(FieldLayout fieldLayout)
		{			
			if (this._fieldLayoutsAutoSizePending == null)
				this._fieldLayoutsAutoSizePending = new List<FieldLayout>();

			this._fieldLayoutsAutoSizePending.Add(fieldLayout);

			if (!this._processingFieldAutoSize)
				if (this._pendingFieldAutoSize == null)
					this.SetupAsyncAutoSize();
		}
		#endregion //OnAutoSizePending

		#region OnFieldLayoutTemplateGeneration
		internal void OnFieldLayoutTemplateGeneration()
		{
			this._haveAnyTemplatesBeenGenerated = true;
		}
		#endregion //OnFieldLayoutTemplateGeneration

		#region OnFormatSettingsInvalidated

		/// <summary>
		/// Does nothing until a default field layout exists. Otherwise format settings are
		/// invalidated first and grouping is cleared afterwards.
		/// </summary>
		internal void OnFormatSettingsInvalidated()
		{
			if (this.DefaultFieldLayout == null)
				return;

			this.InvalidateFormatSettings();
			this.ClearGroupBy();
		}
		#endregion //OnFormatSettingsInvalidated

		#region OnIsFocusWithinChanged
		/// <summary>
		/// On focus loss, ends edit mode and may commit the active data record. On focus gain,
		/// focus that landed on the presenter itself is passed on to the active cell or active
		/// record.
		/// </summary>
		internal void OnIsFocusWithinChanged(bool gotFocus)
		{
			if (!gotFocus)
			{
				// Edit mode is ended before the commit check below, so a pending edit is applied
				// to the record before IsDataChangedSinceLastCommitAttempt is read.
				this.EndEditMode(true, !this.IsVisible);

				switch (this.UpdateMode)
				{
					// Only these two update modes commit on focus loss. In any other mode the
					// active record is left with its uncommitted changes.
					case Infragistics.Windows.DataPresenter.UpdateMode.OnRecordChangeOrLostFocus:
					case Infragistics.Windows.DataPresenter.UpdateMode.OnCellChangeOrLostFocus:

						DataRecord dr = this.ActiveRecord as DataRecord;
						if (dr != null && dr.IsDataChangedSinceLastCommitAttempt)
							dr.Update();

						break;
				}
			}
			else
			{
				// if focus is being given to the control as a whole, move it to
				// the active cell or the active record instead
				DependencyObject logicalScope = FocusManager.GetFocusScope(this);

				if (logicalScope != null)
				{
					IInputElement logicalFocusedElement = FocusManager.GetFocusedElement(logicalScope);

					// Focus is redirected only when the presenter itself is the logical focus. If
					// a descendant already holds focus, it is left alone.
					if (logicalFocusedElement == this)
					{
						Cell cell = this.ActiveCell;
						CellValuePresenter cvp = cell != null ? cell.AssociatedCellValuePresenter : null;

						if (cvp != null)
						{
							// Content is selected only when the cell is not editing, so an editor
							// that is already in edit mode keeps its current selection.
							bool selectContent = !cvp.IsInEditMode;

							cvp.FocusIfAppropriate(selectContent);
						}
						else
						{
							Record activeRecord = this.ActiveRecord;
							RecordPresenter recordPresenter = activeRecord != null ? activeRecord.AssociatedRecordPresenter : null;
							if (recordPresenter != null)
								recordPresenter.FocusIfAppropriate();
						}
					}
				}
			}
		}
		#endregion //OnIsFocusWithinChanged

		#region OnRecordExpandStateChanged
		/// <summary>
		/// Convenience overload that never records an undo action.
		/// </summary>
		internal bool OnRecordExpandStateChanged(Record record, bool isExpanded)
		{
			return this.OnRecordExpandStateChanged(record, isExpanded, false);
		}
		#endregion //OnRecordExpandStateChanged

		#region OnRecordExpandStateChanged

		internal bool OnRecordExpandStateChanged(Record record, bool isExpanded, bool addToUndo)
		{
			// The list is allocated only when undo is requested and enabled. The inner overload
			// fills it with the records whose state changed. The undo action stores !isExpanded,
			// which is the state an undo restores.
			List<Record> recordsChanged = addToUndo && this.IsUndoEnabled ? new List<Record>() : null;
			bool hadAnyEffect = this.OnRecordExpandStateChanged(record, isExpanded, recordsChanged);

			if (hadAnyEffect && null != recordsChanged)
				this.History.AddUndoActionInternal(new RecordExpansionAction(recordsChanged, !isExpanded));

			return hadAnyEffect;
		}
		#endregion //OnRecordExpandStateChanged	
    
		#region OnRecordExpandStateChanged
		/// <summary>
		/// Runs a cancelable Expanding or Collapsing event, applies the new state, checks that it
		/// took effect, then raises Expanded or Collapsed. Returns false when a handler cancels,
		/// when the active cell cannot leave edit mode, or when the record did not reach the
		/// requested state.
		/// </summary>
		internal bool OnRecordExpandStateChanged(Record record, bool isExpanded, List<Record> recordsChanged)
		{
			// first raise the expanding/collapsing event
			if (isExpanded)
			{
				RecordExpandingEventArgs args = new RecordExpandingEventArgs(record);
				this.RaiseRecordExpanding(args);

				if (args.Cancel)
					return false;
			}
			else
			{
				// since the record we're collapsing may well have an active 
				// cell in it, let's exit edit mode on that cell first.
				//
				Cell cell = this.ActiveCell;

				// This applies only when the active cell is editing inside the record being
				// collapsed, that is, when the record IsTrivialAncestorOf the cell's record.
				if (null != cell && cell.IsInEditMode && null != cell.Record && record.IsTrivialAncestorOf(cell.Record))
				{
					cell.EndEditMode(true, false);

					// If the editor stayed in edit mode, the collapse is abandoned before the
					// Collapsing event is raised.
					if (cell.IsInEditMode)
						return false;
				}

				RecordCollapsingEventArgs args = new RecordCollapsingEventArgs(record);
				this.RaiseRecordCollapsing(args);

				if (args.Cancel)
					return false;
			}

			record.SetIsExpanded(isExpanded, recordsChanged);

			// SetIsExpanded may not apply the change. In that case no after-event is raised and
			// the caller is told nothing happened.
			if (record.IsExpanded != isExpanded)
				return false;

			// then the expanded / collapsed event
			if (isExpanded)
			{
				RecordExpandedEventArgs eventArgs = new RecordExpandedEventArgs(record);
				this.RaiseRecordExpanded(eventArgs);
			}
			else
			{
				RecordCollapsedEventArgs args = new RecordCollapsedEventArgs(record);
				this.RaiseRecordCollapsed(args);
			}

			return true;
		}
		#endregion //OnRecordExpandStateChanged	
    
		#region OnRecordFilterLogicalOperatorChanged
		internal void OnRecordFilterLogicalOperatorChanged(FieldLayout fieldLayout)
		{
			// Only the default field layout's operator change reaches the async paging data
			// source.
			if (fieldLayout == this.DefaultFieldLayout)
				this.ProcessRecordFilterChangeForAsyncPagingDataSource();
		}
		#endregion //OnRecordFilterLogicalOperatorChanged	
  
		#region OnRootCollectionChanged
		/// <summary>
		/// Must run on the UI thread. A synchronous control blocks the caller with Invoke.
		/// Otherwise a single BeginInvoke is queued, and further off-thread calls made while it is
		/// pending are dropped, because the queued call coerces the latest state anyway.
		/// </summary>
		internal void OnRootCollectionChanged()
		{
			if (this.CheckAccess() == false)
			{
				if (this.IsSynchronousControl)
				{
					this.Dispatcher.Invoke(DispatcherPriority.DataBind, new GridUtilities.MethodDelegate(this.OnRootCollectionChanged));
					return;
				}

				if (this._asyncChangePending == null)
				{
					this._asyncChangePending = this.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new GridUtilities.MethodDelegate(this.OnRootCollectionChanged));
					return;
				}

				return;
			}

			// Clearing the pending operation after the coerce lets the next off-thread
			// notification queue a new one. A direct UI-thread call clears it too.
			this.CoerceValue(DataSourceInternalProperty);
			this._asyncChangePending = null;
		}
		#endregion //OnRootCollectionChanged	
    
		#region OnRootDataRecordCreated
		internal void OnRootDataRecordCreated(DataRecord dr)
		{
			// Records are tracked only while the assumed-filtered-out timer runs. A record is
			// added when not all of its unbound formula cells are set.
			if (this._wasAssumedFilteredOutTimerStarted)
			{
				if (false == dr.GetAreAllUnboundFormulaCellsSet(false))
					this.AddAssumedFilteredOutRecord(dr);
			}
		}
		#endregion //OnRootDataRecordCreated

		#region OnRootFilterCriteriaChanged

		internal void OnRootFilterCriteriaChanged()
		{
			// Coalesces notifications into one Send-priority dispatcher operation. It acts only
			// for an initialized tree view.
			if (this._pendingFilterCriteriaChanged == null && this.IsTreeView && this.IsInitialized)
			{
				this._pendingFilterCriteriaChanged = this.Dispatcher.BeginInvoke((Action)delegate
					{
						// The pending field is cleared first, so a criteria change raised during
						// this callback can queue another pass.
						this._pendingFilterCriteriaChanged = null;

						// An existing tree filter manager is stopped and always restarted. Without
						// one, a manager is started only when the default layout has active
						// filters.
						bool manualInitiate = null != this._treeFilterManager;

						if (manualInitiate)
							this._treeFilterManager.Stop();

						FieldLayout fl = this.DefaultFieldLayout;						

						if (null != fl)
						{
							ResolvedRecordFilterCollection filters = this.RecordManager.RecordFiltersResolvedIfAllocated;

							if (manualInitiate || (null != filters && filters.HasActiveFilters(fl)))
								this.StartAsyncTreeFilterManager(true);
						}


					}
					,
					DispatcherPriority.Send);
			}
		}
		#endregion //OnRootFilterCriteriaChanged	

		#region ProcessLayoutUpdatedCallbackList
		/// <summary>
		/// One-shot LayoutUpdated handler that unhooks itself first. It then runs the queued
		/// callbacks with the presenter's own callbacks ordered last.
		/// </summary>
		private void ProcessLayoutUpdatedCallbackList(object sender, EventArgs e)
		{
			this.LayoutUpdated -= new EventHandler(this.ProcessLayoutUpdatedCallbackList);

			if (this._layoutUpdatedCallbacks != null && this._layoutUpdatedCallbacks.Count > 0)
			{
				// The callbacks are copied and the list is cleared before any of them runs.
				// Callbacks queued during this pass therefore go into the emptied list and do not
				// change the array being iterated.
				GridUtilities.MethodDelegate[] safe = this._layoutUpdatedCallbacks.ToArray();

				// remove all the pending callbacks
				this._layoutUpdatedCallbacks.Clear();

				// Null delegates sort first. When targets differ, a delegate whose target is a
				// DataPresenterBase sorts after the other delegate; all other pairs compare equal.
				// For example, the queue [presenter.A, other.B, presenter.C] becomes [other.B,
				// presenter.A, presenter.C].
				System.Comparison<GridUtilities.MethodDelegate> comparer = (d1, d2) =>
				{
					
					if (d1 == null)
					{
						if (d2 != null)
							return -1;

						return 0;
					}

					if (d2 == null)
						return 1;

					if (d1.Target != d2.Target)
					{
						// callbacks of the DataPresenter itself are processed after
						// those of other targets
						//
						if (d1.Target is DataPresenterBase)
							return 1;
						else if (d2.Target is DataPresenterBase)
							return -1;
					}
					
					return 0;
				};

				// use a stable sort so equal items keep the order in which they were queued
				//
				Infragistics.CoreUtilities.SortMergeGeneric<GridUtilities.MethodDelegate>(safe, Infragistics.CoreUtilities.CreateComparer<GridUtilities.MethodDelegate>(comparer));
				
				// Invoke the methods that were originally queued up
				//
				foreach (GridUtilities.MethodDelegate callback in safe)
					callback();
			}
		}
		#endregion // ProcessLayoutUpdatedCallbackList

		#region ProcessPendingTreeViewFilterManager
		internal bool ProcessPendingTreeViewFilterManager(int maxTicksPerSlice)
		{
			// Returns false when there is no manager or it is inactive. Otherwise it processes one
			// time slice bounded by maxTicksPerSlice and returns that result to the caller.
			if (this._treeFilterManager == null || this._treeFilterManager.IsActive == false)
				return false;

			return this._treeFilterManager.ProcessRecords(maxTicksPerSlice);

		}
		#endregion //ProcessPendingTreeViewFilterManager


		#region ProcessRecordWithPendingFilterHelper
		/// <summary>
		/// Processes the queued dirty state operation for the specified record. If the
		/// record parameter is null, the operation for any pending record is processed.
		/// </summary>
		/// <param name="record"></param>
		internal void ProcessRecordWithPendingFilterHelper(Record record)
		{
			// A single slot holds the active record whose filter dirtying was deferred. A matching
			// record, or null, consumes the slot.
			Record pending = this._activeRecordWithPendingDirtyFilterState;

			if (null != pending)
			{
				if (pending == record || record == null)
				{
					// The slot is cleared before DirtyFilterState runs, so a re-entrant call does
					// not process the same record twice.
					this._activeRecordWithPendingDirtyFilterState = null;

					FieldLayout fl = pending.FieldLayout;

					// The filter state is dirtied only when the layout re-evaluates filters on
					// data change. Otherwise the deferred work is simply discarded.
					if (null != fl && fl.ReevaluateFiltersOnDataChangeResolved)
						pending.DirtyFilterState();
				}
			}
		}
		#endregion //ProcessRecordWithPendingFilterHelper	

		#region QueueNestedContentInitializationRequest
		internal void QueueNestedContentInitializationRequest(RecordPresenter rp)
		{
			if (this._recordsPendingNestedContentInitialization == null)
				this._recordsPendingNestedContentInitialization = new Queue<RecordPresenter>();

			// OnLayoutUpdated is wired only when the queue goes from empty to non-empty, so it is
			// hooked once per batch of requests.
			bool wasEmpty = 0 == this._recordsPendingNestedContentInitialization.Count;

			if (wasEmpty)
				this.WireLayoutUpdated(this.OnLayoutUpdated);

			this._recordsPendingNestedContentInitialization.Enqueue(rp);
		}
		#endregion //QueueNestedContentInitializationRequest	

		#region RemoveAssumedFilteredOutRecord
		internal void RemoveAssumedFilteredOutRecord(DataRecord dr)
		{
			if (this._assumedFilteredOutRecords == null)
				return;

			// The cache is verified again only when the record was actually present and removed.
			if (this._assumedFilteredOutRecords.Remove(dr))
				this.VerifyAssumedFilteredOutCache();
		}
		#endregion //RemoveAssumedFilteredOutRecord	

		#region RemoveStatusControl
		internal void RemoveStatusControl(RecordExportStatusControl ctrl)
		{
			// The control is removed only when its visual parent is the data area grid. A control
			// hosted anywhere else is left in place.
			if (ctrl != null && null != this._dataAreaGrid && System.Windows.Media.VisualTreeHelper.GetParent(ctrl) == this._dataAreaGrid)
				this._dataAreaGrid.Children.Remove(ctrl);
		}
		#endregion //RemoveStatusControl	

		#region ResetAllRecordsAutoSizeMaxDepth
		/// <summary>
		/// Called when any layout stops auto-sizing over all records. The depth is not recomputed
		/// from the layouts that still do; OnAutoSizeAllRecordsChanged raises it again with
		/// Math.Max as layouts are added.
		/// </summary>
		internal void ResetAllRecordsAutoSizeMaxDepth()
		{
			this._allRecordsAutoSizeMaxDepth = -2;
		}
		#endregion //ResetAllRecordsAutoSizeMaxDepth	

		#region ResetGroupBySettings
		/// <summary>
		/// For every layout that has group-by sort fields, the whole SortedFields collection is
		/// cleared, including plain sort fields. Layouts without group-by fields keep their
		/// sorting.
		/// </summary>
		internal void ResetGroupBySettings()
		{
			FieldLayoutCollection fls = this.FieldLayouts;

			if (fls != null)
			{
				foreach (FieldLayout fl in fls)
				{
					// We only need to clear this when it has groupby fields
					//
					if (fl.HasGroupBySortFields)
					{
						fl.SortedFields.Clear();
					}
				}
			}
		}
		#endregion //ResetGroupBySettings

		#region ResetItemsPanel
		/// <summary>
		/// Invalidates the cached panel's measure and drops the panel settings stored on the record
		/// list control. The default field layout is reset even when no panel is cached.
		/// </summary>
		internal void ResetItemsPanel()
		{
			Panel cachedPanel = this.CurrentPanel;
			if (null != cachedPanel)
			{
				cachedPanel.InvalidateMeasure();
				DataPresenterBase.SetPanelSettings(_currentRecordListControl, null);
			}

			if (null != this.DefaultFieldLayout)
				this.DefaultFieldLayout.Reset();
		}
		#endregion //ResetItemsPanel

		#region ResumeEndEditOnScroll
		internal void ResumeEndEditOnScroll()
		{
			// Pairs with SuspendEndEditOnScroll. There is no floor at zero, so an unmatched resume
			// makes the count negative.
			this._endEditOnScrollSuspendCount--;
		}
		#endregion //ResumeEndEditOnScroll

		#region ResumeInitializeRecordFor
		/// <summary>
		/// Resumes the async calling of InitializeRecord for the specified record
		/// </summary>
		/// <param name="record">The <see cref="Record"/> for which <see cref="DataPresenterBase.InitializeRecord"/> was suspended. If this parameter is null, this method ignores this call.</param>
		internal void ResumeInitializeRecordFor(Record record)
		{
			// _initializeRecordSuspendedFor is the top of a stack whose older entries sit in the
			// list. Resuming the top promotes the last list entry. Resuming an older record just
			// removes it from the list. For example, suspending A, B, C gives top C and list [A,
			// B]; resuming C gives top B and list [A]; resuming A empties the list and drops it.
			if (record == this._initializeRecordSuspendedFor)
			{
				this._initializeRecordSuspendedFor = null;

				if (this._initializeRecordSuspendedFor_List != null)
				{
					int idx = this._initializeRecordSuspendedFor_List.Count - 1;

					if (idx >= 0)
					{
						this._initializeRecordSuspendedFor = this._initializeRecordSuspendedFor_List[idx];
						this._initializeRecordSuspendedFor_List.RemoveAt(idx);
					}

					// An idx of 0 means the only list entry was just promoted, so the empty list
					// is released.
					if (idx == 0)
						this._initializeRecordSuspendedFor_List = null;
				}
			}
			else if (this._initializeRecordSuspendedFor_List != null)
			{
				this._initializeRecordSuspendedFor_List.Remove(record);

				if (this._initializeRecordSuspendedFor_List.Count == 0)
					this._initializeRecordSuspendedFor_List = null;
			}			
		}
		#endregion //ResumeInitializeRecordFor

		#region SelectNewSelection

		/// <summary>
		/// Ends any edit, raises a cancelable SelectedItemsChanging, applies the selection, then
		/// raises SelectedItemsChanged. Returns false when the edit cannot end or a handler
		/// cancels.
		/// </summary>
		internal bool SelectNewSelection(System.Type type, SelectedItemHolder selected)
		{
			// Code reached while ending edit mode can read _typeBeingSelected. The finally block
			// clears it even if EndEditMode throws.
			this._typeBeingSelected = type;
			try
			{
				if (this.ActiveCell != null && !this.ActiveCell.EndEditMode())
					return false;
			}
			finally
			{
				this._typeBeingSelected = null;
			}

			SelectedItemsChangingEventArgs args = new SelectedItemsChangingEventArgs(type, selected);
			this.RaiseSelectedItemsChanging(args);
			if (args.Cancel == true)
				return false;

			this.UpdateSelectedItems(selected);

			SelectedItemsChangedEventArgs changedArgs = new SelectedItemsChangedEventArgs(type);
			this.RaiseSelectedItemsChanged(changedArgs);

			return true;
		}
		#endregion //SelectNewSelection

		#region SetActiveCell

		/// <summary>
		/// Activating a cell follows this order: switch to its record if needed, clear the old
		/// cell, raise the cancelable CellActivating, store the new cell and bind its presenter,
		/// notify old and new cells, then raise CellActivated.
		/// </summary>
		private void SetActiveCell(Cell newValue)
		{
			this.VerifyAccess();

			// do nothing if no change is occuring or if its the same record 
			// being activated
			if (newValue == this._activeCell)
				return;

			if (newValue != null)
			{
				if (newValue.Record == null)
					return;

				// A cell from another presenter is rejected. A cell with no record is ignored.
				if (newValue.Record.DataPresenter != this)
					throw new ArgumentException(DataPresenterBase.GetString("LE_ArgumentException_9"));
			}

			// A cell in another record is activated through the ActiveRecord property first. If
			// that activation fails, for example because the record is disabled, _activeCell is
			// synchronized to ActiveCell and the method stops.
			if (newValue != null && newValue.Record != this.ActiveRecord)
			{
				// first re-enter this code via setting the active record
				this.ActiveRecord = newValue.Record;

				// if it's not valid for whatever reason (it may not be enabled) then don't continue
				// into this code. the flow will pick up with the active record change.
				if (this.ActiveRecord != newValue.Record)
				{
					this._activeCell = this.ActiveCell;
					return;
				}
			}
			
			// Marks the cell as being activated for the duration of this call; the finally block
			// clears it.
			this._recordOrCellBeingActivated = newValue;

			try
			{
				Cell oldValue = this._activeCell;

				// exit edit mode for the old record
				if (oldValue != null)
				{
					// If the old cell is still active after clearing, the clear was refused and
					// the new cell is not activated.
					this.ClearActiveCell(this._forceClearActiveRecord, true);

					if (this._activeCell != null)
						return;
				}

				// raise the CellActivating event so that listeners can 
				// cancel the activation
				if (newValue != null)
				{
					CellActivatingEventArgs args = new CellActivatingEventArgs(newValue);
					this.RaiseCellActivating(args);

					if (args.Cancel)
					{
						// On cancel, an old cell that lost its active state is notified so it can
						// refresh.
						if (this._activeCell != oldValue && oldValue != null)
							oldValue.OnActiveCellChanged();

						return;
					}
				}

				this._activeCell = newValue;
				
				if (null != this._activeCell)
				{
					// if the active record doesn't match the active cell's record
					// then the cell can't stay active
					//
					if (_activeRecord == null || _activeRecord != _activeCell.Record)
					{
						this._activeCell = null;
					}
					else
					{
						RecordPresenter rp = this._activeRecord.AssociatedRecordPresenter;

						if (null != rp)
						{
							Field newField = this._activeCell.Field;

							// The cell's presenter is linked only when the active record has a
							// record presenter and a matching CellValuePresenter exists.
							CellValuePresenter cvp = CellValuePresenter.FromRecordAndField(this._activeCell.Record, newField);

							if (cvp != null)
								this._activeCell.AssociatedCellValuePresenterInternal = cvp;
						}

						if (null != this._activeCell)
							this._activeCell.OnActiveCellChanged();
					}
				}

				if (null != oldValue)
				{
					oldValue.OnActiveCellChanged();
				}

				if (this._activeCell != null)
				{
					CellActivatedEventArgs args = new CellActivatedEventArgs(this._activeCell);
					this.RaiseCellActivated(args);
				}
			}
			finally
			{
				this._recordOrCellBeingActivated = null;

				// We need to update the IME related settings.
				//
				this.SynchronizeIsImeEnabledWithActiveCellEditor(null);
			}
		}
		#endregion //SetActiveCell

		#region SetActiveRecord

		/// <summary>
		/// Activates a record after the current one is cleared, then synchronizes collection-view
		/// currency from the root data record down to the new record.
		/// </summary>
		internal void SetActiveRecord(Record record, bool scrollIntoView)
		{
			this.VerifyAccess();

			// do nothing if no change is occuring or if its the same record 
			// being activated
			if (record == this._activeRecord)
				return;

			// a disabled record can't be activated
			if (record != null && !record.IsEnabledResolved)
				return;

			// when forcing the active record to clear, just reset the fields
			// and send the notifications directly
			//
			if (record == null && this._forceClearActiveRecord)
			{
				Record oldRecord = this._activeRecord;
				Cell oldCell = this._activeCell;

				this._activeRecord = null;
				this._activeCell = null;

				if (oldCell != null)
					oldCell.OnActiveCellChanged();

				if (oldRecord != null)
					oldRecord.OnActiveRecordChanged();

				return;
			}

			if (record != null)
			{
				if (record.DataPresenter != this)
					throw new ArgumentException(DataPresenterBase.GetString("LE_ArgumentException_10"));
			}

			this._recordOrCellBeingActivated = record;
			
			try
			{
				// The change proceeds only when the current record could be cleared. Scrolling
				// into view is suppressed while _bypassScrollIntoView is set.
				if (this.OnActiveRecordCleared(true) == true)
				{
					this.OnActiveRecordChange(record, scrollIntoView && this._bypassScrollIntoView == false);

					if (this.IsSynchronizedWithCurrentItem)
					{
						if (record == null)
						{
							this.RecordManager.SetCurrentItemFromActiveRecord();
						}
						else
						{
							// Starts from the record itself when it is a data record, otherwise
							// from its parent data record. Ancestors are pushed so that popping
							// goes from the root inward; for a child C under parent P, the pushes
							// are C then P and the pops are P then C.
							DataRecord dr = record.RecordType == RecordType.DataRecord ? record as DataRecord : record.ParentDataRecord;
							Stack<DataRecord> dataRecordHierarchy = new Stack<DataRecord>();

							while (dr != null)
							{
								dataRecordHierarchy.Push(dr);
								dr = dr.ParentDataRecord;
							}

							// With no data record in the chain, only the root manager's current
							// item is set.
							if (dataRecordHierarchy.Count == 0)
							{
								this.RecordManager.SetCurrentItemFromActiveRecord();
							}

							bool isRootManager = true;

							while (dataRecordHierarchy.Count > 0)
							{
								dr = dataRecordHierarchy.Pop();
								RecordManager rm = dr.RecordManager;

								// Nested managers depend on their parents, so the walk stops at
								// the first manager that cannot set its current item.
								if (false == rm.SetCurrentItemFromActiveRecord())
								{
									// if we were unable to set the current item on a record manager
									// then we're done since the nested ones have to do the same
									break;
								}

								// The first manager popped is never added to the tracking list.
								// Later managers that are collection views are wired and tracked
								// once each.
								if (isRootManager)
								{
									isRootManager = false;
								}
								else if (rm.IsCollectionView)
								{
									bool alreadyTracked = false;

									if (this._nonRootCurrencyTrackingManagers == null)
										this._nonRootCurrencyTrackingManagers = new WeakList<RecordManager>();
									else
										alreadyTracked = this._nonRootCurrencyTrackingManagers.Contains(rm);

									if (false == alreadyTracked)
									{
										// explicitly track this nested record manager
										//
										rm.WireCollectionViewEvents();
										this._nonRootCurrencyTrackingManagers.Add(rm);
									}
								}
							}
						}
					}

					// Tracked nested managers that have left the active record chain are unwired.
					// They are collected first and removed afterwards, so the list is not changed
					// during the foreach.
					if (this._nonRootCurrencyTrackingManagers != null && this._nonRootCurrencyTrackingManagers.Count > 0)
					{
						List<RecordManager> removedFromChain = null;
						foreach (RecordManager rm in this._nonRootCurrencyTrackingManagers)
						{
							if (rm.IsInActiveRecordChain == false)
							{
								if (removedFromChain == null)
									removedFromChain = new List<RecordManager>();

								removedFromChain.Add(rm);
							}
						}

						if (removedFromChain != null)
						{
							int count = removedFromChain.Count;
							for (int i = 0; i < count; i++)
							{
								RecordManager rm = removedFromChain[i];
								this._nonRootCurrencyTrackingManagers.Remove(rm);
								rm.UnwireCollectionViewEvents();
							}
						}
					}
				}
			}
			finally
			{
				this._recordOrCellBeingActivated = null;
			}
		}
		#endregion //SetActiveRecord	
    
		#region SetDefaultValue
		/// <summary>
		/// Looks up the target type's style, from the presenter's default resources or from generic
		/// resources when dp is null. It copies sourceProperty's setter value from that style onto
		/// targetProperty, optionally falling back to targetProperty's own setter. Returns false
		/// when there is no style or no value was set.
		/// </summary>
		internal static bool SetDefaultValue(DataPresenterBase dp, FrameworkElement target, DependencyProperty targetProperty, DependencyProperty sourceProperty, bool extractTargetPropifSourceNotFound)
		{
			Style targetStyle;

			if (dp != null)
			{
				targetStyle = dp.GetDefaultResource(target.GetType(), false) as Style;
			}
			else
			{
				targetStyle = GetGenericResource(target.GetType()) as Style;
			}

			bool propertySet = false;

			if (null != targetStyle)
			{
				propertySet = Utilities.SetPropertyFromStyle(target, targetProperty, targetStyle, sourceProperty, true);

				if (!propertySet && extractTargetPropifSourceNotFound)
					propertySet = Utilities.SetPropertyFromStyle(target, targetProperty, targetStyle, targetProperty, true);
			}

			return propertySet;
		}
		#endregion //SetDefaultValue	
    
		#region SetFieldDragManagerHelper
		internal void SetFieldDragManagerHelper(FieldDragManager fieldDragManager)
		{
			// Every registered field chooser is told about the change so it can update its
			// dragging-from-presenter state.
			this._fieldDragManager = fieldDragManager;

			WeakList<FieldChooser> list = this._registeredFieldChoosers;
			if (list != null)
			{
				foreach (FieldChooser fc in list)
					fc.UpdateIsDraggingItemFromDataPresenter();
			}
		}
		#endregion //SetFieldDragManagerHelper	

		#region ShouldDeactivateRecordContainer
		/// <summary>
		/// Special records are never deactivated. Any other record is deactivated when containers
		/// are retained permanently, or when its layout was initialized after the data source
		/// change, its initial record is loaded and the record is still valid.
		/// </summary>
		internal bool ShouldDeactivateRecordContainer(Record record)
		{
			// containers of special records are not cached
			//
			if (!record.IsSpecialRecord)
			{
				if (this._cachedRecordContainerRetentionMode == RecordContainerRetentionMode.RetainDeactivatedContainersPermanently)
					return true;

				if (record.FieldLayout.HasBeenInitializedAfterDataSourceChange && record.FieldLayout.IsInitialRecordLoaded && record.IsStillValid)
					return true;
			}

			return false;
		}
		#endregion //ShouldDeactivateRecordContainer

		#region StartFieldDragHelper
		/// <summary>
		/// Finds the LabelPresenter under the event source, or failing that under the mouse
		/// position. It starts a drag only when that label belongs to the given field, and returns
		/// whether the drag started.
		/// </summary>
		internal bool StartFieldDragHelper(Field field, System.Windows.Input.MouseEventArgs e)
		{
			DependencyObject d = e.Source as DependencyObject;
			LabelPresenter lp = d != null ? Utilities.GetAncestorFromType(d, typeof(LabelPresenter), true) as LabelPresenter : null;
			
			// if the source doesn't indicate the LabelPresenter then hit test
			// at the mouse position
			//
			if ( lp == null)
			{
				d = this.InputHitTest(e.GetPosition(this)) as DependencyObject;
				lp = d != null ? Utilities.GetAncestorFromType(d, typeof(LabelPresenter), true) as LabelPresenter : null;
			}

			if ( lp != null && lp.Field == field && lp.StartDragHelper(e, false))
				return true;

			return false;
		}
		#endregion //StartFieldDragHelper

		#region SuspendEndEditOnScroll

		internal void SuspendEndEditOnScroll()
		{
			// Must be balanced by ResumeEndEditOnScroll; nested suspends stack.
			this._endEditOnScrollSuspendCount++;
		}
		#endregion //SuspendEndEditOnScroll	
	
		#region SuspendInitializeRecordFor
		/// <summary>
		/// Suspends the async calling of InitializeRecord. Returns true if it was previously suspended for the specified record, false otherwise.
		/// </summary>
		/// <param name="record">The <see cref="Record"/> for which to call <see cref="DataPresenterBase.InitializeRecord"/> when it is re-resumed. If this parameter is null, this method ignores this call.</param>
		/// <returns>True if it was previously suspended for the specified record, false otherwise.</returns>
		internal bool SuspendInitializeRecordFor(Record record)
		{
			// If nothing is suspended, the record becomes the top. A record that is already the
			// top or in the list returns true without being reordered.
			if (this._initializeRecordSuspendedFor == null)
				this._initializeRecordSuspendedFor = record;
			else
			{
				if (record == this._initializeRecordSuspendedFor)
					return true;

				if (this._initializeRecordSuspendedFor_List == null)
				{
					this._initializeRecordSuspendedFor_List = new List<Record>();
				}
				else if (this._initializeRecordSuspendedFor_List.Contains(record))
					return true;

				// The previous top is pushed onto the list and the new record becomes the top.
				this._initializeRecordSuspendedFor_List.Add(this._initializeRecordSuspendedFor);
				this._initializeRecordSuspendedFor = record;
			}

			return false;
		}
		#endregion //SuspendInitializeRecordFor	
    
		#region SynchronizeIsImeEnabledWithActiveCellEditor
		/// <summary>
		/// Copies the active cell editor's IME enabled flag and preferred state onto the cell
		/// presenter, record presenter, this control and the record's cell area. It does nothing
		/// when the control is not initialized, there is no active cell or field, auto edit mode is
		/// off, or no record or cell presenter is found.
		/// </summary>
		internal void SynchronizeIsImeEnabledWithActiveCellEditor(RecordPresenter rp)
		{
			// We need to report the InputMethod information for the active cell editor up to the top level.
			//
			if (this.IsInitialized == false || this._activeCell == null)
				return;

			Field field = this._activeCell.Field;

			if (field == null)
				return;

			if (field.IsAutoEditModeEnabledResolved == false)
				return;

			if (rp == null)
				rp = RecordPresenter.FromRecord(this._activeCell.Record);

			if (rp == null)
				return;

			CellValuePresenter cvp = CellValuePresenter.FromCell(this._activeCell);

			// fall back to the template record's cell value presenter
			//
			if (cvp == null)
				cvp = field.Owner.TemplateDataRecordCache.GetCellValuePresenter(field);

			if (cvp == null)
				return;

			ValueEditor editor = cvp.Editor;

			if (editor != null)
			{
				bool isImeEnabled = InputMethod.GetIsInputMethodEnabled(editor);
				InputMethodState preferredImeState = InputMethod.GetPreferredImeState(editor);

				SynchronizeImeStateHelper(cvp, isImeEnabled, preferredImeState);
				SynchronizeImeStateHelper(rp, isImeEnabled, preferredImeState);
				SynchronizeImeStateHelper(this, isImeEnabled, preferredImeState);

				RecordCellAreaBase area = rp.CellArea;
				if (area != null)
					SynchronizeImeStateHelper(area, isImeEnabled, preferredImeState);
			}
		}

		private static void SynchronizeImeStateHelper(DependencyObject dpo, bool isImeEnabled, InputMethodState preferredImeState)
		{
			// SetCurrentValue changes the effective value without replacing an existing binding or
			// local value source.
			dpo.SetCurrentValue(InputMethod.IsInputMethodEnabledProperty, isImeEnabled);
			dpo.SetCurrentValue(InputMethod.PreferredImeStateProperty, preferredImeState);
		}
		#endregion // SynchronizeIsImeEnabledWithActiveCellEditor

		#region ToggleFieldGroupIsCollapsed
		internal void ToggleFieldGroupIsCollapsed(FieldGroup group, bool addToUndo)
		{
			// The group is toggled first, then the event for its new state is raised. The undo
			// action is recorded only when requested and undo is enabled.
			group.IsCollapsed = !group.IsCollapsed;

			if (group.IsCollapsed)
				this.RaiseFieldGroupCollapsed(new FieldGroupCollapsedEventArgs(group));
			else
				this.RaiseFieldGroupExpanded(new FieldGroupExpandedEventArgs(group));

			if (addToUndo && this.IsUndoEnabled)
				this.History.AddUndoActionInternal(new FieldGroupExpansionAction(group));
		}
		#endregion //ToggleFieldGroupIsCollapsed	
    
		#region ToggleFocusAsync

		/// <summary>
		/// Only while the active cell is editing: it records the focused text box's selection,
		/// moves focus to the presenter now, and queues RefocusActiveCell at Render priority to
		/// restore focus and the selection. The selection values stay null when no text box has
		/// focus.
		/// </summary>
		internal void ToggleFocusAsync()
		{
			Cell cell = this.ActiveCell;

			if (cell != null && cell.IsInEditMode)
			{
				// remember the selection of the focused text box so it can be restored
				Nullable<int> selectionStart = default(Nullable<int>);
				Nullable<int> selectionLength = default(Nullable<int>);
				TextBox textBox = GetActiveCellTextBoxWithFocus();

				if (textBox != null)
				{
					selectionStart = textBox.SelectionStart;
					selectionLength = textBox.SelectionLength;
				}

				this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new RefocusActiveCellDelegate(this.RefocusActiveCell), selectionStart, selectionLength);

				this.Focus();
			}
		}
		#endregion //ToggleFocusAsync	

		#region VerifyCurrentPanel
		/// <summary>
		/// Returns the record list control's current panel, or null when there is no list control.
		/// Panel settings are cached again when the panel differs from the panel recorded in the
		/// existing settings.
		/// </summary>
		internal System.Windows.Controls.Panel VerifyCurrentPanel()
		{
			if ( this._currentRecordListControl == null)
				return null;

			ListBoxPanelSettings panelSettings = GetPanelSettings(this._currentRecordListControl);

			// check to see if the panel has changed
			Panel panel = this._currentRecordListControl.Panel;

			if ( panel != null)
			{
				if (null != panelSettings && panelSettings.Panel == panel)
					return panel;

				if ( panel != null)
					CachePanelSettings(panel, this._currentRecordListControl);
			}

			return panel;
		}

		/// <summary>
		/// Used only while no current panel is known. It finds the items host from the container,
		/// or from the item, and caches settings for its owning ItemsControl when none are cached
		/// or the cached ones have no panel.
		/// </summary>
		internal void VerifyCurrentPanel(object item, DependencyObject container)
		{
			if (null != this.CurrentPanel)
				return;

			Visual visual = container as Visual;

			if (null == visual)
				visual = item as Visual;
			
			Panel panel = null;

			if (null != visual)
				panel = Utilities.GetItemsHostFromItem(visual) as Panel;

			if (null != panel)
			{
				ListBoxPanelSettings panelSettings = null;

				ItemsControl ic = ItemsControl.GetItemsOwner(panel);

				if (ic != null)
				{
					panelSettings = DataPresenterBase.GetPanelSettings(ic);

					if (panelSettings == null || panelSettings.Panel == null)
						this.CachePanelSettings(panel, ic);
				}
			}
		}
		#endregion // VerifyCurrentPanel	
	
		#region VerifyInternalRecords
		/// <summary>
		/// A flat view gets a FlatScrollRecordsCollection over the current record manager, rebuilt
		/// only when the manager has changed. Other views bind InternalRecords one way to
		/// ViewableRecords.
		/// </summary>
		internal void VerifyInternalRecords()
		{
			ViewBase viewInternal = this.CurrentViewInternal;

			if (viewInternal == null)
				return;

			bool isFlatView = this.IsFlatView;

			ViewableRecordCollection oldInternalRecords = this.ViewableRecords;
			RecordManager recordManager = this.RecordManager;


			if (isFlatView)
			{
				FlatScrollRecordsCollection flatRecords = this.InternalRecords as FlatScrollRecordsCollection;

				if (flatRecords != null && flatRecords.RecordManager == recordManager)
					return;

				base.SetValue(DataPresenterBase.InternalRecordsProperty, new FlatScrollRecordsCollection(recordManager));
			}
			else
			{
				this.SetBinding(DataPresenterBase.InternalRecordsProperty, Utilities.CreateBindingObject(DataPresenterBase.ViewableRecordsProperty, BindingMode.OneWay, this));
			}
		}
		#endregion //VerifyInternalRecords	
    
		#region VerifyOperationIsAllowed

		/// <summary>
		/// Maps the event args type to a UIOperation, where the first matching type wins. Unknown
		/// args types and unlisted position change reasons are allowed. When the operation is not
		/// allowed, the args are cancelled, either as CancelableRoutedEventArgs or as
		/// EditModeStartingEventArgs, and false is returned.
		/// </summary>
		internal bool VerifyOperationIsAllowed(RoutedEventArgs args)
		{
			UIOperation operation;

			if (args is EditModeStartingEventArgs)
				operation = UIOperation.Edit;
			else if (args is FieldPositionChangingEventArgs)
			{
				FieldPositionChangingEventArgs positionArgs = args as FieldPositionChangingEventArgs;

				switch (positionArgs.ChangeReason)
				{
					case FieldPositionChangeReason.Moved:
						operation = UIOperation.FieldMoving;
						break;
					case FieldPositionChangeReason.Hidden:
					case FieldPositionChangeReason.Displayed:
						operation = UIOperation.FieldVisibility;
						break;
					case FieldPositionChangeReason.Fixed:
					case FieldPositionChangeReason.Unfixed:
						operation = UIOperation.FieldFixing;
						break;
					default:
						return true;
				}
			}
			else if (args is GroupingEventArgs)
			{
				operation = UIOperation.FieldGrouping;
			}
			else if (args is RecordsDeletingEventArgs)
			{
				operation = UIOperation.DeleteRecord;
			}
			else if (args is RecordFixedLocationChangingEventArgs)
			{
				operation = UIOperation.RecordFixing;
			}
			else if (args is RecordFilterChangingEventArgs)
			{
				operation = UIOperation.RecordFiltering;
			}
			else if (args is RecordExpandingEventArgs || args is RecordCollapsingEventArgs)
			{
				operation = UIOperation.RecordExpandCollapse;
			}
			else if (args is SummarySelectionControlOpeningEventArgs)
			{
				operation = UIOperation.FieldSummaries;
			}
			else if (args is SortingEventArgs)
			{
				operation = UIOperation.FieldSorting;
			}
			else if ( args is ClipboardPastingEventArgs )
			{
				operation = UIOperation.Paste;

			}
			else
				return true;

			if (this.VerifyOperationIsAllowed(operation) == true)
				return true;

			CancelableRoutedEventArgs cancelableEventArgs = args as CancelableRoutedEventArgs;
			if (cancelableEventArgs != null)
				cancelableEventArgs.Cancel = true;
			else
			{
				EditModeStartingEventArgs editModeEventArgs = args as EditModeStartingEventArgs;
				if (editModeEventArgs != null)
					editModeEventArgs.Cancel = true;
			}

			return false;
		} 
		#endregion //VerifyOperationIsAllowed

		#endregion //Internal Methods	
	}
}
