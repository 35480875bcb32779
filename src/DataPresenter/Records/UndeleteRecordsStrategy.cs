using System.Collections.Generic;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Undeletes records for the undo history of a <see cref="DataPresenterBase"/>: the application recreates the
	/// data items of deleted records. It is handed in through <see cref="Events.RecordsDeletingEventArgs.UndeleteStrategy"/>.
	/// </summary>
	public abstract partial class UndeleteRecordsStrategy
	{
		#region Properties

		#region RestoreDescendantActions

		/// <summary>
		/// Returns whether the undo actions that involve descendants of the deleted records are restored with them
		/// (the strategy then also recreates those descendants, see <see cref="ProvideDescendantMapping"/>).
		/// </summary>
		public abstract bool RestoreDescendantActions
		{
			get;
		}

		#endregion //RestoreDescendantActions

		#endregion //Properties

		#region Methods

		#region CanUndelete

		/// <summary>
		/// Returns whether the deleted records can be undeleted.
		/// </summary>
		/// <param name="oldRecords">The information on the deleted records.</param>
		public abstract bool CanUndelete(IList<RecordInfo> oldRecords);

		#endregion //CanUndelete

		#region ProcessUndeletedRecords

		/// <summary>
		/// Called after the records were undeleted, with the new records of the recreated data items.
		/// </summary>
		/// <param name="undeletedRecords">The new records.</param>
		public abstract void ProcessUndeletedRecords(IList<DataRecord> undeletedRecords);

		#endregion //ProcessUndeletedRecords

		#region ProvideDescendantMapping

		/// <summary>
		/// Returns, for deleted descendant records, the data items that recreate them in their new parent's list
		/// (null or empty when they were not recreated).
		/// </summary>
		/// <param name="oldRecords">The information on the deleted descendants of one expandable field of an undeleted record.</param>
		public abstract IDictionary<RecordInfo, object> ProvideDescendantMapping(IList<RecordInfo> oldRecords);

		#endregion //ProvideDescendantMapping

		#region Undelete

		/// <summary>
		/// Recreates the data items of the deleted records in their lists and returns the new data item of each record.
		/// </summary>
		/// <param name="oldRecords">The information on the deleted records.</param>
		/// <returns>The new data items by record information (records left out are not undeleted).</returns>
		public abstract IDictionary<RecordInfo, object> Undelete(IList<RecordInfo> oldRecords);

		#endregion //Undelete

		#endregion //Methods
	}
}
