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
	/// when it is one of the deleted records or one of their descendants. The action that is reporting is
	/// <see cref="CurrentAction"/>.</para>
	/// </remarks>
	internal class DescendantRecordInfo
	{
		#region Member Variables

		private System.Collections.Generic.HashSet<DataRecord> _deletedRecords;

		// data records on the path from a touched record up to a deleted record
		private System.Collections.Generic.HashSet<DataRecord> _involvedRecords = new System.Collections.Generic.HashSet<DataRecord>( );

		// the actions that touched descendants, by deleted record
		private Dictionary<DataRecord, List<DataPresenterAction>> _actions = new Dictionary<DataRecord, List<DataPresenterAction>>( );

		private DataPresenterAction _currentAction;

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

		#region Properties

		#region CurrentAction

		/// <summary>
		/// The action that is reporting its records through <see cref="AddRecord"/>.
		/// </summary>
		internal DataPresenterAction CurrentAction
		{
			get { return this._currentAction; }
			set { this._currentAction = value; }
		}

		#endregion //CurrentAction

		#region HasDescendants

		/// <summary>
		/// Returns true if any action touched a deleted record or one of its descendants.
		/// </summary>
		internal bool HasDescendants
		{
			get { return this._involvedRecords.Count > 0; }
		}

		#endregion //HasDescendants

		#endregion //Properties

		#region Methods

		#region AddRecord

		/// <summary>
		/// Notes that the current action touched the record, if the record is a deleted record or one of its descendants.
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

					if ( null != this._currentAction )
					{
						List<DataPresenterAction> actions;

						if ( !this._actions.TryGetValue( dr, out actions ) )
							this._actions[dr] = actions = new List<DataPresenterAction>( );

						if ( !actions.Contains( this._currentAction ) )
							actions.Add( this._currentAction );
					}

					return;
				}
			}
		}

		#endregion //AddRecord

		#region GetActions

		/// <summary>
		/// Returns the actions that touched the deleted record or its descendants, oldest first as they were reported.
		/// </summary>
		internal IList<DataPresenterAction> GetActions( DataRecord deletedRecord )
		{
			List<DataPresenterAction> actions;

			if ( null != deletedRecord && this._actions.TryGetValue( deletedRecord, out actions ) )
				return actions.AsReadOnly( );

			return new DataPresenterAction[0];
		}

		#endregion //GetActions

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
