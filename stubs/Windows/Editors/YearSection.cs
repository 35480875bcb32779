// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Editors
{
	#region YearSection

	/// <summary>
	/// The year of a date mask ("yyyy" or "yy").
	/// </summary>
	public class YearSection : DateTimeSectionBase
	{
		#region Constructor

		/// <summary>
		/// Creates a year section of the number of digits.
		/// </summary>
		public YearSection(int digits)
			: base(digits)
		{
		}

		#endregion //Constructor
	}

	#endregion //YearSection
}
