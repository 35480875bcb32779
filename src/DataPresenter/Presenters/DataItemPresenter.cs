using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Windows.Helpers;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The base of the elements that show an item of a <see cref="Infragistics.Windows.DataPresenter.Field"/> in a record
	/// (its cell value or its label).
	/// </summary>
	/// <seealso cref="CellValuePresenter"/>
	/// <seealso cref="LabelPresenter"/>
	public abstract class DataItemPresenter : ContentControl
	{
		#region Member Variables

		private bool _hasVisualStateGroups;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="DataItemPresenter"/>
		/// </summary>
		protected DataItemPresenter()
		{
		}

		#endregion //Constructor

		#region Base class overrides

		#region OnApplyTemplate

		/// <summary>
		/// Called when the template has been applied: updates the visual state.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			this._hasVisualStateGroups = VisualStateUtilities.GetHasVisualStateGroups(this);

			this.SetVisualState(false);
		}

		#endregion //OnApplyTemplate

		#region OnMouseEnter / OnMouseLeave

		/// <summary>
		/// Updates the visual state when the mouse enters the element.
		/// </summary>
		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);
			this.SetVisualState(true);
		}

		/// <summary>
		/// Updates the visual state when the mouse leaves the element.
		/// </summary>
		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			this.SetVisualState(true);
		}

		#endregion //OnMouseEnter / OnMouseLeave

		#endregion //Base class overrides

		#region Field

		/// <summary>
		/// Identifies the <see cref="Field"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FieldProperty = DependencyProperty.Register("Field",
			typeof(Field), typeof(DataItemPresenter), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Returns or sets the <see cref="Infragistics.Windows.DataPresenter.Field"/> whose item the presenter shows.
		/// </summary>
		public Field Field
		{
			get { return (Field)this.GetValue(DataItemPresenter.FieldProperty); }
			set { this.SetValue(DataItemPresenter.FieldProperty, value); }
		}

		#endregion //Field

		#region IsDragIndicator

		/// <summary>
		/// Identifies the <see cref="IsDragIndicator"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsDragIndicatorProperty = DependencyProperty.Register("IsDragIndicator",
			typeof(bool), typeof(DataItemPresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

		/// <summary>
		/// Returns or sets whether the presenter is the image of a field being dragged.
		/// </summary>
		public bool IsDragIndicator
		{
			get { return (bool)this.GetValue(DataItemPresenter.IsDragIndicatorProperty); }
			set { this.SetValue(DataItemPresenter.IsDragIndicatorProperty, KnownBoxes.FromValue(value)); }
		}

		#endregion //IsDragIndicator

		#region HasVisualStateGroups

		// Whether the template defines visual state groups (the visual states are only set then).
		internal bool HasVisualStateGroups
		{
			get { return this._hasVisualStateGroups; }
		}

		#endregion //HasVisualStateGroups

		#region OnVisualStatePropertyChanged

		// The changed callback of the properties that the visual state shows.
		internal static void OnVisualStatePropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			((DataItemPresenter)target).SetVisualState(true);
		}

		#endregion //OnVisualStatePropertyChanged

		#region SetVisualState

		/// <summary>
		/// Sets the visual state of the presenter from its current state.
		/// </summary>
		/// <param name="useTransitions">Whether to use the transitions between the states</param>
		protected abstract void SetVisualState(bool useTransitions);

		#endregion //SetVisualState
	}
}
