// Stand-in for the maker's Infragistics core library: a small working replacement written from this project's callers.
namespace Infragistics
{
	/// <summary>
	/// Implemented by a control that moves focus between its own parts on Tab before focus leaves it.
	/// </summary>
	public interface IComplexFocusableControl
	{
		/// <summary>
		/// Moves focus to the next (or previous) part inside the control; returns false when focus should leave the control.
		/// </summary>
		/// <param name="previous">True for Shift+Tab.</param>
		bool CanTabInternally(bool previous);
	}
}
