// Stand-in for the maker's Infragistics.Windows themes library: a small working replacement written from this project's callers.
using System;
using System.Windows;

namespace Infragistics.Windows.Themes
{
	/// <summary>
	/// Base of the resource sets: a resource dictionary holding the resources of the theme that the locator
	/// <typeparamref name="TLocator"/> describes, loaded from the locator's XAML files.
	/// </summary>
	/// <typeparam name="TLocator">The locator of the theme's resources.</typeparam>
	public abstract class ResourceSet<TLocator> : ResourceDictionary where TLocator : ResourceSetLocator, new()
	{
		#region Member Variables

		private static TLocator _location;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates the resource set and loads the XAML files of <see cref="Location"/> into it.
		/// </summary>
		protected ResourceSet()
		{
			foreach (Uri uri in ResourceSet<TLocator>.Location.GetResourceUris())
			{
				ResourceDictionary dictionary = new ResourceDictionary();
				dictionary.Source = uri;
				this.MergedDictionaries.Add(dictionary);
			}
		}

		#endregion //Constructor

		#region Location

		/// <summary>
		/// Returns the locator that describes the theme, grouping and files of this resource set.
		/// </summary>
		public static TLocator Location
		{
			get
			{
				if (null == ResourceSet<TLocator>._location)
					ResourceSet<TLocator>._location = new TLocator();

				return ResourceSet<TLocator>._location;
			}
		}

		#endregion //Location
	}
}
