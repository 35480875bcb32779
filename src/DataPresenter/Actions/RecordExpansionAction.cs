/*
 * Expands or collapses a set of records as an undoable action. The constructor stores one entry
 * per record. For a group-by record, that entry is a GroupByContext holding the chain of group-by
 * fields and values, so the record can be found again after regrouping replaces it. CanPerform
 * first re-resolves stale group-by records. Perform then sends the first record through the
 * presenter, which reports the records it changed, and sets the remaining records directly. It
 * returns an action with the opposite state over the reported records.
 */
using System;
using System.Collections.Generic;
using Infragistics.Windows.Helpers.ActionHistory;
using Infragistics.Windows.Helpers;

namespace Infragistics.Windows.DataPresenter
{
	internal class RecordExpansionAction : DataPresenterAction
	{
		#region Private Data

		/// <summary>
		/// _records and _dataItems are parallel arrays, and index i refers to the same record in
		/// both.
		/// </summary>
		private Record[] _records;
		private object[] _dataItems;
		private bool _isExpanded;

		#endregion Private Data

		#region Constructor
		/// <summary>
		/// Reads records[0], so the list must be non-empty.
		/// </summary>
		internal RecordExpansionAction( IList<Record> records, bool isExpanded ) : base(records[0].DataPresenter)
		{
			_records = GridUtilities.ToArray<Record>( records );
			_isExpanded = isExpanded;

			_dataItems = new object[_records.Length];
			for (int i = 0; i < _records.Length; i++)
			{
				Record r = _records[i];
				_dataItems[i] = GetRecordDataItem( r );

				// If its a group by record, then preserve underlying data item that it holds
				// without raising any events.
				//
				if ( r is GroupByRecord )
					_dataItems[i] = GroupByContext.Create( (GroupByRecord)r );
			}
		}
		#endregion // Constructor

		#region Base class overrides

		#region AddUndeleteDescendantInfo

		protected internal override void AddUndeleteDescendantInfo( DescendantRecordInfo descendantInfo )
		{
			for ( int i = 0; i < _records.Length; i++ )
				descendantInfo.AddRecord( _records[i] );
		}

		#endregion // AddUndeleteDescendantInfo

		#region CanPerform

		/// <summary>
		/// Passing null refreshes group-by records without applying any expand state. Only the
		/// first record's validity is checked. Example: with two records both already expanded and
		/// _isExpanded true, no record differs, so the method returns false.
		/// </summary>
		protected internal override bool CanPerform(object context)
		{
			this.VerifyGroupByRecords( null );

			if ( ! _records[0].IsStillValid )
				return false;

			for ( int i = 0; i < _records.Length; i ++ )
			{
				if ( this._records[i].IsExpanded != _isExpanded )
					return true;
			}

			return false;
		}

		#endregion CanPerform

		#region OnRecordsUndeleted

		protected internal override void OnRecordsUndeleted( Dictionary<object, DataRecord> oldDataItemToRecords )
		{
			for ( int i = 0; i < _records.Length; i ++ )
			{
				Record record = _records[i];
				object dataItem = _dataItems[i];

				// We already handle undelete for group by records (watch for undelete events among other things)
				// by verifying group by records. See VerifyGroupByRecords method.
				//
				if ( dataItem is GroupByContext )
					continue;

				// Both slots are replaced only when ProcessRecordUndeleted returns true, which
				// keeps the arrays aligned.
				if ( ProcessRecordUndeleted( oldDataItemToRecords, ref dataItem, ref record ) )
				{
					_dataItems[i] = dataItem;
					_records[i] = record;
				}
			}
		}

		#endregion // OnRecordsUndeleted
		
		#region Perform

		protected internal override ActionBase Perform(object context)
		{
			if ( !CanPerform( context ) )
				return null;

			List<Record> expandedRecords = new List<Record>();

			// The presenter call handles only the first record and fills expandedRecords. A false
			// result or an empty list aborts before any other record is touched.
			bool success = this.DataPresenter.OnRecordExpandStateChanged( _records[0], _isExpanded, expandedRecords );

			if ( !success )
				return null;

			if ( null == expandedRecords || 0 == expandedRecords.Count )
				return null;

			// Expand or colllapse the records.
			//
			for ( int i = 1; i < _records.Length; i++ )
			{
				Record r = _records[i];
				r.SetIsExpanded( _isExpanded, null );
			}

			// Make the first record active.
			//
			_records[0].IsActive = true;			

			// and return the undo/redo action for this operation.
			//
			return new RecordExpansionAction( expandedRecords, ! _isExpanded );
		}

		#endregion //Perform

		#endregion //Base class overrides

		#region FixGroupByRecords
		/// <summary>
		/// Like CanPerform's refresh, but records found again are added to fixedRecords and may
		/// have their expand state set.
		/// </summary>
		internal void FixGroupByRecords( HashSet fixedRecords )
		{
			VerifyGroupByRecords( fixedRecords );
		}
		#endregion // FixGroupByRecords

		#region VerifyGroupByRecords

		private void VerifyGroupByRecords( HashSet fixedRecords )
		{
			for ( int i = 0; i < _records.Length; i++ )
			{
				GroupByRecord gbr = _records[i] as GroupByRecord;

				if ( null != gbr )
				{
					GroupByContext groupByContext = _dataItems[i] as GroupByContext;
					// Validate receives the opposite of this action's target state. It applies
					// that state only to records it finds again while a fixedRecords set is
					// supplied.
					_records[i] = groupByContext.Validate( gbr, ! _isExpanded, fixedRecords, true );
				}
			}
		}

		#endregion // VerifyGroupByRecords

		#region GroupByContext Class

		private class GroupByContext
		{
			private RecordManager _rm;
			private object[] _values;
			private Field[] _fields;

			#region Constructor

			private GroupByContext( )
			{
			}

			#endregion // Constructor

			#region Create

			/// <summary>
			/// Walks up through ParentRecord while the parent is a GroupByRecord, then reverses the
			/// lists. Example: a City=Paris group under Country=France yields fields [Country,
			/// City] and values [France, Paris].
			/// </summary>
			internal static GroupByContext Create( GroupByRecord record )
			{
				GroupByContext context = new GroupByContext( );
				context._rm = record.RecordManager;

				List<Object> values = new List<Object>( );
				List<Field> fields = new List<Field>( );

				while ( null != record )
				{
					fields.Add( record.GroupByField );
					values.Add( record.Value );
					record = record.ParentRecord as GroupByRecord;
				}

				values.Reverse( );
				fields.Reverse( );

				context._values = values.ToArray( );
				context._fields = fields.ToArray( );

				return context;
			}

			#endregion // Create

			#region Validate

			internal Record Validate( GroupByRecord gbr, bool isExpanded, HashSet fixedRecords, bool raiseEvents )
			{
				// Works only when gbr is stale, the manager still has groups, and the leading
				// group-by fields match. Otherwise gbr is returned as is.
				if ( ! gbr.IsStillValid && _rm.HasGroups && this.HasSameGroupByFields( gbr ) )
				{
					GroupByRecord newGroupByRecord = null;
					RecordCollectionBase records = _rm.Groups;

					for ( int i = 0; i < _values.Length; i++ )
					{
						// Descends one level per stored value, starting at the manager's Groups.
						// For [France, Paris], France is found in Groups and then Paris in
						// France's ChildRecords. A missing level returns the old gbr.
						newGroupByRecord = GetRecord( records, _values[i] );

						if ( null == newGroupByRecord )
							return gbr;

						records = newGroupByRecord.ChildRecords;
					}

					gbr = newGroupByRecord;

					// The set makes sure each record is handled once. With raiseEvents and a
					// presenter, the change goes through OnRecordExpandStateChanged, and otherwise
					// through SetIsExpanded.
					if ( null != fixedRecords && ! ( fixedRecords.Exists( gbr ) ) )
					{
						fixedRecords.Add( gbr );

						if ( gbr.IsExpanded != isExpanded )
						{
							DataPresenterBase dp = raiseEvents ? gbr.DataPresenter : null;

							if ( null != dp )
								dp.OnRecordExpandStateChanged( gbr, isExpanded, null );
							else
								gbr.SetIsExpanded( isExpanded, null );
						}
					}
				}

				return gbr;
			}

			#endregion // Validate

			#region GetRecord

			private static GroupByRecord GetRecord( RecordCollectionBase records, object value )
			{
				// An empty level, or one whose first record is not a GroupByRecord, has no group
				// to match.
				if ( 0 == records.Count || ! ( records[0] is GroupByRecord ) )
					return null;

				foreach ( Record r in records )
				{
					GroupByRecord gbr = r as GroupByRecord;

					// object.Equals treats two null values as equal, so a null group value can be
					// matched.
					if ( null != gbr && object.Equals( gbr.Value, value ) )
						return gbr;
				}

				return null;
			}

			#endregion // GetRecord

			#region HasSameGroupByFields

			private bool HasSameGroupByFields( GroupByRecord record )
			{
				FieldSortDescriptionCollection sortedFields = record.FieldLayout.SortedFields;

				// The layout may be grouped more deeply than the stored path, but its first
				// _fields.Length sorted entries must be the same Field objects in the same order.
				if ( sortedFields.CountOfGroupByFields < _fields.Length )
					return false;

				for ( int i = 0; i < _fields.Length; i++ )
				{
					if ( _fields[i] != sortedFields[i].Field )
						return false;
				}

				return true;
			}

			#endregion // HasSameGroupByFields
		}

		#endregion // GroupByContext Class
	}
}
