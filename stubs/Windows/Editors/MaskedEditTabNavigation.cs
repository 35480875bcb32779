// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Editors
{
	#region MaskedEditTabNavigation

	/// <summary>
	/// Determines where the Tab key moves within a masked editor.
	/// </summary>
	public enum MaskedEditTabNavigation
	{
		/// <summary>
		/// Tab moves the focus to the next control.
		/// </summary>
		NextControl
	}

	#endregion //MaskedEditTabNavigation
}
