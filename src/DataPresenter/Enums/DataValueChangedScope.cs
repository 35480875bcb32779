namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// For which records data value changes are tracked.
	/// </summary>
	public enum DataValueChangedScope
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// Only the records in view.
		/// </summary>
		OnlyRecordsInView,

		/// <summary>
		/// All the records: their history starts when they are initialized.
		/// </summary>
		AllRecords
	}
}
