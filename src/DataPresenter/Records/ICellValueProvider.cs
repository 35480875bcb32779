namespace Infragistics.Windows.DataPresenter
{
	#region ICellValueProvider Interface

	/// <summary>
	/// A rectangular block of cell values, addressed by record index and field index, used by the operations that
	/// set many cell values at once (paste, undo of a paste, clearing cells).
	/// </summary>
	internal interface ICellValueProvider
	{
		/// <summary>
		/// The field layout of the records.
		/// </summary>
		FieldLayout FieldLayout { get; }

		/// <summary>
		/// The number of fields (columns) in the block.
		/// </summary>
		int FieldCount { get; }

		/// <summary>
		/// The number of records (rows) in the block.
		/// </summary>
		int RecordCount { get; }

		/// <summary>
		/// Returns the field of the column at the specified index.
		/// </summary>
		Field GetField( int fieldIndex );

		/// <summary>
		/// Returns the field of the column at the specified index as it applies to the record at the specified index
		/// (the mapped field when the record belongs to another field layout).
		/// </summary>
		Field GetFieldForRecord( int fieldIndex, int recordIndex );

		/// <summary>
		/// Returns the record of the row at the specified index.
		/// </summary>
		DataRecord GetRecord( int recordIndex );

		/// <summary>
		/// Returns the value holder at the specified row and column, or null if there is none.
		/// </summary>
		CellValueHolder GetValue( int recordIndex, int fieldIndex );

		/// <summary>
		/// Returns the value holder of the specified cell, or null if the cell is not in the block.
		/// </summary>
		CellValueHolder GetValue( CellKey cellKey );

		/// <summary>
		/// Returns a new provider with the same records and fields holding their current cell values.
		/// </summary>
		ICellValueProvider GetCurrentCellValues( bool useConverter );

		/// <summary>
		/// Replaces the record of the row at the specified index.
		/// </summary>
		void ReplaceRecord( int recordIndex, DataRecord record );
	}

	#endregion //ICellValueProvider Interface
}
