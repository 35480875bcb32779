using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Internal;

namespace Infragistics.Windows.DataPresenter
{
	#region ClipboardOperationInfo Class

	/// <summary>
	/// Performs the clipboard operations of a <see cref="DataPresenterBase"/> on its selected cells (or records or fields,
	/// or else its active cell): copy and cut to the clipboard as text, paste from it, and clearing the cells' contents.
	/// </summary>
	/// <remarks>
	/// <para class="body">Values are set into the records through an undoable <see cref="MultipleCellValuesAction"/>, which
	/// gets the operation as its context (see <see cref="GetClipboardOperation"/>).</para>
	/// </remarks>
	internal class ClipboardOperationInfo
	{
		#region Member Variables

		private DataPresenterBase _dataPresenter;

		#endregion //Member Variables

		#region Constructor

		internal ClipboardOperationInfo(DataPresenterBase dataPresenter)
		{
			GridUtilities.ValidateNotNull(dataPresenter, "dataPresenter");

			this._dataPresenter = dataPresenter;
		}

		#endregion //Constructor

		#region Properties

		internal DataPresenterBase DataPresenter
		{
			get { return this._dataPresenter; }
		}

		#endregion //Properties

		#region Methods

		#region CanPerformOperation

		/// <summary>
		/// Returns whether the operation is allowed and has cells to work on (and, for a paste, text on the clipboard).
		/// </summary>
		internal bool CanPerformOperation(ClipboardOperation operation)
		{
			DataRecord[] records;
			Field[] fields;
			bool[,] included;

			if (!this.GetSourceCells(out records, out fields, out included))
				return false;

			FieldLayout fieldLayout = fields[0].Owner;

			if (null == fieldLayout || !IsAllowed(fieldLayout.AllowClipboardOperationsResolved, operation))
				return false;

			if (ClipboardOperation.Paste == operation)
			{
				try
				{
					return Clipboard.ContainsText();
				}
				catch (ExternalException)
				{
					return false;
				}
			}

			return true;
		}

		private static bool IsAllowed(AllowClipboardOperations allowed, ClipboardOperation operation)
		{
			switch (operation)
			{
				case ClipboardOperation.Copy:
					return 0 != (allowed & AllowClipboardOperations.Copy);
				case ClipboardOperation.Cut:
					return 0 != (allowed & AllowClipboardOperations.Cut);
				case ClipboardOperation.Paste:
					return 0 != (allowed & AllowClipboardOperations.Paste);
				default:
					return 0 != (allowed & AllowClipboardOperations.ClearContents);
			}
		}

		#endregion //CanPerformOperation

		#region PerformOperation

		/// <summary>
		/// Performs the clipboard operation of the command (Cut, Copy, Paste or ClearCellContents).
		/// </summary>
		/// <returns>True if the operation was performed.</returns>
		internal bool PerformOperation(RoutedCommand command)
		{
			ClipboardOperation operation;

			if (command == DataPresenterCommands.Copy)
				operation = ClipboardOperation.Copy;
			else if (command == DataPresenterCommands.Cut)
				operation = ClipboardOperation.Cut;
			else if (command == DataPresenterCommands.Paste)
				operation = ClipboardOperation.Paste;
			else if (command == DataPresenterCommands.ClearCellContents)
				operation = ClipboardOperation.ClearContents;
			else
				return false;

			if (!this.CanPerformOperation(operation))
				return false;

			DataRecord[] records;
			Field[] fields;
			bool[,] included;

			this.GetSourceCells(out records, out fields, out included);

			switch (operation)
			{
				case ClipboardOperation.Copy:
					return this.Copy(records, fields, included);
				case ClipboardOperation.Cut:
					return this.Copy(records, fields, included) && this.ClearCells(records, fields, included, operation);
				case ClipboardOperation.Paste:
					return this.Paste(records[0], fields[0]);
				default:
					return this.ClearCells(records, fields, included, operation);
			}
		}

		#endregion //PerformOperation

		#region RaiseClipboardError

		/// <summary>
		/// Raises the ClipboardOperationError event and returns what the operation does next.
		/// </summary>
		/// <param name="operation">The operation in progress.</param>
		/// <param name="error">The kind of error.</param>
		/// <param name="defaultAction">The action proposed to the handlers.</param>
		/// <param name="canContinue">False if the operation can't go on past this error (Continue then means Stop).</param>
		/// <param name="exception">The exception of the error, if any.</param>
		/// <param name="displayErrorMessage">Whether a message is shown when the operation stops.</param>
		/// <param name="record">The record in error.</param>
		/// <param name="field">The field of the cell in error (null for a record error).</param>
		internal ClipboardErrorAction RaiseClipboardError(ClipboardOperation operation, ClipboardError error, ClipboardErrorAction defaultAction,
			bool canContinue, Exception exception, bool displayErrorMessage, DataRecord record, Field field)
		{
			ClipboardOperationErrorEventArgs args = new ClipboardOperationErrorEventArgs(operation, error, defaultAction, exception, displayErrorMessage, record, field);

			this._dataPresenter.RaiseClipboardOperationError(args);

			ClipboardErrorAction action = args.Action;

			if (!canContinue && (ClipboardErrorAction.Continue == action || ClipboardErrorAction.ClearCellAndContinue == action))
				action = ClipboardErrorAction.Stop;

			// one message when the operation ends because of the error rather than one per skipped value
			if (args.DisplayErrorMessage && (ClipboardErrorAction.Stop == action || ClipboardErrorAction.Revert == action))
			{
				string message = null != exception ? exception.Message : error.ToString();

				Utilities.ShowMessageBox(this._dataPresenter, message, DataPresenterBase.GetString("DataErrorMessageTitle"), MessageBoxButton.OK, MessageBoxImage.Error);
			}

			return action;
		}

		#endregion //RaiseClipboardError

		#region Static Methods

		#region ConvertToCellValue

		/// <summary>
		/// Prepares the values for being set: the values of records that were deleted or now hold other data items, of
		/// cells that don't belong to their record's field layout and (with <paramref name="valueCellsOnly"/>) of cells that
		/// can't be edited are ignored. With <paramref name="validate"/> each text is converted to the type of its field;
		/// an error is raised for one that can't be converted.
		/// </summary>
		/// <param name="values">The values.</param>
		/// <param name="originalDataItems">The data items the records had when the values were taken (by row).</param>
		/// <param name="validate">Whether to check that the values can be converted.</param>
		/// <param name="valueCellsOnly">Whether only editable cells take values.</param>
		/// <param name="illegalCellValueIndex">Returns the cell at which the operation must stop, or null.</param>
		/// <param name="operation">The clipboard operation, if any.</param>
		/// <param name="recordManager">The record manager of the records.</param>
		/// <param name="allRecordsIgnored">Returns true if no value of any record is set.</param>
		/// <returns>False if nothing must be set (the operation is reverted).</returns>
		internal static bool ConvertToCellValue(ICellValueProvider values, IList<object> originalDataItems, bool validate, bool valueCellsOnly,
			out RowColumnIndex illegalCellValueIndex, ClipboardOperation? operation, RecordManager recordManager, out bool allRecordsIgnored)
		{
			illegalCellValueIndex = null;
			allRecordsIgnored = true;

			FieldLayout fieldLayout = values.FieldLayout;
			DataPresenterBase dp = null != fieldLayout ? fieldLayout.DataPresenter : null;
			IEqualityComparer<object> comparer = null != recordManager ? recordManager.DataItemComparer : null;

			for (int i = 0, recordCount = values.RecordCount; i < recordCount; i++)
			{
				DataRecord record = values.GetRecord(i);

				// a null record stands for the add-record of the record manager
				bool ignoreRecord = null == record
					? null == recordManager
					: IsDeleted(record) || (null != originalDataItems && i < originalDataItems.Count
						&& !IsSameDataItem(originalDataItems[i], DataPresenterAction.GetRecordDataItem(record), comparer));

				for (int j = 0, fieldCount = values.FieldCount; j < fieldCount; j++)
				{
					CellValueHolder holder = values.GetValue(i, j);

					if (null == holder || holder.Ignore)
						continue;

					Field field = values.GetFieldForRecord(j, i);

					if (ignoreRecord || null == field
						|| (null != record && (field.Owner != record.FieldLayout || (valueCellsOnly && !record.GetIsEditingAllowed(field)))))
					{
						holder.Ignore = true;
						continue;
					}

					string text = holder.Value as string;
					object converted = null;

					if (validate && !string.IsNullOrEmpty(text)
						&& null == (converted = Utilities.ConvertDataValue(text, field.EditAsTypeResolved, null, null)))
					{
						ClipboardErrorAction action = null != operation && null != dp
							? dp.ClipboardOperationInfo.RaiseClipboardError(operation.Value, ClipboardError.ConversionError, ClipboardErrorAction.Continue,
								true, null, true, record, field)
							: ClipboardErrorAction.Stop;

						switch (action)
						{
							case ClipboardErrorAction.Revert:
								return false;
							case ClipboardErrorAction.Stop:
								illegalCellValueIndex = new RowColumnIndex(i, j);
								return true;
							case ClipboardErrorAction.ClearCellAndContinue:
								holder.Value = null;
								break;
							default:
								holder.Ignore = true;
								continue;
						}
					}
					else if (null != converted)
						holder.Value = converted;
					else if (validate && "" == text)
					{
						// empty text is no value for a field that isn't edited as a string
						object value = text;
						(record ?? recordManager.CurrentAddRecord).CoerceNullEditValue(field, ref value);
						holder.Value = value;
					}

					allRecordsIgnored = false;
				}
			}

			return true;
		}

		#endregion //ConvertToCellValue

		#region GetClipboardOperation

		/// <summary>
		/// Returns the clipboard operation an action is performed for (its context), or null.
		/// </summary>
		internal static ClipboardOperation? GetClipboardOperation(object context)
		{
			return context as ClipboardOperation?;
		}

		#endregion //GetClipboardOperation

		#region InitializeIgnoreState

		/// <summary>
		/// Sets the <see cref="CellValueHolder.Ignore"/> state of every value.
		/// </summary>
		internal static void InitializeIgnoreState(ICellValueProvider values, bool ignore)
		{
			for (int i = 0, recordCount = values.RecordCount; i < recordCount; i++)
			{
				for (int j = 0, fieldCount = values.FieldCount; j < fieldCount; j++)
				{
					CellValueHolder holder = values.GetValue(i, j);

					if (null != holder)
						holder.Ignore = ignore;
				}
			}
		}

		#endregion //InitializeIgnoreState

		#region IsDeleted

		/// <summary>
		/// Returns true if the record is null, deleted or otherwise no longer part of the data presenter.
		/// </summary>
		internal static bool IsDeleted(Record record)
		{
			DataRecord dataRecord = record as DataRecord;

			return null == record || !record.IsStillValid || (null != dataRecord && dataRecord.IsDeleted);
		}

		/// <summary>
		/// Returns true if the cell is null or its record is deleted or its field was removed.
		/// </summary>
		internal static bool IsDeleted(Cell cell)
		{
			return null == cell || IsDeleted(cell.Record) || null == cell.Field || null == cell.Field.Owner || !cell.Field.IsValid;
		}

		#endregion //IsDeleted

		#region IsSameDataItem

		/// <summary>
		/// Returns whether the data items are the same according to the comparer (or equal when there is none).
		/// </summary>
		internal static bool IsSameDataItem(object x, object y, IEqualityComparer<object> comparer)
		{
			if (null == x || null == y)
				return x == y;

			return null != comparer ? comparer.Equals(x, y) : object.Equals(x, y);
		}

		#endregion //IsSameDataItem

		#endregion //Static Methods

		#region Private Methods

		#region ClearCells

		// clears the included cells (for cut and clear contents) through an undoable action
		private bool ClearCells(DataRecord[] records, Field[] fields, bool[,] included, ClipboardOperation operation)
		{
			CellValueHolderCollection values = new CellValueHolderCollection(records, fields);

			for (int i = 0; i < records.Length; i++)
			{
				for (int j = 0; j < fields.Length; j++)
				{
					if (included[i, j] && !fields[j].DisallowModificationViaClipboard)
						values[i, j] = new CellValueHolder(null);
				}
			}

			return this.PerformAction(values, operation);
		}

		#endregion //ClearCells

		#region Copy

		// copies the text of the included cells to the clipboard, after the ClipboardCopying event
		private bool Copy(DataRecord[] records, Field[] fields, bool[,] included)
		{
			ClipboardCellValueHolderCollection values = new ClipboardCellValueHolderCollection(records, fields);

			for (int i = 0; i < records.Length; i++)
			{
				for (int j = 0; j < fields.Length; j++)
				{
					if (included[i, j])
						values[i, j] = new CellValueHolder(records[i].GetCellText(fields[j]));
				}
			}

			ClipboardCopyingEventArgs args = new ClipboardCopyingEventArgs(values);
			DataPresenterBase dp = this._dataPresenter;

			dp.RaiseClipboardCopying(args);

			if (args.Cancel)
				return false;

			string delimiter = dp.ClipboardCellDelimiter ?? string.Empty;
			StringBuilder sb = new StringBuilder();
			int firstRow = fields[0].Owner.CopyFieldLabelsToClipboardResolved ? -1 : 0;

			for (int i = firstRow; i < records.Length; i++)
			{
				if (i > firstRow)
					sb.Append(dp.ClipboardRecordSeparator);

				for (int j = 0; j < fields.Length; j++)
				{
					if (j > 0)
						sb.Append(dp.ClipboardCellSeparator);

					CellValueHolder holder = i < 0 ? values.GetLabel(fields[j]) : values[i, j];

					if (null != holder && null != holder.Value)
						sb.Append(delimiter).Append(holder.Value.ToString()).Append(delimiter);
				}
			}

			try
			{
				DataObject data = new DataObject();

				data.SetText(sb.ToString());
				Clipboard.SetDataObject(data, true);
			}
			catch (ExternalException)
			{
				return false;
			}

			return true;
		}

		#endregion //Copy

		#region GetSourceCells

		// the cells the operations work on: the selected cells, else the cells of the selected records or fields, else
		// the active cell; in display order, with whether each cell of the block is part of it
		private bool GetSourceCells(out DataRecord[] records, out Field[] fields, out bool[,] included)
		{
			DataPresenterBase dp = this._dataPresenter;
			DataPresenterBase.SelectedItemHolder selected = dp.SelectedItems;
			List<DataRecord> recordList = new List<DataRecord>();
			List<Field> fieldList = new List<Field>();
			List<Cell> cells = null;

			if (selected.HasCells)
			{
				cells = new List<Cell>(selected.Cells);

				foreach (Cell cell in cells)
				{
					if (!recordList.Contains(cell.Record))
						recordList.Add(cell.Record);

					if (!fieldList.Contains(cell.Field))
						fieldList.Add(cell.Field);
				}
			}
			else if (selected.HasRecords)
			{
				foreach (Record record in selected.Records)
				{
					if (record is DataRecord && !(record is FilterRecord) && !((DataRecord)record).IsAddRecordTemplate)
						recordList.Add((DataRecord)record);
				}

				if (recordList.Count > 0)
					fieldList.AddRange(GetVisibleFields(recordList[0].FieldLayout));
			}
			else if (selected.HasFields)
			{
				fieldList.AddRange(selected.Fields);

				foreach (Record record in dp.ViewableRecords)
				{
					DataRecord dataRecord = record as DataRecord;

					if (null != dataRecord && dataRecord.FieldLayout == fieldList[0].Owner && !(record is FilterRecord) && !dataRecord.IsAddRecordTemplate)
						recordList.Add(dataRecord);
				}
			}
			else if (null != dp.ActiveCell && !(dp.ActiveCell.Record is FilterRecord))
			{
				recordList.Add(dp.ActiveCell.Record);
				fieldList.Add(dp.ActiveCell.Field);
			}

			IComparer comparer = new DataPresenterBase.SelectedItemHolder.SelectionPositionSortComparer();

			recordList.Sort(comparer.Compare);
			fieldList.Sort(comparer.Compare);

			records = recordList.ToArray();
			fields = fieldList.ToArray();
			included = new bool[records.Length, fields.Length];

			for (int i = 0; i < records.Length; i++)
			{
				for (int j = 0; j < fields.Length; j++)
				{
					included[i, j] = null == cells
						? fields[j].Owner == records[i].FieldLayout
						: selected.Cells.Contains(records[i].Cells[fields[j]]);
				}
			}

			return records.Length > 0 && fields.Length > 0;
		}

		private static List<Field> GetVisibleFields(FieldLayout fieldLayout)
		{
			List<Field> fields = new List<Field>();

			foreach (Field field in fieldLayout.Fields)
			{
				if (field.VisibilityResolved == Visibility.Visible)
					fields.Add(field);
			}

			fields.Sort(((IComparer)new DataPresenterBase.SelectedItemHolder.SelectionPositionSortComparer()).Compare);

			return fields;
		}

		#endregion //GetSourceCells

		#region Paste

		// sets the text of the clipboard into the cells from the target cell on: one row per record that follows it
		// (then add-records, when the field layout allows adding), one column per visible field that follows it
		private bool Paste(DataRecord targetRecord, Field targetField)
		{
			DataPresenterBase dp = this._dataPresenter;
			IDataObject data;
			string text;

			try
			{
				data = Clipboard.GetDataObject();
				text = null != data ? data.GetData(DataFormats.UnicodeText, true) as string : null;
			}
			catch (ExternalException)
			{
				return false;
			}

			if (string.IsNullOrEmpty(text))
				return false;

			List<string[]> rows = ParseText(text, dp.ClipboardRecordSeparator, dp.ClipboardCellSeparator, dp.ClipboardCellDelimiter);

			if (null != dp.ActiveCell && !(dp.ActiveCell.Record is FilterRecord))
			{
				targetRecord = dp.ActiveCell.Record;
				targetField = dp.ActiveCell.Field;
			}

			FieldLayout fieldLayout = targetRecord.FieldLayout;
			List<Field> visibleFields = GetVisibleFields(fieldLayout);
			int fieldIndex = Math.Max(0, visibleFields.IndexOf(targetField));
			int columnCount = 0;

			foreach (string[] row in rows)
				columnCount = Math.Max(columnCount, row.Length);

			columnCount = Math.Min(columnCount, visibleFields.Count - fieldIndex);

			List<DataRecord> records = new List<DataRecord>();
			ViewableRecordCollection siblings = null != targetRecord.ParentCollection ? targetRecord.ParentCollection.ViewableRecords : null;

			records.Add(targetRecord);

			for (int i = null != siblings ? siblings.IndexOf(targetRecord) + 1 : 0; i > 0 && i < siblings.Count && records.Count < rows.Count; i++)
			{
				DataRecord record = siblings[i] as DataRecord;

				if (null != record && !(record is FilterRecord) && !record.IsAddRecordTemplate && record.FieldLayout == fieldLayout)
					records.Add(record);
			}

			// the rows that have no record go to add-records
			RecordManager recordManager = targetRecord.RecordManager;

			while (records.Count < rows.Count && fieldLayout.AllowAddNewResolved && null != recordManager && null != recordManager.CurrentAddRecord)
				records.Add(null);

			if (columnCount <= 0)
				return false;

			Field[] fields = visibleFields.GetRange(fieldIndex, columnCount).ToArray();
			CellValueHolderCollection values = new CellValueHolderCollection(records.ToArray(), fields);

			for (int i = 0; i < records.Count; i++)
			{
				string[] row = rows[i];

				for (int j = 0; j < fields.Length && j < row.Length; j++)
				{
					if (!fields[j].DisallowModificationViaClipboard)
						values[i, j] = new CellValueHolder(row[j]);
				}
			}

			ClipboardPastingEventArgs args = new ClipboardPastingEventArgs(values, data);

			dp.RaiseClipboardPasting(args);

			if (args.Cancel)
				return false;

			return this.PerformAction(values, ClipboardOperation.Paste);
		}

		// splits the text into records and cells, removing the delimiters around the cells
		private static List<string[]> ParseText(string text, string recordSeparator, string cellSeparator, string delimiter)
		{
			List<string[]> rows = new List<string[]>();
			string[] lines = text.Split(new string[] { string.IsNullOrEmpty(recordSeparator) ? Environment.NewLine : recordSeparator }, StringSplitOptions.None);
			int lineCount = lines.Length;

			// the text usually ends with a record separator
			if (lineCount > 1 && lines[lineCount - 1].Length == 0)
				lineCount--;

			for (int i = 0; i < lineCount; i++)
			{
				string[] cells = lines[i].Split(new string[] { string.IsNullOrEmpty(cellSeparator) ? "\t" : cellSeparator }, StringSplitOptions.None);

				for (int j = 0; j < cells.Length && !string.IsNullOrEmpty(delimiter); j++)
				{
					string cell = cells[j];

					if (cell.Length >= 2 * delimiter.Length && cell.StartsWith(delimiter, StringComparison.Ordinal) && cell.EndsWith(delimiter, StringComparison.Ordinal))
						cells[j] = cell.Substring(delimiter.Length, cell.Length - 2 * delimiter.Length);
				}

				rows.Add(cells);
			}

			return rows;
		}

		#endregion //Paste

		#region PerformAction

		private bool PerformAction(CellValueHolderCollection values, ClipboardOperation operation)
		{
			MultipleCellValuesAction action = new MultipleCellValuesAction(values, true, MultipleCellValuesAction.SelectionTarget.Cells);

			return this._dataPresenter.History.PerformAction(action, operation);
		}

		#endregion //PerformAction

		#endregion //Private Methods

		#endregion //Methods
	}

	#endregion //ClipboardOperationInfo Class
}
