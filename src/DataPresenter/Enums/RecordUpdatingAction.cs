namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// The stage of a record update reported by the RecordUpdating event.
	/// </summary>
	public enum RecordUpdatingAction
	{
		/// <summary>
		/// Right before the update is executed.
		/// </summary>
		Begin,

		/// <summary>
		/// After the update was executed.
		/// </summary>
		End
	}
}
