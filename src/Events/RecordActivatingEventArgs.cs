using System.Windows;
using Infragistics.Windows.Controls.Events;

namespace Infragistics.Windows.DataPresenter.Events
{	/// <summary>
	/// Provides data for the <see cref="XamDataGrid.RecordActivating"/> event.
	/// </summary>
	public class RecordActivatingEventArgs : CancelableRoutedEventArgs
	{
		#region Member Variables

		private Record _record = null;
		#endregion // Member Variables
	
		#region Constructor
		
		internal RecordActivatingEventArgs(Record record)
		{
			// Cancelable, so a handler can refuse the activation. The record itself cannot be
			// replaced.
			this._record = record;
		} 
		#endregion //Constructor

		#region Properties

		#region Public Properties

		#region Record

		/// <summary>
		/// Gets the <see cref="Record"/> being activated.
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
