using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// Tracks which of a given set of data items have been matched to a DataRecord, comparing them
    /// with the presenter's resolved equality comparer.
    /// </summary>
    internal class DataItemRecordMap
    {
        internal int _itemsRemainingToBeMapped;
        internal Dictionary<object, DataRecord> _map;
        internal IEqualityComparer<object> _comparer;
        internal object[] _dataItemsForComparison;

        internal DataItemRecordMap(DataPresenterBase dp, object[] dataItems)
        {
            _comparer = dp.DataItemEqualityComparerResolved;
            // A null array counts as zero items, which leaves the map empty and
            // _dataItemsForComparison null.
            _itemsRemainingToBeMapped = dataItems != null ? dataItems.Length : 0;

            // Since the data item is not guaranteed to be there, we should use the 
            // DataItemEqualityComparerResolved not Comparer.Default.
            //
            _map = new Dictionary<object, DataRecord>(_comparer);

            if (_itemsRemainingToBeMapped > 0)
            {
                // Since we also need to get the value to associate with the 
                // DataRecord.DataItem property, we need to break out the 
                // comparator from the property itself.
                //
                _dataItemsForComparison = new object[_itemsRemainingToBeMapped];

                // initialize the dictionary with the items we need mapped
                for (int i = 0; i < _itemsRemainingToBeMapped; i++)
                {
                    // Keys are the comparison form of each item, not the item itself. CheckMap
                    // callers must pass a value equal to that form.
                    _dataItemsForComparison[i] = DataRecord.GetObjectForRecordComparision(dataItems[i]);
                    // The indexer is used rather than Add so that equal items collapse into one
                    // key instead of throwing. Three items with two equal leave two keys, so the
                    // count becomes 2.
                    _map[_dataItemsForComparison[i]] = null;
                }

                // the list might have had a duplicate.
                _itemsRemainingToBeMapped = _map.Count;
            }
        }

        internal void CheckMap(object item, Func<DataRecord> getRecord)
        {
            DataRecord record;

            // Fills only keys still holding null. For unknown items or already mapped keys,
            // getRecord is never called.
            if (_map.TryGetValue(item, out record) && record == null)
            {
                record = getRecord();
                _map[item] = record;
                // If getRecord returns null, the entry stays null, so a later call for the same
                // item runs getRecord again and decrements the count again.
                _itemsRemainingToBeMapped--;
            }
        }
    }
}
