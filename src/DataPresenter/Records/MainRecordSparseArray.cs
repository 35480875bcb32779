using System;
using Infragistics.Collections;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The sparse array that holds the records of a record collection and keeps the number of scroll positions they occupy,
	/// each record counting itself and its expanded descendants.
	/// </summary>
	internal class MainRecordSparseArray : RecordSparseArrayBase
	{
		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="MainRecordSparseArray"/>.
		/// </summary>
		/// <param name="owner">The record collection that owns the array.</param>
		/// <param name="isUnsortedArray">True for the array of the unsorted data records (it keeps its own index data on the records).</param>
		internal MainRecordSparseArray( RecordCollectionBase owner, bool isUnsortedArray )
			: base( owner, true, isUnsortedArray )
		{
		}

		#endregion //Constructor
	}
}
