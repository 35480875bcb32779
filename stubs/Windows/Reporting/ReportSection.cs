// Stand-in for the maker's InfragisticsWPF library (reporting): a small working replacement written from this project's callers.
using System;

namespace Infragistics.Windows.Reporting
{
	/// <summary>
	/// A part of a <see cref="ReportBase"/> whose content an <see cref="IEmbeddedVisualPaginator"/> (created by the
	/// section's source) splits into pages.
	/// </summary>
	public class ReportSection
	{
		#region Member Variables

		private ReportBase _report;
		private IEmbeddedVisualPaginatorFactory _source;
		private IEmbeddedVisualPaginator _paginator;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates a section that prints the source.
		/// </summary>
		/// <param name="source">The object whose paginator produces the section's pages.</param>
		public ReportSection(IEmbeddedVisualPaginatorFactory source)
		{
			if (source == null)
				throw new ArgumentNullException("source");

			this._source = source;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the report that holds the section (null until the section is added to a report).
		/// </summary>
		public ReportBase Report
		{
			get { return this._report; }
			internal set { this._report = value; }
		}

		/// <summary>
		/// Returns the object printed by the section.
		/// </summary>
		public IEmbeddedVisualPaginatorFactory Source
		{
			get { return this._source; }
		}

		/// <summary>
		/// Returns the paginator of a pagination in progress, or null.
		/// </summary>
		public IEmbeddedVisualPaginator Paginator
		{
			get { return this._paginator; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Creates the paginator from the source and starts paginating at the first page.
		/// </summary>
		public IEmbeddedVisualPaginator BeginPagination()
		{
			if (this._paginator != null)
				this.EndPagination();

			this._paginator = this._source.Create();

			if (this._paginator != null)
				this._paginator.BeginPagination(this);

			return this._paginator;
		}

		/// <summary>
		/// Moves to the next page. Returns false when the content ends (or no pagination is in progress).
		/// </summary>
		public bool MoveToNextPage()
		{
			return this._paginator != null && this._paginator.MoveToNextPage();
		}

		/// <summary>
		/// Ends the pagination in progress.
		/// </summary>
		public void EndPagination()
		{
			IEmbeddedVisualPaginator paginator = this._paginator;

			this._paginator = null;

			if (paginator != null)
				paginator.EndPagination();
		}

		#endregion //Methods
	}
}
