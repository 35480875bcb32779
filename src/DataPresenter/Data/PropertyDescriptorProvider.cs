using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Xml;

namespace Infragistics.Windows.Internal
{
	/// <summary>
	/// Provides the properties (fields) of the items of a data source: from an <see cref="ITypedList"/>, a
	/// <see cref="DataView"/>, an <see cref="XmlNode"/>, an <see cref="ICustomTypeDescriptor"/> or the item's type.
	/// </summary>
	public abstract class PropertyDescriptorProvider
	{
		#region Events

		/// <summary>
		/// Occurs when properties of the provider were added, removed or changed.
		/// </summary>
		public event EventHandler<PropertyDescriptorsChangedEventArgs> PropertyDescriptorsChanged;

		#endregion //Events

		#region Properties

		/// <summary>
		/// Returns the object that identifies the kind of items (e.g. a type, a table name, an element name); it is used
		/// as the default key of a field layout.
		/// </summary>
		public abstract object Key { get; }

		/// <summary>
		/// Returns the name of the kind of items, or null.
		/// </summary>
		public virtual string Name
		{
			get
			{
				object key = this.Key;

				if ( key is string )
					return (string)key;

				Type type = key as Type;

				return null != type ? type.Name : null;
			}
		}

		/// <summary>
		/// Returns the object the properties come from (the item type, typed list, data view or xml node).
		/// </summary>
		public abstract object Source { get; }

		#endregion //Properties

		#region Methods

		#region Public Methods

		#region CreateProvider

		/// <summary>
		/// Returns the provider of the properties of the item, or of the items of the list when the item is null.
		/// Returns null if neither says what the properties are.
		/// </summary>
		/// <param name="listObject">A data item, or null.</param>
		/// <param name="containingCollection">The list the item belongs to, or null.</param>
		public static PropertyDescriptorProvider CreateProvider( object listObject, IEnumerable containingCollection )
		{
			XmlNode node = listObject as XmlNode;

			if ( null != node )
				return new XmlNodePropertyDescriptorProvider( node );

			DataRowView rowView = listObject as DataRowView;

			if ( null != rowView && null != rowView.DataView )
				return new DataViewPropertyDescriptorProvider( rowView.DataView );

			DataView view = containingCollection as DataView;

			if ( null != view && ( null == listObject || listObject is DataRowView ) )
				return new DataViewPropertyDescriptorProvider( view );

			ITypedList typedList = containingCollection as ITypedList;

			if ( null != typedList && ( null == listObject || !( listObject is ICustomTypeDescriptor ) ) )
				return new TypedListProvider( typedList );

			if ( null != listObject )
			{
				if ( listObject is ICustomTypeDescriptor )
					return new CustomTypeDescriptorProvider( listObject );

				return CreateTypeProvider( listObject.GetType( ) );
			}

			if ( null == containingCollection )
				return null;

			Type itemType = null;
			typedList = GetTypedListFromContainingList( containingCollection, ref itemType );

			if ( null != typedList )
				return new TypedListProvider( typedList );

			if ( null != itemType && typeof( object ) != itemType )
				return CreateTypeProvider( itemType );

			return null;
		}

		#endregion //CreateProvider

		#region GetProperties

		/// <summary>
		/// Returns the properties of the items.
		/// </summary>
		public abstract PropertyDescriptorCollection GetProperties( );

		#endregion //GetProperties

		#region GetTypedListFromContainingList

		/// <summary>
		/// Returns the list as an <see cref="ITypedList"/> when it describes its items, and works out the type of its
		/// items (from IEnumerable&lt;T&gt;, a typed indexer or the first item).
		/// </summary>
		/// <param name="containingList">The list.</param>
		/// <param name="itemType">Receives the item type, if it can be found (left alone otherwise).</param>
		public static ITypedList GetTypedListFromContainingList( object containingList, ref Type itemType )
		{
			if ( null == containingList )
				return null;

			ITypedList typedList = containingList as ITypedList;

			// a collection view describes the items of its source collection
			ICollectionView view = containingList as ICollectionView;

			if ( null == typedList && null != view && null != view.SourceCollection && view.SourceCollection != containingList )
				return GetTypedListFromContainingList( view.SourceCollection, ref itemType );

			Type type = GetItemType( containingList );

			if ( null != type )
				itemType = type;

			if ( null != typedList )
			{
				// a typed list without properties does not describe its items
				PropertyDescriptorCollection props = typedList.GetItemProperties( null );

				if ( null == props || props.Count == 0 )
					return null;
			}

			return typedList;
		}

		#endregion //GetTypedListFromContainingList

		#region IsCompatibleProvider

		/// <summary>
		/// Returns true if the other provider provides the same properties for the same kind of items.
		/// </summary>
		public abstract bool IsCompatibleProvider( PropertyDescriptorProvider provider );

		#endregion //IsCompatibleProvider

		#region ToString

		/// <summary>
		/// Returns a description of the provider.
		/// </summary>
		public override string ToString( )
		{
			object source = this.Source;

			return string.Format( "{0} ({1})", this.GetType( ).Name, null != source ? source.ToString( ) : string.Empty );
		}

		#endregion //ToString

		#endregion //Public Methods

		#region Protected Methods

		#region ArePropertiesEqual

		/// <summary>
		/// Returns true if both collections have properties of the same names and types, in the same order.
		/// </summary>
		protected static bool ArePropertiesEqual( PropertyDescriptorCollection x, PropertyDescriptorCollection y )
		{
			if ( x == y )
				return true;

			if ( null == x || null == y || x.Count != y.Count )
				return false;

			for ( int i = 0; i < x.Count; i++ )
			{
				if ( x[i].Name != y[i].Name || x[i].PropertyType != y[i].PropertyType )
					return false;
			}

			return true;
		}

		#endregion //ArePropertiesEqual

		#region OnPropertyDescriptorsChanged

		/// <summary>
		/// Raises <see cref="PropertyDescriptorsChanged"/>.
		/// </summary>
		protected void OnPropertyDescriptorsChanged( PropertyDescriptor[] added, PropertyDescriptor[] removed, PropertyDescriptor[] changed )
		{
			EventHandler<PropertyDescriptorsChangedEventArgs> handler = this.PropertyDescriptorsChanged;

			if ( null != handler )
				handler( this, new PropertyDescriptorsChangedEventArgs( this, added, removed, changed ) );
		}

		/// <summary>
		/// Compares the old and new properties and raises <see cref="PropertyDescriptorsChanged"/> with the differences.
		/// </summary>
		protected void OnPropertyDescriptorsChanged( PropertyDescriptorCollection oldProperties, PropertyDescriptorCollection newProperties )
		{
			List<PropertyDescriptor> added = new List<PropertyDescriptor>( );
			List<PropertyDescriptor> removed = new List<PropertyDescriptor>( );
			List<PropertyDescriptor> changed = new List<PropertyDescriptor>( );

			if ( null != newProperties )
			{
				foreach ( PropertyDescriptor pd in newProperties )
				{
					PropertyDescriptor old = null != oldProperties ? oldProperties.Find( pd.Name, false ) : null;

					if ( null == old )
						added.Add( pd );
					else if ( old.PropertyType != pd.PropertyType || old.IsReadOnly != pd.IsReadOnly )
						changed.Add( pd );
				}
			}

			if ( null != oldProperties )
			{
				foreach ( PropertyDescriptor pd in oldProperties )
				{
					if ( null == newProperties || null == newProperties.Find( pd.Name, false ) )
						removed.Add( pd );
				}
			}

			if ( added.Count + removed.Count + changed.Count > 0 )
			{
				this.OnPropertyDescriptorsChanged(
					added.Count > 0 ? added.ToArray( ) : null,
					removed.Count > 0 ? removed.ToArray( ) : null,
					changed.Count > 0 ? changed.ToArray( ) : null );
			}
		}

		#endregion //OnPropertyDescriptorsChanged

		#endregion //Protected Methods

		#region Internal Methods

		#region OnListMetadataChanged

		// Called by the providers that listen to the ListChanged event of their list: when the list reports that the
		// properties of its items were added, removed or changed, raises PropertyDescriptorsChanged with the differences
		// between the properties last returned (oldProperties) and the current ones.
		internal void OnListMetadataChanged( ListChangedEventArgs e, PropertyDescriptorCollection oldProperties )
		{
			switch ( e.ListChangedType )
			{
				case ListChangedType.PropertyDescriptorAdded:
				case ListChangedType.PropertyDescriptorDeleted:
				case ListChangedType.PropertyDescriptorChanged:
					this.OnPropertyDescriptorsChanged( oldProperties, this.GetProperties( ) );
					break;
			}
		}

		#endregion //OnListMetadataChanged

		#endregion //Internal Methods

		#region Private Methods

		#region CreateTypeProvider

		private static PropertyDescriptorProvider CreateTypeProvider( Type type )
		{
			if ( IsValueType( type ) )
				return new ValueProvider( type );

			return new TypeProvider( type );
		}

		#endregion //CreateTypeProvider

		#region GetItemType

		// The item type of a list: from IEnumerable<T>, else from a typed Item indexer, else the type of its first item.
		private static Type GetItemType( object list )
		{
			Type listType = list.GetType( );

			if ( listType.IsArray )
				return listType.GetElementType( );

			foreach ( Type iface in listType.GetInterfaces( ) )
			{
				if ( iface.IsGenericType && iface.GetGenericTypeDefinition( ) == typeof( IEnumerable<> ) )
				{
					Type argument = iface.GetGenericArguments( )[0];

					if ( typeof( object ) != argument )
						return argument;
				}
			}

			if ( list is IList )
			{
				foreach ( PropertyInfo property in listType.GetProperties( BindingFlags.Public | BindingFlags.Instance ) )
				{
					ParameterInfo[] parameters = property.GetIndexParameters( );

					if ( property.Name == "Item" && parameters.Length == 1 && parameters[0].ParameterType == typeof( int ) &&
						property.PropertyType != typeof( object ) )
						return property.PropertyType;
				}
			}

			IEnumerable enumerable = list as IEnumerable;

			if ( null != enumerable && !( list is string ) )
			{
				IEnumerator enumerator = enumerable.GetEnumerator( );

				try
				{
					if ( enumerator.MoveNext( ) && null != enumerator.Current )
						return enumerator.Current.GetType( );
				}
				finally
				{
					IDisposable disposable = enumerator as IDisposable;

					if ( null != disposable )
						disposable.Dispose( );
				}
			}

			return null;
		}

		#endregion //GetItemType

		#region IsValueType

		// True for the types whose values have no fields of their own: they get one field, the value itself.
		private static bool IsValueType( Type type )
		{
			Type underlying = Nullable.GetUnderlyingType( type ) ?? type;

			return underlying.IsPrimitive || underlying.IsEnum ||
				underlying == typeof( string ) || underlying == typeof( decimal ) ||
				underlying == typeof( DateTime ) || underlying == typeof( DateTimeOffset ) ||
				underlying == typeof( TimeSpan ) || underlying == typeof( Guid ) ||
				underlying == typeof( DBNull );
		}

		#endregion //IsValueType

		#endregion //Private Methods

		#endregion //Methods

		#region TypedListProvider

		// Properties described by an ITypedList; raises PropertyDescriptorsChanged on the metadata changes of a binding list.
		private class TypedListProvider : PropertyDescriptorProvider
		{
			private ITypedList _typedList;
			private PropertyDescriptorCollection _lastProperties;

			internal TypedListProvider( ITypedList typedList )
			{
				this._typedList = typedList;

				IBindingList bindingList = typedList as IBindingList;

				if ( null != bindingList )
					bindingList.ListChanged += this.OnListChanged;
			}

			public override object Key
			{
				get
				{
					string name = this._typedList.GetListName( null );

					return string.IsNullOrEmpty( name ) ? (object)this._typedList.GetType( ) : name;
				}
			}

			public override object Source
			{
				get { return this._typedList; }
			}

			public override PropertyDescriptorCollection GetProperties( )
			{
				this._lastProperties = this._typedList.GetItemProperties( null ) ?? new PropertyDescriptorCollection( null );

				return this._lastProperties;
			}

			public override bool IsCompatibleProvider( PropertyDescriptorProvider provider )
			{
				TypedListProvider other = provider as TypedListProvider;

				if ( null == other )
					return false;

				if ( other._typedList == this._typedList )
					return true;

				return object.Equals( this.Key, other.Key ) && ArePropertiesEqual( this.GetProperties( ), other.GetProperties( ) );
			}

			private void OnListChanged( object sender, ListChangedEventArgs e )
			{
				this.OnListMetadataChanged( e, this._lastProperties );
			}
		}

		#endregion //TypedListProvider

		#region TypeProvider

		// Properties of a type (through TypeDescriptor); raises PropertyDescriptorsChanged when the type is refreshed.
		private class TypeProvider : PropertyDescriptorProvider
		{
			private Type _type;
			private PropertyDescriptorCollection _lastProperties;

			internal TypeProvider( Type type )
			{
				this._type = type;
				TypeDescriptor.Refreshed += new WeakRefreshHandler( this ).OnRefreshed;
			}

			public override object Key
			{
				get { return this._type; }
			}

			public override object Source
			{
				get { return this._type; }
			}

			public override PropertyDescriptorCollection GetProperties( )
			{
				this._lastProperties = TypeDescriptor.GetProperties( this._type );

				return this._lastProperties;
			}

			public override bool IsCompatibleProvider( PropertyDescriptorProvider provider )
			{
				TypeProvider other = provider as TypeProvider;

				return null != other && other._type == this._type;
			}

			internal void OnTypeRefreshed( RefreshEventArgs e )
			{
				if ( null != e.TypeChanged && !e.TypeChanged.IsAssignableFrom( this._type ) )
					return;

				PropertyDescriptorCollection oldProperties = this._lastProperties;
				this.OnPropertyDescriptorsChanged( oldProperties, this.GetProperties( ) );
			}

			// TypeDescriptor.Refreshed is static: hold the provider weakly so that it can be collected.
			private class WeakRefreshHandler
			{
				private WeakReference _provider;

				internal WeakRefreshHandler( TypeProvider provider )
				{
					this._provider = new WeakReference( provider );
				}

				internal void OnRefreshed( RefreshEventArgs e )
				{
					TypeProvider provider = this._provider.Target as TypeProvider;

					if ( null == provider )
						TypeDescriptor.Refreshed -= this.OnRefreshed;
					else
						provider.OnTypeRefreshed( e );
				}
			}
		}

		#endregion //TypeProvider

		#region CustomTypeDescriptorProvider

		// Properties that an item describes itself (ICustomTypeDescriptor).
		private class CustomTypeDescriptorProvider : PropertyDescriptorProvider
		{
			private object _item;
			private PropertyDescriptorCollection _properties;

			internal CustomTypeDescriptorProvider( object item )
			{
				this._item = item;
			}

			public override object Key
			{
				get
				{
					string name = ( (ICustomTypeDescriptor)this._item ).GetClassName( );

					return string.IsNullOrEmpty( name ) ? (object)this._item.GetType( ) : name;
				}
			}

			public override object Source
			{
				get { return this._item; }
			}

			public override PropertyDescriptorCollection GetProperties( )
			{
				if ( null == this._properties )
					this._properties = TypeDescriptor.GetProperties( this._item );

				return this._properties;
			}

			public override bool IsCompatibleProvider( PropertyDescriptorProvider provider )
			{
				CustomTypeDescriptorProvider other = provider as CustomTypeDescriptorProvider;

				if ( null == other )
					return false;

				return other._item.GetType( ) == this._item.GetType( ) &&
					object.Equals( other.Key, this.Key ) &&
					ArePropertiesEqual( other.GetProperties( ), this.GetProperties( ) );
			}
		}

		#endregion //CustomTypeDescriptorProvider

		#region ValueProvider

		// Items without fields of their own (strings, numbers, ...): one field, the value itself.
		private class ValueProvider : PropertyDescriptorProvider
		{
			private Type _type;
			private PropertyDescriptorCollection _properties;

			internal ValueProvider( Type type )
			{
				this._type = type;
				this._properties = new PropertyDescriptorCollection( new PropertyDescriptor[] { new ValuePropertyDescriptor( type ) }, true );
			}

			public override object Key
			{
				get { return this._type; }
			}

			public override object Source
			{
				get { return this._type; }
			}

			public override PropertyDescriptorCollection GetProperties( )
			{
				return this._properties;
			}

			public override bool IsCompatibleProvider( PropertyDescriptorProvider provider )
			{
				ValueProvider other = provider as ValueProvider;

				return null != other && other._type == this._type;
			}
		}

		#endregion //ValueProvider
	}
}
