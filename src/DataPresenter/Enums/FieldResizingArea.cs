namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Where the user may grab a field to resize it.
	/// </summary>
	public enum FieldResizingArea
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// On the labels only.
		/// </summary>
		LabelsOnly,

		/// <summary>
		/// On the cells only.
		/// </summary>
		CellsOnly,

		/// <summary>
		/// On the labels and the cells.
		/// </summary>
		LabelsAndCells
	}
}
