// Stand-in for the maker's Infragistics core library: a small working replacement written from this project's callers.
using System.ComponentModel;

namespace Infragistics
{
	/// <summary>
	/// Base for objects that raise <see cref="PropertyChanged"/> and know whether anyone listens to it.
	/// </summary>
	public abstract class PropertyChangeNotifier : INotifyPropertyChanged
	{
		#region Member Variables

		private PropertyChangedEventHandler _propertyChanged;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="PropertyChangeNotifier"/>.
		/// </summary>
		protected PropertyChangeNotifier()
		{
		}

		#endregion //Constructor

		#region Events

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				bool hadListeners = this.HasListeners;
				this._propertyChanged += value;

				if (hadListeners != this.HasListeners)
					this.OnHasListenersChanged();
			}
			remove
			{
				bool hadListeners = this.HasListeners;
				this._propertyChanged -= value;

				if (hadListeners != this.HasListeners)
					this.OnHasListenersChanged();
			}
		}

		#endregion //Events

		#region Properties

		/// <summary>
		/// Returns true if at least one handler is attached to <see cref="PropertyChanged"/>.
		/// </summary>
		protected internal bool HasListeners
		{
			get { return null != this._propertyChanged; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Called when <see cref="HasListeners"/> changes, i.e. when the first handler is attached or the last removed.
		/// </summary>
		protected virtual void OnHasListenersChanged()
		{
		}

		/// <summary>
		/// Raises <see cref="PropertyChanged"/> for the property.
		/// </summary>
		/// <param name="propertyName">The name of the property that changed.</param>
		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = this._propertyChanged;

			if (null != handler)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Notifies that the property changed (calls <see cref="OnPropertyChanged"/>).
		/// </summary>
		/// <param name="propertyName">The name of the property that changed; empty for all properties.</param>
		protected internal void RaisePropertyChangedEvent(string propertyName)
		{
			this.OnPropertyChanged(propertyName);
		}

		#endregion //Methods
	}
}
