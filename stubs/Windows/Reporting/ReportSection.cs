// Stand-in for the maker's InfragisticsWPF library (reporting): a small working replacement written from this project's callers.
using System;

namespace Infragistics.Windows.Reporting
{
	/// <summary>
	/// A part of a <see cref="ReportBase"/> whose content an <see cref="IEmbeddedVisualPaginator"/> splits into pages;
	/// the paginator reads the settings of the section's <see cref="Report"/>.
	/// </summary>
	public class ReportSection
	{
		#region Member Variables

		private ReportBase _report;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates a section of the report.
		/// </summary>
		/// <param name="report">The report that holds the section.</param>
		public ReportSection(ReportBase report)
		{
			if (report == null)
				throw new ArgumentNullException("report");

			this._report = report;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the report that holds the section.
		/// </summary>
		public ReportBase Report
		{
			get { return this._report; }
		}

		#endregion //Properties
	}
}
