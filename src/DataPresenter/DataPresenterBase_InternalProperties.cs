using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls;
using Infragistics.Windows.Commands;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Reporting;
using Infragistics.Windows.Resizing;
using Infragistics.Windows.Scrolling;

namespace Infragistics.Windows.DataPresenter
{
    #region DataPresenterBase
    /// <summary>
    /// Abstract base class for the DataPresenter controls.
    /// </summary>
    public abstract partial class DataPresenterBase : IGControlBase,
                                                      IResizeHost,
                                                      Selection.ISelectionHost,
                                                      ICommandHost,
                                                      IDeferredScrollHost,
                                                      IViewPanelInfo,
                                                      IAutoResizeHost,
                                                      IWeakEventListener,
                                                      ISupportScrollHelper,
                                                      IEmbeddedVisualPaginatorFactory,
                                                      DataSources.IAsyncPagingDataSourceConsumer,
                                                      IComplexFocusableControl
    {
        #region Internal

        internal System.Windows.Controls.StyleSelector InternalRecordSelectorNumberStyleSelector
        {
            get
            {
                if (_internalRecordSelectorNumberStyleSelector == null)
                {
                    _internalRecordSelectorNumberStyleSelector = new DPRecordSelectorNumberStyleSelector(this);
                }

                return _internalRecordSelectorNumberStyleSelector;
            }
        }

        internal IList<Record> InternalRecords
        {
            get { return (IList<Record>)this.GetValue(InternalRecordsProperty); }
        }

        internal virtual bool IsExportControl
        {
            get { return false; }
        }

        internal bool IsProcessingFieldAutoSize { get { return _processingFieldAutoSize; } }

        internal bool IsReportControl { get { return this is Infragistics.Windows.Reporting.IEmbeddedVisualPaginator; } }

        internal bool IsApplyingCustomizations
        {
            get { return _isLoadingCustomizations; }
            set { _isLoadingCustomizations = value; }
        }

        /// <summary>
        /// Gets whether the user is currently dragging a Field's header
        /// </summary>
        internal bool IsDraggingField
        {
            get { return _fieldDragManager != null; }
        }

        internal bool IsFlatView
        {
            get
            {
                ViewBase view = this.CurrentViewInternal;

                return view != null && view.SupportedDataDisplayMode == DataDisplayMode.FlattenedHierarchical;
            }
        }

        internal bool IsScrolling
        {
            get { return _isScrollingTimer != null && _isScrollingTimer.IsEnabled; }
        }

        internal virtual bool IsSynchronousControl
        {
            get { return false; }
        }

        /// <summary>
        /// Gets whether the current view is the TreeView view, or a subclass of the TreeView class.
        /// </summary>
        internal virtual bool IsTreeView { get { return null != this.CurrentViewInternal && this.CurrentViewInternal.IsTreeView; } }

        /// <summary>
        /// Returns true if the DataSource implements the <see cref="Infragistics.Windows.DataSources.IAsyncPagingDataSource"/> interface.
        /// </summary>
        internal bool IsDataSourceAsyncPaging
        {
            get
            {
                DataSources.IAsyncPagingDataSource asyncPagingDataSource = this.DataSourceInternal as DataSources.IAsyncPagingDataSource;

                return asyncPagingDataSource != null;
            }
        }

        internal Size LastMeasureSize
        {
            get { return _lastMeasureSize; }
        }

        internal RecordPresenter PendingActiveRecordPresenter
        {
            get { return _pendingActiveRecordPresenter; }
            set { _pendingActiveRecordPresenter = value; }
        }

        internal bool ProcessingPreviewLostKeyoardFocus
        {
            get { return _processingPreviewLostKeyoardFocus; }
        }

        internal object RecordOrCellBeingActivated
        {
            get { return _recordOrCellBeingActivated; }
        }

        internal string RecordNumberSeparator
        {
            get
            {
                if (_recordNumberSeparator == null)
                {
                    _recordNumberSeparator = Infragistics.Windows.DataPresenter.Resources.GetDynamicResourceString("RecordNumberSeparator");

                    if (_recordNumberSeparator == null)
                        return ".";

                    _recordNumberSeparatorTracker = new DynamicResourceTracker(_recordNumberSeparator, new DynamicResourceTracker.RaisePropertyValueChanged(OnDynamicResourceChanged), "RecordNumberSeparator");
                }

                return _recordNumberSeparator.Value;
            }
        }

        internal int RenderVersion
        {
            get { return _renderVersion; }
        }

        internal bool RepopulateFilterDropDown
        {
            get
            {
                if (_repopulateFilterDropDown)
                {
                    if (_wasAssumedFilteredOutTimerStarted && _assumedFilteredOutTimer == null && _assumedFilteredOutRecords == null)
                        _repopulateFilterDropDown = false;

                    return true;
                }

                return false;
            }
        }

        internal RecordListControl RootRecordListControl
        {
            get { return _rootRecordListControl; }
        }

        internal int ScrollTipPosition
        {
            get;
            set;
        }

        internal SelectionDepthMode SelectionDepthMode
        {
            get
            {
                TreeViewSettings settings = null;
                TreeView treeView = this.CurrentViewInternal as TreeView;

                if (treeView != null)
                    settings = treeView.ViewSettings;

                if (settings == null)
                    return SelectionDepthMode.Single;

                return settings.SelectionDepthMode;
            }
        }

        internal bool ShouldRaiseCellsInViewChanged
        {
            get { return _cellsInViewChangedEventHandler != null || _cellsInViewChangeNotifier.HasActiveListeners; }
        }

        internal bool SuppressExportingDataSourceException
        {
            get { return _suppressExportingDataSourceException; }
            set { _suppressExportingDataSourceException = value; }
        }

        internal Type TypeBeingSelected
        {
            get { return _typeBeingSelected; }
        }
        #endregion Internal
        #region Dependency Property

        #region ItemsPanelProperty

        internal System.Windows.Controls.ItemsPanelTemplate ItemsPanel
        {
            get { return (System.Windows.Controls.ItemsPanelTemplate)this.GetValue(ItemsPanelProperty); }
        }

        #endregion //ItemsPanelProperty

        #region OverallSortVersionProperty

        internal int OverallSortVersion
        {
            get { return (int)this.GetValue(DataPresenterBase.OverallSortVersionProperty); }
            set { this.SetValue(DataPresenterBase.OverallSortVersionProperty, value); }
        }
        #endregion OverallSortVersionProperty

        #region PanelSettingsProperty

        private static ListBoxPanelSettings GetPanelSettings(DependencyObject d)
        {
            return (ListBoxPanelSettings)d.GetValue(DataPresenterBase.PanelSettingsProperty);
        }
        private static void SetPanelSettings(DependencyObject d, ListBoxPanelSettings value)
        {
            d.SetValue(DataPresenterBase.PanelSettingsProperty, value);
        }
        #endregion PanelSettingsProperty

        #region RecordNumberVersionProperty

        internal int RecordNumberVersion
        {
            get { return (int)this.GetValue(DataPresenterBase.RecordNumberVersionProperty); }
        }

        #endregion //RecordNumberVersionProperty

        #region RecordsInViewVersionProperty

        internal int RecordsInViewVersion
        {
            get { return (int)this.GetValue(DataPresenterBase.RecordsInViewVersionProperty); }
        }

        #endregion //RecordsInViewVersionProperty

        #region ScrollableRecordCountVersionProperty

        internal int ScrollableRecordCountVersion
        {
            get { return (int)this.GetValue(DataPresenterBase.ScrollableRecordCountVersionProperty); }
            set { this.SetValue(DataPresenterBase.ScrollableRecordCountVersionProperty, value); }
        }
        #endregion //ScrollableRecordCountVersionProperty

        #region ScrollCountRecalcVersionProperty

        private static void OnScrollCountRecalcVersionChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            DataPresenterBase dp = (DataPresenterBase)dependencyObject;
            dp._cachedScrollCountRecalcVersion = (int)e.NewValue;
        }

        internal int ScrollCountRecalcVersion
        {
            get { return _cachedScrollCountRecalcVersion; }
            set { this.SetValue(DataPresenterBase.ScrollCountRecalcVersionProperty, value); }
        }

        internal void BumpScrollCountRecalcVersion()
        {
            this.ScrollCountRecalcVersion++;
        }

        #endregion ScrollCountRecalcVersionProperty

        #region ScrollVersionProperty

        internal int ScrollVersion
        {
            get { return (int)this.GetValue(DataPresenterBase.ScrollVersionProperty); }
            set { this.SetValue(DataPresenterBase.ScrollVersionProperty, value); }
        }
        #endregion ScrollVersionProperty

        #region HorizontalScrollBarVisibilityProperty

        private ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)this.GetValue(HorizontalScrollBarVisibilityProperty); }
        }
        #endregion HorizontalScrollBarVisibilityProperty

        #region VerticalScrollBarVisibilityProperty

        private ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)this.GetValue(VerticalScrollBarVisibilityProperty); }
        }
        #endregion VerticalScrollBarVisibilityProperty

        #endregion Dependency Property

        #region Private
        private SelectedItemHolder SelectionSnapshot
        {
            get
            {
                if (_selectionSnapshot == null)
                    _selectionSnapshot = new SelectedItemHolder(this);

                return _selectionSnapshot;
            }
        }

        private DataRecord FirstOverallDataRecord
        {
            get
            {
                ViewableRecordCollection records = this.ViewableRecords;
                int count = records.ScrollCount;

                for (int i = 0; i < count; i++)
                {
                    Record one = records.GetRecordAtScrollPosition(i);

                    if (GridUtilities.IsRecordOfType(one, RecordType.DataRecord))
                        return one as DataRecord;
                }

                return null;
            }
        }
        private DataRecord LastOverallDataRecord
        {
            get
            {
                ViewableRecordCollection records = this.ViewableRecords;
                int count = records.ScrollCount;

                for (int i = count - 1; i >= 0; i--)
                {
                    Record one = records.GetRecordAtScrollPosition(i);

                    if (GridUtilities.IsRecordOfType(one, RecordType.DataRecord))
                        return one as DataRecord;
                }

                return null;
            }
        }

        private void RaiseEventHelper(System.Windows.RoutedEventArgs args)
        {
            if (this.IsEventSuppressed(args.RoutedEvent)) return;

            this.RaiseEvent(args);
        }

        private void SetPivotMember<T>(ref T member, T newValue) where T : Selection.ISelectableItem
        {
            if (object.Equals(member, newValue) == false)
            {
                T oldMember = member;
                member = newValue;

                _fixedScrollHelper.OnPivotItemChanged(oldMember, newValue);
            }
        }

        #endregion Private

        #region Actions

        #region BringCellIntoView
        /// <summary>
        /// Makes sure the specified cell is visible within the view.
        /// </summary>
        /// <param name="cell">The <see cref="Cell"/> whose associated <see cref="CellValuePresenter"/> should be brought into view.</param>
        /// <seealso cref="Cell.IsInView"/>
        /// <seealso cref="Cell.VerticalScrollOffset"/>
        /// <seealso cref="Cell.HorizontalScrollOffset"/>
        public void BringCellIntoView(Cell cell)
        {
            if (cell == null)
                throw new ArgumentNullException("cell");

            if (cell.Field == null || cell.Record == null || cell.Field.Owner == null)
                throw new ArgumentException(DataPresenterBase.GetString("LE_ArgumentException_4"));

            if (cell.DataPresenter != this)
                throw new ArgumentException(DataPresenterBase.GetString("LE_ArgumentException_5"));

            // While the cell is in edit mode, suspend ending the edit on scroll so that
            // bringing the cell into view doesn't exit edit mode.
            bool mustSuspendEditOnScroll = cell.IsInEditMode;
            try
            {
                if (mustSuspendEditOnScroll)
                    this.SuspendEndEditOnScroll();

                this.BringCellIntoViewImpl(cell);
            }
            finally
            {
                if (mustSuspendEditOnScroll)
                    this.ResumeEndEditOnScroll();
            }
        }

        private void BringCellIntoViewImpl(Cell cell)
        {
            // Make sure the record has been scrolled into view.
            //
            this.BringRecordIntoView(cell.Record);

            this.UpdateLayout();

            // Make sure the cell element is created before we call EnsureCellIsVisible which will
            // move the cells to the correct location.
            //
            DataRecordPresenter dataRecordPresenter = cell.Record.AssociatedRecordPresenter as DataRecordPresenter;
            if (null != dataRecordPresenter && dataRecordPresenter.ShouldDisplayRecordContent)
            {
                DataRecordCellArea drca = (DataRecordCellArea)Utilities.GetDescendantFromType(dataRecordPresenter, typeof(DataRecordCellArea), true);
                VirtualizingDataRecordCellPanel drcp = null != drca ? drca.Content as VirtualizingDataRecordCellPanel : null;
                if (null != drcp)
                    drcp.EnsureCellIsCreated(cell);
            }

            IViewPanel viewPanel = this.CurrentPanel as IViewPanel;
            if (null != viewPanel)
                viewPanel.EnsureCellIsVisible(cell);
        }
        #endregion BringCellIntoView

        #region BringDataItemIntoView
        /// <summary>
        /// Brings the DataRecord for the specified data item into view.
        /// </summary>
        /// <param name="dataItem">The data item whose data record should be brought into view.</param>
        /// <param name="recursive">Indicates whether to look for the data item in the child data records.</param>
        public void BringDataItemIntoView(object dataItem, bool recursive)
        {
            if (dataItem == null)
                throw new ArgumentNullException("dataItem");

            DataRecord record = this.GetRecordFromDataItem(dataItem, recursive);
            if (record == null)
                return;

            this.BringRecordIntoView(record);
        }
        #endregion BringDataItemIntoView

        #region BringRecordIntoView
        /// <summary>
        /// Makes sure the specified record is visible within the view.
        /// </summary>
        /// <param name="record">The <see cref="Record"/> to be brought into view.</param>
        /// <seealso cref="Record.IsInView"/>
        /// <seealso cref="Record.VerticalScrollOffset"/>
        /// <seealso cref="Record.HorizontalScrollOffset"/>
        public void BringRecordIntoView(Record record)
        {
            if (record == null)
                throw new ArgumentNullException("record");

            if (record.DataPresenter != this)
                throw new ArgumentException(DataPresenterBase.GetString("LE_ArgumentException_6"));

            // Make sure styles are assigned so we can correctly measure.
            //
            if (_invalidateGeneratedStylesPending)
                this.OnInvalidateGeneratedStyles();

            // Make sure the layout is up to date before bringing the record into view.
            // 
            this.UpdateLayout();

            IViewPanel viewPanel = this.CurrentPanel as IViewPanel;
            if ( null != viewPanel )
                viewPanel.EnsureRecordIsVisible( record );
        }
        #endregion BringRecordIntoView

        #region CancelExport
        /// <summary>
        /// Cancels the export being performed by the specified exporter.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void CancelExport(IDataPresenterExporterAsync exporter)
        {
            this.ExportHelper.CancelExport(exporter);
        }

        #endregion

        #region ClearCustomizations
        /// <summary>
        /// Clears all or the specified customizations.
        /// </summary>
        /// <param name="customizations">The <see cref="CustomizationType"/> customizations to clear.</param> 
        public void ClearCustomizations(CustomizationType customizations)
        {
            this.CustomizationsManager.ClearCustomizations(customizations);
        }
        #endregion ClearCustomizations

        #region ClearUndoHistory
        /// <summary>
        /// Clears the history of all <b>Undoable</b> operations recorded within the <strong>DataPresenter</strong>.
        /// </summary>
        public void ClearUndoHistory()
        {
            if (null != _history)
                _history.Clear();
        }
        #endregion ClearUndoHistory

        #region ExecuteCommand

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="commandWrapper">Command wrapper that wraps the command that needs to be executed.</param>
        /// <returns>True if the command was successfully executed or false if it wasn't.</returns>
        public bool ExecuteCommand(CommandWrapper commandWrapper)
        {
            if (commandWrapper == null)
                throw new ArgumentNullException("commandWrapper");

            return this.ExecuteCommand(commandWrapper.Command, null);
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">The command to execute.</param>
        /// <returns>True if the command was successfully executed or false if it wasn't.</returns>
        public bool ExecuteCommand(RoutedCommand command)
        {
            return this.ExecuteCommandImpl(command, null, true);
        }

        /// <summary>
        /// Executes the command with the specified command parameter.
        /// </summary>
        /// <param name="command">The command to execute.</param>
        /// <param name="parameter">
        /// The command parameter. The command parameter is analyzed by the command and
        /// may be interpreted in different ways - e.g. it may be a Cell parameter which
        /// will tell the command to operate on the specified cell.
        /// </param>
        /// <returns>True if the command was successfully executed or false if it wasn't.</returns>
        public bool ExecuteCommand(RoutedCommand command, Object parameter)
        {
            return this.ExecuteCommandImpl(command, parameter, true);
        }

        private bool ExecuteCommandImpl(RoutedCommand command, Object commandParameter, bool raiseEvents)
        {
            return this.ExecuteCommandImpl(new ExecuteCommandInfo(command, commandParameter, null), raiseEvents);
        }
        #endregion ExecuteCommand

        #endregion Actions    
    }
    #endregion DataPresenterBase
}
