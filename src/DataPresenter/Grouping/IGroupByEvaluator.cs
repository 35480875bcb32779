using System.Collections;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Decides how the records are grouped by a field: which records belong to the same group and in which order the
	/// records (and so the groups) are sorted.
	/// </summary>
	/// <remarks>
	/// <para class="body">An evaluator may be set with <see cref="FieldSettings.GroupByEvaluator"/>; otherwise the
	/// <see cref="GroupByEvaluatorFactory"/> creates one for the field's <see cref="Field.GroupByModeResolved"/>.</para>
	/// </remarks>
	/// <seealso cref="Field.GroupByEvaluatorResolved"/>
	/// <seealso cref="GroupByEvaluatorFactory"/>
	public interface IGroupByEvaluator
	{
		/// <summary>
		/// Returns true if the record belongs to the group of the group-by record.
		/// </summary>
		/// <param name="groupByRecord">The group-by record of the group; its <see cref="GroupByRecord.Value"/> is the value of the group's first record.</param>
		/// <param name="record">The data record to test.</param>
		bool DoesGroupContainRecord(GroupByRecord groupByRecord, DataRecord record);

		/// <summary>
		/// Returns the comparer that sorts the records so that the records of a group follow each other; it compares the
		/// <see cref="Cell"/> objects of the grouped field.
		/// </summary>
		IComparer SortComparer { get; }
	}
}
