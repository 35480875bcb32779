using System;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Which clipboard operations the user may perform on cells and records.
	/// </summary>
	[Flags]
	public enum AllowClipboardOperations
	{
		/// <summary>
		/// No clipboard operation is allowed.
		/// </summary>
		None = 0,

		/// <summary>
		/// The selected cells may be copied to the clipboard.
		/// </summary>
		Copy = 1,

		/// <summary>
		/// The selected cells may be cut: copied to the clipboard, then cleared.
		/// </summary>
		Cut = 2,

		/// <summary>
		/// The clipboard's contents may be pasted into the cells.
		/// </summary>
		Paste = 4,

		/// <summary>
		/// The contents of the selected cells may be cleared.
		/// </summary>
		ClearContents = 8
	}
}
