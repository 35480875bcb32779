using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Infragistics.Windows.DataPresenter.Events;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Drags a field (or field group) by its label: it follows the mouse over the labels and cells of the field's layout
	/// and, when dropped, moves the field before or after the field it was dropped on (within the same parent group),
	/// hides it when dropped outside the data presenter, or shows it when it was dragged from the field chooser.
	/// </summary>
	internal class FieldDragManager
	{
		#region Nested Types

		/// <summary>
		/// A mouse position relative to an element, which can be expressed relative to any other element.
		/// </summary>
		internal class PointInfo
		{
			private UIElement _relativeTo;
			private Point _point;

			internal PointInfo(MouseEventArgs e, UIElement relativeTo)
			{
				this._relativeTo = relativeTo;
				this._point = e.GetPosition(relativeTo);
			}

			/// <summary>
			/// Returns the position relative to the element.
			/// </summary>
			internal Point GetPosition(UIElement element)
			{
				return TranslatePointHelper(this._point, this._relativeTo, element);
			}

			/// <summary>
			/// Translates a point from one element to another, through the screen when they are not in the same visual
			/// tree (e.g. one is in a popup).
			/// </summary>
			internal static Point TranslatePointHelper(Point point, UIElement from, UIElement to)
			{
				if (null == from || null == to || from == to)
					return point;

				PresentationSource fromSource = PresentationSource.FromVisual(from);
				PresentationSource toSource = PresentationSource.FromVisual(to);

				if (null != fromSource && null != toSource && fromSource != toSource)
					return to.PointFromScreen(from.PointToScreen(point));

				return from.TranslatePoint(point, to);
			}
		}

		#endregion //Nested Types

		#region Member Variables

		private DataPresenterBase _dataPresenter;
		private FieldItem _dragField;
		private bool _isInFieldChooser;
		private Action _dragEnded;
		private PointInfo _lastPoint;
		private FieldItem _dropTarget;
		private bool _dropAfterTarget;
		private bool _isEnded;
		private Popup _dragIndicator;
		private Popup _dropIndicator;

		/// <summary>
		/// The last drag move the selection host reported; used as the drop position when the drag ends without one.
		/// </summary>
		internal MouseEventArgs _selectionHost_LastDragMoveEventArgs;

		#endregion //Member Variables

		#region Constructor

		internal FieldDragManager(DataPresenterBase dataPresenter, FieldItem dragField, bool isInFieldChooser, Action dragEnded)
		{
			GridUtilities.ValidateNotNull(dataPresenter);
			GridUtilities.ValidateNotNull(dragField);

			this._dataPresenter = dataPresenter;
			this._dragField = dragField;
			this._isInFieldChooser = isInFieldChooser;
			this._dragEnded = dragEnded;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the field or field group being dragged.
		/// </summary>
		internal FieldItem DragField
		{
			get { return this._dragField; }
		}

		#endregion //Properties

		#region Methods

		#region StartDrag

		/// <summary>
		/// Starts the drag at the mouse position, capturing the mouse on the data presenter if asked, and shows the indicators.
		/// </summary>
		/// <returns>False if the drag could not start.</returns>
		internal bool StartDrag(MouseEventArgs e, bool captureMouse)
		{
			if (null != e)
				this._lastPoint = new PointInfo(e, this._dataPresenter);

			if (captureMouse && !this._dataPresenter.IsMouseCaptured && !this._dataPresenter.CaptureMouse())
				return false;

			// the drag indicator: a label of the dragged field or group, shown whatever the field's visibility
			FieldGroup group = this._dragField as FieldGroup;
			Control label = null != group ? (Control)new FieldGroupLabelPresenter(group) : new LabelPresenter();

			label.SetValue(DataItemPresenter.IsDragIndicatorProperty, KnownBoxes.TrueBox);

			if (null == group)
				label.SetValue(DataItemPresenter.FieldProperty, this._dragField);

			// the drop indicator: a line at the edge of the drop target
			Border line = new Border();
			line.SetResourceReference(Border.BackgroundProperty, DataPresenterBrushKeys.FieldChooserDragBorderBrushKey);

			this._dragIndicator = this.CreateIndicator(label);
			this._dropIndicator = this.CreateIndicator(line);
			this.UpdateIndicators(null);

			return true;
		}

		#endregion //StartDrag

		#region OnMouseMove

		/// <summary>
		/// Follows the mouse: finds the field the dragged field would be dropped before or after, and moves the indicators.
		/// </summary>
		internal void OnMouseMove(MouseEventArgs e)
		{
			if (this._isEnded || null == e)
				return;

			this._lastPoint = new PointInfo(e, this._dataPresenter);
			this.UpdateIndicators(this.FindDropTarget(this._lastPoint, out this._dropTarget, out this._dropAfterTarget));
		}

		#endregion //OnMouseMove

		#region OnDragEnd

		/// <summary>
		/// Ends the drag: unless canceled the field is moved, hidden or shown according to where it was dropped.
		/// </summary>
		internal void OnDragEnd(MouseEventArgs e, bool canceled)
		{
			if (this._isEnded)
				return;

			this._isEnded = true;

			DataPresenterBase dp = this._dataPresenter;

			dp.SetFieldDragManagerHelper(null);

			if (dp.IsMouseCaptured)
				dp.ReleaseMouseCapture();

			foreach (Popup indicator in new Popup[] { this._dragIndicator, this._dropIndicator })
			{
				indicator.IsOpen = false;
				dp.InternalRemoveLogicalChild(indicator);
			}

			try
			{
				if (!canceled)
				{
					if (null != e)
						this._lastPoint = new PointInfo(e, dp);

					if (null != this._lastPoint)
						this.Drop(this._lastPoint);
				}
			}
			finally
			{
				if (null != this._dragEnded)
					this._dragEnded();
			}
		}

		#endregion //OnDragEnd

		#region Private Methods

		#region Drop

		private void Drop(PointInfo point)
		{
			DataPresenterBase dp = this._dataPresenter;
			FieldItem field = this._dragField;
			Point pt = point.GetPosition(dp);

			if (!new Rect(dp.RenderSize).Contains(pt))
			{
				// dropped outside: hide the field (not when it comes from the field chooser)
				if (!this._isInFieldChooser && field.AllowHidingResolved != AllowFieldHiding.Never && field.Visibility == Visibility.Visible)
					this.ChangeVisibility(false);

				return;
			}

			FieldItem target;
			bool after;

			this.FindDropTarget(point, out target, out after);

			// released between labels: the field the mouse was last over
			if (null == target)
			{
				target = this._dropTarget;
				after = this._dropAfterTarget;
			}

			// a hidden field from the field chooser is moved and shown in one change
			if ((null == target || !this.MoveField(target, after)) && this._isInFieldChooser && field.Visibility != Visibility.Visible)
				this.ChangeVisibility(true);
		}

		#endregion //Drop

		#region FindDropTarget

		// the field (a sibling of the dragged one) whose label or cell is under the point, and whether the point is in
		// its far half; returns that label or cell
		private FrameworkElement FindDropTarget(PointInfo point, out FieldItem target, out bool after)
		{
			target = null;
			after = false;

			DataPresenterBase dp = this._dataPresenter;
			FieldLayout fl = this._dragField.Owner;
			DependencyObject hit = dp.InputHitTest(point.GetPosition(dp)) as DependencyObject;

			if (null == hit || null == fl)
				return null;

			FrameworkElement element = null;
			FieldItem item = null;
			LabelPresenter lp = Utilities.GetAncestorFromType(hit, typeof(LabelPresenter), true) as LabelPresenter;

			if (null != lp && !lp.IsInFieldChooser && !lp.IsInGroupByArea && !lp.IsDragIndicator)
			{
				element = lp;
				item = lp.Field;
			}
			else if (null == lp)
			{
				FieldGroupLabelPresenter glp = Utilities.GetAncestorFromType(hit, typeof(FieldGroupLabelPresenter), true) as FieldGroupLabelPresenter;
				CellValuePresenter cvp = null == glp ? Utilities.GetAncestorFromType(hit, typeof(CellValuePresenter), true) as CellValuePresenter : null;

				if (null != glp && !glp.IsInFieldChooser)
				{
					element = glp;
					item = glp.FieldGroup;
				}
				else if (null != cvp)
				{
					element = cvp;
					item = cvp.Field;
				}
			}

			if (null == item || item.Owner != fl)
				return null;

			// drop on the ancestor of the hit item that is a sibling of the dragged item
			FieldGroup parent = this._dragField.ParentFieldGroup;

			while (null != item && item.ParentFieldGroup != parent)
				item = item.ParentFieldGroup;

			if (null == item || item == this._dragField)
				return null;

			Point pt = point.GetPosition(element);

			target = item;
			after = fl.IsHorizontal ? pt.Y > element.ActualHeight / 2 : pt.X > element.ActualWidth / 2;

			return element;
		}

		#endregion //FindDropTarget

		#region MoveField

		// places the dragged field before or after the target on the target's logical row (column when horizontal),
		// moving the items of that row to make room; a collapsed field dragged from the field chooser is shown too.
		// Returns false when the field can't be placed there (no change was attempted).
		private bool MoveField(FieldItem target, bool after)
		{
			FieldItem field = this._dragField;
			FieldLayout fl = field.Owner;
			DataPresenterBase dp = this._dataPresenter;
			AllowFieldMoving allow = fl.GetAllowFieldMovingForItem(field);

			if (allow == AllowFieldMoving.Default)
				allow = fl.AllowFieldMovingResolved;

			if (allow == AllowFieldMoving.No && !this._isInFieldChooser)
				return false;

			LayoutInfo snapshot = this.CreateSnapshot(fl);
			LayoutInfo info = snapshot.Clone();
			ItemLayoutInfo dragInfo = info[field], targetInfo = info[target];

			if (null == dragInfo || null == targetInfo)
				return false;

			bool vertical = !fl.IsHorizontal;

			if ((allow == AllowFieldMoving.WithinLogicalRow && dragInfo.Row != targetInfo.Row)
				|| (allow == AllowFieldMoving.WithinLogicalColumn && dragInfo.Column != targetInfo.Column))
				return false;

			// the siblings on the target's line, in order, with the dragged item inserted next to the target
			List<KeyValuePair<FieldItem, ItemLayoutInfo>> line = new List<KeyValuePair<FieldItem, ItemLayoutInfo>>();
			int start = vertical ? targetInfo.Column : targetInfo.Row;

			foreach (KeyValuePair<FieldItem, ItemLayoutInfo> pair in info.Items)
			{
				if (pair.Key == field || pair.Key.ParentFieldGroup != field.ParentFieldGroup || pair.Key.Visibility == Visibility.Collapsed)
					continue;

				if (vertical ? pair.Value.Row == targetInfo.Row : pair.Value.Column == targetInfo.Column)
				{
					line.Add(pair);
					start = Math.Min(start, vertical ? pair.Value.Column : pair.Value.Row);
				}
			}

			line.Sort(delegate(KeyValuePair<FieldItem, ItemLayoutInfo> x, KeyValuePair<FieldItem, ItemLayoutInfo> y)
			{
				return vertical ? x.Value.Column.CompareTo(y.Value.Column) : x.Value.Row.CompareTo(y.Value.Row);
			});

			int index = line.FindIndex(delegate(KeyValuePair<FieldItem, ItemLayoutInfo> p) { return p.Key == target; });

			line.Insert(index + (after ? 1 : 0), new KeyValuePair<FieldItem, ItemLayoutInfo>(field, dragInfo));

			int next = start;

			foreach (KeyValuePair<FieldItem, ItemLayoutInfo> pair in line)
			{
				ItemLayoutInfo ili = pair.Value;

				if (vertical)
				{
					ili.SetPosition(next, targetInfo.Row, ili.ColumnSpan, ili.RowSpan);
					next += ili.ColumnSpan;
				}
				else
				{
					ili.SetPosition(targetInfo.Column, next, ili.ColumnSpan, ili.RowSpan);
					next += ili.RowSpan;
				}
			}

			bool show = this._isInFieldChooser && field.Visibility != Visibility.Visible;
			FieldPositionChangeReason reason = show ? FieldPositionChangeReason.Displayed : FieldPositionChangeReason.Moved;

			if (show)
				dragInfo.IsCollapsed = false;

			dragInfo.UpdateExplicitSetPositionTimeStamp();
			info.EnsureItemDoesntOverlap(field);

			if (!this.RaiseChanging(reason))
				return true;

			this.AddUndo(snapshot, reason);

			fl.SetFieldLayoutInfo(info, false, false, null, null);

			if (show)
				field.SetCurrentValue(FieldItem.VisibilityProperty, Visibility.Visible);

			fl.InvalidateGeneratedStyles(true, false);

			dp.RaiseFieldPositionChanged(new FieldPositionChangedEventArgs(field, reason));

			return true;
		}

		#endregion //MoveField

		#region ChangeVisibility

		// shows or hides the field (a drop, or a click on its check box in the field chooser): the changing event, which
		// the FieldVisibility operation check can cancel, an undo step, the layout info and the changed event
		internal void ChangeVisibility(bool show)
		{
			FieldItem field = this._dragField;
			FieldLayout fl = field.Owner;
			Visibility visibility = show ? Visibility.Visible : LayoutInfo.GetHiddenVisibility(field);
			FieldPositionChangeReason reason = show ? FieldPositionChangeReason.Displayed : FieldPositionChangeReason.Hidden;

			if (null == fl || !this.RaiseChanging(reason))
				return;

			this.AddUndo(this.CreateSnapshot(fl), reason);

			LayoutInfo info = fl.GetFieldLayoutInfo(false, false);
			ItemLayoutInfo ili = null != info ? info[field] : null;

			if (null != ili)
				ili.IsCollapsed = !show;

			// a collapsed field shown again takes back its place from the fields moved into it
			if (null != ili && show)
				info.EnsureItemDoesntOverlap(field);

			field.SetCurrentValue(FieldItem.VisibilityProperty, visibility);

			this._dataPresenter.RaiseFieldPositionChanged(new FieldPositionChangedEventArgs(field, reason));
		}

		#endregion //ChangeVisibility

		#region Helpers

		// a popup placed relative to the data presenter, in its logical tree (for its resources) and not clipped by it
		private Popup CreateIndicator(UIElement child)
		{
			Popup popup = new Popup();

			popup.Placement = PlacementMode.Relative;
			popup.PlacementTarget = this._dataPresenter;
			popup.Child = child;

			this._dataPresenter.InternalAddLogicalChild(popup);

			return popup;
		}

		// the drag indicator follows the mouse; the drop indicator spans the near or far edge of the target element, not
		// clipped (DropIndicatorClipBehavior.NoClip), and is hidden while there is no target
		private void UpdateIndicators(FrameworkElement targetElement)
		{
			DataPresenterBase dp = this._dataPresenter;

			if (null != this._lastPoint)
			{
				Point pt = this._lastPoint.GetPosition(dp);

				this._dragIndicator.HorizontalOffset = pt.X;
				this._dragIndicator.VerticalOffset = pt.Y;
			}

			this._dragIndicator.IsOpen = true;
			this._dropIndicator.IsOpen = null != targetElement;

			if (null == targetElement)
				return;

			bool vertical = !this._dragField.Owner.IsHorizontal;
			FrameworkElement line = (FrameworkElement)this._dropIndicator.Child;
			Point edge = PointInfo.TranslatePointHelper(new Point(vertical && this._dropAfterTarget ? targetElement.ActualWidth : 0,
				!vertical && this._dropAfterTarget ? targetElement.ActualHeight : 0), targetElement, dp);

			line.Width = vertical ? 2 : targetElement.ActualWidth;
			line.Height = vertical ? targetElement.ActualHeight : 2;
			this._dropIndicator.HorizontalOffset = vertical ? edge.X - 1 : edge.X;
			this._dropIndicator.VerticalOffset = vertical ? edge.Y : edge.Y - 1;
		}

		private void AddUndo(LayoutInfo snapshot, FieldPositionChangeReason reason)
		{
			DataPresenterBase dp = this._dataPresenter;

			if (dp.IsUndoEnabled)
				dp.History.AddUndoActionInternal(new FieldPositionAction(new FieldItem[] { this._dragField }, snapshot,
					FieldPositionAction.GetUndoReason(reason), this._dragField.FixedLocation));
		}

		// the current positions and visibilities of the field layout's items
		private LayoutInfo CreateSnapshot(FieldLayout fl)
		{
			LayoutInfo snapshot = fl.GetFieldLayoutInfo(true, true).Clone();

			foreach (KeyValuePair<FieldItem, ItemLayoutInfo> pair in snapshot.Items)
				pair.Value.IsCollapsed = pair.Key.Visibility != Visibility.Visible;

			return snapshot;
		}

		private bool RaiseChanging(FieldPositionChangeReason reason)
		{
			FieldPositionChangingEventArgs args = new FieldPositionChangingEventArgs(this._dragField, reason);

			this._dataPresenter.RaiseFieldPositionChanging(args);

			return !args.Cancel;
		}

		#endregion //Helpers

		#endregion //Private Methods

		#endregion //Methods
	}
}
