using System.Windows;
using Infragistics.Windows.Helpers;

namespace Infragistics.Windows.DataPresenter.Events
{
	#region FieldGroupEventArgs class

	/// <summary>
	/// Base class for field group related events
	/// </summary>
	public abstract class FieldGroupEventArgs : RoutedEventArgs
	{
		#region Member Variables

		/// <summary>
		/// The group concerned; shared by the collapsed and expanded arguments.
		/// </summary>
		private FieldGroup _group;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="FieldGroupEventArgs"/> class.
		/// </summary>
		/// <param name="group">The <see cref="FieldGroup"/> associated with the event</param>
		protected FieldGroupEventArgs( FieldGroup group )
		{
			// Protected, so only the derived group event arguments build this. The group is stored
			// as given.
			this._group = group;
		} 
		#endregion //Constructor	
	
		#region Properties

		#region Public Properties

		/// <summary>
		/// Returns the <see cref="FieldGroup"/> associated with the event.
		/// </summary>
		public FieldGroup FieldGroup
		{
			// Read-only, so the group cannot be swapped by a handler.
			get { return this._group; }
		} 

		#endregion // Public Properties

		#endregion //Properties			
	} 
	#endregion //FieldGroupEventArgs class

	#region FieldGroupCollapsedEventArgs class

	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.FieldGroupCollapsed"/> event.
	/// </summary>
	public class FieldGroupCollapsedEventArgs : FieldGroupEventArgs
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="FieldGroupCollapsedEventArgs"/> class.
		/// </summary>
		/// <param name="group"><see cref="FieldGroup"/> being collapsed</param>
		public FieldGroupCollapsedEventArgs(FieldGroup group) : base(group)
		{
		}
		#endregion //Constructor
	} 
	#endregion //FieldGroupCollapsedEventArgs class

	#region FieldGroupExpandedEventArgs class

	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.FieldGroupExpanded"/> event.
	/// </summary>
	public class FieldGroupExpandedEventArgs : FieldGroupEventArgs
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="FieldGroupExpandedEventArgs"/> class.
		/// </summary>
		/// <param name="group"><see cref="FieldGroup"/> being expanded</param>
		public FieldGroupExpandedEventArgs(FieldGroup group) : base(group)
		{
		}
		#endregion //Constructor
	} 
	#endregion //FieldGroupExpandedEventArgs class
}
