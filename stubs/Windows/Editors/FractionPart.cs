// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Editors
{
	#region FractionPart

	/// <summary>
	/// The fraction digits of a numeric mask (e.g. the "nn" of "-nnnn.nn"), lined up at the start.
	/// </summary>
	public class FractionPart : EditSection
	{
		#region Constructor

		/// <summary>
		/// Creates a section of the number of fraction digits.
		/// </summary>
		public FractionPart(int digits)
			: base(new string('n', digits), null)
		{
		}

		#endregion //Constructor
	}

	#endregion //FractionPart
}
