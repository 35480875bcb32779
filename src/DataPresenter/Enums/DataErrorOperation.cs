namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The operation during which a data error happened.
	/// </summary>
	public enum DataErrorOperation
	{
		/// <summary>
		/// Adding a record.
		/// </summary>
		RecordAdd,

		/// <summary>
		/// Deleting a record.
		/// </summary>
		RecordDelete,

		/// <summary>
		/// Setting the value of a cell.
		/// </summary>
		CellValueSet,

		/// <summary>
		/// Committing the changes of a record to its data item.
		/// </summary>
		RecordUpdate,

		/// <summary>
		/// Canceling the uncommitted changes of a record.
		/// </summary>
		RecordCancelUpdate
	}
}
