using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Internal;

namespace Infragistics.Windows.DataPresenter
{
    public partial class FieldLayout : Infragistics.DependencyObjectNotifier
	{
        #region Property: ParentFieldLayoutKey

        /// <summary>
        /// Gets / sets which <see cref="Field"/> of the parent <see cref="FieldLayout"/> this field layout is bound to.
        /// </summary>
        public object ParentFieldLayoutKey
        {
            get
            {
                return (object)((DependencyObject)this).GetValue(FieldLayout.ParentFieldLayoutKeyProperty);
            }
            set
            {
                ((DependencyObject)this).SetValue(FieldLayout.ParentFieldLayoutKeyProperty, value);
            }
        }
        #endregion //ParentFieldLayoutKey

        #region Property: ParentFieldName

        private static void OnParentFieldNameChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
		// Clear the cached parent field when the name changes.
		//
            FieldLayout fl = target as FieldLayout;
            
            if ( null != fl)
            {
                Field oldParentField = fl._parentField;
                fl._parentField = null;

                Field newParentField = fl.ParentField;

                if (null != oldParentField && null == newParentField)
                    fl.RaisePropertyChangedEvent("ParentFieldName");
            }
        }

        /// <summary>
        /// Gets / sets the name of the parent <see cref="Field"/> this field layout is bound to.
        /// </summary>
        public string ParentFieldName
        {
            get
            {
                return (string)((DependencyObject)this).GetValue(FieldLayout.ParentFieldNameProperty);
            }
            set
            {
                ((DependencyObject)this).SetValue(FieldLayout.ParentFieldNameProperty, (object)value);
            }
        }

        #endregion //ParentFieldName

        #region Property: PrimaryField
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
		public Field PrimaryField
		{
			get
			{	
				FieldCollection visibleFields = _fields;
				
				if ( visibleFields != null )
				{
					// If the version of the fields collection has changed since the last
					// time we retrieved this value then reset the cached primary field
					// if the cached one doesn't exist anymore and wasn't explicitly set
					// or if it explicitly set and isn't part of the new list. We'll wait
					// to calculate a new one in case it is explicitly being set but the
					// field isn't yet added to the list (as is the case when loading 
					// layouts).
					//
					if ( visibleFields.Version != _primaryFieldVersion )
					{
						_primaryFieldVersion = visibleFields.Version;

						if ( null != _primaryField )
						{
							// If this was explicitly set or it's not part of the new list of
							// visible Fields then null the cached Field so we'll try to
							// generate a new one below.
							if ( false == _primaryFieldExpicitlySet ||
								 false == visibleFields.Contains( _primaryField ) )
							{
								// Set the PrimaryField property so it takes care of cleaning 
								// up the old primary field.
								this.PrimaryField = null;
							}
						}
					}

					// Return the value of _primaryField if it has already been set.
					//
					if ( null != _primaryField )
						return _primaryField;
					
					// publically returning null is meaningless, so just return the first visible Field.
					return _primaryField = visibleFields.GetFirstFieldVisibleInCellArea( ); 
				}

				return null;
			}
			internal set
			{
                // Track whether the Primary field was explicitly set to a specific field.
                //
                _primaryFieldExpicitlySet = null != value;

                if (value == _primaryField)
                    return;

                Field oldValue = _primaryField;
                _primaryField = value;

                this.RaisePropertyChangedEvent("PrimaryField");

                // Unset the old PrimaryField. Note, we do this after setting the new one because when some property
                // is changed on the Field, it needs to know that there is another Field that has IsPrimary = true 
                // to avoid infinite recursion.
                if (null != oldValue)
                    oldValue.SetIsPrimaryInternal(false);
			}
        }
        #endregion //PrimaryField

        #region Property: RecordFilters
        /// <summary>
        /// Gets the <see cref="RecordFilterCollection"/> associated with the field layout. This is a collection of <see cref="RecordFilter"/> objects used by the 
        /// <see cref="DataRecord"/> objects in the <see cref="FieldLayout"/> when evaluating their visibility.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// The <see cref="RecordFilter"/> objects contained in this collection can specify particular criteria which must be within the various <see cref="Column"/>
        /// values, or <see cref="Cell.Value"/> for each <see cref="DataRecord"/> that is associated with this <see cref="FieldLayout"/>. If all 
        /// <see cref="RecordFilter"/> objects for a particular record evaluate to a match, then the field layout considers that record as <i>visible</i>. 
        /// If any <see cref="RecordFilter"/> for a particular record does not evaluate to a match, then the field layout will consider that record as 
        /// <i>filtered out</i> and the data record will not be displayed.
        /// </para>
        /// </remarks>
        /// <seealso cref="RecordFilter"/>
        /// <seealso cref="FieldLayoutSettings.ReevaluateFiltersOnDataChange"/>
		[Bindable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RecordFilterCollection RecordFilters
		{
			get
			{
				if ( null == _recordFilters )
					_recordFilters = new RecordFilterCollection( this );

				return _recordFilters;
			}
        }

		internal RecordFilterCollection RecordFiltersIfAllocated
		{
			get
			{
				return _recordFilters;
			}
		}

		internal bool HasRecordFilters
		{
			get
			{
				return null != _recordFilters && _recordFilters.Count > 0;
			}
		}

		/// <summary>
		/// Support for localization values
		/// </summary>
		/// <returns>True if the property value should be serialized</returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeRecordFilters( )
		{
			return null != _recordFilters && _recordFilters.ShouldSerialize( );
		}

		/// <summary>
		/// Support for localization values
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetRecordFilters( )
		{
			if ( null != _recordFilters )
				_recordFilters.Clear( );
		}
        #endregion //RecordFilters

        #region Property: RecordFiltersLogicalOperatorResolved

        /// <summary>
        /// Returns the resolved value of the logical operator used to evaluate the <see cref="RecordFilter"/> objects for the <see cref="FieldLayout"/>. Read-only property.
        /// </summary>
        /// <seealso cref="RecordFilter"/>
        /// <seealso cref="RecordFilters"/>
        /// <seealso cref="Settings"/>
        /// <seealso cref="FieldLayoutSettings.RecordFiltersLogicalOperator"/>
        /// <seealso cref="DataPresenterBase.FieldLayoutSettings"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ReadOnly(true)]
		[Bindable(true)]
		[Browsable(false)]
		public LogicalOperator RecordFiltersLogicalOperatorResolved
		{
			get 
			{
				if ( null != _cachedRecordFiltersLogicalOperatorResolved )
					return (LogicalOperator)_cachedRecordFiltersLogicalOperatorResolved;

				_cachedRecordFiltersLogicalOperatorResolved = this.InternalRecordFiltersLogicalOperatorResolved;
				return (LogicalOperator)_cachedRecordFiltersLogicalOperatorResolved;
			}
        }

		private LogicalOperator InternalRecordFiltersLogicalOperatorResolved
		{
			get
			{
				LogicalOperator? val;

				// check the settings first
				if ( null != _settings )
				{
					val = _settings.RecordFiltersLogicalOperator;

                    if ( val.HasValue )
                    {
                        return (LogicalOperator)val;
                    }
				}

				// then check the presenter's settings
				FieldLayoutSettings flSettings = null != _presenter ? _presenter.FieldLayoutSettingsIfAllocated : null;

				if ( null != flSettings )
				{
					val = flSettings.RecordFiltersLogicalOperator;

					if ( val.HasValue )
					{
						return (LogicalOperator)val;
					}
				}

                return LogicalOperator.And;
			}
		}
        #endregion //RecordFiltersLogicalOperatorResolved

        #region Property: RecordIndentVersion

        /// <summary>
        /// Returns the version of the record indent offset.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[ReadOnly(true)]
		[Bindable(true)]
		[Browsable(false)]
		public int RecordIndentVersion
		{
			get
			{
				return _indentOffsetVersion;
			}
		}

        #endregion // RecordIndentVersion

        #region Property: RecordSelectorExtentResolved

        /// <summary>
        /// Resolved value for extent of RecordSelector.
        /// </summary>
        /// <seealso cref="DataPresenterBase.RecordSelectorExtent"/>
        /// <seealso cref="FieldLayoutSettings.RecordSelectorExtent"/>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        [Bindable(true)]
        [Browsable(false)]
        public double RecordSelectorExtentResolved
        {
            get
            {
                double recordSelectorExtent;

                if (null != _settings)
                {
                    recordSelectorExtent = _settings.RecordSelectorExtent;
                    if (false == double.IsNaN(recordSelectorExtent))
                    {
                        return recordSelectorExtent;
                    }
                }

                if (null != _presenter && _presenter.HasFieldLayoutSettings)
                {
                    recordSelectorExtent = _presenter.FieldLayoutSettings.RecordSelectorExtent;
                    if (false == double.IsNaN(recordSelectorExtent))
                    {
                        return recordSelectorExtent;
                    }
                }



                recordSelectorExtent = null != _presenter ? _presenter.RecordSelectorExtent : double.NaN;

                if (double.IsNaN(recordSelectorExtent))
                {
                    recordSelectorExtent = FieldLayout.DefaultRecordSelectorBaseExtent;
                }

                bool expandPastDefaultRecordSelectorBaseExtent = true;
                if(this.RecordSelectorLocationResolved == RecordSelectorLocation.AboveCellArea ||
                    this.RecordSelectorLocationResolved == RecordSelectorLocation.BelowCellArea  )
                {
                    expandPastDefaultRecordSelectorBaseExtent = false;
                }
    
                SupportDataErrorInfo supportDataErrorInfo = this.SupportDataErrorInfoResolved;
                if (SupportDataErrorInfo.RecordsOnly == supportDataErrorInfo
                    || SupportDataErrorInfo.RecordsAndCells == supportDataErrorInfo)
                {
                    double recordSelectorErrorIconExtent = null != _presenter ? _presenter.RecordSelectorErrorIconExtent : double.NaN; 
                    double errorIconExtent;
                    if (double.IsNaN(recordSelectorErrorIconExtent))
                    {
                        errorIconExtent = FieldLayout.DefaultRecordSelectorErrorIconExtent;
                    }
                    else
                    {
                        errorIconExtent = recordSelectorErrorIconExtent;
                    }

                    if (expandPastDefaultRecordSelectorBaseExtent)
                        recordSelectorExtent = recordSelectorExtent + errorIconExtent;
                    else
                        recordSelectorExtent = Math.Max(recordSelectorExtent, errorIconExtent);
                }
                
                if ( ( null != _presenter && _presenter.IsReportControl == false ) &&
                     this.AllowRecordFixingResolved != AllowRecordFixing.No &&
                     this.FixedRecordUITypeResolved == FixedRecordUIType.Button )
                {
                    double recordSelectorFixButtonExtent = null != _presenter ? _presenter.RecordSelectorFixButtonExtent : double.NaN;
                    double fixButtonExtent;

                    if (double.IsNaN(recordSelectorFixButtonExtent))
                    {
                        fixButtonExtent = FieldLayout.DefaultRecordSelectorFixButtonExtent;
                    }
                    else
                    {
                        fixButtonExtent = recordSelectorFixButtonExtent;
                    }

                    if (expandPastDefaultRecordSelectorBaseExtent)
                        recordSelectorExtent = recordSelectorExtent + fixButtonExtent;
                    else
                        recordSelectorExtent = Math.Max(recordSelectorExtent, fixButtonExtent);
                }

               
                return recordSelectorExtent;
            }
        }
        #endregion //RecordSelectorExtentResolved

        #region Property: RecordSelectorLocationResolved

        /// <summary>
        /// Gets which side of the cell area that recordselectors will be shown.
        /// </summary>
        /// <seealso cref="DataPresenterBase.RecordSelectorLocation"/>
        /// <seealso cref="FieldLayoutSettings.RecordSelectorLocation"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
		[Bindable(true)]
        [Browsable(false)]
        public RecordSelectorLocation RecordSelectorLocationResolved
        {
            get
            {
                RecordSelectorLocation recordSelectorLocation;
                if (null != _settings)
                {
                    recordSelectorLocation = _settings.RecordSelectorLocation;
                    if (RecordSelectorLocation.Default != recordSelectorLocation)
                    {
                        return recordSelectorLocation;
                    }
                }

                if (null != _presenter && _presenter.HasFieldLayoutSettings)
                {
                    recordSelectorLocation = _presenter.FieldLayoutSettings.RecordSelectorLocation;
                    if (RecordSelectorLocation.Default != recordSelectorLocation)
                    {
                        return recordSelectorLocation;
                    }
                }

                if ( null != _presenter )
				{
					if ( this.IsHorizontal )
						return RecordSelectorLocation.AboveCellArea;
					else
						return RecordSelectorLocation.LeftOfCellArea;
				}

                // if this fieldlayout has not been added, and the presenter is not known, and we don't know if horizontal..
                // then send default
                return RecordSelectorLocation.None;
			}
        }
        #endregion //RecordSelectorLocationResolved

		#region Property: RecordSelectorNumberFormatResolved

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
		[Bindable(true)]
        [Browsable(false)]
        public RecordSelectorNumberFormat RecordSelectorNumberFormatResolved
		{
			get
			{
                RecordSelectorNumberFormat recordSelectorNumberFormat;

                if (null != _settings)
                {
                    recordSelectorNumberFormat = _settings.RecordSelectorNumberFormat;
                    if (RecordSelectorNumberFormat.Default != recordSelectorNumberFormat)
                    {
                        return recordSelectorNumberFormat;
                    }
                }

                if (null != _presenter && _presenter.HasFieldLayoutSettings )
                {
                    recordSelectorNumberFormat = _presenter.FieldLayoutSettings.RecordSelectorNumberFormat;
                    if (RecordSelectorNumberFormat.Default != recordSelectorNumberFormat)
                    {
                        return recordSelectorNumberFormat;
                    }

                }

                if (this.IsTreeView)
                {
                    return RecordSelectorNumberFormat.IncludeParentRecordNumber;
                }
                else
                {
                    return RecordSelectorNumberFormat.RecordNumberOnly;
                }
            }
		}
		#endregion //RecordSelectorNumberFormatResolved

		#region Property: RecordSelectorNumberStartResolved

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
		[Bindable(true)]
        [Browsable(false)]
        public int RecordSelectorNumberStartResolved
		{
			get
			{
                int? recordSelectorNumberStart;

                if (null != _settings)
                {
                    recordSelectorNumberStart = _settings.RecordSelectorNumberStart;
                    if (recordSelectorNumberStart.HasValue)
                    {
                        return recordSelectorNumberStart.Value;
                    }
                }

                if (null != _presenter && _presenter.HasFieldLayoutSettings)
                {
                    recordSelectorNumberStart = _presenter.FieldLayoutSettings.RecordSelectorNumberStart;
                    if ( recordSelectorNumberStart.HasValue )
                    {
                        return recordSelectorNumberStart.Value;
                    }
                }

                return 1;
            }
		}
		#endregion //RecordSelectorNumberStartResolved

		#region Property: RecordSelectorNumberTypeResolved

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
		[Bindable(true)]
        [Browsable(false)]
        public RecordSelectorNumberType RecordSelectorNumberTypeResolved
        {
            get
            {
                if (_cachedRecordSelectorNumberTypeResolved == null)
                    _cachedRecordSelectorNumberTypeResolved = RecordSelectorNumberTypeResolvedHelper;

                return _cachedRecordSelectorNumberTypeResolved.Value;
            }
        }

        private RecordSelectorNumberType RecordSelectorNumberTypeResolvedHelper
        {
            get
            {
                RecordSelectorNumberType recordSelectorNumberType;

                if (null != _settings)
                {
                    recordSelectorNumberType = _settings.RecordSelectorNumberType;
                    if (RecordSelectorNumberType.Default != recordSelectorNumberType)
                    {
                        return recordSelectorNumberType;
                    }
                }

                if (null != _presenter && _presenter.HasFieldLayoutSettings)
                {
                    recordSelectorNumberType = _presenter.FieldLayoutSettings.RecordSelectorNumberType;
                    if (RecordSelectorNumberType.Default != recordSelectorNumberType)
                    {
                        return recordSelectorNumberType;
                    }
                }

                return RecordSelectorNumberType.None;
            }
        }
		#endregion //RecordSelectorNumberTypeResolved

        #region Property: ReevaluateFiltersOnDataChangeResolved

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        [Bindable(true)]
        [Browsable(false)]
        public bool ReevaluateFiltersOnDataChangeResolved
        {
            get
            {
                if (null == _cachedReevaluateFiltersOnDataChange)
                {
                    _cachedReevaluateFiltersOnDataChange = this.GetResolvedValue<bool?>(FieldLayoutSettings.ReevaluateFiltersOnDataChangeProperty, null, true);
                }
				
                return (bool)_cachedReevaluateFiltersOnDataChange;
            }
        }
        #endregion //ReevaluateFiltersOnDataChangeResolved

        #region Property: ReevaluateFiltersOnRecordsAddedResolved

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        [Bindable(true)]
        [Browsable(false)]
        public bool ReevaluateFiltersOnRecordsAddedResolved
        {
            get
            {
                if (null ==  _cachedReevaluateFiltersOnRecordsAdded  )
                {
                    _cachedReevaluateFiltersOnRecordsAdded  = this.GetResolvedValue<bool?>(FieldLayoutSettings.ReevaluateFiltersOnRecordsAddedProperty , null, true);
                }

                return (bool)_cachedReevaluateFiltersOnRecordsAdded;
            }
        }
        #endregion //ReevaluateFiltersOnRecordsAddedResolved

        #region Property: ResizingModeResolved

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        [Bindable(true)]
        [Browsable(false)]
        public ResizingMode ResizingModeResolved
        {
            get
            {
                ResizingMode resizingMode;

                // we only use the settings - we cannot depend on the view
                if (null != _settings)
                {
                    resizingMode = _settings.ResizingMode;
                    if (ResizingMode.Default != resizingMode)
                    {
                        return resizingMode;
                    }
                }

                if (null != _presenter && _presenter.HasFieldLayoutSettings)
                {
                    resizingMode = _presenter.FieldLayoutSettings.ResizingMode;
                    if (ResizingMode.Default != resizingMode)
                    {
                        return resizingMode;
                    }
                }

                return ResizingMode.Deferred;
            }
        }
        #endregion //ResizingModeResolved

        #region Property: ScrollTipField
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
		public Field ScrollTipField
		{
			get
			{
				FieldCollection visibleFields = _fields;
				
				if ( visibleFields != null )
				{
					// If the version of the fields collection has changed since the last
					// time we retrieved this value then null out the cached field if it 
					// doesn't exist in the new collection of Fields. We'll wait
					// to calculate a new one in case it is explicitly being set but the
					// field isn't yet added to the list (as is the case when loading 
					// layouts).
					//
					if ( visibleFields.Version != _scrollTipFieldVersion )
					{
						_scrollTipFieldVersion = visibleFields.Version;

						if ( null != _scrollTipField )
						{
							// If the old scrolltipfield is not part of the new list of
							// visible Fields then null the cached Field so we'll try to
							// generate a new one below.
							if ( false == visibleFields.Contains( _scrollTipField ) )
							{
								// Set the ScrollTipField property so it takes care of cleaning 
								// up the old scroll tip field.
								this.ScrollTipField = null;
							}
						}
					}

					// Return the value of _scrollTipField if it has already been set.
					//
					if ( null != _scrollTipField )
						return _scrollTipField;
					
					return this.PrimaryField; // The default is the PrimaryField.
				}

				return null;
			}
			internal set
			{
				Field oldValue = _scrollTipField;

				_scrollTipField = value;

				if ( null != oldValue )
				{
					oldValue.IsScrollTipField = false;
				}
			}
		}
		#endregion //ScrollTipField	

        #region Property: SelectionTypeCellResolved

        /// <summary>
        /// Returns a value indicating whether cell selection is allowed in the <see cref="FieldLayout"/> and if so, whether multi-select is allowed. Read-only property.
        /// </summary>
        /// <remarks>
        /// <para class="body">The value of this property will be resolved in the following order: Settings.<see cref="FieldLayoutSettings.SelectionTypeCell"/>, then the presenter's <see cref="FieldLayoutSettings"/>.<see cref="FieldLayoutSettings.SelectionTypeCell"/>, and otherwise Extended.</para>
        /// </remarks>
        /// <seealso cref="DataPresenterBase.SelectionTypeCell"/>
        /// <seealso cref="FieldLayoutSettings.SelectionTypeCell"/>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        [Bindable(true)]
        [Browsable(false)]
        public SelectionType SelectionTypeCellResolved
        {
            get
            {
                SelectionType resolvedValue;
                if (null != _settings)
                {
                    resolvedValue = _settings.SelectionTypeCell;
                    if (SelectionType.Default != resolvedValue)
                    {
                        return resolvedValue;
                    }
                }

                if (null != _presenter && _presenter.HasFieldLayoutSettings)
                {
                    resolvedValue = _presenter.FieldLayoutSettings.SelectionTypeCell;
                    if (SelectionType.Default != resolvedValue)
                    {
                        return resolvedValue;
                    }
                }

                return SelectionType.Extended;
            }
        }

        #endregion //SelectionTypeCellResolved

        #region Property: SelectionTypeFieldResolved

        /// <summary>
        /// Returns a value indicating whether field selection is allowed in the <see cref="FieldLayout"/> and if so, whether multi-select is allowed. Read-only property.
        /// </summary>
        /// <seealso cref="DataPresenterBase.SelectionTypeField"/>
        /// <seealso cref="FieldLayoutSettings.SelectionTypeField"/>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        [Bindable(true)]
        [Browsable(false)]
        public SelectionType SelectionTypeFieldResolved
        {
            get
            {
                SelectionType resolvedValue;
                if (null != _settings)
                {
                    resolvedValue = _settings.SelectionTypeField;
                    if (SelectionType.Default != resolvedValue)
                    {
                        return resolvedValue;
                    }
                }

                if (null != _presenter && _presenter.HasFieldLayoutSettings)
                {
                    resolvedValue = _presenter.FieldLayoutSettings.SelectionTypeField;
                    if (SelectionType.Default != resolvedValue)
                    {
                        return resolvedValue;
                    }
                }

                return SelectionType.Extended;
            }
        }

        #endregion //SelectionTypeFieldResolved

        #region Property: SelectionTypeRecordResolved

        /// <summary>
        /// Returns a value indicating whether record selection is allowed in the <see cref="FieldLayout"/> and if so, whether multi-select is allowed. Read-only property.
        /// </summary>
        /// <seealso cref="DataPresenterBase.SelectionTypeRecord"/>
        /// <seealso cref="FieldLayoutSettings.SelectionTypeRecord"/>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        [Bindable(true)]
        [Browsable(false)]
        public SelectionType SelectionTypeRecordResolved
        {
            get
            {
                SelectionType resolvedValue;
                if (null != _settings)
                {
                    resolvedValue = _settings.SelectionTypeRecord;
                    if (SelectionType.Default != resolvedValue)
                    {
                        return resolvedValue;
                    }
                }

                if (null != _presenter && _presenter.HasFieldLayoutSettings)
                {
                    resolvedValue = _presenter.FieldLayoutSettings.SelectionTypeRecord;
                    if (SelectionType.Default != resolvedValue)
                    {
                        return resolvedValue;
                    }
                }

                return SelectionType.Extended;
            }
        }

        #endregion //SelectionTypeRecordResolved

        #region Property: Settings
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public FieldLayoutSettings Settings
		{
			get
			{
				// implementation note: the FieldLayoutSettings property is sited, ie. the HasSite returns true when 
				// this is hosted in a PropertyGrid directly via the 'Settings' property of the FieldLayout.  The PropertyGrid
				// will create an instance of this type in Component mode so we don't need to also instantiate it. It will then
				// call the setter with the site in place and the FieldLayoutSettings will be correctly hooked up with a site.
				// Therefore the settings are not instantiated here while the presenter is in design mode.
				if ( null == _settings && ( null == _presenter || DesignerProperties.GetIsInDesignMode( _presenter ) == false ) )
				{
					_settings = new FieldLayoutSettings();

					this.OnNewFieldLayoutSettings();
				}

				return _settings; 
			}
			set
			{
				if ( value != _settings )
				{
					if ( null != _settings )
						_settings.PropertyChanged -= new PropertyChangedEventHandler(OnSettingsPropertyChanged);

					_settings = value;

					if ( null != _settings )
						this.OnNewFieldLayoutSettings( );

                    this.RaisePropertyChangedEvent("Settings");
				}
			}
		}

		internal FieldLayoutSettings SettingsIfAllocated
		{
			get
			{
				return _settings;
			}
        }

		#region Support for Persistence/Localization

		/// <summary>
		/// Support for localization values
		/// </summary>
		/// <returns>True if the property value should be serialized</returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeSettings( )
		{
			return null != _settings && _settings.ShouldSerialize( );
		}

		/// <summary>
		/// Support for localization values
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetSettings( )
		{
			_settings = null;
		}
		#endregion //Support for Persistence/Localization
        #endregion //Settings

        #region Property: SortedFields

        /// <summary>
        /// Gets the collection of <see cref="FieldSortDescription"/> objects.
        /// </summary>
        /// <seealso cref="FieldSortDescriptionCollection"/>
        /// <seealso cref="FieldSortDescription"/>
		public FieldSortDescriptionCollection SortedFields
		{
			get
			{
				if ( null == _sortedFields )
				{
					_sortedFields = new FieldSortDescriptionCollection( this, new List<FieldSortDescription>());

					_sortedFields.CollectionChanged += new NotifyCollectionChangedEventHandler(OnSortedFieldsCollectionChanged);
					((INotifyPropertyChanged)_sortedFields).PropertyChanged += new PropertyChangedEventHandler(OnSortedFieldsPropertyChanged);
				}

				return _sortedFields;
			}
        }

		private void OnSortedFieldsPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if ( "CountOfGroupByFields" == e.PropertyName )
				this.BumpGroupByVersion( );
		}

        private void OnSortedFieldsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.BumpSortVersion();
        }
		#endregion //SortedFields

        #region Property: SummaryDefinitionCollection

        /// <summary>
        /// Gets the collection of <see cref="SummaryDefinition"/> objects.
        /// </summary>
        /// <seealso cref="SummaryDefinition"/>
        /// <seealso cref="FieldSettings.AllowSummaries"/>
		[Bindable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SummaryDefinitionCollection SummaryDefinitions
		{
			get
			{
				if ( null == _summaryDefinitions )
					_summaryDefinitions = new SummaryDefinitionCollection( this );

				return _summaryDefinitions;
			}
		}

		internal SummaryDefinitionCollection SummaryDefinitionsIfAllocated
		{
			get
			{
				return _summaryDefinitions;
			}
		}

		/// <summary>
		/// Support for localization values
		/// </summary>
		/// <returns>True if the property value should be serialized</returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeSummaryDefinitions( )
		{
			return null != _summaryDefinitions && _summaryDefinitions.Count > 0;
		}

		/// <summary>
		/// Support for localization values
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetSummaryDefinitions( )
		{
			if ( null != _summaryDefinitions )
				_summaryDefinitions.Clear( );
		}
		#endregion //SummaryDefinitionCollection

		#region DisplayMask Properties

		#region SummaryDescriptionMask
		[Bindable(true)]
		public string SummaryDescriptionMask
		{
			get
			{
                return (string)((DependencyObject)this).GetValue(FieldLayout.SummaryDescriptionMaskProperty);
            }
			set
			{
                ((DependencyObject)this).SetValue(FieldLayout.SummaryDescriptionMaskProperty, (object)value);
            }
		}

		/// <summary>
		/// Support for localization values
		/// </summary>
		/// <returns>True if the property value should be serialized</returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeSummaryDescriptionMask( )
		{
			return Utilities.ShouldSerialize( FieldLayout.SummaryDescriptionMaskProperty, this );
		}

		/// <summary>
		/// Support for localization values
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetSummaryDescriptionMask( )
		{
			this.ClearValue( FieldLayout.SummaryDescriptionMaskProperty );
        }
		#endregion //SummaryDescriptionMask

		#region SummaryDescriptionMaskInGroupBy

		[Bindable(true)]
		public string SummaryDescriptionMaskInGroupBy
		{
			get
			{
                return (string)((DependencyObject)this).GetValue(FieldLayout.SummaryDescriptionMaskInGroupByProperty);
            }
			set
			{
                ((DependencyObject)this).SetValue(FieldLayout.SummaryDescriptionMaskInGroupByProperty, (object)value);
            }
		}

		/// <summary>
		/// Support for localization values
		/// </summary>
		/// <returns>True if the property value should be serialized</returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeSummaryDescriptionMaskInGroupBy( )
		{
			return Utilities.ShouldSerialize( FieldLayout.SummaryDescriptionMaskInGroupByProperty, this );
		}

		/// <summary>
		/// Support for localization values
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetSummaryDescriptionMaskInGroupBy( )
		{
			this.ClearValue( FieldLayout.SummaryDescriptionMaskInGroupByProperty );
		}

		#endregion //SummaryDescriptionMaskInGroupBy

		#endregion //DisplayMask Properties

		#region Tag

		[Localizability( LocalizationCategory.NeverLocalize )]
		[CloneBehavior( CloneBehavior.IgnoreProperty )]
		public object Tag
		{
			get
			{
                return (object)((DependencyObject)this).GetValue(FieldLayout.TagProperty);
            }
			set
			{
                ((DependencyObject)this).SetValue(FieldLayout.TagProperty, value);
            }
		}
		#endregion //Tag

		#region ToolTip

		[Bindable(true)]
		public object ToolTip
		{
			get
			{
                return (object)((DependencyObject)this).GetValue(FieldLayout.ToolTipProperty);
            }
			set
			{
                ((DependencyObject)this).SetValue(FieldLayout.ToolTipProperty, value);
            }
		}
		#endregion //ToolTip

        #region Property: TotalColumnsGenerated

        /// <summary>
        /// Indicates the total number of <see cref="ColumnLayout"/> objects that are currently created for the <see cref="FieldLayout"/>. Read-only property.
        /// </summary>
        /// <seealso cref="TotalRowsGenerated"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ReadOnly(true)]
		[Bindable(true)]
        [Browsable(false)]
		public int TotalColumnsGenerated
		{
			get
			{
				FieldLayout alignmentFieldLayout = this.AlignmentFieldLayout;
				if ( null != alignmentFieldLayout )
					return alignmentFieldLayout.TotalColumnsGenerated;

				return _totalColumnsGenerated;
			}
        }
        #endregion //TotalColumnsGenerated

        #region Property: TotalRowsGenerated

        /// <summary>
        /// Indicates the total number of <see cref="RowLayout"/> objects that are currently created for the <see cref="FieldLayout"/>. Read-only property.
        /// </summary>
        /// <seealso cref="TotalColumnsGenerated"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ReadOnly(true)]
		[Bindable(true)]
        [Browsable(false)]
		public int TotalRowsGenerated
		{
			get
			{ 
				FieldLayout alignmentFieldLayout = this.AlignmentFieldLayout;
				if ( null != alignmentFieldLayout )
					return alignmentFieldLayout.TotalRowsGenerated;
				
				return _totalRowsGenerated; 
			}
        }
        #endregion //TotalRowsGenerated

        #region Private/Internal Properties

        #region AlignmentFieldLayout
        internal FieldLayout AlignmentFieldLayout
		{
			get
			{
				this.VerifyTreeMappings();
				return _alignmentFieldLayout;
			}
			private set
			{
				if ( _alignmentFieldLayout != value )
				{
					if ( null != _alignmentFieldLayout )
					{
						_alignmentFieldLayout.PropertyChanged -= new PropertyChangedEventHandler(this.OnAlignmentFieldLayoutPropertyChanged);
						BindingOperations.ClearBinding( this, IsOverFarSplitterProperty );
						BindingOperations.ClearBinding( this, IsOverNearSplitterProperty );
						_alignmentLayoutFilterVersionTracker = null;
					}

					_alignmentFieldLayout = value;

					if ( null != _alignmentFieldLayout )
					{
						_alignmentFieldLayout.PropertyChanged += new PropertyChangedEventHandler(this.OnAlignmentFieldLayoutPropertyChanged);
						BindingOperations.SetBinding( this, IsOverFarSplitterProperty, Utilities.CreateBindingObject( IsOverFarSplitterProperty, BindingMode.TwoWay, _alignmentFieldLayout ) );
						BindingOperations.SetBinding( this, IsOverNearSplitterProperty, Utilities.CreateBindingObject( IsOverNearSplitterProperty, BindingMode.TwoWay, _alignmentFieldLayout ) );
						_alignmentLayoutFilterVersionTracker = new PropertyValueTracker(_alignmentFieldLayout.RecordFilters, "Version", this.OnAlignmentLayoutFilterVersionChanged, true);
						_areFiltersSynchronized = false;
					}
					else
					{
						// If we no longer have an alignment fieldlayout, then we need to clear the associated treefields.
						// Otherwise if we add it back later, we may get an exception because we have a mapping that we
						// are not supposed to keep around.
						//
						foreach(Field field in this.GetAllFields(true))
							field.MappedTreeField = null;
					}
				}
			}
        }
        #endregion //AlignmentFieldLayout

        #region AllowActiveRecordToBeFilteredResolved

        internal bool AllowActiveRecordToBeFilteredResolved
        {
            get
            {
                bool? allowActiveRecordToBeFiltered;

                if (null != _settings)
                {
                    allowActiveRecordToBeFiltered = _settings.AllowActiveRecordToBeFiltered;
                    if (null != allowActiveRecordToBeFiltered)
                    {
                        return (bool)allowActiveRecordToBeFiltered;
                    }
                }

                if (null != _presenter && _presenter.HasFieldLayoutSettings)
                {
                    allowActiveRecordToBeFiltered = _presenter.FieldLayoutSettings.AllowActiveRecordToBeFiltered;
                    if (null != allowActiveRecordToBeFiltered)
                    {
                        return (bool)allowActiveRecordToBeFiltered;
                    }
                }

                return false;
            }
        }
        #endregion //AllowActiveRecordToBeFilteredResolved	

        #region AllowClipboardOperationsResolved
        internal AllowClipboardOperations AllowClipboardOperationsResolved
		{
			get
			{
				return GetResolvedValue<AllowClipboardOperations?>( FieldLayoutSettings.AllowClipboardOperationsProperty, null, AllowClipboardOperations.None )
					.Value;
			}
        }
        #endregion //AllowClipboardOperationsResolved

        #region AllowCrossFieldRecordFilteringResolvedDefault

        internal bool? AllowCrossFieldRecordFilteringResolvedDefault
        {
            get
            {
                DataPresenterBase presenter = this._presenter;
                if (null != presenter)
                {
                    // We never support this on report controls
                    if (presenter.IsReportControl)
                        return false;
                }

                bool? allowCrossFieldRecordFiltering;
                FieldSettings fieldSettings;

                fieldSettings = this.FieldSettingsIfAllocated;
                if (null != fieldSettings)
                {
                    allowCrossFieldRecordFiltering = fieldSettings.AllowCrossFieldRecordFiltering;
                    if (null != allowCrossFieldRecordFiltering)
                    {
                        return allowCrossFieldRecordFiltering;
                    }
                }

                fieldSettings = null != presenter ? presenter.FieldSettingsIfAllocated : null;
                if (null != fieldSettings)
                {
                    allowCrossFieldRecordFiltering = fieldSettings.AllowCrossFieldRecordFiltering;
                    if (null != allowCrossFieldRecordFiltering)
                    {
                        return allowCrossFieldRecordFiltering;
                    }
                }

                return default(bool?);
            }
        }
        #endregion //AllowCrossFieldRecordFilteringResolvedDefault

        #region AllowRecordFilteringResolvedDefault
        /// <summary>
        /// Returns the resolved value of the AllowRecordFiltering flag that was set for the specific field, layout or control. Read-only property.
        /// </summary>
        /// <seealso cref="FieldSettings.AllowRecordFilteringResolved"/>
        internal bool AllowRecordFilteringResolvedDefault
        {
            get
            {
                DataPresenterBase presenter = this._presenter;
                if (null != presenter)
                {
                    // We never support this on report controls
                    if (presenter.IsReportControl)
                        return false;
                }

                bool? allowRecordFiltering;
                FieldSettings fieldSettings;
                
                fieldSettings = this.FieldSettingsIfAllocated;
                if (null != fieldSettings)
                {
                    allowRecordFiltering = fieldSettings.AllowRecordFiltering;
                    if (null != allowRecordFiltering)
                    {
                        return (bool)allowRecordFiltering;
                    }
                }

                fieldSettings = null != presenter ? presenter.FieldSettingsIfAllocated : null;
                if (null != fieldSettings)
                {
                    allowRecordFiltering = fieldSettings.AllowRecordFiltering;
                    if (null != allowRecordFiltering)
                    {
                        return (bool)allowRecordFiltering;
                    }
                }

                return false;
            }
        }
        #endregion //AllowRecordFilteringResolvedDefault	

        #region AreFieldsInitialized

        internal bool AreFieldsInitialized
        {
            get
            {
                return _areFieldsInitialized;
            }
        }
        #endregion //AreFieldsInitialized	

        #region AssumeFilteredOutUntilInitialCalculationsCompleteResolved

        internal bool AssumeFilteredOutUntilInitialCalculationsCompleteResolved
        {
            get
            {
                if (null == _cachedAssumeFilteredOutUntilInitialCalculationsComplete)
                {
                    _cachedAssumeFilteredOutUntilInitialCalculationsComplete = CalculationScopeResolved != Events.CalculationScope.FilteredSortedList
                        && this.AssumeFilteredOutUntilInitialCalculationsComplete_Helper;
                }

                return (bool)_cachedAssumeFilteredOutUntilInitialCalculationsComplete;
            }
        }

        private bool AssumeFilteredOutUntilInitialCalculationsComplete_Helper
        {
            get
            {
                bool? assumeFilteredOutUntilInitialCalculationsComplete;

                if (null != _settings)
                {
                    assumeFilteredOutUntilInitialCalculationsComplete = _settings.AssumeFilteredOutUntilInitialCalculationsComplete;
                    if (null != assumeFilteredOutUntilInitialCalculationsComplete)
                    {
                        return (bool)assumeFilteredOutUntilInitialCalculationsComplete;
                    }
                }

                if (null != _presenter && _presenter.HasFieldLayoutSettings)
                {
                    assumeFilteredOutUntilInitialCalculationsComplete = _presenter.FieldLayoutSettings.AssumeFilteredOutUntilInitialCalculationsComplete;
                    if (null != assumeFilteredOutUntilInitialCalculationsComplete)
                    {
                        return (bool)assumeFilteredOutUntilInitialCalculationsComplete;
                    }
                }

                return false;
            }
        }
        #endregion //AssumeFilteredOutUntilInitialCalculationsCompleteResolved	

        #region AutoArrangeCellsResolved
        internal AutoArrangeCells AutoArrangeCellsResolved
		{
			get
			{
				FieldLayout alignmentFieldLayout = this.AlignmentFieldLayout;

				if ( null != alignmentFieldLayout )
					return alignmentFieldLayout.AutoArrangeCellsResolved;

                // first check our local
                AutoArrangeCells val = AutoArrangeCells.Default;

                if (null != _settings)
                    val = _settings.AutoArrangeCells;

                // then the presenter
                if (val == AutoArrangeCells.Default && this.DataPresenter.HasFieldLayoutSettings)
                {
                    val = this.DataPresenter.FieldLayoutSettings.AutoArrangeCells;
                }

                if (val == AutoArrangeCells.Default)
                {
                    // then the default value on the view (or the automatic version)
                    ViewBase view = this.DataPresenter.CurrentViewInternal;
                    val = view.DefaultAutoArrangeCells;
                    
                    if ( val == AutoArrangeCells.Default )
                    {
                        if (view.HasLogicalOrientation)
                        {
                            if (view.LogicalOrientation == Orientation.Vertical)
                                val = AutoArrangeCells.LeftToRight;
                            else
                                val = AutoArrangeCells.TopToBottom;
                        }
                        else
                            val = AutoArrangeCells.TopToBottom;
                    }

                }

                return val;
			}
        }
        #endregion //AutoArrangeCellsResolved

        #endregion // Private/Internal Properties
	}
}
