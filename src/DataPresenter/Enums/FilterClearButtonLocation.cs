namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Where the buttons that clear the record filters are shown.
	/// </summary>
	public enum FilterClearButtonLocation
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// No clear button is shown.
		/// </summary>
		None,

		/// <summary>
		/// In the record selector of the filter record only (clears the filters of all fields).
		/// </summary>
		RecordSelector,

		/// <summary>
		/// In each filter cell only (clears the filter of its field).
		/// </summary>
		FilterCell,

		/// <summary>
		/// In the record selector of the filter record and in each filter cell.
		/// </summary>
		RecordSelectorAndFilterCell
	}
}
