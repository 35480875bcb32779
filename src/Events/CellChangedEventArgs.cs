using Infragistics.Windows.Editors;
using System.Windows;
using Infragistics.Windows.Controls.Events;

namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides data for the <see cref="XamDataGrid.CellChanged"/> event.
	/// </summary>
	public class CellChangedEventArgs : RoutedEventArgs
	{
		#region Member Variables

		private Cell _cell = null;
		private ValueEditor _editor = null;

		#endregion // Member Variables

		#region Constructor

        /// <summary>
        /// The editor is the one editing the cell at the time of the change. Both references are
        /// stored as given and only exposed through getters.
        /// </summary>
        internal CellChangedEventArgs(Cell cell, ValueEditor editor)
		{
			this._cell = cell;
			this._editor = editor;
		} 
		#endregion //Constructor

		#region Properties
		
		#region Public Properties

		#region Cell
		/// <summary>
		/// Gets the Cell that has changed.
		/// </summary>
		/// <seealso cref="Editor"/>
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
        /// <seealso cref="Infragistics.Windows.DataPresenter.CellValuePresenter.Editor"/>
		public ValueEditor Editor
		{
			get { return this._editor; }
		} 
		#endregion //Editor

		#endregion //Public Properties

		#endregion //Properties			
	}
}
