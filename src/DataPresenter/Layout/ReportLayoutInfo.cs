using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Windows.DataPresenter.Internal
{
    internal class ReportLayoutInfo
    {
        #region Member Vars

        private List<PageInfo> _pages;
        private Dictionary<Field, PageFieldInfo> _fieldsTooLargeToFit;
        private Dictionary<FieldItem, PageFieldInfo> _allFields;
        private IList<FieldGroupLabelPresenter> _fieldGroupElementsForPrinting_Actual;
        private List<FieldGroupLabelPresenterPageHolder> _fieldGroupElementsForPrinting_Copies;
        private Dictionary<FieldGroup, List<Tuple<int, FieldGroupLabelPresenter>>> _extraFieldGroupElementCache;
        private bool? _hasFieldGroupSpanningMultiplePages;

        private double _overallExtent;
        private double _offsetWithinPanel;
        #endregion //Member Vars

        #region CON

        internal ReportLayoutInfo( double offsetWithinPanel, double panelExtent, FieldLayout fieldLayout )
        {
            _offsetWithinPanel = offsetWithinPanel;

            _allFields = new Dictionary<FieldItem, PageFieldInfo>();
            bool hasGroups = false;

            TemplateDataRecordCache tdrc = fieldLayout.TemplateDataRecordCache;

            DataPresenterReportControl drc = fieldLayout.DataPresenter as DataPresenterReportControl;
            if ( drc == null )
                return;

            ReportViewBase rvb = drc.CurrentViewInternal as Infragistics.Windows.DataPresenter.ReportViewBase;
            if ( rvb == null )
                return;

            _fieldsTooLargeToFit = new Dictionary<Field, PageFieldInfo>();
            CellPageSpanStrategy pageSpanStrategy = rvb.CellPageSpanStrategy;
            this.Orientation = rvb.LogicalOrientation;

            bool isVertical = this.Orientation == Orientation.Vertical;

            FieldGridBagLayoutManager lm = fieldLayout.CellLayoutManager;
            lm.VerifyLayout();
            lm.CalculatePreferredSize( );

            // Step 1. Find out which fields need to be on which page.
            List<Control> cellElements = tdrc.CellElementsInReportOrder;

            double initialPanelExtent = Math.Max( panelExtent - offsetWithinPanel, 0 );
            List<PageFieldInfo> allFieldInfos = new List<PageFieldInfo>( );

            _pages = new List<PageInfo>( );
            PageInfo currentPage = new PageInfo( initialPanelExtent );
            _pages.Add( currentPage );

            foreach ( Control cellElement in cellElements )
            {
                FieldItem fe = GridUtilities.GetFieldFromControl( cellElement );
                Field field = fe as Field;
                FieldGroup fieldGroup = field == null ? fe as FieldGroup : null;
                hasGroups = hasGroups || fieldGroup != null;

                if ( fe == null )
                    continue;

                Field.FieldGridPosition pos = fe.GridPosition;
                int beginSlot, cellsExtent, dummy;
                pos.GetSlots( this.Orientation, out beginSlot, out cellsExtent, out dummy );
                double extent = lm.GetPreferredExtent( beginSlot, cellsExtent, isVertical );

                PageFieldInfo fi = new PageFieldInfo( extent, beginSlot, dummy, fe );

                if ( field != null )
                {
                    if ( extent > panelExtent || ( ( extent > initialPanelExtent ) && beginSlot == 0 ) )
                    {
                        _fieldsTooLargeToFit.Add( field, fi );
                    }
                }

                if ( fi.IsGroup )
                    continue;			// we track group elsewhere

                allFieldInfos.Add( fi );
            }

            if ( _fieldsTooLargeToFit.Count > 0 )
            {
                if ( allFieldInfos.Count == 0 )
                {
                    foreach ( PageFieldInfo pfi in _fieldsTooLargeToFit.Values )
                    {
                        allFieldInfos.Add( pfi );
                    }

                    _fieldsTooLargeToFit.Clear( );
                }
                else
                {
                    List<PageFieldInfo> copy = new List<PageFieldInfo>( _fieldsTooLargeToFit.Values );
                    foreach ( PageFieldInfo largeInfo in copy )
                    {
                        // If the large field has a field to the right of it on the same row...
                        bool riderFound = false;
                        for ( int i = 0, count = allFieldInfos.Count; i < count; i++ )
                        {
                            PageFieldInfo nextFi = allFieldInfos[ i ];

                            // If we find the same large field skip it...
                            if ( nextFi == largeInfo )
                                continue;

                            // If we find a field later in document order than a field too large to fit,
                            // we can just stop since if there were a field too large to fit that was
                            // earlier in document order on the same row it would have been the one
                            // found not the one too large to fit.
                            if ( nextFi.BeginSlot > largeInfo.BeginSlot )
                                break;

                            if ( nextFi.BeginSlot == largeInfo.BeginSlot )
                            {
                                riderFound = true;
                                break;
                            }
                        }

                        if ( !riderFound )
                        {
                            // If we don't find a rider field for a field too large to fit, we should 
                            // remove it from the list that is too large to fit so that later we don't
                            // consider it when arranging the fields.
                            // 
                            _fieldsTooLargeToFit.Remove( largeInfo.FieldItem as Field );
                        }
                        else
                        {
                            // Remove it from the list of all fields so it does not
                            // get used to determine whether or not the corresponding
                            // slot has any contents.
                            // 
                            allFieldInfos.Remove( largeInfo );
                        }
                    }
                }
            }

            // Step 2. Copy field infos for best fit to their slots for each page
            int currentPageIndex = 0;
            int lastMovedIndex = 0;

            int allFieldInfosCount = allFieldInfos.Count;
            for ( int i = 0; i < allFieldInfosCount; i++ )
            {
                PageFieldInfo fieldInfo = allFieldInfos[ i ];
                currentPage = _pages[ currentPageIndex ];

                if ( currentPage.FieldCount < 1 )
                {
                    // First thing on the page goes.
                    currentPage.AddFieldInfo( fieldInfo );
                    lastMovedIndex = i;
                }
                else if ( ( fieldInfo.BeginSlot >= currentPage.FirstSlot )
                    && ( fieldInfo.EndSlot <= currentPage.LastSlot ) )
                {
                    // A cell that is anywhere on this page is always safe to put on this page
                    currentPage.AddFieldInfo( fieldInfo );
                }
                else
                {
                    // Calculate the distance to the beginning of the cell that straddles the pages.
                    double extentBeforeFieldInQuestion = 0;
                    if ( fieldInfo.BeginSlot > currentPage.FirstSlot )
                    {
                        extentBeforeFieldInQuestion = lm.GetPreferredExtent( currentPage.FirstSlot, fieldInfo.BeginSlot - currentPage.FirstSlot, isVertical );

                    }

                    // If we go outside the bounds of the preference, move onto the next page.
                    if ( extentBeforeFieldInQuestion + fieldInfo.Extent > currentPage.OverallPanelExent )
                    {
                        // there are no more pages, so if say we have more FieldTooLargeToFit than will fit on one 
                        // page we need a new page
                        PageInfo nextPage;
                        if ( currentPageIndex + 1 >= _pages.Count )
                        {
                            // Create a new page for the next suitable field.
                            nextPage = new PageInfo( panelExtent );
                            _pages.Add( nextPage );
                        }
                        else
                        {
                            nextPage = _pages[ currentPageIndex + 1 ];
                        }

                        // Move all the remaining fields that start after the ending point.
                        // Example... 
                        // B starts in the middle of A and would thus push the page over
                        // As all the beginning portions of fields that begin on this page are more
                        // or less already accounted for, we can just check to see if the field in question
                        // begins after the point where this page gets clipped.
                        bool recalcRequired = false;
                        for ( int j = lastMovedIndex; j < i; j++ )
                        {
                            PageFieldInfo lmfi = allFieldInfos[ j ];

                            if ( lmfi.BeginSlot >= fieldInfo.BeginSlot )
                            {
                                // NOTE: Here we do not assert if a field has already been removed from a previous page
                                // as it is legit for a field to be spread out accross multiple pages and thus needed 
                                // to be repositioned multiple times.
                                currentPage.RemoveFieldInfo( lmfi );
                                nextPage.AddFieldInfo( lmfi );
                                recalcRequired = true;
                            }
                        }

                        // And we know this one goes on the next page for sure as it
                        // is straddling the boundary of the page in question.
                        nextPage.AddFieldInfo( fieldInfo );

                        // Mark that we are in the new page.
                        lastMovedIndex = i + 1;

                        // Refresh the first and last slots of this page since we just removed cells from the end
                        if ( recalcRequired )
                        {
                            currentPage.RefreshFirstAndLastSlots( );
                        }

                        currentPageIndex++;
                    }
                    else
                    {
                        currentPage.AddFieldInfo( fieldInfo );
                    }
                }
            }

            // we track group elements separately
            AddPageInfosForFieldGroups( this.Orientation, lm );

            // Step 3. Initialize the preferred extent based on the offset each field would have
            // for each page
            _overallExtent = 0;

            int pagesCount = _pages.Count;
            for ( int i = 0; i < pagesCount; i++ )
            {
                bool isLastPage = i == ( pagesCount - 1 );
                _pages[ i ].InitializeFieldOffsets( lm, isVertical, _fieldsTooLargeToFit.Values, _allFields, pageSpanStrategy == CellPageSpanStrategy.NextPageFillWithPreviousCell && !isLastPage, hasGroups );

                // All pages except for the last one generally take up the full panel space available
                // in the viewport since cells are partitioned up between pages and not shared amongst them.
                // This is not true with the last page, as it is normally the last piece of cells up for grabs
                // that go on a page so we let it take up however much space it needs to.
                if ( isLastPage )
                    _overallExtent += _pages[ i ].ExtentUsed;
                else
                    _overallExtent += _pages[ i ].OverallPanelExent;
            }
        }

        #endregion //CON

        #region Properties

        internal double OffsetWithinPanel
        {
            get { return _offsetWithinPanel; }
        }

        internal double OverallExtent
        {
            get { return _overallExtent; }
        }

        internal int PageCount
        {
            get
            {
                return _pages.Count;
            }
        }

        internal Orientation Orientation
        {
            get;
            private set;
        }

        internal IList<ReportLayoutInfo.FieldGroupLabelPresenterPageHolder> FieldGroupLabelPresenterElements
        {
            get
            {
                return _fieldGroupElementsForPrinting_Copies;
            }
        }
        #endregion //Properties

        #region Methods

        #region AddPageInfosForFieldGroups

        private void AddPageInfosForFieldGroups( Orientation viewOrientation, FieldGridBagLayoutManager lm )
        {
            foreach ( PageInfo page in _pages )
            {
                HashSet<FieldGroup> groupsOfInterest;
                
                // we only wanting to insert groups if the group was only represented as begins here with
                // children begin elsewhere
                groupsOfInterest = page.GetFieldGroups( viewOrientation ); 

                if ( groupsOfInterest == null || groupsOfInterest.Count == 0 )
                    continue;

                IList<PageFieldInfo> fieldInfos = page.FieldInfos;
                List<PageFieldInfo> newFieldInfos = new List<PageFieldInfo>( fieldInfos.Count + groupsOfInterest.Count );

                // since the field infos are in document order and not nested order of groups we do ultra strange thing
                // of creating a lookup per all fields which exist per page and the groups therein in order to associate
                // a group count that is the count of groups to insert before jumping to the field and adding the field
                // represented at the end. If we failed to do this, we would add group5 before group1 because the infos
                // are in document order, it is important for the groups to be in order so they get jumped to visually in
                // the proper order.
                foreach ( PageFieldInfo fi in fieldInfos )
                {
                    Field field = fi.FieldItem as Field;

                    if ( field != null )
                    {
                        List<FieldGroup> lineage = null;

                        for ( FieldGroup parent = field.ParentFieldGroup; parent != null; parent = parent.ParentFieldGroup )
                        {
                            if ( !groupsOfInterest.Contains( parent ) )
                                break;

                            if ( lineage == null )
                                lineage = new List<FieldGroup>( );

                            lineage.Insert( 0, parent );
                            groupsOfInterest.Remove( parent );		// remove it because we are going to pull together all points of interest from the group onto the fieldinfo list
                        }


                        if ( lineage != null )
                        {
                            foreach ( FieldGroup group in lineage )
                            {
                                int groupBeginSlot, groupSpan, groupDummy;
                                group.GridPosition.GetSlots( viewOrientation, out groupBeginSlot, out groupSpan, out groupDummy );

                                double extent = lm.GetPreferredExtent( groupBeginSlot, groupSpan, viewOrientation == Orientation.Vertical );

                                PageFieldInfo newInfo = new PageFieldInfo( extent, groupBeginSlot, groupDummy, group );
                                newFieldInfos.Add( newInfo );
                            }
                        }

                        newFieldInfos.Add( fi );
                    }
                }

                page.SetFieldInfos( newFieldInfos );
            }
        }

        #endregion //AddPageInfosForFieldGroups

        #region CreateGroupElementsForPrinting

        internal void CreateGroupElementsForPrinting( FieldGridBagLayoutManager lm, IList<FieldGroup> groups, bool isHeader, Action<FieldGroupLabelPresenter> addAction )
        {
            if ( isHeader == false )
                return;

            if ( _hasFieldGroupSpanningMultiplePages.HasValue && _hasFieldGroupSpanningMultiplePages.Value == false )
                return;

            // key: field group
            // value: list of tuples compromising the page index and offset and extent of the group on that page
            //
            // Using list as opposed to HashSet of tuples because the intent here is if the field group appears
            // more than once on the same page, we want it to show up more than once.
            Dictionary<FieldGroup, List<Tuple<int, double, double>>> table = new Dictionary<FieldGroup, List<Tuple<int, double, double>>>( groups.Count );

            foreach ( FieldGroup group in groups )
            {
                int ignoreMe;
                List<Tuple<int, PageFieldInfo>> items = GetChildFieldItemInfos( group, this.Orientation, out ignoreMe );

                List<Tuple<int, double, double>> info = null;

                int? pageIndex = null;
                double offset = 0;
                double extent = 0;

                Action<int, double, double> action = ( pageIndex__, offset__, extent__ ) =>
                    {
                        info = null;
                        if ( false == table.TryGetValue( group, out info ) )
                        {
                            info = new List<Tuple<int, double, double>>( );
                            table.Add( group, info );
                        }
                        info.Add( new Tuple<int, double, double>( pageIndex__, offset__, extent__ ) );
                    };

                bool probablyHasDataToStore = false;

                foreach ( Tuple<int, PageFieldInfo> tuple1 in items )
                {
                    if ( pageIndex.HasValue && pageIndex.Value != tuple1.Item1 )
                    {
                        action( pageIndex.Value, offset, extent );

                        pageIndex = null;
                        offset = extent = 0;

                        probablyHasDataToStore = false;
                    }

                    if ( pageIndex.HasValue == false )
                    {
                        pageIndex = tuple1.Item1;
                        offset = tuple1.Item2.Offset;
                        extent = tuple1.Item2.Extent;

                        probablyHasDataToStore = true;
                    }
                    else // has a page index something
                    {
                        if ( tuple1.Item1 == pageIndex.Value )
                        {
                            // Add the extent...
                            extent += tuple1.Item2.Extent;

                            probablyHasDataToStore = true;
                        }
                    }
                }

                if ( probablyHasDataToStore )
                {
                    action( pageIndex.Value, offset, extent );
                }
            }

            // determine if ultimately it is necessary to break up anything or not
            bool hasGroupsSpanningMultiplePages = false;
            foreach ( List<Tuple<int, double, double>> tuple2 in table.Values )
            {
                hasGroupsSpanningMultiplePages = hasGroupsSpanningMultiplePages || tuple2.Count > 1;
            }
            _hasFieldGroupSpanningMultiplePages = hasGroupsSpanningMultiplePages;

            if ( _hasFieldGroupSpanningMultiplePages.HasValue && _hasFieldGroupSpanningMultiplePages.Value == false )
                return;

            double[] indicesToOffsets = PageInfo.GetPageOffsets( _pages );

            // create copies of the presenter and offset
            foreach ( FieldGroupLabelPresenter element in _fieldGroupElementsForPrinting_Actual )
            {
                FieldGroup group = element.FieldGroup;
                List<Tuple<int, double, double>> list = null;
                if ( table.TryGetValue( group, out list ) )
                {
                    foreach ( Tuple<int, double, double> tuple2 in list )
                    {
                        int fieldPageIndex = tuple2.Item1;

                        // actual offset is the offset of the page plus the offset of the group within that page
                        double offset = indicesToOffsets[ fieldPageIndex ] + tuple2.Item2;

                        // extent was determined when we built all of the page info instances
                        double extent = tuple2.Item3;

                        FieldGroupLabelPresenter labelPresenter = CreateFieldGroupLabelPresenter( fieldPageIndex, group, addAction );

                        FieldGroupLabelPresenterPageHolder holder = new FieldGroupLabelPresenterPageHolder( labelPresenter, fieldPageIndex, offset, extent );
                        if ( _fieldGroupElementsForPrinting_Copies == null )
                            _fieldGroupElementsForPrinting_Copies = new List<FieldGroupLabelPresenterPageHolder>( );
                        _fieldGroupElementsForPrinting_Copies.Add( holder );
                    }
                }
            }
        }

        private FieldGroupLabelPresenter CreateFieldGroupLabelPresenter( int pageIndex, FieldGroup group, Action<FieldGroupLabelPresenter> addAction )
        {
            List<Tuple<int, FieldGroupLabelPresenter>> elements = null;
            if ( _extraFieldGroupElementCache == null )
                _extraFieldGroupElementCache = new Dictionary<FieldGroup, List<Tuple<int, FieldGroupLabelPresenter>>>( );

            if ( false == _extraFieldGroupElementCache.TryGetValue( group, out elements ) )
            {
                elements = new List<Tuple<int, FieldGroupLabelPresenter>>( );
                _extraFieldGroupElementCache.Add( group, elements );
            }

            FieldGroupLabelPresenter result = null;

            // first try to reuse a presenter already created for this page.
            foreach ( Tuple<int, FieldGroupLabelPresenter> tuple1 in elements )
            {
                if ( tuple1.Item1 == pageIndex )
                {
                    result = tuple1.Item2;

                    if ( result.Parent == null && addAction != null )
                        addAction( result );

                    return result;
                }
            }

            if ( result == null )
            {
                // if that didn't get us anything, create it and pass it off to the delegate
                result = new FieldGroupLabelPresenter( group );
                addAction( result );
            }

            elements.Add( new Tuple<int, FieldGroupLabelPresenter>( pageIndex, result ) );
            return result;
        }

        private List<Tuple<int, PageFieldInfo>> GetChildFieldItemInfos( FieldGroup group, Orientation orientation, out int pageCount )
        {
            pageCount = 0;

            int beginningSlot, span, endSlot;
            group.GridPosition.GetSlots( orientation, out beginningSlot, out span, out endSlot );

            List<Tuple<int, PageFieldInfo>> returnValue = new List<Tuple<int, PageFieldInfo>>( );

            int count = _pages.Count;
            for ( int i = 0; i < count; i++ )
            {
                PageInfo page = _pages[ i ];

                // premature optimization -- skip non-applicable pages
                if ( page.LastSlot < beginningSlot )
                    continue;
                if ( page.FirstSlot > endSlot )
                    break;

                bool foundOne = false;

                // iterate all field infos to the group is actually an ancestor of this
                //
                // note they are in order of:
                //
                // group1
                //		group2
                //			group3
                //				field1
                //				field2
                //			field3
                // field4

                foreach ( PageFieldInfo pfi in page.FieldInfos )
                {
                    Field field = pfi.FieldItem as Field;
                    if ( field != null && group.IsAncestorOf( field ) )
                    {
                        foundOne = true;
                        returnValue.Add( new Tuple<int, PageFieldInfo>( i, pfi ) );
                    }
                }

                if ( foundOne )
                    pageCount++;
            }

            return returnValue;
        }
        #endregion //CreateGroupElementsForPrinting

        #region OnMeasureOverride

        internal void OnMeasureOverride( FieldGridBagLayoutManager lm, IList<FieldGroupLabelPresenter> elements, IList<FieldGroup> groups, Action<FieldGroupLabelPresenter> addAction, bool isHeader )
        {
            if ( isHeader == false )
                return;

            if ( _hasFieldGroupSpanningMultiplePages.HasValue && _hasFieldGroupSpanningMultiplePages.Value == false )
                return;

            _fieldGroupElementsForPrinting_Actual = elements;
            CreateGroupElementsForPrinting( lm, groups, isHeader, addAction );
        }
        #endregion //OnMeasureOverride

        #region OnArrangeOverride

        internal void OnArrangeOverride( VirtualizingDataRecordCellPanel cellPanel, Rect[] rects, Action<FrameworkElement, Rect, Size> addAction, bool isHeader )
        {
            if ( isHeader == false )
                return;

            if ( _hasFieldGroupSpanningMultiplePages.HasValue && _hasFieldGroupSpanningMultiplePages.Value == false )
                return;

            if ( _fieldGroupElementsForPrinting_Copies == null || _fieldGroupElementsForPrinting_Copies.Count == 0 )
                return;

            if ( _fieldGroupElementsForPrinting_Actual == null || _fieldGroupElementsForPrinting_Actual.Count == 0 )
                return;

            IDictionary<FieldGroup, IList<FieldGroupLabelPresenterPageHolder>> table = FieldGroupLabelPresenterPageHolder.ToDictionary( _fieldGroupElementsForPrinting_Copies );

            foreach ( FieldGroupLabelPresenter presenter in _fieldGroupElementsForPrinting_Actual )
            {
                int templateIndex = presenter.FieldGroup.TemplateCellIndex;

                if ( templateIndex < 0 || templateIndex >= rects.Length )
                    continue;
                Rect region = rects[ templateIndex ];

                IList<FieldGroupLabelPresenterPageHolder> holders;
                if ( !table.TryGetValue( presenter.FieldGroup, out holders ) )
                    continue;

                foreach ( FieldGroupLabelPresenterPageHolder holder in holders )
                {
                    switch ( this.Orientation )
                    {
                        case System.Windows.Controls.Orientation.Horizontal:
                            region.Y = holder.Offset;
                            region.Height = holder.Extent;
                            break;

                        case System.Windows.Controls.Orientation.Vertical:
                            region.X = holder.Offset;
                            region.Width = holder.Extent;
                            break;
                    }

                    Size size = holder.CachedSize.HasValue ? holder.CachedSize.Value : region.Size;

                    addAction( holder.LabelPresenter, region, size );

                    if ( !holder.CachedSize.HasValue)
                        holder.CachedSize = region.Size;
                }
            }

            // hide the actual label presenters, since don't need them visibile.
            foreach ( FieldGroupLabelPresenter presenter in _fieldGroupElementsForPrinting_Actual )
            {
                presenter.ForcedVisibility = Visibility.Hidden;
                presenter.Visibility = Visibility.Hidden;
            }
        }
        #endregion //OnArrangeOverride

        #region OnDataContextChanged

        internal void OnDataContextChanged( )
        {
            _fieldGroupElementsForPrinting_Actual = null;
            _fieldGroupElementsForPrinting_Copies = null;
            _extraFieldGroupElementCache = null;
            _hasFieldGroupSpanningMultiplePages = null;
        }
        #endregion //OnDataContextChanged
        #region GetExtent

        internal double GetExtent( FieldItem field, int beginSlot, int span )
        {
            int lastSlot = beginSlot + span - 1;
            double extent = 0;

            bool doesContentsExist = false;

            for ( int i = 0, count = _pages.Count; i < count; i++ )
            {
                PageInfo page = _pages[ i ];

                // premature optimization - don't check older pages
                if ( page.LastSlot < beginSlot )
                    continue;

                bool hasField = page.GetPageFieldInfo( field ) != null;

                if ( hasField )
                    doesContentsExist = true;

                if ( page.FirstSlot <= lastSlot )
                {
					if ( hasField )
					{
						double ex = page.GetExtent( beginSlot, lastSlot );

                        // When we have only have one field and it spans multpiple pages (like groups in table view do with
                        // hidden cells), we go ahead and return the overall panel extent as to avoid paging off of the end.
                        //
                        // When this happens, it is generally only going to happen for a single page, case never causes the 
                        // total count of the paged slots to go beyond with that of the panel extent.
                        if ( beginSlot == lastSlot && page.FirstSlot == page.LastSlot )
                            ex = Math.Min( ex, page.OverallPanelExent );

						extent += ex;
                    }
                    else if ( doesContentsExist)
                    {
						// If we have already found a point where the group resides and are currently visiting a page where it does not,
						// essentially assume that it resides on a page prior to the page we are visiting by virtue of the fact that it 
						// currently has placed a fieldInfo for the field in question on a page previous to the current.
						extent += page.OverallPanelExent;
                    }
                }
            }

            return extent;
        }
        #endregion //GetExtent

        #region GetOffset

        internal double GetOffset( FieldItem field, int slot )
        {
            double offset = 0;

            for ( int i = 0, count = _pages.Count; i < count; i++ )
            {
                PageInfo page = _pages[ i ];

                bool hasField = page.GetPageFieldInfo( field ) != null;

                // Skip pages where the field does not exist
                if ( slot > page.LastSlot || hasField == false )
                {
                    offset += page.OverallPanelExent;
                    continue;
                }

                if ( slot < page.FirstSlot )
                    return offset;

                return offset + page.GetOffset( slot );
            }

            return 0;
        }

        #endregion //GetOffset

        #endregion //Methods

        #region Nested Types

        internal class FieldGroupLabelPresenterPageHolder
        {
            #region CON
            public FieldGroupLabelPresenterPageHolder( FieldGroupLabelPresenter labelPresenter, int pageIndex, double offset, double extent )
            {
                this.LabelPresenter = labelPresenter;
                this.PageIndex = pageIndex;
                this.Offset = offset;
                this.Extent = extent;
            }
            #endregion //CON

            #region Properties

            public FieldGroupLabelPresenter LabelPresenter
            {
                get;
                private set;
            }

            public int PageIndex
            {
                get;
                private set;
            }

            public double Offset
            {
                get;
                private set;
            }

            public double Extent
            {
                get;
                private set;
            }

            public Size? CachedSize
            {
                get;
                set;
            }
            #endregion //Properties

            #region Methods

            #region Overrides

            public override string ToString( )
            {
                return string.Format( "{0} - PageIndex={1}; Offset={2}; Extent={3}", this.LabelPresenter.FieldGroup.Name, this.PageIndex, this.Offset, this.Extent );
            }

            #endregion //Overrides

            #region GetLabelPresenters (static)

            public static IEnumerable<FieldGroupLabelPresenter> GetLabelPresenters( IList<FieldGroupLabelPresenterPageHolder> pageHolders )
            {
                foreach ( FieldGroupLabelPresenterPageHolder holder in pageHolders )
                {
                    yield return holder.LabelPresenter;
                }
            }
            #endregion //GetLabelPresenters

            #region ToDictionary

            public static IDictionary<FieldGroup, IList<FieldGroupLabelPresenterPageHolder>> ToDictionary( IList<FieldGroupLabelPresenterPageHolder> pageHolders )
            {
                Dictionary<FieldGroup, IList<FieldGroupLabelPresenterPageHolder>> table = new Dictionary<FieldGroup, IList<FieldGroupLabelPresenterPageHolder>>( );

                foreach ( FieldGroupLabelPresenterPageHolder holder in pageHolders )
                {
                    IList<FieldGroupLabelPresenterPageHolder> holders = null;
                    FieldGroup group = holder.LabelPresenter.FieldGroup;

                    if ( false == table.TryGetValue( group, out holders ) )
                    {
                        holders = new List<FieldGroupLabelPresenterPageHolder>( 5 );
                        table.Add( group, holders );
                    }

                    holders.Add( holder );
                }

                return table;
            }
            #endregion //ToDictionary
            #endregion //Methods
        }

        internal class PageInfo
        {
            #region Member Vars

            private Dictionary<FieldItem, PageFieldInfo> _finalFieldInfos;
            private IList<PageFieldInfo> _fieldInfos;
            private double _overallPanelExtent;
            private int _firstSlot;
            private int _lastSlot;
            private double _extentUsed;
            private double[] _slotExtents;

            #endregion //Member Vars

            #region Constructor

            internal PageInfo( double overallPanelExtent )
            {
                _overallPanelExtent = overallPanelExtent;
                _fieldInfos = new List<PageFieldInfo>( );
                _firstSlot = -1;
                _lastSlot = -1;
            }
            #endregion //Constructor

            #region Methods

            #region SetFieldInfos

            internal void SetFieldInfos( List<PageFieldInfo> value )
            {
                _fieldInfos = value;
            }
            #endregion //SetFieldInfos
            #region GetFirstDescendantField

            internal PageFieldInfo GetFirstDescendantField( FieldGroup group, bool assertIfNone = true )
            {
                foreach ( PageFieldInfo fieldInfo in this.FieldInfos )
                {
                    Field field = fieldInfo.FieldItem as Field;
                    if ( field != null && group.IsAncestorOf( field ) )
                        return fieldInfo;
                }

                return null;
            }
            #endregion //GetFirstDescendantField

            #region AddFieldInfo

            internal void AddFieldInfo( PageFieldInfo pfi )
            {
                _fieldInfos.Add( pfi );
                UpdateFirstAndLastSlots( pfi );
            }
            #endregion //AddFieldInfo

            #region GetPageFieldInfo

            internal PageFieldInfo GetPageFieldInfo( FieldItem fld )
            {
                PageFieldInfo result;
                _finalFieldInfos.TryGetValue( fld, out result );
                return result;
            }
            #endregion //GetPageFieldInfo

            #region GetExtent

            internal double GetExtent( int beginSlot, int endSlot )
            {
                int effectiveBegin = Math.Max( 0, beginSlot - _firstSlot );
                int effectiveEnd = Math.Min( _slotExtents.Length - 1, endSlot - _firstSlot );

                double extent = 0;
                for ( int i = effectiveBegin; i <= effectiveEnd; i++ )
                    extent += _slotExtents[ i ];

                return extent;
            }
            #endregion //GetExtent
            #region GetOffset

            internal double GetOffset( int slot )
            {
                int effectiveEnd = Math.Min( _slotExtents.Length - 1, slot - _firstSlot );
                double offset = 0;
                for ( int i = 0; i < effectiveEnd; i++ )
                    offset += _slotExtents[ i ];

                return offset;
            }
            #endregion //GetOffset

            #region InitializeFieldOffsets

            internal void InitializeFieldOffsets( FieldGridBagLayoutManager lm, bool isVertical, IEnumerable<PageFieldInfo> fieldsTooLargeToFit, Dictionary<FieldItem, PageFieldInfo> allFields, bool extendEndingFieldsToFill, bool hasGroups = false )
            {
                if ( _finalFieldInfos != null )
                    throw new InvalidOperationException( "PageInfo is already initialized" );

                // Initialize the offset for the field on this page.
                _finalFieldInfos = new Dictionary<FieldItem, PageFieldInfo>( _fieldInfos.Count );

                int beginSlot = -1;
                double offset = 0;

                // Clear it out just in case it ws set before
                _extentUsed = 0;

                // Go through the available fields in this page, setting the offset and entent to help correctly size and
                // position the element in the physical page. All will normall fit, except for the last ones in the list.
                // Those that do not fit are put into a special list call fieldsTooLargeToFit which contains field info for
                // a field too large to fit on the page.
                foreach ( PageFieldInfo fieldInfo in _fieldInfos )
                {
                    int fiBeginSlot = fieldInfo.BeginSlot;

                    if ( fiBeginSlot != beginSlot || hasGroups )
                    {
                        beginSlot = fiBeginSlot;

                        if ( fiBeginSlot > _firstSlot )
                        {
                            offset = lm.GetPreferredExtent( _firstSlot, ( fiBeginSlot - _firstSlot ), isVertical );
                        }
                        else
                        {
                            offset = 0;
                        }
                    }

                    // If we are told to extend the ending cells to fill the page and we are an ending cell,
                    // we just set the extent to what would fill the entire page
                    if ( extendEndingFieldsToFill && fieldInfo.EndSlot == _lastSlot )
                    {
                        // The remaining overall panel extent less the extent of the beginning blank row will give us
                        // how much space in thte panel extent we are aloud to take up.
                        double ourMaxExtent = _overallPanelExtent - offset;
                        fieldInfo.InitializeExtent( ourMaxExtent );
                    }

                    fieldInfo.InitializeOffset( offset );

                    // If we are a group we need to NOT include the extent in the "tally number" so as not to throw off the preferred page extent
                    if ( !fieldInfo.IsGroup )
                        _extentUsed = Math.Max( _extentUsed, offset + fieldInfo.Extent );
                    FieldItem fld = fieldInfo.FieldItem;
                    _finalFieldInfos.Add( fld, fieldInfo );
                    allFields.Add( fld, fieldInfo );
                }

                _slotExtents = new double[ _lastSlot - _firstSlot + 1 ];
                double totalEffectiveExtent = 0;
                for ( int i = 0, count = _slotExtents.Length; i < count; i++ )
                {
                    double ext = lm.GetPreferredExtent( _firstSlot + i, 1, isVertical );
                    _slotExtents[ i ] = ext;
                    totalEffectiveExtent += ext;
                }

                if ( extendEndingFieldsToFill )
                    _slotExtents[ _slotExtents.Length - 1 ] += Math.Max( _overallPanelExtent - totalEffectiveExtent, 0 );

                // Position fields too large to fit on the page in the same manner as fields that are on the page since
                // Listbox is overflow by default, ... and just positions the element in whatever position it can, we need
                // to position it ourselves.
                foreach ( PageFieldInfo largeField in fieldsTooLargeToFit )
                {
                    int beginSlotVal = largeField.BeginSlot;

                    // If the fields are not the same, base our offset from the beginning position of the data being paged in this page
                    if ( beginSlotVal == _firstSlot )
                    {
                        offset = 0;
                    }
                    else if ( beginSlotVal > _firstSlot )
                    {
                        // If it begins after the end of the current page, we do not need it, we don't render
                        // it at all since it has already been rendered.
                        if ( beginSlotVal > _lastSlot )
                            continue;

                        // We shouldn't render the value if it does not start or end on this page.
                        offset = lm.GetPreferredExtent( _firstSlot, ( beginSlotVal - _firstSlot ), isVertical );
                    }
                    else
                    {
                        // If it ended prior to our page, we don't need it since it has already been rendered.
                        if ( largeField.EndSlot < _firstSlot )
                            continue;

                        // These fields end on this page, so we should offset it by the distance the field would need to traverse
                        // to go through the end of this page count, SHOULD BE NEGATIVE NUMBER
                        offset = -lm.GetPreferredExtent( beginSlotVal, _firstSlot - beginSlotVal, isVertical );
                    }

                    PageFieldInfo info = new Infragistics.Windows.DataPresenter.Internal.ReportLayoutInfo.PageFieldInfo( largeField.Extent, largeField.BeginSlot, largeField.EndSlot, largeField.FieldItem );
                    info.InitializeOffset( offset );
                    _finalFieldInfos.Add( largeField.FieldItem, info );
                    _fieldInfos.Add( info );

                    _extentUsed = Math.Max( _extentUsed, offset + info.Extent );
                    
                }

                _fieldInfos = new ReadOnlyCollection<PageFieldInfo>( _fieldInfos );
            }
            #endregion //InitializeFieldOffsets

            #region RemoveFieldInfo

            internal void RemoveFieldInfo( PageFieldInfo pfi )
            {
                _fieldInfos.Remove( pfi );
            }
            #endregion //RemoveFieldInfo

            #region RefreshFirstAndLastSlots

            internal void RefreshFirstAndLastSlots()
            {
                _firstSlot = -1;
                _lastSlot = -1;

                for ( int i = _fieldInfos.Count, j = 0; j < i; j++ )
                    this.UpdateFirstAndLastSlots( _fieldInfos[ j ] );
            }
            #endregion //RefreshFirstAndLastSlots

            #region UpdateFirstAndLastSlots

            private void UpdateFirstAndLastSlots( PageFieldInfo pfi )
            {
                // Update the first and last slots on the page
                if ( _firstSlot < 0 || _firstSlot > pfi.BeginSlot )
                    _firstSlot = pfi.BeginSlot;
                if ( pfi.EndSlot > _lastSlot )
                    _lastSlot = pfi.EndSlot;
            }
            #endregion //UpdateFirstAndLastSlots

            #region GetFieldGroups

            internal HashSet<FieldGroup> GetFieldGroups( Orientation orientation, bool startingOnThisPageOnly = true )
            {
                HashSet<FieldGroup> result = new HashSet<FieldGroup>( );

                foreach ( PageFieldInfo info in this.FieldInfos )
                {
                    Field field = info.FieldItem as Field;
                    if ( field != null )
                    {
                        for ( FieldGroup group = field.ParentFieldGroup; group != null; group = group.ParentFieldGroup )
                        {
                            if ( result.Contains( group ) == false )
                            {
                                bool addGroup = true;

                                if ( startingOnThisPageOnly )
                                {
                                    int beginSlot, span, ignoreThis;
                                    group.GridPosition.GetSlots( orientation, out beginSlot, out span, out ignoreThis );

                                    if ( beginSlot < this.FirstSlot || beginSlot > this.LastSlot )
                                        addGroup = false;
                                }

                                if ( addGroup )
                                    result.Add( group );
                            }
                        }
                    }
                }

                return result;
            }
            #endregion //GetFieldGroups
            #region GetPageOffsets (static)

            public static double[] GetPageOffsets( IList<PageInfo> pages )
            {
                double[] result = new double[ pages.Count ];

                double offset = 0.0;
                for ( int i = 0, count = pages.Count; i < count; i++ )
                {
                    result[ i ] = offset;
                    offset += pages[ i ].OverallPanelExent;
                }

                return result;
            }
            #endregion //GetPageOffsets

            #endregion //Methods

            #region Properties

            internal double ExtentUsed { get { return _extentUsed; } }
            internal int FieldCount { get { return _fieldInfos.Count; } }
            internal int FirstSlot { get { return _firstSlot; } }
            internal int LastSlot { get { return _lastSlot; } }
            internal double OverallPanelExent { get { return _overallPanelExtent; } }
            internal IList<PageFieldInfo> FieldInfos { get { return _fieldInfos; } }
            #endregion //Properties
        }

        internal class PageFieldInfo
        {
            #region Member Vars

            private double _extent;
            private FieldItem _fieldItem;
            private int _beginSlot;
            private int _endSlot;
            private double _offset = double.NaN;

            #endregion //Member Vars

            #region Constructor

            internal PageFieldInfo( double extent, int beginSlot, int endSlot, FieldItem fieldItem )
            {
                _extent = extent;
                _beginSlot = beginSlot;
                _endSlot = endSlot;
                _fieldItem = fieldItem;
            }
            #endregion //Constructor

            #region Methods

            internal void InitializeOffset( double offset )
            {
                // Can only initialize one time
                if ( !double.IsNaN( _offset ) )
                    throw new InvalidOperationException( );

                _offset = offset;
            }

            internal void InitializeExtent( double extent )
            {
                // Can only be set before the offset is initialized
                if ( !double.IsNaN( _offset ) )
                    throw new InvalidOperationException();

                _extent = extent;
            }

            #region Overrides

            public override string ToString( )
            {
                if ( this.FieldItem == null )
                    return base.ToString( );

                return string.Format( "{0} [{1} - {2}]; Offset={3}; Extent={4};", this.FieldItem.Name, this.BeginSlot, this.EndSlot, this.Offset, this.Extent );
            }
            #endregion //Overrides

            #endregion //Methods

            #region Properties

            internal int BeginSlot { get { return _beginSlot; } }
            internal int EndSlot { get { return _endSlot; } }
            internal double Extent { get { return _extent; } }
            internal FieldItem FieldItem { get { return _fieldItem; } }
            internal double Offset { get { return _offset; } }
            internal bool IsGroup { get { return _fieldItem is FieldGroup; } }

            #endregion //Properties
        }

        #endregion //Nested Types
    }
}
