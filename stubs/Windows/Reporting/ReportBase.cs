// Stand-in for the maker's InfragisticsWPF library (reporting): a small working replacement written from this project's callers.
using System.Collections.ObjectModel;

namespace Infragistics.Windows.Reporting
{
	/// <summary>
	/// A report: its <see cref="ReportSettings"/> and the <see cref="Sections"/> it prints in order.
	/// </summary>
	public class ReportBase
	{
		#region Nested Types

		// keeps each section's Report pointing at the report that holds it
		private class SectionCollection : Collection<ReportSection>
		{
			private ReportBase _report;

			internal SectionCollection(ReportBase report)
			{
				this._report = report;
			}

			protected override void InsertItem(int index, ReportSection item)
			{
				base.InsertItem(index, item);
				item.Report = this._report;
			}

			protected override void SetItem(int index, ReportSection item)
			{
				this[index].Report = null;
				base.SetItem(index, item);
				item.Report = this._report;
			}

			protected override void RemoveItem(int index)
			{
				this[index].Report = null;
				base.RemoveItem(index);
			}

			protected override void ClearItems()
			{
				foreach (ReportSection section in this)
					section.Report = null;

				base.ClearItems();
			}
		}

		#endregion //Nested Types

		#region Member Variables

		private ReportSettings _reportSettings = new ReportSettings();
		private SectionCollection _sections;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates an empty report with default settings.
		/// </summary>
		public ReportBase()
		{
			this._sections = new SectionCollection(this);
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the settings that decide how the sections paginate.
		/// </summary>
		public ReportSettings ReportSettings
		{
			get { return this._reportSettings; }
		}

		/// <summary>
		/// Returns the sections of the report, in print order.
		/// </summary>
		public Collection<ReportSection> Sections
		{
			get { return this._sections; }
		}

		#endregion //Properties
	}
}
