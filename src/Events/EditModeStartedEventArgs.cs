using Infragistics.Windows.Controls;
using Infragistics.Windows.Editors;

namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.EditModeStarted"/> event.
	/// </summary>
	public class EditModeStartedEventArgs : EditModeEventArgs
	{
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="EditModeStartedEventArgs"/> class.
		/// </summary>
		/// <param name="cell">The cell whose value is being edited</param>
		/// <param name="editor">The editor that is editing the cell</param>
        public EditModeStartedEventArgs(Cell cell, ValueEditor editor)
            : base(cell, editor) 
        {
        }
        #endregion //Constructor		
	}
}
