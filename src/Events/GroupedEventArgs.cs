using System.Windows;

namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.Grouped"/> event.
	/// </summary>
	public class GroupedEventArgs : RoutedEventArgs
	{
		#region Member Variables

		private FieldLayout _layout;
		private FieldSortDescription[] _groups;

		#endregion // Member Variables

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="GroupedEventArgs"/> class.
		/// </summary>
		/// <param name="layout">The <see cref="FieldLayout"/> that was grouped</param>
		/// <param name="groups">The <see cref="FieldSortDescription"/> objects that were used for grouping</param>
		public GroupedEventArgs(FieldLayout layout, FieldSortDescription[] groups)
		{
			this._layout = layout;
			// The array is kept by reference, not copied, so the entries are the caller's own
			// descriptions.
			this._groups = groups;
		}
		#endregion // Constructor

		#region Properties

		#region Public Properties

		#region FieldLayout
		/// <summary>
		/// Returns the <see cref="Infragistics.Windows.DataPresenter.FieldLayout"/> assoociated with the grouping.
		/// </summary>
		public FieldLayout FieldLayout
		{
			get { return this._layout; }
		} 

		#endregion //FieldLayout

		#region Groups

		/// <summary>
		/// Returns an array of <see cref="FieldSortDescription"/> objects that were used for grouping.
		/// </summary>
		public FieldSortDescription[] Groups
		{
			// Returns the same array instance, so edits to it are visible to other readers.
			get { return this._groups; }
		}
		#endregion // Groups

		#endregion // Public Properties

		#endregion //Properties			
	}
}
