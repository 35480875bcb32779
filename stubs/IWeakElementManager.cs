// Stand-in for the maker's Infragistics core library: a small working replacement written from this project's callers.
namespace Infragistics
{
	/// <summary>
	/// Marks an object that keeps the elements it creates through weak references, so that they can be collected when
	/// no longer shown.
	/// </summary>
	public interface IWeakElementManager
	{
	}
}
