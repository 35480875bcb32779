/*
 * Draws the connecting tree lines of a tree-style grid as a non-interactive adorner over a record
 * panel, limited to one group of record presenters chosen by Area. ArrangeOverride clips the
 * adorner to the column of the first tree cell, from its top down to the last ordinary record or
 * the first bottom-fixed record, and cuts out any summary rows that overlap. OnRender walks the
 * presenters in display order, forward when children come after their parent and backward
 * otherwise. It keeps a stack with one open vertical line per nesting depth and a per-depth list
 * of where those lines must stop. IsLineContinuationRequired decides whether lines run past the
 * first or last presenter. Settings, pen and horizontal offset are read through delegates on every
 * pass, so changes take effect at the next arrange or render.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Infragistics.Windows.Internal;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// This element renders the tree lines that are displayed when a <see cref="TreeViewSettings"/>
    /// is used as the <see cref="GridViewSettingsBase"/> 
    /// </summary>
    internal class TreeLineRenderer : AdornerEx
    {
        #region Member Variables

        /// <summary>
        /// Clip rectangle applied by the last arrange. Rect.Empty means no clip is set, so
        /// ArrangeOverride clears the Clip property only once after the tree cell disappears, not
        /// on every pass.
        /// </summary>
        private Rect _lastClipRect = Rect.Empty;
        private Panel _panel;
        private DataPresenterBase _presenter;

        /// <summary>
        /// Read on every arrange and render. Only a TreeViewSettings whose TreeLineVisibility is
        /// Visible leads to clipping or drawing.
        /// </summary>
        private Func<GridViewSettingsBase> _settingsFunc;
        /// <summary>
        /// A null pen makes OnRender draw nothing.
        /// </summary>
        private Func<Pen> _penFunc;
        /// <summary>
        /// Added to each expander's X position in OnRender. Y positions are not offset.
        /// </summary>
        private Func<double> _horizontalOffsetFunc;

        /// <summary>
        /// Selects where presenters come from, how the clip bottom is found, and whether lines
        /// continue beyond the first or last presenter.
        /// </summary>
        private Area _area; 

        #endregion // Member Variables

        #region Constructor

        static TreeLineRenderer()
        {
            // Turning hit testing off for the type lets mouse input reach the records under the
            // lines.
            IsHitTestVisibleProperty.OverrideMetadata(typeof(TreeLineRenderer), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));
        }

        /// <summary>
        /// The delegates are stored, not invoked, so their values are fetched fresh on each layout
        /// and render pass.
        /// </summary>
        internal TreeLineRenderer(Panel panel, DataPresenterBase presenter, Area area,
            Func<GridViewSettingsBase> settingsFunc, 
            Func<Pen> penFunc,
            Func<double> horizontalOffsetFunc)
            : base(panel)
        {
            _panel = panel;
            _presenter = presenter;
            _area = area;
            _settingsFunc = settingsFunc;
            _penFunc = penFunc;
            _horizontalOffsetFunc = horizontalOffsetFunc;
        }

        #endregion // Constructor

        #region Arrange

        /// <summary>
        /// Sets Clip on every arrange where a tree cell is found. When the tree-line settings are
        /// off, it returns before touching Clip, so any earlier clip stays in place.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            Size result = base.ArrangeOverride(finalSize);

            TreeViewSettings settings = this._settingsFunc() as TreeViewSettings;
            if (settings == null || settings.TreeLineVisibility != Visibility.Visible)
                return result;

            if (this._presenter == null)
                return result;

            RecordPresenter panelRecordPresenter = null;
            TreeCellValuePresenter panelTreeCellValuePresenter = null;

            RecordPresenter lastRecordPresenter = null;
            List<RecordPresenter> disjointedSummaryRPs = null;

            // Finds the first ordinary record presenter whose expander sits in a
            // TreeCellValuePresenter; that cell defines the clip column. It also remembers the
            // last ordinary presenter and collects summary presenters. For Area.All the loop stops
            // at the first match, because the last presenter is not used for that area.
            foreach (RecordPresenter rp in this.GetRecordPresenters())
            {
                // A header record presenter does not have a tree expander
                if (rp.IsHeaderRecord)
                    continue;

                Record record = rp.Record;

                // Null and special records get no tree lines. Only summary records among them are
                // kept, so their rows can be excluded from the clip.
                if (null == record || record.IsSpecialRecord)
                {
                    // Track disjointed summary record presenters so we can clip around them later
                    //
                    if (null != record && record.RecordType == RecordType.SummaryRecord)
                    {
                        if (disjointedSummaryRPs == null)
                            disjointedSummaryRPs = new List<RecordPresenter>();

                        disjointedSummaryRPs.Add(rp);
                    }
                }
                else
                {
                    // Updated for every ordinary record, with or without an expander. After the
                    // loop it holds the lowest one in enumeration order.
                    lastRecordPresenter = rp;

                    FrameworkElement treeExpander = rp.TreeExpander;
                    if (null != treeExpander)
                    {
                        // The tree cell that hosts the expander is looked up from the expander.
                        // Only the first one found is used.
                        TreeCellValuePresenter tcvp = Utilities.GetAncestorFromType(treeExpander, typeof(TreeCellValuePresenter), true, rp) as TreeCellValuePresenter;
                        if (null == panelTreeCellValuePresenter)
                        {
                            panelTreeCellValuePresenter = tcvp;
                            if (panelTreeCellValuePresenter != null)
                            {
                                panelRecordPresenter = rp;

                                if (_area == Area.All)
                                    break;
                            }
                        }
                    }
                }
            }

            // If no tree cell was found, the code falls through to clearing any earlier clip.
            if (null != panelTreeCellValuePresenter)
            {
                // Top-left corner of the tree cell in panel coordinates. Its Y is the default top
                // of the clip.
                Point startPoint = panelTreeCellValuePresenter.TranslatePoint(new Point(0.0, 0.0), this._panel);

                double height = startPoint.Y;

                // Track the bottom of the header record within the presenter and adjust
                // the height accordingly
                //
                if (panelRecordPresenter.HasHeaderContent)
                {
                    // When the record also shows header content, the clip top moves to the
                    // record's content site, so lines are not drawn over the header part.
                    FrameworkElement headerElement = panelRecordPresenter.GetRecordContentSite();

                    if (null != headerElement)
                    {
                        Point headerRecordBottomPoint = headerElement.TranslatePoint(new Point(0.0, 0.0), _panel);

                        height = headerRecordBottomPoint.Y;
                    }
                }

                // Despite its name, bottom holds the clip height. By default it runs to the
                // panel's bottom edge: a panel height of 400 with a top of 30 gives 370.
                double bottom = this._panel.ActualHeight - height;

                // For every area except All, the clip ends at the bottom of the last ordinary
                // record. A content bottom at Y 250 with a top of 30 gives a height of 220.
                if (null != lastRecordPresenter && this._area != Area.All)
                {
                    // Falls back to the presenter itself when it has no content site.
                    FrameworkElement element = lastRecordPresenter.GetRecordContentSite() ?? lastRecordPresenter as FrameworkElement;
                    Point endPoint = element.TranslatePoint(new Point(0.0, element.ActualHeight), _panel);
                    bottom = endPoint.Y - height;
                }

                switch (this._area)
                {
                    // The vertical line cannot go below the first record fixed on the bottom.
                    case Area.ScrollableOnly:
                        // Only the first bottom-fixed presenter is considered, because of the
                        // break. Its top caps the height: with that top at Y 300 and a clip top of
                        // 30, the height becomes min(220, 270), which is 220.
                        foreach (var fixedRecordPresenter in this.GetFixedRecordPresenters(false))
                        {
                            Point fixedRecordPresenterStartPoint = fixedRecordPresenter.TranslatePoint(new Point(0.0, 0.0), this._panel);

                            double fixedRecordPresenterBottom = fixedRecordPresenterStartPoint.Y - height;
                            bottom = Math.Min(bottom, fixedRecordPresenterBottom);
                            break;
                        }
                        break;
                }

                // Rect throws on a negative height. That case happens when the limiting element
                // lies above the clip top, so the height is clamped to 0.
                bottom = Math.Max(bottom, 0);

                Rect clipRect = new Rect(startPoint.X,
                    height,
                    panelTreeCellValuePresenter.ActualWidth,
                    bottom);

                // Save a copy of the clipping rect so it can be compared to the TreeCellValuePresenter's clip rect
                //
                this._lastClipRect = clipRect;

                Geometry cgeom = new RectangleGeometry(clipRect);

                if (disjointedSummaryRPs != null)
                {
                    // Each summary row whose rectangle overlaps the clip is subtracted from it, so
                    // tree lines never cross summary rows. startPoint is reused here because it is
                    // no longer needed.
                    foreach (RecordPresenter disjointedSummaryRP in disjointedSummaryRPs)
                    {
                        startPoint = disjointedSummaryRP.TranslatePoint(new Point(0.0, 0.0), this._panel);

                        Rect summaryRPRect = new Rect(startPoint, disjointedSummaryRP.RenderSize);
                        if (summaryRPRect.IntersectsWith(clipRect))
                        {
                            cgeom = Geometry.Combine(cgeom, new RectangleGeometry(summaryRPRect), GeometryCombineMode.Exclude, null);
                        }
                    }
                }

                this.Clip = cgeom;

                return result;
            }

            // Clears Clip only when one was set before, which avoids calling ClearValue on every
            // arrange.
            if (!this._lastClipRect.IsEmpty)
            {
                // Reset the clip rect to Rect.Empty and clear the Clip property
                //
                this._lastClipRect = Rect.Empty;
                this.ClearValue(ClipProperty);
            }

            return result;
        }

        #endregion // Arrange

        #region OnRender

        /// <summary>
        /// Draws vertical lines that join siblings and parents, plus a short horizontal stub to the
        /// right of each expander. Records with a visible expander start or continue lines at the
        /// expander's edge; records with a hidden expander end their line at the expander's center.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            TreeViewSettings settings = this._settingsFunc() as TreeViewSettings;
            if (settings == null || settings.TreeLineVisibility != Visibility.Visible)
                return;

            Pen pen = this._penFunc();
            if (null == pen)
                return;

            if (this._presenter == null)
                return;

            FieldLayout fl = this._presenter.DefaultFieldLayout;
            if (null == fl)
                return;

            // dpiFactor is the reciprocal of the horizontal device scale, which is the size of one
            // device pixel in layout units. A scale of 1.5 gives about 0.667.
            Matrix matrix = Utilities.GetDeviceMatrix(true, this);

            double dpiFactor = 1 / matrix.M11;

            if(dpiFactor != 1.0)
            {
                // The pen is replaced only when rounding changes its thickness and the rounded
                // value is at least one device pixel.
                double adjustedThickness = GridUtilities.RoundToIntegralDevicePixel(dpiFactor, pen.Thickness);

                if (adjustedThickness >= dpiFactor 
                    && adjustedThickness != pen.Thickness)
                {
                    // Changing a clone leaves the pen returned by the delegate unchanged. The copy
                    // is frozen once configured.
                    pen = pen.Clone();
                    pen.Thickness = adjustedThickness;
                    pen.Freeze();
                }
            }

            Thickness thicknessAdj = new Thickness(pen.Thickness);

            // A line thinner than one device pixel would not show, so nothing is drawn in that
            // case.
            if (thicknessAdj.Bottom < dpiFactor)
                return;

            // The indent is used only to place the lines of ancestors that lie outside the view.
            double indent = settings.IndentPerLevel;

            // Copied to a list so the presenters can be indexed in both directions.
            IList<RecordPresenter> rps = new List<RecordPresenter>(this.GetRecordPresenters());
            int count = rps.Count;

            // Stays null until the first record with an expander. Afterwards each entry is the
            // open line start for one depth, and the entry count equals the current depth plus
            // one.
            Stack<StackEntry> stack = null;
            // Indexed by depth. Holds the Y where a vertical line at that depth must stop, or NaN
            // when it is unknown.
            List<double> bottomYForDepths = new List<double>();

            bool calcTopLines = true;
            bool calcBottomLines = true;

            // The fixed-only areas start with no continuation. IsLineContinuationRequired ignores
            // this flag for those areas and checks expansion instead.
            switch (this._area)
            {
                case Area.TopFixedOnly:
                case Area.BottomFixedOnly:
                    calcTopLines = false;
                    calcBottomLines = false;
                    break;
            }

            // Top of the first ordinary presenter in list order. In backward mode, open lines at
            // the end run up to this Y, or to the header's bottom if a header is met.
            double firstRecordPresenterTopMidPointY = 0;
            bool childRecordsBelowParent = fl.ChildRecordsDisplayOrderResolved == ChildRecordsDisplayOrder.AfterParent;

            for (int i = 0; i < count; i++)
            {
                RecordPresenter rp = rps[i];

                // Skip the header
                if (rp.IsHeaderRecord)
                    continue;

                Record record = rp.Record;

                if (null == record || record.IsSpecialRecord)
                    continue;

                firstRecordPresenterTopMidPointY = rp.TranslatePoint(new Point(0, 0), this._panel).Y;
                break;
            }

            ViewableRecordCollection vrc = this._presenter.ViewableRecords;

            // Forward mode visits 0 to count-1. Backward mode visits count-1 down to 0; with a
            // count of 5 that is 4, 3, 2, 1, 0, stopping at -1.
            int startIndex = childRecordsBelowParent ? 0 : count - 1;
            int endIndex = childRecordsBelowParent ? count : -1;
            int increment = childRecordsBelowParent ? 1 : -1;
            int cValidRecords = 0;
            Record lastRecord = null;

            // Iterate through the currently visible RecordPresenters, those include fixed records, too.
            for (int index = startIndex; index != endIndex; index += increment)
            {
                RecordPresenter rp = rps[index];

                if (rp.IsHeaderRecord)
                {
                    // A header moves the backward-mode target to its bottom edge, so lines stop
                    // below the header.
                    firstRecordPresenterTopMidPointY = rp.TranslatePoint(new Point(0, 0), this._panel).Y + rp.ActualHeight;
                    continue;
                }

                Record record = rp.Record;

                if (null == record)
                    continue;

                // Set before the special-record check, so the last record used for bottom
                // continuation may be a special record.
                lastRecord = record;

                // Skip special records, they don't have tree lines
                if (record.IsSpecialRecord)
                    continue;

                FrameworkElement treeExpander = rp.TreeExpander;

                // Since GroupByRecords do not have treeExpanders continue if null
                //
                if (treeExpander == null)
                    continue;

                // Only records with visible expanders count. Bottom continuation is considered
                // only when at least one is found.
                bool expanderIsVisible = treeExpander.Visibility == Visibility.Visible;

                if (expanderIsVisible)
                    cValidRecords++;

                Point expanderMidPoint = treeExpander.TranslatePoint(new Point(0, 0), this._panel);

                double horOffset = this._horizontalOffsetFunc();
                expanderMidPoint.X += horOffset;

                // Despite its name, expanderMidPoint is the expander's top-left corner. For a
                // corner at (100, 40) and a size of 10 by 12: top is 40, bottom 52, center X 105
                // and center Y 46.
                double eh = treeExpander.ActualHeight;
                double ew = treeExpander.ActualWidth;
                double expanderTopPointY = expanderMidPoint.Y;
                double expanderBottomPointY = expanderMidPoint.Y + eh;
                double expanderMidPointX = expanderMidPoint.X + ew / 2;
                double expanderMidPointY = expanderMidPoint.Y + eh / 2;

                Point rpLocation = rp.TranslatePoint(new Point(0, 0), this._panel);
                double rpTopY = rpLocation.Y;
                double rpBottomY = rpTopY + rp.ActualHeight;

                // The nesting depth is used as the stack level.
                int depth = record.NestingDepthOfDataRcds;

                // If the stack is empty we are processing the first visible RecordPresenter on either the top or the bottom.
                // In either case we need to fill the stack with one entry for each level that we are behind.
                if (null == stack)
                {
                    // The first processed record decides whether lines also run from its edge
                    // toward records outside the view.
                    calcTopLines = this.IsLineContinuationRequired(calcTopLines, true, childRecordsBelowParent, vrc, record);

                    // Create a list of ancestors in such a way that we have every ancestor in reverse order.
                    List<Record> ancestors = new List<Record>();
                    // Climbs ParentDataRecord once per level, then reverses the list so the root
                    // comes first. At depth 2, [parent, grandparent] becomes [grandparent,
                    // parent].
                    Record parentRecord = record;
                    while (depth > ancestors.Count)
                    {
                        parentRecord = parentRecord.ParentDataRecord;
                        ancestors.Add(parentRecord);
                    }
                    ancestors.Reverse();

                    stack = new Stack<StackEntry>();

                    for (int j = 0; j < ancestors.Count; j++)
                    {
                        bottomYForDepths.Add(childRecordsBelowParent ? rpTopY : rpBottomY);
                        // Ancestor lines are placed one indent to the left per level. At depth 2
                        // with an indent of 15 and a center X of 105, they land at X 75 and then
                        // 90, both starting at the record's top.
                        stack.Push(new StackEntry(new Point(expanderMidPointX - indent * (depth - stack.Count), rpLocation.Y), ancestors[j], expanderIsVisible));
                    }
                    if (expanderIsVisible)
                    {
                        // The stub from the record edge to the expander is drawn only when lines
                        // continue beyond the view.
                        if (calcTopLines)
                            this.DrawLine(drawingContext, pen, dpiFactor, thicknessAdj, new Point(expanderMidPointX, childRecordsBelowParent ? rpTopY : rpBottomY), new Point(expanderMidPointX, childRecordsBelowParent ? expanderTopPointY : expanderBottomPointY));

                        stack.Push(new StackEntry(new Point(expanderMidPointX, childRecordsBelowParent ? expanderBottomPointY : expanderTopPointY), record, expanderIsVisible));
                    }
                    else
                    {
                        // With a hidden expander, the open line starts at the record edge and no
                        // stub is drawn.
                        stack.Push(new StackEntry(new Point(expanderMidPointX, childRecordsBelowParent ? rpTopY : rpBottomY), record, expanderIsVisible));
                    }
                }
                else
                {
                    // A depth below the stack size means a sibling of an open entry, or a record
                    // shallower than it. Otherwise the record is one level deeper and starts a new
                    // line.
                    if (depth < stack.Count)
                    {
                        // Pop items from the stack as long as the record is nested lower (or spacially higher)
                        // than the record on top of the stack.
                        while (stack.Count > depth + 1)
                        {
                            StackEntry entry = stack.Pop();
                            if (stack.Count < bottomYForDepths.Count)
                            {
                                double existingBottom = bottomYForDepths[stack.Count];
                                if (!Double.IsNaN(existingBottom))
                                {
                                    bool shouldConnect = childRecordsBelowParent ?
                                        existingBottom > entry._lineStartPoint.Y :
                                        existingBottom < entry._lineStartPoint.Y;
                                    if (shouldConnect)
                                    {
                                        this.DrawLine(drawingContext, pen, dpiFactor, thicknessAdj, entry._lineStartPoint, new Point(entry._lineStartPoint.X, existingBottom));
                                    }
                                }
                            }
                        }

                        // The entry at this depth belongs to the previous sibling. Drawing from it
                        // to this expander joins the siblings vertically.
                        StackEntry siblingEntry = stack.Pop();
                        if (expanderIsVisible)
                        {
                            this.DrawLine(drawingContext, pen, dpiFactor, thicknessAdj, siblingEntry._lineStartPoint, new Point(expanderMidPointX, childRecordsBelowParent ? expanderTopPointY : expanderBottomPointY));

                            stack.Push(new StackEntry(new Point(expanderMidPointX, childRecordsBelowParent ? expanderBottomPointY : expanderTopPointY), record, expanderIsVisible));
                        }
                        else
                        {
                            // With a hidden expander, the vertical line ends at the expander's
                            // center, forming the corner of an L with the horizontal stub.
                            this.DrawLine(drawingContext, pen, dpiFactor, thicknessAdj, siblingEntry._lineStartPoint, new Point(expanderMidPointX, expanderMidPointY));

                            stack.Push(new StackEntry(new Point(expanderMidPointX, expanderMidPointY), record, expanderIsVisible));
                        }
                    }
                    else
                    {
                        // The record is deeper than the open levels, so its line starts at its own
                        // record edge. Its parent's entry stays on the stack for the parent's
                        // later siblings.
                        if (expanderIsVisible)
                        {
                            this.DrawLine(drawingContext, pen, dpiFactor, thicknessAdj, new Point(expanderMidPointX, childRecordsBelowParent ? rpTopY : rpBottomY), new Point(expanderMidPointX, childRecordsBelowParent ? expanderTopPointY : expanderBottomPointY));

                            stack.Push(new StackEntry(new Point(expanderMidPointX, childRecordsBelowParent ? expanderBottomPointY : expanderTopPointY), record, expanderIsVisible));
                        }
                        else
                        {
                            this.DrawLine(drawingContext, pen, dpiFactor, thicknessAdj, new Point(expanderMidPointX, childRecordsBelowParent ? rpTopY : rpBottomY), new Point(expanderMidPointX, expanderMidPointY));

                            stack.Push(new StackEntry(new Point(expanderMidPointX, expanderMidPointY), record, expanderIsVisible));
                        }
                    }
                }

                // Draw the horizontal line for this item.
                double marginRight = treeExpander.Margin.Right + 2;
                // The stub ends the expander's right margin plus 2 beyond its right edge. A left
                // of 100, a width of 10 and a margin of 3 put its end at X 115.
                Point newPos = new Point(expanderMidPoint.X + ew + marginRight, expanderMidPointY);
                Point borderPos = expanderIsVisible
                    ? new Point(expanderMidPoint.X + ew, expanderMidPointY)
                    : new Point(expanderMidPointX, expanderMidPointY);
                this.DrawLine(drawingContext, pen, dpiFactor, thicknessAdj, borderPos, newPos);

                // Record the position of the bottom of this element in case the next element is on a higher level.
                // That will allow the vertical line to be cut off correctly.
                if (!expanderIsVisible)
                {
                    // Pads the list with NaN so that the current depth has an index. A depth of 3
                    // with one stored value adds three NaN entries.
                    while (bottomYForDepths.Count < depth + 1)
                    {
                        bottomYForDepths.Add(double.NaN);
                    }

                    bottomYForDepths[depth] = expanderMidPointY;
                }
            }

			// We can only draw bottom lines if we found records with visible expanders
			//
			if (lastRecord != null && cValidRecords > 0)
				calcBottomLines = this.IsLineContinuationRequired(calcBottomLines, false, childRecordsBelowParent, vrc, lastRecord);

            // Lines still open after the walk continue past the visible records, but only when
            // bottom continuation is required.
            if (null != stack && calcBottomLines)
            {
                while (stack.Count > 0)
                {
                    StackEntry entry = stack.Pop();
                    if (childRecordsBelowParent)
                    {
                        // The last visible sibling's line stops at the stored stop for its depth.
                        // Any other line runs to the adorner's full height, because its siblings
                        // continue below.
                        if ( entry._record.IsLastVisibleSibling )
                        {
                            if (bottomYForDepths.Count > stack.Count)
                            {
                                double existingBottom = bottomYForDepths[stack.Count];
                                if (!Double.IsNaN(existingBottom))
                                {
                                    if (existingBottom > entry._lineStartPoint.Y)
                                    {
                                        this.DrawLine(drawingContext, pen, dpiFactor, thicknessAdj, entry._lineStartPoint, new Point(entry._lineStartPoint.X, existingBottom));
                                    }
                                }
                            }
                        }
                        else
                        {
                            this.DrawLine(drawingContext, pen, dpiFactor, thicknessAdj, entry._lineStartPoint, new Point(entry._lineStartPoint.X, this.ActualHeight));
                        }
                    }
                    else
                    {
                        // The backward-mode mirror: a first visible sibling stops at its stored
                        // stop, and any other line runs up to the first record's top or the
                        // header's bottom.
                        if (entry._record.IsFirstVisibleSibling)
                        {
                            if (bottomYForDepths.Count > stack.Count)
                            {
                                double existingBottom = bottomYForDepths[stack.Count];
                                if (!Double.IsNaN(existingBottom))
                                {
                                    if (existingBottom < entry._lineStartPoint.Y)
                                    {
                                        this.DrawLine(drawingContext, pen, dpiFactor, thicknessAdj, entry._lineStartPoint, new Point(entry._lineStartPoint.X, existingBottom));
                                    }
                                }
                            }
                        }
                        else
                        {
                            this.DrawLine(drawingContext, pen, dpiFactor, thicknessAdj, entry._lineStartPoint, new Point(entry._lineStartPoint.X, firstRecordPresenterTopMidPointY));
                        }
                    }
                }
            }
        }

        #endregion // OnRender

        #region DrawLine

        /// <summary>
        /// Every line passes through here, so both end points are adjusted with the device-pixel
        /// factor and the pen thickness before drawing.
        /// </summary>
        private void DrawLine(DrawingContext drawingContext, Pen pen, double dpiFactor, Thickness thickness, Point point1, Point point2)
        {
            Point adjustedPoint1 = GridUtilities.AdjustPoint(point1, dpiFactor, thickness);
            Point adjustedPoint2 = GridUtilities.AdjustPoint(point2, dpiFactor, thickness);

            drawingContext.DrawLine(pen, adjustedPoint1, adjustedPoint2);
        }

        #endregion // DrawLine

        #region GetRecordPresenters

        // Returns the record presenters of the top or bottom fixed records
        //
        private IEnumerable<RecordPresenter> GetFixedRecordPresenters(bool top)
        {
            // A lazy iterator over the fixed range of the viewable records. For the top, indexes
            // run from 0 up to the top count minus 1. For the bottom, with a count of 20 and 3
            // fixed, indexes run 17 to 19. Records without a presenter are skipped.
            ViewableRecordCollection vrc = this._presenter.ViewableRecords;

            int fixedRecordCount = top
                ? vrc.CountOfFixedRecordsOnTop
                : vrc.CountOfFixedRecordsOnBottom;

            int index = top
                ? 0
                : vrc.Count - fixedRecordCount;

            int stop = top ? fixedRecordCount : vrc.Count;

            while (index < stop)
            {
                Record record = vrc[index];

                if (null != record)
                {
                    RecordPresenter rp = record.AssociatedRecordPresenter;

                    if (null != rp)
                        yield return rp;
                }

                index++;
            }
        }

        private IEnumerable<RecordPresenter> GetRecordPresenters()
        {
            // Area.All, and any other value, uses every presenter in view.
            switch (this._area)
            {
                case Area.TopFixedOnly:
                    return this.GetFixedRecordPresenters(true);
                case Area.BottomFixedOnly:
                    return this.GetFixedRecordPresenters(false);
                case Area.ScrollableOnly:
                    return this.GetScrollableRecordPresenters();
            }

            return this._presenter.GetRecordPresentersInView(true, true, true, true);
        }

        private IEnumerable<RecordPresenter> GetScrollableRecordPresenters()
        {
            // Skips presenters with no record and root-level fixed records. Nested fixed records
            // stay in the scrollable set.
            foreach (RecordPresenter rp in this._presenter.GetRecordPresentersInView(true, true, true, true))
            {
                Record record = rp.Record;

                if (null == record || (record.ParentRecord == null && record.IsFixed))
                    continue;

                yield return rp;
            }
        }

		// Helper method to determine if vertical lines need to continue above (for the first record)
		// or below (for the last record)
		//
        private bool IsLineContinuationRequired(bool continueLines, bool start, bool forward, ViewableRecordCollection rootVrc, Record record)
        {
            // For a fixed area, a line continues only at the boundary next to the scrollable area,
            // and only when the record is expanded and has children. Otherwise, a false flag stays
            // false.
            switch (this._area)
            {
                case Area.TopFixedOnly:
                    return !start && forward && record.IsExpanded && record.HasChildrenInternal;
                case Area.BottomFixedOnly:
                    return start && !forward && record.IsExpanded && record.HasChildrenInternal;
                default:
                    {
                        if (continueLines)
                        {
                            // start equals forward for the first record in forward mode and for
                            // the last record in backward mode. Lines continue when the record's
                            // scroll position is beyond the top fixed count.
                            bool isValidRecord = start == forward;

                            if (isValidRecord)
                                return record.OverallScrollPosition > rootVrc.CountOfFixedRecordsOnTop;

                            // At the other end, lines continue unless the record is at
                            // OverallScrollCount minus (the bottom fixed count + 1). With 100 and
                            // 2 bottom fixed, that is position 97.
                            return record.OverallScrollPosition != ((IViewPanelInfo)this._presenter).OverallScrollCount - (rootVrc.CountOfFixedRecordsOnBottom + 1);
                        }
                        break;
                    }
            }

            return false;
        }

        #endregion // GetRecordPresenters

        #region StackEntry

        /// <summary>
        /// One open vertical line: where it starts, and the record whose sibling flags decide where
        /// it ends in the final pass.
        /// </summary>
        private struct StackEntry
        {
            internal readonly Point _lineStartPoint;
            internal readonly Record _record;
            internal readonly bool _isExpanderVisible;

            internal StackEntry(Point lineStartPoint, Record record, bool isExpanderVisible)
            {
                this._lineStartPoint = lineStartPoint;
                this._record = record;
                this._isExpanderVisible = isExpanderVisible;
            }
        }

        #endregion // StackEntry

        #region Area enum
        /// <summary>
        /// Picks which record presenters a renderer instance handles.
        /// </summary>
        internal enum Area
        {
            TopFixedOnly,
            BottomFixedOnly,
            ScrollableOnly,
            All
        }
        #endregion // Area enum
    }
}
