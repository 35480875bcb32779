namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How the values of a field are grouped when records are grouped by it.
	/// </summary>
	public enum FieldGroupByMode
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// By value.
		/// </summary>
		Value,

		/// <summary>
		/// By displayed text.
		/// </summary>
		Text,

		/// <summary>
		/// By date ranges, as in Outlook (today, yesterday, last week...).
		/// </summary>
		OutlookDate
	}
}
