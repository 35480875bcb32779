namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Where the add record is shown.
	/// </summary>
	public enum AddNewRecordLocation
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// On top, scrolling.
		/// </summary>
		OnTop,

		/// <summary>
		/// On top, fixed.
		/// </summary>
		OnTopFixed,

		/// <summary>
		/// At the bottom, scrolling.
		/// </summary>
		OnBottom,

		/// <summary>
		/// At the bottom, fixed.
		/// </summary>
		OnBottomFixed
	}
}
