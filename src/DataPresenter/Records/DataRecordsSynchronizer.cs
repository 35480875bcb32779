/*
 * Keeps a record collection's DataRecords in step with its list of data items by giving the
 * ListSynchronizer base its record-specific callbacks. Records are created through
 * DataRecord.Create and announced with FireInitializeRecord when new. They are matched to data
 * items by their comparison objects, and a reused record is pointed at the incoming data item. A
 * clear of the source (a Reset that leaves it empty) is not applied at once while records exist:
 * it is deferred by one Send-priority dispatcher callback, and single-item adds that arrive
 * meanwhile are matched against the existing records where they stand. If those adds rebuild the
 * same list, the deferred reset is skipped; otherwise it runs as a full Synchronize.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Infragistics.Shared;
using static Infragistics.CoreUtilities;
using Infragistics.Windows.Licensing;
using Infragistics.Windows.Internal;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Editors;
using Infragistics.Windows.DataPresenter.Internal;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Editors.Events;
using System.Collections;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A class that handles synchronizing a <see cref="RecordCollectionBase"/> with its associated data items.
	/// </summary>
    internal class DataRecordsSynchronizer : ListSynchronizer<object, DataRecord>
    {
        #region Private Members

        /// <summary>
        /// The collection whose sparse array backs the destination list; it also supplies the
        /// presenter's equality comparer and the initial-load callback.
        /// </summary>
        internal readonly RecordCollectionBase _dataRecordsColl;

        /// <summary>
        /// Set only between a deferred clear and its dispatcher callback;
        /// Process_CollectionChangedWhenAsyncResetPending reads it without a null check, so it must
        /// be set whenever _asyncResetPending is true.
        /// </summary>
        private AsyncResetInfo _asyncResetInfo;

        #endregion //Private Members		
    
        #region Constructor

        /// <summary>
        /// The destination list is a TypedList built over the collection's sparse array, so the
        /// base reads and writes records through that storage.
        /// </summary>
        internal DataRecordsSynchronizer( RecordCollectionBase dataRecordsColl, IList<object> dataItems, Disposable disposable )
            : base( dataItems, new TypedList<DataRecord>( dataRecordsColl.SparseArray), disposable )
        {
            _dataRecordsColl = dataRecordsColl;

            // No dispose callback is passed, so the base never disposes records for this
            // synchronizer; unmatched records are only dropped from the list. Initialize also
            // subscribes to the source's change events, so it runs after _dataRecordsColl is
            // assigned.
            this.Initialize( this.CreateDataRecordCallback,
                             this.InitDataRecordCallback,
                             null,
                             (record) => this.GetDataObjectFromDataRecord(record),
                             (dataItem) => this.GetDataObjectFromSource(dataItem),
                             this.OnDataRecordRecycled,
                             dataRecordsColl.LoadFromSynchronizer );
        }


        #endregion //Constructor		
    
        #region ListSynchronizer<object,DataRecord> Abstracts Implementations

            #region Comparer

        /// <summary>
        /// Used by the base as the key comparer of the map that finds recyclable records, so a
        /// record is reused whenever the presenter's comparer calls the two items equal.
        /// </summary>
        internal override IEqualityComparer<object> Comparer
        {
            get { return _dataRecordsColl.DataPresenter.DataItemEqualityComparerResolved; }
        }

            #endregion //Comparer	
    
            #region RecordCollection

        internal override RecordCollectionBase RecordCollection
        {
            get { return _dataRecordsColl; }
        }

            #endregion //RecordCollection	
        
            #region CreateDataRecordCallback (method)

        /// <summary>
        /// Called by the base only when no existing record can be recycled for the item; the out
        /// flag from DataRecord.Create is not used.
        /// </summary>
        private DataRecord CreateDataRecordCallback(object dataItem)
        {
            bool ignored;
            return DataRecord.Create(_dataRecordsColl, dataItem, false, -1, out ignored);
        }

            #endregion //CreateDataRecordCallback (method)	

            #region GetDataObjectFromDataRecord (method)

        /// <summary>
        /// The base stores records under DataItemForComparison and looks source items up through
        /// GetObjectForRecordComparision, so both must produce objects that the comparer can match,
        /// or records are never recycled.
        /// </summary>
        private object GetDataObjectFromDataRecord(DataRecord dataRecord)
        {
            return dataRecord.DataItemForComparison;
        }

            #endregion //GetDataObjectFromDataRecord (method)	
    
            #region GetDataObjectFromSource (method)

        private object GetDataObjectFromSource(object dataItem)
        {
            return DataRecord.GetObjectForRecordComparision(dataItem);
        }

            #endregion //GetDataObjectFromSource (method)	

            #region OnDataRecordRecycled (method)

        /// <summary>
        /// Called after a record is matched by comparison object; the record may still hold a
        /// different but equal data item, so it is pointed at the incoming one. Reference
        /// inequality is tested, so an identical item is left untouched.
        /// </summary>
        private void OnDataRecordRecycled(DataRecord dataRecord, object dataItem)
        {
            if (dataItem != dataRecord.DataItem)
                dataRecord.SetDataItemHelper(dataItem);
        }

            #endregion //OnDataRecordRecycled (method)	
    
            #region InitDataRecordCallback (method)

        /// <summary>
        /// Runs only for newly created records; recycled records do not raise it again.
        /// </summary>
        private void InitDataRecordCallback(DataRecord dataRecord)
        {
            dataRecord.FireInitializeRecord();
        }

            #endregion //InitDataRecordCallback (method)	
    
            #region PreProcess_CollectionCleared

        /// <summary>
        /// Called by the base for a Reset from another sender when the source is already empty.
        /// Example: records [A', B'], the source is cleared, then A and B are added back at 0 and
        /// 1. Both adds keep the existing records and the flag stays set, and since the record
        /// count 2 equals the source count 2 the callback skips the reset. If only A had been added
        /// back, 2 != 1 and the reset runs.
        /// </summary>
        protected override bool PreProcess_CollectionCleared(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Delay the reset until after any add actions that follow it have been processed
            // so that existing records can be reused and the UI updates as quickly as possible.
            //
            if (_dataRecordsColl != null && _dataRecordsColl.Count > 0)
            {
                // The comparer and sparse array are captured before the pending flag is set,
                // because every event handled while pending reads them.
                _asyncResetInfo = new AsyncResetInfo(_dataRecordsColl);
                _asyncResetPending = true;

                // delay the reset by a dispatcher pass
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action<NotifyCollectionChangedEventArgs>((args) =>
                {
                    // The flag is cleared first because the call below re-enters
                    // OnSource_CollectionChanged with this as sender, which must skip both the
                    // pending path and the cleared pre-processing so that the Reset reaches
                    // Synchronize.
                    _asyncResetPending = false;

                    // if we ate pending add events then the reset will have already occurred...

                    bool eatPendingAsyncReset = _asyncResetInfo._eatPendingAsyncReset && _dataRecordsColl.Count == _source.Count;

                    // we don't need these anymore
                    _asyncResetInfo = null;

                    // When not skipped, the original Reset args are replayed through the normal
                    // handler, which turns them into a full Synchronize.
                    if ( !eatPendingAsyncReset )
                        this.OnSource_CollectionChanged(this, args);
                }), DispatcherPriority.Send, e);

                // Returning false tells the base to stop handling this Reset now.
                return false;
            }

            // With no records there is nothing to reuse, so the base handles the Reset
            // immediately.
            return true;
        }

        #endregion // PreProcess_CollectionCleared

        #region Process_CollectionChangedWhenAsyncResetPending

        /// <summary>
        /// Only single-item Add events are matched against existing records. Every other action,
        /// and an add whose item has no comparison object or finds no equal record, clears
        /// _eatPendingAsyncReset so that the deferred reset will run.
        /// </summary>
        protected override void Process_CollectionChangedWhenAsyncResetPending( object sender, NotifyCollectionChangedEventArgs e )
        {
            if ( e.Action == NotifyCollectionChangedAction.Add )
            {
                // Grows the sparse array so the new positions exist before a record is read or
                // stored there; e.g. adding one item at index 3 to a 2-slot array expands it to 4.
                if (_asyncResetInfo._sparseArray.Count < e.NewStartingIndex + e.NewItems.Count)
                    _asyncResetInfo._sparseArray.Expand(e.NewStartingIndex + e.NewItems.Count);

                if (e.NewItems.Count == 1)
                {
                    // An add at index 0 starts a rebuild from the front and is the only case that
                    // sets the flag; adds at later indexes keep whatever state earlier adds left.
                    if (e.NewStartingIndex == 0)
                        _asyncResetInfo._eatPendingAsyncReset = true;

                    object dataItem = e.NewItems[0];
                    object dataObject = DataRecord.GetObjectForRecordComparision(dataItem);

                    if (dataObject != null)
                    {
                        DataRecord dataRecord = null;

                        // check for an existing at the specified index
                        if ( _dataRecordsColl.Count > e.NewStartingIndex)
                        {
                            dataRecord = _asyncResetInfo._sparseArray.GetItem(e.NewStartingIndex, false) as DataRecord;

                            // An empty slot returns here without changing the flag.
                            if (null == dataRecord)
                                return;

                            if (dataRecord.IsDataItemEqual(dataObject, _asyncResetInfo._comparer))
                            {
                                // The record may already wrap an equal but different data item so
                                // update the data item so we don't end up with data records
                                // wrapping stale data items.
                                // 
                                if (dataRecord.DataItem != dataItem)
                                    dataRecord.SetDataItemHelper(dataItem);

                                return;
                            }
                        }

                        // see if their is a record elsewhere in the collection that matches
                        if (_asyncResetInfo._oldDataRecordMap == null)
                        {
                            _asyncResetInfo._eatPendingAsyncReset = false;
                            _asyncResetInfo._oldDataRecordMap = new Dictionary<object,DataRecord>(_asyncResetInfo._comparer);

                            for (int i = _asyncResetInfo._sparseArray.Count, j = e.NewStartingIndex; j < i; j++)
                            {
                                DataRecord overrideRecord = _asyncResetInfo._sparseArray.GetItem(j, false) as DataRecord;

                                if (null != overrideRecord)
                                {
                                    object comparableObject = overrideRecord.DataItemForComparison;
                                    if (null != comparableObject)
                                        _asyncResetInfo._oldDataRecordMap[comparableObject] = overrideRecord;
                                }
                            }
                        }

                        // if we found a replacement for this data record that still exists in the data items
                        // collection then use it. this helps prevent excessive record regeneration and helps
                        // preserve things like size since the data had not actually changed.
                        //
                        if ( _asyncResetInfo._oldDataRecordMap.TryGetValue(dataObject, out dataRecord))
                        {
                            // The entry is removed so one record cannot be placed at two indexes;
                            // the record is then stored at the new index and pointed at the new
                            // item.
                            _asyncResetInfo._oldDataRecordMap.Remove(dataObject);
                            _asyncResetInfo._sparseArray[e.NewStartingIndex] = dataRecord;
                            this.OnDataRecordRecycled(dataRecord, dataItem);
                            return;
                        }
                    }
                }
            }

            // bail out on our optimized add + reset handling so the pending reset will be processed.
            //
            _asyncResetInfo._eatPendingAsyncReset = false;
        }

        #endregion // Process_CollectionChangedWhenAsyncResetPending

        #region RaiseDestCollectionEvent
 
        /// <summary>
        /// Ignores the args, including the Reset the base passes, and lets the record collection
        /// raise its own change events.
        /// </summary>
        protected override void RaiseDestCollectionEvent(NotifyCollectionChangedEventArgs args)
        {
            _dataRecordsColl.RaiseChangeEvents( true );
        }

        #endregion //RaiseDestCollectionEvent	
    
        #endregion //ListSynchronizer<object,DataRecord> Abstracts Implementations	

        #region AsyncResetInfo

        /// <summary>
        /// Per-reset state: the comparer and sparse array captured when the clear was deferred, a
        /// map of reusable records built on first need, and whether the pending reset may be
        /// skipped.
        /// </summary>
        private class AsyncResetInfo
        {
            internal Dictionary<object, DataRecord> _oldDataRecordMap;
            internal readonly IEqualityComparer<object> _comparer;
            internal readonly RecordSparseArrayBase _sparseArray;
            internal bool _eatPendingAsyncReset;

            internal AsyncResetInfo( RecordCollectionBase dataRecordsColl )
            {
                _comparer = dataRecordsColl.DataPresenter.DataItemEqualityComparerResolved;
                _sparseArray = dataRecordsColl.SparseArray;
            }
        }

        #endregion //AsyncResetInfo
    }
}
