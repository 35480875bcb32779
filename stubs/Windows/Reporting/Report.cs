// Stand-in for the maker's InfragisticsWPF library (reporting): a small working replacement written from this project's callers.
// It stands in for the maker's report host: the report that prints a visual implementing IEmbeddedVisualPaginatorFactory
// (a data presenter) through the paginator the visual creates.
using System;
using System.Windows.Documents;
using System.Windows.Media;

namespace Infragistics.Windows.Reporting
{
	/// <summary>
	/// A report of one section: a visual that implements <see cref="IEmbeddedVisualPaginatorFactory"/> (such as a data
	/// presenter), split into pages by the <see cref="IEmbeddedVisualPaginator"/> it creates. Its
	/// <see cref="DocumentPaginator"/> is what <c>PrintDialog.PrintDocument</c> or an XPS document writer prints.
	/// </summary>
	public class Report : ReportBase
	{
		#region Member Variables

		private ReportPaginator _paginator;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates the report of the visual.
		/// </summary>
		/// <param name="visual">The visual to print: it implements <see cref="IEmbeddedVisualPaginatorFactory"/>.</param>
		public Report(Visual visual)
		{
			IEmbeddedVisualPaginatorFactory factory = visual as IEmbeddedVisualPaginatorFactory;

			if (null == factory)
				throw new ArgumentException("The visual doesn't implement IEmbeddedVisualPaginatorFactory.", "visual");

			this._paginator = new ReportPaginator(this, factory);
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the pages of the report (their size is the paginator's <see cref="System.Windows.Documents.DocumentPaginator.PageSize"/>),
		/// for <c>PrintDialog.PrintDocument</c> or an XPS document writer.
		/// </summary>
		public DocumentPaginator DocumentPaginator
		{
			get { return this._paginator; }
		}

		#endregion //Properties
	}
}
