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
		RecordDelete
	}
}
