using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using Infragistics.Shared;
using Infragistics.Windows.Helpers.ActionHistory;


namespace Infragistics.Windows.DataPresenter
{
	// NA 2007 Vol 3 - Undo/Redo
	/// <summary>
	/// Abstract base class for Actions in the grid.
	/// </summary>
	/// <remarks>
	/// <para class="note"><b>Note:</b> This is essentially just a helper class used to automatically keep track of a reference to the grid.</para>
	/// </remarks>
	internal abstract class DataPresenterAction : ActionBase
	{
		#region Member Variables

		private DataPresenterBase _dp;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="DataPresenterAction"/>
		/// </summary>
		/// <param name="dp">The grid that this action applies to</param>
		internal DataPresenterAction(DataPresenterBase dp)
		{
			// Because of this check, DataPresenter is never null for any action.
			GridUtilities.ValidateNotNull(dp, "dp");

			_dp = dp;
		}
		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the reference to the grid.
		/// </summary>
		public DataPresenterBase DataPresenter
		{
			get { return _dp; }
		} 
		#endregion //Properties

		#region Methods

		#region AddUndeleteDescendantInfo

        // NA 2009 Vol 1 - Undo/Redo of Deleting Records/Columns
        internal protected virtual void AddUndeleteDescendantInfo(DescendantRecordInfo descendantInfo)
        {
        }

        #endregion // AddUndeleteDescendantInfo

        #region CanPerform

        // We need to fake the context for when we are clear the undo queue because a row was implicitly deleted 
        // (due to something else modifying the data).
        //
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool CanPerformInternal(object context) { return this.CanPerform(context); }

        #endregion //CanPerform

        #region IsValid

        /// <summary>
		/// Indicates if the field is valid.
		/// </summary>
		/// <param name="field">The field to check</param>
		/// <returns>True if the field is not null, has an owning field layout and is still valid. False otherwise.</returns>
		/// <remarks>
		/// <para class="body">Checking the <see cref="Field.VisibilityResolved"/> won't always work since the Field 
		/// can be removed from the <see cref="FieldLayout.Fields"/> collection prior to the column being hidden and with
		/// the actions, they will most likely be performed after the field has been hidden already.</para>
		/// </remarks>
		protected static bool IsValid(FieldItem field)
		{
			// Owner is checked because a field can be removed from its layout before the action
			// runs.
			return field != null && field.Owner != null && field.IsValid;
		}
		#endregion //IsValid	
    
		#region GetDataItemRecord/GetRecordDataItem

		internal static DataRecord GetDataItemRecord(Record record)
		{
			if (record == null)
				return null;

			DataRecord dr = record as DataRecord;

			if (dr != null)
			{
				FilterRecord filterRecord  = dr as FilterRecord;

				// FilterRecord derives from DataRecord, so it must be handled before returning dr.
				// A filter record resolves to the parent data record of its manager, not to
				// itself.
				if (filterRecord != null)
					return GetDataItemRecord(filterRecord.RecordManager);

				HeaderRecord headerRecord = dr as HeaderRecord;

				// Header records carry no data item of their own.
				if (headerRecord != null)
					return null;
					
				return dr;
			}

			ExpandableFieldRecord fieldRecord = record as ExpandableFieldRecord;

			// An expandable field record has no data item, so it resolves to its parent record's
			// data record. Other record kinds, such as group-by records, fall through to null.
			if (fieldRecord != null)
				return GetDataItemRecord(fieldRecord.ParentRecord);

			return null;
			
		}

		internal static DataRecord GetDataItemRecord(RecordManager rm)
		{
			if (rm == null)
				return null;

			return rm.ParentDataRecord;
		}

		internal static object GetRecordDataItem(Record record)
		{
			DataRecord dr = GetDataItemRecord(record);

			if (dr == null)
				return null;

			return dr.DataItem;
		}

		internal static object GetRecordDataItem(RecordManager rm)
		{
			return GetRecordDataItem(GetDataItemRecord(rm));
		}
		#endregion //GetDataItemRecord/GetRecordDataItem	
    
        #region OnCustomizationsChanged

        // TFS99902 
        // Added virtual OnCustomizationsChanged method 
        internal virtual DataPresenterAction OnCustomizationsChanged(FieldLayout fieldLayout, CustomizationType customizationType)
        {
            // Returning the same instance leaves the action unchanged after a customization
            // change. Overrides may return a different action.
            return this;
        }
        #endregion // OnCustomizationsChanged

        #region OnRecordsUndeleted

        // NA 2008 Vol 3
        internal protected virtual void OnRecordsUndeleted(Dictionary<object, DataRecord> oldDataItemToRecords)
        {
        } 
        #endregion //OnRecordsUndeleted

        #region PerformInternal

        // We need to fake the context for when we are clear the undo queue because a row was implicitly deleted 
        // (due to something else modifying the data).
        //
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Infragistics.Windows.Helpers.ActionHistory.ActionBase PerformInternal(object context) { return this.Perform(context); }

        #endregion // PerformInternal

        #region ProcessRecordUndeleted

        // NA 2008 Vol 3
        // Helper method for getting new recordmanager during undelete process.
        //
        internal static bool ProcessRecordUndeleted(Dictionary<object, DataRecord> oldDataItemToRecords, ref object dataItem, ref Record record)
        {
            // see if the data item is currently associated with a record that was undeleted
            DataRecord newRecord;
            // Returns true only when the data item maps to an undeleted record and the record can
            // be remapped onto it. On every false path neither ref argument is changed, so the
            // caller keeps its original pair.
            if (dataItem != null && oldDataItemToRecords.TryGetValue(dataItem, out newRecord))
            {
                if (record is FilterRecord)
                {
                    // get the parent record of the filter record's manager - we can use that to get
                    // the new corresponding manager
                    RecordManager rm = record.RecordManager;
                    ExpandableFieldRecord fieldRecord = rm != null ? rm.ParentRecord : null;

                    if (fieldRecord == null)
                        return false;

                    Field field = rm.Field;

                    if (!IsValid(field))
                        return false;

                    // This finds the expandable field record under the undeleted record for the
                    // same field. If that field has no child island there, the cell cannot be
                    // remapped.
                    int index = newRecord.ChildRecords.IndexOf(field);

                    if (index < 0)
                        return false;

                    ExpandableFieldRecord newFieldRecord = newRecord.ChildRecords[index];

                    // get the filterrecord of the manager - that's the one we can compare our cell
                    // with after the operation
                    FilterRecord newFilterRecord = newFieldRecord.ChildRecordManager.ViewableRecords.GetSpecialRecord(RecordType.FilterRecord) as FilterRecord;

                    // The new filter record must share the original's field layout before it can
                    // stand in for it.
                    if (newFilterRecord == null || newFilterRecord.FieldLayout != record.FieldLayout)
                        return false;

                    record = newFilterRecord;
                }
                else if (record is DataRecord)
                {
                    // verify the record is still valid
                    if (newRecord.FieldLayout != record.FieldLayout)
                        return false;

                    record = newRecord;
                }
                else if (record is ExpandableFieldRecord)
                {
                    ExpandableFieldRecord origFieldRecord = (ExpandableFieldRecord)record;
                    int index = origFieldRecord.Field != null ? newRecord.ChildRecords.IndexOf(origFieldRecord.Field) : -1;

                    // if the field is gone, then no need to worry about the cell we were dealing with
                    if (index < 0)
                        return false;

                    record = newRecord.ChildRecords[index];
                }
                else if (record is GroupByRecord)
                {
                    // Group-by records are not remapped.
                    return false;
                }
                else
                {
                    return false;
                }

                // The data item is recomputed from the replacement record. For a filter or
                // expandable field record this is the owning data record's item, not the item used
                // for the lookup.
                dataItem = GetRecordDataItem(record);

                return true;
            }

            return false;
        }
        #endregion //ProcessRecordUndeleted

        #region SelectCells

        internal static void SelectCells(DataPresenterBase dp, List<CellKey> modifiedCells, bool scrollIntoView, bool activateFirstCell)
        {
            List<Cell> cellsToSelect = new List<Cell>();

            foreach (CellKey ck in modifiedCells)
            {
                // ignore modified cells associated with a deleted record
                if (ClipboardOperationInfo.IsDeleted(ck.Record))
                    continue;

                Cell cell = ck.Cell;

                if (cell.IsSelectable)
                    cellsToSelect.Add(cell);
            }

            if (cellsToSelect.Count == 0)
                return;

            FieldLayout fl = cellsToSelect[0].Field.Owner;

            if (fl == null)
                return;

            int maxSelection = fl.MaxSelectedCellsResolved;

            // The limit comes from the first cell's field layout. For example, with a limit of 5
            // and 8 selectable cells, only the first 5 are kept.
            if (maxSelection < cellsToSelect.Count)
                cellsToSelect.RemoveRange(maxSelection, cellsToSelect.Count - maxSelection);

            DataPresenterBase.SelectedItemHolder holder = new DataPresenterBase.SelectedItemHolder(dp);
            holder.Cells.InternalAddRange(cellsToSelect);

            if (dp.SelectNewSelection(typeof(Cell), holder))
            {
                // Activation and scrolling happen only if the selection change went through.
                if (activateFirstCell)
                    cellsToSelect[0].IsActive = true;

                // The scroll targets the first selected cell, not dp.ActiveCell. The null check
                // only gates it.
                if (scrollIntoView && dp.ActiveCell != null)
                    dp.BringCellIntoView(cellsToSelect[0]);
            }
        }

        #endregion // SelectCells

        #region SelectFields

        internal static void SelectFields(DataPresenterBase dp, List<CellKey> modifiedCells, ICellValueProvider values, bool scrollIntoView, bool activateFirstCell)
        {
            List<Field> fieldsToSelect = new List<Field>();

            for (int i = 0, count = values.FieldCount; i < count; i++)
            {
                Field field = values.GetField(i);

                if (IsValid(field))
                    fieldsToSelect.Add(field);
            }

            if (fieldsToSelect.Count == 0)
                return;

            FieldLayout fl = fieldsToSelect[0].Owner;

            if (fl == null)
                return;

            DataPresenterBase.SelectedItemHolder holder = new DataPresenterBase.SelectedItemHolder(dp);
            holder.Fields.InternalAddRange(fieldsToSelect);
            // Existing record and cell selections are cleared, so the field selection replaces
            // them rather than adding to them.
            holder.Records.InternalClear();
            holder.Cells.InternalClear();

            if (dp.SelectNewSelection(typeof(Field), holder))
            {
                Cell cellToScrollIntoView = null;

                if (activateFirstCell || scrollIntoView)
                {
                    // walk through the cells we are working on and find the first
                    // one that was associated with a still valid record
                    foreach (CellKey ck in modifiedCells)
                    {
                        DataRecord dr = ck.Record;

                        if (dr.IsEnabledResolved && dr.IsStillValid)
                        {
                            cellToScrollIntoView = ck.Cell;
                            break;
                        }
                    }
                }

                if (cellToScrollIntoView != null)
                {
                    if (activateFirstCell)
                        cellToScrollIntoView.IsActive = true;

                    if (scrollIntoView)
                        dp.BringCellIntoView(cellToScrollIntoView);
                }
            }
        }

        #endregion // SelectFields

        #region SelectRecords

        internal static void SelectRecords(DataPresenterBase dp, List<CellKey> modifiedCells, bool scrollIntoView, bool activateFirstRecord)
        {
            List<DataRecord> recordsToSelect = new List<DataRecord>();

            DataRecord lastRecord = null;
            foreach (CellKey ck in modifiedCells)
            {
                DataRecord dr = ck.Record;
                // Only consecutive repeats are collapsed, so this relies on cells being grouped by
                // record. For example, records A, A, B, A give A, B, A.
                if (lastRecord != dr)
                {
                    lastRecord = dr;
                    recordsToSelect.Add(dr);
                }
            }

            SelectRecords(dp, recordsToSelect, scrollIntoView, activateFirstRecord);
        }

        internal static void SelectRecords(DataPresenterBase dp, IList<DataRecord> recordsToSelect, bool scrollIntoView, bool activateFirstRecord)
        {
            List<Record> validRecords = new List<Record>();

            for (int i = 0, count = recordsToSelect.Count; i < count; i++)
            {
                DataRecord dr = recordsToSelect[i];

                if (dr != null && !ClipboardOperationInfo.IsDeleted(dr) && dr.IsSelectable)
                    validRecords.Add(dr);
            }

            if (validRecords.Count == 0)
                return;

            FieldLayout fl = validRecords[0].FieldLayout;

            if (fl == null)
                return;

            // The limit comes from the first valid record's field layout. For example, with a
            // limit of 2 and 4 valid records, only the first 2 stay selected.
            int maxSelection = fl.MaxSelectedRecordsResolved;

            if (maxSelection < validRecords.Count)
                validRecords.RemoveRange(maxSelection, validRecords.Count - maxSelection);

            DataPresenterBase.SelectedItemHolder holder = new DataPresenterBase.SelectedItemHolder(dp);
            holder.Records.InternalAddRange(validRecords);

            if (dp.SelectNewSelection(typeof(Record), holder))
            {
                if (activateFirstRecord)
                {
                    // The active cell is cleared first so that no previously active cell remains
                    // alongside the activated record.
                    dp.ActiveCell = null;
                    validRecords[0].IsActive = true;
                }

                // The scroll goes to whatever record is active. When activateFirstRecord is false,
                // this may not be a record from this selection.
                if (scrollIntoView && dp.ActiveRecord != null)
                    dp.BringRecordIntoView(dp.ActiveRecord);
            }
        }
        #endregion //SelectRecords
        
        #endregion //Methods	
	}
}
