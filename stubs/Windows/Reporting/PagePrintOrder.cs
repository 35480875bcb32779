// Stand-in for the maker's InfragisticsWPF library (reporting): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Reporting
{
	/// <summary>
	/// The order in which the pages of content larger than a page in both directions are printed.
	/// </summary>
	public enum PagePrintOrder
	{
		/// <summary>Across first, then down.</summary>
		Horizontal,

		/// <summary>Down first, then across.</summary>
		Vertical,
	}
}
