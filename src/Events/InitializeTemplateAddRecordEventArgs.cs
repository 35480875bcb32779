namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.InitializeTemplateAddRecord"/> event.
	/// </summary>
	public class InitializeTemplateAddRecordEventArgs : System.Windows.RoutedEventArgs
	{
		#region Member Variables

		private DataRecord _record;

		#endregion // Member Variables

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="InitializeTemplateAddRecordEventArgs"/> class.
		/// </summary>
		/// <param name="record">The template add record being initialized</param>
		public InitializeTemplateAddRecordEventArgs(DataRecord record)
		{
			// Stored as given; the add record is passed to handlers for setting initial values.
			_record = record;
		}
		#endregion // Constructor

		#region Properties

		#region Public

		#region TemplateAddRecord

		/// <summary>
		/// Returns the instance associated with the template add record.
		/// </summary>
		public DataRecord TemplateAddRecord
		{
			get { return this._record; }
		}

		#endregion //TemplateAddRecord

		#endregion //Public

		#endregion //Properties
	}
}
