using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Threading;

using Infragistics.Windows;
using Infragistics.Windows.Automation.Peers.DataPresenter;

using Infragistics.Windows.Commands;
using Infragistics.Windows.Controls;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.DataPresenter.Internal;
using Infragistics.Windows.DataSources;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Editors.Events;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Internal;
using Infragistics.Windows.Reporting;
using Infragistics.Windows.Resizing;
using Infragistics.Windows.Scrolling;
using Infragistics.Windows.Selection;
using Infragistics.Windows.Themes;
using Infragistics.Controls;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// An abstract base class for the family of DataPresenter controls.
    /// </summary>
    public abstract partial class DataPresenterBase :
        Infragistics.Windows.Controls.IGControlBase,
        Infragistics.Windows.Resizing.IResizeHost,
        Infragistics.Windows.Selection.ISelectionHost,
        Infragistics.Windows.Commands.ICommandHost,
        Infragistics.Windows.Scrolling.IDeferredScrollHost,
        IViewPanelInfo,
        Infragistics.Windows.Resizing.IAutoResizeHost, 
        System.Windows.IWeakEventListener,
        Infragistics.Controls.ISupportScrollHelper,
        Infragistics.Windows.Reporting.IEmbeddedVisualPaginatorFactory,
        Infragistics.Windows.DataSources.IAsyncPagingDataSourceConsumer,
        Infragistics.IComplexFocusableControl
    {

        #region RecordCollapsed

        /// <summary>
        /// Event that is raised when an expanded data record has been collapsed.
        /// </summary>
        /// <seealso cref="RecordCollapsed"/>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.RecordCollapsedEventArgs> RecordCollapsed
        {
            add
            {
                // Handlers are stored through the element's routed event system, as for every
                // routed event below. RecordDeactivatingDirect and RecordsInViewChangedDirect are
                // plain delegate events instead.
                this.AddHandler(RecordCollapsedEvent, value);
            }
            remove
            {
                this.RemoveHandler(RecordCollapsedEvent, value);
            }
        }

        #endregion // RecordCollapsed

        #region RecordCollapsing

        /// <summary>
        /// Event that is raised when an expanded record is about to be collapsed.
        /// </summary>
        /// <seealso cref="RecordCollapsing"/>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.RecordCollapsingEventArgs> RecordCollapsing
        {
            add
            {
                this.AddHandler(RecordCollapsingEvent, value);
            }
            remove
            {
                this.RemoveHandler(RecordCollapsingEvent, value);
            }
        }


        /// <summary>
        /// Called before the <see cref="RecordCollapsing"/> event is raised.
        /// </summary>
        /// <param name="args"></param>
        protected virtual void OnRecordCollapsing(Infragistics.Windows.DataPresenter.Events.RecordCollapsingEventArgs args)
        {
            // RaiseEventHelper is called only from here. An override that skips the base call
            // therefore stops the event from reaching handlers, and the same holds for every On
            // method in this file.
            this.RaiseEventHelper( args );
        }

        /// <summary>
        /// Raises the <see cref="RecordCollapsing"/> event.
        /// </summary>
        internal void RaiseRecordCollapsing( Infragistics.Windows.DataPresenter.Events.RecordCollapsingEventArgs args )
        {
            // RoutedEvent and Source are set before the On method runs, so overrides and
            // RaiseEventHelper receive fully initialized args. Every Raise method in this file
            // keeps this order.
            args.RoutedEvent = DataPresenterBase.RecordCollapsingEvent;
            args.Source = this;

            this.OnRecordCollapsing( args );
        }

        #endregion // RecordCollapsing

        #region RecordDeactivating

        /// <summary>
        /// Event that is raised before a record will be deactivated.  Cancelling this event will keep the associated record active.
        /// </summary>
        /// <seealso cref="RecordDeactivatingDirect"/>
        /// <seealso cref="OnRecordDeactivating"/>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.RecordDeactivatingEventArgs> RecordDeactivating
        {
            add
            {
                this.AddHandler(RecordDeactivatingEvent, value);
            }
            remove
            {
                this.RemoveHandler(RecordDeactivatingEvent, value);
            }
        }

        /// <summary>
        /// Called before the <see cref="RecordDeactivating"/> event is raised.
        /// </summary>
        /// <param name="args"></param>
        protected virtual void OnRecordDeactivating(Infragistics.Windows.DataPresenter.Events.RecordDeactivatingEventArgs args)
        {
            // The same args instance goes to the direct handlers, so a cancellation made by a
            // routed handler is already visible to RecordDeactivatingDirect handlers.
            this.RaiseEventHelper( args );

            // raise the direct event if hooked, passing the same instance
            // of the args since we can guarantee that the direct handler
            // will be executed after the rest of the class handlers.
            //
            if (this.RecordDeactivatingDirect != null)
                this.RecordDeactivatingDirect(this, args);
        }

        /// <summary>
        /// Raises the <see cref="RecordDeactivating"/> event.
        /// </summary>
        internal void RaiseRecordDeactivating( Infragistics.Windows.DataPresenter.Events.RecordDeactivatingEventArgs args )
        {
            args.RoutedEvent = DataPresenterBase.RecordDeactivatingEvent;
            args.Source = this;

            this.OnRecordDeactivating( args );
        }

        /// <summary>
        /// Event that is raised before a record will be deactivated.  Cancelling this event will keep the associated record active.
        /// </summary>
        /// <remarks>
        /// <para class="body"><b>Important:</b> The 
        /// <see cref="Infragistics.Windows.DataPresenter.Events.RecordDeactivatingEventArgs"/>
        /// instance passed to this event is the same instance that was passed to the 
        /// <see cref="RecordDeactivating"/> event before this event fires.</para>
        /// </remarks>
        /// <seealso cref="RecordDeactivating"/>
        /// <seealso cref="OnRecordDeactivating"/>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.RecordDeactivatingEventArgs> RecordDeactivatingDirect;

        #endregion // RecordDeactivating

        #region RecordFilterChanged

        /// <summary>
        /// Event that is raised after a <see cref="Infragistics.Windows.DataPresenter.RecordFilter"/> has changed the criteria used to filter the records in the <see cref="DataPresenterBase"/>.
        /// </summary>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.RecordFilterChangedEventArgs> RecordFilterChanged
        {
            add
            {
                this.AddHandler(RecordFilterChangedEvent, value);
            }
            remove
            {
                this.RemoveHandler(RecordFilterChangedEvent, value);
            }
        }

        /// <seealso cref="RecordFilterChanged"/>
        protected virtual void OnRecordFilterChanged( Infragistics.Windows.DataPresenter.Events.RecordFilterChangedEventArgs args )
        {
            this.RaiseEventHelper( args );
        }

        /// <summary>
        /// Raises the <see cref="RecordFilterChanged"/> event.
        /// </summary>
        internal void RaiseRecordFilterChanged( Infragistics.Windows.DataPresenter.Events.RecordFilterChangedEventArgs args )
        {
            args.RoutedEvent = DataPresenterBase.RecordFilterChangedEvent;
            args.Source = this;

            this.OnRecordFilterChanged( args );

            // On every filter change, the async paging follow-up runs after the event handlers,
            // whatever they did.
            this.ProcessRecordFilterChangeForAsyncPagingDataSource();
        }

        #endregion // RecordFilterChanged

        #region RecordFilterChanging

        /// <summary>
        /// Event that is raised before a <see cref="Infragistics.Windows.DataPresenter.RecordFilter"/> changes the criteria used to filter the records in the <see cref="DataPresenterBase"/>.
        /// </summary>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.RecordFilterChangingEventArgs> RecordFilterChanging
        {
            add
            {
                this.AddHandler(RecordFilterChangingEvent, value);
            }
            remove
            {
                this.RemoveHandler(RecordFilterChangingEvent, value);
            }
        }

        /// <seealso cref="RecordFilterChanging"/>
        protected virtual void OnRecordFilterChanging( Infragistics.Windows.DataPresenter.Events.RecordFilterChangingEventArgs args )
        {
            // Handlers run only when VerifyOperationIsAllowed returns true. Otherwise the event is
            // not raised at all. The other cancellable "ing" events below follow the same rule.
            if ( this.VerifyOperationIsAllowed( args ) )
                this.RaiseEventHelper( args );
        }

        /// <summary>
        /// Raises the <see cref="RecordFilterChanging"/> event.
        /// </summary>
        internal void RaiseRecordFilterChanging( Infragistics.Windows.DataPresenter.Events.RecordFilterChangingEventArgs args )
        {
            args.RoutedEvent = DataPresenterBase.RecordFilterChangingEvent;
            args.Source = this;

            this.OnRecordFilterChanging( args );
        }

        #endregion // RecordFilterChanging

        #region RecordFilterDropDownItemInitializing

        /// <summary>
        /// Event that is raised when a <see cref="RecordFilterDropDownItem"/> is initialized.
        /// </summary>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.RecordFilterDropDownItemInitializingEventArgs> RecordFilterDropDownItemInitializing
        {
            add
            {
                this.AddHandler(RecordFilterDropDownItemInitializingEvent, value);
            }
            remove
            {
                this.RemoveHandler(RecordFilterDropDownItemInitializingEvent, value);
            }
        }

        /// <seealso cref="RecordFilterDropDownItemInitializing"/>
        protected virtual void OnRecordFilterDropDownItemInitializing( Infragistics.Windows.DataPresenter.Events.RecordFilterDropDownItemInitializingEventArgs args )
        {
            this.RaiseEventHelper( args );
        }

        /// <summary>
        /// Raises the <see cref="RecordFilterDropDownItemInitializing"/> event.
        /// </summary>
        internal void RaiseRecordFilterDropDownItemInitializing( Infragistics.Windows.DataPresenter.Events.RecordFilterDropDownItemInitializingEventArgs args )
        {
            args.RoutedEvent = DataPresenterBase.RecordFilterDropDownItemInitializingEvent;
            args.Source = this;

            this.OnRecordFilterDropDownItemInitializing( args );
        }

        #endregion // RecordFilterDropDownItemInitializing

        #region RecordFilterDropDownOpening

        /// <summary>
        /// Event that is raised before the drop down portion of a record filter is displayed.
        /// </summary>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.RecordFilterDropDownOpeningEventArgs> RecordFilterDropDownOpening
        {
            add
            {
                this.AddHandler(RecordFilterDropDownOpeningEvent, value);
            }
            remove
            {
                this.RemoveHandler(RecordFilterDropDownOpeningEvent, value);
            }
        }

        /// <seealso cref="RecordFilterDropDownOpening"/>
        protected virtual void OnRecordFilterDropDownOpening( Infragistics.Windows.DataPresenter.Events.RecordFilterDropDownOpeningEventArgs args )
        {
            this.RaiseEventHelper( args );
        }

        /// <summary>
        /// Raises the <see cref="RecordFilterDropDownOpening"/> event.
        /// </summary>
        internal void RaiseRecordFilterDropDownOpening( Infragistics.Windows.DataPresenter.Events.RecordFilterDropDownOpeningEventArgs args )
        {
            args.RoutedEvent = DataPresenterBase.RecordFilterDropDownOpeningEvent;
            args.Source = this;

            this.OnRecordFilterDropDownOpening( args );
        }

        #endregion // RecordFilterDropDownOpening

        #region RecordFilterDropDownPopulating

        /// <summary>
        /// Event that is raised before the filter drop down items will be populated.
        /// </summary>
        /// <seealso cref="RecordFilterDropDownPopulated"/>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.RecordFilterDropDownPopulatingEventArgs> RecordFilterDropDownPopulating
        {
            add
            {
                this.AddHandler(RecordFilterDropDownPopulatingEvent, value);
            }
            remove
            {
                this.RemoveHandler(RecordFilterDropDownPopulatingEvent, value);
            }
        }

        /// <seealso cref="RecordFilterDropDownPopulating"/>
        protected virtual void OnRecordFilterDropDownPopulating( Infragistics.Windows.DataPresenter.Events.RecordFilterDropDownPopulatingEventArgs args )
        {
            this.RaiseEventHelper( args );
        }

        /// <summary>
        /// Raises the <see cref="RecordFilterDropDownPopulating"/> event.
        /// </summary>
        internal void RaiseRecordFilterDropDownPopulating( Infragistics.Windows.DataPresenter.Events.RecordFilterDropDownPopulatingEventArgs args )
        {
            args.RoutedEvent = DataPresenterBase.RecordFilterDropDownPopulatingEvent;
            args.Source = this;

            this.OnRecordFilterDropDownPopulating( args );
        }

        #endregion // RecordFilterDropDownPopulating

        #region RecordFilterDropDownPopulated

        /// <summary>
        /// Event that is raised after the filter drop down items have been populated.
        /// </summary>
        /// <seealso cref="RecordFilterDropDownPopulating"/>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.RecordFilterDropDownPopulatedEventArgs> RecordFilterDropDownPopulated
        {
            add
            {
                this.AddHandler(RecordFilterDropDownPopulatedEvent, value);
            }
            remove
            {
                this.RemoveHandler(RecordFilterDropDownPopulatedEvent, value);
            }
        }

        /// <seealso cref="RecordFilterDropDownPopulated"/>
        protected virtual void OnRecordFilterDropDownPopulated( Infragistics.Windows.DataPresenter.Events.RecordFilterDropDownPopulatedEventArgs args )
        {
            this.RaiseEventHelper( args );
        }

        /// <summary>
        /// Raises the <see cref="RecordFilterDropDownPopulated"/> event.
        /// </summary>
        internal void RaiseRecordFilterDropDownPopulated( Infragistics.Windows.DataPresenter.Events.RecordFilterDropDownPopulatedEventArgs args )
        {
            args.RoutedEvent = DataPresenterBase.RecordFilterDropDownPopulatedEvent;
            args.Source = this;

            this.OnRecordFilterDropDownPopulated( args );
        }

        #endregion // RecordFilterDropDownPopulated

        #region RecordsDeleted

        /// <summary>
        /// Event that is raised once records have been deleted.
        /// </summary>
        /// <seealso cref="RecordsDeleting"/>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.RecordsDeletedEventArgs> RecordsDeleted
        {
            add
            {
                this.AddHandler(RecordsDeletedEvent, value);
            }
            remove
            {
                this.RemoveHandler(RecordsDeletedEvent, value);
            }
        }

        /// <seealso cref="RecordsDeleted"/>
        protected virtual void OnRecordsDeleted(Infragistics.Windows.DataPresenter.Events.RecordsDeletedEventArgs args)
        {
            this.RaiseEventHelper( args );
        }

        /// <summary>
        /// Raises the <see cref="RecordsDeleted"/> event
        /// </summary>
        internal void RaiseRecordsDeleted(Infragistics.Windows.DataPresenter.Events.RecordsDeletedEventArgs args)
        {
            args.RoutedEvent = DataPresenterBase.RecordsDeletedEvent;
            args.Source = this;

            this.OnRecordsDeleted(args);
        }

        #endregion // RecordsDeleted

        #region RecordsDeleting

        /// <summary>
        /// Event that is raised before records are deleted.
        /// </summary>
        /// <seealso cref="RecordsDeleted"/>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.RecordsDeletingEventArgs> RecordsDeleting
        {
            add
            {
                this.AddHandler(RecordsDeletingEvent, value);
            }
            remove
            {
                this.RemoveHandler(RecordsDeletingEvent, value);
            }
        }

        /// <seealso cref="RecordsDeleting"/>
        protected virtual void OnRecordsDeleting(Infragistics.Windows.DataPresenter.Events.RecordsDeletingEventArgs args)
        {
            // Deleting handlers are skipped entirely when VerifyOperationIsAllowed returns false.
            if ( this.VerifyOperationIsAllowed( args ) )
                this.RaiseEventHelper( args );
        }

        /// <summary>
        /// Raises the <see cref="RecordsDeleting"/> event.
        /// </summary>
        internal void RaiseRecordsDeleting(Infragistics.Windows.DataPresenter.Events.RecordsDeletingEventArgs args)
        {
            args.RoutedEvent = DataPresenterBase.RecordsDeletingEvent;
            args.Source = this;

            this.OnRecordsDeleting(args);
        }

        #endregion // RecordsDeleting

        #region RecordExpanded

        /// <summary>
        /// Event that is raised when a record has been expanded.
        /// </summary>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.RecordExpandedEventArgs> RecordExpanded
        {
            add
            {
                this.AddHandler(RecordExpandedEvent, value);
            }
            remove
            {
                this.RemoveHandler(RecordExpandedEvent, value);
            }
        }

        /// <summary>
        /// Called before the <see cref="RecordExpanded"/> event is raised.
        /// </summary>
        /// <seealso cref="RecordExpanded"/>
        protected virtual void OnRecordExpanded(Infragistics.Windows.DataPresenter.Events.RecordExpandedEventArgs args)
        {
            this.RaiseEventHelper( args );
        }

        /// <summary>
        /// Raises the <see cref="RecordExpanded"/> event.
        /// </summary>
        internal void RaiseRecordExpanded(Infragistics.Windows.DataPresenter.Events.RecordExpandedEventArgs args)
        {
            args.RoutedEvent = DataPresenterBase.RecordExpandedEvent;
            args.Source = this;

            this.OnRecordExpanded(args);
        }

        #endregion // RecordExpanded

        #region RecordExpanding

        /// <summary>
        /// Event that is raised when a record is about to be expanded.
        /// </summary>
        /// <seealso cref="RecordExpanded"/>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.RecordExpandingEventArgs> RecordExpanding
        {
            add
            {
                this.AddHandler(RecordExpandingEvent, value);
            }
            remove
            {
                this.RemoveHandler(RecordExpandingEvent, value);
            }
        }

        /// <seealso cref="RecordExpanding"/>
        protected virtual void OnRecordExpanding(Infragistics.Windows.DataPresenter.Events.RecordExpandingEventArgs args)
        {
            // Expanding handlers are skipped entirely when VerifyOperationIsAllowed returns false.
            if ( this.VerifyOperationIsAllowed( args ) )
                this.RaiseEventHelper( args );
        }

        /// <summary>
        /// Raises the <see cref="RecordExpanding"/> event.
        /// </summary>
        internal void RaiseRecordExpanding(Infragistics.Windows.DataPresenter.Events.RecordExpandingEventArgs args)
        {
            args.RoutedEvent = DataPresenterBase.RecordExpandingEvent;
            args.Source = this;

            this.OnRecordExpanding(args);
        }

        #endregion // RecordExpanding

        #region RecordFixedLocationChanged

        /// <summary>
        /// Event that is raised when the record has been fixed to a new location.
        /// </summary>
        /// <seealso cref="RecordFixedLocationChanging"/>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.RecordFixedLocationChangedEventArgs> RecordFixedLocationChanged
        {
            add
            {
                this.AddHandler(RecordFixedLocationChangedEvent, value);
            }
            remove
            {
                this.RemoveHandler(RecordFixedLocationChangedEvent, value);
            }
        }

        /// <seealso cref="RecordFixedLocationChanged"/>
        protected virtual void OnRecordFixedLocationChanged(Infragistics.Windows.DataPresenter.Events.RecordFixedLocationChangedEventArgs args)
        {
            this.RaiseEventHelper( args );
        }

        /// <summary>
        /// Raises the <see cref="RecordFixedLocationChanged"/> event.
        /// </summary>
        internal void RaiseRecordFixedLocationChanged(Infragistics.Windows.DataPresenter.Events.RecordFixedLocationChangedEventArgs args)
        {
            args.RoutedEvent = DataPresenterBase.RecordFixedLocationChangedEvent;
            args.Source = this;

            this.OnRecordFixedLocationChanged(args);
        }

        #endregion // RecordFixedLocationChanged

        #region RecordFixedLocationChanging

        /// <summary>
        /// Event that is raised before a record is fixed to a new location.
        /// </summary>
        /// <seealso cref="RecordFixedLocationChangedEventArgs"/>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.RecordFixedLocationChangingEventArgs> RecordFixedLocationChanging
        {
            add
            {
                this.AddHandler(RecordFixedLocationChangingEvent, value);
            }
            remove
            {
                this.RemoveHandler(RecordFixedLocationChangingEvent, value);
            }
        }

        /// <seealso cref="RecordFixedLocationChanging"/>
        protected virtual void OnRecordFixedLocationChanging(Infragistics.Windows.DataPresenter.Events.RecordFixedLocationChangingEventArgs args)
        {
            // Fixed-location handlers are skipped entirely when VerifyOperationIsAllowed returns
            // false.
            if ( this.VerifyOperationIsAllowed( args ) )
                this.RaiseEventHelper( args );
        }

        /// <summary>
        /// Raises the <see cref="RecordFixedLocationChanging"/> event.
        /// </summary>
        internal void RaiseRecordFixedLocationChanging(Infragistics.Windows.DataPresenter.Events.RecordFixedLocationChangingEventArgs args)
        {
            args.RoutedEvent = DataPresenterBase.RecordFixedLocationChangingEvent;
            args.Source = this;

            this.OnRecordFixedLocationChanging(args);
        }

        #endregion // RecordFixedLocationChanging

        #region RecordsInViewChanged

        /// <summary>
        /// Event that is raised when the records in view have changed.
        /// </summary>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.RecordsInViewChangedEventArgs> RecordsInViewChanged
        {
            add
            {
                this.AddHandler(RecordsInViewChangedEvent, value);
            }
            remove
            {
                this.RemoveHandler(RecordsInViewChangedEvent, value);
            }
        }

        /// <summary>
        /// Called when the <see cref="RecordsInViewChanged"/> event is raised.
        /// </summary>
        protected virtual void OnRecordsInViewChanged(Infragistics.Windows.DataPresenter.Events.RecordsInViewChangedEventArgs args)
        {
            this.RaiseEventHelper( args );

            // raise the direct event if hooked, passing the same instance
            // of the args since we can guarantee that the direct handler
            // will be executed after the rest of the class handlers.
            //
            if ( this.RecordsInViewChangedDirect != null )
                this.RecordsInViewChangedDirect( this, args );

            // The async paging watcher is notified only after both the routed and the direct
            // handlers have run.
            if ( this.IsDataSourceAsyncPaging )
                this.GetAsyncDataPendingWatcher().RecordsInViewChanged();
        }

        /// <summary>
        /// Dispatcher callback for a posted RecordsInViewChanged. An int param is the ScrollVersion
        /// captured when the notification was posted. The version is bumped only if nothing else
        /// has bumped it since, so stacked posts advance it once. For example, posted at 7 and
        /// still 7 gives 8; posted at 7 but now 8 leaves it at 8.
        /// </summary>
        private object ProcessPostedRecordsInViewChanged( object param )
        {
            if ( param is int )
            {
                int scrollVersion = (int)param;

                if (scrollVersion == this.ScrollVersion)
                {
                    this.ScrollVersion++;
                }
            }

            // Cleared before raising, so while the handlers run this operation no longer counts as
            // pending.
            _postRecordsInViewChangedOperation = null;

            this.RaiseRecordsInViewChanged( new Infragistics.Windows.DataPresenter.Events.RecordsInViewChangedEventArgs() );

            return null;
        }

        /// <summary>
        /// Raises the <see cref="RecordsInViewChanged"/> event
        /// </summary>
        internal void RaiseRecordsInViewChanged(Infragistics.Windows.DataPresenter.Events.RecordsInViewChangedEventArgs args)
        {
            args.RoutedEvent = DataPresenterBase.RecordsInViewChangedEvent;
            args.Source = this;

            this.OnRecordsInViewChanged(args);
        }

        /// <summary>
        /// Event that is raised when the records in view have changed.
        /// </summary>
        /// <remarks>
        /// <para class="body"><b>Important:</b> The 
        /// <see cref="Infragistics.Windows.DataPresenter.Events.RecordsInViewChangedEventArgs"/>
        /// instance passed to this event is the same instance that was passed to the 
        /// <see cref="RecordsInViewChanged"/> event before this event fires.</para>
        /// </remarks>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.RecordsInViewChangedEventArgs> RecordsInViewChangedDirect;

        #endregion // RecordsInViewChanged

        #region RecordUpdateCanceling

        /// <summary>
        /// Event that is raised before a record update is canceled.
        /// </summary>
        /// <seealso cref="RecordUpdateCancelingEventArgs"/>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.RecordUpdateCancelingEventArgs> RecordUpdateCanceling
        {
            add
            {
                this.AddHandler(RecordUpdateCancelingEvent, value);
            }
            remove
            {
                this.RemoveHandler(RecordUpdateCancelingEvent, value);
            }
        }

        /// <seealso cref="RecordUpdateCanceling"/>
        protected virtual void OnRecordUpdateCanceling(Infragistics.Windows.DataPresenter.Events.RecordUpdateCancelingEventArgs args)
        {
            this.RaiseEventHelper( args );
        }

        /// <summary>
        /// Raises the <see cref="RecordUpdateCanceling"/> event.
        /// </summary>
        internal void RaiseRecordUpdateCanceling(Infragistics.Windows.DataPresenter.Events.RecordUpdateCancelingEventArgs args)
        {
            args.RoutedEvent = DataPresenterBase.RecordUpdateCancelingEvent;
            args.Source = this;

            this.OnRecordUpdateCanceling(args);
        }

        #endregion // RecordUpdateCanceling

        #region RecordUpdateCanceled

        /// <summary>
        /// Occurs after a record update has been canceled.
        /// </summary>
        /// <seealso cref="RecordUpdateCanceledEventArgs"/>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.RecordUpdateCanceledEventArgs> RecordUpdateCanceled
        {
            add
            {
                this.AddHandler(RecordUpdateCanceledEvent, value);
            }
            remove
            {
                this.RemoveHandler(RecordUpdateCanceledEvent, value);
            }
        }

        /// <seealso cref="RecordUpdateCanceled"/>
        protected virtual void OnRecordUpdateCanceled(Infragistics.Windows.DataPresenter.Events.RecordUpdateCanceledEventArgs args)
        {
            this.RaiseEventHelper( args );
        }

        /// <summary>
        /// Raises the <see cref="RecordUpdateCanceled"/> event.
        /// </summary>
        internal void RaiseRecordUpdateCanceled(Infragistics.Windows.DataPresenter.Events.RecordUpdateCanceledEventArgs args)
        {
            args.RoutedEvent = DataPresenterBase.RecordUpdateCanceledEvent;
            args.Source = this;

            this.OnRecordUpdateCanceled(args);
        }

        #endregion // RecordUpdateCanceled

        #region RecordUpdating

        /// <summary>
        /// Event that is invoked when updating a record.
        /// </summary>
        /// <seealso cref="RecordUpdatingEventArgs"/>
        /// <seealso cref="RecordUpdated"/>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.RecordUpdatingEventArgs> RecordUpdating
        {
            add
            {
                this.AddHandler(RecordUpdatingEvent, value);
            }
            remove
            {
                this.RemoveHandler(RecordUpdatingEvent, value);
            }
        }

        /// <seealso cref="RecordUpdating"/>
        protected virtual void OnRecordUpdating(Infragistics.Windows.DataPresenter.Events.RecordUpdatingEventArgs args)
        {
            this.RaiseEventHelper( args );
        }

        /// <summary>
        /// Raises the <see cref="RecordUpdating"/> event.
        /// </summary>
        internal void RaiseRecordUpdating(Infragistics.Windows.DataPresenter.Events.RecordUpdatingEventArgs args)
        {
            args.RoutedEvent = DataPresenterBase.RecordUpdatingEvent;
            args.Source = this;

            this.OnRecordUpdating(args);
        }

        /// <summary>
        /// Event that is raised after a record is updated.
        /// </summary>
        /// <seealso cref="RecordUpdating"/>
        /// <seealso cref="RecordUpdatingEventArgs"/>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.RecordUpdatedEventArgs> RecordUpdated
        {
            add
            {
                this.AddHandler(RecordUpdatedEvent, value);
            }
            remove
            {
                this.RemoveHandler(RecordUpdatedEvent, value);
            }
        }

        /// <seealso cref="RecordUpdated"/>
        protected virtual void OnRecordUpdated(Infragistics.Windows.DataPresenter.Events.RecordUpdatedEventArgs args)
        {
            this.RaiseEventHelper( args );
        }

        /// <summary>
        /// Raises the <see cref="RecordUpdated"/> event.
        /// </summary>
        internal void RaiseRecordUpdated(Infragistics.Windows.DataPresenter.Events.RecordUpdatedEventArgs args)
        {
            args.RoutedEvent = DataPresenterBase.RecordUpdatedEvent;
            args.Source = this;

            this.OnRecordUpdated(args);
        }

        #endregion // RecordUpdating

        #region SelectedItemsChanged

        /// <summary>
        /// Called before the <see cref="SelectedItemsChanged"/> event is raised.
        /// </summary>
        /// <seealso cref="SelectedItemsChanged"/>
        protected virtual void OnSelectedItemsChanged(Infragistics.Windows.DataPresenter.Events.SelectedItemsChangedEventArgs args)
        {
            this.RaiseEventHelper( args );
        }

        /// <summary>
        /// Raises the <b>SelectedItemsChanged</b> event asynchronously.
        /// </summary>
        /// <param name="type">The type of the selected items that changed.</param>
        internal void RaiseSelectedItemsChangedAsync( Type type )
        {
            // Requests are coalesced. While one is queued, later calls are dropped, including
            // calls for a different type, so only the type from the first call is reported.
            if ( _selectedItemsChangePending != null )
                return;

            _selectedItemsChangePending = type;
            // Queued at Normal priority. ProcessSelectedItemsChanged runs once the dispatcher
            // reaches it, after the current call has returned.
            this.Dispatcher.BeginInvoke( DispatcherPriority.Normal, new GridUtilities.MethodDelegate( ProcessSelectedItemsChanged ) );
        }

        /// <summary>
        /// Process the queued sel items changed event
        /// </summary>
        internal void ProcessSelectedItemsChanged()
        {
            // A direct RaiseSelectedItemsChanged in the meantime clears the pending type. That
            // turns this queued call into a no-op, so the event is not raised twice.
            if ( _selectedItemsChangePending == null )
                return;

            this.RaiseSelectedItemsChanged( new Infragistics.Windows.DataPresenter.Events.SelectedItemsChangedEventArgs( _selectedItemsChangePending ) );
        }

        /// <summary>
        /// Raises the <see cref="SelectedItemsChanged"/> event.
        /// </summary>
        /// <param name="args">args for the event</param>
        internal void RaiseSelectedItemsChanged( Infragistics.Windows.DataPresenter.Events.SelectedItemsChangedEventArgs args)
        {
            // The pending type is cleared first, so a direct raise also cancels a queued
            // asynchronous one, and a handler can queue a new one.
            _selectedItemsChangePending = null;

            #region Synch the SelectedDataItems collection

            // SelectedDataItems is synchronized before the event is raised, so handlers see it
            // already updated.
            this.SetSelectedDataItemsInternal( );

            #endregion //Synch the SelectedDataItems collection

            args.RoutedEvent = DataPresenterBase.SelectedItemsChangedEvent;
            args.Source = this;

            this.OnSelectedItemsChanged(args);

            // The view panel is notified only after every event handler has run.
            IViewPanel viewPanel = this.CurrentPanel as IViewPanel;
            if (viewPanel != null)
                viewPanel.OnSelectedItemsChanged();
        }

        /// <summary>
        /// Event that is raised when some selected items have changed.
        /// </summary>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.SelectedItemsChangedEventArgs> SelectedItemsChanged
        {
            add
            {
                this.AddHandler(SelectedItemsChangedEvent, value);
            }
            remove
            {
                this.RemoveHandler(SelectedItemsChangedEvent, value);
            }
        }

        #endregion // SelectedItemsChanged

        #region SelectedItemChanging

        /// <summary>
        /// Event that is raised before the selected items have changed.
        /// </summary>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.SelectedItemsChangingEventArgs> SelectedItemsChanging
        {
            add
            {
                this.AddHandler(SelectedItemsChangingEvent, value);
            }
            remove
            {
                this.RemoveHandler(SelectedItemsChangingEvent, value);
            }
        }


        /// <summary>
        /// Called before the <see cref="SelectedItemsChanging"/> event is raised.
        /// </summary>
        /// <seealso cref="SelectedItemsChanging"/>
        protected virtual void OnSelectedItemsChanging(Infragistics.Windows.DataPresenter.Events.SelectedItemsChangingEventArgs args)
        {
            this.RaiseEventHelper( args );
        }

        /// <summary>
        /// Raises the <see cref="SelectedItemsChanging"/> event.
        /// </summary>
        internal void RaiseSelectedItemsChanging(Infragistics.Windows.DataPresenter.Events.SelectedItemsChangingEventArgs args)
        {
            args.RoutedEvent = DataPresenterBase.SelectedItemsChangingEvent;
            args.Source = this;

            this.OnSelectedItemsChanging(args);
        }

        #endregion // SelectedItemChanging

        #region Sorting

        /// <summary>
        /// Event that is raised before the sort criteria will change.
        /// </summary>
        /// <seealso cref="Sorted"/>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.SortingEventArgs> Sorting
        {
            add
            {
                this.AddHandler(SortingEvent, value);
            }
            remove
            {
                this.RemoveHandler(SortingEvent, value);
            }
        }

        /// <seealso cref="Sorting"/>
        protected virtual void OnSorting(Infragistics.Windows.DataPresenter.Events.SortingEventArgs args)
        {
            // Sorting handlers are skipped entirely when VerifyOperationIsAllowed returns false.
            if ( this.VerifyOperationIsAllowed( args ) )
                this.RaiseEventHelper( args );
        }

        /// <summary>
        /// Raises the <see cref="Sorting"/> event.
        /// </summary>
        internal void RaiseSorting(Infragistics.Windows.DataPresenter.Events.SortingEventArgs args)
        {
            args.RoutedEvent = DataPresenterBase.SortingEvent;
            args.Source = this;

            this.OnSorting(args);
        }

        #endregion // Sorting

        #region Sorted

        /// <summary>
        /// Event that is raised after the sort criteria has changed.
        /// </summary>
        /// <seealso cref="Sorting"/>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.SortedEventArgs> Sorted
        {
            add
            {
                this.AddHandler(SortedEvent, value);
            }
            remove
            {
                this.RemoveHandler(SortedEvent, value);
            }
        }

        /// <seealso cref="Sorted"/>
        protected virtual void OnSorted(Infragistics.Windows.DataPresenter.Events.SortedEventArgs args)
        {
            this.RaiseEventHelper( args );
        }

        /// <summary>
        /// Raises the <see cref="Sorted"/> event.
        /// </summary>
        internal void RaiseSorted(Infragistics.Windows.DataPresenter.Events.SortedEventArgs args)
        {
            args.RoutedEvent = DataPresenterBase.SortedEvent;
            args.Source = this;

            this.OnSorted(args);
        }

        #endregion // Sorted

        #region SummaryResultChanged

        /// <summary>
        /// Event that is raised after a <see cref="SummaryResult"/> has changed.
        /// </summary>
        /// <seealso cref="SummaryResultChanged"/>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.SummaryResultChangedEventArgs> SummaryResultChanged
        {
            add
            {
                this.AddHandler(SummaryResultChangedEvent, value);
            }
            remove
            {
                this.RemoveHandler(SummaryResultChangedEvent, value);
            }
        }

        /// <seealso cref="SummaryResultChanged"/>
        protected virtual void OnSummaryResultChanged(Infragistics.Windows.DataPresenter.Events.SummaryResultChangedEventArgs args)
        {
            this.RaiseEventHelper( args );
        }

        /// <summary>
        /// Raises the <see cref="SummaryResultChanged"/> event.
        /// </summary>
        internal void RaiseSummaryResultChanged(Infragistics.Windows.DataPresenter.Events.SummaryResultChangedEventArgs args)
        {
            args.RoutedEvent = DataPresenterBase.SummaryResultChangedEvent;
            args.Source = this;

            this.OnSummaryResultChanged(args);
        }

        #endregion // SummaryResultChanged

        #region SummarySelectionControlClosed

        /// <summary>
        /// Event that is raised after a summary selection UI has closed.
        /// </summary>
        /// <seealso cref="SummarySelectionControlOpening"/>
        /// <seealso cref="OnSummarySelectionControlClosed"/>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.SummarySelectionControlClosedEventArgs> SummarySelectionControlClosed
        {
            add
            {
                this.AddHandler(SummarySelectionControlClosedEvent, value);
            }
            remove
            {
                this.RemoveHandler(SummarySelectionControlClosedEvent, value);
            }
        }

        /// <seealso cref="SummarySelectionControlClosed"/>
        protected virtual void OnSummarySelectionControlClosed(Infragistics.Windows.DataPresenter.Events.SummarySelectionControlClosedEventArgs args)
        {
            this.RaiseEventHelper( args );
        }

        /// <summary>
        /// Raises the <see cref="SummarySelectionControlClosed"/> event.
        /// </summary>
        internal void RaiseSummarySelectionControlClosed(Infragistics.Windows.DataPresenter.Events.SummarySelectionControlClosedEventArgs args)
        {
            args.RoutedEvent = DataPresenterBase.SummarySelectionControlClosedEvent;
            args.Source = this;

            this.OnSummarySelectionControlClosed(args);
        }

        #endregion // SummarySelectionControlClosed

        #region SummarySelectionControlOpening

        /// <summary>
        /// Event that is raised before a summary selection UI is dropped down.
        /// </summary>
        /// <seealso cref="SummarySelectionControlClosed"/>
        /// <seealso cref="OnSummarySelectionControlOpening"/>
        public event EventHandler<Infragistics.Windows.DataPresenter.Events.SummarySelectionControlOpeningEventArgs> SummarySelectionControlOpening
        {
            add
            {
                this.AddHandler(SummarySelectionControlOpeningEvent, value);
            }
            remove
            {
                this.RemoveHandler(SummarySelectionControlOpeningEvent, value);
            }
        }

        /// <seealso cref="SummarySelectionControlOpening"/>
        protected virtual void OnSummarySelectionControlOpening(Infragistics.Windows.DataPresenter.Events.SummarySelectionControlOpeningEventArgs args)
        {
            // Opening handlers are skipped entirely when VerifyOperationIsAllowed returns false.
            if (this.VerifyOperationIsAllowed( args ))
                this.RaiseEventHelper( args );
        }

        /// <summary>
        /// Raises the <see cref="SummarySelectionControlOpening"/> event.
        /// </summary>
        internal void RaiseSummarySelectionControlOpening(Infragistics.Windows.DataPresenter.Events.SummarySelectionControlOpeningEventArgs args)
        {
            args.RoutedEvent = DataPresenterBase.SummarySelectionControlOpeningEvent;
            args.Source = this;

            this.OnSummarySelectionControlOpening(args);
        }

        #endregion // SummarySelectionControlOpening

        /// <summary>
        /// Coerces ActiveDataItem through SynchDataItemValue, which can also change ActiveRecord as
        /// a side effect.
        /// </summary>
        private static object CoerceActiveDataItem( DependencyObject target, object value )
        {
            DataPresenterBase dp = target as DataPresenterBase;

            return dp.SynchDataItemValue( value );
        }

        /// <summary>
        /// The change callback runs the same synchronization on the final value. Its return value
        /// is not used here.
        /// </summary>
        private static void OnActiveDataItemChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            DataPresenterBase dataPresenter = (DataPresenterBase)dependencyObject;

            dataPresenter.SynchDataItemValue(e.NewValue);
        }

        /// <summary>
        /// Tries again with an item that was stored while it could not be matched. The field is
        /// cleared before the call, so if the item still cannot be matched the call stores it again
        /// rather than leaving a stale value.
        /// </summary>
        internal void SynchDataItemValue()
        {
            if (null != _pendingActiveDataItem)
            {
                object value = _pendingActiveDataItem;
                _pendingActiveDataItem = null;
                SynchDataItemValue(value);
            }
        }

        /// <summary>
        /// Core of the ActiveDataItem coercion. The return value is what the property ends up
        /// holding. Normally that is the data item of whichever record is active once this runs.
        /// While the item cannot be matched yet, it is the incoming value itself. For example,
        /// setting an item that has no matching record, with no reset pending, leaves the previous
        /// record active, so the property falls back to that record's item.
        /// </summary>
        private object SynchDataItemValue( object value )
        {
            // With no DataSource there are no records to match. The item is stored in
            // _pendingActiveDataItem and kept as the property value until the parameterless
            // overload tries it again.
            if (value != null && this.DataSource == null)
            {
                _pendingActiveDataItem = value;
                return value;
            }

            DataRecord activeRecord = this.ActiveRecord as DataRecord;

            // A null value clears ActiveRecord only when the active record carries a data item.
            // Otherwise nothing changes and null is returned as is.
            if (value == null)
            {
                if (activeRecord != null && activeRecord.DataItem != null)
                {
                    this.ActiveRecord = null;
                }
                else
                {
                    return value;
                }
            }
            else
            {
                // Items are compared on their comparison objects through
                // DataItemEqualityComparerResolved, not by reference. An item equal to the active
                // record's item is accepted without touching ActiveRecord.
                if ( activeRecord != null &&
                     activeRecord.DataItemForComparison != null &&
                     this.DataItemEqualityComparerResolved.Equals( activeRecord.DataItemForComparison, Infragistics.Windows.Internal.DataBindingUtilities.GetObjectForComparison( value ) ) )
                {
                    return value;
                }

                {
                    activeRecord = this.GetRecordFromDataItem(value, true);

                    if (null == activeRecord)
                    {
                        // A missing record is held for a later retry only while the record manager
                        // has no data source or a reset is pending. In any other case the current
                        // active record stays, and the coerced value becomes its item.
                        if (this.RecordManager.DataSource == null || this.RecordManager.IsResetPending)
                        {
                            _pendingActiveDataItem = value;
                            return value;
                        }
                    }
                    else if (activeRecord != this.ActiveRecord)
                    {
                        // Ancestors are expanded before the record is activated, so it sits under
                        // expanded parents when it becomes active.
                        activeRecord.EnsureAncestorsAreExpanded();
                        this.ActiveRecord = activeRecord;
                    }
                }
            }

            // ActiveRecord is read again because the assignments above go through coercion, and
            // RecordDeactivating can be cancelled. The requested record is therefore not
            // guaranteed to be the active one here.
            activeRecord = this.ActiveRecord as DataRecord;

            if (activeRecord != null)
                return activeRecord.DataItem;

            return null;
        }

        /// <summary>
        /// Gets/sets the item from the item collection bound to the DataPresenter that corresponds to the currently active <see cref="DataPresenterBase.ActiveRecord"/>
        /// </summary>
        /// <seealso cref="ActiveDataItemProperty"/>
        /// <seealso cref="ActiveRecord"/>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        public object ActiveDataItem
        {
            get
            {
                return (object)this.GetValue( DataPresenterBase.ActiveDataItemProperty );
            }
            set
            {
                this.SetValue( DataPresenterBase.ActiveDataItemProperty, value );
            }
        }

        /// <summary>
        /// This branch handles a cleared value, where no local value remains. Coercion is run again
        /// with null to update _activeCell. If a cell is still active afterwards, it is written
        /// back as a local value so the property and the field agree.
        /// </summary>
        private static void OnActiveCellChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            DataPresenterBase dp = (DataPresenterBase)dependencyObject;
            Cell newCell = (Cell)e.NewValue;

            if ( newCell == null && dp.ReadLocalValue( DataPresenterBase.ActiveCellProperty ) == DependencyProperty.UnsetValue )
            {
                OnCoerceActiveCell( dp, null );

                // don't get into a loop if we didn't have an active cell
                if ( dp._activeCell != null )
                    dp.ActiveCell = dp._activeCell;
            }
        }

        /// <summary>
        /// Coerce callback for ActiveCell. It returns _activeCell as SetActiveCell left it, not the
        /// requested value, so a refused or substituted activation is what the property shows.
        /// </summary>
        private static object OnCoerceActiveCell(DependencyObject target, object value)
        {
            DataPresenterBase dp = target as DataPresenterBase;

            if (dp != null)
            {
                // While _clearingActiveCell is set, a null value skips SetActiveCell and only
                // clears the field.
                if (null == value && dp._clearingActiveCell)
                {
                    dp._activeCell = null;
                    return null;
                }

                // The previous active cell is held in _cachedLastActiveCell only while
                // SetActiveCell runs, and reset right after.
                dp._cachedLastActiveCell = dp._activeCell;

                dp.SetActiveCell(value as Infragistics.Windows.DataPresenter.Cell);


                dp._cachedLastActiveCell = null;

                return dp._activeCell;
            }

            return null;
        }

        /// <summary>
        /// Gets/sets the active cell.
        /// </summary>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
		public Cell ActiveCell
        {
            get
            {
                // The ActiveCell and ActiveRecord getters both run VerifyActiveRecordNotDeleted
                // before returning the field.
                VerifyActiveRecordNotDeleted();
                return _activeCell;
            }
            set
            {
                this.SetValue( DataPresenterBase.ActiveCellProperty, value );
            }
        }

        /// <summary>
        /// Follows the same pattern as the ActiveCell callback. Afterwards ActiveDataItem is
        /// brought in line with the record that actually ended up active.
        /// </summary>
        private static void OnActiveRecordChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            DataPresenterBase dataPresenter = (DataPresenterBase)dependencyObject;
            Record record = (Record)e.NewValue;

            if ( record == null && dataPresenter.ReadLocalValue( DataPresenterBase.ActiveRecordProperty ) == DependencyProperty.UnsetValue )
            {
                OnCoerceActiveRecord( dataPresenter, null );

                if ( dataPresenter._activeRecord != null )
                    dataPresenter.ActiveRecord = dataPresenter._activeRecord;
            }

            DataRecord dataRecord = dataPresenter.ActiveRecord as DataRecord;

            if (dataRecord == null)
            {
                // A record that is not a DataRecord, or no record, has no data item, so
                // ActiveDataItem is cleared.
                dataPresenter.ActiveDataItem = null;
            }
            else
            {
                // The reference check only avoids a redundant set. An assignment still goes
                // through CoerceActiveDataItem. There the comparer matches the active record's
                // item, so ActiveRecord is left unchanged.
                if (dataPresenter.ActiveDataItem != dataRecord.DataItem)
                    dataPresenter.ActiveDataItem = dataRecord.DataItem;
            }

            // Runs after every ActiveRecord change, whatever the new value.
            dataPresenter.ClearPendingActiveRecordPresenter();
        }

        /// <summary>
        /// Returns _activeRecord rather than value. SetActiveRecord can leave the previous record
        /// active, for example when RecordDeactivating is cancelled, and the property must show the
        /// record that is really active.
        /// </summary>
        private static object OnCoerceActiveRecord(DependencyObject target, object value)
        {
            DataPresenterBase dp = target as DataPresenterBase;

            if (dp != null)
            {
                dp.SetActiveRecord(value as Infragistics.Windows.DataPresenter.Record, true);
                return dp._activeRecord;
            }

            return null;
        }

        /// <summary>
        /// Gets/sets the active <see cref="Record"/>.
        /// </summary>
        /// <remarks>
        /// <para class="body">Setting this property to a non-null <see cref="Record"/> that is not already active will cause the specified <see cref="Record"/> to be activated.</para>
        /// </remarks>
        /// <seealso cref="ActiveRecordProperty"/>
        /// <seealso cref="ActiveDataItem"/>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        public Record ActiveRecord
        {
            get
            {
                VerifyActiveRecordNotDeleted();
                return _activeRecord;
            }
            set
            {
                this.SetValue( DataPresenterBase.ActiveRecordProperty, value );
            }
        }

        /// <summary>
        /// Returns the active record without verifying that it has not been deleted.
        /// </summary>
        internal Record ActiveRecordInternal
        {
            get
            {
                // Reads the field directly and skips VerifyActiveRecordNotDeleted, unlike the
                // ActiveRecord getter.
                return _activeRecord;
            }
        }

        /// <summary>
        /// Used to watch when AutoFit needs to be turned on/off
        /// </summary>
        private static void OnAutoFitChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
        {
            DataPresenterBase dataPresenter = target as DataPresenterBase;

            if ( dataPresenter != null )
            {
                bool? autofit = (bool?)e.NewValue;
                // The nullable value is cached exactly as set, including null.
                dataPresenter._cachedAutoFit = autofit;

                // Scroll bar visibility is updated at once. Generated styles are only invalidated
                // asynchronously.
                dataPresenter.UpdateScrollBarVisibility();
                dataPresenter.InvalidateGeneratedStylesAsync( true );
            }
        }
    }
}
