using Infragistics.Windows.Editors;
using Infragistics.Windows.Controls;
using System.Windows;
using Infragistics.Windows.Controls.Events;


namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.EditModeEnded"/> event.
	/// </summary>
	public class EditModeEndedEventArgs : EditModeEventArgs
	{
		#region Member Variables
		
		private bool _changesAccepted;
		/// <summary>
		/// Not set by the constructor, so it starts false. Only a handler turns it on, and the
		/// control reads it after the event.
		/// </summary>
		private bool _selectCell;
        private EditModeEndingReason _reason;
		#endregion // Member Variables
		
		#region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cell">The cell whose value was edited</param>
        /// <param name="editor">The editor that was editing the cell</param>
        /// <param name="changesAccepted">Whether the changes made to the cell value were accepted</param>
        /// <param name="reason">The reason why the cell was taken out of edit mode</param>
		public EditModeEndedEventArgs(Cell cell, ValueEditor editor, bool changesAccepted, EditModeEndingReason reason = EditModeEndingReason.Other)
            : base(cell, editor) 
        {
			// The reason defaults to Other when the caller omits it. ChangesAccepted and Reason
			// are fixed from here on.
			this._changesAccepted = changesAccepted;
            this._reason = reason;
		} 
		#endregion //Constructor

		#region Properties

		#region Public Properties

		#region ChangesAccepted
		/// <summary>
		/// Returns whether the changes made to the cell value were accepted or not.
		/// </summary>
		/// <seealso cref="EditModeEndingEventArgs.AcceptChanges"/>
		public bool ChangesAccepted
		{
			get { return this._changesAccepted; }
		}
		#endregion // ChangesAccepted

        #region Reason
        /// <summary>
		/// Returns the reason why the cell was taken out of edit mode.
        /// </summary>
		/// <remarks>
		/// <p class="body">
		/// Some type of editors will return a reason of <b>Other</b> because the status of the mouse of the keyboard was unknown.
		/// </p>
		/// </remarks>
		/// <seealso cref="EditModeEndingEventArgs.Reason"/>
        public EditModeEndingReason Reason
        {
            // Other may also mean the mouse or keyboard state was unknown, not only an unlisted
            // cause.
            get { return this._reason; }
        }

        #endregion //Reason
		#region SelectCell
		/// <summary>
		/// Specifies whether the <see cref="Cell"/> should be selected after Edit mode.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// This doesn't select the <see cref="Cell"/> immediately. This flag is checked after the
		/// <b>EditModeEnded</b> event is raised and it is up to the engine whether to select the
		/// <see cref="Cell"/> or not.
		/// </p>
		/// </remarks>
		public bool SelectCell
		{
			get { return this._selectCell; }
			// Only records the wish; the control checks it after EditModeEnded is raised and
			// decides itself whether to select.
			set { this._selectCell = value; }
		} 
		#endregion // SelectCell

		#endregion //Public Properties

		#endregion //Properties			
	}
}
