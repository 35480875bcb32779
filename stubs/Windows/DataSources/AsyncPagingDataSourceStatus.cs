// Stand-in for the maker's Infragistics.Windows.DataSources library: a small working replacement written from this project's callers.
namespace Infragistics.Windows.DataSources
{
	#region AsyncPagingDataSourceStatus

	/// <summary>
	/// The state of an <see cref="IAsyncPagingDataSource"/>.
	/// </summary>
	public enum AsyncPagingDataSourceStatus
	{
		/// <summary>The data source has not loaded its data yet; a consumer waits for <see cref="Success"/>.</summary>
		Uninitialized,

		/// <summary>The data source has loaded its data and can be enumerated.</summary>
		Success,
	}

	#endregion //AsyncPagingDataSourceStatus
}
