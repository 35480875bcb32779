namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How data errors of records and cells are shown.
	/// </summary>
	public enum DataErrorDisplayMode
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// An error icon is shown.
		/// </summary>
		ErrorIcon
	}
}
