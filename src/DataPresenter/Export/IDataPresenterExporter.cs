namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Writes the records of a data presenter somewhere (a file, a document ...). An application hands one to
	/// <see cref="DataPresenterBase.Export"/>; the data presenter then walks a copy of itself (a
	/// <see cref="DataPresenterExportControlBase"/>, so that the source's state is left alone) and passes the exporter
	/// each record in display order.
	/// </summary>
	public interface IDataPresenterExporter
	{
		/// <summary>
		/// Called first, with the copy of the data presenter that is exported (its field layouts, fields and records
		/// mirror the source's).
		/// </summary>
		/// <param name="dataPresenter">The copy of the data presenter being exported.</param>
		/// <param name="options">The options of the export, or null.</param>
		void BeginExport(DataPresenterExportControlBase dataPresenter, IExportOptions options);

		/// <summary>
		/// Called for each record to export, parents before their children. Collapsed records and the descendants of
		/// records that aren't expanded are not passed.
		/// </summary>
		/// <param name="record">A record of the copy (see <see cref="Record.GetAssociatedRecord"/> for the source's).</param>
		void ProcessRecord(Record record);

		/// <summary>
		/// Called last, when every record has been passed or the export was canceled.
		/// </summary>
		/// <param name="canceled">True if the export was canceled (or failed) before the last record.</param>
		void EndExport(bool canceled);
	}
}
