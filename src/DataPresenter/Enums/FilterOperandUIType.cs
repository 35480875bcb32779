namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// What the user enters the operand of a filter cell with.
	/// </summary>
	public enum FilterOperandUIType
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// No operand UI: the filter cell is empty and the field cannot be filtered through it.
		/// </summary>
		None,

		/// <summary>
		/// The operand UI is shown disabled.
		/// </summary>
		Disabled,

		/// <summary>
		/// The field's own editor.
		/// </summary>
		UseFieldEditor,

		/// <summary>
		/// An editable combo box that lists the field's values and the special operands.
		/// </summary>
		Combo,

		/// <summary>
		/// A non-editable drop down list of the field's values and the special operands.
		/// </summary>
		DropDownList,

		/// <summary>
		/// An Excel-style menu: checkable values, operator sub menus and a custom filter entry.
		/// </summary>
		ExcelStyle
	}
}
