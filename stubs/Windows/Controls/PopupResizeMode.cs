// Stand-in for the maker's controls library (Infragistics.Windows.Controls): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Controls
{
	#region PopupResizeMode

	/// <summary>
	/// Determines how the user may resize a drop down (e.g. of a <see cref="Infragistics.Windows.Editors.XamComboEditor"/>).
	/// </summary>
	public enum PopupResizeMode
	{
		/// <summary>
		/// The drop down can't be resized.
		/// </summary>
		None,

		/// <summary>
		/// Only the height of the drop down can be changed.
		/// </summary>
		VerticalOnly,

		/// <summary>
		/// The width and the height of the drop down can be changed.
		/// </summary>
		Both
	}

	#endregion //PopupResizeMode
}
