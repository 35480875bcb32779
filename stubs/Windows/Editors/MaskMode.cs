// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Editors
{
	#region MaskMode

	/// <summary>
	/// Determines which characters of a masked text are included (in the value, the display or the clipboard).
	/// </summary>
	public enum MaskMode
	{
		/// <summary>
		/// Only the characters the user entered: no literals, no prompt characters.
		/// </summary>
		Raw,

		/// <summary>
		/// The entered characters and the mask's literals.
		/// </summary>
		IncludeLiterals,

		/// <summary>
		/// The entered characters, with the prompt character in every empty position.
		/// </summary>
		IncludePromptChars,

		/// <summary>
		/// The entered characters, the literals and the prompt characters.
		/// </summary>
		IncludeBoth,

		/// <summary>
		/// The entered characters and the literals, with the pad character in every empty position.
		/// </summary>
		IncludeLiteralsWithPadding
	}

	#endregion //MaskMode
}
