// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Themes
{
	#region EditorsResourceSet

	/// <summary>
	/// Base of the editors' resource sets: a resource dictionary of the editors' styles for the theme its locator names
	/// (loaded from the locator's ResourcePath); the static Location gives the locator, and so the grouping, "Editors".
	/// </summary>
	/// <typeparam name="T">The locator of the theme's resources.</typeparam>
	public class EditorsResourceSet<T> : ResourceSet<T> where T : ResourceSetLocator, new()
	{
		#region Constructor

		/// <summary>
		/// Creates the resource set, loading the theme's resources.
		/// </summary>
		public EditorsResourceSet()
		{
		}

		#endregion //Constructor
	}

	#endregion //EditorsResourceSet
}
