using System.Windows;
using Infragistics.Windows.Controls.Events;

namespace Infragistics.Windows.DataPresenter.Events
{	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.RecordCollapsing"/>.
	/// </summary>
	public class RecordCollapsingEventArgs : CancelableRoutedEventArgs
	{
		#region Member Variables

		private Record _record = null;

		#endregion // Member Variables

		#region Constructor
		internal RecordCollapsingEventArgs(Record record) 		
		{
			// Cancelable, so a handler can keep the record expanded.
			this._record = record;
		}
		#endregion //Constructor

		#region Properties

		#region Public Properties

		#region Record
		/// <summary>
		/// Gets the record being collapsed.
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
