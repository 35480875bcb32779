// Stand-in for the maker's InfragisticsWPF library (resizing): a small working replacement written from this project's callers.
using System.Windows;

namespace Infragistics.Windows.Resizing
{
	/// <summary>
	/// A resize host that can size an element to its content (on a double click of the element's resize edge).
	/// </summary>
	public interface IAutoResizeHost
	{
		/// <summary>
		/// Sizes the element to fit its content. Returns true if the size was changed.
		/// </summary>
		/// <param name="resizableItem">The element.</param>
		/// <param name="resizeInXAxis">True for the width, false for the height.</param>
		bool PerformAutoSize(FrameworkElement resizableItem, bool resizeInXAxis);
	}
}
