/*
 * Keeps the presenter's derived state in step with its data and selection. It runs queued field
 * auto-sizing and cells-in-view notifications on the dispatcher. It turns a requested list of data
 * items into a record selection and writes the current selection back to SelectedDataItem and
 * SelectedDataItems. It also builds the template's content-site grid with its group-by and data
 * areas, and subscribes to the data source root list's change notifications. Selection by data
 * items runs in order: SetSelectedDataItemsExternal stores a pending request,
 * ProcessPendingSelectedDataItems matches and selects records, and SetSelectedDataItemsInternal
 * syncs the properties. VerifyGroupByAreaLocation does nothing until VerifyContentSiteGrid has
 * stored the content-site grid.
 */
#pragma warning disable 219, 1591


using System;
using System.ComponentModel;
using System.Windows;
using System.Collections.Specialized;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections;
using Infragistics.Windows.Helpers;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Automation.Peers;
using Infragistics.Windows.Reporting;
using Infragistics.Controls;
using Infragistics.Windows.Resizing;
using Infragistics.Windows.Selection;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Commands;
using Infragistics.Windows.Scrolling;
using Infragistics.Windows.DataSources;
using Infragistics;
using Infragistics.Windows.DataPresenter.Internal;


namespace Infragistics.Windows.DataPresenter
{
	#region DataPresenterBase

	/// <summary>
	/// The base class for all XamDataPresenter-based products.
	/// </summary>
	public abstract partial class DataPresenterBase : IGControlBase, IResizeHost, ISelectionHost, ICommandHost, IDeferredScrollHost, IViewPanelInfo, IAutoResizeHost, IWeakEventListener, ISupportScrollHelper, IEmbeddedVisualPaginatorFactory, IAsyncPagingDataSourceConsumer, IComplexFocusableControl
    {
		#region Private Methods

		/// <summary>
		/// Runs the queued field auto-size work synchronously. It returns early when no layouts are
		/// queued or when a run is already in progress, so a call made during processing does not
		/// re-enter. Layouts queued during that time go into a new list, which SetupAsyncAutoSize
		/// schedules at the end.
		/// </summary>
		private void ProcessPendingAutoSizeOperations()
		{
			if ( !GridUtilities.HasItems(_fieldLayoutsAutoSizePending))  
				return;

			if ( _processingFieldAutoSize )
				return;

			this._processingFieldAutoSize = true;

			try
			{
				// The item walk and the viewable-record transfer both work on the queued list
				// before it is detached below.
				AutoSizeFieldLayoutInfo.WalkAllRecordItems(_fieldLayoutsAutoSizePending);

				AutoSizeFieldLayoutInfo.TransferViewableRecords(_fieldLayoutsAutoSizePending);

				int count = this.ViewableRecords.ScrollCount;

				// A dispatcher callback queued by SetupAsyncAutoSize may still be waiting; it is
				// aborted because this call does the work now, and the finally clears the handle
				// so a new callback can be scheduled.
				if (this._pendingFieldAutoSize != null && this._pendingFieldAutoSize.Status == System.Windows.Threading.DispatcherOperationStatus.Pending)
					this._pendingFieldAutoSize.Abort();

				// The list is detached before processing so anything queued while processing lands
				// in a fresh list instead of the one being walked.
				List<FieldLayout> layoutsPending = _fieldLayoutsAutoSizePending;
				_fieldLayoutsAutoSizePending = null;

				RecordsInViewHelper helper = new RecordsInViewHelper(this);

				AutoSizeFieldLayoutInfo.ProcessPendingOperations(layoutsPending, helper);
			}
			finally
			{
				// Both are reset in finally so an exception from processing does not leave the
				// re-entrancy flag set and block later runs.
				this._processingFieldAutoSize = false;
				this._pendingFieldAutoSize = null;
			}

			// if any layouts were queued while processing then set up to do it asynchronously
			this.SetupAsyncAutoSize();
		}

		/// <summary>
		/// Applies the request stored in _pendingSelectedDataItemsOperation, which is either an
		/// object[] of data items to select or DBNull.Value meaning clear. Until a data source
		/// exists and the control is initialized nothing happens, and the request stays pending.
		/// The finally drops the request and, when a selection was applied or a non-null list
		/// matched nothing, syncs the properties through SetSelectedDataItemsInternal.
		/// </summary>
		private void ProcessPendingSelectedDataItems()
		{
			if (this.DataSource == null || !this.IsInitialized)
				return;

			bool done = false;

			// DBNull.Value yields null here, so items is null for a clear request.
			object[] items = _pendingSelectedDataItemsOperation as object[];
			try
			{
				DataRecord[] matchingRecords = this.GetRecordsFromDataItems(items, true);
				int count = matchingRecords != null ? matchingRecords.Length : 0;

				if (count == 0)
				{
					this.ClearSelectedRecords();
					this.ClearSelectedCells();
					// With no matches, a non-null list still counts as done, so SelectedDataItems
					// is rewritten from the now-empty selection. A clear request instead nulls
					// both properties directly and returns, still passing through finally to drop
					// the request.
					done = items != null;

					if (done == false)
					{
						this._previousSelectedRecord = null;

						this.SetCurrentValue(DataPresenterBase.SelectedDataItemProperty, null);
						this.SetCurrentValue(DataPresenterBase.SelectedDataItemsProperty, null);

						// ok - we're out of here so get out of the method
						return;
					}
				}
				else
				{
					// The last matched record becomes the pivot record; e.g. matches [r1, r2, r3]
					// pivot on r3.
					this.SetPivotMember(ref _pivotRecord, matchingRecords[count - 1]);

					// The holder starts empty, so previously selected cells are not carried over,
					// while selected fields are copied in below.
					SelectedItemHolder selected = new SelectedItemHolder(this);
					selected.Records.InternalAddRange(matchingRecords);

					// maintain any selected fields
					if (this._selectedItems != null && this._selectedItems.HasFields == true)
						selected.Fields.InternalAddRange(this._selectedItems.Fields);

					// if the _lastSelectedDataItemPropertySet variable is non-null then we should set the opposite property
					// in case it was manually changed and is different than the one we've actually changed it to
					if (this._lastSelectedDataItemPropertySet != null)
					{
						object[] selectedGridRows = _pendingSelectedDataItemsOperation as object[];
						if (selectedGridRows != null && selectedGridRows.Length > 0)
						{
							// The property set last is left alone and the other is derived from
							// the request. After SelectedDataItem was set, SelectedDataItems
							// receives the whole array; otherwise SelectedDataItem receives its
							// first element.
							bool lastEventWasSingleProp = _lastSelectedDataItemPropertySet == DataPresenterBase.SelectedDataItemProperty;

							DependencyProperty propToSet = lastEventWasSingleProp ? DataPresenterBase.SelectedDataItemsProperty : DataPresenterBase.SelectedDataItemProperty;
							object valueToSet = propToSet == DataPresenterBase.SelectedDataItemProperty ? selectedGridRows[0] : selectedGridRows;

							// Use SetCurrentValue so a bound property will not be broken
							this.SetCurrentValue(propToSet, valueToSet);
						}
					}
					
					// Only when SelectNewSelection accepts the new selection is it marked done;
					// then the ancestors of each matched record that ended up selected are
					// expanded.
					if (this.SelectNewSelection(typeof(Record), selected))
					{
						done = true;

						for (int i = 0; i < count; i++)
						{
							DataRecord record = matchingRecords[i];

							if (record != null && record.IsSelected)
								record.EnsureAncestorsAreExpanded();
						}
					}
				}
			}
			finally
			{
				// Cleared before the sync so VerifyPendingSelectedDataItems sees no pending
				// request and SetSelectedDataItemsInternal does not return early.
				_pendingSelectedDataItemsOperation = null;

				if (done)
				{
					this.SetSelectedDataItemsInternal();
				}
			}
		}

		/// <summary>
		/// Replaces the control that is currently in the data area (e.g. the RecordsControl) of the content site.
		/// </summary>
		/// <param name="newDataAreaContent">The new content.</param>
		private void ReplaceDataAreaContent(FrameworkElement newDataAreaContent)
		{
			// The old content's index is reused so the new content takes the same slot among the
			// grid's children; if the old content was not in the grid, the new one is only stored
			// and not added.
			int index = _dataAreaGrid.Children.IndexOf(_contentSiteDataAreaContent);

			if (index >= 0)
			{
				_dataAreaGrid.Children.Remove(_contentSiteDataAreaContent);
			}

			_contentSiteDataAreaContent = newDataAreaContent;

			if (index >= 0)
			{
				_dataAreaGrid.Children.Insert(index, _contentSiteDataAreaContent);
			}
		}

		/// <summary>
		/// Pushes the default field layout's record filters to an async paging data source, and
		/// only when that layout resolves filter evaluation to the collection view. Only filters
		/// with conditions are sent, each as field name, field data type and condition group. The
		/// list may be empty and is still passed, together with the layout's resolved logical
		/// operator.
		/// </summary>
		private void ProcessRecordFilterChangeForAsyncPagingDataSource()
		{
			if (this.IsDataSourceAsyncPaging == false ||
				this.DefaultFieldLayout.FilterEvaluationModeResolved != FilterEvaluationMode.UseCollectionView)
				return;

			var filters = new List<Tuple<string, Type, ConditionGroup>>();

			FieldLayout layout = this.DefaultFieldLayout;

			foreach (RecordFilter recordFilter in layout.RecordFilters)
			{
				if (recordFilter.HasConditions)
					filters.Add(new Tuple<string, Type, ConditionGroup>(recordFilter.FieldName, recordFilter.Field.DataType, recordFilter.Conditions));
			}

			this.AsyncPagingDataSource.OnFilterCriteriaChanged(filters, layout.RecordFiltersLogicalOperatorResolved);

		}

		/// <summary>
		/// Calls <see cref="VisibleDataBlock.RaiseCellsInViewChanged"/> asynchronously.
		/// </summary>
		internal void RaiseCellsInViewChangedAsyncHelper()
		{
			// The pending flag merges repeated requests into one Background-priority callback;
			// e.g. ten calls before the dispatcher gets to it raise the event once. The flag is
			// set only after a callback was actually queued.
			if (this._pendingRaiseCellsInViewChangedAsyncHelperHandler == false && this.ShouldRaiseCellsInViewChanged == true)
			{
				Dispatcher dispatcher = this.Dispatcher;

				if (dispatcher != null)
				{
					dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new GridUtilities.MethodDelegate(RaiseCellsInViewChangedAsyncHelperHandler));
					this._pendingRaiseCellsInViewChangedAsyncHelperHandler = true;
				}
			}
		}


		private void RaiseCellsInViewChangedAsyncHelperHandler()
		{
			// Cleared before raising so a request made while the event is being handled queues a
			// fresh callback.
			this._pendingRaiseCellsInViewChangedAsyncHelperHandler = false;

			// this seems to be able to have been turned off in between the BeginInvoke call
			// an the time this callback is procesed.
			//
			if (this.ShouldRaiseCellsInViewChanged == true)
			    VisibleDataBlock.RaiseCellsInViewChanged( this );
		}

		/// <summary>
		/// Refocuses the active cell only while the presenter itself has keyboard focus. It then
		/// reapplies the caller's text selection to the cell's focused TextBox; a null argument
		/// leaves that part of the selection as it is.
		/// </summary>
		private void RefocusActiveCell(int? selectionStart, int? selectionLength)
		{
			Cell activeCell = this.ActiveCell;
			if (activeCell != null && this.IsFocused)
			{
				activeCell.FocusIfActive();

				System.Windows.Controls.TextBox activeCellTextBox = this.GetActiveCellTextBoxWithFocus();
				if (activeCellTextBox != null)
				{
					if (selectionStart.HasValue)
					{
						activeCellTextBox.SelectionStart = (int)selectionStart;
					}
					if (selectionLength.HasValue)
					{
						activeCellTextBox.SelectionLength = (int)selectionLength;
					}
				}
			}
		}

		/// <summary>
		/// Does nothing without a default field layout; otherwise it bumps the sort versions on the
		/// field layouts and queues regeneration of the generated styles.
		/// </summary>
		private void RefreshFieldLayout()
		{
			FieldLayout layout = this.DefaultFieldLayout;

			if (layout != null)
			{
				this.FieldLayouts.BumpSortVersions();

				this.InvalidateGeneratedStylesAsync(true);
			}
		}

		/// <summary>
		/// Dispatches on the item's runtime type; an item that is not a record, cell or field is
		/// ignored.
		/// </summary>
		private void RemoveFromSelectedCollection(DataPresenterBase.SelectedItemHolder selected, ISelectableItem item)
		{
			if (item is Record)
				selected.Records.Remove( item as Record );
			else
			if (item is Cell)
				selected.Cells.Remove( item as Cell );
			else
			if (item is Field)
				selected.Fields.Remove( item as Field );
		}


		/// <summary>
		/// Selects the first or last displayed DataRecord of the current panel as if by keyboard,
		/// so the record's selection strategy interprets the shift and control flags. Without a
		/// panel implementing IViewPanel, a displayed record or a strategy, nothing happens.
		/// </summary>
		private void SelectFirstOrLastDisplayedRecord(bool first, bool shiftKeyDown, bool ctlKeyDown)
		{
			// Guard against the panel not being valid for this operation.
			IViewPanel panelInfo = this.CurrentPanel as IViewPanel;

			if (null == panelInfo)
				return;

			Record record = first
				? panelInfo.GetFirstDisplayedRecord(typeof(DataRecord))
				: panelInfo.GetLastDisplayedRecord(typeof(DataRecord));

			if (record != null)
			{
				SelectionStrategyBase strategy = ((ISelectionHost)this).GetSelectionStrategyForItem(record);

				if (strategy != null)
					strategy.SelectItemViaKeyboard(record, shiftKeyDown, ctlKeyDown, false);
			}
		}	

		private void SetSelectedDataItemsExternal(object[] newItems)
		{
			// Null already means no pending request, so a clear request is encoded as DBNull.Value
			// and decoded back in ProcessPendingSelectedDataItems.
			this._pendingSelectedDataItemsOperation = newItems == null ? DBNull.Value : (object)newItems;

			this.ProcessPendingSelectedDataItems();
		}

		/// <summary>
		/// Writes the current selection back to SelectedDataItems and SelectedDataItem, keeping
		/// _isSettingSelectedDataItems true across the property writes. When
		/// VerifyPendingSelectedDataItems reports that the pending request already matches the
		/// selected records, it returns at once and touches neither property.
		/// </summary>
		private void SetSelectedDataItemsInternal()
		{
			if (this.VerifyPendingSelectedDataItems())
				return;

			this._isSettingSelectedDataItems = true;
			try
			{
				SelectedDataItemsScope selectedDataItemsScope = this.SelectedDataItemsScope;

				// SelectedDataItems is rewritten only for these two scopes; the return still runs
				// the finally, so SelectedDataItem is updated in every scope.
				if (selectedDataItemsScope != SelectedDataItemsScope.RecordsOnly && 
					selectedDataItemsScope != SelectedDataItemsScope.RecordsOrCells)
					return;

				object[] oldSynchronizedItems = this.SelectedDataItems;
				int oldSelectionCount = oldSynchronizedItems != null ? oldSynchronizedItems.Length : 0;
				List<object> newItems = null;
				bool changed = false;

				if (this._selectedItems != null)
				{
					if (this._selectedItems.HasRecords)
					{
						SelectedRecordCollection currentSelectedRecords = this._selectedItems.Records;
						int count = currentSelectedRecords.Count;

						// If the counts are not equal then our arrays are changed.
						// Otherwise check the existing values against the values of the items being set below.
						changed = oldSelectionCount != count;

						newItems = new List<object>(count);

						// Items are compared by reference at the same index; e.g. old [a, b] and
						// new [a, c] differ at index 1. A selected record that is not a DataRecord
						// is skipped but forces a change.
						for (int i = 0; i < count; i++)
						{
							DataRecord record = currentSelectedRecords[i] as DataRecord;

							if (record != null)
							{
								object item = record.DataItem;

								newItems.Add(item);

								if (!changed)
								{
									changed = item != oldSynchronizedItems[i];
								}
							}
							else
							{
								changed = true;
							}
						}
					}
					else if (selectedDataItemsScope == SelectedDataItemsScope.RecordsOrCells &&
						this._selectedItems.HasCells)
					{
						// Each selected cell's record contributes its data item once, in order of
						// first appearance; e.g. cells from records A, A, B, A yield [A, B].
						newItems = new List<object>();
						SelectedCellCollection currentSelectedCells = this._selectedItems.Cells;
						int count = currentSelectedCells.Count;

						HashSet<DataRecord> handledRecords = new HashSet<DataRecord>();
						DataRecord prevRecord = null;
						for (int i = 0; i < count; i++)
						{
							DataRecord record = currentSelectedCells[i].Record;

							// Optimization - if multiple cells from the same record are selected we only add that
							// data item once to the selected items collection. A simple object comparision
							// will short-circuit most of the cases where a cell from the same record follows
							// another cell from the same record. If there are gaps, we add a HashSet of records
							// and still add the record only if it has not yet been handled.
							if (record != prevRecord)
							{
								prevRecord = record;

								if (!handledRecords.Contains(record))
								{
									handledRecords.Add(record);

									object item = record.DataItem;

									newItems.Add(item);

									// Calculate a changed flag based on whether we have more selected records now than previously OR
									// if the item we are now speifying differs than the same item on the "previous" selected data items list.
									//
									if (!changed)
									{
										// The count check runs first, so when it fails the new
										// count is at most the old one and the old array is
										// indexed only within its length.
										changed = newItems.Count > oldSelectionCount ||
											item != oldSynchronizedItems[newItems.Count - 1];
									}
								}
							}
						}
					}
				}

				if (changed == false)
				{
					// Covers what the loops cannot detect: fewer new items than old (e.g. old [a,
					// b, c], new [a, b]), or no records or cells selected while old items exist,
					// which sets SelectedDataItems to null.
					changed = newItems != null ? newItems.Count != oldSelectionCount : oldSelectionCount > 0;
				}
			
				if ( changed )
				{
					object[] newItemArray = newItems != null ? newItems.ToArray() : null;
					this.SetCurrentValue(DataPresenterBase.SelectedDataItemsProperty, newItemArray);
				}
			}
			finally
			{
				// SelectedDataItem keeps its value while the record it came from is still
				// selected, or still has selected cells. Otherwise it moves to the first
				// DataRecord among the selected records or to the record of the first selected
				// cell, or to null when nothing is selected. The chosen record is held weakly in
				// _previousSelectedRecord.
				DataRecord lastSelectedRecord = null;
				DataRecord prevSelRec = Infragistics.CoreUtilities.GetWeakReferenceTargetSafe(this._previousSelectedRecord) as DataRecord;
				bool setSelectedItemProperty = false;
				if (this._selectedItems != null)
				{
					if (this._selectedItems.HasRecords)
					{
						{
							setSelectedItemProperty = prevSelRec != null && prevSelRec.IsSelected;
							if (!setSelectedItemProperty)
							{
								SelectedRecordCollection selectedRecords = this._selectedItems.Records;
								// Finds the first DataRecord in the collection; e.g. [non-data
								// record, dataRec] picks dataRec.
								for (int i = selectedRecords.Count, j = 0; j < i; j++)
								{
									lastSelectedRecord = selectedRecords[j] as DataRecord;
									if (lastSelectedRecord != null)
										break;
								}
							}
						}
					}
					else if (this._selectedItems.HasCells)
					{
						if (prevSelRec != null)
							setSelectedItemProperty = prevSelRec.HasSelectedCells;

						if (setSelectedItemProperty == false)
						{
							SelectedCellCollection selectedCells = this._selectedItems.Cells;
							lastSelectedRecord = selectedCells[0].Record;
						}
					}
				}
				if (!setSelectedItemProperty)
				{
					if (lastSelectedRecord != null)
					{
						this._previousSelectedRecord = new WeakReference(lastSelectedRecord);
						base.SetCurrentValue(DataPresenterBase.SelectedDataItemProperty, lastSelectedRecord.DataItem);
					}
					else
					{
						this._previousSelectedRecord = null;
						base.SetCurrentValue(DataPresenterBase.SelectedDataItemProperty, null);
					}
				}

				this._isSettingSelectedDataItems = false;
			}
		}

		/// <summary>
		/// Queues one Normal-priority dispatcher callback to run the auto-size work and wires
		/// LayoutUpdated to OnLayoutUpdated. It skips this while a run is in progress, when nothing
		/// is queued, or when a callback is already waiting.
		/// </summary>
		private void SetupAsyncAutoSize()
		{
			if ( _processingFieldAutoSize )
				return;

			if ( this._fieldLayoutsAutoSizePending == null || this._fieldLayoutsAutoSizePending.Count == 0 )
				return;

			if ( this._pendingFieldAutoSize != null )
				return;

			_pendingFieldAutoSize = this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(OnPerformFieldAutoSize), null);

			this.WireLayoutUpdated(new GridUtilities.MethodDelegate(this.OnLayoutUpdated));
		}

		/// <summary>
		/// Decides whether a sibling field item should resize along with the resized item on one
		/// axis, using the two fields' grid positions. A sibling whose span ends in the same column
		/// or row as the target qualifies directly; e.g. target column 2 span 2 and sibling column
		/// 1 span 3 both end at 4. A sibling that starts at or before the target and ends past it
		/// qualifies only if its rendered bounds also cover the resizable element on that axis.
		/// </summary>
		private bool ShouldResizeSiblingField(FrameworkElement resizableItem, DataItemPresenter siblingFieldItem, bool resizeInXAxis, 
							ref Field.FieldGridPosition targetPosition, ref Field.FieldGridPosition siblingPosition)
		{
			bool relatedSiblingFound = false;
			bool siblingContainedWithinResizable = false;

			if ( resizeInXAxis )
			{
				if ( siblingPosition.Column + siblingPosition.ColumnSpan == targetPosition.Column + targetPosition.ColumnSpan )
				{
					// this is an obvious match since the resized item and the sibling field item stop in the same column
					relatedSiblingFound = true;
				}
				else if ( siblingPosition.Column <= targetPosition.Column && 
						  siblingPosition.Column + siblingPosition.ColumnSpan > targetPosition.Column + targetPosition.ColumnSpan )
				{
					// otherwise see if the sibling field item is within the resized item
					relatedSiblingFound = true;
					siblingContainedWithinResizable = true;
				}
			}
			else
			{
				if ( siblingPosition.Row + siblingPosition.RowSpan == targetPosition.Row + targetPosition.RowSpan )
				{
					// this is an obvious match since the resized item and the sibling field item stop in the same row
					relatedSiblingFound = true;
				}
				else if ( siblingPosition.Row <= targetPosition.Row && 
						  siblingPosition.Row + siblingPosition.RowSpan > targetPosition.Row + targetPosition.RowSpan )
				{
					// otherwise see if the sibling field item is within the resized item
					relatedSiblingFound = true;
					siblingContainedWithinResizable = true;
				}
			}

			if ( relatedSiblingFound )
			{
				if ( siblingContainedWithinResizable == false )
					return true;

				Point oldPoint = new Point();
				Point origSize = new Point(resizableItem.ActualWidth, resizableItem.ActualHeight);

				// The sibling's own origin and its bottom-right corner are translated into the
				// resizable element's coordinates. The sibling covers the element when the first
				// is at or before 0 and the second at or past the element's actual width or
				// height.
				Point relativePosition = siblingFieldItem.TranslatePoint(oldPoint, resizableItem);

				Point oppositeCorner = siblingFieldItem.TranslatePoint(new Point(siblingFieldItem.ActualWidth, siblingFieldItem.ActualHeight), resizableItem);

				if (resizeInXAxis)
					return relativePosition.X <= oldPoint.X && oppositeCorner.X >= origSize.X;
				
				return relativePosition.Y <= oldPoint.Y && oppositeCorner.Y >= origSize.Y;
			}

			return false;
		}

		/// <summary>
		/// Starts the tree-view filter manager for an initialized tree view, either when forced or
		/// when the default field layout has record filters; export controls never start it. The
		/// manager is created once and reused, and Start is called on every qualifying call.
		/// </summary>
		private void StartAsyncTreeFilterManager(bool force)
		{
			if (this.IsExportControl)
				return;

			if ( this.IsTreeView && this.IsInitialized )
			{
				if ( force || 
					(this.DefaultFieldLayout != null &&
					 this.DefaultFieldLayout.HasRecordFilters ))
				{
					if ( _treeFilterManager == null )
							_treeFilterManager = new GridUtilities.TreeViewFilterManager(this);
				
					_treeFilterManager.Start();
				}
			}
		}

		/// <summary>
		/// Stops listening to the current root list through whichever event managers match its
		/// interfaces. The listener object is kept so WireDataSourceRootList can reuse it.
		/// </summary>
		private void UnwireDataSourceRootList()
		{
			if (this._dataSourceRootList == null || this._dataSourceRootListChangeListener == null)
				return;

			if (this._dataSourceRootList is INotifyCollectionChanged)
				CollectionChangedEventManager.RemoveListener(this._dataSourceRootList as INotifyCollectionChanged, this._dataSourceRootListChangeListener);
			
			if (this._dataSourceRootList is IBindingList)
                BindingListChangedEventManager.RemoveListener( this._dataSourceRootList as IBindingList, this._dataSourceRootListChangeListener );

            this._dataSourceRootList = null;
		}

		/// <summary>
		/// Copies the current view's scroll bar settings into the presenter's read-only properties;
		/// without a view they keep their values.
		/// </summary>
		private void UpdateScrollBarVisibility()
		{
			ViewBase view = this.CurrentViewInternal;
			if (null == view)
				return;

			ScrollBarVisibility hVis = view.HorizontalScrollBarVisibility;
			ScrollBarVisibility vVis = view.VerticalScrollBarVisibility;

			this.SetValue(HorizontalScrollBarVisibilityPropertyKey, KnownBoxes.FromValue(hVis));
			this.SetValue(VerticalScrollBarVisibilityPropertyKey, KnownBoxes.FromValue(vVis));
		}

		/// <summary>
		/// Replaces the selection with the holder's contents. Items in the old selection but not
		/// the new one are deselected, every item in the new one is selected, and then the
		/// SelectedItems collections take over the holder's lists.
		/// </summary>
		private void UpdateSelectedItems(DataPresenterBase.SelectedItemHolder selected)
		{
			SelectedItemHolder prev = null;
			// The old selection is copied only when some automation client listens for selection
			// events; those events are raised at the end from the old and new sets.
			if (AutomationPeer.ListenerExists(AutomationEvents.SelectionPatternOnInvalidated) ||
				AutomationPeer.ListenerExists(AutomationEvents.SelectionItemPatternOnElementAddedToSelection) ||
				AutomationPeer.ListenerExists(AutomationEvents.SelectionItemPatternOnElementRemovedFromSelection) ||
				AutomationPeer.ListenerExists(AutomationEvents.SelectionItemPatternOnElementSelected))
			{
				// the previous selection is needed to raise the automation selection events
				prev = new SelectedItemHolder(this);

				if (SelectedItems.HasCells)
					prev.Cells.InternalAddRange(SelectedItems.Cells);

				if (SelectedItems.HasRecords)
					prev.Records.InternalAddRange(SelectedItems.Records);

				if (SelectedItems.HasFields)
					prev.Fields.InternalAddRange(SelectedItems.Fields);
			}

			#region Cells

			if (SelectedItems.HasCells)
			{
				SelectedCellCollection list = SelectedItems.Cells;

				// we need to go through the old items so we can deselect the ones
				// that are not part of the new selection.
				for (int i = 0; i < list.Count; i++)
				{
					Cell cell = list[i];

					if (!selected.HasCells || false == selected.Cells.Contains(cell))
						cell.InternalSelect(false);
				}
			}

			if (selected.HasCells)
			{
				foreach (Cell cell in selected.Cells)
					cell.InternalSelect(true);
			}
			#endregion //Cells

			#region Records

			if (SelectedItems.HasRecords)
			{
				SelectedRecordCollection list = SelectedItems.Records;

				for (int i = 0; i < list.Count; i++)
				{
					Record record = list[i];

					if (!selected.HasRecords || false == selected.Records.Contains(record))
						record.InternalSelect(false);
				}
			}

			if (selected.HasRecords)
			{
				foreach (Record record in selected.Records)
					record.InternalSelect(true);
			}
			#endregion //Records

			#region Fields

			// We need to deselect all the currently selected fields if their item types will not be the same as the new selected items.
			if (SelectedItems.HasFields && SelectedItems.IsSelectionSameForItemType(typeof(Field), selected) == false)
			{
				for (int i = 0; i < SelectedItems.Fields.Count; i++)
				{
					Field field = SelectedItems.Fields[i];

					field.InternalSelect(false);
				}
			}

			if (selected.HasFields)
			{
				for (int i = 0; i < selected.Fields.Count; i++)
				{
					Field field = selected.Fields[i];

					field.InternalSelect(true);
				}
			}
			#endregion //Fields

			// The collections are swapped only after the per-item selection flags have been set.
			SelectedItems.Records.InternalSetList(selected.Records);
			SelectedItems.Cells.InternalSetList(selected.Cells);
			SelectedItems.Fields.InternalSetList(selected.Fields);

			if (prev != null)
				Infragistics.Windows.Automation.Peers.DataPresenter.ListAutomationPeerHelper.RaiseAutomationSelectionEvents(prev, SelectedItems);
		}

		/// <summary>
		/// When the active record has been deleted, clears the active cell and then the active
		/// record, both in the backing field and through the property.
		/// </summary>
		private void VerifyActiveRecordNotDeleted()
		{
			DataRecord drec = _activeRecord as DataRecord;
			if (drec != null && drec.IsDeleted == true)
			{
				if (_activeCell != null)
				{
					_activeCell = null;
					this.ActiveCell = null;
				}

				_activeRecord = null;
				this.ActiveRecord = null;
			}
		}

		/// <summary>
		/// Drops the assumed-filtered-out bookkeeping once no timer is running and the record set,
		/// the pending set and the queue are all empty. The three are nulled together, and the
		/// pending and queue counts are read whenever the record set exists.
		/// </summary>
		private void VerifyAssumedFilteredOutCache()
		{
			if (this._assumedFilteredOutTimer == null &&
				this._assumedFilteredOutRecords != null &&
				this._assumedFilteredOutRecords.Count == 0 &&
				this._assumedFilteredOutRecordsPending.Count == 0 &&
				this._assumedFilteredOutRecordsQueue.Count == 0)
			{
				this._assumedFilteredOutRecords = null;
				this._assumedFilteredOutRecordsQueue = null;
				this._assumedFilteredOutRecordsPending = null;
			}
		}


		/// <summary>
		/// Throws when the current view is a tree view and an async paging data source is in use.
		/// </summary>
		private void VerifyDataSourceWithView()
		{
			ViewBase view = this.CurrentViewInternal;
			if (null != view && view.IsTreeView && null != this.AsyncPagingDataSource)
				throw new NotSupportedException("An AsyncPagingDataSource is not supported by TreeView.");
		}

		/// <summary>
		/// Rebuilds the content-site layout from the template part. The export status control and
		/// the previous grid's logical-child link are removed first, and without the part the
		/// method stops there. Otherwise it builds two rows, creates a new inner data-area grid
		/// that hosts the record list control, places the group-by area, re-adds the status control
		/// and initializes the record manager.
		/// </summary>
		private void VerifyContentSiteGrid()
		{
			this.RemoveStatusControl(this.ExportHelper.InternalStatusControl);

			if (null != this._contentSiteGrid)
				this._logicalChildren.Remove(this._contentSiteGrid);


			DependencyObject element = this.GetTemplateChild("PART_ContentSiteGrid");
			if (element == null)
				return;

			Grid contentSiteGrid = element as Grid;

			if (contentSiteGrid == null)
				throw new NotSupportedException(GetString("LE_NotSupportedException_4", "Grid", "PART_ContentSiteGrid", "DataPresenterBase", element.GetType().Name));

			Grid originalContentSiteGrid = this._contentSiteGrid;

			this._contentSiteGrid = contentSiteGrid;

			this._contentSiteGrid.RowDefinitions.Clear();

			int groupByAreaRow = 0;
			int dataAreaGridRow = 1;

			// With the defaults 0 and 1 the group-by area sits in row 0, which gets Auto height
			// while row 1 gets Star; if the call returns group-by row 1, the heights swap.
			this.GetGroupByAndDataAreaRows(ref groupByAreaRow, ref dataAreaGridRow);

			RowDefinition row_definition = new RowDefinition();
			if (groupByAreaRow == 0)
				row_definition.Height = GridLength.Auto;
			else
				row_definition.Height = new GridLength(1, GridUnitType.Star);

			this._contentSiteGrid.RowDefinitions.Add(row_definition);

			row_definition = new RowDefinition();
			if (groupByAreaRow == 1)
				row_definition.Height = GridLength.Auto;
			else
				row_definition.Height = new GridLength(1, GridUnitType.Star);

			this._contentSiteGrid.RowDefinitions.Add(row_definition);

			this._dataAreaGrid = new Grid();

			row_definition = new RowDefinition();
			row_definition.Height = GridLength.Auto;
			this._dataAreaGrid.RowDefinitions.Add(row_definition);

			row_definition = new RowDefinition();
			row_definition.Height = new GridLength(1, GridUnitType.Star);
			this._dataAreaGrid.RowDefinitions.Add(row_definition);

			Grid.SetRow(this._dataAreaGrid, dataAreaGridRow);
			this._contentSiteGrid.Children.Add(this._dataAreaGrid);

			RecordListControl recordListControl = this.CurrentRecordListControl;

			if (recordListControl != null)
				this._dataAreaGrid.Children.Add(recordListControl);

			this._contentSiteDataAreaContent = recordListControl;

			Grid oldParent = null;
			GroupByAreaBase groupByArea = this.GetGroupByAreaResolved(false);
			if (null != groupByArea)
				oldParent = groupByArea.Parent as Grid;

            // The group-by area is removed only from the grid this call replaced, so an area
            // hosted elsewhere keeps its parent; VerifyGroupByAreaLocation then places it.
            if (null != oldParent && oldParent != this._contentSiteGrid && oldParent == originalContentSiteGrid)
                oldParent.Children.Remove(groupByArea);

            this.VerifyGroupByAreaLocation();

			this.AddStatusControl(this.ExportHelper.InternalStatusControl);

			// The record manager is initialized after the content site grid has been set up.
			if (null != this.DataSource || (null != this._dataItems && 0 < this._dataItems.Count))
				this.InitializeRecordManagerDataSource();
		}

        /// <summary>
        /// Places or removes the group-by area in the content-site grid. The area is removed when
        /// the view does not support grouping, when its location is None, or when an async paging
        /// source reports CanGroup false. Any other GroupByAreaBase child is taken out of the grid
        /// and, if left without a parent, kept as a logical child.
        /// </summary>
        private void VerifyGroupByAreaLocation()
        {
            ViewBase view = this.CurrentViewInternal;
            
            if (null != this._contentSiteGrid && null != view)
			{
				// If the view doesn't support grouping, we shouldn't create the GroupByArea.
				bool removeGroupByArea = !view.IsGroupBySupported || this.GroupByAreaLocation == GroupByAreaLocation.None;

                // For async paging data sources we need to first see if the data source
                // supports grouping since the groupby area is only for grouping.
                //
                if (!removeGroupByArea && this.IsDataSourceAsyncPaging)
                {
                    removeGroupByArea = !((ICollectionView)this.AsyncPagingDataSource).CanGroup;
                }

				GroupByAreaBase groupByArea = removeGroupByArea == false ? this.GetGroupByAreaResolved(this.IsInitialized) : null;

				// the Children collection will be modified so make a copy.
				UIElement[] contentSiteChildren = new UIElement[this._contentSiteGrid.Children.Count];
				this._contentSiteGrid.Children.CopyTo( contentSiteChildren, 0 );

				bool addedGroupByArea = false;

				foreach ( UIElement child in contentSiteChildren )
				{
					GroupByAreaBase ga = child as GroupByAreaBase;
					if (null != ga)
					{
						if ( ga == groupByArea && removeGroupByArea == false )
							addedGroupByArea = true;
						else
						{
							this._contentSiteGrid.Children.Remove( child);

							// keep a detached group by area as a logical child
							if (ga.Parent == null)
								this.InternalAddLogicalChild( ga );
						}
					}
				}

				if ( removeGroupByArea == false && groupByArea != null )
				{
					int groupByAreaRow = 0;
					int dataAreaGridRow = 1;

					this.GetGroupByAndDataAreaRows(ref groupByAreaRow, ref dataAreaGridRow);

					// The area is added only when it was not found among the grid's children and
					// has no visual parent. Adding it to Children makes the grid its logical
					// parent, which is why the presenter's own logical-child link is removed
					// first, since a WPF element has a single logical parent.
					if ( groupByArea != null && 
						 addedGroupByArea == false && 
						 VisualTreeHelper.GetParent( groupByArea ) == null )
					{
						// Since we are going to be attaching the GroupByArea somewhere, we may need to remove
						// it from the old logical parent (if it has one).
						if (groupByArea.Parent == this)
							this.InternalRemoveLogicalChild(groupByArea);

						this._contentSiteGrid.Children.Add(groupByArea);
					}

					// AboveDataArea gives row 0 Auto height and row 1 Star; any other location
					// swaps the two.
					if (this.GroupByAreaLocation == GroupByAreaLocation.AboveDataArea)
					{
						this._contentSiteGrid.RowDefinitions[0].Height = GridLength.Auto;
						this._contentSiteGrid.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Star);
					}
					else
					{
						this._contentSiteGrid.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
						this._contentSiteGrid.RowDefinitions[1].Height = GridLength.Auto;
					}

					if (this._contentSiteGrid.Children.Contains( groupByArea ) && groupByArea != null)
						Grid.SetRow(groupByArea, groupByAreaRow);

					if ( this._dataAreaGrid != null )
						Grid.SetRow(this._dataAreaGrid, dataAreaGridRow);
				}
			}
        }

		/// <summary>
		/// Determines if the values specified in the SelectedItems and the SelectedDataItems are equivalent, if they are
		/// not then nothing is done
		/// </summary>
		/// <returns>True if the values are the same, false if they are not</returns>
		/// <see cref="DataPresenterBase.SelectedDataItems"/>
		private bool VerifyPendingSelectedDataItems()
		{
			if (_pendingSelectedDataItemsOperation == null)
				return false;

			object[] selectedGridRows = _pendingSelectedDataItemsOperation as object[];
			if (this._selectedItems != null && this._selectedItems.HasRecords == true)
			{
				if (selectedGridRows == null || selectedGridRows.Length == 0)
					return false;

				SelectedRecordCollection selectedRecords = this._selectedItems.Records;
				int selectedCount = selectedRecords.Count;
				bool isSame = selectedCount == selectedGridRows.Length;
				if (isSame == true)
				{
					for (int i = 0; i < selectedCount; i++)
					{
						DataRecord dr = selectedRecords[i] as DataRecord;
						if (null == dr || selectedGridRows[i] != dr.DataItem)
						{
							isSame = false;
							break;
						}
					}
				}
				return isSame;
			}

			if (selectedGridRows != null && selectedGridRows.Length > 0)
				return false;

			return true;
		}

		/// <summary>
		/// Drops pivot references that no longer point at live items. The pivot record is dropped
		/// when its layout has no initial record loaded or the record is invalid. The pivot cell is
		/// dropped for the same reasons or when its field's layout index is below 0, and the pivot
		/// field when its layout index is below 0.
		/// </summary>
		private void VerifyPivots()
		{
			if (null != _pivotRecord)
			{
				if ( this._pivotRecord.FieldLayout.IsInitialRecordLoaded == false ||
					 this._pivotRecord.IsStillValid == false )
				{
					this._pivotRecord = null;
				}
			}

			if (null != _pivotCell)
			{
				if (_pivotCell.Field.Owner.IsInitialRecordLoaded == false || 
					 _pivotCell.Record.IsStillValid == false ||
					_pivotCell.Field.Owner.Index < 0)	// this cell is invalid if its field is not in a field layout
				{
					_pivotCell = null;
				}
			}

			// check for removed field layouts
			if (this._pivotField != null)
			{
				if (this._pivotField.Owner.Index < 0)
				{
					this._pivotField = null;
				}
			}
		}

		/// <summary>
		/// Subscribes to the root list's change notifications. Passing the current list again does
		/// nothing, which avoids a second registration; a new list first unwires the old one. One
		/// listener object is created lazily and reused, and a list implementing both
		/// INotifyCollectionChanged and IBindingList is registered with both managers.
		/// </summary>
		private void WireDataSourceRootList(System.Collections.IEnumerable rootList)
		{
			if (this._dataSourceRootList == rootList)
				return;

			this.UnwireDataSourceRootList();

			this._dataSourceRootList = rootList;

            if (this._dataSourceRootListChangeListener == null)
                this._dataSourceRootListChangeListener = new DataSourceRootListChangeListener(this);

            if (this._dataSourceRootList is INotifyCollectionChanged)
				CollectionChangedEventManager.AddListener(this._dataSourceRootList as INotifyCollectionChanged, this._dataSourceRootListChangeListener);
			
			if (this._dataSourceRootList is IBindingList)
				BindingListChangedEventManager.AddListener(this._dataSourceRootList as IBindingList, this._dataSourceRootListChangeListener);
		}
		#endregion //Private Methods
    }

	#endregion //DataPresenterBase
}
