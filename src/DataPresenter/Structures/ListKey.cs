using System;
using System.Collections.Generic;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A class that can be used as a key in a dictionary. The key is
	/// a collection of values and two collections are considered equal
	/// if they contain the same elements and those elements are in the
	/// same order.
	/// </summary>
	internal class ListKey<T>
	{
		#region Member Variables

		internal readonly IList<T> _list;

		#endregion //Member Variables

		#region Constructor

		internal ListKey(IList<T> list)
		{
			// The caller's list is kept as is, so changing it after the key is stored in a
			// dictionary changes the hash and loses the entry.
			_list = list;
		}

		#endregion //Constructor

		#region Base Overrides

		#region GetHashCode

		public override int GetHashCode()
		{
			int hash = 0;

			// A null list hashes to 0.
			if (_list != null)
			{
				// XOR ignores order, so the same items in another order give the same hash; Equals
				// still tells such keys apart.
				foreach (T item in _list)
					hash ^= item.GetHashCode();
			}

			return hash;
		} 

		#endregion //GetHashCode

		#region Equals
		/// <summary>
		/// Returns whether the specified object is equal to this instance.
		/// </summary>
		/// <param name="obj">Object to check for equality with this instance</param>
		/// <returns>True if equal or false otherwise.</returns>
		public override bool Equals(object obj)
		{
			ListKey<T> lk = obj as ListKey<T>;
			if ( null != lk )
			{
				IList<T> thisList = _list;
				IList<T> otherList = lk._list;
				return CoreUtilities.AreEqual<T>( thisList, otherList, null );
			}

			return false;
		} 
		#endregion // Equals

		#endregion //Base Overrides
	}
}
