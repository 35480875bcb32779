namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How the search text of the Excel-style filter menu matches the values.
	/// </summary>
	public enum ExcelStyleFilterSearchOperator
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// The value matches the text as a Like pattern (? and * wildcards).
		/// </summary>
		Like
	}
}
