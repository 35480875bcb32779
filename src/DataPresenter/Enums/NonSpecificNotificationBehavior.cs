namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// What happens to a field's cells when the data item raises a change notification that names no property.
	/// </summary>
	public enum NonSpecificNotificationBehavior
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// The cell values are refreshed.
		/// </summary>
		RefreshValue
	}
}
