/*
 * Writes a grid of values, records by fields, from an ICellValueProvider into data records, for
 * paste, cut, clear and their undo or redo. Perform captures the current values as an undo action
 * first, then validates and converts the new values. It then sets each cell under the record
 * manager's bulk-operation flag, committing records as the data presenter's UpdateMode requires
 * and honouring the ClipboardErrorAction returned for each failure. Add-record templates that get
 * committed are tracked, so the returned undo can also delete them. Original data items are kept
 * per record index so that OnRecordsUndeleted can swap in re-created records.
 */
using System;
using System.Collections.Generic;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.Helpers.ActionHistory;
using Infragistics.Windows.Internal;

namespace Infragistics.Windows.DataPresenter
{
	#region MultipleCellValuesAction Class

	/// <summary>
	/// Each instance doubles as its own undo: Perform builds another MultipleCellValuesAction over
	/// the values that were in place before the write.
	/// </summary>
	internal class MultipleCellValuesAction : DataPresenterAction
	{
		#region SelectionTarget Enumeration

		internal enum SelectionTarget
		{
			Cells,
			Records,
			Fields,
		}

		#endregion // SelectionTarget Enumeration

		#region Data

		private ICellValueProvider _values;
		private bool _useConverter;
		private SelectionTarget _preferSelectionTarget;
		/// <summary>
		/// Parallel to the provider's record indexes. Entry i is the data item record i had when
		/// the action was built; it is null when there was none.
		/// </summary>
		private List<object> _originalDataItems;

		internal const bool UseConverterForUndo = false;

		#endregion // Data

		#region Constructor

		internal MultipleCellValuesAction( ICellValueProvider valueProvider, bool useConverter, SelectionTarget preferSelectionTarget ) : base( valueProvider.FieldLayout.DataPresenter )
		{
			_values = valueProvider;
			_useConverter = useConverter;
			_preferSelectionTarget = preferSelectionTarget;

			this.StoreOriginalDataItems( );
		}

		#endregion // Constructor

		#region Base Class Overrides

		#region AddUndeleteDescendantInfo

		/// <summary>
		/// Reports every record in the provider, whether or not it is deleted.
		/// </summary>
		protected internal override void AddUndeleteDescendantInfo( DescendantRecordInfo descendantInfo )
		{
			for ( int i = 0, count = _values.RecordCount; i < count; i++ )
			{
				Record record = _values.GetRecord( i );
				descendantInfo.AddRecord( record );
			}
		}

		#endregion // AddUndeleteDescendantInfo

		#region CanPerform

		/// <summary>
		/// Both conditions must hold: at least one record that is not deleted, and at least one
		/// valid field. An empty provider therefore cannot be performed.
		/// </summary>
		protected internal override bool CanPerform( object context )
		{
			bool hasValidRecords = false;
			for ( int i = 0, count = _values.RecordCount; i < count; i++ )
			{
				DataRecord record = _values.GetRecord( i );
				if ( !ClipboardOperationInfo.IsDeleted( record ) )
				{
					hasValidRecords = true;
					break;
				}
			}


			bool hasValidFields = false;
			for ( int i = 0, count = _values.FieldCount; i < count; i++ )
			{
				Field f = _values.GetField( i );
				if ( DataPresenterAction.IsValid( f ) )
				{
					hasValidFields = true;
					break;
				}
			}

			return hasValidRecords && hasValidFields;
		}

		#endregion // CanPerform

		#region OnCustomizationsChanged

		/// <summary>
		/// A value set aimed at a filter record of this layout whose filter scope resolves to
		/// AllRecords returns null here instead of deferring to the base handling.
		/// </summary>
		internal override DataPresenterAction OnCustomizationsChanged( FieldLayout fieldLayout, CustomizationType customizationType )
		{
			FilterRecord filterRecord = _values.GetRecord( 0 ) as FilterRecord;
			if ( null != filterRecord && filterRecord.FieldLayout == fieldLayout && filterRecord.Filters.GetRecordFilterScopeResolved( fieldLayout ) == RecordFilterScope.AllRecords )
				return null;

			return base.OnCustomizationsChanged( fieldLayout, customizationType );
		}

		#endregion // OnCustomizationsChanged

		#region OnRecordsUndeleted

		/// <summary>
		/// For each index with a recorded data item, ProcessRecordUndeleted may replace the record
		/// by reference. The provider then receives the new record, and the stored item is
		/// refreshed so a later undelete keys on the current item.
		/// </summary>
		protected internal override void OnRecordsUndeleted( Dictionary<object, DataRecord> oldDataItemToRecords )
		{
			for ( int i = 0, count = _originalDataItems.Count; i < count; i++ )
			{
				object dataItemKey = _originalDataItems[i];
				if ( null == dataItemKey )
					continue;

				Record r = _values.GetRecord( i );
				if ( DataPresenterAction.ProcessRecordUndeleted( oldDataItemToRecords, ref dataItemKey, ref r ) )
				{
					_values.ReplaceRecord( i, (DataRecord)r );

					_originalDataItems[i] = DataPresenterAction.GetRecordDataItem( r );
				}
			}
		}

		#endregion // OnRecordsUndeleted

		#region Perform

		protected internal override ActionBase Perform( object context )
		{
			if ( !this.CanPerform( context ) )
				return null;

			DataPresenterBase dp = this.DataPresenter;
			if ( null == dp )
				return null;


			int recordCount = _values.RecordCount;
			if ( recordCount < 1 )
				return null;


			#region Create Undos

			bool useConverter = false;
			// Reads the cell values as they are now, without the converter, before anything is
			// written. The undo action built from them restores exactly these values.
			ICellValueProvider undoValues = _values.GetCurrentCellValues( useConverter );
			MultipleCellValuesAction undoAction = new MultipleCellValuesAction( undoValues, useConverter, _preferSelectionTarget );

			#endregion // Create Undos

			#region Initial Setup

			// Undo and redo skip validation, because !isUndoRedo is passed as the validate flag
			// below.
			bool isUndoRedo = UndoManager.IsUndoRedoContext( context );

			List<CellKey> cellKeys = new List<CellKey>( );
			List<CellKey> cellKeysAdd = new List<CellKey>( );
			int fieldCount = _values.FieldCount;

			// If the operation has already validated, then don't validate again.
			//
			ClipboardOperation? operation = ClipboardOperationInfo.GetClipboardOperation( context );

			RowColumnIndex illegalCellValueIndex;
			bool valueCellsOnly = true; // Cut and Paste operation do value cells only.
			RecordManager recordManager = _values.GetRecord( 0 ).RecordManager;
			bool allRecordsIgnored;
			// Validates and converts the provider's values. illegalCellValueIndex marks the cell
			// where the loop below must stop, and allRecordsIgnored later affects the choice of
			// selection target.
			bool isValid = ClipboardOperationInfo.ConvertToCellValue( _values, this._originalDataItems, !isUndoRedo, valueCellsOnly, out illegalCellValueIndex, operation, recordManager, out allRecordsIgnored );
			if ( !isValid )
				return null;
			bool stopProcessing = false;

			ClipboardOperationInfo clipInfo = dp.ClipboardOperationInfo;

			ClipboardErrorAction? errorAction = null;
			bool foundSomethingToPaste = false;
			bool updateEachCell = false;
			bool updateEachRecord = false;
			bool activateFirstCell = false;

			// Picks whether records are committed after each cell or after each record. Any other
			// update mode does neither here, except that add records are still committed per
			// record.
			switch ( dp.UpdateMode )
			{
				case UpdateMode.OnCellChangeOrLostFocus:
				case UpdateMode.OnCellChange:
					updateEachCell = true;
					break;
				case UpdateMode.OnRecordChangeOrLostFocus:
				case UpdateMode.OnRecordChange:
					updateEachRecord = true;
					break;
			}


			// Activate the first cell unless the active cell is one of the cells being set.
			// 
			if ( ( operation == ClipboardOperation.Paste || isUndoRedo )
				&& ShouldActivateFirstCell( _values, dp.ActiveCell ) )
			{
				activateFirstCell = true;
			}


			List<DataRecord> addRecords = new List<DataRecord>( );

			// Filtering is suspended only for a single-record write and is resumed in the outer
			// finally.
			DataRecord inFilterRecord = recordCount == 1 ? _values.GetRecord( 0 ) : null;
			// Suspend filtering on the record while its cells are being set so that the filtering
			// is only done once instead of for every cell set.
			//
			if ( null != inFilterRecord )
				inFilterRecord.SuspendFiltering( );

			// The previous bulk flag is saved so the finally block restores it instead of simply
			// clearing it, which matters when a caller is already in a bulk operation.
			bool wasInBulkOperation = recordManager.IsInBulkOperation;

			#endregion // Initial Setup

			try
			{
				// Setting IsInBulkOperation will make sure that RecordManager doesn't fire individual events
				// for the records that we will be operating on.
				// 
				recordManager.IsInBulkOperation = true;

				SelectionTarget preferSelectionTarget = SelectionTarget.Cells;


				for ( int i = 0; i < recordCount; i++ )
				{
					DataRecord record = _values.GetRecord( i );

					int cellKeysCountBeforeRec = cellKeys.Count;

					// When undoing we may get a null record for a record that was created from the add-record.
					// In that case use the current add-record.
					// 
					if ( null == record && null != recordManager )
					{
						// A null record from undo stands for a record that came from the
						// add-record. Processing continues only when the current add record is
						// missing or is still the template; an already committed add record is
						// skipped.
						record = recordManager.CurrentAddRecord;

						if ( ! ( null == record || record.IsAddRecordTemplate ) )
							continue;
					}

					bool isAddRecord = null != record && record.IsAddRecord;
					bool isAddRecordTemplate = null != record && record.IsAddRecordTemplate;

					// Clearing contents doesn't apply to the add-record template.
					// 
					if ( isAddRecordTemplate && null != operation && ClipboardOperation.ClearContents == operation )
						continue;

					// Record initialization is held back while this record's cells are set.
					// InitializeRecord fires at most once per record in the finally below.
					bool suspendedRecordInit = dp.SuspendInitializeRecordFor( record );
					bool recordsInitialized = false;
					bool hasSortOrGroupBy = false;

					try
					{
						#region Set cell values

						for ( int j = 0; j < fieldCount; j++ )
						{
							// Reaching the cell flagged during conversion stops all processing. It
							// also counts as an error for selection, because foundSomethingToPaste
							// is set.
							if ( illegalCellValueIndex != null && illegalCellValueIndex.Equals( i, j ) )
							{
								foundSomethingToPaste = true;
								stopProcessing = true;
								break;
							}

							if ( null != record )
							{
								CellValueHolder valueHolder = _values.GetValue( i, j );
								if ( null != valueHolder )
								{
									Field field = _values.GetFieldForRecord( j, i );

									if ( !valueHolder.Ignore )
									{
										bool isAddRecordTemplateBeforeSet = record.IsAddRecordTemplate;
										// Offset passed on for positioning a newly committed add
										// record. For example, with 2 records already committed
										// and earlier cells already set, setting a template cell
										// uses an offset of 3.
										int recordOnTopOffset = addRecords.Count;
										if ( isAddRecordTemplate && cellKeys.Count > 0 )
											recordOnTopOffset++;

										// Set the new cell value
										bool setResult = SetCellValue( record, field, valueHolder.Value, _useConverter, recordOnTopOffset, operation, clipInfo, out errorAction );

										// Keep track of add-record templates that got committed as new records.
										if ( setResult && isAddRecordTemplateBeforeSet && !record.IsAddRecordTemplate )
										{
											addRecords.Add( record );
										}


										if ( !setResult )
										{
											// If the error action is set to clear cell and continue, then clear the cell and
											// continue.
											//
											// --------------------------------------------------------------
											if ( errorAction == ClipboardErrorAction.ClearCellAndContinue )
											{
												// Only clear the cell value if the operation is not cut or clear.
												// 
												if ( ClipboardOperation.ClearContents != operation && ClipboardOperation.Cut != operation )
												{
													#region Clear Cell

													// Clearing uses the record's null edit value and
													// forces the converter. On a cut or clear-contents
													// operation the failed cell is left unchanged
													// instead.
													object currentEditorValue = null;
													record.CoerceNullEditValue( field, ref currentEditorValue );

													setResult = SetCellValue( record, field, currentEditorValue, true, 0, operation, clipInfo, out errorAction );

													#endregion // Clear Cell
												}

												// Once the cell has been cleared, or skipped for a
												// cut or clear, processing continues.
												if ( errorAction == ClipboardErrorAction.ClearCellAndContinue )
													errorAction = ClipboardErrorAction.Continue;
											}
											// --------------------------------------------------------------
										}


										// Any error action, even Continue, counts toward the
										// selection falling back to cells later.
										if ( errorAction != null )
											foundSomethingToPaste = true;

										if ( setResult )
										{
											hasSortOrGroupBy = hasSortOrGroupBy || field.IsSortOrGroupBy;

											CellKey cellKey = new CellKey( record, field );

											// Template cells go to cellKeysAdd. They are selected
											// afterwards but are neither reverted nor reset in the
											// undo values, since the template row is not an
											// existing record.
											if ( !isAddRecordTemplate )
												cellKeys.Add( cellKey );

											// Otherwise stick it in a seperate cell key list.
											//
											else
												cellKeysAdd.Add( cellKey );

											if ( activateFirstCell )
											{
												activateFirstCell = false;
												record.Cells[field].IsActive = true;
											}

											// Update the record after each cell when the update mode calls for it,
											// except for add records.
											//
											if ( updateEachCell && !isAddRecord )
												UpdateRecord( record, operation, clipInfo, out errorAction );
										}
										else if ( ClipboardErrorAction.Continue == errorAction )
										{
											// Ignore the error.
											valueHolder.Ignore = true;
										}


										// Stop or Revert ends the field loop and, through
										// stopProcessing, the record loop after the finally block
										// runs.
										if ( ClipboardErrorAction.Stop == errorAction || ClipboardErrorAction.Revert == errorAction )
										{
											stopProcessing = true;
											break;
										}
									}
								}
							}
						}

						// Update each record.
						// ------------------------------------------------------------------------------
						recordsInitialized = cellKeys.Count > cellKeysCountBeforeRec;
						// The record counts as changed when cells were added for it, or when the
						// template turned into a real record even though its keys went to
						// cellKeysAdd.
						if ( !recordsInitialized && isAddRecordTemplate && !record.IsAddRecordTemplate )
							// This implies that the add-record template got converted into a new record.
							// 
							recordsInitialized = true;

						if ( recordsInitialized && ( updateEachRecord || isAddRecord ) 
							&& ! ( ClipboardErrorAction.Revert == errorAction ) )
						{
							// A lone record that is active is left uncommitted. Committing it here
							// would end the user's pending edit of that record.
							if ( ! record.IsActive || recordCount > 1 )
							{
								UpdateRecord( record, operation, clipInfo, out errorAction );

								// This break leaves the record loop directly, after the finally
								// block.
								if ( errorAction == ClipboardErrorAction.Stop || errorAction == ClipboardErrorAction.Revert )
									break;
							}
						}
						// ------------------------------------------------------------------------------

						#endregion // Set cell values

					}
					finally
					{
						// Initialization is resumed only when SuspendInitializeRecordFor returned
						// false. InitializeRecord is then fired only for records that changed, and
						// whether a sort or group-by field changed is passed along.
						if ( !suspendedRecordInit )
						{
							dp.ResumeInitializeRecordFor( record );

							if ( recordsInitialized )
								record.FireInitializeRecord( true, hasSortOrGroupBy );
						}
					}

					if ( stopProcessing )
						break;

				} // End the outer For loop.


				#region Update Records

				// If nothing has been changed in the cells then there's no point updating those cells.
				//
				if ( cellKeys.Count == 0 && addRecords.Count == 0 )
					return null;

				// Revert undoes everything and returns no undo action. Pending add records are
				// cancelled, add records that were already committed are deleted without a prompt,
				// and each changed cell gets its captured value back.
				if ( errorAction == ClipboardErrorAction.Revert )
				{
					#region Revert

					// Cancel the pending add records, delete the ones that were committed and restore
					// the original cell values.
					//
					for ( int i = addRecords.Count - 1; i >= 0; i-- )
					{
						// Runs backwards so that RemoveAt does not shift entries that have not
						// been visited yet.
						DataRecord addedRecord = addRecords[i];

						if ( addedRecord.IsAddRecord )
						{
							addedRecord.CancelEdit( );
							addRecords.RemoveAt( i );
						}
					}

					if ( addRecords.Count > 0 )
					{
						UndeleteRecordsAction undeleteAction;
						int endEditValue;
						clipInfo.DataPresenter.DeleteRecords( addRecords.ToArray( ), false, false, out undeleteAction, out endEditValue );
					}

					foreach ( CellKey cellKey in cellKeys )
					{
						CellValueHolder oldCell = undoValues.GetValue( cellKey );
						cellKey.Record.SetCellValue( cellKey.Field, oldCell.Value, useConverter, false, true,
							DataRecord.UndoValueMissing, false );
					}

					return null;

					#endregion // Revert
				}


				// After InitializeIgnoreState, each changed cell's undo holder is marked not
				// ignored, so the undo action writes back only the cells this run changed.
				ClipboardOperationInfo.InitializeIgnoreState( undoValues, true );

				for ( int i = 0, count = cellKeys.Count; i < count; i++ )
				{
					CellValueHolder valueHolder = undoValues.GetValue( cellKeys[i] );

					if ( null != valueHolder )
						valueHolder.Ignore = false;
				}

				#region SelectionTarget

				preferSelectionTarget = SelectionTarget.Cells;

				// Cells stay selected when any error occurred or every record was ignored.
				// Otherwise committed add records select records, and if none were committed the
				// action's preferred target applies.
				if ( !foundSomethingToPaste && !allRecordsIgnored )
				{
					if ( addRecords.Count > 0 )
						preferSelectionTarget = SelectionTarget.Records;
					else
						switch ( _preferSelectionTarget )
						{
							case SelectionTarget.Records:
								preferSelectionTarget = SelectionTarget.Records;
								break;
							case SelectionTarget.Fields:
								preferSelectionTarget = SelectionTarget.Fields;
								break;
						}
				}

				// Stored on the undo action so that undo selects the same kind of target.
				undoAction._preferSelectionTarget = preferSelectionTarget;

				#endregion // SelectionTarget

				#region ActiveSelection

				// Select the affected cells, records or fields for paste as well as undo and redo.
				//
				if (operation == ClipboardOperation.Paste || isUndoRedo)
				{
					List<CellKey> allSelCellKeys = new List<CellKey>( cellKeys );

					allSelCellKeys.AddRange( cellKeysAdd );

					switch ( preferSelectionTarget )
					{
						case SelectionTarget.Records:
							DataPresenterAction.SelectRecords( dp, allSelCellKeys, true, true );
							break;

						case SelectionTarget.Fields:
							DataPresenterAction.SelectFields( dp, allSelCellKeys, this._values, true, true );
							break;

						default:
							// The last argument is true only when exactly one existing cell
							// changed.
							DataPresenterAction.SelectCells( dp, allSelCellKeys, true, cellKeys.Count == 1 );
							break;
					}
				}
				#endregion // ActiveSelection

				#endregion // Update Records

			}
			finally
			{
				// Runs even on early returns such as the nothing-changed or revert paths, so the
				// bulk flag and record filtering are always restored.
				recordManager.IsInBulkOperation = wasInBulkOperation;

				if ( null != inFilterRecord )
					SingleCellValueAction.ResumeRecordFiltering( inFilterRecord );
			}

			if ( !dp.IsUndoEnabled )
			{
				return NoUndoAction;
			}
			else
			{
				// When add records were committed, undo must both restore the cells and delete
				// those records, so the two actions are combined.
				if ( addRecords.Count > 0 )
				{
					
						return new DataPresenterCompositeAction( new DataPresenterAction[] { undoAction, new DeleteRecordsAction( dp, addRecords.ToArray( ), false ) } );
				}
				else
				{
					return undoAction;
				}
			}
		}

		#endregion // Perform

		#region ToString

		public override string ToString( )
		{
			return string.Format( "MultipleCellValuesAction - {0}x{1}", _values.FieldCount, _values.RecordCount );
		}

		#endregion // ToString 

		#endregion // Base Class Overrides

		#region Private/Internal Methods

		/// <summary>
		/// Returns true when the value was set, or when the record's SetCellValue reported false
		/// without any error info, which is treated as nothing to do. On failure it returns false
		/// with an error action: a raised clipboard error when an operation is active, otherwise
		/// Stop after raising the data error.
		/// </summary>
		private static bool SetCellValue( DataRecord record, Field field, object value, bool useConverter, int recordOnTopOffset,
			ClipboardOperation? operation, ClipboardOperationInfo clipInfo, out ClipboardErrorAction? errorAction )
		{
			DataErrorInfo errorInfo = null;
			Exception ex = null;

			errorAction = null;

			try
			{
				bool result = record.SetCellValue( field, value, useConverter, out errorInfo );

				if ( !result && null == errorInfo )
					return true;

				// A template that took the value must also accept the edit through
				// OnEditValueChanged. If it refuses, an insert-record error defaulting to Stop is
				// raised.
				if ( null == errorInfo && record.IsAddRecordTemplate && !record.OnEditValueChanged( false, recordOnTopOffset, false ) )
				{
					if ( operation != null )
					{
						errorAction = clipInfo.RaiseClipboardError( 
						    operation.Value, ClipboardError.InsertRecordError, ClipboardErrorAction.Stop, false, null, false, record, null );
					}
					else
					{
						errorAction = ClipboardErrorAction.Stop;
					}
                    
					return false;
				}
				if ( result && null == errorInfo )
					return true;
			}
			catch ( Exception validationEx )
			{
				ex = validationEx;
			}

			// Error info from the record takes precedence over a caught exception as the error
			// reported.
			if ( null != errorInfo )
				ex = errorInfo.Exception;

			if ( operation != null )
			{
				errorAction = clipInfo.RaiseClipboardError( operation.Value, ClipboardError.SetCellValueError, ClipboardErrorAction.Continue, true, ex, true, record, field );
			}
			else
			{
				if ( null != errorInfo )
					clipInfo.DataPresenter.RaiseDataError( errorInfo );

				errorAction = ClipboardErrorAction.Stop;
			}

			return false;
		}

		// Returns false if the active cell is one of the cells whose values are being set.
		// 
		// ------------------------------------------------------------------------------------------
		private static bool ShouldActivateFirstCell( ICellValueProvider values, Cell activeCell )
		{
			// With no active cell the first cell is activated. The active cell counts as being set
			// only when both its field and its record are in the provider and its value holder
			// exists and is not ignored.
			if ( null == activeCell )
				return true;

			int fieldCount = values.FieldCount;

			int fieldIndex = -1;
			Field field = activeCell.Field;
			for ( int i = 0; i < fieldCount; i++ )
				if ( values.GetField( i ) == field )
				{
					fieldIndex = i;
					break;
				}

			if ( fieldIndex < 0 )
				return true;

			int recordCount = values.RecordCount;
			int recordIndex = -1;
			DataRecord record = activeCell.Record;
			for ( int i = 0; i < recordCount; i++ )
				if ( values.GetRecord( i ) == record )
				{
					recordIndex = i;
					break;
				}

			if ( recordIndex < 0 )
				return true;

			CellValueHolder valueHolder = values.GetValue( recordIndex, fieldIndex );
			if ( null == valueHolder || valueHolder.Ignore )
				return true;

			return false;
		}
		// ------------------------------------------------------------------------------------------

		/// <summary>
		/// Stores the original data items that the _values' records belong to.
		/// </summary>
		private void StoreOriginalDataItems( )
		{
			// Built once by the constructor and kept parallel to the provider's records, one entry
			// per record index.
			this._originalDataItems = new List<object>( );

			for ( int i = 0, count = _values.RecordCount; i < count; i++ )
			{
				DataRecord record = this._values.GetRecord( i );

				// Keep track of data items instead of indexes.
				// 
				object dataItem = DataPresenterAction.GetRecordDataItem( record );

				_originalDataItems.Add( dataItem );
			}
		}

		/// <summary>
		/// Commits the record. Any data error becomes an update-record clipboard error defaulting
		/// to Continue, or, when no operation is active, a raised data error followed by Stop. The
		/// callers here use only the error action, not the return value.
		/// </summary>
		private static bool UpdateRecord( DataRecord record, ClipboardOperation? operation, ClipboardOperationInfo clipInfo, out ClipboardErrorAction? errorAction )
		{
			errorAction = null;

			// Update the record and commit the changes.
			//
			DataErrorInfo dataInfo;
			bool ok = record.Update( out dataInfo );

			if ( null != dataInfo )
			{
				if ( operation != null )
				{
					errorAction = clipInfo.RaiseClipboardError( 
					    operation.Value, ClipboardError.UpdateRecordError, ClipboardErrorAction.Continue, true, dataInfo.Exception, true, record, null );
				}
				else
				{
					clipInfo.DataPresenter.RaiseDataError( dataInfo );
					errorAction = ClipboardErrorAction.Stop;
				}
			}

			return ok;
		}

		#endregion // Private/Internal Methods
	}

	#endregion // MultipleCellValuesAction Class
}
