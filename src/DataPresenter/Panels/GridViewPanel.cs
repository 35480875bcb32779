using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using Infragistics.Windows.Internal;
using Infragistics.Windows.Selection;
using Infragistics.Windows.Virtualization;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Base of the panels of the grid views: it lists the record presenters of the records in view one after the other
	/// along the view's logical orientation, the root records fixed on top (the header, the filter record, fixed
	/// records) and on bottom staying in view. It scrolls by record: its items are the records at the overall scroll
	/// positions of the data presenter and the first scrollable one in view is the data presenter's
	/// <see cref="IViewPanelInfo.OverallScrollPosition"/>; across the records it scrolls by pixel.
	/// </summary>
	public abstract class GridViewPanel : RecyclingItemsPanel, IViewPanel, IViewPanelInternal, IScrollInfo
	{
		#region Member Variables

		private const double LineExtent = 16;

		private DataPresenterBase _dataPresenter;
		private GridViewSettingsBase _hookedViewSettings;
		private PropertyValueTracker _recordsInViewTracker;
		private MergedCellOverlayPanel _mergedCellPanel;
		private WeakReference _activeRecord;
		private FixedFieldInfo _fixedFieldInfo;

		private ScrollViewer _scrollOwner;
		private bool _canScrollHorizontally;
		private bool _canScrollVertically;
		private double _extentAlong;
		private double _viewportAlong;
		private double _extentAcross;
		private double _viewportAcross;
		private double _offsetAcross;

		private Size _lastAvailableSize;
		private int _fixedTopCount;
		private int _fixedBottomCount;
		private int _firstScrollableIndex;
		private int _fullyVisibleCount;
		private List<RecordPresenter> _displayed = new List<RecordPresenter>();
		private List<RecordPresenter> _fixedBottom = new List<RecordPresenter>();
		private HashSet<RecordPresenter> _inView = new HashSet<RecordPresenter>();

		// the presenter type each kind of record creates (to discard recycled containers of another kind)
		private static Dictionary<Type, Type> s_presenterTypes = new Dictionary<Type, Type>();

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="GridViewPanel"/>.
		/// </summary>
		protected GridViewPanel()
		{
		}

		#endregion //Constructor

		#region Base Class Overrides

		#region ArrangeOverride

		/// <summary>
		/// Arranges the record presenters in view one after the other, the fixed bottom ones at the far edge.
		/// </summary>
		/// <param name="finalSize">The size of the panel.</param>
		/// <returns>The size used.</returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			bool vertical = this.IsVertical;
			double finalAlong = vertical ? finalSize.Height : finalSize.Width;
			double finalAcross = vertical ? finalSize.Width : finalSize.Height;
			double pos = 0;
			double bottomExtent = 0;

			foreach (RecordPresenter rp in this._fixedBottom)
				bottomExtent += Along(rp.DesiredSize, vertical);

			foreach (RecordPresenter rp in this._displayed)
			{
				if (this._fixedBottom.Contains(rp))
					continue;

				pos += this.ArrangeRecordPresenter(rp, pos, finalAcross, vertical);
			}

			pos = Math.Max(0, Math.Min(pos, finalAlong - bottomExtent));

			foreach (RecordPresenter rp in this._fixedBottom)
				pos += this.ArrangeRecordPresenter(rp, pos, finalAcross, vertical);

			// the containers kept for reuse and those generated but not in view
			foreach (UIElement child in this.InternalChildren)
			{
				RecordPresenter rp = child as RecordPresenter;

				if (null != rp && this._inView.Contains(rp))
					continue;

				if (null != rp)
					rp.IsArrangedInView = false;

				child.Arrange(new Rect());
			}

			if (null != this._mergedCellPanel)
				this._mergedCellPanel.Arrange(new Rect(finalSize));

			return finalSize;
		}

		#endregion //ArrangeOverride

		#region GetCanCleanupItem

		/// <summary>
		/// Keeps the presenter of the active record (which may hold the keyboard focus) when it scrolls out of view.
		/// </summary>
		protected override bool GetCanCleanupItem(int itemIndex)
		{
			return !IsActiveRecordItem(this, this._activeRecord, itemIndex) && base.GetCanCleanupItem(itemIndex);
		}

		#endregion //GetCanCleanupItem

		#region GetVisualChild / VisualChildrenCount

		/// <summary>
		/// Returns the child at the index; the merged cell panel is the last one.
		/// </summary>
		protected override Visual GetVisualChild(int index)
		{
			if (null != this._mergedCellPanel && index == this.VisualChildrenCount - 1)
				return this._mergedCellPanel;

			return base.GetVisualChild(index);
		}

		/// <summary>
		/// Returns the number of children, the merged cell panel included.
		/// </summary>
		protected override int VisualChildrenCount
		{
			get { return base.VisualChildrenCount + (null != this._mergedCellPanel ? 1 : 0); }
		}

		#endregion //GetVisualChild / VisualChildrenCount

		#region MeasureOverride

		/// <summary>
		/// Generates and measures the presenters of the fixed records and of the scrollable records from the overall
		/// scroll position on until the available extent is filled.
		/// </summary>
		/// <param name="availableSize">The size available to the panel.</param>
		/// <returns>The size the records in view need.</returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			DataPresenterBase dp = this.DataPresenter;
			ItemsControl owner = ItemsControl.GetItemsOwner(this);
			IItemContainerGenerator generator = null != owner ? this.ActiveItemContainerGenerator : null;

			if (null == dp || null == generator)
				return new Size();

			VerifyAvailableSize(this, dp, ref this._lastAvailableSize, availableSize);

			bool vertical = this.IsVertical;
			IViewPanelInfo info = dp;
			ItemCollection items = owner.Items;
			int count = items.Count;
			double availAlong = Along(availableSize, vertical);
			double availAcross = vertical ? availableSize.Width : availableSize.Height;
			bool scrollsAcross = vertical ? this._canScrollHorizontally : this._canScrollVertically;

			if (double.IsInfinity(availAlong))
				availAlong = vertical ? this.HeightInfiniteContainersResolved : this.WidthInfiniteContainersResolved;

			Size constraint = vertical
				? new Size(scrollsAcross ? double.PositiveInfinity : availableSize.Width, double.PositiveInfinity)
				: new Size(double.PositiveInfinity, scrollsAcross ? double.PositiveInfinity : availableSize.Height);

			int fixedTop = 0;
			while (fixedTop < count && IsFixedRootRecord(items[fixedTop] as Record, true))
				fixedTop++;

			int fixedBottom = 0;
			while (fixedBottom < count - fixedTop && IsFixedRootRecord(items[count - 1 - fixedBottom] as Record, false))
				fixedBottom++;

			int scrollEnd = count - fixedBottom;
			int start = Math.Max(fixedTop, Math.Min(info.OverallScrollPosition, scrollEnd - 1));
			int requestedStart = start;
			List<RecordPresenter> oldDisplayed = new List<RecordPresenter>(this._displayed);
			List<Record> oldRecords = oldDisplayed.ConvertAll(rp => null != rp ? rp.Record : null);
			double used = 0, maxAcross = 0, scrollUsed = 0, bottomExtent = 0;
			int fully = 0;

			this._displayed.Clear();
			this._fixedBottom.Clear();
			this._inView.Clear();

			this.BeginGeneration(start >= this._firstScrollableIndex ? ScrollDirection.Increment : ScrollDirection.Decrement);

			try
			{
				for (int i = 0; i < fixedTop; i++)
					used += this.GenerateAndMeasure(generator, items, i, constraint, vertical, ref maxAcross, this._displayed);

				for (int i = scrollEnd; i < count; i++)
					bottomExtent += this.GenerateAndMeasure(generator, items, i, constraint, vertical, ref maxAcross, this._fixedBottom);

				double room = Math.Max(0, availAlong - used - bottomExtent);
				List<RecordPresenter> scrollable = new List<RecordPresenter>();

				for (int i = start; i < scrollEnd && scrollUsed < room; i++)
				{
					scrollUsed += this.GenerateAndMeasure(generator, items, i, constraint, vertical, ref maxAcross, scrollable);

					if (scrollUsed <= room)
						fully++;
				}

				// unless the last record may scroll to the top, records before the scroll position fill the room left
				if (!this.ViewSettings.AllowLastRecordScrollToTop)
				{
					while (start > fixedTop && scrollUsed < room)
					{
						List<RecordPresenter> before = new List<RecordPresenter>();
						double extent = this.GenerateAndMeasure(generator, items, start - 1, constraint, vertical, ref maxAcross, before);

						if (scrollUsed + extent > room)
							break;

						scrollable.InsertRange(0, before);
						scrollUsed += extent;
						fully++;
						start--;
					}
				}

				this._displayed.AddRange(scrollable);
				this._displayed.AddRange(this._fixedBottom);
			}
			finally
			{
				this.EndGeneration();
			}

			if (dp.RecordContainerRetentionMode == RecordContainerRetentionMode.DiscardDeactivatedContainers)
				this.RemoveAllDeactivatedContainers();

			foreach (RecordPresenter rp in this._displayed)
				this._inView.Add(rp);

			double oldAlongOffset = this.AlongOffset;

			this._fixedTopCount = fixedTop;
			this._fixedBottomCount = fixedBottom;
			this._firstScrollableIndex = start;
			this._fullyVisibleCount = Math.Max(1, fully);

			// the records before the requested position filled the room left: the data presenter scrolled back
			if (start != requestedStart)
				info.OverallScrollPosition = start;

			this.UpdateScrollInfo(Math.Max(0, scrollEnd - fixedTop), oldAlongOffset != this.AlongOffset, maxAcross, availAcross);

			this.MeasureMergedCells(dp, availableSize);

			if (!AreSame(oldDisplayed, this._displayed) || !AreSameRecords(oldRecords, this._displayed))
				info.OnRecordsInViewChanged();

			double desiredAlong = used + scrollUsed + bottomExtent;

			if (!double.IsInfinity(Along(availableSize, vertical)))
				desiredAlong = Math.Min(desiredAlong, Along(availableSize, vertical));

			double desiredAcross = double.IsInfinity(availAcross) ? maxAcross : Math.Min(maxAcross, availAcross);

			return vertical ? new Size(desiredAcross, desiredAlong) : new Size(desiredAlong, desiredAcross);
		}

		#endregion //MeasureOverride

		#region OnPropertyChanged

		/// <summary>
		/// Picks up the data presenter and the view the panel is created for, and the settings of the view.
		/// </summary>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			if (e.Property == DataPresenterBase.DataPresenterProperty)
			{
				this._dataPresenter = e.NewValue as DataPresenterBase;

				// a scroll position set by the data presenter (or its record manager) is shown with the next measure
				this._recordsInViewTracker = null != this._dataPresenter
					? new PropertyValueTracker(this._dataPresenter, DataPresenterBase.RecordsInViewVersionProperty, this.InvalidateMeasure, true)
					: null;
			}
			else if (e.Property == DataPresenterBase.CurrentViewProperty)
			{
				if (e.NewValue is ViewBase)
					BindingOperations.SetBinding(this, GridViewPanel.ViewSettingsProperty, Utilities.CreateBindingObject("ViewSettings", BindingMode.OneWay, e.NewValue));
				else
					BindingOperations.ClearBinding(this, GridViewPanel.ViewSettingsProperty);
			}
		}

		#endregion //OnPropertyChanged

		#endregion //Base Class Overrides

		#region Properties

		#region DataPresenter

		/// <summary>
		/// Returns the data presenter whose records the panel lays out.
		/// </summary>
		public DataPresenterBase DataPresenter
		{
			get { return this._dataPresenter; }
		}

		#endregion //DataPresenter

		#region FixedFieldInfo

		/// <summary>
		/// Returns the scroll state across the records that the record presenters with fixed fields share: the presenters
		/// are scrolled by its offset and move their fixed cells and the elements before the cells back by it.
		/// </summary>
		internal FixedFieldInfo FixedFieldInfo
		{
			get
			{
				if (null == this._fixedFieldInfo)
				{
					this._fixedFieldInfo = new FixedFieldInfo();
					this.SynchronizeFixedFieldInfo();
				}

				return this._fixedFieldInfo;
			}
		}

		#endregion //FixedFieldInfo

		#region HeightInfiniteContainersResolved

		/// <summary>
		/// Returns the height the records may fill when the panel is given an infinite height: the height of the screen.
		/// </summary>
		internal virtual double HeightInfiniteContainersResolved
		{
			get { return SystemParameters.VirtualScreenHeight; }
		}

		#endregion //HeightInfiniteContainersResolved

		#region IsVertical

		// records stacked top to bottom (else left to right)
		private bool IsVertical
		{
			get
			{
				ViewBase view = this.GetValue(DataPresenterBase.CurrentViewProperty) as ViewBase
					?? (null != this._dataPresenter ? this._dataPresenter.CurrentViewInternal : null);

				return null == view || view.LogicalOrientation == Orientation.Vertical;
			}
		}

		#endregion //IsVertical

		#region ViewSettings

		internal static readonly DependencyProperty ViewSettingsProperty = DependencyProperty.Register("ViewSettings",
			typeof(GridViewSettingsBase), typeof(GridViewPanel),
			new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnViewSettingsChanged), new CoerceValueCallback(CoerceViewSettings)));

		private static object CoerceViewSettings(DependencyObject d, object value)
		{
			return value ?? ((GridViewPanel)d).CreateDefaultViewSettings();
		}

		private static void OnViewSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			GridViewPanel panel = (GridViewPanel)d;

			if (null != panel._hookedViewSettings)
				panel._hookedViewSettings.PropertyChanged -= panel.OnViewSettingsPropertyChanged;

			panel._hookedViewSettings = e.NewValue as GridViewSettingsBase;

			if (null != panel._hookedViewSettings)
			{
				panel._hookedViewSettings.PropertyChanged += panel.OnViewSettingsPropertyChanged;
				panel._hookedViewSettings.OnControlInitialized();
			}

			panel.InvalidateMeasure();
		}

		/// <summary>
		/// Returns the settings of the view (the view's ViewSettings, else default settings).
		/// </summary>
		public GridViewSettingsBase ViewSettings
		{
			get { return (GridViewSettingsBase)this.GetValue(GridViewPanel.ViewSettingsProperty); }
		}

		#endregion //ViewSettings

		#region WidthInfiniteContainersResolved

		/// <summary>
		/// Returns the width the records may fill when the panel is given an infinite width: the width of the screen.
		/// </summary>
		internal virtual double WidthInfiniteContainersResolved
		{
			get { return SystemParameters.VirtualScreenWidth; }
		}

		#endregion //WidthInfiniteContainersResolved

		#endregion //Properties

		#region Methods

		#region Internal Methods

		#region ClearMergedCells

		/// <summary>
		/// Removes the merged cells shown over the records (they are found again by the next measure).
		/// </summary>
		internal void ClearMergedCells()
		{
			if (null != this._mergedCellPanel)
				this._mergedCellPanel.ClearMergedCells();
		}

		#endregion //ClearMergedCells

		#region CreateDefaultViewSettings

		/// <summary>
		/// Returns the settings used when the view has none.
		/// </summary>
		internal virtual GridViewSettingsBase CreateDefaultViewSettings()
		{
			return new GridViewSettings();
		}

		#endregion //CreateDefaultViewSettings

		#region DoesRecordHaveHeaderAndChildrenBeforeIt

		/// <summary>
		/// Returns whether the record follows the children of its previous sibling and so shows the header of its field
		/// layout again.
		/// </summary>
		internal abstract bool DoesRecordHaveHeaderAndChildrenBeforeIt(Record record, HeaderPlacement headerPlacement, int? visibleIndex);

		#endregion //DoesRecordHaveHeaderAndChildrenBeforeIt

		#region GetRecordIndent

		/// <summary>
		/// Returns the distance the record's presenter is indented across the records.
		/// </summary>
		internal abstract double GetRecordIndent(Record record);

		#endregion //GetRecordIndent

		#region OnViewSettingsPropertyChanged

		/// <summary>
		/// Called when a setting of the view changed: the records are laid out again.
		/// </summary>
		internal virtual void OnViewSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.InvalidateMeasure();
		}

		#endregion //OnViewSettingsPropertyChanged

		#endregion //Internal Methods

		#region Private Methods

		#region AreSame

		// whether the two lists hold the same presenters showing the same records
		internal static bool AreSame(List<RecordPresenter> list1, List<RecordPresenter> list2)
		{
			if (list1.Count != list2.Count)
				return false;

			for (int i = 0; i < list1.Count; i++)
			{
				if (list1[i] != list2[i] || (null != list1[i] && list1[i].Record != list2[i].Record))
					return false;
			}

			return true;
		}

		#endregion //AreSame

		#region AreSameRecords

		// whether the presenters show the records, in order
		internal static bool AreSameRecords(List<Record> records, List<RecordPresenter> list)
		{
			if (records.Count != list.Count)
				return false;

			for (int i = 0; i < records.Count; i++)
			{
				if (records[i] != (null != list[i] ? list[i].Record : null))
					return false;
			}

			return true;
		}

		#endregion //AreSameRecords

		#region Along

		private static double Along(Size size, bool vertical)
		{
			return vertical ? size.Height : size.Width;
		}

		#endregion //Along

		#region ArrangeRecordPresenter

		// arranges the presenter at the position along the records; returns its extent along them
		private double ArrangeRecordPresenter(RecordPresenter rp, double pos, double finalAcross, bool vertical)
		{
			Size desired = rp.DesiredSize;
			double indent = null != rp.Record ? this.GetRecordIndent(rp.Record) : 0;
			// with fixed fields the fixed cells and the elements before the cells are moved back into view (FixedFieldInfo)
			double across = indent - this._offsetAcross;
			double acrossExtent = Math.Max(vertical ? desired.Width : desired.Height, finalAcross - across);
			double along = Along(desired, vertical);

			rp.Arrange(vertical ? new Rect(across, pos, acrossExtent, along) : new Rect(pos, across, along, acrossExtent));
			rp.IsArrangedInView = true;

			return along;
		}

		#endregion //ArrangeRecordPresenter

		#region GenerateAndMeasure

		// generates the presenter of the item, measures it and adds it to the list; returns its extent along the records
		private double GenerateAndMeasure(IItemContainerGenerator generator, ItemCollection items, int index, Size constraint,
			bool vertical, ref double maxAcross, List<RecordPresenter> list)
		{
			RecordPresenter rp = GenerateRecordPresenter(this, this.InsertInternalChild, generator, items, index);

			if (null == rp)
				return 0;

			Record record = rp.Record;

			rp.SetValue(RecordPresenter.FixedFieldInfoProperty, this.DataPresenter.GetFixedFieldInfo(rp));

			if (null != record && !(record is HeaderRecord) && null != record.FieldLayout)
				rp.InitializeHeaderContent(this.DoesRecordHaveHeaderAndChildrenBeforeIt(record, record.FieldLayout.HeaderPlacementResolved, null));

			rp.Measure(constraint);

			double indent = null != record ? this.GetRecordIndent(record) : 0;

			maxAcross = Math.Max(maxAcross, indent + (vertical ? rp.DesiredSize.Width : rp.DesiredSize.Height));
			list.Add(rp);

			return Along(rp.DesiredSize, vertical);
		}

		#endregion //GenerateAndMeasure

		#region GenerateRecordPresenter

		// generates (or finds) the container of the item, inserted (by insertChild, the panel's InsertInternalChild) among the
		// children of the panel in item order
		internal static RecordPresenter GenerateRecordPresenter(Panel panel, Action<int, UIElement> insertChild,
			IItemContainerGenerator generator, ItemCollection items, int index)
		{
			Record record = items[index] as Record;

			for (int attempt = 0; attempt < 10; attempt++)
			{
				GeneratorPosition position = generator.GeneratorPositionFromIndex(index);
				int childIndex = position.Offset == 0 ? position.Index : position.Index + 1;
				bool isNewlyRealized;
				UIElement container;

				using (generator.StartAt(position, GeneratorDirection.Forward, true))
					container = generator.GenerateNext(out isNewlyRealized) as UIElement;

				if (null == container)
					return null;

				RecordPresenter rp = RecordListControl.GetRecordPresenterFromContainer(container);

				if (VisualTreeHelper.GetParent(container) != panel)
				{
					// a recycled container of another kind of record: discard it and generate again
					if (null != rp && null != record && rp.GetType() != GridViewPanel.GetPresenterType(record))
					{
						generator.Remove(generator.GeneratorPositionFromIndex(index), 1);
						continue;
					}

					insertChild(Math.Max(0, Math.Min(childIndex, panel.Children.Count)), container);
					generator.PrepareItemContainer(container);
				}
				else if (isNewlyRealized)
					generator.PrepareItemContainer(container);

				return rp;
			}

			return null;
		}

		#endregion //GenerateRecordPresenter

		#region GetFirstOrLastOverallRecord

		// the first (or last) navigable record among the items of the panel
		internal static Record GetFirstOrLastOverallRecord(Panel panel, Type recordType, bool last)
		{
			ItemsControl owner = ItemsControl.GetItemsOwner(panel);
			int count = null != owner ? owner.Items.Count : 0;

			for (int i = 0; i < count; i++)
			{
				Record record = owner.Items[last ? count - 1 - i : i] as Record;

				if (IsNavigable(record, recordType))
					return record;
			}

			return null;
		}

		#endregion //GetFirstOrLastOverallRecord

		#region GetPresenterType

		internal static Type GetPresenterType(Record record)
		{
			Type presenterType;

			lock (s_presenterTypes)
			{
				if (!s_presenterTypes.TryGetValue(record.GetType(), out presenterType))
				{
					RecordPresenter rp = record.CreateRecordPresenter();

					presenterType = null != rp ? rp.GetType() : null;
					s_presenterTypes[record.GetType()] = presenterType;
				}
			}

			return presenterType;
		}

		#endregion //GetPresenterType

		#region GetRecordsInView

		// the records in view in item order, matching the type and navigable (header records are not)
		private IEnumerable<Record> GetRecordsInView(Type recordType)
		{
			foreach (RecordPresenter rp in this._displayed)
			{
				Record record = rp.Record;

				if (IsNavigable(record, recordType))
					yield return record;
			}
		}

		#endregion //GetRecordsInView

		#region IsActiveRecordItem

		// whether the item is the active record, whose presenter (which may hold the keyboard focus) the panel keeps when
		// it scrolls out of view
		internal static bool IsActiveRecordItem(Panel panel, WeakReference activeRecord, int itemIndex)
		{
			Record active = null != activeRecord ? activeRecord.Target as Record : null;
			ItemsControl owner = ItemsControl.GetItemsOwner(panel);

			return null != active && null != owner && itemIndex < owner.Items.Count && owner.Items[itemIndex] == active;
		}

		#endregion //IsActiveRecordItem

		#region IsFixedRootRecord

		private static bool IsFixedRootRecord(Record record, bool onTop)
		{
			return null != record && null == record.ParentRecord && record.IsFixed && record.IsOnTopWhenFixed == onTop;
		}

		#endregion //IsFixedRootRecord

		#region IsFullyInView

		// the presenter is displayed and not cut by the edges of the viewport along the records
		private bool IsFullyInView(RecordPresenter rp)
		{
			if (null == rp || !this._inView.Contains(rp) || !rp.IsArrangeValid)
				return false;

			if (this._fixedBottom.Contains(rp) || this._displayed.IndexOf(rp) < this._fixedTopCount)
				return true;

			bool vertical = this.IsVertical;
			Rect rect = rp.TransformToAncestor(this).TransformBounds(new Rect(rp.RenderSize));
			double bottomEdge = Along(this.RenderSize, vertical);

			foreach (RecordPresenter bottom in this._fixedBottom)
				bottomEdge -= Along(bottom.RenderSize, vertical);

			return vertical
				? rect.Top >= -0.5 && rect.Bottom <= bottomEdge + 0.5
				: rect.Left >= -0.5 && rect.Right <= bottomEdge + 0.5;
		}

		#endregion //IsFullyInView

		#region IsNavigable

		// whether the record can be navigated to (visible, not a header record, of the type if one is given)
		internal static bool IsNavigable(Record record, Type recordType)
		{
			return null != record && !(record is HeaderRecord) &&
				(null == recordType || recordType.IsInstanceOfType(record)) &&
				record.VisibilityResolved == Visibility.Visible;
		}

		#endregion //IsNavigable

		#region MeasureMergedCells

		// the merged cells are shown over the records by a panel added once a field layout merges cells
		private void MeasureMergedCells(DataPresenterBase dp, Size availableSize)
		{
			foreach (FieldLayout fl in dp.FieldLayouts)
			{
				if (null == this._mergedCellPanel && fl.Fields.MergedCellFieldCount > 0)
				{
					this._mergedCellPanel = new MergedCellOverlayPanel(this, dp);
					this.AddVisualChild(this._mergedCellPanel);
				}
			}

			if (null != this._mergedCellPanel)
			{
				this._mergedCellPanel.InvalidateMeasure();
				this._mergedCellPanel.Measure(availableSize);
			}
		}

		#endregion //MeasureMergedCells

		#region ScrollByPage

		// scrolls the panel by a page in the direction of the scroll type (IViewPanel.Scroll)
		internal static void ScrollByPage(IScrollInfo panel, PanelNavigationScrollType scrollType)
		{
			switch (scrollType)
			{
				case PanelNavigationScrollType.PageAbove:
					panel.PageUp();
					break;
				case PanelNavigationScrollType.PageBelow:
					panel.PageDown();
					break;
				case PanelNavigationScrollType.PageLeft:
					panel.PageLeft();
					break;
				case PanelNavigationScrollType.PageRight:
					panel.PageRight();
					break;
			}
		}

		#endregion //ScrollByPage

		#region ScrollAlong

		// scrolls the records by the number of records
		private void ScrollAlong(double delta)
		{
			this.SetAlongOffset(this.AlongOffset + delta);
		}

		#endregion //ScrollAlong

		#region ScrollAcrossIntoView

		// scrolls across the records until the rect (of the visual, in the panel's coordinates) is in view; the cell or label
		// of a scrollable field is brought within its cell panel's ScrollableAreaRect, out from under the fixed fields and the
		// elements before the cells, which cover it (and clip it, GetCellClip) elsewhere
		private void ScrollAcrossIntoView(Visual visual, Rect rect)
		{
			bool vertical = this.IsVertical;
			double near = vertical ? rect.Left : rect.Top;
			double far = vertical ? rect.Right : rect.Bottom;
			double start = 0, end = this._viewportAcross;

			// the element of the cell panel that holds the visual
			DependencyObject element = visual;
			while (element != this && !(VisualTreeHelper.GetParent(element) is VirtualizingDataRecordCellPanel))
				element = VisualTreeHelper.GetParent(element);

			FieldItem field = GridUtilities.GetFieldFromControl(element);
			VirtualizingDataRecordCellPanel cellPanel = VisualTreeHelper.GetParent(element) as VirtualizingDataRecordCellPanel;
			Rect scrollable = null != field && field.ActualFixedLocation == FixedFieldLocation.Scrollable ? cellPanel.ScrollableAreaRect : Rect.Empty;

			if (!scrollable.IsEmpty)
			{
				scrollable = cellPanel.TransformToAncestor(this).TransformBounds(scrollable);
				start = Math.Max(start, vertical ? scrollable.Left : scrollable.Top);
				end = Math.Min(end, vertical ? scrollable.Right : scrollable.Bottom);
			}

			if (far > end)
				this.SetAcrossOffset(this._offsetAcross + Math.Min(far - end, near - start));
			else if (near < start)
				this.SetAcrossOffset(this._offsetAcross + near - start);
		}

		#endregion //ScrollAcrossIntoView

		#region SetAlongOffset / SetAcrossOffset

		private double AlongOffset
		{
			get { return Math.Max(0, this._firstScrollableIndex - this._fixedTopCount); }
		}

		private void SetAlongOffset(double offset)
		{
			DataPresenterBase dp = this.DataPresenter;

			if (null == dp || double.IsNaN(offset))
				return;

			double max = this.ViewSettings.AllowLastRecordScrollToTop
				? this._extentAlong - 1
				: this._extentAlong - this._viewportAlong;

			int position = (int)Math.Max(0, Math.Min(Math.Round(offset), Math.Max(0, max)));

			if (position == this.AlongOffset)
				return;

			IViewPanelInfo info = dp;

			if (!info.IsOkToScroll())
				return;

			info.OverallScrollPosition = this._fixedTopCount + position;
			this.InvalidateMeasure();
		}

		private void SetAcrossOffset(double offset)
		{
			if (double.IsNaN(offset))
				return;

			offset = Math.Max(0, Math.Min(offset, this._extentAcross - this._viewportAcross));

			if (offset == this._offsetAcross)
				return;

			this._offsetAcross = offset;
			this.SynchronizeFixedFieldInfo();
			this.InvalidateArrange();

			// the merged cells follow the cells they lie over (the overlay is arranged with the same rect)
			if (null != this._mergedCellPanel)
				this._mergedCellPanel.InvalidateArrange();

			if (null != this._scrollOwner)
				this._scrollOwner.InvalidateScrollInfo();
		}

		#endregion //SetAlongOffset / SetAcrossOffset

		#region SynchronizeFixedFieldInfo

		private void SynchronizeFixedFieldInfo()
		{
			FixedFieldInfo info = this._fixedFieldInfo;

			if (null == info)
				return;

			info.Offset = this._offsetAcross;
			info.Extent = this._extentAcross;
			info.ViewportExtent = this._viewportAcross;
		}

		#endregion //SynchronizeFixedFieldInfo

		#region UpdateScrollInfo

		private void UpdateScrollInfo(int scrollableCount, bool offsetChanged, double extentAcross, double viewportAcross)
		{
			double extentAlong = scrollableCount;
			double viewportAlong = Math.Min(this._fullyVisibleCount, Math.Max(1, scrollableCount));

			if (this.ViewSettings.AllowLastRecordScrollToTop && scrollableCount > 0)
				extentAlong = scrollableCount - 1 + viewportAlong;

			if (double.IsInfinity(viewportAcross))
				viewportAcross = extentAcross;

			bool changed = extentAlong != this._extentAlong || viewportAlong != this._viewportAlong ||
				extentAcross != this._extentAcross || viewportAcross != this._viewportAcross;

			this._extentAlong = extentAlong;
			this._viewportAlong = viewportAlong;
			this._extentAcross = extentAcross;
			this._viewportAcross = viewportAcross;

			double offsetAcross = Math.Max(0, Math.Min(this._offsetAcross, extentAcross - viewportAcross));

			if (offsetAcross != this._offsetAcross)
			{
				this._offsetAcross = offsetAcross;
				changed = true;
			}

			this.SynchronizeFixedFieldInfo();

			if ((changed || offsetChanged) && null != this._scrollOwner)
				this._scrollOwner.InvalidateScrollInfo();
		}

		#endregion //UpdateScrollInfo

		#region VerifyAvailableSize

		// before a measure of the panel: when the size available to it changed, drops the deactivated containers that
		// the data presenter keeps until a resize (RecordContainerRetentionMode)
		internal static void VerifyAvailableSize(RecyclingItemsPanel panel, DataPresenterBase dp, ref Size lastAvailableSize, Size availableSize)
		{
			if (availableSize == lastAvailableSize)
				return;

			if (lastAvailableSize != new Size() &&
				dp.RecordContainerRetentionMode == RecordContainerRetentionMode.RetainDeactivatedContainersUntilResize)
				panel.RemoveAllDeactivatedContainers();

			lastAvailableSize = availableSize;
		}

		#endregion //VerifyAvailableSize

		#endregion //Private Methods

		#endregion //Methods

		#region IViewPanel Members

		PanelLayoutStyle IViewPanel.LayoutStyle
		{
			get { return this.IsVertical ? PanelLayoutStyle.GridViewVertical : PanelLayoutStyle.GridViewHorizontal; }
		}

		bool IViewPanel.EnsureCellIsVisible(Cell cell)
		{
			if (null == cell || !((IViewPanel)this).EnsureRecordIsVisible(cell.Record))
				return false;

			CellValuePresenter cvp = CellValuePresenter.FromCell(cell);

			if (null == cvp || !this.IsAncestorOf(cvp))
				return false;

			// scroll the cell into view across the records
			this.ScrollAcrossIntoView(cvp, cvp.TransformToAncestor(this).TransformBounds(new Rect(cvp.RenderSize)));

			return true;
		}

		bool IViewPanel.EnsureRecordIsVisible(Record record)
		{
			DataPresenterBase dp = this.DataPresenter;

			if (null == record || null == dp)
				return false;

			if (this.IsFullyInView(RecordPresenter.FromRecord(record)))
				return true;

			int index = record.OverallScrollPosition;
			ItemsControl owner = ItemsControl.GetItemsOwner(this);

			if (index < 0 || null == owner || index >= owner.Items.Count)
				return false;

			// the fixed records are always in view
			if (index < this._fixedTopCount || index >= owner.Items.Count - this._fixedBottomCount)
				return null != RecordPresenter.FromRecord(record);

			IViewPanelInfo info = dp;

			if (!info.IsOkToScroll())
				return false;

			// above: it becomes the first record in view; below: the last one (approximately, then step by record)
			info.OverallScrollPosition = index < this._firstScrollableIndex
				? index
				: Math.Max(this._fixedTopCount, index - (this._fullyVisibleCount - 1));

			this.InvalidateMeasure();
			this.UpdateLayout();

			for (int i = 0; i < 50 && !this.IsFullyInView(RecordPresenter.FromRecord(record)) && info.OverallScrollPosition < index; i++)
			{
				info.OverallScrollPosition = info.OverallScrollPosition + 1;
				this.InvalidateMeasure();
				this.UpdateLayout();
			}

			return this._inView.Contains(RecordPresenter.FromRecord(record));
		}

		Record IViewPanel.GetFirstDisplayedRecord(Type recordType)
		{
			foreach (Record record in this.GetRecordsInView(recordType))
				return record;

			return null;
		}

		Record IViewPanel.GetFirstOverallRecord(Type recordType)
		{
			return GetFirstOrLastOverallRecord(this, recordType, false);
		}

		Record IViewPanel.GetLastDisplayedRecord(Type recordType)
		{
			Record last = null;

			foreach (Record record in this.GetRecordsInView(recordType))
				last = record;

			return last;
		}

		Record IViewPanel.GetLastOverallRecord(Type recordType)
		{
			return GetFirstOrLastOverallRecord(this, recordType, true);
		}

		Record IViewPanel.GetNavigationTargetRecord(Record currentRecord, PanelNavigationDirection navigationDirection, ISelectionHost selectionHost,
			bool shiftKeyDown, bool ctlKeyDown, PanelSiblingNavigationStyle siblingNavigationStyle, Type restrictToRecordType)
		{
			bool vertical = this.IsVertical;
			int step;

			switch (navigationDirection)
			{
				case PanelNavigationDirection.Up:
					step = vertical ? -1 : 0;
					break;
				case PanelNavigationDirection.Down:
					step = vertical ? 1 : 0;
					break;
				case PanelNavigationDirection.Left:
					step = vertical ? 0 : -1;
					break;
				case PanelNavigationDirection.Right:
					step = vertical ? 0 : 1;
					break;
				case PanelNavigationDirection.NextDataItem:
					step = 1;
					break;
				default:
					step = -1;
					break;
			}

			// across the records there is no other record
			if (0 == step)
				return null;

			ItemsControl owner = ItemsControl.GetItemsOwner(this);
			int index = null != currentRecord ? owner.Items.IndexOf(currentRecord) : -1;

			if (index < 0)
				return step > 0
					? ((IViewPanel)this).GetFirstDisplayedRecord(restrictToRecordType)
					: ((IViewPanel)this).GetLastDisplayedRecord(restrictToRecordType);

			// across parents, without wrapping at the ends
			for (int i = index + step; i >= 0 && i < owner.Items.Count; i += step)
			{
				Record record = owner.Items[i] as Record;

				if (IsNavigable(record, restrictToRecordType))
					return record;
			}

			return null;
		}

		void IViewPanel.OnActiveRecordChanged(Record record)
		{
			this._activeRecord = null != record ? new WeakReference(record) : null;
		}

		void IViewPanel.OnSelectedItemsChanged()
		{
			// merged cells show the selection of the records they span
			if (null != this._mergedCellPanel)
				this._mergedCellPanel.InvalidateMeasure();
		}

		void IViewPanel.Scroll(PanelNavigationScrollType scrollType)
		{
			ScrollByPage(this, scrollType);
		}

		#endregion //IViewPanel Members

		#region IViewPanelInternal Members

		void IViewPanelInternal.OnRootDataSourceReset()
		{
			this._offsetAcross = 0;
			this._firstScrollableIndex = 0;
			this.RemoveAllDeactivatedContainers();
			this.InvalidateMeasure();

			if (null != this._scrollOwner)
				this._scrollOwner.InvalidateScrollInfo();
		}

		#endregion //IViewPanelInternal Members

		#region IScrollInfo Members

		/// <summary>
		/// Returns or sets whether the panel may scroll horizontally.
		/// </summary>
		public bool CanHorizontallyScroll
		{
			get { return this._canScrollHorizontally; }
			set
			{
				if (value != this._canScrollHorizontally)
				{
					this._canScrollHorizontally = value;
					this.InvalidateMeasure();
				}
			}
		}

		/// <summary>
		/// Returns or sets whether the panel may scroll vertically.
		/// </summary>
		public bool CanVerticallyScroll
		{
			get { return this._canScrollVertically; }
			set
			{
				if (value != this._canScrollVertically)
				{
					this._canScrollVertically = value;
					this.InvalidateMeasure();
				}
			}
		}

		/// <summary>
		/// Returns the horizontal extent: records (horizontal layout) or pixels.
		/// </summary>
		public double ExtentWidth
		{
			get { return this.IsVertical ? this._extentAcross : this._extentAlong; }
		}

		/// <summary>
		/// Returns the vertical extent: records (vertical layout) or pixels.
		/// </summary>
		public double ExtentHeight
		{
			get { return this.IsVertical ? this._extentAlong : this._extentAcross; }
		}

		/// <summary>
		/// Returns the horizontal offset.
		/// </summary>
		public double HorizontalOffset
		{
			get { return this.IsVertical ? this._offsetAcross : this.AlongOffset; }
		}

		/// <summary>
		/// Returns or sets the scroll viewer that scrolls the panel.
		/// </summary>
		public ScrollViewer ScrollOwner
		{
			get { return this._scrollOwner; }
			set { this._scrollOwner = value; }
		}

		/// <summary>
		/// Returns the vertical offset.
		/// </summary>
		public double VerticalOffset
		{
			get { return this.IsVertical ? this.AlongOffset : this._offsetAcross; }
		}

		/// <summary>
		/// Returns the height of the viewport.
		/// </summary>
		public double ViewportHeight
		{
			get { return this.IsVertical ? this._viewportAlong : this._viewportAcross; }
		}

		/// <summary>
		/// Returns the width of the viewport.
		/// </summary>
		public double ViewportWidth
		{
			get { return this.IsVertical ? this._viewportAcross : this._viewportAlong; }
		}

		/// <summary>
		/// Scrolls down a record (vertical layout) or a line.
		/// </summary>
		public void LineDown()
		{
			if (this.IsVertical) this.ScrollAlong(1); else this.SetAcrossOffset(this._offsetAcross + LineExtent);
		}

		/// <summary>
		/// Scrolls left a record (horizontal layout) or a line.
		/// </summary>
		public void LineLeft()
		{
			if (this.IsVertical) this.SetAcrossOffset(this._offsetAcross - LineExtent); else this.ScrollAlong(-1);
		}

		/// <summary>
		/// Scrolls right a record (horizontal layout) or a line.
		/// </summary>
		public void LineRight()
		{
			if (this.IsVertical) this.SetAcrossOffset(this._offsetAcross + LineExtent); else this.ScrollAlong(1);
		}

		/// <summary>
		/// Scrolls up a record (vertical layout) or a line.
		/// </summary>
		public void LineUp()
		{
			if (this.IsVertical) this.ScrollAlong(-1); else this.SetAcrossOffset(this._offsetAcross - LineExtent);
		}

		/// <summary>
		/// Scrolls the visual (a descendant of the panel) into view: its record, then its rectangle across the records.
		/// </summary>
		public Rect MakeVisible(Visual visual, Rect rectangle)
		{
			if (null == visual || visual == this || !this.IsAncestorOf(visual))
				return rectangle;

			RecordPresenter rp = Utilities.GetAncestorFromType(visual, typeof(RecordPresenter), true, this) as RecordPresenter;

			if (null != rp && null != rp.Record && !this.IsFullyInView(rp))
				((IViewPanel)this).EnsureRecordIsVisible(rp.Record);

			if (!this.IsAncestorOf(visual))
				return rectangle;

			Rect rect = visual.TransformToAncestor(this).TransformBounds(rectangle);

			this.ScrollAcrossIntoView(visual, rect);

			return rect;
		}

		/// <summary>
		/// Scrolls for a turn of the mouse wheel down.
		/// </summary>
		public void MouseWheelDown()
		{
			if (this.IsVertical) this.ScrollAlong(SystemParameters.WheelScrollLines); else this.SetAcrossOffset(this._offsetAcross + LineExtent * SystemParameters.WheelScrollLines);
		}

		/// <summary>
		/// Scrolls for a turn of the mouse wheel left.
		/// </summary>
		public void MouseWheelLeft()
		{
			this.LineLeft();
		}

		/// <summary>
		/// Scrolls for a turn of the mouse wheel right.
		/// </summary>
		public void MouseWheelRight()
		{
			this.LineRight();
		}

		/// <summary>
		/// Scrolls for a turn of the mouse wheel up.
		/// </summary>
		public void MouseWheelUp()
		{
			if (this.IsVertical) this.ScrollAlong(-SystemParameters.WheelScrollLines); else this.SetAcrossOffset(this._offsetAcross - LineExtent * SystemParameters.WheelScrollLines);
		}

		/// <summary>
		/// Scrolls down a page.
		/// </summary>
		public void PageDown()
		{
			if (this.IsVertical) this.ScrollAlong(this._viewportAlong); else this.SetAcrossOffset(this._offsetAcross + this._viewportAcross);
		}

		/// <summary>
		/// Scrolls left a page.
		/// </summary>
		public void PageLeft()
		{
			if (this.IsVertical) this.SetAcrossOffset(this._offsetAcross - this._viewportAcross); else this.ScrollAlong(-this._viewportAlong);
		}

		/// <summary>
		/// Scrolls right a page.
		/// </summary>
		public void PageRight()
		{
			if (this.IsVertical) this.SetAcrossOffset(this._offsetAcross + this._viewportAcross); else this.ScrollAlong(this._viewportAlong);
		}

		/// <summary>
		/// Scrolls up a page.
		/// </summary>
		public void PageUp()
		{
			if (this.IsVertical) this.ScrollAlong(-this._viewportAlong); else this.SetAcrossOffset(this._offsetAcross - this._viewportAcross);
		}

		/// <summary>
		/// Sets the horizontal offset.
		/// </summary>
		public void SetHorizontalOffset(double offset)
		{
			if (this.IsVertical) this.SetAcrossOffset(offset); else this.SetAlongOffset(offset);
		}

		/// <summary>
		/// Sets the vertical offset.
		/// </summary>
		public void SetVerticalOffset(double offset)
		{
			if (this.IsVertical) this.SetAlongOffset(offset); else this.SetAcrossOffset(offset);
		}

		#endregion //IScrollInfo Members
	}
}
