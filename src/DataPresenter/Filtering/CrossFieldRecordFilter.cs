using System;
using System.Collections.Generic;
using System.ComponentModel;
using Infragistics;
using Infragistics.Windows.Internal;
using System.Collections.ObjectModel;
using Infragistics.Windows.Controls;
using Infragistics.Windows.DataPresenter;
using System.Windows.Markup;
using Infragistics.Windows.DataPresenter.Events;
using System.ComponentModel.Design;
using Infragistics.Collections;

namespace Infragistics.Windows.DataPresenter
{
	#region CrossFieldRecordFilterBase Class

	/// <summary>
	/// Serves as the abstract base class for objects that control how records in a DataPresenter can be filtered.
	/// </summary>
	/// <seealso cref="DataPresenterBase.RecordFilters"/>
	public abstract class CrossFieldRecordFilterBase : PropertyChangeNotifier, ICloneable
	{
		#region Private/Internal Members

		// Version number used for cache invalidation
		int _version;

		// Reference back to the owning group.
		CrossFieldRecordFilterGroup _parentGroup;

		#region CanClone
		/// <summary>
		/// Creates a copy of the current <see cref="CrossFieldRecordFilterBase"/> instance.
		/// </summary>
        /// <param name="cloneConditions">If true, clone the actual conditions, otherwise use existing conditions.</param>
        public abstract CrossFieldRecordFilterBase Clone(bool cloneConditions);
		#endregion //CanClone

        #region MeetsCriteria

        internal abstract bool MeetsCriteria(object itemToEvaluate, Func<object, Field, ComparisonCondition, bool> meetsCriteriaCallback);

        #endregion //MeetsCriteria

		#region Constructor

		internal CrossFieldRecordFilterBase()
		{
		}

		#endregion //Constructor

		#region FieldLayout

		internal virtual FieldLayout FieldLayout
		{
			get
			{
				if (_parentGroup != null)
					return _parentGroup.FieldLayout; 

				return null;
			}
		}

		#endregion //FieldLayout

		#region ParentGroup

		internal CrossFieldRecordFilterGroup ParentGroup
		{
			get { return _parentGroup; }
		}

		#endregion //ParentGroup

		#region RootGroup

		internal CrossFieldRecordFilterGroup RootGroup
		{
			get 
			{
				if (_parentGroup != null)
					return _parentGroup.RootGroup;

				return this as CrossFieldRecordFilterGroup;
			}
		}

		#endregion //RootGroup

		#region Version

		internal int Version
		{
			get { return _version; }
		}
		#endregion //Version

		#region StandardRecordFilter.ICloneable members

		object ICloneable.Clone()
		{
			return this.Clone(true);
		}

		#endregion //StandardRecordFilter.ICloneable members

		#region BumpVersion

		internal void BumpVersion()
		{
			_version++;

			this.OnVersionChanged();

			this.RaisePropertyChangedEvent("Version");

			if (_parentGroup != null)
				_parentGroup.BumpVersion();
		}

		#endregion //BumpVersion	
    
		#region InitializeParentGroup

		internal void InitializeParentGroup(CrossFieldRecordFilterGroup parentGroup)
		{
			if (parentGroup != _parentGroup)
			{
				if (null != parentGroup && null != _parentGroup)
				{
					throw new InvalidOperationException(DataPresenterBase.GetString("LE_InvalidOperationException_36"));
				}

				CrossFieldRecordFilterGroup oldParentGroup = _parentGroup;

				_parentGroup = parentGroup;

				if (_parentGroup != null)
					_parentGroup.BumpVersion();
				else if (oldParentGroup != null)
					oldParentGroup.BumpVersion();
			}
		}

		#endregion //InitializeParentGroup	
    
		#region OnVersionChanged

		internal virtual void OnVersionChanged()
		{
		}
		#endregion //OnVersionChanged	

		#region VerifyFieldLayout

		internal virtual void VerifyFieldLayout(FieldLayout fieldLayout)
		{
		}
		#endregion //VerifyFieldLayout	

		#endregion //Private/Internal Members
	}

	#endregion //CrossFieldRecordFilterBase Class	
    
	#region CrossFieldRecordFilter Class

	/// <summary>
	/// Defines a single record filter which evaluates the record for a specific condition.
	/// </summary>
	/// <seealso cref="CrossFieldRecordFilterBase"/>
	/// <seealso cref="CrossFieldRecordFilterGroup"/>
	/// <seealso cref="CrossFieldRecordFilterCollection"/>
	public sealed class CrossFieldRecordFilter : CrossFieldRecordFilterBase
	{
		#region Private Members

		// Field reference and its corresponding name
		private string _fieldName;
		private Field _field;
        private int _fieldCollectionVersion;

        // This is used for serialization
        // takes priority over FieldName
        internal int _serializedFieldId = -1;

		private ComparisonCondition _condition = new ComparisonCondition();

		#endregion //Private Members	
        
		#region Constructor
		/// <summary>
		/// Initializes a new instance of a <see cref="CrossFieldRecordFilter"/>
		/// </summary>
		public CrossFieldRecordFilter()
		{
		}

		/// <summary>
		/// Initializes a new instance of a <see cref="CrossFieldRecordFilter"/>
		/// </summary>
		public CrossFieldRecordFilter( Field field )
		{
			this.Field = field;
		}

		/// <summary>
		/// Initializes a new instance of a <see cref="CrossFieldRecordFilter"/>
		/// </summary>
		internal CrossFieldRecordFilter( string fieldName )
		{
			_fieldName = fieldName;
		}
		#endregion Constructor	
        
		#region Base class overrides

		#region Clone
        /// <summary>
        /// Creates a copy of the current CrossFieldRecordFilter
        /// </summary>
		public override CrossFieldRecordFilterBase Clone( bool cloneConditions )
		{
			CrossFieldRecordFilter newFilter = new CrossFieldRecordFilter();

			newFilter._fieldName = _fieldName;

            if ( cloneConditions )
                newFilter._condition = (ComparisonCondition)(_condition as ICloneable).Clone();
            else
                newFilter._condition = _condition;
			
			return newFilter;
		}
        #endregion //Clone	
        
		#region MeetsCriteria

		internal override bool MeetsCriteria( object itemToEvaluate, Func<object, Field, ComparisonCondition, bool> meetsCriteriaCallback )
		{
			Field field = this.Field;

			if ( field == null )
			{
				GridUtilities.LogDebuggerWarning( "Field not specified on CrossFieldRecordFilter" );
				return true;
			}

			return meetsCriteriaCallback( itemToEvaluate, field, _condition );
		}

		#endregion //MeetsCriteria

		#region ToString
		/// <summary>
		/// Returns a description of the cross-field record filter
		/// </summary>
        /// <returns>A string representing the condition.</returns>
		public override string ToString()
		{
			string format = GetLocalizedDescription();
            string conditionDescription = _condition.ToString();
			
            if (format != null)
                conditionDescription = string.Format( format, this.FieldDescription, conditionDescription );

            return conditionDescription;
		}
		#endregion //ToString	
        
		#region VerifyFieldLayout

		internal override void VerifyFieldLayout(FieldLayout fieldLayout)
		{
			if (null == fieldLayout)
				return;

			Field field = this.Field;

			if ( field != null && field.Owner != null && field.Owner != fieldLayout )
			{
                throw new InvalidOperationException(DataPresenterBase.GetString("LE_InvalidOperationException_35"));
			}
		} 
		#endregion //VerifyFieldLayout	
    
		#endregion //Base class overrides	

		#region Properties

		#region Public Properties

		#region Field

		/// <summary>
		/// Returns or sets a field that corresponds to the field name specified in <see cref="CrossFieldRecordFilter.FieldName"/>.
		/// </summary>
		/// <seealso cref="CrossFieldRecordFilter.FieldName"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Field Field
		{
			get 
			{
				if ( _field == null )
					this.SyncFieldWithFieldName();
				
				return _field; 
			}
			set
			{
				if ( _field != value )
				{
					Field oldValue = _field;
					
					_field = value;

					_fieldName = _field != null ? _field.Name : null;

					RaisePropertyChangedEvent( "Field" );
					RaisePropertyChangedEvent( "FieldName" );

					this.BumpVersion();
				}
			}
		}

		#endregion //Field

		#region FieldName

		/// <summary>
		/// Returns or sets the name of a field that a condition will be based on.
		/// </summary>
		[DefaultValue(null)]
		public string FieldName
		{
			get { return _fieldName; }
			set
			{
				if ( _fieldName != value )
				{
					_fieldName = value;

					RaisePropertyChangedEvent( "FieldName" );

					this.SyncFieldWithFieldName();
				}
			}
		}

		#endregion //FieldName

        #region Operator

		/// <summary>
		/// Returns or sets a value indicating the comparison to be made on a record's field value.
		/// </summary>
        /// <seealso cref="Operand"/>
        /// <seealso cref="ComparisonOperator"/>
        public ComparisonOperator Operator
		{
			get { return _condition.Operator; }
			set
			{
				if ( value != _condition.Operator )
				{
					_condition.Operator = value;

					RaisePropertyChangedEvent( "Operator" );

					this.BumpVersion();
				}
			}
        }
        #endregion //Operator

        #region Operand

        /// <summary>
        /// Returns or sets a value to be compared against the record's field value using the operator specified by <see cref="Operator"/>.
        /// </summary>
        /// <seealso cref="Operator"/>
        /// <seealso cref="ComparisonOperator"/>
        [DefaultValue(null)]
        public object Operand
        {
            get { return _condition.Value; }
            set
            {
                if ( value != _condition.Value )
                {
                    _condition.Value = value;

                    RaisePropertyChangedEvent( "Operand" );

                    this.BumpVersion();
                }
            }
        }
        #endregion //Operand	
       
		#endregion //Public Properties	
    
		#region Internal Properties

		#region FieldDescription

		internal string FieldDescription
		{
			get
			{
				Field field = this.Field;

				if ( field != null && field.Label is string && string.IsNullOrWhiteSpace( (string)field.Label ) == false )
					return (string)field.Label;

				return this.FieldName;
			}
		}
		#endregion //FieldDescription	
    
		#endregion //Internal Properties	
    
		#endregion //Properties

		#region Methods

		#region Internal Methods

		#region Create

        internal static CrossFieldRecordFilter Create( string fieldName, ComparisonCondition comparisonCondition )
		{
            CrossFieldRecordFilter condition = new CrossFieldRecordFilter();

            condition._fieldName = fieldName;
            condition._condition = comparisonCondition;

            return condition;
		}
		#endregion //Create	
    
		#region GetLocalizedDescription

		internal string GetLocalizedDescription()
		{
			return DataPresenterBase.GetString( null != this.FieldLayout && null == this.Field ? "CrossFieldRecordFilter_InvalidField_Description" : "CrossFieldRecordFilter_Description" );
		}

		#endregion //GetLocalizedDescription

		#endregion //Internal Methods	
        
		#region Private Methods

		#region SyncFieldWithFieldName

		private void SyncFieldWithFieldName()
        {
			FieldLayout fieldLayout = this.FieldLayout;

			if (fieldLayout == null)
			{
				_field = null;
				return;
			}

			Field oldField = _field;
            FieldCollection fields = GridUtilities.GetFields(fieldLayout);

            // Only want to do this look up if the FieldCollection version
			// has changed since the last look u or the current field is null or the field name
			// is null or doesn't match the fields cached name
			//
			// Added check for the field's Owner matching the current fieldLayout.
			// this will handle the case when the same IDataPresenter gets bound to 
            // different IDataSources
			if (_fieldCollectionVersion == fields.Version &&
				oldField != null &&
				oldField.Name == _fieldName &&
				oldField.Owner == fieldLayout)
				return;

			_field = null;

			FieldLayout sharedFieldLayout = fieldLayout.AlignmentFieldLayout;

			if (sharedFieldLayout != null)
			{
				Field sharedField = GridUtilities.GetField(sharedFieldLayout, _fieldName, false);

				if (sharedField != null)
					_field = sharedField.GetMappedFieldInTree(fieldLayout);
			}

			if (_field == null)
				_field = GridUtilities.GetField(fields, _fieldName, false);

            _fieldCollectionVersion = fields.Version;

			// make sure the field has changed before raising property
			// notifications
			if (_field != oldField)
			{
				this.VerifyFieldLayout(fieldLayout);

				this.RaisePropertyChangedEvent("Field");
			} 
        }
		#endregion //SyncFieldWithFieldName	

		#endregion //Private Methods	

		#endregion //Methods
    
		#region SerializationInfo class

		internal class SerializationInfo : Infragistics.Windows.Internal.ObjectSerializationInfo
		{
			private Infragistics.Windows.Internal.PropertySerializationInfo[] _props;

			public override IEnumerable<Infragistics.Windows.Internal.PropertySerializationInfo> SerializedProperties
			{
				get
				{
					if ( _props == null )
					{
						_props = new Infragistics.Windows.Internal.PropertySerializationInfo[]
						{
							new Infragistics.Windows.Internal.PropertySerializationInfo( typeof( string ), "FieldName" ),
                            new Infragistics.Windows.Internal.PropertySerializationInfo( typeof( int ), "FieldId" ),
                            new Infragistics.Windows.Internal.PropertySerializationInfo( typeof( ComparisonOperator ), "Operator" ),
                            new Infragistics.Windows.Internal.PropertySerializationInfo( typeof( object ), "Operand" ),	// No TypeConverter
						};
					}

					return _props;
				}
			}

            public override Dictionary<string, object> Serialize( object obj )
			{
				CrossFieldRecordFilter filter = (CrossFieldRecordFilter)obj;

                Dictionary<string, object> dictionary = new Dictionary<string, object>();

                int fieldId = -1;

                if (filter.Field != null && filter.Field.Owner != null && !filter.Field.Owner.FieldIdMap.TryGetValue(filter.Field, out fieldId))
                    fieldId = -1;

                dictionary["FieldId"] = fieldId;
                dictionary["FieldName"] = filter.FieldName;
                dictionary["Operator"] = filter.Operator;
                dictionary["Operand"] = filter.Operand;

                return dictionary;
			}

			public override object Deserialize( Dictionary<string, object> values )
			{
                object fieldName, condition;

                if (values.TryGetValue("FieldName", out fieldName) &&
                    values.TryGetValue("Operator", out condition))
                {
                    object operand, fieldId;

                    CrossFieldRecordFilter filter = new CrossFieldRecordFilter();

                    filter.Operator = (ComparisonOperator)condition;
                    filter.FieldName = (string)fieldName;
                    
                    // If we have the field id, cache it.
                    if (values.TryGetValue("FieldId", out fieldId))
                        filter._serializedFieldId = (int)fieldId;

                    // Only set the operand if the property has been found. This way
                    // if it wasn't found our default null value will be retained.
                    if (values.TryGetValue("Operand", out operand))
                        filter.Operand = operand;

                    return filter;
                }

                return null;
			}
		}

		#endregion //SerializationInfo class	
	}
	#endregion //CrossFieldRecordFilter Class	

	#region CrossFieldRecordFilterGroup Class

	/// <summary>
	/// Defines a logical association between a collection of <see cref="CrossFieldRecordFilterBase"/> derived instances. 
	/// </summary>
	/// <remarks>
	/// <para class="body">A <b>CrossFieldRecordFilterGroup </b>object manages a group of mulitple condition filters where each condition in the group needs to either meet or not meet a condition to be included in the resultant record set.</para>
	/// </remarks>
	/// <seealso cref="CrossFieldRecordFilterBase"/>
	/// <seealso cref="CrossFieldRecordFilter"/>
	/// <seealso cref="CrossFieldRecordFilterCollection"/>
	[ContentProperty("Filters")]
	[DefaultProperty("Filters")]
	public sealed class CrossFieldRecordFilterGroup : CrossFieldRecordFilterBase
	{
		#region Private Members

		// Collection of conditions and condition groups
		private CrossFieldRecordFilterCollection _filters;

		// FieldLayout that the group of conditions corresponds to
		private FieldLayout _fieldLayout;

        private LogicalOperator _logicalOperator;

		private string _cachedDescription;

		#endregion Private Members	
    
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="CrossFieldRecordFilterGroup"/> class.
		/// </summary>
		public CrossFieldRecordFilterGroup()
		{
			_filters = new CrossFieldRecordFilterCollection( this );
        }
		#endregion Constructor	
    
		#region Base class overrides

		#region Clone
        /// <summary>
        /// Creates a copy of the current CrossFieldRecordFilterGroup
        /// </summary>
		public override CrossFieldRecordFilterBase Clone( bool cloneConditions )
		{
			CrossFieldRecordFilterGroup newFilterGroup = new CrossFieldRecordFilterGroup();

			newFilterGroup._logicalOperator = _logicalOperator;

			foreach ( CrossFieldRecordFilterBase existingFilter in this.Filters )
			{
				newFilterGroup.Filters.Add( existingFilter.Clone( cloneConditions ) );
			}

			return newFilterGroup;
		}
        #endregion //Clone	
        
		#region FieldLayout

		internal override FieldLayout FieldLayout
		{
			get 
			{
				if ( _fieldLayout != null )
					return _fieldLayout;
				
				return base.FieldLayout; 
			}
		}

		#endregion //FieldLayout

		#region MeetsCriteria

		internal override bool MeetsCriteria( object itemToEvaluate, Func<object, Field, ComparisonCondition, bool> meetsCriteriaCallback )
		{
			LogicalOperator lo = this.LogicalOperator;

			int count = _filters.Count;

			for ( int i = 0; i < count; i++ )
			{
				CrossFieldRecordFilterBase condition = _filters[i];

				if ( condition.MeetsCriteria( itemToEvaluate, meetsCriteriaCallback ) )
				{
					if ( LogicalOperator.Or == lo )
						return true;
				}
				else if ( LogicalOperator.And == lo )
				{
					return false;
				}
			}

			return count == 0 || lo == LogicalOperator.And;
		}

		#endregion //MeetsCriteria

		#region OnVersionChanged

		internal override void OnVersionChanged()
		{
			_cachedDescription = null;
		}
		#endregion //OnVersionChanged	 

		#region ToString
		/// <summary>
		/// Returns a description of the cross-field record filter
		/// </summary>
        /// <returns>A string representing the condition group.</returns>
		public override string ToString()
		{
			if ( null == _cachedDescription )
				_cachedDescription = this.FormatToolTipText( );

			return _cachedDescription;
		}
		#endregion //ToString	
    
		#region VerifyFieldLayout

		internal override void VerifyFieldLayout(FieldLayout fieldLayout)
		{
			if (null == fieldLayout)
				return;

			if (null != _fieldLayout && _fieldLayout != fieldLayout)
			{
                throw new InvalidOperationException(DataPresenterBase.GetString("LE_InvalidOperationException_34"));
			}
		} 
		#endregion //VerifyFieldLayout	
    
		#endregion //Base class overrides	

		#region Properties

		#region Public Properties

		#region LogicalOperator

		/// <summary>
		/// Returns or sets a value that indicates how a record must meet the conditions contained in this filter group.
		/// </summary>
		/// <seealso cref="LogicalOperator"/>
        /// <seealso cref="LogicalOperator"/>
        public LogicalOperator LogicalOperator
		{
			get { return _logicalOperator; }
			set
			{
				if ( _logicalOperator != value )
				{
					_logicalOperator = value;

					RaisePropertyChangedEvent( "LogicalOperator" );

					this.BumpVersion();
				}
			}
		}
		#endregion //LogicalOperator

		#region Filters

		/// <summary>
		/// Returns a collection of <see cref="CrossFieldRecordFilter"/> objects which represent the conditions to be evaluated against a record.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CrossFieldRecordFilterCollection Filters
		{
			get { return _filters; }
		}
		#endregion //Filters	
       
		#endregion //Public Properties	
    
		#endregion //Properties

		#region Internal Methods

		#region InitializeFieldLayout

		internal void InitializeFieldLayout( FieldLayout fieldLayout )
		{
			if ( _fieldLayout != fieldLayout )
			{
				_cachedDescription = null;

				this.VerifyFieldLayout( fieldLayout );

				_fieldLayout = fieldLayout;

				foreach ( CrossFieldRecordFilterBase filter in Filters)
				{
					CrossFieldRecordFilterGroup filterGroup = filter as CrossFieldRecordFilterGroup;

					if ( null != filterGroup )
					{
						filterGroup.InitializeFieldLayout( fieldLayout );
					}
					else
					{
						CrossFieldRecordFilter f = filter as CrossFieldRecordFilter;
						
						if ( null != f )
						{
							f.VerifyFieldLayout( fieldLayout );
						}
					}
				}
			}
		}
		#endregion //InitializeFieldLayout		
    
		#region IsFieldUsedinFilterCriteria

		internal bool IsFieldUsedinFilterCriteria(Field field)
		{
			if (null == _filters)
				return false;

			if (null == _fieldLayout)
			{
				this.InitializeFieldLayout(field.Owner);
			}

			int count = _filters.Count;

			for (int i = 0; i < count; i++)
			{
				CrossFieldRecordFilterBase filter = _filters[i];

				CrossFieldRecordFilter f = filter as CrossFieldRecordFilter;

				if (null != f)
				{
					if (f.Field == field)
						return true;
				}
				else
				{
					CrossFieldRecordFilterGroup group = filter as CrossFieldRecordFilterGroup;

					if (null != group)
					{
						if (group.IsFieldUsedinFilterCriteria(field) == true)
							return true;
					}
				}
			}

			return false;
		} 
		#endregion //IsFieldUsedinFilterCriteria	

		#endregion //Internal Methods

		#region Private Methods

		#region FormatToolTipText

		private string FormatToolTipText()
		{
			int count = this.Filters.Count;
			if ( 0 == count )
                return string.Empty;

			if ( 1 == count )
                return _filters[0].ToString();

			string text = null;

			string format;
			if ( this.LogicalOperator == LogicalOperator.And )
				format = Infragistics.Windows.Resources.GetString("ConditionGroup_Logical_AND");
			else
				format = Infragistics.Windows.Resources.GetString("ConditionGroup_Logical_OR");

			for ( int i = 0; i < count; i++ )
			{
				string filterText;

				CrossFieldRecordFilterGroup filterGroup = this.Filters[i] as CrossFieldRecordFilterGroup;

				if ( null != filterGroup )
				{
					filterText = filterGroup.FormatToolTipText( );
					filterText = Infragistics.Windows.Resources.GetString("ConditionGroup_Group", filterText);
				}
				else
				{
					filterText = this.Filters[i].ToString( );
				}

				if ( null == text )
				{
					text = filterText;
				}
				else
				{
					try
					{
						text = string.Format( format, text, filterText );
					}
					catch
					{
					}
				}
			}

			return text;
		}

		#endregion //FormatToolTipText	
    
		#endregion //Private Methods	
    
		#region SerializationInfo class

		internal class SerializationInfo : Infragistics.Windows.Internal.ObjectSerializationInfo
		{
			private Infragistics.Windows.Internal.PropertySerializationInfo[] _props;

			public override IEnumerable<Infragistics.Windows.Internal.PropertySerializationInfo> SerializedProperties
			{
				get
				{
					if ( _props == null )
					{
						_props = new Infragistics.Windows.Internal.PropertySerializationInfo[]
						{
							new Infragistics.Windows.Internal.PropertySerializationInfo( typeof( Infragistics.Windows.Controls.LogicalOperator ), "LogicalOperator" ),
							new Infragistics.Windows.Internal.PropertySerializationInfo( typeof( CrossFieldRecordFilterBase ), "[]" ),
						};
					}

					return _props;
				}
			}

            public override Dictionary<string, object> Serialize( object obj )
			{
				CrossFieldRecordFilterGroup group = (CrossFieldRecordFilterGroup)obj;

				Dictionary<string, object> dictionary = new Dictionary<string, object>();

                dictionary["LogicalOperator"] = group.LogicalOperator;
                dictionary["[]"] = group.Filters;

                return dictionary;
			}

			public override object Deserialize( Dictionary<string, object> values )
			{
                object logicalOperator, collection;

                if ( values.TryGetValue( "LogicalOperator", out logicalOperator ) &&
                    values.TryGetValue( "[]", out collection ) )
                {
                    CrossFieldRecordFilterGroup group = new CrossFieldRecordFilterGroup();

                    group.LogicalOperator = (LogicalOperator)logicalOperator;

                    if ( collection != null )
                    {
                        foreach ( CrossFieldRecordFilterBase filter in (System.Collections.IEnumerable)collection )
                            group.Filters.Add( filter );
                    }

                    return group;
                }

                return null;
			}
		}

		#endregion //SerializationInfo class	
    }    
	#endregion //CrossFieldRecordFilterGroup Class	
    
    #region CrossFieldRecordFilterCollection Class

	/// <summary>
	/// A collection of <see cref="CrossFieldRecordFilterBase"/> objects.
	/// </summary>
	/// <remarks>
	/// <para class="body">It is the internal collection of condition objects that are being evaluated for a <see cref="CrossFieldRecordFilterGroup"/>. </para>
	/// </remarks>
	/// <seealso cref="CrossFieldRecordFilterBase"/>
	/// <seealso cref="CrossFieldRecordFilterGroup"/>
	/// <seealso cref="CrossFieldRecordFilter"/>
	public sealed class CrossFieldRecordFilterCollection : ObservableCollectionExtended<CrossFieldRecordFilterBase>
	{
		#region Private Members

        private CrossFieldRecordFilterGroup _group;

		#endregion Private Members	
    
		#region Constructor

		internal CrossFieldRecordFilterCollection( CrossFieldRecordFilterGroup group )
        {
			_group = group;
        }

        private CrossFieldRecordFilterCollection()
        {
        }
		#endregion Constructor

		#region Base class overrides

		protected override bool NotifyItemsChanged
		{
			get { return true; }
		}
		
        #region OnItemAdded

        protected override void OnItemAdded(CrossFieldRecordFilterBase itemAdded)
		{
			if ( null != _group )
			{
				itemAdded.VerifyFieldLayout( _group.FieldLayout );

				itemAdded.InitializeParentGroup( _group );
			}

			base.OnItemAdded( itemAdded );
		}

		#endregion //OnItemAdded

        #region OnItemRemoved

        protected override void OnItemRemoved( CrossFieldRecordFilterBase itemRemoved )
		{
			itemRemoved.InitializeParentGroup( null );

			base.OnItemRemoved( itemRemoved );
        }
		#endregion //OnItemRemoved	
    
		#endregion //Base class overrides

		#region Properties

		#region Public Properties

		#region Owner

		/// <summary>
		/// Returns the <see cref="CrossFieldRecordFilterGroup"/> owning this collection.
		/// </summary>
		public CrossFieldRecordFilterGroup Owner
		{
			get { return _group; }
		}
		#endregion //Owner	
    
		#endregion //Public Properties	
    
		#endregion //Properties	
	}
	#endregion //CrossFieldRecordFilterCollection Class	
}
