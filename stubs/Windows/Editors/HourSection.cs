// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Editors
{
	#region HourSection

	/// <summary>
	/// The hour of a time mask ("hh").
	/// </summary>
	public class HourSection : DateTimeSectionBase
	{
		#region Constructor

		/// <summary>
		/// Creates a hour section of the number of digits.
		/// </summary>
		public HourSection(int digits)
			: base(digits)
		{
		}

		#endregion //Constructor
	}

	#endregion //HourSection
}
