// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Editors
{
	#region NumberSection

	/// <summary>
	/// The integer digits of a numeric mask (e.g. the "nnnn" of "-nnnn.nn"), lined up at the end; may hold a sign.
	/// </summary>
	public class NumberSection : EditSection
	{
		#region Member Variables

		private readonly bool _allowsSign;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates a section of the number of digits; with allowsSign one more position holds a '-'.
		/// </summary>
		public NumberSection(int digits, bool allowsSign)
			: base(new string('n', digits + (allowsSign ? 1 : 0)), null)
		{
			this._allowsSign = allowsSign;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Whether the number may be negative.
		/// </summary>
		public bool AllowsSign
		{
			get { return this._allowsSign; }
		}

		/// <summary>
		/// Always true: digits line up at the end.
		/// </summary>
		public override bool IsRightAligned
		{
			get { return true; }
		}

		/// <summary>
		/// Whether the entered number is negative.
		/// </summary>
		public bool IsNegative
		{
			get { return this._allowsSign && this.EnteredText.IndexOf('-') >= 0; }
		}

		/// <summary>
		/// The entered digits without the sign.
		/// </summary>
		public string Digits
		{
			get { return this.EnteredText.Replace("-", string.Empty).Replace("+", string.Empty); }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// A digit, or a sign where the section allows it.
		/// </summary>
		public override bool IsValidChar(char c, int position)
		{
			if (position < 0 || position >= this.Length)
				return false;

			return char.IsDigit(c) || (this._allowsSign && (c == '-' || c == '+'));
		}

		#endregion //Methods
	}

	#endregion //NumberSection
}
