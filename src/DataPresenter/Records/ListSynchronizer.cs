/*
 * Mirrors a source list into a destination list of wrapper items, building one destination per
 * source item and reusing existing destinations whose source key is still present. Callers
 * construct it with both lists and a shared Disposable. They then call Initialize, which installs
 * the create, initialize, dispose, key and recycle callbacks and subscribes to the source's
 * CollectionChanged, and Synchronize then performs a full rebuild. After that,
 * OnSource_CollectionChanged applies Add, Move, Remove and Replace one change at a time and falls
 * back to Synchronize for Reset or a Replace without an index. Subclasses can intercept events
 * through the PreProcess hooks and a deferred-reset path guarded by _asyncResetPending.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Infragistics.Shared;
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
	/// Base class for handling item synchronization between a source collection and a destination collection.
	/// </summary>
    /// <typeparam name="TSource">The type of the source items.</typeparam>
    /// <typeparam name="TDest">The type of the destination items.</typeparam>
    internal abstract class ListSynchronizer<TSource, TDest>
    {
		#region Member Variables

        /// <summary>
        /// Replaced through ReinitializeSource so that the change subscription follows the new
        /// list.
        /// </summary>
        internal IList<TSource> _source;
            private Func<TSource, TDest> _createItem;
            /// <summary>
            /// Copy of the destinations taken when the source was emptied. It is kept until either
            /// a Synchronize with a non-empty source uses it for recycling or a Send-priority
            /// callback disposes it.
            /// </summary>
            private TDest[] _oldDest;
            private Action<TDest> _initializeItem;
            private Action<TDest> _disposeItem;
            private Func<TDest, TSource> _getSourceFromDest;
            private Func<TSource, TSource> _getSourceFromSource;
            /// <summary>
            /// Optional shortcut: when it returns true while there is no destination to recycle,
            /// Synchronize skips the rebuild.
            /// </summary>
            private Func<IList<TSource>, bool> _initialLoad;
            private Action<TDest,TSource> _onDestRecycled;
        internal readonly IList<TDest> _dest;

        /// <summary>
        /// Shared flag checked on every source event; once it is set, the next event disposes this
        /// synchronizer and its destinations.
        /// </summary>
        internal readonly Disposable _disposable;

        /// <summary>
        /// When set, Remove events are handled as a full reset until a posted dispatcher callback
        /// clears it.
        /// </summary>
        protected bool _treatNextRemoveAsReset;
        /// <summary>
        /// While true, events are routed to Process_CollectionChangedWhenAsyncResetPending and
        /// further Resets are ignored.
        /// </summary>
        protected bool _asyncResetPending;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// No callbacks are set here, so Initialize must run before Synchronize.
		/// </summary>
		public ListSynchronizer( IList<TSource> source, IList<TDest> dest, Disposable disposable)
		{
			_source = source;
			_dest = dest;
            _disposable = disposable;
        }

		#endregion //Constructor

        #region Abstracts

        #region RecordCollection

        internal abstract RecordCollectionBase RecordCollection { get; }

        #endregion //RecordCollection	

        #region Process_CollectionChangedWhenAsyncResetPending

        protected abstract void Process_CollectionChangedWhenAsyncResetPending(object sender, NotifyCollectionChangedEventArgs e);

        #endregion // Process_CollectionChangedWhenAsyncResetPending

        #endregion //Abstracts	
    
        #region Methods

        #region Initialize

        /// <summary>
        /// Key comparer for the recycle map in Synchronize; null makes the dictionary use the
        /// default equality comparer of TSource.
        /// </summary>
        internal virtual IEqualityComparer<TSource> Comparer
        {
            get { return null; }
        }

        /// <summary>
        /// The dispose, key-normalising, recycle and initial-load callbacks may be null, but create
        /// and initialize are invoked without null checks. The source subscription is made last,
        /// after all callbacks are in place.
        /// </summary>
        internal void Initialize(
            Func<TSource, TDest> createItemDelegate,
            Action<TDest> initializeItemDelegate,
            Action<TDest> disposeItemDelegate,
            Func<TDest, TSource> getSourceFromDest,
            Func<TSource, TSource> getSourceFromSource,
            Action<TDest, TSource> onDestRecycled,
            Func<IList<TSource>, bool> initialLoad = null
        )
        {
            // establish delegates
            _createItem = createItemDelegate;
            _initializeItem = initializeItemDelegate;
            _disposeItem = disposeItemDelegate;
            _getSourceFromDest = getSourceFromDest;
            _getSourceFromSource = getSourceFromSource;
            _initialLoad = initialLoad;
            _onDestRecycled = onDestRecycled;

            this.HookUnhookSource(true);
        }
        #endregion //Initialize	
    
        #region ReinitializeSource

        /// <summary>
        /// Compares by reference, so passing the same list does nothing; a different list moves the
        /// subscription but does not rebuild the destinations.
        /// </summary>
        internal void ReinitializeSource(IList<TSource> source)
        {
            if (source != _source)
            {
                this.HookUnhookSource(false);

                _source = source;

                this.HookUnhookSource(true);
            }
        }

        #endregion //ReinitializeSource	
    
        #region HookUnhookSource

        /// <summary>
        /// Only sources that implement INotifyCollectionChanged are observed; others change the
        /// destinations only when Synchronize is called.
        /// </summary>
        private void HookUnhookSource(bool hook)
        {
            INotifyCollectionChanged collectionChanged = _source as INotifyCollectionChanged;
            if (null != collectionChanged)
            {
                NotifyCollectionChangedEventHandler handler = this.OnSource_CollectionChanged;
                if (hook)
                    collectionChanged.CollectionChanged += handler;
                else
                    collectionChanged.CollectionChanged -= handler;
            }
        }

        #endregion //HookUnhookSource	

        #region Dispose

        /// <summary>
        /// Always unsubscribes. Destinations are disposed only when asked and when a dispose
        /// callback exists, and the list is copied and cleared before any callback runs.
        /// </summary>
        internal virtual void Dispose(bool disposeDestItems)
        {
            this.HookUnhookSource(false);

            if (disposeDestItems &&
                null != _disposeItem && 
                null != _dest && 
                _dest.Count > 0)
            {
                List<TDest> deadDests = new List<TDest>(_dest);
                _dest.Clear();

                foreach (TDest dest in deadDests)
                    _disposeItem(dest);
            }
        }

        #endregion //Dispose


        #region Synchronize

        /// <summary>
        /// Full rebuild: maps each existing destination's source key to it, clears the destination
        /// list, walks the source creating or recycling one destination per item, and then disposes
        /// the destinations that no item reclaimed.
        /// </summary>
        internal void Synchronize()
        {
            // The initial-load shortcut applies only when there is nothing to recycle, neither
            // live destinations nor a retained copy.
            if (null != _initialLoad && _dest.Count == 0 && (_oldDest == null || _oldDest.Length == 0) && _initialLoad(_source))
            {
                this.RaiseDestCollectionEvent(GridUtilities.NotifyCollectionChangedEventArgs_Reset);
                return;
            }

            Dictionary<TSource, TDest> mapSourceToDest = null;

            #region Make list of destinations whose sources still exist

            // With an empty source no map is built, so nothing is recycled or disposed below; the
            // old destinations are retained instead.
            if (_source.Count > 0)
            {
                // Remove extra destinations.  Remember destinations whose sources
                // still exist.
                try
                {
                    // Keys come from _getSourceFromDest while lookups use _getSourceFromSource, so
                    // both must yield objects that Comparer can match. Null keys are skipped, a
                    // later destination with an equal key replaces an earlier one, and any
                    // exception is swallowed, leaving a partial map.
                    mapSourceToDest = new Dictionary<TSource, TDest>( this.Comparer );
                    
                    if (_dest.Count > 0)
                    {
                        foreach (TDest dest in _dest)
                        {
                            if (null == dest)
                                continue;

                            TSource source = _getSourceFromDest(dest);

                            if (null != source)
                                mapSourceToDest[source] = dest;
                        }
                    }
                    else
                    {
                        // if we're in the process of an asynchronous reset, use the 
                        // previous contents of the sparse array as the source for
                        // the resetting process
                        if (null != _oldDest)
                        {
                            foreach (TDest dest in _oldDest)
                            {
                                if (null == dest)
                                    continue;

                                TSource source = _getSourceFromDest(dest);

                                if (null != source)
                                    mapSourceToDest[source] = dest;
                            }

                            // Cleared so that the cleanup posted when the source emptied finds
                            // nothing and does not dispose destinations that are now reused.
                            _oldDest = null;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            #endregion Make list of destinations whose sources still exist

            // The rebuild runs between BeginUpdate and EndUpdate; EndUpdate gets false while the
            // parent record manager reports that collection-view syncing is in progress.
            this.RecordCollection.BeginUpdate();

            // Example: three destinations and a source just cleared. All three are copied to
            // _oldDest; if a Synchronize with a non-empty source runs before the Send-priority
            // callback, it recycles them, and otherwise the callback disposes them.
            if (_source.Count == 0 && _dest.Count > 0)
            {
                // keep a copy of the dest items so that they can be reused
                // if the source is repopulated shortly after being cleared
                _oldDest = new TDest[_dest.Count];
                _dest.CopyTo(_oldDest, 0);

                // and we need to schedule a dispatcher callback so we can cleanup the
                // dest records (since they should not live longer than is necessary)
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                {
                    if (null != _oldDest)
                    {
                        if (null != _disposeItem)
                            foreach (TDest dest in _oldDest)
                            {
                                if (null == dest)
                                    continue;

                                _disposeItem(dest);
                            }

                        _oldDest = null;
                    }

                }), DispatcherPriority.Send);
            }
            
            // Existing destinations are already held in the map or in _oldDest, so clearing loses
            // nothing that could be recycled.
            _dest.Clear(); // clear our leftover destinations, if any

            // create a dest records for each data item. check the mapping
            // if we find one to recycle.
            this.AddHelper(0, _source, mapSourceToDest, true);

            // Entries still in the map had no matching source item; they are disposed here only
            // while no retained copy is waiting in _oldDest.
            if (null != _disposeItem && null != mapSourceToDest && null == _oldDest)
                foreach (TDest dest in mapSourceToDest.Values)
                    _disposeItem(dest);

            this.RecordCollection.EndUpdate(!this.RecordCollection.ParentRecordManager.IsCollectionViewSynchingInProgress);

            // A Reset is raised after every rebuild, whether or not anything changed.
            this.RaiseDestCollectionEvent(GridUtilities.NotifyCollectionChangedEventArgs_Reset);
        }

        #endregion //Synchronize

        #region CreateAndInitialize

        /// <summary>
        /// Used only when no recyclable destination matches; the initialize callback runs before
        /// the item is placed in the list.
        /// </summary>
        private TDest CreateAndInitialize(TSource sourceItem)
        {
            TDest dest = _createItem(sourceItem);

            _initializeItem(dest);

            return dest;
        }

        #endregion //CreateAndInitialize	

        #region RemoveRange

        /// <summary>
        /// Removing at the same index each time works because later items shift down; e.g. index 1
        /// and count 2 on [a,b,c,d] leave [a,d].
        /// </summary>
        private static void RemoveRange<T>(IList<T> list, int index, int count)
        {
            for (int i = 0; i < count; i++)
            {
                list.RemoveAt(index);
            }
        }

        #endregion //RemoveRange	

        #region InsertRange

        /// <summary>
        /// Incrementing the index keeps the inserted items in their original order.
        /// </summary>
        private static void InsertRange<T>(IList<T> list, int index, IEnumerable<T> itemsToAdd)
        {
            foreach (T item in itemsToAdd)
            {
                list.Insert(index++, item);
            }
        }

        #endregion //InsertRange	

        #region AddHelper

        /// <summary>
        /// Adds destination items for the specified source items starting at the specified index.
        /// </summary>
        /// <param name="index">The index at which the items are added.</param>
        /// <param name="addedSourceItems">The source items being added.</param>
        /// <param name="itemsToRecycle">Existing destination items, keyed by their source, that may be reused.</param>
        /// <param name="calledFromSynchronize">Indicates if the call is made while synchronizing the whole collection.</param>
        private void AddHelper(int index, IEnumerable addedSourceItems, Dictionary<TSource, TDest> itemsToRecycle, bool calledFromSynchronize = false )
        {
            // A sparse array is used only for a full rebuild from the whole source list. It is
            // pre-sized to the source count and items are then assigned by index, whereas
            // incremental adds insert items and shift later ones.
            RecordSparseArrayBase sparseArray  = null;
            
            if ( calledFromSynchronize && _source == addedSourceItems )
            {
                sparseArray = this.RecordCollection.SparseArray;
                if ( sparseArray.Count < _source.Count )
                    sparseArray.Expand( _source.Count );
            }


            // An IList is indexed directly, while other sequences advance the index through
            // AddSourceItem's return value. Items are cast to TSource, so an item of another type
            // throws.
            IList addedSourceList;
            if ((addedSourceList = addedSourceItems as IList) != null)
            {
                int count = addedSourceList.Count;
                for (int i = 0; i < count; i++)
                {
                    this.AddSourceItem(index + i, itemsToRecycle, sparseArray, (TSource)addedSourceList[i]);    
                }
            }
            else
            {
                foreach (TSource ii in addedSourceItems)
                {
                    index = this.AddSourceItem(index, itemsToRecycle, sparseArray, ii);
                }
            }
        }

        /// <summary>
        /// Returns the index after the placed item. A recycled destination skips creation and
        /// initialization; it only gets the recycle callback with the new source item.
        /// </summary>
        private int AddSourceItem(int index, Dictionary<TSource, TDest> itemsToRecycle, RecordSparseArrayBase sparseArray, TSource ii)
        {
            TDest dest;
            TSource itemKey = _getSourceFromSource != null ? _getSourceFromSource(ii) : ii;

            if (null != itemsToRecycle &&
                 itemsToRecycle.TryGetValue(itemKey, out dest))
            {
                // remove this dest from this list of item that should not be discarded
                itemsToRecycle.Remove(itemKey);

                // Call this to update the source item if changed.
                //
                if (null != _onDestRecycled)
                    _onDestRecycled(dest, ii);
            }
            else
            {
                dest = this.CreateAndInitialize(ii);
            }

            if (null != sparseArray)
                _dest[index++] = dest;
            else
                _dest.Insert(index++, dest);

            return index;
        }

        #endregion //AddHelper	

        #region PreProcess_CollectionChanged

        /// <summary>
        /// Returning false drops the event before any other handling, including the disposed check.
        /// </summary>
        protected virtual bool PreProcess_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            return true;
        }

        #endregion PreProcess_CollectionChanged

        #region PreProcess_CollectionCleared

        /// <summary>
        /// Called for a Reset from another sender when the source is already empty; returning false
        /// stops the base from handling that Reset.
        /// </summary>
        protected virtual bool PreProcess_CollectionCleared(object sender, NotifyCollectionChangedEventArgs e)
        {
            return true;
        }

        #endregion PreProcess_CollectionCleared

        #region OnSource_CollectionChanged

        /// <summary>
        /// Handles every source change event; it is also called directly with this as sender to
        /// replay a deferred reset.
        /// </summary>
        internal void OnSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if ( this.PreProcess_CollectionChanged(sender, e) == false )
                return;

            // A disposed shared Disposable tears this synchronizer down on its next event instead
            // of applying the change.
            if (null != _disposable && _disposable.IsDisposed)
            {
                this.Dispose(true);
                return;
            }

            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // Only one deferred reset is tracked, so a second Reset while one is pending is
                // ignored.
                if (_asyncResetPending)
                    return;

                // Special-case a reset fired by this source, and allow possibility of preserving dest items via sync
                if (sender != this && _source != null && _source.Count == 0)
                {
                    if (this.PreProcess_CollectionCleared(sender, e) == false)
                        return;
                }
            }

            // While a deferred reset is pending, every event goes to the subclass instead of
            // updating the destination list here.
            if (_asyncResetPending)
            {
                this.Process_CollectionChangedWhenAsyncResetPending(sender, e);
            }
            else
            {
                // when requested, handle the next remove as a single reset instead
                //
                if (_treatNextRemoveAsReset && e.Action == NotifyCollectionChangedAction.Remove)
                {
                    // The flag is cleared by a Send-priority callback, so every Remove that
                    // arrives before that callback runs also becomes a full Synchronize.
                    e = GridUtilities.NotifyCollectionChangedEventArgs_Reset;
                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => { _treatNextRemoveAsReset = false; }), DispatcherPriority.Send);
                }

                bool needSync = false;

                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        // Incremental adds never recycle: new destinations are created and
                        // inserted at the event's index.
                        this.AddHelper(e.NewStartingIndex, e.NewItems, null);
                        break;

                    case NotifyCollectionChangedAction.Move:
                        #region Move

                        // The new index refers to the list after removal. Example: [a,b,c,d] with
                        // one item moved from 0 to 2 captures [a], removes it to get [b,c,d], then
                        // inserts it to give [b,c,a,d].
                        List<TDest> movedItems = new List<TDest>();

                        int count = e.NewItems.Count;
                        for (int i = 0; i < count; ++i)
                        {
                            movedItems.Add(_dest[e.OldStartingIndex + i]);
                        }

                        RemoveRange(_dest, e.OldStartingIndex, count);
                        InsertRange(_dest, e.NewStartingIndex, movedItems);

                        #endregion // Move
                        break;

                    case NotifyCollectionChangedAction.Remove:
                        #region Remove

                        // Removed destinations leave the list without the dispose callback being
                        // called.
                        RemoveRange(_dest, e.OldStartingIndex, e.OldItems.Count);

                        #endregion // Remove
                        break;

                    case NotifyCollectionChangedAction.Replace:
                        #region Replace

                        // The count removed is taken from NewItems and the replacement
                        // destinations are newly created; a Replace without a starting index
                        // forces a full Synchronize.
                        int newStartingIndex = e.NewStartingIndex;
                        if (newStartingIndex >= 0)
                        {
                            int newLength1 = e.NewItems.Count;
                            RemoveRange(_dest, newStartingIndex, newLength1);
                            AddHelper(newStartingIndex, e.NewItems, null);
                        }
                        else
                        {
                            needSync = true;
                        }
                        #endregion // Replace
                        break;

                    case NotifyCollectionChangedAction.Reset:
                        needSync = true;
                        break;
                }

                if (needSync)
                    this.Synchronize();

            }
        }

        #endregion // OnSource_CollectionChanged

        #region RaiseDestCollectionEvent
 
        /// <summary>
        /// The default does nothing; Synchronize calls it with a Reset after each rebuild and after
        /// the initial-load shortcut.
        /// </summary>
        protected virtual void RaiseDestCollectionEvent(NotifyCollectionChangedEventArgs args)
        {
        }

        #endregion //RaiseDestCollectionEvent	
    
        #endregion // Methods
    }
}
