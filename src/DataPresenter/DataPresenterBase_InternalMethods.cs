	/*
	 * Internal helpers of the data presenter that other parts of the control call for deleting and
	 * selecting records, moving the active record, rebuilding generated styles and layouts,
	 * resolving styling resources and releasing records held back until formulas are calculated.
	 * Deletion raises a cancelable RecordsDeleting event, can prompt the user, captures undo
	 * information before each record is removed, then clears the selection and reselects a
	 * neighbour. Activation and deactivation share the _activeRecord field and re-check it after
	 * every callback, because event handlers and record notifications can change it. Style
	 * invalidation runs at once for synchronous controls; otherwise it is queued on the
	 * dispatcher, and the pending and template flags record what the queued pass must do. The list
	 * of assumed-filtered-out records is streamed lazily in capped batches once the idle timer it
	 * may start has finished.
	 */
	#region Using directives

using System;
using System.Windows;
using System.Windows.Data;
using Infragistics.Collections;
using System.Reflection;
using System.ComponentModel;
using System.Collections;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Resizing;
using Infragistics.Windows.DataPresenter.Events;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Infragistics.Windows.Scrolling;
using Infragistics.Windows.Selection;
using System.Collections.Generic;
using Infragistics.Windows.Internal;
using System.Windows.Controls;
using System.Windows.Markup;
using Infragistics.Windows.Commands;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Editors.Internal;
using Infragistics.Windows.DataPresenter.Internal;
using Infragistics.Windows.DataPresenter.Calculations;
using Infragistics.Windows.Themes;
using System.ComponentModel.Design.Serialization;
using System.Windows.Automation.Peers;
using Infragistics.Shared;
using Infragistics.Windows.Editors.Events;
using Infragistics.Windows.Editors.Events.Internal;
using System.ComponentModel.Design;
using Infragistics.Shared.Serialization;
using System.Security.Permissions;
using System.Security;
using Infragistics.Windows.Reporting;
using Infragistics.Windows.DataSources;
using System.Data;
	#endregion // Using directives

namespace Infragistics.Windows.DataPresenter
{
	#region DataPresenterBase class

	/// <summary>
	/// Base class for the XamDataGrid and XamDataPresenter classes.
	/// </summary>
	public abstract partial class DataPresenterBase :
		IGControlBase, 
		IResizeHost, 
		ISelectionHost, 
		ICommandHost,
		IDeferredScrollHost, 
		IViewPanelInfo, 
		IAutoResizeHost,
		IWeakEventListener, 
		Infragistics.Controls.ISupportScrollHelper,
        IEmbeddedVisualPaginatorFactory,
		IAsyncPagingDataSourceConsumer,
		Infragistics.IComplexFocusableControl
	{
		/// <summary>
		/// Deletes the deletable DataRecords in recordList, counts in deletionCount only those that
		/// really went away, and returns one undelete action through undoAction when undo
		/// information was captured. Returns false for a null list, no deletable records, a
		/// cancelled RecordsDeleting event or a prompt answered with anything but Yes. Otherwise it
		/// returns true, even when some deletes threw and were reported through RaiseDataError.
		/// </summary>
		internal bool DeleteRecords( IList<Record> recordList, bool displayPromptMessage, bool createUndoAction, out UndeleteRecordsAction undoAction, out int deletionCount )
		{
			// Both out values are set first so that every early return leaves them as null and
			// zero.
			undoAction = null;
			deletionCount = 0;

			if ( recordList == null )
				return false;

			// Items that are not DataRecords, and DataRecords whose CanDelete is false, are
			// dropped here; for example, three records where one cannot be deleted yield a
			// two-element array.
			List<DataRecord> list = new List<DataRecord>();
			foreach (Record record in recordList)
			{
				DataRecord dataRecord = record as DataRecord;
				if ( dataRecord != null && dataRecord.CanDelete )
					list.Add( dataRecord );
			}


			if ( list.Count == 0 )
				return false;

			DataRecord[] activeDataRecords = list.ToArray();

			// Handlers may change DisplayPromptMessage and UndeleteStrategy, because both are read
			// back from args after the event is raised.
			RecordsDeletingEventArgs args = new RecordsDeletingEventArgs( activeDataRecords, displayPromptMessage );

			this.RaiseRecordsDeleting( args );

			// if the event is cancelled then bail out
			if ( args.Cancel )
				return false;

            if (args.DisplayPromptMessage)
            {
                string title, message;
                // The plural or singular text is chosen from args.Records.Count, while the number
                // shown in the plural message comes from activeDataRecords.Length.
                if (args.Records.Count > 1)
                {
                    message = GetString("DeleteMultipleRecordsPrompt", activeDataRecords.Length);
                    title = GetString("DeleteRecordsMessageTitle");
                }
                else
                {
                    message = GetString("DeleteSingleRecordPrompt");
                    title = GetString("DeleteSingleRecordMessageTitle");
                }

                MessageBoxResult result = Utilities.ShowMessageBox(this, message, title, MessageBoxButton.YesNo, MessageBoxImage.Question);

                if (result != MessageBoxResult.Yes)
                    return false; 
            }

			UndeleteRecordsStrategy undeleteStrategy;
			undeleteStrategy = args.UndeleteStrategy;

			UndeleteRecordsStrategy.RecordInfo[] deletedRecordsInfoArray = null;
			List<UndeleteRecordsStrategy.RecordInfo> undeletedRecordsInfoList = null;
			DescendantRecordInfo descendantActionInfo = null;

			// Undo information is captured only when a handler left an undelete strategy in place
			// and the caller asked for an undo action.
			if ( null != undeleteStrategy && createUndoAction )
			{
				undeletedRecordsInfoList = new List<UndeleteRecordsStrategy.RecordInfo>();

				// create an array to hold the information we will need to create undelete actions
				// for the deleted records. We do this as part of this method instead of when the record
				// is actually deleted to avoid being dependent on behind the scenes re-organization
				// of the record collections by the DeleteHelper method.
				int childrenCount = 0;
				// The info array is indexed like activeDataRecords, so entry i describes record i;
				// it is filled before any record is removed, so it reflects the collections as
				// they were.
				deletedRecordsInfoArray = new UndeleteRecordsStrategy.RecordInfo[ activeDataRecords.Length ];
				for ( int i = activeDataRecords.Length - 1; i >= 0; i-- )
				{
					DataRecord record = activeDataRecords[ i ];

					UndeleteRecordsStrategy.RecordInfo info = UndeleteRecordsStrategy.RecordInfo.Create( record );
					deletedRecordsInfoArray[ i ] = info;

					if ( record.HasChildren )
						childrenCount++;
				}

				// Descendant information is built only when at least one record has children and
				// the strategy asks to restore descendant actions; each record's info then
				// receives its own children.
				if ( childrenCount > 0 && undeleteStrategy.RestoreDescendantActions )
				{
					descendantActionInfo = History.CreateUndeleteDescendantInfo( activeDataRecords );

					for ( int i = 0; i < activeDataRecords.Length; i++ )
					{
						UndeleteRecordsStrategy.RecordInfo info = deletedRecordsInfoArray[ i ];

						if ( info != null )
							info.AddChildren( activeDataRecords[ i ], descendantActionInfo );
					}
				}
			}

			// These remember where the selection should land after the delete: the record manager
			// and sort index of a deleted record that was active or was an ancestor of the active
			// record.
			RecordManager recordManagerForSelectNewRecord = null;
			int sortIndexForSelectNewRecord = -1;
			Record priorActiveRecord = this.ActiveRecord;

			// Records are deleted from the end of the array to the start, so
			// undeletedRecordsInfoList fills in reverse order; the Reverse call below puts it
			// back.
			for ( int i = activeDataRecords.Length - 1; i >= 0; i-- )
			{
				DataRecord tmpDataRecord = activeDataRecords[ i ];
				try
				{
					int potentialSortIndex = -1;
					// Because the loop runs backwards, when several records qualify, the one with
					// the lowest array index is the last to be assigned and wins.
					if ( tmpDataRecord.IsActive || 
						 ( null != priorActiveRecord && tmpDataRecord.IsAncestorOf( priorActiveRecord ) ) )
					{
						recordManagerForSelectNewRecord = tmpDataRecord.ParentCollection.ParentRecordManager;
						potentialSortIndex = tmpDataRecord.SortIndex;
					}

					// Both values are captured before DeleteHelper, which can turn an add record
					// back into the template or give it another data item.
					bool isAddRecord = tmpDataRecord.IsAddRecord;
					object dataItem = tmpDataRecord.DataItem;

					tmpDataRecord.DeleteHelper();

					// An add record also counts as deleted when it was turned back into the
					// add record template or now holds a different data item.
					if ( tmpDataRecord.IsDeleted ||
							(isAddRecord && (tmpDataRecord.IsAddRecordTemplate || !GridUtilities.AreEqual(tmpDataRecord.DataItem, dataItem))))
					{
						// Only records that were really removed add undo info and raise the count;
						// a record that survived DeleteHelper leaves both untouched.
						if ( null != deletedRecordsInfoArray && null != deletedRecordsInfoArray[ i ] )
							undeletedRecordsInfoList.Add( deletedRecordsInfoArray[ i ] );
						deletionCount++;
					}

					if ( potentialSortIndex >= 0 )
						sortIndexForSelectNewRecord = potentialSortIndex;
				}
				catch (Exception ex)
				{
					// A failing record is reported and skipped, and the loop goes on with the
					// remaining records; its sort index is not recorded.
					this.RaiseDataError(tmpDataRecord, null, ex, DataErrorOperation.RecordDelete, GetString("DataErrorDeleteRecordUnableToDelete", ex.Message));
				}
			}

			if ( null != undeletedRecordsInfoList && undeletedRecordsInfoList.Count > 0 )
			{
				// preserve the order of the records in the action list
				undeletedRecordsInfoList.Reverse();

				undoAction = new UndeleteRecordsAction( this, undeletedRecordsInfoList, undeleteStrategy );
			}

			// The record selection is cleared even when no record was actually deleted.
			this.SelectedItems.Records.InternalClear();

			if ( null != recordManagerForSelectNewRecord )
				recordManagerForSelectNewRecord.ReselectRecordAtSortedIndex( sortIndexForSelectNewRecord );

			// RecordsDeleted is raised only after the new selection has been made.
			this.RaiseRecordsDeleted( new RecordsDeletedEventArgs() );

			return true;
		}

        /// <summary>
        /// Deletes the selected records. When the view allows cross-level selection and more than
        /// one record is selected, any record that has a selected ancestor is dropped, so that only
        /// the topmost selected records are passed on.
        /// </summary>
        internal bool DeleteSelectedRecords( bool displayPromptMessage )
		{
			if ( this.SelectedItems.Records.Count == 0 )
				return false;

			// The selection is copied to an array first, because deleting changes the selected
			// records collection.
			Record[] tempRecords = this.SelectedItems.Records.ToArray();

			ViewBase currentView = this.CurrentViewInternal;

			if ( currentView.IsCrossLevelSelectionSupported && tempRecords.Length > 1 )
			{
				List<Record> tempRecordsList = new List<Record>(tempRecords);

				// The hash set gives a constant-time lookup for each ancestor visited during the
				// walk.
				HashSet<Record> tempRecordsHash = new HashSet<Record>(tempRecords);

				// check if any records have an ancestor that is also selected.
				Record lastRecord = null;
				bool foundAncestor = false;
				for (int i = 0; i < tempRecordsList.Count; i++)
				{
					Record tempRecord = tempRecordsList[i];

					DataRecord parentRecord = tempRecord.ParentDataRecord;

					// if the parent record is the same as for the prior record then just
					// use the cached foundAncestor value; otherwise walk up so long as we have
					// parent data records.
					if ( parentRecord != lastRecord )
					{
						lastRecord = parentRecord;
						foundAncestor = false;
						while( null != parentRecord )
						{
							if ( tempRecordsHash.Contains(parentRecord) )
							{
								foundAncestor = true;
								break;
							}

							// Get the next ancestor
							parentRecord = parentRecord.ParentDataRecord;
						}
					}

					if ( true == foundAncestor )
					{
						// Decrementing i after RemoveAt keeps the index on the item that moved
						// into the removed slot.
						tempRecordsList.RemoveAt(i);
						i--;
					}
				}

				// The array is replaced only when at least one descendant was removed.
				if ( tempRecordsList.Count < tempRecords.Length )
					tempRecords = tempRecordsList.ToArray();
			}

            return this.DeleteRecords(tempRecords, displayPromptMessage, true);
		}

		/// <summary>
		/// Asks each registered field chooser to rebuild its current field list; null entries in
		/// the list are skipped.
		/// </summary>
		internal void DirtyFieldChooserFields()
		{
			WeakList<FieldChooser> fieldChoosers = this._registeredFieldChoosers;
			if (null != fieldChoosers)
			{
				foreach (FieldChooser fieldChooser in fieldChoosers)
				{
					if (null != fieldChooser) fieldChooser.ReInitializeCurrentFields();
				}
			}
		}

		/// <summary>
		/// Returns true when no cell is in edit mode; otherwise it returns the active cell's own
		/// EndEditMode result.
		/// </summary>
		internal bool EndEditMode(bool acceptChanges, bool force)
		{
			Cell activeCell = this.ActiveCell;
			if (activeCell == null || activeCell.IsInEditMode == false)
				return true;

			return activeCell.EndEditMode(acceptChanges, force);
		}

		internal void EnsureAllFormulasCalculated()
		{
			GridUtilities.NotifyCalcAdapter(this, this, "CalculateAllFormulas", null);
		}

		/// <summary>
		/// The theme-registered resource set is checked first. A null value found there is returned
		/// as is only when walkResourceChain is false; otherwise the lookup falls through to
		/// FindResource, which searches the element's resource chain and throws if the key is not
		/// found.
		/// </summary>
		internal object FindResourceForStylingPoint(Type elementType, bool walkResourceChain)
		{
			if (null != this._themeRegistered_DP_ResourceSet && this._themeRegistered_DP_ResourceSet.Contains(elementType))
			{
				object temp = this._themeRegistered_DP_ResourceSet[elementType];
				if (temp != null || !walkResourceChain)
					return temp;
			}
			return this.FindResource(elementType);
		}

		/// <summary>
		/// Because this is an iterator, nothing here runs until the caller first enumerates it. The
		/// one-time check then starts a 20 ms idle-priority timer only when the root layout
		/// resolves AssumeFilteredOutUntilInitialCalculationsComplete and at least one unbound
		/// field with a formula is used in the filter criteria.
		/// </summary>
		internal System.Collections.Generic.IEnumerator<DataRecord> GetAssumedFilteredOutRcds()
		{
			if (!this._wasAssumedFilteredOutTimerStarted)
			{
				RecordManager rootRecordManager = this.RecordManager;
				if (rootRecordManager != null && 
					rootRecordManager.FieldLayout != null && 
					rootRecordManager.FieldLayout.AssumeFilteredOutUntilInitialCalculationsCompleteResolved)
				{
					bool startTimer = false;

					if (rootRecordManager.FieldLayout.Fields.UnboundFieldsWithFormulasCount > 0)
					{
						foreach (Field field in rootRecordManager.FieldLayout.Fields.UnboundFields)
						{
							Infragistics.Windows.DataPresenter.Calculations.FieldCalculationSettings fieldCalcSettings = field.CalculationSettings;

							if (fieldCalcSettings != null &&
								fieldCalcSettings.HasFormula &&
								rootRecordManager.IsFieldUsedinFilterCriteria(field))
							{
								startTimer = true;
								break;
							}
						}
					}

					if (startTimer)
					{
						this._assumedFilteredOutTimer = new DispatcherTimer(DispatcherPriority.ApplicationIdle);

						this._wasAssumedFilteredOutTimerStarted = true;

						_assumedFilteredOutTimer.Interval = new TimeSpan(0, 0, 0, 0, 20);
						_assumedFilteredOutTimer.Tick += new EventHandler(OnAssumedFilteredOutTimerTick);

						_assumedFilteredOutTimer.Start();
					}
				}
			}

			// Records are yielded only when no timer exists and the assumed-filtered-out set is
			// non-empty, so a started timer blocks output for as long as the field still holds it.
			if (this._assumedFilteredOutTimer == null && this._assumedFilteredOutRecords != null && this._assumedFilteredOutRecords.Count > 0)
			{

				int rcdsReturned = 0;

				// The cap is the smaller of the constant and the queue length; for example, with 3
				// queued records the cap is 3. Pending records are yielded first and count toward
				// the cap, so if the pending records already reach the cap, nothing is dequeued.
				int maxRcdsToReturn = Math.Min(DataPresenterBase.MAX_PENDING_ASSUMED_FILTERED_OUT_RCSDS, this._assumedFilteredOutRecordsQueue.Count);

				// The loop runs backwards so that RemoveAt does not shift entries still to be
				// visited. A record whose unbound formula cells are all set is released from the
				// set, enumeration stops if that leaves the set null, and a pending record no
				// longer in the set is dropped from the pending list.
				for (int i = this._assumedFilteredOutRecordsPending.Count - 1; i >= 0; i--)
				{
					DataRecord pendingRcd = this._assumedFilteredOutRecordsPending[i];

					if (pendingRcd.GetAreAllUnboundFormulaCellsSet(false))
					{
						this.RemoveAssumedFilteredOutRecord(pendingRcd);

						if (this._assumedFilteredOutRecords == null)
							yield break;
					}

					if (!this._assumedFilteredOutRecords.Contains(pendingRcd))
						this._assumedFilteredOutRecordsPending.RemoveAt(i);
				}

				int pendingRcdCount = this._assumedFilteredOutRecordsPending.Count;
				for (int i = 0; i < pendingRcdCount; i++)
				{
					DataRecord pendingRcd = this._assumedFilteredOutRecordsPending[i];
					rcdsReturned++;
					yield return pendingRcd;
				}

				// Null entries and records that left the set are dequeued and discarded without
				// counting. Yielded records move to the pending list, so later passes yield them
				// again until their formulas are set.
				while (rcdsReturned < maxRcdsToReturn && this._assumedFilteredOutRecordsQueue.Count > 0)
				{
					DataRecord toDequeue = this._assumedFilteredOutRecordsQueue.Dequeue();

					if (toDequeue != null && this._assumedFilteredOutRecords.Contains(toDequeue))
					{
						this._assumedFilteredOutRecordsPending.Add(toDequeue);
						rcdsReturned++;
						yield return toDequeue;
					}
				}
				// This verification runs only when the caller enumerates to the end; a consumer
				// that stops early skips it.
				VerifyAssumedFilteredOutCache();
			}
			yield break;
		}

		internal IEnumerable<Record> GetCrossLevelRecordsInRange( Record startingRecord, bool forward )
		{
			// Passes null as the first argument to the three-argument overload.
			return this.GetCrossLevelRecordsInRange( null, startingRecord, forward );
		}

		/// <summary>
		/// When a theme resource set is registered, the lookup goes through
		/// FindResourceForStylingPoint; otherwise only the static generic resource sets are
		/// searched.
		/// </summary>
		internal object GetDefaultResource(Type key, bool walkResourceChain)
		{
			if (null != this._themeRegistered_DP_ResourceSet)
			{
				return this.FindResourceForStylingPoint(key, walkResourceChain);
			}
			else
			{
				return GetGenericResource(key);
			}
		}

		internal FixedFieldInfo GetFixedFieldInfo( RecordPresenter rp )
		{
			FieldLayout fl = rp.FieldLayout;

			// Returns null when the presenter has no field layout or fixed fields are disabled on
			// it; otherwise the current view computes the information.
			if ( null == fl || false == fl.IsFixedFieldsEnabled )
				return null;

			return this.CurrentViewInternal.GetFixedFieldInfo( rp );
		}

		/// <summary>
		/// Returns null when the view does not support group-by or an async paging source cannot
		/// group; a null view passes the first check. The area is created only when
		/// allocateIfNecessary is set and GroupByAreaLocation is not None: through the GroupByArea
		/// property in DefaultFieldLayoutOnly mode, and as a new GroupByAreaMulti in any other
		/// mode.
		/// </summary>
		internal GroupByAreaBase GetGroupByAreaResolved( bool allocateIfNecessary )
		{
			ViewBase view = this.CurrentViewInternal;

			if (view != null && view.IsGroupBySupported == false)
				return null;

			if( this.IsDataSourceAsyncPaging && !((ICollectionView)this.AsyncPagingDataSource).CanGroup )
			{
				return null;
			}

			if (this.GroupByAreaMode == GroupByAreaMode.DefaultFieldLayoutOnly)
			{
				if ( this._groupByArea == null && allocateIfNecessary && this.GroupByAreaLocation != GroupByAreaLocation.None )
					return this.GroupByArea;

				return this._groupByArea;
			}

			if ( this._groupByAreaMulti == null && allocateIfNecessary && this.GroupByAreaLocation != GroupByAreaLocation.None )
				this.GroupByAreaMulti = new GroupByAreaMulti();		

			return this._groupByAreaMulti;
		}

		internal static object GetGenericResource(Type key)
		{
			// The three generic sets are searched in a fixed order, and the first set that
			// contains the key supplies the value; the result is null if none contains it.
			if (DataPresenterGeneric.Instance.Contains(key))
            {
                return DataPresenterGeneric.Instance[key];
            }
            else if (PrimitivesGeneric.Instance.Contains(key))
            {
                return PrimitivesGeneric.Instance[key];
            }
            else if (EditorsGeneric.Instance.Contains(key))
            {
                return EditorsGeneric.Instance[key];
            }

			return null;
		}

		/// <summary>
		/// Resolves the setting from the layout's settings first, then from the control-wide
		/// FieldLayoutSettings. Highlight gives true and SameAsOtherFields gives false. A setting
		/// still at Default falls back to the layout, or DefaultFieldLayout, and returns true
		/// unless its style generator is a GridViewFieldLayoutTemplateGenerator. For example, a
		/// value left at Default everywhere with a grid view generator gives false.
		/// </summary>
		internal bool GetHighlightPrimaryFieldResolved(FieldLayout layout)
		{
			HighlightPrimaryField hpf = HighlightPrimaryField.Default;
			if (null != layout && layout.HasSettings)
				hpf = layout.Settings.HighlightPrimaryField;

			// if not set on field layout try from the field layout settings
			if (hpf == HighlightPrimaryField.Default && this.HasFieldLayoutSettings)
				hpf = this.FieldLayoutSettings.HighlightPrimaryField;

			// first resolve the new style enum
			switch (hpf)
			{
				case HighlightPrimaryField.Highlight:
					return true;
				case HighlightPrimaryField.SameAsOtherFields:
					return false;
			}

			if (layout == null)
			{
				layout = this.DefaultFieldLayout;
			}

			if (null != layout)
			{
				FieldLayoutTemplateGenerator flg = layout.StyleGenerator;

				if (null != flg)
					return flg is GridViewFieldLayoutTemplateGenerator == false;
			}

			return false;
		}

		internal static string GetString( string name )
		{
			return GetString( name, null );
		}

		internal static string GetString( string name, params object[] args )
		{
			return	global::SR.GetString( name, args );
		}

		/// <summary>
		/// _logicalChildren tracks what was added, so adding the same child twice registers it only
		/// once.
		/// </summary>
		internal void InternalAddLogicalChild(object child)
		{
			if (!this._logicalChildren.Contains(child))
			{
				this.AddLogicalChild(child);
				this._logicalChildren.Add(child);
			}
		}

		/// <summary>
		/// Does nothing before _contentSiteGrid exists. The panel type is validated before any
		/// state changes, so an abstract or non-Panel type throws ArgumentException and leaves the
		/// current panel in place.
		/// </summary>
		internal void InitializeItemsPanel()
		{
			if (this._contentSiteGrid == null)
				return;

			ViewBase view = this.CurrentViewInternal;
			Type panelType = view.ItemsPanelType;

			if (panelType.IsAbstract ||
				typeof(Panel).IsAssignableFrom(panelType) == false)
				throw new ArgumentException(GetString("LE_ArgumentException_8"));

			// The record list control is rebuilt only when there is no panel template yet or the
			// template's root type differs from the view's panel type.
			if (this._itemsPanel == null ||
				this._itemsPanel.VisualTree.Type != panelType)
			{
				RecordListControl existingRLC = this._rootRecordListControl;

				// When an existing root control is replaced, grouping is cleared and the group-by
				// area style version is bumped.
				if (null != existingRLC)
				{
					this.ClearGroupBy();
					this.BumpGroupByAreaStyleVersion();
				}

				// The old control's ItemsPanel binding is removed so that the old control no
				// longer follows this presenter's ItemsPanel.
				if ( null != this._currentRecordListControl )
					BindingOperations.ClearBinding( this._currentRecordListControl, ItemsControl.ItemsPanelProperty );

				// The new control becomes both the root and the current record list control.
				this._rootRecordListControl = this._currentRecordListControl = new RecordListControl(this, true);

				this._itemsPanel = this.InitializeRecordListControlPanel(this._currentRecordListControl, panelType);

				// Set the ItemsPanel property
				this.SetValue(ItemsPanelPropertyKey, this._itemsPanel);
				// ItemsPanel is stored on this presenter and bound one-way into the control, so
				// later changes to the property reach the control.
				this._currentRecordListControl.SetBinding( ItemsControl.ItemsPanelProperty, Utilities.CreateBindingObject( ItemsPanelProperty, BindingMode.OneWay, this ) );

				// Explicitly ask the records control to update its layout.
				this._currentRecordListControl.InvalidateMeasure();

				UpdateScrollBarVisibility();

				// UpdateScrollBarVisibility has already run at this point, before the control's
				// two scroll bar visibility properties are bound one-way to the presenter's.
				this._currentRecordListControl.SetBinding(RecordListControl.HorizontalScrollBarVisibilityProperty,
					Utilities.CreateBindingObject(DataPresenterBase.HorizontalScrollBarVisibilityProperty, BindingMode.OneWay, this));
				this._currentRecordListControl.SetBinding(RecordListControl.VerticalScrollBarVisibilityProperty,
					Utilities.CreateBindingObject(DataPresenterBase.VerticalScrollBarVisibilityProperty, BindingMode.OneWay, this));
			}
		}

		/// <summary>
		/// The logical child is removed only when it is not a DependencyObject or its logical
		/// parent is this presenter; the tracking list entry is removed in either case.
		/// </summary>
		internal void InternalRemoveLogicalChild(object child)
		{
			System.Windows.DependencyObject child2 = child as System.Windows.DependencyObject;

			if ( null == child2 || 
				System.Windows.LogicalTreeHelper.GetParent(child2) == this )
				this.RemoveLogicalChild(child);

			if (this._logicalChildren.Contains(child))
				this._logicalChildren.Remove(child);
		}

		/// <summary>
		/// When a deleted DataRecord that the root record manager can resurrect is added to the
		/// selection, it is queued in _deletedRecordsPendingSelection instead of being selected,
		/// and true is returned. Only the first queued record schedules a Send-priority dispatcher
		/// callback; later calls just append. The callback takes the list and re-enters this method
		/// for each record that is no longer deleted and is still valid.
		/// </summary>
		internal bool InternalSelectItem(ISelectableItem item, bool clearExistingSelection, bool select)
		{
			if ((select) && (!clearExistingSelection))
			{
				DataRecord dataRecord = item as DataRecord;
				if ((dataRecord != null) && dataRecord.IsDeleted && this.RecordManager.CanResurrectDeletedRecords)
				{
					this.VerifyActiveRecordNotDeleted();

					if (this._deletedRecordsPendingSelection != null)
						this._deletedRecordsPendingSelection.Add(dataRecord);
					else
					{
						this._deletedRecordsPendingSelection = new List<DataRecord>();
						this._deletedRecordsPendingSelection.Add(dataRecord);

						this.Dispatcher.BeginInvoke(
										new System.Action(() =>
										{
											if (this._deletedRecordsPendingSelection == null)
												return;

											List<DataRecord> records = this._deletedRecordsPendingSelection;
											this._deletedRecordsPendingSelection = null;

											foreach (DataRecord tempRecord in records)
												if ((!tempRecord.IsDeleted) && (tempRecord.IsStillValid))
													this.InternalSelectItem(tempRecord, false, true);
										}),
										System.Windows.Threading.DispatcherPriority.Send, new object[0]);
					}

					return true;
				}
			}

	        // A non-selectable item is never selected: when clearExistingSelection is set, the
	        // selected items of its type are cleared, and false is returned.
	        if (item != null && item.IsSelectable == false)
	        {
	            if (clearExistingSelection)
	                this.ClearSelectedItemsOfType(item);

	            return false;
	        }

	        // Prevents us from processing additional code when the call is just being made to reselect the same
	        // item and the item is already selected.
	        if (!clearExistingSelection && select && item.IsSelected && this._selectedItems != null && this.SelectedItems.IsItemInCollection(item))
	        {
	            return true;
	        }

	        // When the item cannot join the current selection, the existing items of its type are
	        // cleared first so that the new selection starts fresh.
	        if (false == clearExistingSelection && false == this.IsItemSelectableWithCurrentSelection(item))
	            this.SelectedItems.ClearItemsOfType(item);

	        SelectedItemHolder newSelection = this.CalculateNewSelection(item, clearExistingSelection, select);

	        // When the calculated selection equals the current one for the item's type, nothing is
	        // applied and true is returned.
	        if ( null != this._selectedItems &&
                 null != item &&
                 this._selectedItems.IsSelectionSameForItemType(item.GetType(), newSelection))
	            return true;

	        return this.SelectNewSelection(item.GetType(), newSelection);
		}

	    /// <summary>
	    /// Unlike InternalSelectItem, range selection goes straight to calculating and applying the
	    /// new selection without the earlier checks.
	    /// </summary>
	    internal bool InternalSelectRange(ISelectableItem item, bool clearExistingSelection, bool select)
		{
            SelectedItemHolder newSelection =
				this.CalculateNewSelectionRange(item, clearExistingSelection, select);

			return this.SelectNewSelection(item.GetType(), newSelection);
		}

		internal void InvalidateFormatSettings()
		{
			// We need to call EndEditMode before invalidating the templates
			// so we can cancel the cell's edit without any error triggered
			// since the style changed.
			EndEditMode(true, true);

			FieldLayout layout = this.DefaultFieldLayout;
			ViewBase currentView = this.CurrentViewInternal;

			if (null != layout)
			{
				// The default layout is reset and, when a panel exists and the view supplies a
				// generator, initialized again. InternalVersion is bumped only when no such
				// Initialize ran and the layout reports IsInitialized, which is read after Reset.
				layout.OnCurrentViewChanged(true);

				layout.Reset();

				Panel panel = this.CurrentPanel;

				bool incrementVersion = layout.IsInitialized;
				if (null != panel)
				{
					// Invalidate the ItemsHost so it is re-measured
					panel.InvalidateMeasure();

					FieldLayoutTemplateGenerator fieldLayoutGenerator = currentView.GetFieldLayoutTemplateGenerator(layout);

					if (fieldLayoutGenerator != null)
					{
						layout.Initialize(fieldLayoutGenerator);
						incrementVersion = false;
					}
				}

				// Do not increment since we would have incremented it in the Initialize.
				if (incrementVersion)
					layout.InternalVersion++;

				layout.BumpSpecialRecordsVersion();

				// Now reset all shared fieldlayouts
				if (this.FieldLayouts.Count > 1)
				{
					foreach (FieldLayout layoutShared in this.FieldLayouts)
					{
						// Skip over the default fieldlayout
						if (layoutShared == layout)
							continue;

						layoutShared.OnCurrentViewChanged(true);

						layoutShared.BumpSpecialRecordsVersion();

						layoutShared.Reset();

						FieldLayoutTemplateGenerator fieldLayoutGenerator = currentView.GetFieldLayoutTemplateGenerator(layoutShared);

						if (fieldLayoutGenerator != null)
							layoutShared.Initialize(fieldLayoutGenerator);
					}
				}
			}

			// Group-by settings are reset whether or not a default layout exists.
			this.ResetGroupBySettings();
		}

		internal void InvalidateGeneratedStyles(bool bumpVersion, bool clearGroupBy)
		{
            // This overload always regenerates templates.
            this.InvalidateGeneratedStyles(bumpVersion, clearGroupBy, true);
		}

        /// <summary>
        /// Does nothing without field layouts. A deferred request whose template flag is true or
        /// null forces template regeneration. Both pending fields are reset before the field
        /// layouts are invalidated, so this pass takes over any queued request.
        /// </summary>
        internal void InvalidateGeneratedStyles(bool bumpVersion, bool clearGroupBy, bool regenerateTemplates)
        {
            if (this.HasFieldLayouts == false)
                return;

            if (clearGroupBy)
                this.ClearGroupBy();

            this.EndEditMode(true, true);

            this.ClearPendingActiveRecordPresenter();

            bool invalidateFieldLayouts;

            if (this._invalidateGeneratedStylesPending && this._invalidateTemplatesWithPendingGeneratedStyles != false)
                regenerateTemplates = true;

            // Field layouts are invalidated when templates are regenerated or when a deferred
            // request was pending.
            invalidateFieldLayouts = regenerateTemplates || this._invalidateGeneratedStylesPending;
            this._invalidateTemplatesWithPendingGeneratedStyles = null;
            this._invalidateGeneratedStylesPending = false;

            this.FieldLayouts.InvalidateGeneratedStyles( bumpVersion, regenerateTemplates, false, invalidateFieldLayouts );

			Panel panel = this.CurrentPanel;

			if ( null != panel )
			{
				panel.InvalidateMeasure();

				// Invalidate template caches on viewports as well.
				this.BumpRecordsInViewVersion( );
			}
		}

        /// <summary>
        /// Ignored until some template has been generated. The tri-state flag only moves toward
        /// true: false then true gives true, and true then false stays true until a pass takes it
        /// over. Only the first call while nothing is pending queues the dispatcher callback;
        /// synchronous controls invalidate at once and never set the pending flag.
        /// </summary>
        internal void InvalidateGeneratedStylesAsync(bool invalidateTemplates = true)
        {
            if (!this._haveAnyTemplatesBeenGenerated)
                return;

            if (this._invalidateTemplatesWithPendingGeneratedStyles != true)
                this._invalidateTemplatesWithPendingGeneratedStyles = invalidateTemplates;

            if (this._invalidateGeneratedStylesPending)
                return;

            if (this.IsSynchronousControl)
            {
                this.InvalidateGeneratedStyles(true, false, invalidateTemplates);
            }
            else
            {
                this.Dispatcher.BeginInvoke(
                    DispatcherPriority.Normal,
                    new GridUtilities.MethodDelegate(this.OnInvalidateGeneratedStyles));

                this._invalidateGeneratedStylesPending = true;
            }
        }

		internal void InvalidateItemsHost()
		{
			Panel panel = this.CurrentPanel;

			if (null != panel)
			{
				panel.InvalidateMeasure();
			}

			// ScrollVersion is bumped even when there is no panel to invalidate.
			this.ScrollVersion++;
		}

		internal bool IsEventSuppressed(RoutedEvent routedEvent)
		{
			// Without a suppression table, no event is suppressed.
			if (null == this._suppressedEvents)
				return false;

			return this._suppressedEvents.IsEventSuppressed(routedEvent);
		}

		internal bool IsInitializeRecordSuspendedFor(Record record)
		{
			// Suspension can be set for a single record or for a list of records; this checks
			// both.
			return this._initializeRecordSuspendedFor == record ||
				(null != this._initializeRecordSuspendedFor_List &&
				this._initializeRecordSuspendedFor_List.Contains(record));
		}

        /// <summary>
        /// Decides whether an item can be added without clearing the current selection of its type,
        /// always comparing against the first selected item. For example, in a view without
        /// cross-level selection, a child record with a root record selected gives false, so
        /// InternalSelectItem clears the record selection first. For cells, the add-record-template
        /// check applies even in cross-level views. Item types other than Record, Cell and Field
        /// always give true.
        /// </summary>
        internal bool IsItemSelectableWithCurrentSelection(ISelectableItem item)
		{
			Record record = item as Record;

			if (null != record)
			{
				if (this.SelectedItems.Records.Count < 1)
					return true;

				if (this.CurrentViewInternal.IsCrossLevelSelectionSupported)
					return true;

				if ( ( this.SelectedItems.Records[0].FieldLayout != record.FieldLayout ) ||
					 ( this.SelectedItems.Records[0].NestingDepth != record.NestingDepth ) )
				    return false;

				return true;
			}
			
			Cell cell = item as Cell;

			// Only return true if selecting the new item will not change
			// the type of selection going on. If it will, then we need to return false so the existing selection
			// is cleared before adding the new one
			if (null != cell)
			{
				if (this.SelectedItems.Cells.Count < 1)
					return true;

				// Check that the cells' fields are from the same FieldLayout, or allow cross level selection
				if (this.SelectedItems.Cells[0].Field.Owner != cell.Field.Owner &&
					this.CurrentViewInternal.IsCrossLevelSelectionSupported == false)
				{
					return false;
				}

				// Check if both records are AddRecords.  If only one is, don't allow the selection
				if ( GridUtilities.IsAddRecordTemplate(this.SelectedItems.Cells[0].Record ) !=
					GridUtilities.IsAddRecordTemplate( cell.Record ) )
				{
					return false;
				}

				if (this.CurrentViewInternal.IsCrossLevelSelectionSupported)
					return true;

				// Check that we are in the same nesting depth
				if ( this.SelectedItems.Cells[0].Record.NestingDepth != cell.Record.NestingDepth )
					return false;

				return true;
			}

			Field field = item as Field;

			if (null != field)
			{
				if (this.SelectedItems.Fields.Count < 1)
					return true;

				// If the fields are from different FieldLayouts then don't
				// allow the selection
				if (this.SelectedItems.Fields[0].Owner != field.Owner)
					return false;

				return true;
			}

			return true;
		}

		internal bool IsFixedFieldsSupportedResolved
		{
			get
			{
				ViewBase currentView = this.CurrentViewInternal;
				// True only when a view exists, supports fixed fields and has a logical
				// orientation.
				return null != currentView && currentView.IsFixedFieldsSupported && currentView.HasLogicalOrientation;
			}
		}

		internal bool IsFixedRecordsSupportedResolved
		{
			get
			{
				ViewBase view = this.CurrentViewInternal;
				return null != view && view.IsFixedRecordsSupported;
			}
		}

		internal bool IsFilterRecordSupportedResolved
		{
			get
			{
			    ViewBase view = this.CurrentViewInternal;
				return view != null && view.IsFilterRecordSupported;
			}
		}

		/// <summary>
		/// While any export status other than NotExporting is cached, the listed data-changing
		/// operations are refused, and the field operations are allowed only when the status is
		/// exactly Exporting. Operations not listed are always allowed.
		/// </summary>
		internal bool IsOperationAllowed( UIOperation operation )
		{
			if ( RecordExportStatus.NotExporting != this._cachedExportStatus )
			{
				switch ( operation )
				{
					case UIOperation.ClearCellContents:
					case UIOperation.Edit:
					case UIOperation.FieldGrouping:
					case UIOperation.Paste:
					case UIOperation.RecordResizing:
					case UIOperation.RecordFixing:
					case UIOperation.RecordFiltering:
					case UIOperation.RecordExpandCollapse:
					case UIOperation.DeleteRecord:
					case UIOperation.Undo:
						return false;

					case UIOperation.FieldMoving:
					case UIOperation.FieldFixing:
					case UIOperation.FieldVisibility:
					case UIOperation.FieldResizing:
					case UIOperation.FieldAutoSizing:
					case UIOperation.FieldSorting:
					case UIOperation.FieldSummaries:
						return RecordExportStatus.Exporting == this._cachedExportStatus;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns false for a null record or a cancelled RecordActivating event. _activeRecord is
		/// re-checked after each notification, event, and layout pass, because these can clear it;
		/// once it is null the method stops.
		/// </summary>
		internal bool OnActiveRecordChange(Record newActiveRecord, bool scrollIntoView)
		{
			if (null == newActiveRecord)
				return false;

			RecordActivatingEventArgs args;

			args = new RecordActivatingEventArgs(newActiveRecord);

			// Raise the before event
			this.RaiseRecordActivating( args );

			// If the event was cancelled then bail out
			if (args.Cancel)
				return false;

			this._activeRecord = newActiveRecord;
			this.ActiveRecord = this._activeRecord;

			if (this._activeRecord != null)
			{
				// call the active record's notify it has changed 
				this._activeRecord.OnActiveRecordChanged();

				// abort if the record side-effect killed the active record
				if (this._activeRecord == null)
					return false;
			}


			// Now raise the after event if still active
			RecordActivatedEventArgs newArgs = new RecordActivatedEventArgs(newActiveRecord);

			// Raise the after event
			this.RaiseRecordActivated(newArgs);

			// abort if the record side-effect killed the active record
			if (null != this._activeRecord)
			{
				RecordPresenter recordPresenter = this._activeRecord.AssociatedRecordPresenter;

				// Only check if the record should be scrolled into view
				// if there is a record presenter and it is currently visible.
				if (null != recordPresenter && recordPresenter.IsVisible)
				{
					ScrollContentPresenter scrollContentPresenter = Utilities.GetAncestorFromType(
						recordPresenter, typeof(ScrollContentPresenter), false) as ScrollContentPresenter;

					if (null != scrollContentPresenter)
					{
						FieldLayout fl = this._activeRecord.FieldLayout;

						// For example, in a vertical layout a presenter at Y = 10 with height 20
						// inside a viewport 100 high is in view, so no scrolling happens, while
						// one at Y = -5 is not in view.
						Point relativeLocation = recordPresenter.TranslatePoint(new Point(0, 0), scrollContentPresenter);

						// Just check if the record is already within the viewport
                        bool inView =
                            (false == fl.IsHorizontal && relativeLocation.Y >= 0 && relativeLocation.Y + recordPresenter.ActualHeight <= scrollContentPresenter.ActualHeight ) ||
                            (true == fl.IsHorizontal && relativeLocation.X >= 0 && relativeLocation.X + recordPresenter.ActualWidth <= scrollContentPresenter.ActualWidth );

                        if (inView)
                            scrollIntoView = false;
					}
				}

				if ( scrollIntoView )
				{
					// Call BringRecordIntoView to scroll the new active record into view.
					this.BringRecordIntoView(this._activeRecord);

					// Make sure we bring the record into view before we set focus,
					// so that if it is out of the viewport, it scrolls into view first
					this.UpdateLayout();

					// abort if the record side-effect killed the active record
					if (this._activeRecord == null)
						return false;
				}

				// The presenter is read again after the optional scroll instead of reusing the
				// earlier value.
				recordPresenter = this._activeRecord.AssociatedRecordPresenter;

				if (null != recordPresenter &&
					recordPresenter.IsVisible)
				{
					recordPresenter.FocusIfAppropriate();
				}

				if ( null != this._activeRecord )
				{
					// The panel is told about the change only when it implements IViewPanel.
					IViewPanel viewPanel = this.CurrentPanel as IViewPanel;

					if ( null != viewPanel )
						viewPanel.OnActiveRecordChanged( this._activeRecord );
				}
			}

			return true;
		}

		/// <summary>
		/// Returns false when the active cell cannot be cleared, when RecordDeactivating is
		/// cancelled, or when a required Update of a changed DataRecord fails; in each case the
		/// record stays active. It returns true when there is no active record.
		/// </summary>
		internal bool OnActiveRecordCleared(bool update)
		{
			if (!this.ClearActiveCell())
				return false;

			if (this._activeRecord != null)
			{
				Record oldActiveRecord = this._activeRecord;
						
				if (oldActiveRecord != null)
				{
					RecordDeactivatingEventArgs args = new RecordDeactivatingEventArgs(this._activeRecord);

					// Raise the deactivating event
					this.RaiseRecordDeactivating(args);

					// If the event was cancelled then bail out
					if (args.Cancel)
						return false;
				}

				DataRecord oldDataRecord = oldActiveRecord as DataRecord;

				if (oldDataRecord != null && oldDataRecord.IsDataChanged)
				{
					// A changed add record positioned before the current overall scroll position
					// moves that position forward by one when PreserveRecordsInView is in effect.
					if (oldDataRecord.IsAddRecord &&
						this.ScrollBehaviorOnListChange == ScrollBehaviorOnListChange.PreserveRecordsInView &&
						oldDataRecord.OverallScrollPosition < ((IViewPanelInfo)this).OverallScrollPosition)
					{
						((IViewPanelInfo)this).OverallScrollPosition++;
					}

					// Unless UpdateMode is OnUpdate, pending changes are committed here, before
					// the record stops being active.
					if (this.UpdateMode != UpdateMode.OnUpdate && !oldDataRecord.Update())
						return false;
				}

				// The old ActiveRecord is stored off locally and nulled out before
				// notifying it, so re-entrant calls work properly.
				Record oldValue = this._activeRecord;
				this._activeRecord = null;

				if (oldValue != null)
				{
					// call the active record's notify it has changed 
					oldValue.OnActiveRecordChanged();
				}

                // If the record we are deactivating has pending filter record processing
                // then cause it to happen now
                this.ProcessRecordWithPendingFilterHelper(oldValue);
			}

			return true;
		}

		internal void OnAfterApplyCustomizations()
		{
			// Requests a deferred invalidation without regenerating templates, unless an earlier
			// pending request already asked for them.
			this.InvalidateGeneratedStylesAsync(false);
		}

		internal void OnBeforeApplyCustomizations()
		{
		}

		/// <summary>
		/// A single added item activates it, and a non-Record item passes null. A single removed
		/// item with no single addition clears the active record. Any other combination leaves the
		/// active record unchanged.
		/// </summary>
		internal void OnCurrentRecordListControlSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Set the active record
			if (e.AddedItems.Count == 1)
				SetActiveRecord(e.AddedItems[0] as Record, false);
			else
			if (e.RemovedItems.Count == 1)
				SetActiveRecord(null, false);
		}
	}

    #endregion //DataPresenterBase class
}
