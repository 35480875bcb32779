// Stand-in for the maker's InfragisticsWPF library (reporting): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Reporting
{
	/// <summary>
	/// A report: the <see cref="ReportSettings"/> that decide how its sections paginate.
	/// </summary>
	public class ReportBase
	{
		#region Member Variables

		private ReportSettings _reportSettings = new ReportSettings();

		#endregion //Member Variables

		#region Properties

		/// <summary>
		/// Returns the settings that decide how the sections paginate.
		/// </summary>
		public ReportSettings ReportSettings
		{
			get { return this._reportSettings; }
		}

		#endregion //Properties
	}
}
