using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Windows.Selection;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The element in front of the cells of a record that shows whether the record is active and selected (collapsed when the
	/// field layout shows no record selectors). Its data context is the record, which a click selects.
	/// </summary>
	/// <seealso cref="DataRecordPresenter"/>
	/// <seealso cref="RecordSelectorNumber"/>
	public class RecordSelector : Control, ISelectableElement, Resizing.IResizableElement
	{
		#region Member Variables

		private FieldLayoutElementStyleHelper _styleHelper;

		#endregion //Member Variables

		#region Constructor

		static RecordSelector()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(RecordSelector), new FrameworkPropertyMetadata(typeof(RecordSelector)));
			UIElement.FocusableProperty.OverrideMetadata(typeof(RecordSelector), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));
			UIElement.VisibilityProperty.OverrideMetadata(typeof(RecordSelector), new FrameworkPropertyMetadata(KnownBoxes.VisibilityVisibleBox, null, new CoerceValueCallback(CoerceVisibility)));
		}

		/// <summary>
		/// Initializes a new <see cref="RecordSelector"/>
		/// </summary>
		public RecordSelector()
		{
			this._styleHelper = new FieldLayoutElementStyleHelper(this, () => this.FieldLayout, dp => dp.InternalRecordSelectorStyleSelector);
		}

		#endregion //Constructor

		#region Base class overrides

		#region OnMouseLeftButtonDown

		/// <summary>
		/// Selects the record through the data presenter's selection strategy (or activates it when there is none).
		/// </summary>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);

			Record record = this.DataContext as Record;
			DataPresenterBase dp = null != record ? record.DataPresenter : null;

			if (e.Handled || null == dp)
				return;

			SelectionStrategyBase strategy = ((ISelectionHost)dp).GetSelectionStrategyForItem(record);

			if (null != strategy)
				strategy.HandleMouseDown(record, e);
			else
				record.IsActive = true;

			e.Handled = true;
		}

		#endregion //OnMouseLeftButtonDown

		#endregion //Base class overrides

		#region FieldLayout

		/// <summary>
		/// Identifies the <see cref="FieldLayout"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FieldLayoutProperty = DependencyProperty.Register("FieldLayout",
			typeof(FieldLayout), typeof(RecordSelector), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnFieldLayoutChanged)));

		private static void OnFieldLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			RecordSelector selector = (RecordSelector)d;

			selector.CoerceValue(UIElement.VisibilityProperty);
			selector._styleHelper.InvalidateStyle();
		}

		/// <summary>
		/// Returns or sets the <see cref="Infragistics.Windows.DataPresenter.FieldLayout"/> of the record.
		/// </summary>
		public FieldLayout FieldLayout
		{
			get { return (FieldLayout)this.GetValue(RecordSelector.FieldLayoutProperty); }
			set { this.SetValue(RecordSelector.FieldLayoutProperty, value); }
		}

		#endregion //FieldLayout

		#region CoerceVisibility

		private static object CoerceVisibility(DependencyObject d, object value)
		{
			return FieldLayoutElementStyleHelper.CoerceRecordSelectorVisibility(((RecordSelector)d).FieldLayout, value);
		}

		#endregion //CoerceVisibility

		#region ISelectableElement Members

		ISelectableItem ISelectableElement.SelectableItem
		{
			get { return this.DataContext as Record; }
		}

		#endregion //ISelectableElement Members

		#region IResizableElement Members

		object Resizing.IResizableElement.ResizeContext
		{
			get { return this.DataContext as Record; }
		}

		#endregion //IResizableElement Members
	}
}
