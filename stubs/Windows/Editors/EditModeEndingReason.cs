// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Editors
{
	#region EditModeEndingReason

	/// <summary>
	/// Tells why an editor leaves edit mode.
	/// </summary>
	public enum EditModeEndingReason
	{
		/// <summary>
		/// Edit mode ends for any other reason, e.g. a call to EndEditMode.
		/// </summary>
		Other,

		/// <summary>
		/// The editor lost the keyboard focus.
		/// </summary>
		LostFocus,

		/// <summary>
		/// The user accepted the edit (Enter key).
		/// </summary>
		AcceptedByUser,

		/// <summary>
		/// The user cancelled the edit (Escape key).
		/// </summary>
		CancelledByUser
	}

	#endregion //EditModeEndingReason
}
