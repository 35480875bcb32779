using System;

namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.ClipboardCopying"/> event.
	/// </summary>
	public class ClipboardCopyingEventArgs : ClipboardOperationEventArgs
	{
        /// <summary>
        /// Requires the clipboard-specific collection type. GetLabelValueHolder relies on this to
        /// cast Values back without a type check.
        /// </summary>
        internal ClipboardCopyingEventArgs(ClipboardCellValueHolderCollection values)
            : base(values) { }

		#region Public Methods


		#region GetLabelValueHolder
		/// <summary>
		/// Returns the <see cref="CellValueHolder"/> corresponding to the column label.
		/// </summary>
		/// <param name="column">The column index</param>
		/// <returns>A <see cref="CellValueHolder"/></returns>
		/// <seealso cref="Values"/>
		public CellValueHolder GetLabelValueHolder( int column ) 
		{
			// Just call the other overload
			Field field = this.GetSourceField(column);
			// Maps the column index to its field first, so both overloads share a single label
			// lookup.
			return this.GetLabelValueHolder(field);
		}

        /// <summary>
        /// Returns the CellValueHolder corresponding to the column label.
        /// </summary>
        /// <param name="field">The column Field</param>
        /// <returns>A <see cref="CellValueHolder"/></returns>
        /// <seealso cref="Values"/>
		public CellValueHolder GetLabelValueHolder(Field field)
		{
			// The cast cannot fail for instances built by the constructor above, which only
			// accepts ClipboardCellValueHolderCollection.
			return ((ClipboardCellValueHolderCollection)this.Values).GetLabel(field);
		}
		#endregion GetLabelValueHolder

		#region GetSourceCell
		/// <summary>
		/// Returns the source cell at the specified row and zero-based column.
		/// 
		/// </summary>
		/// <param name="row">The zero-based row index</param>
		/// <param name="column">The zero based column index</param>
		/// <seealso cref="Values"/>
		public Cell GetSourceCell(int row, int column)
		{
			// Row and column are passed through unchanged. Here they address the copied source
			// cells.
			return this.Values.GetCell(row, column);
		}
		#endregion // GetSourceCell

		#region GetSourceField
		/// <summary>
		/// Returns the <see cref="Field"/> object associated with a specified zero-based column.
		/// </summary>
		/// <param name="column">The zero based column index</param>
		/// <seealso cref="Values"/>
		public Field GetSourceField( int column )
		{
			// Column index to field; the reverse of GetSourceFieldIndex.
			return this.Values.GetField(column);
		}
		#endregion // GetSourceField

        /// <summary>
        /// Returns the zero-based column index associated with the specified <see cref="Field"/> or -1 if the field is not found.
        /// </summary>
        /// <param name="field">The Field of the column to search for</param>
        /// <returns>The zero-based index of the field or -1</returns>
        public int GetSourceFieldIndex(Field field)
        {
			// Delegates to the values collection. Per the contract above, -1 means the field is
			// not part of the copied data.
			return this.Values.IndexOf(field);
        }

		#region GetSourceRecordIndex
		/// <summary>
		/// Returns the zero-based row index associated with a <see cref="DataRecord"/> in the data source.
		/// </summary>
		/// <param name="record">The <see cref="DataRecord"/> to search for</param>
		/// <returns>The zero-based index of the <see cref="DataRecord"/> being searched for or -1 if the <see cref="DataRecord"/> was not found</returns>
		/// <seealso cref="Values"/>
		public int GetSourceRecordIndex(DataRecord record)
		{
			// Row lookup by record; the reverse of GetSourceRecord.
			return this.Values.IndexOf(record);
		}
		#endregion // GetSourceRecordIndex

		#region GetSourceRecord
		/// <summary>
		/// Returns the <see cref="DataRecord"/> object assoicated with a specified zero-based row.
		/// </summary>
		/// <param name="row">The zero-based row index</param>
		/// <seealso cref="Values"/>
		public DataRecord GetSourceRecord(int row)
		{
			return this.Values.GetRecord(row);
		}
		#endregion // GetSourceRecord

		#endregion Public Methods
	}
}
