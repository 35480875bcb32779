// Stand-in for the maker's Infragistics.Windows themes library: a small working replacement written from this project's callers.
using System;
using System.Reflection;
using System.Windows;

namespace Infragistics.Windows.Themes
{
	/// <summary>
	/// A resource key made of a type and a name, used for resources that a type exposes through static key properties
	/// (e.g. DataPresenterBase.FieldChooserButtonStyleKey). Two keys are equal when their types and names are.
	/// </summary>
	public class StaticPropertyResourceKey : ResourceKey
	{
		#region Member Variables

		private Type _type;
		private string _name;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="StaticPropertyResourceKey"/>.
		/// </summary>
		/// <param name="type">The type that exposes the key.</param>
		/// <param name="name">The name of the key within the type.</param>
		public StaticPropertyResourceKey(Type type, string name)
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

		/// <summary>
		/// Returns the assembly of the type, where the resource is looked up as a theme resource.
		/// </summary>
		public override Assembly Assembly
		{
			get { return this._type.Assembly; }
		}

		/// <summary>
		/// Returns the name of the key.
		/// </summary>
		public string Name
		{
			get { return this._name; }
		}

		/// <summary>
		/// Returns the type that exposes the key.
		/// </summary>
		public Type Type
		{
			get { return this._type; }
		}

		#endregion //Properties

		#region Base class overrides

		/// <summary>
		/// Returns true if the object is a key with the same type and name.
		/// </summary>
		public override bool Equals(object obj)
		{
			StaticPropertyResourceKey other = obj as StaticPropertyResourceKey;

			return null != other
				&& other._type == this._type
				&& string.Equals(other._name, this._name, StringComparison.Ordinal);
		}

		/// <summary>
		/// Returns a hash code made of the type and the name.
		/// </summary>
		public override int GetHashCode()
		{
			return this._type.GetHashCode() ^ this._name.GetHashCode();
		}

		/// <summary>
		/// Returns "TypeName.Name".
		/// </summary>
		public override string ToString()
		{
			return this._type.Name + "." + this._name;
		}

		#endregion //Base class overrides
	}
}
