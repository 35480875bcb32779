// Stand-in for the maker's Infragistics core library: a small working replacement written from this project's callers.
using System;
using System.Windows;

namespace Infragistics
{
	/// <summary>
	/// Helpers to create dependency property metadata and register dependency properties.
	/// </summary>
	public static class DependencyPropertyUtilities
	{
		#region CreateMetadata

		/// <summary>
		/// Creates metadata with no default value and the change callback.
		/// </summary>
		public static PropertyMetadata CreateMetadata(PropertyChangedCallback changedCallback)
		{
			return new FrameworkPropertyMetadata(changedCallback);
		}

		/// <summary>
		/// Creates metadata with the default value.
		/// </summary>
		public static PropertyMetadata CreateMetadata(object defaultValue)
		{
			return new FrameworkPropertyMetadata(defaultValue);
		}

		/// <summary>
		/// Creates metadata with the default value and the change callback.
		/// </summary>
		public static PropertyMetadata CreateMetadata(object defaultValue, PropertyChangedCallback changedCallback)
		{
			return new FrameworkPropertyMetadata(defaultValue, changedCallback);
		}

		#endregion //CreateMetadata

		#region Register

		/// <summary>
		/// Registers a dependency property with the metadata.
		/// </summary>
		public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata metadata)
		{
			return DependencyProperty.Register(name, propertyType, ownerType, metadata);
		}

		#endregion //Register
	}
}
