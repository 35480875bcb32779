// Stand-in for the maker's InfragisticsWPF library (helpers): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Helpers
{
	/// <summary>
	/// Marks an object that is a child of a layout (such as a field layout within the layouts of a data presenter).
	/// It declares no members: it only tags the object's role.
	/// </summary>
	public interface ILayoutChild
	{
	}
}
