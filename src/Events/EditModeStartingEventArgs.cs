using Infragistics.Windows.Editors;
using Infragistics.Windows.Controls.Events;
using Infragistics.Shared;
using Infragistics.Windows.DataPresenter.Events;

namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.EditModeStarting"/> event.
	/// </summary>
	public class EditModeStartingEventArgs : EditModeEventArgs
	{
		#region Member Variables

		/// <summary>
		/// A plain flag, not inherited from CancelableRoutedEventArgs. Unlike the ending arguments
		/// there is no Force check, so any value can be set.
		/// </summary>
		private bool _cancel;
		
		#endregion // Member Variables

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="EditModeStartingEventArgs"/> class.
		/// </summary>
		/// <param name="cell">The cell whose value is about to be edited</param>
		/// <param name="editor">The editor that will edit the cell</param>
        public EditModeStartingEventArgs(Cell cell, ValueEditor editor)
            : base(cell, editor)
		{
		}

		#endregion // Constructor

		#region Properties

		#region Public Properties

		#region Cancel

		/// <summary>
		/// Gets/sets whether the enter Edit mode operation should be canceled.
		/// </summary>
		public bool Cancel
		{
			get { return this._cancel; }
			// Read by the control after the event to decide whether edit mode starts at all.
			set { this._cancel = value; }
		}

		#endregion // Cancel

		#endregion //Public Properties

		#endregion //Properties
	}
}
