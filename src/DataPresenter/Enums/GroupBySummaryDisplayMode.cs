namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How the summaries of the records of a group are displayed in their group-by record.
	/// </summary>
	public enum GroupBySummaryDisplayMode
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// As text after the description of the group-by record.
		/// </summary>
		Text,

		/// <summary>
		/// In summary cells aligned with the fields, below the description.
		/// </summary>
		SummaryCellsAlwaysBelowDescription
	}
}
