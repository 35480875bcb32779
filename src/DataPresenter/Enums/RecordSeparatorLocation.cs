namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Which records are followed by a separator.
	/// </summary>
	public enum RecordSeparatorLocation
	{
		/// <summary>
		/// The fixed records.
		/// </summary>
		FixedRecords
	}
}
