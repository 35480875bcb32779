// Stand-in for the maker's Infragistics.Windows.Helpers library: a small working replacement written from this project's callers.
using System.ComponentModel;

namespace Infragistics.Windows.Helpers
{
	#region ICollectionViewExtended

	/// <summary>
	/// A collection view with indexed access to its items.
	/// </summary>
	public interface ICollectionViewExtended : ICollectionView
	{
		/// <summary>
		/// Returns the number of items in the view.
		/// </summary>
		int Count { get; }

		/// <summary>
		/// Returns the underlying collection view.
		/// </summary>
		ICollectionView View { get; }

		/// <summary>
		/// Returns the item at <paramref name="index"/> in the view.
		/// </summary>
		/// <param name="index">The index.</param>
		object GetItemAt(int index);

		/// <summary>
		/// Returns the index of <paramref name="item"/> in the view, or -1.
		/// </summary>
		/// <param name="item">The item.</param>
		int IndexOf(object item);

		/// <summary>
		/// Returns whether <paramref name="other"/> exposes the same underlying view.
		/// </summary>
		/// <param name="other">The other view (may be null).</param>
		bool IsEquivalent(ICollectionViewExtended other);
	}

	#endregion //ICollectionViewExtended
}
