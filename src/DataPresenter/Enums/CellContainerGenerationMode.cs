namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How the cell elements of records are generated and reused while scrolling.
	/// </summary>
	public enum CellContainerGenerationMode
	{
		/// <summary>
		/// Cell elements are recycled for the cells that come into view.
		/// </summary>
		Recycle,

		/// <summary>
		/// The cell elements of every field are created up front.
		/// </summary>
		PreLoad
	}
}
