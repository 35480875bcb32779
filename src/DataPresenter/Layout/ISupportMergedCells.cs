using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Implemented by the panels that show merged cells over their records (through a <see cref="MergedCellOverlayPanel"/>).
	/// </summary>
	internal interface ISupportMergedCells
	{
		/// <summary>
		/// Called after the panel that holds the records has been arranged.
		/// </summary>
		/// <param name="finalSize">The size the panel was arranged in.</param>
		void OnMainPanelArranged(Size finalSize);

		/// <summary>
		/// Called after a data record has been measured, so its cells can take part in the merged cells.
		/// </summary>
		/// <param name="dr">The measured record.</param>
		void OnDataRecordMeasured(DataRecord dr);
	}
}
