// Stand-in for the maker's InfragisticsWPF library (scrolling): a small working replacement written from this project's callers.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Infragistics.Windows.Scrolling
{
	/// <summary>
	/// Makes the scroll thumbs inside registered <see cref="IDeferredScrollHost"/> controls scroll deferred (once, when the
	/// thumb is released) whenever the host's <see cref="IDeferredScrollHost.ScrollPanel"/> asks for it.
	/// </summary>
	public static class DeferredScrollService
	{
		#region Member Variables

		private static readonly object _lock = new object();
		private static readonly HashSet<Type> _registeredTypes = new HashSet<Type>();

		// the scroll viewers whose deferred scrolling was switched on for a thumb drag, with their previous local value
		private static readonly Dictionary<ScrollViewer, object> _activeViewers = new Dictionary<ScrollViewer, object>();

		#endregion //Member Variables

		#region Methods

		#region RegisterDeferredScrollHost

		/// <summary>
		/// Registers a control type (implementing <see cref="IDeferredScrollHost"/>) whose thumb drags are watched.
		/// </summary>
		/// <param name="hostType">The control type.</param>
		public static void RegisterDeferredScrollHost(Type hostType)
		{
			if (hostType == null)
				throw new ArgumentNullException("hostType");

			if (!typeof(UIElement).IsAssignableFrom(hostType) || !typeof(IDeferredScrollHost).IsAssignableFrom(hostType))
				throw new ArgumentException("The type must be a UIElement implementing IDeferredScrollHost.", "hostType");

			lock (_lock)
			{
				if (!_registeredTypes.Add(hostType))
					return;
			}

			EventManager.RegisterClassHandler(hostType, Thumb.DragStartedEvent, new DragStartedEventHandler(OnThumbDragStarted), true);
			EventManager.RegisterClassHandler(hostType, Thumb.DragCompletedEvent, new DragCompletedEventHandler(OnThumbDragCompleted), true);
		}

		#endregion //RegisterDeferredScrollHost

		#region OnThumbDragStarted

		private static void OnThumbDragStarted(object sender, DragStartedEventArgs e)
		{
			IDeferredScrollHost host = sender as IDeferredScrollHost;

			if (host == null)
				return;

			IDeferredScrollPanel panel = host.ScrollPanel;

			if (panel == null || !panel.IsDeferredScrollingEnabled)
				return;

			ScrollViewer viewer = GetScrollViewerOfThumb(e.OriginalSource as DependencyObject, sender as DependencyObject);

			if (viewer == null || _activeViewers.ContainsKey(viewer))
				return;

			_activeViewers[viewer] = viewer.ReadLocalValue(ScrollViewer.IsDeferredScrollingEnabledProperty);
			viewer.SetValue(ScrollViewer.IsDeferredScrollingEnabledProperty, true);
		}

		#endregion //OnThumbDragStarted

		#region OnThumbDragCompleted

		private static void OnThumbDragCompleted(object sender, DragCompletedEventArgs e)
		{
			ScrollViewer viewer = GetScrollViewerOfThumb(e.OriginalSource as DependencyObject, sender as DependencyObject);
			object previous;

			if (viewer == null || !_activeViewers.TryGetValue(viewer, out previous))
				return;

			// the scroll viewer has applied the deferred offset when the scroll bar ended the scroll; restore its setting
			_activeViewers.Remove(viewer);

			if (previous == DependencyProperty.UnsetValue)
				viewer.ClearValue(ScrollViewer.IsDeferredScrollingEnabledProperty);
			else
				viewer.SetValue(ScrollViewer.IsDeferredScrollingEnabledProperty, previous);
		}

		#endregion //OnThumbDragCompleted

		#region GetScrollViewerOfThumb

		// returns the scroll viewer whose scroll bar holds the thumb, if the thumb is in a scroll bar
		private static ScrollViewer GetScrollViewerOfThumb(DependencyObject thumb, DependencyObject host)
		{
			bool inScrollBar = false;

			for (DependencyObject d = thumb; d != null; d = d is Visual ? VisualTreeHelper.GetParent(d) : null)
			{
				if (d is ScrollBar)
					inScrollBar = true;

				ScrollViewer viewer = d as ScrollViewer;

				if (viewer != null)
					return inScrollBar ? viewer : null;

				if (d == host)
					break;
			}

			return null;
		}

		#endregion //GetScrollViewerOfThumb

		#endregion //Methods
	}
}
