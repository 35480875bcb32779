/*
 * Deletes a set of grid records and brings them back again, with each action returning its
 * opposite so the history can move back and forth. DeleteRecordsAction remembers the data item
 * behind each record and hands the deletable ones to the data presenter, which supplies an
 * UndeleteRecordsAction. UndeleteRecordsAction asks its strategy to re-create the data items,
 * finds the new records in each record manager's list, recurses into child records, and returns a
 * DeleteRecordsAction for the recovered records. Both classes implement OnRecordsUndeleted so that
 * records they hold can be swapped for the new records created by an undelete.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.Helpers.ActionHistory;

namespace Infragistics.Windows.DataPresenter
{
	#region DeleteRecordsAction Class

	/// <summary>
	/// Deletes the records it was built with, skipping any position whose record is no longer a
	/// deletable DataRecord bound to the data item it had at construction.
	/// </summary>
	internal class DeleteRecordsAction : DataPresenterAction
	{
		#region Data

		private System.Collections.Generic.IList<Record> _records;
		private bool _displayPrompt;

		// Used for mapping the records that this action is performing on to their data items so that this
		// action works regardless of whether the record still exists or has changed position in the list.
		// 
		private Dictionary<object, int> _dataItemToIndexMap;
		/// <summary>
		/// Position-to-item map that CanDelete checks against. If two positions share a data item,
		/// the reverse map keeps only the later position, because each assignment overwrites the
		/// earlier one.
		/// </summary>
		private Dictionary<int, object> _indexToDataItemMap;

		#endregion // Data

		#region Constructor

		internal DeleteRecordsAction( DataPresenterBase dp, System.Collections.Generic.IList<Record> records, bool displayPromptMessage )
			: base( dp )
		{
			GridUtilities.ValidateNotNull( records, "records" );

			this._dataItemToIndexMap = new Dictionary<object, int>( );
			this._indexToDataItemMap = new Dictionary<int, object>( );
			// Only DataRecords with a non-null data item get map entries. Positions holding other
			// kinds of record, or records without a data item, are left out of both maps.
			for ( int i = 0; i < records.Count; i++ )
			{
				DataRecord record = records[i] as DataRecord;

				if ( null != record )
				{
					object dataItem = record.DataItem;

					if ( null != dataItem )
					{
						this._dataItemToIndexMap[dataItem] = i;
						this._indexToDataItemMap[i] = dataItem;
					}
				}
			}

			this._records = records;
			_displayPrompt = displayPromptMessage;
		}

		#endregion // Constructor

		#region Base Class Overrides

		#region AddUndeleteDescendantInfo

		/// <summary>
		/// Every record held by the action is reported, including ones that CanDelete would now
		/// reject.
		/// </summary>
		protected internal override void AddUndeleteDescendantInfo( DescendantRecordInfo descendantInfo )
		{
			foreach ( Record record in this._records )
				descendantInfo.AddRecord( record );
		}

		#endregion // AddUndeleteDescendantInfo

		#region CanPerform

		/// <summary>
		/// Returns true once any single position passes CanDelete. An empty record list gives
		/// false, so the action is not performed.
		/// </summary>
		protected internal override bool CanPerform( object context )
		{
			for ( int i = 0; i < this._records.Count; i++ )
			{
				if ( this.CanDelete( i ) )
					return true;
			}

			return false;
		}

		#endregion // CanPerform

		#region OnRecordsUndeleted

		/// <summary>
		/// The argument maps data items from before the delete to the records created when they
		/// were undeleted. For example, if position 2 held item X and X now maps to a new record R,
		/// then position 2 is replaced by R and its expected data item becomes R's, so CanDelete
		/// passes for it again. The reverse map keeps the old item as its key.
		/// </summary>
		protected internal override void OnRecordsUndeleted( Dictionary<object, DataRecord> oldDataItemToRecords )
		{
			foreach ( KeyValuePair<object, int> kv in this._dataItemToIndexMap )
			{
				DataRecord record;
				if ( oldDataItemToRecords.TryGetValue( kv.Key, out record ) )
				{
					this._records[kv.Value] = record;
					this._indexToDataItemMap[kv.Value] = record.DataItem;
				}
			}
		}

		#endregion // OnRecordsUndeleted

		#region Perform

		protected internal override ActionBase Perform( object context )
		{
			int undeleteAllEndEditValue = 0;

			// Delete records that can be deleted.
			List<Record> recordsToDelete = new List<Record>( );
			// Filters through CanDelete first. The cast below relies on CanDelete having rejected
			// anything that is not a DataRecord.
			for ( int i = 0, count = this._records.Count; i < count; i++ )
			{
				if ( this.CanDelete( i ) )
				{
					DataRecord record = (DataRecord)this._records[i];
					recordsToDelete.Add( record );
				}
			}

			Dictionary<Record, object> preDeleteDataItems = new Dictionary<Record, object>( );
			foreach ( DataRecord record in recordsToDelete )
				preDeleteDataItems[record] = record.DataItem;

			DataPresenterBase dp = this.DataPresenter;
			UndeleteRecordsAction undeleteAction;
            // The data presenter performs the deletion. The prompt flag decides whether the user
            // is asked to confirm. The two out values carry the undo action and a result code.
            bool success = dp.DeleteRecords(recordsToDelete, _displayPrompt, true, out undeleteAction, out undeleteAllEndEditValue);

            // Returns nothing to the history when the delete fails or the returned end-edit value
            // is zero.
            if (!success || undeleteAllEndEditValue == 0)
                return null;

			// When the data presenter supplies no undelete action, the shared completed action is
			// returned, so the delete is still recorded but has no undo.
			return undeleteAction ?? CompletedAction.Instance;
		}

		#endregion // Perform

		#region ToString

		public override string ToString( )
		{
			StringBuilder str = new StringBuilder();

			str.AppendLine( "DeleteRecords:" );
			foreach ( DataRecord record in _records )
			{
				str.AppendLine( string.Concat( "\t", record.ToString( ) ) );
			}

			return str.ToString();
		}

		#endregion // ToString 

		#endregion // Base Class Overrides

		#region Private/Internal Methods

		/// <summary>
		/// Checks that the position is in range and holds a DataRecord that is not already deleted
		/// and is not the add-record template. Its current data item must also match the one
		/// captured at construction, compared with the data presenter's data item equality
		/// comparer.
		/// </summary>
		private bool CanDelete( int index )
		{
			if ( index < 0 || index >= this._records.Count )
				return false;

			DataRecord record = this._records[index] as DataRecord;

			// Only allow deleting of DataRecords.
			//
			if ( null == record )
				return false;

			if ( ClipboardOperationInfo.IsDeleted( record ) )
				return false;

			// Add-record templates can't be deleted.
			//
			if ( record.IsAddRecordTemplate )
				return false;

			object dataItem = record.DataItem;
			if ( null == dataItem )
				return false;

			object createdDataItem = this._indexToDataItemMap[index];
			if ( ! ClipboardOperationInfo.IsSameDataItem( dataItem, createdDataItem, this.DataPresenter.DataItemEqualityComparerResolved ) )
				return false;

			return true;
		}

		#endregion // Private/Internal Methods
	}

	#endregion // DeleteRecordsAction Class

	#region UndeleteRecordsAction Class

	/// <summary>
	/// Re-creates deleted records through an UndeleteRecordsStrategy. RecordInfo entries describe
	/// each deleted record's manager, its former index, its data item and its child records per
	/// field.
	/// </summary>
	internal class UndeleteRecordsAction : DataPresenterAction
	{
		#region Data

		UndeleteRecordsStrategy _strategy;
		IList<UndeleteRecordsStrategy.RecordInfo> _oldRecords;

		#endregion // Data

		#region Constructor

		internal UndeleteRecordsAction( DataPresenterBase dp, IList<Infragistics.Windows.DataPresenter.UndeleteRecordsStrategy.RecordInfo> oldRecords, UndeleteRecordsStrategy strategy )
			: base( dp )
		{
			// The ReadOnlyCollection below wraps the caller's list rather than copying it.
			// RecordInfo objects inside it are still updated in place when their RecordManager is
			// reassigned.
			GridUtilities.ValidateNotNull( oldRecords );

			// Created a read only collection since none of the codepaths below modify the list.
			// 
			this._oldRecords = new System.Collections.ObjectModel.ReadOnlyCollection<UndeleteRecordsStrategy.RecordInfo>( oldRecords );

			_strategy = strategy;
		}

		#endregion // Constructor

		#region Base Class Overrides

		#region AddUndeleteDescendantInfo

		/// <summary>
		/// Reports each deleted record's parent record, which is the record that owns the manager.
		/// Entries with no manager are skipped.
		/// </summary>
		protected internal override void AddUndeleteDescendantInfo( DescendantRecordInfo descendantInfo )
		{
			foreach ( UndeleteRecordsStrategy.RecordInfo recordInfo in this._oldRecords )
			{
				RecordManager rm = recordInfo.RecordManager;

				if ( null != rm )
					descendantInfo.AddRecord( rm.ParentRecord );
			}
		}

		#endregion // AddUndeleteDescendantInfo

		#region CanPerform

		/// <summary>
		/// Without a strategy nothing can be undeleted.
		/// </summary>
		protected internal sealed override bool CanPerform( object context )
		{
			return null != _strategy && _strategy.CanUndelete( this._oldRecords );
		}

		#endregion // CanPerform

		#region OnRecordsUndeleted

		/// <summary>
		/// Handles an undelete of the parent records that own these child lists. When a parent's
		/// data item was re-created as a record with the same field layout as the field's owner,
		/// the entry is repointed at that new record's child record manager, so a later Perform
		/// looks in the live list.
		/// </summary>
		protected internal override void OnRecordsUndeleted( Dictionary<object, DataRecord> oldDataItemToRecords )
		{
			foreach ( UndeleteRecordsStrategy.RecordInfo recordInfo in this._oldRecords )
			{
				RecordManager rm = recordInfo.RecordManager;

				if ( null == rm )
					continue;

				Field field = rm.Field;

				if ( !DataPresenterAction.IsValid( field ) )
					continue;

				DataRecord parentDataRecord = rm.ParentDataRecord;
				DataRecord oldREcord;

				object dataItemKey = parentDataRecord.DataItem;
				if ( null != dataItemKey 
					&& oldDataItemToRecords.TryGetValue( dataItemKey, out oldREcord )
					&& oldREcord.FieldLayout == field.Owner )
				{
					ExpandableFieldRecord efr = (ExpandableFieldRecord)oldREcord.ChildRecords[field];

					recordInfo.RecordManager = efr.ChildRecordManager;
				}
			}
		}

		#endregion // OnRecordsUndeleted

		#region Perform

		/// <summary>
		/// Runs in three steps. The strategy re-creates the data items. Each created item is then
		/// located in its record manager's list. The history and selection are then updated.
		/// </summary>
		protected internal sealed override ActionBase Perform( object context )
		{
			if ( !this.CanPerform( context ) )
				return null;


			// Maps each RecordInfo to the data item created for it. A null or empty result means
			// nothing was restored.
			IDictionary<UndeleteRecordsStrategy.RecordInfo, object> statelessDataItemMapping
				= this._strategy.Undelete( this._oldRecords );

			if ( null == statelessDataItemMapping || statelessDataItemMapping.Count == 0 )
				return null;

			// New records found in any record manager are collected here.
			// createdDataItemToNewRecord is keyed by each RecordInfo's original DataItem, not by
			// the created item.
			List<DataRecord> undeletedRecords = new List<DataRecord>( );

			// Use the data presenter's equality comparer so that data items are compared
			// the same way the list compares them.
			//
			Dictionary<object, DataRecord> createdDataItemToNewRecord = 
				new Dictionary<object, DataRecord>( this.DataPresenter.DataItemEqualityComparerResolved );

			// Calling IndexOf for every record would be an O(n^2) operation. Hence collect all the 
			// records by record manager and then process the indeces as we traverse the list.
			// 
			Dictionary<RecordManager, Dictionary<object, UndeleteRecordsStrategy.RecordInfo>> recordManagerToRecords
				= new Dictionary<RecordManager, Dictionary<object, UndeleteRecordsStrategy.RecordInfo>>( );

			// Entries whose manager or list is missing, or that got no created item, are dropped.
			// The rest are grouped per manager and keyed by created item, so a created item seen
			// twice keeps the last RecordInfo.
			foreach ( UndeleteRecordsStrategy.RecordInfo recordInfo in this._oldRecords )
			{
				RecordManager rm = recordInfo.RecordManager;

				if ( null == rm || null == rm.List )
					continue;

				object createdDataItem;
				if ( ! statelessDataItemMapping.TryGetValue( recordInfo, out createdDataItem ) || null == createdDataItem )
					continue;



				Dictionary<object, UndeleteRecordsStrategy.RecordInfo> records;
				if ( ! recordManagerToRecords.TryGetValue( rm, out records ) )
				{
					records = new Dictionary<object, UndeleteRecordsStrategy.RecordInfo>( );
					recordManagerToRecords[rm] = records;
				}

				records[createdDataItem] = recordInfo;
			}

			// Each manager is handled in two passes. The first tries each entry's old index
			// directly. The second scans the list for whatever is still unmatched.
			foreach ( KeyValuePair<RecordManager, Dictionary<object, UndeleteRecordsStrategy.RecordInfo>> kv in recordManagerToRecords )
			{
				RecordManager rm = kv.Key;
				System.Collections.IList list = rm.List;
				Dictionary<object, UndeleteRecordsStrategy.RecordInfo> records = kv.Value;
				IList<DataRecord> unsorted = rm.Unsorted;
				// Unsorted is indexed in step with List, so an index found in the list also gives
				// the record at that position.
				System.Collections.Generic.IEqualityComparer<object> comparer = rm.DataItemComparer;

				// Try the most likely case first which is the records to be at the original indeces
				// that they were at.
				// 
				object[] keys = new object[kv.Value.Keys.Count];
				// The keys are copied to an array because matched entries are removed from the
				// dictionary inside the loop, which would break an enumerator over its live key
				// collection.
				kv.Value.Keys.CopyTo( keys, 0 );
				for ( int j = 0; j < keys.Length; j++ )
				{
					object createdDataItem = keys[j];
					UndeleteRecordsStrategy.RecordInfo recordInfo = records[createdDataItem];
					int index = recordInfo.DataItemIndex;

					// Fast path. For example, an entry with DataItemIndex 3 whose created item
					// sits at list index 3 is matched at once. An index outside the list, or a
					// different item there, falls through to the scan below.
					if ( index >= 0 && index < list.Count
						&& ClipboardOperationInfo.IsSameDataItem( createdDataItem, list[index], comparer ) )
					{
						DataRecord record = unsorted[index];
						undeletedRecords.Add( record );
						createdDataItemToNewRecord[recordInfo.DataItem] = record;
						records.Remove( createdDataItem );

						// Process descendant records as well
						// 
						if ( null != recordInfo.Children )
							ProcessDescendants( _strategy, createdDataItemToNewRecord, record, recordInfo.Children );
					}
				}

				// If the records weren't in the exact same order that they were before, then map it based
				// on data item comparison.
				// 
				if ( records.Count != 0 )
				{
					// Do it in reverse order because we are more likely to find the data item at higher indeces.
					for ( int i = list.Count - 1; i >= 0; i-- )
					{
						// Matching in this pass uses the dictionary lookup (default comparer)
						// rather than the manager's DataItemComparer. For example, if an insert
						// shifted an item from 3 to 4, it is found here at 4.
						object createdDataItem = list[i];
						UndeleteRecordsStrategy.RecordInfo recordInfo;

						if ( null != createdDataItem && records.TryGetValue( createdDataItem, out recordInfo ) )
						{
						
							DataRecord record = unsorted[i];
							undeletedRecords.Add( record );

							createdDataItemToNewRecord[recordInfo.DataItem] = record;
							records.Remove( createdDataItem );

							// Process descendant records as well
							// 
							if ( null != recordInfo.Children )
								ProcessDescendants( _strategy, createdDataItemToNewRecord, record, recordInfo.Children );

							// Stops scanning once every created item for this manager has been
							// matched.
							if ( 0 == records.Count )
								break;
						
						}
					}
				}

				
			}


			// Tell the strategy that records were undeleted.
			this._strategy.ProcessUndeletedRecords( new System.Collections.ObjectModel.ReadOnlyCollection<DataRecord>( undeletedRecords ) );

			DataPresenterBase dp = this.DataPresenter;

			#region Cell Snapshot

			// Lets the history rebind other actions that still refer to the deleted records, using
			// the old-item-to-new-record map built above, which includes descendants.
			dp.History.FixHistoryAfterUndelete( createdDataItemToNewRecord );

			#endregion Cell Snapshot


			// Return a delete action that can undo this operation.
			//
			if ( undeletedRecords.Count == 0 )
				return null;

			// The recovered records are selected and become the records of a delete action without
			// a prompt, so redoing the undo deletes exactly these records again.
			DataRecord[] recordArray = undeletedRecords.ToArray( );

			// Select the undeleted records
			DataPresenterAction.SelectRecords( dp, recordArray, true, true );

			return new DeleteRecordsAction( dp, recordArray, false );
		}

		#endregion // Perform

		#region ToString

		public override string ToString( )
		{
			StringBuilder str = new StringBuilder( );

			str.AppendLine( "UndeleteRecords:" );
			foreach ( UndeleteRecordsStrategy.RecordInfo recordInfo in _oldRecords )
			{
				if ( null == recordInfo )
					str.AppendLine( "\t{null}" );
				else
					str.AppendLine( string.Concat( "\t", recordInfo ) );
			}

			return str.ToString( );
		}

		#endregion // ToString 

		#endregion // Base Class Overrides

		#region Private/Internal Methods

		/// <summary>
		/// Repeats the two-pass matching for child records under a recovered record. For each child
		/// field, the child RecordInfos are pointed at the new record's child manager, the strategy
		/// supplies their created items, and each match is recorded under the child's original data
		/// item and recursed into.
		/// </summary>
		private static void ProcessDescendants( UndeleteRecordsStrategy _strategy, 
			Dictionary<object, DataRecord> oldDataItemToNewRecord,
			DataRecord dataRecord, Dictionary<Field, IList<UndeleteRecordsStrategy.RecordInfo>> children )
		{
			foreach ( KeyValuePair<Field, IList<UndeleteRecordsStrategy.RecordInfo>> kv in children )
			{
				// Skips fields that belong to another field layout. The ChildRecords lookup below
				// assumes the field is part of this record's layout.
				if ( dataRecord.FieldLayout != kv.Key.Owner )
					continue;

				ExpandableFieldRecord efr = (ExpandableFieldRecord)dataRecord.ChildRecords[kv.Key];
				RecordManager rm = efr.ChildRecordManager;

				foreach ( UndeleteRecordsStrategy.RecordInfo recordInfo in kv.Value )
					recordInfo.RecordManager = rm;

				// ------------------------------------------------------------------------------------
				System.Collections.Generic.IEqualityComparer<object> comparer = rm.DataItemComparer;
				IDictionary<UndeleteRecordsStrategy.RecordInfo, object> childrenDataItemMapping
					= _strategy.ProvideDescendantMapping( kv.Value );
				
				if ( null != childrenDataItemMapping && childrenDataItemMapping.Count > 0 )
				{
					System.Collections.IList list = rm.List;
					IList<DataRecord> unsorted = rm.Unsorted;

					// First pass, by each child's old index. Matched entries are removed from the
					// strategy's mapping so that only leftovers reach the scan below.
					for ( int i = 0, count = kv.Value.Count; i < count; i++ )
					{
						UndeleteRecordsStrategy.RecordInfo childRecordInfo = kv.Value[i];
						object dataItem;
						if ( childrenDataItemMapping.TryGetValue( childRecordInfo, out dataItem ) )
						{
							int index = childRecordInfo.DataItemIndex;
							if ( index >= 0 && index < list.Count
								&& ClipboardOperationInfo.IsSameDataItem( dataItem, list[index], comparer ) )
							{
								DataRecord newRecord = unsorted[index];
								oldDataItemToNewRecord[childRecordInfo.DataItem] = newRecord;
								childrenDataItemMapping.Remove( childRecordInfo );

								if ( null != childRecordInfo.Children )
									ProcessDescendants( _strategy, oldDataItemToNewRecord, newRecord, childRecordInfo.Children );
							}
						}
					}

					// If the records weren't in the exact same order that they were before, then map it based
					// on data item comparison.
					// 
					if ( childrenDataItemMapping.Count != 0 )
					{
						// Reverses the leftovers into a created-item-to-RecordInfo lookup,
						// dropping null items. This lets the list scan find each leftover in a
						// single pass.
						Dictionary<object, UndeleteRecordsStrategy.RecordInfo> dict = new Dictionary<object, UndeleteRecordsStrategy.RecordInfo>( );
						foreach ( KeyValuePair<UndeleteRecordsStrategy.RecordInfo, object> kv2 in childrenDataItemMapping )
						{
							if ( null != kv2.Value )
								dict[kv2.Value] = kv2.Key;
						}

						UndeleteRecordsStrategy.RecordInfo childRecordInfo;
						// The scan runs forward and does not remove matches, so a created item
						// that appears twice in the list is mapped each time, with the last one
						// winning.
						for ( int i = 0, count = list.Count; i < count; i++ )
						{
							object dataItem = list[i];
							if ( dict.TryGetValue( dataItem, out childRecordInfo ) )
							{
								DataRecord newRecord = unsorted[i];
								oldDataItemToNewRecord[childRecordInfo.DataItem] = newRecord;

								if ( null != childRecordInfo.Children )
									ProcessDescendants( _strategy, oldDataItemToNewRecord, newRecord, childRecordInfo.Children );
							}
						}
					}
				}
				// ------------------------------------------------------------------------------------
			}
		}

		#endregion // Private/Internal Methods
	}

	#endregion // UndeleteRecordsAction Class
}
