// Stand-in for the maker's InfragisticsWPF library (selection): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Selection
{
	/// <summary>
	/// An element that represents an <see cref="ISelectableItem"/> on screen.
	/// </summary>
	public interface ISelectableElement
	{
		/// <summary>
		/// Returns the item that this element represents.
		/// </summary>
		ISelectableItem SelectableItem { get; }
	}
}
