namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// When the changes of a record are committed to the data source.
	/// </summary>
	public enum UpdateMode
	{
		/// <summary>
		/// When a cell value changes.
		/// </summary>
		OnCellChange,

		/// <summary>
		/// When a cell value changes or the data presenter loses focus.
		/// </summary>
		OnCellChangeOrLostFocus,

		/// <summary>
		/// When the active record changes.
		/// </summary>
		OnRecordChange,

		/// <summary>
		/// When the active record changes or the data presenter loses focus.
		/// </summary>
		OnRecordChangeOrLostFocus,

		/// <summary>
		/// Only when the update is requested.
		/// </summary>
		OnUpdate
	}
}
