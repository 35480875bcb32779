// Stand-in for the maker's Infragistics.Windows.DataSources library: a small working replacement written from this project's callers.
using System;
using System.Collections.Generic;
using Infragistics.Windows.Controls;

namespace Infragistics.Windows.DataSources
{
	#region IAsyncPagingDataSource

	/// <summary>
	/// A data source that loads its items asynchronously, page by page, and filters them itself.
	/// </summary>
	public interface IAsyncPagingDataSource
	{
		/// <summary>
		/// Returns whether the data source can supply the distinct values of a field (for filter drop downs).
		/// </summary>
		bool IsDistinctValuesSupported { get; }

		/// <summary>
		/// Returns the current status of the data source.
		/// </summary>
		AsyncPagingDataSourceStatus Status { get; }

		/// <summary>
		/// Returns the comparison operators the data source can filter with.
		/// </summary>
		ComparisonOperatorFlags GetSupportedComparisonOperators();

		/// <summary>
		/// Tells the data source the filter criteria changed: for each filtered field, its name, data type and conditions.
		/// </summary>
		/// <param name="filters">The field name, data type and conditions of each filtered field.</param>
		/// <param name="logicalOperator">How the filters of the different fields combine.</param>
		void OnFilterCriteriaChanged(IEnumerable<Tuple<string, Type, ConditionGroup>> filters, LogicalOperator logicalOperator);

		/// <summary>
		/// Registers a consumer that is told about status changes.
		/// </summary>
		/// <param name="consumer">The consumer.</param>
		void RegisterConsumer(IAsyncPagingDataSourceConsumer consumer);

		/// <summary>
		/// Unregisters a consumer registered with <see cref="RegisterConsumer"/>.
		/// </summary>
		/// <param name="consumer">The consumer.</param>
		void UnregisterConsumer(IAsyncPagingDataSourceConsumer consumer);
	}

	#endregion //IAsyncPagingDataSource
}
