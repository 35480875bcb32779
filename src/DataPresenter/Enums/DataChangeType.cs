namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The kind of change of the data a record manager handles.
	/// </summary>
	public enum DataChangeType
	{
		/// <summary>
		/// The data was reset.
		/// </summary>
		Reset,

		/// <summary>
		/// A record was added.
		/// </summary>
		AddRecord,

		/// <summary>
		/// A record was removed.
		/// </summary>
		RemoveRecord,

		/// <summary>
		/// An item moved.
		/// </summary>
		ItemMoved,

		/// <summary>
		/// The data of a record changed.
		/// </summary>
		RecordDataChange,

		/// <summary>
		/// The data of a cell changed.
		/// </summary>
		CellDataChange,

		/// <summary>
		/// The current item of the record manager changed.
		/// </summary>
		RecordManagerCurrentChanged
	}
}
