using System;
using System.Windows;


namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Event args class for the SelectedItemsChanged event
	/// </summary>
	public class SelectedItemsChangedEventArgs : RoutedEventArgs
	{
		#region Private Members

		private Type _type;

		#endregion Private Members

		#region Constructor

		/// <summary>
		/// The type names which selection kind changed. It is not the type of each selected item,
		/// and it is stored unchecked.
		/// </summary>
		internal SelectedItemsChangedEventArgs( Type type )
		{
			_type = type;
		}

		#endregion Constructor

		#region Public Properties

			#region Type

		/// <summary>
		/// Returns the <see cref="Type"/> of selection that is going to change (e.g. <see cref="SelectedCells"/>, <see cref="SelectedCells"/>)
		/// </summary>
		/// <remarks>
		/// <p class="body">The <see cref="SelectedRecords"/> and <see cref="SelectedRecords"/> are used as indicators to return all
		/// Selected <see cref="DataRecord"/>s and Selected <see cref="GroupByRecord"/>s, respectively.</p>
		/// </remarks>
		public Type Type
		{
			get { return _type; }
		}

			#endregion Type

		#endregion Public Properties
	}
}
