namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Which clipboard operations the user may perform on cells and records.
	/// </summary>
	public enum AllowClipboardOperations
	{
		/// <summary>
		/// No clipboard operation is allowed.
		/// </summary>
		None
	}
}
