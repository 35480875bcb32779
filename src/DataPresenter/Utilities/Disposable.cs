namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A simple wrapper class which propgates a disposable state.
	/// </summary>
	internal class Disposable
	{
		private bool _isDisposed;

		/// <summary>
		/// Indicates if the object has been disposed.
		/// </summary>
		public bool IsDisposed
		{
			get { return _isDisposed; }
		}

		/// <summary>
		/// Disposes this instance.
		/// </summary>
		public void Dispose()
		{
			// Only sets a flag. An instance can be shared, so every holder sees IsDisposed become
			// true at once.
			_isDisposed = true;
		}
	}
}
