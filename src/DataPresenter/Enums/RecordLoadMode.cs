namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// When records are created for the data items.
	/// </summary>
	public enum RecordLoadMode
	{
		/// <summary>
		/// All records are created up front.
		/// </summary>
		PreloadRecords,

		/// <summary>
		/// Records are created when needed.
		/// </summary>
		LoadOnDemand
	}
}
