using System;
using Infragistics.Windows.Selection;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Implemented by the panels that lay out the records of a view: the data presenter asks them how the records are
	/// laid out, which records are displayed, which record a keyboard navigation leads to, and to scroll records or
	/// cells into view.
	/// </summary>
	internal interface IViewPanel
	{
		/// <summary>
		/// Returns how the panel lays out the records (which keys navigate to the next record).
		/// </summary>
		PanelLayoutStyle LayoutStyle { get; }

		/// <summary>
		/// Scrolls the cell into view (its record must be displayed); returns true if it is in view.
		/// </summary>
		bool EnsureCellIsVisible(Cell cell);

		/// <summary>
		/// Scrolls the record into view; returns true if it is in view.
		/// </summary>
		bool EnsureRecordIsVisible(Record record);

		/// <summary>
		/// Returns the first record of the type (or a derived type) displayed in the panel, or null.
		/// </summary>
		Record GetFirstDisplayedRecord(Type recordType);

		/// <summary>
		/// Returns the first record of the type (or a derived type) of all the records, or null.
		/// </summary>
		Record GetFirstOverallRecord(Type recordType);

		/// <summary>
		/// Returns the last record of the type (or a derived type) displayed in the panel, or null.
		/// </summary>
		Record GetLastDisplayedRecord(Type recordType);

		/// <summary>
		/// Returns the last record of the type (or a derived type) of all the records, or null.
		/// </summary>
		Record GetLastOverallRecord(Type recordType);

		/// <summary>
		/// Returns the record a navigation in the direction leads to from the current record, or null.
		/// </summary>
		Record GetNavigationTargetRecord(Record currentRecord, PanelNavigationDirection navigationDirection, ISelectionHost selectionHost,
			bool shiftKeyDown, bool ctlKeyDown, PanelSiblingNavigationStyle siblingNavigationStyle, Type restrictToRecordType);

		/// <summary>
		/// Called when the data presenter's active record changed.
		/// </summary>
		void OnActiveRecordChanged(Record record);

		/// <summary>
		/// Called when the data presenter's selection changed.
		/// </summary>
		void OnSelectedItemsChanged();

		/// <summary>
		/// Scrolls the records by a page.
		/// </summary>
		void Scroll(PanelNavigationScrollType scrollType);
	}
}
