namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The copy of a data presenter that an export walks (see <see cref="DataPresenterBase.Export"/>): it is not shown;
	/// it shows its records in a grid view, with the field layouts, fields and record states of its source.
	/// </summary>
	public class DataPresenterExportControl : DataPresenterExportControlBase
	{
		#region Constructor

		/// <summary>
		/// Creates the copy of the source data presenter.
		/// </summary>
		/// <param name="source">The data presenter to copy.</param>
		/// <param name="options">The options of the export, or null.</param>
		internal DataPresenterExportControl(DataPresenterBase source, IExportOptions options)
		{
			this.CurrentViewInternal = new GridView();
			this.InitializeFromSource(source, options);
		}

		#endregion //Constructor
	}
}
