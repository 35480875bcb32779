using System.Windows;

namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Event arguments for the <see cref="DataPresenterBase.QuerySummaryResult"/> event: raised with
	/// <see cref="SummaryEvaluationMode.Manual"/> when the value of a <see cref="SummaryResult"/> is needed, so that the
	/// application supplies it.
	/// </summary>
	/// <seealso cref="DataPresenterBase.QuerySummaryResult"/>
	/// <seealso cref="FieldLayoutSettings.SummaryEvaluationMode"/>
	public class QuerySummaryResultEventArgs : RoutedEventArgs
	{
		#region Member Variables

		private SummaryResult _summaryResult;
		private object _value;

		#endregion //Member Variables

		#region Constructor

		internal QuerySummaryResultEventArgs(SummaryResult summaryResult)
		{
			this._summaryResult = summaryResult;
		}

		#endregion //Constructor

		#region Properties

		#region SummaryResult

		/// <summary>
		/// Returns the result whose value is asked for; its definition and its record collection tell which summary of
		/// which records.
		/// </summary>
		public SummaryResult SummaryResult
		{
			get { return this._summaryResult; }
		}

		#endregion //SummaryResult

		#region Value

		/// <summary>
		/// Returns or sets the value of the summary (null until the application sets it).
		/// </summary>
		public object Value
		{
			get { return this._value; }
			set { this._value = value; }
		}

		#endregion //Value

		#endregion //Properties
	}
}
