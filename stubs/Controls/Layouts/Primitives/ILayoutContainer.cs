// Stand-in for the maker's InfragisticsWPF library (layout primitives): a small working replacement written from this project's callers.
using System.Windows;

namespace Infragistics.Controls.Layouts.Primitives
{
	/// <summary>
	/// The target of a layout pass: supplies the bounds to lay out in and receives each item's rectangle.
	/// </summary>
	public interface ILayoutContainer
	{
		/// <summary>
		/// Returns the rectangle in which the items are laid out.
		/// </summary>
		/// <param name="containerContext">The context passed to the layout manager by the caller.</param>
		Rect GetBounds(object containerContext);

		/// <summary>
		/// Receives the rectangle computed for an item.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="rect">Its rectangle.</param>
		/// <param name="containerContext">The context passed to the layout manager by the caller.</param>
		void PositionItem(ILayoutItem item, Rect rect, object containerContext);
	}
}
