// Stand-in for the maker's Infragistics core library: a small working replacement written from this project's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace Infragistics
{
	/// <summary>
	/// General purpose helper methods (sorting, comparing, type and value conversion) and small helper types.
	/// </summary>
	/// <remarks>
	/// <para class="body">The class is not static so that a product helper class may derive from it and expose the
	/// nested helper types under its own name.</para>
	/// </remarks>
	public class CoreUtilities
	{
		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="CoreUtilities"/>; only derived helper classes use it.
		/// </summary>
		protected CoreUtilities()
		{
		}

		#endregion //Constructor

		#region Nested Types

		#region MethodDelegate

		/// <summary>
		/// A parameterless callback.
		/// </summary>
		public delegate void MethodDelegate();

		#endregion //MethodDelegate

		#region IMeetsCriteria

		/// <summary>
		/// A criteria an item can be tested against.
		/// </summary>
		public interface IMeetsCriteria
		{
			/// <summary>
			/// Returns true if the item meets the criteria.
			/// </summary>
			bool MeetsCriteria(object item);
		}

		#endregion //IMeetsCriteria

		#region EmptyEnumerable

		/// <summary>
		/// An enumerable that contains no items.
		/// </summary>
		public class EmptyEnumerable<T> : IEnumerable<T>
		{
			/// <summary>
			/// Returns an enumerator that yields nothing.
			/// </summary>
			public IEnumerator<T> GetEnumerator()
			{
				yield break;
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return this.GetEnumerator();
			}
		}

		#endregion //EmptyEnumerable

		#region EnumeratorCollection

		/// <summary>
		/// A read-only collection over an enumerable whose item count is known in advance.
		/// </summary>
		public class EnumeratorCollection<T> : ICollection<T>, ICollection
		{
			private IEnumerable<T> _items;
			private int _count;

			/// <summary>
			/// Initializes a new <see cref="EnumeratorCollection{T}"/>.
			/// </summary>
			/// <param name="items">The items.</param>
			/// <param name="count">The number of items that <paramref name="items"/> yields.</param>
			public EnumeratorCollection(IEnumerable<T> items, int count)
			{
				CoreUtilities.ValidateNotNull(items, "items");

				if (count < 0)
					throw new ArgumentOutOfRangeException("count");

				this._items = items;
				this._count = count;
			}

			/// <summary>
			/// Returns the number of items.
			/// </summary>
			public int Count
			{
				get { return this._count; }
			}

			/// <summary>
			/// Returns true; the collection cannot be changed.
			/// </summary>
			public bool IsReadOnly
			{
				get { return true; }
			}

			bool ICollection.IsSynchronized
			{
				get { return false; }
			}

			object ICollection.SyncRoot
			{
				get { return this._items; }
			}

			/// <summary>
			/// Returns true if the item is in the collection.
			/// </summary>
			public bool Contains(T item)
			{
				EqualityComparer<T> comparer = EqualityComparer<T>.Default;

				foreach (T i in this._items)
				{
					if (comparer.Equals(i, item))
						return true;
				}

				return false;
			}

			/// <summary>
			/// Copies the items to the array starting at the index.
			/// </summary>
			public void CopyTo(T[] array, int arrayIndex)
			{
				foreach (T i in this._items)
					array[arrayIndex++] = i;
			}

			void ICollection.CopyTo(Array array, int index)
			{
				foreach (T i in this._items)
					array.SetValue(i, index++);
			}

			/// <summary>
			/// Returns an enumerator over the items.
			/// </summary>
			public IEnumerator<T> GetEnumerator()
			{
				return this._items.GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return this.GetEnumerator();
			}

			void ICollection<T>.Add(T item)
			{
				throw new NotSupportedException();
			}

			void ICollection<T>.Clear()
			{
				throw new NotSupportedException();
			}

			bool ICollection<T>.Remove(T item)
			{
				throw new NotSupportedException();
			}
		}

		#endregion //EnumeratorCollection

		#region MeetsCriteriaEnumerator

		/// <summary>
		/// Enumerates the items of another enumerator that meet a criteria. Supports Reset.
		/// </summary>
		public class MeetsCriteriaEnumerator<T> : IEnumerator<T>
		{
			private IEnumerator<T> _source;
			private IMeetsCriteria _criteria;
			private T _current;

			/// <summary>
			/// Initializes a new <see cref="MeetsCriteriaEnumerator{T}"/>.
			/// </summary>
			/// <param name="source">The enumerator whose items are filtered.</param>
			/// <param name="criteria">The criteria the returned items meet; null to return all items.</param>
			public MeetsCriteriaEnumerator(IEnumerator<T> source, IMeetsCriteria criteria)
			{
				CoreUtilities.ValidateNotNull(source, "source");

				this._source = source;
				this._criteria = criteria;
			}

			/// <summary>
			/// Returns the current item.
			/// </summary>
			public T Current
			{
				get { return this._current; }
			}

			object IEnumerator.Current
			{
				get { return this._current; }
			}

			/// <summary>
			/// Moves to the next item that meets the criteria.
			/// </summary>
			public bool MoveNext()
			{
				while (this._source.MoveNext())
				{
					T item = this._source.Current;

					if (null == this._criteria || this._criteria.MeetsCriteria(item))
					{
						this._current = item;
						return true;
					}
				}

				this._current = default(T);
				return false;
			}

			/// <summary>
			/// Moves back before the first item.
			/// </summary>
			public void Reset()
			{
				this._source.Reset();
				this._current = default(T);
			}

			/// <summary>
			/// Releases the source enumerator.
			/// </summary>
			public void Dispose()
			{
				this._source.Dispose();
			}
		}

		#endregion //MeetsCriteriaEnumerator

		#region TypedList

		/// <summary>
		/// A typed <see cref="IList{T}"/> view of a non-generic <see cref="IList"/>.
		/// </summary>
		public class TypedList<T> : IList<T>, IList
		{
			private IList _list;

			/// <summary>
			/// Initializes a new <see cref="TypedList{T}"/> over the list.
			/// </summary>
			public TypedList(IList list)
			{
				CoreUtilities.ValidateNotNull(list, "list");
				this._list = list;
			}

			/// <summary>
			/// Returns or sets the item at the index.
			/// </summary>
			public T this[int index]
			{
				get { return (T)this._list[index]; }
				set { this._list[index] = value; }
			}

			object IList.this[int index]
			{
				get { return this._list[index]; }
				set { this._list[index] = value; }
			}

			/// <summary>
			/// Returns the number of items.
			/// </summary>
			public int Count
			{
				get { return this._list.Count; }
			}

			/// <summary>
			/// Returns whether the underlying list is read-only.
			/// </summary>
			public bool IsReadOnly
			{
				get { return this._list.IsReadOnly; }
			}

			bool IList.IsFixedSize
			{
				get { return this._list.IsFixedSize; }
			}

			bool ICollection.IsSynchronized
			{
				get { return this._list.IsSynchronized; }
			}

			object ICollection.SyncRoot
			{
				get { return this._list.SyncRoot; }
			}

			/// <summary>
			/// Adds the item.
			/// </summary>
			public void Add(T item)
			{
				this._list.Add(item);
			}

			int IList.Add(object value)
			{
				return this._list.Add(value);
			}

			/// <summary>
			/// Removes all items.
			/// </summary>
			public void Clear()
			{
				this._list.Clear();
			}

			/// <summary>
			/// Returns true if the item is in the list.
			/// </summary>
			public bool Contains(T item)
			{
				return this._list.Contains(item);
			}

			bool IList.Contains(object value)
			{
				return this._list.Contains(value);
			}

			/// <summary>
			/// Copies the items to the array.
			/// </summary>
			public void CopyTo(T[] array, int arrayIndex)
			{
				this._list.CopyTo(array, arrayIndex);
			}

			void ICollection.CopyTo(Array array, int index)
			{
				this._list.CopyTo(array, index);
			}

			/// <summary>
			/// Returns the index of the item or -1.
			/// </summary>
			public int IndexOf(T item)
			{
				return this._list.IndexOf(item);
			}

			int IList.IndexOf(object value)
			{
				return this._list.IndexOf(value);
			}

			/// <summary>
			/// Inserts the item at the index.
			/// </summary>
			public void Insert(int index, T item)
			{
				this._list.Insert(index, item);
			}

			void IList.Insert(int index, object value)
			{
				this._list.Insert(index, value);
			}

			/// <summary>
			/// Removes the item; returns false if it was not in the list.
			/// </summary>
			public bool Remove(T item)
			{
				int index = this._list.IndexOf(item);

				if (index < 0)
					return false;

				this._list.RemoveAt(index);
				return true;
			}

			void IList.Remove(object value)
			{
				this._list.Remove(value);
			}

			/// <summary>
			/// Removes the item at the index.
			/// </summary>
			public void RemoveAt(int index)
			{
				this._list.RemoveAt(index);
			}

			/// <summary>
			/// Returns an enumerator over the items.
			/// </summary>
			public IEnumerator<T> GetEnumerator()
			{
				foreach (object item in this._list)
					yield return (T)item;
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return this._list.GetEnumerator();
			}
		}

		#endregion //TypedList

		#region DelegateComparer

		private class DelegateComparer<T> : IComparer<T>, IComparer
		{
			private Comparison<T> _comparison;

			internal DelegateComparer(Comparison<T> comparison)
			{
				this._comparison = comparison;
			}

			public int Compare(T x, T y)
			{
				return this._comparison(x, y);
			}

			int IComparer.Compare(object x, object y)
			{
				return this._comparison((T)x, (T)y);
			}
		}

		#endregion //DelegateComparer

		#region ObjectComparer

		private class ObjectComparer : IComparer<object>
		{
			private IComparer _comparer;

			internal ObjectComparer(IComparer comparer)
			{
				this._comparer = comparer;
			}

			public int Compare(object x, object y)
			{
				return this._comparer.Compare(x, y);
			}
		}

		#endregion //ObjectComparer

		#endregion //Nested Types

		#region Methods

		#region AreEqual

		/// <summary>
		/// Returns true if both lists are null, or hold equal items in the same order.
		/// </summary>
		/// <param name="x">First list.</param>
		/// <param name="y">Second list.</param>
		/// <param name="comparer">Compares the items; null for the default comparer.</param>
		public static bool AreEqual<T>(IList<T> x, IList<T> y, IEqualityComparer<T> comparer)
		{
			if (object.ReferenceEquals(x, y))
				return true;

			if (null == x || null == y || x.Count != y.Count)
				return false;

			if (null == comparer)
				comparer = EqualityComparer<T>.Default;

			for (int i = 0, count = x.Count; i < count; i++)
			{
				if (!comparer.Equals(x[i], y[i]))
					return false;
			}

			return true;
		}

		#endregion //AreEqual

		#region ConvertDataValue

		/// <summary>
		/// Converts the value to the type using the culture and the format. Returns null if it cannot be converted.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <param name="convertToType">The type to convert to.</param>
		/// <param name="culture">The culture used for parsing and formatting; null for the current culture.</param>
		/// <param name="format">The format used when converting to string; may be null.</param>
		public static object ConvertDataValue(object value, Type convertToType, CultureInfo culture, string format)
		{
			object result;
			Exception error;

			// the editors' conversion, so the data and the editors convert by the same rules
			Infragistics.Windows.Editors.Internal.ValueConversionHelper.TryConvert(value, convertToType, culture, format, out result, out error);

			return result is DBNull ? null : result;
		}

		#endregion //ConvertDataValue

		#region CreateComparer

		/// <summary>
		/// Returns a comparer that calls the comparison.
		/// </summary>
		public static IComparer<T> CreateComparer<T>(Comparison<T> comparison)
		{
			CoreUtilities.ValidateNotNull(comparison, "comparison");

			return new DelegateComparer<T>(comparison);
		}

		#endregion //CreateComparer

		#region GetUnderlyingType

		/// <summary>
		/// Returns the underlying type of a nullable type, else the type itself.
		/// </summary>
		public static Type GetUnderlyingType(Type type)
		{
			if (null == type)
				return null;

			return Nullable.GetUnderlyingType(type) ?? type;
		}

		#endregion //GetUnderlyingType

		#region GetWeakReferenceTargetSafe

		/// <summary>
		/// Returns the target of the weak reference, or null if the reference is null or its target was collected.
		/// </summary>
		public static object GetWeakReferenceTargetSafe(WeakReference weakReference)
		{
			if (null == weakReference)
				return null;

			try
			{
				return weakReference.Target;
			}
			catch (InvalidOperationException)
			{
				// the weak reference was finalized
				return null;
			}
		}

		#endregion //GetWeakReferenceTargetSafe

		#region HasItems

		/// <summary>
		/// Returns true if the collection is not null and holds at least one item.
		/// </summary>
		public static bool HasItems(ICollection collection)
		{
			return null != collection && collection.Count > 0;
		}

		#endregion //HasItems

		#region IsKnownType

		/// <summary>
		/// Returns true for the simple data types (primitives, string, decimal, dates, times, guids, enums and byte arrays,
		/// and their nullable forms) whose values are shown as they are rather than through their properties.
		/// </summary>
		public static bool IsKnownType(Type type)
		{
			if (null == type)
				return false;

			type = CoreUtilities.GetUnderlyingType(type);

			return type.IsPrimitive
				|| type.IsEnum
				|| type == typeof(string)
				|| type == typeof(decimal)
				|| type == typeof(DateTime)
				|| type == typeof(DateTimeOffset)
				|| type == typeof(TimeSpan)
				|| type == typeof(Guid)
				|| type == typeof(byte[]);
		}

		#endregion //IsKnownType

		#region RemoveAll

		/// <summary>
		/// Removes every occurrence of the value from the list and returns how many were removed.
		/// </summary>
		public static int RemoveAll<T>(IList<T> list, T value)
		{
			CoreUtilities.ValidateNotNull(list, "list");

			EqualityComparer<T> comparer = EqualityComparer<T>.Default;
			int count = list.Count;
			int next = 0;

			// compact the kept items to the front, keeping their order
			for (int i = 0; i < count; i++)
			{
				T item = list[i];

				if (comparer.Equals(item, value))
					continue;

				if (next != i)
					list[next] = item;

				next++;
			}

			for (int i = count - 1; i >= next; i--)
				list.RemoveAt(i);

			return count - next;
		}

		#endregion //RemoveAll

		#region SortMerge

		/// <summary>
		/// Sorts the array with a stable merge sort (equal items keep their order).
		/// </summary>
		public static void SortMerge(object[] array, IComparer comparer)
		{
			CoreUtilities.ValidateNotNull(comparer, "comparer");

			CoreUtilities.SortMergeGeneric<object>(array, new ObjectComparer(comparer));
		}

		#endregion //SortMerge

		#region SortMergeGeneric

		/// <summary>
		/// Sorts the array with a stable merge sort (equal items keep their order).
		/// </summary>
		public static void SortMergeGeneric<T>(T[] array, IComparer<T> comparer)
		{
			CoreUtilities.ValidateNotNull(array, "array");

			if (array.Length < 2)
				return;

			CoreUtilities.SortMergeGeneric<T>(array, new T[array.Length], comparer, 0, array.Length - 1);
		}

		/// <summary>
		/// Sorts the items from <paramref name="start"/> to <paramref name="end"/> (inclusive) of the array with a stable
		/// merge sort, using <paramref name="buffer"/> (at least as long as the array) as the work area. On return the
		/// buffer holds the same items as the array.
		/// </summary>
		public static void SortMergeGeneric<T>(T[] array, T[] buffer, IComparer<T> comparer, int start, int end)
		{
			CoreUtilities.ValidateNotNull(array, "array");
			CoreUtilities.ValidateNotNull(buffer, "buffer");
			CoreUtilities.ValidateNotNull(comparer, "comparer");

			if (buffer.Length < array.Length)
				throw new ArgumentException("The buffer must be at least as long as the array.", "buffer");

			if (start < 0 || end >= array.Length)
				throw new ArgumentOutOfRangeException(start < 0 ? "start" : "end");

			if (end > start)
				CoreUtilities.MergeSortRange(array, buffer, comparer, start, end);

			Array.Copy(array, buffer, array.Length);
		}

		private static void MergeSortRange<T>(T[] array, T[] buffer, IComparer<T> comparer, int start, int end)
		{
			int count = end - start + 1;

			// bottom up merge sort: merge runs of width 1, 2, 4 ... back and forth between the array and the buffer
			T[] source = array;
			T[] target = buffer;

			for (int width = 1; width < count; width *= 2)
			{
				for (int left = start; left <= end; left += 2 * width)
				{
					int middle = Math.Min(left + width, end + 1);
					int right = Math.Min(left + 2 * width, end + 1);
					int i = left, j = middle, k = left;

					while (i < middle && j < right)
					{
						// take from the left run when equal so that the sort is stable
						if (comparer.Compare(source[j], source[i]) < 0)
							target[k++] = source[j++];
						else
							target[k++] = source[i++];
					}

					while (i < middle)
						target[k++] = source[i++];

					while (j < right)
						target[k++] = source[j++];
				}

				T[] swap = source;
				source = target;
				target = swap;
			}

			if (!object.ReferenceEquals(source, array))
				Array.Copy(source, start, array, start, count);
		}

		#endregion //SortMergeGeneric

		#region ValidateNotNull

		/// <summary>
		/// Throws an <see cref="ArgumentNullException"/> if the value is null.
		/// </summary>
		public static void ValidateNotNull(object value)
		{
			if (null == value)
				throw new ArgumentNullException();
		}

		/// <summary>
		/// Throws an <see cref="ArgumentNullException"/> naming the parameter if the value is null.
		/// </summary>
		public static void ValidateNotNull(object value, string paramName)
		{
			if (null == value)
				throw new ArgumentNullException(paramName);
		}

		#endregion //ValidateNotNull

		#endregion //Methods
	}
}
