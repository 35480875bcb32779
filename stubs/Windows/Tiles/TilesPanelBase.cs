// Stand-in for the maker's InfragisticsWPF library (tiles): a small working replacement written from this project's callers.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.Tiles
{
	/// <summary>
	/// A panel that arranges its children as tiles, row by row, each at its desired size. It remembers each tile's
	/// target rectangle so the part of a tile in view can be told even while the tile is animated towards it.
	/// </summary>
	public abstract class TilesPanelBase : Panel
	{
		#region Member Variables

		private Dictionary<UIElement, Rect> _targetRects = new Dictionary<UIElement, Rect>();

		#endregion //Member Variables

		#region Methods

		#region GetInViewRect

		/// <summary>
		/// Returns the part of the element's target rectangle that lies within the panel (in panel coordinates), or
		/// <see cref="Rect.Empty"/> if the element is not in view.
		/// </summary>
		/// <param name="element">A child of the panel.</param>
		public Rect GetInViewRect(UIElement element)
		{
			if (element == null)
				return Rect.Empty;

			Rect rect;

			if (!this._targetRects.TryGetValue(element, out rect))
				return Rect.Empty;

			rect.Intersect(new Rect(this.RenderSize));

			if (rect.IsEmpty || rect.Width <= 0 || rect.Height <= 0)
				return Rect.Empty;

			return rect;
		}

		#endregion //GetInViewRect

		#region MeasureOverride

		/// <summary>
		/// Measures the children and returns the size of their tile arrangement.
		/// </summary>
		/// <param name="availableSize">The available size.</param>
		protected override Size MeasureOverride(Size availableSize)
		{
			foreach (UIElement child in this.InternalChildren)
			{
				if (child != null)
					child.Measure(availableSize);
			}

			return this.CalculateTileRects(availableSize.Width, null);
		}

		#endregion //MeasureOverride

		#region ArrangeOverride

		/// <summary>
		/// Arranges the children as tiles and remembers their rectangles.
		/// </summary>
		/// <param name="finalSize">The final size.</param>
		protected override Size ArrangeOverride(Size finalSize)
		{
			Dictionary<UIElement, Rect> rects = new Dictionary<UIElement, Rect>();

			this.CalculateTileRects(finalSize.Width, rects);

			foreach (KeyValuePair<UIElement, Rect> pair in rects)
				pair.Key.Arrange(pair.Value);

			this._targetRects = rects;

			return finalSize;
		}

		#endregion //ArrangeOverride

		#region CalculateTileRects

		// places the visible children row by row within the width; returns the extent used
		private Size CalculateTileRects(double width, Dictionary<UIElement, Rect> rects)
		{
			double x = 0, y = 0, rowHeight = 0, usedWidth = 0;

			foreach (UIElement child in this.InternalChildren)
			{
				if (child == null || child.Visibility == Visibility.Collapsed)
					continue;

				Size size = child.DesiredSize;

				if (x > 0 && !double.IsInfinity(width) && x + size.Width > width)
				{
					x = 0;
					y += rowHeight;
					rowHeight = 0;
				}

				if (rects != null)
					rects[child] = new Rect(new Point(x, y), size);

				x += size.Width;
				rowHeight = Math.Max(rowHeight, size.Height);
				usedWidth = Math.Max(usedWidth, x);
			}

			return new Size(usedWidth, y + rowHeight);
		}

		#endregion //CalculateTileRects

		#endregion //Methods
	}
}
