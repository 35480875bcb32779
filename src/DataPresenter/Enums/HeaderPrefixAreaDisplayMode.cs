namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// What the header prefix area (above the record selectors) shows.
	/// </summary>
	public enum HeaderPrefixAreaDisplayMode
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// Nothing.
		/// </summary>
		None,

		/// <summary>
		/// A button that opens the field chooser.
		/// </summary>
		FieldChooserButton,

		/// <summary>
		/// A menu.
		/// </summary>
		Menu
	}
}
