// Stand-in for the maker's Infragistics.Windows.DataSources library: a small working replacement written from this project's callers.
using System;
using System.Collections.Generic;

namespace Infragistics.Windows.DataSources
{
	#region IAsyncPagingDataSourceConsumer

	/// <summary>
	/// Implemented by a control that consumes an <see cref="IAsyncPagingDataSource"/>: the data source tells it about
	/// status changes and asks it which fields and which page it needs.
	/// </summary>
	public interface IAsyncPagingDataSourceConsumer
	{
		/// <summary>
		/// Returns the index of the first item the consumer shows, so the data source can fetch that page first.
		/// </summary>
		int GetFirstVisibleIndex();

		/// <summary>
		/// Returns the names and types of the fields the consumer needs, or null if it needs all of them.
		/// </summary>
		List<Tuple<string, Type>> GetRequestedFieldNamesAndTypes();

		/// <summary>
		/// Called by the data source when its <see cref="IAsyncPagingDataSource.Status"/> has changed.
		/// </summary>
		/// <param name="newStatus">The new status.</param>
		void OnDataSourceStatusChanged(AsyncPagingDataSourceStatus newStatus);
	}

	#endregion //IAsyncPagingDataSourceConsumer
}
