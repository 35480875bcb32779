// Stand-in for the maker's InfragisticsWPF library (reporting): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Reporting
{
	/// <summary>
	/// A visual that splits its content into printed pages, one page at a time.
	/// </summary>
	public interface IEmbeddedVisualPaginator
	{
		/// <summary>
		/// Starts paginating for the section and moves to the first page.
		/// </summary>
		void BeginPagination(ReportSection section);

		/// <summary>
		/// Returns the data item shown at the top of the current page.
		/// </summary>
		object CurrentPageDataContext { get; }

		/// <summary>
		/// Returns the current position (a copy that can be passed to <see cref="MoveToPosition"/>).
		/// </summary>
		PagePosition CurrentPagePosition { get; }

		/// <summary>
		/// Returns the estimated number of pages.
		/// </summary>
		int EstimatedPageCount { get; }

		/// <summary>
		/// Returns the number of the logical page (a page of content before it is split across page widths).
		/// </summary>
		int LogicalPageNumber { get; }

		/// <summary>
		/// Returns the number of the part of the logical page that the current page shows.
		/// </summary>
		int LogicalPagePartNumber { get; }

		/// <summary>
		/// Ends the pagination.
		/// </summary>
		void EndPagination();

		/// <summary>
		/// Moves to the next page. Returns false when there is none.
		/// </summary>
		bool MoveToNextPage();

		/// <summary>
		/// Moves to the position. Returns false if that is not possible.
		/// </summary>
		bool MoveToPosition(PagePosition pagePosition);
	}
}
