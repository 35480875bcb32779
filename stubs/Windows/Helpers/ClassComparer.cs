// Stand-in for the maker's Infragistics.Windows helpers library: a small working replacement written from this project's callers.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Windows.Helpers
{
	/// <summary>
	/// Base of comparers of reference types: orders null before any item, treats an item as equal to itself, and lets
	/// the derived class compare two different non-null items.
	/// </summary>
	/// <typeparam name="T">The type of the items.</typeparam>
	public abstract class ClassComparer<T> : IComparer<T>, IComparer where T : class
	{
		#region Compare

		/// <summary>
		/// Compares the items: negative if x comes first, positive if y comes first, 0 if equal.
		/// </summary>
		public int Compare(T x, T y)
		{
			if (object.ReferenceEquals(x, y))
				return 0;

			if (null == x)
				return -1;

			if (null == y)
				return 1;

			return this.CompareOverride(x, y);
		}

		int IComparer.Compare(object x, object y)
		{
			return this.Compare(x as T, y as T);
		}

		#endregion //Compare

		#region CompareOverride

		/// <summary>
		/// Compares two different, non-null items.
		/// </summary>
		protected abstract int CompareOverride(T x, T y);

		#endregion //CompareOverride
	}
}
