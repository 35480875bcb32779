using System;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Kinds of customizations of a field layout, combined as flags (saved and loaded customizations, undo actions that they invalidate).
	/// </summary>
	[Flags]
	public enum CustomizationType
	{
		/// <summary>
		/// No customization.
		/// </summary>
		None = 0,

		/// <summary>
		/// The widths and heights of the fields.
		/// </summary>
		FieldExtent = 0x1,

		/// <summary>
		/// Same as FieldExtent.
		/// </summary>
		Widths = FieldExtent,

		/// <summary>
		/// The positions, fixed state and visibility of the fields.
		/// </summary>
		FieldPosition = 0x2,

		/// <summary>
		/// Same as FieldPosition.
		/// </summary>
		FieldPositions = FieldPosition,

		/// <summary>
		/// The sorted and grouped fields.
		/// </summary>
		GroupingAndSorting = 0x4,

		/// <summary>
		/// Same as GroupingAndSorting.
		/// </summary>
		Sorts = GroupingAndSorting,

		/// <summary>
		/// The record filters.
		/// </summary>
		RecordFilters = 0x8,

		/// <summary>
		/// Same as RecordFilters.
		/// </summary>
		Filters = RecordFilters,

		/// <summary>
		/// The cross field record filters.
		/// </summary>
		CrossFieldRecordFilters = 0x10,

		/// <summary>
		/// Same as CrossFieldRecordFilters.
		/// </summary>
		CrossFieldFilters = CrossFieldRecordFilters,

		/// <summary>
		/// The summary definitions.
		/// </summary>
		Summaries = 0x20,

		/// <summary>
		/// Same as Summaries.
		/// </summary>
		SummaryDefinitions = Summaries,

		/// <summary>
		/// The calculation settings (formulas).
		/// </summary>
		Calculations = 0x40
	}
}
