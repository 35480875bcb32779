// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Editors
{
	#region MonthSection

	/// <summary>
	/// The month of a date mask ("mm").
	/// </summary>
	public class MonthSection : DateTimeSectionBase
	{
		#region Constructor

		/// <summary>
		/// Creates a month section of the number of digits.
		/// </summary>
		public MonthSection(int digits)
			: base(digits)
		{
		}

		#endregion //Constructor
	}

	#endregion //MonthSection
}
