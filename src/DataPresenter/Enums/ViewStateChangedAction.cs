namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// What the data presenter must do when the state of its view changed.
	/// </summary>
	public enum ViewStateChangedAction
	{
		/// <summary>
		/// Render again.
		/// </summary>
		InvalidateRender,

		/// <summary>
		/// Arrange again.
		/// </summary>
		InvalidateArrange,

		/// <summary>
		/// Measure again.
		/// </summary>
		InvalidateMeasure,

		/// <summary>
		/// Regenerate the field layouts.
		/// </summary>
		InvalidateFieldLayouts
	}
}
