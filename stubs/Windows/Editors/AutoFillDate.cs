// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Editors
{
	#region AutoFillDate

	/// <summary>
	/// Determines which parts of a partially entered date the masked editor fills in from today's date.
	/// </summary>
	public enum AutoFillDate
	{
		/// <summary>
		/// Nothing is filled in: a partial date is invalid.
		/// </summary>
		None,

		/// <summary>
		/// A missing year is taken from today's date.
		/// </summary>
		Year,

		/// <summary>
		/// A missing month and year are taken from today's date.
		/// </summary>
		MonthAndYear
	}

	#endregion //AutoFillDate
}
