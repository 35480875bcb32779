// Stand-in for the maker's InfragisticsWPF library (selection): a small working replacement written from this project's callers.
using System.Windows;
using System.Windows.Input;

namespace Infragistics.Windows.Selection
{
	/// <summary>
	/// A control whose items are selected through a <see cref="SelectionStrategyBase"/>.
	/// </summary>
	public interface ISelectionHost
	{
		/// <summary>
		/// Returns the element that hosts the selectable items (captures the mouse while selecting).
		/// </summary>
		FrameworkElement RootElement { get; }

		/// <summary>
		/// Activates the item. Returns true if the item is now active.
		/// </summary>
		bool ActivateItem(ISelectableItem item, bool preventScrollItemIntoView);

		/// <summary>
		/// Clears the snapshot taken by <see cref="SnapshotSelection"/>.
		/// </summary>
		void ClearSnapshot();

		/// <summary>
		/// Deselects the item. Returns true if the selection changed.
		/// </summary>
		bool DeselectItem(ISelectableItem item);

		/// <summary>
		/// Deselects the items between the pivot item and the item. Returns true if the selection changed.
		/// </summary>
		bool DeselectRange(ISelectableItem item);

		/// <summary>
		/// Scrolls horizontally one step while a selection is dragged.
		/// </summary>
		void DoAutoScrollHorizontal(ISelectableItem item, ScrollDirection direction, ScrollSpeed speed);

		/// <summary>
		/// Scrolls vertically one step while a selection is dragged.
		/// </summary>
		void DoAutoScrollVertical(ISelectableItem item, ScrollDirection direction, ScrollSpeed speed);

		/// <summary>
		/// Called while a range is dragged so the host can decide whether the range snakes across rows.
		/// </summary>
		void EnterSnakingMode(ISelectableItem item);

		/// <summary>
		/// Returns where and in which directions a drag selection of the item may scroll.
		/// </summary>
		AutoScrollInfo GetAutoScrollInfo(ISelectableItem item);

		/// <summary>
		/// Returns the item of the same kind as the item that is nearest to the mouse.
		/// </summary>
		ISelectableItem GetNearestCompatibleItem(ISelectableItem item, MouseEventArgs e);

		/// <summary>
		/// Returns the pivot (anchor) of range selections for items of the kind of the item.
		/// </summary>
		ISelectableItem GetPivotItem(ISelectableItem item);

		/// <summary>
		/// Returns the strategy that selects the item.
		/// </summary>
		SelectionStrategyBase GetSelectionStrategyForItem(ISelectableItem item);

		/// <summary>
		/// Returns true if the item can join the current selection.
		/// </summary>
		bool IsItemSelectableWithCurrentSelection(ISelectableItem item);

		/// <summary>
		/// Returns true if no more items of the kind of the item may be selected.
		/// </summary>
		bool IsMaxSelectedItemsReached(ISelectableItem item);

		/// <summary>
		/// Called when a drag gesture starts on the item. Returns true if the host started a drag of its own.
		/// </summary>
		bool OnDragStart(ISelectableItem item, MouseEventArgs e);

		/// <summary>
		/// Called while a drag started by <see cref="OnDragStart"/> moves.
		/// </summary>
		void OnDragMove(MouseEventArgs e);

		/// <summary>
		/// Called when a drag started by <see cref="OnDragStart"/> ends.
		/// </summary>
		void OnDragEnd(bool canceled);

		/// <summary>
		/// Called when the mouse button that started a selection is released.
		/// </summary>
		void OnMouseUp(MouseEventArgs e, bool preventScrollItemIntoView);

		/// <summary>
		/// Scrolls the item whose scrolling into view was deferred into view.
		/// </summary>
		void ScrollPendingItemIntoView();

		/// <summary>
		/// Selects the item. Returns true if the selection changed.
		/// </summary>
		bool SelectItem(ISelectableItem item, bool clearExistingSelection);

		/// <summary>
		/// Selects the items between the pivot item and the item. Returns true if the selection changed.
		/// </summary>
		bool SelectRange(ISelectableItem item, bool clearExistingSelection);

		/// <summary>
		/// Makes the item the pivot of range selections.
		/// </summary>
		void SetPivotItem(ISelectableItem item, bool isRangeSelect);

		/// <summary>
		/// Remembers the current selection of the kind of the item so a drag selection adds to it.
		/// </summary>
		void SnapshotSelection(ISelectableItem item);

		/// <summary>
		/// Returns the item that really takes part in selection for the item.
		/// </summary>
		ISelectableItem TranslateItem(ISelectableItem item);
	}
}
