// Stand-in for the maker's InfragisticsWPF library (scrolling): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Scrolling
{
	/// <summary>
	/// A control registered with <see cref="DeferredScrollService"/> whose scrolling panel may defer thumb scrolling.
	/// </summary>
	public interface IDeferredScrollHost
	{
		/// <summary>
		/// Returns the panel that currently scrolls the host's items, or null.
		/// </summary>
		IDeferredScrollPanel ScrollPanel { get; }
	}
}
