// Stand-in for the maker's Infragistics core library: a small working replacement written from this project's callers.
namespace Infragistics
{
	/// <summary>
	/// Marks an object that describes one level of hierarchical data binding (its items may hold child lists that are
	/// bound at the next level).
	/// </summary>
	public interface IHierarchicalBindingPossessor
	{
	}
}
