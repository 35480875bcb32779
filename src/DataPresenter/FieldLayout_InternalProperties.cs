/*
 * Resolves the settings, derived flags and version counters that FieldLayout exposes, mostly for
 * internal use and a few publicly as read-only values. Most resolver properties read this layout's
 * own settings first, then the presenter's FieldLayoutSettings or FieldSettings, and finally fall
 * back to a fixed or view-dependent default. A value of Default or null at any level counts as
 * unset. Several results are cached in nullable fields and returned from the cache on later reads.
 * Grid-bag state such as AutoSizeInfo, AutoFitModeResolved and MaxRecordManagerDepth defers to the
 * AlignmentFieldLayout when one exists, so aligned layouts share one state. Some version values
 * are mirrored from dependency properties by change callbacks, and others add TemplateVersion so
 * that a template change also alters them.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Collections.Generic;
using System.Windows;

using System.Windows.Controls;
using System.Windows.Markup;
using System.Diagnostics.CodeAnalysis;

using Infragistics.Windows.Helpers;
using Infragistics.Windows.DataPresenter.Internal;
using Infragistics.Windows.Selection;
using Infragistics.Shared;
using System.Windows.Media.TextFormatting;

namespace Infragistics.Windows.DataPresenter
{
    #region FieldLayout Class

    /// <summary>
    /// An object used to specify the layout of <see cref="Field"/>s displayed in a <see cref="DataRecord"/>.
    /// </summary>
    /// <remarks>
    /// <para class="body">The <b>FieldLayout</b> class is used to control the information that is displayed in the data presenter (including the organization of the information, the types of controls that are used to display the information, the tile layout, how new records are added, etc.)</para>
    /// </remarks>
    public partial class FieldLayout : Infragistics.DependencyObjectNotifier
    {
        #region Private Members

        /// <summary>
        /// Defers to the alignment field layout when there is one, so every layout aligned into the
        /// same grid-bag band resolves the same mode. Otherwise it resolves the AutoFitMode
        /// setting, passing Default both as the value that counts as unset and as the final
        /// fallback.
        /// </summary>
        internal AutoFitMode AutoFitModeResolved
        {
            get
            {
                FieldLayout alignmentFL = this.AlignmentFieldLayout;
                if ( null != alignmentFL )
                    return alignmentFL.AutoFitModeResolved;

                return this.GetResolvedValue<AutoFitMode>( FieldLayoutSettings.AutoFitModeProperty, AutoFitMode.Default, AutoFitMode.Default );
            }
        }

        internal Infragistics.Windows.DataPresenter.Internal.AutoSizeFieldLayoutInfo AutoSizeInfo
        {
            get
            {
                // In grid-bag layout, the root field layout keep the mapping between the autosize field infos and
                // fields. Also there can be more than one field assigned to different locations with the same
                // column and row indexes. Apart from that, all the fields of all the field layouts going into a
                //  band in a grid-bag layout can be horizontally and vertically aligned such that they effectively
                // form a single table. For this reason the alignment field layouts have to use the autosize info
                // of the root field layouts.
                // 
                FieldLayout alignmentFL = this.AlignmentFieldLayout;
                if ( null != alignmentFL )
                    return alignmentFL.AutoSizeInfo;

                // Created lazily on first access and then reused. Only layouts without an
                // alignment layout get here, because aligned layouts returned their alignment
                // layout's info above.
                if ( null == _autoSizeInfo )
                    _autoSizeInfo = new AutoSizeFieldLayoutInfo( this );

                return _autoSizeInfo;
            }
        }

        /// <summary>
        /// Resolution order is this layout's settings, then the presenter's settings when they are
        /// allocated, then a computed default. A Default scope at either level counts as unset and
        /// falls through to the next step.
        /// </summary>
        internal Infragistics.Windows.DataPresenter.Events.CalculationScope CalculationScopeResolved
        {
            get
            {
                if ( null != _settings )
                {
                    Events.CalculationScope scope = _settings.CalculationScope;
                    if ( Events.CalculationScope.Default != scope )
                        return scope;
                }

                FieldLayoutSettings flSettings = null != _presenter ? _presenter.FieldLayoutSettingsIfAllocated : null;

                if ( null != flSettings )
                {
                    Events.CalculationScope scope = flSettings.CalculationScope;
                    if ( Events.CalculationScope.Default != scope )
                        return scope;
                }

                // When the helper flag is true, calculations cover the full sorted list; otherwise
                // they cover only the filtered sorted list.
                return AssumeFilteredOutUntilInitialCalculationsComplete_Helper
                    ? Events.CalculationScope.FullSortedList : Events.CalculationScope.FilteredSortedList;
            }
        }
        internal FieldGridBagLayoutManager CellLayoutManager
        {
            get
            {
                // Both this getter and LabelLayoutManager call VerifyLayoutManagers before
                // returning their field. Read the managers through these properties, not through
                // the raw fields, so that the verification always runs first.
                this.VerifyLayoutManagers();

                return _cellLayoutManager;
            }
        }


        internal bool CopyFieldLabelsToClipboardResolved
        {
            get
            {
                DependencyProperty dp = FieldLayoutSettings.CopyFieldLabelsToClipboardProperty;
                bool? value = null;
                // Null is passed as the unset marker and false as the fallback, so a setting that
                // is missing at every level resolves to false. The Value read that follows
                // therefore depends on the fallback being non-null.
                value = this.GetResolvedValue<bool?>( dp, value, false );
                return value.Value;
            }
        }

        
        internal bool ShouldCreateDragFieldLayout
        {
            get
            {
                // This is a plain flag with no side effects when it is read or written here.
                return _createDragFieldLayout;
            }
            set
            {
                _createDragFieldLayout = value;
            }
        }
        /// <summary>
        /// Returns this layout's own template grid if it is set. Otherwise it returns the
        /// presenter's grid, but only when the presenter has field layout settings. Returns null if
        /// neither level supplies a grid. The default row and column resolvers use this grid to
        /// detect an explicitly sized cell area.
        /// </summary>
        internal Grid DataRecordCellAreaTemplateGridResolved
        {
            get
            {
                Grid dataRecordCellAreaTemplateGrid = null;

				if ( null != _settings )
				{
					dataRecordCellAreaTemplateGrid = _settings.DataRecordCellAreaTemplateGrid;

					if ( null != dataRecordCellAreaTemplateGrid )
						return dataRecordCellAreaTemplateGrid;
				}

				if ( null != _presenter && _presenter.HasFieldLayoutSettings )
					dataRecordCellAreaTemplateGrid = _presenter.FieldLayoutSettings.DataRecordCellAreaTemplateGrid;

				return dataRecordCellAreaTemplateGrid;
            }
        }

        /// <summary>
        /// Shared Auto-sized column returned when nothing else supplies a column definition. It is
        /// built lazily with double-checked locking on the FieldLayout type, so concurrent first
        /// callers create only one instance.
        /// </summary>
        private static ColumnDefinition FallbackColumnDefinition
        {
            get
            {
                if ( null == FieldLayout.g_fallbackColumnDefinition )
                {
                    lock ( typeof( FieldLayout ) )
                    {
                        if ( null == FieldLayout.g_fallbackColumnDefinition )
                        {
                            FieldLayout.g_fallbackColumnDefinition = new ColumnDefinition( );
                            FieldLayout.g_fallbackColumnDefinition.Width = new GridLength( 0, GridUnitType.Auto );
                        }
                    }
                }

                return FieldLayout.g_fallbackColumnDefinition;
            }
        }

        /// <summary>
        /// Star-sized (1*) counterpart of the fallback column, returned when columns should share
        /// the available width.
        /// </summary>
        private static ColumnDefinition FallbackColumnDefinitionAutoFit
        {
            get
            {
                if ( null == FieldLayout.g_fallbackColumnDefinitionAutoFit )
                {
                    lock ( typeof( FieldLayout ) )
                    {
                        if ( null == FieldLayout.g_fallbackColumnDefinitionAutoFit )
                        {
                            FieldLayout.g_fallbackColumnDefinitionAutoFit = new ColumnDefinition( );
                            FieldLayout.g_fallbackColumnDefinitionAutoFit.Width = new GridLength( 1, GridUnitType.Star );
                        }
                    }
                }

                return FieldLayout.g_fallbackColumnDefinitionAutoFit;
            }
        }
        /// <summary>
        /// Order is own settings, then presenter settings. With a presenter, the star column is
        /// returned if width auto-fit is on or the template grid has an explicit Width (not NaN);
        /// otherwise the Auto column. Without a presenter, the Auto column is returned even if
        /// auto-fit is on. Example: no settings, IsAutoFitWidth false and template grid Width 300
        /// give the 1* column.
        /// </summary>
        internal ColumnDefinition DefaultColumnDefinitionResolved
        {
            get
            {
                ColumnDefinition columnDefinition;

				if ( null != _settings )
				{
					columnDefinition = _settings.DefaultColumnDefinition;

					if ( null != columnDefinition )
						return columnDefinition;
				}

				if ( null != _presenter )
				{
					if ( _presenter.HasFieldLayoutSettings )
					{
						columnDefinition = _presenter.FieldLayoutSettings.DefaultColumnDefinition;

						if ( null != columnDefinition )
							return columnDefinition;
					}

					Grid dataRecordCellAreaGrid;

					// A template grid with a fixed width is treated like width auto-fit, so star
					// columns split that fixed width.
					if ( this.IsAutoFitWidth )
						return FieldLayout.FallbackColumnDefinitionAutoFit;
					else if ( null != ( dataRecordCellAreaGrid = this.DataRecordCellAreaTemplateGridResolved ) 
						&& ! double.IsNaN( dataRecordCellAreaGrid.Width ) )
					{
						return FieldLayout.FallbackColumnDefinitionAutoFit;
					}
				}

				return FieldLayout.FallbackColumnDefinition;
			}
        }
        
        /// <summary>
        /// Shared Auto-sized row fallback, created lazily under the same double-checked lock as the
        /// column fallbacks.
        /// </summary>
        private static RowDefinition FallbackRowDefinition
        {
            get
            {
                if ( null == FieldLayout.g_fallbackRowDefinition )
                {
                    lock ( typeof( FieldLayout ) )
                    {
                        if ( null == FieldLayout.g_fallbackRowDefinition )
                        {
                            FieldLayout.g_fallbackRowDefinition = new RowDefinition( );
                            FieldLayout.g_fallbackRowDefinition.Height = new GridLength( 0, GridUnitType.Auto );
                        }
                    }
                }

                return FieldLayout.g_fallbackRowDefinition;
            }
        }

        /// <summary>
        /// Star-sized (1*) row fallback used when rows should share the available height.
        /// </summary>
        private static RowDefinition FallbackRowDefinitionAutoFit
        {
            get
            {
                if ( null == FieldLayout.g_fallbackRowDefinitionAutoFit )
                {
                    lock ( typeof( FieldLayout ) )
                    {
                        if ( null == FieldLayout.g_fallbackRowDefinitionAutoFit )
                        {
                            FieldLayout.g_fallbackRowDefinitionAutoFit = new RowDefinition( );
                            FieldLayout.g_fallbackRowDefinitionAutoFit.Height = new GridLength( 1, GridUnitType.Star );
                        }
                    }
                }

                return FieldLayout.g_fallbackRowDefinitionAutoFit;
            }
        }
        /// <summary>
        /// Mirrors DefaultColumnDefinitionResolved for rows. It uses IsAutoFitHeight and the
        /// template grid's Height instead of the width checks.
        /// </summary>
        internal RowDefinition DefaultRowDefinitionResolved
        {
            get
            {
                RowDefinition rowDefinition;

				if ( null != _settings )
				{
					rowDefinition = _settings.DefaultRowDefinition;

					if ( null != rowDefinition )
						return rowDefinition;
				}

				if ( null != _presenter )
				{
					if ( _presenter.HasFieldLayoutSettings )
					{
						rowDefinition = _presenter.FieldLayoutSettings.DefaultRowDefinition;

						if ( null != rowDefinition )
							return rowDefinition;
					}

					Grid dataRecordCellAreaGrid;	
					
					if ( this.IsAutoFitHeight )
						return FieldLayout.FallbackRowDefinitionAutoFit;
					else if ( null != ( dataRecordCellAreaGrid = this.DataRecordCellAreaTemplateGridResolved ) 
						&& ! double.IsNaN( dataRecordCellAreaGrid.Height ) )
					{
						return FieldLayout.FallbackRowDefinitionAutoFit;
					}
				}

				return FieldLayout.FallbackRowDefinition;
			}
        }

        /// <summary>
        /// Checks the layout's cached field settings first, then the presenter's FieldSettings when
        /// they exist. Null at both levels yields false.
        /// </summary>
        internal bool ExpandGroupByRecordsByDefaultResolved
        {
            get
            {
                bool? value = null;

				if ( null != _cachedFieldSettings )
				{
					value = _cachedFieldSettings.ExpandGroupByRecordsByDefault;
					if ( null != value )
						return value.Value;
				}

				if ( null != _presenter && _presenter.HasFieldSettings )
					value = _presenter.FieldSettings.ExpandGroupByRecordsByDefault;

				if ( null != value )
					return value.Value;

				return false;
            }
        }

        internal Dictionary<Field, int> FieldIdMap
        {
            get
            {
                // Created lazily and starts empty.
                if ( null == _fieldIdMap )
                    _fieldIdMap = new Dictionary<Field, int>( );

                return _fieldIdMap;
            }
        }

		/// <summary>
		/// Returns the field items we should base layout calcs on. This could be the alignment
		/// field layout's field items for this field layout if it's part of a shape or this 
		/// field layout's field items simply when it's not a part of a shape.
		/// </summary>
		internal FieldItemCollection FieldItemsForLayout
		{
			get
			{
				// A non-null _fieldItemsForLayout takes precedence over FieldItems.
				if ( null != _fieldItemsForLayout )
					return _fieldItemsForLayout;

				return this.FieldItems;
			}
		}

		internal bool FieldLayoutInitializedEventRaised
		{
			get
			{
				return _fieldLayoutInitializedEventRaised;
			}
		}

		internal FilterEvaluationMode FilterEvaluationModeResolved
		{
			get
			{
                // Resolved once and cached, with Auto as the fallback. The tree-view check below
                // is not cached and runs on every call, so a cached UseCollectionView is reported
                // as Auto whenever the presenter is currently a tree view.
                if ( null == _cachedFilterEvaluationModeResolved )
					_cachedFilterEvaluationModeResolved = this.GetResolvedValue<FilterEvaluationMode>( FieldLayoutSettings.FilterEvaluationModeProperty, FilterEvaluationMode.Default, FilterEvaluationMode.Auto );

				if ( FilterEvaluationMode.UseCollectionView == _cachedFilterEvaluationModeResolved && this.IsTreeView )
					return FilterEvaluationMode.Auto;

				return _cachedFilterEvaluationModeResolved.Value;
			}
		}

		// Express capability in the FieldLayout so it can be used by the FieldGridBagLayoutManager which is
		// more appropriate.
		// 
		/// <summary>
		/// If the field layout is nested this would return the size of the expansion indicator.
		/// </summary>
		internal Size ExpansionIndicatorSize
		{
			get
			{
				return _expansionIndicatorSize;
			}
			set
			{
				_expansionIndicatorSize = value;
			}
		}

		internal int FixedFieldVersion
		{
			get
			{
				// Adds TemplateVersion so that a change to either counter changes the result.
				// Example: a fixed-field counter of 3 and a template version of 2 give 5.
				return _fixedFieldVersion + this.TemplateVersion;
			}
		}

		/// <summary>
		/// Own settings come first, then presenter settings, with Default meaning unset. The
		/// fallback depends on the view: CheckOnDisplay for tree views and CheckOnExpand otherwise.
		/// </summary>
		internal ExpansionIndicatorDisplayMode ExpansionIndicatorDisplayModeResolved
		{
			get
			{
				if ( null != _settings )
				{
					ExpansionIndicatorDisplayMode expansionIndicatorDisplayMode = _settings.ExpansionIndicatorDisplayMode;

					if ( ExpansionIndicatorDisplayMode.Default != expansionIndicatorDisplayMode )
						return expansionIndicatorDisplayMode;
				}

				if ( null != _presenter && _presenter.HasFieldLayoutSettings )
				{
					ExpansionIndicatorDisplayMode expansionIndicatorDisplayMode = _presenter.FieldLayoutSettings.ExpansionIndicatorDisplayMode;

					if ( ExpansionIndicatorDisplayMode.Default != expansionIndicatorDisplayMode )
						return expansionIndicatorDisplayMode;
				}

                return this.IsTreeView ? ExpansionIndicatorDisplayMode.CheckOnDisplay : ExpansionIndicatorDisplayMode.CheckOnExpand;
			}
		}

		internal FieldResizingArea FieldResizingAreaResolved
		{
			get
			{
				// LabelsAndCells is returned when no level sets an area other than Default.
				return this.GetResolvedValue<FieldResizingArea>( FieldLayoutSettings.FieldResizingAreaProperty, FieldResizingArea.Default, FieldResizingArea.LabelsAndCells );
			}
		}

		internal GroupByEvaluationMode GroupByEvaluationModeResolvedDefault
		{
			get
			{
                // Cached after the first resolution, with Auto as the fallback. Unlike
                // FilterEvaluationModeResolved, no tree-view adjustment is applied.
                if ( null == _cachedGroupByEvaluationModeResolved )
					_cachedGroupByEvaluationModeResolved = this.GetResolvedValue<GroupByEvaluationMode>( FieldLayoutSettings.GroupByEvaluationModeProperty, GroupByEvaluationMode.Default, GroupByEvaluationMode.Auto );

				return _cachedGroupByEvaluationModeResolved.Value;
			}
		}

		/// <summary>
		/// Uses the same order of own settings then presenter settings, and returns Text when both
		/// are Default or absent. Nothing is cached, so each read sees the current settings.
		/// </summary>
		[ Bindable( true ), ReadOnly( true ), Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
        public GroupBySummaryDisplayMode GroupBySummaryDisplayModeResolved
        {
            get
			{
				if (null != this._settings)
				{
					GroupBySummaryDisplayMode mode = this._settings.GroupBySummaryDisplayMode;

					if (GroupBySummaryDisplayMode.Default != mode)
						return mode;
				}

				DataPresenterBase dataPresenter = this._presenter;

				if (null != dataPresenter)
				{
					FieldLayoutSettings flSettings = dataPresenter.FieldLayoutSettingsIfAllocated;

					if (null != flSettings)
					{
						GroupBySummaryDisplayMode mode = flSettings.GroupBySummaryDisplayMode;

						if (GroupBySummaryDisplayMode.Default != mode)
							return mode;
					}
				}

				return GroupBySummaryDisplayMode.Text;
			}
		}

		[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Bindable( true ), ReadOnly( true ), EditorBrowsable( EditorBrowsableState.Never ) ]
		public int GroupByVersion
		{
			get
			{
				return _groupByVersion;
			}
		}

		internal bool HasUnboundFieldsWithoutBindings
		{
			get
			{
				// Computed once and cached. False is stored before the scan, so an empty Fields
				// collection, or one with only null entries, yields false.
				if ( this._hasUnboundFieldsWithoutBindings == null )
				{
					this._hasUnboundFieldsWithoutBindings = false;

					// The unbound fields are fields that are data bound to different data objects than a record.
					// A field is data bound to a record unless the BindingType is Value.
					// 
					foreach ( Field field in this.Fields )
					{
						// A field counts only when its BindingType is not Value and it has neither
						// an unbound BindingPath nor an AlternateBinding. The first such field
						// ends the scan with true.
						if ( null != field
							&& BindingType.Value != field.BindingType
							&& null == field.GetValue( UnboundField.BindingPathProperty )
							&& null == field.AlternateBinding )
						{
							this._hasUnboundFieldsWithoutBindings = true;
							break;
						}
					}
				}
				
				return this._hasUnboundFieldsWithoutBindings.Value;
			}
		}

		internal bool HasStarFieldsX
		{
			get
			{
				// Cached after the first call to HasStarFields. OnFieldWidthHeightChanged clears
				// both the X and Y caches, so the next read recomputes them.
				if ( false == this._hasStarFieldsX.HasValue )
				{
					this._hasStarFieldsX = this.HasStarFields( true );
				}
				return this._hasStarFieldsX.Value;
			}
		}

		internal bool HasStarFieldsY
		{
			get
			{
				if ( false == this._hasStarFieldsY.HasValue )
				{
					this._hasStarFieldsY = this.HasStarFields( false );
				}
				return this._hasStarFieldsY.Value;
			}
		}

		/// <summary>
		/// Change callback that copies the new dependency property value into a plain field, so the
		/// getter reads the field instead of calling GetValue.
		/// </summary>
		private static void OnGridColumnWidthVersionChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			FieldLayout fieldLayout = (FieldLayout)d;

			fieldLayout._cachedGridColumnWidthVersion = (int)e.NewValue;
		}

		// Express the renumbering of the records and triggering of GridViewColumnWidthChanged event 
		// in terms of GridColumnWidthVersion so it gets deferred if Freezeing.
		// 
		internal int GridColumnWidthVersion
		{
			get
			{
				return _cachedGridColumnWidthVersion;
			}
			set
			{
				// Writing goes through SetValue so that the change callback above updates the
				// cached field that the getter returns.
				this.SetValue( GridColumnWidthVersionProperty, value );
			}
		}

		internal bool HasBeenInitializedAfterDataSourceChange
		{
			get
			{
				return _hasBeenInitializedAfterDataSourceChange;
			}
		}

		internal int Index
		{
			get
			{
				// Returns -1 when there is no presenter.
				if ( null == this._presenter )
					return -1;

				FieldLayoutCollection flCol = this._presenter.FieldLayouts;

				// The cached index is reused only while it is in range and still points at this
				// layout; otherwise IndexOf rescans. Example: the cached index is 2 but the layout
				// moved to 0, so flCol[2] != this and IndexOf returns 0. If the layout is no
				// longer in the collection, IndexOf returns -1.
				if (this._index < 0 || this._index >= flCol.Count || flCol[this._index] != this)
					this._index = flCol.IndexOf(this);

				return this._index;
			}
		}

        internal int InternalVersion
        {
            get
            {
                return (int)this.GetValue(InternalVersionProperty);
            }
            set
            {
                this.SetValue(InternalVersionProperty, value);
            }
        }


        internal bool IsAutoFit
        {
            get
            {
                // True when auto-fit applies in either direction.
                return this.IsAutoFitWidth || this.IsAutoFitHeight;
            }
        }


        internal bool IsAutoFitWidth
        {
            get
            {
                // VerifyAutoFitSettings(false) runs first so that _autoFitState holds a value
                // before its Value is read and its flag bit is tested.
                this.VerifyAutoFitSettings(false);

                return (0 != (_autoFitState.Value & AutoFitState.Width));
            }
        }

        internal bool IsAutoFitHeight
        {
            get
            {
                this.VerifyAutoFitSettings(false);

                return (0 != (_autoFitState.Value & AutoFitState.Height));
            }
        }

        // Added IsGridBagAutoFitWidth and IsGridBagAutoFitHeight. AutoFitModeResolved of 
        // AutoFitMode.ExtendLastField is implemented by the grid-bag layout manager code.
        //
        internal bool IsGridBagAutoFitWidth
        {
            get
            {
                // True only when width auto-fit is on and the resolved mode is not
                // ExtendLastField. Example: width auto-fit with ExtendLastField makes
                // IsAutoFitWidth true but this property false.
                return this.IsAutoFitWidth && AutoFitMode.ExtendLastField != this.AutoFitModeResolved;
            }
        }

        internal bool IsGridBagAutoFitHeight
        {
            get
            {
                return this.IsAutoFitHeight && AutoFitMode.ExtendLastField != this.AutoFitModeResolved;
            }
        }

		internal bool IsDataRecordSizedToContent
		{
			get
			{
				// Only the two SizedToContent modes return true; every other resolved mode returns
				// false.
				DataRecordSizingMode drs = this.DataRecordSizingModeResolved;

				if ( DataRecordSizingMode.SizedToContentAndFixed == drs 
					|| DataRecordSizingMode.SizedToContentAndIndividuallySizable == drs )
					return true;

				return false;
			}
		}

		internal bool IsFieldChooserUIEnabled
		{
			get
			{
				// The chooser UI is enabled by a FieldChooserButton prefix area, or by a Menu
				// prefix area whose options include ShowFieldChooserDialog. If neither applies, it
				// is enabled by any field chooser registered with the presenter.
				switch ( this.HeaderPrefixAreaDisplayModeResolved )
				{
					case HeaderPrefixAreaDisplayMode.FieldChooserButton:
						return true;

					case HeaderPrefixAreaDisplayMode.Menu:
						if ( HeaderPrefixAreaMenuOptions.None != ( this.HeaderPrefixAreaMenuOptionsResolved & HeaderPrefixAreaMenuOptions.ShowFieldChooserDialog ) )
							return true;

						break;
				}

				DataPresenterBase dataPresenter = this.DataPresenter;

				return null != dataPresenter && dataPresenter.HasRegisteredFieldChoosers( );
			}
		}

        internal bool IsFixedFieldsEnabled
        {
            get
            {
				DataPresenterBase dp = _presenter;

				// Requires a presenter that supports fixed fields. The fixed-field info obtained
				// with true then decides: enabled if any field is fixable or already fixed.
				if ( null != dp && dp.IsFixedFieldsSupportedResolved )
				{
					Infragistics.Windows.DataPresenter.Internal.FixedFieldLayoutInfo ffInfo = this.GetFixedFieldInfo( true );
					return ffInfo.HasFixableFields || ffInfo.HasFixedFields;
				}

				return false;
            }
        }

		internal bool IsHorizontal
		{
			get
			{
				// Cached on first read, but only once a presenter exists. Without a presenter
				// nothing is cached and false is returned, so a later read can still resolve the
				// value. The result is horizontal only when the view has a logical orientation and
				// that orientation is Horizontal.
				if ( !_cachedIsHorizontal.HasValue && null != _presenter )
				{
					ViewBase viewBase = _presenter.CurrentViewInternal;
					_cachedIsHorizontal = viewBase.HasLogicalOrientation && Orientation.Horizontal == viewBase.LogicalOrientation;
				}

				return true == _cachedIsHorizontal;
			}
		}

		internal bool IsInFieldInitialization
		{
			get { return this._isInFieldInitialization; }
		}

		internal bool IsInitialRecordLoaded
        {
			get { return this._initialRecordLoaded; }
        }

        // Also added IsOverFarSplitter property that returns true when the mouse is over the far
        // splitter.
        // 
        internal bool IsOverNearSplitter
        {
            get
            {
                return (bool)this.GetValue( IsOverNearSplitterProperty );
            }
            set
            {
                this.SetValue( IsOverNearSplitterProperty, value );
            }
        }

        internal bool IsOverFarSplitter
        {
            get
            {
                return (bool)this.GetValue( IsOverFarSplitterProperty );
            }
            set
            {
                this.SetValue( IsOverFarSplitterProperty, value );
            }
        }

        // Added an easier way to get whether the presenter is a tree view.
        internal bool IsTreeView
        {
            get
            {
                return _presenter != null && _presenter.IsTreeView;
            }
        }

        // We need to query this info a lot so it would be beneficial to cache
        // it.
        //
        internal bool IsEmptyCellCollapsingSupportedByView
        {
            get
            {
                // False is cached before the view lookup, so with no presenter or no view, false
                // stays cached and the lookup is not retried.
                if ( !_cachedIsEmptyCellCollapsingSupportedByView.HasValue )
                {
                    _cachedIsEmptyCellCollapsingSupportedByView = false;

                    ViewBase view = _presenter != null ? _presenter.CurrentViewInternal : null;

                    if ( view != null )
                        _cachedIsEmptyCellCollapsingSupportedByView = view.IsEmptyCellCollapsingSupported;
                }

                return _cachedIsEmptyCellCollapsingSupportedByView.Value;
            }
        }

		// Grid-Bag layout manager should be accessed only via these properties so that it becomes consistent
		// across all field layouts and verify validity of it before returning it.
		// 
		internal FieldGridBagLayoutManager LabelLayoutManager
		{
			get
			{
				this.VerifyLayoutManagers();

				return _labelLayoutManager;
			}
		}


		// Added LastSelectableItemLabel property.
		// 
		internal LabelPresenter LastSelectableItemLabel
		{
			get
			{
				// The label is held through a WeakReference, so this layout does not keep it
				// alive. The getter returns null once the label is collected or if none was set.
				LabelPresenter lastSelectableItemLabel = _lastSelectableItemLabel == null
					? null
					: Infragistics.CoreUtilities.GetWeakReferenceTargetSafe( _lastSelectableItemLabel ) as LabelPresenter;

				return lastSelectableItemLabel;
			}
			set
			{
				// Null clears the stored reference instead of wrapping null in a WeakReference.
				if ( null == value )
				{
					_lastSelectableItemLabel = null;
					return;
				}

				_lastSelectableItemLabel = new System.WeakReference( value );
			}
		}

		// Set to a dirty value whenever a field layout is re-initialized. 
		// 
		internal int LayoutItemVersion
		{
			get
			{
				return _layoutItemVersion;
			}
		}
		internal int LayoutManagerVersion
		{
			get
			{
				// Adds TemplateVersion like FixedFieldVersion does, so a template change also
				// changes this version. OnTemplateVersion raises a change notification under this
				// property's name.
				return _layoutManagerVersion + this.TemplateVersion;
			}
		}

		internal int MaxRecordManagerDepth
		{
			get
			{
				// Always get it from the top of the chain.
				// 
				FieldLayout alignmentFL = this.AlignmentFieldLayout;
				if ( null != alignmentFL )
				{
					return alignmentFL.MaxRecordManagerDepth;
				}

				return _maxRecordManagerDepth;
			}
			set
			{
				// Always get it from the top of the chain.
				// 
				FieldLayout alignmentFL = this.AlignmentFieldLayout;
				if ( null != alignmentFL )
				{
					// Aligned layouts forward the write, so the maximum is kept on the layout at
					// the top of the alignment chain.
					alignmentFL.MaxRecordManagerDepth = value;
					return;
				}

				// The depth only grows. Values that are smaller or equal are ignored, and
				// AutoSizeInfo is notified only on an actual increase. Example: with a depth of 2,
				// setting 1 leaves 2, while setting 4 stores 4 and notifies.
				if ( value > _maxRecordManagerDepth )
				{
					_maxRecordManagerDepth = value;

					this.AutoSizeInfo.OnMaxDepthChanged( );
				}
			}
		}

		// Added NestingDepth property.
		// 
		internal int NestingDepth
		{
			get
			{
				// Counts parent links recursively, so a layout whose parent has no parent gets 1.
				// The pfl != this check stops a layout that is its own parent from recursing
				// without end.
				FieldLayout pfl = this.ParentFieldLayout;

				if ( null != pfl && pfl != this )
					return 1 + pfl.NestingDepth;

				return 0;
			}
		}

		/// <summary>
		/// Re-verifies auto-fit only if the auto-fit state was computed before. It then clears both
		/// star-field caches and bumps the layout manager version, so all three are recomputed from
		/// the new field sizes.
		/// </summary>
		internal void OnFieldWidthHeightChanged( )
		{
			if ( null != _autoFitState )
				this.VerifyAutoFitSettings( true );

            this._hasStarFieldsY = this._hasStarFieldsX = null;

			this.BumpLayoutManagerVersion( );
		}

		// Return the placeholder fields.
		// 
		internal FieldItem[] PlaceholderFields
		{
			get
			{
				// VerifyTreeMappings runs before the array is returned, so the placeholders
				// reflect the current mappings.
				this.VerifyTreeMappings( );
				return _placeholderFields;
			}
		}

		/// <summary>
		/// Version number of PlaceholderFields.
		/// </summary>
		internal int PlaceholderFieldsVersion
		{
			get
			{
				return _placeholderFieldsVersion;
			}
		}

		// Used to optimize the LayoutManagers.
		internal bool PreventBumpLayoutManagerVersionRequired
		{
			get
			{
				return this._preventBumpLayoutManagerVersionRequired;
			}
			set
			{
				this._preventBumpLayoutManagerVersionRequired = value;
			}
		}

		[ Bindable( true ), ReadOnly( true ), Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		internal RecordFilterScope RecordFilterScopeResolvedDefault
		{
			get
			{
				// Cached after the first resolution through
				// InternalRecordFilterScopeResolvedDefault, which is not called again while the
				// cache holds a value.
				if ( _cachedRecordFilterScopeResolvedDefault != null )
					return _cachedRecordFilterScopeResolvedDefault.Value;

				_cachedRecordFilterScopeResolvedDefault = this.InternalRecordFilterScopeResolvedDefault;

				return _cachedRecordFilterScopeResolvedDefault.Value;
			}
		}

		private RecordFilterScope InternalRecordFilterScopeResolvedDefault
		{
			get
            {
				// Tree views always return AllRecords, whatever the settings say.
				if (this.IsTreeView)
				{
					return RecordFilterScope.AllRecords;
				}

				if (_settings != null)
				{
					RecordFilterScope scope = _settings.RecordFilterScope;

					if (RecordFilterScope.Default != scope)
						return scope;
				}

				FieldLayoutSettings settings = _presenter != null ? _presenter.FieldLayoutSettingsIfAllocated : null;
					
				if (null != settings)
				{
					RecordFilterScope scope = settings.RecordFilterScope;

					if (RecordFilterScope.Default != scope)
						return scope;
				}

				// Unlike most resolvers here, Default itself is returned when neither level sets a
				// scope.
				return RecordFilterScope.Default;
			}
        }

        internal RecordResizingArea RecordResizingAreaResolved
        {
            get
            {
                // CellsOnly is returned when no level sets an area other than Default.
                return this.GetResolvedValue<RecordResizingArea>( FieldLayoutSettings.RecordResizingAreaProperty, RecordResizingArea.Default, RecordResizingArea.CellsOnly );
            }
        }

		// We need to bump the record selector number area size on FH / FW / SizeToFit changes.
		// 
		internal int RecordSelectorNumberSizeVersion
		{
			get
			{
				return (int)this.GetValue( RecordSelectorNumberSizeVersionProperty );
			}
		}
		internal RecordSeparatorLocation RecordSeparatorLocationResolved
		{
			get
			{
				// Each level stores a nullable location in which null means unset. When neither
				// level sets a value, the ?? below returns FixedRecords, because a non-null value
				// would already have been returned.
				RecordSeparatorLocation? recordSeparatorLocation = null;

				if ( null != _settings )
				{
					recordSeparatorLocation = this._settings.RecordSeparatorLocation;

					if ( null != recordSeparatorLocation )
						return recordSeparatorLocation.Value;
				}

				if ( null != _presenter )
				{
					FieldLayoutSettings fieldLayoutSettings = _presenter.FieldLayoutSettingsIfAllocated;

					if ( null != fieldLayoutSettings )
					{
						recordSeparatorLocation = fieldLayoutSettings.RecordSeparatorLocation;
					
						if ( null != recordSeparatorLocation )
							return recordSeparatorLocation.Value;
					}
				}

				return recordSeparatorLocation ?? RecordSeparatorLocation.FixedRecords;
			}
		}

		internal FieldLayout RootFieldLayout
		{
			get
			{
				// Recurses up ParentFieldLayout and returns the first layout that has no parent.
				FieldLayout pfl = this.ParentFieldLayout;

				if ( null != pfl )
					return pfl.RootFieldLayout;

				return this;
			}
		}
		internal SortEvaluationMode SortEvaluationModeResolvedDefault
		{
			get
			{
                // The fallback depends on the presenter: FullDataSource when its data source is
                // async paging, otherwise VisibleRecordsOnly. The result is cached, so a later
                // change in paging is not re-read here.
                if ( null == _cachedSortEvaluationModeResolved )
					_cachedSortEvaluationModeResolved = this.GetResolvedValue<SortEvaluationMode>( FieldLayoutSettings.SortEvaluationModeProperty, SortEvaluationMode.Default, null != this.DataPresenter && this.DataPresenter.IsDataSourceAsyncPaging ? SortEvaluationMode.FullDataSource : SortEvaluationMode.VisibleRecordsOnly );

				return _cachedSortEvaluationModeResolved.Value;
			}
		}

		[ Bindable( true ), ReadOnly( true ), Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), EditorBrowsable( EditorBrowsableState.Never ) ]
		public int SortVersion
		{
			get
			{
				return _sortVersion;
			}
		}

		// Introduced SortOperationVersion property. 
		// 
		internal int SortOperationVersion
		{
			get
			{
				return (int)this.GetValue( SortOperationVersionProperty );
			}
			set
			{
				this.SetValue( SortOperationVersionProperty, value );
			}
		}

		/// <summary>
		/// Used to bump the SpecialRecordsVersion in the field layout which is used to create
		/// style generators for special records.
		/// </summary>
		[ Bindable( true ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		internal int SpecialRecordsVersion
		{
			get
			{
				return _cachedSpecialRecordsVersion;
			}
			set
			{
				this.SetValue( SpecialRecordsVersionProperty, value );
			}
		}

		/// <summary>
		/// Copies the new value into the cached field that the getter reads, then raises a
		/// property-changed notification named SpecialRecordsVersion.
		/// </summary>
		private static void OnSpecialRecordsVersionChanged( DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e )
		{
			FieldLayout fl = (FieldLayout)dependencyObject;
			fl._cachedSpecialRecordsVersion = (int)e.NewValue;
			fl.RaisePropertyChangedEvent( "SpecialRecordsVersion" );
		}

		/// <summary>
		/// Nullable visibility is checked at each level. When neither level sets it, tree views get
		/// Visible and other views get Collapsed.
		/// </summary>
		internal Visibility SummaryDescriptionVisibilityResolved
		{
			get
			{
				Visibility? visibility;

				if ( null != _settings )
				{
					visibility = _settings.SummaryDescriptionVisibility;
					if ( null != visibility )
						return visibility.Value;
				}

				DataPresenterBase dataPresenter = this._presenter;
				if ( null != dataPresenter )
				{
					FieldLayoutSettings settings = dataPresenter.FieldLayoutSettingsIfAllocated;
					if ( null != settings )
					{
						visibility = settings.SummaryDescriptionVisibility;
						if ( null != visibility )
							return visibility.Value;
					}
				}

				return this.IsTreeView ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Determines the default behavior of summaries relative to the filtered out records.
		/// </summary>
		internal SummaryEvaluationMode SummaryEvaluationModeResolved
		{
			get
			{
                // Cached after the first resolution, with Auto as the fallback.
                if ( null == _cachedSummaryEvaluationModeResolved )
					_cachedSummaryEvaluationModeResolved = this.GetResolvedValue<SummaryEvaluationMode>( FieldLayoutSettings.SummaryEvaluationModeProperty, SummaryEvaluationMode.Default, SummaryEvaluationMode.Auto );

				return _cachedSummaryEvaluationModeResolved.Value;
			}
		}

		// We can cache this value since we do lookups as many times as we iterate the number
		// of fields in the fieldlayout when checking the error indicator values.
		//
		internal SupportDataErrorInfo SupportDataErrorInfoResolved
		{
			get
			{
				// A resolved value other than Default passes through unchanged; Default becomes
				// None, so error info support is off unless it is set somewhere.
				SupportDataErrorInfo supportDataErrorInfo = this.SupportDataErrorInfoResolvedDefault;

				if ( SupportDataErrorInfo.Default != supportDataErrorInfo )
					return supportDataErrorInfo;

				return SupportDataErrorInfo.None;
			}
		}

		internal SupportDataErrorInfo SupportDataErrorInfoResolvedDefault
		{
			get
			{
				// Default serves as both the unset marker and the fallback here, and
				// SupportDataErrorInfoResolved turns it into None. The value is cached after the
				// first lookup.
				if ( null == _cachedSupportDataErrorInfoResolvedDefault )
					_cachedSupportDataErrorInfoResolvedDefault = this.GetResolvedValue<SupportDataErrorInfo>( FieldLayoutSettings.SupportDataErrorInfoProperty, SupportDataErrorInfo.Default, SupportDataErrorInfo.Default );

				return _cachedSupportDataErrorInfoResolvedDefault.Value;
			}
		}

		internal FieldLayoutTemplateGenerator StyleGenerator
		{
			get
			{
				return _styleGenerator;
			}
		}
        internal DataRecord TemplateDataRecord
        {
            get
            {
                // Created on first access through the out parameter and reused afterward.
                if ( null == _templateDataRecord )
                    DataRecord.CreateTemplateDataRecord( this, out _templateDataRecord );

                return _templateDataRecord;
            }
        }

        internal GroupByRecord TemplateGroupByRecord
        {
            get
            {
                // Added a check since the presenter can be null in XamDataTree.
                if ( _templateGroupByRecord == null && _presenter != null )
                {
                    RecordCollectionBase templateParentCollection = this._presenter.FieldLayouts.TemplateGroupByRecords;

                    // The template group-by record is created expanded. It is then added to the
                    // presenter's shared TemplateGroupByRecords collection inside a
                    // BeginUpdate/EndUpdate pair.
                    _templateGroupByRecord =  new GroupByRecord( this, templateParentCollection );
                    _templateGroupByRecord.SetIsExpanded( true, null );

                    // Use the appropriate add/remove methods.
                    // 
                    templateParentCollection.BeginUpdate();
                    templateParentCollection.AddRecord(_templateGroupByRecord);
                    templateParentCollection.EndUpdate(true);
                }

                return _templateGroupByRecord;
            }
        }

        /// <summary>
        /// Created lazily for this layout and reused afterward.
        /// </summary>
        internal TemplateDataRecordCache TemplateDataRecordCache
        {
            get
            {
                if ( null == _templateDataRecordCache )
                    _templateDataRecordCache = new TemplateDataRecordCache( this );

                return _templateDataRecordCache;
            }
        }

		private static void OnTemplateVersion( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			FieldLayout fl = (FieldLayout)d;
			// Stores the new template version, then raises a change notification for
			// LayoutManagerVersion, because that version includes TemplateVersion.
			fl._templateVersion = (int)e.NewValue;
			fl.RaisePropertyChangedEvent( "LayoutManagerVersion" );
		}

		internal int TemplateVersion
		{
			get
			{
				return _templateVersion;
			}
		}

		internal Field TreeField
		{
			get
			{
				// A layout with no fields has no tree field. Outside tree views, the stored
				// _treeField is returned as it is.
				if ( null == _fields || 0 == _fields.Count )
					return null;

				if ( this.IsTreeView )
				{
					if ( null != _treeField )
						return _treeField;

					DataPresenterBase dp = this._presenter;					
					if ( null != dp && this.IsInitialized )
					{
						// Non-default layouts find their tree field by mapping the default
						// layout's tree field through GetFieldFromMappedField. The default layout
						// computes its own tree field with UpdateTreeField.
						if ( !this.IsDefault )
						{
							#region Tree Field Mapping

							this.VerifyTreeMappings( );
							FieldLayout default_fl = dp.DefaultFieldLayout;
							if ( null == default_fl )
								return null;

							Field defaultTreeField = default_fl.TreeField;
							if ( null == defaultTreeField )
								return null;

							// A match is cached and flagged IsTreeField, so later reads return it
							// from the early check above.
							this._treeField = this.GetFieldFromMappedField( defaultTreeField ) as Field;
							if ( null != _treeField )
							{
								this._treeField.IsTreeField = true;
								return this._treeField;
							}
							else
							{
								// When no field maps, a debugger error tells the user to set a
								// field's Label to the default tree field's Name. Nothing is
								// cached, so the lookup and the message repeat on each read.
								StringBuilder sb = new StringBuilder( );
								sb.Append( string.Format( "There is no field in FieldLayout: '{0}'", this ) );

								if ( null != this.ParentField )
									sb.Append( string.Format( " (from parent field: '{0}')", this.ParentField ) );
								sb.Append( " that maps to the tree field in the default FieldLayout. " );
								sb.Append( System.Environment.NewLine );
								sb.Append( "  - To map a tree field from this FieldLayout set its 'Label' property to '" );
								sb.Append( defaultTreeField.Name );
								sb.Append( "'." );
								sb.Append( System.Environment.NewLine );

								GridUtilities.LogDebuggerError( sb.ToString( ) );
							}

							#endregion // Tree Field Mapping
						}
						else
						{
							this.UpdateTreeField();
						}
					}
				}

				return _treeField;
			}
		}

        internal bool UseCellPresenters
        {
            get
            {
                // The style generator's answer wins when a generator exists. Otherwise cell
                // presenters are used only when labels sit in the cells and there is no separate
                // header.
                if ( null != _styleGenerator )
                    return _styleGenerator.UseCellPresenters;

                return ! this.HasSeparateHeader &&
                    LabelLocation.InCells == this.LabelLocationResolved;
            }
        }
		internal bool WasRemovedFromCollection
		{
			get 
			{ 
				// The removed flag clears itself once Index finds this layout in the presenter's
				// collection again, and then stays false.
				if ( _wasRemovedFromCollection && this.Index >= 0 )
				{
					this._wasRemovedFromCollection = false;
				}

				return _wasRemovedFromCollection; 
			}
		}

		/// <summary>
		/// Returns true if the source field layout was associated with a wrapped enumerable object.
		/// </summary>
		internal bool WrapsEnumerableObject
		{
			get
			{
				return _wrapsEnumerableObject;
			}
		}

		#endregion // Private Members

    }

    #endregion // FieldLayout
}
