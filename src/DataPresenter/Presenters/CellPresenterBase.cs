using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	#region CellPresenterBase Class

	/// <summary>
	/// Base of the elements that present the cell of a field together with its label (see <see cref="CellPresenter"/>).
	/// The record of the cell is the DataContext of the element.
	/// </summary>
	public abstract class CellPresenterBase : ContentControl
	{
		#region Constructor

		static CellPresenterBase()
		{
			UIElement.FocusableProperty.OverrideMetadata(typeof(CellPresenterBase), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));
			UIElement.ClipProperty.OverrideMetadata(typeof(CellPresenterBase), new FrameworkPropertyMetadata(null, new CoerceValueCallback(VirtualizingDataRecordCellPanel.CoerceCellClip)));
		}

		/// <summary>
		/// Initializes a new <see cref="CellPresenterBase"/>
		/// </summary>
		protected CellPresenterBase()
		{
		}

		#endregion //Constructor

		#region Properties

		#region DataPresenter

		/// <summary>
		/// Returns the <see cref="DataPresenterBase"/> of the presented field.
		/// </summary>
		public DataPresenterBase DataPresenter
		{
			get
			{
				FieldItem field = this.FieldItem;
				FieldLayout fl = null != field ? field.Owner : null;

				return null != fl ? fl.DataPresenter : null;
			}
		}

		#endregion //DataPresenter

		#region FieldItem

		/// <summary>
		/// Returns the field or field group presented by the element.
		/// </summary>
		public abstract FieldItem FieldItem { get; }

		#endregion //FieldItem

		#region Record

		/// <summary>
		/// Returns the record of the cell (the DataContext of the element).
		/// </summary>
		public Record Record
		{
			get { return this.DataContext as Record; }
		}

		#endregion //Record

		#endregion //Properties
	}

	#endregion //CellPresenterBase Class
}
