namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Which number the record selector shows.
	/// </summary>
	public enum RecordSelectorNumberType
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// No number.
		/// </summary>
		None
	}
}
