// Stand-in for the maker's InfragisticsWPF library (resizing): a small working replacement written from this project's callers.
using System.Windows;
using System.Windows.Input;

namespace Infragistics.Windows.Resizing
{
	/// <summary>
	/// A control whose elements (<see cref="IResizableElement"/>) the user resizes with the mouse.
	/// </summary>
	public interface IResizeHost
	{
		/// <summary>
		/// Returns the controller that tracks the mouse and drives the resizing.
		/// </summary>
		ResizeController Controller { get; }

		/// <summary>
		/// Returns the element whose mouse events the controller watches (and in whose coordinates the resizer bar is placed).
		/// </summary>
		FrameworkElement RootElement { get; }

		/// <summary>
		/// Adds the bar that shows the new edge during a deferred resize to the host's visuals.
		/// </summary>
		void AddResizerBar(FrameworkElement resizerBar);

		/// <summary>
		/// Returns true if the element may be resized in the axis.
		/// </summary>
		bool CanResize(FrameworkElement resizableItem, bool resizeInXAxis);

		/// <summary>
		/// Returns the element that bounds the resizing of the item (the resizer bar spans it).
		/// </summary>
		FrameworkElement GetResizeAreaForItem(FrameworkElement resizableItem);

		/// <summary>
		/// Returns the cursor to show over the resize edge of the element.
		/// </summary>
		Cursor GetResizeCursor(FrameworkElement resizableItem, bool resizeInXAxis, Cursor cursor);

		/// <summary>
		/// Lets the host set the minimum and maximum extent and the resizing mode before a resize starts.
		/// </summary>
		void InitializeResizeConstraints(FrameworkElement resizeArea, FrameworkElement resizableItem, ResizeConstraints constraints);

		/// <summary>
		/// Removes the bar added by <see cref="AddResizerBar"/>.
		/// </summary>
		void RemoveResizerBar(FrameworkElement resizerBar);

		/// <summary>
		/// Changes the extent of the element by delta.
		/// </summary>
		void Resize(FrameworkElement resizableItem, bool resizeInXAxis, double delta);
	}
}
