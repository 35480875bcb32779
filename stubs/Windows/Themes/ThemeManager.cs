// Stand-in for the maker's Infragistics.Windows themes library: a small working replacement written from this project's callers.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace Infragistics.Windows.Themes
{
	/// <summary>
	/// Keeps the themes: the resource sets (by grouping and theme name), the groupings each control type uses and the
	/// controls that take a theme; the attached <see cref="ThemeProperty"/> applies a theme to a registered control by
	/// merging the resource sets of its groupings for that theme into its resources.
	/// </summary>
	public static class ThemeManager
	{
		#region Member Variables

		private static readonly object _lock = new object();

		// grouping -> theme name -> locator
		private static readonly Dictionary<string, Dictionary<string, ResourceSetLocator>> _locators =
			new Dictionary<string, Dictionary<string, ResourceSetLocator>>(StringComparer.OrdinalIgnoreCase);

		// control type -> groupings
		private static readonly Dictionary<Type, List<string>> _groupings = new Dictionary<Type, List<string>>();

		private static readonly HashSet<Type> _registeredControls = new HashSet<Type>();

		private static readonly HashSet<Assembly> _scannedAssemblies = new HashSet<Assembly>();
		private static readonly Dictionary<AssemblyResourceSetLoader, HashSet<string>> _loaders =
			new Dictionary<AssemblyResourceSetLoader, HashSet<string>>();

		// resource dictionaries belong to the thread that loaded them
		[ThreadStatic]
		private static Dictionary<ResourceSetLocator, ResourceDictionary> g_LoadedResourceSets;

		#endregion //Member Variables

		#region ThemeProperty

		/// <summary>
		/// Identifies the attached Theme property: the name of the theme applied to a control.
		/// </summary>
		public static readonly DependencyProperty ThemeProperty = DependencyProperty.RegisterAttached("Theme",
			typeof(string), typeof(ThemeManager), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnThemeChanged)));

		/// <summary>
		/// Returns the name of the theme applied to the object.
		/// </summary>
		public static string GetTheme(DependencyObject d)
		{
			return (string)d.GetValue(ThemeManager.ThemeProperty);
		}

		/// <summary>
		/// Sets the name of the theme applied to the object.
		/// </summary>
		public static void SetTheme(DependencyObject d, string value)
		{
			d.SetValue(ThemeManager.ThemeProperty, value);
		}

		private static void OnThemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			FrameworkElement fe = d as FrameworkElement;

			if (null != fe && ThemeManager.IsControlRegistered(fe.GetType()))
				ThemeManager.ApplyTheme(fe, (string)e.NewValue);
		}

		#endregion //ThemeProperty

		#region AppliedResourceSetsProperty

		// the resource sets that ApplyTheme merged into an element's resources, so that the next theme replaces them
		private static readonly DependencyProperty AppliedResourceSetsProperty = DependencyProperty.RegisterAttached("AppliedResourceSets",
			typeof(List<ResourceDictionary>), typeof(ThemeManager), new FrameworkPropertyMetadata(null));

		#endregion //AppliedResourceSetsProperty

		#region ThemeChangedEvent

		/// <summary>
		/// Identifies the routed event raised when the theme of a control changes.
		/// </summary>
		public static readonly RoutedEvent ThemeChangedEvent = EventManager.RegisterRoutedEvent("ThemeChanged",
			RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<string>), typeof(ThemeManager));

		#endregion //ThemeChangedEvent

		#region Methods

		#region ApplyTheme

		private static void ApplyTheme(FrameworkElement element, string theme)
		{
			ResourceDictionary resources = element.Resources;
			List<ResourceDictionary> applied = (List<ResourceDictionary>)element.GetValue(ThemeManager.AppliedResourceSetsProperty);

			if (null != applied)
			{
				foreach (ResourceDictionary resourceSet in applied)
					resources.MergedDictionaries.Remove(resourceSet);
			}

			applied = new List<ResourceDictionary>();

			if (!string.IsNullOrEmpty(theme))
			{
				foreach (string grouping in ThemeManager.GetGroupings(element.GetType()))
				{
					ResourceDictionary resourceSet = ThemeManager.GetResourceSet(theme, grouping);

					if (null != resourceSet && !applied.Contains(resourceSet))
					{
						resources.MergedDictionaries.Add(resourceSet);
						applied.Add(resourceSet);
					}
				}
			}

			if (applied.Count > 0)
				element.SetValue(ThemeManager.AppliedResourceSetsProperty, applied);
			else
				element.ClearValue(ThemeManager.AppliedResourceSetsProperty);
		}

		#endregion //ApplyTheme

		#region EnsureResourceSetsRegistered

		// finds the resource set loaders of the loaded assemblies and lets each register the grouping's resource sets once
		private static void EnsureResourceSetsRegistered(string grouping)
		{
			List<AssemblyResourceSetLoader> toCall = new List<AssemblyResourceSetLoader>();

			lock (ThemeManager._lock)
			{
				string ownName = typeof(ThemeManager).Assembly.GetName().Name;

				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (!ThemeManager._scannedAssemblies.Add(assembly))
						continue;

					if (assembly.IsDynamic || !ThemeManager.ReferencesAssembly(assembly, ownName))
						continue;

					foreach (Type type in ThemeManager.GetTypesSafe(assembly))
					{
						if (type.IsAbstract || !typeof(AssemblyResourceSetLoader).IsAssignableFrom(type) ||
							null == type.GetConstructor(Type.EmptyTypes))
							continue;

						ThemeManager._loaders.Add((AssemblyResourceSetLoader)Activator.CreateInstance(type), new HashSet<string>(StringComparer.OrdinalIgnoreCase));
					}
				}

				foreach (KeyValuePair<AssemblyResourceSetLoader, HashSet<string>> entry in ThemeManager._loaders)
				{
					if (entry.Value.Add(grouping))
						toCall.Add(entry.Key);
				}
			}

			foreach (AssemblyResourceSetLoader loader in toCall)
				loader.RegisterResourceSets(grouping);
		}

		private static bool ReferencesAssembly(Assembly assembly, string name)
		{
			if (string.Equals(assembly.GetName().Name, name, StringComparison.OrdinalIgnoreCase))
				return true;

			foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
			{
				if (string.Equals(reference.Name, name, StringComparison.OrdinalIgnoreCase))
					return true;
			}

			return false;
		}

		private static Type[] GetTypesSafe(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException ex)
			{
				return Array.FindAll(ex.Types, t => null != t);
			}
		}

		#endregion //EnsureResourceSetsRegistered

		#region GetGroupings

		// the groupings registered for the type and its base types
		private static List<string> GetGroupings(Type type)
		{
			List<string> groupings = new List<string>();

			lock (ThemeManager._lock)
			{
				for (Type t = type; null != t; t = t.BaseType)
				{
					List<string> list;

					if (ThemeManager._groupings.TryGetValue(t, out list))
					{
						foreach (string grouping in list)
						{
							if (!groupings.Contains(grouping))
								groupings.Add(grouping);
						}
					}
				}
			}

			return groupings;
		}

		#endregion //GetGroupings

		#region GetResourceSet

		/// <summary>
		/// Returns the resources of the theme for the grouping, loaded from the registered locator's XAML files, or null
		/// if no such theme is registered for the grouping.
		/// </summary>
		/// <param name="theme">The name of the theme.</param>
		/// <param name="grouping">The grouping of controls.</param>
		public static ResourceDictionary GetResourceSet(string theme, string grouping)
		{
			if (string.IsNullOrEmpty(theme) || string.IsNullOrEmpty(grouping))
				return null;

			ThemeManager.EnsureResourceSetsRegistered(grouping);

			ResourceSetLocator locator = null;

			lock (ThemeManager._lock)
			{
				Dictionary<string, ResourceSetLocator> themes;

				if (ThemeManager._locators.TryGetValue(grouping, out themes))
					themes.TryGetValue(theme, out locator);
			}

			if (null == locator)
				return null;

			if (null == ThemeManager.g_LoadedResourceSets)
				ThemeManager.g_LoadedResourceSets = new Dictionary<ResourceSetLocator, ResourceDictionary>();

			ResourceDictionary resourceSet;

			if (!ThemeManager.g_LoadedResourceSets.TryGetValue(locator, out resourceSet))
			{
				resourceSet = new ResourceDictionary();

				foreach (Uri uri in locator.GetResourceUris())
				{
					ResourceDictionary dictionary = new ResourceDictionary();
					dictionary.Source = uri;
					resourceSet.MergedDictionaries.Add(dictionary);
				}

				ThemeManager.g_LoadedResourceSets[locator] = resourceSet;
			}

			return resourceSet;
		}

		#endregion //GetResourceSet

		#region GetThemes

		/// <summary>
		/// Returns the names of the themes registered for the grouping, sorted.
		/// </summary>
		internal static string[] GetThemes(string grouping)
		{
			if (string.IsNullOrEmpty(grouping))
				return new string[0];

			ThemeManager.EnsureResourceSetsRegistered(grouping);

			lock (ThemeManager._lock)
			{
				Dictionary<string, ResourceSetLocator> themes;

				if (!ThemeManager._locators.TryGetValue(grouping, out themes))
					return new string[0];

				string[] names = new string[themes.Count];
				themes.Keys.CopyTo(names, 0);
				Array.Sort(names, StringComparer.OrdinalIgnoreCase);
				return names;
			}
		}

		#endregion //GetThemes

		#region IsControlRegistered

		private static bool IsControlRegistered(Type type)
		{
			lock (ThemeManager._lock)
			{
				for (Type t = type; null != t; t = t.BaseType)
				{
					if (ThemeManager._registeredControls.Contains(t))
						return true;
				}
			}

			return false;
		}

		#endregion //IsControlRegistered

		#region RegisterControl

		/// <summary>
		/// Registers a control type (and its derived types) as one that <see cref="ThemeProperty"/> applies themes to.
		/// </summary>
		internal static void RegisterControl(Type controlType)
		{
			if (null == controlType)
				throw new ArgumentNullException("controlType");

			lock (ThemeManager._lock)
				ThemeManager._registeredControls.Add(controlType);
		}

		#endregion //RegisterControl

		#region RegisterGroupings

		/// <summary>
		/// Registers the groupings whose resource sets a control type (and its derived types) uses.
		/// </summary>
		/// <param name="controlType">The control type.</param>
		/// <param name="groupings">The groupings, e.g. "Primitives", "Editors", "DataPresenter".</param>
		public static void RegisterGroupings(Type controlType, params string[] groupings)
		{
			if (null == controlType)
				throw new ArgumentNullException("controlType");

			if (null == groupings)
				throw new ArgumentNullException("groupings");

			lock (ThemeManager._lock)
			{
				List<string> list;

				if (!ThemeManager._groupings.TryGetValue(controlType, out list))
				{
					list = new List<string>();
					ThemeManager._groupings.Add(controlType, list);
				}

				foreach (string grouping in groupings)
				{
					if (!string.IsNullOrEmpty(grouping) && !list.Contains(grouping))
						list.Add(grouping);
				}
			}
		}

		#endregion //RegisterGroupings

		#region RegisterResourceSet

		/// <summary>
		/// Registers a resource set: the locator's theme becomes available for its grouping (replacing an earlier
		/// registration of the same theme and grouping).
		/// </summary>
		public static void RegisterResourceSet(ResourceSetLocator locator)
		{
			if (null == locator)
				throw new ArgumentNullException("locator");

			lock (ThemeManager._lock)
			{
				Dictionary<string, ResourceSetLocator> themes;

				if (!ThemeManager._locators.TryGetValue(locator.Grouping, out themes))
				{
					themes = new Dictionary<string, ResourceSetLocator>(StringComparer.OrdinalIgnoreCase);
					ThemeManager._locators.Add(locator.Grouping, themes);
				}

				themes[locator.Theme] = locator;
			}
		}

		#endregion //RegisterResourceSet

		#endregion //Methods
	}
}
