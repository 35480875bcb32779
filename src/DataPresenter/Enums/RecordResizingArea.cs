namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Where the user may grab a record to resize it.
	/// </summary>
	public enum RecordResizingArea
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// On the record selectors only.
		/// </summary>
		RecordSelectorsOnly,

		/// <summary>
		/// On the cells only.
		/// </summary>
		CellsOnly
	}
}
