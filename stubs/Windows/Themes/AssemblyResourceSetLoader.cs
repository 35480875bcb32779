// Stand-in for the maker's Infragistics.Windows themes library: a small working replacement written from this project's callers.
namespace Infragistics.Windows.Themes
{
	/// <summary>
	/// Registers the resource sets (theme locators) of one assembly with the <see cref="ThemeManager"/>. The theme
	/// manager finds the non-abstract derived classes in the loaded assemblies and asks each for its resource sets the
	/// first time a grouping is needed.
	/// </summary>
	public abstract class AssemblyResourceSetLoader
	{
		#region Methods

		/// <summary>
		/// Called to register the resource sets of the grouping (all of the assembly's resource sets when null) by calling
		/// <see cref="RegisterResourceSet"/> for each.
		/// </summary>
		/// <param name="groupingName">The grouping being loaded, or null for all groupings.</param>
		protected abstract void OnRegisterResourceSets(string groupingName);

		/// <summary>
		/// Registers a resource set with the <see cref="ThemeManager"/>.
		/// </summary>
		/// <param name="locator">The locator of the resource set.</param>
		protected static void RegisterResourceSet(ResourceSetLocator locator)
		{
			ThemeManager.RegisterResourceSet(locator);
		}

		/// <summary>
		/// Registers the resource sets of the grouping (all of them when null).
		/// </summary>
		internal void RegisterResourceSets(string groupingName)
		{
			this.OnRegisterResourceSets(groupingName);
		}

		#endregion //Methods
	}
}
