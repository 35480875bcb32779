// Stand-in for the maker's InfragisticsWPF library (selection): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Selection
{
	/// <summary>
	/// An item (record, cell, field) that takes part in the selection managed by an <see cref="ISelectionHost"/>.
	/// </summary>
	public interface ISelectableItem
	{
		/// <summary>
		/// Returns true if the item can be dragged (a drag gesture on it starts a drag rather than a range selection).
		/// </summary>
		bool IsDraggable { get; }

		/// <summary>
		/// Returns true if the item can be selected.
		/// </summary>
		bool IsSelectable { get; }

		/// <summary>
		/// Returns true if the item is currently selected.
		/// </summary>
		bool IsSelected { get; }

		/// <summary>
		/// Returns true if the item takes part in keyboard (tab) navigation.
		/// </summary>
		bool IsTabStop { get; }
	}
}
