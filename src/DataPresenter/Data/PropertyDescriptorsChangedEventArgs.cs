using System;
using System.ComponentModel;

namespace Infragistics.Windows.Internal
{
	/// <summary>
	/// Event arguments of <see cref="PropertyDescriptorProvider.PropertyDescriptorsChanged"/>.
	/// </summary>
	public class PropertyDescriptorsChangedEventArgs : EventArgs
	{
		#region Member Variables

		private PropertyDescriptorProvider _provider;
		private PropertyDescriptor[] _propertiesAdded;
		private PropertyDescriptor[] _propertiesRemoved;
		private PropertyDescriptor[] _propertiesChanged;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="PropertyDescriptorsChangedEventArgs"/>.
		/// </summary>
		/// <param name="provider">The provider whose properties changed.</param>
		/// <param name="propertiesAdded">The properties that were added, or null.</param>
		/// <param name="propertiesRemoved">The properties that were removed, or null.</param>
		/// <param name="propertiesChanged">The properties that changed, or null.</param>
		public PropertyDescriptorsChangedEventArgs( PropertyDescriptorProvider provider, PropertyDescriptor[] propertiesAdded,
			PropertyDescriptor[] propertiesRemoved, PropertyDescriptor[] propertiesChanged )
		{
			this._provider = provider;
			this._propertiesAdded = propertiesAdded;
			this._propertiesRemoved = propertiesRemoved;
			this._propertiesChanged = propertiesChanged;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the properties that were added (null if none).
		/// </summary>
		public PropertyDescriptor[] PropertiesAdded
		{
			get { return this._propertiesAdded; }
		}

		/// <summary>
		/// Returns the properties that changed (null if none).
		/// </summary>
		public PropertyDescriptor[] PropertiesChanged
		{
			get { return this._propertiesChanged; }
		}

		/// <summary>
		/// Returns the properties that were removed (null if none).
		/// </summary>
		public PropertyDescriptor[] PropertiesRemoved
		{
			get { return this._propertiesRemoved; }
		}

		/// <summary>
		/// Returns the provider whose properties changed.
		/// </summary>
		public PropertyDescriptorProvider Provider
		{
			get { return this._provider; }
		}

		#endregion //Properties
	}
}
