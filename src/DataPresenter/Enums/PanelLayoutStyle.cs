namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How a view panel lays out its records, which decides the keys that move to the next and previous record.
	/// </summary>
	public enum PanelLayoutStyle
	{
		/// <summary>
		/// The records are stacked top to bottom: down moves to the next record.
		/// </summary>
		GridViewVertical,

		/// <summary>
		/// The records are laid out left to right: right moves to the next record.
		/// </summary>
		GridViewHorizontal,

		/// <summary>
		/// Any other layout (cards): the next and previous data item are navigated to.
		/// </summary>
		Custom
	}
}
