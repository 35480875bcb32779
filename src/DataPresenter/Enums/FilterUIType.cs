namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The user interface for filtering records.
	/// </summary>
	public enum FilterUIType
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// A filter record whose cells hold the operands.
		/// </summary>
		FilterRecord,

		/// <summary>
		/// A filter icon in each field label that drops down the field's values.
		/// </summary>
		LabelIcons
	}
}
