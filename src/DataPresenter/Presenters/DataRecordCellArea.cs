using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The area of a <see cref="DataRecordPresenter"/> that holds the cells of the record: its content is the
	/// <see cref="VirtualizingDataRecordCellPanel"/> (named "ContentItemGrid") that creates and arranges the cell elements.
	/// </summary>
	/// <seealso cref="RecordCellAreaBase"/>
	/// <seealso cref="DataRecordPresenter"/>
	public class DataRecordCellArea : RecordCellAreaBase
	{
		#region Member Variables

		private FieldLayoutElementStyleHelper _styleHelper;

		#endregion //Member Variables

		#region Constructor

		static DataRecordCellArea()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DataRecordCellArea), new FrameworkPropertyMetadata(typeof(DataRecordCellArea)));
		}

		/// <summary>
		/// Initializes a new <see cref="DataRecordCellArea"/>
		/// </summary>
		public DataRecordCellArea()
		{
			VirtualizingDataRecordCellPanel panel = new VirtualizingDataRecordCellPanel();
			panel.Name = "ContentItemGrid";
			this.Content = panel;

			this._styleHelper = new FieldLayoutElementStyleHelper(this, () => this.FieldLayout, dp => dp.InternalRecordCellAreaStyleSelector);
		}

		#endregion //Constructor

		#region FieldLayout

		/// <summary>
		/// Identifies the <see cref="FieldLayout"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FieldLayoutProperty = DependencyProperty.Register("FieldLayout",
			typeof(FieldLayout), typeof(DataRecordCellArea), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnFieldLayoutChanged)));

		private static void OnFieldLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((DataRecordCellArea)d)._styleHelper.InvalidateStyle();
		}

		/// <summary>
		/// Returns or sets the <see cref="Infragistics.Windows.DataPresenter.FieldLayout"/> of the record whose cells the area holds.
		/// </summary>
		public FieldLayout FieldLayout
		{
			get { return (FieldLayout)this.GetValue(DataRecordCellArea.FieldLayoutProperty); }
			set { this.SetValue(DataRecordCellArea.FieldLayoutProperty, value); }
		}

		#endregion //FieldLayout
	}
}
