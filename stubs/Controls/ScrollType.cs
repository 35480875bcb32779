// Stand-in for the maker's InfragisticsWPF library (touch scrolling): a small working replacement written from this project's callers.
namespace Infragistics.Controls
{
	/// <summary>
	/// The unit of a scroll value.
	/// </summary>
	public enum ScrollType
	{
		/// <summary>The value is in pixels: panning moves the content with the finger.</summary>
		Continuous,

		/// <summary>The value counts items: panning moves by whole items, one item per item extent panned.</summary>
		Area,
	}
}
