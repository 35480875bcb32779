namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How values are picked in the filter drop down of a label icon.
	/// </summary>
	public enum FilterLabelIconDropDownType
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// One value (or operator entry) is picked; the drop down closes.
		/// </summary>
		SingleSelect
	}
}
