namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// An exporter that may be driven asynchronously (see <see cref="DataPresenterBase.ExportAsync(IDataPresenterExporterAsync, IExportOptions, bool)"/>):
	/// the records are passed a slice at a time from the dispatcher, so the application stays responsive, and the export
	/// can be canceled (see <see cref="DataPresenterBase.CancelExport"/>), in which case
	/// <see cref="IDataPresenterExporter.EndExport"/> is called with true.
	/// </summary>
	public interface IDataPresenterExporterAsync : IDataPresenterExporter
	{
	}
}
