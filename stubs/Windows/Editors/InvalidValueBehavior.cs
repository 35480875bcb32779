// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Editors
{
	#region InvalidValueBehavior

	/// <summary>
	/// Determines what an editor does when it leaves edit mode with an invalid value.
	/// </summary>
	public enum InvalidValueBehavior
	{
		/// <summary>
		/// The default: edit mode does not end; the editor reports the error.
		/// </summary>
		Default,

		/// <summary>
		/// Edit mode does not end; the invalid text stays without a message.
		/// </summary>
		RetainValue,

		/// <summary>
		/// The value is reverted to the value it had when edit mode started and edit mode ends.
		/// </summary>
		RevertValue
	}

	#endregion //InvalidValueBehavior
}
