using System;
using System.ComponentModel;

namespace Infragistics.Windows.Internal
{
	/// <summary>
	/// A read-only property descriptor whose value is the item itself. It stands for the one field of items that have
	/// no properties of their own (strings, numbers, dates, ...).
	/// </summary>
	public class ValuePropertyDescriptor : PropertyDescriptor
	{
		#region Member Variables

		/// <summary>
		/// The name of the property.
		/// </summary>
		public const string PropertyName = "Value";

		private Type _valueType;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="ValuePropertyDescriptor"/> for items of the specified type.
		/// </summary>
		public ValuePropertyDescriptor( Type valueType )
			: base( PropertyName, null )
		{
			this._valueType = valueType ?? typeof( object );
		}

		#endregion //Constructor

		#region Base Class Overrides

		/// <summary>
		/// Returns the type of the items.
		/// </summary>
		public override Type ComponentType
		{
			get { return this._valueType; }
		}

		/// <summary>
		/// Returns true: the item itself can not be replaced through the descriptor.
		/// </summary>
		public override bool IsReadOnly
		{
			get { return true; }
		}

		/// <summary>
		/// Returns the type of the items.
		/// </summary>
		public override Type PropertyType
		{
			get { return this._valueType; }
		}

		/// <summary>
		/// Returns false.
		/// </summary>
		public override bool CanResetValue( object component )
		{
			return false;
		}

		/// <summary>
		/// Returns the item itself.
		/// </summary>
		public override object GetValue( object component )
		{
			return component;
		}

		/// <summary>
		/// Not supported: the descriptor is read-only.
		/// </summary>
		public override void ResetValue( object component )
		{
			throw new NotSupportedException( );
		}

		/// <summary>
		/// Not supported: the descriptor is read-only.
		/// </summary>
		public override void SetValue( object component, object value )
		{
			throw new NotSupportedException( );
		}

		/// <summary>
		/// Returns false.
		/// </summary>
		public override bool ShouldSerializeValue( object component )
		{
			return false;
		}

		#endregion //Base Class Overrides
	}
}
