using Infragistics.Windows.Controls.Events;

namespace Infragistics.Windows.DataPresenter.Events
{	/// <summary>
	/// Provides data for the <see cref="XamDataGrid.RecordAdding"/> event.
	/// </summary>
	public class RecordAddingEventArgs : CancelableRoutedEventArgs
	{
		#region Member Variables

		private DataRecord _record = null;
		#endregion // Member Variables
	
		#region Constructors
		internal RecordAddingEventArgs(DataRecord record)
		{
			// Cancelable, so a handler can stop the record from being added.
			this._record = record;
		}
		#endregion // Constructors

		#region Public Properties
		/// <summary>
		/// Gets the record that is being added.
		/// </summary>
		public DataRecord Record
		{
			get { return this._record; }
		} 
		#endregion //Public Properties
	}
}
