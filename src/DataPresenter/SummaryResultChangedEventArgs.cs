using System.Windows;


namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Event args for the SummaryResultChanged event
	/// </summary>
	public class SummaryResultChangedEventArgs : RoutedEventArgs
	{
		#region Private Members

		private SummaryResult _summaryResult;

		#endregion Private

		#region Constructor

		/// <summary>
		/// Initializes a new instance of <see cref="SummaryResultChangedEventArgs"/>
		/// </summary>
		/// <param name="summaryResult">The <see cref="SummaryResult"/> whose <see cref="SummaryResult.Value"/> has changed.</param>
		public SummaryResultChangedEventArgs( SummaryResult summaryResult )
		{
			// Stores the result whose value changed. It is not checked for null.
			_summaryResult = summaryResult;
		}

		#endregion Constructor

		#region Public Properties

			#region SummaryResult

		/// <summary>
		/// Returns the <see cref="SummaryResult"/> whose <see cref="SummaryResult.Value"/> has changed.
		/// </summary>
		public SummaryResult SummaryResult
		{
			get { return _summaryResult; }
		}

			#endregion SummaryResult

		#endregion Public Properties
	}
}
