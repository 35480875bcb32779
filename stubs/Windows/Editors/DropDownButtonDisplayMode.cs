// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Editors
{
	#region DropDownButtonDisplayMode

	/// <summary>
	/// Determines when an editor shows its drop down button.
	/// </summary>
	public enum DropDownButtonDisplayMode
	{
		/// <summary>
		/// The button is always shown.
		/// </summary>
		Always,

		/// <summary>
		/// The button is shown while the mouse is over the editor, while it has focus or while it is in edit mode.
		/// </summary>
		MouseOver,

		/// <summary>
		/// The button is shown while the editor has focus or is in edit mode.
		/// </summary>
		Focused
	}

	#endregion //DropDownButtonDisplayMode
}
