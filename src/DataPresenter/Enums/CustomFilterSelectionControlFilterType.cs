namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// What the custom filter selection control edits.
	/// </summary>
	public enum CustomFilterSelectionControlFilterType
	{
		/// <summary>
		/// The conditions of one field's record filter.
		/// </summary>
		RecordFilter,

		/// <summary>
		/// The cross-field record filters of a field layout (conditions on several fields).
		/// </summary>
		CrossFieldRecordFilter
	}
}
