namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Whether the primary field is highlighted.
	/// </summary>
	public enum HighlightPrimaryField
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// The primary field is highlighted.
		/// </summary>
		Highlight,

		/// <summary>
		/// The primary field looks like the other fields.
		/// </summary>
		SameAsOtherFields
	}
}
