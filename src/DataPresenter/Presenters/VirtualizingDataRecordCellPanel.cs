using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Infragistics.Controls.Layouts.Primitives;
using Infragistics.Windows.DataPresenter.Internal;
using Infragistics.Windows.Selection;

namespace Infragistics.Windows.DataPresenter
{
	#region VirtualizingDataRecordCellPanel Class

	/// <summary>
	/// Lays out the cells of a record (or, in a header, the labels of a field layout) with the field layout's grid-bag layout
	/// manager, creating the cell elements only for the fields that are in view (plus the fields that are never virtualized).
	/// Fields fixed to an edge stay in view while the other fields scroll.
	/// </summary>
	/// <remarks>
	/// <p class="body">The elements are <see cref="CellValuePresenter"/>s (<see cref="FilterCellValuePresenter"/>s in a filter
	/// record), <see cref="CellPresenter"/>s when the field layout shows the labels within the cells, and label presenters in
	/// a header. In the field layout's template record the panel only arranges the <see cref="CellPlaceholder"/>s that the
	/// template record cache puts in it.</p>
	/// </remarks>
	/// <seealso cref="RecordCellAreaBase"/>
	public class VirtualizingDataRecordCellPanel : Panel, ILayoutContainer
	{
		#region Member Variables

		private Dictionary<FieldItem, FrameworkElement> _elements = new Dictionary<FieldItem, FrameworkElement>();
		private Dictionary<FieldLayoutItemBase, Rect> _itemRects = new Dictionary<FieldLayoutItemBase, Rect>();
		private Dictionary<FieldItem, Rect> _elementRects = new Dictionary<FieldItem, Rect>();
		private HashSet<FieldItem> _forcedFields;
		private List<FieldItem> _fieldsInView = new List<FieldItem>();
		private FieldLayout _fieldLayout;
		private bool _elementsAreCellPresenters;
		private bool _elementsAreFilterCells;
		private bool _elementsAreLabels;
		private bool _elementsAreSummaryCells;
		private Size _layoutManagerSize;
		private int _cachedDimensionsCount;
		private FixedFieldSplitter _nearSplitter;
		private FixedFieldSplitter _farSplitter;
		private double _nearFixedExtent;
		private double _farFixedStart = double.NaN;
		private SummaryResultCollection _summaryResults;

		#endregion //Member Variables

		#region Constructor

		static VirtualizingDataRecordCellPanel()
		{
			GridUtilities.SuppressBringIntoView(typeof(VirtualizingDataRecordCellPanel));
		}

		/// <summary>
		/// Initializes a new <see cref="VirtualizingDataRecordCellPanel"/>
		/// </summary>
		public VirtualizingDataRecordCellPanel()
		{
		}

		#endregion //Constructor

		#region Base class overrides

		#region ArrangeOverride

		/// <summary>
		/// Arranges the cell elements at the positions of their fields (fixed fields shifted to stay in view).
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			if (this.IsTemplatePanel)
			{
				this.ArrangeTemplateChildren();
				return finalSize;
			}

			foreach (KeyValuePair<FieldItem, FrameworkElement> pair in this._elements)
			{
				Rect rect;

				if (this._elementRects.TryGetValue(pair.Key, out rect))
				{
					Vector shift = this.GetFixedAreaOffset(pair.Key.ActualFixedLocation, false);
					rect.Offset(shift);
					pair.Value.Arrange(rect);
				}
				else
					pair.Value.Arrange(new Rect());

				// a summary cell (an items control, whose clip isn't coerced) is clipped here
				if (this._elementsAreSummaryCells)
					pair.Value.Clip = this.GetCellClip(pair.Value, pair.Key);
				else
					pair.Value.CoerceValue(UIElement.ClipProperty);
			}

			this.ArrangeSplitter(this._nearSplitter, this._nearFixedExtent, FixedFieldLocation.FixedToNearEdge, finalSize);
			this.ArrangeSplitter(this._farSplitter, this._farFixedStart, FixedFieldLocation.FixedToFarEdge, finalSize);

			return finalSize;
		}

		#endregion //ArrangeOverride

		#region MeasureOverride

		/// <summary>
		/// Lays out the fields with the layout manager, creates the elements of the fields in view and measures them.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			if (this.IsTemplatePanel)
				return this.MeasureTemplateChildren();

			this.VerifyContext();

			FieldGridBagLayoutManager lm = this.GetLayoutManager();

			if (null == lm)
			{
				this.ReleaseElements();
				return new Size();
			}

			if (this._cachedDimensionsCount == 0 || this._itemRects.Count == 0)
				this.PerformLayout(lm, availableSize);

			this.CalculateElementRects();
			this.VerifyElements();

			SummaryRecord summaryRecord = this._elementsAreSummaryCells ? this.Record as SummaryRecord : null;
			SummaryResultCollection summaryResults = null != summaryRecord ? summaryRecord.ParentCollection.SummaryResultsInternal : null;

			// the summary cells are measured again when the record's summaries change
			if (summaryResults != this._summaryResults)
			{
				if (null != this._summaryResults)
					CollectionChangedEventManager.RemoveHandler(this._summaryResults, this.OnSummaryResultsChanged);

				this._summaryResults = summaryResults;

				if (null != summaryResults)
					CollectionChangedEventManager.AddHandler(summaryResults, this.OnSummaryResultsChanged);
			}

			foreach (KeyValuePair<FieldItem, FrameworkElement> pair in this._elements)
			{
				Rect rect;
				this._elementRects.TryGetValue(pair.Key, out rect);

				if (null != summaryRecord && pair.Key is Field)
					SetSummaryResults((ItemsControl)pair.Value, summaryRecord, (Field)pair.Key);

				pair.Value.Measure(rect.Size);
			}

			if (null != this._nearSplitter)
				this._nearSplitter.Measure(availableSize);

			if (null != this._farSplitter)
				this._farSplitter.Measure(availableSize);

			return this._layoutManagerSize;
		}

		#endregion //MeasureOverride

		#region OnPropertyChanged

		/// <summary>
		/// Follows the record or field layout (DataContext) and the scroll state of the fixed fields.
		/// </summary>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			DependencyProperty property = e.Property;

			if (property == FrameworkElement.DataContextProperty)
			{
				this._forcedFields = null;
				this.InitializeName();
				this.InvalidateMeasure();
			}
			else if (property == FixedFieldInfoProperty || property == FixedFieldOffsetProperty ||
				property == FixedFieldViewportExtentProperty || property == FixedFieldExtentProperty)
			{
				// other fields come into view
				this.InvalidateMeasure();
				this.InvalidateArrange();
			}
		}

		#endregion //OnPropertyChanged

		#region OnVisualParentChanged

		/// <summary>
		/// Names the panel (ContentItemGrid, or HeaderItemGrid in a header) so the template record cache finds it.
		/// </summary>
		protected override void OnVisualParentChanged(DependencyObject oldParent)
		{
			base.OnVisualParentChanged(oldParent);

			this.InitializeName();
		}

		#endregion //OnVisualParentChanged

		#endregion //Base class overrides

		#region Properties

		#region Public Properties

		#region FixedFieldInfo

		/// <summary>
		/// Identifies the inherited FixedFieldInfo attached property: the <see cref="DataPresenter.FixedFieldInfo"/> of the
		/// record presenter that says how far the fields are scrolled.
		/// </summary>
		public static readonly DependencyProperty FixedFieldInfoProperty = DependencyProperty.RegisterAttached("FixedFieldInfo",
			typeof(FixedFieldInfo), typeof(VirtualizingDataRecordCellPanel), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

		/// <summary>
		/// Returns the fixed field info in effect for the element.
		/// </summary>
		public static FixedFieldInfo GetFixedFieldInfo(DependencyObject d)
		{
			return (FixedFieldInfo)d.GetValue(FixedFieldInfoProperty);
		}

		#endregion //FixedFieldInfo

		#region FixedFieldOffset

		/// <summary>
		/// Identifies the inherited FixedFieldOffset attached property: how far the fields are scrolled.
		/// </summary>
		public static readonly DependencyProperty FixedFieldOffsetProperty = DependencyProperty.RegisterAttached("FixedFieldOffset",
			typeof(double), typeof(VirtualizingDataRecordCellPanel), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.Inherits));

		/// <summary>
		/// Returns the scroll offset of the fields in effect for the element.
		/// </summary>
		public static double GetFixedFieldOffset(DependencyObject d)
		{
			return (double)d.GetValue(FixedFieldOffsetProperty);
		}

		#endregion //FixedFieldOffset

		#region FixedFieldViewportExtent

		/// <summary>
		/// Identifies the inherited FixedFieldViewportExtent attached property: the extent of the area in which the fields are seen.
		/// </summary>
		public static readonly DependencyProperty FixedFieldViewportExtentProperty = DependencyProperty.RegisterAttached("FixedFieldViewportExtent",
			typeof(double), typeof(VirtualizingDataRecordCellPanel), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.Inherits));

		/// <summary>
		/// Returns the viewport extent of the fields in effect for the element.
		/// </summary>
		public static double GetFixedFieldViewportExtent(DependencyObject d)
		{
			return (double)d.GetValue(FixedFieldViewportExtentProperty);
		}

		#endregion //FixedFieldViewportExtent

		#region FixedFieldExtent

		/// <summary>
		/// Identifies the inherited FixedFieldExtent attached property: the overall extent of the scrolled fields.
		/// </summary>
		public static readonly DependencyProperty FixedFieldExtentProperty = DependencyProperty.RegisterAttached("FixedFieldExtent",
			typeof(double), typeof(VirtualizingDataRecordCellPanel), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.Inherits));

		/// <summary>
		/// Returns the overall extent of the fields in effect for the element.
		/// </summary>
		public static double GetFixedFieldExtent(DependencyObject d)
		{
			return (double)d.GetValue(FixedFieldExtentProperty);
		}

		#endregion //FixedFieldExtent

		#endregion //Public Properties

		#region Internal Properties

		#region LayoutManagerSize

		// The size of the last layout of the fields.
		internal Size LayoutManagerSize
		{
			get { return this._layoutManagerSize; }
		}

		#endregion //LayoutManagerSize

		#region ScrollableAreaRect

		// The area of the panel, in view, between the fields fixed to the near edge and those fixed to the far edge.
		internal Rect ScrollableAreaRect
		{
			get
			{
				Rect inView = this.GetInViewRect();

				if (inView.IsEmpty)
					return inView;

				bool horizontal = this.IsHorizontal;
				double near = this._nearFixedExtent + Offset(this.GetFixedAreaOffset(FixedFieldLocation.FixedToNearEdge, false), horizontal);
				double far = double.IsNaN(this._farFixedStart) ? double.PositiveInfinity
					: this._farFixedStart + Offset(this.GetFixedAreaOffset(FixedFieldLocation.FixedToFarEdge, false), horizontal);

				double start = Math.Max(horizontal ? inView.Top : inView.Left, near);
				double end = Math.Min(horizontal ? inView.Bottom : inView.Right, far);

				if (end < start)
					end = start;

				return horizontal
					? new Rect(inView.Left, start, inView.Width, end - start)
					: new Rect(start, inView.Top, end - start, inView.Height);
			}
		}

		#endregion //ScrollableAreaRect

		#endregion //Internal Properties

		#region Private Properties

		#region IsHeader

		// Whether the panel shows the labels of a header rather than the cells of a record.
		private bool IsHeader
		{
			get
			{
				return this.DataContext is FieldLayout || this.Parent is HeaderLabelArea ||
					null != Utilities.GetAncestorFromType(this, typeof(HeaderLabelArea), true, null, typeof(RecordPresenter));
			}
		}

		#endregion //IsHeader

		#region IsHorizontal

		// Whether the fields of the layout are stacked vertically and scroll vertically.
		private bool IsHorizontal
		{
			get { return null != this._fieldLayout && this._fieldLayout.IsHorizontal; }
		}

		#endregion //IsHorizontal

		#region IsTemplatePanel

		// Whether the panel belongs to the field layout's template record (whose cells are placeholders).
		private bool IsTemplatePanel
		{
			get
			{
				foreach (UIElement child in this.InternalChildren)
					return child is CellPlaceholder;

				RecordPresenter rp = this.RecordPresenter;

				return null != rp && object.Equals(rp.Tag, RecordPresenter.TemplateRecordPresenterId);
			}
		}

		#endregion //IsTemplatePanel

		#region Record

		private Record Record
		{
			get { return this.DataContext as Record; }
		}

		#endregion //Record

		#region RecordPresenter

		private RecordPresenter RecordPresenter
		{
			get { return Utilities.GetAncestorFromType(this, typeof(RecordPresenter), true) as RecordPresenter; }
		}

		#endregion //RecordPresenter

		#endregion //Private Properties

		#endregion //Properties

		#region Methods

		#region Public Methods

		#region ApplyTemplateRecursively

		/// <summary>
		/// Applies the templates of the element and of all the elements below it.
		/// </summary>
		/// <param name="element">The root element</param>
		public static void ApplyTemplateRecursively(DependencyObject element)
		{
			FrameworkElement fe = element as FrameworkElement;

			if (null != fe)
				fe.ApplyTemplate();

			if (!(element is Visual))
				return;

			for (int i = 0, count = VisualTreeHelper.GetChildrenCount(element); i < count; i++)
				ApplyTemplateRecursively(VisualTreeHelper.GetChild(element, i));
		}

		#endregion //ApplyTemplateRecursively

		#endregion //Public Methods

		#region Internal Methods

		#region CalculateFixedRecordAreaEdge

		// Returns the far edge (in the record area's coordinates) of the fields shown in the record area: the end of the
		// cell panel's layout, or the breadth of the area when it has no cell panel.
		internal static double CalculateFixedRecordAreaEdge(bool isHorizontal, double breadthOfSide, RecordPresenter rp, Record record,
			RecordCellAreaBase recordArea, bool isHeader)
		{
			if (null == recordArea)
				return breadthOfSide;

			VirtualizingDataRecordCellPanel panel = recordArea.Content as VirtualizingDataRecordCellPanel
				?? Utilities.GetDescendantFromType<VirtualizingDataRecordCellPanel>(recordArea, true, null, typeof(RecordPresenter));

			if (null == panel || !panel.IsVisible || !recordArea.IsAncestorOf(panel))
				return breadthOfSide;

			Size size = panel._layoutManagerSize;
			Point origin = panel.TranslatePoint(new Point(), recordArea);

			double edge = isHorizontal ? origin.Y + size.Height : origin.X + size.Width;

			return edge > 0 ? edge : breadthOfSide;
		}

		#endregion //CalculateFixedRecordAreaEdge

		#region CoerceCellClip

		// Clips a cell element of the scrollable area so it does not draw over the fields fixed to an edge.
		internal static object CoerceCellClip(DependencyObject d, object value)
		{
			if (null != value)
				return value;

			FrameworkElement element = d as FrameworkElement;
			VirtualizingDataRecordCellPanel panel = null != element ? VisualTreeHelper.GetParent(element) as VirtualizingDataRecordCellPanel : null;

			return null != panel ? panel.GetCellClip(element, GridUtilities.GetFieldFromControl(element)) : value;
		}

		// the clip of the field's element, or null where it needs none (fixed, or within the scrollable area)
		private Geometry GetCellClip(FrameworkElement element, FieldItem field)
		{
			// a summary cell has no record cell area to clip it where its presenter is scrolled
			if ((double.IsNaN(this._farFixedStart) && this._nearFixedExtent <= 0 && !(this._elementsAreSummaryCells && null != GetFixedFieldInfo(this)))
				|| null == field || field.ActualFixedLocation != FixedFieldLocation.Scrollable)
				return null;

			Rect scrollable = this.ScrollableAreaRect;

			if (scrollable.IsEmpty)
				return null;

			Rect elementRect = new Rect(element.TranslatePoint(new Point(), this), element.RenderSize);

			if (scrollable.Contains(elementRect))
				return null;

			Rect clip = Rect.Intersect(scrollable, elementRect);

			if (clip.IsEmpty)
				return Geometry.Empty;

			clip.Offset(-elementRect.X, -elementRect.Y);

			RectangleGeometry geometry = new RectangleGeometry(clip);
			geometry.Freeze();

			return geometry;
		}

		#endregion //CoerceCellClip

		#region EnsureCellIsCreated

		// Makes sure the panel has the element of the cell's field (even when it is scrolled out of view).
		internal void EnsureCellIsCreated(Cell cell)
		{
			if (null == cell || null == cell.Field)
				return;

			if (null == this._forcedFields)
				this._forcedFields = new HashSet<FieldItem>();

			this._forcedFields.Add(cell.Field);

			if (!this._elements.ContainsKey(cell.Field))
			{
				this.InvalidateMeasure();
				this.UpdateLayout();
			}
		}

		#endregion //EnsureCellIsCreated

		#region GetCellValuePresenter

		// The cell value presenter of the record's cell for the field, if the panel shows it.
		internal CellValuePresenter GetCellValuePresenter(DataRecord record, Field field)
		{
			if (this.IsTemplatePanel || this.DataContext != record)
				return null;

			FrameworkElement element;

			if (!this._elements.TryGetValue(field, out element))
				return null;

			CellPresenter cp = element as CellPresenter;

			return null != cp ? cp.CellValuePresenter : element as CellValuePresenter;
		}

		#endregion //GetCellValuePresenter

		#region GetFieldsInView

		// Fills (or creates) the list with the fields whose elements are in view.
		internal List<FieldItem> GetFieldsInView(List<FieldItem> list)
		{
			if (null == list)
				list = new List<FieldItem>();

			list.AddRange(this._fieldsInView);

			return list;
		}

		#endregion //GetFieldsInView

		#region GetFixedAreaOffset

		// The shift applied to the elements of the fields fixed to the edge to keep them in view while the fields scroll;
		// with relativeToRecordArea the offset of the panel within its record cell area is added.
		internal Vector GetFixedAreaOffset(FixedFieldLocation location, bool relativeToRecordArea)
		{
			double shift = 0;

			FixedFieldInfo info = GetFixedFieldInfo(this);

			if (null != info && location != FixedFieldLocation.Scrollable)
			{
				double offset = Math.Max(0, GetFixedFieldOffset(this));
				double viewport = GetFixedFieldViewportExtent(this);
				double extent = GetFixedFieldExtent(this);

				if (location == FixedFieldLocation.FixedToNearEdge)
					shift = offset;
				else if (viewport > 0)
					shift = -Math.Max(0, extent - viewport - offset);
			}

			bool horizontal = this.IsHorizontal;
			Vector vector = horizontal ? new Vector(0, shift) : new Vector(shift, 0);

			if (relativeToRecordArea)
			{
				RecordCellAreaBase area = Utilities.GetAncestorFromType(this, typeof(RecordCellAreaBase), true) as RecordCellAreaBase;

				if (null != area)
					vector += (Vector)this.TranslatePoint(new Point(), area);
			}

			return vector;
		}

		#endregion //GetFixedAreaOffset

		#region GetFixedEdgeScrollState

		// Returns whether the fields fixed to the near edge are at their own place (the fields are not scrolled) and
		// whether those fixed to the far edge are (the fields are scrolled to the end).
		internal void GetFixedEdgeScrollState(out bool fixedNearEdgeAreaScrolledToView, out bool fixedFarEdgeAreaScrolledToView)
		{
			Vector near = this.GetFixedAreaOffset(FixedFieldLocation.FixedToNearEdge, false);
			Vector far = this.GetFixedAreaOffset(FixedFieldLocation.FixedToFarEdge, false);

			fixedNearEdgeAreaScrolledToView = GridUtilities.AreClose(near.X, 0) && GridUtilities.AreClose(near.Y, 0);
			fixedFarEdgeAreaScrolledToView = GridUtilities.AreClose(far.X, 0) && GridUtilities.AreClose(far.Y, 0);
		}

		#endregion //GetFixedEdgeScrollState

		#region GetInViewRect

		// The part of the panel (in its coordinates) that is in view.
		internal Rect GetInViewRect()
		{
			Size size = this.RenderSize;

			if (size.Width <= 0 || size.Height <= 0)
				size = this._layoutManagerSize;

			Rect rect = new Rect(size);

			FixedFieldInfo info = GetFixedFieldInfo(this);
			double viewport = GetFixedFieldViewportExtent(this);

			if (null == info || viewport <= 0 || null == this._fieldLayout)
				return rect;

			// the offset and viewport are in the record area's coordinates
			Vector panelOffset = this.GetFixedAreaOffset(FixedFieldLocation.Scrollable, true);
			double start = Math.Max(0, GetFixedFieldOffset(this));

			if (this.IsHorizontal)
				rect.Intersect(new Rect(0, start - panelOffset.Y, size.Width, viewport));
			else
				rect.Intersect(new Rect(start - panelOffset.X, 0, viewport, size.Height));

			return rect;
		}

		#endregion //GetInViewRect

		#region GetNearestCompatibleField

		// Returns the field whose cell (or label) is nearest the point (in panel coordinates), preferring fields in the
		// same fixed area as the pivot field.
		internal FieldItem GetNearestCompatibleField(ISelectableItem item, Point pt, Field pivotField, Record pivotRecord)
		{
			if (null == pivotField || null == this._fieldLayout || pivotField.Owner != this._fieldLayout)
				return null;

			FieldItem nearest = null;
			double nearestDistance = double.PositiveInfinity;

			foreach (KeyValuePair<FieldItem, Rect> pair in this._elementRects)
			{
				Field field = pair.Key as Field;

				if (null == field || field.VisibilityResolved != Visibility.Visible)
					continue;

				Rect rect = pair.Value;
				rect.Offset(this.GetFixedAreaOffset(field.ActualFixedLocation, false));

				double dx = pt.X < rect.Left ? rect.Left - pt.X : (pt.X > rect.Right ? pt.X - rect.Right : 0);
				double dy = pt.Y < rect.Top ? rect.Top - pt.Y : (pt.Y > rect.Bottom ? pt.Y - rect.Bottom : 0);
				double distance = dx * dx + dy * dy;

				if (distance < nearestDistance)
				{
					nearestDistance = distance;
					nearest = field;
				}
			}

			return nearest;
		}

		#endregion //GetNearestCompatibleField

		#region GetPendingShift

		// How far the panel's next arrange moves the element of the field from where it was last arranged: after a scroll
		// the elements of the fixed fields take the new offset's shift only when the panel is arranged again.
		internal Vector GetPendingShift(FieldItem field)
		{
			FrameworkElement element;
			Rect rect;

			if (!this._elements.TryGetValue(field, out element) || !this._elementRects.TryGetValue(field, out rect))
				return new Vector();

			rect.Offset(this.GetFixedAreaOffset(field.ActualFixedLocation, false));

			return rect.TopLeft - LayoutInformation.GetLayoutSlot(element).TopLeft;
		}

		#endregion //GetPendingShift

		#region GetResizeLayoutManager

		// The layout manager whose items are resized from this panel: the record's own one if it has one, else the field layout's.
		internal FieldGridBagLayoutManager GetResizeLayoutManager()
		{
			this.VerifyContext();

			return this.GetLayoutManager();
		}

		#endregion //GetResizeLayoutManager

		#region GetTemplateItemSize

		// Returns the size the field layout gives the field's label or cell: the size of its item in the layout of the
		// field layout's layout manager.
		internal static Size GetTemplateItemSize(FieldItem field, bool label)
		{
			FieldLayout fl = null != field ? field.Owner : null;

			if (null == fl)
				return new Size();

			FieldGridBagLayoutManager lm = label && !fl.UseCellPresenters ? fl.LabelLayoutManager : fl.CellLayoutManager;
			FieldLayoutItemBase item = null != lm ? lm.GetLayoutItem(field, label) : null;

			if (null != item)
			{
				Size preferred = lm.CalculatePreferredSize(CalcSizeLayoutContainer.Instance, new Rect(0, 0, double.PositiveInfinity, double.PositiveInfinity));
				Dictionary<ILayoutItem, Rect> rects = lm.GetItemRects(new Rect(preferred));
				Rect rect;

				if (null != rects && rects.TryGetValue(item, out rect) && !rect.IsEmpty)
					return rect.Size;
			}

			// a field that is not laid out gets the sizes it resolves to on its own
			return label
				? new Size(field.GetLabelWidthResolvedHelper(true, true), field.GetLabelHeightResolvedHelper(true, true))
				: new Size(field.GetCellWidthResolvedHelper(true), field.GetCellHeightResolvedHelper(true));
		}

		#endregion //GetTemplateItemSize

		#region InitializeCachedDimensions / ReleaseCachedDimensions

		// Keeps the current layout of the fields (instead of laying them out again) until ReleaseCachedDimensions, e.g.
		// while a resize operation calculates with the panel's layout manager.
		internal void InitializeCachedDimensions()
		{
			if (this._cachedDimensionsCount++ == 0 && this._itemRects.Count == 0)
			{
				FieldGridBagLayoutManager lm = this.GetResizeLayoutManager();

				if (null != lm)
					this.PerformLayout(lm, this.RenderSize);
			}
		}

		internal void ReleaseCachedDimensions()
		{
			if (this._cachedDimensionsCount > 0 && --this._cachedDimensionsCount == 0)
				this.InvalidateMeasure();
		}

		#endregion //InitializeCachedDimensions / ReleaseCachedDimensions

		#endregion //Internal Methods

		#region Private Methods

		#region ArrangeSplitter

		private void ArrangeSplitter(FixedFieldSplitter splitter, double edge, FixedFieldLocation location, Size finalSize)
		{
			if (null == splitter)
				return;

			Vector shift = this.GetFixedAreaOffset(location, false);
			Size desired = splitter.DesiredSize;

			if (this.IsHorizontal)
			{
				double y = edge + shift.Y - (location == FixedFieldLocation.FixedToNearEdge ? desired.Height : 0);
				splitter.Arrange(new Rect(0, y, finalSize.Width, desired.Height));
			}
			else
			{
				double x = edge + shift.X - (location == FixedFieldLocation.FixedToNearEdge ? desired.Width : 0);
				splitter.Arrange(new Rect(x, 0, desired.Width, finalSize.Height));
			}
		}

		#endregion //ArrangeSplitter

		#region ArrangeTemplateChildren / MeasureTemplateChildren

		// The template record's placeholders are arranged in a grid by the grid positions of their fields, each row and
		// column as large as its largest single-span element.
		private Size MeasureTemplateChildren()
		{
			Size infinite = new Size(double.PositiveInfinity, double.PositiveInfinity);
			double[] widths, heights;

			foreach (UIElement child in this.InternalChildren)
				child.Measure(infinite);

			this.CalculateTemplateGrid(out widths, out heights);

			return new Size(Sum(widths, 0, widths.Length), Sum(heights, 0, heights.Length));
		}

		private void ArrangeTemplateChildren()
		{
			double[] widths, heights;

			this.CalculateTemplateGrid(out widths, out heights);

			foreach (UIElement child in this.InternalChildren)
			{
				CellPlaceholder ph = child as CellPlaceholder;
				FieldItem field = null != ph ? ph.Field : null;

				if (null == field)
				{
					child.Arrange(new Rect(child.DesiredSize));
					continue;
				}

				Field.FieldGridPosition pos = field.GridPosition;
				int column = Math.Min(Math.Max(0, pos.Column), widths.Length);
				int row = Math.Min(Math.Max(0, pos.Row), heights.Length);

				child.Arrange(new Rect(
					Sum(widths, 0, column),
					Sum(heights, 0, row),
					Math.Max(child.DesiredSize.Width, Sum(widths, column, Math.Max(1, pos.ColumnSpan))),
					Math.Max(child.DesiredSize.Height, Sum(heights, row, Math.Max(1, pos.RowSpan)))));
			}
		}

		private void CalculateTemplateGrid(out double[] widths, out double[] heights)
		{
			int columns = 0, rows = 0;

			foreach (UIElement child in this.InternalChildren)
			{
				CellPlaceholder ph = child as CellPlaceholder;

				if (null == ph || null == ph.Field)
					continue;

				Field.FieldGridPosition pos = ph.Field.GridPosition;
				columns = Math.Max(columns, pos.Column + Math.Max(1, pos.ColumnSpan));
				rows = Math.Max(rows, pos.Row + Math.Max(1, pos.RowSpan));
			}

			widths = new double[columns];
			heights = new double[rows];

			foreach (UIElement child in this.InternalChildren)
			{
				CellPlaceholder ph = child as CellPlaceholder;

				if (null == ph || null == ph.Field)
					continue;

				Field.FieldGridPosition pos = ph.Field.GridPosition;
				Size desired = child.DesiredSize;

				if (pos.ColumnSpan <= 1 && pos.Column >= 0)
					widths[pos.Column] = Math.Max(widths[pos.Column], desired.Width);

				if (pos.RowSpan <= 1 && pos.Row >= 0)
					heights[pos.Row] = Math.Max(heights[pos.Row], desired.Height);
			}
		}

		private static double Sum(double[] values, int start, int count)
		{
			double sum = 0;

			for (int i = start, end = Math.Min(values.Length, start + count); i < end; i++)
				sum += values[i];

			return sum;
		}

		#endregion //ArrangeTemplateChildren / MeasureTemplateChildren

		#region CalculateElementRects

		// Combines the rects of the layout items into the rects of the elements (a cell presenter covers its field's
		// label and cell) and finds the extents of the fixed areas.
		private void CalculateElementRects()
		{
			this._elementRects.Clear();
			this._nearFixedExtent = 0;
			this._farFixedStart = double.NaN;

			bool horizontal = this.IsHorizontal;

			foreach (KeyValuePair<FieldLayoutItemBase, Rect> pair in this._itemRects)
			{
				FieldItem field = pair.Key.Field;

				if (null == field || pair.Key.IsLabel != this._elementsAreLabels && !this._elementsAreCellPresenters)
					continue;

				Rect rect;

				if (this._elementRects.TryGetValue(field, out rect))
					rect.Union(pair.Value);
				else
					rect = pair.Value;

				this._elementRects[field] = rect;

				switch (field.ActualFixedLocation)
				{
					case FixedFieldLocation.FixedToNearEdge:
						this._nearFixedExtent = Math.Max(this._nearFixedExtent, horizontal ? rect.Bottom : rect.Right);
						break;
					case FixedFieldLocation.FixedToFarEdge:
						double start = horizontal ? rect.Top : rect.Left;
						this._farFixedStart = double.IsNaN(this._farFixedStart) ? start : Math.Min(this._farFixedStart, start);
						break;
				}
			}
		}

		#endregion //CalculateElementRects

		#region CreateElement

		// Creates the element that presents the field in this panel.
		private FrameworkElement CreateElement(FieldItem field)
		{
			if (this._elementsAreLabels)
			{
				ContentControl label = field.GetLabelPresenter();
				LabelPresenter lp = label as LabelPresenter;

				if (null != lp)
					lp.Field = field as Field;
				else if (label is FieldGroupLabelPresenter)
					((FieldGroupLabelPresenter)label).FieldGroup = field as FieldGroup;

				return label;
			}

			if (this._elementsAreCellPresenters && !this._elementsAreFilterCells)
				return new CellPresenter(field);

			Field f = field as Field;

			if (null == f)
				return null;

			// a summary record shows the texts of the summary results placed at the field
			if (this._elementsAreSummaryCells)
			{
				ItemsControl summaryCell = new ItemsControl();
				summaryCell.Focusable = false;
				summaryCell.DisplayMemberPath = "DisplayText";
				SetSummaryResults(summaryCell, (SummaryRecord)this.Record, f);

				return summaryCell;
			}

			CellValuePresenter cvp = this._elementsAreFilterCells ? new FilterCellValuePresenter() : f.GetCellValuePresenter();
			cvp.Field = f;

			return cvp;
		}

		#endregion //CreateElement

		#region OnSummaryResultsChanged

		private void OnSummaryResultsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.InvalidateMeasure();
		}

		#endregion //OnSummaryResultsChanged

		#region SetSummaryResults

		// Shows in the summary cell the summary results placed at the field, each bound to its DisplayText; the list is
		// set again only when the results change.
		private static void SetSummaryResults(ItemsControl summaryCell, SummaryRecord record, Field field)
		{
			List<SummaryResult> results = new List<SummaryResult>();

			foreach (SummaryResult result in record.SummaryResults)
			{
				if (result.PositionFieldResolved == field)
					results.Add(result);
			}

			List<SummaryResult> oldResults = summaryCell.ItemsSource as List<SummaryResult>;

			if (null == oldResults || !System.Linq.Enumerable.SequenceEqual(oldResults, results))
				summaryCell.ItemsSource = results;
		}

		#endregion //SetSummaryResults

		#region GetLayoutManager

		private FieldGridBagLayoutManager GetLayoutManager()
		{
			FieldLayout fl = this._fieldLayout;

			if (null == fl)
				return null;

			if (this._elementsAreLabels)
				return fl.UseCellPresenters ? fl.CellLayoutManager : fl.LabelLayoutManager;

			Record record = this.Record;
			FieldGridBagLayoutManager lm = null != record ? record.GetLayoutManager(false) : null;

			return lm ?? fl.CellLayoutManager;
		}

		#endregion //GetLayoutManager

		#region InitializeName

		private void InitializeName()
		{
			if (string.IsNullOrEmpty(this.Name) && null != VisualTreeHelper.GetParent(this))
				this.Name = this.IsHeader ? "HeaderItemGrid" : "ContentItemGrid";
		}

		#endregion //InitializeName

		#region IsFieldInView

		private bool IsFieldInView(FieldItem field, Rect inView)
		{
			Rect rect;

			if (!this._elementRects.TryGetValue(field, out rect))
				return false;

			rect.Offset(this.GetFixedAreaOffset(field.ActualFixedLocation, false));

			// an empty element (e.g. a collapsed field) takes no space but still needs to be there when it is reached
			return rect.IntersectsWith(inView) || (rect.Width == 0 && rect.Height == 0);
		}

		#endregion //IsFieldInView

		#region Offset

		private static double Offset(Vector vector, bool horizontal)
		{
			return horizontal ? vector.Y : vector.X;
		}

		#endregion //Offset

		#region PerformLayout

		// Lays out the fields with the layout manager within the available size.
		private void PerformLayout(FieldGridBagLayoutManager lm, Size availableSize)
		{
			lm.VerifyLayout();

			Rect available = new Rect(0, 0, availableSize.Width, availableSize.Height);
			Size size = lm.CalculatePreferredSize(CalcSizeLayoutContainer.Instance, available);

			if (lm.ExpandToFitWidth && !double.IsInfinity(availableSize.Width) && availableSize.Width > size.Width)
				size.Width = availableSize.Width;

			if (lm.ExpandToFitHeight && !double.IsInfinity(availableSize.Height) && availableSize.Height > size.Height)
				size.Height = availableSize.Height;

			this._itemRects.Clear();
			this._layoutManagerSize = size;

			lm.LayoutContainer(this, new Rect(size));
		}

		#endregion //PerformLayout

		#region ReleaseElement / ReleaseElements

		private void ReleaseElement(FieldItem field, FrameworkElement element)
		{
			this.InternalChildren.Remove(element);

			if (element is CellPresenter)
				return;

			if (this._elementsAreLabels)
			{
				field.ReleaseLabelPresenter(element as ContentControl);
				return;
			}

			CellValuePresenter cvp = element as CellValuePresenter;
			Field f = field as Field;

			if (null != cvp && null != f && !(cvp is FilterCellValuePresenter) && !cvp.IsInEditMode)
				f.ReleaseCellValuePresenter(cvp);
		}

		private void ReleaseElements()
		{
			foreach (KeyValuePair<FieldItem, FrameworkElement> pair in this._elements)
				this.ReleaseElement(pair.Key, pair.Value);

			this._elements.Clear();
			this._fieldsInView.Clear();

			if (null != this._nearSplitter)
				this.InternalChildren.Remove(this._nearSplitter);

			if (null != this._farSplitter)
				this.InternalChildren.Remove(this._farSplitter);

			this._nearSplitter = this._farSplitter = null;
		}

		#endregion //ReleaseElement / ReleaseElements

		#region VerifyContext

		// Takes the field layout and the kind of elements from the record (or field layout) shown; a change of either
		// releases the elements.
		private void VerifyContext()
		{
			object context = this.DataContext;
			Record record = context as Record;
			RecordPresenter rp = null;

			FieldLayout fl = context as FieldLayout ?? (null != record ? record.FieldLayout : null);

			if (null == fl && this.Parent is HeaderLabelArea)
				fl = ((HeaderLabelArea)this.Parent).FieldLayout;
			else if (null == fl && this.Parent is DataRecordCellArea)
				fl = ((DataRecordCellArea)this.Parent).FieldLayout;

			if (null == fl)
			{
				rp = this.RecordPresenter;
				fl = null != rp ? rp.FieldLayout : null;
			}

			bool labels = this.IsHeader;
			bool cellPresenters = !labels && null != fl && fl.UseCellPresenters && !(record is SummaryRecord);
			bool filterCells = !labels && record is FilterRecord;
			bool summaryCells = !labels && record is SummaryRecord;

			if (fl != this._fieldLayout || labels != this._elementsAreLabels || cellPresenters != this._elementsAreCellPresenters ||
				filterCells != this._elementsAreFilterCells || summaryCells != this._elementsAreSummaryCells)
			{
				this.ReleaseElements();
				this._itemRects.Clear();

				this._fieldLayout = fl;
				this._elementsAreLabels = labels;
				this._elementsAreCellPresenters = cellPresenters;
				this._elementsAreFilterCells = filterCells;
				this._elementsAreSummaryCells = summaryCells;
			}
		}

		#endregion //VerifyContext

		#region VerifyElements

		// Creates the elements of the fields in view (and of the fields that are never virtualized, the active cell's and
		// the ones asked for) and releases the others.
		private void VerifyElements()
		{
			Rect inView = this.GetInViewRect();
			DataPresenterBase dp = this._fieldLayout.DataPresenter;
			Cell activeCell = null != dp ? dp.ActiveCell : null;
			Record record = this.Record;
			bool isHeader = this._elementsAreLabels;

			HashSet<FieldItem> needed = new HashSet<FieldItem>();
			this._fieldsInView.Clear();

			foreach (FieldItem field in this._elementRects.Keys)
			{
				bool isInView = this.IsFieldInView(field, inView);
				bool virtualized = isHeader ? field.IsLabelVirtualized : field.IsCellVirtualized;

				if (isInView)
					this._fieldsInView.Add(field);

				if (isInView || !virtualized ||
					(null != this._forcedFields && this._forcedFields.Contains(field)) ||
					(null != activeCell && activeCell.Record == record && activeCell.Field == field))
					needed.Add(field);
			}

			List<FieldItem> toRelease = null;

			foreach (KeyValuePair<FieldItem, FrameworkElement> pair in this._elements)
			{
				if (needed.Contains(pair.Key))
					continue;

				// a cell being edited stays
				CellValuePresenter cvp = pair.Value as CellValuePresenter;

				if (null != cvp && cvp.IsInEditMode)
					continue;

				if (null == toRelease)
					toRelease = new List<FieldItem>();

				toRelease.Add(pair.Key);
			}

			if (null != toRelease)
			{
				foreach (FieldItem field in toRelease)
				{
					this.ReleaseElement(field, this._elements[field]);
					this._elements.Remove(field);
				}
			}

			foreach (FieldItem field in needed)
			{
				if (this._elements.ContainsKey(field))
					continue;

				FrameworkElement element = this.CreateElement(field);

				if (null == element)
					continue;

				this._elements[field] = element;
				this.InternalChildren.Add(element);
			}

			this.VerifySplitter(ref this._nearSplitter, this._nearFixedExtent > 0);
			this.VerifySplitter(ref this._farSplitter, !double.IsNaN(this._farFixedStart));
		}

		#endregion //VerifyElements

		#region VerifySplitter

		private void VerifySplitter(ref FixedFieldSplitter splitter, bool needed)
		{
			if (needed == (null != splitter))
				return;

			if (needed)
			{
				splitter = new FixedFieldSplitter(this.IsHorizontal ? Orientation.Horizontal : Orientation.Vertical);
				this.InternalChildren.Add(splitter);
			}
			else
			{
				this.InternalChildren.Remove(splitter);
				splitter = null;
			}
		}

		#endregion //VerifySplitter

		#endregion //Private Methods

		#endregion //Methods

		#region ILayoutContainer Members

		Rect ILayoutContainer.GetBounds(object containerContext)
		{
			return containerContext is Rect ? (Rect)containerContext : new Rect(this._layoutManagerSize);
		}

		void ILayoutContainer.PositionItem(ILayoutItem item, Rect rect, object containerContext)
		{
			FieldLayoutItemBase fieldItem = item as FieldLayoutItemBase;

			if (null != fieldItem)
				this._itemRects[fieldItem] = rect;
		}

		#endregion //ILayoutContainer Members
	}

	#endregion //VirtualizingDataRecordCellPanel Class
}
