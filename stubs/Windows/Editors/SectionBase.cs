// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System;
using System.Text;

namespace Infragistics.Windows.Editors
{
	#region SectionBase

	/// <summary>
	/// A part of the mask of a <see cref="XamMaskedEditor"/> (see <see cref="XamMaskedEditor.Sections"/>): a run of literal
	/// characters or of character positions the user fills in.
	/// </summary>
	public abstract class SectionBase
	{
		#region Member Variables

		private readonly char[] _chars;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates a section of the number of character positions.
		/// </summary>
		protected SectionBase(int length)
		{
			this._chars = new char[Math.Max(0, length)];
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// The number of character positions of the section.
		/// </summary>
		public int Length
		{
			get { return this._chars.Length; }
		}

		/// <summary>
		/// Whether the user fills in the section (false for literals).
		/// </summary>
		public abstract bool IsEditable { get; }

		/// <summary>
		/// Whether the characters the user enters line up at the end of the section (numbers) instead of the start.
		/// </summary>
		public virtual bool IsRightAligned
		{
			get { return false; }
		}

		/// <summary>
		/// Whether no position is filled in.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				if (!this.IsEditable)
					return false;

				foreach (char c in this._chars)
				{
					if (c != '\0')
						return false;
				}

				return true;
			}
		}

		/// <summary>
		/// The characters filled in, without the empty positions.
		/// </summary>
		public string EnteredText
		{
			get
			{
				if (!this.IsEditable)
					return string.Empty;

				StringBuilder sb = new StringBuilder(this._chars.Length);
				foreach (char c in this._chars)
				{
					if (c != '\0')
						sb.Append(c);
				}

				return sb.ToString();
			}
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Whether the character may stand at the position of the section.
		/// </summary>
		public abstract bool IsValidChar(char c, int position);

		/// <summary>
		/// The character as it is stored at the position (e.g. converted to upper case).
		/// </summary>
		internal virtual char ConvertChar(char c, int position)
		{
			return c;
		}

		/// <summary>
		/// Empties every position.
		/// </summary>
		public void Clear()
		{
			for (int i = 0; i < this._chars.Length; i++)
				this._chars[i] = '\0';
		}

		/// <summary>
		/// Fills the section with the entered characters ('\0' for an empty position), aligned as <see cref="IsRightAligned"/> says.
		/// Throws if a character is not valid at its position.
		/// </summary>
		internal void SetEntered(string entered)
		{
			this.Clear();

			if (string.IsNullOrEmpty(entered) || !this.IsEditable)
				return;

			if (entered.Length > this._chars.Length)
				entered = entered.Substring(0, this._chars.Length);

			int offset = this.IsRightAligned ? this._chars.Length - entered.Length : 0;

			for (int i = 0; i < entered.Length; i++)
			{
				char c = entered[i];
				int position = offset + i;

				if (c == '\0')
					continue;

				if (!this.IsValidChar(c, position))
					throw new FormatException(string.Format("'{0}' is not valid at position {1} of a {2}.", c, position + 1, this.GetType().Name));

				this._chars[position] = this.ConvertChar(c, position);
			}
		}

		/// <summary>
		/// The text of the section for the mode: literals only when the mode includes them, the prompt or pad character
		/// for an empty position when the mode asks for it.
		/// </summary>
		public virtual string GetText(MaskMode mode, char promptChar, char padChar)
		{
			StringBuilder sb = new StringBuilder(this._chars.Length);

			for (int i = 0; i < this._chars.Length; i++)
			{
				char c = this._chars[i];

				if (c != '\0')
					sb.Append(c);
				else if (mode == MaskMode.IncludePromptChars || mode == MaskMode.IncludeBoth)
					sb.Append(promptChar);
				else if (mode == MaskMode.IncludeLiteralsWithPadding)
					sb.Append(padChar);
			}

			return sb.ToString();
		}

		/// <summary>
		/// Returns the section's entered text, or its type and length if nothing is entered.
		/// </summary>
		public override string ToString()
		{
			return this.IsEditable && !this.IsEmpty ? this.EnteredText : this.GetType().Name + "[" + this.Length + "]";
		}

		#endregion //Methods
	}

	#endregion //SectionBase
}
