// Stand-in for the maker's Infragistics.Windows.DataSources library: a small working replacement written from this project's callers.
namespace Infragistics.Windows.DataSources
{
	#region AsyncPagingDataSourceStatus

	/// <summary>
	/// The state of an <see cref="IAsyncPagingDataSource"/>.
	/// </summary>
	public enum AsyncPagingDataSourceStatus
	{
		/// <summary>The data source has not been set up; it is used like any other list.</summary>
		Uninitialized,

		/// <summary>The data source has loaded its data and can be enumerated.</summary>
		Success,
	}

	#endregion //AsyncPagingDataSourceStatus
}
