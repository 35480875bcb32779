using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Infragistics.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
	/// Returns or sets a Field object which provides description and display specifications for fields in the data source.
	/// </summary>
	public partial class Field : FieldItem, Infragistics.Windows.Selection.ISelectableItem
	{
        #region Private/Internal Members

        #region GetResolvedValue<T>

        /// <summary>
		/// Resolves the value of a Field (or FieldGroup) property
		/// </summary>
		/// <param name="property">The dependency property</param>
		/// <param name="defaultValue">The default value of the property</param>
		/// <param name="defaultResolvedValue">Overrides the default value</param>
		/// <returns>The resolved value</returns>
		internal override T GetResolvedValue<T>( DependencyProperty property, T defaultValue, T defaultResolvedValue )
		{
			// For Field objects (not subtypes) get the value from the FieldSettings, if set.
			if ( _settings != null )
			{
				T tmp = (T)_settings.GetValue( property );

				// Because we take the snapshot pattern design approach with templating, if no setting has been
				// explicitly set we want to default to the base resolution, which may be specified in the default templates
				//
				if ( false == object.Equals( defaultValue, tmp ) )
					return tmp;
			}

			// If the value hasn't been explicitly set use the base approach which will resolve the
			// value by recursing up the hierarchy
			//
			return base.GetResolvedValue<T>( property, defaultValue, defaultResolvedValue);
		}
		#endregion //GetResolvedValue<T>

        #region Initialize

		/// <summary>
		/// This is called after the Field is constructed.
		/// </summary>
		/// <param name="owner">The FieldLayout that owns this field.</param>
		internal override void Initialize( FieldLayout owner )
		{
			if ( null != _owner && _owner != owner )
				throw new InvalidOperationException( DataPresenterBase.GetString( "LE_InvalidOperationException_9" ) );

			// The FieldLayout must be set on the base before performing the logic below.
			//
			base.Initialize( owner );

			if ( owner == _owner )
				return;

			_owner = owner;

			_cachedCellContentAlignmentResolved = null;
			_cachedCellTextConverterInfo = null;
			_cachedDataValueChangedHistoryLimitResolved = null;
			_cachedDataValueChangedNotificationsActiveResolved = null;
			_cachedDataValueChangedScopeResolved = null;
			_cachedEditAsTypeResolved = null;
			_cachedEditAsTypeResolvedUnderlying = null;
			_cachedSupportDataErrorInfoResolved = -1;

			if ( this.IsPlaceholderForTreeView )
			{
				this.Name = this.MappedTreeField.Name;
				return;
			}

            GridUtilities.SetCurrentValueIfSourceDefault(this, DataContextProperty, _owner != null ? _owner.DataContext : null);
            
			// ... If we've already been initialized from the property descriptor then we
			// should have our binding objects created so we should still initialize our
			// cell bindings object
			//
			if ( null != _owner)
			{
				// When this field has its owner set again, make sure any existing cell bindings do not have an outdated added list.
				if ( this._cellBindings != null )
					this._cellBindings.ClearAddedAndRemovedLists();

				if ( this._settings != null && this._settings.HasFieldBinding )
                    this._settings.SetCurrentValue(DataContextProperty, this.DataContext);

				if ( this._isPrimary )
					_owner.PrimaryField = this;

				if ( this._isScrollTip )
					_owner.ScrollTipField = this;

				if ( _owner.IsInitialized )
				{
					if ( null == this.DefaultLabel || DefaultValueMarker.Instance == this.DefaultLabel)
					{
						// We would have initialized our property descriptor already. If the
						// caller doesn't want the auto-generated default label then they should
						// have removed that property descriptor when constructing
						//
						// Use our name as the default label. Don't want to change the label
						// if it was already set to a DBNull though.
						string name = this.Name;

						if ( null != name && name.Length > 0 )
						{
							this.InitializeDefaultLabel( name );
						}
					}
				}

				this.DirtyRecordFilterRelatedCache(true);

				this.OnPropertyChanged( "Owner" );
			}
		}
		#endregion //Initialize

        #region InitializeEditorProperties
		/// <summary>
		/// Initializes the properties on the editor based on the editorps specified on the field.
		/// </summary>
		/// <param name="editor">The editor for which the properties should be set.</param>
		/// <param name="isInFilterCell">Identifies whether the editor is the one on the filter cell. In this case we honor the FilterOperandUIType
		/// property and only initialize the properties if the property equals <see cref="FilterOperandUIType.UseFieldEditor"/></param>
		protected internal virtual void InitializeEditorProperties( Infragistics.Windows.Editors.ValueEditor editor, bool isInFilterCell )
		{
			if (this._wasEverTreeField && (this._editorPropsSetBits & (1L << (int)EditorPropId.HorizontalContentAlignment)) == 0L)
			{
				this.ClearEditorProperty(editor, (int)EditorPropId.HorizontalContentAlignment);
			}

			// most likely not, but check for efficiency
			if ( 0 == this._editorPropsSetBits )
				return;

			// Initialize a copy of the set bits since we could modify the list while enumerating it.
			//
			long setBits = this._editorPropsSetBits;

			// for the filter cell, we only call Initialize if the 
			// specific indicates that it doesnt support filtering
			// in which case we need to initialize only those 
			// properties that were set at the field level - otherwise
			// the filter editor could end up in a state where the
			// relevant filters aren't set on it 
			//
			if ( isInFilterCell )
			{
				if ( this.FilterOperandUITypeResolved != FilterOperandUIType.UseFieldEditor )
					return;

				long propKey = 1L << (int)EditorPropId.IsReadOnly;

				if ( this.GetIsEditorPropSet(propKey) )
					setBits &= ~propKey;
			}

			// Enumerate the flags in the editor property flags set.
			//
			int i = 0;

			while (setBits != 0)
			{
				long propFlags = 1L << i;

				if (this.GetIsPropSet(setBits, propFlags))
				{
					// Remove the flag that we process in this loop.
					//
					setBits &= ~propFlags;

					this.SetEditorProperty(editor, i);
				}	

				i++;
			}
		}
        #endregion //InitializeEditorProperties

        #region InitializeFilterCellEditor
        /// <summary>
        /// Set the editor style and perform any other field dependendent setttings on an editor that is being used for a filter cell.
        /// </summary>
        internal void InitializeFilterCellEditor(Infragistics.Windows.Editors.ValueEditor editor)
        {
            this.SetFilterCellEditorStyle(editor);

            FilterOperandUIType filterOperandUIType = this.FilterOperandUITypeResolved;

            switch (filterOperandUIType)
            {
                case FilterOperandUIType.Combo:
                    Infragistics.Windows.Editors.XamComboEditor comboEditor = editor as Infragistics.Windows.Editors.XamComboEditor;

                    if (null != comboEditor)
                        comboEditor.IsEditable = true;

                    break;

                case FilterOperandUIType.Disabled:
                    editor.IsEnabled = false;
                    break;
            }
        }
        #endregion //InitializeFilterCellEditor

        #region InitializeFrom

		/// <summary>
		/// Used when explicitly creating mapped fields (e.g. in FieldLayout.GetFieldFromPropertyDescriptor)
		/// </summary>
		/// <param name="source"></param>
        protected internal override void InitializeFrom(FieldItem source)
        {
            base.InitializeFrom(source);

            Field sourceField = source as Field;

            if (null == sourceField)
                return;

            // Check whether the DataContext was set on the source like in FieldFormattedSettings.InitializeFrom
            if (DependencyPropertyHelper.GetValueSource(source, Field.DataContextProperty).BaseValueSource != BaseValueSource.Default)
            {
                this.DataContext = sourceField.DataContext;
            }

            long setBits = sourceField._editorPropsSetBits;
			int k = 0;                
            while (setBits != 0L)
            {
                long i = 1L << k;
                if ( sourceField.GetIsEditorPropSet( i ) )
                {
                    setBits &= ~i;

                    EditorPropertyInfo info = _EditorPropInfos[k];
					DependencyProperty propToCopy = info._fieldProperty != null ? info._fieldProperty : info._editorProperty;
					if (propToCopy != null)
                    {
                        // Use the real DependencyObject because the interface doesn't expose SetValue and GetValue
                        base.SetValue( propToCopy, ((DependencyObject)sourceField).GetValue( propToCopy ) );
                    }
                }
                ++k;
            }
            
            // Copy all the valid DependencyProperties from FieldSettings, not just what is relatively common.
            this.AllowEdit = sourceField.AllowEdit;
            this.AllowGroupBy = sourceField.AllowGroupBy;
            this.AllowRecordFiltering = sourceField.AllowRecordFiltering;
            this.AlternateBinding = sourceField.AlternateBinding;
            this.AlternateBindingRetentionMode = sourceField.AlternateBindingRetentionMode;
            this.BindingType = sourceField.BindingType;
            if ( sourceField.HasCellBindings )
                this.CellBindings.InitializeFrom(sourceField.CellBindings);
            this.CellValuePresenterStyle = sourceField.CellValuePresenterStyle;
            this.Converter = sourceField.Converter;
            this.ConverterCulture = sourceField.ConverterCulture;
            this.ConverterParameter = sourceField.ConverterParameter;
            this.DataType = sourceField.DataType;
            this.EditAsType = sourceField.EditAsType;
            this.EditorStyle = sourceField.EditorStyle;
            this.EditorType = sourceField.EditorType;
            this.GroupByMode = sourceField.GroupByMode;
            this.IsEnabled = sourceField.IsEnabled;
            this.IsEnabledInAddRecord = sourceField.IsEnabledInAddRecord;
            this.IsExpandable = sourceField.IsExpandable;
            this.IsPrimary = sourceField.IsPrimary;
            this.IsScrollTipField = sourceField.IsScrollTipField;
            this.IsTabStop = sourceField.IsTabStop;
            this.IsTabStopInAddRecord = sourceField.IsTabStopInAddRecord;
            this.SummaryStringFormats = sourceField.SummaryStringFormats;

			this._cachedEditAsTypeResolved = null;
			this._cachedEditAsTypeResolvedUnderlying = null;
			this._cachedNonSpecificNotificationBehavior = NonSpecificNotificationBehavior.Default;
			this._dataTypeExplicitySet = sourceField._dataTypeExplicitySet;
            this._cellOverallPosition = sourceField._cellOverallPosition;  
        }
		#endregion //InitializeFrom

		#region InitializeIsBoundToRootProperty
		internal void InitializeIsBoundToRootProperty()
		{
			this._isBoundToRootProperty = false;
			this._altBindingValueHolder = null;
			
			UnboundField uf = this as UnboundField;

			if (uf != null)
			{
				PropertyPath pp = uf.BindingPath;

				if (pp == null)
				{
					Binding b = uf.Binding as Binding;

					if (b != null)
						pp = b.Path;
				}

				if (pp != null)
				{
					string path = pp.Path;

					if (path != null && path.Length > 0)
					{
						string[] bindingPath = path.Split(new char[] { '.', '[', '\0', '/' });
						this._isBoundToRootProperty = bindingPath.Length == 1;
					}
				}
			}
		}
		#endregion //InitializeIsBoundToRootProperty

		#region InitializePropertyDescriptor
		internal void InitializePropertyDescriptor( PropertyDescriptor propertyDescriptor, bool reinitialize )
		{
			if (!reinitialize && propertyDescriptor != null)
			{
				if ( false == propertyDescriptor.IsBrowsable )
					this.Visibility = Visibility.Collapsed;
			}

			this._dataTypeExplicitySet = false;
			this._isPropertyDescriptorInitialized = true;
		}
		#endregion //InitializePropertyDescriptor

		#region InternalSelect
		internal void InternalSelect( bool value )
		{
			if ( _selected != value )
			{
				_selected = value;
				this.IsSelected = value;
			}
		}
		#endregion //InternalSelect	
    
		#region OnCellBindingsChanged

		internal void OnCellBindingsChanged( )
		{
			try
			{
				if ( null == this._owner || null == this._owner.DataPresenter )
					return;

				this.OnPropertyChanged("CellBindings");
			}
			finally
			{
				if (this._cellBindings != null)
					_cellBindings.ClearAddedAndRemovedLists();
			}
		}
            
		#endregion // OnCellBindingsChanged

        #region OnCurrentViewChanged
        /// <summary>
        /// Called when the CurrentViewDetails has been determined or changed.
        /// </summary>
        /// <param name="formatSettingsChanged">
        /// A value indicating whether the cached FormatSettings instance has changed.
        /// </param>
        internal override void OnCurrentViewChanged(bool formatSettingsChanged)
        {
            // Clear the pool of CellValuePresenters because some settings will change.
            if (_cachedCellValuePresenters != null)
                _cachedCellValuePresenters.Clear();

            base.OnCurrentViewChanged(formatSettingsChanged);
        }
        #endregion OnCurrentViewChanged

        #region PerformLabelClickAction
		internal bool PerformLabelClickAction( bool isInGroupByArea )
		{
			switch ( this.LabelClickActionResolved )
			{
				default:
				case  LabelClickAction.SelectField:
					return false;
				case  LabelClickAction.SortByOneFieldOnly:
				case  LabelClickAction.SortByMultipleFields:
				case  LabelClickAction.SortByOneFieldOnlyTriState:
				case  LabelClickAction.SortByMultipleFieldsTriState:
					DataPresenterBase dp = this.DataPresenter;
					if ( dp == null )
						break;

					SortingAction action = new SortingAction( this, isInGroupByArea, Keyboard.Modifiers );
					return dp.History.PerformAction( action, null );

			}			

			return false;
		}
		#endregion //PerformLabelClickAction

        #region PostDelayedInvalidation

        private void PostDelayedInvalidation()
        {
            if (_owner != null)
            {
                _owner.PostDelayedInvalidation(true);
            }
        }
        #endregion //PostDelayedInvalidation

        #region ProcessIsExpandableChanged

        private void ProcessIsExpandableChanged()
        {
            DataPresenterBase dp = this.DataPresenter;

            if (dp != null)
            {
                dp.BumpScrollCountRecalcVersion();
            }

            PostDelayedInvalidation();

			// Also prompt listeners that the IsExpandableResolved has changed.
			//
			this.RaisePropertyChangedEvent("IsExpandableResolved");
        }
        #endregion //ProcessIsExpandableChanged

		#region ProcessFieldSettingsPropertyChanged
		/// <summary>
		/// Called from an instance of a PropertyChangedEventHandler to process changes to underlying FieldSettings properties.
		/// </summary>
		/// <param name="e">The event arguments from the PropertyChanged notification</param>
		/// <param name="settings">The underlying FieldSettings object</param>
		/// <param name="settingsOwner">The current owner of the FieldSettings object</param>
		/// <param name="firstPassForPresenterFlag"></param>
		/// <param name="firstPassForFieldLayoutFlag"></param>
		/// <param name="fieldItem">The Field or FieldGroup that the FieldSettings currently comprises or null if it doesn't comprise one</param>
		/// <param name="fieldLayout">The FieldLayout that the FieldSettings currently comprises or null if it doesn't comprise one</param>
		/// <param name="presenter">The DataPresenterBase that the FieldSettings currently comprises or null if it doesn't comprise one</param>
		internal static void ProcessFieldSettingsPropertyChanged( PropertyChangedEventArgs e, FieldSettings settings, object settingsOwner, bool firstPassForPresenterFlag, bool firstPassForFieldLayoutFlag, FieldItem fieldItem, FieldLayout fieldLayout, DataPresenterBase presenter )
		{
			bool isInitialized = presenter != null && presenter.IsInitialized;

			// Indicates that the resolved property change should be raised
			bool raiseResolvedChange = false;
			Field fieldSettingOwner = fieldItem as Field;			
			List<string> extraResolvedChange = new List<string>(); // Add resolved changes that don't match the property name

			// Pass the layout properties back up the chain becuase we're handling the case where the property is being changed at the Field or FieldGroup level and we are only
			// interested in the property change notification on the DataPresenter or FieldLayout to re-apply the default style settings
			bool passLayoutPropertyUpThroughChain = settingsOwner is DataPresenterBase || settingsOwner is FieldLayout;

			switch ( e.PropertyName )
			{
				case "AllowGroupBy":
				{					
					if (presenter != null && firstPassForPresenterFlag)
						presenter.BumpGroupByAreaStyleVersion();

					raiseResolvedChange = true;
					passLayoutPropertyUpThroughChain = false;
					break;
				}				
				case "CellValuePresenterStyleSelector":
				{	
					if ( fieldSettingOwner == null )
						break;

					fieldSettingOwner._hasCellValuePresenterStyleSelector = fieldItem.GetResolvedValue<StyleSelector>( FieldSettings.CellValuePresenterStyleSelectorProperty, null, null ) != null;

					// AutoGeneratedFields will always differ in their FieldSettings when switching to a new view
					// so don't raise the resolved change here
					if ( fieldItem != settingsOwner)
						break;
					fieldItem.RaisePropertyChangedEventHelper( "CellValuePresenterStyleResolved" );
					break;
				}
				case "EditorStyleSelector":
				{
					if ( fieldSettingOwner == null )
						break;

					fieldSettingOwner._hasEditorStyleSelector = fieldItem.GetResolvedValue<StyleSelector>( FieldSettings.EditorStyleSelectorProperty, null, null ) != null;

					// AutoGeneratedFields will always differ in their FieldSettings when switching to a new view
					// so don't raise the resolved change here
					if (fieldItem != settingsOwner)
						break;
					fieldItem.RaisePropertyChangedEventHelper( "EditorStyleResolved" );
					break;
				}
				case "LabelPresenterStyleSelector":
				{					
					// AutoGeneratedFields will always differ in their FieldSettings when switching to a new view
					// so don't raise the resolved change here
					if (fieldSettingOwner == null || fieldItem != settingsOwner)
						break;
					fieldItem.RaisePropertyChangedEventHelper( "LabelPresenterStyleResolved" );
					break;
				}							
				// Raise a resolved change for these properties so that presenters are regenerated with the new style.
				//
				case "CellValuePresenterStyle":
				case "ExpandedCellStyle":
				case "GroupByRecordPresenterStyle":
				case "LabelPresenterStyle":
				case "MergedCellPresenterStyle":
					raiseResolvedChange = true;
					break;
				case "LayoutDisplayMode":
				case "IsExpandable":
				case "CellContentAlignment":
				{
					if( presenter != null && firstPassForPresenterFlag )
						passLayoutPropertyUpThroughChain = true;

					// Don't do anything.. just let PropertyChanged listeners know that the value has changed - i.e. in the ValuePresenter
					//
					if ( fieldSettingOwner != null )
					{
						if ( e.PropertyName == "CellContentAlignment" )
							fieldSettingOwner._cachedCellContentAlignmentResolved = null;

						fieldItem.BumpLayoutItemVersion();
					}

					raiseResolvedChange = true;
					break;
				}
				case "CellMaxWidth":
				{
					if ( fieldItem != null )
					{
						// Get the old value of CellMaxWidthResolved, we will need it later
						double maxWidth = fieldItem.CellMaxWidthResolved_Internal;

						fieldItem.ProcessSizeChange(true, true, Field.SizeChangeType.Max, maxWidth);
						if (fieldItem.ExplicitResizeInfoMember != null)
						{
							fieldItem.ExplicitResizeInfoMember.Restrict(false, true, double.NaN, maxWidth);
						}
					}

					raiseResolvedChange = true;
					break;
				}
				case "CellMinWidth":
				{
					if ( fieldSettingOwner != null )
					{
						double minWidth = fieldSettingOwner.CellMinWidthResolved;
						fieldItem.ProcessSizeChange(true, true, Field.SizeChangeType.Min, minWidth);
						if (fieldItem.ExplicitResizeInfoMember != null)
						{
							fieldItem.ExplicitResizeInfoMember.Restrict(false, true, minWidth, double.NaN);
						}
					}

					raiseResolvedChange = true;
					break;
				}
				case "CellWidth":
				{
					if ( fieldSettingOwner != null )
					{
						if (fieldItem.ExplicitResizeInfoMember != null)
							fieldItem.ExplicitResizeInfoMember.ClearExplicit(false, true);
						fieldItem.ProcessSizeChange(true, true, Field.SizeChangeType.Size, fieldSettingOwner.CellWidthResolvedInternal);
					}

					raiseResolvedChange = true;
					break;
				}
				case "LabelMaxWidth":
				{
					if ( fieldItem != null )
					{
						double maxLabelWidth = fieldItem.LabelMaxWidthResolved;
						fieldItem.ProcessSizeChange(false, true, Field.SizeChangeType.Max, maxLabelWidth);
						if (fieldItem.ExplicitResizeInfoMember != null)
						{
							fieldItem.ExplicitResizeInfoMember.Restrict(true, true, double.NaN, maxLabelWidth);
						}
					}

					raiseResolvedChange = true;
					break;
				}
				case "LabelMinWidth":
				{
					if ( fieldItem != null )
					{
						double minLabelWidth = fieldItem.LabelMinWidthResolved;
						fieldItem.ProcessSizeChange(false, true, Field.SizeChangeType.Min, minLabelWidth );
						if (fieldItem.ExplicitResizeInfoMember != null)
						{
							fieldItem.ExplicitResizeInfoMember.Restrict(true, true, minLabelWidth, double.NaN);
						}
					}

					raiseResolvedChange = true;
					break;
				}
				case "LabelWidth":
				{
					if (fieldItem != null)
					{
						if (fieldItem.ExplicitResizeInfoMember != null)
						{
							fieldItem.ExplicitResizeInfoMember.ClearExplicit(true, true);
						}
						fieldItem.ProcessSizeChange(false, true, Field.SizeChangeType.Size, fieldItem.LabelWidthResolvedInternal);
					}

					raiseResolvedChange = true;
					break;
				}
				case "CellHeight":
				{
					if ( (null != fieldSettingOwner ) )
					{
						if (fieldItem.ExplicitResizeInfoMember != null)
						{
							fieldItem.ExplicitResizeInfoMember.ClearExplicit(false, false);
						}
						fieldItem.ProcessSizeChange(true, false, Field.SizeChangeType.Size, fieldSettingOwner.CellHeightResolvedInternal);
					}

					raiseResolvedChange = true;
					break;
				}
				case "CellMaxHeight":
				{
					if ( null != fieldSettingOwner )
					{
						double maxHeight = fieldSettingOwner.CellMaxHeightResolved;
						fieldItem.ProcessSizeChange(true, false, Field.SizeChangeType.Max, fieldSettingOwner.CellMaxHeightResolved);
						if (fieldItem.ExplicitResizeInfoMember != null)
						{
							fieldItem.ExplicitResizeInfoMember.Restrict(false, false, double.NaN, maxHeight);
						}
					}

					raiseResolvedChange = true;
					break;
				}
				case "CellMinHeight":
				{
					if ( null != fieldSettingOwner )
					{
						double minHeight = fieldSettingOwner.CellMinHeightResolved;
						fieldItem.ProcessSizeChange(true, false, Field.SizeChangeType.Min, minHeight);
						if (fieldItem.ExplicitResizeInfoMember != null)
						{
							fieldItem.ExplicitResizeInfoMember.Restrict(false, false, minHeight, double.NaN);
						}
					}

					raiseResolvedChange = true;
					break;
				}
				case "LabelHeight":
				{
					if (fieldItem != null)
					{
						if (fieldItem.ExplicitResizeInfoMember != null)
						{
							fieldItem.ExplicitResizeInfoMember.ClearExplicit(true, false);
						}
						fieldItem.ProcessSizeChange(false, false, Field.SizeChangeType.Size, fieldItem.LabelHeightResolvedInternal);
					}

					raiseResolvedChange = true;
					break;
				}
				case "LabelMaxHeight":
				{
					if (fieldItem != null)
					{
						double maxLabelHeight = fieldItem.LabelMaxHeightResolved;
						fieldItem.ProcessSizeChange(false, false, Field.SizeChangeType.Max, maxLabelHeight );
						if (fieldItem.ExplicitResizeInfoMember != null)
						{
							fieldItem.ExplicitResizeInfoMember.Restrict(true, false, double.NaN, maxLabelHeight);
						}
					}

					raiseResolvedChange = true;
					break;
				}
				case "LabelMinHeight":
				{
					if (fieldItem != null)
					{
						double minLabelHeight = fieldItem.LabelMinHeightResolved;
						fieldItem.ProcessSizeChange(false, false, Field.SizeChangeType.Min, minLabelHeight);
						if (fieldItem.ExplicitResizeInfoMember != null)
						{
							fieldItem.ExplicitResizeInfoMember.Restrict(true, false, minLabelHeight, double.NaN);
						}
					}

					raiseResolvedChange = true;
					break;
				}
				case "InvalidValueBehavior":
				case "LabelClickAction":
				{
					raiseResolvedChange = true;
					break;
				}

				case "AllowSummaries":
				case "AllowHiding":
				{
					raiseResolvedChange = true;
					passLayoutPropertyUpThroughChain = false;

					if (firstPassForPresenterFlag && presenter != null)
						presenter.DirtyFieldChooserFields();

					break;
				}
				case "MergedCellEvaluationCriteria":
				case "MergedCellEvaluator":
				case "MergedCellMode":
				{
					passLayoutPropertyUpThroughChain = false;

					if (fieldLayout != null)
						fieldLayout.Fields.DirtyMergedCellFieldCache();

					if (fieldSettingOwner != null &&
						fieldSettingOwner.Owner != null &&
						fieldSettingOwner.Owner.DataPresenter != null)
					{
						fieldSettingOwner.BumpVersion();
					}

					break;
				}
				case "MergedCellPresenterStyleSelector":
				{
					// AutoGeneratedFields will always differ in their FieldSettings when switching to a new view
					// so don't raise the resolved change here
					if (fieldSettingOwner == null || fieldItem != settingsOwner)
						break;
					fieldItem.RaisePropertyChangedEventHelper( "MergedCellPresenterStyleResolved" );
					break;
				}
				case "SummaryUIType":
				{
					passLayoutPropertyUpThroughChain = false;

					raiseResolvedChange = true;
					extraResolvedChange.Add( "AllowSummariesResolved" );
					break;
				}
				case "SummaryDisplayArea":
				{
					if ( fieldLayout != null && firstPassForFieldLayoutFlag && null != fieldLayout.SummaryDefinitionsIfAllocated )
						fieldLayout.SummaryDefinitionsIfAllocated.BumpSummariesVersion();

					passLayoutPropertyUpThroughChain = false;
					break;
				}
				case "AllowFixing":
				{
					passLayoutPropertyUpThroughChain = false;

					if ( fieldLayout != null && null != fieldItem | firstPassForFieldLayoutFlag)
					{
						fieldLayout.DirtyFixedState();

						if (firstPassForFieldLayoutFlag || settingsOwner is Field)
							fieldLayout.InternalVersion++;
					}

					if ( fieldItem == null )
						break;

					fieldItem.VerifyFixedState();

					raiseResolvedChange = true;
					break;
				}
				case "AutoSizeOptions":
				case "AutoSizeScope":
				{
					passLayoutPropertyUpThroughChain = false;

					if ( !firstPassForFieldLayoutFlag )
						break;

					fieldLayout.AutoSizeInfo.OnAutoSizeSettingsChanged();
					break;
				}
				case "Width":
				case "Height":
				{
					passLayoutPropertyUpThroughChain = false;

					if ( fieldItem != null )
					{
						bool isWidth = e.PropertyName == "Width";
						
						if (isWidth)
							fieldItem.ClearCachedWidth();
						else
							fieldItem.ClearCachedHeight();

						if (fieldItem.ExplicitResizeInfoMember != null)
						{
							fieldItem.ExplicitResizeInfoMember.ClearExplicit(true, isWidth);
							fieldItem.ExplicitResizeInfoMember.ClearExplicit(false, isWidth);
						}
					}

					if ( !firstPassForFieldLayoutFlag )
						break;

					fieldLayout.OnFieldWidthHeightChanged();
					break;
				}
				case "ExpandGroupByRecordsByDefault":
				{
					if ( null != fieldSettingOwner )
						fieldSettingOwner._cachedExpandGroupByRecordsByDefault = null;

					passLayoutPropertyUpThroughChain = false;

					break;
				}
				case "EditAsType":
				case "FilterOperatorDefaultValue":
				case "FilterOperatorDropDownItems":
				{
					passLayoutPropertyUpThroughChain = e.PropertyName == "EditAsType";
					raiseResolvedChange = true;

					if (null != fieldSettingOwner)
					{
						fieldSettingOwner._cachedEditAsTypeResolved = null;
						fieldSettingOwner._cachedEditAsTypeResolvedUnderlying = null;
						fieldSettingOwner.DirtyRecordFilterRelatedCache(true);
					}

					if (null != fieldLayout && firstPassForFieldLayoutFlag)
						fieldLayout.InternalVersion++;

					break;
				}
				case "AllowCrossFieldRecordFiltering":
				{
					passLayoutPropertyUpThroughChain = false;
					raiseResolvedChange = true;
					break;
				}
				case "AllowRecordFiltering":
				case "FilterClearButtonVisibility":
				case "FilterEvaluationTrigger":
				case "FilterOperandUIType":
				case "FilterStringComparisonType":
				{
					passLayoutPropertyUpThroughChain = false;
					raiseResolvedChange = true;

					if (fieldLayout != null && firstPassForFieldLayoutFlag)
					{
						fieldLayout.BumpSpecialRecordsVersion();
						fieldLayout.InternalVersion++;
					}

					// Raise dependent resolved properties
					if (e.PropertyName == "AllowRecordFiltering")
					{
						extraResolvedChange.Add("FilterOperandUITypeResolved");
					}
					else if (fieldLayout != null && e.PropertyName == "FilterStringComparisonType")
					{
						fieldLayout.BumpRecordFilterVersion();
					}

					if (null != fieldSettingOwner && "FilterOperandUIType" == e.PropertyName)
						fieldSettingOwner.DirtyRecordFilterRelatedCache(true);

					break;
				}
				case "FilterComparer":
				case "FilterEvaluator":
				{
					raiseResolvedChange = true;
					passLayoutPropertyUpThroughChain = false;

					// The ClearCachedEvaluators should be handled at the DataPresenter level however the resolved AllowRecordFilteringResolved property
					// on the FL uses the cached evalutor/comparer so need to clear the FL cache also.
					if (fieldLayout != null && firstPassForFieldLayoutFlag)
						fieldLayout.BumpRecordFilterVersion();

					break;
				}
				case "FilterCellValuePresenterStyle":
				case "FilterCellEditorStyle":
				{
					raiseResolvedChange = true;
					break;
				}
				case "EditorType":
				case "EditorStyle":
				{
					if ( firstPassForFieldLayoutFlag && null != fieldLayout )
					{
						passLayoutPropertyUpThroughChain = true;
					}
					else if (null != fieldItem && fieldItem == settingsOwner)
					{
						raiseResolvedChange = true;
					}

					break;
				}
				case "SupportDataErrorInfo":
				{
					raiseResolvedChange = true;

					if (firstPassForPresenterFlag && presenter != null)
						passLayoutPropertyUpThroughChain = true;

					if ( null != fieldSettingOwner )
						fieldSettingOwner._cachedSupportDataErrorInfoResolved = -1;

					break;
				}
				case "GroupByEvaluator":
				case "SortComparisonType":
				case "GroupByMode":
				{
					if ( null != fieldSettingOwner )
						fieldSettingOwner._cachedGroupByEvaluator = null;

					raiseResolvedChange = true;

					if ( e.PropertyName != "GroupByEvaluator" )
						extraResolvedChange.Add( "GroupByEvaluatorResolved" );

					break;
				}
				case "DataValueChangedScope":
				case "DataValueChangedNotificationsActive":
				case "DataValueChangedHistoryLimit":
				{
					passLayoutPropertyUpThroughChain = false;

					if (fieldLayout != null)
						fieldLayout.Fields.RefreshDataValueChangedCounts();

					if ( null != fieldSettingOwner )
					{
						fieldSettingOwner._cachedDataValueChangedHistoryLimitResolved = null;
						fieldSettingOwner._cachedDataValueChangedNotificationsActiveResolved = null;
						fieldSettingOwner._cachedDataValueChangedScopeResolved = null;
					}

					break;
				}
				case "ExpandableFieldRecordExpansionMode":
				case "ExpandableFieldRecordHeaderDisplayMode":
				{
					if ( presenter == null)
						break;

					presenter.BumpScrollCountRecalcVersion();
					raiseResolvedChange = true;

					break;
				}

				case "FilterLabelIconDropDownType":
				case "FilterConditionOptimizationThreshold":
				case "ExcelStyleFilterSearchOperator":
				{
					raiseResolvedChange = true;
					passLayoutPropertyUpThroughChain = false;
					break;
				}

				case "AllowCollapseEmptyCells":
				{
					passLayoutPropertyUpThroughChain = false;
					raiseResolvedChange = true;

					if (firstPassForFieldLayoutFlag)
						fieldLayout.BumpLayoutManagerVersion();

					break;
				}
				case "NonSpecificNotificationBehavior":
				{
					passLayoutPropertyUpThroughChain = false;
					raiseResolvedChange = true;

					if (null != fieldSettingOwner)
						fieldSettingOwner._cachedNonSpecificNotificationBehavior = NonSpecificNotificationBehavior.Default;

					break;
				}
				default:
				{
					break;
				}
			}

			// Pass the layout properties back up the chain becuase we're handling the case where the 
			// property is being changed at the Field or FieldGroup level and we are only
			// interested in the property change notification on the DataPresenter or FieldLayout
			// to re-apply the default style settings
			//
			if ( passLayoutPropertyUpThroughChain && presenter != null && firstPassForPresenterFlag)
			{
				//also need to bump the DisplayLayout's version number
				presenter.BumpGroupByAreaStyleVersion();

				if ( fieldLayout == null )
					presenter.InvalidateGeneratedStylesAsync(true);
				else
					fieldLayout.PostDelayedInvalidation(true);
			}

			if ( raiseResolvedChange && fieldItem != null )
				fieldItem.RaisePropertyChangedEventHelper( e.PropertyName + "Resolved" );

			if ( fieldItem != null )
			{
				for ( int i = 0, count = extraResolvedChange.Count; i < count; i++ )
					fieldItem.RaisePropertyChangedEventHelper( extraResolvedChange[ i ] );
			}
		}
		#endregion //ProcessFieldSettingsPropertyChanged

		#region ReleaseCellValuePresenter
		internal void ReleaseCellValuePresenter( CellValuePresenter presenter )
		{
			if ( null == _cachedCellValuePresenters )
				_cachedCellValuePresenters = new Stack<CellValuePresenter>();
			
			if ( null != presenter )
				_cachedCellValuePresenters.Push( presenter );
		}
		#endregion //ReleaseCellValuePresenter

        #region SetFilterCellEditorStyle
        internal void SetFilterCellEditorStyle(Infragistics.Windows.Editors.ValueEditor editor)
        {
            if (null == editor)
                return;

            Style style = this.FilterCellEditorStyleResolved;

            if (null != style)
                editor.SetValue(FrameworkElement.StyleProperty, style);
            else
            {
                object localStyle = editor.ReadLocalValue(FrameworkElement.StyleProperty);

                if (localStyle != DependencyProperty.UnsetValue)
                    editor.ClearValue(FrameworkElement.StyleProperty);
            }
        }
        #endregion //SetFilterCellEditorStyle

        #region SetOverallCellPosition
		internal void SetOverallCellPosition( FieldPosition? value )
		{
            _cellOverallPosition = value;
        }
        #endregion //SetOverallCellPosition

        #region SetIsGroupBy
        internal void SetIsGroupBy(bool isGroupBy)
        {
            if (_isGroupBy != isGroupBy)
            {
                _isGroupBy = isGroupBy;
                this.RaisePropertyChangedEvent("IsGroupBy");
            }

            if( Visibility.Visible != this.CellVisibilityWhenGroupedResolved )
				this.RaisePropertyChangedEvent("VisibilityResolved");
        }
        #endregion //SetIsGroupBy

        #region SetIsPrimaryInternal

        internal void SetIsPrimaryInternal(bool isPrimary)
        {
            _isPrimary = isPrimary;
        }
        #endregion //SetIsPrimaryInternal

        #region SetLastFilterOperator

        internal void SetLastFilterOperator( ComparisonOperator? filterOperator )
        {
            // The evaluator gets a cached instance of the field so we need
            // to make sure listeners are notified when the LastFilterOperator
            // changes.
            //
            if (filterOperator != _lastFilterOperator)
            {
                _lastFilterOperator = filterOperator;
                this.RaisePropertyChangedEvent("LastFilterOperator");
            }
        }
        #endregion //SetLastFilterOperator

		#region ShouldCellsBeMerged
		internal bool ShouldCellsBeMerged( DataRecord dr1, DataRecord dr2, out object value )
		{
			value = null;

			// The cells should not be merged if one record is active or selected and the other is not,
			// unless there are selected cells.
			if ( ( dr1.IsActive || dr1.IsSelected ) != ( dr2.IsActive || dr2.IsSelected ) )
			{
				if ( dr1.DataPresenter.SelectedItems.Cells.Count == 0 )
					return false;
			}

			// To match the presenter, merged cells will never be equal if they do not have the same selected state.
			Cell cell1 = dr1.GetCellIfAllocated( this );
			Cell cell2 = dr2.GetCellIfAllocated( this );

			if ( cell1 != null )
			{
				if ( cell2 != null )
				{
					if ( cell1.IsSelected != cell2.IsSelected )
						return false;
				}
				else if ( cell1.IsSelected )
				{
					return false;
				}
			}
			else if ( cell2 != null )
			{
				if ( cell2.IsSelected )
					return false;
			}

			IMergedCellEvaluator mergedCellEvaluator = this.MergedCellEvaluatorResolved;

			if ( mergedCellEvaluator != null )
			{
				if ( mergedCellEvaluator.ShouldCellsBeMerged( dr1, dr2, this ) )
				{
					this._lastMergedCellValue = _lastRecordTestedForMerge == dr1
						? _lastMergedCellValue
						: mergedCellEvaluator.GetMergedCellValue( dr1, this );
					value = this._lastMergedCellValue;
					_lastRecordTestedForMerge = dr2;
					return true;
				}

				_lastRecordTestedForMerge = null;
				_lastMergedCellValue = null;
				return false;
			}

			CellValueType valueType;
			switch ( this.MergedCellEvaluationCriteriaResolved )
			{
				default:
				case MergedCellEvaluationCriteria.DisplayText:
					return dr1.GetCellText( this ) == dr2.GetCellText( this );
				case MergedCellEvaluationCriteria.Converted:
					valueType = CellValueType.Converted;
					break;
				case MergedCellEvaluationCriteria.EditAsType:
					valueType = CellValueType.EditAsType;
					break;
				case MergedCellEvaluationCriteria.RawValue:
					valueType = CellValueType.Raw;
					break;
			}

			object value1 = _lastRecordTestedForMerge == dr1
				? _lastMergedCellValue
				: dr1.GetCellValue( this, valueType );
			object value2 = this._lastMergedCellValue = dr2.GetCellValue( this, valueType );

			_lastRecordTestedForMerge = dr2;

			value = value1;

			return object.Equals( value1, value2 );
		}


		#endregion //ShouldCellsBeMerged

		#region ShouldSerialize
        /// <summary>
        /// Returns whether the object instance should be serialized for XAML.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerialize()
		{
			if (false == this._autoGenerated)
				return true;

			if ( this.ShouldSerializeSettings() ||
				this.ShouldSerializeColumnSpan() || 
				this.ShouldSerializeColumn() || 
				this.ShouldSerializeDataType() || 
				this.ShouldSerializeIsExpandable() || 
				this.ShouldSerializeIsPrimary() || 
				this.ShouldSerializeLabel() || 
				this.ShouldSerializeName() ||
                this.ShouldSerializeRow() ||
                this.ShouldSerializeRowSpan() ||
                this.ShouldSerializeVisibility() )
				return true;

			return GridUtilities.ShouldSerialize(this);
		}
		#endregion //ShouldSerialize

        #endregion Private/Internal Members

    }
}
