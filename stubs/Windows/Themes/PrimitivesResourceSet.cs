// Stand-in for the maker's Infragistics.Windows themes library: a small working replacement written from this project's callers.
namespace Infragistics.Windows.Themes
{
	/// <summary>
	/// Base of the resource sets of the shared primitive controls ("Primitives" grouping).
	/// </summary>
	/// <typeparam name="T">The locator of the theme's resources.</typeparam>
	public class PrimitivesResourceSet<T> : ResourceSet<T> where T : ResourceSetLocator, new()
	{
		#region Constructor

		/// <summary>
		/// Creates the resource set, loading the theme's resources.
		/// </summary>
		public PrimitivesResourceSet()
		{
		}

		#endregion //Constructor
	}
}
