namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// When the header of an expandable field record is displayed.
	/// </summary>
	public enum ExpandableFieldRecordHeaderDisplayMode
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// The header is always displayed.
		/// </summary>
		AlwaysDisplayHeader,

		/// <summary>
		/// The header is never displayed.
		/// </summary>
		NeverDisplayHeader,

		/// <summary>
		/// The header is displayed only while the record is expanded.
		/// </summary>
		DisplayHeaderOnlyWhenExpanded,

		/// <summary>
		/// The header is displayed only while the record is collapsed.
		/// </summary>
		DisplayHeaderOnlyWhenCollapsed
	}
}
