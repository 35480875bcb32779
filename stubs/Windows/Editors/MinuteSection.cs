// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Editors
{
	#region MinuteSection

	/// <summary>
	/// The minutes of a time mask ("mm" after the hour).
	/// </summary>
	public class MinuteSection : DateTimeSectionBase
	{
		#region Constructor

		/// <summary>
		/// Creates a minute section of the number of digits.
		/// </summary>
		public MinuteSection(int digits)
			: base(digits)
		{
		}

		#endregion //Constructor
	}

	#endregion //MinuteSection
}
