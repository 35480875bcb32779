using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The area in front of the cells of a record, as wide as the record selectors of its field layout (collapsed when the
	/// field layout shows no record selectors).
	/// </summary>
	/// <seealso cref="HeaderPrefixArea"/>
	/// <seealso cref="RecordSelector"/>
	public class RecordPrefixArea : Control
	{
		#region Constructor

		static RecordPrefixArea()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(RecordPrefixArea), new FrameworkPropertyMetadata(typeof(RecordPrefixArea)));
			UIElement.VisibilityProperty.OverrideMetadata(typeof(RecordPrefixArea), new FrameworkPropertyMetadata(KnownBoxes.VisibilityVisibleBox, null, new CoerceValueCallback(CoerceVisibility)));
		}

		/// <summary>
		/// Initializes a new <see cref="RecordPrefixArea"/>
		/// </summary>
		public RecordPrefixArea()
		{
		}

		#endregion //Constructor

		#region FieldLayout

		/// <summary>
		/// Identifies the <see cref="FieldLayout"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FieldLayoutProperty = DependencyProperty.Register("FieldLayout",
			typeof(FieldLayout), typeof(RecordPrefixArea), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnFieldLayoutChanged)));

		private static void OnFieldLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			RecordPrefixArea area = (RecordPrefixArea)d;

			area.CoerceValue(UIElement.VisibilityProperty);
			area.OnFieldLayoutChanged();
		}

		/// <summary>
		/// Returns or sets the <see cref="Infragistics.Windows.DataPresenter.FieldLayout"/> of the record or header.
		/// </summary>
		public FieldLayout FieldLayout
		{
			get { return (FieldLayout)this.GetValue(RecordPrefixArea.FieldLayoutProperty); }
			set { this.SetValue(RecordPrefixArea.FieldLayoutProperty, value); }
		}

		#endregion //FieldLayout

		#region Methods

		private static object CoerceVisibility(DependencyObject d, object value)
		{
			return FieldLayoutElementStyleHelper.CoerceRecordSelectorVisibility(((RecordPrefixArea)d).FieldLayout, value);
		}

		// called after the field layout changed
		internal virtual void OnFieldLayoutChanged()
		{
			this.InvalidateMeasure();
		}

		#endregion //Methods
	}
}
