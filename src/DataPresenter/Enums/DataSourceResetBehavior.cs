namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How records are matched with data items after a reset of the data source.
	/// </summary>
	public enum DataSourceResetBehavior
	{
		/// <summary>
		/// The existing records are reused, matched while enumerating the items.
		/// </summary>
		ReuseRecordsViaEnumerator,

		/// <summary>
		/// The existing records are reused, matched with IndexOf.
		/// </summary>
		ReuseRecordsViaIndexOf,

		/// <summary>
		/// The existing records are discarded.
		/// </summary>
		DiscardExistingRecords
	}
}
