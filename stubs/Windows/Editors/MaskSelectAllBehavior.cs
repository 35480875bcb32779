// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Editors
{
	#region MaskSelectAllBehavior

	/// <summary>
	/// Determines what 'select all' selects in a masked editor.
	/// </summary>
	public enum MaskSelectAllBehavior
	{
		/// <summary>
		/// All characters, literals and prompt characters too.
		/// </summary>
		SelectAllCharacters
	}

	#endregion //MaskSelectAllBehavior
}
