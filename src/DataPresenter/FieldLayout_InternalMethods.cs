using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Selection;
using System.Windows.Controls;
using System.Windows.Threading;
using Infragistics.Windows.Editors;
using System.ComponentModel;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Internal;
using System.Windows.Automation.Peers;
using Infragistics.Collections;
using System.Xml;
using Infragistics.Windows.DataPresenter.Internal;

namespace Infragistics.Windows.DataPresenter
{
	public partial class FieldLayout : DependencyObjectNotifier
	{
		#region Private Members

		#region _headerPresenterCache
		private List<HeaderPresenter> HeaderPresenterCache
		{
			get
			{
				if (_headerPresenterCache == null)
					_headerPresenterCache = new List<HeaderPresenter>(3);

				return _headerPresenterCache;
			}
		}
		#endregion //_headerPresenterCache	

        #region BumpRecordFilterVersion

        internal void BumpRecordFilterVersion()
        {
            // need to bump the version of the collection if one has been allocated
            if (_recordFilters != null || _crossFieldRecordFilters != null)
            {
                // bump the version of the collection so we re-evaluate the filtering
                            
                RecordFilters.BumpVersion();
            }
        }
        #endregion BumpRecordFilterVersion

        #region BumpGridColumnWidthVersion
        internal void BumpGridColumnWidthVersion()
        {
            this.GridColumnWidthVersion++;
        }
        #endregion BumpGridColumnWidthVersion

        #region BumpGroupByVersion

        internal void BumpGroupByVersion()
        {
            _groupByVersion++;

            this.RaisePropertyChangedEvent("GroupByVersion");

			if (_presenter != null)
			{
				_presenter.InvalidateGeneratedStyles(true, false, false);

				_presenter.InvalidateItemsHost();

				this.BumpRecordIndentVersionAsync();
			}
        }

        #endregion 	//BumpGroupByVersion

        #region BumpRecordIndentVersion

        internal void BumpRecordIndentVersion()
        {
			_bumpRecordIndentVersionPending = null;

			_indentOffsetVersion++;

			this.RaisePropertyChangedEvent("RecordIndentVersion");

			BumpGridColumnWidthVersion();
        }

		internal void BumpRecordIndentVersionAsync()
		{
			if (_presenter == null)
				return;

			if (_presenter.IsSynchronousControl)
			{
				this.BumpRecordIndentVersion();
			}
			else
			{
				if (_bumpRecordIndentVersionPending == null)
				{
					_bumpRecordIndentVersionPending = _presenter.Dispatcher.BeginInvoke(DispatcherPriority.Render, 
						new GridUtilities.MethodDelegate(this.BumpRecordIndentVersion));
				}
			}
		}
        #endregion	//BumpRecordIndentVersion

        #region BumpLayoutItemVersionAsync

        internal void BumpLayoutItemVersion()
        {
            this.BumpLayoutItemVersion(true);
        }

        internal void BumpLayoutItemVersion(bool bumpFieldLayoutVersion)
        {
            if (_bumpLayoutItemOp != null)
            {
                if (_bumpLayoutItemOp.Status == DispatcherOperationStatus.Pending)
                    _bumpLayoutItemOp.Abort();

                _bumpLayoutItemOp = null;
            }

            if (bumpFieldLayoutVersion)
                _layoutItemVersion++;

			BumpGridColumnWidthVersion();

			if (null != _presenter)
				_presenter.RaiseCellsInViewChangedAsyncHelper();
        }

        internal void BumpLayoutItemVersionAsync()
        {
            if (_bumpLayoutItemOp == null)
            {
                _bumpLayoutItemOp = this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new GridUtilities.MethodDelegate(this.BumpLayoutItemVersion));
            }
        }

        #endregion	//BumpLayoutItemVersionAsync

        #region BumpLayoutManagerVersion

        internal void BumpLayoutManagerVersion()
        {
            // if we are preventing the layout manager version from changing return
            if (this.PreventBumpLayoutManagerVersionRequired)
                return;

            ++_layoutManagerVersion;
            this.BumpLayoutItemVersion();
            this.RaisePropertyChangedEvent("LayoutManagerVersion");
        }


        #endregion

        #region BumpRecordSelectorNumberSizeVersion

        internal void BumpRecordSelectorNumberSizeVersion()
        {
			_bumpRecordNumberSizeVersionPending = null;

			this.SetValue(FieldLayout.RecordSelectorNumberSizeVersionPropertyKey, this.RecordSelectorNumberSizeVersion + 1);
		}

		internal void BumpRecordSelectorNumberSizeVersionAsync()
		{
			if (_presenter == null)
				return;

			if (_presenter.IsSynchronousControl)
			{
				this.BumpRecordSelectorNumberSizeVersion();
			}
			else
			{
				if (_bumpRecordNumberSizeVersionPending == null)
				{
					_bumpRecordNumberSizeVersionPending = _presenter.Dispatcher.BeginInvoke(DispatcherPriority.Send,
						new GridUtilities.MethodDelegate(this.BumpRecordSelectorNumberSizeVersion));
				}
			}
		}
        #endregion	//BumpRecordSelectorNumberSizeVersion

        #region BumpSortVersion
        internal void BumpSortVersion()
        {
            _sortVersion++;

			// If we've got a summary definitions collection refresh the records that have summaries affected
			// by the sort
			if (_summaryDefinitions != null)
				_summaryDefinitions.RefreshSummariesAffectedBySort();

            this.RaisePropertyChangedEvent("SortVersion");

			// Fire the event after all the objects are updated with the new information.
			if (this.DataPresenter != null)
				this.DataPresenter.OnSortCriteriaChanged(this);
        }
        #endregion BumpSortVersion

        #region BumpSortOperationVersion
        internal void BumpSortOperationVersion()
        {
            this.SortOperationVersion++;

			_sortOperationVersionPending = null;
        }

        internal void BumpSortOperationVersionAsync()
        {
			if (null == _sortOperationVersionPending)
				_sortOperationVersionPending = Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => { this.BumpSortOperationVersion(); }), DispatcherPriority.Loaded);

        }
        #endregion BumpSortOperationVersion

        #region BumpSpecialRecordsVersion
        internal void BumpSpecialRecordsVersion()
        {
            this.SpecialRecordsVersion++;
        }
        #endregion BumpSpecialRecordsVersion

        #region BumpTemplateVersion

        internal void BumpTemplateVersion( bool releaseTemplateCache )
        {
            this.SetValue(FieldLayout.TemplateVersionProperty, _templateVersion + 1);

			// When new templates are available, we have to recreate the cell elements because they may be attached to the templates which
			// will no longer be used.
            // Wrapped call in if since otherwise it would bump the cache version needlessly.
            if (!this.TemplateDataRecordCache.IsInitializingCache)
     			this.TemplateDataRecordCache.BumpCacheVersion(releaseTemplateCache);
        }

        #endregion BumpTemplateVersion

        #region CloneDragFieldLayoutInfo

        internal void CloneDragFieldLayoutInfo(FieldLayout clonedLayout)
        {
            if (_fieldLayoutInfo == null || _fieldLayoutInfo.Count == 0)
                return;

            List<FieldItem> fieldsInList = new List<FieldItem>(this.FieldItems.GetFieldItems(true, true, true));
            List<FieldItem> fieldsinClonedList = new List<FieldItem>(clonedLayout.FieldItems.GetFieldItems(true, true, true));
            int length = fieldsInList.Count;
            if (length != fieldsinClonedList.Count)
                return;

            clonedLayout._fieldLayoutInfo = new LayoutInfo(clonedLayout);

            for (int i = 0; i < length; i++)
            {
                FieldItem fld = fieldsInList[i];
                if (_fieldLayoutInfo.ContainsKey(fld))
                {
                    FieldItem clonedFld = fieldsinClonedList[i];
                    clonedLayout._fieldLayoutInfo.Add(clonedFld, _fieldLayoutInfo[fld].Clone());
                }
            }
        }

        #endregion // CloneDragFieldLayoutInfo	
    
        #region ClearCustomizations
        internal void ClearCustomizations(CustomizationType customizations)
        {
            bool invalidate = false;
            List<Field> fields = null;
            if (_fields != null)
            {
                fields = new List<Field>(_fields);
            }

            if (fields != null && (((CustomizationType.Widths) & customizations) != 0))
            {
                foreach (Field field in fields)
                {
                    field.ClearUserResize();
					invalidate = true;
                }
            }

            if (((CustomizationType.Calculations) & customizations) != 0)
            {
                if (fields != null)
                {
                    foreach (Field field in fields)
                    {
                        field.CalculationSettings = null;
                    }
                }

                if (_summaryDefinitions != null)
                {
                    List<SummaryDefinition> summaryCollection = new List<SummaryDefinition>(_summaryDefinitions);
                    foreach (SummaryDefinition summaryDef in summaryCollection)
                    {
                        summaryDef.CalculationSettings = null;
                    }                    
                }
            }

            if (((CustomizationType.FieldPositions) & customizations) != 0)
            {
                if (fields != null)
                {
                    foreach (Field field in fields)
                    {
                        field.FixedLocation = FixedFieldLocation.Scrollable;
                        field.IgnoreFieldVisibilityOverrides = false;
                    }
                }

                _createDragFieldLayout = false;
                this._fieldLayoutInfo = null;
                this._autoGeneratedPositions = null;
                invalidate = true;
            }

            if (((CustomizationType.Sorts) & customizations) != 0)
            {
                if (this._sortedFields != null)
                {
                    this._sortedFields.Clear();
                }
            }

            if (((CustomizationType.Filters) & customizations) != 0)
            {
                if (this._recordFilters != null)
                {
                    List<RecordFilter> filterCollection = new List<RecordFilter>(_recordFilters);
                    foreach (RecordFilter filter in filterCollection)
                    {
                        filter.Clear();
                    }
                }

                if (fields != null)
                {
                    foreach (Field field in fields)
                    {
                        field.SetLastFilterOperator(null);
                    }
                }
            }

            if (((CustomizationType.CrossFieldFilters) & customizations) != 0)
            {
                this.CrossFieldRecordFilters = null;
            }

            if (((CustomizationType.SummaryDefinitions) & customizations) != 0 && (_summaryDefinitions != null))
            {
                _summaryDefinitions.Clear();
            }

            if (_presenter != null)
            {
                _presenter.History.OnCustomizationsChanged(this, customizations);
            }

            if (invalidate && _presenter != null)
            {
                // We need to do a full re-generate of the templates.
                this.PostDelayedInvalidation(false);
            }
        }
        #endregion //ClearCustomizations

        #region ClearFieldIdMap

        internal void ClearFieldIdMap()
        {
            _fieldIdMap = null;
        }

        #endregion //ClearFieldIdMap

        #region ClearFieldLayoutInfos

        internal void ClearFieldLayoutInfos()
        {
            this._fieldLayoutInfo = null;
            this._fixedFieldInfo = null;
            this._autoSizeInfo = null;
            this._autoGeneratedPositions = null;               
        }

        #endregion //ClearFieldLayoutInfos

        #region DirtyFixedState

        internal void DirtyFixedState()
        {
            // increment the fixed field version
            _fixedFieldVersion ++;

            // force all element selectors to update themselves
            BumpLayoutManagerVersion();
        }

        #endregion //DirtyFixedState	
    
		#region DoesKeyMatchExplicitParentKey
		// Helper method used by the syncing code to see if this layout
		// is an explicit child layout of the specified parent layout
		internal bool DoesKeyMatchExplicitParentKey(FieldLayout parentFieldLayout)
		{
			if ( parentFieldLayout == null )
				return false;

			object parentKey = this.ParentFieldLayoutKey;

			if ( parentKey == null )
				return false;

			// default value the value source would be default
			if ( DependencyPropertyHelper.GetValueSource(this, FieldLayout.ParentFieldLayoutKeyProperty).BaseValueSource
				== BaseValueSource.Default )
				return false;

			return parentKey.Equals(parentFieldLayout.Key);
		}
		#endregion //DoesKeyMatchExplicitParentKey	
    
		#region DoesParentFieldMatch
		// Helper method to determine if the layout can use the passed in parent field as its default parent
		internal bool DoesParentFieldMatch( Field fieldToTest )
		{
			// if the passed in field is null return true if there is no _parentFieldLayout
			if (fieldToTest == null)
			{
				return this._parentFieldLayout == null &&
						// also require ParentFieldLayoutKey to be null
						this.ParentFieldLayoutKey == null;
			}

			// if this field's owner's field layout is this layout return false and let the ParentFieldResolved
			// property work its logic
			if (fieldToTest.Owner == this)
				return false;

			return fieldToTest == this.ParentField;
		}

		#endregion //DoesParentFieldMatch

		#region DoesParentFieldLayoutMatch
		
		// Helper method to determine if the layout can use the passed in parent filed layout as its default parent layout
		internal bool DoesParentFieldLayoutMatch(FieldLayout layoutToTest)
		{
			// if the passed in layout is null the return true if there is no _parentFieldLayout
			if (layoutToTest == null)
			{
				return this._parentFieldLayout == null &&
						// also require ParentFieldLayoutKey to be null
						this.ParentFieldLayoutKey == null;
			}

			// if this layoyt is the same return false and let the ParentFieldLayoutResolved
			// property work its logic
			if (layoutToTest == this)
				return false;

			return layoutToTest == this.ParentFieldLayout;
		}
		#endregion //DoesParentFieldLayoutMatch
    
		#region DoesProviderMatchKeyByName
		// Helper method to determin if the key and the property descriptor spur name
		internal bool DoesProviderMatchKeyByName(PropertyDescriptorProvider propertyDescriptorProvider)
		{
			string name = this.Key as string;

			// this key must be a non-empty string
            // The propertyDescriptorProvider can be null if when determining the parent
            // field layout that the child layout may belong to is called for a newly added
            // record in nested layout. This situation can arise in an asychonous sort/filter
            // scenario where the request to process the parent layout from the child layout
            // hasn't completed yet and the user is trying to add a new row.
			if (name == null || name.Length == 0 || propertyDescriptorProvider == null)
				return false;
            
			string propertyDescriptorName = propertyDescriptorProvider.Name;

			if (propertyDescriptorName == null)
				return false;

			return (propertyDescriptorName == name);
		}
		#endregion //DoesProviderMatchKeyByName
    
		#region DoesProviderMatchKeyExactly
		// Helper method to determin if the key and the property descriptor are semantically equal
		internal bool DoesProviderMatchKeyExactly(PropertyDescriptorProvider propertyDescriptorProvider)
		{
			object key = this.Key;

			// Check for null first
			if (key == null || propertyDescriptorProvider == null)
				return false;

			// This simple ref compare will work for all enumerables and for
			// arrays of scalars.
			//
			if (key == propertyDescriptorProvider.Source)
				return true;

			// Since we cannot have duplicate names at the same level we only have to worry
			// about checking the schema to see if the XmlNodes are the same

			// initialize an XmlNode variable for the key cast as an XmlNode
			XmlNode xmlKeyNode = key as XmlNode;

			// get the PropertyDescriptorProvider's source cast as an XmlNode.
			XmlNode xmlSourceNode = propertyDescriptorProvider.Source as XmlNode;

			if ( xmlKeyNode != null && xmlSourceNode != null &&
					// If either schema is null then no need to check
					// since they both need to be null to return true
					(xmlKeyNode.SchemaInfo != null || xmlSourceNode.SchemaInfo != null) &&
					// Check for SchemaInfo ref compare
					xmlKeyNode.SchemaInfo == xmlSourceNode.SchemaInfo )
				return true;

			return xmlKeyNode != null && xmlSourceNode != null && xmlKeyNode.LocalName == xmlSourceNode.LocalName;
		}
		#endregion //DoesProviderMatchKeyExactly
    
        #region EnsureStyleGeneratorInitialized

        internal void EnsureStyleGeneratorInitialized()
        {
            if (this.StyleGenerator == null)
            {
                this.Initialize(this.DataPresenter.CurrentViewInternal.GetFieldLayoutTemplateGenerator(this));
            }
        }

        #endregion	//EnsureStyleGeneratorInitialized

		#region GetAllFieldItems
        internal IEnumerable<FieldItem> GetAllFieldItems(bool includeFieldsNotInLayout = false,
			bool includeGroups = true,
			bool includeFields = true)
        {
			// only enumerate the groups if the fields will be enumerated and the
			// fields not in the layout aren't included
			if (this.IsGroupByResolved &&
				!this.IncludeFieldsNotInLayoutNonTreeView &&
				includeFields)
			{
				// enumerate the fields that are groups
				foreach (Field field in this.Fields.GetGroupByFields(true, GroupBySortOrder.Ascending))
					yield return field;
			}

			// send back the fields if requested
			if (!includeFields)
				yield break;

			foreach (FieldItem item in this.Fields.GetItems())
			{
				// if we are not supposed to include fields not in the layout
				// and the field or its group isn't visible
				// then keep going
				if (this.IncludeFieldsNotInLayoutNonTreeView == false &&
					FieldLayout.IsHidden(item))
					continue;

				// only return FieldItems if they aren't a group in the enumerator of groups above
				if (item.FieldType != FieldType.Group ||
						this.IsGroupByResolved == false ||
						this.GroupByFields.Contains(item as Field) == false)
				{
					yield return item;
				}
			}

			// only proceed if we are iterating the FieldsNotInLayout in TreeView
			if (!this.IncludeFieldsNotInLayoutAndIsTreeView || includeFieldsNotInLayout == false)
				yield break;

			foreach (Field field2 in this.FieldsNotInLayout)
			{
				// only return FieldItems if they aren't a group in the enumerator of groups above
				if (this.IsGroupByResolved == false ||
						this.GroupByFields.Contains(field2) == false)
				{
					yield return field2;
				}
			}
        }
		#endregion //GetAllFieldItems

		#region GetAllFields

		/// <summary>
        /// Retrieves all the fields beloning to this field layout.
        /// </summary>	
		/// <remarks>
		/// <para class="body">This method retrieves all the fields beloning to this field layout. This method will only return the 
        /// fields that are part of the field layout, unles you set the <b>includeFieldsNotInLayout</b> parameter to True. If 
        /// you set it to True this method will also include any fields which are not part of the field layout (via the Fields 
        /// collection), but only the ones which are used by the data items in the FieldLayout.</para>
        /// </remarks>
        /// <param name="includeFieldsNotInLayout">If True, this parameter allows you to retrieve all the fields that 
        /// are a member of the layout, as well as the fields the layout has extended to accomodate heterogeneous 
        /// data.</param>
		internal IEnumerable<Field> GetAllFields(bool includeFieldsNotInLayout = false)
		{
			foreach (FieldItem item in this.FieldItems.GetFieldItems(true, false, true))
			{
				yield return (Field) item;
			}

			if (includeFieldsNotInLayout && this.FieldsNotInLayout != null)
			{
				foreach (Field field in this.FieldsNotInLayout)
				{
					yield return field;
				}
			}
		}
		#endregion //GetAllFields

		#region GetAllFieldItemsForFieldChooser

		internal IEnumerable<FieldItem> GetAllFieldItemsForFieldChooser(
			bool includeFieldsNotInLayout = false, bool includeGroups = true, bool includeFields = true)
		{
			bool treeView = this.IsTreeView;

			if ( treeView )
				VerifyTreeMappings( );

			if ( treeView && null != _alignmentFieldLayout )
				return _alignmentFieldLayout.GetAllFieldItemsForFieldChooserImpl( includeFieldsNotInLayout, includeGroups, includeFields );

			return GetAllFieldItemsForFieldChooserImpl( includeFieldsNotInLayout, includeGroups, includeFields );
		}

        private IEnumerable<FieldItem> GetAllFieldItemsForFieldChooserImpl(
            bool includeFieldsNotInLayout = false, bool includeGroups = true, bool includeFields = true)
        {
            // only enumerate the groups if the fields will be enumerated and the
            // fields not in the layout aren't included
            if (this.IsGroupByResolved &&
                !this.IncludeFieldsNotInLayoutNonTreeView &&
                includeFields)
            {
                // enumerate the fields that are groups
                foreach (Field field in this.Fields.GetGroupByFields(true, GroupBySortOrder.Ascending))
                    yield return field;
            }

            // send back the fields if requested
            if (!includeFields)
                yield break;

            foreach (FieldItem item in this.Fields.GetItems())
            {
                // the collapsed fields too: the field chooser is where they are shown again

                // Use the IFieldChooserItemTemplateResolver interface
                IFieldChooserItemTemplateResolver ft = item as IFieldChooserItemTemplateResolver;

                // if item is Field but not an IFieldChooserItemTemplateResolver
                // only return FieldItems if they aren't a group in the enumerator of groups above
                if ((ft != null || item is Field == false) &&
                    (item.FieldType != FieldType.Group ||
                        this.IsGroupByResolved == false ||
                        this.GroupByFields.Contains(item as Field) == false))
                {
                    yield return item;
                }
            }

            // only proceed if we are iterating the FieldsNotInLayout in TreeView
            if (!this.IncludeFieldsNotInLayoutAndIsTreeView || includeFieldsNotInLayout == false)
                yield break;

            foreach (Field field2 in this.FieldsNotInLayout)
            {
                // only return FieldItems if they aren't a group in the enumerator of groups above
                if (this.IsGroupByResolved == false ||
                        this.GroupByFields.Contains(field2) == false)
                {
                    yield return field2;
                }
            }
        }

        #endregion // GetAllFieldItemsForFieldChooser

		#region GetCellAreaColumnDefinitions

		internal ColumnDefinition[] GetCellAreaColumnDefinitions()
		{
			if (this._styleGenerator == null)
				return new ColumnDefinition[0];

			return this._styleGenerator.GetCellAreaColumnDefinitions();
		}

		#endregion // GetCellAreaColumnDefinitions

		#region GetCellAreaRowDefinitions

		internal RowDefinition[] GetCellAreaRowDefinitions()
		{
			if (this._styleGenerator == null)
				return new RowDefinition[0];

			return this._styleGenerator.GetCellAreaRowDefinitions();
		}

		#endregion // GetCellAreaRowDefinitions

		#region GetDefaultAllowFieldFixing
		internal AllowFieldFixing GetDefaultAllowFieldFixing()
		{
			AllowFieldFixing defaultValue = AllowFieldFixing.Default;

			if (this._cachedFieldSettings != null)
				defaultValue = this._cachedFieldSettings.AllowFixing;

			if (defaultValue == AllowFieldFixing.Default && this._presenter != null)
			{
				// Use FieldSettingsIfAllocated so we don't resolve the FieldSettings object prematurely.
				if ( defaultValue == AllowFieldFixing.Default )
				{
					FieldSettings s = this._presenter.FieldSettingsIfAllocated;
					if ( null != s )
						defaultValue = s.AllowFixing;
				}
			}

			return defaultValue;
		}
		#endregion //GetDefaultAllowFieldFixing

		#region GetDefaultAllowGroupBy
		internal bool GetDefaultAllowGroupBy(Field field, bool? defaultValue)
		{
			bool? result = null;
			if (this._cachedFieldSettings != null)
			{
				result = this._cachedFieldSettings.AllowGroupBy;

				if (result != null)
					return result.Value;
			}

			if (this._presenter != null && this._presenter.HasFieldSettings)
			{
				result = this._presenter.FieldSettings.AllowGroupBy;
				if (result != null)
					return result.Value;
			}

			if (defaultValue != null)
				return defaultValue.Value;

			// If the field passed in is valid and we don't have a SortComparer
			// then only allow if the CLR property type is derived from IComparable.
			if (field != null &&
				(!field.HasSettings || field.Settings.SortComparer == null) &&
				!typeof(IComparable).IsAssignableFrom(field.DataTypeUnderlying))
				return false;

			return true;
		}
		#endregion //GetDefaultAllowGroupBy

		#region GetDefaultAllowResize

		internal bool GetDefaultAllowResize(FieldItem field)
		{
			bool? result = null;
			if (this._cachedFieldSettings != null)
			{
				result = this._cachedFieldSettings.AllowResize;

				if (result != null)
					return result.Value;
			}

			if (this._presenter != null && this._presenter.HasFieldSettings)
			{
				result = this._presenter.FieldSettings.AllowResize;
				if (result != null)
					return result.Value;
			}

			return true;
		}
		#endregion //GetDefaultAllowResize

		#region GetDefaultAllowSummaries
		internal bool GetDefaultAllowSummaries(Field field)
		{
			// Always return false if the SummaryUIType is Mulit/SingleSelectForNumericsOnly and the field is not of a numeric type
			SummaryUIType allowedType = field.SummaryUITypeResolved;
			if (SummaryUIType.MultiSelectForNumericsOnly == allowedType ||
				SummaryUIType.SingleSelectForNumericsOnly == allowedType)
			{
				if (!field.IsEditAsTypeNumeric)
					return false;
			}

			bool? result = null;
			if (this._cachedFieldSettings != null)
			{
				result = this._cachedFieldSettings.AllowSummaries;

				if (result != null)
					return result.Value;
			}

			FieldSettings fieldSettings = this._presenter != null ? this._presenter.FieldSettingsIfAllocated : null;
			if (fieldSettings != null)
			{
				result = fieldSettings.AllowSummaries;
				if (result != null)
					return result.Value;
			}

			return false;
		}
		#endregion //GetDefaultAllowSummaries

		#region GetDefaultCellClickAction

		internal CellClickAction GetDefaultCellClickAction( Field field )
		{
			CellClickAction cca = CellClickAction.Default;

			if ( null != _cachedFieldSettings )
			{
				cca = _cachedFieldSettings.CellClickAction;
				
				if ( CellClickAction.Default != cca )
					return cca;
			}

			if ( null != _presenter )
			{
				if ( _presenter.HasFieldSettings )
				{
					cca = _presenter.FieldSettings.CellClickAction;

					
					if ( CellClickAction.Default != cca )
						return cca;
				}

				if ( CellClickAction.Default != _presenter.CurrentViewInternal.DefaultCellClickAction )
					return _presenter.CurrentViewInternal.DefaultCellClickAction;
			}

			return CellClickAction.EnterEditModeIfAllowed;
		}

		#endregion // GetDefaultCellClickAction	

		#region GetDefaultCellContentAlignment

		internal CellContentAlignment GetDefaultCellContentAlignment( Field field )
		{
			CellContentAlignment cca = CellContentAlignment.Default;

			if ( null != _cachedFieldSettings )
			{
				cca = _cachedFieldSettings.CellContentAlignment;
				
				if ( CellContentAlignment.Default != cca )
					return cca;
			}

			if ( null != _presenter )
			{
				if ( _presenter.HasFieldSettings )
				{
					cca = _presenter.FieldSettings.CellContentAlignment;
					
					if ( CellContentAlignment.Default != cca )
						return cca;
				}

				if ( LabelLocation.Hidden == this.LabelLocationResolved )
					return CellContentAlignment.ValueOnly;

				if ( CellContentAlignment.Default != _presenter.CurrentViewInternal.DefaultCellContentAlignment )
					return _presenter.CurrentViewInternal.DefaultCellContentAlignment;
			}

			// The style generator may be null.
			if (this._styleGenerator != null)
			{
				bool isPrimaryField = (field != null && field.IsPrimary);

				if (isPrimaryField)
					return _styleGenerator.PrimaryFieldDefaultCellContentAlignment;

				return _styleGenerator.DefaultCellContentAlignment;
			}

			// No where else to check, so return LabelAboveValueStretch
			return CellContentAlignment.LabelAboveValueStretch;
		}

		#endregion // GetDefaultCellContentAlignment	
    
		#region GetDefaultExpandableFieldRecordExpansionMode
		internal ExpandableFieldRecordExpansionMode GetDefaultExpandableFieldRecordExpansionMode(Field field)
		{
			ExpandableFieldRecordExpansionMode result = ExpandableFieldRecordExpansionMode.Default;

			if (this._cachedFieldSettings != null)
			{
				result = this._cachedFieldSettings.ExpandableFieldRecordExpansionMode;

				if (result != ExpandableFieldRecordExpansionMode.Default)
					return result;
			}

			if (this._presenter != null && this._presenter.HasFieldSettings)
			{
				result = this._presenter.FieldSettings.ExpandableFieldRecordExpansionMode;
				if (result != ExpandableFieldRecordExpansionMode.Default)
					return result;
			}

			return ExpandableFieldRecordExpansionMode.ShowExpansionIndicatorIfSiblingsExist;
		}
		#endregion // GetDefaultExpandableFieldRecordExpansionMode	
    
		#region GetDefaultExpandableFieldRecordHeaderDisplayMode
		internal ExpandableFieldRecordHeaderDisplayMode GetDefaultExpandableFieldRecordHeaderDisplayMode(Field field)
		{
			ExpandableFieldRecordHeaderDisplayMode result = ExpandableFieldRecordHeaderDisplayMode.Default;

			if (this._cachedFieldSettings != null)
			{
				result = this._cachedFieldSettings.ExpandableFieldRecordHeaderDisplayMode;

				if (result != ExpandableFieldRecordHeaderDisplayMode.Default)
					return result;
			}

			if (this._presenter != null && this._presenter.HasFieldSettings)
			{
				result = this._presenter.FieldSettings.ExpandableFieldRecordHeaderDisplayMode;
				if (result != ExpandableFieldRecordHeaderDisplayMode.Default)
					return result;
			}

			if (this.Fields.ExpandableFieldsCount < 2)
				return ExpandableFieldRecordHeaderDisplayMode.NeverDisplayHeader;

			return ExpandableFieldRecordHeaderDisplayMode.AlwaysDisplayHeader;
		}
		#endregion // GetDefaultExpandableFieldRecordHeaderDisplayMode	

		#region GetDefaultLabelClickAction

		internal LabelClickAction GetDefaultLabelClickAction(Field field)
		{
			LabelClickAction result = LabelClickAction.Default;

			if (this._cachedFieldSettings != null)
			{
				result = this._cachedFieldSettings.LabelClickAction;

				if (result != LabelClickAction.Default)
					return result;
			}

			if (this._presenter != null && this._presenter.HasFieldSettings)
			{
				result = this._presenter.FieldSettings.LabelClickAction;
				if (result != LabelClickAction.Default)
					return result;
			}

			// If the field passed in is valid and we don't have a SortComparer
			// then only allow if the CLR property type is derived from IComparable.
			if (field != null &&
				(!field.HasSettings || field.Settings.SortComparer == null) &&
				!typeof(IComparable).IsAssignableFrom(field.DataTypeUnderlying))
			{
				return LabelClickAction.Nothing;
			}
			
			if (this._presenter != null)
			{
				if (LabelClickAction.Default != this._presenter.CurrentViewInternal.DefaultLabelClickAction)
					return this._presenter.CurrentViewInternal.DefaultLabelClickAction;
			}

			return LabelClickAction.SortByMultipleFields;
		}
		#endregion // GetDefaultLabelClickAction

		#region GetDefaultLabelTextAlignment

		internal TextAlignment GetDefaultLabelTextAlignment(FieldItem field)
		{
			TextAlignment? result = null;
			if (this._cachedFieldSettings != null)
			{
				result = this._cachedFieldSettings.LabelTextAlignment;

				if (result != null)
					return result.Value;
			}

			if (this._presenter != null && this._presenter.HasFieldSettings)
			{
				result = this._presenter.FieldSettings.LabelTextAlignment;
				if (result != null)
					return result.Value;
			}

			return TextAlignment.Left;
		}
		#endregion //GetDefaultLabelTextAlignment

		#region GetDefaultLabelTextTrimming
		internal TextTrimming GetDefaultLabelTextTrimming(FieldItem field)
		{
			TextTrimming? result = null;
			if (this._cachedFieldSettings != null)
			{
				result = this._cachedFieldSettings.LabelTextTrimming;

				if (result != null)
					return result.Value;
			}

			if (this._presenter != null && this._presenter.HasFieldSettings)
			{
				result = this._presenter.FieldSettings.LabelTextTrimming;
				if (result != null)
					return result.Value;
			}

			return TextTrimming.None;
		}
		#endregion //GetDefaultLabelTextTrimming

		#region GetDefaultLabelTextWrapping

		internal TextWrapping GetDefaultLabelTextWrapping(FieldItem field)
		{
			TextWrapping? result = null;
			if (_cachedFieldSettings != null)
			{
				result = _cachedFieldSettings.LabelTextWrapping;

				if (result != null)
					return result.Value;
			}

			if (_presenter != null)
			{
				if (_presenter.HasFieldSettings)
				{
					result = _presenter.FieldSettings.LabelTextWrapping;
					if (result != null)
						return result.Value;
				}

				if (_presenter.IsReportControl)
					return TextWrapping.Wrap;
			}

			return TextWrapping.NoWrap;
		}
		#endregion //GetDefaultLabelTextWrapping

		#region GetDefaultSummaryUIType
		internal SummaryUIType GetDefaultSummaryUIType(Field field)
		{
			SummaryUIType result;
			if ( null != _cachedFieldSettings )
			{
				result = _cachedFieldSettings.SummaryUIType;

				if ( SummaryUIType.Default != result )
					return result;
			}

			FieldSettings settings = null != _presenter ? _presenter.FieldSettingsIfAllocated : null;
			if ( null != settings )
			{
				result = settings.SummaryUIType;
				if ( SummaryUIType.Default != result )
					return result;
			}

			return SummaryUIType.MultiSelectForNumericsOnly;
		}
		#endregion //GetDefaultSummaryUIType

		#region GetFieldLayoutInfo
		internal LayoutInfo GetFieldLayoutInfo(bool fallbackToAutogenerated, bool createNewIfNecessary)
		{
			if (this._fieldLayoutInfo != null)
				return this._fieldLayoutInfo;

			if (fallbackToAutogenerated && this._autoGeneratedPositions != null)
				return this._autoGeneratedPositions;

			if (createNewIfNecessary)
				return LayoutInfo.Create(this);

			return null;
		}
		#endregion //GetFieldLayoutInfo

		#region GetFixedFieldInfo
		internal FixedFieldLayoutInfo GetFixedFieldInfo(bool verifyTemplate)
        {
            if (this._fixedFieldInfo == null)
                _fixedFieldInfo = new FixedFieldLayoutInfo(this);

            // since a lot of Fields require this information
            // let the FieldLayoutTemplateGenerator
            // generate templates if it hasn't already
            if (verifyTemplate)
            {
                FieldLayoutTemplateGenerator tm = this.StyleGenerator;

                if (tm != null && tm.IsGeneratingTemplates == false)
                    tm.GenerateTemplates();
            }

            return _fixedFieldInfo;
        }
		#endregion //GetFixedFieldInfo

        // Added helper method to resolve the FixedUIType.
        #region GetFixedFieldUITypeResolved
        internal FixedFieldUIType GetFixedFieldUITypeResolved(bool hasFixed, bool hasFixable)
        {
            FixedFieldUIType fixedFieldUIType = FixedFieldUIType.Default;

            DataPresenterBase dp = this._presenter;

            if (dp != null &&
                dp.IsFixedFieldsSupportedResolved)
            {
                if (_settings != null)
                    fixedFieldUIType = _settings.FixedFieldUIType;

                if (fixedFieldUIType == FixedFieldUIType.Default && dp.HasFieldLayoutSettings)
                    fixedFieldUIType = dp.FieldLayoutSettings.FixedFieldUIType;

                if (fixedFieldUIType == FixedFieldUIType.Default)
                {
                    if (hasFixable)
                        fixedFieldUIType = FixedFieldUIType.ButtonAndSplitter;
                    else if (hasFixed)
                        fixedFieldUIType = FixedFieldUIType.Splitter;
                }
            }


            if (fixedFieldUIType != FixedFieldUIType.Default)
                return fixedFieldUIType;

            return FixedFieldUIType.None;
        }
        #endregion //GetFixedFieldUITypeResolved

        #region GetHeaderPresenterFromCache

        internal HeaderPresenter GetHeaderPresenterFromCache()
        {
            HeaderPresenter headerPresenter = null;
            if (this._headerPresenterCache != null && this._headerPresenterCache.Count > 0)
            {
                headerPresenter = this._headerPresenterCache[0];
                              
                // remove the item from the cache
                this._headerPresenterCache.RemoveAt(0);
                
                this.InitializeHeaderPresenter(headerPresenter);
                return headerPresenter;
            }

            headerPresenter = new HeaderPresenter();
            this.InitializeHeaderPresenter(headerPresenter);
            return headerPresenter;
        }
        #endregion //GetHeaderPresenterFromCache	

		#region GetLabelFromPropertyDescriptor

		internal string GetLabelFromPropertyDescriptor( PropertyDescriptor pd, object pdSource )
		{
			string header = null;

            DataColumn column = null;

            DataColumnPropertyDescriptor dataColumnPropertyDescriptor = pd as DataColumnPropertyDescriptor;
            if (dataColumnPropertyDescriptor != null)
            {
                column = dataColumnPropertyDescriptor.Column;
            }
            else if (_dataColumnMap != null)
            {
                if (!_dataColumnMap.TryGetValue(pd.Name, out column))
                    column = null;
            }
            else
            {
                DataView dataView = pdSource as DataView;
                if (dataView != null && dataView.Table != null)
                {
                    int index = dataView.Table.Columns.IndexOf(pd.Name);
                    if (index >= 0)
                        column = dataView.Table.Columns[index];
                }
            }

			if (column != null)
				header = column.Caption;

			if (header == null)
				header = pd.DisplayName;

			return header;
		}
		#endregion //GetLabelFromPropertyDescriptor

		#region GetProvider

		internal LayoutPropertyDescriptorProvider GetProvider( object listObject, IEnumerable containingCollection )
		{
			PropertyDescriptorProvider matchingProvider = this._presenter.FieldLayouts.GetPropertyDescriptorProvider( listObject, containingCollection );
			if ( matchingProvider == null )
				return null;

			return this.GetProvider( matchingProvider );
		}

		internal LayoutPropertyDescriptorProvider GetProvider( PropertyDescriptorProvider propDescProvider )
		{
			// this method should return a provider which has been cached with this field layout.
			if ( this._propertyDescriptorProviders == null )
			{
				this._propertyDescriptorProviders = new List<WeakReference>();
			}
			else
			{
				LayoutPropertyDescriptorProvider alreadyCreatedProvider = null;

				for ( int i = this._propertyDescriptorProviders.Count - 1; i >= 0; i-- )
				{
					WeakReference propertyDescriptorProviderReference = this._propertyDescriptorProviders[ i ];

					LayoutPropertyDescriptorProvider cachedProvider = CoreUtilities.GetWeakReferenceTargetSafe(propertyDescriptorProviderReference) as LayoutPropertyDescriptorProvider;
					if ( cachedProvider == null )
					{
						this._propertyDescriptorProviders.RemoveAt( i );
						continue;
					}

					if ( alreadyCreatedProvider == null &&
						cachedProvider.Provider.IsCompatibleProvider( propDescProvider ) )
					{
						alreadyCreatedProvider = cachedProvider;
					}
				}

				if ( alreadyCreatedProvider != null )
					return alreadyCreatedProvider;
			}

			LayoutPropertyDescriptorProvider provider = new LayoutPropertyDescriptorProvider( this, propDescProvider );
			this._propertyDescriptorProviders.Add( new WeakReference( provider ) );

			return provider;
		}
		#endregion //GetProvider

		#region GetRecordSelectorExtent

		internal double GetRecordSelectorExtent(Record rcd)
		{
			double recordSelectorExtent = this.RecordSelectorExtentResolved;

			// just return the extent if turned off
			if (this.RecordSelectorNumberTypeResolved == RecordSelectorNumberType.None)
				return recordSelectorExtent;
    
			// header records get the selector size from the record they are attached to
			HeaderRecord hdRcd = rcd as HeaderRecord;

			if (hdRcd != null)
			{
				Record attRcd = hdRcd.AttachedToRecord;
				if (attRcd != null)
					rcd = attRcd;
			}

            Size size = TemplateDataRecordCache.GetRecordSelectorNumberSize(rcd);

			RecordSelectorLocation location = this.RecordSelectorLocationResolved;

			// if displaying along the top or bottom above calc the height adding to the
			// recordSelectorExtent since the record selector could be bigger
			if (location == RecordSelectorLocation.AboveCellArea ||
				location == RecordSelectorLocation.BelowCellArea)
				return Math.Max(size.Height, recordSelectorExtent);

			// otherwise we need to add the number size width
			return recordSelectorExtent + size.Width;


		}
		#endregion //GetRecordSelectorExtent

		#region GetSelectionStrategyForItem

		internal SelectionStrategyBase GetSelectionStrategyForItem(ISelectableItem item)
		{
			if (item is Record)
			{
				_selectionStrategyRecord = GetSelectionStrategyHelper(this.SelectionTypeRecordResolved, _selectionStrategyRecord);
				return _selectionStrategyRecord;
			}

			if (item is Cell)
			{
				_selectionStrategyCell = GetSelectionStrategyHelper(this.SelectionTypeCellResolved, _selectionStrategyCell);
				return _selectionStrategyCell;
			}

			if (item is Field)
			{
				_selectionStrategyField = GetSelectionStrategyHelper(this.SelectionTypeFieldResolved, _selectionStrategyField);
				return _selectionStrategyField;
			}

            return null;
        }

		private SelectionStrategyBase GetSelectionStrategyHelper(Infragistics.Windows.Controls.SelectionType selectionType, SelectionStrategyBase oldStrategy)
		{
			return SelectionStrategyBase.GetSelectionStrategy(selectionType, this.DataPresenter, oldStrategy);
		}
		#endregion //GetSelectionStrategyForItem	
    
        #region FlipFieldPositions
        internal void FlipFieldPositions()
        {
			// If the layout isn't initialized yet and the fields are auto-generated,
			// the position flipping is skipped.
			if (this.IsInitialized == false && this.AutoGenerateFieldsResolved)
				return;

			if (this._autoGeneratedPositions != null)
				this._autoGeneratedPositions.FlipFieldPositions();

			if (this._fieldLayoutInfo != null)
				this._fieldLayoutInfo.FlipFieldPositions();

			if (this._fixedFieldInfo != null)
				this._fixedFieldInfo.FlipFieldPositions();

            IEnumerable<FieldItem> items = FieldItems.GetFieldItems(true, true, true);

            foreach(FieldItem fi in items)
            {
                fi.FlipFieldPositions();
            }

			InvalidateGeneratedStylesAsnyc(true, true);
		}
        #endregion //FlipFieldPositions
		#endregion // Private Members
	}
}
