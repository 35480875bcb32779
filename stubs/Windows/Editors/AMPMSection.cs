// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Editors
{
	#region AMPMSection

	/// <summary>
	/// The AM/PM designator of a twelve hour time mask ("tt").
	/// </summary>
	public class AMPMSection : EditSection
	{
		#region Constructor

		/// <summary>
		/// Creates a designator section of the number of letters.
		/// </summary>
		public AMPMSection(int length)
			: base(new string('?', length), new string('>', length))
		{
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Whether the entered designator is the PM one (its first letter is 'P', or the culture's PM designator's).
		/// </summary>
		public bool IsPM
		{
			get
			{
				string text = this.EnteredText;
				string pm = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator;

				if (text.Length == 0)
					return false;

				if (!string.IsNullOrEmpty(pm) && char.ToUpper(pm[0]) == text[0])
					return true;

				return text[0] == 'P';
			}
		}

		#endregion //Properties
	}

	#endregion //AMPMSection
}
