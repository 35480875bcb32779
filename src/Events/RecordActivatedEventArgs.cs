namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides data for the <see cref="XamDataGrid.RecordActivated"/> event.
	/// </summary>
	public class RecordActivatedEventArgs : System.Windows.RoutedEventArgs
	{
		#region Member Variables

		private Record _record = null;

		#endregion // Member Variables

		#region Constructor

		internal RecordActivatedEventArgs(Record record) 		
		{
			// Raised after activation. The record is fixed and can only be read by handlers.
			this._record = record;
		} 
		#endregion //Constructor

		#region Properties

		#region Public Properties

		#region Record
		/// <summary>
		/// Gets the Record that was activated.
		/// </summary>
		public Record Record
		{
			get { return this._record; }
		} 
		#endregion //Record

		#endregion //Public Properties

		#endregion //Properties	
	}
}
