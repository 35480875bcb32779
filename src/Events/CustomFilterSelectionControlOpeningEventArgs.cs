using System.Windows;
using Infragistics.Windows.Helpers;
using System.Windows.Controls;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Controls;
using Infragistics.Shared;
using Infragistics.Windows.Controls.Events;

namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.CustomFilterSelectionControlOpening"/> event.
	/// </summary>
	public class CustomFilterSelectionControlOpeningEventArgs : CancelableRoutedEventArgs
	{
		#region Member Variables

		private RecordFilter _recordFilter = null;
		private CustomFilterSelectionControl _control = null;
		private CustomFilterSelectionControlFilterType _filterType;
        private FieldLayout _fieldLayout;
        private RecordManager _recordManager;

		#endregion // Member Variables
		
		#region Constructor
        /// <summary>
        /// All five values are fixed at creation. The event is cancelable, so a handler can keep
        /// the control from opening.
        /// </summary>
        internal CustomFilterSelectionControlOpeningEventArgs(RecordFilter recordFilter, CustomFilterSelectionControl control,
            CustomFilterSelectionControlFilterType filterType, FieldLayout fieldLayout, RecordManager recordManager)
		{
			this._recordFilter = recordFilter;
			this._control = control;
			this._filterType = filterType;
            this._fieldLayout = fieldLayout;
            this._recordManager = recordManager;
		} 
		#endregion //Constructor

		#region Properties

		#region Public Properties

		#region Control

		/// <summary>
        /// Gets the <see cref="CustomFilterSelectionControl"/> to be displayed.
		/// </summary>
		/// <seealso cref="CustomFilterSelectionControl"/>
		/// <seealso cref="RecordFilter"/>
		/// <seealso cref="FilterType"/>
		public CustomFilterSelectionControl Control
		{
			// The same control instance that will be displayed, so handlers work on the live
			// control rather than on a copy.
			get { return this._control; }
		} 
		#endregion // Control

        #region FieldLayout

        /// <summary>
        /// Gets the <see cref="FieldLayout"/> associated with the filter being modified.
        /// </summary>
        public FieldLayout FieldLayout
        {
            // Identifies which layout's filter is being edited. The record manager below
            // identifies the record scope.
            get { return this._fieldLayout; }
        }
        #endregion //FieldLayout	
	
		#region FilterType

		/// <summary>
		/// Returns the type of filter associated with the popup.
		/// </summary>
		public CustomFilterSelectionControlFilterType FilterType
		{
			// Tells handlers which kind of filter the popup edits.
			get { return this._filterType; }
		} 
		#endregion //FilterType

		#region RecordFilter

		/// <summary>
		/// Gets the <see cref="RecordFilter"/> to be associated with the <see cref="CustomFilterSelectionControl"/> being displayed.
		/// </summary>
		/// <seealso cref="CustomFilterSelectionControl"/>
		/// <seealso cref="FilterType"/>
		public RecordFilter RecordFilter
		{
			get { return this._recordFilter; }
		} 
		#endregion // RecordFilter

        #region RecordManager
        /// <summary>
        /// Gets the <see cref="RecordManager"/> associated with the filter being modified.
        /// </summary>
        public RecordManager RecordManager
        {
            get { return this._recordManager; }
        }
        #endregion //RecordManager

		#endregion //Public Properties	

		#endregion //Properties	
	}
}
