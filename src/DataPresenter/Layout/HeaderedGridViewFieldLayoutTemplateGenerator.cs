using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A grid view generator whose labels are always shown in headers (as in the tree view, where a record's cells
	/// can't hold labels): the cells show their values only.
	/// </summary>
	public class HeaderedGridViewFieldLayoutTemplateGenerator : GridViewFieldLayoutTemplateGenerator
	{
		#region Constructor

		internal HeaderedGridViewFieldLayoutTemplateGenerator(FieldLayout fieldLayout, Orientation logicalOrientation)
			: base(fieldLayout, logicalOrientation)
		{
		}

		#endregion //Constructor

		#region Base Class Overrides

		/// <summary>
		/// Returns <see cref="CellContentAlignment.ValueOnly"/>: the labels are in the headers.
		/// </summary>
		internal override CellContentAlignment DefaultCellContentAlignment
		{
			get { return CellContentAlignment.ValueOnly; }
		}

		/// <summary>
		/// Returns false: the cells never hold the labels.
		/// </summary>
		internal override bool UseCellPresenters
		{
			get { return false; }
		}

		#endregion //Base Class Overrides
	}
}
