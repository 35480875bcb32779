namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Whether the IDataErrorInfo of the data items is shown.
	/// </summary>
	public enum SupportDataErrorInfo
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// Not shown.
		/// </summary>
		None,

		/// <summary>
		/// Shown for records.
		/// </summary>
		RecordsOnly,

		/// <summary>
		/// Shown for cells.
		/// </summary>
		CellsOnly,

		/// <summary>
		/// Shown for records and cells.
		/// </summary>
		RecordsAndCells
	}
}
