// Stand-in for the maker's InfragisticsWPF library (layout primitives): a small working replacement written from this project's callers.
using System;
using System.Collections.Generic;
using System.Windows;

namespace Infragistics.Controls.Layouts.Primitives
{
	/// <summary>
	/// Lays out its <see cref="LayoutManagerBase.LayoutItems"/> in a grid of columns and rows, each item placed by its
	/// <see cref="IGridBagConstraint"/> (column, row, spans, weights, alignment, margin). Column widths and row heights come
	/// from the items' preferred, minimum and maximum sizes; extra space goes to the columns/rows by weight when
	/// <see cref="ExpandToFitWidth"/>/<see cref="ExpandToFitHeight"/> is set, and missing space is taken from them down to their minimums.
	/// </summary>
	public class GridBagLayoutManager : LayoutManagerBase
	{
		#region Nested Types

		// one visible item with its resolved constraint and sizes (margins included in the sizes)
		private class Entry
		{
			internal ILayoutItem Item;
			internal int Column;
			internal int ColumnSpan;
			internal int Row;
			internal int RowSpan;
			internal float ColumnWeight;
			internal float RowWeight;
			internal HorizontalAlignment HorizontalAlignment;
			internal VerticalAlignment VerticalAlignment;
			internal Thickness Margin;
			internal Size Preferred;
			internal Size Minimum;
			internal Size Maximum;
		}

		// the preferred, minimum and maximum extents and the weights of the columns (or rows)
		private class SlotInfo
		{
			internal double[] Preferred;
			internal double[] Minimum;
			internal double[] Maximum;
			internal float[] Weights;

			internal int Count
			{
				get { return this.Preferred.Length; }
			}
		}

		#endregion //Nested Types

		#region Member Variables

		private bool _expandToFitWidth;
		private bool _expandToFitHeight;

		private bool _isCacheValid;
		private List<Entry> _entries;
		private SlotInfo _columns;
		private SlotInfo _rows;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates an empty grid bag layout manager.
		/// </summary>
		public GridBagLayoutManager()
		{
		}

		#endregion //Constructor

		#region Properties

		#region ExpandToFitWidth

		/// <summary>
		/// Gets/sets whether the columns grow (by weight, else evenly) to fill a container wider than the items need.
		/// </summary>
		public bool ExpandToFitWidth
		{
			get { return this._expandToFitWidth; }
			set
			{
				if (value != this._expandToFitWidth)
				{
					this._expandToFitWidth = value;
					this.InvalidateLayout();
				}
			}
		}

		#endregion //ExpandToFitWidth

		#region ExpandToFitHeight

		/// <summary>
		/// Gets/sets whether the rows grow (by weight, else evenly) to fill a container taller than the items need.
		/// </summary>
		public bool ExpandToFitHeight
		{
			get { return this._expandToFitHeight; }
			set
			{
				if (value != this._expandToFitHeight)
				{
					this._expandToFitHeight = value;
					this.InvalidateLayout();
				}
			}
		}

		#endregion //ExpandToFitHeight

		#endregion //Properties

		#region Methods

		#region InvalidateLayout

		/// <summary>
		/// Discards the cached column and row information so it is recalculated from the items.
		/// </summary>
		public override void InvalidateLayout()
		{
			this._isCacheValid = false;
		}

		#endregion //InvalidateLayout

		#region CalculatePreferredSize

		/// <summary>
		/// Returns the size the items need: the sum of the preferred column widths and row heights.
		/// </summary>
		public Size CalculatePreferredSize()
		{
			this.VerifyCache();

			return new Size(Sum(this._columns.Preferred, 0, this._columns.Count), Sum(this._rows.Preferred, 0, this._rows.Count));
		}

		/// <summary>
		/// Returns the size the items take in the container: their preferred size, grown to the container's bounds in the
		/// dimensions that expand to fit.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="containerContext">The context passed to the container.</param>
		public Size CalculatePreferredSize(ILayoutContainer container, object containerContext)
		{
			Size size = this.CalculatePreferredSize();

			if (container != null)
			{
				Rect bounds = container.GetBounds(containerContext);

				if (!bounds.IsEmpty)
				{
					if (this._expandToFitWidth && IsFinite(bounds.Width) && bounds.Width > size.Width)
						size.Width = Math.Min(bounds.Width, Sum(this._columns.Maximum, 0, this._columns.Count));

					if (this._expandToFitHeight && IsFinite(bounds.Height) && bounds.Height > size.Height)
						size.Height = Math.Min(bounds.Height, Sum(this._rows.Maximum, 0, this._rows.Count));
				}
			}

			return size;
		}

		#endregion //CalculatePreferredSize

		#region GetPreferredExtent

		/// <summary>
		/// Returns the sum of the preferred extents of span columns (or rows when isVertical) starting at beginSlot.
		/// </summary>
		/// <param name="beginSlot">The first column or row.</param>
		/// <param name="span">The number of columns or rows.</param>
		/// <param name="isVertical">True for rows (heights), false for columns (widths).</param>
		public double GetPreferredExtent(int beginSlot, int span, bool isVertical)
		{
			this.VerifyCache();

			SlotInfo slots = isVertical ? this._rows : this._columns;

			return Sum(slots.Preferred, beginSlot, span);
		}

		#endregion //GetPreferredExtent

		#region GetItemRects

		/// <summary>
		/// Returns the rectangle of each visible item when laid out within the bounds.
		/// </summary>
		/// <param name="bounds">The rectangle to lay out in.</param>
		public Dictionary<ILayoutItem, Rect> GetItemRects(Rect bounds)
		{
			this.VerifyCache();

			Dictionary<ILayoutItem, Rect> rects = new Dictionary<ILayoutItem, Rect>();

			if (bounds.IsEmpty)
				return rects;

			double[] widths = Distribute(this._columns, bounds.Width, this._expandToFitWidth);
			double[] heights = Distribute(this._rows, bounds.Height, this._expandToFitHeight);
			double[] xs = Offsets(widths, bounds.X);
			double[] ys = Offsets(heights, bounds.Y);

			foreach (Entry entry in this._entries)
			{
				Rect cell = new Rect(
					xs[entry.Column], ys[entry.Row],
					xs[entry.Column + entry.ColumnSpan] - xs[entry.Column],
					ys[entry.Row + entry.RowSpan] - ys[entry.Row]);

				rects[entry.Item] = PlaceInCell(entry, cell);
			}

			return rects;
		}

		#endregion //GetItemRects

		#region LayoutContainer

		/// <summary>
		/// Lays out the items within the container's bounds and passes each visible item's rectangle to the container.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="containerContext">The context passed to the container.</param>
		public void LayoutContainer(ILayoutContainer container, object containerContext)
		{
			if (container == null)
				throw new ArgumentNullException("container");

			Rect bounds = container.GetBounds(containerContext);

			if (bounds.IsEmpty)
				return;

			Dictionary<ILayoutItem, Rect> rects = this.GetItemRects(bounds);

			foreach (Entry entry in this._entries)
				container.PositionItem(entry.Item, rects[entry.Item], containerContext);
		}

		#endregion //LayoutContainer

		#region Resizing

		#region GetResizeRange

		/// <summary>
		/// Returns how far the far edges of the item may move when the user resizes it: minOffset/maxOffset for its right
		/// edge (shrinking/growing the width), maxLeftOffset/maxRightOffset for its bottom edge (shrinking/growing the
		/// height). When a dimension auto fits, the growth is limited by what the slots after the item can give up (and
		/// the shrinking by what they can take), counting only slots of the resizable items if those are given.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="containerContext">The context passed to the container.</param>
		/// <param name="item">The item being resized.</param>
		/// <param name="minOffset">How much the width may shrink.</param>
		/// <param name="maxOffset">How much the width may grow.</param>
		/// <param name="maxLeftOffset">How much the height may shrink.</param>
		/// <param name="maxRightOffset">How much the height may grow.</param>
		/// <param name="autoFitWidth">True if the total width is fixed to the container's.</param>
		/// <param name="autoFitHeight">True if the total height is fixed to the container's.</param>
		/// <param name="resizableItems">The items that may change size to compensate, or null for all.</param>
		public void GetResizeRange(ILayoutContainer container, object containerContext, ILayoutItem item,
			out double minOffset, out double maxOffset, out double maxLeftOffset, out double maxRightOffset,
			bool autoFitWidth, bool autoFitHeight, IEnumerable<ILayoutItem> resizableItems)
		{
			minOffset = maxOffset = maxLeftOffset = maxRightOffset = 0;

			this.VerifyCache();

			Entry entry = this.FindEntry(item);

			if (entry == null)
				return;

			Rect bounds = GetContainerBounds(container, containerContext);

			this.GetAxisRange(entry, bounds.Width, false, autoFitWidth, resizableItems, out minOffset, out maxOffset);
			this.GetAxisRange(entry, bounds.Height, true, autoFitHeight, resizableItems, out maxLeftOffset, out maxRightOffset);
		}

		private void GetAxisRange(Entry entry, double available, bool vertical, bool autoFit, IEnumerable<ILayoutItem> resizableItems, out double shrink, out double grow)
		{
			SlotInfo slots = vertical ? this._rows : this._columns;
			double[] extents = Distribute(slots, available, vertical ? this._expandToFitHeight : this._expandToFitWidth);
			int begin, span;
			GetSpan(entry, vertical, out begin, out span);

			int last = begin + span - 1;
			double itemExtent = Sum(extents, begin, span);
			double itemMin = vertical ? entry.Minimum.Height : entry.Minimum.Width;
			double itemMax = vertical ? entry.Maximum.Height : entry.Maximum.Width;

			shrink = Math.Max(0, Math.Min(itemExtent - itemMin, extents[last] - slots.Minimum[last]));
			grow = Math.Max(0, Math.Min(itemMax - itemExtent, slots.Maximum[last] - extents[last]));

			if (autoFit && IsFinite(available))
			{
				List<int> compensating = this.GetCompensatingSlots(begin, span, vertical, resizableItems);
				double canGiveUp = 0, canTake = 0;

				foreach (int i in compensating)
				{
					canGiveUp += Math.Max(0, extents[i] - slots.Minimum[i]);
					canTake += Math.Max(0, slots.Maximum[i] - extents[i]);
				}

				grow = Math.Min(grow, canGiveUp);
				shrink = Math.Min(shrink, canTake);
			}
		}

		#endregion //GetResizeRange

		#region ResizeItem

		/// <summary>
		/// Returns the new sizes of the items after the item's width and height change by the deltas: the item's last
		/// column (row) takes the change and, when the dimension auto fits, the slots after it (of the resizable items,
		/// if given) give up or take the difference. Items whose new size passes their minimum or maximum are added to
		/// ignoreMinSizes or ignoreMaxSizes.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="containerContext">The context passed to the container.</param>
		/// <param name="item">The item being resized.</param>
		/// <param name="deltaWidth">The change of its width.</param>
		/// <param name="deltaHeight">The change of its height.</param>
		/// <param name="autoFitWidth">True if the total width is fixed to the container's.</param>
		/// <param name="autoFitHeight">True if the total height is fixed to the container's.</param>
		/// <param name="resizableItems">The items that may change size to compensate, or null for all.</param>
		/// <param name="ignoreMinSizes">Receives the items sized below their minimum (created when needed).</param>
		/// <param name="ignoreMaxSizes">Receives the items sized above their maximum (created when needed).</param>
		public Dictionary<ILayoutItem, Size> ResizeItem(ILayoutContainer container, object containerContext, ILayoutItem item,
			double deltaWidth, double deltaHeight, bool autoFitWidth, bool autoFitHeight, IEnumerable<ILayoutItem> resizableItems,
			ref Dictionary<ILayoutItem, bool> ignoreMinSizes, ref Dictionary<ILayoutItem, bool> ignoreMaxSizes)
		{
			this.VerifyCache();

			Rect bounds = GetContainerBounds(container, containerContext);
			double[] widths = Distribute(this._columns, bounds.Width, this._expandToFitWidth);
			double[] heights = Distribute(this._rows, bounds.Height, this._expandToFitHeight);
			double[] newWidths = (double[])widths.Clone();
			double[] newHeights = (double[])heights.Clone();

			Entry entry = this.FindEntry(item);

			if (entry != null)
			{
				if (deltaWidth != 0 && !double.IsNaN(deltaWidth))
					this.ApplyDelta(entry.Column + entry.ColumnSpan - 1, entry.Column, entry.ColumnSpan, newWidths, false, deltaWidth, autoFitWidth && IsFinite(bounds.Width), resizableItems);

				if (deltaHeight != 0 && !double.IsNaN(deltaHeight))
					this.ApplyDelta(entry.Row + entry.RowSpan - 1, entry.Row, entry.RowSpan, newHeights, true, deltaHeight, autoFitHeight && IsFinite(bounds.Height), resizableItems);
			}

			return this.BuildNewSizes(widths, heights, newWidths, newHeights, item, ref ignoreMinSizes, ref ignoreMaxSizes);
		}

		#endregion //ResizeItem

		#region PerformAutoSize

		/// <summary>
		/// Returns the new sizes of the items after sizing the items in preferredSizes to those sizes (each slot takes the
		/// largest size asked of it), compensating in the dimensions that auto fit. autoSizedWidth and autoSizedHeight
		/// receive the items that were auto sized in each dimension.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="containerContext">The context passed to the container.</param>
		/// <param name="preferredSizes">The sizes the items should get (NaN: leave that dimension).</param>
		/// <param name="autoFitWidth">True if the total width is fixed to the container's.</param>
		/// <param name="autoFitHeight">True if the total height is fixed to the container's.</param>
		/// <param name="autoSizedWidth">Receives the items whose width was auto sized.</param>
		/// <param name="autoSizedHeight">Receives the items whose height was auto sized.</param>
		public Dictionary<ILayoutItem, Size> PerformAutoSize(ILayoutContainer container, object containerContext,
			Dictionary<ILayoutItem, Size> preferredSizes, bool autoFitWidth, bool autoFitHeight,
			out Dictionary<ILayoutItem, bool> autoSizedWidth, out Dictionary<ILayoutItem, bool> autoSizedHeight)
		{
			autoSizedWidth = new Dictionary<ILayoutItem, bool>();
			autoSizedHeight = new Dictionary<ILayoutItem, bool>();

			Dictionary<ILayoutItem, bool> ignoreMinSizes = null, ignoreMaxSizes = null;

			return this.PerformAutoSizeCore(container, containerContext, preferredSizes, autoFitWidth, autoFitHeight,
				true, true, autoSizedWidth, autoSizedHeight, ref ignoreMinSizes, ref ignoreMaxSizes);
		}

		/// <summary>
		/// Returns the new sizes of the items after sizing the items in preferredSizes to those sizes in the dimensions
		/// asked for, compensating in the dimensions that auto fit. Items whose new size passes their minimum or maximum
		/// are added to ignoreMinSizes or ignoreMaxSizes.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="containerContext">The context passed to the container.</param>
		/// <param name="preferredSizes">The sizes the items should get (NaN: leave that dimension).</param>
		/// <param name="autoFitWidth">True if the total width is fixed to the container's.</param>
		/// <param name="autoFitHeight">True if the total height is fixed to the container's.</param>
		/// <param name="ignoreMinSizes">Receives the items sized below their minimum (created when needed).</param>
		/// <param name="ignoreMaxSizes">Receives the items sized above their maximum (created when needed).</param>
		/// <param name="resizeWidth">True to size the widths.</param>
		/// <param name="resizeHeight">True to size the heights.</param>
		public Dictionary<ILayoutItem, Size> PerformAutoSize(ILayoutContainer container, object containerContext,
			Dictionary<ILayoutItem, Size> preferredSizes, bool autoFitWidth, bool autoFitHeight,
			ref Dictionary<ILayoutItem, bool> ignoreMinSizes, ref Dictionary<ILayoutItem, bool> ignoreMaxSizes,
			bool resizeWidth, bool resizeHeight)
		{
			return this.PerformAutoSizeCore(container, containerContext, preferredSizes, autoFitWidth, autoFitHeight,
				resizeWidth, resizeHeight, null, null, ref ignoreMinSizes, ref ignoreMaxSizes);
		}

		private Dictionary<ILayoutItem, Size> PerformAutoSizeCore(ILayoutContainer container, object containerContext,
			Dictionary<ILayoutItem, Size> preferredSizes, bool autoFitWidth, bool autoFitHeight, bool resizeWidth, bool resizeHeight,
			Dictionary<ILayoutItem, bool> autoSizedWidth, Dictionary<ILayoutItem, bool> autoSizedHeight,
			ref Dictionary<ILayoutItem, bool> ignoreMinSizes, ref Dictionary<ILayoutItem, bool> ignoreMaxSizes)
		{
			this.VerifyCache();

			Rect bounds = GetContainerBounds(container, containerContext);
			double[] widths = Distribute(this._columns, bounds.Width, this._expandToFitWidth);
			double[] heights = Distribute(this._rows, bounds.Height, this._expandToFitHeight);
			double[] newWidths = (double[])widths.Clone();
			double[] newHeights = (double[])heights.Clone();

			// the extent each last slot must get: the largest asked of it by the items ending there
			SortedDictionary<int, double> columnTargets = new SortedDictionary<int, double>();
			SortedDictionary<int, double> rowTargets = new SortedDictionary<int, double>();
			Dictionary<int, Entry> columnEntries = new Dictionary<int, Entry>();
			Dictionary<int, Entry> rowEntries = new Dictionary<int, Entry>();
			ILayoutItem anyItem = null;

			if (preferredSizes != null)
			{
				foreach (KeyValuePair<ILayoutItem, Size> pair in preferredSizes)
				{
					Entry entry = this.FindEntry(pair.Key);

					if (entry == null)
						continue;

					anyItem = pair.Key;

					if (resizeWidth && IsFinite(pair.Value.Width))
					{
						int last = entry.Column + entry.ColumnSpan - 1;
						double target = pair.Value.Width + entry.Margin.Left + entry.Margin.Right - Sum(widths, entry.Column, entry.ColumnSpan - 1);
						double existing;

						if (!columnTargets.TryGetValue(last, out existing) || target > existing)
						{
							columnTargets[last] = target;
							columnEntries[last] = entry;
						}

						if (autoSizedWidth != null)
							autoSizedWidth[pair.Key] = true;
					}

					if (resizeHeight && IsFinite(pair.Value.Height))
					{
						int last = entry.Row + entry.RowSpan - 1;
						double target = pair.Value.Height + entry.Margin.Top + entry.Margin.Bottom - Sum(heights, entry.Row, entry.RowSpan - 1);
						double existing;

						if (!rowTargets.TryGetValue(last, out existing) || target > existing)
						{
							rowTargets[last] = target;
							rowEntries[last] = entry;
						}

						if (autoSizedHeight != null)
							autoSizedHeight[pair.Key] = true;
					}
				}
			}

			foreach (KeyValuePair<int, double> pair in columnTargets)
			{
				Entry entry = columnEntries[pair.Key];
				this.ApplyDelta(pair.Key, entry.Column, entry.ColumnSpan, newWidths, false, Math.Max(0, pair.Value) - newWidths[pair.Key],
					autoFitWidth && IsFinite(bounds.Width), null);
			}

			foreach (KeyValuePair<int, double> pair in rowTargets)
			{
				Entry entry = rowEntries[pair.Key];
				this.ApplyDelta(pair.Key, entry.Row, entry.RowSpan, newHeights, true, Math.Max(0, pair.Value) - newHeights[pair.Key],
					autoFitHeight && IsFinite(bounds.Height), null);
			}

			return this.BuildNewSizes(widths, heights, newWidths, newHeights, anyItem, ref ignoreMinSizes, ref ignoreMaxSizes);
		}

		#endregion //PerformAutoSize

		#region Resize helpers

		// changes the extent of the slot by delta; when autoFit, the compensating slots take the opposite change within their limits
		private void ApplyDelta(int slot, int itemBegin, int itemSpan, double[] extents, bool vertical, double delta, bool autoFit, IEnumerable<ILayoutItem> resizableItems)
		{
			if (slot < 0 || slot >= extents.Length || delta == 0)
				return;

			delta = Math.Max(delta, -extents[slot]);
			extents[slot] += delta;

			if (!autoFit)
				return;

			SlotInfo slots = vertical ? this._rows : this._columns;
			List<int> compensating = this.GetCompensatingSlots(itemBegin, itemSpan, vertical, resizableItems);

			if (compensating.Count == 0)
				return;

			double[] part = new double[compensating.Count];
			float[] weights = new float[compensating.Count];
			double[] limits = new double[compensating.Count];

			for (int i = 0; i < compensating.Count; i++)
			{
				int s = compensating[i];
				part[i] = extents[s];
				weights[i] = slots.Weights[s];
				limits[i] = delta > 0 ? slots.Minimum[s] : slots.Maximum[s];
			}

			Share(part, weights, limits, Math.Abs(delta), delta < 0);

			for (int i = 0; i < compensating.Count; i++)
				extents[compensating[i]] = part[i];
		}

		// the slots that give up or take space when an item's extent changes: those after it, else those before it,
		// limited to the slots of the resizable items when those are given
		private List<int> GetCompensatingSlots(int itemBegin, int itemSpan, bool vertical, IEnumerable<ILayoutItem> resizableItems)
		{
			SlotInfo slots = vertical ? this._rows : this._columns;
			bool[] allowed = new bool[slots.Count];

			if (resizableItems == null)
			{
				for (int i = 0; i < allowed.Length; i++)
					allowed[i] = true;
			}
			else
			{
				foreach (ILayoutItem resizable in resizableItems)
				{
					Entry entry = this.FindEntry(resizable);

					if (entry == null)
						continue;

					int begin, span;
					GetSpan(entry, vertical, out begin, out span);

					for (int i = begin; i < begin + span && i < allowed.Length; i++)
						allowed[i] = true;
				}
			}

			List<int> after = new List<int>();
			List<int> before = new List<int>();

			for (int i = 0; i < allowed.Length; i++)
			{
				if (!allowed[i])
					continue;

				if (i >= itemBegin + itemSpan)
					after.Add(i);
				else if (i < itemBegin)
					before.Add(i);
			}

			return after.Count > 0 ? after : before;
		}

		// the sizes of the items whose slots changed (and of the given item), noting the ones past their limits
		private Dictionary<ILayoutItem, Size> BuildNewSizes(double[] widths, double[] heights, double[] newWidths, double[] newHeights,
			ILayoutItem resizedItem, ref Dictionary<ILayoutItem, bool> ignoreMinSizes, ref Dictionary<ILayoutItem, bool> ignoreMaxSizes)
		{
			Dictionary<ILayoutItem, Size> sizes = new Dictionary<ILayoutItem, Size>();

			foreach (Entry entry in this._entries)
			{
				double oldW = Sum(widths, entry.Column, entry.ColumnSpan);
				double oldH = Sum(heights, entry.Row, entry.RowSpan);
				double newW = Sum(newWidths, entry.Column, entry.ColumnSpan);
				double newH = Sum(newHeights, entry.Row, entry.RowSpan);

				if (entry.Item != resizedItem && Math.Abs(oldW - newW) < 0.5 && Math.Abs(oldH - newH) < 0.5)
					continue;

				if (newW < entry.Minimum.Width || newH < entry.Minimum.Height)
				{
					if (ignoreMinSizes == null)
						ignoreMinSizes = new Dictionary<ILayoutItem, bool>();

					ignoreMinSizes[entry.Item] = true;
				}

				if (newW > entry.Maximum.Width || newH > entry.Maximum.Height)
				{
					if (ignoreMaxSizes == null)
						ignoreMaxSizes = new Dictionary<ILayoutItem, bool>();

					ignoreMaxSizes[entry.Item] = true;
				}

				sizes[entry.Item] = new Size(
					Math.Max(0, newW - entry.Margin.Left - entry.Margin.Right),
					Math.Max(0, newH - entry.Margin.Top - entry.Margin.Bottom));
			}

			return sizes;
		}

		private Entry FindEntry(ILayoutItem item)
		{
			if (item == null)
				return null;

			foreach (Entry entry in this._entries)
			{
				if (entry.Item == item)
					return entry;
			}

			return null;
		}

		private static Rect GetContainerBounds(ILayoutContainer container, object containerContext)
		{
			if (container == null)
				return new Rect(0, 0, double.PositiveInfinity, double.PositiveInfinity);

			Rect bounds = container.GetBounds(containerContext);

			return bounds.IsEmpty ? new Rect(0, 0, double.PositiveInfinity, double.PositiveInfinity) : bounds;
		}

		#endregion //Resize helpers

		#endregion //Resizing

		#region VerifyCache

		private void VerifyCache()
		{
			if (this._isCacheValid)
				return;

			List<Entry> entries = new List<Entry>();
			int columnCount = 0;
			int rowCount = 0;

			foreach (ILayoutItem item in this.LayoutItems)
			{
				if (item == null || item.Visibility == Visibility.Collapsed)
					continue;

				// the constraint the item was added with, else the item itself if it is one
				IGridBagConstraint gbc = this.LayoutItems.GetConstraint(item) as IGridBagConstraint ?? item as IGridBagConstraint;
				Entry entry = new Entry();

				entry.Item = item;

				if (gbc != null)
				{
					entry.Column = Math.Max(0, gbc.Column);
					entry.ColumnSpan = Math.Max(1, gbc.ColumnSpan);
					entry.Row = Math.Max(0, gbc.Row);
					entry.RowSpan = Math.Max(1, gbc.RowSpan);
					entry.ColumnWeight = Math.Max(0f, gbc.ColumnWeight);
					entry.RowWeight = Math.Max(0f, gbc.RowWeight);
					entry.HorizontalAlignment = gbc.HorizontalAlignment;
					entry.VerticalAlignment = gbc.VerticalAlignment;
					entry.Margin = gbc.Margin;
				}
				else
				{
					entry.ColumnSpan = 1;
					entry.RowSpan = 1;
					entry.HorizontalAlignment = HorizontalAlignment.Stretch;
					entry.VerticalAlignment = VerticalAlignment.Stretch;
				}

				double marginX = entry.Margin.Left + entry.Margin.Right;
				double marginY = entry.Margin.Top + entry.Margin.Bottom;
				Size min = item.MinimumSize;
				Size max = item.MaximumSize;
				Size pref = item.PreferredSize;

				double minW = Sanitize(min.Width, 0);
				double minH = Sanitize(min.Height, 0);
				double maxW = max.Width > 0 && !double.IsNaN(max.Width) ? Math.Max(max.Width, minW) : double.PositiveInfinity;
				double maxH = max.Height > 0 && !double.IsNaN(max.Height) ? Math.Max(max.Height, minH) : double.PositiveInfinity;
				double prefW = Math.Min(Math.Max(Sanitize(pref.Width, minW), minW), maxW);
				double prefH = Math.Min(Math.Max(Sanitize(pref.Height, minH), minH), maxH);

				entry.Minimum = new Size(minW + marginX, minH + marginY);
				entry.Maximum = new Size(maxW + marginX, maxH + marginY);
				entry.Preferred = new Size(prefW + marginX, prefH + marginY);

				columnCount = Math.Max(columnCount, entry.Column + entry.ColumnSpan);
				rowCount = Math.Max(rowCount, entry.Row + entry.RowSpan);

				entries.Add(entry);
			}

			this._entries = entries;
			this._columns = BuildSlots(entries, columnCount, false);
			this._rows = BuildSlots(entries, rowCount, true);
			this._isCacheValid = true;
		}

		#endregion //VerifyCache

		#region BuildSlots

		// computes the extents and weights of the columns (vertical false) or rows (vertical true) from the entries
		private static SlotInfo BuildSlots(List<Entry> entries, int count, bool vertical)
		{
			SlotInfo slots = new SlotInfo();

			slots.Preferred = new double[count];
			slots.Minimum = new double[count];
			slots.Maximum = new double[count];
			slots.Weights = new float[count];

			bool[] hasMax = new bool[count];

			// single span items first: they decide the extents of their slot
			foreach (Entry entry in entries)
			{
				int begin, span;
				GetSpan(entry, vertical, out begin, out span);

				if (span != 1)
					continue;

				slots.Preferred[begin] = Math.Max(slots.Preferred[begin], vertical ? entry.Preferred.Height : entry.Preferred.Width);
				slots.Minimum[begin] = Math.Max(slots.Minimum[begin], vertical ? entry.Minimum.Height : entry.Minimum.Width);
				slots.Maximum[begin] = Math.Max(slots.Maximum[begin], vertical ? entry.Maximum.Height : entry.Maximum.Width);
				slots.Weights[begin] = Math.Max(slots.Weights[begin], vertical ? entry.RowWeight : entry.ColumnWeight);
				hasMax[begin] = true;
			}

			// then the spanning items, smallest span first: grow their slots to fit them
			List<Entry> spanning = new List<Entry>();
			foreach (Entry entry in entries)
			{
				int begin, span;
				GetSpan(entry, vertical, out begin, out span);

				if (span > 1)
					spanning.Add(entry);
			}

			spanning.Sort(delegate(Entry x, Entry y)
			{
				return (vertical ? x.RowSpan : x.ColumnSpan).CompareTo(vertical ? y.RowSpan : y.ColumnSpan);
			});

			foreach (Entry entry in spanning)
			{
				int begin, span;
				GetSpan(entry, vertical, out begin, out span);

				float weight = vertical ? entry.RowWeight : entry.ColumnWeight;
				float spannedWeight = 0f;

				for (int i = begin; i < begin + span; i++)
					spannedWeight += slots.Weights[i];

				// share the weight of the item over its slots unless they already carry weights
				if (weight > 0 && spannedWeight == 0)
				{
					for (int i = begin; i < begin + span; i++)
						slots.Weights[i] = weight / span;
				}

				GrowSlots(slots.Minimum, slots.Weights, begin, span, vertical ? entry.Minimum.Height : entry.Minimum.Width);
				GrowSlots(slots.Preferred, slots.Weights, begin, span, vertical ? entry.Preferred.Height : entry.Preferred.Width);

				double maxPerSlot = (vertical ? entry.Maximum.Height : entry.Maximum.Width) / span;

				for (int i = begin; i < begin + span; i++)
				{
					if (!hasMax[i])
					{
						slots.Maximum[i] = Math.Max(slots.Maximum[i], maxPerSlot);
						hasMax[i] = true;
					}
				}
			}

			// empty slots may grow freely but need no space; keep min <= preferred <= max
			for (int i = 0; i < count; i++)
			{
				if (!hasMax[i])
					slots.Maximum[i] = double.PositiveInfinity;

				slots.Preferred[i] = Math.Max(slots.Preferred[i], slots.Minimum[i]);
				slots.Maximum[i] = Math.Max(slots.Maximum[i], slots.Preferred[i]);
			}

			return slots;
		}

		private static void GetSpan(Entry entry, bool vertical, out int begin, out int span)
		{
			begin = vertical ? entry.Row : entry.Column;
			span = vertical ? entry.RowSpan : entry.ColumnSpan;
		}

		// grows the slots begin..begin+span-1 so that together they reach extent, sharing the deficit by weight (else evenly)
		private static void GrowSlots(double[] extents, float[] weights, int begin, int span, double extent)
		{
			double current = Sum(extents, begin, span);
			double deficit = extent - current;

			if (deficit <= 0)
				return;

			float totalWeight = 0f;
			for (int i = begin; i < begin + span; i++)
				totalWeight += weights[i];

			for (int i = begin; i < begin + span; i++)
			{
				double share = totalWeight > 0 ? deficit * weights[i] / totalWeight : deficit / span;
				extents[i] += share;
			}
		}

		#endregion //BuildSlots

		#region Distribute

		// returns the extents of the slots for the available extent: preferred extents, grown by weight to fill when
		// expandToFit, shrunk towards the minimums when the available extent is smaller than preferred
		private static double[] Distribute(SlotInfo slots, double available, bool expandToFit)
		{
			int count = slots.Count;
			double[] extents = (double[])slots.Preferred.Clone();

			if (count == 0 || !IsFinite(available))
				return extents;

			double diff = available - Sum(extents, 0, count);

			if (diff > 0 && expandToFit)
				Share(extents, (float[])slots.Weights.Clone(), slots.Maximum, diff, true);
			else if (diff < 0)
				Share(extents, (float[])slots.Weights.Clone(), slots.Minimum, -diff, false);

			return extents;
		}

		// adds (grow) or removes amount from the extents by weight (else evenly), never passing the limits; weights is a scratch copy
		private static void Share(double[] extents, float[] weights, double[] limits, double amount, bool grow)
		{
			int count = extents.Length;
			bool[] done = new bool[count];

			for (int pass = 0; pass < count + 1 && amount > 1e-9; pass++)
			{
				float totalWeight = 0f;
				int open = 0;

				for (int i = 0; i < count; i++)
				{
					if (done[i])
						continue;

					double room = grow ? limits[i] - extents[i] : extents[i] - limits[i];

					if (room <= 1e-9)
					{
						done[i] = true;
						continue;
					}

					open++;
					totalWeight += weights[i];
				}

				if (open == 0)
					break;

				double used = 0;

				for (int i = 0; i < count; i++)
				{
					if (done[i])
						continue;

					double share;

					if (totalWeight > 0)
						share = amount * weights[i] / totalWeight;
					else
						share = amount / open;

					if (share <= 0)
						continue;

					double room = grow ? limits[i] - extents[i] : extents[i] - limits[i];

					if (share >= room)
					{
						share = room;
						done[i] = true;
					}

					extents[i] += grow ? share : -share;
					used += share;
				}

				amount -= used;

				// zero weight slots take part only when no weighted slot is left
				if (totalWeight > 0)
				{
					bool anyWeightedOpen = false;

					for (int i = 0; i < count; i++)
					{
						if (!done[i] && weights[i] > 0)
							anyWeightedOpen = true;
					}

					if (!anyWeightedOpen)
					{
						for (int i = 0; i < count; i++)
						{
							if (weights[i] > 0)
								done[i] = true;
						}

						for (int i = 0; i < count; i++)
							weights[i] = 0f;
					}
				}
			}
		}

		#endregion //Distribute

		#region PlaceInCell

		// returns the rectangle of the entry's item within its cell rectangle, honoring margin, alignment and size limits
		private static Rect PlaceInCell(Entry entry, Rect cell)
		{
			Thickness m = entry.Margin;
			double x = cell.X + m.Left;
			double y = cell.Y + m.Top;
			double cellWidth = Math.Max(0, cell.Width - m.Left - m.Right);
			double cellHeight = Math.Max(0, cell.Height - m.Top - m.Bottom);

			double minW = entry.Minimum.Width - m.Left - m.Right;
			double maxW = entry.Maximum.Width - m.Left - m.Right;
			double prefW = entry.Preferred.Width - m.Left - m.Right;
			double minH = entry.Minimum.Height - m.Top - m.Bottom;
			double maxH = entry.Maximum.Height - m.Top - m.Bottom;
			double prefH = entry.Preferred.Height - m.Top - m.Bottom;

			double width = entry.HorizontalAlignment == HorizontalAlignment.Stretch ? cellWidth : Math.Min(prefW, cellWidth);
			double height = entry.VerticalAlignment == VerticalAlignment.Stretch ? cellHeight : Math.Min(prefH, cellHeight);

			width = Math.Max(0, Math.Min(Math.Max(width, Math.Min(minW, cellWidth)), maxW));
			height = Math.Max(0, Math.Min(Math.Max(height, Math.Min(minH, cellHeight)), maxH));

			switch (entry.HorizontalAlignment)
			{
				case HorizontalAlignment.Right:
					x += cellWidth - width;
					break;
				case HorizontalAlignment.Center:
				case HorizontalAlignment.Stretch:
					x += (cellWidth - width) / 2;
					break;
			}

			switch (entry.VerticalAlignment)
			{
				case VerticalAlignment.Bottom:
					y += cellHeight - height;
					break;
				case VerticalAlignment.Center:
				case VerticalAlignment.Stretch:
					y += (cellHeight - height) / 2;
					break;
			}

			return new Rect(x, y, width, height);
		}

		#endregion //PlaceInCell

		#region Helpers

		private static double Sum(double[] values, int begin, int count)
		{
			double sum = 0;
			int end = Math.Min(values.Length, begin + count);

			for (int i = Math.Max(0, begin); i < end; i++)
				sum += values[i];

			return sum;
		}

		private static double[] Offsets(double[] extents, double start)
		{
			double[] offsets = new double[extents.Length + 1];

			offsets[0] = start;
			for (int i = 0; i < extents.Length; i++)
				offsets[i + 1] = offsets[i] + extents[i];

			return offsets;
		}

		private static bool IsFinite(double value)
		{
			return !double.IsNaN(value) && !double.IsInfinity(value);
		}

		private static double Sanitize(double value, double fallback)
		{
			return IsFinite(value) && value >= 0 ? value : fallback;
		}

		#endregion //Helpers

		#endregion //Methods
	}
}
