namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Identifies the kind of a <see cref="FieldItem"/>: a field that shows data or a group of field items.
	/// </summary>
	public enum FieldType
	{
		/// <summary>
		/// A <see cref="Field"/> that shows the values of a data item.
		/// </summary>
		Field,

		/// <summary>
		/// A <see cref="FieldGroup"/> that holds other field items.
		/// </summary>
		Group
	}
}
