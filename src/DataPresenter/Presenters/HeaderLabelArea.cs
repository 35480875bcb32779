using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The area of a field layout's header that holds the labels of the fields: its content is the
	/// <see cref="VirtualizingDataRecordCellPanel"/> (named "HeaderItemGrid") that creates and arranges the label elements
	/// the way the cells of the records are arranged. Its data context is the <see cref="Infragistics.Windows.DataPresenter.FieldLayout"/>.
	/// </summary>
	/// <seealso cref="HeaderPresenter"/>
	/// <seealso cref="RecordCellAreaBase"/>
	public class HeaderLabelArea : RecordCellAreaBase
	{
		#region Member Variables

		private FieldLayoutElementStyleHelper _styleHelper;

		#endregion //Member Variables

		#region Constructor

		static HeaderLabelArea()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(HeaderLabelArea), new FrameworkPropertyMetadata(typeof(HeaderLabelArea)));
		}

		/// <summary>
		/// Initializes a new <see cref="HeaderLabelArea"/>
		/// </summary>
		public HeaderLabelArea()
		{
			VirtualizingDataRecordCellPanel panel = new VirtualizingDataRecordCellPanel();
			panel.Name = "HeaderItemGrid";
			this.Content = panel;

			this._styleHelper = new FieldLayoutElementStyleHelper(this, () => this.FieldLayout, dp => dp.InternalHeaderLabelAreaStyleSelector);
		}

		#endregion //Constructor

		#region FieldLayout

		/// <summary>
		/// Identifies the <see cref="FieldLayout"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FieldLayoutProperty = DependencyProperty.Register("FieldLayout",
			typeof(FieldLayout), typeof(HeaderLabelArea), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnFieldLayoutChanged)));

		private static void OnFieldLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((HeaderLabelArea)d)._styleHelper.InvalidateStyle();
		}

		/// <summary>
		/// Returns or sets the <see cref="Infragistics.Windows.DataPresenter.FieldLayout"/> whose labels the area holds.
		/// </summary>
		public FieldLayout FieldLayout
		{
			get { return (FieldLayout)this.GetValue(HeaderLabelArea.FieldLayoutProperty); }
			set { this.SetValue(HeaderLabelArea.FieldLayoutProperty, value); }
		}

		#endregion //FieldLayout
	}
}
