namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Operations the user may perform (undo, permission checks).
	/// </summary>
	public enum UIOperation
	{
		/// <summary>
		/// Editing a cell.
		/// </summary>
		Edit,

		/// <summary>
		/// Clearing cell contents.
		/// </summary>
		ClearCellContents,

		/// <summary>
		/// Pasting.
		/// </summary>
		Paste,

		/// <summary>
		/// Deleting records.
		/// </summary>
		DeleteRecord,

		/// <summary>
		/// Undoing or redoing.
		/// </summary>
		Undo,

		/// <summary>
		/// Auto sizing fields.
		/// </summary>
		FieldAutoSizing,

		/// <summary>
		/// Fixing fields.
		/// </summary>
		FieldFixing,

		/// <summary>
		/// Grouping by fields.
		/// </summary>
		FieldGrouping,

		/// <summary>
		/// Moving fields.
		/// </summary>
		FieldMoving,

		/// <summary>
		/// Resizing fields.
		/// </summary>
		FieldResizing,

		/// <summary>
		/// Sorting fields.
		/// </summary>
		FieldSorting,

		/// <summary>
		/// Changing field summaries.
		/// </summary>
		FieldSummaries,

		/// <summary>
		/// Hiding or showing fields.
		/// </summary>
		FieldVisibility,

		/// <summary>
		/// Expanding or collapsing records.
		/// </summary>
		RecordExpandCollapse,

		/// <summary>
		/// Filtering records.
		/// </summary>
		RecordFiltering,

		/// <summary>
		/// Fixing records.
		/// </summary>
		RecordFixing,

		/// <summary>
		/// Resizing records.
		/// </summary>
		RecordResizing
	}
}
