namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Which records the record filters of a field layout apply to.
	/// </summary>
	public enum RecordFilterScope
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// The filters of the field layout apply to all its records, whatever their parent (FieldLayout.RecordFilters).
		/// </summary>
		AllRecords,

		/// <summary>
		/// Each record manager (the children of one parent record) has its own filters (RecordManager.RecordFilters).
		/// </summary>
		SiblingDataRecords
	}
}
