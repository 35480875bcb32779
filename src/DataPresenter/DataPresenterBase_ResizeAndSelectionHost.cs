using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Automation.Provider;
using Infragistics.Windows.Resizing;
using Infragistics.Windows.Selection;
using Infragistics.Controls.Layouts.Primitives;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// This is the common base class for data presentation controls.
    /// </summary>
    public abstract partial class DataPresenterBase : Infragistics.Windows.Controls.IGControlBase, IResizeHost, ISelectionHost, Infragistics.Windows.Commands.ICommandHost, Infragistics.Windows.Scrolling.IDeferredScrollHost, IViewPanelInfo, IAutoResizeHost, IWeakEventListener, Infragistics.Controls.ISupportScrollHelper, Infragistics.Windows.Reporting.IEmbeddedVisualPaginatorFactory, Infragistics.Windows.DataSources.IAsyncPagingDataSourceConsumer, Infragistics.IComplexFocusableControl
    {
        #region Methods

        #region Implementation of IResizeHost

        #region IAutoSizeHost.PerformAutoSize

        bool IAutoResizeHost.PerformAutoSize(FrameworkElement resizableItem, bool resizeInXAxis)
        {
            IResizableElement resizeElement = resizableItem as IResizableElement;

            FieldItem fieldItem = null != resizeElement ? resizeElement.ResizeContext as FieldItem : null;
            FieldLayout fl = null != fieldItem ? fieldItem.Owner : null;

            // Make sure it's a field item
            //
            if (null == fieldItem || null == fl)
                return false;

            // If the item is being resized is in the direction that the fields are flowing then skip it 
            // double click
            // 
            if ( resizeInXAxis && fl.IsHorizontal || false == resizeInXAxis && !fl.IsHorizontal )
                return false;

            // Get the auto size options for the column or record
            //
            FieldAutoSizeOptions fieldAutoSizeOptions = fieldItem.AutoSizeOptionsResolved;

            // If there are no auto size options set on the field then don't auto size it
            //
            if ( FieldAutoSizeOptions.None == fieldAutoSizeOptions )
                return false;

            VirtualizingDataRecordCellPanel panel;
            panel = (VirtualizingDataRecordCellPanel)Utilities.GetAncestorFromType(resizableItem, typeof(VirtualizingDataRecordCellPanel), true);

            if (null == panel)
                return false;

            // Get the record manager for the column being resized.
            //
            RecordManager cellsRecordManager = GridUtilities.GetFieldRecordManager(resizableItem, fieldItem, false);
            if (null == cellsRecordManager)
                return false;

            //Get flag to indicate if this is a group by area label
            //
            bool isLabel = resizableItem is LabelPresenter || resizableItem is FieldGroupLabelPresenter;

            //Find the opposite cell in the column and get it's desired width
            //
            IList<FieldLayoutItemBase> resizableItems = GetAllResizableFieldItems(panel, fieldItem, isLabel, resizeInXAxis, true);

            if (null == resizableItems || resizableItems.Count == 0)
                return false;

            if (false == this.VerifyOperationIsAllowed(UIOperation.FieldAutoSizing))
                return true;              

            Dictionary<FieldItem, AutoSizeFieldSettings> fieldsAutoSizeSettings = new Dictionary<FieldItem, AutoSizeFieldSettings>();

            bool useCellPresenters = fieldItem.Owner.UseCellPresenters;
            foreach (FieldLayoutItemBase item in resizableItems)
            {
                FieldItem fi = item.Field;

                if (null == fi)
                    continue;

                FieldAutoSizeOptions options = fi.AutoSizeOptionsResolved;

                if (useCellPresenters)
                {
                    // JJD 3/30/11 - TFS67587 
                    // Check for CPs and obey the options of the label and cells
                    //
                    if (item.IsLabel)
                        options = options & FieldAutoSizeOptions.Label;
                    else
                        options = options & ~FieldAutoSizeOptions.Label;
                }

                AutoSizeFieldSettings settings;

                if (!fieldsAutoSizeSettings.TryGetValue(fi, out settings))
				{
                    settings = new AutoSizeFieldSettings(options, fi.AutoSizeScopeResolved);
				}
				else
				{
                    settings.Options |= options;
				}

                fieldsAutoSizeSettings[item.Field] = settings;
            }

            AutoSizeFieldHelper helper = new AutoSizeFieldHelper(fieldsAutoSizeSettings, fieldItem.Owner);

            int nestingDepth   = AutoSizeFieldHelper.GetNestingDepth(cellsRecordManager);
            AutoSizeCalculationFlags calFlags = AutoSizeCalculationFlags.RecalculateRecords | AutoSizeCalculationFlags.UseTemplateRecordAsFallback;

            if (!helper.ExitEditModeIfNeeded())
                return true;

            if (!helper.Calculate(this.Records, nestingDepth, calFlags, null))
                return true;

			FieldGridBagLayoutManager fieldLayoutManager = panel.GetResizeLayoutManager();

			// Get the preferred sizes of the items from the helper
			Dictionary<ILayoutItem, Size> preferredSizes = helper.GetPreferredSizes(fieldLayoutManager, resizableItems);

			if (preferredSizes.Count == 0)
				return false;

			object layoutContainer = new Rect(panel.LayoutManagerSize);

			Dictionary<ILayoutItem, bool> ignoreMinSizes = null, ignoreMaxSizes = null;

			Dictionary<ILayoutItem, Size> itemSizes = fieldLayoutManager.PerformAutoSize(CalcSizeLayoutContainer.Instance, layoutContainer, preferredSizes,
				fl.IsGridBagAutoFitWidth, fl.IsGridBagAutoFitHeight,
				ref ignoreMinSizes, ref ignoreMaxSizes, resizeInXAxis, !resizeInXAxis);

			_initialResizeIsPending = false;

			if (fieldLayoutManager.ResizeItems(itemSizes, resizeInXAxis, null, true, ItemSizeType.InitialSize, resizeInXAxis ? ignoreMinSizes : ignoreMaxSizes))
                return true;

            return false;
        }

        #endregion IAutoSizeHost.PerformAutoSize

        #region Controller

        void IResizeHost.AddResizerBar(FrameworkElement resizerBar)
        {
            this._resizerBar = resizerBar;
            this.AddVisualChild(resizerBar);
        }

        ResizeController IResizeHost.Controller
        {
            get
            {
                if (_resizeController == null)
                {
                    _resizeController = new ResizeController(this, true);

                    this.InitializeSpacingOnResizeController();
                }

                return _resizeController;
            }
        }

        #endregion Controller

        #region CanResize

        // JJD 1/17/08 - Added support for changing width on card in card view 
        // Check with CurrentView to see if the element being resized can actually be
        // resized.
        bool IResizeHost.CanResize(FrameworkElement resizableItem, bool resizeInXAxis)
        {
            if (null == resizableItem)
                return false;

            // JJD 08/05/10 - TFS41120 - Test OM
            // Check for display mode of resized item
            ViewBase view = this.CurrentViewInternal;

            if (view == null)  // shouldn't happen; just in case
                return false;

            IResizableElement resizeElement = resizableItem as IResizableElement;

            if (null == resizeElement)
                return false;

            // JJD 08/05/10 - TFS41120 - Test OM
            // Check for display mode of resized item
            if (this.CurrentViewInternal is CardView &&
                resizeElement is CardViewCard)
            {
                if (((CardViewCard)resizeElement).IsCollapsed)
                    return false;

                CardViewSettings viewSettings = ((CardView)this.CurrentViewInternal).ViewSettings;

                return resizeInXAxis
                    ? viewSettings.AllowCardWidthResizing
                    : viewSettings.AllowCardHeightResizing;
            }

            LabelPresenter lbl = resizableItem as LabelPresenter;

            // JJD 09/17/10 - TFS41120 - Test OM
            // prevent resizing of labels in the GBA and the field chooser
            if (lbl != null &&
                (lbl.IsInGroupByArea || lbl.IsInFieldChooser))
                return false;

            FieldGroupLabelPresenter fgl = resizableItem as FieldGroupLabelPresenter;

            if (null != fgl &&
                fgl.IsInFieldChooser)
                return false;

            // JJD 08/28/08 - Static Record support
            // Added support for resizing record labels, records and field labels via
            // interaction (vs. field chooser)
            FieldItem fieldItem = resizeElement.ResizeContext as FieldItem;

            // JJD 08/28/08 - Static Record support
            // Look for resize on record
            Record record = null;

            bool resizeDimIsFieldDim;

            FieldLayout fl;
            if (null == fieldItem || null == fieldItem.Owner)
            {
                record = resizeElement.ResizeContext as Record;

                if ( null == record )
                    return false;

                // JJD 12/19/08
                // Fixed problem in resizing static records
                resizeDimIsFieldDim = true;

                fl = record.FieldLayout;

                // JJD 12/19/08 - Static record support
                // Added FieldLayout property to Record object
                if ( resizeInXAxis != fl.IsHorizontal )
                    return false;
            }
            else
            {
                // JJD 08/28/08 - Static Record support
                // JJD 12/19/08
                // Don't allow expandible fields to be resized. Use to be the word unbound but binding 
                // fields to sub collections is now supported.
                if (fieldItem is Field && ((Field)fieldItem).IsExpandableResolved)
                    return false;

                // SSP 2/9/10 TFS27346
                // 
                fl = fieldItem.Owner;

                resizeDimIsFieldDim = resizeInXAxis
                    ? fl.IsHorizontal
                    : !fl.IsHorizontal;
            }

            // check for resizing a record height
            if (resizeDimIsFieldDim)
            {
                // JJD 10/03/10 - TFS34189 - Test OM
                // Don't allow GBA fields to be resized in the height dimension
                if (lbl != null )
                    return false;

                // JJD 08/28/08 - Static Record support
                // Check for ability to size records
                if (false == view.IsLogicalFieldHeightResizingAllowed)
                    return false;

                switch (fl.RecordResizingAreaResolved)
                {
                    case RecordResizingArea.CellsOnly:
                        if (resizableItem is CellValuePresenter == false)
                            return false;
                        break;
                    case RecordResizingArea.RecordSelectorsOnly:
                        if (resizableItem is RecordSelector == false)
                            return false;
                        break;
                    default:
                        break;
                }

                // only allow resizing of record when the DataRecordCellArea.Record (user selectable row)
                // is being used 
                switch (fl.DataRecordSizingModeResolved)
                {
                    case DataRecordSizingMode.IndividuallySizable:
                    case DataRecordSizingMode.SizedToContentAndIndividuallySizable:
                    case DataRecordSizingMode.SizableSynchronized:
                        return true;
                    default:
                        return false;
                }
            }

            // JJD 08/28/08 - Static Record support
            // Restructured logic to check against fieldItem only instead of 
            // resizeElement.ResizeContext

            // JJD 08/28/08 - Static Record support
            // Check for ability to size fields
            if (false == view.IsLogicalFieldWidthResizingAllowed)
                return false;

            // check of if the field can be resized
            if (false == fieldItem.AllowResizeResolved)
                return false;

            switch (fl.FieldResizingAreaResolved)
            {
                case FieldResizingArea.CellsOnly:
                    if (resizableItem is CellValuePresenter == false)
                        return false;
                    break;
                case FieldResizingArea.LabelsOnly:
                    // SSP 5/20/09 - NAS9.2 Fields with Cell Presenters support
                    // Added LabelPresenter and FieldGroupLabelPresenter.
                    // 
					if (resizableItem is LabelPresenter == false && resizableItem is FieldGroupLabelPresenter == false)
                        return false;
                    break;
                default:
                    break;
            }

            // SSP 4/26/11 TFS62979
            // Added the IsAutoFitWidth for the horizontal fields layout.
            // 
            if (( resizeInXAxis && fl.IsAutoFitWidth ) || ( !resizeInXAxis && fl.IsAutoFitHeight ))
            {
                FrameworkElement resizeArea = ((IResizeHost)this).GetResizeAreaForItem(resizableItem);
                ResizeConstraints constraints = new ResizeConstraints(null, resizeArea, resizeInXAxis);

                ((IResizeHost)this).InitializeResizeConstraints(resizeArea, resizableItem, constraints);

                bool isFixed = constraints.MinExtent == constraints.MaxExtent;

                if (isFixed)
                    return false;
            }

            return true;
        }

        #endregion //CanResize

        #region GetResizeAreaForItem

        FrameworkElement IResizeHost.GetResizeAreaForItem(FrameworkElement resizableItem)
        {
			System.Windows.Controls.Panel panel = this.CurrentPanel;
			if (panel != null)
			{
				ScrollContentPresenter scp = Utilities.GetAncestorFromType(panel, typeof(ScrollContentPresenter), false, this) as ScrollContentPresenter;
				if (scp != null)
					return scp;
			}

            return this;
        }

        #endregion //GetResizeAreaForItem

        #region GetResizeCursor

        // Added IResizeHost.GetResizeCursor.
        // 
        Cursor IResizeHost.GetResizeCursor(FrameworkElement resizableItem, bool resizeInXAxis, Cursor cursor)
        {
            return cursor;
        }

        #endregion //GetResizeCursor

        #region InitializeResizeConstraints

        void IResizeHost.InitializeResizeConstraints(FrameworkElement resizeArea, FrameworkElement resizableItem, ResizeConstraints constraints)
        {
			_initialResizeIsPending = true;

            // JJD 5/13/08 - BR32897 - Track non-perpendicular resizing
            // By default we do NOT resize while dragging
            constraints.ResizeWhileDragging = false;

            if (resizableItem is CardViewCard)
            {
                CardViewPanel panel = CurrentPanel as CardViewPanel;

                if (null == panel)
                    return;

                ScrollContentPresenter scp = Utilities.GetAncestorFromType(resizableItem, typeof(ScrollContentPresenter), true) as ScrollContentPresenter;

                CardViewSettings viewSettings = panel.ViewSettings;

                // calculate the max width or height dimensions
                Point ptStart = resizableItem.TranslatePoint(new Point(0, 0), panel);

                const double kdMinDimension = 50.0;

                if (constraints.ResizeInXAxis)
                {
                    double dDesiredWidth = double.IsNaN(resizableItem.DesiredSize.Width)
                        ? kdMinDimension
                        : Math.Min(kdMinDimension, resizableItem.DesiredSize.Width);

                    constraints.MinExtent = Math.Max(dDesiredWidth, resizableItem.MinWidth);

                    // JJD 1/02/09 - TFS12693
                    // Use the scp's size if there is one since its dimensions are what is visible.
                    // Otherwise use the panel size.
                    double dMaxWidth = scp != null
                        ? scp.ActualWidth
                        : panel.ActualWidth;

                    constraints.MaxExtent = dMaxWidth - (viewSettings.Padding.Left + viewSettings.Padding.Right + ptStart.X) - 4;
                }
                else
                {
                    double dDesiredHeight = double.IsNaN(resizableItem.DesiredSize.Height)
                        ? kdMinDimension
                        : Math.Min(kdMinDimension, resizableItem.DesiredSize.Height);

                    constraints.MinExtent = Math.Max(dDesiredHeight, resizableItem.MinHeight);

                    // JJD 1/02/09 - TFS12693
                    // Use the scp's size if there is one since its dimensions are what is visible.
                    // Otherwise use the panel size.
                    double dMaxHeight = scp != null
                        ? scp.ActualHeight
                        : panel.ActualHeight;

                    constraints.MaxExtent = dMaxHeight - (viewSettings.Padding.Top + viewSettings.Padding.Bottom + ptStart.Y) - 4;
                }

                return;
            }

            Infragistics.Windows.Controls.ResizingMode resizingMode = Infragistics.Windows.Controls.ResizingMode.Default;

            IResizableElement resizeElement = resizableItem as IResizableElement;

            if ( resizeElement != null )
            {
                FieldItem fieldItem = resizeElement.ResizeContext as FieldItem;

                // JJD 08/28/08 - Static Record support
                // Look for resize on record
                Record record = resizeElement.ResizeContext as Record;

                // JJD 08/28/08 - Static Record support 
                // Moved logic from outside of this method
                FieldLayout fl = null != fieldItem ? fieldItem.Owner : null != record ? record.FieldLayout : null;

                if (null != fl)
                {
                    resizingMode = fl.ResizingModeResolved;

                    // JJD 08/28/08 - Static Record support 
                    // Moved logic from outside of this method
                    VirtualizingDataRecordCellPanel cellPanel = DataPresenterBase.GetCellPanelForResize(resizableItem, record);
                    if ( null != cellPanel)
                    {

                        bool isLabel = resizableItem is LabelPresenter || resizableItem is FieldGroupLabelPresenter;

                        FieldGridBagLayoutManager fglm = cellPanel.GetResizeLayoutManager();

                        // JJD 08/28/08 - Static Record support 
                        // Get the field from the fglm if the record if on that is being resized
                        if ( null != record && null == fieldItem )
                            fieldItem = GetFieldForRecordResize(fglm);

                        // get the layout item that they need resizing on
                        FieldLayoutItemBase resizableItemBase = null != fieldItem 
                            ? fglm.GetLayoutItem(fieldItem, isLabel)
                            : null;

                        if (null != resizableItemBase)
                        {
                            IList<FieldLayoutItemBase> resizableItems = this.GetAllResizableFieldItems(cellPanel, fieldItem, isLabel, constraints.ResizeInXAxis, false);

                            Rect size = new Rect(cellPanel.LayoutManagerSize);

                            // SSP 5/20/09 - NAS9.2 Fields with Cell Presenters support
                            // Get the resize range from the layout manager.
                            // 
                            bool temporarilyHookUpPanelRef = null == fglm.CellPanel;
                            if ( temporarilyHookUpPanelRef )
                            {
                                fglm.InitializePanelReference( cellPanel );
                                cellPanel.InitializeCachedDimensions( );
                                // Explicitly invalidate the layout thereby initializing a new layout pass.
                                // This is necessary because during the initialization it may pending
                                // auto sizing or something, whatever, it will give us the most accurate
                                // and up to date information.
                                fglm.InvalidateLayout( );
                            }

                            fl.TemplateDataRecordCache.Verify();
                            fglm.VerifyLayout( );
                            
                            double minOffset, maxOffset, maxLeftOffset, maxRightOffset;

                            fglm.GetResizeRange(
                                CalcSizeLayoutContainer.Instance, size, resizableItemBase,
                                out minOffset, out maxOffset, out maxLeftOffset, out maxRightOffset,
                                fl.IsGridBagAutoFitWidth, fl.IsGridBagAutoFitHeight,
                                FieldGridBagLayoutManager.ConvertLayoutItems( resizableItems ) );

                            if ( temporarilyHookUpPanelRef )
                            {
                                cellPanel.ReleaseCachedDimensions( );
                                fglm.InitializePanelReference( null );
                            }

                            if ( constraints.ResizeInXAxis )
                            {
                                constraints.MinExtent = Math.Min(resizableItem.ActualWidth - minOffset,
                                    resizableItem.ActualWidth);
                                constraints.MaxExtent = Math.Max(
                                    resizableItem.ActualWidth + maxOffset, resizableItem.ActualWidth );
                            }
                            else
                            {
                                constraints.MinExtent = Math.Min(resizableItem.ActualHeight - maxLeftOffset,
                                    resizableItem.ActualHeight );
                                constraints.MaxExtent = Math.Max(
                                    resizableItem.ActualHeight + maxRightOffset, resizableItem.ActualHeight );
                            }

                            #region FixedFields

                            ConstrainFixedFieldMaxExtent( resizableItem, constraints, fieldItem, cellPanel );

                            #endregion // FixedFields
                        }
                    }
                }
            }

            switch (resizingMode)
            {
                    // allow resizing when mouse is up
                case Infragistics.Windows.Controls.ResizingMode.Deferred:
                    {
                        constraints.ResizeWhileDragging = false;
                    }
                    break;
                    // allow resizing while mouse is being dragged
                case Infragistics.Windows.Controls.ResizingMode.Immediate:
                    {
                        constraints.ResizeWhileDragging = true;
                    }
                    break;

                default:
                    {
                        // leave set to false - default behavior
                    }
                    break;
            }
        }

        #endregion //InitializeResizeConstraints

        #region RootElement

        FrameworkElement IResizeHost.RootElement
        {
            get { return this; }
        }

        #endregion //RootElement

        #region RemoveResizerBar

        void IResizeHost.RemoveResizerBar(FrameworkElement resizerBar)
        {
            this.RemoveVisualChild(resizerBar);
            this._resizerBar = null;
        }

        #endregion //RemoveResizerBar

        #region Resize

        void IResizeHost.Resize(FrameworkElement resizableItem, bool resizeInXAxis, double delta)
        {
            if (null == resizableItem || delta == 0)
                return;

            IResizableElement resizeElement = resizableItem as IResizableElement;

            if (null == resizeElement)
                return;

            // JJD 08/05/10 - TFS41120 - Test OM
            // Handle CardViewPresenter seperately and return after we set the size
            if (resizableItem is CardViewCard)
            {
                CardView view = this.CurrentViewInternal as CardView;

                if (null != view)
                {
                    if (resizeInXAxis)
                        view.ViewSettings.CardWidth = resizableItem.ActualWidth + delta;
                    else
                        view.ViewSettings.CardHeight = resizableItem.ActualHeight + delta;
                }

                return;
            }

            FieldItem fieldItem = resizeElement.ResizeContext as FieldItem;

            // JJD 08/28/08 - Static Record support
            Record record = resizeElement.ResizeContext as Record;

            if (null == fieldItem ||
                null == fieldItem.Owner)
            {
                // JJD 08/28/08 - Added support for static record resizing
                if (null == record)
                    return;
            }

            // JJD 08/28/08 - Static Record support
            // Get the field layout
            FieldLayout fl = null != record ? record.FieldLayout : fieldItem.Owner;

            bool isLabel = resizableItem is LabelPresenter || resizableItem is FieldGroupLabelPresenter;

            // JJD 08/28/08 - Static Record support
            bool resizeDimIsFieldDim = resizeInXAxis
                    ? fl.IsHorizontal
                    : !fl.IsHorizontal;

            VirtualizingDataRecordCellPanel cellPanel = DataPresenterBase.GetCellPanelForResize(resizableItem, record);

            if (null == cellPanel)
                return;

			// --------------------------------------------
			// JJD 08/28/08 - Static Record support
			// Examine which dimension is being resized and 
			// make sure we are allowed to size in that dimension
			if ((isLabel || false == resizeDimIsFieldDim) && false == this.VerifyOperationIsAllowed(UIOperation.FieldResizing))
			    return;

			if (resizeDimIsFieldDim && false == this.VerifyOperationIsAllowed(UIOperation.RecordResizing))
			    return;
			// ---------------------------------------------

			FieldGridBagLayoutManager fglm = cellPanel.GetResizeLayoutManager();

			// JJD 08/28/08 - Static Record support 
			// If resizing a record get the field from the fglm 
			if ( null != record && null == fieldItem )
			    fieldItem = GetFieldForRecordResize(fglm);

			// get the layout item that they need resizing on
			FieldLayoutItemBase resizableItemBase = fglm.GetLayoutItem( fieldItem, isLabel );

			// SSP 5/20/09 - NAS9.2 Fields with Cell Presenters support
			// 
			Record recordWhoseCellIsBeingResized = null;

			if ( null != resizableItemBase )
			{
				Rect panelSize = new Rect( cellPanel.LayoutManagerSize );

				// add in the extra incremental width area
				// JJD 08/28/08 - Static Record support
				// Only extend the panelsize in the width dimension
				// SSP 5/20/09 - NAS9.2 Fields with Cell Presenters support
				// 
				if ( fl.AutoFitModeResolved == AutoFitMode.ExtendLastField )
					panelSize = new Rect( panelSize.X, panelSize.Y,
						!fl.IsGridBagAutoFitWidth ? double.PositiveInfinity : panelSize.Width,
						!fl.IsGridBagAutoFitHeight ? double.PositiveInfinity : panelSize.Height );

				object layoutContainer = panelSize;

				CellValuePresenter cellValuePresenter = null;

				bool panelInitialized = false;

				if ( !isLabel && resizeDimIsFieldDim )
				{
					cellValuePresenter = resizableItem as CellValuePresenter;
					if ( null == cellValuePresenter )
						cellValuePresenter = Utilities.GetDescendantFromType( (DependencyObject)resizableItem, typeof( CellValuePresenter ), true ) as CellValuePresenter;

					if ( null == record && null != cellValuePresenter )
						record = cellValuePresenter.Record;

					if ( null == record )
						return;

					if ( GridUtilities.IsVariableHeightRecordMode( resizableItemBase.RecordSizingMode ) )
					{
						// If in the variable height records mode, get the fglm of the record whose cell is
						// being resized seeing as the cell's layout manager affect all the cell layout managers
						// in the record.
						// 
						recordWhoseCellIsBeingResized = record;
						fglm = recordWhoseCellIsBeingResized.GetLayoutManager( true );
						resizableItemBase = fglm.GetLayoutItem( fieldItem, isLabel );
						if ( null == resizableItemBase )
							return;
						panelInitialized = true;
						fglm.InitializePanelReference( cellPanel );
						cellPanel.InitializeCachedDimensions( );
						// Explicitly invalidate the layout thereby initializing a new layout pass.
						// This is necessary because during the initialization it may pending
						// auto sizing or something, whatever, it will give us the most accurate
						// and up to date information.
						fglm.InvalidateLayout( );
						// Also perform the layout.
						fglm.LayoutContainer( CalcSizeLayoutContainer.Instance, layoutContainer );
					}
				}

				IList<FieldLayoutItemBase> resizableItems = GetAllResizableFieldItems( cellPanel, fieldItem, isLabel, resizeInXAxis, false );

				Dictionary<ILayoutItem, bool> ignoreMinSizes = null, ignoreMaxSizes = null;

				Dictionary<ILayoutItem, Size> itemSizes = fglm.ResizeItem( CalcSizeLayoutContainer.Instance, layoutContainer, 
					resizableItemBase, 
					resizeInXAxis ? delta : 0, resizeInXAxis ? 0 : delta, 
					fl.IsGridBagAutoFitWidth, fl.IsGridBagAutoFitHeight,
					FieldGridBagLayoutManager.ConvertLayoutItems( resizableItems ),
					ref ignoreMinSizes, ref ignoreMaxSizes );

				// MM 12/20/10 TFS61858 - Store the _initialResizeIsPending flag to check below
				// before we set to false.
				bool initialResizeIsPending = _initialResizeIsPending;

				_initialResizeIsPending = false;

				if ( panelInitialized )
				{
					cellPanel.ReleaseCachedDimensions( );
					fglm.InitializePanelReference( null );
				}
				
				fglm.ResizeItems(itemSizes, resizeInXAxis, recordWhoseCellIsBeingResized, initialResizeIsPending, ItemSizeType.UserSize, resizeInXAxis ? ignoreMinSizes : ignoreMaxSizes );
			}
        }

        #endregion //Resize

        #endregion //Implementation of IResizeHost

        #region Implementation of ISelectionHost

        #region RootElement

        System.Windows.FrameworkElement ISelectionHost.RootElement
        {
            get { return this; }
        }

        #endregion //RootElement

        #region ActivateItem

        bool ISelectionHost.ActivateItem(ISelectableItem item, bool preventScrollItemIntoView)
        {
			this.VerifyPivots();

            _bypassScrollIntoView = preventScrollItemIntoView;

			if (item != _itemPendingScrollItemIntoView)
				_itemPendingScrollItemIntoView = _bypassScrollIntoView ? item : null;

            try
            {
				Cell cell = item as Cell;

				if (cell != null)
				{
					// verify that we are hosing it
					if (cell.DataPresenter != this)
						return false;

					if (cell.Record != this.ActiveRecord)
						this.ActiveRecord = cell.Record;

					if (cell.Record == this.ActiveRecord)
						this.ActiveCell = cell;

					return this.ActiveCell == cell;
				}

				Record record = item as Record;

				if (record != null)
				{
					// verify that we are hosing it
					if (record.DataPresenter != this)
						return false;

					this.ActiveRecord = record;

					return this.ActiveRecord == record;
        }

				Field field = item as Field;

				if (field != null)
				{
					// SSP 12/15/08
					// Selecting/activating a field doesn't really do anything right now other than
					// bringing it into view.
					// 
					this.BringFieldIntoView(field);
					return true;
        }
            }
            finally
            {
                _bypassScrollIntoView = false;
            }

            return false;
        }

        #endregion //ActivateItem

        #region ClearSnapshot

        void ISelectionHost.ClearSnapshot()
        {
            this.SelectionSnapshot.SetCells(null);
            this.SelectionSnapshot.SetFields(null);
            this.SelectionSnapshot.SetRecords(null);
        }

        #endregion ClearSnapshot

        #region DeselectItem

        bool ISelectionHost.DeselectItem(ISelectableItem item)
        {
            return this.InternalSelectItem(item, false, false);
        }

        #endregion //DeselectItem

        #region DeselectRange

        bool ISelectionHost.DeselectRange(ISelectableItem item)
        {
            return this.InternalSelectRange(item, false, false);
        }

        #endregion //DeselectRange

        #region DoAutoScrollHorizontal

        void ISelectionHost.DoAutoScrollHorizontal(ISelectableItem item, ScrollDirection direction, ScrollSpeed speed)
        {
            Panel panel = this.CurrentPanel as Panel;

            if (panel is System.Windows.Controls.Primitives.IScrollInfo == false)
                return;

            IScrollInfo panelScrollInfo = (IScrollInfo)panel;

            ViewBase view = this.CurrentViewInternal;

            // exit if the panel doesn't have a logical orientation
            if (false == view.HasLogicalOrientation)
                return;

            double delta;
            double scrollFactor;

            // JJD 12/20/10 - TFS60888 - Added support for calculating the scroll offset factor while 
            // dragging. Scroll by records when the records are laid out horizontally; otherwise
            // scroll by pixels.
            if ( view.LogicalOrientation == Orientation.Horizontal )
                scrollFactor = CalculateScrollOffsetFactorInRecords(speed, panelScrollInfo.ViewportWidth);
            else
                scrollFactor = CalculateScrollOffsetFactorInPixels(speed, panelScrollInfo.ViewportWidth);

            if (direction == ScrollDirection.Forward )
                delta = 1.0;
            else
                delta = -1.0;

            delta *= scrollFactor;

            panelScrollInfo.SetHorizontalOffset(Math.Max(Math.Min(panelScrollInfo.HorizontalOffset + delta, panelScrollInfo.ExtentWidth - panelScrollInfo.ViewportWidth), 0));

            if (view.LogicalOrientation != Orientation.Horizontal)
                this.UpdateLayout();
        }

        #endregion //DoAutoScrollHorizontal

        #region DoAutoScrollVertical

        void ISelectionHost.DoAutoScrollVertical(ISelectableItem item, ScrollDirection direction, ScrollSpeed speed)
        {
            Panel panel = this.CurrentPanel as Panel;

            if (panel is System.Windows.Controls.Primitives.IScrollInfo == false)
                return;

            IScrollInfo panelScrollInfo = (IScrollInfo)panel;

            ViewBase view = this.CurrentViewInternal;

            // exit if the panel doesn't have a logical orientation
            if (false == view.HasLogicalOrientation)
                return;

            double delta;
            double scrollFactor;

            // JJD 12/20/10 - TFS60888 - Added support for calculating the scroll offset factor while 
            // dragging. Scroll by records when the records are laid out vertically; otherwise
            // scroll by pixels.
            if ( view.LogicalOrientation == Orientation.Vertical )
                scrollFactor = CalculateScrollOffsetFactorInRecords(speed, panelScrollInfo.ViewportHeight);
            else
                scrollFactor = CalculateScrollOffsetFactorInPixels(speed, panelScrollInfo.ViewportHeight);

            if (direction == ScrollDirection.Forward )
                delta = 1.0;
            else
                delta = -1.0;

            delta *= scrollFactor;

            panelScrollInfo.SetVerticalOffset(Math.Max(Math.Min(panelScrollInfo.VerticalOffset + delta, panelScrollInfo.ExtentHeight - panelScrollInfo.ViewportHeight), 0));

            if (view.LogicalOrientation != Orientation.Vertical)
                this.UpdateLayout();
        }

        #endregion //DoAutoScrollVertical

        #region EnterSnakingMode

        void ISelectionHost.EnterSnakingMode(ISelectableItem item)
        {
            Cell cell = item as Cell;
            if (cell == null)
                return;

            ISelectableItem pivotItem = ((ISelectionHost)this).GetPivotItem(item);

            Cell pivotCell = pivotItem as Cell;
            if (pivotCell == null)
                return;

			if (this.CurrentViewInternal == null)
				return;

            if (pivotCell.IsOnSameTier(cell, this.CurrentViewInternal.LogicalOrientation))
            {
                _snaking = false;
                return;
            }

            _snaking = true;
        }

        #endregion //EnterSnakingMode

        #region GetAutoScrollInfo

        AutoScrollInfo ISelectionHost.GetAutoScrollInfo(ISelectableItem item)
        {
            IScrollInfo scrollInfo = this.CurrentPanel as IScrollInfo;

            ViewBase view = this.CurrentViewInternal;

            // check to see if the panel is a IScrollInfo and the view has a logical orientation
            if (null == scrollInfo || false == view.HasLogicalOrientation)
                return new AutoScrollInfo(this, false, false, false, false);

            bool canScrollDown = scrollInfo.CanVerticallyScroll && (scrollInfo.VerticalOffset + scrollInfo.ViewportHeight < scrollInfo.ExtentHeight);
            bool canScrollUp = scrollInfo.CanVerticallyScroll && (scrollInfo.VerticalOffset > 0);
            bool canScrollRight = scrollInfo.CanHorizontallyScroll && (scrollInfo.HorizontalOffset + scrollInfo.ViewportWidth < scrollInfo.ExtentWidth);
            bool canScrollLeft = scrollInfo.CanHorizontallyScroll && (scrollInfo.HorizontalOffset > 0);

            if (view.LogicalOrientation == Orientation.Vertical)
            {
                // JJD 12/18/07
                // Records scoll vertically only
                if (item is Record)
                {
                    canScrollLeft = false;
                    canScrollRight = false;
                }
                else
                {
                    if (item is Field)
                    {
                        // JJD 12/18/07
                        // Fields scoll horizontally only
                        canScrollDown = false;
                        canScrollUp = false;
                    }
                }
            }
            else
            {
                // JJD 12/08/07
                // Records scoll horizontally only
                if (item is Record)
                {
                    canScrollDown = false;
                    canScrollUp = false;
                }
                else
                {
                    if (item is Field)
                    {
                        // JJD 12/18/07
                        // Fields scoll vertically only
                        canScrollLeft = false;
                        canScrollRight = false;
                    }
                }
            }

            AutoScrollInfo autoScrollInfo = new AutoScrollInfo(this, canScrollDown, canScrollLeft, canScrollRight, canScrollUp);

            // SSP 6/18/09 
            // If fixed fields are enabled, we need to set AdjustScrollInfoCallback to account
            // for the fixed fields since the scrollable area is now different and smaller.
            // 
            if ( canScrollDown || canScrollLeft || canScrollRight || canScrollUp )
                autoScrollInfo.AdjustScrollInfoCallback = new AdjustScrollInfoCallback( _fixedScrollHelper.AdjustScrollInfoCallback );

            return autoScrollInfo;
        }

        #endregion //GetAutoScrollInfo

        #region GetNearestCompatibleItem

        ISelectableItem ISelectionHost.GetNearestCompatibleItem(ISelectableItem item, MouseEventArgs e)
        {
			this.VerifyPivots();

            // verify we have a valid item first
            if (null == item)
                return null;

            Point pt = e.MouseDevice.GetPosition(this);

            if (false == _selectionPoint.HasValue)
                _selectionPoint = pt;

            DependencyObject mouseDownElement = InputHitTest(pt) as DependencyObject;

            RecordPresenter recordPresenter = null;

            // try to get the target item in the direct hit line
            if (null != mouseDownElement)
            {
                ISelectableElement selectableElement = this.GetCompatibleSelectableElement(item, mouseDownElement);

                // SSP 5/31/08 - BR33428
                // Call into the fixed scroll helper to determine the nearest compatible item
                // in the fixed cell area, if applicable. The _fixedScrollHelper.VerifyNearestCompatibleItem
                // method does nothing if there is no fixed cell element in the hit tested hierarchy.
                // 
                selectableElement = _fixedScrollHelper.VerifyNearestCompatibleItem( selectableElement, item, e );

                if ( selectableElement != null )
                    return selectableElement.SelectableItem;

                recordPresenter = Utilities.GetAncestorFromType( mouseDownElement as Visual, typeof( RecordPresenter ), true, this ) as RecordPresenter;

                // Ignore selection change if it's happening on a fixed cell splitter. We are 
                // returning the nearest compatible cell. So if there is a splitter between them
                // ignore the selection change.
                // 
                if ( recordPresenter != null && item is Cell && null != Utilities.GetAncestorFromType( mouseDownElement as Visual, typeof( FixedFieldSplitter ), true, recordPresenter ) )
                    return null;

                if ( recordPresenter != null )
                {
                    // SSP 6/2/09 TFS17196
                    // If the mouse drag is happening over a fixed record area, then to determine the 
                    // nearest compatible record also look in the record area that the mouse is not over.
                    // For example, if the mouse is over the fixed bottom area, then look in the scrolling 
                    // area to determine the nearest compatible record instead of just looking into the
                    // scrolling area.
                    // 
                    // ----------------------------------------------------------------------------------
                    FixedRecordLocationInternal record_area = recordPresenter.Record.FixedRecordLocationOverride;

                    if ( FixedRecordLocationInternal.Top == record_area || FixedRecordLocationInternal.Bottom == record_area )
                    {
                        ISelectableItem compRecordItem = FindNearesScrollableCompatibleRecord( 
                            FixedRecordLocationInternal.Top == record_area, item, ref recordPresenter );

                        if ( null != compRecordItem )
                            return compRecordItem;
                    }
                    // ----------------------------------------------------------------------------------

                    if ( item is Record )
                        return null;

                    // SSP 4/23/09 TFS16707
                    // Given a cell, only look in the same level record presenters.
                    //
                    if ( item is Cell && ! ((Cell)item).Record.IsSiblingOf( recordPresenter.Record ) )
                        return GetNearestCompatibleCell( item, pt );

                    if ( item is Field )
                    {
                        if ( ((Field)item).Owner != recordPresenter.Record.FieldLayout )
                            return null;

                        return GetNearestCompatibleField( item, pt, recordPresenter ) as Field;
                    }
                }

                recordPresenter = GetCompatibleRecordPresenter( item, mouseDownElement );
            }

			if (item is Cell)
			{
				return GetNearestCompatibleCell(item, pt);
			}

            if ( item is Field )
            {
                // Pass null to indicate that we didn't look for peers in the same record presenter.
                return GetNearestCompatibleField( item, pt, null ) as Field;
            }
            
			if (null == recordPresenter)
				recordPresenter = GetNearestCompatibleRecordPresenter(item, pt);

            if (null == recordPresenter)
                return null;

            if (item is Record)
                return recordPresenter.Record;

            return null;
        }

        #endregion //GetNearestCompatibleItem

        #region GetPivotItem

        ISelectableItem ISelectionHost.GetPivotItem(ISelectableItem item)
        {
			this.VerifyPivots();

            if (item is Cell)
                return this._pivotCell;

            if (item is Record)
                return this._pivotRecord;

            if (item is Field)
                return this._pivotField;

            return null;
        }

        #endregion //GetPivotItem

        #endregion //Implementation of ISelectionHost
        #endregion //Methods

	}
}
