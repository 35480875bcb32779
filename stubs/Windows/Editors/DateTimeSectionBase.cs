// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System.Globalization;

namespace Infragistics.Windows.Editors
{
	#region DateTimeSectionBase

	/// <summary>
	/// Base of the sections that hold a part of a date or time as digits (year, month, day, hour, minute, second).
	/// </summary>
	public abstract class DateTimeSectionBase : EditSection
	{
		#region Constructor

		/// <summary>
		/// Creates a section of the number of digits.
		/// </summary>
		protected DateTimeSectionBase(int digits)
			: base(new string('n', digits), null)
		{
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Always true: "5" entered in a two digit section is "05".
		/// </summary>
		public override bool IsRightAligned
		{
			get { return true; }
		}

		/// <summary>
		/// The entered number, or null if nothing is entered.
		/// </summary>
		public int? NumericValue
		{
			get
			{
				string text = this.EnteredText;
				int value;

				if (text.Length == 0 || !int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out value))
					return null;

				return value;
			}
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Fills the section with the number, padded with zeros to its length.
		/// </summary>
		public void SetNumericValue(int value)
		{
			string text = value.ToString(new string('0', this.Length), CultureInfo.InvariantCulture);

			if (text.Length > this.Length)
				text = text.Substring(text.Length - this.Length);

			this.SetEntered(text);
		}

		#endregion //Methods
	}

	#endregion //DateTimeSectionBase
}
