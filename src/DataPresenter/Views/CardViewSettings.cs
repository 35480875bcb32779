using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Settings of a <see cref="CardView"/>: the size of the cards, the direction in which they are laid out and
	/// whether the user can resize them. A change of a setting is notified through PropertyChanged under its name.
	/// </summary>
	public class CardViewSettings : DependencyObjectNotifier
	{
		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="CardViewSettings"/>.
		/// </summary>
		public CardViewSettings()
		{
		}

		#endregion //Constructor

		#region Base Class Overrides

		/// <summary>
		/// Notifies the change of a dependency property through PropertyChanged.
		/// </summary>
		/// <param name="e">The change.</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			this.RaisePropertyChangedEvent(e.Property.Name);
		}

		#endregion //Base Class Overrides

		#region Properties

		#region AllowCardHeightResizing

		/// <summary>
		/// Identifies the <see cref="AllowCardHeightResizing"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowCardHeightResizingProperty = DependencyProperty.Register("AllowCardHeightResizing",
			typeof(bool), typeof(CardViewSettings), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

		/// <summary>
		/// Returns or sets whether the user can change the height of the cards.
		/// </summary>
		public bool AllowCardHeightResizing
		{
			get { return (bool)this.GetValue(CardViewSettings.AllowCardHeightResizingProperty); }
			set { this.SetValue(CardViewSettings.AllowCardHeightResizingProperty, KnownBoxes.FromValue(value)); }
		}

		#endregion //AllowCardHeightResizing

		#region AllowCardWidthResizing

		/// <summary>
		/// Identifies the <see cref="AllowCardWidthResizing"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowCardWidthResizingProperty = DependencyProperty.Register("AllowCardWidthResizing",
			typeof(bool), typeof(CardViewSettings), new FrameworkPropertyMetadata(KnownBoxes.TrueBox));

		/// <summary>
		/// Returns or sets whether the user can change the width of the cards.
		/// </summary>
		public bool AllowCardWidthResizing
		{
			get { return (bool)this.GetValue(CardViewSettings.AllowCardWidthResizingProperty); }
			set { this.SetValue(CardViewSettings.AllowCardWidthResizingProperty, KnownBoxes.FromValue(value)); }
		}

		#endregion //AllowCardWidthResizing

		#region CardHeight

		/// <summary>
		/// Identifies the <see cref="CardHeight"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CardHeightProperty = DependencyProperty.Register("CardHeight",
			typeof(double), typeof(CardViewSettings), new FrameworkPropertyMetadata(double.NaN), new ValidateValueCallback(CardViewSettings.IsValidCardExtent));

		/// <summary>
		/// Returns or sets the height of the cards (NaN sizes them to their content).
		/// </summary>
		public double CardHeight
		{
			get { return (double)this.GetValue(CardViewSettings.CardHeightProperty); }
			set { this.SetValue(CardViewSettings.CardHeightProperty, value); }
		}

		#endregion //CardHeight

		#region CardWidth

		/// <summary>
		/// Identifies the <see cref="CardWidth"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CardWidthProperty = DependencyProperty.Register("CardWidth",
			typeof(double), typeof(CardViewSettings), new FrameworkPropertyMetadata(double.NaN), new ValidateValueCallback(CardViewSettings.IsValidCardExtent));

		/// <summary>
		/// Returns or sets the width of the cards (NaN sizes them to their content).
		/// </summary>
		public double CardWidth
		{
			get { return (double)this.GetValue(CardViewSettings.CardWidthProperty); }
			set { this.SetValue(CardViewSettings.CardWidthProperty, value); }
		}

		#endregion //CardWidth

		#region InterCardSpacingX

		/// <summary>
		/// Identifies the <see cref="InterCardSpacingX"/> dependency property
		/// </summary>
		public static readonly DependencyProperty InterCardSpacingXProperty = DependencyProperty.Register("InterCardSpacingX",
			typeof(double), typeof(CardViewSettings), new FrameworkPropertyMetadata(4d), new ValidateValueCallback(CardViewSettings.IsValidSpacing));

		/// <summary>
		/// Returns or sets the horizontal space between neighbouring cards.
		/// </summary>
		public double InterCardSpacingX
		{
			get { return (double)this.GetValue(CardViewSettings.InterCardSpacingXProperty); }
			set { this.SetValue(CardViewSettings.InterCardSpacingXProperty, value); }
		}

		#endregion //InterCardSpacingX

		#region InterCardSpacingY

		/// <summary>
		/// Identifies the <see cref="InterCardSpacingY"/> dependency property
		/// </summary>
		public static readonly DependencyProperty InterCardSpacingYProperty = DependencyProperty.Register("InterCardSpacingY",
			typeof(double), typeof(CardViewSettings), new FrameworkPropertyMetadata(4d), new ValidateValueCallback(CardViewSettings.IsValidSpacing));

		/// <summary>
		/// Returns or sets the vertical space between neighbouring cards.
		/// </summary>
		public double InterCardSpacingY
		{
			get { return (double)this.GetValue(CardViewSettings.InterCardSpacingYProperty); }
			set { this.SetValue(CardViewSettings.InterCardSpacingYProperty, value); }
		}

		#endregion //InterCardSpacingY

		#region Orientation

		/// <summary>
		/// Identifies the <see cref="Orientation"/> dependency property
		/// </summary>
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation",
			typeof(Orientation), typeof(CardViewSettings), new FrameworkPropertyMetadata(KnownBoxes.FromValue(Orientation.Horizontal)));

		/// <summary>
		/// Returns or sets the direction in which the cards of a row (Horizontal) or a column (Vertical) follow each
		/// other before the next row or column starts.
		/// </summary>
		public Orientation Orientation
		{
			get { return (Orientation)this.GetValue(CardViewSettings.OrientationProperty); }
			set { this.SetValue(CardViewSettings.OrientationProperty, KnownBoxes.FromValue(value)); }
		}

		#endregion //Orientation

		#region Padding

		/// <summary>
		/// Identifies the <see cref="Padding"/> dependency property
		/// </summary>
		public static readonly DependencyProperty PaddingProperty = DependencyProperty.Register("Padding",
			typeof(Thickness), typeof(CardViewSettings), new FrameworkPropertyMetadata(new Thickness(4)));

		/// <summary>
		/// Returns or sets the space between the edges of the view and the cards.
		/// </summary>
		public Thickness Padding
		{
			get { return (Thickness)this.GetValue(CardViewSettings.PaddingProperty); }
			set { this.SetValue(CardViewSettings.PaddingProperty, value); }
		}

		#endregion //Padding

		#endregion //Properties

		#region Methods

		private static bool IsValidSpacing(object value)
		{
			double d = (double)value;

			return d >= 0 && !double.IsInfinity(d);
		}

		private static bool IsValidCardExtent(object value)
		{
			double d = (double)value;

			return double.IsNaN(d) || (d >= 0 && !double.IsInfinity(d));
		}

		#endregion //Methods
	}
}
