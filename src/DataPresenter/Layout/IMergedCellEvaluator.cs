namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Decides whether the cells of a field in two adjacent records are merged into one merged cell and which value the
	/// merged cell shows.
	/// </summary>
	/// <seealso cref="FieldSettings.MergedCellEvaluator"/>
	/// <seealso cref="FieldSettings.MergedCellMode"/>
	public interface IMergedCellEvaluator
	{
		/// <summary>
		/// Returns true if the cells of the field in the two adjacent records should be merged.
		/// </summary>
		/// <param name="record1">The first record.</param>
		/// <param name="record2">The record that follows it.</param>
		/// <param name="field">The field whose cells are compared.</param>
		bool ShouldCellsBeMerged(DataRecord record1, DataRecord record2, Field field);

		/// <summary>
		/// Returns the value the merged cell that starts with the record's cell shows.
		/// </summary>
		/// <param name="record">The first record of the merged cell.</param>
		/// <param name="field">The field of the merged cell.</param>
		object GetMergedCellValue(DataRecord record, Field field);
	}
}
