namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// When the operand entered in a filter cell is applied to the record filter.
	/// </summary>
	public enum FilterEvaluationTrigger
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// As soon as the value of the filter cell changes.
		/// </summary>
		OnCellValueChange
	}
}
