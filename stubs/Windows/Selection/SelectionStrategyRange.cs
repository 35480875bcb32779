// Stand-in for the maker's InfragisticsWPF library (selection): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Selection
{
	/// <summary>
	/// A selection strategy that selects one contiguous range of items from the pivot item.
	/// </summary>
	public class SelectionStrategyRange : SelectionStrategyBase
	{
		/// <summary>
		/// Creates the strategy for the host.
		/// </summary>
		/// <param name="selectionHost">The host whose items are selected.</param>
		public SelectionStrategyRange(ISelectionHost selectionHost)
			: base(selectionHost)
		{
		}

		/// <summary>
		/// Returns true.
		/// </summary>
		public override bool IsMultiSelect
		{
			get { return true; }
		}

		/// <summary>
		/// Returns false.
		/// </summary>
		public override bool IsSingleSelect
		{
			get { return false; }
		}
	}
}
