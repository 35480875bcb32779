using System.Windows;
using System.Windows.Controls;
using Infragistics.Shared;
using Infragistics.Windows.Controls.Events;

namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.CrossFieldRecordFilterChanged"/> event.
	/// </summary>
	public class CrossFieldRecordFilterChangedEventArgs : RoutedEventArgs
	{
		#region Member Variables

		private CrossFieldRecordFilterGroup _filters;
		private RecordManager				_recordManager;

		#endregion // Member Variables

		#region Constructor
		/// <summary>
		/// Raised after the change. The filter group and record manager are stored as given, and
		/// handlers only get read access to them.
		/// </summary>
		internal CrossFieldRecordFilterChangedEventArgs(CrossFieldRecordFilterGroup filters, RecordManager recordManager)
		{
			this._filters = filters;
			this. _recordManager = recordManager;
		}
		#endregion // Constructor

		#region Properties

		#region Public Properties

		#region CrossFieldRecordFilters

		/// <summary>
        /// Gets an instance of the <see cref="CrossFieldRecordFilterGroup"/> containing the filters that have changed.
		/// </summary>
		public CrossFieldRecordFilterGroup CrossFieldRecordFilters
		{
			get { return this._filters; }
		}
		#endregion // CrossFieldRecordFilters

		#region RecordManager

		/// <summary>
        /// Gets the <see cref="RecordManager"/> associated with the change to the <see cref="CrossFieldRecordFilterGroup"/>.
		/// </summary>
		public RecordManager RecordManager
		{
			get { return this._recordManager; }
		}
		#endregion // RecordManager

		#endregion // Public Properties

		#endregion //Properties	
	}
}
