using System.Windows;
using Infragistics.Windows.Helpers;
using System.Windows.Controls;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Controls;
using Infragistics.Shared;
using Infragistics.Windows.Controls.Events;

namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.FieldChooserOpening"/> event.
	/// </summary>
	public class FieldChooserOpeningEventArgs: CancelableRoutedEventArgs
	{
		#region Member Variables

		private FieldChooser _fieldChooser = null;
		private ToolWindow _toolWindow = null;

		#endregion // Member Variables
	
		#region Constructor
        /// <summary>
        /// Parameter order is the tool window first, then the chooser. Both are stored as given,
        /// and the event can be canceled.
        /// </summary>
        internal FieldChooserOpeningEventArgs(ToolWindow toolWindow, FieldChooser fieldChooser)
		{
			this._toolWindow = toolWindow;
			this._fieldChooser = fieldChooser;
		} 
		#endregion //Constructor

		#region Properties

		#region Public Properties

		#region FieldChooser

		/// <summary>
		/// Returns the new instance of the <see cref="FieldChooser"/> control to be used as the content.
		/// </summary>
		public FieldChooser FieldChooser
		{
			// A new instance intended as the window's content. Handlers can adjust it before it is
			// shown.
			get { return this._fieldChooser; }
		} 
		#endregion //FieldChooser

		#region ToolWindow

		/// <summary>
		/// Returns the instance of the <see cref="ToolWindow"/> that will contain the field chooser.
		/// </summary>
		public ToolWindow ToolWindow
		{
			get { return this._toolWindow; }
		} 
		#endregion //ToolWindow

		#endregion //Public Properties			

		#endregion //Properties	
	}
}
