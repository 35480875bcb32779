using System.Collections.Generic;
using System.Windows;
using System.Collections.ObjectModel;
using Infragistics.Windows.Helpers;
using System.Collections.Specialized;
using Infragistics.Windows.DataPresenter.Events;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// Represents the wrapper object around a particular event. This object is also used to add events to the 
    /// suppressed event collection on the data presenter.
    /// </summary>
	/// <remarks>
	/// <para class="body">
	/// Event classes in the AG API supplied by Infragistics, are little different from normal events. The user must specify 
	/// the corresponding RoutedEvent identifier that matches the event they wish to suppress. For example to suppress the 
	/// XamDataGrid's InitializeRecord event, set the corresponding RoutedEvent instance referenced by the InitializeRecordEvent field 
	/// on the XamDataGrid.
	/// </para>
	/// </remarks>
	/// <example>
	/// <para class="body">
	/// The snippet below in set in the code-behind will suppress the InitializeRecord event:
	/// </para>
	/// <code lang="c#">
	/// void TestSuppressedEvent()
	/// {
	/// 	//suppress the Loaded event so that the XamDataGrid does not raise it.
	/// 	RoutedEventWrapper wrapper = new RoutedEventWrapper();
	/// 	wrapper.RoutedEvent = XamDataPresenter.InitializeRecordEvent;
	/// 
	/// 	//to suppress an event pass it to the collection.
	/// 	this.SuppressedEvents.Add(wrapper);
	/// }
	/// </code>
	/// <para class="body">
	/// The snippet below does the same as the above, but uses XAML:
	/// </para>
	/// <code lang="xaml">
	/// &lt;igDP:XamDataGrid x:Name="_grid" &gt;
	/// 	&lt;igDP:XamDataGrid.SuppressedEvents&gt;
	/// 		&lt;igDP:RoutedEventWrapper RoutedEvent="{x:Static igDP:DataPresenterBase.InitializeRecordEvent}" /&gt;
	/// 	&lt;/igDP:XamDataGrid.SuppressedEvents&gt;
	/// &lt;/igDP:XamDataGrid &gt;
	/// </code>
	/// </example>
	/// <seealso cref="DataPresenterBase.SuppressedEventsProperty"/>
    public class RoutedEventWrapper
    {
        #region RoutedEvent
        /// <summary>
        /// The routed event instance that corresponds to the property of the same name on a DataPresenterBase object that represents this 
        /// events behavior.
        /// </summary>
        public RoutedEvent RoutedEvent { get; set; } 
        #endregion
    }

    /// <summary>
    /// Holds the wrappers for suppressed events and answers IsEventSuppressed from a set of events
    /// that is rebuilt lazily after any change.
    /// </summary>
    internal class SuppressedEventsCollection
    {
        #region Constructor

        //Constructor
        public SuppressedEventsCollection(DataPresenterBase dp)
        {
            this._dp = dp;
            this._collection = new ObservableCollection<RoutedEventWrapper>();
            this._collection.CollectionChanged += new NotifyCollectionChangedEventHandler(OnCollectionCollectionChanged);

            _hashSet = new HashSet();
        }

        #endregion //Constructor	
    
        #region Private Members

        //The actual collection that will hold the instances
        ObservableCollection<RoutedEventWrapper> _collection;
        /// <summary>
        /// Starts false because both the collection and the set start empty and so already agree.
        /// </summary>
        private bool _isCollectionDirty = false;
        private HashSet _hashSet;
        private DataPresenterBase _dp; 
        #endregion //Private Members
    
        #region Public Members

        //Property for the collection
        public ObservableCollection<RoutedEventWrapper> Collection
        {
            get { return this._collection; }
        } 
        #endregion //Public Members

        #region Event Handlers

        //Marks the cached set of suppressed events as out of date
        private void OnCollectionCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only adds, removes, replaces, moves and resets reach here. Setting RoutedEvent on a
            // wrapper already in the collection raises nothing, so the set keeps the old event
            // until the next collection change.
            _isCollectionDirty = true;
            // Also clears the presenter's cached answer for the InitializeRecord event, so that
            // answer is recomputed after the change.
            _dp._cachedInitializeRecordEventSuppressed = null;
        }

        #endregion //Event Handlers

        #region Public Methods

        public bool IsEventSuppressed(RoutedEvent routedEvent)
        {
            // The rebuild happens on the first query after a change rather than on each change, so
            // a run of edits costs one rebuild.
            if (_isCollectionDirty)
            {
                _isCollectionDirty = false;
                _hashSet.Clear();
                foreach (RoutedEventWrapper item in this._collection)
                {
                    // Wrappers without a RoutedEvent are skipped. Repeated events are stored once.
                    if (item.RoutedEvent != null)
                        _hashSet.Add(item.RoutedEvent);
                }
            }

            return _hashSet.Exists(routedEvent);
        }

        #endregion //Public Methods
    }
}
