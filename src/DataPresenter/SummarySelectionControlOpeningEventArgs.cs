using System.Windows;
using Infragistics.Windows.Controls.Events;


namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Event args for the SummarySelectionControlOpening event
	/// </summary>
	public class SummarySelectionControlOpeningEventArgs : CancelableRoutedEventArgs
	{
		#region Private Members

		private Field								_field;
		private SummaryCalculatorSelectionControl	_control;

		#endregion  Private Members

		#region Constructor

		/// <summary>
		/// The control is the instance about to be shown. Cancellation comes from the base class.
		/// </summary>
		internal SummarySelectionControlOpeningEventArgs( Field field, SummaryCalculatorSelectionControl control )
		{
			_field = field;
			_control = control;
		}

		#endregion Constructor

		#region Public Properties

			#region Control

		/// <summary>
		/// Returns the <see cref="SummaryCalculatorSelectionControl"/> that was used to display the available <see cref="SummaryOperand"/> items
		/// </summary>
		public SummaryCalculatorSelectionControl Control
		{
			get { return _control; }
		}

			#endregion Control

			#region Field

		/// <summary>
		/// Returns the <see cref="Field"/> whose summary calculators are being edited
		/// </summary>
		public Field Field
		{
			get { return _field; }
		}

			#endregion Field

		#endregion Public Properties
	}
}
