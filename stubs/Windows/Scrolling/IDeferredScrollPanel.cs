// Stand-in for the maker's InfragisticsWPF library (scrolling): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Scrolling
{
	/// <summary>
	/// A scrolling panel that can defer scrolling while the scroll thumb is dragged (scrolling once when it is released).
	/// </summary>
	public interface IDeferredScrollPanel
	{
		/// <summary>
		/// Returns true if dragging the scroll thumb should only scroll the panel when the thumb is released.
		/// </summary>
		bool IsDeferredScrollingEnabled { get; }
	}
}
