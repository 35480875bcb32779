using System.Windows;

namespace Infragistics.Windows.DataPresenter.Events
{	/// <summary>
	/// Arguments for the <see cref="XamDataGrid.RecordExpanded"/> event.
	/// </summary>
	public class RecordExpandedEventArgs : RoutedEventArgs
	{
		#region Member Variables

		private Record _record = null;

		#endregion // Member Variables

		#region Constructor
		internal RecordExpandedEventArgs(Record record) 		
		{
			// Raised after the expansion. The record is stored as given and read-only to handlers.
			this._record = record;
		}
		#endregion //Constructor

		#region Properties

		#region Public Properties

		#region Record
		/// <summary>
		/// Gets the record that was expanded.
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
