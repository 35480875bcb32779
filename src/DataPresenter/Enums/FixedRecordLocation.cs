namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Where a record is fixed.
	/// </summary>
	public enum FixedRecordLocation
	{
		/// <summary>
		/// The record is not fixed and scrolls.
		/// </summary>
		Scrollable,

		/// <summary>
		/// The record is fixed to the top.
		/// </summary>
		FixedToTop,

		/// <summary>
		/// The record is fixed to the bottom.
		/// </summary>
		FixedToBottom
	}
}
