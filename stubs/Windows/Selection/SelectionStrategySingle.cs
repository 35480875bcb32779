// Stand-in for the maker's InfragisticsWPF library (selection): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Selection
{
	/// <summary>
	/// A selection strategy that selects at most one item.
	/// </summary>
	public class SelectionStrategySingle : SelectionStrategyBase
	{
		/// <summary>
		/// Creates the strategy for the host.
		/// </summary>
		/// <param name="selectionHost">The host whose items are selected.</param>
		public SelectionStrategySingle(ISelectionHost selectionHost)
			: base(selectionHost)
		{
		}

		/// <summary>
		/// Returns false.
		/// </summary>
		public override bool IsMultiSelect
		{
			get { return false; }
		}

		/// <summary>
		/// Returns true.
		/// </summary>
		public override bool IsSingleSelect
		{
			get { return true; }
		}
	}
}
