using System.Windows;


namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Event args for the SummarySelectionControlClosed event
	/// </summary>
	public class SummarySelectionControlClosedEventArgs : RoutedEventArgs
	{
		#region Private Members

		private Field _field;
		private bool _summariesChanged;
		#endregion Private Members

		#region Constructor
		/// <summary>
		/// SummariesChanged is false when the control closed with the set of summaries unchanged,
		/// so handlers can skip refresh work in that case.
		/// </summary>
		internal SummarySelectionControlClosedEventArgs( Field field, bool summariesChanged )
		{
			_field = field;
			_summariesChanged = summariesChanged;
		}
		#endregion Constructor

		#region Public Properties

		#region Field
		/// <summary>
		/// Returns the <see cref="Field"/> whose associated summaries were changed
		/// </summary>
		public Field Field
		{
			get { return _field; }
		} 
		#endregion Field

			#region SummariesChanged
		/// <summary>
		/// Returns whether the set of summaries associated with a <see cref="Field"/> have changed.
		/// </summary>
		public bool SummariesChanged
		{
			get { return _summariesChanged; }
		}
		#endregion SummariesChanged

		#endregion Public Properties
	}
}
