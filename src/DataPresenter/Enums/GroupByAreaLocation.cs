namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Where the group-by area is displayed.
	/// </summary>
	public enum GroupByAreaLocation
	{
		/// <summary>
		/// Above the records.
		/// </summary>
		AboveDataArea,

		/// <summary>
		/// Below the records.
		/// </summary>
		BelowDataArea,

		/// <summary>
		/// The group-by area is not displayed.
		/// </summary>
		None
	}
}
