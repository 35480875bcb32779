// Stand-in for the maker's Infragistics.Windows.Internal library: a small working replacement written from this project's callers.
using System;
using System.Windows;

namespace Infragistics.Windows.Internal
{
	#region PropertySerializationInfo

	/// <summary>
	/// Names a serialized property of an object and its type. The name "[]" stands for the items of the object
	/// (the value is then an enumerable of items of the given type).
	/// </summary>
	/// <seealso cref="ObjectSerializationInfo"/>
	public class PropertySerializationInfo
	{
		#region Member Variables

		/// <summary>
		/// The property name that stands for the items of a collection.
		/// </summary>
		public const string ItemsPropertyName = "[]";

		private Type _type;
		private string _name;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="PropertySerializationInfo"/>.
		/// </summary>
		/// <param name="type">The type of the property's values (of the items for "[]").</param>
		/// <param name="name">The property name, or "[]" for the items of a collection.</param>
		public PropertySerializationInfo(Type type, string name)
		{
			if (null == type)
				throw new ArgumentNullException("type");

			if (string.IsNullOrEmpty(name))
				throw new ArgumentNullException("name");

			this._type = type;
			this._name = name;
		}

		#endregion //Constructor

		#region Properties

		#region IsItems

		/// <summary>
		/// Returns whether this entry stands for the items of a collection ("[]").
		/// </summary>
		public bool IsItems
		{
			get { return this._name == ItemsPropertyName; }
		}

		#endregion //IsItems

		#region Name

		/// <summary>
		/// Returns the property name.
		/// </summary>
		public string Name
		{
			get { return this._name; }
		}

		#endregion //Name

		#region Type

		/// <summary>
		/// Returns the type of the property's values.
		/// </summary>
		public Type Type
		{
			get { return this._type; }
		}

		#endregion //Type

		#endregion //Properties

		#region Create

		/// <summary>
		/// Returns the entry for a dependency property (its name and property type).
		/// </summary>
		/// <param name="property">The dependency property.</param>
		public static PropertySerializationInfo Create(DependencyProperty property)
		{
			if (null == property)
				throw new ArgumentNullException("property");

			return new PropertySerializationInfo(property.PropertyType, property.Name);
		}

		#endregion //Create
	}

	#endregion //PropertySerializationInfo
}
