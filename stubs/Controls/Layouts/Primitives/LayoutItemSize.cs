// Stand-in for the maker's InfragisticsWPF library (layout primitives): a small working replacement written from this project's callers.
namespace Infragistics.Controls.Layouts.Primitives
{
	/// <summary>
	/// Names one dimension of a layout item's size: of the item itself or of the layout slot it occupies.
	/// </summary>
	public enum LayoutItemSize
	{
		/// <summary>The width of the item.</summary>
		Width,

		/// <summary>The height of the item.</summary>
		Height,

		/// <summary>The width of the item's layout slot.</summary>
		LayoutWidth,

		/// <summary>The height of the item's layout slot.</summary>
		LayoutHeight,
	}
}
