namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How long bindings created to get cell values are kept.
	/// </summary>
	public enum BindingRetentionMode
	{
		/// <summary>
		/// Bindings are released when no longer needed.
		/// </summary>
		AutoRelease
	}
}
