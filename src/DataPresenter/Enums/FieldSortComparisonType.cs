namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How string values of a field are compared when sorting.
	/// </summary>
	public enum FieldSortComparisonType
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// Case sensitive comparison.
		/// </summary>
		CaseSensitive,

		/// <summary>
		/// Case insensitive comparison.
		/// </summary>
		CaseInsensitive
	}
}
