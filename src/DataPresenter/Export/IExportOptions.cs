namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The options of an export (see <see cref="DataPresenterBase.Export"/>): which states of the source records the
	/// exported copy leaves out.
	/// </summary>
	public interface IExportOptions
	{
		/// <summary>
		/// True to export every record expanded rather than as expanded as in the source.
		/// </summary>
		bool ExcludeExpandedState { get; }

		/// <summary>
		/// True to export the records that the record filters of the source filter out as well.
		/// </summary>
		bool ExcludeRecordFilters { get; }

		/// <summary>
		/// True to export the records whose Visibility is set in the source as visible.
		/// </summary>
		bool ExcludeRecordVisibility { get; }
	}
}
