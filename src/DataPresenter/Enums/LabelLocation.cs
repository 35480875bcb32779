namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Where the labels of the fields are shown.
	/// </summary>
	public enum LabelLocation
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// In the cells.
		/// </summary>
		InCells,

		/// <summary>
		/// In a separate header.
		/// </summary>
		SeparateHeader,

		/// <summary>
		/// Not shown.
		/// </summary>
		Hidden
	}
}
