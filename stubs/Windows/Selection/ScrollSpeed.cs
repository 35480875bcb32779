// Stand-in for the maker's InfragisticsWPF library (selection): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Selection
{
	/// <summary>
	/// How fast an auto scroll proceeds, ordered from slowest to fastest.
	/// </summary>
	public enum ScrollSpeed
	{
		/// <summary>Slowest.</summary>
		Slowest,

		/// <summary>Slower.</summary>
		Slower,

		/// <summary>Slow.</summary>
		Slow,

		/// <summary>Normal.</summary>
		Normal,

		/// <summary>Fast.</summary>
		Fast,

		/// <summary>Faster.</summary>
		Faster,

		/// <summary>Fastest.</summary>
		Fastest,
	}
}
