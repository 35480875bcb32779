namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The fixed location of a special record (add, filter, summary) as resolved internally.
	/// </summary>
	public enum FixedRecordLocationInternal
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// Fixed to the top.
		/// </summary>
		Top,

		/// <summary>
		/// Fixed to the bottom.
		/// </summary>
		Bottom
	}
}
