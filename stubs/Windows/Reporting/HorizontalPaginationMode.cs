// Stand-in for the maker's InfragisticsWPF library (reporting): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Reporting
{
	/// <summary>
	/// What happens to content wider than a page.
	/// </summary>
	public enum HorizontalPaginationMode
	{
		/// <summary>The content continues on further pages, laid side by side like tiles.</summary>
		Mosaic,

		/// <summary>The content is scaled down to the page width.</summary>
		Scale,
	}
}
