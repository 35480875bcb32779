namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// What kind of items populate a filter drop down.
	/// </summary>
	public enum FilterDropDownItemsType
	{
		/// <summary>
		/// FilterDropDownItem objects (the drop down of a filter cell or of the custom filter selection control).
		/// </summary>
		DropDownItems,

		/// <summary>
		/// FieldMenuDataItem objects (the Excel-style filter menu).
		/// </summary>
		MenuItems
	}
}
