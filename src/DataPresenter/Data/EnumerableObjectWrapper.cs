using System;
using System.Collections;
using System.ComponentModel;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A data item that stands for one child list of the data source's root object (e.g. a table of a data set): it has
	/// one property, named after the list, whose value is the list, so the list shows as the child records of the item.
	/// </summary>
	internal class EnumerableObjectWrapper : ICustomTypeDescriptor
	{
		#region Member Variables

		private IEnumerable _items;
		private string _name;
		private PropertyDescriptorCollection _properties;

		#endregion //Member Variables

		#region Constructor

		internal EnumerableObjectWrapper( IEnumerable items, string name )
		{
			if ( null == items )
				throw new ArgumentNullException( "items" );

			this._items = items;
			this._name = string.IsNullOrEmpty( name ) ? "Items" : name;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the wrapped list.
		/// </summary>
		internal IEnumerable Items
		{
			get { return this._items; }
		}

		/// <summary>
		/// Returns the name of the list.
		/// </summary>
		internal string Name
		{
			get { return this._name; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Returns the name of the list.
		/// </summary>
		public override string ToString( )
		{
			return this._name;
		}

		private PropertyDescriptorCollection GetPropertiesHelper( )
		{
			if ( null == this._properties )
				this._properties = new PropertyDescriptorCollection( new PropertyDescriptor[] { new ItemsPropertyDescriptor( this._name, this._items.GetType( ) ) }, true );

			return this._properties;
		}

		#endregion //Methods

		#region ICustomTypeDescriptor

		AttributeCollection ICustomTypeDescriptor.GetAttributes( )
		{
			return AttributeCollection.Empty;
		}

		string ICustomTypeDescriptor.GetClassName( )
		{
			return this._name;
		}

		string ICustomTypeDescriptor.GetComponentName( )
		{
			return this._name;
		}

		TypeConverter ICustomTypeDescriptor.GetConverter( )
		{
			return null;
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent( )
		{
			return null;
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty( )
		{
			return this.GetPropertiesHelper( )[0];
		}

		object ICustomTypeDescriptor.GetEditor( Type editorBaseType )
		{
			return null;
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents( )
		{
			return EventDescriptorCollection.Empty;
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents( Attribute[] attributes )
		{
			return EventDescriptorCollection.Empty;
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties( )
		{
			return this.GetPropertiesHelper( );
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties( Attribute[] attributes )
		{
			return this.GetPropertiesHelper( );
		}

		object ICustomTypeDescriptor.GetPropertyOwner( PropertyDescriptor pd )
		{
			return this;
		}

		#endregion //ICustomTypeDescriptor

		#region ItemsPropertyDescriptor

		// The one property of the wrapper: the list.
		private class ItemsPropertyDescriptor : PropertyDescriptor
		{
			private Type _listType;

			internal ItemsPropertyDescriptor( string name, Type listType )
				: base( name, null )
			{
				this._listType = listType;
			}

			public override Type ComponentType
			{
				get { return typeof( EnumerableObjectWrapper ); }
			}

			public override bool IsReadOnly
			{
				get { return true; }
			}

			public override Type PropertyType
			{
				get { return this._listType; }
			}

			public override bool CanResetValue( object component )
			{
				return false;
			}

			public override object GetValue( object component )
			{
				EnumerableObjectWrapper wrapper = component as EnumerableObjectWrapper;

				return null != wrapper ? wrapper._items : null;
			}

			public override void ResetValue( object component )
			{
				throw new NotSupportedException( );
			}

			public override void SetValue( object component, object value )
			{
				throw new NotSupportedException( );
			}

			public override bool ShouldSerializeValue( object component )
			{
				return false;
			}
		}

		#endregion //ItemsPropertyDescriptor
	}
}
