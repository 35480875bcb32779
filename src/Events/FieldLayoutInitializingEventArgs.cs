using System.Windows;
using Infragistics.Windows.Helpers;

namespace Infragistics.Windows.DataPresenter.Events
{
	#region FieldLayoutInitializingEventArgs class

	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.FieldLayoutInitializing"/> event.
	/// </summary>
	public class FieldLayoutInitializingEventArgs : RoutedEventArgs
	{
		#region Member Variables

		private FieldLayout _layout;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="FieldLayoutInitializingEventArgs"/> class.
		/// </summary>
		/// <param name="layout">The <see cref="FieldLayout"/> being initialized</param>
		public FieldLayoutInitializingEventArgs(FieldLayout layout)
		{
			// Raised while the layout is being initialized. The layout is stored as given and can
			// only be read by handlers.
			this._layout = layout;
		} 
		#endregion //Constructor	
	
		#region Properties

		#region Public Properties

		#region FieldLayout

		/// <summary>
		/// Returns the <see cref="Infragistics.Windows.DataPresenter.FieldLayout"/> associated with the event.
		/// </summary>
		public FieldLayout FieldLayout
		{
			// Handlers receive the live layout instance, not a copy, so they can configure it
			// during initialization.
			get { return this._layout; }
		} 
		#endregion //FieldLayout

		#endregion // Public Properties

		#endregion //Properties			
	} 
	#endregion //FieldLayoutInitializingEventArgs class
}
