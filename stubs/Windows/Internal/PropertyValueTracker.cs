// Stand-in for the maker's Infragistics.Windows library: a small working replacement written from this project's callers.
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;

namespace Infragistics.Windows.Internal
{
	/// <summary>
	/// Watches the value of a property path (or dependency property) of a source object through a binding and calls a
	/// handler whenever it changes, until deactivated.
	/// </summary>
	public class PropertyValueTracker : DependencyObject
	{
		#region PropertyValueChangedHandler

		/// <summary>
		/// Called when the tracked value changed.
		/// </summary>
		public delegate void PropertyValueChangedHandler();

		#endregion //PropertyValueChangedHandler

		#region Member Variables

		private PropertyValueChangedHandler _handler;
		private bool _callAsynchronously;
		private bool _isInitializing;
		private DispatcherOperation _pendingCallback;
		private object _tag;

		#endregion //Member Variables

		#region ValueProperty

		private static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
			typeof(object), typeof(PropertyValueTracker), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnValueChanged)));

		private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((PropertyValueTracker)d).OnValueChanged();
		}

		#endregion //ValueProperty

		#region Constructors

		/// <summary>
		/// Starts tracking the property path of the source; the handler is called synchronously.
		/// </summary>
		public PropertyValueTracker(object source, string propertyPath, PropertyValueChangedHandler handler)
			: this(source, new PropertyPath(propertyPath ?? string.Empty), handler, false)
		{
		}

		/// <summary>
		/// Starts tracking the property path of the source.
		/// </summary>
		/// <param name="source">The object whose property is tracked.</param>
		/// <param name="propertyPath">The property path, e.g. "ViewSettings.IndentPerLevel".</param>
		/// <param name="handler">Called when the value changes.</param>
		/// <param name="callAsynchronously">True to call the handler once, later, through the dispatcher for the changes
		/// made until then.</param>
		public PropertyValueTracker(object source, string propertyPath, PropertyValueChangedHandler handler, bool callAsynchronously)
			: this(source, new PropertyPath(propertyPath ?? string.Empty), handler, callAsynchronously)
		{
		}

		/// <summary>
		/// Starts tracking the dependency property of the source.
		/// </summary>
		public PropertyValueTracker(object source, DependencyProperty property, PropertyValueChangedHandler handler, bool callAsynchronously)
			: this(source, new PropertyPath(property), handler, callAsynchronously)
		{
		}

		private PropertyValueTracker(object source, PropertyPath path, PropertyValueChangedHandler handler, bool callAsynchronously)
		{
			if (null == handler)
				throw new ArgumentNullException("handler");

			this._handler = handler;
			this._callAsynchronously = callAsynchronously;

			Binding binding = new Binding();
			binding.Source = source;
			binding.Path = path;
			binding.Mode = BindingMode.OneWay;

			// the first value that the binding delivers is the starting point, not a change
			this._isInitializing = true;

			try
			{
				BindingOperations.SetBinding(this, PropertyValueTracker.ValueProperty, binding);
			}
			finally
			{
				this._isInitializing = false;
			}
		}

		#endregion //Constructors

		#region Properties

		/// <summary>
		/// Returns or sets a value that the owner of the tracker associates with it.
		/// </summary>
		public object Tag
		{
			get { return this._tag; }
			set { this._tag = value; }
		}

		#endregion //Properties

		#region Methods

		#region Deactivate

		/// <summary>
		/// Stops tracking: the handler is not called any more.
		/// </summary>
		public void Deactivate()
		{
			this._handler = null;

			if (null != this._pendingCallback)
			{
				this._pendingCallback.Abort();
				this._pendingCallback = null;
			}

			BindingOperations.ClearBinding(this, PropertyValueTracker.ValueProperty);
		}

		#endregion //Deactivate

		#region OnValueChanged

		private void OnValueChanged()
		{
			if (this._isInitializing || null == this._handler)
				return;

			if (!this._callAsynchronously)
			{
				this._handler();
				return;
			}

			if (null == this._pendingCallback)
				this._pendingCallback = this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(this.OnAsyncCallback));
		}

		private void OnAsyncCallback()
		{
			this._pendingCallback = null;

			PropertyValueChangedHandler handler = this._handler;

			if (null != handler)
				handler();
		}

		#endregion //OnValueChanged

		#endregion //Methods
	}
}
