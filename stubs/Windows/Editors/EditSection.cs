// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System;

namespace Infragistics.Windows.Editors
{
	#region EditSection

	/// <summary>
	/// A run of positions of a mask that the user fills in, each with its placeholder character: '9' or 'n' a digit,
	/// '#' a digit, space or sign, 'A' or 'a' a letter or digit, '?' or 'L' a letter, '&amp;' or 'C' any character.
	/// '&gt;' and '&lt;' before placeholders in the mask convert what follows to upper or lower case.
	/// </summary>
	public class EditSection : SectionBase
	{
		#region Member Variables

		private readonly string _placeholders;
		private readonly string _caseModes;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates a section of the placeholder characters; caseModes has for each position '&gt;' (upper), '&lt;' (lower) or ' ' (as typed).
		/// </summary>
		public EditSection(string placeholders, string caseModes)
			: base(placeholders == null ? 0 : placeholders.Length)
		{
			this._placeholders = placeholders ?? string.Empty;
			this._caseModes = caseModes != null && caseModes.Length == this._placeholders.Length ? caseModes : new string(' ', this._placeholders.Length);
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Always true.
		/// </summary>
		public override bool IsEditable
		{
			get { return true; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Whether the character fits the placeholder of the position.
		/// </summary>
		public override bool IsValidChar(char c, int position)
		{
			if (position < 0 || position >= this._placeholders.Length)
				return false;

			switch (this._placeholders[position])
			{
				case '9':
				case 'n':
					return char.IsDigit(c);
				case '#':
					return char.IsDigit(c) || c == ' ' || c == '+' || c == '-';
				case 'A':
				case 'a':
					return char.IsLetterOrDigit(c);
				case '?':
				case 'L':
					return char.IsLetter(c);
				case '&':
				case 'C':
					return !char.IsControl(c);
			}

			return false;
		}

		internal override char ConvertChar(char c, int position)
		{
			switch (this._caseModes[position])
			{
				case '>':
					return char.ToUpper(c);
				case '<':
					return char.ToLower(c);
			}

			return c;
		}

		#endregion //Methods
	}

	#endregion //EditSection
}
