namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Where a field is fixed.
	/// </summary>
	public enum FixedFieldLocation
	{
		/// <summary>
		/// The field is not fixed and scrolls.
		/// </summary>
		Scrollable,

		/// <summary>
		/// The field is fixed to the near edge.
		/// </summary>
		FixedToNearEdge,

		/// <summary>
		/// The field is fixed to the far edge.
		/// </summary>
		FixedToFarEdge
	}
}
