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
		Never
	}

	#endregion //SpinButtonDisplayMode
}
