namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// What happens when the user clicks the label of a field.
	/// </summary>
	public enum LabelClickAction
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// Nothing.
		/// </summary>
		Nothing,

		/// <summary>
		/// The field is selected.
		/// </summary>
		SelectField,

		/// <summary>
		/// The records are sorted by this field only.
		/// </summary>
		SortByOneFieldOnly,

		/// <summary>
		/// The field is added to the sort criteria (with Ctrl) or replaces them.
		/// </summary>
		SortByMultipleFields,

		/// <summary>
		/// As SortByOneFieldOnly, a third click removes the sort.
		/// </summary>
		SortByOneFieldOnlyTriState,

		/// <summary>
		/// As SortByMultipleFields, a third click removes the sort.
		/// </summary>
		SortByMultipleFieldsTriState
	}
}
