using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Windows.Virtualization;
using Infragistics.Shared;
using Infragistics.Windows.Helpers;

namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides information about the CellsInViewChanged event.
	/// </summary>
	public class CellsInViewChangedEventArgs : EventArgs
	{
		#region Member Variables

		private List<VisibleDataBlock> _currentCellsInView;
		#endregion //Member Variables	
    
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="CellsInViewChangedEventArgs"/> class.
		/// </summary>
		/// <param name="currentCellsInView">The list of <see cref="VisibleDataBlock"/> instances where each 
		/// <see cref="VisibleDataBlock.Record"/> and <see cref="VisibleDataBlock.CellsInView"/> collection
		/// represents the currently visible <see cref="DataRecord"/> and an enumerable object containing 
		/// a list of the currently visible <see cref="Cell"/> objects respectively.</param>
		/// <seealso cref="CurrentCellsInView"/>
		public CellsInViewChangedEventArgs(List<VisibleDataBlock> currentCellsInView)
		{
			// Rejects null up front, so CurrentCellsInView never returns null. The list is kept by
			// reference, so handlers see the caller's own list and any change made to it.
			GridUtilities.ValidateNotNull(currentCellsInView);
			this._currentCellsInView = currentCellsInView;
		}
		#endregion //Constructor	
    
		#region Properties

		#region Public Properties

		#region CurrentCellsInView
	
		/// <summary>
		/// Returns the <see cref="List"/> of <see cref="VisibleDataBlock"/> instances where each 
		/// record and enumerable object containing the cells in view represents the currently visible 
		/// records and cells in view respectively.
		/// </summary>
		public List<VisibleDataBlock> CurrentCellsInView
		{
			// Returns the same list instance that was passed in. Each entry pairs a visible record
			// with its visible cells.
			get { return _currentCellsInView; }
		} 
		#endregion //CurrentCellsInView

		#endregion // Public Properties

		#endregion //Properties			
	}
}
