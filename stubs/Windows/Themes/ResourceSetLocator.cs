// Stand-in for the maker's Infragistics.Windows themes library: a small working replacement written from this project's callers.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Infragistics.Windows.Themes
{
	/// <summary>
	/// Describes where the resources of one theme for one grouping of controls are: the assembly and the XAML files in it.
	/// </summary>
	public abstract class ResourceSetLocator
	{
		#region Properties

		/// <summary>
		/// The assembly in which the resources are compiled.
		/// </summary>
		public abstract Assembly Assembly { get; }

		/// <summary>
		/// The name of the theme; a theme is requested by this name.
		/// </summary>
		public abstract string Theme { get; }

		/// <summary>
		/// The grouping of controls (e.g. "DataPresenter") whose resources these are.
		/// </summary>
		public abstract string Grouping { get; }

		/// <summary>
		/// The paths of the XAML resource dictionaries in <see cref="Assembly"/>, relative to its root and separated by ';'.
		/// </summary>
		public abstract string ResourcePath { get; }

		#endregion //Properties

		#region Methods

		#region GetResourceUris

		/// <summary>
		/// Returns the pack URIs of the XAML files that <see cref="ResourcePath"/> names.
		/// </summary>
		internal IList<Uri> GetResourceUris()
		{
			List<Uri> uris = new List<Uri>();
			string paths = this.ResourcePath;
			Assembly assembly = this.Assembly;

			if (string.IsNullOrEmpty(paths) || null == assembly)
				return uris;

			// touching the pack scheme registers it with Uri before the first pack URI is created
			string packScheme = System.IO.Packaging.PackUriHelper.UriSchemePack;
			string assemblyName = assembly.GetName().Name;

			foreach (string path in paths.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string relativePath = path.Trim().Replace('\\', '/').TrimStart('/');

				if (relativePath.Length > 0)
					uris.Add(new Uri(packScheme + "://application:,,,/" + assemblyName + ";component/" + relativePath, UriKind.Absolute));
			}

			return uris;
		}

		#endregion //GetResourceUris

		#endregion //Methods
	}
}
