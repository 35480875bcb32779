using System.Windows;
using Infragistics.Shared;
using Infragistics.Windows.Controls.Events;
using Infragistics.Windows.DataPresenter.Events;

namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides data for the <see cref="XamDataGrid.CellDeactivating"/> event.
	/// </summary>
	public class CellDeactivatingEventArgs : CancelableRoutedEventArgs
	{
		#region Member Variables

		private Cell _cell = null;

		#endregion // Member Variables

		#region Constructor

		/// <summary>
		/// Cancelable, so a handler can keep the cell active. The cell is fixed at creation.
		/// </summary>
		internal CellDeactivatingEventArgs(Cell cell)
		{
			this._cell = cell;
		}
		#endregion //Constructor

		#region Properties

		#region Public Properties

		#region Cell
		/// <summary>
		/// Gets the Cell being deactivated.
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
