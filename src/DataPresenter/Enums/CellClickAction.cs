namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// What happens when the user clicks a cell.
	/// </summary>
	public enum CellClickAction
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// The cell enters edit mode if editing is allowed, otherwise it is selected.
		/// </summary>
		EnterEditModeIfAllowed,

		/// <summary>
		/// The cell is selected.
		/// </summary>
		SelectCell,

		/// <summary>
		/// The record of the cell is selected.
		/// </summary>
		SelectRecord
	}
}
