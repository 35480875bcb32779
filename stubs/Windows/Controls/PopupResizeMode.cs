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
		None
	}

	#endregion //PopupResizeMode
}
