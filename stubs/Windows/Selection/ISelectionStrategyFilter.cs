// Stand-in for the maker's InfragisticsWPF library (selection): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Selection
{
	/// <summary>
	/// Lets a host override the selection strategy used for an item.
	/// </summary>
	public interface ISelectionStrategyFilter
	{
		/// <summary>
		/// Returns the strategy to use for the item, or null to use the host's default strategy.
		/// </summary>
		/// <param name="item">The item about to be selected.</param>
		SelectionStrategyBase GetSelectionStrategyForItem(ISelectableItem item);
	}
}
