using System.Windows;


namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Event args for the RecordsDeleted event.
	/// </summary>
	public class RecordsDeletedEventArgs : RoutedEventArgs
	{
		#region Constructor

		/// <summary>
		/// Carries no data. Handlers learn only that a deletion took place.
		/// </summary>
		internal RecordsDeletedEventArgs()
		{
		}

		#endregion Constructor
	}
}
