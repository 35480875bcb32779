namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Implemented by the data presenter for its view panels: the overall scroll position (the flattened index of the
	/// first scrollable record in view) and the records at each position.
	/// </summary>
	internal interface IViewPanelInfo
	{
		/// <summary>
		/// Returns the number of scroll positions of all the records.
		/// </summary>
		int OverallScrollCount { get; }

		/// <summary>
		/// Returns or sets the scroll position of the first scrollable record in view.
		/// </summary>
		int OverallScrollPosition { get; set; }

		/// <summary>
		/// Returns the scroll position of the record.
		/// </summary>
		int GetOverallScrollPositionForRecord(Record record);

		/// <summary>
		/// Returns the record at the scroll position, or null.
		/// </summary>
		Record GetRecordAtOverallScrollPosition(int scrollPosition);

		/// <summary>
		/// Returns false if the records may not be scrolled now (the cell in edit mode could not leave it).
		/// </summary>
		bool IsOkToScroll();

		/// <summary>
		/// Called by a panel when the records it displays changed.
		/// </summary>
		void OnRecordsInViewChanged();
	}
}
