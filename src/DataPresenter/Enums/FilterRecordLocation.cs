namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Where the filter record is shown among the records of a record collection.
	/// </summary>
	public enum FilterRecordLocation
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// Above the records; does not scroll.
		/// </summary>
		OnTopFixed,

		/// <summary>
		/// Below the records; scrolls with them.
		/// </summary>
		OnBottom,

		/// <summary>
		/// Below the records; does not scroll.
		/// </summary>
		OnBottomFixed
	}
}
