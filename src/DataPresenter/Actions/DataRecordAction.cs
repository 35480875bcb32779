using System.Windows;

using Infragistics.Shared;
using Infragistics.Windows.Helpers.ActionHistory;

using System.Collections.Generic;
using System.Windows.Threading;

namespace Infragistics.Windows.DataPresenter
{
	#region DataRecordAction

	// NA 2009 Vol 1 - Undo/Redo of Deleting Records/Columns
	internal abstract class DataRecordAction : DataPresenterAction
	{
		private DataRecord _record;
		private object _recordDataItem;
		internal DataRecordAction(DataRecord record)
			:base(record.DataPresenter)
		{
			GridUtilities.ValidateNotNull(record);

			_record = record;
			_recordDataItem = GetRecordDataItem(record);
		}

		public DataRecord Record { get { return _record; } }

		protected object OriginalDataItem { get { return _recordDataItem; } }

        #region AddUndeleteDescendantInfo

        internal protected override void AddUndeleteDescendantInfo(DescendantRecordInfo descendantInfo)
        {
            descendantInfo.AddRecord(this.Record);
        }

        #endregion // AddUndeleteDescendantInfo

        #region CanPerform

        internal protected override bool CanPerform(object context)
		{
			if (ClipboardOperationInfo.IsDeleted(_record))
				return false;

			// TFS36386 - check context
            if (UndoManager.IsUndoRedoContext(context) && !ClipboardOperationInfo.IsSameDataItem(_recordDataItem, GetRecordDataItem(_record), this.DataPresenter.DataItemEqualityComparerResolved))
			{
				return false;
			}

			return true;
		}
		#endregion //CanPerform

		#region OnRecordsUndeleted

		internal protected override void OnRecordsUndeleted(Dictionary<object, DataRecord> oldDataItemToRecords)
		{
			Record record = this._record;

			if (ProcessRecordUndeleted(oldDataItemToRecords, ref _recordDataItem, ref record))
			{
				// we really should have a DataRecord but for robustness,
				// just assign it back anyway
				this._record = (DataRecord)record;
			}
		} 
		#endregion //OnRecordsUndeleted

		#region InitializeOriginalDataItem

		protected void InitializeOriginalDataItem()
		{
			_recordDataItem = GetRecordDataItem(_record);
		} 
		#endregion //InitializeOriginalDataItem
	}
	#endregion //DataRecordAction

	#region SingleCellAction

	internal abstract class SingleCellAction : DataRecordAction
	{
		private Field _field;
		internal SingleCellAction(DataRecord record, Field field)
			:base(record)
		{
			GridUtilities.ValidateNotNull(field);

			_field = field;
		}

		#region CanPerform

		internal protected override bool CanPerform(object context)
		{
			if (!base.CanPerform(context))
				return false;

			if (this.Record.FieldLayout != _field.Owner)
				return false;

			return IsValid(_field);
		} 
		#endregion //CanPerform

		#region Field

		public Field Field
		{
			get { return _field; }
		} 
		#endregion //Field	
	}
	#endregion //SingleCellAction

	#region SinglCellValueAction

	internal class SingleCellValueAction : SingleCellAction
	{
		private object _value;
		private bool _useConverter;
		private object _preferredOriginalValue = DataRecord.UndoValueMissing;
		private bool _isCommittingEdit;

		internal SingleCellValueAction(object value, bool useConverter, DataRecord record, Field field, object preferredOriginalValue, bool isCommittingEdit)
			:base(record, field)
		{
			_value = value;
			_useConverter = useConverter;
			_preferredOriginalValue = preferredOriginalValue;
			_isCommittingEdit = isCommittingEdit;
		}

		public object Value
		{
			get { return _value; }
		}

		#region OnCustomizationsChanged

		// TFS99902 
		// Added virtual OnCustomizationsChanged method 
		internal override DataPresenterAction OnCustomizationsChanged(FieldLayout fieldLayout, CustomizationType customizationType)
		{
			FilterRecord fr = this.Record as FilterRecord;

			if (fr != null &&
				fr.FieldLayout == fieldLayout &&
				RecordFilterScope.AllRecords == fr.Filters.GetRecordFilterScopeResolved(fieldLayout))
			{
				// if the action was for the filter cell but now the use of filter
				// cells is for all records, there's no reason to do anything
				return null;
			}

			return base.OnCustomizationsChanged(fieldLayout, customizationType);
		}
		#endregion //OnCustomizationsChanged

		#region Perform

		internal protected override ActionBase Perform(object context)
		{
			DataPresenterAction action = null;

			if (!CanPerform(context))
				return null;

			DataRecord record = this.Record;

			try
			{
				record.SuspendFiltering();

				Field field = this.Field;
				DataPresenterBase dp = this.DataPresenter;
				bool useConverter = false;

				// get the current value for the cell
				object originalValue = record.GetCellValue(field, useConverter);

				if (_preferredOriginalValue != DataRecord.UndoValueMissing)
				{
					originalValue = _preferredOriginalValue;

					// see if we need to coerce the value to null - the engi will also
					// handle this but we want to save it off first
					record.CoerceNullEditValue(field, ref originalValue);

					useConverter = true;
				}

				bool isAddRecordTemplate = record.IsAddRecordTemplate;

				// try to set the new value on the cell
				if (!record.SetCellValue(field, this._value, this._useConverter, false))
					return null;

				// make sure any cell cleanup routines get executed
				if (!record.OnEditValueChanged(false, false))
					return null;

				bool isUndoRedo = UndoManager.IsUndoRedoContext(context);

				// Cache off a reference to the unedited data item when the action
				// is first executed so we can verify its in sync during undo/redo
				if (!isUndoRedo)
					this.InitializeOriginalDataItem();

				// if the record was for an add record, undo should undelete it
				DataPresenterAction undoAction;

				if (!isAddRecordTemplate)
					undoAction = new SingleCellValueAction(originalValue, useConverter, record, field, DataRecord.UndoValueMissing, false);
				else
					undoAction = new DeleteRecordsAction(dp, new Record[] { record }, false);

				action = undoAction;

				if (this._isCommittingEdit)
					action = this.DataPresenter.EditHelper.CreateCommitEditUndoAction(action);

				// if this is an undo/redo, was restoring an undo/redo action and this action
				// completed successfully, then synchronize the selection
				if (isUndoRedo && action != null && dp != null)
				{
					dp.SelectedItems.ClearAllSelected();
					dp.ActiveCell = record.Cells[field];
				}
			}
			finally
			{
				ResumeRecordFiltering(record);
			}

			return action;
		}
		#endregion //Perform	

		#region ToString

		public override string ToString()
		{
			return string.Format("SingleCellValue Field:'{0}' Record:'{1}'",
				this.Field,
				this.Record);
		} 
		#endregion //ToString

		#region ResumeRecordFiltering

		internal static void ResumeRecordFiltering(Record record)
		{
			if (record.FieldLayout.ReevaluateFiltersOnDataChangeResolved)
				record.ResumeFiltering(!record.IsActive || record.InternalIsFilteredOut_NoVerify);
			else
				record.InternalSetFilterState((record._cachedFilterState & Infragistics.Windows.DataPresenter.Record.FilterState.NeverFilter) | Infragistics.Windows.DataPresenter.Record.FilterState.FilteredIn, true);

			record.SuspendActiveRecordFiltering();
		}
		#endregion //ResumeRecordFiltering	
	
	}
	#endregion //SingleCellValueAction
}
