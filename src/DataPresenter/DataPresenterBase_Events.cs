using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Markup;

using Infragistics.Windows.Commands;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Controls.Events;
using Infragistics.Windows.Reporting;
using Infragistics.Windows.Resizing;
using Infragistics.Windows.Selection;
using Infragistics.Windows.Scrolling;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Internal;
using System.Windows.Automation.Peers;
using Infragistics.Controls;
using Infragistics.Windows.DataSources;

namespace Infragistics.Windows.DataPresenter
{
	#region DataPresenterBase Class

	/// <summary>
	/// Abstract base presenter class
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// <b>DataPresenterBase</b> implements the core features of the data presenter controls, along with methods, 
	/// properties and events to allow a derived class to display, navigate and manipulate <see cref="Record"/> objects
	/// whose values are bound to a data source.
	/// </para>
	/// </remarks>
	/// <seealso cref="DataPresenterBase.DataSource"/>
	/// <seealso cref="FieldLayout"/>
	public abstract partial class DataPresenterBase : IGControlBase, IResizeHost, ISelectionHost, ICommandHost, IDeferredScrollHost, IViewPanelInfo, IAutoResizeHost, IWeakEventListener, ISupportScrollHelper, IEmbeddedVisualPaginatorFactory, IAsyncPagingDataSourceConsumer, Infragistics.IComplexFocusableControl
	{
		#region Events

		#region ClipboardOperationError

		/// <summary>
		/// Occurs when an exception is raised during a clipboard operation.
		/// </summary>
		public event EventHandler<ClipboardOperationErrorEventArgs> ClipboardOperationError
		{
			add { base.AddHandler(ClipboardOperationErrorEvent, value); }
			remove { base.RemoveHandler(ClipboardOperationErrorEvent, value); }
		}

		#endregion //ClipboardOperationError

		#region ClipboardPasting

		/// <summary>
		/// Raises the <see cref="ClipboardPasting"/> event
		/// </summary>
		/// <param name="args">Instance of the <see cref="ClipboardPastingEventArgs"/></param>
		/// <seealso cref="ClipboardPasting"/>
		/// <seealso cref="ClipboardPastingEventArgs"/>
		protected virtual void OnClipboardPasting(ClipboardPastingEventArgs args)
		{
			if ( false == this.VerifyOperationIsAllowed(args) )
				return;

			this.RaiseEventHelper(args);
		}

		internal void RaiseClipboardPasting(ClipboardPastingEventArgs args)
		{
			args.RoutedEvent = ClipboardPastingEvent;
			args.Source = this;
            this.OnClipboardPasting(args);
		}

		/// <summary>
		/// Occurs when content is pasted from the Clipboard. This event occurs right before the control updates its data with the clipboard content.
		/// </summary>
		/// <seealso cref="ClipboardPasting"/>
		/// <seealso cref="ClipboardPastingEventArgs"/>
		public event EventHandler<ClipboardPastingEventArgs> ClipboardPasting
		{
			add { base.AddHandler(ClipboardPastingEvent, value); }
			remove { base.RemoveHandler(ClipboardPastingEvent, value); }
		}

		#endregion //ClipboardPasting
		
		#region CrossFieldRecordFilterChanged

		/// <summary>
		/// Raises the <see cref="CrossFieldRecordFilterChanged"/> event
		/// </summary>
		/// <param name="args">Instance of the <see cref="CrossFieldRecordFilterChangedEventArgs"/></param>
		/// <seealso cref="CrossFieldRecordFilterChanged"/>
		/// <seealso cref="CrossFieldRecordFilterChangedEventArgs"/>
		protected virtual void OnCrossFieldRecordFilterChanged(CrossFieldRecordFilterChangedEventArgs args)
		{
			this.RaiseEventHelper(args);
		}

		internal void RaiseCrossFieldRecordFilterChanged(CrossFieldRecordFilterChangedEventArgs args)
		{
			args.RoutedEvent = CrossFieldRecordFilterChangedEvent;
			args.Source = this;
            this.OnCrossFieldRecordFilterChanged(args);

			this.ProcessRecordFilterChangeForAsyncPagingDataSource();
		}

		/// <summary>
		/// Occurs after <see cref="Record"/> cross-field filtering has changed.
		/// </summary>
		/// <seealso cref="CrossFieldRecordFilterChangedEventArgs"/>
		public event EventHandler<CrossFieldRecordFilterChangedEventArgs> CrossFieldRecordFilterChanged
		{
			add { base.AddHandler(CrossFieldRecordFilterChangedEvent, value); }
			remove { base.RemoveHandler(CrossFieldRecordFilterChangedEvent, value); }
		}
		#endregion //CrossFieldRecordFilterChanged	
    
		#region CrossFieldRecordFilterChanging

		/// <summary>
		/// Raises the <see cref="CrossFieldRecordFilterChanging"/> event
		/// </summary>
		/// <param name="args">Instance of the <see cref="CrossFieldRecordFilterChangingEventArgs"/></param>
		/// <seealso cref="CrossFieldRecordFilterChanging"/>
		/// <seealso cref="CrossFieldRecordFilterChangingEventArgs"/>
		protected virtual void OnCrossFieldRecordFilterChanging(CrossFieldRecordFilterChangingEventArgs args)
		{
			if ( false == this.VerifyOperationIsAllowed(args) )
				return;

			this.RaiseEventHelper(args);
		}

		internal void RaiseCrossFieldRecordFilterChanging(CrossFieldRecordFilterChangingEventArgs args)
		{
			args.RoutedEvent = CrossFieldRecordFilterChangingEvent;
			args.Source = this;
            this.OnCrossFieldRecordFilterChanging(args);
		}

		/// <summary>
		/// Occurs before <see cref="Record"/> cross-field filtering is changed.
		/// </summary>
		/// <seealso cref="CrossFieldRecordFilterChanging"/>
		/// <seealso cref="CrossFieldRecordFilterChangingEventArgs"/>
		public event EventHandler<CrossFieldRecordFilterChangingEventArgs> CrossFieldRecordFilterChanging
		{
			add { base.AddHandler(CrossFieldRecordFilterChangingEvent, value); }
			remove { base.RemoveHandler(CrossFieldRecordFilterChangingEvent, value); }
		}

		#endregion //CrossFieldRecordFilterChanging

        #region CustomFilterSelectionControlOpening

        /// <summary>
        /// Raises the <see cref="CustomFilterSelectionControlOpening"/> event
        /// </summary>
        /// <param name="args">Instance of the <see cref="CustomFilterSelectionControlOpeningEventArgs"/></param>
        /// <seealso cref="CustomFilterSelectionControlOpening"/>
        /// <seealso cref="CustomFilterSelectionControlOpeningEventArgs"/>
        protected virtual void OnCustomFilterSelectionControlOpening(CustomFilterSelectionControlOpeningEventArgs args)
        {
            this.RaiseEventHelper(args);
        }

        internal void RaiseCustomFilterSelectionControlOpening(CustomFilterSelectionControlOpeningEventArgs args)
        {
            args.RoutedEvent = CustomFilterSelectionControlOpeningEvent;
            args.Source = this;
            this.OnCustomFilterSelectionControlOpening(args);
        }

        /// <summary>
        /// Occurs when a custom filter selection control is about to be opened.
        /// </summary>
        /// <seealso cref="CustomFilterSelectionControlOpening"/>
        /// <seealso cref="CustomFilterSelectionControlOpeningEventArgs"/>
        public event EventHandler<CustomFilterSelectionControlOpeningEventArgs> CustomFilterSelectionControlOpening
        {
            add { base.AddHandler(CustomFilterSelectionControlOpeningEvent, value); }
            remove { base.RemoveHandler(CustomFilterSelectionControlOpeningEvent, value); }
        }
    
        #endregion //CustomFilterSelectionControlOpening	

		#region DataError

		/// <summary>
		/// Called when data error occurs.
		/// </summary>
		/// <param name="args">Event arguments</param>
		protected virtual void OnDataError(DataErrorEventArgs args)
		{
			this.RaiseEventHelper(args);
		}

		internal void RaiseDataError(DataRecord record, Field field, System.Exception exception, DataErrorOperation operation, string message)
		{
			this.RaiseDataError(record, field, exception, operation, message, false);
		}

		internal void RaiseDataError(DataRecord record, Field field, System.Exception exception, DataErrorOperation operation, string message, bool defaultCancelValue)
		{
			DataErrorInfo info = new DataErrorInfo( record, field, exception, operation, message );
			this.RaiseDataError(info, defaultCancelValue);
		}

		internal void RaiseDataError(DataErrorInfo info)
		{
			this.RaiseDataError(info, false);
		}

		internal void RaiseDataError(DataErrorInfo info, bool defaultCancelValue)
		{
			DataErrorEventArgs args = new DataErrorEventArgs(info);
			args.Cancel = defaultCancelValue;

			args.RoutedEvent = DataErrorEvent;
			args.Source = this;

			this.OnDataError(args);
			if (args.Cancel)
				return;

			this.DisplayDataError(args.Message, DataPresenterBase.GetString("DataErrorMessageTitle"), MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
		}

		private void DisplayDataError(string message, string title, MessageBoxButton buttons, MessageBoxImage image, bool processAsyncOnException)
		{
			try
			{
				Utilities.ShowMessageBox(this, message, title, buttons, image);
			}
			catch (System.Exception)
			{
				// showing the message box may fail in some situations (e.g. while the control is being unloaded),
				// so retry asynchronously once
				if (processAsyncOnException && false == this.Dispatcher.HasShutdownStarted)
					this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new DataErrorMessageDelegate(this.DisplayDataError), message, title, buttons, image, false );
			}
		}

		/// <summary>
		/// Occurs when an error occurs during a binding operation; performing operations on the underlying data source object or when a cell is being committed to the data source object.
		/// </summary>
		public event EventHandler<DataErrorEventArgs> DataError
		{
			add { base.AddHandler(DataErrorEvent, value); }
			remove { base.RemoveHandler(DataErrorEvent, value); }
		}
		#endregion // DataError

		#region DataSourceChanged

		/// <summary>
		/// Called when the datasource is changed
		/// </summary>
		/// <param name="args">Event arguments</param>
		protected virtual void OnDataSourceChanged(RoutedPropertyChangedEventArgs<IEnumerable> args)
		{
			this.RaiseEventHelper(args);
		}

		internal void RaiseDataSourceChanged(RoutedPropertyChangedEventArgs<IEnumerable> args)
		{
			args.RoutedEvent = DataSourceChangedEvent;
			args.Source = this;

			this.OnDataSourceChanged(args);

			if (this.DataSource == null)
			{
				IViewPanelInternal panel = this.CurrentPanel as IViewPanelInternal;
				if (panel != null)
					panel.OnRootDataSourceReset();
			}
		}

		/// <summary>
		/// Occurs when the value of the the <see cref="DataPresenterBase.DataSource"/> property changes.
		/// </summary>
		/// <seealso cref="DataPresenterBase.DataSource"/>
		public event RoutedPropertyChangedEventHandler<IEnumerable> DataSourceChanged
		{
			add { base.AddHandler(DataSourceChangedEvent, value); }
			remove { base.RemoveHandler(DataSourceChangedEvent, value); }
		}

		#endregion // DataSourceChanged

		#region DataValueChanged

		/// <summary>
		/// Raises the <see cref="DataValueChanged"/> event
		/// </summary>		
		/// <param name="args">Argument used with the DataValueChanged event</param>
		/// <seealso cref="DataValueChanged"/>
		/// <seealso cref="DataValueChangedEventArgs"/>
		protected virtual void OnDataValueChanged(DataValueChangedEventArgs args)
		{
			this.RaiseEventHelper(args);

			if ( this.DataValueChangedDirect != null )
				this.DataValueChangedDirect(this, args);
		}

		internal void RaiseDataValueChanged(DataValueChangedEventArgs args)
		{
			args.RoutedEvent = DataValueChangedEvent;
			args.Source = this;
            this.OnDataValueChanged(args);
		}

		/// <summary>
		/// Occurs after the value of a data cell, data record or field layout is changed.
		/// </summary>
		/// <seealso cref="DataValueChangedEventArgs"/>
		public event EventHandler<DataValueChangedEventArgs> DataValueChanged
		{
			add { base.AddHandler(DataValueChangedEvent, value); }
			remove { base.RemoveHandler(DataValueChangedEvent, value); }
		}

		/// <summary>
		/// A direct version of the <see cref="DataPresenterBase.DataValueChanged"/> event
		/// </summary>
		/// <seealso cref="DataPresenterBase.DataValueChanged"/>
		/// <seealso cref="DataValueChangedEventArgs"/>
		public event EventHandler<DataValueChangedEventArgs> DataValueChangedDirect;

		#endregion // DataValueChanged

		#region EditModeEnded

		/// <summary>
		/// Raises the <see cref="EditModeEnded"/> event
		/// </summary>
		/// <param name="args">Instance of the <see cref="EditModeEndedEventArgs"/></param>
		/// <seealso cref="EditModeEnded"/>
		/// <seealso cref="EditModeEndedEventArgs"/>
		protected virtual void OnEditModeEnded(EditModeEndedEventArgs args)
		{
			this.RaiseEventHelper(args);
		}

		internal void RaiseEditModeEnded(EditModeEndedEventArgs args)
		{
			args.RoutedEvent = EditModeEndedEvent;
			args.Source = this;
            this.OnEditModeEnded(args);
		}

		/// <summary>
		/// Occurs after edit mode was ended.
		/// </summary>
		/// <seealso cref="EditModeEndedEventArgs"/>
		public event EventHandler<EditModeEndedEventArgs> EditModeEnded
		{
			add { base.AddHandler(EditModeEndedEvent, value); }
			remove { base.RemoveHandler(EditModeEndedEvent, value); }
		}

		#endregion // EditModeEnded

		#region EditModeEnding

		/// <summary>
		/// Raises the <see cref="EditModeEnding"/> event
		/// </summary>
		/// <param name="args">Instance of the <see cref="EditModeEndingEventArgs"/></param>
		/// <seealso cref="EditModeEnding"/>
		/// <seealso cref="EditModeEndingEventArgs"/>
		protected virtual void OnEditModeEnding(EditModeEndingEventArgs args)
		{
			this.RaiseEventHelper(args);
		}

		internal void RaiseEditModeEnding(EditModeEndingEventArgs args)
		{
			args.RoutedEvent = EditModeEndingEvent;
			args.Source = this;
            this.OnEditModeEnding(args);
		}

		/// <summary>
		/// Occurs when edit mode is being ended.
		/// </summary>
		/// <seealso cref="EditModeEndingEventArgs"/>
		public event EventHandler<EditModeEndingEventArgs> EditModeEnding
		{
			add { base.AddHandler(EditModeEndingEvent, value); }
			remove { base.RemoveHandler(EditModeEndingEvent, value); }
		}

		#endregion // EditModeEnding

		#region EditModeStarted

		/// <summary>
		/// Raises the <see cref="EditModeStarted"/> event
		/// </summary>
		/// <param name="args">Instance of the <see cref="EditModeStartedEventArgs"/></param>
		/// <seealso cref="EditModeStarted"/>
		/// <seealso cref="EditModeStartedEventArgs"/>
		protected virtual void OnEditModeStarted(EditModeStartedEventArgs args)
		{
			this.RaiseEventHelper(args);
		}

		internal void RaiseEditModeStarted(EditModeStartedEventArgs args)
		{
			args.RoutedEvent = EditModeStartedEvent;
			args.Source = this;
            this.OnEditModeStarted(args);
		}

		/// <summary>
		/// Occurs after edit mode was started.
		/// </summary>
		/// <seealso cref="EditModeStartedEventArgs"/>
		public event EventHandler<EditModeStartedEventArgs> EditModeStarted
		{
			add { base.AddHandler(EditModeStartedEvent, value); }
			remove { base.RemoveHandler(EditModeStartedEvent, value); }
		}

		#endregion // EditModeStarted

		#region EditModeStarting

		/// <summary>
		/// Raises the <see cref="EditModeStarting"/> event
		/// </summary>
		/// <param name="args">Instance of the <see cref="EditModeStartingEventArgs"/></param>
		/// <seealso cref="EditModeStarting"/>
		/// <seealso cref="EditModeStartingEventArgs"/>
		protected virtual void OnEditModeStarting(EditModeStartingEventArgs args)
		{
			if ( false == this.VerifyOperationIsAllowed(args) )
				return;

			this.RaiseEventHelper(args);
		}

		internal void RaiseEditModeStarting(EditModeStartingEventArgs args)
		{
			args.RoutedEvent = EditModeStartingEvent;
			args.Source = this;
            this.OnEditModeStarting(args);
		}

		/// <summary>
		/// Occurs before edit mode is started.
		/// </summary>
		/// <seealso cref="EditModeStartingEventArgs"/>
		public event EventHandler<EditModeStartingEventArgs> EditModeStarting
		{
			add { base.AddHandler(EditModeStartingEvent, value); }
			remove { base.RemoveHandler(EditModeStartingEvent, value); }
		}

		#endregion // EditModeStarting

        #region EditModeValidationError

        /// <summary>
        /// Raises the <see cref="EditModeValidationError"/> event
        /// </summary>
        /// <param name="args">Instance of the <see cref="EditModeValidationErrorEventArgs"/></param>
        protected virtual void OnEditModeValidationError(EditModeValidationErrorEventArgs args)
        {
            this.RaiseEventHelper(args);
        }

        internal void RaiseEditModeValidationError(EditModeValidationErrorEventArgs args)
        {
            args.RoutedEvent = EditModeValidationErrorEvent;
            args.Source = this;
            this.OnEditModeValidationError(args);
        }

        /// <summary>
        /// Occurs when a validation error is encountered in edit mode.
        /// </summary>
        /// <seealso cref="EditModeValidationErrorEventArgs"/>
        public event EventHandler<EditModeValidationErrorEventArgs> EditModeValidationError
        {
            add { base.AddHandler(EditModeValidationErrorEvent, value); }
            remove { base.RemoveHandler(EditModeValidationErrorEvent, value); }
        }

        #endregion // EditModeValidationError

        #region ExecutingCommand

        /// <summary>
        /// Raises the <see cref="ExecutingCommand"/> event
        /// </summary>
        /// <param name="args">Instance of the <see cref="ExecutingCommandEventArgs"/></param>
        /// <seealso cref="ExecutingCommand"/>
        /// <seealso cref="ExecutingCommandEventArgs"/>
        protected virtual void OnExecutingCommand( ExecutingCommandEventArgs args )
        {
            this.RaiseEventHelper(args);

            if (this.ExecutingCommandDirect != null)
            {
                this.ExecutingCommandDirect(this, args);
            }
		}

		internal bool RaiseExecutingCommand(ExecutingCommandEventArgs args)
		{
			args.RoutedEvent = ExecutingCommandEvent;
			args.Source = this;
            this.OnExecutingCommand(args);
            return false == args.Cancel;
		}

        /// <summary>
        /// Occurs when a command is about to be executed by the control.
        /// </summary>
        /// <remarks>
        /// <p class="body">A handler of the ExecutingCommand event can cancel the command by setting the <see cref="CancelableRoutedEventArgs.Cancel"/> property to true.</p>		
        /// </remarks>
        /// <seealso cref="ExecutingCommandEventArgs"/>
        public event EventHandler<ExecutingCommandEventArgs> ExecutingCommand
        {
            add    { base.AddHandler(ExecutingCommandEvent, value); }
            remove { base.RemoveHandler(ExecutingCommandEvent, value); }
        }

        /// <summary>
        /// A direct version of the <see cref="ExecutingCommand"/> event
        /// </summary>
        /// <seealso cref="ExecutingCommand"/>
        /// <seealso cref="ExecutingCommandEventArgs"/>
        public event EventHandler<ExecutingCommandEventArgs> ExecutingCommandDirect;
        #endregion // ExecutingCommand

        #region ExecutedCommand

        /// <summary>
        /// Raises the <see cref="ExecutedCommand"/> event
        /// </summary>
        /// <param name="args">Instance of the <see cref="ExecutedCommandEventArgs"/></param>
        /// <seealso cref="ExecutedCommand"/>
        /// <seealso cref="ExecutedCommandEventArgs"/>
        protected virtual void OnExecutedCommand( ExecutedCommandEventArgs args )
        {
            this.RaiseEventHelper(args);
            if (this.ExecutedCommandDirect != null)
            {
                this.ExecutedCommandDirect(this, args);
            }
		}

		internal void RaiseExecutedCommand(ExecutedCommandEventArgs args)
		{
			args.RoutedEvent = ExecutedCommandEvent;
			args.Source = this;
            this.OnExecutedCommand(args);
        }

        /// <summary>
        /// Occurs after a command is executed by the control.
        /// </summary>
        /// <remarks>
        /// <p class="body">The ExecutedCommand event enables applications to perform additional actions after a command is executed by the control.</p>
        /// </remarks>
        /// <seealso cref="ExecutedCommandEventArgs"/>
        public event EventHandler<ExecutedCommandEventArgs> ExecutedCommand
        {
            add    { base.AddHandler(ExecutedCommandEvent, value); }
            remove { base.RemoveHandler(ExecutedCommandEvent, value); }
        }

        /// <summary>
        /// A direct version of the <see cref="ExecutedCommand"/> event
        /// </summary>
        /// <seealso cref="ExecutedCommand"/>
        /// <seealso cref="ExecutedCommandEventArgs"/>
        public event EventHandler<ExecutedCommandEventArgs> ExecutedCommandDirect;
        #endregion // ExecutedCommand
        
		#region FieldChooserOpening
		/// <summary>
		/// Raises the <see cref="FieldChooserOpening"/> event
		/// </summary>
		/// <param name="args">Instance of the <see cref="FieldChooserOpeningEventArgs"/></param>
		/// <seealso cref="FieldChooserOpening"/>
		/// <seealso cref="FieldChooserOpeningEventArgs"/>
		protected virtual void OnFieldChooserOpening(FieldChooserOpeningEventArgs args)
		{
			this.RaiseEventHelper(args);
		}

		internal void RaiseFieldChooserOpening(FieldChooserOpeningEventArgs args)
		{
			args.RoutedEvent = FieldChooserOpeningEvent;
			args.Source = this;
            this.OnFieldChooserOpening(args);
		}

		/// <summary>
		/// Occurs when the field chooser is being opened.
		/// </summary>
		/// <seealso cref="FieldChooserOpeningEventArgs"/>
		public event EventHandler<FieldChooserOpeningEventArgs> FieldChooserOpening
		{
			add { base.AddHandler(FieldChooserOpeningEvent, value); }
			remove { base.RemoveHandler(FieldChooserOpeningEvent, value); }
		}
		#endregion // FieldChooserOpening

        #region FieldGroupCollapsed

        /// <summary>
        /// Raises the <see cref="FieldGroupCollapsed"/> event
        /// </summary>
        /// <param name="args">Instance of the <see cref="FieldGroupCollapsedEventArgs"/></param>
        /// <seealso cref="FieldGroupCollapsed"/>
        /// <seealso cref="FieldGroupCollapsedEventArgs"/>
        protected virtual void OnFieldGroupCollapsed(FieldGroupCollapsedEventArgs args)
        {
            this.RaiseEventHelper(args);
        }

        internal void RaiseFieldGroupCollapsed(FieldGroupCollapsedEventArgs args)
        {
            args.RoutedEvent = FieldGroupCollapsedEvent;
            args.Source = this;
            this.OnFieldGroupCollapsed(args);
        }

        /// <summary>
        /// Occurs when a field group is collapsed.
        /// </summary>
        /// <seealso cref="FieldGroupCollapsedEventArgs"/>
        public event EventHandler<FieldGroupCollapsedEventArgs> FieldGroupCollapsed
        {
            add { base.AddHandler(FieldGroupCollapsedEvent, value); }
            remove { base.RemoveHandler(FieldGroupCollapsedEvent, value); }
        }

        #endregion //FieldGroupCollapsed

        #region FieldGroupExpanded

        /// <summary>
        /// Raises the <see cref="FieldGroupExpanded"/> event
        /// </summary>
        /// <param name="args">Instance of the <see cref="FieldGroupExpandedEventArgs"/></param>
        /// <seealso cref="FieldGroupExpanded"/>
        /// <seealso cref="FieldGroupExpandedEventArgs"/>
        protected virtual void OnFieldGroupExpanded(FieldGroupExpandedEventArgs args)
        {
            this.RaiseEventHelper(args);
        }

        internal void RaiseFieldGroupExpanded(FieldGroupExpandedEventArgs args)
        {
            args.RoutedEvent = FieldGroupExpandedEvent;
            args.Source = this;
            this.OnFieldGroupExpanded(args);
        }

        /// <summary>
        /// Occurs when a field group is expanded.
        /// </summary>
        /// <seealso cref="FieldGroupExpandedEventArgs"/>
        public event EventHandler<FieldGroupExpandedEventArgs> FieldGroupExpanded
        {
            add { base.AddHandler(FieldGroupExpandedEvent, value); }
            remove { base.RemoveHandler(FieldGroupExpandedEvent, value); }
        }

        #endregion // FieldGroupExpanded

		#region FieldLayoutInitializing

        internal void RaiseFieldLayoutInitializingEvent(FieldLayout layout)
        {
            FieldLayoutInitializingEventArgs args = new FieldLayoutInitializingEventArgs(layout);

            args.RoutedEvent = FieldLayoutInitializingEvent;
            args.Source = this;
            
			this.OnFieldLayoutInitializing(args);
        }

        /// <summary>
        /// Raises the <see cref="FieldLayoutInitializing"/> event
        /// </summary>
        /// <param name="args">Instance of the FieldLayoutInitializingEventArgs</param>
        /// <seealso cref="FieldLayoutInitializing"/>
        /// <seealso cref="FieldLayoutInitializingEventArgs"/>
        protected virtual void OnFieldLayoutInitializing(FieldLayoutInitializingEventArgs args)        
        {
			this.RaiseEventHelper(args);
        }

        /// <summary>
        /// Occurs before a <see cref="FieldLayout"/> is initialized.
        /// </summary>
        /// <seealso cref="FieldLayoutInitializingEventArgs"/>
        public event EventHandler<FieldLayoutInitializingEventArgs> FieldLayoutInitializing
        {
            add { base.AddHandler(FieldLayoutInitializingEvent, value); }
            remove { base.RemoveHandler(FieldLayoutInitializingEvent, value); }
        }

		#endregion // FieldLayoutInitializing

        #region FieldLayoutInitialized

        internal void RaiseFieldLayoutInitializedEvent(FieldLayout layout)
        {
            FieldLayoutInitializedEventArgs args = new FieldLayoutInitializedEventArgs(layout);

            args.RoutedEvent = FieldLayoutInitializedEvent;
            args.Source = this;
            
			this.OnFieldLayoutInitialized(args);
        }

        /// <summary>
        /// Raises the <see cref="FieldLayoutInitialized"/> event
        /// </summary>
        /// <param name="args">Event arguments</param>
        /// <seealso cref="FieldLayoutInitialized"/>
        /// <seealso cref="FieldLayoutInitializedEventArgs"/>
        protected virtual void OnFieldLayoutInitialized(FieldLayoutInitializedEventArgs args)        
        {
			this.RaiseEventHelper(args);
        }

        /// <summary>
		/// Occurs after a <see cref="FieldLayout"/> is initialized.
        /// </summary>
        public event EventHandler<FieldLayoutInitializedEventArgs> FieldLayoutInitialized
        {
            add { base.AddHandler(FieldLayoutInitializedEvent, value); }
            remove { base.RemoveHandler(FieldLayoutInitializedEvent, value); }
        }

		#endregion // FieldLayoutInitialized

		#region FieldPositionChanged

		/// <summary>
		/// Raises the <see cref="FieldPositionChanged"/> event
		/// </summary>
		/// <param name="args">Instance of the <see cref="FieldPositionChangedEventArgs"/></param>
		/// <seealso cref="FieldPositionChanged"/>
		/// <seealso cref="FieldPositionChangedEventArgs"/>
		protected virtual void OnFieldPositionChanged(FieldPositionChangedEventArgs args)
		{
			this.RaiseEventHelper(args);
		}

		internal void RaiseFieldPositionChanged(FieldPositionChangedEventArgs args)
		{
			args.RoutedEvent = FieldPositionChangedEvent;
			args.Source = this;
            this.OnFieldPositionChanged(args);
		}

		/// <summary>
		/// Occurs after a field position was changed.
		/// </summary>
		/// <seealso cref="FieldPositionChangedEventArgs"/>
		public event EventHandler<FieldPositionChangedEventArgs> FieldPositionChanged
		{
			add { base.AddHandler(FieldPositionChangedEvent, value); }
			remove { base.RemoveHandler(FieldPositionChangedEvent, value); }
		}
		#endregion // FieldPositionChanged

		#region FieldPositionChanging

		/// <summary>
		/// Raises the <see cref="FieldPositionChanging"/> event
		/// </summary>
		/// <param name="args">Instance of the <see cref="FieldPositionChangingEventArgs"/></param>
		/// <seealso cref="FieldPositionChanging"/>
		/// <seealso cref="FieldPositionChangingEventArgs"/>
		protected virtual void OnFieldPositionChanging(FieldPositionChangingEventArgs args)
		{
			if ( false == this.VerifyOperationIsAllowed(args) )
				return;

			this.RaiseEventHelper(args);
		}

		internal void RaiseFieldPositionChanging(FieldPositionChangingEventArgs args)
		{
			args.RoutedEvent = FieldPositionChangingEvent;
			args.Source = this;
            this.OnFieldPositionChanging(args);
		}

		/// <summary>
		/// Occurs before a field position is changed.
		/// </summary>
		/// <seealso cref="FieldPositionChangingEventArgs"/>
		public event EventHandler<FieldPositionChangingEventArgs> FieldPositionChanging
		{
			add { base.AddHandler(FieldPositionChangingEvent, value); }
			remove { base.RemoveHandler(FieldPositionChangingEvent, value); }
		}

		#endregion // FieldPositionChanging

		#region Grouping

		/// <summary>
		/// Raises the <see cref="Grouping"/> event
		/// </summary>
		/// <param name="args">Instance of the <see cref="GroupingEventArgs"/></param>
		/// <seealso cref="Grouping"/>
		/// <seealso cref="GroupingEventArgs"/>
		protected virtual void OnGrouping(GroupingEventArgs args)
		{
			if ( false == this.VerifyOperationIsAllowed(args) )
				return;

			this.RaiseEventHelper(args);
		}

		internal void RaiseGrouping(GroupingEventArgs args)
		{
			args.RoutedEvent = GroupingEvent;
			args.Source = this;
            this.OnGrouping(args);
		}

		/// <summary>
		/// Occurs before records are grouped.
		/// </summary>
		/// <seealso cref="GroupingEventArgs"/>
		public event EventHandler<GroupingEventArgs> Grouping
		{
			add { base.AddHandler(GroupingEvent, value); }
			remove { base.RemoveHandler(GroupingEvent, value); }
		}

		#endregion // Grouping

		#region Grouped

		/// <summary>
		/// Raises the <see cref="Grouped"/> event
		/// </summary>
		/// <param name="args">Instance of the <see cref="GroupedEventArgs"/></param>
		/// <seealso cref="Grouped"/>
		/// <seealso cref="GroupedEventArgs"/>
		protected virtual void OnGrouped(GroupedEventArgs args)
		{
			this.RaiseEventHelper(args);
		}

		internal void RaiseGrouped(GroupedEventArgs args)
		{
			args.RoutedEvent = GroupedEvent;
			args.Source = this;
            this.OnGrouped(args);
		}

		/// <summary>
		/// Occurs after records are grouped.
		/// </summary>
		/// <seealso cref="GroupedEventArgs"/>
		public event EventHandler<GroupedEventArgs> Grouped
		{
			add { base.AddHandler(GroupedEvent, value); }
			remove { base.RemoveHandler(GroupedEvent, value); }
		}

		#endregion // Grouped

        #region InitializeCellValuePresenter

        /// <summary>
        /// Raises the <see cref="InitializeCellValuePresenter"/> event
        /// </summary>
        /// <param name="args">Instance of the <see cref="InitializeCellValuePresenterEventArgs"/></param>
        /// <seealso cref="InitializeCellValuePresenter"/>
        /// <seealso cref="InitializeCellValuePresenterEventArgs"/>
        protected virtual void OnInitializeCellValuePresenter(InitializeCellValuePresenterEventArgs args)
        {
            this.RaiseEventHelper(args);

            if (this.InitializeCellValuePresenterDirect != null)
                this.InitializeCellValuePresenterDirect(this, args);
        }

        internal void RaiseInitializeCellValuePresenter(InitializeCellValuePresenterEventArgs args)
        {
            args.RoutedEvent = InitializeCellValuePresenterEvent;
            args.Source = this;

            this.OnInitializeCellValuePresenter(args);
        }

        /// <summary>
        /// Occurs when a cell value presenter is initialized.
        /// </summary>
        public event EventHandler<InitializeCellValuePresenterEventArgs> InitializeCellValuePresenter
        {
            add { base.AddHandler(InitializeCellValuePresenterEvent, value); }
            remove { base.RemoveHandler(InitializeCellValuePresenterEvent, value); }
        }

        /// <summary>
        /// A direct version of the <see cref="DataPresenterBase.InitializeCellValuePresenter"/> event.
        /// </summary>
        public event EventHandler<InitializeCellValuePresenterEventArgs> InitializeCellValuePresenterDirect;
        #endregion // InitializeCellValuePresenter

		#region InitializeRecord

		/// <summary>
		/// Raises the <see cref="InitializeRecord"/> event
		/// </summary>
		/// <param name="args">Instance of the <see cref="InitializeRecordEventArgs"/></param>
		/// <seealso cref="InitializeRecord"/>
		/// <seealso cref="InitializeRecordEventArgs"/>
		protected internal virtual void OnInitializeRecord(InitializeRecordEventArgs args)
		{
			this.RaiseEventHelper(args);

			if ( this.InitializeRecordDirect != null )
				this.InitializeRecordDirect(this, args);
		}

		/// <summary>
		/// Occurs when a record is initialized or re-initialized.
		/// </summary>
		/// <seealso cref="InitializeRecordEventArgs"/>
		public event EventHandler<InitializeRecordEventArgs> InitializeRecord
		{
			add { base.AddHandler(InitializeRecordEvent, value); }
			remove { base.RemoveHandler(InitializeRecordEvent, value); }
		}

		/// <summary>
		/// A direct version of the <see cref="InitializeRecord"/> event
		/// </summary>
		/// <seealso cref="InitializeRecord"/>
		/// <seealso cref="InitializeRecordEventArgs"/>
		public event EventHandler<InitializeRecordEventArgs> InitializeRecordDirect;

        internal virtual void RaiseInitializeRecord(Record record, bool reInitialize, bool sortvalueChanged)
        {
			#region Performance

            if ( this._cachedInitializeRecordEventSuppressed == null )
                this._cachedInitializeRecordEventSuppressed = this.IsEventSuppressed(InitializeRecordEvent);

            if ( this._cachedInitializeRecordEventSuppressed.Value
				&& !this._isDerived 
				// check for direct event subscribers 
				&& this.InitializeRecordDirect == null )
                return;

			#endregion //Performance
            
			if (record is HeaderRecord)
                return;

            bool result = this.SuspendInitializeRecordFor(record);

			// return early if the event is already suspended for this record
			if (result)
				return;

			try
			{
				InitializeRecordEventArgs args = new InitializeRecordEventArgs(record, reInitialize, sortvalueChanged);
				args.RoutedEvent = InitializeRecordEvent;
				args.Source = this;

				this.OnInitializeRecord(args);
			}
			finally
			{
				this.ResumeInitializeRecordFor(record);
			}
		}

		#endregion // InitializeRecord

		#region InitializeTemplateAddRecord

		/// <summary>
		/// Raises the <see cref="InitializeTemplateAddRecord"/> event
		/// </summary>
		/// <param name="args">Instance of the <see cref="InitializeTemplateAddRecordEventArgs"/></param>
		/// <seealso cref="InitializeTemplateAddRecord"/>
		/// <seealso cref="InitializeTemplateAddRecordEventArgs"/>
        protected internal virtual void OnInitializeTemplateAddRecord(InitializeTemplateAddRecordEventArgs args)
		{
			this.RaiseEventHelper(args);
		}

		/// <summary>
		/// Occurs when a template add record is initialized.
		/// </summary>
		/// <seealso cref="InitializeTemplateAddRecordEventArgs"/>
		public event EventHandler<InitializeTemplateAddRecordEventArgs> InitializeTemplateAddRecord
		{
			add { base.AddHandler(InitializeTemplateAddRecordEvent, value); }
			remove { base.RemoveHandler(InitializeTemplateAddRecordEvent, value); }
		}

		internal void RaiseInitializeTemplateAddRecord(DataRecord record)
		{
			InitializeTemplateAddRecordEventArgs args = new InitializeTemplateAddRecordEventArgs(record);
			args.RoutedEvent = InitializeTemplateAddRecordEvent;
			args.Source = this;

			this.OnInitializeTemplateAddRecord(args);
		}

		#endregion // InitializeTemplateAddRecord

		#region RecordActivated

		/// <summary>
		/// Raises the <see cref="RecordActivated"/> event
		/// </summary>
		/// <param name="args">Instance of the <see cref="RecordActivatedEventArgs"/></param>
		/// <seealso cref="RecordActivated"/>
		/// <seealso cref="RecordActivatedEventArgs"/>
		protected virtual void OnRecordActivated(RecordActivatedEventArgs args)
		{
			this.RaiseEventHelper(args);

			if ( this.RecordActivatedDirect != null )
				this.RecordActivatedDirect(this, args);
		}

		internal void RaiseRecordActivated(RecordActivatedEventArgs args)
		{
			args.RoutedEvent = RecordActivatedEvent;
			args.Source = this;
            this.OnRecordActivated(args);
		}

		/// <summary>
		/// Occurs when a record is activated.
		/// </summary>
		/// <seealso cref="RecordActivatedEventArgs"/>
		public event EventHandler<RecordActivatedEventArgs> RecordActivated
		{
			add { base.AddHandler(RecordActivatedEvent, value); }
			remove { base.RemoveHandler(RecordActivatedEvent, value); }
		}

		/// <summary>
		/// A direct version of the <see cref="RecordActivated"/> event
		/// </summary>
		/// <seealso cref="RecordActivated"/>
		/// <seealso cref="RecordActivatedEventArgs"/>
		public event EventHandler<RecordActivatedEventArgs> RecordActivatedDirect;
		#endregion // RecordActivated

        #region RecordActivating

        /// <summary>
        /// Raises the <see cref="RecordActivating"/> event
        /// </summary>
        /// <param name="args">Instance of the <see cref="RecordActivatingEventArgs"/></param>
        /// <seealso cref="RecordActivating"/>
        /// <seealso cref="RecordActivatingEventArgs"/>
        protected virtual void OnRecordActivating(RecordActivatingEventArgs args)
        {
            this.RaiseEventHelper(args);

            if (this.RecordActivatingDirect != null)
                this.RecordActivatingDirect(this, args);
        }

        internal void RaiseRecordActivating(RecordActivatingEventArgs args)
        {
            args.RoutedEvent = RecordActivatingEvent;
            args.Source = this;
            
			this.OnRecordActivating(args);
        }

        /// <summary>
        /// Occurs before a record is activated.
        /// </summary>
        /// <seealso cref="RecordActivatingEventArgs"/>
        public event EventHandler<RecordActivatingEventArgs> RecordActivating
        {
            add { base.AddHandler(RecordActivatingEvent, value); }
            remove { base.RemoveHandler(RecordActivatingEvent, value); }
        }

        /// <summary>
        /// A direct version of the <see cref="RecordActivating"/> event
        /// </summary>
        /// <seealso cref="RecordActivating"/>
        /// <seealso cref="RecordActivatingEventArgs"/>
        public event EventHandler<RecordActivatingEventArgs> RecordActivatingDirect;
        #endregion // RecordActivating

		#region RecordAdding
		/// <summary>
		/// Raises the <see cref="RecordAdding"/> event
		/// </summary>
		/// <param name="args">Instance of the <see cref="RecordAddingEventArgs"/></param>
		/// <seealso cref="RecordAdding"/>
		/// <seealso cref="RecordAddingEventArgs"/>
		protected virtual void OnRecordAdding(RecordAddingEventArgs args)
		{
			this.RaiseEventHelper(args);
		}

		internal void RaiseRecordAdding(RecordAddingEventArgs args)
		{
			args.RoutedEvent = RecordAddingEvent;
			args.Source = this;
            this.OnRecordAdding(args);
		}

		/// <summary>
		/// Occurs before a new record is added.
		/// </summary>
		/// <seealso cref="RecordAddingEventArgs"/>
		public event EventHandler<RecordAddingEventArgs> RecordAdding
		{
			add { base.AddHandler(RecordAddingEvent, value); }
			remove { base.RemoveHandler(RecordAddingEvent, value); }
		}
		#endregion // RecordAdding

        #region RecordAdded

        /// <summary>
        /// Raises the <see cref="RecordAdded"/> event
        /// </summary>
        /// <param name="args">Instance of the <see cref="RecordAddedEventArgs"/></param>
        /// <seealso cref="RecordAdded"/>
        /// <seealso cref="RecordAddedEventArgs"/>
        protected virtual void OnRecordAdded(RecordAddedEventArgs args)
        {
            this.RaiseEventHelper(args);
        }

        internal void RaiseRecordAdded(RecordAddedEventArgs args)
        {
            args.RoutedEvent = RecordAddedEvent;
            args.Source = this;
            this.OnRecordAdded(args);
        }

        /// <summary>
        /// Occurs after a new record is added.
        /// </summary>
        /// <seealso cref="RecordAddedEventArgs"/>
        public event EventHandler<RecordAddedEventArgs> RecordAdded
        {
            add { base.AddHandler(RecordAddedEvent, value); }
            remove { base.RemoveHandler(RecordAddedEvent, value); }
        }

        #endregion // RecordAdded

		#region RecordCollapsed
		/// <summary>
		/// Raises the RecordCollapsed event
		/// </summary>
		/// <param name="args">Instance of the <see cref="RecordCollapsedEventArgs"/></param>
		/// <seealso cref="RecordCollapsedEventArgs"/>
		protected virtual void OnRecordCollapsed(RecordCollapsedEventArgs args)
		{
			this.RaiseEventHelper(args);
		}

		internal void RaiseRecordCollapsed(RecordCollapsedEventArgs args)
		{
			args.RoutedEvent = RecordCollapsedEvent;
			args.Source = this;
			this.OnRecordCollapsed(args);
		}

		#endregion //RecordCollapsed
		#endregion // Events
    }
	#endregion // DataPresenterBase Class
}
