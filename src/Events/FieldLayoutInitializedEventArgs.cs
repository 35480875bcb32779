using System.Windows;
using Infragistics.Windows.Helpers;

namespace Infragistics.Windows.DataPresenter.Events
{
	#region FieldLayoutInitializedEventArgs class

	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.FieldLayoutInitialized"/> event.
	/// </summary>
	public class FieldLayoutInitializedEventArgs : RoutedEventArgs
	{
		#region Member Variables

		private FieldLayout _layout;
		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="FieldLayoutInitializedEventArgs"/> class.
		/// </summary>
		/// <param name="layout">The <see cref="FieldLayout"/> that was initialized</param>
		public FieldLayoutInitializedEventArgs(FieldLayout layout)
		{
			// Raised after initialization. The layout is stored as given and can only be read by
			// handlers.
			this._layout = layout;
		} 
		#endregion //Constructor	
	
		#region Properties

		#region Public Properties

		#region FieldLayout

		/// <summary>
		/// Returns the <see cref="Infragistics.Windows.DataPresenter.FieldLayout"/> assoociated with the event.
		/// </summary>
		public FieldLayout FieldLayout
		{
			get { return this._layout; }
		} 

		#endregion //FieldLayout

		#endregion // Public Properties

		#endregion //Properties			
	} 
	#endregion //FieldLayoutInitializedEventArgs class
}
