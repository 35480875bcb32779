// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Editors
{
	#region DaySection

	/// <summary>
	/// The day of a date mask ("dd").
	/// </summary>
	public class DaySection : DateTimeSectionBase
	{
		#region Constructor

		/// <summary>
		/// Creates a day section of the number of digits.
		/// </summary>
		public DaySection(int digits)
			: base(digits)
		{
		}

		#endregion //Constructor
	}

	#endregion //DaySection
}
