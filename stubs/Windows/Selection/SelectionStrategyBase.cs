// Stand-in for the maker's InfragisticsWPF library (selection): a small working replacement written from this project's callers.
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Infragistics.Windows.Controls;

namespace Infragistics.Windows.Selection
{
	/// <summary>
	/// Decides how keyboard and mouse gestures select the items of an <see cref="ISelectionHost"/>.
	/// The kinds (<see cref="SelectionStrategyNone"/>, <see cref="SelectionStrategySingle"/>,
	/// <see cref="SelectionStrategyExtended"/>, <see cref="SelectionStrategyRange"/>) differ in how many items
	/// may be selected and whether they must form one contiguous range.
	/// </summary>
	public abstract class SelectionStrategyBase
	{
		#region Constants

		// the distance outside the scroll area (in pixels) at which each faster auto scroll speed starts
		private const double SpeedStepDistance = 20;

		#endregion //Constants

		#region Member Variables

		private ISelectionHost _selectionHost;

		// mouse selection state
		private ISelectableItem _mouseDownItem;
		private ISelectableItem _lastItemOver;
		private Point _mouseDownPoint;
		private bool _isMouseCaptured;
		private bool _isDragging;
		private bool _isRangeDrag;
		private bool _clearOnRangeDrag;
		private bool _isReleasingMouseCapture;
		private MouseEventArgs _lastMouseArgs;
		private DispatcherTimer _autoScrollTimer;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates a strategy that selects the items of the host.
		/// </summary>
		/// <param name="selectionHost">The host whose items are selected.</param>
		protected SelectionStrategyBase(ISelectionHost selectionHost)
		{
			if (selectionHost == null)
				throw new ArgumentNullException("selectionHost");

			this._selectionHost = selectionHost;
		}

		#endregion //Constructor

		#region Properties

		#region IsMultiSelect

		/// <summary>
		/// Returns true if more than one item may be selected.
		/// </summary>
		public abstract bool IsMultiSelect { get; }

		#endregion //IsMultiSelect

		#region IsSingleSelect

		/// <summary>
		/// Returns true if at most one item may be selected.
		/// </summary>
		public abstract bool IsSingleSelect { get; }

		#endregion //IsSingleSelect

		#region IsDiscontiguousAllowed

		/// <summary>
		/// Returns true if selected items need not form one contiguous range (ctrl adds single items).
		/// </summary>
		protected virtual bool IsDiscontiguousAllowed
		{
			get { return false; }
		}

		#endregion //IsDiscontiguousAllowed

		#region IsReleasingMouseCapture

		/// <summary>
		/// Returns true while the strategy itself releases the mouse capture it took when a selection started
		/// (so the host can tell that loss of capture from one caused by someone else).
		/// </summary>
		public bool IsReleasingMouseCapture
		{
			get { return this._isReleasingMouseCapture; }
		}

		#endregion //IsReleasingMouseCapture

		#endregion //Properties

		#region Methods

		#region GetSelectionStrategy

		/// <summary>
		/// Returns the strategy for the selection type, reusing the old strategy when it is of the right kind for the same host.
		/// </summary>
		/// <param name="selectionType">The selection type asked for (Default means Extended).</param>
		/// <param name="selectionHost">The host whose items are selected.</param>
		/// <param name="oldStrategy">The strategy used so far, or null.</param>
		public static SelectionStrategyBase GetSelectionStrategy(SelectionType selectionType, ISelectionHost selectionHost, SelectionStrategyBase oldStrategy)
		{
			Type strategyType;

			switch (selectionType)
			{
				case SelectionType.None:
					strategyType = typeof(SelectionStrategyNone);
					break;
				case SelectionType.Single:
					strategyType = typeof(SelectionStrategySingle);
					break;
				case SelectionType.Range:
					strategyType = typeof(SelectionStrategyRange);
					break;
				default:
					strategyType = typeof(SelectionStrategyExtended);
					break;
			}

			if (oldStrategy != null && oldStrategy.GetType() == strategyType && oldStrategy._selectionHost == selectionHost)
				return oldStrategy;

			if (strategyType == typeof(SelectionStrategyNone))
				return new SelectionStrategyNone(selectionHost);

			if (strategyType == typeof(SelectionStrategySingle))
				return new SelectionStrategySingle(selectionHost);

			if (strategyType == typeof(SelectionStrategyRange))
				return new SelectionStrategyRange(selectionHost);

			return new SelectionStrategyExtended(selectionHost);
		}

		#endregion //GetSelectionStrategy

		#region CanItemBeNavigatedTo

		/// <summary>
		/// Returns true if keyboard navigation may move to the item with the given modifier keys: when shift extends
		/// the selection, the item must be able to join the current selection.
		/// </summary>
		/// <param name="item">The navigation target.</param>
		/// <param name="shiftKeyDown">True if shift is pressed (extend).</param>
		/// <param name="ctlKeyDown">True if ctrl is pressed (move without selecting).</param>
		public bool CanItemBeNavigatedTo(ISelectableItem item, bool shiftKeyDown, bool ctlKeyDown)
		{
			if (item == null)
				return false;

			if (shiftKeyDown && this.IsMultiSelect && item.IsSelectable)
				return this._selectionHost.IsItemSelectableWithCurrentSelection(item);

			return true;
		}

		#endregion //CanItemBeNavigatedTo

		#region SelectItemViaKeyboard

		/// <summary>
		/// Activates the item reached by the keyboard and updates the selection as the strategy says.
		/// Returns true if the item was activated.
		/// </summary>
		/// <param name="item">The item navigated to.</param>
		/// <param name="shiftKeyDown">True to extend the selection from the pivot item to the item.</param>
		/// <param name="ctlKeyDown">True to move without changing the selection.</param>
		/// <param name="forceToggle">True to toggle the selected state of the item.</param>
		public bool SelectItemViaKeyboard(ISelectableItem item, bool shiftKeyDown, bool ctlKeyDown, bool forceToggle)
		{
			if (item == null)
				return false;

			ISelectionHost host = this._selectionHost;

			if (!host.ActivateItem(item, false))
				return false;

			if (!this.CanSelect(item))
				return true;

			if (forceToggle)
			{
				this.ToggleItem(item);
				return true;
			}

			if (shiftKeyDown && this.IsMultiSelect && host.GetPivotItem(item) != null)
			{
				host.SelectRange(item, !(ctlKeyDown && this.IsDiscontiguousAllowed));
				return true;
			}

			// ctrl moves the active item without touching the selection
			if (ctlKeyDown && this.IsMultiSelect)
				return true;

			host.SelectItem(item, true);
			host.SetPivotItem(item, false);
			return true;
		}

		#endregion //SelectItemViaKeyboard

		#region HandleMouseDown

		/// <summary>
		/// Starts a mouse selection on the item: selects, toggles or extends as the modifier keys and the strategy say,
		/// then captures the mouse so dragging extends the selection (or drags the item).
		/// Returns true if the strategy processed the gesture.
		/// </summary>
		/// <param name="item">The item under the mouse.</param>
		/// <param name="e">The mouse event.</param>
		public bool HandleMouseDown(ISelectableItem item, MouseButtonEventArgs e)
		{
			if (item == null || e == null)
				return false;

			// a gesture still in progress (its button up was never seen) ends here
			if (this._mouseDownItem != null)
				this.EndMouseSelection();

			ISelectionHost host = this._selectionHost;
			ISelectableItem translated = host.TranslateItem(item);

			if (translated == null)
				return false;

			if (translated != item)
			{
				SelectionStrategyBase other = host.GetSelectionStrategyForItem(translated);

				if (other != null && other != this)
					return other.HandleMouseDown(translated, e);

				item = translated;
			}

			bool shift = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
			bool ctrl = (Keyboard.Modifiers & ModifierKeys.Control) != 0;

			// a selected draggable item is dragged, not reselected, so keep the selection until mouse up
			bool deferSelection = item.IsDraggable && item.IsSelected && !shift && !ctrl;

			if (!host.ActivateItem(item, true))
				return false;

			this._isRangeDrag = false;

			if (!deferSelection && this.CanSelect(item))
			{
				if (shift && this.IsMultiSelect && host.GetPivotItem(item) != null)
				{
					this._clearOnRangeDrag = !(ctrl && this.IsDiscontiguousAllowed);

					if (!this._clearOnRangeDrag)
						host.SnapshotSelection(item);

					host.SelectRange(item, this._clearOnRangeDrag);
					this._isRangeDrag = true;
				}
				else if (ctrl && this.IsDiscontiguousAllowed)
				{
					this.ToggleItem(item);
					host.SnapshotSelection(item);
					this._clearOnRangeDrag = false;
					this._isRangeDrag = this.IsMultiSelect;
				}
				else if (ctrl && this.IsSingleSelect && item.IsSelected)
				{
					host.DeselectItem(item);
				}
				else
				{
					host.SelectItem(item, true);
					host.SetPivotItem(item, false);
					this._clearOnRangeDrag = true;

					// moving a draggable item first tries to drag it (see HandleMouseMove)
					this._isRangeDrag = this.IsMultiSelect && !item.IsDraggable;
				}
			}

			FrameworkElement root = host.RootElement;

			this._mouseDownItem = item;
			this._lastItemOver = item;
			this._isDragging = false;
			this._lastMouseArgs = e;
			this._mouseDownPoint = root != null ? e.GetPosition(root) : new Point();

			if (root != null && root.CaptureMouse())
			{
				// while captured, the root's mouse events continue the gesture
				this._isMouseCaptured = true;
				root.LostMouseCapture += new MouseEventHandler(this.OnRootLostMouseCapture);
				root.PreviewMouseMove += new MouseEventHandler(this.OnRootPreviewMouseMove);
				root.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(this.OnRootPreviewMouseLeftButtonUp);
			}

			return true;
		}

		#endregion //HandleMouseDown

		#region HandleMouseMove

		/// <summary>
		/// Continues a mouse selection: starts or moves a drag of a draggable item, or extends the range to the
		/// nearest compatible item and auto scrolls when the mouse leaves the scroll area. Called for the mouse moves
		/// of the root element while the strategy holds the mouse capture.
		/// </summary>
		/// <param name="e">The mouse event.</param>
		private void HandleMouseMove(MouseEventArgs e)
		{
			if (!this._isMouseCaptured || e == null || this._mouseDownItem == null)
				return;

			ISelectionHost host = this._selectionHost;
			this._lastMouseArgs = e;

			if (this._isDragging)
			{
				host.OnDragMove(e);
				return;
			}

			if (this._mouseDownItem.IsDraggable && !this._isRangeDrag)
			{
				FrameworkElement root = host.RootElement;
				Point pt = e.GetPosition(root);

				if (Math.Abs(pt.X - this._mouseDownPoint.X) >= SystemParameters.MinimumHorizontalDragDistance ||
					Math.Abs(pt.Y - this._mouseDownPoint.Y) >= SystemParameters.MinimumVerticalDragDistance)
				{
					if (host.OnDragStart(this._mouseDownItem, e))
					{
						this._isDragging = true;
						return;
					}

					// the host did not drag: treat the gesture as a range selection
					if (this.IsMultiSelect && this.CanSelect(this._mouseDownItem))
					{
						host.SelectItem(this._mouseDownItem, true);
						host.SetPivotItem(this._mouseDownItem, false);
						this._clearOnRangeDrag = true;
						this._isRangeDrag = true;
					}
				}
			}

			if (!this._isRangeDrag)
				return;

			this.ExtendRangeTo(e);
			this.UpdateAutoScroll(e);
		}

		#endregion //HandleMouseMove

		#region HandleMouseUp

		/// <summary>
		/// Ends a mouse selection (or drag) and releases the mouse capture. Called when the left button is released over
		/// the root element while the strategy holds the mouse capture.
		/// </summary>
		/// <param name="e">The mouse event.</param>
		private void HandleMouseUp(MouseEventArgs e)
		{
			if (this._mouseDownItem == null)
				return;

			ISelectionHost host = this._selectionHost;
			ISelectableItem item = this._mouseDownItem;
			bool wasDragging = this._isDragging;
			bool wasRangeDrag = this._isRangeDrag;

			this.EndMouseSelection();

			if (wasDragging)
			{
				host.OnDragEnd(false);
			}
			else if (!wasRangeDrag && item.IsDraggable && item.IsSelected && this.CanSelect(item))
			{
				// a click (without drag) on a selected draggable item selects just it
				host.SelectItem(item, true);
				host.SetPivotItem(item, false);
			}

			host.ClearSnapshot();

			if (e != null)
				host.OnMouseUp(e, false);
			else
				host.ScrollPendingItemIntoView();
		}

		#endregion //HandleMouseUp

		#region CanSelect

		/// <summary>
		/// Returns true if the strategy may select the item at all.
		/// </summary>
		/// <param name="item">The item.</param>
		private bool CanSelect(ISelectableItem item)
		{
			return (this.IsSingleSelect || this.IsMultiSelect) && item.IsSelectable;
		}

		#endregion //CanSelect

		#region ToggleItem

		private void ToggleItem(ISelectableItem item)
		{
			ISelectionHost host = this._selectionHost;

			if (item.IsSelected)
			{
				host.DeselectItem(item);
				return;
			}

			bool clear = !this.IsMultiSelect || !this.IsDiscontiguousAllowed;

			if (!clear && (host.IsMaxSelectedItemsReached(item) || !host.IsItemSelectableWithCurrentSelection(item)))
				return;

			host.SelectItem(item, clear);
			host.SetPivotItem(item, false);
		}

		#endregion //ToggleItem

		#region ExtendRangeTo

		private void ExtendRangeTo(MouseEventArgs e)
		{
			ISelectionHost host = this._selectionHost;
			ISelectableItem target = host.GetNearestCompatibleItem(this._mouseDownItem, e);

			if (target == null || target == this._lastItemOver)
				return;

			this._lastItemOver = target;

			if (!host.IsItemSelectableWithCurrentSelection(target))
				return;

			host.EnterSnakingMode(target);
			host.SetPivotItem(this._mouseDownItem, true);
			host.SelectRange(target, this._clearOnRangeDrag);
			host.ActivateItem(target, true);
		}

		#endregion //ExtendRangeTo

		#region UpdateAutoScroll

		private void UpdateAutoScroll(MouseEventArgs e)
		{
			bool scrolled = this.AutoScrollStep(e);

			if (scrolled)
			{
				if (this._autoScrollTimer == null)
				{
					this._autoScrollTimer = new DispatcherTimer(DispatcherPriority.Input);
					this._autoScrollTimer.Tick += new EventHandler(this.OnAutoScrollTimerTick);
				}

				if (!this._autoScrollTimer.IsEnabled)
					this._autoScrollTimer.Start();
			}
			else if (this._autoScrollTimer != null)
			{
				this._autoScrollTimer.Stop();
			}
		}

		private void OnAutoScrollTimerTick(object sender, EventArgs e)
		{
			if (!this._isMouseCaptured || this._lastMouseArgs == null || !this.AutoScrollStep(this._lastMouseArgs))
			{
				this._autoScrollTimer.Stop();
				return;
			}

			this.ExtendRangeTo(this._lastMouseArgs);
		}

		// scrolls one step in each direction the mouse is outside the scroll area; returns true if it scrolled
		private bool AutoScrollStep(MouseEventArgs e)
		{
			ISelectionHost host = this._selectionHost;
			ISelectableItem item = this._mouseDownItem;
			AutoScrollInfo info = host.GetAutoScrollInfo(item);

			if (info == null)
				return false;

			FrameworkElement area = info.ScrollArea ?? host.RootElement;

			if (area == null)
				return false;

			Point pt = e.GetPosition(area);
			bool scrolled = false;
			double interval = 50;

			// horizontal
			double horzDistance;
			ScrollDirection? horz = GetAutoScrollDirection(pt.X, area.ActualWidth, info.CanScrollLeft, info.CanScrollRight, out horzDistance);

			if (info.AdjustScrollInfoCallback != null)
				info.AdjustScrollInfoCallback(true, e, item, ref horz, ref interval);

			if (horz.HasValue && horz.Value != ScrollDirection.None)
			{
				host.DoAutoScrollHorizontal(item, horz.Value, GetScrollSpeed(horzDistance));
				scrolled = true;
			}

			// vertical
			double vertDistance;
			ScrollDirection? vert = GetAutoScrollDirection(pt.Y, area.ActualHeight, info.CanScrollUp, info.CanScrollDown, out vertDistance);

			if (info.AdjustScrollInfoCallback != null)
				info.AdjustScrollInfoCallback(false, e, item, ref vert, ref interval);

			if (vert.HasValue && vert.Value != ScrollDirection.None)
			{
				host.DoAutoScrollVertical(item, vert.Value, GetScrollSpeed(vertDistance));
				scrolled = true;
			}

			if (scrolled && this._autoScrollTimer != null)
				this._autoScrollTimer.Interval = TimeSpan.FromMilliseconds(Math.Max(10, interval));

			return scrolled;
		}

		// along one axis: the direction to scroll when the mouse position lies before 0 or past the extent (and scrolling
		// that way is possible), and how far outside it lies
		private static ScrollDirection? GetAutoScrollDirection(double position, double extent, bool canDecrement, bool canIncrement, out double distanceOutside)
		{
			distanceOutside = 0;

			if (position < 0 && canDecrement)
			{
				distanceOutside = -position;
				return ScrollDirection.Decrement;
			}

			if (position > extent && canIncrement)
			{
				distanceOutside = position - extent;
				return ScrollDirection.Increment;
			}

			return null;
		}

		private static ScrollSpeed GetScrollSpeed(double distanceOutside)
		{
			int step = (int)(distanceOutside / SpeedStepDistance);

			return (ScrollSpeed)Math.Min((int)ScrollSpeed.Fastest, (int)ScrollSpeed.Slow + step);
		}

		#endregion //UpdateAutoScroll

		#region EndMouseSelection

		private void EndMouseSelection()
		{
			if (this._autoScrollTimer != null)
				this._autoScrollTimer.Stop();

			FrameworkElement root = this._selectionHost.RootElement;

			this._mouseDownItem = null;
			this._lastItemOver = null;
			this._lastMouseArgs = null;
			this._isDragging = false;
			this._isRangeDrag = false;

			if (this._isMouseCaptured)
			{
				this._isMouseCaptured = false;

				if (root != null)
				{
					root.LostMouseCapture -= new MouseEventHandler(this.OnRootLostMouseCapture);
					root.PreviewMouseMove -= new MouseEventHandler(this.OnRootPreviewMouseMove);
					root.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(this.OnRootPreviewMouseLeftButtonUp);

					this._isReleasingMouseCapture = true;
					try
					{
						if (root.IsMouseCaptured)
							root.ReleaseMouseCapture();
					}
					finally
					{
						this._isReleasingMouseCapture = false;
					}
				}
			}
		}

		private void OnRootPreviewMouseMove(object sender, MouseEventArgs e)
		{
			this.HandleMouseMove(e);
		}

		private void OnRootPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			this.HandleMouseUp(e);
		}

		private void OnRootLostMouseCapture(object sender, MouseEventArgs e)
		{
			if (this._isReleasingMouseCapture || !this._isMouseCaptured)
				return;

			// someone else took the capture: the selection gesture is over (a drag is canceled)
			bool wasDragging = this._isDragging;

			this.EndMouseSelection();

			if (wasDragging)
				this._selectionHost.OnDragEnd(true);

			this._selectionHost.ClearSnapshot();
		}

		#endregion //EndMouseSelection

		#endregion //Methods
	}
}
