namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Which records the calculations (summaries and formulas) include.
	/// </summary>
	public enum CalculationScope
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// All the records, in sorted order, including the records that are filtered out.
		/// </summary>
		FullSortedList,

		/// <summary>
		/// Only the records that are not filtered out, in sorted order.
		/// </summary>
		FilteredSortedList
	}
}
