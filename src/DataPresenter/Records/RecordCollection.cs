using System;
using System.Collections.Generic;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The child records of a <see cref="GroupByRecord"/>: nested group-by records, or the data records of the group.
	/// </summary>
	public class RecordCollection : RecordCollectionBase
	{
		#region Constructor

		internal RecordCollection( Record parentRecord, RecordManager parentRecordManager, FieldLayout fieldLayout )
			: base( parentRecord, parentRecordManager, fieldLayout )
		{
			this.InitializeGroupByField( );
		}

		#endregion //Constructor

		#region Properties

		#region SummaryResults

		/// <summary>
		/// Returns the summary results calculated over the records of the group.
		/// </summary>
		public SummaryResultCollection SummaryResults
		{
			get { return this.SummaryResultsInternal; }
		}

		#endregion //SummaryResults

		#endregion //Properties

		#region Methods

		#region CreateSparseArray

		internal override RecordSparseArrayBase CreateSparseArray( )
		{
			return new MainRecordSparseArray( this, false );
		}

		#endregion //CreateSparseArray

		#region VerifySortOrder

		/// <summary>
		/// Re-sorts the records of the group if the sort criteria of the field layout changed since they were last sorted.
		/// </summary>
		/// <param name="recursive">True to also verify the child records of nested group-by records.</param>
		internal void VerifySortOrder( bool recursive )
		{
			this.VerifySortOrderHelper( recursive );
		}

		#endregion //VerifySortOrder

		#endregion //Methods
	}
}
