// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Editors
{
	#region SpinButtonDisplayMode

	/// <summary>
	/// Determines when a masked editor shows its spin buttons.
	/// </summary>
	public enum SpinButtonDisplayMode
	{
		/// <summary>
		/// The spin buttons are never shown.
		/// </summary>
		Never,

		/// <summary>
		/// The spin buttons are always shown.
		/// </summary>
		Always,

		/// <summary>
		/// The spin buttons are shown while the mouse is over the editor, while it has focus or while it is in edit mode.
		/// </summary>
		MouseOver,

		/// <summary>
		/// The spin buttons are shown while the editor has focus or is in edit mode.
		/// </summary>
		Focused,

		/// <summary>
		/// The spin buttons are shown only while the editor is in edit mode.
		/// </summary>
		OnlyInEditMode
	}

	#endregion //SpinButtonDisplayMode
}
