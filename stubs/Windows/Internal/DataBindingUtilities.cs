// Stand-in for the maker's Infragistics.Windows library: a small working replacement written from this project's callers.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Windows.Data;

namespace Infragistics.Windows.Internal
{
	/// <summary>
	/// Helpers for the data sources that controls bind to.
	/// </summary>
	public static class DataBindingUtilities
	{
		#region SampleItem

		/// <summary>
		/// An item of the sample data shown at design time.
		/// </summary>
		public sealed class SampleItem
		{
			internal SampleItem(int id, string name, DateTime date, decimal amount, bool isActive)
			{
				this.ID = id;
				this.Name = name;
				this.Date = date;
				this.Amount = amount;
				this.IsActive = isActive;
			}

			/// <summary>The number of the item.</summary>
			public int ID { get; private set; }

			/// <summary>A name.</summary>
			public string Name { get; private set; }

			/// <summary>A date.</summary>
			public DateTime Date { get; private set; }

			/// <summary>An amount.</summary>
			public decimal Amount { get; private set; }

			/// <summary>A flag.</summary>
			public bool IsActive { get; private set; }
		}

		#endregion //SampleItem

		#region Member Variables

		[ThreadStatic]
		private static ReadOnlyCollection<SampleItem> g_SampleData;

		#endregion //Member Variables

		#region GetObjectForComparison

		/// <summary>
		/// Returns the object that identifies a data item: the DataRow of a DataRowView (views of the same row are
		/// different objects), else the item itself.
		/// </summary>
		public static object GetObjectForComparison(object dataItem)
		{
			DataRowView rowView = dataItem as DataRowView;

			return null != rowView ? rowView.Row : dataItem;
		}

		#endregion //GetObjectForComparison

		#region GetSampleData

		/// <summary>
		/// Returns the sample data shown when a control is bound to sample data (the same list on every call).
		/// </summary>
		public static IEnumerable GetSampleData()
		{
			if (null == DataBindingUtilities.g_SampleData)
			{
				string[] names = { "Alpha", "Bravo", "Charlie", "Delta", "Echo", "Foxtrot", "Golf", "Hotel", "India", "Juliet" };
				SampleItem[] items = new SampleItem[names.Length];
				DateTime start = new DateTime(2000, 1, 1);

				for (int i = 0; i < names.Length; i++)
					items[i] = new SampleItem(i + 1, names[i], start.AddDays(i * 31), 100m * (i + 1) + 0.25m * i, i % 2 == 0);

				DataBindingUtilities.g_SampleData = new ReadOnlyCollection<SampleItem>(items);
			}

			return DataBindingUtilities.g_SampleData;
		}

		#endregion //GetSampleData

		#region GetUnderlyingItemSource

		/// <summary>
		/// Returns the list that a data source stands for (null if it is not enumerable), unwrapping collection views, collection view sources, data
		/// source providers and list sources.
		/// </summary>
		public static IEnumerable GetUnderlyingItemSource(object source)
		{
			return DataBindingUtilities.GetUnderlyingItemSource(source, true);
		}

		/// <summary>
		/// Returns the list that a data source stands for (null if it is not enumerable), unwrapping collection view sources, data source providers and
		/// list sources, and collection views when <paramref name="unwrapCollectionViews"/> is true.
		/// </summary>
		public static IEnumerable GetUnderlyingItemSource(object source, bool unwrapCollectionViews)
		{
			// guard against sources that wrap each other in a cycle
			for (int depth = 0; null != source && depth < 16; depth++)
			{
				CollectionViewSource viewSource = source as CollectionViewSource;

				if (null != viewSource)
				{
					source = null != viewSource.View ? (object)viewSource.View : viewSource.Source;
					continue;
				}

				DataSourceProvider provider = source as DataSourceProvider;

				if (null != provider)
				{
					source = provider.Data;
					continue;
				}

				ICollectionView view = source as ICollectionView;

				if (null != view && unwrapCollectionViews)
				{
					source = view.SourceCollection;
					continue;
				}

				IListSource listSource = source as IListSource;

				if (null != listSource && !(source is IList))
				{
					source = listSource.GetList();
					continue;
				}

				break;
			}

			return source as IEnumerable;
		}

		#endregion //GetUnderlyingItemSource
	}
}
