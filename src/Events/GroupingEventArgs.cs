using Infragistics.Windows.Controls.Events;


namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.Grouping"/> event.
	/// </summary>
	public class GroupingEventArgs : CancelableRoutedEventArgs
	{
		#region Member Variables

		private FieldLayout _layout;
		private FieldSortDescription[] _groups;

		#endregion // Member Variables

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="GroupingEventArgs"/> class.
		/// </summary>
		/// <param name="layout">The <see cref="FieldLayout"/> being grouped</param>
		/// <param name="groups">The <see cref="FieldSortDescription"/> objects being used for grouping</param>
		public GroupingEventArgs(FieldLayout layout, FieldSortDescription[] groups)
		{
			// The array is stored by reference. Cancelable, so a handler can prevent the grouping.
			this._groups = groups;
			this._layout = layout;
		} 
		#endregion //Constructor

		#region Properties

		#region Public Properties

		#region FieldLayout
		/// <summary>
		/// Returns the <see cref="Infragistics.Windows.DataPresenter.FieldLayout"/> associated with the grouping.
		/// </summary>
		public FieldLayout FieldLayout
		{
			get { return this._layout; }
		} 
		#endregion //FieldLayout

		#region Groups

		/// <summary>
		/// Returns an array of <see cref="FieldSortDescription"/> objects that are being used for grouping.
		/// </summary>
		public FieldSortDescription[] Groups
		{
			// The same array instance passed to the constructor.
			get { return this._groups; }
		}
		#endregion // Groups

		#endregion //Public Properties

		#endregion //Properties
	}
}
