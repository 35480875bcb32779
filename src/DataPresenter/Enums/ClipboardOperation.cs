namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A clipboard operation on the selected cells of a data presenter.
	/// </summary>
	public enum ClipboardOperation
	{
		/// <summary>
		/// The values are copied to the clipboard.
		/// </summary>
		Copy,

		/// <summary>
		/// The values are copied to the clipboard and the cells are cleared.
		/// </summary>
		Cut,

		/// <summary>
		/// The values of the clipboard are set into the cells.
		/// </summary>
		Paste,

		/// <summary>
		/// The cells are cleared.
		/// </summary>
		ClearContents
	}
}
