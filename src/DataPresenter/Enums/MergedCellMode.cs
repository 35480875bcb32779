namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Whether adjacent cells with the same value are merged.
	/// </summary>
	public enum MergedCellMode
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// Cells are never merged.
		/// </summary>
		Never,

		/// <summary>
		/// Cells are merged only when the field is sorted.
		/// </summary>
		OnlyWhenSorted
	}
}
