// Stand-in for the maker's Infragistics.Windows themes library: a small working replacement written from this project's callers.
using System;

namespace Infragistics.Themes
{
	/// <summary>
	/// Registers the controls that take themes; the themes themselves are kept by
	/// <see cref="Infragistics.Windows.Themes.ThemeManager"/>.
	/// </summary>
	public static class ThemeManager
	{
		#region RegisterControl

		/// <summary>
		/// Registers a control type (and its derived types) as one that a theme set through
		/// <see cref="Infragistics.Windows.Themes.ThemeManager.ThemeProperty"/> is applied to.
		/// </summary>
		/// <param name="controlType">The control type.</param>
		public static void RegisterControl(Type controlType)
		{
			Infragistics.Windows.Themes.ThemeManager.RegisterControl(controlType);
		}

		#endregion //RegisterControl
	}
}
