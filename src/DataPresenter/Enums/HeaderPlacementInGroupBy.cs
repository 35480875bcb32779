namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Where the field headers are placed while records are grouped.
	/// </summary>
	public enum HeaderPlacementInGroupBy
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// The headers are shown once, on top.
		/// </summary>
		OnTopOnly,

		/// <summary>
		/// The headers are shown with the data records inside each group.
		/// </summary>
		WithDataRecords
	}
}
