using System;
using System.Text;
using Infragistics.Windows.Editors;
using System.Windows;
using Infragistics.Windows.Controls.Events;
using Infragistics.Shared;

namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.EditModeEnding"/> event.
	/// </summary>
	public class EditModeEndingEventArgs : EditModeEventArgs
	{
		#region Member Variables
		
		private bool _cancel;
		/// <summary>
		/// Fixed by the constructor. Once it is true, Cancel can never be set to true.
		/// </summary>
		private bool _force;
		private bool _acceptChanges;
		private EditModeEndingReason _reason;

		#endregion // Member Variables
		
		#region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EditModeEndingEventArgs"/> class.
        /// </summary>
        /// <param name="cell">The cell whose value is being edited</param>
        /// <param name="editor">The editor that is editing the cell</param>
        /// <param name="acceptChanges">Whether the changed value should be accepted</param>
        /// <param name="force">Whether the exit edit mode operation must be allowed</param>
        /// <param name="reason">The reason why the cell is leaving edit mode</param>
		public EditModeEndingEventArgs(Cell cell, ValueEditor editor, bool acceptChanges, bool force, EditModeEndingReason reason = EditModeEndingReason.Other)
            : base(cell, editor) 
        {
			// Force cannot be changed after construction, but AcceptChanges stays writable for
			// handlers.
			this._acceptChanges = acceptChanges;
			this._force = force;
            this._reason = reason;
		} 
		#endregion //Constructor

		#region Properties

		#region Public Properties

		#region AcceptChanges
		/// <summary>
		/// Gets/sets whether the changed value should be accepted during the end edit mode operation.
		/// </summary>
		public bool AcceptChanges
		{
			get { return this._acceptChanges; }
			// Handlers may flip this to discard or keep the edited value, even when Force is set.
			set { this._acceptChanges = value; }
		}

		#endregion // AcceptChanges

		#region Cancel

		/// <summary>
		/// Gets/sets whether the end edit mode operation should be canceled.
		/// </summary>
		public bool Cancel
		{
			get { return this._cancel; }
			set 
			{
				// Cancel cannot be set to true on a forced exit and throws NotSupportedException
				// instead. Setting it to false is always allowed.
				if (value && this._force)
				{
					throw new NotSupportedException(DataPresenterBase.GetString("LE_NotSupportedException_5"));
				}

				this._cancel = value; 
			}
		}
		
		#endregion // Cancel

		#region Force

		/// <summary>
		/// Returns a boolean indicating whether the exit Edit mode operation must be allowed
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// If this is true, <see cref="Cancel"/> will not be honored.
		/// </p>
		/// </remarks>
		public bool Force
		{
			// Read-only. Handlers must check it before setting Cancel to avoid the exception.
			get { return this._force; }
		}
		#endregion // Force

        #region Reason
        /// <summary>
        /// Returns the reason why the cell is about to be taken out of edit mode.
        /// </summary>
		/// <remarks>
		/// <p class="body">
		/// Some type of editors will raise this event with a reason of <b>Other</b> because the status of the mouse of the keyboard is unknown.
		/// </p>
		/// </remarks>
        /// <seealso cref="EditModeEndedEventArgs.Reason"/>
        public EditModeEndingReason Reason
        {
            get { return this._reason; }
        }

        #endregion //Reason
		#endregion //Public Properties

		#endregion //Properties
	}
}
