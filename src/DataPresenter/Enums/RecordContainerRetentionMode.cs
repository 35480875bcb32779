namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// What happens to the elements of records that go out of view.
	/// </summary>
	public enum RecordContainerRetentionMode
	{
		/// <summary>
		/// They are discarded.
		/// </summary>
		DiscardDeactivatedContainers,

		/// <summary>
		/// They are retained for reuse.
		/// </summary>
		RetainDeactivatedContainers,

		/// <summary>
		/// They are retained until the data presenter is resized.
		/// </summary>
		RetainDeactivatedContainersUntilResize,

		/// <summary>
		/// They are retained permanently.
		/// </summary>
		RetainDeactivatedContainersPermanently
	}
}
