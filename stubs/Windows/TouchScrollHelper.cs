// Stand-in for the maker's InfragisticsWPF library (touch scrolling): a small working replacement written from this project's callers.
using System;
using System.Windows;
using System.Windows.Input;
using Infragistics.Controls;

namespace Infragistics.Windows
{
	/// <summary>
	/// Scrolls the content of an <see cref="ISupportScrollHelper"/> when the user pans its element with touch
	/// (WPF manipulation events), in the directions the scroll target allows at the touch point, with inertia.
	/// </summary>
	public class TouchScrollHelper
	{
		#region Constants

		// deceleration of the inertia, in device independent pixels per square millisecond
		private const double InertiaDeceleration = 0.002;

		#endregion //Constants

		#region Member Variables

		private FrameworkElement _element;
		private ISupportScrollHelper _scrollTarget;
		private bool _isEnabled;
		private TouchState _state = TouchState.NotDown;
		private TouchScrollMode _mode = TouchScrollMode.NoScroll;

		// pan distance not yet turned into whole items (for ScrollType.Area)
		private double _pendingX;
		private double _pendingY;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates a helper that pans the element's content through the scroll target.
		/// </summary>
		/// <param name="element">The element receiving the touch manipulations.</param>
		/// <param name="scrollTarget">The object whose scroll values are changed.</param>
		public TouchScrollHelper(FrameworkElement element, ISupportScrollHelper scrollTarget)
		{
			if (element == null)
				throw new ArgumentNullException("element");

			if (scrollTarget == null)
				throw new ArgumentNullException("scrollTarget");

			this._element = element;
			this._scrollTarget = scrollTarget;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets/sets whether touch panning scrolls the content.
		/// </summary>
		public bool IsEnabled
		{
			get { return this._isEnabled; }
			set
			{
				if (value == this._isEnabled)
					return;

				this._isEnabled = value;

				if (value)
				{
					this._element.ManipulationStarting += new EventHandler<ManipulationStartingEventArgs>(this.OnManipulationStarting);
					this._element.ManipulationDelta += new EventHandler<ManipulationDeltaEventArgs>(this.OnManipulationDelta);
					this._element.ManipulationInertiaStarting += new EventHandler<ManipulationInertiaStartingEventArgs>(this.OnManipulationInertiaStarting);
					this._element.ManipulationCompleted += new EventHandler<ManipulationCompletedEventArgs>(this.OnManipulationCompleted);
				}
				else
				{
					this._element.ManipulationStarting -= new EventHandler<ManipulationStartingEventArgs>(this.OnManipulationStarting);
					this._element.ManipulationDelta -= new EventHandler<ManipulationDeltaEventArgs>(this.OnManipulationDelta);
					this._element.ManipulationInertiaStarting -= new EventHandler<ManipulationInertiaStartingEventArgs>(this.OnManipulationInertiaStarting);
					this._element.ManipulationCompleted -= new EventHandler<ManipulationCompletedEventArgs>(this.OnManipulationCompleted);

					this.EndPan();
				}
			}
		}

		#endregion //Properties

		#region Methods

		#region Manipulation handlers

		private void OnManipulationStarting(object sender, ManipulationStartingEventArgs e)
		{
			Point pt = Mouse.GetPosition(this._element);
			UIElement over = this._element.InputHitTest(pt) as UIElement;

			TouchDevice touch = null;
			foreach (IManipulator manipulator in e.Manipulators)
			{
				touch = manipulator as TouchDevice;
				if (touch != null)
					break;
			}

			if (touch != null)
			{
				pt = touch.GetTouchPoint(this._element).Position;
				over = touch.DirectlyOver as UIElement ?? this._element.InputHitTest(pt) as UIElement;
			}

			this._mode = this._scrollTarget.GetScrollModeFromPoint(pt, over);

			if (this._mode == TouchScrollMode.NoScroll)
			{
				// leave the touch to the element under it
				e.Cancel();
				return;
			}

			e.ManipulationContainer = this._element;
			e.Mode = this._mode == TouchScrollMode.Both
				? ManipulationModes.Translate
				: this._mode == TouchScrollMode.Horizontal ? ManipulationModes.TranslateX : ManipulationModes.TranslateY;

			this._pendingX = 0;
			this._pendingY = 0;
			this.SetState(TouchState.Pending);
			e.Handled = true;
		}

		private void OnManipulationDelta(object sender, ManipulationDeltaEventArgs e)
		{
			if (this._state == TouchState.NotDown)
				return;

			if (this._state == TouchState.Pending)
				this.SetState(TouchState.Scrolling);

			Vector translation = e.DeltaManipulation.Translation;

			if ((this._mode & TouchScrollMode.Horizontal) != 0 && translation.X != 0)
			{
				this._pendingX -= translation.X;
				this._scrollTarget.HorizontalValue = this.Advance(
					this._scrollTarget.HorizontalValue, this._scrollTarget.HorizontalMax, this._scrollTarget.HorizontalScrollType,
					ref this._pendingX, this._scrollTarget.GetFirstItemWidth());
			}

			if ((this._mode & TouchScrollMode.Vertical) != 0 && translation.Y != 0)
			{
				this._pendingY -= translation.Y;
				this._scrollTarget.VerticalValue = this.Advance(
					this._scrollTarget.VerticalValue, this._scrollTarget.VerticalMax, this._scrollTarget.VerticalScrollType,
					ref this._pendingY, this._scrollTarget.GetFirstItemHeight());
			}

			e.Handled = true;
		}

		private void OnManipulationInertiaStarting(object sender, ManipulationInertiaStartingEventArgs e)
		{
			if (this._state == TouchState.NotDown)
				return;

			e.TranslationBehavior.DesiredDeceleration = InertiaDeceleration;
			this.SetState(TouchState.Inertia);
			e.Handled = true;
		}

		private void OnManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
		{
			if (this._state == TouchState.NotDown)
				return;

			this.EndPan();
			e.Handled = true;
		}

		#endregion //Manipulation handlers

		#region Advance

		// returns the scroll value moved by the pending pan distance; for item based values only whole items are taken
		private double Advance(double value, double max, ScrollType scrollType, ref double pending, double itemExtent)
		{
			double delta;

			if (scrollType == ScrollType.Area && itemExtent > 0)
			{
				delta = Math.Truncate(pending / itemExtent);
				pending -= delta * itemExtent;
			}
			else
			{
				delta = pending;
				pending = 0;
			}

			return Math.Max(0, Math.Min(Math.Max(0, max), value + delta));
		}

		#endregion //Advance

		#region EndPan / SetState

		private void EndPan()
		{
			if (this._state == TouchState.NotDown)
				return;

			this._mode = TouchScrollMode.NoScroll;
			this._pendingX = 0;
			this._pendingY = 0;
			this.SetState(TouchState.NotDown);
			this._scrollTarget.OnPanComplete();
		}

		private void SetState(TouchState newState)
		{
			TouchState oldState = this._state;

			if (oldState == newState)
				return;

			this._state = newState;
			this._scrollTarget.OnStateChanged(newState, oldState);
		}

		#endregion //EndPan / SetState

		#endregion //Methods
	}
}
