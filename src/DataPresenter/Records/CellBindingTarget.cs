namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The element of a cell that a <see cref="CellBinding"/> is applied to.
	/// </summary>
	public enum CellBindingTarget
	{
		/// <summary>
		/// The <see cref="CellValuePresenter"/> of the cell.
		/// </summary>
		CellValuePresenter,

		/// <summary>
		/// The editor that the <see cref="CellValuePresenter"/> hosts.
		/// </summary>
		Editor
	}
}
