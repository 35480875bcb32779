namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How a cell too wide for a printed page is handled.
	/// </summary>
	public enum CellPageSpanStrategy
	{
		/// <summary>
		/// The cell continues on the next page.
		/// </summary>
		Continue,

		/// <summary>
		/// The cell is moved to the next page and the space left is filled by the previous cell.
		/// </summary>
		NextPageFillWithPreviousCell
	}
}
