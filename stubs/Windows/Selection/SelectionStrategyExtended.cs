// Stand-in for the maker's InfragisticsWPF library (selection): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Selection
{
	/// <summary>
	/// A selection strategy that selects any number of items; shift extends from the pivot item, ctrl adds or removes single items.
	/// </summary>
	public class SelectionStrategyExtended : SelectionStrategyBase
	{
		/// <summary>
		/// Creates the strategy for the host.
		/// </summary>
		/// <param name="selectionHost">The host whose items are selected.</param>
		public SelectionStrategyExtended(ISelectionHost selectionHost)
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

		/// <summary>
		/// Returns true: ctrl adds or removes single items.
		/// </summary>
		protected override bool IsDiscontiguousAllowed
		{
			get { return true; }
		}
	}
}
