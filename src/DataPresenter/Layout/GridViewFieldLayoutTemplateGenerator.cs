using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Generates the layout of a field layout shown in a grid view: the records in rows (or columns when horizontal)
	/// with the labels in a header above them (unless the labels are placed in the cells).
	/// </summary>
	public class GridViewFieldLayoutTemplateGenerator : FieldLayoutTemplateGenerator
	{
		#region Constructor

		internal GridViewFieldLayoutTemplateGenerator(FieldLayout fieldLayout, Orientation logicalOrientation)
			: base(fieldLayout, CellPresentation.GridView, logicalOrientation)
		{
		}

		#endregion //Constructor

		#region Base Class Overrides

		/// <summary>
		/// Returns true: the labels are shown in a separate header by default.
		/// </summary>
		internal override bool SupportsLabelHeaders
		{
			get { return true; }
		}

		#endregion //Base Class Overrides
	}
}
