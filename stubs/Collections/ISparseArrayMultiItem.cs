// Stand-in for the maker's InfragisticsWPF (Infragistics.Collections): a small working replacement written from this project's callers.
namespace Infragistics.Collections
{
	/// <summary>
	/// Implemented by items of a <see cref="SparseArray"/> that occupy any number of scroll positions
	/// (e.g. an item together with its expanded descendants).
	/// </summary>
	public interface ISparseArrayMultiItem
	{
		/// <summary>
		/// Returns the number of scroll positions the item occupies.
		/// </summary>
		int ScrollCount { get; }

		/// <summary>
		/// Returns the object at the specified scroll position relative to the item.
		/// </summary>
		/// <param name="scrollIndex">A scroll position between 0 and <see cref="ScrollCount"/> - 1.</param>
		object GetItemAtScrollIndex( int scrollIndex );
	}
}
