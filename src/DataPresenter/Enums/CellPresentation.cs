namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How the cells of records are presented.
	/// </summary>
	public enum CellPresentation
	{
		/// <summary>
		/// Records are rows (or columns) of a grid.
		/// </summary>
		GridView,

		/// <summary>
		/// Records are cards.
		/// </summary>
		CardView
	}
}
