using System.Windows;

namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides information about the <see cref="DataPresenterBase.InitializeCellValuePresenter"/> event, raised when a
	/// <see cref="CellValuePresenter"/> is initialized for a cell.
	/// </summary>
	public class InitializeCellValuePresenterEventArgs : RoutedEventArgs
	{
		#region Member Variables

		private CellValuePresenter _cellValuePresenter;
		private bool _reInitialize;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="InitializeCellValuePresenterEventArgs"/> class.
		/// </summary>
		/// <param name="cellValuePresenter">The presenter being initialized</param>
		/// <param name="reInitialize">False the first time the presenter is initialized, true when it is initialized for another cell or again</param>
		public InitializeCellValuePresenterEventArgs( CellValuePresenter cellValuePresenter, bool reInitialize )
		{
			this._cellValuePresenter = cellValuePresenter;
			this._reInitialize = reInitialize;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the <see cref="CellValuePresenter"/> being initialized.
		/// </summary>
		public CellValuePresenter CellValuePresenter
		{
			get { return this._cellValuePresenter; }
		}

		/// <summary>
		/// Returns false the first time the presenter is initialized and true when it is initialized again.
		/// </summary>
		public bool ReInitialize
		{
			get { return this._reInitialize; }
		}

		#endregion //Properties
	}
}
