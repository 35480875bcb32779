// Stand-in for the maker's Infragistics core library: a small working replacement written from this project's callers.
using System.ComponentModel;
using System.Windows;

namespace Infragistics
{
	/// <summary>
	/// Base for dependency objects that raise <see cref="PropertyChanged"/>.
	/// </summary>
	public abstract class DependencyObjectNotifier : DependencyObject, INotifyPropertyChanged
	{
		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="DependencyObjectNotifier"/>.
		/// </summary>
		protected DependencyObjectNotifier()
		{
		}

		#endregion //Constructor

		#region Events

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion //Events

		#region Methods

		/// <summary>
		/// Raises <see cref="PropertyChanged"/> for the property.
		/// </summary>
		/// <param name="propertyName">The name of the property that changed.</param>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;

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
