// Stand-in for the maker's Infragistics.Windows helpers library: a small working replacement written from this project's callers.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Infragistics.Windows.Helpers
{
	/// <summary>
	/// Maintains the attached read-only IsFocusWithin property on the elements of registered types: true while keyboard
	/// focus is on the element or on one of its visual or logical descendants (which includes the content of its popups).
	/// </summary>
	public static class FocusWithinManager
	{
		#region Member Variables

		private static readonly HashSet<Type> _registeredTypes = new HashSet<Type>();

		#endregion //Member Variables

		#region IsFocusWithin

		private static readonly DependencyPropertyKey IsFocusWithinPropertyKey = DependencyProperty.RegisterAttachedReadOnly("IsFocusWithin",
			typeof(bool), typeof(FocusWithinManager), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

		/// <summary>
		/// Identifies the attached read-only IsFocusWithin property.
		/// </summary>
		public static readonly DependencyProperty IsFocusWithinProperty = FocusWithinManager.IsFocusWithinPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns whether keyboard focus is within the element.
		/// </summary>
		public static bool GetIsFocusWithin(DependencyObject d)
		{
			return (bool)d.GetValue(FocusWithinManager.IsFocusWithinProperty);
		}

		#endregion //IsFocusWithin

		#region RegisterType

		/// <summary>
		/// Starts maintaining IsFocusWithin on the elements of the type (and its derived types).
		/// </summary>
		/// <param name="type">A type deriving from UIElement.</param>
		public static void RegisterType(Type type)
		{
			if (null == type)
				throw new ArgumentNullException("type");

			lock (FocusWithinManager._registeredTypes)
			{
				if (!FocusWithinManager._registeredTypes.Add(type))
					return;
			}

			KeyboardFocusChangedEventHandler handler = new KeyboardFocusChangedEventHandler(FocusWithinManager.OnKeyboardFocusChanged);

			EventManager.RegisterClassHandler(type, Keyboard.GotKeyboardFocusEvent, handler, true);
			EventManager.RegisterClassHandler(type, Keyboard.LostKeyboardFocusEvent, handler, true);
		}

		#endregion //RegisterType

		#region OnKeyboardFocusChanged

		private static void OnKeyboardFocusChanged(object sender, KeyboardFocusChangedEventArgs e)
		{
			UIElement element = sender as UIElement;

			if (null == element)
				return;

			DependencyObject focused = Keyboard.FocusedElement as DependencyObject;
			bool isFocusWithin = element.IsKeyboardFocusWithin ||
				(null != focused && Utilities.IsDescendantOf(element, focused, true));

			if (isFocusWithin != FocusWithinManager.GetIsFocusWithin(element))
				element.SetValue(FocusWithinManager.IsFocusWithinPropertyKey, KnownBoxes.FromValue(isFocusWithin));
		}

		#endregion //OnKeyboardFocusChanged
	}
}
