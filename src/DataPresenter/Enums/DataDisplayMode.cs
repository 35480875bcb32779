namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How a view displays hierarchical data.
	/// </summary>
	public enum DataDisplayMode
	{
		/// <summary>
		/// The view does not display child records.
		/// </summary>
		Disabled,

		/// <summary>
		/// Child records are shown in one flat list with their parents (e.g. the tree view).
		/// </summary>
		FlattenedHierarchical
	}
}
