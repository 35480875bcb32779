using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using Infragistics.Windows.Virtualization;
using System.Windows.Media;
using Infragistics.Windows.Controls;
using System.Windows.Controls;
using System.Collections;
using Infragistics.Windows.Selection;
using Infragistics.Windows.Internal;
using System.Windows.Markup;
using System.Windows.Automation.Peers;
using System.Windows.Controls.Primitives;
using Infragistics.Windows.DataPresenter.Internal;
using Infragistics.Shared;
using Infragistics.Windows.Reporting;

namespace Infragistics.Windows.DataPresenter
{
    #region TabularReportViewPanelBase Class

	/// <summary>
	/// Arranges elements in a layout optimized for reporting in a tabular grid.
	/// </summary>
    public abstract class TabularReportViewPanelBase : RecyclingItemsPanel,
        IEmbeddedVisualPaginator, IScrollInfo, ISupportMergedCells
	{
        #region Private Members

        #region Primative Types

        private int _pageCount = 0;
        private bool _isEndReached = false;
        private double _scaleFactor;

        #endregion // Primative Types

        #region Collections
        
        private Hashtable _repeatTypeHelper = new Hashtable();

        #endregion // Collections

        #region Framework Types
        
        private DataPresenterBase _dataPresenter;
        private TabularPagePosition _currentPagePosition = new TabularPagePosition();
        private double _availableExtentInPreviousMeasure = 0;
        private double _largestRecordExtentInPreviousMeasure = 0;
        private RecordListControl _recordListControl;
        private ReportSettings _reportSettings;
        private Orientation _gridViewOrientation;
        private int _totalVisibleGeneratedItems;
        private MergedCellOverlayPanel _mergedCellPanel;
        private ScrollViewer _scrollOwner;
        #endregion // Framework Types

        #endregion // Private Members

        #region Constructor

        /// <summary>
        /// Initializes a new <see cref="TabularReportViewPanelBase"/>
        /// </summary>
        protected internal TabularReportViewPanelBase()
        {
        }

        #endregion // Constructor	

        #region Properties

        #region DataPresenter

        /// <summary>
        /// Gets the <see cref="DataPresenterBase"/> that owns this panel.
        /// </summary>
        public DataPresenterBase DataPresenter
        {
            get
            {
                return this._dataPresenter;
            }
        }
        #endregion // DataPresenter

        #region HorizontalOffset

        internal double HorizontalOffset
        {
            get
            {
                return this._currentPagePosition.HorizontalOffset;
            }
        }
        #endregion // HorizontalOffset

        #region RecordListControl

        internal RecordListControl RecordListControl
        {
            get
            {
                if ( null == this._recordListControl )
                    this._recordListControl = ItemsControl.GetItemsOwner( this ) as RecordListControl;

                return this._recordListControl;
            }
        }
        #endregion // RecordListControl

        #region ScaleFactor

        internal double ScaleFactor
        {
            get
            {
                return this._scaleFactor;
            }
        }
        #endregion // ScaleFactor

        #endregion // Properties
        
        #region Base class overrides
		
		#region ArrangeOverride

        /// <summary>
        /// Arranges the content of a <see cref="TabularReportViewPanelBase"/> element.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
		/// <returns>The actual size that is used after the element is arranged in layout.</returns>
		protected override Size ArrangeOverride( Size finalSize )
		{
			base.ArrangeOverride( finalSize );

            // refers to when we need to render just anything but the page
            if ( null == this._currentPagePosition )
                return finalSize;

			// set up our well known variables
            IList children = this.ChildElements;
            ReportViewBase view = this.DataPresenter.CurrentViewInternal as ReportViewBase;
            double indentation = this.DataPresenter.IsTreeView ? 0 : view.LevelIndentationResolved;
            double offsetY = - this._currentPagePosition.VerticalOffset;
            double offsetX = - this._currentPagePosition.HorizontalOffset;
            double pre, post;
            bool isVertical = (_gridViewOrientation == Orientation.Vertical);
            bool scaleToFitPage = this._reportSettings.HorizontalPaginationMode == HorizontalPaginationMode.Scale && this._scaleFactor < 1;
			Vector currentPositionBeforeGroupBy = new Vector( 0, 0 );
                
            Stack<Vector> extraOffsetStack = null;
            int arrangedCount = 0;
            if ( false == isVertical )
            {
                extraOffsetStack = this._currentPagePosition.ExtraOffsetStack;
                if ( extraOffsetStack.Count > 0 )
                {
                    foreach ( Vector vector in extraOffsetStack )
                    {
                        currentPositionBeforeGroupBy += vector;
                    }
                }
            }

            foreach ( UIElement element in children )
            {
                RecordPresenter recordPresenter = RecordListControl.GetRecordPresenterFromContainer( element );

                bool isGroupByRecordPresenter =  recordPresenter is GroupByRecordPresenter;
                double nestingLevelsIndentation = 0;
                if ( null != recordPresenter )
                {
                    int groupByNestingDepth = recordPresenter.Record.NestingDepthOfGroupByRcds;
                    nestingLevelsIndentation = recordPresenter.Record.NestingDepth * indentation;

                    // need to adjust for record presenters that do not push off the stack whose nesting depths are larger than groupbys
                    if ( null != extraOffsetStack )
                    {
                        while ( groupByNestingDepth < extraOffsetStack.Count )
                        {
                            currentPositionBeforeGroupBy.Y -= extraOffsetStack.Pop().Y;
                        }

                        if ( false == isGroupByRecordPresenter )
                        { 
                            nestingLevelsIndentation -= groupByNestingDepth * indentation;
                        }
                    }

                    if ( isGroupByRecordPresenter )
                    {
                        // for a groupby, the indentation is applied relative to the offsets for groupbys so far
                        offsetX = ( nestingLevelsIndentation * this._scaleFactor ) + currentPositionBeforeGroupBy.X;
                        if ( false == isVertical )
                        {
                            offsetY = -_currentPagePosition.VerticalOffset + currentPositionBeforeGroupBy.Y;
                        }
                    }
                    else if ( isVertical )
                    {
                        // for a standard record, need to take into account the offsets for groupbys so far
                        offsetX = -_currentPagePosition.HorizontalOffset + ( nestingLevelsIndentation * this._scaleFactor ) + currentPositionBeforeGroupBy.X;    // nested items should be indented all the time
                    }
                    else
                    {
                        offsetY = -_currentPagePosition.VerticalOffset + ( nestingLevelsIndentation * this._scaleFactor ) + currentPositionBeforeGroupBy.Y; // nested items should be indented all the time
                    }
                }

                double heightOfElement = element.DesiredSize.Height;
				double widthOfElement = element.DesiredSize.Width;

                if ( isGroupByRecordPresenter )
                {
                    if ( isVertical )
                    {
                        if ( false == scaleToFitPage )
                        {
                            widthOfElement = Math.Max( Math.Max(this._largestRecordExtentInPreviousMeasure, finalSize.Width + this._currentPagePosition.HorizontalOffset) - nestingLevelsIndentation, 10 );
                            offsetX = nestingLevelsIndentation;
                            offsetX -= this._currentPagePosition.HorizontalOffset;
                            recordPresenter.SetValue( RecordPresenter.FixedNearElementTransformPropertyKey,
                                new TranslateTransform( this._currentPagePosition.HorizontalOffset, 0 ) );

                            recordPresenter.SetValue( RecordPresenter.ScrollableElementTransformPropertyKey,
                                new TranslateTransform( -this._currentPagePosition.HorizontalOffset, 0 ) );
                        }
                        else
                        {
                            widthOfElement = Math.Max( widthOfElement, this._largestRecordExtentInPreviousMeasure - nestingLevelsIndentation );
                        }
                    }
                }

                pre = heightOfElement;
                post = widthOfElement;
                if ( scaleToFitPage )
                {
                    pre = heightOfElement * this._scaleFactor;
                    post = widthOfElement * this._scaleFactor;
                }

                if ( scaleToFitPage )
                {
                    element.RenderTransform = new ScaleTransform( this._scaleFactor, this._scaleFactor );
                }
                else
                {
                    element.ClearValue( UIElement.RenderTransformProperty );
                }

                // We'd like to ensure that at least one presenter is arranged in the visible area,
                // even if the arrangement attempts to put it outside the viewport. Any other presenter
                // that would end up outside the viewport is arranged out of view.
                if ( arrangedCount > 0
                    && ( ( ( ( offsetY + pre ) > finalSize.Height ) && isVertical )
                      || ( ( ( offsetX + post ) > finalSize.Width ) && !isVertical ) ) )
                {
                    // Mark the RecordPresenter as not visible. We might need to use this
                    // in the ItemsContainerGenerator.
                    if (recordPresenter != null)
                        recordPresenter.IsArrangedInView = false;

                    element.Arrange(new Rect(-100000, -100000, widthOfElement, heightOfElement));
                }
                else
                {
                    if (recordPresenter != null)
                        recordPresenter.IsArrangedInView = true;
                    element.Arrange( new Rect( offsetX, offsetY, widthOfElement, heightOfElement ) );
                    arrangedCount++;
                }

				if ( isGroupByRecordPresenter )
				{
                    offsetY += pre;
					currentPositionBeforeGroupBy.Y += pre;
                    if ( extraOffsetStack != null )
                    {
                        extraOffsetStack.Push( new Vector( indentation, pre ) );
                    }
				}
				else
				{
					if ( isVertical )
					{
						offsetY += pre;
					}
					else
					{
						offsetX += post;
						// NestingDepthOfParentGroupByRcds is not valid for records with filtered out groupbys
                        if ( recordPresenter != null  && recordPresenter.Record.ParentRecord is GroupByRecord )
						{
							currentPositionBeforeGroupBy.X += post;
						}
					}
				}
            }

			if ( this._mergedCellPanel != null )
			{
				this._mergedCellPanel.InvalidateArrange();

				this._mergedCellPanel.Arrange( new Rect( new Point(), finalSize ) );
			}

            return finalSize;
        }
        #endregion // ArrangeOverride

        #region GetCanCleanupItem
		/// <summary>
		/// OVERRIDE - Returns whether the item can be cleaned up
		/// </summary>
		/// <param name="itemIndex">The index of the item.</param>
		/// <returns>Always true.</returns>
		protected override bool GetCanCleanupItem(int itemIndex)
		{
			return true;
		}
		#endregion //GetCanCleanupItem

        #region GetVisualChild

        /// <summary>
        /// Returns the visual child at the specified index.
        /// </summary>
        /// <param name="index">Parameter must be in the range of 0 - (<see cref="VisualChildrenCount"/> - 1).</param>
        /// <returns>The visual child at the specified index.</returns>
        protected override Visual GetVisualChild(int index)
        {
            if (this._mergedCellPanel != null && index == this.VisualChildrenCount - 1)
                return this._mergedCellPanel;

            return base.GetVisualChild(index);
        }
        #endregion // GetVisualChild

        #region MeasureOverride/OnMeasureCompleted

        /// <summary>
        /// Measures the size required for the elements within a <see cref="TabularReportViewPanelBase"/> to complete their layout.
		/// </summary>
		/// <param name="availableSize">The available size that this object can give to child objects. Infinity can be specified as a value to indicate that the object will size to whatever content is available.</param>
		/// <returns>The size in <see cref="Size"/> that represents the element and all child elements in layout.</returns>
		protected override Size MeasureOverride( Size availableSize )
		{
            // return a quantity otherwise WPF assumes and stops trying to measure children
            if ( null == this._currentPagePosition )
                return new Size( 1, 1 );

			if ( this._mergedCellPanel != null )
				this._mergedCellPanel.InvalidateMeasure();

			DataPresenterBase datapresenter = DataPresenter;
			ReportViewBase reportView = datapresenter.CurrentViewInternal as ReportViewBase;
			bool isTreeView = datapresenter.IsTreeView;
			RepeatType repeatType = this._reportSettings.RepeatType;
			if ( isTreeView && repeatType == RepeatType.LevelChange )
				repeatType = RepeatType.PageBreak;

			if ( repeatType == RepeatType.PageBreak )
				this._repeatTypeHelper.Clear(); 

			// reset the largest record extent we found in this measure ( since MeasureOverride can happen more than once )
			this._largestRecordExtentInPreviousMeasure = 0;
			
			// work our key variables
            double indentation = isTreeView ? 0 : reportView.LevelIndentationResolved;
            Size totalUsedBeforeScaling = new Size( 0, 0 );
			bool isHeightInfinite = double.IsPositiveInfinity(availableSize.Height);
			bool isWidthInfinite = double.IsPositiveInfinity(availableSize.Width);
            
			// "Lightweight" counter var(s)
			int startingChildIndex = -1; // index used to remember where to insert a newly realized element
			int measuredRecordCount = 0;
			int recordsPerPageIndex = this._currentPagePosition.IndexOfFirstRecordOnPage;

			// "Lightweight" reused variable(s)
			FieldLayout lastUsedFieldLayout = null;
			Record lastUsedRecord = null;

			HeaderPlacementInGroupBy headerPlacementInGroupBy = HeaderPlacementInGroupBy.WithDataRecords;

			bool anyAreCurrentlyRealized = false;
			bool anyGenerated = false;
			int lastNestingLevel = 0;

            double maximumWidthAllowed = availableSize.Width;
            double maximumHeightAllowed = availableSize.Height;
            double scaleFactor = 0;
            this._scaleFactor = 1d;

            Vector totalSoFar = new Vector( 0, 0 );
            bool isVertical = (_gridViewOrientation == Orientation.Vertical);
            FieldLayoutNestingLevelKey tempKey = null;
            bool forceMeasure = false;

            int indexForChild;

            this.BeginGeneration( ScrollDirection.None );
			GeneratorPosition genPosition = this.GetGeneratorPositionFromItemIndex(recordsPerPageIndex, out indexForChild);

            IItemContainerGenerator generator = this.ActiveItemContainerGenerator;
            using (IDisposable iStartAt = generator.StartAt(genPosition, GeneratorDirection.Forward, true))
			{
				// "Lightweight" reused var(s)
                int numItems = this.RecordListControl.Items.Count;
				int numRealizedChildren = this.ChildElements.Count;

				bool isTemplateItem = false;
				// Detect whether we are the 'Add new' record item.
                if (numItems == 1)
				{
					DataRecord dr = this.RecordListControl.Items[0] as DataRecord;
					isTemplateItem = dr != null && dr.IsTemplateDataRecord;
				}

				while ( recordsPerPageIndex < numItems )
				{
					UIElement container = generator.GenerateNext( out anyAreCurrentlyRealized ) as UIElement;
                    container.Visibility = Visibility.Visible;

					if ( anyAreCurrentlyRealized )
					{
						// calculate the most adjacent index for insertion; this var is reset to -1 in the MeasurceOverride() method
						if ( startingChildIndex < 0 )
						{
							// It will stop at the most adjacent slot (using the UIElementCollection) as soon as it finds
							// a slot immediately before recordsPerPageIndex.
							startingChildIndex = this.FindSlotForNewlyRealizedRecordPresenter( recordsPerPageIndex );
						}

						if ( startingChildIndex >= numRealizedChildren )
							base.AddInternalChild( container );
						else
							base.InsertInternalChild( startingChildIndex, container );

						startingChildIndex++;
						numRealizedChildren++;

						// inform the generator you're ready for the container
						generator.PrepareItemContainer( container );
					}

					RecordPresenter recordPresenter = RecordListControl.GetRecordPresenterFromContainer( container );

					double groupByHeaderExtent = 0;
                    Size desiredSize;

					if ( null != recordPresenter )
					{
                        // for the add record item we need to turn off visibility of what we don't need as it otherwise takes up more space
                        bool makeContentVisible = false == isTemplateItem;
                        bool shouldForceContainerMeasure = false;
                        recordPresenter.InitializeRecordContentVisibility( makeContentVisible );
						recordPresenter.InitializeExpandableRecordContentVisibility( makeContentVisible );
						recordPresenter.InitializeGroupByRecordContentVisibility( makeContentVisible );

						Record record = recordPresenter.Record;
						int nestingLevel = record.NestingDepth;
						groupByHeaderExtent = indentation * nestingLevel;

						if ( record is DataRecord )
						{
							if ( record.RecordType == RecordType.DataRecord ) 
							{
								( this as ISupportMergedCells ).OnDataRecordMeasured( record as DataRecord );
							} 

							// Determine whether we should print the headers.
							FieldLayout currentFieldLayout = record.FieldLayout;
                            if (currentFieldLayout.IsAutoFit)
                            {
                                forceMeasure = true;
                            }

							if ( null == tempKey || false == tempKey.IsSameKey( currentFieldLayout, nestingLevel ) )
								tempKey = new FieldLayoutNestingLevelKey( currentFieldLayout, nestingLevel );

							if ( currentFieldLayout != lastUsedFieldLayout || nestingLevel != lastNestingLevel )
							{
								if ( repeatType == RepeatType.FirstOccurrence )
								{
									DataRecord record_key = this._repeatTypeHelper[tempKey] as DataRecord;
									if ( null == record_key )
									{
										// if in treeview we only do this on the first time
										// but when in hiearchial mode we do the headers per each 
										// fieldlayout nesting level
										if ( isTreeView == false || this._repeatTypeHelper.Count == 0 )
										{
											shouldForceContainerMeasure = true;
											this._repeatTypeHelper[tempKey] = record;
										}
									}
									else
									{
										if ( record_key == record )
											shouldForceContainerMeasure = true;
									}
								}
								else if ( repeatType == RepeatType.PageBreak )
								{
									if ( ( this._repeatTypeHelper[tempKey] as Nullable<bool> ) == null )
									{
										// if in treeview we only do this on the first time
										// but when in hiearchial mode we do the headers per each 
										// fieldlayout nesting level
										if ( isTreeView == false || this._repeatTypeHelper.Count == 0 )
										{
											shouldForceContainerMeasure = true;
											this._repeatTypeHelper[tempKey] = true;
										}
									}
								}
								else
								{
									shouldForceContainerMeasure = !isTreeView;
								}

								lastNestingLevel = nestingLevel;
								lastUsedFieldLayout = currentFieldLayout;
								headerPlacementInGroupBy = currentFieldLayout.HeaderPlacementInGroupByResolved;
							}

							// Need to remeasure on groupby or if the headers are supposed to be reprinted.
							if ( lastUsedRecord is GroupByRecord )
							{
								shouldForceContainerMeasure = true;
							}

							// only remeasure if at top level
							if ( anyGenerated 
								&& headerPlacementInGroupBy == HeaderPlacementInGroupBy.OnTopOnly
								&& record.ParentRecord is GroupByRecord )
								shouldForceContainerMeasure = false;
						}
						else if ( record is GroupByRecord )
						{
							FieldLayout fl = record.FieldLayout;
							if ( fl != lastUsedFieldLayout )
							{
								headerPlacementInGroupBy = fl.HeaderPlacementInGroupByResolved;
                                if (headerPlacementInGroupBy == HeaderPlacementInGroupBy.OnTopOnly)
                                {
									if ( lastUsedFieldLayout == null || record.ParentRecord is GroupByRecord == false )
										shouldForceContainerMeasure = true;
                                }

								lastNestingLevel = record.NestingDepth;
								lastUsedFieldLayout = fl;
							}
						}
						
						// got to set the header content prior to measuring so on groupbys the measure works with a HarvestedGrid
						recordPresenter.InitializeHeaderContent( shouldForceContainerMeasure );
						lastUsedRecord = record;
					}

					// Need to remeasure the elements while generating.
					container.InvalidateMeasure();
					container.Measure( new Size( double.PositiveInfinity, double.PositiveInfinity ) );
                    			
					desiredSize = container.DesiredSize;

                    #region MeasurePerRecordControlActuallyMeasures
                    if ( isVertical )
                    {
                        #region Harvested Mode/Measure
                        // for harvested mode we don't scale items as they are really all the same width, thus
						// each item is measured at what is returned from the measure method							
												
						this._availableExtentInPreviousMeasure = availableSize.Width;

						// we always keep the first item, even if it doesn't fit
						if ( isHeightInfinite == false && measuredRecordCount != 0
							&& ( totalUsedBeforeScaling.Height + desiredSize.Height <= maximumHeightAllowed ) == false )
						{
							break;
						}

						// keep track of variables to use right after to determine
						// if scaling is necessary or not
						measuredRecordCount++;

						double possibleNewlyLargestMeasurement = ( groupByHeaderExtent + desiredSize.Width );

						this._largestRecordExtentInPreviousMeasure = Math.Max( this._largestRecordExtentInPreviousMeasure,
							possibleNewlyLargestMeasurement );

						// adjust the overall measurement vars
						totalUsedBeforeScaling.Width = this._largestRecordExtentInPreviousMeasure;
						totalUsedBeforeScaling.Height += desiredSize.Height;

                        if (this._reportSettings.HorizontalPaginationMode == HorizontalPaginationMode.Scale)
                        {
                            scaleFactor = availableSize.Width / (groupByHeaderExtent + container.DesiredSize.Width);
                            if (scaleFactor < 1 && scaleFactor < this._scaleFactor)
                            {
                                this._scaleFactor = scaleFactor;
                                // adjust the defined maximum length AFTER setting the _scaleFactor
                                maximumHeightAllowed = availableSize.Height / this._scaleFactor;
                            }
                        }
                        #endregion
                    }
					else
					{
                        #region Measure - Tabular

						// for tabular grids, things are more complex since we can't assume a uniform width for
						// any presenters we may have found
						this._availableExtentInPreviousMeasure = availableSize.Height;

						bool isGroupBy = recordPresenter is GroupByRecordPresenter;
						double possibleNewlyLargestWidth = 0;

						if ( isGroupBy )
						{
							possibleNewlyLargestWidth = Math.Max( totalUsedBeforeScaling.Width,
								totalSoFar.X + groupByHeaderExtent + desiredSize.Width );
						}
						else
						{
							possibleNewlyLargestWidth = Math.Max( totalUsedBeforeScaling.Width, totalSoFar.X + desiredSize.Width );
						}

						// we always keep the first item, even if it doesn't fit
						if ( isWidthInfinite == false && measuredRecordCount != 0
							&& ( possibleNewlyLargestWidth <= maximumWidthAllowed ) == false )
						{
							break;
						}

						// keep track of variables to use right after to determine
						// if scaling is necessary or not
						measuredRecordCount++;

						double adjustBy = desiredSize.Height;

						// for root level groupbys, need to reset the accumulated height so we get 
						// complete measure from container
						if ( isGroupBy && recordPresenter.Record.ParentRecord == null )
							totalSoFar.Y = 0;

						if ( isGroupBy )
						{
							// groupbys take up the total height of themselves and their extents
							// rather than an additive height
							totalSoFar.X += groupByHeaderExtent + desiredSize.Width;
							totalSoFar.Y += desiredSize.Height;
						}
						else
						{
							// data records take as much extent as they are given, but have same height always,
							// which is totalsofar + their height
							totalSoFar.X += desiredSize.Width;
							totalSoFar.Y += groupByHeaderExtent;

							totalUsedBeforeScaling.Height = Math.Max( this._largestRecordExtentInPreviousMeasure, adjustBy );
						}

						this._largestRecordExtentInPreviousMeasure = Math.Max( this._largestRecordExtentInPreviousMeasure, adjustBy );
						totalUsedBeforeScaling.Width = possibleNewlyLargestWidth;

						if ( this._reportSettings.HorizontalPaginationMode == HorizontalPaginationMode.Scale )
						{
							scaleFactor = availableSize.Height / (groupByHeaderExtent + desiredSize.Height);
							if ( scaleFactor < 1 && scaleFactor < this._scaleFactor )
							{
								this._scaleFactor = scaleFactor;
                                // adjust the defined maximum length AFTER setting the _scaleFactor
								maximumWidthAllowed = availableSize.Width / this._scaleFactor;
							}
						} 
                        #endregion
                    }
                    #endregion

					// remember this element as the last element we used
					recordsPerPageIndex++;					
					anyGenerated = true;
				}

                if ( this._currentPagePosition.IndexOfLastRecordOnPage != recordsPerPageIndex - 1 )
                    this._currentPagePosition.IndexOfLastRecordOnPage = Math.Max(this._currentPagePosition.IndexOfFirstRecordOnPage, recordsPerPageIndex - 1);

                this._totalVisibleGeneratedItems = this._currentPagePosition.IndexOfLastRecordOnPage - this._currentPagePosition.IndexOfFirstRecordOnPage;
			}

            this.EndGeneration();

            // Because of the weird absolute/relative from last calls, we use full availablesize
            // when infinity is involved
            if (!isWidthInfinite)
            {
            	if (forceMeasure || totalUsedBeforeScaling.Width == 0 || totalUsedBeforeScaling.Width > availableSize.Width)
                {
            		totalUsedBeforeScaling.Width = availableSize.Width;
                }
            }

            if (!isHeightInfinite)
            {
            	if (totalUsedBeforeScaling.Height == 0 || totalUsedBeforeScaling.Height > availableSize.Height)
                {
            		totalUsedBeforeScaling.Height = availableSize.Height;
                }
            }

			if ( totalUsedBeforeScaling.Width == 0 && totalUsedBeforeScaling.Height == 0 )
				return new Size( 1, 1 );

            this.OnMeasureCompleted( totalUsedBeforeScaling );
            return totalUsedBeforeScaling;
        }
        
        #endregion // MeasureOverride/OnMeasureCompleted

		#region OnPropertyChanged

        /// <summary>
        /// Invoked when a dependency in the tree view of the object has changed.
        /// </summary>
        /// <param name="e">EventArgs that contains the event data.</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if ( e.Property == DataPresenterBase.DataPresenterProperty )
            {
                this._dataPresenter = e.NewValue as DataPresenterBase;

                this._reportSettings = ( this._dataPresenter as DataPresenterReportControl ).Section.Report.ReportSettings;
            }
        }

        #endregion // OnPropertyChanged

        #region TotalVisibleGeneratedItems

        /// <summary>
        /// Gets the total number of visible currently realized items.
        /// </summary>
        protected override int TotalVisibleGeneratedItems
        {
            get
            {
                return this._totalVisibleGeneratedItems;
            }
        }
        #endregion //TotalVisibleGeneratedItems

        #region VisualChildrenCount

        /// <summary>
        /// Gets the number of visual child elements within this element.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get
            {
                int count = base.VisualChildrenCount;
                if (this._mergedCellPanel != null)
                    return count + 1;

                return count;
            }
        }
        #endregion // VisualChildrenCount

        #endregion // Base class overrides

        #region Methods

        internal MergedCellOverlayPanel GetMergedCellPanel( FieldLayout fl = null )
        {
            if ( this._mergedCellPanel != null )
                return this._mergedCellPanel;

            if ( fl != null && fl.Fields.MergedCellFieldCount > 0 )
            {
                this._mergedCellPanel = new MergedCellOverlayPanel( this, this.DataPresenter );

                this.AddVisualChild( this._mergedCellPanel );
            }

            return this._mergedCellPanel;
        }

        internal void OnMeasureCompleted( Size size )
        {
            if ( this._mergedCellPanel != null )
            {
                this._mergedCellPanel.InvalidateMeasure();
                this._mergedCellPanel.InvalidateArrange();
                this._mergedCellPanel.Measure( size );
            }
        }

        #region CalculateExtraExtentNeeded

        private double CalculateExtraExtentNeeded()
        {
            bool scaleToFitPage = this._reportSettings.HorizontalPaginationMode == HorizontalPaginationMode.Scale && this._scaleFactor < 1;
            // _availableExtentInPreviousMeasure is the orthogonal axes that extends beyond the page, so we
            // would subtract the avaialble extent in this axis so we can get the 
            // difference between the extent available and the extent used in that axis.
            if ( scaleToFitPage )
            {
                return 0;
            }
            else
            {
                return Math.Max( this._largestRecordExtentInPreviousMeasure - this._availableExtentInPreviousMeasure, 0 );
            }
        }
        #endregion //CalculateExtraExtentNeeded

        #region FindSlotForNewlyRealizedRecordPresenter

        private int FindSlotForNewlyRealizedRecordPresenter( int newItemIndex )
        {
            var realizedChildren = this.ChildElements;
            int count = realizedChildren.Count;
            if (count == 0)
            {
                return 0;
            }

            var generator =  this.ActiveItemContainerGenerator;
            for (int slot = 0; slot < count; slot++)
            {
                int itemIndex = generator.IndexFromGeneratorPosition(new GeneratorPosition(slot, 0));
                if (itemIndex >= newItemIndex)
                {
                    return slot;
                }
            }

            return count;
        }
        #endregion //FindSlotForNewlyRealizedRecordPresenter

        #region GetGeneratorPositionFromItemIndex

        private GeneratorPosition GetGeneratorPositionFromItemIndex( int itemIndex, out int childIndex )
        {
			// We have to use the ActiveGenerator until it starts working better with StopAt.
			IItemContainerGenerator activeGenerator = this.ActiveItemContainerGenerator;
			GeneratorPosition genPosition = activeGenerator != null
				? activeGenerator.GeneratorPositionFromIndex( itemIndex )
				: new GeneratorPosition( -1, itemIndex + 1 );

            childIndex = genPosition.Offset == 0 ? genPosition.Index : genPosition.Index + 1;
            return genPosition;
        }
        #endregion // GetGeneratorPositionFromItemIndex

        #region EstimatePageCount
        private void EstimatePageCount()
        {
            // Get the count of records that can be visible on a given page.
            int recordsOnPage = 1 + this._currentPagePosition.IndexOfLastRecordOnPage - this._currentPagePosition.IndexOfFirstRecordOnPage;

            // If this is negative, the page is empty, so just set the page count to 0 and return.
            if (recordsOnPage < 1)
            {
                this._pageCount = 0;
                this._isEndReached = true;
                return;
            }

            // Find the largest the orthogonal extent of the report can be and round it up to the 
            // nearest whole number.
            double orthogonalExtent = this._largestRecordExtentInPreviousMeasure / this._availableExtentInPreviousMeasure;
            int orthogonalPages = (int)Math.Ceiling(orthogonalExtent);

            // Find out how many whole pages are in the report by dividing the total records by the record count per page.
            int totalRecordCount = this._recordListControl.Items.Count;
            double reportPages = (double)totalRecordCount / (double)recordsOnPage;

            // Round up the number of whole pages because the last page is also necessary.
            this._pageCount = (int)Math.Ceiling(reportPages);

            // If the report extends past the orthogonal axes of the page, each page of the report needs to be shown that many times
            // to see all parts of the report.
            if (orthogonalPages > 1 && this._reportSettings.HorizontalPaginationMode != HorizontalPaginationMode.Scale)
                this._pageCount *= orthogonalPages;
        }
        #endregion EstimatePageCount

        #endregion // Methods

        #region IEmbeddedVisualPaginator Members

        void IEmbeddedVisualPaginator.BeginPagination( ReportSection section )
        {
            ReportViewBase reportView = this._dataPresenter.CurrentViewInternal as ReportViewBase;
            this._gridViewOrientation = reportView.LogicalOrientation;
            this._currentPagePosition = new TabularPagePosition();
            this._currentPagePosition.GridViewOrientation = this._gridViewOrientation;
            this._isEndReached = false;
            this._repeatTypeHelper.Clear();
            ( (IEmbeddedVisualPaginator)this ).MoveToPosition( PagePosition.FirstPage );
            this.EstimatePageCount();
        }

        object IEmbeddedVisualPaginator.CurrentPageDataContext
        {
            get
            {
                if ( null != this._currentPagePosition )
                {
                    int index = this._currentPagePosition.IndexOfFirstRecordOnPage;
                    if ( index >= 0 )
                    {
                        RecordListControl recordListControl = this.RecordListControl;
                        if ( null != recordListControl && recordListControl.Items.Count > index )
                            return recordListControl.Items[index];
                    }
                }

                return null;
            }
        }

        PagePosition IEmbeddedVisualPaginator.CurrentPagePosition
        {
            get
            {
                if ( null == this._currentPagePosition )
                    return PagePosition.InvalidPage;
                else if ( this._isEndReached )
                    return PagePosition.LastPage;

                return this._currentPagePosition.Clone() as PagePosition;
            }
        }

        int IEmbeddedVisualPaginator.LogicalPageNumber
        {
            get
            {
                return this._currentPagePosition.LogicalPageNumber;
            }
        }

        int IEmbeddedVisualPaginator.LogicalPagePartNumber
        {
            get
            {
                return this._currentPagePosition.LogicalPagePartNumber;
            }
        }

        int IEmbeddedVisualPaginator.EstimatedPageCount
        {
            get
            {
                return this._pageCount;
            }
        }

        void IEmbeddedVisualPaginator.EndPagination()
        {
            this._currentPagePosition = null;
        }

        bool IEmbeddedVisualPaginator.MoveToNextPage()
        {
            double extraExtentNeeded = this.CalculateExtraExtentNeeded();
            this._currentPagePosition.ExtraExtentNeeded = extraExtentNeeded;
            this._currentPagePosition.TotalRowCount = this.RecordListControl.Items.Count;

            if ( this._reportSettings.HorizontalPaginationMode == HorizontalPaginationMode.Scale )
            {
                this._currentPagePosition.ExtraExtentNeeded = 0;
                if ( this._gridViewOrientation == Orientation.Vertical )
                {
                    if ( false == this._currentPagePosition.MoveDown( this._availableExtentInPreviousMeasure ) )
                        return false;
                }
                else
                {
                    if ( false == this._currentPagePosition.MoveLeft( this._availableExtentInPreviousMeasure ) )
                        return false;
                }
            }
            else
            {
                if ( this._reportSettings.PagePrintOrder == PagePrintOrder.Horizontal )
                {
                    if ( false == this._currentPagePosition.MoveLeft( this._availableExtentInPreviousMeasure ) )
                    {
                        if ( false == this._currentPagePosition.MoveDownGoToStartOfRow( this._availableExtentInPreviousMeasure ) )
                            return false;
                    }
                    else if ( this._gridViewOrientation == Orientation.Vertical )
                    {

                        this.InvalidateArrange();
                        this.UpdateLayout();
                        if ( this._currentPagePosition.IsEndReached )
                            this._isEndReached = true;
                        return true;
                    }
                }
                    // Down then Across
                else if ( this._reportSettings.PagePrintOrder == PagePrintOrder.Vertical )
                {
                    if ( false == this._currentPagePosition.MoveDown( this._availableExtentInPreviousMeasure ) )
                    {
                        if ( false == this._currentPagePosition.MoveLeftGoToTop( this._availableExtentInPreviousMeasure ) )
                            return false;
                    }
                }
                else
                {
                    throw new Exception( "Invalid PagePrintOrder value!" );
                }
            }

            this.InvalidateMeasure();
            this.UpdateLayout();

            extraExtentNeeded = this.CalculateExtraExtentNeeded();
            this._currentPagePosition.ExtraExtentNeeded = extraExtentNeeded;
            if ( this._currentPagePosition.IsEndReached )
                this._isEndReached = true;
            return true;
        }

        // NOTE: with this implementation you can't scroll or move to a new position that isn't the the position that got measured
        //       you can only move to a new page at the time or to the first page
        bool IEmbeddedVisualPaginator.MoveToPosition( PagePosition pagePosition )
        {
            TabularPagePosition pos = pagePosition as TabularPagePosition;
            this._isEndReached = false;

            if ( null == pos )
            {
                if ( pagePosition == PagePosition.FirstPage )
                {
                    if ( this._currentPagePosition.IsOnFirstPosition() )
                    {
                        if ( this._scaleFactor * this._largestRecordExtentInPreviousMeasure - this._availableExtentInPreviousMeasure > 0 )
                        {
                            this._isEndReached = false;
                            return true;
                        }
                        // This scenario means the first page is empty, so cease paginating. This can happen if the got so
                        // small that no child elements could be realized in the first Measure pass.
                        else if ( this._currentPagePosition.IsEndReached )
                        {
                            this._isEndReached = true;
                        }

                        return true;
                    }
                    else
                    {
                        this._currentPagePosition.MoveToFirstPage();
                    }
                }
                else if ( pagePosition == PagePosition.LastPage )
                {
                    return ( (IEmbeddedVisualPaginator)this ).MoveToNextPage();
                }
                else
                {
                    throw new ArgumentException( DataPresenterBase.GetString( "LE_InvalidMoveToPagePosition", pagePosition ) );
                }
            }
            else
            {
                this._currentPagePosition = pos.Clone() as TabularPagePosition;
            }


            double extraExtentNeeded = this.CalculateExtraExtentNeeded();
            this._currentPagePosition.ExtraExtentNeeded = extraExtentNeeded;
            this._currentPagePosition.TotalRowCount = this.RecordListControl.Items.Count;
            this.InvalidateMeasure();
            this.UpdateLayout();
            if ( this._currentPagePosition.IsEndReached )
                this._isEndReached = true;
            return true;
        }
        #endregion

        #region IScrollInfo

        bool IScrollInfo.CanHorizontallyScroll
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        bool IScrollInfo.CanVerticallyScroll
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        double IScrollInfo.ExtentHeight
        {
            get
            {
                return 1000000d;
            }
        }

        double IScrollInfo.ExtentWidth
        {
            get
            {
                return 1000000d;
            }
        }

        double IScrollInfo.HorizontalOffset
        {
            get
            {
                if ( null == this._currentPagePosition )
                    return 0;

                return this._currentPagePosition.HorizontalOffset;
            }
        }

        void IScrollInfo.LineDown()
        {
        }

        void IScrollInfo.LineLeft()
        {
        }

        void IScrollInfo.LineRight()
        {
        }

        void IScrollInfo.LineUp()
        {
        }

        Rect IScrollInfo.MakeVisible( Visual visual, Rect rectangle )
        {
            return new Rect();
        }

        void IScrollInfo.MouseWheelDown()
        {
        }

        void IScrollInfo.MouseWheelLeft()
        {
        }

        void IScrollInfo.MouseWheelRight()
        {
        }

        void IScrollInfo.MouseWheelUp()
        {
        }

        void IScrollInfo.PageDown()
        {
        }

        void IScrollInfo.PageLeft()
        {
        }

        void IScrollInfo.PageRight()
        {
        }

        void IScrollInfo.PageUp()
        {
        }

        ScrollViewer IScrollInfo.ScrollOwner
        {
            get
            {
                return this._scrollOwner;
            }
            set
            {
                this._scrollOwner = value;
            }
        }

        void IScrollInfo.SetHorizontalOffset( double offset )
        {
        }

        void IScrollInfo.SetVerticalOffset( double offset )
        {
        }

        double IScrollInfo.VerticalOffset
        {
            get
            {
                if ( null == this._currentPagePosition )
                    return 0;

                return this._currentPagePosition.VerticalOffset;
            }
        }

        double IScrollInfo.ViewportHeight
        {
            get
            {
                return this.ActualHeight;
            }
        }

        double IScrollInfo.ViewportWidth
        {
            get
            {
                return this.ActualWidth;
            }
        }
        #endregion

        #region ISupportMergedCells

        void ISupportMergedCells.OnMainPanelArranged( Size finalSize )
        { 
        }


        void ISupportMergedCells.OnDataRecordMeasured(DataRecord dr)
        {
            MergedCellOverlayPanel mcvp = this.GetMergedCellPanel( dr.FieldLayout );
        }
        #endregion // ISupportMergedCells



        #region TabularPagePosition Class

        private class TabularPagePosition : PagePosition, ICloneable
        {
            #region Private Members

            private int _logicalRow;
            private int _logicalColumn;
            private int _indexOfFirstRecordOnPage;
            private int _indexOfLastRecordOnPage;
            private double _horizontalOffset;
            private double _verticalOffset;
            private double _extraExtentNeeded;
            private int _totalRowCount = 0;
            private Orientation _gridViewOrientation;
            private Size _availableSize;
            private bool _isLeftThenDown;
            private Stack<Vector> _extraOffsetStack;
            private List<PositionData> _horizontalOptimization = new List<PositionData>();
            
            #endregion // Private Members

            #region Constructors

            internal TabularPagePosition()
                : this( 0, 0, 0, 0 )
            {
            }

            internal TabularPagePosition( int indexOfFirstRecordOnPage )
                : this( indexOfFirstRecordOnPage, 0, 0, 0 )
            {
            }

            internal TabularPagePosition( int indexOfFirstRecordOnPage, int indexOfLastRecordOnPage, double horizontalOffset, double verticalOffset )
            {
                this._indexOfFirstRecordOnPage = indexOfFirstRecordOnPage;
                this._indexOfLastRecordOnPage = indexOfLastRecordOnPage;
                this._horizontalOffset = horizontalOffset;
                this._verticalOffset = verticalOffset;
                this._extraExtentNeeded = 0;
                this._totalRowCount = 0;
                this._logicalRow = 1;
                this._logicalColumn = 1;
            }

            #endregion // Constructors

            #region Properties

            #region Internal Properties

            #region IsEndReached
            internal bool IsEndReached
            {
                get
                {
                    // In left then down grid orientation, we only need to see if all rows have been shown.  
                    // The _extraExtentNeeded will never be less than the offset, because we don't know how far
                    // the next columns are until we try to page left.
                    if ( this._isLeftThenDown )
                    {
                        if ( this._totalRowCount <= this._indexOfLastRecordOnPage + 1 )
                        {
                            if ( this._gridViewOrientation == Orientation.Vertical )
                            {
                                if ( this._extraExtentNeeded <= this._horizontalOffset )
                                    return true;
                            }
                            else
                            {
                                if ( this._extraExtentNeeded <= this._verticalOffset )
                                    return true;
                            }
                        }
                        return false;
                    }

                    double offset = ( this._gridViewOrientation == Orientation.Vertical ? this._horizontalOffset : this._verticalOffset );
                    if ( this._extraExtentNeeded <= offset )
                    {
                        if ( offset == 0 && this._totalRowCount <= this._indexOfLastRecordOnPage + 1 && this._horizontalOptimization.Count == 0 )
                        {
                            return true;
                        }
                        else if ( offset != 0 && this._horizontalOptimization.Count == 0 )
                        {
                            return true;
                        }
                    }

                    return false;
                }
            }
            #endregion // IsEndReached

            #region AvailableSize

            internal Size AvailableSize
            {
                get
                {
                    return this._availableSize;
                }
                set
                {
                    this._availableSize = value;
                }
            }
            #endregion // AvailableSize

            #region ExtraOffsetStack
            internal Stack<Vector> ExtraOffsetStack
            {
                get
                {
                    if ( null == this._extraOffsetStack )
                        this._extraOffsetStack = new Stack<Vector>();

                    return this._extraOffsetStack;
                }
            }

            #endregion // ExtraOffsetStack

            #region GridViewOrientation

            internal Orientation GridViewOrientation
            {
                get
                {
                    return this._gridViewOrientation;
                }
                set
                {
                    this._gridViewOrientation = value;
                }
            }
            #endregion // GridViewOrientation

            #region LogicalPageNumber
            internal int LogicalPageNumber
            {
                get
                {
                    return this._logicalRow;
                }
            }
            #endregion // LogicalPageNumber

            #region LogicalPagePartNumber
            internal int LogicalPagePartNumber
            {
                get
                {
                    return this._logicalColumn;
                }
            }
            #endregion // LogicalPagePartNumber

            #region IndexOfFirstRecordOnPage
            internal int IndexOfFirstRecordOnPage
            {
                get
                {
                    return this._indexOfFirstRecordOnPage;
                }
            }
            #endregion // IndexOfFirstRecordOnPage

            #region IndexOfLastRecordOnPage
            internal int IndexOfLastRecordOnPage
            {
                get
                {
                    return this._indexOfLastRecordOnPage;
                }
                set
                {
                    this._indexOfLastRecordOnPage = value;
                }
            }
            #endregion // IndexOfLastRecordOnPage

            #region HorizontalOffset
            internal double HorizontalOffset
            {
                get
                {
                    return this._horizontalOffset;
                }
            }
            #endregion // HorizontalOffset

            #region VerticalOffset
            internal double VerticalOffset
            {
                get
                {
                    return this._verticalOffset;
                }
            }
            #endregion // VerticalOffset

            #region ExtraExtentNeeded
            internal double ExtraExtentNeeded
            {
                get
                {
                    return this._extraExtentNeeded;
                }
                set
                {
                    this._extraExtentNeeded = value;
                }
            }
            #endregion // ExtraExtentNeeded

            #region TotalRowCount
            internal int TotalRowCount
            {
                get
                {
                    return this._totalRowCount;
                }
                set
                {
                    this._totalRowCount = value;
                }
            }

            #endregion // TotalRowCount

            #endregion // Internal Properties

            #endregion // Properties

            #region Methods

            #region Public Methods

            public override bool Equals( Object obj )
            {
                TabularPagePosition tabularPos = obj as TabularPagePosition;

                if ( null == tabularPos )
                    return false;

                if ( tabularPos.IndexOfFirstRecordOnPage == this.IndexOfFirstRecordOnPage &&
                     tabularPos.IndexOfLastRecordOnPage == this.IndexOfLastRecordOnPage &&
                     tabularPos.HorizontalOffset == this.HorizontalOffset &&
                     tabularPos.VerticalOffset == this.VerticalOffset )
                {
                    return true;
                }

                return false;
            }

            public override int GetHashCode()
            {
                int hash = ( this._indexOfFirstRecordOnPage.GetHashCode() / 4 ) +
                    ( this._indexOfLastRecordOnPage.GetHashCode() / 4 ) +
                    ( this._verticalOffset.GetHashCode() / 4 ) +
                    ( this._horizontalOffset.GetHashCode() / 4 );

                return hash;
            }

            #endregion // Public Methods

            #region Private Methods

            internal bool MoveLeft( double offset )
            {
                this._isLeftThenDown = true;

                // First Break : we are not paging
                if ( this._gridViewOrientation == Orientation.Vertical )
                {
                    if ( this._extraExtentNeeded <= this._horizontalOffset )
                        return false;

                    this._horizontalOffset += offset;
                }
                else
                {
                    // Remember the current spot before moving left

                    if ( this._extraExtentNeeded > this._verticalOffset )
                        this._horizontalOptimization.Add( new PositionData( this._indexOfFirstRecordOnPage, this._logicalColumn ) );

                    if ( this._totalRowCount <= this._indexOfLastRecordOnPage + 1 )
                        return false;
                    // if we are starting in the middle of the column, we just move down to the end of the column
                    if ( this._verticalOffset == 0 )
                    {
                        this._indexOfFirstRecordOnPage = this._indexOfLastRecordOnPage + 1;
                        this._indexOfLastRecordOnPage = -1;
                    }
                    // we've already moved past our first column down, so we need to now move to the next column
                    else
                    {
                        // Second Break : we are done, no need to finish this column since there was no down previously
                        if ( this._horizontalOptimization.Count == 0 )
                            return false;

                        this._indexOfFirstRecordOnPage = this._horizontalOptimization[0].FirstRowOnPage;
                        this._indexOfLastRecordOnPage = -1;
                        this._logicalColumn = this._horizontalOptimization[0].LogicalRow;
                        this._horizontalOptimization.RemoveAt( 0 );
                        return true;
                    }
                }

                // break not reached, so we update logical column
                this._logicalColumn++;
                return true;
            }

            internal bool MoveLeftGoToTop( double offset )
            {
                if ( this._gridViewOrientation == Orientation.Vertical )
                {
                    if ( this._horizontalOptimization.Count == 0 )
                        return false;
                    // Leave the vertPos alone
                    this._indexOfFirstRecordOnPage = this._horizontalOptimization[0].FirstRowOnPage;
                    this._indexOfLastRecordOnPage = -1;
                    this._logicalRow = this._horizontalOptimization[0].LogicalRow;
                    this._horizontalOffset += offset;
                    this._verticalOffset = 0;
                    this._horizontalOptimization.RemoveAt( 0 );
                }
                else
                {
                    if ( this._totalRowCount <= this._indexOfLastRecordOnPage + 1 )
                        return false;
                    // move to top of next column on a far left column, set up for returning false at far right column
                    this._verticalOffset = 0;
                    this._indexOfFirstRecordOnPage = this._indexOfLastRecordOnPage + 1;
                    this._indexOfLastRecordOnPage = -1;
                    this._logicalRow = 1;
                }

                // break was not reached so return true
                this._logicalColumn++;
                return true;
            }

            internal void MoveToFirstPage()
            {
                this._indexOfFirstRecordOnPage = 0;
                this._indexOfLastRecordOnPage = -1;
                this._verticalOffset = 0;
                this._horizontalOffset = 0;
                this._extraExtentNeeded = 0;
                this._logicalRow = 1;
                this._logicalColumn = 1;
            }

            internal bool MoveDown( double offset )
            {
                if ( this._gridViewOrientation == Orientation.Vertical )
                {
                    // move down and save the position
                    if ( this._extraExtentNeeded > this._horizontalOffset )
                        this._horizontalOptimization.Add( new PositionData( this._indexOfFirstRecordOnPage, this._logicalRow ) );

                    if ( this._totalRowCount <= this._indexOfLastRecordOnPage + 1 )
                        return false;

                    // if we are starting in the middle of the column, we just move across to the end of the column
                    if ( this._horizontalOffset == 0 )
                    {
                        this._indexOfFirstRecordOnPage = this._indexOfLastRecordOnPage + 1;
                        this._indexOfLastRecordOnPage = -1;
                    }

                    // we've already moved across, so we need to move down to the next section of rows 
                    // in this column
                    else
                    {
                        // done here
                        if ( this._horizontalOptimization.Count == 0 )
                            return false;

                        this._indexOfFirstRecordOnPage = this._horizontalOptimization[0].FirstRowOnPage;
                        this._indexOfLastRecordOnPage = -1;
                        this._logicalRow = this._horizontalOptimization[0].LogicalRow;
                        this._horizontalOptimization.RemoveAt( 0 );
                        return true;
                    }
                }
                else
                {
                    if ( this._extraExtentNeeded <= this._verticalOffset )
                        return false;

                    this._verticalOffset += offset;
                }

                this._logicalRow++;
                return true;
            }

            internal bool MoveDownGoToStartOfRow( double offset )
            {
                if ( this._gridViewOrientation == Orientation.Vertical )
                {
                    if ( this._totalRowCount <= this._indexOfLastRecordOnPage + 1 )
                        return false;

                    this._horizontalOffset = 0;
                    this._indexOfFirstRecordOnPage = this._indexOfLastRecordOnPage + 1;
                    this._indexOfLastRecordOnPage = -1;
                }
                else
                {                    
                    if ( this._horizontalOptimization.Count == 0 )
                        return false;
                    // fix the vertPos to the largest ending
                    this._indexOfFirstRecordOnPage = this._horizontalOptimization[0].FirstRowOnPage;
                    this._indexOfLastRecordOnPage = 0; // jump back to start
                    this._logicalColumn = this._horizontalOptimization[0].LogicalRow;
                    this._horizontalOffset = 0;
                    this._verticalOffset += offset;
                    this._horizontalOptimization.RemoveAt( 0 );
                }

                this._logicalRow++;
                this._logicalColumn = 1;
                return true;
            }

            internal bool IsOnFirstPosition()
            {
                if ( this._indexOfFirstRecordOnPage == 0 && this._indexOfLastRecordOnPage != 0 &&
                    this._verticalOffset == 0 && this._horizontalOffset == 0 )
                    return true;

                return false;
            }

            #endregion // Private Methods

            #endregion // Methods

            #region ICloneable Members

            public object Clone()
            {
                TabularPagePosition clone = new TabularPagePosition( this._indexOfFirstRecordOnPage, this._indexOfLastRecordOnPage,
                    this._horizontalOffset, this._verticalOffset );

                clone.GridViewOrientation = this.GridViewOrientation;
                clone._logicalColumn = this._logicalColumn;
                clone._logicalRow = this._logicalRow;
                clone._extraExtentNeeded = this._extraExtentNeeded;
                clone._horizontalOptimization = new List<PositionData>( this._horizontalOptimization );

                if ( this._extraOffsetStack != null && this._extraOffsetStack.Count > 0 )
                {
                    // we want to preserve the order in which the offsets were added, so we need to push on to the temporary array backwards
                    // and then after cloning the array, we reverse the array again which effectively reverses it to what was cloned orignally
                    Vector[] array = this._extraOffsetStack.ToArray();
                    Array.Reverse( array, 0, array.Length );
                    clone._extraOffsetStack = new Stack<Vector>( array );
                }

                return clone;
            }
            #endregion // ICloneable Members
        }
        #endregion // TabularPagePosition Class

        #region PositionData

        private class PositionData
        {
            public int FirstRowOnPage;
            public int LogicalRow;
            public PositionData( int indexRow, int logicalRow )
            {
                this.FirstRowOnPage = indexRow;
                this.LogicalRow = logicalRow;
            }
        }
        #endregion // PositionData

        #region FieldLayoutNestingLevelKey

        private class FieldLayoutNestingLevelKey
        {
            private FieldLayout _fieldLayout;
            private int _nestingLevel;

            internal FieldLayoutNestingLevelKey( FieldLayout fieldLayout, int nestingLevel )
            {
                this._fieldLayout = fieldLayout;
                this._nestingLevel = nestingLevel;
            }

            public override bool Equals( Object obj )
            {
                FieldLayoutNestingLevelKey otherKey = obj as FieldLayoutNestingLevelKey;
                if ( null == otherKey )
                    return false;

                return otherKey._nestingLevel == this._nestingLevel && otherKey._fieldLayout == this._fieldLayout;
            }

            public override int GetHashCode()
            {
                return ( this._fieldLayout.GetHashCode() / 10 ) +
                ( this._nestingLevel.GetHashCode() / 10 );
            }

            internal bool IsSameKey( FieldLayout fl, int nestingDepth )
            {
                return nestingDepth == this._nestingLevel && fl == this._fieldLayout;
            }
        }
        #endregion // FieldLayoutNestingLevelKey
	}
	#endregion // TabularReportViewPanelBase Class
}
