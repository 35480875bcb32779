using System.Windows;


namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Event args for the RecordsInViewChanged event
	/// </summary>
	public class RecordsInViewChangedEventArgs : RoutedEventArgs
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of <see cref="RecordsInViewChangedEventArgs"/>
		/// </summary>
		public RecordsInViewChangedEventArgs()
		{
		}

		#endregion Constructor
	}
}
