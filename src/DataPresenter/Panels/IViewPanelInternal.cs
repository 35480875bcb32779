namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Implemented by the view panels that keep state about the records they show which a reset of the root data
	/// source makes stale.
	/// </summary>
	internal interface IViewPanelInternal
	{
		/// <summary>
		/// Called when the root data source was reset: the panel scrolls back to the first record.
		/// </summary>
		void OnRootDataSourceReset();
	}
}
