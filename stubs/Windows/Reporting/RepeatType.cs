// Stand-in for the maker's InfragisticsWPF library (reporting): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Reporting
{
	/// <summary>
	/// When repeated content (such as column headers) is printed again.
	/// </summary>
	public enum RepeatType
	{
		/// <summary>Only where it first occurs.</summary>
		FirstOccurrence,

		/// <summary>At the top of each page.</summary>
		PageBreak,

		/// <summary>Each time the nesting level of the printed records changes.</summary>
		LevelChange,
	}
}
