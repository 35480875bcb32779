/*
 * Keeps a field layout's derived state in step with its settings and, in tree views, with the
 * presenter's default layout. ProcessFieldLayoutSettingsPropertyChanged maps each changed setting
 * to the caches it clears, the version counters it bumps, the notifications it raises and whether
 * generated styles must be rebuilt. VerifyTreeMappings pairs this layout's fields with fields of
 * the default (alignment) layout, first by label and then by name. It builds placeholder items for
 * alignment items left over, then resynchronizes sorting, summaries and filters. Other helpers
 * keep Fields and FieldItems in step, track the auto-fit state and choose the tree field.
 * GetResolvedValue resolves a setting from the layout's own settings first and the presenter's
 * second.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;


namespace Infragistics.Windows.DataPresenter
{
	#region FieldLayout Class

	/// <summary>
	/// Provides access to layout information for instances of <b>Field</b> objects contained in a <b>FieldLayout</b>. Also determines the top-level grouping of the fields, and the custom layout for the fields.
	/// </summary>
	public partial class FieldLayout : DependencyObjectNotifier
	{
		#region Static Methods

		#region ProcessFieldLayoutSettingsPropertyChanged
		/// <summary>
		/// Works in two stages: the switch only clears caches, bumps versions and sets two flags
		/// for the changed property, then the code after it acts on those flags. fieldLayout may be
		/// null, so every layout-specific step is guarded. In that case a style refresh goes to the
		/// presenter as a whole and no Resolved notification is raised. firstPassForPresenterFlag
		/// limits presenter-wide work, such as OnChildRecordsDisplayOrderChanged, to calls where it
		/// is true.
		/// </summary>
		internal static void ProcessFieldLayoutSettingsPropertyChanged(PropertyChangedEventArgs e, FieldLayoutSettings settings, object settingsOwner, bool firstPassForPresenterFlag, FieldLayout fieldLayout, DataPresenterBase presenter)
		{
			// A style refresh requested below is carried out only when the presenter exists and is
			// initialized; otherwise the request is dropped.
			bool isPresenterInitialized = presenter != null && presenter.IsInitialized;

			string propName = e.PropertyName;

			// Send any related property changed notifications
			bool sendPropertyChangedForResolved = false;

			// Some properties require the generated styles to be invalidated.
			bool refreshDataSource = false;

			// Property names without a case fall to default, which requests a style refresh. Cases
			// with an empty body deliberately do nothing.
			switch (propName)
			{
				case FieldLayoutSettings.PropertyNameHeaderPrefixAreaDisplayMode:
				case FieldLayoutSettings.PropertyNameHeaderPrefixAreaMenuOptions:
					sendPropertyChangedForResolved = true;
					break;

				case FieldLayoutSettings.PropertyNameAssumeFilteredOutUntilInitialCalculationsComplete:
					if (fieldLayout != null)
					{
						// Clearing the cache makes the value be resolved again, and bumping the
						// summary data version makes summaries be reevaluated under the new
						// setting.
						fieldLayout._cachedAssumeFilteredOutUntilInitialCalculationsComplete = null;

						if (fieldLayout._summaryDefinitions != null)
						{
							fieldLayout._summaryDefinitions.BumpDataVersion();
						}
					}
					break;
				case FieldLayoutSettings.PropertyNameAllowFieldGroupCollapsing:
				case FieldLayoutSettings.PropertyNameFieldGroupLabelPresenterStyle:
					// Let the field items raise their own property changed notifications.
					if (fieldLayout != null && fieldLayout._fieldItems != null)
					{
						// Field items expose resolved values under their own names, so the
						// layout-level name is translated: AllowFieldGroupCollapsing becomes
						// AllowCollapsingResolved, and FieldGroupLabelPresenterStyle becomes
						// LabelPresenterStyleResolved.
						string propertyName = e.PropertyName == FieldLayoutSettings.PropertyNameAllowFieldGroupCollapsing ? "AllowCollapsingResolved" : "LabelPresenterStyleResolved";
						foreach (FieldItem fieldItem in fieldLayout._fieldItems.GetFieldItems(false, true, true))
							fieldItem.RaisePropertyChangedEventHelper(propertyName);
					}
					break;

				case FieldLayoutSettings.PropertyNameCalculationScope:
					sendPropertyChangedForResolved = true;

					if (fieldLayout != null)
					{
						// Clear cached value on the fieldlayout.
						//
						fieldLayout._cachedAssumeFilteredOutUntilInitialCalculationsComplete = null;

						if (fieldLayout._summaryDefinitions != null)
							fieldLayout._summaryDefinitions.BumpDataVersion();
					}
					break;

				case FieldLayoutSettings.PropertyNameSummaryDescriptionVisibility:
				case FieldLayoutSettings.PropertyNameGroupBySummaryDisplayMode:
					// These two settings change how summaries are shown rather than what they
					// compute, so the summaries version is bumped instead of the data version.
					sendPropertyChangedForResolved = true;

					if (null != fieldLayout && fieldLayout._summaryDefinitions != null)
						fieldLayout._summaryDefinitions.BumpSummariesVersion();

					break;

				case FieldLayoutSettings.PropertyNameAddNewRecordLocation:
				case FieldLayoutSettings.PropertyNameAllowAddNew:
				case FieldLayoutSettings.PropertyNameSpecialRecordOrder:
				case FieldLayoutSettings.PropertyNameRecordSeparatorLocation:
					// SpecialRecordOrder is the only one of these four properties that raises no
					// Resolved notification; all four bump the special records version.
					sendPropertyChangedForResolved = FieldLayoutSettings.PropertyNameSpecialRecordOrder != propName;

					if (fieldLayout != null)
					{
						fieldLayout.BumpSpecialRecordsVersion();

						// If AllowAddNew changed, make sure the max rows are recalculated.
						if (presenter != null && propName == FieldLayoutSettings.PropertyNameAllowAddNew)
							presenter.BumpScrollCountRecalcVersion();
					}
					break;

				case FieldLayoutSettings.PropertyNameAutoFitMode:
					if (fieldLayout != null)
						fieldLayout.OnFieldWidthHeightChanged();
					break;

				case FieldLayoutSettings.PropertyNameFixedFieldUIType:
					if (fieldLayout != null)
					{
						sendPropertyChangedForResolved = true;

						// The layout's fixed state is dirtied before the loop so that each field's
						// VerifyFixedState checks against the new UI type.
						fieldLayout.DirtyFixedState();

						if (fieldLayout._fields != null)
						{
							foreach (Field field in fieldLayout._fields)
								field.VerifyFixedState();
						}
					}
					break;

				case FieldLayoutSettings.PropertyNameRecordFiltersLogicalOperator:
					sendPropertyChangedForResolved = true;

					if (fieldLayout != null)
					{
						// The cached operator is cleared, the filter version bump forces records
						// to be refiltered, and the presenter is told so it can react to the new
						// operator.
						fieldLayout._cachedRecordFiltersLogicalOperatorResolved = null;

						// call this to force a refilter
						fieldLayout.BumpRecordFilterVersion();

						if (fieldLayout.DataPresenter != null)
							fieldLayout.DataPresenter.OnRecordFilterLogicalOperatorChanged(fieldLayout);
					}
					break;

				case FieldLayoutSettings.PropertyNameAllowRecordFixing:
				case FieldLayoutSettings.PropertyNameFixedRecordUIType:
					sendPropertyChangedForResolved = true;

					// The record selector extent depends on the fixing UI, so its resolved value
					// is announced as changed as well, and styles are refreshed.
					if (fieldLayout != null)
						fieldLayout.RaisePropertyChangedEvent("RecordSelectorExtentResolved");

					refreshDataSource = true;
					break;

				case FieldLayoutSettings.PropertyNameFixedRecordLimit:
				case FieldLayoutSettings.PropertyNameFixedRecordSortOrder:
					sendPropertyChangedForResolved = true;
					break;

				case FieldLayoutSettings.PropertyNameFieldResizingArea:
				case FieldLayoutSettings.PropertyNameRecordResizingArea:
					sendPropertyChangedForResolved = true;
					break;

				case FieldLayoutSettings.PropertyNameFilterAction:
				case FieldLayoutSettings.PropertyNameFilterClearButtonLocation:
				case FieldLayoutSettings.PropertyNameFilterRecordLocation:
				case FieldLayoutSettings.PropertyNameFilterUIType:
				case FieldLayoutSettings.PropertyNameRecordFilterScope:
				case FieldLayoutSettings.PropertyNameReevaluateFiltersOnDataChange:
				case FieldLayoutSettings.PropertyNameReevaluateFiltersOnRecordsAdded:
					sendPropertyChangedForResolved = true;

					if (fieldLayout != null)
					{
						// Both reevaluation caches are cleared for any of these seven properties,
						// not only for the two that they mirror.
						fieldLayout._cachedReevaluateFiltersOnDataChange = null;
						fieldLayout._cachedReevaluateFiltersOnRecordsAdded = null;

						if (propName == FieldLayoutSettings.PropertyNameRecordFilterScope)
						{
							// RecordFilterScope raises no Resolved notification; instead its
							// cached default is cleared and a refilter is forced.
							sendPropertyChangedForResolved = false;

							fieldLayout._cachedRecordFilterScopeResolvedDefault = null;
							fieldLayout.BumpRecordFilterVersion();
						}
						else if (propName == FieldLayoutSettings.PropertyNameFilterAction)
						{
							// The cached filter action is reset to RecordFilterAction.Default
							// rather than null, and a refilter is forced.
							fieldLayout._cachedRecordFilterActionResolved = RecordFilterAction.Default;
							fieldLayout.BumpRecordFilterVersion();
						}

						fieldLayout.BumpSpecialRecordsVersion();

						FieldCollection tempFields = fieldLayout.FieldsIfAllocated;
						if (tempFields == null)
						{
							// This break leaves the whole switch, skipping the per-field work; the
							// flags already set above are still acted on after the switch.
							break;
						}

						// Two of these settings also drive a field-level setting. A FilterUIType
						// change is replayed to every field as an AllowRecordFiltering change, and
						// a FilterClearButtonLocation change as a FilterClearButtonVisibility
						// change, so each field updates its own resolved state.
						string fieldSettingsToSend = null;
						if (propName == FieldLayoutSettings.PropertyNameFilterUIType)
							fieldSettingsToSend = "AllowRecordFiltering";
						else if (propName == FieldLayoutSettings.PropertyNameFilterClearButtonLocation)
							fieldSettingsToSend = "FilterClearButtonVisibility";

						foreach (Field field in tempFields)
						{
							// Every field drops its cached filter-related values, whichever of the
							// seven properties changed.
							field.DirtyRecordFilterRelatedCache(true);

							if (fieldSettingsToSend != null)
							{
								// firstPassForPresenterFlag is passed for both flag parameters of
								// the field-level handler, and the layout's own FieldSettings
								// serve as the settings.
								Field.ProcessFieldSettingsPropertyChanged(
									new PropertyChangedEventArgs(fieldSettingsToSend),
									fieldLayout.FieldSettings, fieldLayout, firstPassForPresenterFlag, firstPassForPresenterFlag, field, fieldLayout, fieldLayout.DataPresenter);
							}
						}
					}
					break;

				case FieldLayoutSettings.PropertyNameGroupByExpansionIndicatorVisibility:
				case FieldLayoutSettings.PropertyNameRecordSelectorLocation:
				case FieldLayoutSettings.PropertyNameRecordSelectorExtent:
					if (fieldLayout != null)
						fieldLayout.BumpRecordIndentVersionAsync();

					refreshDataSource = true;

					if (propName == FieldLayoutSettings.PropertyNameGroupByExpansionIndicatorVisibility)
						sendPropertyChangedForResolved = true;

					break;

				case FieldLayoutSettings.PropertyNameRecordSelectorNumberType:
					if (fieldLayout != null)
					{
						fieldLayout._cachedRecordSelectorNumberTypeResolved = null;
						// The record selector extent depends on the number type, so its resolved
						// value is announced as changed too.
						fieldLayout.RaisePropertyChangedEvent("RecordSelectorExtentResolved");
					}

					refreshDataSource = true;
					sendPropertyChangedForResolved = true;
					break;

				case FieldLayoutSettings.PropertyNameChildRecordsDisplayOrder:
					if ( fieldLayout != null )
						fieldLayout.ResetCachedChildRecordsDisplayOrderResolvedValue( );

					// Presenter-wide reordering of child records runs only on the first pass and
					// only once the presenter is initialized.
					if ( firstPassForPresenterFlag && isPresenterInitialized )
						presenter.OnChildRecordsDisplayOrderChanged( );

					sendPropertyChangedForResolved = true;
					break;

				case FieldLayoutSettings.PropertyNameSupportDataErrorInfo:
					refreshDataSource = true;

					if (fieldLayout != null)
						fieldLayout._cachedSupportDataErrorInfoResolvedDefault = null;
					break;

				// Label location affects how cell content is aligned, so the cached alignment of
				// every field item is dirtied, and styles are refreshed.
				case FieldLayoutSettings.PropertyNameLabelLocation:
					refreshDataSource = true;
					if (fieldLayout != null)
						fieldLayout.InvalidateCellContentAlignmentResolved();
					break;

				case FieldLayoutSettings.PropertyNameSortEvaluationMode:
				case FieldLayoutSettings.PropertyNameFilterEvaluationMode:
				case FieldLayoutSettings.PropertyNameSummaryEvaluationMode:
				case FieldLayoutSettings.PropertyNameGroupByEvaluationMode:
					if ( fieldLayout != null )
					{
						// All four cached evaluation modes are cleared whichever one changed. Only
						// the affected operation is then redone: a sort for sort or group-by, a
						// refilter for filtering, or a summary refresh.
						fieldLayout._cachedSortEvaluationModeResolved = null;
						fieldLayout._cachedFilterEvaluationModeResolved = null;
						fieldLayout._cachedGroupByEvaluationModeResolved = null;
						fieldLayout._cachedSummaryEvaluationModeResolved = null;

						switch ( propName )
						{
							case FieldLayoutSettings.PropertyNameSortEvaluationMode:
							case FieldLayoutSettings.PropertyNameGroupByEvaluationMode:
								fieldLayout.BumpSortVersion();
								break;
							case FieldLayoutSettings.PropertyNameFilterEvaluationMode:
								fieldLayout.BumpRecordFilterVersion();
								break;

							case FieldLayoutSettings.PropertyNameSummaryEvaluationMode:
								// The IfAllocated getter is used so that no summary collection is
								// created just to be refreshed; nothing happens when there is
								// none.
								SummaryDefinitionCollection summaryDefinitions = fieldLayout.SummaryDefinitionsIfAllocated;

								if ( summaryDefinitions != null )
									summaryDefinitions.Refresh();
								break;
						}
					}
					break;

				case FieldLayoutSettings.PropertyNameAllowActiveRecordToBeFiltered:
				case FieldLayoutSettings.PropertyNameCopyFieldLabelsToClipboard:
					break;

				case FieldLayoutSettings.PropertyNameAllowClipboardOperations:
					break;
				default:
					{
						// Any setting not handled above is assumed to affect the generated styles.
						refreshDataSource = true;
					}
					break;
			}

			if (refreshDataSource)
			{
				if (isPresenterInitialized)
				{
					// Without a layout, the presenter invalidates all generated styles; otherwise
					// only this layout posts its own delayed invalidation.
					if (fieldLayout == null)
						presenter.InvalidateGeneratedStylesAsync(true);
					else
						fieldLayout.PostDelayedInvalidation(true);
				}
			}

			if (sendPropertyChangedForResolved)
			{
				// The notification name is the changed property name followed by Resolved, so
				// listeners bound to a layout's resolved value learn that it may have changed.
				if (fieldLayout != null)
					fieldLayout.RaisePropertyChangedEvent(propName + "Resolved");
			}
		}
		#endregion //ProcessFieldLayoutSettingsPropertyChanged

		#endregion //Static Methods

		#region Internal Methods

		#region Reset
		/// <summary>
		/// Returns the layout to an uninitialized state. A null auto-fit state makes the next
		/// VerifyAutoFitSettings recompute it, and that recompute does not invalidate styles, since
		/// no earlier state was set. The template record cache version is bumped so cached template
		/// records are rebuilt.
		/// </summary>
		internal void Reset()
		{
			this._styleGenerator = null;
			this._isInitialized = false;

			this._autoFitState = null;

			if (this._templateDataRecordCache != null)
				this._templateDataRecordCache.BumpCacheVersion(true);
		}
		#endregion // Reset

		#region ResetCachedChildRecordsDisplayOrderResolvedValue
		/// <summary>
		/// Cleared whenever ChildRecordsDisplayOrder changes on any settings object that applies to
		/// this layout.
		/// </summary>
		internal void ResetCachedChildRecordsDisplayOrderResolvedValue()
		{
			this._cachedChildRecordsDisplayOrderResolved = null;
		}
		#endregion //ResetCachedChildRecordsDisplayOrderResolvedValue

		#region ReturnHeaderPresenterToCache

		internal void ReturnHeaderPresenterToCache(HeaderPresenter headerPresenter)
		{
			// Hands the presenter back to the layout's HeaderPresenterCache so a later request can
			// reuse it.
			this.HeaderPresenterCache.Add(headerPresenter);
		}
		#endregion //ReturnHeaderPresenterToCache

		#region SetFieldLayoutInfo

		/// <summary>
		/// Replaces or merges the layout info, then raises ActualPosition only for field items
		/// whose position actually changed. When syncFieldVisibility is set, it also syncs field
		/// visibility. siblingScope limits the comparison to items that share its parent group.
		/// explicitIsVisible is applied to siblingScope only when both are given.
		/// </summary>
		internal void SetFieldLayoutInfo(LayoutInfo newLayoutInfo, bool mergeWithCurrent, bool syncFieldVisibility, FieldItem siblingScope = null, bool? explicitIsVisible = null)
		{
			// get a list of field items that have changed so we can
			// raise an event after updating the LayoutInfo collection
			List<FieldItem> fieldItemsThatChanged = new List<FieldItem>();

			// If there is an existing LayoutInfo object check to see
			// if it is different than the one we are now setting
			if (_fieldLayoutInfo != newLayoutInfo)
			{
				// Changes are gathered before the info is replaced, because both old and new item
				// info must be read for each item.
				foreach (FieldItem fi in this.FieldItems.GetFieldItems(true, true, true))
				{
					if (siblingScope != null && siblingScope.ParentFieldGroup != fi.ParentFieldGroup)
						continue;

					// A missing info object on either side yields null for that side, so adding
					// info where there was none, or removing it, counts as a change.
					ItemLayoutInfo prevLayoutInfo = _fieldLayoutInfo != null ? _fieldLayoutInfo[fi] : null;
					ItemLayoutInfo newItemLayoutInfo = newLayoutInfo != null ? newLayoutInfo[fi] : null;
					
					// if the item layoutinfo is the same then move on
					if (prevLayoutInfo == newItemLayoutInfo)
						continue;

					// if one of the item layout infos is null then add it to the
					// list of changed field items
					if ( prevLayoutInfo == null || newItemLayoutInfo == null )
						fieldItemsThatChanged.Add(fi);
					// otherwise check to see if the position attributes are different and
					// add it to the list if so
					else
					{
						// Items whose info object differs but whose position is the same raise no
						// notification.
						if (!ItemLayoutInfo.HasSamePosition(prevLayoutInfo, newItemLayoutInfo))
							fieldItemsThatChanged.Add(fi);
					}
				}
							
				// now set the new LayoutInfo
				if (_fieldLayoutInfo != null & mergeWithCurrent)
					_fieldLayoutInfo.Merge(newLayoutInfo, true);
				else
				_fieldLayoutInfo = newLayoutInfo;

				if (_fieldLayoutInfo != null)
					_fieldLayoutInfo.FinalizeArrangement(this.FieldItems.GetCount(false, true, false) > 0);
			}

			// raise notifications for any field items that changed
			FieldItem.RaisePropertyChangedEventHelper(fieldItemsThatChanged, "ActualPosition");

			// Sync the visibilities of the regular fields based 
			// on those of the fields of the field layout.
			//
			if (syncFieldVisibility && null != newLayoutInfo)
			{
				newLayoutInfo.SynchronizeFieldVisibility();

				if (explicitIsVisible.HasValue && siblingScope != null)
				{
					// SetCurrentValue changes the visibility without replacing a binding or local
					// value set on the item, and it runs after the general sync so it wins for
					// this item.
					siblingScope.SetCurrentValue(FieldItem.VisibilityProperty, explicitIsVisible.Value ? Visibility.Visible : Visibility.Collapsed);
				}
			}
		}
		#endregion //SetFieldLayoutInfo

		#region SetGridCounts

		internal void SetGridCounts(int totalColumnsGenerated, 
									int totalRowsGenerated)
		{
			_totalColumnsGenerated = totalColumnsGenerated;
			// New grid dimensions can change which cells merge, so the merged-cell cache on the
			// fields is dirtied.
			_totalRowsGenerated = totalRowsGenerated;

			this.Fields.DirtyMergedCellFieldCache();
		}
		#endregion //SetGridCounts	
    
		#region SetHasSeparateHeader

		internal void SetHasSeparateHeader(bool separateHeader)
		{
			// The cached flag and the read-only HasSeparateHeader property are set together so
			// that both always agree.
			this._cachedHasSeparateHeader = separateHeader;
			base.SetValue(HasSeparateHeaderPropertyKey, KnownBoxes.FromValue(separateHeader));
		}
		#endregion //SetHasSeparateHeader

		#region ShouldSerialize
		/// <summary> 
		/// returns true if we should serialize. 
		/// </summary> 
        [EditorBrowsable( EditorBrowsableState.Never )]
        public bool ShouldSerialize( )
        {
			// True as soon as any part of the layout has something to serialize; otherwise the
			// decision falls to the shared utility for the layout's own properties.
			if ( ShouldSerializeSettings( )
				|| ShouldSerializeDescription( )
				|| ShouldSerializeFields( )
				|| ShouldSerializeFieldSettings( )
				|| ShouldSerializeRecordFilters( )
				|| ShouldSerializeSummaryDefinitions( )
				|| ShouldSerializeKey( ))
			{
				return true;
			}

			return GridUtilities.ShouldSerialize( this );
		}
		#endregion //ShouldSerialize

		#region SynchronizeFieldCollections

		/// <summary>
		/// Brings the flat Fields collection and the hierarchical FieldItems collection into
		/// agreement. Whichever side is empty is filled from the other; when both have content,
		/// FieldItems wins, and any original fields it dropped are put back.
		/// </summary>
		internal void SynchronizeFieldCollections()
		{
			// Copying between the collections can raise change handling that calls back in here,
			// so a nested call returns at once.
			if (_isSynchronizingFields)
				return;

			_isSynchronizingFields = true;
			try
			{
				int fieldCount = _fields.Count;
				int fieldItemCount = _fieldItems.Count;

				// if both have no fields then we're done
				if (0 == fieldCount)
				{
					if (0 == fieldItemCount)
						return;

					// otherwise copy the field items into the fields
					this._fields.CopyFieldsRecursively(this._fieldItems);
				}
				else if (0 == fieldItemCount)
				{
					// Fields already exist but no field items do, so the fields become top-level
					// field items.
					this._fieldItems.AddRange(this._fields);
				}
				else
				{
					// A snapshot of the original fields is taken, because the recursive copy that
					// follows can change the Fields collection.
					List<Field> originalFields = new List<Field>(this._fields);

					// if both had field items then copy them from the field items collection 
					// into the fields collection
					this._fields.CopyFieldsRecursively(this._fieldItems);

					List<Field> fieldsToReinsert = new List<Field>();

					// A field that is no longer in its parent collection is restored: into its
					// group when it has one, or queued for the top level.
					foreach (Field field in originalFields)
					{
						FieldItemCollection parentCollection = field.ParentCollection;

						if (!parentCollection.Contains(field))
						{
							if (null != field.ParentFieldGroup)
								parentCollection.Add(field);
							else
								fieldsToReinsert.Add(field);
						}
					}

					if (fieldsToReinsert.Count > 0)
						_fieldItems.InsertRange(0, fieldsToReinsert);
				}
			}
			finally
			{
				// Cleared in finally so that an exception during the copy cannot leave the layout
				// unable to synchronize again.
				_isSynchronizingFields = false;
			}
		}
		#endregion //SynchronizeFieldCollections

		#region SynchronizePrimaryFieldInfoOnClone

		internal void SynchronizePrimaryFieldInfoOnClone(FieldLayout clonedFieldLayout)
		{
			// The clone takes over whether the primary field was set explicitly, so it resolves
			// its primary field under the same rule.
			clonedFieldLayout._primaryFieldExpicitlySet = this._primaryFieldExpicitlySet;
			Field fld = clonedFieldLayout.PrimaryField;
		}
		#endregion //SynchronizePrimaryFieldInfoOnClone	

		#region VerifyAutoFitSettings
		/// <summary>
		/// Recomputes the auto-fit state when none is cached or force is true. On a change it
		/// invalidates styles (except the first time) and raises AutoFitToWidth and AutoFitToHeight
		/// for whichever direction flipped.
		/// </summary>
		internal void VerifyAutoFitSettings(bool force)
		{
			if(!this._autoFitState.HasValue | force)
			{
				// Regenerate if the collection was initialized without realizing
				// the actual elements for the items.
				//
				if (this._styleGenerator != null && !this._styleGenerator.IsGeneratingTemplates && TemplateDataRecordCache.IsInitializingCache)
					this._styleGenerator.GenerateTemplates();

				// ResolveAutoFit derives the width and height flags from the current settings.
				AutoFitState newAutoFitState = ResolveAutoFit(this);

				if (newAutoFitState != this._autoFitState)
				{
					// On the first resolve, styles are not yet built from an earlier state, so no
					// invalidation is needed.
					bool wasSet = this._autoFitState != null;

					AutoFitState? oldAutoFitState = this._autoFitState;
					this._autoFitState = newAutoFitState;

					// If it's not the first time then regenerate the styles too.
					//
					if (wasSet)
						this.InvalidateGeneratedStyles(true, true);

					// send prop changed notifications
					if ((this._autoFitState & AutoFitState.Width) != (oldAutoFitState & AutoFitState.Width))
						this.OnPropertyChanged("AutoFitToWidth");

					if ((this._autoFitState & AutoFitState.Height) != (oldAutoFitState & AutoFitState.Height))
						this.OnPropertyChanged("AutoFitToHeight");
				}
			}
		}
		#endregion //VerifyAutoFitSettings
		
		#region VerifyAllPropertyDescriptorProviders
		/// <summary>
		/// Asks each still-live descriptor provider to check its field descriptors. Providers are
		/// held through weak references, so collected ones yield null and are skipped; the list
		/// itself is not changed.
		/// </summary>
		internal void VerifyAllPropertyDescriptorProviders()
		{
			if (this._propertyDescriptorProviders == null)
				return;

			for (int i = this._propertyDescriptorProviders.Count - 1; i >= 0; i--)
			{
				WeakReference propertyDescriptorProviderWeakRef = this._propertyDescriptorProviders[i];
				FieldLayout.LayoutPropertyDescriptorProvider propertyDescriptorProvider = CoreUtilities.GetWeakReferenceTargetSafe(propertyDescriptorProviderWeakRef) as FieldLayout.LayoutPropertyDescriptorProvider;

				if (propertyDescriptorProvider != null)
					propertyDescriptorProvider.VerifyFieldDescriptors();
			}
		}
		#endregion //VerifyAllPropertyDescriptorProviders

		#region VerifyStyleGeneratorTemplates

		internal void VerifyStyleGeneratorTemplates()
		{
			// The field is read once into a local so the null check and the call use the same
			// generator.
			FieldLayoutTemplateGenerator styleGenerator = _styleGenerator;

			// Generate the templates unless the style generator is already generating them.
			if (styleGenerator != null && !styleGenerator.IsGeneratingTemplates)
				styleGenerator.GenerateTemplates();
		}
		#endregion //VerifyStyleGeneratorTemplates

		#region VerifyTreeMappings

		/// <summary>
		/// Rebuilds the tree field mappings only when they are dirty, a presenter exists and the
		/// layout is initialized. The flag set below stops a call made during the rebuild from
		/// starting a second one.
		/// </summary>
		internal void VerifyTreeMappings()
		{
			if ( !_areTreeFieldMappingsDirty || _presenter == null || !this.IsInitialized || _isVerifyingTreeMappings )
				return;

			try
			{
				_isVerifyingTreeMappings = true;

				VerifyTreeMappingsImpl();
			}
			finally
			{
				// Cleared in finally so that a failed rebuild does not block later verification.
				_isVerifyingTreeMappings = false;
			}
		}

		#endregion //VerifyTreeMappings

		#endregion //Internal Methods	
    
		#region Private Methods

		#region UpdateTreeField

		private void UpdateTreeField()
		{
			// The tree field is taken from the tree view settings first. If it is not specified, 
			// the PrimaryField is used unless it doesn't exist or it is an expandable field. 
			// Otherwise a visible field that is not expandable is used.
			ViewBase treeView = _presenter.CurrentViewInternal;

			// Only TreeView and TreeReportView supply tree settings; for any other view no tree
			// field name is read, and the primary field fallback is used.
			TreeViewSettings treeViewSettings =
				treeView is TreeView
				? ((TreeView)treeView).ViewSettings
				: treeView is TreeReportView
				? ((TreeReportView)treeView).ViewSettingsResolved
				: null;
			string treeFieldName = treeViewSettings != null ? treeViewSettings.TreeFieldName : null;

			if (string.IsNullOrEmpty(treeFieldName) == false)
			{
				// Fields are looked up by name; a named field that is expandable is ignored, and
				// the fallbacks below decide.
				int treeFieldIndex = this._fields.IndexOf(treeFieldName);

				if (treeFieldIndex >= 0)
				{
					Field treeField = this._fields[treeFieldIndex];

					if (treeField.IsExpandableResolved == false)
						this._treeField = treeField;
				}
			}

			// Each fallback runs only while _treeField is still null, so the field cached before
			// this call must already be cleared for a new choice to be made.
			if (this._treeField == null)
			{
				Field primaryField = this.PrimaryField;

				if (primaryField != null && primaryField.IsExpandableResolved == false)
					this._treeField = primaryField;
			}

			if (this._treeField == null)
			{
				for (int count = this._fields.Count, i = 0; i < count; i++)
				{
					Field field = this._fields[i];

					if (field.IsExpandableResolved == false &&
						field.VisibilityResolved == Visibility.Visible)
					{
						this._treeField = field;
					}
				}
			}

			// Now that the tree field has been determined, let the Field know.
			if (this._treeField != null)
				this._treeField.IsTreeField = true;
		} 


		#endregion //UpdateTreeField

		#region VerifyTreeMappingsImpl

		private void VerifyTreeMappingsImpl()
		{
			// Cleared at the start, so an exception part-way through leaves the mappings marked
			// clean until something dirties them again.
			this._areTreeFieldMappingsDirty = false;

			FieldLayout alignmentLayout = this._presenter.DefaultFieldLayout;

			// When the default layout has changed, this layout is detached from the old alignment
			// layout before any new mapping is built.
			if ( this._alignmentFieldLayout != null && alignmentLayout != this._alignmentFieldLayout )
			{
				this.AlignmentFieldLayout = null;
			}

			// With no default layout there is nothing to align to. The map is emptied, and the
			// placeholder version is bumped only if placeholders existed, so listeners hear of a
			// real change.
			if (null == alignmentLayout)
			{
				// make sure that if we no longer have an alignment layout that we
				// clear existing values
				if (null != _fieldMap)
					_fieldMap.Clear();

				if (_placeholderFields != null)
				{
					_placeholderFields = null;
					_placeholderFieldsVersion++;
				}
				_fieldItemsForLayout = null;

				return;
			}

			// Fields of the alignment layout keyed by their labels
			Dictionary<object, FieldItem> treeFieldsWithLabels = new Dictionary<object, FieldItem>( new LabelComparer( ) );

			foreach ( Field field in alignmentLayout.Fields )
			{
				// Expandable fields are never mapped.
				if (field.IsExpandableResolved == true)
					continue;

				object label = field.Label;

				// Use a unique key when the label is null or already used so it never matches.
				if (label == null || treeFieldsWithLabels.ContainsKey(label))
					label = new object();

				treeFieldsWithLabels[label] = field;

				// Every alignment field starts unmapped, so mappings from an earlier run do not
				// linger.
				field.MappedTreeField = null;
			}

			// A layout that is itself the default, or a presenter not in tree view, needs no
			// mapping, and any previous map and placeholders are dropped.
			if (alignmentLayout == this  || !this._presenter.IsTreeView )
			{
				this._fieldMap = null;

				if (null != _placeholderFields)
				{
					_placeholderFields = null;
					_placeholderFieldsVersion++;
				}

				_fieldItemsForLayout = null;
				return;
			}

			// Clear this out first before trying to repopulate it, because if an error occurs
			// it might be left in an incomplete state
			this._autoSizeInfo = null;

			// The old map is kept so that placeholder objects built on an earlier run can be
			// reused below.
			Dictionary<FieldItem, FieldItem> oldFieldMap = this._fieldMap;
			
			FieldItem[] oldPlaceholders = _placeholderFields;
			this._fieldMap = new Dictionary<FieldItem, FieldItem>();
			// Setting AlignmentFieldLayout here ties this layout to the default layout it now maps
			// against.
			this.AlignmentFieldLayout = alignmentLayout;

			List<Field> fieldsWithoutMatch = new List<Field>();

			// The Fields collection may be empty while the FieldItems collection has items,
			// so get the fields directly from the FieldItems in that case.
			List<Field> fieldsForMap = new List<Field>( this.Fields );
            if ( fieldsForMap.Count == 0 && this.FieldItems.Count > 0 )
            {
                foreach ( FieldItem fieldItem in this.FieldItems.GetFieldItems( true, false, true ) )
                {
                    Field field = fieldItem as Field;
                    if ( field != null )
                        fieldsForMap.Add( field );
                }
            }

			FieldItem temp;

			// First pass: a non-expandable field matches an alignment field whose label equals its
			// own under LabelComparer.
			foreach ( Field field in fieldsForMap )
			{
                if (field.IsExpandableResolved == false)
				{
					if (field.Label != null && treeFieldsWithLabels.TryGetValue(field.Label, out temp))
					{
						field.MappedTreeField = temp as Field;

						// Removing the matched entry ensures each alignment field is mapped to at
						// most one field of this layout.
						treeFieldsWithLabels.Remove( field.Label );

						// The field map contains the maps between the tree fields and their regular fields.
						this._fieldMap.Add(temp, field);
					}
					else
					{
						fieldsWithoutMatch.Add(field);
					}
			    }
			}

			// Remaining alignment fields keyed by their names
			Dictionary<string, FieldItem> treeFieldsWithNames = new Dictionary<string, FieldItem>(EqualityComparer<string>.Default);

			// Alignment fields still unmatched are re-keyed by Name; if two share a name, the
			// later one replaces the earlier.
			foreach (FieldItem fieldItem in treeFieldsWithLabels.Values)
				treeFieldsWithNames[fieldItem.Name] = fieldItem;

			if (fieldsWithoutMatch.Count > 0)
			{
				// Try matching the label of the unmatched fields to the name of an alignment field
				for (int i = 0; i < fieldsWithoutMatch.Count; i++)
				{
					// Second pass: a string label on this layout's field may equal the Name of an
					// alignment field.
					Field field = fieldsWithoutMatch[i];
					string label = field.Label as string;

					if (label != null && treeFieldsWithNames.TryGetValue(label, out temp))
					{
						field.MappedTreeField = temp as Field;
						treeFieldsWithNames.Remove(label);
						this._fieldMap.Add(temp, field);
						// Removing at i and stepping i back keeps the loop on the element that
						// slid into position i.
						fieldsWithoutMatch.RemoveAt(i);
						i--;
					}
				}

				// Then try matching the name of the unmatched fields
				if (fieldsWithoutMatch.Count > 0)
				{
					for (int i = 0; i < fieldsWithoutMatch.Count; i++)
					{
						// Third pass: names are matched to names, and only when the alignment item
						// is a Field, so a field group is never mapped here.
						Field field = fieldsWithoutMatch[i];
						string name = field.Name;

						if (treeFieldsWithNames.TryGetValue(name, out temp) && temp is Field)
						{
							field.MappedTreeField = temp as Field;
							treeFieldsWithNames.Remove(name);
							this._fieldMap.Add(temp, field);
							fieldsWithoutMatch.RemoveAt(i);
							i--;
						}
					}
				}
			}

			if (fieldsWithoutMatch.Count > 0)
			{
				foreach (Field field in fieldsWithoutMatch)
					field.MappedTreeField = Field.UnMappedField;
			}

			// No mapping at all is reported through a debugger message with hints for the user;
			// processing continues with an empty map.
			if ( this._fieldMap.Count == 0 )
			{
				Field parentField = this.ParentField;

				StringBuilder description = new StringBuilder( );
				description.Append( string.Format( "There are no fields in FieldLayout: '{0}'", this ) );
				if ( parentField != null )
					description.Append( string.Format( " (from parent field: '{0}')", parentField ) );

				description.Append( " that map to fields in the default FieldLayout. " );
				description.Append( Environment.NewLine );
				if ( parentField != null )
				{
					description.Append( string.Format( "  - To collapse these records set the {0} Field's Visibility property to 'Collapsed'. ", parentField.Name ) );
					description.Append( Environment.NewLine );
				}
				
				description.Append( "  - To map a field from this FieldLayout set its 'Label' property so that it matches a field's Label or Name in the default FieldLayout." );
				description.Append( Environment.NewLine );
				GridUtilities.LogDebuggerError( description.ToString( ) );
			}

			// If there are tree fields left over that weren't matched,
			// remove them if they are collapsed or not valid.
			if ( treeFieldsWithNames.Count > 0 )
			{
				// Don't modify the dictionary while iterating over it.
				List<FieldItem> remainingFieldItems = new List<FieldItem>( treeFieldsWithNames.Values );

				for ( int i = 0; i < remainingFieldItems.Count; i++ )
				{
					FieldItem fieldItem = remainingFieldItems[i];

					// Leftover alignment items that are collapsed or not valid need no
					// placeholder, so they are dropped.
					if ( fieldItem.VisibilityResolved == Visibility.Collapsed || !fieldItem.IsValid )
						treeFieldsWithNames.Remove( fieldItem.Name );
				}
			}

			// Placeholders are needed for the leftover alignment items plus the items returned by
			// the alignment layout's FieldItems query.
			List<FieldItem> placeHolderFields = new List<FieldItem>(treeFieldsWithNames.Values);
			placeHolderFields.AddRange( alignmentLayout.FieldItems.GetFieldItems( false, true, true) );

			// if we already had placeholders and have the same number of items then
			// check them all against the field map we just produced
			bool reuseExistingPlaceholders = false;

			// Old placeholders are reused only when their count matches and each one's
			// MappedTreeField is among the items that now need a placeholder; for example, three
			// old placeholders for three needed items that all match are kept as is.
			if (null != oldPlaceholders && oldPlaceholders.Length > 0)
			{
				// check the counts first
				if (oldPlaceholders.Length == placeHolderFields.Count)
				{
					reuseExistingPlaceholders = true;

					// now make sure all the placeholders were mapped from treefields
					for (int i = 0; i < oldPlaceholders.Length; i++)
					{
					    FieldItem placeholder = oldPlaceholders[i];

						if (placeholder != null && !placeHolderFields.Contains(placeholder.MappedTreeField))
						{
							reuseExistingPlaceholders = false;
							break;
						}
					}
				}

				// if we're not reusing them then clear out the placeholder index
				if (!reuseExistingPlaceholders)
				{
				    // Placeholders that are not reused get index -1, so none of them keeps a stale
				    // slot.
				    for (int i = 0; i < oldPlaceholders.Length; i++)
				    {
				        FieldItem fieldItem = oldPlaceholders[i];

						fieldItem.SetPlaceholderIndex(-1);
					}
				}
			}

			if (reuseExistingPlaceholders)
			{
				// add all the mappings back to the map
				if (null != _placeholderFields)
				{
					for (int i = 0; i < _placeholderFields.Length; i++)
					{
					    FieldItem placeholder = _placeholderFields[i];

						_fieldMap.Add(placeholder.MappedTreeField, placeholder);
					}
				}
			}
			else
			{
				if ( placeHolderFields.Count == 0 )
					_placeholderFields = null;
				else
				{
					_placeholderFields = new FieldItem[ placeHolderFields.Count ];

					int i = 0;

					foreach ( FieldItem alignmentFieldItem in placeHolderFields )
					{
						FieldItem placeHolder;

						// A placeholder from the previous map is reused for the same alignment
						// item; otherwise a placeholder group or field is created to match the
						// alignment item's kind.
						if ( null != oldFieldMap && oldFieldMap.TryGetValue(alignmentFieldItem, out temp) && temp.IsPlaceholderForTreeViewInternal )
							placeHolder = temp;
						else if ( alignmentFieldItem is FieldGroup )
							placeHolder = new PlaceholderFieldGroup( this, alignmentFieldItem as FieldGroup );
						else
							placeHolder = new PlaceholderField( this, alignmentFieldItem as Field );

						this._fieldMap.Add( alignmentFieldItem, placeHolder );
						// Each placeholder records its own slot in _placeholderFields.
						placeHolder.SetPlaceholderIndex( i );
						_placeholderFields[ i ] = placeHolder;
						i++;
					}
				}

				// Let the presenter know that the placeholder fields changed.
				_placeholderFieldsVersion++;
			}

			if ( this._placeholderFields != null )
			{
				// Every placeholder's parent group is reset before any placeholder group
				// initializes its children, so no later reset runs after the children have been
				// set up.
				foreach ( FieldItem placeholder in this._placeholderFields )
					placeholder.InitializeParentGroup(null);

				foreach ( FieldItem placeholder in this._placeholderFields )
				{
					PlaceholderFieldGroup placeholderFieldGroup = placeholder as PlaceholderFieldGroup;

					if ( placeholderFieldGroup != null )
						placeholderFieldGroup.InitializeChildren( );
				}
			}

			// The layout's item collection is rebuilt from the alignment layout, pairing each
			// alignment item with the mapped fields.
			this._fieldItemsForLayout = new FieldItemCollection( this );
			this._fieldItemsForLayout.InitializeFromMappedFields( alignmentLayout, null );

			// Sorting, summaries and filters are synchronized only once the new field map is
			// complete, since each depends on it.
			SynchronizeSortedFields();
			this.SynchronizeSummaryDefinitions();

			this.VerifyFiltersAreSynchronized();

			// Make sure the Fields are initialized correctly.
			this._fields.BumpVersion();
		}

		#endregion //VerifyTreeMappingsImpl

		#region OnAlignmentLayoutFilterVersionChanged

		private void OnAlignmentLayoutFilterVersionChanged( )
		{
			// Marked unsynchronized at once, while the actual resync is deferred through the
			// current thread's dispatcher.
			this._areFiltersSynchronized = false;

			Dispatcher.CurrentDispatcher.BeginInvoke(new Action(this.VerifyFiltersAreSynchronized));
		}
		#endregion //OnAlignmentLayoutFilterVersionChanged

		#region ClearCachedTreeField

		/// <summary>
		/// Drops the cached tree field and marks the mappings dirty. When no tree field was cached,
		/// the mappings are marked dirty only for an initialized layout whose presenter is in tree
		/// view.
		/// </summary>
		private void ClearCachedTreeField()
		{
			if ( this._treeField != null )
			{
				Field oldTreeField = this._treeField;
				
				if ( this._presenter != null )
				{
					// When the presenter is synchronous, clear the IsTreeField state synchronously.
					if (this._presenter.IsSynchronousControl)
					{
						// A synchronous presenter needs the old tree field's flag cleared
						// immediately.
						oldTreeField.IsTreeField = false;
					}
					else
					{
						this.Dispatcher.BeginInvoke((Action)delegate
						{
							// Deferred, so by the time it runs the tree field may have been chosen
							// again; the flag stays true if the same field was picked. For
							// example, if recomputation selects the same field, TreeField equals
							// it and IsTreeField remains set.
							oldTreeField.IsTreeField = oldTreeField == this.TreeField;
						});
					}
				}

				this._treeField = null;
				this._areTreeFieldMappingsDirty = true;
			}
			else if ( this._presenter != null && this.IsInitialized )
			{
				this._areTreeFieldMappingsDirty = this._presenter.IsTreeView;
			}
		} 

		#endregion //ClearCachedTreeField

		#region GetResolvedValue
		/// <summary>
		/// Returns the first value that differs from defaultValue, checking this layout's settings
		/// and then the presenter's settings, and falls back to defaultResolvedValue. For example,
		/// with defaultValue Default, layout settings holding Default and presenter settings
		/// holding On, the result is On.
		/// </summary>
		private T GetResolvedValue<T>(DependencyProperty property, T defaultValue, T defaultResolvedValue)
		{
			T value;

			// first check the field layout's settings object
			if (_settings != null)
			{
				value = (T)_settings.GetValue(property);

				// object.Equals also covers null values and reference-type settings.
				if (!object.Equals(defaultValue, value))
					return value;
			}

			// next check the the parent DataPresenter's settings object
			FieldLayoutSettings dpSettings = _presenter != null ? _presenter.FieldLayoutSettingsIfAllocated : null;
			if (dpSettings != null)
			{
				value = (T)dpSettings.GetValue(property);

				if (!object.Equals(defaultValue, value))
					return value;
			}

			return defaultResolvedValue;
		}
		#endregion //GetResolvedValue

		#region FindFieldInsertionIndex
		/// <summary>
		/// Places a field right after the previous sibling field in its parent collection. For
		/// example, a previous sibling with Index 4 yields 5; when there is none, the field goes to
		/// 0.
		/// </summary>
		private int FindFieldInsertionIndex(Field fld)
		{
			FieldGroup parentFieldGroup = fld.ParentFieldGroup;
			FieldItemCollection parentCollection = parentFieldGroup != null
				? parentFieldGroup.Children
				: this.FieldItems;

			Field previousSiblingField = parentCollection.GetPreviousSiblingField(fld);

			if (previousSiblingField != null)
			{
				int siblingIndex = previousSiblingField.Index;
				int insertIndex = siblingIndex + 1;

				return insertIndex;
			}

			return 0;
		}
		#endregion //FindFieldInsertionIndex

		#region HasStarFields

		/// <summary>
		/// Only fields that take part in the layout count; width selects whether widths or heights
		/// are checked for star sizing.
		/// </summary>
		internal bool HasStarFields(bool width)
		{
			foreach (Field f in this.Fields)
			{
				if (f.IsInLayout)
				{
					if (f.GetWidthOrHeight(width).IsStar)
						return true;
				}
			}

			return false;
		} 
		#endregion //HasStarFields	

		#region InitializeHeaderPresenter

		private void InitializeHeaderPresenter(HeaderPresenter headerPresenter)
		{
			// The header shows the layout itself; its template and internal version follow the
			// layout through one-way bindings, so a change to either reaches the header.
			headerPresenter.Content = this;
			headerPresenter.SetBinding(ContentControl.ContentTemplateProperty, Utilities.CreateBindingObject("HeaderAreaTemplate", BindingMode.OneWay, this));
			headerPresenter.SetBinding(HeaderPresenter.InternalVersionProperty, Utilities.CreateBindingObject(FieldLayout.InternalVersionProperty, BindingMode.OneWay, this));
		}
		#endregion //InitializeHeaderPresenter	

		#region InvalidateCellContentAlignmentResolved

		private void InvalidateCellContentAlignmentResolved()
		{
			// Nothing is dirtied when the Fields collection has not been allocated; otherwise
			// every field and field group drops its cached alignment.
			FieldCollection fieldsIfAllocated = this._fields;
			if (fieldsIfAllocated != null)
			{
				// Iterate the fields and field groups.
				foreach (FieldItem fieldItem in this.FieldItems.GetFieldItems(true, true, true))
					fieldItem.DirtyCellContentAlignmentCache();
			}
		}
		#endregion //InvalidateCellContentAlignmentResolved
		#endregion //Private Methods
	}
	#endregion //FieldLayout Class
}
