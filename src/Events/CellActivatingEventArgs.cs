using System.Windows;
using Infragistics.Shared;
using Infragistics.Windows.Controls.Events;
using Infragistics.Windows.Editors;

namespace Infragistics.Windows.DataPresenter.Events
{	/// <summary>
	/// Provides data for the <see cref="XamDataGrid.CellActivating"/> event.
	/// </summary>
	public class CellActivatingEventArgs : CancelableRoutedEventArgs
	{
		#region Member Variables

		private Cell _cell = null;

		#endregion // Member Variables
		
		#region Constructor

		/// <summary>
		/// Being cancelable, a handler can veto the activation. The cell itself cannot be swapped.
		/// </summary>
		internal CellActivatingEventArgs(Cell cell)
		{
			this._cell = cell;
		} 
		#endregion //Constructor

		#region Properties

		#region Public Properties

		#region Cell
		/// <summary>
		/// Gets the Cell being activated.
		/// </summary>
		public Cell Cell
		{
			get { return this._cell; }
		} 
		#endregion //Cell

		#endregion //Public Properties

		#endregion //Properties	
	}
}
