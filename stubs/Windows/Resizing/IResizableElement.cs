// Stand-in for the maker's InfragisticsWPF library (resizing): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Resizing
{
	/// <summary>
	/// An element that the user can resize with the mouse through a <see cref="ResizeController"/>.
	/// </summary>
	public interface IResizableElement
	{
		/// <summary>
		/// Returns the object the element stands for (e.g. the field or record whose size is changed).
		/// </summary>
		object ResizeContext { get; }
	}
}
