namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// When an expandable field record shows its expansion indicator or is expanded.
	/// </summary>
	public enum ExpandableFieldRecordExpansionMode
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// The record is always expanded.
		/// </summary>
		ExpandAlways,

		/// <summary>
		/// An expansion indicator is shown only if the record has siblings.
		/// </summary>
		ShowExpansionIndicatorIfSiblingsExist
	}
}
