// Stand-in for the maker's Infragistics.Shared library: a small working replacement written from this project's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Xml;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Internal;

namespace Infragistics.Shared.Serialization
{
	#region ObjectSerializerBase

	/// <summary>
	/// Saves objects to XML and reads them back, using the <see cref="ObjectSerializationInfo"/> registered for their types.
	/// </summary>
	/// <remarks>
	/// <para class="body">An object is written as an element named after its registered type. Each property whose value can
	/// be written as text, and whose value has the property's own type, becomes an attribute; any other value becomes a child
	/// element named after the property: with a Type attribute and the text of the value, or holding the element of the value.
	/// The items of a collection ("[]") are written as child elements of the object's element.
	/// <see cref="ConditionGroup"/>, <see cref="ComparisonCondition"/> and the special operands (by their name) are known without registration.</para>
	/// </remarks>
	public abstract class ObjectSerializerBase
	{
		#region Member Variables

		private const string TypeAttributeName = "Type";
		private const string ItemElementName = "Item";

		private XmlDocument _document = new XmlDocument();
		private Dictionary<Type, ObjectSerializationInfo> _infos = new Dictionary<Type, ObjectSerializationInfo>();
		private Dictionary<string, Type> _typesByElementName = new Dictionary<string, Type>();

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new serializer that knows the condition types.
		/// </summary>
		protected ObjectSerializerBase()
		{
			this.RegisterInfo(typeof(ConditionGroup), new ConditionGroupSerializationInfo());
			this.RegisterInfo(typeof(ComparisonCondition), new ComparisonConditionSerializationInfo());
			this.RegisterInfo(typeof(SpecialFilterOperandBase), new SpecialFilterOperandSerializationInfo());
		}

		#endregion //Constructor

		#region Public Methods

		#region ParseXml

		/// <summary>
		/// Reads back an object saved by <see cref="SaveAsXml"/>.
		/// </summary>
		/// <param name="xml">The XML text.</param>
		/// <param name="type">The expected type (may be null).</param>
		/// <returns>The object, or null if the XML does not describe a known object.</returns>
		public object ParseXml(string xml, Type type)
		{
			if (string.IsNullOrEmpty(xml))
				return null;

			XmlDocument document = new XmlDocument();
			document.LoadXml(xml);

			object value;

			return this.ParseElement(document.DocumentElement, type, out value) ? value : null;
		}

		#endregion //ParseXml

		#region SaveAsXml

		/// <summary>
		/// Returns the XML of <paramref name="obj"/>, or null if its type is not known.
		/// </summary>
		/// <param name="obj">The object to save.</param>
		public string SaveAsXml(object obj)
		{
			XmlElement element;

			if (null == obj || !this.SaveAsElement(obj, obj.GetType(), out element))
				return null;

			return element.OuterXml;
		}

		#endregion //SaveAsXml

		#endregion //Public Methods

		#region Protected Methods

		#region AppendValueHelper

		/// <summary>
		/// Writes <paramref name="value"/> into <paramref name="parent"/>: as the attribute <paramref name="name"/>, or as a child element.
		/// Nothing is written for a null value or a value equal to <paramref name="defaultValue"/>.
		/// </summary>
		/// <param name="parent">The element to write into.</param>
		/// <param name="name">The property name, or null to append the value's own element.</param>
		/// <param name="defaultValue">The default value, which is not written (null for none).</param>
		/// <param name="value">The value.</param>
		/// <param name="propertyType">The declared type of the value.</param>
		/// <returns>False if the value cannot be written.</returns>
		protected internal bool AppendValueHelper(XmlElement parent, string name, object defaultValue, object value, Type propertyType)
		{
			if (null == parent)
				throw new ArgumentNullException("parent");

			if (null == value || DBNull.Value == value)
				return true;

			if (null != defaultValue && object.Equals(value, defaultValue))
				return true;

			Type declaredType = null != propertyType ? Nullable.GetUnderlyingType(propertyType) ?? propertyType : typeof(object);
			Type valueType = value.GetType();
			string text;

			if (null == this.GetInfo(valueType) && AttributeValueParser.TryFormat(value, out text))
			{
				if (null != name && valueType == declaredType)
				{
					parent.SetAttribute(name, text);
					return true;
				}

				// keep the type of a value whose type differs from the declared one
				XmlElement valueElement = this.CreateNewElement(name ?? ItemElementName);
				valueElement.SetAttribute(TypeAttributeName, AttributeValueParser.GetTypeName(valueType));
				valueElement.InnerText = text;
				parent.AppendChild(valueElement);
				return true;
			}

			XmlElement child;

			if (!this.SaveAsElement(value, propertyType, out child))
				return false;

			if (null != name)
			{
				XmlElement wrapper = this.CreateNewElement(name);
				wrapper.AppendChild(child);
				child = wrapper;
			}

			parent.AppendChild(child);
			return true;
		}

		#endregion //AppendValueHelper

		#region CreateNewElement

		/// <summary>
		/// Creates an element in the serializer's document.
		/// </summary>
		/// <param name="name">The element name.</param>
		protected internal XmlElement CreateNewElement(string name)
		{
			return this._document.CreateElement(XmlConvert.EncodeLocalName(name));
		}

		#endregion //CreateNewElement

		#region ParseAttribute

		/// <summary>
		/// Reads the attribute <paramref name="name"/> of <paramref name="element"/> as a value of <paramref name="propertyType"/>.
		/// </summary>
		/// <returns>False if the attribute is absent or cannot be read as that type.</returns>
		protected internal bool ParseAttribute(XmlElement element, string name, Type propertyType, out object value)
		{
			value = null;

			if (null == element || null == name)
				return false;

			XmlAttribute attribute = element.GetAttributeNode(name);

			if (null == attribute)
				return false;

			return AttributeValueParser.TryParse(attribute.Value, propertyType, out value);
		}

		#endregion //ParseAttribute

		#region ParseElement

		/// <summary>
		/// Reads back the object written as <paramref name="element"/>.
		/// </summary>
		/// <param name="element">The element (may be null).</param>
		/// <param name="propertyType">The expected type (may be null).</param>
		/// <param name="value">Receives the object.</param>
		/// <returns>False if the element is null or does not describe a known object of the expected type.</returns>
		protected internal bool ParseElement(XmlElement element, Type propertyType, out object value)
		{
			value = null;

			if (null == element)
				return false;

			return this.ParseElementOverride(element, propertyType, out value);
		}

		#endregion //ParseElement

		#region ParseElementOverride

		/// <summary>
		/// Reads back the object written as <paramref name="element"/>; derived serializers handle their own elements and call the base for the rest.
		/// </summary>
		protected virtual bool ParseElementOverride(XmlElement element, Type propertyType, out object parsedValue)
		{
			parsedValue = null;

			// a value written with its type
			if (element.HasAttribute(TypeAttributeName) && !HasChildElements(element))
			{
				Type valueType = AttributeValueParser.ResolveType(element.GetAttribute(TypeAttributeName));

				if (null == valueType || !AttributeValueParser.TryParse(element.InnerText, valueType, out parsedValue))
					return false;

				return IsOfType(parsedValue, propertyType);
			}

			Type type;

			if (!this._typesByElementName.TryGetValue(XmlConvert.DecodeName(element.LocalName), out type))
				return false;

			ObjectSerializationInfo info = this._infos[type];
			List<PropertySerializationInfo> properties = new List<PropertySerializationInfo>(info.SerializedProperties);
			HashSet<string> propertyNames = new HashSet<string>();
			Dictionary<string, object> values = new Dictionary<string, object>();

			foreach (PropertySerializationInfo property in properties)
				propertyNames.Add(property.Name);

			foreach (PropertySerializationInfo property in properties)
			{
				object value;

				if (property.IsItems)
				{
					List<object> items = new List<object>();

					foreach (XmlNode node in element.ChildNodes)
					{
						XmlElement child = node as XmlElement;

						if (null == child || propertyNames.Contains(XmlConvert.DecodeName(child.LocalName)))
							continue;

						if (!this.ParseElement(child, property.Type, out value))
							return false;

						items.Add(value);
					}

					values[property.Name] = items;
				}
				else if (element.HasAttribute(property.Name))
				{
					if (!this.ParseAttribute(element, property.Name, property.Type, out value))
						return false;

					values[property.Name] = value;
				}
				else
				{
					XmlElement propertyElement = FindChildElement(element, property.Name);

					if (null == propertyElement)
						continue;

					if (!HasChildElements(propertyElement))
					{
						// a value written with its type
						if (!this.ParseElement(propertyElement, property.Type, out value))
							return false;
					}
					else if (!this.ParseElement(FindChildElement(propertyElement, null), property.Type, out value))
						return false;

					values[property.Name] = value;
				}
			}

			parsedValue = info.Deserialize(values);

			return null != parsedValue && IsOfType(parsedValue, propertyType);
		}

		#endregion //ParseElementOverride

		#region RegisterInfo

		/// <summary>
		/// Registers how objects of <paramref name="type"/> (and of types derived from it without their own registration) are serialized.
		/// </summary>
		/// <param name="type">The object type.</param>
		/// <param name="info">Its serialization info.</param>
		protected internal void RegisterInfo(Type type, ObjectSerializationInfo info)
		{
			if (null == type)
				throw new ArgumentNullException("type");

			if (null == info)
				throw new ArgumentNullException("info");

			this._infos[type] = info;
			this._typesByElementName[type.Name] = type;
		}

		#endregion //RegisterInfo

		#region SaveAsElement

		/// <summary>
		/// Writes <paramref name="obj"/> as an element.
		/// </summary>
		/// <returns>False if the object's type is not known.</returns>
		protected internal bool SaveAsElement(object obj, Type propertyType, out XmlElement element)
		{
			element = null;

			if (null == obj)
				return false;

			return this.SaveAsElementOverride(obj, propertyType, out element);
		}

		#endregion //SaveAsElement

		#region SaveAsElementOverride

		/// <summary>
		/// Writes <paramref name="obj"/> as an element; derived serializers handle their own types and call the base for the rest.
		/// </summary>
		protected virtual bool SaveAsElementOverride(object obj, Type propertyType, out XmlElement element)
		{
			element = null;

			Type registeredType = this.GetRegisteredType(obj.GetType());

			if (null == registeredType)
				return false;

			ObjectSerializationInfo info = this._infos[registeredType];
			XmlElement objectElement = this.CreateNewElement(registeredType.Name);
			Dictionary<string, object> values = info.Serialize(obj);

			if (null != values)
			{
				foreach (PropertySerializationInfo property in info.SerializedProperties)
				{
					object value;

					if (!values.TryGetValue(property.Name, out value) || null == value)
						continue;

					if (property.IsItems)
					{
						IEnumerable items = value as IEnumerable;

						if (null == items)
							return false;

						foreach (object item in items)
						{
							if (!this.AppendValueHelper(objectElement, null, null, item, property.Type))
								return false;
						}
					}
					else if (!this.AppendValueHelper(objectElement, property.Name, null, value, property.Type))
						return false;
				}
			}

			element = objectElement;
			return true;
		}

		#endregion //SaveAsElementOverride

		#endregion //Protected Methods

		#region Private Methods

		#region FindChildElement

		// the first child element with the name, or the first child element when name is null
		private static XmlElement FindChildElement(XmlElement element, string name)
		{
			foreach (XmlNode node in element.ChildNodes)
			{
				XmlElement child = node as XmlElement;

				if (null != child && (null == name || XmlConvert.DecodeName(child.LocalName) == name))
					return child;
			}

			return null;
		}

		#endregion //FindChildElement

		#region GetInfo

		private ObjectSerializationInfo GetInfo(Type type)
		{
			Type registeredType = this.GetRegisteredType(type);

			return null != registeredType ? this._infos[registeredType] : null;
		}

		#endregion //GetInfo

		#region GetRegisteredType

		// the type itself or its nearest base type that has a registered info
		private Type GetRegisteredType(Type type)
		{
			for (Type t = type; null != t; t = t.BaseType)
			{
				if (this._infos.ContainsKey(t))
					return t;
			}

			return null;
		}

		#endregion //GetRegisteredType

		#region HasChildElements

		private static bool HasChildElements(XmlElement element)
		{
			return null != FindChildElement(element, null);
		}

		#endregion //HasChildElements

		#region IsOfType

		private static bool IsOfType(object value, Type type)
		{
			if (null == type || typeof(object) == type)
				return true;

			Type underlyingType = Nullable.GetUnderlyingType(type) ?? type;

			return underlyingType.IsInstanceOfType(value);
		}

		#endregion //IsOfType

		#endregion //Private Methods

		#region AttributeValueParser

		/// <summary>
		/// Converts values to and from the text written in attributes, and resolves the type names written with values.
		/// </summary>
		public static class AttributeValueParser
		{
			#region Member Variables

			private static readonly Dictionary<string, Type> _registeredTypes = new Dictionary<string, Type>();

			#endregion //Member Variables

			#region GetTypeName

			/// <summary>
			/// Returns the name a type is written with.
			/// </summary>
			/// <param name="type">The type.</param>
			public static string GetTypeName(Type type)
			{
				return type.FullName;
			}

			#endregion //GetTypeName

			#region RegisterType

			/// <summary>
			/// Registers a type whose values may be written with their type name, so that the name can be resolved when reading back.
			/// </summary>
			/// <param name="type">The type (a nullable type registers its underlying type).</param>
			public static void RegisterType(Type type)
			{
				if (null == type)
					return;

				type = Nullable.GetUnderlyingType(type) ?? type;

				lock (_registeredTypes)
					_registeredTypes[GetTypeName(type)] = type;
			}

			#endregion //RegisterType

			#region ResolveType

			/// <summary>
			/// Returns the type written as <paramref name="typeName"/>: a registered type, a type of the framework or of a loaded assembly; null if none.
			/// </summary>
			/// <param name="typeName">The type name.</param>
			public static Type ResolveType(string typeName)
			{
				if (string.IsNullOrEmpty(typeName))
					return null;

				Type type;

				lock (_registeredTypes)
				{
					if (_registeredTypes.TryGetValue(typeName, out type))
						return type;
				}

				type = Type.GetType(typeName, false);

				if (null != type)
					return type;

				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					type = assembly.GetType(typeName, false);

					if (null != type)
						return type;
				}

				return null;
			}

			#endregion //ResolveType

			#region TryFormat

			/// <summary>
			/// Returns the text of a value that can be read back by <see cref="TryParse"/> (culture invariant).
			/// </summary>
			/// <param name="value">The value.</param>
			/// <param name="text">Receives the text.</param>
			/// <returns>False if the value has no text form.</returns>
			public static bool TryFormat(object value, out string text)
			{
				text = null;

				if (null == value)
					return false;

				Type type = value.GetType();

				if (value is string)
					text = (string)value;
				else if (type.IsEnum)
					text = value.ToString();
				else if (value is DateTime)
					text = ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
				else if (value is DateTimeOffset)
					text = ((DateTimeOffset)value).ToString("o", CultureInfo.InvariantCulture);
				else if (value is TimeSpan)
					text = ((TimeSpan)value).ToString("c", CultureInfo.InvariantCulture);
				else if (value is Guid)
					text = ((Guid)value).ToString();
				else if (type.IsPrimitive || value is decimal)
					text = Convert.ToString(value, CultureInfo.InvariantCulture);
				else
				{
					TypeConverter converter = GetStringConverter(type);

					if (null == converter)
						return false;

					try
					{
						text = converter.ConvertToInvariantString(value);
					}
					catch (NotSupportedException)
					{
						return false;
					}
				}

				return null != text;
			}

			#endregion //TryFormat

			#region TryParse

			/// <summary>
			/// Reads a value of <paramref name="type"/> from text written by <see cref="TryFormat"/>.
			/// </summary>
			/// <param name="text">The text.</param>
			/// <param name="type">The type (null or object reads the text as a string).</param>
			/// <param name="value">Receives the value.</param>
			/// <returns>False if the text is not a value of the type.</returns>
			public static bool TryParse(string text, Type type, out object value)
			{
				value = null;

				if (null == text)
					return false;

				if (null == type || typeof(object) == type || typeof(string) == type)
				{
					value = text;
					return true;
				}

				type = Nullable.GetUnderlyingType(type) ?? type;

				try
				{
					if (type.IsEnum)
						value = Enum.Parse(type, text);
					else if (typeof(DateTime) == type)
						value = DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
					else if (typeof(DateTimeOffset) == type)
						value = DateTimeOffset.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
					else if (typeof(TimeSpan) == type)
						value = TimeSpan.ParseExact(text, "c", CultureInfo.InvariantCulture);
					else if (typeof(Guid) == type)
						value = new Guid(text);
					else if (type.IsPrimitive || typeof(decimal) == type)
						value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
					else
					{
						TypeConverter converter = GetStringConverter(type);

						if (null == converter)
							return false;

						value = converter.ConvertFromInvariantString(text);
					}
				}
				catch (FormatException)
				{
					return false;
				}
				catch (OverflowException)
				{
					return false;
				}
				catch (ArgumentException)
				{
					return false;
				}
				catch (InvalidCastException)
				{
					return false;
				}
				catch (NotSupportedException)
				{
					return false;
				}

				return null != value;
			}

			#endregion //TryParse

			#region GetStringConverter

			// a converter that converts the type both to and from a string
			private static TypeConverter GetStringConverter(Type type)
			{
				TypeConverter converter = TypeDescriptor.GetConverter(type);

				if (null == converter || typeof(TypeConverter) == converter.GetType())
					return null;

				if (!converter.CanConvertTo(typeof(string)) || !converter.CanConvertFrom(typeof(string)))
					return null;

				return converter;
			}

			#endregion //GetStringConverter
		}

		#endregion //AttributeValueParser

		#region ConditionGroupSerializationInfo

		private sealed class ConditionGroupSerializationInfo : ObjectSerializationInfo
		{
			private static readonly PropertySerializationInfo[] _properties = new PropertySerializationInfo[]
			{
				new PropertySerializationInfo(typeof(LogicalOperator), "LogicalOperator"),
				new PropertySerializationInfo(typeof(ICondition), PropertySerializationInfo.ItemsPropertyName),
			};

			public override IEnumerable<PropertySerializationInfo> SerializedProperties
			{
				get { return _properties; }
			}

			public override Dictionary<string, object> Serialize(object obj)
			{
				ConditionGroup group = (ConditionGroup)obj;
				Dictionary<string, object> values = new Dictionary<string, object>();

				values["LogicalOperator"] = group.LogicalOperator;
				values[PropertySerializationInfo.ItemsPropertyName] = group;

				return values;
			}

			public override object Deserialize(Dictionary<string, object> values)
			{
				ConditionGroup group = new ConditionGroup();
				object value;

				if (values.TryGetValue("LogicalOperator", out value))
					group.LogicalOperator = (LogicalOperator)value;

				if (values.TryGetValue(PropertySerializationInfo.ItemsPropertyName, out value) && null != value)
				{
					foreach (object item in (IEnumerable)value)
					{
						ICondition condition = item as ICondition;

						if (null != condition)
							group.Add(condition);
					}
				}

				return group;
			}
		}

		#endregion //ConditionGroupSerializationInfo

		#region ComparisonConditionSerializationInfo

		private sealed class ComparisonConditionSerializationInfo : ObjectSerializationInfo
		{
			private static readonly PropertySerializationInfo[] _properties = new PropertySerializationInfo[]
			{
				new PropertySerializationInfo(typeof(ComparisonOperator), "Operator"),
				new PropertySerializationInfo(typeof(object), "Value"),
			};

			public override IEnumerable<PropertySerializationInfo> SerializedProperties
			{
				get { return _properties; }
			}

			public override Dictionary<string, object> Serialize(object obj)
			{
				ComparisonCondition condition = (ComparisonCondition)obj;
				Dictionary<string, object> values = new Dictionary<string, object>();

				values["Operator"] = condition.Operator;
				values["Value"] = condition.Value;

				return values;
			}

			public override object Deserialize(Dictionary<string, object> values)
			{
				ComparisonCondition condition = new ComparisonCondition();
				object value;

				if (values.TryGetValue("Operator", out value))
					condition.Operator = (ComparisonOperator)value;

				if (values.TryGetValue("Value", out value))
					condition.Value = value;

				return condition;
			}
		}

		#endregion //ComparisonConditionSerializationInfo

		#region SpecialFilterOperandSerializationInfo

		private sealed class SpecialFilterOperandSerializationInfo : ObjectSerializationInfo
		{
			private static readonly PropertySerializationInfo[] _properties = new PropertySerializationInfo[]
			{
				new PropertySerializationInfo(typeof(string), "Name"),
			};

			public override IEnumerable<PropertySerializationInfo> SerializedProperties
			{
				get { return _properties; }
			}

			public override Dictionary<string, object> Serialize(object obj)
			{
				Dictionary<string, object> values = new Dictionary<string, object>();

				values["Name"] = ((SpecialFilterOperandBase)obj).Name;

				return values;
			}

			// the operand of the name (Blanks is the only special operand)
			public override object Deserialize(Dictionary<string, object> values)
			{
				object name;

				return values.TryGetValue("Name", out name) && SpecialFilterOperands.Blanks.Name == (string)name ? SpecialFilterOperands.Blanks : null;
			}
		}

		#endregion //SpecialFilterOperandSerializationInfo
	}

	#endregion //ObjectSerializerBase
}
