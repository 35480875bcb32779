namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// What a clipboard operation does after an error.
	/// </summary>
	public enum ClipboardErrorAction
	{
		/// <summary>
		/// The value in error is skipped and the operation goes on.
		/// </summary>
		Continue,

		/// <summary>
		/// The cell in error is cleared and the operation goes on.
		/// </summary>
		ClearCellAndContinue,

		/// <summary>
		/// The operation stops; the values already set are kept.
		/// </summary>
		Stop,

		/// <summary>
		/// The operation stops and the values already set are restored.
		/// </summary>
		Revert
	}
}
