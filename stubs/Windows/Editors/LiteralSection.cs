// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Editors
{
	#region LiteralSection

	/// <summary>
	/// Fixed characters of a mask (separators such as '/' or '-') that the user does not type.
	/// </summary>
	public class LiteralSection : SectionBase
	{
		#region Member Variables

		private readonly string _literal;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates a section of the literal text.
		/// </summary>
		public LiteralSection(string literal)
			: base(literal == null ? 0 : literal.Length)
		{
			this._literal = literal ?? string.Empty;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// The literal text.
		/// </summary>
		public string Literal
		{
			get { return this._literal; }
		}

		/// <summary>
		/// Always false: the user does not fill in a literal.
		/// </summary>
		public override bool IsEditable
		{
			get { return false; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Only the literal's own character is valid at a position.
		/// </summary>
		public override bool IsValidChar(char c, int position)
		{
			return position >= 0 && position < this._literal.Length && this._literal[position] == c;
		}

		/// <summary>
		/// The literal, when the mode includes literals; else nothing.
		/// </summary>
		public override string GetText(MaskMode mode, char promptChar, char padChar)
		{
			switch (mode)
			{
				case MaskMode.IncludeLiterals:
				case MaskMode.IncludeBoth:
				case MaskMode.IncludeLiteralsWithPadding:
					return this._literal;
			}

			return string.Empty;
		}

		#endregion //Methods
	}

	#endregion //LiteralSection
}
