// Stand-in for the maker's InfragisticsWPF library (touch scrolling): a small working replacement written from this project's callers.
namespace Infragistics.Controls
{
	/// <summary>
	/// The directions in which a touch pan scrolls.
	/// </summary>
	public enum TouchScrollMode
	{
		/// <summary>The pan does not scroll.</summary>
		NoScroll = 0,

		/// <summary>The pan scrolls horizontally.</summary>
		Horizontal = 1,

		/// <summary>The pan scrolls vertically.</summary>
		Vertical = 2,

		/// <summary>The pan scrolls in both directions.</summary>
		Both = Horizontal | Vertical,
	}
}
