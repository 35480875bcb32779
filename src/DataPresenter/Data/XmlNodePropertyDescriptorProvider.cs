using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace Infragistics.Windows.Internal
{
	/// <summary>
	/// Provides the attributes and child elements of an <see cref="XmlNode"/> as its properties: an attribute or a child
	/// element with only text gives its text, a child element with elements of its own gives the list of the child
	/// elements of that name (a child list).
	/// </summary>
	public class XmlNodePropertyDescriptorProvider : PropertyDescriptorProvider
	{
		#region Member Variables

		private XmlNode _node;
		private PropertyDescriptorCollection _properties;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="XmlNodePropertyDescriptorProvider"/> for the node.
		/// </summary>
		public XmlNodePropertyDescriptorProvider( XmlNode node )
		{
			if ( null == node )
				throw new ArgumentNullException( "node" );

			this._node = node;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the local name of the node.
		/// </summary>
		public override object Key
		{
			get { return this._node.LocalName; }
		}

		/// <summary>
		/// Returns the local name of the node.
		/// </summary>
		public override string Name
		{
			get { return this._node.LocalName; }
		}

		/// <summary>
		/// Returns the node.
		/// </summary>
		public override object Source
		{
			get { return this._node; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Returns one property for each attribute and for each distinct child element name of the node.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties( )
		{
			if ( null == this._properties )
			{
				List<PropertyDescriptor> properties = new List<PropertyDescriptor>( );
				HashSet<string> names = new HashSet<string>( );

				if ( null != this._node.Attributes )
				{
					foreach ( XmlAttribute attribute in this._node.Attributes )
					{
						if ( attribute.Prefix == "xmlns" || attribute.LocalName == "xmlns" )
							continue;

						if ( names.Add( attribute.LocalName ) )
							properties.Add( new XmlNodePropertyDescriptor( attribute.LocalName, true, false ) );
					}
				}

				foreach ( XmlNode child in this._node.ChildNodes )
				{
					if ( child.NodeType != XmlNodeType.Element || !names.Add( child.LocalName ) )
						continue;

					properties.Add( new XmlNodePropertyDescriptor( child.LocalName, false, HasChildElements( this._node, child.LocalName ) ) );
				}

				this._properties = new PropertyDescriptorCollection( properties.ToArray( ), true );
			}

			return this._properties;
		}

		/// <summary>
		/// Returns true if the other provider is for a node of the same name with the same properties.
		/// </summary>
		public override bool IsCompatibleProvider( PropertyDescriptorProvider provider )
		{
			XmlNodePropertyDescriptorProvider other = provider as XmlNodePropertyDescriptorProvider;

			if ( null == other )
				return false;

			if ( other._node == this._node )
				return true;

			return other._node.LocalName == this._node.LocalName &&
				other._node.NamespaceURI == this._node.NamespaceURI &&
				ArePropertiesEqual( other.GetProperties( ), this.GetProperties( ) );
		}

		// True if an element of that name under the node has child elements (it is then a list, not a value).
		private static bool HasChildElements( XmlNode node, string localName )
		{
			foreach ( XmlNode child in node.ChildNodes )
			{
				if ( child.NodeType != XmlNodeType.Element || child.LocalName != localName )
					continue;

				foreach ( XmlNode grandChild in child.ChildNodes )
				{
					if ( grandChild.NodeType == XmlNodeType.Element )
						return true;
				}
			}

			return false;
		}

		#endregion //Methods

		#region XmlNodePropertyDescriptor

		// An attribute or child element of an xml node.
		private class XmlNodePropertyDescriptor : PropertyDescriptor
		{
			private bool _isAttribute;
			private bool _isList;

			internal XmlNodePropertyDescriptor( string name, bool isAttribute, bool isList )
				: base( name, null )
			{
				this._isAttribute = isAttribute;
				this._isList = isList;
			}

			public override Type ComponentType
			{
				get { return typeof( XmlNode ); }
			}

			public override bool IsReadOnly
			{
				get { return this._isList; }
			}

			public override Type PropertyType
			{
				get { return this._isList ? typeof( XmlNodeList ) : typeof( string ); }
			}

			public override bool CanResetValue( object component )
			{
				return false;
			}

			public override object GetValue( object component )
			{
				XmlNode node = component as XmlNode;

				if ( null == node )
					return null;

				if ( this._isAttribute )
				{
					XmlAttribute attribute = this.FindAttribute( node );
					return null != attribute ? attribute.Value : null;
				}

				if ( this._isList )
					return node.SelectNodes( "*[local-name()='" + this.Name + "']" );

				foreach ( XmlNode child in node.ChildNodes )
				{
					if ( child.NodeType == XmlNodeType.Element && child.LocalName == this.Name )
						return child.InnerText;
				}

				return null;
			}

			// Finds the attribute of the node whose local name is the name of this property.
			private XmlAttribute FindAttribute( XmlNode node )
			{
				if ( null == node.Attributes )
					return null;

				foreach ( XmlAttribute attribute in node.Attributes )
				{
					if ( attribute.LocalName == this.Name && attribute.Prefix != "xmlns" )
						return attribute;
				}

				return null;
			}

			public override void ResetValue( object component )
			{
				throw new NotSupportedException( );
			}

			public override void SetValue( object component, object value )
			{
				XmlNode node = component as XmlNode;

				if ( null == node || this._isList )
					throw new NotSupportedException( );

				string text = null != value ? value.ToString( ) : string.Empty;

				if ( this._isAttribute )
				{
					XmlAttribute attribute = this.FindAttribute( node );

					if ( null == attribute )
					{
						attribute = node.OwnerDocument.CreateAttribute( this.Name );
						node.Attributes.Append( attribute );
					}

					attribute.Value = text;
				}
				else
				{
					foreach ( XmlNode child in node.ChildNodes )
					{
						if ( child.NodeType == XmlNodeType.Element && child.LocalName == this.Name )
						{
							child.InnerText = text;
							this.OnValueChanged( component, EventArgs.Empty );
							return;
						}
					}

					XmlElement element = node.OwnerDocument.CreateElement( this.Name, node.NamespaceURI );
					element.InnerText = text;
					node.AppendChild( element );
				}

				this.OnValueChanged( component, EventArgs.Empty );
			}

			public override bool ShouldSerializeValue( object component )
			{
				return false;
			}
		}

		#endregion //XmlNodePropertyDescriptor
	}
}
