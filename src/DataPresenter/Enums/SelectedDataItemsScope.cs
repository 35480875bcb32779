namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Which selected items are reported as selected data items.
	/// </summary>
	public enum SelectedDataItemsScope
	{
		/// <summary>
		/// None.
		/// </summary>
		None,

		/// <summary>
		/// The data items of the selected records.
		/// </summary>
		RecordsOnly,

		/// <summary>
		/// The data items of the selected records, or of the records of the selected cells.
		/// </summary>
		RecordsOrCells
	}
}
