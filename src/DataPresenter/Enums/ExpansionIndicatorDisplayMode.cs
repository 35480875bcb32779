namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// When a record shows its expansion indicator.
	/// </summary>
	public enum ExpansionIndicatorDisplayMode
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// The indicator is always shown.
		/// </summary>
		Always,

		/// <summary>
		/// The indicator is never shown.
		/// </summary>
		Never,

		/// <summary>
		/// The indicator is shown until the record is expanded and found to have no children.
		/// </summary>
		CheckOnExpand,

		/// <summary>
		/// The indicator is shown only if the record has children when displayed.
		/// </summary>
		CheckOnDisplay
	}
}
