namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The kind of error that occurred during a clipboard operation.
	/// </summary>
	public enum ClipboardError
	{
		/// <summary>
		/// A value could not be converted to the type of its field.
		/// </summary>
		ConversionError,

		/// <summary>
		/// A new record could not be added.
		/// </summary>
		InsertRecordError,

		/// <summary>
		/// A value could not be set into a cell.
		/// </summary>
		SetCellValueError,

		/// <summary>
		/// A record could not be updated with its new values.
		/// </summary>
		UpdateRecordError
	}
}
