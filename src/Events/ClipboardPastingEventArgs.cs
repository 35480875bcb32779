using System;
using System.ComponentModel;
using System.Windows;
using Infragistics.Windows.Controls.Events;
using Infragistics.Windows.Helpers;


namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.ClipboardPasting"/> event.
	/// </summary>
	public class ClipboardPastingEventArgs : ClipboardOperationEventArgs
	{
		/// <summary>
		/// The raw clipboard content. Values holds the cells the paste will target.
		/// </summary>
		private IDataObject _dataObject;

		#region Constructor

        /// <summary>
        /// Values describes the target cells, while the data object keeps the clipboard content
        /// itself. Both are stored as given.
        /// </summary>
        internal ClipboardPastingEventArgs(CellValueHolderCollection values, IDataObject dataObject)
            : base(values)
		{
			this._dataObject = dataObject;
		}
		#endregion // Constructor

		#region Public Properties
        /// <summary>
        /// Gets the data object that represents the clipboard content.
        /// </summary>
        /// <seealso cref="Values"/>
        /// <seealso cref="GetTargetRecordIndex"/>
        /// <seealso cref="GetTargetRecord"/>
        /// <seealso cref="GetTargetField"/>
        /// <seealso cref="GetTargetFieldIndex"/>
        /// <seealso cref="GetTargetCell"/>
        public IDataObject DataObject
        {
            get { return this._dataObject; }
        }

		#endregion //Public Properties

		#region Public methods

		#region GetTargetCell
		/// <summary>
		/// Returns the target cell at the specified row and zero-based column.
		/// </summary>
		/// <param name="row">The zero-based row index</param>
		/// <param name="column">The zero based column index</param>
		/// <seealso cref="Values"/>
		public Cell GetTargetCell(int row, int column)
		{
			// Same lookup as on the copy arguments, but here row and column address the cells the
			// paste writes into.
			return this.Values.GetCell(row, column);
		}
		#endregion // GetTargetCell

		#region GetTargetField
		/// <summary>
		/// Returns the <see cref="Field"/> object associated with a specified zero-based column.
		/// </summary>
		/// <param name="column">The zero based column index</param>
		/// <seealso cref="Values"/>
		public Field GetTargetField(int column)
		{
			// Column index to target field; the reverse of GetTargetFieldIndex.
			return this.Values.GetField(column);
		}

        #endregion // GetTargetField

        #region GetTargetFieldIndex

        /// <summary>
        /// Returns the zero-based column index associated with the specified <see cref="Field"/> or -1 if the field is not found.
        /// </summary>
        /// <param name="field">The Field of the column to search for</param>
        /// <returns>The zero-based index of the field or -1</returns>
        public int GetTargetFieldIndex(Field field)
        {
            // Per the contract above, -1 means the field is not among the paste targets.
            return this.Values.IndexOf(field);
        }
        #endregion // GetTargetFieldIndex

        #region GetTargetRecord
        /// <summary>
        /// Returns the <see cref="DataRecord"/> object assoicated with a specified zero-based row.
        /// </summary>
        /// <param name="row">The zero-based row index</param>
        /// <seealso cref="Values"/>
        public DataRecord GetTargetRecord(int row)
        {
            // Row index to target record; the reverse of GetTargetRecordIndex.
            return this.Values.GetRecord(row);
        }
        #endregion //GetTargetRecord

        #region GetTargetRecordIndex
        /// <summary>
        /// Returns the zero-based row index associated with a <see cref="DataRecord"/> in the data source.
        /// </summary>
        /// <param name="record">The <see cref="DataRecord"/> to search for</param>
        /// <returns>The zero-based index of the <see cref="DataRecord"/> being searched for or -1 if the <see cref="DataRecord"/> was not found</returns>
        /// <seealso cref="Values"/>
        public int GetTargetRecordIndex(DataRecord record)
        {
            // Per the contract above, -1 means the record is not among the paste targets.
            return this.Values.IndexOf(record);
        }
        #endregion // GetTargetRecordIndex

		#endregion
	}
}
