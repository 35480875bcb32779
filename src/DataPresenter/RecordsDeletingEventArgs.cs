using System.Windows;
using System.Collections.ObjectModel;
using Infragistics.Windows.Controls.Events;


namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Event args for the RecordsDeleting event
	/// </summary>
	public class RecordsDeletingEventArgs : CancelableRoutedEventArgs
	{
		#region Private Members

		/// <summary>
		/// Kept as the caller's array. Records wraps this same array, so later changes to it show
		/// through.
		/// </summary>
		private DataRecord[] _records;
		private bool _displayPromptMessage;
		private ReadOnlyCollection<Record> _readOnlyRecords;
		/// <summary>
		/// Stays null unless a handler assigns a strategy.
		/// </summary>
		private UndeleteRecordsStrategy _undeleteStrategy;
		#endregion Private Members

		#region Constructor

		internal RecordsDeletingEventArgs( DataRecord[] records, bool displayPromptMessage )
		{
			_records = records;
			_displayPromptMessage = displayPromptMessage;
		}

		#endregion Constructor

		#region Public Properties

			#region Records

		/// <summary>
		/// Returns the collection of <see cref="Record"/> objects that will be deleted.
		/// </summary>
		public ReadOnlyCollection<Record> Records
		{
			get
			{
				// Built once and cached. The wrapper works because a DataRecord array is also an
				// IList of Record through array covariance. A null array makes this throw on first
				// access.
				if ( _readOnlyRecords == null )
					_readOnlyRecords = new ReadOnlyCollection<Record>( _records );

				return _readOnlyRecords;
			}
		}

			#endregion Records

			#region DisplayPromptMessage

		/// <summary>
		/// Specifies whether the default prompt message will be displayed when one or more records are deleted.
		/// </summary>
		/// <remarks>
		/// <p class="body">Setting this property to true, the default value, has no effect if the <see cref="RecordCollectionBase.DeleteCommand"/> is not the deleterecord command. 
		/// If it is set to true and the deleterecord command is being used, then the user will be prompted to confirm the operating prior to the records being deleted.</p>
		/// </remarks>
		/// <seealso cref="GroupByRecord.DisplaySplitPaneContentForDeleteRecordPromptMessage"/>
		/// <seealso cref="DataRecord.DisplaySplitPaneContentForDeleteRecordPromptMessage"/>
		/// <seealso cref="DataPresenterBase.SplitPaneDisplayMode"/>
		/// <seealso cref="FieldLayoutSettings.SplitPaneDisplayMode"/>
		/// <seealso cref="RecordCollectionBase.DeleteCommand"/>
		/// <seealso cref="RecordCollectionBase.CanDelete(DataRecord)"/>
		/// <seealso cref="RecordCollectionBase.DeleteRecord(DataRecord)"/>
		/// <seealso cref="DeleteRecordPromptMessage"/>
		/// <seealso cref="DeleteRecordsPromptMessage"/>
		/// <seealso cref="RecordsDeleting"/>
		/// <seealso cref="RecordsDeleted"/>
		/// <seealso cref="RecordsInViewChanged"/>
		public bool DisplayPromptMessage
		{
			get { return _displayPromptMessage; }
			// A handler can set this to false to skip the default confirmation prompt.
			set { _displayPromptMessage = value; }
		}

			#endregion DisplayPromptMessage

			#region UndeleteStrategy
		/// <summary>
		/// Gets/sets the <see cref="UndeleteRecordsStrategy"/> that determines how records can be undeleted.
		/// </summary>
		public UndeleteRecordsStrategy UndeleteStrategy
		{
			get { return _undeleteStrategy; }
			set { _undeleteStrategy = value; }
		}
            #endregion //UndeleteStrategy
        #endregion Public Properties
	}
}
