// Stand-in for the maker's Infragistics.Windows.Controls library: a small working replacement written from this project's callers.
namespace Infragistics.Windows.Controls
{
	#region ToolWindowStartupLocation

	/// <summary>
	/// Where a <see cref="ToolWindow"/> appears when it is first shown.
	/// </summary>
	public enum ToolWindowStartupLocation
	{
		/// <summary>At the position set through Left and Top.</summary>
		Manual,

		/// <summary>Centered over the element that owns it.</summary>
		CenterOwner,

		/// <summary>Centered on the screen.</summary>
		CenterScreen,
	}

	#endregion //ToolWindowStartupLocation
}
