// Stand-in for the maker's InfragisticsWPF library (reporting): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Reporting
{
	/// <summary>
	/// An object (such as a data presenter) that creates the paginator that prints it.
	/// </summary>
	public interface IEmbeddedVisualPaginatorFactory
	{
		/// <summary>
		/// Creates the paginator.
		/// </summary>
		IEmbeddedVisualPaginator Create();
	}
}
