// Stand-in for the maker's InfragisticsWPF library (selection): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Selection
{
	/// <summary>
	/// The direction of a scroll operation (auto scrolling while selecting, container generation).
	/// </summary>
	public enum ScrollDirection
	{
		/// <summary>No scrolling.</summary>
		None = 0,

		/// <summary>Towards larger offsets (down or right).</summary>
		Increment = 1,

		/// <summary>Towards smaller offsets (up or left).</summary>
		Decrement = 2,

		/// <summary>Same as <see cref="Increment"/>: forward, towards larger offsets.</summary>
		Forward = Increment,
	}
}
