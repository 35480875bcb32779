namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Which form of a cell value is requested.
	/// </summary>
	public enum CellValueType
	{
		/// <summary>
		/// The raw value of the data item.
		/// </summary>
		Raw,

		/// <summary>
		/// The value passed through the field's converter.
		/// </summary>
		Converted,

		/// <summary>
		/// The value converted to the EditAsType.
		/// </summary>
		EditAsType,

		/// <summary>
		/// The value as stored, without converter.
		/// </summary>
		Normal
	}
}
