// Stand-in for the maker's InfragisticsWPF library (layout primitives): a small working replacement written from this project's callers.
namespace Infragistics.Controls.Layouts.Primitives
{
	/// <summary>
	/// A layout item that wraps another and can override its width or height explicitly.
	/// </summary>
	public interface IWrapperLayoutItem : ILayoutItem
	{
		/// <summary>
		/// Returns the wrapped item.
		/// </summary>
		ILayoutItem InnerLayoutItem { get; }

		/// <summary>
		/// Gets/sets the explicit width (null: the wrapped item's own).
		/// </summary>
		double? ExplicitWidth { get; set; }

		/// <summary>
		/// Gets/sets the explicit height (null: the wrapped item's own).
		/// </summary>
		double? ExplicitHeight { get; set; }
	}
}
