// Stand-in for the maker's InfragisticsWPF library (touch scrolling): a small working replacement written from this project's callers.
using System.Windows;

namespace Infragistics.Controls
{
	/// <summary>
	/// A control whose content a <see cref="Infragistics.Windows.TouchScrollHelper"/> scrolls with touch panning.
	/// </summary>
	public interface ISupportScrollHelper
	{
		/// <summary>
		/// Returns the largest horizontal scroll value.
		/// </summary>
		double HorizontalMax { get; }

		/// <summary>
		/// Returns the unit of the horizontal scroll value.
		/// </summary>
		ScrollType HorizontalScrollType { get; }

		/// <summary>
		/// Gets/sets the horizontal scroll value.
		/// </summary>
		double HorizontalValue { get; set; }

		/// <summary>
		/// Returns the largest vertical scroll value.
		/// </summary>
		double VerticalMax { get; }

		/// <summary>
		/// Returns the unit of the vertical scroll value.
		/// </summary>
		ScrollType VerticalScrollType { get; }

		/// <summary>
		/// Gets/sets the vertical scroll value.
		/// </summary>
		double VerticalValue { get; set; }

		/// <summary>
		/// Returns the height of the first item in view (the pan distance of one vertical <see cref="ScrollType.Area"/> step).
		/// </summary>
		double GetFirstItemHeight();

		/// <summary>
		/// Returns the width of the first item in view (the pan distance of one horizontal <see cref="ScrollType.Area"/> step).
		/// </summary>
		double GetFirstItemWidth();

		/// <summary>
		/// Returns the directions a pan starting at the point (over the element) scrolls.
		/// </summary>
		TouchScrollMode GetScrollModeFromPoint(Point point, UIElement elementDirectlyOver);

		/// <summary>
		/// Called when the scroll limits may have changed.
		/// </summary>
		void InvalidateScrollLayout();

		/// <summary>
		/// Called when a pan (including its inertia) has ended.
		/// </summary>
		void OnPanComplete();

		/// <summary>
		/// Called when the touch state changes.
		/// </summary>
		void OnStateChanged(TouchState newState, TouchState oldState);
	}
}
