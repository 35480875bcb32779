namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Which value of adjacent cells is compared to decide whether they are merged.
	/// </summary>
	public enum MergedCellEvaluationCriteria
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// The raw value.
		/// </summary>
		RawValue,

		/// <summary>
		/// The converted value.
		/// </summary>
		Converted,

		/// <summary>
		/// The value converted to the EditAsType.
		/// </summary>
		EditAsType,

		/// <summary>
		/// The displayed text.
		/// </summary>
		DisplayText
	}
}
