// Stand-in for the maker's Infragistics.Windows helpers library: a small working replacement written from this project's callers.
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Windows.Helpers
{
	/// <summary>
	/// Helpers for the visual states of templated controls.
	/// </summary>
	public static class VisualStateUtilities
	{
		#region GetHasVisualStateGroups

		/// <summary>
		/// Returns true if the root of the control's template (or the element itself) defines visual state groups.
		/// </summary>
		public static bool GetHasVisualStateGroups(FrameworkElement element)
		{
			if (null == element)
				return false;

			FrameworkElement root = VisualTreeHelper.GetChildrenCount(element) > 0
				? VisualTreeHelper.GetChild(element, 0) as FrameworkElement
				: null;

			return VisualStateUtilities.HasGroups(root) || VisualStateUtilities.HasGroups(element);
		}

		private static bool HasGroups(FrameworkElement element)
		{
			if (null == element)
				return false;

			IList groups = VisualStateManager.GetVisualStateGroups(element);

			return null != groups && groups.Count > 0;
		}

		#endregion //GetHasVisualStateGroups

		#region GoToState

		/// <summary>
		/// Moves the control to the first of the states that its template defines; returns false if it defines none of them.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="useTransitions">True to use the transitions between the states.</param>
		/// <param name="stateNames">The states in order of preference (e.g. a specific state, then its fallback).</param>
		public static bool GoToState(Control control, bool useTransitions, params string[] stateNames)
		{
			if (null == control || null == stateNames)
				return false;

			foreach (string stateName in stateNames)
			{
				if (!string.IsNullOrEmpty(stateName) && VisualStateManager.GoToState(control, stateName, useTransitions))
					return true;
			}

			return false;
		}

		#endregion //GoToState
	}
}
