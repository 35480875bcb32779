// Stand-in for the maker's InfragisticsWPF library (controls): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Controls
{
	/// <summary>
	/// How many items of a kind may be selected and how gestures select them.
	/// </summary>
	public enum SelectionType
	{
		/// <summary>Not set: the next setting in the resolution chain decides (in the end Extended).</summary>
		Default,

		/// <summary>Nothing is selected; gestures only activate items.</summary>
		None,

		/// <summary>At most one item is selected.</summary>
		Single,

		/// <summary>Any number of items; shift extends from the pivot item, ctrl adds or removes single items.</summary>
		Extended,

		/// <summary>One contiguous range of items from the pivot item.</summary>
		Range,
	}
}
