using System.Windows;
using Infragistics.Shared;
using Infragistics.Windows.Controls.Events;

namespace Infragistics.Windows.DataPresenter.Events
{	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.RecordDeactivating"/> event.
	/// </summary>
	public class RecordDeactivatingEventArgs : CancelableRoutedEventArgs
	{
		#region Member Variables

		private Record _record = null;

		#endregion // Member Variables

		#region Constructor

		internal RecordDeactivatingEventArgs(Record record)
		{
			// Cancelable, so a handler can keep this record active.
			this._record = record;
		}
		#endregion //Constructor

		#region Properties

		#region Public Properties

		#region Record
		/// <summary>
		/// Gets the Record being deactivated.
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
