using System;
using System.Windows;
using Infragistics.Windows.Controls.Events;


namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Event args class for the SelectedItemsChanging event
	/// </summary>
	public class SelectedItemsChangingEventArgs : CancelableRoutedEventArgs
	{
		#region Private Members

		/// <summary>
		/// Holds the pending selection. There is no setter, so the reference a handler reads is
		/// always the one passed in.
		/// </summary>
		private DataPresenterBase.SelectedItemHolder	_newSelection;
		private Type									_type;

		#endregion Private Members

		#region Constructor

		/// <summary>
		/// Both values are stored as given and neither is checked for null. The type identifies the
		/// selection kind, and the holder describes the selection to be applied.
		/// </summary>
		internal SelectedItemsChangingEventArgs( Type type, DataPresenterBase.SelectedItemHolder newSelection )
		{
			_type = type;
			_newSelection = newSelection;
		}

		#endregion Constructor

		#region Public Properties

			#region NewSelection

		/// <summary>
		/// Returns the <see cref="SelectedItemHolder"/> object that contains the new selection that will be set when the event has completed.
		/// </summary>
		/// <remarks>
		/// <p class="body">If canceling the event would leave an invalid cell as selected, the <see cref="Cancel"/> property will have no effect.</p>
		/// <p class="note"><b>Note:</b>When canceling the event, you can modify the value of the <see cref="DataPresenterBase.SelectedItemHolder.Target"/> and <see cref="DataPresenterBase.SelectedItemHolder.ContextItems"/>
		/// properties to alter what the new selection should be. Note that when modifying the <see cref="SelectedItemHolder.ContextItems"/> you will have to create another instance of the SelectedItemHolder class
		/// within the event handler's procedure, and assign the instance to the NewSelection property.</p>
		/// </remarks>
		/// <seealso cref="SelectedRecords"/>
		/// <seealso cref="SelectedColumns"/>
		public DataPresenterBase.SelectedItemHolder NewSelection
		{
			get { return _newSelection; }
		}

			#endregion NewSelection

			#region Type

		/// <summary>
		/// Returns the <see cref="Type"/> of selection that is going to change (e.g. <see cref="SelectedCells"/>, <see cref="SelectedCells"/>)
		/// <seealso cref="SelectedRecords"/>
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
