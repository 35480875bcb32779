/*
 * Serializes data presenter objects to and from dictionaries and XML. One kind of info copies a
 * fixed list of dependency properties, and another copies every public property that is readable,
 * writable and not an indexer. The serializer registers infos for summary definitions, calculation
 * settings and cross-field filters, and it reads and writes RecordFilter elements itself. On save,
 * SaveHelper is tried first and the base class only runs when it returns null. On load,
 * LoadHelper's result is kept only when it matches the requested property type. A RecordFilter is
 * stored as its field name, the field's id from the owner's FieldIdMap, and its condition group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.Controls;
using Infragistics.Shared.Serialization;
using Infragistics.Windows.Internal;
using Infragistics.Windows.DataPresenter.Calculations;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Editors.Internal;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// Serialization info that reads and writes exactly the dependency properties passed in, using
    /// each property's Name as the dictionary key.
    /// </summary>
    internal class DependencyObjectSerializationInfo : ObjectSerializationInfo
    {
        private DependencyProperty[] _dpProps;
        private Type _type;
        /// <summary>
        /// Built lazily from _dpProps on the first read of SerializedProperties, then reused.
        /// </summary>
        private PropertySerializationInfo[] _props;

        internal DependencyObjectSerializationInfo(Type type, DependencyProperty[] dpProps)
        {
            GridUtilities.ValidateNotNull(type);
            GridUtilities.ValidateNotNull(dpProps);

            // Deserialize casts the created instance to DependencyObject, so any other type is
            // rejected here with ArgumentException.
            if (!typeof(DependencyObject).IsAssignableFrom(type))
                throw new ArgumentException();

            this._type = type;
            this._dpProps = dpProps;
        }

        private static PropertySerializationInfo[] CreateFromDependencyProperties(DependencyProperty[] dpProps)
        {
            return Array.ConvertAll(dpProps,
                                    source => PropertySerializationInfo.Create(source));
        }

        public override System.Collections.Generic.IEnumerable<PropertySerializationInfo> SerializedProperties
        {
            get
            {
                if (null == this._props)
                    this._props = CreateFromDependencyProperties(this._dpProps);

                return this._props;
            }
        }

        public override object Deserialize(System.Collections.Generic.Dictionary<string, object> values)
        {
            // Activator.CreateInstance(Type) needs a public parameterless constructor on _type.
            DependencyObject instance = (DependencyObject)Activator.CreateInstance( this._type );

            foreach ( DependencyProperty prop in this._dpProps )
            {
                object value;
                // Properties with no entry in the dictionary keep the new instance's default
                // value.
                if ( values.TryGetValue( prop.Name, out value ) )
                    instance.SetValue( prop, value );
            }
            return instance;
        }

        public override System.Collections.Generic.Dictionary<string, object> Serialize(object obj)
        {
            DependencyObject instance = (DependencyObject)obj;
            Dictionary<string, object> values = new Dictionary<string, object>( );
            foreach ( DependencyProperty prop in this._dpProps )
            {
                // Only properties that Utilities.ShouldSerialize accepts for this instance are
                // written, so the result can hold fewer entries than _dpProps.
                if ( Utilities.ShouldSerialize( prop, instance ) )
                    values[prop.Name] = instance.GetValue( prop );
            }
            return values;
        }
    }
    /// <summary>
    /// Serialization info driven by reflection: the property list comes from the type, and new
    /// instances come from the supplied creator delegate.
    /// </summary>
    internal class ReflectionSerializationInfo : ObjectSerializationInfo
    {
        public ReflectionSerializationInfo(Type type, Func<object> objectCreator, bool serializeDefaultValues = false)
        {
            CoreUtilities.ValidateNotNull( type );
            this._type = type;
            this._objectCreator = objectCreator;
            this._serializeDefaultValues = serializeDefaultValues;
        }

        Type _type;
        Func<object> _objectCreator;
        bool _serializeDefaultValues;

        public override System.Collections.Generic.IEnumerable<PropertySerializationInfo> SerializedProperties
        {
            get
            {
                // The property list is rebuilt by reflection each time this getter runs, and
                // Serialize and Deserialize both call it.
                var properties = this._type.GetProperties( );
                // Indexers are left out because reading them would need index arguments, and
                // Serialize and Deserialize pass null for those.
                return properties.Where( ii => ii.CanRead && ii.CanWrite && !CoreUtilities.HasItems( ii.GetIndexParameters( ) ) ).Select( ii => (PropertySerializationInfo)new ReflectionPropertySerializationInfo( ii ) );
            }
        }

        /// <summary>
        /// Only null counts as a default here, so a zero or false value is still written even when
        /// _serializeDefaultValues is false.
        /// </summary>
        private bool ShouldSerialize( ReflectionPropertySerializationInfo property, object value )
        {
            if ( false == this._serializeDefaultValues
                && null == value )
                return false;

            return true;
        }

        public override Dictionary<string, object> Serialize( object obj )
        {
            // The dictionary starts as null and takes whatever AddEntryHelper returns, so when no
            // property qualifies, Serialize returns null instead of an empty dictionary.
            Dictionary<string, object> values = null;

            foreach ( ReflectionPropertySerializationInfo info in this.SerializedProperties )
            {
                var value = info._prop.GetValue( obj, null );

                if ( this.ShouldSerialize( info, value ) )
                    values = ScheduleUtilities.AddEntryHelper( values, info.Name, value );
            }

            return values;
        }

        public override object Deserialize( Dictionary<string, object> values )
        {
            // The instance comes from the creator delegate, not from _type, so the type itself
            // needs no parameterless constructor.
            var instance = this._objectCreator( );

            foreach ( ReflectionPropertySerializationInfo info in this.SerializedProperties )
            {
                object value;
                // Keys missing from the dictionary leave whatever value the creator set.
                if ( values.TryGetValue( info.Name, out value ) )
                    info._prop.SetValue( instance, value, null );
            }

            return instance;
        }

        /// <summary>
        /// Keeps the PropertyInfo so Serialize and Deserialize can get and set the value directly,
        /// and their loop casts rely on SerializedProperties yielding only this type.
        /// </summary>
        internal class ReflectionPropertySerializationInfo : PropertySerializationInfo
        {
            internal ReflectionPropertySerializationInfo( System.Reflection.PropertyInfo prop )
                : base( prop.PropertyType, prop.Name )
            {
                this._prop = prop;
            }

            internal System.Reflection.PropertyInfo _prop;
        }
    }

    internal class DataPresenterObjectSerializer : ObjectSerializerBase
    {
        internal DataPresenterObjectSerializer()
        {
            // Each registration maps a type to the info the base serializer uses for objects of
            // that type.
            this.RegisterInfo( typeof( SummaryDefinition ), new SummaryDefinition.SerializationInfo( ) );

            // With serializeDefaultValues false, null-valued settings properties are left out of
            // the saved data.
            this.RegisterInfo( typeof( FieldCalculationSettings ),
                new ReflectionSerializationInfo( typeof( FieldCalculationSettings ), ( ) => new FieldCalculationSettings( ), serializeDefaultValues: false ) );

            this.RegisterInfo( typeof( SummaryCalculationSettings ),
                new ReflectionSerializationInfo( typeof( SummaryCalculationSettings ), ( ) => new SummaryCalculationSettings( ), serializeDefaultValues: false ) );

            this.RegisterInfo(typeof(CrossFieldRecordFilter), new CrossFieldRecordFilter.SerializationInfo());

            this.RegisterInfo(typeof(CrossFieldRecordFilterGroup), new CrossFieldRecordFilterGroup.SerializationInfo());
        }

        #region Private Methods

        /// <summary>
        /// Gives dest the same logical operator and the same condition objects as source; the
        /// conditions are added as they are, not cloned.
        /// </summary>
        private static void Copy(ConditionGroup source, ConditionGroup dest)
        {
            dest.LogicalOperator = source.LogicalOperator;
            // Clearing first makes dest match source instead of adding to conditions it already
            // holds.
            dest.Clear();
            foreach (ICondition c in source)
                dest.Add(c);
        }

        private XmlElement SaveHelper(object obj)
        {
            Type type = obj.GetType();
            // The type check is exact, so a subclass of RecordFilter is not handled here and goes
            // to the base class.
            if (typeof(RecordFilter) == type)
            {
                RecordFilter f = (RecordFilter)obj;
                XmlElement elem = this.CreateNewElement("RecordFilter");

                // -1 marks the case where there is no field, no owner, or no id for the field.
                int fieldId = -1;

                // A failed TryGetValue leaves fieldId at 0, so it has to be reset to -1
                // afterwards.
                if ( null != f.Field && null != f.Field.Owner && !f.Field.Owner.FieldIdMap.TryGetValue( f.Field, out fieldId ) )
                    fieldId = -1;

                // If any of the three appends fails, the element is dropped and null is returned,
                // which sends the object to the base serializer. The condition group has no name
                // of its own; LoadHelper later finds it as a child element named ConditionGroup.
                if ( this.AppendValueHelper( elem, "FieldName", null, f.FieldName, typeof( string ) ) 
                    && this.AppendValueHelper( elem, "FieldId", null, fieldId, typeof( int ) ) 
                    && this.AppendValueHelper( elem, null, null, f.Conditions, typeof( ConditionGroup ) ) )
                    return elem;
            }

            return null;
        }

        /// <summary>
        /// Only RecordFilter elements are read here; every other element name returns null so the
        /// base parser handles it.
        /// </summary>
        private object LoadHelper(XmlElement elem)
        {
            object value;

            switch (elem.Name)
            {
                case "RecordFilter":
                    {
                        RecordFilter f = new RecordFilter();
                        if (this.ParseAttribute(elem, "FieldName", typeof(string), out value))
                            f.FieldName = (string)value;

                        // The id is only stored on the filter; this method does not turn it into a
                        // Field.
                        if ( this.ParseAttribute( elem, "FieldId", typeof( int ), out value ) )
                            f._serializedFieldId = (int)value;

                        // The parsed group is a separate object, so its conditions are copied into
                        // the filter's own Conditions collection.
                        if ( this.ParseElement( elem.SelectSingleNode( "ConditionGroup" ) as XmlElement, typeof( ConditionGroup ), out value ) )
                            DataPresenterObjectSerializer.Copy( (ConditionGroup)value, f.Conditions );

                        return f;
                    }
            }

            return null;
        }

        #endregion //Private Methods

        #region Base Class Overrides

        /// <summary>
        /// Registers the field's data type with the shared attribute parser so values of that type
        /// can be parsed from attributes.
        /// </summary>
        internal void RegisterFieldTypeForAttributeParsing( Field field )
        {
            ObjectSerializerBase.AttributeValueParser.RegisterType( field.DataType );
        }

        protected override bool SaveAsElementOverride(object obj, Type propertyType, out XmlElement element)
        {
            element = SaveHelper(obj);
            if (element != null)
                return true;
            return base.SaveAsElementOverride(obj, propertyType, out element);
        }

        /// <summary>
        /// A null propertyType accepts any RecordFilter. A RecordFilter of the wrong type is
        /// discarded, and the base class parses the element again.
        /// </summary>
        protected override bool ParseElementOverride(XmlElement element, Type propertyType, out object parsedValue)
        {
            parsedValue = LoadHelper(element);
            if (parsedValue != null)
            {
                if (null == propertyType || GridUtilities.IsObjectOfType(parsedValue, propertyType))
                    return true;
            }

            return base.ParseElementOverride(element, propertyType, out parsedValue);
        }

        #endregion //Base Class Overrides
    }
}
