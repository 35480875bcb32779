// Stand-in for the maker's InfragisticsWPF library (controls): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Controls
{
	/// <summary>
	/// Whether an element resized with the mouse follows the mouse while dragging or only when the mouse is released.
	/// </summary>
	public enum ResizingMode
	{
		/// <summary>Not set: the next setting in the resolution chain decides.</summary>
		Default,

		/// <summary>A resizer bar follows the mouse; the element is resized when the mouse is released.</summary>
		Deferred,

		/// <summary>The element is resized while the mouse moves.</summary>
		Immediate,
	}
}
