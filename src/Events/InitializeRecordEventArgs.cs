namespace Infragistics.Windows.DataPresenter.Events
{
	#region InitializeRecordEventArgs class

	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.InitializeRecord"/> event.
	/// </summary>
	public class InitializeRecordEventArgs : System.Windows.RoutedEventArgs
	{
		#region Member Variables

		private Record _record;
		private bool _reInitialize;
		private bool _sortValueChanged;
		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="InitializeRecordEventArgs"/> class.
		/// </summary>
		/// <param name="record">The <see cref="Record"/> that is about to be initialized and is contained within the event args.</param>
		/// <param name="reInitialize">If it is the first time the element is being initialized, this parameter will be false. If it is a subsequent initialization, this argument will be true.</param>
		public InitializeRecordEventArgs(Record record, bool reInitialize)
			: this( record, reInitialize, false )
		{
		}

		/// <summary>
		/// The public constructor always passes false for sortValueChanged. Only this internal
		/// overload can report a sort value change.
		/// </summary>
		internal InitializeRecordEventArgs(Record record, bool reInitialize, bool sortValueChanged)
		{
			this._record = record;
			this._reInitialize = reInitialize;
			this._sortValueChanged = sortValueChanged;
		} 
		#endregion //Constructor	
	
		#region Properties

		#region Public Properties

		#region Record

		/// <summary>
		/// Gets the <see cref="Record"/> being initialized.
		/// </summary>
		public Record Record
		{
			get { return this._record; }
		} 
		#endregion //Record

		#region IsPreparingForSort

		/// <summary>
		/// Gets a value indicating whether the records are currently being re-verified because of a grouping/sorting operation.
		/// </summary>
		public bool IsPreparingForSort
		{
			get 
			{
				// Computed on every read from the record's current state, not captured at
				// creation.
				FieldLayout fieldLayout = this._record.FieldLayout;

				// Without sorted fields no sort or grouping pass can be running, so the answer is
				// false.
				if (fieldLayout == null || !fieldLayout.HasSortedFields)
					return false;

				// The record manager comes from the record's parent collection. The result is true
				// only while that manager is resetting or verifying its sort.
				RecordManager rm = this._record.ParentCollection.ParentRecordManager;

				return rm != null &&
					(rm.IsInReset || rm.IsInVerifySort);
			}
		}

		#endregion //IsPreparingForSort

		#region ReInitialize

		/// <summary>
		/// Gets a value indicating whether the control has already performed an initialization for this data record.
		/// </summary>
		public bool ReInitialize
		{
			get { return this._reInitialize; }
		}
		#endregion //ReInitialize

		#region SortValueChanged

		/// <summary>
		/// Gets a value indicating whether a sorted cell value has changed. SortValueChanged is always false when 
		/// ReInitialize is false.
		/// </summary>
		/// <seealso cref="XamDataGrid.InitializeRecord"/>
		public bool SortValueChanged
		{
			// Documented as always false when ReInitialize is false.
			get { return this._sortValueChanged; }
		} 
		#endregion //SortValueChanged

		#endregion //Public Properties			

		#endregion //Properties
	} 
	#endregion //InitializeRecordEventArgs class
}
