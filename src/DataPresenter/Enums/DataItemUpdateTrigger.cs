namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// When the edited value of a cell is written to the data item.
	/// </summary>
	public enum DataItemUpdateTrigger
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// When the cell is left.
		/// </summary>
		OnLeaveCell
	}
}
