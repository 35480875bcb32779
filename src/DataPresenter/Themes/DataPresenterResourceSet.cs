namespace Infragistics.Windows.Themes
{
	#region DataPresenterResourceSet

	/// <summary>
	/// Base of the data presenter's resource sets: a resource dictionary of the data presenter's styles for the theme
	/// its locator names (loaded from the locator's ResourcePath); the static Location gives the locator, and so the
	/// grouping, "DataPresenter".
	/// </summary>
	/// <typeparam name="T">The locator of the theme's resources.</typeparam>
	public class DataPresenterResourceSet<T> : ResourceSet<T> where T : ResourceSetLocator, new()
	{
		#region Constructor

		/// <summary>
		/// Creates the resource set, loading the theme's resources.
		/// </summary>
		public DataPresenterResourceSet()
		{
		}

		#endregion //Constructor
	}

	#endregion //DataPresenterResourceSet
}
