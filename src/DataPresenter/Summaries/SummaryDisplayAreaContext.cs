using System.Collections.Generic;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Where summary results are displayed, and which of the results of a record collection are displayed there.
	/// </summary>
	/// <remarks>
	/// <para class="body">The summary records of the groups and the descriptions of the group-by records use
	/// <see cref="InGroupByRecordsSummariesContext"/>, the summary record of the top level records
	/// <see cref="TopLevelSummariesContext"/>: each shows the results of the visible summary definitions whose source
	/// field exists in the field layout and displays them in its area (<see cref="Field.SummaryDisplayAreaResolved"/>).
	/// The context also keys the caches of the summary cells of summary records.</para>
	/// </remarks>
	/// <seealso cref="SummaryRecord"/>
	/// <seealso cref="SummaryResult"/>
	internal class SummaryDisplayAreaContext
	{
		#region Member Variables

		/// <summary>
		/// The context of the summaries of the records of a group: in the group's summary record and in the description
		/// of its group-by record.
		/// </summary>
		internal static readonly SummaryDisplayAreaContext InGroupByRecordsSummariesContext = new SummaryDisplayAreaContext(SummaryDisplayAreas.InGroupByRecords);

		/// <summary>
		/// The context of the summaries of the top level records of a record manager, in its summary record.
		/// </summary>
		internal static readonly SummaryDisplayAreaContext TopLevelSummariesContext = new SummaryDisplayAreaContext(SummaryDisplayAreas.TopLevel);

		private SummaryDisplayAreas _area;

		#endregion //Member Variables

		#region Constructor

		private SummaryDisplayAreaContext(SummaryDisplayAreas area)
		{
			this._area = area;
		}

		#endregion //Constructor

		#region Methods

		#region Filter

		/// <summary>
		/// Returns the results, among the specified ones, that are displayed in this context.
		/// </summary>
		/// <param name="results">The results of a record collection.</param>
		internal IEnumerable<SummaryResult> Filter(IEnumerable<SummaryResult> results)
		{
			foreach (SummaryResult result in results)
			{
				Field field = result.SourceField;

				if (result.SummaryDefinition.IsVisible && null != field && 0 != (field.SummaryDisplayAreaResolved & this._area))
					yield return result;
			}
		}

		#endregion //Filter

		#endregion //Methods
	}
}
