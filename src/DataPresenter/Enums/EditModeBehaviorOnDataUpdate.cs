namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// What a cell in edit mode does when its underlying value changes.
	/// </summary>
	public enum EditModeBehaviorOnDataUpdate
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// The edit value is updated with the new value.
		/// </summary>
		UpdateEditValue
	}
}
