namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How fixed records are ordered.
	/// </summary>
	public enum FixedRecordSortOrder
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// Fixed records follow the sort order.
		/// </summary>
		Sorted
	}
}
