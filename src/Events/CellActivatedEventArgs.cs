/*
 * Carries the activated cell to cell-activated handlers; unlike the activating args, it derives
 * from plain RoutedEventArgs, so it cannot cancel.
 */
using Infragistics.Windows.Editors;
using System.Windows.Controls;
using Infragistics.Windows.Controls;
using System.Windows;
using Infragistics.Windows.Controls.Events;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.DataPresenter;

namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides data for the <see cref="XamDataGrid.CellActivated"/> event.
	/// </summary>
	public class CellActivatedEventArgs : RoutedEventArgs
	{
		#region Member Variables

		/// <summary>
		/// Set only by the constructor and never changed afterward.
		/// </summary>
		private Cell _cell = null;

		#endregion // Member Variables

		#region Constructor
		
		/// <summary>
		/// Internal, so only this assembly raises it; a null cell is stored as given, unchecked.
		/// </summary>
		internal CellActivatedEventArgs(Cell cell) 		
		{
			this._cell = cell;
		} 
		#endregion //Constructor

		#region Properties

		#region Public Properties

		#region Cell
		/// <summary>
		/// Gets the Cell that was activated.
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
