namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How the tree view shows the records that pass a filter.
	/// </summary>
	public enum TreeViewFilterResultsDisplayMode
	{
		/// <summary>
		/// With their ancestors.
		/// </summary>
		ShowWithAncestors
	}
}
