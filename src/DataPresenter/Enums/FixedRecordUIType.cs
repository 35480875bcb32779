namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The user interface offered to fix records.
	/// </summary>
	public enum FixedRecordUIType
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// A button in the record selector.
		/// </summary>
		Button
	}
}
