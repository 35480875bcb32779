// Stand-in for the maker's InfragisticsWPF library (layout primitives): a small working replacement written from this project's callers.
using System.Windows;

namespace Infragistics.Controls.Layouts.Primitives
{
	/// <summary>
	/// An item arranged by a <see cref="LayoutManagerBase"/>.
	/// </summary>
	public interface ILayoutItem
	{
		/// <summary>
		/// Returns the largest size the item may be given.
		/// </summary>
		Size MaximumSize { get; }

		/// <summary>
		/// Returns the smallest size the item may be given.
		/// </summary>
		Size MinimumSize { get; }

		/// <summary>
		/// Returns the size the item would like to have.
		/// </summary>
		Size PreferredSize { get; }

		/// <summary>
		/// Returns the visibility of the item; collapsed items take no space.
		/// </summary>
		Visibility Visibility { get; }
	}
}
