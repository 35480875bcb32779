// Stand-in for the maker's InfragisticsWPF library (resizing): a small working replacement written from this project's callers.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Infragistics.Windows.Resizing
{
	/// <summary>
	/// Watches the mouse over the root element of an <see cref="IResizeHost"/>, shows the resize cursor over the far
	/// edges of its <see cref="IResizableElement"/>s and resizes them when the user drags such an edge, within the
	/// <see cref="ResizeConstraints"/> the host sets (immediately or deferred with a resizer bar).
	/// </summary>
	public class ResizeController
	{
		#region Constants

		// how far (in pixels) from an element's far edge the mouse may be to start a resize
		private const double EdgeTolerance = 4;

		#endregion //Constants

		#region Member Variables

		private IResizeHost _host;
		private FrameworkElement _root;
		private bool _autoSizeOnDoubleClick;
		private double _interItemSpacingX;
		private double _interItemSpacingY;

		// hover state
		private bool _isCursorSet;
		private Cursor _previousCursor;

		// resize state
		private FrameworkElement _resizeElement;
		private ResizeConstraints _constraints;
		private Point _startPoint;
		private double _startExtent;
		private double _appliedExtent;
		private double _pendingExtent;
		private Border _resizerBar;
		private bool _isResizing;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates a controller that resizes the elements of the host.
		/// </summary>
		/// <param name="host">The host.</param>
		/// <param name="autoSizeOnDoubleClick">True to size an element to its content (through <see cref="IAutoResizeHost"/>) when its resize edge is double clicked.</param>
		public ResizeController(IResizeHost host, bool autoSizeOnDoubleClick)
		{
			if (host == null)
				throw new ArgumentNullException("host");

			this._host = host;
			this._autoSizeOnDoubleClick = autoSizeOnDoubleClick;
			this._root = host.RootElement;

			if (this._root != null)
			{
				this._root.PreviewMouseMove += new MouseEventHandler(this.OnPreviewMouseMove);
				this._root.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.OnPreviewMouseLeftButtonDown);
				this._root.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(this.OnPreviewMouseLeftButtonUp);
				this._root.MouseLeave += new MouseEventHandler(this.OnMouseLeave);
				this._root.LostMouseCapture += new MouseEventHandler(this.OnLostMouseCapture);
				this._root.PreviewKeyDown += new KeyEventHandler(this.OnPreviewKeyDown);
			}
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets/sets the horizontal space between adjacent items; the resize edge of an item reaches across it.
		/// </summary>
		public double InterItemSpacingX
		{
			get { return this._interItemSpacingX; }
			set { this._interItemSpacingX = Math.Max(0, value); }
		}

		/// <summary>
		/// Gets/sets the vertical space between adjacent items; the resize edge of an item reaches across it.
		/// </summary>
		public double InterItemSpacingY
		{
			get { return this._interItemSpacingY; }
			set { this._interItemSpacingY = Math.Max(0, value); }
		}

		#endregion //Properties

		#region Methods

		#region Mouse handling

		private void OnPreviewMouseMove(object sender, MouseEventArgs e)
		{
			Point pt = e.GetPosition(this._root);

			if (this._isResizing)
			{
				this.TrackResize(pt);
				e.Handled = true;
				return;
			}

			if (e.LeftButton == MouseButtonState.Pressed)
				return;

			bool inXAxis;
			FrameworkElement element = this.FindResizableElementAt(pt, out inXAxis);

			this.SetHover(element, inXAxis);
		}

		private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (this._isResizing)
				return;

			Point pt = e.GetPosition(this._root);
			bool inXAxis;
			FrameworkElement element = this.FindResizableElementAt(pt, out inXAxis);

			if (element == null)
				return;

			e.Handled = true;

			if (e.ClickCount > 1 && this._autoSizeOnDoubleClick)
			{
				IAutoResizeHost autoHost = this._host as IAutoResizeHost;

				if (autoHost != null)
				{
					autoHost.PerformAutoSize(element, inXAxis);
					return;
				}
			}

			this.StartResize(element, inXAxis, pt);
		}

		private void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (!this._isResizing)
				return;

			this.TrackResize(e.GetPosition(this._root));
			this.EndResize(false);
			e.Handled = true;
		}

		private void OnMouseLeave(object sender, MouseEventArgs e)
		{
			if (!this._isResizing)
				this.SetHover(null, false);
		}

		private void OnLostMouseCapture(object sender, MouseEventArgs e)
		{
			if (this._isResizing && !this._root.IsMouseCaptured)
				this.EndResize(true);
		}

		private void OnPreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (this._isResizing && e.Key == Key.Escape)
			{
				this.EndResize(true);
				e.Handled = true;
			}
		}

		#endregion //Mouse handling

		#region FindResizableElementAt

		// returns the resizable element whose far edge is under the point, probing across the inter item spacing too
		private FrameworkElement FindResizableElementAt(Point pt, out bool inXAxis)
		{
			inXAxis = false;

			Point[] probes = new Point[]
			{
				pt,
				new Point(pt.X - this._interItemSpacingX - EdgeTolerance, pt.Y),
				new Point(pt.X, pt.Y - this._interItemSpacingY - EdgeTolerance),
			};

			for (int i = 0; i < probes.Length; i++)
			{
				Point probe = probes[i];

				if (probe.X < 0 || probe.Y < 0 || probe.X > this._root.ActualWidth || probe.Y > this._root.ActualHeight)
					continue;

				DependencyObject hit = this._root.InputHitTest(probe) as DependencyObject;

				for (DependencyObject d = hit; d != null && d != this._root; d = Utilities.GetParent(d))
				{
					FrameworkElement fe = d as FrameworkElement;

					if (fe == null || !(fe is IResizableElement))
						continue;

					bool axis;
					if (this.IsOverFarEdge(fe, pt, out axis))
					{
						inXAxis = axis;
						return fe;
					}
				}
			}

			return null;
		}

		private bool IsOverFarEdge(FrameworkElement element, Point rootPoint, out bool inXAxis)
		{
			inXAxis = false;

			if (!element.IsVisible || element.ActualWidth <= 0 || element.ActualHeight <= 0)
				return false;

			Rect bounds;
			try
			{
				bounds = element.TransformToAncestor(this._root).TransformBounds(new Rect(element.RenderSize));
			}
			catch (InvalidOperationException)
			{
				return false;
			}

			double reachX = Math.Max(EdgeTolerance, this._interItemSpacingX + EdgeTolerance);
			double reachY = Math.Max(EdgeTolerance, this._interItemSpacingY + EdgeTolerance);

			bool withinY = rootPoint.Y >= bounds.Top && rootPoint.Y <= bounds.Bottom;
			bool withinX = rootPoint.X >= bounds.Left && rootPoint.X <= bounds.Right;

			if (withinY && rootPoint.X >= bounds.Right - EdgeTolerance && rootPoint.X <= bounds.Right + reachX
				&& this._host.CanResize(element, true))
			{
				inXAxis = true;
				return true;
			}

			if (withinX && rootPoint.Y >= bounds.Bottom - EdgeTolerance && rootPoint.Y <= bounds.Bottom + reachY
				&& this._host.CanResize(element, false))
			{
				inXAxis = false;
				return true;
			}

			return false;
		}

		#endregion //FindResizableElementAt

		#region SetHover

		private void SetHover(FrameworkElement element, bool inXAxis)
		{
			if (element != null)
			{
				Cursor cursor = this._host.GetResizeCursor(element, inXAxis, inXAxis ? Cursors.SizeWE : Cursors.SizeNS);

				if (!this._isCursorSet)
				{
					this._previousCursor = this._root.Cursor;
					this._isCursorSet = true;
				}

				this._root.Cursor = cursor;
			}
			else if (this._isCursorSet)
			{
				this._root.Cursor = this._previousCursor;
				this._previousCursor = null;
				this._isCursorSet = false;
			}
		}

		#endregion //SetHover

		#region StartResize

		private void StartResize(FrameworkElement element, bool inXAxis, Point pt)
		{
			FrameworkElement area = this._host.GetResizeAreaForItem(element) ?? this._root;
			ResizeConstraints constraints = new ResizeConstraints(this, area, inXAxis);

			constraints.MinExtent = inXAxis ? element.MinWidth : element.MinHeight;
			constraints.MaxExtent = inXAxis ? element.MaxWidth : element.MaxHeight;

			this._host.InitializeResizeConstraints(area, element, constraints);

			this._constraints = constraints;
			this._resizeElement = element;
			this._startPoint = pt;
			this._startExtent = inXAxis ? element.ActualWidth : element.ActualHeight;
			this._appliedExtent = this._startExtent;
			this._pendingExtent = this._startExtent;
			this._isResizing = true;

			this.SetHover(element, inXAxis);

			if (!constraints.ResizeWhileDragging)
			{
				this._resizerBar = new Border();
				this._resizerBar.Background = SystemColors.ControlDarkDarkBrush;
				this._resizerBar.Opacity = 0.6;
				this._resizerBar.IsHitTestVisible = false;
				this._host.AddResizerBar(this._resizerBar);
				this.PositionResizerBar();
			}

			this._root.CaptureMouse();
		}

		#endregion //StartResize

		#region TrackResize

		private void TrackResize(Point pt)
		{
			bool inXAxis = this._constraints.ResizeInXAxis;
			double delta = inXAxis ? pt.X - this._startPoint.X : pt.Y - this._startPoint.Y;

			this._pendingExtent = this._constraints.Constrain(this._startExtent + delta);

			if (this._constraints.ResizeWhileDragging)
			{
				double step = this._pendingExtent - this._appliedExtent;

				if (step != 0)
				{
					this._host.Resize(this._resizeElement, inXAxis, step);
					this._appliedExtent = this._pendingExtent;
				}
			}
			else
			{
				this.PositionResizerBar();
			}
		}

		#endregion //TrackResize

		#region PositionResizerBar

		private void PositionResizerBar()
		{
			if (this._resizerBar == null)
				return;

			bool inXAxis = this._constraints.ResizeInXAxis;
			Rect elementRect, areaRect;

			try
			{
				elementRect = this._resizeElement.TransformToAncestor(this._root).TransformBounds(new Rect(this._resizeElement.RenderSize));

				FrameworkElement area = this._constraints.ResizeArea;
				areaRect = area == this._root || area == null
					? new Rect(this._root.RenderSize)
					: area.TransformToAncestor(this._root).TransformBounds(new Rect(area.RenderSize));
			}
			catch (InvalidOperationException)
			{
				return;
			}

			const double thickness = 2;
			Rect barRect = inXAxis
				? new Rect(elementRect.Left + this._pendingExtent - thickness / 2, areaRect.Top, thickness, areaRect.Height)
				: new Rect(areaRect.Left, elementRect.Top + this._pendingExtent - thickness / 2, areaRect.Width, thickness);

			this._resizerBar.Measure(barRect.Size);
			this._resizerBar.Arrange(barRect);
		}

		#endregion //PositionResizerBar

		#region EndResize

		private void EndResize(bool cancel)
		{
			if (!this._isResizing)
				return;

			FrameworkElement element = this._resizeElement;
			ResizeConstraints constraints = this._constraints;

			this._isResizing = false;

			if (this._resizerBar != null)
			{
				this._host.RemoveResizerBar(this._resizerBar);
				this._resizerBar = null;
			}

			if (this._root.IsMouseCaptured)
				this._root.ReleaseMouseCapture();

			double target = cancel ? this._startExtent : this._pendingExtent;
			double delta = target - this._appliedExtent;

			if (delta != 0)
				this._host.Resize(element, constraints.ResizeInXAxis, delta);

			this._resizeElement = null;
			this._constraints = null;

			this.SetHover(null, false);
		}

		#endregion //EndResize

		#endregion //Methods
	}
}
