namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Where the label of a field is placed relative to its value inside a cell area.
	/// </summary>
	public enum CellContentAlignment
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// Only the value is shown.
		/// </summary>
		ValueOnly,

		/// <summary>
		/// Only the label is shown.
		/// </summary>
		LabelOnly,

		/// <summary>
		/// The label is shown above the value, both stretched.
		/// </summary>
		LabelAboveValueStretch
	}
}
