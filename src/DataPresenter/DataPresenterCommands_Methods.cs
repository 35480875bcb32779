using System;
using System.Collections.Generic;
using System.Windows.Input;
using Infragistics.Windows.Commands;

namespace Infragistics.Windows.DataPresenter
{
	public partial class DataPresenterCommands
	{
		#region Private Members

		#region GetCommandWrappers

		// The keyboard table of the data presenter. The wrappers are listed in priority order: when a key matches
		// several of them, the first whose states hold and that the data presenter can execute wins (e.g. the
		// arrow keys move the active cell when there is one, else the active record). Each wrapper keeps the
		// minimum and disallowed states of its command and may add its own. Every command that has no key here is
		// appended with its own gestures so that it is bound to the data presenter as well.
		private static CommandWrapper[] GetCommandWrappers()
		{
			List<CommandWrapper> wrappers = new List<CommandWrapper>();

			long cell = (long)States.Cell;
			long record = (long)States.Record;
			long inEditMode = (long)States.IsInEditMode;
			long editorArrows = (long)States.EditorAcceptsArrowKeys;

			// exporting: Escape cancels the export before anything else
			AddWrapper(wrappers, CancelExport, 0, 0, Key.Escape, ModifierKeys.None);

			// edit mode
			AddWrapper(wrappers, EndEditModeAndDiscardChanges, 0, 0, Key.Escape, ModifierKeys.None);
			AddWrapper(wrappers, EndEditModeAndAcceptChanges, 0, 0, Key.Enter, ModifierKeys.None);
			AddWrapper(wrappers, StartEditMode, 0, 0, Key.F2, ModifierKeys.None);
			AddWrapper(wrappers, DiscardChangesToActiveRecord, 0, inEditMode, Key.Escape, ModifierKeys.None);

			// moving the active cell (Ctrl and Shift extend or keep the selection)
			AddWrapperAnyCtrlShift(wrappers, CellAbove, 0, editorArrows, Key.Up);
			AddWrapperAnyCtrlShift(wrappers, CellBelow, 0, editorArrows, Key.Down);
			AddWrapperAnyCtrlShift(wrappers, CellLeft, 0, editorArrows, Key.Left);
			AddWrapperAnyCtrlShift(wrappers, CellRight, 0, editorArrows, Key.Right);
			AddWrapper(wrappers, CellNextByTab, 0, 0, Key.Tab, ModifierKeys.None);
			AddWrapper(wrappers, CellPreviousByTab, 0, 0, Key.Tab, ModifierKeys.Shift);
			AddWrapper(wrappers, CellFirstOverall, cell, inEditMode, Key.Home, ModifierKeys.Control);
			AddWrapper(wrappers, CellFirstOverall, cell, inEditMode, Key.Home, ModifierKeys.Control | ModifierKeys.Shift);
			AddWrapper(wrappers, CellLastOverall, cell, inEditMode, Key.End, ModifierKeys.Control);
			AddWrapper(wrappers, CellLastOverall, cell, inEditMode, Key.End, ModifierKeys.Control | ModifierKeys.Shift);
			AddWrapper(wrappers, CellFirstInRecord, 0, inEditMode, Key.Home, ModifierKeys.None);
			AddWrapper(wrappers, CellFirstInRecord, 0, inEditMode, Key.Home, ModifierKeys.Shift);
			AddWrapper(wrappers, CellLastInRecord, 0, inEditMode, Key.End, ModifierKeys.None);
			AddWrapper(wrappers, CellLastInRecord, 0, inEditMode, Key.End, ModifierKeys.Shift);
			AddWrapperAnyCtrlShift(wrappers, CellPageAbove, 0, inEditMode, Key.PageUp);
			AddWrapperAnyCtrlShift(wrappers, CellPageBelow, 0, inEditMode, Key.PageDown);

			// moving the active record when no cell is active (or the cell can't move any further)
			AddWrapperAnyCtrlShift(wrappers, RecordAbove, 0, editorArrows | inEditMode, Key.Up);
			AddWrapperAnyCtrlShift(wrappers, RecordBelow, 0, editorArrows | inEditMode, Key.Down);
			AddWrapperAnyCtrlShift(wrappers, RecordLeft, 0, editorArrows | inEditMode | cell, Key.Left);
			AddWrapperAnyCtrlShift(wrappers, RecordRight, 0, editorArrows | inEditMode | cell, Key.Right);
			AddWrapperAnyCtrlShift(wrappers, RecordFirstOverall, record, cell, Key.Home);
			AddWrapperAnyCtrlShift(wrappers, RecordLastOverall, record, cell, Key.End);
			AddWrapperAnyCtrlShift(wrappers, RecordPageAbove, 0, cell, Key.PageUp);
			AddWrapperAnyCtrlShift(wrappers, RecordPageBelow, 0, cell, Key.PageDown);

			// expanding and collapsing
			AddWrapper(wrappers, ExpandRecord, 0, inEditMode, Key.Add, ModifierKeys.None);
			AddWrapper(wrappers, CollapseRecord, 0, inEditMode, Key.Subtract, ModifierKeys.None);

			// selection
			AddWrapper(wrappers, ToggleActiveCellSelectionState, 0, 0, Key.Space, ModifierKeys.Control);
			AddWrapper(wrappers, ToggleActiveRecordSelectionState, 0, cell | inEditMode, Key.Space, ModifierKeys.Control);
			AddWrapper(wrappers, ClearAllSelected, 0, inEditMode, Key.Escape, ModifierKeys.None);

			// deleting records and clearing cells
			AddWrapper(wrappers, DeleteSelectedDataRecords, 0, inEditMode, Key.Delete, ModifierKeys.None);
			AddWrapper(wrappers, ClearCellContents, (long)States.CellsSelected, inEditMode, Key.Delete, ModifierKeys.None);

			// clipboard and undo: the editor handles them while a cell is in edit mode
			AddWrapper(wrappers, Cut, 0, inEditMode, null);
			AddWrapper(wrappers, Copy, 0, inEditMode, null);
			AddWrapper(wrappers, Paste, 0, inEditMode, null);
			AddWrapper(wrappers, Undo, 0, inEditMode, null);
			AddWrapper(wrappers, Redo, 0, inEditMode, null);

			// every other command, with its own gestures
			HashSet<RoutedCommand> keyed = new HashSet<RoutedCommand>();

			foreach (CommandWrapper wrapper in wrappers)
				keyed.Add(wrapper.Command);

			foreach (CommandWrapper wrapper in Commands<DataPresenterBase>.GetCommandWrappers())
			{
				if (null != wrapper && !keyed.Contains(wrapper.Command))
					wrappers.Add(wrapper);
			}

			return wrappers.ToArray();
		}

		#endregion // GetCommandWrappers

		#region AddWrapper

		// Adds a wrapper for the key with exactly the given modifiers.
		private static void AddWrapper(List<CommandWrapper> wrappers, RoutedCommand command, long minimumStates, long disallowedStates, Key key, ModifierKeys modifiers)
		{
			InputGestureCollection gestures = new InputGestureCollection();

			gestures.Add(new KeyGesture(key, modifiers));

			AddWrapper(wrappers, command, minimumStates, disallowedStates, gestures);
		}

		// Adds a wrapper for the key alone and with Ctrl and/or Shift (the command looks at the modifiers itself,
		// e.g. to extend the selection).
		private static void AddWrapperAnyCtrlShift(List<CommandWrapper> wrappers, RoutedCommand command, long minimumStates, long disallowedStates, Key key)
		{
			AddWrapper(wrappers, command, minimumStates, disallowedStates, CreateGestureCombinations(key, AllCtrlShiftModifiers));
		}

		// Adds a wrapper that needs the command's own states plus minimumStates and allows none of its own disallowed
		// states nor disallowedStates; null gestures: the command's own gestures.
		private static void AddWrapper(List<CommandWrapper> wrappers, RoutedCommand command, long minimumStates, long disallowedStates, InputGestureCollection gestures)
		{
			if (null == command)
				return;

			IGRoutedCommand igCommand = command as IGRoutedCommand;

			if (null != igCommand)
			{
				minimumStates |= igCommand.MinimumStates;
				disallowedStates |= igCommand.DisallowedStates;
			}

			wrappers.Add(new CommandWrapper(command, minimumStates, disallowedStates, gestures));
		}

		#endregion // AddWrapper

		#endregion // Private Members
	}
}
