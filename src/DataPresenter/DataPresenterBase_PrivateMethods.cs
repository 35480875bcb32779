using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Interop;
using System.Security.Permissions;
using System.Windows.Ink;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

using Infragistics.Controls.Layouts.Primitives;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Resizing;
using Infragistics.Windows.Selection;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.DataPresenter.Internal;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Commands;
using Infragistics.Windows.Scrolling;

namespace Infragistics.Windows.DataPresenter
{
	#region DataPresenterBase Class

	public abstract partial class DataPresenterBase :
		IGControlBase,
		IResizeHost,
		ISelectionHost,
		ICommandHost,
        Infragistics.Windows.Scrolling.IDeferredScrollHost,
        IViewPanelInfo,
		IAutoResizeHost,
		IWeakEventListener,
		Infragistics.Controls.ISupportScrollHelper,
		Infragistics.Windows.Reporting.IEmbeddedVisualPaginatorFactory,
		Infragistics.Windows.DataSources.IAsyncPagingDataSourceConsumer,
        Infragistics.IComplexFocusableControl
	{
        #region OperationDisabledHelper





        internal bool VerifyOperationIsAllowed(UIOperation operation)
        {
            if (this.IsOperationAllowed(operation))
                return true;

            string operationLocalized = "UIOperation_" + operation.ToString();
            string message = DataPresenterBase.GetString("ExportOperationDisabled_Message", DataPresenterBase.GetString(operationLocalized));
            string caption = DataPresenterBase.GetString("ExportOperationDisabled_Title");

            MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            return false;
        }
        #endregion //OperationDisabledHelper

        #region VerifyRecordManagerDataSource








        internal void VerifyRecordManagerDataSource()
        {
            // During a TemplateControl's initial layout pass, its Template property has not yet been 
            // set to trigger the loading of the style. For a DataPresenterBase with a custom style 
            // set to its Style property, the Style won't be loaded until the DataPresenterBase stops 
            // its initial measure/arrange pass and goes to the Dispatcher to do the registration of 
            // its Style. Furthermore, the act of trying to access the ControlPresenter will cause 
            // InvalidOperationExceptions to be thrown since the "Control is not yet attached to a 
            // ControlPresenter."
            //
            // To avoid all of this, lets only allow the initialization of the records once the 
            // TemplateControl has been initialized. This doesn't affect the initializing of 
            // granular scrolling (the nominal target of this call).
            if (!this.IsInitialized)
            {
                // We need to allow initialization regardless of IsInitialized setting if we're exporting/printing.
                //
                if (!this.IsExportControl || this.IsReportControl)
                    return;
            }

            if (this.RecordManager.DataSource == null && _hadApplicationCurrent && Application.Current == null)
                return;

            if (this.DataSource == null && _dataItems != null && _dataItems.Count > 0)
            {
                this.SetValue(DataSourceInternalPropertyKey, _dataItems);
            }

            this.RecordManager.DataSource = this.DataSourceInternal as IEnumerable;

			// Do the init for the async tree filter manager. this is done in 3 steps;
            // 1. Stop it.
            // 2. Set the data source of the record manager.
            // 3. Now initalize the tree filter manager as we need to be certain the Rec Manager has it's source set prior to
            //    starting calculations of expected records to be filtered.
            if (_treeFilterManager != null)
			{
				_treeFilterManager.Stop();
			}

            if (this.RecordManager.DataSource != null)
            {
                _isRecordManagerDataSourceInitialized = true;
                this.StartAsyncTreeFilterManager(false);
            }

            GridUtilities.NotifyCalcAdapter(this, this, "DataSource", null);
        }
        #endregion //VerifyRecordManagerDataSource

        #region WireLayoutUpdated



        internal void WireLayoutUpdated(GridUtilities.MethodDelegate callback)
        {
            if (_layoutUpdatedCallbacks == null)
                _layoutUpdatedCallbacks = new HashSet<GridUtilities.MethodDelegate>();

            int oldCount = _layoutUpdatedCallbacks.Count;

            _layoutUpdatedCallbacks.Add(callback);

            if (oldCount == 0)
            {
                this.LayoutUpdated += new EventHandler(this.ProcessLayoutUpdatedCallbackList);
            }
        }

        #endregion WireLayoutUpdated

        #region GetRecordListControlStyle



        /// <summary>
        /// Returns the style used to style each record list.
        /// </summary>
        /// <param name="fieldLayout">associated <see cref="FieldLayout"/></param>
        /// <returns>Returns the <see cref="Style"/> for the <see cref="RecordListControl"/></returns>
        protected internal virtual Style GetRecordListControlStyle(FieldLayout fieldLayout)
        {
            Style s = null;

            if (fieldLayout != null && fieldLayout.HasSettings)
                s = fieldLayout.Settings.RecordListControlStyle;

            if (s != null)
                return s;

            if (fieldLayout != null && this.HasFieldLayoutSettings)
                s = this.FieldLayoutSettings.RecordListControlStyle;

            if (s != null)
                return s;

            return this.FindResource(typeof(RecordListControl)) as Style;
        }

        #endregion //GetRecordListControlStyle

        #region OnReceiveWeakEvent



        /// <summary>
        /// Allows DataPresenterBase to respond to PropertyChangedEvents from FieldLayoutSettings and FieldSettings
        /// </summary>
        /// <param name="managerType">Type of the Manager</param>
        /// <param name="sender">Object sending the event</param>
        /// <param name="e">Event Args</param>
        /// <returns>True if the DataPresenterBase responded to the event. Otherwise returns false.</returns>
        protected virtual bool OnReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(PropertyChangedEventManager))
            {
                PropertyChangedEventArgs pcea = e as PropertyChangedEventArgs;
                if (pcea != null)
                {
                    if (sender is FieldLayoutSettings)
                        this.OnFieldLayoutSettingsPropertyChanged(sender, pcea);
                    else if (sender is FieldSettings)
                        this.OnFieldSettingsPropertyChanged(sender, pcea);

                    return true;
                }
            }
            return false;
        }

        #endregion //OnReceiveWeakEvent

        #region OnSortCriteriaChanged



        internal protected virtual void OnSortCriteriaChanged(FieldLayout fieldLayout)
        {
            if (this.IsLoaded)
                this.OnProcessSortCriteria(fieldLayout);
            else if (false == this.IsSynchronousControl)
                this.Dispatcher.BeginInvoke(DispatcherPriority.Input, new ProcessSortCriteria(this.OnProcessSortCriteria), fieldLayout);
            else if (false == this.IsReportControl)
                this.OnProcessSortCriteria(fieldLayout);
        }

        #endregion //OnSortCriteriaChanged

        #region OnAssumedFilteredOutTimerTick



        private void OnAssumedFilteredOutTimerTick(object sender, EventArgs e)
        {
            // if we get a unbound cell that doesn't have its cell value set, we'll add this record
            // to our list of possibly filtered-out records, and we'll test it when we raise the 
            // RecordsInViewChanged event below. the problem with this approach is that there's not
            // necessarily a WPF notification when unbound cell values get set, so in order to detect
            // when assumed filtered out records no longer fit our criteria, we'll stop our timer 
            // whenever these cell values get processed, and then we'll re-assume that these cells 
            // needed to be enumerated to determine whether they should match a filter criteria.
            _assumedFilteredOutTimer.Stop();

            DataRecordCollection records = this.RecordManager.SortedInternal;

            int nextRecord = 0;
            if (_lastTimerRecordProcessed != null)
                nextRecord = _lastTimerRecordProcessed.Index + 1;

            const int timerProcessingTimeInMilliseconds = 50;
            int timerEndTime = unchecked(Environment.TickCount + timerProcessingTimeInMilliseconds);
            while (unchecked(Environment.TickCount < timerEndTime))
            {
                if (nextRecord >= records.Count)
                {
                    _assumedFilteredOutTimer.Tick -= new EventHandler(this.OnAssumedFilteredOutTimerTick);
                    _assumedFilteredOutTimer = null;
                    this.VerifyAssumedFilteredOutCache();
                    this.RaiseRecordsInViewChanged(new RecordsInViewChangedEventArgs());
                    return;
                }
                else
                {
                    _lastTimerRecordProcessed = records[nextRecord];
                    ++nextRecord;
                    _repopulateFilterDropDown = true;
                    if (_lastTimerRecordProcessed != null)
                    {
                        _lastTimerRecordProcessed.ResetAreAllUnboundFormulaCellsSetFlag();
                        if (false == _lastTimerRecordProcessed.GetAreAllUnboundFormulaCellsSet(false))
                            this.AddAssumedFilteredOutRecord(_lastTimerRecordProcessed);
                    }
                }
            }

            _assumedFilteredOutTimer.Start();
        }

        #endregion //OnAssumedFilteredOutTimerTick

        #region AddToSelectedCollection









		private void AddToSelectedCollection(SelectedItemHolder selected, ISelectableItem item)
		{
			if (item is Record)
				selected.Records.InternalAdd((Record)item);
			else
			if (item is Cell)
				selected.Cells.InternalAdd((Cell)item);
			else
			if (item is Field)
				selected.Fields.InternalAdd((Field)item);
		}

		#endregion //AddToSelectedCollection

		#region CachePanelSettings



		private void CachePanelSettings(Panel panel, ItemsControl ic)
		{
			if (panel == null || ic == null)
				return;

			ListBoxPanelSettings settings = new ListBoxPanelSettings();
			settings.Panel = panel;

			SetPanelSettings(ic, settings);
		}

		#endregion //CachePanelSettings

		#region CalculateSelectionRange









		private void CalculateSelectionRange(Cell cell, SelectedItemHolder newSelection, bool clearExistingSelection, bool select)
		{
			if (_pivotCell == null || cell == null)
				return;

			Record recordCell = cell.Record;
			Record recordPivotCell = _pivotCell.Record;

			if (recordCell == null || recordPivotCell == null)
				return;

			bool isTreeView = this.IsTreeView;

			RangeSelectionEvaluator evaluator = new RangeSelectionEvaluator(this, _pivotCell, cell, _snaking);

			SelectedRecordCollection records = this.GetRecordsForSelection(select, evaluator);
			SelectedFieldCollection fields = this.GetFieldsForSelection(select, evaluator);

			// Remove Field objects that aren't mapped if we're TreeView.
			//
			if (isTreeView)
			{
				for (int i = 0; i < fields.Count; i++)
				{
					Field field = fields[i];

					if (field.Owner.IsDefault)
						break;

					if (!field.IsFieldMapped)
					{
						fields.RemoveAt(i);
						--i;
					}
				}
			}

			// go through the cells and only include cells that are in the selection range
			for (int recordIndex = 0; recordIndex < records.Count; recordIndex++)
			{
				DataRecord cellRecord = records[recordIndex] as DataRecord;

				if (cellRecord != null)
				{
					// loop over all the fields
					for (int fieldIndex = 0; fieldIndex < fields.Count; fieldIndex++)
					{
						Field cellField = fields[fieldIndex];

						if (evaluator.IsCellInRange(cellRecord, cellField, false, false))
						{
							// If the field belongs to another FieldLayout, ask the record's FieldLayout
							// for a matching mapped field that can be selected.
							if (cellField.Owner != cellRecord.FieldLayout)
							{
								cellField = cellRecord.FieldLayout.GetFieldFromMappedField(cellField) as Field;
								if (cellField == null)
									continue;
							}

							Cell cellInRecord = cellRecord.Cells[cellField];

							// make sure the cell is selectable
							if (cellInRecord != null && ((ISelectableItem)cellInRecord).IsSelectable)
								newSelection.Cells.InternalAdd(cellInRecord);
						}
					}
				}
			}

			if (clearExistingSelection == false)
			{
				foreach (Cell cell2 in this.SelectionSnapshot.Cells)
				{
					// only include cells that aren't being selected with this operation
					if (evaluator.IsCellInRange(cell2.Record, cell2.Field, !select, false) == false)
						newSelection.Cells.InternalAdd(cell2);
				}

				// since clearExistingSelection is false, we should
				// preserve already selected fields
				newSelection.Fields.InternalAddRange(this.SelectedItems.Fields);
			}
		}
		#endregion //CalculateSelectionRange

		#region CalculateSelectionRange (Field)









		private void CalculateSelectionRange(Field field, SelectedItemHolder newSelection, bool clearExistingSelection, bool select)
		{
			if (_pivotField == null)
				((ISelectionHost)this).SetPivotItem(field, false);

			RangeSelectionEvaluator evaluator = new RangeSelectionEvaluator(this, _pivotField, field, _snaking);

			newSelection.Fields.InternalAddRange(this.GetFieldsForSelection(select, evaluator));

			if (clearExistingSelection == false)
			{
				foreach (Field field2 in this.SelectionSnapshot.Fields)
				{
					// only include fields that aren't being selected with this operation
					if (evaluator.IsFieldInRange(field2, !select, false) == false)
						newSelection.Fields.InternalAdd(field2);
				}

				newSelection.Cells.InternalAddRange(this.SelectedItems.Cells);

				// since clearExistingSelection is false, we should
				// preserve already selected records
				newSelection.Records.InternalAddRange(this.SelectedItems.Records);
			}
		}
		#endregion //CalculateSelectionRange (Field)

		#region CalculateSelectionRange (Record)









		private void CalculateSelectionRange(Record record, SelectedItemHolder newSelection, bool clearExistingSelection, bool select)
		{
			this.VerifyPivots();

			if (_pivotRecord == null)
				((ISelectionHost)this).SetPivotItem(record, false);

			RangeSelectionEvaluator evaluator = new RangeSelectionEvaluator(this, _pivotRecord, record, _snaking);

			newSelection.Records.InternalAddRange(this.GetRecordsForSelection(select, evaluator));

			if (clearExistingSelection == false)
			{
				foreach (Record record2 in this.SelectionSnapshot.Records)
				{
					// only include records that aren't being selected with this operation
					if (evaluator.IsRecordInRange(record2, !select, false) == false)
						newSelection.Records.InternalAdd(record2);
				}

				// since clearExistingSelection is false, we should
				// preserve already selected fields
				newSelection.Fields.InternalAddRange(this.SelectedItems.Fields);
			}
		}
		#endregion //CalculateSelectionRange (Record)

		#region CalculateScrollOffsetFactorInRecords



		private double CalculateScrollOffsetFactorInRecords(ScrollSpeed speed, double viewportExtent)
		{
			switch (speed)
			{
				case ScrollSpeed.Fast:
				{
					return 2;
				}

				case ScrollSpeed.Fastest:
				{
					return _fastestScrollOffset;
				}

				default:
				{
					return 1;
				}
			}
		}

		#endregion //CalculateScrollOffsetFactorInRecords

		#region CalculateScrollOffsetFactorInPixels



		private double CalculateScrollOffsetFactorInPixels(ScrollSpeed speed, double viewportExtent)
		{
			switch (speed)
			{
				case ScrollSpeed.Slowest:
				{
					return 2;
				}
				case ScrollSpeed.Slower:
				{
					return 8;
				}
				case ScrollSpeed.Slow:
				{
					return 16;
				}
				case ScrollSpeed.Normal:
				{
					return 30;
				}
				case ScrollSpeed.Fast:
				{
					return Math.Max(35, Math.Min(50, viewportExtent / 5));
				}
				case ScrollSpeed.Faster:
				{
					return Math.Max(40, Math.Min(100, viewportExtent / 4));
				}
				default:
				{
					return Math.Max(50, Math.Min(200, viewportExtent / 3));
				}
			}
		}

		#endregion //CalculateScrollOffsetFactorInPixels

		#region CanAutoSizeField



		private bool CanAutoSizeField(ExecuteCommandInfo commandInfo)
		{
			// Only allow auto sizing of fields whose auto size options are not None
			Field field = commandInfo.Parameter as Field;
			if (field != null && field.AutoSizeOptionsResolved != FieldAutoSizeOptions.None)
				return true;

			return false;
		}

		#endregion //CanAutoSizeField

		#region CanExecuteUndoCommand



		private bool CanExecuteUndoCommand(ExecuteCommandInfo commandInfo)
		{
			if (!this.IsUndoEnabled)
			{
				commandInfo.ContinueRouting = true;
				return false;
			}

			var history = _history;
			if (history == null)
				return false;

			if (commandInfo.Command == DataPresenterCommands.Undo)
				return history.CanUndo();
			else if (commandInfo.Command == DataPresenterCommands.Redo)
				return history.CanRedo();

			return false;
		}

		#endregion //CanExecuteUndoCommand

		#region CanToggleIsExpanded



		private static bool CanToggleIsExpanded(ExecuteCommandInfo commandInfo)
		{
			Record record = GetRecord(commandInfo);

			return null != record;
		}

		#endregion //CanToggleIsExpanded

		#region CanToggleCardCollapsedState



		private static bool CanToggleCardCollapsedState(ExecuteCommandInfo commandInfo)
		{
			Record record = GetRecord(commandInfo);

			return (null != record);
		}

		#endregion //CanToggleCardCollapsedState

		#region CanToggleEmptyCardCellsCollapsedState



		private static bool CanToggleEmptyCardCellsCollapsedState(ExecuteCommandInfo commandInfo)
		{
			Record record = GetRecord(commandInfo);

			return (null != record);
		}

		#endregion //CanToggleEmptyCardCellsCollapsedState

		#region CheckAutoEnterEditMode



		private bool CheckAutoEnterEditMode()
		{
			if (null != this._activeCell &&
				false == this._activeCell.IsInEditMode &&
				this._activeCell.Field.IsAutoEditModeEnabledResolved == true &&
				this._activeCell.Field.AllowEditResolved == true)
			{
				// see if the focus is somewhere in the Grid's active cell's record
				System.Windows.IInputElement focusedElement = System.Windows.Input.Keyboard.FocusedElement;

				if (focusedElement == null)
					return false;

				// in some scenarios the focused control will be the grid itself so we want to
				// always enter edit mode on the active cell in that case
				bool enterEditMode = focusedElement == this;

				if (!enterEditMode)
				{
					RecordPresenter rp = RecordPresenter.FromRecord(this._activeCell.Record);

					enterEditMode = null != rp && rp == focusedElement;

					if (!enterEditMode && null != rp && focusedElement is DependencyObject)
						enterEditMode = rp.IsAncestorOf(focusedElement as DependencyObject);
				}

				if (enterEditMode)
				{
					CellValuePresenter cvp = CellValuePresenter.FromCell(this._activeCell);

					if (null == cvp)
					{
                        IViewPanel panel = this.CurrentPanel as IViewPanel;

                        if (panel != null)
                            panel.EnsureCellIsVisible(this._activeCell);
					}

					this.ExecuteCommand(DataPresenterCommands.StartEditMode);

					return true;
				}
			}

			return false;
		}

		#endregion //CheckAutoEnterEditMode

		#region CommitChangesToRecord



		private void CommitChangesToRecord( DataRecord record )
		{
            if (record == null || !record.IsDataChanged)
				return;

			// Only prepare the invalidation of the generated styles if we are committing added record that will
			// no longer be the added record.
			//
			bool isNewRecord = record.IsAddRecord && !record.IsAddRecordTemplate;
			bool hadFocus = this.IsKeyboardFocusWithin;

			if (record.Update() && isNewRecord)
			{
				if (this._invalidateGeneratedStylesPending)
				{
					// We've invalidated the element generator in order to show the fields and we
					// actually need to regenerate those now because the new record (which may not
					// be the current add record now) no longer has cells/fields we are supposed 
					// to display.
					//
					this.OnInvalidateGeneratedStyles();
				}

				this.UpdateLayout();

				// the committed record's presenter is generated again where a special record that scrolls lies between its
				// old and new place (a fixed add record with the filter record on top or the summary record on the bottom):
				// its active cell takes back the focus that went with the old presenter
				if (hadFocus && !this.IsKeyboardFocusWithin && this.Focus() && null != this.ActiveCell)
					this.ActiveCell.FocusIfActive();

				if ( this.ScrollBehaviorOnListChange == ScrollBehaviorOnListChange.MaintainCurrentPosition )
				{
					IViewPanel panel = this.CurrentPanel as IViewPanel;

					if (panel != null)
						panel.EnsureRecordIsVisible(record);
				}
				else
				if ( this.ScrollBehaviorOnListChange == ScrollBehaviorOnListChange.PreserveRecordsInView &&
					record.OverallScrollPosition < ((IViewPanelInfo)this).OverallScrollPosition)
				{
					// when the scrollbehavior is set to 'Preserve records in view' AND if the added row moved down because 
					// of sorting then make sure that the unscrolled row remains in the viewable area by increasing the 
					// oss by 1
					((IViewPanelInfo)this).OverallScrollPosition++;
				}
			}
		}

		#endregion //CommitChangesToRecord

		#region ConstrainFixedFieldMaxExtent



		private void ConstrainFixedFieldMaxExtent(FrameworkElement resizableItem, ResizeConstraints constraints, FieldItem field, VirtualizingDataRecordCellPanel panel)
		{
			// only run for fixed fields
			if (!field.IsFixed)
				return;

			bool isHorizontal = field.Owner.IsHorizontal;

			if (constraints.ResizeInXAxis == isHorizontal)
				return;

			if (isHorizontal)
			{
				if (field.Owner.IsAutoFitHeight)
					return;
			}
			else if (field.Owner.IsAutoFitWidth)
				return;

			double resizeItemExtent = isHorizontal ? resizableItem.ActualHeight : resizableItem.ActualWidth;
			double fixedPanelExtent = isHorizontal ? panel.ScrollableAreaRect.Height : panel.ScrollableAreaRect.Width;

			// compute the space outside of the cell panel within the record presenter
			// so that it is preserved when constraining the extent.
			double fixedRowExtent = 0;
			RecordPresenter recordPresenter = Utilities.GetAncestorFromType(panel, typeof(RecordPresenter), true, this) as RecordPresenter;

			if (null != recordPresenter)
			{
				// Account for margins, borders, etc. of the other elements in the recordpresenter
				// outside of the cell panel
				double viewPanelExtent = isHorizontal ? panel.ActualHeight : panel.ActualWidth;

				double availRecordPresenterExtent = isHorizontal ? recordPresenter.ActualHeight : recordPresenter.ActualWidth;

				// Take the scrollviewer's size into account as well
				ScrollContentPresenter scp = Utilities.GetAncestorFromType(recordPresenter,
					typeof(ScrollContentPresenter), 
					false, 
					null, 
					typeof(ScrollViewer)) as ScrollContentPresenter;

				if (scp != null)
					availRecordPresenterExtent = Math.Min(availRecordPresenterExtent, isHorizontal ? scp.ActualHeight : scp.ActualWidth);

				TemplateDataRecordCache cache = field.Owner.TemplateDataRecordCache;
				double outerInset = cache.GetVirtPanelOffsetToRecordPresenter(true, true);

				fixedRowExtent = Math.Max(availRecordPresenterExtent - (viewPanelExtent + outerInset), 0);
			}

			const double fudgeFactor = 8;

			constraints.MaxExtent = Math.Min(constraints.MaxExtent, Math.Max(resizeItemExtent, fixedPanelExtent + resizeItemExtent + fixedRowExtent - fudgeFactor));
		}

		#endregion //ConstrainFixedFieldMaxExtent

		#region EnsureItemsWithinMaxSelectedItemsBounds


		private void EnsureItemsWithinMaxSelectedItemsBounds(ISelectableItem item, SelectedItemHolder newSelection)
		{
			if (item is Record)
			{
				FieldLayout fl = ((Record)item).FieldLayout;
				int maxAllowedItems = fl.MaxSelectedRecordsResolved;
				if (newSelection.Records.Count > maxAllowedItems)
				{
					for (int i = newSelection.Records.Count - 1; i >= maxAllowedItems; i--)
						newSelection.Records.RemoveAt(i);
				}
			}
			else if (item is Cell)
			{
				FieldLayout fl = ((Cell)item).Record.FieldLayout;
				int maxAllowedItems = fl.MaxSelectedCellsResolved;
				if (newSelection.Cells.Count > maxAllowedItems)
				{
					for (int i = newSelection.Cells.Count - 1; i >= maxAllowedItems; i--)
						newSelection.Cells.RemoveAt(i);
				}
			}
		}

		#endregion //EnsureItemsWithinMaxSelectedItemsBounds

		#region FindNearesScrollableCompatibleRecord



		private ISelectableItem FindNearesScrollableCompatibleRecord(
			bool isFixedOnTop, ISelectableItem item, ref RecordPresenter rp)
		{
			Record rcd = rp.Record;

			List<RecordPresenter> visibleRPs = this.GetRecordPresentersInView(true, true, true, true);
			bool foundItemInVisibleRPs = false;
			int startIndex = isFixedOnTop ? 0 : visibleRPs.Count - 1;
			int endIndex = isFixedOnTop ? visibleRPs.Count : -1;
			int increment = isFixedOnTop ? 1 : -1;

			for (int i = startIndex; i != endIndex; i += increment)
			{
				RecordPresenter vrp = visibleRPs[i];

				if (foundItemInVisibleRPs)
				{
					if (null != vrp.Record &&
						vrp.Record.FixedRecordLocationOverride != FixedRecordLocationInternal.Top &&
						vrp.Record.FixedRecordLocationOverride != FixedRecordLocationInternal.Bottom &&
						((ISelectableItem)vrp.Record).IsSelectable && this.IsItemSelectableWithCurrentSelection(vrp.Record))
					{
						rp = vrp;

						if (item is Record)
							return rp.Record;

						break;
					}
				}
				else
				{
					foundItemInVisibleRPs = vrp == rp;
				}
			}

			return null;
		}

		#endregion //FindNearesScrollableCompatibleRecord

		#region GetActiveCellTextBoxWithFocus



		private System.Windows.Controls.TextBox GetActiveCellTextBoxWithFocus()
		{
			Cell activeCell = this.ActiveCell;

			if (null == activeCell)
				return null;

			CellValuePresenter cvp = activeCell.AssociatedCellValuePresenterInternal;

			if (cvp != null && cvp.IsKeyboardFocusWithin)
			{
				DependencyObject focusedElement = System.Windows.Input.FocusManager.GetFocusedElement(System.Windows.Input.FocusManager.GetFocusScope(this)) as DependencyObject;

				if (focusedElement != null)
				{
					if (focusedElement is TextBox)
						return focusedElement as TextBox;
					else
						return Utilities.GetAncestorFromType(focusedElement, typeof(TextBox), true, cvp) as TextBox;
				}
			}

			return null;
		}

		#endregion //GetActiveCellTextBoxWithFocus

		#region GetAllResizableFieldItems





		internal IList<FieldLayoutItemBase> GetAllResizableFieldItems(
			VirtualizingDataRecordCellPanel panel,
			FieldItem field,
			bool isLabel,
			bool resizeInXAxis,
			bool autoSize
		)
		{
			return GetAllResizableFieldItems(panel.GetResizeLayoutManager(), field, isLabel, resizeInXAxis, autoSize);
		}

		internal IList<FieldLayoutItemBase> GetAllResizableFieldItems(
			FieldGridBagLayoutManager lm,
			FieldItem field,
			bool isLabel,
			bool resizeInXAxis,
			bool autoSize
		)
		{
			bool onlyResizeSelected = !autoSize;
			bool hasSelectedFields = this.SelectedItems.HasFields && this.SelectedItems.Fields[0].Owner == field.Owner;
			bool selected = field is Field && ((Field)field).IsSelected;

			if (onlyResizeSelected)
			{
				if (!selected ||
					!hasSelectedFields ||
					this.SelectedItems.Fields.Count == 1)
				{
					// Don't resize any buddies if the field isn't selected or no other fields are selected
					// or only this field is selected.
					return null;
				}
			}

			FieldLayoutItemBase item = lm.GetLayoutItem(field, isLabel);
			if (item == null)
				return null;

			List<FieldLayoutItemBase> buddies = new List<FieldLayoutItemBase>();
			IGridBagConstraint igbc = lm.LayoutItems.GetConstraint(item) as IGridBagConstraint;
			int endCell = resizeInXAxis ? igbc.Column + igbc.ColumnSpan : igbc.Row + igbc.RowSpan;
			LayoutItemSize itemToSync = resizeInXAxis ? LayoutItemSize.LayoutWidth : LayoutItemSize.LayoutHeight;
			bool multipleFieldsWillBeResized = FieldLayoutItemBase.ShouldSynchronize(itemToSync, field);
			foreach (FieldItem loopField in field.Owner.GetAllFieldItems(false, true, true))
			{
				if (!loopField.IsInLayout || !loopField.AllowResizeResolved)
					continue;

				// Ignore fields with AutoSizeOptions.None if we are doing autosize
				if (autoSize && loopField.AutoSizeOptionsResolved == FieldAutoSizeOptions.None)
					continue;

				Field loopField2 = loopField as Field;

				// Restrict it to selected fields only if a selected field is being resized
				//
				if (selected && hasSelectedFields && (loopField2 == null || !loopField2.IsSelected))
					continue;

				for (int i = 0; i < 2; i++)
				{
					bool tmpIsLabel = i == 0 ? true : false;
					FieldLayoutItemBase tmpItem = lm.GetLayoutItem(loopField, tmpIsLabel);
					if (tmpItem == null)
						continue;

					if (onlyResizeSelected)
					{
						// At this point we are dealing with the selected fields. We need to make sure 
						// that the label resizing does not resize cells and the other way around. We
						// just want to make sure that the buddies have the same column or row span as 
						// item.
						//
						if (tmpItem == item)
							continue;

						if (isLabel != tmpIsLabel)
							continue;
					}
					else
					{
						// Add the buddies.
						//
						if (tmpItem != item)
						{
							IGridBagConstraint itemTmp = lm.LayoutItems.GetConstraint(tmpItem) as IGridBagConstraint;
							int startCellTmp = resizeInXAxis ? itemTmp.Column + itemTmp.ColumnSpan : itemTmp.Row + itemTmp.RowSpan;
							if (selected && (loopField2 == null || loopField2.IsSelected))
							{
								// Don't syncronize the cells with labels or the other way around if one
								// or no fields are selected. All the selected fields sync up together. To 
								// sync a label resize with a cell we need to select multiple fields.
								//
								if (!multipleFieldsWillBeResized &&
									isLabel != tmpIsLabel && startCellTmp != endCell)
									continue;
							}
							else if (startCellTmp != endCell)
							{
								continue;
							}
						}
					}

					buddies.Add(tmpItem);
				}
			}
			return buddies;
		}
		#endregion // GetAllResizableFieldItems

		#region GetAsyncDataPendingWatcher



		private AsyncDataPendingWatcher GetAsyncDataPendingWatcher()
		{
			if (null == _asyncDataPendingWatcher)
				_asyncDataPendingWatcher = new AsyncDataPendingWatcher(this);
			return _asyncDataPendingWatcher;
		}

		#endregion //GetAsyncDataPendingWatcher

		#region GetCellPanelForResize





		private static VirtualizingDataRecordCellPanel GetCellPanelForResize(FrameworkElement resizableItem, Record recordToResize)
		{
			VirtualizingDataRecordCellPanel panel =
					Utilities.GetAncestorFromType(resizableItem, typeof(VirtualizingDataRecordCellPanel), true) as VirtualizingDataRecordCellPanel;

			// If the panel was null we may be resizing a Label within an OutlookGroupBy. 
			// We need to get the panel from the RecordPresenter
			//
			if (panel == null && recordToResize != null)
			{
				DataRecordPresenter drp = recordToResize.AssociatedRecordPresenter as DataRecordPresenter;
				if (drp != null)
				{
					panel = drp.AssociatedVirtualizingDataRecordCellPanel;
				}
			}
			return panel;
		}

		#endregion //GetCellPanelForResize

		#region GetCompatibleSelectableElement



		private ISelectableElement GetCompatibleSelectableElement(ISelectableItem item, DependencyObject element)
		{
			if ( element is ISelectableElement )
			{
				ISelectableItem elementItem = ((ISelectableElement)element).SelectableItem;
				bool isSelectableItem = ((ISelectionHost)this).IsItemSelectableWithCurrentSelection( elementItem );

				if ( ! isSelectableItem )
				{
					// Special handling for record presenters. We can't stop right away if
					// the Record isn't selectable because this could be a GroupByRecord and we
					// might have a valid DataRecord parent. We stop only when a record presenter
					// is reached for a record item.
					if (item is Record && element is RecordPresenter)
						return null;
				}
				else if ( item is Record && elementItem is Record )
					return element as ISelectableElement;
				else if ( item is Field && elementItem is Field )
					return element as ISelectableElement;
				else if ( item is Cell && elementItem is Cell )
					return element as ISelectableElement;
			}

			if ( element == this )
				return null;

			DependencyObject parent = Utilities.GetParent(element);

			if ( null == parent )
				return null;

			return this.GetCompatibleSelectableElement( item, parent );
		}

		#endregion // GetCompatibleSelectableElement

		#region GetCompatibleRecordPresenter



		private RecordPresenter GetCompatibleRecordPresenter(ISelectableItem item, DependencyObject element)
		{
			// We should not be dealing with fields.
			// 
			if ( item is Field )
				return null;

			RecordPresenter rp = element as RecordPresenter;

			if ( rp == null )
				rp = Utilities.GetAncestorFromType(element as Visual, typeof(RecordPresenter), true, this) as RecordPresenter;

			if ( null != rp && null != rp.Record )
			{
				if ( item is Record && rp.Record.IsSiblingOf( item as Record ) )
					return rp;

				if ( item is Cell && rp.Record.IsSiblingOf( ( item as Cell ).Record ) )
					return rp;
			}

			return null;
		}

		#endregion // GetCompatibleRecordPresenter

		#region GetDefaultStyle



		/// <summary>
		/// Returns null since no default style is provided by this method.
		/// </summary>
		/// <param name="type">The type of the element.</param>
		/// <returns>Always returns null.</returns>
		private Style GetDefaultStyle(Type type)
		{
			return null;
		}
		#endregion //GetDefaultStyle

		#region GetFieldForRecordResize



		private static FieldItem GetFieldForRecordResize(FieldGridBagLayoutManager layoutManager)
		{
			FieldItem FieldToResize = null;

			// We need to look across all fields to figure out which
			// one we should drop a divider on (bottom-most or right-most).
			//
			int maxPosition = -1;
			int minNonPositonField = int.MaxValue;
			bool isHorizontal = layoutManager.FieldLayout.IsHorizontal;

			foreach (Infragistics.Controls.Layouts.Primitives.ILayoutItem layoutItem in layoutManager.LayoutItems)
			{
				FieldLayoutItemBase item = layoutItem as FieldLayoutItemBase;

				// only need to worry about the field and not the label
				if (item != null &&
					!item.IsLabel &&
					((ILayoutItem)item).Visibility != Visibility.Collapsed)
				{
					IGridBagConstraint igbc = layoutManager.LayoutItems.GetConstraint(item) as IGridBagConstraint;
					int pos = isHorizontal ? igbc.Column + igbc.ColumnSpan : igbc.Row + igbc.RowSpan;
					int otherAxisPos = !isHorizontal ? igbc.Column : igbc.Row;

					// if this field ends after the other fields then remember it
					if (pos > maxPosition ||
						(pos == maxPosition && otherAxisPos < minNonPositonField))
					{
						maxPosition = pos;
						minNonPositonField = otherAxisPos;
						FieldToResize = item.Field;
					}
				}
			}
			return FieldToResize;
		}

		#endregion //GetFieldForRecordResize

		#region GetFieldGroup



		private static FieldGroup GetFieldGroup(ExecuteCommandInfo commandInfo)
		{
			FieldGroup group = commandInfo.Parameter as FieldGroup;			

			// If the parameter was not the group then check the original source.
			// We don't want to use this method because its more expensive but
			// we have to properly handle command invocations based on automation
			// peers from one of the commands on the field group label presenter.
			//
			if (group == null && commandInfo.Parameter == null)
			{
				DependencyObject source = commandInfo.OriginalSource as DependencyObject;
				if (source != null)
				{
					FieldGroupLabelPresenter presenter = source as FieldGroupLabelPresenter ??
						Utilities.GetAncestorFromType(source, typeof(FieldGroupLabelPresenter), true) as FieldGroupLabelPresenter;

					if (presenter != null)
						group = presenter.FieldGroup;
				}
			}

			return group;
		}

		#endregion //GetFieldGroup

		#region GetFieldsForSelection



		private SelectedFieldCollection GetFieldsForSelection(bool select, RangeSelectionEvaluator evaluator)
		{
			SelectedFieldCollection newSelection = new SelectedFieldCollection(this);

			if (evaluator.IsRangeOfCells)
			{
				newSelection.InternalAddRange(evaluator.PivotField.Owner.Fields);
			}
			else
			{
				bool invertSelection = evaluator.IsRangeOfFields && select == false;

				foreach (Field field in evaluator.PivotField.Owner.Fields)
				{
					if (evaluator.IsFieldInRange(field, invertSelection, false))
					{
						if (evaluator.IsRangeOfCells || ((ISelectableItem)field).IsSelectable)
						{
							// Use InternalAdd so that we don't have any arg checking
							newSelection.InternalAdd(field);
						}
					}
				}
			}

			return newSelection;
		}

		#endregion //GetFieldsForSelection

		#region GetFieldLayoutForSelectableItem



		/// <summary>
		/// Returns the FieldLayout associated with the specified selectable item.
		/// </summary>
		/// <param name="item">The record, cell or field.</param>
		/// <returns>FieldLayout of the item or null if it cannot be determined.</returns>
		private static FieldLayout GetFieldLayoutForSelectableItem(ISelectableItem item)
		{
			if (item is Record)
				return ((Record)item).FieldLayout;
			else if (item is Cell)
				return ((Cell)item).Record.FieldLayout;
			else if (item is Field)
				return ((Field)item).Owner;

			return null;
		}
		#endregion //GetFieldLayoutForSelectableItem
	}
	#endregion //DataPresenterBase Class
}
