// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Editors
{
	#region EraDisplayMode

	/// <summary>
	/// Determines whether and how a date editor shows the era of a date.
	/// </summary>
	public enum EraDisplayMode
	{
		/// <summary>
		/// The era is not shown.
		/// </summary>
		None
	}

	#endregion //EraDisplayMode
}
