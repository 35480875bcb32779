namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// What happens to a record that does not meet the filter criteria.
	/// </summary>
	public enum RecordFilterAction
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// The record is hidden.
		/// </summary>
		Hide,

		/// <summary>
		/// The record is shown disabled.
		/// </summary>
		Disable,

		/// <summary>
		/// The record is shown with a reduced opacity.
		/// </summary>
		ReduceOpacity,

		/// <summary>
		/// Nothing: the record is only marked as filtered out (see Record.IsFilteredOut).
		/// </summary>
		DoNothing
	}
}
