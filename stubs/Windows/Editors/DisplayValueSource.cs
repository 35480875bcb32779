// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Editors
{
	#region DisplayValueSource

	/// <summary>
	/// Determines what a combo editor shows when it is not in edit mode.
	/// </summary>
	public enum DisplayValueSource
	{
		/// <summary>
		/// The display text of the item that matches the value.
		/// </summary>
		DisplayText,

		/// <summary>
		/// The text of the value itself.
		/// </summary>
		Value
	}

	#endregion //DisplayValueSource
}
