namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The panel of the report views (<see cref="TabularReportView"/>, <see cref="TreeReportView"/>): it lays the
	/// records out page by page as <see cref="TabularReportViewPanelBase"/> does.
	/// </summary>
	public sealed class TabularReportViewPanel : TabularReportViewPanelBase
	{
		/// <summary>
		/// Initializes a new <see cref="TabularReportViewPanel"/>.
		/// </summary>
		public TabularReportViewPanel()
		{
		}
	}
}
