namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The kind of a record.
	/// </summary>
	public enum RecordType
	{
		/// <summary>
		/// A data record.
		/// </summary>
		DataRecord,

		/// <summary>
		/// An expandable field record.
		/// </summary>
		ExpandableFieldRecord,

		/// <summary>
		/// A group by record of a field.
		/// </summary>
		GroupByField,

		/// <summary>
		/// A group by record of a field layout.
		/// </summary>
		GroupByFieldLayout,

		/// <summary>
		/// A header record.
		/// </summary>
		HeaderRecord,

		/// <summary>
		/// A filter record.
		/// </summary>
		FilterRecord,

		/// <summary>
		/// A summary record.
		/// </summary>
		SummaryRecord
	}
}
