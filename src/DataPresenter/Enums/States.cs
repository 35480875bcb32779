using System;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The states of a <see cref="DataPresenterBase"/> that its commands require or rule out (see <see cref="DataPresenterCommands"/>).
	/// </summary>
	[Flags]
	public enum States : long
	{
		/// <summary>
		/// Records, cells or fields are selected.
		/// </summary>
		ItemsSelected = 0x1L,

		/// <summary>
		/// The data presenter shows at least one record.
		/// </summary>
		Records = 0x2L,

		/// <summary>
		/// There is an active record.
		/// </summary>
		Record = 0x4L,

		/// <summary>
		/// The active record shows an expansion indicator.
		/// </summary>
		RecordExpandable = 0x8L,

		/// <summary>
		/// The active record is expanded.
		/// </summary>
		RecordExpanded = 0x10L,

		/// <summary>
		/// The active record is the first one displayed.
		/// </summary>
		RecordFirstDisplayed = 0x20L,

		/// <summary>
		/// The active record is the last one displayed.
		/// </summary>
		RecordLastDisplayed = 0x40L,

		/// <summary>
		/// The active record is the first one overall.
		/// </summary>
		RecordFirstOverall = 0x80L,

		/// <summary>
		/// The active record is the last one overall.
		/// </summary>
		RecordLastOverall = 0x100L,

		/// <summary>
		/// The active record is a group-by record.
		/// </summary>
		GroupByRecord = 0x200L,

		/// <summary>
		/// The active record is an expandable field record.
		/// </summary>
		ExpandableFieldRecord = 0x400L,

		/// <summary>
		/// There is an active cell.
		/// </summary>
		Cell = 0x800L,

		/// <summary>
		/// The active cell is the first one of its record.
		/// </summary>
		CellFirstInRecord = 0x1000L,

		/// <summary>
		/// The active cell is the last one of its record.
		/// </summary>
		CellLastInRecord = 0x2000L,

		/// <summary>
		/// The active cell is the first cell of the first displayed record.
		/// </summary>
		CellFirstDisplayed = 0x4000L,

		/// <summary>
		/// The active cell is the last cell of the last displayed record.
		/// </summary>
		CellLastDisplayed = 0x8000L,

		/// <summary>
		/// The active cell is the first cell of the first record overall.
		/// </summary>
		CellFirstOverall = 0x10000L,

		/// <summary>
		/// The active cell is the last cell of the last record overall.
		/// </summary>
		CellLastOverall = 0x20000L,

		/// <summary>
		/// The records are laid out as a vertical grid (records stacked top to bottom).
		/// </summary>
		NavigationLayoutStyleGridViewVertical = 0x40000L,

		/// <summary>
		/// The records are laid out as a horizontal grid (records side by side).
		/// </summary>
		NavigationLayoutStyleGridViewHorizontal = 0x80000L,

		/// <summary>
		/// The active cell is in edit mode.
		/// </summary>
		IsInEditMode = 0x100000L,

		/// <summary>
		/// Data records are selected.
		/// </summary>
		DataRecordsSelected = 0x200000L,

		/// <summary>
		/// The active record has changes that are not committed.
		/// </summary>
		RecordHasPendingChanges = 0x400000L,

		/// <summary>
		/// The active cell is a filter cell.
		/// </summary>
		FilterCell = 0x800000L,

		/// <summary>
		/// The active filter cell has active filters.
		/// </summary>
		FilterCellHasActiveFilters = 0x1000000L,

		/// <summary>
		/// The active record is a filter record.
		/// </summary>
		FilterRecord = 0x2000000L,

		/// <summary>
		/// The active filter record has active filters.
		/// </summary>
		FilterRecordHasActiveFilters = 0x4000000L,

		/// <summary>
		/// Cells are selected.
		/// </summary>
		CellsSelected = 0x8000000L,

		/// <summary>
		/// The cards are navigated vertically.
		/// </summary>
		NavigationLayoutStyleCardViewVertical = 0x10000000L,

		/// <summary>
		/// The cards are navigated horizontally.
		/// </summary>
		NavigationLayoutStyleCardViewHorizontal = 0x20000000L,

		/// <summary>
		/// An export is in progress.
		/// </summary>
		IsExporting = 0x40000000L,

		/// <summary>
		/// An export is being prepared (not yet exporting).
		/// </summary>
		IsExportingInitializing = 0x80000000L,

		/// <summary>
		/// The editor of the cell in edit mode uses the arrow keys itself.
		/// </summary>
		EditorAcceptsArrowKeys = 0x100000000L,

		/// <summary>
		/// The orientation of the view can be flipped.
		/// </summary>
		CanFlipOrientation = 0x200000000L
	}
}
