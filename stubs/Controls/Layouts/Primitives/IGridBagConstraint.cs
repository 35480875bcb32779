// Stand-in for the maker's InfragisticsWPF library (layout primitives): a small working replacement written from this project's callers.
using System.Windows;

namespace Infragistics.Controls.Layouts.Primitives
{
	/// <summary>
	/// Where and how a <see cref="GridBagLayoutManager"/> places an item: its cell range, how extra space is shared and its alignment.
	/// </summary>
	public interface IGridBagConstraint
	{
		/// <summary>
		/// Returns the first column of the item.
		/// </summary>
		int Column { get; }

		/// <summary>
		/// Returns the number of columns the item spans.
		/// </summary>
		int ColumnSpan { get; }

		/// <summary>
		/// Returns the share of extra (or missing) width that the item's columns take.
		/// </summary>
		float ColumnWeight { get; }

		/// <summary>
		/// Returns the horizontal alignment of the item within its cells.
		/// </summary>
		HorizontalAlignment HorizontalAlignment { get; }

		/// <summary>
		/// Returns the space kept around the item within its cells.
		/// </summary>
		Thickness Margin { get; }

		/// <summary>
		/// Returns the first row of the item.
		/// </summary>
		int Row { get; }

		/// <summary>
		/// Returns the number of rows the item spans.
		/// </summary>
		int RowSpan { get; }

		/// <summary>
		/// Returns the share of extra (or missing) height that the item's rows take.
		/// </summary>
		float RowWeight { get; }

		/// <summary>
		/// Returns the vertical alignment of the item within its cells.
		/// </summary>
		VerticalAlignment VerticalAlignment { get; }
	}
}
