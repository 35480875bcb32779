// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Editors
{
	#region SecondSection

	/// <summary>
	/// The seconds of a time mask ("ss").
	/// </summary>
	public class SecondSection : DateTimeSectionBase
	{
		#region Constructor

		/// <summary>
		/// Creates a second section of the number of digits.
		/// </summary>
		public SecondSection(int digits)
			: base(digits)
		{
		}

		#endregion //Constructor
	}

	#endregion //SecondSection
}
