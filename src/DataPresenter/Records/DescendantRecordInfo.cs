using System;
using System.Collections.Generic;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Collects, for records that are being deleted, which of their descendant records the actions in the undo history
	/// touched, so that those actions can be restored when the records are undeleted.
	/// </summary>
	/// <remarks>
	/// <para class="body">Each action reports the records it touched through <see cref="AddRecord"/>; a record counts
	/// when it is one of the deleted records or one of their descendants.</para>
	/// </remarks>
	internal class DescendantRecordInfo
	{
		#region Member Variables

		private System.Collections.Generic.HashSet<DataRecord> _deletedRecords;

		// data records on the path from a touched record up to a deleted record
		private System.Collections.Generic.HashSet<DataRecord> _involvedRecords = new System.Collections.Generic.HashSet<DataRecord>( );

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="DescendantRecordInfo"/> for the records being deleted.
		/// </summary>
		internal DescendantRecordInfo( IEnumerable<DataRecord> deletedRecords )
		{
			this._deletedRecords = new System.Collections.Generic.HashSet<DataRecord>( );

			if ( null != deletedRecords )
			{
				foreach ( DataRecord record in deletedRecords )
				{
					if ( null != record )
						this._deletedRecords.Add( record );
				}
			}
		}

		#endregion //Constructor

		#region Methods

		#region AddRecord

		/// <summary>
		/// Notes that an action touched the record, if the record is a deleted record or one of its descendants.
		/// </summary>
		internal void AddRecord( Record record )
		{
			if ( null == record )
				return;

			List<DataRecord> path = new List<DataRecord>( );

			for ( Record r = record; null != r; r = r.ParentRecord )
			{
				DataRecord dr = r as DataRecord;

				if ( null == dr )
					continue;

				path.Add( dr );

				if ( this._deletedRecords.Contains( dr ) )
				{
					foreach ( DataRecord involved in path )
						this._involvedRecords.Add( involved );

					return;
				}
			}
		}

		#endregion //AddRecord

		#region IsInvolved

		/// <summary>
		/// Returns true if an action touched the record or one of its descendants (below a deleted record).
		/// </summary>
		internal bool IsInvolved( DataRecord record )
		{
			return null != record && this._involvedRecords.Contains( record );
		}

		#endregion //IsInvolved

		#endregion //Methods
	}
}
