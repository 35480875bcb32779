namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The state of the exports of a <see cref="DataPresenterBase"/> (see <see cref="DataPresenterBase.ExportStatus"/>).
	/// </summary>
	public enum RecordExportStatus
	{
		/// <summary>
		/// No export is running: every operation is allowed.
		/// </summary>
		NotExporting,

		/// <summary>
		/// An export is walking the records: operations that change records are not allowed until it ends.
		/// </summary>
		Exporting,

		/// <summary>
		/// The normal state, the same as <see cref="NotExporting"/>.
		/// </summary>
		Normal = NotExporting
	}
}
