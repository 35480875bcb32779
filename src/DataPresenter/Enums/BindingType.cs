namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How a field is bound to its data.
	/// </summary>
	public enum BindingType
	{
		/// <summary>
		/// Bound to the property of the data item named by the field name.
		/// </summary>
		UseNameBinding,

		/// <summary>
		/// Bound through the field's AlternateBinding.
		/// </summary>
		UseAlternateBinding,

		/// <summary>
		/// Not bound to the data item (an unbound field).
		/// </summary>
		Unbound,

		/// <summary>
		/// Same as UseNameBinding: bound to the data item.
		/// </summary>
		Data = UseNameBinding,

		/// <summary>
		/// Same as UseNameBinding: the value comes from the data item.
		/// </summary>
		Value = UseNameBinding
	}
}
