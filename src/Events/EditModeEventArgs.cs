using System.ComponentModel;
using System.Windows;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Controls.Events;

using Infragistics.Windows.Editors;
using Infragistics.Windows.Internal;
using Infragistics.Shared;


namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// The base class for the <see cref="EditModeStartingEventArgs"/>, <see cref="EditModeStartedEventArgs"/> and <see cref="EditModeEndingEventArgs"/> classes.
	/// </summary>
	public abstract class EditModeEventArgs : RoutedEventArgs
	{
		#region Member Variables

		/// <summary>
		/// Shared state for the starting, started and ending arguments; the cell and editor are
		/// fixed at creation.
		/// </summary>
		private Cell _cell = null;
		private ValueEditor _editor = null;
		
		#endregion // Member Variables
		
		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="cell">The cell whose value is being edited</param>
		/// <param name="editor">The editor that is editing the cell</param>
        protected EditModeEventArgs(Cell cell, ValueEditor editor) 
        {
			// Protected, so only the edit-mode argument types derive from this. Both references
			// are stored as given.
			this._cell = cell;
			this._editor = editor;
		} 
		#endregion //Constructor

		#region Properties

		#region Public Properties

		#region Cell
		/// <summary>
		/// Gets the Cell whose value is being edited.
		/// </summary>
		public Cell Cell
		{
			get { return this._cell; }
		} 
		#endregion //Cell

		#region Editor
		/// <summary>
		/// Returns the editor that is editing the cell.
		/// </summary>
		/// <seealso cref="Cell"/>
		/// <seealso cref="CellValuePresenter.Editor"/>
		public ValueEditor Editor
		{
			get { return this._editor; }
		}
		#endregion 	// Editor

		#endregion //Public Properties

		#endregion //Properties			
	}
}
