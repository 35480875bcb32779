namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How the scroll position reacts when the data source list changes.
	/// </summary>
	public enum ScrollBehaviorOnListChange
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// The records in view stay in view.
		/// </summary>
		PreserveRecordsInView,

		/// <summary>
		/// The scroll position is kept.
		/// </summary>
		MaintainCurrentPosition
	}
}
