using System;
using System.Collections.Specialized;
using Infragistics.Windows.Helpers;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Internal;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.DataPresenter.Internal;
using System.Windows.Threading;
using System.Collections;

namespace Infragistics.Windows.DataPresenter
{
	public partial class FieldLayout : DependencyObjectNotifier
    {
        #region OnAlignmentFieldLayoutPropertyChanged

        private void OnAlignmentFieldLayoutPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "GridColumnWidthVersion":
                    this.BumpLayoutItemVersion();
                    break;
                case "LayoutManagerVersion":
                    this.DirtyFixedState();
                    break;
                case "SortVersion":
                    this.SynchronizeSortedFields();
                    break;
                case "SpecialRecordsVersion":
                    this.SynchronizeSummaryDefinitions();
                    break;
            }
        }
        #endregion //OnAlignmentFieldLayoutPropertyChanged

        #region FieldCollectionChanged				
     
        private void OnFieldCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
			this.SynchronizeFieldItemsFromFields(e);

			this.OnFieldCollectionChanged(e.Action == NotifyCollectionChangedAction.Reset, ((FieldCollection)sender).Count > 0);
        }

        private void OnFieldCollectionChanged(bool isReset = true, bool hasFields = true)
        {
			// Clear this out since processing the change may cause the Fields to
			// change again while another notification is pending.
			//
			this._fieldCollectionChangePending = null;

            this._hasUnboundFieldsWithoutBindings = null;

            // delay updating AreFieldsInitialized if we are in that process
            if (_isInFieldInitialization)
                return;

			// Only reset the AreFieldsInitialized flag when the change is a reset
			// or there are no fields, and the field layout is not being cloned.
			//
			if (DataPresenterExportControlBase.FieldLayoutBeingCloned == null && (!hasFields || isReset))
				this._areFieldsInitialized = false;
            
            this.DirtyFixedState();

			// Clear the cache but don't bump it as it will involve invalidating
			// cell-related settings.
			//
			this.TemplateDataRecordCache.BumpCacheVersion(true);

			if (this._presenter != null && this._presenter.IsInitialized)
            {
				this.InvalidateGeneratedStylesAsnyc(true, isReset);

				// Fields collection has changed so notify the calc adapter
				GridUtilities.NotifyCalcAdapter(this._presenter, this, "Fields", null);
			}
        }
        #endregion //FieldCollectionChanged

        #region HandleCustomFilterDialogClosed
        private void OnCustomFilterDialogClosed(ToolWindow toolWindow, bool? dialogResult)
        {
            // Remove the Resources from the ToolWindow to prevent leaks.
            toolWindow.Resources = null;

            if (this._presenter != null && this._presenter.IsKeyboardFocusWithin)
            {
                DependencyObject scope = FocusManager.GetFocusScope(this._presenter);
                FrameworkElement fe = FocusManager.GetFocusedElement(scope) as FrameworkElement;

                if (fe != null)
                {
                    LabelPresenter lp = Utilities.GetAncestorFromType(fe, typeof(LabelPresenter), true, this._presenter) as LabelPresenter;
                    if (lp != null && lp.DataPresenter == this._presenter)
                    {
                        Record activeRecord = this._presenter.ActiveRecord;
                        RecordPresenter rp = activeRecord != null ?
                            activeRecord.AssociatedRecordPresenter :
                            null;

                        if (rp != null)
                            rp.Focus();
                        else
                            this._presenter.Focus();
                    }
                }
            }
        }
        #endregion //HandleCustomFilterDialogClosed

        #region OnNewFieldLayoutSettings
        private void OnNewFieldLayoutSettings()
        {
            if (this._settings != null)
            {
                this._settings.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnSettingsPropertyChanged);

                // push any changed to the DataContext
                if (this._settings.HasFieldBinding)
                {
                    DataPresenterBase dpb = this.DataPresenter;

                    if (dpb != null)
                        this._settings.SetCurrentValue(DataContextProperty, this.DataContext);
                }
            }
        }
        #endregion //OnNewFieldLayoutSettings

        #region OnNewFieldSettings
        private void OnNewFieldSettings()
        {
            if (_cachedFieldSettings != null)
            {
                _cachedFieldSettings.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnFieldSettingsPropertyChanged);
                // push any changed to the DataContext
                if (_cachedFieldSettings.HasFieldBinding)
                {
                    DataPresenterBase dpb = this.DataPresenter;
                    if (dpb != null)
                        this._cachedFieldSettings.SetCurrentValue(DataContextProperty, this.DataContext);
                }
            }

        }
        #endregion //OnNewFieldSettings					
	
        #region OnSettingsPropertyChanged

        private void OnSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DataPresenterBase dataPresenter = this.DataPresenter;

            ProcessFieldLayoutSettingsPropertyChanged(e, _settings, this, dataPresenter != null, this, dataPresenter);
        }
        #endregion //OnSettingsPropertyChanged	
    
        #region PostDelayedInvalidation

        internal void PostDelayedInvalidation(bool invalidateTemplates = true)
        {
            if (_presenter != null && !_isInFieldInitialization)
                this._presenter.InvalidateGeneratedStylesAsync(invalidateTemplates);
        }
        #endregion //PostDelayedInvalidation	
    
        #region ProcessLabelChangeInTreeViewAsync

        private void ProcessLabelChangeInTreeViewAsync()
        {
            this.ClearCachedTreeField();

            if (this._fieldCollectionChangePending == null)
            {
                this._fieldCollectionChangePending = Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                {
                    this.ClearCachedTreeField();

                    this.OnFieldCollectionChanged();
                }));
            }
        }
        #endregion //ProcessLabelChangeInTreeViewAsync	
    
        #region ProcessPendingFieldsToRefresh

        private void ProcessPendingFieldsToRefresh()
        {
            List<Field> fields = new List<Field>(); 
            
            foreach(Field field in this._pendingFieldsToRefresh )
                fields.Add( field );

            this._pendingFieldsToRefresh = null;

            DataPresenterBase dpb = this.DataPresenter;
            if (dpb == null)
                return;

            Record[] recordsInView = dpb.GetRecordsInView(true);
            
            HashSet dataRecords = new HashSet();

            foreach (Record record in recordsInView)
            {
                DataRecord dr = record as DataRecord;

                if (dr  != null && dr.FieldLayout == this)
                    dataRecords.Add(dr);
            }
            

            DataRecord activeDataRecord = dpb.ActiveRecordInternal as DataRecord;

            if ( activeDataRecord != null &&
                 activeDataRecord.AssociatedRecordPresenter != null &&
                 activeDataRecord.FieldLayout == this)
            {
                dataRecords.Add(activeDataRecord);
            }

            foreach (DataRecord dr in dataRecords)
            {
                dr.RefreshCellValues(fields, true);
            }

            this.BumpRecordFilterVersion();

            if (this._summaryDefinitions != null)
                this._summaryDefinitions.BumpDataVersion();

        }
        #endregion //ProcessPendingFieldsToRefresh

        #region PropertyDescriptorsChangedHandler

        #region ProcessPropertyDescriptorsChanged
        
        private void ProcessPropertyDescriptorsChanged(PropertyDescriptorProvider provider, bool postInvalidation)
		{
			// Only do this if the AutoGenerate property was not false
			if (!this.AutoGenerateFieldsResolved)
				return;

            FieldCollection fields = this.Fields;

			#region Create dictionary of property descriptors
			
			// Loop over the property descriptors in this provider and add each one to
			// a dictionary that we will use while doing the compares below
			Dictionary<string, PropertyDescriptor> dict = new Dictionary<string, PropertyDescriptor>();

			foreach (PropertyDescriptor pd in provider.GetProperties())
			{
				dict[pd.Name] = pd;
			}
			#endregion //Create dictionary of property descriptors

			#region Init. collections used by the first part of the cleanup logic

			// Create a dictionary of fields indexed by name
			Dictionary<string, Field> fieldDict = new Dictionary<string,Field>();

			// Create a list of fields to delete later
			List<Field> listDelete = new List<Field>();

			int autoGeneratedFieldCount = 0;

			#endregion //Init. collections used by the first part of the cleanup logic

			#region processing pass 1

			// first pass thru either update or mark a field for deletion.
			foreach (Field fld in fields)
			{
				if (fld.BindingType != BindingType.UseNameBinding)
					continue;

				// see if the property still exists under the source we are dirtying
				PropertyDescriptor pd = null;

				// get the property descriptor off the dictionary
				if (dict.TryGetValue(fld.Name, out pd))
				{
					fld.OnPropertyDescriptorChanged(pd, provider);

					fieldDict[fld.Name] = fld;

					// Increment the count only if the field is still auto-generated.
					//
					if (fld.AutoGenerated)
						autoGeneratedFieldCount++;
				}
				// if the prop. descriptor was bad then mark the field for deletion
				else
				{
					// add it to the delete list
					listDelete.Add(fld);
				}	
			}
			#endregion //processing pass 1

			#region processing pass 2 - add new fields

			// second pass thru finds new PD fields and adds them.
			// We should only go upto MaxFieldsToAutoGenerate.
			// 
			if (autoGeneratedFieldCount <= this.MaxFieldsToAutoGenerateResolved)
			{
				foreach (KeyValuePair<string, PropertyDescriptor> kvp in dict)
				{
					if (!fieldDict.ContainsKey(kvp.Key))
					{
						this.OnPropertyDescriptorAdded(kvp.Value, provider);
						autoGeneratedFieldCount++;

						if (autoGeneratedFieldCount > this.MaxFieldsToAutoGenerateResolved)
						{
							break;
						}
					}
				}
			}
			#endregion //processing pass 2


			#region Delete propertyDescriptors fields that no longer exist

			// delete any fields that are no longer found in the provider
			foreach (Field fld in listDelete)
			{
				fields.Remove(fld);
			}
			#endregion //Delete propertyDescriptors fields that no longer exist
		}
		#endregion //ProcessPropertyDescriptorsChanged
		
        #endregion //PropertyDescriptorsChangedHandler



        #region RefreshMatchingField

        internal void PropertyDescriptorAddedHelper(PropertyDescriptor propertyDescriptor,
            PropertyDescriptorProvider provider,
            bool autoGenerate,
            bool postInvalidation)
        {
            Field field = this.Fields.GetFieldFromPropertyDescriptor(propertyDescriptor);

            if (field != null)
            {
                PropertyDescriptorChangedHelper(propertyDescriptor, provider, false, postInvalidation);
                return;
            }

            if (autoGenerate == false)
                return;

            // validate the collection has an appropriate type
            Type propertyType = propertyDescriptor.PropertyType;

            if (propertyType != null)
            {
                Type dataType = CoreUtilities.GetUnderlyingType(propertyType);

                if (dataType != typeof(string) && typeof(System.Collections.IEnumerable).IsAssignableFrom(dataType))
                {
                    PropertyDescriptorCollection properties = provider.GetProperties();

                    if (!properties.Contains(propertyDescriptor))
                        return;
                }
            }

            // define the collection of fields to start with
            Field[] fields = new Field[0];
            int startSlotIndex = 0;

            this.InitializeFieldHelper(propertyDescriptor, provider.Source, fields, true, ref startSlotIndex);

            if (postInvalidation)
                this.PostDelayedInvalidation(true);
        }

        private void PropertyDescriptorChangedHelper(PropertyDescriptor propertyDescriptor,
            PropertyDescriptorProvider provider,
            bool deleted,
            bool postInvalidation)
        {
            bool foundInOtherProvider = false;

            // a null property descriptor means the whole set of properties changed
            if (null == propertyDescriptor)
            {
                this.ProcessPropertyDescriptorsChanged(provider, postInvalidation);
                return;
            }

            // Get the field matching this propertyDescriptor
            Field field = this.Fields.GetFieldFromPropertyDescriptor(propertyDescriptor);

            if (field == null)
                return;

            bool needsToBeChanged = false;

            // If this is not a delete then see if our datatype needs to be changed to
            // accomodate the descriptor
            if (deleted == false)
            {
                Type dataType = field != null ? field.DataType : null;

                needsToBeChanged = dataType != null && dataType != typeof(object) && dataType != propertyDescriptor.PropertyType;
            }

            // iterate over the weakreferences in REVERSE order since we could remove the item while we are looping
            for (int i = _propertyDescriptorProviders.Count - 1; i >= 0; i--)
            {
                WeakReference wr = _propertyDescriptorProviders[i];

                LayoutPropertyDescriptorProvider layoutProvider = CoreUtilities.GetWeakReferenceTargetSafe(wr) as LayoutPropertyDescriptorProvider;

                // if we can't get a strong reference to the provider object
                // then remove it from the list so we don't bother doing it
                // in the next call
                if (layoutProvider == null)
                    _propertyDescriptorProviders.RemoveAt(i);
                else if ( layoutProvider.Provider == provider )
                {
                    layoutProvider.Dirty();

                    // only auto-generated fields are removed when their property is deleted
                    if (deleted && (field == null || !field.AutoGenerated))
                        return;
                }
                else if (field != null && field.AutoGenerated)
                {
                    // Check to see if a different provider also describes this field
                    FieldDescriptor descriptor = layoutProvider.GetFieldDescriptor(field);

                    if (descriptor != null)
                    {
                        foundInOtherProvider = true;
                        break;
                    }
                }
            }

            if ( deleted )
            {
                // if the field was not found in another provider then remove it from the collection
                if (foundInOtherProvider == false)
                {
                    this.Fields.Remove(field);
                }

                this.PostDelayedInvalidation(true);
            }
            else
            {
                // if the data type changed and another provider still uses the field
                // then add a clone for this provider
                if ( needsToBeChanged && foundInOtherProvider )
                {
                    Field cloneField = (Field)field.Clone(true);
                    cloneField.IsPrimary = false;
                    cloneField.OnPropertyDescriptorChanged( propertyDescriptor, provider );
                    this.Fields.Add( cloneField );
                }
                else
                {
                    field.OnPropertyDescriptorChanged( propertyDescriptor, provider );

                    // bump the appropriate version properties
                    field.BumpPropertyDescriptorVersion();
                }

                if (postInvalidation)
                    this.PostDelayedInvalidation(true);
            }
        }

        private int ReslotFieldInFieldsCollection(int insertAt, Field fld)
        {
            // Check for an existing field in the destination collection
            int slotIndex = fld.Index;

            // If the field already exists in the Fields collection
            // then remove it and its FieldItem entry in the destination collection
            if (slotIndex >= 0)
            {
                this.Fields.RemoveAt(slotIndex);

                slotIndex = this.FieldItems.IndexOf(fld);

                if (slotIndex >= 0)
                    this.FieldItems.RemoveAt(slotIndex);

                // set insertAt to -1 so we force insertion at the proper index
                insertAt = -1;
            }

            // Call the field index lookup helper method to get the proper insertion
            // index
            if (insertAt < 0)
                insertAt = this.FindFieldInsertionIndex(fld);

            this.Fields.Insert(insertAt, fld);
            return ++insertAt;
        }						
    
        #endregion //RefreshMatchingField

        #region ResolveAutoFit

        // Static helper method to compute the AutoFit state for the specified FieldLayout
        private static AutoFitState ResolveAutoFit(FieldLayout fl)
        {
            DataPresenterBase dp = fl._presenter;

            // if we don't have a presenter then return the autofit as none
            if (dp == null)
                return AutoFitState.None;

            AutoFitState autoFit = AutoFitState.None;
            ViewBase currentView = dp.CurrentViewInternal;

            // If the FieldLayout's mode is not set then use the DataPresenter's AutoFit.
            AutoFitMode autoFitMode = fl.AutoFitModeResolved;

            if (autoFitMode == AutoFitMode.None)
            {
                if (dp.AutoFitResolved)
                {
                    autoFit = AutoFitState.WidthAndHeight;
                }
                else if (dp.AutoFit.HasValue == false)
                {
                    // if AutoFit is not set then treat the FieldLayout as AutoFitMode.OnlyWithVisibleStarFields
                    // otherwise never autofit
                    autoFitMode = AutoFitMode.OnlyWithVisibleStarFields;
                }
                else
                    autoFitMode = AutoFitMode.Never;
            }

            switch (autoFitMode)
            {
                case AutoFitMode.OnlyWithVisibleStarFields:
                    if (fl.HasStarFields(true))
                        autoFit |= AutoFitState.Width;

                    if (fl.HasStarFields(false))
                        autoFit |= AutoFitState.Height;
                    break;
                case AutoFitMode.Never:
                    autoFit = AutoFitState.None;
                    break;
                case AutoFitMode.Always:
                case AutoFitMode.ExtendLastField:
                    autoFit = AutoFitState.WidthAndHeight;
                    break;
            }

            // make sure we only return the autofit states
            // that the current view supports
            if (currentView.IsAutoFitWidthSupported == false)
                autoFit &= (~AutoFitState.Width);

            if (currentView.IsAutoFitHeightSupported == false)
                autoFit &= (~AutoFitState.Height);

            return autoFit;
        } 
        #endregion //ResolveAutoFit


        #region SlotNewFieldInGroup

        private void SlotNewFieldInGroup(Field fld)
		{
			int index = fld.Index;

			if (index == 0)
				this.FieldItems.Insert(0, fld);
			else
			if ( index >= this.Fields.Count - 1)
				this.FieldItems.Add(fld);
			else
			{
				Field nextField = this.Fields[ index + 1 ];

				int nextFieldIndex = nextField.IndexInParentGroup;

				FieldItemCollection parent = nextField.ParentCollection;

				if ( parent != null )
					parent.Insert(nextFieldIndex, fld);
			}
		}
        #endregion //SlotNewFieldInGroup

        #region SynchronizeFieldItemsFromFields

        private void SynchronizeFieldItemsFromFields(NotifyCollectionChangedEventArgs e)
		{
            // See if we are already maintaining the collections so we can skip this method
            if (this._isSynchronizingFields)
                return;

			// If we're cloning the field layout then defer the synchronization until after
			// the fields are set so that the new items are placed into the field item 
			// collection in the proper order.
			//
			if (DataPresenterExportControlBase.FieldLayoutBeingCloned != null && !this._areFieldsInitialized)
				return;

			// Since fields manipulation can happen in the LayoutInitialized event handlers
			// make sure we are at least that far in initialization before doing
			// the fields synchronization
			if (_isInFieldInitialization && !_fieldLayoutInitializedEventRaised)
				return;

			bool changeProcessed = true;

			switch ( e.Action )
			{
				case NotifyCollectionChangedAction.Add:

					if (e.NewItems != null)
					{
						changeProcessed = false;

						this._isSynchronizingFields = true;

						foreach (object item in e.NewItems)
						{
							Field fld = item as Field;

							if (fld != null)
							{
								this.SlotNewFieldInGroup(fld);
							}
						}

						this._isSynchronizingFields = false;
					}
					break;
				case NotifyCollectionChangedAction.Remove:

					if (e.OldItems != null)
					{
						changeProcessed = false;

						this._isSynchronizingFields = true;
						
						foreach (object item in e.OldItems)
						{
							Field fld = item as Field;

							if (fld != null)
							{
								FieldItemCollection groupChildren = fld.ParentCollection;
								groupChildren.Remove(fld);
							}
						}

						this._isSynchronizingFields = false;
					}
					break;
				case NotifyCollectionChangedAction.Move:
					
					if (this._fieldItems != null && 
						!this._fieldItems.HasGroups &&
						e.OldItems != null )
					{
						changeProcessed = false;

						this._isSynchronizingFields = true;
						
						foreach (object item in e.OldItems)
						{
							Field fld = item as Field;

							if (fld != null && this._fieldItems == fld.ParentCollection)
								this._fieldItems.Move(fld.IndexInParentGroup, e.NewStartingIndex);
						}

						this._isSynchronizingFields = false;
					}
					break;
			}

			if (changeProcessed)
			{
				this._isSynchronizingFields = true;

				// Get a list of just the real fields from the fieldItems collection
				List<FieldItem> fieldItems = new List<FieldItem>(this._fieldItems.GetFieldItems(true, false, true));
				List<Field> fields = new List<Field>(this.Fields);

				// Create a hashset to capture the Field objects for fast lookup
				HashSet<FieldItem> fieldSet = new HashSet<FieldItem>(fields);

				// First delete any FieldItems that aren't in the Fields collection
				for (int i = fieldItems.Count - 1; i >= 0; i--)
				{
					FieldItem item = fieldItems[i];

					if (!fieldSet.Contains(item))
					{
						FieldItemCollection parent = item.ParentCollection;

						if (null != parent)
						{
							int itemIndex = item.IndexInParentGroup;
							if (itemIndex >= 0)
								parent.RemoveAt(itemIndex);
						}

						fieldItems.RemoveAt(i);
					}
				}

				// Create another hashset to capture the remaining fields in the list
				HashSet<FieldItem> tempSet = new HashSet<FieldItem>(fieldItems);

				int fCount = fields.Count;

				// Sync any new fields between the two collections
				if (fCount > fieldItems.Count)
				{
					for (int i = 0; i < fCount; i++)
					{
						Field field = fields[i];

						if (field != null && !tempSet.Contains(field))
						{
							// Slot the field in the FieldItems based on its
							// position in the Fields collection
							this.SlotNewFieldInGroup(field);
						}
					}
				}

				// Use a helper method to synchronize the order of the two collections
				this.Fields.SynchronizeOrder(fields);

				this._isSynchronizingFields = false;
			}

			if ( this.IsInitialized )
				this.VerifyRootFieldItems();
		}
		#endregion //SynchronizeFieldItemsFromFields	

		// Returns whether the change was processed.
		//
		#region SynchronizeFieldsFromFieldItems
		private bool SynchronizeFieldsFromFieldItems(NotifyCollectionChangedEventArgs e)
		{
			if (this._isSynchronizingFields)
				return false;

			// If we're cloning the field layout then defer the synchronization until after
			// the fields are set so that the new items are placed into the field item 
			// collection in the proper order.
			//
			if (DataPresenterExportControlBase.FieldLayoutBeingCloned != null && !this._areFieldsInitialized)
				return false;

			// Since fields manipulation can happen in the LayoutInitialized event handlers
			// make sure we are at least that far in initialization before doing
			// the fields synchronization
			if (_isInFieldInitialization && !_fieldLayoutInitializedEventRaised)
				return false;

 			bool changeProcessed = true;

			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					if (e.NewItems != null)
					{
						changeProcessed = false;

						this._isSynchronizingFields = true;
						int insertAt = -1;

						foreach (object item in e.NewItems)
						{
							Field fld = item as Field;

							if (fld != null)
							{
								insertAt = this.ReslotFieldInFieldsCollection(insertAt, fld);

							}
							else
							{
								FieldGroup fg = item as FieldGroup;

								foreach (FieldItem fi in fg.Children.GetFieldItems(true, false, true))
								{
									fld = fi as Field;

									if (fld != null)
									{
										insertAt = this.ReslotFieldInFieldsCollection(insertAt, fld);
									}
								}
							}
						}

						this._isSynchronizingFields = false;
					}
					break;

				case NotifyCollectionChangedAction.Remove:
					
					if (e.OldItems != null)
					{
						changeProcessed = false;

						this._isSynchronizingFields = true;
						
						foreach (object item in e.OldItems)
						{
							Field fld = item as Field;

							if (fld != null)
							{
								int fldIndex = fld.Index;

								if ( fldIndex >= 0 )
									this.Fields.RemoveAt(fldIndex);
							}
							else
							{
								FieldGroup fg = item as FieldGroup;

								foreach (FieldItem fi in fg.Children.GetFieldItems(true, false, true))
								{
									fld = fi as Field;

									if (fld != null)
									{
										int fldIndex = fld.Index;

										if ( fldIndex >= 0 )
											this.Fields.RemoveAt(fldIndex);
									}
								}
							}
						}

						this._isSynchronizingFields = false;
					}
					break;
			}

			if (changeProcessed)
			{
				this._isSynchronizingFields = true;

				// Get a list of just the real fields from the fieldItems collection
				List<Field> fields = new List<Field>(this.Fields);
				List<FieldItem> fieldItems = new List<FieldItem>(this._fieldItems.GetFieldItems(true, false, true));
				
				// Create a hashset to capture the FieldItem objects for fast lookup
				HashSet<FieldItem> fieldSet = new HashSet<FieldItem>(fieldItems);

				// First delete any Fields that aren't in the FieldItems collection
				for (int i = fields.Count - 1; i >= 0; i--)
				{
					Field field = fields[i];

					if (!fieldSet.Contains(field))
					{
						this.Fields.RemoveAt(i);
					}
				}

				// Create another hashset to capture the remaining fields in the list
				HashSet<FieldItem> tempSet = new HashSet<FieldItem>(this.Fields);

				int fiCount = fieldItems.Count;

				// Sync any new fields between the two collections
				if (fiCount > this.Fields.Count)
				{
					for (int i = 0; i < fiCount; i++)
					{
						Field field = fieldItems[i] as Field;

						if (field != null && !tempSet.Contains(field))
						{
							this.Fields.Insert(i, field);
						}
					}
				}

				// Use a helper method to synchronize the order of the two collections
				this.Fields.SynchronizeOrder(fieldItems);

				this._isSynchronizingFields = false;
			}

			if (this.IsInitialized)
				this.VerifyRootFieldItems();

			return true;
		}
        #endregion //SynchronizeFieldsFromFieldItems	
    
        #region SynchronizeSortedFields

        private void SynchronizeSortedFields()
        {
            if ( _alignmentFieldLayout == null )
                return;

            FieldSortDescriptionCollection sortedFields = _alignmentFieldLayout.SortedFields;

            if (sortedFields == null || sortedFields.Count == 0)
            {
                if (_sortedFields != null)
                    _sortedFields.Clear();

                return;
            }

            // To avoid clearing and re-creating the sorted fields every time
            // just check whether the existing entries already match.
            //
            bool isMatch = sortedFields.Count == this.SortedFields.Count;
            if (isMatch)
            {
                for (int i = 0; i < sortedFields.Count; i++)
                {
                    FieldSortDescription source = sortedFields[i];
                    FieldSortDescription target = _sortedFields[i];
                    
                    // direction and whether we are grouping by must match. 
                    if (source.Direction != target.Direction ||
                        source.IsGroupBy != target.IsGroupBy)
                    {
                        isMatch = false;
                        break;
                    }

                    // find the field for the source. use the mapped name
                    // since it may be a different field.
                    Field sourceField = source.Field;
                    if (sourceField == null)
                        sourceField = this.GetFieldFromMappedField(source.FieldName);

                    // see if the mapped field for the target field is the 
                    // same field as the one on the source
                    Field targetField = target.Field;
                    if (targetField == null)
                        targetField = this.GetFieldFromMappedField(target.FieldName);

                    if (targetField == null ||
                        sourceField == null ||
                        sourceField != targetField.MappedTreeField)
                    {
                        isMatch = false;
                        break;
                    }
                }

                if (isMatch)
                    return;
            }

            // it's not a perfect match so we'll clear it and create new
            // based on the mapped fields
            FieldSortDescriptionCollection fscc = this.SortedFields;
            fscc.BeginUpdate();
            fscc.Clear();

            if (_fieldMap != null && _fieldMap.Count > 0)
            {
                foreach (FieldSortDescription sortAction in sortedFields)
                {
                    FieldItem mFieldItem;

                    if (_fieldMap.TryGetValue(sortAction.Field, out mFieldItem) && mFieldItem is Field)
                        fscc.Add(new FieldSortDescription(mFieldItem.Name, sortAction.Direction, sortAction.IsGroupBy));
                }
            }

            fscc.EndUpdate();
        } 
        #endregion //SynchronizeSortedFields



        #region SynchronizeSummaryDefinitions

        private void SynchronizeSummaryDefinitions()
        {
            if (_alignmentFieldLayout == null)
                return;

            // use SummaryDefinitionsIfAllocated since SummaryDefinitions would allocate the collection
            SummaryDefinitionCollection sumDefs = _alignmentFieldLayout.SummaryDefinitionsIfAllocated;

            if (sumDefs == null || sumDefs.Count == 0)
            {
                if (_summaryDefinitions != null)
                    _summaryDefinitions.Clear();

                return;
            }

            SummaryDefinitionCollection siblingSumDefs = this.SummaryDefinitions;

            // To avoid clearing and re-creating the collection every time
            // just check whether the existing definitions already match, 
            // synchronizing the IsVisible state as we go.
            //
            bool isMatch = sumDefs.Count == siblingSumDefs.Count;
            if (isMatch)
            {
                for (int i = 0; i < siblingSumDefs.Count; i++)
                {
                    SummaryDefinition source = sumDefs[i];
                    SummaryDefinition target = siblingSumDefs[i];

                    if (source.Calculator != target.Calculator ||
                        source.Key != target.Key)
                    {
                        isMatch = false;
                        break;
                    }

                    Field mappedSourceField = this.GetFieldFromMappedField(source.SourceFieldName);
                    if (mappedSourceField == null || mappedSourceField.Name != target.SourceFieldName)
                    {
                        isMatch = false;
                        break;
                    }

                    string sourcePos = source.PositionFieldName;
                    string targetPos = target.PositionFieldName;
                    if (sourcePos != targetPos)
                    {
                        if (string.IsNullOrEmpty(sourcePos) || string.IsNullOrEmpty(targetPos))
                        {
                            isMatch = false;
                            break;
                        }

                        Field sourcePosFld = this.GetFieldFromMappedField(sourcePos);
                        Field targetPosFld = this.GetFieldFromMappedField(targetPos);

                        if (sourcePosFld == null ||
                            targetPosFld == null ||
                            sourcePosFld != targetPosFld.MappedTreeField)
                        {
                            isMatch = false;
                            break;
                        }
                    }

                    if (source.IsVisible != target.IsVisible)
                        target.IsVisible = source.IsVisible;
                }
                
                if (isMatch)
                    return;
            }

            // it's not a perfect match so we'll clear it and create new
            // based on the mapped fields
            siblingSumDefs.Clear();

            if (_fieldMap != null && _fieldMap.Count > 0)
            {
                foreach (SummaryDefinition mSumDef in sumDefs)
                {
                    Field mappedSourceField = this.GetFieldFromMappedField(mSumDef.SourceFieldName);
                    if (mappedSourceField != null)
                    {
                        SummaryDefinition sumDef = DataPresenterExportControlBase.CloneHelper(mSumDef, false) as SummaryDefinition;

                        sumDef.SourceFieldName = mappedSourceField.Name;

                        string posFldName = mSumDef.PositionFieldName;
                        if (!string.IsNullOrEmpty(posFldName))
                        {
                            if (posFldName == mappedSourceField.Name)
                            {
                                sumDef.PositionFieldName = mappedSourceField.Name;
                            }
                            else
                            {
                                Field positionField = this.GetFieldFromMappedField(posFldName);
                                if (positionField != null)
                                    sumDef.PositionFieldName = positionField.Name;
                            }
                        }
                        siblingSumDefs.Add(sumDef);
                    }
                }
            }
        } 
        #endregion //SynchronizeSummaryDefinitions

        #region VerifyActiveCell

        private void VerifyActiveCell()
        {
            if (this._presenter != null)
            {
                Cell activeCell = this._presenter.ActiveCell;

                if (activeCell != null && !activeCell.Field.IsValid)
                {
                    this._presenter.ActiveCell = null;
                }
            }
        }
        #endregion //VerifyActiveCell

        #region VerifyFiltersAreSynchronized

        private void VerifyFiltersAreSynchronized()
        {
            FieldLayout siblingLayout = this.AlignmentFieldLayout;

            if (this._areFiltersSynchronized || siblingLayout == null)
                return;

            // set the flag to prevent re-entrancy
            this._areFiltersSynchronized = true;

            this.RecordFilters.SynchronizeTreeFilters();

            CrossFieldRecordFilterGroup newCFRFs;

            CrossFieldRecordFilterGroup	cfrfs = siblingLayout.CrossFieldRecordFilters;

            if (cfrfs == null)
                newCFRFs = null;
            else
                newCFRFs = cfrfs.Clone(true) as CrossFieldRecordFilterGroup;
			
			this.CrossFieldRecordFilters = newCFRFs;
        }
        #endregion //VerifyFiltersAreSynchronized	
        
        #region VerifyLayoutManagers

        private void VerifyLayoutManagers()
        {
            if (this._verifiedLayoutManagerVersion != this.LayoutManagerVersion)
            {
                this._verifiedLayoutManagerVersion = this.LayoutManagerVersion;

                if (this._cellLayoutManager == null)
                    this._cellLayoutManager = GridUtilities.CreateGridBagLayoutManager( this, LayoutManagerType.Record );

                if (this._labelLayoutManager == null)
                    this._labelLayoutManager = GridUtilities.CreateGridBagLayoutManager(this, LayoutManagerType.Header);
            }

            this._labelLayoutManager.VerifyLayout();
            this._cellLayoutManager.VerifyLayout();
        }
        #endregion //VerifyLayoutManagers
            
        #region VerifyRootFieldItems
        private void VerifyRootFieldItems()
        {
			foreach(FieldItem item in this.FieldItems)
			{
				if ( item.ParentFieldGroup != null )
				{
					throw new InvalidOperationException(DataPresenterBase.GetString("LE_InvalidOperationException_33", item));
				}
			}
		}		
		#endregion //VerifyRootFieldItems	
    
        #region Public Methods

        #region EnsureUniqueFieldPositions
        /// <summary>
        /// This helper method checks for any overlapping field locations and 
        /// fixes them by re-positioning the duplicates.
        /// </summary>
        public void EnsureUniqueFieldPositions()
        {
            LayoutInfo info = this.GetFieldLayoutInfo(false, false);

            if (info != null)
            {
                bool changed = info.EnsureItemsDontOverlap();

                // write the info back
                this.SetFieldLayoutInfo(info, true, false, null, null);

                // invalidate only if any field was repositioned
                if (changed)
                    this.InvalidateGeneratedStylesAsnyc(false, false);
            }
        }					
        #endregion //EnsureUniqueFieldPositions

        #region InvalidateSortCriteria

        /// <summary>
        /// Method for notifying the DataPresenter that the SortedFields property of this FieldLayout has changed
        /// </summary>
        public void InvalidateSortCriteria()
        {
            this.BumpSortVersion();
        }					
        #endregion //InvalidateSortCriteria

        #region ShowCustomFilterSelectionControl

        /// <summary>
        /// Displays the custom filter selection control for the specified record filter.
        /// </summary>
        /// <param name="recordFilter">The RecordFilter to be edited</param>
        /// <param name="recordManager">The RecordManager of the associated Field</param>
        public void ShowCustomFilterSelectionControl(RecordFilter recordFilter, RecordManager recordManager)
        {
            this.ShowCustomFilterSelectionControlImpl(recordFilter, recordManager);
        }					
        #endregion //ShowCustomFilterSelectionControl	
    
        #region ShowCustomFilterSelectionControl

        /// <summary>
        /// Displays the custom filter selection control for the specified record manager.
        /// </summary>
        /// <param name="recordManager">The RecordManager of the associated Field.</param>
        public void ShowCustomFilterSelectionControl(RecordManager recordManager)
        {
            this.ShowCustomFilterSelectionControlImpl(null, recordManager);
        }						
        #endregion //ShowCustomFilterSelectionControl	
        #endregion //Public Methods

    }
}
