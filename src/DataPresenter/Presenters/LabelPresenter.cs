using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Selection;

namespace Infragistics.Windows.DataPresenter
{
	#region LabelPresenter Class

	/// <summary>
	/// Presents the label of a <see cref="Field"/> (in the header, in a cell presenter, in the group-by area or in the field
	/// chooser) with its sort indicator and fixed button. Clicking it sorts by or selects the field; dragging it moves the field.
	/// </summary>
	/// <seealso cref="Field.Label"/>
	/// <seealso cref="FieldGroupLabelPresenter"/>
	[TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Selected", GroupName = "SelectionStates")]
	[TemplateVisualState(Name = "Unselected", GroupName = "SelectionStates")]
	public class LabelPresenter : DataItemPresenter, IWeakEventListener, ISelectableElement, Resizing.IResizableElement
	{
		#region Member Variables

		private Field _field;
		private LabelStyleSelectorHelper _styleSelectorHelper;
		private bool _mouseClickedOnLabel;
		private Point _mouseDownPoint;

		#endregion //Member Variables

		#region Constructor

		static LabelPresenter()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(LabelPresenter), new FrameworkPropertyMetadata(typeof(LabelPresenter)));
			UIElement.FocusableProperty.OverrideMetadata(typeof(LabelPresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));
			UIElement.ClipProperty.OverrideMetadata(typeof(LabelPresenter), new FrameworkPropertyMetadata(null, new CoerceValueCallback(VirtualizingDataRecordCellPanel.CoerceCellClip)));
			ContentControl.ContentTemplateSelectorProperty.OverrideMetadata(typeof(LabelPresenter), new FrameworkPropertyMetadata(LPContentTemplateSelector.Instance));
			UIElement.VisibilityProperty.OverrideMetadata(typeof(LabelPresenter), new FrameworkPropertyMetadata(null, new CoerceValueCallback(GridUtilities.CoerceFieldElementVisibility)));
			FrameworkElement.MarginProperty.OverrideMetadata(typeof(LabelPresenter), new FrameworkPropertyMetadata(null, new CoerceValueCallback(GridUtilities.CoerceFieldElementMargin)));
		}

		/// <summary>
		/// Initializes a new <see cref="LabelPresenter"/>
		/// </summary>
		public LabelPresenter()
		{
			this._styleSelectorHelper = new LabelStyleSelectorHelper(this);
		}

		#endregion //Constructor

		#region Base class overrides

		#region OnMouseLeftButtonDown

		/// <summary>
		/// Starts a click on the label: selects the field (when clicking selects fields) or waits for the button up (to sort)
		/// or for the mouse to move (to drag the field).
		/// </summary>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);

			Field field = this.Field;
			DataPresenterBase dp = this.DataPresenter;

			if (e.Handled || null == field || null == dp || this.IsDragIndicator)
				return;

			if (this.IsInFieldChooser)
			{
				FieldChooser fieldChooser = Utilities.GetAncestorFromType(this, typeof(FieldChooser), true) as FieldChooser;

				if (null != fieldChooser)
					fieldChooser.SelectFieldHelper(field);
			}
			else if (!this.IsInGroupByArea && field.LabelClickActionResolved == LabelClickAction.SelectField)
			{
				SelectionStrategyBase strategy = ((ISelectionHost)dp).GetSelectionStrategyForItem(field);

				if (null != strategy && strategy.HandleMouseDown(field, e))
				{
					e.Handled = true;
					return;
				}
			}

			this._mouseClickedOnLabel = true;
			this._mouseDownPoint = e.GetPosition(this);

			this.CaptureMouse();
			e.Handled = true;
		}

		#endregion //OnMouseLeftButtonDown

		#region OnMouseLeftButtonUp

		/// <summary>
		/// Ends a click on the label: performs the field's label click action (e.g. sorting).
		/// </summary>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);

			this.ProcessMouseLeftButtonUp(e, false);
		}

		#endregion //OnMouseLeftButtonUp

		#region OnLostMouseCapture

		/// <summary>
		/// Cancels a pending click.
		/// </summary>
		protected override void OnLostMouseCapture(MouseEventArgs e)
		{
			this._mouseClickedOnLabel = false;

			base.OnLostMouseCapture(e);
		}

		#endregion //OnLostMouseCapture

		#region OnMouseMove

		/// <summary>
		/// Starts dragging the field once the mouse moved far enough from the point where the button went down.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (!this._mouseClickedOnLabel)
				return;

			Point point = e.GetPosition(this);

			if (GridUtilities.Distance(point, this._mouseDownPoint) >= 2d && !this.StartDragHelper(e, true))
			{
				// the field can't be moved: the gesture is neither a click nor a drag any more
				this._mouseClickedOnLabel = false;
				this.ReleaseMouseCapture();
			}
		}

		#endregion //OnMouseMove

		#region OnPropertyChanged

		/// <summary>
		/// Called when the value of a dependency property changed: follows the field of the label.
		/// </summary>
		/// <param name="e">The event arguments</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			if (e.Property == DataItemPresenter.FieldProperty)
				this.OnFieldChanged(e.OldValue as Field, e.NewValue as Field);
		}

		#endregion //OnPropertyChanged

		#region ToString

		/// <summary>
		/// Returns a string with the field and the label.
		/// </summary>
		public override string ToString()
		{
			return string.Format("LabelPresenter: {0}, {1}", this.Field, this.Content);
		}

		#endregion //ToString

		#endregion //Base class overrides

		#region Properties

		#region DataPresenter

		/// <summary>
		/// Returns the <see cref="DataPresenterBase"/> of the field.
		/// </summary>
		public DataPresenterBase DataPresenter
		{
			get
			{
				Field field = this.Field;

				return null != field ? field.DataPresenter : null;
			}
		}

		#endregion //DataPresenter

		#region FieldItem

		/// <summary>
		/// Identifies the key of the read-only FieldItem dependency property: the field or field group whose label an element
		/// (this presenter or a <see cref="FieldGroupLabelPresenter"/>) presents.
		/// </summary>
		internal static readonly DependencyPropertyKey FieldItemPropertyKey = DependencyProperty.RegisterReadOnly("FieldItem",
			typeof(FieldItem), typeof(LabelPresenter), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Identifies the read-only <see cref="FieldItem"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FieldItemProperty = FieldItemPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns the field or field group whose label is presented.
		/// </summary>
		public FieldItem FieldItem
		{
			get { return (FieldItem)this.GetValue(LabelPresenter.FieldItemProperty); }
		}

		#endregion //FieldItem

		#region FixedButtonVisibility

		internal static readonly DependencyPropertyKey FixedButtonVisibilityPropertyKey = DependencyProperty.RegisterReadOnly("FixedButtonVisibility",
			typeof(Visibility), typeof(LabelPresenter), new FrameworkPropertyMetadata(KnownBoxes.VisibilityCollapsedBox));

		/// <summary>
		/// Identifies the read-only <see cref="FixedButtonVisibility"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FixedButtonVisibilityProperty = FixedButtonVisibilityPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns the visibility of the button that fixes and unfixes the field.
		/// </summary>
		public Visibility FixedButtonVisibility
		{
			get { return (Visibility)this.GetValue(LabelPresenter.FixedButtonVisibilityProperty); }
		}

		#endregion //FixedButtonVisibility

		#region InnerBorderBrush

		/// <summary>
		/// Identifies the <see cref="InnerBorderBrush"/> dependency property
		/// </summary>
		public static readonly DependencyProperty InnerBorderBrushProperty = DependencyProperty.Register("InnerBorderBrush",
			typeof(Brush), typeof(LabelPresenter), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Gets/sets the brush of the inner border of the label.
		/// </summary>
		public Brush InnerBorderBrush
		{
			get { return (Brush)this.GetValue(LabelPresenter.InnerBorderBrushProperty); }
			set { this.SetValue(LabelPresenter.InnerBorderBrushProperty, value); }
		}

		#endregion //InnerBorderBrush

		#region IsDragSource

		/// <summary>
		/// Identifies the <see cref="IsDragSource"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.Register("IsDragSource",
			typeof(bool), typeof(LabelPresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

		/// <summary>
		/// Returns whether the label is being dragged.
		/// </summary>
		public bool IsDragSource
		{
			get { return (bool)this.GetValue(LabelPresenter.IsDragSourceProperty); }
			set { this.SetValue(LabelPresenter.IsDragSourceProperty, KnownBoxes.FromValue(value)); }
		}

		#endregion //IsDragSource

		#region IsInFieldChooser

		/// <summary>
		/// Identifies the <see cref="IsInFieldChooser"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsInFieldChooserProperty = DependencyProperty.Register("IsInFieldChooser",
			typeof(bool), typeof(LabelPresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox, new PropertyChangedCallback(OnLocationChanged)));

		/// <summary>
		/// Indicates whether the label is owned by a <see cref="FieldChooser"/>.
		/// </summary>
		public bool IsInFieldChooser
		{
			get { return (bool)this.GetValue(LabelPresenter.IsInFieldChooserProperty); }
			set { this.SetValue(LabelPresenter.IsInFieldChooserProperty, KnownBoxes.FromValue(value)); }
		}

		#endregion //IsInFieldChooser

		#region IsInGroupByArea

		/// <summary>
		/// Identifies the <see cref="IsInGroupByArea"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsInGroupByAreaProperty = DependencyProperty.Register("IsInGroupByArea",
			typeof(bool), typeof(LabelPresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox, new PropertyChangedCallback(OnLocationChanged)));

		/// <summary>
		/// Indicates whether the label is shown in the group-by area.
		/// </summary>
		public bool IsInGroupByArea
		{
			get { return (bool)this.GetValue(LabelPresenter.IsInGroupByAreaProperty); }
			set { this.SetValue(LabelPresenter.IsInGroupByAreaProperty, KnownBoxes.FromValue(value)); }
		}

		private static void OnLocationChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			LabelPresenter lp = (LabelPresenter)target;

			lp.InitializeSortStatus();
			lp.InitializeVisibility();
		}

		#endregion //IsInGroupByArea

		#region IsSelected

		/// <summary>
		/// Identifies the <see cref="IsSelected"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected",
			typeof(bool), typeof(LabelPresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox, new PropertyChangedCallback(OnVisualStatePropertyChanged)));

		/// <summary>
		/// Returns whether the field is selected.
		/// </summary>
		public bool IsSelected
		{
			get { return (bool)this.GetValue(LabelPresenter.IsSelectedProperty); }
		}

		#endregion //IsSelected

		#region IsSelectedInFieldChooser

		/// <summary>
		/// Identifies the <see cref="IsSelectedInFieldChooser"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsSelectedInFieldChooserProperty = DependencyProperty.Register("IsSelectedInFieldChooser",
			typeof(bool), typeof(LabelPresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

		/// <summary>
		/// Returns whether the label is the selected one in the <see cref="FieldChooser"/>.
		/// </summary>
		public bool IsSelectedInFieldChooser
		{
			get { return (bool)this.GetValue(LabelPresenter.IsSelectedInFieldChooserProperty); }
			set { this.SetValue(LabelPresenter.IsSelectedInFieldChooserProperty, KnownBoxes.FromValue(value)); }
		}

		#endregion //IsSelectedInFieldChooser

		#region OuterBorderBrush

		/// <summary>
		/// Identifies the <see cref="OuterBorderBrush"/> dependency property
		/// </summary>
		public static readonly DependencyProperty OuterBorderBrushProperty = DependencyProperty.Register("OuterBorderBrush",
			typeof(Brush), typeof(LabelPresenter), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Gets/sets the brush of the outer border of the label.
		/// </summary>
		public Brush OuterBorderBrush
		{
			get { return (Brush)this.GetValue(LabelPresenter.OuterBorderBrushProperty); }
			set { this.SetValue(LabelPresenter.OuterBorderBrushProperty, value); }
		}

		#endregion //OuterBorderBrush

		#region SortStatus

		private static readonly DependencyPropertyKey SortStatusPropertyKey = DependencyProperty.RegisterReadOnly("SortStatus",
			typeof(SortStatus), typeof(LabelPresenter), new FrameworkPropertyMetadata(SortStatus.None));

		/// <summary>
		/// Identifies the read-only <see cref="SortStatus"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SortStatusProperty = SortStatusPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns how the field is sorted (shown by the sort indicator).
		/// </summary>
		public SortStatus SortStatus
		{
			get { return (SortStatus)this.GetValue(LabelPresenter.SortStatusProperty); }
		}

		#endregion //SortStatus

		#endregion //Properties

		#region Methods

		#region Internal Methods

		#region InvalidateStyleSelector

		internal void InvalidateStyleSelector()
		{
			if (null != this._field && null != this._styleSelectorHelper)
				this._styleSelectorHelper.InvalidateStyle();
		}

		#endregion //InvalidateStyleSelector

		#region StartDragHelper

		// Starts dragging the field of this label.
		internal bool StartDragHelper(MouseEventArgs e, bool captureMouse)
		{
			Field field = this.Field;

			if (null == field)
				return false;

			return LabelPresenter.StartDragHelper(field, this, this.IsInFieldChooser, delegate
			{
				this.ProcessMouseLeftButtonUp(null, true);
			}, e, captureMouse);
		}

		// Starts dragging the field (or field group) whose label is the drag element: the data presenter's field drag
		// manager moves it to where it is dropped. dragEnded is called once the drag is over.
		internal static bool StartDragHelper(FieldItem fieldItem, FrameworkElement dragElement, bool isInFieldChooser, Action dragEnded,
			MouseEventArgs e, bool captureMouse)
		{
			FieldLayout fl = null != fieldItem ? fieldItem.Owner : null;
			DataPresenterBase dp = null != fl ? fl.DataPresenter : null;

			if (null == dp || null == dragElement)
				return false;

			// in the field chooser fields are dragged to be shown, elsewhere only where moving is allowed
			if (!isInFieldChooser && AllowFieldMoving.No == fl.AllowFieldMovingResolved)
				return false;

			if (!dp.VerifyOperationIsAllowed(UIOperation.FieldMoving))
				return false;

			FieldDragManager manager = new FieldDragManager(dp, fieldItem, isInFieldChooser, dragEnded);

			// registered once the data presenter holds the mouse: the label losing the capture to it must not end the drag
			if (!manager.StartDrag(e, captureMouse))
				return false;

			dp.SetFieldDragManagerHelper(manager);

			return true;
		}

		#endregion //StartDragHelper

		#endregion //Internal Methods

		#region Protected Methods

		#region SetVisualState

		/// <summary>
		/// Sets the visual state from the mouse over and selection states.
		/// </summary>
		/// <param name="useTransitions">Whether to use transitions.</param>
		protected override void SetVisualState(bool useTransitions)
		{
			if (!this.HasVisualStateGroups)
				return;

			VisualStateManager.GoToState(this, this.IsMouseOver ? "MouseOver" : "Normal", useTransitions);
			VisualStateManager.GoToState(this, this.IsSelected ? "Selected" : "Unselected", useTransitions);
		}

		#endregion //SetVisualState

		#endregion //Protected Methods

		#region Private Methods

		#region InitializeSortStatus

		private void InitializeSortStatus()
		{
			Field field = this._field;

			this.SetValue(SortStatusPropertyKey, null == field ? SortStatus.None : (this.IsInGroupByArea ? field.SortStatusGroupBy : field.SortStatus));
		}

		#endregion //InitializeSortStatus

		#region InitializeVisibility

		private void InitializeVisibility()
		{
			Field field = this._field;

			// in the group-by area and the field chooser the label is shown whatever the field's visibility
			this.SetValue(GridUtilities.FieldVisibilityProperty,
				null != field && !this.IsInFieldChooser && !this.IsInGroupByArea && !this.IsDragIndicator ? (object)field.VisibilityResolved : DependencyProperty.UnsetValue);

			this.CoerceValue(FrameworkElement.MarginProperty);
		}

		#endregion //InitializeVisibility

		#region OnFieldChanged

		private void OnFieldChanged(Field oldField, Field newField)
		{
			this._field = newField;

			this.SetValue(FieldItemPropertyKey, newField);

			if (null != oldField)
			{
				PropertyChangedEventManager.RemoveListener(oldField, this, string.Empty);
				BindingOperations.ClearBinding(this, ContentControl.ContentProperty);
			}

			if (null != newField)
			{
				PropertyChangedEventManager.AddListener(newField, this, string.Empty);
				this.SetBinding(ContentControl.ContentProperty, Utilities.CreateBindingObject(FieldItem.LabelProperty, BindingMode.OneWay, newField));
			}

			this.SetValue(FixedButtonVisibilityPropertyKey,
				null == newField || newField.FixedButtonVisibility == Visibility.Collapsed ? DependencyProperty.UnsetValue : KnownBoxes.VisibilityVisibleBox);
			this.SetValue(IsSelectedProperty, KnownBoxes.FromValue(null != newField && newField.IsSelected));

			this.InitializeSortStatus();
			this.InitializeVisibility();
			this.InvalidateStyleSelector();
		}

		#endregion //OnFieldChanged

		#region OnFieldPropertyChanged

		private void OnFieldPropertyChanged(PropertyChangedEventArgs e)
		{
			Field field = this._field;

			if (null == field)
				return;

			switch (e.PropertyName)
			{
				case "SortStatus":
				case "SortStatusGroupBy":
					this.InitializeSortStatus();
					break;
				case "FixedButtonVisibility":
					this.SetValue(FixedButtonVisibilityPropertyKey,
						field.FixedButtonVisibility == Visibility.Collapsed ? DependencyProperty.UnsetValue : KnownBoxes.VisibilityVisibleBox);
					break;
				case "IsSelected":
					this.SetValue(IsSelectedProperty, KnownBoxes.FromValue(field.IsSelected));
					break;
				case "LabelPresenterStyle":
				case "LabelPresenterStyleResolved":
					this.InvalidateStyleSelector();
					break;
				case "LabelVisibility":
				case "VisibilityResolved":
				case "NestingDepth":
					this.InitializeVisibility();
					break;
				case "LabelTextAlignmentResolved":
				case "LabelTextTrimmingResolved":
				case "LabelTextWrappingResolved":
					// the content template depends on these
					this.ClearValue(ContentControl.ContentTemplateSelectorProperty);
					this.SetCurrentValue(ContentControl.ContentTemplateSelectorProperty, null);
					this.SetCurrentValue(ContentControl.ContentTemplateSelectorProperty, LPContentTemplateSelector.Instance);
					break;
			}
		}

		#endregion //OnFieldPropertyChanged

		#region ProcessMouseLeftButtonUp

		private void ProcessMouseLeftButtonUp(MouseButtonEventArgs e, bool dragStarted)
		{
			if (!this._mouseClickedOnLabel)
				return;

			this._mouseClickedOnLabel = false;
			this.ReleaseMouseCapture();

			if (null == e || e.Handled || dragStarted)
				return;

			IInputElement directlyOver = e.MouseDevice.DirectlyOver;

			if (!(directlyOver is Visual) || !((Visual)directlyOver).IsDescendantOf(this))
				return;

			Field field = this.Field;

			if (null == field || this.IsInFieldChooser)
				return;

			e.Handled = field.PerformLabelClickAction(this.IsInGroupByArea);
		}

		#endregion //ProcessMouseLeftButtonUp

		#endregion //Private Methods

		#endregion //Methods

		#region IWeakEventListener Members

		bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			PropertyChangedEventArgs args = e as PropertyChangedEventArgs;

			if (managerType != typeof(PropertyChangedEventManager) || null == args)
				return false;

			if (sender == this._field)
				this.OnFieldPropertyChanged(args);

			return true;
		}

		#endregion //IWeakEventListener Members

		#region ISelectableElement Members

		ISelectableItem ISelectableElement.SelectableItem
		{
			get { return this.IsInFieldChooser || this.IsInGroupByArea ? null : this.Field; }
		}

		#endregion //ISelectableElement Members

		#region IResizableElement Members

		object Resizing.IResizableElement.ResizeContext
		{
			get { return this.Field; }
		}

		#endregion //IResizableElement Members

		#region LabelStyleSelectorHelper Class

		private class LabelStyleSelectorHelper : StyleSelectorHelperBase
		{
			private LabelPresenter _lp;

			internal LabelStyleSelectorHelper(LabelPresenter lp)
				: base(lp)
			{
				this._lp = lp;
			}

			public override Style Style
			{
				get
				{
					LabelPresenter lp = this._lp;
					DataPresenterBase dp = null != lp ? lp.DataPresenter : null;

					return null != dp ? dp.InternalLabelPresenterStyleSelector.SelectStyle(lp, lp) : null;
				}
			}
		}

		#endregion //LabelStyleSelectorHelper Class

		#region LPContentTemplateSelector Class

		/// <summary>
		/// Chooses the template of a label's content: text labels are shown in a TextBlock with the field's resolved label
		/// text alignment, trimming and wrapping; other content uses its own template.
		/// </summary>
		internal class LPContentTemplateSelector : DataTemplateSelector
		{
			internal static readonly LPContentTemplateSelector Instance = new LPContentTemplateSelector();

			private LPContentTemplateSelector()
			{
			}

			public override DataTemplate SelectTemplate(object item, DependencyObject container)
			{
				if (!(item is string))
					return null;

				FieldItem field = null;

				for (DependencyObject d = container; null != d && null == field; d = VisualTreeHelper.GetParent(d))
				{
					field = d.GetValue(LabelPresenter.FieldItemProperty) as FieldItem;

					if (d is ContentControl)
						break;
				}

				if (null == field)
					return null;

				FrameworkElementFactory tb = new FrameworkElementFactory(typeof(TextBlock));
				tb.SetBinding(TextBlock.TextProperty, new Binding());
				tb.SetValue(TextBlock.TextAlignmentProperty, field.LabelTextAlignmentResolved);
				tb.SetValue(TextBlock.TextTrimmingProperty, field.LabelTextTrimmingResolved);
				tb.SetValue(TextBlock.TextWrappingProperty, field.LabelTextWrappingResolved);

				DataTemplate template = new DataTemplate();
				template.VisualTree = tb;
				template.Seal();

				return template;
			}
		}

		#endregion //LPContentTemplateSelector Class
	}

	#endregion //LabelPresenter Class
}
