// Stand-in for the maker's Infragistics.Windows.Controls library: a small working replacement written from this project's callers.
namespace Infragistics.Windows.Controls
{
	#region SortStatus

	/// <summary>
	/// The sort state of a field.
	/// </summary>
	public enum SortStatus
	{
		/// <summary>Not sorted.</summary>
		NotSorted = 0,

		/// <summary>Not sorted (same as <see cref="NotSorted"/>).</summary>
		None = NotSorted,

		/// <summary>Sorted in ascending order.</summary>
		Ascending = 1,

		/// <summary>Sorted in descending order.</summary>
		Descending = 2,
	}

	#endregion //SortStatus
}
