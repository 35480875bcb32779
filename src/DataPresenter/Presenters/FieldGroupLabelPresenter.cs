using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.DataPresenter.Internal;
using Infragistics.Windows.Automation.Peers.DataPresenter;
using System.ComponentModel;

namespace Infragistics.Windows.DataPresenter
{
	#region FieldGroupLabelPresenter Class

	/// <summary>
	/// A control used to represent the label of a <see cref="FieldGroup"/>.
	/// </summary>
    /// <seealso cref="LabelPresenter"/>
    /// <seealso cref="FieldGroup"/>
	[DesignTimeVisible(false)]
	public class FieldGroupLabelPresenter : ContentControl, Resizing.IResizableElement, System.Windows.IWeakEventListener
    {
		#region Member Variables

		private LabelStyleSelectorHelper	_styleSelectorHelper;
		private bool						_mouseClickedOnLabel;
		private Point						_lastLeftButtonDownPoint;

		private static readonly DependencyPropertyKey ExpansionIndicatorVisibilityPropertyKey =
			DependencyProperty.RegisterReadOnly("ExpansionIndicatorVisibility", typeof(Visibility),
			typeof(FieldGroupLabelPresenter), new FrameworkPropertyMetadata(KnownBoxes.VisibilityCollapsedBox));

		DragIndicatorInfo _dragInfo;

		/// <summary>
		/// Per-thread weak handle to the label whose drag just started. It is set in OnMouseMove
		/// and read by the indicator copy built for the same group. It is cleared once that copy
		/// has built its drag info. Being weak, it never keeps a dragged label alive.
		/// </summary>
		[ThreadStatic]
		private static WeakReference _PresenterBeingDragged;

		#endregion //Member Variables

		#region Constructors

		static FieldGroupLabelPresenter()
		{
			// The default style is keyed on this type. The label is not focusable, and its clip,
			// visibility and margin are coerced by the same callbacks that field elements in the
			// cell panel use.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(FieldGroupLabelPresenter), new FrameworkPropertyMetadata(typeof(FieldGroupLabelPresenter)));
			UIElement.FocusableProperty.OverrideMetadata(typeof(FieldGroupLabelPresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));
			UIElement.ClipProperty.OverrideMetadata(typeof(FieldGroupLabelPresenter), new FrameworkPropertyMetadata(null, new CoerceValueCallback(VirtualizingDataRecordCellPanel.CoerceCellClip)));
			ContentControl.ContentTemplateSelectorProperty.OverrideMetadata(typeof(FieldGroupLabelPresenter), new FrameworkPropertyMetadata(LabelPresenter.LPContentTemplateSelector.Instance));
			Control.HorizontalContentAlignmentProperty.OverrideMetadata(typeof(FieldGroupLabelPresenter), new FrameworkPropertyMetadata(HorizontalAlignment.Stretch, null, new CoerceValueCallback(CoerceHorizontalContentAlignment)));
			Control.VerticalContentAlignmentProperty.OverrideMetadata(typeof(FieldGroupLabelPresenter), new FrameworkPropertyMetadata(VerticalAlignment.Center, null, new CoerceValueCallback(CoerceVerticalContentAlignment)));
			UIElement.VisibilityProperty.OverrideMetadata(typeof(FieldGroupLabelPresenter), new FrameworkPropertyMetadata(null, new CoerceValueCallback(GridUtilities.CoerceFieldElementVisibility)));
			FrameworkElement.MarginProperty.OverrideMetadata(typeof(FieldGroupLabelPresenter), new FrameworkPropertyMetadata(null, new CoerceValueCallback(GridUtilities.CoerceFieldElementMargin)));
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public FieldGroupLabelPresenter()
		{
			this._styleSelectorHelper = new LabelStyleSelectorHelper(this);
		}

		internal FieldGroupLabelPresenter(FieldGroup fieldGroup)
			: this()
		{
			// Setting the property here runs OnFieldGroupChanged, which sets up the bindings and
			// listener.
			this.SetValue(FieldGroupProperty, fieldGroup);
		}

		#endregion //Constructors

		#region Base class overrides

		#region ArrangeOverride

		/// <summary>
		/// Arranges the element based on the specified bounds.
		/// </summary>
		/// <param name="arrangeBounds">The bounds to use when arranging the element.</param>
		protected override Size ArrangeOverride(Size arrangeBounds)
		{
			// While dragging, the template content keeps the drag source's own size. The element
			// reports the overall size so that the copies of the group's fields fit beside it.
			Size innerSize = _dragInfo != null ? _dragInfo._dragSourceSize : arrangeBounds;
			Size sizeToReturn = _dragInfo != null ? _dragInfo._overallSize : arrangeBounds;

			int count = base.VisualChildrenCount;
			if (count > 0)
			{
				var child = this.GetVisualChild(0) as UIElement;

				child.Arrange(new Rect(innerSize));
			}

			if (_dragInfo != null)
			{
				foreach (var tuple in _dragInfo._children)
				{
					tuple.Item1.Arrange(tuple.Item2);
				}
			}

			return sizeToReturn;
		}
		#endregion //ArrangeOverride

		#region GetVisualChild
		/// <summary>
		/// Returns the visual child at the specified index.
		/// </summary>
		/// <param name="index">Index position of the child visual starting at 0 and must be less than the <see cref="VisualChildrenCount"/>.</param>
		protected override Visual GetVisualChild(int index)
		{
			int realCount = base.VisualChildrenCount;

			// Indices below the base count map to the template content. Indices from realCount up
			// to realCount + _children.Count map to the drag copies. For example, with 1 template
			// child and 3 copies, index 2 returns _children[1].
			if (index >= realCount &&
				null != _dragInfo &&
				index < _dragInfo._children.Count + realCount)
			{
				return _dragInfo._children[index - realCount].Item1;
			}

			return base.GetVisualChild(index);
		}
		#endregion //GetVisualChild

		#region MeasureOverride

		/// <summary>
		/// Measures the element based on the specified constraint.
		/// </summary>
		/// <param name="constraint">Constraint where the layout system determines how much space is available for the element.</param>
		/// <returns>The desired size.</returns>
		protected override Size MeasureOverride(Size constraint)
		{
			Size size = base.MeasureOverride(constraint);

			// It is possible for this element to be associated with a cell before
			// its FieldGroup has been set so take it from the cell in that case.
			//
			if (this.FieldGroup == null)
			{
				// A label in a cell can be measured before its FieldGroup is assigned. The
				// ancestor search stops at the DataRecordPresenter, so it never picks up a cell
				// from an outer record.
				var cellPresenter = Utilities.GetAncestorFromType(this, typeof(CellPresenter), false, null, typeof(DataRecordPresenter)) as CellPresenter;
				if (cellPresenter != null)
					this.FieldGroup = cellPresenter.FieldGroup;
			}

			if (null != _dragInfo)
			{
				// The extra extent grows along only one axis (see DragIndicatorInfo), so only one
				// of these terms is non-zero.
				size = new Size(size.Width + _dragInfo._extraWidth, size.Height + _dragInfo._extraHeight);

				foreach (var tuple in _dragInfo._children)
				{
					// Each copy is measured at the size it had in the record panel and arranged at
					// the same rect in ArrangeOverride.
					tuple.Item1.Measure(tuple.Item2.Size);
				}
			}
			return size;
		}
		#endregion //MeasureOverride
	
		#region VisualChildrenCount

		/// <summary>
		/// Returns the number of visual child elements within visual collection object used to store child objects.
		/// </summary>
		protected override int VisualChildrenCount
		{
			get
			{
				int count = base.VisualChildrenCount;
				if (null != _dragInfo)
					count += _dragInfo._children.Count;

				return count;
			}
		}

		#endregion // VisualChildrenCount

		#region OnCreateAutomationPeer

		/// <summary>
		/// Returns class-specific System.Windows.Automation.Peers.AutomationPeer subclass to use for the element.
		/// </summary>
		protected override AutomationPeer OnCreateAutomationPeer() { 
			return new Automation.Peers.DataPresenter.FieldGroupLabelPresenterAutomationPeer(this);
		}
		#endregion // OnCreateAutomationPeer

		#region OnLostMouseCapture

		/// <summary>
		/// Invoked whenever an unhandled <see cref="M:System.Windows.Input.Mouse.LostMouseCapture"/> event reaches this class in its route.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnLostMouseCapture(System.Windows.Input.MouseEventArgs e)
		{
			_mouseClickedOnLabel = false;

			base.OnLostMouseCapture(e);
		}

		#endregion //OnLostMouseCapture

		#region OnMouseLeftButtonDown

		/// <summary>
		/// Invoked when an unhandled <see cref="E:System.Windows.Input.Mouse.MouseDown"/> attached event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">The <see cref="T:System.Windows.Input.MouseButtonEventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);

			// A press is recorded and the mouse captured only once. It is skipped when another
			// handler already took the event or this label already holds capture.
			if (false == e.Handled && e.MouseDevice.Captured != this && e.ButtonState == System.Windows.Input.MouseButtonState.Pressed)
			{
				_mouseClickedOnLabel = true;
				_lastLeftButtonDownPoint = e.GetPosition(this);
				this.CaptureMouse();

				var group = this.FieldGroup;

				if (null != group && null != group.Owner.DataPresenter)
				{
					// we perform the field choosing logic if the item is in the field chooser.
					if (this.IsInFieldChooser)
					{
						// Focus is moved into the field chooser first, so SelectFieldHelper acts
						// on a focused chooser.
						if (false == this.IsKeyboardFocusWithin)
							GridUtilities.FocusTrivialAncestor(this);

						var fieldChooser = Utilities.GetAncestorFromType(this, typeof(FieldChooser), true) as FieldChooser;
						if (fieldChooser != null)
							fieldChooser.SelectFieldHelper(group);

						// if the click is on a label within the field chooser, we'll handle the mouse down
						// since the click should only select the field and not actuate it
						e.Handled = true;
					}
					else
					{
						// When field moving is allowed, handling the press keeps it from reaching
						// ancestors, so this label keeps capture for a possible drag.
						if (AllowFieldMoving.No != group.Owner.AllowFieldMovingResolved)
						{
							e.Handled = true;
						}
					}
				}
			}
		}

		#endregion //OnMouseLeftButtonDown

		#region OnMouseLeftButtonUp

		/// <summary>
		/// Invoked when an unhandled <see cref="E:System.Windows.Input.Mouse.MouseUp"/> attached event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">The <see cref="T:System.Windows.Input.MouseButtonEventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);

			this.ProcessMouseLeftButtonUpHelper(e, false);
		}
		#endregion //OnMouseLeftButtonUp

		#region OnMouseMove

		/// <summary>
		/// Invoked when an unhandled <see cref="E:System.Windows.Input.Mouse.MouseMove"/> attached event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.
		/// </summary>
		/// <param name="e">The <see cref="T:System.Windows.Input.MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (_mouseClickedOnLabel)
			{
				var currentPoint = e.GetPosition(this);
				// A drag starts only after the pointer moves at least 2 units from the press
				// point. A move of (1,1) is about 1.41 and still counts as a click; a move of
				// (2,0) starts the drag.
				if (GridUtilities.Distance(currentPoint, _lastLeftButtonDownPoint) >= 2d)
				{
					// This must be set before StartDragHelper runs, because the indicator
					// presenter created during the drag looks it up in
					// InitializeDragIndicatorInfo.
					_PresenterBeingDragged = new WeakReference(this);

					LabelPresenter.StartDragHelper(this.FieldGroup, this, this.IsInFieldChooser, delegate
					{
						// perform the process after dragging so that we release mouse capture.
						this.ProcessMouseLeftButtonUpHelper(null, true);
					}, e, true);
				}
			}
		}
		#endregion //OnMouseMove

		#region ToString
		/// <summary>
		/// Returns the string representation of the object data.
		/// </summary>
		/// <returns>String value of the FieldLabelPresenter.</returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("FieldGroupLabelPresenter: ");
			if (null != this.FieldGroup)
			{
				sb.Append(this.FieldGroup.ToString());
				sb.Append(", ");
			}
			if (null != this.Content)
			{
				sb.Append(this.Content.ToString());
			}
			return sb.ToString();
		}
		#endregion //ToString

		#endregion //Base class overrides

		#region Dependency Properties

		#region ExpansionIndicatorVisibilityProperty

		/// <summary>
		/// Returns the expansion indiciator status which determines whether to display the toggle button used to expand or collapse the label.
		/// </summary>
		/// <seealso cref="ExpansionIndicatorVisibility"/>
        public static readonly DependencyProperty ExpansionIndicatorVisibilityProperty
            = ExpansionIndicatorVisibilityPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns the state of the ExpansionToggleButton.
		/// </summary>
        public Visibility ExpansionIndicatorVisibility
        {
            get { return (Visibility)this.GetValue(ExpansionIndicatorVisibilityProperty); }
        }

		#endregion //ExpansionIndicatorVisibilityProperty

		#region FieldGroup

		/// <summary>
		/// Identifies the <see cref="FieldGroup"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FieldGroupProperty = DependencyProperty.Register("FieldGroup",
			typeof(FieldGroup), typeof(FieldGroupLabelPresenter), new FrameworkPropertyMetadata((FieldGroup)null, OnFieldGroupChanged));

		/// <summary>
		/// Returns or sets the FieldGroup associated with this control.
		/// </summary>
		/// <seealso cref="FieldGroupProperty"/>
		public FieldGroup FieldGroup
		{
			get { return (FieldGroup)this.GetValue(FieldGroupProperty); }
			set { this.SetValue(FieldGroupProperty, value); }
		}

		private static void OnFieldGroupChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			FieldGroupLabelPresenter presenter = (FieldGroupLabelPresenter)target;

			// we'll ensure the FieldItemProperty is kept in sync
			presenter.SetValue(LabelPresenter.FieldItemPropertyKey, e.NewValue);

			FieldGroup oldGroup = e.OldValue as FieldGroup;
			FieldGroup newGroup = e.NewValue as FieldGroup;

			if (null != oldGroup)
			{
				// The empty property name subscribes to every property change of the group. It
				// must be removed from the old group so the old group stops notifying this label.
				PropertyChangedEventManager.RemoveListener(oldGroup, presenter, string.Empty);

				presenter.ClearValue(LabelPresenter.FixedButtonVisibilityPropertyKey);
				presenter.ClearValue(ContentProperty);
			}

			if (null != newGroup)
			{
				// Content follows the group's Label one way and is rebound on every group change.
				presenter.SetBinding(ContentProperty, Utilities.CreateBindingObject(FieldItem.LabelProperty, BindingMode.OneWay, e.NewValue as FieldGroup));
				// UnsetValue falls back to the property's default instead of storing Collapsed
				// locally.
				presenter.SetValue(LabelPresenter.FixedButtonVisibilityPropertyKey,
					newGroup.FixedButtonVisibility == Visibility.Collapsed ? DependencyProperty.UnsetValue : KnownBoxes.VisibilityVisibleBox);
				PropertyChangedEventManager.AddListener(newGroup, presenter, string.Empty);

				presenter.InitializeDragIndicatorInfo();

				// if we are not in the field chooser, we'll control the expansion indicator visibility
				//
				presenter.SetValue(ExpansionIndicatorVisibilityPropertyKey,
					presenter.IsInFieldChooser || false == newGroup.AllowCollapsingResolved ? DependencyProperty.UnsetValue : KnownBoxes.VisibilityVisibleBox);

				presenter.InvalidateStyleSelector();

				// This runs last because it depends on IsInFieldChooser and the new group's
				// resolved visibility.
				presenter.InitializeVisibilty();
			}
		}

		private void OnGroupPropertyChanged(PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				// Each case mirrors the corresponding step in OnFieldGroupChanged, so that a live
				// change on the group gives the same result as assigning the group anew.
				case "AllowCollapsingResolved":
					this.SetValue(ExpansionIndicatorVisibilityPropertyKey,
						this.FieldGroup == null || this.IsInFieldChooser || false == this.FieldGroup.AllowCollapsingResolved ?
						DependencyProperty.UnsetValue :
						KnownBoxes.VisibilityVisibleBox );
					break;
				case "FixedButtonVisibility":
					this.SetValue(LabelPresenter.FixedButtonVisibilityPropertyKey, 
						this.FieldGroup == null || this.FieldGroup.FixedButtonVisibility == Visibility.Collapsed ? DependencyProperty.UnsetValue : KnownBoxes.VisibilityVisibleBox);
					break;
				case "LabelPresenterStyleResolved":
					InvalidateStyleSelector();
					break;
				case "LabelVisibility":
					this.CoerceValue(VisibilityProperty);
					break;
                // NestingDepth feeds the margin coercion, so the margin is re-coerced when the
                // depth changes.
                case "NestingDepth":
                    this.CoerceValue(FrameworkElement.MarginProperty);
                    break;
				case "VisibilityResolved":
					InitializeVisibilty();
					break;
			}
		}
		#endregion //FieldGroup

		#region FixedButtonVisibilityProperty

		/// <summary>
		/// Identifies the <see cref="FixedButtonVisibility"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FixedButtonVisibilityProperty = LabelPresenter.FixedButtonVisibilityProperty.AddOwner(typeof(FieldGroupLabelPresenter));

		/// <summary>
		/// Returns the visibility of any fixed buttons displayed in the associated element.
		/// </summary>
		/// <remarks>
		/// <para class="body">The <b>FixedButtonVisibility</b> property provides the visible state of any FixedFieldToggleButton or GroupByToggleButton elements existing within the control.</para>
		/// </remarks>
		/// <seealso cref="FixedButtonVisibilityProperty"/>
		/// <seealso cref="FieldGroup.FixedButtonVisibility"/>
		[ReadOnly(true)]
		[Bindable(true)]
		public Visibility FixedButtonVisibility
		{
			get { return (Visibility)this.GetValue(FixedButtonVisibilityProperty); }
		}
		#endregion //FixedButtonVisibilityProperty

		#region InnerBorderBrushProperty

		/// <summary>
		/// Identifies the <see cref="InnerBorderBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty InnerBorderBrushProperty = LabelPresenter.InnerBorderBrushProperty.AddOwner(typeof(FieldGroupLabelPresenter));

		/// <summary>
		/// Gets/sets the <see cref="Brush"/> that is used to draw the border of the inner border area of the label. 
		/// </summary>
		public Brush InnerBorderBrush
		{
			get { return (Brush)this.GetValue(InnerBorderBrushProperty); }
			set { this.SetValue(InnerBorderBrushProperty, value); }
		}
		#endregion //InnerBorderBrushProperty

		#region IsDragIndicatorProperty

		/// <summary>
		/// Identifies the <see cref="IsDragIndicator"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsDragIndicatorProperty = DataItemPresenter.IsDragIndicatorProperty.AddOwner(typeof(FieldGroupLabelPresenter),
			new FrameworkPropertyMetadata(OnIsDragIndicatorPropertyChanged));

		private static void OnIsDragIndicatorPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			var presenter = (FieldGroupLabelPresenter)target;

			presenter.InitializeDragIndicatorInfo();
		}
		/// <summary>
		/// Gets or sets whether this <see cref="FieldGroupLabelPresenter"/> is representing the drag indicator shown during drag operations.
		/// </summary>
		[Bindable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDragIndicator
		{
			get
			{
				return (bool)this.GetValue(FieldGroupLabelPresenter.IsDragIndicatorProperty);
			}
			set
			{
				this.SetValue(FieldGroupLabelPresenter.IsDragIndicatorProperty, value);
			}
		}
		#endregion //IsDragIndicatorProperty

		#region IsDragSource

		/// <summary>
		/// Identifies the <see cref="IsDragSource"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsDragSourceProperty = LabelPresenter.IsDragSourceProperty.AddOwner(typeof(FieldGroupLabelPresenter));

		/// <summary>
		/// Returns whether this element is being dragged.
		/// </summary>
		/// <seealso cref="IsDragSourceProperty"/>
		[Bindable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDragSource
		{
			get { return (bool)this.GetValue(IsDragSourceProperty); }
			set { this.SetValue(IsDragSourceProperty, value); }
		}
		#endregion //IsDragSource

		#region IsInFieldChooser

		/// <summary>
		/// Identifies the <see cref="IsInFieldChooser"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsInFieldChooserProperty = LabelPresenter.IsInFieldChooserProperty.AddOwner(typeof(FieldGroupLabelPresenter),
			new FrameworkPropertyMetadata(OnIsInFieldChooserChanged));

		private static void OnIsInFieldChooserChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			FieldGroupLabelPresenter groupPresenter = (FieldGroupLabelPresenter)target;
			FieldGroup group = groupPresenter.FieldGroup;

			if (null != group)
			{
				// if we are not in the field chooser, we'll control the expansion indicator visibility
				//
				groupPresenter.SetValue(ExpansionIndicatorVisibilityPropertyKey,
					groupPresenter.IsInFieldChooser || false == group.AllowCollapsingResolved ? DependencyProperty.UnsetValue : KnownBoxes.VisibilityVisibleBox);

				groupPresenter.InitializeVisibilty();
			}
		}

		/// <summary>
		/// Indicates whether this label is owned by a <see cref="FieldChooser"/>.
		/// </summary>
        /// <remarks>
        /// <para class="body">The IsInFieldChooser property alleviates the need for an extended style selector to distinguish FieldLayouts in and outside of a FieldChooser.</para>
        /// </remarks>
		/// <seealso cref="IsInFieldChooserProperty"/>
		[Bindable(true)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsInFieldChooser
		{
			get { return (bool)this.GetValue(IsInFieldChooserProperty); }
			set { this.SetValue(IsInFieldChooserProperty, value); }
		}
		#endregion //IsInFieldChooser

		#region IsSelectedInFieldChooserProperty

		/// <summary>
		/// Identifies the <see cref="IsSelectedInFieldChooser"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsSelectedInFieldChooserProperty = LabelPresenter.IsSelectedInFieldChooserProperty.AddOwner(typeof(FieldGroupLabelPresenter));

		/// <summary>
		/// Returns if a field's <see cref="LabelPresenter"/> is selected inside the <see cref="FieldChooser"/>.
		/// </summary>
		[Bindable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsSelectedInFieldChooser
		{
			get { return (bool)this.GetValue(IsSelectedInFieldChooserProperty); }
			set { this.SetValue(IsSelectedInFieldChooserProperty, value); }
		}
		#endregion //IsSelectedInFieldChooserProperty

		#region OuterBorderBrushProperty

		/// <summary>
		/// Identifies the <see cref="OuterBorderBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OuterBorderBrushProperty = LabelPresenter.OuterBorderBrushProperty.AddOwner(typeof(FieldGroupLabelPresenter));

		/// <summary>
		/// Gets/sets the <see cref="Brush"/> that is used to draw the border of the outer border area of the label. 
		/// </summary>
		public Brush OuterBorderBrush
		{
			get { return (Brush)this.GetValue(OuterBorderBrushProperty); }
			set { this.SetValue(OuterBorderBrushProperty, value); }
		}
		#endregion //OuterBorderBrushProperty

		#endregion //Dependency Properties

		#region Properties

		#region Internal Properties

		#region ForcedVisibility

		internal Visibility? ForcedVisibility
		{
			get;
			set;
		}
		#endregion //ForcedVisibility

		#endregion //Internal Properties

		#endregion //Properties	
	
		#region Methods

		#region Internal Methods

		internal void InvalidateStyleSelector()
		{
			// The guard skips style invalidation until a group is assigned, since the selector
			// resolves the style from the group.
			if (this.FieldGroup != null && _styleSelectorHelper != null)
				this._styleSelectorHelper.InvalidateStyle();
		}
		#endregion //Internal Methods

		#region Private Methods

		#region GetDefaultAlignment

		/// <summary>
		/// The coercion returns the control's own alignment only while the property is still at its
		/// default, and only once a group with an owning layout is assigned.
		/// </summary>
		private static object CoerceHorizontalContentAlignment(DependencyObject target, object value)
		{
			FieldGroupLabelPresenter presenter = target as FieldGroupLabelPresenter;

			if (null != presenter)
			{
				object newValue = presenter.GetDefaultAlignment(false);
				if (null != newValue)
					return newValue;
			}

			return value;
		}

		private static object CoerceVerticalContentAlignment(DependencyObject target, object value)
		{
			FieldGroupLabelPresenter presenter = target as FieldGroupLabelPresenter;

			if (null != presenter)
			{
				object newValue = presenter.GetDefaultAlignment(true);
				if (null != newValue)
					return newValue;
			}

			return value;
		}

		private object GetDefaultAlignment(bool verticalAlignment)
		{
			FieldGroup group = this.FieldGroup;

			if (null == group)
				return null;

			FieldLayout layout = group.Owner;

			if (null == layout)
				return null;

			ValueSource source;

			if (verticalAlignment)
				source = DependencyPropertyHelper.GetValueSource(this, VerticalContentAlignmentProperty);
			else
				source = DependencyPropertyHelper.GetValueSource(this, HorizontalContentAlignmentProperty);

			// Any source above Default (a style, template, binding or local value) wins. Returning
			// null leaves the coerced value untouched.
			if (source.BaseValueSource > BaseValueSource.Default)
				return null;

			// if the alignment has not been set explicitly, then we will control the alignment
			//
			if (verticalAlignment)
				return VerticalAlignment.Center;
			else
				return HorizontalAlignment.Stretch;
		}
		#endregion //GetDefaultAlignment

		private void InitializeVisibilty()
		{
			FieldGroup group = this.FieldGroup;

			if (null != group)
			{
				// The margin depends on the group, so it is re-coerced whenever visibility is
				// reinitialised.
				this.CoerceValue(FieldGroupLabelPresenter.MarginProperty);
			}

			// Inside the field chooser the group's resolved visibility does not drive this label,
			// so the property is cleared.
			this.SetValue(GridUtilities.FieldVisibilityProperty, 
				(group != null && false == this.IsInFieldChooser) ? group.VisibilityResolved : DependencyProperty.UnsetValue);
		}

		#region InitializeDragIndicatorInfo
		private void InitializeDragIndicatorInfo()
		{
			var groupDragging = this.FieldGroup;
			var draggedPresenter = CoreUtilities.GetWeakReferenceTargetSafe( _PresenterBeingDragged ) as FieldGroupLabelPresenter;

			// Drag info is built only when all of these hold: this instance is an indicator, a
			// label is being dragged, and both show the same group. Any other combination drops
			// existing drag info.
			if (null != groupDragging && this.IsDragIndicator && null != draggedPresenter && draggedPresenter.FieldGroup == groupDragging)
			{
				// Drag info is built at most once per indicator. This method runs on both
				// FieldGroup and IsDragIndicator changes, whichever is set last.
				if (null != _dragInfo)
					return;

				FieldLayout layout = groupDragging.Owner;
				if (null == layout)
					return;

				VirtualizingDataRecordCellPanel p = Utilities.GetAncestorFromType(draggedPresenter, typeof(VirtualizingDataRecordCellPanel), true) as VirtualizingDataRecordCellPanel;
				if (null != p)
				{
					_dragInfo = new DragIndicatorInfo(this, p);

					// Consuming the handle means only the first matching indicator builds the
					// extra children for this drag.
					_PresenterBeingDragged = null;

					foreach (var tuple in _dragInfo._children)
					{
						// The copies become visual children so that layout, rendering and hit
						// testing reach them. They are indexed after the template children (see
						// GetVisualChild).
						this.AddVisualChild(tuple.Item1);
					}
				}
			}
			else
			{
				_dragInfo = null;
			}
		}
		#endregion // InitializeDragIndicatorInfo

		#region ProcessMouseLeftButtonUpHelper

		private void ProcessMouseLeftButtonUpHelper(System.Windows.Input.MouseButtonEventArgs eventArgs, bool dragStarted)
		{
			if (_mouseClickedOnLabel)
			{
				// This method can run twice for one press: from the drag's completion callback and
				// from the mouse-up. Clearing the flag first makes the second call a no-op.
				// ReleaseMouseCapture also raises LostMouseCapture, which clears the flag too.
				_mouseClickedOnLabel = false;
				this.ReleaseMouseCapture();

				// Leave the event unhandled if the drag was not performed.
				//
				if (null != eventArgs && false == eventArgs.Handled && false == dragStarted)
				{
					IInputElement directlyOver = eventArgs.MouseDevice.DirectlyOver;

					// we perform the field choosing logic if the item is in the field chooser.
					//
					if (directlyOver is Visual && ((Visual)directlyOver).IsDescendantOf(this))
					{
						FieldGroup group = this.FieldGroup;
						if (null != group && this.IsInFieldChooser)
						{
							eventArgs.Handled = true;
							return;
						}
					}
				}
			}
		}
		#endregion //ProcessMouseLeftButtonUpHelper

		#endregion //Private Methods	

		#endregion //Methods

		#region LabelStyleSelectorHelper Class

        private class LabelStyleSelectorHelper : StyleSelectorHelperBase
		{
			private FieldGroupLabelPresenter _groupPresenter;

			internal LabelStyleSelectorHelper(FieldGroupLabelPresenter groupPresenter)
				: base(groupPresenter)
			{
				_groupPresenter = groupPresenter;
			}

			public override Style Style
			{
				get
				{
					FieldGroupLabelPresenter groupPresenter = _groupPresenter;
					FieldGroup group = groupPresenter != null ? groupPresenter.FieldGroup : null;
					// With no group, no style is supplied, so the normal style lookup applies.
					return null != group ? group.LabelPresenterStyleResolved : null;
				}
			}
		}

		#endregion // LabelStyleSelectorHelper Class

		#region IResizableElement Members

		/// <summary>
		/// Resizing this label resizes its group.
		/// </summary>
		object Resizing.IResizableElement.ResizeContext
		{
			get { return this.FieldGroup; }
		}

		#endregion IResizableElement Members

		#region DragIndicatorInfo Class

		private class DragIndicatorInfo
		{
			private FieldGroupLabelPresenter _owner;
			internal readonly VirtualizingDataRecordCellPanel _panel;
			internal readonly double _extraWidth = 0;
			internal readonly double _extraHeight = 0;
			internal readonly Size _dragSourceSize;
			internal readonly Size _overallSize;
			internal readonly List<Tuple<Control, Rect>> _children = new List<Tuple<Control, Rect>>();

			/// <summary>
			/// This scans the dragged label's cell panel. It finds the element for the dragged
			/// group itself (the principal child) and every label or cell whose field descends from
			/// the group. For each of those it creates a drag-indicator copy, positioned relative
			/// to the principal child.
			/// </summary>
			public DragIndicatorInfo(FieldGroupLabelPresenter owner, VirtualizingDataRecordCellPanel panel)
			{
				_owner = owner;
				_panel = panel;

				var group = _owner.FieldGroup;
				var layout = null != group ? group.Owner : null;

				if (null == layout)
					return;

				bool isHorizontal = layout.IsHorizontal;

				var fieldsInGroup = new List<Control>();
				FieldGroupLabelPresenter principleChild = null;

				for (int i = 0, count = VisualTreeHelper.GetChildrenCount(panel); i < count; i++)
				{
					var child = VisualTreeHelper.GetChild(panel, i) as Control;

					FieldItem field = null;

					var labelPresenter = child as LabelPresenter;
					if (null != labelPresenter)
					{
						field = labelPresenter.Field;
					}
					else
					{
						var flp = child as FieldGroupLabelPresenter;
						if (null != flp)
						{
							// The group's own label becomes the origin for positioning and is not
							// copied.
							if (flp.FieldGroup == group)
							{
								principleChild = flp;
								continue;
							}

							field = flp.FieldGroup;
						}
						else
						{
							var cp = child as CellPresenter;
							if (null != cp)
							{
								if (cp.FieldGroup == group)
								{
									// If the group is hosted in a cell, the cell's label is the
									// origin. This stays null when that label is not a
									// FieldGroupLabelPresenter.
									principleChild = cp.LabelPresenter as FieldGroupLabelPresenter;
									continue;
								}
								else
								{
									field = cp.FieldItem;
								}
							}
						}
					}

					// Nested groups count as well, because IsDescendantOfGroup is tested on
					// FieldItem.
					if (null != field && field.IsDescendantOfGroup(group))
					{
						fieldsInGroup.Add(child);
					}
				}

				// Without an origin or any member fields, nothing is added. _dragSourceSize and
				// _overallSize then keep their default empty size.
				if (null != principleChild && fieldsInGroup.Count > 0)
				{
					_dragSourceSize = new Size(principleChild.ActualWidth, principleChild.ActualHeight);

					var maxX_Y = 0.0;
					for (int i=0; i < fieldsInGroup.Count; i++)
					{
						var child = fieldsInGroup[i];

						// This maps the child's top-left corner into the principal child's
						// coordinates, so each rect is relative to the indicator.
						var childLocInIcon = child.TranslatePoint(new Point(), principleChild);

						var childSize = new Size(child.ActualWidth, child.ActualHeight);

						Control icon = null;

						var childLP = child as LabelPresenter;
						if (null != childLP)
						{
							var icon2 = new LabelPresenter();
							icon2.Field = childLP.Field;
							icon2.IsDragIndicator = true;
							icon = icon2;
						}
						else
						{
							var childFGLP = child as FieldGroupLabelPresenter;
							if (null != childFGLP)
							{
								var icon2 = new FieldGroupLabelPresenter();
								icon2.FieldGroup = childFGLP.FieldGroup;
								icon2.IsDragIndicator = true;
								icon = icon2;
							}
							else
							{
								var childCP = child as CellPresenter;
								if (null != childCP)
								{
									if (childCP.FieldGroup == group)
										continue;

									// For a cell, only its label area is copied, not the whole
									// cell.
									var lblPresenter = childCP.LabelPresenter;
									if (null != lblPresenter)
										childSize = new Size(lblPresenter.ActualWidth, lblPresenter.ActualHeight);

									if (null != childCP.FieldGroup)
									{
										var icon2 = new FieldGroupLabelPresenter();
										icon2.FieldGroup = childCP.FieldGroup;
										icon2.IsDragIndicator = true;
										icon = icon2;
									}
									else if (null != childCP.Field)
									{
										var icon2 = new LabelPresenter();
										icon2.Field = childCP.Field;
										icon2.IsDragIndicator = true;
										icon = icon2;
									}
								}
							}
						}

						if (null != icon)
						{
							var rect = new Rect(childLocInIcon, childSize);

							_children.Add(Tuple.Create(icon, rect));

							// Only the layout's flow direction extends the indicator. For example,
							// in a horizontal layout a principal width of 100 with a rightmost
							// copy edge of 250 gives _extraWidth = 150 and an overall width of
							// 250.
							if (isHorizontal)
								maxX_Y = Math.Max(maxX_Y, rect.Right);
							else
								maxX_Y = Math.Max(maxX_Y, rect.Bottom);
						}
					}

					// Math.Max clamps at zero, so copies that lie inside the principal child never
					// shrink the indicator.
					if (isHorizontal)
						_extraWidth = Math.Max(0, maxX_Y - principleChild.ActualWidth);
					else
						_extraHeight = Math.Max(0, maxX_Y - principleChild.ActualHeight);

					_overallSize = new Size(_dragSourceSize.Width + _extraWidth, _dragSourceSize.Height + _extraHeight);
				}
			}
		}

		#endregion // DragIndicatorInfo Class

        #region IWeakEventListener Members

        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
			if (managerType == typeof(PropertyChangedEventManager))
			{
				PropertyChangedEventArgs args = e as PropertyChangedEventArgs;
				if (null != args)
				{
					// Only change notifications from a FieldGroup are processed; anything else is
					// reported as not handled.
					if (sender is FieldGroup)
						this.OnGroupPropertyChanged(args);
					else
						return false;

					return true;
				}
			}

			return false;
        }

        #endregion
    }
	#endregion //FieldGroupLabelPresenter Class	
}
