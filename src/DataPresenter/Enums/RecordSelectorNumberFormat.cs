namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How a record number shown in the record selector is formatted.
	/// </summary>
	public enum RecordSelectorNumberFormat
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// Only the record number.
		/// </summary>
		RecordNumberOnly,

		/// <summary>
		/// The parent record numbers, then the record number.
		/// </summary>
		IncludeParentRecordNumber
	}
}
