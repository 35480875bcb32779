using System.Windows;

namespace Infragistics.Windows.DataPresenter.Events
{	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.RecordCollapsed"/> event.
	/// </summary>
	public class RecordCollapsedEventArgs : RoutedEventArgs
	{
		#region Member Variables

		private Record _record = null;

		#endregion // Member Variables
	
		#region Constructor
		internal RecordCollapsedEventArgs(Record record) 		
		{
			// Raised after the collapse. The record is stored as given and read-only to handlers.
			this._record = record;
		} 
		#endregion //Constructor

		#region Properties

		#region Public Properties

		#region Record
		/// <summary>
		/// Gets the record that was collapsed.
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
