namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How and by whom the values of the summaries are calculated.
	/// </summary>
	public enum SummaryEvaluationMode
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// The data presenter calculates each summary over the records it covers.
		/// </summary>
		Auto,

		/// <summary>
		/// The data presenter does not calculate: the application supplies each value in the QuerySummaryResult event.
		/// </summary>
		Manual
	}
}
