using System.Windows;
using Infragistics.Shared;
using Infragistics.Windows.Controls.Events;

namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides data for the <see cref="XamDataGrid.RecordAdded"/> event.
	/// </summary>
	public class RecordAddedEventArgs : RoutedEventArgs
	{
		#region Member Variables
		private DataRecord _record;
		#endregion // Member Variables
		#region Constructors

		internal RecordAddedEventArgs(DataRecord record)
		{
			// Raised after the record was added. The record is stored as given and read-only.
			this._record = record;
		}
		#endregion // Constructors

		#region Public Properties
		/// <summary>
		/// Gets the record that has been added.
		/// </summary>
		public DataRecord Record
		{
			get { return this._record; }
		}
		#endregion //Public Properties
	}
}
