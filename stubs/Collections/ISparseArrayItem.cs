// Stand-in for the maker's InfragisticsWPF (Infragistics.Collections): a small working replacement written from this project's callers.
namespace Infragistics.Collections
{
	/// <summary>
	/// Implemented by items of a <see cref="SparseArray"/> that keep the array's bookkeeping data themselves.
	/// </summary>
	public interface ISparseArrayItem
	{
		/// <summary>
		/// Returns the data that the specified sparse array stored on this item.
		/// </summary>
		/// <param name="context">The sparse array that owns the data.</param>
		object GetOwnerData( SparseArray context );

		/// <summary>
		/// Stores data of the specified sparse array on this item.
		/// </summary>
		/// <param name="ownerData">The data to store.</param>
		/// <param name="context">The sparse array that owns the data.</param>
		void SetOwnerData( object ownerData, SparseArray context );
	}
}
