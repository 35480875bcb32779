namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Where the record selector of a record is placed.
	/// </summary>
	public enum RecordSelectorLocation
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// No record selector.
		/// </summary>
		None,

		/// <summary>
		/// Left of the cells.
		/// </summary>
		LeftOfCellArea,

		/// <summary>
		/// Above the cells.
		/// </summary>
		AboveCellArea,

		/// <summary>
		/// Below the cells.
		/// </summary>
		BelowCellArea
	}
}
