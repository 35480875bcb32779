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
	}

	#endregion //CellPresenterBase Class
}
