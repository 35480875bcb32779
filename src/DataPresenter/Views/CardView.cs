using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows.DataPresenter.Events;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A view that shows each root record as a card: the cells of the record stacked with their labels in a
	/// <see cref="CardViewCard"/>, the cards wrapping in rows or columns (see <see cref="CardViewSettings"/>).
	/// </summary>
	public class CardView : ViewBase
	{
		#region Member Vars

		private CardViewSettings _viewSettings;

		#endregion //Member Vars

		#region Constructor

		/// <summary>
		/// Creates an instance.
		/// </summary>
		public CardView()
		{
			this.SetValue(CardView.ViewSettingsProperty, this.ViewSettings);
		}

		#endregion //Constructor

		#region Base Class Overrides

		#region DefaultLabelLocation

		/// <summary>
		/// Returns InCells: each card shows the labels beside its cells.
		/// </summary>
		internal protected override LabelLocation DefaultLabelLocation
		{
			get { return LabelLocation.InCells; }
		}

		#endregion //DefaultLabelLocation

		#region HorizontalScrollBarVisibility

		/// <summary>
		/// Returns the visibility of the horizontal scroll bar: the columns of cards (vertical orientation) scroll
		/// horizontally, the rows of cards wrap at the width.
		/// </summary>
		internal protected override ScrollBarVisibility HorizontalScrollBarVisibility
		{
			get { return this.ViewSettings.Orientation == Orientation.Vertical ? ScrollBarVisibility.Auto : ScrollBarVisibility.Disabled; }
		}

		#endregion //HorizontalScrollBarVisibility

		#region InterRecordSpacingX

		/// <summary>
		/// Returns the horizontal space between the cards.
		/// </summary>
		internal protected override double InterRecordSpacingX
		{
			get { return this.ViewSettings.InterCardSpacingX; }
		}

		#endregion //InterRecordSpacingX

		#region InterRecordSpacingY

		/// <summary>
		/// Returns the vertical space between the cards.
		/// </summary>
		internal protected override double InterRecordSpacingY
		{
			get { return this.ViewSettings.InterCardSpacingY; }
		}

		#endregion //InterRecordSpacingY

		#region IsEmptyCellCollapsingSupported

		/// <summary>
		/// Returns true: the cells without a value can be left out of the cards.
		/// </summary>
		internal protected override bool IsEmptyCellCollapsingSupported
		{
			get { return true; }
		}

		#endregion //IsEmptyCellCollapsingSupported

		#region IsLogicalFieldWidthResizingAllowed

		/// <summary>
		/// Returns false: the cells of a card take the width of the card, which is resized instead.
		/// </summary>
		internal protected override bool IsLogicalFieldWidthResizingAllowed
		{
			get { return false; }
		}

		#endregion //IsLogicalFieldWidthResizingAllowed

		#region ItemsPanelType

		/// <summary>
		/// Returns the panel that lays out the cards: <see cref="CardViewPanel"/>.
		/// </summary>
		internal protected override Type ItemsPanelType
		{
			get { return typeof(CardViewPanel); }
		}

		#endregion //ItemsPanelType

		#region OnPropertyChanged

		/// <summary>
		/// Invoked when the value of a dependency property has changed.
		/// </summary>
		/// <param name="e">The event data associated with the change.</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			if (e.Property == CardView.ViewSettingsProperty)
			{
				if (null != this._viewSettings)
					this._viewSettings.PropertyChanged -= this.OnViewSettingsPropertyChanged;

				this._viewSettings = e.NewValue as CardViewSettings;

				if (null != this._viewSettings)
					this._viewSettings.PropertyChanged += this.OnViewSettingsPropertyChanged;

				this.RaiseViewStateChanged(new ViewStateChangedEventArgs(ViewStateChangedAction.InvalidateMeasure));
			}
		}

		#endregion //OnPropertyChanged

		#region VerticalScrollBarVisibility

		/// <summary>
		/// Returns the visibility of the vertical scroll bar: the rows of cards (horizontal orientation) scroll
		/// vertically, the columns of cards wrap at the height.
		/// </summary>
		internal protected override ScrollBarVisibility VerticalScrollBarVisibility
		{
			get { return this.ViewSettings.Orientation == Orientation.Horizontal ? ScrollBarVisibility.Auto : ScrollBarVisibility.Disabled; }
		}

		#endregion //VerticalScrollBarVisibility

		#region GetFieldLayoutTemplateGenerator

		/// <summary>
		/// Returns a generator of the cells of a card: stacked with their labels.
		/// </summary>
		internal protected override FieldLayoutTemplateGenerator GetFieldLayoutTemplateGenerator(FieldLayout fieldLayout)
		{
			return new FieldLayoutTemplateGenerator(fieldLayout, CellPresentation.CardView, Orientation.Vertical);
		}

		#endregion //GetFieldLayoutTemplateGenerator

		#endregion //Base Class Overrides

		#region ViewSettings

		private static object OnCoerceViewSettings(DependencyObject d, object value)
		{
			if (value == null)
				return new CardViewSettings();

			return value;
		}

		/// <summary>
		/// Identifies the <see cref="ViewSettings"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ViewSettingsProperty = DependencyProperty.Register("ViewSettings",
			typeof(CardViewSettings), typeof(CardView), new FrameworkPropertyMetadata(null, new CoerceValueCallback(CardView.OnCoerceViewSettings)));

		/// <summary>
		/// Returns or sets the settings of the cards.
		/// </summary>
		/// <see cref="CardViewSettings"/>
		[Bindable(true)]
		public CardViewSettings ViewSettings
		{
			get
			{
				if (null == this._viewSettings)
					this._viewSettings = new CardViewSettings();

				return this._viewSettings;
			}
			set
			{
				this.SetValue(CardView.ViewSettingsProperty, value);
			}
		}

		#endregion //ViewSettings

		#region Event Handlers

		private void OnViewSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.RaiseViewStateChanged(new ViewStateChangedEventArgs(ViewStateChangedAction.InvalidateMeasure));
		}

		#endregion //Event Handlers
	}
}
