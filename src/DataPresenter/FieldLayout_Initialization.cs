using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Xml;

using Infragistics;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Internal;
using Infragistics.Windows.Editors;

namespace Infragistics.Windows.DataPresenter
{
	#region FieldLayout Class

	/// <summary>
	/// The FieldLayout object defines the fields of an object. There can be multiple FieldLayout objects for different data objects.
	/// </summary>
	public partial class FieldLayout : DependencyObjectNotifier
	{
		#region Private methods

		internal bool HasComparablePropertyDecsciptor( Field field )
		{
			for ( int i = _propertyDescriptorProviders.Count - 1; i >= 0; i-- )
			{
				WeakReference wr = _propertyDescriptorProviders[i];
				LayoutPropertyDescriptorProvider provider = CoreUtilities.GetWeakReferenceTargetSafe( wr ) as LayoutPropertyDescriptorProvider;

				// If the provider has been garbage collected, remove it from the list.
				//
				if ( null == provider )
					_propertyDescriptorProviders.RemoveAt( i );
				else if ( provider.HasComparablePropertyDescriptor( field.Name ) )
					return true;
			}

			return false;
		}


		#endregion // Private methods

		#region Internal Methods


		internal void Initialize( FieldLayoutTemplateGenerator styleGenerator )
		{
			_styleGenerator = styleGenerator;

			if ( null != styleGenerator )
			{
				this._cachedCellPresentation = null;
				this.SetValue( CellPresentationPropertyKey, styleGenerator.CellPresentation );
			}

			this.InvalidateCellContentAlignmentResolved();

			this._isInitialized = true;
			this._hasBeenInitializedAfterDataSourceChange = true;

			// We should re-generate the templates when the field layouts get associated with
			// the new style generator. Otherwise it may get confusing if a field layout object
			// is associated with more than one style generator, such as when using the same
			// field layout collection with more than one data presenter instance.
			// 
			if ( null != styleGenerator )
				this.InternalVersion++;
		}

		internal void InitializeFields( object listObject, IEnumerable containingCollection, RecordCollectionBase parentRecordCollection )
		{
			InitializeFields( listObject, containingCollection, parentRecordCollection, null );
		}

		internal void InitializeFields( object listObject, IEnumerable containingCollection, RecordCollectionBase parentRecordCollection,
			PropertyDescriptorProvider propertyDescriptorProvider )
		{
			if ( null == this._presenter || this._areFieldsInitialized )
				return;

			this._isInFieldInitialization = true;
			try
			{
				this._areFieldsInitialized = true;

				this._wrapsEnumerableObject = listObject is EnumerableObjectWrapper;
				this._presenter.RaiseFieldLayoutInitializingEvent( this );

				// This will bring the FieldItems collection in sync with the Fields collection that
				// might get populated by the user via the event for example.
				// 
				this.SynchronizeFieldCollections( );

				bool autoGenerateFields = this.AutoGenerateFieldsResolved;
				Field[] existingFields = new Field[this.Fields.Count];
				if ( this.Fields.Count > 0 )
					this.Fields.CopyTo( existingFields, 0 );

				// Get the propertydescriptor provider.
				//
				if ( null == propertyDescriptorProvider )
					propertyDescriptorProvider = this._presenter.FieldLayouts.GetPropertyDescriptorProvider( listObject, containingCollection );

				// Initialize key
				//
				if ( null == this.Key )
					this.InitializeKey( propertyDescriptorProvider.Key );

				object pdsource = propertyDescriptorProvider.Source;
				DataView dv = pdsource as DataView;

				if ( null != dv && null != dv.Table )
				{
					_dataColumnMap = new Dictionary<string, DataColumn>( );
					foreach ( DataColumn c in dv.Table.Columns )
						_dataColumnMap.Add( c.ColumnName, c );
				}

				// Initialize field item.
				//
				int totalFieldsToGenerate = 0;
				PropertyDescriptorCollection pdc = propertyDescriptorProvider.GetProperties( );

				int count = pdc.Count;

				for ( int i = 0; i < count; i++ )
				{
					this.InitializeFieldHelper( pdc[i], pdsource, existingFields, autoGenerateFields, ref totalFieldsToGenerate );
				}

				for ( int i = 0; i < existingFields.Length; i++ )
				{
					Field field = existingFields[i];

					if ( null != field )
					{
						if ( field.BindingType != BindingType.UseNameBinding )
						{
							if ( null == field.Label && null != field.Name )
								field.InitializeDefaultLabel( field.Name );
						}
						else if ( ! ( propertyDescriptorProvider is XmlNodePropertyDescriptorProvider ) )
						{
							throw new NotSupportedException( DataPresenterBase.GetString( "LE_NotSupportedException_8", field.Name, propertyDescriptorProvider.Source.ToString( ) ) );
						}
					}
				}

				FieldLayoutTemplateGenerator styleGenerator = _presenter.CurrentViewInternal.GetFieldLayoutTemplateGenerator( this );

				// If the field layout is not initialized, but there is a style generator
				// associated with it which will happen if this field layout was explicitly
				// provided by the user, then initialize it.
				// 
				if ( null != styleGenerator && ! this.IsInitialized )
					this.Initialize( styleGenerator );

				if ( null != _sortedFields )
					this._sortedFields.OnOwnerInitialized( );

				_areFieldsAutoGenerated = autoGenerateFields;

				// Initialize the parent info before doing the first synchronize call
				ExpandableFieldRecord parentCellValuePresenter = parentRecordCollection != null ? parentRecordCollection.ParentRecord as ExpandableFieldRecord : null;
				Field expandableField = parentCellValuePresenter != null ? parentCellValuePresenter.Field : null;

				if ( null != expandableField )
				{
					if ( null == this.ParentFieldLayoutKey && null == this.ParentFieldName )
					{
						this.InitializeParentInfo( expandableField.Owner, expandableField );
					}
					else
					{
						FieldLayout fieldLayout = expandableField.Owner;

						if ( null == this.ParentFieldLayoutKey )
						{
							this._parentFieldLayout = fieldLayout;
							this.ParentFieldLayoutKey = fieldLayout.Key;
						}

						if ( null == this.ParentFieldName )
						{
							this._parentField = null;
							this.ParentFieldName = expandableField.Name;
						}
					}
				}

				// Cache descriptor provider.
				//
				if ( null == this._propertyDescriptorProviders && null != propertyDescriptorProvider )
					this.GetProvider( propertyDescriptorProvider );

				this._fieldLayoutInitializedEventRaised = true;

				HashSet alreadyAddedFields = new HashSet( );
				alreadyAddedFields.AddItems( this._fields );

				this._presenter.RaiseFieldLayoutInitializedEvent( this );

				// Since fields get added and removed possibly in the initialized event,
				// create a hashset of the fields and we'll restrict ourselves to
				// updating only those fields that got added to the collection
				// in the initialized event and that were not before.
				HashSet newlyAddedFields = new HashSet( );
				newlyAddedFields.AddItems( this._fields );

				// If the collection was modified in the event, then refresh the fields
				if ( HashSet.AreEqual( alreadyAddedFields, newlyAddedFields ) == false )
				{
					Dictionary<string, Field> unmatchedFields = new Dictionary<string, Field>( );

					foreach ( Field newField in newlyAddedFields )
					{
						if ( newField.BindingType == BindingType.UseNameBinding && alreadyAddedFields.Exists( newField ) == false )
							unmatchedFields[newField.Name] = newField;
					}

					if ( unmatchedFields.Count > 0 )
					{
						int totalFieldsGenerated = 0;

						for ( int i = 0; i < count; i++ )
						{
							PropertyDescriptor pd = pdc[i];
							Field field;
							if ( pd != null && unmatchedFields.TryGetValue( pd.Name, out field ) )
							{
								this.InitializeFieldHelper( pd, pdsource, new Field[] { field }, false, ref totalFieldsGenerated );

								unmatchedFields.Remove( pd.Name );

								if ( unmatchedFields.Count == 0 )
									break;
							}
						}
					}
				}

				// Apply the customizations. Do this after the Field Layout Initialized event
				// since if we did it earlier then the customizations would get overwritten by
				// the event.
				//
				this._presenter.CustomizationsManager.ApplyCustomizations( );
				this._presenter.BumpGroupByAreaStyleVersion( );

				this.VerifyRootFieldItems( );
			}
			finally
			{
				this._areTreeFieldMappingsDirty = this.IsTreeView;

				if( _recordFilters != null )
					_recordFilters.OnFieldLayoutInitialized( );

				// Clear the map.
				// 
				_dataColumnMap = null;

				this._isInFieldInitialization = false;

				GridUtilities.SetCurrentValueIfSourceDefault( this, DataContextProperty, _presenter != null ? ( (FrameworkElement)_presenter ).DataContext : null );

				if ( null != this._presenter && this._isdefault )
				{
					if ( this._presenter.FieldLayouts.Contains( this ) )
						this._presenter.DefaultFieldLayoutExplicit = this;

					if ( this.IsTreeView )
					{
						this.ClearCachedTreeField( );
						this.InvalidateGeneratedStylesAsnyc( true, true );
						this.VerifyTreeMappings( );

						if ( this.DataPresenter.IsSynchronousControl )
							this.UpdateTreeField( );
					}
				}
			}
		}

		private void InitializeFieldHelper( PropertyDescriptor pd, object pdsource, Field[] existingFields, bool autoGenerate, ref int totalFieldsGenerated )
		{
			bool forExportControl = null != this.DataPresenter && this.DataPresenter.IsExportControl;

			string name = pd.Name;
			Type pdType = pd.PropertyType;

			string label = this.GetLabelFromPropertyDescriptor( pd, pdsource );

			#region Match Existing Field

			// First, try to find matching field that the user may have already
			// creaed manually and set the ItemProvider for it. If there is a 
			// matching field, then stop the search for further match.
			//
			Field field = null;

			for ( int i = 0; i < existingFields.Length; i++ )
			{
				field = existingFields[i];

				if ( null != field && field.DoesPropertyMatch( pd ) )
				{
					// Set its owner and name.
					//					
					if ( !field.IsDataTypeExplicitySet )
						field.DataType = pdType;

					// Initialize the field's PropertyDescriptor.
					//
					field.InitializePropertyDescriptor( pd, forExportControl );

					// Initialize the label. Since we are potentially overriding the
					// existing default nice label with a new one from the pd label, called
					// it defaultLabel, so that we only change the label if the field
					// currently does not have an explicit label or this one is not
					// default.
					//
					field.InitializeDefaultLabel( label );

					// Remove this field from the array of existing fields so we don't
					// end up with infinite loop in InitializeFields method and so
					// we don't bother going through this field for this particular pd.
					//
					existingFields[i] = null;
					return;
				}
			}

			#endregion // Match Existing Field

			#region AutoGenerate Fields

			if ( autoGenerate )
			{
				field = new Field( pdType, name, label );

				// Initialize the field's PropertyDescriptor.
				//
				field.InitializePropertyDescriptor( pd, forExportControl );

				// If the total fields to generate by the field is higher than 
				// MaxFieldsToAutoGenerateResolved, then don't generate those fields.
				//
				if ( field.IsExpandableByDefault || totalFieldsGenerated < this.MaxFieldsToAutoGenerateResolved )
				{
					// Set this flag so we skip processing by the OnFieldCollectionChanged handler
					bool oldSyncVal = this._isSynchronizingFields;
					this._isSynchronizingFields = true;

					this.Fields.Add( field );
					// Adding fields directly via Add method should synchornize FieldItems collection
					// as well.
					// 
					this.FieldItems.Add( field );

					this._isSynchronizingFields = oldSyncVal;

					totalFieldsGenerated++;
				}
			}

			#endregion // AutoGenerate Fields
		}

		internal void InitializeOwner( DataPresenterBase presenter )
		{
			if ( null != this._presenter && this._presenter != presenter )
				throw new InvalidOperationException( DataPresenterBase.GetString( "LE_InvalidOperationException_10" ) );

			this._presenter = presenter;

			// Also reset some more cached values like the presenter property values.
			//
			this._cachedCellPresentation = null;
			this._cachedChildRecordsDisplayOrderResolved = null;
			this._cachedFilterEvaluationModeResolved = null;
			this._cachedGroupByEvaluationModeResolved = null;
			this._cachedRecordFilterActionResolved = RecordFilterAction.Default;
			this._cachedRecordFiltersLogicalOperatorResolved = null;
			this._cachedRecordFilterScopeResolvedDefault = null;
			this._cachedReevaluateFiltersOnDataChange = null;
			this._cachedReevaluateFiltersOnRecordsAdded = null;
			this._cachedSortEvaluationModeResolved = null;
			this._cachedSummaryEvaluationModeResolved = null;
			this._cachedSupportDataErrorInfoResolvedDefault = null;

			this.DirtyFixedState( );

			if ( null == this._presenter || ! System.ComponentModel.DesignerProperties.GetIsInDesignMode( this._presenter ) )
			{
				FieldSettings settings = this.GetValue( FieldSettingsProperty ) as FieldSettings;

				if ( null == settings )
				{
					this.SetValue( FieldSettingsProperty, this.FieldSettings );
				}
			}

			this.OnPropertyChanged( "DataPresenter" );
		}

		internal void InitializeParentInfo( FieldLayout parentFieldLayout, Field parentField )
		{
			// Initilaize parent field layout and field key.
			//
			this.SetCurrentValue( ParentFieldLayoutKeyProperty, parentFieldLayout.Key );
			this.ParentFieldName = null != parentField ? parentField.Name : null;

			// Cache parent field layout and field.
			//
			this._parentFieldLayout = parentFieldLayout;
			this._parentField = parentField;
		}


		internal void InvalidateGeneratedStyles( bool bumpVersion )
		{
			this.InvalidateGeneratedStyles( bumpVersion, true );
		}

		internal void InvalidateGeneratedStyles( bool bumpVersion, bool regenerateTemplates )
		{
			this.InvalidateGeneratedStyles( bumpVersion, regenerateTemplates, false, null );
		}

		// The clearAutoFitState parameter specifies if the auto-fit state should be 
		// cleared. By default it's set to null which means the auto-fit state will be cleared
		// based on what regenerateTemplates is set to.
		// 
		internal void InvalidateGeneratedStyles( bool bumpVersion, bool regenerateTemplates, bool bumpSpecialRecords, bool? clearAutoFitState = null )
		{
			this.ClearCachedTreeField( );

			// If there is any pending invalidations in the async queue then abort it.
			// 
			GridUtilities.InvalidateStylesAsyncInfo pending = _pendingInvalidateGeneratedStyles;
			_pendingInvalidateGeneratedStyles = null;
			if ( null != pending )
			{
				bumpVersion = bumpVersion || pending._bumpVersion;
				regenerateTemplates = regenerateTemplates || pending._regenerateTemplates;

				if ( null != pending._dispatcherOperation )
					pending._dispatcherOperation.Abort( );

				bumpSpecialRecords = bumpSpecialRecords || pending._bumpSpecialRecordsVersion;
			}

			if ( bumpSpecialRecords )
				this.BumpSpecialRecordsVersion( );

			// End any active editing operation before the templates get invalidated.
			if (this._presenter != null)
				this._presenter.EditHelper.EndEditMode(true, true);

			bool? clearAutoFitState_ = clearAutoFitState;
			if ( ( clearAutoFitState_ ?? regenerateTemplates ) )
			{
				// Set the field layout autofit state to null. This way we won't try to retain the
				// column widths when templates are re-generated from this point forward since
				// all or most of the cached information has just been cleared.
				// 
				this._autoFitState = null;
			}

			if ( null != _styleGenerator )
				_styleGenerator.InvalidateGeneratedTemplates( regenerateTemplates );

			if ( null != _templateDataRecordCache )
				_templateDataRecordCache.BumpCacheVersion( regenerateTemplates );

			if ( bumpVersion )
				this.InternalVersion++;

			// If we are supposed to be regenerating the templates, then raise a property changed
			// event for the HeaderAreaTemplate so the templates will be regenerated.
			if ( null != _styleGenerator && regenerateTemplates )
				RaisePropertyChangedEvent( "HeaderAreaTemplate" );

			// If this is the default tree view field layout then let's go through all
			// the other field layouts (other than the default now) that use this as
			// the alignment field layout and invalidate their styles as well and clear
			// the cell and label layout managers. This will also clear and re-cache
			// their tree fields.
			// 
			if ( this.IsTreeView && this.IsDefault )
			{
				foreach ( FieldLayout fl in _presenter.FieldLayouts )
				{
					if ( fl != this && fl.IsInitialized && fl.AlignmentFieldLayout == this )
					{
						fl._cellLayoutManager = null;
						fl._labelLayoutManager = null;
						fl.InvalidateGeneratedStyles( bumpVersion, regenerateTemplates, bumpSpecialRecords, clearAutoFitState );
						Field treeField = fl.TreeField;
					}
				}
			}
		}

		internal void InvalidateGeneratedStylesAsnyc( bool bumpVersion, bool regenerateTemplates )
		{
            this.InvalidateGeneratedStylesAsnyc( bumpVersion, regenerateTemplates, false );
        }

        internal void InvalidateGeneratedStylesAsnyc( bool bumpVersion, bool regenerateTemplates, bool bumpSpecialRecords )
		{
			// Asynchronous variant of the InvalidateGeneratedStyles method that queues
			// up the invalidation so that repeated invalidation requests get serviced
			// only once.
			// 
			System.Windows.Threading.Dispatcher dispatcher = this.Dispatcher;
			DataPresenterBase presenter = this.DataPresenter;
			bool asyncInvalidation = null != presenter && ! presenter.IsSynchronousControl;
			
			if ( null == dispatcher || ! asyncInvalidation )
			{
				this.InvalidateGeneratedStyles( bumpVersion, regenerateTemplates, bumpSpecialRecords, null );
			}
			else
			{
				if ( null == _pendingInvalidateGeneratedStyles )
				{
					_pendingInvalidateGeneratedStyles = new GridUtilities.InvalidateStylesAsyncInfo( );
                    _pendingInvalidateGeneratedStyles._dispatcherOperation = dispatcher.BeginInvoke( DispatcherPriority.Send, new GridUtilities.MethodDelegate( InvalidateGeneratedStylesAsnycHandler ) );
				}

				_pendingInvalidateGeneratedStyles._bumpVersion = bumpVersion || _pendingInvalidateGeneratedStyles._bumpVersion;
				_pendingInvalidateGeneratedStyles._regenerateTemplates = regenerateTemplates || _pendingInvalidateGeneratedStyles._regenerateTemplates;
				_pendingInvalidateGeneratedStyles._bumpSpecialRecordsVersion = bumpSpecialRecords || _pendingInvalidateGeneratedStyles._bumpSpecialRecordsVersion;
			}
		}

		private void InvalidateGeneratedStylesAsnycHandler( )
		{
			GridUtilities.InvalidateStylesAsyncInfo pending = _pendingInvalidateGeneratedStyles;
			_pendingInvalidateGeneratedStyles = null;

			if ( null != pending )
			{
                if ( pending._bumpSpecialRecordsVersion )
                    this.BumpSpecialRecordsVersion( );

                this.InvalidateGeneratedStyles( pending._bumpVersion, pending._regenerateTemplates, false );
			}
		}

		internal bool IsProviderCached( Infragistics.Windows.Internal.PropertyDescriptorProvider propertyDescriptorProvider )
		{
            if ( null == this._propertyDescriptorProviders || 0 == this._propertyDescriptorProviders.Count )
                return false;

			for ( int i = _propertyDescriptorProviders.Count - 1; i >= 0; i-- )
			{
				WeakReference wr = _propertyDescriptorProviders[i];
				LayoutPropertyDescriptorProvider provider = CoreUtilities.GetWeakReferenceTargetSafe( wr ) as LayoutPropertyDescriptorProvider;

				// If the provider has been garbage collected, remove it from the list.
				//
				if ( null == provider )
					_propertyDescriptorProviders.RemoveAt( i );
				else if ( provider.Provider == propertyDescriptorProvider )
					return true;
			}

			return false;
		}

		internal bool IsListObjectCompatible( object listObject, IEnumerable containingCollection, bool ignoreAutoGenerateFlag, PropertyDescriptorProvider pp,
			StringBuilder errorLog = null, bool assumeFieldMatch = false )
		{
			if ( null == _presenter )
				return false;

            // Don't log for auto generated field layouts.
            // 
            if ( this.IsAutoCreated )
                errorLog = null;

			// For xml nodes we can decide based on the Key since the XmlNodes are special and we
			// decide which to use by looking at it's LocalName.
			// 
			System.Xml.XmlNode node = listObject as System.Xml.XmlNode;
			if ( null != node && pp is XmlNodePropertyDescriptorProvider )
			{
				if ( ignoreAutoGenerateFlag )
					return true;

				object key = this.Key;

				if ( key is string && ((string)key).Length > 0 )
					return 0 == String.Compare( (string)key, node.LocalName, true );

				return null == key;
			}

			if ( null == this._fields )
				return true;

			int fieldsCount = this._fields.Count;
			bool computedAutoGenerate = this._areFieldsAutoGenerated && !ignoreAutoGenerateFlag;

			if ( fieldsCount < 1 && ! computedAutoGenerate )
				return true;

			// Get the propertydescriptor provider.
			//
			if ( null == pp )
				pp = _presenter.FieldLayouts.GetPropertyDescriptorProvider( listObject, containingCollection );

			if ( null == pp )
				return assumeFieldMatch;

			PropertyDescriptorCollection pdc = pp.GetProperties( );
			int totalpdsCount = pdc.Count;

			if ( computedAutoGenerate )
			{
				// Ignore unbound fields. This mainly applies to the field based summaries that don't
				// have a datafield associated with the field.
				// 
				if ( fieldsCount != this.Fields.UnboundFieldsCount + totalpdsCount )
					return false;
			}

			// Iterate over the fields and make sure that a property descriptors exists for each
			// one of them.
			//
			for ( int i = 0; i < fieldsCount; i++ )
			{
				Field field = this._fields[i];

				if ( field.BindingType == BindingType.UseNameBinding )
				{
					if ( !assumeFieldMatch || field.AutoGenerated )
					{
						PropertyDescriptor pd = pdc.Find( field.Name, false );

						// Make sure there is a corresponding property descriptor.
						//
						if ( null == pd )
						{
							if ( null != errorLog )
								this.UpdateFieldMatchErrorLog( errorLog, string.Format( "There was no property found with a name of: '{0}'. Note: name matching is case sensitive.", field.Name ) );
							return false;
						}

						// Check to make sure that the type is assignable to the property type.
						//
						Type fieldType = field.DataType;

						if ( null != fieldType )
						{
							if ( totalpdsCount == 1 && !ignoreAutoGenerateFlag && pd is ValuePropertyDescriptor
								&& fieldType == typeof( object ) && null != listObject && listObject.GetType( ) != typeof( object ) )
							{
								if ( null != errorLog )
									this.UpdateFieldMatchErrorLog( errorLog, string.Format( "Field: '{0}' uses a special ValuePropertyDescriptor which is incompatible with this object.", field.Name ) );
								return false;
							}

							if ( !( pd.PropertyType == fieldType ) && !fieldType.IsAssignableFrom( pd.PropertyType ) )
							{
								if ( null != errorLog )
									this.UpdateFieldMatchErrorLog( errorLog, string.Format( "Field: '{0}' has a DataType of '{1}' which is not assignable from property type: '{2}'.", field.Name, fieldType, pd.PropertyType ) );
								return false;
							}
						}
					}
				}
			}

			return true;
		}

        private void UpdateFieldMatchErrorLog( StringBuilder errorLog, string reason )
        {
            errorLog.Append( Environment.NewLine );
            errorLog.AppendFormat( "Fieldlayout: '{0}' was not matched because of the following reason:", this );
            errorLog.Append( Environment.NewLine );
            errorLog.Append( "\t" );
            errorLog.AppendFormat( reason );
        }

        internal void OnAddedToCollection( )
		{
			if ( null != _templateDataRecordCache )
				_templateDataRecordCache.ReleaseCache( );

			this._wasRemovedFromCollection = false;

			if ( null != this._presenter && this._isdefault )
				this._presenter.DefaultFieldLayoutExplicit = this;
		}

		internal void OnClonedForExport( FieldLayout sourceFieldLayout )
		{
			this._areTreeFieldMappingsDirty = sourceFieldLayout.IsTreeView;
		}

		internal void OnFieldItemCollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
		{
			// Don't synchronize the ungrouped fields area.
			//
			FieldItemCollection fieldItems = sender as FieldItemCollection;
			if ( null != fieldItems && fieldItems.ParentGroup is PlaceholderFieldGroup )
				return;

			if ( this.SynchronizeFieldsFromFieldItems( e ) )
				this.InvalidateGeneratedStylesAsnyc( true, true );
		}

		internal void OnRemovedFromCollection( )
		{
			// Remove template data records if there's any in the presenter.
			//
			if ( null != this._templateDataRecord )
			{
				RecordCollectionBase recordCollection = this._presenter.FieldLayouts.TemplateDataRecords;
				int index = recordCollection.IndexOf( this._templateDataRecord );

				if ( index >= 0 )
					recordCollection.RemoveAt( index );

				this._templateDataRecord = null;
			}

			if ( null != this._templateGroupByRecord )
			{
				RecordCollectionBase recordCollection = this._presenter.FieldLayouts.TemplateGroupByRecords;
				int index = recordCollection.IndexOf( this._templateGroupByRecord );

				if ( index >= 0 )
					recordCollection.RemoveAt( index );

				this._templateGroupByRecord = null;
			}

			if ( null != this._templateDataRecordCache )
				this._templateDataRecordCache.OnFieldLayoutRemoved( );

			this._wasRemovedFromCollection = true;
		}

		internal void OnCurrentViewChanged( bool formatSettingsChanged )
		{
			// Clear the cached tree field.
			//
			this.ClearCachedTreeField( );

			// All cached information involving alignment field layout is no longer valid. Clear
			// it.
			//
			this.AlignmentFieldLayout = null;
			this._fieldMap = null;
			this._placeholderFields = null;
			this._cachedIsEmptyCellCollapsingSupportedByView = null;

			this._cachedCellPresentation = null;
			this._cachedIsHorizontal = null;
			this.DirtyFixedState( );

			if ( null != this._fields )
			{
				foreach ( Field field in this._fields )
					field.MappedTreeField = null;

				foreach ( FieldItem fieldItem in this.FieldItems.GetFieldItems( true, true, true ) )
				{
					fieldItem.OnCurrentViewChanged( formatSettingsChanged );
					fieldItem.DirtyCellContentAlignmentCache( );
				}
			}
		}

		internal void OnDataRecordLoaded()
		{
			if (!this._initialRecordLoaded)
			{
				this._initialRecordLoaded = true;

				if (null != this._presenter)
				{
					_presenter.BumpGroupByAreaStyleVersion( );

					if ( ! this._hasBeenInitializedAfterDataSourceChange && this._isInitialized && null != this._styleGenerator )
						this._hasBeenInitializedAfterDataSourceChange = true;
				}
			}
		}

		internal void OnDataSourceChanged()
		{
			this._initialRecordLoaded = false;
			this._maxRecordManagerDepth = -1;

			this.AutoSizeInfo.HasViewableRecordFields = false;
			this.AutoSizeInfo.HasRecordsInViewFields = false;

			// When the data source changes, reset the flag so that things like the unbound fields
			// and the templates get re-initialized when the first record is encountered in the new
			// record collections.
			//
			if ( this._hasBeenInitializedAfterDataSourceChange )
			{
				this._hasBeenInitializedAfterDataSourceChange = false;

				// Since we are regenerating, we also need to rebuild the fields collection. Clear the
				// SkippedRecordsCount.
				// 
				this.Fields.RecordsThatSkippedINPC = 0;
			}
		}

		/// <summary>
		/// This method gets called when fields are added and removed.
		/// </summary>
		internal void OnFieldAddedToCollection( Field field )
		{
			// When a group-by field gets added after initialization, we need to clear the sorted
			// fields cached on the presenter and sort all over again. Otherwise rows will be added
			// and expanded without applying groupbys.
			// 
			if ( this._isInitialized && null != this._presenter 
				&& ! this._presenter.IsReportControl && ! this._presenter.IsExportControl )
			{
				if ( null != this._sortedFields && this._sortedFields.CountOfGroupByFields > 0
					&& field.IsGroupBy )
				{
					this._presenter.BumpOverallSortVersion( );
				}
			}
		}

		internal void OnFieldAddedRemovedFromCollection( )
		{
			this._areFieldsAutoGenerated = false;

			this.OnLabelChanged( );
		}

		private Field GetFieldFromMappedField( string fieldName )
		{
			if ( null != _fieldMap && null != _alignmentFieldLayout )
			{
				Field alignmentField = GridUtilities.GetField( _alignmentFieldLayout.Fields, fieldName, false );
				if ( null != alignmentField )
					return GetFieldFromMappedField( alignmentField ) as Field;
			}

			return null;
		}

		internal FieldItem GetFieldFromMappedField( FieldItem mappedField )
		{
			FieldItem field = null;

			if ( null != _fieldMap )
				_fieldMap.TryGetValue( mappedField, out field );

			return field;
		}

		internal void OnFieldIsUnboundChanged( Field field )
		{
			if ( this._isInFieldInitialization || this._isUnboundFieldTranitionPending || false == this._isInitialized )
				return;

			DataPresenterBase presenter = this.DataPresenter;

			if ( null == presenter )
				return;

			this._isUnboundFieldTranitionPending = true;

			presenter.Dispatcher.BeginInvoke( new Action( delegate( )
			{
				this._isUnboundFieldTranitionPending = false;

				// Fire the collection changed event - this will cause the record filters, etc to refresh
				this.OnFieldCollectionChanged( this.Fields, GridUtilities.NotifyCollectionChangedEventArgs_Reset );
				// Reset the layout etc
				this.Fields.OnFieldIsUnboundChanged( );
			} ) );
		}

		/// <summary>
		/// This method gets called when fields get removed.
		/// </summary>
		internal void OnFieldRemovedFromCollection( Field field )
		{
			if ( null != this._presenter )
			{
				Cell currentActiveCell = _presenter.ActiveCell;

				if ( null != currentActiveCell && currentActiveCell.Field == field )
				{
					if ( currentActiveCell.IsInEditMode )
						currentActiveCell.EndEditMode( false, true );

					// Cannot validate at this point because the field is in the process of getting
					// removed and it's still in the fields collection.
					//
					this._presenter.Dispatcher.BeginInvoke( new GridUtilities.MethodDelegate( this.VerifyActiveCell ) );
				}

				// Remove references to the deleted Fields from the Selected and CurrentFields collections.
				//
				// --------------------------------------------------------------------------
				SelectedCellCollection selectedCellCollection = this._presenter.SelectedItems.Cells;
				int selCellsCount = selectedCellCollection.Count;

				for ( int i = selCellsCount - 1; i >= 0; i-- )
				{
					if ( field == selectedCellCollection[i].Field )
						selectedCellCollection.RemoveAt( i );
				}

				SelectedFieldCollection selectedFields = this._presenter.SelectedItems.Fields;
				int selFieldIndex = selectedFields.IndexOf( field );
				if ( selFieldIndex >= 0 )
					selectedFields.RemoveAt( selFieldIndex );
				// --------------------------------------------------------------------------
			}
		}

		// Gets called when a field's Converter property changes.
		// 
		internal void OnFieldConverterChanged( Field field )
		{
			if ( !_areFieldsInitialized
				|| !_hasBeenInitializedAfterDataSourceChange
				|| _isInFieldInitialization
                || field.VisibilityResolved == Visibility.Collapsed )    // Don't bother refreshing if the field isn't visible
			{
				return;
			}

			if ( null == _pendingFieldsToRefresh )
				_pendingFieldsToRefresh = new HashSet( );

			int prevCount = _pendingFieldsToRefresh.Count;

			_pendingFieldsToRefresh.Add( field );

			// Don't dispatch an invocation to refresh the fields for every field that gets invalidated.
			int curCount = _pendingFieldsToRefresh.Count;

			if ( 1 == curCount && curCount != prevCount )
				Dispatcher.BeginInvoke( DispatcherPriority.Normal, new GridUtilities.MethodDelegate( this.ProcessPendingFieldsToRefresh ) );
		}

		internal void OnFieldVisibilityChanged( FieldItem field )
		{
			// Only delay the refresh of styles and templates.
			this.InvalidateGeneratedStylesAsnyc( false, false, true);
		}

		internal void OnHasBoundFieldsChanged()
		{
			this.RaisePropertyChangedEvent("HasBoundFields");
		}

		internal void OnLabelChanged( )
		{
			if ( null == this._presenter || ! this.IsTreeView )
				return;

			if ( ! this.IsInitialized )
				return;

			// When the label changes in the tree view then re-evaluate the mappings and update them.
			// 
			this.ProcessLabelChangeInTreeViewAsync( );

			if ( this.IsDefault )
			{
				foreach ( FieldLayout fl in this._presenter.FieldLayouts )
				{
					if ( fl != this )
						fl.ProcessLabelChangeInTreeViewAsync( );
				}
			}
		}

		#region PropertyDescriptorChange Event Handlers

		internal void OnPropertyDescriptorAdded( PropertyDescriptor propertyDescriptor, PropertyDescriptorProvider provider )
		{
			if ( !this.IsProviderCached( provider ) )
				return;

			this.PropertyDescriptorAddedHelper( propertyDescriptor, provider, AutoGenerateFieldsResolved, true );
		}

		internal void OnPropertyDescriptorChanged( PropertyDescriptor propertyDescriptor, PropertyDescriptorProvider provider )
		{
			if ( !this.IsProviderCached( provider ) )
				return;

			this.PropertyDescriptorChangedHelper( propertyDescriptor, provider, false, true );
		}

		internal void OnPropertyDescriptorDeleted( PropertyDescriptor propertyDescriptor, PropertyDescriptorProvider provider )
		{
			if ( !this.IsProviderCached( provider ) )
				return;

			this.PropertyDescriptorChangedHelper( propertyDescriptor, provider, true, true );
		}

		internal void OnProviderPropertyDescriptorsChanged( PropertyDescriptorsChangedEventArgs e )
		{
			PropertyDescriptorProvider provider = e.Provider;

			if ( !this.IsProviderCached( provider ) )
				return;

			bool fieldImpacted = false;

			// Handle removed properties.
			//
			if ( null != e.PropertiesRemoved && e.PropertiesRemoved.Length > 0 )
			{
				foreach ( PropertyDescriptor prop in e.PropertiesRemoved )
				{
					this.PropertyDescriptorChangedHelper( prop, provider, true, false );
					fieldImpacted = true;
				}
			}

			// Handle changed properties.
			//
			if ( null != e.PropertiesChanged && e.PropertiesChanged.Length > 0 )
			{
				foreach ( PropertyDescriptor prop in e.PropertiesChanged )
				{
					this.PropertyDescriptorChangedHelper( prop, provider, false, false );
					fieldImpacted = true;
				}
			}

			// Handle added properties.
			//
			bool autoGenerateFields = this.AutoGenerateFieldsResolved;
			if ( null != e.PropertiesAdded && e.PropertiesAdded.Length > 0 )
			{
				foreach ( PropertyDescriptor prop in e.PropertiesAdded )
				{
					this.PropertyDescriptorAddedHelper( prop, e.Provider, autoGenerateFields, false );
					fieldImpacted = true;
				}
			}

			// Regenerate templates.
			// 
			if ( fieldImpacted )
			{
                PostDelayedInvalidation(true);
			}
		}

		#endregion // PropertyDescriptorChange Event Handlers 

		internal void OnTemplatesGenerated( )
		{
			// Clear cachced values when templates are generated so that the new values can
			// be computed.
			//
			this._hasStarFieldsX = this._hasStarFieldsY = null;

			this.DirtyFixedState( );

			this.BumpLayoutManagerVersion( );

			foreach ( FieldItem fieldItem in this.FieldItems.GetFieldItems( true, true, true ) )
				fieldItem.OnFieldLayoutTemplatesGenerated( );

			this.VerifyAutoFitSettings( true );
		}

		#endregion // Internal Methods
	}

	#endregion // FieldLayout Class
}
