namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Which summaries the user may select for a field in the summary calculator selection control.
	/// </summary>
	public enum SummaryUIType
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// One summary at a time, for any field.
		/// </summary>
		SingleSelect,

		/// <summary>
		/// Any number of summaries, for any field.
		/// </summary>
		MultiSelect,

		/// <summary>
		/// One summary at a time, only for fields of a numeric type.
		/// </summary>
		SingleSelectForNumericsOnly,

		/// <summary>
		/// Any number of summaries, only for fields of a numeric type.
		/// </summary>
		MultiSelectForNumericsOnly
	}
}
