// Stand-in for the maker's Infragistics.Windows.Helpers library: a small working replacement written from this project's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Infragistics.Windows.Helpers
{
	#region LinqQueryManager

	/// <summary>
	/// Stands for queries over the items of a data source; <see cref="GetListElementType"/> finds the type of the items.
	/// </summary>
	public class LinqQueryManager
	{
		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="LinqQueryManager"/>.
		/// </summary>
		/// <param name="items">The items to query.</param>
		/// <param name="elementType">The type of the items (see <see cref="GetListElementType"/>).</param>
		/// <param name="caseInsensitive">Whether string comparisons ignore case.</param>
		public LinqQueryManager(IEnumerable items, Type elementType, bool caseInsensitive)
		{
			if (null == items)
				throw new ArgumentNullException("items");

			if (null == elementType)
				throw new ArgumentNullException("elementType");
		}

		#endregion //Constructor

		#region GetListElementType

		/// <summary>
		/// Returns the type of the items of <paramref name="list"/>: the T of the IEnumerable&lt;T&gt; it (or the source collection
		/// of a collection view) implements, else the type of the item of an indexer, else, when <paramref name="inspectItems"/>
		/// is true, the type of its first item. Null if none can be found.
		/// </summary>
		/// <param name="list">The list.</param>
		/// <param name="inspectItems">Whether the first item may be looked at.</param>
		public static Type GetListElementType(IEnumerable list, bool inspectItems)
		{
			if (null == list)
				return null;

			ICollectionView view = list as ICollectionView;

			if (null != view && null != view.SourceCollection && !object.ReferenceEquals(view.SourceCollection, list))
			{
				Type sourceType = GetListElementType(view.SourceCollection, inspectItems);

				if (null != sourceType)
					return sourceType;
			}

			Type elementType = GetEnumerableElementType(list.GetType());

			if (null != elementType && typeof(object) != elementType)
				return elementType;

			if (inspectItems)
			{
				IEnumerator enumerator = list.GetEnumerator();

				try
				{
					if (enumerator.MoveNext() && null != enumerator.Current)
						return enumerator.Current.GetType();
				}
				finally
				{
					IDisposable disposable = enumerator as IDisposable;

					if (null != disposable)
						disposable.Dispose();
				}
			}

			return elementType;
		}

		private static Type GetEnumerableElementType(Type listType)
		{
			Type found = null;

			foreach (Type i in new[] { listType }.Concat(listType.GetInterfaces()))
			{
				if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))
				{
					Type argument = i.GetGenericArguments()[0];

					// prefer the most specific element type
					if (null == found || found.IsAssignableFrom(argument))
						found = argument;
				}
			}

			if (null == found)
			{
				System.Reflection.PropertyInfo indexer = listType.GetProperty("Item", new Type[] { typeof(int) });

				if (null != indexer)
					found = indexer.PropertyType;
			}

			return found;
		}

		#endregion //GetListElementType
	}

	#endregion //LinqQueryManager
}
