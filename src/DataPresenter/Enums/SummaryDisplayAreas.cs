using System;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Where the results of a field's summaries are displayed.
	/// </summary>
	/// <seealso cref="FieldSettings.SummaryDisplayArea"/>
	[Flags]
	public enum SummaryDisplayAreas
	{
		/// <summary>
		/// In the summary record below the top level records of the record manager: the results over all its records.
		/// </summary>
		TopLevel = 1,

		/// <summary>
		/// In the summary record below the data records of each group and in the description of its group-by record:
		/// the results over the records of the group.
		/// </summary>
		InGroupByRecords = 2
	}
}
