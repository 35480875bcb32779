namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The order in which the fields that the records are grouped by are returned.
	/// </summary>
	public enum GroupBySortOrder
	{
		/// <summary>
		/// From the outermost group by level to the innermost.
		/// </summary>
		Ascending,

		/// <summary>
		/// From the innermost group by level to the outermost.
		/// </summary>
		Descending
	}
}
