// Stand-in for the maker's InfragisticsWPF library (selection): a small working replacement written from this project's callers.
using System.Windows.Input;

namespace Infragistics.Windows.Selection
{
	/// <summary>
	/// Lets a host adjust the auto scroll decision made while the mouse drags a selection.
	/// </summary>
	/// <param name="isHorizontal">True when the horizontal direction is evaluated, false for the vertical.</param>
	/// <param name="mouseArgs">The mouse event that triggered the evaluation.</param>
	/// <param name="item">The item being selected (the pivot side of the drag).</param>
	/// <param name="scrollDirection">The direction chosen so far (null when no scrolling was decided); may be changed.</param>
	/// <param name="timerInterval">The interval in milliseconds between two scroll steps; may be changed.</param>
	public delegate void AdjustScrollInfoCallback(bool isHorizontal, MouseEventArgs mouseArgs, ISelectableItem item, ref ScrollDirection? scrollDirection, ref double timerInterval);
}
